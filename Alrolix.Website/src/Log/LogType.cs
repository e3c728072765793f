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
		Login,
		/// <summary>LoginLog；登录操作（同 Login）。</summary>
		LoginLog = Login,
		/// <summary>UserHandle；登录操作（同 Login）。</summary>
		UserHandle = Login,
		/// <summary>User；登录操作（同 Login）。</summary>
		User = Login,
		/// <summary>系统事件；登录操作（同 Login）。</summary>
		系统事件 = Login,
		/// <summary>Action；一般操作（同 Normal）。</summary>
		Action = Normal,
		/// <summary>Business；一般操作（同 Normal）。</summary>
		Business = Normal,
		/// <summary>ContentManage；一般操作（同 Normal）。</summary>
		ContentManage = Normal,
		/// <summary>Info；一般操作（同 Normal）。</summary>
		Info = Normal,
		/// <summary>Information；一般操作（同 Normal）。</summary>
		Information = Normal,
		/// <summary>Operate；一般操作（同 Normal）。</summary>
		Operate = Normal,
		/// <summary>Sample；一般操作（同 Normal）。</summary>
		Sample = Normal,
		/// <summary>用户操作；一般操作（同 Normal）。</summary>
		用户操作 = Normal
	}
}
