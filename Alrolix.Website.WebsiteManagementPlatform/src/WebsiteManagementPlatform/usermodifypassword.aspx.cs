/*
 * Sets a new password for the account named by the userid request value, without asking for the
 * old password. On the first request, Page_Load resolves the login with CheckLogin and looks up
 * the target with GetUserInfo only to show its user name. btnAccept_ServerClick validates the two
 * entries, calls ModifyPassword for that userid and names usermanage.aspx as the next page.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using Alrolix.Website.User;
using Alrolix.Website.Log;
using Alrolix.WebControls;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// usermodifypassword 的摘要说明。
	/// </summary>
	public class usermodifypassword : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox editPassword;
		protected System.Web.UI.WebControls.TextBox editPasswordAgain;
		protected System.Web.UI.WebControls.Literal Literal_UserName;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAccept;

		/// <summary>
		/// 账户操作管理的数据连接类
		/// </summary>
		protected Alrolix.Website.User.User UserConnection = null;
		/// <summary>
		/// 登陆的用户
		/// </summary>
		protected UserInfo LoginUserInfo = null;
		/// <summary>
		/// 数据库连接对象
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 实例操作对象
			UserConnection = new Alrolix.Website.User.User(Connection);
			// 判断是否已经登陆
			if(!User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "login.aspx", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}
			// 打开数据连接
			Connection.Open();
			try
			{
				LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
			}
			catch(Exception exp)
			{
				MessageBox.Show(exp.Message, "", "login.aspx", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			UserConnection.UserID = LoginUserInfo.ID;
			// 如果是第一次访问，初始化视图
			if(!IsPostBack)
			{
				// 判断是否为当前用户设置，如果不是，查找对应的用户
				if(Request["userid"] == null || Request["userid"] == "")
				{
					// Request[...] searches the query string, form, cookies and server variables,
					// so userid may come from any of them. An absent or empty value stops the page
					// here.
					MessageBox.Show("缺少必要的参数“userid”", "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
					return;
				}
				else
				{
					// 查找对应的用户信息
					Guid userId = new Guid(Request["userid"]);
					UserInfo userInfo = null;
					// 打开数据连接
					Connection.Open();
					try
					{
						userInfo = UserConnection.GetUserInfo(userId);
					}
					catch(Exception exp)
					{
						MessageBox.Show(exp.Message, "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
						return;
					}
					finally
					{
						Connection.Close();
					}
					// An unknown ID gives a null result, which is reported with the ID in the
					// message.
					if(userInfo == null)
					{
						MessageBox.Show("没有找到这个帐号。编号=" + userId, "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
						return;
					}
					Literal_UserName.Text = userInfo.UserName;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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

		/// <summary>
		/// 修改密码
		/// </summary>
		private void btnAccept_ServerClick(object sender, System.EventArgs e)
		{
			// 判断两次输入的密码是否相同
			if((this.editPassword.Text == this.editPasswordAgain.Text) == false)
			{
				// The two entries must match exactly, and the comparison is case-sensitive, so
				// Abc123 against abc123 is rejected.
				MessageBox.Show("您两次输入的新密码不同，请重新输入。", "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}
			//判断密码长度
			if(this.editPassword.Text.Length<6)
			{
				// Length counts characters: five are refused and six pass.
				MessageBox.Show("密码长度不能少于6位。", "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}

			// 打开数据库连接
			Connection.Open();

			try
			{
				// The target ID is read from the request again during the postback, so userid must
				// still be present when the form is submitted.
				UserConnection.ModifyPassword(new Guid(Request["userid"]), this.editPassword.Text);
			}
			catch(Exception exp)
			{
				MessageBox.Show("修改密码失败。" + exp.Message, "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			
			MessageBox.Show("设置密码完成。", "", "usermanage.aspx", 0, MessageBox.MessageBoxIcon.成功, "确定");
		}
	}
}
