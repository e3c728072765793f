/*
 * Adds a site keyword with its URL and description. Page_Load checks the login on every request
 * and gives the user's ID to the keyword, user and log objects, which all share one connection.
 * btnAccept_Click writes an optional log entry, adds the keyword and sends the browser back to
 * newskeymanage.aspx, or shows a message when the name already exists.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix;
using Alrolix.Website.User;
using Alrolix.Website.News;
using Alrolix.Website.Log;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// newskeyadd 的摘要说明。
	/// </summary>
	public class newskeyadd : System.Web.UI.Page
	{
        protected NewsKey newsKey = null;
        protected Alrolix.Website.User.User UserConnection = null;
        protected UserInfo LoginUserInfo = null;
        protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
        protected Alrolix.Website.Log.Log LogConnection = null;
		protected System.Web.UI.WebControls.TextBox editDeclaration;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.Button btnAccept;
		protected System.Web.UI.WebControls.TextBox editKeyName;
		protected System.Web.UI.WebControls.TextBox editKeyUrl;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            newsKey = new NewsKey(Connection);
            UserConnection = new Alrolix.Website.User.User(Connection);
            LogConnection = new Alrolix.Website.Log.Log(Connection);
            
            if (!User.Identity.IsAuthenticated)
            {
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "login.aspx", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Stop, "确定");
                return;
            }
            Connection.Open();
            try
            {
                // The forms identity name is parsed as a GUID user ID; any failure sends the user
                // to login.aspx.
                LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", "login.aspx", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Stop, "确定");
                return;
            }
            finally
            {
                Connection.Close();
            }
            UserConnection.UserID = LoginUserInfo.ID;
            newsKey.UserID = LoginUserInfo.ID;
            LogConnection.UserID = LoginUserInfo.ID;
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
            // IsValid reflects the page's validators, so nothing is written or logged when they
            // fail.
            if (!IsValid) return;

            newsKey.Open();
            try
            {
                // The log entry is written only when the NewsKeys_Create setting is on. Because it
                // comes before AddNewsKey, it is kept even when the add fails as a duplicate. The
                // log records the trimmed name, while AddNewsKey gets the raw text.
                if (LogConnection.GetSaveConfig("NewsKeys_Create"))
                {
                    LogConnection.AddLog(LoginUserInfo.ID, LoginUserInfo.UserName, LogType.Normal, "创建站内关键字：关键字=" + this.editKeyName.Text.Trim());
                }
                newsKey.AddNewsKey(this.editKeyName.Text, this.editKeyUrl.Text, this.editDeclaration.Text);
            }
            catch (RepeatException)
            {
                // The connection is closed here because the return skips the close below.
                newsKey.Close();
                MessageBox.Show("重名关键字已经存在。","","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Stop,"确定");
                return;
            }
			newsKey.Close();
            //跳转页面到新闻关键字管理
			Response.Write("<script language=\"javascript\">document.location='newskeymanage.aspx';</script>");
		}
	}
}
