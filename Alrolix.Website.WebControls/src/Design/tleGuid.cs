namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 编号（Guid）模板标签选项：显示格式。
	/// </summary>
	class tleGuid : tleOption
	{
		/// <summary>
		/// Each item starts with the Guid.ToString format letter; the first (D) is the default and
		/// gives a tag without options.
		/// </summary>
		private System.Windows.Forms.ComboBox cboFormat;

		public tleGuid()
		{
			this.cboFormat = new System.Windows.Forms.ComboBox();
			this.cboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFormat.Items.AddRange(new object[] {
														   "D  xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx",
														   "N  xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx",
														   "B  {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}",
														   "P  (xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx)"});
			this.cboFormat.Location = new System.Drawing.Point(8, 32);
			this.cboFormat.Name = "cboFormat";
			this.cboFormat.Size = new System.Drawing.Size(296, 22);
			this.InitializeOption("插入编号标签", 105, CreateLabel("lblFormat", "显示格式：", 8, 12, 296), this.cboFormat);
			this.cboFormat.SelectedIndex = 0;
		}

		/// <summary>
		/// 获得模板标签的选项。
		/// </summary>
		/// <returns>格式字母 N、B 或 P，使标签为“{字段名:格式}”（如“{ID:N}”）；选 D 时是空字符串，标签为“{字段名}”。</returns>
		protected override string GetOption()
		{
			if(this.cboFormat.SelectedIndex > 0)
			{
				return this.cboFormat.Text.Substring(0,1);
			}
			return "";
		}
	}
}
