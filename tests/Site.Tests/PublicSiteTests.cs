using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Xunit;

// P1–P21: the public template pages (default, list, show, login, register, passwordrecovery,
// changepassword, sendnews) and the Alrolix.Website.WebControls controls on them.
public class PublicSiteTests
{
    // The name of the submit button showing this text (the Alrolix.Website.WebControls Button names its inner button itself).
    static string ButtonName(Browser b, string text)
    {
        Match m = Regex.Match(b.Html, "<input type=\"submit\" name=\"([^\"]+)\" value=\"" + text + "\"");
        Assert.True(m.Success, "no button " + text + "\n" + b.Html);
        return m.Groups[1].Value;
    }

    // Posts the page back through the button showing buttonText, with the given fields.
    public static void Click(Browser b, string buttonText, NameValueCollection fields)
    {
        fields.Add(ButtonName(b, buttonText), buttonText);
        b.PostBack(fields);
    }

    public static void Has(Browser b, string text)
    {
        Assert.True(b.Html.Contains(text), "no " + text + " in " + b.Url + "\n" + b.Html);
    }

    // P9: a visitor registers an account (after checking the name is free).
    public static Browser Register(string name, string password, string question = "问题", string answer = "答案")
    {
        Browser b = new Browser();
        b.Get("register.aspx");
        Click(b, "测试有效性", new NameValueCollection { { "Register_UserName", name } });
        Has(b, "恭喜您，此用户名有效，可以注册。");
        b.Get("register.aspx");
        Click(b, "创建用户", new NameValueCollection { { "Register_UserName", name }, { "Register_Password", password },
            { "Register_PasswordAgain", password }, { "Register_Email", "" }, { "Register_Question", question },
            { "Register_Answer", answer }, { "Register_Name", "" }, { "Register_Company", "" }, { "Register_ProofCode", CaptchaReader.Read(b) } });
        Has(b, "恭喜您注册成功。");
        return b;
    }

    // P7: signs in through the public login page; returns the browser on the page it lands on.
    public static Browser SignIn(string name, string password, string query = "")
    {
        Browser b = new Browser();
        b.Get("login.aspx" + query);
        Click(b, "登录", new NameValueCollection { { "Login_UserName", name }, { "Login_Password", password }, { "Login_ProofCode", CaptchaReader.Read(b) } });
        return b;
    }

    // P9, P7, P12, P8: register, sign in, be greeted by name on the home page, sign out.
    [Fact]
    public void AVisitorRegistersSignsInIsGreetedAndSignsOut()
    {
        string name = NewsSite.Unique("pub");
        Register(name, "pw1");
        Browser b = SignIn(name, "pw1");
        Has(b, "登录成功。");
        b.Get("default.aspx");
        Has(b, ">" + name + "</span>");
        Assert.DoesNotContain("LoginViewPanel_Logout", b.Html);
        Click(b, "退出", new NameValueCollection());
        Has(b, "退出系统成功。");
        b.Get("default.aspx");
        Has(b, "<a href=\"login.aspx\">登录</a>");
        Assert.DoesNotContain("欢迎", b.Html);
    }

    // P7, P9: the refusals of the login and register forms, and a foreign return address.
    [Fact]
    public void LoginAndRegisterRefuseWrongInput()
    {
        Browser b = SignIn("admin", "wrong");
        Has(b, "用户名或密码错误，登录失败。");
        b.Get("login.aspx");
        Click(b, "登录", new NameValueCollection { { "Login_UserName", "admin" }, { "Login_Password", "admin" }, { "Login_ProofCode", "x" } });
        Has(b, "输入的验证码错误。");
        // A return address off the site is not followed.
        b = SignIn("admin", "admin", "?ReturnURL=" + Uri.EscapeDataString("http://example.com/"));
        Has(b, "登录成功。");
        Assert.Equal("127.0.0.1", b.Url.Host);

        b.Get("register.aspx");
        Click(b, "测试有效性", new NameValueCollection { { "Register_UserName", "admin" } });
        Has(b, "注册失败，原因是：指定的用户名已经被他人使用。");
        b.Get("register.aspx");
        Click(b, "创建用户", new NameValueCollection { { "Register_UserName", "admin" }, { "Register_Password", "a" },
            { "Register_PasswordAgain", "b" }, { "Register_Question", "q" }, { "Register_Answer", "a" }, { "Register_ProofCode", "x" } });
        Has(b, "“密码”和“确认密码”必须匹配。");
        b.Get("register.aspx");
        Click(b, "创建用户", new NameValueCollection { { "Register_UserName", "admin" }, { "Register_Password", "a" },
            { "Register_PasswordAgain", "a" }, { "Register_Question", "q" }, { "Register_Answer", "a" }, { "Register_ProofCode", CaptchaReader.Read(b) } });
        Has(b, "注册失败，原因是：指定的用户名已经被他人使用。");
    }

