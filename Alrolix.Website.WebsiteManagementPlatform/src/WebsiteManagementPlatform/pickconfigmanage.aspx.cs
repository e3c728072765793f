/*
 * Lists the pick configurations in a paged, searchable grid and lets the user delete one or run an
 * import for one. Page_Load builds the PickConfig and User helpers on the page's single
 * SqlConnection, resolves the logged-in user from the GUID held in the identity name, and gives
 * that user's ID to both helpers before any data access. ReDataBindUser is the one path that
 * fetches and binds a page of results, using the search box text and PageNavigate1's index and
 * size. Search, refresh, delete, run and page selection all end by calling it. Each database step
 * opens and closes the connection itself, so it is closed between steps.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Alrolix.Website.User;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// pickconfigmanage 的摘要说明。
	/// </summary>
	public class pickconfigmanage : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm newsform;

		protected Alrolix.Website.News.PickConfig pickConfig = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		/// <summary>
		/// One connection per page instance, shared by every helper built in Page_Load; each caller
		/// opens and closes it around its own use.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		protected System.Web.UI.HtmlControls.HtmlInputButton btnRefresh;
		protected System.Web.UI.WebControls.TextBox editSearchText;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSearch;
		protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;
		protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			pickConfig = new Alrolix.Website.News.PickConfig(Connection);
			UserConnection = new Alrolix.Website.User.User(Connection);

			// An unauthenticated request stops here, before the connection opens, so no user ID is
			// set and the grid is not bound.
			if (!User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "login.aspx");
				return;
			}

			Connection.Open();
			try
			{
				// The identity name must be a GUID string; a malformed value throws in the Guid
				// constructor and is reported by the catch like a CheckLogin failure, and the
				// finally still closes the connection after that return.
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

			// Both helpers get the user ID after the login check, so every event handler that runs
			// later in this request uses it.
			pickConfig.UserID = LoginUserInfo.ID;
			UserConnection.UserID = LoginUserInfo.ID;

			// Binding happens only on the first load; on postback the grid comes back from view
			// state, and each handler rebinds after it acts.
			if(!IsPostBack)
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
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.DataGrid_ShowUsers.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid_ShowUsers_ItemCommand);
			this.DataGrid_ShowUsers.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid_ShowUsers_DeleteCommand);
			this.DataGrid_ShowUsers.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ShowUsers_ItemDataBound);
			this.PageNavigate1.PageSelectedCommand += new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
			this.btnRefresh.ServerClick += new System.EventHandler(this.btnRefresh_ServerClick);
			this.btnSearch.ServerClick += new System.EventHandler(this.btnSearch_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void ReDataBindUser()
		{
			Connection.Open();
			Alrolix.Website.News.PickConfigInfo[] myData = null;
			int RecordsCount=0;
			try
			{
				int AllPage;
				// AllPage is discarded; only RecordsCount is passed on, so PageNavigate1 works out
				// the page count itself.
				myData = pickConfig.SearchConfigPage(editSearchText.Text, PageNavigate1.PageIndex, PageNavigate1.PageSize, out RecordsCount, out AllPage);
			}
			finally
			{
				Connection.Close();
			}

			//记录集数量
			PageNavigate1.RecordsCount = RecordsCount;

			DataTable myDataTable = Alrolix.Website.News.PickConfigInfo.ConvertToDataTable(myData);
			// The sort reorders only the fetched page, e.g. a page of 10 rows is ordered by
			// FromURL among those 10 rows alone.
			myDataTable.DefaultView.Sort = "[FromURL] ASC";
			DataGrid_ShowUsers.DataSource = myDataTable.DefaultView;
			DataGrid_ShowUsers.DataBind();
		}

		//数据项绑定时发生
		private void DataGrid_ShowUsers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem
				||e.Item.ItemType == ListItemType.EditItem
				||e.Item.ItemType == ListItemType.Item)
			{
				// Cells 2 and 3 are HTML-encoded so their text shows literally and not as markup;
				// indexes 2, 3 and 9 must match the grid's column layout.
				e.Item.Cells[2].Text = Server.HtmlEncode(e.Item.Cells[2].Text);
				e.Item.Cells[3].Text = Server.HtmlEncode(e.Item.Cells[3].Text);

				LinkButton mybtn = (LinkButton)e.Item.Cells[9].Controls[0];
				// The client-side remove() result decides whether the postback happens; returning
				// false cancels the delete.
				mybtn.Attributes.Add("onclick", "return remove();");

				mybtn.Text = Server.HtmlEncode(mybtn.Text);

				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";

			}
		}

		//删除
		private void DataGrid_ShowUsers_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Cell 0 holds the record GUID as text; a value that is not a GUID throws here, before
			// the try.
			Guid ID = new Guid(e.Item.Cells[0].Text);

			try
			{
				pickConfig.Open();
				pickConfig.RemovePickConfig(ID);
			}
			catch
			{
				// The close is written in the catch and again after the try, so both the failure
				// path and the success path close before returning or rebinding.
				pickConfig.Close();
				MessageBox.Show("删除新闻来源失败。", "", "");
				return;
			}
			pickConfig.Close();

			ReDataBindUser();
			return;
		}

		//搜索召开
		private void btnSearch_ServerClick(object sender, System.EventArgs e)
		{
			// Resetting to the first page keeps a narrower search from leaving the index past its
			// last page.
			PageNavigate1.PageIndex = 0;
			this.ReDataBindUser();
		}

		//刷新
		private void btnRefresh_ServerClick(object sender, System.EventArgs e)
		{
			ReDataBindUser();
		}

		//操作
		private void DataGrid_ShowUsers_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Only the case-sensitive "run" command is handled here; deletes arrive through
			// DeleteCommand.
			if(e.CommandName =="run")
			{
				Guid ID = new Guid(e.Item.Cells[0].Text);
				Connection.Open();
				try
				{
					this.pickConfig.PickNews(ID);
				}
				finally
				{
					Connection.Close();
				}

				ReDataBindUser();
				// The alert script is written into the response, so it runs when the rebound page
				// loads.
				Response.Write("<script language=\"javascript\">alert('导入操作执行完成！');</script>");
			}
		}

		//PageNavigate1 选定时执行事件
		private void PageNavigate1_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
		{
			ReDataBindUser();
		}
	}
}
