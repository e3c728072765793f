/*
 * Replaces the base plain text box with formNewsReviewTemplateTextEditor; TextEditorBase.EditValue
 * shows it and, after OK, reads its TemplateText through GetTemplateText.
 */
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 新闻评论模板代码编辑器。
	/// </summary>
	public class NewsReviewTemplateTextEditor : TextEditorBase
	{
		/// <summary>
		/// 创建带标签菜单的新闻评论模板代码编辑窗体。
		/// </summary>
		protected override Form CreateForm(string text)
		{
			return new formNewsReviewTemplateTextEditor(text);
		}

		/// <summary>
		/// 获得窗体中编辑后的文本。
		/// </summary>
		protected override string GetTemplateText(Form form)
		{
			return ((formNewsReviewTemplateTextEditor)form).TemplateText;
		}
	}
}
