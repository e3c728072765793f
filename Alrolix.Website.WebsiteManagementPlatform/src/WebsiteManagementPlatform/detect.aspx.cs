/*
 * Checks that the current forms identity maps to a known user and that this user belongs to the
 * Administrators group. If the login check fails, a message box redirects to login.aspx; if the
 * group check fails, a message box without a redirect is shown.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.User;
using Alrolix.Website.Log;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// detect 的摘要说明。
	/// </summary>
	public class detect : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();//连接对象		

		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection = new Alrolix.Website.User.User(this.Connection);

			//检测用户登录状态
			if( !Page.User.Identity.IsAuthenticated )
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "login.aspx", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Information, "确定");
				return;
			}
			GroupInfo[] i_GroupList=null;
			Connection.Open();
			try
			{
				// A non-Guid identity name, or a failed login check, lands in the catch, which
				// redirects to login.aspx.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(Page.User.Identity.Name));
				// UserID is cleared to Guid.Empty for the group lookup. It is set to the logged-in
				// ID only after the connection closes.
				UserConnection.UserID = Guid.Empty;
				i_GroupList=UserConnection.GetGroupByUser(LoginUserInfo.ID);
			}
			catch(Exception E0)
			{
				MessageBox.Show(E0.Message, "", "login.aspx", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Information, "确定");
				return;
			}
			finally
			{
				Connection.Close();
			}	
			//分配用户数据对象
			UserConnection.UserID = LoginUserInfo.ID;
			//检查当前用户组。
			if( !GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators, i_GroupList) )
				MessageBox.Show("只有“系统管理员”组用户允许访问此页。", "", "", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Information, "确定");

		}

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
