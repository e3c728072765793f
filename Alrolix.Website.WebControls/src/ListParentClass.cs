/*
 * Renders a list of news classes as an HTML table, taking the entries from the hosting page and
 * formatting each one through a template resolver. At render time the control works out the page's
 * type and asks a List or Show page for the classes under the current class's ParentNewsClassID.
 * It then lays them out either all in one cell joined by Separator, or one entry per cell with
 * MaxCell cells to a row. Prefix, Suffix and the two templates are applied differently in those
 * two layouts. The companion designer builds the same layout from a fixed number of sample entries
 * so the control can be previewed at design time.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Alrolix.Website.WebControls.Designer;
using System.Web.UI.Design;

namespace Alrolix.Website.WebControls
{
    /// <summary>
    /// 实现获取母分类信息列表并实现显示的服务器控件。
    /// </summary>
    [
    ToolboxData("<{0}:ListParentClass runat=server></{0}:ListParentClass>"),
    Designer(typeof(ListParentClassDesigner))
    ]
    public class ListParentClass : System.Web.UI.WebControls.Table
    {
        /// <summary>
        /// When true and the current class's parent is NewsClass.RootID, Render never fetches a
        /// list, so DefaultValue is written instead.
        /// </summary>
        private bool _HidFirst = false;
        /// <summary>
        /// 指示是否禁止显示一级分类节点。
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        DefaultValue(false),
        Description("指示是否禁止显示一级分类节点。")
        ]
        public bool HidFirst
        {
            get
            {
                return this._HidFirst;
            }
            set
            {
                this._HidFirst = value;
            }
        }
        /// <summary>
        /// In the single-cell layout (MaxCell 1) this is written once before all entries; in the
        /// grid layout it is put in front of every cell.
        /// </summary>
        private string _Prefix = "";
        /// <summary>
        /// 前缀。
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        DefaultValue(""),
        Description("前缀。"),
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
        /// The default wraps each entry in a list-item link and holds {URL} and {Name} tokens; the
        /// text is passed with each entry to ResolveNewsClassInfo.
        /// </summary>
        private string _TemplateText = "<li><a href='{URL}' target='_self' style='text-decoration: none; color:black;white-space:nowrap;'>{Name}</a></li>";
        /// <summary>
        /// 模板文本。此模板应用到每条要显示的记录。
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        DefaultValue("<li><a href='{URL}' target='_self' style='text-decoration: none; color:black;white-space:nowrap;'>{Name}</a></li>"),
        Description("模板文本。此模板应用到每条要显示的记录。"),
        Editor(typeof(Alrolix.Website.WebControls.Design.NewsClassTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))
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
        /// Used only when not empty: the single-cell layout picks it for odd entry indexes, the
        /// grid layout for odd row indexes.
        /// </summary>
        private string _AlternatingTemplateText = "";
        /// <summary>
        /// 用于显示交替项的模板文本。
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        DefaultValue(""),
        Description("用于显示交替项的模板文本。"),
        Editor(typeof(Alrolix.Website.WebControls.Design.NewsClassTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))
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
        /// Only the single-cell layout reads this; the grid layout puts each entry in its own cell
        /// with no separator.
        /// </summary>
        private string _Separator = "";
        /// <summary>
        /// 分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        DefaultValue(""),
        Description("分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。"),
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
        /// <summary>
        /// Like Prefix, this closes the whole list in the single-cell layout but is appended to
        /// every cell in the grid layout.
        /// </summary>
        private string _Suffix = "";
        /// <summary>
        /// 后缀。
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        DefaultValue(""),
        Description("后缀。"),
        Editor(typeof(Alrolix.Website.WebControls.Design.StringEditor), typeof(System.Drawing.Design.UITypeEditor)),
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
        /// Written to the output as-is, with no encoding, whenever there is no list or the list has
        /// no entries.
        /// </summary>
        private string _DefaultValue = "";
        /// <summary>
        /// 当无记录可显示时显示这个 HTML 代码。
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        DefaultValue(""),
        Description("当无记录可显示时显示这个 HTML 代码。")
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
        /// A value of 1 selects the single-cell layout; every other value, up to the byte limit of
        /// 255, selects the grid layout.
        /// </summary>
        private byte _MaxCell = 1;
        /// <summary>
        /// 指示每行最大显示列数。
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        DefaultValue(typeof(byte), "1"),
        Description("指示每行最大显示列数。")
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
        /// Copied to the Wrap property of each cell that holds an entry; padding cells keep their
        /// default.
        /// </summary>
        private bool _CellWrap = true;
        /// <summary>
        /// 指示在单元格显示的内容是否允许换行。
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        DefaultValue(true),
        Description("指示在单元格显示的内容是否允许换行。")
        ]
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
        /// 解析器
        /// </summary>
        private Alrolix.Website.Pages.ResolverNewsClassInfo ResolverInfo = new Alrolix.Website.Pages.ResolverNewsClassInfo();

        /// <summary>
        /// 当前页面的类型。
        /// </summary>
        private Alrolix.Website.WebControls.PageType PageType
        {
            get
            {
                // The checks run in order and the first match wins; the Default, Page and Unknow
                // results all reach the default branch of Render.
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
            // Stays null unless a List or Show page supplies entries; a null or empty array leads
            // to DefaultValue being written.
            Alrolix.Website.News.NewsClassInfo[] nsList = null;
            switch (this.PageType)
            {
                case PageType.List:
                    Alrolix.Website.Pages.List p2 = (Alrolix.Website.Pages.List)this.Page;
                    // The list is fetched unless both the parent is the root and HidFirst is set;
                    // so with HidFirst false a root-level class still gets its list.
                    if (p2.NewsClassInfo.ParentNewsClassID != Alrolix.Website.News.NewsClass.RootID || HidFirst == false)
                    {
                        // Asks the page for the classes filed under the current class's
                        // ParentNewsClassID.
                        nsList = p2.GetSubNewsClass(p2.NewsClassInfo.ParentNewsClassID);
                    }
                    break;
                case PageType.Show:
                    Alrolix.Website.Pages.Show p3 = (Alrolix.Website.Pages.Show)this.Page;
                    if (p3.NewsClassInfo.ParentNewsClassID != Alrolix.Website.News.NewsClass.RootID || HidFirst == false)
                    {
                        nsList = p3.GetSubNewsClass(p3.NewsClassInfo.ParentNewsClassID);
                    }
                    break;
                default:
                    // Any other page type gets an inline red error message and nothing else,
                    // because the method returns here.
                    output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
                    return;
            }
            if (nsList != null && nsList.Length > 0)
            {
                //------------------------------------------------
                ResolverInfo.DescOrderNumber = nsList.Length;
                // A fresh Table is built, and base.Render is never called, so this table is the
                // only markup written; copying the control's style and base attributes lets it
                // carry the control's look.
                Table table = new Table();
                table.ApplyStyle(this.ControlStyle);
                table.CopyBaseAttributes(this);
                // The single-cell path builds the whole text as one string; for example, three
                // entries with a non-empty alternating template give Prefix + T(0) + Separator +
                // A(1) + Separator + T(2) + Suffix.
                if (this.MaxCell == 1)
                {
                    TableRow r = new TableRow();
                    TableCell c = new TableCell();
                    r.Cells.Add(c);
                    c.Wrap = CellWrap;
                    string t = "";
                    if (nsList != null && nsList.Length > 0)
                    {
                        t = Prefix;
                        bool isFirst = true;
                        for (int k = 0; k < nsList.Length; k++)
                        {
                            Alrolix.Website.News.NewsClassInfo item = nsList[k];
                            // isFirst keeps the Separator out of the text before the first entry,
                            // so separators appear only between neighbours.
                            if (isFirst)
                            {
                                t += ResolverInfo.ResolveNewsClassInfo(item, k % 2 == 1 && AlternatingTemplateText != "" ? AlternatingTemplateText : TemplateText);
                                isFirst = false;
                            }
                            else
                                t += Separator + ResolverInfo.ResolveNewsClassInfo(item, k % 2 == 1 && AlternatingTemplateText != "" ? AlternatingTemplateText : TemplateText);
                            // Called once per entry, after that entry is resolved, so the resolver
                            // sees the entries in the same order as they are written.
                            ResolverInfo.NextOrderNumber();
                        }
                        t += Suffix;
                    }
                    c.Text = t;
                    table.Rows.Add(r);
                }
                else
                {
                    // r is replaced each time cell returns to 0, so each new row is created before
                    // its first cell is added.
                    TableRow r = null;
                    int row = 0;
                    int cell = 0;
                    for (int i = 0; i < nsList.Length; i++)
                    {
                        if (cell == 0)
                        {
                            r = new TableRow();
                            table.Rows.Add(r);
                        }
                        TableCell c = new TableCell();
                        r.Cells.Add(c);
                        c.Wrap = CellWrap;
                        // Cells are top-aligned so entries of different heights line up along the
                        // top of each row.
                        c.VerticalAlign = VerticalAlign.Top;
                        // The alternating template is chosen by the row index, not the entry index, so
                        // every cell in a row shares the same template.
                        c.Text = this.Prefix + ResolverInfo.ResolveNewsClassInfo(nsList[i], row % 2 == 1 && AlternatingTemplateText != "" ? AlternatingTemplateText : TemplateText) + this.Suffix;
                        // Advanced once per entry, matching the single-cell path.
                        this.ResolverInfo.NextOrderNumber();
                        cell++;
                        // For example, 7 entries with MaxCell 3 give rows of 3, 3 and 1 cells, and
                        // row runs 0, 1, 2.
                        if (cell >= this.MaxCell)
                        {
                            row++;
                            cell = 0;
                        }
                    }
                    // Pads the last, partly filled row with empty cells; in the 7-entry, MaxCell-3
                    // example the final row gets 2 empty cells so every row has 3. r is never null
                    // here, because cell > 0 means a row was created.
                    if (cell > 0 && cell < MaxCell)
                    {
                        for (; cell < MaxCell; cell++)
                        {
                            TableCell c = new TableCell();
                            r.Cells.Add(c);
                        }
                    }
                }
                // Only the table built above is rendered; its rows exist only for this call.
                table.RenderControl(output);
                //------------------------------------------------
            }
            else
            {
                // Reached both when the list is empty and when HidFirst kept it from being
                // fetched.
                output.Write(this._DefaultValue);
            }
        }
    }

    /// <summary>
    /// 用于描述 ListParentClass 服务器控件的设计器。
    /// </summary>
    public class ListParentClassDesigner : System.Web.UI.Design.ControlDesigner
    {
        /// <summary>
        /// Keeps the control being designed so GetDesignTimeHtml can read its current property
        /// values.
        /// </summary>
        private ListParentClass listClass = null;
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // The cast assumes the designer is attached only to a ListParentClass, as the Designer
            // attribute on that class arranges.
            this.listClass = (ListParentClass)component;
            base.Initialize(component);
        }
        /// <summary>
        /// 假设解析的模板数量。
        /// </summary>
        private int Count = 10;
        /// <summary>
        /// 解释器
        /// </summary>
        Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo ResolverInfo = null;
        /// <summary>
        /// 返回要在设计时显示的对应的HTML值。
        /// </summary>
        /// <returns></returns>
        public override string GetDesignTimeHtml()
        {
            try
            {
                if (this.Count == 0)
                {
                    return this.listClass.DefaultValue;
                }
                //------------------------------------------------
                this.ResolverInfo = new ResolverNewsClassInfo();
                // The preview treats Count sample entries as the whole list, just as Render uses
                // the real entry count.
                this.ResolverInfo.DescOrderNumber = Count;
                // The table is rendered into a StringWriter, because the designer must return HTML
                // as a string and not write to a response.
                System.IO.StringWriter output = new System.IO.StringWriter();
                System.Web.UI.HtmlTextWriter writer = new HtmlTextWriter(output);
                Table table = new Table();
                table.ApplyStyle(this.listClass.ControlStyle);
                table.CopyBaseAttributes(this.listClass);
                if (this.listClass.MaxCell == 1)
                {
                    TableRow r = new TableRow();
                    TableCell c = new TableCell();
                    r.Cells.Add(c);
                    c.Wrap = this.listClass.CellWrap;
                    string t = "";
                    if (this.Count > 0)
                    {
                        t = this.listClass.Prefix;
                        bool isFirst = true;
                        for (int k = 0; k < this.Count; k++)
                        {
                            if (isFirst)
                            {
                                // Each sample entry resolves the same shared newsClassInfoList
                                // object, so entries differ only by template choice and the
                                // resolver's own order handling.
                                t += ResolverInfo.ResolveNewsClassInfo(Designer.ResolverNewsClassInfo.newsClassInfoList, k % 2 == 1 && listClass.AlternatingTemplateText != "" ? listClass.AlternatingTemplateText : listClass.TemplateText);
                                isFirst = false;
                            }
                            else
                                t += this.listClass.Separator + this.ResolverInfo.ResolveNewsClassInfo(Designer.ResolverNewsClassInfo.newsClassInfoList, k % 2 == 1 && listClass.AlternatingTemplateText != "" ? listClass.AlternatingTemplateText : listClass.TemplateText);
                            this.ResolverInfo.NextOrderNumber();
                        }
                        t += this.listClass.Suffix;
                    }
                    c.Text = t;
                    table.Rows.Add(r);
                }
                else
                {
                    TableRow r = null;
                    int row = 0;
                    int cell = 0;
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (cell == 0)
                        {
                            r = new TableRow();
                            table.Rows.Add(r);
                        }
                        TableCell c = new TableCell();
                        r.Cells.Add(c);
                        c.Wrap = this.listClass.CellWrap;
                        // Same grid layout as Render, but the preview cells are not given a top
                        // vertical alignment.
                        c.Text = this.listClass.Prefix + this.ResolverInfo.ResolveNewsClassInfo(Designer.ResolverNewsClassInfo.newsClassInfoList, row % 2 == 1 && listClass.AlternatingTemplateText != "" ? listClass.AlternatingTemplateText : listClass.TemplateText) + this.listClass.Suffix;
                        this.ResolverInfo.NextOrderNumber();
                        cell++;
                        if (cell >= this.listClass.MaxCell)
                        {
                            row++;
                            cell = 0;
                        }
                    }
                    if (cell > 0 && cell < this.listClass.MaxCell)
                    {
                        for (; cell < listClass.MaxCell; cell++)
                        {
                            TableCell c = new TableCell();
                            r.Cells.Add(c);
                        }
                    }
                }
                // Renders the preview table so it can be returned as a string in the next step.
                table.RenderControl(writer);
                //------------------------------------------------
                return output.ToString();
            }
            catch (Exception ex)
            {
                // Any exception is returned as text, so the design surface shows the error in
                // place of the preview.
                return ex.ToString();
            }
        }

    }
}
