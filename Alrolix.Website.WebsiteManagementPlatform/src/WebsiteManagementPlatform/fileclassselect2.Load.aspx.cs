/*
 * Page_Load for the file-class selection page. It builds the user and file-class accessors on the
 * shared Connection and sends unauthenticated visitors to login.aspx. Next it loads the logged-in
 * user inside an open connection and takes the current class from the fileclassid query value. It
 * binds data only on the first request.
 */
using System;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// fileclassselect2 的类定义（续）：登陆检查和页面初始化。
	/// </summary>
	public partial class fileclassselect2
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection = new Alrolix.Website.User.User(Connection);
			FileClassConnection = new Alrolix.Website.Files.FileClass(Connection, FilesRootPath);
			//如果用户还未登陆，则跳转到登陆页面。
			if( !Context.User.Identity.IsAuthenticated )
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",0,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			//获取当前登陆的用户信息。
			Connection.Open();
			try
			{
				// The identity name is parsed as a Guid; a bad name or a failed CheckLogin shows
				// the message, and finally still closes the connection.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(Context.User.Identity.Name));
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
			// Runs only after a successful login, so LoginUserInfo is set here.
			UserConnection.UserID = LoginUserInfo.ID;
			//当前分类：“上一级”等链接用参数 fileclassid 指定，缺省为根分类。
			if( Request["fileclassid"] != null && Request["fileclassid"] != "" )
			{
				try
				{
					// A malformed fileclassid is silently ignored, and CurrentFileClassID keeps
					// whatever value it already had.
					CurrentFileClassID = new Guid(Request["fileclassid"]);
				}
				catch{}
			}
			if( !IsPostBack )
			{
				ReDatabind();
			}
		}
	}
}
