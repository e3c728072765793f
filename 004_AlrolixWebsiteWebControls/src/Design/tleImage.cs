using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 图片模板标签选项：显示的宽度和高度。
	/// </summary>
	class tleImage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblWidth;
		private System.Windows.Forms.Label lblHeight;
		/// <summary>
		/// The defaults 80 × 100 are the size the ShowNews control's SubjectImage type uses.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudWidth;
		private System.Windows.Forms.NumericUpDown nudHeight;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public tleImage()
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
		/// <returns>“{字段名:宽度,高度}”（如“{SubjectImage:80,100}”，0 表示不限定该边）；宽高都为 0 时为“{字段名}”。</returns>
		public string GetTemplateTag(string fieldName)
		{
			int width = (int)this.nudWidth.Value;
			int height = (int)this.nudHeight.Value;
			if(width > 0 || height > 0)
			{
				return "{" + fieldName + ":" + width + "," + height + "}";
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
			this.lblWidth = new System.Windows.Forms.Label();
			this.lblHeight = new System.Windows.Forms.Label();
			this.nudWidth = new System.Windows.Forms.NumericUpDown();
			this.nudHeight = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// lblWidth
			// 
			this.lblWidth.Location = new System.Drawing.Point(8, 12);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(144, 16);
			this.lblWidth.TabIndex = 0;
			this.lblWidth.Text = "宽度（0 表示不限定）：";
			// 
			// nudWidth
			// 
			this.nudWidth.Location = new System.Drawing.Point(8, 32);
			this.nudWidth.Maximum = new System.Decimal(10000);
			this.nudWidth.Name = "nudWidth";
			this.nudWidth.Size = new System.Drawing.Size(144, 21);
			this.nudWidth.TabIndex = 1;
			this.nudWidth.Value = new System.Decimal(80);
			// 
			// lblHeight
			// 
			this.lblHeight.Location = new System.Drawing.Point(160, 12);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(144, 16);
			this.lblHeight.TabIndex = 2;
			this.lblHeight.Text = "高度（0 表示不限定）：";
			// 
			// nudHeight
			// 
			this.nudHeight.Location = new System.Drawing.Point(160, 32);
			this.nudHeight.Maximum = new System.Decimal(10000);
			this.nudHeight.Name = "nudHeight";
			this.nudHeight.Size = new System.Drawing.Size(144, 21);
			this.nudHeight.TabIndex = 3;
			this.nudHeight.Value = new System.Decimal(100);
			// 
			// btnAccept
			// 
			this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnAccept.Location = new System.Drawing.Point(72, 72);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.TabIndex = 4;
			this.btnAccept.Text = "确定";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(168, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "取消";
			// 
			// tleImage
			// 
			this.AcceptButton = this.btnAccept;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(312, 105);
			this.Controls.Add(this.lblWidth);
			this.Controls.Add(this.nudWidth);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.nudHeight);
			this.Controls.Add(this.btnAccept);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "tleImage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "插入图片标签";
			((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
