using System;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.IO;
using Alrolix.Website.WebControls.Designer;

namespace Alrolix.Website.WebControls
{
    public class ListNewsDesigner : ControlDesigner
    {
        ListNews listNews = null;
        Alrolix.Website.WebControls.Designer.ResolverNewsInfo ResolverInfo = null;
        private int Count
        {
            get
            {
                if (listNews.Count == -1)
                {
                    return 10;
                }
                else
                {
                    return listNews.Count;
                }
            }
        }

        public ListNewsDesigner()
        {
            
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            listNews = (ListNews)component;
            base.Initialize(component);
        }
        public override string GetDesignTimeHtml()
        {
            try
            {
                if (Count == 0)
                {
                    return listNews.DefaultValue;
                }
                ResolverInfo = new Designer.ResolverNewsInfo();
                ResolverInfo.DescOrderNumber = Count;
                StringWriter lstrWriter = new StringWriter();
                HtmlTextWriter lobjWriter = new HtmlTextWriter(lstrWriter);

                Table ctrl = new Table();
                ctrl.ApplyStyle(listNews.ControlStyle);
                ctrl.CopyBaseAttributes(listNews);
                if (listNews.MaxCell == 1)
                {
                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();
                    ctrl.Rows.Add(tr);
                    tr.Cells.Add(tc);
                    string llngText = "";
                    if (Count > 0)
                    {

                        llngText = listNews.Prefix;
                        bool completeflag = true;
                        for (int i = 0; i < Count; i++)
                        {
                            if (completeflag)
                            {
                                llngText += ResolverInfo.ResolveNewsInfo(Alrolix.Website.WebControls.Designer.ResolverNewsInfo.newsInfoList, ((i%2) == 1 && listNews.AlternatingTemplateText != "") ? listNews.AlternatingTemplateText : listNews.TemplateText);
                                completeflag = false;
                            }
                            else
                            {
                                llngText += listNews.Separator + ResolverInfo.ResolveNewsInfo(Alrolix.Website.WebControls.Designer.ResolverNewsInfo.newsInfoList, ((i % 2) == 1 && listNews.AlternatingTemplateText != "") ? listNews.AlternatingTemplateText : listNews.TemplateText);
                            }
                            ResolverInfo.NextOrderNumber();
                        }
                        llngText += listNews.Suffix;
                    }
                    tc.Text = llngText;
                }
                else
                {
                    TableRow tr = null;
                    int cell = 0;
                    int rowCell = 0;
                    //按行列布局
                    for (int i = 0; i < Count; i++)
                    {
                        if (rowCell == 0)
                        {
                            tr = new TableRow();
                            ctrl.Rows.Add(tr);
                        }
                        TableCell tc = new TableCell();
                        tr.Cells.Add(tc);
                        tc.Text = listNews.Prefix + ResolverInfo.ResolveNewsInfo(Alrolix.Website.WebControls.Designer.ResolverNewsInfo.newsInfoList, ((cell % 2) == 1 && listNews.AlternatingTemplateText != "") ? listNews.AlternatingTemplateText : listNews.TemplateText) + listNews.Suffix;
                        ResolverInfo.NextOrderNumber();
                        rowCell ++;
                        if (rowCell >= listNews.MaxCell)
                        {
                            cell++;
                            rowCell = 0;
                        }
                    }

                    //补足空格
                    if (rowCell > 0 && rowCell < listNews.MaxCell)
                    {
                        for (; rowCell < listNews.MaxCell; rowCell++)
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
                return err.ToString();
            }
        }
    }
}
