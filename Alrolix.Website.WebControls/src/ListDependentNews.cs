/*
 * Renders the news items attached to the current article as an HTML table, using the same
 * template-driven layout as the news class list. Render works only on a Show page, taking the
 * DependentNews collection from that page's NewsInfo; any other page gets a warning. The shared
 * resolver fills each item into TemplateText or AlternatingTemplateText. MaxCell chooses between
 * one joined cell and a grid with one cell per item. ListDependentNewsDesigner reproduces the
 * layout at design time with ten copies of a static sample item.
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
    /// 附属新闻列表。
    /// </summary>
    [Designer(typeof(ListDependentNewsDesigner))]
    [ToolboxData("<{0}:ListDependentNews runat=server></{0}:ListDependentNews>")]
    public class ListDependentNews : Table
    {
        #region 构造函数

        /// <summary>
        /// 构造函数。
        /// </summary>
        public ListDependentNews()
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
        private string _TemplateText = @"<li><a href='{URL}' target='_blank'>{Subject}</a> <font color='gray'>[{CreateTime:yyyy年MM月dd日HH时mm分ss秒}]</font></li>";

        /// <summary>
        /// 用于显示交替项的模板文本。
        /// </summary>
        private string _AlternatingTemplateText = "";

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
        /// Shared resolver reused across renders; Render sets its DescOrderNumber to the item count
        /// first and calls NextOrderNumber once after each item.
        /// </summary>
        private Pages.ResolverDependentNewsInfo ResolverInfo = new Pages.ResolverDependentNewsInfo();

        #endregion

        #region 属性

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
        /// {URL} 新闻链接 （格式：http://.../show.aspx?id=DD51F917-DCD6-4f65-8C84-02BCC3F3A642）

        /// {Subject} 新闻主题

        /// {FilesCount} 动态文件个数

        /// {CreateTime} 创建时间 （“{CreateTime:yyyy年MM月dd日HH时mm分ss秒}”格式字符串表示自定义显示格式）

        /// {LastModifyTime} 最后修改时间 （“{LastModifyTime:yyyy年MM月dd日HH时mm分ss秒}”格式字符串表示自定义显示格式）

        /// {LastVisitTime} 最后访问时间 （“{LastVisitTime:yyyy年MM月dd日HH时mm分ss秒}”格式字符串表示自定义显示格式）

        /// {Author} 作者
        /// {Source} 来源
        /// {Info} 简介

        /// {Content} 内容

        /// {HTMLContent} 不解码的 HTML 代码格式的文章内容

        /// {OrderNumber} 显示条数（以原数据库中相对应的顺序排序）

        /// </summary>
        [DefaultValue(@"<li><a href='{URL}' target='_blank'>{Subject}</a> <font color='gray'>[{CreateTime:yyyy年MM月dd日HH时mm分ss秒}]</font></li>"), Category("Data"), NotifyParentProperty(true), Description("模板文本。此模板应用到每条要显示的记录。"), Editor(typeof(Design.DependentNewsTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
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
        [DefaultValue(""), Category("Data"), NotifyParentProperty(true), Description("用于显示交替项的模板文本。"), Editor(typeof(Design.DependentNewsTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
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
        /// Classifies the host page by testing it in order; the first matching `is` test wins, and
        /// a null or unrelated page gives Unknow. Render uses only the Show result.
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
            // Comes from the Show page's current article; a null or empty collection leads to
            // DefaultValue below.
            DependentNewsAssembly newsList = null;
            switch (this.PageType)
            {
                // The items are read through p.NewsInfo, so the Show page must have its NewsInfo
                // available before this control renders.
                case PageType.Show:
                    Pages.Show p = (Pages.Show)this.Page;
                    newsList = p.NewsInfo.DependentNews;
                    break;
                // Default, List and plain Page hosts all end here: a fixed red warning is written
                // and nothing else, not even DefaultValue.
                default:
                    output.Write(@"<font color=red>此控件只能用于继承自“Alrolix.Website.Pages.Show”的页面。</font>");
                    return;
            }
            // With no items, or no collection, no table is built and DefaultValue is written
            // instead.
            if (newsList != null && newsList.Count > 0)
            {
                // The count is given to the resolver before any item is resolved.
                this.ResolverInfo.DescOrderNumber = newsList.Count;
                // 创建表格
                Table table = new Table();
                // This control's style and base attributes are copied onto the fresh inner table,
                // which is the only thing rendered.
                table.ApplyStyle(this.ControlStyle);
                table.CopyBaseAttributes(this);
                // A MaxCell of 1 joins all items into one cell; other values, 0 included, use the
                // grid branch. There is no CellWrap setting here, so cells keep the default
                // wrapping.
                if (this.MaxCell == 1)
                {
                    // 不分行列
                    TableRow tr = new TableRow();
                    TableCell td = new TableCell();
                    tr.Cells.Add(td);
                    // Built as Prefix, then the items separated by Separator, then Suffix; Prefix
                    // and Suffix appear only once in this branch.
                    string txt = "";
                    if (newsList != null && newsList.Count > 0)
                    {
                        txt = this.Prefix;
                        bool isFirst = true;
                        for (int orderNumber = 0; orderNumber < newsList.Count; orderNumber++)
                        {
                            DependentNewsAssembly.DependentNewsInfo newsInfo = newsList[orderNumber];
                            if (isFirst)
                            {
                                // Odd item indexes use AlternatingTemplateText when it is not
                                // empty. For four items A B C D: Prefix + A + Sep + B(alt) + Sep +
                                // C + Sep + D(alt) + Suffix.
                                txt += this.ResolverInfo.ResolveDependentNewsInfo(newsInfo, (orderNumber % 2 == 1 && this.AlternatingTemplateText != "" ? this.AlternatingTemplateText : this.TemplateText));
                                isFirst = false;
                            }
                            else
                            {
                                txt += this.Separator + this.ResolverInfo.ResolveDependentNewsInfo(newsInfo, (orderNumber % 2 == 1 && this.AlternatingTemplateText != "" ? this.AlternatingTemplateText : this.TemplateText));
                            }
                            // Advanced once per item, after that item is resolved, so the resolver
                            // stays in step with the loop index.
                            this.ResolverInfo.NextOrderNumber();
                        }
                        txt += this.Suffix;
                    }

                    td.Text = txt;
                    table.Rows.Add(tr);
                }
                else
                {
                    // cell is the column in the current row and row is that row's index; a new
                    // TableRow is created and attached whenever cell returns to 0.
                    TableRow tr = null;
                    int row = 0;
                    int cell = 0;
                    for (int i = 0; i < newsList.Count; i++)
                    {
                        if (cell == 0)
                        {
                            tr = new TableRow();
                            table.Rows.Add(tr);
                        }
                        TableCell td = new TableCell();
                        tr.Cells.Add(td);
                        td.VerticalAlign = VerticalAlign.Top;
                        // Alternation here goes by row index, so whole rows alternate. Each cell
                        // carries its own Prefix and Suffix and is top-aligned.
                        td.Text = this.Prefix + this.ResolverInfo.ResolveDependentNewsInfo(newsList[i], (row % 2 == 1 && this.AlternatingTemplateText != "" ? this.AlternatingTemplateText : this.TemplateText)) + this.Suffix;
                        this.ResolverInfo.NextOrderNumber();

                        cell += 1;
                        // Starts a new row after MaxCell cells. With MaxCell 2 and 5 items the
                        // rows hold 2, 2 and 1 items, and row 1 uses the alternate template.
                        if (cell >= this.MaxCell)
                        {
                            row += 1;
                            cell = 0;
                        }
                    }

                    // Pads the final row with empty cells up to MaxCell; in the 5-item, MaxCell 2
                    // example one empty cell is added.
                    if (cell > 0 && cell < this.MaxCell)
                    {
                        for (; cell < this.MaxCell; cell++)
                        {
                            TableCell td = new TableCell();
                            tr.Cells.Add(td);
                        }
                    }
                }
                // Only the inner table reaches the output; this override never renders the
                // control's own Table markup.
                table.RenderControl(output);
            }
            else
            {
                // Written without encoding, so DefaultValue can carry HTML.
                output.Write(this.DefaultValue);
                return;
            }
        }

        #endregion
    }

    /// <summary>
    /// ListDependentNews 控件设计类。
    /// </summary>
    /// <remarks>
    /// 这个类实现了 ListDependentNews 控件的设计时试图。
    /// </remarks>  
    public class ListDependentNewsDesigner : ControlDesigner
    {
        /// <summary>
        /// The ListDependentNews being designed, assigned in Initialize and read on each preview.
        /// </summary>
        private ListDependentNews listFile = null;
        /// <summary>
        /// How many sample items the preview shows.
        /// </summary>
        private int Count = 10;
        /// <summary>
        /// The run-time resolver type, reused for the preview; a new instance is made on each
        /// GetDesignTimeHtml call.
        /// </summary>
        private Pages.ResolverDependentNewsInfo ResolverInfo = null;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public ListDependentNewsDesigner() 
        {
        }

        /// <summary>
        /// 初始化此设计器。
        /// </summary>
        /// <param name="component">设计器控制的控件（ListDependentNews 的一个实例）</param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // Because the cast comes first, a component that is not a ListDependentNews throws
            // before base initialisation.
            this.listFile = (ListDependentNews)component;
            base.Initialize(component);
        }

        /// <summary>
        /// 获取设计时期间用于向用户提供控件可视化表示形式的标记。
        /// </summary>
        public override string GetDesignTimeHtml()
        {
            // Exceptions are turned into their text and returned as the preview markup, so
            // template errors appear inside the designer.
            try
            {
                if (this.Count == 0)
                {
                    return this.listFile.DefaultValue;
                }
                // A new resolver for each preview, so nothing from an earlier preview carries
                // over; its count is set to the number of sample items.
                this.ResolverInfo = new Alrolix.Website.Pages.ResolverDependentNewsInfo();
                this.ResolverInfo.DescOrderNumber = this.Count;
                System.IO.StringWriter txtwriter = new System.IO.StringWriter();
                HtmlTextWriter output = new HtmlTextWriter(txtwriter);

                // 创建表格
                Table table = new Table();
                // Same table setup as Render, so the preview shows the control's style and
                // attributes.
                table.ApplyStyle(this.listFile.ControlStyle);
                table.CopyBaseAttributes(this.listFile);
                if (this.listFile.MaxCell == 1)
                {
                    // 不分行列
                    TableRow tr = new TableRow();
                    TableCell td = new TableCell();
                    tr.Cells.Add(td);
                    string txt = "";
                    if (this.Count > 0)
                    {
                        txt = this.listFile.Prefix;
                        bool isFirst = true;
                        for (int orderNumber = 0; orderNumber < this.Count; orderNumber++)
                        {

                            if (isFirst)
                            {
                                // Every entry is resolved from the same static sample item held by
                                // the designer resolver; entries differ only in the template
                                // chosen and in the resolver's state.
                                txt += this.ResolverInfo.ResolveDependentNewsInfo(Alrolix.Website.WebControls.Designer.ResolverDependentNewsInfo.dependentNewsInfo, (orderNumber % 2 == 1 && this.listFile.AlternatingTemplateText != "" ? this.listFile.AlternatingTemplateText : this.listFile.TemplateText));
                                isFirst = false;
                            }
                            else
                            {
                                txt += this.listFile.Separator + this.ResolverInfo.ResolveDependentNewsInfo(Alrolix.Website.WebControls.Designer.ResolverDependentNewsInfo.dependentNewsInfo, (orderNumber % 2 == 1 && this.listFile.AlternatingTemplateText != "" ? this.listFile.AlternatingTemplateText : this.listFile.TemplateText));
                            }
                            this.ResolverInfo.NextOrderNumber();
                        }
                        txt += this.listFile.Suffix;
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
                        // Uses row-based alternation and per-cell Prefix and Suffix as at run
                        // time; these preview cells are not given the top vertical alignment that
                        // Render sets.
                        td.Text = this.listFile.Prefix + this.ResolverInfo.ResolveDependentNewsInfo(Alrolix.Website.WebControls.Designer.ResolverDependentNewsInfo.dependentNewsInfo, (row % 2 == 1 && this.listFile.AlternatingTemplateText != "" ? this.listFile.AlternatingTemplateText : this.listFile.TemplateText)) + this.listFile.Suffix;
                        this.ResolverInfo.NextOrderNumber();

                        cell += 1;
                        if (cell >= this.listFile.MaxCell)
                        {
                            row += 1;
                            cell = 0;
                        }
                    }

                    // Pads the last row; with ten samples and MaxCell 3 the rows hold 3, 3, 3 and
                    // 1 items, and two empty cells complete the last row.
                    if (cell > 0 && cell < this.listFile.MaxCell)
                    {
                        for (; cell < this.listFile.MaxCell; cell++)
                        {
                            TableCell td = new TableCell();
                            tr.Cells.Add(td);
                        }
                    }
                }
                // Rendered into the StringWriter set up above and returned as the preview markup;
                // keep this layout matched with Render so the preview stays accurate.
                table.RenderControl(output);
                return txtwriter.ToString();
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the visible preview.
                return ex.ToString();
            }
        }
    }
}
