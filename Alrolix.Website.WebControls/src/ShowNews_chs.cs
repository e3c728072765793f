/*
 * Defines the news template tags and a web control that writes one news item through a template.
 * TemplateText holds the template, and Template converts between that text and a NewsTemplateType;
 * some tags carry fixed arguments, such as an image size or a date format. At render time the
 * private PageType property classifies the hosting page. Only a Show page with a non-null NewsInfo
 * produces output: its NewsInfo and TemplateText go to ResolverNewsInfo.ResolveNewsInfo, and the
 * result is wrapped in the control's tags. Every other page type gets a red warning message.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using Alrolix.Website.Pages;

namespace Alrolix.Website.WebControls
{
	#region 模板内容类型（标记）枚举。
	/// <summary>模板内容类型（标记）枚举。</summary>
	public enum NewsTemplateType
	{
		#region 枚举模板项
		/// <summary>ID</summary>
		ID,
		/// <summary>URL</summary>
		URL,
		/// <summary>内容类别ID</summary>
		NewsClassID,
		/// <summary>内容类别名字</summary>
		NewsClassName,
		/// <summary>主标题</summary>
		Subject,
		/// <summary>标题颜色</summary>
		SubjectColor,
		/// <summary>图片(g:常规，t:缩略图)</summary>
		SubjectImage,
		/// <summary>图片 HTML</summary>
		SubjectImageHtml,
		/// <summary>图片简要说明</summary>
		SubjectImageInstruction,
		/// <summary>创建者ID</summary>
		CreatorID,
		/// <summary>创建者</summary>
		Creator,
		/// <summary>作者</summary>
		Author,
		/// <summary>来源</summary>
		Provenance,
		/// <summary>浏览量</summary>
		BrowseCount,
		/// <summary>创建时间(yyyy年MM月dd日HH时mm分ss秒)</summary>
		CreateTime,
		/// <summary>事件时间(yyyy年MM月dd日HH时mm分ss秒)</summary>
		EventTime,
		/// <summary>子标题</summary>
		SubSubject,
		/// <summary>摘要</summary>
		Summary,
		/// <summary>主体</summary>
		Body,
		/// <summary>评论分数</summary>
		Score,
		/// <summary>自定义返回的信息</summary>
		Custom
		#endregion
	}
	#endregion

	/// <summary>显示用户登陆者发表的信息</summary>
	[ToolboxData("<{0}:ShowNews runat=server></{0}:ShowNews>")]
	[Designer(typeof(ShowNewsDesigner))]
	public class ShowNews : WebControl
	{
		/// <summary>
		/// Each control instance has its own resolver, reused on every render.
		/// </summary>
		ResolverNewsInfo ResolverInfo = new ResolverNewsInfo();

		string _TemplateText = "这里填写用户定制的模板标签";
		#region 获取或设置模板文本
		/// <summary>获取或设置模板文本。</summary>
		[Category("Data")]
		[DefaultValue("这里填写用户定制的模板标签")]
		[Editor(typeof(Alrolix.Website.WebControls.Design.NewsTemplateTextEditor), typeof(UITypeEditor))]
		[Description("模板文本。")]
		[NotifyParentProperty(true)]
		public string TemplateText
		{
			get { return _TemplateText; }
			set { _TemplateText = value; }
		}
		#endregion

		#region 获取或设置模板标签的类型
		/// <summary>获取或设置模板标签的类型。</summary>
		[Category("Data")]
		[Description("选择模板标签类型。")]
		[NotifyParentProperty(true)]
		public NewsTemplateType Template
		{
			get
			{
				#region 实现返回模板选择器的类型值
				// The whole TemplateText must exactly equal one tag, including any argument. A
				// template that mixes tags with other text, or differs in case, returns Custom.
				switch(TemplateText)
				{
					case "{ID}":
					{
						return NewsTemplateType.ID;
					}
					case "{URL}":
					{
						return NewsTemplateType.URL;
					}
					case "{NewsClassID}":
					{
						return NewsTemplateType.NewsClassID;
					}
					case "{NewsClassName}":
					{
						return NewsTemplateType.NewsClassName;
					}
					case "{Subject}":
					{
						return NewsTemplateType.Subject;
					}
					case "{SubjectColor}":
					{
						return NewsTemplateType.SubjectColor;
					}
					// The getter only recognises the argument 80,100 that the setter writes, so
					// "{SubjectImage:120,90}" is read back as Custom.
					case "{SubjectImage:80,100}":
					{
						return NewsTemplateType.SubjectImage;
					}
					case "{SubjectImageHtml:80,100}":
					{
						return NewsTemplateType.SubjectImageHtml;
					}
					case "{SubjectImageInstruction}":
					{
						return NewsTemplateType.SubjectImageInstruction;
					}
					case "{CreatorID}":
					{
						return NewsTemplateType.CreatorID;
					}
					case "{Creator}":
					{
						return NewsTemplateType.Creator;
					}
					case "{Author}":
					{
						return NewsTemplateType.Author;
					}
					case "{Provenance}":
					{
						return NewsTemplateType.Provenance;
					}
					case "{BrowseCount}":
					{
						return NewsTemplateType.BrowseCount;
					}
					// The date pattern is part of the matched text, so the same tag with a
					// different format string is reported as Custom.
					case "{CreateTime:yyyy年MM月dd日HH时mm分ss秒}":
					{
						return NewsTemplateType.CreateTime;
					}
					case "{EventTime:yyyy年MM月dd日HH时mm分ss秒}":
					{
						return NewsTemplateType.EventTime;
					}
					case "{SubSubject}":
					{
						return NewsTemplateType.SubSubject;
					}
					case "{Body}":
					{
						return NewsTemplateType.Body;
					}
					case "{Score}":
					{
						return NewsTemplateType.Score;
					}
				}
				#endregion

				// Reached when no tag matches. This also covers a null TemplateText, because a
				// null string matches no case in a C# switch.
				return NewsTemplateType.Custom;
			}
			set
			{
				// Setting Custom matches no case and leaves TemplateText as it was.
				switch(value)
				{
					case NewsTemplateType.ID: TemplateText = "{ID}"; break;
					case NewsTemplateType.URL: TemplateText = "{URL}"; break;
					case NewsTemplateType.NewsClassID: TemplateText = "{NewsClassID}"; break;
					case NewsTemplateType.NewsClassName: TemplateText = "{NewsClassName}"; break;
					case NewsTemplateType.Subject: TemplateText = "{Subject}"; break;
					case NewsTemplateType.SubjectColor: TemplateText = "{SubjectColor}"; break;
					case NewsTemplateType.SubjectImage: TemplateText = "{SubjectImage:80,100}"; break;
					case NewsTemplateType.SubjectImageHtml: TemplateText = "{SubjectImageHtml:80,100}"; break;
					case NewsTemplateType.SubjectImageInstruction: TemplateText = "{SubjectImageInstruction}"; break;
					case NewsTemplateType.CreatorID: TemplateText = "{CreatorID}"; break;
					case NewsTemplateType.Creator: TemplateText = "{Creator}"; break;
					case NewsTemplateType.Author: TemplateText = "{Author}"; break;
					case NewsTemplateType.Provenance: TemplateText = "{Provenance}"; break;
					case NewsTemplateType.BrowseCount: TemplateText = "{BrowseCount}"; break;
					case NewsTemplateType.CreateTime: TemplateText = "{CreateTime:yyyy年MM月dd日HH时mm分ss秒}"; break;
					case NewsTemplateType.EventTime: TemplateText = "{EventTime:yyyy年MM月dd日HH时mm分ss秒}"; break;
					case NewsTemplateType.SubSubject: TemplateText = "{SubSubject}"; break;
					case NewsTemplateType.Body: TemplateText = "{Body}"; break;
					case NewsTemplateType.Score: TemplateText = "{Score}"; break;
				}
			}

		}
		#endregion

		/// <summary>
		/// The order of the type tests decides the result when a page satisfies more than one of
		/// them, because the first match wins; a page matching none is Unknow.
		/// </summary>
		private PageType PageType
		{
			get
			{
				if(this.Page is Alrolix.Website.Pages.Default)
				{
					return Alrolix.Website.WebControls.PageType.Default;
				}
				else if(this.Page is Alrolix.Website.Pages.List)
				{
					return Alrolix.Website.WebControls.PageType.List;
				}
				else if(this.Page is Alrolix.Website.Pages.Show)
				{
					return Alrolix.Website.WebControls.PageType.Show;
				}
				else if(this.Page is Alrolix.Website.Pages.Page)
				{
					return Alrolix.Website.WebControls.PageType.Page;
				}
				return Alrolix.Website.WebControls.PageType.Unknow;
			}
		}

		/// <summary>显示用户</summary>
		/// <param name="output"></param>
		protected override void Render(HtmlTextWriter output)
		{
			// Only the Show case produces content; Default, List, Page and Unknow all fall through
			// to the warning text below.
			switch(this.PageType)
			{
				case Alrolix.Website.WebControls.PageType.Show:
				{
					// The cast holds because PageType returns Show only after the is-test on
					// Alrolix.Website.Pages.Show succeeds.
					Show sp = (Alrolix.Website.Pages.Show) Page;
					// When the Show page has no NewsInfo, nothing at all is written, not even the
					// control's begin and end tags.
					if(sp.NewsInfo != null)
					{
						RenderBeginTag(output);
						if(sp.NewsInfo != null)
						{
							output.Write(ResolverInfo.ResolveNewsInfo(sp.NewsInfo,TemplateText));
						}
						RenderEndTag(output);
					}
					break;
				}
				default:
				{
					// The warning is written on its own, outside the control's begin and end tags.
					output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.Pages.Show”的页面。</font>");
					break;
				}
			}
		}
	}
}
