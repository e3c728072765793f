/*
 * Serves an administrator-only browser over the web-site root folder, used to pick a folder and
 * file name for saving. Page_Load signs the user in from the authentication cookie and reads their
 * groups. It stops with a message if the user is not signed in, the lookup fails, or the user is
 * not in the administrators group. On the first request it wires Enter-key and parent-button
 * script and seeds CurrentPath from the "path" query value. Bind then maps that relative path
 * under the root, keeps it inside the root, and fills the two grids. The two ItemDataBound
 * handlers add a tooltip and a script click to each bound row.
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
using System.IO;

namespace Alrolix.Website.WebsiteManagementPlatform.Tools
{
	public class SaveFile2 : System.Web.UI.Page
	{
		/// <summary>
		/// One connection per page instance, opened only around the login and group lookups and
		/// closed in the finally block.
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected Alrolix.Website.User.GroupInfo[] LoginUserGroupInfo = null;
		protected System.Web.UI.WebControls.TextBox editPath;
		protected System.Web.UI.WebControls.Button btnUp;
		protected System.Web.UI.WebControls.DataGrid Directories;
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentPath;
		protected System.Web.UI.WebControls.TextBox editFileName;
		protected System.Web.UI.WebControls.DataGrid Files;

		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection = new Alrolix.Website.User.User(Connection);
			//如果用户还未登陆，则跳转到登陆页面。
			if(!Context.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","../login.aspx",0,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			//验证当前用户是否属于超级管理员组，不属于则不允许进行此操作。
			Connection.Open();
			try
			{
				// The authenticated identity name is parsed as a Guid, so a name that is not a
				// Guid throws here and lands in the catch below.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(Context.User.Identity.Name));//当前登陆的用户信息
				//在当前用户登陆且通过检测的情况下使用管理员权限获取当前登陆用户组
				Guid OldUserID = UserConnection.UserID;
				// The empty ID is set around only the group lookup, and the previous ID is put
				// back straight after it.
				UserConnection.UserID = Guid.Empty;
				LoginUserGroupInfo = UserConnection.GetGroupByUser(LoginUserInfo.ID);
				UserConnection.UserID = OldUserID;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","../login.aspx",0,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			// From here on, calls made through UserConnection run as the signed-in user.
			UserConnection.UserID = LoginUserInfo.ID;
			//验证当前用户是否属于超级管理员组，不属于则不允许进行此操作。
			if(!Alrolix.Website.User.GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators,LoginUserGroupInfo))
			{
				MessageBox.Show("操作失败，原因是：您不是“系统管理员组”用户，所以禁止访问此页面。","","",0,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			//验证结束。
			if(!IsPostBack)
			{
				// Enter in the path box clicks the element with id btngoto, and setting
				// returnValue to false stops the browser's own form submit. The file-name box
				// below does the same for btnSave.
				editPath.Attributes["onkeydown"] = "if(event.keyCode == 13){document.getElementById('btngoto').click();event.returnValue=false;}";
				editFileName.Attributes["onkeydown"] = "if(event.keyCode == 13){document.getElementById('btnSave').click();event.returnValue=false;}";
				btnUp.Attributes["onclick"] = "return gotoparent();";
				// The default is the root, written as a single separator. A non-empty "path" query
				// value replaces it.
				CurrentPath.Value = Path.DirectorySeparatorChar.ToString();
				if(Request["path"] != null && Request["path"] != "")
				{
					CurrentPath.Value = Request["path"];
				}
				Bind();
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
			this.Directories.ItemDataBound  += new System.Web.UI.WebControls.DataGridItemEventHandler(this.Directories_ItemDataBound);
			this.Files.ItemDataBound  += new System.Web.UI.WebControls.DataGridItemEventHandler(this.Files_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// 绑定当前目录下的文件夹和文件列表。
		/// </summary>
		void Bind()
		{
			string rootpath = Define.WebStationRootPath;
			string path = CurrentPath.Value;
			// Forward slashes become the platform separator, and leading separators are trimmed
			// before appending to the root. For example, "/img/a" becomes "img\a" and is joined as
			// root + "img\a".
			DirectoryInfo CD = new DirectoryInfo(rootpath + (path.Replace(Path.AltDirectorySeparatorChar.ToString(),Path.DirectorySeparatorChar.ToString())).TrimStart(Path.DirectorySeparatorChar));
			string currentfullpath = CD.FullName;
			// A trailing separator is added so the root folder itself passes the prefix test
			// below.
			if(!currentfullpath.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				currentfullpath += Path.DirectorySeparatorChar;
			}
			// The test is case-insensitive. Any resolved path outside the root, such as one
			// reached through "..", falls back to listing the root.
			if(!currentfullpath.ToLower().StartsWith(Define.WebStationRootPath.ToLower()))
			{
				CD = new DirectoryInfo(Define.WebStationRootPath);
			}
			//绑定目录
			DataTable dt = new DataTable();
			dt.Columns.Add("Name");
			dt.Columns.Add("Path");
			dt.Columns.Add("Files");
			dt.Columns.Add("Directories");
			dt.Columns.Add("CreationTime");
			dt.Columns.Add("LastWriteTime");
			dt.Columns.Add("LastAccessTime");
			dt.Columns.Add("SortNumber");
			DirectoryInfo[] di = CD.GetDirectories();
			int i = 1;
			foreach(DirectoryInfo item in di)
			{
				DataRow dr = dt.NewRow();
				dr["Name"] = item.Name;
				// The substring starts one character before the end of the root, so with a root
				// such as C:\site\ the stored path keeps its leading separator. GetDirectoryName
				// then drops the item's own name, leaving its parent folder.
				dr["Path"] = Path.GetDirectoryName(item.FullName.Substring(Define.WebStationRootPath.Length-1));
				dr["Files"] = item.GetFiles().Length.ToString();
				dr["Directories"] = item.GetDirectories().Length.ToString();
				dr["CreationTime"] = item.CreationTime.ToString();
				dr["LastWriteTime"] = item.LastWriteTime.ToString();
				dr["LastAccessTime"] = item.LastAccessTime.ToString();
				// SortNumber is a 1-based position in the order returned by GetDirectories. The
				// file table restarts it at 1.
				dr["SortNumber"] = i.ToString();
				dt.Rows.Add(dr);
				i ++;
			}
			Directories.DataSource = dt;
			Directories.DataBind();
			//绑定文件
			dt = new DataTable();
			dt.Columns.Add("Name");
			dt.Columns.Add("Path");
			dt.Columns.Add("CreationTime");
			dt.Columns.Add("LastWriteTime");
			dt.Columns.Add("LastAccessTime");
			dt.Columns.Add("Length");
			dt.Columns.Add("ShortLength");
			dt.Columns.Add("Extension");
			dt.Columns.Add("SortNumber");
			FileInfo[] fi = CD.GetFiles();
			{
				i = 1;
				foreach(FileInfo item in fi)
				{
					DataRow dr = dt.NewRow();
					dr["Name"] = item.Name;
					dr["Path"] = Path.GetDirectoryName(item.FullName.Substring(Define.WebStationRootPath.Length-1));
					dr["CreationTime"] = item.CreationTime.ToString();
					dr["LastWriteTime"] = item.LastWriteTime.ToString();
					dr["LastAccessTime"] = item.LastAccessTime.ToString();
					// Length shows a formatted size followed by the exact byte count. ShortLength
					// keeps only the formatted part.
					dr["Length"] = General.ConvertToFileSize(item.Length) + " (" + item.Length.ToString() + " 字节)";
					dr["ShortLength"] = General.ConvertToFileSize(item.Length);
					dr["Extension"] = item.Extension;
					dr["SortNumber"] = i.ToString();
					dt.Rows.Add(dr);
					i ++;
				}
				Files.DataSource = dt;
				Files.DataBind();
			}
			//刷新上一级目录
			CurrentPath.Value = CD.FullName.Substring(Define.WebStationRootPath.Length-1);
			if(CurrentPath.Value == Path.DirectorySeparatorChar.ToString() || CurrentPath.Value == "")
			{
				CurrentPath.Value = Path.DirectorySeparatorChar.ToString();
			}
			else
			{
				CurrentPath.Value = CurrentPath.Value.TrimEnd(Path.DirectorySeparatorChar);
			}
			// The text box shows the path with forward slashes, the same form Bind accepts back.
			editPath.Text = CurrentPath.Value.Replace(Path.DirectorySeparatorChar.ToString(),Path.AltDirectorySeparatorChar.ToString());
			if(CurrentPath.Value == Path.DirectorySeparatorChar.ToString())
			{
				// At the root there is no parent folder, so the up button is disabled.
				btnUp.Enabled = false;
			}
			else
			{
				btnUp.Enabled = true;
			}
		}

		#endregion

		private void Directories_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header, footer and separator rows are skipped, so only data rows get tooltips and
			// scripts.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
			{
				// Cells 0 to 6 follow the directory table's order: name, path, file count, folder
				// count and the three times.
				e.Item.ToolTip = "文件夹名：" + e.Item.Cells[0].Text
					+ "\r\n类型：文件夹"
					+ "\r\n位置：" + e.Item.Cells[1].Text
					+ "\r\n包含：" + e.Item.Cells[2].Text + " 个文件，" + e.Item.Cells[3].Text + " 个文件夹"
					+ "\r\n创建时间：" + e.Item.Cells[4].Text
					+ "\r\n修改时间：" + e.Item.Cells[5].Text
					+ "\r\n访问时间：" + e.Item.Cells[6].Text;
				HyperLink link;
				// Cells 8 and 9 are expected to hold hyperlink columns, and both open the folder
				// named in cell 0. The name is JavaScript-encoded so quotes in it cannot end the
				// script string.
				link = (HyperLink)e.Item.Cells[8].Controls[0];
				link.Text = Server.HtmlEncode(link.Text);
				link.NavigateUrl = "#";
				link.Attributes["onclick"] = "return gotodir('" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[0].Text) + "');";
				link.Style.Add("word-break","break-all");
				link = (HyperLink)e.Item.Cells[9].Controls[0];
				link.NavigateUrl = "#";
				link.Attributes["onclick"] = "return gotodir('" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[0].Text) + "');";
				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
			}
		}

		private void Files_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
			{
				// Here cell 1 is shown as the file type and cell 2 as the location. The cell order
				// comes from the grid's column layout, not from the data table's column order.
				e.Item.ToolTip = "文件名：" + e.Item.Cells[0].Text
					+ "\r\n文件类型：" + e.Item.Cells[1].Text
					+ "\r\n位置：" + e.Item.Cells[2].Text
					+ "\r\n文件大小：" + e.Item.Cells[3].Text
					+ "\r\n创建时间：" + e.Item.Cells[4].Text
					+ "\r\n修改时间：" + e.Item.Cells[5].Text
					+ "\r\n访问时间：" + e.Item.Cells[6].Text;
				HyperLink link;
				link = (HyperLink)e.Item.Cells[8].Controls[0];
				link.NavigateUrl = "#";
				link.Attributes["onclick"] = "return selectfile('" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[0].Text) + "');";
				link.Style.Add("word-break","break-all");
				// The second link sits in cell 11 and calls selectfile with the same encoded file
				// name as the first link.
				link = (HyperLink)e.Item.Cells[11].Controls[0];
				link.NavigateUrl = "#";
				link.Attributes["onclick"] = "return selectfile('" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[0].Text) + "');";
				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
			}
		}
	}
}
