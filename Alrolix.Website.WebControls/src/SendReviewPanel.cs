/*
 * A panel for a news Show page that lets a visitor post a review. Child controls found through the
 * configured IDs supply the nickname and the body, and a label shows errors. OnLoad registers a
 * browser-side blank check, wires the submit button to TextButton_Click, can hide the panel when
 * the news class disallows reviews, and prefills the nickname on first load. TextButton_Click
 * converts the body, raises Sending, repeats the blank checks, and stores the review through the
 * page's review connection. It then raises SendSuccess and either redirects or shows a success
 * box, and it sends errors to SendError subscribers when there are any, otherwise to the label or
 * a message box.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// The toolbox markup sets the four ID properties to the IDs of the child controls in its
	/// default table, so a dropped panel already points at its own nickname box, body box, error
	/// label and button.
	/// </summary>
	[ToolboxData( "<{0}:SendReviewPanel runat=server CreatorTextBoxID=\"Review_Creator\" BodyTextBoxID=\"Review_Body\" ErrorMessageLabelID=\"SendReviewPanel_ErrorMessage\" SubmitButtonID=\"Review_Submit\">\r\n<table style=\"width: 100%; height: 100%\">\r\n    <tr>\r\n        <td style=\"white-space: nowrap;\">昵称：</td>\r\n\t\t<td style=\"white-space: nowrap; width: 100%;\"><asp:TextBox ID=\"Review_Creator\" runat=\"server\"></asp:TextBox></td>\r\n        <td style=\"white-space: nowrap; color: red;\"><asp:Label ID=\"SendReviewPanel_ErrorMessage\" runat=\"server\" EnableViewState=\"False\"></asp:Label></td>\r\n\t\t<td><{0}:Button ID=\"Review_Submit\" runat=\"server\" CausesValidation=\"False\" Text=\"发布\" /></td>\r\n\t</tr>\r\n    <tr>\r\n        <td style=\"white-space: nowrap\">正文：</td>\r\n\t\t<td colspan=\"3\">&nbsp;</td>\r\n\t</tr>\r\n\t<tr>\r\n\t\t<td colspan=\"4\" style=\"height: 100%\"><asp:TextBox ID=\"Review_Body\" runat=\"server\" TextMode=\"MultiLine\" Width=\"100%\" Height=\"100%\"></asp:TextBox></td>\r\n\t</tr>\r\n</table>\r\n</{0}:SendReviewPanel>" )]
	public class SendReviewPanel : System.Web.UI.WebControls.Panel
	{
		/// <summary>
		/// When true, OnLoad copies the current news class's AllowReview flag into Visible; when
		/// false, the panel's visibility is left as set by the page.
		/// </summary>
		private bool _AutoHiddle = true;
		[DefaultValue( true )]
		[NotifyParentProperty( true )]
		[Category( "Data" )]
		[Description( "指示当新闻禁止评论的时候是否隐藏此控件。" )]
		public bool AutoHiddle
		{
			get
			{
				return _AutoHiddle;
			}
			set
			{
				_AutoHiddle = value;
			}
		}


		/// <summary>
		/// Hides Control.Page with a typed view that is null whenever the host is not a Show page,
		/// so every use of it below needs a Show page.
		/// </summary>
		[Browsable( false )]
		public Alrolix.Website.Pages.Show Page
		{
			get
			{
				if( base.Page is Alrolix.Website.Pages.Show )
				{
					return ( Alrolix.Website.Pages.Show )base.Page;
				}
				return null;
			}
		}


		#region CreatorTextBoxID
		private string _CreatorTextBoxID = "";
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[Category( "Data" )]
		[Description( "指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为昵称。" )]
		public string CreatorTextBoxID
		{
			get
			{
				return _CreatorTextBoxID;
			}
			set
			{
				_CreatorTextBoxID = value;
			}
		}

		/// <summary>
		/// Looked up with FindControl inside this panel on each access; null when the ID finds
		/// nothing or finds a control that is not a TextBox.
		/// </summary>
		System.Web.UI.WebControls.TextBox CreatorTextBox
		{
			get
			{
				System.Web.UI.Control c = this.FindControl( CreatorTextBoxID );
				if( c is System.Web.UI.WebControls.TextBox )
				{
					return ( System.Web.UI.WebControls.TextBox )c;
				}
				return null;
			}
		}
		#endregion


		#region BodyTextBoxID
		private string _BodyTextBoxID = "";
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[Category( "Data" )]
		[Description( "指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为评论正文。" )]
		public string BodyTextBoxID
		{
			get
			{
				return _BodyTextBoxID;
			}
			set
			{
				_BodyTextBoxID = value;
			}
		}
		#endregion


		#region ErrorMessageLabelID
		private string _ErrorMessageLabelID = "";
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[Category( "Data" )]
		[Description( "指示查找符合这个 ID 的 Label 控件，然后用其显示错误信息。" )]
		public string ErrorMessageLabelID
		{
			get
			{
				return _ErrorMessageLabelID;
			}
			set
			{
				_ErrorMessageLabelID = value;
			}
		}

		/// <summary>
		/// Uses the same lookup rule, and is read only when no SendError handler exists and in
		/// OnLoad to get the label's ID.
		/// </summary>
		System.Web.UI.WebControls.Label ErrorMessageLabel
		{
			get
			{
				System.Web.UI.Control c = this.FindControl( ErrorMessageLabelID );
				if( c is System.Web.UI.WebControls.Label )
				{
					return ( System.Web.UI.WebControls.Label )c;
				}
				return null;
			}
		}
		#endregion


		#region SubmitButtonID
		private string _SubmitButtonID = "";
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[Category( "Data" )]
		[Description( "指示这个 Button 控件是用于提交评论信息的按钮。" )]
		public string SubmitButtonID
		{
			get
			{
				return _SubmitButtonID;
			}
			set
			{
				_SubmitButtonID = value;
			}
		}

		/// <summary>
		/// Must resolve to a Button, because OnLoad both sets the client-side check and subscribes
		/// the click handler through this property.
		/// </summary>
		Button SubmitButton
		{
			get
			{
				System.Web.UI.Control c = this.FindControl( SubmitButtonID );
				if( c is Button )
				{
					return ( Button )c;
				}
				return null;
			}
		}
		#endregion


		#region 事件


		/// <summary>
		/// Private backing delegate; the public event forwards add and remove here so
		/// TextButton_Click can test for subscribers and invoke it directly.
		/// </summary>
		event CancelEventHandler _Sending;
		/// <summary>
		/// 发送评论之前发生的事件，该事件可中断发送过程。
		/// </summary>
		public event CancelEventHandler Sending
		{
			add
			{
				_Sending += value;
			}
			remove
			{
				_Sending -= value;
			}
		}

		event EventHandler _SendSuccess;
		/// <summary>
		/// 发送评论成功后发生的事件。
		/// </summary>
		public event EventHandler SendSuccess
		{
			add
			{
				_SendSuccess += value;
			}
			remove
			{
				_SendSuccess -= value;
			}
		}

		/// <summary>
		/// Having any subscriber changes behaviour: blank-field messages and storage exceptions
		/// then go only to the handlers, and the exception is not rethrown.
		/// </summary>
		event ErrorEventHandler _SendError;
		/// <summary>
		/// 发送评论发生错误时发生的事件，如果此事件已被处理，则将屏蔽异常。
		/// </summary>
		public event ErrorEventHandler SendError
		{
			add
			{
				_SendError += value;
			}
			remove
			{
				_SendError -= value;
			}
		}
		#endregion


		#region ReturnURL
		/// <summary>
		/// A non-empty value makes a successful post redirect here; otherwise the Error_Success
		/// text is shown in a message box.
		/// </summary>
		private string _ReturnURL = "";
		[DefaultValue( "" )]
		[Category( "Behavior" )]
		[Description( "指示当评论发布成功返回此 URL。" )]
		public string ReturnURL
		{
			get
			{
				return _ReturnURL;
			}
			set
			{
				_ReturnURL = value;
			}
		}
		#endregion


		#region Error_CreatorIsEmpty
		private string _Error_CreatorIsEmpty = "必须填写“昵称”。";
		[Category( "Behavior" )]
		[Description( "“昵称”为空时显示此提示信息。" )]
		[DefaultValue( "必须填写“昵称”。" )]
		[NotifyParentProperty( true )]
		public string Error_CreatorIsEmpty
		{
			get
			{
				return _Error_CreatorIsEmpty;
			}
			set
			{
				_Error_CreatorIsEmpty = value;
			}
		}
		#endregion


		#region Error_BodyIsEmpty
		private string _Error_BodyIsEmpty = "必须填写“正文”。";
		[Category( "Behavior" )]
		[Description( "“评论正文”为空时显示此提示信息。" )]
		[DefaultValue( "必须填写“正文”。" )]
		[NotifyParentProperty( true )]
		public string Error_BodyIsEmpty
		{
			get
			{
				return _Error_BodyIsEmpty;
			}
			set
			{
				_Error_BodyIsEmpty = value;
			}
		}
		#endregion


		#region Error_Success
		/// <summary>
		/// Shown with a success icon after the review is stored, but only when ReturnURL is empty.
		/// </summary>
		private string _Error_Success = "发布评论成功。";
		[Category( "Behavior" )]
		[Description( "当发布评论成功时显示此提示信息。" )]
		[DefaultValue( "发布评论成功。" )]
		[NotifyParentProperty( true )]
		public string Error_Success
		{
			get
			{
				return _Error_Success;
			}
			set
			{
				_Error_Success = value;
			}
		}
		#endregion


		/// <summary>
		/// Runs on postback when the submit button is clicked, since OnLoad subscribes it. Setup
		/// problems throw before any event is raised, while input problems are reported and end the
		/// handler.
		/// </summary>
		void TextButton_Click( object sender, EventArgs e )
		{
			// A missing CreatorTextBoxID, or one that finds no TextBox, is a page setup error, so
			// it throws instead of reporting to the user.
			if( CreatorTextBoxID == null || CreatorTextBoxID.Trim() == "" )
			{
				throw new Exception( "必须指定属性 CreatorTextBoxID。" );
			}
			if( CreatorTextBox == null )
			{
				throw new Exception( "根据属性 CreatorTextBoxID 设置的控件 ID 无法找到指定的控件。" );
			}
			string body = "";
			// The body control may be a TextBox, whose text goes through Alrolix.Web.TextToHtml,
			// or a FreeTextBox, whose text goes through Alrolix.Web.RemoveScriptLable; any other
			// control throws.
			System.Web.UI.Control BodyControl = this.FindControl( BodyTextBoxID );
			if( BodyControl is System.Web.UI.WebControls.TextBox )
			{
				System.Web.UI.WebControls.TextBox BodyTextBox = ( System.Web.UI.WebControls.TextBox )BodyControl;
				body = Alrolix.Web.TextToHtml( BodyTextBox.Text );
			}
			else if( BodyControl is FreeTextBoxControls.FreeTextBox )
			{
				FreeTextBoxControls.FreeTextBox RichtBody = ( FreeTextBoxControls.FreeTextBox )BodyControl;
				body = Alrolix.Web.RemoveScriptLable( RichtBody.Text );
			}
			else
			{
				throw new Exception( "根据属性 BodyTextBoxID 设置的控件 ID 无法找到指定的控件。" );
			}

			// Sending runs before the blank checks, so a handler that sets Cancel ends the post
			// with nothing reported.
			if( _Sending != null )
			{
				CancelEventArgs e1 = new CancelEventArgs();
				_Sending( this, e1 );
				if( e1.Cancel )
				{
					return;
				}
			}
			// Server-side repeat of the browser check, because the onclick script runs only in the
			// browser. The body is tested after conversion, so it is the converted text that must
			// be non-blank.
			if( CreatorTextBox.Text.Trim() == "" )
			{
				if( _SendError != null )
				{
					_SendError( this, new ErrorEventArgs( this.Error_CreatorIsEmpty ) );
					return;
				}
				else
				{
					// Requires ErrorMessageLabelID to resolve to a Label in this panel whenever no
					// SendError handler is attached.
					this.ErrorMessageLabel.Text = this.Error_CreatorIsEmpty;
					return;
				}
			}
			if( body.Trim() == "" )
			{
				if( _SendError != null )
				{
					_SendError( this, new ErrorEventArgs( this.Error_BodyIsEmpty ) );
					return;
				}
				else
				{
					this.ErrorMessageLabel.Text = this.Error_BodyIsEmpty;
					return;
				}
			}
			try
			{
				// A failure to parse the client address and a failure to store both land in the
				// catch below. The review is saved under the current news item's ID with the
				// untrimmed nickname and the converted body.
				System.Net.IPAddress CreatorIP = System.Net.IPAddress.Parse( Page.Request.UserHostAddress );
				this.Page.NewsReviewConnection.AddNewsReview( this.Page.NewsInfo.ID, CreatorIP, CreatorTextBox.Text, body );
			}
			catch( Exception err )
			{
				// With a subscriber, only the exception's message is passed on; without one, it is
				// shown through MessageBox.Show with an error icon.
				if( _SendError != null )
				{
					_SendError( this, new ErrorEventArgs( err.Message ) );
					return;
				}
				else
				{
					Alrolix.Website.MessageBox.Show( err.Message, "", "refresh", 0, Alrolix.Website.MessageBox.MessageBoxIcon.Error, "确定" );
					return;
				}
			}
			// SendSuccess fires only after a successful store and before the redirect, since
			// Response.Redirect ends the request by default.
			if( _SendSuccess != null )
			{
				_SendSuccess( this, new EventArgs() );
			}

			if( ReturnURL != "" )
			{
				Page.Response.Redirect( ReturnURL );
			}
			else
			{
				MessageBox.Show( this.Error_Success, "", "refresh", 0, Alrolix.Website.MessageBox.MessageBoxIcon.Success, "确定" );
			}
		}

		public SendReviewPanel()
		{
		}

		/// <summary>
		/// The script and button wiring run on every request, postbacks included, because the Click
		/// subscription is not kept between requests and must exist before postback events are
		/// raised after Load.
		/// </summary>
		protected override void OnLoad( EventArgs e )
		{
			// Registered once per page under a fixed key, so several panels share one
			// SendReviewPanel_Check function. The HTML-encoded messages in it come from whichever
			// panel registers first.
			if( !Page.IsClientScriptBlockRegistered( "SendReviewPanel_Check" ) )
			{
				Page.RegisterClientScriptBlock( "SendReviewPanel_Check", "<script language=\"javascript\" type=\"text/javascript\">\r\n// <!CDATA[\r\n" +
					"function SendReviewPanel_Check( CreatorTextBoxID, BodyTextBoxID, ErrorMessageLabelID )\r\n{\r\n" +
					"    var CreatorTextBox = document.getElementById(CreatorTextBoxID);\r\n" +
					"    var BodyTextBox = document.getElementById(BodyTextBoxID);\r\n" +
					"    var ErrorMessageLabel = document.getElementById(ErrorMessageLabelID);\r\n" +
					"\r\n" +
					"\tvar re = /^\\s*$/;\r\n" +
					"\tif(CreatorTextBox!=null)\r\n" +
					"\t{\r\n" +
					"\t\tif( re.test(CreatorTextBox.value) )\r\n" +
					"\t\t{\r\n" +
					"\t\t\tCreatorTextBox.focus();\r\n" +
					"\t\t\tCreatorTextBox.select();\r\n" +
					"\t\t\tErrorMessageLabel.innerHTML = \"" + Page.Server.HtmlEncode( Error_CreatorIsEmpty ) + "\";\r\n" +
					"\t\t\treturn false;\r\n" +
					"\t\t}\r\n" +
					"\t}\r\n" +
					"\tif(BodyTextBox!=null)\r\n" +
					"\t{\r\n" +
					"\t\tif( re.test(BodyTextBox.value) )\r\n" +
					"\t\t{\r\n" +
					"\t\t\tBodyTextBox.focus();\r\n" +
					"\t\t\tBodyTextBox.select();\r\n" +
					"\t\t\tErrorMessageLabel.innerHTML = \"" + Page.Server.HtmlEncode( Error_BodyIsEmpty ) + "\";\r\n" +
					"\t\t\treturn false;\r\n" +
					"\t\t}\r\n" +
					"\t}\r\n" +
					"\treturn true;\r\n}\r\n" + "// ]]>\r\n</script>\r\n" );
			}
			// The script receives the server IDs and finds the elements with
			// document.getElementById; when it returns false, the onclick stops the postback.
			this.SubmitButton.Attributes["onclick"] = "return SendReviewPanel_Check('" + CreatorTextBox.ID + "', '" + BodyTextBoxID + "', '" + ErrorMessageLabel.ID + "');";
			this.SubmitButton.Click += new EventHandler( TextButton_Click );

			if( AutoHiddle )
			{
				this.Visible = this.Page.NewsClassInfo.AllowReview;
			}
			// The prefill runs only on first load, so a nickname the user edited is not
			// overwritten on postback. The Guest comparison leaves the box empty for the guest
			// account.
			if( !Page.IsPostBack )
			{
				if( this.Page == null )
				{
					throw new System.Exception( "此控件“" + this.ID + "”只能应用在“Alrolix.Website.Pages.Show”模板页中。" );
				}
				if( Page.User.Identity.IsAuthenticated && Page.LoginUserInfo != null && Page.LoginUserInfo.ID != Alrolix.Website.User.User.Guest )
				{
					CreatorTextBox.Text = Page.LoginUserInfo.Name;
				}
			}
			base.OnLoad( e );
		}
	}

}
