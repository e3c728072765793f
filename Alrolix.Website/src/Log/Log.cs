/*
 * Reads and writes system log records and log settings through SQL Server stored procedures. Each
 * method builds a text command whose first argument is the acting user held in UserID, or NULL
 * when that is Guid.Empty. A Log wraps one SqlConnection, either created from a connection string
 * or taken from the caller. Open must succeed before any query or update method runs, and Close
 * ends the session. Query methods turn reader rows into LogInfo objects and close the reader in a
 * finally block, while the setting getters fall back to fixed defaults when the procedure returns
 * no row.
 */
namespace Alrolix.Website.Log
{
	#region Log 类
	/// <summary>
	/// 添加到系统日志中的操作记录
	/// </summary>
	public class Log
	{
		/// <summary>
		/// 网站数据访问连接
		/// </summary>
		private System.Data.SqlClient.SqlConnection DataBaseConnection = null;
		/// <summary>
		/// 执行的用户标志
		/// </summary>
		private System.Guid _UserID = Website.User.User.Guest;
		/// <summary>
		/// 执行的用户标志
		/// </summary>
		public System.Guid UserID
		{
			get
			{
				return this._UserID;
			}
			set
			{
				this._UserID = value;
			}
		}//public System.Guid UserID

		/// <summary>
		/// 初始化System.Data.SqlClient.SqlConnection的新实例
		/// </summary>
		/// <param name="ConnectionString">System.Data.SqlClient.SqlConnection连接字符串</param>
		public Log(string ConnectionString)
		{
			// A Log built from a string owns a fresh connection that starts closed, so callers
			// must call Open before any command.
			DataBaseConnection=new System.Data.SqlClient.SqlConnection(ConnectionString);
		}//public Log(string ConnectionString)
		/// <summary>
		/// 初始化System.Data.SqlClient.SqlConnection的新实例
		/// </summary>
		/// <param name="Connection">数据库连接</param>
		public Log(System.Data.SqlClient.SqlConnection Connection)
		{
			// The caller's connection object is used as is, so Close here also closes it for the
			// caller, and its open state is whatever the caller left.
			DataBaseConnection=Connection;
		}//public Log(System.Data.SqlClient.SqlConnection Connection)
		/// <summary>
		/// 初始化System.Data.SqlClient.SqlConnection的新实例
		/// </summary>
		/// <param name="ConnectionString">System.Data.SqlClient.SqlConnection连接字符串</param>
		/// <param name="UserID">执行的用户标志</param>
		public Log(string ConnectionString,System.Guid UserID)
		{
			DataBaseConnection=new System.Data.SqlClient.SqlConnection(ConnectionString);
			// Replaces the default acting user; passing Guid.Empty makes every procedure call send
			// NULL as its first argument.
			this._UserID=UserID;
		}//public Log(string ConnectionString,System.Guid UserID)
		/// <summary>
		/// 初始化System.Data.SqlClient.SqlConnection的新实例
		/// </summary>
		/// <param name="Connection">数据库连接</param>
		/// <param name="UserID">执行的用户标志</param>
		public Log(System.Data.SqlClient.SqlConnection Connection,System.Guid UserID)
		{
			DataBaseConnection=Connection;
			this._UserID=UserID;
		}//public Log(System.Data.SqlClient.SqlConnection Connection,System.Guid UserID)
		/// <summary>
		/// 打开数据库连接。
		/// </summary>
		public void Open()
		{
			try
			{
				// SqlConnection.Open throws InvalidOperationException when the connection is
				// already open, so catching it lets Open be called more than once; any other
				// failure, such as a login or network error, is rethrown unchanged below.
				this.DataBaseConnection.Open();
			}
			catch(System.InvalidOperationException)//已经成功打开过，不处理异常。
			{}
			catch
			{
				throw;
			}
		}//public void Open()

