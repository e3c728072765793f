/*
 * Lets the designer pick a maximum character count for a text template tag, and GetOption turns
 * that count into the tag's option.
 */
namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 文本模板标签选项：最多显示的字符数。
	/// </summary>
	class tleText : tleOption
	{
		/// <summary>
		/// 0 shows the whole text.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudLength;

		public tleText()
		{
			this.nudLength = CreateNumericUpDown("nudLength", 8, 296, 100000, 0);
			this.InitializeOption("插入文本标签", 105,
				CreateLabel("lblLength", "最多显示的字符数（0 表示全部显示）：", 8, 12, 296), this.nudLength);
		}

		/// <summary>
		/// 获得模板标签的选项。
		/// </summary>
		/// <returns>最多字符数，使标签为“{字段名:最多字符数}”（如“{Subject:20}”）；为 0 时是空字符串，标签为“{字段名}”。</returns>
		protected override string GetOption()
		{
			// NumericUpDown.Value is a decimal, so this cast drops any fractional part before the
			// comparison.
			int length = (int)this.nudLength.Value;
			if(length > 0)
			{
				return length.ToString();
			}
			return "";
		}
	}
}
