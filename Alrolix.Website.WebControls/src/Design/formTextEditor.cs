/*
 * A modal dialog with a multi-line, non-wrapping text box above OK and Cancel. TextEditorBase
 * creates it with a caption and the current text, shows it, and reads TemplateText after OK. Both
 * buttons set DialogResult, so clicking either one closes the dialog. Escape maps to Cancel, and
 * no accept button is set, so Enter types a newline.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 多行文本编辑器窗体。用于没有专用标签菜单的字符串和模板文本属性。
	/// </summary>
	class formTextEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Return and Tab are typed into the box instead of pressing the dialog's buttons.
		/// </summary>
		private System.Windows.Forms.TextBox txtText;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 被编辑的文本。对话框以 OK 关闭后由调用者读取。
		/// </summary>
		internal string TemplateText{get{return this.txtText.Text;}set{this.txtText.Text = value;}}

		/// <summary>
		/// InitializeComponent creates txtText, so every constructor must run it before
		/// TemplateText is read or set.
		/// </summary>
		public formTextEditor()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		/// <param name="caption">窗体标题。</param>
		/// <param name="text">当前的文本。</param>
		public formTextEditor(string caption,string text):this()
		{
			// Overrides the default title set in InitializeComponent; the text box exists only
			// because this() ran first.
			this.Text = caption;
			this.txtText.Text = text;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes only the designer container here; base.Dispose releases the child controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.btnAccept = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.txtText = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnAccept
			// 
			this.btnAccept.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnAccept.Location = new System.Drawing.Point(120, 360);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.TabIndex = 1;
			this.btnAccept.Text = "确定";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(248, 360);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "取消";
			// 
			// txtText
			// 
			this.txtText.AcceptsReturn = true;
			this.txtText.AcceptsTab = true;
			this.txtText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.txtText.Location = new System.Drawing.Point(8, 8);
			this.txtText.Multiline = true;
			this.txtText.Name = "txtText";
			this.txtText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtText.Size = new System.Drawing.Size(424, 336);
			this.txtText.TabIndex = 0;
			this.txtText.Text = "";
			this.txtText.WordWrap = false;
			// 
			// formTextEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(440, 393);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnAccept);
			this.Name = "formTextEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "文本编辑器";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
