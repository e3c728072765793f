/*
 * Runs a two-step password recovery form inside an ASP.NET panel. The panel finds its child
 * panels, text boxes, literals and buttons by configurable IDs, and it wires the button clicks in
 * OnLoad. Step one looks up the user by name and shows that user's secret question. Step two
 * checks the encrypted answer and sets a random eight-character password. It then emails that
 * password, or shows it directly when the user has no email address. Errors and success go to
 * subscribed events when there are any; otherwise they go to the error literals or a message box.
 * Render checks the site setting that allows password recovery and shows a notice in place of the
 * form when it is off.
 */
using System;
using Alrolix.Website.Pages;
using Alrolix.Website.User;

namespace Alrolix.Website.WebControls
{
	#region class Password Recovery control
	/// <summary>
	/// Password Recovery control
	/// </summary>
	[System.Web.UI.ToolboxData("<{0}:PasswordRecovery runat=\"server\" Step1PanelID=\"PasswordRecovery_Step1\" Step2PanelID=\"PasswordRecovery_Step2\" UserNameTextBoxID=\"PasswordRecovery_UserName\" QuestionLiteralID=\"PasswordRecovery_Question\" AnswerTextBoxID=\"PasswordRecovery_Answer\" ErrorMessageLiteralID=\"PasswordRecovery_ErrorMessage\" ErrorMessageLiteralID2=\"PasswordRecovery_ErrorMessage2\" NextButtonID=\"PasswordRecovery_ButtonNext\" PreButtonID=\"PasswordRecovery_ButtonPre\" SubmitButtonID=\"PasswordRecovery_ButtonAccept\">\r\n<asp:Panel ID=\"PasswordRecovery_Step1\" runat=\"server\" Width=\"100%\">\r\n    <table style=\"width: 100%; height: 100%\">\r\n        <tr>\r\n            <td align=\"center\" bgcolor=\"#e7e7e7\" colspan=\"2\">是否忘记了您的密码?—第1/2步</td>\r\n        </tr>\r\n        <tr>\r\n            <td colspan=\"2\">要接收您的密码，请输入您的用户名。</td>\r\n        </tr>\r\n        <tr>\r\n            <td style=\"white-space: nowrap\" align=\"right\">用户名：</td>\r\n            <td style=\"white-space: nowrap\"><asp:TextBox ID=\"PasswordRecovery_UserName\" runat=\"server\" MaxLength=\"50\"></asp:TextBox>\r\n                <asp:RequiredFieldValidator ID=\"PasswordRecovery_RequiredFieldValidator1\" runat=\"server\" ControlToValidate=\"PasswordRecovery_UserName\" Display=\"Dynamic\" EnableClientScript=\"False\" ErrorMessage=\"必须填写“用户名”。\" ToolTip=\"必须填写“用户名”。\">*</asp:RequiredFieldValidator></td>\r\n        </tr>\r\n\t\t<tr>\r\n\t\t\t<td style=\"white-space: nowrap; color: red;\" align=\"center\" colspan=\"2\"><asp:Literal ID=\"PasswordRecovery_ErrorMessage\" runat=\"server\" EnableViewState=\"False\"></asp:Literal></td>\r\n\t\t</tr>\r\n        <tr>\r\n            <td align=\"center\" colspan=\"2\"><{0}:Button ID=\"PasswordRecovery_ButtonNext\" runat=\"server\" Text=\"下一步\" /></td>\r\n        </tr>\r\n    </table>\r\n</asp:Panel>\r\n<asp:Panel ID=\"PasswordRecovery_Step2\" runat=\"server\" Visible=\"False\" Width=\"100%\">\r\n    <table style=\"width: 100%; height: 100%\">\r\n        <tr>\r\n            <td style=\"white-space: nowrap\" align=\"center\" bgcolor=\"#e7e7e7\" colspan=\"2\">标识确认—第2/2步</td>\r\n        </tr>\r\n        <tr>\r\n            <td colspan=\"2\">要接收您的密码，请回答下列问题。</td>\r\n        </tr>\r\n        <tr>\r\n            <td style=\"white-space: nowrap\" align=\"right\">机密问题：</td>\r\n            <td><asp:Literal ID=\"PasswordRecovery_Question\" runat=\"server\"></asp:Literal></td>\r\n        </tr>\r\n        <tr>\r\n            <td style=\"white-space: nowrap\" align=\"right\">机密问题答案：</td>\r\n            <td style=\"white-space: nowrap\"><asp:TextBox ID=\"PasswordRecovery_Answer\" runat=\"server\" MaxLength=\"50\"></asp:TextBox>\r\n                <asp:RequiredFieldValidator ID=\"PasswordRecovery_RequiredFieldValidator2\" runat=\"server\" ControlToValidate=\"PasswordRecovery_Answer\" Display=\"Dynamic\" EnableClientScript=\"False\" ErrorMessage=\"必须填写“机密问题答案”。\" ToolTip=\"必须填写“机密问题答案”。\">*</asp:RequiredFieldValidator></td>\r\n        </tr>\r\n\t\t<tr>\r\n\t\t\t<td style=\"white-space: nowrap; color: red;\" align=\"center\" colspan=\"2\"><asp:Literal ID=\"PasswordRecovery_ErrorMessage2\" runat=\"server\" EnableViewState=\"False\"></asp:Literal></td>\r\n\t\t</tr>\r\n        <tr>\r\n            <td style=\"white-space: nowrap\" align=\"center\" colspan=\"2\"><{0}:Button ID=\"PasswordRecovery_ButtonPre\" runat=\"server\" Text=\"上一步\" />&nbsp;&nbsp;<{0}:Button ID=\"PasswordRecovery_ButtonAccept\" runat=\"server\" Text=\"取回密码\" /></td>\r\n        </tr>\r\n    </table>\r\n</asp:Panel>\r\n</{0}:PasswordRecovery>")]
	[System.ComponentModel.DefaultEvent("ForgetPasswordSuccess")]
public class PasswordRecovery : System.Web.UI.WebControls.Panel
	{
		#region Page object
		/// <summary>
		/// Page object.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public new global::Alrolix.Website.Pages.Page Page
		{
			get
			{
				// Returns null when the hosting page is not the site's own Page type; the click
				// handlers and Render read SystemConfigInfo, UserConnection and Server from this
				// property.
				return (global::Alrolix.Website.Pages.Page)(base.Page is global::Alrolix.Website.Pages.Page ? base.Page : null);
			}
		}
		#endregion