    // P11, P12: the change-password page sends visitors to sign in and back; a signed-in visitor changes it.
    [Fact]
    public void ASignedInVisitorChangesThePassword()
    {
        string name = NewsSite.Unique("pub");
        Register(name, "old");
        Browser b = new Browser();
        b.Get("changepassword.aspx");
        Assert.EndsWith("/login.aspx", b.Url.AbsolutePath);
        b = SignIn(name, "old", "?ReturnURL=changepassword.aspx");
        Assert.EndsWith("/changepassword.aspx", b.Url.AbsolutePath);
        Has(b, name);
        Click(b, "确定", new NameValueCollection { { "ChangePassword_CurrentPassword", "bad" }, { "ChangePassword_NewPassword", "new" }, { "ChangePassword_ConfirmNewPassword", "new" } });
        Has(b, "输入的密码错误。");
        Click(b, "确定", new NameValueCollection { { "ChangePassword_CurrentPassword", "old" }, { "ChangePassword_NewPassword", "new" }, { "ChangePassword_ConfirmNewPassword", "other" } });
        Has(b, "“确认新密码”与“新密码”项必须匹配。");
        Click(b, "确定", new NameValueCollection { { "ChangePassword_CurrentPassword", "old" }, { "ChangePassword_NewPassword", "new" }, { "ChangePassword_ConfirmNewPassword", "new" } });
        Has(b, "密码更改成功。");
        Has(SignIn(name, "old"), "用户名或密码错误，登录失败。");
        Has(SignIn(name, "new"), "登录成功。");
    }

    // A news category made by the administrator (newsclassadd.aspx), by default with reviews and
    // scores allowed; its id comes from the public menu of its parent.
    static Guid NewClass(Browser admin, string name, Guid parent, bool open = true, string url = "")
    {
        admin.Get(NewsSite.Dir + "newsclassadd.aspx?classid=" + parent);
        NewsSite.Submit(admin, "editName", name, "btnAccept", "确定", "hidClassID", parent.ToString(), "editURL", url,
            "cbAllowReview", open ? "on" : null, "cbAllowScore", open ? "on" : null);
        Has(admin, "创建新闻分类完成");
        Browser b = new Browser();
        b.Get(parent == Guid.Empty ? "default.aspx" : "list.aspx?classid=" + parent);
        Match m = Regex.Match(b.Html, "<a href='list\\.aspx\\?classid=([0-9a-f-]{36})'>" + name + "</a>");
        Assert.True(m.Success, "no category " + name + " in " + b.Html);
        return new Guid(m.Groups[1].Value);
    }

    // P16: the signed-in administrator contributes a news item on the category's list page.
    static void SendNews(Browser admin, Guid classId, string subject, string body)
    {
        admin.Get("list.aspx?classid=" + classId);
        Click(admin, "发布", new NameValueCollection { { "News_Subject", subject }, { "News_Author", "作者" + subject }, { "News_Body", body } });
        Has(admin, "发布新闻成功。");
    }

    static string NewsLink(Browser b, string subject)
    {
        Match m = Regex.Match(b.Html, "<a href='(show\\.aspx\\?id=[0-9a-f-]{36})'>" + subject + "</a>");
        Assert.True(m.Success, "no link to " + subject + " in " + b.Url + "\n" + b.Html);
        return m.Groups[1].Value;
    }

    // P16, P2, P3, P1, P6, P5, P22: news sent to a category shows on its list page, on its own page and
    // on the home page, under the category's menu entry.
    [Fact]
    public void ContributedNewsIsListedAndRead()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string name = NewsSite.Unique("类");
        Guid classId = NewClass(admin, name, Guid.Empty);
        string subject = NewsSite.Unique("新闻");
        SendNews(admin, classId, subject, "正文" + subject);

        string second = NewsSite.Unique("新闻");
        SendNews(admin, classId, second, "正文" + second);
        admin.Get("list.aspx?classid=" + classId);
        Click(admin, "发布", new NameValueCollection { { "News_Subject", "空" + subject }, { "News_Author", "作者" }, { "News_Body", "  \r\n " } });
        Has(admin, "必须填写“正文”。");

