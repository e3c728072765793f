using System.IO;
using Alrolix.Website.WebsiteManagementPlatform;
using Xunit;

public class FileTypeIconsTests
{
    [Fact]
    public void AnIconIsPickedByExtensionAndUnknownTypesGetTheDefault()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file,
            "<FileTypeIcons RootSrc=\"/icons/\" DefaultFileIcon=\"file.gif\" DefaultFolderIcon=\"folder.gif\">" +
            "<FileTypeIcon ExtensionName=\"jpg\" IconFile=\"jpg.gif\" FileType=\"JPEG 图像\" />" +
            "<FileTypeIcon ExtensionName=\"zip\" IconFile=\"zip.gif\" FileType=\"压缩文件\" />" +
            "</FileTypeIcons>");
        try
        {
            FileTypeIcons icons = new FileTypeIcons(file);

            Assert.Equal("/icons/jpg.gif", icons.GetFileIcon(".JPG").IconFile);
            Assert.Equal("压缩文件", icons.GetFileIcon("zip").FileType);
            FileTypeIcons.FileTypeIcon unknown = icons.GetFileIcon(".exe");
            Assert.Equal("/icons/file.gif", unknown.IconFile);
            Assert.Equal("", unknown.FileType);
            Assert.Equal("/icons/folder.gif", icons.GetFolderIcon());
        }
        finally
        {
            File.Delete(file);
        }
    }
}