		#region Step1PanelID
		// Each of these ID properties defaults to empty, and the toolbox markup sets them to the
		// IDs of the child controls it generates; each lookup property below resolves its ID
		// through FindControl.
		private string _Step1PanelID = "";
		/// <summary>
		/// Step1 Panel control ID.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Data"), System.ComponentModel.Description("第一步 Panel 控件 ID。")]
		public string Step1PanelID
		{
			get { return this._Step1PanelID; }
			set { this._Step1PanelID = value; }
		}
		#endregion

		#region Step1Panel
		private System.Web.UI.WebControls.Panel Step1Panel
		{
			get
			{
				// The lookup runs on every access rather than being cached, and it returns null
				// both when no control has this ID and when the control found is not a Panel.
				System.Web.UI.Control ctrl = this.FindControl(this.Step1PanelID);
				if (ctrl is System.Web.UI.WebControls.Panel)
					return (System.Web.UI.WebControls.Panel)ctrl;
				else
					return null;
			}
		}
		#endregion

		#region Step2PanelID
		private string _Step2PanelID = "";
		/// <summary>
		/// Step2 Panel control ID.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Data"), System.ComponentModel.Description("第二步 Panel 控件 ID。")]
		public string Step2PanelID
		{
			get { return this._Step2PanelID; }
			set { this._Step2PanelID = value; }
		}
		#endregion

		#region Step2Panel
		private System.Web.UI.WebControls.Panel Step2Panel
		{
			get
			{
				// Step two starts hidden in the toolbox markup; the Next and Previous handlers
				// swap the Visible flags of the two panels.
				System.Web.UI.Control ctrl = this.FindControl(this.Step2PanelID);
				if (ctrl is System.Web.UI.WebControls.Panel)
					return (System.Web.UI.WebControls.Panel)ctrl;
				else
					return null;
			}
		}
		#endregion

		#region UserNameTextBoxID
		private string _UserNameTextBoxID = "";
		/// <summary>
		/// Indicato user name TextBox control ID.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Data"), System.ComponentModel.Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为用户名。")]
		public string UserNameTextBoxID
		{
			get { return this._UserNameTextBoxID; }
			set { this._UserNameTextBoxID = value; }
		}
		#endregion

