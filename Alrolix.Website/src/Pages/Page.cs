using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Net;

namespace Alrolix.Website.Pages
{
	/// <summary>
	/// 页面。
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		/// <summary>
		/// 数据库连接。
		/// </summary>
		public System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
		/// <summary>
		/// 系统配置连接。
		/// </summary>
		public SystemConfig.SystemConfig SystemConfigConnection = null;
		/// <summary>
		/// 新闻连接。
		/// </summary>
		public News.News NewsConnection = null;
		/// <summary>
		/// 新闻分类连接。
		/// </summary>
		public News.NewsClass NewsClassConnection = null;
		/// <summary>
		/// 新闻评论连接。
		/// </summary>
		public News.NewsReview NewsReviewConnection = null;
		/// <summary>
		/// 新闻关键词连接。
		/// </summary>
		public News.NewsKey NewsKeyConnection = null;
		/// <summary>
		/// 用户连接。
		/// </summary>
		public User.User UserConnection = null;
		/// <summary>
		/// 登录用户信息。
		/// </summary>
		public User.UserInfo LoginUserInfo = null;
		/// <summary>
		/// 系统配置信息。
		/// </summary>
		public SystemConfig.SystemConfigInfoCollections SystemConfigInfo;
		/// <summary>
		/// 日志连接。
		/// </summary>
		public Log.Log LogConnection = null;
		/// <summary>
		/// 计数器连接。
		/// </summary>
		public Counter.Counter CounterConnection = null;
		/// <summary>
		/// 文件连接。
		/// </summary>
		public Files.File FileConnection = null;
		/// <summary>
		/// 文件分类连接。
		/// </summary>
		public Files.FileClass FileClassConnection = null;
		/// <summary>
		/// 是否已经登录，是则返回true，否则返回false。
		/// </summary>
		public bool IsAuthenticated
		{
			// Signed in alone is not enough: the visitor must also have passed CheckLogin in
			// OnPageLoad and must not be the guest account. Until OnPageLoad has run,
			// LoginUserInfo is null and this stays false.
			get
			{
				if (this.User.Identity.IsAuthenticated 
					&& this.LoginUserInfo != null 
					&& this.LoginUserInfo.ID != Alrolix.Website.User.User.Guest)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		/// <summary>
		/// 初始化 Page 类的新实例。
		/// </summary>
		public Page()
		{
			// The base handler is wired here in the constructor, so it runs before the Load
			// handlers that Default and List attach in their own constructors. Those handlers can
			// therefore rely on the connections and LoginUserInfo being ready.
			this.Load += new EventHandler(this.OnPageLoad);
		}
		/// <summary>
		/// 析构器。
		/// </summary>
		~Page()
		{
			// The finalizer runs on the GC thread with no ordering guarantee, so any exception
			// from Close is swallowed here rather than allowed to escape.
			try
			{
				if(this.Connection != null)
				{
					this.Connection.Close();
					this.Connection = null;
				}
			}
			catch{}
		}
		/// <summary>
		/// 页面加载时。
		/// </summary>
		/// <param name="sender">引发事件的对象。</param>
		/// <param name="e">包含事件数据的 System.EventArgs。</param>
		private void OnPageLoad(object sender, EventArgs e)
		{
			// 实例化新闻类型。
			this.NewsConnection = new News.News(this.Connection);
			// Every data object is built on the same SqlConnection. Closing or replacing
			// Connection affects all of them at once.
			this.NewsClassConnection = new News.NewsClass(this.Connection);
			this.NewsReviewConnection = new News.NewsReview(this.Connection);
			this.SystemConfigConnection = new SystemConfig.SystemConfig(this.Connection);
			this.UserConnection = new User.User(this.Connection);
			this.NewsKeyConnection = new News.NewsKey(this.Connection);
			this.LogConnection = new Log.Log(this.Connection);
			this.CounterConnection = new Counter.Counter(this.Connection);
			// File and FileClass never get a UserID assigned below, unlike the other connection
			// objects.
			this.FileConnection = new Files.File(this.Connection,Define.UserUploadFilesRootPath);
			this.FileClassConnection = new Files.FileClass(this.Connection,Define.UserUploadFilesRootPath);
			// Open the connection.
			try
			{
				// Open throws InvalidOperationException when the connection is already open, so
				// that case is ignored. Any other failure, such as a bad connection string, still
				// propagates out of Load.
				this.Connection.Open();
			}
			catch(InvalidOperationException){}				

			// 获得用户身份。
			System.Guid loginedUserId = Alrolix.Website.User.User.Guest;
			// Forms authentication stores the user's Guid as the identity name; see SetAuthCookie
			// in LoginSystem. A name that is not a Guid leaves the id as Guest instead of failing
			// the page.
			if(this.User.Identity.IsAuthenticated)
			{
				try{loginedUserId = new Guid(this.User.Identity.Name);}
				catch{}
			}
			// 校验身份。
			try
			{
				// CheckLogin also runs for Guest. On failure, the message box points the visitor
				// at login.aspx and the rest of the setup is skipped. That leaves SystemConfigInfo
				// null and the UserIDs unset.
				this.LoginUserInfo = UserConnection.CheckLogin(loginedUserId);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",0,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			// 获得系统配置信息。
			try
			{
				// When this fails, the method returns before any UserID is assigned, so the data
				// objects keep their default user.
				this.SystemConfigInfo = this.SystemConfigConnection.GetSystemConfig();
			}
			catch
			{
				MessageBox.Show("无法加载系统配置信息。","","",0,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			//根据当前登录用户的状态处理。
			NewsConnection.UserID = this.LoginUserInfo.ID;
			// This runs only after both checks above have succeeded, so LoginUserInfo is not null
			// here. Each connection object then acts as the visitor, or as Guest.
			NewsClassConnection.UserID = this.LoginUserInfo.ID;
			NewsReviewConnection.UserID = this.LoginUserInfo.ID;
			SystemConfigConnection.UserID = this.LoginUserInfo.ID;
			UserConnection.UserID = this.LoginUserInfo.ID;
			NewsKeyConnection.UserID = this.LoginUserInfo.ID;
			LogConnection.UserID = this.LoginUserInfo.ID;
			CounterConnection.UserID = this.LoginUserInfo.ID;
			// 当前网站是否是授权的网站。
			if(!SerialNumber.GetLicence(HttpContext.Current.Request.Url.Host).IsValid)
			{
				// This runs on every request from a host whose licence check fails. The script
				// writes the notice into the page at the point where the block is emitted.
				this.RegisterClientScriptBlock("","<script language=\"javascript\">\r\ndocument.write(\"此站点应用了 Alrolix 网站管理平台，查看 <a href=\\\"http://www.vendor.example\\\" target=\\\"_blank\\\" style=\\\"color:blue;\\\">http://www.vendor.example</a> 获取详细信息。\");\r\n</script>");
			}
		}
		/// <summary>
		/// 执行与释放或重置非托管资源相关的应用程序定义的任务。
		/// </summary>
		public override void Dispose()
		{
			// Both Dispose and the finalizer close the connection. Setting the field to null makes
			// whichever runs second do nothing.
			try
			{
				if(this.Connection != null)
				{
					this.Connection.Close();
					this.Connection = null;
				}
			}
			catch{}
			base.Dispose ();
		}
		/// <summary>
		/// 重写VerifyRenderingInServerForm方法。避免“RegisterForEventValidation”方法的周期不正确。
		/// </summary>
		/// <remarks><example>
		/// <code>
		/// //---------------------错误代码-----------------------
		/// protected override void Render(HtmlTextWriter writer)
		/// {
		///		Pager.RenderControl(writer);      
		///	}
		/// //---------------------------------------------------
		/// </code>
		/// 上面的示例，在这样的代码下会产生“ 方法使用不正确！”无法解决这个问题。
		/// 覆盖以下的方法就可以了。
		/// </example></remarks>
		/// <param name="control">控件。</param>
		public override void VerifyRenderingInServerForm(Control control)
		{ 
		}
		#region 静态/实例方法
		/// <summary>
		/// 隐藏最后一个IP段的方法。
		/// </summary>
		/// <param name="IP">IP地址。</param>
		/// <param name="ReplaceString">用于替换隐藏的字符。</param>
		/// <returns>隐藏后的字符。</returns>
		public static string HideIP(System.Net.IPAddress IP,string ReplaceString)
		{
			string _newIP = IP.ToString();

			int _position;
			if((_position = _newIP.LastIndexOfAny(new char[]{'.',':'}))!= -1)
			{
				_newIP = _newIP.Substring(0,_position + 1) + ReplaceString;
			}
			return _newIP;
		}
		#endregion
		#region 获得/添加/修改/删除 新闻分类/分类路径 方法
		/// <summary>
		/// 获得一个新闻分类对象。
		/// </summary>
		/// <remarks>当指定的新闻分类不存在时，返回null。</remarks>
		/// <param name="newsClassID">新闻分类ID。</param>
		/// <returns>新闻分类对象。</returns>
		public News.NewsClassInfo GetNewsClass(Guid newsClassID)
		{
			return this.NewsClassConnection.GetNewsClass(newsClassID);
		}
		/// <summary>
		/// 获得子新闻分类集。
		/// </summary>
		/// <param name="parentNewsClassID">父新闻分类ID。当为Guid.Empty时获得根目录下的所有分类。</param>
		/// <returns>新闻分类集。</returns>
		public News.NewsClassInfo[] GetSubNewsClass(Guid parentNewsClassID)
		{
			// The fourth flag is fixed at No, while every other flag accepts either value.
			// Starting at 0 with a count of int.MaxValue returns every child with no paging.
			return this.NewsClassConnection.GetSubNewsClass(parentNewsClassID,TrinomialType.YesOrNo,TrinomialType.YesOrNo,TrinomialType.YesOrNo,TrinomialType.No,TrinomialType.YesOrNo,TrinomialType.YesOrNo,TrinomialType.YesOrNo,TrinomialType.YesOrNo,0,int.MaxValue);
		}
		/// <summary>
		/// 获得新闻分类的分类路径。
		/// </summary>
		/// <remarks>当指定的新闻分类不存在时，返回null。</remarks>
		/// <param name="newsClassID">新闻分类ID。</param>
		/// <returns>分类路径。</returns>
		public News.NewsClassInfo[] GetNewsClassPath(Guid newsClassID)
		{
			return this.NewsClassConnection.GetNewsClassPath(newsClassID);
		}
		#endregion
		#region 获得/增加/修改/添加/删除/审核/退回 新闻 方法
		/// <summary>
		/// 获得一个信息。
		/// </summary>
		/// <remarks>当指定的新闻不存在或已被隐藏时，返回null。</remarks>
		/// <param name="NewsID">信息ID。</param>
		/// <returns>信息的信息。</returns>
		public News.NewsInfo GetNews(Guid NewsID)
		{
			// A deleted item is treated the same as a missing one, and both return null.
			News.NewsInfo _newsInfo = this.NewsConnection.GetNews(NewsID);
			if(_newsInfo != null)
			{
				if(_newsInfo.IsDeleted)
				{
					return null;
				}
				// Templates need a non-empty image caption, so the subject is used in its place.
				// This writes to the object that GetNews returned, not to a copy made here.
				if(_newsInfo.SubjectImageInstruction == "")
				{
					_newsInfo.SubjectImageInstruction = _newsInfo.Subject;
				}
			}
			return _newsInfo;
		}
		/// <summary>
		/// 添加
		/// </summary>
		/// <param name="NewsID">信息ID。</param>
		/// <param name="N">要添加的分数。</param>
		public void AddNewsScore(Guid NewsID,int N)
		{
			this.NewsConnection.AddScore(NewsID,N);
		}
		/// <summary>
		/// 搜索新闻。
		/// </summary>
		/// <param name="NewsClassID">新闻分类ID。</param>
		/// <param name="SearchKeyword">搜索关键字。 (搜索字段：主题、作者、关键字、摘要、正文。)</param>
		/// <param name="BeginCreateTime">开始Web显示时间。</param>
		/// <param name="EndCreateTime">结束Web显示时间。</param>
		/// <param name="BeginEventTime">开始事件时间。</param>
		/// <param name="EndEventTime">结束事件时间。</param>
		/// <param name="IsTopNews">可空是否置顶信息。</param>
		/// <param name="IsSubjectImage">可空是否主题图片。</param>
		/// <param name="MinBrowseCount">最小浏览次数。</param>
		/// <param name="MaxBrowseCount">最大浏览次数。</param>
		/// <param name="MinScore">最小点击率。</param>
		/// <param name="MaxScore">最大点击率。</param>
		/// <param name="StartRecord">指定返回的第一条记录的索引。(由0开始)</param>
		/// <param name="Count">如果遍历完整个数据库后，返回的总记录数小于Count，则返回实际的记录数。</param>
		/// <param name="OrderField">排序方式。</param>
		/// <param name="Order">true 升序，false 降序。</param>
		/// <returns>新闻分类的集合。</returns>
		public News.NewsInfo[] SearchNews(Guid NewsClassID,string SearchKeyword,DateTime BeginCreateTime,DateTime EndCreateTime,DateTime BeginEventTime,DateTime EndEventTime,TrinomialType IsTopNews,TrinomialType IsSubjectImage,int MinBrowseCount,int MaxBrowseCount,int MinScore,int MaxScore,int StartRecord,int Count,News.NewsSortFieldType OrderField,bool Order)
		{
			// The public search fixes two filters, Yes and No, that the caller cannot override,
			// along with the trailing true flag.
			News.NewsInfo[] _newsInfo = this.NewsConnection.SearchNews(NewsClassID,SearchKeyword,BeginCreateTime,EndCreateTime,BeginEventTime,EndEventTime,TrinomialType.Yes,TrinomialType.No,IsTopNews,IsSubjectImage,MinBrowseCount,MaxBrowseCount,MinScore,MaxScore,StartRecord,Count,true,OrderField,Order);
			//补全主题图片说明。
			foreach(News.NewsInfo i in _newsInfo)
			{
				// This has the same caption fallback as GetNews, applied to every result.
				if(i.SubjectImageInstruction == "")
				{
					i.SubjectImageInstruction = i.Subject;
				}
			}
			return _newsInfo;
		}
		/// <summary>
		/// 搜索热点信息。
		/// </summary>
		/// <param name="NewsClassID">信息分类ID。</param>
		/// <param name="SearchKeyword">搜索关键字。 (搜索字段：主题。)</param>
		/// <param name="Days">最近几天的信息。</param>
		/// <param name="BeginEventTime">开始事件时间。</param>
		/// <param name="EndEventTime">结束事件时间。</param>
		/// <param name="IsTopNews">可空是否置顶信息。</param>
		/// <param name="IsSubjectImage">可空是否主题图片。</param>
		/// <param name="MinBrowseCount">最小浏览次数。</param>
		/// <param name="MaxBrowseCount">最大浏览次数。</param>
		/// <param name="MinScore">最小点击率。</param>
		/// <param name="MaxScore">最大点击率。</param>
		/// <param name="StartRecord">指定返回的第一条记录的索引。(由0开始)</param>
		/// <param name="Count">如果遍历完整个数据库后，返回的总记录数小于Count，则返回实际的记录数。</param>
		/// <returns>信息分类的集合。</returns>
		public News.NewsInfo[] SearchHotNews(Guid NewsClassID,string SearchKeyword,int Days,DateTime BeginEventTime,DateTime EndEventTime,TrinomialType IsTopNews,TrinomialType IsSubjectImage,int MinBrowseCount,int MaxBrowseCount,int MinScore,int MaxScore,int StartRecord,int Count)
		{
			DateTime endCreateTime = DateTime.Now;
			// Days counts whole days back from now. The guard stops the subtraction from going
			// below DateTime.MinValue. For example, with Days = 7 at noon on the 10th, the range
			// starts at noon on the 3rd. A negative Days gives a begin time later than the end
			// time.
			TimeSpan _days = new TimeSpan(Days,0,0,0);
			DateTime beginCreateTime = ((endCreateTime) < DateTime.MinValue + _days) ? DateTime.MinValue : endCreateTime - _days ;
			// SearchKeyword is passed through to the search. Results are
			// sorted by browse count, highest first.
			return this.SearchNews(NewsClassID,SearchKeyword,beginCreateTime,endCreateTime,BeginEventTime,EndEventTime,IsTopNews,IsSubjectImage,MinBrowseCount,MaxBrowseCount,MinScore,MaxScore,StartRecord,Count,Alrolix.Website.News.NewsSortFieldType.BrowseCount,false);
		}
		/// <summary>
		/// 搜索新闻分页。
		/// </summary>
		/// <param name="NewsClassID">新闻分类ID。</param>
		/// <param name="SearchKeyword">搜索关键字。 (搜索字段：主题、作者、关键字、摘要、正文。)</param>
		/// <param name="BeginCreateTime">开始Web显示时间。</param>
		/// <param name="EndCreateTime">结束Web显示时间。</param>
		/// <param name="BeginEventTime">开始事件时间。</param>
		/// <param name="EndEventTime">结束事件时间。</param>
		/// <param name="IsTopNews">可空是否置顶信息。</param>
		/// <param name="IsSubjectImage">可空是否主题图片。</param>
		/// <param name="MinBrowseCount">最小浏览次数。</param>
		/// <param name="MaxBrowseCount">最大浏览次数。</param>
		/// <param name="MinScore">最小点击率。</param>
		/// <param name="MaxScore">最大点击率。</param>
		/// <param name="PageIndex">当前的页面序号(由0开始)。</param>
		/// <param name="PageSize">页大小(由0开始)。</param>
		/// <param name="OrderField">排序方式。</param>
		/// <param name="Order">true 升序，false 降序。</param>
		/// <param name="RecordsCount">记录总数。</param>
		/// <param name="PageCount">页面总数。</param>
		/// <returns>新闻对象集合。</returns>
		public News.NewsInfo[] SearchNewsPage(Guid NewsClassID,string SearchKeyword,DateTime BeginCreateTime,DateTime EndCreateTime,DateTime BeginEventTime,DateTime EndEventTime,TrinomialType IsTopNews,TrinomialType IsSubjectImage,int MinBrowseCount,int MaxBrowseCount,int MinScore,int MaxScore,int PageIndex,int PageSize,News.NewsSortFieldType OrderField,bool Order,out int RecordsCount,out int PageCount)
		{
			// This has the same fixed filters as SearchNews. The paged version fills RecordsCount
			// and PageCount before the caption fallback below runs.
			News.NewsInfo[] _newsInfo = this.NewsConnection.SearchNewsPage(NewsClassID,SearchKeyword,BeginCreateTime,EndCreateTime,BeginEventTime,EndEventTime,TrinomialType.Yes,TrinomialType.No,IsTopNews,IsSubjectImage,MinBrowseCount,MaxBrowseCount,MinScore,MaxScore,PageIndex,PageSize,true,OrderField,Order,out RecordsCount,out PageCount);
			//补全主题图片说明。
			foreach(News.NewsInfo i in _newsInfo)
			{
				if(i.SubjectImageInstruction == "")
				{
					i.SubjectImageInstruction = i.Subject;
				}
			}
			return _newsInfo;
		}
		/// <summary>
		/// 搜索热点信息分页。
		/// </summary>
		/// <param name="NewsClassID">信息分类ID。</param>
		/// <param name="SearchKeyword">搜索关键字。 (搜索字段：主题。)</param>
		/// <param name="Days">最近几天的信息。</param>
		/// <param name="BeginEventTime">开始事件时间。</param>
		/// <param name="EndEventTime">结束事件时间。</param>
		/// <param name="IsTopNews">可空是否置顶信息。</param>
		/// <param name="IsSubjectImage">可空是否主题图片。</param>
		/// <param name="MinBrowseCount">最新浏览次数。</param>
		/// <param name="MaxBrowseCount">最大浏览次数。</param>
		/// <param name="MinScore">最小点击率。</param>
		/// <param name="MaxScore">最大点击率。</param>
		/// <param name="PageIndex">当前的页面序号(由0开始)。</param>
		/// <param name="PageSize">页大小(由0开始)。</param>
		/// <param name="RecordsCount">记录总数。</param>
		/// <param name="PageCount">页面总数。</param>
		/// <returns>信息对象集合。</returns>
		public News.NewsInfo[] SearchHotNewsPage(Guid NewsClassID,string SearchKeyword,int Days,DateTime BeginEventTime,DateTime EndEventTime,TrinomialType IsTopNews,TrinomialType IsSubjectImage,int MinBrowseCount,int MaxBrowseCount,int MinScore,int MaxScore,int PageIndex,int PageSize,out int RecordsCount,out int PageCount)
		{
			DateTime endCreateTime = DateTime.Now;
			TimeSpan _days = new TimeSpan(Days,0,0,0);
			// The date window is the same as in SearchHotNews. Only the paging differs.
			DateTime beginCreateTime = ((endCreateTime) < DateTime.MinValue + _days) ? DateTime.MinValue : endCreateTime - _days ;
			// SearchKeyword is passed through here as well.
			return this.SearchNewsPage(NewsClassID,SearchKeyword,beginCreateTime,endCreateTime,BeginEventTime,EndEventTime,IsTopNews,IsSubjectImage,MinBrowseCount,MaxBrowseCount,MinScore,MaxScore,PageIndex,PageSize,Alrolix.Website.News.NewsSortFieldType.BrowseCount,false,out RecordsCount,out PageCount);
		}
		#endregion
		#region 获得/修改/添加/退回/发送E-mail/获得回复总数 新闻评论
		/// <summary>
		/// 搜索新闻评论。
		/// </summary>
		/// <param name="NewsID">新闻ID。</param>
		/// <param name="SearchKeyword">搜索关键字。 (搜索字段：标题、用户名、IP地址、正文。)</param>
		/// <param name="BeginTime">开始时间。</param>
		/// <param name="EndTime">结束时间。</param>
		/// <param name="startRecord">指定返回的第一条记录的索引。(由0开始)</param>
		/// <param name="Count">如果遍历完整个数据库后，返回的总记录数小于Count，则返回实际的记录数。</param>
		/// <param name="OrderField">排序方式。</param>
		/// <param name="Order">true 升序，false 降序。</param>
		/// <returns>信息集合。</returns>
		public News.NewsReviewInfo[] SearchReviewByNewsID(Guid NewsID,string SearchKeyword,DateTime BeginTime,DateTime EndTime,int startRecord,int Count,News.NewsReviewSortFieldType OrderField,bool Order)
		{
			// Only reviews matching TrinomialType.Yes on the fixed filter are returned.
			return this.NewsReviewConnection.SearchNewsReviewByNewsID(NewsID,SearchKeyword,BeginTime,EndTime,TrinomialType.Yes,startRecord,Count,OrderField,Order);
		}
		/// <summary>
		/// 搜索新闻评论分页。
		/// </summary>
		/// <param name="NewsID">新闻ID。</param>
		/// <param name="SearchKeyword">搜索关键字。 (搜索字段：标题、用户名、IP地址、正文。)</param>
		/// <param name="BeginTime">开始时间。</param>
		/// <param name="EndTime">结束时间。</param>
		/// <param name="PageIndex">当前的页面序号(从0开始)。</param>
		/// <param name="PageSize">页大小。</param>
		/// <param name="OrderField">排序方式。</param>
		/// <param name="Order">true 升序，false 降序。</param>
		/// <param name="RecordsCount">记录总数。</param>
		/// <param name="PageCount">页面总数。</param>
		/// <returns>新闻对象集合。</returns>
		public News.NewsReviewInfo[] SearchReviewPageByNewsID(Guid NewsID,string SearchKeyword,DateTime BeginTime,DateTime EndTime,int PageIndex,int PageSize,News.NewsReviewSortFieldType OrderField,bool Order,out int RecordsCount,out int PageCount)
		{
			return this.NewsReviewConnection.SearchNewsReviewPageByNewsID(NewsID,SearchKeyword,BeginTime,EndTime,TrinomialType.Yes,PageIndex,PageSize,OrderField,Order,out RecordsCount,out PageCount);
		}
		/// <summary>
		/// 搜索新闻评论。
		/// </summary>
		/// <param name="NewsClassID">新闻分类ID。</param>
		/// <param name="SearchKeyword">搜索关键字。 (搜索字段：标题、用户名、IP地址、正文。)</param>
		/// <param name="BeginTime">开始时间。</param>
		/// <param name="EndTime">结束时间。</param>
		/// <param name="startRecord">指定返回的第一条记录的索引。(由0开始)</param>
		/// <param name="Count">如果遍历完整个数据库后，返回的总记录数小于Count，则返回实际的记录数。</param>
		/// <param name="OrderField">排序方式。</param>
		/// <param name="Order">true 升序，false 降序。</param>
		/// <returns>信息集合。</returns>
		public News.NewsReviewInfo[] SearchReview(Guid NewsClassID,string SearchKeyword,DateTime BeginTime,DateTime EndTime,int startRecord,int Count,News.NewsReviewSortFieldType OrderField,bool Order)
		{
			// The trailing true flag is fixed, unlike the per-news search above, which has no such
			// argument.
			return this.NewsReviewConnection.SearchNewsReview(NewsClassID,SearchKeyword,BeginTime,EndTime,TrinomialType.Yes,startRecord,Count,true,OrderField,Order);

		}
		/// <summary>
		/// 搜索新闻评论分页。
		/// </summary>
		/// <param name="NewsClassID">新闻分类ID。</param>
		/// <param name="SearchKeyword">搜索关键字。 (搜索字段：标题、用户名、IP地址、正文。)</param>
		/// <param name="BeginTime">开始时间。</param>
		/// <param name="EndTime">结束时间。</param>
		/// <param name="PageIndex">当前的页面序号(从0开始)。</param>
		/// <param name="PageSize">页大小。</param>
		/// <param name="OrderField">排序方式。</param>
		/// <param name="Order">true 升序，false 降序。</param>
		/// <param name="RecordsCount">记录总数。</param>
		/// <param name="PageCount">页面总数。</param>
		/// <returns>新闻对象集合。</returns>
		public News.NewsReviewInfo[] SearchReviewPage(Guid NewsClassID,string SearchKeyword,DateTime BeginTime,DateTime EndTime,int PageIndex,int PageSize,News.NewsReviewSortFieldType OrderField,bool Order,out int RecordsCount,out int PageCount)
		{
			return this.NewsReviewConnection.SearchNewsReviewPage(NewsClassID,SearchKeyword,BeginTime,EndTime,TrinomialType.Yes,PageIndex,PageSize,true,OrderField,Order,out RecordsCount,out PageCount);
		}
		#endregion
		#region 显示新闻
		/// <summary>
		/// 显示新闻。
		/// </summary>
		/// <param name="newsInfo">新闻对象。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤新闻ID≥ ≤编号≥(序号每次调用时累加) ≤网页地址≥(页面地址带参数。) ≤主题颜色≥ ≤摘要图片≥ ≤简明说明≥ ≤主题说明≥ ≤新闻状态≥(0=已发布 1=未审核) ≤主题≥ ≤副标题≥ ≤新闻图标≥ ≤作者≥ ≤关键字≥ ≤来源≥ ≤原始网址≥ ≤翻译≥ ≤被浏览次数≥ ≤点击率≥ ≤标记≥ ≤正文≥ ≤摘要≥ ≤原始创建时间≥ ≤网页显示时间≥  ≤事件时间≥  ≤开始事件时间≥  ≤结束事件时间≥  ≤发布人≥  ≤修改人≥  ≤添加时间≥  ≤修改时间≥ ≤评论数量≥ ≤信息分类ID≥ ≤信息分类≥ ≤信息分类网页地址≥ ≤信息分类图标≥。</param>
		/// <returns>当指定的新闻为空时，返回空字符串，否则返回拼装后的新闻。</returns>
		public string ShowNews(News.NewsInfo newsInfo,string TemplateText)
		{
			if(newsInfo == null)
			{
				return "";
			}
			ResolverNewsInfo resolverNewsInfo = new ResolverNewsInfo();
			return resolverNewsInfo.ResolveNewsInfo(newsInfo,TemplateText);
		}
		/// <summary>
		/// 显示新闻。
		/// </summary>
		/// <param name="newsInfoList">新闻对象。</param>
		/// <param name="startRecord">从第几行开始显示，设为0始终都会显示，但是造成额外的开销。</param>
		/// <param name="Count">要显示的新闻数量。</param>
		/// <param name="Prefix">在第一行记录前增加的字符串。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤新闻ID≥ ≤编号≥(序号每次调用时累加) ≤网页地址≥(页面地址带参数。) ≤主题颜色≥ ≤摘要图片≥ ≤简明说明≥ ≤主题说明≥ ≤新闻状态≥(0=已发布 1=未审核) ≤主题≥ ≤副标题≥ ≤新闻图标≥ ≤作者≥ ≤关键字≥ ≤来源≥ ≤原始网址≥ ≤翻译≥ ≤被浏览次数≥ ≤点击率≥ ≤标记≥ ≤正文≥ ≤摘要≥ ≤原始创建时间≥ ≤网页显示时间≥  ≤事件时间≥  ≤开始事件时间≥  ≤结束事件时间≥  ≤发布人≥  ≤修改人≥  ≤添加时间≥  ≤修改时间≥ ≤评论数量≥ ≤信息分类ID≥ ≤信息分类≥ ≤信息分类网页地址≥ ≤信息分类图标≥。</param>
		/// <param name="Separator">分隔符。</param>
		/// <param name="Suffix">在最后一行记录后增加的字符串。</param>
		/// <param name="DefaultValue">查询信息时没有找到合适的记录返回的数据。</param>
		/// <returns>新闻对象集合。</returns>
		public string ShowNews(News.NewsInfo[] newsInfoList,int startRecord,int Count,string Prefix,string TemplateText,string Separator,string Suffix,string DefaultValue)
		{
			if(newsInfoList == null || newsInfoList.Length == 0)
			{
				return DefaultValue;
			}
			ResolverNewsInfo resolverNewsInfo = new ResolverNewsInfo();
			// The descending number starts from the full list length, not from the size of the
			// slice taken below. For example, with 10 items and startRecord 4, it still starts at
			// 10.
			resolverNewsInfo.DescOrderNumber = newsInfoList.Length;
			News.NewsInfo[] _newsInfoList = null;
			ArrayList _arrayList = new ArrayList();
			// The loop stops at Count items or at the end of the array, whichever comes first. A
			// startRecord past the end yields nothing, and DefaultValue is returned below.
			for(int i = 0,row = startRecord;i < Count && row < newsInfoList.Length;i++,row++)
			{
				_arrayList.Add(newsInfoList[row]);
			}
			_newsInfoList = (News.NewsInfo[])_arrayList.ToArray(typeof(News.NewsInfo));
			// 没有找到记录。
			if(_newsInfoList.Length == 0)
			{
				return DefaultValue;
			}
			string returnValue = Prefix;
			bool _firstRow = true;
			foreach(News.NewsInfo i in _newsInfoList)
			{
				if(_firstRow)
				{
					returnValue += resolverNewsInfo.ResolveNewsInfo(i,TemplateText);
					_firstRow = false;
				}
				else
				{
					returnValue = returnValue + Separator + resolverNewsInfo.ResolveNewsInfo(i,TemplateText);
				}
				// The counter advances after each item so that the number sequence placeholders
				// stay in step with the output order.
				resolverNewsInfo.NextOrderNumber();
			}
			return returnValue + Suffix;
		}
		/// <summary>
		/// 显示所有新闻。
		/// </summary>
		/// <param name="newsInfoList">新闻对象。</param>
		/// <param name="Prefix">在第一行记录前增加的字符串。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤新闻ID≥ ≤编号≥(序号每次调用时累加) ≤网页地址≥(页面地址带参数。) ≤主题颜色≥ ≤摘要图片≥ ≤简明说明≥ ≤主题说明≥ ≤新闻状态≥(0=已发布 1=未审核) ≤主题≥ ≤副标题≥ ≤新闻图标≥ ≤作者≥ ≤关键字≥ ≤来源≥ ≤原始网址≥ ≤翻译≥ ≤被浏览次数≥ ≤点击率≥ ≤标记≥ ≤正文≥ ≤摘要≥ ≤原始创建时间≥ ≤网页显示时间≥  ≤事件时间≥  ≤开始事件时间≥  ≤结束事件时间≥  ≤发布人≥  ≤修改人≥  ≤添加时间≥  ≤修改时间≥ ≤评论数量≥ ≤信息分类ID≥ ≤信息分类≥ ≤信息分类网页地址≥ ≤信息分类图标≥。</param>
		/// <param name="Separator">分隔符。</param>
		/// <param name="Suffix">在最后一行记录后增加的字符串。</param>
		/// <param name="DefaultValue">查询信息时没有找到合适的记录返回的数据。</param>
		/// <returns>新闻对象集合。</returns>
		public string ShowNews(News.NewsInfo[] newsInfoList,string Prefix,string TemplateText,string Separator,string Suffix,string DefaultValue)
		{
			if(newsInfoList == null || newsInfoList.Length == 0)
			{
				return DefaultValue;
			}
			ResolverNewsInfo resolverNewsInfo = new ResolverNewsInfo();
			// Every item is rendered, with numbering counting down from the list length.
			resolverNewsInfo.DescOrderNumber = newsInfoList.Length;
			string returnValue = Prefix;
			bool _firstRow = true;
			foreach(News.NewsInfo i in newsInfoList)
			{
				if(_firstRow)
				{
					returnValue += resolverNewsInfo.ResolveNewsInfo(i,TemplateText);
					_firstRow = false;
				}
				else
				{
					returnValue = returnValue + Separator + resolverNewsInfo.ResolveNewsInfo(i,TemplateText);
				}
				resolverNewsInfo.NextOrderNumber();
			}
			return returnValue + Suffix;
		}
		#endregion
		#region 显示相关新闻
		/// <summary>
		/// 显示相关新闻。
		/// </summary>
		/// <param name="dependentNewsInfo">相关新闻。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤相关新闻标题≥ ≤相关新闻URL≥。</param>
		/// <returns>返回拼装后的信息。</returns>
		public string ShowDependentNews(News.DependentNewsAssembly.DependentNewsInfo dependentNewsInfo,string TemplateText)
		{
			ResolverDependentNewsInfo resolverDependentNewsInfo = new ResolverDependentNewsInfo();
			return resolverDependentNewsInfo.ResolveDependentNewsInfo(dependentNewsInfo,TemplateText);
		}
		/// <summary>
		/// 显示所有相关新闻。
		/// </summary>
		/// <param name="dependentNewsAssembly">相关信息集。</param>
		/// <param name="Prefix">在第一行记录前增加的字符串。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤相关新闻标题≥ ≤相关新闻URL≥。</param>
		/// <param name="Separator">分隔符。</param>
		/// <param name="Suffix">在最后一行记录后增加的字符串。</param>
		/// <param name="DefaultValue">查询信息时没有找到合适的记录返回的数据。</param>
		/// <returns>返回拼装后的信息集。</returns>
		public string ShowDependentNews(News.DependentNewsAssembly dependentNewsAssembly,string Prefix,string TemplateText,string Separator,string Suffix,string DefaultValue)
		{
			// An empty related-news set returns DefaultValue and not Prefix plus Suffix.
			if(dependentNewsAssembly == null || dependentNewsAssembly.Count == 0)
			{
				return DefaultValue;
			}
			ResolverDependentNewsInfo resolverDependentNewsInfo = new ResolverDependentNewsInfo();
			resolverDependentNewsInfo.DescOrderNumber = dependentNewsAssembly.Count;
			string returnValue = Prefix;
			bool _firstRow = true;
			foreach(News.DependentNewsAssembly.DependentNewsInfo i in dependentNewsAssembly)
			{
				if(_firstRow)
				{
					returnValue += resolverDependentNewsInfo.ResolveDependentNewsInfo(i,TemplateText);
					_firstRow = false;
				}
				else
				{
					returnValue = returnValue + Separator + resolverDependentNewsInfo.ResolveDependentNewsInfo(i,TemplateText);
				}
				resolverDependentNewsInfo.NextOrderNumber();
			}
			return returnValue + Suffix;
		}
		/// <summary>
		/// 显示新闻的相关新闻。
		/// </summary>
		/// <param name="newsInfo">新闻。</param>
		/// <param name="Prefix">在第一行记录前增加的字符串。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤相关新闻标题≥ ≤相关新闻URL≥。</param>
		/// <param name="Separator">分隔符。</param>
		/// <param name="Suffix">在最后一行记录后增加的字符串。</param>
		/// <param name="DefaultValue">查询信息时没有找到合适的记录返回的数据。</param>
		/// <returns>返回拼装后的信息集。</returns>
		public string ShowDependentNews(News.NewsInfo newsInfo,string Prefix,string TemplateText,string Separator,string Suffix,string DefaultValue)
		{
			if(newsInfo == null)
			{
				return DefaultValue;
			}
			// The item's own DependentNews is passed on as is. If it is null, the overload above
			// returns DefaultValue.
			return this.ShowDependentNews(newsInfo.DependentNews,Prefix,TemplateText,Separator,Suffix,DefaultValue);
		}
		#endregion
		#region 显示新闻分类
		/// <summary>
		/// 显示新闻分类。
		/// </summary>
		/// <param name="newsClassInfo">新闻分类对象。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤信息分类ID≥ ≤信息分类≥ ≤父信息分类ID≥ ≤父信息分类≥ ≤编号≥ ≤资源路径≥ ≤网页地址≥(页面地址带参数。) ≤是否允许游客浏览信息≥(Yes=允许游客浏览 No=没有权限浏览 ,YesOrNo=服从系统设置) ≤是否允许游客评论信息≥(Yes=允许游客评论 No=没有权限评论 ,YesOrNo=服从系统设置) ≤返回扩展名≥ ≤主题≥ ≤主题栏目≥ ≤一级导航菜单≥ ≤二级导航菜单≥ ≤三级导航菜单≥ ≤副标题≥ ≤显示模板≥(服从系统设置=-2,使用从父类集成的模板=-1,使用自定义模板=0,默认模板=1,闲置=2) ≤详细页显示模板≥(服从系统设置=-2,使用从父类集成的模板=-1,使用自定义模板=0,默认模板=1,闲置=2) ≤关键字≥ ≤简单描述≥ ≤详细描述≥ ≤否显示新闻图标≥(Yes=显示在新闻的前面 No=不显示,YesOrNo=服从系统设置) ≤新闻图标≥ ≤添加时间≥ ≤修改时间≥。</param>
		/// <returns>当指定的新闻分类为空时，返回空字符串，否则返回拼装后的新闻分类。</returns>
		public string ShowNewsClass(News.NewsClassInfo newsClassInfo,string TemplateText)
		{
			if(newsClassInfo == null)
			{
				return "";
			}
			ResolverNewsClassInfo resolverNewsClassInfo = new ResolverNewsClassInfo();
			return resolverNewsClassInfo.ResolveNewsClassInfo(newsClassInfo,TemplateText);
		}
		/// <summary>
		/// 显示新闻分类。
		/// </summary>
		/// <param name="newsClassInfoList">新闻分类对象。</param>
		/// <param name="startRecord">从第几行开始显示，设为0始终都会显示，但是造成额外的开销。</param>
		/// <param name="Count">要显示的新闻分类数量。</param>
		/// <param name="Prefix">在第一行记录前增加的字符串。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤信息分类ID≥ ≤信息分类≥ ≤父信息分类ID≥ ≤父信息分类≥ ≤编号≥ ≤资源路径≥ ≤网页地址≥(页面地址带参数。) ≤是否允许游客浏览信息≥(Yes=允许游客浏览 No=没有权限浏览 ,YesOrNo=服从系统设置) ≤是否允许游客评论信息≥(Yes=允许游客评论 No=没有权限评论 ,YesOrNo=服从系统设置) ≤返回扩展名≥ ≤主题≥ ≤主题栏目≥ ≤一级导航菜单≥ ≤二级导航菜单≥ ≤三级导航菜单≥ ≤副标题≥ ≤显示模板≥(服从系统设置=-2,使用从父类集成的模板=-1,使用自定义模板=0,默认模板=1,闲置=2) ≤详细页显示模板≥(服从系统设置=-2,使用从父类集成的模板=-1,使用自定义模板=0,默认模板=1,闲置=2) ≤关键字≥ ≤简单描述≥ ≤详细描述≥ ≤否显示新闻图标≥(Yes=显示在新闻的前面 No=不显示,YesOrNo=服从系统设置) ≤新闻图标≥ ≤添加时间≥ ≤修改时间≥。</param>
		/// <param name="Separator">分隔符。</param>
		/// <param name="Suffix">在最后一行记录后增加的字符串。</param>
		/// <param name="DefaultValue">查询信息时没有找到合适的记录返回的数据。</param>
		/// <returns>新闻分类对象集合。</returns>
		public string ShowNewsClass(News.NewsClassInfo[] newsClassInfoList,int startRecord,int Count,string Prefix,string TemplateText,string Separator,string Suffix,string DefaultValue)
		{
			if(newsClassInfoList == null || newsClassInfoList.Length == 0)
			{
				return DefaultValue;
			}
			ResolverNewsClassInfo resolverNewsClassInfo = new ResolverNewsClassInfo();
			// The numbering base is the whole list length, as in the news slicing version.
			resolverNewsClassInfo.DescOrderNumber = newsClassInfoList.Length;
			News.NewsClassInfo[] _newsClassInfoList = null;
			ArrayList _arrayList = new ArrayList();
			// This uses the same slice bounds as the news version: at most Count entries taken
			// from startRecord.
			for(int i = 0,row = startRecord;i < Count && row < newsClassInfoList.Length;i++,row++)
			{
				_arrayList.Add(newsClassInfoList[row]);
			}
			_newsClassInfoList = (News.NewsClassInfo[])_arrayList.ToArray(typeof(News.NewsClassInfo));
			// 没有找到记录。
			if(_newsClassInfoList.Length == 0)
			{
				return DefaultValue;
			}
			string returnValue = Prefix;
			bool _firstRow = true;
			foreach(News.NewsClassInfo i in _newsClassInfoList)
			{
				if(_firstRow)
				{
					returnValue += resolverNewsClassInfo.ResolveNewsClassInfo(i,TemplateText);
					_firstRow = false;
				}
				else
				{
					returnValue = returnValue + Separator + resolverNewsClassInfo.ResolveNewsClassInfo(i,TemplateText);
				}
				resolverNewsClassInfo.NextOrderNumber();
			}
			return returnValue + Suffix;
		}
		/// <summary>
		/// 显示所有新闻分类。
		/// </summary>
		/// <param name="newsClassInfoList">新闻分类对象。</param>
		/// <param name="Prefix">在第一行记录前增加的字符串。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤信息分类ID≥ ≤信息分类≥ ≤父信息分类ID≥ ≤父信息分类≥ ≤编号≥ ≤资源路径≥ ≤网页地址≥(页面地址带参数。) ≤是否允许游客浏览信息≥(Yes=允许游客浏览 No=没有权限浏览 ,YesOrNo=服从系统设置) ≤是否允许游客评论信息≥(Yes=允许游客评论 No=没有权限评论 ,YesOrNo=服从系统设置) ≤返回扩展名≥ ≤主题≥ ≤主题栏目≥ ≤一级导航菜单≥ ≤二级导航菜单≥ ≤三级导航菜单≥ ≤副标题≥ ≤显示模板≥(服从系统设置=-2,使用从父类集成的模板=-1,使用自定义模板=0,默认模板=1,闲置=2) ≤详细页显示模板≥(服从系统设置=-2,使用从父类集成的模板=-1,使用自定义模板=0,默认模板=1,闲置=2) ≤关键字≥ ≤简单描述≥ ≤详细描述≥ ≤否显示新闻图标≥(Yes=显示在新闻的前面 No=不显示,YesOrNo=服从系统设置) ≤新闻图标≥ ≤添加时间≥ ≤修改时间≥。</param>
		/// <param name="Separator">分隔符。</param>
		/// <param name="Suffix">在最后一行记录后增加的字符串。</param>
		/// <param name="DefaultValue">查询信息时没有找到合适的记录返回的数据。</param>
		/// <returns>新闻分类对象集合。</returns>
		public string ShowNewsClass(News.NewsClassInfo[] newsClassInfoList,string Prefix,string TemplateText,string Separator,string Suffix,string DefaultValue)
		{
			if(newsClassInfoList == null || newsClassInfoList.Length == 0)
			{
				return DefaultValue;
			}
			ResolverNewsClassInfo resolverNewsClassInfo = new ResolverNewsClassInfo();
			resolverNewsClassInfo.DescOrderNumber = newsClassInfoList.Length;
			string returnValue = Prefix;
			bool _firstRow = true;
			foreach(News.NewsClassInfo i in newsClassInfoList)
			{
				if(_firstRow)
				{
					returnValue += resolverNewsClassInfo.ResolveNewsClassInfo(i,TemplateText);
					_firstRow = false;
				}
				else
				{
					returnValue = returnValue + Separator + resolverNewsClassInfo.ResolveNewsClassInfo(i,TemplateText);
				}
				resolverNewsClassInfo.NextOrderNumber();
			}
			return returnValue + Suffix;
		}
		#endregion
		#region 显示新闻评论
		/// <summary>
		/// 显示新闻评论。
		/// </summary>
		/// <param name="newsReviewInfo">新闻评论。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤评论ID≥ ≤编号≥ ≤层级≥ ≤新闻ID≥ ≤新闻主题≥ ≤新闻链接≥ ≤新闻分类ID≥ ≤新闻分类≥ ≤编辑模板页相对网址≥ ≤父评论ID≥ ≤子评论数量≥ ≤主题颜色≥ ≤审核状态≥ ≤是否隐藏≥ ≤匿名≥ ≤用户ID≥ ≤用户名≥ ≤昵称≥ ≤主题≥ ≤表情图片≥ ≤正文≥ ≤摘要≥ ≤显示IP地址≥ ≤显示城市≥ ≤Web显示时间≥ ≤添加时间≥ ≤修改时间≥ ≤原始创建时间≥。</param>
		/// <returns>返回拼装后的信息。</returns>
		public string ShowNewsReview(News.NewsReviewInfo newsReviewInfo,string TemplateText)
		{
			if(newsReviewInfo == null)
			{
				return "";
			}
			ResolverNewsReviewInfo resolverNewsReviewInfo = new ResolverNewsReviewInfo();
			return resolverNewsReviewInfo.ResolveNewsReviewInfo(newsReviewInfo,TemplateText);
		}
		/// <summary>
		/// 显示新闻评论。
		/// </summary>
		/// <param name="newsReviewInfoList">新闻评论。</param>
		/// <param name="startRecord">从第几行开始显示，设为0始终都会显示，但是造成额外的开销。</param>
		/// <param name="Count">要显示的新闻数量。</param>
		/// <param name="Prefix">在第一行记录前增加的字符串。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤评论ID≥ ≤编号≥ ≤层级≥ ≤新闻ID≥ ≤新闻主题≥ ≤新闻链接≥ ≤新闻分类ID≥ ≤新闻分类≥ ≤编辑模板页相对网址≥ ≤父评论ID≥ ≤子评论数量≥ ≤主题颜色≥ ≤审核状态≥ ≤是否隐藏≥ ≤匿名≥ ≤用户ID≥ ≤用户名≥ ≤昵称≥ ≤主题≥ ≤表情图片≥ ≤正文≥ ≤摘要≥ ≤显示IP地址≥ ≤显示城市≥ ≤Web显示时间≥ ≤添加时间≥ ≤修改时间≥ ≤原始创建时间≥。</param>
		/// <param name="Separator">分隔符。</param>
		/// <param name="Suffix">在最后一行记录后增加的字符串。</param>
		/// <param name="DefaultValue">查询信息时没有找到合适的记录返回的数据。</param>
		/// <returns>信息集集合。</returns>
		public string ShowNewsReview(News.NewsReviewInfo[] newsReviewInfoList,int startRecord,int Count,string Prefix,string TemplateText,string Separator,string Suffix,string DefaultValue)
		{
			if(newsReviewInfoList == null || newsReviewInfoList.Length == 0)
			{
				return DefaultValue;
			}
			ResolverNewsReviewInfo resolverNewsReviewInfo = new ResolverNewsReviewInfo();
			// The numbering base is the whole list length, not the slice.
			resolverNewsReviewInfo.DescOrderNumber = newsReviewInfoList.Length;
			News.NewsReviewInfo[] _newsReviewInfoList = null;
			ArrayList _arrayList = new ArrayList();
			// This uses the same slice bounds as the other list renderers.
			for(int i = 0,row = startRecord;i < Count && row < newsReviewInfoList.Length;i++,row++)
			{
				_arrayList.Add(newsReviewInfoList[row]);
			}
			_newsReviewInfoList = (News.NewsReviewInfo[])_arrayList.ToArray(typeof(News.NewsReviewInfo));
			// 没有找到记录。
			if(_newsReviewInfoList.Length == 0)
			{
				return DefaultValue;
			}
			string returnValue = Prefix;
			bool _firstRow = true;
			foreach(News.NewsReviewInfo i in _newsReviewInfoList)
			{
				if(_firstRow)
				{
					returnValue += resolverNewsReviewInfo.ResolveNewsReviewInfo(i,TemplateText);
					_firstRow = false;
				}
				else
				{
					returnValue = returnValue + Separator + resolverNewsReviewInfo.ResolveNewsReviewInfo(i,TemplateText);
				}
				resolverNewsReviewInfo.NextOrderNumber();
			}
			return returnValue + Suffix;
		}
		/// <summary>
		/// 显示新闻评论。
		/// </summary>
		/// <param name="newsReviewInfoList">新闻评论。</param>
		/// <param name="Prefix">在第一行记录前增加的字符串。</param>
		/// <param name="TemplateText">模板字符串。模板变量和解释如下: (括号中的内容)。≤评论ID≥ ≤编号≥ ≤层级≥ ≤新闻ID≥ ≤新闻主题≥ ≤新闻链接≥ ≤新闻分类ID≥ ≤新闻分类≥ ≤编辑模板页相对网址≥ ≤父评论ID≥ ≤子评论数量≥ ≤主题颜色≥ ≤审核状态≥ ≤是否隐藏≥ ≤匿名≥ ≤用户ID≥ ≤用户名≥ ≤昵称≥ ≤主题≥ ≤表情图片≥ ≤正文≥ ≤摘要≥ ≤显示IP地址≥ ≤显示城市≥ ≤Web显示时间≥ ≤添加时间≥ ≤修改时间≥ ≤原始创建时间≥。</param>
		/// <param name="Separator">分隔符。</param>
		/// <param name="Suffix">在最后一行记录后增加的字符串。</param>
		/// <param name="DefaultValue">查询信息时没有找到合适的记录返回的数据。</param>
		/// <returns>信息对象集合。</returns>
		public string ShowNewsReview(News.NewsReviewInfo[] newsReviewInfoList,string Prefix,string TemplateText,string Separator,string Suffix,string DefaultValue)
		{
			if(newsReviewInfoList == null || newsReviewInfoList.Length == 0)
			{
				return DefaultValue;
			}
			ResolverNewsReviewInfo resolverNewsReviewInfo = new ResolverNewsReviewInfo();
			resolverNewsReviewInfo.DescOrderNumber = newsReviewInfoList.Length;
			string returnValue = Prefix;
			bool _firstRow = true;
			foreach(News.NewsReviewInfo i in newsReviewInfoList)
			{
				if(_firstRow)
				{
					returnValue += resolverNewsReviewInfo.ResolveNewsReviewInfo(i,TemplateText);
					_firstRow = false;
				}
				else
				{
					returnValue = returnValue + Separator + resolverNewsReviewInfo.ResolveNewsReviewInfo(i,TemplateText);
				}
				resolverNewsReviewInfo.NextOrderNumber();
			}
			return returnValue + Suffix;
		}
		#endregion
		#region 登录系统。 LoginSystem
		/// <summary>
		/// 登录系统。
		/// </summary>
		/// <param name="UserName">用户名。</param>
		/// <param name="Password">密码。</param>
		/// <param name="ProofCode">验证码。</param>
		/// <param name="ProofCodeControlID">验证码控件ID。</param>
		public void LoginSystem(string UserName,string Password,string ProofCode,string ProofCodeControlID)
		{
			// A null UserName, Password or ProofCode throws NullReferenceException rather than the
			// messages below. The checks run in order, so the first empty field decides the
			// message.
			if(UserName.Trim() == "")
			{
				throw new Exception("用户名不能为空。");
			}
			if(Password == "")
			{
				throw new Exception("密码不能为空。");
			}
			if(ProofCode.Trim() == "")
			{
				throw new Exception("验证码不能为空。");
			}
			// The proof code is checked before any credentials are tried.
			if(!global::Alrolix.WebControls.ProofCode.ProofCode.IsVerify(ProofCode,ProofCodeControlID))
			{
				throw new Exception("输入的验证码错误"); // 验证码错误。
			}
			// A UserHostAddress that cannot be parsed throws FormatException here, before the
			// credentials are checked.
			IPAddress IP = IPAddress.Parse(this.Page.Request.UserHostAddress);
			// A failed login is signalled only by an exception from LoginSystem. Nothing after
			// this line handles a null result.
			User.UserInfo _loginUserInfo = this.UserConnection.LoginSystem(UserName,Password);
			if(this.LogConnection.GetSaveConfig("User_Login"))
			{
				this.LogConnection.AddLog(_loginUserInfo.ID,_loginUserInfo.UserName,Log.LogType.Login,"用户登录系统，从IP="+IP.ToString()+"。");
			}
			// The cookie holds the user's Guid, which is what OnPageLoad parses back out on the
			// next request. It is not persistent, so it lasts only for the browser session.
			System.Web.Security.FormsAuthentication.SetAuthCookie(_loginUserInfo.ID.ToString(),false);
		}
		#endregion
		/// <summary>
		/// 添加新闻信息。
		/// </summary>
		/// <param name="NewsClassID">新闻分类ID</param>
		/// <param name="Subject">主题。</param>
		/// <param name="Author">作者。</param>
		/// <param name="Body">正文。</param>
		public void AddNews(Guid NewsClassID,string Subject,string Author,string Body)
		{
			// A null Subject or Body throws NullReferenceException. Color is always black, and the
			// extra fields are left empty.
			if(Subject.Trim() == "")
			{
				throw new Exception("“新闻标题”不允许为空。");
			}
			if(Body.Trim() == "")
			{
				throw new Exception("“新闻正文”不允许为空。");
			}
			this.NewsConnection.AddNews(NewsClassID,Subject,Color.Black,"","","","",Body,DateTime.Now,"",Author,"",new News.DependentNewsAssembly(),false);
		}
		/// <summary>
		/// 增加网站计数。
		/// </summary>
		/// <param name="CounterId">计数器ID。</param>
		public void AddWebsiteCount(int CounterId)
		{
			this.CounterConnection.AddCount(CounterId);
		}
	}
}
