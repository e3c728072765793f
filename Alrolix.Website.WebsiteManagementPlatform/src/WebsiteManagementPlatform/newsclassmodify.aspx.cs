/*
 * Edits an existing news category named by the "id" request value. On the first request Page_Load
 * checks the login, parses the id and loads the category. Unless the category sits directly under
 * the root, it also loads the parent, then copies every field into the form. Submit1_ServerClick
 * logs the change when configured and moves the category if the chosen parent differs from the
 * stored one. It then saves the other fields with ModifyNewsClass and shows a success message. The
 * message targets ReturnURL if IsLocalUrl accepts it, otherwise the category management page.
 */
using System;
using System.Drawing;
namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	///修改新闻分类。
	/// </summary>
	public class newsclassmodify : System.Web.UI.Page
	{
		// 常规变量。
		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected Alrolix.Website.News.NewsClassInfo CurrentNewsClassNode = null;
		protected Alrolix.Website.User.User UserConnection = null; 
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null; 
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		protected Alrolix.Website.Log.Log LogConnection = null; 

		protected System.Web.UI.WebControls.TextBox editName;
		protected System.Web.UI.WebControls.Literal NewsID;
		protected System.Web.UI.WebControls.TextBox editURL;
		protected FreeTextBoxControls.FreeTextBox Freetextbox_NewsPageHeadAd;
		protected FreeTextBoxControls.FreeTextBox Freetextbox_NewsListPageLogo;
		protected FreeTextBoxControls.FreeTextBox Freetextbox_NewsListPageHeadAd;
		protected System.Web.UI.WebControls.CheckBox cbApprove;
		protected System.Web.UI.WebControls.CheckBox cbNewWindow;
		protected System.Web.UI.WebControls.CheckBox cbHidden;
		protected System.Web.UI.WebControls.TextBox editDeclaration;
		protected System.Web.UI.WebControls.TextBox ClassName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidClassID;
		protected System.Web.UI.HtmlControls.HtmlInputButton Submit1;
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
			Connection.Open();
			try
			{
				this.LoginUserInfo = this.UserConnection.CheckLogin(new System.Guid(this.User.Identity.Name));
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
			UserConnection.UserID = LoginUserInfo.ID;
			newsClass.UserID = LoginUserInfo.ID;
			LogConnection.UserID = LoginUserInfo.ID;
			if(this.IsPostBack == false)
			{
				string ClassIDText = Request["id"];
				// Only a missing value is caught here; an empty value fails the Guid parse below
				// and gets the format message.
				if(ClassIDText == null)
				{
					Alrolix.Website.MessageBox.Show("没有指定新闻分类，应该指定参数“id”。","","",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
					return;
				}
				Guid ClassGuid;
				try
				{
					// Text that is not in a Guid format falls into the catch.
					ClassGuid = new Guid(ClassIDText);
				}
				catch
				{
					Alrolix.Website.MessageBox.Show("指定的新闻分类编号无效，参数 id　的取值格式为“XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX”。","","",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
					return;
				}
				Alrolix.Website.News.NewsClassInfo parentClass = null;
				this.Connection.Open();
				try
				{
					this.CurrentNewsClassNode = newsClass.GetNewsClass(ClassGuid);//获取新闻分类信息。
					// 取父级分类。
					if(this.CurrentNewsClassNode != null && this.CurrentNewsClassNode.ParentNewsClassID != Alrolix.Website.News.NewsClass.RootID)
					{
						Guid OldNewsClassUserID = this.newsClass.UserID;//保存原来的UserID。
						// With the UserID cleared, the parent is read without the user's
						// permission check. The old ID is put back only when the lookup does not
						// throw.
						this.newsClass.UserID = System.Guid.Empty;//不允许使用该UserID进行权限检查。
						parentClass = newsClass.GetNewsClass(this.CurrentNewsClassNode.ParentNewsClassID);//获取父级分类信息。
						this.newsClass.UserID = OldNewsClassUserID;//还原对象的UserID，以免影响下一个工作进程。
					}
				}
				catch(Exception ex)
				{
					Alrolix.Website.MessageBox.Show(ex.Message,"","",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
					return;
				}
				finally
				{
					this.Connection.Close();
				}

				// Checked after the connection is closed; a null result means no category came
				// back for the ID.
				if(this.CurrentNewsClassNode == null)
				{
					Alrolix.Website.MessageBox.Show("没有找到指定的分类信息，编号=“" + ClassGuid.ToString() + "”","","",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
					return;
				}
				// 给输入对象赋值。
				this.NewsID.Text = this.CurrentNewsClassNode.ID.ToString();
				this.editName.Text = this.CurrentNewsClassNode.Name;
				if(this.CurrentNewsClassNode.ParentNewsClassID == Alrolix.Website.News.NewsClass.RootID)
				{
					// The root ID goes into the hidden field, so the submit step sees a parent
					// equal to the stored one and leaves the category in place.
					this.hidClassID.Value = Alrolix.Website.News.NewsClass.RootID.ToString();
					this.ClassName.Text = "[作为一级分类]";
				}
				else if(parentClass != null)
				{
					this.hidClassID.Value = parentClass.ID.ToString();
					this.ClassName.Text = parentClass.Name;
				}
				this.cbNewWindow.Checked = this.CurrentNewsClassNode.NewWindow;
				cbApprove.Checked = this.CurrentNewsClassNode.Approve;
				this.editDeclaration.Text = this.CurrentNewsClassNode.Declaration;
				this.editURL.Text = this.CurrentNewsClassNode.URL;
				this.cbHidden.Checked = this.CurrentNewsClassNode.Hidden;
				this.cbApproveReview.Checked = this.CurrentNewsClassNode.ApproveReview;
				this.cbAllowScore.Checked = this.CurrentNewsClassNode.AllowScore;
				this.cbAllowReview.Checked = this.CurrentNewsClassNode.AllowReview;
				this.cbAllowMultiScore.Checked = this.CurrentNewsClassNode.AllowMultiScore;
				this.Image.Text = this.CurrentNewsClassNode.Image;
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
			this.Submit1.ServerClick += new System.EventHandler(this.Submit1_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void Submit1_ServerClick(object sender, System.EventArgs e)
		{
			if(this.IsValid == false) return;
			//检查数据的有效性。
			if(this.editName.Text.Trim()=="")
			{
				Alrolix.Website.MessageBox.Show("必须输入分类名称。","","",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			if(this.hidClassID.Value == "")
			{
				Alrolix.Website.MessageBox.Show("必须选择父级分类。","","",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			// The id must still be in the request on the postback. A missing or malformed value
			// throws here, before any data call.
			System.Guid ClassID = new System.Guid(Request["id"]);//取得新闻分类编号。
			//修改新闻分类
			this.newsClass.Open();
			Alrolix.Website.News.NewsClassInfo OldParentCI;
			try
			{
				// The log entry is written before either change is made.
				if(LogConnection.GetSaveConfig("NewsClass_Modify") == true)
				{
					LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Action,"更改新闻分类：ID=" + ClassID.ToString() + "；新的分类名称=" + this.editName.Text.Trim());//写入操作日志。
				}
				OldParentCI = newsClass.GetNewsClass(ClassID);//获取修改前的分类信息。
				// The category moves only when the parents differ. A category under A reassigned
				// to B gets MoveNewsClass(id, B) and then ModifyNewsClass. If the category is not
				// found, the move is skipped but ModifyNewsClass still runs.
				if(OldParentCI != null && OldParentCI.ParentNewsClassID != new System.Guid(this.hidClassID.Value))
				{
					newsClass.MoveNewsClass(ClassID,new System.Guid(this.hidClassID.Value));//移动分类位置。
				}
				this.newsClass.ModifyNewsClass(ClassID,this.editName.Text,this.cbNewWindow.Checked,cbApprove.Checked,this.editDeclaration.Text,this.editURL.Text,this.cbHidden.Checked,this.cbApproveReview.Checked,this.cbAllowScore.Checked,this.cbAllowReview.Checked,this.cbAllowMultiScore.Checked,Image.Text);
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
			// ReturnURL is used only when it is non-empty and IsLocalUrl accepts it. Otherwise the
			// management page is used with the current tick count appended, which makes each URL
			// distinct.
			string url = (this.Request["ReturnURL"] == null || this.Request["ReturnURL"] == "" || !this.IsLocalUrl(this.Request["ReturnURL"]))?"newsclassmanage.aspx?refreshtime=" + System.DateTime.Now.Ticks.ToString():this.Request["ReturnURL"];
			Alrolix.Website.MessageBox.Show("保存修改完成。","",url,Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Success);
		}
		/// <summary>
		/// 判断返回地址是否为本站地址（相对地址或与当前请求同一主机的 http/https 地址）。
		/// </summary>
		private bool IsLocalUrl(string url)
		{
			if(url == null) return false;
			// The text is trimmed before every test, so a value of only spaces counts as empty.
			string target = url.Trim();
			if(target == "") return false;
			// Targets starting with "//", "\" or "/\" are rejected, because browsers read them as
			// addresses on another host.
			if(target.StartsWith("//") || target.StartsWith("\\") || target.StartsWith("/\\")) return false;
			int colon = target.IndexOf(':');
			int delim = target.IndexOfAny(new char[]{'/','?','#'});
			// No colon, or a '/', '?' or '#' before the first colon, means a relative address. In
			// "list.aspx?t=a:b" the '?' is at 9 and the colon at 13, so it passes.
			if(colon < 0 || (delim >= 0 && delim < colon)) return true;
			try
			{
				// Anything else must parse as an absolute http or https address whose host matches
				// the request's host, ignoring case. Host excludes the port, so a different port
				// still matches, while "mailto:x" fails on the scheme.
				Uri uri = new Uri(target);
				return (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) && String.Compare(uri.Host,this.Request.Url.Host,true) == 0;
			}
			catch(UriFormatException)
			{
				// Text that cannot be parsed as a Uri counts as not local.
				return false;
			}
		}


	}
}
