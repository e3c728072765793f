/*
 * Manages which groups a single user belongs to; the user comes from the userid query value.
 * Page_Load checks the login and, on first load, checks userid and loads the user to show their
 * encoded name, then fills the grid with ReDataBind. ReDataBind and both change handlers parse
 * userid from the query string again on every call. Deleting a row takes the user out of that
 * group, and adding looks up a group by the typed name. Every change, refresh and page move ends
 * in ReDataBind.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Alrolix;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// 用户所属用户组管理。
	/// </summary>
	public class usergroup : System.Web.UI.Page
	{
		#region 变量

		/// <summary>
		/// 全局数据连接。
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();

		/// <summary>
		/// 用户表连接。
		/// </summary>
		protected Alrolix.Website.User.User UserConnection = null;

		/// <summary>
		/// 已登陆的用户的信息。
		/// </summary>
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;

		#endregion

		#region 控件

        /// <summary>
        /// 用户名。
        /// </summary>
        protected System.Web.UI.WebControls.Literal liUserName;

        /// <summary>
        /// 组名称。
        /// </summary>
        protected System.Web.UI.WebControls.TextBox editGroupName;

        /// <summary>
        /// 刷新。
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputButton btnRefresh;

        /// <summary>
        /// 分页控件。
        /// </summary>
        protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;

        /// <summary>
        /// 数据表。
        /// </summary>
        protected System.Web.UI.WebControls.DataGrid DataGrid_Records;

        /// <summary>
        /// 搜索面板显示状态。
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden SearchPanelShowState;

        /// <summary>
        /// 增加到用户组。
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputButton btnAddGroup;

		#endregion

		#region 页面加载与初始化

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);

			// 在此处放置页生成代码
			if (!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "","login.aspx");
				return;
			}
			else
			{
				this.Connection.Open();
				try
				{
					this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","login.aspx");
					return;
				}
				finally
				{
					this.Connection.Close();
				}
			}

			this.UserConnection.UserID = this.LoginUserInfo.ID;
			if (!this.IsPostBack)
			{
                // A missing userid and an empty userid are both rejected.
                if(this.Request.QueryString["userid"] == null || this.Request.QueryString["userid"] == "")
                {
                    MessageBox.Show("缺少必要的参数“userid”。","");
                    return;
                }
                Guid id;
                try
                {
                    // The bare catch turns any parse failure into the format message. For example,
                    // userid=abc gives that message.
                    id = new Guid(this.Request.QueryString["userid"]);
                }
                catch
                {
                    MessageBox.Show("参数“userid”的取值无效。标准格式：userid=XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX。","");
                    return;
                }
                Alrolix.Website.User.UserInfo infoData = null;
                // This block opens and closes through UserConnection's own Open and Close, not the
                // Connection field. The add handler does the same.
                this.UserConnection.Open();
                try
                {
                    infoData = this.UserConnection.GetUserInfo(id);
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message,"");
                    return;
                }
                finally
                {
                    this.UserConnection.Close();
                }
                // A null means no user has that id, and the message includes the parsed id.
                if(infoData == null)
                {
                    MessageBox.Show("没有找到这个用户。编号="+id.ToString(),"");
                    return;
                }
                // A Literal renders its text as it is, so the user name is encoded first.
                this.liUserName.Text = this.Server.HtmlEncode(infoData.UserName);
               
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
			this.DataGrid_Records.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid_ShowUsers_DeleteCommand);
			this.DataGrid_Records.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ShowUsers_ItemDataBound);
			this.PageNavigate1.PageSelectedCommand += new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
			this.btnRefresh.ServerClick += new System.EventHandler(this.btnRefresh_ServerClick);
			this.btnAddGroup.ServerClick += new System.EventHandler(this.btnAddGroup_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

		#endregion

		#region 页面调用的公用方法

		private void ReDataBind()
		{
			Alrolix.Website.User.GroupInfo[] records = new Alrolix.Website.User.GroupInfo[0];
			int recordscount = 0;
			int pagescount = 0;
			this.Connection.Open();
			try
			{
				// The query's userid and the navigator's page index and size select the page,
				// sorted by group Name. The totals come back through the out parameters.
				records = UserConnection.SearchGroupPage(TrinomialType.Any,new Guid(this.Request.QueryString["userid"]),this.PageNavigate1.PageIndex,this.PageNavigate1.PageSize,Alrolix.Website.User.GroupSortFieldType.Name,true,out recordscount,out pagescount);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"");
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			// The navigator needs the total count to work out its page links.
			this.PageNavigate1.RecordsCount=recordscount;
			System.Data.DataTable dt;
			dt = Alrolix.Website.User.GroupInfo.ConvertToDataTable(records);
			DataGrid_Records.DataSource=dt;
			DataGrid_Records.DataBind();
		}

		#endregion


		#region 控件事件

		private void DataGrid_ShowUsers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			//编辑列表
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
			{
				// The grid's column order is fixed by this code. Cell 1 is text that is encoded
				// here, cell 2 must hold a LinkButton first, and the delete handler parses cell 0
				// as a Guid.
				e.Item.Cells[1].Text = this.Server.HtmlEncode(e.Item.Cells[1].Text);
				LinkButton delButton = (LinkButton)e.Item.Cells[2].Controls[0];
				// A false return from the page's client-side remove() cancels the delete postback.
				delButton.Attributes.Add("onclick","return remove();");
				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"]  = "this.style.backgroundColor=''";
			}
		}

		private void DataGrid_ShowUsers_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The row's first cell must be a Guid string. It is passed first, and the query's
			// userid second.
			Guid dataInfoID=new Guid(e.Item.Cells[0].Text);
			this.Connection.Open();
			try
			{
				UserConnection.DeleteUserFromGroup(dataInfoID,new Guid(this.Request.QueryString["userid"]));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"");
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			// Rebinding after the delete makes the removed row disappear and refreshes the total
			// count.
			ReDataBind();
		}

		private void btnRefresh_ServerClick(object sender, System.EventArgs e)
		{
			ReDataBind();
		}

		private void PageNavigate1_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
		{
			ReDataBind();
		}

		private void btnAddGroup_ServerClick(object sender, System.EventArgs e)
		{
			this.UserConnection.Open();
			try
			{
				// GetGroup looks up the group by the typed text as entered.
				Alrolix.Website.User.GroupInfo groupInfo = this.UserConnection.GetGroup(editGroupName.Text);
				if(groupInfo == null)
				{
					// Response.Write puts the alert script ahead of the page's rendered markup.
					// The return still runs the finally, so the connection is closed.
					this.Response.Write("<script language=javascript>alert('没有找到指定的用户组');</script>");
					return;
				}
				try
				{
					// The inner try covers only AddUserToGroup, whose arguments are the user first
					// and the group second.
					this.UserConnection.AddUserToGroup(new Guid(this.Request.QueryString["userid"]),groupInfo.ID);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"");
					return;
				}
			}
			finally
			{
				this.UserConnection.Close();
			}
			// The text box is cleared and the grid rebound only after the add succeeds. Both
			// failure paths return before this point.
			this.editGroupName.Text = "";
			this.ReDataBind();
		}
		#endregion
	}
}
