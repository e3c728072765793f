/*
 * Lets members of the Administrators group check for a service pack and apply it. Page_Load does
 * the login and group checks. On first load it asks ServicePack.GetServicePackInfo for the newest
 * pack and either shows its details in Panel2 or writes a status to prompt. btnUpdate_Click stores
 * the value returned by ServicePack.Update in the hidden field and in view state, then swaps
 * Panel2 for Panel3. btnRun_Click redirects to the value stored in view state, so it has no effect
 * until an update has succeeded on this page.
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
	/// 系统升级服务。
	/// </summary>
	public class update : System.Web.UI.Page
	{
		#region 变量

		/// <summary>
		/// 全局数据连接。
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();

		/// <summary>
		/// 用户表连接。
		/// </summary>
		protected Alrolix.Website.User.User UserConnection = null;

		/// <summary>
		/// 已登陆的用户的信息。
		/// </summary>
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;

		/// <summary>
		/// 当前登陆用户所从属的用户组。
		/// </summary>
		protected Alrolix.Website.User.GroupInfo[] LoginUserGroupInfo = null;

		#endregion

		#region 控件



		///<summary>
		///当前更新的补丁信息面板。
		///</summary>
		protected System.Web.UI.WebControls.Panel Panel1;

		///<summary>
		///补丁名。
		///</summary>
		protected System.Web.UI.WebControls.Label FullName;

		///<summary>
		///简介。
		///</summary>
		protected System.Web.UI.WebControls.Label Introduce;

		///<summary>
		///文件长度。
		///</summary>
		protected System.Web.UI.WebControls.Label FileLength;

		///<summary>
		///文件名。
		///</summary>
		protected System.Web.UI.WebControls.Label FileName;

		///<summary>
		///更新时间。
		///</summary>
		protected System.Web.UI.WebControls.Label UpdateTime;

		///<summary>
		///版本号。
		///</summary>
		protected System.Web.UI.WebControls.Label Version;

		///<summary>
		///下载列表。
		///</summary>
		protected System.Web.UI.WebControls.Label DownloadURL;

		///<summary>
		///提示。
		///</summary>
		protected System.Web.UI.WebControls.Literal prompt;

		///<summary>
		///更新文件。
		///</summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden UpdateFile;

		///<summary>
		///提示面板。
		///</summary>
		protected System.Web.UI.WebControls.Panel Panel3;

		///<summary>
		///立即运行。
		///</summary>
		protected System.Web.UI.WebControls.Button btnRun;

		///<summary>
		///更新。
		///</summary>
		protected System.Web.UI.WebControls.Button btnUpdate;

		///<summary>
		///更新信息面板。
		///</summary>
		protected System.Web.UI.WebControls.Panel Panel2;

		#endregion

		#region 页面加载与初始化

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);

			// 在此处放置页生成代码。
			if(!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx");
				return;
			}
			this.Connection.Open();
			try
			{
				this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
				// UserID is saved, set to Guid.Empty for the GetGroupByUser call, then restored.
				// The logged-in id is assigned right after the connection closes.
				Guid userid = this.UserConnection.UserID;
				this.UserConnection.UserID = Guid.Empty;//设置用户身份
				this.LoginUserGroupInfo = this.UserConnection.GetGroupByUser(this.LoginUserInfo.ID);
				this.UserConnection.UserID = userid;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx");
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			this.UserConnection.UserID = this.LoginUserInfo.ID;
			//****************************--权限控制--********************************
			if(!Alrolix.Website.User.GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators,this.LoginUserGroupInfo))
			{
				MessageBox.Show("操作失败，原因是：您不是“系统管理员组”用户，所以禁止访问此页面。","");
				return;
			}
			//****************************--权限控制--************************************
			if(!this.IsPostBack)
			{
				Alrolix.Website.ServicePackInfo spInfo = null;
				try
				{
					// The catch order matters. XmlException comes first, then WebException by
					// status, then any other exception.
					spInfo = ServicePack.GetServicePackInfo();
				}
				catch(System.Xml.XmlException)
				{
					this.prompt.Text = "<font color='red'>无法获取更新信息。</font>";
					return;
				}
				catch(System.Net.WebException ex)
				{
					switch(ex.Status)
					{
						// A name-resolution failure and a connect failure both show the same
						// cannot-connect message.
						case System.Net.WebExceptionStatus.NameResolutionFailure:
							this.prompt.Text = "<font color='red'>无法连接到更新服务器。</font>";
							break;
						case System.Net.WebExceptionStatus.ConnectFailure:
							this.prompt.Text = "<font color='red'>无法连接到更新服务器。</font>";
							break;
						// ProtocolError covers an HTTP error status from the server, such as a
						// 404, and it is shown as no update available.
						case System.Net.WebExceptionStatus.ProtocolError:
							this.prompt.Text = "无可用更新。";
							break;
						default:
							// The full exception text is HTML-encoded because prompt renders it as
							// markup.
							this.prompt.Text = "<font color='red'>未知错误。详细信息如下：</font><br/>"+this.Server.HtmlEncode(ex.ToString());
							break;
					}
					return;
				}
				catch(Exception ex)
				{
					this.prompt.Text = "<font color='red'>未知错误。详细信息如下：</font><br/>"+this.Server.HtmlEncode(ex.ToString());
					return;
				}
				// A null result is treated the same as having no update.
				if(spInfo == null)
				{
					this.prompt.Text = "无可用更新。";
					return;
				}
				// Only a strictly greater version is offered. An equal version falls through to
				// the up-to-date message.
				if(spInfo.Version > Define.Version)
				{
					this.FullName.Text = spInfo.FullName;
					this.FileName.Text = spInfo.FileName;
					this.FileLength.Text = spInfo.FileLength.ToString();
					this.UpdateTime.Text = spInfo.UpdateTime.ToString();
					this.Version.Text = spInfo.Version.ToString();
					// The download URLs are joined with <br/>, so each appears on its own line in
					// the label.
					this.DownloadURL.Text = string.Join("<br/>",spInfo.DownloadURLs);
					this.Introduce.Text = Alrolix.Web.TextToHtml(spInfo.Introduce);
					// Panel2 replaces Panel1 when the pack details are shown.
					this.Panel1.Visible = false;
					this.Panel2.Visible = true;
					return;
				}
				this.prompt.Text = "您当前使用的已经是最新版本，无需更新。";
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
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

		#endregion

		#region 控件事件

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			if(!this.IsValid) return;
			try
			{
				// The returned value is kept in both the hidden field and ViewState. btnRun_Click
				// reads only ViewState.
				this.UpdateFile.Value = ServicePack.Update();
				this.ViewState["UpdateFile"] = this.UpdateFile.Value;
			}
			catch(UnauthorizedAccessException ex)
			{
				// On failure, the encoded message is shown and the page swaps back to Panel1.
				this.prompt.Text = "<font color='red'>"+this.Server.HtmlEncode(ex.Message)+"</font>";
				this.Panel1.Visible = true;
				this.Panel2.Visible = false;
				return;
			}
			catch(Exception ex)
			{
				this.prompt.Text = "<font color='red'>"+this.Server.HtmlEncode(ex.Message)+"</font>";
				this.Panel1.Visible = true;
				this.Panel2.Visible = false;
				return;
			}
			// Panel3 replaces Panel2 only after Update returns without throwing.
			this.Panel2.Visible = false;
			this.Panel3.Visible = true;
		}

		private void btnRun_Click(object sender, System.EventArgs e)
		{
			if(!this.IsValid) return;
			string updateFile = this.ViewState["UpdateFile"] as string;
			// A null or empty value means no update has succeeded in this page's view state, and
			// the click does nothing.
			if(updateFile == null || updateFile.Length == 0) return;
			// Response.Redirect with one argument ends the current response after sending the
			// redirect.
			this.Response.Redirect(updateFile);
		}

		#endregion

	}
}
