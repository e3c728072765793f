/*
 * Runs a server-side file browser over a per-user upload library, where folders and files are
 * database records handled through the fileClass and file objects. The current folder travels
 * between postbacks as a Guid string in the CurrentFolder hidden field, and Guid.Empty stands for
 * the root. Each button handler checks hidden-field input, opens the data object it needs, makes
 * one change (upload, delete, rename, create a folder, climb one level or jump to a date folder),
 * closes the object and then calls DisplayView. DisplayView reads the current folder's subfolders
 * and files and rebuilds GalleryPanel as clickable tiles in the chosen ViewType layout. The tiles
 * wire page-script handlers that receive ids, names and media sizes, and results and errors go to
 * the ResultsMessage label as HTML fragments.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Alrolix;
using Alrolix.Website.Files;
using Alrolix.WebControls.Upload;
namespace Alrolix.Website.WebsiteManagementPlatform
{
	public partial class ftb_imagegallery1 : System.Web.UI.Page
	{
		/// <summary>
		/// Container that DisplayView clears and refills with one tile per folder and per file on
		/// every call, so nothing added to it survives a redraw.
		/// </summary>
		protected System.Web.UI.WebControls.Panel GalleryPanel;
		protected System.Web.UI.WebControls.Button UploadImage;
		protected System.Web.UI.HtmlControls.HtmlInputImage imgbtnUp;
		/// <summary>
		/// Hidden field carrying the Guid text of the tile last selected on the client; an empty
		/// value means no selection, and delete and rename parse it with new Guid, which throws on
		/// any other text.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentSelectedFile;
		/// <summary>
		/// Receives HTML fragments, with errors wrapped in red font tags, so whatever is assigned
		/// here is emitted as markup rather than plain text.
		/// </summary>
		protected System.Web.UI.WebControls.Label ResultsMessage;
		/// <summary>
		/// When checked, an upload whose name already exists in the target folder gets a random
		/// numeric suffix instead of being refused.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbAllowChangeName;
		/// <summary>
		/// Hidden field holding the name the user typed; folder creation and rename both read it
		/// and reset it to an empty string after each attempt so a later postback does not reuse
		/// it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden CreatFolder;
		/// <summary>
		/// Hidden field holding the current folder's Guid as text, with Guid.Empty for the root;
		/// almost every handler and DisplayView parse it with new Guid, so it has to hold valid
		/// Guid text on each postback.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentFolder;
		protected System.Web.UI.HtmlControls.HtmlInputButton Refresh;
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentSelectedName;
		/// <summary>
		/// Holds the text of a boolean telling whether the selection is a folder; it is read with
		/// bool.Parse, which accepts only "true" or "false" in any letter case.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden selectedIsDirectory;
		protected System.Web.UI.WebControls.TextBox editCurrentPath;
		/// <summary>
		/// Its SelectedValue goes through int.Parse and a cast to ViewType, so the item values are
		/// expected to be the enum's numbers 0 to 3.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlViewType;
		/// <summary>
		/// Owner id passed to every per-user lookup, insert and folder removal below, so listings
		/// and name checks are scoped to this user.
		/// </summary>
		private Guid LoginUserID;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnRename;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnCreatDirectory;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnCreatDirectoryWithDate;
		protected System.Web.UI.WebControls.Button DeleteImage;
		/// <summary>
		/// Data-access object for file records; it starts as null and the handlers call Open on it,
		/// so it needs an instance before any event handler runs, and each use here is bracketed by
		/// Open and Close.
		/// </summary>
		protected Alrolix.Website.Files.File file=null;
		/// <summary>
		/// Data-access object for folder records, used with the same Open and Close bracketing
		/// around each call.
		/// </summary>
		protected Alrolix.Website.Files.FileClass fileClass=null;
		/// <summary>
		/// Extensions accepted for upload, written in lower case without the dot because
		/// IsValidUploadFileType compares them that way; if the array is null, every extension
		/// passes.
		/// </summary>
		private string[] AcceptedUploadFileTypes={"zip","rar","jpg","jpeg","jpe","gif","bmp","png","swf","avi","wmv","wma","mp3","doc","xml","txt","rm","rmvb","mpeg","mpeg4"};//允许上传的文件类型
		/// <summary>
		/// Extensions treated as raster images; DisplayView loads only these with System.Drawing to
		/// read their pixel size.
		/// </summary>
		private readonly string[] AcceptedImageFileTypes={"jpg","jpeg","jpe","gif","bmp","png"};
		/// <summary>
		/// 文件存放总目录
		/// </summary>
		protected readonly string FilesRootPath=Define.UserUploadFilesRootPath;
		/// <summary>
		/// 允许上传文件的最大尺寸。如果设置为 -1 为不限制。单位：字节。
		/// </summary>
		protected readonly int UploadFileMaxSize=-1;
		/// <summary>
		/// 文件类型显示的图片管理器
		/// </summary>
		private FileTypeIcons FileTypeIconsConfiger=new FileTypeIcons(Define.WebStationRootPath+@"aspnet_client\filebrowser\FileTypeIcons.xml");
		protected SqlConnection Connection=Define.CreateConnection();
		/// <summary>
		/// 视图类型
		/// </summary>
		private enum ViewType
		{
			/// <summary>
			/// 图标
			/// </summary>
			Icon=0,
			/// <summary>
			/// 缩略图
			/// </summary>
			ThumbnailImage=1,
			/// <summary>
			/// 列表
			/// </summary>
			List=2,
			/// <summary>
			/// 详细信息
			/// </summary>
			Details=3,
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Attaches every designer handler in InitializeComponent during Init, before Load and the
		/// postback events that end by calling DisplayView.
		/// </summary>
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
			this.ddlViewType.SelectedIndexChanged += new System.EventHandler(this.ddlViewType_SelectedIndexChanged);
			this.UploadImage.Click += new System.EventHandler(this.UploadImage_OnClick);
			this.UploadImage.Load += new System.EventHandler(this.UploadImage_Load);
			this.DeleteImage.Click += new System.EventHandler(this.DeleteImage_OnClick);
			this.imgbtnUp.ServerClick += new System.Web.UI.ImageClickEventHandler(this.imgbtnUp_ServerClick);
			this.Refresh.ServerClick += new System.EventHandler(this.Refresh_ServerClick);
			this.btnRename.ServerClick += new System.EventHandler(this.btnRename_ServerClick);
			this.btnCreatDirectory.ServerClick += new System.EventHandler(this.btnCreatDirectory_ServerClick);
			this.btnCreatDirectoryWithDate.ServerClick += new System.EventHandler(this.btnCreatDirectoryWithDate_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// Runs each time the upload button loads, registering a progress bar on that button
		/// through a new Upload object whose UploadPath is the shared files root; sender is the
		/// button because this handler is attached only to UploadImage.Load.
		/// </summary>
		private void UploadImage_Load(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.Button sourceButton=sender as System.Web.UI.WebControls.Button;
			Alrolix.WebControls.Upload.Upload upload=new Alrolix.WebControls.Upload.Upload();
			upload.RegisterProgressBar(sourceButton);
			upload.UploadPath=FilesRootPath;
		}
		#region 菜单事件处理程序
		/// <summary>
		/// 上传文件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void UploadImage_OnClick(object sender, System.EventArgs e)
		{
			// Takes the posted file from the form field "m_file". The checks below run in order,
			// and each rejection deletes any file at uploadFile.FullName, sets a red message and
			// redraws the folder before returning.
			Alrolix.WebControls.Upload.Upload upload=new Alrolix.WebControls.Upload.Upload();
			Alrolix.WebControls.Upload.UploadFile uploadFile=upload.GetUploadFile("m_file");
			// A blank server-side name is treated as no file having been chosen.
			if(uploadFile.FullName.Trim()=="")
			{
				//删除文件
				if(System.IO.File.Exists(uploadFile.FullName))
					System.IO.File.Delete(uploadFile.FullName);
				this.ResultsMessage.Text="<font color='#ff0000'>没有选择需要上传的文件。您可以单击“浏览”按钮选择上传的文件。</font>";
				this.DisplayView();
				return;
			}
			// Zero-byte uploads are refused before the size limit is looked at.
			if(uploadFile.Length==0)
			{
				//删除文件
				if(System.IO.File.Exists(uploadFile.FullName))
					System.IO.File.Delete(uploadFile.FullName);
				this.ResultsMessage.Text="<font color='#ff0000'>无效的文件尺寸。允许上传的文件尺寸不能等于 0 字节。</font>";
				this.DisplayView();
				return;
			}
			// The limit applies only when UploadFileMaxSize is not -1; with a limit of 1048576, a
			// 1048577-byte file is refused and a 1048576-byte file passes.
			if(this.UploadFileMaxSize!=-1 && uploadFile.Length>this.UploadFileMaxSize)
			{
				//删除文件
				if(System.IO.File.Exists(uploadFile.FullName))
					System.IO.File.Delete(uploadFile.FullName);
				this.ResultsMessage.Text="<font color='#ff0000'>无效的文件尺寸。允许上传的文件尺寸不能大于 "+this.UploadFileMaxSize.ToString()+" 字节。</font>";
				this.DisplayView();
				return;
			}
			// The type is judged by the extension of the name as sent by the client, so
			// "Photo.JPG" gives ".JPG", which IsValidUploadFileType accepts after lower-casing.
			if(this.IsValidUploadFileType(Path.GetExtension(uploadFile.FullNameOnClient))==false)
			{
				//删除文件
				if(System.IO.File.Exists(uploadFile.FullName))
					System.IO.File.Delete(uploadFile.FullName);
				this.ResultsMessage.Text="<font color='#ff0000'>无效的文件类型。允许上传的文件类型为："+string.Join("，",this.AcceptedUploadFileTypes)+"</font>";
				this.DisplayView();
				return;
			}
			//创建存放上传多媒体文件的目录
			if(Directory.Exists(FilesRootPath)==false)
			{
				//创建目录
				try
				{
					// Creates the storage root when it is absent; each catch below maps one kind
					// of failure to its own message and abandons the upload.
					Directory.CreateDirectory(FilesRootPath);
				}
				catch(System.IO.IOException ioex)
				{
					//删除文件
					if(System.IO.File.Exists(uploadFile.FullName))
						System.IO.File.Delete(uploadFile.FullName);
					this.ResultsMessage.Text="<font color='#ff0000'>创建目录失败！原因是由 path 指定的目录是只读的或不为空。</font>";
					this.DisplayView();
					return;
				}
				catch(UnauthorizedAccessException uaex)
				{
					//删除文件
					if(System.IO.File.Exists(uploadFile.FullName))
						System.IO.File.Delete(uploadFile.FullName);
					this.ResultsMessage.Text="<font color='#ff0000'>创建目录失败！原因是没有足够的权限。</font>";
					this.DisplayView();
					return;
				}
				catch
				{
					//删除文件
					if(System.IO.File.Exists(uploadFile.FullName))
						System.IO.File.Delete(uploadFile.FullName);
					this.ResultsMessage.Text="<font color='#ff0000'>创建目录失败！</font>";
					this.DisplayView();
					return;
				}
			}
			//检查目录是否存在。
			if(new Guid(this.CurrentFolder.Value)!=Guid.Empty)
			{
				// A non-root target folder has to resolve to a record, and a null result from
				// GetFileClassInfo refuses the upload; the root, Guid.Empty, is not looked up.
				this.fileClass.Open();
				Alrolix.Website.Files.FileClassInfo fileClassInfo=this.fileClass.GetFileClassInfo(new System.Guid(this.CurrentFolder.Value));
				this.fileClass.Close();
				if(fileClassInfo==null)
				{
					//删除文件
					if(System.IO.File.Exists(uploadFile.FullName))
						System.IO.File.Delete(uploadFile.FullName);
					this.ResultsMessage.Text="<font color='#ff0000'>上传目录已经不存在。</font>";
					this.DisplayView();
					return;
				}
			}
			//查看是否允许自动修改文件名称。
			string fileName=Path.GetFileName(uploadFile.FullNameOnClient.Replace('/','\\'));
			// Replacing '/' with '\' before GetFileName strips client folders in either separator
			// style, so "C:/pics/a.jpg" and "C:\pics\a.jpg" both give "a.jpg"; the extension
			// ".jpg" is kept for the renamed name and the storage name.
			string ExtensionName=Path.GetExtension(fileName);
			this.file.Open();
			try
			{
				// Looks for an existing record with the same display name in this user's target
				// folder.
				Alrolix.Website.Files.FileInfo[] fileInfos=this.file.GetFileInfoOfClassIDAndName(this.LoginUserID,new System.Guid(this.CurrentFolder.Value),fileName);
				if(fileInfos.Length>0)
				{
					// With auto-rename checked, the base name gets a suffix from
					// random.Next(99999), a value from 0 to 98 thousand and change, so "a.jpg" may
					// become "a4217.jpg"; without it the upload is refused and the posted file
					// deleted.
					if(this.cbAllowChangeName.Checked)
					{
						//已存在同名文件
						Random random=new Random();
						string newFileName=Path.GetFileNameWithoutExtension(fileName);
						do
						{
							fileName=newFileName+random.Next(99999)+ExtensionName;
							// Each candidate is checked against the same folder and user, and the
							// loop ends only when a lookup returns no records.
							fileInfos=this.file.GetFileInfoOfClassIDAndName(this.LoginUserID,new System.Guid(this.CurrentFolder.Value),fileName);
						}
						while(fileInfos.Length>0);
					}
					else
					{
						this.file.Close();
						//删除文件
						if(System.IO.File.Exists(uploadFile.FullName))
							System.IO.File.Delete(uploadFile.FullName);
						this.ResultsMessage.Text="<font color='#ff0000'>上传失败！原因是已经存在同名文件。您可以尝试选中“自动更名”选项，再次执行这个操作！</font>";
						this.DisplayView();
						return;
					}
				}
			}
			finally
			{
				this.file.Close();
			}
			//存盘。
			string newSysName;
			try
			{
				this.file.Open();
				// Asks the file object for a new storage name with the same extension, saves the
				// posted file under it, then adds the record that links folder, owner, display
				// name and storage name with the current time.
				newSysName=this.file.GetNewFileName(ExtensionName);
				uploadFile.SaveAs(newSysName);
				this.file.AddFile(new System.Guid(this.CurrentFolder.Value),this.LoginUserID,fileName,newSysName,DateTime.Now);
				// On success the message shows the display name actually stored, which may carry
				// the random suffix.
				ResultsMessage.Text="上传文件完成。"+fileName;
			}
			catch(Exception excep)
			{
				//删除文件
				if(System.IO.File.Exists(uploadFile.FullName))
					System.IO.File.Delete(uploadFile.FullName);
				// Any failure while naming, saving or recording deletes the posted file and
				// appends the exception text to the red error; the object is closed and the view
				// redrawn either way.
				ResultsMessage.Text="<font color='#ff0000'>错误：在上传文件时发生一处错误，该错误导致上传文件操作失败！</font>"+excep.Message;
			}
			finally
			{
				this.file.Close();
			}
			this.DisplayView();
		}

		/// <summary>
		/// 删除图片
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void DeleteImage_OnClick(object sender, System.EventArgs e)
		{
			// With no selection only an error is shown; otherwise selectedIsDirectory decides
			// between removing a folder record and a file record.
			if(CurrentSelectedFile.Value!="")
			{
				if(Boolean.Parse(selectedIsDirectory.Value)==true)
				{
					fileClass.Open();
					try
					{
						// Folder removal passes the user id along with the folder id; any
						// exception closes the object, shows an error and returns.
						fileClass.RemoveFileClass(this.LoginUserID,new Guid(CurrentSelectedFile.Value));
					}
					catch
					{
						fileClass.Close();
						ResultsMessage.Text="<font color='#ff0000'>删除文件夹失败。</font>";
						DisplayView();
						return;
					}
					fileClass.Close();
				}
				else
				{
					// File removal passes only the id, so this IsFileInCurrentFolder check limits
					// it to files listed for this user in the current folder; an id from another
					// folder fails with an error and no change.
					Guid selectedFileID=new Guid(CurrentSelectedFile.Value);
					if(!this.IsFileInCurrentFolder(selectedFileID))
					{
						ResultsMessage.Text="<font color='#ff0000'>删除文件失败。</font>";
						DisplayView();
						return;
					}
					this.file.Open();
					try
					{
						this.file.RemoveFile(selectedFileID);
					}
					catch
					{
						this.file.Close();
						ResultsMessage.Text="<font color='#ff0000'>删除文件失败。</font>";
						DisplayView();
						return;
					}
					this.file.Close();
				}
			}
			else
			{
				ResultsMessage.Text="<font color='#ff0000'>没有选中文件。</font>";
			}
			DisplayView();
		}
		#endregion
		/// <summary>
		/// 检查文件扩展名是否合法
		/// </summary>
		/// <param name="ExtensionName">文件扩展名</param>
		/// <returns>合法返回true，不合法返回false。</returns>
		private bool IsValidUploadFileType(string ExtensionName)
		{
			// A null accept list disables the check. Otherwise the extension is lower-cased and
			// stripped of dots at both ends, so ".PNG" becomes "png" and matches; a name with no
			// extension gives "" and matches nothing.
			if(this.AcceptedUploadFileTypes==null)
				return true;
			string testText=ExtensionName.ToLower().Trim('.');
			foreach(string item in this.AcceptedUploadFileTypes)
			{
				if(testText==item.ToLower())
					return true;
			}
			return false;
		}
		/// <summary>
		/// 检查文件扩展名是否合法是图片文件类型
		/// </summary>
		/// <param name="ExtensionName">文件扩展名</param>
		/// <returns>合法返回true，不合法返回false。</returns>
		private bool IsValidImageFileType(string ExtensionName)
		{
			// Same normalisation as IsValidUploadFileType, but against the fixed image list, which
			// has no null case.
			string testText=ExtensionName.ToLower().Trim('.');
			foreach(string item in this.AcceptedImageFileTypes)
			{
				if(testText==item.ToLower())
					return true;
			}
			return false;
		}
		/// <summary>
		/// 返回当前文件夹的文件列表
		/// </summary>
		/// <returns></returns>
		private Alrolix.Website.Files.FileInfo[] ReturnFilesArray()
		{
			// Lists the current folder's files for this user. Any exception, including
			// CurrentFolder text that is not a Guid, yields null, and Close runs in finally after
			// the return value is produced.
			file.Open();
			try
			{
				return file.GetFileInfoOfClassID(this.LoginUserID,new Guid(this.CurrentFolder.Value));
			}
			catch
			{
				return null;
			}
			finally
			{
				file.Close();
			}
		}
		
		/// <summary>
		/// 检查文件是否属于当前用户的当前文件夹
		/// </summary>
		private bool IsFileInCurrentFolder(Guid id)
		{
			// Membership is decided by scanning the current folder's file list for the id, and a
			// null list counts as not found.
			Alrolix.Website.Files.FileInfo[] fileInfos=ReturnFilesArray();
			if(fileInfos==null)
				return false;
			foreach(Alrolix.Website.Files.FileInfo item in fileInfos)
			{
				if(id.Equals(item.ID))
					return true;
			}
			return false;
		}

		/// <summary>
		/// 检查文件夹是否属于当前用户的当前文件夹
		/// </summary>
		private bool IsDirectoryInCurrentFolder(Guid id)
		{
			// Same scan over the subfolders that ReturnDirectoriesArray reports for the current
			// folder.
			Alrolix.Website.Files.FileClassInfo[] fileClassInfos=ReturnDirectoriesArray();
			if(fileClassInfos==null)
				return false;
			foreach(Alrolix.Website.Files.FileClassInfo item in fileClassInfos)
			{
				if(id.Equals(item.ID))
					return true;
			}
			return false;
		}

		/// <summary>
		/// 返回当前文件夹的目录列表
		/// </summary>
		/// <returns></returns>
		private Alrolix.Website.Files.FileClassInfo[] ReturnDirectoriesArray()
		{
			// Mirrors ReturnFilesArray for subfolders: null on any exception, Close in finally.
			fileClass.Open();
			try
			{
				return fileClass.GetSubFileClassInfo(this.LoginUserID,new Guid(this.CurrentFolder.Value));
			}
			catch
			{
				return null;
			}
			finally
			{
				fileClass.Close();
			}
		}

		/// <summary>
		/// 按日期建立文件夹，并返回文件夹ID。
		/// </summary>
		/// <returns></returns>
		private Guid CreatNewDirectoryTreeByDate()
		{
			// Walks or builds a year, month and day chain of folders. At each level it takes the
			// first existing child with the padded name or creates one, then descends into it; for
			// month 3 and day 9 the names are "03" and "09", and the year is padded to four
			// digits. All three levels share one Open and Close, and exceptions reach the caller
			// after Close.
			Guid userID=this.LoginUserID;
			// Reading the clock once keeps the three folder names from the same instant, so a call
			// that spans midnight still builds one consistent chain.
			DateTime now=System.DateTime.Now;
			Guid newClassID=Guid.Empty;
			fileClass.Open();
			try
			{
				// 年份文件夹
				Alrolix.Website.Files.FileClassInfo[] fileClassInfos=fileClass.GetSubFileClassInfoOfName(userID,System.Guid.Empty,now.Year.ToString("D4"));
				// The year level is looked up under Guid.Empty, so the chain always starts at the
				// root whatever folder is current.
				if(fileClassInfos.Length>0)
				{
					// When several folders share the name, the first one returned is reused.
					newClassID=fileClassInfos[0].ID;
				}
				else
				{
					newClassID=fileClass.AddFileClass(System.Guid.Empty,userID,now.Year.ToString("D4"));
				}

				//月份文件夹
				fileClassInfos=fileClass.GetSubFileClassInfoOfName(userID,newClassID,now.Month.ToString("D2"));
				if(fileClassInfos.Length>0)
				{
					newClassID=fileClassInfos[0].ID;
				}
				else
				{
					// The month and day levels are created under the id reached at the level
					// above.
					newClassID=fileClass.AddFileClass(newClassID,userID,now.Month.ToString("D2"));
				}

				//日期文件夹
				fileClassInfos=fileClass.GetSubFileClassInfoOfName(userID,newClassID,now.Day.ToString("D2"));
				if(fileClassInfos.Length>0)
				{
					newClassID=fileClassInfos[0].ID;
				}
				else
				{
					newClassID=fileClass.AddFileClass(newClassID,userID,now.Day.ToString("D2"));
				}
			}
			finally
			{
				fileClass.Close();
			}
			return newClassID;
		}

		/// <summary>
		/// 返回文件尺寸的可读信息。
		/// </summary>
		private string GetFileLength(long length)
		{
			// Chooses the largest unit the length strictly exceeds and prints up to two decimals:
			// 1536 gives "1.5K", 5242880 gives "5M", and exactly 1024 is not above K, so it prints
			// "1024B".
			long K=1024;
			long M=K*1024;
			long G=M*1024;
			if(length>G)
			{
				return ((double)length/(double)G).ToString("0.##")+"G";
			}
			if(length>M)
			{
				return ((double)length/(double)M).ToString("0.##")+"M";
			}
			if(length>K)
			{
				return ((double)length/(double)K).ToString("0.##")+"K";
			}
			return length.ToString("0.##")+"B";
		}

		/// <summary>
		/// 显示图片到页面
		/// </summary>
		public void DisplayView()
		{
			// Both lists are fetched before the panel is cleared; either may be null when its
			// query throws.
			Alrolix.Website.Files.FileInfo[] files=ReturnFilesArray();
			Alrolix.Website.Files.FileClassInfo[] directorys=ReturnDirectoriesArray();

			// Tiles are rebuilt from scratch on every call, which is why each handler ends by
			// calling this method to show its change.
			GalleryPanel.Controls.Clear();
			// The up button shows only inside a subfolder; at the root, Guid.Empty, there is no
			// parent to climb to.
			if(new Guid(CurrentFolder.Value)!=Guid.Empty)
			{
				imgbtnUp.Visible=true;
			}
			else
			{
				imgbtnUp.Visible=false;
			}
			string CurrentPath="";
			fileClass.Open();
			try
			{
				// Builds the folder path with the full-width backslash '＼' as separator, and the
				// leading '＼' added below marks the root.
				CurrentPath=fileClass.GetFileClassPath(new Guid(CurrentFolder.Value),"＼");
			}
			finally
			{
				fileClass.Close();
			}
			editCurrentPath.Text="＼"+CurrentPath;
			// When both lists are null or empty, the panel gets a single text note and no layout
			// is drawn.
			if((files==null || files.Length==0) && (directorys==null || directorys.Length==0))
			{
				GalleryPanel.Controls.Add(new LiteralControl("没有文件"));
				return;
			}

			// The drop-down value picks the layout. Thumbnail, Icon and List each draw folders
			// first and then files, and each tile is built inside its own try, so a failing entry
			// is skipped without stopping the rest.
			switch((ViewType)int.Parse(ddlViewType.SelectedValue))
			{
				case ViewType.ThumbnailImage://缩略图
					#region 显示文件夹
					{
						//显示文件夹						
						string iconPath=this.FileTypeIconsConfiger.GetFolderIcon();
						// Every folder shares the one folder icon from the icon configuration read
						// before the loop.
						foreach(Alrolix.Website.Files.FileClassInfo directory in directorys)
						{
							try
							{
								string dirId=directory.ID.ToString();
								string dirName=directory.Name;
								DateTime dirCreateTime=directory.CreateTime;
								HtmlImage Image=new HtmlImage();
								Image.Src=iconPath;
								// unselectable="on" on the icon and holder keeps the browser from
								// selecting the tile's content while it is clicked.
								Image.Attributes["unselectable"]="on";
								Image.Width=32;
								Image.Height=32;
								// A one-cell table at 100% width and height centres the 32-pixel
								// icon in both directions inside the holder.
								Table table=new Table();
								table.Width=new Unit(100,UnitType.Percentage);
								table.Height=new Unit(100,UnitType.Percentage);
								TableRow row=new TableRow();
								TableCell cell=new TableCell();
								cell.HorizontalAlign=HorizontalAlign.Center;
								cell.VerticalAlign=VerticalAlign.Middle;
								cell.Controls.Add(Image);
								row.Cells.Add(cell);
								table.Rows.Add(row);
								Panel panImageHolder=new Panel();
								// The imageholder, imagespacer and titleHolder class names tie the
								// tiles to the page's stylesheet, and the holder carries the click
								// handlers.
								panImageHolder.CssClass="imageholder";
								panImageHolder.Attributes["unselectable"]="on";
								// A single click passes the id and the name with quotes
								// backslash-escaped, so a name like it's arrives as it\'s inside
								// the script string; a double click opens the folder by id.
								panImageHolder.Attributes["onclick"]="divDClick(this,'"+dirId+"', '"+dirName.Replace("'","\\'").Replace("\"","\\\"")+"');";
								panImageHolder.Attributes["ondblclick"]="gotoFolder('"+dirId+"');";
								panImageHolder.Controls.Add(table);
								Panel panImageSpacer=new Panel();
								panImageSpacer.CssClass="imagespacer";
								panImageSpacer.Controls.Add(panImageHolder);
								// The tooltip and title HTML-encode the name, separately from the
								// script escaping used in the handlers.
								panImageSpacer.ToolTip="文件夹名："+Server.HtmlEncode(dirName)+"\r\n创建时间："+dirCreateTime.ToString();
								Panel panTitle=new Panel();
								panTitle.CssClass="titleHolder";
								panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(dirName)));
								panImageSpacer.Controls.Add(panTitle);
								GalleryPanel.Controls.Add(panImageSpacer);
							}
							catch
							{}
						}
					}
					#endregion
					#region 显示文件
					{
						//显示文件
						foreach(Alrolix.Website.Files.FileInfo _file in files)
						{
							// The physical path is FilesRootPath joined to the record's SavePath
							// by plain concatenation, and the icon and type label come from the
							// icon configuration keyed by extension.
							string fileId=_file.ID.ToString();
							string fileName=_file.Name;
							string fileExtension=_file.Extension;
							string filePath=this.FilesRootPath+_file.SavePath;
							long fileLength=_file.Length;
							DateTime fileCreateTime=_file.CreateTime;
							FileTypeIcons.FileTypeIcon fileIcon=FileTypeIconsConfiger.GetFileIcon(fileExtension);
							// Image types get a real thumbnail; any other type, or an image that
							// fails to load, falls back to the type icon.
							if(this.IsValidImageFileType(fileExtension))
							{
								try
								{
									//载入图像文件
									System.Drawing.Image image=System.Drawing.Image.FromFile(filePath);

									// The file is opened with System.Drawing only to read its
									// pixel size for the double-click handler, tooltip and title;
									// if loading throws, the catch below draws the plain icon tile
									// instead.
									HtmlImage Image=new HtmlImage();
									Image.Attributes["unselectable"]="on";
									Image.Width=94;
									Image.Height=94;
									// The thumbnail is served by fileimport.aspx beside this page,
									// with the file id and the 94 by 94 box as query values; the
									// physical path from Server.MapPath(".") is passed to
									// Define.ResolveToABSURL to form the src.
									Image.Src=Define.ResolveToABSURL(Server.MapPath(".")+"\\fileimport.aspx",true)+"?id="+fileId+"&width="+Image.Width.ToString()+"&height="+Image.Height.ToString();
									Panel panImageHolder=new Panel();
									panImageHolder.CssClass="imageholder";
									panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
									// Double-clicking hands back the file id with its real width
									// and height, not the 94-pixel display size.
									panImageHolder.Attributes["ondblclick"]="returnImage('"+fileId+"','"+ image.Width.ToString()+"','"+image.Height.ToString()  +"');";
									panImageHolder.Controls.Add(Image);
									Panel panImageSpacer=new Panel();
									panImageSpacer.CssClass="imagespacer";
									panImageSpacer.Controls.Add(panImageHolder);
									// The type line falls back to the raw extension when the icon
									// configuration gives an empty type label.
									panImageSpacer.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n宽度："+image.Width.ToString()+" 像素\r\n高度："+image.Height.ToString()+" 像素\r\n创建时间："+fileCreateTime.ToString();
									Panel panTitle=new Panel();
									panTitle.CssClass="titleHolder";
									// The title shows the name and the size in pixels, for example
									// "a.jpg<BR>800x600".
									panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+image.Width.ToString()+"x"+image.Height.ToString()));
									panImageSpacer.Controls.Add(panTitle);
									GalleryPanel.Controls.Add(panImageSpacer);
									// Releases the GDI+ image, and with it the file that
									// Image.FromFile keeps open.
									image.Dispose();
								}
								catch
								{
									// Fallback tile: generic type icon, the size in readable
									// units, and a double click that calls fileDClick with no id.
									try
									{
										HtmlImage Image=new HtmlImage();
										Image.Src=fileIcon.IconFile;
										Image.Attributes["unselectable"]="on";
										Image.Width=32;
										Image.Height=32;
										Table table=new Table();
										table.Width=new Unit(100,UnitType.Percentage);
										table.Height=new Unit(100,UnitType.Percentage);
										TableRow row=new TableRow();
										TableCell cell=new TableCell();
										cell.HorizontalAlign=HorizontalAlign.Center;
										cell.VerticalAlign=VerticalAlign.Middle;
										cell.Controls.Add(Image);
										row.Cells.Add(cell);
										table.Rows.Add(row);
										Panel panImageHolder=new Panel();
										panImageHolder.CssClass="imageholder";
										panImageHolder.Attributes["unselectable"]="on";
										panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
										panImageHolder.Attributes["ondblclick"]="fileDClick();";
										panImageHolder.Controls.Add(table);
										Panel panImageSpacer=new Panel();
										panImageSpacer.CssClass="imagespacer";
										panImageSpacer.Controls.Add(panImageHolder);
										panImageSpacer.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n创建时间："+fileCreateTime.ToString();
										Panel panTitle=new Panel();
										panTitle.CssClass="titleHolder";
										panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
										panImageSpacer.Controls.Add(panTitle);
										GalleryPanel.Controls.Add(panImageSpacer);
									}
									catch
									{}
								}
							}
							else
							{
								// swfShown records whether the Flash tile was added, so a file
								// that is not SWF and an SWF whose handle cannot be read both get
								// the generic tile below.
								bool swfShown=false;
								if(fileExtension.ToLower().Trim('.')=="swf")//flash动画
								{
									try
									{
										//载入SWF动画文件
										SwfHandle swfHandle=SwfHandle.GetSwfHandle(filePath);

										// The SwfHandle supplies width and height for returnImage,
										// plus version, frame count and frame proportion for the
										// tooltip; an exception from it leaves swfShown false.
										HtmlImage Image=new HtmlImage();
										Image.Src=fileIcon.IconFile;
										Image.Attributes["unselectable"]="on";
										Image.Width=32;
										Image.Height=32;
										Table table=new Table();
										table.Width=new Unit(100,UnitType.Percentage);
										table.Height=new Unit(100,UnitType.Percentage);
										TableRow row=new TableRow();
										TableCell cell=new TableCell();
										cell.HorizontalAlign=HorizontalAlign.Center;
										cell.VerticalAlign=VerticalAlign.Middle;
										cell.Controls.Add(Image);
										row.Cells.Add(cell);
										table.Rows.Add(row);
										Panel panImageHolder=new Panel();
										panImageHolder.CssClass="imageholder";
										panImageHolder.Attributes["unselectable"]="on";
										panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
										panImageHolder.Attributes["ondblclick"]="returnImage('"+fileId+"','"+swfHandle.Width.ToString() +"','"+swfHandle.Height.ToString()  +"');";
										panImageHolder.Controls.Add(table);
										Panel panImageSpacer=new Panel();
										panImageSpacer.CssClass="imagespacer";
										panImageSpacer.Controls.Add(panImageHolder);
										panImageSpacer.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n宽度："+swfHandle.Width.ToString()+" 像素\r\n高度："+swfHandle.Height.ToString()+" 像素\r\n创建时间："+fileCreateTime.ToString()+"\r\n版本号："+swfHandle.Version+"\r\n总帧数："+swfHandle.FrameCount+"\r\n帧比例："+swfHandle.FrameProportion.ToString();
										Panel panTitle=new Panel();
										panTitle.CssClass="titleHolder";
										panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
										panImageSpacer.Controls.Add(panTitle);
										GalleryPanel.Controls.Add(panImageSpacer);
										swfShown=true;
									}
									catch
									{}
								}
								// Generic tile for every other type, built the same way as the
								// image fallback.
								if(!swfShown)
								{
									try
									{
										HtmlImage Image=new HtmlImage();
										Image.Src=fileIcon.IconFile;
										Image.Attributes["unselectable"]="on";
										Image.Width=32;
										Image.Height=32;
										Table table=new Table();
										table.Width=new Unit(100,UnitType.Percentage);
										table.Height=new Unit(100,UnitType.Percentage);
										TableRow row=new TableRow();
										TableCell cell=new TableCell();
										cell.HorizontalAlign=HorizontalAlign.Center;
										cell.VerticalAlign=VerticalAlign.Middle;
										cell.Controls.Add(Image);
										row.Cells.Add(cell);
										table.Rows.Add(row);
										Panel panImageHolder=new Panel();
										panImageHolder.CssClass="imageholder";
										panImageHolder.Attributes["unselectable"]="on";
										panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
										panImageHolder.Attributes["ondblclick"]="fileDClick();";
										panImageHolder.Controls.Add(table);
										Panel panImageSpacer=new Panel();
										panImageSpacer.CssClass="imagespacer";
										panImageSpacer.Controls.Add(panImageHolder);
										panImageSpacer.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n创建时间："+fileCreateTime.ToString();
										Panel panTitle=new Panel();
										panTitle.CssClass="titleHolder";
										panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
										panImageSpacer.Controls.Add(panTitle);
										GalleryPanel.Controls.Add(panImageSpacer);
									}
									catch
									{}
								}
							}
						}
					}
					#endregion
					break;
				// Icon view draws the same folder tiles as the thumbnail layout but shows 32-pixel
				// type icons for files, images included.
				case ViewType.Icon://图标
					#region 显示文件夹
					{
						//显示文件夹
						string iconPath=this.FileTypeIconsConfiger.GetFolderIcon();						
						foreach(Alrolix.Website.Files.FileClassInfo directory in directorys)
						{
							try
							{
								string dirId=directory.ID.ToString();
								string dirName=directory.Name;
								DateTime dirCreateTime=directory.CreateTime;
								HtmlImage Image=new HtmlImage();
								Image.Src=iconPath;
								Image.Attributes["unselectable"]="on";
								Image.Width=32;
								Image.Height=32;
								Table table=new Table();
								table.Width=new Unit(100,UnitType.Percentage);
								table.Height=new Unit(100,UnitType.Percentage);
								TableRow row=new TableRow();
								TableCell cell=new TableCell();
								cell.HorizontalAlign=HorizontalAlign.Center;
								cell.VerticalAlign=VerticalAlign.Middle;
								cell.Controls.Add(Image);
								row.Cells.Add(cell);
								table.Rows.Add(row);
								Panel panImageHolder=new Panel();
								panImageHolder.CssClass="imageholder";
								panImageHolder.Attributes["unselectable"]="on";
								panImageHolder.Attributes["onclick"]="divDClick(this,'"+dirId+"', '"+dirName.Replace("'","\\'").Replace("\"","\\\"")+"');";
								panImageHolder.Attributes["ondblclick"]="gotoFolder('"+dirId+"');";
								panImageHolder.Controls.Add(table);
								Panel panImageSpacer=new Panel();
								panImageSpacer.CssClass="imagespacer";
								panImageSpacer.Controls.Add(panImageHolder);
								panImageSpacer.ToolTip="文件夹名："+Server.HtmlEncode(dirName)+"\r\n创建时间："+dirCreateTime.ToString();
								Panel panTitle=new Panel();
								panTitle.CssClass="titleHolder";
								panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(dirName)));
								panImageSpacer.Controls.Add(panTitle);
								GalleryPanel.Controls.Add(panImageSpacer);
							}
							catch
							{}
						}
					}
					#endregion
					#region 显示文件
					{
						//显示文件
						foreach(Alrolix.Website.Files.FileInfo _file in files)
						{
							string fileId=_file.ID.ToString();
							string fileName=_file.Name;
							string fileExtension=_file.Extension;
							string filePath=this.FilesRootPath+_file.SavePath;
							long fileLength=_file.Length;
							DateTime fileCreateTime=_file.CreateTime;
							FileTypeIcons.FileTypeIcon fileIcon=FileTypeIconsConfiger.GetFileIcon(fileExtension);
								// Images are still loaded to get width and height for returnImage
								// and the tooltip, while the tile shows the type icon and the
								// readable size instead of the pixel dimensions.
								if(this.IsValidImageFileType(fileExtension))
								{
									try
									{
										HtmlImage Image=new HtmlImage();
										//载入图像文件
										System.Drawing.Image image=System.Drawing.Image.FromFile(filePath);

										Image.Src=fileIcon.IconFile;
										Image.Attributes["unselectable"]="on";
										Image.Width=32;
										Image.Height=32;
										Table table=new Table();
										table.Width=new Unit(100,UnitType.Percentage);
										table.Height=new Unit(100,UnitType.Percentage);
										TableRow row=new TableRow();
										TableCell cell=new TableCell();
										cell.HorizontalAlign=HorizontalAlign.Center;
										cell.VerticalAlign=VerticalAlign.Middle;
										cell.Controls.Add(Image);
										row.Cells.Add(cell);
										table.Rows.Add(row);
										Panel panImageHolder=new Panel();
										panImageHolder.CssClass="imageholder";
										panImageHolder.Attributes["unselectable"]="on";
										panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
										panImageHolder.Attributes["ondblclick"]="returnImage('"+fileId+"','"+ image.Width.ToString()+"','"+image.Height.ToString()  +"');";
										panImageHolder.Controls.Add(table);
										Panel panImageSpacer=new Panel();
										panImageSpacer.CssClass="imagespacer";
										panImageSpacer.Controls.Add(panImageHolder);
										panImageSpacer.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n宽度："+image.Width.ToString()+" 像素\r\n高度："+image.Height.ToString()+" 像素\r\n创建时间："+fileCreateTime.ToString();
										Panel panTitle=new Panel();
										panTitle.CssClass="titleHolder";
										panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
										panImageSpacer.Controls.Add(panTitle);
										GalleryPanel.Controls.Add(panImageSpacer);
										image.Dispose();
									}
									catch
									{
										try
										{
											HtmlImage Image=new HtmlImage();
											Image.Src=fileIcon.IconFile;
											Image.Attributes["unselectable"]="on";
											Image.Width=32;
											Image.Height=32;
											Table table=new Table();
											table.Width=new Unit(100,UnitType.Percentage);
											table.Height=new Unit(100,UnitType.Percentage);
											TableRow row=new TableRow();
											TableCell cell=new TableCell();
											cell.HorizontalAlign=HorizontalAlign.Center;
											cell.VerticalAlign=VerticalAlign.Middle;
											cell.Controls.Add(Image);
											row.Cells.Add(cell);
											table.Rows.Add(row);
											Panel panImageHolder=new Panel();
											panImageHolder.CssClass="imageholder";
											panImageHolder.Attributes["unselectable"]="on";
											panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
											panImageHolder.Attributes["ondblclick"]="fileDClick();";
											panImageHolder.Controls.Add(table);
											Panel panImageSpacer=new Panel();
											panImageSpacer.CssClass="imagespacer";
											panImageSpacer.Controls.Add(panImageHolder);
											panImageSpacer.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n创建时间："+fileCreateTime.ToString();
											Panel panTitle=new Panel();
											panTitle.CssClass="titleHolder";
											panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
											panImageSpacer.Controls.Add(panTitle);
											GalleryPanel.Controls.Add(panImageSpacer);
										}
										catch
										{}
									}
								}
								else
								{
									bool swfShown=false;
									// Flash files are handled as in the thumbnail layout, with the
									// same fallback when the handle cannot be read.
									if(fileExtension.ToLower().Trim('.')=="swf")//flash动画
									{
										try
										{
											//载入SWF动画文件
											SwfHandle swfHandle=SwfHandle.GetSwfHandle(filePath);

											HtmlImage Image=new HtmlImage();
											Image.Src=fileIcon.IconFile;
											Image.Attributes["unselectable"]="on";
											Image.Width=32;
											Image.Height=32;
											Table table=new Table();
											table.Width=new Unit(100,UnitType.Percentage);
											table.Height=new Unit(100,UnitType.Percentage);
											TableRow row=new TableRow();
											TableCell cell=new TableCell();
											cell.HorizontalAlign=HorizontalAlign.Center;
											cell.VerticalAlign=VerticalAlign.Middle;
											cell.Controls.Add(Image);
											row.Cells.Add(cell);
											table.Rows.Add(row);
											Panel panImageHolder=new Panel();
											panImageHolder.CssClass="imageholder";
											panImageHolder.Attributes["unselectable"]="on";
											panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
											panImageHolder.Attributes["ondblclick"]="returnImage('"+fileId+"','"+swfHandle.Width.ToString() +"','"+swfHandle.Height.ToString()  +"');";
											panImageHolder.Controls.Add(table);
											Panel panImageSpacer=new Panel();
											panImageSpacer.CssClass="imagespacer";
											panImageSpacer.Controls.Add(panImageHolder);
											panImageSpacer.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n宽度："+swfHandle.Width.ToString()+" 像素\r\n高度："+swfHandle.Height.ToString()+" 像素\r\n创建时间："+fileCreateTime.ToString()+"\r\n版本号："+swfHandle.Version+"\r\n总帧数："+swfHandle.FrameCount+"\r\n帧比例："+swfHandle.FrameProportion.ToString();
											Panel panTitle=new Panel();
											panTitle.CssClass="titleHolder";
											panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
											panImageSpacer.Controls.Add(panTitle);
											GalleryPanel.Controls.Add(panImageSpacer);
											swfShown=true;
										}
										catch
										{}
									}
									if(!swfShown)
									{
										try
										{
											HtmlImage Image=new HtmlImage();
											Image.Src=fileIcon.IconFile;
											Image.Attributes["unselectable"]="on";
											Image.Width=32;
											Image.Height=32;
											Table table=new Table();
											table.Width=new Unit(100,UnitType.Percentage);
											table.Height=new Unit(100,UnitType.Percentage);
											TableRow row=new TableRow();
											TableCell cell=new TableCell();
											cell.HorizontalAlign=HorizontalAlign.Center;
											cell.VerticalAlign=VerticalAlign.Middle;
											cell.Controls.Add(Image);
											row.Cells.Add(cell);
											table.Rows.Add(row);
											Panel panImageHolder=new Panel();
											panImageHolder.CssClass="imageholder";
											panImageHolder.Attributes["unselectable"]="on";
											panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
											panImageHolder.Attributes["ondblclick"]="fileDClick();";
											panImageHolder.Controls.Add(table);
											Panel panImageSpacer=new Panel();
											panImageSpacer.CssClass="imagespacer";
											panImageSpacer.Controls.Add(panImageHolder);
											panImageSpacer.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n创建时间："+fileCreateTime.ToString();
											Panel panTitle=new Panel();
											panTitle.CssClass="titleHolder";
											panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
											panImageSpacer.Controls.Add(panTitle);
											GalleryPanel.Controls.Add(panImageSpacer);
										}
										catch
										{}
									}
								}
						}
					}
					#endregion
					break;
				// List view puts each tile's icon holder and title side by side in a two-cell
				// table inside the imagespacer panel, so entries read as rows instead of a grid.
				case ViewType.List://列表
					#region 显示文件夹
					{
						//显示文件夹
						string iconPath=this.FileTypeIconsConfiger.GetFolderIcon();						
						foreach(Alrolix.Website.Files.FileClassInfo directory in directorys)
						{
							try
							{
								string dirId=directory.ID.ToString();
								string dirName=directory.Name;
								DateTime dirCreateTime=directory.CreateTime;
								HtmlImage Image=new HtmlImage();
								Image.Src=iconPath;
								Image.Attributes["unselectable"]="on";
								Image.Width=32;
								Image.Height=32;
								Table table=new Table();
								table.Width=new Unit(100,UnitType.Percentage);
								table.Height=new Unit(100,UnitType.Percentage);
								TableRow row=new TableRow();
								TableCell cell=new TableCell();
								cell.HorizontalAlign=HorizontalAlign.Center;
								cell.VerticalAlign=VerticalAlign.Middle;
								cell.Controls.Add(Image);
								row.Cells.Add(cell);
								table.Rows.Add(row);
								Panel panImageHolder=new Panel();
								panImageHolder.CssClass="imageholder";
								panImageHolder.Attributes["unselectable"]="on";
								panImageHolder.Attributes["onclick"]="divDClick(this,'"+dirId+"', '"+dirName.Replace("'","\\'").Replace("\"","\\\"")+"');";
								panImageHolder.Attributes["ondblclick"]="gotoFolder('"+dirId+"');";
								panImageHolder.Controls.Add(table);
								Panel panTitle=new Panel();
								panTitle.CssClass="titleHolder";
								panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(dirName)));
								Table tableMain=new Table();
								tableMain.Width=new Unit(100,UnitType.Percentage);
								tableMain.Height=new Unit(100,UnitType.Percentage);
								TableRow rowMain=new TableRow();
								TableCell cellMain=new TableCell();
								cellMain.HorizontalAlign=HorizontalAlign.Center;
								cellMain.VerticalAlign=VerticalAlign.Middle;
								cellMain.Controls.Add(panImageHolder);
								rowMain.Cells.Add(cellMain);
								TableCell cellTitle=new TableCell();
								// For folders the title cell is given the full width, which
								// squeezes the icon cell to its minimum.
								cellTitle.Width=new Unit(100,UnitType.Percentage);
								cellTitle.HorizontalAlign=HorizontalAlign.Left;
								cellTitle.VerticalAlign=VerticalAlign.Middle;
								cellTitle.Controls.Add(panTitle);
								rowMain.Cells.Add(cellTitle);
								tableMain.Rows.Add(rowMain);
								Panel panMain=new Panel();
								panMain.CssClass="imagespacer";
								panMain.Controls.Add(tableMain);
								panMain.ToolTip="文件夹名："+Server.HtmlEncode(dirName)+"\r\n创建时间："+dirCreateTime.ToString();
								GalleryPanel.Controls.Add(panMain);
							}
							catch
							{}
						}
					}
					#endregion
					#region 显示文件
					{
						//显示文件
						foreach(Alrolix.Website.Files.FileInfo _file in files)
						{
							string fileId=_file.ID.ToString();
							string fileName=_file.Name;
							string fileExtension=_file.Extension;
							string filePath=this.FilesRootPath+_file.SavePath;
							long fileLength=_file.Length;
							DateTime fileCreateTime=_file.CreateTime;
							FileTypeIcons.FileTypeIcon fileIcon=FileTypeIconsConfiger.GetFileIcon(fileExtension);
								if(this.IsValidImageFileType(fileExtension))
								{
									try
									{
										// As in Icon view, the image is opened only for its
										// dimensions, and a load failure drops to the fallback row
										// below.
										HtmlImage Image=new HtmlImage();
									//载入图像文件
									System.Drawing.Image image=System.Drawing.Image.FromFile(filePath);

										Image.Src=fileIcon.IconFile;
										Image.Attributes["unselectable"]="on";
										Image.Width=32;
										Image.Height=32;
										Table table=new Table();
										table.Width=new Unit(100,UnitType.Percentage);
										table.Height=new Unit(100,UnitType.Percentage);
										TableRow row=new TableRow();
										TableCell cell=new TableCell();
										cell.HorizontalAlign=HorizontalAlign.Center;
										cell.VerticalAlign=VerticalAlign.Middle;
										cell.Controls.Add(Image);
										row.Cells.Add(cell);
										table.Rows.Add(row);
										Panel panImageHolder=new Panel();
										panImageHolder.CssClass="imageholder";
										panImageHolder.Attributes["unselectable"]="on";
										panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
										panImageHolder.Attributes["ondblclick"]="returnImage('"+fileId+"','"+ image.Width.ToString()+"','"+image.Height.ToString()  +"');";
										panImageHolder.Controls.Add(table);
										Panel panTitle=new Panel();
										panTitle.CssClass="titleHolder";
										panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
										Table tableMain=new Table();
										tableMain.Width=new Unit(100,UnitType.Percentage);
										tableMain.Height=new Unit(100,UnitType.Percentage);
										TableRow rowMain=new TableRow();
										TableCell cellMain=new TableCell();
										cellMain.HorizontalAlign=HorizontalAlign.Center;
										cellMain.VerticalAlign=VerticalAlign.Middle;
										cellMain.Controls.Add(panImageHolder);
										rowMain.Cells.Add(cellMain);
										TableCell cellTitle=new TableCell();
										cellTitle.HorizontalAlign=HorizontalAlign.Left;
										cellTitle.VerticalAlign=VerticalAlign.Middle;
										cellTitle.Controls.Add(panTitle);
										rowMain.Cells.Add(cellTitle);
										tableMain.Rows.Add(rowMain);
										Panel panMain=new Panel();
										panMain.CssClass="imagespacer";
										panMain.Controls.Add(tableMain);
										panMain.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n宽度："+image.Width.ToString()+" 像素\r\n高度："+image.Height.ToString()+" 像素\r\n创建时间："+fileCreateTime.ToString();
										GalleryPanel.Controls.Add(panMain);
										image.Dispose();
									}
									catch
									{
										try
										{
											HtmlImage Image=new HtmlImage();
											Image.Src=fileIcon.IconFile;
											Image.Attributes["unselectable"]="on";
											Image.Width=32;
											Image.Height=32;
											Table table=new Table();
											table.Width=new Unit(100,UnitType.Percentage);
											table.Height=new Unit(100,UnitType.Percentage);
											TableRow row=new TableRow();
											TableCell cell=new TableCell();
											cell.HorizontalAlign=HorizontalAlign.Center;
											cell.VerticalAlign=VerticalAlign.Middle;
											cell.Controls.Add(Image);
											row.Cells.Add(cell);
											table.Rows.Add(row);
											Panel panImageHolder=new Panel();
											panImageHolder.CssClass="imageholder";
											panImageHolder.Attributes["unselectable"]="on";
											panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
											panImageHolder.Attributes["ondblclick"]="fileDClick();";
											panImageHolder.Controls.Add(table);
											Panel panTitle=new Panel();
											panTitle.CssClass="titleHolder";
											panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
											Table tableMain=new Table();
											tableMain.Width=new Unit(100,UnitType.Percentage);
											tableMain.Height=new Unit(100,UnitType.Percentage);
											TableRow rowMain=new TableRow();
											TableCell cellMain=new TableCell();
											cellMain.HorizontalAlign=HorizontalAlign.Center;
											cellMain.VerticalAlign=VerticalAlign.Middle;
											cellMain.Controls.Add(panImageHolder);
											rowMain.Cells.Add(cellMain);
											TableCell cellTitle=new TableCell();
											cellTitle.HorizontalAlign=HorizontalAlign.Left;
											cellTitle.VerticalAlign=VerticalAlign.Middle;
											cellTitle.Controls.Add(panTitle);
											rowMain.Cells.Add(cellTitle);
											tableMain.Rows.Add(rowMain);
											Panel panMain=new Panel();
											panMain.CssClass="imagespacer";
											panMain.Controls.Add(tableMain);
											panMain.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n创建时间："+fileCreateTime.ToString();
											GalleryPanel.Controls.Add(panMain);
										}
										catch
										{}
									}
								}
								else
								{
									bool swfShown=false;
									if(fileExtension.ToLower().Trim('.')=="swf")//flash动画
									{
										try
										{
											//载入SWF动画文件
											SwfHandle swfHandle=SwfHandle.GetSwfHandle(filePath);

											HtmlImage Image=new HtmlImage();
											Image.Src=fileIcon.IconFile;
											Image.Attributes["unselectable"]="on";
											Image.Width=32;
											Image.Height=32;
											Table table=new Table();
											table.Width=new Unit(100,UnitType.Percentage);
											table.Height=new Unit(100,UnitType.Percentage);
											TableRow row=new TableRow();
											TableCell cell=new TableCell();
											cell.HorizontalAlign=HorizontalAlign.Center;
											cell.VerticalAlign=VerticalAlign.Middle;
											cell.Controls.Add(Image);
											row.Cells.Add(cell);
											table.Rows.Add(row);
											Panel panImageHolder=new Panel();
											panImageHolder.CssClass="imageholder";
											panImageHolder.Attributes["unselectable"]="on";
											panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
											panImageHolder.Attributes["ondblclick"]="returnImage('"+fileId+"','"+swfHandle.Width.ToString() +"','"+swfHandle.Height.ToString()  +"');";
											panImageHolder.Controls.Add(table);
											Panel panTitle=new Panel();
											panTitle.CssClass="titleHolder";
											panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
											Table tableMain=new Table();
											tableMain.Width=new Unit(100,UnitType.Percentage);
											tableMain.Height=new Unit(100,UnitType.Percentage);
											TableRow rowMain=new TableRow();
											TableCell cellMain=new TableCell();
											cellMain.HorizontalAlign=HorizontalAlign.Center;
											cellMain.VerticalAlign=VerticalAlign.Middle;
											cellMain.Controls.Add(panImageHolder);
											rowMain.Cells.Add(cellMain);
											TableCell cellTitle=new TableCell();
											cellTitle.HorizontalAlign=HorizontalAlign.Left;
											cellTitle.VerticalAlign=VerticalAlign.Middle;
											cellTitle.Controls.Add(panTitle);
											rowMain.Cells.Add(cellTitle);
											tableMain.Rows.Add(rowMain);
											Panel panMain=new Panel();
											panMain.CssClass="imagespacer";
											panMain.Controls.Add(tableMain);
											panMain.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n宽度："+swfHandle.Width.ToString()+" 像素\r\n高度："+swfHandle.Height.ToString()+" 像素\r\n创建时间："+fileCreateTime.ToString()+"\r\n版本号："+swfHandle.Version+"\r\n总帧数："+swfHandle.FrameCount+"\r\n帧比例："+swfHandle.FrameProportion.ToString();
											GalleryPanel.Controls.Add(panMain);
											swfShown=true;
										}
										catch
										{}
									}
									if(!swfShown)
									{
										try
										{
											HtmlImage Image=new HtmlImage();
											Image.Src=fileIcon.IconFile;
											Image.Attributes["unselectable"]="on";
											Image.Width=32;
											Image.Height=32;
											Table table=new Table();
											table.Width=new Unit(100,UnitType.Percentage);
											table.Height=new Unit(100,UnitType.Percentage);
											TableRow row=new TableRow();
											TableCell cell=new TableCell();
											cell.HorizontalAlign=HorizontalAlign.Center;
											cell.VerticalAlign=VerticalAlign.Middle;
											cell.Controls.Add(Image);
											row.Cells.Add(cell);
											table.Rows.Add(row);
											Panel panImageHolder=new Panel();
											panImageHolder.CssClass="imageholder";
											panImageHolder.Attributes["unselectable"]="on";
											panImageHolder.Attributes["onclick"]="divFClick(this,'"+fileId+"','"+fileName.Replace("'","\\'").Replace("\"","\\\"")+"');";
											panImageHolder.Attributes["ondblclick"]="fileDClick();";
											panImageHolder.Controls.Add(table);
											Panel panTitle=new Panel();
											panTitle.CssClass="titleHolder";
											panTitle.Controls.Add(new LiteralControl(Server.HtmlEncode(fileName)+"<BR>"+GetFileLength(fileLength)));
											Table tableMain=new Table();
											tableMain.Width=new Unit(100,UnitType.Percentage);
											tableMain.Height=new Unit(100,UnitType.Percentage);
											TableRow rowMain=new TableRow();
											TableCell cellMain=new TableCell();
											cellMain.HorizontalAlign=HorizontalAlign.Center;
											cellMain.VerticalAlign=VerticalAlign.Middle;
											cellMain.Controls.Add(panImageHolder);
											rowMain.Cells.Add(cellMain);
											TableCell cellTitle=new TableCell();
											cellTitle.HorizontalAlign=HorizontalAlign.Left;
											cellTitle.VerticalAlign=VerticalAlign.Middle;
											cellTitle.Controls.Add(panTitle);
											rowMain.Cells.Add(cellTitle);
											tableMain.Rows.Add(rowMain);
											Panel panMain=new Panel();
											panMain.CssClass="imagespacer";
											panMain.Controls.Add(tableMain);
											panMain.ToolTip="文件名："+Server.HtmlEncode(fileName)+"\r\n类型："+(fileIcon.FileType==""?Server.HtmlEncode(fileExtension):Server.HtmlEncode(fileIcon.FileType))+"\r\n大小："+fileLength.ToString("N0")+" 字节"+"\r\n创建时间："+fileCreateTime.ToString();
											GalleryPanel.Controls.Add(panMain);
										}
										catch
										{}
									}
								}
						}
					}
					#endregion
					break;
				case ViewType.Details://详细信息
					break;
			}
		}

		/// <summary>
		/// 文件夹操作
		/// </summary>
		#region 文件夹操作
		private void btnCreatDirectory_ServerClick(object sender, System.EventArgs e)
		{
			// Reads the typed name from the CreatFolder hidden field, which rename shares.
			string CreatFolderName=CreatFolder.Value;
			// A name that is empty after trimming, or one containing '\' or '/', is refused; only
			// the check trims, so "  x " is stored as typed.
			if(CreatFolderName.Trim().Length==0)
			{
				// The label text set after DisplayView still shows, because the label writes its
				// text when the page renders later.
				DisplayView();
				CreatFolder.Value="";
				ResultsMessage.Text="<font color='#ff0000'>创建文件夹失败：名称不允许为空。</font>";
				return;
			}
			if(CreatFolderName.IndexOfAny(new char[]{'\\','/'})!=-1)
			{
				DisplayView();
				CreatFolder.Value="";
				ResultsMessage.Text="<font color='#ff0000'>创建文件夹失败：包含一个或多个无效字符。</font>";
				return;
			}

			fileClass.Open();
			try
			{
				// Adds the folder under the current folder for this user; a failure only sets the
				// error, and the object is closed and the view redrawn either way.
				fileClass.AddFileClass(new Guid(CurrentFolder.Value),this.LoginUserID,CreatFolderName);
			}
			catch
			{
				ResultsMessage.Text="<font color='#ff0000'>创建文件夹失败。</font>";
			}
			fileClass.Close();
			DisplayView();
			// Clearing the hidden field keeps the next postback from reusing this name.
			CreatFolder.Value="";
		}
		#endregion

		/// <summary>
		/// 切换上层目录
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void imgbtnUp_ServerClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//查找上级文件夹
			Guid CurrentFolderGuid=new System.Guid(CurrentFolder.Value);
			// Nothing changes at the root. Otherwise the current folder's record supplies
			// ParentID, which becomes the new CurrentFolder, so a top-level folder leads back to
			// Guid.Empty.
			if(CurrentFolderGuid!=Guid.Empty)
			{
				//未在根文件夹，可以返回上一层
				fileClass.Open();
				Alrolix.Website.Files.FileClassInfo fileClassInfo=fileClass.GetFileClassInfo(CurrentFolderGuid);
				fileClass.Close();
				CurrentFolder.Value=fileClassInfo.ParentID.ToString();
			}
			DisplayView();
		}

		/// <summary>
		/// 刷新按钮的功能代码
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Refresh_ServerClick(object sender, System.EventArgs e)
		{
			// Redraws from the current hidden-field state without changing any record.
			DisplayView();
		}

		/// <summary>
		/// 按日期建立文件夹按钮功能代码
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCreatDirectoryWithDate_ServerClick(object sender, System.EventArgs e)
		{
			try
			{
				// Moves the view into today's day folder after creating any missing levels; on
				// failure CurrentFolder keeps its old value and an error is shown.
				Guid newClassId=CreatNewDirectoryTreeByDate();
				CurrentFolder.Value=newClassId.ToString();//跳到本次上传目录中。
			}
			catch
			{
				ResultsMessage.Text="<font color='#ff0000'>新建文件夹失败。</font>";
			}
			DisplayView();
		}
		#region 菜单事件处理程序
		private void ddlViewType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A layout change redraws the same folder with the newly chosen ViewType.
			DisplayView();
		}
		#endregion
		#region 项目重命名
		/// <summary>
		/// 为当前选择的 项目 重命名
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnRename_ServerClick(object sender, EventArgs e)
		{
			// Rename acts only when something is selected; with no selection it neither redraws
			// nor reports anything.
			if(this.CurrentSelectedFile.Value!="")
			{
				Guid selectedID=new Guid(this.CurrentSelectedFile.Value);
				// The new name comes from the same CreatFolder field as folder creation and goes
				// through the same empty and slash checks.
				string newName=this.CreatFolder.Value;
				if(newName.Trim().Length==0)
				{
					DisplayView();
					CreatFolder.Value="";
					ResultsMessage.Text="<font color='#ff0000'>项目重命名失败：名称不允许为空。</font>";
					return;
				}
				if(newName.IndexOfAny(new char[]{'\\','/'})!=-1)
				{
					DisplayView();
					CreatFolder.Value="";
					ResultsMessage.Text="<font color='#ff0000'>项目重命名失败：包含一个或多个无效字符。</font>";
					return;
				}
				bool isDirectory=bool.Parse(this.selectedIsDirectory.Value);
				// The selection has to appear in this user's current-folder list of the matching
				// kind; the modify calls take only the id and the name, so this check limits them
				// to items listed here.
				if(isDirectory ? !this.IsDirectoryInCurrentFolder(selectedID) : !this.IsFileInCurrentFolder(selectedID))
				{
					ResultsMessage.Text="<font color='#ff0000'>项目重命名失败。</font>";
					this.DisplayView();
					CreatFolder.Value="";
					return;
				}
				if(isDirectory)
				{
					this.fileClass.Open();
					try
					{
						// A failure in either modify call only sets the error message; the object
						// is closed in finally and the view redrawn afterwards.
						fileClass.ModifyFileClassInfo(selectedID,newName);
					}
					catch
					{
						ResultsMessage.Text="<font color='#ff0000'>项目重命名失败。</font>";
					}
					finally
					{
						this.fileClass.Close();
					}
				}
				else
				{
					this.file.Open();
					try
					{
						this.file.ModifyFileInfo(selectedID,newName);
					}
					catch
					{
						ResultsMessage.Text="<font color='#ff0000'>项目重命名失败。</font>";
					}
					finally
					{
						this.file.Close();
					}
				}
				this.DisplayView();
				CreatFolder.Value="";
			}
		}
		#endregion
	}
}
