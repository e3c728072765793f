/*
 * Runs the file upload page: after a licence check and a login check it prepares the upload root
 * directory and shows the category named by the id query value, then on button click saves each
 * posted file and records it in the database. One SqlConnection field is shared by the File,
 * FileClass and User helpers built in Page_Load, and each block that uses them opens it and closes
 * it in a finally. The folder GUID is carried from the first request to the click through the
 * CurrentFolder hidden field, and LoginUserInfo, set in Page_Load, supplies the owner ID when
 * files are looked up and added.
 */
namespace Alrolix.Website.WebsiteManagementPlatform
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Drawing.Imaging;
	using System.IO;
	using System.ComponentModel.Design;

	/// <summary>
	/// fileupload 的摘要说明。
	/// </summary>
	public class fileupload : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btn_upload;
		protected System.Web.UI.WebControls.Literal lResultsMessage;
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentFolder;
		/// <summary>
		/// Extensions are listed without the dot and compared case-insensitively; this initial list
		/// is replaced by Define.AcceptedUploadFileTypes in each Page_Load that passes the licence
		/// check, and a null list lifts the type restriction.
		/// </summary>
		private string[] AcceptedUploadFileTypes = new string[]{"zip","rar","jpg","jpeg","jpe","gif","bmp","png","swf","avi","wmv","wma","mp3","doc","xml","txt","rm","rmvb","mpeg","mpeg4"};//允许上传的文件类型，空白不限制。
		protected readonly string FilesRootPath = Define.UserUploadFilesRootPath;
		/// <summary>
		/// -1 means no size limit, because the size check in btn_upload_Click is skipped for this
		/// value.
		/// </summary>
		protected readonly int UploadFileMaxSize = -1;
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		protected Files.File FileConnection = null;
		protected Files.FileClass FileClassConnection = null;
		protected User.User UserConnection = null;
		protected User.UserInfo LoginUserInfo = null;
		protected System.Web.UI.WebControls.Literal lUploadTypes;
		protected System.Web.UI.WebControls.TextBox FileClassName;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The licence is looked up by the request host name; an invalid one replaces the whole
			// response with a registration notice and ends the request, so nothing below runs.
			if (!SerialNumber.GetLicence(System.Web.HttpContext.Current.Request.Url.Host).IsValid)
			{
				Response.Clear();
				Response.Write("<html><body><p>您使用的是试用版，注册成正式用户后才能使用此功能，<a href=\"RegisterProduct.aspx\" target=\"_self\">点击这里进行注册</a>。</p></body></html>");
				Response.End();
				return;
			}

			AcceptedUploadFileTypes = Define.AcceptedUploadFileTypes;
			// All three helpers are given the same Connection, which the code below opens around
			// each use and closes in finally blocks.
			FileConnection = new Website.Files.File(Connection,FilesRootPath);
			FileClassConnection = new Website.Files.FileClass(Connection,FilesRootPath);
			UserConnection = new User.User(Connection);

			if (!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx");
				return;
			}
			Connection.Open();
			// The identity name is parsed as a GUID user ID, so a name that is not a GUID or a
			// failed CheckLogin lands in the catch and sends the user to login.aspx.
			try
			{
				//检查权限是否正确
				LoginUserInfo = UserConnection.CheckLogin(new System.Guid(this.User.Identity.Name));
			}
			catch(Exception exp)
			{
				MessageBox.Show(exp.Message,"","login.aspx");
				return;
			}
			finally
			{
				Connection.Close();
			}
			UserConnection.UserID = LoginUserInfo.ID;
			// The accepted extensions are shown joined by a full-width semicolon, e.g.
			// zip；rar；jpg.
			lUploadTypes.Text = String.Join("；",AcceptedUploadFileTypes);
			// Directory setup and folder naming happen only on the first request; on postbacks
			// CurrentFolder keeps the value written here.
			if (!IsPostBack)
			{
				//初始化目录
				if (!Directory.Exists(FilesRootPath))
				{
					// Each failure writes an error line and leaves Page_Load, which also skips the
					// folder lookup below; the specific exceptions come before the general catch
					// so their cause can be named.
					try
					{
						Directory.CreateDirectory(FilesRootPath);
					}
					catch(IOException )
					{
						lResultsMessage.Text = "<li><img src='images/error.gif' width='20' height='20' /><font color='#ff0000'>创建目录失败！原因是由 path 指定的目录是只读的或不为空。这将导致您无法上传文件。</font></li>";
						return;
					}
					catch(UnauthorizedAccessException )
					{
						lResultsMessage.Text = "<li><img src='images/error.gif' width='20' height='20' /><font color='#ff0000'>创建目录失败！原因是没有足够的权限。这将导致您无法上传文件。</font></li>";
						return;
					}
					catch
					{
						lResultsMessage.Text = "<li><img src='images/error.gif' width='20' height='20' /><font color='#ff0000'>创建目录失败！这将导致您无法上传文件。</font></li>";
						return;
					}
				}
				if (Request["id"] != null)
				{
					// Parsing and re-formatting normalises the id to the Guid default form; a
					// value that is not a GUID throws a FormatException here.
					CurrentFolder.Value  = new System.Guid(Request["id"]).ToString();
					
					// Guid.Empty is shown as the root category without a database lookup; any
					// other ID has its category name fetched.
					if (new System.Guid(CurrentFolder.Value) != System.Guid.Empty)
					{
						Connection.Open();
						try
						{
							FileClassName.Text = FileClassConnection.GetName(new System.Guid(CurrentFolder.Value));
						}
						finally
						{
							Connection.Close();
						}
					}
					else
					{
						FileClassName.Text = "[根分类]";
					}
				}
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
			this.btn_upload.Click += new System.EventHandler(this.btn_upload_Click);
			this.btn_upload.Load +=new EventHandler(btn_upload_Load);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
        
		/// <summary>
		///判断扩展名是否是允许的上传类型。
		/// </summary>
		/// <param name="ExtensionName">扩展名。</param> 
		/// <returns>布尔，允许上传时返回 true，否则返回 false。</returns> 
		/// <remarks>
		/// </remarks>
		private bool IsValidUploadFileType(string ExtensionName)
		{
			//允许上传的文件类型为空，则不限制上传类型。
			if( AcceptedUploadFileTypes == null )
				return true;

			string CheckFileEx;
			// Dots are trimmed from both ends and the text lowercased, so ".JPG" becomes "jpg" and
			// matches; an empty extension matches only an empty entry in the list.
			CheckFileEx = ExtensionName.ToLower().Trim(new char[]{'.'});
			foreach( string _FileType in AcceptedUploadFileTypes )
			{
				if( CheckFileEx == _FileType.ToLower() )
				{
					return true;
				}
			}
			return false;
		}
		private void btn_upload_Load(object sender, System.EventArgs e)
		{
			Button btnOK = sender as Button;
			// Runs on every request when the button loads, attaching the upload component's
			// progress bar to the button and pointing its upload path at the files root.
			Alrolix.WebControls.Upload.Upload up = new Alrolix.WebControls.Upload.Upload();
			up.RegisterProgressBar(btnOK);
			up.UploadPath = FilesRootPath;
		}
		private void btn_upload_Click(object sender, System.EventArgs e)
		{
			// IsValid reflects the page validators; if any fails, nothing is read or saved.
			if (!IsValid)
			{
				return;
			}

			lResultsMessage.Text = "";
			Alrolix.WebControls.Upload.Upload up = new Alrolix.WebControls.Upload.Upload();
			// Collects the files posted through the input named m_file; FullName is a server-side
			// path, deleted below when a file is rejected, and FullNameOnClient is the name the
			// browser sent.
			Alrolix.WebControls.Upload.UploadFileCollection Files = up.GetUploadedFileCollection("m_file");
			int iFileCount = Files.Count;
			int iFileCreate = 0;

			if( iFileCount == 0 )
			{
				lResultsMessage.Text += "<li><img src='images/interjection.gif' width='20' height='20' />没有选择需要上传的文件。您可以单击“浏览”按钮选择上传的文件。</li>";
				return;
			}

			// The connection stays open for the whole loop and is closed in the finally, even when
			// a branch returns early.
			Connection.Open();
			try
			{
				//检查目录是否存在
				if (new System.Guid(CurrentFolder.Value) != System.Guid.Empty)
				{
					// A non-root folder must still exist as a category; if it does not, the whole
					// batch is refused before any file is handled.
					Website.Files.FileClassInfo _FileClassInfo = FileClassConnection.GetFileClassInfo(new System.Guid(CurrentFolder.Value));
					if (_FileClassInfo == null)
					{
						lResultsMessage.Text += "<li><img src='images/error.gif' width='20' height='20' />上传目录不存在。</li>";
						return;
					}
				}
				// Entries with no server path are passed over without a message, but they still
				// count in iFileCount, so the summary counts them as failed.
				foreach ( Alrolix.WebControls.Upload.UploadFile _MyFile in Files )
				{
					//检查文件类型是否允许上传？
					//检查文件大小是否过大？
					//使用客户端的文件名
					//服务器端保存的文件名已经存在时的解决方法
					//重命名文件时使用新名称
					//上传并保存到文件夹
					//添加数据记录
					//操作结果信息
					if( _MyFile != null && _MyFile.FullName != null && _MyFile.FullName != string.Empty )
					{
						// Only the name part of the client path is kept, e.g. C:\docs\a.jpg gives
						// a.jpg and extension .jpg; the checks below run in the order zero length,
						// maximum size, type, and the first that fails decides the message.
						string strFileName = Path.GetFileName(_MyFile.FullNameOnClient);
						string strExtensionName = Path.GetExtension(strFileName);

						//检查文件尺寸是否为0？
						//检查文件尺寸是否过大？
						//检查文件类型是否允许上传？
						if( _MyFile.Length == 0 )
						{
							// The server-side copy at FullName is deleted so a rejected file
							// leaves nothing behind.
							if(File.Exists(_MyFile.FullName))
							{
								File.Delete(_MyFile.FullName);
							}
							lResultsMessage.Text += "<li><img src='images/error.gif' width='20' height='20' />“"+Server.HtmlEncode(_MyFile.FullNameOnClient) + "”无效的文件尺寸。允许上传的文件尺寸不能是 0 字节。上传失败。</li>";
						}
						else if( UploadFileMaxSize != -1 && _MyFile.Length > UploadFileMaxSize )
						{
							if(File.Exists(_MyFile.FullName))
							{
								File.Delete(_MyFile.FullName);
							}
							lResultsMessage.Text += "<li><img src='images/error.gif' width='20' height='20' />“"+Server.HtmlEncode(_MyFile.FullNameOnClient) + "”无效的文件尺寸。允许上传的文件尺寸不能大于 " + UploadFileMaxSize + " 字节。上传失败。</li>";
						}
						else if( !IsValidUploadFileType(strExtensionName) )
						{
							if(File.Exists(_MyFile.FullName))
							{
								File.Delete(_MyFile.FullName);
							}
							lResultsMessage.Text += "<li><img src='images/error.gif' width='20' height='20' />“"+Server.HtmlEncode(_MyFile.FullNameOnClient) + "”禁止上传此类型文件。上传失败。</li>";
						}
						else
						{
							bool blFileNameChange = false;//是否更改文件名。
							//检查是否存在同名文件。
							Website.Files.FileInfo[] _FileInfo = FileConnection.GetFileInfoOfClassIDAndName(LoginUserInfo.ID,new System.Guid(CurrentFolder.Value),strFileName);
							// A record with the same display name for this user and folder forces
							// a new name: a number from 0 to 99998 is inserted before the
							// extension, e.g. report.doc becomes report4821.doc, and the lookup
							// repeats until the name is free.
							if (_FileInfo.Length > 0)
							{
								//使用短文件名加5位随机数
								System.Random rndWork = new Random();
								string strFileNameWithoutExtension = Path.GetFileNameWithoutExtension(strFileName);
								
								do
								{
									strFileName = strFileNameWithoutExtension + rndWork.Next(99999) + strExtensionName;
									_FileInfo = FileConnection.GetFileInfoOfClassIDAndName(LoginUserInfo.ID,new System.Guid(CurrentFolder.Value),strFileName);
								}while(_FileInfo.Length > 0);
								blFileNameChange = true;
							}

							// The display name goes only into the database record; the content is
							// stored under a separate server path that GetNewFileName picks from
							// the extension.
							string LocalSaveFullFile = FileConnection.GetNewFileName(strExtensionName);
							bool blSaveFileResult = false;
							try
							{
								try
								{
									_MyFile.SaveAs(LocalSaveFullFile);
								}
								catch(DirectoryNotFoundException exp)
								{
									lResultsMessage.Text += "<li>“"+Server.HtmlEncode(_MyFile.FullNameOnClient) + "”上传失败，原因是：“" + Server.HtmlEncode(exp.Message) + "”。解决方法：可以尝试给磁盘目录 NETWORK SERVER 用户(Win2003)或 ASPNET 用户(Win2000) 用户读权限。</li>";
									return;
								}
								// The record is added only after the save succeeds; if SaveAs or
								// AddFile throws anything else, the outer catch deletes the saved
								// file so it has no record-less copy on disk.
								FileConnection.AddFile(new System.Guid(CurrentFolder.Value),LoginUserInfo.ID,strFileName,LocalSaveFullFile,DateTime.Now);
								iFileCreate++;
								blSaveFileResult = true;
							}
							catch
							{
								blSaveFileResult = false;
								if(File.Exists(LocalSaveFullFile))
								{
									File.Delete(LocalSaveFullFile);
								}
							}
							if ( blSaveFileResult )
							{
								if (blFileNameChange)
								{
									lResultsMessage.Text += "<li><img src='images/interjection.gif' width='20' height='20' />“"+Server.HtmlEncode(_MyFile.FullNameOnClient) + "”以新的文件名“"+ Server.HtmlEncode(strFileName) + "”上传，上传成功。</li>";
								}
								else
								{
									lResultsMessage.Text += "<li>“"+Server.HtmlEncode(_MyFile.FullNameOnClient) + "”上传成功。</li>";
								}
							}
							else 
							{
								//上传过程发生异常
								if (blFileNameChange)
								{
									lResultsMessage.Text += "<li><img src='images/error.gif' width='20' height='20' />“"+Server.HtmlEncode(_MyFile.FullNameOnClient) + "”以新的文件名“"+ Server.HtmlEncode(strFileName) + "”上传，上传失败。</li>";
								}
								else
								{
									lResultsMessage.Text += "<li><img src='images/error.gif' width='20' height='20' />“"+Server.HtmlEncode(_MyFile.FullNameOnClient) + "”上传失败。</li>";
								}
							}
						}
					}
				}
			}
			finally
			{
				Connection.Close();
			}

			// With 3 files posted and 2 created, the else branch reports 3 in total, 2 succeeded
			// and 1 failed.
			if( iFileCount == iFileCreate )
			{
				lResultsMessage.Text += "<br/><hr/>总共上传 " + iFileCount + " 文件，全部上传成功。";
			}
			else
			{
				lResultsMessage.Text += "<br/><hr/>总共上传 " + iFileCount + " 文件，" + iFileCreate + "成功，" + (iFileCount - iFileCreate) + "失败。";
			}
		}
	}
}
