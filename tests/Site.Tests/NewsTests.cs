/*
 * Exercises the management platform's news, category, recycle-bin and keyword pages over HTTP by
 * replaying whole forms through a Browser. NewsSite is the shared helper: Submit posts the current
 * page's form with some fields changed, Row, RowCheckBox and ClickInRow find grid rows by their
 * cell text, and CreateClass, ClassID and NewsID read ids back from list pages. News and reviews
 * enter through the public list and show pages, and each post is followed by a wait into the next
 * second so that lists loaded afterwards include it. NewsTests and NewsKeyTests each keep one
 * signed-in admin Browser in a static field, so tests share one database and tell their data apart
 * by unique names.
 */
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

/// <summary>
/// Drives the news pages as a browser does: posts a page's whole form (every field as rendered,
/// ticked boxes, chosen options) with some fields changed, and finds grid rows by their text.
/// News and reviews have no page that adds them in the platform; they come in through the public
/// site's pages (list.aspx, show.aspx), as contributions and visitors' reviews do.
/// </summary>
public static class NewsSite
{
    /// <summary>
    /// Relative folder of the management pages; callers prepend it to each page name, while the
    /// public pages (list.aspx, show.aspx) are requested without it.
    /// </summary>
    public const string Dir = "WebsiteManagementPlatform/";

    /// <summary>The form's fields as a browser would post them (Browser.Submit), then the given
    /// name/value pairs (a null value drops the field).</summary>
    public static string Submit(Browser b, params string[] pairs)
    {
        // Starts empty: Browser.Submit supplies the rest of the rendered form, and entries placed
        // here override it.
        NameValueCollection fields = new NameValueCollection();
        // A list's end date is the page's load time, which the field shows to the second only:
        // widen it, as a user would, so rows made within that second stay listed.
        if (b.Form(false)["editEndTime"] != null)
            fields["editEndTime"] = "2099-12-31";
        // Pairs are read two at a time, so an odd trailing element is ignored. Each name goes
        // through Name, so a bare id reaches a control posted under a prefixed name. Entries set
        // later win, so a pair naming editEndTime replaces the widened date above.
        for (int i = 0; i + 1 < pairs.Length; i += 2)
            fields[Name(b.Html, pairs[i])] = pairs[i + 1];
        // Returns Browser.Submit's result; NewsKeyTests.Add uses it as the response page.
        return b.Submit(fields);
    }

    /// <summary>Posts the form back as the click on a grid row's link (its __doPostBack target).</summary>
    public static string ClickInRow(Browser b, string rowText, string linkText)
    {
        // Group 1 captures the postback target whether its quotes are raw or encoded as &#39;, and
        // the link text must be the anchor's whole content. Matching only inside the row keeps a
        // link with the same text in another row from being clicked.
        Match a = Regex.Match(Row(b.Html, rowText), "<a[^>]*__doPostBack\\((?:'|&#39;)([^'&]*)(?:'|&#39;)[^>]*>" + Regex.Escape(linkText) + "</a>");
        Assert.True(a.Success, "no link " + linkText + " in the row of " + rowText);
        // Sends the target with an empty argument, the pair the page's own script would set; every
        // other field keeps its rendered value.
        return Submit(b, "__EVENTTARGET", a.Groups[1].Value, "__EVENTARGUMENT", "");
    }

    /// <summary>The name of the checkbox in a grid row.</summary>
    public static string RowCheckBox(Browser b, string rowText)
    {
        // Takes the first checkbox inside the row and returns its name attribute.
        return Browser.Attr(Regex.Match(Row(b.Html, rowText), "<input[^>]*type=\"checkbox\"[^>]*>").Value, "name");
    }

    /// <summary>The table row showing the text in its cells (not only in a form field or a link's address).</summary>
    public static string Row(string html, string text)
    {
        // Singleline lets the lazy pattern cross line breaks, and it stops at the first </tr>, so
        // each match is one row. The text counts only when it follows a '>' with no '<' in
        // between, so a field value or an href holding it does not match. Returns the first
        // matching row, or "" when none matches.
        foreach (Match m in Regex.Matches(html, "<tr[^>]*>.*?</tr>", RegexOptions.Singleline))
            if (Regex.IsMatch(m.Value, ">[^<]*" + Regex.Escape(text)))
                return m.Value;
        return "";
    }

