/*
 * Lets a logged-in member of the administrators group browse folders under the site root and pick
 * a file. Page_Load checks sign-in, loads the user and their groups from the database, and checks
 * group membership. On the first request only, it sets up the client-side handlers, takes the
 * starting folder from the "path" query value and calls Bind. Bind resolves the hidden CurrentPath
 * against the site root, falling back to the root, then fills the folder and file grids and writes
 * back a normalized path. The two ItemDataBound handlers turn each grid row into a tooltip plus
 * links that call the client functions gotodir and returnfile.
 */
namespace Alrolix.Website.WebsiteManagementPlatform.Tools
{
	using System;
	using System.Data;
	using System.IO;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		选择服务器文件
	/// </summary>
	public class OpenFile2 : System.Web.UI.Page 
	{
		protected System.Web.UI.WebControls.TextBox editPath;
		protected System.Web.UI.WebControls.Button btnUp;
		protected System.Web.UI.WebControls.DataGrid Directories;
		/// <summary>
		/// Holds the current folder relative to the site root; Bind reads it to choose the folder
		/// and then overwrites it with the normalized result.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentPath;
		protected System.Web.UI.WebControls.DataGrid Files;

		#region 初始化用户管理系统
		/// <summary>
		/// 当前会话数据库连接
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();
		/// <summary>
		/// 获取当前系统的用户典
		/// </summary>
		protected User.User UserConnection = null;
		/// <summary>
		/// 当前用户信息
		/// </summary>
		protected User.UserInfo LoginUserInfo = null;
		/// <summary>
		/// 当前用户所在的组信息
		/// </summary>
		protected User.GroupInfo[] LoginUserGroupInfo = null;
		#endregion

		#region Page_Load(页面加载事件)
		/// <summary>
		///  页面加载事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection = new User.User(Connection);
			#region -如果用户未登陆-
			if(!User.Identity.IsAuthenticated)
			{
				// Shows the message with the login page as its target, then returns so no database
				// or file work runs for anonymous requests.
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "../login.aspx", 0, MessageBox.MessageBoxIcon.Information, "确定");
				return;
			}
			#endregion
			#region -初始化数据库会话-
			// The finally block closes the connection even when the catch returns early.
			Connection.Open();
			try
			{
				// The authenticated name is parsed as a Guid, so a name in any other format throws
				// and lands in the catch below.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
				Guid TempUserID = UserConnection.UserID;
				UserConnection.UserID = Guid.Empty; //获取当前登陆用户所在的用户组时的用户ID必须是Guid.Empty来避免权限不够。
				LoginUserGroupInfo = UserConnection.GetGroupByUser(LoginUserInfo.ID);
				UserConnection.UserID = TempUserID; //还原为需要的用户ID
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "", "../login.aspx", 0, MessageBox.MessageBoxIcon.Information, "确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			// After the groups are loaded, the connection object acts as the logged-in user for
			// any later calls.
			UserConnection.UserID = LoginUserInfo.ID;
			#endregion
			
			#region -判断用户是否是系统管理员-
			bool IsSystemAdministrator = Alrolix.Website.User.GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators, LoginUserGroupInfo);
			#endregion

