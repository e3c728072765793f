/*
 * A picker page that lists news items and hands the ticked ones back to the window that opened it.
 * Page_Load first maps the forms-authentication identity to a user and stamps that user's ID on
 * the news, class, user and log objects, which all share one connection. On the first request it
 * sets the class to the root and the date range to everything up to now, then binds. The search,
 * refresh and paging postbacks all rebind through ReDataBindNews, and search also resets to the
 * first page. ItemDataBound decorates each row by its fixed cell positions, and btnAccept_Click
 * replaces the whole response with a script that returns the selected rows.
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
using Alrolix.Website.User;
using Alrolix.Website.Log;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// dependentnewsselect1 的摘要说明。
	/// </summary>
	public class dependentnewsselect1 : System.Web.UI.Page
	{
		#region 变量
		protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;
		protected System.Web.UI.HtmlControls.HtmlForm newsform;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnRefresh;
		protected System.Web.UI.WebControls.TextBox editSearchText;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSearch;
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker editBeginTime;
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker editEndTime;
		protected System.Web.UI.WebControls.TextBox ClassName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidClassID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden SearchPanelShowState;
		protected System.Web.UI.WebControls.DropDownList ddlNewsSortFieldType;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;
		protected System.Web.UI.WebControls.Button btnAccept;


		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected Alrolix.Website.News.News news = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		/// <summary>
		/// One connection per page instance is shared by every data object built in Page_Load. It
		/// is opened only around each batch of calls and closed in a finally, so every method that
		/// queries must open it itself.
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();//连接对象
		protected Alrolix.Website.Log.Log LogConnection = null;

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			news=new Alrolix.Website.News.News(this.Connection);
			newsClass=new Alrolix.Website.News.NewsClass(this.Connection);
			UserConnection = new Alrolix.Website.User.User(this.Connection);
			LogConnection = new Alrolix.Website.Log.Log(this.Connection);


			//检测用户登录状态
			if( !Page.User.Identity.IsAuthenticated )
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "login.aspx", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Information, "确定");
				return;
			}
			// The connection is opened only for the login check, so ReDataBindNews has to open it
			// again later.
			Connection.Open();
			try
			{
				// The identity name must be a Guid string. Any other value throws here, and the
				// catch below shows the message and redirects to login.aspx.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(Page.User.Identity.Name));
			}
			catch(Exception E0)
			{
				MessageBox.Show(E0.Message, "", "login.aspx", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Information, "确定");
				return;
			}
			finally
			{
				Connection.Close();
			}	
			//分配用户数据对象
			UserConnection.UserID = LoginUserInfo.ID;
			news.UserID=LoginUserInfo.ID;
			newsClass.UserID=LoginUserInfo.ID;
			LogConnection.UserID = LoginUserInfo.ID;

			if( !IsPostBack )
			{
				// Initial filter, set only on the first GET: the root class, and a range from
				// DateTime.MinValue to the current time, so the first list covers every date up to
				// now. Postbacks keep whatever values the controls hold.
				hidClassID.Value = News.NewsClass.RootID.ToString();
				editBeginTime.DateTime = DateTime.MinValue;
				editEndTime.DateTime = DateTime.Now;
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
			this.DataGrid_ShowUsers.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ShowUsers_ItemDataBound);
			this.PageNavigate1.PageSelectedCommand += new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
			this.btnRefresh.ServerClick += new System.EventHandler(this.btnRefresh_ServerClick);
			this.btnSearch.ServerClick += new System.EventHandler(this.btnSearch_ServerClick);
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 读取并绑定数据。
		/// </summary>
		private void ReDataBindNews()
		{
			DateTime i_BeginDate = editBeginTime.DateTime;  //查询起始日期
			DateTime i_EndDate = editEndTime.DateTime;  //查询结束日期
			Alrolix.Website.News.NewsInfo[] newsInfoS = null;
			int RecordsCount = 0;
			int PagesCount = 0;
			Connection.Open();
			// If the sort-field name, the order text ("True"/"False") or the class Guid fails to
			// parse, or the search fails, control jumps to the catch. There the message is shown
			// and the grid keeps its previous rows.
			try
			{
				//解析排序字段条件
				Alrolix.Website.News.NewsSortFieldType sortfield = (Alrolix.Website.News.NewsSortFieldType)Enum.Parse(typeof(Alrolix.Website.News.NewsSortFieldType), ddlNewsSortFieldType.SelectedValue, true);
				//解析排序顺序条件
				bool order = bool.Parse(ddlOrder.SelectedValue);
				//解析新闻分类ID的字符串值并转换为 System.Guid 类型。
				Guid classid = new Guid(hidClassID.Value);
				// Guid.Empty skips the class-name lookup, so ClassName keeps whatever text it
				// already had.
				if( classid != Guid.Empty )
				{
					Alrolix.Website.News.NewsClassInfo newsClassInfo=newsClass.GetNewsClass(classid);
					ClassName.Text=newsClassInfo.Name;
				}
				//检索指定分类的新闻列表并分页显示(未计精华得分=-1,有计精华得分=0)
				newsInfoS = news.SearchNewsPage(classid, editSearchText.Text, i_BeginDate, i_EndDate, DateTime.MinValue, DateTime.MaxValue, Alrolix.Website.TrinomialType.Empty,Alrolix.Website.TrinomialType.Ignore,Alrolix.Website.TrinomialType.Empty,Alrolix.Website.TrinomialType.Empty,int.MinValue,int.MaxValue,int.MinValue,int.MaxValue,PageNavigate1.PageIndex, PageNavigate1.PageSize, true, sortfield, order, out RecordsCount, out PagesCount);
			}
			catch(Exception E0)
			{
				// The message box has no redirect target. The return skips updating the navigator
				// and rebinding, while the finally still closes the connection.
				MessageBox.Show(E0.Message, "", "", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Information, "确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			// The total record count from the search drives the page navigator. It is assigned
			// after the connection is closed because it only needs the out value.
			PageNavigate1.RecordsCount = RecordsCount;
			//绑定页面显示数据对象
			DataTable DT_ShowUser = Alrolix.Website.News.NewsInfo.ConvertToDataTable(newsInfoS);
			// The grid's columns are read by position in ItemDataBound and btnAccept_Click, so the
			// DataTable column order and the grid layout must stay in step.
			DataGrid_ShowUsers.DataSource = DT_ShowUser;
			DataGrid_ShowUsers.DataBind();
		}

		private void DataGrid_ShowUsers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Only data rows are decorated; header, footer and pager rows are skipped. Cell 2 must
			// hold a hyperlink control, and cells 10 and 13 must hold text that bool.Parse
			// accepts.
			if( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem )
			{
				//检查链接是否可用
				HyperLink hLink = (HyperLink)e.Item.Cells[2].Controls[0];
				string verifyState="";
				// Icons are built up in order. For example, cell 10 "False", a non-empty cell 11
				// and cell 13 "True" give the approve, link and top icons, in that order, ahead of
				// the title.
				if( bool.Parse(e.Item.Cells[10].Text) == false )
				{
					verifyState+="<img src='images/approve.gif' border='0'>";
				}
				// An empty bound value renders as "&nbsp;", so both that and "" count as absent.
				if( e.Item.Cells[11].Text != "" && e.Item.Cells[11].Text != "&nbsp;" )
				{
					verifyState+="<img src='images/link.gif' border='0'>";
				}
				if( e.Item.Cells[12].Text != "" && e.Item.Cells[12].Text != "&nbsp;" )
				{
					verifyState+="<img src='images/image.gif' border='0'>";
				}
				if( bool.Parse(e.Item.Cells[13].Text) == true )
				{
					verifyState+="<img src='images/top.gif' border='0'>";
				}
				// The title is HTML-encoded before the icon markup is prepended, so only the text
				// is escaped and the img tags still render.
				hLink.Text=verifyState+Server.HtmlEncode(hLink.Text);
				e.Item.Cells[3].Text=Page.Server.HtmlEncode(e.Item.Cells[3].Text);
				e.Item.Cells[7].Text=Page.Server.HtmlEncode(e.Item.Cells[7].Text);

				e.Item.Attributes["onmouseover"]="this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"]="this.style.backgroundColor=''";
			}
		}

		private void btnSearch_ServerClick(object sender, System.EventArgs e)
		{
			// Returning to page 0 means a narrower search cannot leave the navigator on a page
			// beyond the new result count.
			PageNavigate1.PageIndex = 0;
			ReDataBindNews();
		}

		private void btnRefresh_ServerClick(object sender, System.EventArgs e)
		{
			// Refresh keeps the current page index and filters.
			ReDataBindNews();
		}

		private void PageNavigate1_PageSelectedCommand(object source, CommandEventArgs e)
		{
			// Rebinds using whatever PageNavigate1.PageIndex holds when this handler runs.
			ReDataBindNews();
		}

		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			// The normal page output is discarded. The response becomes a script that sets the
			// parent window's returnValue and closes it.
			Response.Clear();
			Response.Write(@"<HTML><script language=""javascript"" id=""clientEventHandlersJS""><!--");
			Response.Write(@"
var arr = new Array();");
			DataGridItemCollection dataGridItems=DataGrid_ShowUsers.Items;
			// i1 walks every grid row, while i2 counts only checked rows, so the array stays
			// dense. If rows 0 and 2 are ticked, they become arr[0] and arr[1].
			for(int i1=0, i2=0; i1 < dataGridItems.Count; i1++)
			{
				DataGridItem item=dataGridItems[i1];
				// The checkbox is taken from cell 1 at control index 1, so the template's control
				// order must not change.
				HtmlInputCheckBox chk=(HtmlInputCheckBox)item.Cells[1].Controls[1];
				if(chk.Checked)
				{
					//把选择的项目返回给调用窗口。
					Response.Write(@"
arr["+i2.ToString()+@"]=new Array();");
					Response.Write(@"
arr["+i2.ToString()+@"][""newsid""]="""+item.Cells[0].Text+@""";");
					// Only the subject in cell 14 has its double quotes escaped, because it sits
					// inside a double-quoted JavaScript string. The ID in cell 0 and the time in
					// cell 4 are written as they are.
					Response.Write(@"
arr["+i2.ToString()+@"][""subject""]="""+item.Cells[14].Text.Replace(@"""",@"\""")+@""";");
					Response.Write(@"
arr["+i2.ToString()+@"][""pushtime""]="""+item.Cells[4].Text+@""";");
					i2 += 1;
				}
				
			}
			Response.Write(@"
window.parent.returnValue = arr;");
			Response.Write(@"
window.parent.close();");
			Response.Write(@"
//--></script></HTML>");
			// Ends the response so the page's usual rendering is not appended after the script.
			Response.End();
		}
	}
}
