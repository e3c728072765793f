/*
 * Renders a design-time preview of a ListImagePage. GetDesignTimeHtml lays out PageSize preview
 * cells in rows of MaxCell. GetImageHtml builds each cell as a nested table: the control's
 * placeholder image framed by optional border images, plus text from TemplateText. Initialize has
 * to run first, because both methods read the control through listFile. GetDesignTimeHtml creates
 * the ResolverInfo that GetImageHtml uses to resolve templates against
 * ResolverNewsInfo.newsInfoList, and every previewed item shows NoImageURL rather than a news
 * image.
 */
using System;
using System.IO;
using System.Security.Policy;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Web.UI.Design;
using Alrolix.Website.News;
using Alrolix.Website.WebControls.Designer;

namespace Alrolix.Website.WebControls
{
	public class ListImagePageDesigner : ControlDesigner
	{
		private ListImagePage listFile = null;

		public ListImagePageDesigner() {
		}

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="component">控件</param>
		public override void Initialize(IComponent component) {
			// Both building methods read the control through this field, so a component that is
			// not a ListImagePage fails here with an invalid cast.
			this.listFile = (ListImagePage)component;
			base.Initialize (component);
		}

		/// <summary>
		/// Created anew on each GetDesignTimeHtml call and then used by GetImageHtml, so it stays
		/// null until GetDesignTimeHtml has run.
		/// </summary>
		private ResolverNewsInfo ResolverInfo = null;

		/// <summary>
		/// Builds one preview item as an outer table. Its first cell holds the image table, and its
		/// second cell, added only when TemplateText is non-empty, holds the resolved template
		/// text.
		/// </summary>
		private Table GetImageHtml(NewsInfo newsInfo) {
			Table htmlTable = new Table();
			htmlTable.ApplyStyle(listFile.ControlStyle);
			htmlTable.Width = new Unit("100%");
			htmlTable.Height = new Unit("100%");
			htmlTable.BorderWidth = new Unit("0px");
			htmlTable.CellPadding = 0;
			htmlTable.CellSpacing = 0;
			TableRow htmlRowCell = new TableRow();
			htmlTable.Rows.Add(htmlRowCell);
			TableCell htmlCell1 = new TableCell();
			htmlCell1.VerticalAlign = VerticalAlign.Middle;
			htmlCell1.HorizontalAlign = HorizontalAlign.Center;
			TableCell htmlCell2 = new TableCell();
			htmlCell2.Width = new Unit("100%");
			htmlCell2.HorizontalAlign = listFile.TemplateHorizontalAlign;
			htmlCell2.VerticalAlign = listFile.TemplateVerticalAlign;
			htmlCell2.Text = this.ResolverInfo.ResolveNewsInfo(ResolverNewsInfo.newsInfoList, this.listFile.TemplateText);
			//产生文本行。
			switch(listFile.Direction) {
				// Horizontal puts the text cell beside the image cell in the same row, and
				// Vertical puts it in a second row below. Any other Direction adds neither cell,
				// leaving one empty row.
				case DirectionType.Horizontal:
					htmlRowCell.Cells.Add(htmlCell1);
					if(listFile.TemplateText != null && listFile.TemplateText != "") {
						htmlRowCell.Cells.Add(htmlCell2);
					}
					break;
				case DirectionType.Vertical:
					htmlRowCell.Cells.Add(htmlCell1);
					if(listFile.TemplateText != null && listFile.TemplateText != "") {
						TableRow htmlRowText = new TableRow();
						htmlTable.Rows.Add(htmlRowText);
						htmlRowText.Cells.Add(htmlCell2);
					}
					break;
			}
			Table htmlTableImage = new Table();
			htmlTableImage.BorderWidth = new Unit("0px");
			htmlTableImage.CellPadding = 0;
			htmlTableImage.CellSpacing = 0;
			htmlCell1.Controls.Add(htmlTableImage);
			//产生图片表格顶行。
			if(listFile.BorderImageTopURL != "") {
				//产生顶行。
				TableRow htmlRow = new TableRow();
				htmlTableImage.Rows.Add(htmlRow);
				TableCell htmlCell = new TableCell();
				// The top border row spans one column for the image plus one for each side border
				// present, so with left and right images both set it spans 3. A span of 1 is left
				// unset.
				int spanCell = 1;
				if(listFile.BorderImageLeftURL != "") {
					spanCell++;
				}
				if(listFile.BorderImageRightURL != "") {
					spanCell++;
				}
				if(spanCell > 1) {
					htmlCell.ColumnSpan = spanCell;
				}
				htmlRow.Cells.Add(htmlCell);
				Image imageTop = new Image();
				imageTop.ImageUrl = listFile.BorderImageTopURL;
				htmlCell.Controls.Add(imageTop);
			}
			//产生图片单元格行。
			TableRow htmlRowImage = new TableRow();
			htmlTableImage.Rows.Add(htmlRowImage);
			// The middle row holds the left border, the image and the right border, in that order,
			// with each border cell added only when its URL is non-empty.
			if(listFile.BorderImageLeftURL != "") {
				TableCell htmlCellLeft = new TableCell();
				htmlRowImage.Cells.Add(htmlCellLeft);
				Image imageLeft = new Image();
				imageLeft.ImageUrl = listFile.BorderImageLeftURL;
				htmlCellLeft.Controls.Add(imageLeft);
			}
			TableCell htmlCellImage = new TableCell();
			htmlCellImage.HorizontalAlign = HorizontalAlign.Center;
			htmlCellImage.VerticalAlign = VerticalAlign.Middle;
			htmlRowImage.Cells.Add(htmlCellImage);
			Image image = new Image();
			if(listFile.ImageWidth != Unit.Empty) {
				image.Width = listFile.ImageWidth;
			}
			if(listFile.ImageHeight != Unit.Empty) {
				image.Height = listFile.ImageHeight;
			}
			image.BorderColor = listFile.ImageBorderColor;
			image.BorderWidth = listFile.ImageBorderWidth;
			image.BorderStyle = listFile.ImageBorderStyle;
			image.ImageUrl = listFile.NoImageURL;
			image.AlternateText = newsInfo.SubjectImageInstruction;
			// When ImageLinkTemplateText is not blank, the image is wrapped in a link whose URL is
			// that template, resolved the same way as TemplateText. Otherwise the image sits in
			// the cell bare.
			if(this.listFile.ImageLinkTemplateText.Trim() != "") {
				HyperLink htmlHyperLink = new HyperLink();
				htmlHyperLink.NavigateUrl = this.ResolverInfo.ResolveNewsInfo(ResolverNewsInfo.newsInfoList, this.listFile.ImageLinkTemplateText);
				htmlHyperLink.Target = this.listFile.ImageLinkTarget;
				htmlHyperLink.Controls.Add(image);
				htmlCellImage.Controls.Add(htmlHyperLink);
			} else {
				htmlCellImage.Controls.Add(image);
			}
			if(listFile.BorderImageRightURL != "") {
				TableCell htmlCellRight = new TableCell();
				htmlRowImage.Cells.Add(htmlCellRight);
				Image imageRight = new Image();
				imageRight.ImageUrl = listFile.BorderImageRightURL;
				htmlCellRight.Controls.Add(imageRight);
			}
			//产生图片表格底行。
			if(listFile.BorderImageBottomURL != "") {
				//产生底行。
				TableRow htmlRow = new TableRow();
				htmlTableImage.Rows.Add(htmlRow);
				TableCell htmlCell = new TableCell();
				// Uses the same span rule as the top row, so the top and bottom rows line up with
				// the middle row.
				int spanCell = 1;
				if(listFile.BorderImageLeftURL != "") {
					spanCell++;
				}
				if(listFile.BorderImageRightURL != "") {
					spanCell++;
				}
				if(spanCell > 1) {
					htmlCell.ColumnSpan = spanCell;
				}
				htmlRow.Cells.Add(htmlCell);
				Image imageBottom = new Image();
				imageBottom.ImageUrl = listFile.BorderImageBottomURL;
				htmlCell.Controls.Add(imageBottom);
			}
			return htmlTable;
		}

