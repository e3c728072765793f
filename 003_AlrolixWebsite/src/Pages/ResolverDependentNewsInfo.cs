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
	public class ResolverDependentNewsInfo
	{
		/// <summary>
		/// 正序编号，由 1 开始。
		/// </summary>
		private int _OrderNumber = 1;
		/// <summary>
		/// 倒序编号。
		/// </summary>
		private int _DescOrderNumber = 0;
		/// <summary>
		/// 获取或设置倒序编号（当前记录的倒序编号）。设置时从第一条记录重新编号，通常设为要显示的记录数。
		/// </summary>
		public int DescOrderNumber
		{
			get
			{
				return this._DescOrderNumber;
			}
			set
			{
				this._DescOrderNumber = value;
				this._OrderNumber = 1;
			}
		}
		/// <summary>
		/// 初始化 ResolverDependentNewsInfo 类的新实例。
		/// </summary>
		public ResolverDependentNewsInfo()
		{
		}
		/// <summary>
		/// 转到下一条记录的编号。每显示一条记录后调用。
		/// </summary>
		public void NextOrderNumber()
		{
			this._OrderNumber++;
			this._DescOrderNumber--;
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
						return TemplateTag.OrderNumber(this._OrderNumber,this._DescOrderNumber,option);
					case "ID":
						return TemplateTag.Guid(info.ID,option);
					case "Subject":
						return TemplateTag.Text(info.Subject,option);
					case "URL":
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
