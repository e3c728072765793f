/*
 * Builds the design-time preview HTML for a ListImage control as a grid of image items, so the
 * visual designer shows a sample of the list. GetDesignTimeHtml lays the items out in rows of
 * MaxCell cells and calls GetImageHtml once per item. GetImageHtml builds each item: a placeholder
 * image, optional border images and an optional link, plus template text beside or below it. Both
 * methods share the designed control and a ResolverNewsInfo instance, which GetDesignTimeHtml must
 * create before any item is built, because GetImageHtml uses it to resolve templates.
 */
using System;
using System.ComponentModel;
using System.IO;

using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

using Alrolix.Website.News;
using Alrolix.Website.WebControls;
using Alrolix.Website.WebControls.Designer;
namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// Designer attached to ListImage; every value comes from the control's current property
	/// settings, never from real data.
	/// </summary>
	public class ListImageDesigner : ControlDesigner
	{
		/// <summary>
		/// Set by Initialize; every other member reads the control's properties through this field.
		/// </summary>
		ListImage listFile = null;
		/// <summary>
		/// Created anew on each GetDesignTimeHtml call and read by GetImageHtml, so GetImageHtml
		/// must not run before it.
		/// </summary>
		ResolverNewsInfo ResolverInfo = null;
		/// <summary>
		/// Number of preview items; a control Count of -1 is previewed as 10 items, and any other
		/// value is used as is.
		/// </summary>
		private int Count
		{
			get
			{
				if (listFile.Count == -1)
					return 10;
				return listFile.Count;
			}
		}

		public override void Initialize(IComponent component)
		{
			// The cast throws if the designer is attached to anything other than a ListImage.
			listFile = (ListImage)component;
			base.Initialize(component);
		}
		public override string GetDesignTimeHtml()
		{
            try
            {
                // With zero items nothing is built and the control's DefaultValue text is shown
                // instead.
                if (this.Count == 0)
                    return listFile.DefaultValue;
                ResolverInfo = new ResolverNewsInfo();
                // The resolver's order number starts at the item count and is moved on once per
                // item after that item's templates are resolved.
                ResolverInfo.DescOrderNumber = this.Count;

                StringWriter sw = new StringWriter();
                HtmlTextWriter tw = new HtmlTextWriter(sw);

                // render list
                Table table = new Table();
                // The outer grid takes the control's style first, then its base attributes.
                table.ApplyStyle(listFile.ControlStyle);
                table.CopyBaseAttributes(listFile);

                // Table.Rows
                TableRow tr = null;
                // Column position within the current row; a new row starts whenever it is back at
                // 0. For example, Count 7 with MaxCell 3 gives rows of 3, 3 and 1 cells, and the
                // loop ends with cellIndex 1.
                int cellIndex = 0;
                for (int i = 0; i < this.Count; i++)
                {
                    // table.AddItem
                    if (cellIndex == 0)
                    {
                        tr = new TableRow();
                        table.Rows.Add(tr);
                    }
                    TableCell td = new TableCell();
                    tr.Cells.Add(td);
                    // Every item is built from the same static ResolverNewsInfo.newsInfoList
                    // value; only the resolver's order number differs between items.
                    td.Controls.Add(GetImageHtml(ResolverNewsInfo.newsInfoList));

                    ResolverInfo.NextOrderNumber();

                    // end item
                    cellIndex++;
                    // With MaxCell 0 or less this resets after every item, so each item gets a row
                    // of its own and no padding follows.
                    if (cellIndex >= listFile.MaxCell)
                        cellIndex = 0;
                }
                // 如果单元格不满，需要补齐
                // Padding the last cell
                if (cellIndex > 0 && cellIndex < listFile.MaxCell)
                {
                    // Fills the last row with empty cells so it matches the full rows. In the
                    // example of 7 items and MaxCell 3, two empty cells are added.
                    for (; cellIndex < listFile.MaxCell; cellIndex++)
                    {
                        TableCell td = new TableCell();
                        tr.Cells.Add(td);
                    }
                }
                // render list
                table.RenderControl(tw);
                return sw.ToString();
            }
            catch (Exception ex)
            {
                // Any failure is shown in the designer as the exception text instead of the
                // preview.
                return ex.ToString();
            }
		}
        /// <summary>
        /// Returns a borderless, full-size table with the image block in the first cell and, when
        /// there is template text, a text cell placed by Direction.
        /// </summary>
        private Table GetImageHtml(NewsInfo newsInfo)
        {
            // 呈现整体信息单位
            // create Template
            Table templateTable = new System.Web.UI.WebControls.Table();
            templateTable.ApplyStyle(listFile.ControlStyle);
            templateTable.Width = Unit.Parse("100%");
            templateTable.Height = Unit.Parse("100%");
            templateTable.BorderWidth = Unit.Parse("0px");
            templateTable.CellPadding = 0;
            templateTable.CellSpacing = 0;
            // Table.Rows
            TableRow tr1 = new TableRow();
            templateTable.Rows.Add(tr1);

            TableCell topTemplateCell = new TableCell();
            topTemplateCell.VerticalAlign = VerticalAlign.Middle;
            topTemplateCell.HorizontalAlign = HorizontalAlign.Center;

            TableCell bottomTemplateCell = new TableCell();
            bottomTemplateCell.Width = Unit.Parse("100%");
            bottomTemplateCell.HorizontalAlign = listFile.TemplateHorizontalAlign;
            bottomTemplateCell.VerticalAlign = listFile.TemplateVerticalAlign;

            // Resolved even when TemplateText is empty, but the text cell is only added to the
            // layout below when there is text to show.
            bottomTemplateCell.Text = ResolverInfo.ResolveNewsInfo(ResolverNewsInfo.newsInfoList, listFile.TemplateText);


            TableRow tr2;
            // Horizontal puts the text cell to the right of the image in the same row. Vertical
            // puts it in a second row under the image.
            switch (listFile.Direction)
            {
                // Horizontal
                case DirectionType.Horizontal:
                    tr1.Cells.Add(topTemplateCell);
                    if (listFile.TemplateText != null && listFile.TemplateText != "")
                    {
                        tr1.Cells.Add(bottomTemplateCell);
                    }
                    break;
                // Vertical
                case DirectionType.Vertical:
                    tr1.Cells.Add(topTemplateCell);
                    if (listFile.TemplateText != null && listFile.TemplateText != "")
                    {
                        tr2 = new TableRow();
                        templateTable.Rows.Add(tr2);
                        tr2.Cells.Add(bottomTemplateCell);
                    }
                    break;
            }

            // topTemplateCell
            // add control
            Table table = new Table();
            table.BorderWidth = Unit.Parse("0px");
            table.CellPadding = 0;
            table.CellSpacing = 0;
            // The inner table holds the optional top, left, right and bottom border images around
            // the central image.
            topTemplateCell.Controls.Add(table);

            // Border Top
            if (listFile.BorderImageTopURL != "")
            {
                TableRow tr;
                TableCell td;

                // Add border-top
                tr = new TableRow();
                table.Rows.Add(tr);
                td = new TableCell();
                // The top border cell spans the central column plus one column for each side
                // image. With both left and right URLs set it spans 3.
                int colspan = 1;
                if (listFile.BorderImageLeftURL != "")
                    colspan++;
                if (listFile.BorderImageRightURL != "")
                    colspan++;
                if (colspan > 1)
                    td.ColumnSpan = colspan;
                tr.Cells.Add(td);
                System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
                img.ImageUrl = listFile.BorderImageTopURL;
                td.Controls.Add(img);
            }
            TableRow tr3;
            TableCell td3;

            // Border2 Topline
            // Add toprow
            tr3 = new TableRow();
            table.Rows.Add(tr3);
            // Border Left
            if (listFile.BorderImageLeftURL != "")
            {
                // Add leftcell
                td3 = new TableCell();
                tr3.Cells.Add(td3);
                System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
                img.ImageUrl = listFile.BorderImageLeftURL;
                td3.Controls.Add(img);
            }
            // border2center
            // Add Center
            TableCell td2 = new TableCell();
            td2.HorizontalAlign = HorizontalAlign.Center;
            td2.VerticalAlign = VerticalAlign.Middle;
            tr3.Cells.Add(td2);
            System.Web.UI.WebControls.Image image = new System.Web.UI.WebControls.Image();
            // Resolve Width
            if (listFile.ImageWidth != System.Web.UI.WebControls.Unit.Empty)
                image.Width = listFile.ImageWidth;
            // Resolve Height
            if (listFile.ImageHeight != System.Web.UI.WebControls.Unit.Empty)
                image.Height = listFile.ImageHeight;
            image.BorderColor = listFile.ImageBorderColor;
            image.BorderWidth = listFile.ImageBorderWidth;
            image.BorderStyle = listFile.ImageBorderStyle;
            // At design time the image always shows NoImageURL. Only the alternate text comes from
            // the news item.
            image.ImageUrl = listFile.NoImageURL;
            image.AlternateText = newsInfo.SubjectImageInstruction;


            // A blank link template, even one of only spaces, means no link. Otherwise the image
            // is nested inside a HyperLink whose URL is resolved from the template.
            if (listFile.ImageLinkTemplateText.Trim() != "")
            {
                // Add Link

                HyperLink imageLink = new HyperLink();
                imageLink.NavigateUrl = ResolverInfo.ResolveNewsInfo(ResolverNewsInfo.newsInfoList,
                    listFile.ImageLinkTemplateText);
                imageLink.Target = listFile.ImageLinkTarget;
                td2.Controls.Add(imageLink);

                // The hyperlink is added to the cell first and the image then goes inside it, so
                // the link wraps the image.
                imageLink.Controls.Add(image);
            }
            else
            {
                td2.Controls.Add(image);
            }

            // The right border cell is added after the centre cell so it sits on the right of the
            // same row.
            if (listFile.BorderImageRightURL != "")
            {
                //  border2right
                // Add Cell
                TableCell td = new TableCell();
                tr3.Cells.Add(td);
                System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
                img.ImageUrl = listFile.BorderImageRightURL;
                td.Controls.Add(img);
            }

            if (listFile.BorderImageBottomURL != "")
            {
                // Border Bottom
                // Add Row
                TableRow tr;
                TableCell td;
                tr = new TableRow();
                table.Rows.Add(tr);
                td = new TableCell();
                // Uses the same column span rule as the top border, so the bottom image lines up
                // under all of the row's cells.
                int colspan = 1;
                if (listFile.BorderImageLeftURL != "")
                    colspan++;
                if (listFile.BorderImageRightURL != "")
                    colspan++;
                if (colspan > 1)
                    td.ColumnSpan = colspan;
                tr.Cells.Add(td);
                System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
                img.ImageUrl = listFile.BorderImageBottomURL;
                td.Controls.Add(img);
            }
            // End info Wrap render
            return templateTable;
        }
	}
}
