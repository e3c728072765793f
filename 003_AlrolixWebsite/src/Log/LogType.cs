using System;
using System.Web;

namespace Alrolix.Website.Log {
	/// <summary>
	/// 日志类型枚举。
	/// </summary>
	public enum LogType : int {
		/// <summary>Normal；一般操作。</summary>
		Normal,
		/// <summary>Exception；异常操作。</summary>
		Exception,
		/// <summary>Login；登录操作。</summary>
		Login
	}
}
