/*
 * A panel that lets a visitor post a news item. It finds its child input controls by configurable
 * IDs, checks subject, author and body both in the browser and on the server, and stores the item
 * through the hosting page's news connection. OnLoad must run first: it may replace the class ID
 * from the request, registers the shared client-side check script, sets the submit button's
 * onclick and Click handler, and fills in the author for a signed-in non-guest user.
 * TextButton_Click then gathers the text, lets Sending subscribers cancel, and reports empty
 * fields or storage failures through SendError or a fallback display. On success it raises
 * SendSuccess, then redirects or shows a message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Alrolix.Website.Pages;
using Alrolix.Website.News;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	///		用于发布新闻的面板控件。
	/// </summary>
	[
	ToolboxData("<{0}:SendNewsPanel runat=server SubjectTextBoxID=\"News_Subject\" AuthorTextBoxID=\"News_Author\" BodyTextBoxID=\"News_Body\" ErrorMessageLabelID=\"SendNewsPanel_ErrorMessage\" SubmitButtonID=\"News_Submit\">"
+"\r\n<table style=\"width: 100%; height: 100%\">"
+"\r\n\t<tr>"
+"\r\n\t\t<td style=\"white-space: nowrap;\">标题：</td>"
+"\r\n\t\t<td style=\"WIDTH: 100%; white-space: nowrap;\"><asp:TextBox ID=\"News_Subject\" runat=\"server\" MaxLength=\"255\"></asp:TextBox></td>"
+"\r\n\t</tr>"
+"\r\n\t<tr>"
+"\r\n\t\t<td style=\"white-space: nowrap;\">昵称：</td>"
+"\r\n\t\t<td style=\"WIDTH: 100%; white-space: nowrap;\"><asp:TextBox ID=\"News_Author\" runat=\"server\" MaxLength=\"20\">游客</asp:TextBox></td>"
+"\r\n\t</tr>"
+"\r\n\t<tr>"
+"\r\n\t\t<td style=\"white-space: nowrap;\">正文：</td>"
+"\r\n\t\t<td>&nbsp;</td>"
+"\r\n\t</tr>"
+"\r\n\t<tr>"
+"\r\n\t\t<td colspan=\"2\" style=\"height: 100%\"><asp:TextBox ID=\"News_Body\" runat=\"server\" Height=\"100%\" TextMode=\"MultiLine\" Width=\"100%\"></asp:TextBox></td>"
+"\r\n\t</tr>"
+"\r\n\t<tr>"
+"\r\n\t\t<td style=\"white-space: nowrap; color: red;\" colspan=\"2\"><asp:Label ID=\"SendNewsPanel_ErrorMessage\" runat=\"server\" EnableViewState=\"False\"></asp:Label></td>"
+"\r\n\t</tr>"
+"\r\n\t<tr>"
+"\r\n\t\t<td align=\"center\" colspan=\"2\"><{0}:Button ID=\"News_Submit\" runat=\"server\" CausesValidation=\"False\" Text=\"发布\" /></td>"
+"\r\n\t</tr>"
+"\r\n</table>"
+"\r\n</{0}:SendNewsPanel>"
	)
	]
	[DefaultEvent("SendSuccess")]
	public class SendNewsPanel : Panel
	{
		#region 属性

		/// <summary>
		///		获取包含此控件的页面。
		/// </summary>
		[Browsable(false)]
		public new Alrolix.Website.Pages.Page Page
		{
			get
			{
				// Returns null on any other page type. OnLoad and the click handler dereference
				// Page directly, so the panel expects to sit on an Alrolix.Website.Pages.Page.
				if(base.Page is Alrolix.Website.Pages.Page)
					return (Alrolix.Website.Pages.Page) base.Page;
				else
					return null;
			}
		}

		/// <summary>
		///		新闻分类编号，信息将发布到这个分类中。
		/// </summary>
		[
		Category("Data"),
		DefaultValue(typeof(System.Guid),"00000000-0000-0000-0000-000000000000"),
		Description("新闻分类编号，信息将发布到这个分类中。"),
		NotifyParentProperty(true)
		]
		public System.Guid NewsClassID
		{
			get{return _NewsClassID;}
			set{_NewsClassID = value;}
		}
		// Stays Guid.Empty unless set in markup or replaced in OnLoad from the request while
		// UseParameter is true.
		private System.Guid _NewsClassID = System.Guid.Empty;

		/// <summary>
		///		URL 参数名，通过此参数传递查询条件“新闻分类编号”。
		/// </summary>
		[
		Category("Data"),
		DefaultValue("classid"),
		Description("URL 参数名，通过此参数传递查询条件“新闻分类编号”。"),
		NotifyParentProperty(true)
		]
		public string NewsClassIDParameterName
		{
			get{return _NewsClassIDParameterName;}
			set{_NewsClassIDParameterName = value;}
		}
		// Looked up through the Request indexer, so a value in the query string or the posted form
		// both count.
		private string _NewsClassIDParameterName = "classid";

		/// <summary>
		///		指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）
		/// </summary>
		[
		Category("Data"),
		DefaultValue(false),
		Description("指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）"),
		NotifyParentProperty(true)
		]
		public bool UseParameter
		{
			get{return _UseParameter;}
			set{_UseParameter = value;}
		}
		// While false, the request is ignored and NewsClassID keeps its configured value.
		private bool _UseParameter = false;

		/// <summary>
		///		指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为新闻标题。
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为新闻标题。"),
		NotifyParentProperty(true)
		]
		public string SubjectTextBoxID
		{
			get{return _SubjectTextBoxID;}
			set{_SubjectTextBoxID = value;}
		}
		private string _SubjectTextBoxID = "";
		private System.Web.UI.WebControls.TextBox SubjectTextBox
		{
			get
			{
				// Resolved anew on each access. Returns null when the ID matches nothing or
				// matches a control that is not a TextBox.
				System.Web.UI.Control c = FindControl(SubjectTextBoxID);
				if(c is System.Web.UI.WebControls.TextBox)
					return (System.Web.UI.WebControls.TextBox) c;
				else
					return null;
			}
		}

		/// <summary>
		///		指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为昵称。
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为昵称。"),
		NotifyParentProperty(true)
		]
		public string AuthorTextBoxID
		{
			get{return _AuthorTextBoxID;}
			set{_AuthorTextBoxID = value;}
		}
		private string _AuthorTextBoxID = "";
		private System.Web.UI.WebControls.TextBox AuthorTextBox
		{
			get
			{
				// Null here is only an error when AuthorTextBoxID is non-blank; the click handler
				// throws in that case.
				System.Web.UI.Control c = FindControl(AuthorTextBoxID);
				if(c is System.Web.UI.WebControls.TextBox)
					return (System.Web.UI.WebControls.TextBox) c;
				else
					return null;
			}
		}

		/// <summary>
		///		指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为新闻正文。
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为新闻正文。"),
		NotifyParentProperty(true)
		]
		public string BodyTextBoxID
		{
			get{return _BodyTextBoxID;}
			set{_BodyTextBoxID = value;}
		}
		// No typed lookup property exists because the body control may be a TextBox or a
		// FreeTextBox, and the click handler tells them apart itself.
		private string _BodyTextBoxID = "";

		/// <summary>
		///		指示查找符合这个 ID 的 Label 控件，然后用其显示错误信息。
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("指示查找符合这个 ID 的 Label 控件，然后用其显示错误信息。"),
		NotifyParentProperty(true)
		]
		public string ErrorMessageLabelID
		{
			get{return _ErrorMessageLabelID;}
			set{_ErrorMessageLabelID = value;}
		}
		private string _ErrorMessageLabelID = "";
		private System.Web.UI.WebControls.Label ErrorMessageLabel
		{
			get
			{
				// When no SendError subscriber exists, the click handler writes validation
				// messages to this label.
				System.Web.UI.Control c = FindControl(ErrorMessageLabelID);
				if(c is System.Web.UI.WebControls.Label)
					return (System.Web.UI.WebControls.Label) c;
				else
					return null;
			}
		}
		/// <summary>
		///		指示这个 Button 控件是用于提交新闻信息的按钮。
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("指示这个 Button 控件是用于提交新闻信息的按钮。"),
		NotifyParentProperty(true)
		]
		public string SubmitButtonID
		{
			get{return _SubmitButtonID;}
			set{_SubmitButtonID = value;}
		}
		private string _SubmitButtonID = "";
		private Button SubmitButton
		{
			get
			{
				// OnLoad sets onclick on this button and attaches the Click handler to it.
				System.Web.UI.Control c = FindControl(SubmitButtonID);
				if(c is Button)
					return (Button) c;
				else
					return null;
			}
		}
		#endregion

		#region 事件
		/// <summary>
		///		提交信息时发生。
		/// </summary>
		public event CancelEventHandler Sending;

		/// <summary>
		///		发布成功时发生。
		/// </summary>
		public event System.EventHandler SendSuccess;

		/// <summary>
		///		提交过程出现错误时发生。
		/// </summary>
		public event ErrorEventHandler SendError;
		#endregion

		#region 新属性

		/// <summary>
		///		指示当发布新闻成功返回此 URL。
		/// </summary>
		[
		Category("Behavior"),
		DefaultValue(""),
		Description("指示当发布新闻成功返回此 URL。")
		]
		public string ReturnURL
		{
			get{return _ReturnURL;}
			set{_ReturnURL = value;}
		}
		// Left empty, a success message box is shown instead of a redirect.
		private string _ReturnURL = "";

		/// <summary>
		///		“标题”为空时显示此提示信息。
		/// </summary>
		[
		Category("Behavior"),
		DefaultValue("必须填写“标题”。"),
		Description("“标题”为空时显示此提示信息。"),
		NotifyParentProperty(true)
		]
		public string Error_SubjectIsEmpty
		{
			get{return _Error_SubjectIsEmpty;}
			set{_Error_SubjectIsEmpty = value;}
		}
		// Besides the server-side check, this text is HTML-encoded into the client script, so the
		// browser and server show the same wording.
		private string _Error_SubjectIsEmpty = "必须填写“标题”。";

		/// <summary>
		///		“昵称”为空时显示此提示信息。
		/// </summary>
		[
		Category("Behavior"),
		DefaultValue("必须填写“昵称”。"),
		Description("“昵称”为空时显示此提示信息。"),
		NotifyParentProperty(true)
		]
		public string Error_AuthorIsEmpty
		{
			get{return _Error_AuthorIsEmpty;}
			set{_Error_AuthorIsEmpty = value;}
		}
		private string _Error_AuthorIsEmpty = "必须填写“昵称”。";

		/// <summary>
		///		“正文”为空时显示此提示信息。
		/// </summary>
		[
		Category("Behavior"),
		DefaultValue("必须填写“正文”。"),
		Description("“正文”为空时显示此提示信息。"),
		NotifyParentProperty(true)
		]
		public string Error_BodyIsEmpty
		{
			get{return _Error_BodyIsEmpty;}
			set{_Error_BodyIsEmpty = value;}
		}
		private string _Error_BodyIsEmpty = "必须填写“正文”。";

		/// <summary>
		///		当发布新闻成功时显示此提示信息。
		/// </summary>
		[
		Category("Behavior"),
		DefaultValue("发布新闻成功。"),
		Description("当发布新闻成功时显示此提示信息。"),
		NotifyParentProperty(true)
		]
		public string Error_Success
		{
			get{return _Error_Success;}
			set{_Error_Success = value;}
		}
		// Shown with a success icon after posting when ReturnURL is empty.
		private string _Error_Success = "发布新闻成功。";
		#endregion
		
		#region 事件处理程序
		// Attached to the submit button's Click in OnLoad, so it runs during postback event
		// handling, after Load.
		private void TextButton_Click(object sender, System.EventArgs e)
		{
			// Configuration checks throw before any input is read. Subject and body IDs are
			// required; the author ID is optional.
			if(SubjectTextBoxID == null || SubjectTextBoxID.Trim() == "")
				throw new System.Exception("必须指定属性 SubjectTextBoxID。");
			if(SubjectTextBox == null)
				throw new System.Exception("根据属性 SubjectTextBoxID 设置的控件 ID 无法找到指定的控件。");

			// If AuthorTextBoxID is blank, text_author stays "", and the check below then fails.
			// So with no author box configured, every post reports Error_AuthorIsEmpty. Unlike
			// subject and body, the author is compared without trimming.
			string text_author = "";
			if(AuthorTextBoxID !=null && AuthorTextBoxID.Trim() != "")
			{
				if(AuthorTextBox == null)
					throw new System.Exception("根据属性 AuthorTextBoxID 设置的控件 ID 无法找到指定的控件。");
				text_author = AuthorTextBox.Text;
			}

			if(BodyTextBoxID == null || BodyTextBoxID.Trim() == "")
				throw new System.Exception("必须指定属性 BodyTextBoxID。");
			string text_body = "";
			// Plain TextBox text goes through Alrolix.Web.TextToHtml, and FreeTextBox text through
			// Alrolix.Web.RemoveScriptLable. The converted string is what is checked for emptiness
			// and stored.
			System.Web.UI.Control c = FindControl(BodyTextBoxID);
			if(c is System.Web.UI.WebControls.TextBox)
			{
				System.Web.UI.WebControls.TextBox tb = (System.Web.UI.WebControls.TextBox) c;
				text_body = Alrolix.Web.TextToHtml(tb.Text);
			}else if(c is FreeTextBoxControls.FreeTextBox)
			{
				FreeTextBoxControls.FreeTextBox ftb = (FreeTextBoxControls.FreeTextBox) c;
				text_body = Alrolix.Web.RemoveScriptLable(ftb.Text);
			}else
				throw new System.Exception("根据属性 BodyTextBoxID 设置的控件 ID 无法找到指定的控件。");

			// Raised after the configuration checks but before the empty-field checks, so
			// subscribers see unvalidated input. Setting Cancel ends the click silently, with no
			// message.
			if(Sending != null)
			{
				CancelEventArgs e_cancel = new CancelEventArgs();
				Sending(this,e_cancel);
				if(e_cancel.Cancel)
					return;
			}

			// Checks run in order subject, author, body, and only the first empty field is
			// reported. A SendError subscriber replaces the label output.
			if(SubjectTextBox.Text.Trim() == "")
			{
				if(SendError != null)
					SendError(this,new ErrorEventArgs(Error_SubjectIsEmpty));
				else
					ErrorMessageLabel.Text = Error_SubjectIsEmpty;
				return;
			}
			if(text_author == "")
			{
				if(SendError != null)
					SendError(this,new ErrorEventArgs(Error_AuthorIsEmpty));
				else
					ErrorMessageLabel.Text = Error_AuthorIsEmpty;
				return;
			}
			// The body is trimmed after conversion. For example, a body of only spaces fails here
			// provided the conversion leaves it blank.
			if(text_body.Trim() == "")
			{
				if(SendError != null)
					SendError(this,new ErrorEventArgs(Error_BodyIsEmpty));
				else
					ErrorMessageLabel.Text = Error_BodyIsEmpty;
				return;
			}

			try
			{
				// The subject is stored untrimmed and stamped with the current server time. The
				// remaining string fields are passed empty and the color as Color.Empty.
				Page.NewsConnection.AddNews(
					NewsClassID,
					SubjectTextBox.Text,
					Color.Empty,
					"",
					"",
					"",
					"",
					text_body,
					DateTime.Now,
					"",
					text_author,
					"",
					new DependentNewsAssembly(),
					false);
			}
			catch(System.Exception ex)
			{
				// A storage failure goes to SendError if anyone subscribes; otherwise a MessageBox
				// shows the exception message.
				if(SendError != null)
					SendError(this,new ErrorEventArgs(ex.Message));
				else
					Alrolix.Website.MessageBox.Show(ex.Message, "", "refresh", 0, Alrolix.Website.MessageBox.MessageBoxIcon.Error, "确定");
				return;
			}
			// SendSuccess runs before the redirect, since Response.Redirect ends the response and
			// nothing after it executes.
			if(SendSuccess != null)
				SendSuccess(this,new System.EventArgs());
			if(ReturnURL != "")
				((System.Web.UI.Page)Page).Response.Redirect(ReturnURL);
			else
				Alrolix.Website.MessageBox.Show(Error_Success, "", "refresh", 0, Alrolix.Website.MessageBox.MessageBoxIcon.Success, "确定");
		}
		#endregion

		#region 重载 OnLoad
		protected override void OnLoad(System.EventArgs e)
		{
			// new Guid throws FormatException if the request value is not a well-formed GUID.
			if(UseParameter && ((System.Web.UI.Page)Page).Request[NewsClassIDParameterName] != null)
				NewsClassID = new System.Guid(((System.Web.UI.Page)Page).Request[NewsClassIDParameterName]);
			// Registered once per page under this key, so several panels share one function. Its
			// embedded messages come from whichever panel registers first.
			if(!((System.Web.UI.Page)Page).IsClientScriptBlockRegistered("SendNewsPanel_Check"))
				((System.Web.UI.Page)Page).RegisterClientScriptBlock("SendNewsPanel_Check",
@"<script language=""javascript"" type=""text/javascript"">
// <!CDATA[
function SendNewsPanel_Check( SubjectTextBoxID, AuthorTextBoxID, BodyTextBoxID, ErrorMessageLabelID )
{
    var SubjectTextBox = document.getElementById(SubjectTextBoxID);
    var AuthorTextBox = document.getElementById(AuthorTextBoxID);
    var BodyTextBox = document.getElementById(BodyTextBoxID);
    var ErrorMessageLabel = document.getElementById(ErrorMessageLabelID);

	var re = /^\s*$/;
	if(SubjectTextBox!=null)
	{
		if( re.test(SubjectTextBox.value) )
		{
			SubjectTextBox.focus();
			SubjectTextBox.select();
			ErrorMessageLabel.innerHTML = """ + ((System.Web.UI.Page)Page).Server.HtmlEncode(Error_SubjectIsEmpty) + @""";
			return false;
		}
	}
	if(AuthorTextBox!=null)
	{
		if( re.test(AuthorTextBox.value) )
		{
			AuthorTextBox.focus();
			AuthorTextBox.select();
			ErrorMessageLabel.innerHTML = """ + ((System.Web.UI.Page)Page).Server.HtmlEncode(Error_AuthorIsEmpty) + @""";
			return false;
		}
	}
	if(BodyTextBox!=null)
	{
		if( re.test(BodyTextBox.value) )
		{
			BodyTextBox.focus();
			BodyTextBox.select();
			ErrorMessageLabel.innerHTML = """ + ((System.Web.UI.Page)Page).Server.HtmlEncode(Error_BodyIsEmpty) + @""";
			return false;
		}
	}
	return true;
}
// ]]>
</script>
");
			// Returning false from the script cancels the postback, so empty fields are caught in
			// the browser before the server handler runs.
			SubmitButton.Attributes["onclick"] = "return SendNewsPanel_Check('" + SubjectTextBox.ID + @"', '" + AuthorTextBoxID + @"', '" + BodyTextBoxID + @"', '" + ErrorMessageLabelID + @"');";
			// Event wiring is not kept across requests, so it is repeated on every load. It must
			// happen before postback events, which fire after Load.
			SubmitButton.Click += new System.EventHandler(this.TextButton_Click);
			// Fills in only on the first request, not on postback, so a nickname the user edited
			// is not overwritten by the login name.
			if(AuthorTextBox != null && !((System.Web.UI.Page)Page).IsPostBack && ((System.Web.UI.Page)Page).User.Identity.IsAuthenticated && Page.LoginUserInfo != null && Page.LoginUserInfo.ID != Alrolix.Website.User.User.Guest)
			{
				AuthorTextBox.Text = Page.LoginUserInfo.Name;
			}
			// Called after setup, so Load subscribers see the final NewsClassID and the wired
			// button.
			base.OnLoad(e);
		}
		#endregion

	}
}
