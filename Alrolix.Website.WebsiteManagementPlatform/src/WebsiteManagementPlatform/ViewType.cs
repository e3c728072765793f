namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// ViewType 的摘要说明。
	/// </summary>
	public enum ViewType
	{
		/// <summary>
		/// 缩略图
		/// </summary>
		ThumbnailImage = 1,
		/// <summary>
		/// 图标
		/// </summary>
		Icon = 2,
		/// <summary>
		/// 列表
		/// </summary>
		List = 4
	}
}
