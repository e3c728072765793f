/*
 * Checks three rules of the management platform's pages: the alphabet of generated passwords,
 * which return URLs count as local, and the round trip of a backup file's version header.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Alrolix.Website.WebsiteManagementPlatform;
using Alrolix.Website.WebsiteManagementPlatform.Tools;
using Xunit;

public class PageRulesTests
{
    [Fact]
    public void ANewPasswordHasTheAskedLengthAndNoLookAlikeCharacters()
    {
        string password = forgetpassword.GeneratePassword(12);
        Assert.Equal(12, password.Length);
        foreach (char c in password)
            Assert.Contains(c, "abcdefghijkmnpqrstuvwxyz23456789");
    }

    [Fact]
    public void OnlyALocalReturnUrlIsFollowed()
    {
        // IsLocalUrl is private and static, so the test reaches it through reflection.
        MethodInfo isLocal = typeof(newsmodify).GetMethod("IsLocalUrl", BindingFlags.NonPublic | BindingFlags.Static);
        Func<string, bool> check = url => (bool)isLocal.Invoke(null, new object[] { url });
        Assert.True(check("newsmanage.aspx?page=2"));
        Assert.False(check("http://example.org/"));
        Assert.False(check("//example.org/"));
        // Protocol-relative URLs are refused, and so is one with leading whitespace and a
        // backslash.
        Assert.False(check("\t/\\example.org"));
    }

    [Fact]
    public void TheBackupHeaderIsReadBackAndAFileWithoutOneGivesNull()
    {
        ImportOrExportData data = new ImportOrExportData();
        StringWriter text = new StringWriter();
        XmlTextWriter xtw = new XmlTextWriter(text);
        xtw.WriteStartElement("TWMP");
        // The header is written inside a TWMP root so that /TWMP/Version finds it.
        data.WriteVersion(xtw, new Version(1, 3, 0, 0), "备份");
        xtw.WriteEndElement();
        xtw.Flush();
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text.ToString());

        VersionInfo info = data.ReadVersion(doc.SelectNodes("/TWMP/Version"));
        Assert.Equal(new Version(1, 3, 0, 0), info.Version);
        Assert.Equal("备份", info.Description);
        // Generator reads back as TWMP, though only the version and description were passed.
        Assert.Equal("TWMP", info.Generator);
        // A path that matches no node gives null.
        Assert.Null(data.ReadVersion(doc.SelectNodes("/TWMP/Nothing")));
    }
}
