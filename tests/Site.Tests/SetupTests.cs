/*
 * Runs the setup wizard end to end over HTTP. A helper walks a fresh browser through the licence
 * and database steps to the install-folder step. One test checks that a folder outside the site is
 * refused and that going back keeps the database name. The other creates an empty database through
 * the postgres account, installs into it and checks the files, tables, users, groups and
 * Web.config it leaves. Whatever the outcome, that test restores Web.config, removes the folder
 * and drops the database.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Xunit;

// The setup wizard (WebSetup.aspx) with the package the build puts beside it (site/WebSetup.ZIP).
public class SetupTests
{
    // Accepts the licence and fills in the database; returns on the install-folder step.
    static Browser ToInstallStep(string database)
    {
        Browser b = new Browser();
        b.Get("WebSetup.aspx");
        // Next stays disabled until the licence box is ticked; posting agree as __EVENTTARGET
        // makes the page post back as the box's own event, which enables the button.
        Assert.Contains("name=\"Setup1_Next\" value=\"下一步\" disabled=\"disabled\"", b.Html);
        b.PostBack(new NameValueCollection { { "__EVENTTARGET", "agree" }, { "agree", "on" } });
        Assert.DoesNotContain("name=\"Setup1_Next\" value=\"下一步\" disabled", b.Html);
        b.PostBack(new NameValueCollection { { "agree", "on" }, { "Setup1_Next", "下一步" } });
        // Database, user and password are posted empty first, so the required-field messages for
        // database and password are seen before the good values go in.
        b.PostBack(new NameValueCollection { { "editDataSource", "127.0.0.1,1433" }, { "editInitialCatalog", "" }, { "editUserID", "" }, { "editPassword", "" }, { "Setup2_Next", "下一步" } });
        Assert.Contains("必须填写“数据库”。", b.Html);
        Assert.Contains("必须填写“密码”。", b.Html);
        b.PostBack(new NameValueCollection { { "editDataSource", "127.0.0.1,1433" }, { "editInitialCatalog", database }, { "editUserID", "alrolix" }, { "editPassword", "alrolix" }, { "Setup2_Next", "下一步" } });
        Assert.Contains("第3步：安装目录", b.Html);
        return b;
    }

    // Runs a command as PostgreSQL's administrator, as a SQL Server administrator makes a database.
    static int Postgres(string command)
    {
        // The command is wrapped in double quotes handed to su, so it must hold none itself;
        // waiting for exit makes the exit code readable, and callers treat 0 as success.
        using (Process p = Process.Start(new ProcessStartInfo("su", "postgres -c \"" + command + "\"") { UseShellExecute = false }))
        {
            p.WaitForExit();
            return p.ExitCode;
        }
    }

    [Fact]
    public void TheWizardStopsAtAFolderOutsideTheSite()
    {
        Browser b = ToInstallStep("alrolix");
        b.PostBack(new NameValueCollection { { "editInstallPath", "../outside" }, { "cbAutoDeleteSetupFiles", "on" }, { "Setup3_Setup", "安装" } });
        Assert.Contains("安装目录必须位于网站目录之内。", b.Html);

        b = ToInstallStep("alrolix");
        // Going back from step 3 must show step 2 with the database name still filled in.
        b.PostBack(new NameValueCollection { { "Setup3_Pre", "上一步" } });
        Assert.Contains("value=\"alrolix\" name=\"editInitialCatalog\"", b.Html);
    }

    [Fact]
    public void TheWizardInstallsIntoANewEmptyDatabase()
    {
        string name = NewsSite.Unique("setup"), webConfig = Path.Combine(DataToolsTests.SiteRoot(), "Web.config");
        string folder = Path.Combine(DataToolsTests.SiteRoot(), name), original = File.ReadAllText(webConfig);
        Assert.Equal(0, Postgres("createdb -O alrolix " + name));
        try
        {
            // The setup files stay (the box is left unticked), so the wizard can run again.
            Browser b = ToInstallStep(name);
            b.PostBack(new NameValueCollection { { "editInstallPath", name }, { "Setup3_Setup", "安装" } });
            Assert.Contains("系统安装完成。", b.Html);
            Assert.True(File.Exists(Path.Combine(folder, "login.aspx")));
            Assert.True(File.Exists(Path.Combine(folder, "MainMenu.xml")));

            using (SqlConnection c = new SqlConnection("Data Source=127.0.0.1,1433;Initial Catalog=" + name + ";User ID=alrolix;Password=alrolix;Pooling=false"))
            {
                c.Open();
                // Nineteen tables in the public schema and the three named accounts are what a
                // complete install is expected to leave here.
                Assert.Equal(19L, Convert.ToInt64(new SqlCommand("select count(*) from information_schema.tables where table_schema = 'public'", c).ExecuteScalar()));
                Assert.Equal(3L, Convert.ToInt64(new SqlCommand("select count(*) from twmp_user where username in ('Guest', '_System', 'admin')", c).ExecuteScalar()));
                Assert.True(Convert.ToInt64(new SqlCommand("select count(*) from twmp_group", c).ExecuteScalar()) > 0);
            }

            XmlDocument config = new XmlDocument();
            config.Load(webConfig);
            Assert.Equal(name, config.SelectSingleNode("//appSettings/add[@key='InstallPath']/@value").Value);
            Assert.Contains("Initial Catalog=" + name, config.SelectSingleNode("//appSettings/add[@key='SQLDataBaseConnectionString']/@value").Value);
        }
        finally
        {
            // Web.config is put back first, since the install wrote the new catalog and
            // InstallPath into it, as checked above.
            File.WriteAllText(webConfig, original);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Postgres("dropdb --force --if-exists " + name);
        }
    }
}
