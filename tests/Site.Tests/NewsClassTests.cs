/*
 * Tests the news category pages: adding under a parent, renaming and moving, ordering by buttons
 * or by a saved sort list, deleting along with the category's news, per-member rights, and the
 * category picker dialog. Every test shares one admin session held in a static field, and
 * categories are created through NewsSite.CreateClass with Guid.Empty as the parent for top-level
 * ones. Order in the tree is checked with Before, which compares where two names first appear in
 * the page.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

// The news category tree, adding, changing, ordering, rights and the category dialog.
public class NewsClassTests
{
    /// <summary>
    /// Static, so the sign-in happens once when the class is first used, and all tests reuse this
    /// session.
    /// </summary>
    static Browser b = ManagementSignInTests.SignIn("admin", "admin");

    /// <summary>
    /// Finds the first "&amp;nbsp;"+name in the tree HTML for each name, asserts both are present,
    /// and reports whether first comes earlier; positions 120 and 300 give true.
    /// </summary>
    static bool Before(string html, string first, string second)
    {
        int i = html.IndexOf("&nbsp;" + first), j = html.IndexOf("&nbsp;" + second);
        Assert.True(i >= 0 && j >= 0, "both categories should be listed");
        return i < j;
    }

    [Fact]
    public void ACategoryIsAddedUnderAParentAndShownInTheTree()
    {
        string parent = NewsSite.Unique("父分类"), child = NewsSite.Unique("子分类");
        Guid parentId = NewsSite.CreateClass(b, parent, Guid.Empty);
        b.Get(NewsSite.Dir + "newsclassadd.aspx?classid=" + parentId);
        // Opening the add page with a classid pre-fills ClassName with that parent's name.
        Assert.Equal(parent, Browser.Attr(Regex.Match(b.Html, "<input[^>]*name=\"ClassName\"[^>]*>").Value, "value"));
        Guid childId = NewsSite.CreateClass(b, child, parentId, "cbAllowReview", "on");

        b.Get(NewsSite.Dir + "newsclassmanage.aspx");
        Assert.True(Before(b.Html, parent, child));
        Assert.Contains("newsclassadd.aspx?classid=" + childId, b.Html);

        b.Get(NewsSite.Dir + "newsclassadd.aspx");
        // A name of only a space is refused as empty.
        NewsSite.Submit(b, "editName", " ", "btnAccept", "确定");
        Assert.Contains("必须输入分类名称。", b.Html);
        b.Get(NewsSite.Dir + "newsclassadd.aspx");
        NewsSite.Submit(b, "editName", NewsSite.Unique("分类"), "btnAccept", "确定");
        // A name alone, with no parent chosen, is refused.
        Assert.Contains("必须选择父级分类。", b.Html);
    }

    [Fact]
    public void ACategoryIsRenamedAndMovedUnderAnotherParent()
    {
        Guid first = NewsSite.CreateClass(b, NewsSite.Unique("父分类"), Guid.Empty);
        Guid second = NewsSite.CreateClass(b, NewsSite.Unique("父分类"), Guid.Empty);
        Guid child = NewsSite.CreateClass(b, NewsSite.Unique("子分类"), first);
        string renamed = NewsSite.Unique("改名");

        b.Get(NewsSite.Dir + "newsclassmodify.aspx?id=" + child);
        // hidClassID holds the current parent's id, and posting a different id moves the category.
        Assert.Equal(first.ToString(), Browser.Attr(Regex.Match(b.Html, "<input[^>]*name=\"hidClassID\"[^>]*>").Value, "value"));
        NewsSite.Submit(b, "editName", renamed, "hidClassID", second.ToString(), "cbHidden", "on", "Submit1", "保存");
        Assert.Contains("保存修改完成。", b.Html);

        b.Get(NewsSite.Dir + "newsclassmodify.aspx?id=" + child);
        Assert.Equal(second.ToString(), Browser.Attr(Regex.Match(b.Html, "<input[^>]*name=\"hidClassID\"[^>]*>").Value, "value"));
        Assert.Equal(renamed, Browser.Attr(Regex.Match(b.Html, "<input[^>]*name=\"editName\"[^>]*>").Value, "value"));
        // The hidden flag sent with the move must also be stored.
        Assert.Contains("checked", Regex.Match(b.Html, "<input[^>]*name=\"cbHidden\"[^>]*>").Value);
    }

    [Fact]
    public void SubCategoriesMoveUpAndDownAndAreDeletedWithTheirNews()
    {
        Guid parent = NewsSite.CreateClass(b, NewsSite.Unique("父分类"), Guid.Empty);
        string one = NewsSite.Unique("甲"), two = NewsSite.Unique("乙");
        NewsSite.CreateClass(b, one, parent);
        Guid twoId = NewsSite.CreateClass(b, two, parent);
        string subject = NewsSite.Unique("新闻");
        NewsSite.AddNews(b, twoId, subject);

        b.Get(NewsSite.Dir + "newsclassmanage.aspx");
        Assert.True(Before(b.Html, one, two));
        NewsSite.ClickInRow(b, two, "上移");
        // One "move up" click swaps the two siblings, and one "move down" click restores them.
        Assert.True(Before(b.Html, two, one));
        NewsSite.ClickInRow(b, two, "下移");
        Assert.True(Before(b.Html, one, two));

        NewsSite.ClickInRow(b, two, "删除");
        Assert.DoesNotContain(two, b.Html);
        Assert.Contains(one, b.Html);
        b.Get(NewsSite.Dir + "newsmanage.aspx");
        // Deleting the category also removes its news item from the news list.
        Assert.DoesNotContain(subject, b.Html);
    }

    [Fact]
    public void TheOrderOfSubCategoriesIsSavedAsArranged()
    {
        Guid parent = NewsSite.CreateClass(b, NewsSite.Unique("父分类"), Guid.Empty);
        string one = NewsSite.Unique("甲"), two = NewsSite.Unique("乙");
        Guid oneId = NewsSite.CreateClass(b, one, parent), twoId = NewsSite.CreateClass(b, two, parent);

        b.Get(NewsSite.Dir + "newsclasssetsortindex.aspx");
        NewsSite.Submit(b, "hidClassID", parent.ToString(), "btnBrowseClass", "列出子分类");
        // The listed children appear in creation order.
        Assert.True(b.Html.IndexOf(">" + one + "<") < b.Html.IndexOf(">" + two + "<"));
        // Guards the comparison above, since a missing name would give -1 and pass the "less than"
        // check.
        Assert.True(b.Html.IndexOf(">" + one + "<") > 0);
        // The new order is the ids joined by ";" with a trailing ";", so "twoId;oneId;" puts two
        // first.
        NewsSite.Submit(b, "hidClassNewSort", twoId + ";" + oneId + ";", "btnAccept", "保存");
        Assert.Contains("保存完成。", b.Html);

        b.Get(NewsSite.Dir + "newsclassmanage.aspx");
        Assert.True(Before(b.Html, two, one));
    }

    [Fact]
    public void MembersGetRightsOnACategoryThatFollowTheirDependencies()
    {
        Guid cls = NewsSite.CreateClass(b, NewsSite.Unique("分类"), Guid.Empty);
        b.Get(NewsSite.Dir + "newsclasssecurity.aspx?id=" + cls);
        NewsSite.Submit(b, "tbAddMember", "没有这个人" + Guid.NewGuid().ToString("N"), "btnAdd", "添加");
        // A member name that matches no user or group is refused with a not-found message.
        Assert.Contains("没有找到此用户/组！", b.Html);

        b.Get(NewsSite.Dir + "newsclasssecurity.aspx?id=" + cls);
        NewsSite.Submit(b, "tbAddMember", "NewsPublishers", "btnAdd", "添加");
        Assert.Contains(">NewsPublishers</option>", b.Html);
        // A newly added member starts with listing granted and reading not granted.
        Assert.Contains("checked", Regex.Match(b.Html, "<input[^>]*name=\"ListNews\"[^>]*>").Value);
        Assert.DoesNotContain("checked", Regex.Match(b.Html, "<input[^>]*name=\"ReadNews\"[^>]*>").Value);

        // Creating news needs reading and listing them: ticking it ticks both, and it is saved at once.
        NewsSite.Submit(b, "CreateNews", "on", "__EVENTTARGET", "CreateNews");
        b.Get(NewsSite.Dir + "newsclasssecurity.aspx?id=" + cls);
        Assert.Contains("checked", Regex.Match(b.Html, "<input[^>]*name=\"CreateNews\"[^>]*>").Value);
        Assert.Contains("checked", Regex.Match(b.Html, "<input[^>]*name=\"ReadNews\"[^>]*>").Value);
        // Taking away listing takes away what rests on it.
        NewsSite.Submit(b, "ListNews", null, "__EVENTTARGET", "ListNews");
        Assert.DoesNotContain("checked", Regex.Match(b.Html, "<input[^>]*name=\"CreateNews\"[^>]*>").Value);

        NewsSite.Submit(b, "btnDelete", "删除选中成员");
        // The delete button removes the selected member from the member list.
        Assert.DoesNotContain(">NewsPublishers</option>", b.Html);
    }

    [Fact]
    public void AUserChangesOthersNewsOnlyWithTheRightToDoSo()
    {
        Guid cls = NewsSite.CreateClass(b, NewsSite.Unique("分类"), Guid.Empty);
        string subject = NewsSite.Unique("新闻"), user = NewsSite.Unique("u");
        NewsSite.AddNews(b, cls, subject);
        Guid id = NewsSite.NewsID(b, subject);
        UserTests.CreateUser(b, user, "pw" + user);
        Browser u = ManagementSignInTests.SignIn(user, "pw" + user);

        // u is a separate session of a user with no rights on the category, so its edit of the
        // admin's news is refused.
        u.Get(NewsSite.Dir + "newsmodify.aspx?id=" + id);
        NewsSite.Submit(u, "Subject", subject + "改", "btnSave", "保存");
        Assert.Contains("权限不足：您不能修改这条新闻。", u.Html);

        b.Get(NewsSite.Dir + "newsclasssecurity.aspx?id=" + cls);
        NewsSite.Submit(b, "tbAddMember", user, "btnAdd", "添加");
        // Once the user is a member and is granted ModifyOtherNews, the same edit saves.
        NewsSite.Submit(b, "ModifyOtherNews", "on", "__EVENTTARGET", "ModifyOtherNews");
        u.Get(NewsSite.Dir + "newsmodify.aspx?id=" + id);
        NewsSite.Submit(u, "Subject", subject + "改", "btnSave", "保存");
        Assert.Contains("保存完成。", u.Html);
    }

    [Fact]
    public void TheCategoryDialogOffersTheTreeWithoutASubtreeAndOptionallyTheRoot()
    {
        string parent = NewsSite.Unique("父分类"), child = NewsSite.Unique("子分类");
        Guid parentId = NewsSite.CreateClass(b, parent, Guid.Empty);
        Guid childId = NewsSite.CreateClass(b, child, parentId);

        // The root is shown as TOP, and enableparent=false stops categories that have children
        // from being selectable.
        b.Get(NewsSite.Dir + "classbrowse1.aspx?showroot=true&rootname=TOP&enableparent=false");
        // The links are HTML-encoded in the page, so they are decoded before matching the quoted
        // arguments.
        string links = System.Web.HttpUtility.HtmlDecode(b.Html);
        // The root entry passes the all-zero id with the root name given in the query.
        Assert.Contains("javascript:selectnewsclass('00000000-0000-0000-0000-000000000000', 'TOP');", links);
        Assert.Contains("javascript:selectnewsclass('" + childId + "', '" + child + "');", links);
        Assert.DoesNotContain("selectnewsclass('" + parentId, links);
        // The parent is still shown as text, though it has no select link.
        Assert.Contains(parent, b.Html);

        // without removes the parent's whole subtree, child included, and without showroot there
        // is no TOP entry.
        b.Get(NewsSite.Dir + "classbrowse1.aspx?without=" + parentId);
        Assert.DoesNotContain(parent, b.Html);
        Assert.DoesNotContain(child, b.Html);
        Assert.DoesNotContain("'TOP'", b.Html);
    }
}
