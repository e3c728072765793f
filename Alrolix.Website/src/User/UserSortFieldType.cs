using System.Web;

namespace Alrolix.Website.User {
	/// <summary>
	/// 用户排序字段类型枚举。
	/// </summary>
	public enum UserSortFieldType : int {
		/// <summary>None，无</summary>
		None,
		/// <summary>ID；标志.</summary>
		ID,
		/// <summary>UserName；用户名.</summary>
		UserName,
		/// <summary>IsDisable；禁用状体.</summary>
		IsDisable,
		/// <summary>RegisterTime；注册时间.</summary>
		RegisterTime,
		/// <summary>LastLoginTime；最后登录时间.</summary>
		LastLoginTime,
		/// <summary>Name；姓名.</summary>
		Name,
		/// <summary>Company；所属公司.</summary>
		Company,
		/// <summary>Email；电子邮箱.</summary>
		Email,
		/// <summary>Question；提示问题.</summary>
		Question,
		/// <summary>CreateTime；注册时间（同 RegisterTime）.</summary>
		CreateTime = RegisterTime
	}
}