		#region UserNameTextBox
		private System.Web.UI.WebControls.TextBox UserNameTextBox
		{
			get
			{
				// Step two reads this same step-one text box again, so the user name typed in step
				// one is what AcceptButton_Click looks up.
				System.Web.UI.Control ctrl = this.FindControl(this.UserNameTextBoxID);
				if (ctrl is System.Web.UI.WebControls.TextBox)
					return (System.Web.UI.WebControls.TextBox)ctrl;
				else
					return null;
			}
		}
		#endregion

		#region QuestionLiteralID
		private string _QuestionLiteralID = "";
		/// <summary>
		/// Indicato question Literal control ID.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Data"), System.ComponentModel.Description("指示查找符合这个 ID 的 Literal 控件，然后用来显示机密问题。")]
		public string QuestionLiteralID
		{
			get { return this._QuestionLiteralID; }
			set { this._QuestionLiteralID = value; }
		}
		#endregion

		#region QuestionLiteral
		private System.Web.UI.WebControls.Literal QuestionLiteral
		{
			get
			{
				// NextButton_Click fills this literal with the HTML-encoded secret question of the
				// user it found.
				System.Web.UI.Control ctrl = this.FindControl(this.QuestionLiteralID);
				if (ctrl is System.Web.UI.WebControls.Literal)
					return (System.Web.UI.WebControls.Literal)ctrl;
				else
					return null;
			}
		}
		#endregion

		#region AnswerTextBoxID
		private string _AnswerTextBoxID = "";
		/// <summary>
		/// Indicato answer TextBox control ID.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Data"), System.ComponentModel.Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为机密问题答案。")]
		public string AnswerTextBoxID
		{
			get { return this._AnswerTextBoxID; }
			set { this._AnswerTextBoxID = value; }
		}
		#endregion

		#region AnswerTextBox
		private System.Web.UI.WebControls.TextBox AnswerTextBox
		{
			get
			{
				// Its text is encrypted with User.EncryptPassword and compared with the stored
				// answer in AcceptButton_Click.
				System.Web.UI.Control ctrl = this.FindControl(this.AnswerTextBoxID);
				if (ctrl is System.Web.UI.WebControls.TextBox)
					return (System.Web.UI.WebControls.TextBox)ctrl;
				else
					return null;
			}
		}
		#endregion

		#region ErrorMessageLiteralID
		private string _ErrorMessageLiteralID = "";
		/// <summary>
		/// Indicato error message Literal control ID.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Data"), System.ComponentModel.Description("指示查找符合这个 ID 的 TextBox 控件，然后用其显示错误信息。")]
		public string ErrorMessageLiteralID
		{
			get { return this._ErrorMessageLiteralID; }
			set { this._ErrorMessageLiteralID = value; }
		}
		#endregion

		#region ErrorMessageLiteral
		private System.Web.UI.WebControls.Literal ErrorMessageLiteral
		{
			get
			{
				// Used for the user-name error in step one; step two writes its errors to
				// ErrorMessageLiteral2 instead.
				System.Web.UI.Control ctrl = this.FindControl(this.ErrorMessageLiteralID);
				if (ctrl is System.Web.UI.WebControls.Literal)
					return (System.Web.UI.WebControls.Literal)ctrl;
				else
					return null;
			}
		}
		#endregion

		#region ErrorMessageLiteralID2
		private string _ErrorMessageLiteralID2 = "";
		/// <summary>
		/// Indicato error message Literal control ID.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Data"), System.ComponentModel.Description("指示查找符合这个 ID 的 TextBox 控件，然后用其显示错误信息。")]
		public string ErrorMessageLiteralID2
		{
			get { return this._ErrorMessageLiteralID2; }
			set { this._ErrorMessageLiteralID2 = value; }
		}
		#endregion

		#region ErrorMessageLiteral2
		private System.Web.UI.WebControls.Literal ErrorMessageLiteral2
		{
			get
			{
				// Holds the user-name, wrong-answer and mail-sending errors raised in step two.
				System.Web.UI.Control ctrl = this.FindControl(this.ErrorMessageLiteralID2);
				if (ctrl is System.Web.UI.WebControls.Literal)
					return (System.Web.UI.WebControls.Literal)ctrl;
				else
					return null;
			}
		}
		#endregion

