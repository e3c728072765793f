/*
 * ResolverNewsInfo fills a news template from one NewsInfo. ResolveNewsInfo hands the template to
 * TemplateTag.Resolve with a callback that maps each tag name and option to text taken from the
 * news item. The callback returns null for names it does not handle and for tags given an option
 * they do not accept. Ordering numbers come from the inherited OrderNumber rather than from the
 * news item.
 */
using System;
using System.Drawing;
using Alrolix.Website.News;

namespace Alrolix.Website.Pages
{
	/// <summary>
	/// 新闻模板解析器。用新闻的内容替换模板中的标签。
	/// </summary>
	/// <remarks>
	/// 标签：{ID} {NewsClassID} {CreatorID}（选项 N、D、B、P）；{NewsClassName} {Subject} {SubSubject} {Summary} {Body}
	/// {SubjectImageInstruction} {Creator} {Author} {Provenance}（选项：最多字符数，如“{Subject:20}”）；{SubjectColor}；
	/// {URL}（外部连接，没有时为“show.aspx?id=新闻ID”）；{SubjectImage} {SubjectImageHtml}（选项：宽度,高度，如“{SubjectImage:80,100}”）；
	/// {CreateTime} {EventTime}（选项：时间格式）；{BrowseCount} {Score}（选项：数字格式）；
	/// {OrderNumber}（选项：Desc，或 Asc|Desc,数字格式）。不认识的标签按原样保留。
	/// </remarks>
	public class ResolverNewsInfo : ResolverOrderNumber
	{
		/// <summary>
		/// 记录总数。
		/// </summary>
		public int DescTotalCount = 0;
		/// <summary>
		/// 初始化 ResolverNewsInfo 类的新实例。
		/// </summary>
		public ResolverNewsInfo()
		{
		}
		/// <summary>
		/// 解析新闻模板。
		/// </summary>
		/// <param name="newsInfo">新闻。</param>
		/// <param name="templateText">模板字符串。</param>
		/// <returns>替换了标签的字符串。</returns>
		public string ResolveNewsInfo(NewsInfo newsInfo,string templateText)
		{
			// The anonymous method captures newsInfo and this, so tag values come from the item
			// passed in while OrderNumber reads the resolver's own inherited state.
			return TemplateTag.Resolve(templateText,delegate(string name,string option)
			{
				switch(name)
				{
					case "OrderNumber":
						// The result depends only on the base class's numbering state and the
						// option, not on newsInfo.
						return this.OrderNumber(option);
					case "ID":
						return TemplateTag.Guid(newsInfo.ID,option);
					case "NewsClassID":
						return TemplateTag.Guid(newsInfo.NewsClassID,option);
					case "CreatorID":
						return TemplateTag.Guid(newsInfo.CreatorID,option);
					case "NewsClassName":
						return TemplateTag.Text(newsInfo.NewsClassName,option);
					case "Subject":
						return TemplateTag.Text(newsInfo.Subject,option);
					case "SubSubject":
						return TemplateTag.Text(newsInfo.SubSubject,option);
					case "Summary":
						return TemplateTag.Text(newsInfo.Summary,option);
					case "Body":
						return TemplateTag.Text(newsInfo.Body,option);
					case "SubjectImageInstruction":
						return TemplateTag.Text(newsInfo.SubjectImageInstruction,option);
					case "Creator":
						return TemplateTag.Text(newsInfo.Creator,option);
					case "Author":
						return TemplateTag.Text(newsInfo.Author,option);
					case "Provenance":
						return TemplateTag.Text(newsInfo.Provenance,option);
					case "SubjectColor":
						// This tag takes no option. ColorTranslator.ToHtml gives a color name for
						// known colors and "#RRGGBB" otherwise.
						return option == "" ? ColorTranslator.ToHtml(newsInfo.SubjectColor) : null;
					case "URL":
						// A news item with its own address is an external link; the others are
						// read on the show page.
						if(option != "")
						{
							return null;
						}
						// For example, an item with an empty URL and ID g yields "show.aspx?id="
						// followed by g's default string form, a path relative to the current
						// page.
						return newsInfo.URL != null && newsInfo.URL != "" ? newsInfo.URL : "show.aspx?id=" + newsInfo.ID.ToString();
					case "SubjectImage":
						return TemplateTag.ImageURL(newsInfo.SubjectImage,option);
					case "SubjectImageHtml":
						// Unlike SubjectImage, this passes the instruction text along with the
						// image path and the option.
						return TemplateTag.ImageHtml(newsInfo.SubjectImage,newsInfo.SubjectImageInstruction,option);
					case "CreateTime":
						return TemplateTag.DateTime(newsInfo.CreateTime,option);
					case "EventTime":
						return TemplateTag.DateTime(newsInfo.EventTime,option);
					case "BrowseCount":
						return TemplateTag.Number(newsInfo.BrowseCount,option);
					case "Score":
						return TemplateTag.Number(newsInfo.Score,option);
					default:
						return null;
				}
			});
		}
	}
}
