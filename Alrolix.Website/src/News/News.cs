/*
 * Wraps the news stored procedures in one class that sends each call as a text command over a
 * single SqlConnection. A caller builds a News object from a connection string or an existing
 * connection, and may give a user ID. The caller then calls Open, runs any number of reads or
 * writes, and finally calls Close. Each method writes the procedure name followed by positional
 * arguments: GUIDs, flags and numbers go inline, and free text goes in as SQL parameters. Read
 * methods turn returned rows into NewsInfo objects, and most calls pass the current user ID so the
 * procedures know who is acting.
 */
namespace Alrolix.Website.News
{
	using System;
	using System.Drawing;
	using System.Data.SqlClient;
	using System.Collections;
	
	/// <summary>
	/// Holds no cached data. Its only state is the connection and the user ID. Each public method
	/// builds at most one command and returns once that command, or its reader, has finished.
	/// </summary>
	public class News
	{
		/// <summary>
		/// The user on whose behalf later commands run. A change affects only commands built after
		/// it. Guid.Empty is sent to the procedures as NULL rather than as a GUID literal.
		/// </summary>
		public Guid UserID
		{
			get { return _UserID; }
			set { _UserID = value; }
		}

		/// <summary>
		/// Shared by every command this class creates. The constructors never open it and the class
		/// never disposes it, so a caller who passes one in keeps control of its lifetime.
		/// </summary>
		private SqlConnection DataBaseConnection=null;
		/// <summary>
		/// Starts as User.User.Guest, so objects built with the constructors that take no user ID
		/// act as that user.
		/// </summary>
		private Guid _UserID=User.User.Guest;

