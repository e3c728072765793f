using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// IP 地址模板标签选项：隐藏最后一段。
	/// </summary>
	class tleIP : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblOption;
		/// <summary>
		/// Left empty, the tag is inserted without options.
		/// </summary>
		private System.Windows.Forms.TextBox txtOption;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public tleIP()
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
		/// <returns>“{字段名}”或“{字段名:替换字符}”（如“{CreatorIP:*}”）。</returns>
		public string GetTemplateTag(string fieldName)
		{
			if(this.txtOption.Text.Length > 0)
			{
				return "{" + fieldName + ":" + this.txtOption.Text + "}";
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
			this.lblOption = new System.Windows.Forms.Label();
			this.txtOption = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblOption
			// 
			this.lblOption.Location = new System.Drawing.Point(8, 12);
			this.lblOption.Name = "lblOption";
			this.lblOption.Size = new System.Drawing.Size(296, 16);
			this.lblOption.TabIndex = 0;
			this.lblOption.Text = "用于替换最后一段的字符（留空则显示完整地址）：";
			// 
			// txtOption
			// 
			this.txtOption.Location = new System.Drawing.Point(8, 32);
			this.txtOption.Name = "txtOption";
			this.txtOption.Size = new System.Drawing.Size(296, 21);
			this.txtOption.TabIndex = 1;
			this.txtOption.Text = "*";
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
			// tleIP
			// 
			this.AcceptButton = this.btnAccept;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(312, 105);
			this.Controls.Add(this.lblOption);
			this.Controls.Add(this.txtOption);
			this.Controls.Add(this.btnAccept);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "tleIP";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "插入 IP 地址标签";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
