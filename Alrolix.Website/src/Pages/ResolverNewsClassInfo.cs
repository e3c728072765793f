using System;
using Alrolix.Website.News;

namespace Alrolix.Website.Pages
{
	/// <summary>
	/// 新闻分类模板解析器。用新闻分类的内容替换模板中的标签。
	/// </summary>
	/// <remarks>
	/// 标签：{ID} {ParentNewsClassID}（选项 N、D、B、P）；{Name} {Declaration}（选项：最多字符数）；
	/// {URL}（分类的链接地址，没有时为“list.aspx?classid=分类ID”）；{Target}（新窗口打开为 _blank，否则 _self）；
	/// {SortIndex}（选项：数字格式）；{Image}；{OrderNumber}（选项：Desc，或 Asc|Desc,数字格式）。不认识的标签按原样保留。
	/// </remarks>
	public class ResolverNewsClassInfo : ResolverOrderNumber
	{
		/// <summary>
		/// 初始化 ResolverNewsClassInfo 类的新实例。
		/// </summary>
		public ResolverNewsClassInfo()
		{
		}
		/// <summary>
		/// 解析新闻分类模板。
		/// </summary>
		/// <param name="newsClassInfo">新闻分类。</param>
		/// <param name="templateText">模板字符串。</param>
		/// <returns>替换了标签的字符串。</returns>
		public string ResolveNewsClassInfo(NewsClassInfo newsClassInfo,string templateText)
		{
			return TemplateTag.Resolve(templateText,delegate(string name,string option)
			{
				switch(name)
				{
					case "OrderNumber":
						return this.OrderNumber(option);
					case "ID":
						return TemplateTag.Guid(newsClassInfo.ID,option);
					case "ParentNewsClassID":
						return TemplateTag.Guid(newsClassInfo.ParentNewsClassID,option);
					case "Name":
						return TemplateTag.Text(newsClassInfo.Name,option);
					case "Declaration":
						return TemplateTag.Text(newsClassInfo.Declaration,option);
					case "URL":
						// A class with its own address links there directly, as the list page
						// would redirect to it anyway.
						if(option != "")
						{
							return null;
						}
						return newsClassInfo.URL != null && newsClassInfo.URL != "" ? newsClassInfo.URL : "list.aspx?classid=" + newsClassInfo.ID.ToString();
					case "Target":
						return option == "" ? (newsClassInfo.NewWindow ? "_blank" : "_self") : null;
					case "SortIndex":
						return TemplateTag.Number(newsClassInfo.SortIndex,option);
					case "Image":
						return option == "" ? (newsClassInfo.Image == null ? "" : newsClassInfo.Image) : null;
					default:
						return null;
				}
			});
		}
	}
}