		/// <summary>
		/// ʹÓÃÏÖÓÐÁ¬½Ó
		/// </summary>
		/// <param name="Connection"></param>
		public News(string ConnectionString)
		{
			// Creates the connection without opening it. Open must run before any query or update
			// method, because no method here opens the connection itself.
			DataBaseConnection=new SqlConnection(ConnectionString);
		}
		/// <summary>
		/// ʹÓÃÏÖÓÐÁ¬½Ó
		/// </summary>
		/// <param name="Connection"></param>
		public News(SqlConnection Connection)
		{
			// Uses the caller's connection, which may already be open. Open tolerates that case.
			DataBaseConnection=Connection;
		}
		/// <summary>
		/// ʹÓÃÏÖÓÐÁ¬½Ó<br />
		/// ÔÚÐÞ¸Ä£¬É¾³ý£¬Êó±ê²Ù×÷ʱʹÓã¬³ýÖúÀíÒÔÍâ
		/// </summary>
		/// <param name="Connection"></param>
		/// <param name="UserID">Óû§ID</param>
		public News(string ConnectionString,Guid UserID)
		{
			// Same as the string constructor, except that commands run as the given user instead
			// of the guest default.
			DataBaseConnection=new SqlConnection(ConnectionString);
			_UserID=UserID;
		}
		/// <summary>
		/// ʹÓÃÏÖÓÐÁ¬½Ó<br />
		/// ÔÚÐÞ¸Ä£¬É¾³ý£¬Êó±ê²Ù×÷ʱʹÓã¬³ýÖúÀíÒÔÍâ
		/// </summary>
		/// <param name="Connection"></param>
		/// <param name="UserID">Óû§ID</param>
		public News(SqlConnection Connection,Guid UserID)
		{
			DataBaseConnection=Connection;
			_UserID=UserID;
		}
		/// <summary>
		/// ´ò¿ªÊý¾Ý¿â
		/// </summary>
		public void Open()
		{
			// SqlConnection.Open throws InvalidOperationException when the connection is not
			// closed, for example when it is already open. Catching that exception lets this call
			// repeat on a shared connection without failing.
			try
			{
				DataBaseConnection.Open();
			}
			catch(InvalidOperationException)
			{
				//¿ÉÄÜÒѾ­´ò¿ª£¬ºöÂÔ
			}
			catch
			{
				// Any other failure, such as a rejected login or an unreachable server, is
				// rethrown with its original stack.
				throw;
			}
		}
		/// <summary>
		/// ¹Ø±ÕÊý¾Ý¿â
		/// </summary>
		public void Close()
		{
			// SqlConnection.Close on an already closed connection does nothing, so Close may be
			// called more than once.
			if(DataBaseConnection!=null)
				DataBaseConnection.Close();
		}
		/// <summary>
		/// ÔÚÊý¾Ý¿âÖлñµÃÄÚÈÝ¹ÜÀí¶ÔÏó
		/// </summary>
		/// <param name="NewsID">ÄÚÈÝ¹ÜÀíID</param>
		/// <returns></returns>
		public NewsInfo GetNews(Guid NewsID)
		{
			// Fetches one item by ID and maps the first returned row to a NewsInfo. Returns null
			// when no row comes back, and ignores any rows after the first.
			SqlCommand myCommand=new SqlCommand();
			SqlDataReader myReader=null;
			myCommand.Connection=DataBaseConnection;
			// Both GUIDs are written inline as quoted text. A Guid.Empty user becomes NULL, so the
			// text reads like TWMP_News_GetNews NULL, '<news id>'.
			myCommand.CommandText="TWMP_News_GetNews "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"'";
			// CommandType stays Text. SQL Server treats a batch whose first statement is a
			// procedure name as a call to that procedure with these positional arguments.
			myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				NewsInfo newsInfo=null;
				try
				{
					// Each column is read as text and parsed back, so every parsed column must be
					// non-NULL. DBNull gives an empty string, which the Guid, DateTime, int, bool
					// and Int64 parses reject. SubjectColor holds a Color.ToArgb value: 0 means no
					// color, and -65536 becomes opaque red through Color.FromArgb. Bit columns
					// arrive as True or False, which bool.Parse accepts. DateTime.Parse reads the
					// dates in the current culture.
					newsInfo=new NewsInfo(
						new Guid(myReader["ID"].ToString()),
						new Guid(myReader["NewsClassID"].ToString()),
						myReader["NewsClassName"].ToString(),
						myReader["Subject"].ToString(),
						myReader["SubjectColor"].ToString()=="0"?Color.Empty:Color.FromArgb(int.Parse(myReader["SubjectColor"].ToString())),
						myReader["SubjectImage"].ToString(),
						myReader["SubjectImageInstruction"].ToString(),
						myReader["SubSubject"].ToString(),
						myReader["Summary"].ToString(),
						myReader["Body"].ToString(),
						DateTime.Parse(myReader["EventTime"].ToString()),
						DateTime.Parse(myReader["CreateTime"].ToString()),
						int.Parse(myReader["BrowseCount"].ToString()),
						new Guid(myReader["CreatorID"].ToString()),
						myReader["Creator"].ToString(),
						myReader["Author"].ToString(),
						myReader["Provenance"].ToString(),
						bool.Parse(myReader["Approved"].ToString()),
						bool.Parse(myReader["IsDeleted"].ToString()),
						myReader["URL"].ToString(),
						new DependentNewsAssembly(myReader["DependentNews"].ToString()),
						bool.Parse(myReader["IsTopNews"].ToString()),
						Int64.Parse(myReader["Score"].ToString())
					);
				}
				finally
				{
					// The reader is closed even when a parse throws. An open reader keeps the
					// shared connection busy and blocks the next command sent on it.
					myReader.Close();
				}
				return newsInfo;
			}
			else
			{
				// With no row, the reader is still closed before returning null, so the connection
				// is free for the next command.
				myReader.Close();
				return null;
			}
		}
		/// <summary>
		/// ÔÚÏÖÓÐÊý¾Ý¿âÖÐÊÇ·ñÓÐÊÇÒ»ÌõÄÚÈݵı»¶¨ÒåÉèÖÃ
		/// </summary>
		/// <param name="Subject">±êÌâ</param>
		/// <returns>ÊÇ·ñ´æÔÚ</returns>
		public bool HasNewsWithSubject(string Subject)
		{
			SqlCommand myCommand=new SqlCommand();
			SqlDataReader myReader=null;
			myCommand.Connection=DataBaseConnection;
			// Only existence matters: the method returns true when the procedure yields at least
			// one row and false for an empty result. No column is read.
			myCommand.CommandText="TWMP_News_GetNewsWithSubject @Subject";
			// The subject is sent as a parameter rather than inline text, so quotes in it need no
			// escaping. A null subject is sent as an empty string.
			AddTextParameter(myCommand,"@Subject",Subject);
			myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				myReader.Close();
				return true;
			}
			else
			{
				myReader.Close();
				return false;
			}
		}
		/// <summary>
		/// ÔÚÏÖÓÐÊý¾Ý¿âÖÐÊÇ·ñÓÐÊÇÒ»ÌõÄÚÈݵı»¶¨ÒåÉèÖÃ
		/// </summary>
		/// <param name="URL">Ö¸¶¨Á¢¼´Ìø×ªµÄURL</param>
		/// <returns>ÊÇ·ñ´æÔÚ</returns>
		public bool HasNewsWithURL(string URL)
		{
			SqlCommand myCommand=new SqlCommand();
			SqlDataReader myReader=null;
			myCommand.Connection=DataBaseConnection;
			// Same existence test as HasNewsWithSubject, here keyed by the URL.
			myCommand.CommandText="TWMP_News_GetNewsWithURL @URL";
			AddTextParameter(myCommand,"@URL",URL);
			myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				myReader.Close();
				return true;
			}
			else
			{
				myReader.Close();
				return false;
			}
		}
		/// <summary>
		/// ÌáÈ¡ËùÓÐÄÚÈÝ
		/// </summary>
		/// <param name="NewsClassID">ÄÚÈÝ¹ÜÀí·ÖÀàID</param>
		/// <param name="SearchKeyword">Ëùº¬¹Ø¼ü×Ö²Ù×÷</param>
		/// <param name="BeginTime">´´½¨Ê±¼ä¿ÉËÑË÷·¶Î§Æðʼʱ¼ä</param>
		/// <param name="EndTime">´´½¨Ê±¼ä¿ÉËÑË÷·¶Î§½áÊøʱ¼ä</param>
		/// <param name="Approved">ÄÚÈÝÊÇ·ñÒѾ­ÉóºË</param>
		/// <param name="IsDeleted">ÄÚÈÝÊÇ·ñÒѾ­±»É¾³ý£¬true½öÌáÈ¡±»É¾³ýµÄ£¬false½öÌáÈ¡Ã»ÓбªÉ¾³ýµÄ£¬null¶¼ÌáÈ¡</param>
		/// <param name="IsTopNews">ÄÚÈÝÊÇ·ñÊǶ¥¶Ë½ÚÄ¿µÄ</param>
		/// <param name="IsSubjectImage">ÄÚÈÝÊÇ·ñÓбêÌâÍ¼Æ¬</param>
		/// <param name="MinBrowseCount">ä¯ÀÀ´ÎÊý×îСֵ(°üÀ¨)</param>
		/// <param name="MaxBrowseCount">ä¯ÀÀ´ÎÊý×î´óÖµ(°üÀ¨)</param>
		/// <param name="MinScore">É¾³ýÄÚÈݵĻýоÍÉ¨·ÖÊý×îСֵ(°üÀ¨)</param>
		/// <param name="MaxScore">É¾³ýÄÚÈݵĻýоÍÉ¨·ÖÊý×î´óÖµ(°üÀ¨)</param>
		/// <param name="StartRecord">ÆðʼλÖÃ,cn=sm×óÏÂ¶¥µã</param>
		/// <param name="Count">×î¶à·µ»Ø¼ÇÂ¼Êý</param>
		/// <param name="Recursive">µÝ¹é·½Ê½×ÓÒÖÌáÈ¡</param>
		/// <param name="OrderField">ÅÅÐò×Ö¶Î</param>
		/// <param name="Order">false½µÐò¼°Code·½Ïò´ÓСµ½´ó</param>
		/// <returns></returns>
		public NewsInfo[] SearchNews(Guid NewsClassID,string SearchKeyword,DateTime BeginCreateTime,DateTime EndCreateTime,DateTime BeginEventTime,DateTime EndEventTime,TrinomialType Approve,TrinomialType IsDeleted,TrinomialType IsTopNews,TrinomialType IsSubjectImage,int MinBrowseCount,int MaxBrowseCount,int MinScore,int MaxScore,int StartRecord,int Count,bool Recursive,NewsSortFieldType OrderField,bool Order)
		{
			// Builds one positional call, and the argument order must match the procedure. The
			// order is: class, user, keyword, four time bounds, four three-way flags, browse
			// range, score range, start, count, recursion flag, then sort text. Each "no limit"
			// choice is sent as NULL.
			string myKeyword=SearchKeyword;
			ArrayList myArrList=new ArrayList();
			SqlCommand myCommand=new SqlCommand();
			SqlDataReader myReader=null;
			myCommand.Connection=DataBaseConnection;
			string myString="";
			// The root class ID means no class filter and is sent as NULL, as is a Guid.Empty
			// user.
			myString+="TWMP_News_SearchNews "+(NewsClassID==NewsClass.RootID?"NULL":"'"+NewsClassID.ToString()+"'")+", "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'");
			// Null and empty keywords both mean no text filter. Otherwise the placeholder is
			// written here and its parameter is added on the next line, so the two tests must stay
			// identical.
			myString+=", "+((myKeyword==null||myKeyword=="")?"NULL":"@SearchKeyword");
			if(!(myKeyword==null||myKeyword=="")) AddTextParameter(myCommand,"@SearchKeyword",myKeyword);
			// DateTime.MinValue for a begin time and DateTime.MaxValue for an end time mean no
			// bound and are sent as NULL. Other values are written in the ISO 8601 form, so
			// their text does not depend on the current culture.
			myString+=", "+(BeginCreateTime==DateTime.MinValue?"NULL":"'"+BeginCreateTime.ToString("s")+"'");
			myString+=", "+(EndCreateTime==DateTime.MaxValue?"NULL":"'"+EndCreateTime.ToString("s")+"'");
			myString+=", "+(BeginEventTime==DateTime.MinValue?"NULL":"'"+BeginEventTime.ToString("s")+"'");
			myString+=", "+(EndEventTime==DateTime.MaxValue?"NULL":"'"+EndEventTime.ToString("s")+"'");
			// Each three-way flag maps Yes to 1, No to 0 and YesOrNo to NULL. Any other
			// TrinomialType value appends no argument and shifts every later one, so callers must
			// pass one of these three.
			switch(Approve)
			{
				case TrinomialType.Yes:
					myString+=", 1";
					break;
				case TrinomialType.No:
					myString+=", 0";
					break;
				case TrinomialType.YesOrNo:
					myString+=", NULL";
					break;
			}
			switch(IsDeleted)
			{
				case TrinomialType.Yes:
					myString+=", 1";
					break;
				case TrinomialType.No:
					myString+=", 0";
					break;
				case TrinomialType.YesOrNo:
					myString+=", NULL";
					break;
			}
			switch(IsTopNews)
			{
				case TrinomialType.Yes:
					myString+=", 1";
					break;
				case TrinomialType.No:
					myString+=", 0";
					break;
				case TrinomialType.YesOrNo:
					myString+=", NULL";
					break;
			}
			switch(IsSubjectImage)
			{
				case TrinomialType.Yes:
					myString+=", 1";
					break;
				case TrinomialType.No:
					myString+=", 0";
					break;
				case TrinomialType.YesOrNo:
					myString+=", NULL";
					break;
			}
			// int.MinValue as a lower bound and int.MaxValue as an upper bound mean open-ended and
			// become NULL. Any other value, including 0, is a real bound. For example,
			// MinBrowseCount 10 with MaxBrowseCount int.MaxValue sends 10, NULL.
			myString+=", "+(MinBrowseCount==int.MinValue?"NULL":MinBrowseCount.ToString());
			myString+=", "+(MaxBrowseCount==int.MaxValue?"NULL":MaxBrowseCount.ToString());
			myString+=", "+(MinScore==int.MinValue?"NULL":MinScore.ToString());
			myString+=", "+(MaxScore==int.MaxValue?"NULL":MaxScore.ToString());
			// StartRecord is always sent. A Count of int.MaxValue means no row limit and becomes
			// NULL. For example, StartRecord 20, Count 10 and Recursive true append ", 20, 10, 1".
			myString+=", "+StartRecord.ToString()+", "+(Count==int.MaxValue?"NULL":Count.ToString())+", "+(Recursive?"1":"0");
			// The sort argument is a quoted fragment holding a bracketed column name and a
			// direction: Order true gives ASC and false gives DESC. An OrderField with no case
			// below appends nothing.
			switch(OrderField)
			{
				// With no sort field the procedure gets NULL, whatever Order is.
				case NewsSortFieldType.None:
					if(Order)
					{
						myString+=", NULL";
					}
					else
					{
						myString+=", NULL";
					}
					break;
				case NewsSortFieldType.ID:
					if(Order)
					{
						myString+=", '[ID] ASC'";
					}
					else
					{
						myString+=", '[ID] DESC'";
					}
					break;
				case NewsSortFieldType.NewsClassID:
					if(Order)
					{
						myString+=", '[NewsClassID] ASC'";
					}
					else
					{
						myString+=", '[NewsClassID] DESC'";
					}
					break;
				case NewsSortFieldType.NewsClassName:
					if(Order)
					{
						myString+=", '[NewsClassName] ASC'";
					}
					else
					{
						myString+=", '[NewsClassName] DESC'";
					}
					break;
				case NewsSortFieldType.Subject:
					if(Order)
					{
						myString+=", '[Subject] ASC'";
					}
					else
					{
						myString+=", '[Subject] DESC'";
					}
					break;
				case NewsSortFieldType.SubjectImage:
					if(Order)
					{
						myString+=", '[SubjectImage] ASC'";
					}
					else
					{
						myString+=", '[SubjectImage] DESC'";
					}
					break;
				case NewsSortFieldType.SubSubject:
					if(Order)
					{
						myString+=", '[SubSubject] ASC'";
					}
					else
					{
						myString+=", '[SubSubject] DESC'";
					}
					break;
				case NewsSortFieldType.EventTime:
					if(Order)
					{
						myString+=", '[EventTime] ASC'";
					}
					else
					{
						myString+=", '[EventTime] DESC'";
					}
					break;
				case NewsSortFieldType.CreateTime:
					if(Order)
					{
						myString+=", '[CreateTime] ASC'";
					}
					else
					{
						myString+=", '[CreateTime] DESC'";
					}
					break;
				case NewsSortFieldType.BrowseCount:
					if(Order)
					{
						myString+=", '[BrowseCount] ASC'";
					}
					else
					{
						myString+=", '[BrowseCount] DESC'";
					}
					break;
				case NewsSortFieldType.CreatorID:
					if(Order)
					{
						myString+=", '[CreatorID] ASC'";
					}
					else
					{
						myString+=", '[CreatorID] DESC'";
					}
					break;
				case NewsSortFieldType.Creator:
					if(Order)
					{
						myString+=", '[Creator] ASC'";
					}
					else
					{
						myString+=", '[Creator] DESC'";
					}
					break;
				case NewsSortFieldType.Author:
					if(Order)
					{
						myString+=", '[Author] ASC'";
					}
					else
					{
						myString+=", '[Author] DESC'";
					}
					break;
				case NewsSortFieldType.Score:
					if(Order)
					{
						myString+=", '[Score] ASC'";
					}
					else
					{
						myString+=", '[Score] DESC'";
					}
					break;
			}
			// The text is set only after every argument has been appended. The keyword parameter,
			// if any, is already attached to the command.
			myCommand.CommandText=myString;
			myReader=myCommand.ExecuteReader();
			try
			{
				// Each row is mapped with the same column rules as GetNews. A row that fails to
				// parse ends the search with an exception, and the reader is still closed.
				while(myReader.Read()) myArrList.Add(new NewsInfo(
					new Guid(myReader["ID"].ToString()),
					new Guid(myReader["NewsClassID"].ToString()),
					myReader["NewsClassName"].ToString(),
					myReader["Subject"].ToString(),
					myReader["SubjectColor"].ToString()=="0"?Color.Empty:Color.FromArgb(int.Parse(myReader["SubjectColor"].ToString())),
					myReader["SubjectImage"].ToString(),
					myReader["SubjectImageInstruction"].ToString(),
					myReader["SubSubject"].ToString(),
					myReader["Summary"].ToString(),
					myReader["Body"].ToString(),
					DateTime.Parse(myReader["EventTime"].ToString()),
					DateTime.Parse(myReader["CreateTime"].ToString()),
					int.Parse(myReader["BrowseCount"].ToString()),
					new Guid(myReader["CreatorID"].ToString()),
					myReader["Creator"].ToString(),
					myReader["Author"].ToString(),
					myReader["Provenance"].ToString(),
					bool.Parse(myReader["Approved"].ToString()),
					bool.Parse(myReader["IsDeleted"].ToString()),
					myReader["URL"].ToString(),
					new DependentNewsAssembly(myReader["DependentNews"].ToString()),
					bool.Parse(myReader["IsTopNews"].ToString()),
					Int64.Parse(myReader["Score"].ToString())
				));
			}
			finally
			{
				myReader.Close();
			}
			// ToArray with the element type yields a typed NewsInfo array. No rows gives an empty
			// array, not null.
			return (NewsInfo[])myArrList.ToArray(typeof(NewsInfo));
		}
		/// <summary>
		/// ÌáÈ¡ËùÓÐÄÚÈÝ(·ÖÒ³)
		/// </summary>
		/// <param name="NewsClassID">ÄÚÈÝ¹ÜÀí·ÖÀàID</param>
		/// <param name="SearchKeyword">Ëùº¬¹Ø¼ü×Ö²Ù×÷</param>
		/// <param name="BeginTime">´´½¨Ê±¼ä¿ÉËÑË÷·¶Î§Æðʼʱ¼ä</param>
		/// <param name="EndTime">´´½¨Ê±¼ä¿ÉËÑË÷·¶Î§½áÊøʱ¼ä</param>
		/// <param name="Approved">ÄÚÈÝÊÇ·ñÒѾ­ÉóºË</param>
		/// <param name="IsDeleted">ÄÚÈÝÊÇ·ñÒѾ­±»É¾³ý£¬true½öÌáÈ¡±»É¾³ýµÄ£¬false½öÌáÈ¡Ã»ÓбªÉ¾³ýµÄ£¬null¶¼ÌáÈ¡</param>
		/// <param name="IsTopNews">ÄÚÈÝÊÇ·ñÊǶ¥¶Ë½ÚÄ¿µÄ</param>
		/// <param name="IsSubjectImage">ÄÚÈÝÊÇ·ñÓбêÌâÍ¼Æ¬</param>
		/// <param name="MinBrowseCount">ä¯ÀÀ´ÎÊý×îСֵ(°üÀ¨)</param>
		/// <param name="MaxBrowseCount">ä¯ÀÀ´ÎÊý×î´óÖµ(°üÀ¨)</param>
		/// <param name="MinScore">É¾³ýÄÚÈݵĻýоÍÉ¨·ÖÊý×îСֵ(°üÀ¨)</param>
		/// <param name="MaxScore">É¾³ýÄÚÈݵĻýоÍÉ¨·ÖÊý×î´óÖµ(°üÀ¨)</param>
		/// <param name="PageIndex">ҳÂëÖµ</param>
		/// <param name="PageSize">Ò³ÃæÖÐËùÓмÇÂ¼Êý</param>
		/// <param name="Recursive">µÝ¹é·½Ê½×ÓÒÖÌáÈ¡</param>
		/// <param name="OrderField">ÅÅÐò×Ö¶Î</param>
		/// <param name="Order">false½µÐò¼°Code·½Ïò´Ó´óµ½Ð¡</param>
		/// <param name="RecordsCount">Êä³ö²éѯµ½µÄ×ܼ£Â¼Êý</param>
		/// <param name="PageCount">Êä³ö×Ü¼Æ¾ö¶¨³öÀ´Ò³ÂëÐòͬµÄÊýÄ¿</param>
		/// <returns>´ËÒ³µÄ¼ÇÂ¼¼¯ºÏ</returns>
		public NewsInfo[] SearchNewsPage(Guid NewsClassID,string SearchKeyword,DateTime BeginCreateTime,DateTime EndCreateTime,DateTime BeginEventTime,DateTime EndEventTime,TrinomialType Approve,TrinomialType IsDeleted,TrinomialType IsTopNews,TrinomialType IsSubjectImage,int MinBrowseCount,int MaxBrowseCount,int MinScore,int MaxScore,int PageIndex,int PageSize,bool Recursive,NewsSortFieldType OrderField,bool Order,out int RecordsCount,out int PageCount)
		{
			//Êä³ö²ÎÊýÄ¬ÈÏÖµ
			RecordsCount=0;
			// Both totals start at 0 and keep that value if the procedure sends no second result
			// set, or one with no row.
			PageCount=0;
			// Uses the same argument layout and row mapping as SearchNews. The difference is that
			// the procedure returns one page of rows plus a second result set holding the totals.
			string myKeyword=SearchKeyword;
			ArrayList myArrList=new ArrayList();
			SqlCommand myCommand=new SqlCommand();
			SqlDataReader myReader=null;
			myCommand.Connection=DataBaseConnection;
			string myString="";
			myString+="TWMP_News_SearchNewsPage "+(NewsClassID==NewsClass.RootID?"NULL":"'"+NewsClassID.ToString()+"'")+", "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'");
			myString+=", "+((myKeyword==null||myKeyword=="")?"NULL":"@SearchKeyword");
			if(!(myKeyword==null||myKeyword=="")) AddTextParameter(myCommand,"@SearchKeyword",myKeyword);
			myString+=", "+(BeginCreateTime==DateTime.MinValue?"NULL":"'"+BeginCreateTime.ToString("s")+"'");
			myString+=", "+(EndCreateTime==DateTime.MaxValue?"NULL":"'"+EndCreateTime.ToString("s")+"'");
			myString+=", "+(BeginEventTime==DateTime.MinValue?"NULL":"'"+BeginEventTime.ToString("s")+"'");
			myString+=", "+(EndEventTime==DateTime.MaxValue?"NULL":"'"+EndEventTime.ToString("s")+"'");
			switch(Approve)
			{
				case TrinomialType.Yes:
					myString+=", 1";
					break;
				case TrinomialType.No:
					myString+=", 0";
					break;
				case TrinomialType.YesOrNo:
					myString+=", NULL";
					break;
			}
			switch(IsDeleted)
			{
				case TrinomialType.Yes:
					myString+=", 1";
					break;
				case TrinomialType.No:
					myString+=", 0";
					break;
				case TrinomialType.YesOrNo:
					myString+=", NULL";
					break;
			}
			switch(IsTopNews)
			{
				case TrinomialType.Yes:
					myString+=", 1";
					break;
				case TrinomialType.No:
					myString+=", 0";
					break;
				case TrinomialType.YesOrNo:
					myString+=", NULL";
					break;
			}
			switch(IsSubjectImage)
			{
				case TrinomialType.Yes:
					myString+=", 1";
					break;
				case TrinomialType.No:
					myString+=", 0";
					break;
				case TrinomialType.YesOrNo:
					myString+=", NULL";
					break;
			}
			myString+=", "+(MinBrowseCount==int.MinValue?"NULL":MinBrowseCount.ToString());
			myString+=", "+(MaxBrowseCount==int.MaxValue?"NULL":MaxBrowseCount.ToString());
			myString+=", "+(MinScore==int.MinValue?"NULL":MinScore.ToString());
			myString+=", "+(MaxScore==int.MaxValue?"NULL":MaxScore.ToString());
			// PageIndex and PageSize are always sent as given, with no NULL sentinel; PageIndex 2
			// with PageSize 15 appends ", 2, 15". How a page number maps to rows is decided by the
			// procedure.
			myString+=", "+PageIndex.ToString()+", "+PageSize.ToString()+", "+(Recursive?"1":"0");
			switch(OrderField)
			{
				case NewsSortFieldType.None:
					if(Order)
					{
						myString+=", NULL";
					}
					else
					{
						myString+=", NULL";
					}
					break;
				case NewsSortFieldType.ID:
					if(Order)
					{
						myString+=", '[ID] ASC'";
					}
					else
					{
						myString+=", '[ID] DESC'";
					}
					break;
				case NewsSortFieldType.NewsClassID:
					if(Order)
					{
						myString+=", '[NewsClassID] ASC'";
					}
					else
					{
						myString+=", '[NewsClassID] DESC'";
					}
					break;
				case NewsSortFieldType.NewsClassName:
					if(Order)
					{
						myString+=", '[NewsClassName] ASC'";
					}
					else
					{
						myString+=", '[NewsClassName] DESC'";
					}
					break;
				case NewsSortFieldType.Subject:
					if(Order)
					{
						myString+=", '[Subject] ASC'";
					}
					else
					{
						myString+=", '[Subject] DESC'";
					}
					break;
				case NewsSortFieldType.SubjectImage:
					if(Order)
					{
						myString+=", '[SubjectImage] ASC'";
					}
					else
					{
						myString+=", '[SubjectImage] DESC'";
					}
					break;
				case NewsSortFieldType.SubSubject:
					if(Order)
					{
						myString+=", '[SubSubject] ASC'";
					}
					else
					{
						myString+=", '[SubSubject] DESC'";
					}
					break;
				case NewsSortFieldType.EventTime:
					if(Order)
					{
						myString+=", '[EventTime] ASC'";
					}
					else
					{
						myString+=", '[EventTime] DESC'";
					}
					break;
				case NewsSortFieldType.CreateTime:
					if(Order)
					{
						myString+=", '[CreateTime] ASC'";
					}
					else
					{
						myString+=", '[CreateTime] DESC'";
					}
					break;
				case NewsSortFieldType.BrowseCount:
					if(Order)
					{
						myString+=", '[BrowseCount] ASC'";
					}
					else
					{
						myString+=", '[BrowseCount] DESC'";
					}
					break;
				case NewsSortFieldType.CreatorID:
					if(Order)
					{
						myString+=", '[CreatorID] ASC'";
					}
					else
					{
						myString+=", '[CreatorID] DESC'";
					}
					break;
				case NewsSortFieldType.Creator:
					if(Order)
					{
						myString+=", '[Creator] ASC'";
					}
					else
					{
						myString+=", '[Creator] DESC'";
					}
					break;
				case NewsSortFieldType.Author:
					if(Order)
					{
						myString+=", '[Author] ASC'";
					}
					else
					{
						myString+=", '[Author] DESC'";
					}
					break;
				case NewsSortFieldType.Score:
					if(Order)
					{
						myString+=", '[Score] ASC'";
					}
					else
					{
						myString+=", '[Score] DESC'";
					}
					break;
			}
			myCommand.CommandText=myString;
			myReader=myCommand.ExecuteReader();
			try
			{
				while(myReader.Read()) myArrList.Add(new NewsInfo(
					new Guid(myReader["ID"].ToString()),
					new Guid(myReader["NewsClassID"].ToString()),
					myReader["NewsClassName"].ToString(),
					myReader["Subject"].ToString(),
					myReader["SubjectColor"].ToString()=="0"?Color.Empty:Color.FromArgb(int.Parse(myReader["SubjectColor"].ToString())),
					myReader["SubjectImage"].ToString(),
					myReader["SubjectImageInstruction"].ToString(),
					myReader["SubSubject"].ToString(),
					myReader["Summary"].ToString(),
					myReader["Body"].ToString(),
					DateTime.Parse(myReader["EventTime"].ToString()),
					DateTime.Parse(myReader["CreateTime"].ToString()),
					int.Parse(myReader["BrowseCount"].ToString()),
					new Guid(myReader["CreatorID"].ToString()),
					myReader["Creator"].ToString(),
					myReader["Author"].ToString(),
					myReader["Provenance"].ToString(),
					bool.Parse(myReader["Approved"].ToString()),
					bool.Parse(myReader["IsDeleted"].ToString()),
					myReader["URL"].ToString(),
					new DependentNewsAssembly(myReader["DependentNews"].ToString()),
					bool.Parse(myReader["IsTopNews"].ToString()),
					Int64.Parse(myReader["Score"].ToString())
				));
				// The totals are in the second result set, which NextResult reaches only after the
				// row loop has consumed the first. Both values are read from its first row.
				if(myReader.NextResult())
					if(myReader.Read())
					{
						// These columns must be non-NULL numbers. If PageCount fails to parse
						// after RecordsCount succeeded, the exception leaves RecordsCount already
						// assigned.
						RecordsCount=int.Parse(myReader["RecordsCount"].ToString());
						PageCount=int.Parse(myReader["PageCount"].ToString());
					}
			}
			finally
			{
				myReader.Close();
			}
			// The array holds only the requested page. RecordsCount and PageCount carry the
			// totals.
			return (NewsInfo[])myArrList.ToArray(typeof(NewsInfo));
		}
		/// <summary>
		/// ÔÚÊý¾Ý¿âÖÐÔö¼ÓÄÚÈݹÜÀí
		/// </summary>
		/// <param name="NewsClassID">ÄÚÈÝ¹ÜÀí·ÖÀàID</param>
		/// <param name="Subject">±êÌâ</param>
		/// <param name="SubjectColor">»ñµÃ×Ô¶¨Ò壬Èç¹ûΪ©Òå»úÆ÷Ä¬ÈÏÔòΪ¿ÕÖµ£¬Ê¹ÓÃĬÈϵÄ</param>
		/// <param name="SubjectImage">¸½¼þ</param>
		/// <param name="Subject">½éÉÜ</param>
		/// <param name="SubSubject">¸±±êÌâ</param>
		/// <param name="Summary">ժҪ</param>
		/// <param name="Body">ÕýÎÄ</param>
		/// <param name="EventTime">ÊÂ¼þ·¢ÉúÈÕÆÚ</param>
		/// <param name="Provenance">À´Ô´</param>
		/// <param name="Author">×÷Õß</param>
		/// <param name="URL">Ö¸¶¨Á¢¼´Ìø×ªµÄURL</param>
		/// <param name="DependentNews">ÒÀÀµµÄÄÚÈÝ</param>
		/// <param name="IsTopNews">ÄÚÈÝÊÇ·ñÊǶ¥¶Ë½ÚÄ¿µÄ</param>
		/// <param name="Approved">ÄÚÈÝÊÇ·ñÉóºË</param>
		public void AddNews(Guid NewsClassID,string Subject,Color SubjectColor,string SubjectImage,string SubjectImageInstruction,string SubSubject,string Summary,string Body,DateTime EventTime,string Provenance,string Author,string URL,DependentNewsAssembly DependentNews,bool IsTopNews,bool Approved)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// User, class ID, color and the two flags go inline, while the text fields and event
			// time are placeholders filled by AddNewsTextParameters. The color is sent as its
			// ToArgb integer, so Color.Empty becomes 0, the value GetNews maps back to
			// Color.Empty.
			myCommand.CommandText="TWMP_News_AddNews "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsClassID.ToString()+"', @Subject, "+SubjectColor.ToArgb().ToString()+", @SubjectImage, @SubjectImageInstruction, @SubSubject, @Summary, @Body, @EventTime, @Provenance, @Author, @URL, @DependentNews, "+(IsTopNews?"1":"0")+", "+(Approved?"1":"0");
			AddNewsTextParameters(myCommand,Subject,SubjectImage,SubjectImageInstruction,SubSubject,Summary,Body,EventTime,Provenance,Author,URL,DependentNews);
			// Runs as a single statement and returns nothing to the caller, not even the new
			// item's ID.
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ÔÚÊý¾Ý¿âÖÐÔö¼ÓÄÚÈݹÜÀí
		/// </summary>
		/// <param name="NewsClassID">ÄÚÈÝ¹ÜÀí·ÖÀàID</param>
		/// <param name="Subject">±êÌâ</param>
		/// <param name="SubjectColor">»ñµÃ×Ô¶¨Ò壬Èç¹ûΪ©Òå»úÆ÷Ä¬ÈÏÔòΪ¿ÕÖµ£¬Ê¹ÓÃĬÈϵÄ</param>
		/// <param name="SubjectImage">¸½¼þ</param>
		/// <param name="Subject">½éÉÜ</param>
		/// <param name="SubSubject">¸±±êÌâ</param>
		/// <param name="Summary">ժҪ</param>
		/// <param name="Body">ÕýÎÄ</param>
		/// <param name="EventTime">ÊÂ¼þ·¢ÉúÈÕÆÚ</param>
		/// <param name="Provenance">À´Ô´</param>
		/// <param name="Author">×÷Õß</param>
		/// <param name="URL">Ö¸¶¨Á¢¼´Ìø×ªµÄURL</param>
		/// <param name="DependentNews">ÒÀÀµµÄÄÚÈÝ</param>
		/// <param name="IsTopNews">ÄÚÈÝÊÇ·ñÊǶ¥¶Ë½ÚÄ¿µÄ</param>
		public void AddNews(Guid NewsClassID,string Subject,Color SubjectColor,string SubjectImage,string SubjectImageInstruction,string SubSubject,string Summary,string Body,DateTime EventTime,string Provenance,string Author,string URL,DependentNewsAssembly DependentNews,bool IsTopNews)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// Without an Approved argument, the last procedure argument is NULL, so the procedure
			// decides the approval state.
			myCommand.CommandText="TWMP_News_AddNews "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsClassID.ToString()+"', @Subject, "+SubjectColor.ToArgb().ToString()+", @SubjectImage, @SubjectImageInstruction, @SubSubject, @Summary, @Body, @EventTime, @Provenance, @Author, @URL, @DependentNews, "+(IsTopNews?"1":"0")+", NULL";
			AddNewsTextParameters(myCommand,Subject,SubjectImage,SubjectImageInstruction,SubSubject,Summary,Body,EventTime,Provenance,Author,URL,DependentNews);
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ÐÞ¸ÄÄÚÈݹÜÀí
		/// </summary>
		/// <param name="NewsID">ÄÚÈݹÜÀíID</param>
		/// <param name="Subject">±êÌâ</param>
		/// <param name="SubjectColor">»ñµÃ×Ô¶¨Ò壬Èç¹ûΪ©Òå»úÆ÷Ä¬ÈÏÔòΪ¿ÕÖµ£¬Ê¹ÓÃĬÈϵÄ</param>
		/// <param name="SubjectImage">¸½¼þ</param>
		/// <param name="Subject">½éÉÜ</param>
		/// <param name="SubSubject">¸±±êÌâ</param>
		/// <param name="Summary">ժҪ</param>
		/// <param name="Body">ÕýÎÄ</param>
		/// <param name="EventTime">ÊÂ¼þ·¢ÉúÈÕÆÚ</param>
		/// <param name="Provenance">À´Ô´</param>
		/// <param name="Author">×÷Õß</param>
		/// <param name="URL">Ö¸¶¨Á¢¼´Ìø×ªµÄURL</param>
		/// <param name="DependentNews">ÒÀÀµµÄÄÚÈÝ</param>
		/// <param name="IsTopNews">ÄÚÈÝÊÇ·ñÊǶ¥¶Ë½ÚÄ¿µÄ</param>
		/// <param name="Approved">ÄÚÈÝÊÇ·ñÉóºË</param>
		public void ModifyNews(Guid NewsID,string Subject,Color SubjectColor,string SubjectImage,string SubjectImageInstruction,string SubSubject,string Summary,string Body,DateTime EventTime,string Provenance,string Author,string URL,DependentNewsAssembly DependentNews,bool IsTopNews,bool Approved)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// Same layout as AddNews, with the item ID in place of the class ID. No class is sent
			// here; MoveNews is the call that takes a new class ID for an item.
			myCommand.CommandText="TWMP_News_ModifyNews "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"', @Subject, "+SubjectColor.ToArgb().ToString()+", @SubjectImage, @SubjectImageInstruction, @SubSubject, @Summary, @Body, @EventTime, @Provenance, @Author, @URL, @DependentNews, "+(IsTopNews?"1":"0")+", "+(Approved?"1":"0");
			AddNewsTextParameters(myCommand,Subject,SubjectImage,SubjectImageInstruction,SubSubject,Summary,Body,EventTime,Provenance,Author,URL,DependentNews);
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ÐÞ¸ÄÄÚÈݹÜÀí
		/// </summary>
		/// <param name="NewsID">ÄÚÈݹÜÀíID</param>
		/// <param name="Subject">±êÌâ</param>
		/// <param name="SubjectColor">»ñµÃ×Ô¶¨Ò壬Èç¹ûΪ©Òå»úÆ÷Ä¬ÈÏÔòΪ¿ÕÖµ£¬Ê¹ÓÃĬÈϵÄ</param>
		/// <param name="SubjectImage">¸½¼þ</param>
		/// <param name="Subject">½éÉÜ</param>
		/// <param name="SubSubject">¸±±êÌâ</param>
		/// <param name="Summary">ժҪ</param>
		/// <param name="Body">ÕýÎÄ</param>
		/// <param name="EventTime">ÊÂ¼þ·¢ÉúÈÕÆÚ</param>
		/// <param name="Provenance">À´Ô´</param>
		/// <param name="Author">×÷Õß</param>
		/// <param name="URL">Ö¸¶¨Á¢¼´Ìø×ªµÄURL</param>
		/// <param name="DependentNews">ÒÀÀµµÄÄÚÈÝ</param>
		/// <param name="IsTopNews">ÄÚÈÝÊÇ·ñÊǶ¥¶Ë½ÚÄ¿µÄ</param>
		public void ModifyNews(Guid NewsID,string Subject,Color SubjectColor,string SubjectImage,string SubjectImageInstruction,string SubSubject,string Summary,string Body,DateTime EventTime,string Provenance,string Author,string URL,DependentNewsAssembly DependentNews,bool IsTopNews)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// NULL in the last position leaves approval to the procedure, as in the matching
			// AddNews overload.
			myCommand.CommandText="TWMP_News_ModifyNews "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"', @Subject, "+SubjectColor.ToArgb().ToString()+", @SubjectImage, @SubjectImageInstruction, @SubSubject, @Summary, @Body, @EventTime, @Provenance, @Author, @URL, @DependentNews, "+(IsTopNews?"1":"0")+", NULL";
			AddNewsTextParameters(myCommand,Subject,SubjectImage,SubjectImageInstruction,SubSubject,Summary,Body,EventTime,Provenance,Author,URL,DependentNews);
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ÒÆ¶¯ÄÚÈÝƵµÀ
		/// </summary>
		/// <param name="NewsID">ÄÚÈÝÌî·ÅÄ¿µÄÁÐÖÊÏû¶ñÄÚÈݹÜÀIDÁÐÖÊÏû¶ñÏäÉ¾³ýÄÚÈÝƵµÀÓÃȨÏß£º<br />
		/// 1¡¢ID=NULL¡¢WebMaster=1£º<br />
		/// ¶ÔËùÓÐÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 2¡¢ID=NULL¡¢P_DelAll=1£º<br />
		/// ¶ÔËùÓÐÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 3¡¢ID=NULL¡¢P_Del_TO_User¡¢P_Del=1£º<br />
		/// ¶Ô×Ô¼º´´½¨¡¢ÓµÓÐÂÛ̳¡¢ËÍÖÁ·ÖÕ¾µÄÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 4¡¢ID=NULL¡¢P_Del_MY¡¢P_Del=1£º<br />
		/// ¶Ô×Ô¼º´´½¨µÄÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 5¡¢ID!=NULL¡¢P_DelAll=1£º<br />
		/// Ö»ÓÐÃ÷È·ÖªµÀ¶¨µ¥ÇøºÍÄÚÈÝÄDZíÇĺÍÒåÖ·£¬²ÅÈ¡µÃÕâÖÖȨÏÞ£¬¶ÔָɾÆĹÜÀíµÄɾ³ýûÓÐÖÆÑ¡ÏÞ£¬Ô¤ÖÆÆáÆåÄ¥Ëð³öбÏÊÐÂÏÌñ°Éī°Í£¡ÄÚÈÝÃüÃûÄÚÈݹÜÀí˪ÕæºÃÓÕ·ºÆá´óÑôÃ÷ζÀＫËÙʯÁÏÃû½øÐХ·±êǩ˽ÓÐÐÍÉ¾³ý²Ù×÷<br>
		/// 6¡¢ID!=NULL¡¢Edit=1£º<br />
		/// ¶ÔָɾÆĹÜÀë±íñ¨ÇïƹÄ檿Õ¼äÖкÏÊÊÀ¶É«¾³ÏóÎÞɾ³ýÆֵȽøÐÐÉ¾³ý²Ù×÷<br />
		/// ÎÒÆ¶µÄÄÚÈݹÜÀ°×÷¿ìÀÖÓû·þÎñÊéд×Ë̬ӭ±ÈÍòÌìÏÂ¶ÔÄÚÈݹÜÀë±íñ¨ÇïƹÄ檿Õ¼äÖкÏÊÊÀ¶É«¾³ÏóÉ¾³ý±ê¼Ç²Ù×÷<br />
		/// 7¡¢ÆäËüÇé¿öÒ»ÂÉ°´Ã»ÓÐÊܵ½ÈκÏÊÊÀ¶É«ÆáÆĹÜÀíɾ³ýͻϮÅôÊÀ×÷×ÙÃó¹þɾ³ýÏÞÖÆÔ¼ÊøÏÂÀˬ¼ÓڵС£</param>
		/// <param name="NewsClassID">±»²Ù×÷ƵµÀID</param>
		public void MoveNews(Guid NewsID,Guid NewsClassID)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// The user, item and target class are all written inline as quoted GUID text.
			myCommand.CommandText="TWMP_News_MoveNews "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"', '"+NewsClassID.ToString()+"'";
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ÒÆ¶¯ÄÚÈÝƵµÀ
		/// </summary>
		/// <param name="SourceNewsClassID">ÄÚÈÝÌî·ÅÄ¿µÄÁÐÖÊÏû¶ñÔ´ÄÚÈݹÜÀIDÁÐÖÊÏû¶ñÏäÉ¾³ýÄÚÈÝƵµÀÓÃȨÏß£º<br />
		/// 1¡¢ID=NULL¡¢WebMaster=1£º<br />
		/// ¶ÔËùÓÐÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 2¡¢ID=NULL¡¢P_DelAll=1£º<br />
		/// ¶ÔËùÓÐÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 3¡¢ID=NULL¡¢P_Del_TO_User¡¢P_Del=1£º<br />
		/// ¶Ô×Ô¼º´´½¨¡¢ÓµÓÐÂÛ̳¡¢ËÍÖÁ·ÖÕ¾µÄÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 4¡¢ID=NULL¡¢P_Del_MY¡¢P_Del=1£º<br />
		/// ¶Ô×Ô¼º´´½¨µÄÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 5¡¢ID!=NULL¡¢P_DelAll=1£º<br />
		/// Ö»ÓÐÃ÷È·ÖªµÀ¶¨µ¥ÇøºÍÄÚÈÝÄDZíÇĺÍÒåÖ·£¬²ÅÈ¡µÃÕâÖÖȨÏÞ£¬¶ÔָɾÆĹÜÀíµÄɾ³ýûÓÐÖÆÑ¡ÏÞ£¬Ô¤ÖÆÆáÆåÄ¥Ëð³öбÏÊÐÂÏÌñ°Éī°Í£¡ÄÚÈÝÃüÃûÄÚÈݹÜÀí˪ÕæºÃÓÕ·ºÆá´óÑôÃ÷ζÀＫËÙʯÁÏÃû½øÐХ·±êǩ˽ÓÐÐÍÉ¾³ý²Ù×÷<br>
		/// 6¡¢ID!=NULL¡¢Edit=1£º<br />
		/// ¶ÔָɾÆĹÜÀë±íñ¨ÇïƹÄ檿Õ¼äÖкÏÊÊÀ¶É«¾³ÏóÎÞɾ³ýÆֵȽøÐÐÉ¾³ý²Ù×÷<br />
		/// ÎÒÆ¶µÄÄÚÈݹÜÀ°×÷¿ìÀÖÓû·þÎñÊéд×Ë̬ӭ±ÈÍòÌìÏÂ¶ÔÄÚÈݹÜÀë±íñ¨ÇïƹÄ檿Õ¼äÖкÏÊÊÀ¶É«¾³ÏóÉ¾³ý±ê¼Ç²Ù×÷<br />
		/// 7¡¢ÆäËüÇé¿öÒ»ÂÉ°´Ã»ÓÐÊܵ½ÈκÏÊÊÀ¶É«ÆáÆĹÜÀíɾ³ýͻϮÅôÊÀ×÷×ÙÃó¹þɾ³ýÏÞÖÆÔ¼ÊøÏÂÀˬ¼ÓڵС£</param>
		/// <param name="TargetNewsClassID">ÄÚÈÝÌî·ÅÄ¿µÄÁÐÖÊÏû¶ñÄ¿µÄÄÚÈݹÜÀIDÁÐÖÊÏû¶ñÏäÉ¾³ýÄÚÈÝƵµÀÓÃȨÏß£º<br />
		/// 1¡¢ID=NULL¡¢WebMaster=1£º<br />
		/// ¶ÔËùÓÐÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 2¡¢ID=NULL¡¢P_DelAll=1£º<br />
		/// ¶ÔËùÓÐÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 3¡¢ID=NULL¡¢P_Del_TO_User¡¢P_Del=1£º<br />
		/// ¶Ô×Ô¼º´´½¨¡¢ÓµÓÐÂÛ̳¡¢ËÍÖÁ·ÖÕ¾µÄÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 4¡¢ID=NULL¡¢P_Del_MY¡¢P_Del=1£º<br />
		/// ¶Ô×Ô¼º´´½¨µÄÄÚÈݹÜÀí½øÐÐÉ¾³ý²Ù×÷<br />
		/// 5¡¢ID!=NULL¡¢P_DelAll=1£º<br />
		/// Ö»ÓÐÃ÷È·ÖªµÀ¶¨µ¥ÇøºÍÄÚÈÝÄDZíÇĺÍÒåÖ·£¬²ÅÈ¡µÃÕâÖÖȨÏÞ£¬¶ÔָɾÆĹÜÀíµÄɾ³ýûÓÐÖÆÑ¡ÏÞ£¬Ô¤ÖÆÆáÆåÄ¥Ëð³öбÏÊÐÂÏÌñ°Éī°Í£¡ÄÚÈÝÃüÃûÄÚÈݹÜÀí˪ÕæºÃÓÕ·ºÆá´óÑôÃ÷ζÀＫËÙʯÁÏÃû½øÐХ·±êǩ˽ÓÐÐÍÉ¾³ý²Ù×÷<br>
		/// 6¡¢ID!=NULL¡¢Edit=1£º<br />
		/// ¶ÔָɾÆĹÜÀë±íñ¨ÇïƹÄ檿Õ¼äÖкÏÊÊÀ¶É«¾³ÏóÎÞɾ³ýÆֵȽøÐÐÉ¾³ý²Ù×÷<br />
		/// ÎÒÆ¶µÄÄÚÈݹÜÀ°×÷¿ìÀÖÓû·þÎñÊéд×Ë̬ӭ±ÈÍòÌìÏÂ¶ÔÄÚÈݹÜÀë±íñ¨ÇïƹÄ檿Õ¼äÖкÏÊÊÀ¶É«¾³ÏóÉ¾³ý±ê¼Ç²Ù×÷<br />
		/// 7¡¢ÆäËüÇé¿öÒ»ÂÉ°´Ã»ÓÐÊܵ½ÈκÏÊÊÀ¶É«ÆáÆĹÜÀíɾ³ýͻϮÅôÊÀ×÷×ÙÃó¹þɾ³ýÏÞÖÆÔ¼ÊøÏÂÀˬ¼ÓڵС£</param>
		public void MoveNewsOfClass(Guid SourceNewsClassID,Guid TargetNewsClassID)
		{
			// Moving a class's items onto the same class changes nothing, so the method returns
			// before any command is built or sent.
			if(SourceNewsClassID==TargetNewsClassID) return;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			myCommand.CommandText="TWMP_News_MoveNewsOfClass "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+SourceNewsClassID.ToString()+"', '"+TargetNewsClassID.ToString()+"'";
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// Ôö¼ÓÄÚÈÝä¯ÀÀ´ÎÊý
		/// </summary>
		/// <param name="NewsID">ÄÚÈݹÜÀíµÄID</param>
		public void AddBrowseCount(Guid NewsID)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// This overload always adds 1. The other overload passes an amount chosen by the
			// caller.
			myCommand.CommandText="TWMP_News_AddBrowseCount "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"', 1";
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// Ôö¼ÓÄÚÈÝä¯ÀÀ´ÎÊý
		/// </summary>
		/// <param name="NewsID">ÄÚÈݹÜÀíµÄID</param>
		/// <param name="N">ÿ´ÎÌí¼ÓÊýÁ¿</param>
		public void AddBrowseCount(Guid NewsID,int N)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// String concatenation calls int.ToString on N, so a negative N such as -3 is written
			// as -3 and reaches the procedure unchanged.
			myCommand.CommandText="TWMP_News_AddBrowseCount "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"', "+N;
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ½«ÄÚÈÝÒÆÖÁÄÚÈÝÀ¬»øÏä
		/// </summary>
		/// <param name="NewsID">ÄÚÈݹÜÀíµÄID</param>
		public void DeleteNewsToRecycler(Guid NewsID)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// Sends only the user and the item ID. RestoreNewsFromRecycler sends the same two
			// arguments to its own procedure.
			myCommand.CommandText="TWMP_News_DeleteNewsToRecycler "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"'";
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ½«ÄÚÈݸôÄÚÈÝÀ¬»øÏ仹ԭ
		/// </summary>
		/// <param name="NewsID">ÄÚÈݹÜÀíµÄID</param>
		public void RestoreNewsFromRecycler(Guid NewsID)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			myCommand.CommandText="TWMP_News_RestoreNewsFromRecycler "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"'";
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ÔÚÊý¾Ý¿âÖлع麶ֱ½Ó»áÒÂÅë¸¸µÜÉ¾³üÄÚÈݹÜÀ
		/// </summary>
		/// <param name="NewsID">ÄÚÈݹÜÀíµÄID</param>
		public void DeleteNews(Guid NewsID)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// Calls a different procedure from DeleteNewsToRecycler, with the same two arguments.
			// What gets removed is decided inside that procedure.
			myCommand.CommandText="TWMP_News_DeleteNews "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"'";
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ÖØÖõ°µÐÐÀë»éÄÚÈݹÜÀíƵµÀδ±»É¾³ýµÄÄÚÈ
		/// </summary>
		public void ClearRecycler()
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// Takes no item ID; the user ID is the only argument.
			myCommand.CommandText="TWMP_News_ClearRecycler "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'");
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ÉèÖÃÄÚÈÝÊÇ·ñÉóºË
		/// </summary>
		/// <param name="NewsID">ÄÚÈݹÜÀíµÄID</param>
		/// <param name="Approved">ÊÇ·ñÉóºË</param>
		public void SetNewsApproved(Guid NewsID,bool Approved)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// Approval is sent as 1 or 0, never NULL, unlike the AddNews and ModifyNews overloads
			// that lack an Approved argument.
			myCommand.CommandText="TWMP_News_SetNewsApproved "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"', "+(Approved?"1":"0");
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// Ôö¼ÓÄÚÈÝ»ý·Ö
		/// </summary>
		/// <param name="NewsID"></param>
		public void AddScore(Guid NewsID)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// Adds 1 to the score. The next overload adds N, which may be negative and is written
			// as plain integer text.
			myCommand.CommandText="TWMP_News_AddScore "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"', 1";
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// Ôö¼ÓÄÚÈÝ»ý·Ö
		/// </summary>
		/// <param name="NewsID"></param>
		/// <param name="N"></param>
		public void AddScore(Guid NewsID,int N)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			myCommand.CommandText="TWMP_News_AddScore "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"', "+N;
			myCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// ÉèÖÃÄÚÈݽ±Àø»ý·Ö
		/// </summary>
		/// <param name="NewsID"></param>
		/// <param name="NewScore"></param>
		/// <example>
		/// <code>
		/// //½«»ý·ÖÉèΪ20·Ö
		/// SetNewsScore(NewsID,20);
		/// </code>
		/// </example>
		public void SetNewsScore(Guid NewsID,Int64 NewScore)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=DataBaseConnection;
			// Unlike AddScore, this sends an absolute value as Int64 text, so a value past the int
			// range, such as 3000000000, is sent intact.
			myCommand.CommandText="TWMP_News_SetNewsScore "+(UserID==Guid.Empty?"NULL":"'"+UserID.ToString()+"'")+", '"+NewsID.ToString()+"', "+NewScore.ToString();
			myCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// Adds a named parameter and maps null to string.Empty, so no text field is ever sent as
		/// NULL, and null and empty input reach the procedure alike. SqlParameter infers the
		/// parameter type from the string value.
		/// </summary>
		private static void AddTextParameter(SqlCommand Command,string Name,string Value)
		{
			Command.Parameters.Add(new SqlParameter(Name,Value==null?string.Empty:Value));
		}

		/// <summary>
		/// Fills the eleven placeholders shared by AddNews and ModifyNews. The names must match the
		/// command text exactly. The order in which they are added does not matter, because they
		/// are bound by name.
		/// </summary>
		private static void AddNewsTextParameters(SqlCommand Command,string Subject,string SubjectImage,string SubjectImageInstruction,string SubSubject,string Summary,string Body,DateTime EventTime,string Provenance,string Author,string URL,DependentNewsAssembly DependentNews)
		{
			AddTextParameter(Command,"@Subject",Subject);
			AddTextParameter(Command,"@SubjectImage",SubjectImage);
			AddTextParameter(Command,"@SubjectImageInstruction",SubjectImageInstruction);
			AddTextParameter(Command,"@SubSubject",SubSubject);
			AddTextParameter(Command,"@Summary",Summary);
			AddTextParameter(Command,"@Body",Body);
			// EventTime goes as text in the current culture's default format, not the ISO form
			// used by the search methods, so the server must be able to convert that text.
			AddTextParameter(Command,"@EventTime",EventTime.ToString());
			AddTextParameter(Command,"@Provenance",Provenance);
			AddTextParameter(Command,"@Author",Author);
			AddTextParameter(Command,"@URL",URL);
			// ToString is called directly, so DependentNews must not be null. This text is what
			// GetNews later passes back to the DependentNewsAssembly constructor.
			AddTextParameter(Command,"@DependentNews",DependentNews.ToString());
		}
	}
}
