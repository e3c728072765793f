namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 排序编号模板标签选项：正序或倒序，以及数字格式。
	/// </summary>
	class tleOrderNumber : tleOption
	{
		/// <summary>
		/// Checked, the numbers count down from the number of records shown (the resolver's
		/// DescOrderNumber) to 1, as in the review list's "第{OrderNumber:Desc,00}楼".
		/// </summary>
		private System.Windows.Forms.CheckBox chkDesc;
		private System.Windows.Forms.TextBox txtFormat;

		public tleOrderNumber()
		{
			this.chkDesc = new System.Windows.Forms.CheckBox();
			this.chkDesc.Location = new System.Drawing.Point(8, 8);
			this.chkDesc.Name = "chkDesc";
			this.chkDesc.Size = new System.Drawing.Size(296, 20);
			this.chkDesc.Text = "倒序（从显示的记录数递减到 1）";
			this.txtFormat = new System.Windows.Forms.TextBox();
			this.txtFormat.Location = new System.Drawing.Point(8, 56);
			this.txtFormat.Name = "txtFormat";
			this.txtFormat.Size = new System.Drawing.Size(296, 21);
			this.txtFormat.Text = "";
			this.InitializeOption("插入排序编号标签", 129, this.chkDesc,
				CreateLabel("lblFormat", "数字格式（如 00；留空则按原值显示）：", 8, 36, 296), this.txtFormat);
		}

		/// <summary>
		/// 获得模板标签的选项。
		/// </summary>
		/// <returns>“Desc”或“Asc|Desc,数字格式”，使标签为“{字段名:Desc}”或“{字段名:Desc,00}”这样；正序且没有格式时是空字符串，标签为“{字段名}”。</returns>
		protected override string GetOption()
		{
			// The direction always comes first once there is a format, so a format can never be
			// read as the direction.
			if(this.txtFormat.Text.Length > 0)
			{
				return (this.chkDesc.Checked ? "Desc" : "Asc") + "," + this.txtFormat.Text;
			}
			if(this.chkDesc.Checked)
			{
				return "Desc";
			}
			return "";
		}
	}
}
