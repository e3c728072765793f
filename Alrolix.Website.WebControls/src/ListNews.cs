/*
 * Lists news items on a site page as a table. At render time, ListNews asks the hosting page for
 * matching news through that page type's SearchNews, passing the filter, paging and sort
 * properties. It then turns each item into HTML with ResolverInfo and the template properties.
 * With MaxCell 1, all items go into one cell joined by Separator between Prefix and Suffix; with
 * any other MaxCell, each item gets its own cell. No results render DefaultValue, and an
 * unrecognised page type gets an error message instead.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.News;
using Alrolix.Website.Pages;
using Alrolix.Website.WebControls;
using Alrolix.Website.WebControls.Design;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 列出多个新闻。
	/// </summary>
	[ToolboxData("<{0}:ListNews runat=server></{0}:ListNews>")]
	[System.ComponentModel.Designer(typeof(ListNewsDesigner))]
	public class ListNews : Table
	{
		#region 相关属性。
		/// <summary>
		/// Defaults to the empty Guid. On List and Show pages with UseParameter set, the page's
		/// current class ID is used in its place.
		/// </summary>
		private System.Guid _NewsClassID = System.Guid.Empty;
		/// <summary>
		/// 新闻分类编号。
		/// </summary>
		[NotifyParentProperty(true),Category("Data"), Description("新闻分类编号。"), DefaultValue(typeof(Guid), "00000000-0000-0000-0000-000000000000")]
		public System.Guid NewsClassID {
			get {
				return _NewsClassID;
			}
			set {
				_NewsClassID = value;
			}
		}
		/// <summary>
		/// 指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）。
		/// </summary>
		[NotifyParentProperty(true),Category("Data"), Description("指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）"), DefaultValue(false)]
		public bool UseParameter {
			get {
				return _UseParameter;
			}
			set {
				_UseParameter = value;
			}
		}
		private bool _UseParameter = false;
		/// <summary>
		/// 搜索关键字。
		/// </summary>
		[NotifyParentProperty(true),Category("Data"), Description("搜索关键字。"), DefaultValue("")]
		public string SearchKeyword {
			get {
				return _SearchKeyword;
			}
			set {
				_SearchKeyword = value;
			}
		}
		private string _SearchKeyword = "";
		/// <summary>
		/// 起始新闻创建时间。
		/// </summary>
		[NotifyParentProperty(true),Category("Data"), Description("起始新闻创建时间。"), DefaultValue(typeof(DateTime), "1-1-1 00:00:00")]
		public DateTime BeginCreateTime {
			get {
				return _BeginCreateTime;
			}
			set {
				_BeginCreateTime = value;
			}
		}
		/// <summary>
		/// BeginCreateTime and EndCreateTime default to DateTime.MinValue and DateTime.MaxValue, so
		/// by default the create-time range covers every date. The event-time pair follows the same
		/// pattern.
		/// </summary>
		private DateTime _BeginCreateTime = DateTime.MinValue;
		/// <summary>
		/// 结束新闻创建时间。
		/// </summary>
		[NotifyParentProperty(true),Category("Data"), Description("结束新闻创建时间。"), DefaultValue(typeof(DateTime), "9999-12-31 23:59:59")]
		public DateTime EndCreateTime {
			get {
				return _EndCreateTime;
			}
			set {
				_EndCreateTime = value;
			}
		}
		private DateTime _EndCreateTime = DateTime.MaxValue;
		/// <summary>
		/// 起始发生时间。
		/// </summary>
		[NotifyParentProperty(true),Category("Data"), Description("起始发生时间。"), DefaultValue(typeof(DateTime), "1-1-1 00:00:00")]
		public DateTime BeginEventTime {
			get {
				return _BeginEventTime;
			}
			set {
				_BeginEventTime = value;
			}
		}
		private DateTime _BeginEventTime = DateTime.MinValue;
		/// <summary>
		/// 结束发生时间。
		/// </summary>
		[NotifyParentProperty(true),Category("Data"), Description("结束发生时间。"), DefaultValue(typeof(DateTime), "9999-12-31 23:59:59")]
		public DateTime EndEventTime {
			get {
				return _EndEventTime;
			}
			set {
				_EndEventTime = value;
			}
		}
		private DateTime _EndEventTime = DateTime.MaxValue;
		/// <summary>
		/// 指示新闻是否头条新闻。
		/// </summary>
		[NotifyParentProperty(true), Category("Data"), Description("指示新闻是否头条新闻。"), DefaultValue(typeof(TrinomialType), "YesOrNo")]
		public Alrolix.Website.TrinomialType IsTopNews {
			get {
				return _IsTopNews;
			}
			set {
				_IsTopNews = value;
			}
		}
		private Alrolix.Website.TrinomialType _IsTopNews = Alrolix.Website.TrinomialType.YesOrNo;
		/// <summary>
		/// 指示新闻是否有标题图片。
		/// </summary>
		[NotifyParentProperty(true),Category("Data"), Description("指示新闻是否有标题图片。"), DefaultValue(typeof(TrinomialType), "YesOrNo")]
		public Alrolix.Website.TrinomialType IsSubjectImage {
			get {
				return _IsSubjectImage;
			}
			set {
				_IsSubjectImage = value;
			}
		}
		private Alrolix.Website.TrinomialType _IsSubjectImage = Alrolix.Website.TrinomialType.YesOrNo;
		/// <summary>
		/// 指示搜索结果按照此字段进行排序。
		/// </summary>
		[NotifyParentProperty(true),Category("Data"), Description("指示搜索结果按照此字段进行排序。"), DefaultValue(typeof(NewsSortFieldType), "CreateTime")]
		public NewsSortFieldType OrderField {
			get {
				return _OrderField;
			}
			set {
				_OrderField = value;
			}
		}
		private NewsSortFieldType _OrderField = NewsSortFieldType.CreateTime;
		/// <summary>
		/// 指示搜索结果的排序方式（true 升序排序；false 降序排序）。
		/// </summary>
		[NotifyParentProperty(true),Category("Data"), Description("指示搜索结果的排序方式（true 升序排序；false 降序排序）。"), DefaultValue(false)]
		public bool Order {
			get {
				return _Order;
			}
			set {
				_Order = value;
			}
		}
		private bool _Order = false;
		/// <summary>
		/// 从其开始的从零开始的记录号。
		/// </summary>
		[NotifyParentProperty(true), Category("Data"), Description("从其开始的从零开始的记录号。"), DefaultValue(0)]
		public int StartRecord {
			get {
				return _StartRecord;
			}
			set {
				_StartRecord = value;
			}
		}
		private int _StartRecord = 0;
		/// <summary>
		/// 最大获取的新闻数量。取值为 -1 表示无限制，获取所有符合条件的数据。
		/// </summary>
		[NotifyParentProperty(true), Category("Data"), Description("最大获取的新闻数量。取值为 -1 表示无限制，获取所有符合条件的数据。"), DefaultValue(-1)]
		public int Count {
			get {
				return _Count;
			}
			set {
				_Count = value;
			}
		}
		/// <summary>
		/// Only -1 is turned into int.MaxValue when passed to SearchNews. Any other value,
		/// including other negatives, is passed unchanged.
		/// </summary>
		private int _Count = -1;


		/// <summary>
		/// 前缀。
		/// </summary>
		[NotifyParentProperty(true), Category("Data"), Description("前缀。"), DefaultValue(""), Editor(typeof(StringEditor), typeof(UITypeEditor))]
		public string Prefix {
			get {
				return _Prefix;
			}
			set {
				_Prefix = value;
			}
		}
		/// <summary>
		/// 缓存 Prefix 属性中的数据。
		/// </summary>
		private string _Prefix = "";


		/// <summary>
		/// 模板文本。此模板应用到每条要显示的记录。
		/// </summary>
		[NotifyParentProperty(true), Category("Data"), Description("模板文本。此模板应用到每条要显示的记录。"), DefaultValue("<li><a href='{URL}' target='_blank' style='text-decoration: none; color:{SubjectColor};'>{Subject:20}</a></li>"), Editor(typeof(NewsTemplateTextEditor), typeof(UITypeEditor))]
		public string TemplateText {
			get {
				return _TemplateText;
			}
			set {
				_TemplateText = value;
			}
		}
		/// <summary>
		/// 缓存 TemplateText 属性中的数据。
		/// </summary>
		private string _TemplateText = "<li><a href='{URL}' target='_blank' style='text-decoration: none; color:{SubjectColor};'>{Subject:20}</a></li>";


		/// <summary>
		/// 用于显示交替项的模板文本。
		/// </summary>
		[NotifyParentProperty(true), Category("Data"), Description("用于显示交替项的模板文本。"), DefaultValue(""), Editor(typeof(NewsTemplateTextEditor), typeof(UITypeEditor))]
		public string AlternatingTemplateText {
			get {
				return _AlternatingTemplateText;
			}
			set {
				_AlternatingTemplateText = value;
			}
		}
		/// <summary>
		/// 缓存 AlternatingTemplateText 属性中的数据。
		/// </summary>
		private string _AlternatingTemplateText = "";


		/// <summary>
		/// 分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。
		/// </summary>
		[NotifyParentProperty(true), Category("Data"), Description("分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。"), DefaultValue(""), Editor(typeof(StringEditor), typeof(UITypeEditor))]
		public string Separator {
			get {
				return _Separator;
			}
			set {
				_Separator = value;
			}
		}
		/// <summary>
		/// 缓存 Separator 属性中的数据。
		/// </summary>
		private string _Separator = "";


		/// <summary>
		/// 后缀。
		/// </summary>
		[NotifyParentProperty(true), Category("Data"), Description("后缀。"), DefaultValue(""), Editor(typeof(StringEditor), typeof(UITypeEditor))]
		public string Suffix {
			get {
				return _Suffix;
			}
			set {
				_Suffix = value;
			}
		}
		/// <summary>
		/// 缓存 Suffix 属性中的数据。
		/// </summary>
		private string _Suffix = "";


		/// <summary>
		/// 当无记录可显示时显示这个 HTML 代码。
		/// </summary>
		[NotifyParentProperty(true), Category("Data"), Description("当无记录可显示时显示这个 HTML 代码。"), DefaultValue("")]
		public string DefaultValue {
			get {
				return _DefaultValue;
			}
			set {
				_DefaultValue = value;
			}
		}
		/// <summary>
		/// 缓存 DefaultValue 属性中的数据。
		/// </summary>
		private string _DefaultValue = "";

		/// <summary>
		/// 指示每行最大显示列数。
		/// </summary>
		[NotifyParentProperty(true), Category("Data"), Description("指示每行最大显示列数。"), DefaultValue(typeof(byte), "1")]
		public byte MaxCell {
			get {
				return _MaxCell;
			}
			set {
				_MaxCell = value;
			}
		}
		/// <summary>
		/// 缓存 MaxCell 属性中的数据。
		/// </summary>
		private byte _MaxCell = 1;
		#endregion

		/// <summary>
		/// One resolver lives as long as the control. Render sets its DescOrderNumber to the result
		/// count and advances it once per item.
		/// </summary>
		private Alrolix.Website.Pages.ResolverNewsInfo ResolverInfo = new Alrolix.Website.Pages.ResolverNewsInfo();

		/// <summary>
		/// 页面类型。
		/// </summary>
		private PageType PageType {
			// The tests run in order and the first match wins, so a page that passes more than one
			// test is reported as the earlier type. Only Unknow leads Render to write its error
			// message.
			get {
				if(this.Page is Pages.Default) {
					return PageType.Default;
				} else if(this.Page is Pages.List) {
					return PageType.List;
				} else if(this.Page is Pages.Show) {
					return PageType.Show;
				} else if(this.Page is Pages.Page) {
					return PageType.Page;
				} else {
					return PageType.Unknow;
				}
			}
		}

		/// <summary>
		/// 呈现这个控件。
		/// </summary>
		/// <param name="output"></param>
		protected override void Render(HtmlTextWriter output) {
			// Stays null until one of the SearchNews calls sets it. The default branch returns
			// before it is read.
			NewsInfo[] ary = null;
			switch(this.PageType) {
				case PageType.Page:
					Alrolix.Website.Pages.Page oPage = (Alrolix.Website.Pages.Page)this.Page;
					// All four page branches pass the same arguments apart from the class ID,
					// including the two fixed 0 and int.MaxValue pairs, and all map Count -1 to
					// int.MaxValue.
					ary = oPage.SearchNews(this.NewsClassID, this.SearchKeyword, this.BeginCreateTime, this.EndCreateTime, this.BeginEventTime, this.EndEventTime, this.IsTopNews, this.IsSubjectImage, 0, int.MaxValue, 0, int.MaxValue, this.StartRecord, this.Count == -1 ? int.MaxValue : this.Count, this.OrderField, this.Order);
					break;
				case PageType.Default:
					Alrolix.Website.Pages.Default defPage = (Alrolix.Website.Pages.Default)this.Page;
					ary = defPage.SearchNews(this.NewsClassID, this.SearchKeyword, this.BeginCreateTime, this.EndCreateTime, this.BeginEventTime, this.EndEventTime, this.IsTopNews, this.IsSubjectImage, 0, int.MaxValue, 0, int.MaxValue, this.StartRecord, this.Count == -1 ? int.MaxValue : this.Count, this.OrderField, this.Order);
					break;
				case PageType.List:
					Alrolix.Website.Pages.List oList = (Alrolix.Website.Pages.List)this.Page;
					if(this.UseParameter) {
						// With UseParameter set, the class comes from the page's NewsClassInfo
						// instead of NewsClassID. This override exists only for List and Show
						// pages.
						ary = oList.SearchNews(oList.NewsClassInfo.ID, this.SearchKeyword, this.BeginCreateTime, this.EndCreateTime, this.BeginEventTime, this.EndEventTime, this.IsTopNews, this.IsSubjectImage, 0, int.MaxValue, 0, int.MaxValue, this.StartRecord, this.Count == -1 ? int.MaxValue : this.Count, this.OrderField, this.Order);
					} else {
						ary = oList.SearchNews(this.NewsClassID, this.SearchKeyword, this.BeginCreateTime, this.EndCreateTime, this.BeginEventTime, this.EndEventTime, this.IsTopNews, this.IsSubjectImage, 0, int.MaxValue, 0, int.MaxValue, this.StartRecord, this.Count == -1 ? int.MaxValue : this.Count, this.OrderField, this.Order);
					}
					break;
				case PageType.Show:
					Alrolix.Website.Pages.Show oShow = (Alrolix.Website.Pages.Show)this.Page;
					if(this.UseParameter) {
						ary = oShow.SearchNews(oShow.NewsClassInfo.ID, this.SearchKeyword, this.BeginCreateTime, this.EndCreateTime, this.BeginEventTime, this.EndEventTime, this.IsTopNews, this.IsSubjectImage, 0, int.MaxValue, 0, int.MaxValue, this.StartRecord, this.Count == -1 ? int.MaxValue : this.Count, this.OrderField, this.Order);
					} else {
						ary = oShow.SearchNews(this.NewsClassID, this.SearchKeyword, this.BeginCreateTime, this.EndCreateTime, this.BeginEventTime, this.EndEventTime, this.IsTopNews, this.IsSubjectImage, 0, int.MaxValue, 0, int.MaxValue, this.StartRecord, this.Count == -1 ? int.MaxValue : this.Count, this.OrderField, this.Order);
					}
					break;
				default:
					// Writes the message and returns without rendering anything else, not even
					// DefaultValue.
					output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.WebControls.PageType.Page”、“Alrolix.Website.WebControls.PageType.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
					return;
			}
			if(null != ary && ary.Length > 0) {
				// DescOrderNumber is set to the result count before any item is resolved, for
				// example 5 for five items.
				this.ResolverInfo.DescOrderNumber = ary.Length;
				Table htmlTable = new Table();
				htmlTable.ApplyStyle(this.ControlStyle);
				// The wrapper table takes this control's style and base attributes, so those
				// settings apply to the rendered list.
				htmlTable.CopyBaseAttributes(this);
				// MaxCell 1 gives a single-cell list of concatenated items. Any other value takes
				// the multi-column branch, where a MaxCell of 0 puts each item in its own one-cell
				// row.
				if(this.MaxCell == 1) {
					TableRow htmlRow = new TableRow();
					TableCell htmlCell = new TableCell();
					htmlRow.Cells.Add(htmlCell);
					string txt = ""; ;
					if(ary != null && ary.Length > 0) {
						// The text is Prefix, then each resolved item with Separator only between
						// neighbours, then Suffix. For items A and B with Separator ", ", this
						// gives Prefix + A + ", " + B + Suffix.
						txt = this.Prefix;
						bool firstFlag = true;
						for(int i = 0; i < ary.Length; i++) {
							NewsInfo newsInfo = ary[i];
							// Items at odd indices (1, 3, …) use AlternatingTemplateText when it
							// is non-empty, and TemplateText otherwise. firstFlag only keeps
							// Separator off the first item.
							if(firstFlag) {
								txt = String.Format(
									@"{0}{1}",
									txt,
									this.ResolverInfo.ResolveNewsInfo(
										newsInfo,
										i % 2 == 1 && null != this.AlternatingTemplateText && "" != this.AlternatingTemplateText ?
											this.AlternatingTemplateText :
											this.TemplateText));
								firstFlag = false;
							} else {
								txt = String.Format(
									@"{0}{1}{2}",
									txt,
									this.Separator,
									this.ResolverInfo.ResolveNewsInfo(
										newsInfo,
										i % 2 == 1 && null != this.AlternatingTemplateText && "" != this.AlternatingTemplateText ?
											this.AlternatingTemplateText :
											this.TemplateText));
							}
							// Called after each item, so the next item is resolved with the next
							// order number.
							this.ResolverInfo.NextOrderNumber();
						}
						txt = String.Format(@"{0}{1}", txt, this.Suffix);
					}
					// The whole list goes into this one cell's Text, and TableCell writes Text
					// without encoding, so prefix, separator, suffix and templates are emitted as
					// HTML.
					htmlCell.Text = txt;
					htmlTable.Rows.Add(htmlRow);
				} else {
					// With several columns, each item gets its own cell, wrapped in both Prefix
					// and Suffix, and Separator is not used. htmlCellCount is the position in the
					// current row. row counts completed rows.
					TableRow htmlRow = null;
					// Alternation follows row here, so whole rows alternate. With MaxCell 3 and 7
					// items, row 0 holds items 0–2 with TemplateText, row 1 holds items 3–5 with
					// AlternatingTemplateText if it is set, and row 2 holds item 6 plus two empty
					// padding cells.
					int row = 0;
					int htmlCellCount = 0;
					for(int i = 0; i < ary.Length; i++) {
						if(htmlCellCount == 0) {
							htmlRow = new TableRow();
							htmlTable.Rows.Add(htmlRow);
						}
						TableCell htmlCell = new TableCell();
						htmlRow.Cells.Add(htmlCell);
						// Top alignment keeps items of different heights lined up along the top of
						// each row.
						htmlCell.VerticalAlign = VerticalAlign.Top;
						htmlCell.Text = String.Format(
							@"{0}{1}{2}",
							this.Prefix,
							this.ResolverInfo.ResolveNewsInfo(
								ary[i],
								row % 2 == 1 && null != this.AlternatingTemplateText && "" != this.AlternatingTemplateText ?
								    this.AlternatingTemplateText :
								    this.TemplateText),
							this.Suffix);
						this.ResolverInfo.NextOrderNumber();
						htmlCellCount++;
						// A full row resets the cell position and counts the row, so the next item
						// starts a new TableRow.
						if(htmlCellCount >= this.MaxCell) {
							row++;
							htmlCellCount = 0;
						}
					}
					// Pads a partly filled last row with empty cells, so every row has MaxCell
					// cells.
					if(htmlCellCount > 0 && htmlCellCount < this.MaxCell) {
						for(; htmlCellCount < this.MaxCell; htmlCellCount++) {
							TableCell htmlCell = new TableCell();
							htmlRow.Cells.Add(htmlCell);
						}
					}
				}
				htmlTable.RenderControl(output);
			} else {
				// No results, or a null array from SearchNews, write DefaultValue as raw HTML with
				// no table.
				output.Write(this.DefaultValue);
			}
		}
	}
}
