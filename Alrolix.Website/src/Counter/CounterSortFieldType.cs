using System.Web;

namespace Alrolix.Website.Counter {
	/// <summary>
	/// 栏目排序字段类型枚举。
	/// </summary>
	public enum CounterSortFieldType : int {
		/// <summary>None；</summary>
		None,
		/// <summary>CounterID；排序标志.</summary>
		CounterId,
		/// <summary>CounterName；名称.</summary>
		CounterName,
		/// <summary>SiteUrl；域名地址(用于多站点).</summary>
		SiteUrl,
		/// <summary>Keyword；按关键字搜索时不排序（同 None）.</summary>
		Keyword = None
	}
}
