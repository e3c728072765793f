/*
 * Collects the files posted in the current request under one input name and writes each to a
 * uniquely named .tmp file in the upload directory. Each file comes back wrapped as an UploadFile,
 * whose SaveAs then moves it to its final place. The directory setting lives in HttpContext.Items,
 * so it lasts one request and must be set before files are read in that request.
 * RegisterProgressBar only switches the page form to multipart encoding.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;

namespace Alrolix.WebControls.Upload
{
    /// <summary>
    /// 读取本次请求上传的文件：每个文件先存入上传目录中的临时文件，再由 UploadFile.SaveAs 移到最终位置。
    /// </summary>
    public class Upload
    {
        private const string UploadPathKey = "Alrolix.WebControls.Upload.UploadPath";

        /// <summary>
        /// 存放上传临时文件的目录，在本次请求内有效；未设置时使用系统临时目录。
        /// </summary>
        public string UploadPath
        {
            get
            {
                HttpContext Context = HttpContext.Current;
                string Path = Context == null ? null : Context.Items[UploadPathKey] as string;
                // A missing entry and an empty string both fall back to the system temp directory,
                // and so does a call made outside a request.
                return Path == null || Path == "" ? System.IO.Path.GetTempPath() : Path;
            }
            set
            {
                HttpContext Context = HttpContext.Current;
                // Outside a request the value is dropped without notice, so a later read still
                // gives the temp directory.
                if (Context != null)
                    Context.Items[UploadPathKey] = value;
            }
        }

        /// <summary>
        /// 让提交按钮所在的表单能够上传文件（multipart/form-data）。
        /// </summary>
        public void RegisterProgressBar(Control submitControl)
        {
            if (submitControl == null || submitControl.Page == null || submitControl.Page.Form == null)
                return;
            submitControl.Page.Form.Enctype = "multipart/form-data";
        }

        /// <summary>
        /// 取指定名称的文件输入框上传的所有文件（未选择文件的输入框不计）。
        /// </summary>
        public UploadFileCollection GetUploadedFileCollection(string controlName)
        {
            UploadFileCollection Files = new UploadFileCollection();
            HttpFileCollection Posted = HttpContext.Current.Request.Files;
            // Walks the files by index rather than by key, so that several inputs sharing one name
            // each contribute a file. The name comparison is exact and case-sensitive.
            for (int i = 0; i < Posted.Count; i++)
            {
                if (Posted.GetKey(i) != controlName)
                    continue;
                HttpPostedFile File = Posted[i];
                if (File == null || File.FileName == null || File.FileName == "")
                    continue;
                Files.Add(SaveTemporary(File));
            }
            return Files;
        }

        /// <summary>
        /// 取指定名称的文件输入框上传的文件；未上传时 FullName 为空字符串。
        /// </summary>
        public UploadFile GetUploadFile(string controlName)
        {
            UploadFileCollection Files = GetUploadedFileCollection(controlName);
            // Only the first file is used. With none, a placeholder with empty names and zero
            // length is returned, never null.
            return Files.Count > 0 ? (UploadFile)Files[0] : new UploadFile("", "", 0);
        }

        private UploadFile SaveTemporary(HttpPostedFile file)
        {
            string Directory = UploadPath;
            if (!System.IO.Directory.Exists(Directory))
                System.IO.Directory.CreateDirectory(Directory);
            // A fresh GUID in the name keeps concurrent uploads from overwriting each other in the
            // shared directory.
            string FullName = Path.Combine(Directory, "upload_" + Guid.NewGuid().ToString("N") + ".tmp");
            file.SaveAs(FullName);
            // The length is read back from the saved file on disk.
            return new UploadFile(FullName, file.FileName, new FileInfo(FullName).Length);
        }
    }
}
