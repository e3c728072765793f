using System;
using System.Text.RegularExpressions;
using Xunit;

// News picking sources: add, list, search, modify, delete, run now, and the background picker.
// A source reads the help page fileimport.aspx writes for a request without an id (a page of this site),
// taking its first example as a news link; the unique prefix makes each run's link new.
public class PickTests
{
    const string Wmp = "WebsiteManagementPlatform/";
    // No "<" in it: the site's request validation (ASP.NET 4 mode) refuses form values with markup.
    const string ListPattern = "(?'url'fileimport\\.aspx\\?id=[0-9a-f-]{36})[^&\\u4e00-\\u9fff]{1,20}(?'subject'以默认的方法打开指定文件)";

    // Posts the add form for a source; the unique name is in its address and prefix.
    static void PostSource(Browser b, Guid classID, string name, string intervalTime)
    {
        b.Get(Wmp + "pickconfigadd.aspx");
        NewsSite.Submit(b, "editURLListBlockRegularExpressions", "", "hidClassID", classID.ToString(), "editFromURL", Browser.Root + Wmp + "fileimport.aspx?pick=" + name,
            "editURLPrefix", Browser.Root + Wmp + name, "editURLRegularExpressions", ListPattern, "ddlURLOnly", "True", "editIntervalTime", intervalTime, "btnAccept", "添加");
    }

    // Adds a source through the form and returns its id from the list.
    static string AddSource(Browser b, Guid classID, string name, string intervalTime = "0")
    {
        PostSource(b, classID, name, intervalTime);
        Assert.Contains("document.location='pickconfigmanage.aspx'", b.Html);
        Search(b, name);
        Match id = Regex.Match(NewsSite.Row(b.Html, name), "pickconfigmodify\\.aspx\\?id=([0-9a-f-]{36})");
        Assert.True(id.Success, "source " + name + " not listed");
        return id.Groups[1].Value;
    }

    // Whether the category's news list (its end time widened past the page's load time) shows the picked link.
    static bool Picked(Browser b, Guid classID)
    {
        b.Get(Wmp + "newsmanage.aspx?id=" + classID);
        NewsSite.Submit(b, "btnSearch", "搜索");
        return b.Html.Contains("以默认的方法打开指定文件</a>");
    }

    static void Search(Browser b, string text)
    {
        b.Get(Wmp + "pickconfigmanage.aspx");
        NewsSite.Submit(b, "editSearchText", text, "btnSearch", "搜索");
    }

    // A source is added, found by search with its category, run at once (its page is fetched
    // and the link becomes a news item of the category), and deleted.
    [Fact]
    public void ASourceIsAddedRunAndDeleted()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        string className = NewsSite.Unique("采集");
        Guid classID = NewsSite.CreateClass(b, className, Guid.Empty);
        string prefix = NewsSite.Unique("pick");
        AddSource(b, classID, prefix);
        Assert.Contains(className, NewsSite.Row(b.Html, prefix));

        NewsSite.ClickInRow(b, prefix, "立即采集");
        Assert.Contains("alert('导入操作执行完成！')", b.Html);
        Assert.Matches("<td>1</td>", NewsSite.Row(b.Html, prefix));
        Assert.True(Picked(b, classID));

