using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 文本模板标签选项：最多显示的字符数。
	/// </summary>
	class tleText : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblLength;
		/// <summary>
		/// 0 shows the whole text.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudLength;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public tleText()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 获得要插入的模板标签。
		/// </summary>
		/// <param name="fieldName">字段名。</param>
		/// <returns>“{字段名}”或“{字段名:最多字符数}”（如“{Subject:20}”）。</returns>
		public string GetTemplateTag(string fieldName)
		{
			int length = (int)this.nudLength.Value;
			if(length > 0)
			{
				return "{" + fieldName + ":" + length + "}";
			}
			return "{" + fieldName + "}";
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.lblLength = new System.Windows.Forms.Label();
			this.nudLength = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nudLength)).BeginInit();
			this.SuspendLayout();
			// 
			// lblLength
			// 
			this.lblLength.Location = new System.Drawing.Point(8, 12);
			this.lblLength.Name = "lblLength";
			this.lblLength.Size = new System.Drawing.Size(296, 16);
			this.lblLength.TabIndex = 0;
			this.lblLength.Text = "最多显示的字符数（0 表示全部显示）：";
			// 
			// nudLength
			// 
			this.nudLength.Location = new System.Drawing.Point(8, 32);
			this.nudLength.Maximum = new System.Decimal(100000);
			this.nudLength.Minimum = new System.Decimal(0);
			this.nudLength.Name = "nudLength";
			this.nudLength.Size = new System.Drawing.Size(296, 21);
			this.nudLength.TabIndex = 1;
			this.nudLength.Value = new System.Decimal(0);
			// 
			// btnAccept
			// 
			this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnAccept.Location = new System.Drawing.Point(72, 72);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.TabIndex = 2;
			this.btnAccept.Text = "确定";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(168, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "取消";
			// 
			// tleText
			// 
			this.AcceptButton = this.btnAccept;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(312, 105);
			this.Controls.Add(this.lblLength);
			this.Controls.Add(this.nudLength);
			this.Controls.Add(this.btnAccept);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "tleText";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "插入文本标签";
			((System.ComponentModel.ISupportInitialize)(this.nudLength)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
