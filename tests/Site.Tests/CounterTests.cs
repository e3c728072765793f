using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Xunit;

// Counters (create, list, search, modify, delete) and their statistics pages and charts.
public class CounterTests
{
    const string Counter = "WebsiteManagementPlatform/Counter/";

    /// <summary>Creates a counter through Register.aspx and returns its id from the list.</summary>
    static int Create(Browser b, string name, string url)
    {
        b.Get(Counter + "Register.aspx");
        b.PostBack(new NameValueCollection { { "CounterName", name }, { "SiteUrl", url }, { "btnAccept", "确定" } });
        Assert.Contains("创建计数器成功。", b.Html);
        // The list is searched down to the new name so its row is on the page shown, whatever
        // other counters exist.
        Search(b, name);
        // The id is read from the Overall.aspx link whose text is exactly the name.
        Match m = Regex.Match(b.Html, @"Overall\.aspx\?CounterId=(\d+)"">" + Regex.Escape(name) + "<");
        Assert.True(m.Success, b.Html);
        return int.Parse(m.Groups[1].Value);
    }

    static void Search(Browser b, string text)
    {
        b.Get(Counter + "Default.aspx");
        b.PostBack(new NameValueCollection { { "editSearchText", text }, { "btnSearch", "搜索" } });
    }

    /// <summary>Counts visits as the Alrolix.Website.WebControls Counter control does: through Counter.AddCount's routine.</summary>
    static void Count(int counterId, bool firstAccess, string region)
    {
        // The region goes in as a parameter; firstAccess 1 counts a visit and a page view, 0 only
        // a page view.
        DataToolsTests.Execute("News_Counter_AddCount " + counterId + ", " + (firstAccess ? "1" : "0") + ", @Region", "@Region", region);
    }

    // A new counter is listed and found by search; a second one of the same name is refused.
    [Fact]
    public void ACounterIsCreatedListedAndFoundBySearch()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        // A GUID in every name keeps tests independent of each other and of earlier runs on the
        // same database.
        string name = "计数器" + Guid.NewGuid().ToString("N");
        Create(b, name, "http://example.com/" + name);
        Assert.Contains("http://example.com/" + name, b.Html);
        Search(b, "不存在" + Guid.NewGuid().ToString("N"));
        Assert.DoesNotContain(name, b.Html);

