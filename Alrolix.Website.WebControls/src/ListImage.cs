/*
 * Renders news items as a grid of pictures with templated text, written out as an HTML table. At
 * render time it works out which kind of host page it sits on and calls that page's SearchNews
 * with the filter properties. It then lays the results out MaxCell items per row and pads the last
 * row with empty cells. Each item comes from GetImageHtml, which nests the picture in an optional
 * frame of border images and an optional hyperlink. The text and link templates are resolved
 * through one shared ResolverInfo, which Render primes with the result count and advances once per
 * item.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Alrolix.Website.WebControls.Design;


namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 新闻列表图片列表。
	/// </summary>
	[ToolboxData("<{0}:ListImage runat=server></{0}:ListImage>")]
	[Designer(typeof(Alrolix.Website.WebControls.ListImageDesigner))]
	public class ListImage : System.Web.UI.WebControls.Table
	{
		#region 变量定义...
		/// <summary>
		/// Passed to SearchNews as the class filter, except on List and Show pages with
		/// UseParameter set, where the page's NewsClassInfo.ID is passed instead.
		/// </summary>
		private System.Guid _NewsClassID = System.Guid.Empty;
		/// <summary>
		/// Read only in the List and Show branches of Render; on Page and Default hosts it has no
		/// effect.
		/// </summary>
		private bool _UseParameter = false;
		private string _SearchKeyword = "";
		/// <summary>
		/// The four date bounds default to DateTime.MinValue and DateTime.MaxValue and are passed
		/// to SearchNews unchanged in every branch.
		/// </summary>
		private System.DateTime _BeginCreateTime = System.DateTime.MinValue;
		private System.DateTime _EndCreateTime = System.DateTime.MaxValue;
		private System.DateTime _BeginEventTime = System.DateTime.MinValue;
		private System.DateTime _EndEventTime = System.DateTime.MaxValue;
		/// <summary>
		/// Both TrinomialType filters go straight into SearchNews; this control does not interpret
		/// them.
		/// </summary>
		private TrinomialType _IsTopNews = TrinomialType.YesOrNo;
		private TrinomialType _IsSubjectImage = TrinomialType.Yes;
		private Alrolix.Website.News.NewsSortFieldType _OrderField = Alrolix.Website.News.NewsSortFieldType.CreateTime;
		/// <summary>
		/// Passed as the last SearchNews argument together with OrderField.
		/// </summary>
		private bool _Order = false;
		/// <summary>
		/// Passed as the start-record argument without adjustment, so a negative value reaches
		/// SearchNews as given.
		/// </summary>
		private int _StartRecord = 0;
		/// <summary>
		/// Render turns -1 into Int32.MaxValue before the search. For example, -1 is sent as
		/// 2147483647 while 8 is sent as 8.
		/// </summary>
		private int _Count = -1;
		/// <summary>
		/// Resolved once per item by ResolverInfo.ResolveNewsInfo. When null or empty, GetImageHtml
		/// adds no text cell, so only the picture is shown.
		/// </summary>
		private string _TemplateText = "<a href='{URL}' target='_blank' style='text-decoration: none; color:{SubjectColor};'>{Subject:20}</a>";
		private HorizontalAlign _TemplateHorizontalAlign = HorizontalAlign.Center;
		private VerticalAlign _TemplateVerticalAlign = VerticalAlign.Middle;
		private string _DefaultValue = "";
		/// <summary>
		/// Items per row in Render. A value of 0 acts like 1: after the first item currentCell
		/// becomes 1, and 1 &gt;= 0 resets it, so every item starts a new row and no padding is
		/// added.
		/// </summary>
		private byte _MaxCell = 1; //1列
		/// <summary>
		/// Unit.Empty in either size means the image gets no explicit size and, in ThumbnailImage
		/// mode, no size query parameter.
		/// </summary>
		private System.Web.UI.WebControls.Unit _ImageWidth = System.Web.UI.WebControls.Unit.Empty;
		private System.Web.UI.WebControls.Unit _ImageHeight = System.Web.UI.WebControls.Unit.Empty;
		private System.Drawing.Color _ImageBorderColor = Color.Empty;
		private System.Web.UI.WebControls.Unit _ImageBorderWidth = System.Web.UI.WebControls.Unit.Empty;
		private System.Web.UI.WebControls.BorderStyle _ImageBorderStyle = BorderStyle.None;
		/// <summary>
		/// Used only when an item's SubjectImage equals the empty string.
		/// </summary>
		private string _NoImageURL = "";
		/// <summary>
		/// For each of the four frame URLs, the empty string means that side of the frame is left
		/// out; a non-empty value adds a row (top, bottom) or a cell (left, right) holding that
		/// image.
		/// </summary>
		private string _BorderImageLeftURL = "";
		private string _BorderImageTopURL = "";
		private string _BorderImageRightURL = "";
		private string _BorderImageBottomURL = "";
		/// <summary>
		/// Resolved through ResolverInfo like TemplateText. If it trims to empty, the picture is
		/// not wrapped in a link.
		/// </summary>
		private string _ImageLinkTemplateText = "{URL}";
		private string _ImageLinkTarget = "_blank";
		/// <summary>
		/// ThumbnailImage adds Width and Height parameters to the image URL; any other value uses
		/// SubjectImage as it is.
		/// </summary>
		private PictureMode _PictureMode = Alrolix.Website.WebControls.PictureMode.Normal;
		/// <summary>
		/// Horizontal puts the text cell to the right of the picture in the same row; Vertical puts
		/// it in a second row beneath.
		/// </summary>
		private DirectionType _Direction = DirectionType.Vertical;
		/// <summary>
		/// One instance serves every item of a Render pass. Its order-number state carries over
		/// from one item to the next, so item order matters.
		/// </summary>
		private Alrolix.Website.Pages.ResolverNewsInfo ResolverInfo = new Alrolix.Website.Pages.ResolverNewsInfo();
		#endregion

		#region 字段...
		/// <summary>
		/// 新闻分类编号。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(System.Guid), "00000000-0000-0000-0000-000000000000"),
		Description("新闻分类编号。"),
		NotifyParentProperty(true)]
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
		/// 指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）
		/// </summary>
		[Category("Data"),
		DefaultValue(false),
		Description("指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）"),
		NotifyParentProperty(true)]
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
		/// 搜索关键字。
		/// </summary>
		[Category("Data"),
		DefaultValue(""),
		Description("搜索关键字。"),
		NotifyParentProperty(true)]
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
		/// 起始新闻创建时间。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(System.DateTime), "1-1-1 00:00:00"),
		Description("起始新闻创建时间。"),
		NotifyParentProperty(true)]
		public System.DateTime BeginCreateTime
		{
			get
			{
				return this._BeginCreateTime;
			}
			set
			{
				this._BeginCreateTime = value;
			}
		}
		/// <summary>
		/// 结束新闻创建时间。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(System.DateTime), "9999-12-31 23:59:59"),
		Description("结束新闻创建时间。"),
		NotifyParentProperty(true)]
		public System.DateTime EndCreateTime
		{
			get
			{
				return this._EndCreateTime;
			}
			set
			{
				this._EndCreateTime = value;
			}
		}
		/// <summary>
		/// 起始发生时间。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(System.DateTime), "1-1-1 00:00:00"),
		Description("起始发生时间。"),
		NotifyParentProperty(true)]
		public System.DateTime BeginEventTime
		{
			get
			{
				return this._BeginEventTime;
			}
			set
			{
				this._BeginEventTime = value;
			}
		}
		/// <summary>
		/// 结束发生时间。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(System.DateTime), "9999-12-31 23:59:59"),
		Description("结束发生时间。"),
		NotifyParentProperty(true)]
		public System.DateTime EndEventTime
		{
			get
			{
				return this._EndEventTime;
			}
			set
			{
				this._EndEventTime = value;
			}
		}
		/// <summary>
		/// 指示新闻是否头条新闻。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(TrinomialType), "YesOrNo"),
		Description("指示新闻是否头条新闻。"),
		NotifyParentProperty(true)]
		public TrinomialType IsTopNews
		{
			get
			{
				return this._IsTopNews;
			}
			set
			{
				this._IsTopNews = value;
			}
		}

		/// <summary>
		/// 指示新闻是否有标题图片。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(TrinomialType), "Yes"),
		Description("指示新闻是否有标题图片。"),
		NotifyParentProperty(true)]
		public TrinomialType IsSubjectImage
		{
			get
			{
				return this._IsSubjectImage;
			}
			set
			{
				this._IsSubjectImage = value;
			}
		}

		/// <summary>
		/// 指示搜索结果按照此字段进行排序。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(Alrolix.Website.News.NewsSortFieldType), "CreateTime"),
		Description("指示搜索结果按照此字段进行排序。"),
		NotifyParentProperty(true)]
		public Alrolix.Website.News.NewsSortFieldType OrderField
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
		/// <summary>
		/// 指示搜索结果的排序方式（true 升序排序；false 降序排序）。
		/// </summary>
		[Category("Data"),
		DefaultValue(false),
		Description("指示搜索结果的排序方式（true 升序排序；false 降序排序）。"),
		NotifyParentProperty(true)]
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
		/// 从其开始的从零开始的记录号。
		/// </summary>
		[Category("Data"),
		DefaultValue(0),
		Description("从其开始的从零开始的记录号。"),
		NotifyParentProperty(true)]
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
		/// 最大获取的新闻数量。取值为 -1 表示无限制，获取所有符合条件的数据。
		/// </summary>
		[Category("Data"),
		DefaultValue(-1),
		Description("最大获取的新闻数量。取值为 -1 表示无限制，获取所有符合条件的数据。"),
		NotifyParentProperty(true)]
		public int Count
		{
			get
			{
				return _Count;
			}
			set
			{
				_Count = value;
			}
		}
		/// <summary>
		/// 模板文本。此模板应用到每条要显示的记录。
		/// </summary>
		[Category("Data"),
		DefaultValue("<a href='{URL}' target='_blank' style='text-decoration: none; color:{SubjectColor};'>{Subject:20}</a>"),
		Description("模板文本。此模板应用到每条要显示的记录。"),
		Editor(typeof(NewsTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor)),
		NotifyParentProperty(true)]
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
		/// 模板文本水平对齐方式。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(HorizontalAlign), "Center"),
		Description("模板文本水平对齐方式。"),
		NotifyParentProperty(true)]
		public HorizontalAlign TemplateHorizontalAlign
		{
			get
			{
				return this._TemplateHorizontalAlign;
			}
			set
			{
				this._TemplateHorizontalAlign = value;
			}
		}
		/// <summary>
		/// 模板文本垂直对齐方式。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(VerticalAlign), "Middle"),
		Description("模板文本垂直对齐方式。"),
		NotifyParentProperty(true)]
		public VerticalAlign TemplateVerticalAlign
		{
			get
			{
				return this._TemplateVerticalAlign;
			}
			set
			{
				this._TemplateVerticalAlign = value;
			}
		}
		/// <summary>
		/// 当无记录可显示时显示这个 HTML 代码。
		/// </summary>
		[Category("Data"),
		DefaultValue(""),
		Description("当无记录可显示时显示这个 HTML 代码。"),
		NotifyParentProperty(true)]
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
		[Category("Data"),
		DefaultValue(typeof(byte), "1"),
		Description("指示每行最大显示列数。"),
		NotifyParentProperty(true)]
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
		/// 图片尺寸（宽度）。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(typeof(Unit), ""),
		Description("图片尺寸（宽度）。"),
		NotifyParentProperty(true)]
		public Unit ImageWidth
		{
			get
			{
				return this._ImageWidth;
			}
			set
			{
				this._ImageWidth = value;
			}
		}
		/// <summary>
		/// 图片尺寸（高度）。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(typeof(Unit), ""),
		Description("图片尺寸（高度）。"),
		NotifyParentProperty(true)]
		public Unit ImageHeight
		{
			get
			{
				return this._ImageHeight;
			}
			set
			{
				this._ImageHeight = value;
			}
		}
		/// <summary>
		/// 图片边框颜色。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(typeof(System.Drawing.Color), "Empty"),
		Description("图片边框颜色。"),
		NotifyParentProperty(true)]
		public System.Drawing.Color ImageBorderColor
		{
			get
			{
				return this._ImageBorderColor;
			}
			set
			{
				this._ImageBorderColor = value;
			}
		}
		/// <summary>
		/// 图片边框宽度。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(typeof(Unit), ""),
		Description("图片边框宽度。"),
		NotifyParentProperty(true)]
		public Unit ImageBorderWidth
		{
			get
			{
				return this._ImageBorderWidth;
			}
			set
			{
				this._ImageBorderWidth = value;
			}
		}
		/// <summary>
		/// 图片边框样式。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(typeof(BorderStyle), "None"),
		Description("图片边框样式。"),
		NotifyParentProperty(true)]
		public BorderStyle ImageBorderStyle
		{
			get
			{
				return this._ImageBorderStyle;
			}
			set
			{
				this._ImageBorderStyle = value;
			}
		}
		/// <summary>
		/// 当记录无标题图片时显示此替代图片。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(""),
		Description("当记录无标题图片时显示此替代图片。"),
		NotifyParentProperty(true)]
		public string NoImageURL
		{
			get
			{
				return this._NoImageURL;
			}
			set
			{
				this._NoImageURL = value;
			}
		}
		/// <summary>
		/// 图片主题的左侧边框。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(""),
		Description("图片主题的左侧边框。"),
		NotifyParentProperty(true)]
		public string BorderImageLeftURL
		{
			get
			{
				return this._BorderImageLeftURL;
			}
			set
			{
				this._BorderImageLeftURL = value;
			}
		}
		/// <summary>
		/// 图片主题的上侧边框。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(""),
		Description("图片主题的上侧边框。"),
		NotifyParentProperty(true)]
		public string BorderImageTopURL
		{
			get
			{
				return this._BorderImageTopURL;
			}
			set
			{
				this._BorderImageTopURL = value;
			}
		}
		/// <summary>
		/// 图片主题的右侧边框。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(""),
		Description("图片主题的右侧边框。"),
		NotifyParentProperty(true)]
		public string BorderImageRightURL
		{
			get
			{
				return this._BorderImageRightURL;
			}
			set
			{
				this._BorderImageRightURL = value;
			}
		}
		/// <summary>
		/// 图片主题的下侧边框。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(""),
		Description("图片主题的下侧边框。"),
		NotifyParentProperty(true)]
		public string BorderImageBottomURL
		{
			get
			{
				return this._BorderImageBottomURL;
			}
			set
			{
				this._BorderImageBottomURL = value;
			}
		}
		/// <summary>
		/// 图片连接模板文本，指示当用户点击标题图片的时候执行此项操作。
		/// </summary>
		[Category("标题图片"),
		DefaultValue("{URL}"),
		Description("图片连接模板文本，指示当用户点击标题图片的时候执行此项操作。"),
		NotifyParentProperty(true)]
		public string ImageLinkTemplateText
		{
			get
			{
				return this._ImageLinkTemplateText;
			}
			set
			{
				this._ImageLinkTemplateText = value;
			}
		}
		/// <summary>
		/// 当点击图片时，超级链接的打开窗体方式。
		/// </summary>
		[Category("标题图片"),
		DefaultValue("_blank"),
		Description("当点击图片时，超级链接的打开窗体方式。"),
		NotifyParentProperty(true)]
		public string ImageLinkTarget
		{
			get
			{
				return this._ImageLinkTarget;
			}
			set
			{
				this._ImageLinkTarget = value;
			}
		}
		/// <summary>
		/// 图片显示模式。
		/// </summary>
		[Category("标题图片"),
		DefaultValue(typeof(PictureMode), "Normal"),
		Description("图片显示模式。"),
		NotifyParentProperty(true)]
		public PictureMode PictureMode
		{
			get
			{
				return this._PictureMode;
			}
			set
			{
				this._PictureMode = value;
			}
		}
		/// <summary>
		/// 指示图片与文本的布局方向。
		/// </summary>
		[Category("Data"),
		DefaultValue(typeof(DirectionType), "Vertical"),
		Description("指示图片与文本的布局方向。"),
		NotifyParentProperty(true)]
		public DirectionType Direction
		{
			get
			{
				return this._Direction;
			}
			set
			{
				this._Direction = value;
			}
		}
		#endregion

		/// <summary>
		/// 页面类型。
		/// </summary>
		private PageType PageType
		{
			get
			{
				// The more specific page types are tested before Alrolix.Website.Pages.Page. If
				// any of them derives from Page, it still gets its own PageType.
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
					// Unknow sends Render to its default branch, which writes an error message and
					// searches nothing.
					return PageType.Unknow;
				}
			}
		}

		#region 私有函数...
		/// <summary>
        /// 获取一条记录的 DataList HTML 输出内容。
        /// </summary>
        /// <param name="newsInfo">带显示的一条记录。</param>
		private System.Web.UI.WebControls.Table GetImageHtml(Alrolix.Website.News.NewsInfo newsInfo)
		{
			//外层表格。
			System.Web.UI.WebControls.Table outTable = new System.Web.UI.WebControls.Table();
			// Each item's outer table takes the control's own style as well as the grid table in
			// Render, so style set on the control shows at both levels.
			outTable.ApplyStyle(this.ControlStyle);
			// 100% width and height make the item fill the grid cell it is placed in.
			outTable.Width = new Unit("100%");
			outTable.Height = new Unit("100%");
			outTable.BorderWidth = new Unit("0px");
			outTable.CellPadding = 0;
			outTable.CellSpacing = 0;
			//标题内容表格。
			System.Web.UI.WebControls.TableRow row = new System.Web.UI.WebControls.TableRow();
			outTable.Rows.Add(row);
			System.Web.UI.WebControls.TableCell cellPic = new System.Web.UI.WebControls.TableCell();
			cellPic.VerticalAlign = VerticalAlign.Middle;
			cellPic.HorizontalAlign = HorizontalAlign.Center;
			System.Web.UI.WebControls.TableCell cellText = new System.Web.UI.WebControls.TableCell();
			cellText.Width = new Unit("100%");
			cellText.HorizontalAlign = this.TemplateHorizontalAlign;
			cellText.VerticalAlign = this.TemplateVerticalAlign;
			// Resolved before the Direction check, using whatever order number ResolverInfo holds
			// at this point; Render advances it only after this method returns.
			cellText.Text = ResolverInfo.ResolveNewsInfo(newsInfo, this.TemplateText);
			
			// A Direction value matching neither case adds no cells, so neither the picture nor
			// the text ends up in outTable.
			switch (Direction)
			{
				case DirectionType.Horizontal:
					row.Cells.Add(cellPic);
					// cellText has width 100%, so beside it the picture cell shrinks to the width
					// of its content.
					if (this.TemplateText != null && this.TemplateText != "")
					{
						row.Cells.Add(cellText);
					}
					break;
				case DirectionType.Vertical:
					row.Cells.Add(cellPic);
					if (this.TemplateText != null && this.TemplateText != "")
					{
						// Vertical layout: the text gets its own row under the picture row, with
						// one cell.
						System.Web.UI.WebControls.TableRow textRow = new System.Web.UI.WebControls.TableRow();
						outTable.Rows.Add(textRow);
						textRow.Cells.Add(cellText);
					}
					break;
			}
			// Frame table of up to three rows (top border, picture row, bottom border). The middle
			// row holds up to three cells: left border, picture, right border.
			System.Web.UI.WebControls.Table imageTable = new System.Web.UI.WebControls.Table();
			imageTable.BorderWidth = new Unit("0px");
			imageTable.CellPadding = 0;
			imageTable.CellSpacing = 0;
			cellPic.Controls.Add(imageTable);
			//判断是否使用垂直方向的背景图片
			if (this.BorderImageTopURL != "")
			{
				System.Web.UI.WebControls.TableRow topBorderRow = new System.Web.UI.WebControls.TableRow();
				imageTable.Rows.Add(topBorderRow);
				System.Web.UI.WebControls.TableCell topBorderCell = new System.Web.UI.WebControls.TableCell();
				// The top image must span every cell of the picture row. With both left and right
				// set, the span is 3; with only one of them, 2; with neither, the default span
				// stays.
				int columnSpan = 1;
				if (this.BorderImageLeftURL != "")
				{
					columnSpan++;
				}
				if (this.BorderImageRightURL != "")
				{
					columnSpan++;
				}
				if (columnSpan > 1)
					topBorderCell.ColumnSpan = columnSpan;
				topBorderRow.Cells.Add(topBorderCell);
				System.Web.UI.WebControls.Image topBorderImage = new System.Web.UI.WebControls.Image();
				topBorderImage.ImageUrl = this.BorderImageTopURL;
				topBorderCell.Controls.Add(topBorderImage);
			}
			//插入高度表格
			System.Web.UI.WebControls.TableRow currentRow = new System.Web.UI.WebControls.TableRow();
			imageTable.Rows.Add(currentRow);
			//判断是否使用水平方向的背景图片
			if (this.BorderImageLeftURL != "")
			{
				System.Web.UI.WebControls.TableCell leftBorderCell = new System.Web.UI.WebControls.TableCell();
				currentRow.Cells.Add(leftBorderCell);
				System.Web.UI.WebControls.Image leftBorderImage = new System.Web.UI.WebControls.Image();
				leftBorderImage.ImageUrl = this.BorderImageLeftURL;
				leftBorderCell.Controls.Add(leftBorderImage);
			}
			System.Web.UI.WebControls.TableCell imageCell = new System.Web.UI.WebControls.TableCell();
			imageCell.HorizontalAlign = HorizontalAlign.Center;
			imageCell.VerticalAlign = VerticalAlign.Middle;
			currentRow.Cells.Add(imageCell);
			System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
			// Width and height are set only when given, so an unsized image keeps the size the
			// browser gives it.
			if (this.ImageWidth != Unit.Empty)
			{
				img.Width = this.ImageWidth;
			}
			if (this.ImageHeight != Unit.Empty)
			{
				img.Height = this.ImageHeight;
			}
			// Border settings are copied without checks; the defaults are Color.Empty, Unit.Empty
			// and BorderStyle.None.
			img.BorderColor = this.ImageBorderColor;
			img.BorderWidth = this.ImageBorderWidth;
			img.BorderStyle = this.ImageBorderStyle;
			// Only the exact empty string selects NoImageURL; any other value is used as the
			// picture URL.
			if (newsInfo.SubjectImage != "")
			{
				if (this.PictureMode == PictureMode.ThumbnailImage)
				{
					string thumbImg = newsInfo.SubjectImage;
					//设置小图片的尺寸
					if (this.ImageWidth != Unit.Empty)
					{
						// Only the numeric part of the Unit is used, so 120px and 120% both give
						// 120. Convert.ToInt32 rounds a fractional value to the nearest integer,
						// ties to even: 80.5 gives 80.
						thumbImg = Alrolix.Web.SetUriParameter(thumbImg, "Width", Convert.ToInt32(this.ImageWidth.Value).ToString());
					}
					if (this.ImageHeight != Unit.Empty)
					{
						thumbImg = Alrolix.Web.SetUriParameter(thumbImg, "Height", Convert.ToInt32(this.ImageHeight.Value).ToString());
					}
					// The thumbnail URL is SubjectImage with the Width and/or Height parameters
					// applied by Alrolix.Web.SetUriParameter.
					img.ImageUrl = thumbImg;
				}
				else
				{
					img.ImageUrl = newsInfo.SubjectImage;
				}
			}
			else
			{
				img.ImageUrl = this.NoImageURL;
			}
			// The alternate text comes from the item even when NoImageURL is shown in its place.
			img.AlternateText = newsInfo.SubjectImageInstruction;

			// A template that is only whitespace counts as blank here, so the image is added
			// without a link.
			if (this.ImageLinkTemplateText.Trim() != "")
			{
				System.Web.UI.WebControls.HyperLink hyperLink = new System.Web.UI.WebControls.HyperLink();
				// The link URL is resolved from the same ResolverInfo state as the text cell of
				// this item.
				hyperLink.NavigateUrl = ResolverInfo.ResolveNewsInfo(newsInfo, this.ImageLinkTemplateText);
				hyperLink.Target = this.ImageLinkTarget;
				hyperLink.Controls.Add(img);
				imageCell.Controls.Add(hyperLink);
			}
			else
			{
				imageCell.Controls.Add(img);
			}
			//判断是否使用水平方向的背景图片
			if (this.BorderImageRightURL != "")
			{
				System.Web.UI.WebControls.TableCell rightBorderCell = new System.Web.UI.WebControls.TableCell();
				currentRow.Cells.Add(rightBorderCell);
				System.Web.UI.WebControls.Image rightBorderImage = new System.Web.UI.WebControls.Image();
				rightBorderImage.ImageUrl = this.BorderImageRightURL;
				rightBorderCell.Controls.Add(rightBorderImage);
			}
			//判断是否使用垂直方向的背景图片
			if (this.BorderImageBottomURL != "")
			{
				System.Web.UI.WebControls.TableRow bottomBorderRow = new System.Web.UI.WebControls.TableRow();
				imageTable.Rows.Add(bottomBorderRow);
				System.Web.UI.WebControls.TableCell bottomBorderCell = new System.Web.UI.WebControls.TableCell();
				int columnSpan = 1;
				if (this.BorderImageLeftURL != "")
				{
					columnSpan++;
				}
				if (this.BorderImageRightURL != "")
				{
					columnSpan++;
				}
				if (columnSpan > 1)
					bottomBorderCell.ColumnSpan = columnSpan;
				bottomBorderRow.Cells.Add(bottomBorderCell);
				System.Web.UI.WebControls.Image bottomBorderImage = new System.Web.UI.WebControls.Image();
				bottomBorderImage.ImageUrl = this.BorderImageBottomURL;
				bottomBorderCell.Controls.Add(bottomBorderImage);
			}
			// The caller places the table inside one grid cell.
			return outTable;
		}
		#endregion
		#region 重载函数...
		/// <summary>
		/// 呈现控件内容时向客户端输出 HTML 代码。
		/// </summary>
		/// <param name="output">一个 System.Web.UI.HtmlTextWriter，它表示要呈现输入到其中的输出流。</param>
		protected override void Render(HtmlTextWriter output)
		{
			// base.Render is never called, so the output is one of three things: the error text,
			// DefaultValue, or the table built here. Rows added to this control itself are never
			// written.
			Alrolix.Website.News.NewsInfo[] collection = null;
			//获得指定的分类
			switch (this.PageType)
			{
				// On Page and Default hosts, NewsClassID is always the class filter. The four
				// fixed arguments (0, Int32.MaxValue, 0, Int32.MaxValue) are not tied to any
				// property.
				case Alrolix.Website.WebControls.PageType.Page:
					{
						Alrolix.Website.Pages.Page page = (Alrolix.Website.Pages.Page)this.Page;
						collection = page.SearchNews(NewsClassID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime,
							IsTopNews, IsSubjectImage, 0, Int32.MaxValue, 0, Int32.MaxValue, StartRecord, (Count == -1 ? Int32.MaxValue : Count), OrderField, this.Order);
					}
					break;
				case Alrolix.Website.WebControls.PageType.Default:
					{
						// Same call as the Page branch, made through the Default page type.
						Alrolix.Website.Pages.Default page = (Alrolix.Website.Pages.Default)this.Page;
						collection = page.SearchNews(NewsClassID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime,
							IsTopNews, IsSubjectImage, 0, Int32.MaxValue, 0, Int32.MaxValue, StartRecord, (Count == -1 ? Int32.MaxValue : Count), OrderField, this.Order);
					}
					break;
				case Alrolix.Website.WebControls.PageType.List:
					{
						Alrolix.Website.Pages.List page = (Alrolix.Website.Pages.List)this.Page;
						// With UseParameter set, the class comes from the List page's
						// NewsClassInfo.ID and NewsClassID is not used.
						if (this.UseParameter)
						{
							collection = page.SearchNews(page.NewsClassInfo.ID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime,
								IsTopNews, IsSubjectImage, 0, Int32.MaxValue, 0, Int32.MaxValue, StartRecord, (Count == -1 ? Int32.MaxValue : Count), OrderField, this.Order);
						}
						else
						{
							collection = page.SearchNews(NewsClassID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime,
								IsTopNews, IsSubjectImage, 0, Int32.MaxValue, 0, Int32.MaxValue, StartRecord, (Count == -1 ? Int32.MaxValue : Count), OrderField, this.Order);
						}
					}
					break;
				case Alrolix.Website.WebControls.PageType.Show:
					{
						Alrolix.Website.Pages.Show page = (Alrolix.Website.Pages.Show)this.Page;
						// Same choice as the List branch: with UseParameter set, the Show page's
						// NewsClassInfo.ID replaces NewsClassID.
						if (this.UseParameter)
						{
							collection = page.SearchNews(page.NewsClassInfo.ID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime,
								IsTopNews, IsSubjectImage, 0, Int32.MaxValue, 0, Int32.MaxValue, StartRecord, (Count == -1 ? Int32.MaxValue : Count), OrderField, this.Order);
						}
						else
						{
							collection = page.SearchNews(NewsClassID, SearchKeyword, BeginCreateTime, EndCreateTime, BeginEventTime, EndEventTime,
								IsTopNews, IsSubjectImage, 0, Int32.MaxValue, 0, Int32.MaxValue, StartRecord, (Count == -1 ? Int32.MaxValue : Count), OrderField, this.Order);
						}
					}
					break;
				default:
					// Writes the error text and returns at once, so neither the table nor
					// DefaultValue is written.
					output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.WebControls.PageType.Page”、“Alrolix.Website.WebControls.PageType.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
					return;
			}
			//实现控件
			if (collection != null && collection.Length > 0)
			{
				//设置记录总数
				ResolverInfo.DescOrderNumber = collection.Length;
				// ResolverInfo was primed with the result count just above. NextOrderNumber is
				// then called once per item, after that item's table is built.
				System.Web.UI.WebControls.Table outTable = new System.Web.UI.WebControls.Table();
				// ApplyStyle brings the control style across, and CopyBaseAttributes brings the
				// remaining base attributes.
				outTable.ApplyStyle(this.ControlStyle);
				//复制所有基本属性，除了 Style
				outTable.CopyBaseAttributes(this);
				System.Web.UI.WebControls.TableRow row = null;
				// Column index within the current row. It runs from 0 up to MaxCell - 1 and is
				// back at 0 whenever a row is full.
				int currentCell = 0;
				for (int i = 0; i < collection.Length; i++)
				{
					//创建一行
					if (currentCell == 0)
					{
						// A new row starts only when currentCell is 0, so row is never null when a
						// cell is added below.
						row = new System.Web.UI.WebControls.TableRow();
						outTable.Rows.Add(row);
					}
					//创建一个新单元格。
					System.Web.UI.WebControls.TableCell cell = new System.Web.UI.WebControls.TableCell();
					row.Cells.Add(cell);
					// Top alignment keeps items of different heights lined up along the top of the
					// row.
					cell.VerticalAlign = VerticalAlign.Top;
					// The item is built before NextOrderNumber runs, so its templates see the
					// order state set before this item.
					cell.Controls.Add(this.GetImageHtml(collection[i]));
					//使记录编号递增
					ResolverInfo.NextOrderNumber();
					currentCell++;
					// Example with MaxCell 3 and 7 items: rows of 3, 3 and 1 cells, and
					// currentCell ends at 1.
					if (currentCell >= MaxCell)
					{
						currentCell = 0;
					}
				}
				//创建白单元格
				if (currentCell > 0 && currentCell < MaxCell)
				{
					// Continuing the example, two empty cells are added so the last row also has 3
					// cells. A loop that ends with currentCell 0 means the last row is full and
					// nothing is added.
					for (; currentCell < MaxCell; currentCell++)
					{
						System.Web.UI.WebControls.TableCell emptyCell = new System.Web.UI.WebControls.TableCell();
						row.Cells.Add(emptyCell);
					}
				}
				//呈现输出。
				outTable.RenderControl(output);
			}
			else
			{
				// Written as raw HTML, without encoding. This happens both when SearchNews returns
				// null and when it returns an empty array.
				output.Write(this.DefaultValue);
			}
		}
		#endregion
	}
}
