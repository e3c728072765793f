using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

// Data backup to a server file, restore from it, and the server file dialogs.
public class DataToolsTests
{
    const string Tools = "WebsiteManagementPlatform/Tools/";

    /// <summary>The web root of the running site (the tests run beside it: tests/Site.Tests/bin → site).</summary>
    public static string SiteRoot()
    {
        return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../site"));
    }

    /// <summary>The site's own database connection string (site/Web.config).</summary>
    public static string ConnectionString()
    {
        XmlDocument config = new XmlDocument();
        config.Load(Path.Combine(SiteRoot(), "Web.config"));
        return config.SelectSingleNode("//appSettings/add[@key='SQLDataBaseConnectionString']/@value").Value;
    }

    /// <summary>Runs one statement on the site's database with the given @name/value pairs bound;
    /// returns the rows it touched.</summary>
    public static int Execute(string sql, params string[] parameters)
    {
        using (SqlConnection c = new SqlConnection(ConnectionString()))
        {
            c.Open();
            SqlCommand cmd = new SqlCommand(sql, c);
            for (int i = 0; i + 1 < parameters.Length; i += 2)
                cmd.Parameters.AddWithValue(parameters[i], parameters[i + 1]);
            return cmd.ExecuteNonQuery();
        }
    }

    static void Export(Browser b, string file, string description, params string[] parts)
    {
        b.Get(Tools + "ExportData.aspx");
        NameValueCollection fields = new NameValueCollection { { "editDescription", description }, { "editSaveFile", file }, { "btnOutput", "导出" } };
        foreach (string part in parts)
            fields.Add(part, "on");
        // The form's checkboxes start checked; a browser posts only the ones still ticked.
        b.PostBack(fields);
    }

    /// <summary>Steps through the import wizard up to its third page.</summary>
    static void OpenForImport(Browser b, string file)
    {
        b.Get(Tools + "ImportData.aspx");
        b.PostBack(new NameValueCollection { { "editSaveFile", file }, { "step1_btnNext", "下一步" } });
    }

