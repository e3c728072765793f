/*
 * Shows one news item's title and score and saves a new score for it. Page_Load wires the accept
 * button's client check and verifies the signed-in account. On the first request it also loads the
 * item named by the id query value. btnAccept_Click parses the entered score as a long, stores it
 * with SetNewsScore, then sends the user to newsmanage.aspx.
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
	/// news_setscore 的摘要说明。
	/// </summary>
	public class newssetscore : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal Subject;
		protected System.Web.UI.WebControls.TextBox editScore;
		protected System.Web.UI.WebControls.Button btnAccept;
		protected Alrolix.Website.News.News news = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Set on every request; when the client function btnAccept_onclick returns false, the
			// browser cancels the postback.
			this.btnAccept.Attributes["onclick"]="return btnAccept_onclick();";
			news = new Alrolix.Website.News.News(Connection);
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
			UserConnection.UserID = LoginUserInfo.ID;
			news.UserID = LoginUserInfo.ID;
			#endregion
			if(!this.IsPostBack)
			{
				#region 读取ID参数
				string NewsID = Request["id"];
				if(NewsID == null)
				{
					MessageBox.Show("缺少必要参数，您没有指定参数新闻“id”。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				#endregion
				#region 获取新闻信息
				Guid gNewsID = new Guid(NewsID);
				Alrolix.Website.News.NewsInfo NewsInfo = null;
				Connection.Open();
				try
				{
					NewsInfo = news.GetNews(gNewsID);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				finally
				{
					Connection.Close();
				}
				if(NewsInfo == null)
				{
					MessageBox.Show("没有找到指定的新闻。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				// Subject is shown in a Literal, which writes raw text, so it is HTML-encoded
				// here; the score goes into an editable TextBox.
				this.Subject.Text = this.Server.HtmlEncode(NewsInfo.Subject);
				this.editScore.Text = NewsInfo.Score.ToString();
				#endregion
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

		#region 保存点入值
		private void btnAccept_Click(object sender, EventArgs e)
		{
			if(!this.IsValid)
				return;
			news.Open();
			try
			{
				// Both the query id and the score text are parsed here. A missing or malformed id,
				// or a score that is not a whole number within long's range (such as 1.5), throws
				// and is shown by the catch.
				news.SetNewsScore(new Guid(Request["id"]),long.Parse(this.editScore.Text));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			finally
			{
				news.Close();
			}
			MessageBox.Show("保存完成。","","newsmanage.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Success,"确定");
		}
		#endregion
	}
}
