/*
 * Builds the left navigation menu's permission list. Menu21's Powers is set to the signed-in
 * user's ID followed by the IDs of each group that user belongs to, all as Guid strings.
 * Authentication and the group lookup share one opened connection. Example: a user in two groups
 * gets a three-element array with the user's ID first.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix.WebControls.Menu2;
using Alrolix.Website.User;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// left 的摘要说明。
	/// </summary>
	public class left : System.Web.UI.Page
	{
		protected SqlConnection Connection=Define.CreateConnection();
		protected Alrolix.Website.User.User UserConnection=null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo=null;
		protected Alrolix.WebControls.Menu2.Menu2 Menu21;

		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection=new Alrolix.Website.User.User(Connection);

			//身份验证
			if(!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			
			Alrolix.Website.User.GroupInfo[] list=null;
			Connection.Open();
			try
			{
				LoginUserInfo=UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
				// UserID is set to Guid.Empty before GetGroupByUser runs and gets the real ID only
				// after the connection closes.
				UserConnection.UserID=Guid.Empty;
				list=UserConnection.GetGroupByUser(new Guid(this.User.Identity.Name));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			UserConnection.UserID=LoginUserInfo.ID;

			// Example: user A in groups G1 and G2 gives ["A", "G1", "G2"]; a user in no groups
			// gives just ["A"].
			System.Collections.ArrayList powers=new System.Collections.ArrayList();
			powers.Add(LoginUserInfo.ID.ToString());//个人
			foreach(GroupInfo gi in list)
			{
				powers.Add(gi.ID.ToString());//组
			}
			this.Menu21.Powers=(string[])powers.ToArray(typeof(string));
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
