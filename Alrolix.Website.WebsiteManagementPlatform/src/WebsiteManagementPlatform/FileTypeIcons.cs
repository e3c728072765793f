/*
 * Loads a table of file-extension icons from an XML file once, in the constructor, and then
 * answers lookups by extension, falling back to a default icon. The constructor reads three root
 * attributes: RootSrc, the default file icon and the folder icon. It also reads every FileTypeIcon
 * element, storing each extension upper-cased with leading dots removed and each icon path
 * prefixed with RootSrc. GetFileIcon normalizes its argument the same way and scans the list in
 * file order, so if an extension is repeated, the first entry wins.
 */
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

		/// <summary>
		/// Holds boxed FileTypeIcon structs in config order, so each entry read back is a copy.
		/// </summary>
		ArrayList fileTypeIconColl;

		/// <summary>
		/// 从配置文件读取文件类型图标。配置文件格式：
		/// &lt;FileTypeIcons RootSrc="图标的URL目录" DefaultFileIcon="默认文件图标" DefaultFolderIcon="文件夹图标"&gt;
		///   &lt;FileTypeIcon ExtensionName="jpg" IconFile="图标文件名" FileType="文件类型说明" /&gt; …
		/// &lt;/FileTypeIcons&gt;
		/// </summary>
		/// <param name="configXmlFile">配置文件（XML）的物理路径。</param>
		public FileTypeIcons(string configXmlFile)
		{
			System.Xml.XmlDocument doc=new System.Xml.XmlDocument();
			doc.Load(configXmlFile);
			System.Xml.XmlElement root=doc.DocumentElement;
			RootSrc=root.GetAttribute("RootSrc");
			// The default entry carries only an icon path; its extension and type text are empty.
			DefaultFileIcon=new FileTypeIcon("",RootSrc+root.GetAttribute("DefaultFileIcon"),"");
			DefaultFolderIcon=RootSrc+root.GetAttribute("DefaultFolderIcon");
			fileTypeIconColl=new ArrayList();
			foreach(System.Xml.XmlElement item in root.GetElementsByTagName("FileTypeIcon"))
			{
				// Example: ".jpg" and "..jpg" both become "JPG". IconFile is appended straight
				// after RootSrc with no separator, so RootSrc must end with a slash if one is
				// needed.
				fileTypeIconColl.Add(new FileTypeIcon(item.GetAttribute("ExtensionName").ToUpper().TrimStart('.'),RootSrc+item.GetAttribute("IconFile"),item.GetAttribute("FileType")));
			}
		}
		/// <summary>
		/// 获取文件图标信息。
		/// </summary>
		/// <param name="ExtensionName">文件扩展名，如：aaa.jpg的扩展名为jpg。</param>
		public FileTypeIcons.FileTypeIcon GetFileIcon(string ExtensionName)
		{
			// Same normalization as the constructor, so "jpg", ".JPG" and "Jpg" all match "JPG"; a
			// null argument throws here.
			string ImageName=ExtensionName.ToUpper().TrimStart('.');

			foreach(FileTypeIcon fti in fileTypeIconColl)
			{
				if(fti.ExtensionName==ImageName)
				{
					return fti;
				}
			}				
			// Returned when no entry's normalized extension equals the argument.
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
