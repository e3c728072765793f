/*
 * A four-step setup wizard page that installs the site from an archive kept next to the page.
 * There is no step counter: the current step is whichever of Setup1_Panel to Setup4_Panel or
 * SetupError_Panel is visible, and each button handler hides one panel and shows another. The
 * install button runs the work in a fixed order. InstallFiles extracts the archive, applies the
 * Move and Delete instructions from WebSetup.xml and calls SetWebConfig. ExecuteSQL then runs the
 * database script, and DeleteSetupFiles runs last if chosen. The first failing step shows its
 * exception message on the error panel and stops the rest.
 */
namespace Alrolix.Website.WebSetup
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using ICSharpCode.SharpZipLib.Core;
    using ICSharpCode.SharpZipLib.Zip;
    using System.IO;
    using System.Data.SqlClient;

    /// <summary>
    /// WebSetup 的摘要说明。
    /// </summary>
    public partial class WebSetup : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        /// <summary>
        /// These four boxes supply the data source, catalog, user and password that SetWebConfig
        /// and ExecuteSQL each turn into a connection string.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox editDataSource;
        protected System.Web.UI.WebControls.TextBox editInitialCatalog;
        protected System.Web.UI.WebControls.TextBox editUserID;
        protected System.Web.UI.WebControls.TextBox editPassword;
        protected System.Web.UI.WebControls.Panel Setup1_Panel;
        protected System.Web.UI.WebControls.Button Setup1_Pre;
        protected System.Web.UI.WebControls.Button Setup1_Next;
        protected System.Web.UI.WebControls.Button Setup1_Setup;
        protected System.Web.UI.WebControls.Button Setup2_Setup;
        protected System.Web.UI.WebControls.Button Setup2_Next;
        protected System.Web.UI.WebControls.Button Setup2_Pre;
        protected System.Web.UI.WebControls.Button Setup3_Setup;
        protected System.Web.UI.WebControls.Button Setup3_Next;
        protected System.Web.UI.WebControls.Button Setup3_Pre;
        protected System.Web.UI.WebControls.Button Setup4_Next;
        protected System.Web.UI.WebControls.Button Setup4_Pre;
        protected System.Web.UI.WebControls.Panel Setup2_Panel;
        protected System.Web.UI.WebControls.Panel Setup3_Panel;
        protected System.Web.UI.WebControls.Panel Setup4_Panel;
        protected System.Web.UI.WebControls.CheckBox agree;
        protected System.Web.UI.WebControls.Button SetupError_Pre;
        protected System.Web.UI.WebControls.Button SetupError_Next;
        protected System.Web.UI.WebControls.Panel SetupError_Panel;
        protected System.Web.UI.WebControls.Label SetupError_ErrorMessage;
        protected System.Web.UI.WebControls.CheckBox cbAutoDeleteSetupFiles;
        protected System.Web.UI.WebControls.Label Setup4_CompleteMessage;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected System.Web.UI.WebControls.Label Label5;
        /// <summary>
        /// Resolved against the page's own folder in Setup3_Setup_Click. The result must stay
        /// inside that folder.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox editInstallPath;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;

        /// <summary>
        /// The archive must sit in the same folder as the page. DeleteSetupFiles removes the file
        /// at this same path.
        /// </summary>
        private string WebSetupZIPFile
        {
            get
            {
                return Path.Combine(Path.GetDirectoryName(this.Request.PhysicalPath), "WebSetup.ZIP");
            }
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// InitializeComponent runs before base.OnInit so the event handlers are attached before
        /// Load and the postback events are raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.agree.CheckedChanged += new System.EventHandler(this.agree_CheckedChanged);
            this.Setup1_Next.Click += new System.EventHandler(this.Setup1_Next_Click);
            this.Setup2_Pre.Click += new System.EventHandler(this.Setup2_Pre_Click);
            this.Setup2_Next.Click += new System.EventHandler(this.Setup2_Next_Click);
            this.Setup3_Pre.Click += new System.EventHandler(this.Setup3_Pre_Click);
            this.Setup3_Setup.Click += new System.EventHandler(this.Setup3_Setup_Click);
            this.Setup4_Pre.Click += new System.EventHandler(this.Setup4_Pre_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        /// <summary>
        /// The first Next button is enabled only while the licence box is checked.
        /// </summary>
        private void agree_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Setup1_Next.Enabled = this.agree.Checked;
        }

        private void Setup1_Next_Click(object sender, System.EventArgs e)
        {
            this.Setup1_Panel.Visible = false;
            this.Setup2_Panel.Visible = true;
        }

        private void Setup2_Pre_Click(object sender, System.EventArgs e)
        {
            this.Setup1_Panel.Visible = true;
            this.Setup2_Panel.Visible = false;
        }

        /// <summary>
        /// IsValid reflects the RequiredFieldValidators on the page. If any fails, the wizard stays
        /// on step 2 and the validators show their messages.
        /// </summary>
        private void Setup2_Next_Click(object sender, System.EventArgs e)
        {
            if (!this.IsValid)	//验证数据填写的有效性
            {
                return;
            }

            this.Setup2_Panel.Visible = false;
            this.Setup3_Panel.Visible = true;
        }

        private void Setup3_Pre_Click(object sender, System.EventArgs e)
        {
            this.Setup2_Panel.Visible = true;
            this.Setup3_Panel.Visible = false;
        }

        /// <summary>
        /// This is the only handler that changes anything on disk or in the database. Each earlier
        /// stage must succeed before the next one starts.
        /// </summary>
        private void Setup3_Setup_Click(object sender, System.EventArgs e)
        {
            // Validation is checked again here because this postback does the real work, even
            // though step 2 already checked the fields.
            if (!this.IsValid)	//验证数据填写的有效性
            {
                return;
            }

            //1.安装文件
            string destPath;
            try
            {
                // A path is rejected if it leaves the page folder. For example, with base C:\site,
                // the entry "news" gives C:\site\news and is accepted. The entry "..\other" gives
                // C:\other and is rejected. An absolute entry such as D:\x replaces the base in
                // Path.Combine and is rejected too.
                string basePath = Path.GetFullPath(Server.MapPath("."));
                destPath = Path.GetFullPath(Path.Combine(basePath, editInstallPath.Text));
                if (!IsWithinDirectory(destPath, basePath))
                {
                    throw new System.Exception("安装目录必须位于网站目录之内。");
                }
                this.InstallFiles(WebSetupZIPFile, destPath);
            }
            catch (System.Exception ex)
            {
                // Only the message text is shown. Step 3 is hidden, so the user can go back from
                // the error panel.
                this.SetupError_ErrorMessage.Text = ex.Message;
                this.Setup3_Panel.Visible = false;
                this.SetupError_Panel.Visible = true;
                return;
            }

            //2.执行SQL脚本
            try
            {
                // By this point the files are extracted and the configuration is already written,
                // because SetWebConfig runs at the end of InstallFiles. A script failure leaves
                // both of those in place.
                this.ExecuteSQL();
            }
            catch (System.Exception ex)
            {
                this.SetupError_ErrorMessage.Text = ex.Message;
                this.Setup3_Panel.Visible = false;
                this.SetupError_Panel.Visible = true;
                return;
            }

            //3.删除安装包
            if (cbAutoDeleteSetupFiles.Checked)
            {
                // An empty string means every delete succeeded or the file was already absent. Any
                // other value holds one "<br />"-prefixed message per failure.
                string errorMessages = this.DeleteSetupFiles();
                if (errorMessages.Length > 0)
                {
                    // The text is appended, not assigned, so any text already in the label stays
                    // in front. The install itself is complete, but the wizard ends on the error
                    // panel instead of step 4.
                    this.SetupError_ErrorMessage.Text += errorMessages + "<P>系统安装完成，但是在清除系统安装文件的时候却出现了错误，<SPAN style='COLOR: red;'>为了确保您的网站安全，您需要手工清除这些系统安装文件</SPAN>。</P>";
                    this.Setup3_Panel.Visible = false;
                    this.SetupError_Panel.Visible = true;
                    return;
                }
                else
                {
                    // Completion notes are appended to the existing step 4 message as raw HTML.
                    this.Setup4_CompleteMessage.Text += "<P><SPAN style='COLOR: red;'>重要提示：</SPAN>虽然系统已经为您删除了系统安装文件，但是为了确保您的网站安全，<BR>您仍然需要检查核实并从网站手工清除未成功删除的系统安装文件。</P>";
                }
            }
            else
            {
                this.Setup4_CompleteMessage.Text += "<P><SPAN style='COLOR: red;'>重要提示：</SPAN>为了确保您的网站安全，您需要从网站清除系统安装文件。</P>";
            }
            this.Setup3_Panel.Visible = false;
            this.Setup4_Panel.Visible = true;
        }

        /// <summary>
        /// Going back from step 4 only shows step 3 again. Nothing that was installed is undone.
        /// </summary>
        private void Setup4_Pre_Click(object sender, System.EventArgs e)
        {
            this.Setup3_Panel.Visible = true;
            this.Setup4_Panel.Visible = false;
        }

        /// <summary>
        /// Both paths are expected to be full paths already. Trailing separators are trimmed first
        /// so that "C:\site\" and "C:\site" compare equal. The prefix test adds a separator, so
        /// C:\site2\x does not count as inside C:\site, but C:\site\news does. The comparison
        /// ignores case.
        /// </summary>
        private static bool IsWithinDirectory(string fullPath, string baseDirectory)
        {
            string root = baseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string path = fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(path, root, StringComparison.OrdinalIgnoreCase)
                || path.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        #region 安装文件
        private void ProcessFile(object sender, ScanEventArgs e)
        {
        }

        private void ProcessDirectory(object sender, DirectoryEventArgs e)
        {
        }

        /// <summary>
        /// 移动目录（递归）
        /// </summary>
        /// <param name="SourceDir">要移动（剪切）的目录</param>
        /// <param name="DestDir">要移动的目录的目标路径</param>
        /// <param name="Overwrite">是否覆盖已有目标</param>
        private void MoveDirectory(string SourceDir, string DestDir, bool Overwrite)
        {
            // If the target is missing, the whole source folder is moved in one Directory.Move,
            // after the target's parent is created. If the target exists, the contents are merged
            // into it, subfolders first and then files.
            DirectoryInfo destDir = new DirectoryInfo(DestDir);
            if (!destDir.Exists)
            {
                if (!destDir.Parent.Exists) destDir.Parent.Create();
                Directory.Move(SourceDir, DestDir);
                return;
            }

            DirectoryInfo sourceDir = new DirectoryInfo(SourceDir);
            DirectoryInfo[] sourceDirectorys = sourceDir.GetDirectories();
            foreach (DirectoryInfo sourceDirectory in sourceDirectorys)
            {
                MoveDirectory(sourceDirectory.FullName, Path.Combine(destDir.FullName, sourceDirectory.Name), Overwrite);
            }

            FileInfo[] sourceFiles = sourceDir.GetFiles();
            foreach (FileInfo file in sourceFiles)
            {
                string fileDest = Path.Combine(destDir.FullName, file.Name);
                // An existing target file is replaced only when Overwrite is set. Otherwise the
                // source file stays where it is.
                if (!File.Exists(fileDest))
                {
                    file.MoveTo(fileDest);
                }
                else
                {
                    if (Overwrite)
                    {
                        File.Delete(fileDest);
                        file.MoveTo(fileDest);
                    }
                }
            }
        }

        /// <summary>
        /// Used only with Overwrite set to true, from the Move instruction. A plain file is moved
        /// directly, replacing any existing target.
        /// </summary>
        private void MoveFileOrDirectory(string SourceDir, string DestDir, bool Overwrite)
        {
            if (File.Exists(SourceDir))
            {
                if (!File.Exists(DestDir))
                {
                    File.Move(SourceDir, DestDir);
                }
                else
                {
                    if (Overwrite)
                    {
                        File.Delete(DestDir);
                        File.Move(SourceDir, DestDir);
                    }
                }
            }
            else if (Directory.Exists(SourceDir))
            {
                MoveDirectory(SourceDir, DestDir, Overwrite);
                // After a merge, anything not moved is still under the source folder. It is
                // deleted here so the source is gone either way. When the first branch of
                // MoveDirectory moved the folder whole, the source no longer exists and this is
                // skipped.
                if (Overwrite && Directory.Exists(SourceDir))
                {
                    Directory.Delete(SourceDir, true);
                }
            }
        }

        /// <summary>
        /// Extracts the archive into InstallPath, then runs the WebSetup.xml instructions found in
        /// the extracted files. Configuration is saved only after both steps succeed.
        /// </summary>
        private void InstallFiles(string ZipFile, string InstallPath)
        {
            //0.检查安装包
            if (!File.Exists(ZipFile))
            {
                throw new System.Exception("安装包文件丢失。");
            }

            //1.安装文件
            //1.1 检查目录
            if (!Directory.Exists(InstallPath))
            {
                try
                {
                    Directory.CreateDirectory(InstallPath);
                }
                catch (System.Exception ex)
                {
                    // The inner exception's message is wrapped so the error panel shows the reason
                    // in the wizard's language.
                    throw new System.Exception("无法创建安装目录：详细原因为“" + ex.Message + "”");
                }
            }

            //1.2 解压文件
            {
                bool restoreDateTime = true;
                string filter = null;
                string directoryFilter = null;
                bool debug = false;

                // Files already in the install folder are replaced without asking, so
                // confirmDelegate is never needed.
                ICSharpCode.SharpZipLib.Zip.FastZip.Overwrite overwrite = FastZip.Overwrite.Always;
                FastZip.ConfirmOverwriteDelegate confirmDelegate = null;
                FastZipEvents events;
                if (debug)
                {
                    events = new FastZipEvents();
                    events.ProcessDirectory += new System.EventHandler<DirectoryEventArgs>(this.ProcessDirectory);
                    events.ProcessFile = new ProcessFileHandler(this.ProcessFile);
                }
                else
                {
                    events = null;
                }

                FastZip fastZip = new FastZip(events);
                // Empty folders in the archive are created too. The null filters extract every
                // entry, and restoreDateTime keeps the archive's file times.
                fastZip.CreateEmptyDirectories = true;
                fastZip.ExtractZip(ZipFile, InstallPath, overwrite, confirmDelegate, filter, directoryFilter, restoreDateTime);
            }

            //1.3 执行安装脚本（清理文件、移动目录等操作）
            {
                // The two roots used by Move instructions are these. A DestDir starting with '/'
                // or '\' is placed under the site root from MapPath("/"), and one starting with
                // '~' under the application root. For example, DestDir "~/bin/" with SourceName
                // "A.dll" trims to "bin", so the file goes to the application root's bin folder as
                // A.dll.
                string mapPath = System.Web.HttpContext.Current.Request.MapPath("/");
                string physicalApplicationPath = System.Web.HttpRuntime.AppDomainAppPath;
                string binDirectory = System.Web.HttpRuntime.BinDirectory;

                //WebSetup.xml文件路径
                string webSetupConfigFilePath = Path.Combine(InstallPath, "WebSetup.xml");
                if (File.Exists(webSetupConfigFilePath))
                {
                    System.Xml.XmlDocument dcoument = new System.Xml.XmlDocument();
                    // A null XmlResolver stops the loader from fetching external DTDs or entities.
                    dcoument.XmlResolver = null;
                    dcoument.Load(webSetupConfigFilePath);
                    System.Xml.XmlElement rootElement = dcoument.DocumentElement;
                    if (rootElement.HasChildNodes)
                    {
                        foreach (System.Xml.XmlNode element in rootElement.ChildNodes)
                        {
                            #region 移动文件夹
                            // Only Move and Delete elements act. Any other child node is skipped.
                            switch (element.Name)
                            {
                                case "Move":
                                    {
                                        string sourceName = element.Attributes["SourceName"].Value;
                                        string destDir = element.Attributes["DestDir"].Value;
                                        if (null == sourceName || null == destDir)
                                        {
                                            throw new System.Exception("安装失败，安装文件格式错误。");
                                        }

                                        string sourceDir = Path.Combine(InstallPath, sourceName);
                                        string destPath = "";
                                        switch (destDir[0])
                                        {
                                            case '/':
                                            case '\\':
                                                destPath = Path.Combine(mapPath + destDir.Substring(1).Trim('/', '\\'), sourceName);
                                                break;
                                            case '~':
                                                destPath = Path.Combine(physicalApplicationPath + destDir.Substring(1).Trim('/', '\\'), sourceName);
                                                break;
                                        }

                                        //交换文件
                                        if (File.Exists(sourceDir) || Directory.Exists(sourceDir))
                                        {
                                            this.MoveFileOrDirectory(sourceDir, destPath, true);
                                        }
                                        else
                                        {
                                            throw new System.Exception("安装失败，安装文件丢失。");
                                        }
                                        break;
                                    }
                                #endregion
                                #region 删除文件夹
                                case "Delete":
                                    {
                                        // Names in a Delete instruction are relative to the
                                        // install folder. A file or a whole folder tree is
                                        // removed. A name that matches neither stops the install.
                                        string dirName = Path.Combine(InstallPath, element.Attributes["Name"].Value);
                                        if (null != dirName)
                                        {
                                            if (File.Exists(dirName))
                                            {
                                                File.Delete(dirName);
                                            }
                                            else if (Directory.Exists(dirName))
                                            {
                                                Directory.Delete(dirName, true);
                                            }
                                            else
                                            {
                                                throw new System.Exception("安装失败，安装文件已损坏，建议尝试重新安装。");
                                            }
                                        }
                                    }
                                    break;
                                #endregion
                            }
                        }
                    }

                    //清理WebSetup.xml文件
                    if (File.Exists(webSetupConfigFilePath))
                    {
                        File.Delete(webSetupConfigFilePath);
                    }
                }
                // The configuration is written even when the archive has no WebSetup.xml. It is
                // not written if extraction or any instruction fails.
                this.SetWebConfig();
            }
        }
        #endregion
    }
}
