/*
 * Edits log settings: an integer retention span and nineteen boolean settings, each keyed by an
 * area name and an action. On the first load, Page_Load reads each value through LogConnection and
 * ticks the matching checkbox items. btnAccept_ServerClick parses the span, writes it and every
 * setting back in the same order, then shows a completion box with logmanage.aspx as its target.
 * Each key is the area name and an item value joined by an underscore, so each checkbox list's
 * item values must match the keys used here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Alrolix.Website.User;
using Alrolix.Website.Log;

namespace Alrolix.Website.WebsiteManagementPlatform
{
    /// <summary>
    /// logretainspan 的摘要说明。
    /// </summary>
    public class logretainspan : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox editLogRetainSpan;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnAccept;
        /// <summary>
        /// cblUser carries the items Login, Create, Modify and Delete. The other area lists carry
        /// Create, Modify and Delete.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBoxList cblUser;
        protected System.Web.UI.WebControls.CheckBoxList cblUserGroup;
        protected System.Web.UI.WebControls.CheckBoxList cblNews;
        protected System.Web.UI.WebControls.CheckBoxList cblNewsClass;
        protected System.Web.UI.WebControls.CheckBoxList cblNewsKeys;
        protected System.Web.UI.WebControls.CheckBoxList cblCounter;
        //链接对象。
        protected User.User UserConnection=null;                   //关于用户的连接对象。
        protected UserInfo LoginUserInfo=null;                //当前登陆用户详细信息。
        /// <summary>
        /// This one connection is passed to both the User and Log objects.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection Connection= Define.CreateConnection();

        //网站对象
        protected Log.Log LogConnection = null;                     //记录日志。

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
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
            this.btnAccept.ServerClick += new System.EventHandler(this.btnAccept_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 页面初始化、加载等。
        private void Page_Load(object sender, System.EventArgs e)
        {
            UserConnection = new User.User(Connection);
            LogConnection = new Log.Log(Connection);
            if(Page.User.Identity.IsAuthenticated == false)
            {
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                return;
            }
            else
            {
                Connection.Open();
                try
                {
                    // The identity name is parsed as a Guid. A name in any other format fails here
                    // and shows the error box with login.aspx as its target.
                    LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message,"","login.aspx",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                    return;
                }
                finally
                {
                    Connection.Close();
                }
            }
            // The account ID is set after the login lookup and before any settings are read or
            // written.
            UserConnection.UserID = LoginUserInfo.ID;
            LogConnection.UserID = LoginUserInfo.ID;

            // Loading only on the first request keeps the administrator's edits on postback.
            // Reloading here would overwrite the ticks before the click handler reads them.
            if(Page.IsPostBack == false)
            {
                Connection.Open();
                try
                {
                    // The stored span is shown as its integer text.
                    this.editLogRetainSpan.Text = LogConnection.GetRetainSpan().ToString();
                    // FindByValue returns null when the list has no item with that value, so a
                    // missing item throws here. The catch reports it, and the settings after it
                    // are not loaded.
                    this.cblUser.Items.FindByValue("Login").Selected = LogConnection.GetSaveConfig("User_Login");
                    this.cblUser.Items.FindByValue("Create").Selected = LogConnection.GetSaveConfig("User_Create");
                    this.cblUser.Items.FindByValue("Modify").Selected = LogConnection.GetSaveConfig("User_Modify");
                    this.cblUser.Items.FindByValue("Delete").Selected = LogConnection.GetSaveConfig("User_Delete");

                    this.cblUserGroup.Items.FindByValue("Create").Selected = LogConnection.GetSaveConfig("UserGroup_Create");
                    this.cblUserGroup.Items.FindByValue("Modify").Selected = LogConnection.GetSaveConfig("UserGroup_Modify");
                    this.cblUserGroup.Items.FindByValue("Delete").Selected = LogConnection.GetSaveConfig("UserGroup_Delete");

                    this.cblNews.Items.FindByValue("Create").Selected = LogConnection.GetSaveConfig("News_Create");
                    this.cblNews.Items.FindByValue("Modify").Selected = LogConnection.GetSaveConfig("News_Modify");
                    this.cblNews.Items.FindByValue("Delete").Selected = LogConnection.GetSaveConfig("News_Delete");

                    this.cblNewsClass.Items.FindByValue("Create").Selected = LogConnection.GetSaveConfig("NewsClass_Create");
                    this.cblNewsClass.Items.FindByValue("Modify").Selected = LogConnection.GetSaveConfig("NewsClass_Modify");
                    this.cblNewsClass.Items.FindByValue("Delete").Selected = LogConnection.GetSaveConfig("NewsClass_Delete");

                    this.cblNewsKeys.Items.FindByValue("Create").Selected = LogConnection.GetSaveConfig("NewsKeys_Create");
                    this.cblNewsKeys.Items.FindByValue("Modify").Selected = LogConnection.GetSaveConfig("NewsKeys_Modify");
                    this.cblNewsKeys.Items.FindByValue("Delete").Selected = LogConnection.GetSaveConfig("NewsKeys_Delete");

                    this.cblCounter.Items.FindByValue("Create").Selected = LogConnection.GetSaveConfig("Counter_Create");
                    this.cblCounter.Items.FindByValue("Modify").Selected = LogConnection.GetSaveConfig("Counter_Modify");
                    this.cblCounter.Items.FindByValue("Delete").Selected = LogConnection.GetSaveConfig("Counter_Delete");
                }
                catch(Exception ex)
                {
                    // On error, the controls not yet filled keep their markup defaults.
                    MessageBox.Show(ex.Message,"","",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                    return;
                }
                finally
                {
                    Connection.Close();
                }
            }
        }
        #endregion

        #region 确定按钮。
        private void btnAccept_ServerClick(object sender, System.EventArgs e)
        {
            //输入检查。
            int logRetainSpan = 90;
            try
            {
                // int.Parse rejects empty text, non-digits and values outside the int range. Any
                // of these shows the format error and returns before the connection is opened, so
                // nothing is saved. Signs are accepted, so -5 parses.
                logRetainSpan = int.Parse(this.editLogRetainSpan.Text);
            }
            catch
            {
                MessageBox.Show("输入格式错误，只能输入数字。","","",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                return;
            }

            //保存。
            Connection.Open();
            try
            {
                // The span is written first, followed by the nineteen settings in the same order
                // they are loaded.
                LogConnection.SetRetainSpan(logRetainSpan);
                // Each setting is written in its own call. If one throws, the calls before it have
                // already been made and the rest are skipped.
                LogConnection.SetSaveConfig("User_Login",this.cblUser.Items.FindByValue("Login").Selected);
                LogConnection.SetSaveConfig("User_Create",this.cblUser.Items.FindByValue("Create").Selected);
                LogConnection.SetSaveConfig("User_Modify",this.cblUser.Items.FindByValue("Modify").Selected);
                LogConnection.SetSaveConfig("User_Delete",this.cblUser.Items.FindByValue("Delete").Selected);

                LogConnection.SetSaveConfig("UserGroup_Create",this.cblUserGroup.Items.FindByValue("Create").Selected);
                LogConnection.SetSaveConfig("UserGroup_Modify",this.cblUserGroup.Items.FindByValue("Modify").Selected);
                LogConnection.SetSaveConfig("UserGroup_Delete",this.cblUserGroup.Items.FindByValue("Delete").Selected);

                LogConnection.SetSaveConfig("News_Create",this.cblNews.Items.FindByValue("Create").Selected);
                LogConnection.SetSaveConfig("News_Modify",this.cblNews.Items.FindByValue("Modify").Selected);
                LogConnection.SetSaveConfig("News_Delete",this.cblNews.Items.FindByValue("Delete").Selected);

                LogConnection.SetSaveConfig("NewsClass_Create",this.cblNewsClass.Items.FindByValue("Create").Selected);
                LogConnection.SetSaveConfig("NewsClass_Modify",this.cblNewsClass.Items.FindByValue("Modify").Selected);
                LogConnection.SetSaveConfig("NewsClass_Delete",this.cblNewsClass.Items.FindByValue("Delete").Selected);

                LogConnection.SetSaveConfig("NewsKeys_Create",this.cblNewsKeys.Items.FindByValue("Create").Selected);
                LogConnection.SetSaveConfig("NewsKeys_Modify",this.cblNewsKeys.Items.FindByValue("Modify").Selected);
                LogConnection.SetSaveConfig("NewsKeys_Delete",this.cblNewsKeys.Items.FindByValue("Delete").Selected);

                LogConnection.SetSaveConfig("Counter_Create",this.cblCounter.Items.FindByValue("Create").Selected);
                LogConnection.SetSaveConfig("Counter_Modify",this.cblCounter.Items.FindByValue("Modify").Selected);
                LogConnection.SetSaveConfig("Counter_Delete",this.cblCounter.Items.FindByValue("Delete").Selected);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message,"错误","",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                return;
            }
            finally
            {
                LogConnection.Close();
            }
            // This is reached only when every write succeeds.
            MessageBox.Show("保存完成。","","logmanage.aspx",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Message,"确定");
        }
        #endregion

    }
}
