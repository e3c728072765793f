/*
 * Login page. Every request first loads the system configuration. Only on a non-postback request
 * with non-empty UserName, Password and ProofCode values does it do more: it checks the
 * verification code, calls LoginSystem and may log the login with the client IP. It then issues a
 * non-persistent forms-authentication cookie whose name is the user's Guid string. That Guid is
 * what the other pages parse from User.Identity.Name.
 */
using System;
using System.Data.SqlClient;
using System.Net;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix.Website.Log;
using Alrolix.Website.SystemConfig;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// login 的摘要说明。
	/// </summary>
	public class login : System.Web.UI.Page
	{
		protected SqlConnection Connection=Define.CreateConnection();
		protected Alrolix.Website.User.User UserConnection=null;
		public Alrolix.Website.SystemConfig.SystemConfig NewsSystemConfigConnection=null;
		protected Alrolix.Website.Log.Log LogConnection=null;

		protected System.Web.UI.WebControls.Label lblPrompt;
		protected Alrolix.WebControls.ProofCode.ProofCode ProofCode1;
	
		/// <summary>
		/// 系统配置情报。
		/// </summary>
		public Alrolix.Website.SystemConfig.SystemConfigInfoCollections SystemConfigInfo;
		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection=new Alrolix.Website.User.User(Connection);
			NewsSystemConfigConnection=new Alrolix.Website.SystemConfig.SystemConfig(Connection);
			LogConnection=new Alrolix.Website.Log.Log(Connection);

			//加载系统配置
			try
			{
				// Opening is wrapped in its own try, so an open failure shows its own message and
				// returns without reaching the close in the next finally.
				Connection.Open();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			try
			{
				// Any failure here shows a fixed message instead of the exception text.
				SystemConfigInfo=NewsSystemConfigConnection.GetSystemConfig();
			}
			catch
			{
				MessageBox.Show("无法加载系统配置信息。","","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}

			// Cleared on every request, so a prompt from an earlier request is not shown again
			// from view state.
			this.lblPrompt.Text="";
			//用户提交验证
			if(this.IsPostBack==false)
			{//非回发
				// The Request indexer searches the query string, form, cookies and server
				// variables, so these credentials may arrive by any of those routes.
				string UserName=Request["UserName"];
				string Password=Request["Password"];
				string ProofCode=Request["ProofCode"];
				if(UserName!=null&&UserName!=""&&Password!=null&&Password!=""&&ProofCode!=null&&ProofCode!="")
				{	
					// The verification code is checked before any database work; on a mismatch
					// only the prompt label changes.
					if(!Alrolix.WebControls.ProofCode.ProofCode.IsVerify(ProofCode,"ProofCode1"))
					{
						lblPrompt.Text="您输入的验证码错误";
						return;
					}

					Alrolix.Website.User.UserInfo loginMI=null;
					Connection.Open();
					try
					{
						// Parsing is inside the try, so an address that fails to parse is reported
						// like a failed login.
						IPAddress iPAddress = IPAddress.Parse(Request.UserHostAddress);//客户的IP
						loginMI=UserConnection.LoginSystem(UserName,Password);//登陆
						//登陆日志
						if(LogConnection.GetSaveConfig("User_Login"))
						{
							LogConnection.AddLog(loginMI.ID,loginMI.UserName,LogType.UserHandle,"用户登录，从IP="+iPAddress.ToString()+"。");
						}
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message,"","refresh",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
						return;
					}
					finally
					{
						Connection.Close();
					}
					// Without ReturnUrl, the page sets the cookie itself and goes to
					// LoginDefaultURL, or to main.aspx when that setting is empty.
					if(Request["ReturnUrl"]==null)
					{//直接访问此页面
						System.Web.Security.FormsAuthentication.SetAuthCookie(loginMI.ID.ToString(),false);
						//正常流程
						this.Response.Redirect(SystemConfigInfo.LoginDefaultURL!=""?SystemConfigInfo.LoginDefaultURL:"main.aspx");
					}
					else
					{//其它重定向，比如超时后触发。
						// RedirectFromLoginPage issues the cookie and sends the user back to the
						// address in ReturnUrl.
						System.Web.Security.FormsAuthentication.RedirectFromLoginPage(loginMI.ID.ToString(),false);
					}
				}
			}
		}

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
	}
}
