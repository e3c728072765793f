/*
 * Admin page that lists the menu groups from MainMenu.xml under the install path. Page_Load
 * requires login and then loads the user and their groups within one open connection. It turns
 * away anyone outside the Administrators group. For everyone else it binds the groups to
 * rptMenuGroup on every request, postbacks included.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Alrolix.Website.User;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// 菜单管理：列出 MainMenu.xml 中的菜单组及其菜单项。
	/// </summary>
	public class menumanage : System.Web.UI.Page
	{
        /// <summary>
        /// The path is the install path with "MainMenu.xml" appended, built when the page instance
        /// is created.
        /// </summary>
        protected Alrolix.WebControls.Menu2.Menu menuConnection = new Alrolix.WebControls.Menu2.Menu(Alrolix.Website.Define.WebStationInstallPath + "MainMenu.xml");
        protected System.Web.UI.WebControls.Repeater rptMenuGroup;

        //链接对象。
        protected System.Data.SqlClient.SqlConnection Connection= Define.CreateConnection();
        protected User.User UserConnection=null;                   //关于用户的连接对象。
        protected UserInfo LoginUserInfo=null;                //当前登陆用户详细信息。
        protected GroupInfo[] LoginUserGroups=null;           //当前用户所属用户组。

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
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
                    // The identity name must parse as a Guid; a parse failure or a CheckLogin
                    // exception lands in the catch below.
                    LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));

                    // GetGroupByUser is called with UserID cleared to Guid.Empty, and the previous
                    // value is put back afterwards. If the call throws, the restore is skipped,
                    // but the catch returns anyway.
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
            // Reached only after a successful load, so LoginUserInfo is not null here.
            UserConnection.UserID = LoginUserInfo.ID;
            // The check uses the group array already loaded, so the connection can be closed by
            // now.
            if(GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators,LoginUserGroups) == false)
            {
                // "back" is the target here instead of login.aspx, because the user is logged in
                // but not allowed on this page.
                MessageBox.Show("只有“系统管理员”组用户才能访问此页。","","back",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                return;
            }

            // Binds on every load, postbacks included, and only after the administrator check has
            // passed.
            this.rptMenuGroup.DataSource = menuConnection.GetMenuGroup();
            this.rptMenuGroup.DataBind();
		}
        #endregion
    }
}
