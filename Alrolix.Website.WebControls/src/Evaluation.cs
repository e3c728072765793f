/*
 * A Panel that lets readers score the current news item. It finds a RadioButtonList and a Button
 * among its children by the configured IDs. On a Show page, OnLoad registers a client check that
 * blocks submission when nothing is selected, attaches Button_Click to the button, and can hide
 * the panel when the news class disallows scoring. Button_Click raises the cancellable
 * BeginEvaluation event, then stores the selected score through Page.AddNewsScore for
 * Page.NewsInfo.ID. After that it raises either EvaluationError or EvaluationSuccess, and on
 * success it redirects or shows a message. The file also defines the event argument classes that
 * these events and other controls use.
 */
namespace Alrolix.Website.WebControls{
    using System;
    using System.Web.UI;
    using System.ComponentModel;

    /// <summary>
    /// 实现新闻评分的控件。
    /// </summary>
    [
        ToolboxData( 
"<{0}:Evaluation runat=server ItemsRadioButtonListID=\"Evaluation_Items\" SubmitButtonID=\"Evaluation_Submit\">\r\n" +
"<table>\r\n" +
"    <tr>\r\n" +
"        <td><asp:RadioButtonList ID=\"Evaluation_Items\" runat=\"server\" RepeatDirection=\"Horizontal\">\r\n" +
"    <asp:ListItem Value=\"1\">1分</asp:ListItem>\r\n" +
"\t<asp:ListItem Value=\"2\">2分</asp:ListItem>\r\n" +
"\t<asp:ListItem Value=\"3\">3分</asp:ListItem>\r\n" +
"\t<asp:ListItem Value=\"4\">4分</asp:ListItem>\r\n" +
"\t<asp:ListItem Value=\"5\">5分</asp:ListItem>\r\n" +
"\t<asp:ListItem Value=\"6\">6分</asp:ListItem>\r\n" +
"\t<asp:ListItem Value=\"7\">7分</asp:ListItem>\r\n" +
"\t<asp:ListItem Value=\"8\">8分</asp:ListItem>\r\n" +
"\t<asp:ListItem Value=\"9\">9分</asp:ListItem>\r\n" +
"\t<asp:ListItem Value=\"10\">10分</asp:ListItem>\r\n" +
"\t</asp:RadioButtonList></td>\r\n" +
"\t<td><{0}:Button ID=\"Evaluation_Submit\" CausesValidation=\"False\" runat=\"server\" Text=\"给本文打分\" /></td>\r\n" +
"    </tr>\r\n" +
"</table>\r\n" +
"</{0}:Evaluation>")
    ]
    public class Evaluation : System.Web.UI.WebControls.Panel{


        /// <summary>
        /// 当控件准备处理评分事件之前发生。
        /// </summary>
        /// <remarks>
        /// 可以通过此事件的参数终止评分处理。
        /// </remarks>
        public event CancelEventHandler BeginEvaluation=null;
        /// <summary>
        /// 当新闻评分成功后发生。
        /// </summary>
        public event System.EventHandler EvaluationSuccess=null;
        /// <summary>
        /// 当新闻评分发生错误时发生。
        /// </summary>
        public event ErrorEventHandler EvaluationError=null;

        /// <summary>
        /// 是否当评论禁止的时候自动隐藏此控件。
        /// </summary>
        private bool _AutoHiddle=true;

        /// <summary>
        /// 是否当评论禁止的时候自动隐藏此控件。
        /// </summary>
        [
        Description("指示当新闻禁止评分的时候是否隐藏此控件。"),
        Category("Data"),
        NotifyParentProperty(true),
        DefaultValue(true)
        ]
        public bool AutoHiddle{get{return this._AutoHiddle;} set{this._AutoHiddle=value;}}

        /// <summary>
        /// 指示是否处于设计视图中。
        /// </summary>
        private bool IsDesigner=true;

