/*
 * Adds an automatic news collection setup for one category. Page_Load verifies the signed-in
 * account and passes its ID to the helpers that share one SqlConnection. On the first request it
 * also wires the URL-only dropdown to client script. btnAccept_Click requires a category and a
 * source URL, then passes every field to AddPickConfig. A RepeatException means a source with that
 * name exists; on success, script written into the response moves the browser to
 * pickconfigmanage.aspx.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// pickconfigadd 的摘要说明。
	/// </summary>
	public class pickconfigadd : System.Web.UI.Page
	{
		protected Alrolix.Website.News.PickConfig pickConfig = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		protected System.Web.UI.WebControls.Button btnAccept;
		protected System.Web.UI.WebControls.TextBox editFromURL;
		protected System.Web.UI.WebControls.TextBox editURLPrefix;
		protected System.Web.UI.WebControls.TextBox editURLRegularExpressions;
		protected System.Web.UI.WebControls.TextBox editSubjectRegularExpressions;
		protected System.Web.UI.WebControls.TextBox editBodyRegularExpressions;
		protected System.Web.UI.WebControls.TextBox editAuthorRegularExpressions;
		protected System.Web.UI.WebControls.TextBox editPushTimeRegularExpressions;
		protected System.Web.UI.WebControls.TextBox editProvenanceRegularExpressions;
		protected System.Web.UI.WebControls.TextBox editDefaultAuthor;
		protected System.Web.UI.WebControls.TextBox editDefaultProvenance;
		/// <summary>
		/// Its selected value must be text that bool.Parse accepts, True or False in any letter
		/// case.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlURLOnly;
		/// <summary>
		/// Parsed with int.Parse on save, so it must hold a whole number.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox editIntervalTime;
		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected System.Web.UI.WebControls.TextBox ClassName;
		protected System.Web.UI.WebControls.TextBox editURLListBlockRegularExpressions;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidClassID;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			pickConfig = new Alrolix.Website.News.PickConfig(Connection);
			UserConnection = new Alrolix.Website.User.User(Connection);
			newsClass = new Alrolix.Website.News.NewsClass(Connection);
			#region 判断登陆帐户是否有效
			if(!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			Connection.Open();
			try
			{
				// The identity name must parse as a user GUID; a failure here points the user to
				// login.aspx and ends the load.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			pickConfig.UserID = LoginUserInfo.ID;
			UserConnection.UserID = LoginUserInfo.ID;
			newsClass.UserID = LoginUserInfo.ID;
			#endregion
			if(!this.IsPostBack)
			{
				// Set only on the first request; ChangedURLOnly is client script on the page.
				this.ddlURLOnly.Attributes["onchange"] = "ChangedURLOnly();";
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
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 添加新闻自动采集配置
		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			if(!this.IsValid)
				return;
			// An empty hidden field means no category was picked. Only the source URL is trimmed
			// before its check, and the other fields are passed on as typed.
			if(this.hidClassID.Value == "")
			{
				MessageBox.Show("必须选择新闻分类。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			if(this.editFromURL.Text.Trim() == "")
			{
				MessageBox.Show("必须填写新闻来源。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			this.pickConfig.Open();
			try
			{
				// The category ID, dropdown value and interval are parsed inside the try. Only
				// RepeatException is caught, so any other exception from parsing or AddPickConfig
				// leaves the handler.
				Guid ClassID = new Guid(this.hidClassID.Value);
				this.pickConfig.AddPickConfig(ClassID,this.editFromURL.Text,this.editURLPrefix.Text,this.editURLListBlockRegularExpressions.Text,this.editURLRegularExpressions.Text,this.editSubjectRegularExpressions.Text,this.editBodyRegularExpressions.Text,this.editAuthorRegularExpressions.Text,this.editPushTimeRegularExpressions.Text,this.editProvenanceRegularExpressions.Text,this.editDefaultAuthor.Text,this.editDefaultProvenance.Text,bool.Parse(this.ddlURLOnly.SelectedValue),int.Parse(this.editIntervalTime.Text));
			}
			catch(RepeatException)
			{
				// With no finally block, pickConfig is closed here for the duplicate case and
				// after the try for the success case.
				this.pickConfig.Close();
				MessageBox.Show("重名新闻来源已经存在。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			this.pickConfig.Close();
			// Navigation happens through a script written into the response rather than a
			// redirect, so the browser loads the manage page once this response arrives.
			Response.Write("<script language=\"javascript\">document.location='pickconfigmanage.aspx';</script>");
		}
		#endregion
	}
}
