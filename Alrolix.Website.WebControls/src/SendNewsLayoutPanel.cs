/*
 * A Panel that lets a visitor post a news item. On load it takes the category from the request
 * when configured, registers a client script that blocks submission while subject or author is
 * blank, and hooks the submit button's click. On click, uploaded files are checked as a group,
 * deleted if any fails, then saved and registered one by one into UploadFiles. The body control is
 * then rendered to HTML, where form controls can be swapped for static markup that consumes
 * UploadFiles in order through FilesUseIndex. After the Sending event and server checks the news
 * is added, and failures go to SendError when it has handlers, otherwise to the error label or a
 * message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.Pages;
using Alrolix.Website.News;
using Alrolix.WebControls.Upload;

namespace Alrolix.Website.WebControls
{
    /// <summary>
    /// 发布新闻面板，根据指定的页面布局显示新闻内容。
    /// </summary>
    [System.Web.UI.ToolboxData(@"<{0}:SendNewsLayoutPanel runat=server SubjectTextBoxID=""News_Subject"" AuthorTextBoxID=""News_Author"" BodyPanelID=""SendNewsPanel_BodyPanel"" ErrorMessageLabelID=""SendNewsPanel_ErrorMessage"" SubmitButtonID=""News_Submit"">
<table style=""width: 100%; height: 100%"">
	<tr>
		<td style=""white-space: nowrap;"">标题：</td>
		<td style=""WIDTH: 100%; white-space: nowrap;""><asp:TextBox ID=""News_Subject"" runat=""server"" MaxLength=""255""></asp:TextBox></td>
	</tr>
	<tr>
		<td style=""white-space: nowrap;"">昵称：</td>
		<td style=""WIDTH: 100%; white-space: nowrap;""><asp:TextBox ID=""News_Author"" runat=""server"" MaxLength=""20"">游客</asp:TextBox></td>
	</tr>
	<tr>
		<td style=""white-space: nowrap;"">正文：</td>
		<td>&nbsp;</td>
	</tr>
	<tr>
		<td colspan=""2"" style=""height: 100%""><asp:Panel ID=""SendNewsPanel_BodyPanel"" runat=""server"" ><INPUT type=""file"" name=""file""><asp:TextBox ID=""News_Body"" runat=""server"" Height=""100%"" TextMode=""MultiLine"" Width=""100%""></asp:TextBox></asp:Panel>
</td>
	</tr>
	<tr>
		<td style=""white-space: nowrap; color: red;"" colspan=""2""><asp:Label ID=""SendNewsPanel_ErrorMessage"" runat=""server"" EnableViewState=""False""></asp:Label></td>
	</tr>
	<tr>
		<td align=""center"" colspan=""2""><{0}:Button ID=""News_Submit"" runat=""server"" CausesValidation=""False"" Text=""发布"" /></td>
	</tr>
</table>
</{0}:SendNewsLayoutPanel>")]
    [DefaultEvent("SendSuccess")]
    public partial class SendNewsLayoutPanel : Panel
    {
        #region 属性
        /// <summary>
        /// 页面对象。
        /// </summary>
        [Browsable(false)]
        public Alrolix.Website.Pages.Page Page
        {
            get
            {
                // The as-cast yields null when the hosting page is not this derived page type;
                // OnLoad and the click handler dereference the result without a check, so the
                // panel expects to sit on such a page.
                return base.Page as Alrolix.Website.Pages.Page;
            }
        }

        #region 新闻分类编号
        /// <summary>
        /// 新闻分类编号，信息将发布到这个分类中。
        /// </summary>
        [Category("Data")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Guid), "00000000-0000-0000-0000-000000000000")]
        [Description("新闻分类编号，信息将发布到这个分类中。")]
        public Guid NewsClassID
        {
            get
            {
                return this._NewsClassID;
            }
            set
            {
                this._NewsClassID = value;
            }
        }
        // Guid.Empty until set in markup or, when UseParameter is true, replaced in OnLoad by a
        // GUID read from the request.
        private Guid _NewsClassID = Guid.Empty;
        #endregion 新闻分类编号

        #region 新闻分类编号URL参数名
        /// <summary>
        /// URL 参数名，通过此参数传递查询条件。
        /// </summary>
        [Category("Data")]
        [NotifyParentProperty(true)]
        [DefaultValue("classid")]
        [Description("URL 参数名，通过此参数传递查询条件。")]
        public string NewsClassIDParameterName
        {
            get
            {
                return this._NewsClassIDParameterName;
            }
            set
            {
                this._NewsClassIDParameterName = value;
            }
        }
        // Looked up through the HttpRequest indexer in OnLoad, so a value of that name in the
        // query string, form, cookies or server variables can supply the category.
        private string _NewsClassIDParameterName = "classid";
        #endregion 新闻分类编号URL参数名

        #region 指示是否使用由 GET/POST 方法提交的参数
        /// <summary>
        /// 指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）
        /// </summary>
        [Category("Data")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [Description("指示是否使用由 GET/POST 方法提交的参数。（当取值为 True 时，属性 NewsClassID 设置的值可能被传递的参数替代）")]
        public bool UseParameter
        {
            get
            {
                return this._UseParameter;
            }
            set
            {
                this._UseParameter = value;
            }
        }
        // Read only in OnLoad; when false the request is never consulted and NewsClassID keeps its
        // configured value.
        private bool _UseParameter = false;
        #endregion 指示是否使用由 GET/POST 方法提交的参数

        #region （发布新闻时）“标题”文本框 ID

        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为新闻标题。
        /// </summary>
        [Category("Data")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为新闻标题。")]
        public string SubjectTextBoxID
        {
            get { return this._SubjectTextBoxID; }
            set { this._SubjectTextBoxID = value; }
        }
        // Required: the click handler throws when this is null, empty or whitespace.
        private string _SubjectTextBoxID = "";

        private TextBox SubjectTextBox
        {
            get
            {
                // FindControl runs again on every access, and the result is null both when no
                // control has the ID and when the control found is not a TextBox.
                System.Web.UI.Control o = FindControl(SubjectTextBoxID);
                if (o is TextBox)
                {
                    return (TextBox)o;
                }
                return null;
            }
        }
        #endregion

        #region （当发布新闻时）“昵称”文本框 ID
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为昵称。
        /// </summary>
        [Category("Data")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为昵称。")]
        public string AuthorTextBoxID
        {
            get { return this._AuthorTextBoxID; }
            set { this._AuthorTextBoxID = value; }
        }
        // Optional in configuration, but a blank ID leaves the author name empty in the click
        // handler, which then rejects the post with Error_AuthorIsEmpty.
        private string _AuthorTextBoxID = "";

        private TextBox AuthorTextBox
        {
            get
            {
                // Same lookup rule as SubjectTextBox: null when the ID is missing or names a
                // control of another type.
                System.Web.UI.Control o = FindControl(AuthorTextBoxID);
                if (o is TextBox)
                {
                    return (TextBox)o;
                }
                return null;
            }
        }
        #endregion

        #region （发布新闻时）“正文”编辑控件 ID
        /// <summary>
        /// 指示查找符合这个 ID 的 Panel 控件，然后从中获取控件输出 HTML 内容作为新闻正文。
        /// </summary>
        [Category("Data")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Description("指示查找符合这个 ID 的 Panel 控件，然后从中获取控件输出 HTML 内容作为新闻正文。")]
        public string BodyPanelID
        {
            get
            {
                return this._BodyPanelID;
            }
            set
            {
                this._BodyPanelID = value;
            }
        }
        // Required by the click handler, which calls FindControl itself and renders whatever
        // control it finds, so no type check applies here.
        private string _BodyPanelID = "";
        #endregion 发布新闻的“正文”编辑控件 ID

        #region （发布新闻时）错误信息 Label 控件 ID

        /// <summary>
        /// 指示查找符合这个 ID 的 Label 控件，然后用其显示错误信息。
        /// </summary>
        [Category("Data")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Description("指示查找符合这个 ID 的 Label 控件，然后用其显示错误信息。")]
        public string ErrorMessageLabelID
        {
            get { return this._ErrorMessageLabelID; }
            set { this._ErrorMessageLabelID = value; }
        }
        private string _ErrorMessageLabelID = "";

        private Label ErrorMessageLabel
        {
            get
            {
                // Null when not found or not a Label; the error paths and OnLoad write to it
                // directly when SendError has no handlers.
                System.Web.UI.Control o = FindControl(ErrorMessageLabelID);
                if (o is Label)
                {
                    return (Label)o;
                }
                return null;
            }
        }
        #endregion

        #region （发布新闻时）“提交” Button 控件 ID
        /// <summary>
        /// 指示这个 Button 控件是用于提交新闻信息的按钮。
        /// </summary>
        [Category("Data")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Description("指示这个 Button 控件是用于提交新闻信息的按钮。")]
        public string SubmitButtonID
        {
            get { return this._SubmitButtonID; }
            set { this._SubmitButtonID = value; }
        }
        private string _SubmitButtonID = "";
        private Button SubmitButton
        {
            get
            {
                // Null when the ID names nothing or a non-Button control; OnLoad sets its onclick
                // attribute and attaches the click handler to it.
                System.Web.UI.Control o = FindControl(SubmitButtonID);
                if (o is Button)
                {
                    return (Button)o;
                }
                return null;
            }
        }
        #endregion

        #region 发布之前(_Sending)
        // Raised by the click handler only after uploads have been saved and the body rendered; a
        // handler that sets Cancel to true stops the post before the subject, author and body
        // checks.
        private event System.ComponentModel.CancelEventHandler _Sending;
        /// <summary>
        /// 当单击发布按钮但还未发出提交业务请求时触发。
        /// </summary>
        public event System.ComponentModel.CancelEventHandler Sending
        {
            add
            {
                _Sending += value;
            }
            remove
            {
                _Sending -= value;
            }
        }
        #endregion 发布之前(_Sending)

        #region 发布成功时(_SendSuccess)
        // Raised after AddNews returns and before the redirect to ReturnURL or the success
        // message.
        private event EventHandler _SendSuccess;
        /// <summary>
        /// 当发布新闻成功时触发。
        /// </summary>
        public event EventHandler SendSuccess
        {
            add
            {
                _SendSuccess += value;
            }
            remove
            {
                _SendSuccess -= value;
            }
        }
        #endregion 发布成功时(_SendSuccess)

        #region 执行数据库操作出现错误时(_SendError)
        // When any handler is attached, every error raised by the click handler is passed here
        // instead of being written to the error label or shown in a message box.
        private event ErrorEventHandler _SendError;
        /// <summary>
        /// 当执行数据库操作出现错误时触发。
        /// </summary>
        public event ErrorEventHandler SendError
        {
            add
            {
                _SendError += value;
            }
            remove
            {
                _SendError -= value;
            }
        }
        #endregion 执行数据库操作出现错误时(_SendError)

        #region 指示当发布新闻成功返回此 URL
        /// <summary>
        /// 指示当发布新闻成功返回此 URL。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("")]
        [Description("指示当发布新闻成功返回此 URL。")]
        public string ReturnURL
        {
            get { return this._ReturnURL; }
            set { this._ReturnURL = value; }
        }
        // An empty value means no redirect: the click handler shows Error_Success in a message box
        // instead.
        private string _ReturnURL = "";
        #endregion 指示当发布新闻成功返回此 URL

        #region “标题”为空时显示此提示信息。
        /// <summary>
        /// “标题”为空时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("必须填写“标题”。")]
        [Description("“标题”为空时显示此提示信息。")]
        public string Error_SubjectIsEmpty
        {
            get { return this._Error_SubjectIsEmpty; }
            set { this._Error_SubjectIsEmpty = value; }
        }
        // Used twice: shown by the server-side check and HTML-encoded into the client script that
        // OnLoad registers.
        private string _Error_SubjectIsEmpty = "必须填写“标题”。";
        #endregion “标题”为空时显示此提示信息。

        #region “昵称”为空时显示此提示信息。
        /// <summary>
        /// “昵称”为空时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("必须填写“昵称”。")]
        [Description("“昵称”为空时显示此提示信息。")]
        public string Error_AuthorIsEmpty
        {
            get { return this._Error_AuthorIsEmpty; }
            set { this._Error_AuthorIsEmpty = value; }
        }
        // Also embedded HTML-encoded in the client script, where it is shown when the author box
        // holds only whitespace.
        private string _Error_AuthorIsEmpty = "必须填写“昵称”。";
        #endregion “昵称”为空时显示此提示信息。

        #region “正文”为空时显示此提示信息。
        /// <summary>
        /// “正文”为空时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("必须填写“正文”。")]
        [Description("“正文”为空时显示此提示信息。")]
        public string Error_BodyIsEmpty
        {
            get { return this._Error_BodyIsEmpty; }
            set { this._Error_BodyIsEmpty = value; }
        }
        // Only checked on the server, against the rendered body HTML after any control
        // replacement.
        private string _Error_BodyIsEmpty = "必须填写“正文”。";
        #endregion “正文”为空时显示此提示信息。

        #region “发布新闻成功”时显示此提示信息。
        /// <summary>
        /// 当发布新闻成功时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("发布新闻成功。")]
        [Description("当发布新闻成功时显示此提示信息。")]
        public string Error_Success
        {
            get { return this._Error_Success; }
            set { this._Error_Success = value; }
        }
        // Shown in a message box after a successful post when ReturnURL is empty.
        private string _Error_Success = "发布新闻成功。";
        #endregion “发布新闻成功”时显示此提示信息。
        #region “禁止上传此类型文件”时显示此提示信息。
        /// <summary>
        /// 当超出允许上传文件类型时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("禁止上传此类型文件。")]
        [Description("当超出允许上传文件类型时显示此提示信息。")]
        public string Error_FileTypeError
        {
            get { return this._Error_FileTypeError; }
            set { this._Error_FileTypeError = value; }
        }
        // Reported when an upload's extension is not in the accepted list checked by
        // IsValidUploadFileType.
        private string _Error_FileTypeError = "禁止上传此类型文件。";
        #endregion “禁止上传此类型文件”时显示此提示信息。
        #region “禁止上传空（0 字节）文件”时显示此提示信息。
        /// <summary>
        /// 上传文件为空（0 字节）时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("禁止上传空（0 字节）文件。")]
        [Description("上传文件为空（0 字节）时显示此提示信息。")]
        public string Error_FileIsEmpty
        {
            get { return this._Error_FileIsEmpty; }
            set { this._Error_FileIsEmpty = value; }
        }
        // Reported when an upload has length 0; this check runs before the size and type checks.
        private string _Error_FileIsEmpty = "禁止上传空（0 字节）文件。";
        #endregion “禁止上传空（0 字节）文件”时显示此提示信息。
        #region “上传的文件长度超过{0}字节”时显示此提示信息。
        /// <summary>
        /// 当上传的文件长度超过最大长度时显示此提示信息（其中{0}用属性“UploadFileMaxSize”的实际值替换）。
        /// </summary>
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue("上传的文件长度超过{0}字节。")]
        [Description("当上传的文件长度超过最大长度时显示此提示信息（其中{0}用属性“UploadFileMaxSize”的实际值替换）。")]
        public string Error_FileSizeError
        {
            get { return this._Error_FileSizeError; }
            set { this._Error_FileSizeError = value; }
        }
        // Passed to string.Format with UploadFileMaxSize as the only argument; for a limit of
        // 1048576 the {0} becomes 1048576, and any other brace pair that is not a valid
        // placeholder makes Format throw.
        private string _Error_FileSizeError = "上传的文件长度超过{0}字节。";
        #endregion “上传的文件长度超过{0}字节”时显示此提示信息。

        #region 是否执行文本框替换
        /// <summary>
        /// 指示是否执行文本编辑控件替换，即用 span 元素替换 TextBox 等控件。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("指示是否执行文本编辑控件替换，即用 span 元素替换 TextBox 等控件。")]
        public bool ReplaceControls
        {
            get { return this._ReplaceControls; }
            set { this._ReplaceControls = value; }
        }
        // When true, the click handler passes the rendered body through ReplaceInputControls
        // before the Sending event.
        private bool _ReplaceControls = false;
        #endregion 是否执行文本框替换
        #region 设置多个用户选择项之间的分隔符
        /// <summary>
        /// 一个字符串，指示串联的用户选择项之间插入此分隔符（当属性 ReplaceControls 为 true 时）。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("；")]
        [Description("一个字符串，指示串联的用户选择项之间插入此分隔符（当属性 ReplaceControls 为 true 时）。")]
        public string Separator
        {
            get { return this._Separator; }
            set { this._Separator = value; }
        }
        // Joins the texts of several selected options in a replaced select; options A and B both
        // selected become "A；B".
        private string _Separator = "；";
        #endregion 设置多个用户选择项之间的分隔符
        #endregion 属性

        private void TextButton_Click(object sender, System.EventArgs e)
        {
            // Starts each click with an empty list, so the file inputs replaced later map only to
            // files saved by this request.
            UploadFiles.Clear();
            //处理文件上传
            //获取上传数据集合
            UploadFile _UploadFile;
            Upload up = new Upload();
            // A null collection skips all file handling and goes straight to reading the subject,
            // author and body.
            UploadFileCollection _UploadFileCollection = up.GetUploadedFileCollection(UploadFileControlName);
            //文件检查
            if (_UploadFileCollection != null)
            {
                //先进行文件检查。
                bool _IsUploadFileError = false;
                string _UploadFileErrorMessage = "";
                // The collection is cast to ArrayList for enumeration, so a collection of another
                // runtime type would throw InvalidCastException here.
                foreach (UploadFile __UploadFile in (System.Collections.ArrayList)_UploadFileCollection)
                {
                    if (__UploadFile != null)
                    {
                        // Entries with no FullName are skipped by this pass and by the save pass
                        // alike.
                        if (__UploadFile.FullName != null && __UploadFile.FullName != string.Empty)
                        {
                            string _FileName = System.IO.Path.GetFileName(__UploadFile.FullNameOnClient);
                            string _ExtensionName = System.IO.Path.GetExtension(_FileName);
                            string _NewFileName = this.Page.FileConnection.GetNewFileName(_ExtensionName);
                            // Checks run in the order empty, too large, wrong type, and the first
                            // failing file ends the scan with that message.
                            if (__UploadFile.Length == 0)
                            {
                                _IsUploadFileError = true;
                                _UploadFileErrorMessage = Error_FileIsEmpty;
                                break;
                            }
                            // -1 disables the limit; with a limit of 1000 a 1000-byte file passes
                            // and a 1001-byte file fails. A limit of 0 rejects every file, since
                            // empty ones are already caught above.
                            if (this.UploadFileMaxSize != -1)
                            {
                                if (__UploadFile.Length > UploadFileMaxSize)
                                {
                                    _IsUploadFileError = true;
                                    _UploadFileErrorMessage = string.Format(Error_FileSizeError, UploadFileMaxSize);
                                    break;
                                }
                            }
                            // The extension comes from the client file name, so "photo.JPG" yields
                            // ".JPG", which IsValidUploadFileType lowers and trims to "jpg".
                            if (IsValidUploadFileType(_ExtensionName) == false)
                            {
                                _IsUploadFileError = true;
                                _UploadFileErrorMessage = Error_FileTypeError;
                                break;
                            }
                        }
                    }
                }
                // On any failure every file in the collection that exists at its FullName is
                // deleted, not only the one that failed, and nothing is saved or registered.
                if (_IsUploadFileError == true)
                {
                    //出错时删除已经上传的文件。
                    foreach (UploadFile __UploadFile in (System.Collections.ArrayList)_UploadFileCollection)
                    {
                        if (__UploadFile != null)
                        {
                            if (__UploadFile.FullName != null && __UploadFile.FullName != string.Empty && System.IO.File.Exists(__UploadFile.FullName))
                            {
                                System.IO.File.Delete(__UploadFile.FullName);
                            }
                        }
                    }
                    if (this._SendError != null)
                    {
                        this._SendError(this, new ErrorEventArgs(_UploadFileErrorMessage));
                    }
                    else
                    {
                        ErrorMessageLabel.Text = _UploadFileErrorMessage;
                    }
                    // Returning here means no news item is added for this click.
                    return;
                }
                //real write file to disk.
                System.Random _Random = new Random();
                foreach (UploadFile __UploadFile in (System.Collections.ArrayList)_UploadFileCollection)
                {
                    if (__UploadFile != null)
                    {
                        if (__UploadFile.FullName != null && __UploadFile.FullName != String.Empty)
                        {
                            string _FileName = System.IO.Path.GetFileName(__UploadFile.FullNameOnClient);
                            string _ExtensionName = System.IO.Path.GetExtension(_FileName);
                            // The stored name becomes a parenthesised timestamp using the 12-hour
                            // hh field, then the random number, then the extension; it is passed
                            // to AddFile, while the file itself is written to _NewFileName.
                            _FileName = System.DateTime.Now.ToString("(yyyyMMddhhmmss)") + _Random.Next(99999) + _ExtensionName;
                            // The path that SaveAs writes to and that the catch below deletes if a
                            // later step fails.
                            string _NewFileName = this.Page.FileConnection.GetNewFileName(_ExtensionName);
                            try
                            {
                                try
                                {
                                    // A missing target directory is reported separately with the
                                    // exception message HTML-encoded, and the click stops without
                                    // adding news.
                                    __UploadFile.SaveAs(_NewFileName);
                                }
                                catch (System.IO.DirectoryNotFoundException ex)
                                {
                                    if (this._SendError != null)
                                    {
                                        this._SendError(this, new ErrorEventArgs("文件上传失败，原因是：“" + this.Page.Server.HtmlEncode(ex.Message) + "”。解决方法：可以尝试给磁盘目录 NETWORK SERVER 用户(Win2003)或 ASPNET 用户(Win2000) 用户读权限。"));
                                    }
                                    else
                                    {
                                        ErrorMessageLabel.Text = "文件上传失败，原因是：“" + this.Page.Server.HtmlEncode(ex.Message) + "”。解决方法：可以尝试给磁盘目录 NETWORK SERVER 用户(Win2003)或 ASPNET 用户(Win2000) 用户读权限。";
                                    }
                                    return;
                                }
                                // Registers the saved file against the logged-in user's ID and
                                // keeps the returned GUID, which later forms the download link in
                                // the replaced body.
                                Guid _FileGUID = this.Page.FileConnection.AddFile(System.Guid.Empty, this.Page.LoginUserInfo.ID, _FileName, _NewFileName, System.DateTime.Now);
                                // Ext is stored without dots, so ".png" becomes "png", a form that
                                // IsValidImageFileType also accepts because it trims dots too.
                                UploadFiles.Add(new File(_FileGUID, System.IO.Path.GetFileName(__UploadFile.FullNameOnClient), _ExtensionName.Trim(new[] { '.' })));
                            }
                            catch
                            {
                                _IsUploadFileError = true;
                                //出错时删除已经上传的文件。
                                if (System.IO.File.Exists(_NewFileName))
                                {
                                    System.IO.File.Delete(_NewFileName);
                                }
                                if (this._SendError != null)
                                {
                                    this._SendError(this, new ErrorEventArgs("在上传文件时发生一处错误，该错误导致上传文件操作失败！"));
                                }
                                else
                                {
                                    ErrorMessageLabel.Text = "在上传文件时发生一处错误，该错误导致上传文件操作失败！";
                                }
                                return;
                            }
                            if (_IsUploadFileError == true)
                            {
                                if (this._SendError != null)
                                {
                                    this._SendError(this, new ErrorEventArgs("在上传文件时发生一处错误，该错误导致上传文件操作失败！"));
                                }
                                else
                                {
                                    ErrorMessageLabel.Text = "在上传文件时发生一处错误，该错误导致上传文件操作失败！";
                                }
                            }
                        }
                    }
                }
            }

            //重新获取页面提交的数据。
            if (SubjectTextBoxID == null || SubjectTextBoxID.Trim() == "")
            {
                // Configuration errors are thrown rather than routed to SendError, so they surface
                // as page exceptions.
                throw new System.Exception("必须指定属性 SubjectTextBoxID。");
            }
            if (SubjectTextBox == null)
            {
                throw new System.Exception("根据属性 SubjectTextBoxID 设置的控件 ID 无法找到指定的控件。");
            }
            string _UserName = "";
            // A blank AuthorTextBoxID leaves _UserName empty, which the author check further down
            // turns into Error_AuthorIsEmpty.
            if (AuthorTextBoxID != null && AuthorTextBoxID.Trim() != "")
            {
                if (AuthorTextBox == null)
                {
                    throw new System.Exception("根据属性 AuthorTextBoxID 设置的控件 ID 无法找到指定的控件。");
                }
                _UserName = AuthorTextBox.Text;
            }

            if (BodyPanelID == null || BodyPanelID.Trim() == "")
            {
                throw new System.Exception("必须指定属性 BodyPanelID。");
            }
            string _Content = "";
            // The body is taken as rendered HTML, the markup this control would send to the
            // browser, including posted text box values and the file input.
            System.Web.UI.Control _BodyPanel = FindControl(BodyPanelID);
            System.IO.StringWriter _BodyPanelStringWriter = new System.IO.StringWriter();
            HtmlTextWriter _BodyPanelHTW = new HtmlTextWriter(_BodyPanelStringWriter);
            _BodyPanel.RenderControl(_BodyPanelHTW);
            _Content = _BodyPanelStringWriter.ToString();

            if (this.ReplaceControls == true)
            {
                // Resetting the index makes the first file input replaced in the HTML take the
                // first saved file, the second take the second, and so on.
                this.FilesUseIndex = 0;
                _Content = ReplaceInputControls(_Content);
            }

            //发出“正在发布”事件请求。
            if (this._Sending != null)
            {
                System.ComponentModel.CancelEventArgs o = new System.ComponentModel.CancelEventArgs();
                // Handlers receive a fresh CancelEventArgs, so Cancel starts false for each click.
                this._Sending(this, o);
                if (o.Cancel == true)
                {
                    return;
                }
            }

            // The trimmed subject is tested, but the untrimmed text is what AddNews stores.
            if (SubjectTextBox.Text.Trim() == "")
            {
                if (this._SendError != null)
                {
                    this._SendError(this, new ErrorEventArgs(this.Error_SubjectIsEmpty));
                }
                else
                {
                    ErrorMessageLabel.Text = this.Error_SubjectIsEmpty;
                }
                return;
            }
            if (_UserName == "")
            {
                if (this._SendError != null)
                {
                    this._SendError(this, new ErrorEventArgs(this.Error_AuthorIsEmpty));
                }
                else
                {
                    ErrorMessageLabel.Text = this.Error_AuthorIsEmpty;
                }
                return;
            }
            // Tested after any control replacement, so this is the HTML that would be saved.
            if (_Content.Trim() == "")
            {
                if (this._SendError != null)
                {
                    this._SendError(this, new ErrorEventArgs(this.Error_BodyIsEmpty));
                }
                else
                {
                    ErrorMessageLabel.Text = this.Error_BodyIsEmpty;
                }
                return;
            }
            try
            {
                // Only the category, subject text, body HTML, current time and author name come
                // from this control; the other arguments are constants.
                this.Page.NewsConnection.AddNews(this.NewsClassID, SubjectTextBox.Text, System.Drawing.Color.Empty, "", "", "", "", _Content, System.DateTime.Now, "", _UserName, "", new DependentNewsAssembly(), false);
            }
            catch (System.Exception ex)
            {
                if (this._SendError != null)
                {
                    this._SendError(this, new ErrorEventArgs(ex.Message));
                }
                else
                {
                    // Without SendError handlers a database error is shown in a message box rather
                    // than the error label.
                    MessageBox.Show(ex.Message, "", "refresh", 0, MessageBox.MessageBoxIcon.Error, "确定");
                }
                return;
            }
            //引发成功事件。
            if (this._SendSuccess != null)
            {
                // Raised before the redirect, so handlers run even when ReturnURL is set.
                this._SendSuccess(this, new System.EventArgs());
            }
            if (this.ReturnURL != "")
            {
                // Response.Redirect with a single argument ends the response, so the return that
                // follows is normally not reached.
                this.Page.Response.Redirect(this.ReturnURL);
                return;
            }
            // Shown only when no ReturnURL is configured.
            MessageBox.Show(this.Error_Success, "", "refresh", 0, MessageBox.MessageBoxIcon.Information, "确定");
        }


        /// <summary>
        /// 文件上传路径。
        /// </summary>
        private string FilesRootPath
        {
            get
            {
                // Passed to the Upload helper's UploadPath in OnLoad on each request.
                return Define.UserUploadFilesRootPath;
            }
        }

        #region 上传文件的最大字节数
        /// <summary>
        /// 上传文件的最大尺寸（以字节为单位）。取值为 -1 表示不限制上传文件大小。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(-1)]
        [NotifyParentProperty(true)]
        [Description("上传文件的最大尺寸（以字节为单位）。取值为 -1 表示不限制上传文件大小。")]
        public int UploadFileMaxSize
        {
            get { return this._UploadFileMaxSize; }
            set { this._UploadFileMaxSize = value; }
        }
        // -1 means no limit; any other value is compared directly with each file's length in
        // bytes.
        private int _UploadFileMaxSize = -1;
        #endregion 上传文件的最大字节数

        #region 上传文件域控件“file”的名称
        /// <summary>
        /// 文件上传控件 Name 属性值。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("file")]
        [NotifyParentProperty(true)]
        [Description("文件上传控件 Name 属性值。")]
        public string UploadFileControlName
        {
            get
            {
                return this._UploadFileControlName;
            }
            set
            {
                this._UploadFileControlName = value;
            }
        }
        // Must equal the name attribute of the file input inside the body; the toolbox template
        // uses "file", which matches this default.
        private string _UploadFileControlName = "file";
        #endregion 上传文件域控件“file”的名称

        /// <summary>
        /// 只接受的上传文件扩展名。
        /// </summary>
        private string[] AcceptedUploadFileTypes =
		{
		"zip","rar","jpg","jpeg","jpe","gif","bmp","png","swf","avi","wmv","wma","mp3","doc","xml","txt","rm","rmvb","mpeg","mpeg4"
		};

        /// <summary>
        /// 只接受的图片扩展名。
        /// </summary>
        private readonly string[] AcceptedImageFileTypes =
		{
			"jpg","jpeg","jpe","gif","bmp","png"
		};

        // A null list accepts every extension; OnLoad replaces this list with the one from Define
        // before any click is handled.
        private bool IsValidUploadFileType(string ExtensionName)
        {
            if (this.AcceptedUploadFileTypes == null)
            {
                return true;
            }
            // Lower-casing and trimming dots make ".JPG" and "jpg" compare equal; an empty
            // extension matches only an empty entry.
            string Ext = ExtensionName.ToLower().Trim(new[] { '.' });
            foreach (string i in this.AcceptedUploadFileTypes)
            {
                if (Ext == i.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        // Decides whether a replaced file input becomes an img element with a download link or the
        // link alone.
        private bool IsValidImageFileType(string ExtensionName)
        {
            string Ext = ExtensionName.ToLower().Trim(new[] { '.' });
            foreach (string i in this.AcceptedImageFileTypes)
            {
                if (Ext == i.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnLoad(EventArgs e)
        {
            // A request value that is not a valid GUID is ignored and NewsClassID keeps its
            // previous value; a missing value leaves it unchanged as well.
            if (this.UseParameter == true)
            {
                string _ClassIDParameter = this.Page.Request[this.NewsClassIDParameterName];
                if (_ClassIDParameter != null)
                {
                    try
                    {
                        this.NewsClassID = new Guid(_ClassIDParameter);
                    }
                    catch (System.FormatException)
                    {
                    }
                    catch (System.OverflowException)
                    {
                    }
                }
            }
            // Registered once per page under a fixed key, so several panels share one function,
            // and the messages embedded in it are those of the first panel that registers it.
            if (!this.Page.IsClientScriptBlockRegistered("SendNewsPanel_Check"))
            {
                this.Page.RegisterClientScriptBlock("SendNewsPanel_Check",
                    @"<script language=""javascript"" type=""text/javascript"">
// <!CDATA[
function SendNewsPanel_Check( SubjectTextBoxID, AuthorTextBoxID, ErrorMessageLabelID )
{
    var SubjectTextBox = document.getElementById(SubjectTextBoxID);
    var AuthorTextBox = document.getElementById(AuthorTextBoxID);
    var ErrorMessageLabel = document.getElementById(ErrorMessageLabelID);

	var re = /^\s*$/;
	if(SubjectTextBox!=null)
	{
		if( re.test(SubjectTextBox.value) )
		{
			SubjectTextBox.focus();
			SubjectTextBox.select();
			ErrorMessageLabel.innerHTML = """
+ this.Page.Server.HtmlEncode(this.Error_SubjectIsEmpty) +
@""";
			return false;
		}
	}
	if(AuthorTextBox!=null)
	{
		if( re.test(AuthorTextBox.value) )
		{
			AuthorTextBox.focus();
			AuthorTextBox.select();
			ErrorMessageLabel.innerHTML = """
+ this.Page.Server.HtmlEncode(this.Error_AuthorIsEmpty) +
@""";
			return false;
		}
	}
	return true;
}
// ]]>
</script>
");
            }
            // The postback goes ahead only when the script returns true. With no author box an
            // empty ID is passed, getElementById finds nothing, and the author check is skipped on
            // the client.
            this.SubmitButton.Attributes["onclick"] = "return SendNewsPanel_Check('" + SubjectTextBox.ID + "', '" + (this.AuthorTextBox != null ? this.AuthorTextBox.ID : "") + "', '" + ErrorMessageLabel.ID + "');";
            Upload up = new Upload();
            up.RegisterProgressBar(SubmitButton);
            // Configures a separate Upload instance with the submit button and the root upload
            // path; the click handler creates its own instance to read the files.
            up.UploadPath = FilesRootPath;
            // Handlers are not kept across requests, so the click handler is attached on every
            // load; postback events are raised after Load, so it is in place in time.
            this.SubmitButton.Click += new System.EventHandler(TextButton_Click);
            // Pre-filled only on the first request, so a name edited by the user is not
            // overwritten on postback, and only for an authenticated user who is not the guest
            // account.
            if (this.Page.IsPostBack == false)
            {
                if (this.Page.User.Identity.IsAuthenticated == true
                    && this.Page.LoginUserInfo != null
                    && this.Page.LoginUserInfo.ID != Alrolix.Website.User.User.Guest
                    && this.AuthorTextBox != null)
                {
                    this.AuthorTextBox.Text = this.Page.LoginUserInfo.Name;
                }
            }

            // Replaces the inline list on every load, before any click handler runs.
            AcceptedUploadFileTypes = Alrolix.Website.Define.AcceptedUploadFileTypes;
            base.OnLoad(e);
        }

        #region 将可编辑文本的控件替换为静态标记
        /// <summary>
        /// 在发表、修改新闻后将可编辑文本的控件替换为静态标记。
        /// </summary>
        private string _ReplaceInputControls(Match match)
        {
            // Called by ReplaceInputControls for each regex match; the Lable group holds the tag
            // name, and anything not handled is returned unchanged.
            const RegexOptions ro = RegexOptions.Singleline | RegexOptions.IgnoreCase;
            string LableName = match.Groups["Lable"].Value.ToLower();
            string input = match.Value;
            string text = "";
            string content = "";
            switch (LableName)
            {
                case "textarea":
                    // The textarea's inner text arrives HTML-encoded, so it is decoded before
                    // TextToHtml builds the span's content.
                    content = GetBody(input);
                    // Only the outer tags are renamed, so the textarea's attributes carry over to
                    // the span.
                    text = Regex.Replace(input, @"^<textarea", @"<span", ro);
                    text = Regex.Replace(text, @"</textarea>$", @"</span>", ro);
                    text = SetBody(text, Alrolix.Web.TextToHtml(HttpContext.Current.Server.HtmlDecode(content)));
                    return text;

                case "input":
                    // An input without a type attribute gets "" and falls through unchanged; only
                    // inputs explicitly typed text are turned into spans.
                    string type = (GetAttributeValue(input, "type") ?? "").ToLower();
                    switch (type)
                    {
                        case "radio":
                        case "checkbox":
                            // Radio buttons and checkboxes stay in place but receive
                            // disabled="true", which keeps their checked state visible.
                            return SetAttribute(input, "disabled", "true");

                        case "file":
                            // Each file input takes the next saved file; once UploadFiles is used
                            // up the remaining file inputs are removed by returning an empty
                            // string.
                            if (this.FilesUseIndex < this.UploadFiles.Count)
                            {
                                File returnFileInfo = (File)this.UploadFiles[this.FilesUseIndex++];
                                // Both the image source and the download link point at this page
                                // with the file's GUID as the id value.
                                string url = Alrolix.Website.Define.WebStationInstallURL + @"fileimport.aspx?id=";
                                if (this.IsValidImageFileType(returnFileInfo.Ext))
                                {
                                    return @"<img border='0' src='" + url + returnFileInfo.ID.ToString() + @"' /><br /><a href='" + url + returnFileInfo.ID.ToString() + @"'>点击下载此文件</a>";
                                }
                                else
                                {
                                    return @"<a href='" + url + returnFileInfo.ID.ToString() + @"'>点击下载此文件</a>";
                                }
                            }
                            else
                            {
                                return @"";
                            }

                        case "text":
                            // Takes the value attribute first, then the element's body, and
                            // finally the empty string.
                            content = GetAttributeValue(input, "value");
                            if (content == null) content = GetBody(input);
                            if (content == null) content = "";
                            // Value and type are removed before the tag is renamed so they do not
                            // appear on the span; the value is appended as its content instead.
                            input = RemoveAttribute(input, "value");
                            input = RemoveAttribute(input, "type");
                            text = Regex.Replace(input, @"^<input", "<span", ro);
                            text = Regex.Replace(text, @"</input>$", "", ro);
                            text = text + Alrolix.Web.TextToHtml(HttpContext.Current.Server.HtmlDecode(content)) + @"</span>";
                            return text;
                    }
                    break;

                case "select":
                    // Collects the text of every option carrying the word selected; a select with
                    // no selected option is left unchanged.
                    string pattern = @"<option(?:[^>]*)\bselected\b(?:[^>]*)>(?<text>[^<]*)</option>";
                    MatchCollection matches = Regex.Matches(GetBody(input), pattern, ro);
                    foreach (Match match2 in matches)
                    {
                        if (match2.Success)
                        {
                            if (content == "")
                            {
                                content = match2.Groups["text"].Value;
                            }
                            else
                            {
                                // Joins in document order, so selected options A, B and C give
                                // "A；B；C" with the default Separator.
                                content = content + Separator + match2.Groups["text"].Value;
                            }
                        }
                    }
                    if (content != "")
                    {
                        text = Regex.Replace(input, @"^<select", "<span", ro);
                        text = Regex.Replace(text, @"</select>$", @"</span>", ro);
                        text = SetBody(text, Alrolix.Web.TextToHtml(HttpContext.Current.Server.HtmlDecode(content)));
                        return text;
                    }
                    break;
            }
            return match.Value;
        }

        /// <summary>
        /// 替换文件上传区域。
        /// </summary>
        private string ReplaceInputControls(string html)
        {
            // Paired textarea and select elements go first so each is handled together with its
            // body; then self-closing tags, then any remaining opening tag, which is where input
            // tags without a closing slash are caught.
            const RegexOptions ro = RegexOptions.Singleline | RegexOptions.IgnoreCase;
            string[] patterns ={
                @"<(?<Lable>textarea)[^>]*>.*?</textarea>",
                @"<(?<Lable>select)[^>]*>.*?</select>",
                @"<(?<Lable>\w+)[^>]*/>",
                @"<(?<Lable>\w+)[^>]*>"
            };
            foreach (string pattern in patterns)
            {
                // Each pattern is applied over the whole string produced by the previous one, so
                // markup created by an earlier pass is scanned by the later ones.
                html = Regex.Replace(html, pattern, new MatchEvaluator(_ReplaceInputControls), ro);
            }
            return html;
        }

        private static string GetAttributeValue(string htmlLable, string AttributeName)
        {
            const RegexOptions ro = RegexOptions.Singleline | RegexOptions.IgnoreCase;
            // Quoted values are tried first: for `<input type='text' value="a b">` with "value"
            // the result is "a b". AttributeName is inserted into the pattern unescaped.
            string pattern = @"^<\w+(?:.*?)\s+" + AttributeName + @"(?:\s*)=(?:\s*)(?<spc>[""'])(?<value>.*?)\k<spc>(?:.*)$";
            // The fallback reads an unquoted value up to whitespace or >, so `<input value=abc>`
            // yields "abc"; null means the attribute is absent in both forms.
            string pattern2 = @"^<\w+(?:.*?)\s+" + AttributeName + @"(?:\s*)=(?:\s*)(?<value>[^\s>]*)(?:.*)$";
            Match m = Regex.Match(htmlLable, pattern, ro);
            if (m.Success)
            {
                return m.Groups["value"].Value;
            }
            m = Regex.Match(htmlLable, pattern2, ro);
            if (m.Success)
            {
                return m.Groups["value"].Value;
            }
            return null;
        }

        private static string SetAttribute(string htmlLable, string AttributeName, string Value)
        {
            const RegexOptions ro = RegexOptions.Singleline | RegexOptions.IgnoreCase;
            // Tests whether the attribute already exists, followed by =, whitespace, /> or >,
            // which also covers a bare attribute such as checked.
            string pattern = @"^<\w+(?:.*?)\s+" + AttributeName + @"(?:\s*=|\s+|/>|>)";
            string pattern2;
            string pattern3;
            if (Regex.IsMatch(htmlLable, pattern, ro))
            {
                // The existing value is replaced in quoted, unquoted or bare form, tried in that
                // order, and the first form that matches wins.
                pattern = @"(?<1>^<\w+(?:.*?)\s+" + AttributeName + @")(?:\s*)=(?:\s*)(?<spc>[""'])(?:.*?)\k<spc>(?:\s*)(?<2>(?:.*)$)";
                pattern2 = @"(?<1>^<\w+(?:.*?)\s+" + AttributeName + @")(?:\s*)=(?:\s*)(?:[^\s>]*)(?:\s*)(?<2>(?:.*)$)";
                pattern3 = @"(?<1>^<\w+(?:.*?)\s+" + AttributeName + @")(?:\s*)(?<2>(?:.*)$)";

                Match match = Regex.Match(htmlLable, pattern, ro);
                if (match.Success)
                {
                    string g1 = match.Groups["1"].Value;
                    string g2 = match.Groups["2"].Value;
                    // Double quotes in the new value become &quot; so the rewritten attribute
                    // stays inside its quotes.
                    return g1 + "=\"" + Value.Replace("\"", "&quot;") + "\" " + g2;
                }
                match = Regex.Match(htmlLable, pattern2, ro);
                if (match.Success)
                {
                    string g1 = match.Groups["1"].Value;
                    string g2 = match.Groups["2"].Value;
                    return g1 + "=\"" + Value.Replace("\"", "&quot;") + "\" " + g2;
                }
                match = Regex.Match(htmlLable, pattern3, ro);
                if (match.Success)
                {
                    string g1 = match.Groups["1"].Value;
                    string g2 = match.Groups["2"].Value;
                    return g1 + "=\"" + Value.Replace("\"", "&quot;") + "\" " + g2;
                }
            }
            else
            {
                // With the attribute absent it is inserted before the closing > or />: `<input
                // type="checkbox" checked>` plus disabled gives `<input type="checkbox" checked
                // disabled="true" >`.
                pattern = @"(?<1>^<\w+(?:.*?))(?:\s*)(?<2>(?:/>|>)(?:.*)$)";
                Match match = Regex.Match(htmlLable, pattern, ro);
                if (match.Success)
                {
                    string g1 = match.Groups["1"].Value;
                    string g2 = match.Groups["2"].Value;
                    return g1 + " " + AttributeName + "=\"" + Value.Replace("\"", "&quot;") + "\" " + g2;
                }
            }
            // Null is returned when no form matches the tag.
            return null;
        }

        private static string RemoveAttribute(string htmlLable, string AttributeName)
        {
            const RegexOptions ro = RegexOptions.Singleline | RegexOptions.IgnoreCase;
            // Removes the attribute together with its leading whitespace; `<input type="text"
            // value='x' size=3>` with "value" becomes `<input type="text" size=3>`.
            string pattern = @"(?<1>^<\w+(?:.*?))(?:\s+" + AttributeName + @"(?:\s*)=(?:\s*)(?<spc>[""'])(?:.*?)\k<spc>)(?<2>.*)$";
            string pattern2 = @"(?<1>^<\w+(?:.*?))(?:\s+" + AttributeName + @"(?:\s*)=(?:\s*)(?:[^\s>]*))(?<2>.*)$";
            if (Regex.IsMatch(htmlLable, pattern, ro))
            {
                htmlLable = Regex.Replace(htmlLable, pattern, "${1}${2}", ro);
            }
            else if (Regex.IsMatch(htmlLable, pattern2, ro))
            {
                htmlLable = Regex.Replace(htmlLable, pattern2, "${1}${2}", ro);
            }
            // A tag without the attribute is returned unchanged.
            return htmlLable;
        }

        private static string GetBody(string htmlLable)
        {
            const RegexOptions ro = RegexOptions.Singleline | RegexOptions.IgnoreCase;
            // The body runs greedily to the last closing tag of the same name at the end, so
            // `<select><option>a</option></select>` gives `<option>a</option>`; a lone opening or
            // self-closing tag gives null.
            string pattern = @"^<(?<Lable>\w+)(?:[^>]*)>(?<value>.*)</\k<Lable>>$";
            Match m = Regex.Match(htmlLable, pattern, ro);
            if (m.Success)
            {
                return m.Groups["value"].Value;
            }
            return null;
        }

        private static string SetBody(string htmlLable, string Value)
        {
            const RegexOptions ro = RegexOptions.Singleline | RegexOptions.IgnoreCase;
            string pattern = @"(?<1>^<(?<Lable>\w+)(?:[^>]*)>)(?:.*)(?<2></\k<Lable>>$)";
            // Dollar signs are doubled so text such as "$5" in the new body is inserted literally
            // instead of being read as a group reference.
            return Regex.Replace(htmlLable, pattern, "${1}" + Value.Replace("$", "$$") + "${2}", ro);
        }
        #endregion 将可编辑文本的控件替换为静态标记

        #region 记录上传文件结构
        /// <summary>
        /// 上传文件结构。
        /// </summary>
        private struct File
        {
            /// <summary>
            /// 文件的ID。
            /// </summary>
            public Guid ID;
            /// <summary>
            /// 用户上传之前的客户端文件名。
            /// </summary>
            public string FileName;
            /// <summary>
            /// 扩展名。
            /// </summary>
            public string Ext;

            /// <summary>
            /// Built only in the click handler from the GUID returned by AddFile, the client file
            /// name and the dot-free extension; copies are boxed into UploadFiles and cast back
            /// when file inputs are replaced.
            /// </summary>
            public File(Guid ID, string FileName, string Ext)
            {
                this.ID = ID;
                this.FileName = FileName;
                this.Ext = Ext;
            }
        }

        /// <summary>
        /// 文件信息集合。
        /// </summary>
        private System.Collections.ArrayList UploadFiles = new System.Collections.ArrayList();

        /// <summary>
        /// 指示正在使用 <see cref="UploadFiles"/> 集合中的第几个元素。
        /// </summary>
        private int FilesUseIndex = 0;
        #endregion 记录上传文件结构
    }
}