        /// <summary>
        /// 所属页面对象。
        /// </summary>
        [
        Browsable(false)
        ]
        public Alrolix.Website.Pages.Show Page
        {
            get
            {
                // Returns null outside a Alrolix.Website.Pages.Show page. OnLoad and Render both
                // check for that null.
                if(base.Page is Alrolix.Website.Pages.Show) return (Alrolix.Website.Pages.Show)base.Page;
                else return null;
            }
        }

        /// <summary>
        /// 供用户选择新闻评价的RadioButtonList控件ID。
        /// </summary>
        private string _ItemsRadioButtonListID="";

        /// <summary>
        /// 供用户选择新闻评价的RadioButtonList控件ID。
        /// </summary>
        [
        Description("指示查找符合这个 ID 的 RadioButtonList 控件，用户可以选择一项内容作为对新闻的平价。"),
        Category("Data"),
        NotifyParentProperty(true),
        DefaultValue("")
        ]
        public string ItemsRadioButtonListID{get{return this._ItemsRadioButtonListID;} set{this._ItemsRadioButtonListID=value;}}

        /// <summary>
        /// 供用户选择新闻评价的RadioButtonList控件指针。
        /// </summary>
        private System.Web.UI.WebControls.RadioButtonList ItemsRadioButtonList{get{System.Web.UI.Control c=this.FindControl(this.ItemsRadioButtonListID); if(c is System.Web.UI.WebControls.RadioButtonList) return (System.Web.UI.WebControls.RadioButtonList)c; else return null;}}

        /// <summary>
        /// 提交新闻信息的ID。
        /// </summary>
        private string _SubmitButtonID="";

        /// <summary>
        /// 提交新闻信息的ID。
        /// </summary>
        [
        Description("指示这个 Button 控件是用于提交新闻信息的按钮。"),
        Category("Data"),
        NotifyParentProperty(true),
        DefaultValue("")
        ]
        public string SubmitButtonID{get{return this._SubmitButtonID;} set{this._SubmitButtonID=value;}}

        /// <summary>
        /// 提交新闻信息的指针。
        /// </summary>
        private Button SubmitButton{get{System.Web.UI.Control c=this.FindControl(this.SubmitButtonID); if(c is Button) return (Button)c; else return null;}}

        /// <summary>
        /// 评分成功后返回的页面URL。
        /// </summary>
        private string _ReturnURL="";
        /// <summary>
        /// 评分成功后返回的页面URL。
        /// </summary>
        [
        Description("指示当评分成功返回此 URL。"),
        Category("Behavior"),
        DefaultValue("")
        ]
        public string ReturnURL{get{return this._ReturnURL;} set{this._ReturnURL=value;}}
        /// <summary>
        /// 没有选择评分项目时显示的错误信息。
        /// </summary>
        private string _Error_Selected="必须选择一项评分选项。";

        /// <summary>
        /// 没有选择评分项目时显示的错误信息。
        /// </summary>
        [
        Description("没有选择评分选项时显示此提示信息。"),
        Category("Behavior"),
        NotifyParentProperty(true),
        DefaultValue("必须选择一项评分选项。")
        ]
        public string Error_Selected{get{return this._Error_Selected;} set{this._Error_Selected=value;}}
        /// <summary>
        /// 评分成功后显示的信息。
        /// </summary>
        private string _Error_Success="评分成功。";

        /// <summary>
        /// 评分成功后显示的信息。
        /// </summary>
        [
        Description("当评分成功时显示此提示信息。"),
        Category("Behavior"),
        NotifyParentProperty(true),
        DefaultValue("评分成功。")
        ]
        public string Error_Success{get{return this._Error_Success;} set{this._Error_Success=value;}}

