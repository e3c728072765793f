/*
 * Renders a list of news reviews, fetched through the hosting page's search methods, as an HTML
 * table. Render asks PageType which base page hosts the control and picks one search call to
 * match. That call uses the control's filter properties, or, on List and Show pages with
 * UseParameter set, the page's current category or article. Each review is then filled into
 * TemplateText or AlternatingTemplateText by a resolver whose DescOrderNumber is seeded with the
 * result count and advanced once per entry. MaxCell chooses between one cell of joined entries and
 * a grid whose last row is padded, and an empty result writes DefaultValue instead.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Alrolix.Website.WebControls
{
    /// <summary>
    /// 提供在页面显示新闻评论列表（按新闻分类或搜索结果）的服务器控件。
    /// </summary>
    [
    Designer(typeof(ListReviewDesigner)),
    ToolboxData("<{0}:ListReview runat=server></{0}:ListReview>")
    ]
    public class ListReview : System.Web.UI.WebControls.Table
    {
        /// <summary>
        /// Guid.Empty by default. This value goes to SearchReview on every path except the two
        /// UseParameter branches on List and Show pages.
        /// </summary>
        private System.Guid _NewsClassID = System.Guid.Empty;
        /// <summary>
        /// 新闻分类编号。
        /// </summary>
        [
        DefaultValue(typeof(System.Guid), "00000000-0000-0000-0000-000000000000"),
        Category("Data"),
        Description("新闻分类编号。"),
        NotifyParentProperty(true)
        ]
        public System.Guid NewsClassID
        {
            get
            {
                return this._NewsClassID;
            }
            set
            {
                this._NewsClassID = value;
            }
        }
        /// <summary>
        /// Read only in the List and Show branches of Render, where true swaps the property-based
        /// filter for one taken from the hosting page.
        /// </summary>
        private bool _UseParameter = false;
        /// <summary>
        /// 指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）
        /// </summary>
        [
        DefaultValue(false),
        Category("Data"),
        Description("指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）"),
        NotifyParentProperty(true)
        ]
        public bool UseParameter
        {
            get
            {
                return this._UseParameter;
            }
            set
            {
                this._UseParameter = value;
            }
        }
        /// <summary>
        /// Passed unchanged to each SearchReview call. On the Show per-article path an empty string
        /// is sent in its place.
        /// </summary>
        private string _SearchKeyword = "";
        /// <summary>
        /// 搜索关键字。
        /// </summary>
        [
        DefaultValue(""),
        Category("Data"),
        Description("搜索关键字。"),
        NotifyParentProperty(true)
        ]
        public string SearchKeyword
        {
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
        /// BeginTime and EndTime default to DateTime.MinValue and MaxValue, the widest range a
        /// DateTime allows. Both are passed on every search path, including the per-article one.
        /// </summary>
        private System.DateTime _BeginTime = System.DateTime.MinValue;
        /// <summary>
        /// 起始发布时间。
        /// </summary>
        [
        DefaultValue(typeof(System.DateTime), "1-1-1 00:00:00"),
        Category("Data"),
        Description("起始发布时间。"),
        NotifyParentProperty(true)
        ]
        public System.DateTime BeginTime
        {
            get
            {
                return this._BeginTime;
            }
            set
            {
                this._BeginTime = value;
            }
        }
        private System.DateTime _EndTime = System.DateTime.MaxValue;
        /// <summary>
        /// 结束发布时间。
        /// </summary>
        [
        DefaultValue(typeof(System.DateTime), "9999-12-31 23:59:59"),
        Category("Data"),
        Description("结束发布时间。"),
        NotifyParentProperty(true)
        ]
        public System.DateTime EndTime
        {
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
        /// OrderField and Order always travel together into the search call. With the defaults, the
        /// search is asked for CreateTime with Order false.
        /// </summary>
        private Alrolix.Website.News.NewsReviewSortFieldType _OrderField = Alrolix.Website.News.NewsReviewSortFieldType.CreateTime;
        /// <summary>
        /// 指示搜索结果按照此字段进行排序。
        /// </summary>
        [
        DefaultValue(typeof(Alrolix.Website.News.NewsReviewSortFieldType), "CreateTime"),
        Category("Data"),
        Description("指示搜索结果按照此字段进行排序。"),
        NotifyParentProperty(true)
        ]
        public Alrolix.Website.News.NewsReviewSortFieldType OrderField
        {
            get
            {
                return this._OrderField;
            }
            set
            {
                this._OrderField = value;
            }
        }
        private bool _Order = false;
        /// <summary>
        /// 指示搜索结果的排序方式（true 升序排序；false 降序排序）。
        /// </summary>
        [
        DefaultValue(false),
        Category("Data"),
        Description("指示搜索结果的排序方式（true 升序排序；false 降序排序）。"),
        NotifyParentProperty(true)
        ]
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
        /// Zero-based offset into the matching reviews. It is passed with Count, so StartRecord 20
        /// and Count 10 ask for up to 10 reviews starting at offset 20.
        /// </summary>
        private int _StartRecord = 0;
        /// <summary>
        /// 从其开始的从零开始的记录号。
        /// </summary>
        [
        DefaultValue(0),
        Category("Data"),
        Description("从其开始的从零开始的记录号。"),
        NotifyParentProperty(true)
        ]
        public int StartRecord
        {
            get
            {
                return this._StartRecord;
            }
            set
            {
                this._StartRecord = value;
            }
        }

        /// <summary>
        /// -1 is passed to the search as int.MaxValue, meaning no limit. Any other value is passed
        /// through unchanged.
        /// </summary>
        private int _Count = -1;
        /// <summary>
        /// 最大获取的新闻数量。取值为 -1 表示无限制，获取所有符合条件的数据。
        /// </summary>
        [
        DefaultValue(-1),
        Category("Data"),
        Description("最大获取的新闻数量。取值为 -1 表示无限制，获取所有符合条件的数据。"),
        NotifyParentProperty(true)
        ]
        public int Count
        {
            get
            {
                return this._Count;
            }
            set
            {
                this._Count = value;
            }
        }

        private string _Prefix = "";
        /// <summary>
        /// 前缀。
        /// </summary>
        [
        DefaultValue(""),
        Category("Data"),
        Description("前缀。"),
        NotifyParentProperty(true),
        Editor(typeof(Alrolix.Website.WebControls.Design.StringEditor), typeof(System.Drawing.Design.UITypeEditor)),
        ]
        public string Prefix
        {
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
        /// The placeholders in braces are filled per review by ResolveNewsReviewInfo. This
        /// initializer must stay identical to the DefaultValue attribute string, because the
        /// designer compares against that attribute to decide whether the property needs persisting
        /// in markup.
        /// </summary>
        private string _TemplateText = "<TABLE cellSpacing=0 cellPadding=0 width=100% border=0>\r\n<TR height=30 style='color: gray; background-color: #f5f5f5;'>\r\n<TD noWrap width=20></TD>\r\n<TD noWrap width='100%'>第{OrderNumber:Desc,00}楼  昵称：{Creator}</TD>\r\n<TD noWrap>时间：{CreateTime:yyyy年MM月dd日HH时mm分ss秒}</TD>\r\n<TD noWrap align=right width=50>IP：</TD>\r\n<TD noWrap>{CreatorIP:*}</TD>\r\n<TD noWrap width=20></TD>\r\n</TR>\r\n<TR>\r\n<TD colSpan=7 style='border-bottom: gray 1px dashed;'>{Body}<br><br></TD>\r\n</TR>\r\n</TABLE>";
        /// <summary>
        /// 模板文本。此模板应用到每条要显示的记录。
        /// </summary>
        [
        DefaultValue("<TABLE cellSpacing=0 cellPadding=0 width=100% border=0>\r\n<TR height=30 style='color: gray; background-color: #f5f5f5;'>\r\n<TD noWrap width=20></TD>\r\n<TD noWrap width='100%'>第{OrderNumber:Desc,00}楼  昵称：{Creator}</TD>\r\n<TD noWrap>时间：{CreateTime:yyyy年MM月dd日HH时mm分ss秒}</TD>\r\n<TD noWrap align=right width=50>IP：</TD>\r\n<TD noWrap>{CreatorIP:*}</TD>\r\n<TD noWrap width=20></TD>\r\n</TR>\r\n<TR>\r\n<TD colSpan=7 style='border-bottom: gray 1px dashed;'>{Body}<br><br></TD>\r\n</TR>\r\n</TABLE>"),
        Category("Data"),
        Description("模板文本。此模板应用到每条要显示的记录。"),
        NotifyParentProperty(true),
        Editor(typeof(Alrolix.Website.WebControls.Design.NewsReviewTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public string TemplateText
        {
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
        /// Empty means the alternating template is never chosen. When it is set, odd entries in
        /// single-cell mode, or odd rows in grid mode, use it instead of TemplateText.
        /// </summary>
        private string _AlternatingTemplateText = "";
        /// <summary>
        /// 用于显示交替项的模板文本。
        /// </summary>
        [
        DefaultValue(""),
        Category("Data"),
        Description("用于显示交替项的模板文本。"),
        NotifyParentProperty(true),
        Editor(typeof(Alrolix.Website.WebControls.Design.NewsReviewTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public string AlternatingTemplateText
        {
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
        /// Only the single-cell branch of Render reads this, so it has no effect when MaxCell is
        /// anything other than 1.
        /// </summary>
        private string _Separator = "";
        /// <summary>
        /// 分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。
        /// </summary>
        [
        DefaultValue(""),
        Category("Data"),
        Description("分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。"),
        NotifyParentProperty(true),
        Editor(typeof(Alrolix.Website.WebControls.Design.StringEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public string Separator
        {
            get
            {
                return this._Separator;
            }
            set
            {
                this._Separator = value;
            }
        }
        private string _Suffix = "";
        /// <summary>
        /// 后缀。
        /// </summary>
        [
        DefaultValue(""),
        Category("Data"),
        Description("后缀。"),
        NotifyParentProperty(true),
        Editor(typeof(Alrolix.Website.WebControls.Design.StringEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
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
        /// Written unescaped in place of the table when the search gives null or no entries. It is
        /// not written on the wrong-page error branch.
        /// </summary>
        private string _DefaultValue = "";
        /// <summary>
        /// 当无记录可显示时显示这个 HTML 代码。
        /// </summary>
        [
        DefaultValue(""),
        Category("Data"),
        Description("当无记录可显示时显示这个 HTML 代码。"),
        NotifyParentProperty(true)
        ]
        public string DefaultValue
        {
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
        /// Same layout rules as ListParentClass.MaxCell: 1 joins all entries in one cell, and
        /// larger values make a grid.
        /// </summary>
        private byte _MaxCell = 1;
        /// <summary>
        /// 指示每行最大显示列数。
        /// </summary>
        [
        DefaultValue(typeof(byte), "1"),
        Category("Data"),
        Description("指示每行最大显示列数。"),
        NotifyParentProperty(true)
        ]
        public byte MaxCell
        {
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
        /// 解析器
        /// </summary>
        private Alrolix.Website.Pages.ResolverNewsReviewInfo ResolverInfo = new Alrolix.Website.Pages.ResolverNewsReviewInfo();
        /// <summary>
        /// 当前页面的类型。
        /// </summary>
        private Alrolix.Website.WebControls.PageType PageType
        {
            // The first matching page type wins. Any unmatched page shows the error text.
            get
            {
                if (this.Page is Alrolix.Website.Pages.Default)
                    return Alrolix.Website.WebControls.PageType.Default;
                if (this.Page is Alrolix.Website.Pages.List)
                    return Alrolix.Website.WebControls.PageType.List;
                if (this.Page is Alrolix.Website.Pages.Show)
                    return Alrolix.Website.WebControls.PageType.Show;
                if (this.Page is Alrolix.Website.Pages.Page)
                    return Alrolix.Website.WebControls.PageType.Page;
                return Alrolix.Website.WebControls.PageType.Unknow;
            }
        }
        /// <summary>
        /// 执行解析器解析
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            // Unlike ListParentClass, this control supports all four page types. On Page and
            // Default pages, UseParameter has no effect.
            Alrolix.Website.News.NewsReviewInfo[] nsList = null;
            // PageType runs its type tests on every access, so it is read once here and the
            // matching branch reuses the cast page.
            switch (this.PageType)
            {
                case PageType.Page:
                    // The cast matches the type test that produced PageType.Page, so it succeeds
                    // for any page that reached this branch.
                    Alrolix.Website.Pages.Page p1 = (Alrolix.Website.Pages.Page)this.Page;
                    // Count -1 becomes int.MaxValue so that "no limit" reaches the search as a
                    // count.
                    nsList = p1.SearchReview(NewsClassID, SearchKeyword, BeginTime, EndTime, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    break;
                case PageType.Default:
                    Alrolix.Website.Pages.Default p2 = (Alrolix.Website.Pages.Default)this.Page;
                    nsList = p2.SearchReview(NewsClassID, SearchKeyword, BeginTime, EndTime, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    break;
                case PageType.List:
                    Alrolix.Website.Pages.List p3 = (Alrolix.Website.Pages.List)this.Page;
                    // With UseParameter set on a List page, the current page's category replaces
                    // NewsClassID. The keyword and date range still apply.
                    if (UseParameter)
                        nsList = p3.SearchReview(p3.NewsClassInfo.ID, SearchKeyword, BeginTime, EndTime, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    else
                        nsList = p3.SearchReview(NewsClassID, SearchKeyword, BeginTime, EndTime, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    break;
                case PageType.Show:
                    Alrolix.Website.Pages.Show p4 = (Alrolix.Website.Pages.Show)this.Page;
                    // With UseParameter set on a Show page, the search is by the current article,
                    // and SearchKeyword and NewsClassID are ignored. An empty keyword is passed
                    // instead.
                    if (UseParameter)
                        nsList = p4.SearchReviewByNewsID(p4.NewsInfo.ID, "", BeginTime, EndTime, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    else
                        nsList = p4.SearchReview(NewsClassID, SearchKeyword, BeginTime, EndTime, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    break;
                default:
                    // The error text replaces all output, and the early return skips both the
                    // table and DefaultValue.
                    output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.WebControls.PageType.Page”、“Alrolix.Website.WebControls.PageType.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
                    return;
            }

            // Null and empty results both fall through to DefaultValue, which is written raw, as
            // HTML.
            if (nsList != null && nsList.Length > 0)
            {
                //------------------------------------------------
                ResolverInfo.DescOrderNumber = nsList.Length;
                // The output is built in a new Table that copies this control's style and base
                // attributes. Only that table is rendered, so rows added to the control itself
                // never appear.
                Table table = new Table();
                table.ApplyStyle(this.ControlStyle);
                table.CopyBaseAttributes(this);
                // In single-cell mode, Prefix and Suffix wrap the whole list once and Separator
                // goes between entries. Unlike ListParentClass, no Wrap setting is applied to
                // cells.
                if (this.MaxCell == 1)
                {
                    // One row with one cell holds the whole joined string.
                    TableRow r = new TableRow();
                    TableCell c = new TableCell();
                    r.Cells.Add(c);
                    // Stays empty only if the inner check fails, which cannot happen because the
                    // enclosing if has already required a non-empty list.
                    string t = "";
                    if (nsList != null && nsList.Length > 0)
                    {
                        // For example, 3 reviews A, B and C build Prefix + A + Separator + B +
                        // Separator + C + Suffix.
                        t = Prefix;
                        bool isFirst = true;
                        for (int k = 0; k < nsList.Length; k++)
                        {
                            Alrolix.Website.News.NewsReviewInfo item = nsList[k];
                            // Separator is placed before every entry except the first, so n
                            // reviews get n-1 separators.
                            if (isFirst)
                            {
                                // Entries at odd index use the alternating template, but only when
                                // it is non-empty.
                                t += ResolverInfo.ResolveNewsReviewInfo(item, k % 2 == 1 && AlternatingTemplateText != "" ? AlternatingTemplateText : TemplateText);
                                // Clearing the flag after the first entry makes every later entry
                                // take a Separator in front of it.
                                isFirst = false;
                            }
                            else
                                t += Separator + ResolverInfo.ResolveNewsReviewInfo(item, k % 2 == 1 && AlternatingTemplateText != "" ? AlternatingTemplateText : TemplateText);
                            // Keeps the resolver's order number in step with the entry being
                            // resolved.
                            ResolverInfo.NextOrderNumber();
                        }
                        // Suffix is appended once, after the last entry, and never per item in
                        // this mode.
                        t += Suffix;
                    }
                    // TableCell.Text renders as literal markup, so the resolved template HTML
                    // reaches the page unencoded.
                    c.Text = t;
                    table.Rows.Add(r);
                }
                else
                {
                    // In grid mode every cell gets its own Prefix and Suffix, and Separator is not
                    // used.
                    TableRow r = null;
                    // row counts completed rows and is used only to pick the alternating template.
                    // cell is the column position inside the current row.
                    int row = 0;
                    int cell = 0;
                    for (int i = 0; i < nsList.Length; i++)
                    {
                        // cell starts at 0, so r is always assigned on the first pass before any
                        // cell is added to it.
                        if (cell == 0)
                        {
                            r = new TableRow();
                            table.Rows.Add(r);
                        }
                        TableCell c = new TableCell();
                        r.Cells.Add(c);
                        // Top alignment keeps the tops of review cells level when their bodies
                        // differ in length.
                        c.VerticalAlign = VerticalAlign.Top;
                        // The alternating template is chosen by the row index, so a whole row
                        // shares one template.
                        c.Text = this.Prefix + ResolverInfo.ResolveNewsReviewInfo(nsList[i], row % 2 == 1 && AlternatingTemplateText != "" ? AlternatingTemplateText : TemplateText) + this.Suffix;
                        // Advanced after every cell, matching the single-cell mode, so the
                        // resolver's numbering follows the order of nsList.
                        this.ResolverInfo.NextOrderNumber();
                        // With MaxCell 0, cell becomes 1 and the test below is always true, so
                        // each review gets its own row and no padding is added.
                        cell++;
                        // For example, 5 reviews with MaxCell 2 give rows of 2, 2 and 1 cells.
                        if (cell >= this.MaxCell)
                        {
                            // For example, with MaxCell 3, the third cell sets row to 1, so the
                            // next row uses the alternating template if one is set.
                            row++;
                            cell = 0;
                        }
                    }
                    // Pads the last partial row to MaxCell cells. In the 5-review, 2-column
                    // example, one empty cell is added.
                    if (cell > 0 && cell < MaxCell)
                    {
                        // Padding cells get no text and no vertical alignment. They only keep the
                        // column count even across rows.
                        for (; cell < MaxCell; cell++)
                        {
                            TableCell c = new TableCell();
                            r.Cells.Add(c);
                        }
                    }
                }
                // Writes only the locally built table, which reflects the current property values
                // at render time.
                table.RenderControl(output);
                //------------------------------------------------
            }
            else
            {
                // Reached when the search returned null or an empty array. The string is written
                // as-is, with no Prefix or Suffix around it.
                output.Write(this.DefaultValue);
            }
        }
    }
}
