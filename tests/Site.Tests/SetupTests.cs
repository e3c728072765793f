using System.Collections.Specialized;
using Xunit;

// S1: the setup wizard (WebSetup.aspx). The release ships its package WebSetup.ZIP beside the page;
// this site has none, so installing stops there, before anything is unpacked or Web.config written.
public class SetupTests
{
    // Accepts the licence and fills in the database; returns on the install-folder step.
    static Browser ToInstallStep()
    {
        Browser b = new Browser();
        b.Get("WebSetup.aspx");
        Assert.Contains("name=\"Setup1_Next\" value=\"下一步\" disabled=\"disabled\"", b.Html);
        b.PostBack(new NameValueCollection { { "__EVENTTARGET", "agree" }, { "agree", "on" } });
        Assert.DoesNotContain("name=\"Setup1_Next\" value=\"下一步\" disabled", b.Html);
        b.PostBack(new NameValueCollection { { "agree", "on" }, { "Setup1_Next", "下一步" } });
        b.PostBack(new NameValueCollection { { "editDataSource", "127.0.0.1,1433" }, { "editInitialCatalog", "" }, { "editUserID", "" }, { "editPassword", "" }, { "Setup2_Next", "下一步" } });
        Assert.Contains("必须填写“数据库”。", b.Html);
        Assert.Contains("必须填写“密码”。", b.Html);
        b.PostBack(new NameValueCollection { { "editDataSource", "127.0.0.1,1433" }, { "editInitialCatalog", "alrolix" }, { "editUserID", "alrolix" }, { "editPassword", "alrolix" }, { "Setup2_Next", "下一步" } });
        Assert.Contains("第3步：安装目录", b.Html);
        return b;
    }

    [Fact]
    public void TheWizardStopsAtAFolderOutsideTheSiteOrAMissingPackage()
    {
        Browser b = ToInstallStep();
        b.PostBack(new NameValueCollection { { "editInstallPath", "../outside" }, { "cbAutoDeleteSetupFiles", "on" }, { "Setup3_Setup", "安装" } });
        Assert.Contains("安装目录必须位于网站目录之内。", b.Html);

        b = ToInstallStep();
        b.PostBack(new NameValueCollection { { "Setup3_Pre", "上一步" } });
        Assert.Contains("value=\"alrolix\" name=\"editInitialCatalog\"", b.Html);
        b.PostBack(new NameValueCollection { { "editDataSource", "127.0.0.1,1433" }, { "editInitialCatalog", "alrolix" }, { "editUserID", "alrolix" }, { "editPassword", "alrolix" }, { "Setup2_Next", "下一步" } });
        b.PostBack(new NameValueCollection { { "editInstallPath", "WebsiteManagementPlatform" }, { "cbAutoDeleteSetupFiles", "on" }, { "Setup3_Setup", "安装" } });
        Assert.Contains("安装包文件丢失。", b.Html);
    }
}