    /// <summary>A control's posted name: its id's full name in the page (grid rows and the like
    /// prefix it), or the name as given.</summary>
    static string Name(string html, string id)
    {
        // Looks for a posted name ending in '$', ':' or '_' followed by the id, which is how
        // naming containers prefix a control's id.
        Match m = Regex.Match(html, "name=\"([^\"]*[$:_]" + Regex.Escape(id) + ")\"");
        // An exact name="id" wins, and so does the bare id when no prefixed name exists. For
        // example, with both "Subject" and "x$Subject" on the page, "Subject" is posted.
        return Regex.IsMatch(html, "name=\"" + Regex.Escape(id) + "\"") || !m.Success ? id : m.Groups[1].Value;
    }

    /// <summary>
    /// Appends the first ten hex digits of a new GUID (the "N" format has no hyphens), giving each
    /// run new names that tests can search for.
    /// </summary>
    public static string Unique(string prefix)
    {
        return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
    }

    /// <summary>Adds a category through newsclassadd.aspx and returns its id from the category list.</summary>
    public static Guid CreateClass(Browser b, string name, Guid parent, params string[] pairs)
    {
        // Guid.Empty as the parent makes a top-level category.
        b.Get(Dir + "newsclassadd.aspx?classid=" + parent);
        // The parent as the category dialog (classbrowse1.aspx) puts it in the form.
        string[] all = new string[pairs.Length + 6];
        all[0] = "editName"; all[1] = name; all[2] = "btnAccept"; all[3] = "确定"; all[4] = "hidClassID"; all[5] = parent.ToString();
        pairs.CopyTo(all, 6);
        Submit(b, all);
        Assert.Contains("创建新闻分类完成", b.Html);
        return ClassID(b, name);
    }

    public static Guid ClassID(Browser b, string name)
    {
        b.Get(Dir + "newsclassmanage.aspx");
        // The id comes from the modify link in the category's row; the pattern accepts the
        // 36-character hyphenated form of a GUID.
        Match m = Regex.Match(Row(b.Html, name), "newsclassmodify\\.aspx\\?id=([0-9a-f-]{36})");
        Assert.True(m.Success, "category " + name + " not listed");
        return new Guid(m.Groups[1].Value);
    }

    /// <summary>The id of a news item from its row in newsmanage.aspx.</summary>
    public static Guid NewsID(Browser b, string subject)
    {
        b.Get(Dir + "newsmanage.aspx");
        // The search narrows the list to the subject, and Submit also widens the end date so a
        // recent item is included.
        Submit(b, "editSearchText", subject, "btnSearch", "搜索");
        Match m = Regex.Match(Row(b.Html, subject), "newsmodify\\.aspx\\?id=([0-9a-f-]{36})");
        Assert.True(m.Success, "news " + subject + " not listed");
        return new Guid(m.Groups[1].Value);
    }

    /// <summary>The lists end at their load time, sent to the database to the second: a row made in
    /// that same second is not listed yet, so the tests wait for the next one.</summary>
    static void NextSecond()
    {
        // Sleeps until just past the next whole second. At 250 ms into a second it sleeps 760 ms,
        // waking about 10 ms into the next one.
        System.Threading.Thread.Sleep(1010 - DateTime.Now.Millisecond);
    }

    /// <summary>Sends a news item to a category through the public list page (its SendNewsPanel).</summary>
    public static void AddNews(Browser poster, Guid classId, string subject)
    {
        // The post runs in the poster's session, so that user must be allowed to publish in the
        // category.
        poster.Get("list.aspx?classid=" + classId);
        PublicSiteTests.Click(poster, "发布", new NameValueCollection { { "News_Subject", subject }, { "News_Author", "作者" }, { "News_Body", "正文" } });
        Assert.Contains("发布新闻成功。", poster.Html);
        NextSecond();
    }

    /// <summary>A visitor reviews a news item on its public page (its SendReviewPanel).</summary>
    public static void AddReview(Guid newsId, string body)
    {
        // A new Browser carries no session, so the review is posted by an anonymous visitor.
        Browser visitor = new Browser();
        visitor.Get("show.aspx?id=" + newsId);
        PublicSiteTests.Click(visitor, "发布", new NameValueCollection { { "Review_Creator", "访客" }, { "Review_Body", body } });
        Assert.Contains("发布评论成功。", visitor.Html);
        NextSecond();
    }
}

// News lists, editing, related news, approval, moving, scores and the recycle bin.
public class NewsTests
{
    /// <summary>
    /// Signs in once, when the class is first used. Every test in the class shares this session, so
    /// each one begins with a Get rather than relying on the page left by another.
    /// </summary>
    static Browser b = ManagementSignInTests.SignIn("admin", "admin");

