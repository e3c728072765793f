/*
 * Shows the logged-in user's name as a link, and the time of day of their last login. Every
 * request repeats the login check, because the page does not distinguish postbacks. The link opens
 * usermodify2.aspx in the window or frame named rbottom.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Alrolix;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// rtop 的摘要说明。
	/// </summary>
	public class rtop : System.Web.UI.Page
	{
		#region 变量

		/// <summary>
		/// 全局数据连接。
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();

		/// <summary>
		/// 用户表连接。
		/// </summary>
		protected Alrolix.Website.User.User UserConnection = null;

		/// <summary>
		/// 已登陆的用户的信息。
		/// </summary>
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;

		#endregion

		#region 控件

		/// <summary>
		/// 用户显示。
		/// </summary>
		protected System.Web.UI.WebControls.Literal Literal_UserName;

		/// <summary>
		/// 登陆时间显示。
		/// </summary>
		protected System.Web.UI.WebControls.Literal Literal_LoginTime;

		#endregion

		#region 页面加载与初始化

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);

			// 在此处放置页生成代码
			if (!this.User.Identity.IsAuthenticated)
			{
				// Without an authenticated identity, the message is shown with login.aspx as its
				// target and Page_Load returns.
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "","login.aspx");
				return;
			}
			else
			{
				this.Connection.Open();
				try
				{
					// The identity name must parse as a Guid. Any failure, including that parse,
					// is shown with login.aspx as the target.
					this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","login.aspx");
					return;
				}
				finally
				{
					this.Connection.Close();
				}
			}

			this.UserConnection.UserID = this.LoginUserInfo.ID;
			// A Literal renders its Text as it is, so the user name is HTML-encoded before it is
			// joined into the anchor markup.
			this.Literal_UserName.Text = "<a href=\"usermodify2.aspx\" target=rbottom>"+this.Server.HtmlEncode(this.LoginUserInfo.UserName)+"</a>";
			// TimeOfDay drops the date part. A login at 14:05:09 on any day shows as 14:05:09,
			// with fractional seconds added if the stored time has them.
			this.Literal_LoginTime.Text = this.LoginUserInfo.LastLoginTime.TimeOfDay.ToString();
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

		#endregion
	}
}