			if(IsSystemAdministrator)
			{
				#region -第一次加载页面时，初始化页面-
				// Only the first request binds the grids; postbacks skip this block and call Bind
				// nowhere else.
				if(!IsPostBack)
				{
					// Pressing Enter in the path box clicks the element with id 'btngoto' and
					// cancels the browser's default form submission.
					editPath.Attributes["onkeydown"] = "if(event.keyCode == 13){document.getElementById('btngoto').click();event.returnValue=false;}";
					this.btnUp.Attributes["onclick"] = "return gotoparent();";
					// The default is the root separator, and a non-empty "path" query value
					// replaces it.
					CurrentPath.Value = Path.DirectorySeparatorChar.ToString();
					if(Request["path"] != null && Request["path"] != "")
						CurrentPath.Value = Request["path"];
					Bind();
				}
				#endregion
			}
			else
			{
				MessageBox.Show("操作失败，原因是：您不是“系统管理员组”用户，所以禁止访问此页面。", "", "", 0, MessageBox.MessageBoxIcon.Information, "确定");
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码 
		/// <summary>
		/// The handlers are wired in InitializeComponent before base.OnInit, so Page_Load is
		/// subscribed before the Load event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// 设计器支持所必需的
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
			this.Files.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.Files_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region Bind(绑定文件夹信息)
		/// <summary>
		/// 绑定文件夹信息
		/// </summary>
		private void Bind()
		{
			string basepath = Define.WebStationRootPath;  //站点根路径.
			string path = CurrentPath.Value;  //相对文件目录.
			// Forward slashes become the platform separator, and leading separators are trimmed so
			// the relative part appends to the root without a doubled separator, e.g. "/img/a"
			// becomes "img\a" on Windows. DirectoryInfo then resolves this to an absolute
			// FullName.
			DirectoryInfo dirInfo = new DirectoryInfo(basepath + path.Replace(Path.AltDirectorySeparatorChar.ToString(), Path.DirectorySeparatorChar.ToString()).TrimStart(Path.DirectorySeparatorChar));
			string name = dirInfo.FullName;
			// Adding a trailing separator lets the root itself, resolved without one, still pass
			// the prefix test below.
			if(!name.EndsWith(Path.DirectorySeparatorChar.ToString()))
				name = name + Path.DirectorySeparatorChar;
			// The comparison ignores case. Any resolved folder that does not exist or does not
			// start with the site root falls back to the root.
			if(!dirInfo.Exists || !name.ToLower().StartsWith(Define.WebStationRootPath.ToLower()))
				dirInfo = new DirectoryInfo(Define.WebStationRootPath);

			#region -绑定文件夹-
			DataTable DirectoryDataTable = new DataTable();
			DirectoryDataTable.Columns.Add("Name");
			DirectoryDataTable.Columns.Add("Path");
			DirectoryDataTable.Columns.Add("Files");
			DirectoryDataTable.Columns.Add("Directories");
			DirectoryDataTable.Columns.Add("CreationTime");
			DirectoryDataTable.Columns.Add("LastWriteTime");
			DirectoryDataTable.Columns.Add("LastAccessTime");
			DirectoryDataTable.Columns.Add("SortNumber");
			// Only the immediate subfolders are listed, in the order GetDirectories returns them.
			DirectoryInfo[] dirs = dirInfo.GetDirectories();
			int DirectorySortNumber = 1;
			foreach(DirectoryInfo di in dirs)
			{
				DataRow dr = DirectoryDataTable.NewRow();
				dr["Name"] = di.Name;
				// Cutting at root length minus one keeps the leading separator when the root ends
				// with one, e.g. root "C:\site\" and "C:\site\img\a" give "\img\a", whose
				// directory name is "\img".
				dr["Path"] = Path.GetDirectoryName(di.FullName.Substring(Define.WebStationRootPath.Length - 1));
				// These counts cover only the folder's direct children; the tooltip reads them
				// from cells 2 and 3.
				dr["Files"] = di.GetFiles().Length.ToString();
				dr["Directories"] = di.GetDirectories().Length.ToString();
				dr["CreationTime"] = di.CreationTime.ToString();
				dr["LastWriteTime"] = di.LastWriteTime.ToString();
				dr["LastAccessTime"] = di.LastAccessTime.ToString();
				// Numbers start at 1 and follow enumeration order.
				dr["SortNumber"] = DirectorySortNumber.ToString();
				DirectoryDataTable.Rows.Add(dr);
				DirectorySortNumber++;
			}
			Directories.DataSource = DirectoryDataTable;
			Directories.DataBind();
			#endregion

			#region -绑定文件-
			DataTable FileDataTable = new DataTable();
			FileDataTable.Columns.Add("Name");
			FileDataTable.Columns.Add("Path");
			FileDataTable.Columns.Add("CreationTime");
			FileDataTable.Columns.Add("LastWriteTime");
			FileDataTable.Columns.Add("LastAccessTime");
			FileDataTable.Columns.Add("Length");
			FileDataTable.Columns.Add("ShortLength");
			FileDataTable.Columns.Add("Extension");
			FileDataTable.Columns.Add("SortNumber");
			FileInfo[] fileinfos = dirInfo.GetFiles();
			int FileSortNumber = 1;
			foreach(FileInfo f in fileinfos)
			{
				DataRow dr = FileDataTable.NewRow();
				dr["Name"] = f.Name;
				dr["Path"] = Path.GetDirectoryName(f.FullName.Substring(Define.WebStationRootPath.Length - 1));
				dr["CreationTime"] = f.CreationTime.ToString();
				dr["LastWriteTime"] = f.LastWriteTime.ToString();
				dr["LastAccessTime"] = f.LastAccessTime.ToString();
				// Combines the readable size with the exact byte count, e.g. a readable size
				// followed by "(2048 字节)".
				dr["Length"] = General.ConvertToFileSize(f.Length) + " (" + f.Length + " 字节)";
				dr["ShortLength"] = General.ConvertToFileSize(f.Length);
				dr["Extension"] = f.Extension;
				dr["SortNumber"] = FileSortNumber.ToString();
				FileDataTable.Rows.Add(dr);
				FileSortNumber++;
			}
			Files.DataSource = FileDataTable;
			Files.DataBind();
			#endregion

			#region -处理变量-
			// Same root-relative cut as the rows above, applied to the folder actually listed
			// after any fallback.
			this.CurrentPath.Value = dirInfo.FullName.Substring(Define.WebStationRootPath.Length - 1);
			if(this.CurrentPath.Value == Path.DirectorySeparatorChar.ToString() || this.CurrentPath.Value == "")
			{
				this.CurrentPath.Value = Path.DirectorySeparatorChar.ToString();
			}
			else
			{
				// Subfolders lose their trailing separator, e.g. "\img\" becomes "\img", while the
				// root stays a single separator.
				this.CurrentPath.Value = this.CurrentPath.Value.TrimEnd(Path.DirectorySeparatorChar);
			}
			// The box shows forward slashes, e.g. "\img\a" appears as "/img/a".
			this.editPath.Text = this.CurrentPath.Value.Replace(Path.DirectorySeparatorChar.ToString(),Path.AltDirectorySeparatorChar.ToString());
			#endregion

			#region -文件夹按扭处理-
			// Going up is disabled only at the root.
			if(this.CurrentPath.Value == Path.DirectorySeparatorChar.ToString())
			{
				btnUp.Enabled = false;
			}
			else
			{
				btnUp.Enabled = true;
			}
			#endregion
		}
		#endregion

		#region Directories_ItemDataBound(绑定文件夹信息)
		/// <summary>
		/// 绑定文件夹信息
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Directories_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Only data rows are handled; header, footer and other row types are skipped.
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.SelectedItem)
			{
				// The cell indices here must match the grid's column order for the tooltip labels
				// to line up.
				e.Item.ToolTip = "文件夹名：" + e.Item.Cells[0].Text + "\r\n" +
								"类型：文件夹" + "\r\n" +
								"位置：" + e.Item.Cells[1].Text + "\r\n" +
								"包含：" + e.Item.Cells[2].Text + " 个文件，" + e.Item.Cells[3].Text + " 个文件夹" + "\r\n" +
								"创建时间：" + e.Item.Cells[4].Text + "\r\n" +
								"修改时间：" + e.Item.Cells[5].Text + "\r\n" +
								"访问时间：" + e.Item.Cells[6].Text;
				
				// The link in cell 8 is cast directly, so that cell's first control must be a
				// HyperLink.
				HyperLink nudlink = (HyperLink)e.Item.Cells[8].Controls[0];
				nudlink.Text = Server.HtmlEncode(nudlink.Text);
				nudlink.NavigateUrl = "#";
				// The folder name from cell 0 is encoded as a JavaScript string before being
				// placed inside the quotes, and the handler's return value decides whether the "#"
				// navigation goes ahead.
				nudlink.Attributes["onclick"] = "return gotodir('" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[0].Text) + "');"; 
				nudlink.Style.Add("word-break","break-all");

