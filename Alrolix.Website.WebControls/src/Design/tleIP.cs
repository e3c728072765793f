namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// IP 地址模板标签选项：隐藏最后一段。
	/// 模板标签为“{字段名}”或“{字段名:替换字符}”（如“{CreatorIP:*}”）。
	/// </summary>
	class tleIP : tleOption
	{
		public tleIP() : base("插入 IP 地址标签", "用于替换最后一段的字符（留空则显示完整地址）：", "*")
		{
		}
	}
}