    static Guid Leaf(string name)
    {
        // A new top-level category with no children, which the tests use as a last-level category.
        return NewsSite.CreateClass(b, NewsSite.Unique(name), Guid.Empty);
    }

    [Fact]
    public void TheNewsPagesTurnAwayVisitorsWhoAreNotSignedIn()
    {
        Browser visitor = new Browser();
        foreach (string page in new[] { "newsmanage.aspx", "newsclassmanage.aspx", "newskeymanage.aspx", "reviewmanage.aspx" })
        {
            visitor.Get(NewsSite.Dir + page);
            Assert.Contains("您未登陆或登陆已经超时，请重新登陆。", visitor.Html);
        }
    }

    [Fact]
    public void TheNewsOfACategoryAreListedSearchedAndSentToTheRecycleBin()
    {
        Guid cls = Leaf("分类");
        string one = NewsSite.Unique("新闻甲"), two = NewsSite.Unique("新闻乙");
        NewsSite.AddNews(b, cls, one);
        NewsSite.AddNews(b, cls, two);
        // The id in the query limits newsmanage.aspx to that category.
        b.Get(NewsSite.Dir + "newsmanage.aspx?id=" + cls);
        Assert.Contains(one, b.Html);
        Assert.Contains(two, b.Html);

        // Posts back the list page loaded above; only the searched subject remains.
        NewsSite.Submit(b, "editSearchText", one, "btnSearch", "搜索");
        Assert.Contains(one, b.Html);
        Assert.DoesNotContain(two, b.Html);

        // Deleting from the list moves the item into the recycle bin, where the next check finds
        // it.
        NewsSite.ClickInRow(b, one, "删除");
        b.Get(NewsSite.Dir + "recyclermanage.aspx");
        Assert.Contains(one, b.Html);
        Assert.DoesNotContain(two, b.Html);
    }

    [Fact]
    public void EditingANewsItemSavesItsFieldsAndKeepsTheTextAsTyped()
    {
        Guid cls = Leaf("分类");
        // The changed subject contains '&', '<' and a space, so the saved text must read back
        // exactly as it was typed.
        string subject = NewsSite.Unique("新闻"), changed = NewsSite.Unique("A&B <新 ");
        NewsSite.AddNews(b, cls, subject);
        Guid id = NewsSite.NewsID(b, subject);

        b.Get(NewsSite.Dir + "newsmodify.aspx?id=" + id);
        // "on" is what a browser posts for a ticked checkbox.
        NewsSite.Submit(b, "Subject", changed, "Author", "作者&编辑", "cbIsTopNews", "on", "btnSave", "保存");
        Assert.Contains("保存完成。", b.Html);

        b.Get(NewsSite.Dir + "newsmodify.aspx?id=" + id);
        Assert.Equal(changed, Browser.Attr(Regex.Match(b.Html, "<input[^>]*name=\"Subject\"[^>]*>").Value, "value"));
        Assert.Equal("作者&编辑", Browser.Attr(Regex.Match(b.Html, "<input[^>]*name=\"Author\"[^>]*>").Value, "value"));
        Assert.Contains("checked", Regex.Match(b.Html, "<input[^>]*name=\"cbIsTopNews\"[^>]*>").Value);
    }

    [Fact]
    public void ANewsItemNeedsASubjectAndALastLevelCategory()
    {
        Guid parent = Leaf("父分类");
        // Giving the parent a child makes it a category that is not last-level.
        NewsSite.CreateClass(b, NewsSite.Unique("子分类"), parent);
        Guid cls = Leaf("分类");
        string subject = NewsSite.Unique("新闻");
        NewsSite.AddNews(b, cls, subject);
        Guid id = NewsSite.NewsID(b, subject);

        b.Get(NewsSite.Dir + "newsmodify.aspx?id=" + id);
        // A subject of a single blank must be refused as empty.
        NewsSite.Submit(b, "Subject", " ", "btnSave", "保存");
        Assert.Contains("新闻标题不允许为空。", b.Html);

        b.Get(NewsSite.Dir + "newsmodify.aspx?id=" + id);
        // hidClassID is the hidden field that the category dialog fills; posting the parent into
        // it triggers the last-level check.
        NewsSite.Submit(b, "hidClassID", parent.ToString(), "btnSave", "保存");
        Assert.Contains("新闻分类无效，您指定的新闻分类必须是最后一级。", b.Html);
    }

