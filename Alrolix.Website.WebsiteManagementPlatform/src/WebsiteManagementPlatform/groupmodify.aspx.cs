/*
 * Edits one user group named by the "id" query string. On first load the page authenticates and
 * checks that id is present and parses as a Guid. It then loads the group and fills in the name,
 * description and creation time. On postback those values come back from the controls instead. The
 * accept handler may write an audit entry, saves the name and description through ModifyGroup, and
 * returns to groupmanage.aspx.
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
	/// 更改用户组。
	/// </summary>
	public class groupmodify : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Define.CreateConnection();
		protected Alrolix.Website.Log.Log LogConnection = null;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAccept;
		protected System.Web.UI.WebControls.TextBox editGroupName;
		protected System.Web.UI.WebControls.TextBox editDeclaration;
		protected System.Web.UI.WebControls.Literal liCreateTime;
	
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
			try
			{
				// Open sits inside the try here, so a failed open is reported by the same catch as
				// a failed login check.
				Connection.Open();
				LoginUserInfo=UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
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
			LogConnection.UserID=LoginUserInfo.ID;

			if(!this.IsPostBack)
			{//首次显示
				Guid _groupID;
				// A missing id and an empty id are both rejected here; a value that is present but
				// malformed fails at the Guid constructor below.
				if(Request.QueryString["id"]==null||Request.QueryString["id"]=="")
				{
					MessageBox.Show("缺少必要的参数“id”。","","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				try
				{
					// Example: "3F2504E0-4F89-11D3-9A0C-0305E82C3301" parses, while "abc" throws
					// and produces the invalid-value message.
					_groupID=new Guid(Request.QueryString["id"]);
				}
				catch
				{
					MessageBox.Show("参数“id”的取值无效。标准格式：id=XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX。","","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
					return;
				}

				Alrolix.Website.User.GroupInfo gi=null;
				Connection.Open();
				try
				{
					gi=UserConnection.GetGroup(_groupID);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
					return;
				}
				finally
				{
					Connection.Close();
				}
				// A null from GetGroup means no group has this ID; the message includes the parsed
				// ID.
				if(gi==null)
				{
					MessageBox.Show("没有找到这个组。编号="+_groupID.ToString(),"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
					return ;
				}
				editGroupName.Text=gi.GroupName;
				editDeclaration.Text=gi.Declaration;
				// Formatted with plain ToString, so the shown date format follows the server
				// culture.
				liCreateTime.Text=gi.CreateTime.ToString();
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
			this.btnAccept.ServerClick+=new EventHandler(btnAccept_ServerClick);
			this.Load+=new EventHandler(Page_Load);
		}
		#endregion

		/// <summary>
		/// 更改用户组
		/// </summary>
		private void btnAccept_ServerClick(object sender, System.EventArgs e)
		{
			UserConnection.Open();
			try
			{
				if(LogConnection.GetSaveConfig("UserGroup_Modify"))
				{
					LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Normal,"更改用户组：ID="+Request.QueryString["id"]+"；组名称="+editGroupName.Text.Trim());
				}

				// The id is read from the query string again on postback and parsed inside the
				// try, so a bad value becomes a message. The log entry is added before ModifyGroup
				// runs.
				UserConnection.ModifyGroup(new Guid(Request.QueryString["id"]),editGroupName.Text,editDeclaration.Text);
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
			// Reached only after a successful save.
			this.Response.Redirect("groupmanage.aspx");
		}
	}
}