        Browser b = new Browser();
        b.Get("list.aspx?classid=" + classId);
        Has(b, "<span id=\"ClassName\">" + name + "</span>");
        Has(b, "作者" + subject);
        Has(b, "共 2 条记录");
        // P22: one news a page; the pager links to the next page of the same list.
        b.Get("list.aspx?classid=" + classId + "&PageSize=1");
        Has(b, "共 2 条记录 第 1/2 页");
        NewsLink(b, second);
        Assert.DoesNotContain(subject, b.Html);
        b.Get(System.Web.HttpUtility.HtmlDecode(Regex.Match(b.Html, "<a href=\"([^\"]*)\">下一页</a>").Groups[1].Value));
        Has(b, "第 2/2 页");
        b.Get(NewsLink(b, subject));
        Has(b, "<span id=\"Subject\">" + subject + "</span>");
        Has(b, "document.title = \"" + subject + " - " + name + " - ");
        Has(b, "正文" + subject);
        Has(b, "<a href='list.aspx?classid=" + classId + "'>" + name + "</a>");
        Has(b, "浏览：0");
        b.Get(b.Url.PathAndQuery);
        Has(b, "浏览：1");

        b.Get("default.aspx");
        NewsLink(b, subject);
        Has(b, "<a href='list.aspx?classid=" + classId + "'>" + name + "</a>");

