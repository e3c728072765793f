/*
 * Sets the browser title by registering a script that assigns document.title. During load, the
 * page type decides which names make up the title. Those names are joined with Separator, wrapped
 * in Prefix and Suffix, and escaped so they can sit inside a double-quoted script string. The
 * designer shows a sample of the resulting format.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;				// [Designer(typeof(ControlDesigner))]
using System.Web.UI.Design;	// ControlDesigner


namespace Alrolix.Website.WebControls
{
	[Designer(typeof(PageTitleDesigner))]
	[ToolboxData("<{0}:PageTitle runat=server></{0}:PageTitle>")]
	public class PageTitle : Control
	{
		private string	_Prefix="";
		private string	_Separator=" - ";
		private string	_Suffix="";
		#region 属性
		/// <summary>获取或设置前缀。</summary>
		[DefaultValue("")]
		[Category("Data"),NotifyParentProperty(true)]
		[Description("前缀。")]
		public string Prefix
		{
			get{return this._Prefix;}
			set{this._Prefix = value;}
		}
		/// <summary>
		/// 分隔符。
		/// </summary>
		[DefaultValue(" - ")]
		[Category("Data"),NotifyParentProperty(true)]
		[Description("用于插入到每两条相邻记录之间的分隔文本。")]
		public string Separator
		{
			get{return this._Separator;}
			set{this._Separator = value;}
		}
		/// <summary>获取或设置后缀。</summary>
		[DefaultValue("")]
		[Category("Data"),NotifyParentProperty(true)]
		[Description("后缀。")]
		public string Suffix
		{
			get{return this._Suffix;}
			set{this._Suffix = value;}
		}
		#endregion //属性
		/// <summary>
		/// Checks run in order and the first matching page class wins; any other page gives Unknow.
		/// </summary>
		private PageType PageType
		{
			get {
				if (Page is Alrolix.Website.Pages.Default) {
					return PageType.Default;
				} else if (Page is Alrolix.Website.Pages.List) {
					return PageType.List;
				} else if (Page is Alrolix.Website.Pages.Show) {
					return PageType.Show;
				} else if (Page is Alrolix.Website.Pages.Page) {
					return PageType.Page;
				}
				return PageType.Unknow;
			}
		}
		/// <summary>
		/// Hidden controls register no script, leaving the document title untouched by this
		/// control.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (Visible) {
				string name = "";
				switch (this.PageType)
				{
					// Page and Default use the site name alone; an unknown page type leaves name
					// empty, so the title is just Prefix plus Suffix.
					case Alrolix.Website.WebControls.PageType.Page:
						{
							Alrolix.Website.Pages.Page page = (Alrolix.Website.Pages.Page)this.Page;
							name = page.SystemConfigInfo.SiteName;
						}
						break;
					case Alrolix.Website.WebControls.PageType.Default:
						{
							Alrolix.Website.Pages.Default page = (Alrolix.Website.Pages.Default)this.Page;
							name = page.SystemConfigInfo.SiteName;
						}
						break;
					// Class name first, with the site name appended only when it is non-empty.
					case Alrolix.Website.WebControls.PageType.List:
						{
							Alrolix.Website.Pages.List page = (Alrolix.Website.Pages.List)this.Page;
							name = page.NewsClassInfo.Name;
							if (page.SystemConfigInfo.SiteName != "") {
								name += this.Separator + page.SystemConfigInfo.SiteName;
							}
						}
						break;
					// Most specific name first: with subject News, class Sports, site Example and
					// the default separator, the title is News - Sports - Example.
					case Alrolix.Website.WebControls.PageType.Show:
						{
							Alrolix.Website.Pages.Show page = (Alrolix.Website.Pages.Show)this.Page;
							name = page.NewsInfo.Subject;
							if (page.NewsClassInfo.Name != "") {
								name += this.Separator + page.NewsClassInfo.Name;
							}
							if (page.SystemConfigInfo.SiteName != "") {
								name += this.Separator + page.SystemConfigInfo.SiteName;
							}
						}
						break;
				}
				// 转义标题中可能破坏脚本字符串的字符。
				name = (this.Prefix + name + this.Suffix).Replace("\\", "\\\\").Replace("\"", "\\\"");
				// Backslashes are doubled before quotes are escaped so the added backslashes are
				// not doubled again. CR and LF become escape sequences because a raw line break
				// would end the string, and < becomes \x3C so a title holding </script> cannot
				// close the block.
				name = name.Replace("\r", "\\r").Replace("\n", "\\n").Replace("<", "\\x3C");
				// Keyed registration: if SetPageTitle is already registered, this control adds
				// nothing and the earlier script stays.
				if (!Page.IsClientScriptBlockRegistered("SetPageTitle")) {
					Page.RegisterClientScriptBlock("SetPageTitle", @"
<script language=""javascript"" type=""text/javascript"">
// <!--
document.title = """ + name + @""";
// -->
</script>
");
				}
			}
		}
	}
	/// <summary>
	/// Previews the title layout with placeholder words for news title, class name and site name,
	/// joined by the current Prefix, Separator and Suffix.
	/// </summary>
	public class PageTitleDesigner : ControlDesigner
	{
    PageTitle pageTitle = null;
    public override void Initialize(System.ComponentModel.IComponent component)
    {
      pageTitle = (PageTitle) component;
      base.Initialize(component);
    }

		public override string GetDesignTimeHtml()
		{
			string temp = pageTitle.Prefix + "新闻标题" + pageTitle.Separator + "分类名称" + pageTitle.Separator + "网站名称" + pageTitle.Suffix;
      return "<span style='color: gray;'>可能显示的页面标题格式：</span>" + temp;
		}
	}
}
