namespace Alrolix.Website.WebControls
{
	#region 参数提交类型
	/// <summary>参数提交类型。</summary>
	public enum ButtonType
	{
		/// <summary>使用的标签类型
		///   <para>Alrolix.Website.WebControls.Button</para>
		/// </summary>
		Button,
		/// <summary>使用的标签类型
		///   <para>Alrolix.Website.WebControls.ImageButton</para>
		/// </summary>
		ImageButton,
		/// <summary>使用的标签类型（同 ImageButton）
		///   <para>Alrolix.Website.WebControls.ImageButton</para>
		/// </summary>
		Image = ImageButton
	}
	#endregion

	#region 指示链接的外观是输出为文本还是图像。
	/// <summary>指示链接的外观是输出为文本还是图像。</summary>
	public enum CounterNumberType
	{
		//无意义数值
		// Summary:
		//     指示显示为文本。
		Text=1,
		// Summary:
		//     指示显示为图像。
		Image=2
	}
	#endregion

	#region 指示输出的方向。
	/// <summary>指示输出的方向。</summary>
	public enum DirectionType
	{
		// Summary:
		//     水平。
		Horizontal,
		// Summary:
		//     垂直。
		Vertical
	}
	#endregion

	#region 图片处理时，图片不正常或尺寸小于要求的设定。
	/// <summary>图片处理时，图片不正常或尺寸小于要求的设定。</summary>
	public enum PictureMode
	{
		// Summary:
		//     常规图片。
		Normal,
		// Summary:
		//     略缩图片。
		ThumbnailImage
	}
	#endregion

	#region 指示使用的页面类型
	/// <summary>指示使用的页面类型</summary>
	public enum PageType
	{
		/// <summary>未知</summary>
		Unknow,
		/// <summary>引用自 Alrolix.Website.Pages.Page</summary>
		Page,
		/// <summary>引用自 Alrolix.Website.Pages.Default</summary>
		Default,
		/// <summary>引用自 Alrolix.Website.Pages.List</summary>
		List,
		/// <summary>引用自 Alrolix.Website.Pages.Show</summary>
		Show
	}
	#endregion

	#region 添加收藏夹的类型。
	/// <summary>添加收藏夹的类型。</summary>
	public enum AddFavoriteType
	{
		/// <summary>系统默认的模板</summary>
		Default,
		/// <summary>当前页面</summary>
		CurrentPage,
		/// <summary>自定义网址</summary>
		Custom
	}
	#endregion

	#region 设为首页的类型。
	/// <summary>设为首页的类型。</summary>
	public enum SetHomePageType
	{
		/// <summary>系统默认的模板</summary>
		Default,
		/// <summary>当前页面</summary>
		CurrentPage,
		/// <summary>自定义网址</summary>
		Custom
	}
	#endregion

	#region 提示的类型
	/// <summary>
	/// Public delegates; changing their parameters breaks every handler attached to them.
	/// </summary>
	public delegate void CancelEventHandler(object sender, CancelEventArgs e);
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
	public  delegate void ForgetPasswordEventHandler(object sender, ForgetPasswordEventArgs e);
	#endregion
}
