/*
 * Exercises the management platform's account pages over HTTP as the administrator, as ordinary
 * users and as an anonymous visitor. Shared helpers create an account through useradd.aspx, search
 * usermanage.aspx, read an account's id from its row, follow a paged list forward, and write a
 * site setting straight into the database through its stored procedures. Each test builds accounts
 * with names from NewsSite.Unique. It drives forms with PostBack or Submit on the page last
 * fetched and asserts on the returned HTML or the final URL. A test that changes a shared setting
 * puts it back in a finally block.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// Own account, password recovery, registration and user accounts.
public class UserTests
{
    const string Wmp = "WebsiteManagementPlatform/";

    // The administrator creates an account through useradd.aspx.
    internal static void CreateUser(Browser admin, string name, string password, string email = "", string question = "", string answer = "")
    {
        // E-mail, question and answer default to empty; a test that later needs the secret
        // question passes them here.
        admin.Get(Wmp + "useradd.aspx");
        admin.PostBack(new NameValueCollection { { "editUserName", name }, { "editPassword", password }, { "editPasswordAgain", password },
            { "editName", "姓名" + name }, { "editCompany", "" }, { "editEmail", email }, { "editQuestion", question }, { "editAnswer", answer }, { "btnAccept", "创建" } });
        Assert.Contains("创建账户完成。", admin.Html);
        // The message box declares gb2312 in a meta tag: the header names the encoding it is sent in.
        Assert.Contains("charset=utf-8", admin.ContentType);
    }

    // Searches usermanage.aspx for a keyword (any registration or login date).
    internal static void SearchUsers(Browser admin, string keyword, string isDisable = "YesOrNo")
    {
        admin.Get(Wmp + "usermanage.aspx");
        // Both date filters are posted empty, so no registration or login date narrows the search;
        // isDisable goes to ddlIsDisable, and the renaming test passes Yes to find its disabled
        // account.
        admin.PostBack(new NameValueCollection { { "editSearchKeyword", keyword }, { "ddlIsDisable", isDisable }, { "ddlIsOnline", "YesOrNo" },
            { "dtpBeginRegisterTime", "" }, { "dtpBeginLastLoginTime", "" }, { "ddlSortFieldType", "UserName" }, { "ddlOrder", "True" }, { "btnSearch", "搜索" } });
    }

    internal static string UserId(Browser admin, string name)
    {
        SearchUsers(admin, name);
        // The id is the 36-character value after userid= in the modify link on the same line as
        // the name's cell; a missing match fails with the page as the message.
        Match m = Regex.Match(admin.Html, "<td>" + name + @"</td>[^\n]*usermodify\.aspx\?userid=([0-9a-f-]{36})");
        Assert.True(m.Success, admin.Html);
        return m.Groups[1].Value;
    }

    // Walks a paged list forward until it shows the text.
    internal static bool PagesContain(Browser b, string text)
    {
        // At most 100 next-page clicks: if the text is on page 3, the loop posts twice and then
        // stops on the Contains check.
        for (int i = 0; i < 100 && !b.Html.Contains(text); i++)
        {
            // The next-page link is a postback whose target and page number appear HTML-encoded;
            // they are posted as __EVENTTARGET and __EVENTARGUMENT.
            Match next = Regex.Match(b.Html, @"__doPostBack\(&#39;(PageNavigate1)&#39;,&#39;(\d+)&#39;\)"">下一页<");
            // No next link means the last page was reached without the text.
            if (!next.Success)
                return false;
            NewsSite.Submit(b, "__EVENTTARGET", next.Groups[1].Value, "__EVENTARGUMENT", next.Groups[2].Value);
        }
        // Checked again because the loop also ends after its hundredth click.
        return b.Html.Contains(text);
    }

    [Fact]
    public void AnAccountIsCreatedFoundAndDeletedSinglyOrBySelection()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string prefix = NewsSite.Unique("u");
        CreateUser(admin, prefix + "a", "secret1");
        CreateUser(admin, prefix + "b", "secret1");
        // The first view of the list starts far back: an account from days ago is listed.
        Assert.Equal(1, DataToolsTests.Execute("update twmp_user set registertime = registertime - interval '3 days', lastlogintime = lastlogintime - interval '3 days' where username = @Name",
            "@Name", prefix + "b"));
        admin.Get(Wmp + "usermanage.aspx");
        Assert.True(PagesContain(admin, "<td>" + prefix + "b</td>"));
        SearchUsers(admin, prefix);
        Assert.Contains("<td>" + prefix + "a</td>", admin.Html);
        Assert.Contains("<td>" + prefix + "b</td>", admin.Html);

        // Signed in before the deletion, so this session outlives its account for the sign-out
        // check below.
        Browser deleted = ManagementSignInTests.SignIn(prefix + "a", "secret1");
        NewsSite.ClickInRow(admin, prefix + "a", "删除");
        Assert.DoesNotContain("<td>" + prefix + "a</td>", admin.Html);
        // The deleted account's holder can still sign out.
        deleted.Get(Wmp + "logout.aspx");
        Assert.Contains("您未登陆或登陆已经超时", deleted.Get(Wmp + "main.aspx"));
        Assert.Contains("<td>" + prefix + "b</td>", admin.Html);

        // The checkbox name is taken from the row whose name cell follows it on the next line; the
        // $cbSelect suffix sets it apart from other inputs.
        string box = Regex.Match(admin.Html, @"name=""([^""]+\$cbSelect)""[^\n]*\n\s*</td><td>" + prefix + "b</td>").Groups[1].Value;
        admin.PostBack(new NameValueCollection { { box, "on" }, { "btnDeleteSelected", "删除所选" } });
        SearchUsers(admin, prefix);
        // A zero record count after searching the prefix shows both accounts are gone.
        Assert.Contains("共 0 条记录", admin.Html);

        // The log names each deleted account.
        admin.Get(Wmp + "logmanage.aspx");
        // The far end time keeps entries written moments ago inside the search.
        admin.PostBack(new NameValueCollection { { "ddlLogType", "0" }, { "editEndTime", "2099-12-31 00:00:00" }, { "btnSearch", "搜索" } });
        Assert.Contains("；账号=" + prefix + "a", admin.Html);
        Assert.Contains("；账号=" + prefix + "b；", admin.Html);
    }

    [Fact]
    public void AccountRulesRefuseDuplicatesSelfDeletionAndNonAdministrators()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("r");
        CreateUser(admin, name, "secret1");
        admin.Get(Wmp + "useradd.aspx");
        // A second creation with the same name, posting only the name and password, must be
        // refused as a duplicate.
        admin.PostBack(new NameValueCollection { { "editUserName", name }, { "editPassword", "secret1" }, { "btnAccept", "创建" } });
        Assert.Contains("用户名“" + name + "”已经存在。", admin.Html);

        SearchUsers(admin, "admin");
        // The admin row's delete link is rendered disabled.
        Assert.Matches(@"<td>admin</td>[^\n]*<a class=""aspNetDisabled"">删除</a>", admin.Html);
        // The fixed id opens an account whose rename is refused as built-in below; its disable box
        // is greyed out.
        admin.Get(Wmp + "usermodify.aspx?userid=14969a20-93c7-4b10-92c1-f3c0a029089a");
        Assert.Contains("value=\"1\"", admin.Html);
        Assert.Matches(@"id=""cbIsDisable"" type=""checkbox"" disabled", admin.Html);
        NameValueCollection self = new NameValueCollection { { "editUserName", "admin2" }, { "btnAccept", "保存" } };
        // Name, company and e-mail are copied from the page, HTML-decoded, so the save changes
        // only the user name.
        foreach (string field in new[] { "editName", "editCompany", "editEmail" })
            self[field] = System.Web.HttpUtility.HtmlDecode(Regex.Match(admin.Html, "value=\"([^\"]*)\" name=\"" + field + "\"").Groups[1].Value);
        admin.PostBack(self);
        Assert.Contains("系统内置用户不能删除或改名。", admin.Html);
        admin.Get(Wmp + "usermodify.aspx?userid=14969a20-93c7-4b10-92c1-f3c0a029089a");
        // Saving again under the name admin succeeds, leaving the account as it was.
        self["editUserName"] = "admin";
        admin.PostBack(self);
        Assert.Contains("修改账户属性完成。", admin.Html);

        Browser user = ManagementSignInTests.SignIn(name, "secret1");
        user.Get(Wmp + "useradd.aspx");
        user.PostBack(new NameValueCollection { { "editUserName", name + "x" }, { "editPassword", "secret1" }, { "btnAccept", "创建" } });
        // An ordinary user posting to useradd.aspx is refused for lack of rights.
        Assert.Contains("新建账户失败。权限不足", user.Html);
    }

    [Fact]
    public void AnAccountIsRenamedEditedAndDisabled()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("m");
        CreateUser(admin, name, "secret1");
        string id = UserId(admin, name);
        admin.Get(Wmp + "usermodify.aspx?userid=" + id);
        // One save changes the name and details and ticks cbIsDisable; the reload, the
        // disabled-only search and the refused sign-in each confirm part of it.
        admin.PostBack(new NameValueCollection { { "editUserName", name + "x" }, { "editName", "新姓名" }, { "editCompany", "新公司" },
            { "editEmail", "x@example.com" }, { "cbIsDisable", "on" }, { "btnAccept", "保存" } });
        Assert.Contains("修改账户属性完成。", admin.Html);
        Assert.Contains("usermanage.aspx", admin.Html);

        admin.Get(Wmp + "usermodify.aspx?userid=" + id);
        Assert.Contains("value=\"" + name + "x\"", admin.Html);
        Assert.Contains("value=\"新公司\"", admin.Html);
        Assert.Matches(@"id=""cbIsDisable"" type=""checkbox"" checked", admin.Html);
        SearchUsers(admin, name, "Yes");
        Assert.Contains("<td>" + name + "x</td>", admin.Html);
        Assert.Contains("已被禁用", ManagementSignInTests.SignIn(name + "x", "secret1").Html);
    }

    [Fact]
    public void TheAdministratorResetsAPasswordOfSixOrMoreMatchingCharacters()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("p");
        CreateUser(admin, name, "secret1");
        string page = Wmp + "usermodifypassword.aspx?userid=" + UserId(admin, name);
        admin.Get(page);
        Assert.Contains(name, admin.Html);
        // Mismatched, then too short ('short' has five characters), then a good six-character
        // pair; the page is fetched again before each post.
        admin.PostBack(new NameValueCollection { { "editPassword", "secret2" }, { "editPasswordAgain", "secret3" }, { "btnAccept", "保存" } });
        Assert.Contains("您两次输入的新密码不同", admin.Html);
        admin.Get(page);
        admin.PostBack(new NameValueCollection { { "editPassword", "short" }, { "editPasswordAgain", "short" }, { "btnAccept", "保存" } });
        Assert.Contains("密码长度不能少于6位。", admin.Html);
        admin.Get(page);
        admin.PostBack(new NameValueCollection { { "editPassword", "secret2" }, { "editPasswordAgain", "secret2" }, { "btnAccept", "保存" } });
        Assert.Contains("设置密码完成。", admin.Html);
        // Landing on main.aspx shows the new password signs in.
        Assert.EndsWith("/main.aspx", ManagementSignInTests.SignIn(name, "secret2").Url.AbsolutePath);
    }

    [Fact]
    public void AUserEditsItsOwnProfile()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("s");
        CreateUser(admin, name, "secret1");
        Browser user = ManagementSignInTests.SignIn(name, "secret1");
        user.Get(Wmp + "usermodify2.aspx");
        Assert.Contains(name, user.Html);
        // Only the details are posted; the page works on the signed-in user.
        user.PostBack(new NameValueCollection { { "editName", "我的姓名" }, { "editCompany", "我的公司" }, { "editEmail", "me@example.com" }, { "btnAccept", "保存" } });
        Assert.Contains("保存完成。", user.Html);
        Assert.Contains("rbottom.aspx", user.Html);
        user.Get(Wmp + "usermodify2.aspx");
        Assert.Contains("value=\"我的公司\"", user.Html);
        Assert.Contains("value=\"me@example.com\"", user.Html);
    }

    [Fact]
    public void AUserChangesItsPasswordAfterGivingTheOldOne()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("w");
        CreateUser(admin, name, "secret1");
        Browser user = ManagementSignInTests.SignIn(name, "secret1");
        user.Get(Wmp + "usermodifypwd.aspx");
        // A wrong old password is refused; the sign-in checks below show that after the good
        // change the old password stops working.
        user.PostBack(new NameValueCollection { { "editOldPassword", "wrong1" }, { "editPassword", "secret2" }, { "editPasswordAgain", "secret2" }, { "btnAccept", "保存" } });
        Assert.Contains("您输入的密码错误。", user.Html);
        user.Get(Wmp + "usermodifypwd.aspx");
        user.PostBack(new NameValueCollection { { "editOldPassword", "secret1" }, { "editPassword", "secret2" }, { "editPasswordAgain", "secret2" }, { "btnAccept", "保存" } });
        Assert.Contains("设置密码完成。", user.Html);
        Assert.Contains("用户名或密码错误", ManagementSignInTests.SignIn(name, "secret1").Html);
        Assert.EndsWith("/main.aspx", ManagementSignInTests.SignIn(name, "secret2").Url.AbsolutePath);
    }

    [Fact]
    public void AUserChangesItsSecretQuestionAfterGivingItsPassword()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("q");
        CreateUser(admin, name, "secret1", "", "旧问题", "旧答案");
        Browser user = ManagementSignInTests.SignIn(name, "secret1");
        user.Get(Wmp + "usermodifyqa.aspx");
        Assert.Contains("value=\"旧问题\"", user.Html);
        // As with the password, the question changes only when the current password is given, and
        // the reload shows the new one.
        user.PostBack(new NameValueCollection { { "editOldPassword", "wrong1" }, { "editQuestion", "新问题" }, { "editAnswer", "新答案" }, { "btnAccept", "保存" } });
        Assert.Contains("您输入的密码错误。", user.Html);
        user.Get(Wmp + "usermodifyqa.aspx");
        user.PostBack(new NameValueCollection { { "editOldPassword", "secret1" }, { "editQuestion", "新问题" }, { "editAnswer", "新答案" }, { "btnAccept", "保存" } });
        Assert.Contains("设置机密问题和答案完成。", user.Html);
        user.Get(Wmp + "usermodifyqa.aspx");
        Assert.Contains("value=\"新问题\"", user.Html);
    }

    [Fact]
    public void AVisitorChecksANameAndRegistersWithTheCaptcha()
    {
        string name = NewsSite.Unique("g");
        Browser b = new Browser();
        b.Get(Wmp + "register.aspx");
        // Checking a taken name and then a fresh one uses the same page and button without
        // registering.
        b.PostBack(new NameValueCollection { { "editUserName", "admin" }, { "btnAccess", "检查用户名" } });
        Assert.Contains("指定的用户名已经被他人使用", b.Html);
        b.PostBack(new NameValueCollection { { "editUserName", name }, { "btnAccess", "检查用户名" } });
        Assert.Contains("恭喜您，此用户名有效，可以注册。", b.Html);

        NameValueCollection form = new NameValueCollection { { "editUserName", name }, { "editPassword", "secret1" }, { "editPasswordAgain", "secret1" },
            { "editEmail", "" }, { "editName", "访客" }, { "editCompany", "" }, { "editQuestion", "问题" }, { "editAnswer", "答案" }, { "editProofCode", "x" }, { "btnAccept", "注册" } };
        form["editPasswordAgain"] = "secret2";
        // A mismatched confirmation is reported without any captcha message, although the code x
        // is wrong too.
        b.PostBack(form);
        Assert.Contains("“密码”和“确认密码”必须匹配。", b.Html);
        Assert.DoesNotContain("您输入的验证码错误", b.Html);
        form["editPasswordAgain"] = "secret1";
        b.PostBack(form);
        Assert.Contains("您输入的验证码错误", b.Html);
        // CaptchaReader.Read is given the browser after the refused post, and its result replaces
        // x.
        form["editProofCode"] = CaptchaReader.Read(b);
        b.PostBack(form);
        Assert.Contains("恭喜您注册成功。", b.Html);
        Assert.Contains("login.aspx", b.Html);
        Assert.EndsWith("/main.aspx", ManagementSignInTests.SignIn(name, "secret1").Url.AbsolutePath);
    }

    // Sets a site setting in the database; returns its old value.
    internal static string Setting(string name, string value)
    {
        // Pooling=false closes the server connection at the end of the using block rather than
        // keeping it pooled.
        using (SqlConnection c = new SqlConnection("Data Source=127.0.0.1,1433;Initial Catalog=alrolix;User ID=alrolix;Password=alrolix;Pooling=false"))
        {
            c.Open();
            SqlCommand get = new SqlCommand("TWMP_SystemConfig_GetSystemConfig NULL, @Name", c);
            get.Parameters.AddWithValue("@Name", name);
            // Convert.ToString turns a null or DBNull result into an empty string, so a setting
            // not yet stored comes back as empty.
            string old = Convert.ToString(get.ExecuteScalar());
            // The old value is read before the set, so callers can restore it in a finally block.
            SqlCommand set = new SqlCommand("TWMP_SystemConfig_SetSystemConfig NULL, @Name, @Value", c);
            set.Parameters.AddWithValue("@Name", name);
            set.Parameters.AddWithValue("@Value", value);
            set.ExecuteNonQuery();
            return old;
        }
    }

    // A user without e-mail gets the new password on the page (with e-mail it goes to the SMTP
    // server of the settings, which this machine lacks).
    [Fact]
    public void AForgottenPasswordIsResetAfterTheSecretAnswer()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("f");
        CreateUser(admin, name, "secret1", "", "我的问题", "我的答案");
        // Recovery is switched on for the test and put back in the finally block whatever happens.
        string old = Setting("AllowGetPassword", "True");
        try
        {
            Browser b = new Browser();
            b.Get(Wmp + "forgetpassword.aspx");
            b.PostBack(new NameValueCollection { { "editUserName", name }, { "Button1", "下一步" } });
            Assert.Contains("我的问题", b.Html);
            // The captcha read after the user-name step is sent with a wrong answer first.
            NameValueCollection form = new NameValueCollection { { "editAnswer", "错的答案" }, { "editProofCode", CaptchaReader.Read(b) }, { "btnAccept", "取回密码" } };
            b.PostBack(form);
            Assert.Contains("机密问题答案错误", b.Html);
            form["editAnswer"] = "我的答案";
            // A code is good for one post: the page shows a new one.
            b.PostBack(form);
            Assert.Contains("您输入的验证码错误", b.Html);
            form["editProofCode"] = CaptchaReader.Read(b);
            b.PostBack(form);
            // The new password shown on the page is eight lowercase letters or digits; an empty
            // match fails with the page as the message.
            string password = Regex.Match(b.Html, "您的新密码是“([a-z0-9]{8})”").Groups[1].Value;
            Assert.True(password != "", b.Html);
            Assert.EndsWith("/main.aspx", ManagementSignInTests.SignIn(name, password).Url.AbsolutePath);

            Setting("AllowGetPassword", "False");
            // With recovery switched off, a fresh visitor is refused at the first page.
            Assert.Contains("禁止取回密码操作", new Browser().Get(Wmp + "forgetpassword.aspx"));
        }
        finally
        {
            Setting("AllowGetPassword", old);
        }
    }

    [Fact]
    public void ASignedInUserIsListedOnline()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("o");
        CreateUser(admin, name, "secret1");
        // The user's sign-in browser is discarded; the list is read from the administrator's
        // session, paging forward until the name shows.
        ManagementSignInTests.SignIn(name, "secret1");
        admin.Get(Wmp + "ShowUsersOnline.aspx");
        Assert.True(PagesContain(admin, "<td>" + name + "</td>"), admin.Html);
    }
}