        Search(b, prefix);
        NewsSite.ClickInRow(b, prefix, "删除");
        Assert.Equal("", NewsSite.Row(b.Html, prefix));
    }

    // A source needs a category and an address.
    [Fact]
    public void ASourceWithoutCategoryOrAddressIsRefused()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "pickconfigadd.aspx");
        NewsSite.Submit(b, "editFromURL", Browser.Root, "btnAccept", "添加");
        Assert.Contains("必须选择新闻分类。", b.Html);
        b.Get(Wmp + "pickconfigadd.aspx");
        NewsSite.Submit(b, "hidClassID", Guid.NewGuid().ToString(), "editFromURL", " ", "btnAccept", "添加");
        Assert.Contains("必须填写新闻来源。", b.Html);
    }

    // The form shows the stored source; the change is saved; a missing, malformed or unknown id is refused.
    [Fact]
    public void ASourceIsModified()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        Guid classID = NewsSite.CreateClass(b, NewsSite.Unique("采集"), Guid.Empty);
        string prefix = NewsSite.Unique("pick");
        string id = AddSource(b, classID, prefix);

        b.Get(Wmp + "pickconfigmodify.aspx?id=" + id);
        Assert.Contains("value=\"" + Browser.Root + Wmp + prefix + "\"", b.Html);
        Assert.Contains("<option selected=\"selected\" value=\"True\">", b.Html);
        NewsSite.Submit(b, "editIntervalTime", "4321", "ddlURLOnly", "False", "btnAccept", "保存");
        Assert.Contains("document.location='pickconfigmanage.aspx'", b.Html);
        Search(b, prefix);
        Assert.Contains("<td>4321</td>", NewsSite.Row(b.Html, prefix));
        Assert.Contains("<td>False</td>", NewsSite.Row(b.Html, prefix));

        Assert.Contains("没有指定新闻来源编号", b.Get(Wmp + "pickconfigmodify.aspx"));
        Assert.Contains("指定的新闻来源编号无效", b.Get(Wmp + "pickconfigmodify.aspx?id=x"));
        Assert.Contains("未找到指定的新闻来源。", b.Get(Wmp + "pickconfigmodify.aspx?id=" + Guid.NewGuid()));

        // A second source of the same address is refused, whether added or changed to it.
        PostSource(b, classID, prefix, "0");
        Assert.Contains("重名新闻来源已经存在。", b.Html);
        string other = NewsSite.Unique("pick");
        string otherID = AddSource(b, classID, other);
        b.Get(Wmp + "pickconfigmodify.aspx?id=" + otherID);
        NewsSite.Submit(b, "editFromURL", Browser.Root + Wmp + "fileimport.aspx?pick=" + prefix, "btnAccept", "保存");
        Assert.Contains("重名新闻来源已经存在。", b.Html);

        Search(b, other);
        NewsSite.ClickInRow(b, other, "删除");
        Search(b, prefix);
        NewsSite.ClickInRow(b, prefix, "删除");
    }

    // pick.aspx, requested by anyone, picks the least recently picked source that is due (its
    // interval in minutes passed since its last pick); a source of interval 0 is picked by hand only.
    [Fact]
    public void TheBackgroundPickerPicksTheSourcesThatAreDue()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        Guid dueClass = NewsSite.CreateClass(b, NewsSite.Unique("采集"), Guid.Empty), byHandClass = NewsSite.CreateClass(b, NewsSite.Unique("采集"), Guid.Empty);
        string due = NewsSite.Unique("pick"), byHand = NewsSite.Unique("pick");
        AddSource(b, dueClass, due, "1");
        AddSource(b, byHandClass, byHand, "0");
        Browser visitor = new Browser();
        Assert.DoesNotContain("<", visitor.Get(Wmp + "pick.aspx").Trim());
        Assert.False(Picked(b, dueClass));

        // A day later both are past their interval.
        Assert.Equal(2, DataToolsTests.Execute("update twmp_newspickconfig set lastpicktime = lastpicktime - interval '1 day' where urlprefix in (@Due, @ByHand)",
            "@Due", Browser.Root + Wmp + due, "@ByHand", Browser.Root + Wmp + byHand));
        visitor.Get(Wmp + "pick.aspx");
        visitor.Get(Wmp + "pick.aspx");
        Assert.True(Picked(b, dueClass));
        Assert.False(Picked(b, byHandClass));

        foreach (string name in new[] { due, byHand })
        {
            Search(b, name);
            NewsSite.ClickInRow(b, name, "删除");
        }
    }
}
