/*
 * Shows the news category tree in a grid with move-up, move-down and delete commands. Page_Load
 * checks the login and stamps the user's ID on the NewsClass, User and Log helpers, which share
 * one connection. ReDatabind then loads the tree: unfiltered for members of the Administrators
 * group, and under the user's ID for everyone else. ItemDataBound turns each row's prefix string
 * into tree images. Each command rebinds the grid only after it succeeds.
 */
using System;
using System.Data;
using Alrolix;
namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	///新闻分类管理。
	/// </summary>
	public class newsclassmanage : System.Web.UI.Page
	{
		// 对象定义。
		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected Alrolix.Website.User.User UserConnection = null; 
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null; 
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		protected Alrolix.Website.Log.Log LogConnection = null; 
		protected System.Web.UI.WebControls.DataGrid dg_NewsClass;
		protected System.Web.UI.WebControls.Button btnRefresh;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果用户没有登陆，则进入登陆界面。
			UserConnection = new Alrolix.Website.User.User(this.Connection);
			newsClass = new Alrolix.Website.News.NewsClass(this.Connection);
			LogConnection = new Alrolix.Website.Log.Log(this.Connection);
			if(this.User.Identity.IsAuthenticated == false)
			{
				Alrolix.Website.MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",Alrolix.Website.MessageBox.MessageBoxButtons.RetryCancel,Alrolix.Website.MessageBox.MessageBoxIcon.Warning);
				return;
			}
			//验证登陆的合法性。
			Connection.Open();
			try
			{
				// A non-Guid identity name throws here and is reported like a failed login check.
				LoginUserInfo = UserConnection.CheckLogin(new System.Guid(this.User.Identity.Name));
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
			//创建新闻分类对象。
			UserConnection.UserID = LoginUserInfo.ID;
			newsClass.UserID = LoginUserInfo.ID;
			LogConnection.UserID = LoginUserInfo.ID;
			if(this.IsPostBack == false)
			{
				ReDatabind();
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
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			this.dg_NewsClass.ItemCommand +=new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dg_NewsClass_ItemCommand);
			this.dg_NewsClass.DeleteCommand +=new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dg_NewsClass_DeleteCommand);
			this.dg_NewsClass.ItemDataBound +=new System.Web.UI.WebControls.DataGridItemEventHandler(this.dg_NewsClass_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// 重新绑定新闻分类数据。
		/// </summary>
		private void ReDatabind()
		{
			System.Data.DataTable dataTable = null;
			this.Connection.Open();
			try
			{
				// Both saved IDs are put back only when no exception occurs in between. The
				// helpers are fields of this page instance, so nothing outlives the request.
				System.Guid OldUserID = this.UserConnection.UserID;//保存原来的UserID。
				this.UserConnection.UserID = System.Guid.Empty;//取得新闻分类时，不允许使用该UserID进行权限检查。
				Alrolix.Website.User.GroupInfo[] groups = UserConnection.GetGroupByUser(this.LoginUserInfo.ID);//判断是否是管理员用户。
				if(Alrolix.Website.User.GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators,groups))
				{//用户是管理员时，不进行权限检查。允许看到所有的新闻分类。
					Guid OldNewsClassUserID = this.newsClass.UserID;//保存原来的UserID。
					this.newsClass.UserID = System.Guid.Empty;//用户是管理员时，不允许使用该UserID进行权限检查。
					dataTable = newsClass.Tree_FillDataTable(Guid.Empty);//取得所有的新闻分类
					this.newsClass.UserID = OldNewsClassUserID;//还原对象的UserID，以免影响下一个工作进程。
				}
				else//用户非管理员，对新闻分类列表有严格权限控制。
				{
					// Same call as the administrator branch; only the UserID left on newsClass
					// differs.
					dataTable = newsClass.Tree_FillDataTable(Guid.Empty);//取得一个所有的新闻分类
				}
				this.UserConnection.UserID = OldUserID;//还原对象的UserID，以免影响下一个工作进程。
			}
			finally
			{
				this.Connection.Close();
			}
			// 将新闻分类表绑定到对象。
			this.dg_NewsClass.DataSource = dataTable;
			this.dg_NewsClass.DataBind();
		}
		#region 操作事件
		/// <summary>
		/// 创建DataGrid - 发生在数据绑定期间。
		/// </summary>
		private void dg_NewsClass_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem 
				|| e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item 
				|| e.Item.ItemType == System.Web.UI.WebControls.ListItemType.EditItem)
			{
				// 在数据绑定下级前要扩充树结构图标。
				string tmp = "";
				char itemFormat;
				// Cell 9 holds one character per tree level, and each known character adds one
				// image while any other character adds nothing. For "|t" the cell becomes i.gif,
				// t.gif, the open-folder icon, a space and the encoded name.
				string parentFormatString = e.Item.Cells[9].Text;
				for(int i=0;i<parentFormatString.Length;i++)
				{
					itemFormat = parentFormatString[i];
					switch(itemFormat)
					{
						case ' ':
							tmp += "<img src='images/treeimages/white.gif' border=0>";
							break;
						case '|':
							tmp += "<img src='images/treeimages/i.gif' border=0>";
							break;
						case 'f':
							tmp += "<img src='images/treeimages/f.gif' border=0>";
							break;
						case 't':
							tmp += "<img src='images/treeimages/t.gif' border=0>";
							break;
						case 'l':
							tmp += "<img src='images/treeimages/l.gif' border=0>";
							break;
						// Upper-case letters choose the minus variants of the f, t and l images.
						case 'F':
							tmp += "<img src='images/treeimages/fminus.gif' border=0>";
							break;
						case 'T':
							tmp += "<img src='images/treeimages/tminus.gif' border=0>";
							break;
						case 'L':
							tmp += "<img src='images/treeimages/lminus.gif' border=0>";
							break;
					}
				}
				// The name is encoded before the images are prepended, so the tags stay markup.
				// dg_NewsClass_DeleteCommand strips them again before logging.
				e.Item.Cells[3].Text = tmp + "<img src='images/treeimages/folderopen.gif' border=0>&nbsp;" + this.Server.HtmlEncode(e.Item.Cells[3].Text);
				//为移除主题按钮添加事件处理
				System.Web.UI.WebControls.LinkButton RemoveNewsClassButton = ((System.Web.UI.WebControls.LinkButton)(e.Item.Cells[8]).Controls[0]);
				// A false result from RemoveNewsClass() cancels the postback, so nothing is
				// deleted.
				RemoveNewsClassButton.Attributes["onclick"] = "return RemoveNewsClass();"; 
				//添加鼠标事件。
				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
			}
		}

		private void dg_NewsClass_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The grid raises ItemCommand for every command, including Delete. Delete falls
			// through this switch and is handled in dg_NewsClass_DeleteCommand.
			switch(e.CommandName.ToLower())
			{
				case "sendtopre":
					this.Connection.Open();
					try
					{
						// Cell 0 holds the category ID. On failure the message is shown and the
						// grid is not rebound.
						this.newsClass.ToFront(new Guid(e.Item.Cells[0].Text));
					}
					catch(Exception ex)
					{
						Alrolix.Website.MessageBox.Show(ex.Message,"","");
						return;
					}
					finally
					{
						this.Connection.Close();
					}
					this.ReDatabind();
					break;
				case "sendtoback":
					this.Connection.Open();
					try
					{
						// Mirrors the case above with the opposite move.
						this.newsClass.ToBack(new Guid(e.Item.Cells[0].Text));
					}
					catch(Exception ex)
					{
						Alrolix.Website.MessageBox.Show(ex.Message,"","");
						return;
					}
					finally
					{
						this.Connection.Close();
					}
					this.ReDatabind();
					break;
			}
		}
		private void dg_NewsClass_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Here the helper's own Open and Close bracket the work, not the connection's.
			newsClass.Open();
			try
			{
				// The log entry is written only when the "NewsClass_Delete" setting is on. It is
				// written before the removal, so a failed removal still leaves the entry.
				if(LogConnection.GetSaveConfig("NewsClass_Delete") == true)
				{
					// Cell 3 still holds the tree image tags and "&nbsp;" added during binding.
					// Both are stripped so only the category name is logged.
					LogConnection.AddLog(LoginUserInfo.ID,LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Action,"删除新闻分类：ID=" + e.Item.Cells[0].Text + "；分类名称=" + Alrolix.Web.RemoveHtmlLable(e.Item.Cells[3].Text).Replace("&nbsp;",""));
				}
				this.newsClass.RemoveNewsClass(new Guid(e.Item.Cells[0].Text));
			}
			catch(Exception ex)
			{
				Alrolix.Website.MessageBox.Show(ex.Message,"","");
				return;
			}
			finally
			{
				this.newsClass.Close();
			}

			this.ReDatabind();
		}


		#endregion
		/// <summary>
		/// 刷新新闻分类列表。
		/// </summary>
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			// Reloads the tree from the database with the current user's permissions.
			this.ReDatabind();
		}
	}
}
