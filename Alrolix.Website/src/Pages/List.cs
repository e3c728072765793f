/*
 * Works out which news class to show from the "classid" request value, falling back to the root
 * class, and loads that class's path of ancestor classes. A class with its own URL redirects there
 * unless that target is this same page with the same ClassID. Any error shows a message box and
 * ends loading early. AddNews then files news under the class that loading resolved.
 */
using System;
using System.Drawing;
using Alrolix.Website.News;

namespace Alrolix.Website.Pages
{
	/// <summary>
	/// List 的摘要说明。
	/// </summary>
	public class List : Page
	{
        /// <summary>
        /// 当前分类。
        /// 如果没有指定分类，则为新闻分类系统的根类型。
        /// </summary>
        public NewsClassInfo NewsClassInfo = null;
        /// <summary>
        /// 当前分类路径。
        /// </summary>
        public NewsClassInfo[] NewsClassPath = null;
		/// <summary>
		/// 初始化 List 类的新实例。
		/// </summary>
		public List()
		{
			// The base Page constructor subscribes its own handler first, so base loading creates
			// NewsClassConnection before this handler runs.
			this.Load += new EventHandler(this.OnPageLoad);
		}
		/// <summary>
		/// 页面加载时。
		/// </summary>
		/// <param name="sender">引用事件的对象。</param>
		/// <param name="e">包含了事件数据的 System.EventArgs</param>
		private void OnPageLoad(object sender, EventArgs e)
		{
			// 信息分类。
			Guid newsClassID = NewsClass.RootID;
			string _uriParameter_NewsClassID = this.Request["classid"];
			if(_uriParameter_NewsClassID != null && _uriParameter_NewsClassID != "")
			{
				try
				{
					// A value that is not in Guid format throws here and is reported by the catch
					// below.
					newsClassID = new Guid(_uriParameter_NewsClassID);
				}
				catch
				{
					MessageBox.Show("参数“classid”格式错误。","","",0,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
			}
			// 检查指定ID的新闻分类是否存在。
			if(newsClassID != NewsClass.RootID)
			{
				try
				{
					this.NewsClassInfo = this.GetNewsClass(newsClassID);
					if(this.NewsClassInfo != null)
					{
						this.NewsClassPath = this.NewsClassConnection.GetNewsClassPath(this.NewsClassInfo.ID);
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",0,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				// GetNewsClass gives null for a class that does not exist, which ends up here.
				if(this.NewsClassInfo == null)
				{
					MessageBox.Show("指定的新闻分类已经不存在。","","",0,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				// 是否重新定向到指定的网页。
				if(this.NewsClassInfo.URL != "")
				{
					string UriAddress_1 = base.ResolveUrl(this.NewsClassInfo.URL);
					string ClearUriAddress_1 = Web.ClearUriParameter(UriAddress_1);
					string _uriParameter_NewsClassID_1 = Web.GetUriParameter(UriAddress_1,"ClassID");
					// Both the absolute URL and the path-and-query form are compared, so either
					// style of stored URL can match this page.
					string ClearUriAddress_2 = Web.ClearUriParameter(base.Request.Url.ToString());
					string _uriParameter_NewsClassID_2 = Web.GetUriParameter(base.Request.Url.ToString(),"ClassID");
					string ClearUriAddress_3 = Web.ClearUriParameter(base.Request.Url.PathAndQuery);
					// 当地址重复时，避免引发服务器内部错误。
					if( (ClearUriAddress_2 == ClearUriAddress_1 || ClearUriAddress_3 == ClearUriAddress_1) && _uriParameter_NewsClassID_1 == _uriParameter_NewsClassID_2)
					{
						//什么也不做。
					}
					else
					{
						base.Response.Redirect(this.NewsClassInfo.URL);
						return;
					}
				}
			}
			else
			{
				// The root placeholder uses Guid.Empty for its ID, and AddNews then passes that
				// empty ID.
				this.NewsClassInfo = new NewsClassInfo(Guid.Empty,Guid.Empty,"",0,"",false,true,false,"",true,false,false,true,"");
			}
		}
		#region 添加新闻
		/// <summary>
		/// 添加新闻。
		/// </summary>
		/// <param name="Subject">标题。</param>
		/// <param name="Author">作者。</param>
		/// <param name="Body">正文。</param>
		public void AddNews(string Subject,string Author,string Body)
		{
			// Always uses black, the current time, and an empty DependentNewsAssembly.
			this.NewsConnection.AddNews(this.NewsClassInfo.ID,Subject,Color.Black,"","","","",Body,DateTime.Now,"",Author,"",new DependentNewsAssembly(),false);
		}
		#endregion
	}
}
