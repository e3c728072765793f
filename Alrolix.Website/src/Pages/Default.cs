using System;
using Alrolix.Website.News;

namespace Alrolix.Website.Pages
{
	/// <summary>
	/// Default 的摘要说明。
	/// </summary>
	public class Default : Page
	{
		/// <summary>
		/// 初始化 Default 类的新实例。
		/// </summary>
		public Default()
		{
			this.Load += new EventHandler(this.OnPageLoad);
		}
		/// <summary>
		/// 页面加载时。
		/// </summary>
		/// <param name="sender">引用事件的对象。</param>
		/// <param name="e">包含了事件数据的 System.EventArgs</param>
		private void OnPageLoad(object sender, EventArgs e)
		{
			// This skips postbacks and requests that only refresh the proof code, so the hidden
			// frame loads once per fresh visit to the home page.
			if(!this.Page.IsPostBack && this.Page.Request["ProofCodeRefreshTime"] == null)
			{
				// The zero-size iframe requests pick.aspx in the background. The page's own
				// rendering never waits on that work.
				this.RegisterStartupScript("PickNewsNoiseless","\r\n<script language=\"javascript\" type=\"text/javascript\">\r\n// <!--\r\ndocument.write(\"<iframe src='"+Define.WebStationInstallURL+"pick.aspx' width='0' height='0' frameborder='0'></iframe>\");\r\n// -->\r\n</script>\r\n");
			}
		}
	}
}
