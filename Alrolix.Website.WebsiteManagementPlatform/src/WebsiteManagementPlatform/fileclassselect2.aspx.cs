/*
 * A picker for upload-file classes. For the logged-in user it lists the subclasses of the current
 * class, shows the current path and a link up to the parent, and can add a root row at the top.
 * ReDatabind reads LoginUserInfo, FileClassConnection and CurrentFileClassID, so all three must be
 * set before it runs. ItemDataBound then wires each row's link to the client-side selectfileclass
 * function, passing the class ID and name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.User;
using Alrolix.Website.Log;
using Alrolix.Website.Files;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// fileclassselect2 的摘要说明。
	/// </summary>
	public partial class fileclassselect2 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dg_NewsClass;
		protected System.Web.UI.WebControls.Button btnRefresh;
		protected System.Web.UI.WebControls.TextBox editCurrentPath;
		protected System.Web.UI.WebControls.HyperLink imgbtnUp;

		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();//连接对象
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected Alrolix.Website.Files.FileClass FileClassConnection=null;
		protected readonly string FilesRootPath = Define.UserUploadFilesRootPath;	//文件根目录

		/// <summary>
		/// Starts at the file-class root until it is changed.
		/// </summary>
		protected Guid CurrentFileClassID = Alrolix.Website.Files.FileClass.RootID;	//当前操作的分类ID

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.dg_NewsClass.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dg_NewsClass_ItemDataBound);			
			this.Load += new System.EventHandler(this.Page_Load);


		}
		#endregion

		/// <summary>
		/// 绑定子分类列表。
		/// </summary>
		private void ReDatabind()
		{
			//读取数据
			FileClassInfo[] fileClassInfos = null;
			FileClassInfo fileClassInfo_Cur = null;
			Connection.Open();
			// There is no catch here: a failure propagates to the caller, and the finally still
			// closes the connection.
			try
			{
				fileClassInfos = FileClassConnection.GetSubFileClassInfo(LoginUserInfo.ID, this.CurrentFileClassID);
				fileClassInfo_Cur = FileClassConnection.GetFileClassInfo(CurrentFileClassID);
				// The full-width backslash is both the separator passed in and the prefix, so the
				// path shown begins with that character.
				this.editCurrentPath.Text = @"＼" + FileClassConnection.GetFileClassPath(CurrentFileClassID, @"＼");
			}
			finally
			{
				Connection.Close();
			}
			DataTable FileClass_DT = FileClassInfo.ConvertToDataTable(fileClassInfos);
			// The up link is hidden at the root or when the current class was not found. Otherwise
			// it reopens this page on the parent with showroot=true, so the parent's list also
			// offers the root row.
			if( CurrentFileClassID == Alrolix.Website.News.NewsClass.RootID || fileClassInfo_Cur == null )
			{
				this.imgbtnUp.Visible = false;
			}
			else
			{
				this.imgbtnUp.Visible = true;
				this.imgbtnUp.NavigateUrl = "fileclassselect2.aspx?showroot=true&fileclassid=" + fileClassInfo_Cur.ParentID;
			}
			//检查是否需要在列表中加入分类根目录。
			if( Request["showroot"] != null && Request["showroot"] != "" )
			{
				//检查是否加入分类根目录。
				bool showroot=false;
				// A value bool.Parse rejects, such as showroot=yes, is swallowed and leaves
				// showroot false, so no root row is added.
				try
				{
					showroot=bool.Parse(Request["showroot"]);
				}
				catch{}
				if( showroot )
				{
					string rootname="[根分类]";
					// The default root label is used unless a non-empty rootname is given in the
					// query string.
					if( Request["rootname"] != null && Request["rootname"] != "" )
					{
						rootname=Request["rootname"];
					}
					DataRow newRow=FileClass_DT.NewRow();
					newRow["ID"]=Alrolix.Website.News.NewsClass.RootID.ToString();
					newRow["ParentID"]=Guid.Empty.ToString();
					newRow["OwnerID"]=Guid.Empty.ToString();
					newRow["Name"]=rootname;
					newRow["CreateTime"]=DateTime.Now;
					// Inserting at index 0 puts the root row first. Its ID is the root ID that
					// ItemDataBound looks for when bolding the row.
					FileClass_DT.Rows.InsertAt(newRow, 0);
				}
			}
			//绑定
			dg_NewsClass.DataSource = FileClass_DT;
			dg_NewsClass.DataBind();
		}

		private void dg_NewsClass_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem )
			{
				// Cell 0 must hold Guid text, or the constructor throws. The root row is bolded,
				// and its manage link is hidden when the list is already showing the root.
				if( new Guid(e.Item.Cells[0].Text) == Alrolix.Website.News.NewsClass.RootID )
				{
					//黑体
					e.Item.Font.Bold = true;
					if( this.CurrentFileClassID == Alrolix.Website.News.NewsClass.RootID )
					{
						//“管理此分类”链接不可用
						HyperLink hLink_Manage = (HyperLink)e.Item.Cells[2].Controls[0];
						hLink_Manage.Visible = false;
					}
				}
				//启用＂详细设置＂
				HyperLink hLink_ShowDetail = (HyperLink)e.Item.Cells[3].Controls[0];
				// The raw name is JavaScript-string-encoded for the link before the next line
				// HTML-encodes the cell text. Swapping the order would double-encode the name
				// passed to selectfileclass.
				hLink_ShowDetail.NavigateUrl = "javascript:selectfileclass('" + e.Item.Cells[0].Text + @"', '" + HttpUtility.JavaScriptStringEncode(e.Item.Cells[1].Text) + @"');";
				e.Item.Cells[1].Text = Server.HtmlEncode(e.Item.Cells[1].Text);
				//DataGrid 鼠标滑过效果
				e.Item.Attributes["onmouseover"]="this.style.backgroundColor='#99ccff'";
				e.Item.Attributes["onmouseout"]="this.style.backgroundColor=''";
				
			}
		}

		/// <summary>
		/// 刷新主窗口\分类列表。
		/// </summary>
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			//重新绑定分类列表
			ReDatabind();
		}
	}
}
