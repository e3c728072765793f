/*
 * Implements a change-password panel: the markup inside it supplies a Literal, three password
 * TextBoxes, an error Label and a submit Button, and string properties name those controls by ID.
 * OnLoad registers a page-wide client script, wires it to the button's onclick so empty or unequal
 * fields are rejected in the browser, shows the encoded user name, and subscribes the server click
 * handler. On postback the handler checks page validity, lets BeginChangePassword cancel, repeats
 * the new-password checks, compares the typed current password with the logged-in user's stored
 * one, and calls ModifyPassword. Each failure goes to ChangePasswordError when it has subscribers
 * and to the error Label otherwise; success raises ChangePasswordSuccess, then redirects or shows
 * a message box.
 */
namespace Alrolix.Website.WebControls
{
	using System;
	using System.Security.Cryptography;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.ComponentModel;
	using Alrolix.Website;
	using Alrolix.Website.Pages;

	/// <summary>
	/// ChangePassword
	/// </summary>
	[ToolboxData ("<{0}:ChangePassword runat=server UserNameLiteralID=\"ChangePassword_UserName\" CurrentPasswordTextBoxID=\"ChangePassword_CurrentPassword\" NewPasswordTextBoxID=\"ChangePassword_NewPassword\" ConfirmNewPasswordTextBoxID=\"ChangePassword_ConfirmNewPassword\" ErrorMessageLabelID=\"ChangePassword_ErrorMessage\" SubmitButtonID=\"ChangePassword_SubmitButton\">\r\n" +
        "<table style=\"width: 100%; height: 100%\">\r\n" +
		"\t<tr>\r\n" +
		"\t\t<td style=\"white-space: nowrap;\" align=\"center\" colspan=\"2\">更改密码</td>\r\n" +
		"\t</tr>\r\n" +
		"\t<tr>\r\n" +
		"\t\t<td style=\"white-space: nowrap;\" align=\"right\">用户名</td>\r\n" +
		"\t\t<td style=\"white-space: nowrap; width: 100%;\"><asp:Literal ID=\"ChangePassword_UserName\" runat=\"server\"></asp:Literal></td>\r\n" +
		"\t</tr>\r\n" +
        "\t<tr>\r\n" +
        "\t\t<td style=\"white-space: nowrap;\" align=\"right\">密码</td>\r\n" +
        "\t\t<td style=\"width: 100%;\"><asp:TextBox ID=\"ChangePassword_CurrentPassword\" runat=\"server\" CssClass=\"TextBox\" MaxLength=\"50\" TextMode=\"Password\" Width=\"132\"></asp:TextBox></td>\r\n" +
        "\t</tr>\r\n" +
		"\t<tr>\r\n" +
		"\t\t<td style=\"white-space: nowrap;\" align=\"right\">新密码</td>\r\n" +
		"\t\t<td style=\"width: 100%;\"><asp:TextBox ID=\"ChangePassword_NewPassword\" runat=\"server\" CssClass=\"TextBox\" MaxLength=\"50\" TextMode=\"Password\" Width=\"132\"></asp:TextBox></td>\r\n" +
		"\t</tr>\r\n" +
		"\t<tr>\r\n" +
		"\t\t<td style=\"white-space: nowrap;\" align=\"right\">确认新密码</td>\r\n" +
        "\t\t<td style=\"width: 100%;\"><asp:TextBox ID=\"ChangePassword_ConfirmNewPassword\" runat=\"server\" CssClass=\"TextBox\" MaxLength=\"50\" TextMode=\"Password\" Width=\"132\"></asp:TextBox></td>\r\n" +
		"\t</tr>\r\n" +
		"\t<tr>\r\n" +
		"\t\t<td style=\"white-space: nowrap; color: red;\" align=\"center\" colspan=\"2\"><asp:Label ID=\"ChangePassword_ErrorMessage\" runat=\"server\" EnableViewState=\"False\"></asp:Label></td>\r\n" +
		"\t</tr>\r\n" +
		"\t<tr>\r\n" +
		"\t\t<td align=\"center\" colspan=\"2\"><cc1:Button ID=\"ChangePassword_SubmitButton\" runat=\"server\" Text=\"确定\" /></td>\r\n" +
		"\t</tr>\r\n" +
		"</table>\r\n" +
		"</{0}:ChangePassword>")]
	[DefaultEvent ("ChangePasswordSuccess")]
	public class ChangePassword : Panel
	{
		#region Controls

