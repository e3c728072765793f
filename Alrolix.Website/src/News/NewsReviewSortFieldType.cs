using System.Web;

namespace Alrolix.Website.News {
	/// <summary>
	/// 新闻评论排序字段类型枚举。
	/// </summary>
	public enum NewsReviewSortFieldType : int {
		/// <summary>无。</summary>
		None,
		/// <summary>NewsReviewID；ID.</summary>
		ID,
		/// <summary>NewsID；新闻ID.</summary>
		NewsID,
		/// <summary>NewsClassID；栏目ID.</summary>
		NewsClassID,
		/// <summary>CreatorIP；创建人IP地址.</summary>
		CreatorIP,
		/// <summary>CreatorID；创建人ID.</summary>
		CreatorID,
		/// <summary>Creator；创建人.</summary>
		Creator,
		/// <summary>CreateTime；创建时间.</summary>
		CreateTime,
		/// <summary>Approved；认证.</summary>
		Approved
	}
}
