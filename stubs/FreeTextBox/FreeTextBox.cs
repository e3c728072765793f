// Small stand-in for the outside FreeTextBox rich-text editor control, written from its callers
// (Alrolix.Website.WebControls' SendNewsPanel/SendReviewPanel, the management platform's newsmodify/reviewmodify/newsclassmodify).
// Only the members they use: it renders a text area and posts back its Text.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FreeTextBoxControls
{
	/// <summary>工具栏按钮：标题、名称和点击时执行的脚本。</summary>
	public class ToolbarButton
	{
		public string Title;
		public string Name;
		public string CommandIdentifier;
		public string ScriptBlock;

		public ToolbarButton(string title, string name, string scriptBlock)
		{
			this.Title = title;
			this.Name = name;
			this.ScriptBlock = scriptBlock;
		}
	}

	/// <summary>一条工具栏。</summary>
	public class Toolbar
	{
		public Collection<ToolbarButton> Items = new Collection<ToolbarButton>();
	}

	/// <summary>编辑器：输出一个多行文本框，回发时取回其内容。</summary>
	[ValidationProperty("Text")]
	public class FreeTextBox : WebControl, IPostBackDataHandler
	{
		// 调用者往第 3 条工具栏（下标 2）上加按钮，所以默认有三条。
		private Collection<Toolbar> toolbars = new Collection<Toolbar> { new Toolbar(), new Toolbar(), new Toolbar() };

		public FreeTextBox() : base(HtmlTextWriterTag.Textarea)
		{
		}

		/// <summary>编辑的 HTML 内容。</summary>
		public string Text
		{
			get { object o = this.ViewState["Text"]; return o == null ? "" : (string)o; }
			set { this.ViewState["Text"] = value; }
		}

		/// <summary>字体菜单中的字体名。</summary>
		public string[] FontFacesMenuList
		{
			get { object o = this.ViewState["FontFacesMenuList"]; return o == null ? new string[0] : (string[])o; }
			set { this.ViewState["FontFacesMenuList"] = value; }
		}

		/// <summary>
		/// In this stub, Toolbars and FontFacesMenuList are only stored and are never rendered.
		/// FreeTextBox itself draws its toolbars, buttons and font menu above the editing area.
		/// </summary>
		public Collection<Toolbar> Toolbars
		{
			get { return this.toolbars; }
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (this.Page != null)
				this.Page.RegisterRequiresPostBack(this);
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Rows, "20");
			base.AddAttributesToRender(writer);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.WriteEncodedText(this.Text);
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (posted == null || posted == this.Text)
				return false;
			this.Text = posted;
			return true;
		}

		public void RaisePostDataChangedEvent()
		{
		}
	}
}
