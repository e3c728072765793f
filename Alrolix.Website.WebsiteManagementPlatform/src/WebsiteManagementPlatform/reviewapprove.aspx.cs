/*
 * Lists news reviews in a paged, sortable grid where an authenticated user can approve or delete
 * them one at a time or in batches. Page_Load creates News, NewsClass, NewsReview and User objects
 * over one SqlConnection, loads the login user, and copies that user's ID into each object before
 * any handler runs. ReDataBindUser is the single path that queries a page of reviews and rebinds
 * the grid. Every search, refresh, paging, delete and approve action ends by calling it. Row
 * actions identify the review by the GUID text in the first cell and read the selection from the
 * checkbox in the second.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix.Website;
using Alrolix.Website.News;
using Alrolix.Website.User;
using ListItemType = System.Web.UI.WebControls.ListItemType;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// reviewapprove 的摘要说明。
	/// </summary>
	public class reviewapprove : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;
		protected System.Web.UI.HtmlControls.HtmlForm newsform;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnRefresh;
		protected System.Web.UI.WebControls.Button btnDeleteSelected;
		protected System.Web.UI.WebControls.TextBox editSearchText;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSearch;
		protected System.Web.UI.WebControls.Button btnApprove;
		protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden SearchPanelShowState;
		protected System.Web.UI.WebControls.DropDownList ddlSortFieldType;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected System.Data.DataTable newsMessageDataTable = null;
		protected NewsClass newsClass = null;
		protected Alrolix.Website.News.News news = null;
		protected Alrolix.Website.News.NewsReview newsReview = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Alrolix.Website.Define.CreateConnection();//创建到数据库的连接




		private void Page_Load(object sender, System.EventArgs e)
		{
			news = new Alrolix.Website.News.News(Connection);
			newsClass = new Alrolix.Website.News.NewsClass(Connection);
			newsReview = new Alrolix.Website.News.NewsReview(Connection);
			UserConnection = new Alrolix.Website.User.User(Connection);

			//如果没有登陆，则转向登陆页面
			if(!User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			// The connection is opened only after the authentication check; the finally closes it
			// both on the normal path and on the early return from the catch.
			Connection.Open();
			try
			{
				try
				{
					//获取登陆用户的基本资料
					LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));//获取登陆用户的基本资料
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message,"","login.aspx",MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
			}
			finally
			{
				Connection.Close();
			}
			//将数据体中的用户set为当前登录用户以使后面的操作符合指定的操作员的操作权限
			UserConnection.UserID = LoginUserInfo.ID;
			// From here on, every data object used by the handlers carries the login user's ID.
			news.UserID = LoginUserInfo.ID;
			newsClass.UserID = LoginUserInfo.ID;
			newsReview.UserID = LoginUserInfo.ID;

			// Confirm prompts and the first binding are set up once; on postbacks the handlers
			// rebind the grid as needed.
			if(!IsPostBack)
			{
				//审核按钮单击
				btnApprove.Attributes.Add("onclick","javascript:return window.confirm('确定要使选中的这些评论通过审核？');");
				//删除选中纪录按钮单击
				btnDeleteSelected.Attributes.Add("onclick","javascript:return window.confirm('确定要删除选中的这些评论？');");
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
			this.btnApprove.Click += new System.EventHandler(this.btnApprove_Click);
			this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
			this.DataGrid_ShowUsers.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid_ShowUsers_ItemCommand);
			this.DataGrid_ShowUsers.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid_ShowUsers_DeleteCommand);
			this.DataGrid_ShowUsers.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ShowUsers_ItemDataBound);
			this.PageNavigate1.PageSelectedCommand += new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
			this.btnRefresh.ServerClick += new System.EventHandler(this.btnRefresh_ServerClick);
			this.btnSearch.ServerClick += new System.EventHandler(this.btnSearch_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 重新绑定用户列表需要的滑动
		private void ReDataBindUser()
		{
			NewsReviewInfo[] _NewsMessageInfo = null;
			int RecordsCount=0, PagesCount=0;

			Connection.Open();
			try
			{
				try
				{
					//排序
					NewsReviewSortFieldType _SortFieldType = (NewsReviewSortFieldType)Enum.Parse(typeof(NewsReviewSortFieldType),ddlSortFieldType.SelectedValue,true);
					// The sort field is parsed from the dropdown value ignoring case, and the
					// order value must read True or False in any case. A bad value throws here and
					// is reported by the catch.
					bool _isASC = bool.Parse(ddlOrder.SelectedValue);
					// The full date span from DateTime.MinValue to MaxValue and TrinomialType.All
					// are passed, so no date filter applies here. The page index and size come
					// from PageNavigate1.
					_NewsMessageInfo = newsReview.SearchNewsReviewPage(NewsClass.RootID
						,editSearchText.Text
						,DateTime.MinValue,DateTime.MaxValue
						,TrinomialType.All
						,PageNavigate1.PageIndex,PageNavigate1.PageSize
						,true
						,_SortFieldType,_isASC
						,out RecordsCount,out PagesCount);
				}
				catch (Exception ex)
				{
					// On failure the method returns before PageNavigate1 and the grid are updated.
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
			}
			finally
			{
				Connection.Close();
			}
			// PageNavigate1 receives the total record count reported by the search.
			PageNavigate1.RecordsCount = RecordsCount;
			DataTable _NewsMessageDataTable = NewsReviewInfo.ConvertToDataTable(_NewsMessageInfo);
			DataGrid_ShowUsers.DataSource = _NewsMessageDataTable;
			DataGrid_ShowUsers	.DataBind();
		}
		#endregion

		//在datagrid中某行发生绑定时
		private void DataGrid_ShowUsers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Only data rows are touched; header, footer and pager rows lack the link buttons in
			// cells 7 and 9, and the casts below would fail on them.
			if(e.Item.ItemType==ListItemType.Item
				|| e.Item.ItemType==ListItemType.AlternatingItem
				|| e.Item.ItemType==ListItemType.SelectedItem)
			{
				//发布时间 e.Item.Cells[2]
				//标题
				e.Item.Cells[3].Text = Server.HtmlEncode(e.Item.Cells[3].Text);
				//发布人 e.Item.Cells[5]
				//操作
				LinkButton _btnEdit = (LinkButton)e.Item.Cells[7].Controls[0];
				// Each link first calls the page script approve() or remove(); a false return
				// cancels the click before it posts back.
				_btnEdit.Attributes.Add("onclick","return approve();");
				_btnEdit.Text = Server.HtmlEncode(_btnEdit.Text);

				LinkButton _btnDelete = (LinkButton)e.Item.Cells[9].Controls[0];
				_btnDelete.Attributes.Add("onclick","return remove();");
				_btnDelete.Text = Server.HtmlEncode(_btnDelete.Text);

				//实现鼠标进入行时反显
				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
			}
		}

		private void DataGrid_ShowUsers_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Cells[0] holds the review ID as text. It is parsed before the connection is opened,
			// so a bad value throws without touching the database.
			Guid ID = new Guid(e.Item.Cells[0].Text);
			Connection.Open();
			try
			{
				try
				{
					newsReview.RemoveNewsReview(ID);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Error , "确定");
					return;
				}
			}
			finally
			{
				Connection.Close();
			}
			// When the removal fails, the catch returns before this rebind.
			ReDataBindUser();
		}

		private void btnSearch_ServerClick(object sender, System.EventArgs e)
		{
			//重第一页开始查询
			PageNavigate1.PageIndex=0;
			// The page index is reset to 0 first; otherwise a narrower search could ask for a page
			// index beyond its results.
			ReDataBindUser();
		}

		private void btnRefresh_ServerClick(object sender, System.EventArgs e)
		{
			ReDataBindUser();
		}

		//删除选中纪录按钮单击
		private void btnDeleteSelected_Click(object sender, System.EventArgs e)
		{
			//批量删除
			DataGridItemCollection _DataGridItemCollection = DataGrid_ShowUsers.Items;
			// newsReview.Open and Close bracket the whole batch rather than each removal.
			newsReview.Open();
			try
			{
				// Rows are visited from last to first. If a removal throws, later rows are already
				// removed and earlier ones are not; for example, with rows 0 and 2 checked and row
				// 0 failing, row 2 is already gone.
				for(int _i=_DataGridItemCollection.Count-1;_i>=0;_i--)
				{
					DataGridItem _DataGridItem = _DataGridItemCollection[_i];

					HtmlInputCheckBox _CheckBox = (HtmlInputCheckBox)_DataGridItem.Cells[1].Controls[1];	//获取行中checkbox控件
					if(_CheckBox.Checked)
					{
						newsReview.RemoveNewsReview(new Guid(_DataGridItem.Cells[0].Text));
					}
				}
			}
			catch
			{
				// After a failure the method returns and the grid is not rebound.
				MessageBox.Show("删除评论失败。部分已经选中的评论未被删除。","","",MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Error, "确定");
				return;
			}
			finally
			{
				newsReview.Close();
			}

			//试着绑定datagrid，如果产生错误，显示出错信息并放弃后续操作
			ReDataBindUser();
		}

		private void DataGrid_ShowUsers_ItemCommand(object source, DataGridCommandEventArgs e)
		{
			// The command name is compared in lower case, so Approve and APPROVE both match.
			if(e.CommandName.ToLower() == "approve")
			{
				newsReview.Open();
				try
				{
					// There is no catch here. An exception still closes newsReview through the
					// finally, then leaves the handler and skips the rebind.
					newsReview.SetNewsReviewApproved(new Guid(e.Item.Cells[0].Text),true);
				}
				finally
				{
					newsReview.Close();
				}
				ReDataBindUser();
			}
		}

		//审核
		private void btnApprove_Click(object sender, System.EventArgs e)
		{
			//批量审核
			DataGridItemCollection _DataGridItemCollection = DataGrid_ShowUsers.Items;
			newsReview.Open();
			try
			{
				// This uses the same last-to-first walk as the batch delete, so a failure leaves
				// approvals already made on later rows in place.
				for(int _i=_DataGridItemCollection.Count-1;_i>=0;_i--)
				{
					DataGridItem _DataGridItem = _DataGridItemCollection[_i];

					HtmlInputCheckBox _CheckBox = (HtmlInputCheckBox)_DataGridItem.Cells[1].Controls[1];	//获取行中checkbox控件
					if(_CheckBox.Checked)
					{
						newsReview.SetNewsReviewApproved(new Guid(_DataGridItem.Cells[0].Text),true);
					}
				}
			}
			catch
			{
				MessageBox.Show("审核评论失败。部分已经选中的评论未通过审核。","","newsmanage.aspx?page=" + DataGrid_ShowUsers.CurrentPageIndex,MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Error, "确定");
				return;
			}
			finally
			{
				newsReview.Close();
			}

			//试着绑定datagrid，如果产生错误，显示出错信息并放弃后续操作
			ReDataBindUser();
		}








		
		//页跳转
		private void PageNavigate1_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
		{
			// Paging only rebinds; ReDataBindUser reads the new index from PageNavigate1.
			ReDataBindUser();
		}
	}
}
