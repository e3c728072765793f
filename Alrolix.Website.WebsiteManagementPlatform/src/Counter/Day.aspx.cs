/*
 * Runs a login check on every load and stops there. If the request is not authenticated, it shows
 * a message pointing to the login page and returns. Otherwise it opens the page's own connection,
 * has CheckLogin confirm the identity, closes the connection in a finally block, and binds the
 * user object to the confirmed user's ID.
 */
using System;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.Counter;
using Alrolix.Website.User;

namespace Alrolix.Website.Counter
{
	/// <summary>
	/// Day 的摘要说明。
	/// </summary>
	public class Day : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		/// <summary>
		/// One connection per page instance. It is created with the field and opened only around
		/// the login check.
		/// </summary>
		protected SqlConnection Connection = Alrolix.Website.Define.CreateConnection();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 连接用户数据库。
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);
			if(!this.User.Identity.IsAuthenticated)
			{
				Alrolix.Website.MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","../login.aspx",9,Alrolix.Website.MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			this.Connection.Open();
			try
			{
				// 判断是否已经登陆。
				try
				{
					// The identity name must parse as a Guid. A malformed name throws here and is
					// handled by the catch in the same way as a rejected login.
					this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
				}
				catch(Exception ex)
				{
					Alrolix.Website.MessageBox.Show(ex.Message,"","../login.aspx",0,Alrolix.Website.MessageBox.MessageBoxIcon.Error,"确定");
					// Returning from inside the try still runs the finally, so the connection is
					// closed and the UserID assignment below is skipped.
					return ;
				}
			}
			finally
			{
				this.Connection.Close();
			}
			this.UserConnection.UserID = this.LoginUserInfo.ID;
		}
	}
}
