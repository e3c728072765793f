/*
 * Shows a paged, sortable list of news items found by SearchNewsPage and lets the user restore or
 * permanently delete one item, the checked items, or every item through ClearRecycler. Page_Load
 * builds the News, NewsClass, User and Log helpers on one SqlConnection, checks the login, and
 * gives each helper the user's ID. On first load it also sets the date range and the confirm
 * prompts. ReDataBindUser reads the search text, date pickers, sort list and order list, fetches
 * one page and binds the grid. Every action handler opens the connection, acts, closes it in a
 * finally, and then calls ReDataBindUser. Deletions and clearing write a log entry only when
 * GetSaveConfig("News_Delete") is true.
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
	/// recyclermanage 的摘要说明。
	/// </summary>
	public class recyclermanage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;
		protected System.Web.UI.HtmlControls.HtmlForm newsform;
		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected Alrolix.Website.News.News news = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		protected System.Web.UI.HtmlControls.HtmlInputButton btnRefresh;
		protected System.Web.UI.WebControls.TextBox editSearchText;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSearch;
		protected System.Web.UI.WebControls.Button btnRestoreSelected;
		protected System.Web.UI.WebControls.Button btnDeleteSelected;
		protected System.Web.UI.WebControls.Button btnClearRecycler;
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker editBeginTime;
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker editEndTime;
		protected System.Web.UI.HtmlControls.HtmlInputHidden SearchPanelShowState;
		protected System.Web.UI.WebControls.DropDownList ddlNewsSortFieldType;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;
		protected Alrolix.Website.Log.Log LogConnection = null;

		private void Page_Load(object sender, System.EventArgs e)
		{
			news = new Alrolix.Website.News.News(Connection);
			newsClass = new Alrolix.Website.News.NewsClass(Connection);
			UserConnection = new Alrolix.Website.User.User(Connection);
			LogConnection = new Alrolix.Website.Log.Log(Connection);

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

			UserConnection.UserID = LoginUserInfo.ID;
			news.UserID = LoginUserInfo.ID;
			newsClass.UserID = LoginUserInfo.ID;
			LogConnection.UserID = LoginUserInfo.ID;

			if(!IsPostBack)
			{
				// On first load the range runs from DateTime.MinValue to the load time; the end is
				// not moved forward on later postbacks.
				this.editBeginTime.DateTime = DateTime.MinValue;
				this.editEndTime.DateTime = DateTime.Now;

				// Each button returns the confirm result, so the server-side Click handler runs
				// only when the user agrees.
				this.btnRestoreSelected.Attributes.Add("onclick", "javascript:return window.confirm('确定要还原选中的这些新闻吗？');");
				this.btnDeleteSelected.Attributes.Add("onclick", "javascript:return window.confirm('确定要删除选中的这些新闻吗？\\n本次删除操作将无法恢复!');");
				this.btnClearRecycler.Attributes.Add("onclick", "javascript:return window.confirm('确定要清空回收站中的全部新闻吗？\\n本次删除操作将无法恢复!');");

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
			this.btnRestoreSelected.Click += new System.EventHandler(this.btnRestoreSelected_Click);
			this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
			this.btnClearRecycler.Click += new System.EventHandler(this.btnClearRecycler_Click);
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
			DateTime BeginTime = editBeginTime.DateTime;
			DateTime EndTime = editEndTime.DateTime;

			Alrolix.Website.News.NewsInfo[] myData = null;
			int RecordsCount=0;
			news.Open();
			Alrolix.Website.News.NewsSortFieldType NewsSortFieldType;
			bool Order;
			try
			{
				// The sort field is parsed case-insensitively from the list value, which must name
				// a NewsSortFieldType member or Enum.Parse throws; the finally still closes.
				NewsSortFieldType = (Alrolix.Website.News.NewsSortFieldType)Enum.Parse(typeof(Alrolix.Website.News.NewsSortFieldType),this.ddlNewsSortFieldType.SelectedValue,true);
				Order = bool.Parse(this.ddlOrder.SelectedValue);

				int AllPage;
				// Only the search text, the picker range, paging, sort field and order vary; the
				// second date range and both integer ranges get the widest values their types
				// allow.
				myData = news.SearchNewsPage(Alrolix.Website.News.NewsClass.RootID, editSearchText.Text, BeginTime, EndTime, System.DateTime.MinValue, System.DateTime.MaxValue, TrinomialType.Undefined, TrinomialType.True, TrinomialType.Undefined, TrinomialType.Undefined, int.MinValue, int.MaxValue, int.MinValue, int.MaxValue, PageNavigate1.PageIndex, PageNavigate1.PageSize, true, NewsSortFieldType, Order, out RecordsCount, out AllPage);
			}
			finally
			{
				news.Close();
			}

			//记录集数量
			this.PageNavigate1.RecordsCount = RecordsCount;

			// No view sort is applied here; row order is whatever the query returns for the chosen
			// sort field and order.
			DataTable myDataTable = Alrolix.Website.News.NewsInfo.ConvertToDataTable(myData);
			DataGrid_ShowUsers.DataSource = myDataTable;
			DataGrid_ShowUsers.DataBind();
		}

		//数据项绑定时发生
		private void DataGrid_ShowUsers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem
				||e.Item.ItemType == ListItemType.EditItem
				||e.Item.ItemType == ListItemType.Item)
			{
				e.Item.Cells[2].Text = Server.HtmlEncode(e.Item.Cells[2].Text);
				e.Item.Cells[3].Text = Server.HtmlEncode(e.Item.Cells[3].Text);
				// Cells 2, 3 and 6 are HTML-encoded so their text shows literally; these indexes
				// must match the grid's column layout.
				e.Item.Cells[6].Text = Server.HtmlEncode(e.Item.Cells[6].Text);

				// Cells 7 and 8 hold the restore and delete link buttons; the client-side
				// restore() and remove() results decide whether each postback happens.
				LinkButton mybtn = (LinkButton)e.Item.Cells[7].Controls[0];
				mybtn.Attributes.Add("onclick", "return restore();");

				LinkButton mybtn1 = (LinkButton)e.Item.Cells[8].Controls[0];
				mybtn1.Attributes.Add("onclick", "return remove();");

				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
			}
		}

		//删除新闻
		private void DataGrid_ShowUsers_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			Guid ID = new Guid(e.Item.Cells[0].Text);

			Connection.Open();
			try
			{
				// The log entry is written before DeleteNews, so it exists even if the deletion
				// then throws. Its title comes from cell 2 with RemoveHtmlLable applied.
				if(LogConnection.GetSaveConfig("News_Delete"))
					LogConnection.AddLog(LoginUserInfo.ID, LoginUserInfo.UserName, Alrolix.Website.Log.LogType.ContentManage, "删除新闻从回收站：ID=" + ID.ToString() + "；主标题=" + Alrolix.Web.RemoveHtmlLable(e.Item.Cells[2].Text));
				news.DeleteNews(ID);
			}
			catch(Exception ex)
			{
				// Any failure is shown with "refresh" as the third argument, and the grid is not
				// rebound.
				MessageBox.Show(ex.Message, "", "refresh");
				return;
			}
			finally
			{
				Connection.Close();
			}

			ReDataBindUser();
			return;
		}

		//搜索召开
		private void btnSearch_ServerClick(object sender, System.EventArgs e)
		{
			this.PageNavigate1.PageIndex = 0;
			this.ReDataBindUser();
		}

		//刷新
		private void btnRefresh_ServerClick(object sender, System.EventArgs e)
		{
			ReDataBindUser();
		}

		//批量删除
		private void btnDeleteSelected_Click(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.DataGridItemCollection myColl = DataGrid_ShowUsers.Items;

			Connection.Open();
			try
			{
				string LogSubject="";
				// Rows are read from last to first. Each checked row is deleted by the GUID in
				// cell 0 and added to one combined log text; two checked rows give
				// "ID=a；titleA；ID=b；titleB；".
				for(int i = myColl.Count - 1 ; i >= 0 ; i--)
				{
					DataGridItem myItem = myColl[i];
					// The cast needs the checkbox to be the second control in cell 1.
					HtmlInputCheckBox myCheckBox = (HtmlInputCheckBox)myItem.Cells[1].Controls[1];
					if(myCheckBox.Checked == true)
					{
						news.DeleteNews(new Guid(myItem.Cells[0].Text));
						LogSubject += "ID=" + myItem.Cells[0].Text + "；" + Alrolix.Web.RemoveHtmlLable(myItem.Cells[2].Text) + "；";
					}
				}
				// One log entry covers the whole batch, after the loop. If a deletion throws
				// midway, the rows already deleted stay deleted and no log entry is written.
				if(LogConnection.GetSaveConfig("News_Delete"))
					LogConnection.AddLog(LoginUserInfo.ID, LoginUserInfo.UserName, Alrolix.Website.Log.LogType.ContentManage, "删除新闻从回收站：" + LogSubject);
			}
			catch(Exception ex)
			{
				MessageBox.Show("删除新闻失败。部分已经选中的新闻未被删除。\r\n原因是：" + ex.Message, "", "refresh");
				return;
			}
			finally
			{
				Connection.Close();
			}

			ReDataBindUser();
			return;
		}

		//命令事件
		private void DataGrid_ShowUsers_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The command name is lower-cased first, so "Restore" also matches; deletes go through
			// DeleteCommand.
			if(e.CommandName.ToLower() == "restore")
			{
				Connection.Open();
				try
				{
					this.news.RestoreNewsFromRecycler(new Guid(e.Item.Cells[0].Text));
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message, "", "refresh");
					return;
				}
				finally
				{
					Connection.Close();
				}

				ReDataBindUser();
			}
		}

		//批量还原
		private void btnRestoreSelected_Click(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.DataGridItemCollection myColl = DataGrid_ShowUsers.Items;

			Connection.Open();
			try
			{
				// Checked rows are restored one by one; a failure stops the loop, and rows already
				// restored stay restored. No log entry is written for restores.
				for(int i = myColl.Count - 1 ; i >= 0 ; i--)
				{
					DataGridItem myItem = myColl[i];
					HtmlInputCheckBox myCheckBox = (HtmlInputCheckBox)myItem.Cells[1].Controls[1];
					if(myCheckBox.Checked == true)
					{
						news.RestoreNewsFromRecycler(new Guid(myItem.Cells[0].Text));
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("还原操作失败。部分已经选中的新闻未被还原。\r\n原因是：" + ex.Message, "", "refresh");
				return;
			}
			finally
			{
				Connection.Close();
			}

			ReDataBindUser();
		}

		//清空回收站
		private void btnClearRecycler_Click(object sender, System.EventArgs e)
		{
			Connection.Open();
			try
			{
				// The log entry is written before ClearRecycler runs, so it is recorded even if
				// clearing fails.
				if(LogConnection.GetSaveConfig("News_Delete"))
					LogConnection.AddLog(LoginUserInfo.ID, LoginUserInfo.UserName, Alrolix.Website.Log.LogType.ContentManage, "清空回收站");
				news.ClearRecycler();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "", "refresh");
				return;
			}
			finally
			{
				Connection.Close();
			}

			ReDataBindUser();
		}

		//PageNavigate1 选定时执行事件
		private void PageNavigate1_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
		{
			// Rebinding picks up the page index the navigator has just set.
			ReDataBindUser();
		}
	}
}
