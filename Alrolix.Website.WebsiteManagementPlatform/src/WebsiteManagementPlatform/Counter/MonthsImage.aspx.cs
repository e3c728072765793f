/*
 * Returns a JPEG column chart of a counter's visits and page views for month numbers 1 through 12,
 * as returned by GetYearsCount. The caption shows the MinCountDate to MaxCountDate span and the
 * totals. Login and CounterId handling match the other counter pages: failures show a message or
 * redirect to Default.aspx. Once the counter is confirmed, the two series are filled and handed to
 * define.GetChart, and the result is written to the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using WebChart;

namespace Alrolix.Website.WebsiteManagementPlatform.Counter
{
    public class MonthsImage : Page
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
        /// 当前登陆者所属的用户组
        /// </summary>
        protected Alrolix.Website.User.GroupInfo[] LoginUserGroupInfo = null;

        /// <summary>
        /// 数据库连接对象
        /// </summary>
        protected SqlConnection Connection = Define.CreateConnection();

        /// <summary>
        /// 到计数器操作的连接
        /// </summary>
        public Alrolix.Website.Counter.Counter visit = null;

        /// <summary>
        /// 月统计信息
        /// </summary>
        public Alrolix.Website.Counter.YearsCountInfo yearsCountInfo = null;

        /// <summary>
        /// 当前访问的计数器信息
        /// </summary>
        public Alrolix.Website.Counter.CounterInfo siteInfo = null;
        #endregion

        /// <summary>
        /// Runs the login check, id parsing, counter lookup, data load and chart output in this
        /// order. Each step depends on the one before it, and the method returns at the first step
        /// that fails.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.visit = new Alrolix.Website.Counter.Counter(this.Connection);
            this.UserConnection = new Alrolix.Website.User.User(this.Connection);
            #region 检查登陆
            // An unauthenticated request gets a warning that points to the login page, and no
            // image is written.
            if (!this.User.Identity.IsAuthenticated)
            {//检查登陆者权限是否正确
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "../login.aspx", MessageBox.ShowType.CloseWindow | MessageBox.ShowType.ShowBackButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            //获取登陆者信息
            this.Connection.Open();
            try
            {
                // A non-Guid identity name throws here and is caught like a CheckLogin failure.
                // The finally block still closes the connection.
                this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(User.Identity.Name));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", "../login.aspx", MessageBox.ShowType.NoButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            finally
            {
                this.Connection.Close();
            }
            this.UserConnection.UserID = this.LoginUserInfo.ID;
            // The user ID is copied onto the Counter helper before GetSite and GetYearsCount are
            // called.
            this.visit.UserID = this.LoginUserInfo.ID;
            #endregion

            // Missing, non-numeric and unknown ids all redirect to Default.aspx instead of
            // producing an image.
            if (this.Request["CounterId"] == null)
            {
                this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
                return;
            }
            int CounterID = 0;
            try
            {
                CounterID = int.Parse(this.Request["CounterId"]);
            }
            catch
            {
                this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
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
            // A null result means no counter exists for this id.
            if (this.siteInfo == null)
            {
                this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
                return;
            }

            //取出数据
            this.visit.Open();
            try
            {
                // No year argument is passed here; the span comes back as MinCountDate and
                // MaxCountDate.
                this.yearsCountInfo = this.visit.GetYearsCount(siteInfo.CounterId);
            }
            finally
            {
                this.visit.Close();
            }

            // This series holds visits in people, filled steel blue at alpha 50 of 255.
            ColumnChart h = new ColumnChart();
            h.Fill.Color = Color.FromArgb(50, Color.SteelBlue);
            h.Line.Color = Color.SteelBlue;
            h.Line.Width = 1.0F;
            h.ShowLegend = true;
            h.Legend = "访问量（单位：人）";

            // This series holds page views in hits, in translucent orange with an orange-red
            // outline.
            ColumnChart s = new ColumnChart();
            s.Fill.Color = Color.FromArgb(50, Color.Orange);
            s.Line.Color = Color.OrangeRed;
            s.Line.Width = 1.0F;
            s.ShowLegend = true;
            s.Legend = "浏览量（单位：次）";


            // Unlike the twelve-month chart, this loop starts at 1 and runs through 12 directly,
            // so the labels are always "1" through "12" in calendar order.
            for (int i = 1; i <= 12; i++)
            {
                int vMonthH = yearsCountInfo.GetMonthH(i);
                int vMonthS = yearsCountInfo.GetMonthS(i);
                h.Data.Add(new ChartPoint(i.ToString(), vMonthH));
                s.Data.Add(new ChartPoint(i.ToString(), vMonthS));
            }
            // Clearing first keeps any buffered output out of the JPEG stream.
            this.Response.Clear();
            // The caption dates use ToShortDateString, so their format depends on the server
            // culture; the totals come from GetSumH and GetSumS.
            System.Drawing.Image image = Alrolix.Website.Counter.define.GetChart(800, 250, new WebChart.ColumnChart[2] { h, s }, "自统计之日起的年统计信息 从 " + yearsCountInfo.MinCountDate.ToShortDateString() + " 到 " + yearsCountInfo.MaxCountDate.ToShortDateString() + "，访问量：" + yearsCountInfo.GetSumH() + " 浏览量：" + yearsCountInfo.GetSumS().ToString(), 60);
            // The image is written as JPEG, and End stops page rendering so only the image bytes
            // are sent.
            image.Save(this.Response.OutputStream, ImageFormat.Jpeg);
            this.Response.End();
        }
        #region Web 窗体设计器生成的代码

        override protected void OnInit(EventArgs e)
        {

            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