		#region NextButtonID
		private string _NextButtonID = "";
		/// <summary>
		/// Next button control ID.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Data"), System.ComponentModel.Description("下一步 Button 控件 ID。")]
		public string NextButtonID
		{
			get { return this._NextButtonID; }
			set { this._NextButtonID = value; }
		}
		#endregion

		#region NextButton
		private Alrolix.Website.WebControls.Button NextButton
		{
			get
			{
				System.Web.UI.Control ctrl = this.FindControl(this.NextButtonID);
				// The buttons must be the site's own Button type; OnLoad subscribes to the Click
				// of all three and would throw if any lookup returned null.
				if (ctrl is Alrolix.Website.WebControls.Button)
					return (Alrolix.Website.WebControls.Button)ctrl;
				else
					return null;
			}
		}
		#endregion

		#region PreButtonID
		private string _PreButtonID = "";
		/// <summary>
		/// Pre button control ID.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Data"), System.ComponentModel.Description("上一步 Button 控件 ID。")]
		public string PreButtonID
		{
			get { return this._PreButtonID; }
			set { this._PreButtonID = value; }
		}
		#endregion

		#region PreButton
		private Alrolix.Website.WebControls.Button PreButton
		{
			get
			{
				System.Web.UI.Control ctrl = this.FindControl(this.PreButtonID);
				if (ctrl is Alrolix.Website.WebControls.Button)
					return (Alrolix.Website.WebControls.Button)ctrl;
				else
					return null;
			}
		}
		#endregion

		#region SubmitButtonID
		private string _SubmitButtonID = "";
		/// <summary>
		/// Submit button control ID.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Data"), System.ComponentModel.Description("取回密码 Button 控件 ID。")]
		public string SubmitButtonID
		{
			get { return this._SubmitButtonID; }
			set { this._SubmitButtonID = value; }
		}
		#endregion

		#region SubmitButton
		private Alrolix.Website.WebControls.Button SubmitButton
		{
			get
			{
				System.Web.UI.Control ctrl = this.FindControl(this.SubmitButtonID);
				if (ctrl is Alrolix.Website.WebControls.Button)
					return (Alrolix.Website.WebControls.Button)ctrl;
				else
					return null;
			}
		}
		#endregion

		#region event BeginForgetPassword
		// Raised by AcceptButton_Click after page validation and before any password is generated;
		// setting Cancel to true ends the click with no change made.
		private CancelEventHandler _BeginForgetPassword;
		/// <summary>
		/// 已经开始取回密码之前发生。
		/// </summary>
		public event CancelEventHandler BeginForgetPassword
		{
			add { _BeginForgetPassword += value; }
			remove { _BeginForgetPassword -= value; }
		}
		#endregion

		#region event ForgetPasswordSuccess
		// Handlers receive the user name, the new plain password, whether it was sent by email,
		// and the email address; when there is no subscriber, a message box reports the result
		// instead.
		private ForgetPasswordEventHandler _ForgetPasswordSuccess;
		/// <summary>
		/// 取回密码成功完成后发生。
		/// </summary>
		public event ForgetPasswordEventHandler ForgetPasswordSuccess
		{
			add { _ForgetPasswordSuccess += value; }
			remove { _ForgetPasswordSuccess -= value; }
		}
		#endregion

		#region event ErrorEventHandler
		// When subscribed, this event takes the place of the error literals and of the Render
		// notice, and the message is passed in ErrorEventArgs.
		private ErrorEventHandler _ForgetPasswordError;
		/// <summary>
		/// 取回密码失败时发生。
		/// </summary>
		public event ErrorEventHandler ForgetPasswordError
		{
			add { _ForgetPasswordError += value; }
			remove { _ForgetPasswordError -= value; }
		}
		#endregion

		#region ReturnURL
		// When this is empty, the success message box is given "close" as its target instead of a
		// URL.
		private string _ReturnURL = "";
		/// <summary>
		/// 指示当取回密码成功返回此 URL。
		/// </summary>
		[System.ComponentModel.DefaultValue(""), System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("指示当取回密码成功返回此 URL。")]
		public string ReturnURL
		{
			get { return this._ReturnURL; }
			set { this._ReturnURL = value; }
		}
		#endregion

