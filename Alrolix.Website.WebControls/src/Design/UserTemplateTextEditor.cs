namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 用户模板代码编辑器。没有标签菜单，以多行文本框编辑。
	/// </summary>
	public class UserTemplateTextEditor : TextEditorBase
	{
		/// <summary>
		/// 以标题为“用户模板代码编辑器”的多行文本框窗体编辑。
		/// </summary>
		public UserTemplateTextEditor() : base("用户模板代码编辑器")
		{
		}
	}
}
