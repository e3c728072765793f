/*
 * Lists the news items of one news class in a paged grid with text search, a time range and sort
 * options, and moves items to the recycle bin singly or by checkbox selection. Page_Load checks
 * the login through the shared SqlConnection and gives the user ID to the news, class, user and
 * log helpers. On first load it stores the class from the id parameter, defaulting to
 * NewsClass.RootID, in the hidden hidClassID field, which carries it across postbacks.
 * ReDataBindNews is the one query-and-bind path: it reads the filter and sort controls, shows the
 * class name, fetches one page and sets the add-to-favorites button from whether this class is
 * already a favorite. Search, refresh, paging, adding a favorite and successful deletes all finish
 * by calling it.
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
	/// newsmanage 的摘要说明。
	/// </summary>
	public class newsmanage : System.Web.UI.Page
	{
		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected Alrolix.Website.News.News news = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		/// <summary>
		/// Shared by the news, class, user and log helpers; each database step opens and closes it
		/// around its own work, and ReDataBindNews opens it itself.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		
		protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;

		protected System.Web.UI.HtmlControls.HtmlForm newsform;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnRefresh;
		protected System.Web.UI.WebControls.TextBox editSearchText;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSearch;
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker editBeginTime;
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker editEndTime;
		protected System.Web.UI.WebControls.TextBox ClassName;
		/// <summary>
		/// Holds the current class GUID as a string between requests; the query, the favorites key
		/// and the favorites URL are all built from it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidClassID;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnDeleteSelected;
		protected System.Web.UI.HtmlControls.HtmlInputHidden SearchPanelShowState;
		protected System.Web.UI.WebControls.DropDownList ddlNewsSortFieldType;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;
		protected System.Web.UI.WebControls.Button btnAddFavorites;

		protected Alrolix.Website.Log.Log LogConnection = null;

		#region 页面装载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			news = new Alrolix.Website.News.News(this.Connection);
			newsClass = new Alrolix.Website.News.NewsClass(this.Connection);
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);
			this.LogConnection = new Alrolix.Website.Log.Log(this.Connection);

			if(User.Identity.IsAuthenticated == false)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",0,MessageBox.MessageBoxIcon.Information,"确定");
				return;
			}
			this.Connection.Open();
			try
			{
				LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",0,MessageBox.MessageBoxIcon.Information,"确定");
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			this.UserConnection.UserID = LoginUserInfo.ID;
			this.news.UserID = LoginUserInfo.ID;
			this.newsClass.UserID = LoginUserInfo.ID;
			this.LogConnection.UserID = LoginUserInfo.ID;

			//开始绑定数据
			if(this.IsPostBack == false)
			{
				// Guid.ToString() gives the standard lowercase hyphenated form, so an id written
				// with braces or in upper case still yields the same favorites key.
				this.hidClassID.Value = Alrolix.Website.News.NewsClass.RootID.ToString();
				if(Request["id"] != null)
				{
					this.hidClassID.Value = new Guid(Request["id"]).ToString();
				}

				// DateTime.MinValue as the start sets no lower date bound; the end is the time of
				// first load, and it stays there on later postbacks unless the user changes it.
				editBeginTime.DateTime = System.DateTime.MinValue;
				editEndTime.DateTime = System.DateTime.Now;
				this.ReDataBindNews();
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
			this.btnDeleteSelected.ServerClick += new System.EventHandler(this.btnDeleteSelected_ServerClick);
			this.btnSearch.ServerClick += new System.EventHandler(this.btnSearch_ServerClick);
			this.btnAddFavorites.Click += new System.EventHandler(this.btnAddFavorites_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region 页面控件绑定
		private void ReDataBindNews()
		{
			//开始时间
			System.DateTime dBeginTime = editBeginTime.DateTime;
			//结束时间
			System.DateTime dEndTime = editEndTime.DateTime;
			
			//分页参数
			Alrolix.Website.News.NewsInfo[] arrNews = null;
			int nPageCount = 0;
			int nRecordsCount=0;

			this.Connection.Open();
			// The sort field value is matched to NewsSortFieldType ignoring case, and the order
			// value must parse as a boolean; a bad value throws into the catch below.
			try
			{

				//排序方法
				Alrolix.Website.News.NewsSortFieldType nsftNewsSortFieldType = (Alrolix.Website.News.NewsSortFieldType)Enum.Parse(typeof(Alrolix.Website.News.NewsSortFieldType),this.ddlNewsSortFieldType.SelectedValue,true);
				//排序顺序
				bool boolAscendingSort = bool.Parse(this.ddlOrder.SelectedValue);

				// Guid.Empty skips the class lookup and leaves ClassName as it was; any other ID
				// has its class name shown.
				Guid gClassID = new Guid(this.hidClassID.Value);
				if(gClassID != Guid.Empty)
				{
					Alrolix.Website.News.NewsClassInfo classInfo = 
						newsClass.GetNewsClass(gClassID);
					this.ClassName.Text = classInfo.Name;
				}

				// Apart from class, search text, the first date pair, paging and sort, the dates
				// are passed as MinValue..MaxValue and the four Int32 bounds as the full Int32
				// range.
				arrNews = news.SearchNewsPage(gClassID,
					this.editSearchText.Text,
					dBeginTime,
					dEndTime,
					System.DateTime.MinValue,
					System.DateTime.MaxValue,
					TrinomialType.None,
					TrinomialType.All,
					TrinomialType.None,
					TrinomialType.None,
					Int32.MinValue,
					Int32.MaxValue,
					Int32.MinValue,
					Int32.MaxValue,
					PageNavigate1.PageIndex,
					PageNavigate1.PageSize,
					true,
					nsftNewsSortFieldType,
					boolAscendingSort,
					out nRecordsCount,
					out nPageCount);
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message,"","",0,MessageBox.MessageBoxIcon.Information,"确定");
				// On any failure the method returns before binding, so the grid keeps its previous
				// rows and the favorites button keeps its state.
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			// The total record count across all pages is handed to the navigator control.
			PageNavigate1.RecordsCount = nRecordsCount; 
			
			DataTable mydt=Alrolix.Website.News.NewsInfo.ConvertToDataTable(arrNews);
	
			DataGrid_ShowUsers.DataSource=mydt;
			DataGrid_ShowUsers.DataBind();

			//显示或隐藏添加收藏夹按键
			if(Favorites.HasFavorite("NewsManage_" + this.hidClassID.Value))
			{
				// The key is "NewsManage_" plus the class GUID string, the same key
				// btnAddFavorites_Click checks and adds, so each class can be added once.
				this.btnAddFavorites.Enabled = false;
			}
			else
			{
				this.btnAddFavorites.Enabled = true;
			}
		}
		#endregion
		#region 创建列表中行内的内容
		private void DataGrid_ShowUsers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			//数据行添加事件
			if(e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.SelectedItem)
			{
				// Cells 12 to 15 hold flag columns. Cells 12 and 15 must contain boolean text for
				// bool.Parse. Cells 13 and 14 count as empty when blank or "&nbsp;", the text an
				// empty grid cell renders.
				HyperLink linkEdit= (HyperLink)(e.Item.Cells[2].Controls[0]);
				// Icons are prepended in the order approve.gif, link.gif, image.gif, top.gif; for
				// example, a row with cell 12 False and cell 15 True gets approve.gif then top.gif
				// before its title.
				string strImages = "";
				if(!bool.Parse(e.Item.Cells[12].Text)) //未审核
				{
					strImages = strImages + "<img src='images/approve.gif' border='0'>";
				}
				if(e.Item.Cells[13].Text!="" && e.Item.Cells[13].Text!="&nbsp;") //外部连接
				{
					strImages = strImages + "<img src='images/link.gif' border='0'>";
				}
				if(e.Item.Cells[14].Text!="" && e.Item.Cells[14].Text!="&nbsp;") //首图
				{
					strImages = strImages + "<img src='images/image.gif' border='0'>";
				}
				if(bool.Parse(e.Item.Cells[15].Text)) 	//置顶
				{
					strImages = strImages + "<img src='images/top.gif' border='0'>";
				}
				// Only the title is encoded; the icon markup is added after encoding so it still
				// renders as images.
				linkEdit.Text = 
					strImages + 
					Server.HtmlEncode(linkEdit.Text) ;

				// Cells 3 and 7 are encoded so stored markup shows as text.
				e.Item.Cells[3].Text = Server.HtmlEncode(e.Item.Cells[3].Text);
				e.Item.Cells[7].Text = Server.HtmlEncode(e.Item.Cells[7].Text);
				
				// The delete button sits in cell 11; the client-side remove() result decides
				// whether the delete postback goes ahead.
				LinkButton linkdel=(LinkButton)(e.Item.Cells[11].Controls[0]);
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
			// Cell 0 must hold the item's GUID as text, or this throws before the connection is
			// opened.
			Guid gDelID = new Guid(e.Item.Cells[0].Text);

			this.Connection.Open();
			try
			{
				if(this.LogConnection.GetSaveConfig("News_Delete"))
				{
					// The link text now starts with icon tags, so tags and &nbsp; are stripped to
					// log the bare title.
					this.LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Information,"删除新闻到回收站：ID=" + gDelID.ToString() + "；主标题=" + Alrolix.Web.RemoveHtmlLable(((HyperLink)(e.Item.Cells[2].Controls[0])).Text).Replace("&nbsp;",""));
				}
				news.DeleteNewsToRecycler(gDelID);
			}
			catch(System.Exception ex)
			{
				news.Close();
				MessageBox.Show(ex.Message,"","",0,MessageBox.MessageBoxIcon.Information,"确定");
				return;
			}
			// The connection must be closed before ReDataBindNews, which calls Connection.Open
			// itself, and opening an already open SqlConnection throws.
			Connection.Close();

			ReDataBindNews();
		}
		#endregion
		#region 查询事件
		private void btnSearch_ServerClick(object sender, System.EventArgs e)
		{
			this.PageNavigate1.PageIndex = 0;
			ReDataBindNews();
		}
		#endregion
		#region 刷新
		private void btnRefresh_ServerClick(object sender, System.EventArgs e)
		{
			ReDataBindNews();
		}
		#endregion
		#region 批量删除
		private void btnDeleteSelected_ServerClick(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.DataGridItemCollection items=DataGrid_ShowUsers.Items;

			this.Connection.Open();
			try
			{
				string strLog="";
				// Rows are walked from last to first; the loop does not change the items, so the
				// order only affects the order of entries in the log text.
				for(int i= items.Count-1;i>=0;i--)
				{
					System.Web.UI.WebControls.DataGridItem di=items[i];			
					// Cell 1 must have the HtmlInputCheckBox at index 1 of its controls, or the
					// cast throws.
					System.Web.UI.HtmlControls.HtmlInputCheckBox chSelect  = (System.Web.UI.HtmlControls.HtmlInputCheckBox)(di.Cells[1].Controls[1]);
					if(chSelect.Checked)
					{
						news.DeleteNewsToRecycler(new Guid(di.Cells[0].Text));
						// One ID and title pair is appended per deleted row; with two checked
						// rows, a single AddLog call below records both pairs.
						strLog+="ID=" + di.Cells[0].Text + "；主标题=" + Alrolix.Web.RemoveHtmlLable(((HyperLink)di.Cells[2].Controls[0]).Text).Replace("&nbsp;","") + "；";
					}
				}
				// The combined entry is logged once after all deletions; if a deletion throws
				// partway, the rows deleted earlier are not logged.
				if(this.LogConnection.GetSaveConfig("News_Delete"))
				{
					this.LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Information,"删除新闻到回收站：" + strLog);
				}
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message,"","",0,MessageBox.MessageBoxIcon.Information,"确定");
				// The finally still closes the connection on this return, and the grid is not
				// rebound.
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			ReDataBindNews();
		}

		#endregion
		#region 分页
		private void PageNavigate1_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
		{
			this.ReDataBindNews();	
		}
		#endregion

		#region 添加收藏夹
		private void btnAddFavorites_Click(object sender, System.EventArgs e)
		{
			// A repeat click for a class that is already a favorite adds nothing.
			if(!Favorites.HasFavorite("NewsManage_" + this.hidClassID.Value))
			{
				// The favorite links back to this page with the class id, titled with the class
				// name now in ClassName.
				Favorites.AddFavorite("NewsManage_" + this.hidClassID.Value
					,"newsmanage.aspx?id=" + this.hidClassID.Value
					,this.ClassName.Text);
			}	
			// Rebinding also recomputes the favorites button state for this class.
			ReDataBindNews();
		}
		#endregion
	}
}
