/*
 * Shows a paged list of user groups with a delete link on each row. Page_Load authenticates like
 * the other management pages and binds the grid only on the first request. After that, the delete,
 * refresh and page-selection handlers each call ReDataBindNews. That method fetches one page of
 * groups ordered by CreateTime, using PageNavigate1's PageIndex and PageSize, and passes the total
 * back to the navigator. It HTML-encodes each Declaration before binding. The row handlers depend
 * on fixed column positions: cell 0 holds the group Guid, cell 1 text that gets encoded, and cell
 * 6 the delete link.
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

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// groupmanage 的摘要说明。
	/// </summary>
	public class groupmanage : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Define.CreateConnection();
		protected Alrolix.Website.Log.Log LogConnection = null;
		protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;
		protected System.Web.UI.HtmlControls.HtmlForm newsform;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnRefresh;
		protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection=new Alrolix.Website.User.User(Connection);
			LogConnection=new Alrolix.Website.Log.Log(Connection);

			//身份验证
			if(!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			//身份验证
			Connection.Open();
			try
			{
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
			LogConnection.UserID=LoginUserInfo.ID;

			// On postback the grid rebuilds its rows from view state, which is why the delete
			// handler can still read cell text; handlers that change data rebind on their own.
			if(!this.IsPostBack)
			{//首次显示
				ReDataBindNews();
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
			this.DataGrid_ShowUsers.DeleteCommand+=new DataGridCommandEventHandler(this.DataGrid_ShowUsers_DeleteCommand);
			this.DataGrid_ShowUsers.ItemDataBound+=new DataGridItemEventHandler(DataGrid_ShowUsers_ItemDataBound);
			this.PageNavigate1.PageSelectedCommand+=new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
			this.btnRefresh.ServerClick+=new EventHandler(btnRefresh_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 刷新用户组列表
		/// </summary>
		private void ReDataBindNews()
		{
			Alrolix.Website.User.GroupInfo[] list=null;
			int pageCount,recordsCount;
			Connection.Open();
			try
			{
				// The page fetched is whatever PageIndex and PageSize the navigator holds at this
				// moment.
				list=UserConnection.SearchGroupPage(TrinomialType.None,Guid.Empty,PageNavigate1.PageIndex,PageNavigate1.PageSize,Alrolix.Website.User.GroupSortFieldType.CreateTime,true,out recordsCount,out pageCount);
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

			DataTable dt=Alrolix.Website.User.GroupInfo.ConvertToDataTable(list);
			foreach(DataRow dr in dt.Rows)
			{
				// Declaration is encoded in the table before binding, so any markup it contains
				// renders as text.
				dr["Declaration"]=this.Server.HtmlEncode(dr["Declaration"].ToString());
			}
						
			this.DataGrid_ShowUsers.DataSource=dt;
			this.DataGrid_ShowUsers.DataBind();
		}

		/// <summary>
		/// 创建Datagrid的时候触发此事件
		/// </summary>
		private void DataGrid_ShowUsers_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Only data rows are handled; header, footer and pager items lack the cells and link
			// that are indexed below.
			if(e.Item.ItemType==ListItemType.AlternatingItem||e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.EditItem)
			{
				e.Item.Cells[1].Text=this.Server.HtmlEncode(e.Item.Cells[1].Text);
			}

			//添加删除事件
			if(e.Item.ItemType==ListItemType.AlternatingItem||e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.EditItem)
			{
				// The cast requires column 6 to be a button column whose first control is a
				// LinkButton; reordering the grid columns breaks it. The onclick returns the
				// result of the client-side remove() function, so a false result stops the
				// postback.
				LinkButton lb=(LinkButton)(e.Item.Cells[6].Controls[0]);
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
			// Cell 0 must hold the group Guid as text; anything else throws FormatException before
			// the connection opens.
			Guid id=new Guid(e.Item.Cells[0].Text);
			Connection.Open();
			try
			{
				// The log entry is added before DeleteGroup runs and records the name as cell 1
				// holds it after encoding.
				if(LogConnection.GetSaveConfig("UserGroup_Delete"))
				{
					LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Normal,"删除用户组：ID="+id.ToString()+"；组名称="+e.Item.Cells[1].Text);
				}
				UserConnection.DeleteGroup(id);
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
			// Rebinds so the deleted row disappears; the return in the catch skips this after an
			// error.
			ReDataBindNews();
		}

		/// <summary>
		/// 刷新
		/// </summary>
		private void btnRefresh_ServerClick(object sender, System.EventArgs e)
		{
			ReDataBindNews();
		}

		/// <summary>
		/// 单击页导航控件的页获得
		/// </summary>
		private void PageNavigate1_PageSelectedCommand(object source, CommandEventArgs e)
		{
			// ReDataBindNews reads PageNavigate1.PageIndex, so the rebind uses whatever page the
			// navigator holds when this event fires.
			ReDataBindNews();
		}
	}
}
