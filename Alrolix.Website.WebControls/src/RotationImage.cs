/*
 * Renders a rotating set of news items, each shown as a framed title image with an optional line
 * of template text. Render works out which kind of page hosts the control and calls that page's
 * SearchNews with the filter, paging and sort properties below. For each item returned,
 * GetImageHtml builds a table of server controls, and Render turns it into an HTML string with
 * line breaks removed and passes it to AddHtml. The base Render runs only after every item has
 * been added. The shared ResolverInfo object fills the template placeholders and is given the item
 * count and advanced once per item, so items must be resolved in result order. When the search
 * returns nothing, DefaultValue is written instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.ComponentModel.Design;
using Alrolix.Website.Docuce;
using Alrolix.Website.News;
using Alrolix.Website.WebControls.Design;
using Alrolix.WebControls.HtmlRotator;
using Image = System.Web.UI.WebControls.Image;

namespace Alrolix.Website.WebControls
{
    /// <summary>
    /// 显示新闻缩小图片的控件。
    /// </summary>
    [ToolboxData("<{0}:RotationImage runat=server></{0}:RotationImage>")]
    [Designer(typeof(RotationImageDesigner))]
    public class RotationImage : HtmlRotator
    {
        #region Case one ==========属性==========

        #region NewsClassID 新闻分类编号
        /// <summary>
        /// News class searched by default. On List and Show pages with UseParameter set to true,
        /// the page's NewsClassInfo.ID replaces it; Default and Page pages always use this value.
        /// </summary>
        private Guid _NewsClassID = Guid.Empty;
        /// <summary>
        /// 新闻分类编号。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(Guid), "00000000-0000-0000-0000-000000000000")]
        [Description("新闻分类编号。")]
        [NotifyParentProperty(true)]
        public Guid NewsClassID
        {
            get { return _NewsClassID; }
            set { _NewsClassID = value; }
        }
        #endregion

        #region UseParameter 使用由 GET/POST 方法提交的参数
        /// <summary>
        /// Render reads this flag only in its List and Show branches; on other page types it has no
        /// effect.
        /// </summary>
        private bool _UseParameter = false;
        /// <summary>
        /// 指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）
        /// </summary>
        [Category("Data")]
        [DefaultValue(false)]
        [Description("指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）")]
        [NotifyParentProperty(true)]
        public bool UseParameter
        {
            get { return _UseParameter; }
            set { _UseParameter = value; }
        }
        #endregion

        #region SearchKeyword 搜索关键字
        /// <summary>
        /// Passed to SearchNews unchanged; the empty default goes through as an empty keyword.
        /// </summary>
        private string _SearchKeyword = "";
        /// <summary>
        /// 搜索关键字。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [Description("搜索关键字。")]
        [NotifyParentProperty(true)]
        public string SearchKeyword
        {
            get { return _SearchKeyword; }
            set { _SearchKeyword = value; }
        }
        #endregion

        #region BeginCreateTime 起始创建时间
        /// <summary>
        /// Together with _EndCreateTime this bounds the creation time passed to SearchNews; the
        /// defaults span the whole DateTime range.
        /// </summary>
        private DateTime _BeginCreateTime = DateTime.MinValue;
        /// <summary>
        /// 起始新闻创建时间。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(DateTime), "1-1-1 00:00:00")]
        [Description("起始新闻创建时间。")]
        [NotifyParentProperty(true)]
        public DateTime BeginCreateTime
        {
            get { return _BeginCreateTime; }
            set { _BeginCreateTime = value; }
        }
        #endregion

        #region EndCreateTime 结束创建时间
        private DateTime _EndCreateTime = DateTime.MaxValue;
        /// <summary>
        /// 结束新闻创建时间。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(DateTime), "9999-12-31 23:59:59")]
        [Description("结束新闻创建时间。")]
        [NotifyParentProperty(true)]
        public DateTime EndCreateTime
        {
            get { return _EndCreateTime; }
            set { _EndCreateTime = value; }
        }
        #endregion

        #region BeginEventTime 起始发生时间
        /// <summary>
        /// Together with _EndEventTime this bounds the event time passed to SearchNews; the
        /// defaults span the whole DateTime range, as for the creation-time pair.
        /// </summary>
        private DateTime _BeginEventTime = DateTime.MinValue;
        /// <summary>
        /// 起始发生时间。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(DateTime), "1-1-1 00:00:00")]
        [Description("起始发生时间。")]
        [NotifyParentProperty(true)]
        public DateTime BeginEventTime
        {
            get { return _BeginEventTime; }
            set { _BeginEventTime = value; }
        }
        #endregion

        #region EndEventTime 结束发生时间
        private DateTime _EndEventTime = DateTime.MaxValue;
        /// <summary>
        /// 结束发生时间。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(DateTime), "9999-12-31 23:59:59")]
        [Description("结束发生时间。")]
        [NotifyParentProperty(true)]
        public DateTime EndEventTime
        {
            get { return _EndEventTime; }
            set { _EndEventTime = value; }
        }
        #endregion

        #region IsTopNews 指示是否头条新闻
        /// <summary>
        /// Three-state top-news filter passed to SearchNews as it is.
        /// </summary>
        private TrinomialType _IsTopNews = TrinomialType.YesOrNo;
        /// <summary>
        /// 指示新闻是否头条新闻。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(TrinomialType), "YesOrNo")]
        [Description("指示新闻是否头条新闻。")]
        [NotifyParentProperty(true)]
        public TrinomialType IsTopNews
        {
            get { return _IsTopNews; }
            set { _IsTopNews = value; }
        }
        #endregion

        #region IsSubjectImage 指示新闻是否有标题图片
        /// <summary>
        /// Defaults to Yes, so by default the search asks for news that has a title image.
        /// </summary>
        private TrinomialType _IsSubjectImage = TrinomialType.Yes;
        /// <summary>
        /// 指示新闻是否有标题图片。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(TrinomialType), "Yes")]
        [Description("指示新闻是否有标题图片。")]
        [NotifyParentProperty(true)]
        public TrinomialType IsSubjectImage
        {
            get { return _IsSubjectImage; }
            set { _IsSubjectImage = value; }
        }
        #endregion

        #region OrderField 结果排序字段
        /// <summary>
        /// Sort field and the _Order direction flag are passed as the last two SearchNews
        /// arguments.
        /// </summary>
        private NewsSortFieldType _OrderField = NewsSortFieldType.CreateTime;
        /// <summary>
        /// 指示搜索结果按照此字段进行排序。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(NewsSortFieldType), "CreateTime")]
        [Description("指示搜索结果按照此字段进行排序。")]
        [NotifyParentProperty(true)]
        public NewsSortFieldType OrderField
        {
            get { return _OrderField; }
            set { _OrderField = value; }
        }
        #endregion

        #region Order 结果排序方式
        private bool _Order = false;
        /// <summary>
        /// 指示搜索结果的排序方式（true 升序排序；false 降序排序）。
        /// </summary>
        [Category("Data")]
        [DefaultValue(false)]
        [Description("指示搜索结果的排序方式（true 升序排序；false 降序排序）。")]
        [NotifyParentProperty(true)]
        public bool Order
        {
            get { return _Order; }
            set { _Order = value; }
        }
        #endregion

        #region StartRecord 从第几条记录开始
        /// <summary>
        /// Zero-based offset passed straight to SearchNews as the first record to return.
        /// </summary>
        private int _StartRecord = 0;
        /// <summary>
        /// 从其开始的从零开始的记录号。
        /// </summary>
        [Category("Data")]
        [DefaultValue(0)]
        [Description("从其开始的从零开始的记录号。")]
        [NotifyParentProperty(true)]
        public int StartRecord
        {
            get { return _StartRecord; }
            set { _StartRecord = value; }
        }
        #endregion

        #region Count 最大获取的记录数
        /// <summary>
        /// Render maps -1 to int.MaxValue before calling SearchNews; any other value, including 0,
        /// is passed as it is.
        /// </summary>
        private int _Count = -1;
        /// <summary>
        /// 最大获取的新闻数量。取值为 -1 表示无限制，获取所有符合条件的数据。
        /// </summary>
        [Category("Data")]
        [DefaultValue(-1)]
        [Description("最大获取的新闻数量。取值为 -1 表示无限制，获取所有符合条件的数据。")]
        [NotifyParentProperty(true)]
        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }
        #endregion

        #region TemplateText 用于显示记录的模板
        /// <summary>
        /// Resolved for each news item by ResolverInfo.ResolveNewsInfo into the text cell. When
        /// null or empty, GetImageHtml leaves the text cell out of the layout.
        /// </summary>
        private string _TemplateText = "<a href='{URL}' target='_blank' style='text-decoration: none; color:{SubjectColor};'>{Subject:20}</a>";
        /// <summary>
        /// 模板文本。此模板应用到每条要显示的记录。
        /// </summary>
        [Category("Data")]
        [DefaultValue("<a href='{URL}' target='_blank' style='text-decoration: none; color:{SubjectColor};'>{Subject:20}</a>")]
        [Description("模板文本。此模板应用到每条要显示的记录。")]
        [EditorAttribute(typeof(NewsTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        public string TemplateText
        {
            get { return _TemplateText; }
            set { _TemplateText = value; }
        }
        #endregion

        #region TemplateHorizontalAlign 模板文本水平对齐方式
        /// <summary>
        /// Applies only to the text cell; the image cell is always centred horizontally and
        /// vertically.
        /// </summary>
        private HorizontalAlign _TemplateHorizontalAlign = HorizontalAlign.Center;
        /// <summary>
        /// 模板文本水平对齐方式。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(HorizontalAlign), "Center")]
        [Description("模板文本水平对齐方式。")]
        [NotifyParentProperty(true)]
        public HorizontalAlign TemplateHorizontalAlign
        {
            get { return _TemplateHorizontalAlign; }
            set { _TemplateHorizontalAlign = value; }
        }
        #endregion

        #region TemplateVerticalAlign 模板文本垂直对齐方式
        private VerticalAlign _TemplateVerticalAlign = VerticalAlign.Middle;
        /// <summary>
        /// 模板文本垂直对齐方式。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(VerticalAlign), "Middle")]
        [Description("模板文本垂直对齐方式。")]
        [NotifyParentProperty(true)]
        public VerticalAlign TemplateVerticalAlign
        {
            get { return _TemplateVerticalAlign; }
            set { _TemplateVerticalAlign = value; }
        }
        #endregion

        #region DefaultValue 默认 HTML 代码
        /// <summary>
        /// Written in place of the rotator when the search returns null or no items, with all
        /// carriage returns and line feeds removed.
        /// </summary>
        private string _DefaultValue = "";
        /// <summary>
        /// 当无记录可显示时显示这个 HTML 代码。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [Description("当无记录可显示时显示这个 HTML 代码。")]
        [NotifyParentProperty(true)]
        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }
        #endregion

        #region ImageWidth 标题图片宽度
        /// <summary>
        /// Unit.Empty leaves the image width unset. In ThumbnailImage mode any other value also
        /// becomes the Width URL parameter.
        /// </summary>
        private Unit _ImageWidth = Unit.Empty;
        /// <summary>
        /// 图片尺寸（宽度）。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue(typeof(Unit), "")]
        [Description("图片尺寸（宽度）。")]
        [NotifyParentProperty(true)]
        public Unit ImageWidth
        {
            get { return _ImageWidth; }
            set { _ImageWidth = value; }
        }
        #endregion

        #region ImageHeight 标题图片高度
        /// <summary>
        /// Works like _ImageWidth but for height and the Height URL parameter.
        /// </summary>
        private Unit _ImageHeight = Unit.Empty;
        /// <summary>
        /// 图片尺寸（高度）。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue(typeof(Unit), "")]
        [Description("图片尺寸（高度）。")]
        [NotifyParentProperty(true)]
        public Unit ImageHeight
        {
            get { return _ImageHeight; }
            set { _ImageHeight = value; }
        }
        #endregion

        #region ImageBorderColor 图片边框颜色
        /// <summary>
        /// The border colour, width and style are assigned to the image every time, even when they
        /// still hold their empty defaults.
        /// </summary>
        private Color _ImageBorderColor = Color.Empty;
        /// <summary>
        /// 图片边框颜色。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue(typeof(Color), "Empty")]
        [Description("图片边框颜色。")]
        [NotifyParentProperty(true)]
        public Color ImageBorderColor
        {
            get { return _ImageBorderColor; }
            set { _ImageBorderColor = value; }
        }
        #endregion

        #region ImageBorderWidth 图片边框宽度
        private Unit _ImageBorderWidth = Unit.Empty;
        /// <summary>
        /// 图片边框宽度。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue(typeof(Unit), "")]
        [Description("图片边框宽度。")]
        [NotifyParentProperty(true)]
        public Unit ImageBorderWidth
        {
            get { return _ImageBorderWidth; }
            set { _ImageBorderWidth = value; }
        }
        #endregion

        #region ImageBorderStyle 图片边框样式
        private BorderStyle _ImageBorderStyle = BorderStyle.None;
        /// <summary>
        /// 图片边框样式。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue(typeof(BorderStyle), "None")]
        [Description("图片边框样式。")]
        [NotifyParentProperty(true)]
        public BorderStyle ImageBorderStyle
        {
            get { return _ImageBorderStyle; }
            set { _ImageBorderStyle = value; }
        }
        #endregion

        #region NoImageURL 替代图片
        /// <summary>
        /// Used as the image URL when the item's SubjectImage is an empty string.
        /// </summary>
        private string _NoImageURL = "";
        /// <summary>
        /// 当记录无标题图片时显示此替代图片。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue("")]
        [Description("当记录无标题图片时显示此替代图片。")]
        [NotifyParentProperty(true)]
        public string NoImageURL
        {
            get { return _NoImageURL; }
            set { _NoImageURL = value; }
        }
        #endregion

        #region BorderImageLeftURL 图片左侧边框
        /// <summary>
        /// Each border image URL adds a row or cell around the title image only when it is not an
        /// empty string.
        /// </summary>
        private string _BorderImageLeftURL = "";
        /// <summary>
        /// 图片主题的左侧边框。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue("")]
        [Description("图片主题的左侧边框。")]
        [NotifyParentProperty(true)]
        public string BorderImageLeftURL
        {
            get { return _BorderImageLeftURL; }
            set { _BorderImageLeftURL = value; }
        }
        #endregion

        #region BorderImageTopURL 图片上侧边框
        /// <summary>
        /// When set, the top border cell spans the left and right border columns that are also
        /// present.
        /// </summary>
        private string _BorderImageTopURL = "";
        /// <summary>
        /// 图片主题的上侧边框。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue("")]
        [Description("图片主题的上侧边框。")]
        [NotifyParentProperty(true)]
        public string BorderImageTopURL
        {
            get { return _BorderImageTopURL; }
            set { _BorderImageTopURL = value; }
        }
        #endregion

        #region BorderImageRightURL 图片右侧边框
        /// <summary>
        /// When set, adds a cell to the right of the title image in the middle row.
        /// </summary>
        private string _BorderImageRightURL = "";
        /// <summary>
        /// 图片主题的右侧边框。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue("")]
        [Description("图片主题的右侧边框。")]
        [NotifyParentProperty(true)]
        public string BorderImageRightURL
        {
            get { return _BorderImageRightURL; }
            set { _BorderImageRightURL = value; }
        }
        #endregion

        #region BorderImageBottomURL 图片下侧边框
        /// <summary>
        /// When set, adds a bottom row whose cell spans the same columns as the top row.
        /// </summary>
        private string _BorderImageBottomURL = "";
        /// <summary>
        /// 图片主题的下侧边框。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue("")]
        [Description("图片主题的下侧边框。")]
        [NotifyParentProperty(true)]
        public string BorderImageBottomURL
        {
            get { return _BorderImageBottomURL; }
            set { _BorderImageBottomURL = value; }
        }
        #endregion

        #region ImageLinkTemplateText 图片连接模板
        /// <summary>
        /// Resolved per item into the image link URL. If it trims to an empty string, the image is
        /// rendered without a link.
        /// </summary>
        private string _ImageLinkTemplateText = "{URL}";
        /// <summary>
        /// 图片连接模板文本，指示当用户点击标题图片的时候执行此项操作。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue("{URL}")]
        [Description("图片连接模板文本，指示当用户点击标题图片的时候执行此项操作。")]
        [NotifyParentProperty(true)]
        public string ImageLinkTemplateText
        {
            get { return _ImageLinkTemplateText; }
            set { _ImageLinkTemplateText = value; }
        }
        #endregion

        #region ImageLinkTarget 图片连接窗体方式
        /// <summary>
        /// Copied to the hyperlink Target, so it has no effect when ImageLinkTemplateText is blank.
        /// </summary>
        private string _ImageLinkTarget = "_blank";
        /// <summary>
        /// 当点击图片时，超级链接的打开窗体方式。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue("_blank")]
        [Description("当点击图片时，超级链接的打开窗体方式。")]
        [NotifyParentProperty(true)]
        public string ImageLinkTarget
        {
            get { return _ImageLinkTarget; }
            set { _ImageLinkTarget = value; }
        }
        #endregion

        #region PictureMode 图片显示模式
        /// <summary>
        /// Only ThumbnailImage changes the image URL, and only when the item has a SubjectImage;
        /// every other mode uses SubjectImage as it is.
        /// </summary>
        private PictureMode _PictureMode = PictureMode.Normal;
        /// <summary>
        /// 图片显示模式。
        /// </summary>
        [Category("标题图片")]
        [DefaultValue(typeof(PictureMode), "Normal")]
        [Description("图片显示模式。")]
        [NotifyParentProperty(true)]
        public PictureMode PictureMode
        {
            get { return _PictureMode; }
            set { _PictureMode = value; }
        }
        #endregion

        #region LayoutDirection 布局方向
        /// <summary>
        /// 指示图片与文本的布局方向。
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(DirectionType), "Vertical")]
        [Description("指示图片与文本的布局方向。")]
        [NotifyParentProperty(true)]
        public DirectionType LayoutDirection
        {
            get { return _LayoutDirection; }
            set { _LayoutDirection = value; }
        }
        /// <summary>
        /// Backing field for LayoutDirection, declared after the property it serves.
        /// </summary>
        private DirectionType _LayoutDirection = DirectionType.Vertical;
        #endregion

        #endregion

        #region Case two ==========私有方法==========

        #region PageType 页面类型
        /// <summary>
        /// 当前页面类型
        /// </summary>
        private PageType PageType
        {
            // Tests the hosting page against four page classes in turn, and the first match wins.
            // So a page that passes more than one test resolves to the earlier one. Any page
            // matching none gives Unknow, and Render then writes an error message.
            get
            {
                if (Page is Pages.Default)
                {
                    return WebControls.PageType.Default;
                }
                else if (Page is Pages.List)
                {
                    return WebControls.PageType.List;
                }
                else if (Page is Pages.Show)
                {
                    return WebControls.PageType.Show;
                }
                else if (Page is Pages.Page)
                {
                    return WebControls.PageType.Page;
                }
                else
                {
                    return WebControls.PageType.Unknow;
                }
            }
        }
        #endregion

        #region GetImageHtml 获取显示图片的代码
        /// <summary>
        /// Created once per control instance and shared across all GetImageHtml calls in a render.
        /// Render sets its DescOrderNumber and calls NextOrderNumber, so each ResolveNewsInfo call
        /// sees the state for the current item.
        /// </summary>
        private Pages.ResolverNewsInfo ResolverInfo = new Pages.ResolverNewsInfo();
        /// <summary>
        /// 获取显示图片的代码。
        /// </summary>
        /// <param name="newsInfo">新闻主体对象。</param>
        /// <returns>新闻标题链接对象。</returns>
        private Table GetImageHtml(NewsInfo newsInfo)
        {
            // The outer table is the layout. TableCell1 holds the framed image and TableCell2
            // holds the resolved template text. They are placed side by side or stacked, depending
            // on LayoutDirection.
            Table Table1 = new Table();
            // Copies the control's own style onto the outer table. The size, border and spacing
            // assignments that follow then override the matching parts of it.
            Table1.ApplyStyle(ControlStyle);
            Table1.Width = new Unit("100%");
            Table1.Height = new Unit("100%");
            Table1.BorderWidth = new Unit("0px");
            Table1.CellPadding = 0;
            Table1.CellSpacing = 0;
            TableRow TableRow1 = new TableRow();
            Table1.Rows.Add(TableRow1);

            TableCell TableCell1 = new TableCell();
            TableCell1.VerticalAlign = VerticalAlign.Middle; ;
            TableCell1.HorizontalAlign = HorizontalAlign.Center;
            TableCell TableCell2 = new TableCell();
            TableCell2.Width = new Unit("100%");
            TableCell2.HorizontalAlign = TemplateHorizontalAlign;
            TableCell2.VerticalAlign = TemplateVerticalAlign;
            // The template is resolved here even when it is empty; the switch below decides
            // whether the cell is used at all.
            TableCell2.Text = ResolverInfo.ResolveNewsInfo(newsInfo, TemplateText);

            // Horizontal puts the text cell in the same row after the image cell. Vertical puts it
            // in a second row. Any other value adds neither cell, so the item renders as an empty
            // table.
            switch (LayoutDirection)
            {
                case DirectionType.Horizontal:
                    TableRow1.Cells.Add(TableCell1);
                    if (TemplateText != null && TemplateText != "")
                    {
                        TableRow1.Cells.Add(TableCell2);
                    }
                    break;
                case DirectionType.Vertical:
                    TableRow1.Cells.Add(TableCell1);
                    if (TemplateText != null && TemplateText != "")
                    {
                        TableRow TableRow2 = new TableRow();
                        Table1.Rows.Add(TableRow2);
                        TableRow2.Cells.Add(TableCell2);
                    }
                    break;
            }


            // The inner table frames the title image with up to four border images. It has an
            // optional top row, a middle row of left border, image cell and right border, and an
            // optional bottom row.
            Table Table2 = new Table();
            Table2.BorderWidth = new Unit("0px");
            Table2.CellPadding = 0;
            Table2.CellSpacing = 0;
            TableCell1.Controls.Add(Table2);

            //上边
            if (BorderImageTopURL != "")
            {
                TableRow TableRow2 = new TableRow();
                Table2.Rows.Add(TableRow2);
                TableCell TableCell3 = new TableCell();
                // The top cell spans one column plus one for each side border present. For
                // example, with both left and right URLs set, colSpan is 3 and the top image sits
                // over all three middle cells. With neither set it stays 1 and ColumnSpan is left
                // at its default.
                int colSpan = 1;
                if (BorderImageLeftURL != ""){colSpan++;}
                if (BorderImageRightURL != ""){colSpan++;}
                if (colSpan > 1)
                {
                    TableCell3.ColumnSpan = colSpan;
                }
                TableRow2.Cells.Add(TableCell3);
                Image Image3 = new Image();
                Image3.ImageUrl = BorderImageTopURL;
                TableCell3.Controls.Add(Image3);
            }
            
            // The middle row is always added because it holds the title image cell.
            TableRow TableRow3 = new TableRow();
            Table2.Rows.Add(TableRow3);

            //左边
            if (BorderImageLeftURL != "")
            {
                TableCell TableCell6 = new TableCell();
                TableRow3.Cells.Add(TableCell6);
                Image Image2 = new Image();
                Image2.ImageUrl = BorderImageLeftURL;
                TableCell6.Controls.Add(Image2);
            }
            
            // This cell holds the title image, alone or wrapped in a hyperlink.
            TableCell TableCell4 = new TableCell();
            TableCell4.HorizontalAlign = HorizontalAlign.Center;
            TableCell4.VerticalAlign = VerticalAlign.Middle;
            TableRow3.Cells.Add(TableCell4);

            Image Image1 = new Image();
            // Width and height are set only when configured, so an empty Unit lets the image keep
            // its natural size.
            if (ImageWidth != Unit.Empty) { Image1.Width = ImageWidth; }
            if (ImageHeight != Unit.Empty) { Image1.Height = ImageHeight; }
            Image1.BorderColor = ImageBorderColor;
            Image1.BorderWidth = ImageBorderWidth;
            Image1.BorderStyle = ImageBorderStyle;
            // An empty SubjectImage falls back to NoImageURL; any other value is used, possibly
            // with size parameters added.
            if (newsInfo.SubjectImage != "")
            {
                if (this.PictureMode == PictureMode.ThumbnailImage)
                {
                    string newSWebURL = newsInfo.SubjectImage;
                    if (ImageWidth != Unit.Empty)
                    {
                        // The size parameters come from Unit.Value converted with Convert.ToInt32,
                        // so the unit type is dropped and fractions are rounded. For example,
                        // 120px gives "120" and 50% gives "50".
                        newSWebURL = Alrolix.Web.SetUriParameter(newSWebURL, "Width", Convert.ToInt32(ImageWidth.Value).ToString());
                    }
                    if (ImageHeight != Unit.Empty)
                    {
                        newSWebURL = Alrolix.Web.SetUriParameter(newSWebURL, "Height", Convert.ToInt32(ImageHeight.Value).ToString());
                    }
                    Image1.ImageUrl = newSWebURL;
                }
                else
                {
                    Image1.ImageUrl = newsInfo.SubjectImage;
                }
            }
            else
            {
                Image1.ImageUrl = NoImageURL;
            }
            // The alternate text comes from the item's image instruction, whichever image URL was
            // chosen.
            Image1.AlternateText = newsInfo.SubjectImageInstruction;
            
            // A non-blank link template wraps the image in a hyperlink whose URL is resolved from
            // this item; otherwise the image goes into the cell directly.
            if (ImageLinkTemplateText.Trim() != "")
            {
                HyperLink HyperLink1 = new HyperLink();
                HyperLink1.NavigateUrl = ResolverInfo.ResolveNewsInfo(newsInfo, ImageLinkTemplateText);
                HyperLink1.Target = ImageLinkTarget;
                HyperLink1.Controls.Add(Image1);
                TableCell4.Controls.Add(HyperLink1);
            }
            else
            {
                TableCell4.Controls.Add(Image1);
            }

            //右边
            if (BorderImageRightURL != "")
            {
                // The right border cell is added after the image cell, so it sits to the right of
                // the image in the middle row.
                TableCell TableCell5 = new TableCell();
                TableRow3.Cells.Add(TableCell5);
                Image Image4 = new Image();
                Image4.ImageUrl = BorderImageRightURL;
                TableCell5.Controls.Add(Image4);
            }

            //下边
            if (BorderImageBottomURL != "")
            {
                // Uses the same colSpan rule as the top row, so the top and bottom border images
                // line up across the same columns.
                TableRow TableRow4 = new TableRow();
                Table2.Rows.Add(TableRow4);
                TableCell TableCell7 = new TableCell();
                int colSpan = 1;
                if (BorderImageLeftURL != ""){colSpan++;}
                if (BorderImageRightURL != ""){colSpan++;}
                if (colSpan > 1)
                {
                    TableCell7.ColumnSpan = colSpan;
                }
                TableRow4.Cells.Add(TableCell7);
                Image Image5 = new Image();
                Image5.ImageUrl = BorderImageBottomURL;
                TableCell7.Controls.Add(Image5);
            }
            // Returns the layout table without adding it to the control tree. Render draws it
            // straight into a string writer.
            return Table1;
        }
        #endregion

        #endregion

        #region Case three ==========控件生成==========

        #region Render 生成控件
        /// <summary>
        /// 生成控件。
        /// </summary>
        /// <param name="output">设置输出。</param>
        protected override void Render(HtmlTextWriter output)
        {
            // Stays null until a page-type branch assigns it. The default branch returns before it
            // is used.
            NewsInfo[] newsInfos = null;
            switch (this.PageType)
            {
                case PageType.Page:
                    Pages.Page page = (Pages.Page)Page;
                    // Every branch passes ClassTypes.All, PublicOperationFields.All and
                    // int.MaxValue for the fixed arguments. It passes the paging and sort
                    // properties after them, with Count -1 mapped to int.MaxValue.
                    newsInfos = page.SearchNews(NewsClassID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime, IsTopNews, IsSubjectImage, ClassTypes.All, int.MaxValue, PublicOperationFields.All, int.MaxValue, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    break;
                case PageType.Default:
                    Pages.Default page1 = (Pages.Default)Page;
                    newsInfos = page1.SearchNews(NewsClassID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime, IsTopNews, IsSubjectImage, ClassTypes.All, int.MaxValue, PublicOperationFields.All, int.MaxValue, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    break;
                case PageType.List:
                    Pages.List page2 = (Pages.List)Page;
                    // With UseParameter set, the class comes from the List page's NewsClassInfo
                    // rather than the NewsClassID property.
                    if (UseParameter)
                    {
                        newsInfos = page2.SearchNews(page2.NewsClassInfo.ID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime, IsTopNews, IsSubjectImage, ClassTypes.All, int.MaxValue, PublicOperationFields.All, int.MaxValue, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    }
                    else
                    {
                        newsInfos = page2.SearchNews(NewsClassID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime, IsTopNews, IsSubjectImage, ClassTypes.All, int.MaxValue, PublicOperationFields.All, int.MaxValue, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    }
                    break;
                case PageType.Show:
                    Pages.Show page3 = (Pages.Show)Page;
                    // Same choice as the List branch, using the Show page's NewsClassInfo.
                    if (UseParameter)
                    {
                        newsInfos = page3.SearchNews(page3.NewsClassInfo.ID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime, IsTopNews, IsSubjectImage, ClassTypes.All, int.MaxValue, PublicOperationFields.All, int.MaxValue, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    }
                    else
                    {
                        newsInfos = page3.SearchNews(NewsClassID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime, IsTopNews, IsSubjectImage, ClassTypes.All, int.MaxValue, PublicOperationFields.All, int.MaxValue, StartRecord, Count == -1 ? int.MaxValue : Count, OrderField, Order);
                    }
                    break;
                default:
                    // Writes an inline error message and returns, so neither base.Render nor
                    // DefaultValue is output for an unsupported page.
                    output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.WebControls.PageType.Page”、“Alrolix.Website.WebControls.PageType.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
                    return;
            }
            //报告新闻描述条数。
            if (newsInfos != null && newsInfos.Length > 0)
            {
                // The resolver gets the total item count before any item is resolved.
                ResolverInfo.DescOrderNumber = newsInfos.Length;
                foreach (NewsInfo newsInfo in newsInfos)
                {
                    // Each item renders into its own StringWriter. The nested finally blocks close
                    // both writers even if rendering throws.
                    StringWriter writer = new StringWriter();
                    try
                    {
                        HtmlTextWriter htmlWriter = new HtmlTextWriter(writer);
                        try
                        {
                            GetImageHtml(newsInfo).RenderControl(htmlWriter);
                        }
                        finally
                        {
                            htmlWriter.Close();
                        }
                        // ToString is read after htmlWriter.Close has also closed the
                        // StringWriter; a StringWriter still returns its text after closing. All
                        // CR and LF characters are stripped before the fragment is passed to
                        // AddHtml.
                        AddHtml(writer.ToString().Replace("\r", "").Replace("\n", ""));
                    }
                    finally
                    {
                        writer.Close();
                    }
                    // Moves the resolver to the next item after this one is resolved, keeping its
                    // numbering in step with the result order.
                    ResolverInfo.NextOrderNumber();
                }
                // Runs once, after all fragments have been added through AddHtml.
                base.Render(output);
            }
            else
            {
                // DefaultValue is written as raw HTML with line breaks removed, and base.Render is
                // not called on this path.
                output.Write(DefaultValue.Replace("\r", "").Replace("\n", ""));
            }
        }
        #endregion

        #endregion
    }
}
