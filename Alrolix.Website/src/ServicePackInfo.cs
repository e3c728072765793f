using System;

namespace Alrolix.Website
{
	/// <summary>
	/// 更新包信息。
	/// </summary>
	public class ServicePackInfo
	{
		/// <summary>
		/// 更新包的版本。
		/// </summary>
		public Version Version;
		/// <summary>
		/// 更新包的全称。
		/// </summary>
		public string FullName = "";
		/// <summary>
		/// 更新包的文件名。
		/// </summary>
		public string FileName = "";
		/// <summary>
		/// 更新包的文件长度（字节）。
		/// </summary>
		public long FileLength = 0;
		/// <summary>
		/// 更新包的发布时间。
		/// </summary>
		public DateTime UpdateTime;
		/// <summary>
		/// 更新包的下载地址。
		/// </summary>
		public string[] DownloadURLs = new string[0];
		/// <summary>
		/// 更新说明。
		/// </summary>
		public string Introduce = "";
	}
}
