/*
 * Shows one page of news records with subject images as a grid, but only on a page of the
 * `Pages.List` type. `OnLoad` first lets URL query values override the designer properties. It
 * then runs the search through the page's `SearchNewsPage`, keeps the resulting array in
 * `NewsInfoList`, and passes the total count and paging values to a sibling `PageNavigate`
 * control. `Render` later reads that stored array and lays the records out `MaxCell` per row,
 * building each cell with `GetImageHtml`. `GetImageHtml` uses the shared `ResolverInfo` to expand
 * the caption and image-link templates for each record. `OnLoad` must therefore run before
 * `Render`; on any other page type `Render` writes a red error message instead.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Alrolix.WebControls.PageNavigate;
using Alrolix.Website.News;
using Alrolix.Website.Pages;
using Alrolix.Website.WebControls;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// ListImagePage 的摘要说明。
	/// </summary>
	[ToolboxData(@"<{0}:ListImagePage runat=server></{0}:ListImagePage>
<{0}:PageNavigate runat=""server"" PageButtonSeparator="" "">
<PageButtonStyle Font-Names=""Webdings"" />
</{0}:PageNavigate>"),Designer(typeof(ListImagePageDesigner))]
	public class ListImagePage : Table
	{
		public ListImagePage()
		{
		}

		#region 属性

		/// <summary>
		/// Replaced in `OnLoad` by the URL value under `SearchKeywordParameterName` when that value
		/// is present and non-empty, then passed unchanged to the search.
		/// </summary>
		string _SearchKeyword = "";
		/// <summary>搜索关键字。</summary>
		[
		DefaultValue(""),
		NotifyParentProperty(true),
		Category("Data"),
		Description("搜索关键字。"),
		]
		public string SearchKeyword
		{
			get
			{
				return _SearchKeyword;
			}
			set
			{
				_SearchKeyword = value;
			}	
		}

		/// <summary>
		/// Setting this name to an empty string stops `OnLoad` from reading the keyword from the
		/// URL, because every URL lookup there first checks that its parameter name is not "".
		/// </summary>
		string _SearchKeywordParameterName = "SearchKeyword";
		/// <summary>URL 参数名，通过此 URL 参数向应用程序传递查询条件。</summary>
		[
		DefaultValue("SearchKeyword"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。"),
		]
		public string SearchKeywordParameterName
		{
			get
			{
				return _SearchKeywordParameterName;
			}
			set
			{
				_SearchKeywordParameterName = value;
			}	
		}

		/// <summary>
		/// The two create-time bounds default to the full `DateTime` range, `MinValue` to
		/// `MaxValue`, and are passed as given to `SearchNewsPage`.
		/// </summary>
		DateTime _BeginCreateTime = DateTime.MinValue;
		/// <summary>起始新闻创建时间。</summary>
		[
		DefaultValue(typeof(DateTime),"1-1-1 00:00:00"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("起始新闻创建时间。"),
		]
		public DateTime BeginCreateTime
		{
			get
			{
				return _BeginCreateTime;
			}
			set
			{
				_BeginCreateTime = value;
			}	
		}

		/// <summary>
		/// The URL value under this name is parsed with `DateTime.TryParse` in `OnLoad` and, if it
		/// parses, overwrites `BeginCreateTime`; a value that does not parse leaves the property as
		/// it was.
		/// </summary>
		string _BeginPushTimeParameterName = "BeginCreateTime";
		/// <summary>URL 参数名，通过此 URL 参数向应用程序传递查询条件。</summary>
		[
		DefaultValue("BeginCreateTime"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。"),
		]
		public string BeginPushTimeParameterName
		{
			get
			{
				return _BeginPushTimeParameterName;
			}
			set
			{
				_BeginPushTimeParameterName = value;
			}	
		}

		DateTime _EndCreateTime = DateTime.MaxValue;
		/// <summary>结束新闻创建时间。</summary>
		[
		DefaultValue(typeof(DateTime),"9999-12-31 23:59:59"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("结束新闻创建时间。"),
		]
		public DateTime EndCreateTime
		{
			get
			{
				return _EndCreateTime;
			}
			set
			{
				_EndCreateTime = value;
			}	
		}

		/// <summary>
		/// Works like the begin name above, but its parsed value overwrites `EndCreateTime`.
		/// </summary>
		string _EndPushTimeParameterName = "EndCreateTime";
		/// <summary>URL 参数名，通过此 URL 参数向应用程序传递查询条件。</summary>
		[
		DefaultValue("EndCreateTime"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。"),
		]
		public string EndPushTimeParameterName
		{
			get
			{
				return _EndPushTimeParameterName;
			}
			set
			{
				_EndPushTimeParameterName = value;
			}	
		}

		/// <summary>
		/// The event-time bounds are a second date range, separate from the create-time range, and
		/// both ranges are sent to the search together.
		/// </summary>
		DateTime _BeginEventTime = DateTime.MinValue;
		/// <summary>起始发生时间。</summary>
		[
		DefaultValue(typeof(DateTime),"1-1-1 00:00:00"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("起始发生时间。"),
		]
		public DateTime BeginEventTime
		{
			get
			{
				return _BeginEventTime;
			}
			set
			{
				_BeginEventTime = value;
			}	
		}

		string _BeginEventTimeParameterName = "BeginEventTime";
		/// <summary>URL 参数名，通过此 URL 参数向应用程序传递查询条件。</summary>
		[
		DefaultValue("BeginEventTime"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。"),
		]
		public string BeginEventTimeParameterName
		{
			get
			{
				return _BeginEventTimeParameterName;
			}
			set
			{
				_BeginEventTimeParameterName = value;
			}	
		}

		DateTime _EndEventTime = DateTime.MaxValue;
		/// <summary>结束发生时间。</summary>
		[
		DefaultValue(typeof(DateTime),"9999-12-31 23:59:59"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("结束发生时间。"),
		]
		public DateTime EndEventTime
		{
			get
			{
				return _EndEventTime;
			}
			set
			{
				_EndEventTime = value;
			}	
		}

		string _EndEventTimeParameterName = "EndEventTime";
		/// <summary>URL 参数名，通过此 URL 参数向应用程序传递查询条件。</summary>
		[
		DefaultValue("EndEventTime"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。"),
		]
		public string EndEventTimeParameterName
		{
			get
			{
				return _EndEventTimeParameterName;
			}
			set
			{
				_EndEventTimeParameterName = value;
			}	
		}

		/// <summary>
		/// Three-state filter passed straight to `SearchNewsPage`; the default is `YesOrNo`,
		/// whereas `IsSubjectImage` below defaults to `Yes`.
		/// </summary>
		TrinomialType _IsTopNews = TrinomialType.YesOrNo;
		/// <summary>指示新闻是否头条新闻。</summary>
		[
		DefaultValue(TrinomialType.YesOrNo),
		NotifyParentProperty(true),
		Category("Data"),
		Description("指示新闻是否头条新闻。"),
		]
		public TrinomialType IsTopNews
		{
			get
			{
				return _IsTopNews;
			}
			set
			{
				_IsTopNews = value;
			}	
		}

		TrinomialType _IsSubjectImage = TrinomialType.Yes;
		/// <summary>指示新闻是否有标题图片。</summary>
		[
		DefaultValue(TrinomialType.Yes),
		NotifyParentProperty(true),
		Category("Data"),
		Description("指示新闻是否有标题图片。"),
		]
		public TrinomialType IsSubjectImage
		{
			get
			{
				return _IsSubjectImage;
			}
			set
			{
				_IsSubjectImage = value;
			}	
		}

		NewsSortFieldType _OrderField = NewsSortFieldType.CreateTime;
		/// <summary>指示搜索结果按照此字段进行排序。</summary>
		[
		DefaultValue(NewsSortFieldType.CreateTime),
		NotifyParentProperty(true),
		Category("Data"),
		Description("指示搜索结果按照此字段进行排序。"),
		]
		public NewsSortFieldType OrderField
		{
			get
			{
				return _OrderField;
			}
			set
			{
				_OrderField = value;
			}	
		}

		/// <summary>
		/// Sort direction passed to the search together with `OrderField`; `true` sorts ascending
		/// and the default `false` sorts descending.
		/// </summary>
		bool _Order = false;
		/// <summary>指示搜索结果的排序方式（true 升序排序；false 降序排序）。</summary>
		[
		DefaultValue(false),
		NotifyParentProperty(true),
		Category("Data"),
		Description("指示搜索结果的排序方式（true 升序排序；false 降序排序）。"),
		]
		public bool Order
		{
			get
			{
				return _Order;
			}
			set
			{
				_Order = value;
			}	
		}

		/// <summary>
		/// Zero-based page number. `OnLoad` may replace it from the URL, then copies it into
		/// `PageNavigate`, whose page links write new values back into the URL under
		/// `PageIndexParameterName`.
		/// </summary>
		int _PageIndex = 0;
		/// <summary>指定分页索引，从0开始的整数，0表示第一页。</summary>
		[
		DefaultValue(0),
		NotifyParentProperty(true),
		Category("Data"),
		Description("指定分页索引，从0开始的整数，0表示第一页。"),
		]
		public int PageIndex
		{
			get
			{
				return _PageIndex;
			}
			set
			{
				_PageIndex = value;
			}	
		}

		string _PageIndexParameterName = "PageIndex";
		/// <summary>URL 参数名，通过此 URL 参数向应用程序传递查询条件。</summary>
		[
		DefaultValue("PageIndex"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。"),
		]
		public string PageIndexParameterName
		{
			get
			{
				return _PageIndexParameterName;
			}
			set
			{
				_PageIndexParameterName = value;
			}	
		}

		/// <summary>
		/// Rows per page, passed both to the search and to `PageNavigate`; a URL value replaces it
		/// exactly as `int.TryParse` reads it.
		/// </summary>
		int _PageSize = 10;
		/// <summary>每页的大小(行数)。</summary>
		[
		DefaultValue(10),
		NotifyParentProperty(true),
		Category("Data"),
		Description("每页的大小(行数)。"),
		]
		public int PageSize
		{
			get
			{
				return _PageSize;
			}
			set
			{
				_PageSize = value;
			}	
		}

		string _PageSizeParameterName = "PageSize";
		/// <summary>URL 参数名，通过此 URL 参数向应用程序传递查询条件。</summary>
		[
		DefaultValue("PageSize"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("URL 参数名，通过此 URL 参数向应用程序传递查询条件。"),
		]
		public string PageSizeParameterName
		{
			get
			{
				return _PageSizeParameterName;
			}
			set
			{
				_PageSizeParameterName = value;
			}	
		}


		/// <summary>
		/// Expanded for every record by `ResolverInfo.ResolveNewsInfo` into the caption cell. If
		/// the template is null or empty, `GetImageHtml` leaves the caption cell out altogether.
		/// </summary>
		string _TemplateText = "<a href='{URL}' target='_blank' style='text-decoration: none; color:{SubjectColor};'>{Subject:20}</a>";
		/// <summary>模板文本。此模板应用到每条要显示的记录。</summary>
		[
		DefaultValue("<a href='{URL}' target='_blank' style='text-decoration: none; color:{SubjectColor};'>{Subject:20}</a>"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("模板文本。此模板应用到每条要显示的记录。"),
		Editor(typeof(Alrolix.Website.WebControls.Design.NewsTemplateTextEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public string TemplateText
		{
			get
			{
				return _TemplateText;
			}
			set
			{
				_TemplateText = value;
			}	
		}

		HorizontalAlign _TemplateHorizontalAlign = HorizontalAlign.Center;
		/// <summary>模板文本水平对齐方式。</summary>
		[
		DefaultValue(HorizontalAlign.Center),
		NotifyParentProperty(true),
		Category("Data"),
		Description("模板文本水平对齐方式。"),
		]
		public HorizontalAlign TemplateHorizontalAlign
		{
			get
			{
				return _TemplateHorizontalAlign;
			}
			set
			{
				_TemplateHorizontalAlign = value;
			}	
		}

		VerticalAlign _TemplateVerticalAlign = VerticalAlign.Middle;
		/// <summary>模板文本垂直对齐方式。</summary>
		[
		DefaultValue(VerticalAlign.Middle),
		NotifyParentProperty(true),
		Category("Data"),
		Description("模板文本垂直对齐方式。"),
		]
		public VerticalAlign TemplateVerticalAlign
		{
			get
			{
				return _TemplateVerticalAlign;
			}
			set
			{
				_TemplateVerticalAlign = value;
			}	
		}

		/// <summary>
		/// Written to the output unchanged by `Render` when the search returned no records or was
		/// never run.
		/// </summary>
		string _DefaultValue = "";
		/// <summary>当无记录可显示时显示这个 HTML 代码。</summary>
		[
		DefaultValue(""),
		NotifyParentProperty(true),
		Category("Data"),
		Description("当无记录可显示时显示这个 HTML 代码。"),
		]
		public string DefaultValue
		{
			get
			{
				return _DefaultValue;
			}
			set
			{
				_DefaultValue = value;
			}	
		}

		/// <summary>
		/// Cells per grid row. For example, with 0 the counter in `Render` resets after every
		/// record, so each record gets its own row and no padding cells are added.
		/// </summary>
		byte _MaxCell = 1;
		/// <summary>指示每行最大显示列数。</summary>
		[
		DefaultValue(typeof(byte),"1"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("指示每行最大显示列数。"),
		]
		public byte MaxCell
		{
			get
			{
				return _MaxCell;
			}
			set
			{
				_MaxCell = value;
			}	
		}
		
		
		/// <summary>
		/// Set on the image only when not `Unit.Empty`. In `ThumbnailImage` mode its numeric value
		/// is also added to the image URL as `Width`, without the unit, so 120px becomes
		/// `Width=120`.
		/// </summary>
		Unit _ImageWidth = Unit.Empty;
		/// <summary>图片尺寸（宽度）。</summary>
		[
		DefaultValue(typeof(Unit),""),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片尺寸（宽度）。")
		]
		public Unit ImageWidth
		{
			get
			{
				return _ImageWidth;
			}
			set
			{
				_ImageWidth = value;
			}	
		}

		Unit _ImageHeight = Unit.Empty;
		/// <summary>图片尺寸（高度）。</summary>
		[
		DefaultValue(typeof(Unit),""),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片尺寸（高度）。")		
		]
		public Unit ImageHeight
		{
			get
			{
				return _ImageHeight;
			}
			set
			{
				_ImageHeight = value;
			}	
		}

		/// <summary>
		/// Unlike width and height, the three border settings are copied to the image even when
		/// they are empty.
		/// </summary>
		System.Drawing.Color _ImageBorderColor = System.Drawing.Color.Empty;
		/// <summary>图片边框颜色。</summary>
		[
		DefaultValue(typeof(System.Drawing.Color),"Empty"),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片边框颜色。"),
		]
		public System.Drawing.Color ImageBorderColor
		{
			get
			{
				return _ImageBorderColor;
			}
			set
			{
				_ImageBorderColor = value;
			}	
		}

		Unit _ImageBorderWidth = Unit.Empty;
		/// <summary>图片边框宽度。</summary>
		[
		DefaultValue(typeof(Unit),""),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片边框宽度。"),
		]
		public Unit ImageBorderWidth
		{
			get
			{
				return _ImageBorderWidth;
			}
			set
			{
				_ImageBorderWidth = value;
			}	
		}

		BorderStyle _ImageBorderStyle = BorderStyle.None;
		/// <summary>图片边框样式。</summary>
		[
		DefaultValue(typeof(BorderStyle),"None"),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片边框样式。")
		]
		public BorderStyle ImageBorderStyle
		{
			get
			{
				return _ImageBorderStyle;
			}
			set
			{
				_ImageBorderStyle = value;
			}	
		}

		/// <summary>
		/// Used as the image URL for records whose `SubjectImage` is an empty string.
		/// </summary>
		string _NoImageURL = "";
		/// <summary>当记录无标题图片时显示此替代图片。</summary>
		[
		DefaultValue(""),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("当记录无标题图片时显示此替代图片。"),
		]
		public string NoImageURL
		{
			get
			{
				return _NoImageURL;
			}
			set
			{
				_NoImageURL = value;
			}	
		}

		/// <summary>
		/// When non-empty, adds a left cell to the middle row of the frame table and widens the top
		/// and bottom border cells by one column.
		/// </summary>
		string _BorderImageLeftURL = "";
		/// <summary>图片主题的左侧边框。</summary>
		[
		DefaultValue(""),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片主题的左侧边框。"),
		]
		public string BorderImageLeftURL
		{
			get
			{
				return _BorderImageLeftURL;
			}
			set
			{
				_BorderImageLeftURL = value;
			}	
		}

		/// <summary>
		/// When non-empty, adds a row above the image; its cell spans the left, image and right
		/// columns.
		/// </summary>
		string _BorderImageTopURL = "";
		/// <summary>图片主题的上侧边框。</summary>
		[
		DefaultValue(""),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片主题的上侧边框。"),
		]
		public string BorderImageTopURL
		{
			get
			{
				return _BorderImageTopURL;
			}
			set
			{
				_BorderImageTopURL = value;
			}	
		}

		string _BorderImageRightURL = "";
		/// <summary>图片主题的右侧边框。</summary>
		[
		DefaultValue(""),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片主题的右侧边框。"),
		]
		public string BorderImageRightURL
		{
			get
			{
				return _BorderImageRightURL;
			}
			set
			{
				_BorderImageRightURL = value;
			}	
		}

		string _BorderImageBottomURL = "";
		/// <summary>图片主题的下侧边框。</summary>
		[
		DefaultValue(""),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片主题的下侧边框。"),
		]
		public string BorderImageBottomURL
		{
			get
			{
				return _BorderImageBottomURL;
			}
			set
			{
				_BorderImageBottomURL = value;
			}	
		}

		/// <summary>
		/// Expanded per record into the address of a link that wraps the image; an empty or
		/// whitespace-only template leaves the image unlinked.
		/// </summary>
		string _ImageLinkTemplateText = "{URL}";
		/// <summary>图片连接模板文本，指示当用户点击标题图片的时候执行此项操作。</summary>
		[
		DefaultValue("{URL}"),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片连接模板文本，指示当用户点击标题图片的时候执行此项操作。"),
		]
		public string ImageLinkTemplateText
		{
			get
			{
				return _ImageLinkTemplateText;
			}
			set
			{
				_ImageLinkTemplateText = value;
			}	
		}

		string _ImageLinkTarget = "_blank";
		/// <summary>当点击图片时，超级链接的打开窗体方式。</summary>
		[
		DefaultValue("_blank"),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("当点击图片时，超级链接的打开窗体方式。"),
		]
		public string ImageLinkTarget
		{
			get
			{
				return _ImageLinkTarget;
			}
			set
			{
				_ImageLinkTarget = value;
			}	
		}

		/// <summary>
		/// `ThumbnailImage` adds `Width` and `Height` parameters to the subject image URL; any
		/// other mode uses the URL exactly as stored.
		/// </summary>
		PictureMode _PictureMode = PictureMode.Normal;
		/// <summary>图片显示模式。</summary>
		[
		DefaultValue(typeof(PictureMode),"Normal"),
		NotifyParentProperty(true),
		Category("标题图片"),
		Description("图片显示模式。"),
		]
		public PictureMode PictureMode
		{
			get
			{
				return _PictureMode;
			}
			set
			{
				_PictureMode = value;
			}	
		}

		/// <summary>
		/// `Horizontal` puts the caption cell to the right of the image in the same row; `Vertical`
		/// puts it in a new row below.
		/// </summary>
		DirectionType _Direction = DirectionType.Vertical;
		/// <summary>指示图片与文本的布局方向。</summary>
		[
		DefaultValue(typeof(DirectionType),"Vertical"),
		NotifyParentProperty(true),
		Category("Data"),
		Description("指示图片与文本的布局方向。"),
		]
		public DirectionType Direction
		{
			get
			{
				return _Direction;
			}
			set
			{
				_Direction = value;
			}	
		}


		/// <summary>
		/// Cached reference to the paging control, found lazily by scanning this control's parent.
		/// </summary>
		PageNavigate _PageNavigate = null;
		internal PageNavigate PageNavigate
		{
			get
			{
				// Takes the first `PageNavigate` among the parent's controls. If none exists the
				// field stays null, so each later read scans the parent again; `Parent` must not
				// be null.
				if(_PageNavigate == null)//实例化需调用的PageNavigate组件
				{
					foreach(Control uc in this.Parent.Controls)
					{
						if(uc is PageNavigate)
						{
							_PageNavigate = (PageNavigate)uc;
							break;
						}
					}
				}
				return _PageNavigate;
			}
		}

		/// <summary>
		/// 返回网页类型
		/// </summary>
		PageType PageType
		{
			// The specific page types are tested before `Pages.Page`, so a page of one of those
			// types is matched by its own case first; anything unmatched is `Unknow`.
			get
			{
				if(this.Page is Pages.Default)
					return PageType.Default;
				else if(this.Page is Pages.List)
					return PageType.List;
				else if(this.Page is Pages.Show)
					return PageType.Show;
				else if(this.Page is Pages.Page)
					return PageType.Page;
				else
					return PageType.Unknow;
			}
		}

		#endregion

		#region 事件

		/// <summary>页码改变时发生。</summary>
		private void PageNavigate_PageNumberDataBound(object source, PageNumberEventArgs e)
		{
			//重写PageNavigate的页码URL地址
			string thisURL = this.Page.Request.Url.ToString();//获取当前的URL地址

			//根据PageNumberEventArgs来设置URL地址
			thisURL = Web.SetUriParameter(thisURL,PageIndexParameterName,e.PageNumber.ToString());

			// The link keeps the whole current URL and replaces only the page-index parameter, so
			// the keyword, date and size parameters carry over from page to page.
			e.PageNumberControl.NavigateUrl = thisURL;
		}

		#endregion

		#region 重载输出函数

		/// <summary>
		/// 绑定搜索页面(绑定完后才能填充数据)
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// The handler is attached during load so that page links bound after this point get
			// their URLs rewritten by `PageNavigate_PageNumberDataBound`.
			if(this.PageNavigate != null)
			{
				this.PageNavigate.PageNumberDataBound+=new PageNavigate.PageNumberEventHandler(PageNavigate_PageNumberDataBound);
			}

			int intValue;
			DateTime dateValue;
			//如果传递了分页索引，则使用传递进来的值
			if(this.PageIndexParameterName != "" &&
				Page.Request[this.PageIndexParameterName] != null &&
				Page.Request[this.PageIndexParameterName] != "" &&
				int.TryParse(Page.Request[this.PageIndexParameterName], out intValue))
			{
				// Reached only when the parameter name is set, the request value is present and
				// non-empty, and it parses; for example, `?PageIndex=abc` leaves `PageIndex` at
				// its designer value.
				this.PageIndex = intValue;
			}

			//如果传递了每页大小，则使用传递进来的值
			if(this.PageSizeParameterName != "" &&
				Page.Request[this.PageSizeParameterName] != null &&
				Page.Request[this.PageSizeParameterName] != "" &&
				int.TryParse(Page.Request[this.PageSizeParameterName], out intValue))
			{
				this.PageSize = intValue;
			}

			//如果传递了关键字，则使用传递进来的值
			if(this.SearchKeywordParameterName != "" &&
				Page.Request[this.SearchKeywordParameterName] != null &&
				Page.Request[this.SearchKeywordParameterName] != "")
			{
				// The keyword is taken as the raw request value; no parsing is needed.
				this.SearchKeyword = Page.Request[this.SearchKeywordParameterName];
			}

			//如果传递了起始日期，则使用传递进来的值
			if(this.BeginPushTimeParameterName != "" &&
				Page.Request[this.BeginPushTimeParameterName] != null &&
				Page.Request[this.BeginPushTimeParameterName] != "" &&
				DateTime.TryParse(Page.Request[this.BeginPushTimeParameterName], out dateValue))
			{
				// The parse uses `DateTime.TryParse` with its default format rules, so the
				// accepted date formats are whatever that method accepts.
				this.BeginCreateTime = dateValue;
			}

			//如果传递了截至日期，则使用传递进来的值
			if(this.EndPushTimeParameterName != "" &&
				Page.Request[this.EndPushTimeParameterName] != null &&
				Page.Request[this.EndPushTimeParameterName] != "" &&
				DateTime.TryParse(Page.Request[this.EndPushTimeParameterName], out dateValue))
			{
				this.EndCreateTime = dateValue;
			}

			//如果传递了起始日期，则使用传递进来的值
			if(this.BeginEventTimeParameterName != "" &&
				Page.Request[this.BeginEventTimeParameterName] != null &&
				Page.Request[this.BeginEventTimeParameterName] != "" &&
				DateTime.TryParse(Page.Request[this.BeginEventTimeParameterName], out dateValue))
			{
				this.BeginEventTime = dateValue;
			}

			//如果传递了截至日期，则使用传递进来的值
			if(this.EndEventTimeParameterName != "" &&
				Page.Request[this.EndEventTimeParameterName] != null &&
				Page.Request[this.EndEventTimeParameterName] != "" &&
				DateTime.TryParse(Page.Request[this.EndEventTimeParameterName], out dateValue))
			{
				this.EndEventTime = dateValue;
			}

			// Both stay 0 unless the `List` case runs, so on other page types `PageNavigate` is
			// given 0 records.
			int iTotalRecords=0;
			int iIgnored=0;

			// Only a `List` page runs the search; for every other type `NewsInfoList` stays null
			// and `Render` prints its error message instead.
			switch(this.PageType)
			{
				case PageType.List:
					Alrolix.Website.Pages.List listPage = (Alrolix.Website.Pages.List)this.Page;
					// Searches within the list page's news class using this control's filters,
					// with two fixed 0 to `int.MaxValue` ranges; the total count is kept and the
					// second output value is not used.
					this.NewsInfoList = ((Alrolix.Website.Pages.Page)listPage).SearchNewsPage(
						listPage.NewsClassInfo.ID,this.SearchKeyword,this.BeginCreateTime,this.EndCreateTime,
						this.BeginEventTime,this.EndEventTime,this.IsTopNews,this.IsSubjectImage,0,int.MaxValue,0,int.MaxValue,
						this.PageIndex,this.PageSize,this.OrderField,this.Order,out iTotalRecords,out iIgnored);
					break;
			}
			
			// Runs after the search so that `RecordsCount` holds the total returned by it, and
			// `PageIndex` and `PageSize` hold the values after any URL overrides.
			if(this.PageNavigate != null)
			{
				this.PageNavigate.RecordsCount = iTotalRecords;
				this.PageNavigate.PageSize = this.PageSize;
				this.PageNavigate.PageIndex = this.PageIndex;
			}
		}

		/// <summary>生成图片Html代码。</summary>
		private Table GetImageHtml(NewsInfo newsInfo)
		{
			// Builds one record's cell: an outer table holding the image cell and an optional
			// caption cell, with a frame table of border images nested inside the image cell.
			Table tableHtml = new Table();
			// The control's style is applied first, so the fixed 100% size and zero border set
			// next override whatever that style gave.
			tableHtml.ApplyStyle(this.ControlStyle);//应用当前控件样式
			tableHtml.Width = new Unit("100%");
			tableHtml.Height = new Unit("100%");
			tableHtml.BorderWidth = new Unit("0px");
			tableHtml.CellPadding = 0;
			tableHtml.CellSpacing = 0;

			//第一行模板与图片
			TableRow newsInfoRow = new TableRow();
			tableHtml.Rows.Add(newsInfoRow);

			//模板文本区域和图片区域
			TableCell tableCellLeft = new TableCell();
			tableCellLeft.VerticalAlign = VerticalAlign.Middle;//垂直居中显示
			tableCellLeft.HorizontalAlign = HorizontalAlign.Center;//水平居中显示
			TableCell tableCellRight = new TableCell();
			tableCellRight.Width = new Unit("100%");
			tableCellRight.HorizontalAlign = this.TemplateHorizontalAlign;
			tableCellRight.VerticalAlign = this.TemplateVerticalAlign;
			// The caption is expanded before the layout is chosen, even when the template is empty
			// and the cell is never added.
			tableCellRight.Text = this.ResolverInfo.ResolveNewsInfo(newsInfo,this.TemplateText);

			// A direction other than these two adds no cells, leaving the outer row empty.
			switch(this.Direction)
			{
				case DirectionType.Horizontal:
					newsInfoRow.Cells.Add(tableCellLeft);
					if(this.TemplateText != null && this.TemplateText != "")
					{
						newsInfoRow.Cells.Add(tableCellRight);		
					}
					break;
				case DirectionType.Vertical:
					newsInfoRow.Cells.Add(tableCellLeft);
					if(this.TemplateText != null && this.TemplateText != "")
					{
						TableRow newsInfoRow1 = new TableRow();
						tableHtml.Rows.Add(newsInfoRow1);
						newsInfoRow1.Cells.Add(tableCellRight);
					}
					break;
			}

			//图片主题
			Table tableThemeOut = new Table();//图片主题
			// The frame table always ends up inside the image cell; its border rows and columns
			// are added only for border URLs that are non-empty.
			tableThemeOut.BorderWidth = new Unit("0px");
			tableThemeOut.CellPadding = 0;
			tableThemeOut.CellSpacing = 0;
			tableCellLeft.Controls.Add(tableThemeOut);

			//上侧边框
			if(this.BorderImageTopURL != "")
			{
				TableRow ThemeRow = new TableRow();
				tableThemeOut.Rows.Add(ThemeRow);
				TableCell ThemeCell = new TableCell();
				// The span counts the columns of the middle row: for example, with both left and
				// right images set, 1 + 1 + 1 = 3, so the top image stretches across all of them.
				int iCellSpan = 1;
				if(this.BorderImageLeftURL != ""){iCellSpan++;}//如果有左侧边框，则增加一列
				if(this.BorderImageRightURL != ""){iCellSpan++;}//如果有右侧边框，则增加一列
				if(iCellSpan>1){ThemeCell.ColumnSpan = iCellSpan;}
				ThemeRow.Cells.Add(ThemeCell);
				Image imageThemeTop = new Image();
				imageThemeTop.ImageUrl = this.BorderImageTopURL;
				ThemeCell.Controls.Add(imageThemeTop);
			}

			//中间行(左，中，右)
			TableRow ThemeRow1 = new TableRow();
			// The middle row is always added, because it holds the news image itself.
			tableThemeOut.Rows.Add(ThemeRow1);

			//左侧边框
			if(this.BorderImageLeftURL != "")
			{
				TableCell ThemeCell1 = new TableCell();
				ThemeRow1.Cells.Add(ThemeCell1);
				Image imageThemeLeft = new Image();
				imageThemeLeft.ImageUrl = this.BorderImageLeftURL;
				ThemeCell1.Controls.Add(imageThemeLeft);
			}

			//图片
			TableCell ImageCell = new TableCell();
			ImageCell.HorizontalAlign = HorizontalAlign.Center;
			ImageCell.VerticalAlign = VerticalAlign.Middle;
			ThemeRow1.Cells.Add(ImageCell);

			Image imageNews = new Image();

			// An empty `Unit` is skipped so the image keeps its natural size along that axis.
			if(this.ImageWidth != Unit.Empty){imageNews.Width = this.ImageWidth;}
			if(this.ImageHeight != Unit.Empty){imageNews.Height = this.ImageHeight;}
			imageNews.BorderColor = this.ImageBorderColor;
			imageNews.BorderWidth = this.ImageBorderWidth;
			imageNews.BorderStyle = this.ImageBorderStyle;

			if(newsInfo.SubjectImage != "")
			{
				if(this.PictureMode == PictureMode.ThumbnailImage)
				{
					string sImageURL = newsInfo.SubjectImage;
				
					// `Convert.ToInt32` rounds the unit's `Value` to the nearest whole number, so
					// 120.6 becomes `Width=121`, and the unit type is dropped from the URL.
					if(this.ImageWidth != Unit.Empty){sImageURL = Web.SetUriParameter(sImageURL,"Width",Convert.ToInt32(this.ImageWidth.Value).ToString());}
					if(this.ImageHeight != Unit.Empty){sImageURL = Web.SetUriParameter(sImageURL,"Height",Convert.ToInt32(this.ImageHeight.Value).ToString());}

					imageNews.ImageUrl = sImageURL;
				}
				else
				{
					imageNews.ImageUrl = newsInfo.SubjectImage;
				}
			}
			else
			{
				// With `NoImageURL` left at its default of "", the image is rendered with an empty
				// URL.
				imageNews.ImageUrl = this.NoImageURL;
			}
			imageNews.AlternateText = newsInfo.SubjectImageInstruction;

			// When a link is made, the image goes inside it and the link is placed in the cell
			// instead of the bare image.
			if(this.ImageLinkTemplateText.Trim() != "")
			{
				HyperLink hyperlinkImage = new HyperLink();
				hyperlinkImage.NavigateUrl = this.ResolverInfo.ResolveNewsInfo(newsInfo,this.ImageLinkTemplateText);
				hyperlinkImage.Target = this.ImageLinkTarget;
				hyperlinkImage.Controls.Add(imageNews);

				ImageCell.Controls.Add(hyperlinkImage);
			}
			else
			{
				ImageCell.Controls.Add(imageNews);//向表格中填入内容
			}

			//右侧边框
			if(this.BorderImageRightURL != "")
			{
				// Added after the image cell so the right border sits to the right of the image in
				// the middle row.
				TableCell ThemeCell2 = new TableCell();
				ThemeRow1.Cells.Add(ThemeCell2);
				Image imageThemeRight = new Image();
				imageThemeRight.ImageUrl = this.BorderImageRightURL;
				ThemeCell2.Controls.Add(imageThemeRight);
			}

			//下侧边框
			if(this.BorderImageBottomURL != "")
			{
				TableRow ThemeRow2 = new TableRow();
				tableThemeOut.Rows.Add(ThemeRow2);
				TableCell ThemeCell3 = new TableCell();
				// Same column count as for the top row, so the bottom image lines up under the
				// left, image and right cells.
				int iCellSpan = 1;
				if(this.BorderImageLeftURL != ""){iCellSpan++;}//如果有左侧边框，则增加一列
				if(this.BorderImageRightURL != ""){iCellSpan++;}//如果有右侧边框，则增加一列
				if(iCellSpan>1){ThemeCell3.ColumnSpan = iCellSpan;}
				ThemeRow2.Cells.Add(ThemeCell3);
				Image imageThemeBottom = new Image();
				imageThemeBottom.ImageUrl = this.BorderImageBottomURL;
				ThemeCell3.Controls.Add(imageThemeBottom);
			}


			// The caller places this table inside one grid cell of the rendered page.
			return tableHtml;
		}

		/// <summary>
		/// Filled by `OnLoad` and read by `Render`; it stays null when the page is not a `List`
		/// page.
		/// </summary>
		NewsInfo[] NewsInfoList = null;
		/// <summary>
		/// One resolver serves every record and both template expansions, and it carries an order
		/// number between records that `Render` sets and advances.
		/// </summary>
		ResolverNewsInfo ResolverInfo = new ResolverNewsInfo();
		/// <summary>生成Html代码。</summary>
		protected override void Render(HtmlTextWriter output)
		{
			//生成Html代码
			switch(this.PageType)
			{
				// Any page type other than `List` stops here before anything else is written.
				case PageType.List://文章列表页面
					break;
				default:
					output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.Pages.List”的页面。</font>");
					return;
			}

			if( NewsInfoList != null && NewsInfoList.Length > 0 )
			{
				// Sets the resolver's `DescOrderNumber` to the number of records on this page;
				// `NextOrderNumber` is called once after each record is laid out.
				ResolverInfo.DescOrderNumber = NewsInfoList.Length;

				Table tablePage = new Table();
				tablePage.ApplyStyle(this.ControlStyle);
				// The output is a new table rather than this control, so this control's style and
				// base attributes are copied onto it.
				tablePage.CopyBaseAttributes(this);


				TableRow ItemRow = null;
				// Counts the cells already placed in the current row; the value 0 means the next
				// record starts a new row.
				int i = 0;//计数器
				for(int j =0;j<NewsInfoList.Length;j++)
				{
					if(i == 0) //如果是新行，则生成
					{
						ItemRow = new TableRow();
						tablePage.Rows.Add(ItemRow);
					}
					TableCell tableCell = new TableCell();//生成单元格
					ItemRow.Cells.Add(tableCell);//将单元格添加到行中
					tableCell.VerticalAlign = VerticalAlign.Top;
					tableCell.Controls.Add(GetImageHtml(NewsInfoList[j]));//生成图片控件

					ResolverInfo.NextOrderNumber();
					i++;
					// For example, with `MaxCell` 3 and 7 records the rows hold 3, 3 and 1 cells,
					// and `i` ends the loop at 1.
					if(i >= this.MaxCell)
					{
						i = 0;
					}

				}
				//如果没有用空白单元格填充满一行
				if(i>0 && i<this.MaxCell)
				{
					// Continuing that example, two empty cells are added so the last row also has
					// 3 cells.
					for(;i < this.MaxCell ; i ++)//添加单元格补足
					{
						TableCell tableCell = new TableCell();
						ItemRow.Cells.Add(tableCell);//将单元格添加到行中
					}
				}

				// Only the new table is written to the output; this control's own rows are never
				// rendered.
				tablePage.RenderControl(output);//输出控件
			}
			else
			{
				// Written as raw HTML with no encoding, so the property can hold markup.
				output.Write(this.DefaultValue);
			}
		}


		#endregion
	}
}