        // A visitor may not publish in the category (its rights come from the database).
        b.Get("list.aspx?classid=" + classId);
        Click(b, "发布", new NameValueCollection { { "News_Subject", "访客" + subject }, { "News_Author", "游客" }, { "News_Body", "正文" } });
        Has(b, "权限不足：您不能在新闻分类“" + name + "”中发布新闻。");
    }

    // P14, P13, P15: a visitor reviews and scores an article; the review shows under it and on the
    // home page, and the score adds up. Categories without reviews or scores hide the forms.
    [Fact]
    public void AVisitorReviewsAndScoresAnArticle()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        Guid classId = NewClass(admin, NewsSite.Unique("类"), Guid.Empty);
        string subject = NewsSite.Unique("新闻");
        SendNews(admin, classId, subject, "正文");

        Browser b = new Browser();
        b.Get("list.aspx?classid=" + classId);
        string show = NewsLink(b, subject);
        b.Get(show);
        // Blanks and line breaks are no text.
        Click(b, "发布", new NameValueCollection { { "Review_Creator", "读者" }, { "Review_Body", "  \r\n " } });
        Has(b, "必须填写“正文”。");
        string review = NewsSite.Unique("评论");
        Click(b, "发布", new NameValueCollection { { "Review_Creator", "读者" }, { "Review_Body", review } });
        Has(b, "发布评论成功。");
        b.Get(show);
        Has(b, "昵称：读者");
        Has(b, review);
        Has(b, "IP：</TD>\r\n<TD noWrap>127.0.0.*");
        b.Get("default.aspx");
        Has(b, review);

        b.Get(show);
        Click(b, "给本文打分", new NameValueCollection { { "Evaluation_Items", "4" } });
        Has(b, "评分成功。");
        b.Get(show);
        Has(b, "评分：4");

        // A category that allows neither hides both forms.
        Guid closed = NewClass(admin, NewsSite.Unique("类"), Guid.Empty, false);
        SendNews(admin, closed, subject + "闭", "正文");
        b.Get("list.aspx?classid=" + closed);
        b.Get(NewsLink(b, subject + "闭"));
        Assert.DoesNotContain("给本文打分", b.Html);
        Assert.DoesNotContain("Review_Body", b.Html);
    }

    // P6, P3: the administrator gives a news item a picture and a related item (newsmodify.aspx);
    // the category's picture list shows it and its page links the related item; an item with an
    // address of its own redirects.
    [Fact]
    public void PictureNewsAndRelatedNewsShow()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        Guid classId = NewClass(admin, NewsSite.Unique("类"), Guid.Empty);
        string first = NewsSite.Unique("新闻"), second = NewsSite.Unique("图片");
        SendNews(admin, classId, first, "正文");
        SendNews(admin, classId, second, "正文");
        Browser b = new Browser();
        b.Get("list.aspx?classid=" + classId);
        string firstLink = NewsLink(b, first), secondLink = NewsLink(b, second);
        admin.Get(NewsSite.Dir + "news" + secondLink.Replace("show.aspx", "modify.aspx"));
        // The page's script adds the related item to ddlDependentNews, a value the server did not render.
        string firstId = firstLink.Substring("show.aspx?id=".Length);
        NewsSite.Submit(admin, "SubjectImage", "images/1.gif", "SubjectImageInstruction", "说明" + second,
            "ddlDependentNews", firstId, "hidDependentNews", firstId, "btnSave", "保存");
        Has(admin, "保存完成。");

        b.Get("list.aspx?classid=" + classId);
        Match pictures = Regex.Match(b.Html, "<div id=\"ImagePanel\">.*?</div>\\s*</div>", RegexOptions.Singleline);
        Assert.Contains("<a href=\"" + secondLink + "\" target=\"_blank\"><img src=\"images/1.gif\" alt=\"说明" + second + "\"", pictures.Value);
        Assert.DoesNotContain(first, pictures.Value);
        b.Get(secondLink);
        Has(b, "<li><a href='" + firstLink + "' target='_blank'>" + first + "</a>");

        // A news item with an address of its own sends its reader there.
        admin.Get(NewsSite.Dir + "news" + firstLink.Replace("show.aspx", "modify.aspx"));
        NewsSite.Submit(admin, "URL", "register.aspx", "btnSave", "保存");
        b.Get(firstLink);
        Assert.EndsWith("/register.aspx", b.Url.AbsolutePath);
    }

    // P4, P5: the search box's target lists matching news; sub-categories show in the menus and the
    // breadcrumb.
    [Fact]
    public void NewsIsFoundByKeywordAndCategoriesNest()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        string parentName = NewsSite.Unique("父"), childName = NewsSite.Unique("子"), otherName = NewsSite.Unique("兄");
        Guid parent = NewClass(admin, parentName, Guid.Empty);
        Guid child = NewClass(admin, childName, parent);
        NewClass(admin, otherName, parent);
        string subject = NewsSite.Unique("搜索");
        SendNews(admin, child, subject, "正文");

        Browser b = new Browser();
        b.Get("default.aspx");
        Has(b, "list.aspx?SearchKeyword={0}");
        b.Get("list.aspx?SearchKeyword=" + Uri.EscapeDataString(subject));
        NewsLink(b, subject);
        Has(b, "共 1 条记录");
        b.Get("list.aspx?SearchKeyword=" + Uri.EscapeDataString(subject) + "x");
        Has(b, "没有新闻。");

        b.Get("list.aspx?classid=" + parent);
        Has(b, "<a href='list.aspx?classid=" + child + "'>" + childName + "</a> | ");
        Has(b, otherName);
        b.Get("list.aspx?classid=" + child);
        Has(b, " > <a href='list.aspx?classid=" + parent + "'>" + parentName + "</a> > <a href='list.aspx?classid=" + child + "'>" + childName + "</a>");
        Match siblings = Regex.Match(b.Html, "同级分类</h3>(.*?)<h3>", RegexOptions.Singleline);
        Assert.Contains(otherName, siblings.Value);
    }

    // P2, P3: the list and article pages refuse a bad or unknown id; a category with an address of
    // its own sends the visitor there.
    [Fact]
    public void TheListAndArticlePagesRefuseBadIds()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        Guid linked = NewClass(admin, NewsSite.Unique("链接"), Guid.Empty, true, "register.aspx");
        Browser b = new Browser();
        b.Get("list.aspx?classid=" + linked);
        Assert.EndsWith("/register.aspx", b.Url.AbsolutePath);
        b.Get("list.aspx?classid=x");
        Has(b, "参数“classid”格式错误。");
        b.Get("list.aspx?classid=" + Guid.NewGuid());
        Has(b, "指定的新闻分类已经不存在。");
        b.Get("show.aspx");
        Has(b, "缺少参数“id”。");
        b.Get("show.aspx?id=x");
        Has(b, "参数“id”格式错误。");
        b.Get("show.aspx?id=" + Guid.NewGuid());
        Has(b, "指定的新闻已经不存在。");
    }

    // P17: a designed form with an attachment is stored as a news item: the inputs become their
    // values and the attachment a download link.
    [Fact]
    public void AFormWithAnAttachmentIsStoredAsNews()
    {
        Browser admin = ManagementSignInTests.SignIn("admin", "admin");
        Guid classId = NewClass(admin, NewsSite.Unique("类"), Guid.Empty);
        string subject = NewsSite.Unique("表单");
        admin.Get("list.aspx?classid=" + classId);
        admin.Get(Regex.Match(admin.Html, "href=\"(sendnews\\.aspx\\?classid=[^\"]*)\"").Groups[1].Value);
        Has(admin, "enctype=\"multipart/form-data\"");
        admin.PostFile(new NameValueCollection { { "News_Subject", subject }, { "News_Author", "填表人" }, { "News_Phone", "010-12345678" },
            { "News_Body", "表单正文" }, { ButtonName(admin, "发布"), "发布" } }, "file", "附件.txt", System.Text.Encoding.UTF8.GetBytes("附件内容"));
        Has(admin, "发布新闻成功。");

        Browser b = new Browser();
        b.Get("list.aspx?classid=" + classId);
        b.Get(NewsLink(b, subject));
        Has(b, "010-12345678</span>");
        Has(b, "表单正文</span>");
        Assert.DoesNotContain("<input", Regex.Match(b.Html, "<span id=\"Body\">.*?<h3>", RegexOptions.Singleline).Value);
        Match file = Regex.Match(b.Html, "<a href='([^']*fileimport\\.aspx\\?id=[0-9a-f-]{36})'>点击下载此文件</a>");
        Assert.True(file.Success, b.Html);
        b.Get(file.Groups[1].Value);
        Assert.Equal("附件内容", System.Text.Encoding.UTF8.GetString(b.Bytes));
    }

    // P1, P21, P18, P19: every visit to the home page counts on the preset counter, shown as text
    // and as six digit pictures; the page offers favourites and home-page links and starts picking.
    [Fact]
    public void TheHomePageCountsVisits()
    {
        Browser b = new Browser();
        b.Get("default.aspx");
        int first = int.Parse(Regex.Match(b.Html, "访问量：(\\d+) ").Groups[1].Value);
        string digits = "";
        foreach (Match m in Regex.Matches(b.Html, "<img src='images/(\\d)\\.gif' alt='\\1' border='0' />"))
            digits += m.Groups[1].Value;
        Assert.Equal(first.ToString("D6"), digits);
        new Browser().Get("default.aspx");
        b.Get("default.aspx");
        Assert.True(int.Parse(Regex.Match(b.Html, "访问量：(\\d+) ").Groups[1].Value) >= first + 2, b.Html);
        Has(b, "window.external.addFavorite(document.location,document.title)");
        Has(b, "this.setHomePage(");
        Has(b, "<iframe src='" + Browser.Root + "WebsiteManagementPlatform/pick.aspx'");
    }
}

