/*
 * Edits one existing pick configuration, chosen by the "id" request value. On first load Page_Load
 * checks the login, parses id as a GUID, loads the record through GetConfig and copies its fields
 * into the form controls; on postback it only sets up the user again. btnAccept_Click checks the
 * class and source fields, reads id from the request again, saves the form through
 * ModifyPickConfig, and then returns the browser to pickconfigmanage.aspx by script. The
 * PickConfig, User and NewsClass helpers share one SqlConnection, and each gets the user's ID
 * before use.
 */
using System;
using Alrolix;
using Alrolix.Website;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Alrolix.Website.User;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// pickconfigmodify 的摘要说明。
	/// </summary>
	public class pickconfigmodify : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.TextBox editBrowseCount;
		protected System.Web.UI.WebControls.TextBox editCreateTime;
		protected System.Web.UI.WebControls.DropDownList ddlURLOnly;
		protected System.Web.UI.WebControls.TextBox editIntervalTime;
		protected System.Web.UI.WebControls.TextBox ClassName;
		/// <summary>
		/// Holds the chosen news class GUID as text; an empty value means no class is chosen, and
		/// the save rejects it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidClassID;
		protected System.Web.UI.WebControls.TextBox editURLListBlockRegularExpressions;
		protected System.Web.UI.WebControls.TextBox editLastImportTime;
		protected Alrolix.Website.News.NewsClass newsClass = null;

		private void Page_Load(object sender, System.EventArgs e)
		{
			pickConfig = new Alrolix.Website.News.PickConfig(Connection);
			UserConnection = new Alrolix.Website.User.User(Connection);
			newsClass = new Alrolix.Website.News.NewsClass(Connection);

			if (!User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "login.aspx");
				return;
			}

			Connection.Open();
			try
			{
				LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "", "login.aspx");
				return;
			}
			finally
			{
				Connection.Close();
			}

			pickConfig.UserID = LoginUserInfo.ID;
			UserConnection.UserID = LoginUserInfo.ID;
			// All three helpers receive the same user ID, after the connection has been closed
			// again.
			newsClass.UserID = LoginUserInfo.ID;

			if(!IsPostBack)
			{
				this.ddlURLOnly.Attributes["onchange"] = "ChangedURLOnly();";

				string mystrID = Request["id"];
				// A missing id stops before any lookup, leaving the form empty.
				if(mystrID == null)
				{
					MessageBox.Show("没有指定新闻来源编号，应该指定参数“id”。", "", "");
					return;
				}

				Guid ID;
				try
				{
					// The Guid constructor throws on a malformed string; the catch turns that into
					// a message showing the expected format.
					ID = new Guid(mystrID);
				}
				catch
				{
					MessageBox.Show("指定的新闻来源编号无效，参数 id　的取值格式为“XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX”。", "", "");
					return;
				}

				Alrolix.Website.News.PickConfigInfo mypickConfigInfo = null;
				// pickConfig.Open and Close bracket the lookup; the finally closes even if
				// GetConfig throws, and that exception then leaves Page_Load.
				pickConfig.Open();
				try
				{
					mypickConfigInfo = pickConfig.GetConfig(ID);
				}
				finally
				{
					pickConfig.Close();
				}
				// A null result means no record has that ID, so the form stays blank.
				if(mypickConfigInfo == null)
				{
					MessageBox.Show("未找到指定的新闻来源。", "", "");
					return;
				}

				this.hidClassID.Value = mypickConfigInfo.NewsClassID.ToString();
				this.ClassName.Text = mypickConfigInfo.NewsClassName;
				this.editFromURL.Text = mypickConfigInfo.FromURL;
				this.editURLPrefix.Text = mypickConfigInfo.URLPrefix;
				this.editURLListBlockRegularExpressions.Text = mypickConfigInfo.URLListBlockRegularExpressions;
				this.editURLRegularExpressions.Text = mypickConfigInfo.URLRegularExpressions;
				this.editSubjectRegularExpressions.Text = mypickConfigInfo.SubjectRegularExpressions;
				this.editBodyRegularExpressions.Text = mypickConfigInfo.BodyRegularExpressions;
				this.editAuthorRegularExpressions.Text = mypickConfigInfo.AuthorRegularExpressions;
				this.editPushTimeRegularExpressions.Text = mypickConfigInfo.PushTimeRegularExpressions;
				this.editProvenanceRegularExpressions.Text = mypickConfigInfo.ProvenanceRegularExpressions;
				this.editDefaultAuthor.Text = mypickConfigInfo.DefaultAuthor;
				this.editDefaultProvenance.Text = mypickConfigInfo.DefaultProvenance;
				// The list's item values must be exactly "True" and "False" for this selection and
				// for bool.Parse in btnAccept_Click to round-trip.
				this.ddlURLOnly.SelectedValue = mypickConfigInfo.URLOnly == true?"True":"False";
				this.editIntervalTime.Text = mypickConfigInfo.IntervalTime.ToString();
				this.editBrowseCount.Text = mypickConfigInfo.BrowseCount.ToString();
				// BrowseCount, CreateTime and LastPickTime are shown only; ModifyPickConfig is not
				// passed them.
				this.editCreateTime.Text = mypickConfigInfo.CreateTime.ToString();
				this.editLastImportTime.Text = mypickConfigInfo.LastPickTime.ToString();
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

		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			// IsValid reflects the page's validators; when any of them fails, the save stops
			// without a message box.
			if(!IsValid)
			{
				return;
			}

			//验证表单
			if(this.hidClassID.Value == "")
			{
				MessageBox.Show("必须选择新闻分类。", "", "");
				return;
			}

			// The field is trimmed for this test, so a value of only spaces counts as empty; the
			// untrimmed text is what gets saved.
			if(this.editFromURL.Text.Trim() == "")
			{
				MessageBox.Show("必须填写新闻来源。", "", "");
				return;
			}

			//更新数据
			pickConfig.Open();
			try
			{
				Guid NewsClassID = new Guid(this.hidClassID.Value);
				// id is read from the request again, not from page state. Only RepeatException is
				// caught, so a malformed id or non-numeric interval text makes the Guid
				// constructor or int.Parse throw out of this method.
				pickConfig.ModifyPickConfig(new Guid(Request["id"]), NewsClassID, editFromURL.Text, editURLPrefix.Text, editURLListBlockRegularExpressions.Text, editURLRegularExpressions.Text, editSubjectRegularExpressions.Text, editBodyRegularExpressions.Text, editAuthorRegularExpressions.Text, editPushTimeRegularExpressions.Text, editProvenanceRegularExpressions.Text, editDefaultAuthor.Text, editDefaultProvenance.Text, bool.Parse(this.ddlURLOnly.SelectedValue), int.Parse(editIntervalTime.Text));
			}
			catch(Alrolix.RepeatException)
			{
				// The connection is closed before the message so the early return does not skip
				// it.
				pickConfig.Close();
				MessageBox.Show("重名新闻来源已经存在。", "", "");
				return;
			}
			pickConfig.Close();

			// After a successful save, navigation back to the list is done by client script
			// written into the response.
			Response.Write("<script language=\"javascript\">document.location='pickconfigmanage.aspx';</script>");

			return;
		}
	}
}