		/// <summary>
		/// 评分按钮被点击事件。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Button_Click(object sender, System.EventArgs e)
        {
            // A BeginEvaluation handler may set Cancel to stop the click before any score is
            // stored.
            if(this.BeginEvaluation!=null)
            {
				CancelEventArgs ce=new CancelEventArgs();
                this.BeginEvaluation(this,ce);
                if(ce.Cancel)return;
            }
			
            try
            {
                // When no list matches ItemsRadioButtonListID, a fixed score of 1 is stored.
                // Otherwise the selected value is parsed, and the toolbox markup offers values 1
                // to 10. With nothing selected, SelectedValue is an empty string, int.Parse throws
                // FormatException, and the catch below handles it.
                if(this.ItemsRadioButtonList==null)
                    this.Page.AddNewsScore(this.Page.NewsInfo.ID, 1);
                else
                    this.Page.AddNewsScore(this.Page.NewsInfo.ID, int.Parse(this.ItemsRadioButtonList.SelectedValue));
            }
            catch(System.Exception ex)
            {
                // Subscribers to EvaluationError get only the exception message. The MessageBox
                // call runs only when no handler is attached. The return skips the success event
                // and the redirect.
                if(EvaluationError!=null)EvaluationError(this,new ErrorEventArgs(ex.Message));
                else MessageBox.Show(ex.Message,"","refresh",MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.error,"确定");
                return;
            }

            // The success event fires before the redirect. Response.Redirect(string) ends the
            // response by throwing ThreadAbortException, and that exception is not inside the try
            // block above.
            if(this.EvaluationSuccess!=null)this.EvaluationSuccess(this,new System.EventArgs());
            if(this.ReturnURL!="")
            {
                this.Page.Response.Redirect(this.ReturnURL);
            }
            else
            {
                MessageBox.Show(this.Error_Success,"","refresh",MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.ok,"确定");
            }
        }


        /// <summary>
        /// 重写。
        /// </summary>

        protected override void OnLoad(EventArgs e)
        {
            // IsDesigner stays true until OnLoad runs. Render uses it to tell a real page request
            // from a rendering where OnLoad never ran.
            this.IsDesigner=false;
            // On any page that is not a Show page, no script, handler or auto-hide is set up.
            // Render then writes a notice in place of the panel.
            if(this.Page==null)
            {
                base.OnLoad (e);
                return;
            }
            // The script and the onclick check are added only when the radio list exists. Without
            // the list, clicks go straight to the server and store the fixed score.
            if(this.ItemsRadioButtonList!=null)
            {
                // The script is registered once per page under a fixed key, so several Evaluation
                // controls share one function. That function holds the Error_Selected text of
                // whichever control registered it first.
                if(this.Page.IsClientScriptBlockRegistered("Evaluation_CheckSelect")==false)
                {
                    // Double quotes in Error_Selected are escaped so the message stays inside the
                    // JavaScript string literal passed to alert.
                    this.Page.RegisterClientScriptBlock("Evaluation_CheckSelect", 
                        "<script language=\"javascript\" type=\"text/javascript\">\r\n" +
                        "// <!CDATA[\r\n" +
                        "function Evaluation_CheckSelect(cid)\r\n" +
                        "{\r\n" +
                        "    var rbl = document.getElementsByName(cid);\r\n" +
                        "\tif(rbl.length==0) return true;\r\n" +
                        "    var selectedone=false;\r\n" +
                        "    for( i=0;i<rbl.length;i++ )\r\n" +
                        "    {\r\n" +
                        "        if( rbl[i].type==\"radio\" && rbl[i].checked )\r\n" +
                        "        {\r\n" +
                        "            selectedone=true;\r\n" +
                        "            break;\r\n" +
                        "        }\r\n" +
                        "    }\r\n" +
                        "    if( selectedone==false )\r\n" +
                        "    {\r\n" +
                        "        alert(\"" + this.Error_Selected.Replace("\"","\\\"") + "\");\r\n" +
                        "        return false;\r\n" +
                        "    }\r\n" +
                        "    else\r\n" +
                        "    {\r\n" +
                        "        return true;\r\n" +
                        "    }\r\n" +
                        "}\r\n" +
                        "// ]]>\r\n" +
                        "</script>\r\n");
                }
                // Returning false from onclick cancels the submit. The client function returns
                // true when it finds no element with that name, so the submit then proceeds.
                this.SubmitButton.Attributes["onclick"]="return Evaluation_CheckSelect('" + this.ItemsRadioButtonList.ID + "');";
            }
            // Event handlers do not persist across requests. This subscription therefore runs on
            // every load, postbacks included, so the postback click reaches Button_Click.
            this.SubmitButton.Click +=new EventHandler(this.Button_Click);
            // When AutoHiddle is set, visibility follows the news class's AllowScore. A Visible of
            // false keeps the panel and all its children from rendering.
            if(this.AutoHiddle)this.Visible=this.Page.NewsClassInfo.AllowScore;
            base.OnLoad (e);
        }

