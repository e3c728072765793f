using System.Web;

namespace Alrolix.Website.User {
	/// <summary>
	/// 用户组排序字段类型枚举。
	/// </summary>
	public enum GroupSortFieldType : int {
		/// <summary>无。</summary>
		None,
		/// <summary>ID；标志.</summary>
		ID,
		/// <summary>GroupName；用户组名.</summary>
		GroupName,
		/// <summary>AllowDelete；允许删除该组.</summary>
		AllowDelete,
		/// <summary>CreateTime；创建时间.</summary>
		CreateTime,
		/// <summary>Name；用户组名（同 GroupName）.</summary>
		Name = GroupName
	}
}
