/*
 * Lets a member of the Administrators group browse the subfolders under the website root.
 * Page_Load authenticates, loads the user and their groups, rejects non-administrators, and on the
 * first request takes the start path from the path query value, defaulting to the root separator.
 * Bind maps CurrentPath onto a folder under Define.WebStationRootPath and falls back to the root
 * when the resolved path lies outside it. It fills a DataGrid with one row per subfolder and
 * writes the normalized relative path back into the hidden field and the text box.
 * Directories_ItemDataBound then adds tooltips and client-side navigation links to each row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.User;

namespace Alrolix.Website.WebsiteManagementPlatform.Tools
{
	/// <summary>
	/// BrowseDirectory2 的摘要说明。
	/// </summary>
	public class BrowseDirectory2 : Page
	{
		protected System.Web.UI.WebControls.TextBox editPath;
		protected System.Web.UI.WebControls.Button btnUp;
		protected System.Web.UI.WebControls.DataGrid Directories;
		/// <summary>
		/// Hidden field carrying the root-relative folder path between requests; Bind both reads
		/// and rewrites it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentPath;
		protected SqlConnection Connection = Define.CreateConnection ();
		protected Alrolix.Website.User.User UserConnection = null;
		protected UserInfo LoginUserInfo = null;
		protected GroupInfo[] LoginUserGroupInfo = null;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			UserConnection = new Alrolix.Website.User.User(Connection);

			if(User.Identity.IsAuthenticated == false)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","",@"../login.aspx",MessageBox.MessageBoxButtons.Yes,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}

			Connection.Open();
			try
			{
				LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));

				// 获得登陆用户的组信息
				Guid old_id = UserConnection.UserID;
				UserConnection.UserID = Guid.Empty;
				LoginUserGroupInfo = UserConnection.GetGroupByUser(LoginUserInfo.ID);
				UserConnection.UserID = old_id;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","../login.aspx",MessageBox.MessageBoxButtons.Yes,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			UserConnection.UserID = LoginUserInfo.ID;

			// Users outside the Administrators group see a refusal message and the method returns
			// before anything is bound.
			if(GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators,LoginUserGroupInfo) == false)
			{
				// 登陆用户不属于系统管理员组
				MessageBox.Show("操作失败，原因是：您不是“系统管理员组”用户，所以禁止访问此页面。","","",MessageBox.MessageBoxButtons.Yes,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}

            // Binding happens only on the first request; postbacks are not rebound here.
            if(!IsPostBack)
			{
				// Enter in the path box clicks the element with id btngoto and cancels the default
				// action; btnUp runs the client function gotoparent.
				editPath.Attributes["onkeydown"] = "if(event.keyCode == 13){document.getElementById('btngoto').click();event.returnValue=false;}";
				btnUp.Attributes["onclick"] = "return gotoparent();";
				CurrentPath.Value = Path.DirectorySeparatorChar.ToString();

				if(Request["path"] != null && Request["path"] != "")
				{
					CurrentPath.Value = Request["path"];
				}
				// 绑定数据
				Bind();
			}
		}

		private void Bind()
		{
			
			// WebStationRootPath 是网站根目录地址
			string rootpath = Define.WebStationRootPath;
			string dir = CurrentPath.Value;

			// Forward slashes become the platform separator and leading separators are trimmed so
			// the relative path appends to rootpath; e.g. "/images/" becomes "images\" on Windows.
			DirectoryInfo di = new DirectoryInfo(rootpath + dir.Replace(Path.AltDirectorySeparatorChar.ToString(),Path.DirectorySeparatorChar.ToString()).TrimStart(Path.DirectorySeparatorChar));
			// FullName resolves ".." segments, so the prefix check below compares the resolved
			// target.
			dir = di.FullName;
			if(!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				// 验证是否以反斜杠结尾
				dir += Path.DirectorySeparatorChar;
			}

			// Case-insensitive comparison against the root; a resolved path outside it is replaced
			// by the root itself.
			if(!dir.ToLower().StartsWith(Define.WebStationRootPath.ToLower()))
			{
				// 指定的目录不属于网站根目录
				di = new DirectoryInfo(Define.WebStationRootPath);	// 重新赋值的目录
			}

			DataTable sd = new DataTable();
			sd.Columns.Add("Name");
			sd.Columns.Add("Path");
			sd.Columns.Add("Files");
			sd.Columns.Add("Directories");
			sd.Columns.Add("CreationTime");
			sd.Columns.Add("LastWriteTime");
			sd.Columns.Add("LastAccessTime");
			sd.Columns.Add("SortNumber");

			// Only subfolders are listed; SortNumber numbers them from 1 in the order
			// GetDirectories returns them.
			DirectoryInfo[] subdir = di.GetDirectories();
			int i = 1;
			foreach(DirectoryInfo sub in subdir)
			{
				DataRow dr = sd.NewRow();
				dr["Name"] = sub.Name;
				// Cutting at root length minus one keeps the leading separator, and
				// GetDirectoryName drops the folder's own name, leaving the parent's relative
				// path; e.g. with root C:\site\ and folder C:\site\a\b this yields \a.
				dr["Path"] = Path.GetDirectoryName(sub.FullName.Substring(Define.WebStationRootPath.Length - 1));
				dr["Files"] = sub.GetFiles().Length.ToString();
				dr["Directories"] = sub.GetDirectories().Length.ToString();
				dr["CreationTime"] = sub.CreationTime.ToString();
				dr["LastWriteTime"] = sub.LastWriteTime.ToString();
				dr["LastAccessTime"] = sub.LastAccessTime.ToString();
				dr["SortNumber"] = i.ToString();
				sd.Rows.Add(dr);
				i++;
			}

			Directories.DataSource = sd;
			Directories.DataBind();

			
			// Same cut as the Path column, giving the relative path of the folder actually listed
			// after any fallback; the root yields the separator alone, while other paths lose
			// their trailing separator.
			CurrentPath.Value = di.FullName.Substring(Define.WebStationRootPath.Length - 1);
			if(CurrentPath.Value == Path.DirectorySeparatorChar.ToString() || CurrentPath.Value == "")
			{
				// 表示根目录
				CurrentPath.Value = Path.DirectorySeparatorChar.ToString();
			}
			else
			{
				CurrentPath.Value = CurrentPath.Value.TrimEnd(Path.DirectorySeparatorChar);
			}

			// The text box shows the path with forward slashes, e.g. \a\b as /a/b.
			editPath.Text = CurrentPath.Value.Replace(Path.DirectorySeparatorChar.ToString(),Path.AltDirectorySeparatorChar.ToString());

			// At the root there is no parent to go up to, so btnUp is disabled.
			if(CurrentPath.Value == Path.DirectorySeparatorChar.ToString())
			{
				btnUp.Enabled = false;
			}
			else
			{
				btnUp.Enabled = true;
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
			this.Directories.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.Directories_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Directories_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header, footer and separator rows are skipped; only data and edit rows get tooltips
			// and links.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
			{
				// Builds a multi-line tooltip from cells 0 to 6, labeled as name, location, file
				// and folder counts and the three times.
				e.Item.ToolTip = "文件夹名：" + e.Item.Cells[0].Text + "\r\n类型：文件夹\r\n位置：" + e.Item.Cells[1].Text + "\r\n包含：" + e.Item.Cells[2].Text + " 个文件，" + e.Item.Cells[3].Text + " 个文件夹\r\n创建时间：" + e.Item.Cells[4].Text + "\r\n修改时间：" + e.Item.Cells[5].Text + "\r\n访问时间：" + e.Item.Cells[6].Text;
				HyperLink hl;
				// Cells 8, 9 and 10 must each hold a HyperLink as their first control, or these
				// casts throw.
				hl = (HyperLink)e.Item.Cells[8].Controls[0];
				hl.Text = Server.HtmlEncode(hl.Text);
				// Cell 3 is the subfolder count; only folders that contain subfolders get a
				// gotodir click handler on the name link.
				if(e.Item.Cells[3].Text!="0")
				{
					hl.NavigateUrl = "#";
					hl.Attributes["onclick"] = "return gotodir('" + e.Item.Cells[0].Text + "');";
				}
				hl.Style.Add("word-break","break-all");
				
				hl = (HyperLink)e.Item.Cells[9].Controls[0];
				// In cell 9, folders with no subfolders have the link disabled instead of wired to
				// gotodir.
				if(e.Item.Cells[3].Text=="0")
				{
					hl.Enabled = false;
				}
				else
				{
					hl.NavigateUrl = "#";
					hl.Attributes["onclick"] = "return gotodir('" + e.Item.Cells[0].Text + "');";
				}
				
				// Every data row's cell 10 link calls returndir with the folder name.
				hl = (HyperLink)e.Item.Cells[10].Controls[0];
				hl.NavigateUrl = "#";
				hl.Attributes["onclick"] = "return returndir('" + e.Item.Cells[0].Text + "');";
				// Highlights the row while the pointer is over it and clears the color when it
				// leaves.
				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
			}
		}
	}
}
