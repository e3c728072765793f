/*
 * Loads summary statistics for one counter after the same login check used by the other counter
 * pages. It parses CounterId, fetches the counter's totals into aCount, the per-region counts into
 * regionCountInfo, and their sum into SumRegionCount, all during a single open of the shared
 * connection. The browser is sent back to Default.aspx when the id is missing or not an integer,
 * or when GetSiteCount returns null. The public fields are only filled here; nothing in this file
 * renders them.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.Counter;
using Alrolix.Website.User;

namespace Alrolix.Website.Counter
{
	public class Overall : System.Web.UI.Page
	{
        #region 变量定义
        /// <summary>
        /// 连接到用户类
        /// </summary>
        protected User.User UserConnection = null;

        /// <summary>
        /// 当前登陆者信息
        /// </summary>
        protected User.UserInfo LoginUserInfo = null;

        /// <summary>
        /// 数据库连接对象
        /// </summary>
        protected SqlConnection Connection = Alrolix.Website.Define.CreateConnection();

        /// <summary>
        /// 到计数器操作的连接
        /// </summary>
        public Counter visit = null;

        /// <summary>
        /// 统计数量
        /// </summary>
        public SiteCountInfo aCount = null;

        /// <summary>
        /// 地区统计信息
        /// </summary>
        public RegionCountInfo[] regionCountInfo = null;

        /// <summary>
        /// 地区的访问和
        /// </summary>
        public int SumRegionCount = 0;

        /// <summary>
        /// 统计图形宽度
        /// </summary>
        public int iWidth = 260;
        #endregion

        #region 执行
        private void Page_Load(object sender, System.EventArgs e)
        {
            // The Counter and User helpers both wrap this.Connection, so every query below relies
            // on that connection being opened around it.
            this.visit = new Alrolix.Website.Counter.Counter(this.Connection);
            this.UserConnection = new User.User(this.Connection);

            #region 检查登陆
            if (!this.User.Identity.IsAuthenticated)
            {//检查登陆者权限是否正确
                Alrolix.Website.MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "../login.aspx", MessageBox.ShowType.CloseWindow|MessageBox.ShowType.ShowBackButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            //获取登陆者信息
            this.Connection.Open();
            try
            {
                // The identity name must parse as a Guid. A parse error or a CheckLogin failure is
                // shown as a message, and the page stops.
                this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(User.Identity.Name));
            }
            catch (Exception ex)
            {
                Alrolix.Website.MessageBox.Show(ex.Message, "", "../login.aspx", MessageBox.ShowType.NoButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            finally
            {
                this.Connection.Close();
            }
            this.UserConnection.UserID = this.LoginUserInfo.ID;
            // The user ID is copied onto the Counter helper before any counter query below runs.
            this.visit.UserID = this.LoginUserInfo.ID;
            #endregion

            if (this.Request["CounterId"] == null)
            {
                this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
                return;
            }
            int CounterID=0;
            try
            {
                // An id that is not numeric or is out of range makes int.Parse throw, which leads
                // to the same redirect as a missing id.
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
                // A null result is treated as an unknown counter. Response.Redirect ends the
                // request by throwing ThreadAbortException, and the finally block below still
                // closes the connection.
                this.aCount = this.visit.GetSiteCount(CounterID);
                if (this.aCount == null)
                {
                    this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
                    return;
                }
                //取出数据
                this.regionCountInfo=this.visit.GetRegionCount(CounterID);
                // The sum comes from its own query and is not computed from regionCountInfo. All
                // three queries share the one Open above.
                this.SumRegionCount=this.visit.GetRegionCountSum(CounterID);
            }
            finally
            {
                // The connection is closed whether the queries succeed, throw, or redirect.
                this.Connection.Close();
            }
        }
        #endregion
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
