/*
 * Lists news classes as a tree for picking one, passing the chosen class's ID and name to a
 * client-side selectnewsclass function. Page_Load signs the user in from the authentication
 * cookie, sets that user on the user and news-class objects, and binds on the first request.
 * ReDatabind builds the tree table, optionally leaving out the class given in "without" and adding
 * a root row in front. The Refresh button calls ReDatabind again. The item handler turns each
 * row's tree-shape text into connector images and builds the select link, which it disables for
 * classes with sub-classes when enableparent is false.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Principal;
using System.Data.SqlClient;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	public class classbrowse1 : System.Web.UI.Page
	{
		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		
		protected System.Web.UI.WebControls.DataGrid dg_NewsClass;
		protected System.Web.UI.WebControls.Button btnRefresh;

		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			newsClass = new Alrolix.Website.News.NewsClass(Connection);
			UserConnection = new Alrolix.Website.User.User(Connection);
			//如果用户还未登陆，则跳转到登陆页面。
			if(!Context.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",0,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			//获取当前登陆的用户信息。
			Connection.Open();
			try
			{
				LoginUserInfo = UserConnection.CheckLogin(new Guid(Context.User.Identity.Name));//当前登陆的用户信息
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",0,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			// From here on, both the user and news-class objects act as the signed-in user.
			UserConnection.UserID = LoginUserInfo.ID;
			//使用当前用户的身份对数据库进行操作。
			newsClass.UserID = LoginUserInfo.ID;
			if(!IsPostBack)
			{
				ReDatabind();
			}
		}
		
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			this.dg_NewsClass.ItemDataBound  += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dg_NewsClass_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void ReDatabind()
		{
			// An unparsable "without" value is ignored, leaving Guid.Empty.
			Guid ExceptID = Guid.Empty;
			if(Request["without"] != null && Request["without"] != "")
			{
				try
				{
					ExceptID = new Guid(Request["without"]);
				}
				catch
				{
				}
			}
			DataTable dt = null;
			//绑定信息分类
			newsClass.Open();
			try
			{
				dt = newsClass.Tree_FillDataTable(ExceptID);
			}
			finally
			{
				// Connection is the one given to newsClass in Page_Load, so this closes it after
				// the fill even when the fill throws.
				Connection.Close();
			}
			//是否显示顶级节点
			if(Request["showroot"] != null && Request["showroot"] != "")
			{
				bool showroot = false;
				try
				{
					// bool.Parse accepts only "true" or "false", ignoring case. Any other text
					// leaves showroot false.
					showroot = bool.Parse(Request["showroot"]);
				}
				catch{}
				if(showroot)
				{
					string rootname = "[一级分类]";
					if(Request["rootname"] != null && Request["rootname"] != "")
					{
						rootname = Request["rootname"];
					}
					// Only ID, SubNodesCount and Name are set. SubNodesCount 0 keeps the root row
					// selectable even when enableparent is false.
					DataRow dr = dt.NewRow();
					dr["ID"] = Alrolix.Website.News.NewsClass.RootID.ToString();
					dr["SubNodesCount"] = 0;
					dr["Name"] = rootname;
					dt.Rows.InsertAt(dr,0);
				}
			}
			dg_NewsClass.DataSource = dt;
			dg_NewsClass.DataBind();
		}

		private void dg_NewsClass_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
			{
				string level = "";
                // Cell 1 holds one character per tree column, and each known character adds a
                // connector image. For example, " |t" gives a blank, a vertical line and a tee.
                // Unknown characters add nothing.
                foreach (char c in e.Item.Cells[1].Text)
                {
                    switch (c)
                    {
                        case ' ':
                            level += "<img src='images/treeimages/white.gif' border=0>";
                            break;
                        case '|':
                            level += "<img src='images/treeimages/i.gif' border=0>";
                            break;
                        case 'f':
                            level += "<img src='images/treeimages/f.gif' border=0>";
                            break;
                        case 't':
                            level += "<img src='images/treeimages/t.gif' border=0>";
                            break;
                        case 'l':
                            level += "<img src='images/treeimages/l.gif' border=0>";
                            break;
                        case 'F':
                            level += "<img src='images/treeimages/fminus.gif' border=0>";
                            break;
                        case 'T':
                            level += "<img src='images/treeimages/tminus.gif' border=0>";
                            break;
                        case 'L':
                            level += "<img src='images/treeimages/lminus.gif' border=0>";
                            break;
                    }
                }
				// The class name from cell 3 is HTML-encoded, while the image markup is left as
				// raw HTML.
				e.Item.Cells[5].Text = level + "<img src='images/treeimages/folderopen.gif' border=0>&nbsp;" + Server.HtmlEncode(e.Item.Cells[3].Text);
				//显示链接。
				HyperLink link;
				link = (HyperLink)e.Item.Cells[6].Controls[0];
				bool enableparent = true;
				if(Request["enableparent"] != null && Request["enableparent"] != "")
				{
					try
					{
						enableparent = bool.Parse(Request["enableparent"]);
					}
					catch{}
				}
				// Cell 2 is read as the sub-class count, and int.Parse throws if it is not a
				// number.
				if(!enableparent && int.Parse(e.Item.Cells[2].Text) > 0)
				{
					link.Enabled = false;
				}
				else
				{
					// Each value is JavaScript-encoded, and "%" becomes "%25" because a
					// javascript: URL is percent-decoded before it runs. The original "%" is
					// therefore what reaches selectnewsclass.
					link.NavigateUrl = "javascript:selectnewsclass('" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[0].Text).Replace("%","%25") + "', '" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[3].Text).Replace("%","%25") + "');";
				}
				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";

			}
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			// Rebinding re-reads the query values, so the same filter, root row and enableparent
			// setting apply again.
			ReDatabind();
		}

		#endregion
	}
}
