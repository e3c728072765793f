/*
 * Creates a new counter from a name and a site URL. Page_Load sets up the Counter, User and Log
 * helpers on a shared connection and ties them to the logged-in user; it reads no counter data. On
 * submit, btnAccept_Click checks validation, logs the creation when that setting is on, and calls
 * CreateSite. It then either writes a success alert that returns to Default.aspx or shows a
 * message box that carries the exception text.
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
	public class Register : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.TextBox CounterName;
        protected System.Web.UI.WebControls.TextBox SiteUrl;
        protected System.Web.UI.WebControls.Button btnAccept;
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
        /// 操作日志连接
        /// </summary>
        protected Alrolix.Website.Log.Log LogConnection = null;
        #endregion
        #region    执行
		/// <summary>
		/// Runs on postbacks too, so the helpers and LoginUserInfo are ready before btnAccept_Click
		/// fires.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            this.visit = new Alrolix.Website.Counter.Counter(this.Connection);
            this.UserConnection = new User.User(this.Connection);
            this.LogConnection = new Log.Log(this.Connection);
            #region 检查登陆
            // An unauthenticated request gets a warning that points to the login page, and nothing
            // further is set up.
            if (!this.User.Identity.IsAuthenticated)
            {//检查登陆者权限是否正确
                Alrolix.Website.MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "../login.aspx", MessageBox.ShowType.CloseWindow | MessageBox.ShowType.ShowBackButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            //获取登陆者信息
            this.Connection.Open();
            try
            {
                // The identity name must be a Guid. A parse error or a CheckLogin failure is
                // shown, and the method returns after finally closes the connection.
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
            this.visit.UserID = this.LoginUserInfo.ID;
            // The logged-in user's ID is copied onto all three helpers, so the create and log
            // calls in btnAccept_Click carry it.
            this.LogConnection.UserID = this.LoginUserInfo.ID;
            #endregion
        }
        #endregion
		#region Web 窗体设计器生成的代码

        /// <summary>
        /// InitializeComponent wires the button and Load handlers before base.OnInit runs.
        /// </summary>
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
            // RequiredFieldValidator1 must pass; otherwise the method returns without touching the
            // database.
            if (!this.IsValid) return;
            // In this method the connection is opened and closed through the Counter helper rather
            // than through this.Connection.
            this.visit.Open();
            try
            {
                // The entry is written only when the "Counter_Create" setting is on. It is written
                // before CreateSite, so a failed creation can still leave a log line.
                if (LogConnection.GetSaveConfig("Counter_Create"))
                {
                    LogConnection.AddLog(this.LoginUserInfo.ID, this.LoginUserInfo.UserName, Log.LogType.Info, "添加计数器：计数器名称=" + CounterName.Text.Trim());
                }
                // The untrimmed text box values go to CreateSite, while the log line records the
                // trimmed name.
                this.visit.CreateSite(CounterName.Text, SiteUrl.Text);
            }
            catch (Exception ex)
            {
                // Any exception from the setting check, the logging or the creation is reported
                // with its message and "back" as the target. The return keeps the success script
                // from being written.
                Alrolix.Website.MessageBox.Show("创建计数器失败。原因是：" + ex.Message, "", "back", MessageBox.ShowType.CloseWindow | MessageBox.ShowType.ShowBackButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            finally
            {
                // This runs before the catch block's return takes effect, so the connection is
                // closed on both paths.
                this.visit.Close();
            }
            // This line is reached only when CreateSite returned without throwing.
            this.Response.Write("<script>alert('创建计数器成功。');document.location.href = 'Default.aspx';</script>");
        }
        #endregion
    }
}
