/*
 * Lists one page of news on a List page and drives a sibling page navigator. During OnLoad, query
 * values may override the control's filter and paging properties. The control then asks the
 * hosting List page for that page of records and the total count, and hands the count, page size
 * and page index to the navigator. The navigator's per-number event is answered by rewriting the
 * current URL with that page index, so page links reload the page with a new query. Render lays
 * the records out in a Table in single-cell or grid form, or writes DefaultValue when there are
 * none.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel;
using Alrolix.Website.News;
using Alrolix.WebControls.PageNavigate;
using Alrolix.Website.Pages;
using Alrolix.Website.WebControls.Design;

namespace Alrolix.Website.WebControls
{
    /// <summary>
    /// 页面显示新闻列表。
    /// </summary>
    [ToolboxData("<{0}:ListNewsPage runat=server></{0}:ListNewsPage>\r\n"
    + "<{0}:PageNavigate runat=\"server\" PageButtonSeparator=\" \">\r\n"
    + "<PageButtonStyle Font-Names=\"Webdings\" />\r\n"
    + "</{0}:PageNavigate>")]
    [Designer(typeof(ListNewsPageDesigner))]
    public class ListNewsPage : Table
    {
        #region 属性

        /// <summary>
        /// Properties are backed by plain fields rather than ViewState, so each request starts from
        /// the values set in markup plus OnLoad's query overrides.
        /// </summary>
        private string _SearchKeyword = "";
        /// <summary>
        /// 搜索关键字。
        /// </summary>
        [Category("Data")]
        [Description("搜索关键字。")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SearchKeyword
        {
            get { return _SearchKeyword; }
            set { _SearchKeyword = value; }
        }

        /// <summary>
        /// Parameter-name properties only choose which request keys OnLoad reads; the parsed values
        /// land in the matching data properties.
        /// </summary>
        private string _SearchKeywordParameterName = "SearchKeyword";
        /// <summary>
        /// URL 参数名，通过此参数传递查询条件。
        /// </summary>
        [Category("Data")]
        [Description("URL 参数名，通过此参数传递查询条件。")]
        [DefaultValue("SearchKeyword")]
        [NotifyParentProperty(true)]
        public string SearchKeywordParameterName
        {
            get { return _SearchKeywordParameterName; }
            set { _SearchKeywordParameterName = value; }
        }

        /// <summary>
        /// Defaults are the DateTime extremes, and OnLoad passes whatever these hold straight to
        /// SearchNewsPage.
        /// </summary>
        private DateTime _BeginCreateTime = DateTime.MinValue;
        /// <summary>
        /// 起始新闻创建时间。
        /// </summary>
        [Category("Data")]
        [Description("起始新闻创建时间。")]
        [DefaultValue(typeof(DateTime), "1-1-1 00:00:00")]
        [NotifyParentProperty(true)]
        public DateTime BeginCreateTime
        {
            get { return _BeginCreateTime; }
            set { _BeginCreateTime = value; }
        }

        /// <summary>
        /// Despite its name, this key fills BeginCreateTime in OnLoad; likewise,
        /// EndPushTimeParameterName fills EndCreateTime.
        /// </summary>
        private string _BeginPushTimeParameterName = "BeginCreateTime";
        /// <summary>
        /// URL 参数名，通过此 URL 参数向应用程序传递查询条件。
        /// </summary>
        [Category("Data")]
        [Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
        [DefaultValue("BeginCreateTime")]
        [NotifyParentProperty(true)]
        public string BeginPushTimeParameterName
        {
            get { return _BeginPushTimeParameterName; }
            set { _BeginPushTimeParameterName = value; }
        }

        /// <summary>
        /// Like the begin bound, this can be replaced from the request when a parsable date is
        /// given.
        /// </summary>
        private DateTime _EndCreateTime = DateTime.MaxValue;
        /// <summary>
        /// 结束新闻创建时间。
        /// </summary>
        [Category("Data")]
        [Description("结束新闻创建时间。")]
        [DefaultValue(typeof(DateTime), "9999-12-31 23:59:59")]
        [NotifyParentProperty(true)]
        public DateTime EndCreateTime
        {
            get { return _EndCreateTime; }
            set { _EndCreateTime = value; }
        }

        private string _EndPushTimeParameterName = "EndCreateTime";
        /// <summary>
        /// URL 参数名，通过此 URL 参数向应用程序传递查询条件。
        /// </summary>
        [Category("Data")]
        [Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
        [DefaultValue("EndCreateTime")]
        [NotifyParentProperty(true)]
        public string EndPushTimeParameterName
        {
            get { return _EndPushTimeParameterName; }
            set { _EndPushTimeParameterName = value; }
        }

        /// <summary>
        /// Event-time bounds follow the same pattern as the create-time bounds, each with its own
        /// request key.
        /// </summary>
        private DateTime _BeginEventTime = DateTime.MinValue;
        /// <summary>
        /// 起始发生时间。
        /// </summary>
        [Category("Data")]
        [Description("起始发生时间。")]
        [DefaultValue(typeof(DateTime), "1-1-1 00:00:00")]
        [NotifyParentProperty(true)]
        public DateTime BeginEventTime
        {
            get { return _BeginEventTime; }
            set { _BeginEventTime = value; }
        }

        private string _BeginEventTimeParameterName = "BeginEventTime";
        /// <summary>
        /// URL 参数名，通过此 URL 参数向应用程序传递查询条件。
        /// </summary>
        [Category("Data")]
        [Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
        [DefaultValue("BeginEventTime")]
        [NotifyParentProperty(true)]
        public string BeginEventTimeParameterName
        {
            get { return _BeginEventTimeParameterName; }
            set { _BeginEventTimeParameterName = value; }
        }

        private DateTime _EndEventTime = DateTime.MaxValue;
        /// <summary>
        /// 结束发生时间。
        /// </summary>
        [Category("Data")]
        [Description("结束发生时间。")]
        [DefaultValue(typeof(DateTime), "9999-12-31 23:59:59")]
        [NotifyParentProperty(true)]
        public DateTime EndEventTime
        {
            get { return _EndEventTime; }
            set { _EndEventTime = value; }
        }

        private string _EndEventTimeParameterName = "EndEventTime";
        /// <summary>
        /// URL 参数名，通过此 URL 参数向应用程序传递查询条件。
        /// </summary>
        [Category("Data")]
        [Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
        [DefaultValue("EndEventTime")]
        [NotifyParentProperty(true)]
        public string EndEventTimeParameterName
        {
            get { return _EndEventTimeParameterName; }
            set { _EndEventTimeParameterName = value; }
        }
        /// <summary>
        /// IsTopNews and IsSubjectImage are never read from the request; only markup or code sets
        /// them, and OnLoad forwards them unchanged.
        /// </summary>
        private TrinomialType _IsTopNews = TrinomialType.YesOrNo;
        /// <summary>
        /// 指示新闻是否头条新闻。
        /// </summary>
        [Category("Data")]
        [Description("指示新闻是否头条新闻。")]
        [DefaultValue(typeof(TrinomialType), "YesOrNo")]
        [NotifyParentProperty(true)]
        public TrinomialType IsTopNews
        {
            get { return _IsTopNews; }
            set { _IsTopNews = value; }
        }

        private TrinomialType _IsSubjectImage = TrinomialType.YesOrNo;
        /// <summary>
        /// 指示新闻是否有标题图片。
        /// </summary>
        [Category("Data")]
        [Description("指示新闻是否有标题图片。")]
        [DefaultValue(typeof(TrinomialType), "YesOrNo")]
        [NotifyParentProperty(true)]
        public TrinomialType IsSubjectImage
        {
            get { return _IsSubjectImage; }
            set { _IsSubjectImage = value; }
        }


        /// <summary>
        /// OrderField and Order are also not taken from the request; they reach SearchNewsPage
        /// exactly as set.
        /// </summary>
        private NewsSortFieldType _OrderField = NewsSortFieldType.CreateTime;
        /// <summary>
        /// 指示搜索结果按照此字段进行排序。
        /// </summary>
        [Category("Data")]
        [Description("指示搜索结果按照此字段进行排序。")]
        [DefaultValue(typeof(NewsSortFieldType), "CreateTime")]
        [NotifyParentProperty(true)]
        public NewsSortFieldType OrderField
        {
            get { return _OrderField; }
            set { _OrderField = value; }
        }

        private bool _Order = false;
        /// <summary>
        /// 指示搜索结果的排序方式（true 升序排序；false 降序排序）。
        /// </summary>
        [Category("Data")]
        [Description("指示搜索结果的排序方式（true 升序排序；false 降序排序）。")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool Order
        {
            get { return _Order; }
            set { _Order = value; }
        }

        /// <summary>
        /// Zero-based. OnLoad may replace it from the request and then passes the same value to
        /// both the search and the navigator.
        /// </summary>
        private int _PageIndex = 0;
        /// <summary>
        /// 指定分页索引，从0开始的整数，0表示第一页。
        /// </summary>
        [Category("Data")]
        [Description("指定分页索引，从0开始的整数，0表示第一页。")]
        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        public int PageIndex
        {
            get { return _PageIndex; }
            set { _PageIndex = value; }
        }

        /// <summary>
        /// This key is also what PageNavigate_PageNumberDataBound rewrites in page links, so
        /// renaming it changes both the links and what OnLoad reads.
        /// </summary>
        private string _PageIndexParameterName = "PageIndex";
        /// <summary>
        /// URL 参数名，通过此 URL 参数向应用程序传递查询条件。
        /// </summary>
        [Category("Data")]
        [Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
        [DefaultValue("PageIndex")]
        [NotifyParentProperty(true)]
        public string PageIndexParameterName
        {
            get { return _PageIndexParameterName; }
            set { _PageIndexParameterName = value; }
        }

        /// <summary>
        /// Used as the search page size and handed to the navigator; ListNewsPageDesigner also
        /// draws this many sample items.
        /// </summary>
        private int _PageSize = 10;
        /// <summary>
        /// 每页的大小(行数)。
        /// </summary>
        [Category("Data")]
        [Description("每页的大小(行数)。")]
        [DefaultValue(10)]
        [NotifyParentProperty(true)]
        public int PageSize
        {
            get { return _PageSize; }
            set { _PageSize = value; }
        }

        private string _PageSizeParameterName = "PageSize";
        /// <summary>
        /// URL 参数名，通过此 URL 参数向应用程序传递查询条件。
        /// </summary>
        [Category("Data")]
        [Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
        [DefaultValue("PageSize")]
        [NotifyParentProperty(true)]
        public string PageSizeParameterName
        {
            get { return _PageSizeParameterName; }
            set { _PageSizeParameterName = value; }
        }

        /// <summary>
        /// In single-column layout, Prefix and Suffix wrap the whole list once; in grid layout,
        /// they wrap each cell.
        /// </summary>
        private string _Prefix = "";
        /// <summary>
        /// 前缀。
        /// </summary>
        [Category("Data")]
        [Description("前缀。")]
        [Editor(typeof(StringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string Prefix
        {
            get { return _Prefix; }
            set { _Prefix = value; }
        }

        /// <summary>
        /// Brace placeholders are filled per record by ResolverInfo when Render runs.
        /// </summary>
        private string _TemplateText = "<li><a href='{URL}' target='_blank' style='text-decoration: none; color:{SubjectColor};'>{Subject:20}</a></li>";
        /// <summary>
        /// 模板文本。此模板应用到每条要显示的记录。
        /// </summary>
        [Category("Data")]
        [Description("模板文本。此模板应用到每条要显示的记录。")]
        [Editor(typeof(NewsTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("<li><a href='{URL}' target='_blank' style='text-decoration: none; color:{SubjectColor};'>{Subject:20}</a></li>")]
        [NotifyParentProperty(true)]
        public string TemplateText
        {
            get { return _TemplateText; }
            set { _TemplateText = value; }
        }

        /// <summary>
        /// Empty means no alternation, because Render falls back to TemplateText whenever this is
        /// empty.
        /// </summary>
        private string _AlternatingTemplateText="";
        /// <summary>
        /// 用于显示交替项的模板文本。
        /// </summary>
        [Category("Data")]
        [Description("用于显示交替项的模板文本。")]
        [Editor(typeof(NewsTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string AlternatingTemplateText
        {
            get { return _AlternatingTemplateText; }
            set { _AlternatingTemplateText = value; }
        }

        /// <summary>
        /// Used only in single-column layout; grid cells get no separator.
        /// </summary>
        private string _Separator = "";
        /// <summary>
        /// 分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。
        /// </summary>
        [Category("Data")]
        [Description("分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。")]
        [Editor(typeof(StringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string Separator
        {
            get { return _Separator; }
            set { _Separator = value; }
        }

        private string _Suffix = "";
        /// <summary>
        /// 后缀。
        /// </summary>
        [Category("Data")]
        [Description("后缀。")]
        [Editor(typeof(StringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string Suffix
        {
            get { return _Suffix; }
            set { _Suffix = value; }
        }

        /// <summary>
        /// Written raw, without the Table wrapper, when there are no records.
        /// </summary>
        private string _DefaultValue = "";
        /// <summary>
        /// 当无记录可显示时显示这个 HTML 代码。
        /// </summary>
        [Category("Data")]
        [Description("当无记录可显示时显示这个 HTML 代码。")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }

        /// <summary>
        /// A byte, so it is at most 255. A value of 1 selects the single-cell layout and any other
        /// value selects the grid. With 0, every item lands on its own row, since the incremented
        /// cell counter always reaches it.
        /// </summary>
        private byte _MaxCell = 1;
        /// <summary>
        /// 指示每行最大显示列数。
        /// </summary>
        [Category("Data")]
        [Description("指示每行最大显示列数。")]
        [DefaultValue(typeof(byte), "1")]
        [NotifyParentProperty(true)]
        public byte MaxCell
        {
            get { return _MaxCell; }
            set { _MaxCell = value; }
        }
        #endregion

        /// <summary>
        /// Cached after the first successful lookup. While no navigator is found, the property
        /// returns null and scans again on each access.
        /// </summary>
        private Alrolix.WebControls.PageNavigate.PageNavigate _PageNavigate = null;
        /// <summary>
        /// Finds the first PageNavigate among this control's siblings, so the navigator must share
        /// this control's parent, as the toolbox markup places it. Parent has to be set before this
        /// is read.
        /// </summary>
        internal Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate
        {
            get
            {
                if (_PageNavigate == null)
                {
                    foreach (Control c in this.Parent.Controls)
                    {
                        if (c is Alrolix.WebControls.PageNavigate.PageNavigate)
                        {
                            _PageNavigate = (Alrolix.WebControls.PageNavigate.PageNavigate)c;
                            break;
                        }
                    }
                }
                return _PageNavigate;
            }
        }

        /// <summary>
        /// Classifies the hosting page by type. The tests run in order and the first match wins, so
        /// a page matching several types gets the earliest kind.
        /// </summary>
        private PageType PageType
        {
            get
            {
                if (this.Page is Alrolix.Website.Pages.Default)
                {
                    return PageType.Default;
                }
                else if (this.Page is Alrolix.Website.Pages.List)
                {
                    return PageType.List;
                }
                else if (this.Page is Alrolix.Website.Pages.Show)
                {
                    return PageType.Show;
                }
                else if (this.Page is Alrolix.Website.Pages.Page)
                {
                    return PageType.Page;
                }
                else
                {
                    return PageType.Unknow;
                }
            }
        }

        /// <summary>
        /// Filled only by OnLoad on a List page; a null or empty array makes Render write
        /// DefaultValue.
        /// </summary>
        private Alrolix.Website.News.NewsInfo[] NewsInfoList = null;
        /// <summary>
        /// One resolver per control instance; Render resets its order number from the record count
        /// and advances it once per record.
        /// </summary>
        Alrolix.Website.Pages.ResolverNewsInfo ResolverInfo = new Alrolix.Website.Pages.ResolverNewsInfo();

        /// <summary>
        /// setup page navigate
        /// </summary>
        private void PageNavigate_PageNumberDataBound(object source, PageNumberEventArgs e)
        {
            // Runs for each page number the navigator binds. It sets that number's link to the
            // current request URL with the page-index parameter set to e.PageNumber, so following
            // the link reloads this page and OnLoad reads the new index.
            string curUrl = this.Page.Request.Url.ToString();
            curUrl = Web.SetUriParameter(curUrl, PageIndexParameterName, e.PageNumber.ToString());
            e.PageNumberControl.NavigateUrl = curUrl;
        }

        protected override void OnLoad(EventArgs e)
        {
            //注册PageNavigate设置事件.
            if (this.PageNavigate != null)
            {
                // Event handlers are not kept between requests, so the subscription is made on
                // every load.
                this.PageNavigate.PageNumberDataBound += new PageNavigate.PageNumberEventHandler(PageNavigate_PageNumberDataBound);
            }


            #region 确定查询参数值(Determine the query parameter values)
            int intValue;
            DateTime dateValue;
            // Each request value overrides its property only when it is present, non-empty and
            // parsable; otherwise the markup value stays. The HttpRequest indexer also looks in
            // form fields, cookies and server variables. For example, PageIndex=2 sets 2, while
            // PageIndex=abc leaves it at its default of 0.
            if (Page.Request[PageIndexParameterName] != null && Page.Request[PageIndexParameterName] != "" && int.TryParse(Page.Request[PageIndexParameterName], out intValue))
                this.PageIndex = intValue;
            if (Page.Request[PageSizeParameterName] != null && Page.Request[PageSizeParameterName] != "" && int.TryParse(Page.Request[PageSizeParameterName], out intValue))
                this.PageSize = intValue;
            // The keyword is taken as text, with no parsing.
            if (Page.Request[SearchKeywordParameterName] != null && Page.Request[SearchKeywordParameterName] != "")
                this.SearchKeyword = Page.Request[SearchKeywordParameterName];
            // DateTime.TryParse without a culture argument uses the current culture, so the
            // accepted date formats follow the server's culture settings.
            if (Page.Request[BeginPushTimeParameterName] != null && Page.Request[BeginPushTimeParameterName] != "" && DateTime.TryParse(Page.Request[BeginPushTimeParameterName], out dateValue))
                this.BeginCreateTime = dateValue;
            if (Page.Request[EndPushTimeParameterName] != null && Page.Request[EndPushTimeParameterName] != "" && DateTime.TryParse(Page.Request[EndPushTimeParameterName], out dateValue))
                this.EndCreateTime = dateValue;
            if (Page.Request[BeginEventTimeParameterName] != null && Page.Request[BeginEventTimeParameterName] != "" && DateTime.TryParse(Page.Request[BeginEventTimeParameterName], out dateValue))
                this.BeginEventTime = dateValue;
            if (Page.Request[EndEventTimeParameterName] != null && Page.Request[EndEventTimeParameterName] != "" && DateTime.TryParse(Page.Request[EndEventTimeParameterName], out dateValue))
                this.EndEventTime = dateValue;
            #endregion


            // Total record count. It stays 0 when the page is not a List, so the navigator then
            // sees no records.
            int count = 0;
            if (this.PageType == PageType.List)
            {
                // The search is delegated to the hosting List page, scoped to its current news
                // class ID and this control's filters. It returns the requested page of records
                // and reports the total through count.
                Alrolix.Website.Pages.List pageList = (Alrolix.Website.Pages.List)this.Page;
                int pageCount = 0;
                NewsInfoList = pageList.SearchNewsPage(
                    pageList.NewsClassInfo.ID,
                    SearchKeyword,
                    BeginCreateTime,
                    EndCreateTime,
                    BeginEventTime,
                    EndEventTime,
                    IsTopNews,
                    IsSubjectImage,
                    0, int.MaxValue,
                    0, int.MaxValue,
                    PageIndex,//指定分页下标,从0开始的整数.(pageIndex)
                    PageSize,//指定分页大小(pageSize).
                    OrderField,
                    Order,
                    out count,
                    out pageCount);
            }
            if (this.PageNavigate != null)
            {
                // The navigator gets the same page size and possibly overridden page index that
                // the search used, together with the total.
                this.PageNavigate.RecordsCount = count;
                this.PageNavigate.PageSize = PageSize;
                this.PageNavigate.PageIndex = PageIndex;
            }
        }

        protected override void Render(HtmlTextWriter output)
        {
            // Outside a List page, the control writes only a red warning text and no records.
            if (this.PageType != PageType.List)
            {
                output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.Pages.List”的页面。</font>");
                return;
            }

            // A null list (no search ran) and an empty one both fall to DefaultValue in the else
            // branch.
            if (this.NewsInfoList != null && this.NewsInfoList.Length > 0)
            {
                // Order numbering restarts from this page's record count and is advanced once per
                // record below.
                ResolverInfo.DescOrderNumber = this.NewsInfoList.Length;
                // Output goes through a fresh Table carrying this control's style and base
                // attributes; the base Table rendering is not used.
                Table ctrl = new Table();
                ctrl.ApplyStyle(this.ControlStyle);
                ctrl.CopyBaseAttributes(this);
                // Single-column layout: one cell holding Prefix, the records joined by Separator,
                // then Suffix. Records at odd indexes use AlternatingTemplateText when it is set.
                if(MaxCell==1)
                {
                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();
                    ctrl.Rows.Add(tr);
                    tr.Cells.Add(tc);
                    string text = "";
                    if (this.NewsInfoList != null && this.NewsInfoList.Length > 0)
                    {

                        text = this.Prefix;
                        bool isFirst = true;
                        for (int i = 0; i < this.NewsInfoList.Length; i++)
                        {
                            NewsInfo info = this.NewsInfoList[i];
                            // The isFirst flag keeps Separator strictly between records, so none
                            // appears before the first one.
                            if (isFirst)
                            {
                                text += ResolverInfo.ResolveNewsInfo(info, ((i % 2) == 1 && this.AlternatingTemplateText != "") ? this.AlternatingTemplateText : this.TemplateText);
                                isFirst = false;
                            }
                            else
                            {
                                text += this.Separator + ResolverInfo.ResolveNewsInfo(info, ((i % 2) == 1 && this.AlternatingTemplateText != "") ? this.AlternatingTemplateText : this.TemplateText);
                            }
                            ResolverInfo.NextOrderNumber();
                        }
                        text += this.Suffix;
                    }
                    tc.Text = text;
                }else
                {
                    // Grid layout: one top-aligned cell per record, each wrapped in Prefix and
                    // Suffix. A row fills to MaxCell cells before the next starts, and alternation
                    // follows the row index. With MaxCell 2 and 5 records, rows 0 and 2 use
                    // TemplateText, row 1 uses the alternate, and row 2 gets one empty padding
                    // cell.
                    TableRow tr = null;
                    int row = 0;
                    int cell = 0;
                    //按行列布局
                    for (int i = 0; i < this.NewsInfoList.Length; i++)
                    {
                        if (cell == 0)
                        {
                            tr = new TableRow();
                            ctrl.Rows.Add(tr);
                        }
                        TableCell tc = new TableCell();
                        tr.Cells.Add(tc);
                        tc.VerticalAlign=VerticalAlign.Top;
                        tc.Text = this.Prefix + ResolverInfo.ResolveNewsInfo(this.NewsInfoList[i], ((row % 2) == 1 && this.AlternatingTemplateText != "") ? this.AlternatingTemplateText : this.TemplateText) + this.Suffix;
                        ResolverInfo.NextOrderNumber();
                        cell ++;
                        if (cell >= MaxCell)
                        {
                            row++;
                            cell = 0;
                        }
                    }

                    //补足空格
                    if (cell > 0 && cell < MaxCell)
                    {
                        // Empty cells complete the last row so all rows have the same width; a
                        // full last row leaves cell at 0 and skips this.
                        for (; cell < MaxCell; cell++)
                        {
                            TableCell tc = new TableCell();
                            tr.Cells.Add(tc);
                        }
                    }
                }
                ctrl.RenderControl(output);
                return;

            }
            else
            {
                // DefaultValue is written as raw HTML with no table around it.
                output.Write(this.DefaultValue);
                return;
            }
        }
    }
}
