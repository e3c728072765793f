/*
 * Turns application settings, with built-in fallbacks, into absolute file paths and URLs for the
 * installation directory, the upload directory and the IP database file. Most of these are worked
 * out again on each call from the current request and the application domain's paths. The static
 * constructor reads the settings once, then fills the upload-type list from the database through
 * CreateConnection, so the connection string must be set before that load. ResolveToABSURL maps
 * physical, rooted and page-relative paths onto site-root URLs, and SplitStringByEnter breaks text
 * into trimmed, non-empty lines.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Reflection;
using System.Xml.XPath;
using Alrolix.Website;
using System.Collections;
using System.Web.Mail;
using System.Data.SqlClient;
namespace Alrolix.Website
{
	/// <summary>
	/// 定义常量・可写变量。（系统级别）
	/// </summary>
	public sealed class Define
	{
		/// <summary>
		/// Web站点安装路径。（如：C:\Windows\system32\inetsrv\wwwroot\c1\）
		/// </summary>
		private static string _WebStationInstallPath = "";

		/// <summary>
		/// Web站点的根路径。（如：C:\Windows\system32\inetsrv\wwwroot\）
		/// </summary>
		public static string WebStationRootPath
		{
		    get
			{
				// Needs a live request, because HttpContext.Current is null outside one; the
				// result is the physical folder that the site root "/" maps to.
				return HttpContext.Current.Request.MapPath("/");
			}
		}

		/// <summary>
		/// Web站点的根虚拟路径。（如：http://localhost/）
		/// </summary>
		public static string WebStationRootURL
		{
			get
			{
				return HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority)+"/";
			}
		}

		/// <summary>
		/// Web站点安装路径。（如：C:\Windows\system32\inetsrv\wwwroot\c1\）
		/// </summary>
		public static string WebStationInstallPath
		{
			get
			{
				// The setting is relative to the application folder. Slashes become backslashes so
				// TrimStart and GetFullPath see one kind, e.g. "/c1/" becomes "\c1\", then "c1\",
				// which with "C:\site\" gives "C:\site\c1\". An empty setting yields the
				// application folder itself.
				string WebStationInstallPath = _WebStationInstallPath.Replace(@"/",@"\");
				WebStationInstallPath = Path.GetFullPath(HttpRuntime.AppDomainAppPath + WebStationInstallPath.TrimStart(Path.DirectorySeparatorChar));
				// A trailing separator lets callers append file names directly, as MenuFile does
				// with "MainMenu.xml".
				if(!WebStationInstallPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
					WebStationInstallPath += Path.DirectorySeparatorChar.ToString();
				return WebStationInstallPath;
			}
		}

		/// <summary>
		/// Web站点安装路径。（如：http://localhost/c1/）
		/// </summary>
		public static string WebStationInstallURL
		{
			get
			{
				// A root application has virtual path "/", which is used as is; "/app" gets a
				// slash, so the prefix always ends in "/".
				string WebStationInstallURL = HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority) + 
					(
					HttpRuntime.AppDomainAppVirtualPath == "/" ? 
					"/" : 
					HttpRuntime.AppDomainAppVirtualPath + "/"
					);
				WebStationInstallURL += _WebStationInstallPath.Replace(Path.DirectorySeparatorChar.ToString(),"/").TrimStart('/');
				if(!WebStationInstallURL.EndsWith("/"))
					return WebStationInstallURL + "/";
				else
					return WebStationInstallURL;
			}
		}

		/// <summary>
		/// 用户上传文件的主目录路径。如果以斜杆(/)起始则该路径位于Web站点根目录之下，其他情况则为安装目录之下。（如：uploadfiles/）
		/// </summary>
		private static string _UserUploadFilesRootPath = "uploadfiles\\";

		/// <summary>
		/// 用户上传文件的主目录路径。如果以斜杆(/)起始则该路径位于Web站点根目录之下，其他情况则为安装目录之下。（如：uploadfiles/）
		/// </summary>
		public static string UserUploadFilesRootPath
		{
			get
			{
				string UserUploadFilesRootPath = _UserUploadFilesRootPath.Replace(@"/",@"\");
				// A leading separator anchors the folder at the site root instead of the install
				// folder. For example, "\files" becomes WebStationRootPath + "files\", while the
				// default "uploadfiles\" lands under WebStationInstallPath.
				if(UserUploadFilesRootPath.StartsWith(Path.DirectorySeparatorChar.ToString()))
					UserUploadFilesRootPath = Path.GetFullPath(WebStationRootPath + UserUploadFilesRootPath.TrimStart(Path.DirectorySeparatorChar));
				else
					UserUploadFilesRootPath = Path.GetFullPath(WebStationInstallPath + UserUploadFilesRootPath);
				if(!UserUploadFilesRootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
					UserUploadFilesRootPath += Path.DirectorySeparatorChar.ToString();
				return UserUploadFilesRootPath;
			}
		}

		/// <summary>
		/// 用户上传文件的主目录路径。如果以斜杆(/)起始则该路径位于Web站点根目录之下，其他情况则为安装目录之下。（如：http://localhost/uploadfiles/）
		/// </summary>
		public static string UserUploadFilesRootURL
		{
			get
			{
				// Applies the same leading-slash rule in URL form, so this URL and
				// UserUploadFilesRootPath name the same folder; the default "uploadfiles\" becomes
				// "uploadfiles/" under the install URL.
				string UserUploadFilesRootURL = _UserUploadFilesRootPath.Replace(Path.DirectorySeparatorChar.ToString(),"/");
				if(UserUploadFilesRootURL.StartsWith("/"))
					UserUploadFilesRootURL = WebStationRootURL + UserUploadFilesRootURL.TrimStart('/');
				else
					UserUploadFilesRootURL = WebStationInstallURL + UserUploadFilesRootURL;
				if(!UserUploadFilesRootURL.EndsWith("/"))
					return UserUploadFilesRootURL + "/";
				else
					return UserUploadFilesRootURL;
			}
		}


		/// <summary>
		/// 连接字符串。
		/// </summary>
		private static string _ConnectionString = "";

		/// <summary>
		/// IP数据库文件存放的路径。（如：QQWry.Dat）
		/// </summary>
		private static string _IPDataBaseFile = "QQWry.Dat";

		/// <summary>
		/// IP数据库文件存放的路径。（如：QQWry.Dat）<br />
		/// 规则：从左边第一个字符起读取该文件：<br />
		/// 如果是/或\打头的绝对路径，则为根目录之后的路径。<br />
		/// 其他为相对于安装路径的路径。<br />
		/// </summary>
		public static string IPDataBaseFile
		{
			get
			{
				// Uses the same root-or-install rule as the upload folder but adds no trailing
				// separator, since this names a file.
				string IPDataBaseFile = _IPDataBaseFile.Replace(@"/",@"\");
				if(IPDataBaseFile.StartsWith(Path.DirectorySeparatorChar.ToString()))
					IPDataBaseFile = Path.GetFullPath(WebStationRootPath + IPDataBaseFile.TrimStart(Path.DirectorySeparatorChar));
				else
					IPDataBaseFile = Path.GetFullPath(WebStationInstallPath + IPDataBaseFile);
				return IPDataBaseFile;
			}
		}


		/// <summary>
		/// 当前Web站点的版本。
		/// </summary>
		private static System.Version _Version = System.Reflection.Assembly.GetAssembly(typeof(Alrolix.Website.News.News)).GetName().Version;

		/// <summary>
		/// 当前Web站点的版本。
		/// </summary>
		public static System.Version Version
		{
			get{return _Version;} 
		}

		/// <summary>
		/// 主菜单存储文件路径。（如：C:\Windows\system32\inetsrv\wwwroot\c1\MainMenu.xml）
		/// </summary>
		public static string MenuFile
		{
			get
			{
				// Favorites builds the same path on its own, so both must change together.
				return WebStationInstallPath + "MainMenu.xml";
			}
		}
		
		/// <summary>
		/// 允许用户上传的文件类型。
		/// </summary>
		private static string[] _AcceptedUploadFileTypes =
			new string[]{
							"zip",
							"rar",
							"jpg",
							"jpeg",
							"jpe",
							"gif",
							"bmp",
							"png",
							"swf",
							"avi",
							"wmv",
							"wma",
							"mp3",
							"doc",
							"xml",
							"txt",
							"rm",
							"rmvb",
							"mpeg",
							"mpeg4"
						};

		/// <summary>
		/// 允许用户上传的文件类型。
		/// </summary>
		public static string[] AcceptedUploadFileTypes
		{
			get{return _AcceptedUploadFileTypes;} 
		}

		/// <summary>
		/// 构造函数。
		/// </summary>
		private Define()
		{
		}

		/// <summary>
		/// Runs once before any member is first used. Missing or empty settings keep the defaults
		/// above. The connection string is read before ReloadSystemConfig opens a connection, so
		/// the order matters. If the database call throws, the failure surfaces as a
		/// TypeInitializationException.
		/// </summary>
		static Define()
		{
			string strTmp;
			strTmp = ConfigurationSettings.AppSettings["InstallPath"];
			if(strTmp != null && strTmp != "")
				_WebStationInstallPath = strTmp;
			strTmp = ConfigurationSettings.AppSettings["SQLDataBaseConnectionString"];
			if(strTmp != null && strTmp != "")
				_ConnectionString = strTmp;
			strTmp = ConfigurationSettings.AppSettings["UploadFilesRootPath"];
			if(strTmp != null && strTmp != "")
				_UserUploadFilesRootPath = strTmp;
			strTmp = ConfigurationSettings.AppSettings["IPDataBaseFile"];
			if(strTmp != null && strTmp != "")
				_IPDataBaseFile = strTmp;
			ReloadSystemConfig();
		}

		/// <summary>
		/// 从数据库重新加载所有重要配置参数。
		/// </summary>
		public static void ReloadSystemConfig()
		{
			Alrolix.Website.SystemConfig.SystemConfig sc = new Alrolix.Website.SystemConfig.SystemConfig(CreateConnection());
			sc.Open();
			try
			{
				// An empty stored value keeps the current list. Otherwise it is replaced by the
				// semicolon split, e.g. "jpg;png" gives {"jpg","png"}; empty pieces from ";;" are
				// kept.
				string str = sc.GetSystemConfig("AcceptedUploadFileTypes");
				if(str.Length > 0)
				{
					_AcceptedUploadFileTypes = str.Split(';');
				}
			}
			finally
			{
				// Closing in finally releases the connection even when the read throws.
				sc.Close();
			}
		}

		/// <summary>
		/// 解析相对根URL。
		/// </summary>
		/// <param name="path">绝对URL。</param>
		/// <param name="ContainDomain">解析后的URL是否需要包含域名。</param>
		/// <returns>相对根URL。（如果无法解析则根据原样返回path）</returns>
		public static string ResolveToABSURL(string path, bool ContainDomain)
		{
			// Anything with a scheme separator such as "://" or ":\\" is returned unchanged.
			if(path.IndexOf("://") != -1 || path.IndexOf(":\\\\") != -1)
				return path;
			if(path.Length >= 3)
			{
				// Handles drive-letter paths. With root "C:\wwwroot\", "C:\wwwroot\a\b.htm" is
				// compared case-insensitively, cut at Length-1 so the root's trailing separator
				// becomes the leading slash, and yields "/a/b.htm". Paths outside the root, or
				// ones GetFullPath rejects, come back unchanged.
				if(path[1] == ':' && (path[2] == '\\' || path[2] == '/'))
				{
					string tmp = "";
					try
					{
						tmp = Path.GetFullPath(path).Replace('/','\\');
					}
					catch(ArgumentException)
					{
						return path;
					}
					if(tmp.ToUpper().StartsWith(WebStationRootPath.ToUpper()))
					{
						if(ContainDomain)
						{
							return WebStationRootURL.TrimEnd(new char[]{'/'}) + tmp.Substring(WebStationRootPath.Length-1).Replace('\\','/');
						}
						else
						{
							return tmp.Substring(WebStationRootPath.Length-1).Replace('\\','/');
						}
					}
					return path;
				}
			}
			// Where physical paths start with "/" (Mono on Unix), a path under the site root is mapped like a drive-letter one.
			if(WebStationRootPath.StartsWith("/") && path.Replace('\\','/').StartsWith(WebStationRootPath))
				path = path.Replace('\\','/').Substring(WebStationRootPath.Length - 1);
			// A rooted path is already site-relative, so only backslashes are flipped.
			if(path.StartsWith("/") || path.StartsWith("\\"))
			{
				if(ContainDomain)
				{
					return WebStationRootURL.TrimEnd(new char[]{'/'}) + path.Replace('\\','/');
				}
				else
				{
					return path.Replace('\\','/');
				}
			}
			// A relative path is resolved against the folder of the current page. For example, a
			// request for "/news/list.aspx" gives "/news/", then "news/", so "img/a.gif" becomes
			// "/news/img/a.gif". At the site root the prefix is empty, giving "/img/a.gif".
			string Url = HttpContext.Current.Request.Url.AbsolutePath.Replace('\\','/');
			if(!Url.EndsWith("/"))
			{
				int pos = Url.LastIndexOf('/');
				Url = Url.Substring(0,pos + 1);
			}
			Url = Url.Trim(new char[]{'/'});
			if(Url.Length > 0)
				Url += "/";
			if(ContainDomain)
				return WebStationRootURL + Url + path.Replace('\\','/');
			else
				return "/" + Url + path.Replace('\\','/');
		}
		
		/// <summary>
		/// 创建一个连接。
		/// </summary>
		/// <returns>连接。</returns>
		public static System.Data.SqlClient.SqlConnection CreateConnection()
		{
			// Each call returns a new, unopened connection; the caller opens and closes it.
			return new SqlConnection(_ConnectionString);
		}

		/// <summary>
		/// 按换行符分割字符串并以数组方式返回。
		/// </summary>
		/// <param name="str">待分割的字符串。</param>
		/// <returns>分割后的字符串数组。</returns>
		public static string[] SplitStringByEnter(string str)
		{
			ArrayList strArray = new ArrayList(); 
			// Splitting on both '\r' and '\n' leaves an empty entry inside every CRLF. The loop
			// drops those and whitespace-only lines, advancing i only when it keeps an item, so
			// "a\r\n  b \r\n\r\n" gives {"a","b"}.
			strArray.AddRange(str.Split(new char[]{'\r','\n'}));
			for(int i = 0;i < strArray.Count;)
			{
				if(strArray[i] == null || strArray[i].ToString() == "")
				{
					strArray.RemoveAt(i);
					continue;
				}
				strArray[i] = strArray[i].ToString().Trim();
				if(strArray[i].ToString() == "")
				{
					strArray.RemoveAt(i);
					continue;
				}
				i ++;
			}
			return (string[])strArray.ToArray(typeof(string));
		}

	}//End class
}
