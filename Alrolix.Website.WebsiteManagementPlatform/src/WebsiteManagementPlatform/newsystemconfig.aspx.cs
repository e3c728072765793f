/*
 * Edits site-wide settings stored through SystemConfig. Page_Load verifies the signed-in account
 * and passes its ID to the helpers, which share one SqlConnection. On the first request it copies
 * each stored setting into a form field. btnAccept_Click writes every field back as a named string
 * setting, normalises the upload file type list, and then calls Define.ReloadSystemConfig.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// SystemConfig 的摘要说明。
	/// </summary>
	public class newsystemconfig : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox editSiteName;
		protected System.Web.UI.WebControls.TextBox editSiteUrl;
		protected System.Web.UI.WebControls.TextBox editSiteEmail;
		protected System.Web.UI.WebControls.Button btnAccept;
		/// <summary>
		/// The settings helper; its Open and Close bracket both the read on first load and the
		/// write on save.
		/// </summary>
		protected Alrolix.Website.SystemConfig.SystemConfig newsSystemConfigConnection = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		protected System.Web.UI.WebControls.TextBox editSendMailSmtpServer;
		protected System.Web.UI.WebControls.TextBox editSendMailServerUserName;
		protected System.Web.UI.WebControls.TextBox editSendMailServerPassword;
		protected System.Web.UI.WebControls.TextBox editForgetPasswordTemplate;
		protected System.Web.UI.WebControls.TextBox editSendMailFrom;
		protected System.Web.UI.WebControls.TextBox editSendMailFromName;
		protected System.Web.UI.WebControls.CheckBox cbAllowGetPassword;
		protected System.Web.UI.WebControls.CheckBox cbAllowRegister;
		protected System.Web.UI.WebControls.TextBox editLoginDefaultURL;
		protected System.Web.UI.WebControls.TextBox editRegisterSuccessURL;
		protected System.Web.UI.WebControls.TextBox editAcceptedUploadFileTypes;
		protected System.Web.UI.WebControls.TextBox editLogoutDefaultURL;
		protected System.Web.UI.WebControls.TextBox editNewsReserveSpan;

		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection = new Alrolix.Website.User.User(Connection);
			newsSystemConfigConnection = new Alrolix.Website.SystemConfig.SystemConfig(Connection);
			#region 判断登陆帐户是否有效
			if(!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			Connection.Open();
			try
			{
				// The identity name must parse as a user GUID; a failure here points the user to
				// login.aspx and ends the load.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			UserConnection.UserID = LoginUserInfo.ID;
			newsSystemConfigConnection.UserID = LoginUserInfo.ID;
			#endregion
			if(!this.IsPostBack)
			{
				#region 读取系统配置
				// Opened through the helper rather than through Connection; the finally block
				// closes it on both success and failure.
				newsSystemConfigConnection.Open();
				Alrolix.Website.SystemConfig.SystemConfigInfoCollections SystemConfigInfo = null;
				try
				{
					SystemConfigInfo = newsSystemConfigConnection.GetSystemConfig();
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				finally
				{
					newsSystemConfigConnection.Close();
				}
				editSiteName.Text= SystemConfigInfo.SiteName;
				editSiteUrl.Text= SystemConfigInfo.SiteUrl;
				editSiteEmail.Text= SystemConfigInfo.SiteEmail;
				// Numeric and boolean settings become text or checkbox state here, and the save
				// handler stores them back as strings.
				editNewsReserveSpan.Text = SystemConfigInfo.NewsReserveSpan.ToString();
				cbAllowGetPassword.Checked = SystemConfigInfo.AllowGetPassword;
				editSendMailSmtpServer.Text = SystemConfigInfo.SendMailSmtpServer.ToString();
				editSendMailServerUserName.Text = SystemConfigInfo.SendMailServerUserName.ToString();
				editSendMailServerPassword.Text = SystemConfigInfo.SendMailServerPassword.ToString();
				editSendMailFrom.Text = SystemConfigInfo.SendMailFrom.ToString();
				editSendMailFromName.Text = SystemConfigInfo.SendMailFromName.ToString();
				editForgetPasswordTemplate.Text = SystemConfigInfo.ForgetPasswordTemplate.ToString();
				cbAllowRegister.Checked = SystemConfigInfo.AllowRegister;
				editLoginDefaultURL.Text = SystemConfigInfo.LoginDefaultURL;
				editLogoutDefaultURL.Text = SystemConfigInfo.LogoutDefaultURL;
				editRegisterSuccessURL.Text = SystemConfigInfo.RegisterSuccessURL;
				// Unlike the other fields, this list comes from Define and is joined with
				// semicolons; for example, entries jpg and gif give jpg;gif.
				editAcceptedUploadFileTypes.Text = String.Join(";",Define.AcceptedUploadFileTypes);
				#endregion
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
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 保存系统配置
		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			if(!this.IsValid)
				return;
			#region 保存配置文件
			newsSystemConfigConnection.Open();
			try
			{
				// Each field is saved under a fixed key, one call at a time, and booleans are
				// stored as their ToString text, True or False.
				newsSystemConfigConnection.SetSystemConfig("SiteName",this.editSiteName.Text);
				newsSystemConfigConnection.SetSystemConfig("SiteUrl",this.editSiteUrl.Text);
				newsSystemConfigConnection.SetSystemConfig("SiteEmail",this.editSiteEmail.Text);
				newsSystemConfigConnection.SetSystemConfig("NewsReserveSpan",this.editNewsReserveSpan.Text);
				newsSystemConfigConnection.SetSystemConfig("AllowGetPassword",this.cbAllowGetPassword.Checked.ToString());
				newsSystemConfigConnection.SetSystemConfig("SendMailSmtpServer",this.editSendMailSmtpServer.Text);
				newsSystemConfigConnection.SetSystemConfig("SendMailServerUserName",this.editSendMailServerUserName.Text);
				newsSystemConfigConnection.SetSystemConfig("SendMailServerPassword",this.editSendMailServerPassword.Text);
				newsSystemConfigConnection.SetSystemConfig("SendMailFrom",this.editSendMailFrom.Text);
				newsSystemConfigConnection.SetSystemConfig("SendMailFromName",this.editSendMailFromName.Text);
				newsSystemConfigConnection.SetSystemConfig("ForgetPasswordTemplate",this.editForgetPasswordTemplate.Text);
				newsSystemConfigConnection.SetSystemConfig("AllowRegister",this.cbAllowRegister.Checked.ToString());
				newsSystemConfigConnection.SetSystemConfig("LoginDefaultURL",this.editLoginDefaultURL.Text);
				newsSystemConfigConnection.SetSystemConfig("LogoutDefaultURL",this.editLogoutDefaultURL.Text);
				newsSystemConfigConnection.SetSystemConfig("RegisterSuccessURL",this.editRegisterSuccessURL.Text);
				// Spaces are removed, outer semicolons trimmed and doubled ones collapsed. For
				// example, " a; b;;c; " becomes "a;b;;c" after the first two steps and then
				// "a;b;c".
				newsSystemConfigConnection.SetSystemConfig("AcceptedUploadFileTypes",this.editAcceptedUploadFileTypes.Text.Replace(" ","").Trim(';').Replace(";;",";"));
				// Called inside the try after every key has been written, so a failed reload is
				// reported the same way as a failed save.
				Define.ReloadSystemConfig();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"保存配置失败","login.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			finally
			{
				newsSystemConfigConnection.Close();
			}
			#endregion
			// On success the user is sent to rbottom.aspx.
			MessageBox.Show("保存配置完成。","","rbottom.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Success,"确定");
		}
		#endregion
	}
}
