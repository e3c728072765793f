/*
 * Page_Load for the file manager. It creates the file and folder accessors, then rejects
 * unauthenticated visitors. It resolves the logged-in user's ID with the connection opened and
 * always closed. On the first request it starts the view at the root folder.
 */
using System;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// filemanage 的类定义（续）：登陆检查和页面初始化。
	/// </summary>
	public partial class filemanage
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.file = new Alrolix.Website.Files.File(this.Connection, this.FilesRootPath);
			this.fileClass = new Alrolix.Website.Files.FileClass(this.Connection, this.FilesRootPath);
			//如果用户还未登陆，则跳转到登陆页面。
			if (!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx");
				return;
			}
			//获取当前登陆的用户，文件和文件夹都按此用户操作。
			Alrolix.Website.User.User UserConnection = new Alrolix.Website.User.User(this.Connection);
			this.Connection.Open();
			try
			{
				// Only the ID is kept; a non-Guid identity name or a CheckLogin failure goes to
				// the catch and sends the user to login.aspx.
				this.LoginUserID = UserConnection.CheckLogin(new Guid(this.User.Identity.Name)).ID;
			}
			catch(Exception exp)
			{
				MessageBox.Show(exp.Message,"","login.aspx");
				return;
			}
			finally
			{
				this.Connection.Close();
			}
			if (!this.IsPostBack)
			{
				//从根文件夹开始显示。
				this.CurrentFolder.Value = Alrolix.Website.Files.FileClass.RootID.ToString();
				// CurrentFolder must be set first, because DisplayView is called right after it.
				this.DisplayView();
			}
		}
	}
}
