/*
 * Creates a news category under a chosen parent. Page_Load checks the login and stamps the user's
 * ID on the NewsClass, User and Log helpers, which share one connection. On the first request it
 * also pre-fills the parent from the optional "classid" request value. btnAccept_ServerClick
 * checks the name and parent, writes an action log entry when the "NewsClass_Create" setting asks
 * for one, and then creates the category. Afterwards it clears the text fields so another category
 * can be entered.
 */
using System;
using System.Drawing;
using Alrolix;
namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	///添加新闻分类。
	/// </summary>
	public class newsclassadd : System.Web.UI.Page
	{
		// 对象定义。
		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected Alrolix.Website.User.User UserConnection = null; 
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null; 
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		protected Alrolix.Website.Log.Log LogConnection = null; 

		protected System.Web.UI.WebControls.TextBox editName;
		protected System.Web.UI.WebControls.TextBox editURL;
		protected System.Web.UI.WebControls.CheckBox cbApprove;
		protected System.Web.UI.WebControls.CheckBox cbNewWindow;
		protected System.Web.UI.WebControls.CheckBox cbHidden;
		protected System.Web.UI.WebControls.TextBox editDeclaration;
		protected System.Web.UI.WebControls.TextBox ClassName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidClassID;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAccept;
		protected System.Web.UI.WebControls.CheckBox cbApproveReview;
		protected System.Web.UI.WebControls.CheckBox cbAllowScore;
		protected System.Web.UI.WebControls.CheckBox cbAllowReview;
		protected System.Web.UI.WebControls.CheckBox cbAllowMultiScore;
		protected System.Web.UI.WebControls.TextBox Image;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果用户没有登陆，则进入登陆界面。
			newsClass = new Alrolix.Website.News.NewsClass(this.Connection);
			UserConnection = new Alrolix.Website.User.User(this.Connection);
			LogConnection = new Alrolix.Website.Log.Log(this.Connection);
			if(this.User.Identity.IsAuthenticated == false)
			{
				Alrolix.Website.MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			//验证登陆的合法性。
			this.Connection.Open();
			try
			{
				// A non-Guid identity name throws here and gets the same message path as a failed
				// login check.
				this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
			}
			catch(Exception ex)
			{
				Alrolix.Website.MessageBox.Show(ex.Message,"","login.aspx",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			//创建新闻分类对象。
			this.UserConnection.UserID = this.LoginUserInfo.ID;
			this.newsClass.UserID = this.LoginUserInfo.ID;
			this.LogConnection.UserID = this.LoginUserInfo.ID;
			if(this.IsPostBack == false)
			{
				// The indexer looks in the query string, form, cookies and server variables. A
				// missing or empty value leaves the parent blank for the user to pick.
				string ClassID = Request["classid"];
				if(ClassID != null && ClassID != "")
				{
					Connection.Open();
					try
					{
						// A malformed value throws out of Page_Load after the finally closes the
						// connection.
						Guid classInfoID = new Guid(ClassID);
						Alrolix.Website.News.NewsClassInfo classInfo = newsClass.GetNewsClass(classInfoID);
						// An unknown ID also leaves the parent fields blank.
						if(classInfo != null)
						{
							this.hidClassID.Value = classInfo.ID.ToString();
							this.ClassName.Text = classInfo.Name;
						}
					}
					finally
					{
						Connection.Close();
					}
				}
			}
		}
		#region OnInit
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
		private void btnAccept_ServerClick(object sender, System.EventArgs e)
		{
			// False when any validator on the page has failed.
			if(this.IsValid == false) return;
			//检查数据的有效性。
			if(this.editName.Text.Trim()=="")
			{
				Alrolix.Website.MessageBox.Show("必须输入分类名称。","","",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			// An empty hidden field means no parent was picked. A non-Guid value throws inside the
			// try below and is shown as a message.
			if(this.hidClassID.Value == "")
			{
				Alrolix.Website.MessageBox.Show("必须选择父级分类。","","",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			//创建新闻分类
			this.newsClass.Open();
			try
			{
				// The log entry is written before the create call, so a create that then fails
				// still leaves the entry.
				if(LogConnection.GetSaveConfig("NewsClass_Create") == true)
				{
					LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Action,"创建新闻分类：分类名称=" + this.editName.Text.Trim() + "；父级分类=" + this.ClassName.Text.Trim());
				}
				this.newsClass.CreateNewsClass(new System.Guid(this.hidClassID.Value),this.editName.Text,this.cbNewWindow.Checked,this.cbApprove.Checked,this.editDeclaration.Text,this.editURL.Text,this.cbHidden.Checked,this.cbApproveReview.Checked,this.cbAllowScore.Checked,this.cbAllowReview.Checked,this.cbAllowMultiScore.Checked,this.Image.Text);
			}
			catch(Exception ex)
			{
				this.newsClass.Close();
				Alrolix.Website.MessageBox.Show(ex.Message,"","",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			finally
			{
				this.newsClass.Close();
			}
			// 清空表单，可以继续输入。
			this.editName.Text = "";
			this.editURL.Text = "";
			this.editDeclaration.Text = "";
			// The alert script is written straight into the response.
			Response.Write("<script language=\"javascript\">alert('创建新闻分类完成！');</script>");
		}


	}
}
