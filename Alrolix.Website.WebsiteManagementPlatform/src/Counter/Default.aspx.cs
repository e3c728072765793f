/*
 * Lists the signed-in user's counter sites in a grid, filtered by the search box, and lets a row
 * be deleted. Page_Load builds the Counter, User and Log helpers on one shared connection, runs
 * the login check, and then gives each helper the user's ID. The grid is bound on first load,
 * after a search click and after a delete. Rows carry the site ID in cell 1, a hyperlink with the
 * keyword in cell 2, the address in cell 3 and a delete link in cell 5.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.Counter;
using Alrolix.Website.User;
using Alrolix.Website.Log;

namespace Alrolix.Website.Counter
{
	/// <summary>
	/// _Default 的摘要说明。
	/// </summary>
	public class _Default : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Alrolix.Website.Define.CreateConnection();
		/// <summary>
		/// Counter helper created in Page_Load. The search and the delete both go through it.
		/// </summary>
		public Alrolix.Website.Counter.Counter visit = null;
		/// <summary>
		/// Log helper that records deletions when the Counter_Delete setting allows it.
		/// </summary>
		protected Alrolix.Website.Log.Log LogConnection = null;

		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.TextBox editSearchText;
		protected System.Web.UI.WebControls.DataGrid DataGridSiteList;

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.DataGridSiteList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGridSiteList_DeleteCommand);
			this.DataGridSiteList.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridSiteList_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 各对象初始化。
			this.visit = new Alrolix.Website.Counter.Counter(this.Connection);
			// 连接用户数据库。
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);
			LogConnection = new Alrolix.Website.Log.Log(Connection);
			if(!this.User.Identity.IsAuthenticated)
			{
				Alrolix.Website.MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","../login.aspx",9,Alrolix.Website.MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			this.Connection.Open();
			try
			{
				// 判断是否已经登陆。
				try
				{
					this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
				}
				catch(Exception ex)
				{
					Alrolix.Website.MessageBox.Show(ex.Message,"","../login.aspx",0,Alrolix.Website.MessageBox.MessageBoxIcon.Error,"确定");
					return ;
				}
			}
			finally
			{
				this.Connection.Close();
			}
			// These IDs are assigned after a successful login and before the first DataRebind
			// call, which is the first use of visit.
			this.UserConnection.UserID = this.LoginUserInfo.ID;
			// 用户ID。
			this.visit.UserID = this.LoginUserInfo.ID;
			this.LogConnection.UserID = this.LoginUserInfo.ID;

			// Postbacks skip binding here. The search and delete handlers rebind after doing their
			// own work.
			if(!this.IsPostBack)
				DataRebind();
		}

		#region 删除站点。
		/// <summary>
		/// Reads the site ID from cell 1 and the keyword from the hyperlink in cell 2 of the
		/// clicked row. It removes the site and rebinds so the row disappears. If the ID text is
		/// not numeric, int.Parse throws, and the finally still closes visit.
		/// </summary>
		private void DataGridSiteList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			this.visit.Open();
			try
			{
				// The log entry is written before RemoveSite, so a failing removal still leaves
				// the attempt logged.
				if(this.LogConnection.GetSaveConfig("Counter_Delete"))
				{
					this.LogConnection.AddLog(this.LoginUserInfo.ID,this.LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Sample,"删除站内关键字：ID=" + e.Item.Cells[1].Text + "；关键字=" + ((HyperLink)e.Item.Cells[2].Controls[0]).Text.Trim());
				}
				this.visit.RemoveSite(int.Parse(e.Item.Cells[1].Text));
				this.DataRebind();
			}
			finally
			{
				this.visit.Close();
			}
		}
		#endregion
		#region 搜索点击响应。
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			this.DataRebind();
		}
		#endregion

		#region 绑定站点信息到 DataGrid。
		/// <summary>
		/// Fetches every match for the search box text in one call, from 0 up to int.MaxValue,
		/// sorted by the keyword field. It then converts the array to a DataTable and binds it.
		/// </summary>
		private void DataRebind()
		{
			CounterInfo[] sites = new CounterInfo[0];
			this.visit.Open();
			try
			{
				int recordCount = 0;
				int pageCount = 0;
				sites = this.visit.SearchSite(this.editSearchText.Text,0,int.MaxValue,CounterSortFieldType.Keyword,false,out recordCount,out pageCount);
			}
			finally
			{
				this.visit.Close();
			}
			// The table is built only after visit is closed, from the returned array alone.
			DataTable dt = CounterInfo.ConvertToDataTable(sites);
			this.DataGridSiteList.DataSource = dt;
			this.DataGridSiteList.DataBind();
		}
		#endregion

		#region 数据项绑定响应。
		private void DataGridSiteList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{

			// Header, footer and pager rows lack these cells, so only data and edit rows are
			// changed.
			if(
				e.Item.ItemType == ListItemType.AlternatingItem
				|| e.Item.ItemType == ListItemType.Item
				|| e.Item.ItemType == ListItemType.EditItem)
			{
				// The link text and the site address are HTML-encoded before rendering, so names
				// and addresses containing < or & display as text.
				HyperLink ctrlLink = ((HyperLink)e.Item.Cells[2].Controls[0]);
				ctrlLink.Text = this.Server.HtmlEncode(ctrlLink.Text);
				e.Item.Cells[3].Text = this.Server.HtmlEncode(e.Item.Cells[3].Text);
				LinkButton del = (LinkButton)e.Item.Cells[5].Controls[0];
				// The click posts back only if the page's remove() script returns true, so a false
				// result means DeleteCommand never fires.
				del.Attributes.Add("onclick","return remove();");

				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
			}

		}
		#endregion
	}
}
