/*
 * Edits the body text of one news review, chosen by the id request value. Page_Load adds two
 * toolbar buttons to the editor on every request and checks the login. It then sets the user id on
 * both data objects and, on first load only, fills the labels and the editor from GetNewsReview.
 * btnSave_Click rejects an empty body and writes the new text with ModifyNewsReview under the same
 * id. It then shows a success message that points to ReturnURL if IsLocalUrl accepts it, or to
 * reviewmanage.aspx otherwise.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Alrolix;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// 审核评论。
	/// </summary>
	public class reviewmodify : System.Web.UI.Page
	{
		#region 变量

		/// <summary>
		/// 全局数据连接。
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();

		/// <summary>
		/// 评论表连接。
		/// </summary>
		protected Alrolix.Website.News.NewsReview newsReviewConnection = null;


		/// <summary>
		/// 用户表连接。
		/// </summary>
		protected Alrolix.Website.User.User UserConnection = null;

		/// <summary>
		/// 已登陆的用户的信息。
		/// </summary>
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;

		#endregion

		#region 控件

		/// <summary>
		/// 内容。
		/// </summary>
		protected FreeTextBoxControls.FreeTextBox Freetextbox_Body;

		/// <summary>
		/// 创建日期。
		/// </summary>
		protected System.Web.UI.WebControls.Label CreateTime;

		/// <summary>
		/// 创建者IP。
		/// </summary>
		protected System.Web.UI.WebControls.Label CreatorIP;

		/// <summary>
		/// 保存。
		/// </summary>
		protected System.Web.UI.WebControls.Button btnSave;

		/// <summary>
		/// 创建者。
		/// </summary>
		protected System.Web.UI.WebControls.Label Creator;

		#endregion

		#region 页面加载与初始化


        private void Page_Load(object sender, System.EventArgs e)
        {
            {//Flash
                // The button is added on every request, postbacks included, and before the login
                // check. The code indexes Toolbars[2], so the editor must have a third toolbar.
                FreeTextBoxControls.ToolbarButton tbInsertFlash = new FreeTextBoxControls.ToolbarButton("插入 Flash", "", "insertflash");
                tbInsertFlash.CommandIdentifier = "insertFlash";
                // ScriptBlock is client script text. Clicking the button calls InsertFlash on
                // this.ftb in the browser.
                tbInsertFlash.ScriptBlock = "this.ftb.InsertFlash();";
                this.Freetextbox_Body.Toolbars[2].Items.Add(tbInsertFlash);
            }
            {//视频
                FreeTextBoxControls.ToolbarButton tbInsertAVI = new FreeTextBoxControls.ToolbarButton("插入 视频", "", "insertavi");
                tbInsertAVI.CommandIdentifier = "insertAVI";
                tbInsertAVI.ScriptBlock = "this.ftb.InsertAVI();";
                // The video button goes on the same third toolbar, after the Flash button.
                this.Freetextbox_Body.Toolbars[2].Items.Add(tbInsertAVI);
            }

            this.UserConnection = new Alrolix.Website.User.User(this.Connection);
            // Both data objects share the one Connection, so a single Open and Close covers calls
            // made on either of them.
            this.newsReviewConnection = new Alrolix.Website.News.NewsReview(this.Connection);

            // 在此处放置页生成代码。
            if (!this.User.Identity.IsAuthenticated)
            {
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "login.aspx");
                return;
            }
            else
            {
                this.Connection.Open();
                try
                {
                    this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", "login.aspx");
                    return;
                }
                finally
                {
                    this.Connection.Close();
                }
            }
            
            this.UserConnection.UserID = this.LoginUserInfo.ID;
            // Both objects are given the logged-in user's id before any review call is made.
            this.newsReviewConnection.UserID = this.LoginUserInfo.ID;
            if (!this.IsPostBack)
            {
                //---数据传输
                string id = this.Request["id"];
                // Only a missing id is caught here. Any other value is passed to the Guid
                // constructor as it is.
                if(id == null)
                {
                    MessageBox.Show("缺少必要参数，您没有指定参数评论“id”。", "");
                    return;
                }
                Guid dataInfoID = new Guid(id);//评论编号
                Alrolix.Website.News.NewsReviewInfo infoData = null;
                this.Connection.Open();
                try
                {
                    infoData = this.newsReviewConnection.GetNewsReview(dataInfoID);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "");
                    return;
                }
                finally
                {
                    this.Connection.Close();
                }
                // A null from GetNewsReview means no review exists with that id.
                if (infoData == null)
                {
                    MessageBox.Show("没有找到指定的评论。", "");
                    return;
                }

                this.Creator.Text = infoData.Creator;
                this.CreatorIP.Text = infoData.CreatorIP.ToString();
                this.CreateTime.Text = infoData.CreateTime.ToString();
                this.Freetextbox_Body.Text = infoData.Body;
                // The font menu list is set only on first load, together with the review's text.
                this.Freetextbox_Body.FontFacesMenuList = new string[]{"Arial","Courier New","Garamond","Georgia","Tahoma","Times","Verdana","Monospace","Serif","Sans-Serif","Cursive","Fantasy","宋体","黑体","楷体","隶书","幼圆","新宋体","仿宋_GB2312","楷体_GB2312"};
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
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

		#endregion

		#region 控件事件

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// IsValid is false when any validator on the page failed, and the save is skipped.
			if(!this.IsValid) return;
			// Trim makes a body of only whitespace count as empty. Markup such as "<p> </p>" is
			// not whitespace and passes this check.
			if(this.Freetextbox_Body.Text.Trim().Length == 0)
			{
				MessageBox.Show("评论内容不允许为空。","");
				return;
			}
			//----保存
			this.Connection.Open();
			try
			{
				// The id is read again from the request rather than kept from load, so the save
				// targets whatever id the postback carries. A bad id throws inside the try and its
				// message is shown.
				this.newsReviewConnection.ModifyNewsReview(new Guid(this.Request["id"]),this.Freetextbox_Body.Text);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"");
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			// reviewmanage.aspx is used when ReturnURL is missing, empty or rejected by
			// IsLocalUrl. For example, "//host/x" falls back, while "list.aspx?p=2" is kept.
			string returnUrl = this.Request["ReturnURL"] == null || this.Request["ReturnURL"] == "" || !IsLocalUrl(this.Request["ReturnURL"]) ? "reviewmanage.aspx":this.Request["ReturnURL"];
			MessageBox.Show("保存完成。","",returnUrl,MessageBox.MessageBoxIcon.Success);
		}

		private static bool IsLocalUrl(string url)
		{
			// Tabs, CR and LF are removed and leading whitespace is trimmed before the checks. So
			// " \t//a" becomes "//a", which the next line rejects.
			string s = url.Replace("\t","").Replace("\r","").Replace("\n","").TrimStart();
			// Strings that start with "//", "/\" or "\" are refused.
			if(s.StartsWith("//") || s.StartsWith("/\\") || s.StartsWith("\\")) return false;
			Uri uri;
			return Uri.TryCreate(s, UriKind.Relative, out uri);
		}
		#endregion

	}
}
