using System;
using System.Web;
using System.Collections;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// 描述文件类型的图标。
	/// </summary>
	public class FileTypeIcons
	{
		/// <summary>
		/// 文件类型图标结构。
		/// </summary>
		public struct FileTypeIcon
		{
			/// <summary>
			/// 初始值。
			/// </summary>
			/// <param name="ExtensionName">文件扩展名。</param>
			/// <param name="IconFile">图标文件名。</param>
			/// <param name="FileType">文件类型说明。</param>
			public FileTypeIcon(string ExtensionName,string IconFile,string FileType)
			{
				this.ExtensionName=ExtensionName;
				this.IconFile=IconFile;
				this.FileType=FileType;
			}
			public string ExtensionName;
			public string IconFile;
			public string FileType;
		}
		string RootSrc;
		FileTypeIcon DefaultFileIcon;
		string DefaultFolderIcon;

		ArrayList fileTypeIconColl;
		/// <summary>
		/// 获取文件图标信息。
		/// </summary>
		/// <param name="ExtensionName">文件扩展名，如：aaa.jpg的扩展名为jpg。</param>
		public FileTypeIcons.FileTypeIcon GetFileIcon(string ExtensionName)
		{
			string ImageName=ExtensionName.ToUpper().TrimStart('.');

			foreach(FileTypeIcon fti in fileTypeIconColl)
			{
				if(fti.ExtensionName==ImageName)
				{
					return fti;
				}
			}				
			return DefaultFileIcon;
		}

		/// <summary>
		/// 获取文件夹图标。
		/// </summary>
		public string GetFolderIcon()
		{
			return DefaultFolderIcon;
		}
	}
}