        /// <summary>
        /// 重写。
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(System.Web.UI.HtmlTextWriter output)
        {
            // When there is no Show page but OnLoad did run, the control writes a notice instead
            // of its children.
            if(this.Page==null && this.IsDesigner==false)
            {
                output.Write("此控件只能部署在继承自 Alrolix.Website.Pages.Show 的模板页。");
                return;
            }
            base.Render (output);
        }
    }


    /// <summary>
    /// 外部事件中的错误事件参数。
    /// </summary>
    public class ErrorEventArgs : System.EventArgs
    {
        /// <summary>
        /// 错误信息。
        /// </summary>
        private string _Error=null;
        /// <summary>
        /// 错误信息。
        /// </summary>
        public string Error{get{return this._Error;}}
        /// <summary>
        /// 构造函数。
        /// </summary>
        public ErrorEventArgs()
        {
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        public ErrorEventArgs(string Error)
        {
            // The parameterless constructor leaves Error null, so handlers should expect that
            // case.
            this._Error=Error;
        }


    }


    /// <summary>
    /// 外部事件中的取消事件参数。
    /// </summary>
    public class CancelEventArgs : System.EventArgs
    {
        /// <summary>
        /// 是否进行取消操作。
        /// </summary>
        private bool _Cancel=false;

        /// <summary>
        /// 是否进行取消操作。
        /// </summary>
        public bool Cancel{get{return this._Cancel;} set{this._Cancel=value;}}
        /// <summary>
        /// 构造函数。
        /// </summary>
        public CancelEventArgs()
        {
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CancelEventArgs(bool Cancel)
        {
            // This sets the value through the Cancel property, so later changes by handlers go to
            // the same backing field.
            this.Cancel=Cancel;
        }


    }


    /// <summary>
    /// 忘记密码事件参数。
    /// </summary>
    public class ForgetPasswordEventArgs : System.EventArgs
    {
        /// <summary>
        /// 是否以Email方式发送新密码。
        /// </summary>
        private bool _IsEmail=false;
        /// <summary>
        /// 用户名。
        /// </summary>
        private string _UserName="";
        /// <summary>
        /// 是否以邮件方式发送新密码。
        /// </summary>
        public bool IsEmail{get{return this._IsEmail;}}
        /// <summary>
        /// 用户名。
        /// </summary>
        public string UserName{get{return this._UserName;}}
        /// <summary>
        /// 新密码。
        /// </summary>
        private string _NewPassword="";

        /// <summary>
        /// 新密码。
        /// </summary>
        public string NewPassword{get{return this._NewPassword;}}
        /// <summary>
        /// Email地址。
        /// </summary>
        private string _Email="";
        /// <summary>
        /// Email地址。
        /// </summary>
        public string Email{get{return this._Email;}}
        /// <summary>
        /// 构造函数。
        /// </summary>
        public ForgetPasswordEventArgs(string UserName,string NewPassword,bool IsEmail,string Email)
        {
            // All four values are fixed here. The public properties have getters only, so handlers
            // can read them but cannot change them.
            this._UserName=UserName;
            this._NewPassword=NewPassword;
            this._IsEmail=IsEmail;
            this._Email=Email;
        }

    }
}
