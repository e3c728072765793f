using System.Collections;
using Alrolix.Website.SystemConfig;
using Xunit;

public class SystemConfigInfoCollectionsTests
{
    [Fact]
    public void SettingsAreReadFromTheirTextAndMissingOnesTakeDefaults()
    {
        Hashtable values = new Hashtable();
        values["SiteName"] = "站点";
        values["AllowRegister"] = "True";
        values["AllowGetPassword"] = "False";
        values["NewsReserveSpan"] = "30";
        SystemConfigInfoCollections info = new SystemConfigInfoCollections(values);

        Assert.Equal("站点", info.SiteName);
        Assert.True(info.AllowRegister);
        Assert.False(info.AllowGetPassword);
        Assert.Equal(30, info.NewsReserveSpan);
        Assert.Equal("", info.LoginDefaultURL);
    }

    [Fact]
    public void UnreadableSettingsAreOffOrZero()
    {
        Hashtable values = new Hashtable();
        values["AllowRegister"] = "yes";
        values["NewsReserveSpan"] = "";
        SystemConfigInfoCollections info = new SystemConfigInfoCollections(values);

        Assert.False(info.AllowRegister);
        Assert.Equal(0, info.NewsReserveSpan);
    }
}