    [Fact]
    public void RelatedNewsArePickedInTheDialogAndSavedWithTheItem()
    {
        Guid cls = Leaf("分类");
        string subject = NewsSite.Unique("新闻"), related = NewsSite.Unique("相关");
        NewsSite.AddNews(b, cls, related);
        NewsSite.AddNews(b, cls, subject);
        Guid id = NewsSite.NewsID(b, subject), relatedId = NewsSite.NewsID(b, related);

        // Accepting in the selection dialog answers with a script that builds an array and hands
        // it to the opener; the asserts look for the id and subject in that script.
        b.Get(NewsSite.Dir + "dependentnewsselect1.aspx");
        NewsSite.Submit(b, NewsSite.RowCheckBox(b, related), "on", "btnAccept", "确定");
        Assert.Contains("[\"newsid\"]=\"" + relatedId + "\"", b.Html);
        Assert.Contains("[\"subject\"]=\"" + related + "\"", b.Html);
        Assert.Contains("window.parent.returnValue = arr;", b.Html);

        b.Get(NewsSite.Dir + "newsmodify.aspx?id=" + id);
        // hidDependentNews carries the chosen ids, as the page's script would set it.
        NewsSite.Submit(b, "hidDependentNews", relatedId.ToString(), "btnSave", "保存");
        b.Get(NewsSite.Dir + "newsmodify.aspx?id=" + id);
        Assert.Contains("<option value=\"" + relatedId + "\">" + related, b.Html);
    }

    [Fact]
    public void NewsHeldForApprovalAreApprovedOneByOneOrTicked()
    {
        // A member who may publish but not approve, in a category that wants approval.
        Guid cls = NewsSite.CreateClass(b, NewsSite.Unique("分类"), Guid.Empty, "cbApprove", "on");
        string user = NewsSite.Unique("u"), one = NewsSite.Unique("待审甲"), two = NewsSite.Unique("待审乙");
        UserTests.CreateUser(b, user, "pw" + user);
        b.Get(NewsSite.Dir + "newsclasssecurity.aspx?id=" + cls);
        // The member is added first; the next post ticks the CreateNews right by naming it as
        // __EVENTTARGET, as its auto-postback would.
        NewsSite.Submit(b, "tbAddMember", user, "btnAdd", "添加");
        NewsSite.Submit(b, "CreateNews", "on", "__EVENTTARGET", "CreateNews");
        // The member signs in separately, so the news it posts wait for approval, and the admin
        // sees them marked in the list.
        Browser poster = ManagementSignInTests.SignIn(user, "pw" + user);
        NewsSite.AddNews(poster, cls, one);
        NewsSite.AddNews(poster, cls, two);
        b.Get(NewsSite.Dir + "newsmanage.aspx?id=" + cls);
        Assert.Contains("images/approve.gif", NewsSite.Row(b.Html, one));

        b.Get(NewsSite.Dir + "newsapprove.aspx");
        // The first item is approved through its row link and the second through its checkbox.
        NewsSite.ClickInRow(b, one, "通过审核");
        NewsSite.Submit(b, NewsSite.RowCheckBox(b, two), "on", "btnApprove", "审核选中");
        // Approved news leave the approval list.
        b.Get(NewsSite.Dir + "newsapprove.aspx");
        Assert.DoesNotContain(one, b.Html);
        Assert.DoesNotContain(two, b.Html);
        b.Get(NewsSite.Dir + "newsmanage.aspx?id=" + cls);
        Assert.DoesNotContain("approve.gif", NewsSite.Row(b.Html, one));
        Assert.DoesNotContain("approve.gif", NewsSite.Row(b.Html, two));
    }

