/*
 * Creates a user account from the form fields. Page_Load checks the login and sets the user id on
 * the user and log data objects. It fills no fields, so the form starts empty.
 * btnAccept_ServerClick opens the shared connection once and writes a log entry when the
 * User_Create setting allows it. It then calls AddUser, and an exception from any of these calls
 * shows a failure message with the exception's text.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Alrolix.WebControls.Menu2;
using Alrolix;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// 新建用户。
	/// </summary>
	public class useradd : System.Web.UI.Page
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
		/// 日志表连接。
		/// </summary>
		protected Alrolix.Website.Log.Log LogConnection = null;

		/// <summary>
		/// 已登陆的用户的信息。
		/// </summary>
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;


        #endregion

        #region 控件

		/// <summary>
		/// 禁用账户。
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbIsDisable;

		/// <summary>
		/// 保存。
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAccept;

		/// <summary>
		/// 用户名。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox editUserName;

		/// <summary>
		/// 口令。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox editPassword;

		/// <summary>
		/// 口令确认。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox editPasswordAgain;

		/// <summary>
		/// 姓名。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox editName;

		/// <summary>
		/// 公司或学校。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox editCompany;

		/// <summary>
		/// 电子邮件。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox editEmail;

		/// <summary>
		/// 密码提示问题。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox editQuestion;

		/// <summary>
		/// 密码提示答案。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox editAnswer;

		#endregion
		#region 页面加载与初始化

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Both data objects share the page's Connection, so one Open and Close covers them.
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);
			this.LogConnection = new Alrolix.Website.Log.Log(this.Connection);

			// 在此处放置页生成代码
			if (!this.User.Identity.IsAuthenticated)
			{
				// Without an authenticated identity, Page_Load returns here.
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx");
				return;
			}
			this.Connection.Open();
			try
			{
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
			
			this.UserConnection.UserID = this.LoginUserInfo.ID;
			// The log object gets the user id as well, before any log call is made.
			this.LogConnection.UserID = this.LoginUserInfo.ID;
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
			this.btnAccept.ServerClick += new System.EventHandler(this.btnAccept_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

		#endregion

		#region 页面调用的公用方法
		#endregion

		#region 控件事件

		private void btnAccept_ServerClick(object sender, System.EventArgs e)
		{
			this.Connection.Open();
			try
			{
				// GetSaveConfig needs the connection opened just above. When it returns false,
				// only the account is created and no entry is written.
				if(this.LogConnection.GetSaveConfig("User_Create"))
			{
				// The entry is written before AddUser runs, so an attempt that AddUser rejects is
				// still logged. The logged name is trimmed, while AddUser gets the raw text, so "
				// bob " is logged as "bob" but passed as " bob ".
				this.LogConnection.AddLog(this.LoginUserInfo.ID,this.LoginUserInfo.UserName,Alrolix.Website.Log.LogType.用户操作,"创建账户：用户名="+this.editUserName.Text.Trim());
			}
				// The arguments go in this order: user name, password, disabled flag, real name,
				// company, email, hint question and answer.
				this.UserConnection.AddUser(this.editUserName.Text,this.editPassword.Text,this.cbIsDisable.Checked,this.editName.Text,this.editCompany.Text,this.editEmail.Text,this.editQuestion.Text,this.editAnswer.Text);
			}
			catch(Exception ex)
			{
				// The message is prefixed to the exception text, whichever of the calls failed.
				MessageBox.Show("新建账户失败。"+ ex.Message,"");
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			// The success message is reached only when both calls return, and it gives no target
			// page.
			MessageBox.Show("创建账户完成。","",MessageBox.MessageBoxIcon.Success);
		}


		#endregion
	}
}