		#region Error_UserNameError
		// Shown in step one or step two when GetUserInfo finds no user for the typed name.
		private string _Error_UserNameError = "指定的用户名错误。";
		/// <summary>
		/// 当指定的用户名错误时显示此提示信息。Error message that displays when user name you specified is error.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue("指定的用户名错误。"), System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("当指定的用户名错误时显示此提示信息。")]
		public string Error_UserNameError
		{
			get { return this._Error_UserNameError; }
			set { this._Error_UserNameError = value; }
		}
		#endregion

		#region Error_AnswerError
		private string _Error_AnswerError = "机密问题答案错误。";
		/// <summary>
		/// 当机密问题答案错误时显示此提示信息。
		/// Error message that displays when question answer you specified is error.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue("机密问题答案错误。"), System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("当机密问题答案错误时显示此提示信息。")]
		public string Error_AnswerError
		{
			// Shown in step two when the encrypted answer does not match the stored one.
			get { return this._Error_AnswerError; }
			set { this._Error_AnswerError = value; }
		}
		#endregion

		/// <summary>
		/// 禁止取回密码。Error message that displays when forget password operation is disable.
		/// </summary>
		private string _Error_DisableRecovery = "禁止取回密码。";
		/// <summary>
		/// 当禁止取回密码时显示此提示信息。
		/// Error message that displays when forget password operation is disable.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue("禁止取回密码。"), System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("当禁止取回密码时显示此提示信息。")]
		public string Error_DisableRecovery
		{
			// Render writes this, or raises it through ForgetPasswordError, whenever the site
			// configuration disallows password recovery.
			get { return this._Error_DisableRecovery; }
			set { this._Error_DisableRecovery = value; }
		}

		#region 点击“下一步”
		/// <summary>
		/// 点击“下一步”
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void NextButton_Click(object sender, System.EventArgs e)
		{
			//	如果管理员禁止取回密码（提示信息在 Render 中显示）
			if (!this.Page.SystemConfigInfo.AllowGetPassword)
				return;
			//	初始化页面用户连接
			this.Page.UserConnection.UserID = Guid.Empty;
			//	取得用户信息
			UserInfo userInfo = this.Page.UserConnection.GetUserInfo(this.UserNameTextBox.Text);
			//	如果用户不存在
			if (userInfo == null)
			{
				// The lookup above runs after the connection's UserID is reset to Guid.Empty; a
				// null result means the typed name matched no user.
				if (this._ForgetPasswordError != null)
					this._ForgetPasswordError(this, new global::Alrolix.Website.WebControls.ErrorEventArgs(this.Error_UserNameError));
				else
					this.ErrorMessageLiteral.Text = this.Error_UserNameError;
				// Returning here leaves step one visible, so the user can correct the name.
				return;
			}
			else
			{
				// The question is HTML-encoded because a Literal writes its text without encoding.
				QuestionLiteral.Text = this.Page.Server.HtmlEncode(userInfo.Question);
				((System.Web.UI.Control)Step1Panel).Visible = false;
				((System.Web.UI.Control)Step2Panel).Visible = true;
			}
		}//private void NextButton_Click(object sender, System.EventArgs e)
		#endregion

		#region 点击“上一步”
		/// <summary>
		/// 点击“上一步”
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PreButton_Click(object sender, System.EventArgs e)
		{
			((System.Web.UI.Control)Step1Panel).Visible = true;
			((System.Web.UI.Control)Step2Panel).Visible = false;
		}//private void PreButton_Click(object sender, System.EventArgs e)
		#endregion

		#region 生成指定长度随机密码
		/// <summary>
		/// 生成指定长度随机密码
		/// </summary>
		/// <param name="passwordLength">密码长度</param>
		/// <returns>随机密码</returns>
		public static string GeneratePassword(int passwordLength)
		{
			//	用以生成随机密码的字符串
			const string szString = "abcdefghijkmnpqrstuvwxyz23456789";
			//	取随机密码
			string szPassword = "";
			// A single byte is refilled for each character, so each character draws one fresh
			// random byte.
			byte[] buffer = new byte[1];
			// The cryptographic random generator is disposed by the using block once all
			// characters are drawn.
			using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
			{
				// A length of zero or less skips the loop and returns an empty string.
				for(int i = 0; i < passwordLength; i ++)
				{
					rng.GetBytes(buffer);
					// The alphabet has 32 characters, 24 letters and 8 digits, so each byte maps
					// to an index from 0 to 31; since 256 is a multiple of 32, every character is
					// equally likely; for example, byte 200 gives 200 % 32 = 8, which is 'i'.
					szPassword += szString[buffer[0] % szString.Length];
				}
			}
			// AcceptButton_Click calls this with a length of 8 for the temporary password.
			return szPassword;
		}//public static string GeneratePassword(int passwordLength)
		#endregion

