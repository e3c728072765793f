using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 排序编号模板标签选项：正序或倒序，以及数字格式。
	/// </summary>
	class tleOrderNumber : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Checked, the numbers count down from the number of records shown (the resolver's
		/// DescOrderNumber) to 1, as in the review list's "第{OrderNumber:Desc,00}楼".
		/// </summary>
		private System.Windows.Forms.CheckBox chkDesc;
		private System.Windows.Forms.Label lblFormat;
		private System.Windows.Forms.TextBox txtFormat;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public tleOrderNumber()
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
		/// <returns>“{字段名}”、“{字段名:Desc}”或“{字段名:Asc|Desc,数字格式}”（如“{OrderNumber:Desc,00}”）。</returns>
		public string GetTemplateTag(string fieldName)
		{
			// The direction always comes first once there is a format, so a format can never be
			// read as the direction.
			if(this.txtFormat.Text.Length > 0)
			{
				return "{" + fieldName + ":" + (this.chkDesc.Checked ? "Desc" : "Asc") + "," + this.txtFormat.Text + "}";
			}
			if(this.chkDesc.Checked)
			{
				return "{" + fieldName + ":Desc}";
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
			this.chkDesc = new System.Windows.Forms.CheckBox();
			this.lblFormat = new System.Windows.Forms.Label();
			this.txtFormat = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// chkDesc
			// 
			this.chkDesc.Location = new System.Drawing.Point(8, 8);
			this.chkDesc.Name = "chkDesc";
			this.chkDesc.Size = new System.Drawing.Size(296, 20);
			this.chkDesc.TabIndex = 0;
			this.chkDesc.Text = "倒序（从显示的记录数递减到 1）";
			// 
			// lblFormat
			// 
			this.lblFormat.Location = new System.Drawing.Point(8, 36);
			this.lblFormat.Name = "lblFormat";
			this.lblFormat.Size = new System.Drawing.Size(296, 16);
			this.lblFormat.TabIndex = 1;
			this.lblFormat.Text = "数字格式（如 00；留空则按原值显示）：";
			// 
			// txtFormat
			// 
			this.txtFormat.Location = new System.Drawing.Point(8, 56);
			this.txtFormat.Name = "txtFormat";
			this.txtFormat.Size = new System.Drawing.Size(296, 21);
			this.txtFormat.TabIndex = 2;
			this.txtFormat.Text = "";
			// 
			// btnAccept
			// 
			this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnAccept.Location = new System.Drawing.Point(72, 96);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.TabIndex = 3;
			this.btnAccept.Text = "确定";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(168, 96);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "取消";
			// 
			// tleOrderNumber
			// 
			this.AcceptButton = this.btnAccept;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(312, 129);
			this.Controls.Add(this.chkDesc);
			this.Controls.Add(this.lblFormat);
			this.Controls.Add(this.txtFormat);
			this.Controls.Add(this.btnAccept);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "tleOrderNumber";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "插入排序编号标签";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
