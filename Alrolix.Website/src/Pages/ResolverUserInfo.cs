/*
 * Fills a user template from one UserInfo. TemplateTag.Resolve calls the delegate for each tag,
 * and the switch picks the field and the TemplateTag formatter for it, passing the tag's option
 * along. Unlike the news resolvers it has no base class and keeps no state between calls, so one
 * instance can resolve templates for any number of users.
 */
using System;
using Alrolix.Website.User;

namespace Alrolix.Website.Pages
{
	/// <summary>
	/// 用户模板解析器。用用户的资料替换模板中的标签。
	/// </summary>
	/// <remarks>
	/// 标签：{ID}（选项 N、D、B、P）；{UserName} {Name} {Company} {Email} {Question}（选项：最多字符数）；
	/// {RegisterTime} {LastLoginTime}（选项：时间格式）；{IsDisable} {IsOnline}（是、否）。不认识的标签按原样保留。
	/// </remarks>
	public class ResolverUserInfo
	{
		/// <summary>
		/// 初始化 ResolverUserInfo 类的新实例。
		/// </summary>
		public ResolverUserInfo()
		{
		}
		/// <summary>
		/// 解析用户模板。
		/// </summary>
		/// <param name="userInfo">用户。</param>
		/// <param name="templateText">模板字符串。</param>
		/// <returns>替换了标签的字符串。</returns>
		public string ResolveUserInfo(UserInfo userInfo,string templateText)
		{
			return TemplateTag.Resolve(templateText,delegate(string name,string option)
			{
				switch(name)
				{
					case "ID":
						return TemplateTag.Guid(userInfo.ID,option);
					case "UserName":
						return TemplateTag.Text(userInfo.UserName,option);
					case "Name":
						return TemplateTag.Text(userInfo.Name,option);
					case "Company":
						return TemplateTag.Text(userInfo.Company,option);
					case "Email":
						return TemplateTag.Text(userInfo.Email,option);
					case "Question":
						return TemplateTag.Text(userInfo.Question,option);
					case "RegisterTime":
						return TemplateTag.DateTime(userInfo.RegisterTime,option);
					case "LastLoginTime":
						return TemplateTag.DateTime(userInfo.LastLoginTime,option);
					case "IsDisable":
						return TemplateTag.Boolean(userInfo.IsDisable,option);
					case "IsOnline":
						return TemplateTag.Boolean(userInfo.IsOnline,option);
					default:
						// Any name outside the switch returns null, including OrderNumber, which
						// this resolver has no case for.
						return null;
				}
			});
		}
	}
}
