namespace Alrolix.Website.Docuce
{
	/// <summary>
	/// 搜索条件中的下限值。
	/// </summary>
	public static class ClassTypes
	{
		/// <summary>
		/// 全部：不限制下限（0）。
		/// </summary>
		public const int All = 0;
	}
}
