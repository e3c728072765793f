/*
 * Number-tag dialog whose format box starts empty, so by default the tag has no option.
 */
namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 数字模板标签选项：显示格式。
	/// 模板标签为“{字段名}”或“{字段名:格式}”（如“{BrowseCount:0000}”）。
	/// </summary>
	class tleNumber : tleOption
	{
		public tleNumber() : base("插入数字标签", "显示格式（如 0000；留空则按原值显示）：", "")
		{
		}
	}
}
