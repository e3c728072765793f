/*
 * Lists the news reviews for one page of results and renders them through text templates. OnLoad
 * finds a sibling PageNavigate and hooks its page-number event. It then overrides the paging,
 * keyword and time filters from request values named by the *ParameterName properties. Next it
 * asks the hosting page for the current page of reviews: by news class on a List page, or by news
 * item on a Show page. The fetched array waits in NewsReviewInfoList until Render resolves each
 * record through ResolverNewsReviewInfo into a Table, either all in one cell or MaxCell records
 * per row. On any other page type nothing is fetched, and Render writes an error message instead.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using Alrolix.Website.WebControls.Design;
using Alrolix.WebControls.PageNavigate;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	///顶层文章评论列表。调用时需要在同一父控件中放置控件 PageNavigate。
	///</summary>
	[Designer(typeof(ListReviewPageDesigner)), ToolboxData(@"<{0}:ListReviewPage runat=server></{0}:ListReviewPage>
<{0}:PageNavigate runat=""server"" PageButtonSeparator="" "">
<PageButtonStyle Font-Names=""Webdings"" />
</{0}:PageNavigate>")]
	public class ListReviewPage : System.Web.UI.WebControls.Table
	{

		/// <summary>
		/// 省略查询条件。
		/// </summary>
		string _SearchKeyword  = "";

		/// <summary>
		/// 省略查询条件传递参数名。
		/// </summary>
		string _SearchKeywordParameterName = "SearchKeyword";

		/// <summary>
		/// 指示发表时间起始点。
		/// </summary>
		DateTime _BeginTime = DateTime.MinValue;

		/// <summary>
		/// 指示发表时间起始点查询条件传递参数名。
		/// </summary>
		string _BeginTimeParameterName = "BeginTime";

		/// <summary>
		/// 指示发表时间结束点。
		/// </summary>
		DateTime _EndTime = DateTime.MaxValue;

		/// <summary>
		/// 指示发表时间结束点查询条件传递参数名。
		/// </summary>
		string _EndTimeParameterName = "EndTime";

		/// <summary>
		/// 指示搜索结果按照此字段进行排序。
		/// </summary>
		Alrolix.Website.News.NewsReviewSortFieldType _OrderField = Alrolix.Website.News.NewsReviewSortFieldType.CreateTime;

		/// <summary>
		/// 指示搜索结果的排序方式（true 升序排序；false 降序排序）。
		/// </summary>
		bool _Order = false;

		/// <summary>
		/// 指定分页索引，从0开始的整数，0表示第一页。
		/// </summary>
		int _PageIndex = 0;

		/// <summary>
		/// 指定分页索引查询条件传递参数名。
		/// </summary>
		string _PageIndexParameterName = "PageIndex";

		/// <summary>
		/// 指定每页的记录数。
		/// </summary>
		int _PageSize = 10;

		/// <summary>
		/// 指定每页的记录数查询条件传递参数名。
		/// </summary>
		string _PageSizeParameterName = "PageSize";

		/// <summary>
		/// 前缀。
		/// </summary>
		string _Prefix = "";

		/// <summary>
		///模板文本。此模板应用到每条要显示的记录。
		/// </summary>
		string _TemplateText = "<TABLE cellSpacing=0 cellPadding=0 width=100% border=0>\r\n" +
									"<TR height=30 style='color: gray; background-color: #f5f5f5;'>\r\n" +
										"<TD noWrap width=20></TD>\r\n" +
										"<TD noWrap width='100%'>昵称：{Creator}</TD>\r\n" +
										"<TD noWrap>时间：{CreateTime:yyyy年MM月dd日HH时mm分ss秒}</TD>\r\n" +
										"<TD noWrap align=right width=50>IP：</TD>\r\n" +
										"<TD noWrap>{CreatorIP:*}</TD>\r\n" +
										"<TD noWrap width=20></TD>\r\n" +
									"</TR>\r\n" +
									"<TR>\r\n" +
										"<TD colSpan=7 style='border-bottom: gray 1px dashed;'>{Body}<br><br></TD>\r\n" +
									"</TR>\r\n" +
									"</TABLE>";

		/// <summary>
		///用于显示交替项的模板文本。
		///<para>当要显示的多个记录时，如果此模板不为空则按每两条的条形码混合应用此模板与TemplateText模板对记录进行输出。</para>
		/// </summary>
		string _AlternatingTemplateText = "";

		/// <summary>
		///分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。
		/// </summary>
		string _Separator = "";

		/// <summary>
		/// 后缀。
		/// </summary>
		string _Suffix = "";

		/// <summary>
		/// 当无记录可显示时显示这个 HTML 代码。
		/// </summary>
		/// <remarks>
		/// <para>当无记录可显示时使用此HTML显示代替列表。若本属性为空字符串则什么也不显示。</para>
		/// <para>注意：由于本控件继承自Table，所以若具备父表格相同的属性，如：Border=1 则当无记录输出DefaultValue内容时不会输出包围这些此内容的表格行和表格包围。</para>
		/// </remarks>
		string _DefaultValue = "";

		/// <summary>
		/// 指示每行最大显示列数。
		/// </summary>
		byte _MaxCell = 1;

		/// <summary>
		/// 使用此翻页控件。
		/// </summary>
		Alrolix.WebControls.PageNavigate.PageNavigate _PageNavigate = null;

		/// <summary>
		/// Filled by OnLoad on List and Show pages and consumed by Render. A null or empty array
		/// makes Render write DefaultValue instead of a table.
		/// </summary>
		Alrolix.Website.News.NewsReviewInfo[] NewsReviewInfoList = null;

		/// <summary>
		/// One resolver serves the whole control instance. Render reseeds its DescOrderNumber with
		/// the record count before resolving, and NextOrderNumber advances it once per record.
		/// </summary>
		Alrolix.Website.Pages.ResolverNewsReviewInfo ResolverInfo = new Alrolix.Website.Pages.ResolverNewsReviewInfo();

		public ListReviewPage()
		{
		}

		/// <summary>
		/// 搜索关键字。
		/// </summary>
		[Description("搜索关键字。"), NotifyParentProperty(true), Category("Data"), DefaultValue("")]
		private string SearchKeyword
		{
			// OnLoad overwrites this when the request carries a non-empty value under
			// SearchKeywordParameterName. Only the List search receives it; the Show search is
			// always given an empty keyword.
			get
			{
				return this._SearchKeyword;
			}
			set
			{
				this._SearchKeyword = value;
			}
		}

		/// <summary>
		/// 指示本类库提供的 SearchKeyword 属性要接收传递的参数名称。
		/// </summary>
		[DefaultValue("SearchKeyword"), NotifyParentProperty(true), Category("Data"), Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
		private string SearchKeywordParameterName
		{
			get
			{
				return this._SearchKeywordParameterName;
			}
			set
			{
				this._SearchKeywordParameterName = value;
			}
		}

		/// <summary>
		/// 起始发布时间。
		/// </summary>
		[DefaultValue(typeof(DateTime), "1-1-1 00:00:00"), NotifyParentProperty(true), Category("Data"), Description("起始发布时间。")]
		public DateTime BeginTime
		{
			// OnLoad replaces this only when DateTime.TryParse accepts the request value, which it
			// parses with the current culture. An unparsable or missing value keeps the time
			// already set.
			get
			{
				return this._BeginTime;
			}
			set
			{
				this._BeginTime = value;
			}
		}

		/// <summary>
		/// 指示本类库提供的 BeginTime 属性要接收传递的参数名称。
		/// </summary>
		[DefaultValue("BeginTime"), NotifyParentProperty(true), Category("Data"), Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
		public string BeginTimeParameterName
		{
			// As with the other *ParameterName properties, an empty string makes OnLoad skip this
			// request value and keep the configured BeginTime.
			get
			{
				return this._BeginTimeParameterName;
			}
			set
			{
				this._BeginTimeParameterName = value;
			}
		}

		/// <summary>
		/// 结束发布时间。
		/// </summary>
		[DefaultValue(typeof(DateTime), "9999-12-31 23:59:59"), NotifyParentProperty(true), Category("Data"), Description("结束发布时间。")]
		public DateTime EndTime
		{
			// Overridden from the request the same way as BeginTime, and passed with it to both
			// the List and Show searches.
			get
			{
				return this._EndTime;
			}
			set
			{
				this._EndTime = value;
			}
		}

		/// <summary>
		/// 指示本类库提供的 EndTime 属性要接收传递的参数名称。
		/// </summary>
		[DefaultValue("EndTime"), NotifyParentProperty(true), Category("Data"), Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
		public string EndTimeParameterName
		{
			get
			{
				return this._EndTimeParameterName;
			}
			set
			{
				this._EndTimeParameterName = value;
			}
		}

		/// <summary>
		/// 指示搜索结果按照此字段进行排序。
		/// </summary>
		[DefaultValue(typeof(Alrolix.Website.News.NewsReviewSortFieldType), "CreateTime"),NotifyParentProperty(true),Category("Data"),Description("指示搜索结果按照此字段进行排序。")]
		public Alrolix.Website.News.NewsReviewSortFieldType OrderField
		{
			// Passed unchanged, together with Order, to the search on both List and Show pages.
			get
			{
				return this._OrderField;
			}
			set
			{
				this._OrderField = value;
			}
		}

		/// <summary>
		/// 指示搜索结果的排序方式（true 升序排序；false 降序排序）。
		/// </summary>
		[DefaultValue(false),NotifyParentProperty(true),Category("Data"),Description("指示搜索结果的排序方式（true 升序排序；false 降序排序）。")]
		public bool Order
		{
			get
			{
				return this._Order;
			}
			set
			{
				this._Order = value;
			}
		}

		/// <summary>
		/// 指定分页索引，从0开始的整数，0表示第一页。
		/// </summary>
		[DefaultValue(0), NotifyParentProperty(true), Category("Data"), Description("指定分页索引，从0开始的整数，0表示第一页。")]
		public int PageIndex
		{
			// Zero-based. After OnLoad may replace it from the request, the same value goes to the
			// search and to PageNavigate, so the listed records and the highlighted page agree.
			get
			{
				return this._PageIndex;
			}
			set
			{
				this._PageIndex = value;
			}
		}

		/// <summary>
		/// 指示本类库提供的 PageIndex 属性要接收传递的参数名称。
		/// </summary>
		[DefaultValue("PageIndex"), NotifyParentProperty(true), Category("Data"), Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
		public string PageIndexParameterName
		{
			get
			{
				return this._PageIndexParameterName;
			}
			set
			{
				this._PageIndexParameterName = value;
			}
		}

		/// <summary>
		/// 指定每页的记录数。
		/// </summary>
		[DefaultValue(10), NotifyParentProperty(true), Category("Data"), Description("每页的大小(行数)。")]
		public int PageSize
		{
			// OnLoad accepts any request value that int.TryParse accepts. The result feeds both
			// the search and PageNavigate.PageSize.
			get
			{
				return this._PageSize;
			}
			set
			{
				this._PageSize = value;
			}
		}

		/// <summary>
		/// 指示本类库提供的 PageSize 属性要接收传递的参数名称。
		/// </summary>
		[DefaultValue("PageSize"), NotifyParentProperty(true), Category("Data"), Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。")]
		public string PageSizeParameterName
		{
			get
			{
				return this._PageSizeParameterName;
			}
			set
			{
				this._PageSizeParameterName = value;
			}
		}

		/// <summary>
		/// 前缀。
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true), Category("Data"), Editor(typeof(Alrolix.Website.WebControls.Design.StringEditor), typeof(System.Drawing.Design.UITypeEditor)), Description("前缀。")]
		public string Prefix
		{
			// In the single-cell layout the prefix is written once before all records. In the
			// multi-cell layout it is written around every record.
			get
			{
				return this._Prefix;
			}
			set
			{
				this._Prefix = value;
			}
		}

		/// <summary>
		/// 模板文本。此模板应用到每条要显示的记录。
		/// </summary>
		[DefaultValue(@"<TABLE cellSpacing=0 cellPadding=0 width=100% border=0>
<TR height=30 style='color: gray; background-color: #f5f5f5;'>
<TD noWrap width=20></TD>
<TD noWrap width='100%'>昵称：{Creator}</TD>
<TD noWrap>时间：{CreateTime:yyyy年MM月dd日HH时mm分ss秒}</TD>
<TD noWrap align=right width=50>IP：</TD>
<TD noWrap>{CreatorIP:*}</TD>
<TD noWrap width=20></TD>
</TR>
<TR>
<TD colSpan=7 style='border-bottom: gray 1px dashed;'>{Body}<br><br></TD>
</TR>
</TABLE>"), NotifyParentProperty(true), Category("Data"), Editor(typeof(Alrolix.Website.WebControls.Design.NewsReviewTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor)), Description("模板文本。此模板应用到每条要显示的记录。")]
		public string TemplateText
		{
			// The field initializer and the DefaultValue attribute both hold this default
			// template. The designer compares the property with the attribute value to decide
			// whether it counts as changed, so the two must be kept in step.
			get
			{
				return this._TemplateText;
			}
			set
			{
				this._TemplateText = value;
			}
		}

		/// <summary>
		/// 用于显示交替项的模板文本。
		/// </summary>
		[Description("用于显示交替项的模板文本。"), NotifyParentProperty(true), Category("Data"), Editor(typeof(Alrolix.Website.WebControls.Design.NewsReviewTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
		public string AlternatingTemplateText
		{
			// When empty, every record uses TemplateText. Otherwise odd record indexes use it in
			// the single-cell layout, and odd rows use it in the multi-cell layout.
			get
			{
				return this._AlternatingTemplateText;
			}
			set
			{
				this._AlternatingTemplateText = value;
			}
		}

		/// <summary>
		/// 分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true), Category("Data"), Editor(typeof(Alrolix.Website.WebControls.Design.StringEditor), typeof(System.Drawing.Design.UITypeEditor)), Description("分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。")]
		public string Separator
		{
			// Used only in the single-cell layout, between neighbouring records; the multi-cell
			// layout never writes it.
			get
			{
				return this._Separator;
			}
			set
			{
				this._Separator = value;
			}
		}

		/// <summary>
		/// 后缀。
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true), Category("Data"), Editor(typeof(Alrolix.Website.WebControls.Design.StringEditor), typeof(System.Drawing.Design.UITypeEditor)), Description("后缀。")]
		public string Suffix
		{
			get
			{
				return this._Suffix;
			}
			set
			{
				this._Suffix = value;
			}
		}

		/// <summary>
		/// 当无记录可显示时显示这个 HTML 代码。
		/// </summary>
		[Description("当无记录可显示时显示这个 HTML 代码。"), NotifyParentProperty(true), Category("Data"), DefaultValue("")]
		public string DefaultValue
		{
			// Written raw in place of the table when there are no records, so none of this
			// control's table attributes or rows surround it.
			get
			{
				return this._DefaultValue;
			}
			set
			{
				this._DefaultValue = value;
			}
		}

		/// <summary>
		/// 指示每行最大显示列数。
		/// </summary>
		[DefaultValue(typeof(byte), "1"), NotifyParentProperty(true), Category("Data"), Description("指示每行最大显示列数。")]
		public byte MaxCell
		{
			// 1 selects the single-cell layout; any other byte value selects the multi-cell
			// layout. A value of 0 ends up as one record per row, because cellColumn reaches 1,
			// which is at least 0, after each cell.
			get
			{
				return this._MaxCell;
			}
			set
			{
				this._MaxCell = value;
			}
		}

		/// <summary>
		/// 使用此翻页控件。
		/// </summary>
		internal Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate
		{
			get
			{
				// The search reads this.Parent.Controls, so the control must sit inside a parent.
				// The first PageNavigate among the siblings is cached and reused. If none exists
				// the field stays null, and the search runs again on each read.
				if(this._PageNavigate == null)
				{
					foreach(System.Web.UI.Control con in this.Parent.Controls)
					{
						if(con is Alrolix.WebControls.PageNavigate.PageNavigate)
						{
							this._PageNavigate = (Alrolix.WebControls.PageNavigate.PageNavigate)con;
							break;
						}
					}
				}
				return this._PageNavigate;
			}
		}

        private Alrolix.Website.WebControls.PageType PageType
        {
            // Checks run in order and the first match wins, so a page type that derives from more
            // than one listed class maps to the earliest. Unknow is returned for anything else.
            get
            {
                //返回运行时解析的页面类型。
                if ((base.Page is Alrolix.Website.Pages.Default))
                    return Alrolix.Website.WebControls.PageType.Default;
                else if ((base.Page is Alrolix.Website.Pages.List))
                    return Alrolix.Website.WebControls.PageType.List;
                else if ((base.Page is Alrolix.Website.Pages.Show))
                    return Alrolix.Website.WebControls.PageType.Show;
                else if ((base.Page is Alrolix.Website.Pages.Page))
                    return Alrolix.Website.WebControls.PageType.Page;
                return Alrolix.Website.WebControls.PageType.Unknow;
            }
        }

        /// <summary>
        /// Called for each page-number link PageNavigate binds. It sets the page-index parameter in
        /// the current request URL to that link's page number, so following a link reloads this
        /// page with OnLoad reading the new index.
        /// </summary>
        private void PageNavigate_PageNumberDataBound(object source, PageNumberEventArgs e)
		{
			string pageIndexName = this.PageIndexParameterName;
			string url = this.Page.Request.Url.ToString();
			url = Alrolix.Web.SetUriParameter(url, pageIndexName, e.PageNumber.ToString());
			e.PageNumberControl.NavigateUrl = url;
		}

        /// <summary>
        /// 加载时，从请求参数中获取查询条件并读取评论记录。
        /// </summary>
		protected override void OnLoad(EventArgs e)
		{
			//PageNavigate事件关联。
			if(this.PageNavigate != null)
				this.PageNavigate.PageNumberDataBound += new Alrolix.WebControls.PageNavigate.PageNavigate.PageNumberEventHandler(this.PageNavigate_PageNumberDataBound);

			//处理查询参数。
			int intValue;
			DateTime dateValue;
			// Each parameter is applied only when its name is non-empty, the request value is
			// present and non-empty, and, for numbers and dates, TryParse succeeds. For example,
			// ?PageIndex=2&PageSize=abc sets PageIndex to 2 and leaves PageSize at its current
			// value.
			if(this.PageIndexParameterName != "" && Page.Request[this.PageIndexParameterName] != null && Page.Request[this.PageIndexParameterName] != "" && int.TryParse(this.Page.Request[this.PageIndexParameterName], out intValue))
				this.PageIndex = intValue;
			if(this.PageSizeParameterName != "" && Page.Request[this.PageSizeParameterName] != null && Page.Request[this.PageSizeParameterName] != "" && int.TryParse(this.Page.Request[this.PageSizeParameterName], out intValue))
				this.PageSize = intValue;
			if(this.SearchKeywordParameterName != ""&& Page.Request[this.SearchKeywordParameterName] != null && Page.Request[this.SearchKeywordParameterName] != "")
				this.SearchKeyword = this.Page.Request[this.SearchKeywordParameterName];
			if(this.BeginTimeParameterName != ""&& Page.Request[this.BeginTimeParameterName] != null && Page.Request[this.BeginTimeParameterName] != "" && DateTime.TryParse(this.Page.Request[this.BeginTimeParameterName], out dateValue))
				this.BeginTime = dateValue;
			if(this.EndTimeParameterName != ""&& Page.Request[this.EndTimeParameterName] != null && Page.Request[this.EndTimeParameterName] != "" && DateTime.TryParse(this.Page.Request[this.EndTimeParameterName], out dateValue))
				this.EndTime = dateValue;

			//读取记录
			int recordCount = 0;
			int pageCount;
            // Only List and Show pages fetch records. On other page types NewsReviewInfoList stays
            // null and recordCount stays 0.
            switch(this.PageType)
            {
                case Alrolix.Website.WebControls.PageType.List:

                    Alrolix.Website.Pages.List listPage = (Alrolix.Website.Pages.List)Page;
                    // Reviews are searched within the news class of the hosting List page, using
                    // the keyword and every filter above.
                    this.NewsReviewInfoList = listPage.SearchReviewPage(listPage.NewsClassInfo.ID, this.SearchKeyword, this.BeginTime, this.EndTime
                        , this.PageIndex, this.PageSize, this.OrderField, this.Order, out recordCount, out pageCount);
                    break;
                case Alrolix.Website.WebControls.PageType.Show:

                    Alrolix.Website.Pages.Show showPage = (Alrolix.Website.Pages.Show)Page;
                    // Reviews are searched for the single news item of the hosting Show page; the
                    // keyword filter is not applied here.
                    this.NewsReviewInfoList = showPage.SearchReviewPageByNewsID(showPage.NewsInfo.ID, "", this.BeginTime, this.EndTime
                        , this.PageIndex, this.PageSize, this.OrderField, this.Order, out recordCount, out pageCount);
                    break;
            }
			//PageIndex参数绑定。
			if(this.PageNavigate != null)
			{
				// Pushes the total record count and the paging settings used by the search, so
				// PageNavigate can work out its page links.
				this.PageNavigate.RecordsCount = recordCount;
				this.PageNavigate.PageSize = this.PageSize;
				this.PageNavigate.PageIndex = this.PageIndex;
			}
		}

		/// <summary>
		/// 将此控件呈现到指定的输出参数中。
		/// </summary>
		/// <param name="output">要写入的位置。</param>
		protected override void Render(System.Web.UI.HtmlTextWriter output)
		{
            // List and Show share one rendering path; any other page type falls to the error
            // message.
            switch(this.PageType)
            {
                case Alrolix.Website.WebControls.PageType.List:
                case Alrolix.Website.WebControls.PageType.Show:
                    //若记录集不为空。
			        if(this.NewsReviewInfoList != null && this.NewsReviewInfoList.Length > 0)
			        {
				        // Reseeding here restarts the resolver's numbering at the record count on
				        // every render.
				        this.ResolverInfo.DescOrderNumber = this.NewsReviewInfoList.Length;
				        Table t = new Table();
				        // Render builds this fresh Table and never calls base.Render, so only the
				        // new table reaches the output. It copies this control's style and base
				        // attributes so the table looks like the control.
				        t.ApplyStyle(this.ControlStyle);
                        t.CopyBaseAttributes(this);
				        //若是单列显示。
				        if(this.MaxCell == 1)
				        {
					        TableRow r = new TableRow();
					        TableCell c = new TableCell();
					        r.Cells.Add(c);
					        string text = "";
					        if(this.NewsReviewInfoList != null && this.NewsReviewInfoList.Length > 0)
					        {
						        text = this.Prefix;
						        // isFirst keeps the separator from appearing before the first
						        // record.
						        bool isFirst = true;
						        for(int i = 0; i<this.NewsReviewInfoList.Length; i++)
						        {
							        Alrolix.Website.News.NewsReviewInfo reviewInfo = this.NewsReviewInfoList[i];
							        if (isFirst)
							        {
								        // Alternation is by record index: records 1, 3, 5 and so
								        // on use AlternatingTemplateText when it is non-empty.
								        text += this.ResolverInfo.ResolveNewsReviewInfo(reviewInfo, (i%2==1 && this.AlternatingTemplateText != "")?this.AlternatingTemplateText:this.TemplateText);
								        isFirst = false;
							        }
							        else
							        {
								        text += this.Separator + this.ResolverInfo.ResolveNewsReviewInfo(reviewInfo, (i%2==1 && this.AlternatingTemplateText != "")?this.AlternatingTemplateText:this.TemplateText);
							        }
							        // Advanced after every record, so each resolved record sees
							        // the next number.
							        this.ResolverInfo.NextOrderNumber();
						        }
						        // Suffix closes the joined text once, after the last record.
						        text += this.Suffix;
					        }
					        c.Text =text;
					        t.Rows.Add(r);
				        }else
				        {//若是多单元格布局
					        TableRow r = null;
					        int row = 0;
					        int cellColumn = 0;
					        for(int i = 0; i< this.NewsReviewInfoList.Length; i++)
					        {
						        if(cellColumn == 0)
						        {
							        r = new TableRow();
							        t.Rows.Add(r);
						        }

						        TableCell c = new TableCell();
						        r.Cells.Add(c);
                                // Cells are top-aligned so records of different heights in one row
                                // line up at the top.
                                c.VerticalAlign = VerticalAlign.Top;
						        // In this layout each cell gets its own Prefix and Suffix, and the
						        // template alternates by row rather than by record.
						        c.Text = this.Prefix + this.ResolverInfo.ResolveNewsReviewInfo(this.NewsReviewInfoList[i], (row%2==1 && this.AlternatingTemplateText != "")?this.AlternatingTemplateText:this.TemplateText) + this.Suffix;
						        this.ResolverInfo.NextOrderNumber();
						        cellColumn ++;
						        if(cellColumn >= this.MaxCell)
						        {
							        row ++;
							        cellColumn = 0;
						        }

					        }
					        // Pads the last row to MaxCell cells. For example, 5 records with
					        // MaxCell 2 leave cellColumn at 1, so one blank cell is added.
					        if(cellColumn > 0 && cellColumn < this.MaxCell)
					        {
						        for(; cellColumn < this.MaxCell; cellColumn++)
						        {
							        TableCell c = new TableCell();
							        r.Cells.Add(c);
						        }
					        }
				        }
				        t.RenderControl(output);
			        }else
			        {//若记录集为空。
				        // DefaultValue is written as is and may be an empty string, in which case
				        // nothing is output.
				        output.Write(this.DefaultValue);
			        }
                    break;
                default:
			        // The message names the page types this control supports, and replaces the
			        // whole control output.
			        output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
			        break;
            }
		}
	}
}
