/*
 * Drives the news site's review pages through one shared signed-in administrator browser. Each
 * test makes a news item in a fresh category with reviews switched on and posts reviews to it. It
 * then checks the approval list (reviewapprove.aspx), the managed list (reviewmanage.aspx) and the
 * edit page by searching the returned HTML for each review's text.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

// Reviews of news items: approving, listing, deleting and editing them.
public class ReviewTests
{
    /// <summary>
    /// Shared by every test here, and each call on it replaces its current page, so any step that
    /// reads b.Html depends on the Get or post just before it.
    /// </summary>
    static Browser b = ManagementSignInTests.SignIn("admin", "admin");

    /// <summary>A news item in a new category that takes reviews (held for approval or not).</summary>
    static Guid NewsTakingReviews(bool approveReviews)
    {
        // Only the approving case adds the cbApproveReview pair, so only its reviews wait on
        // reviewapprove.aspx before they reach the managed list.
        Guid cls = approveReviews
            ? NewsSite.CreateClass(b, NewsSite.Unique("分类"), Guid.Empty, "cbAllowReview", "on", "cbApproveReview", "on")
            : NewsSite.CreateClass(b, NewsSite.Unique("分类"), Guid.Empty, "cbAllowReview", "on");
        string subject = NewsSite.Unique("新闻");
        NewsSite.AddNews(b, cls, subject);
        // The item's id is looked up by its subject, so the subject must not match an older item.
        return NewsSite.NewsID(b, subject);
    }

    [Fact]
    public void HeldReviewsAreApprovedOneByOneOrTickedAndThenListed()
    {
        Guid news = NewsTakingReviews(true);
        string one = NewsSite.Unique("评论甲"), two = NewsSite.Unique("评论乙");
        NewsSite.AddReview(news, one);
        NewsSite.AddReview(news, two);
        b.Get(NewsSite.Dir + "reviewmanage.aspx");
        // Held reviews stay off the managed list until they are approved.
        Assert.DoesNotContain(one, b.Html);

        b.Get(NewsSite.Dir + "reviewapprove.aspx");
        Assert.Contains("未审核", NewsSite.Row(b.Html, one));
        NewsSite.ClickInRow(b, one, "通过审核");
        Assert.Contains("已审核", NewsSite.Row(b.Html, one));
        // Ticking the row's checkbox and pressing the approve button is the second way to approve,
        // used for the review the row link did not touch.
        NewsSite.Submit(b, NewsSite.RowCheckBox(b, two), "on", "btnApprove", "审核选中");
        Assert.Contains("已审核", NewsSite.Row(b.Html, two));

        b.Get(NewsSite.Dir + "reviewmanage.aspx");
        Assert.Contains(one, b.Html);
        Assert.Contains(two, b.Html);
    }

    [Fact]
    public void ReviewsAreDeletedOneByOneOrTicked()
    {
        Guid news = NewsTakingReviews(false);
        string one = NewsSite.Unique("评论甲"), two = NewsSite.Unique("评论乙"), three = NewsSite.Unique("评论丙");
        NewsSite.AddReview(news, one);
        NewsSite.AddReview(news, two);
        NewsSite.AddReview(news, three);

        b.Get(NewsSite.Dir + "reviewmanage.aspx");
        NewsSite.ClickInRow(b, one, "删除");
        Assert.DoesNotContain(one, b.Html);
        NewsSite.Submit(b, NewsSite.RowCheckBox(b, two), "on", "btnDeleteSelected", "删除选中");
        Assert.DoesNotContain(two, b.Html);
        Assert.Contains(three, b.Html);

        b.Get(NewsSite.Dir + "reviewapprove.aspx");
        NewsSite.ClickInRow(b, three, "删除");
        b.Get(NewsSite.Dir + "reviewmanage.aspx");
        Assert.DoesNotContain(three, b.Html);
    }

    [Fact]
    public void TheTextOfAReviewIsEditedButNotEmptied()
    {
        Guid news = NewsTakingReviews(false);
        string body = NewsSite.Unique("评论"), changed = NewsSite.Unique("改过的评论");
        NewsSite.AddReview(news, body);
        b.Get(NewsSite.Dir + "reviewmanage.aspx");
        // The review's id is cut from the edit link in its row, as the 36 characters after id=.
        string id = Regex.Match(NewsSite.Row(b.Html, body), "reviewmodify\\.aspx\\?id=([0-9a-f-]{36})").Groups[1].Value;

        b.Get(NewsSite.Dir + "reviewmodify.aspx?id=" + id);
        Assert.Contains("127.0.0.1", b.Html);
        // A body of one space is refused; the page is then fetched again so the second save posts
        // from a fresh form.
        NewsSite.Submit(b, "Freetextbox_Body", " ", "btnSave", "保存");
        Assert.Contains("评论内容不允许为空。", b.Html);
        b.Get(NewsSite.Dir + "reviewmodify.aspx?id=" + id);
        NewsSite.Submit(b, "Freetextbox_Body", changed, "btnSave", "保存");
        Assert.Contains("保存完成。", b.Html);

        b.Get(NewsSite.Dir + "reviewmanage.aspx");
        Assert.Contains(changed, b.Html);
        Assert.DoesNotContain(body, b.Html);
    }
}
