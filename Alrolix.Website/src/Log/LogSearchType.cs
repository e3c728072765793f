using System;
using System.Web;

namespace Alrolix.Website.Log {
	/// <summary>
	/// 日志查询的日志类型枚举。
	/// </summary>
	public enum LogSearchType : int {
		/// <summary>All；查询全部。</summary>
		All = -1,
		/// <summary>Normal；一般操作。</summary>
		Normal = (int)LogType.Normal,
		/// <summary>Exception；异常操作。</summary>
		Exception = (int)LogType.Exception,
		/// <summary>Login；登录操作。</summary>
		Login = (int)LogType.Login,
		/// <summary>None；查询全部（同 All）。</summary>
		None = All,
		/// <summary>Log；一般操作（同 Normal）。</summary>
		Log = Normal,
		/// <summary>SystemException；异常操作（同 Exception）。</summary>
		SystemException = Exception
	}
}
