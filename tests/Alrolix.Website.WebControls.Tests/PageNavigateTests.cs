/*
 * Drives the PageNavigate pager through a GET and a __doPostBack-style postback. The tests check
 * the links it renders, the page index its PageSelectedCommand handler sees, and the summary text.
 * The page sets the record count and page index only on the first view, so after the postback both
 * come from the pager's view state.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Alrolix.WebControls.PageNavigate;
using Xunit;

public class PageNavigateTests
{
    // A page holding a pager as the management platform's list pages do; the first view binds 95 records.
    class ListPage : Page
    {
        public Alrolix.WebControls.PageNavigate.PageNavigate Pager = new Alrolix.WebControls.PageNavigate.PageNavigate();
        public int SelectedPage = -1;

        protected override void OnInit(EventArgs e)
        {
            HtmlForm form = new HtmlForm();
            form.ID = "form1";
            Controls.Add(form);
            Pager.ID = "PageNavigate1";
            form.Controls.Add(Pager);
            Pager.PageSelectedCommand += new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(Pager_PageSelectedCommand);
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                Pager.RecordsCount = 95;
                // PageIndex is zero-based, so 2 is the third page. With 95 records at the default
                // size, the summary reports ten pages and the last index is 9.
                Pager.PageIndex = 2;
            }
            base.OnLoad(e);
        }

        void Pager_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
        {
            // Reads PageIndex inside the handler, so it shows the page the postback chose.
            SelectedPage = Pager.PageIndex;
        }
    }

    [Fact]
    public void APageLinkPostsBackAndPageSelectedCommandSeesThePageChosen()
    {
        string first = PageRun.Get(new ListPage());
        // The last-page link posts the pager's ID with the zero-based index of the last page.
        Assert.Contains("__doPostBack(&#39;PageNavigate1&#39;,&#39;9&#39;)\">尾页</a>", first);

        ListPage page = new ListPage();
        // Sends the event target and argument by hand, as __doPostBack would.
        string html = PageRun.Post(page, first, "__EVENTTARGET", "PageNavigate1", "__EVENTARGUMENT", "9");

        Assert.Equal(9, page.SelectedPage);
        Assert.Contains("共 95 条记录 第 10/10 页", html);
        // The current page 10 is plain text, not a link, and there is no next or last link on the
        // last page.
        Assert.Contains(">9</a> 10 ", html);
        Assert.DoesNotContain(">下一页</a>", html);
        Assert.DoesNotContain(">尾页</a>", html);
    }

    [Fact]
    public void ASinglePageGetsNoLinks()
    {
        ListPage page = new ListPage();
        // A size of 100 fits all 95 records on one page, so no link of any kind is rendered.
        page.Pager.PageSize = 100;
        string html = PageRun.Get(page);
        Assert.Contains("共 95 条记录 第 1/1 页", html);
        Assert.DoesNotContain("<a ", html);
    }
}
