/*
 * Renders a breadcrumb-style trail of news classes on List and Show pages, and previews it in the
 * designer. At render time the page type picks where the class path comes from, and StartRecord
 * drops leading entries. Each remaining entry is passed to the resolver with TemplateText or
 * AlternatingTemplateText. With MaxCell of 1 the entries are joined by Separator inside one cell
 * between one Prefix and one Suffix. Otherwise each entry gets its own cell wrapped in Prefix and
 * Suffix, MaxCell cells per row. The designer repeats the same layout with three sample entries.
 */
using System;					// Exception;
using System.ComponentModel;	// [Designer()];[Editor()];
using System.Web.UI;			// HtmlTextWriter;
using System.Web.UI.WebControls;// Table;TableRow;TableCell;
using System.Web.UI.HtmlControls;
using System.IO;				// StringWriter;
using System.Collections;		// ArrayList;
using System.Drawing.Design;	// UITypeEditor;
using System.Web.UI.Design;		// ControlDesigner;
using Alrolix.Website.Pages;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// Derives from Table for its style and attribute properties, but Render is overridden without
	/// calling the base and writes a fresh Table, so rows added to this control itself are never
	/// rendered.
	/// </summary>
	[ToolboxData("<{0}:NavigationBar runat=server></{0}:NavigationBar>")]
	[Designer(typeof(NavigationBarDesigner))]
	public class NavigationBar : Table
	{
		//----------------------------------------
		private int _StartRecord = 0;
		private string	_Prefix="";
		private string	_TemplateText = @"<a href='{URL}' target='_self' style='text-decoration: none; color:black;white-space:nowrap;'>{Name}</a>";
		/// <summary>
		/// Empty means no alternation: every entry then uses TemplateText.
		/// </summary>
		private string	_AlternatingTemplateText="";
		private string	_Separator="→";
		private string	_Suffix="";
		private string	_DefaultValue="";
		/// <summary>
		/// A byte, so 0 to 255; exactly 1 selects the single-cell joined layout, and any other
		/// value selects the grid layout.
		/// </summary>
		private byte _MaxCell=1;
		private bool _CellWrap=true;
		/// <summary>
		/// One resolver per control instance; Render sets its DescOrderNumber before each pass and
		/// calls NextOrderNumber once per entry.
		/// </summary>
		private Alrolix.Website.Pages.ResolverNewsClassInfo ResolverInfo = new Alrolix.Website.Pages.ResolverNewsClassInfo();
		#region 属性
		/// <summary>排除显示开头的记录数量。</summary>
		[DefaultValue(0)]
		[Category("Data"),NotifyParentProperty(true), Description("指示不显示以 Separator 分隔的路径的记录数量。")]
		public int StartRecord
		{
			get{return this._StartRecord;}
			set{this._StartRecord = value;}
		}
		/// <summary>获取或设置前缀。</summary>
		[DefaultValue("")]
		[Category("Data"),NotifyParentProperty(true),Editor(typeof(Alrolix.Website.WebControls.Design.StringEditor), typeof(UITypeEditor))]
		[Description("前缀。")]
		public string Prefix
		{
			get{return this._Prefix;}
			set{this._Prefix = value;}
		}
		/// <summary>
		/// 模板文本。
		/// </summary>
		[Category("Data")]
		[NotifyParentProperty(true)]
		[Editor(typeof(Alrolix.Website.WebControls.Design.NewsClassTemplateTextEditor), typeof(UITypeEditor))]
		[DefaultValue(@"<a href='{URL}' target='_self' style='text-decoration: none; color:black;white-space:nowrap;'>{Name}</a>")]
		[Description("模板文本。此模板应用到每条要显示的记录。")]
		public string TemplateText
		{
			get{return this._TemplateText;}
			set{this._TemplateText = value;}
		}
		/// <summary>
		/// 指示交替项模板文本。
		/// </summary>
		[Category("Data")]
		[NotifyParentProperty(true)]
		[Editor(typeof(Alrolix.Website.WebControls.Design.NewsClassTemplateTextEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		[Description("用于显示交替项的模板文本。")]
		public string AlternatingTemplateText
		{
			get{return this._AlternatingTemplateText;}
			set{this._AlternatingTemplateText = value;}
		}
		/// <summary>
		/// 获取或设置分隔符。
		/// </summary>
		[DefaultValue("→")]
		[Category("Data"),NotifyParentProperty(true),Editor(typeof(Alrolix.Website.WebControls.Design.StringEditor), typeof(UITypeEditor))]
		[Description("分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。")]
		public string Separator
		{
			get{return this._Separator;}
			set{this._Separator = value;}
		}
		/// <summary>
		/// 获取或设置后缀。
		/// </summary>
		[DefaultValue("")]
		[Category("Data"),NotifyParentProperty(true),Editor(typeof(Alrolix.Website.WebControls.Design.StringEditor), typeof(UITypeEditor))]
		[Description("后缀。")]
		public string Suffix
		{
			get{return this._Suffix;}
			set{this._Suffix = value;}
		}
		/// <summary>
		/// 指示无记录显示时显示的默认值
		/// </summary>
		[DefaultValue("")]
		[Category("Data"),NotifyParentProperty(true)]
		[Description("当无记录可显示时显示这个 HTML 代码。")]
		public string DefaultValue
		{
			get{return this._DefaultValue;}
			set{this._DefaultValue = value;}
		}
		/// <summary>
		/// 指示每行显示的单元格数量。当值大于 1 时生成一个多个列的布局。
		/// </summary>
		[DefaultValue(typeof(byte),"1")]
		[Category("Data"),NotifyParentProperty(true)]
		[Description("指示每行最大显示列数。")]
		public byte MaxCell
		{
			get{return this._MaxCell;}
			set{this._MaxCell = value;}
		}
		/// <summary>
		/// 指示单元格显示内容是否允许换行。
		/// </summary>
		[DefaultValue(true)]
		[Category("Data"),NotifyParentProperty(true)]
		[Description("指示在单元格显示的内容是否允许换行。")]
		public bool CellWrap
		{
			get{return this._CellWrap;}
			set{this._CellWrap = value;}
		}
		#endregion //属性
/// <summary>
/// Checks run in order and the first matching page class wins; any other page gives Unknow.
/// </summary>
private PageType PageType
{
			get {
				if (Page is Default) {
					return PageType.Default;
				} else if (Page is List) {
					return PageType.List;
				} else if (Page is Show) {
					return PageType.Show;
				} else if (Page is Alrolix.Website.Pages.Page) {
					return PageType.Page;
				}
				return PageType.Unknow;
			}
		}
		protected override void Render(HtmlTextWriter output)
		{
			Alrolix.Website.News.NewsClassInfo[] newsClassPath = null;
			switch (this.PageType) {
				case Alrolix.Website.WebControls.PageType.List:
					{
						List page = (List)this.Page;
						// GetNewsClassPath is looked up from the current class ID, and the order
						// of the returned array is kept as the display order.
						newsClassPath = page.GetNewsClassPath(page.NewsClassInfo.ID);
					}
					break;
				case Alrolix.Website.WebControls.PageType.Show:
					{
						Show page = (Show)this.Page;
						newsClassPath = page.GetNewsClassPath(page.NewsClassInfo.ID);
					}
					break;
				default:
					{
		                // Every other page type, including Default and Page, gets this inline red
		                // notice instead of the bar.
		                output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
						return;
					}
			}
			// Trims the first StartRecord entries by copying the rest. For example, a path of 4
			// with StartRecord 1 keeps entries 1 to 3, and StartRecord 4 or more leaves an empty
			// array, which falls through to DefaultValue. Zero or negative values leave the path
			// untouched.
			if(this.StartRecord > 0) {
				ArrayList newsClassList = new ArrayList();
				for(int i = this.StartRecord; i < newsClassPath.Length; ++i) {
					newsClassList.Add(newsClassPath[i]);
				}
				newsClassPath = (Alrolix.Website.News.NewsClassInfo[])newsClassList.ToArray(typeof(Alrolix.Website.News.NewsClassInfo));
			}
			// A null or empty path writes DefaultValue as raw HTML.
			if (newsClassPath != null && newsClassPath.Length > 0) {
			// 解析记录中的每一项
				ResolverInfo.DescOrderNumber = newsClassPath.Length;

				// The new Table takes this control's style and base attributes, so styling set on
				// the control reaches the rendered markup.
				Table table = new Table();
				table.ApplyStyle(this.ControlStyle);
				table.CopyBaseAttributes(this);
				if (this.MaxCell == 1) {
					TableRow row = new TableRow();
					TableCell tmpCell = new TableCell();
					row.Cells.Add(tmpCell);
					tmpCell.Wrap = this.CellWrap;
					string text = "";
					if (newsClassPath != null && newsClassPath.Length > 0) {
						text = this.Prefix;
						// firstDisplay keeps Separator strictly between entries: three entries A,
						// B, C give A→B→C after Prefix and before Suffix.
						bool firstDisplay = true;
						// 解析记录中的每一项
						for (int i = 0; i < newsClassPath.Length; ++i) {
							Alrolix.Website.News.NewsClassInfo newsClassInfo = newsClassPath[i];
							if (firstDisplay) {
								// Odd indexes use AlternatingTemplateText when it is non-empty, so
								// three entries resolve with Template, Alternating, Template.
								text += ResolverInfo.ResolveNewsClassInfo(newsClassInfo, ((i % 2) == 1 && this.AlternatingTemplateText != "") ? this.AlternatingTemplateText : this.TemplateText);
								firstDisplay = false;
							} else {
								text += this.Separator + ResolverInfo.ResolveNewsClassInfo(newsClassInfo, ((i % 2) == 1 && this.AlternatingTemplateText != "") ? this.AlternatingTemplateText : this.TemplateText);
							}
							// Called after each resolved entry, so across the loop it runs once
							// per entry, following the DescOrderNumber set to the entry count.
							ResolverInfo.NextOrderNumber();
						}
					text += this.Suffix;
					}
					tmpCell.Text = text;
					table.Rows.Add(row);
				} else {
					// Grid mode: each entry gets its own top-aligned cell carrying its own Prefix
					// and Suffix, with no Separator.
					TableRow row = null;
					int record = 0;
					int cell = 0;
					// 解析记录中的每一项
					for (int i = 0; i < newsClassPath.Length; ++i) {
						if (cell == 0) {
							row = new TableRow();
							table.Rows.Add(row);
						}
						TableCell tableCell = new TableCell();
						row.Cells.Add(tableCell);
						tableCell.Wrap = this.CellWrap;
						tableCell.VerticalAlign = VerticalAlign.Top;
						// Alternation here follows the row counter record, not the entry index, so
						// whole rows alternate.
						tableCell.Text = this.Prefix + ResolverInfo.ResolveNewsClassInfo(newsClassPath[i], ((record % 2) == 1 && this.AlternatingTemplateText != "") ? this.AlternatingTemplateText : this.TemplateText) + this.Suffix;
						ResolverInfo.NextOrderNumber();
						++cell;
						// Closing a row: MaxCell 3 with 7 entries gives rows of 3, 3 and 1 with
						// record 0, 1 and 2. With MaxCell 0 this test passes after every entry, so
						// each entry gets its own row.
						if (cell >= this.MaxCell) {
							++record;
							cell = 0;
						}
					}
					// Pads the last partial row with empty cells so it reaches MaxCell cells; in
					// the 7-entry example two blanks follow the last entry.
					if (cell > 0 && cell < this.MaxCell) {
						for (; cell < this.MaxCell; ++cell) {
							TableCell tableCell = new TableCell();
							row.Cells.Add(tableCell);
						}
					}
				}
				// Only the inner table is written to the output.
				table.RenderControl(output);
			} else {
				output.Write(DefaultValue);
			}
		}
	}

	/// <summary>
	/// Builds the design-surface preview with the same layout rules as Render, resolving Count
	/// entries from a static sample list instead of a page path.
	/// </summary>
	public class NavigationBarDesigner : ControlDesigner
	{
		private NavigationBar listClass = null;
		/// <summary>
		/// Fixed at three preview entries.
		/// </summary>
		private int Count = 3;
		private Alrolix.Website.Pages.ResolverNewsClassInfo ResolverInfo = null;
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			this.listClass = (NavigationBar)component;
			base.Initialize(component);
		}
		public override string GetDesignTimeHtml()
		{
			try
			{
				if(this.Count == 0) {
					return this.listClass.DefaultValue;
				}
				// A fresh resolver on each call restarts its order from Count every time the
				// designer redraws.
				ResolverInfo = new Alrolix.Website.Pages.ResolverNewsClassInfo();
				ResolverInfo.DescOrderNumber = this.Count;
				// The table is rendered into a string buffer because the designer needs HTML text
				// rather than a response stream.
				System.IO.StringWriter text = new System.IO.StringWriter();
				HtmlTextWriter textBuffer = new HtmlTextWriter(text);
				Table table = new Table();
				table.ApplyStyle(listClass.ControlStyle);
				table.CopyBaseAttributes(listClass);
				if (listClass.MaxCell == 1) {
					TableRow row = new TableRow();
					TableCell tmpCell = new TableCell();
					row.Cells.Add(tmpCell);
					tmpCell.Wrap = this.listClass.CellWrap;
					string _text = "";
					if (this.Count > 0) {
						_text = this.listClass.Prefix;
						bool firstDisplay = true;
						// 解析记录中的每一项
						for (int i = 0; i < this.Count; ++i) {
							if (firstDisplay) {
								// Every preview entry resolves the same sample object; only the
								// template choice alternates.
								_text += ResolverInfo.ResolveNewsClassInfo(Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo.newsClassInfoList, ((i % 2) == 1 && this.listClass.AlternatingTemplateText != "") ? this.listClass.AlternatingTemplateText : this.listClass.TemplateText);
								firstDisplay = false;
							} else {
								_text += this.listClass.Separator + ResolverInfo.ResolveNewsClassInfo(Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo.newsClassInfoList, ((i % 2) == 1 && this.listClass.AlternatingTemplateText != "") ? this.listClass.AlternatingTemplateText : this.listClass.TemplateText);
							}
							ResolverInfo.NextOrderNumber();
						}
						_text += this.listClass.Suffix;
					}
					tmpCell.Text = _text;
					table.Rows.Add(row);
				} else {
					TableRow row = null;
					int record = 0;
					int cell = 0;
					// 解析记录中的每一项
					for (int i = 0; i < this.Count; ++i) {
						if (cell == 0) {
							row = new TableRow();
							table.Rows.Add(row);
						}
						TableCell tableCell = new TableCell();
						row.Cells.Add(tableCell);
						tableCell.Wrap = this.listClass.CellWrap;
						// Unlike Render, preview cells are not given top vertical alignment.
						tableCell.Text = this.listClass.Prefix + ResolverInfo.ResolveNewsClassInfo(Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo.newsClassInfoList, ((record % 2) == 1 && this.listClass.AlternatingTemplateText != "") ? this.listClass.AlternatingTemplateText : this.listClass.TemplateText) + this.listClass.Suffix;
						ResolverInfo.NextOrderNumber();
						++cell;
						if (cell >= this.listClass.MaxCell) {
							++record;
							cell = 0;
						}
					}
					if (cell > 0 && cell < this.listClass.MaxCell) {
						for (; cell < this.listClass.MaxCell; ++cell) {
							TableCell tableCell = new TableCell();
							row.Cells.Add(tableCell);
						}
					}
				}
				table.RenderControl(textBuffer);
				return text.ToString();
			}
			catch(Exception ex)
			{
				// Any failure is shown as the exception text on the design surface instead of
				// breaking the designer.
				return ex.ToString();
			}
		}
	}
}
