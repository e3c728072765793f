using System;

namespace Alrolix.Website.Files
{
	/// <summary>
	/// 文件信息类。
	/// </summary>
	public class FileInfo
	{
		/// <summary>
		/// The parameterless constructor leaves Guids empty and strings null.
		/// </summary>
		public FileInfo(){}

		/// <summary>
		/// 文件信息类。
		/// </summary>
		/// <param name="ID">唯一组标识</param>
		/// <param name="ClassID">类别ID</param>
		/// <param name="OwnerID">用户ID</param>
		/// <param name="Name">文件名</param>
		/// <param name="Extension">扩展名</param>
		/// <param name="SavePath">保存路径</param>
		/// <param name="Length">文件长度</param>
		/// <param name="CreateTime">创建日期和时间</param>
		public FileInfo(Guid ID,Guid ClassID,Guid OwnerID,string Name,string Extension,string SavePath,long Length,DateTime CreateTime)
		{
			this.ID=ID;
			this.ClassID=ClassID;
			this.OwnerID=OwnerID;
			this.Name=Name;
			this.Extension=Extension;
			this.SavePath=SavePath;
			this.Length=Length;
			this.CreateTime=CreateTime;
		}

		/// <summary>
		/// 文件ID
		/// </summary>
		public Guid ID;
		/// <summary>
		/// 文件类别ID
		/// </summary>
		public Guid ClassID;
		/// <summary>
		/// 文件所属对象ID
		/// </summary>
		public Guid OwnerID;
		/// <summary>
		/// 文件名
		/// </summary>
		public string Name;
		/// <summary>
		/// 文件扩展名（不含点）
		/// </summary>
		public string Extension;
		/// <summary>
		/// 文件保存路径（不含扩展名）
		/// </summary>
		public string SavePath;
		/// <summary>
		/// 文件长度
		/// </summary>
		public long Length;
		/// <summary>
		/// 初次传送时间
		/// </summary>
		public DateTime CreateTime;
	}
}