		// Hides the inherited Page with the site's own Page type so members such as LoginUserInfo
		// and UserConnection can be reached directly; Browsable(false) keeps it out of the
		// designer's property grid.
		[Browsable (false)]
		public new Alrolix.Website.Pages.Page Page
		{
			get
			{
				// Returns null when the hosting page is not a Alrolix.Website.Pages.Page. OnLoad
				// and the click handler read LoginUserInfo, UserConnection and Server through this
				// property without a check, so the control has to sit on such a page.
				if(base.Page is Alrolix.Website.Pages.Page)
					return (Alrolix.Website.Pages.Page)base.Page;
				return null;
			}
		}
        /// <summary>
        /// 指示查找符合这个 ID 的 Literal 控件，然后用其显示用户名。
        /// </summary>
        [Description("指示查找符合这个 ID 的 Literal 控件，然后用其显示用户名。")]
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string UserNameLiteralID
        {
            get
            {
                return this._UserNameLiteralID;
            }
            set
            {
                this._UserNameLiteralID = value;
            }
        }
        // Stays empty until set, normally by the ToolboxData template, which sets every ID
        // property to the matching control in its table.
        private string _UserNameLiteralID = "";
        // Resolved with FindControl on every access and never cached. It yields null when no
        // control has the ID or when that control is not a Literal. OnLoad writes to it without a
        // check.
        private Literal UserNameLiteral
        {
            get
            {
                Control c = this.FindControl(this.UserNameLiteralID);
                if (c is Literal)
                    return (Literal)c;
                else
                    return null;
            }
        }
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为密码。
        /// </summary>
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为密码。")]
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string CurrentPasswordTextBoxID
        {
            get
            {
                return this._CurrentPasswordTextBoxID;
            }
            set
            {
                this._CurrentPasswordTextBoxID = value;
            }
        }
        // ID of the box for the user's present password. Only the client script tests it for
        // blanks; on the server its text goes straight into the password comparison.
        private string _CurrentPasswordTextBoxID = "";
        // Same lookup rule as UserNameLiteral: null unless FindControl finds a TextBox with that
        // ID.
        private TextBox CurrentPasswordTextBox
        {
            get
            {
                Control c = this.FindControl(this.CurrentPasswordTextBoxID);
                if (c is TextBox)
                    return (TextBox)c;
                else
                    return null;
            }
        }
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为新密码。
        /// </summary>
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为新密码。")]
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string NewPasswordTextBoxID
        {
            get
            {
                return this._NewPasswordTextBoxID;
            }
            set
            {
                this._NewPasswordTextBoxID = value;
            }
        }
        // ID of the box holding the new password; its text is what ModifyPassword finally
        // receives.
        private string _NewPasswordTextBoxID = "";
        // Same lookup rule as UserNameLiteral, but typed as TextBox. The click handler reads Text
        // from it twice without a null check.
        private TextBox NewPasswordTextBox
        {
            get
            {
                Control c = this.FindControl(this.NewPasswordTextBoxID);
                if (c is TextBox)
                    return (TextBox)c;
                else
                    return null;
            }
        }
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为确认新密码。
        /// </summary>
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为确认新密码。")]
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ConfirmNewPasswordTextBoxID
        {
            get
            {
                return this._ConfirmNewPasswordTextBoxID;
            }
            set
            {
                this._ConfirmNewPasswordTextBoxID = value;
            }
        }
        // ID of the box that must repeat the new password exactly.
        private string _ConfirmNewPasswordTextBoxID = "";
        // Same lookup rule as UserNameLiteral, but typed as TextBox. It is compared ordinally with
        // NewPasswordTextBox on the server and with plain != in the client script.
        private TextBox ConfirmNewPasswordTextBox
        {
            get
            {
                Control c = this.FindControl(this.ConfirmNewPasswordTextBoxID);
                if (c is TextBox)
                    return (TextBox)c;
                else
                    return null;
            }
        }
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后用其显示错误信息。
        /// </summary>
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后用其显示错误信息。")]
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ErrorMessageLabelID
        {
            get
            {
                return this._ErrorMessageLabelID;
            }
            set
            {
                this._ErrorMessageLabelID = value;
            }
        }
        // Although the description speaks of a TextBox, the lookup below only accepts a Label, so
        // the ID must name a Label.
        private string _ErrorMessageLabelID = "";
        // Receives server-side error text only when ChangePasswordError has no subscribers. The
        // client script writes into the same element through its ID.
        private Label ErrorMessageLabel
        {
            get
            {
                Control c = this.FindControl(this.ErrorMessageLabelID);
                if (c is Label)
                    return (Label)c;
                else
                    return null;
            }
        }
		/// <summary>
		/// 指示这个 Button 控件是用于提交更改信息的按钮。
		/// </summary>
		[Description ("指示这个 Button 控件是用于提交更改信息的按钮。")]
		[Category ("Data")]
		[DefaultValue ("")]
		[NotifyParentProperty (true)]
		public string SubmitButtonID
		{
			get
			{
				return this._SubmitButtonID;
			}
			set
			{
				this._SubmitButtonID = value;
			}
		}
		// ID of the button whose onclick runs the client check and whose Click event OnLoad binds
		// to TextButton_Click.
		private string _SubmitButtonID = "";
        // Only a Button passes the type test; any other control with this ID gives null, and the
        // onclick wiring in OnLoad then fails.
        private Button SubmitButton
		{
			get
			{
				Control c = this.FindControl (this.SubmitButtonID);
                if (c is Button)
                    return (Button)c;
				else
					return null;
			}
		}
		#endregion

