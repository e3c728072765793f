/*
 * Builds the design-time HTML for a ShowNews control. Initialize stores the control, and
 * GetDesignTimeHtml resolves its TemplateText against Designer.ResolverNewsInfo.newsInfoList,
 * wrapping the result in the control's begin and end tags inside an in-memory string.
 */
using System;
using System.Web.UI.Design;
using System.Web.UI;
using System.ComponentModel;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 搜索内容的 Designer 文件
	/// </summary>
	public class ShowNewsDesigner : ControlDesigner
	{
		ShowNews listFile = null;
		Alrolix.Website.WebControls.Designer.ResolverNewsInfo ResolverInfo = null;

		/// <summary>初始化设计器</summary>
		public override void Initialize(IComponent component)
		{
			listFile = (ShowNews) component;
			base.Initialize(component);
		}

		/// <summary>呈现 HTML 代码</summary>
		public override string GetDesignTimeHtml()
		{
			try
			{
				ResolverInfo = new Alrolix.Website.WebControls.Designer.ResolverNewsInfo();

				System.IO.StringWriter sw = new System.IO.StringWriter();
				HtmlTextWriter output = new HtmlTextWriter(sw);

				listFile.RenderBeginTag(output);
				output.Write(ResolverInfo.ResolveNewsInfo(Designer.ResolverNewsInfo.newsInfoList,listFile.TemplateText));
				listFile.RenderEndTag(output);

				return sw.ToString();
			}
			catch(System.Exception ex)
			{
				// Errors are shown as text on the design surface instead of being thrown.
				return ex.ToString();
			}
		}
	}
}
