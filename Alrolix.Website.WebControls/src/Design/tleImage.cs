namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 图片模板标签选项：显示的宽度和高度。
	/// </summary>
	class tleImage : tleOption
	{
		/// <summary>
		/// The defaults 80 × 100 are the size the ShowNews control's SubjectImage type uses.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudWidth;
		private System.Windows.Forms.NumericUpDown nudHeight;

		public tleImage()
		{
			this.nudWidth = CreateNumericUpDown("nudWidth", 8, 144, 10000, 80);
			this.nudHeight = CreateNumericUpDown("nudHeight", 160, 144, 10000, 100);
			this.InitializeOption("插入图片标签", 105,
				CreateLabel("lblWidth", "宽度（0 表示不限定）：", 8, 12, 144), this.nudWidth,
				CreateLabel("lblHeight", "高度（0 表示不限定）：", 160, 12, 144), this.nudHeight);
		}

		/// <summary>
		/// 获得模板标签的选项。
		/// </summary>
		/// <returns>“宽度,高度”，使标签为“{字段名:宽度,高度}”（如“{SubjectImage:80,100}”，0 表示不限定该边）；宽高都为 0 时是空字符串，标签为“{字段名}”。</returns>
		protected override string GetOption()
		{
			int width = (int)this.nudWidth.Value;
			int height = (int)this.nudHeight.Value;
			if(width > 0 || height > 0)
			{
				return width + "," + height;
			}
			return "";
		}
	}
}