		#region Events
		// Backing delegate for BeginChangePassword. The public event only adds and removes
		// handlers here, and TextButton_Click invokes the field directly after testing it for
		// null.
		private event	CancelEventHandler	_BeginChangePassword;
		/// <summary>
		/// 开始更改密码之前引发该事件
		/// </summary>
		public event CancelEventHandler BeginChangePassword
		{
			add
			{
				this._BeginChangePassword += value;
			}
			remove
			{
				this._BeginChangePassword -= value;
			}
		}
		// Backing delegate for ChangePasswordSuccess. It is raised only after ModifyPassword
		// returns without throwing, and before any redirect or message box.
		private event	EventHandler	_ChangePasswordSuccess;
		/// <summary>
		/// 密码已经成功更改完成事件
		/// </summary>
		public event EventHandler ChangePasswordSuccess
		{
			add
			{
				this._ChangePasswordSuccess += value;
			}
			remove
			{
				this._ChangePasswordSuccess -= value;
			}
		}
		// Backing delegate for ChangePasswordError. When it holds handlers they receive every
		// failure message and the error Label is not written; when it is null the Label shows the
		// message instead.
		private event	ErrorEventHandler	_ChangePasswordError;
		/// <summary>
		/// 更改密码时发生错误事件
		/// </summary>
		public event ErrorEventHandler ChangePasswordError
		{
			add
			{
				this._ChangePasswordError += value;
			}
			remove
			{
				this._ChangePasswordError -= value;
			}
		}
		#endregion

