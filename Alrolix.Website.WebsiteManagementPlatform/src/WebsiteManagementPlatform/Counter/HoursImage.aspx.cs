/*
 * Returns a JPEG column chart of one counter's visits and page views for each hour of the day.
 * After the login check and CounterId parsing, it loads the counter and then its hour statistics,
 * builds two ColumnChart series of 24 points each, and passes them to define.GetChart with an 800
 * by 250 size and a caption that holds the date range and totals. The image is written straight to
 * the response. Any failure in authentication, id parsing or counter lookup ends the response with
 * an empty body instead of a message or redirect.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using WebChart;

namespace Alrolix.Website.WebsiteManagementPlatform.Counter
{
    public class HoursImage : Page
    {
        #region 变量定义
        /// <summary>
        /// 连接到用户类
        /// </summary>
        protected Alrolix.Website.User.User UserConnection = null;

        /// <summary>
        /// 当前登陆者信息
        /// </summary>
        protected Alrolix.Website.User.UserInfo LoginUserInfo = null;

        /// <summary>
        /// 数据库连接对象
        /// </summary>
        protected SqlConnection Connection = Define.CreateConnection();

        /// <summary>
        /// 到计数器操作的连接
        /// </summary>
        public Alrolix.Website.Counter.Counter visit = null;

        /// <summary>
        /// 小时统计信息
        /// </summary>
        public Alrolix.Website.Counter.HoursCountInfo hoursCountInfo = null;

        /// <summary>
        /// 当前访问的计数器信息
        /// </summary>
        public Alrolix.Website.Counter.CounterInfo siteInfo = null;
        #endregion

        #region 执行
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.visit = new Alrolix.Website.Counter.Counter(this.Connection);
            this.UserConnection = new Alrolix.Website.User.User(this.Connection);

            // Clear discards any buffered output and End stops the request, so an unauthenticated
            // caller gets an empty body.
            if (!this.User.Identity.IsAuthenticated)
            {
                this.Response.Clear();
                this.Response.End();
                return;
            }
            //获取登陆者信息
            this.Connection.Open();
            try
            {
                // A non-Guid identity name throws here. The bare catch below treats that the same
                // as a CheckLogin failure.
                this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(User.Identity.Name));
            }
            catch
            {
                this.Response.Clear();
                this.Response.End();
                return;
            }
            finally
            {
                this.Connection.Close();
            }
            this.UserConnection.UserID = this.LoginUserInfo.ID;
            this.visit.UserID = this.LoginUserInfo.ID;

            // A missing CounterId ends the request with an empty body.
            if (this.Request["CounterId"] == null)
            {
                this.Response.Clear();
                this.Response.End();
                return;
            }
            int CounterID = 0;
            try
            {
                // A non-numeric or out-of-range id also ends the request with an empty body.
                CounterID = int.Parse(this.Request["CounterId"]);
            }
            catch
            {
                this.Response.Clear();
                this.Response.End();
                return;
            }

            this.Connection.Open();
            try
            {
                this.siteInfo = this.visit.GetSite(CounterID);
            }
            finally
            {
                this.Connection.Close();
            }
            
            // A null result means no counter was found for this id, so no chart is drawn.
            if (this.siteInfo == null)
            {
                this.Response.Clear();
                this.Response.End();
                return;
            }

            //取出数据
            this.visit.Open();
            try
            {
                // The hour figures are read inside their own Open and Close pair on the Counter
                // helper.
                this.hoursCountInfo = this.visit.GetHoursCount(siteInfo.CounterId);
            }
            finally
            {
                this.visit.Close();
            }

            // This series holds visits in people. Its fill is steel blue at alpha 50 of 255, so
            // overlapping columns stay visible.
            ColumnChart h = new ColumnChart();
            h.Fill.Color = Color.FromArgb(50, Color.SteelBlue);
            h.Line.Color = Color.SteelBlue;
            h.Line.Width = 1.0F;
            h.ShowLegend = true;
            h.Legend = "访问量（单位：人）";

            // This series holds page views in hits, drawn in translucent orange with an orange-red
            // outline.
            ColumnChart s = new ColumnChart();
            s.Fill.Color = Color.FromArgb(50, Color.Orange);
            s.Line.Color = Color.OrangeRed;
            s.Line.Width = 1.0F;
            s.ShowLegend = true;
            s.Legend = "浏览量（单位：次）";

            // Hours 0 through 23 become labels "0" through "23". Both series use the same labels,
            // so each hour's pair of columns lines up.
            for (int i = 0; i < 24; i++)
            {
                h.Data.Add(new ChartPoint(i.ToString(), hoursCountInfo.GetHourH(i)));
                s.Data.Add(new ChartPoint(i.ToString(), hoursCountInfo.GetHourS(i)));
            }
            // Clearing first keeps anything already buffered out of the JPEG bytes.
            this.Response.Clear();
            // The caption dates use ToShortDateString, so their format follows the server's
            // current culture.
            System.Drawing.Image image = Alrolix.Website.Counter.define.GetChart(800, 250, new WebChart.ColumnChart[2] { h, s }, "自统计之日起的小时统计信息 从 " + hoursCountInfo.MinCountDate.ToShortDateString() + " 到 " + hoursCountInfo.MaxCountDate.ToShortDateString() + "，总访问量：" + hoursCountInfo.GetSumH().ToString() + " 总浏览量：" +  hoursCountInfo.GetSumS().ToString(), 60);
            // The image is written to the output stream, and End stops the page from rendering
            // anything after it.
            image.Save(this.Response.OutputStream, ImageFormat.Jpeg);
            this.Response.End();
        }
        #endregion
        #region Web 窗体设计器生成的代码

        override protected void OnInit(EventArgs e)
        {

            InitializeComponent();
            base.OnInit(e);

        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
