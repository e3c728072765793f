/*
 * Builds HTML for an array of news class records that it gets from the hosting page, and writes
 * that HTML as a table. Render first works out what kind of page hosts the control. It then calls
 * that page's GetSubNewsClass with the NewsClassID property, or, when UseParameter is set on a
 * List or Show page, with the ID of the page's own NewsClassInfo. The shared resolver turns each
 * record into markup using TemplateText or AlternatingTemplateText. A MaxCell of 1 joins every
 * record into one cell, with Prefix, Separator and Suffix around them; any other value gives one
 * cell per record, laid out in rows. ListClassDesigner repeats the same layout at design time with
 * ten sample records.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using Alrolix.Website.News;

namespace Alrolix.Website.WebControls
{
    /// <summary>
    /// 新闻分类列表。
    /// </summary>
    [Designer(typeof(ListClassDesigner))]
    [ToolboxData("<{0}:ListClass runat=server></{0}:ListClass>")]
    public class ListClass : Table
    {
        #region 构造函数

        /// <summary>
        /// 构造函数。
        /// </summary>
        public ListClass()
        {
        }

        #endregion

        #region 实例变量

        /// <summary>
        /// 当无记录可显示时显示这个 HTML 代码。
        /// </summary>
        private string _DefaultValue = "";

        /// <summary>
        /// 用于插入到 TemplateText 解析的每两条相邻记录之间。
        /// </summary>
        private string _Separator = "";

        /// <summary>
        /// 模板文本。
        /// </summary>
        private string _TemplateText = @"<li><a href='{URL}' target='_self' style='text-decoration: none; color:black;white-space:nowrap;'>{Name}</a></li>";

        /// <summary>
        /// 用于显示交替项的模板文本。
        /// </summary>
        private string _AlternatingTemplateText = "";

        /// <summary>
        /// 指定只需要显示此编号下的新闻分类。
        /// </summary>
        private Guid _NewsClassID = Guid.Empty;

        /// <summary>
        /// 指示是否使用由 GET/POST 方法提交的参数。
        /// </summary>
        private bool _UseParameter = false;

        /// <summary>
        /// 前缀。
        /// </summary>
        private string _Prefix = "";

        /// <summary>
        /// 后缀。
        /// </summary>
        private string _Suffix = "";

        /// <summary>
        /// 指示每行最大显示列数。
        /// </summary>
        private byte _MaxCell = 1;

        /// <summary>
        /// 指示在单元格显示的内容是否允许换行。
        /// </summary>
        private bool _CellWrap = true;

        /// <summary>
        /// Resolver that fills a template from one record; it lives as long as the control, and
        /// Render sets its DescOrderNumber to the record count before each use and calls
        /// NextOrderNumber once per record.
        /// </summary>
        private Pages.ResolverNewsClassInfo ResolverInfo = new Pages.ResolverNewsClassInfo();

        #endregion

        #region 属性

        /// <summary>
        /// 新闻分类编号。
        /// </summary>
        [DefaultValue(typeof(Guid), "00000000-0000-0000-0000-000000000000"), Category("Data"), NotifyParentProperty(true), Description("新闻分类编号。")]
        public Guid NewsClassID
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
        /// 指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）
        /// </summary>
        [DefaultValue(false), Category("Data"), NotifyParentProperty(true), Description("指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）")]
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
        /// 前缀。
        /// </summary>
        [DefaultValue(""), Category("Data"), NotifyParentProperty(true), Description("前缀。"), Editor(typeof(Design.StringEditor), typeof(System.Drawing.Design.UITypeEditor))]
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
        /// 模板文本。此模板应用到每条要显示的记录。
        /// {URL} 新闻分类文件夹

        /// {Name} 新闻分类名称

        /// {OrderNumber} 显示条数（以原数据库中相对应的顺序排序）

        /// </summary>
        [DefaultValue(@"<li><a href='{URL}' target='_self' style='text-decoration: none; color:black;white-space:nowrap;'>{Name}</a></li>"), Category("Data"), NotifyParentProperty(true), Description("模板文本。此模板应用到每条要显示的记录。"), Editor(typeof(Design.NewsClassTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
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
        /// 用于显示交替项的模板文本。
        /// </summary>
        [DefaultValue(""), Category("Data"), NotifyParentProperty(true), Description("用于显示交替项的模板文本。"), Editor(typeof(Design.NewsClassTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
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
        /// 分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。
        /// </summary>
        [DefaultValue(""), Category("Data"), NotifyParentProperty(true), Description("分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。"), Editor(typeof(Design.StringEditor), typeof(System.Drawing.Design.UITypeEditor))]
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

        /// <summary>
        /// 后缀。
        /// </summary>
        [DefaultValue(""), Category("Data"), NotifyParentProperty(true), Description("后缀。"), Editor(typeof(Design.StringEditor), typeof(System.Drawing.Design.UITypeEditor))]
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
        [DefaultValue(""), Category("Data"), NotifyParentProperty(true), Description("当无记录可显示时显示这个 HTML 代码。")]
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
        /// 指示每行最大显示列数。
        /// </summary>
        [DefaultValue(typeof(byte), "1"), Category("Data"), NotifyParentProperty(true), Description("指示每行最大显示列数。")]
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
        /// 指示在单元格显示的内容是否允许换行。
        /// </summary>
        [DefaultValue(true), Category("Data"), NotifyParentProperty(true), Description("指示在单元格显示的内容是否允许换行。")]
        public bool CellWrap
        {
            get
            {
                return this._CellWrap;
            }
            set
            {
                this._CellWrap = value;
            }
        }

        /// <summary>
        /// Classifies the hosting page by testing it against the page classes in a fixed order
        /// (Default, List, Show, then Page); the first test that matches wins, so a page passing
        /// several tests is reported as the earliest one. Any other page, including a null Page,
        /// gives Unknow, and Render then writes a warning instead of a list.
        /// </summary>
        private PageType PageType
        {
            get
            {
                if (this.Page is Pages.Default)
                {
                    return PageType.Default;
                }
                else if (this.Page is Pages.List)
                {
                    return PageType.List;
                }
                else if (this.Page is Pages.Show)
                {
                    return PageType.Show;
                }
                else if (this.Page is Pages.Page)
                {
                    return PageType.Page;
                }
                else
                {
                    return PageType.Unknow;
                }
            }
        }

        #endregion

        #region 函数

        /// <summary>
        /// 渲染此控件
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            // Filled by the host page; a null or empty result sends Render to the DefaultValue
            // branch below.
            Alrolix.Website.News.NewsClassInfo[] newsClassList = null;
            // Only List and Show pages honour UseParameter; on Page and Default hosts the
            // NewsClassID property is always the class passed in.
            switch (this.PageType)
            {
                case PageType.Page:
                    Pages.Page p = (Pages.Page)this.Page;
                    newsClassList = p.GetSubNewsClass(this.NewsClassID);
                    break;
                case PageType.Default:
                    Pages.Default p2 = (Pages.Default)this.Page;
                    newsClassList = p2.GetSubNewsClass(this.NewsClassID);
                    break;
                case PageType.List:
                    Pages.List p3 = (Pages.List)this.Page;
                    // With UseParameter set, the class comes from the page's own NewsClassInfo, so
                    // the NewsClassID property is ignored here.
                    if (this.UseParameter)
                        newsClassList = p3.GetSubNewsClass(p3.NewsClassInfo.ID);
                    else
                        newsClassList = p3.GetSubNewsClass(this.NewsClassID);
                    break;
                case PageType.Show:
                    Pages.Show p4 = (Pages.Show)this.Page;
                    if (this.UseParameter)
                        newsClassList = p4.GetSubNewsClass(p4.NewsClassInfo.ID);
                    else
                        newsClassList = p4.GetSubNewsClass(this.NewsClassID);
                    break;
                default:
                    // For an unknown host page a fixed red warning is written and nothing else is
                    // rendered, not even DefaultValue.
                    output.Write(@"<font color=red>此控件只能用于继承自“Alrolix.Website.WebControls.PageType.Page”、“Alrolix.Website.WebControls.PageType.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
                    return;
            }
            // An empty array is treated the same as null: no table is built and only DefaultValue
            // is written.
            if (newsClassList != null && newsClassList.Length > 0)
            {
                // The resolver is told the total number of records before the first one is
                // resolved; this is set again on every render because the resolver field is
                // reused.
                this.ResolverInfo.DescOrderNumber = newsClassList.Length;
                // 创建表格
                Table table = new Table();
                // A fresh Table is rendered instead of this control's own rows. The control's
                // style and base attributes (access key, tooltip, tab index, enabled state and
                // custom attributes) are therefore copied across so that settings made on the
                // control still reach the output.
                table.ApplyStyle(this.ControlStyle);
                table.CopyBaseAttributes(this);
                // A MaxCell of 1 means a single cell holding every record; any other value,
                // including 0, takes the grid branch.
                if (this.MaxCell == 1)
                {
                    // 不分行列
                    TableRow tr = new TableRow();
                    TableCell td = new TableCell();
                    tr.Cells.Add(td);
                    td.Wrap = this.CellWrap;
                    string txt = "";
                    if (newsClassList != null && newsClassList.Length > 0)
                    {
                        // In this branch Prefix and Suffix wrap the whole joined list once,
                        // whereas in the grid branch they wrap each cell.
                        txt = this.Prefix;
                        bool isFirst = true;
                        for (int orderNumber = 0; orderNumber < newsClassList.Length; orderNumber++)
                        {
                            Alrolix.Website.News.NewsClassInfo newsClassInfo = newsClassList[orderNumber];
                            if (isFirst)
                            {
                                // Alternation here follows the record index: records 1, 3, 5 … use
                                // AlternatingTemplateText when it is not empty, and the others use
                                // TemplateText. For three records A, B, C the text is Prefix + A +
                                // Separator + B(alt) + Separator + C + Suffix.
                                txt += this.ResolverInfo.ResolveNewsClassInfo(newsClassInfo, (orderNumber % 2 == 1 && this.AlternatingTemplateText != "" ? this.AlternatingTemplateText : this.TemplateText));
                                isFirst = false;
                            }
                            else
                            {
                                txt += this.Separator + this.ResolverInfo.ResolveNewsClassInfo(newsClassInfo, (orderNumber % 2 == 1 && this.AlternatingTemplateText != "" ? this.AlternatingTemplateText : this.TemplateText));
                            }
                            // Advanced after every record, the first one included, so the resolver
                            // moves in step with the loop.
                            this.ResolverInfo.NextOrderNumber();
                        }
                        txt += this.Suffix;
                    }

                    // The joined string is assigned to Text as it is, so the templates, Separator,
                    // Prefix and Suffix are emitted as raw HTML.
                    td.Text = txt;
                    table.Rows.Add(tr);
                }
                else
                {
                    // Grid layout: cell is the position within the current row, and row counts
                    // completed rows; a new TableRow is started whenever cell is back at 0.
                    TableRow tr = null;
                    int row = 0;
                    int cell = 0;
                    for (int i = 0; i < newsClassList.Length; i++)
                    {
                        if (cell == 0)
                        {
                            tr = new TableRow();
                            table.Rows.Add(tr);
                        }
                        TableCell td = new TableCell();

                        tr.Cells.Add(td);
                        td.Wrap = this.CellWrap;
                        td.VerticalAlign = VerticalAlign.Top;
                        // Here alternation follows the row, not the record: every cell in rows 1,
                        // 3, 5 … uses AlternatingTemplateText when it is set. Each cell also gets
                        // its own Prefix and Suffix.
                        td.Text = this.Prefix + this.ResolverInfo.ResolveNewsClassInfo(newsClassList[i], (row % 2 == 1 && this.AlternatingTemplateText != "" ? this.AlternatingTemplateText : this.TemplateText)) + this.Suffix;
                        this.ResolverInfo.NextOrderNumber();

                        cell += 1;
                        // A full row resets cell to 0 so the next record opens a new row. With
                        // MaxCell 3 and 7 records the rows hold 3, 3 and 1 cells, and row 1 uses
                        // the alternate template. A MaxCell of 0 also lands here after every
                        // record, giving one cell per row.
                        if (cell >= this.MaxCell)
                        {
                            row += 1;
                            cell = 0;
                        }
                    }

                    // Pads a part-filled last row with empty cells so every row has MaxCell cells;
                    // in the 7-record, MaxCell 3 example two empty cells are added. A full last
                    // row leaves cell at 0 and skips this.
                    if (cell > 0 && cell < this.MaxCell)
                    {
                        for (; cell < this.MaxCell; cell++)
                        {
                            TableCell td = new TableCell();
                            tr.Cells.Add(td);
                        }
                    }
                }
                // Only the inner table is written; this override does not render the control's own
                // tag or rows.
                table.RenderControl(output);
            }
            else
            {
                // Written without encoding, so DefaultValue may hold HTML.
                output.Write(this.DefaultValue);
                return;
            }
        }

        #endregion
    }

    /// <summary>
    /// ListClass 控件设计类。
    /// </summary>
    /// <remarks>
    /// 这个类实现了 ListClass 控件的设计时试图。
    /// </remarks>  
    public class ListClassDesigner : ControlDesigner
    {
        /// <summary>
        /// The control being designed, set in Initialize; GetDesignTimeHtml reads its properties on
        /// every call.
        /// </summary>
        private ListClass listClass = null;
        /// <summary>
        /// Number of sample records shown at design time.
        /// </summary>
        private int Count = 10;
        /// <summary>
        /// Designer-side resolver, replaced with a new instance on each GetDesignTimeHtml call.
        /// </summary>
        private Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo ResolverInfo = null;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public ListClassDesigner() 
        {
        }

        /// <summary>
        /// 初始化此设计器。
        /// </summary>
        /// <param name="component">设计器控制的控件（ListClass 的一个实例）</param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // The component must be a ListClass; any other type throws InvalidCastException here,
            // before the base designer is initialised.
            this.listClass = (ListClass)component;
            base.Initialize(component);
        }

        /// <summary>
        /// 获取设计时期间用于向用户提供控件可视化表示形式的标记。
        /// </summary>
        public override string GetDesignTimeHtml()
        {
            // Any exception while building the preview is caught and its text is returned as the
            // design-time markup, so a failing template shows the error inside the designer
            // instead of breaking it.
            try
            {
                if (this.Count == 0)
                {
                    return this.listClass.DefaultValue;
                }
                // A fresh resolver for each preview, so no state carries over from an earlier
                // preview; its count is set to the number of sample entries.
                this.ResolverInfo = new Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo();
                this.ResolverInfo.DescOrderNumber = this.Count;
                // The table is rendered into an in-memory writer so the markup can be returned as
                // a string.
                System.IO.StringWriter txtwriter = new System.IO.StringWriter();
                HtmlTextWriter output = new HtmlTextWriter(txtwriter);

                // 创建表格
                Table table = new Table();
                // Copies the designed control's style and base attributes, as Render does, so the
                // preview shows them.
                table.ApplyStyle(this.listClass.ControlStyle);
                table.CopyBaseAttributes(this.listClass);
                if (this.listClass.MaxCell == 1)
                {
                    // 不分行列
                    TableRow tr = new TableRow();
                    TableCell td = new TableCell();
                    tr.Cells.Add(td);
                    td.Wrap = this.listClass.CellWrap;
                    string txt = "";
                    if (this.Count > 0)
                    {
                        txt = this.listClass.Prefix;
                        bool isFirst = true;
                        for (int orderNumber = 0; orderNumber < this.Count; orderNumber++)
                        {

                            if (isFirst)
                            {
                                // Every preview entry is resolved from the same static sample
                                // record. Entries differ only in the template chosen (odd entries
                                // take AlternatingTemplateText when it is set) and in the
                                // resolver's state.
                                txt += this.ResolverInfo.ResolveNewsClassInfo(Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo.newsClassInfoList, (orderNumber % 2 == 1 && this.listClass.AlternatingTemplateText != "" ? this.listClass.AlternatingTemplateText : this.listClass.TemplateText));
                                isFirst = false;
                            }
                            else
                            {
                                txt += this.listClass.Separator + this.ResolverInfo.ResolveNewsClassInfo(Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo.newsClassInfoList, (orderNumber % 2 == 1 && this.listClass.AlternatingTemplateText != "" ? this.listClass.AlternatingTemplateText : this.listClass.TemplateText));
                            }
                            this.ResolverInfo.NextOrderNumber();
                        }
                        txt += this.listClass.Suffix;
                    }

                    td.Text = txt;
                    table.Rows.Add(tr);
                }
                else
                {
                    TableRow tr = null;
                    int row = 0;
                    int cell = 0;
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (cell == 0)
                        {
                            tr = new TableRow();
                            table.Rows.Add(tr);
                        }
                        TableCell td = new TableCell();

                        tr.Cells.Add(td);
                        td.Wrap = this.listClass.CellWrap;
                        // Uses the same row-based alternation and per-cell Prefix and Suffix as at
                        // run time, but against the static sample record; these cells are not
                        // given a top vertical alignment.
                        td.Text = this.listClass.Prefix + this.ResolverInfo.ResolveNewsClassInfo(Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo.newsClassInfoList, (row % 2 == 1 && this.listClass.AlternatingTemplateText != "" ? this.listClass.AlternatingTemplateText : this.listClass.TemplateText)) + this.listClass.Suffix;
                        this.ResolverInfo.NextOrderNumber();

                        cell += 1;
                        if (cell >= this.listClass.MaxCell)
                        {
                            row += 1;
                            cell = 0;
                        }                    
                    }

                    if (cell > 0 && cell < this.listClass.MaxCell)
                    {
                        for (; cell < this.listClass.MaxCell; cell++)
                        {
                            TableCell td = new TableCell();
                            tr.Cells.Add(td);
                        }
                    }
                }
                // This builds the same table shape as Render, so a layout change in one method
                // needs the matching change in the other to keep the preview accurate.
                table.RenderControl(output);
                return txtwriter.ToString();
            }
            catch (Exception ex)
            {
                // ex.ToString includes the exception type, message and stack trace, which the
                // designer then shows as the control's content.
                return ex.ToString();
            }
        }
    }
}
