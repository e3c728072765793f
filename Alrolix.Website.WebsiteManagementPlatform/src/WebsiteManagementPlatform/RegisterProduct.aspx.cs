/*
 * Serves a product-registration form that only members of the Administrators group may use.
 * Page_Load builds a User data object on the shared SqlConnection, checks the forms identity, and
 * loads the login user's record and groups. On first load it also prefills the form from the
 * request host and that record. The agree checkbox gates the register button. btnRegister_Click
 * validates the fields, passes serial, domain, name and company to SerialNumber.Register, and
 * reports the result through a script written into the Message literal. Page_Load runs before
 * either click handler, so LoginUserInfo and the group list are already set when they run.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Alrolix.Website.User;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// RegisterProduct 的摘要说明。
	/// </summary>
	public class RegisterProduct : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox editDomain;
		protected System.Web.UI.WebControls.TextBox editName;
		protected System.Web.UI.WebControls.TextBox editCompany;
		protected System.Web.UI.WebControls.TextBox editEmail;
		protected System.Web.UI.WebControls.TextBox editSeriesNumber;
		protected System.Web.UI.WebControls.Literal Message;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
		protected System.Web.UI.WebControls.CheckBox agree;
		protected System.Web.UI.WebControls.Button btnRegister;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;

		protected User.User UserConnection = null;
		protected UserInfo LoginUserInfo = null;
		protected GroupInfo[] LoginUserGroups = null;
		protected SqlConnection Connection = Alrolix.Website.Define.CreateConnection();//创建到数据库的连接
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
		



		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection = new User.User(Connection);

			//如果没有登陆，则转向登陆页面
			if(!User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			
			// The connection is opened only after the identity check, and the finally closes it
			// even when the catch returns early. User.Identity.Name must parse as a GUID;
			// otherwise new Guid throws FormatException, and the catch shows that as a message.
			Connection.Open();
			try
			{
				try
				{
					//获取登陆用户的基本资料
					LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));//获取登陆用户的基本资料
					//将数据体中的用户set为当前登录用户以使后面的操作符合指定的操作员的操作权限
					Guid _OldUserID = UserConnection.UserID;
					// UserID is cleared to Guid.Empty only for the group lookup and then restored;
					// further down it is set to the login user's ID for all later calls.
					UserConnection.UserID = Guid.Empty;
					LoginUserGroups= UserConnection.GetGroupByUser(new Guid(User.Identity.Name));//获取登陆用户所属用户组
					UserConnection.UserID = _OldUserID;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message,"","login.aspx",MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
			}
			finally
			{
				Connection.Close();
			}
			UserConnection.UserID = LoginUserInfo.ID;

			//只有“系统管理员”能访问此页。
			if(!GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators,LoginUserGroups))
			{
				MessageBox.Show("只有“系统管理员”组用户才能访问此页。","","back",MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}


			// Prefill happens only on the first request, so a postback keeps what the user typed.
			if(!IsPostBack)
			{
				editDomain.Text = Request.Url.Host;
				editName.Text = LoginUserInfo.Name;
				editCompany.Text = LoginUserInfo.Company;
				editEmail.Text = LoginUserInfo.Email;
            }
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
			this.agree.CheckedChanged += new System.EventHandler(this.agree_CheckedChanged);
			this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void agree_CheckedChanged(object sender, System.EventArgs e)
		{
            // The button follows the checkbox, so unchecking it disables the button again.
            btnRegister.Enabled = agree.Checked;
		}

		private void btnRegister_Click(object sender, System.EventArgs e)
		{
			// Validation runs with RequiredFieldValidator1 and the regular-expression validator
			// switched off and validators 2 and 3 switched on; RequiredFieldValidator4 keeps
			// whatever state the markup gives it.
			RequiredFieldValidator1.Enabled = false;
			RequiredFieldValidator2.Enabled = true;
			RequiredFieldValidator3.Enabled = true;
			RegularExpressionValidator1.Enabled = false;
			RequiredFieldValidator3.Enabled = true;
			Validate();
			if(!Page.IsValid)
			{
				return;
			}
			// The email field is not passed, so the result depends only on serial, domain, name
			// and company.
			if(SerialNumber.Register(editSeriesNumber.Text,editDomain.Text,editName.Text,editCompany.Text))
			{
				// The script runs when the page renders: it shows an alert and, on success only,
				// moves the browser to rbottom.aspx.
				Message.Text = "<script language='javascript'>alert('注册成功。感谢您花时间成为 Alrolix 注册用户。');document.location='rbottom.aspx';</script>";
			}
			else
			{
				Message.Text = "<script language='javascript'>alert('您输入的注册码不正确，请确保上面填写的信息与提交到 Alrolix 的资料相同。');</script>";
			}
		}
	}
}
