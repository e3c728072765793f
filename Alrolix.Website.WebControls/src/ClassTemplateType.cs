using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using Alrolix.Website.Pages;

namespace Alrolix.Website.WebControls
{
	#region 模板内容类型（标记）枚举。
	/// <summary>模板内容类型（标记）枚举。</summary>
	public enum ClassTemplateType
	{
		/// <summary>内容类别ID</summary>
		ID,
		/// <summary>当前内容类别的上级内容类别的ID码</summary>
		ParentNewsClassID,
		/// <summary>URL</summary>
		URL,
		/// <summary>名字</summary>
		Name,
		/// <summary>指向浏览器窗口</summary>
		Target,
		/// <summary>内容类别简要说明</summary>
		Declaration,
		/// <summary>排序顺序号</summary>
		SortIndex,
		/// <summary>图标地址</summary>
		Image,
		/// <summary>自定义输出</summary>
		Custom
	}
	#endregion
}
