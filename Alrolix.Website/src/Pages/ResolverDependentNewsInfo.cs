/*
 * Fills a related-news template by giving TemplateTag.Resolve a callback that maps each tag name
 * and option to text taken from one DependentNewsInfo. The {OrderNumber} tag reads the numbering
 * that the base class keeps across items.
 */
using System;
using Alrolix.Website.News;

namespace Alrolix.Website.Pages
{
	/// <summary>
	/// 相关新闻模板解析器。用相关新闻的内容替换模板中的标签。
	/// </summary>
	/// <remarks>
	/// 标签：{ID}（选项 N、D、B、P）；{Subject}（选项：最多字符数）；{URL}（“show.aspx?id=新闻ID”）；
	/// {CreateTime}（选项：时间格式）；{OrderNumber}（选项：Desc，或 Asc|Desc,数字格式）。不认识的标签按原样保留。
	/// </remarks>
	public class ResolverDependentNewsInfo : ResolverOrderNumber
	{
		/// <summary>
		/// 初始化 ResolverDependentNewsInfo 类的新实例。
		/// </summary>
		public ResolverDependentNewsInfo()
		{
		}
		/// <summary>
		/// 解析相关新闻模板。
		/// </summary>
		/// <param name="info">相关新闻。</param>
		/// <param name="templateText">模板字符串。</param>
		/// <returns>替换了标签的字符串。</returns>
		public string ResolveDependentNewsInfo(DependentNewsAssembly.DependentNewsInfo info,string templateText)
		{
			return TemplateTag.Resolve(templateText,delegate(string name,string option)
			{
				switch(name)
				{
					case "OrderNumber":
						return this.OrderNumber(option);
					case "ID":
						return TemplateTag.Guid(info.ID,option);
					case "Subject":
						return TemplateTag.Text(info.Subject,option);
					case "URL":
						// The URL tag takes no option: with any option it returns null, as the
						// default case does for unknown names. The link is built from the news ID.
						return option == "" ? "show.aspx?id=" + info.ID.ToString() : null;
					case "CreateTime":
						return TemplateTag.DateTime(info.CreateTime,option);
					default:
						return null;
				}
			});
		}
	}
}
