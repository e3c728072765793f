/*
 * Signs the user out. When the request is authenticated and the user is found, it first records a
 * login-type log entry with the client IP. It then clears the forms-authentication ticket and
 * redirects to ReturnUrl if IsLocalUrl accepts it. Otherwise it redirects to the configured logout
 * URL, or to login.aspx when no such URL is set. The User, SystemConfig and Log objects share one
 * SqlConnection, which is open only while the user, config and log calls run.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WebChart;
using System.Data.SqlClient;
using Alrolix.Website.User;
using Alrolix.Website.Log;
using Alrolix.Website.SystemConfig;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// logout 的摘要说明。
	/// </summary>
	public class logout : System.Web.UI.Page
	{
		//链接对象。
        protected System.Data.SqlClient.SqlConnection Connection= Define.CreateConnection();
        public SystemConfig.SystemConfig NewsSystemConfigConnection = null;         //网站系统功能部分的连接对象。
        public SystemConfigInfoCollections SystemConfigInfo;                        //网站系统配置信息。
        public Log.Log LogConnection = null;                    //记录日志的连接对象。
        protected User.User UserConnection=null;                 //关于用户的连接对象。
        protected UserInfo LoginUserInfo=null;              //当前操作用户。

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
        #region 页面初始化、加载。
        //页面初始化。
		private void Page_Load(object sender, System.EventArgs e)
		{
            UserConnection = new User.User(Connection);
            NewsSystemConfigConnection = new SystemConfig.SystemConfig(Connection);
            LogConnection = new Log.Log(Connection);
            if(Page.User.Identity.IsAuthenticated == true)            //如果已经登陆。
            {
                Connection.Open();
                try
                {
                    LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
                    // The config is read while the connection is already open. It stays null on
                    // anonymous requests and when CheckLogin throws, and in those cases the
                    // redirect below falls back to login.aspx.
                    this.SystemConfigInfo = NewsSystemConfigConnection.GetSystemConfig();
                    // If no user is found, no log entry is written, but sign-out still happens
                    // below.
                    if(LoginUserInfo != null)
                    {
                        LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,LogType.LoginLog,"用户退出系统，从IP=" + Request.UserHostAddress + "。");  //记录到日志中。
                    }
                }
                catch(Exception ex)
                {
                    // The return below skips the later SignOut call, so the ticket is cleared
                    // here. On this path no redirect follows the error box.
                    FormsAuthentication.SignOut();
                    MessageBox.Show(ex.Message,"","",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                    return;
                }
                finally
                {
                    Connection.Close();
                }
                if(LoginUserInfo != null)
                {
                    UserConnection.UserID = LoginUserInfo.ID;
                    NewsSystemConfigConnection.UserID = LoginUserInfo.ID;
                }
            }
            // This runs for anonymous and authenticated requests alike.
            FormsAuthentication.SignOut();

            string returnUrl = Request["ReturnUrl"];
            // A null config or an empty LogoutDefaultURL both lead to login.aspx.
            if(returnUrl == null || IsLocalUrl(returnUrl) == false)                //如果没有指定要返回的地址或地址不属于本站，则跳转到登陆页面。
                Response.Redirect((SystemConfigInfo != null && SystemConfigInfo.LogoutDefaultURL!="")?SystemConfigInfo.LogoutDefaultURL:"login.aspx");
            else                                        //否则跳转到指定的页面。
                Response.Redirect(returnUrl);
		}

        //判断地址是否指向本站。
        private bool IsLocalUrl(string url)
        {
            // Accepts a relative URL, or an absolute http or https URL whose host matches the
            // current request's host ignoring case. Empty text, control characters, a leading
            // backslash, and a leading // or /\ are refused before parsing, because those forms
            // can be read as pointing at another host. For example, /news/list.aspx passes as
            // relative, while //other/x is refused by the prefix check.
            if(url.Length == 0) return false;
            foreach(char c in url)
            {
                if(Char.IsControl(c)) return false;
            }
            if(url[0] == '\\') return false;
            if(url.Length > 1 && url[0] == '/' && (url[1] == '/' || url[1] == '\\')) return false;
            Uri uri;
            if(Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri) == false) return false;
            // Relative URLs are accepted without a host comparison.
            if(uri.IsAbsoluteUri == false) return true;
            return (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                && String.Compare(uri.Host, Request.Url.Host, true) == 0;
        }
        #endregion

	}
}
