/*
 * Turns a Panel holding a keyword TextBox and a button into a client-side search box. OnLoad
 * registers a script function named after the control's ClientID. It also makes the button's
 * onclick call that function with the TextBox's client ID. Clicking then checks the keyword and
 * opens the search URL in the Target window instead of posting back. The TextBox and button are
 * found through SearchKeywordTextBoxID and SubmitButtonID.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using Alrolix.Website.Pages;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// Search 的摘要说明。
	/// </summary>
	[
		ToolboxData("<{0}:Search runat=server SearchKeywordTextBoxID=\"SearchKeyword\" SubmitButtonID=\"Search_Submit\">\r\n<table>\r\n\t<tr>\r\n\t\t<td style=\"white-space: nowrap;\">关键字：</td>\r\n\t\t<td><asp:TextBox ID=\"SearchKeyword\" runat=\"server\"></asp:TextBox></td>\r\n\t\t<td><{0}:Button ID=\"Search_Submit\" runat=\"server\" CausesValidation=\"False\" Text=\"搜索\" /></td>\r\n\t</tr>\r\n</table>\r\n</{0}:Search>")
	]
	public class Search : System.Web.UI.WebControls.Panel
	{
		#region SearchURL
		/// <summary>
		/// In the browser, the {0} marker is replaced by the escaped keyword; for example, the
		/// keyword news opens list.aspx?SearchKeyword=news.
		/// </summary>
		private string _SearchURL="list.aspx?SearchKeyword={0}";
		/// <summary>
		/// 用于执行搜索操作的页面 URL，标记“{0}”将用用户输入的实际查询内容替换。
		/// </summary>
		[Category("Data"),
		NotifyParentProperty(true),
		Description("用于执行搜索操作的页面 URL，标记“{0}”将用用户输入的实际查询内容替换。"),
		DefaultValue("list.aspx?SearchKeyword={0}")
		]
		public string SearchURL
		{
			get{ return this._SearchURL; }
			set{ _SearchURL=value; }
		}
		#endregion
		#region Error_SearchKeywordIsEmpty
		/// <summary>
		/// Inserted into a JavaScript string with only double quotes backslash-escaped, so a
		/// message containing a double quote still forms a valid alert call.
		/// </summary>
		private string _Error_SearchKeywordIsEmpty="必须填写“关键字”。";
		/// <summary>
		/// “关键字”为空时显示此提示信息。
		/// </summary>
		[Category("Behavior"),
		NotifyParentProperty(true),
		Description("“关键字”为空时显示此提示信息。"),
		DefaultValue("必须填写“关键字”。")]
		public string Error_SearchKeywordIsEmpty
		{
			get{ return this._Error_SearchKeywordIsEmpty; }
			set{ _Error_SearchKeywordIsEmpty=value; }
		}
		#endregion

		#region SearchKeywordTextBoxID
		private string _SearchKeywordTextBoxID="";
		/// <summary>
		/// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为搜索条件。
		/// </summary>
		[Category("Data"),
		NotifyParentProperty(true),
		Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为搜索条件。"),
		DefaultValue("")]		
		public string SearchKeywordTextBoxID
		{
			get{ return this._SearchKeywordTextBoxID; }
			set{ _SearchKeywordTextBoxID=value; }
		}
		/// <summary>
		/// 根据“SearchKeywordTextBoxID”的值获取显示搜索关键字的控件。
		/// </summary>
		private TextBox SearchKeywordTextBox
		{
			get
			{
				// FindControl looks in this panel's naming container. A missing control, or one
				// that is not a TextBox, gives null.
				Control c=this.FindControl(this.SearchKeywordTextBoxID);
				if(c is TextBox)return (TextBox)c;
				return null;
			}
		}

		#endregion
		#region NewsClassID
		/// <summary>
		/// When not Guid.Empty, the script's URL is first passed through
		/// Alrolix.Web.SetUriParameter with the name classid and this ID as text.
		/// </summary>
		private Guid _NewsClassID=Guid.Empty;
		/// <summary>
		/// 指示在这个新闻分类中进行搜索。
		/// </summary>		
		[Category("Data"),
		NotifyParentProperty(true),
		Description("指示在这个新闻分类中进行搜索。"),
		DefaultValue(typeof(Guid),"00000000-0000-0000-0000-000000000000")]
		public Guid NewsClassID
		{
			get{ return this._NewsClassID; }
			set{ _NewsClassID=value; }
		}
		#endregion
		#region Target
		/// <summary>
		/// Used as the window name for window.open; _self opens the results in place of the current
		/// page.
		/// </summary>
		private string _Target="_self";
		/// <summary>
		/// 搜索结果页的打开窗体方式。
		/// </summary>
		[Category("Data"),
		NotifyParentProperty(true),
		Description("搜索结果页的打开窗体方式。"),
		DefaultValue("_self")]
		public string Target
		{
			get{ return this._Target; }
			set{ _Target=value; }
		}
		#endregion

		#region SubmitButtonID
		private string _SubmitButtonID="";
		/// <summary>
		/// 指示这个 Button 控件是用于搜索按钮。
		/// </summary>
		[Category("Data"),
		NotifyParentProperty(true),
		Description("指示这个 Button 控件是用于搜索按钮。"),
		DefaultValue("")]		
		public string SubmitButtonID
		{
			get{ return this._SubmitButtonID; }
			set{ _SubmitButtonID=value; }
		}
		/// <summary>
		/// 根据“SubmitButtonID”的值获取搜索按钮控件。
		/// </summary>
		private Button SubmitButton
		{
			get
			{
				// Like SearchKeywordTextBox, this returns null when the ID matches nothing or
				// matches a control that is not a Button.
				Control c=this.FindControl(this.SubmitButtonID);
				if(c is Button)return (Button)c;
				return null;
			}
		}
		#endregion

		#region public Search()
		/// <summary>
		/// 初始化类<see cref="Alrolix.Website.WebControls.Search" />的新实例。
		/// </summary>
		public Search()
		{
		}
		#endregion
		#region Page
		/// <summary>
		/// 获取类型引用的控件所在的页面，类型是Alrolix.Website.Pages.Page。
		/// </summary>
		[
		Browsable(false)
		]
		public Alrolix.Website.Pages.Page Page
		{
			get
			{
				// This returns null on pages not derived from Alrolix.Website.Pages.Page. OnLoad
				// calls methods on it, so the control needs such a page.
				if(base.Page is Alrolix.Website.Pages.Page) return (Alrolix.Website.Pages.Page)base.Page;
				return null;
			}
		}
		#endregion
	
		#region protected override void OnLoad(EventArgs e)
		/// <summary>
		/// 引发 System.Web.UI.Control.Load 事件。
		/// </summary>
		/// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
		protected override void OnLoad(EventArgs e)
		{
			//添加客户端脚本。
			if(!Page.IsClientScriptBlockRegistered("Search_Check"))Page.RegisterClientScriptBlock("Search_Check_"+this.ClientID,@"<script language=""javascript"" type=""text/javascript"">
// <!CDATA[
function Search_Check_"+this.ClientID+@"( SearchKeywordTextBoxID )
{
    var SearchKeywordTextBox = document.getElementById(SearchKeywordTextBoxID);
	var re = /^\s*$/;
	if(SearchKeywordTextBox!=null)
	{
		if( re.test(SearchKeywordTextBox.value) )
		{
			SearchKeywordTextBox.focus();
			SearchKeywordTextBox.select();
			alert("""+this.Error_SearchKeywordIsEmpty.Replace("\"","\\\"")+@""");
			return false;
		}
	}
	window.open("""+((this.NewsClassID==Guid.Empty)?this.SearchURL:Alrolix.Web.SetUriParameter(this.SearchURL,"classid",NewsClassID.ToString()))+@""".replace(""{0}"", escape(SearchKeywordTextBox.value)), """+this.Target+@""");
	return false;
}
// ]]>
</script>
");

			//为“搜索按钮”添加脚本
			SubmitButton.Attributes["onclick"]="return Search_Check_"+this.ClientID+"('"+this.SearchKeywordTextBox.ClientID+@"');";
			// By now the script block is registered under a key that includes ClientID, so each
			// Search control gets its own function. The function treats a whitespace-only keyword
			// as empty. It returns false after the alert or after window.open, which stops the
			// button from submitting.
			base.OnLoad (e);
		}
		#endregion
	}
}
