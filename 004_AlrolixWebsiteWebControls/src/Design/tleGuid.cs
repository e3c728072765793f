using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 编号（Guid）模板标签选项：显示格式。
	/// </summary>
	class tleGuid : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblFormat;
		/// <summary>
		/// Each item starts with the Guid.ToString format letter; the first (D) is the default and
		/// gives a tag without options.
		/// </summary>
		private System.Windows.Forms.ComboBox cboFormat;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public tleGuid()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			this.cboFormat.SelectedIndex = 0;
		}

		/// <summary>
		/// 获得要插入的模板标签。
		/// </summary>
		/// <param name="fieldName">字段名。</param>
		/// <returns>“{字段名}”或“{字段名:格式}”（格式为 N、B 或 P，如“{ID:N}”）。</returns>
		public string GetTemplateTag(string fieldName)
		{
			if(this.cboFormat.SelectedIndex > 0)
			{
				return "{" + fieldName + ":" + this.cboFormat.Text.Substring(0,1) + "}";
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
			this.lblFormat = new System.Windows.Forms.Label();
			this.cboFormat = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// lblFormat
			// 
			this.lblFormat.Location = new System.Drawing.Point(8, 12);
			this.lblFormat.Name = "lblFormat";
			this.lblFormat.Size = new System.Drawing.Size(296, 16);
			this.lblFormat.TabIndex = 0;
			this.lblFormat.Text = "显示格式：";
			// 
			// cboFormat
			// 
			this.cboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFormat.Items.AddRange(new object[] {
														   "D  xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx",
														   "N  xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx",
														   "B  {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}",
														   "P  (xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx)"});
			this.cboFormat.Location = new System.Drawing.Point(8, 32);
			this.cboFormat.Name = "cboFormat";
			this.cboFormat.Size = new System.Drawing.Size(296, 22);
			this.cboFormat.TabIndex = 1;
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
			// tleGuid
			// 
			this.AcceptButton = this.btnAccept;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(312, 105);
			this.Controls.Add(this.lblFormat);
			this.Controls.Add(this.cboFormat);
			this.Controls.Add(this.btnAccept);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "tleGuid";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "插入编号标签";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