// P10: password recovery switches a site setting, so it runs apart from the other tests of settings.
[Collection("SystemConfig")]
public class PublicPasswordRecoveryTests
{
    // A visitor without e-mail answers the secret question and is shown a new password.
    [Fact]
    public void AVisitorRecoversThePasswordWithTheSecretAnswer()
    {
        string name = NewsSite.Unique("rec");
        PublicSiteTests.Register(name, "pw1", "我的问题", "我的答案");
        string old = UserTests.Setting("AllowGetPassword", "True");
        try
        {
            Browser b = new Browser();
            b.Get("passwordrecovery.aspx");
            PublicSiteTests.Click(b, "下一步", new NameValueCollection { { "PasswordRecovery_UserName", name + "x" } });
            PublicSiteTests.Has(b, "指定的用户名错误。");
            PublicSiteTests.Click(b, "下一步", new NameValueCollection { { "PasswordRecovery_UserName", name } });
            PublicSiteTests.Has(b, "我的问题");
            PublicSiteTests.Click(b, "取回密码", new NameValueCollection { { "PasswordRecovery_Answer", "错的答案" } });
            PublicSiteTests.Has(b, "机密问题答案错误。");
            PublicSiteTests.Click(b, "取回密码", new NameValueCollection { { "PasswordRecovery_Answer", "我的答案" } });
            string password = Regex.Match(b.Html, "您的新密码是“([a-z0-9]{8})”").Groups[1].Value;
            Assert.True(password != "", b.Html);
            PublicSiteTests.Has(PublicSiteTests.SignIn(name, password), "登录成功。");

            UserTests.Setting("AllowGetPassword", "False");
            b.Get("passwordrecovery.aspx");
            PublicSiteTests.Has(b, "禁止取回密码。");
        }
        finally
        {
            UserTests.Setting("AllowGetPassword", old);
        }
    }
}
