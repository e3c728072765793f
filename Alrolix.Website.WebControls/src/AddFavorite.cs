/*
 * Renders an anchor tag whose click handler calls the browser's window.external.addFavorite, with
 * the URL and title picked by FavoriteType. Render first checks which page base class hosts the
 * control, through the private PageType property, and writes a red message instead of the link
 * when none match. AddAttributesToRender builds the onclick script, escaping any server-side text
 * that goes into a JavaScript string literal. AddFavoriteDesigner writes the same tag and text for
 * the designer surface.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using Alrolix.Website.Pages;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 使用 JS 实现的添加到收藏夹按钮控件。
	/// </summary>
	/// <remarks>
	/// 此控件只能用在继承自“Alrolix.Website.Pages.Page”、“Alrolix.Website.Pages.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。
	/// </remarks>
	[Designer(typeof(AddFavoriteDesigner))]
	[ToolboxData("<{0}:AddFavorite runat=server></{0}:AddFavorite>")]
	public class AddFavorite : System.Web.UI.WebControls.WebControl
	{
		public AddFavorite()
		{
		}

		private string _Text = "收藏本页";
		/// <summary>
		/// 显示文本。
		/// </summary>
		[
		Category("Data"),
		Description("显示文本。"),
		NotifyParentProperty(true),
		DefaultValue("收藏本页")
		]
		public string Text
		{
			get { return _Text; }
			set { _Text = value; }
		}

		private AddFavoriteType _FavoriteType = AddFavoriteType.CurrentPage;
		/// <summary>
		/// 添加到收藏夹类型。
		/// </summary>
		[
		Category("Data"),
		Description("添加到收藏夹类型。"),
		NotifyParentProperty(true),
		DefaultValue(AddFavoriteType.CurrentPage)
		]
		public AddFavoriteType FavoriteType
		{
			get { return _FavoriteType; }
			set { _FavoriteType = value; }
		}

		private string _CustomURL = "";
		/// <summary>
		/// 自定义添加到收藏夹的 URL。
		/// </summary>
		[
		Category("Data"),
		Description("自定义添加到收藏夹的 URL。"),
		NotifyParentProperty(true),
		DefaultValue("")
		]
		public string CustomURL
		{
			get { return _CustomURL; }
			set { _CustomURL = value; }
		}

		private string _CustomTitle = "";
		/// <summary>
		/// 自定义添加到收藏夹的 URL 标题名称。
		/// </summary>
		[
		Category("Data"),
		Description("自定义添加到收藏夹的 URL 标题名称。"),
		NotifyParentProperty(true),
		DefaultValue("")
		]
		public string CustomTitle
		{
			get { return _CustomTitle; }
			set { _CustomTitle = value; }
		}

		#region 重载



		/// <summary>
		/// 获取现在所使用的页面类型。
		/// </summary>
		private PageType PageType
		{
			get
			{
				//Pages.Default 为默认的类型。
				//Pages.List 为分类列表类型。
				//Pages.Show 为信息显示类型。
				//Pages.Page 为单信息页面类型。

				if (Page is Pages.Default) return PageType.Default;
				else if (Page is Pages.List) return PageType.List;
				else if (Page is Show) return PageType.Show;
				else if (Page is Pages.Page) return PageType.Page;

				return PageType.Unknow;
			}
		}

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.A; }
		}

		/// <summary>
		/// A disabled control gets only the base attributes, with no href and no onclick. When
		/// Context is null, as on a design surface, only href="#" is added.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);

			if (Enabled)
			{
				// The href gives the anchor a link target, and each onclick script ends with
				// "return false" so a click does not follow the "#".
				writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
				if (Context != null)
				{
					switch (FavoriteType)
					{
						case AddFavoriteType.Default:
							{
								// The bookmark title stays empty unless the page derives from
								// Pages.Page and its configured SiteName is non-empty.
								string SiteName = "";
								if (Page is global::Alrolix.Website.Pages.Page)
								{
									global::Alrolix.Website.Pages.Page p = (global::Alrolix.Website.Pages.Page)Page;
									if (p.SystemConfigInfo.SiteName != "")
									{
										SiteName = p.SystemConfigInfo.SiteName;
									}
								}
								// Backslashes are escaped first so the backslashes added for
								// quotes are not doubled again. For example, O'Neil becomes
								// O\'Neil inside the single-quoted JavaScript literal.
								SiteName = SiteName.Replace(@"\", @"\\").Replace("'", @"\'").Replace("\"", @"\""");
								writer.AddAttribute(HtmlTextWriterAttribute.Onclick, @"window.external.addFavorite(document.location.href.match(/^(?:\w+:\/\/)?(?:[^\/\\]+)?/),'" + SiteName + @"');return false;");
							}
							break;
						case AddFavoriteType.CurrentPage:
							// The current address and document title are read in the browser at
							// click time, so no server values are embedded here.
							writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "window.external.addFavorite(document.location,document.title);return false;");
							break;
						case AddFavoriteType.Custom:
							// Both custom values use the same escaping as the site name, so quotes
							// or backslashes in CustomURL or CustomTitle cannot end the string
							// literal early.
							writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "window.external.addFavorite('" + CustomURL.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"") + "','" + CustomTitle.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"") + @"');return false;");
							break;
					}
				}
			}
		}

		protected override void Render(HtmlTextWriter output)
		{
			// The link is written only for the four recognised page types. Unknow, which covers
			// any other page or no page, gets an inline red warning instead.
			switch (PageType)
			{
				case PageType.Page:
				case PageType.Default:
				case PageType.List:
				case PageType.Show:
					RenderBeginTag(output);
					output.Write(HttpUtility.HtmlEncode(Text));
					RenderEndTag(output);
					break;
				default:
					output.Write("<font color=red>" + "此控件只能用于继承自“Alrolix.Website.WebControls.PageType.Page”、“Alrolix.Website.WebControls.PageType.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。" + "</font>");
					break;
			}
		}
		#endregion
	}

	public class AddFavoriteDesigner : ControlDesigner
	{
		public AddFavoriteDesigner()
		{
		}
		private AddFavorite control = null;
		public override void Initialize(IComponent component)
		{
			control = (AddFavorite)component;
			base.Initialize(component);
		}
		/// <summary>
		/// The control's own begin and end tags are rendered around the HTML-encoded Text, without
		/// a PageType check. Any exception is returned as text and shown on the design surface.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			try
			{
				StringWriter sw = new StringWriter();
				HtmlTextWriter output = new HtmlTextWriter(sw);
				control.RenderBeginTag(output);
				output.Write(HttpUtility.HtmlEncode(control.Text));
				control.RenderEndTag(output);
				return sw.ToString();
			}
			catch (Exception e)
			{
				return e.ToString();
			}
		}
	}
}