    [Fact]
    public void AllNewsOfACategoryMoveToAnotherLastLevelCategory()
    {
        Guid source = Leaf("原分类"), target = Leaf("目的分类"), parent = Leaf("父分类");
        // The child makes parent an invalid target; source and target stay last-level.
        NewsSite.CreateClass(b, NewsSite.Unique("子分类"), parent);
        string subject = NewsSite.Unique("新闻");
        NewsSite.AddNews(b, source, subject);

        b.Get(NewsSite.Dir + "newsmove.aspx");
        // These hidden fields are the ones the category dialogs fill; the same category as both
        // source and target is refused first.
        NewsSite.Submit(b, "hidSourceNewsClassID", source.ToString(), "hidTargetNewsClassID", source.ToString(), "btnSave", "移动");
        Assert.Contains("原分类和目的分类为同一分类", b.Html);
        b.Get(NewsSite.Dir + "newsmove.aspx");
        NewsSite.Submit(b, "hidSourceNewsClassID", source.ToString(), "hidTargetNewsClassID", parent.ToString(), "btnSave", "移动");
        Assert.Contains("目的新闻分类必须是最后一级", b.Html);

        b.Get(NewsSite.Dir + "newsmove.aspx");
        NewsSite.Submit(b, "hidSourceNewsClassID", source.ToString(), "hidTargetNewsClassID", target.ToString(), "btnSave", "移动");
        Assert.Contains("移动新闻完成。", b.Html);
        b.Get(NewsSite.Dir + "newsmanage.aspx?id=" + target);
        Assert.Contains(subject, b.Html);
        b.Get(NewsSite.Dir + "newsmanage.aspx?id=" + source);
        Assert.DoesNotContain(subject, b.Html);
    }

    [Fact]
    public void TheScoreOfANewsItemIsSetToAWholeNumber()
    {
        Guid cls = Leaf("分类");
        string subject = NewsSite.Unique("新闻");
        NewsSite.AddNews(b, cls, subject);
        Guid id = NewsSite.NewsID(b, subject);

        b.Get(NewsSite.Dir + "newssetscore.aspx?id=" + id);
        Assert.Contains(subject, b.Html);
        // A score that is not a number is refused. The next post comes from the page returned by
        // this one.
        NewsSite.Submit(b, "editScore", "很多", "btnAccept", "确定");
        Assert.Contains("评分必须是整数。", b.Html);
        NewsSite.Submit(b, "editScore", "42", "btnAccept", "确定");
        Assert.Contains("保存完成。", b.Html);
        b.Get(NewsSite.Dir + "newsmanage.aspx?id=" + cls);
        Assert.Contains("<td>42</td>", NewsSite.Row(b.Html, subject));
    }

    [Fact]
    public void RecycledNewsAreRestoredDeletedOrClearedForGood()
    {
        Guid cls = Leaf("分类");
        // Four items, one for each way of leaving the bin: s[0] restored by link, s[1] restored by
        // checkbox, s[2] deleted for good by link, s[3] removed by clearing the bin.
        string[] s = { NewsSite.Unique("甲"), NewsSite.Unique("乙"), NewsSite.Unique("丙"), NewsSite.Unique("丁") };
        foreach (string subject in s)
            NewsSite.AddNews(b, cls, subject);
        b.Get(NewsSite.Dir + "newsmanage.aspx?id=" + cls);
        // Ticks all four rows' checkboxes in one post.
        NewsSite.Submit(b, NewsSite.RowCheckBox(b, s[0]), "on", NewsSite.RowCheckBox(b, s[1]), "on",
            NewsSite.RowCheckBox(b, s[2]), "on", NewsSite.RowCheckBox(b, s[3]), "on", "btnDeleteSelected", "删除选中");

        b.Get(NewsSite.Dir + "recyclermanage.aspx");
        NewsSite.ClickInRow(b, s[0], "还原");
        NewsSite.Submit(b, NewsSite.RowCheckBox(b, s[1]), "on", "btnRestoreSelected", "还原选中");
        NewsSite.ClickInRow(b, s[2], "彻底删除");
        // Each action posts back the recycler page, so b.Html is the latest response and shows
        // only s[3] still in the bin.
        Assert.DoesNotContain(s[0], b.Html);
        Assert.DoesNotContain(s[1], b.Html);
        Assert.DoesNotContain(s[2], b.Html);
        Assert.Contains(s[3], b.Html);
        NewsSite.Submit(b, "btnClearRecycler", "清空回收站");
        Assert.DoesNotContain(s[3], b.Html);

        b.Get(NewsSite.Dir + "newsmanage.aspx?id=" + cls);
        Assert.Contains(s[0], b.Html);
        Assert.Contains(s[1], b.Html);
        // The items deleted for good do not come back to the category's list.
        Assert.DoesNotContain(s[2], b.Html);
        Assert.DoesNotContain(s[3], b.Html);
    }
}

// The site's keywords (link words in news text).
public class NewsKeyTests
{
    /// <summary>
    /// Its own admin session, separate from NewsTests'.
    /// </summary>
    static Browser b = ManagementSignInTests.SignIn("admin", "admin");

