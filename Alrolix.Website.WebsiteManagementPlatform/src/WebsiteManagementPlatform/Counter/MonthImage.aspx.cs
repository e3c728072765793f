/*
 * Returns a JPEG column chart of twelve months of visits and page views for one counter, starting
 * in the year given by the optional Year query value. The login check and CounterId handling match
 * the list pages: failures show a message or redirect to Default.aspx. GetYearCount returns a
 * YearCountInfo whose FromCountTime anchors the twelve points, and define.GetChart draws the image
 * that is written to the response.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using WebChart;

namespace Alrolix.Website.WebsiteManagementPlatform.Counter
{
    public class MonthImage : Page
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
        public Alrolix.Website.Counter.YearCountInfo yearCountInfo = null;

        /// <summary>
        /// 当前访问的计数器信息
        /// </summary>
        public Alrolix.Website.Counter.CounterInfo siteInfo = null;
        #endregion
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.visit = new Alrolix.Website.Counter.Counter(this.Connection);
            this.UserConnection = new Alrolix.Website.User.User(this.Connection);
            #region 检查登陆
            // An unauthenticated request gets a warning that points to ../login.aspx, and no image
            // is produced.
            if (!this.User.Identity.IsAuthenticated)
            {//检查登陆者权限是否正确
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "../login.aspx", MessageBox.ShowType.CloseWindow | MessageBox.ShowType.ShowBackButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            //获取登陆者信息
            this.Connection.Open();
            try
            {
                // The identity name must parse as a Guid. A parse error or a CheckLogin failure is
                // shown as a message.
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
            // The user ID is copied onto the Counter helper so that GetSite and GetYearCount carry
            // it.
            this.visit.UserID = this.LoginUserInfo.ID;
            #endregion

            // Missing, non-numeric and unknown ids all send the browser back to Default.aspx.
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
            // A null result means no counter matched the id.
            if (this.siteInfo == null)
            {
                this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
                return;
            }

            // Without a Year value the current year from DateTime.Today is used. With Year=2020
            // the text "2020-1-1" parses to 1 January 2020, and only its Year part is passed on. A
            // value that DateTime.Parse cannot read throws out of Page_Load.
            DateTime fromDate = DateTime.Today;
            if (this.Request["Year"] != null && this.Request["Year"] != "")
                fromDate = DateTime.Parse(this.Request["Year"] + "-1-1");
            //取出数据
            this.visit.Open();
            try
            {
                // Only the year number is passed to GetYearCount; the month window comes back in
                // FromCountTime and ToCountTime.
                this.yearCountInfo = this.visit.GetYearCount(siteInfo.CounterId, fromDate.Year);
            }
            finally
            {
                this.visit.Close();
            }

            ColumnChart h = new ColumnChart();
            h.Fill.Color = Color.FromArgb(50, Color.SteelBlue);
            h.Line.Color = Color.SteelBlue;
            h.Line.Width = 1.0F;
            h.ShowLegend = true;
            h.Legend = "访问量（单位：人）";

            ColumnChart s = new ColumnChart();
            s.Fill.Color = Color.FromArgb(50, Color.Orange);
            s.Line.Color = Color.OrangeRed;
            s.Line.Width = 1.0F;
            s.ShowLegend = true;
            s.Legend = "浏览量（单位：次）";


            // Steps through twelve months from FromCountTime. If it is March 2020, the labels run
            // 3 through 12 and then 1 and 2 for 2021. Values are looked up by month number alone
            // through GetMonthH and GetMonthS.
            for (int i = 0; i < 12; i++)
            {
                DateTime t = this.yearCountInfo.FromCountTime.AddMonths(i);
                int vMonthH = yearCountInfo.GetMonthH(t.Month);
                int vMonthS = yearCountInfo.GetMonthS(t.Month);
                h.Data.Add(new ChartPoint(t.Month.ToString(), vMonthH));
                s.Data.Add(new ChartPoint(t.Month.ToString(), vMonthS));
            }
            // Clearing first keeps any buffered output out of the image bytes.
            this.Response.Clear();
            // The caption's end month is ToCountTime minus one month. If ToCountTime is 1 March
            // 2021, the caption shows February 2021, treating ToCountTime as the first month after
            // the range.
            System.Drawing.Image image = Alrolix.Website.Counter.define.GetChart(800, 250, new WebChart.ColumnChart[2] { h, s }, "年流量统计 从 " + yearCountInfo.FromCountTime.ToString("yyyy年M月") + " 到 " + yearCountInfo.ToCountTime.AddMonths(-1).ToString("yyyy年M月") + "，访问量：" + yearCountInfo.GetSumH() + " 浏览量：" + yearCountInfo.GetSumS().ToString(), 60);
            // The image goes out as JPEG, and End stops any further page rendering.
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
