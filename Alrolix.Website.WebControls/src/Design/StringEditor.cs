namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 字符串编辑器。以多行文本框编辑前缀、分隔符、后缀等字符串属性。
	/// </summary>
	public class StringEditor : TextEditorBase
	{
		/// <summary>
		/// 以标题为“字符串编辑器”的多行文本框窗体编辑。
		/// </summary>
		public StringEditor() : base("字符串编辑器")
		{
		}
	}
}
