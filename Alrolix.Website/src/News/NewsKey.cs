/*
 * Reads and edits news keywords by sending text commands that call TWMP_NewsKey_ stored procedures
 * over one SqlConnection held for the object's life, turning each row's ID, KeyName, KeyUrl and
 * Declaration columns into NewsKeyInfo objects. Open has to be called before any query and Close
 * afterwards; none of the query or write methods opens the connection itself. Each reader is
 * closed in a finally block before its method returns, so the next command can run on the same
 * connection. Add and Modify first read the whole keyword list to reject names that match ignoring
 * letter case.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;

namespace Alrolix.Website.News
{
	/// <summary>
	/// 新闻分类的关键词
	/// </summary>
	public class NewsKey
	{

		/// <summary>
		/// Either created here from a connection string or handed in by the caller; Close closes it
		/// in both cases, including a connection the caller still uses elsewhere.
		/// </summary>
		SqlConnection DataBaseConnection=null;


		/// <summary>
		/// 用户ID，用于数据库修改新闻关键词
		/// </summary>
		private Guid _UserID=Alrolix.Website.User.User.Guest;


		/// <summary>
		/// 用户ID，用于数据库修改新闻关键词
		/// </summary>
		public Guid UserID
		{
			// Defaults to the Guest ID; when set to Guid.Empty the write methods send the literal
			// NULL in place of a quoted Guid.
			set{this._UserID=value;}
			get{return this._UserID;}
		}


		#region 构造方法

		/// <summary>
		/// 构造方法
		/// </summary>
		public NewsKey(string ConnectionString)
		{
			DataBaseConnection=new SqlConnection(ConnectionString);
		}

		/// <summary>
		/// 构造方法
		/// </summary>
		public NewsKey(SqlConnection Connection)
		{
			DataBaseConnection=Connection;
		}

		/// <summary>
		/// 构造方法
		/// </summary>
		public NewsKey(string ConnectionString, Guid UserID)
		{
			this.DataBaseConnection=new SqlConnection(ConnectionString);
			this._UserID=UserID;
		}

		/// <summary>
		/// 构造方法
		/// </summary>
		public NewsKey(SqlConnection Connection, Guid UserID)
		{
			this.DataBaseConnection=Connection;
			this._UserID=UserID;
		}

		#endregion


		/// <summary>
		/// 打开连接
		/// </summary>
		public void Open()
		{
			try
			{
				this.DataBaseConnection.Open();
			}
			catch(InvalidOperationException)
			{
				//当对象已经打开时会引发这个错误，而这时不需要做任何操作。
			}
			catch
			{
				// Any exception other than InvalidOperationException is rethrown unchanged.
				throw;
			}
		}

		/// <summary>
		/// 关闭连接
		/// </summary>
		public void Close()
		{
			// Closing an already closed SqlConnection does not throw, so repeated calls are
			// allowed.
			if(this.DataBaseConnection!=null) this.DataBaseConnection.Close();
		}

		/// <summary>
		/// 获取新闻关键词信息。
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public NewsKeyInfo GetNewsKey(Guid ID)
		{
			SqlCommand Command=new SqlCommand();
			SqlDataReader dr=null;

			Command.Connection=DataBaseConnection;
			Command.CommandText="TWMP_NewsKey_GetNewsKey '"+ID.ToString()+"'";


			// ExecuteReader needs the connection already open through Open.
			dr=Command.ExecuteReader();
			NewsKeyInfo Result=null;
			try
			{
				// Only the first row is used; with no row the method returns null, which
				// ModifyNewsKey takes to mean the key is gone.
				if(dr.Read())
				{
					// The ID column goes through ToString and the Guid constructor, so a NULL ID
					// value becomes an empty string and throws FormatException.
					Result=new NewsKeyInfo(
						new Guid(dr["ID"].ToString()),//ID
						dr["KeyName"].ToString(),//关键词名称
						dr["KeyUrl"].ToString(),//关键词链接地址
						dr["Declaration"].ToString()//声明
						);
				}
			}
			finally
			{
				dr.Close();
			}
			return Result;		
		}

		/// <summary>
		/// 获取所有新闻关键词信息。
		/// </summary>
		/// <returns></returns>
		public NewsKeyInfo[] GetNewsKey()
		{
			SqlCommand Command=new SqlCommand();
			SqlDataReader dr=null;

			Command.Connection=DataBaseConnection;
			ArrayList Result=new ArrayList();
			Command.CommandText="TWMP_NewsKey_GetAllNewsKey";

			dr=Command.ExecuteReader();
			try
			{
				while(dr.Read())
				{
					NewsKeyInfo info=new NewsKeyInfo(
						new Guid(dr["ID"].ToString()),//ID
						dr["KeyName"].ToString(),//关键词名称
						dr["KeyUrl"].ToString(),//关键词链接地址
						dr["Declaration"].ToString()//声明
						);
					Result.Add(info);
				}
			}
			finally
			{
				dr.Close();
			}
			// An empty array, not null, is returned when the procedure yields no rows.
			return (NewsKeyInfo[])Result.ToArray(typeof(NewsKeyInfo));		
		}

		/// <summary>
		/// 搜索新闻关键词信息。
		/// </summary>
		/// <param name="SearchKeyword">搜索条件。</param>
		/// <param name="startRecord">起始索引。</param>
		/// <param name="Count">输出记录条数。</param>
		/// <returns></returns>
		public NewsKeyInfo[] SearchNewsKey(string SearchKeyword, int startRecord, int Count)
		{
			ArrayList Result=new ArrayList();
			SqlCommand Command=new SqlCommand();
			SqlDataReader dr=null;

			Command.Connection=DataBaseConnection;
			string cmdText="TWMP_NewsKey_SearchNewsKey ";
			// Null and empty text both become the SQL literal NULL; a real keyword is bound as an
			// NVarChar parameter.
			if(SearchKeyword!=null && SearchKeyword!="")
			{
				cmdText+="@SearchKeyword";//SearchKeyword
				Command.Parameters.Add("@SearchKeyword", SqlDbType.NVarChar).Value=SearchKeyword;
			}
			else
				cmdText+="NULL";
			// Arguments are positional: keyword, start, count, then a NULL field list. Example:
			// SearchNewsKey(null, 20, 10) sends TWMP_NewsKey_SearchNewsKey NULL, 20, 10, NULL.
			cmdText+=", "+startRecord.ToString();//startRecord
            // int.MaxValue is treated as no limit and is sent as NULL instead of the number.
            if (Count == int.MaxValue)
                cmdText += ", NULL";
			else
				cmdText+=", "+Count.ToString();//Count
			cmdText+=", NULL";//fileds为null

			Command.CommandText=cmdText;
			dr=Command.ExecuteReader();
			try
			{
				while(dr.Read())
				{
					Result.Add(new NewsKeyInfo(
						new Guid(dr["ID"].ToString()),//ID
						dr["KeyName"].ToString(),//关键词名称
						dr["KeyUrl"].ToString(),//关键词链接地址
						dr["Declaration"].ToString()//声明
						));
				}
			}
			finally
			{
				dr.Close();
			}
			return (NewsKeyInfo[])Result.ToArray(typeof(NewsKeyInfo));		
		}

		/// <summary>
		/// 搜索用户-以分页方式。
		/// </summary>
		/// <param name="SearchKeyword">搜索条件。</param>
		/// <param name="PageIndex">页索引。</param>
		/// <param name="PageSize">页大小。</param>
		/// <param name="RecordsCount">返回：积录总数。</param>
		/// <param name="PageCount">返回：总页数。</param>
		/// <returns>信息。</returns>
		public NewsKeyInfo[] SearchNewsKeyPage(string SearchKeyword,int PageIndex,int PageSize,out int RecordsCount,out int PageCount)
		{
			// Both out values stay 0 when the procedure returns no second result set or that set
			// has no row.
			RecordsCount=0;
			PageCount=0;
			ArrayList Result=new ArrayList();
			SqlCommand Command=new SqlCommand();
			SqlDataReader dr=null;

			Command.Connection=DataBaseConnection;
			string cmdText="TWMP_NewsKey_SearchNewsKeyPage ";
			if(SearchKeyword!=null && SearchKeyword!="")
			{
				cmdText+="@SearchKeyword";//SearchKeyword
				Command.Parameters.Add("@SearchKeyword", SqlDbType.NVarChar).Value=SearchKeyword;
			}
			else
				cmdText+="NULL";
			// Example: SearchNewsKeyPage("abc", 2, 15, ...) sends TWMP_NewsKey_SearchNewsKeyPage
			// @SearchKeyword, 2, 15, NULL, with @SearchKeyword bound to abc.
			cmdText+=", "+PageIndex.ToString()+", "+PageSize.ToString();//PageIndex, PageSize
			cmdText+=", NULL";//fileds为null

			Command.CommandText=cmdText;
			dr=Command.ExecuteReader();
			try
			{
				while(dr.Read())
				{
					Result.Add(new NewsKeyInfo(
						new Guid(dr["ID"].ToString()),//ID
						dr["KeyName"].ToString(),//关键词名称
						dr["KeyUrl"].ToString(),//关键词链接地址
						dr["Declaration"].ToString()//声明
						));
				}
                if (dr.NextResult() && dr.Read())//询询结果集。
                {
                    // Both counts are read through ToString and int.Parse, so a NULL in either
                    // column throws FormatException.
                    RecordsCount = int.Parse(dr["RecordsCount"].ToString());
                    PageCount = int.Parse(dr["PageCount"].ToString());
                }
			}
			finally
			{
				dr.Close();
			}
			return (NewsKeyInfo[])Result.ToArray(typeof(NewsKeyInfo));		
		}


		/// <summary>
		/// 添加新闻关键词。
		/// </summary>
		/// <param name="KeyName">新闻关键词名称。</param>
		/// <param name="KeyUrl">新闻关键词链接地址。</param>
		/// <param name="Declaration">新闻关键词声明。</param>
		public void AddNewsKey(string KeyName,string KeyUrl,string Declaration)
		{
			// 重名（不区分大小写）的关键词引发 RepeatException，页面据此提示。
			foreach(NewsKeyInfo Key in GetNewsKey())
				if(string.Compare(Key.KeyName,KeyName,true)==0)
					throw new Alrolix.RepeatException("重名关键字已经存在。");
			// The insert runs only after the duplicate scan above has closed its reader; null text
			// arguments are stored as empty strings.
			SqlCommand Command=new SqlCommand();
			Command.Connection=DataBaseConnection;
			Command.CommandText="TWMP_NewsKey_AddNewsKey "
				+(this.UserID==Guid.Empty?"NULL":"'"+this.UserID.ToString()+"'")//UserID
				+", @KeyName, @KeyUrl, @Declaration";//KeyName, KeyUrl, Declaration
			Command.Parameters.Add("@KeyName", SqlDbType.NVarChar).Value=(KeyName==null?"":KeyName);
			Command.Parameters.Add("@KeyUrl", SqlDbType.NVarChar).Value=(KeyUrl==null?"":KeyUrl);
			Command.Parameters.Add("@Declaration", SqlDbType.NVarChar).Value=(Declaration==null?"":Declaration);
			Command.ExecuteNonQuery();
		}

		/// <summary>
		/// 更新新闻关键词。
		/// </summary>
		/// <param name="ID">新闻关键词ID。</param>
		/// <param name="KeyName">新闻关键词名称。</param>
		/// <param name="KeyUrl">新闻关键词链接地址。</param>
		/// <param name="Declaration">新闻关键词声明。</param>
		public void ModifyNewsKey(Guid ID,string KeyName,string KeyUrl,string Declaration)
		{
			// 关键词已不存在时引发 NotFoundException，与其它关键词重名时引发 RepeatException。
			if(GetNewsKey(ID)==null)
				throw new Alrolix.NotFoundException("关键字已经不存在。");
			// Rows with the key's own ID are skipped, so saving a key under its current name, or
			// only changing its letter case (Sports to sports), passes.
			foreach(NewsKeyInfo Key in GetNewsKey())
				if(Key.ID!=ID && string.Compare(Key.KeyName,KeyName,true)==0)
					throw new Alrolix.RepeatException("重名关键字已经存在。");
			SqlCommand Command=new SqlCommand();
			Command.Connection=DataBaseConnection;
			Command.CommandText="TWMP_NewsKey_ModifyNewsKey "
				+(this.UserID==Guid.Empty?"NULL":"'"+this.UserID.ToString()+"'")//UserID
				+", '"+ID.ToString()//ID
				+"', @KeyName, @KeyUrl, @Declaration";//KeyName, KeyUrl, Declaration
			Command.Parameters.Add("@KeyName", SqlDbType.NVarChar).Value=(KeyName==null?"":KeyName);
			Command.Parameters.Add("@KeyUrl", SqlDbType.NVarChar).Value=(KeyUrl==null?"":KeyUrl);
			Command.Parameters.Add("@Declaration", SqlDbType.NVarChar).Value=(Declaration==null?"":Declaration);
			Command.ExecuteNonQuery();
		}

		/// <summary>
		/// 删除新闻关键词。
		/// </summary>
		/// <param name="ID">新闻关键词ID。</param>
		public void RemoveNewsKey(Guid ID)
		{
			// Unlike ModifyNewsKey, the ID is not looked up first, so an unknown ID goes straight
			// to the procedure.
			SqlCommand Command=new SqlCommand();
			Command.Connection=DataBaseConnection;
			Command.CommandText="TWMP_NewsKey_RemoveNewsKey "//删除新闻关键词。
				+(this.UserID==Guid.Empty?"NULL":"'"+this.UserID.ToString()+"'")//UserID
				+", '"+ID.ToString()+"'";//ID
			Command.ExecuteNonQuery();
		}
	}
}
