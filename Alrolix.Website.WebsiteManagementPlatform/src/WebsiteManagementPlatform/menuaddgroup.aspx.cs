/*
 * Adds a group to the main menu stored in MainMenu.xml under the site install path. Page_Load
 * resolves the login and the user's groups over the shared SqlConnection, lets in only members of
 * the administrators group, and on the first load fills in a new Guid as the group ID. On accept,
 * the group is added with its ID, text and expand flag, the menu file is saved, and the browser
 * goes to menumanage.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WebChart;
using System.Web.Caching;
using Alrolix.Website.User;
using Alrolix.WebControls.Menu2;
using System.Data.SqlClient;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// menuaddgroup 的摘要说明。
	/// </summary>
	public class menuaddgroup : System.Web.UI.Page
	{
        protected Alrolix.WebControls.Menu2.Menu menuConnection = new Alrolix.WebControls.Menu2.Menu(Alrolix.Website.Define.WebStationInstallPath + "MainMenu.xml");
        protected System.Web.UI.WebControls.TextBox editText;
        protected System.Web.UI.WebControls.TextBox editID;
        protected System.Web.UI.WebControls.CheckBox cbExpand;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.Button btnAccept;
        //链接对象。
        protected System.Data.SqlClient.SqlConnection Connection= Define.CreateConnection();
        protected User.User UserConnection=null;                   //关于用户的连接对象。
        protected UserInfo LoginUserInfo=null;                //当前登陆用户详细信息。
        protected GroupInfo[] LoginUserGroups=null;           //当前用户所属用户组。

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
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
        #region 页面初始化、加载等。
		private void Page_Load(object sender, System.EventArgs e)
		{
            UserConnection = new User.User(Connection);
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
                    LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));

                    // UserID is cleared only for the GetGroupByUser call and restored afterwards,
                    // so the field keeps its value. The group list is then used for the
                    // administrators check.
                    Guid oldConnectionUserID = UserConnection.UserID;               //保存原来用户ID。
                    UserConnection.UserID = Guid.Empty;
                    LoginUserGroups = UserConnection.GetGroupByUser(new Guid(User.Identity.Name));    //获取登陆用户所属的用户组。
                    UserConnection.UserID = oldConnectionUserID;                    //恢复原来的用户ID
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
            UserConnection.UserID = LoginUserInfo.ID;
            // Non-administrators get an error box with back as its target, and the method returns
            // before the ID is filled in.
            if(GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators,LoginUserGroups) == false)
            {
                MessageBox.Show("只有“系统管理员”组用户才能访问此页。","","back",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                return;
            }

            if(Page.IsPostBack == false)
            {
                // The Guid is generated only on the first load, so an ID typed or kept across a
                // postback is not replaced.
                this.editID.Text = Guid.NewGuid().ToString();
            }
		}
        #endregion

        #region 页面用户交互处理。
        //点击按钮。
        private void btnAccept_ServerClick(object sender, System.EventArgs e)
        {
            //输入检查。
            if(Page.IsValid == false) return;

            try
            {
                // The accept step uses no database connection. It passes the typed ID and text,
                // which the required-field validators enforce, along with the checkbox state as
                // the expand flag.
                this.menuConnection.AddMenuGroup(editID.Text,editText.Text,this.cbExpand.Checked);
                // Save runs only if AddMenuGroup does not throw, so a rejected group leaves the
                // file unchanged.
                this.menuConnection.Save();
            }
            catch(Exception ex)
            {
                // After a failure the user gets an error box with back as its target, and no
                // redirect follows.
                MessageBox.Show("新建菜单组失败。原因是：" + ex.Message,"拒绝新建菜单组","back",(int)MessageBox.TargetType.Top,MessageBox.MessageBoxIcon.Error,"确定");
                return;
            }
            // The redirect to menumanage.aspx follows only a successful save.
            Response.Redirect("menumanage.aspx");
        }
        #endregion
	}
}
