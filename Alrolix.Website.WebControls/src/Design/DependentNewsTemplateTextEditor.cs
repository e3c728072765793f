namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 相关新闻模板代码编辑器。没有标签菜单，以多行文本框编辑。
	/// </summary>
	public class DependentNewsTemplateTextEditor : TextEditorBase
	{
		/// <summary>
		/// 以标题为“相关新闻模板代码编辑器”的多行文本框窗体编辑。
		/// </summary>
		public DependentNewsTemplateTextEditor() : base("相关新闻模板代码编辑器")
		{
		}
	}
}
