/*
 * Creates a user group. Page_Load builds the User and Log helpers on one shared SqlConnection and
 * rejects unauthenticated requests. It then resolves the signed-in user from the forms identity
 * name, which is parsed as the user's Guid. The accept handler may write an audit entry, then
 * creates the group and redirects to groupmanage.aspx. The handler relies on LoginUserInfo and on
 * the UserID values that Page_Load sets before it.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// groupadd 的摘要说明。
	/// </summary>
	public class groupadd : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		/// <summary>
		/// A new connection comes with each page instance; every database step below opens it and
		/// closes it again in a finally block.
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();
		protected Alrolix.Website.Log.Log LogConnection = null;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAccept;
		protected System.Web.UI.WebControls.TextBox editGroupName;
		protected System.Web.UI.WebControls.TextBox editDeclaration;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection=new Alrolix.Website.User.User(Connection);
			LogConnection=new Alrolix.Website.Log.Log(Connection);

			//身份验证
			if(!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			//身份验证
			Connection.Open();
			try
			{
				// A non-Guid identity name throws at the Guid constructor and is reported by the
				// same catch as a failed login check.
				LoginUserInfo=UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				// Runs even after the return in the catch, so the connection is never left open.
				Connection.Close();
			}
			// Both helpers carry the signed-in user's ID into the calls made later in this
			// request.
			UserConnection.UserID=LoginUserInfo.ID;
			LogConnection.UserID=LoginUserInfo.ID;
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
			this.btnAccept.ServerClick+=new EventHandler(btnAccept_ServerClick);
			this.Load+=new EventHandler(Page_Load);
		}
		#endregion

		/// <summary>
		/// 创建用户组。
		/// </summary>
		private void btnAccept_ServerClick(object sender, System.EventArgs e)
		{
			UserConnection.Open();
			try
			{
				// The "UserGroup_Create" setting decides whether an entry is written; the entry is
				// added before CreateGroup runs.
				if(LogConnection.GetSaveConfig("UserGroup_Create"))
				{
					LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Normal,"创建用户组：组名称="+editGroupName.Text.Trim());
				}

				// The logged name is trimmed, but the name passed to CreateGroup is the raw text
				// box value.
				UserConnection.CreateGroup(editGroupName.Text,editDeclaration.Text);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				UserConnection.Close();
			}
			// Reached only on success; after an error the user stays on this page with the message
			// shown.
			this.Response.Redirect("groupmanage.aspx");
		}
	}
}
