/*
 * Tests how HtmlRotator renders. A nested subclass adds items through AddHtml and renders the
 * whole control into a string with RenderControl and an HtmlTextWriter. The tests check that each
 * scrolling RotatorType writes its matching direction attribute and keeps the items in the order
 * they were added, and that Multi lays the items out with no marquee.
 */
using System.IO;
using System.Web.UI;
using Alrolix.WebControls.HtmlRotator;
using Xunit;

public class HtmlRotatorTests
{
    // The rotator's items come only through the protected AddHtml, as RotationNews and RotationImage add them.
    class Rotator : HtmlRotator
    {
        public Rotator(params string[] htmls) { foreach (string h in htmls) AddHtml(h); }
        /// <summary>
        /// Renders the whole control rather than just its items, so the output includes the outer
        /// element that the StartsWith("&lt;div") check relies on.
        /// </summary>
        public string Html()
        {
            StringWriter s = new StringWriter();
            RenderControl(new HtmlTextWriter(s));
            return s.ToString();
        }
    }

    [Fact]
    public void RendersItsItemsInOrderScrollingTheWayItsTypeNames()
    {
        Rotator r = new Rotator("<b>one</b>", "<i>two</i>");
        r.RotatorType = HtmlRotatorType.BottomToTop;
        string up = r.Html();
        Assert.Contains("direction=\"up\"", up);
        Assert.True(up.IndexOf("<b>one</b>") < up.IndexOf("<i>two</i>"));
        Assert.StartsWith("<div", up);

        // The same rotator is rendered again after each change, so every Html call must pick up
        // the current RotatorType rather than reuse an earlier render.
        r.RotatorType = HtmlRotatorType.RightToLeft;
        Assert.Contains("direction=\"left\"", r.Html());
        r.RotatorType = HtmlRotatorType.LeftToRight;
        Assert.Contains("direction=\"right\"", r.Html());
        r.RotatorType = HtmlRotatorType.TopToBottom;
        Assert.Contains("direction=\"down\"", r.Html());
    }

    [Fact]
    public void MultiLaysTheItemsOutWithoutScrolling()
    {
        Rotator r = new Rotator("a", "b");
        r.RotatorType = HtmlRotatorType.Multi;
        string html = r.Html();
        Assert.DoesNotContain("marquee", html);
        // Matching ">a</div>" shows that each item becomes the whole content of its own div.
        Assert.Contains(">a</div>", html);
        Assert.Contains(">b</div>", html);
    }
}
