using System.Web;

namespace Alrolix.Website.Log {
	/// <summary>
	/// 日志排序字段类型枚举。
	/// </summary>
	public enum LogSortFieldType : int {
		/// <summary>无</summary>
		None,
		/// <summary>ID；标志.</summary>
		ID,
		/// <summary>UserID；用户标志.</summary>
		UserID,
		/// <summary>UserName；用户姓名.</summary>
		UserName,
		/// <summary>Time；添加时间.</summary>
		Time,
		/// <summary>类型.</summary>
		LogType
	}
}
