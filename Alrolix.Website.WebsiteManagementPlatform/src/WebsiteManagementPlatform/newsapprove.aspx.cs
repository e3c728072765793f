/*
 * Lists news items awaiting approval in a paged, sortable, searchable grid, and lets the logged-in
 * user approve them one at a time or in bulk. Page_Load builds the News, NewsClass and User
 * helpers over one shared connection. It then checks the login and stamps the user's ID on every
 * helper before any data call. Search, refresh, paging and both approve actions end in
 * ReDataBindUser, which rebuilds the grid from the navigator's page and the sort, order and search
 * controls. Each handler opens the connection itself and closes it in a finally block.
 */
using System;
using System.Data;
using Alrolix;
namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	///新闻审核。
	/// </summary>
	public class newsapprove : System.Web.UI.Page
	{
		// 对象定义。
		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected Alrolix.Website.News.News news = null; 
		protected Alrolix.Website.User.User UserConnection = null; 
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null; 
		/// <summary>
		/// Created with the page instance and shared by every helper built in Page_Load; it is
		/// closed except inside the open and close pairs below.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;

		protected System.Web.UI.HtmlControls.HtmlForm newsform;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnRefresh;
		protected System.Web.UI.WebControls.TextBox editSearchText;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSearch;
		protected System.Web.UI.WebControls.Button btnApprove;
		protected System.Web.UI.HtmlControls.HtmlInputHidden SearchPanelShowState;
		protected System.Web.UI.WebControls.DropDownList ddlNewsSortFieldType;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果用户没有登陆，则进入登陆界面。
			UserConnection = new Alrolix.Website.User.User(this.Connection);
			news = new Alrolix.Website.News.News(this.Connection);
			newsClass = new Alrolix.Website.News.NewsClass(this.Connection);
			if(this.User.Identity.IsAuthenticated == false)
			{
				Alrolix.Website.MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			//验证登陆的合法性。
			this.Connection.Open();
			try
			{
				// The identity name must be a Guid string; any other name throws here and is
				// reported the same way as a failed login check.
				this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
			}
			catch(Exception ex)
			{
				Alrolix.Website.MessageBox.Show(ex.Message,"","login.aspx",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			//创建类结构。
			this.UserConnection.UserID = this.LoginUserInfo.ID;
			this.news.UserID = this.LoginUserInfo.ID;
			this.newsClass.UserID = this.LoginUserInfo.ID;
			// On postbacks the grid rows come back from view state, and each handler rebinds only
			// after it changes data or paging.
			if(this.IsPostBack == false)
			{
				this.btnApprove.Attributes.Add("onclick","javascript:return window.confirm('确定要使选中的这些新闻通过审核吗？');");
				this.ReDataBindUser();
			}
		}
		#region OnInit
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
			this.DataGrid_ShowUsers.ItemCommand +=new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid_ShowUsers_ItemCommand);
			this.DataGrid_ShowUsers.ItemDataBound +=new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ShowUsers_ItemDataBound);
			this.PageNavigate1.PageSelectedCommand +=new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
			this.btnRefresh.ServerClick += new System.EventHandler(this.btnRefresh_ServerClick);
			this.btnSearch.ServerClick += new System.EventHandler(this.btnSearch_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// 重新绑定新闻数据。
		/// </summary>
		private void ReDataBindUser()
		{
			Alrolix.Website.News.NewsInfo[] newsInfos = null;
			int RecordsCount = 0;
			int PageCount = 0;
			this.Connection.Open();
			Alrolix.Website.News.NewsSortFieldType ct;
			bool order;
			try
			{
				// Both parses ignore case. A sort value that names no NewsSortFieldType member, or
				// an order value other than True or False, throws out of the method after the
				// finally closes the connection.
				ct = (Alrolix.Website.News.NewsSortFieldType)Enum.Parse(typeof(Alrolix.Website.News.NewsSortFieldType),this.ddlNewsSortFieldType.SelectedValue,true);
				order = Boolean.Parse(this.ddlOrder.SelectedValue);
				// The root category with the sub-category flag set searches the whole tree, and
				// the date and number arguments get their widest possible ranges. Only the search
				// text, page, sort field and order come from the controls.
				newsInfos = news.SearchNewsPage(Alrolix.Website.News.NewsClass.RootID/*父级分类编号*/,this.editSearchText.Text/*搜索字符串*/,DateTime.MinValue,DateTime.MaxValue,DateTime.MinValue,DateTime.MaxValue,TrinomialType.False,TrinomialType.False,TrinomialType.Indeterminate,TrinomialType.Indeterminate,int.MinValue,int.MaxValue,int.MinValue,int.MaxValue,this.PageNavigate1.PageIndex,this.PageNavigate1.PageSize,true/*是否查询所有下级分类*/,ct/*要检索的字段类型*/,order/*结果排序规则*/,out RecordsCount,out PageCount);
			}
			finally
			{
				this.Connection.Close();
			}
			this.PageNavigate1.RecordsCount = RecordsCount;

			System.Data.DataTable dataTable = Alrolix.Website.News.NewsInfo.ConvertToDataTable(newsInfos);//转换为数据集。

			this.DataGrid_ShowUsers.DataSource = dataTable;
			this.DataGrid_ShowUsers.DataBind();
		}
		#region 操作事件
		/// <summary>
		/// 数据绑定事件。
		/// </summary>
		private void DataGrid_ShowUsers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header, footer and pager rows lack the link and button controls cast below, so they
			// are skipped.
			if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem
				|| e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item
				|| e.Item.ItemType == System.Web.UI.WebControls.ListItemType.EditItem)
			{
				// Cells are read by fixed position: 2 is the title link, 3 the issuer, 5 the date,
				// 7 the approve button, 8 and 9 the link and image values, and 10 the top flag.
				// Cells 0 and 1 are read by the approve handlers, so reordering the grid's columns
				// breaks every index.
				System.Web.UI.WebControls.HyperLink hl = ((System.Web.UI.WebControls.HyperLink)(e.Item.Cells[2]).Controls[0]);
				string IconaString = "";
				// An empty bound column renders as "&nbsp;", so both that and the empty string
				// mean no value, and no link or image icon is added.
				if(e.Item.Cells[8].Text != "" && e.Item.Cells[8].Text != "&nbsp;")
				{
					IconaString += "<img src='images/link.gif' border='0'>";
				}
				if(e.Item.Cells[9].Text != "" && e.Item.Cells[9].Text != "&nbsp;")
				{
					IconaString += "<img src='images/image.gif' border='0'>";
				}
				// Cell 10 must always hold True or False; an empty value or "&nbsp;" makes
				// bool.Parse throw during binding.
				if(bool.Parse(e.Item.Cells[10].Text) == true)
				{
					IconaString += "<img src='images/top.gif' border='0'>";
				}
				// The title is encoded before the icons are prepended, so the img tags stay
				// markup. A linked, topped title "A&B" shows the link and top icons followed by
				// "A&amp;B".
				hl.Text = IconaString + this.Server.HtmlEncode(hl.Text);/*正文*/
				e.Item.Cells[3].Text = this.Server.HtmlEncode(e.Item.Cells[3].Text);/*签发人*/
				e.Item.Cells[5].Text = this.Server.HtmlEncode(e.Item.Cells[5].Text);/*公布日*/
				//单击“通过审核”按钮时，要求用户确认。
				System.Web.UI.WebControls.LinkButton btn = ((System.Web.UI.WebControls.LinkButton)(e.Item.Cells[7]).Controls[0]);
				// The client-side approve() function decides whether the postback happens; a false
				// result cancels it.
				btn.Attributes.Add("onclick","return approve();");

				//添加鼠标事件。
				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
			}
		}
		private void btnSearch_ServerClick(object sender, System.EventArgs e)
		{
			// Goes back to the first page, because the new search may return fewer pages than the
			// current index.
			this.PageNavigate1.PageIndex = 0;
			this.ReDataBindUser();
		}

		private void btnRefresh_ServerClick(object sender, System.EventArgs e)
		{
			this.ReDataBindUser();
		}

		private void btnApprove_Click(object sender, System.EventArgs e)
		{
			Connection.Open();
			System.Web.UI.WebControls.DataGridItemCollection dgic = this.DataGrid_ShowUsers.Items;
			try
			{
				for(int i=dgic.Count-1;i>=0;i--)
				{
					System.Web.UI.WebControls.DataGridItem dgi = dgic[i];
					// The checkbox is the second control in cell 1, so this index depends on the
					// column's template markup.
					System.Web.UI.HtmlControls.HtmlInputCheckBox ckbox = (System.Web.UI.HtmlControls.HtmlInputCheckBox)dgi.Cells[1].Controls[1];
					if(ckbox.Checked == true)
					{
						// Cell 0 holds the news ID, and each checked row is approved in its own
						// call.
						news.SetNewsApproved(new Guid(dgi.Cells[0].Text),true);
					}
				}
			}
			catch
			{
				// Rows handled before the failing one stay approved and the rest do not; the grid
				// is not rebound on this path.
				Alrolix.Website.MessageBox.Show("审核新闻失败。部分已经选中的新闻未通过审核。","","refresh",Alrolix.Website.MessageBox.MessageBoxButtons.OK,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			finally
			{
				Connection.Close();
			}

			this.ReDataBindUser();
		}

		private void DataGrid_ShowUsers_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Lower-casing lets the command name match in any case; other command names are
			// ignored.
			if(e.CommandName.ToLower() == "approve")
			{
				Connection.Open();
				try
				{
					news.SetNewsApproved(new Guid(e.Item.Cells[0].Text),true);
				}
				catch(Exception ex)
				{
					Alrolix.Website.MessageBox.Show(ex.Message,"","");
					return;
				}
				finally
				{
					Connection.Close();
				}

				this.ReDataBindUser();
			}
		}
		private void PageNavigate1_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
		{
			// ReDataBindUser reads PageNavigate1.PageIndex itself, so rebinding is all a page
			// change needs.
			ReDataBindUser();
		}
		#endregion

	}
}
