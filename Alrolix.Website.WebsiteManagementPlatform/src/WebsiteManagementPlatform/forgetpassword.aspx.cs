/*
 * Resets a forgotten password in two steps: a user name is looked up to show its security
 * question, then a correct verification code and answer replace the password with a random one
 * that is mailed to the user or shown on screen. Page_Load builds the User and SystemConfig
 * helpers over one shared Connection and loads SystemConfigInfo, which the accept handler later
 * reads for the mail template and SMTP settings. Panel1 and Panel2 hold the two steps and the
 * buttons switch between them. A ReturnUrl request value is used as the final destination only
 * when IsLocalReturnUrl accepts it, otherwise login.aspx is used.
 */
namespace Alrolix.Website.WebsiteManagementPlatform
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// forgetpassword 的摘要说明。
	/// </summary>
	public class forgetpassword : System.Web.UI.Page
	{
		protected Alrolix.WebControls.ProofCode.ProofCode ProofCode1;
		protected System.Web.UI.WebControls.Literal lQuestion;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.TextBox editUserName;
		protected System.Web.UI.WebControls.TextBox editProofCode;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button3;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAccept;
		protected System.Web.UI.WebControls.TextBox editAnswer;
		public Alrolix.Website.SystemConfig.SystemConfigInfoCollections SystemConfigInfo;

		protected User.User UserConnection = null;
		protected User.UserInfo LoginUserInfo = null;
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		public Alrolix.Website.SystemConfig.SystemConfig NewsSystemConfigConnection = null;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			editUserName.Attributes["autocomplete"] = "off";
			// Turning autocomplete off keeps browsers from offering stored values for the name,
			// answer and code fields.
			editAnswer.Attributes["autocomplete"] = "off";
			editProofCode.Attributes["autocomplete"] = "off";
			UserConnection = new Website.User.User(Connection);
			NewsSystemConfigConnection = new Website.SystemConfig.SystemConfig(Connection);
			if ( Request["ProofCodeRefreshTime"] != null && Request["ProofCodeRefreshTime"] != "" )
			{
				Panel2.Visible = true;
			}
			Connection.Open();
			try
			{
				// SystemConfigInfo is loaded on every request, postbacks included, because Load
				// runs before the button handlers that read it.
				SystemConfigInfo = NewsSystemConfigConnection.GetSystemConfig();
				if (!SystemConfigInfo.AllowGetPassword)
				{
					MessageBox.Show("禁止取回密码操作，有问题请和您的系统管理员联系。","","",0,MessageBox.MessageBoxIcon.Warning);
					return;
				}
			}
			finally
			{
				Connection.Close();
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.btnAccept.ServerClick+=new EventHandler(btnAccept_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private bool IsLocalReturnUrl(string url)
		{
			// Rejects URLs with surrounding whitespace, protocol-relative forms such as //host or
			// /\host, and ones starting with a backslash.
			if (url != url.Trim() || url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
				return false;
			// Any control character inside the URL, such as a tab or newline, also rejects it.
			foreach (char c in url)
			{
				if (char.IsControl(c))
					return false;
			}
			Uri target;
			if (Uri.TryCreate(url, UriKind.Relative, out target))
				return true;
			return Uri.TryCreate(url, UriKind.Absolute, out target)
				&& (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
				&& string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Builds a password of the given length by drawing bytes from a cryptographic generator
		/// and mapping each to the alphabet; a length of zero or less returns an empty string.
		/// </summary>
		public static string GeneratePassword(int passwordLength)
		{
			string _allowedChars = "abcdefghijkmnpqrstuvwxyz23456789";
			string strRandomPassWord = "";
			using (System.Security.Cryptography.RandomNumberGenerator randNum = System.Security.Cryptography.RandomNumberGenerator.Create())
			{
				byte[] randomByte = new byte[1];
				// The alphabet has 32 characters, so limit is 256 - 0 = 256 and every byte is
				// accepted; with another alphabet length, bytes at or above limit are redrawn so
				// each character stays equally likely. E.g. byte 200 gives 200 % 32 = 8, the
				// letter i.
				int limit = 256 - 256 % _allowedChars.Length;
				for (int i=0; i<passwordLength; i++)
				{
					do
					{
						randNum.GetBytes(randomByte);
					}while(randomByte[0] >= limit);
					strRandomPassWord += _allowedChars[randomByte[0] % _allowedChars.Length];
				}
			}
			return strRandomPassWord;
		}

		/// <summary>
		/// Step one: finds the user by name and shows the HTML-encoded security question; for an
		/// unknown name it writes an alert and the panels stay as they are.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			Connection.Open();
			try
			{
				UserConnection.UserID = System.Guid.Empty;
				User.UserInfo usr = null;
				usr = UserConnection.GetUserInfo(editUserName.Text);
				if (usr == null)
				{
					Response.Write("<script language=javascript>alert('指定的用户名错误。');</script>");
					return;
				}
				lQuestion.Text = Server.HtmlEncode(usr.Question);
			}
			finally
			{
				Connection.Close();
			}
			Panel1.Visible = false;
			Panel2.Visible = true;
		}

		/// <summary>
		/// Goes back from the question step to the name step.
		/// </summary>
		private void Button2_Click(object sender, System.EventArgs e)
		{
			Panel1.Visible = true;
			Panel2.Visible = false;
		}

		/// <summary>
		/// Step two: the checks run in the order validators, verification code, user name, answer,
		/// and each failure stops before the password is changed.
		/// </summary>
		private void btnAccept_ServerClick(object sender, System.EventArgs e)
		{
			if (!IsValid)
			{
				return;
			}
			if( !Alrolix.WebControls.ProofCode.ProofCode.IsVerify(editProofCode.Text,"ProofCode1") )
			{
				Response.Write("<script language=javascript>alert('您输入的验证码错误');</script>");
				return;
			}
			User.UserInfo usr = null;
			string strNewPassword = GeneratePassword(8);
			Connection.Open();
			try
			{
				UserConnection.UserID = System.Guid.Empty;
				usr = UserConnection.GetUserInfo(editUserName.Text);
				if (usr == null)
				{
					Response.Write("<script language=javascript>alert('指定的用户名错误');</script>");
					return;
				}
				// The typed answer is passed through EncryptPassword and compared with the stored
				// Answer, so answers match only in that transformed form.
				if (Alrolix.Website.User.User.EncryptPassword(editAnswer.Text) != usr.Answer)
				{
					editProofCode.Text = "";
					Response.Write("<script language=javascript>alert('机密问题答案错误');</script>");
					return;
				}
				try
				{
					// A failure while storing the new password is shown and the handler stops, so
					// the user is never given a password that was not saved.
					UserConnection.ModifyPassword(usr.ID, strNewPassword);
				}
				catch(Exception exp)
				{
					MessageBox.Show(exp.Message,"","refresh");
					return;
				}
			}
			finally
			{
				Connection.Close();
			}
			// With an address on file the password is mailed; with an empty Email it is shown in
			// the message box directly.
			if (usr.Email != "")
			{
				// The placeholders {UserName}, {Password} and {Email} are filled in by plain text
				// replacement.
				string strMailBody = SystemConfigInfo.ForgetPasswordTemplate;
				strMailBody = strMailBody.Replace("{UserName}",usr.UserName);
				strMailBody = strMailBody.Replace("{Password}",strNewPassword);
				strMailBody = strMailBody.Replace("{Email}",usr.Email);
				Jmail.MessageClass _Jmail = new Jmail.MessageClass();
				bool mailSent = false;
				try
				{
					_Jmail.Silent = true;				// 如果为真发送失败也可继续运行，默认为假
					_Jmail.Logging = false;				// 记录完成过程，默认为否
					_Jmail.Charset = "GB2312";			// 信件字符集编码  相当于Content-Type:text/html; charset="gb2312"
					_Jmail.ISOEncodeHeaders = false;	// 以ISO-2022-?为标题进行编码
					_Jmail.Priority = 3;				// 优先级 1-5
					_Jmail.ContentType = "text/plain";
					_Jmail.Encoding = "base64";
					_Jmail.Subject = "*请查收密码：此邮件来自于" + SystemConfigInfo.SendMailFromName;
					_Jmail.Body = strMailBody;
					string email = usr.Email;
					string emailName = usr.UserName;
					_Jmail.AddRecipient(email, emailName, email);	// 添加一个收件人
					_Jmail.From = SystemConfigInfo.SendMailFrom;		// 发信人地址
					_Jmail.FromName = SystemConfigInfo.SendMailFromName;// 发信人名字
					_Jmail.MailServerUserName = SystemConfigInfo.SendMailServerUserName;
					_Jmail.MailServerPassWord = SystemConfigInfo.SendMailServerPassword;

					string strSmtpServer = SystemConfigInfo.SendMailSmtpServer;
					// mailSent stays false when Send returns false or throws; the exception text
					// is written to the response and the code below then falls back to showing the
					// password on screen.
					mailSent = _Jmail.Send(strSmtpServer, false);		// 发送
				}
				catch(Exception exp)
				{
					Response.Write(exp.Message);
				}
				finally
				{
					_Jmail.Close();
				}
				if (!mailSent)
				{
					MessageBox.Show("尊敬的用户 " + usr.UserName + "，您的新密码是“" + strNewPassword + "”。","",(Request["ReturnUrl"] != null && Request["ReturnUrl"] != "" && IsLocalReturnUrl(Request["ReturnUrl"])) ? Request["ReturnUrl"] : "login.aspx",0,MessageBox.MessageBoxIcon.Successfully);
					return;
				}
				if (Request["ReturnUrl"] != null && Request["ReturnUrl"] != "" && IsLocalReturnUrl(Request["ReturnUrl"]))
				{
					MessageBox.Show("尊敬的用户 " + usr.UserName + "，您的新密码已经发送到你的邮箱“" + usr.Email + "”中，请注意查收。","",Request["ReturnUrl"],0,MessageBox.MessageBoxIcon.Successfully);
				}
				else
				{
					MessageBox.Show("尊敬的用户 " + usr.UserName + "，您的新密码已经发送到你的邮箱“" + usr.Email + "”中，请注意查收。","","login.aspx",0,MessageBox.MessageBoxIcon.Successfully);
				}
			}
			else
			{
				if (Request["ReturnUrl"] != null && Request["ReturnUrl"] != "" && IsLocalReturnUrl(Request["ReturnUrl"]))
				{
					MessageBox.Show("尊敬的用户 " + usr.UserName + "，您的新密码是“" + strNewPassword + "”。","",Request["ReturnUrl"],0,MessageBox.MessageBoxIcon.Successfully);
				}
				else
				{
					MessageBox.Show("尊敬的用户 " + usr.UserName + "，您的新密码是“" + strNewPassword + "”。","","login.aspx",0,MessageBox.MessageBoxIcon.Successfully);
				}
			}
		}
	}
}
