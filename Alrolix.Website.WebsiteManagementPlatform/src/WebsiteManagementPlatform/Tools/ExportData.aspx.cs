/*
 * Writes an administrator-chosen subset of the site's database to an XML backup file under the web
 * site root. Page_Load checks the login and the administrators-group membership on every request.
 * btnOutput_Click turns the entered name into a path, runs it through IsInsideRoot and an
 * existence check, and then calls Backup. Backup opens its own connection and writes one Root
 * element, first the version block and then one child element per table. The check boxes choose
 * which tables are written.
 */
using System;
using System.Xml;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Alrolix.Website.WebsiteManagementPlatform.Tools
{
    /// <summary>
    /// 导出数据页面。
    /// </summary>
    public class ExportData : System.Web.UI.Page
    {
        /// <summary>
        /// Each check box turns on a fixed group of elements in Backup. cbUser writes User, Group
        /// and Member; cbNewsClass writes NewsClass and NewsClassSecurity; cbUploadFile writes
        /// UploadFileClass and UploadFile; cbLog writes Log, LogConfig and LogSaveConfig; cbNews
        /// writes News, NewsScore and NewsReview.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox cbNewsClass;
        protected System.Web.UI.WebControls.CheckBox cbNews;
        protected System.Web.UI.WebControls.CheckBox cbSystemConfig;
        protected System.Web.UI.WebControls.CheckBox cbNewsKey;
        protected System.Web.UI.WebControls.CheckBox cbUploadFile;
        protected System.Web.UI.WebControls.CheckBox cbLog;
        protected System.Web.UI.WebControls.CheckBox cbNewsPickConfig;
        protected System.Web.UI.WebControls.TextBox editDescription;
        protected System.Web.UI.WebControls.TextBox editSaveFile;
        protected System.Web.UI.WebControls.Button btnOutput;
        protected System.Web.UI.WebControls.CheckBox cbUser;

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
        /// Runs on every request, postbacks included, before the button handler. The connection
        /// field is opened only for the login and group lookups and is closed again before the
        /// method returns.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            UserConnection = new Alrolix.Website.User.User(Connection);

            #region 检查登陆
            // An anonymous request returns here before the connection is ever opened, so
            // LoginUserInfo and LoginUserGroupInfo stay null.
            if (!this.User.Identity.IsAuthenticated)
            {//没有登陆
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "../login.aspx", 0, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            // Every exit after this point passes through the finally block, so the connection is
            // closed whether the lookups succeed or throw.
            Connection.Open();
            try
            {
                // The identity name is parsed as a Guid. A name that is not in Guid format throws
                // FormatException, and that lands in the catch below like any failed login check.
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
            // Only members of User.Administrators pass. Any other user gets the warning, and
            // Page_Load stops here.
            if (!Alrolix.Website.User.GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators, LoginUserGroupInfo))
            {
                MessageBox.Show("操作失败，原因是：您不是“系统管理员组”用户，所以禁止访问此页面。", "", "", 0, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            #endregion

            if (!IsPostBack)
            {
                // The postback goes ahead only when the client-side Accept() returns true. The
                // attribute is set on the first load only, and view state carries it across
                // postbacks.
                this.btnOutput.Attributes["onclick"] = "return Accept();";
            }
        }

        /// <summary>
        /// 备份数据到指定的文件。
        /// </summary>
        /// <param name="FileName">指定的输出文件名。</param>
        public void Backup(string FileName)
        {
            ImportOrExportData IOD = new ImportOrExportData();
            // Backup uses a local connection of its own, not the page's Connection field. This
            // lets it be called without Page_Load having opened anything.
            System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
            Connection.Open();
            try
            {
                // The XmlTextWriter creates the file at FileName. The caller has already refused
                // names that exist, so nothing is overwritten through this page.
                XmlTextWriter writer = new XmlTextWriter(FileName, System.Text.Encoding.UTF8);
                try
                {
                    writer.Formatting = Formatting.Indented;

                    writer.WriteStartElement("Root");

                    IOD.WriteVersion(writer, TWMPVersion, this.editDescription.Text);

                    // The sections are written in a fixed order, each wrapped in its own element
                    // directly under Root. ImportData looks them up by these same element names.
                    if (this.cbSystemConfig.Checked)
                    {
                        writer.WriteStartElement("SystemConfig");
                        IOD.BackupSystemConfig(Connection, writer);
                        writer.WriteEndElement();
                    }

                    if (this.cbNewsKey.Checked)
                    {
                        writer.WriteStartElement("NewsKey");
                        IOD.BackupNewsKey(Connection, writer);
                        writer.WriteEndElement();
                    }

                    if (this.cbNewsPickConfig.Checked)
                    {
                        writer.WriteStartElement("NewsPickConfig");
                        IOD.BackupNewsPickConfig(Connection, writer);
                        writer.WriteEndElement();
                    }

                    if (this.cbUser.Checked)
                    {
                        writer.WriteStartElement("User");
                        IOD.BackupUser(Connection, writer);
                        writer.WriteEndElement();

                        writer.WriteStartElement("Group");
                        IOD.BackupGroup(Connection, writer);
                        writer.WriteEndElement();

                        writer.WriteStartElement("Member");
                        IOD.BackupMember(Connection, writer);
                        writer.WriteEndElement();
                    }

                    if (this.cbNewsClass.Checked)
                    {
                        writer.WriteStartElement("NewsClass");
                        IOD.BackupNewsClass(Connection, writer);
                        writer.WriteEndElement();

                        writer.WriteStartElement("NewsClassSecurity");
                        IOD.BackupNewsClassSecurity(Connection, writer);
                        writer.WriteEndElement();
                    }

                    if (this.cbUploadFile.Checked)
                    {
                        writer.WriteStartElement("UploadFileClass");
                        IOD.BackupUploadFileClass(Connection, writer);
                        writer.WriteEndElement();

                        writer.WriteStartElement("UploadFile");
                        IOD.BackupUploadFile(Connection, writer);
                        writer.WriteEndElement();
                    }

                    if (this.cbLog.Checked)
                    {
                        writer.WriteStartElement("Log");
                        IOD.BackupLog(Connection, writer);
                        writer.WriteEndElement();

                        writer.WriteStartElement("LogConfig");
                        IOD.BackupLogConfig(Connection, writer);
                        writer.WriteEndElement();

                        writer.WriteStartElement("LogSaveConfig");
                        IOD.BackupLogSaveConfig(Connection, writer);
                        writer.WriteEndElement();
                    }

                    if (this.cbNews.Checked)
                    {
                        writer.WriteStartElement("News");
                        IOD.BackupNews(Connection, writer);
                        writer.WriteEndElement();

                        writer.WriteStartElement("NewsScore");
                        IOD.BackupNewsScore(Connection, writer);
                        writer.WriteEndElement();

                        writer.WriteStartElement("NewsReview");
                        IOD.BackupNewsReview(Connection, writer);
                        writer.WriteEndElement();
                    }

                    // Closes Root. The document is only complete once this line and the Close in
                    // the finally block have both run.
                    writer.WriteEndElement();
                }
                finally
                {
                    // The writer is closed even when a section throws, so a partly written file
                    // can stay on disk. Because of the existence check, that name is then refused
                    // on the next export.
                    writer.Close();
                }
            }
            finally
            {
                Connection.Close();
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
            this.btnOutput.Click += new System.EventHandler(this.btnOutput_Click);
            this.Load += new System.EventHandler(this.Page_Load);      
        }
        #endregion
        /// <summary>
        /// Handles the export button. It returns early on failed page validation, an invalid path
        /// or an existing file, and each failure is reported through a startup alert script.
        /// </summary>
        private void btnOutput_Click(object sender, System.EventArgs e)
        {
            if (!this.IsValid)
            {
                return;
            }
            // Alternate separators are turned into the primary one, and leading separators are
            // stripped. Without the strip, Path.Combine would return the rooted second path and
            // drop the root. For example, with '\' as the separator, "/backup/a.xml" becomes
            // "\backup\a.xml", then "backup\a.xml", and is combined under WebStationRootPath.
            string FileName = System.IO.Path.Combine(Define.WebStationRootPath, this.editSaveFile.Text.Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar).TrimStart(System.IO.Path.DirectorySeparatorChar));
            // This runs after Combine, so a name such as "..\x.xml", which resolves to a path
            // outside the root, is rejected here.
            if (!IsInsideRoot(FileName))
            {
                RegisterStartupScript("", "<script language='javascript'>alert('导出失败，原因是指定的文件名无效，请重新指定一个有效的文件名。');</script>");
                return;
            }
            // Existing files are never replaced; the export stops with an alert instead.
            if (System.IO.File.Exists(FileName))
            {
                RegisterStartupScript("", "<script language='javascript'>alert('导出失败，原因是重名的文件已经存在，禁止覆盖现有的文件，请重新指定一个有效的文件名。');</script>");
                return;
            }
            try
            {
                this.Backup(FileName);
            }
            catch (System.Exception ex)
            {
                // Backslashes are escaped first, then double quotes, so the exception text stays
                // inside the JavaScript string literal. If quotes were escaped first, the
                // backslashes added for them would be doubled.
                this.RegisterStartupScript("MessageBox", "<script language=\"javascript\">\r\n" +
                    "alert(\"" + ex.Message.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\");\r\n" +
                    "</script>");
                return;
            }

            //操作成功
            RegisterStartupScript("", "<script language='javascript'>alert('导出数据成功。');document.location='../rbottom.aspx';</script>");
        }

        /// <summary>
        /// 判断文件是否位于网站根目录之内。
        /// </summary>
        private static bool IsInsideRoot(string FileName)
        {
            // Any exception thrown by GetFullPath, for example on a malformed path, counts as
            // outside the root and gives false.
            try
            {
                string root = Define.WebStationRootPath;
                // An empty root falls back to the current directory. A trailing separator is
                // forced onto the base path, so for a root of "C:\site" the base is "C:\site\",
                // and "C:\site2\a.xml" does not match by prefix.
                string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                string fullPath = System.IO.Path.GetFullPath(FileName);
                // Both sides are full paths, so ".." segments are already resolved.
                // "C:\site\..\x.xml" becomes "C:\x.xml" and fails. The comparison ignores case.
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

    }
}
