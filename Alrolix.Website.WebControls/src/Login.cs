/*
 * Handles a login form whose parts are child controls that the page supplies and names by ID: a
 * user name box, a password box, a proof-code box, a proof-code display, an error label and a
 * submit button. On load it registers a shared client script that stops submission while a
 * required box is blank, and it hooks the submit button's click. On postback the click handler
 * checks that the IDs resolve, raises LoggingIn, checks the user name and proof code, and asks the
 * host page's user connection to log the user in. On success it logs the event, sets the
 * forms-authentication cookie, raises LoggedIn and then redirects or shows a success message. Each
 * failure goes either to LoginError handlers or, when none are attached, into the error label.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Net;
using Alrolix.Website.Pages;
using Alrolix.WebControls.ProofCode;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 用户登陆验证控件。
	/// </summary>
	[ ToolboxData( "<{0}:Login runat=server UserNameTextBoxID=\"Login_UserName\" PasswordTextBoxID=\"Login_Password\" ProofCodeTextBoxID=\"Login_ProofCode\" ProofCodeControlID=\"Login_ProofCodeControl\" ErrorMessageLabelID=\"Login_ErrorMessage\" SubmitButtonID=\"Login_Submit\">\r\n<table style=\"width: 100%; height: 100%\">\r\n\t<tr>\r\n\t\t<td align=\"center\" colspan=\"2\">登录</td>\r\n\t</tr>\r\n\t<tr>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">用户名：</TD>\r\n\t\t<td style=\"white-space: nowrap;\"><asp:TextBox ID=\"Login_UserName\" runat=\"server\" MaxLength=\"50\"></asp:TextBox></td>\r\n\t</tr>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">密码：</TD>\r\n\t\t<td style=\"white-space: nowrap;\"><asp:TextBox ID=\"Login_Password\" runat=\"server\" MaxLength=\"50\" TextMode=\"Password\"></asp:TextBox></td>\r\n\t</TR>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">验证码：</TD>\r\n\t\t<TD style=\"white-space: nowrap;\"><asp:TextBox ID=\"Login_ProofCode\" runat=\"server\" MaxLength=\"6\"></asp:TextBox>\r\n\t\t\t<{0}:proofcode ID=\"Login_ProofCodeControl\" runat=\"server\" Pinto=\"0.1\"></{0}:proofcode></TD>\r\n\t</TR>\r\n\t<tr>\r\n\t\t<td style=\"white-space: nowrap; color: red;\" align=\"center\" colspan=\"2\"><asp:Label ID=\"Login_ErrorMessage\" runat=\"server\" EnableViewState=\"False\"></asp:Label></td>\r\n\t</tr>\r\n\t<tr>\r\n\t\t<TD align=\"center\" colSpan=\"2\"><{0}:Button ID=\"Login_Submit\" runat=\"server\" CausesValidation=\"False\" Text=\"登陆\" /></TD>\r\n\t</tr>\r\n</table>\r\n</{0}:Login>" ) ]
	[ DefaultEvent( "LoggedIn" ) ]
	public class Login : Panel
	{
		#region 控件的属性
		/// <summary>
		/// 当前页引用。
		/// </summary>
		[ Browsable( false ) ]
		public new Alrolix.Website.Pages.Page Page
		{
			// Returns null when the host page is some other Page type; the rest of this class uses
			// the result without a null check, so the control needs such a host page.
			get
			{
				if( base.Page is Alrolix.Website.Pages.Page )
					return (Alrolix.Website.Pages.Page)base.Page;
				else
					return null;
			}
		}

		// Holds only the ID; the private UserNameTextBox property resolves it on every access, so
		// a changed ID takes effect on the next lookup.
		private string _UserNameTextBoxID = "";
		/// <summary>
		/// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为用户名。
		/// </summary>
		[ Category ( "Data" )]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		[ Description( "指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为用户名。" ) ]
		public string UserNameTextBoxID
		{
			get{ return this._UserNameTextBoxID; }
			set{ this._UserNameTextBoxID = value; }
		}
		// FindControl searches this control's naming scope; the getter yields null both when no
		// control has the ID and when the match is not a TextBox, and the click handler treats
		// either case as a setup error.
		private TextBox UserNameTextBox
		{
			get
			{
				Control control = FindControl( UserNameTextBoxID );
				if( control is TextBox )
					return (TextBox)control;
				else
					return null;
			}
		}

		private string _PasswordTextBoxID = "";
		/// <summary>
		/// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为密码。
		/// </summary>
		[ Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为密码。") ]
		[ Category ( "Data" )]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string PasswordTextBoxID
		{
			get{ return this._PasswordTextBoxID; }
			set{ this._PasswordTextBoxID = value; }
		}
		private TextBox PasswordTextBox
		{
			get
			{
				Control control = FindControl( PasswordTextBoxID );
				if( control is TextBox )
					return (TextBox)control;
				else
					return null;
			}
		}

		private string _ProofCodeTextBoxID = "";
		/// <summary>
		/// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为验证码。
		/// </summary>
		[ Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为验证码。") ]
		[ Category ( "Data" )]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string ProofCodeTextBoxID
		{
			get{ return this._ProofCodeTextBoxID; }
			set{ this._ProofCodeTextBoxID = value; }
		}
		private TextBox ProofCodeTextBox
		{
			get
			{
				Control control = FindControl( ProofCodeTextBoxID );
				if( control is TextBox )
					return (TextBox)control;
				else
					return null;
			}
		}

		private string _ProofCodeControlID = "";
		/// <summary>
		/// 指示查找符合这个 ID 的 Alrolix.WebControls.ProofCode.ProofCode 显示验证码控件。
		/// </summary>
		[ Description("指示查找符合这个 ID 的 Alrolix.WebControls.ProofCode.ProofCode 显示验证码控件。") ]
		[ Category ( "Data" )]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string ProofCodeControlID
		{
			get{ return this._ProofCodeControlID; }
			set{ this._ProofCodeControlID = value; }
		}
		private ProofCode ProofCodeControl
		{
			get
			{
				// A match of any other type also yields null, so the ID must name a ProofCode
				// control.
				Control control = FindControl( ProofCodeControlID );
				if( control is ProofCode )
					return (ProofCode)control;
				else
					return null;
			}
		}

		private string _ErrorMessageLabelID = "";
		/// <summary>
		/// 指示查找符合这个 ID 的 Label 控件，然后用其显示错误信息。
		/// </summary>
		[ Description("指示查找符合这个 ID 的 Label 控件，然后用其显示错误信息。") ]
		[ Category ( "Data" )]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string ErrorMessageLabelID
		{
			get{ return this._ErrorMessageLabelID; }
			set{ this._ErrorMessageLabelID = value; }
		}
		private Label ErrorMessageLabel
		{
			get
			{
				// No caller checks this for null, so every error path that writes to the label
				// needs the ID to resolve to a Label.
				Control control = FindControl( ErrorMessageLabelID );
				if( control is Label )
					return (Label)control;
				else
					return null;
			}
		}

		private string _SubmitButtonID = "";
		/// <summary>
		/// 指示这个 Button 控件是用于提交用户登录信息的按钮。
		/// </summary>
		[ Description("指示这个 Button 控件是用于提交用户登录信息的按钮。") ]
		[ Category ( "Data" )]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string SubmitButtonID
		{
			get{ return this._SubmitButtonID; }
			set{ this._SubmitButtonID = value; }
		}
		private Button SubmitButton
		{
			get
			{
				// OnLoad reads this without a null check, so SubmitButtonID must name a Button in
				// the same naming scope before Load.
				Control control = FindControl( SubmitButtonID );
				if( control is Button )
					return (Button)control;
				else
					return null;
			}
		}

		/// <summary>
		/// 指示当确定成功返回此 URL。
		/// </summary>
		[ Category ( "Behavior" )]
		[ DefaultValue( "" ) ]
		[ Description( "指示当确定成功返回此 URL。" ) ]
		public string ReturnURL
		{
			get{ return this._ReturnURL; }
			set{ this._ReturnURL = value; }
		}
		// An empty value means no fixed target; the click handler then falls through to the
		// request's ReturnURL and the site default.
		private string _ReturnURL = "";
		/// <summary>
		/// 用户名为空时显示此提示信息。
		/// </summary>
		[ Category ( "Behavior" )]
		[ DefaultValue("必须填写“用户名”。")]
		[ NotifyParentProperty( true ) ]
		[ Description( "用户名为空时显示此提示信息。" ) ]
		public string Error_UserNameIsEmpty
		{
			get{ return this._Error_UserNameIsEmpty; }
			set{ this._Error_UserNameIsEmpty = value; }
		}
		// This text appears in the server-side check in the click handler and, HTML-encoded, in
		// the client script that OnLoad registers.
		private string _Error_UserNameIsEmpty = "必须填写“用户名”。";
		/// <summary>
		/// 密码为空时显示此提示信息。
		/// </summary>
		[ Category ( "Behavior" )]
		[ DefaultValue("必须填写“密码”。")]
		[ NotifyParentProperty( true ) ]
		[ Description( "密码为空时显示此提示信息。" ) ]
		public string Error_PasswordIsEmpty
		{
			get{ return this._Error_PasswordIsEmpty; }
			set{ this._Error_PasswordIsEmpty = value; }
		}
		// Only the client script built in OnLoad shows this text.
		private string _Error_PasswordIsEmpty = "必须填写“密码”。";
		/// <summary>
		/// 验证码为空时显示此提示信息。
		/// </summary>
		[ Category ( "Behavior" )]
		[ DefaultValue("必须填写“验证码”。")]
		[ NotifyParentProperty( true ) ]
		[ Description( "验证码为空时显示此提示信息。" ) ]
		public string Error_ProofCodeIsEmpty
		{
			get{ return this._Error_ProofCodeIsEmpty; }
			set{ this._Error_ProofCodeIsEmpty = value; }
		}
		private string _Error_ProofCodeIsEmpty = "必须填写“验证码”。";
		/// <summary>
		/// 输入的验证码错误时显示此提示信息。
		/// </summary>
		[ Category ( "Behavior" )]
		[ DefaultValue("输入的验证码错误。")]
		[ NotifyParentProperty( true ) ]
		[ Description( "输入的验证码错误时显示此提示信息。" ) ]
		public string Error_ProofCodeError
		{
			get{ return this._Error_ProofCodeError; }
			set{ this._Error_ProofCodeError = value; }
		}
		private string _Error_ProofCodeError = "输入的验证码错误。";
		/// <summary>
		/// 用户名或密码错误时显示此提示信息。
		/// </summary>
		[ Category ( "Behavior" )]
		[ DefaultValue("用户名或密码错误。")]
		[ NotifyParentProperty( true ) ]
		[ Description( "用户名或密码错误时显示此提示信息。" ) ]
		public string Error_LoginError
		{
			get{ return this._Error_LoginError; }
			set{ this._Error_LoginError = value; }
		}
		private string _Error_LoginError = "用户名或密码错误。";
		/// <summary>
		/// 当登录成功时显示此提示信息。
		/// </summary>
		[ Category ( "Behavior" )]
		[ DefaultValue("登录成功。")]
		[ NotifyParentProperty( true ) ]
		[ Description( "当登录成功时显示此提示信息。" ) ]
		public string Error_Success
		{
			get{ return this._Error_Success; }
			set{ this._Error_Success = value; }
		}
		// Shown in the message box at the end of a successful login when none of the redirects
		// applies.
		private string _Error_Success = "登录成功。";
		#endregion

		#region 控件的事件

		// Each public event forwards add and remove to a private backing event, and the click
		// handler raises the backing field directly after checking it for null.
		private event CancelEventHandler _LoggingIn;
		/// <summary>
		/// 验证用户前引发的事件。
		/// </summary>
		public event CancelEventHandler LoggingIn
		{
			add{ this._LoggingIn += value; }
			remove{ this._LoggingIn -= value; }
		}
		private event EventHandler _LoggedIn;
		/// <summary>
		/// 已成功验证用户名和密码后引发的事件。
		/// </summary>
		public event EventHandler LoggedIn
		{
			add{ this._LoggedIn += value; }
			remove{ this._LoggedIn -= value; }
		}
		// Attaching any handler changes where errors go: the handler receives the message and the
		// error label is left untouched.
		private event ErrorEventHandler _LoginError;
		/// <summary>
		/// 未通过服务器登录验证时引发的事件。事件中的参数 ErrorEventArgs.Message 提供错误信息。可以使用 ErrorEventHandler.Handled 属性指示是否处理此异常。
		/// </summary>
		public event ErrorEventHandler LoginError
		{
			add{ this._LoginError += value; }
			remove{ this._LoginError -= value; }
		}
		#endregion

        /// <summary>
        /// 用户点击提交按钮触发消息。
        /// </summary>
		private void TextButton_Click( object sender, EventArgs e )
		{
			// The setup checks come first and throw instead of raising LoginError, because they
			// concern page markup rather than user input; each ID is tested for blank before its
			// lookup is tried.
			if( this.UserNameTextBoxID == null || this.UserNameTextBoxID.Trim()=="" )
				throw new Exception("必须指定属性 UserNameTextBoxID。");
			if( this.UserNameTextBox == null )
				throw new Exception("根据属性 UserNameTextBoxID 设置的控件 ID 无法找到指定的控件。");
			if( this.PasswordTextBoxID == null || this.PasswordTextBoxID.Trim()=="" )
				throw new Exception("必须指定属性 PasswordTextBoxID。");
			if( this.PasswordTextBox == null )
				throw new Exception("根据属性 PasswordTextBoxID 设置的控件 ID 无法找到指定的控件。");
			if( this.ProofCodeTextBoxID == null || this.ProofCodeTextBoxID.Trim()=="" )
				throw new Exception("必须指定属性 ProofCodeTextBoxID。");
			if( this.ProofCodeTextBox == null )
				throw new Exception("根据属性 ProofCodeTextBoxID 设置的控件 ID 无法找到指定的控件。");
			if( this.ProofCodeControlID == null || this.ProofCodeControlID.Trim()=="" )
				throw new Exception("必须指定属性 ProofCodeControlID。");
			if( this.ProofCodeControl == null )
				throw new Exception("根据属性 ProofCodeControlID 设置的控件 ID 无法找到指定的控件。");
			// LoggingIn runs after the setup checks but before any input is read, so a handler
			// that sets Cancel stops the attempt with no message shown.
			if( this._LoggingIn != null )
			{
				CancelEventArgs e1 = new CancelEventArgs();
				this._LoggingIn( this, e1 );
				if( e1.Cancel ) return;
			}
			// Trim makes a whitespace-only name count as empty, which matches the client script's
			// /^\s*$/ test.
			if( this.UserNameTextBox.Text.Trim() == "")
			{
				// With a LoginError handler attached, the message goes only to the handler;
				// without one, it is written to the error label.
				if( this._LoginError != null )
					this._LoginError( this, new ErrorEventArgs( this.Error_UserNameIsEmpty ) );
				else
					this.ErrorMessageLabel.Text = this.Error_UserNameIsEmpty;
				return;
			}
			if( this.ProofCodeTextBox.Text.Trim() == "")
			{
				if( this._LoginError != null )
					this._LoginError( this, new ErrorEventArgs( this.Error_ProofCodeIsEmpty ) );
				else
					this.ErrorMessageLabel.Text = this.Error_ProofCodeIsEmpty;
				return;
			}
			// IsVerify receives the typed text and the ID of the display control; a false result
			// ends the attempt before any credential is checked.
			if( ! ProofCode.IsVerify( this.ProofCodeTextBox.Text , this.ProofCodeControl.ID ) )
			{
				if( this._LoginError != null )
					this._LoginError( this, new ErrorEventArgs( this.Error_ProofCodeError ) );
				else
					this.ErrorMessageLabel.Text = this.Error_ProofCodeError;
				return;
			}
			// Name and password are passed as typed and untrimmed; the trimming above serves only
			// the emptiness tests.
			Alrolix.Website.User.UserInfo info = null;
			try
			{
				// Page is null when the host page is not a Alrolix.Website.Pages.Page, and this
				// line would then fail with a null reference.
				info = this.Page.UserConnection.LoginSystem( this.UserNameTextBox.Text , this.PasswordTextBox.Text );
			}
			catch( Exception exp )
			{
				// Exception messages are HTML-encoded before they go into the label, while the
				// configured Error_ texts are set as they stand.
				if( this._LoginError != null )
					this._LoginError( this , new ErrorEventArgs( exp.Message ) );
				else
					this.ErrorMessageLabel.Text = this.Page.Server.HtmlEncode( exp.Message );
				return;
			}
			// A null result without an exception means the credentials were not accepted, and this
			// case is reported with Error_LoginError.
			if( info == null )
			{
				if( this._LoginError != null )
					this._LoginError( this , new ErrorEventArgs( this.Error_LoginError  ) );
				else
					this.ErrorMessageLabel.Text = this.Error_LoginError;
			}
			else
			{
				IPAddress IP = IPAddress.Parse( this.Page.Request.UserHostAddress );
				// A log entry is written only when the log connection reports saving enabled for
				// the "User_Login" key.
				if( this.Page.LogConnection.GetSaveConfig( "User_Login" ) )
					this.Page.LogConnection.AddLog( info.ID , info.UserName , global::Alrolix.Website.Log.LogType.系统事件 , "用户登录，从IP=" + IP.ToString() + "。" );
				// The forms-authentication name is the user's ID as a string, not the user name;
				// false gives a cookie that is not persisted across browser sessions.
				System.Web.Security.FormsAuthentication.SetAuthCookie( info.ID.ToString() , false );
				// LoggedIn is raised after the cookie is set and before any redirect, so its
				// handlers run even when the response then redirects.
				if( this._LoggedIn != null )
					this._LoggedIn( this , new EventArgs() );
				// Targets are tried in this order: the ReturnURL property, then a local ReturnURL
				// from the request, then the site's LoginDefaultURL, and finally the success
				// message.
				if( this.ReturnURL != "" )
				{
					this.Page.Response.Redirect ( this.ReturnURL );
					return;
				}
				if( this.Page.Request["ReturnURL"]!=null && this.Page.Request["ReturnURL"]!= "" && IsLocalUrl( this.Page.Request["ReturnURL"] ) )
					this.Page.Response.Redirect( this.Page.Request["ReturnURL"] );
				if( this.Page.SystemConfigInfo.LoginDefaultURL != "" )
					this.Page.Response.Redirect( this.Page.SystemConfigInfo.LoginDefaultURL );
				// Reached only when no redirect applied.
				global::Alrolix.Website.MessageBox.Show( this.Error_Success , "" , "refresh" , global::Alrolix.Website.MessageBox.MessageBoxButtons.OK , global::Alrolix.Website.MessageBox.MessageBoxIcon.Success , "确定" );
			}
		}

		private static bool IsLocalUrl( string url )
		{
			if( url == null ) return false;
			url = url.Trim();
			if( url == "" ) return false;
			// Cutting at ? or # first keeps colons and slashes in a query string or fragment from
			// affecting the result.
			int end = url.IndexOfAny( new char[]{ '?', '#' } );
			string path = end < 0 ? url : url.Substring( 0, end );
			if( path.IndexOf( '\\' ) >= 0 ) return false;
			foreach( char c in path )
				if( char.IsControl( c ) ) return false;
			if( path.StartsWith( "//" ) ) return false;
			if( path.StartsWith( "/" ) || path.StartsWith( "~/" ) ) return true;
			int slash = path.IndexOf( '/' );
			string head = slash < 0 ? path : path.Substring( 0, slash );
			return head.IndexOf( ':' ) < 0;
		}

		// Runs on every request, including postbacks. It registers the shared script, wires the
		// button's onclick, turns off autocomplete and attaches the click handler.
		protected override void OnLoad(EventArgs e)
		{
			// The key registers the script once per page, so several Login controls share one
			// Login_Check function. The error texts are HTML-encoded, so a double quote becomes
			// &quot; inside the JavaScript string literal and innerHTML then shows it as text.
			if( !this.Page.IsClientScriptBlockRegistered( "Login_Check" ) )
				this.Page.RegisterClientScriptBlock( "Login_Check"
					, @"<script language=""javascript"" type=""text/javascript"">
// <!CDATA[
function Login_Check( UserNameTextBoxID, PasswordTextBoxID, ProofCodeTextBoxID, ErrorMessageLabelID )
{
    var UserNameTextBox = document.getElementById(UserNameTextBoxID);
    var PasswordTextBox = document.getElementById(PasswordTextBoxID);
    var ProofCodeTextBox = document.getElementById(ProofCodeTextBoxID);
    var ErrorMessageLabel = document.getElementById(ErrorMessageLabelID);

	var re = /^\s*$/;
	if(UserNameTextBox!=null)
	{
		if( re.test(UserNameTextBox.value) )
		{
			UserNameTextBox.focus();
			UserNameTextBox.select();
			ErrorMessageLabel.innerHTML = """ + this.Page.Server.HtmlEncode( this.Error_UserNameIsEmpty ) + @""";
			return false;
		}
	}
	if(PasswordTextBox!=null)
	{
		if( re.test(PasswordTextBox.value) )
		{
			PasswordTextBox.focus();
			PasswordTextBox.select();
			ErrorMessageLabel.innerHTML = """ + this.Page.Server.HtmlEncode( this.Error_PasswordIsEmpty ) + @""";
			return false;
		}
	}
	if(ProofCodeTextBox!=null)
	{
		if( re.test(ProofCodeTextBox.value) )
		{
			ProofCodeTextBox.focus();
			ProofCodeTextBox.select();
			ErrorMessageLabel.innerHTML = """ + this.Page.Server.HtmlEncode( this.Error_ProofCodeIsEmpty ) + @""";
			return false;
		}
	}
	return true;
}
// ]]>
</script>
" );
			// Returning false from onclick stops the browser's submit, so a blank field keeps the
			// form from posting back.
			this.SubmitButton.Attributes["onclick"] = "return Login_Check('" + this.UserNameTextBox.ID + "', '" + this.PasswordTextBox.ID + "', '" + this.ProofCodeTextBox.ID + "', '" + this.ErrorMessageLabel.ID + "');";
			// Setting autocomplete to off asks the browser not to offer stored entries for the
			// user name and proof-code boxes.
			this.UserNameTextBox.Attributes["autocomplete"] = "off";
			this.ProofCodeTextBox.Attributes["autocomplete"] = "off";
			// The handler is attached during Load on every request, and the button's postback
			// Click is raised later in the page lifecycle, so it reaches this handler.
			this.SubmitButton.Click += new EventHandler(TextButton_Click);
			base.OnLoad(e);
		}
	}
}
