/*
 * Builds design-time HTML for a ListNewsPage by drawing PageSize copies of a sample record. It
 * uses the same single-cell or grid layout that ListNewsPage.Render uses for real records.
 * Initialize stores the component. GetDesignTimeHtml also configures a sibling navigator, if one
 * is found, with a fixed record count and the control's page size and index. A resolver created
 * per call numbers the copies starting from PageSize, and any exception becomes the returned text.
 */
using System;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.IO;
using Alrolix.Website.WebControls.Designer;

namespace Alrolix.Website.WebControls
{
    public class ListNewsPageDesigner : ControlDesigner
    {
        /// <summary>
        /// Set by Initialize; GetDesignTimeHtml depends on it having run.
        /// </summary>
        ListNewsPage listNews = null;

        public ListNewsPageDesigner()
        {
            
        }
        /// <summary>
        /// Replaced on every GetDesignTimeHtml call, so numbering restarts on each redraw.
        /// </summary>
        Alrolix.Website.WebControls.Designer.ResolverNewsInfo ResolverInfo = null;
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            listNews = (ListNewsPage)component;
            base.Initialize(component);
        }

        public override string GetDesignTimeHtml()
        {
            try
            {
                // PageSize stands in for the record count: 0 shows DefaultValue, and a negative
                // size draws a table with no items.
                if (listNews.PageSize == 0)
                {
                    return listNews.DefaultValue;
                }
                ResolverInfo = new Designer.ResolverNewsInfo();
                ResolverInfo.DescOrderNumber = listNews.PageSize;
                StringWriter lstrWriter = new StringWriter();
                HtmlTextWriter lobjWriter = new HtmlTextWriter(lstrWriter);

                // Mirrors OnLoad's navigator setup, with a fixed 99999 in place of a search total.
                // The PageNavigate lookup goes through the control's Parent, so the control must
                // sit under a parent.
                if (listNews.PageNavigate != null)
                {
                    listNews.PageNavigate.RecordsCount = 99999;
                    listNews.PageNavigate.PageSize = listNews.PageSize;
                    listNews.PageNavigate.PageIndex = listNews.PageIndex;
                }
                Table ctrl = new Table();
                ctrl.ApplyStyle(listNews.ControlStyle);
                ctrl.CopyBaseAttributes(listNews);
                // Single-cell layout as in ListNewsPage.Render, alternating by item index.
                if (listNews.MaxCell == 1)
                {
                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();
                    ctrl.Rows.Add(tr);
                    tr.Cells.Add(tc);
                    string text = "";
                    if (listNews.PageSize > 0)
                    {

                        text = listNews.Prefix;
                        bool isFirst = true;
                        for (int i = 0; i < listNews.PageSize; i++)
                        {
                            if (isFirst)
                            {
                                text += ResolverInfo.ResolveNewsInfo(Alrolix.Website.WebControls.Designer.ResolverNewsInfo.newsInfoList, ((i%2) == 1 && listNews.AlternatingTemplateText != "") ? listNews.AlternatingTemplateText : listNews.TemplateText);
                                isFirst = false;
                            }
                            else
                            {
                                text += listNews.Separator + ResolverInfo.ResolveNewsInfo(Alrolix.Website.WebControls.Designer.ResolverNewsInfo.newsInfoList, ((i % 2) == 1 && listNews.AlternatingTemplateText != "") ? listNews.AlternatingTemplateText : listNews.TemplateText);
                            }
                            ResolverInfo.NextOrderNumber();
                        }
                        text += listNews.Suffix;
                    }
                    tc.Text = text;
                }
                else
                {
                    // Grid layout alternating by row index; unlike Render, the cells here get no
                    // top alignment.
                    TableRow tr = null;
                    int row = 0;
                    int cell = 0;
                    //按行列布局
                    for (int i = 0; i < listNews.PageSize; i++)
                    {
                        if (cell == 0)
                        {
                            tr = new TableRow();
                            ctrl.Rows.Add(tr);
                        }
                        TableCell tc = new TableCell();
                        tr.Cells.Add(tc);
                        tc.Text = listNews.Prefix + ResolverInfo.ResolveNewsInfo(Alrolix.Website.WebControls.Designer.ResolverNewsInfo.newsInfoList, ((row % 2) == 1 && listNews.AlternatingTemplateText != "") ? listNews.AlternatingTemplateText : listNews.TemplateText) + listNews.Suffix;
                        ResolverInfo.NextOrderNumber();
                        cell ++;
                        if (cell >= listNews.MaxCell)
                        {
                            row++;
                            cell = 0;
                        }
                    }

                    //补足空格
                    if (cell > 0 && cell < listNews.MaxCell)
                    {
                        // Pads the last partial row up to MaxCell cells; a full last row leaves
                        // cell at 0 and skips this.
                        for (; cell < listNews.MaxCell; cell++)
                        {
                            TableCell tc = new TableCell();
                            tr.Cells.Add(tc);
                        }
                    }
                }
                ctrl.RenderControl(lobjWriter);
                return lstrWriter.ToString();
            }
            catch (Exception err)
            {
                // Exception text is returned as the design-time HTML.
                return err.ToString();
            }
        }
    }
}
