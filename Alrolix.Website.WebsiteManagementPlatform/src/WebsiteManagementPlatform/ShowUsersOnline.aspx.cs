/*
 * Lists users in a paged grid sorted by last login time, once the request is confirmed to belong
 * to a logged-in user. Page_Load opens the shared connection only around the login check. On first
 * load it calls ReDataBindUser, and the refresh button and the page navigator call it again on
 * postbacks. ReDataBindUser takes the page index and size from PageNavigate1 and writes the total
 * record count back to it. It then HTML-encodes three text columns and binds the grid. Every
 * database call opens and closes the one Connection field inside a try/finally.
 */
using System;
using System.Data;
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
	/// 在线用户。
	/// </summary>
	public class ShowUsersOnline : System.Web.UI.Page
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

		#endregion

		#region 控件

		/// <summary>
		/// 用户列表。
		/// </summary>
		protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;

		/// <summary>
		/// 刷新。
		/// </summary>
		protected System.Web.UI.WebControls.Button btnRefresh;

		/// <summary>
		/// 页面导航控件。
		/// </summary>
		protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;

		#endregion

		#region 页面加载与初始化


		private void Page_Load(object sender, System.EventArgs e)
		{
			// UserConnection is built on the page's Connection before the login check, so every
			// later step can use it.
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);

			// 在此处放置页生成代码
			if (! this.User.Identity.IsAuthenticated)
			{
				// A request without an authenticated identity gets the message with login.aspx as
				// its target, and Page_Load returns here.
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "","login.aspx");
				return;
			}
			else
			{
				this.Connection.Open();
				try
				{
					// The forms identity name is parsed as a Guid inside the try, so a name that
					// is not a GUID is reported the same way as a failed login check.
					this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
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
			}

			// The logged-in user's id is set on UserConnection before the search runs.
			this.UserConnection.UserID = this.LoginUserInfo.ID;
			// Postbacks skip binding here because the refresh and paging handlers each rebind.
			// Binding here as well would run the search twice on those requests.
			if(!this.IsPostBack)
			{
				ReDataBindUser();
			}
		}


				#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the click, paging and Load handlers
			// are attached before those events are raised.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			this.DataGrid_ShowUsers.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ShowUsers_ItemDataBound);
			this.PageNavigate1.PageSelectedCommand += new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
            this.ID = "ShowUsersOnline";
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#endregion

		#region 页面调用的公用方法

		private void ReDataBindUser()
		{
			Alrolix.Website.User.UserInfo[] records = null;
			int recordscount = 0;
			int pagescount = 0;
			this.Connection.Open();
			try
			{
				// The empty text and the MinValue-to-MaxValue date ranges leave those filters
				// open. The page comes from the navigator's index and size, the sort field is
				// LastLoginTime, and the totals come back through the out parameters.
				records = this.UserConnection.SearchUserPage("",TrinomialType.Any,DateTime.MinValue,DateTime.MaxValue,DateTime.MinValue,DateTime.MaxValue,TrinomialType.Yes,Guid.Empty,this.PageNavigate1.PageIndex,this.PageNavigate1.PageSize,Alrolix.Website.User.UserSortFieldType.LastLoginTime,true,out recordscount,out pagescount);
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
			// The navigator needs the total record count to work out its page links.
			this.PageNavigate1.RecordsCount=recordscount;

			System.Data.DataTable dt;
			dt = Alrolix.Website.User.UserInfo.ConvertToDataTable(records);

			foreach(DataRow dr in dt.Rows)
			{
				// These columns are HTML-encoded before binding because the grid shows them as
				// markup text. ToString turns a DBNull cell into an empty string.
				dr["UserName"]	= this.Server.HtmlEncode(dr["UserName"].ToString());
				dr["Name"]		= this.Server.HtmlEncode(dr["Name"].ToString());
				dr["Company"]	= this.Server.HtmlEncode(dr["Company"].ToString());
			}
			this.DataGrid_ShowUsers.DataSource=dt;
			this.DataGrid_ShowUsers.DataBind();
		}


		#endregion


		#region 控件事件

		private void DataGrid_ShowUsers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			//编辑列表
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
			{
				// Only data rows (Item, AlternatingItem, SelectedItem) get the hover highlight, so
				// the header and footer stay plain.
				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"]  = "this.style.backgroundColor=''";
			}
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			// Refresh reruns the search with the navigator's current page.
			ReDataBindUser();
		}

		private void PageNavigate1_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
		{
			// By the time this handler runs, the navigator holds the chosen page index, and
			// ReDataBindUser reads it.
			ReDataBindUser();
		}

		#endregion

	}
}