    // The chosen parts are written to a new file inside the site; an existing file is not overwritten.
    [Fact]
    public void TheAdministratorExportsTheChosenDataToANewServerFile()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        string file = "dt-" + Guid.NewGuid().ToString("N") + ".xml";
        try
        {
            Export(b, "/" + file, "导出测试", "cbSystemConfig", "cbLog");
            Assert.Contains("alert('导出数据成功。');document.location='../rbottom.aspx';", b.Html);
            XmlDocument backup = new XmlDocument();
            backup.Load(Path.Combine(SiteRoot(), file));
            Assert.Equal("1.3.0.0", backup.SelectSingleNode("/Root/Version/Version").InnerText);
            Assert.Equal("导出测试", backup.SelectSingleNode("/Root/Version/Description").InnerText);
            Assert.NotNull(backup.SelectSingleNode("/Root/SystemConfig/TWMP_SystemConfig[@Name='SiteName']"));
            Assert.NotNull(backup.SelectSingleNode("/Root/LogConfig/TWMP_LogConfig"));
            Assert.NotNull(backup.SelectSingleNode("/Root/LogSaveConfig/TWMP_LogSaveConfig[@Name='Counter_Create']"));
            Assert.Null(backup.SelectSingleNode("/Root/User"));
            Assert.Null(backup.SelectSingleNode("/Root/News"));

            Export(b, file, "再次导出", "cbNewsKey");
            Assert.Contains("禁止覆盖现有的文件", b.Html);
            Export(b, "../" + file, "根目录之外", "cbNewsKey");
            Assert.Contains("指定的文件名无效", b.Html);
            Assert.False(File.Exists(Path.Combine(SiteRoot(), "..", file)));
        }
        finally
        {
            File.Delete(Path.Combine(SiteRoot(), file));
        }
    }

    // The wizard shows the backup's date and description, then restores the chosen part from it.
    [Fact]
    public void TheAdministratorRestoresAPartFromABackupFile()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        Browser other = ManagementSignInTests.SignIn("admin", "admin");
        string[] files = { "dt-" + Guid.NewGuid().ToString("N") + ".xml", "dt-" + Guid.NewGuid().ToString("N") + ".xml", "dt-" + Guid.NewGuid().ToString("N") + ".xml" };
        string key = "关键字" + Guid.NewGuid().ToString("N");
        try
        {
            Export(b, files[0], "恢复测试\n<第二行>", "cbNewsKey");
            OpenForImport(b, files[0]);
            Assert.Contains("恢复测试<br", b.Html);
            Assert.Contains("&lt;第二行&gt;", b.Html);
            Assert.Matches(DateTime.Now.Year + @"[/-]", b.Html);
            b.PostBack(new NameValueCollection { { "step2_btnNext", "下一步" } });

            // Just before the restore, the file gets the current keywords plus one more (the
            // restore empties the table and refills it from the file; other tests' keywords stay).
            Export(other, files[1], "", "cbNewsKey");
            XmlDocument backup = new XmlDocument();
            backup.Load(Path.Combine(SiteRoot(), files[1]));
            XmlElement row = backup.CreateElement("TWMP_NewsKey");
            row.SetAttribute("ID", Guid.NewGuid().ToString());
            row.SetAttribute("KeyName", key);
            row.SetAttribute("KeyUrl", "http://example.com/");
            row.SetAttribute("Declaration", "");
            backup.SelectSingleNode("/Root/NewsKey").AppendChild(row);
            backup.Save(Path.Combine(SiteRoot(), files[0]));
            b.PostBack(new NameValueCollection { { "cbNewsKey", "on" }, { "btnInput", "导入" } });
            Assert.Contains("alert('导入数据成功。');document.location='../rbottom.aspx';", b.Html);

            Export(other, files[2], "", "cbNewsKey");
            XmlDocument restored = new XmlDocument();
            restored.Load(Path.Combine(SiteRoot(), files[2]));
            Assert.NotNull(restored.SelectSingleNode("/Root/NewsKey/TWMP_NewsKey[@KeyName='" + key + "']"));
        }
        finally
        {
            foreach (string file in files)
                File.Delete(Path.Combine(SiteRoot(), file));
        }
    }

    // Refusals: a missing file, a file that is no backup, and a backup of a newer version.
    [Fact]
    public void TheImportRefusesMissingForeignAndNewerFiles()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        OpenForImport(b, "dt-" + Guid.NewGuid().ToString("N") + ".xml");
        Assert.Contains("alert('没有找到指定的文件。')", b.Html);
        OpenForImport(b, "WebsiteManagementPlatform/login.aspx");
        Assert.Contains("文档不是 TWMP 的数据备份文件或文件数据已经损坏", b.Html);

        string file = "dt-" + Guid.NewGuid().ToString("N") + ".xml";
        try
        {
            File.WriteAllText(Path.Combine(SiteRoot(), file), "<Root><Version><Version>1.4.0.0</Version></Version><NewsKey /></Root>");
            OpenForImport(b, file);
            Assert.Contains("无法将高版本数据导入到低版本系统中", b.Html);
            Assert.DoesNotContain("第二步", b.Html);
        }
        finally
        {
            File.Delete(Path.Combine(SiteRoot(), file));
        }
    }

    // The dialogs list the folders and files of a site folder, and never leave the site.
    [Fact]
    public void TheFileDialogsBrowseTheSiteFolders()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Tools + "OpenFile2.aspx?path=/WebsiteManagementPlatform");
        Assert.Contains("return gotodir(&#39;Tools&#39;);", b.Html);
        Assert.Contains("return returnfile(&#39;login.aspx&#39;);", b.Html);
        Assert.Matches("name=\"CurrentPath\"[^>]*value=\"[/\\\\]WebsiteManagementPlatform\"", b.Html);
        Assert.DoesNotMatch("name=\"btnUp\"[^>]*disabled", b.Html);

        b.Get(Tools + "SaveFile2.aspx?path=/WebsiteManagementPlatform/Tools");
        Assert.Contains("return selectfile(&#39;ExportData.aspx&#39;);", b.Html);
        Assert.Contains("name=\"editFileName\"", b.Html);

        b.Get(Tools + "BrowseDirectory2.aspx?path=/WebsiteManagementPlatform/../..");
        Assert.Matches("name=\"CurrentPath\"[^>]*value=\"[/\\\\]\"", b.Html);
        Assert.Matches("name=\"btnUp\"[^>]*disabled", b.Html);
        Assert.Contains("return returndir(&#39;WebsiteManagementPlatform&#39;);", b.Html);
        Assert.DoesNotContain("Site.Tests", b.Html);
    }

    // The tools are for signed-in administrators only.
    [Fact]
    public void TheToolsRefuseVisitorsAndUsersWhoAreNotAdministrators()
    {
        string name = NewsSite.Unique("dt");
        UserTests.CreateUser(ManagementSignInTests.SignIn("admin", "admin"), name, "pw" + name);
        Browser user = ManagementSignInTests.SignIn(name, "pw" + name);
        Browser visitor = new Browser();
        foreach (string page in new[] { "ExportData.aspx", "ImportData.aspx", "OpenFile2.aspx", "SaveFile2.aspx", "BrowseDirectory2.aspx" })
        {
            visitor.Get(Tools + page);
            Assert.Contains("您未登陆或登陆已经超时", visitor.Html);
            user.Get(Tools + page);
            Assert.Contains("您不是“系统管理员组”用户", user.Html);
        }
    }
}
