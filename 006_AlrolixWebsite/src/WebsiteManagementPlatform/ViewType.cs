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
		Icon = 0,
		/// <summary>
		/// 列表
		/// </summary>
		List = 2,
		/// <summary>
		/// 详细信息
		/// </summary>
		Details = 3
	}
}