		/// <summary>
		/// 关闭数据连接。
		/// </summary>
		public void Close()
		{
			// Only a null connection is skipped; SqlConnection.Close on a connection that is
			// already closed does nothing, so repeated calls do not throw.
			if(this.DataBaseConnection!=null)
			{	this.DataBaseConnection.Close();
			}
		}//public void Close()

		#region GetLog(System.Guid ID)
		/// <summary>
		/// 获取制定标志的日志
		/// </summary>
		/// <param name="ID"></param>
		/// <returns>标志为ID的日志，如果日志不存在则返回null。</returns>
		public LogInfo GetLog(System.Guid ID)
		{
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader Reader=null;
			Command.Connection=this.DataBaseConnection;
			// With UserID equal to Guid.Empty the text reads TWMP_Log_GetLog NULL, 'id', where
			// both Guids are in their standard hyphenated form.
			Command.CommandText="TWMP_Log_GetLog "+
				((this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'")+
				", '"+ID.ToString()+"'";
			// The connection must already be open, or ExecuteReader throws
			// InvalidOperationException; the reader is created before the try, so a failed call
			// leaves nothing to close.
			Reader=Command.ExecuteReader();
			try
			{
				// Only the first row is read, and any further rows are ignored.
				if(Reader.Read())
				{
					// Guids are rebuilt from each column's text and Time is parsed from its string
					// form. The LogType cast unboxes the column value, so the value must be stored
					// as the enum's underlying integer type or the cast throws
					// InvalidCastException.
					return new LogInfo(
						new System.Guid(Reader["ID"].ToString()),
						new System.Guid(Reader["UserID"].ToString()),
						Reader["UserName"].ToString(),
						System.DateTime.Parse(Reader["Time"].ToString()),
						(LogType)Reader["LogType"],
						Reader["Log"].ToString()
					);
				}
			}
			finally
			{Reader.Close();}
			// Reached when no row came back; the finally block has already closed the reader.
			return null;
		}//public LogInfo GetLog(System.Guid ID)
		#endregion//GetLog(System.Guid ID)

		#region SearchLogPage(System.Guid UserID,string UserName,System.DateTime BeginTime,System.DateTime EndTime,LogSearchType LogType,int PageIndex,int PageSize,LogSortFieldType OrderField,bool Order,out int RecordsCount,out int PageCount)
		/// <summary>
		/// 获取制定标志的日志
		/// </summary>
		/// <param name="UserID">系统日志用户,如果不想筛选用户则为Guid.Empty。</param>
		/// <param name="UserName">系统日志用户名称,如果不想筛选用户名称则为Null或String.Empty("")。</param>
		/// <param name="BeginTime">搜索的开始时间</param>
		/// <param name="EndTime">搜索的结束时间</param>
		/// <param name="LogType">日志类型</param>
		/// <param name="PageIndex">显示项目的页索引</param>
		/// <param name="PageSize">一页中显示记录的条数</param>
		/// <param name="OrderField">搜索的记录排序字段</param>
		/// <param name="Order">搜索Order字段指定的记录排序方式。True：升序；False：降序</param>
		/// <param name="RecordsCount">输出满足条件总记录条数</param>
		/// <param name="PageCount">输出满足条件总页数</param>
		/// <returns>PageSize条件范围内的PageIndex现在那个日志，PageSize为负数则查看全部日志</returns>
		public LogInfo[] SearchLogPage(System.Guid UserID,string UserName,System.DateTime BeginTime,System.DateTime EndTime,LogSearchType LogType,int PageIndex,int PageSize,LogSortFieldType OrderField,bool Order,out int RecordsCount,out int PageCount)
		{
			// Both out values are zeroed first so they stay 0 when the procedure returns no second
			// result set or that set has no row.
			RecordsCount=0;
			PageCount=0;
			System.Collections.ArrayList LogArrayList=new System.Collections.ArrayList();
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader Reader=null;
			Command.Connection=this.DataBaseConnection;
			string CommandText="";
			// Arguments are positional (acting user, filter user, user name, begin time, end time,
			// log type, page index, page size, sort clause), so this order must match the
			// procedure's parameter list.
			CommandText+="TWMP_Log_SearchLogPage "+((this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'");
			CommandText+=", "+((UserID==System.Guid.Empty)?"NULL":"'"+UserID.ToString()+"'");
			// A null or empty name becomes NULL; any other name is passed as the @UserName
			// parameter instead of being written into the command text.
			CommandText+=", "+((UserName==null || UserName == "")?"NULL":"@UserName");
			if(UserName!=null && UserName!="")
			{	Command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName",UserName));	}
			// DateTime.MinValue and DateTime.MaxValue are sentinels for an open start or end and
			// are sent as NULL. Other times are sent in the sortable ISO 8601 form, which the
			// database reads the same way whatever its date setting.
			CommandText+=", "+((BeginTime==System.DateTime.MinValue)?"NULL":"'"+BeginTime.ToString("s")+"'");
			CommandText+=", "+((EndTime==System.DateTime.MaxValue)?"NULL":"'"+EndTime.ToString("s")+"'");
			// LogSearchType.All means no type filter and becomes NULL; any other value is sent as
			// its integer.
			CommandText+=", "+((LogType==LogSearchType.All)?"NULL":((int)LogType).ToString());
			// Page values go in as plain integers with no range check here; for example, PageIndex
			// 2 and PageSize 20 append ', 2, 20'.
			CommandText+=", "+PageIndex.ToString()+", "+PageSize.ToString();
			// Turns the sort field and Order (true for ascending, false for descending) into a
			// quoted clause, for example '[Time] DESC'. None sends NULL whichever way Order
			// points, and an unlisted value appends no sort argument at all.
			switch(OrderField)
			{
				case LogSortFieldType.None:
					if(Order==true)
					{	CommandText+=", NULL";	}
					else
					{	CommandText+=", NULL";	}
					break;
				case LogSortFieldType.ID:
					if(Order==true)
					{	CommandText+=", '[ID] ASC'";	}
					else
					{	CommandText+=", '[ID] DESC'";	}
					break;
				case LogSortFieldType.UserID:
					if(Order==true)
					{	CommandText+=", '[UserID] ASC'";	}
					else
					{	CommandText+=", '[UserID] DESC'";	}
					break;
				case LogSortFieldType.UserName:
					if(Order==true)
					{	CommandText+=", '[UserName] ASC'";	}
					else
					{	CommandText+=", '[UserName] DESC'";	}
					break;
				case LogSortFieldType.Time:
					if(Order==true)
					{	CommandText+=", '[Time] ASC'";	}
					else
					{	CommandText+=", '[Time] DESC'";	}
					break;
				case LogSortFieldType.LogType:
					if(Order==true)
					{	CommandText+=", '[LogType] ASC'";	}
					else
					{	CommandText+=", '[LogType] DESC'";	}
					break;
				default:
					break;
			}//switch(OrderField)
			Command.CommandText=CommandText;
			Reader=Command.ExecuteReader();
			try
			{
				// The first result set holds the requested page, mapped row by row into LogInfo
				// objects the same way GetLog does.
				while(Reader.Read())
				{
					LogArrayList.Add(
						new LogInfo(
							new System.Guid(Reader["ID"].ToString()),
							new System.Guid(Reader["UserID"].ToString()),
							Reader["UserName"].ToString(),
							System.DateTime.Parse(Reader["Time"].ToString()),
							(global::Alrolix.Website.Log.LogType)Reader["LogType"],
							Reader["Log"].ToString()
						)
					);
				}//while(Reader.Read())
				// The second result set carries the totals in the RecordsCount and PageCount
				// columns, and only its first row is read.
				if(Reader.NextResult())
				{
					if(Reader.Read())
					{
						RecordsCount=int.Parse(Reader["RecordsCount"].ToString());
						PageCount=int.Parse(Reader["PageCount"].ToString());
					}//if(Reader.Read())
				}//if(Reader.NextResult())
			}
			finally
			{Reader.Close();}
			// Copies the list into a typed LogInfo array, which is empty when the page has no
			// rows.
			return (LogInfo[])LogArrayList.ToArray(typeof(LogInfo));
		}//public LogInfo[] SearchLogPage(System.Guid UserID,string UserName,System.DateTime BeginTime,System.DateTime EndTime,LogSearchType LogType,int PageIndex,int PageSize,LogSortFieldType OrderField,bool Order,out int RecordsCount,out int PageCount)
		#endregion//SearchLogPage(System.Guid UserID,string UserName,System.DateTime BeginTime,System.DateTime EndTime,LogSearchType LogType,int PageIndex,int PageSize,LogSortFieldType OrderField,bool Order,out int RecordsCount,out int PageCount)

		/// <summary>
		/// 添加制定日志内容到系统服务日志结尾（如果日志服务处于开启状态）
		/// </summary>
		/// <param name="UserID">产生日志用户标示</param>
		/// <param name="UserName">产生日志的用户名称</param>
		/// <param name="LogType">用户执行操作类型</param>
		/// <param name="Log">用户操作类型的描述</param>
		public void AddLog(System.Guid UserID,string UserName,LogType LogType,string Log)
		{
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			Command.Connection=this.DataBaseConnection;
			// Unlike the other methods, the first Guid here comes from the UserID argument, not
			// from the instance property.
			Command.CommandText="TWMP_Log_AddLog '"+
				UserID.ToString()+"', @UserName, "+
				((int)LogType).ToString()+", @Log";
			// UserName must not be null, because calling ToString on null throws
			// NullReferenceException; a null Log, by contrast, is sent as an empty string.
			Command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName",UserName.ToString()));
			Command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Log",Log==null?"":Log));
			Command.ExecuteNonQuery();
		}//public void AddLog(System.Guid UserID,string UserName,LogType LogType,string Log)

		/// <summary>
		/// 删除指定的日志记录
		/// </summary>
		/// <param name="ID">日志记录标示</param>
		public void RemoveLog(System.Guid ID)
		{
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			Command.Connection=this.DataBaseConnection;
			Command.CommandText="TWMP_Log_RemoveLog "+
				((this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'")+", '"+
				ID.ToString()+"'";
			Command.ExecuteNonQuery();
		}//public void RemoveLog(System.Guid ID)
		/// <summary>
		/// 删除指定时间之前的日志
		/// </summary>
		/// <param name="Time">日志中的时间（如果日志中的时间小于等于该时间则被删除）</param>
		public void RemoveLog(System.DateTime Time)
		{
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			Command.Connection=this.DataBaseConnection;
			// Time is written with DateTime.ToString(), which uses the current culture's general
			// format rather than the 's' form used by SearchLogPage, so the database must accept
			// that format.
			Command.CommandText="TWMP_Log_RemoveLogBeforeTime "+
				((this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'")+", '"+
				Time.ToString()+"'";
			Command.ExecuteNonQuery();
		}//public void RemoveLog(System.DateTime Time)
		/// <summary>
		/// 删除所有日志
		/// </summary>
		public void RemoveAllLog()
		{
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			Command.Connection=this.DataBaseConnection;
			Command.CommandText="TWMP_Log_RemoveAllLog "+((this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'");
			Command.ExecuteNonQuery();
		}//public void RemoveAllLog()
		/// <summary>
		/// 获取日志保存时限
		/// </summary>
		/// <returns>日志保存时限</returns>
		public int GetRetainSpan()
		{
			// 90 is returned when the procedure yields no row. Otherwise the LogValue column of
			// the first row is parsed as an int, and text that is not a number throws
			// FormatException.
			int Span=90;
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader Reader=null;
			Command.Connection=this.DataBaseConnection;
			Command.CommandText="TWMP_Log_GetRetainSpan "+((this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'");
			Reader=Command.ExecuteReader();
			try
			{
				if(Reader.Read())
				{	Span=int.Parse(Reader["LogValue"].ToString());}
			}
			finally
			{Reader.Close();}
			return Span;
		}//public int GetRetainSpan()
		/// <summary>
		/// 设置日志保存时限
		/// </summary>
		/// <param name="rs">新设日志保存时限</param>
		public void SetRetainSpan(int rs)
		{
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			Command.Connection=this.DataBaseConnection;
			// rs is appended as an integer literal, for example 30 gives ', 30', with no range
			// check here.
			Command.CommandText="TWMP_Log_SetRetainSpan "+((this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'")+", "+rs.ToString();
			Command.ExecuteNonQuery();
		}//public void SetRetainSpan(int rs)
		/// <summary>
		/// 获取日志保存配置状态 ( "NewRegUsers"新用户列表,"UsersExceptionLog"用户异常情况,"NetProductExceptionLog"网络产品异常情况,"SystemExceptionLog"系统异常情况)
		/// </summary>
		/// <param name="Name">状态名称 ( "NewRegUsers"新用户列表,"UsersExceptionLog"用户异常情况,"NetProductExceptionLog"网络产品异常情况,"SystemExceptionLog"系统异常情况)</param>
		/// <returns>对应日志是否保存</returns>
		public bool GetSaveConfig(string Name)
		{
			// Defaults to true, so a setting with no row counts as saved.
			bool SaveFlag=true;
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader Reader=null;
			Command.Connection=this.DataBaseConnection;
			Command.CommandText="TWMP_Log_GetSaveConfig "+((this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'")+", @Name";
			// A null Name is sent as an empty string, the same rule SetSaveConfig and
			// RemoveSaveConfig apply, so all three pass the same value for it.
			Command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Name",Name==null?"":Name));
			Reader=Command.ExecuteReader();
			try
			{
				if(Reader.Read())
				{
					// bool.Parse accepts only True or False, in any letter case; other text such
					// as 1 throws FormatException.
					SaveFlag=bool.Parse(Reader["Value"].ToString());
				}
			}
			finally
			{Reader.Close();}
			return SaveFlag;
		}//public bool GetSaveConfig(string Name)
		/// <summary>
		/// 设置系统配置状态 ("NewRegUsers"新用户列表,"UsersExceptionLog"用户异常情况,"NetProductExceptionLog"网络产品异常情况,"SystemExceptionLog"系统异常情况)
		/// </summary>
		/// <param name="Name">状态名称 ("NewRegUsers"新用户列表,"UsersExceptionLog"用户异常情况,"NetProductExceptionLog"网络产品异常情况,"SystemExceptionLog"系统异常情况)</param>
		/// <param name="Value">状态名称对应的状态值</param>
		public void SetSaveConfig(string Name,bool Value)
		{
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			Command.Connection=this.DataBaseConnection;
			// Value is sent as the literal 1 or 0.
			Command.CommandText="TWMP_Log_SetSaveConfig "+((this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'")+", @Name, "+(Value==true?"1":"0");
			Command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Name",Name==null?"":Name));
			Command.ExecuteNonQuery();
		}//public void SetSaveConfig(string Name,bool Value)

		/// <summary>
		/// 删除日志配置信息
		/// </summary>
		/// <param name="Name">状态名称 ("NewRegUsers"新用户列表,"UsersExceptionLog"用户异常情况,"NetProductExceptionLog"网络产品异常情况,"SystemExceptionLog"系统异常情况)</param>
		public void RemoveSaveConfig(string Name)
		{
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			Command.Connection=this.DataBaseConnection;
			Command.CommandText="TWMP_Log_RemoveSaveConfig "+((this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'")+", @Name";
			Command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Name",Name==null?"":Name));
			Command.ExecuteNonQuery();
		}//public void RemoveSaveConfig(string Name)
	}//public class Log
	#endregion//Log 类
}//namespace Alrolix.Website.Log
