/*
 * Lists the sub-classes of a news class as an HTML table, formatting each one through a template
 * with a ResolverNewsClassInfo. Menu.Render takes the parent class ID from NewsClassID or, on List
 * and Show pages with UseParameter set, from the page's current class. It asks the host page for
 * the sub-classes and lays them out in one of two ways. With MaxCell 1, all items go in one cell
 * joined by Separator; otherwise each item gets its own cell, with MaxCell cells to a row.
 * MenuDesigner builds the same layouts at design time from ten copies of a static sample class, so
 * no page or data is needed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.SessionState;
using System.Collections.Generic;
using Alrolix;
using System.Windows.Forms;
using System.Security.Principal;
using Alrolix.Website.Pages;
using Alrolix.Website.WebControls;
using Alrolix.Website.WebControls.Design;
using Alrolix.Website.WebControls.Designer;
using Alrolix.Website.User;
using Alrolix.Website.News;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 信息分类列表
	/// </summary>
	[Designer(typeof(MenuDesigner))]
	[ToolboxData("<{0}:Menu runat=server></{0}:Menu>")]
	public class Menu : Table
	{
		/// <summary>
		/// 初始化 Menu 类的实例。
		/// </summary>
		public Menu()
		{
		}

		/// <summary>
		/// 新闻分类编号。
		/// </summary>
		[DefaultValue(typeof(Guid),"00000000-0000-0000-0000-000000000000")]
		[Category("Data")]
		[Description("新闻分类编号。")]
		[NotifyParentProperty(true)]
		public Guid NewsClassID
		{
			get {return this._NewsClassID;}
			set {this._NewsClassID=value;}
		}
		/// <summary>
		/// Sent unchanged to the host page's GetSubNewsClass, except on List and Show pages when
		/// UseParameter is true.
		/// </summary>
		Guid _NewsClassID=Guid.Empty;

		/// <summary>
		/// 指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）
		/// </summary>
		[DefaultValue(false)]
		[Category("Data")]
		[Description("指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）")]
		[NotifyParentProperty(true)]
		public bool UseParameter
		{
			get {return this._UseParameter;}
			set {this._UseParameter=value;}
		}
		/// <summary>
		/// Has an effect only on List and Show pages; Default and Page hosts always use
		/// NewsClassID.
		/// </summary>
		bool _UseParameter=false;

		/// <summary>
		/// 前缀。
		/// </summary>
		[DefaultValue("")]
		[Category("Data")]
		[Description("前缀。")]
		[NotifyParentProperty(true)]
		[Editor(typeof(StringEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string Prefix
		{
			get {return this._Prefix;}
			set {this._Prefix=value;}
		}
		string _Prefix="";

		/// <summary>
		/// 模板文本。此模板应用到每条要显示的记录。
		/// </summary>
		[DefaultValue("<a href='{URL}' target='_self' style='text-decoration: none; color:black;white-space:nowrap;'>{Name}</a>")]
		[Category("Data")]
		[Description("模板文本。此模板应用到每条要显示的记录。")]
		[NotifyParentProperty(true)]
		[Editor(typeof(NewsClassTemplateTextEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string TemplateText
		{
			get {return this._TemplateText;}
			set {this._TemplateText=value;}
		}
		/// <summary>
		/// Each item's NewsClassInfo is passed with this text to
		/// ResolverNewsClassInfo.ResolveNewsClassInfo, which produces the item's HTML.
		/// </summary>
		string _TemplateText="<a href='{URL}' target='_self' style='text-decoration: none; color:black;white-space:nowrap;'>{Name}</a>";

		/// <summary>
		/// 用于显示交替项的模板文本。
		/// </summary>
		[DefaultValue("")]
		[Category("Data")]
		[Description("用于显示交替项的模板文本。")]
		[NotifyParentProperty(true)]
		[Editor(typeof(NewsClassTemplateTextEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string AlternatingTemplateText
		{
			get {return this._AlternatingTemplateText;}
			set {this._AlternatingTemplateText=value;}
		}
		/// <summary>
		/// Replaces TemplateText at odd positions, and only when it is non-empty. In the one-cell
		/// layout the position is the item index; in the grid layout it is the row index.
		/// </summary>
		string _AlternatingTemplateText="";

		/// <summary>
		/// 分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。
		/// </summary>
		[DefaultValue(" | ")]
		[Category("Data")]
		[Description("分隔符。用于插入到 TemplateText 解析的每两条相邻记录之间。")]
		[NotifyParentProperty(true)]
		[Editor(typeof(StringEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string Separator
		{
			get {return this._Separator;}
			set {this._Separator=value;}
		}
		/// <summary>
		/// Only the one-cell layout (MaxCell 1) puts this between items; grid cells are never
		/// joined with it.
		/// </summary>
		string _Separator=" | ";

		/// <summary>
		/// 后缀。
		/// </summary>
		[DefaultValue("")]
		[Category("Data")]
		[Description("后缀。")]
		[NotifyParentProperty(true)]
		[Editor(typeof(StringEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string Suffix
		{
			get {return this._Suffix;}
			set {this._Suffix=value;}
		}
		/// <summary>
		/// In the one-cell layout Prefix and Suffix wrap the whole list once. In the grid layout
		/// they wrap every cell's content.
		/// </summary>
		string _Suffix="";

		/// <summary>
		/// 当无记录可显示时显示这个 HTML 代码。
		/// </summary>
		[DefaultValue("")]
		[Category("Data")]
		[Description("当无记录可显示时显示这个 HTML 代码。")]
		[NotifyParentProperty(true)]
		public string DefaultValue
		{
			get {return this._DefaultValue;}
			set {this._DefaultValue=value;}
		}
		/// <summary>
		/// Written as raw HTML when the page returns null or an empty array.
		/// </summary>
		string _DefaultValue="";

		/// <summary>
		/// 指示每行最大显示列数。
		/// </summary>
		[DefaultValue(typeof(byte),"1")]
		[Category("Data")]
		[Description("指示每行最大显示列数。")]
		[NotifyParentProperty(true)]
		public byte MaxCell
		{
			get {return this._MaxCell;}
			set {this._MaxCell=value;}
		}
		/// <summary>
		/// A value of 1 selects the one-cell layout. Any other value puts one item per cell with
		/// MaxCell cells per row, and 0 puts each item in its own row.
		/// </summary>
		byte _MaxCell=1;

		/// <summary>
		/// 指示在单元格显示的内容是否允许换行。
		/// </summary>
		[DefaultValue(true)]
		[Category("Data")]
		[Description("指示在单元格显示的内容是否允许换行。")]
		[NotifyParentProperty(true)]
		public bool CellWrap
		{
			get {return _CellWrap;}
			set {_CellWrap = value;}
		}
		bool _CellWrap=true;

		/// <summary>
		/// Held for the control's lifetime. Render sets DescOrderNumber to the item count and calls
		/// NextOrderNumber after every item, so the resolver's state follows the render loop.
		/// </summary>
		Alrolix.Website.Pages.ResolverNewsClassInfo ResolverInfo=new Alrolix.Website.Pages.ResolverNewsClassInfo();

		private PageType PageType
		{
			get
			{
				// The first matching test wins, so this order decides the case for a page that
				// passes more than one of these type checks. Any other page gives Unknow.
				if(base.Page is Alrolix.Website.Pages.Default) return Alrolix.Website.WebControls.PageType.Default;
				else if(base.Page is Alrolix.Website.Pages.List) return Alrolix.Website.WebControls.PageType.List;
				else if(base.Page is Alrolix.Website.Pages.Show) return Alrolix.Website.WebControls.PageType.Show;
				else if(base.Page is Alrolix.Website.Pages.Page) return Alrolix.Website.WebControls.PageType.Page;
				else return Alrolix.Website.WebControls.PageType.Unknow;
			}
		}

		/// <summary>
		/// 呈现此 Web 服务器控件在客户端上的内容。
		/// </summary>
		/// <param name="output"> 要写出到的 HTML 编写器 </param>
		protected override void Render(System.Web.UI.HtmlTextWriter output)
		{
			NewsClassInfo[] NewsClassItems=null;
			switch(this.PageType)
			{
				case PageType.Page:
				{ 
					Alrolix.Website.Pages.Page APage = (Alrolix.Website.Pages.Page)Page;
					NewsClassItems= APage.GetSubNewsClass(this.NewsClassID);
				}break;
				case PageType.Default:
				{ 
					Alrolix.Website.Pages.Default APage = (Alrolix.Website.Pages.Default)Page;
					NewsClassItems= APage.GetSubNewsClass(this.NewsClassID);
				}break;
				case PageType.List: 
				{
					Alrolix.Website.Pages.List APage = (Alrolix.Website.Pages.List)Page;
					// With UseParameter, the page's current class ID replaces the NewsClassID
					// property.
					if(this.UseParameter) NewsClassItems=APage.GetSubNewsClass(APage.NewsClassInfo.ID);
					else NewsClassItems=APage.GetSubNewsClass(this.NewsClassID);
				}break;
				case PageType.Show: 
				{
					Alrolix.Website.Pages.Show APage = (Alrolix.Website.Pages.Show)Page;
					if(this.UseParameter) NewsClassItems=APage.GetSubNewsClass(APage.NewsClassInfo.ID);
					else NewsClassItems=APage.GetSubNewsClass(this.NewsClassID);
				}break;
				// Unsupported host pages get a red inline notice, and nothing else is rendered.
				default:
				{
					output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.WebControls.PageType.Page”、“Alrolix.Website.WebControls.PageType.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
					return;
				}
			}
			if(NewsClassItems!=null && NewsClassItems.Length>0) 
			{
				// Sets the resolver's count before any item is resolved.
				ResolverInfo.DescOrderNumber= NewsClassItems.Length;
				Table aTable=new Table();
				// Render never calls the base Table rendering. Only this new inner table is
				// written, carrying this control's style and attributes.
				aTable.ApplyStyle(this.ControlStyle);
				aTable.CopyBaseAttributes(this);
				// Example for the one-cell layout: items A, B and C give Prefix + T(A) + " | " +
				// Alt(B) + " | " + T(C) + Suffix, where Alt falls back to TemplateText when
				// AlternatingTemplateText is empty.
				if(MaxCell==1)
				{
					TableRow ATableRow=new TableRow();
					TableCell ATableCell=new TableCell();
					ATableRow.Cells.Add(ATableCell);
					ATableCell.Wrap=CellWrap;
			
					string Value="";
					if(NewsClassItems!=null && NewsClassItems.Length>0) 
					{
						Value=Prefix;
						bool First=true;
						for(int intCount=0;intCount<NewsClassItems.Length;intCount++) 
						{
							NewsClassInfo NewsClass=NewsClassItems[intCount];
							if(First) 
							{
								// The first item gets no leading separator. Alternation follows
								// the item index, so items 1, 3 and 5 use AlternatingTemplateText
								// when it is set.
								Value+=ResolverInfo.ResolveNewsClassInfo(NewsClass, intCount%2==1 && this.AlternatingTemplateText!=""?this.AlternatingTemplateText:this.TemplateText);
								First=false;
							}
							else Value+=Separator+ResolverInfo.ResolveNewsClassInfo(NewsClass, intCount%2==1 && this.AlternatingTemplateText!=""?this.AlternatingTemplateText:this.TemplateText);
							// Called after each item, so the next ResolveNewsClassInfo call sees
							// the next position.
							ResolverInfo.NextOrderNumber();
						}
						Value+=Suffix;
					}
					ATableCell.Text=Value;
					aTable.Rows.Add(ATableRow);
				}
				else
				{
					// intCell starts at 0, so the first item always creates a row before ATableRow
					// is used.
					TableRow ATableRow=null;
					int intRow=0;
					int intCell=0;
					for(int intCount=0;intCount<NewsClassItems.Length;intCount++) 
					{
						if(intCell==0) 
						{
							ATableRow=new TableRow();
							aTable.Rows.Add(ATableRow);
						}
						TableCell ATableCell=new TableCell();
						ATableRow.Cells.Add(ATableCell);
						ATableCell.Wrap=CellWrap;
						ATableCell.VerticalAlign=VerticalAlign.Top;
						// Alternation follows intRow here, so every cell of an odd row uses
						// AlternatingTemplateText when it is set.
						ATableCell.Text=Prefix+ResolverInfo.ResolveNewsClassInfo(NewsClassItems[intCount], intRow%2==1 && this.AlternatingTemplateText!=""?this.AlternatingTemplateText:this.TemplateText)+Suffix;
						ResolverInfo.NextOrderNumber();
						intCell++;
						// Example: MaxCell 3 and 7 items give rows of 3, 3 and 1. intCell ends at
						// 1, so two empty cells pad the last row.
						if(intCell>=MaxCell) 
						{
							intRow++;
							intCell=0;
						}
					}
					// With MaxCell 0, intCell goes back to 0 after every item, so this padding
					// never runs and each item sits alone in its row.
					if(intCell>0 && intCell<MaxCell) 
					{
						for(;intCell<MaxCell;intCell++) 
						{
							TableCell ATableCell=new TableCell();
							ATableRow.Cells.Add(ATableCell);
						}
					}
				}
				aTable.RenderControl(output);
			}
			else output.Write(DefaultValue);
		}
	}

	/// <summary>
	/// 信息分类列表设计器。
	/// </summary>
	public class MenuDesigner : System.Web.UI.Design.ControlDesigner
	{
		#region 属性
		/// <summary>
		/// Set in Initialize; the preview reads every property from this control.
		/// </summary>
		private Menu listClass=null; 
		/// <summary>
		/// Number of sample items drawn in the preview.
		/// </summary>
		private int Count=10; 
		/// <summary>
		/// Replaced on every GetDesignTimeHtml call, so numbering starts over for each preview.
		/// </summary>
		private Alrolix.Website.Pages.ResolverNewsClassInfo ResolverInfo=null;
		#endregion

		#region 设计控件布局
		/// <summary>
		/// 初始化 Menu 设计器。
		/// </summary>
		/// <param name="component">Menu 控件。</param>
		public override void Initialize(IComponent component)
		{
			listClass=(Menu)component; 
			base.Initialize(component);
		}

		/// <summary>
		/// 控件的 HTML 标记。
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			// Follows Menu.Render's two layouts, but resolves the same static sample
			// newsClassInfoList Count times instead of asking a page for data. Grid cells here are
			// not top-aligned.
			try
			{
				// Gives the no-data HTML for an empty preview, as Render does for an empty list.
				if(Count==0) 
					return listClass.DefaultValue;
				ResolverInfo=new Alrolix.Website.Pages.ResolverNewsClassInfo();
				ResolverInfo.DescOrderNumber= Count;
				System.IO.StringWriter writer = new System.IO.StringWriter();
				HtmlTextWriter output = new HtmlTextWriter(writer);
				Table aTable = new Table();
				aTable.ApplyStyle(listClass.ControlStyle);
				aTable.CopyBaseAttributes(listClass);
				// 构造Table
				if(listClass.MaxCell==1)
				{
					TableRow ATableRow=new TableRow();
					TableCell ATableCell=new TableCell();
					ATableRow.Cells.Add(ATableCell);
					ATableCell.Wrap=listClass.CellWrap;
			
					string Value="";
					if(Count>0) 
					{
						Value=listClass.Prefix;
						bool First=true;
						for(int intCount=0;intCount<Count;intCount++) 
						{
							if(First) 
							{
								// Every preview item is the same sample class, so items differ
								// only through alternation and the resolver's position.
								Value+=ResolverInfo.ResolveNewsClassInfo(Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo.newsClassInfoList, intCount%2==1 && listClass.AlternatingTemplateText!=""?listClass.AlternatingTemplateText:listClass.TemplateText);
								First=false;
							}
							else Value+=listClass.Separator+ResolverInfo.ResolveNewsClassInfo(Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo.newsClassInfoList, intCount%2==1 && listClass.AlternatingTemplateText!=""?listClass.AlternatingTemplateText:listClass.TemplateText);
							ResolverInfo.NextOrderNumber();
						}
						Value+=listClass.Suffix;
					}
					ATableCell.Text=Value;
					aTable.Rows.Add(ATableRow);
				}
				else
				{
					TableRow ATableRow=null;
					int intRow=0;
					int intCell=0;
					for(int intCount=0;intCount<Count;intCount++) 
					{
						if(intCell==0) 
						{
							ATableRow=new TableRow();
							aTable.Rows.Add(ATableRow);
						}
						TableCell ATableCell=new TableCell();
						ATableRow.Cells.Add(ATableCell);
						ATableCell.Wrap=listClass.CellWrap;
						ATableCell.Text=listClass.Prefix+ResolverInfo.ResolveNewsClassInfo(Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo.newsClassInfoList, intRow%2==1 && listClass.AlternatingTemplateText!=""?listClass.AlternatingTemplateText:listClass.TemplateText)+listClass.Suffix;
						ResolverInfo.NextOrderNumber();
						intCell++;
						if(intCell>=listClass.MaxCell) 
						{
							intRow++;
							intCell=0;
						}
					}
					// Pads the last grid row with empty cells, as in Render; for example, Count 10
					// and MaxCell 3 leave one item in the fourth row plus two empty cells.
					if(intCell>0 && intCell<listClass.MaxCell) 
					{
						for(;intCell<listClass.MaxCell;intCell++) 
						{
							TableCell ATableCell=new TableCell();
							ATableRow.Cells.Add(ATableCell);
						}
					}
				}
				
				aTable.RenderControl(output);

				return(writer.ToString());
			}
			catch(Exception ex)
			{
				// Returns the exception text as the design-time HTML, so the error text appears in
				// place of the preview.
				return(ex.ToString());
			}
		}
		#endregion
	}
}
