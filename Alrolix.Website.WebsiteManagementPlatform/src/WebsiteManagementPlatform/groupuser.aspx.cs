/*
 * Manages which users belong to one group, named by the "id" query string. The first load
 * authenticates, checks the id, shows the encoded group name and binds the member grid. Every
 * later handler changes data or paging state and then calls ReDataBind: search, refresh, paging,
 * single delete, checked-row delete and add by user name. ReDataBind fetches one page of users
 * filtered by the search keyword and the group Guid, ordered by CreateTime, and passes the total
 * to PageNavigate1. Rows use fixed cells: cell 0 holds the user Guid, cell 1 the checkbox, cell 2
 * encoded text and cell 3 the delete link.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix.WebControls.PageNavigate;
using FreeTextBoxControls;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// 组用户管理（组与用户的关系管理）。
	/// </summary>
	public class groupuser : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Define.CreateConnection();
		protected System.Web.UI.WebControls.Literal liGroupName;
		protected System.Web.UI.WebControls.TextBox editUserName;
		protected System.Web.UI.WebControls.Button btnRefresh;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnDeleteSelected;
		protected System.Web.UI.HtmlControls.HtmlInputHidden SearchPanelShowState;
		protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;
		protected System.Web.UI.WebControls.DataGrid DataGrid_Records;
		protected System.Web.UI.WebControls.Button btnAddUser;
		protected System.Web.UI.WebControls.TextBox editSearchKeyword;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSearch;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//按钮事件提示
			btnAddUser.Attributes["onclick"]="return btnAddUserOnclick();";

			// No Log helper is created on this page, so membership changes here write no log
			// entries.
			UserConnection=new Alrolix.Website.User.User(Connection);
			//身份验证
			if(!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			//身份验证
			try
			{
				// Open sits inside the try, so a failed open is reported like a failed login
				// check.
				Connection.Open();
				LoginUserInfo=UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			UserConnection.UserID=LoginUserInfo.ID;

			if(!this.IsPostBack)
			{//首次显示
				Guid _groupID;
				if(Request.QueryString["id"]==null||Request.QueryString["id"]=="")
				{
					MessageBox.Show("缺少必要的参数“id”。","","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				try
				{
					_groupID=new Guid(Request.QueryString["id"]);
				}
				catch
				{
					MessageBox.Show("参数“id”的取值无效。标准格式：userid=XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX。","","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
					return;
				}

				Alrolix.Website.User.GroupInfo gi=null;
				try
				{
					UserConnection.Open();
					gi=UserConnection.GetGroup(_groupID);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
					return;
				}
				finally
				{
					UserConnection.Close();
				}
				if(gi==null)
				{
					MessageBox.Show("没有找到这个组。编号="+_groupID.ToString(),"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
					return ;
				}
				// Encoded because a Literal writes its text into the page unchanged.
				liGroupName.Text=this.Server.HtmlEncode(gi.GroupName);
				ReDataBind();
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
			this.btnRefresh.Click+=new EventHandler(btnRefresh_Click);
			this.btnAddUser.Click+=new EventHandler(btnAdd_Click);
			this.DataGrid_Records.DeleteCommand+=new DataGridCommandEventHandler(this.DataGrid_ShowUsers_DeleteCommand);
			this.DataGrid_Records.ItemDataBound+=new DataGridItemEventHandler(DataGrid_ShowUsers_ItemDataBound);
			this.PageNavigate1.PageSelectedCommand+=new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
			this.btnDeleteSelected.ServerClick+=new EventHandler(this.btnDeleteSelected_ServerClick);
			this.btnSearch.ServerClick+=new EventHandler(btnSearch_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 刷新显示组用户
		/// </summary>
		private void ReDataBind()
		{
			Alrolix.Website.User.UserInfo[] list=new Alrolix.Website.User.UserInfo[0];
			int pageCount,recordsCount;
			Connection.Open();
			try
			{
				// On every call, the group filter is re-read from the query string and the keyword
				// from editSearchKeyword. Text typed without pressing search therefore also
				// affects refresh and paging. The remaining filter arguments are fixed values.
				list=UserConnection.SearchUserPage(this.editSearchKeyword.Text,TrinomialType.None,System.DateTime.MinValue,System.DateTime.MaxValue,System.DateTime.MinValue,System.DateTime.MaxValue,TrinomialType.None,new Guid(Request.QueryString["id"]),PageNavigate1.PageIndex,PageNavigate1.PageSize,Alrolix.Website.User.UserSortFieldType.CreateTime,true,out recordsCount,out pageCount);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			// Passes the navigator the total record count from the same query.
			PageNavigate1.RecordsCount=recordsCount;

			DataTable dt=Alrolix.Website.User.UserInfo.ConvertToDataTable(list);
			
			this.DataGrid_Records.DataSource=dt;
			this.DataGrid_Records.DataBind();
		}

		/// <summary>
		/// 创建Datagrid的时候触发此事件
		/// </summary>
		private void DataGrid_ShowUsers_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.AlternatingItem||e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.EditItem)
			{
				// Cell 2 text is encoded before rendering.
				e.Item.Cells[2].Text=this.Server.HtmlEncode(e.Item.Cells[2].Text);
			}

			//添加删除事件
			if(e.Item.ItemType==ListItemType.AlternatingItem||e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.EditItem)
			{
				// The cast requires column 3 to be a button column whose first control is a
				// LinkButton. Reordering the columns breaks it.
				LinkButton lb=(LinkButton)(e.Item.Cells[3].Controls[0]);
				lb.Attributes.Add("onclick","return remove();");
				//给每行上色
				e.Item.Attributes["onmouseover"]="this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"]="this.style.backgroundColor=''";
			}
		}

		/// <summary>
		/// 删除记录
		/// </summary>
		private void DataGrid_ShowUsers_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Cell 0 supplies the user; the group comes from the query string, and both must parse
			// as Guids.
			Guid id=new Guid(e.Item.Cells[0].Text);
			Connection.Open();
			try
			{
				UserConnection.DeleteUserFromGroup(new Guid(Request.QueryString["id"]),id);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			ReDataBind();
		}

		/// <summary>
		/// 刷新
		/// </summary>
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			ReDataBind();
		}

		/// <summary>
		/// 单击页导航控件的页获得
		/// </summary>
		private void PageNavigate1_PageSelectedCommand(object source, CommandEventArgs e)
		{
			ReDataBind();
		}

		/// <summary>
		/// 删除所选内容
		/// </summary>
		private void btnDeleteSelected_ServerClick(object sender, System.EventArgs e)
		{
			//删除选中的行
			DataGridItemCollection dgic=this.DataGrid_Records.Items;
			Guid groupID=new Guid(Request.QueryString["id"]);
			Connection.Open();
			try
			{
				// Walks the rows from last to first. The grid itself is not changed inside the
				// loop, because rows are removed only in the database and the grid is rebound
				// afterwards.
				for(int i=dgic.Count-1;i>=0;i--)
				{
					DataGridItem dgi=dgic[i];
					// Assumes the checkbox is the second control in cell 1; changing the template
					// markup changes this index.
					HtmlInputCheckBox hicb=(HtmlInputCheckBox)(dgi.Cells[1].Controls[1]);
					if(hicb.Checked)
					{
						UserConnection.DeleteUserFromGroup(groupID,new Guid(dgi.Cells[0].Text));
					}
				}
			}
			catch(Exception ex)
			{
				// An exception stops the loop at the failing row and skips the rebind; no rollback
				// of earlier deletes happens in this method.
				MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			ReDataBind();
		}

		/// <summary>
		/// 添加用户
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			UserConnection.Open();
			try
			{
				//获取编辑用户的编号
				Alrolix.Website.User.UserInfo smi=UserConnection.GetUserInfo(editUserName.Text);
				if(smi==null)
				{
					// Writes an alert script straight into the response and keeps the typed name
					// so it can be corrected; the finally still closes the connection.
					this.Response.Write("<script language=javascript>alert('没有找到指定的用户');</script>");
					return;
				}
				// Only AddUserToGroup failures are caught here; an exception from GetUserInfo has
				// no catch and propagates out of the handler after the finally runs.
				try
				{
					UserConnection.AddUserToGroup(smi.ID,new Guid(Request.QueryString["id"]));
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
					return;
				}
			}
			finally
			{
				UserConnection.Close();
			}
			// The input is cleared only after the user was added.
			this.editUserName.Text="";
			ReDataBind();
		}

		/// <summary>
		/// 搜索
		/// </summary>
		private void btnSearch_ServerClick(object sender, System.EventArgs e)
		{
			// Returns to the first page, because a new keyword can produce fewer pages than the
			// current index.
			this.PageNavigate1.PageIndex=0;
			ReDataBind();
		}
	}
}
