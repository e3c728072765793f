/*
 * Drives the management platform's user-group pages through a signed-in admin Browser. It covers
 * creating, listing, renaming and deleting groups, refusing to delete a built-in group or reuse a
 * name, and adding and removing members from both the group's page and the user's page. Each test
 * makes its own names with NewsSite.Unique and signs in its own session. CreateGroup must run
 * before GroupId, because the id is only read from the group's row in the list.
 */
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Xunit;

// User groups and their members.
public class GroupTests
{
    /// <summary>
    /// Path prefix of the management pages; every request below is made relative to it.
    /// </summary>
    const string Wmp = "WebsiteManagementPlatform/";

    /// <summary>
    /// Loads the add page first so that PostBack posts that page's form, with the name, the
    /// declaration (empty by default) and the accept button's value.
    /// </summary>
    static void CreateGroup(Browser admin, string name, string declaration = "")
    {
        admin.Get(Wmp + "groupadd.aspx");
        admin.PostBack(new NameValueCollection { { "editGroupName", name }, { "editDeclaration", declaration }, { "btnAccept", "创建" } });
    }

    /// <summary>
    /// Asserts the group is listed on some page through UserTests.PagesContain, then reads the id
    /// from whatever page admin holds afterwards. The regex needs the name's cell followed on the
    /// same line by the groupmodify link with a 36-character id. With no match the returned value
    /// is the empty string.
    /// </summary>
    static string GroupId(Browser admin, string name)
    {
        admin.Get(Wmp + "groupmanage.aspx");
        Assert.True(UserTests.PagesContain(admin, "<td>" + name + "</td>"), admin.Html);
        return Regex.Match(admin.Html, "<td>" + name + @"</td>[^\n]*?groupmodify\.aspx\?id=([0-9a-f-]{36})").Groups[1].Value;
    }

    [Fact]
    public void AGroupIsCreatedListedAndDeleted()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("组");
        CreateGroup(admin, name, "说明" + name);
        // A successful create ends on the group list.
        Assert.EndsWith("/groupmanage.aspx", admin.Url.AbsolutePath);
        admin.Get(Wmp + "groupmanage.aspx");
        // The name's cell must be followed directly by its declaration's cell.
        Assert.True(UserTests.PagesContain(admin, "<td>" + name + "</td><td>说明" + name + "</td>"), admin.Html);
        NewsSite.ClickInRow(admin, name, "删除");
        // The page returned by the delete click must already lack the row; the reload below then
        // checks every page of the list.
        Assert.DoesNotContain("<td>" + name + "</td>", admin.Html);
        admin.Get(Wmp + "groupmanage.aspx");
        Assert.False(UserTests.PagesContain(admin, "<td>" + name + "</td>"));
    }

    [Fact]
    public void BuiltInGroupsStayAndGroupNamesAreUnique()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        admin.Get(Wmp + "groupmanage.aspx");
        NewsSite.ClickInRow(admin, "Administrators", "删除");
        // The built-in Administrators group answers the delete with a refusal message instead of
        // removing itself.
        Assert.Contains("该组是系统内置组，不允许删除。", admin.Html);

        string name = NewsSite.Unique("组");
        CreateGroup(admin, name);
        CreateGroup(admin, name);
        // The second create with the same name is refused, so only one group of that name exists.
        Assert.Contains("组名“" + name + "”已经存在。", admin.Html);
    }

    [Fact]
    public void AGroupIsRenamed()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("组");
        CreateGroup(admin, name);
        // The id found here is reused after the rename, so the same record must carry both the new
        // name and the new declaration.
        string id = GroupId(admin, name);
        admin.Get(Wmp + "groupmodify.aspx?id=" + id);
        Assert.Contains("value=\"" + name + "\"", admin.Html);
        admin.PostBack(new NameValueCollection { { "editGroupName", name + "改" }, { "editDeclaration", "新说明" }, { "btnAccept", "保存" } });
        Assert.EndsWith("/groupmanage.aspx", admin.Url.AbsolutePath);
        admin.Get(Wmp + "groupmodify.aspx?id=" + id);
        Assert.Contains("value=\"" + name + "改\"", admin.Html);
        Assert.Contains("新说明</textarea>", admin.Html);
    }

    [Fact]
    public void MembersAreAddedByNameAndRemovedSinglyOrBySelection()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("组");
        CreateGroup(admin, name);
        string page = Wmp + "groupuser.aspx?id=" + GroupId(admin, name);
        string a = NewsSite.Unique("ma"), c = NewsSite.Unique("mc");
        UserTests.CreateUser(admin, a, "secret1");
        UserTests.CreateUser(admin, c, "secret1");

        admin.Get(page);
        Assert.Contains("组“" + name + "”", admin.Html);
        // All three names are posted in turn to the same page; the last one names no user, so only
        // its not-found message is left on the page.
        foreach (string member in new[] { a, c, "无此人" + a })
            admin.PostBack(new NameValueCollection { { "editUserName", member }, { "btnAddUser", "加入本组" } });
        Assert.Contains("没有找到指定的用户", admin.Html);
        // The reload shows whether the first two posts actually made both users members.
        admin.Get(page);
        Assert.Contains("<td>" + a + "</td>", admin.Html);
        Assert.Contains("<td>" + c + "</td>", admin.Html);

        NewsSite.ClickInRow(admin, a, "移出");
        Assert.DoesNotContain("<td>" + a + "</td>", admin.Html);
        // The checkbox's full control name is generated by the page, so it is scraped: the name
        // ending in $cbSelect on the line just before c's cell.
        string box = Regex.Match(admin.Html, @"name=""([^""]+\$cbSelect)""[^\n]*\n\s*</td><td>" + c + "</td>").Groups[1].Value;
        // Posting that box as "on" with the remove-selected button takes c out, leaving the group
        // with zero records.
        admin.PostBack(new NameValueCollection { { box, "on" }, { "btnDeleteSelected", "移出所选" } });
        Assert.Contains("共 0 条记录", admin.Html);
    }

    [Fact]
    public void AUserJoinsAndLeavesAGroupByName()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("组"), user = NewsSite.Unique("j");
        CreateGroup(admin, name);
        UserTests.CreateUser(admin, user, "secret1");
        admin.Get(Wmp + "usergroup.aspx?userid=" + UserTests.UserId(admin, user));
        Assert.Contains("账户“" + user + "”", admin.Html);
        // A newly created user already belongs to the Users group.
        Assert.Contains("<td>Users</td>", admin.Html);
        admin.PostBack(new NameValueCollection { { "editGroupName", "无此组" + name }, { "btnAddGroup", "加入该组" } });
        Assert.Contains("没有找到指定的用户组", admin.Html);
        admin.PostBack(new NameValueCollection { { "editGroupName", name }, { "btnAddGroup", "加入该组" } });
        Assert.Contains("<td>" + name + "</td>", admin.Html);
        NewsSite.ClickInRow(admin, name, "移出");
        Assert.DoesNotContain("<td>" + name + "</td>", admin.Html);
        // Leaving the new group does not touch the Users membership.
        Assert.Contains("<td>Users</td>", admin.Html);
    }
}