        b.Get(Counter + "Register.aspx");
        // The GUID's hex digits upper-cased give a name differing only in case, which is still
        // refused, so the check ignores case.
        b.PostBack(new NameValueCollection { { "CounterName", name.ToUpper() }, { "SiteUrl", "" }, { "btnAccept", "确定" } });
        Assert.Contains("创建计数器失败。原因是：", b.Html);
        Assert.Contains("已经存在", b.Html);
    }

    // A counter's name and address are changed; another counter's name is refused.
    [Fact]
    public void ACounterIsModified()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        string other = "计数器" + Guid.NewGuid().ToString("N");
        Create(b, other, "");
        string name = "计数器" + Guid.NewGuid().ToString("N");
        int id = Create(b, name, "http://old.example.com/");
        b.Get(Counter + "Info.aspx?CounterId=" + id);
        // Renaming to another counter's name is refused.
        b.PostBack(new NameValueCollection { { "CounterName", other }, { "SiteUrl", "" }, { "btnAccept", "确定" } });
        Assert.Contains("相同名称的计数器已存在，请另选一个。", b.Html);
        // Reloaded after the refusal: the stored name and address are unchanged.
        b.Get(Counter + "Info.aspx?CounterId=" + id);
        Assert.Contains("value=\"" + name + "\"", b.Html);
        Assert.Contains("old.example.com/", b.Html);
        b.PostBack(new NameValueCollection { { "CounterName", name + "新" }, { "SiteUrl", "http://new.example.com/" }, { "btnAccept", "确定" } });
        Assert.Contains("修改成功。", b.Html);
        Search(b, name);
        Assert.Contains(">" + name + "新<", b.Html);
        Assert.Contains("http://new.example.com/", b.Html);
    }

    // Deleting a counter from the list removes it.
    [Fact]
    public void ACounterIsDeletedFromTheList()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        string name = "计数器" + Guid.NewGuid().ToString("N");
        Create(b, name, "");
        // Create leaves the list searched down to this counter, so the first postback link found
        // is taken as its delete command.
        string target = Regex.Match(b.Html, @"__doPostBack\(&#39;([^&]*)&#39;|__doPostBack\('([^']*)'").Groups[1].Value;
        Assert.NotEqual("", target);
        // The search text goes with the postback, so the list after deleting is still filtered by
        // the name.
        b.PostBack(new NameValueCollection { { "__EVENTTARGET", target }, { "editSearchText", name } });
        Assert.DoesNotContain(">" + name + "<", b.Html);
        Search(b, name);
        Assert.DoesNotContain(">" + name + "<", b.Html);
    }

    // Counted visits and page views show in the totals, today's figures and the regions.
    [Fact]
    public void TheOverallStatisticsShowTheCountedVisits()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        int id = Create(b, "计数器" + Guid.NewGuid().ToString("N"), "");
        // Three first visits and one repeat: 3 visits, 4 page views. Regions count only first
        // visits, giving 2 and 1.
        Count(id, true, "测试地区甲");
        Count(id, true, "测试地区甲");
        Count(id, true, "测试地区乙");
        Count(id, false, "测试地区乙");
        b.Get(Counter + "Overall.aspx?CounterId=" + id);
        Assert.Contains("<td id=\"TotalCount\">3</td>", b.Html);
        Assert.Contains("<td id=\"TotalPageCount\">4</td>", b.Html);
        Assert.Contains("<td id=\"TodayCount\">3</td>", b.Html);
        Assert.Contains("<span id=\"SumRegionCount\">3</span>", b.Html);
        Assert.Matches(@"<td>测试地区甲</td><td>2</td>", b.Html);
        Assert.Matches(@"<td>测试地区乙</td><td>1</td>", b.Html);
    }

    // Each statistics page shows its two charts, and each chart is a JPEG picture.
    [Fact]
    public void TheDayHourWeekAndMonthPagesShowTheirCharts()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        int id = Create(b, "计数器" + Guid.NewGuid().ToString("N"), "");
        Count(id, true, "测试地区");
        // The pages are asked for the current year, month and day, where the visit just counted
        // falls.
        DateTime now = DateTime.Now;
        string[][] pages =
        {
            new[] { "Day", "DayImage", "DaysImage", "&Year=" + now.Year + "&Month=" + now.Month },
            new[] { "Hour", "HourImage", "HoursImage", "&Year=" + now.Year + "&Month=" + now.Month + "&Day=" + now.Day },
            new[] { "Week", "WeekImage", "WeeksImage", "&Year=" + now.Year + "&Month=" + now.Month + "&Day=" + now.Day },
            new[] { "Month", "MonthImage", "MonthsImage", "&Year=" + now.Year },
        };
        foreach (string[] p in pages)
        {
            b.Get(Counter + p[0] + ".aspx?CounterId=" + id + p[3]);
            string page = b.Html;
            foreach (string image in new[] { p[1], p[2] })
            {
                Match src = Regex.Match(page, "<img src=\"(" + image + @"\.aspx\?[^""]*)""");
                Assert.True(src.Success, p[0] + ": " + page);
                // Decoded because the src attribute renders "&" as "&amp;".
                b.Get(Counter + System.Web.HttpUtility.HtmlDecode(src.Groups[1].Value));
                // A JPEG starts with the bytes FF D8; the size floor rules out an empty or error
                // answer.
                Assert.True(b.Bytes.Length > 1000 && b.Bytes[0] == 0xFF && b.Bytes[1] == 0xD8, image + " is not a JPEG");
            }
        }
    }

    // Any signed-in user may look at the counters, but only an administrator may create one.
    [Fact]
    public void OnlyAnAdministratorCreatesACounter()
    {
        string name = NewsSite.Unique("ct");
        // The user is created by the administrator and then signs in with its own password.
        UserTests.CreateUser(ManagementSignInTests.SignIn("admin", "admin"), name, "pw" + name);
        Browser b = ManagementSignInTests.SignIn(name, "pw" + name);
        b.Get(Counter + "Default.aspx");
        Assert.Contains("id=\"DataGridSiteList\"", b.Html);
        b.Get(Counter + "Register.aspx");
        b.PostBack(new NameValueCollection { { "CounterName", "计数器" + name }, { "SiteUrl", "" }, { "btnAccept", "确定" } });
        // The refusal shows on the page instead of redirecting.
        Assert.Contains("创建计数器失败。原因是：权限不足", b.Html);
    }

    // The statistics need a signed-in user and an existing counter.
    [Fact]
    public void StatisticsOfAnUnknownCounterOrWithoutSignInAreRefused()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        // 2147483647 is int.MaxValue, an id no counter has; an unknown or non-numeric id sends the
        // statistics pages back to the list.
        b.Get(Counter + "Overall.aspx?CounterId=2147483647");
        Assert.EndsWith("/Counter/Default.aspx", b.Url.AbsolutePath);
        b.Get(Counter + "DayImage.aspx?CounterId=x");
        Assert.EndsWith("/Counter/Default.aspx", b.Url.AbsolutePath);
        b.Get(Counter + "HoursImage.aspx?CounterId=2147483647");
        // A chart of an unknown counter answers with no bytes instead of redirecting.
        Assert.Empty(b.Bytes);

        // A new Browser has no sign-in, so every counter page shows the sign-in message.
        Browser anonymous = new Browser();
        foreach (string page in new[] { "Default.aspx", "Overall.aspx?CounterId=1", "Month.aspx", "WeekImage.aspx?CounterId=1" })
        {
            anonymous.Get(Counter + page);
            Assert.Contains("您未登陆或登陆已经超时", anonymous.Html);
        }
    }
}
