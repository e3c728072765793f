/*
 * Stores, searches and edits news-collection configurations through stored procedures, and runs
 * the collection itself. Each configuration gives a source URL and regular expressions. PickNews
 * and PickNewsNoiseless pass these to PickNewsListFromURL to get a list of items. In URL-only mode
 * each item's subject and URL is stored as news. Otherwise each item's URL goes to
 * PickNewsInfoFromURL to pull subject, body, author, time and provenance, and the result is stored
 * through News. Instance methods share one SqlConnection that must be opened with Open before any
 * query, while PickNewsNoiseless creates, opens and closes its own.
 */
using System;
using System.Data.SqlClient;
namespace Alrolix.Website.News
{
	/// <summary>
	/// 采集配置的摘要说明。
	/// </summary>
	public class PickConfig
	{
		#region 构造函数
		/// <summary>
		/// 采集配置构造函数
		/// </summary>
		/// <param name="ConnectionString"></param>
		public PickConfig(string ConnectionString)
		{
			// The new connection is not opened here, so Open must be called before any query
			// method.
			DataBaseConnection = new SqlConnection(ConnectionString);
		}
		/// <summary>
		/// 采集配置构造函数
		/// </summary>
		/// <param name="Connection">数据库连接</param>
		public PickConfig(SqlConnection Connection)
		{
			// The caller's connection is used as given, so Close on this object closes that shared
			// connection too.
			DataBaseConnection = Connection;
		}
		/// <summary>
		/// 采集配置构造函数。
		/// 如果当前操作的是管理后台则必须设置用户ID，否则为游客（部分操作会受用户权限限制）。
		/// </summary>
		/// <param name="ConnectionString"></param>
		/// <param name="UserID">当前管理系统用户ID</param>
		public PickConfig(string ConnectionString,Guid UserID)
		{
			DataBaseConnection = new SqlConnection(ConnectionString);
			// The user ID is kept for the add, modify and remove procedures, which receive NULL in
			// its place when it equals Guid.Empty.
			_UserID = UserID;
		}
		/// <summary>
		/// 采集配置构造函数。
		/// 如果当前操作的是管理后台则必须设置用户ID，否则为游客（部分操作会受用户权限限制）。
		/// </summary>
		/// <param name="Connection">数据库连接</param>
		/// <param name="UserID">当前管理系统用户ID</param>
		public PickConfig(SqlConnection Connection,Guid UserID)
		{
			DataBaseConnection = Connection;
			_UserID = UserID;
		}
		#endregion

		#region 公共属性
		/// <summary>
		/// 当前操作用户（操作者）ID。
		/// 如果当前操作的是管理后台则必须设置用户ID，否则为游客（部分操作会受用户权限限制）。
		/// </summary>
		public Guid UserID
		{
			set
			{
				// Changing the ID after construction affects only commands built later, since each
				// command reads UserID when its text is built.
				_UserID = value;
			}
			get
			{
				return _UserID;
			}
		}
		#endregion

		#region 私有字段
		/// <summary>数据库连接</summary>
		private SqlConnection DataBaseConnection = null;
		/// <summary>当前操作用户ID</summary>
		private Guid _UserID = Alrolix.Website.User.User.Guest;//当前操作用户ID（未登录用户为游客）。
		#endregion

		#region 公共方法