		#region Propertys
        /// <summary>
        /// 指示当确定成功返回此URL。
        /// </summary>
        [Description("指示当确定成功返回此 URL。")]
        [Category("Behavior")]
        [DefaultValue("")]
        public string ReturnURL
        {
            get
            {
                return this._ReturnURL;
            }
            set
            {
                this._ReturnURL = value;
            }
        }
        // Empty means no redirect; on success the message box is shown instead.
        private string _ReturnURL = "";
        /// <summary>
        /// “密码”为空时显示此提示信息。
        /// </summary>
        [Description("“密码”为空时显示此提示信息。")]
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("必须填写“密码”。")]
        public string Error_CurrentPasswordIsEmpty
        {
            get
            {
                return this._Error_CurrentPasswordIsEmpty;
            }
            set
            {
                this._Error_CurrentPasswordIsEmpty = value;
            }
        }
        // Shown only by the client script, where it is HTML-encoded into a JavaScript string. The
        // server handler has no matching empty check.
        private string _Error_CurrentPasswordIsEmpty = "必须填写“密码”。";
        /// <summary>
        /// “新密码”为空时显示此提示信息。
        /// </summary>
        [Description("“新密码”为空时显示此提示信息。")]
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("必须填写“新密码”。")]
        public string Error_NewPasswordIsEmpty
        {
            get
            {
                return this._Error_NewPasswordIsEmpty;
            }
            set
            {
                this._Error_NewPasswordIsEmpty = value;
            }
        }
        // Used both in the client script and by the server handler, which tests only for an
        // exactly empty string.
        private string _Error_NewPasswordIsEmpty = "必须填写“新密码”。";
        /// <summary>
        /// “确认新密码”为空时显示此提示信息。
        /// </summary>
        [Description("“确认新密码”为空时显示此提示信息。")]
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("必须填写“确认新密码”。")]
        public string Error_ConfirmNewPasswordIsEmpty
        {
            get
            {
                return this._Error_ConfirmNewPasswordIsEmpty;
            }
            set
            {
                this._Error_ConfirmNewPasswordIsEmpty = value;
            }
        }
        // Appears only in the client script. On the server an empty confirm box fails the equality
        // test instead.
        private string _Error_ConfirmNewPasswordIsEmpty = "必须填写“确认新密码”。";
        /// <summary>
        /// “新密码”与“确认新密码”不匹配时显示此提示信息。
        /// </summary>
        [Description("“新密码”与“确认新密码”不匹配时显示此提示信息。")]
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("“确认新密码”与“新密码”项必须匹配。。")]
        public string Error_NewPasswordNotEqual
        {
            get
            {
                return this._Error_NewPasswordNotEqual;
            }
            set
            {
                this._Error_NewPasswordNotEqual = value;
            }
        }
        // Shared by the client check and the server check, which both compare the two new-password
        // boxes.
        private string _Error_NewPasswordNotEqual = "“确认新密码”与“新密码”项必须匹配。";
        /// <summary>
        /// 当输入的密码错误时显示此提示信息。
        /// </summary>
        [Description("当输入的密码错误时显示此提示信息。")]
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("输入的密码错误。")]
        public string Error_PasswordError
        {
            get
            {
                return this._Error_PasswordError;
            }
            set
            {
                this._Error_PasswordError = value;
            }
        }
        // Reported when the encrypted current-password entry differs from the stored UserPassword.
        private string _Error_PasswordError = "输入的密码错误。";
        /// <summary>
        /// 当更改密码失败时显示此提示信息。
        /// </summary>
        [Description("当更改密码失败时显示此提示信息。")]
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("更改密码失败。")]
        public string Error_ChangePasswordFailed
        {
            get
            {
                return this._Error_ChangePasswordFailed;
            }
            set
            {
                this._Error_ChangePasswordFailed = value;
            }
        }
        // Written to the Label when ModifyPassword throws and nobody handles ChangePasswordError;
        // subscribers receive the exception message instead.
        private string _Error_ChangePasswordFailed = "更改密码失败。";
        /// <summary>
        /// 当密码更改成功时显示此提示信息。
        /// </summary>
        [Description("当密码更改成功时显示此提示信息。")]
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("密码更改成功。")]
        public string Error_ChangePasswordSuccess
        {
            get
            {
                return this._Error_ChangePasswordSuccess;
            }
            set
            {
                this._Error_ChangePasswordSuccess = value;
            }
        }
        // Despite the Error_ prefix, this is the success text passed to MessageBox.Show when
        // ReturnURL is empty.
        private string _Error_ChangePasswordSuccess = "密码更改成功。";
		#endregion

        /// <summary>
        /// 构造 ChangePassword 的新实例。
        /// </summary>
        public ChangePassword()
        {

        }
		#region Methods
        /// <summary>
        /// 确定按钮被点击。
        /// </summary>
        private void TextButton_Click(object sender, EventArgs e)
        {
            // Page.IsValid reflects any validators on the page. An invalid page ends the handler
            // silently, with no event raised and no Label text written by this control.
            if (!this.Page.IsValid)
                return;
            // A BeginChangePassword handler may set Cancel to stop the change before any field is
            // checked.
            if (this._BeginChangePassword != null)
            {
                // One CancelEventArgs instance is shared by all subscribers, so any one of them
                // setting Cancel stops the change.
                CancelEventArgs ce = new CancelEventArgs();
                this._BeginChangePassword(this, ce);
                if (ce.Cancel)
                    return;
            }
            //检查新密码和确认新密码
            if (this.NewPasswordTextBox.Text == "")
            {
                // Each check below follows the same rule: raise ChangePasswordError if it has
                // handlers, otherwise write the Label, then return.
                if (this._ChangePasswordError != null)
                {
                    this._ChangePasswordError(this, new ErrorEventArgs(this.Error_NewPasswordIsEmpty));
                    return;
                }
                else
                {
                    this.ErrorMessageLabel.Text = this.Error_NewPasswordIsEmpty;
                    return;
                }
            }
            // String != is an ordinal, case-sensitive comparison. For example, a new password
            // "Abc" with a confirmation "abc" fails here with Error_NewPasswordNotEqual.
            if (this.NewPasswordTextBox.Text != this.ConfirmNewPasswordTextBox.Text)
            {
                if (this._ChangePasswordError != null)
                {
                    this._ChangePasswordError(this, new ErrorEventArgs(this.Error_NewPasswordNotEqual));
                    return;
                }
                else
                {
                    this.ErrorMessageLabel.Text = this.Error_NewPasswordNotEqual;
                    return;
                }
            }
            //检查密码是否正确
            if (Alrolix.Website.User.User.EncryptPassword(this.CurrentPasswordTextBox.Text) != this.Page.LoginUserInfo.UserPassword)
            {
                // The stored UserPassword must be in the form that EncryptPassword produces for a
                // match to be possible. An empty current-password box is not rejected separately
                // and simply takes part in this comparison.
                if (this._ChangePasswordError != null)
                {
                    this._ChangePasswordError(this, new ErrorEventArgs(this.Error_PasswordError));
                    return;
                }
                else
                {
                    this.ErrorMessageLabel.Text = this.Error_PasswordError;
                    return;
                }
            }

            //保存
            try
            {
                // Gets the logged-in user's ID and the plain text of the new-password box. Any
                // exception it throws is caught below, and the success path is skipped.
                this.Page.UserConnection.ModifyPassword(this.Page.LoginUserInfo.ID, this.NewPasswordTextBox.Text);
            }
            catch (Exception ex)
            {
                // Handlers get the exception's own message, while the Label fallback shows the
                // configured generic text.
                if (this._ChangePasswordError != null)
                {
                    this._ChangePasswordError(this, new ErrorEventArgs(ex.Message));
                    return;
                }
                else
                {
                    this.ErrorMessageLabel.Text = this.Error_ChangePasswordFailed;
                    return;
                }
            }
            //修改成功
            if (this._ChangePasswordSuccess != null)
                this._ChangePasswordSuccess(this, new EventArgs());
            // ChangePasswordSuccess has already run by this point, so its handlers see the change
            // before any redirect.
            if (this.ReturnURL != "")
            {
                this.Page.Response.Redirect(this.ReturnURL);
            }
            else
            {
                // Reached only when ReturnURL is empty.
                MessageBox.Show(this.Error_ChangePasswordSuccess, "", "close", 0, MessageBox.MessageBoxIcon.Information, "关闭");
            }
        }
        /// <summary>
        /// 显示事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // The key means the script block is emitted once per page. With several of these
            // controls on one page, the embedded messages come from the first instance to
            // register, and every instance calls the same function with its own IDs.
            if (!this.Page.IsClientScriptBlockRegistered("ChangePassword_Check"))
                this.Page.RegisterClientScriptBlock
                    (
                    "ChangePassword_Check",
                    "<script language=\"javascript\" type=\"text/javascript\">\r\n"
                    + "// <!CDATA[\r\n"
                    + "function ChangePassword_Check( CurrentPasswordTextBoxID, NewPasswordTextBoxID, ConfirmNewPasswordTextBoxID, ErrorMessageLabelID )\r\n"
                    + "{\r\n"
                    + "    var CurrentPasswordTextBox = document.getElementById(CurrentPasswordTextBoxID);\r\n"
                    + "    var NewPasswordTextBox = document.getElementById(NewPasswordTextBoxID);\r\n"
                    + "    var ConfirmNewPasswordTextBox = document.getElementById(ConfirmNewPasswordTextBoxID);\r\n"
                    + "    var ErrorMessageLabel = document.getElementById(ErrorMessageLabelID);\r\n"
                    + "\r\n"
                    + "\tvar re = /^\\s*$/;\r\n"
                    + "\tif(CurrentPasswordTextBox!=null)\r\n"
                    + "\t{\r\n"
                    + "\t\tif( re.test(CurrentPasswordTextBox.value) )\r\n"
                    + "\t\t{\r\n"
                    + "\t\t\tCurrentPasswordTextBox.focus();\r\n"
                    + "\t\t\tCurrentPasswordTextBox.select();\r\n"
                    + "\t\t\tErrorMessageLabel.innerHTML = \"" + this.Page.Server.HtmlEncode(this.Error_CurrentPasswordIsEmpty) + "\";\r\n"
                    + "\t\t\treturn false;\r\n"
                    + "\t\t}\r\n"
                    + "\t}\r\n"
                    + "\tif(NewPasswordTextBox!=null)\r\n"
                    + "\t{\r\n"
                    + "\t\tif( re.test(NewPasswordTextBox.value) )\r\n"
                    + "\t\t{\r\n"
                    + "\t\t\tNewPasswordTextBox.focus();\r\n"
                    + "\t\t\tNewPasswordTextBox.select();\r\n"
                    + "\t\t\tErrorMessageLabel.innerHTML = \"" + this.Page.Server.HtmlEncode(this.Error_NewPasswordIsEmpty) + "\";\r\n"
                    + "\t\t\treturn false;\r\n"
                    + "\t\t}\r\n"
                    + "\t}\r\n"
                    + "\tif(ConfirmNewPasswordTextBox!=null)\r\n"
                    + "\t{\r\n"
                    + "\t\tif( re.test(ConfirmNewPasswordTextBox.value) )\r\n"
                    + "\t\t{\r\n"
                    + "\t\t\tConfirmNewPasswordTextBox.focus();\r\n"
                    + "\t\t\tConfirmNewPasswordTextBox.select();\r\n"
                    + "\t\t\tErrorMessageLabel.innerHTML = \"" + this.Page.Server.HtmlEncode(this.Error_ConfirmNewPasswordIsEmpty) + "\";\r\n"
                    + "\t\t\treturn false;\r\n"
                    + "\t\t}\r\n"
                    + "\t}\r\n"
                    + "\tif(NewPasswordTextBox!=null && ConfirmNewPasswordTextBox!=null)\r\n"
                    + "\t{\r\n"
                    + "\t\tif( NewPasswordTextBox.value != ConfirmNewPasswordTextBox.value )\r\n"
                    + "\t\t{\r\n"
                    + "\t\t\tConfirmNewPasswordTextBox.focus();\r\n"
                    + "\t\t\tConfirmNewPasswordTextBox.select();\r\n"
                    + "\t\t\tErrorMessageLabel.innerHTML = \"" + this.Page.Server.HtmlEncode(this.Error_NewPasswordNotEqual) + "\";\r\n"
                    + "\t\t\treturn false;\r\n"
                    + "\t\t}\r\n"
                    + "\t}\r\n"
                    + "\treturn true;\r\n"
                    + "}\r\n"
                    + "// ]]>\r\n"
                    + "</script>\r\n"
                    );
            // The four lookups must succeed, because each result's ID is read without a check.
            // Returning false from ChangePassword_Check cancels the click, so no postback occurs.
            // For example, a new password of "   " matches /^\s*$/ in the browser and is stopped
            // here, though the server's exact "" test alone would let it through.
            this.SubmitButton.Attributes["onclick"]
                = "return ChangePassword_Check('"
                + this.CurrentPasswordTextBox.ID + "', '"
                + this.NewPasswordTextBox.ID + "', '"
                + this.ConfirmNewPasswordTextBox.ID + "', '"
                + this.ErrorMessageLabel.ID + "');";
            // Decoding before encoding keeps a stored name from being encoded twice. For example,
            // "a&amp;b" decodes to "a&b" and encodes back to "a&amp;b", while a raw "a<b" becomes
            // "a&lt;b".
            this.UserNameLiteral.Text = this.Page.Server.HtmlEncode(this.Page.Server.HtmlDecode(this.Page.LoginUserInfo.UserName));
            // Subscribing during Load on every request is early enough, because postback click
            // events are raised after Load.
            this.SubmitButton.Click += new EventHandler(this.TextButton_Click);
            // Called last, so handlers of this control's Load event see the onclick wiring, the
            // user name and the click subscription already in place.
            base.OnLoad(e);
        }

        #endregion
	}
}
