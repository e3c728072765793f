/*
 * Base dialog for choosing the option part of a template tag. A subclass builds its option
 * controls and hands them to InitializeOption, which lays them out with OK and Cancel underneath.
 * After the caller shows the dialog and gets OK, it calls GetTemplateTag with a field name.
 * GetTemplateTag asks the virtual GetOption for the text after the colon and wraps it in braces.
 * The three-argument constructor builds the single-text-box case, and its GetOption returns the
 * box text. Subclasses that use the parameterless constructor leave txtOption null, so they must
 * override GetOption.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 模板标签选项对话框的基类：对话框窗体的设置、选项控件下方的“确定”和“取消”按钮，以及模板标签的生成。
	/// 只有一个文本框选项的对话框（时间、IP 地址、数字）用带参数的构造函数；其余的对话框自己创建选项控件，
	/// 再调用 InitializeOption，并重写 GetOption。
	/// </summary>
	class tleOption : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Left empty, the tag is inserted without options. Only the single-option dialogs have it.
		/// </summary>
		private System.Windows.Forms.TextBox txtOption;

		/// <summary>
		/// 供自己创建选项控件的对话框使用。
		/// </summary>
		protected tleOption()
		{
		}

		/// <summary>
		/// 只有一个文本框选项的对话框。
		/// </summary>
		/// <param name="caption">对话框标题。</param>
		/// <param name="label">文本框上方的说明文字。</param>
		/// <param name="defaultOption">文本框的初始内容。</param>
		protected tleOption(string caption, string label, string defaultOption)
		{
			// txtOption is created only in this constructor; it sits at y 32, just below the label
			// at y 12.
			this.txtOption = new System.Windows.Forms.TextBox();
			this.txtOption.Location = new System.Drawing.Point(8, 32);
			this.txtOption.Name = "txtOption";
			this.txtOption.Size = new System.Drawing.Size(296, 21);
			this.txtOption.Text = defaultOption;
			// A client height of 105 puts the buttons at y 72, below the 21-pixel box that ends at
			// y 53.
			this.InitializeOption(caption, 105, CreateLabel("lblOption", label, 8, 12, 296), this.txtOption);
		}

		/// <summary>
		/// 获得要插入的模板标签。
		/// </summary>
		/// <param name="fieldName">字段名。</param>
		/// <returns>选项为空时为“{字段名}”，否则为“{字段名:选项}”（如“{CreatorIP:*}”、“{Subject:20}”）。</returns>
		public string GetTemplateTag(string fieldName)
		{
			// Length is read directly, so an override must return an empty string rather than
			// null.
			string option = this.GetOption();
			if(option.Length > 0)
			{
				// The option is not escaped: field "CreatorIP" with option "*" gives
				// "{CreatorIP:*}", and a colon or brace typed by the user goes into the tag
				// unchanged.
				return "{" + fieldName + ":" + option + "}";
			}
			return "{" + fieldName + "}";
		}

		/// <summary>
		/// 获得模板标签的选项（冒号后面的部分）。
		/// </summary>
		/// <returns>选项；空字符串表示标签不带选项。</returns>
		protected virtual string GetOption()
		{
			// Valid only when the three-argument constructor created txtOption.
			return this.txtOption.Text;
		}

		/// <summary>
		/// 创建选项的说明文字。
		/// </summary>
		/// <param name="name">控件名。</param>
		/// <param name="text">说明文字。</param>
		/// <param name="x">左边位置。</param>
		/// <param name="y">上边位置。</param>
		/// <param name="width">宽度。</param>
		protected static System.Windows.Forms.Label CreateLabel(string name, string text, int x, int y, int width)
		{
			System.Windows.Forms.Label label = new System.Windows.Forms.Label();
			label.Location = new System.Drawing.Point(x, y);
			label.Name = name;
			label.Size = new System.Drawing.Size(width, 16);
			label.Text = text;
			return label;
		}

		/// <summary>
		/// 创建说明文字下方（上边位置 32）输入数字的控件，最小值为 0。
		/// </summary>
		/// <param name="name">控件名。</param>
		/// <param name="x">左边位置。</param>
		/// <param name="width">宽度。</param>
		/// <param name="maximum">最大值。</param>
		/// <param name="value">初始值。</param>
		protected static System.Windows.Forms.NumericUpDown CreateNumericUpDown(string name, int x, int width, int maximum, int value)
		{
			System.Windows.Forms.NumericUpDown nud = new System.Windows.Forms.NumericUpDown();
			nud.Location = new System.Drawing.Point(x, 32);
			nud.Maximum = new System.Decimal(maximum);
			nud.Name = name;
			nud.Size = new System.Drawing.Size(width, 21);
			nud.Value = new System.Decimal(value);
			return nud;
		}

		/// <summary>
		/// 布置对话框：依次放入选项控件（Tab 顺序即放入的顺序），其下是“确定”和“取消”按钮。
		/// 窗体名是对话框的类名。
		/// </summary>
		/// <param name="caption">对话框标题。</param>
		/// <param name="clientHeight">窗体客户区的高度；按钮位于底边之上 33 处。</param>
		/// <param name="optionControls">选项控件。</param>
		protected void InitializeOption(string caption, int clientHeight, params System.Windows.Forms.Control[] optionControls)
		{
			this.btnAccept = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			// Layout is suspended while the buttons and option controls are configured and added,
			// then resumed once at the end.
			this.SuspendLayout();
			// 
			// btnAccept
			// 
			this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			// Buttons sit 33 pixels above the bottom edge, so a client height of 129 places them
			// at y 96.
			this.btnAccept.Location = new System.Drawing.Point(72, clientHeight - 33);
			this.btnAccept.Name = "btnAccept";
			// Tab order continues after the option controls: with a label and a box, OK gets index
			// 2 and Cancel gets index 3.
			this.btnAccept.TabIndex = optionControls.Length;
			this.btnAccept.Text = "确定";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(168, clientHeight - 33);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = optionControls.Length + 1;
			this.btnCancel.Text = "取消";
			// 
			// 窗体
			// 
			this.AcceptButton = this.btnAccept;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			// The width is fixed at 312; options at x 8 and 296 wide leave an 8-pixel margin on
			// each side.
			this.ClientSize = new System.Drawing.Size(312, clientHeight);
			for(int i = 0; i < optionControls.Length; i++)
			{
				// Array order becomes tab order; labels also take an index but do not receive
				// focus.
				optionControls[i].TabIndex = i;
				this.Controls.Add(optionControls[i]);
			}
			this.Controls.Add(this.btnAccept);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			// Takes the runtime type's name, for example "tleGuid", not "tleOption".
			this.Name = this.GetType().Name;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = caption;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
