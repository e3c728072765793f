/*
 * Posts multipart bodies to a page using Upload. The tests check that the form is made multipart,
 * that each named file part of one input is stored under UploadPath, and that SaveAs moves a
 * stored file. On postback, Load reads the files through a second Upload after the first has
 * registered the button and set the path.
 */
using System;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Alrolix.WebControls.Upload;
using Xunit;

public class UploadTests
{
    // An upload page as the management platform's fileupload: the button's Load registers the form, the click reads the files.
    class UploadPage : Page
    {
        public System.Web.UI.WebControls.Button btn_upload = new System.Web.UI.WebControls.Button();
        public string FilesRootPath;
        public UploadFileCollection Files;
        public UploadFile NotPosted;

        protected override void OnInit(EventArgs e)
        {
            HtmlForm form = new HtmlForm();
            Controls.Add(form);
            form.Controls.Add(btn_upload);
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            Upload up = new Upload();
            // Registering the button is what gives the form its multipart enctype, as the first
            // test checks.
            up.RegisterProgressBar(btn_upload);
            up.UploadPath = FilesRootPath;
            if (IsPostBack)
            {
                up = new Upload();
                Files = up.GetUploadedFileCollection("m_file");
                NotPosted = up.GetUploadFile("other");
            }
            base.OnLoad(e);
        }
    }

    static string Part(string boundary, string name, string fileName, string content)
    {
        // Builds one multipart part. With a file name it adds filename and an octet-stream type;
        // with a null name it is a plain field.
        return "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"" + (fileName == null ? "" : "; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream") + "\r\n\r\n" + content + "\r\n";
    }

    [Fact]
    public void TheFormBecomesMultipart()
    {
        Assert.Contains("enctype=\"multipart/form-data\"", PageRun.Get(new UploadPage()));
    }

    [Fact]
    public void PostedFilesOfTheInputAreStoredInTheUploadPathAndMovedBySaveAs()
    {
        string root = Path.Combine(Path.GetTempPath(), "uploadtest" + Guid.NewGuid().ToString("N"));
        try
        {
            string b = "----b0undary";
            // The three m_file parts are a Windows client path with content, an empty filename
            // standing for no file chosen, and an empty b.gif.
            string body = Part(b, "__VIEWSTATE", null, "")
                + Part(b, "m_file", "C:\\docs\\a.txt", "hello")
                + Part(b, "m_file", "", "")
                + Part(b, "m_file", "b.gif", "")
                + "--" + b + "--\r\n";
            UploadPage page = new UploadPage();
            page.FilesRootPath = root;
            PageRun.PostMultipart(page, b, Encoding.UTF8.GetBytes(body));

            // The part with no file name is skipped, while the named empty file is kept with
            // length 0, giving two files.
            Assert.Equal(2, page.Files.Count);
            UploadFile a = (UploadFile)page.Files[0];
            // Backslashes are turned to slashes so the file name can be taken from the Windows
            // path the client sent.
            Assert.Equal("a.txt", Path.GetFileName(a.FullNameOnClient.Replace('\\', '/')));
            Assert.Equal(5, a.Length);
            // A posted file is first written to a temporary file directly in UploadPath.
            Assert.Equal(root, Path.GetDirectoryName(a.FullName));
            Assert.Equal("hello", File.ReadAllText(a.FullName));
            Assert.Equal(0, ((UploadFile)page.Files[1]).Length);
            // A field never posted gives an UploadFile with an empty FullName, not null.
            Assert.Equal("", page.NotPosted.FullName);

            string temporary = a.FullName;
            string saved = Path.Combine(root, "saved.txt");
            // SaveAs moves the file, so the temporary copy no longer exists afterwards.
            a.SaveAs(saved);
            Assert.False(File.Exists(temporary));
            Assert.Equal("hello", File.ReadAllText(saved));
        }
        finally
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }
    }
}
