/*
 * When the page loads, it finds the news item named by the id request value, then its class and
 * class path for the page to render. Each failure is shown through MessageBox.Show, and the method
 * returns. An item in the root class gets an empty placeholder class instead of a class lookup. An
 * item with its own URL is redirected there before any browse is counted; otherwise a first view
 * that is not a postback adds one browse.
 */
using System;
using Alrolix.Website.News;

namespace Alrolix.Website.Pages
{
	/// <summary>
	/// Show 的摘要说明。
	/// </summary>
	public class Show : Page
	{
		/// <summary>
		/// 当前新闻。
		/// </summary>
		public NewsInfo NewsInfo = null;
		/// <summary>
		/// 当前新闻所属的分类。
		/// 如果新闻不属于任何分类，则为新闻分类系统的根类型。
		/// </summary>
		public NewsClassInfo NewsClassInfo = null;
		/// <summary>
		/// 当前分类路径。
		/// </summary>
		public NewsClassInfo[] NewsClassPath = null;
		/// <summary>
		/// 初始化 Show 类的新实例。
		/// </summary>
		public Show()
		{
			// Subscribing in the constructor makes OnPageLoad run on the Load event of every
			// request this page handles.
			this.Load += new EventHandler(this.OnPageLoad);
		}
		/// <summary>
		/// 页面加载时。
		/// </summary>
		/// <param name="sender">引用事件的对象。</param>
		/// <param name="e">包含了事件数据的 System.EventArgs</param>
		private void OnPageLoad(object sender, EventArgs e)
		{
			// 新闻ID。
			Guid newsID;
			string _uriParameter_NewsID = this.Request["id"];
			if(_uriParameter_NewsID == null || _uriParameter_NewsID == "")
			{
				MessageBox.Show("缺少参数“id”。","","",0,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			try
			{
				// The Guid constructor throws on malformed text, such as a truncated id, and the
				// catch below turns that into an error message.
				newsID = new Guid(_uriParameter_NewsID);
			}
			catch
			{
				MessageBox.Show("参数“id”格式错误。","","",0,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			// 检查指定ID的新闻及其分类是否存在。
			try
			{
				this.NewsInfo = this.GetNews(newsID);
				if(this.NewsInfo != null)
				{
					if(this.NewsInfo.NewsClassID != NewsClass.RootID)
					{
						this.NewsClassInfo = this.GetNewsClass(this.NewsInfo.NewsClassID);
						if(this.NewsClassInfo != null)
						{
							// If GetNewsClass returns null, the path stays null and the
							// NewsClassInfo check further down stops the page.
							this.NewsClassPath = this.NewsClassConnection.GetNewsClassPath(this.NewsClassInfo.ID);
						}
					}
					else
					{
						// The same root placeholder as the list page uses.
						this.NewsClassInfo = new NewsClassInfo(Guid.Empty,Guid.Empty,"",0,"",false,true,false,"",true,false,false,true,"");
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","",0,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			if(this.NewsInfo == null)
			{
				MessageBox.Show("指定的新闻已经不存在。","","",0,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			if(this.NewsClassInfo == null)
			{
				MessageBox.Show("新闻所属的分类已经不存在。","","",0,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			// 是否重新定向到新闻的外部连接。
			if(this.NewsInfo.URL != "")
			{
				string UriAddress_1 = base.ResolveUrl(this.NewsInfo.URL);
				// 当地址重复时，避免引发服务器内部错误。
				if(!((Web.ClearUriParameter(base.Request.Url.ToString()) == Web.ClearUriParameter(UriAddress_1) || Web.ClearUriParameter(base.Request.Url.PathAndQuery) == Web.ClearUriParameter(UriAddress_1)) && Web.GetUriParameter(UriAddress_1,"id") == _uriParameter_NewsID))
				{
					// The redirect is skipped only when the target, with its parameters cleared,
					// equals this request's full URL or path and also carries the same id. This
					// way a news URL that points back to its own show page does not keep
					// redirecting to itself.
					base.Response.Redirect(this.NewsInfo.URL);
					return;
				}
			}
			// 增加浏览次数。Postbacks and the proof code's image requests are not new views.
			if(!this.Page.IsPostBack && this.Page.Request["ProofCodeRefreshTime"] == null)
			{
				try
				{
					this.NewsConnection.AddBrowseCount(this.NewsInfo.ID);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",0,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
			}
		}
	}
}
