using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 字符串和模板代码编辑器的基类：在属性窗口中以模式对话框编辑文本。
	/// 默认以多行文本框窗体（formTextEditor）编辑；有专用窗体的编辑器重写 CreateForm 和 GetTemplateText。
	/// </summary>
	public abstract class TextEditorBase : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// 多行文本框窗体的标题。
		/// </summary>
		private readonly string caption;

		/// <summary>
		/// 供以自己的窗体编辑的编辑器使用。
		/// </summary>
		protected TextEditorBase()
		{
		}

		/// <summary>
		/// 以多行文本框窗体编辑的编辑器。
		/// </summary>
		/// <param name="caption">窗体标题。</param>
		protected TextEditorBase(string caption)
		{
			this.caption = caption;
		}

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
			using(Form frm = this.CreateForm(value as string))
			{
				// The designer host's service parents the dialog to Visual Studio; without a host
				// the form is shown on its own.
				IWindowsFormsEditorService edSvc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				DialogResult result = edSvc != null ? edSvc.ShowDialog(frm) : frm.ShowDialog();
				if(result == DialogResult.OK)
				{
					return this.GetTemplateText(frm);
				}
			}
			return value;
		}

		/// <summary>
		/// 创建编辑窗体。
		/// </summary>
		/// <param name="text">当前的文本。</param>
		protected virtual Form CreateForm(string text)
		{
			return new formTextEditor(this.caption, text);
		}

		/// <summary>
		/// 获得窗体中编辑后的文本。
		/// </summary>
		/// <param name="form">CreateForm 创建的窗体。</param>
		protected virtual string GetTemplateText(Form form)
		{
			return ((formTextEditor)form).TemplateText;
		}
	}
}