		#region 连接数据库
		/// <summary>
		/// 连接数据库（忽略已经连接就不再连接的错误）
		/// </summary>
		public void Open()
		{
			try
			{
				// SqlConnection.Open throws InvalidOperationException when the connection is
				// already open, and that case is swallowed so repeated Open calls are harmless.
				DataBaseConnection.Open();
			}
			catch(System.InvalidOperationException) //捕捉忽略“已经打开时无法重新打开该连接。”错误
			{
			}
			catch
			{
				// Any other failure, such as a bad server or login, is rethrown unchanged.
				throw;
			}
		}
		#endregion
		#region 关闭数据库过程
		/// <summary>
		/// 关闭数据库过程（不会产生关闭已经关闭数据库的错误）
		/// </summary>
		public void Close()
		{
			// SqlConnection.Close on an already closed connection does nothing, so only a null
			// connection needs guarding.
			if(DataBaseConnection != null)
			{
				DataBaseConnection.Close();
			}
		}
		#endregion
		#region GetConfig 根据采集配置ID获取采集配置信息（TWMP_PickConfig_GetConfig）
		/// <summary>
		/// 根据采集配置ID获取采集配置信息
		/// </summary>
		/// <param name="ID">采集配置信息ID</param>
		/// <returns>内容实例，如没有则返回null值</returns>
		public PickConfigInfo GetConfig(Guid ID)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=DataBaseConnection;
			// The text is sent as a batch whose first statement is the procedure name with its
			// arguments, so no EXEC is needed; the Guid's default format holds only hex digits and
			// hyphens inside the quotes.
			cmd.CommandText="TWMP_PickConfig_GetConfig '" + ID.ToString() + "'";
			// The connection must already be open, or ExecuteReader throws
			// InvalidOperationException.
			SqlDataReader dr=cmd.ExecuteReader();
			PickConfigInfo configInfo = null;
			try
			{
				if(dr.Read())
				{
					// Only the first row is used. A NULL in a Guid, bool, int or DateTime column
					// turns into an empty string, and the matching constructor or Parse call then
					// throws FormatException; bit columns read back as "True" or "False", which
					// bool.Parse accepts.
					configInfo = new PickConfigInfo(new Guid(dr["ID"].ToString()),
						new Guid(dr["NewsClassID"].ToString()),
						dr["NewsClassName"].ToString(),
						dr["FromURL"].ToString(),
						dr["URLPrefix"].ToString(),
						dr["URLListBlockRegularExpressions"].ToString(),
						dr["URLRegularExpressions"].ToString(),
						dr["SubjectRegularExpressions"].ToString(),
						dr["BodyRegularExpressions"].ToString(),
						dr["AuthorRegularExpressions"].ToString(),
						dr["PushTimeRegularExpressions"].ToString(),
						dr["ProvenanceRegularExpressions"].ToString(),
						dr["DefaultAuthor"].ToString(),
						dr["DefaultProvenance"].ToString(),
						bool.Parse(dr["URLOnly"].ToString()),
						int.Parse(dr["IntervalTime"].ToString()),
						DateTime.Parse(dr["LastPickTime"].ToString()),
						DateTime.Parse(dr["CreateTime"].ToString()),
						int.Parse(dr["BrowseCount"].ToString()));
				}
			}
			finally
			{
				// Closing the reader in finally frees the connection for the next command, since
				// one connection can serve only one open reader at a time.
				dr.Close();
			}
			// An ID with no matching row leaves configInfo null.
			return configInfo;
		}
		#endregion
		#region GetConfig 获取所有采集配置信息（TWMP_PickConfig_GetAllConfig）
		/// <summary>
		/// Lists every configuration for the duplicate source checks in AddPickConfig and
		/// ModifyPickConfig.
		/// </summary>
		private PickConfigInfo[] GetConfig()
		{
			SqlCommand cmd=new SqlCommand();
			SqlDataReader dr=null;
			cmd.Connection=DataBaseConnection;
			System.Collections.ArrayList Result = new System.Collections.ArrayList();
			cmd.CommandText="TWMP_PickConfig_GetAllConfig";
			try
			{
				// ExecuteReader runs before the try that holds the finally, so a failure here
				// never reaches dr.Close while dr is still null.
				dr=cmd.ExecuteReader();
			}
			catch
			{
				throw;
			}
			try
			{
				// Each row is mapped column by column in the same order as in GetConfig(Guid), so
				// the same FormatException arises on NULL columns.
				while(dr.Read())
				{
					PickConfigInfo configInfo = new PickConfigInfo(new Guid(dr["ID"].ToString()),
						new Guid(dr["NewsClassID"].ToString()),
						dr["NewsClassName"].ToString(),
						dr["FromURL"].ToString(),
						dr["URLPrefix"].ToString(),
						dr["URLListBlockRegularExpressions"].ToString(),
						dr["URLRegularExpressions"].ToString(),
						dr["SubjectRegularExpressions"].ToString(),
						dr["BodyRegularExpressions"].ToString(),
						dr["AuthorRegularExpressions"].ToString(),
						dr["PushTimeRegularExpressions"].ToString(),
						dr["ProvenanceRegularExpressions"].ToString(),
						dr["DefaultAuthor"].ToString(),
						dr["DefaultProvenance"].ToString(),
						bool.Parse(dr["URLOnly"].ToString()),
						int.Parse(dr["IntervalTime"].ToString()),
						DateTime.Parse(dr["LastPickTime"].ToString()),
						DateTime.Parse(dr["CreateTime"].ToString()),
						int.Parse(dr["BrowseCount"].ToString()));
					Result.Add(configInfo);
				}
			}
			finally
			{
				dr.Close();
			}
			// ArrayList.ToArray with the element type returns a typed array; no rows gives an
			// empty array, not null.
			return (PickConfigInfo[])Result.ToArray(typeof(PickConfigInfo));
		}
		#endregion
		#region GetConfigWithLastPickTime 获取所有采集配置信息按最后采集时间排序（TWMP_PickConfig_GetConfigWithLastPickTime）
		/// <summary>
		/// Returns the configurations due for picking in last-pick-time order. The run uses this order, so with a
		/// cap on the number of sources, the ones at the front of the list are the ones picked.
		/// </summary>
		private PickConfigInfo[] GetConfigWithLastPickTime()
		{
			SqlCommand cmd=new SqlCommand();
			SqlDataReader dr=null;
			cmd.Connection=DataBaseConnection;
			System.Collections.ArrayList Result = new System.Collections.ArrayList();
			cmd.CommandText="TWMP_PickConfig_GetConfigWithLastPickTime";
			try
			{
				dr=cmd.ExecuteReader();
			}
			catch
			{
				throw;
			}
			try
			{
				// Rows are added in the order the procedure returns them, and PickNewsNoiseless
				// walks the array in that same order.
				while(dr.Read())
				{
					PickConfigInfo configInfo = new PickConfigInfo(new Guid(dr["ID"].ToString()),
						new Guid(dr["NewsClassID"].ToString()),
						dr["NewsClassName"].ToString(),
						dr["FromURL"].ToString(),
						dr["URLPrefix"].ToString(),
						dr["URLListBlockRegularExpressions"].ToString(),
						dr["URLRegularExpressions"].ToString(),
						dr["SubjectRegularExpressions"].ToString(),
						dr["BodyRegularExpressions"].ToString(),
						dr["AuthorRegularExpressions"].ToString(),
						dr["PushTimeRegularExpressions"].ToString(),
						dr["ProvenanceRegularExpressions"].ToString(),
						dr["DefaultAuthor"].ToString(),
						dr["DefaultProvenance"].ToString(),
						bool.Parse(dr["URLOnly"].ToString()),
						int.Parse(dr["IntervalTime"].ToString()),
						DateTime.Parse(dr["LastPickTime"].ToString()),
						DateTime.Parse(dr["CreateTime"].ToString()),
						int.Parse(dr["BrowseCount"].ToString()));
					Result.Add(configInfo);
				}
			}
			finally
			{
				dr.Close();
			}
			// An empty result gives an empty array, so the collection loop simply does nothing.
			return (PickConfigInfo[])Result.ToArray(typeof(PickConfigInfo));
		}
		#endregion
		#region SearchConfig 搜索采集配置（TWMP_PickConfig_SearchConfig）
		/// <summary>
		/// 搜索采集配置
		/// </summary>
		/// <param name="SearchKeyword">搜索关键字（如果为空则返回全部）</param>
		/// <param name="startRecord">返回起始位置（从0开始）</param>
		/// <param name="Count">返回条数</param>
		/// <returns>内容实例</returns>
		public PickConfigInfo[] SearchConfig(string SearchKeyword,int startRecord,int Count)
		{
			System.Collections.ArrayList Result = new System.Collections.ArrayList();
			SqlCommand cmd=new SqlCommand();
			SqlDataReader dr=null;
			cmd.Connection=DataBaseConnection;
			string strSQL = "TWMP_PickConfig_SearchConfig ";
			// Only the keyword travels as a SQL parameter. A null or empty keyword is sent as the
			// literal NULL, which the procedure gets for "no keyword".
			if(SearchKeyword!=null && SearchKeyword!="")
			{
				strSQL += "@SearchKeyword";
				cmd.Parameters.AddWithValue("@SearchKeyword", SearchKeyword);
			}
			else
			{
				strSQL += "NULL";
			}
			strSQL += ", " + startRecord.ToString();
			// int.MaxValue is sent as NULL rather than as a number. Any other count, including
			// zero or a negative value, is passed as written.
			if(Count == int.MaxValue)
			{
				strSQL += ", NULL";
			}
			else
			{
				strSQL += ", " + Count.ToString();
			}
			// The sort order is a fixed string argument, so results are always requested ordered
			// by LastPickTime ascending.
			strSQL += ", '[LastPickTime] ASC'";
			cmd.CommandText = strSQL;
			// Rows come back already cut to the requested window, so no paging is done in this
			// method.
			dr=cmd.ExecuteReader();
			try
			{
				while(dr.Read())
				{
					Result.Add(new PickConfigInfo(new Guid(dr["ID"].ToString()),
						new Guid(dr["NewsClassID"].ToString()),
						dr["NewsClassName"].ToString(),
						dr["FromURL"].ToString(),
						dr["URLPrefix"].ToString(),
						dr["URLListBlockRegularExpressions"].ToString(),
						dr["URLRegularExpressions"].ToString(),
						dr["SubjectRegularExpressions"].ToString(),
						dr["BodyRegularExpressions"].ToString(),
						dr["AuthorRegularExpressions"].ToString(),
						dr["PushTimeRegularExpressions"].ToString(),
						dr["ProvenanceRegularExpressions"].ToString(),
						dr["DefaultAuthor"].ToString(),
						dr["DefaultProvenance"].ToString(),
						bool.Parse(dr["URLOnly"].ToString()),
						int.Parse(dr["IntervalTime"].ToString()),
						DateTime.Parse(dr["LastPickTime"].ToString()),
						DateTime.Parse(dr["CreateTime"].ToString()),
						int.Parse(dr["BrowseCount"].ToString())));
				}
			}
			finally
			{
				dr.Close();
			}

			return (PickConfigInfo[])Result.ToArray(typeof(PickConfigInfo));
		}
		#endregion
		#region SearchConfigPage 分页搜索采集配置（TWMP_PickConfig_SearchConfigPage）
		/// <summary>
		/// 分页搜索采集配置
		/// </summary>
		/// <param name="SearchKeyword">搜索关键字（如果为空则返回全部）</param>
		/// <param name="PageIndex">当前要显示分页数据的页码（从0开始）</param>
		/// <param name="PageSize">每页显示记录数</param>
		/// <param name="RecordsCount">输出符合本条件的所有记录数</param>
		/// <param name="PageCount">输出符合本条件的所有记录可分页的总数（或者说最大的页码数）</param>
		/// <returns>内容实例</returns>
		public PickConfigInfo[] SearchConfigPage(string SearchKeyword,int PageIndex,int PageSize,out int RecordsCount,out int PageCount)
		{
			// The out values must be set before any return, and they stay 0 when the second result
			// set is missing or empty.
			RecordsCount = 0;
			PageCount = 0;
			System.Collections.ArrayList Result = new System.Collections.ArrayList();
			SqlCommand cmd=new SqlCommand();
			SqlDataReader dr=null;
			cmd.Connection=DataBaseConnection;
			string strSQL = "TWMP_PickConfig_SearchConfigPage ";
			if(SearchKeyword!=null && SearchKeyword!="")
			{
				strSQL += "@SearchKeyword";
				cmd.Parameters.AddWithValue("@SearchKeyword", SearchKeyword);
			}
			else
			{
				strSQL += "NULL";
			}
			// PageIndex and PageSize go in unchecked, so a zero or negative value reaches the
			// procedure as is.
			strSQL += ", " + PageIndex.ToString() + ", " + PageSize.ToString();
			strSQL += ", '[LastPickTime] ASC'";
			cmd.CommandText = strSQL;
			dr=cmd.ExecuteReader();
			try
			{
				while(dr.Read())
				{
					Result.Add(new PickConfigInfo(new Guid(dr["ID"].ToString()),
						new Guid(dr["NewsClassID"].ToString()),
						dr["NewsClassName"].ToString(),
						dr["FromURL"].ToString(),
						dr["URLPrefix"].ToString(),
						dr["URLListBlockRegularExpressions"].ToString(),
						dr["URLRegularExpressions"].ToString(),
						dr["SubjectRegularExpressions"].ToString(),
						dr["BodyRegularExpressions"].ToString(),
						dr["AuthorRegularExpressions"].ToString(),
						dr["PushTimeRegularExpressions"].ToString(),
						dr["ProvenanceRegularExpressions"].ToString(),
						dr["DefaultAuthor"].ToString(),
						dr["DefaultProvenance"].ToString(),
						bool.Parse(dr["URLOnly"].ToString()),
						int.Parse(dr["IntervalTime"].ToString()),
						DateTime.Parse(dr["LastPickTime"].ToString()),
						DateTime.Parse(dr["CreateTime"].ToString()),
						int.Parse(dr["BrowseCount"].ToString())));
				}
				// The procedure's second result set carries the totals in one row. For example, 23
				// matching rows with PageSize 10 come back as RecordsCount 23, together with
				// whatever PageCount the procedure computes.
				if(dr.NextResult() && dr.Read())
				{
					RecordsCount=int.Parse(dr["RecordsCount"].ToString());
					PageCount=int.Parse(dr["PageCount"].ToString());
				}
			}
			finally
			{
				dr.Close();
			}

			// The rows hold only the requested page, not all RecordsCount rows.
			return (PickConfigInfo[])Result.ToArray(typeof(PickConfigInfo));
		}
		#endregion
		#region 添加采集配置（TWMP_PickConfig_AddPickConfig）
		/// <summary>
		/// 添加采集配置
		/// </summary>
		/// <param name="NewsClassID">新闻类型ID</param>
		/// <param name="FromURL">采集来源网址</param>
		/// <param name="URLPrefix">新闻URL前缀</param>
		/// <param name="URLListBlockRegularExpressions">新闻列表范围正则表达式</param>
		/// <param name="URLRegularExpressions">获取URL正则表达式</param>
		/// <param name="SubjectRegularExpressions">标题正则表达式</param>
		/// <param name="BodyRegularExpressions">正文正则表达式</param>
		/// <param name="AuthorRegularExpressions">作者正则表达式</param>
		/// <param name="PushTimeRegularExpressions">时间正则表达式</param>
		/// <param name="ProvenanceRegularExpressions">来源正则表达式</param>
		/// <param name="DefaultAuthor">默认作者</param>
		/// <param name="DefaultProvenance">默认来源</param>
		/// <param name="URLOnly">仅采集URL（默认false）</param>
		/// <param name="IntervalTime">采集工作通常访问时间间隔（单位：毫秒）</param>
		public void AddPickConfig(Guid NewsClassID,string FromURL,string URLPrefix,
			string URLListBlockRegularExpressions,string URLRegularExpressions,
			string SubjectRegularExpressions,string BodyRegularExpressions,
			string AuthorRegularExpressions,string PushTimeRegularExpressions,
			string ProvenanceRegularExpressions,string DefaultAuthor,
			string DefaultProvenance,bool URLOnly,int IntervalTime)
		{
			// 新闻来源重复时引发 RepeatException，页面据此提示。
			foreach(PickConfigInfo Info in GetConfig())
				if(string.Compare(Info.FromURL,FromURL,true)==0)
					throw new Alrolix.RepeatException("重名新闻来源已经存在。");
			// The duplicate check above has already read and closed its reader, so this command
			// can run on the same connection.
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=DataBaseConnection;
			// The argument order here must match the procedure's parameter list. Guids and numbers
			// are inlined, the bool becomes 1 or 0, and the eleven text values are placeholders
			// filled in below.
			cmd.CommandText="TWMP_PickConfig_AddPickConfig " +
				((UserID==Guid.Empty)?"NULL":"'" + UserID.ToString() + "'") +
				", '" + NewsClassID.ToString() +
				"', @FromURL, @URLPrefix, @URLListBlockRegularExpressions, @URLRegularExpressions" +
				", @SubjectRegularExpressions, @BodyRegularExpressions, @AuthorRegularExpressions" +
				", @PushTimeRegularExpressions, @ProvenanceRegularExpressions, @DefaultAuthor, @DefaultProvenance" +
				", " + ((URLOnly)?"1":"0") +
				", " + IntervalTime.ToString();
			// Each placeholder named in the command text must get a parameter of the same name, or
			// the batch fails.
			AddPickConfigTextParameters(cmd,FromURL,URLPrefix,URLListBlockRegularExpressions,URLRegularExpressions,
				SubjectRegularExpressions,BodyRegularExpressions,AuthorRegularExpressions,PushTimeRegularExpressions,
				ProvenanceRegularExpressions,DefaultAuthor,DefaultProvenance);
			// The duplicate test and the insert are two separate commands, so the check does not
			// hold a lock in between.
			cmd.ExecuteNonQuery();
		}
		#endregion
		#region 修改采集配置（TWMP_PickConfig_ModifyPickConfig）
		/// <summary>
		/// 修改采集配置
		/// </summary>
		/// <param name="ID">采集配置ID</param>
		/// <param name="NewsClassID">新闻类型ID</param>
		/// <param name="FromURL">采集来源网址</param>
		/// <param name="URLPrefix">新闻URL前缀</param>
		/// <param name="URLListBlockRegularExpressions">新闻列表范围正则表达式</param>
		/// <param name="URLRegularExpressions">获取URL正则表达式</param>
		/// <param name="SubjectRegularExpressions">标题正则表达式</param>
		/// <param name="BodyRegularExpressions">正文正则表达式</param>
		/// <param name="AuthorRegularExpressions">作者正则表达式</param>
		/// <param name="PushTimeRegularExpressions">时间正则表达式</param>
		/// <param name="ProvenanceRegularExpressions">来源正则表达式</param>
		/// <param name="DefaultAuthor">默认作者</param>
		/// <param name="DefaultProvenance">默认来源</param>
		/// <param name="URLOnly">仅采集URL（默认false）</param>
		/// <param name="IntervalTime">采集工作通常访问时间间隔（单位：毫秒）</param>
		public void ModifyPickConfig(Guid ID,Guid NewsClassID,string FromURL,string URLPrefix,
			string URLListBlockRegularExpressions,string URLRegularExpressions,
			string SubjectRegularExpressions,string BodyRegularExpressions,
			string AuthorRegularExpressions,string PushTimeRegularExpressions,
			string ProvenanceRegularExpressions,string DefaultAuthor,
			string DefaultProvenance,bool URLOnly,int IntervalTime)
		{
			// 与其它配置的新闻来源重复时引发 RepeatException，页面据此提示。
			foreach(PickConfigInfo Info in GetConfig())
				if(Info.ID!=ID && string.Compare(Info.FromURL,FromURL,true)==0)
					throw new Alrolix.RepeatException("重名新闻来源已经存在。");
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=DataBaseConnection;
			// The same layout as in AddPickConfig, with the configuration ID added after the user
			// ID.
			cmd.CommandText="TWMP_PickConfig_ModifyPickConfig " +
				((UserID==Guid.Empty)?"NULL":"'" + UserID.ToString() + "'") +
				", '" + ID.ToString() + "'" +
				", '" + NewsClassID.ToString() + 
				"', @FromURL, @URLPrefix, @URLListBlockRegularExpressions, @URLRegularExpressions" +
				", @SubjectRegularExpressions, @BodyRegularExpressions, @AuthorRegularExpressions" +
				", @PushTimeRegularExpressions, @ProvenanceRegularExpressions, @DefaultAuthor, @DefaultProvenance" +
				", " + ((URLOnly)?"1":"0") +
				", " + IntervalTime.ToString();
			AddPickConfigTextParameters(cmd,FromURL,URLPrefix,URLListBlockRegularExpressions,URLRegularExpressions,
				SubjectRegularExpressions,BodyRegularExpressions,AuthorRegularExpressions,PushTimeRegularExpressions,
				ProvenanceRegularExpressions,DefaultAuthor,DefaultProvenance);
			cmd.ExecuteNonQuery();
		}
		#endregion
		#region 设置采集配置文本参数
		/// <summary>
		/// Shared by AddPickConfig and ModifyPickConfig so both commands get the same eleven named
		/// text parameters. A C# null is passed as an empty string, so the value stored is ""
		/// rather than database NULL.
		/// </summary>
		private static void AddPickConfigTextParameters(SqlCommand cmd,string FromURL,string URLPrefix,
			string URLListBlockRegularExpressions,string URLRegularExpressions,
			string SubjectRegularExpressions,string BodyRegularExpressions,
			string AuthorRegularExpressions,string PushTimeRegularExpressions,
			string ProvenanceRegularExpressions,string DefaultAuthor,string DefaultProvenance)
		{
			cmd.Parameters.AddWithValue("@FromURL", FromURL ?? "");
			cmd.Parameters.AddWithValue("@URLPrefix", URLPrefix ?? "");
			cmd.Parameters.AddWithValue("@URLListBlockRegularExpressions", URLListBlockRegularExpressions ?? "");
			cmd.Parameters.AddWithValue("@URLRegularExpressions", URLRegularExpressions ?? "");
			cmd.Parameters.AddWithValue("@SubjectRegularExpressions", SubjectRegularExpressions ?? "");
			cmd.Parameters.AddWithValue("@BodyRegularExpressions", BodyRegularExpressions ?? "");
			cmd.Parameters.AddWithValue("@AuthorRegularExpressions", AuthorRegularExpressions ?? "");
			cmd.Parameters.AddWithValue("@PushTimeRegularExpressions", PushTimeRegularExpressions ?? "");
			cmd.Parameters.AddWithValue("@ProvenanceRegularExpressions", ProvenanceRegularExpressions ?? "");
			cmd.Parameters.AddWithValue("@DefaultAuthor", DefaultAuthor ?? "");
			cmd.Parameters.AddWithValue("@DefaultProvenance", DefaultProvenance ?? "");
		}
		#endregion
		#region 修改采集配置采集成功条目数（TWMP_PickConfig_AddCount）
		/// <summary>
		/// 修改采集配置采集成功条目数
		/// </summary>
		/// <param name="ID">采集配置ID</param>
		/// <param name="Count">要增加的计数</param>
		private void AddCount(Guid ID,int Count)
		{
			System.Data.SqlClient.SqlCommand cmd=new System.Data.SqlClient.SqlCommand();
			cmd.Connection=DataBaseConnection;
			// Count is added by the procedure; callers in this class pass it only when it is
			// greater than zero.
			cmd.CommandText="TWMP_PickConfig_AddCount '" + ID.ToString() + "', " + Count.ToString();
			cmd.ExecuteNonQuery();
		}
		#endregion
		#region 删除采集配置（TWMP_PickConfig_RemovePickConfig）
		/// <summary>
		/// 删除采集配置
		/// </summary>
		/// <param name="ID">采集配置ID</param>
		public void RemovePickConfig(Guid ID)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=DataBaseConnection;
			// Unlike the add and modify methods, removal runs no check in this method first; any
			// permission or existence rule lies in the procedure.
			cmd.CommandText="TWMP_PickConfig_RemovePickConfig " +
				((UserID==Guid.Empty)?"NULL":"'" + UserID.ToString() + "'") +
				", '" + ID.ToString() + "'";
			cmd.ExecuteNonQuery();
		}
		#endregion
		#region 刷新采集配置最后一次采集时间（TWMP_PickConfig_RefreshLastPickTime）
		/// <summary>
		/// 刷新采集配置最后一次采集时间
		/// </summary>
		/// <param name="ID">采集配置ID</param>
		private void RefreshLastPickTime(Guid ID)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=DataBaseConnection;
			cmd.CommandText="TWMP_PickConfig_RefreshLastPickTime '" + ID.ToString() + "'";
			cmd.ExecuteNonQuery();
		}
		#endregion

		#region 启动采集工作
		/// <summary>
		/// 启动采集工作
		/// </summary>
		/// <param name="ID">采集配置ID</param>
		public void PickNews(Guid ID)
		{
			// News runs on the same connection under the system user, so every news insert uses
			// this object's open connection.
			News news = new News(DataBaseConnection,Alrolix.Website.User.User._System);
			PickConfigInfo configInfo = GetConfig(ID);
			// The last-pick time is refreshed before any fetching, so it is updated even when the
			// source list fails or an exception ends the run.
			RefreshLastPickTime(configInfo.ID);
			// A configuration with no source URL or no URL pattern is skipped with only its time
			// refreshed.
			if(configInfo.FromURL!="" && configInfo.URLRegularExpressions!="")
			{
				//开始采集
				PickNewsListFromURL pnURL=new PickNewsListFromURL(configInfo.URLListBlockRegularExpressions,configInfo.URLRegularExpressions,configInfo.URLPrefix);
				// Success is checked instead of catching here; a failed list leaves the counter
				// untouched.
				pnURL.ResolverNewsList(configInfo.FromURL);
				if(pnURL.Success==true)
				{
					int numPickCount=0;
					// URL-only mode stores just the list subject and link, with the current time
					// and no body.
					if(configInfo.URLOnly==true)
					{
						foreach(PickNewsListFromURL.ShortNewsInfo info in pnURL.NewsInfoList)
						{
							// The duplicate test here is by URL, while full-article mode below
							// tests by subject.
							if(info.Subject!="" && !news.HasNewsWithURL(info.URL))  //新闻标题不能为空且新闻不能重复
							{
								news.AddNews(configInfo.NewsClassID,info.Subject,System.Drawing.Color.Empty,"","","","","",DateTime.Now,"","[新闻采集系统]",info.URL,new DependentNewsAssembly(),false,true);
								numPickCount++;
							}
							else
							{
								// The first empty subject or already-stored URL ends the whole
								// list. For example, with five items where the third is already
								// stored, two are added and AddCount receives 2.
								break;
							}
						}
					}
					else
					{
						// One resolver is reused for every item on the list, with the configured
						// defaults for author and provenance.
						PickNewsInfoFromURL pnInfo =new PickNewsInfoFromURL(configInfo.SubjectRegularExpressions,configInfo.BodyRegularExpressions,configInfo.AuthorRegularExpressions,configInfo.PushTimeRegularExpressions,configInfo.ProvenanceRegularExpressions,configInfo.DefaultAuthor,configInfo.DefaultProvenance);
						foreach(PickNewsListFromURL.ShortNewsInfo info in pnURL.NewsInfoList)
						{
							if(info.Subject!="")  //新闻标题不能为空
							{
								// Unlike PickNewsNoiseless, no exception from ResolverNewsInfo is
								// caught here, so it ends the run and the items added so far are
								// not counted.
								pnInfo.ResolverNewsInfo(info.URL);
								if(pnInfo.Success==true)
								{
									if(pnInfo.NewsInfo.Subject!="" && !news.HasNewsWithSubject(pnInfo.NewsInfo.Subject))  //新闻标题不能重复
									{
										news.AddNews(configInfo.NewsClassID,pnInfo.NewsInfo.Subject,System.Drawing.Color.Empty,"","","","",pnInfo.NewsInfo.Body,pnInfo.NewsInfo.CreateTime,pnInfo.NewsInfo.Provenance,pnInfo.NewsInfo.Author,"",new DependentNewsAssembly(),false,true);
										numPickCount++;
									}
									else
									{
										// In full-article mode, an empty list subject or a page
										// that fails to resolve, or whose patterns find no subject
										// or body, only skips that item. A subject already stored,
										// or an empty one where no subject pattern is set, stops
										// the whole list.
										break;
									}
								}
							}
						}
					}
					// When nothing new was stored, the count procedure is not called.
					if(numPickCount>0)
					{
						AddCount(configInfo.ID,numPickCount);
					}
				}
			}
		}
		/// <summary>
		/// 启动采集工作（无保存静态方法，缺点：无法显示采集过程）
		/// </summary>
		/// <param name="maxPickCount">最大采集数量</param>
		public static void PickNewsNoiseless(int maxPickCount)
		{
			// The outer catch drops every exception, including failures from CreateConnection or
			// Open, so the caller learns nothing of errors.
			try
			{
			// The static method builds its own connection and instance, then calls the private
			// members through pc.
			SqlConnection conn = Alrolix.Website.Define.CreateConnection();
			PickConfig pc = new PickConfig(conn);
			News news = new News(conn,Alrolix.Website.User.User._System);
			PickConfigInfo[] configInfo;
			// The connection opens before the inner try, so if Open fails the finally below never
			// runs.
			conn.Open();
			try
			{
				// The whole list is read and its reader closed before the loop begins, which
				// leaves the connection free for the commands issued inside it.
				configInfo = pc.GetConfigWithLastPickTime();
				int numPick = 0;
				foreach(PickConfigInfo Info in configInfo)
				{
					// Every configuration has its time refreshed as it is reached, including the
					// ones skipped for an empty URL or pattern, until the cap stops the loop.
					pc.RefreshLastPickTime(Info.ID);
					if(Info.FromURL!="" && Info.URLRegularExpressions!="")
					{
						//开始采集
						PickNewsListFromURL pnURL=new PickNewsListFromURL(Info.URLListBlockRegularExpressions,Info.URLRegularExpressions,Info.URLPrefix);
						pnURL.ResolverNewsList(Info.FromURL);
						if(pnURL.Success == true)
						{
							int numPickCount=0;
							if(Info.URLOnly == true)
							{
								foreach(PickNewsListFromURL.ShortNewsInfo info in pnURL.NewsInfoList)
								{
									if(info.Subject!="" && !news.HasNewsWithURL(info.URL))  //新闻标题不能为空且新闻不能重复
									{
										news.AddNews(Info.NewsClassID,info.Subject,System.Drawing.Color.Empty,"","","","","",DateTime.Now,"","[新闻采集系统]",info.URL,new DependentNewsAssembly(),false,true);
										numPickCount++;
									}
									else
									{
										break;
									}
								}
							}
							else
							{
								PickNewsInfoFromURL pnInfo =new PickNewsInfoFromURL(Info.SubjectRegularExpressions,Info.BodyRegularExpressions,Info.AuthorRegularExpressions,Info.PushTimeRegularExpressions,Info.ProvenanceRegularExpressions,Info.DefaultAuthor,Info.DefaultProvenance);
								foreach(PickNewsListFromURL.ShortNewsInfo info in pnURL.NewsInfoList)
								{
									if(info.Subject!="")  //新闻标题不能为空
									{
										try
										{
										// Any exception from resolving one page is dropped, and
										// the loop goes on to check Success.
										pnInfo.ResolverNewsInfo(info.URL);
										}
										catch //忽略异常并继续处理下一条新闻
										{
										}
										if(pnInfo.Success==true)
										{
											if(pnInfo.NewsInfo.Subject!="" && !news.HasNewsWithSubject(pnInfo.NewsInfo.Subject))  //新闻标题不能重复
											{
												news.AddNews(Info.NewsClassID,pnInfo.NewsInfo.Subject,System.Drawing.Color.Empty,"","","","",pnInfo.NewsInfo.Body,pnInfo.NewsInfo.CreateTime,pnInfo.NewsInfo.Provenance,pnInfo.NewsInfo.Author,"",new DependentNewsAssembly(),false,true);
												numPickCount++;
											}
											else
											{
												// Either an empty resolved subject or a subject
												// already stored ends this source's list, but the
												// outer loop then moves on to the next
												// configuration.
												break;
											}
										}
									}
								}
							}
							if(numPickCount>0)
							{
								pc.AddCount(Info.ID,numPickCount);
							}
						}
						// Only configurations with a URL and a pattern count toward the cap,
						// whether or not their list resolved.
						numPick++;
						// int.MaxValue means no cap. With maxPickCount 3, the loop stops after the
						// third qualifying configuration; a value of 0 or less still lets one
						// through, because the check runs after the increment.
						if(maxPickCount != int.MaxValue && numPick >= maxPickCount)
						{
							break;
						}
					}
				}
			}
			finally
			{
				// The connection closes even when a query or news insert throws, before the outer
				// catch drops the exception.
				conn.Close();
			}
			}
			catch
			{
			}
		}
		#endregion

		#endregion
	}
}
