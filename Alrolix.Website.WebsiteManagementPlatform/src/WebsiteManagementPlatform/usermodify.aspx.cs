/*
 * Lets a signed-in user edit an account's user name, profile fields and disabled flag, with the
 * account chosen by the userid query value. On the first request, Page_Load resolves the login
 * through CheckLogin, loads the target account with GetUserInfo and fills the form.
 * btnAccept_ServerClick writes the edited values back through three separate calls and names
 * usermanage.aspx as the next page. When the target is the login's own account, the disabled
 * checkbox is locked and Hidden_IsEditSelf is set to 1.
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
	/// usermodify 的摘要说明。
	/// </summary>
	public class usermodify : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox editUserName;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbIsDisable;
		protected System.Web.UI.WebControls.Literal Literal_RegisterTime;
		protected System.Web.UI.WebControls.Literal Literal_LastLoginTime;
		// 隐藏的对象，用于记录是否编辑自己
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden_IsEditSelf;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAccept;
		protected System.Web.UI.WebControls.Literal Literal_UserID;
		protected System.Web.UI.WebControls.TextBox editName;
		protected System.Web.UI.WebControls.TextBox editCompany;
		protected System.Web.UI.WebControls.TextBox editEmail;
		protected System.Web.UI.WebControls.TextBox editQuestion;
		protected System.Web.UI.WebControls.TextBox editAnswer;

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
		/// <summary>
		/// 日志的连接对象
		/// </summary>
		protected Alrolix.Website.Log.Log LogConnection = null;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 实例操作对象
			UserConnection = new Alrolix.Website.User.User(Connection);
			LogConnection = new Alrolix.Website.Log.Log(Connection);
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
				// A non-GUID identity name throws inside the try and gets the same message as a
				// CheckLogin failure. The finally closes the connection on each path.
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
			LogConnection.UserID = LoginUserInfo.ID;
			// 如果是第一次访问，初始化视图
			if(!IsPostBack)
			{
				// 获取修改用户的编号
				Guid userID;
				try
				{
					// A missing userid produces new Guid(null), which throws just as a malformed
					// value does, so the bare catch covers both cases.
					userID = new Guid(Request.QueryString["userid"]);
				}
				catch
				{
					MessageBox.Show("参数“userid”的取值无效。\r\n标准格式：userid=XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX。", "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
					return;
				}
				// 获取用户信息
				UserInfo userInfo = null;
				// 打开数据连接
				Connection.Open();
				try
				{
					userInfo = UserConnection.GetUserInfo(userID);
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
				// GetUserInfo can return null for an unknown ID, and that case is reported instead
				// of being bound to the form.
				if(userInfo == null)
				{
					MessageBox.Show("没有找到这个帐号。编号=" + userID, "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
					return;
				}

				// 设置界面上对应的值
				this.Literal_UserID.Text = userInfo.ID.ToString();
				this.editUserName.Text = userInfo.UserName;
				this.cbIsDisable.Checked = userInfo.IsDisable;
				this.Literal_RegisterTime.Text = userInfo.RegisterTime.ToString();
				this.Literal_LastLoginTime.Text = userInfo.LastLoginTime.ToString();
				this.editName.Text = userInfo.Name;
				this.editCompany.Text = userInfo.Company;
				this.editEmail.Text = userInfo.Email;
				if(LoginUserInfo.ID == userInfo.ID)
				{
					// 给修改自己账户标志赋值
					Hidden_IsEditSelf.Value = "1";
					// 不能将自己的账户设置为停用
					cbIsDisable.Disabled = true;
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
		/// 接受设置
		/// </summary>
		private void btnAccept_ServerClick(object sender, System.EventArgs e)
		{
			// 获取修改用户的编号
			Guid userID;
			// With no userid value, the change goes to the login's own account; otherwise the
			// value must parse as a GUID.
			if(Request.QueryString["userid"] == null || Request.QueryString["userid"] == "")
			{
				// 默认为修改自己账户
				userID = LoginUserInfo.ID;

			}
			else
			{
				userID = new Guid(Request.QueryString["userid"]);
			}

			Connection.Open();
			try
			{
				// 写日志
				if(LogConnection.GetSaveConfig("User_Modify"))
				{
					// When User_Modify logging is on, the entry records the user name as typed in
					// the form, not the stored one.
					LogConnection.AddLog(LoginUserInfo.ID, LoginUserInfo.UserName, LogType.Operate, "更改账户：ID=" + userID + "；账号=" + editUserName.Text);
				}
				// The three updates run in order as separate calls on one open connection. If a
				// later call throws, the earlier ones have already been called, and the error
				// message carries a failure prefix.
				UserConnection.ModifyUserName(userID, editUserName.Text);
				UserConnection.ModifyUser(userID, editName.Text, editCompany.Text, editEmail.Text);
				// 设置是不是停用账户
				UserConnection.ModifyUserIsDisable(userID, cbIsDisable.Checked);
			}
			catch(Exception exp)
			{
				MessageBox.Show("修改账户属性失败。" + exp.Message, "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}

			finally
			{
				Connection.Close();
			}
			
			// On success the page reports completion and names usermanage.aspx as the next page.
			MessageBox.Show("修改账户属性完成。", "", "usermanage.aspx", 0, MessageBox.MessageBoxIcon.成功, "确定");

		}
	}
}
