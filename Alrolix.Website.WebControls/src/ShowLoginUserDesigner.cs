/*
 * Builds the design-time HTML for a ShowLoginUser control. Initialize stores the control, and
 * GetDesignTimeHtml depends on that stored control to wrap the resolved TemplateText in the
 * control's own begin and end tags, writing everything into an in-memory string.
 */
using System;
using System.Web.UI.Design;
using System.Web.UI;
using System.ComponentModel;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 显示用户的设计器代码
	/// </summary>
	public class ShowLoginUserDesigner : ControlDesigner
	{
		ShowLoginUser showLoginUser = null;
		Alrolix.Website.Pages.ResolverUserInfo ResolverInfo = null;

		/// <summary>初始化设计器</summary>
		public override void Initialize(IComponent component)
		{
			showLoginUser = (ShowLoginUser) component;
			base.Initialize(component);
		}

		/// <summary>呈现 HTML 代码</summary>
		public override string GetDesignTimeHtml()
		{
			try
			{
				ResolverInfo = new Alrolix.Website.Pages.ResolverUserInfo();

				System.IO.StringWriter sw = new System.IO.StringWriter();
				HtmlTextWriter output = new HtmlTextWriter(sw);

				showLoginUser.RenderBeginTag(output);
				output.Write(ResolverInfo.ResolveUserInfo(Designer.ResolverUserInfo.userInfoList,showLoginUser.TemplateText));
				showLoginUser.RenderEndTag(output);

				return sw.ToString();
			}
			catch(System.Exception ex)
			{
				// Any exception is returned as the HTML, so the design surface shows the error
				// text instead of failing.
				return ex.ToString();
			}
		}
	}
}
