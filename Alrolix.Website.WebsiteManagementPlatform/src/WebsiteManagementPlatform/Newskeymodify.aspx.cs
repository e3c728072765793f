/*
 * Edits one site keyword chosen by the id request parameter. Page_Load checks the login through
 * the shared connection and gives the user ID to the helpers; on first load it parses id as a
 * GUID, loads the keyword and fills the name, URL and declaration boxes. btnAccept_Click parses id
 * again on postback, writes a log entry when the NewsKeys_Modify setting is on, saves the edited
 * values and sends the browser back to newskeymanage.aspx through a written script.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// newskeymodify 的摘要说明。
	/// </summary>
	public class newskeymodify : System.Web.UI.Page
	{
		protected Alrolix.Website.News.NewsKey newsKey = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		/// <summary>
		/// Shared by the keyword, user and log helpers created in Page_Load.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();

		protected System.Web.UI.WebControls.TextBox editDeclaration;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.Button btnAccept;
		protected System.Web.UI.WebControls.TextBox editKeyName;
		protected System.Web.UI.WebControls.TextBox editKeyUrl;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

		protected Alrolix.Website.Log.Log LogConnection = null;

		#region 页面装载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			newsKey = new Alrolix.Website.News.NewsKey(this.Connection);
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);
			this.LogConnection = new Alrolix.Website.Log.Log(this.Connection);

			if(User.Identity.IsAuthenticated == false)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",0,MessageBox.MessageBoxIcon.Information,"确定");
				return;
			}
			try
			{
				// Open sits inside the try, so a failure to open is also reported through the
				// login message box; the finally then calls Close, which does nothing on a
				// connection that never opened.
				this.Connection.Open();
				LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",0,MessageBox.MessageBoxIcon.Information,"确定");
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			this.UserConnection.UserID = LoginUserInfo.ID;
			this.newsKey.UserID = LoginUserInfo.ID;
			this.LogConnection.UserID = LoginUserInfo.ID;
			// Fields are loaded only on the first request; on postback the text boxes keep the
			// values the user posted.
			if(!IsPostBack)
			{
				string strID = Request["id"];
				// A missing id stops the load and leaves the boxes empty.
				if(strID == null)
				{
					MessageBox.Show("没有指定关键字编号，应该指定参数“id”。","","",0,MessageBox.MessageBoxIcon.Information,"确定");
					return;
				}
				//取数据
				Guid gID;
				try
				{
					// Any string the Guid constructor rejects lands in the catch below.
					gID = new Guid(strID);
				}
				catch
				{
					MessageBox.Show("指定的关键字编号无效，参数 id　的取值格式为“XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX”。","","",0,MessageBox.MessageBoxIcon.Information,"确定");
					return;
				}
				Alrolix.Website.News.NewsKeyInfo infoNewsKey = null;
				newsKey.Open();
				try
				{
					infoNewsKey = newsKey.GetNewsKey(gID);
				}
				finally
				{
					newsKey.Close();
				}
				// A null result is treated as a keyword that does not exist.
				if(infoNewsKey == null)
				{
					MessageBox.Show("未找到指定的关键字。","","",0,MessageBox.MessageBoxIcon.Information,"确定");
					return;
				}
						
				//显示数据
				this.editKeyName.Text = infoNewsKey.KeyName;
				this.editKeyUrl.Text =infoNewsKey.KeyUrl;
				this.editDeclaration.Text = infoNewsKey.Declaration;
			}
		}
		#endregion

		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region 保存按键
		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			// IsValid reflects the two RequiredFieldValidators; an invalid form saves nothing.
			if(!Page.IsValid) return;
			// The id is parsed again because nothing from the first-load parse survives the
			// postback; a missing or malformed id throws here, before newsKey is opened.
			Guid gID = new Guid(Request["id"]);
			newsKey.Open();		//打开数据库
			try
			{			
				// The log entry is written inside the try before the save, so it is recorded even
				// when ModifyNewsKey then throws one of the exceptions below.
				if(this.LogConnection.GetSaveConfig("NewsKeys_Modify"))
				{
					this.LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Information,"更改站内关键字：ID=" + gID.ToString() + "；新的关键字="+editKeyName.Text.Trim());
				}
				newsKey.ModifyNewsKey(gID,editKeyName.Text,editKeyUrl.Text,editDeclaration.Text);
			}
			catch(Alrolix.NotFoundException)
			{
				// Each catch closes newsKey itself before returning, because the return skips the
				// Close after the try.
				newsKey.Close();
				MessageBox.Show("关键字已经不存在。","","",0,MessageBox.MessageBoxIcon.Information,"确定");
				return;
			}
			catch(Alrolix.RepeatException)
			{
				// As in the not-found case, the form stays in place with the entered values so
				// they can be corrected.
				newsKey.Close();
				MessageBox.Show("重名关键字已经存在。","","",0,MessageBox.MessageBoxIcon.Information,"确定");
				return;
			}
			
			newsKey.Close();


			// Navigation is done by a script written into the response, so the browser moves to
			// the list page only after it receives this response.
			Response.Write("<script language=\"javascript\">document.location='newskeymanage.aspx';</script>");
		}
		#endregion
	}	
}
