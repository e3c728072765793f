/*
 * Serves a stored upload file by its ID in one of three ways chosen from the query string. Image
 * extensions with width and height get a JPEG thumbnail. Otherwise a download key streams the raw
 * bytes as an attachment, and with neither the browser is redirected to the file's public URL.
 * Page_Load opens the file store, looks up the record, produces the output and closes the store in
 * a finally. Each branch that writes its own body ends the response. A request without an id gets
 * an HTML usage table instead.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.Files;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// fileimport 的摘要说明。
	/// </summary>
	public class fileimport : System.Web.UI.Page
	{
		/// <summary>
		/// 接受的文件类型。
		/// </summary>
		private readonly string[] AcceptedFileTypes={
														"jpg",
														"jpeg",
														"jpe",
														"gif",
														"bmp",
														"png"
													};
		/// <summary>
		/// 操作文件时使用的缓冲直流分配的最大内存大小。单位字节。
		/// </summary>
		private readonly int BufferMaxLength = 1024 * 1024;//1MB
		/// <summary>
		/// 连接对象。
		/// </summary>
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();//连接对象

		/// <summary>
		/// Response.End raises ThreadAbortException in classic ASP.NET, so every early exit below
		/// still passes through the outer finally that closes the file store.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// An id that is absent or empty shows the help page. An id that is not a Guid throws
			// from the constructor below.
			if( Request["id"] != null && Request["id"] != "" )
			{
				//打开文件仓库。
				Alrolix.Website.Files.FileInfo fileInfo = null;
				Alrolix.Website.Files.File file=new Alrolix.Website.Files.File(Connection, Define.UserUploadFilesRootPath);
				file.Open();
				try
				{
					//读取文件信息。
					fileInfo = file.GetFileInfo(new Guid(Request["id"]));
					// An unknown ID gives a plain-text message and ends the response before any
					// headers for a file are set.
					if( fileInfo == null )
					{
						Response.Clear();
						Response.Write("没有找到指定的文件！");
						Response.End();
						return;
					}
					string i_SaveName = fileInfo.Name;		//原始文件名
					Path.GetFileNameWithoutExtension(i_SaveName);//原始文件完整路径除掉扩展名
					string i_FileExtension = fileInfo.Extension;	//原始文件的扩展名
					// Only the extensions in AcceptedFileTypes allow thumbnails. DownloadFile
					// below is true whenever the download key is present, even if empty.
					// FilePathName takes its value when it is non-empty and the stored name
					// otherwise: download= saves under the stored name, and download=abc.doc saves
					// as abc.doc.
					bool fileaccepted=IsImagesFileType(i_FileExtension);	//表示允许生成缩略图。
					//检查是否需要下载。
					bool DownloadFile = Request["download"] != null;
					//获取文件名
					string FilePathName = DownloadFile && Request["download"] != null && Request["download"] != "" ? Request["download"] : i_SaveName;
					//检查是否需要生成缩略图文件。
					if( fileaccepted && Request["width"] != null && Request["width"] != "" && Request["height"] != null && Request["height"] != "" )
					{
						//生成缩略图文件
						int width = int.Parse(Request["width"]);
						int height = int.Parse(Request["height"]);
						System.Drawing.Bitmap img = null;
						FileStream fs = null;
						try
						{
							// A file whose record exists but whose stored bytes are missing gets
							// the same not-found message.
							fs = file.OpenFileRead(new Guid(Request["id"]), BufferMaxLength);
						}
						catch(FileNotFoundException)
						{
							Response.Clear();
							Response.Write("没有找到指定的文件！");
							Response.End();
							return;
						}
						try
						{
							// The image is built from the open stream with a white background
							// color. The stream is closed in the finally before any output is
							// written.
							img = Alrolix.Website.Files.File.GetThumbnailImage(fs, width, height, System.Drawing.Color.White);
						}
						finally
						{
							fs.Close();
						}
						Response.Clear();
						Response.ContentType = "application/octet-stream";
						if( DownloadFile )
						{
							// With an empty download value, ".jpeg" is appended unless the
							// extension is already jpeg. For example, photo.png becomes
							// photo.png.jpeg, while photo.jpeg is kept.
							if( Request["download"] == "" )
							{
								//如果存盘文件名为空，则指定默认文件名和文件类型。
								if( Path.GetExtension(FilePathName).TrimStart('.').ToLower() != "jpeg" )
								{
									FilePathName+=".jpeg";
								}
							}
							Response.AddHeader ("Content-Disposition", "attachment;FileName=" + FileNameEncode(FilePathName));
						}
						//创建图像
						img.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
						Response.End();
						return;
					}
					if( DownloadFile )
					{
						
						//输出文件流。
						Response.Clear();
						// Content type and disposition are set before the file is opened. The
						// not-found branch then clears the body and writes its message.
						Response.ContentType = "application/octet-stream";
						Response.AddHeader ("Content-Disposition", "attachment;FileName=" + FileNameEncode(FilePathName));
						FileStream fs_Reader = null;
						try
						{
							fs_Reader = file.OpenFileRead(new Guid(Request["id"]), this.BufferMaxLength);
						}
						catch(FileNotFoundException)
						{
							Response.Clear();
							Response.Write("没有找到指定的文件！");
							Response.End();
							return;
						}
						try
						{
							// The buffer is the smaller of the file length and 1 MB. A 300 KB file
							// is read in one pass, and a 3 MB file takes three 1 MB reads. An
							// empty file gets a zero-length buffer, Read returns 0 and the loop
							// never runs.
							byte[] buffer=new byte[fs_Reader.Length > BufferMaxLength ? BufferMaxLength:fs_Reader.Length];
							int readLen = fs_Reader.Read(buffer, 0, buffer.Length);
							while( readLen > 0 )
							{
								Response.OutputStream.Write(buffer, 0, readLen);
								readLen = fs_Reader.Read(buffer, 0, buffer.Length);
							}
						}
						finally
						{
							fs_Reader.Close();
						}
						//关闭当前响应的流。
						Response.End();
					}
					else
					{
						//转向原始图片地址
						Response.Redirect(Define.UserUploadFilesRootURL + fileInfo.SavePath);
					}
				}
				finally
				{
					//关闭文件仓库。
					file.Close();
				}
			}
			else
			{
				// The help table is written into a cleared response, which is then ended so no
				// page markup follows.
				Response.Clear();
				ShowHelpMessage();
				Response.End();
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 判断扩展名是否属于被允许上传的文件格式。
		/// </summary>
		/// <param name="ExtensionName"></param>
		/// <returns></returns>
		private bool IsImagesFileType(string ExtensionName)
		{
			foreach(string i in this.AcceptedFileTypes)
			{
				// The extension is lowercased and dots are trimmed from both ends, so ".JPG" and
				// "jpg" both match.
				if( ExtensionName.ToLower().Trim(new char[] { '.' }) == i.ToLower() )
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 将文件名按 UTF8 编码。
		/// </summary>
		/// <param name="FileName"></param>
		/// <returns></returns>
		private string FileNameEncode(string FileName)
		{
			// Each run of non-whitespace is UTF-8 URL-encoded and the whitespace between runs is
			// kept as it is. For example, "my file.txt" becomes "my" + " " + "file.txt", with only
			// non-ASCII or reserved characters in each run percent-encoded.
			return System.Text.RegularExpressions.Regex.Replace(FileName, @"\S+", new MatchEvaluator( FileNameEncodeMatch ), System.Text.RegularExpressions.RegexOptions.Compiled|System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}
		
		/// <summary>
		/// 将文件名按 UTF8 编码。
		/// </summary>
		/// <param name="match"></param>
		/// <returns></returns>
		private string FileNameEncodeMatch(Match match)
		{
			return HttpUtility.UrlEncode(match.Value, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// 显示帮助信息。
		/// </summary>
		private void ShowHelpMessage()
		{
			// The caller clears the response before this and ends it afterwards, so this static
			// HTML is the whole body.
			Response.Write("<html><body>");
			Response.Write("<table border='1' cellSpacing='0'>");
			Response.Write(@"
<tr><td colSpan='2' align='center'>提供文件映射、下载功能。</td></tr>");
			Response.Write(@"
<tr><td nowrap vAlign='top'><b>使用格式：</b></td><td>fileimport.aspx?id&[width&height]&[download=[存盘文件名]]。<br>说明：方括号 [] 中的选项表示可选。</td></tr>");
			Response.Write(@"
<tr><td nowrap vAlign='top'><b>参数说明：</b></td><td>");
			Response.Write(@"
<table>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td nowrap align='center'><b>参数名称</b></td><td nowrap align='center'><b>说明</b></td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td nowrap align='center'>id</td><td>请求操作的文件 ID。必选参数。</td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td nowrap align='center'>width</td><td>缩略图的宽。该参数表示从指定的已知图片生成一个缩略图。</td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td nowrap align='center'>height</td><td>缩略图的高。该参数表示从指定的已知图片生成一个缩略图。</td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td nowrap align='center'>download=</td><td>指示将指定的文件保存到本地计算机。</td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td nowrap align='center'>存盘文件名</td><td>指示下载的文件在本地计算机上应该以该文件名存盘。</td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td colSpan='2'><font color='#ff0000'>注意：同时指定参数 width、height 和 =存盘文件名 时，存盘文件名应该以 .jpeg 为扩展名。</font></td></tr>");
			Response.Write(@"
</table>");
			Response.Write("</td></tr>");
			Response.Write(@"
<tr><td nowrap vAlign='top'><b>示例：</b></td><td>");
			Response.Write(@"
<table>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td nowrap align='center'><b>示例</b></td><td nowrap align='center'><b>说明</b></td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td>fileimport.aspx?id=e9f0c707-cb89-448a-a01d-d257bf4ab55f</td><td>以默认的方法打开指定文件。</td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td>fileimport.aspx?id=e9f0c707-cb89-448a-a01d-d257bf4ab55f&width=200&height=100</td><td>获取指定文件的缩略图，缩略图的宽度为200，高度为100。</td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td>fileimport.aspx?id=e9f0c707-cb89-448a-a01d-d257bf4ab55f&download=</td><td>下载指定的文件并以默认的文件名存盘。</td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td>fileimport.aspx?id=e9f0c707-cb89-448a-a01d-d257bf4ab55f&download=abc.doc</td><td>下载指定的文件并以文件名“abc.doc”存盘。</td></tr>");
			Response.Write(@"
<tr bgcolor='#dddddd'><td>fileimport.aspx?id=e9f0c707-cb89-448a-a01d-d257bf4ab55f&width=200&height=100&download=a.jpeg</td><td>下载指定文件的缩略图并以文件名“a.jpeg”存盘，缩略图的宽度为200，高度为100。</td></tr>");
			Response.Write(@"
</table>");
			Response.Write(@"
</td></tr>");
			Response.Write("</table>");
			Response.Write("</body></html>");
		}
	}
}
