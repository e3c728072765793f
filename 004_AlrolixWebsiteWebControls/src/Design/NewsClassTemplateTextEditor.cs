using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 新闻分类模板代码编辑器。没有标签菜单，以多行文本框编辑。
	/// </summary>
	public class NewsClassTemplateTextEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// 在属性窗口中显示“...”按钮，单击时打开模式对话框。
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// 打开编辑窗体；单击“确定”时返回编辑后的文本，否则返回原值。
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using(formTextEditor frm = new formTextEditor("新闻分类模板代码编辑器",value as string))
			{
				// The designer host's service parents the dialog to Visual Studio; without a host
				// the form is shown on its own.
				IWindowsFormsEditorService edSvc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				DialogResult result = edSvc != null ? edSvc.ShowDialog(frm) : frm.ShowDialog();
				if(result == DialogResult.OK)
				{
					return frm.TemplateText;
				}
			}
			return value;
		}
	}
}
