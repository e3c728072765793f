/*
 * Lists site keywords in a paged, searchable grid and deletes them one at a time. Page_Load checks
 * the forms-authentication identity through a shared SqlConnection, then copies the logged-in
 * user's ID onto the keyword, user and log helpers, which all wrap that same connection.
 * ReDataBindUser is the one path that fills the grid: it queries one page using the search text
 * and the PageNavigate1 page index and size, HTML-encodes the Declaration column and binds.
 * Search, refresh, page change and a successful delete all end by calling it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// newskeymanage 的摘要说明。
	/// </summary>
	public class newskeymanage : System.Web.UI.Page
	{
		/// <summary>
		/// Created in Page_Load on every request over Connection, so the postback event handlers,
		/// which run after Load, can use it.
		/// </summary>
		protected Alrolix.Website.News.NewsKey newsKey = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		/// <summary>
		/// One connection per page instance, shared by the keyword, user and log helpers built in
		/// Page_Load.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		
		protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;
	
		protected System.Web.UI.HtmlControls.HtmlForm newsform;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnRefresh;
		protected System.Web.UI.WebControls.TextBox editSearchText;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSearch;
		protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;

		protected Alrolix.Website.Log.Log LogConnection = null;

		#region 页面装载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			newsKey = new Alrolix.Website.News.NewsKey(this.Connection);
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);
			this.LogConnection = new Alrolix.Website.Log.Log(this.Connection);

			// Unauthenticated requests stop here before any database work; the helpers exist but
			// have no user ID set.
			if(User.Identity.IsAuthenticated == false)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",0,MessageBox.MessageBoxIcon.Information,"确定");
				return;
			}
			this.Connection.Open();
			try
			{
				// Identity.Name is expected to hold the user's ID as a GUID string; a malformed
				// name throws here and is reported like a failed login check.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",0,MessageBox.MessageBoxIcon.Information,"确定");
				return;
			}
			finally
			{
				// Closing in finally releases the connection on both the success path and the
				// early return from the catch.
				this.Connection.Close();
			}
			// Every helper gets the same ID, so their later calls carry the logged-in user.
			this.UserConnection.UserID = LoginUserInfo.ID;
			this.newsKey.UserID = LoginUserInfo.ID;
			this.LogConnection.UserID = LoginUserInfo.ID;
			//开始绑定数据
			if(this.IsPostBack == false)
			{
				// The grid is queried only on first load; on postback it comes back from view
				// state, and the event handlers that follow decide whether to requery.
				this.ReDataBindUser();
			}
		}
		#endregion

		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.DataGrid_ShowUsers.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid_ShowUsers_DeleteCommand);
			this.DataGrid_ShowUsers.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ShowUsers_ItemDataBound);
			this.PageNavigate1.PageSelectedCommand += new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
			this.btnRefresh.ServerClick += new System.EventHandler(this.btnRefresh_ServerClick);
			this.btnSearch.ServerClick += new System.EventHandler(this.btnSearch_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region 页面控件绑定
		private void ReDataBindUser()
		{
			Alrolix.Website.News.NewsKeyInfo[] arrNewsKey = null;
			int nRecordsCount = 0;

			newsKey.Open();
			try
			{
				int nPageCount;
				// Returns one page of keywords matching the search text; nRecordsCount receives
				// the total across all pages, not just this page.
				arrNewsKey = newsKey.SearchNewsKeyPage(this.editSearchText.Text,this.PageNavigate1.PageIndex,this.PageNavigate1.PageSize,out nRecordsCount,out nPageCount);
			}
			finally
			{
				newsKey.Close();
			}
			// The total record count is handed to the navigator control.
			PageNavigate1.RecordsCount = nRecordsCount; 

			DataTable mydt=Alrolix.Website.News.NewsKeyInfo.ConvertToDataTable(arrNewsKey);

			//转义
			foreach(DataRow dr in mydt.Rows)
			{
				// Declaration is encoded in the table before binding, so markup stored in it shows
				// as text; a DBNull value becomes an empty string through ToString.
				dr["Declaration"]=Server.HtmlEncode(dr["Declaration"].ToString());
			}
	
			DataGrid_ShowUsers.DataSource=mydt;
			DataGrid_ShowUsers.DataBind();

		}
		#endregion
		#region 创建列表中行内的内容
		private void DataGrid_ShowUsers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			//数据行添加事件
			if(e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.SelectedItem)
			{
				// The cell indexes used here and in the delete handler (GUID in 0, keyword text in
				// 2, edit link in 3, delete button in 5) must match the column order of the grid
				// markup.
				e.Item.Cells[2].Text = Server.HtmlEncode(e.Item.Cells[2].Text);
				HyperLink linkEdit= (HyperLink)(e.Item.Cells[3].Controls[0]);
				linkEdit.Text = Server.HtmlEncode(linkEdit.Text);

				LinkButton linkdel=(LinkButton)(e.Item.Cells[5].Controls[0]);
				// The client-side remove() result decides whether the delete postback happens;
				// returning false cancels it.
				linkdel.Attributes.Add("onclick","return remove();");
				//鼠标经过颜色改变事件设置
				((System.Web.UI.WebControls.WebControl)(e.Item)).Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'" ;
				((System.Web.UI.WebControls.WebControl)(e.Item)).Attributes["onmouseout"] = "this.style.backgroundColor=''" ;
			}
		}
		#endregion
		#region 删除数据
		private void DataGrid_ShowUsers_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{			
			// Cell 0 must hold the keyword's GUID as text; anything else throws here, before
			// newsKey is opened.
			Guid gDelID = new Guid(e.Item.Cells[0].Text);
			newsKey.Open();
			try
			{
				// The log entry is written before RemoveNewsKey runs, using the keyword text from
				// cell 2.
				if(this.LogConnection.GetSaveConfig("NewsKeys_Delete"))
				{
					this.LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Information,"删除站内关键字：ID=" + gDelID.ToString() + "；关键字="+e.Item.Cells[2].Text.Trim());
				}
				newsKey.RemoveNewsKey(gDelID);
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message,"","",0,MessageBox.MessageBoxIcon.Information,"确定");
				// On failure the grid is not rebound, so it keeps showing the row from view state.
				return;
			}
			finally
			{
				newsKey.Close();
			}
			ReDataBindUser();
		}
		#endregion
		#region 查询事件
		private void btnSearch_ServerClick(object sender, System.EventArgs e)
		{
			// A new search restarts at the first page, since the old page index may lie beyond the
			// new result's last page.
			this.PageNavigate1.PageIndex = 0;
			this.ReDataBindUser();
		}
		#endregion
		#region 刷新
		private void btnRefresh_ServerClick(object sender, System.EventArgs e)
		{
			// Requeries with the current search text and page index unchanged.
			ReDataBindUser();
		}
		#endregion
		#region 分页
		private void PageNavigate1_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
		{
			this.ReDataBindUser();
		}
		#endregion
	}
}
