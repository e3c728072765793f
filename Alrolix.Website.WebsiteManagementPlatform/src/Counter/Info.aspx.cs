/*
 * Lets a logged-in user view and edit one counter's name and site URL. Page_Load builds the
 * Counter, User and Log helpers on one shared SqlConnection, looks up the logged-in user from the
 * identity name parsed as a Guid, and copies that user's ID onto each helper. It then reads the
 * CounterId query value and loads that counter into siteInfo. The browser goes back to
 * Default.aspx when the id is missing, is not an integer, or matches no counter. On first display
 * the form is filled from the database; on postback btnAccept_Click uses the siteInfo loaded
 * earlier in the same request to log and save the change.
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
using Alrolix.Website.Log;
using Alrolix.Website.User;

namespace Alrolix.Website.Counter
{
	public class Info : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.TextBox CounterName;
        protected System.Web.UI.WebControls.TextBox SiteUrl;
        protected System.Web.UI.WebControls.Button btnAccept;
        protected System.Web.UI.WebControls.TextBox SiteID;
        protected System.Web.UI.WebControls.Literal lSiteUrl;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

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
        /// 当前访问的计数器信息
        /// </summary>
        public CounterInfo siteInfo = null;

        /// <summary>
        /// 操作日志连接
        /// </summary>
        protected Alrolix.Website.Log.Log LogConnection = null;
        #endregion
        #region 执行
        /// <summary>
        /// Runs on every request, postbacks included, so siteInfo is loaded again before
        /// btnAccept_Click runs; the Load event fires before control events in the page lifecycle.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // All three helpers share this.Connection, so each database step below wraps its calls
            // in an Open and Close on that one connection.
            this.visit = new Alrolix.Website.Counter.Counter(this.Connection);
            this.UserConnection = new User.User(this.Connection);
            this.LogConnection = new Log.Log(this.Connection);
            #region 检查登陆
            // An unauthenticated request gets a warning that points to ../login.aspx, and the
            // method stops, so the code below only ever runs for a signed-in user.
            if (!this.User.Identity.IsAuthenticated)
            {//检查登陆者权限是否正确
                Alrolix.Website.MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "../login.aspx", MessageBox.ShowType.CloseWindow | MessageBox.ShowType.ShowBackButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            //获取登陆者信息
            this.Connection.Open();
            try
            {
                // The identity name must be a Guid string. A malformed name makes the Guid
                // constructor throw, and that error is caught and shown the same way as a
                // CheckLogin failure.
                this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(User.Identity.Name));
            }
            catch (Exception ex)
            {
                Alrolix.Website.MessageBox.Show(ex.Message, "", "../login.aspx", MessageBox.ShowType.NoButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            finally
            {
                // The finally block closes the connection on every path, including the early
                // return from the catch block.
                this.Connection.Close();
            }
            // This line runs only when CheckLogin returned normally. Later calls on each helper
            // then carry the logged-in user's ID.
            this.UserConnection.UserID = this.LoginUserInfo.ID;
            this.visit.UserID = this.LoginUserInfo.ID;
            this.LogConnection.UserID = this.LoginUserInfo.ID;
            #endregion

            // With no CounterId in the request, the browser is sent back to the list page.
            if (this.Request["CounterId"] == null)
            {
                this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
                return;
            }
            int CounterID = 0;
            try
            {
                // int.Parse throws on text such as "abc" or on a value beyond the int range such
                // as "99999999999", and either case leads to the same redirect.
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
            // A null result means no counter was found for this id.
            if (this.siteInfo == null)
            {
                this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
                return;
            }

            // Fields are filled only on the first request. On a postback they keep what the user
            // typed, so btnAccept_Click reads the edited values and not the database copy.
            if (!this.IsPostBack)
            {
                //取出数据
                Alrolix.Website.Counter.CounterInfo info = null;
                this.Connection.Open();
                try
                {
                    info = this.visit.GetSite(siteInfo.CounterId);
                }
                finally
                {
                    this.Connection.Close();
                }
                // If this second read finds nothing, the response ends with no form output.
                if (info == null)
                {
                    this.Response.End();
                    return;
                }
                SiteID.Text = info.CounterId.ToString();
                lSiteUrl.Text = HttpUtility.HtmlEncode(info.SiteUrl.Replace("http://", ""));
                CounterName.Text = info.CounterName;
                SiteUrl.Text = info.SiteUrl;
            }
        }
        #endregion
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region btnAccept_Click 提交
        /// <summary>
        /// btnAccept_Click 提交
        /// </summary>
        /// <param name="sender">引发事件的源</param>
        /// <param name="e">包含事件数据的对象</param>
        private void btnAccept_Click(object sender, System.EventArgs e)
        {
            // IsValid is false when RequiredFieldValidator1 fails, and in that case nothing is
            // saved or logged.
            if (!this.IsValid) return;
            this.Connection.Open();
            try
            {
                // The log entry is written only when the "Counter_Modify" setting is on. It is
                // written before ModifySite, so a change rejected with RepeatException still
                // leaves an entry.
                if (LogConnection.GetSaveConfig("Counter_Modify"))
                {
                    LogConnection.AddLog(this.LoginUserInfo.ID, this.LoginUserInfo.UserName, Log.LogType.Info, "更改计数器：ID=" + siteInfo.CounterId.ToString() + "；新的计数器名称=" + CounterName.Text.Trim());
                }
                // The raw text box values are saved, while the log line above records the trimmed
                // name.
                this.visit.ModifySite(siteInfo.CounterId, CounterName.Text, SiteUrl.Text);
            }
            catch (RepeatException)
            {
                // RepeatException signals a duplicate name. The alert is written with no redirect,
                // so the form stays in place; any other exception passes on after finally closes
                // the connection.
                this.Response.Write("<script>alert('相同名称的计数器已存在，请另选一个。');</script>");
                return;
            }
            finally
            {
                this.Connection.Close();
            }
            // On success an alert is shown and the script then navigates to Default.aspx.
            this.Response.Write("<script>alert('修改成功。');document.location.href = 'Default.aspx';</script>");
        }
        #endregion
    }
}
