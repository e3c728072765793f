using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

// The uploaded-file store, its upload and download pages, the folder picker and the image editor.
public class FileTests
{
    const string Wmp = "WebsiteManagementPlatform/";
    const string Root = "00000000-0000-0000-0000-000000000000";

    // The gallery pages post back with the current folder and selection in hidden fields, as their script sets them.
    static void Act(Browser b, string folder, string selected, bool isDirectory, string button, string name = "")
    {
        NewsSite.Submit(b, "CurrentFolder", folder, "CurrentSelectedFile", selected, "selectedIsDirectory", isDirectory ? "true" : "false",
            "CreatFolder", name, button, "x");
    }

    // A small PNG picture of the given size.
    static byte[] Picture(int width, int height)
    {
        using (Bitmap bitmap = new Bitmap(width, height))
        using (MemoryStream ms = new MemoryStream())
        {
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(Color.SteelBlue);
            bitmap.Save(ms, ImageFormat.Png);
            return ms.ToArray();
        }
    }

    // Makes a folder in the editor's gallery, opens it and uploads a picture there; returns the picture's id.
    static string UploadPicture(Browser b, string folder, string fileName, byte[] picture)
    {
        b.Get(Wmp + "ftb_imagegallery1.aspx");
        Act(b, Root, "", false, "btnCreatDirectory", folder);
        string folderID = FolderID(b, folder);
        b.PostFile(new NameValueCollection { { "CurrentFolder", folderID }, { "UploadImage", "上传" } }, "m_file", fileName, picture);
        Assert.Contains("上传文件完成。" + fileName, b.Html);
        return FileID(b, fileName);
    }

    static string FileID(Browser b, string name)
    {
        return Regex.Match(HttpUtility.HtmlDecode(b.Html), @"divFClick\(this,'([0-9a-f-]{36})','" + name + "'").Groups[1].Value;
    }

    static string FolderID(Browser b, string name)
    {
        return Regex.Match(HttpUtility.HtmlDecode(b.Html), @"divDClick\(this,'([0-9a-f-]{36})', '" + name + "'").Groups[1].Value;
    }

    // A folder is created, renamed and deleted by its owner alone; empty and invalid names are refused.
    [Fact]
    public void AFolderIsCreatedRenamedAndDeleted()
    {
        string name = "夹" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "filemanage.aspx");
        Assert.Contains("value=\"＼\"", b.Html);
        Act(b, Root, "", false, "btnCreatDirectory", name);
        string id = FolderID(b, name);
        Assert.NotEqual("", id);
        Assert.Contains("/aspnet_client/filebrowser/folder.gif", b.Html);

        Act(b, Root, id, true, "btnRename", name + "新");
        Assert.NotEqual("", FolderID(b, name + "新"));
        Act(b, Root, id, true, "btnRename", "a/b");
        Assert.Contains("项目重命名失败：包含一个或多个无效字符。", b.Html);
        Act(b, Root, "", false, "btnCreatDirectory", " ");
        Assert.Contains("创建文件夹失败：名称不允许为空。", b.Html);

        // Another user's delete of the folder leaves it in place.
        string other = NewsSite.Unique("fm");
        UserTests.CreateUser(b, other, "pw" + other);
        Browser o = ManagementSignInTests.SignIn(other, "pw" + other);
        o.Get(Wmp + "filemanage.aspx");
        Act(o, Root, id, true, "DeleteImage");
        b.Get(Wmp + "filemanage.aspx");
        Assert.NotEqual("", FolderID(b, name + "新"));

