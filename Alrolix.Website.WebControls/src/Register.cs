/*
 * Provides a registration panel that finds its input boxes, buttons and message literal by
 * configurable IDs, then checks the input and creates a user account on postback. OnLoad resolves
 * the proof-code box and both buttons through the ID lookup properties and attaches the two click
 * handlers, so those IDs must be set before Load. The submit handler passes a fixed series of
 * gates before it calls UserConnection.AddUser: page validation, the site's register switch, the
 * cancellable BeginRegister event, the proof code, and a check that the name is not taken. It then
 * raises RegisterSuccess and either redirects or shows a message. The check button only tests
 * whether the typed user name is free. The control's own rejections go to RegisterError when that
 * event has subscribers, and otherwise to the error literal or a message box.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Alrolix.Website.WebControls
{
    /// <summary>
    /// 新用户注册控件。
    /// </summary>
    [DefaultEvent("RegisterSuccess")]
    [ToolboxData("<{0}:Register runat=\"server\" UserNameTextBoxID=\"Register_UserName\" PasswordTextBoxID=\"Register_Password\" PasswordAgainTextBoxID=\"Register_PasswordAgain\" EmailTextBoxID=\"Register_Email\" NameTextBoxID=\"Register_Name\" CompanyTextBoxID=\"Register_Company\" QuestionTextBoxID=\"Register_Question\" AnswerTextBoxID=\"Register_Answer\" ProofCodeTextBoxID=\"Register_ProofCode\" ProofCodeControlID=\"Register_ProofCodeControl\" ErrorMessageLiteralID=\"Register_ErrorMessage\" AccessButtonID=\"Register_Access\" SubmitButtonID=\"Register_Submit\">\r\n<table style=\"width: 100%; height: 100%\" border=\"0\">\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"center\" bgColor=\"#e7e7e7\" colSpan=\"2\">注册新帐户</TD>\r\n\t</TR>\r\n\t<tr>\r\n\t\t<td style=\"white-space: nowrap;\" align=\"right\">用户名：</td>\r\n\t\t<td style=\"white-space: nowrap; WIDTH: 100%;\"><asp:textbox id=\"Register_UserName\" runat=\"server\" MaxLength=\"50\"></asp:textbox>\r\n\t\t\t<{0}:Button ID=\"Register_Access\" runat=\"server\" Text=\"测试有效性\"  CausesValidation=\"False\"/>\r\n\t\t\t<asp:RequiredFieldValidator ID=\"Register_RequiredFieldValidator1\" runat=\"server\" ControlToValidate=\"Register_UserName\" Display=\"Dynamic\" EnableClientScript=\"False\" ErrorMessage=\"必须填写“用户名”。\" ToolTip=\"必须填写“用户名”。\">*</asp:RequiredFieldValidator>\r\n\t\t</td>\r\n\t</tr>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">密码：</TD>\r\n\t\t<TD style=\"white-space: nowrap; WIDTH: 100%;\"><asp:textbox id=\"Register_Password\" runat=\"server\" MaxLength=\"50\" TextMode=\"Password\"></asp:textbox>\r\n\t\t\t<asp:RequiredFieldValidator ID=\"Register_RequiredFieldValidator2\" runat=\"server\" ControlToValidate=\"Register_Password\" Display=\"Dynamic\" EnableClientScript=\"False\" ErrorMessage=\"必须填写“密码”。\" ToolTip=\"必须填写“密码”。\">*</asp:RequiredFieldValidator>\r\n\t\t</TD>\r\n\t</TR>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">确认密码：</TD>\r\n\t\t<TD style=\"white-space: nowrap; WIDTH: 100%;\"><asp:textbox id=\"Register_PasswordAgain\" runat=\"server\" MaxLength=\"50\" TextMode=\"Password\"></asp:textbox>\r\n\t\t\t<asp:RequiredFieldValidator ID=\"Register_RequiredFieldValidator3\" runat=\"server\" ControlToValidate=\"Register_PasswordAgain\" Display=\"Dynamic\" EnableClientScript=\"False\" ErrorMessage=\"必须填写“确认密码”。\" ToolTip=\"必须填写“确认密码”。\">*</asp:RequiredFieldValidator>\r\n\t\t</TD>\r\n\t</TR>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">电子邮件：</TD>\r\n\t\t<TD style=\"white-space: nowrap; WIDTH: 100%;\"><asp:textbox id=\"Register_Email\" runat=\"server\" MaxLength=\"50\"></asp:textbox>\r\n\t\t\t<asp:RequiredFieldValidator ID=\"Register_RequiredFieldValidator4\" runat=\"server\" ControlToValidate=\"Register_Email\" Display=\"Dynamic\" EnableClientScript=\"False\" ErrorMessage=\"必须填写“电子邮件”。\" ToolTip=\"必须填写“电子邮件”。\">*</asp:RequiredFieldValidator>\r\n\t\t</TD>\r\n\t</TR>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">机密问题：</TD>\r\n\t\t<TD style=\"white-space: nowrap; WIDTH: 100%;\"><asp:TextBox id=\"Register_Question\" runat=\"server\" MaxLength=\"50\" CssClass=\"TextBox\"></asp:TextBox>\r\n\t\t\t<asp:RequiredFieldValidator ID=\"Register_RequiredFieldValidator5\" runat=\"server\" ControlToValidate=\"Register_Question\" Display=\"Dynamic\" EnableClientScript=\"False\" ErrorMessage=\"必须填写“机密问题”。\" ToolTip=\"必须填写“机密问题”。\">*</asp:RequiredFieldValidator>\r\n\t\t</TD>\r\n\t</TR>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">机密问题答案：</TD>\r\n\t\t<TD style=\"white-space: nowrap; WIDTH: 100%;\"><asp:TextBox id=\"Register_Answer\" runat=\"server\" MaxLength=\"50\" CssClass=\"TextBox\"></asp:TextBox>\r\n\t\t\t<asp:RequiredFieldValidator ID=\"Register_RequiredFieldValidator6\" runat=\"server\" ControlToValidate=\"Register_Answer\" Display=\"Dynamic\" EnableClientScript=\"False\" ErrorMessage=\"必须填写“机密问题答案”。\" ToolTip=\"必须填写“机密问题答案”。\">*</asp:RequiredFieldValidator>\r\n\t\t</TD>\r\n\t</TR>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">姓名：</TD>\r\n\t\t<TD style=\"white-space: nowrap; WIDTH: 100%;\"><asp:textbox id=\"Register_Name\" runat=\"server\" MaxLength=\"50\"></asp:textbox></TD>\r\n\t</TR>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">公司名称：</TD>\r\n\t\t<TD style=\"white-space: nowrap; WIDTH: 100%;\"><asp:textbox id=\"Register_Company\" runat=\"server\" MaxLength=\"50\"></asp:textbox></TD>\r\n\t</TR>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"right\">验证码：</TD>\r\n\t\t<TD style=\"white-space: nowrap; WIDTH: 100%;\"><asp:textbox id=\"Register_ProofCode\" runat=\"server\" MaxLength=\"6\"></asp:textbox><{0}:proofcode id=\"Register_ProofCodeControl\" runat=\"server\"></{0}:proofcode>\r\n\t\t\t<asp:RequiredFieldValidator ID=\"Register_RequiredFieldValidator7\" runat=\"server\" ControlToValidate=\"Register_ProofCode\" Display=\"Dynamic\" EnableClientScript=\"False\" ErrorMessage=\"必须填写“验证码”。\" ToolTip=\"必须填写“验证码”。\">*</asp:RequiredFieldValidator>\r\n\t\t</TD>\r\n\t</TR>\r\n\t<TR>\r\n\t\t<TD colSpan=\"2\"><asp:CompareValidator ID=\"Register_CompareValidator1\" runat=\"server\" ControlToCompare=\"Register_Password\" ControlToValidate=\"Register_PasswordAgain\" Display=\"Dynamic\" EnableClientScript=\"False\" ErrorMessage=\"“密码”和“确认密码”必须匹配。\"></asp:CompareValidator></TD>\r\n\t</TR>\r\n\t<tr>\r\n\t\t<td style=\"white-space: nowrap; color: red;\" align=\"center\" colspan=\"2\"><asp:Literal ID=\"Register_ErrorMessage\" runat=\"server\" EnableViewState=\"False\"></asp:Literal></td>\r\n\t</tr>\r\n\t<TR>\r\n\t\t<TD style=\"white-space: nowrap;\" align=\"center\" colSpan=\"2\"><{0}:Button ID=\"Register_Submit\" runat=\"server\" Text=\"创建用户\" /></TD>\r\n\t</TR>\r\n</table>\r\n</{0}:Register>")]
    public class Register : Panel
    {
        // Starts true and is cleared only in OnLoad, so Render can tell whether Load has run for
        // this instance.
        private bool IsDesigner = true;

        #region 属性
        /// <summary>
        /// 获取当前页面。
        /// </summary>
        [Browsable(false)]
        public new Website.Pages.Page Page
        {
            get
            {
                // Returns null on any other page type. Both click handlers and Render use Page
                // without a null check, so this control only works on a
                // Alrolix.Website.Pages.Page.
                if (base.Page is Alrolix.Website.Pages.Page)
                    return (Alrolix.Website.Pages.Page)base.Page;
                return null;
            }
        }

        // Each ID string is read again on every access to its lookup property, so changing it at
        // runtime changes which control later lookups return.
        private string _UserNameTextBoxID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为用户名。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为用户名。")]
        public string UserNameTextBoxID
        {
            get { return this._UserNameTextBoxID; }
            set { this._UserNameTextBoxID = value; }
        }
        /// <summary>
        /// 获取 用户名 输入文本框对象。
        /// </summary>
        TextBox UserNameTextBox
        {
            get
            {
                // A Panel is not a naming container, so FindControl searches the enclosing naming
                // container. The ID must therefore be unique there, not just among this panel's
                // children. The search is repeated on every property read.
                Control control = FindControl(UserNameTextBoxID);
                // A missing control and a control of another type both give null. The callers
                // below use the result directly, so a wrong ID shows up as a
                // NullReferenceException at first use.
                if (control is TextBox)
                    return (TextBox)control;
                else
                    return null;
            }
        }


        private string _PasswordTextBoxID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为密码。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为密码。")]
        public string PasswordTextBoxID
        {
            get { return this._PasswordTextBoxID; }
            set { this._PasswordTextBoxID = value; }
        }
        /// <summary>
        /// 获取 密码 输入文本框对象。
        /// </summary>
        TextBox PasswordTextBox
        {
            get
            {
                // The password text is passed to AddUser exactly as typed, untrimmed.
                Control control = FindControl(PasswordTextBoxID);
                if (control is TextBox)
                    return (TextBox)control;
                else
                    return null;
            }
        }

        // The confirm box is matched against the password only through Page.IsValid. That covers
        // the CompareValidator in the ToolboxData markup when the page uses that markup.
        private string _PasswordAgainTextBoxID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为密码。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为密码。")]
        public string PasswordAgainTextBoxID
        {
            get { return this._PasswordAgainTextBoxID; }
            set { this._PasswordAgainTextBoxID = value; }
        }
        /// <summary>
        /// 获取 密码 输入文本框对象。
        /// </summary>
        TextBox PasswordAgainTextBox
        {
            get
            {
                Control control = FindControl(PasswordAgainTextBoxID);
                if (control is TextBox)
                    return (TextBox)control;
                else
                    return null;
            }
        }

        private string _EmailTextBoxID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为 Email。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为 Email。")]
        public string EmailTextBoxID
        {
            get { return this._EmailTextBoxID; }
            set { this._EmailTextBoxID = value; }
        }
        /// <summary>
        /// 获取 Email 输入文本框对象。
        /// </summary>
        TextBox EmailTextBox
        {
            get
            {
                // In the ToolboxData markup the email is only required, through a
                // RequiredFieldValidator, before its text is passed on to AddUser.
                Control control = FindControl(EmailTextBoxID);
                if (control is TextBox)
                    return (TextBox)control;
                else
                    return null;
            }
        }

        // Name and company have no validator in the ToolboxData markup, so AddUser can receive
        // empty strings for them.
        private string _NameTextBoxID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为姓名。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为姓名。")]
        public string NameTextBoxID
        {
            get { return this._NameTextBoxID; }
            set { this._NameTextBoxID = value; }
        }
        /// <summary>
        /// 获取 姓名 输入文本框对象。
        /// </summary>
        TextBox NameTextBox
        {
            get
            {
                Control control = FindControl(NameTextBoxID);
                if (control is TextBox)
                    return (TextBox)control;
                else
                    return null;
            }
        }

        private string _CompanyTextBoxID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为公司名称。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为公司名称。")]
        public string CompanyTextBoxID
        {
            get { return this._CompanyTextBoxID; }
            set { this._CompanyTextBoxID = value; }
        }
        /// <summary>
        /// 获取 公司名称 输入文本框对象。
        /// </summary>
        TextBox CompanyTextBox
        {
            get
            {
                Control control = FindControl(CompanyTextBoxID);
                if (control is TextBox)
                    return (TextBox)control;
                else
                    return null;
            }
        }

        private string _QuestionTextBoxID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为机密问题。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为机密问题。")]
        public string QuestionTextBoxID
        {
            get { return this._QuestionTextBoxID; }
            set { this._QuestionTextBoxID = value; }
        }
        /// <summary>
        /// 获取 机密问题 输入文本框对象。
        /// </summary>
        TextBox QuestionTextBox
        {
            get
            {
                Control control = FindControl(QuestionTextBoxID);
                if (control is TextBox)
                    return (TextBox)control;
                else
                    return null;
            }
        }

        private string _AnswerTextBoxID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为机密问题答案。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为机密问题答案。")]
        public string AnswerTextBoxID
        {
            get { return this._AnswerTextBoxID; }
            set { this._AnswerTextBoxID = value; }
        }
        /// <summary>
        /// 获取 机密问题答案 输入文本框对象。
        /// </summary>
        TextBox AnswerTextBox
        {
            get
            {
                Control control = FindControl(AnswerTextBoxID);
                if (control is TextBox)
                    return (TextBox)control;
                else
                    return null;
            }
        }

        private string _ProofCodeTextBoxID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为验证码。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后从中获取用户输入的内容作为验证码。")]
        public string ProofCodeTextBoxID
        {
            get { return this._ProofCodeTextBoxID; }
            set { this._ProofCodeTextBoxID = value; }
        }
        /// <summary>
        /// 获取 验证码 输入文本框对象。
        /// </summary>
        TextBox ProofCodeTextBox
        {
            get
            {
                Control control = FindControl(ProofCodeTextBoxID);
                if (control is TextBox)
                    return (TextBox)control;
                else
                    return null;
            }
        }

        private string _ProofCodeControlID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的 Alrolix.WebControls.ProofCode.ProofCode 显示验证码控件。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 Alrolix.WebControls.ProofCode.ProofCode 显示验证码控件。")]
        public string ProofCodeControlID
        {
            get { return this._ProofCodeControlID; }
            set { this._ProofCodeControlID = value; }
        }
        /// <summary>
        /// 获取 显示 验证码 的控件对象。
        /// </summary>
        Alrolix.WebControls.ProofCode.ProofCode ProofCodeControl
        {
            get
            {
                // The submit handler uses only this control's ID, which it passes to
                // ProofCode.IsVerify. The lookup must still succeed, because the ID is read from
                // the returned object.
                Control control = FindControl(ProofCodeControlID);
                if (control is Alrolix.WebControls.ProofCode.ProofCode)
                    return (Alrolix.WebControls.ProofCode.ProofCode)control;
                else
                    return null;
            }
        }

        private string _ErrorMessageLiteralID = "";
        /// <summary>
        /// 指示查找符合这个 ID 的控件，然后用其显示错误信息。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示查找符合这个 ID 的 TextBox 控件，然后用其显示错误信息。")]
        public string ErrorMessageLiteralID
        {
            get { return this._ErrorMessageLiteralID; }
            set { this._ErrorMessageLiteralID = value; }
        }
        /// <summary>
        /// 获取 显示 错误信息 的控件对象。
        /// </summary>
        Literal ErrorMessageLiteral
        {
            get
            {
                // Submit-path errors fall back to this literal when RegisterError has no
                // subscribers. In the ToolboxData markup it has EnableViewState off, so a message
                // does not survive into the next postback.
                Control control = FindControl(ErrorMessageLiteralID);
                if (control is Literal)
                    return (Literal)control;
                else
                    return null;
            }
        }

        // Any Button subclass passes the type test. The markup uses the site's own {0}:Button tag,
        // which must derive from WebControls.Button for the lookup to succeed.
        private string _SubmitButtonID = "";
        /// <summary>
        /// 指示这个 Button 控件是用于提交用户注册信息的按钮。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示这个 Button 控件是用于提交用户登录信息的按钮。")]
        public string SubmitButtonID
        {
            get { return this._SubmitButtonID; }
            set { this._SubmitButtonID = value; }
        }
        /// <summary>
        /// 获取 提交注册信息 的按钮 控件对象。
        /// </summary>
        Button SubmitButton
        {
            get
            {
                Control control = FindControl(SubmitButtonID);
                if (control is Button)
                    return (Button)control;
                else
                    return null;
            }
        }

        // Clicking this button only looks up the name; its handler never calls AddUser.
        private string _AccessButtonID = "";
        /// <summary>
        /// 指示这个 Button 控件是用于验证用户名有效性的按钮。
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Description("指示这个 Button 控件是用于验证用户名有效性的按钮。")]
        public string AccessButtonID
        {
            get { return this._AccessButtonID; }
            set { this._AccessButtonID = value; }
        }
        /// <summary>
        /// 获取 用户名验证 的按钮 控件对象。
        /// </summary>
        Button AccessButton
        {
            get
            {
                Control control = FindControl(AccessButtonID);
                if (control is Button)
                    return (Button)control;
                else
                    return null;
            }
        }

        #region 注册前事件
        // Subscribers get a fresh CancelEventArgs after the register switch check and before the
        // proof code check. Setting Cancel stops registration, and the control then reports no
        // error itself.
        private event CancelEventHandler _BeginRegister;
        /// <summary>
        /// 注册开始前完成相关工作。
        /// </summary>
        public event CancelEventHandler BeginRegister
        {
            add { this._BeginRegister += value; }
            remove { this._BeginRegister -= value; }
        }
        #endregion

        #region 注册成功事件
        // Raised only after AddUser returns without throwing, and before any redirect, so handlers
        // run even when the request is redirected afterwards.
        private event EventHandler _RegisterSuccess;
        /// <summary>
        /// 在注册成功后发生的动作。
        /// </summary>
        public event EventHandler RegisterSuccess
        {
            add { this._RegisterSuccess += value; }
            remove { this._RegisterSuccess -= value; }
        }
        #endregion

        #region 注册错误事件
        // Any subscriber changes where messages go: the error literal, the check button's message
        // box and Render's inline disable text are all skipped in favour of this event.
        private event ErrorEventHandler _RegisterError;
        /// <summary>
        /// 在注册错误后发生的动作。
        /// </summary>
        public event ErrorEventHandler RegisterError
        {
            add { this._RegisterError += value; }
            remove { this._RegisterError -= value; }
        }
        #endregion

        // Checked first after a successful registration. A non-empty value wins over
        // SystemConfigInfo.RegisterSuccessURL.
        private string _ReturnURL = "";
        /// <summary>
        /// 指示当注册成功返回此 URL。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("")]
        [Description("指示当注册成功返回此 URL。")]
        public string ReturnURL
        {
            get { return this._ReturnURL; }
            set { this._ReturnURL = value; }
        }

        // Used only by the check button, whose handler trims the name before testing it. A name of
        // three spaces therefore gets this message.
        private string _Error_UserNameIsEmpty = "必须填写“用户名”。";
        /// <summary>
        /// 用户名为空时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("必须填写“用户名”。")]
        [NotifyParentProperty(true)]
        [Description("用户名为空时显示此提示信息。")]
        public string Error_UserNameIsEmpty
        {
            get { return this._Error_UserNameIsEmpty; }
            set { this._Error_UserNameIsEmpty = value; }
        }

        // Despite the Error_ prefix, this is the success text. It is shown through MessageBox.Show
        // only when neither ReturnURL nor RegisterSuccessURL is set.
        private string _Error_Success = "恭喜您注册成功。";
        /// <summary>
        /// 当注册成功时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("恭喜您注册成功。")]
        [NotifyParentProperty(true)]
        [Description("当注册成功时显示此提示信息。")]
        public string Error_Success
        {
            get { return this._Error_Success; }
            set { this._Error_Success = value; }
        }

        // Shown when ProofCode.IsVerify returns false for the typed code.
        private string _Error_ProofCodeError = "输入的验证码错误。";
        /// <summary>
        /// 输入的验证码错误时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("输入的验证码错误。")]
        [NotifyParentProperty(true)]
        [Description("输入的验证码错误时显示此提示信息。")]
        public string Error_ProofCodeError
        {
            get { return this._Error_ProofCodeError; }
            set { this._Error_ProofCodeError = value; }
        }

        // Shared by the submit handler and the check button. Both use it when GetUserInfo returns
        // a non-null object for the typed name.
        private string _Error_UserExist = "注册失败，原因是：指定的用户名已经被他人使用。";
        /// <summary>
        /// 指定的用户名已经被他人使用时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("注册失败，原因是：指定的用户名已经被他人使用。")]
        [NotifyParentProperty(true)]
        [Description("指定的用户名已经被他人使用时显示此提示信息。")]
        public string Error_UserExist
        {
            get { return this._Error_UserExist; }
            set { this._Error_UserExist = value; }
        }

        // The check button writes this text inside a script alert, escaping its double quotes
        // first.
        private string _Error_CheckUserNameSuccess = "恭喜您，此用户名有效，可以注册。";
        /// <summary>
        /// 用户名有效时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("恭喜您，此用户名有效，可以注册。")]
        [NotifyParentProperty(true)]
        [Description("用户名有效时显示此提示信息。")]
        public string Error_CheckUserNameSuccess
        {
            get { return this._Error_CheckUserNameSuccess; }
            set { this._Error_CheckUserNameSuccess = value; }
        }

        // Used in two places: by the submit handler, and by Render on every request while the
        // site's AllowRegister is false.
        private string _Error_DisableRegister = "禁止新用户注册。";
        /// <summary>
        /// 当禁止新用户注册时显示此提示信息。
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("禁止新用户注册。")]
        [NotifyParentProperty(true)]
        [Description("当禁止新用户注册时显示此提示信息。")]
        public string Error_DisableRegister
        {
            get { return this._Error_DisableRegister; }
            set { this._Error_DisableRegister = value; }
        }
        #endregion

        /// <summary>
        /// 为页面初始化加入处理程序。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Clearing the flag here is what lets Render consult Page.SystemConfigInfo from now
            // on.
            IsDesigner = false;
            // Turns off browser autocomplete for the code box. The lookups for this box,
            // SubmitButton and AccessButton must all resolve, or OnLoad throws.
            ProofCodeTextBox.Attributes["autocomplete"] = "off";
            // Handlers are attached on every Load, postbacks included, because event wiring is not
            // kept between requests. Load comes before ASP.NET raises postback click events, so
            // this is early enough.
            SubmitButton.Click += new EventHandler(TextButton_Click);
            AccessButton.Click += new EventHandler(TextAccessButton_Click);
            base.OnLoad(e);
        }

        /// <summary>
        /// 提交按钮。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TextButton_Click(object sender, EventArgs e)
        {
            // 如果页面输入内容的有效性无效，则退出
            if (!Page.IsValid) return;

            // 如果系统禁止新用户注册，则退出
            if (Page.SystemConfigInfo.AllowRegister == false)
            {
                // With a subscriber, the message goes only to the event; otherwise it is written
                // into the error literal. Every rejection below repeats this either-or pattern.
                if (_RegisterError != null)
                    _RegisterError(this, new ErrorEventArgs(Error_DisableRegister));
                else
                    ErrorMessageLiteral.Text = Error_DisableRegister;
                return;
            }

            // 激发注册前事件
            if (_BeginRegister != null)
            {
                // A new args object per click starts with Cancel false, so registration stops only
                // if a handler sets it.
                CancelEventArgs e1 = new CancelEventArgs();
                _BeginRegister(this, e1);
                // Returning on cancel reports nothing; any message is left to the handler that
                // cancelled.
                if (e1.Cancel) return;
            }

            // 检查验证码
            if (Alrolix.WebControls.ProofCode.ProofCode.IsVerify(ProofCodeTextBox.Text, ProofCodeControl.ID) == false)
            {
                // Because the code is checked before the name lookup, a wrong code returns without
                // GetUserInfo or AddUser being called.
                if (_RegisterError != null)
                    _RegisterError(this, new ErrorEventArgs(Error_ProofCodeError));
                else
                    ErrorMessageLiteral.Text = Error_ProofCodeError;
                return;
            }

            //  检查用户名是否有效
            Alrolix.Website.User.UserInfo ui = null;
            Page.UserConnection.UserID = Guid.Empty;        //  将用户连接中用户名ID置空，以便得到所有用户信息。
            ui = Page.UserConnection.GetUserInfo(UserNameTextBox.Text);     //  获取用户名对应的用户对象
            // Any non-null result means the name is taken. Both this lookup and AddUser use the
            // untrimmed typed text.
            if (ui != null)
            {
                if (_RegisterError != null)
                    _RegisterError(this, new ErrorEventArgs(Error_UserExist));
                else
                    ErrorMessageLiteral.Text = Error_UserExist;
                return;
            }

            // 新用户注册
            try
            {
                // The account is created only here. An exception is caught below and turned into a
                // message, and RegisterSuccess is then skipped. The literal gets the exception
                // text HTML-encoded, because Literal writes Text as markup; the event gets it
                // unencoded.
                Page.UserConnection.AddUser(UserNameTextBox.Text, PasswordTextBox.Text,
                    false, NameTextBox.Text, CompanyTextBox.Text,
                    EmailTextBox.Text, QuestionTextBox.Text, AnswerTextBox.Text);
            }
            catch (Exception err)
            {
                // 激发注册错误事件
                if (_RegisterError != null)
                    _RegisterError(this, new ErrorEventArgs("新用户注册失败!原因是：" + err.Message + ""));
                else
                    ErrorMessageLiteral.Text = "新用户注册失败!原因是：" + Page.Server.HtmlEncode(err.Message);
                return;
            }

            // 激发注册成功事件
            if (_RegisterSuccess != null) _RegisterSuccess(this, new EventArgs());

            // 注册成功
            if (ReturnURL != "")
            {
                // ReturnURL takes precedence; when it is set, the site-wide success URL and the
                // message box are not used.
                Page.Response.Redirect(ReturnURL);
                return;
            }
            // Response.Redirect with a single argument ends the response, so when
            // RegisterSuccessURL is set the message box below is not shown.
            if (Page.SystemConfigInfo.RegisterSuccessURL != "")
            {
                Page.Response.Redirect(Page.SystemConfigInfo.RegisterSuccessURL);
            }
            // Reached only when ReturnURL and RegisterSuccessURL are both empty; no redirect
            // happens, so the registration page is rendered again.
            MessageBox.Show(Error_Success, "", "close", 0, MessageBox.MessageBoxIcon.Information, "关闭");
        }

        /// <summary>
        /// 测试用户名有效性的按钮。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TextAccessButton_Click(object sender, EventArgs e)
        {
            // 检查用户名是否为空
            if (UserNameTextBox.Text.Trim() == "")
            {
                // The ToolboxData markup gives this button CausesValidation=False, so the name's
                // RequiredFieldValidator does not run and this trimmed test stands in for it. The
                // lookup below still uses the untrimmed text.
                if (_RegisterError != null)
                    _RegisterError(this, new ErrorEventArgs(Error_UserNameIsEmpty));
                else
                    ErrorMessageLiteral.Text = Error_UserNameIsEmpty;
                return;
            }

            //  检查用户名是否有效
            Alrolix.Website.User.UserInfo ui = null;
            Page.UserConnection.UserID = Guid.Empty;        //  将用户连接中用户名ID置空，以便得到所有用户信息。
            ui = Page.UserConnection.GetUserInfo(UserNameTextBox.Text);     //  获取用户名对应的用户对象
            // This is the same taken-name test as the submit path, but no proof code or register
            // switch check runs first, so it also answers while registration is disabled.
            if (ui != null)
            {
                // Without subscribers, a taken name is reported through MessageBox.Show rather
                // than the error literal that the submit button uses.
                if (_RegisterError != null)
                    _RegisterError(this, new ErrorEventArgs(Error_UserExist));
                else
                    MessageBox.Show(Error_UserExist, "", "", 0, MessageBox.MessageBoxIcon.Error, "确定");
                return;
            }
            // Written straight to the response during event handling, so the script lands ahead of
            // the rendered page markup. Replace turns each " into \" so the text stays inside the
            // JavaScript string; for example, say "hi" becomes say \"hi\".
            Page.Response.Write("<script language=\"javascript\">alert(\"" + Error_CheckUserNameSuccess.Replace("\"", "\\\"") + "\");</script>");
        }
        /// <summary>
        /// 在页面输出时自动调用此方法来呈现服务器控件。
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(HtmlTextWriter output)
        {
            // The site configuration is consulted only once Load has run; before that, Page is not
            // touched here.
            if (IsDesigner == false)
            {
                // AllowRegister is read on every render, so switching it off also hides the form
                // on plain GET requests, not just on submit.
                if (Page.SystemConfigInfo.AllowRegister == false)
                {
                    // With a subscriber, the event is raised during rendering and base.Render
                    // below still draws the form. On a submit postback with registration off,
                    // subscribers therefore receive the disable message from the click handler and
                    // again from here.
                    if (_RegisterError != null)
                    {
                        _RegisterError(this, new ErrorEventArgs(Error_DisableRegister));
                    }
                    else
                    {
                        // Without subscribers, only the plain message text is written, and the
                        // return skips base.Render, so neither the panel's tag nor any child
                        // control is output.
                        output.Write(Error_DisableRegister);
                        return;
                    }
                }
            }
            // Panel rendering writes the panel's own tag around all child controls, including the
            // table from the ToolboxData markup.
            base.Render(output);
        }
    }
}
