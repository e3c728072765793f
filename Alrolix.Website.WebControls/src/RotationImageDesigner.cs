/*
 * Builds the design-surface preview for a RotationImage control. Initialize stores the control
 * being designed. GetDesignTimeHtml reads its settings, treats an unlimited count as ten, and,
 * when the count is positive, renders the table from GetImageHtml inside a Panel styled like the
 * control. GetImageHtml resolves the templates against the static ResolverNewsInfo.newsInfoList
 * sample, using the resolver that GetDesignTimeHtml has just created, so it must run after that
 * assignment.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.WebControls.Designer;
using Alrolix.Website.News;
using System.IO;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 用于新闻轮换图片控件（RotationImage）的设计时类。
	/// </summary>
	public class RotationImageDesigner : System.Web.UI.Design.ControlDesigner
	{
		#region public RotationImageDesigner()
		/// <summary>
		///  初始化类<see cref="Alrolix.Website.WebControls.RotationImageDesigner" />的新实例。
		///</summary>
		public RotationImageDesigner() 
		{
		}
		#endregion

		#region private Count
		/// <summary>
		/// 最大新闻数量。
		/// </summary>
		/// <remarks>当值为-1时，（表示获取所有记录）设计器中显示最近10条新闻。</remarks>
		private int Count
		{
			get
			{
				// A Count of -1 means no limit on the control, and the preview shows 10 items
				// instead. Any other value passes through, and GetDesignTimeHtml treats zero or
				// below as nothing to show.
				if(this.listFile.Count==-1) return 10;
				return this.listFile.Count;
			}
		}
		#endregion

		#region public override void Initialize(IComponent component)
		/// <summary>
		/// 设计时类声明初始化。
		/// </summary>
		/// <param name="component">与此设计器关联的 Component。</param>
		public override void Initialize(IComponent component)
		{
			// Stored before the base call so that Count, GetImageHtml and GetDesignTimeHtml can
			// read the control's settings. The cast throws if the component is not a
			// RotationImage.
			this.listFile = (RotationImage)component; 
			base.Initialize(component);
		}
		#endregion
        /// <summary>
		/// 用户控件。
		/// </summary>
		private RotationImage listFile = null;
		/// <summary>
		/// 已解析的新闻信息类。
		/// </summary>
		private ResolverNewsInfo ResolverInfo=null;

		#region private Table GetImageHtml(NewsInfo newsInfo)
		/// <summary>
		/// 生成新闻图片标题的HTML代码。
		/// </summary>
		/// <param name="newsInfo">指定的新闻。</param>
		private Table GetImageHtml(NewsInfo newsInfo)
		{
			// The outer table fills the whole area and carries the control style. It holds the
			// picture cell and, when TemplateText is non-empty, a text cell whose position depends
			// on LayoutDirection.
			Table table=new Table();
			table.ApplyStyle(this.listFile.ControlStyle);
			table.Width=new Unit("100%");
			table.Height=new Unit("100%");
			table.BorderWidth=new Unit("0px");
			table.CellPadding=0;
			table.CellSpacing=0;
			TableRow tableRow=new TableRow();
			table.Rows.Add(tableRow);
			TableCell imageCell=new TableCell();
			imageCell.VerticalAlign=VerticalAlign.Middle;
			imageCell.HorizontalAlign=HorizontalAlign.Center;
			TableCell imageText=new TableCell();
			imageText.Width=new Unit("100%");
			imageText.HorizontalAlign=this.listFile.TemplateHorizontalAlign;
			imageText.VerticalAlign=this.listFile.TemplateVerticalAlign;
			// ResolverInfo must already be set by GetDesignTimeHtml when this runs. The text is
			// resolved even when the empty-template checks below leave this cell out.
			imageText.Text=ResolverInfo.ResolveNewsInfo(ResolverNewsInfo.newsInfoList,this.listFile.TemplateText);
			switch(this.listFile.LayoutDirection)
			{
				// Horizontal puts the text cell beside the picture in the same row. Vertical adds
				// a second row so the text sits below the picture.
				case DirectionType.Horizontal://水平放置
					tableRow.Cells.Add(imageCell);
					if(this.listFile.TemplateText!=null && this.listFile.TemplateText!="")tableRow.Cells.Add(imageText);
					break;
				case DirectionType.Vertical://垂直放置
					tableRow.Cells.Add(imageCell);
					if(this.listFile.TemplateText!=null && this.listFile.TemplateText!="")
					{
						TableRow tableRowText=new TableRow();
						table.Rows.Add(tableRowText);
						tableRowText.Cells.Add(imageText);
					}
					break;
			}

			// table2 frames the picture with optional border images: a top row, a middle row of
			// left image, picture and right image, and a bottom row. Each piece appears only when
			// its URL is non-empty.
			Table table2=new Table();
			table2.BorderWidth=new Unit("0px");
			table2.CellPadding=0;
			table2.CellSpacing=0;
			imageCell.Controls.Add(table2);

			if(this.listFile.BorderImageTopURL!="")
			{
				TableRow tr=new TableRow();
				table2.Rows.Add(tr);
				TableCell td=new TableCell();
				// The top piece spans the middle row's columns. With left and right URLs both set,
				// count is 3; with one of them, 2; with neither it stays 1 and no ColumnSpan is
				// set.
				int count=1;//占的单元格数。
				if(this.listFile.BorderImageLeftURL!="") count++;
				if(this.listFile.BorderImageRightURL!="") count++;
				if(count>1)td.ColumnSpan=count;
				tr.Cells.Add(td);
				Image img=new Image();
				img.ImageUrl=this.listFile.BorderImageTopURL;
				td.Controls.Add(img);
			}
			TableRow tr2=new TableRow();
			table2.Rows.Add(tr2);
			if(this.listFile.BorderImageLeftURL!="")
			{
				TableCell td=new TableCell();
				tr2.Cells.Add(td);
				Image img=new Image();
				img.ImageUrl=this.listFile.BorderImageLeftURL;
				td.Controls.Add(img);
			}
			TableCell td1=new TableCell();
			td1.HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Center;
			td1.VerticalAlign=System.Web.UI.WebControls.VerticalAlign.Middle;
			tr2.Cells.Add(td1);
			System.Web.UI.WebControls.Image img1=new System.Web.UI.WebControls.Image();
			if(this.listFile.ImageWidth!=System.Web.UI.WebControls.Unit.Empty)img1.Width=this.listFile.ImageWidth;
			if(this.listFile.ImageHeight!=System.Web.UI.WebControls.Unit.Empty)img1.Height=this.listFile.ImageHeight;
			img1.BorderColor=this.listFile.ImageBorderColor;
			img1.BorderWidth=this.listFile.ImageBorderWidth;
			img1.BorderStyle=this.listFile.ImageBorderStyle;
			// No real news picture is loaded at design time, so NoImageURL is shown, with the
			// sample item's image description as alternate text.
			img1.ImageUrl=this.listFile.NoImageURL;
			img1.AlternateText=newsInfo.SubjectImageInstruction;
			// A non-blank link template wraps the picture in a HyperLink whose address is resolved
			// from the sample item. Otherwise the bare picture goes into the cell.
			if(this.listFile.ImageLinkTemplateText.Trim()!="")
			{
				HyperLink hl=new HyperLink();
				hl.NavigateUrl=ResolverInfo.ResolveNewsInfo(ResolverNewsInfo.newsInfoList,this.listFile.ImageLinkTemplateText);
				hl.Target=this.listFile.ImageLinkTarget;
				hl.Controls.Add(img1);
				td1.Controls.Add(hl);
			}
			else td1.Controls.Add(img1);
			if(this.listFile.BorderImageRightURL!="")
			{
				TableCell td=new TableCell();
				tr2.Cells.Add(td);
				System.Web.UI.WebControls.Image img=new System.Web.UI.WebControls.Image();
				img.ImageUrl=this.listFile.BorderImageRightURL;
				td.Controls.Add(img);
			}
			if(this.listFile.BorderImageBottomURL!="")
			{
				TableRow tr=new TableRow();
				table2.Rows.Add(tr);
				TableCell td=new TableCell();
				int count=1;//占的单元格数。
				if(this.listFile.BorderImageLeftURL!="") count++;
				if(this.listFile.BorderImageRightURL!="") count++;
				if(count>1)td.ColumnSpan=count;
				tr.Cells.Add(td);
				Image img=new Image();
				img.ImageUrl=this.listFile.BorderImageBottomURL;
				td.Controls.Add(img);
			}
			return table;
		}
		#endregion
		#region public override string GetDesignTimeHtml()
		/// <summary>
		/// 获取在设计时向用户显示空间的HTML 标记。
		/// </summary>
		/// <returns>HTML 标记。</returns>
		public override string GetDesignTimeHtml()
		{
			// Any exception raised while building the preview is returned as the designer HTML, so
			// its text appears on the design surface.
			try
			{
				//设计时，获取前10条新闻。
				if(this.Count>0) 
				{	
					// A new resolver is made on each call, with its order number seeded from the
					// preview count. GetImageHtml reads it through the ResolverInfo field.
					this.ResolverInfo=new ResolverNewsInfo();
					this.ResolverInfo.DescOrderNumber=Count;
					System.IO.StringWriter tw=new StringWriter();
					System.Web.UI.HtmlTextWriter hw=new System.Web.UI.HtmlTextWriter(tw);
					Panel panel=new Panel();
					//复制样式
					panel.ApplyStyle(this.listFile.ControlStyle);
					panel.CopyBaseAttributes(this.listFile);
					//添加控件
					panel.Controls.Add(GetImageHtml(ResolverNewsInfo.newsInfoList));
					panel.RenderControl(hw);
					return tw.ToString().Replace("\r","").Replace("\n","");
				}
				else 
				{
					// With a count of zero or below (-1 has already become 10), the preview falls
					// back to DefaultValue with line breaks removed.
					return this.listFile.DefaultValue.Replace("\r","").Replace("\n","");
				}
			}
			catch(Exception ex)
			{
				return ex.ToString();
			}
		}
		#endregion
	}
}
