/*
 * Fills a news-review template for one NewsReviewInfo through a TemplateTag.Resolve callback that
 * switches on the tag name. IDs go through TemplateTag.Guid, text fields through TemplateTag.Text,
 * the creator address through TemplateTag.IP and the time through TemplateTag.DateTime, each with
 * the tag's option. {OrderNumber} reads the numbering kept by the base class.
 */
using System;
using Alrolix.Website.News;

namespace Alrolix.Website.Pages
{
	/// <summary>
	/// 新闻评论模板解析器。用新闻评论的内容替换模板中的标签。
	/// </summary>
	/// <remarks>
	/// 标签：{ID} {NewsID} {NewsClassID} {CreatorID}（选项 N、D、B、P）；{Creator} {Body}（选项：最多字符数）；
	/// {CreatorIP}（选项：替换最后一段的字符，如“{CreatorIP:*}”）；{CreateTime}（选项：时间格式）；
	/// {URL}（所评论的新闻“show.aspx?id=新闻ID”）；{OrderNumber}（选项：Desc，或 Asc|Desc,数字格式，如“第{OrderNumber:Desc,00}楼”）。
	/// 不认识的标签按原样保留。
	/// </remarks>
	public class ResolverNewsReviewInfo : ResolverOrderNumber
	{
		/// <summary>
		/// 初始化 ResolverNewsReviewInfo 类的新实例。
		/// </summary>
		public ResolverNewsReviewInfo()
		{
		}
		/// <summary>
		/// 解析新闻评论模板。
		/// </summary>
		/// <param name="newsReviewInfo">新闻评论。</param>
		/// <param name="templateText">模板字符串。</param>
		/// <returns>替换了标签的字符串。</returns>
		public string ResolveNewsReviewInfo(NewsReviewInfo newsReviewInfo,string templateText)
		{
			return TemplateTag.Resolve(templateText,delegate(string name,string option)
			{
				switch(name)
				{
					case "OrderNumber":
						return this.OrderNumber(option);
					case "ID":
						return TemplateTag.Guid(newsReviewInfo.ID,option);
					case "NewsID":
						return TemplateTag.Guid(newsReviewInfo.NewsID,option);
					case "NewsClassID":
						return TemplateTag.Guid(newsReviewInfo.NewsClassID,option);
					case "CreatorID":
						return TemplateTag.Guid(newsReviewInfo.CreatorID,option);
					case "Creator":
						return TemplateTag.Text(newsReviewInfo.Creator,option);
					case "Body":
						return TemplateTag.Text(newsReviewInfo.Body,option);
					case "CreatorIP":
						return TemplateTag.IP(newsReviewInfo.CreatorIP,option);
					case "CreateTime":
						return TemplateTag.DateTime(newsReviewInfo.CreateTime,option);
					case "URL":
						// The link points at the reviewed news item, so it is built from NewsID
						// and not from the review's own ID. With any option the tag gets null, as
						// unknown names do.
						return option == "" ? "show.aspx?id=" + newsReviewInfo.NewsID.ToString() : null;
					default:
						return null;
				}
			});
		}
	}
}
