using System;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

// Logs, system configuration, menu, product registration, update and environment pages.
public class SystemTests
{
    const string Wmp = "WebsiteManagementPlatform/";

    // The administrator's sign-in is logged; the log list shows it and deletes a selected entry.
    [Fact]
    public void TheLogListShowsSignInsAndDeletesASelectedEntry()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "logmanage.aspx");
        // The list ends at the page's load time, to the second: widen it, so this sign-in is listed.
        b.PostBack(new NameValueCollection { { "ddlLogType", "2" }, { "editEndTime", "2099-12-31 00:00:00" }, { "btnSearch", "搜索" } });
        Assert.Contains("用户登录，从IP=", b.Html);
        Assert.Contains("登陆日志", b.Html);
        Match row = Regex.Match(b.Html, @"<td>([0-9a-f-]{36})</td><td>\s*<input name=""([^""]*)""");
        Assert.True(row.Success, b.Html);
        b.PostBack(new NameValueCollection { { "ddlLogType", "2" }, { "editEndTime", "2099-12-31 00:00:00" }, { row.Groups[2].Value, "on" }, { "btnDeleteSelected", "删除选中" } });
        Assert.Contains("用户登录，从IP=", b.Html);
        Assert.DoesNotContain(row.Groups[1].Value, b.Html);
    }

    // The retention span and a log switch are saved, then shown again (and put back as they were).
    [Fact]
    public void TheLogSettingsAreSavedAndShownAgain()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "logretainspan.aspx");
        string span = Regex.Match(b.Html, @"value=""(\d+)"" name=""editLogRetainSpan""").Groups[1].Value;
        bool counterDelete = Regex.IsMatch(b.Html, @"name=""cblCounter\$2"" checked");
        SaveLogSettings(b, (int.Parse(span) + 1).ToString(), !counterDelete);
        Assert.Contains("保存完成。", b.Html);
        Assert.Contains("logmanage.aspx", b.Html);

        b.Get(Wmp + "logretainspan.aspx");
        Assert.Contains("value=\"" + (int.Parse(span) + 1) + "\" name=\"editLogRetainSpan\"", b.Html);
        Assert.Equal(!counterDelete, Regex.IsMatch(b.Html, @"name=""cblCounter\$2"" checked"));
        SaveLogSettings(b, span, counterDelete);

        b.Get(Wmp + "logretainspan.aspx");
        SaveLogSettings(b, "九十", counterDelete);
        Assert.Contains("输入格式错误，只能输入数字。", b.Html);
    }

    // Posts the settings page back with every switch as it is shown, except Counter_Delete.
    static void SaveLogSettings(Browser b, string span, bool counterDelete)
    {
        NameValueCollection fields = new NameValueCollection { { "editLogRetainSpan", span }, { "btnAccept", "确定" } };
        foreach (Match m in Regex.Matches(b.Html, @"name=""(cbl\w+\$\d)"" checked=""checked"" value=""(\w+)"""))
            if (m.Groups[1].Value != "cblCounter$2")
                fields[m.Groups[1].Value] = m.Groups[2].Value;
        if (counterDelete)
            fields["cblCounter$2"] = "Delete";
        b.PostBack(fields);
    }

    // A changed setting is saved and shown again; every other setting is posted back as it was.
    [Fact]
    public void TheSystemConfigurationIsSavedAndShownAgain()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "newsystemconfig.aspx");
        NameValueCollection fields = new NameValueCollection { { "btnAccept", "保存" } };
        foreach (Match m in Regex.Matches(b.Html, @"<input[^>]*type=""(?:text|password)""[^>]*>"))
            fields[Regex.Match(m.Value, @"name=""(\w+)""").Groups[1].Value] = System.Web.HttpUtility.HtmlDecode(Regex.Match(m.Value, @"value=""([^""]*)""").Groups[1].Value);
        fields["editForgetPasswordTemplate"] = System.Web.HttpUtility.HtmlDecode(Regex.Match(b.Html, @"<textarea[^>]*>\r?\n?([^<]*)</textarea>").Groups[1].Value);
        foreach (string box in new[] { "cbAllowGetPassword", "cbAllowRegister" })
            if (Regex.IsMatch(b.Html, "name=\"" + box + "\" checked"))
                fields[box] = "on";
        string siteName = fields["editSiteName"];
        fields["editSiteName"] = "网站" + Guid.NewGuid().ToString("N");
        b.PostBack(fields);
        Assert.Contains("保存配置完成。", b.Html);
        Assert.Contains("rbottom.aspx", b.Html);

        b.Get(Wmp + "newsystemconfig.aspx");
        Assert.Contains("value=\"" + fields["editSiteName"] + "\"", b.Html);
        fields["editSiteName"] = siteName;
        b.PostBack(fields);
        Assert.Contains("保存配置完成。", b.Html);
    }

    // A new menu group and an item in it (seen by admin alone) appear in the menu;
    // both pages then go to menumanage.aspx, a page no file holds.
    [Fact]
    public void AMenuGroupAndAnItemAreAddedToTheMenu()
    {
        string name = Guid.NewGuid().ToString("N");
        string menuFile = Path.Combine(Path.GetDirectoryName(new Uri(typeof(SystemTests).Assembly.CodeBase).LocalPath), "../../../site/WebsiteManagementPlatform/MainMenu.xml");
        string original = File.ReadAllText(menuFile);
        try
        {
            Browser b = ManagementSignInTests.SignIn("admin", "admin");
            b.Get(Wmp + "menuaddgroup.aspx");
            b.PostBack(new NameValueCollection { { "editText", "组" + name }, { "editID", name }, { "cbExpand", "on" }, { "btnAccept", "添加" } });
            Assert.EndsWith("/menumanage.aspx", b.Url.AbsolutePath);

            b.Get(Wmp + "menuadd.aspx");
            Assert.Contains("<option value=\"" + name + "\">组" + name + "</option>", b.Html);
            NameValueCollection item = new NameValueCollection { { "DropDownList_MenuGroup", name }, { "editText", "项" + name }, { "editID", "i" + name },
                { "editURL", "detect.aspx" }, { "editTarget", "rbottom" }, { "editAccess", "无此人" + name }, { "btnAccept", "添加" } };
            b.PostBack(item);
            Assert.Contains("您输入的对象“无此人" + name + "”不存在", b.Html);

            b.Get(Wmp + "menuadd.aspx");
            item["editAccess"] = "admin";
            b.PostBack(item);
            Assert.EndsWith("/menumanage.aspx", b.Url.AbsolutePath);
            string group = Regex.Match(b.Html, "<h4>组" + name + "（ID：" + name + "）</h4>.*?</table>", RegexOptions.Singleline).Value;
            Assert.Contains("<tr><td>i" + name + "</td><td>项" + name + "</td><td>detect.aspx</td><td>rbottom</td></tr>", group);
            b.Get(Wmp + "left.aspx");
            Assert.Contains("组" + name, b.Html);
            Assert.Contains("项" + name, b.Html);

            b.Get(Wmp + "menuaddgroup.aspx");
            b.PostBack(new NameValueCollection { { "editText", "组" + name }, { "editID", name }, { "btnAccept", "添加" } });
            Assert.Contains("新建菜单组失败。", b.Html);
        }
        finally
        {
            // The shipped menu file is put back as it was, or, if others changed it meanwhile, loses only this group.
            XmlDocument menu = new XmlDocument(), before = new XmlDocument();
            menu.Load(menuFile);
            before.LoadXml(original);
            XmlNode group = menu.SelectSingleNode("/Menu/MenuGroup[@ID='" + name + "']");
            if (group != null)
                group.ParentNode.RemoveChild(group);
            if (menu.DocumentElement.OuterXml == before.DocumentElement.OuterXml)
                File.WriteAllText(menuFile, original);
            else
                menu.Save(menuFile);
        }
    }

    // The registration form is filled with the host and the user; the licence stand-in refuses every key.
    [Fact]
    public void ProductRegistrationIsRefused()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "RegisterProduct.aspx");
        Assert.Contains("value=\"127.0.0.1\" name=\"editDomain\"", b.Html);
        Assert.Contains("disabled", Regex.Match(b.Html, "<input[^>]*btnRegister[^>]*>").Value);
        b.PostBack(new NameValueCollection { { "__EVENTTARGET", "agree" }, { "agree", "on" } });
        Assert.DoesNotContain("disabled", Regex.Match(b.Html, "<input[^>]*btnRegister[^>]*>").Value);
        b.PostBack(new NameValueCollection { { "agree", "on" }, { "editName", "admin" }, { "editSeriesNumber", "1234-5678-9ABC" }, { "btnRegister", "注册" } });
        Assert.Contains("您输入的注册码不正确", b.Html);
        Assert.DoesNotContain("注册成功", b.Html);
    }

    // With no update address set (Web.config ServicePackInfoURL) there is no update; the outcome pages show.
    [Fact]
    public void NoUpdateIsOfferedWithoutAnUpdateAddress()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "update.aspx");
        Assert.Contains("无可用更新。", b.Html);
        Assert.DoesNotContain("btnUpdate", b.Html);
        Assert.Contains("更新成功", new Browser().Get(Wmp + "updateSuccess.aspx"));
        Assert.Contains("更新失败", new Browser().Get(Wmp + "updateFailure.aspx"));
    }

    // Administrators see the server environment; without a sign-in the page refuses.
    [Fact]
    public void TheEnvironmentPageShowsTheServerToAdministrators()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "detect.aspx");
        Assert.Contains("服务器环境检测", b.Html);
        Assert.Contains(Environment.Version.ToString(2), b.Html);
        Assert.Contains("您未登陆或登陆已经超时", new Browser().Get(Wmp + "detect.aspx"));
    }

    // The menu, registration, update and environment pages are for the administrators group only.
    [Fact]
    public void OtherUsersAreRefusedTheAdministratorsPages()
    {
        string name = NewsSite.Unique("sys");
        UserTests.CreateUser(ManagementSignInTests.SignIn("admin", "admin"), name, "secret1");
        Browser b = ManagementSignInTests.SignIn(name, "secret1");
        foreach (string page in new[] { "menuaddgroup.aspx", "menuadd.aspx", "menumanage.aspx", "RegisterProduct.aspx" })
            Assert.Contains("只有“系统管理员”组用户才能访问此页。", b.Get(Wmp + page));
        Assert.Contains("您不是“系统管理员组”用户，所以禁止访问此页面。", b.Get(Wmp + "update.aspx"));
        Assert.Contains("只有“系统管理员”组用户允许访问此页。", b.Get(Wmp + "detect.aspx"));
    }
}
