/*
 * Serves a per-user file browser page. It lists the folders and files in one folder for the
 * logged-in user, and lets the user delete, rename, create folders, create a year/month/day folder
 * chain, move up a level and switch between three view layouts. Folder and file records are
 * reached through the fileClass and file fields, each opened just before a call and closed after
 * it. Hidden inputs carry the browser state between posts: CurrentFolder holds the folder GUID,
 * with Guid.Empty meaning the top level, while CurrentSelectedFile, selectedIsDirectory and
 * CreatFolder carry the selected item and the name the user typed. Most handlers make their change
 * first and then call DisplayView, which reads the records again and rebuilds GalleryPanel from
 * scratch.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// filemanage 的类定义
	/// </summary>
	public partial class filemanage : System.Web.UI.Page
	{
		/// <summary>
		/// Container that DisplayView clears and refills on each call, with one entry per folder
		/// and file in the current folder.
		/// </summary>
		protected System.Web.UI.WebControls.Panel GalleryPanel;
		/// <summary>
		/// Up-one-level button; DisplayView hides it at the top level, where CurrentFolder is
		/// Guid.Empty.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputImage imgbtnUp;
		/// <summary>
		/// GUID string of the folder or file selected on the client; an empty string means nothing
		/// is selected.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentSelectedFile;
		/// <summary>
		/// Receives the red error HTML shown after a failed operation; DisplayView does not change
		/// it.
		/// </summary>
		protected System.Web.UI.WebControls.Label ResultsMessage;
		/// <summary>
		/// Carries the name typed by the user, used both for new folder names and for renames, and
		/// cleared after each such attempt.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden CreatFolder;
		/// <summary>
		/// GUID string of the folder being shown; the code reads it through new Guid, so it must
		/// hold a valid GUID, and Guid.Empty stands for the top level.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentFolder;
		protected System.Web.UI.HtmlControls.HtmlInputButton Refresh;
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentSelectedName;
		/// <summary>
		/// Text telling whether the selected item is a folder; it is read with bool.Parse, which
		/// accepts only true or false in any letter case.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden selectedIsDirectory;
		/// <summary>
		/// Shows the path of the current folder, filled in by DisplayView.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox editCurrentPath;
		/// <summary>
		/// Its selected value is parsed as an int and cast to ViewType to choose one of the three
		/// layouts.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlViewType;
		/// <summary>
		/// User ID passed as owner to the listing, creation and folder removal calls; the handlers
		/// here read it but do not assign it.
		/// </summary>
		private System.Guid LoginUserID;
		
		/// <summary>
		/// Data object for file records, null at construction, so it must hold an instance before
		/// any handler calls Open on it; each use follows the order Open, call, Close.
		/// </summary>
		protected Alrolix.Website.Files.File file = null;
		/// <summary>
		/// Data object for folder records, used in the same Open, call, Close order as file, and
		/// likewise null until assigned.
		/// </summary>
		protected Alrolix.Website.Files.FileClass fileClass = null;
		/// <summary>
		/// Extensions accepted for uploads, written in lower case without dots;
		/// IsValidUploadFileType treats a null list as accepting every type.
		/// </summary>
		private string[] AcceptedUploadFileTypes = new string[]{"zip","rar","jpg","jpeg","jpe","gif","bmp","png","swf","avi","wmv","wma","mp3","doc","xml","txt","rm","rmvb","mpeg","mpeg4"};
		/// <summary>
		/// Extensions that DisplayView treats as images: it reads their pixel size and, in the
		/// thumbnail layout, shows a scaled preview.
		/// </summary>
		private readonly string[] AcceptedImageFileTypes = new string[]{"jpg","jpeg","jpe","gif","bmp","png"};
		/// <summary>
		/// Disk prefix joined to each file's SavePath to reach the stored file.
		/// </summary>
		protected readonly string FilesRootPath = Alrolix.Website.Define.UserUploadFilesRootPath;
		/// <summary>
		/// Icon lookup loaded from FileTypeIcons.xml under the site root when the page object is
		/// created; it supplies the folder icon and, for each extension, an icon URL and a type
		/// name.
		/// </summary>
		private FileTypeIcons FileTypeIconsConfiger = new FileTypeIcons(Alrolix.Website.Define.WebStationRootPath + @"aspnet_client\filebrowser\FileTypeIcons.xml");
		protected System.Data.SqlClient.SqlConnection Connection=Alrolix.Website.Define.CreateConnection();
		protected System.Web.UI.HtmlControls.HtmlInputButton btnRename;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnCreatDirectory;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnCreatDirectoryWithDate;
		/// <summary>
		/// Delete button; its click handler removes the selected folder or file.
		/// </summary>
		protected System.Web.UI.WebControls.Button DeleteImage;

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so every handler, including Page_Load, is
		/// attached before the Init event is raised and well before Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// Web 窗体设计器所必需的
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
		/// Deletes the selected item: a folder through RemoveFileClass, a file only after
		/// IsFileOfLoginUser finds it in the current folder for this user. Any failure in either
		/// branch closes the data object, shows a red message, redraws and returns early. The final
		/// DisplayView call therefore runs only after a success or when nothing was selected.
		/// </summary>
		public void DeleteImage_OnClick(Object sender, EventArgs e)
		{
			if (CurrentSelectedFile.Value!="")
			{
				// bool.Parse runs outside the try, so any text other than true or false throws out
				// of the handler instead of showing a message.
				if (bool.Parse(selectedIsDirectory.Value))
				{
					fileClass.Open();
					try
					{
						// RemoveFileClass is given the logged-in user's ID along with the folder
						// ID parsed from the selection.
						fileClass.RemoveFileClass(this.LoginUserID,new Guid(CurrentSelectedFile.Value));
					}
					catch
					{
						// Close is called here and again after the try on success, rather than in
						// a finally, because this catch returns early.
						fileClass.Close();
						ResultsMessage.Text="<font color='#ff0000'>删除文件夹失败。</font>";
						this.DisplayView();    
						return;
					}
					fileClass.Close();
				
				}
				else
				{
					file.Open();
					try
					{
						Guid fileID=new Guid(CurrentSelectedFile.Value);
						// Throwing here sends a file from another user or another folder down the
						// same failure path as a failed delete.
						if (!this.IsFileOfLoginUser(fileID))
							throw new InvalidOperationException();
						file.RemoveFile(fileID);
					}
					catch
					{
						file.Close();
						ResultsMessage.Text="<font color='#ff0000'>删除文件失败。</font>";
						this.DisplayView();
						return;
					}
					file.Close();
				}
			}
			else{
				// With nothing selected only the message is set, and the DisplayView call below
				// still redraws the list.
				ResultsMessage.Text="<font color='#ff0000'>没有选中文件。</font>";
			}
			this.DisplayView();
		}

		/// <summary>
		/// 判断文件是否属于当前用户的当前文件夹（调用前需已打开 file）。
		/// </summary>
		private bool IsFileOfLoginUser(Guid fileID)
		{
			// Ownership is checked by listing the files this user has in CurrentFolder and
			// scanning for the ID, so a file owned by the user but kept in another folder also
			// yields false. The caller must already have opened file, and any exception from the
			// listing reaches the caller's catch.
			Alrolix.Website.Files.FileInfo[] fi=file.GetFileInfoOfClassID(this.LoginUserID,new Guid(CurrentFolder.Value));
			if (fi==null) return false;
			foreach(Alrolix.Website.Files.FileInfo f in fi)
			{
				if (f.ID.Equals(fileID)) return true;
			}
			return false;
		}

		/// <summary>
		/// 判断文件夹是否属于当前用户的当前文件夹（调用前需已打开 fileClass）。
		/// </summary>
		private bool IsFileClassOfLoginUser(Guid fileClassID)
		{
			// Same check for folders: the ID must be a direct subfolder of CurrentFolder for this
			// user, and a null listing yields false; fileClass must already be open.
			Alrolix.Website.Files.FileClassInfo[] fci=fileClass.GetSubFileClassInfo(this.LoginUserID,new Guid(CurrentFolder.Value));
			if (fci==null) return false;
			foreach(Alrolix.Website.Files.FileClassInfo fc in fci)
			{
				if (fc.ID.Equals(fileClassID)) return true;
			}
			return false;
		}

		private bool IsValidUploadFileType(string ExtensionName)
		{
			// A null list turns the filter off and accepts every extension.
			if (this.AcceptedUploadFileTypes == null)
				return true;
			// Lower-cases the extension and strips leading and trailing dots, so ".JPG" and "jpg."
			// both become "jpg" before the exact comparison.
			string s=ExtensionName.ToLower().Trim('.');
			foreach(string i in this.AcceptedUploadFileTypes)
			{
				if (s==i.ToLower()) return true;
			}
			return false;
		}
		private bool IsValidImageFileType(string ExtensionName)
		{
			// Same normalization as the upload check: "Png" matches, while "tif" does not because
			// it is not in the list.
			string s=ExtensionName.ToLower().Trim('.');
			foreach(string i in this.AcceptedImageFileTypes)
			{
				if (s==i.ToLower()) return true;
			}
			return false;
		}

		private Alrolix.Website.Files.FileInfo[] ReturnFilesArray()
		{
			// The file object is opened and closed around this one listing. Any exception,
			// including a CurrentFolder value that is not a GUID, becomes a null result, which
			// DisplayView treats as no files.
			file.Open();
			try
			{
				return file.GetFileInfoOfClassID(this.LoginUserID,new Guid(CurrentFolder.Value));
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

		private Alrolix.Website.Files.FileClassInfo[] ReturnDirectoriesArray()
		{
			// Same pattern for subfolders: null on any failure, with the object closed in the
			// finally.
			fileClass.Open();
			try
			{
				return fileClass.GetSubFileClassInfo(this.LoginUserID,new Guid(CurrentFolder.Value));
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
		/// Finds or creates a three-level chain of folders under the top level, named by the
		/// four-digit year, the two-digit month and the two-digit day, and returns the day folder's
		/// ID. Month 3 gives "03" and day 7 gives "07". DateTime.Now is read once, so all three
		/// names come from one instant.
		/// </summary>
		private Guid CreatNewDirectoryTreeByDate()
		{
			Guid UserID=LoginUserID;
			DateTime Now=DateTime.Now;
			Guid CurrentClassID=Guid.Empty;
		
		
			// No catch here: the finally closes fileClass, and the caller's catch reports any
			// failure, including a null lookup result whose Length is read.
			fileClass.Open();
			try
			{
				// Looks up an existing year folder by name among the user's folders whose parent
				// is Guid.Empty, that is, at the top level.
				Alrolix.Website.Files.FileClassInfo[] fci=fileClass.GetSubFileClassInfoOfName(UserID,Guid.Empty,Now.Year.ToString("D4"));
				if (fci.Length>0)//如果年分类文件夹（文件是上传在相应的文件夹）已经存在
				{
					// When several folders share the name, the first one returned is reused.
					CurrentClassID=fci[0].ID;//设置新建文件的上传目录为年分类目录。
				}
				else//如果年分类文件夹不存在
				{
					// AddFileClass takes the parent ID, the owner and the name and returns the new
					// folder's ID, which becomes the parent for the month level.
					CurrentClassID=fileClass.AddFileClass(Guid.Empty,UserID,Now.Year.ToString("D4"));//建立新的年分类文件夹。
				}
				// Each level searches inside the folder chosen at the level above, so the month is
				// looked up under the year folder just found or created.
				fci=fileClass.GetSubFileClassInfoOfName(UserID,CurrentClassID,Now.Month.ToString("D2"));
				if (fci.Length>0)//如果月分类文件夹已经存在
				{
					CurrentClassID=fci[0].ID;//设置新建文件的上传目录为月分类目录。
				}
				else//如果月分类文件夹不存在
				{
					CurrentClassID=fileClass.AddFileClass(CurrentClassID,UserID,Now.Month.ToString("D2"));//建立新的月分类文件夹。
				}
				fci=fileClass.GetSubFileClassInfoOfName(UserID,CurrentClassID,Now.Day.ToString("D2"));
				if (fci.Length>0)//如果天分类文件夹已经存在
				{
					CurrentClassID=fci[0].ID;//设置新建文件的上传目录为天分类目录。
				}
				else//如果天分类文件夹不存在
				{
					// The day folder created or found here is what the method returns.
					CurrentClassID=fileClass.AddFileClass(CurrentClassID,UserID,Now.Day.ToString("D2"));//建立新的天分类文件夹。
				}
			}
			finally
			{
				fileClass.Close();
			}
			return CurrentClassID;
		}
  
		/// <summary>
		/// Formats a byte count with up to two decimals and a unit letter. The thresholds use
		/// strict greater-than, so 1024 stays "1024B", 1536 gives "1.5K" and exactly 1048576 gives
		/// "1024K".
		/// </summary>
		private string GetFileLength(long length)
		{
			long K=1024;
			long M=K*1024;
			long G=M*1024;
			if (length>G) //如果大于1G
				return ((double)length/(double)G).ToString("0.##")+"G";
			if (length>M) //如果大于1M
				return ((double)length/(double)M).ToString("0.##")+"M";
			if (length>K) //如果大于1K
				return ((double)length/(double)K).ToString("0.##")+"K";
			// For a long, the "0.##" pattern prints a plain integer such as "512B"; zero and
			// negative lengths also end up here.
			return length.ToString("0.##")+"B"; //否则为B级
		}

		/// <summary>
		/// 显示界面。
		/// </summary>
		public void DisplayView()
		{
			// Both listings load before the panel is cleared; each opens and closes its own data
			// object and returns null on failure.
			Alrolix.Website.Files.FileInfo[] fi=this.ReturnFilesArray();
			Alrolix.Website.Files.FileClassInfo[] fci=this.ReturnDirectoriesArray();
			GalleryPanel.Controls.Clear();
			// new Guid throws here, outside any try, if CurrentFolder is not a GUID string,
			// although the two listings above swallowed that same error.
			if (new Guid(CurrentFolder.Value)!=Guid.Empty)
			{
				imgbtnUp.Visible=true;
			}
			else
			{
				imgbtnUp.Visible=false;
			}
			string Path="";
			this.fileClass.Open();
			try
			{
				// The folder path comes back joined with a full-width backslash, and a leading one
				// is added before it is shown.
				Path=this.fileClass.GetFileClassPath(new Guid(CurrentFolder.Value),@"＼");
			}
			finally
			{
				this.fileClass.Close();
			}
			editCurrentPath.Text=@"＼"+Path;
            
			// When both lists are null or empty, a text placeholder replaces the view and no
			// layout is built.
			if ((fi==null||fi.Length==0) && (fci==null || fci.Length==0))  //如果没有文件
			{
				GalleryPanel.Controls.Add(new LiteralControl("没有文件"));
				return;
			}
			// From here on a null list becomes an empty array, so the loops below need no null
			// checks.
			if (fi==null) fi=new Alrolix.Website.Files.FileInfo[0];
			if (fci==null) fci=new Alrolix.Website.Files.FileClassInfo[0];
			// int.Parse and the cast accept any integer; a value that matches none of the three
			// cases leaves the panel empty apart from the path and the up button.
			switch ((ViewType)int.Parse(this.ddlViewType.SelectedValue))
			{
				// In each layout folders are added before files, so folders come first in the
				// gallery.
				case ViewType.ThumbnailImage://大图标视图：大图标＋底部显示文件名
					#region 显示文件夹树...
					// The folder icon is looked up once and reused for every folder entry.
					string FolderIcon=this.FileTypeIconsConfiger.GetFolderIcon();
					foreach (Alrolix.Website.Files.FileClassInfo fc in fci)
					{
						// Each entry is built inside its own try with an empty catch, so a folder
						// that fails is left out and the rest still render.
						try
						{
							string Guid=fc.ID.ToString();
							string Name=fc.Name;
							DateTime CreateTime=fc.CreateTime;
							HtmlImage image=new HtmlImage();
							image.Src=FolderIcon;
							image.Attributes["unselectable"]="on";
							image.Width=32;
							image.Height=32;
							Table tb=new Table();
							tb.Width=Unit.Percentage(100);
							tb.Height=Unit.Percentage(100);
							TableRow tr=new TableRow();
							TableCell tc=new TableCell();
							tc.HorizontalAlign=HorizontalAlign.Center;
							tc.VerticalAlign=VerticalAlign.Middle;
							tc.Controls.Add(image);
							tr.Cells.Add(tc);
							tb.Rows.Add(tr);
							Panel panel=new Panel();
							panel.CssClass="imageholder";
							panel.Attributes["unselectable"]="on";
							// A single click calls divDClick with the ID and the name, in which
							// single and double quotes are backslash-escaped for the JavaScript
							// string literal, so a'b becomes a\'b; a double click calls gotoFolder
							// to open the folder.
							panel.Attributes["onclick"]="divDClick(this,'"+Guid+"', '"+Name.Replace("'","\\'").Replace("\"","\\\"")+"');";
							panel.Attributes["ondblclick"]="gotoFolder('"+Guid+"');";

							panel.Controls.Add(tb);
							Panel panelMain=new Panel();
							panelMain.CssClass="imagespacer";
							panelMain.Controls.Add(panel);
							panelMain.ToolTip="文件夹名："+Server.HtmlEncode(Name)+"\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。

							Panel titlepanel=new Panel();
							titlepanel.CssClass="titleHolder";
							titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)));
							panelMain.Controls.Add(titlepanel);

							GalleryPanel.Controls.Add(panelMain);
						}
						catch
						{}
					}
					#endregion
					#region 显示文件树...
					foreach(Alrolix.Website.Files.FileInfo f in fi)
					{
						string Guid = f.ID.ToString();
						string Name = f.Name;
						string Extension = f.Extension;
						// The stored file is located by plain string concatenation of
						// FilesRootPath and SavePath.
						string Path2 = FilesRootPath + f.SavePath;
						long Length = f.Length;
						DateTime CreateTime = f.CreateTime;
						// IconInfo supplies the icon URL and a type name; when the type name is
						// empty, the tooltips show the raw extension instead.
						FileTypeIcons.FileTypeIcon IconInfo = FileTypeIconsConfiger.GetFileIcon(Extension);

						if (this.IsValidImageFileType(Extension))
						{//如果是图片文件
							try
							{
								// The image is decoded from disk only to read its pixel size for
								// the tooltip and caption; if it cannot be opened or decoded, the
								// catch below builds a plain icon entry instead.
								System.Drawing.Image fromStream = System.Drawing.Image.FromFile(Path2);

								System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
								image.Attributes["unselectable"]="on";
								image.Width=94;
								image.Height=94;
								// The preview is served by fileimport.aspx: the physical path of
								// that page, next to this one, is turned into a URL by
								// Define.ResolveToABSURL, and the query passes the file ID and the
								// 94 by 94 size.
								image.Src=Define.ResolveToABSURL(this.Server.MapPath(".")+@"\fileimport.aspx", true)+"?id="+Guid+"&width="+image.Width+"&height="+image.Height;
								Panel panel=new Panel();
								panel.CssClass="imageholder";
								panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
									"');";


								panel.Controls.Add(image);
								Panel panelMain=new Panel();
								panelMain.CssClass="imagespacer";
								panelMain.Controls.Add(panel);
								panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n宽度："+fromStream.Width+" 像素\r\n高度："+fromStream.Height+" 像素\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。

								Panel titlepanel=new Panel();
								titlepanel.CssClass="titleHolder";
								// The thumbnail caption shows the pixel size, for example 800x600,
								// where other entries show the byte size.
								titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+fromStream.Width+"x"+fromStream.Height));
								panelMain.Controls.Add(titlepanel);

								GalleryPanel.Controls.Add(panelMain);
								// Dispose releases the file that Image.FromFile keeps open once
								// the dimensions have been used.
								fromStream.Dispose();
							}
							catch
							{
								// Fallback entry with the generic type icon, a byte-size caption
								// and no dimensions; if even this fails, the file is left out.
								try
								{
									System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
									image.Src=IconInfo.IconFile;
									image.Attributes["unselectable"]="on";
									image.Width=32;
									image.Height=32;
									Table tb=new Table();
									tb.Width=Unit.Percentage(100);
									tb.Height=Unit.Percentage(100);
									TableRow tr=new TableRow();
									TableCell tc=new TableCell();
									tc.HorizontalAlign=HorizontalAlign.Center;
									tc.VerticalAlign=VerticalAlign.Middle;
									tc.Controls.Add(image);
									tr.Cells.Add(tc);
									tb.Rows.Add(tr);
									Panel panel=new Panel();
									panel.CssClass="imageholder";
									panel.Attributes["unselectable"]="on";
									panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
										"');";


									panel.Controls.Add(tb);
									Panel panelMain=new Panel();
									panelMain.CssClass="imagespacer";
									panelMain.Controls.Add(panel);
									panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。

									Panel titlepanel=new Panel();
									titlepanel.CssClass="titleHolder";
									titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));
									panelMain.Controls.Add(titlepanel);

									GalleryPanel.Controls.Add(panelMain);
								}
								catch
								{}
							}
						}
						else
						{//非图片文件
							// Non-image files are dispatched on the lower-cased, dot-trimmed
							// extension; only swf gets extra metadata.
							switch(Extension.ToLower().Trim('.'))
							{
								case "swf":
									try
									{
										// SwfHandle reads the movie's width, height, version,
										// frame count and frame proportion for the tooltip; if
										// reading fails, the catch builds the same entry without
										// them.
										Alrolix.SwfHandle sfh=Alrolix.SwfHandle.GetSwfHandle(Path2);
										System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
										image.Src=IconInfo.IconFile;
										image.Attributes["unselectable"]="on";
										image.Width=32;
										image.Height=32;
										Table tb=new Table();
										tb.Width=Unit.Percentage(100);
										tb.Height=Unit.Percentage(100);
										TableRow tr=new TableRow();
										TableCell tc=new TableCell();
										tc.HorizontalAlign=HorizontalAlign.Center;
										tc.VerticalAlign=VerticalAlign.Middle;
										tc.Controls.Add(image);
										tr.Cells.Add(tc);
										tb.Rows.Add(tr);
										Panel panel=new Panel();
										panel.CssClass="imageholder";
										panel.Attributes["unselectable"]="on";
										panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
											"');";


										panel.Controls.Add(tb);
										Panel panelMain=new Panel();
										panelMain.CssClass="imagespacer";
										panelMain.Controls.Add(panel);
										panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n宽度："+sfh.Width+" 像素\r\n高度："+sfh.Height+" 像素\r\n创建时间："+CreateTime.ToString()+"\r\n版本号："+sfh.Version+"\r\n总帧数："+sfh.FrameCount+"\r\n帧比例："+sfh.FrameProportion;//在鼠标悬浮处显示图片详细文件。

										Panel titlepanel=new Panel();
										titlepanel.CssClass="titleHolder";
										titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));
										panelMain.Controls.Add(titlepanel);

										GalleryPanel.Controls.Add(panelMain);
									}
									catch
									{
										// Same generic entry as the default case, used when the
										// swf metadata could not be read.
										try
										{
											System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
											image.Src=IconInfo.IconFile;
											image.Attributes["unselectable"]="on";
											image.Width=32;
											image.Height=32;
											Table tb=new Table();
											tb.Width=Unit.Percentage(100);
											tb.Height=Unit.Percentage(100);
											TableRow tr=new TableRow();
											TableCell tc=new TableCell();
											tc.HorizontalAlign=HorizontalAlign.Center;
											tc.VerticalAlign=VerticalAlign.Middle;
											tc.Controls.Add(image);
											tr.Cells.Add(tc);
											tb.Rows.Add(tr);
											Panel panel=new Panel();
											panel.CssClass="imageholder";
											panel.Attributes["unselectable"]="on";
											panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
												"');";
											panel.Controls.Add(tb);
											Panel panelMain=new Panel();
											panelMain.CssClass="imagespacer";
											panelMain.Controls.Add(panel);
											panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。
											Panel titlepanel=new Panel();
											titlepanel.CssClass="titleHolder";
											titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));
											panelMain.Controls.Add(titlepanel);
											GalleryPanel.Controls.Add(panelMain);
										}
										catch
										{}
									}
									break;
								// Every other extension gets the generic icon entry with its byte
								// size.
								default:
									try
									{
										System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
										image.Src=IconInfo.IconFile;
										image.Attributes["unselectable"]="on";
										image.Width=32;
										image.Height=32;
										Table tb=new Table();
										tb.Width=Unit.Percentage(100);
										tb.Height=Unit.Percentage(100);
										TableRow tr=new TableRow();
										TableCell tc=new TableCell();
										tc.HorizontalAlign=HorizontalAlign.Center;
										tc.VerticalAlign=VerticalAlign.Middle;
										tc.Controls.Add(image);
										tr.Cells.Add(tc);
										tb.Rows.Add(tr);
										Panel panel=new Panel();
										panel.CssClass="imageholder";
										panel.Attributes["unselectable"]="on";
										panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
											"');";
										panel.Controls.Add(tb);
										Panel panelMain=new Panel();
										panelMain.CssClass="imagespacer";
										panelMain.Controls.Add(panel);
										panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。
										Panel titlepanel=new Panel();
										titlepanel.CssClass="titleHolder";
										titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));
										panelMain.Controls.Add(titlepanel);
										GalleryPanel.Controls.Add(panelMain);
									}
									catch
									{}
									break;
							}
						}
					}
					#endregion 
					break;
				// The icon layout builds the same folder entries as the thumbnail layout and
				// differs only in how image files are shown.
				case ViewType.Icon://小图标视图：小图标＋右侧显示文件名
					#region 显示文件夹树...
					// FolderIcon is the variable declared in the thumbnail case, because all
					// switch sections share one scope; here it is only assigned again.
					FolderIcon=this.FileTypeIconsConfiger.GetFolderIcon();
					foreach (Alrolix.Website.Files.FileClassInfo fc in fci)
					{
						try
						{
							string Guid=fc.ID.ToString();
							string Name=fc.Name;
							DateTime CreateTime=fc.CreateTime;
							HtmlImage image=new HtmlImage();
							image.Src=FolderIcon;
							image.Attributes["unselectable"]="on";
							image.Width=32;
							image.Height=32;
							Table tb=new Table();
							tb.Width=Unit.Percentage(100);
							tb.Height=Unit.Percentage(100);
							TableRow tr=new TableRow();
							TableCell tc=new TableCell();
							tc.HorizontalAlign=HorizontalAlign.Center;
							tc.VerticalAlign=VerticalAlign.Middle;
							tc.Controls.Add(image);
							tr.Cells.Add(tc);
							tb.Rows.Add(tr);
							Panel panel=new Panel();
							panel.CssClass="imageholder";
							panel.Attributes["unselectable"]="on";
							panel.Attributes["onclick"]="divDClick(this,'"+Guid+"', '"+Name.Replace("'","\\'").Replace("\"","\\\"")+"');";
							panel.Attributes["ondblclick"]="gotoFolder('"+Guid+"');";

							panel.Controls.Add(tb);
							Panel panelMain=new Panel();
							panelMain.CssClass="imagespacer";
							panelMain.Controls.Add(panel);
							panelMain.ToolTip="文件夹名："+Server.HtmlEncode(Name)+"\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。

							Panel titlepanel=new Panel();
							titlepanel.CssClass="titleHolder";
							titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)));
							panelMain.Controls.Add(titlepanel);

							GalleryPanel.Controls.Add(panelMain);
						}
						catch
						{}
					}
					#endregion
					#region 显示文件树...
					foreach(Alrolix.Website.Files.FileInfo f in fi)
					{
						string Guid=f.ID.ToString();
						string Name=f.Name;
						string Extension=f.Extension;
						string Path2 = FilesRootPath + f.SavePath;
						long Length=f.Length;
						DateTime CreateTime=f.CreateTime;
						FileTypeIcons.FileTypeIcon IconInfo=this.FileTypeIconsConfiger.GetFileIcon(Extension);
						// Image files show the type icon here rather than a preview, yet the image
						// is still decoded so its pixel size can go into the tooltip; a failed
						// decode falls back to the entry without dimensions.
						if (this.IsValidImageFileType(Extension))
						{//如果是图片文件
							try
							{
								System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
								System.Drawing.Image fromStream = System.Drawing.Image.FromFile(Path2);
								image.Src=IconInfo.IconFile;
								image.Attributes["unselectable"]="on";
								image.Width=32;
								image.Height=32;
								Table tb=new Table();
								tb.Width=Unit.Percentage(100);
								tb.Height=Unit.Percentage(100);
								TableRow tr=new TableRow();
								TableCell tc=new TableCell();
								tc.HorizontalAlign=HorizontalAlign.Center;
								tc.VerticalAlign=VerticalAlign.Middle;
								tc.Controls.Add(image);
								tr.Cells.Add(tc);
								tb.Rows.Add(tr);
								Panel panel=new Panel();
								panel.CssClass="imageholder";
								panel.Attributes["unselectable"]="on";
								panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
									"');";


								panel.Controls.Add(tb);
								Panel panelMain=new Panel();
								panelMain.CssClass="imagespacer";
								panelMain.Controls.Add(panel);
								panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n宽度："+fromStream.Width+" 像素\r\n高度："+fromStream.Height+" 像素\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。

								Panel titlepanel=new Panel();
								titlepanel.CssClass="titleHolder";
								// The caption shows the byte size, not the pixel size shown in the
								// thumbnail layout.
								titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));
								panelMain.Controls.Add(titlepanel);

								GalleryPanel.Controls.Add(panelMain);
								fromStream.Dispose();
							}
							catch
							{
								try
								{
									System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
									image.Src=IconInfo.IconFile;
									image.Attributes["unselectable"]="on";
									image.Width=32;
									image.Height=32;
									Table tb=new Table();
									tb.Width=Unit.Percentage(100);
									tb.Height=Unit.Percentage(100);
									TableRow tr=new TableRow();
									TableCell tc=new TableCell();
									tc.HorizontalAlign=HorizontalAlign.Center;
									tc.VerticalAlign=VerticalAlign.Middle;
									tc.Controls.Add(image);
									tr.Cells.Add(tc);
									tb.Rows.Add(tr);
									Panel panel=new Panel();
									panel.CssClass="imageholder";
									panel.Attributes["unselectable"]="on";
									panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
										"');";


									panel.Controls.Add(tb);
									Panel panelMain=new Panel();
									panelMain.CssClass="imagespacer";
									panelMain.Controls.Add(panel);
									panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。

									Panel titlepanel=new Panel();
									titlepanel.CssClass="titleHolder";
									titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));
									panelMain.Controls.Add(titlepanel);

									GalleryPanel.Controls.Add(panelMain);
								}
								catch
								{}
							}
						}
						else
						{//非图片文件
							// Same swf and default handling as in the thumbnail layout.
							switch(Extension.ToLower().Trim('.'))
							{
								case "swf":
									try
									{
										Alrolix.SwfHandle sfh=Alrolix.SwfHandle.GetSwfHandle(Path2);
										System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
										image.Src=IconInfo.IconFile;
										image.Attributes["unselectable"]="on";
										image.Width=32;
										image.Height=32;
										Table tb=new Table();
										tb.Width=Unit.Percentage(100);
										tb.Height=Unit.Percentage(100);
										TableRow tr=new TableRow();
										TableCell tc=new TableCell();
										tc.HorizontalAlign=HorizontalAlign.Center;
										tc.VerticalAlign=VerticalAlign.Middle;
										tc.Controls.Add(image);
										tr.Cells.Add(tc);
										tb.Rows.Add(tr);
										Panel panel=new Panel();
										panel.CssClass="imageholder";
										panel.Attributes["unselectable"]="on";
										panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
											"');";


										panel.Controls.Add(tb);
										Panel panelMain=new Panel();
										panelMain.CssClass="imagespacer";
										panelMain.Controls.Add(panel);
										panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n宽度："+sfh.Width+" 像素\r\n高度："+sfh.Height+" 像素\r\n创建时间："+CreateTime.ToString()+"\r\n版本号："+sfh.Version+"\r\n总帧数："+sfh.FrameCount+"\r\n帧比例："+sfh.FrameProportion;//在鼠标悬浮处显示图片详细文件。
										Panel titlepanel=new Panel();
										titlepanel.CssClass="titleHolder";
										titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));
										panelMain.Controls.Add(titlepanel);
										GalleryPanel.Controls.Add(panelMain);
									}
									catch
									{
										try
										{
											System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
											image.Src=IconInfo.IconFile;
											image.Attributes["unselectable"]="on";
											image.Width=32;
											image.Height=32;
											Table tb=new Table();
											tb.Width=Unit.Percentage(100);
											tb.Height=Unit.Percentage(100);
											TableRow tr=new TableRow();
											TableCell tc=new TableCell();
											tc.HorizontalAlign=HorizontalAlign.Center;
											tc.VerticalAlign=VerticalAlign.Middle;
											tc.Controls.Add(image);
											tr.Cells.Add(tc);
											tb.Rows.Add(tr);
											Panel panel=new Panel();
											panel.CssClass="imageholder";
											panel.Attributes["unselectable"]="on";
											panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
												"');";
											panel.Controls.Add(tb);
											Panel panelMain=new Panel();
											panelMain.CssClass="imagespacer";
											panelMain.Controls.Add(panel);
											panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。
											Panel titlepanel=new Panel();
											titlepanel.CssClass="titleHolder";
											titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));
											panelMain.Controls.Add(titlepanel);
											GalleryPanel.Controls.Add(panelMain);
										}
										catch
										{}
									}
									break;
								default:
									try
									{
										System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
										image.Src=IconInfo.IconFile;
										image.Attributes["unselectable"]="on";
										image.Width=32;
										image.Height=32;
										Table tb=new Table();
										tb.Width=Unit.Percentage(100);
										tb.Height=Unit.Percentage(100);
										TableRow tr=new TableRow();
										TableCell tc=new TableCell();
										tc.HorizontalAlign=HorizontalAlign.Center;
										tc.VerticalAlign=VerticalAlign.Middle;
										tc.Controls.Add(image);
										tr.Cells.Add(tc);
										tb.Rows.Add(tr);
										Panel panel=new Panel();
										panel.CssClass="imageholder";
										panel.Attributes["unselectable"]="on";
										panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
											"');";
										panel.Controls.Add(tb);
										Panel panelMain=new Panel();
										panelMain.CssClass="imagespacer";
										panelMain.Controls.Add(panel);
										panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。
										Panel titlepanel=new Panel();
										titlepanel.CssClass="titleHolder";
										titlepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));
										panelMain.Controls.Add(titlepanel);
										GalleryPanel.Controls.Add(panelMain);
									}
									catch
									{}
									break;
							}
						}

					}
					#endregion 
					break;
				// The list layout puts the icon panel and the name panel side by side in a one-row
				// table.
				case ViewType.List://列表视图：小图标＋右侧显示文件名＋右侧显示文件属性
					#region 显示文件夹树...
					FolderIcon=this.FileTypeIconsConfiger.GetFolderIcon();
					foreach (Alrolix.Website.Files.FileClassInfo fc in fci)
					{
						try
						{
							string Guid=fc.ID.ToString();
							string Name=fc.Name;
							DateTime CreateTime=fc.CreateTime;
							HtmlImage image=new HtmlImage();
							image.Src=FolderIcon;
							image.Attributes["unselectable"]="on";
							image.Width=32;
							image.Height=32;
							Table tb=new Table();
							tb.Width=Unit.Percentage(100);
							tb.Height=Unit.Percentage(100);
							TableRow tr=new TableRow();
							TableCell tc=new TableCell();
							tc.HorizontalAlign=HorizontalAlign.Center;
							tc.VerticalAlign=VerticalAlign.Middle;
							tc.Controls.Add(image);
							tr.Cells.Add(tc);
							tb.Rows.Add(tr);
							Panel panel=new Panel();
							panel.CssClass="imageholder";
							panel.Attributes["unselectable"]="on";
							panel.Attributes["onclick"]="divDClick(this,'"+Guid+"', '"+Name.Replace("'","\\'").Replace("\"","\\\"")+"');";
							panel.Attributes["ondblclick"]="gotoFolder('"+Guid+"');";
							panel.Controls.Add(tb);

							Panel filenamepanel=new Panel();
							filenamepanel.CssClass="titleHolder";
							filenamepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)));

							// The first cell holds the clickable icon panel, and the second cell
							// is set to full width so the name takes the remaining space; the
							// tooltip sits on the outer panel.
							Table MainTabel=new Table();
							MainTabel.Width=Unit.Percentage(100);
							MainTabel.Height=Unit.Percentage(100);
							TableRow MainTabelRow = new TableRow();
							TableCell td1 = new TableCell();
							td1.HorizontalAlign=HorizontalAlign.Center;
							td1.VerticalAlign=VerticalAlign.Middle;
							td1.Controls.Add(panel);
							MainTabelRow.Cells.Add(td1);
							TableCell td2 = new TableCell();
							td2.Width=Unit.Percentage(100);
							td2.HorizontalAlign=HorizontalAlign.Left;
							td2.VerticalAlign=VerticalAlign.Middle;
							td2.Controls.Add(filenamepanel);
							MainTabelRow.Cells.Add(td2);
							MainTabel.Rows.Add(MainTabelRow);

							Panel panelMain=new Panel();
							panelMain.CssClass="imagespacer";
							panelMain.Controls.Add(MainTabel);
							panelMain.ToolTip="文件夹名："+Server.HtmlEncode(Name)+"\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。

							GalleryPanel.Controls.Add(panelMain);
						}
						catch
						{}
					}
					#endregion
					#region 显示文件树...
					foreach(Alrolix.Website.Files.FileInfo f in fi)
					{
						string Guid=f.ID.ToString();
						string Name=f.Name;
						string Extension=f.Extension;
						string Path2 = FilesRootPath + f.SavePath;
						long Length=f.Length;
						DateTime CreateTime=f.CreateTime;
						FileTypeIcons.FileTypeIcon IconInfo=this.FileTypeIconsConfiger.GetFileIcon(Extension);
						if (this.IsValidImageFileType(Extension))
						{//如果是图片文件
							try
							{
								// The inner catch only rethrows, so any failure reaches the outer
								// catch, which builds the entry without dimensions.
								try
								{
									System.Drawing.Image fromStream = System.Drawing.Image.FromFile(Path2);
									System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
									image.Src=IconInfo.IconFile;
									image.Attributes["unselectable"]="on";
									image.Width=32;
									image.Height=32;
									Table tb=new Table();
									tb.Width=Unit.Percentage(100);
									tb.Height=Unit.Percentage(100);
									TableRow tr=new TableRow();
									TableCell tc=new TableCell();
									tc.HorizontalAlign=HorizontalAlign.Center;
									tc.VerticalAlign=VerticalAlign.Middle;
									tc.Controls.Add(image);
									tr.Cells.Add(tc);
									tb.Rows.Add(tr);
									Panel panel=new Panel();
									panel.CssClass="imageholder";
									panel.Attributes["unselectable"]="on";
									panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
										"');";
									panel.Controls.Add(tb);

									Panel filenamepanel=new Panel();
									filenamepanel.CssClass="titleHolder";
									filenamepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));

									Table MainTabel=new Table();
									MainTabel.Width=Unit.Percentage(100);
									MainTabel.Height=Unit.Percentage(100);
									TableRow MainTabelRow = new TableRow();
									TableCell td1 = new TableCell();
									td1.HorizontalAlign=HorizontalAlign.Center;
									td1.VerticalAlign=VerticalAlign.Middle;
									td1.Controls.Add(panel);
									MainTabelRow.Cells.Add(td1);
									TableCell td2 = new TableCell();
									td2.HorizontalAlign=HorizontalAlign.Left;
									td2.VerticalAlign=VerticalAlign.Middle;
									td2.Controls.Add(filenamepanel);
									MainTabelRow.Cells.Add(td2);
									MainTabel.Rows.Add(MainTabelRow);

									Panel panelMain=new Panel();
									panelMain.CssClass="imagespacer";
									panelMain.Controls.Add(MainTabel);
									panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n宽度："+fromStream.Width+" 像素\r\n高度："+fromStream.Height+" 像素\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。

									GalleryPanel.Controls.Add(panelMain);
									fromStream.Dispose();
								}
								catch
								{
									throw;
								}
							}
							catch
							{
								try
								{
									System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
									image.Src=IconInfo.IconFile;
									image.Attributes["unselectable"]="on";
									image.Width=32;
									image.Height=32;
									Table tb=new Table();
									tb.Width=Unit.Percentage(100);
									tb.Height=Unit.Percentage(100);
									TableRow tr=new TableRow();
									TableCell tc=new TableCell();
									tc.HorizontalAlign=HorizontalAlign.Center;
									tc.VerticalAlign=VerticalAlign.Middle;
									tc.Controls.Add(image);
									tr.Cells.Add(tc);
									tb.Rows.Add(tr);
									Panel panel=new Panel();
									panel.CssClass="imageholder";
									panel.Attributes["unselectable"]="on";
									panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
										"');";
									panel.Controls.Add(tb);

									Panel filenamepanel=new Panel();
									filenamepanel.CssClass="titleHolder";
									filenamepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));

									Table MainTabel=new Table();
									MainTabel.Width=Unit.Percentage(100);
									MainTabel.Height=Unit.Percentage(100);
									TableRow MainTabelRow = new TableRow();
									TableCell td1 = new TableCell();
									td1.HorizontalAlign=HorizontalAlign.Center;
									td1.VerticalAlign=VerticalAlign.Middle;
									td1.Controls.Add(panel);
									MainTabelRow.Cells.Add(td1);
									TableCell td2 = new TableCell();
									td2.HorizontalAlign=HorizontalAlign.Left;
									td2.VerticalAlign=VerticalAlign.Middle;
									td2.Controls.Add(filenamepanel);
									MainTabelRow.Cells.Add(td2);
									MainTabel.Rows.Add(MainTabelRow);

									Panel panelMain=new Panel();
									panelMain.CssClass="imagespacer";
									panelMain.Controls.Add(MainTabel);
									panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。

									GalleryPanel.Controls.Add(panelMain);
								}
								catch
								{}
							}
						}
						else
						{//非图片文件
							// Same extension dispatch as in the other two layouts, wrapped in the
							// two-cell table.
							switch(Extension.ToLower().Trim('.'))
							{
								case "swf":
									try
									{
										Alrolix.SwfHandle sfh=Alrolix.SwfHandle.GetSwfHandle(Path2);
										System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
										image.Src=IconInfo.IconFile;
										image.Attributes["unselectable"]="on";
										image.Width=32;
										image.Height=32;
										Table tb=new Table();
										tb.Width=Unit.Percentage(100);
										tb.Height=Unit.Percentage(100);
										TableRow tr=new TableRow();
										TableCell tc=new TableCell();
										tc.HorizontalAlign=HorizontalAlign.Center;
										tc.VerticalAlign=VerticalAlign.Middle;
										tc.Controls.Add(image);
										tr.Cells.Add(tc);
										tb.Rows.Add(tr);
										Panel panel=new Panel();
										panel.CssClass="imageholder";
										panel.Attributes["unselectable"]="on";
										panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
											"');";


										panel.Controls.Add(tb);

										Panel filenamepanel=new Panel();
										filenamepanel.CssClass="titleHolder";
										filenamepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));

										Table MainTabel=new Table();
										MainTabel.Width=Unit.Percentage(100);
										MainTabel.Height=Unit.Percentage(100);
										TableRow MainTabelRow = new TableRow();
										TableCell td1 = new TableCell();
										td1.HorizontalAlign=HorizontalAlign.Center;
										td1.VerticalAlign=VerticalAlign.Middle;
										td1.Controls.Add(panel);
										MainTabelRow.Cells.Add(td1);
										TableCell td2 = new TableCell();
										td2.HorizontalAlign=HorizontalAlign.Left;
										td2.VerticalAlign=VerticalAlign.Middle;
										td2.Controls.Add(filenamepanel);
										MainTabelRow.Cells.Add(td2);
										MainTabel.Rows.Add(MainTabelRow);

										Panel panelMain=new Panel();
										panelMain.CssClass="imagespacer";
										panelMain.Controls.Add(MainTabel);
										panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n宽度："+sfh.Width+" 像素\r\n高度："+sfh.Height+" 像素\r\n创建时间："+CreateTime.ToString()+"\r\n版本号："+sfh.Version+"\r\n总帧数："+sfh.FrameCount+"\r\n帧比例："+sfh.FrameProportion;//在鼠标悬浮处显示图片详细文件。

										GalleryPanel.Controls.Add(panelMain);
									}
									catch
									{
										try
										{
											System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
											image.Src=IconInfo.IconFile;
											image.Attributes["unselectable"]="on";
											image.Width=32;
											image.Height=32;
											Table tb=new Table();
											tb.Width=Unit.Percentage(100);
											tb.Height=Unit.Percentage(100);
											TableRow tr=new TableRow();
											TableCell tc=new TableCell();
											tc.HorizontalAlign=HorizontalAlign.Center;
											tc.VerticalAlign=VerticalAlign.Middle;
											tc.Controls.Add(image);
											tr.Cells.Add(tc);
											tb.Rows.Add(tr);
											Panel panel=new Panel();
											panel.CssClass="imageholder";
											panel.Attributes["unselectable"]="on";
											panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
												"');";
											panel.Controls.Add(tb);

											Panel filenamepanel=new Panel();
											filenamepanel.CssClass="titleHolder";
											filenamepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));

											Table MainTabel=new Table();
											MainTabel.Width=Unit.Percentage(100);
											MainTabel.Height=Unit.Percentage(100);
											TableRow MainTabelRow = new TableRow();
											TableCell td1 = new TableCell();
											td1.HorizontalAlign=HorizontalAlign.Center;
											td1.VerticalAlign=VerticalAlign.Middle;
											td1.Controls.Add(panel);
											MainTabelRow.Cells.Add(td1);
											TableCell td2 = new TableCell();
											td2.HorizontalAlign=HorizontalAlign.Left;
											td2.VerticalAlign=VerticalAlign.Middle;
											td2.Controls.Add(filenamepanel);
											MainTabelRow.Cells.Add(td2);
											MainTabel.Rows.Add(MainTabelRow);

											Panel panelMain=new Panel();
											panelMain.CssClass="imagespacer";
											panelMain.Controls.Add(MainTabel);
											panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。
											GalleryPanel.Controls.Add(panelMain);
										}
										catch
										{}
									}
									break;
								default:
									try
									{
										System.Web.UI.HtmlControls.HtmlImage image=new System.Web.UI.HtmlControls.HtmlImage();
										image.Src=IconInfo.IconFile;
										image.Attributes["unselectable"]="on";
										image.Width=32;
										image.Height=32;
										Table tb=new Table();
										tb.Width=Unit.Percentage(100);
										tb.Height=Unit.Percentage(100);
										TableRow tr=new TableRow();
										TableCell tc=new TableCell();
										tc.HorizontalAlign=HorizontalAlign.Center;
										tc.VerticalAlign=VerticalAlign.Middle;
										tc.Controls.Add(image);
										tr.Cells.Add(tc);
										tb.Rows.Add(tr);
										Panel panel=new Panel();
										panel.CssClass="imageholder";
										panel.Attributes["unselectable"]="on";
										panel.Attributes["onclick"]="divFClick(this,'"+Guid+"','"+Name.Replace("'","\\'").Replace("\"","\\\"")+
											"');";
										panel.Controls.Add(tb);

										Panel filenamepanel=new Panel();
										filenamepanel.CssClass="titleHolder";
										filenamepanel.Controls.Add(new LiteralControl(Server.HtmlEncode(Name)+"<BR>"+GetFileLength(Length)));

										Table MainTabel=new Table();
										MainTabel.Width=Unit.Percentage(100);
										MainTabel.Height=Unit.Percentage(100);
										TableRow MainTabelRow = new TableRow();
										TableCell td1 = new TableCell();
										td1.HorizontalAlign=HorizontalAlign.Center;
										td1.VerticalAlign=VerticalAlign.Middle;
										td1.Controls.Add(panel);
										MainTabelRow.Cells.Add(td1);
										TableCell td2 = new TableCell();
										td2.HorizontalAlign=HorizontalAlign.Left;
										td2.VerticalAlign=VerticalAlign.Middle;
										td2.Controls.Add(filenamepanel);
										MainTabelRow.Cells.Add(td2);
										MainTabel.Rows.Add(MainTabelRow);

										Panel panelMain=new Panel();
										panelMain.CssClass="imagespacer";
										panelMain.Controls.Add(MainTabel);
										panelMain.ToolTip="文件名："+Server.HtmlEncode(Name)+"\r\n类型："+(IconInfo.FileType==""?Server.HtmlEncode(Extension):Server.HtmlEncode(IconInfo.FileType))+"\r\n大小："+Length.ToString("N0")+" 字节\r\n创建时间："+CreateTime.ToString();//在鼠标悬浮处显示图片详细文件。
										GalleryPanel.Controls.Add(panelMain);
									}
									catch
									{}
									break;
							}
						}
					}
					#endregion 
					break;
			}
		}


		/// <summary>
		/// Creates a subfolder of CurrentFolder named by CreatFolder. A name that is blank after
		/// trimming, or that contains a backslash or forward slash, is refused; any other name is
		/// stored untrimmed.
		/// </summary>
		private void btnCreatDirectory_ServerClick(object sender, System.EventArgs e)
		{
			string folderName=CreatFolder.Value;
			if (folderName.Trim().Length==0)
			{
				// DisplayView does not touch ResultsMessage, so a message set after the redraw is
				// still shown.
				DisplayView();
				CreatFolder.Value="";
				this.ResultsMessage.Text="<font color='#ff0000'>创建文件夹失败：名称不允许为空。</font>";
				return;
			}
			// Only the two path separators are refused; all other characters go to AddFileClass
			// unchanged.
			if (folderName.IndexOfAny(new char[]{'\\','/'})!=-1)
			{
				DisplayView();
				CreatFolder.Value="";
				ResultsMessage.Text="<font color='#ff0000'>创建文件夹失败：包含一个或多个无效字符。</font>";
				return;
			}

			fileClass.Open();
			try
			{
				fileClass.AddFileClass(new Guid(CurrentFolder.Value),LoginUserID,folderName);
			}
			catch
			{
				ResultsMessage.Text="<font color='#ff0000'>创建文件夹失败。</font>";
			}
			// A failed AddFileClass only sets the message, and Close still runs because that catch
			// does not return.
			fileClass.Close();
			DisplayView();
			CreatFolder.Value="";
		}

		/// <summary>
		/// Moves to the parent by reading the current folder's ParentID; at the top level the
		/// folder is unchanged and the view is only redrawn.
		/// </summary>
		private void imgbtnUp_ServerClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Guid fileClassID=new Guid(CurrentFolder.Value);
			if (fileClassID!=Guid.Empty)
			{
				fileClass.Open();
				Alrolix.Website.Files.FileClassInfo fci=fileClass.GetFileClassInfo(fileClassID);
				fileClass.Close();
				CurrentFolder.Value=fci.ParentID.ToString();
			}
			this.DisplayView();
		}

		/// <summary>
		/// Redraws from the stored records without changing anything.
		/// </summary>
		private void Refresh_ServerClick(object sender, System.EventArgs e)
		{
			this.DisplayView();
		}

		private void btnCreatDirectoryWithDate_ServerClick(object sender, System.EventArgs e)
		{
			//创建按照年月日的目录建立文件夹。
			try
			{
				// On success the view jumps into the day folder; on failure CurrentFolder keeps
				// its old value and only the message is added.
				Guid currentFolderID=this.CreatNewDirectoryTreeByDate();
				CurrentFolder.Value=currentFolderID.ToString();
			}
			catch
			{
				ResultsMessage.Text="<font color='#ff0000'>新建文件夹失败。</font>";
			}
			DisplayView();
		}

		/// <summary>
		/// Redraws in the newly chosen layout, which DisplayView reads from the drop-down itself.
		/// </summary>
		private void ddlViewType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DisplayView();
		}

		private void btnRename_ServerClick(object sender, System.EventArgs e)
		{
			// With nothing selected the handler does nothing, not even a redraw.
			if (CurrentSelectedFile.Value!="")
			{
				// The GUID is parsed outside any try, so a selection value that is not a GUID
				// throws out of the handler.
				Guid selectFileID=new Guid(CurrentSelectedFile.Value);
				// The new name comes from the same CreatFolder field used for new folders and is
				// held to the same blank and slash rules.
				string newName=CreatFolder.Value;
			
				if (newName.Trim().Length==0)
				{
					DisplayView();
					CreatFolder.Value="";
					this.ResultsMessage.Text="<font color='#ff0000'>项目重命名失败：名称不允许为空。</font>";
					return;
				}
				if (newName.IndexOfAny(new char[]{'\\','/'})!=-1)
				{
					DisplayView();
					CreatFolder.Value="";
					ResultsMessage.Text="<font color='#ff0000'>项目重命名失败：包含一个或多个无效字符。</font>";
					return;
				}


				// As in delete, bool.Parse is outside the try, so a selectedIsDirectory value
				// other than true or false throws here.
				if (bool.Parse(selectedIsDirectory.Value))
				{
					fileClass.Open();
					try
					{
						// Renaming is allowed only for a direct subfolder of the current folder
						// that belongs to this user; otherwise the thrown exception leads to the
						// failure message.
						if (!this.IsFileClassOfLoginUser(selectFileID))
							throw new InvalidOperationException();
						fileClass.ModifyFileClassInfo(selectFileID,newName);
					}
					catch
					{
						ResultsMessage.Text="<font color='#ff0000'>项目重命名失败。</font>";
					}
					finally
					{
						fileClass.Close();
					}
				
				}
				else
				{
					file.Open();
					try
					{
						// Same rule for files: the file must be listed in the current folder for
						// this user before ModifyFileInfo runs.
						if (!this.IsFileOfLoginUser(selectFileID))
							throw new InvalidOperationException();
						file.ModifyFileInfo(selectFileID,newName);
					}
					catch
					{
						ResultsMessage.Text="<font color='#ff0000'>项目重命名失败。</font>";
					}
					finally
					{
						file.Close();
					}
				}
				// The redraw happens whether or not the rename succeeded, and it shows any message
				// set above.
				DisplayView();
				CreatFolder.Value="";
			}
		}
	}
}
