using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Alrolix.Website.WebControls;
using Xunit;

public class PagedListTests
{
    // A template page with a paged list and its sibling pager. The list's own search runs only on
    // the site's List pages, so the page tells the pager the record count the search would give.
    class TemplatePage : Page
    {
        public Control List;
        public Alrolix.Website.WebControls.PageNavigate Pager = new Alrolix.Website.WebControls.PageNavigate();

        protected override void OnInit(EventArgs e)
        {
            HtmlForm form = new HtmlForm();
            Controls.Add(form);
            form.Controls.Add(List);
            form.Controls.Add(Pager);
            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            Pager.RecordsCount = 95;
            base.OnPreRender(e);
        }
    }

    [Theory]
    [InlineData(typeof(ListNewsPage))]
    [InlineData(typeof(ListImagePage))]
    [InlineData(typeof(ListReviewPage))]
    public void ThePagerTakesPageAndSizeFromTheQueryAndLinksEachPageToThisUrl(Type listType)
    {
        TemplatePage page = new TemplatePage();
        page.List = (Control)Activator.CreateInstance(listType);
        string html = PageRun.Get(page, "classid=7&PageIndex=2&PageSize=20");

        Assert.Contains("<font color=red>此控件只能用于继承自“Alrolix.Website.Pages.List”", html);
        Assert.Contains("共 95 条记录 第 3/5 页", html);
        Assert.Contains("<a href=\"http://127.0.0.1/test.aspx?classid=7&amp;PageIndex=1&amp;PageSize=20\">2</a> 3 <a href=\"http://127.0.0.1/test.aspx?classid=7&amp;PageIndex=3&amp;PageSize=20\">4</a>", html);
        Assert.Contains("<a href=\"http://127.0.0.1/test.aspx?classid=7&amp;PageIndex=4&amp;PageSize=20\">尾页</a>", html);
    }
}
