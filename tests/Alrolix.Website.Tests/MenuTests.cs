/*
 * Exercises the XML menu store and the Menu2 control that renders it. Each test builds a menu
 * through Menu, saves it to a temp file, then reads it back through a new Menu or through Menu2.
 * What is asserted is therefore what survived the save, and Dispose deletes the file after each
 * test.
 */
using System;
using System.IO;
using System.Web.UI;
using Alrolix;
using Alrolix.WebControls.Menu2;
using Xunit;

public class MenuTests : IDisposable
{
    /// <summary>
    /// Gives each instance its own file name, and xunit makes a new instance for every test, so no
    /// two tests share a menu file.
    /// </summary>
    readonly string file = Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid().ToString("N") + ".xml");

    public void Dispose() { File.Delete(file); }

    [Fact]
    public void TheMenuShowsOnlyTheItemsThePowersReach()
    {
        Menu menu = new Menu(file);
        menu.AddMenuGroup("g", "管理", true);
        menu.AddMenuItem("g", "open", "公开", "a.aspx", "rbottom");
        menu.AddMenuItem("g", "admins", "管理员", "b.aspx", "rbottom", new string[] { "D78962FB-0000-0000-0000-000000000001" });
        menu.AddMenuItem("g", "other", "其他", "c.aspx", "rbottom", new string[] { "someone-else" });
        menu.Save();

        Menu2 control = new Menu2();
        control.ID = "Menu21";
        control.MenuFile = file;
        // This power differs from b.aspx's only in letter case, yet b.aspx is expected to show, so
        // the match ignores case; c.aspx needs a power not given here.
        control.Powers = new string[] { "user", "d78962fb-0000-0000-0000-000000000001" };
        StringWriter html = new StringWriter();
        control.RenderControl(new HtmlTextWriter(html));

        Assert.Contains("a.aspx", html.ToString());
        Assert.Contains("b.aspx", html.ToString());
        Assert.DoesNotContain("c.aspx", html.ToString());
    }

    [Fact]
    public void ASavedFavoriteCanBeFoundAndRemovedButNotAddedTwice()
    {
        Menu menu = new Menu(file);
        menu.AddMenuGroup("Favorites", "收藏夹", true);
        menu.AddMenuItem("Favorites", "n1", "新闻", "newsmanage.aspx?id=1", "rbottom");
        menu.Save();

        // Reopening from the file checks what Save wrote, not the in-memory menu.
        menu = new Menu(file);
        Assert.Equal("新闻", menu.GetMenuItem("n1").Text);
        Assert.Throws<RepeatException>(() => menu.AddMenuItem("Favorites", "n1", "新闻", "x", "rbottom"));
        Assert.Throws<NotFoundException>(() => menu.AddMenuItem("none", "n2", "x", "x", "rbottom"));
        menu.RemoveMenuItem("n1");
        menu.Save();
        // A removed ID makes GetMenuItem return null rather than throw.
        Assert.Null(new Menu(file).GetMenuItem("n1"));
        Assert.Equal("收藏夹", new Menu(file).GetMenuGroup()[0].Text);
    }
}
