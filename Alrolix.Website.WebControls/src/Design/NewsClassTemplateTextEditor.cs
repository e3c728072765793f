namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 新闻分类模板代码编辑器。没有标签菜单，以多行文本框编辑。
	/// </summary>
	public class NewsClassTemplateTextEditor : TextEditorBase
	{
		/// <summary>
		/// 以标题为“新闻分类模板代码编辑器”的多行文本框窗体编辑。
		/// </summary>
		public NewsClassTemplateTextEditor() : base("新闻分类模板代码编辑器")
		{
		}
	}
}
