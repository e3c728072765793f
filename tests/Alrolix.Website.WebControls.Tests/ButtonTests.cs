/*
 * Renders a page holding the site's Button with a GET, then posts it back for each ButtonType. The
 * tests check the rendered input and that Click fires exactly once. The postback runs on a fresh
 * page built the same way, so it depends only on the first answer's HTML.
 */
using System;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Alrolix.Website.WebControls;
using Xunit;

public class ButtonTests
{
    class ButtonPage : Page
    {
        public Alrolix.Website.WebControls.Button Submit = new Alrolix.Website.WebControls.Button();
        public int Clicks;

        protected override void OnInit(EventArgs e)
        {
            HtmlForm form = new HtmlForm();
            Controls.Add(form);
            Submit.ID = "Submit";
            Submit.Text = "提交";
            Submit.ImageUrl = "images/submit.gif";
            form.Controls.Add(Submit);
            // The handler is attached in OnInit, before postback events are raised, and Clicks
            // counts each raise.
            Submit.Click += delegate { Clicks++; };
            base.OnInit(e);
        }
    }

    [Theory]
    [InlineData(ButtonType.Button, "type=\"submit\"", "value=\"提交\"", "")]
    [InlineData(ButtonType.Image, "type=\"image\"", "src=\"images/submit.gif\"", ".x")]
    public void EachButtonTypeRendersItsInputAndRaisesClick(ButtonType type, string inputType, string shows, string suffix)
    {
        ButtonPage page = new ButtonPage();
        page.Submit.ButtonType = type;
        string first = PageRun.Get(page);
        Assert.Contains(inputType, first);
        Assert.Contains(shows, first);

        // The posted field name is taken from the rendered input of the expected type rather than
        // assumed.
        string name = Regex.Match(first, "<input[^>]*" + inputType + "[^>]*>").Value;
        name = Regex.Match(name, "name=\"([^\"]*)\"").Groups[1].Value;
        page = new ButtonPage();
        page.Submit.ButtonType = type;
        // A submit input posts its name and its text. An image input posts name.x and name.y
        // coordinates, so the Image case sends 3 and 4. The Button case also sends name.y, and the
        // single expected click shows that field is ignored.
        PageRun.Post(page, first, name + suffix, suffix == "" ? "提交" : "3", name + ".y", "4");
        Assert.Equal(1, page.Clicks);
    }
}