    static string Add(string name, string url)
    {
        b.Get(NewsSite.Dir + "newskeyadd.aspx");
        // Returns the add page's response. On success it holds a script that goes back to
        // newskeymanage.aspx.
        return NewsSite.Submit(b, "editKeyName", name, "editKeyUrl", url, "editDeclaration", "说明 " + name, "btnAccept", "确定");
    }

    [Fact]
    public void KeywordsAreAddedSearchedAndDeleted()
    {
        string one = NewsSite.Unique("关键字甲"), two = NewsSite.Unique("关键字乙");
        Assert.Contains("document.location='newskeymanage.aspx'", Add(one, "http://example.com/" + one));
        Add(two, "http://example.com/" + two);

        b.Get(NewsSite.Dir + "newskeymanage.aspx");
        NewsSite.Submit(b, "editSearchText", one, "btnSearch", "搜索");
        Assert.Contains("http://example.com/" + one, NewsSite.Row(b.Html, one));
        Assert.Contains("说明 " + one, NewsSite.Row(b.Html, one));
        Assert.DoesNotContain(two, b.Html);
        NewsSite.ClickInRow(b, one, "删除");
        // The leading ">" checks that the name is gone as cell text, while the search box can
        // still hold it.
        Assert.DoesNotContain(">" + one, b.Html);
    }

    [Fact]
    public void TheKeywordListIsPaged()
    {
        string prefix = NewsSite.Unique("页");
        // Eleven keywords, _10 to _20, with two-digit suffixes. The asserts expect _19 on page 1
        // and _20 alone on page 2.
        for (int i = 10; i <= 20; i++)
            Add(prefix + "_" + i, "http://example.com/" + i);
        b.Get(NewsSite.Dir + "newskeymanage.aspx");
        NewsSite.Submit(b, "editSearchText", prefix, "btnSearch", "搜索");
        Assert.Contains("共 11 条记录 第 1/2 页", b.Html);
        Assert.Contains(prefix + "_19", b.Html);
        Assert.DoesNotContain(prefix + "_20", b.Html);
        // Posting the pager as the event target with argument "1" brings page 2.
        NewsSite.Submit(b, "__EVENTTARGET", "PageNavigate1", "__EVENTARGUMENT", "1");
        Assert.Contains("第 2/2 页", b.Html);
        Assert.Contains(prefix + "_20", b.Html);
        Assert.DoesNotContain(prefix + "_19", b.Html);
    }

    [Fact]
    public void AKeywordIsChangedButNoTwoKeywordsShareAName()
    {
        string one = NewsSite.Unique("关键字"), two = NewsSite.Unique("关键字"), renamed = NewsSite.Unique("改名");
        Add(one, "http://example.com/1");
        Add(two, "http://example.com/2");
        // Only the hex letters change under ToUpper, and the test expects this to count as a
        // duplicate name.
        Assert.Contains("重名关键字已经存在。", Add(one.ToUpper(), "http://example.com/3"));
        // An empty address is refused; the response is left in b.
        Add(one, "");
        Assert.Contains("必须输入链接地址。", b.Html);

        b.Get(NewsSite.Dir + "newskeymanage.aspx");
        NewsSite.Submit(b, "editSearchText", one, "btnSearch", "搜索");
        // The keyword's id is taken from the modify link in its row.
        string id = Regex.Match(NewsSite.Row(b.Html, one), "newskeymodify\\.aspx\\?id=([0-9a-f-]{36})").Groups[1].Value;
        b.Get(NewsSite.Dir + "newskeymodify.aspx?id=" + id);
        // Renaming the keyword to the other existing name is refused like a duplicate add.
        NewsSite.Submit(b, "editKeyName", two, "btnAccept", "确定");
        Assert.Contains("重名关键字已经存在。", b.Html);
        b.Get(NewsSite.Dir + "newskeymodify.aspx?id=" + id);
        NewsSite.Submit(b, "editKeyName", renamed, "btnAccept", "确定");
        Assert.Contains("document.location='newskeymanage.aspx'", b.Html);

        b.Get(NewsSite.Dir + "newskeymanage.aspx");
        NewsSite.Submit(b, "editSearchText", renamed, "btnSearch", "搜索");
        // The same id is now listed under the new name, so the keyword was renamed rather than
        // added again.
        Assert.Contains("newskeymodify.aspx?id=" + id, NewsSite.Row(b.Html, renamed));
    }
}
