using System.Web;

namespace Alrolix.Website.News {
	/// <summary>
	/// 新闻排序字段类型枚举。
	/// </summary>
	public enum NewsSortFieldType : int {
		/// <summary>无。</summary>
		None,
		/// <summary>ID；ID.</summary>
		ID,
		/// <summary>NewsClassID；栏目ID.</summary>
		NewsClassID,
		/// <summary>NewsClassName；栏目名称.</summary>
		NewsClassName,
		/// <summary>Subject；主题.</summary>
		Subject,
		/// <summary>SubjectImage；主题图片.</summary>
		SubjectImage,
		/// <summary>SubSubject；副主题.</summary>
		SubSubject,
		/// <summary>EventTime；事件时间.</summary>
		EventTime,
		/// <summary>CreateTime；添加时间.</summary>
		CreateTime,
		/// <summary>BrowseCount；浏览次数.</summary>
		BrowseCount,
		/// <summary>CreatorID；作者ID.</summary>
		CreatorID,
		/// <summary>Creator；作者.</summary>
		Creator,
		/// <summary>Author；编著.</summary>
		Author,
		/// <summary>Score；积分.</summary>
		Score
	}
}
