/*
 * Moves every news item from one category into another. Page_Load verifies the signed-in account
 * and hands its ID to the helpers, which share one SqlConnection. btnSave_Click requires both
 * category IDs from hidden fields and refuses when they are equal. It then checks that the target
 * has no subcategories and calls MoveNewsOfClass inside a single open connection, sending the user
 * to newsmanage.aspx when done.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// news_move 的摘要说明。
	/// </summary>
	public class newsmove : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnSave;
		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected Alrolix.Website.News.News news = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Define.CreateConnection();
		protected System.Web.UI.WebControls.TextBox TargetNewsClassName;
		protected System.Web.UI.WebControls.TextBox SourceNewsClassName;
		/// <summary>
		/// Both hidden fields carry category IDs as text, and an empty value means nothing was
		/// chosen.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidSourceNewsClassID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidTargetNewsClassID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			news = new Alrolix.Website.News.News(Connection);
			newsClass = new Alrolix.Website.News.NewsClass(Connection);
			UserConnection = new Alrolix.Website.User.User(Connection);
			#region 判断登陆帐户是否有效
			if(!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			Connection.Open();
			try
			{
				// The identity name must parse as a user GUID; any failure here points the user to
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
			UserConnection.UserID = LoginUserInfo.ID;
			news.UserID = LoginUserInfo.ID;
			newsClass.UserID = LoginUserInfo.ID;
			#endregion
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 保存新闻信息
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if(!this.IsValid)
				return;
			#region 判断添加新闻时必须的属性
			if(this.hidSourceNewsClassID.Value == "")
			{
				MessageBox.Show("必须选择待移动新闻分类。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			if(this.hidTargetNewsClassID.Value == "")
			{
				MessageBox.Show("必须选择目的新闻分类。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			#endregion
			Guid SourceNewsClassID = new Guid(this.hidSourceNewsClassID.Value);
			Guid TargetNewsClassID = new Guid(this.hidTargetNewsClassID.Value);
			// Moving a category onto itself is rejected before the connection is opened.
			if(SourceNewsClassID == TargetNewsClassID)
			{
				MessageBox.Show("移动新闻操作失败，因为原分类和目的分类为同一分类。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			this.Connection.Open();
			try
			{
				#region 是否选择的新闻分类正确
				bool Exist = false;
				// Here the last two arguments are 0 and 1. Only a non-empty result matters: it
				// means the target has subcategories, so it is not a leaf and is rejected.
				Alrolix.Website.News.NewsClassInfo[] NewsClass = this.newsClass.GetSubNewsClass(TargetNewsClassID,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,0,1);
				if(NewsClass != null && NewsClass.Length > 0)
				{
					Exist = true;
				}
				if(Exist)
				{
					MessageBox.Show("目的新闻分类无效。您指定的目的新闻分类必须是最后一级。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				#endregion
				// Runs on the connection opened above, which the finally block closes on every
				// path.
				news.MoveNewsOfClass(SourceNewsClassID,TargetNewsClassID);
			}
			catch(System.Threading.ThreadAbortException)
			{
				throw;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			MessageBox.Show("移动新闻完成。","","newsmanage.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Success,"确定");
		}
		#endregion
	}
}