        Act(b, Root, "", false, "DeleteImage");
        Assert.Contains("没有选中文件。", b.Html);
        Act(b, Root, id, true, "DeleteImage");
        Assert.DoesNotContain("删除文件夹失败。", b.Html);
        Assert.DoesNotContain("没有选中文件。", b.Html);
        Assert.Equal("", FolderID(b, name + "新"));
    }

    // The date folders are made (or reused) and opened; "up" goes back to the month.
    [Fact]
    public void DateFoldersAreCreatedAndOpened()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "filemanage.aspx");
        Act(b, Root, "", false, "btnCreatDirectoryWithDate");
        DateTime now = DateTime.Now;
        Assert.Contains("value=\"＼" + now.ToString("yyyy") + "＼" + now.ToString("MM") + "＼" + now.ToString("dd") + "\"", b.Html);
        NewsSite.Submit(b, "imgbtnUp.x", "1", "imgbtnUp.y", "1");
        Assert.Contains("value=\"＼" + now.ToString("yyyy") + "＼" + now.ToString("MM") + "\"", b.Html);
        Assert.Contains("'" + now.ToString("dd") + "'", HttpUtility.HtmlDecode(b.Html));
    }

    // A picture is uploaded into a folder of the editor's gallery; a second one of the same name is
    // refused unless renaming is allowed; a forbidden type is refused.
    [Fact]
    public void TheEditorGalleryUploadsPictures()
    {
        string folder = "图" + Guid.NewGuid().ToString("N").Substring(0, 8);
        byte[] picture = Picture(20, 10);
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        string id = UploadPicture(b, folder, "a.png", picture);
        Assert.NotEqual("", id);
        string folderID = Regex.Match(b.Html, "name=\"CurrentFolder\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;

        b.PostFile(new NameValueCollection { { "CurrentFolder", folderID }, { "UploadImage", "上传" } }, "m_file", "a.png", picture);
        Assert.Contains("上传失败！原因是已经存在同名文件。", b.Html);
        b.PostFile(new NameValueCollection { { "CurrentFolder", folderID }, { "cbAllowChangeName", "on" }, { "UploadImage", "上传" } }, "m_file", "a.png", picture);
        Assert.Matches("上传文件完成。a\\d+\\.png", b.Html);
        b.PostFile(new NameValueCollection { { "CurrentFolder", folderID }, { "UploadImage", "上传" } }, "m_file", "a.exe", picture);
        Assert.Contains("无效的文件类型。", b.Html);

        NewsSite.Submit(b, "CurrentFolder", folderID, "ddlViewType", "1", "__EVENTTARGET", "ddlViewType");
        Assert.Contains("src=\"" + Browser.Root + Wmp + "fileimport.aspx?id=" + id + "&width=94&height=94\"", HttpUtility.HtmlDecode(b.Html));
        Assert.Contains("20x10", b.Html);
    }

    // A stored picture is served as a thumbnail, as a download and by its address; a wrong id and no id are answered.
    [Fact]
    public void AStoredFileIsOpenedDownloadedAndThumbnailed()
    {
        byte[] picture = Picture(40, 30);
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        string id = UploadPicture(b, "取" + Guid.NewGuid().ToString("N").Substring(0, 8), "b.png", picture);

        Browser visitor = new Browser();
        visitor.Get(Wmp + "fileimport.aspx?id=" + id + "&width=16&height=16");
        using (Bitmap thumbnail = new Bitmap(new MemoryStream(visitor.Bytes)))
            Assert.Equal(ImageFormat.Jpeg.Guid, thumbnail.RawFormat.Guid);
        visitor.Get(Wmp + "fileimport.aspx?id=" + id + "&download=c.png");
        Assert.Equal(picture, visitor.Bytes);
        visitor.Get(Wmp + "fileimport.aspx?id=" + id);
        Assert.Contains("/uploadfiles/", visitor.Url.AbsolutePath);
        Assert.Equal(picture, visitor.Bytes);

        Assert.Contains("没有找到指定的文件！", visitor.Get(Wmp + "fileimport.aspx?id=" + Guid.NewGuid()));
        Assert.Contains("<table", visitor.Get(Wmp + "fileimport.aspx"));
    }

    // The upload page is for licensed sites only; the licence stand-in refuses, so it offers registration.
    [Fact]
    public void TheUploadPageAsksForRegistration()
    {
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "fileupload.aspx?id=" + Root);
        Assert.Contains("您使用的是试用版", b.Html);
        Assert.Contains("href=\"RegisterProduct.aspx\"", b.Html);
        Assert.DoesNotContain("btn_upload", b.Html);
    }

    // The folder picker lists the user's folders with the root, opens a folder and links back up.
    [Fact]
    public void TheFolderPickerListsAndOpensFolders()
    {
        string name = "选" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "filemanage.aspx");
        Act(b, Root, "", false, "btnCreatDirectory", name);
        string id = FolderID(b, name);
        Act(b, id, "", false, "btnCreatDirectory", name + "子");

        string html = HttpUtility.HtmlDecode(b.Get(Wmp + "fileclassselect2.aspx?showroot=true"));
        Assert.Contains("selectfileclass('" + Root + "', '[根分类]')", html);
        Assert.Contains("selectfileclass('" + id + "', '" + name + "')", html);
        Assert.Contains("fileclassselect2.aspx?showroot=true&fileclassid=" + id, html);

        html = HttpUtility.HtmlDecode(b.Get(Wmp + "fileclassselect2.aspx?fileclassid=" + id));
        Assert.Contains("value=\"＼" + name + "\"", html);
        Assert.Contains("'" + name + "子')", html);
        Assert.DoesNotContain("[根分类]", html);
        Assert.Contains("href=\"fileclassselect2.aspx?showroot=true&fileclassid=" + Root + "\"", html);
    }

    // The editor draws its preview, takes a text layer of two lines and saves the picture to the store; a name in use is refused.
    [Fact]
    public void TheImageEditorSavesAPicture()
    {
        string name = "画" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Browser b = ManagementSignInTests.SignIn("admin", "admin");
        b.Get(Wmp + "ftb.imagedit.aspx");
        string preview = Regex.Match(b.Html, "src=\"(ftb\\.imagedit\\.aspx\\?bgid=\\d+)\"").Groups[1].Value;
        b.Get(Wmp + preview);
        using (Bitmap picture = new Bitmap(new MemoryStream(b.Bytes)))
            Assert.Equal(new Size(400, 300), picture.Size);
        b.Get(Wmp + "ftb.imagedit.aspx");

        NewsSite.Submit(b, "btnAddTextFrame", "添加文字");
        Assert.Contains("<option selected=\"selected\" value=", b.Html);
        Assert.Contains("name=\"editText\"", b.Html);
        NewsSite.Submit(b, "editText", "你\r\n好", "editTextX", "10", "editTextY", "20", "SaveFileName", name, "btnAccept", "保存");
        Assert.Contains("<span id=\"lblSaveCompleted\">保存完成。</span>", b.Html);
        Assert.Equal("你\r\n好", b.Form(false)["editText"]);
        Assert.DoesNotContain("已经存在同名文件", b.Html);
        NewsSite.Submit(b, "SaveFileName", name, "btnAccept", "保存");
        Assert.Contains("已经存在同名文件", b.Html);
        Assert.DoesNotContain("lblSaveCompleted", b.Html);

        b.Get(Wmp + "filemanage.aspx");
        Assert.NotEqual("", FileID(b, name + ".png"));
    }
}
