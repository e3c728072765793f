/*
 * Renders a rotating set of news items, each one turned into HTML by applying a template to one
 * search result. Render uses PageType to find which kind of page hosts the control. It then calls
 * that page's SearchNews with the control's filter, paging and sort properties. Each result's
 * resolved markup goes to the base HtmlRotator through AddHtml before the base class renders. A
 * single ResolverNewsInfo instance does the template substitution and keeps a running order number
 * across items. An empty result writes DefaultValue instead, and an unrecognised page gets only a
 * red notice.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.News;
using Alrolix.Website.Pages;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 新闻标题轮换控件。
	/// </summary>
	[
	ToolboxData("<{0}:RotationNews runat=server></{0}:RotationNews>"), 
	Designer(typeof(RotationNewsDesigner))
	]
	public class RotationNews : Alrolix.WebControls.HtmlRotator.HtmlRotator
	{
		#region public RotationNews()
		/// <summary>
		/// 初始化类<see cref="Alrolix.Website.WebControls.RotationNews" />的新实例。
		/// </summary>
		public RotationNews() 
		{
		}
		#endregion
		#region NewsClassID
		/// <summary>
		/// Defaults to Guid.Empty. On List and Show pages with UseParameter set, Render uses the
		/// page's current class ID instead.
		/// </summary>
		private Guid _NewsClassID=Guid.Empty;
		/// <summary>
		/// 新闻分类编号。
		/// </summary>
		[DefaultValue(typeof(Guid),"00000000-0000-0000-0000-000000000000")]
		[Category("Data"),NotifyParentProperty(true),Description("新闻分类编号。")]
		public Guid NewsClassID
		{
			get { return this._NewsClassID; }
			set { _NewsClassID=value; }
		}
		#endregion
		#region UseParameter
		/// <summary>
		/// Only the List and Show branches of Render read this flag. On Default and generic Page
		/// hosts, NewsClassID is used as set.
		/// </summary>
		private bool _UseParameter=false;
		/// <summary>
		/// 指示是否使用由 GET/POST 方法提交的参数。
		/// </summary>
		/// <remarks>当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代。</remarks>
		[DefaultValue(false)]
		[Category("Data"),NotifyParentProperty(true),Description("指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）")]
		public bool UseParameter
		{
			get { return this._UseParameter; }
			set { _UseParameter=value; }
		}
        #endregion
		#region SearchKeyword
		/// <summary>
		/// Passed as the keyword argument of every SearchNews call; the default is an empty string.
		/// </summary>
		private string _SearchKeyword="";
		/// <summary>
		/// 搜索关键字。
		/// </summary>
		[DefaultValue("")]
		[Category("Data"),NotifyParentProperty(true),Description("搜索关键字。")]
		public string SearchKeyword
		{
			get { return this._SearchKeyword; }
			set { _SearchKeyword=value; }
		}
		#endregion

		#region BeginCreateTime
		/// <summary>
		/// The creation-time and event-time bounds default to DateTime.MinValue and
		/// DateTime.MaxValue, the widest range the type holds. They are passed to SearchNews
		/// unchanged.
		/// </summary>
		private DateTime _BeginCreateTime=DateTime.MinValue;
		/// <summary>
		/// 起始新闻创建时间。
		/// </summary>
		[DefaultValue(typeof(DateTime),"1-1-1 00:00:00")]
		[Category("Data"),NotifyParentProperty(true),Description("起始新闻创建时间。")]
		public DateTime BeginCreateTime
		{
			get { return this._BeginCreateTime; }
			set { _BeginCreateTime=value; }
		}
		#endregion
		#region EndCreateTime
		private DateTime _EndCreateTime=DateTime.MaxValue;
		/// <summary>
		/// 结束新闻创建时间。
		/// </summary>
		[DefaultValue(typeof(DateTime),"9999-12-31 23:59:59")]
		[Category("Data"),NotifyParentProperty(true),Description("结束新闻创建时间。")]
		public DateTime EndCreateTime
		{
			get { return this._EndCreateTime; }
			set { _EndCreateTime=value; }
		}
		#endregion

		#region BeginEventTime
		private DateTime _BeginEventTime=DateTime.MinValue;
		/// <summary>
		/// 起始发生时间。
		/// </summary>
		[DefaultValue(typeof(DateTime),"1-1-1 00:00:00")]
		[Category("Data"),NotifyParentProperty(true),Description("起始发生时间。")]
		public DateTime BeginEventTime
		{
			get { return this._BeginEventTime; }
			set { _BeginEventTime=value; }
		}
		#endregion
		#region EndEventTime
		private DateTime _EndEventTime=DateTime.MaxValue;
		/// <summary>
		/// 结束发生时间。
		/// </summary>
		[DefaultValue(typeof(DateTime),"9999-12-31 23:59:59")]
		[Category("Data"),NotifyParentProperty(true),Description("结束发生时间。")]
		public DateTime EndEventTime
		{
			get { return this._EndEventTime; }
			set { _EndEventTime=value; }
		}
		#endregion

		#region IsTopNews
		/// <summary>
		/// Passed straight to SearchNews as the top-news criterion, as IsSubjectImage is for the
		/// subject-image criterion. Both default to YesOrNo.
		/// </summary>
		private TrinomialType _IsTopNews=TrinomialType.YesOrNo;
		/// <summary>
		/// 指示新闻是否头条新闻。
		/// </summary>
		[DefaultValue(typeof(TrinomialType),"YesOrNo")]
		[Category("Data"),NotifyParentProperty(true),Description("指示新闻是否头条新闻。")]
		public TrinomialType IsTopNews
		{
			get { return this._IsTopNews; }
			set { _IsTopNews=value; }
		}
		#endregion
		#region IsSubjectImage
		private TrinomialType _IsSubjectImage=TrinomialType.YesOrNo;
		/// <summary>
		/// 指示新闻是否有标题图片。
		/// </summary>
		[DefaultValue(typeof(TrinomialType),"YesOrNo")]
		[Category("Data"),NotifyParentProperty(true),Description("指示新闻是否有标题图片。")]
		public TrinomialType IsSubjectImage
		{
			get { return this._IsSubjectImage; }
			set { _IsSubjectImage=value; }
		}
		#endregion

		#region OrderField
		/// <summary>
		/// Together with Order, this chooses the sort passed to SearchNews; the default is
		/// CreateTime, descending.
		/// </summary>
		private NewsSortFieldType _OrderField=NewsSortFieldType.CreateTime;
		/// <summary>
		/// 指示搜索结果按照此字段进行排序。
		/// </summary>
		[DefaultValue(typeof(NewsSortFieldType),"CreateTime")]
		[Category("Data"),NotifyParentProperty(true),Description("指示搜索结果按照此字段进行排序。")]
		public NewsSortFieldType OrderField
		{
			get { return this._OrderField; }
			set { _OrderField=value; }
		}
		#endregion
		#region Order
		private Boolean _Order=false;
		/// <summary>
		/// 指示搜索结果的排序方式（true 升序排序；false 降序排序）。
		/// </summary>
		[DefaultValue(false)]
		[Category("Data"),NotifyParentProperty(true),Description("指示搜索结果的排序方式（true 升序排序；false 降序排序）。")]
		public Boolean Order
		{
			get { return this._Order; }
			set { _Order=value; }
		}
		#endregion
		#region StartRecord
		/// <summary>
		/// A zero-based offset passed unchanged to SearchNews, alongside the mapped Count.
		/// </summary>
		private int _StartRecord=0;
		/// <summary>
		/// 从其开始的从零开始的记录号。
		/// </summary>
		[DefaultValue(0)]
		[Category("Data"),NotifyParentProperty(true),Description("从其开始的从零开始的记录号。")]
		public int StartRecord
		{
			get { return this._StartRecord; }
			set { _StartRecord=value; }
		}
		#endregion
		#region Count
		/// <summary>
		/// Render turns -1 into int.MaxValue, so it asks for every match. Any other value,
		/// including 0, is passed as given. The designer previews -1 as 10 items.
		/// </summary>
		private int _Count=-1;
		/// <summary>
		/// 最大获取的新闻数量。
		/// </summary>
		[DefaultValue(-1)]
		[Category("Data"),NotifyParentProperty(true),Description("最大获取的新闻数量。取值为 -1 表示无限制，获取所有符合条件的数据。")]
		public int Count
		{
			get { return this._Count; }
			set { _Count=value; }
		}
		#endregion
		#region TemplateText
		/// <summary>
		/// Applied to every item unless AlternatingTemplateText is non-empty, in which case only
		/// even positions use it.
		/// </summary>
		private string _TemplateText="轮换显示新闻-这里填写用户定制的模板代码";
		/// <summary>
		/// 模板文本。此模板应用到每条要显示的记录。
		/// </summary>
		[DefaultValue("轮换显示新闻-这里填写用户定制的模板代码")]
		[Category("Data"),
			NotifyParentProperty(true),
			Description("模板文本。此模板应用到每条要显示的记录。"),
			Editor(typeof(Alrolix.Website.WebControls.Design.NewsTemplateTextEditor ),typeof(System.Drawing.Design.UITypeEditor))
		]
		public string TemplateText
		{
			get{ return this._TemplateText; }
			set{ _TemplateText=value; }
		}
		#endregion
		#region AlternatingTemplateText
		/// <summary>
		/// Used for odd positions (the second, fourth and so on) only when non-empty. An empty
		/// value makes every item use TemplateText.
		/// </summary>
		private string _AlternatingTemplateText="";
		/// <summary>
		/// 用于显示交替项的模板文本。
		/// </summary>
		[DefaultValue("")]
		[Category("Data"),
			NotifyParentProperty(true),
			Description("用于显示交替项的模板文本。"),
			Editor(typeof(Alrolix.Website.WebControls.Design.NewsTemplateTextEditor ),typeof(System.Drawing.Design.UITypeEditor))
		]
		public string AlternatingTemplateText
		{
            get { return this._AlternatingTemplateText; }
            set { _AlternatingTemplateText = value; }
		}
		#endregion
		#region DefaultValue
		/// <summary>
		/// Written, with line breaks removed, when the search returns null or no items. The
		/// designer also shows it when its count is not positive.
		/// </summary>
		private string _DefaultValue="";
		/// <summary>
		/// 当无记录可显示时显示这个 HTML 代码。
		/// </summary>
		[DefaultValue("")]
		[Category("Data"),NotifyParentProperty(true),Description("当无记录可显示时显示这个 HTML 代码。")]
		public string DefaultValue
		{
			get{ return this._DefaultValue; }
			set{ _DefaultValue=value; }
		}
		#endregion

		/// <summary>
		/// 获取当前页面类型。
		/// </summary>
		private PageType PageType
		{
			// The specific page classes are tested before the general Alrolix.Website.Pages.Page,
			// so a page matching one of them is reported as that type. Anything else yields
			// Unknow, and Render then writes only an error notice.
			get
			{
				if(Page is Default) return Alrolix.Website.WebControls.PageType.Default;
				if(Page is List) return Alrolix.Website.WebControls.PageType.List;
				if(Page is Show) return Alrolix.Website.WebControls.PageType.Show;
				if(Page is Alrolix.Website.Pages.Page) return Alrolix.Website.WebControls.PageType.Page;
				return Alrolix.Website.WebControls.PageType.Unknow;
			}
		}

        /// <summary>
        /// 已解析的新闻信息类。
        /// </summary>
        private Alrolix.Website.Pages.ResolverNewsInfo ResolverInfo = new ResolverNewsInfo();
		#region protected override void Render(HtmlTextWriter output)
		/// <summary>
		/// 将用户定制的文章列表呈现给指定的一个 HtmlTextWriter。
		/// </summary>
		/// <param name="output">用于呈现内容的 HTML 编写器。</param>
		protected override void Render(System.Web.UI.HtmlTextWriter output)
        {
            NewsInfo[] newses = null;
            // All branches pass the same arguments apart from the class ID, and the two fixed 0 to
            // int.MaxValue pairs go through unchanged. Count 20 asks for at most 20 items, while
            // -1 asks for up to int.MaxValue.
            switch (PageType)
            {
                case PageType.Page:
                    // Generic Pages.Page hosts always search with NewsClassID; UseParameter has no
                    // effect here or on Default pages.
                    Alrolix.Website.Pages.Page page = (Alrolix.Website.Pages.Page)Page;
                    newses = page.SearchNews(
                    this.NewsClassID,
                    this.SearchKeyword,
                    this.BeginCreateTime,
                    this.EndCreateTime,
                    this.BeginEventTime,
                    this.EndEventTime,
                    this.IsTopNews,
                    this.IsSubjectImage,
                    0,
                    int.MaxValue,
                    0,
                    int.MaxValue,
                    this.StartRecord,
                    this.Count == -1 ? int.MaxValue : this.Count,
                    this.OrderField,
                    this.Order  //搜索结果的排序方式（true 升序排序；false 降序排序）。
                    );
                    break;
                case PageType.Default:
                    Default defaultPage = (Default)Page;
                    newses = defaultPage.SearchNews(
                        this.NewsClassID,
                        this.SearchKeyword,
                        this.BeginCreateTime,
                        this.EndCreateTime,
                        this.BeginEventTime,
                        this.EndEventTime,
                        this.IsTopNews,
                        this.IsSubjectImage,
                        0,
                        int.MaxValue,
                        0,
                        int.MaxValue,
                        this.StartRecord,
                        this.Count == -1 ? int.MaxValue : this.Count,
                        this.OrderField,
                        this.Order  //搜索结果的排序方式（true 升序排序；false 降序排序）。
                        );
                    break;
                case PageType.List:
                    List list = (List)Page;
                    // With UseParameter set, the class comes from the list page's NewsClassInfo,
                    // so the items follow the page's current class rather than the NewsClassID
                    // property.
                    if (UseParameter)
                    {
                        newses = list.SearchNews(
                            list.NewsClassInfo.ID,
                            this.SearchKeyword,
                            this.BeginCreateTime,
                            this.EndCreateTime,
                            this.BeginEventTime,
                            this.EndEventTime,
                            this.IsTopNews,
                            this.IsSubjectImage,
                            0,
                            int.MaxValue,
                            0,
                            int.MaxValue,
                            this.StartRecord,
                            this.Count == -1 ? int.MaxValue : this.Count,
                            this.OrderField,
                            this.Order  //搜索结果的排序方式（true 升序排序；false 降序排序）。
                            );
                    }
                    else
                    {
                        newses = list.SearchNews(
                            this.NewsClassID,
                            this.SearchKeyword,
                            this.BeginCreateTime,
                            this.EndCreateTime,
                            this.BeginEventTime,
                            this.EndEventTime,
                            this.IsTopNews,
                            this.IsSubjectImage,
                            0,
                            int.MaxValue,
                            0,
                            int.MaxValue,
                            this.StartRecord,
                            this.Count == -1 ? int.MaxValue : this.Count,
                            this.OrderField,
                            this.Order  //搜索结果的排序方式（true 升序排序；false 降序排序）。
                            );
                    }
                    break;
                case PageType.Show:
                    Show show = (Show)Page;
                    // Same choice as on List pages: UseParameter swaps NewsClassID for the class
                    // held in the Show page's NewsClassInfo.
                    if (UseParameter)
                    {
                        newses = show.SearchNews(
                            show.NewsClassInfo.ID,
                            this.SearchKeyword,
                            this.BeginCreateTime,
                            this.EndCreateTime,
                            this.BeginEventTime,
                            this.EndEventTime,
                            this.IsTopNews,
                            this.IsSubjectImage,
                            0,
                            int.MaxValue,
                            0,
                            int.MaxValue,
                            this.StartRecord,
                            this.Count == -1 ? int.MaxValue : this.Count,
                            this.OrderField,
                            this.Order  //搜索结果的排序方式（true 升序排序；false 降序排序）。
                            );
                    }
                    else
                    {
                        newses = show.SearchNews(
                            this.NewsClassID,
                            this.SearchKeyword,
                            this.BeginCreateTime,
                            this.EndCreateTime,
                            this.BeginEventTime,
                            this.EndEventTime,
                            this.IsTopNews,
                            this.IsSubjectImage,
                            0,
                            int.MaxValue,
                            0,
                            int.MaxValue,
                            this.StartRecord,
                            this.Count == -1 ? int.MaxValue : this.Count,
                            this.OrderField,
                            this.Order  //搜索结果的排序方式（true 升序排序；false 降序排序）。
                            );
                    }
                    break;
                default:
                    // Returns without calling base.Render, so on an unrecognised host the control
                    // outputs only this notice.
                    output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.WebControls.PageType.Page”、“Alrolix.Website.WebControls.PageType.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
                    return;
            }

            // The resolver's descending order number and total count are both set to the result
            // count before the loop. For example, with 3 results both start at 3.
            if (newses != null && newses.Length > 0)
            {
                ResolverInfo.DescOrderNumber = newses.Length;
                ResolverInfo.DescTotalCount = newses.Length;
                // Templates alternate by index. With AlternatingTemplateText set, i = 0 and 2 use
                // TemplateText and i = 1 and 3 use the alternate. Each resolved string has CR and
                // LF removed before AddHtml.
                for (int i = 0; i < newses.Length; i++)
                {
                    //新闻数据
                    NewsInfo newsInfo = newses[i];
                    //对模板文本进行解析并添加到列表控件。
                    base.AddHtml(ResolverInfo.ResolveNewsInfo
                        (
                        newsInfo,
                        (i % 2 == 1 && this.AlternatingTemplateText != "") ? this.AlternatingTemplateText : this.TemplateText
                        ).Replace("\r", "").Replace("\n", ""));//新闻模板的文本以压缩格式进行显示
                    // Runs after each resolve, so the first item sees the starting number set
                    // above and each later item sees the next one.
                    this.ResolverInfo.NextOrderNumber();
                }
                // The base rotator renders only after every item has been added, so all results
                // are part of its rotation.
                base.Render(output);
            }
            else
            {
                //当数据源没有数据时呈现自定义 HTML 文本
                output.Write(DefaultValue.Replace("\r", "").Replace("\n", ""));
            }
        }
        #endregion
    }
}
