/*
 * Lists user accounts in a paged, filterable grid and deletes them one at a time or in bulk. Each
 * request starts in Page_Load, which builds the User and Log helpers over one shared
 * SqlConnection, resolves the signed-in account with CheckLogin and sets its ID on both helpers.
 * The handlers below all depend on LoginUserInfo and on those IDs. Searches, refreshes, page
 * changes and deletions all end in ReDataBindUser, which reads the filter controls, queries one
 * page and rebinds the grid. ItemDataBound formats each bound row and wires its delete link, and
 * the delete handlers read account IDs back from the grid's first column.
 */
using System;
using System.Data;
using System.Drawing.Imaging;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Alrolix.WebControls.PageNavigate;
using Alrolix.Website.User;
using Alrolix.Website.Log;
using Alrolix.WebControls;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// usermanage 的摘要说明。
	/// </summary>
	public class usermanage : System.Web.UI.Page
	{
		// 数据列表
		protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;
		// 刷新页
		protected System.Web.UI.WebControls.Button btnRefresh;
		// 数据翻页
		protected PageNavigate PageNavigate1;
		// 删除
		protected System.Web.UI.HtmlControls.HtmlInputButton btnDeleteSelected;
		// 重点搜索按钮
		protected HtmlInputButton btnSearch;
		// 关键词
		protected TextBox editSearchKeyword;
		// 账户是否停用
		protected DropDownList ddlIsDisable;
		// 登陆时间起始时间
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker dtpBeginLastLoginTime;
		// 登陆时间结束时间
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker dtpEndLastLoginTime;
		//注册时间起始时间
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker dtpBeginRegisterTime;
		// 注册时间结束时间
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker dtpEndRegisterTime;
		// 某户是否在线
		protected DropDownList ddlIsOnline;
		// 搜索面板的隐藏状态
		protected HtmlInputHidden SearchPanelShowState;
		// 排序的属性
		protected DropDownList ddlSortFieldType;
		// 排序的方法
		protected DropDownList ddlOrder;

		/// <summary>
		/// 账户操作管理的数据连接类
		/// </summary>
		protected Alrolix.Website.User.User UserConnection = null;
		/// <summary>
		/// 登陆的用户
		/// </summary>
		protected UserInfo LoginUserInfo = null;
		/// <summary>
		/// 数据库连接对象
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();
		/// <summary>
		/// 日志的连接对象
		/// </summary>
		protected Alrolix.Website.Log.Log LogConnection = null;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 实例操作对象
			UserConnection = new Alrolix.Website.User.User(Connection);
			LogConnection = new Alrolix.Website.Log.Log(Connection);
			// 判断是否已经登陆
			if(!User.Identity.IsAuthenticated)
			{
				// Without an authenticated identity, the page shows an error that names login.aspx
				// and does nothing else during this load.
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "login.aspx", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}
			// 打开数据连接
			Connection.Open();
			try
			{
				// The forms identity name is parsed as a GUID. A name that is not a GUID throws
				// inside the try and reaches the same message as a CheckLogin failure, and the
				// finally closes the connection on every path, including the early return.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
			}
			catch(Exception exp)
			{
				MessageBox.Show(exp.Message, "", "login.aspx", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			// From here on both helpers carry the login's ID, and the search, delete and log calls
			// below all go through them.
			UserConnection.UserID = LoginUserInfo.ID;
			LogConnection.UserID = LoginUserInfo.ID;
			// Only the first request binds here. Postbacks rebind from their own event handlers,
			// so the grid keeps its current page and filters until an event asks for fresh data.
			if(!IsPostBack)
			{
				// 初始化
				ReDataBindUser();
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Page_Load and the control handlers
			// are attached before the page's load and postback events fire.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			// 刷新视图
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 删除账户
			this.DataGrid_ShowUsers.DeleteCommand += new DataGridCommandEventHandler(DataGrid_ShowUsers_DeleteCommand);
			// 列表数据邦定
			this.DataGrid_ShowUsers.ItemDataBound += new DataGridItemEventHandler(DataGrid_ShowUsers_ItemDataBound);
			// 翻页
			this.PageNavigate1.PageSelectedCommand += new PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
			// 删除账户
			this.btnDeleteSelected.ServerClick += new EventHandler(btnDeleteSelected_ServerClick);
			// 搜索按钮
			this.btnSearch.ServerClick += new EventHandler(btnSearch_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 重新绑定用户信息列表
		/// </summary>
		private void ReDataBindUser()
		{
			// Reads every filter control, fetches one page of users through SearchUserPage and
			// binds it to the grid. The connection stays open only for the query and is closed in
			// the finally.
			UserInfo[] users = null;
			int	rowsCount = 0;
			int	pagesCount = 0;
			// 账户停用条件的标志
			TrinomialType isDisable;
			// 账户在线条件的标志
			TrinomialType isOnline;
			// 注册时间的起始时间
			DateTime beginRegisterTime;
			// 注册时间的结束时间
			DateTime endRegisterTime;
			// 最后登陆时间的起始时间
			DateTime beginLastLoginTime;
			// 最后登陆时间的结束时间
			DateTime endLastLoginTime;
			// 排序字段类型
			UserSortFieldType sortFieldType;
			// 排序的方法
			bool order;

			// 打开数据连接
			Connection.Open();
			try
			{
				// 账户是否停用
				isDisable = TrinomialType.True_False;
				// The preset True_False stays in place for any value other than the three listed,
				// and it also keeps the variable definitely assigned when the default branch is
				// taken.
				switch(ddlIsDisable.SelectedValue)
				{
					case "YesOrNo":
						isDisable = TrinomialType.True_False;
						break;
					case "Yes":
						isDisable = TrinomialType.True;
						break;
					case "No":
						isDisable = TrinomialType.False;
						break;
					default:
						break;
				}
				// 账户是否在线
				isOnline = TrinomialType.True_False;
				// The online filter uses the same mapping: YesOrNo, Yes and No become True_False,
				// True and False.
				switch(ddlIsOnline.SelectedValue)
				{
					case "YesOrNo":
						isOnline = TrinomialType.True_False;
						break;
					case "Yes":
						isOnline = TrinomialType.True;
						break;
					case "No":
						isOnline = TrinomialType.False;
						break;
					default:
						break;
				}
				// 获取注册时间的起始时间和结束时间
				beginRegisterTime = new DateTime(dtpBeginRegisterTime.DateTime.Year, dtpBeginRegisterTime.DateTime.Month, dtpBeginRegisterTime.DateTime.Day, 0, 0, 0);
				// Begin bounds are cut to 00:00:00 and end bounds raised to 23:59:59 of the picked
				// day. A picker showing 15:30 therefore covers that whole day, and picking the
				// same day for both bounds selects just that day.
				endRegisterTime = new DateTime(dtpEndRegisterTime.DateTime.Year, dtpEndRegisterTime.DateTime.Month, dtpEndRegisterTime.DateTime.Day, 23, 59, 59);
				// 获取登陆的起始时间和结束时间
				beginLastLoginTime = new DateTime(dtpBeginLastLoginTime.DateTime.Year, dtpBeginLastLoginTime.DateTime.Month, dtpBeginLastLoginTime.DateTime.Day, 0, 0, 0);
				// Last-login bounds are widened to whole days in the same way.
				endLastLoginTime = new DateTime(dtpEndLastLoginTime.DateTime.Year, dtpEndLastLoginTime.DateTime.Month, dtpEndLastLoginTime.DateTime.Day, 23, 59, 59);
				// 排序字段类型
				sortFieldType = (UserSortFieldType)Enum.Parse(typeof(UserSortFieldType), ddlSortFieldType.SelectedValue, true);
				// 排序的类型
				order = bool.Parse(ddlOrder.SelectedValue);
				// 获取列表
				users = UserConnection.SearchUserPage(this.editSearchKeyword.Text, isDisable, beginRegisterTime, endRegisterTime, beginLastLoginTime, endLastLoginTime, isOnline, Guid.Empty, this.PageNavigate1.PageIndex, this.PageNavigate1.PageSize, sortFieldType, order, out rowsCount, out pagesCount);
			}
			catch(Exception exp)
			{
				// Three cases end here: a sort field name that matches no UserSortFieldType member
				// (even ignoring case), an order value other than True or False, or a failed
				// query. The return skips updating both the navigator and the grid.
				MessageBox.Show(exp.Message, "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			// 翻页
			this.PageNavigate1.RecordsCount = rowsCount;
			// 邦定列表
			DataTable dataTable = UserInfo.ConvertToDataTable(users);
			// RecordsCount is set from the total row count so the navigator can work out its
			// pages. The grid is then bound to a DataTable built from the UserInfo array.
			DataGrid_ShowUsers.DataSource = dataTable;
			DataGrid_ShowUsers.DataBind();
		}

		/// <summary>
		/// 用户列表邦定
		/// </summary>
		private void DataGrid_ShowUsers_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header, footer and pager rows are skipped. Only data rows have the column layout
			// used below: cell 0 holds the account ID, 1 the selection checkbox, 2 the user name,
			// 3 the disabled flag and 9 the delete link.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
			{
				// 为了防止在用户名中输入html代码
				e.Item.Cells[2].Text = Server.HtmlEncode(e.Item.Cells[2].Text);

				// 账户是否停用
				if(bool.Parse(e.Item.Cells[3].Text))
				{
					// Cell 3 holds the bound boolean as text, which bool.Parse turns back into a
					// value. A disabled account shows a red mark and an active one shows an empty
					// cell.
					e.Item.Cells[3].Text = "<font color=\"#ff0000\">ｘ</font>";
				}
				else
				{
					e.Item.Cells[3].Text = "";
				}

				// 删除按钮的引用
				LinkButton linkButton = (LinkButton)e.Item.Cells[9].Controls[0];
				// On the login's own row, the checkbox cell is emptied and the delete link is
				// disabled. Every other row gets an onclick that returns the result of the script
				// function remove(), so a false result cancels the delete postback.
				if(LoginUserInfo.ID == new Guid(e.Item.Cells[0].Text))
				{
					// 不能删除自己的账户
					e.Item.Cells[1].Text = "";
					linkButton.Enabled = false;
				}
				else
				{	
					//为每行的删除按妞绑定删除事件,点击时带出提示
					linkButton.Attributes.Add("onclick","return remove();");
				}
				
				// 为每行绑定鼠标经过时的一些样式设置
				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'"; 
				// Each data row highlights on mouseover and drops the inline colour again on
				// mouseout.
				e.Item.Attributes["onmouseout"]  = "this.style.backgroundColor=''";
			}
		}

		/// <summary>
		/// 从列表中删除用户
		/// </summary>
		private void DataGrid_ShowUsers_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			// The account ID comes from the row's first cell, so that column must keep holding
			// plain GUID text. A non-GUID value throws here, before the connection is opened.
			Guid userId = new Guid(e.Item.Cells[0].Text);

			//打开连接
			Connection.Open();

			try
			{
				// 写日志
				if(LogConnection.GetSaveConfig("User_Delete"))
				{
					// An entry is written only when GetSaveConfig reports the User_Delete setting
					// as on. The user name is taken from cell 2 as the grid rendered it, after
					// ItemDataBound encoded it.
					LogConnection.AddLog(LoginUserInfo.ID, LoginUserInfo.UserName, LogType.Operate, "删除账户：ID=" + userId + "；账号=" + e.Item.Cells[2].Text);
				}
				UserConnection.RemoveUser(userId);
				
			}
			catch(Exception exp)
			{
				// A failure returns without rebinding, and the finally still closes the
				// connection.
				MessageBox.Show(exp.Message, "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			// 重新邦定列表
			ReDataBindUser();
		}

		/// <summary>
		/// 刷新视图
		/// </summary>
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			// Rebinds using the current filters and the navigator's PageIndex.
			ReDataBindUser();
		}

		/// <summary>
		/// 翻页
		/// </summary>
		private void PageNavigate1_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
		{
			ReDataBindUser();
		}

		/// <summary>
		/// 删除选中的账户
		/// </summary>
		private void btnDeleteSelected_ServerClick(object sender, System.EventArgs e)
		{
			// The grid's Items are only the rows of the page currently shown, so bulk delete can
			// reach accounts on that page only.
			DataGridItemCollection items = DataGrid_ShowUsers.Items;
			
			// 打开数据库连接
			Connection.Open();

			try
			{
				string removeUserDesc = "";
				// Rows are visited from last to first. Each removal is a separate RemoveUser call,
				// so the order decides only the order in which IDs appear in the log text.
				for(int i = items.Count - 1 ; i >= 0 ; i--)
				{
					DataGridItem item = items[i];
					// The checkbox is taken as the second control of cell 1.
					HtmlInputCheckBox cb = (HtmlInputCheckBox)item.Cells[1].Controls[1];
					// 删除复选框中已经选中的项
					if(cb.Checked)
					{
						// 删除多个账户
						UserConnection.RemoveUser(new Guid(item.Cells[0].Text));
						// 记录删除用户信息
						removeUserDesc += "ID=" + item.Cells[0].Text + "；账号=" + Alrolix.Web.RemoveHtmlLable(item.Cells[2].Text).Replace("&nbsp;", "") + "；";
					}
				}
				// 保存日志
				if(LogConnection.GetSaveConfig("User_Delete"))
				{
					// All removals share one log entry, written after the loop, with one
					// ID=…；账号=…； pair per ticked row. HTML tags and &nbsp; are stripped from each
					// encoded user name before it is added.
					LogConnection.AddLog(LoginUserInfo.ID, LoginUserInfo.UserName, LogType.Operate, "删除账号：" + removeUserDesc);
				}
			}
			catch(Exception exp)
			{
				MessageBox.Show(exp.Message, "", "", 0, MessageBox.MessageBoxIcon.错误, "确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			// 重新邦定列表
			ReDataBindUser();
		}

		/// <summary>
		/// 重点搜索
		/// </summary>
		private void btnSearch_ServerClick(object sender, System.EventArgs e)
		{
			// A new search resets to the first page, because the old page index may lie past the
			// end of the new result set. Refresh and page navigation keep the current index.
			PageNavigate1.PageIndex = 0;
			ReDataBindUser();
		}
	}
}