				HyperLink selectlink = (HyperLink)e.Item.Cells[9].Controls[0];
				selectlink.NavigateUrl = "#";
				selectlink.Attributes["onclick"] = "return gotodir('" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[0].Text) + "');"; 

				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
			}
		}
		#endregion

		#region Files_ItemDataBound(绑定文件信息)
		/// <summary>
		/// 绑定文件信息
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Files_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.SelectedItem)
			{
				e.Item.ToolTip = "文件名：" + e.Item.Cells[0].Text + "\r\n" +
								"文件类型：" + e.Item.Cells[1].Text + "\r\n" +
								"位置：" + e.Item.Cells[2].Text + "\r\n" +
								"文件大小：" + e.Item.Cells[3].Text + "\r\n" +
								"创建时间：" + e.Item.Cells[4].Text + "\r\n" +
								"修改时间：" + e.Item.Cells[5].Text + "\r\n" +
								"访问时间：" + e.Item.Cells[6].Text;

				// The file grid uses cells 8 and 11 for its links, a different layout from the
				// folder grid.
				HyperLink nudlink = (HyperLink)e.Item.Cells[8].Controls[0];
				nudlink.NavigateUrl = "#";
				// Clicking passes the file name from cell 0 to returnfile, encoded the same way as
				// folder names.
				nudlink.Attributes["onclick"] = "return returnfile('" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[0].Text) + "');"; 
				nudlink.Style.Add("word-break","break-all");

				HyperLink selectlink = (HyperLink)e.Item.Cells[11].Controls[0];
				selectlink.NavigateUrl = "#";
				selectlink.Attributes["onclick"] = "return returnfile('" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[0].Text) + "');"; 

				e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
			}
		}
		#endregion
	}
}