		#region 第二步“取回密码”按钮。
		/// <summary>
		/// 第二步“取回密码”按钮。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AcceptButton_Click(object sender, System.EventArgs e)
		{
			//	如果管理员禁止取回密码（提示信息在 Render 中显示）
			if (!this.Page.SystemConfigInfo.AllowGetPassword)
				return;
			//	验证失败
			if (!this.Page.IsValid)
				return;
			//	如果已经开始修改密码之前，用户取消操作
			if (_BeginForgetPassword != null)
			{
				// A fresh CancelEventArgs is passed to every subscriber in turn, so the last
				// handler to set Cancel decides the outcome.
				CancelEventArgs ce = new CancelEventArgs();
				_BeginForgetPassword(this, ce);
				if (ce.Cancel==true)
					return;
			}
			//	取得临时密码
			string newPassword = PasswordRecovery.GeneratePassword(8);
			//	初始化页面用户连接
			this.Page.UserConnection.UserID = Guid.Empty;
			//	获取用户信息
			UserInfo userInfo = this.Page.UserConnection.GetUserInfo(this.UserNameTextBox.Text);
			//	如果用户不存在
			if (userInfo == null)
			{
				// The user is looked up again from the name typed in step one, because no user
				// data is kept between requests; if the user is not found, the error goes to the
				// step-two literal.
				if (this._ForgetPasswordError != null)
					this._ForgetPasswordError(this, new global::Alrolix.Website.WebControls.ErrorEventArgs(this.Error_UserNameError));
				else
					this.ErrorMessageLiteral2.Text = this.Error_UserNameError;
				return;
			}
			//	如果问题答案错误
			if (global::Alrolix.Website.User.User.EncryptPassword(this.AnswerTextBox.Text) != userInfo.Answer)
			{
				// Stored answers are held in encrypted form, so the typed answer is encrypted with
				// the same User.EncryptPassword before the strings are compared; the comparison is
				// exact, so case and spaces matter.
				if (this._ForgetPasswordError != null)
					this._ForgetPasswordError(this, new global::Alrolix.Website.WebControls.ErrorEventArgs(this.Error_AnswerError));
				else
					this.ErrorMessageLiteral2.Text = this.Error_AnswerError;
				return;
			}
			//	根据现有情况，正式修改用户密码。
			this.Page.UserConnection.ModifyPassword(userInfo.ID, newPassword);
			//	如用户邮箱不为空，发送邮件
			if (userInfo.Email != "")
			{
				//邮件内容
				string mailbody = this.Page.SystemConfigInfo.ForgetPasswordTemplate.Replace("{UserName}", userInfo.UserName).Replace("{Password}", newPassword).Replace("{Email}", userInfo.Email);

				//	发送邮件。 Send email.
				Jmail.MessageClass jmsg = new Jmail.MessageClass();
				// By this point ModifyPassword has already stored the new password, so a failure
				// while sending still leaves the password changed, and the success report below
				// still runs after the catch.
				try
				{
					// The message is sent as plain text with a GB2312 charset and base64 body
					// encoding, at the middle priority value of 3.
					jmsg.Silent = true;
					jmsg.Logging = false;
					jmsg.Charset = "GB2312";
					jmsg.ISOEncodeHeaders = false;
					jmsg.Priority = 3;
					jmsg.ContentType = "text/plain";
					jmsg.Encoding = "base64";

					// The subject ends with the configured sender name, and the body is the
					// configured template with its {UserName}, {Password} and {Email} placeholders
					// replaced.
					jmsg.Subject = "*请查收密码：此邮件来自于" + this.Page.SystemConfigInfo.SendMailFromName;
					jmsg.Body = mailbody;
					// The user's email address is passed twice, as the recipient address and as
					// the last argument, with the user name as the display name.
					jmsg.AddRecipient(userInfo.Email,userInfo.UserName,userInfo.Email);	//	目标邮箱
					jmsg.From = this.Page.SystemConfigInfo.SendMailFrom; 				//	发出邮箱
					jmsg.FromName = this.Page.SystemConfigInfo.SendMailFromName; 		//	发出邮箱名称
					// The SMTP login name and password are read from the site configuration along
					// with the sender address and name.
					jmsg.MailServerUserName = this.Page.SystemConfigInfo.SendMailServerUserName;		//	发出帐户名
					jmsg.MailServerPassWord = this.Page.SystemConfigInfo.SendMailServerPassword;		//	发出账户密码

					// The message is sent to the SMTP server named in the site configuration.
					string smtp = this.Page.SystemConfigInfo.SendMailSmtpServer;
					jmsg.Send(smtp, false);
				}
				catch(System.Exception ex)
				{
					// A sending error is reported through ForgetPasswordError or written
					// HTML-encoded to the step-two literal, and execution then continues to the
					// success report.
					if(this._ForgetPasswordError!=null)
						this._ForgetPasswordError(this, new global::Alrolix.Website.WebControls.ErrorEventArgs(ex.Message));
					else
						this.ErrorMessageLiteral2.Text = this.Page.Server.HtmlEncode(ex.Message);
				}
				finally
				{
					// The message object is closed in finally, so this runs whether the send
					// succeeded or threw.
					jmsg.Close();
				}

				//	显示成功提示
				if (this._ForgetPasswordSuccess != null)
					this._ForgetPasswordSuccess(this, new ForgetPasswordEventArgs(userInfo.UserName, newPassword, true, userInfo.Email));
				else
					Alrolix.Website.MessageBox.Show("尊敬的用户 " + userInfo.UserName + "，您的新密码已经发送到你的邮箱“" + userInfo.Email + "”中，请注意查收。", "",
						this.ReturnURL == "" ? "close" : this.ReturnURL,
						Alrolix.Website.MessageBox.MessageBoxButtons.Ok, Alrolix.Website.MessageBox.MessageBoxIcon.Information, "关闭");
			}
			//	直接显示临时密码
			else
			{
				//	显示成功提示
				if (this._ForgetPasswordSuccess != null)
					this._ForgetPasswordSuccess(this, new ForgetPasswordEventArgs(userInfo.UserName, newPassword, false, userInfo.Email));
				else
					Alrolix.Website.MessageBox.Show("尊敬的用户 " + userInfo.UserName + "，您的新密码是“" + newPassword + "”。", "",
						this.ReturnURL == "" ? "close" : this.ReturnURL,
						Alrolix.Website.MessageBox.MessageBoxButtons.Ok, Alrolix.Website.MessageBox.MessageBoxIcon.Information, "关闭");
			}
		}//private void AcceptButton_Click(object sender, System.EventArgs e)
		#endregion