		/// <summary>
		/// 获取设计时的HTML显示内容。
		/// </summary>
		/// <returns>返回HTML源代码。</returns>
		public override string GetDesignTimeHtml() {
			try {
				// A PageSize of 0 returns DefaultValue and builds no table.
				if(this.listFile.PageSize == 0) {
					return this.listFile.DefaultValue;
				}
				this.ResolverInfo = new ResolverNewsInfo();
				this.ResolverInfo.DescOrderNumber = listFile.PageSize;
				StringWriter sw = new StringWriter();
				HtmlTextWriter output = new HtmlTextWriter(sw);
				if(null != listFile.PageNavigate) {
					// With no real data at design time, the pager gets a fixed record count of
					// 99999 together with the control's own page size and index.
					listFile.PageNavigate.RecordsCount = 99999;
					listFile.PageNavigate.PageSize = listFile.PageSize;
					listFile.PageNavigate.PageIndex = listFile.PageIndex;
				}
				Table htmlTable = new Table();
				htmlTable.ApplyStyle(listFile.ControlStyle);
				htmlTable.CopyBaseAttributes(listFile);
				TableRow htmlRow = null;
				int cell = 0;
				// Cells are placed row by row, with MaxCell cells per row. cell holds the
				// position within the current row and goes back to 0 when a row fills, which
				// starts a new TableRow on the next pass. For example, PageSize 5 and MaxCell 2
				// give rows of 2, 2 and 1 cells.
				for(int i = 0; i < listFile.PageSize; i++) {
					if(cell == 0) {
						htmlRow = new TableRow();
						htmlTable.Rows.Add(htmlRow);
					}
					TableCell htmlCell = new TableCell();
					htmlRow.Cells.Add(htmlCell);
					htmlCell.Controls.Add(
						this.GetImageHtml(ResolverNewsInfo.newsInfoList));
					// Advances the resolver after each cell is built, so the next cell resolves
					// with the next order number.
					this.ResolverInfo.NextOrderNumber();
					cell++;
					if(cell >= listFile.MaxCell) {
						cell = 0;
					}
				}
				// Pads a partly filled last row with empty cells up to MaxCell. In the PageSize 5,
				// MaxCell 2 case, one empty cell is added.
				if(cell > 0 && cell < this.listFile.MaxCell) {
					for(; cell < this.listFile.MaxCell; cell++) {
						TableCell htmlCell = new TableCell();
						htmlRow.Cells.Add(htmlCell);
					}
				}
				htmlTable.RenderControl(output);
				return sw.ToString();
			} catch(System.Exception ex) {
				// Any exception is returned as text, so the design surface shows the error and its
				// stack trace in place of the preview.
				return ex.ToString();
			}
		}
	}
}
