/*
 * Edits news templates in formNewsTemplateTextEditor; TextEditorBase.EditValue creates the form
 * via CreateForm and reads TemplateText back after OK.
 */
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 新闻模板代码编辑器。
	/// </summary>
	public class NewsTemplateTextEditor : TextEditorBase
	{
		/// <summary>
		/// 创建带标签菜单的新闻模板代码编辑窗体。
		/// </summary>
		protected override Form CreateForm(string text)
		{
			return new formNewsTemplateTextEditor(text);
		}

		/// <summary>
		/// 获得窗体中编辑后的文本。
		/// </summary>
		protected override string GetTemplateText(Form form)
		{
			return ((formNewsTemplateTextEditor)form).TemplateText;
		}
	}
}