		#region 初始化控件
		// Stays true until OnLoad runs, and Render skips the configuration check while it is still
		// true, so the panel renders where OnLoad has not run.
		private bool IsDesigner = true;
		protected override void OnLoad(EventArgs e)
		{
			this.IsDesigner = false;
			// Turning autocomplete off asks the browser not to suggest earlier user names in this
			// field.
			this.UserNameTextBox.Attributes["autocomplete"] = "off";
			//	绑定输入型控件事件
			this.NextButton.Click +=new EventHandler(NextButton_Click);
			// These subscriptions do not persist between requests, so they are made on every load,
			// before base.OnLoad; the page raises postback Click events after Load, so the
			// handlers are in place in time.
			this.PreButton.Click +=new EventHandler(PreButton_Click);
			this.SubmitButton.Click +=new EventHandler(AcceptButton_Click);

			base.OnLoad (e);
		}
		protected override void Render(System.Web.UI.HtmlTextWriter output)
		{
			// The recovery-disabled check runs only after OnLoad has cleared IsDesigner.
			if (!this.IsDesigner)
			{
				//	如果管理员禁止取回密码
				if (!this.Page.SystemConfigInfo.AllowGetPassword)
				{
					// With a subscriber, the error event is raised and the form below still
					// renders; without one, the notice is written in place of the panel and its
					// children.
					if (this._ForgetPasswordError != null)
						this._ForgetPasswordError(this, new global::Alrolix.Website.WebControls.ErrorEventArgs(this.Error_DisableRecovery));
					else
					{
						output.Write(this.Error_DisableRecovery);
						return;
					}
				}
			}
			// Renders the panel and whichever step panel is currently visible.
			base.Render (output);
		}
		#endregion
	}//public class PasswordRecovery : System.Web.UI.WebControls.Panel
	#endregion
}//namespace Alrolix.Website.WebControls
