using System;

namespace Alrolix.Website.Files
{
	/// <summary>
	/// 指定的文件类别不存在。
	/// </summary>
	public class FileClassNotFoundException : Alrolix.NotFoundException
	{
		/// <summary>
		/// 初始化 FileClassNotFoundException 类的新实例。
		/// </summary>
		/// <param name="message">错误信息。</param>
		public FileClassNotFoundException(string message)
			: base(message)
		{
		}
	}
}
