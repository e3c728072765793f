using System;

namespace Alrolix.Website.WebsiteManagementPlatform.Tools
{
	/// <summary>
	/// 版本信息
	/// </summary>
	public class VersionInfo
	{
		/// <summary>
		/// 版本号
		/// </summary>
		private Version _Version;
		/// <summary>
		/// 版本号
		/// </summary>
		public Version Version
		{
			get{return _Version;}
		}
		/// <summary>
		/// 添加日期
		/// </summary>
		private DateTime _DataTime;
		/// <summary>
		/// 添加日期
		/// </summary>
		public DateTime DataTime
		{
			get{return _DataTime;}
		}
		/// <summary>
		/// 版本描述
		/// </summary>
		private string _Description;
		/// <summary>
		/// 版本描述
		/// </summary>
		public string Description
		{
			get{return _Description;}
		}
		/// <summary>
		/// 生成程序名称
		/// </summary>
		private string _Generator;
		/// <summary>
		/// 生成程序名称
		/// </summary>
		public string Generator
		{
			get{return _Generator;}
		}
		
		/// <summary>
		/// 初始化类<see cref="VersionInfo"/>实例。
		/// </summary>
		/// <param name="Version">版本号.</param>
		/// <param name="DataTime">日期时间.</param>
		/// <param name="Description">版本描述.</param>
		/// <param name="Generator">生成程序名称.</param>
		public VersionInfo(Version Version, DateTime DataTime, string Description, string Generator)
		{
			// Values are stored as given with no checks. Nulls are accepted, and nothing can
			// change them after construction.
			_Version = Version;
			_DataTime = DataTime;
			_Description = Description;
			_Generator = Generator;
		}
	}
}
