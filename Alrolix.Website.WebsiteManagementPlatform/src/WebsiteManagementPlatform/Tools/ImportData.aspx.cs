/*
 * Restores tables from an XML backup file in three panel steps. Every request first checks the
 * login and the administrators-group membership. Step one resolves the entered name under the site
 * root, reads the file's version block with GetVersion, and shows its time and description. Steps
 * two and three only switch which panel is visible. The import button resolves and checks the path
 * again and then calls Restore. Restore reloads the file, repeats the version check, and feeds the
 * node list of each selected section to the matching restore call on one connection.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Alrolix.Website.WebsiteManagementPlatform.Tools
{
    /// <summary>
    /// 导入数据页面。
    /// </summary>
    public class ImportData : System.Web.UI.Page
    {
        /// <summary>
        /// The panels, step buttons and check boxes are all declared in the page markup. Which
        /// panel is visible decides which step the user is on, and view state keeps that across
        /// postbacks.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox editSaveFile;
        protected System.Web.UI.WebControls.CheckBox cbNewsClass;
        protected System.Web.UI.WebControls.CheckBox cbNews;
        protected System.Web.UI.WebControls.CheckBox cbSystemConfig;
        protected System.Web.UI.WebControls.CheckBox cbNewsKey;
        protected System.Web.UI.WebControls.CheckBox cbUploadFile;
        protected System.Web.UI.WebControls.CheckBox cbLog;
        protected System.Web.UI.WebControls.CheckBox cbNewsPickConfig;
        protected System.Web.UI.WebControls.CheckBox cbUser;
        protected System.Web.UI.WebControls.Literal lDescription;
        protected System.Web.UI.WebControls.Literal lDataTime;
        protected System.Web.UI.WebControls.Panel step1;
        protected System.Web.UI.WebControls.Panel step3;
        protected System.Web.UI.WebControls.Button step1_btnNext;
        protected System.Web.UI.WebControls.Panel step2;
        protected System.Web.UI.WebControls.Button step2_btnPre;
        protected System.Web.UI.WebControls.Button btnInput;
        protected System.Web.UI.WebControls.Button step3_btnPre;
        protected System.Web.UI.WebControls.Button step2_btnNext;

        /// <summary>
        /// 支持的最高版本。
        /// </summary>
        System.Version TWMPVersion = new Version("1.3.0.0");

        /// <summary>
        /// 数据库连接。
        /// </summary>
        protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();

        /// <summary>
        /// 用户连接。
        /// </summary>
        protected Alrolix.Website.User.User UserConnection = null;

        /// <summary>
        /// 当前登陆用户信息。
        /// </summary>
        protected Alrolix.Website.User.UserInfo LoginUserInfo = null;

        /// <summary>
        /// 当前登陆用户组信息。
        /// </summary>
        protected Alrolix.Website.User.GroupInfo[] LoginUserGroupInfo = null;
        /// <summary>
        /// Works the same way as the export page. The connection field is opened only for the login
        /// and group lookups and is closed before the method returns.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            UserConnection = new Alrolix.Website.User.User(Connection);

            #region 检查登陆
            // An anonymous request returns here before the connection is opened, so LoginUserInfo
            // and LoginUserGroupInfo stay null.
            if (!this.User.Identity.IsAuthenticated)
            {//没有登陆
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "../login.aspx", 0, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            Connection.Open();
            try
            {
                // The identity name must be in Guid format. Otherwise the Guid constructor throws,
                // and the catch below reports the failure.
                LoginUserInfo = UserConnection.CheckLogin(new Guid(this.User.Identity.Name));//检查当前用户是否合法的用户
                Guid UserID = UserConnection.UserID;
                UserConnection.UserID = Guid.Empty;
                LoginUserGroupInfo = UserConnection.GetGroupByUser(LoginUserInfo.ID);//取得当前用户的用户组信息
                UserConnection.UserID = UserID;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "", "../login.aspx", 0, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            finally
            {
                Connection.Close();
            }
            UserConnection.UserID = LoginUserInfo.ID;
            #endregion

            #region 检查是否在系统管理员组
            // Users outside User.Administrators get a warning, and the rest of Page_Load is
            // skipped.
            if (!Alrolix.Website.User.GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators, LoginUserGroupInfo))
            {
                MessageBox.Show("操作失败，原因是：您不是“系统管理员组”用户，所以禁止访问此页面。", "", "", 0, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            #endregion

            if (!IsPostBack)
            {
                // Both client handlers can cancel the postback by returning false. They are set
                // once on the first load, and view state keeps them on later requests.
                this.step1_btnNext.Attributes["onclick"] = "return Check1();";
                this.btnInput.Attributes["onclick"] = "return Accept();";
            }
        }

        /// <summary>
        /// 获取一个文件的版本信息
        /// </summary>
        /// <param name="FileName">文件路径及名称。</param>
        /// <returns>返回一个文件的版本信息。</returns>
        /// <exception cref="Exception">无法将高版本数据导入到低版本系统中</exception>
        public VersionInfo GetVersion(string FileName)
        {
            // The whole file is loaded into memory only to read /Root/Version. Nothing touches the
            // database here.
            ImportOrExportData IOD = new ImportOrExportData();
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With a null resolver, the document does not fetch external resources such as DTDs or
            // entities while loading.
            xmlDoc.XmlResolver = null;
            //获取需要导入的数据源“Xml文件”
            try
            {
                xmlDoc.Load(FileName);
            }
            catch
            {
                // Any load failure, such as a missing file, malformed XML or bad encoding, is
                // replaced with the same generic message, so the original exception detail is
                // lost.
                throw new System.Exception("文档不是 TWMP 的数据备份文件或文件数据已经损坏");
            }

            if (xmlDoc.HasChildNodes)
            {
                System.Xml.XmlNodeList xnlVersion;

                VersionInfo DataVersion;

                try
                {
                    xnlVersion = xmlDoc.SelectNodes("/Root/Version");

                    // A throw from ReadVersion and a null result are both reported with the same
                    // message as a load failure.
                    DataVersion = IOD.ReadVersion(xnlVersion);
                }
                catch
                {
                    throw new System.Exception("文档不是 TWMP 的数据备份文件或文件数据已经损坏");
                }
                if (DataVersion == null)
                {
                    throw new System.Exception("文档不是 TWMP 的数据备份文件或文件数据已经损坏");
                }
                if (DataVersion.Version > this.TWMPVersion)
                {
                    throw new System.Exception("无法将高版本数据导入到低版本系统中，数据文件的版本号“" + DataVersion.Version.ToString() + "”高于当前使用的 TWMP 系统版本号 “" + TWMPVersion.ToString() + "”。");
                }

                return DataVersion;
            }
            else
            {
                throw new System.Exception("文档不是 TWMP 的数据备份文件或文件数据已经损坏");
            }
        }
        /// <summary>
        /// 从一个文件还原数据。
        /// </summary>
        /// <param name="FileName">备份数据的文件名和路径。</param>
        public void Restore(string FileName)
        {
            // The file is read again here rather than reused from step one, because every step is
            // a separate request.
            ImportOrExportData IOD = new ImportOrExportData();
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            //获取需要导入的数据源“Xml文件”
            try
            {
                xmlDoc.Load(FileName);
            }
            catch
            {
                throw new System.Exception("文档不是 TWMP 的数据备份文件或文件数据已经损坏");
            }

            // When the document has no child nodes, the method returns without restoring anything
            // and without throwing.
            if (xmlDoc.HasChildNodes)
            {
                // A local connection is opened and kept open for every selected section. It is
                // closed in the finally block whether a restore call succeeds or throws.
                System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
                Connection.Open();
                try
                {
                    System.Xml.XmlNodeList xnlVersion;
                    VersionInfo DataVersion;

                    try
                    {
                        xnlVersion = xmlDoc.SelectNodes("/Root/Version");
                        DataVersion = IOD.ReadVersion(xnlVersion);
                    }
                    catch
                    {
                        throw new System.Exception("文档不是 TWMP 的数据备份文件或文件数据已经损坏");
                    }
                    if (DataVersion == null)
                    {
                        throw new System.Exception("文档不是 TWMP 的数据备份文件或文件数据已经损坏");
                    }
                    // The version check is repeated because the file may have changed between step
                    // one and the import. A newer file is refused before anything is written.
                    if (DataVersion.Version > this.TWMPVersion)
                    {
                        throw new System.Exception("无法将高版本数据导入到低版本系统中，数据文件的版本号“" + DataVersion.Version.ToString() + "”高于当前使用的 TWMP 系统版本号 “" + TWMPVersion.ToString() + "”。");
                    }

                    // The sections run in the same order that ExportData writes them. Within a
                    // group, the calls run in sequence, for example User, then Group, then Member.
                    if (this.cbSystemConfig.Checked) // 还原 系统配置 数据。
                    {
                        // SelectNodes returns an empty list, not null, when the file has no
                        // element at the path. So a section that is checked but missing from the
                        // file passes an empty list on to the restore call.
                        System.Xml.XmlNodeList xnl配置数据 = xmlDoc.SelectNodes("/Root/SystemConfig");
                        IOD.RestoreSystemConfig(Connection, xnl配置数据);
                    }
                    if (this.cbNewsKey.Checked) // 还原 数据关键字 数据。
                    {
                        System.Xml.XmlNodeList xnl数据关键字 = xmlDoc.SelectNodes("/Root/NewsKey");
                        IOD.RestoreNewsKey(Connection, xnl数据关键字);
                    }

                    if (this.cbNewsPickConfig.Checked) // 还原 数据提取器配置 数据。
                    {
                        System.Xml.XmlNodeList xnl数据提取器 = xmlDoc.SelectNodes("/Root/NewsPickConfig");
                        IOD.RestoreNewsPickConfig(Connection, xnl数据提取器);
                    }

                    // One check box restores three elements in sequence: users, then groups, then
                    // the links between users and groups.
                    if (this.cbUser.Checked) // 还原 用户 数据。
                    {
                        System.Xml.XmlNodeList xnl用户 = xmlDoc.SelectNodes("/Root/User");
                        IOD.RestoreUser(Connection, xnl用户);
                        System.Xml.XmlNodeList xnl用户组 = xmlDoc.SelectNodes("/Root/Group");
                        IOD.RestoreGroup(Connection, xnl用户组);
                        System.Xml.XmlNodeList xnl用户组与用户的关联 = xmlDoc.SelectNodes("/Root/Member");
                        IOD.RestoreMember(Connection, xnl用户组与用户的关联);
                    }

                    if (this.cbNewsClass.Checked) // 还原 数据类别 数据。
                    {
                        System.Xml.XmlNodeList xnl数据类别 = xmlDoc.SelectNodes("/Root/NewsClass");
                        IOD.RestoreNewsClass(Connection, xnl数据类别);
                        System.Xml.XmlNodeList xnl数据类别权限 = xmlDoc.SelectNodes("/Root/NewsClassSecurity");
                        IOD.RestoreNewsClassSecurity(Connection, xnl数据类别权限);
                    }

                    if (this.cbUploadFile.Checked) // 还原 附件管理 数据。
                    {
                        System.Xml.XmlNodeList xnl附件管理类别 = xmlDoc.SelectNodes("/Root/UploadFileClass");
                        IOD.RestoreUploadFileClass(Connection, xnl附件管理类别);
                        System.Xml.XmlNodeList xnl附件管理 = xmlDoc.SelectNodes("/Root/UploadFile");
                        IOD.RestoreUploadFile(Connection, xnl附件管理);
                    }

                    // The log check box covers the log rows, the log configuration and the
                    // log-saving configuration, in that order.
                    if (this.cbLog.Checked) // 还原 日志管理 数据。
                    {
                        System.Xml.XmlNodeList xnl日志管理 = xmlDoc.SelectNodes("/Root/Log");
                        IOD.RestoreLog(Connection, xnl日志管理);
                        System.Xml.XmlNodeList xnl日志管理配置 = xmlDoc.SelectNodes("/Root/LogConfig");
                        IOD.RestoreLogConfig(Connection, xnl日志管理配置);
                        System.Xml.XmlNodeList xnl日志保存方式管理 = xmlDoc.SelectNodes("/Root/LogSaveConfig");
                        IOD.RestoreLogSaveConfig(Connection, xnl日志保存方式管理);
                    }

                    // The news check box covers the news items, then their scores, then their
                    // reviews.
                    if (this.cbNews.Checked) // 还原 数据管理 数据。
                    {
                        System.Xml.XmlNodeList xnl数据管理 = xmlDoc.SelectNodes("/Root/News");
                        IOD.RestoreNews(Connection, xnl数据管理);
                        System.Xml.XmlNodeList xnl数据评分 = xmlDoc.SelectNodes("/Root/NewsScore");
                        IOD.RestoreNewsScore(Connection, xnl数据评分);
                        System.Xml.XmlNodeList xnl数据批评 = xmlDoc.SelectNodes("/Root/NewsReview");
                        IOD.RestoreNewsReview(Connection, xnl数据批评);
                    }
                }
                finally
                {
                    Connection.Close();
                }
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(System.EventArgs e)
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
            this.step1_btnNext.Click += new System.EventHandler(this.step1_btnNext_Click);
            this.step2_btnPre.Click += new System.EventHandler(this.step2_btnPre_Click);
            this.step2_btnNext.Click += new System.EventHandler(this.step2_btnNext_Click);
            this.step3_btnPre.Click += new System.EventHandler(this.step3_btnPre_Click);
            this.btnInput.Click += new System.EventHandler(this.btnInput_Click);
            this.Load += new System.EventHandler(this.Page_Load);      
        }
        #endregion

        /// <summary>
        /// Step one resolves the name exactly as btnInput_Click does, then reads the file's
        /// version. The view moves to step two only when reading succeeds.
        /// </summary>
        private void step1_btnNext_Click(object sender, System.EventArgs e)
        {
            string FileName = System.IO.Path.Combine(Define.WebStationRootPath, this.editSaveFile.Text.Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar).TrimStart(System.IO.Path.DirectorySeparatorChar));
            // A path outside the root and a missing file give the same "not found" alert. This
            // check, unlike the export page's, needs the file to exist.
            if (!IsInsideRoot(FileName) || !System.IO.File.Exists(FileName))
            {
                RegisterStartupScript("", "<script language='javascript'>alert('没有找到指定的文件。');</script>");
                return;
            }

            VersionInfo Version = null;
            try
            {
                // GetVersion throws on a file that is not a backup, a damaged file or a too-new
                // version. The exception message is shown in an alert.
                Version = GetVersion(FileName);
            }
            catch (System.Exception ex)
            {
                this.RegisterStartupScript("MessageBox", "<script language=\"javascript\">\r\n" +
                    "alert(\"" + ex.Message.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\");\r\n" +
                    "</script>");
                return;
            }

            this.lDataTime.Text = Version.DataTime.ToString();
            // The stored description goes through Alrolix.Web.TextToHtml before it is placed in
            // the Literal, which writes its text into the page as it is.
            this.lDescription.Text = Alrolix.Web.TextToHtml(Version.Description);
            this.step1.Visible = false;
            this.step2.Visible = true;
        }

        /// <summary>
        /// The two step-two buttons and the step-three back button only toggle panel visibility.
        /// They do not read the file or recheck anything.
        /// </summary>
        private void step2_btnPre_Click(object sender, System.EventArgs e)
        {
            this.step1.Visible = true;
            this.step2.Visible = false;
        }

        private void step2_btnNext_Click(object sender, System.EventArgs e)
        {
            this.step2.Visible = false;
            this.step3.Visible = true;
        }

        private void step3_btnPre_Click(object sender, System.EventArgs e)
        {
            this.step2.Visible = true;
            this.step3.Visible = false;
        }

        /// <summary>
        /// Does not trust step one: the path is rebuilt from the text box and checked again.
        /// Restore then repeats the version check.
        /// </summary>
        private void btnInput_Click(object sender, System.EventArgs e)
        {
            if (!this.IsValid)
            {
                return;
            }
            // Uses the same mapping as step one: separators are normalised, leading ones are
            // stripped so Path.Combine keeps the root, and the result goes under
            // WebStationRootPath. For example, "/data/b.xml" becomes "data\b.xml" under the root.
            string FileName = System.IO.Path.Combine(Define.WebStationRootPath, this.editSaveFile.Text.Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar).TrimStart(System.IO.Path.DirectorySeparatorChar));
            if (!IsInsideRoot(FileName) || !System.IO.File.Exists(FileName))
            {
                RegisterStartupScript("", "<script language='javascript'>alert('没有找到指定的文件，导入失败。');</script>");
                return;
            }

            try
            {
                this.Restore(FileName);
            }
            catch (System.Exception ex)
            {
                // Backslashes, then double quotes, are escaped so the exception message stays
                // inside the JavaScript string passed to alert.
                RegisterStartupScript("MessageBox", "<script language=\"javascript\">\r\n" +
                    "alert(\"" + ex.Message.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\");\r\n" +
                    "</script>");
                return;
            }

            //操作成功
            RegisterStartupScript("", "<script language='javascript'>alert('导入数据成功。');document.location='../rbottom.aspx';</script>");
        }

        /// <summary>
        /// 判断文件是否位于网站根目录之内。
        /// </summary>
        private static bool IsInsideRoot(string FileName)
        {
            // Any exception while resolving either path counts as outside the root.
            try
            {
                string root = Define.WebStationRootPath;
                // An empty root falls back to the current directory. The forced trailing separator
                // stops a root of "D:\web" from accepting "D:\web2\x.xml".
                string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                string fullPath = System.IO.Path.GetFullPath(FileName);
                // Compares full paths, so "..\" segments are resolved before the prefix test. The
                // comparison ignores case.
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

    }
}
