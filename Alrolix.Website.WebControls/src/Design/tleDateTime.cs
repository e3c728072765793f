/*
 * Time-tag dialog whose single box starts with a year-to-second format; clearing the box inserts
 * the tag without a format.
 */
namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 时间模板标签选项：显示格式。
	/// 模板标签为“{字段名}”或“{字段名:格式}”（如“{CreateTime:yyyy年MM月dd日HH时mm分ss秒}”）。
	/// </summary>
	class tleDateTime : tleOption
	{
		public tleDateTime() : base("插入时间标签", "显示格式（留空则按默认格式显示）：", "yyyy年MM月dd日HH时mm分ss秒")
		{
		}
	}
}
