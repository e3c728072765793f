/*
 * Wraps one SQL Server connection and exposes user, group and membership operations. Each
 * operation builds a T-SQL batch that calls a named stored procedure. Each instance carries that
 * connection and an operator ID (UserID). Every call except LoginSystem, CheckLogin and
 * RefreshUserOnline sends the operator ID as the procedure's first argument, or NULL when it is
 * Guid.Empty. Callers must call Open before any query and Close afterwards. Reads map result rows
 * into UserInfo or GroupInfo (or a name string), writes run ExecuteNonQuery, and passwords and
 * answers are hashed by EncryptPassword before they are sent.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;

namespace Alrolix.Website.User
{
	/// <summary>
	/// 提供用户访问入口
	/// </summary>
	public class User
	{
		/// <summary>
		/// The one connection every command in this class uses. It is either created from a
		/// connection string here or borrowed from the caller, and Close closes it in both cases.
		/// </summary>
		private SqlConnection DataBaseConnection=null;
		#region 全局常量
		/// <summary>
		/// 超过20分钟认为是离线状态
		/// </summary>
		public static TimeSpan OnlineOutTime=new TimeSpan(0,20,0);
		/// <summary>
		/// 所有人
		/// </summary>
		public static readonly Guid Everyone=new Guid("35c45b40-47b9-4852-ac33-db6274cfce8f");
		/// <summary>
		/// 管理员组标识号
		/// </summary>
		public static readonly Guid Administrators=new Guid("D78962FB-FBE9-4728-8007-AFDA0493D964");
		/// <summary>
		/// 客人组标识号(访客)
		/// </summary>
		public static readonly Guid Guests=new Guid("C5491975-6D73-4E09-A78D-E897CDFCE186");
		/// <summary>
		/// 用户组标识号
		/// </summary>
		public static readonly Guid Users=new Guid("A08C0D48-578E-40F1-BE22-61FD4867A26F");
		/// <summary>
		/// 新闻发布者标识号
		/// </summary>
		public static readonly Guid NewsKeys=new Guid("4ea71f72-c598-4fe7-a470-e74d1315821e");
		/// <summary>
		/// 系统缺省值用户标识号
		/// </summary>
		public static readonly Guid _System=new Guid("817c0827-7212-4d8d-8c92-214e8d7cc54a");
		/// <summary>
		/// 缺省管理员标识号
		/// </summary>
		public static readonly Guid Administrator=new Guid("14969A20-93C7-4B10-92C1-F3C0A029089A");
		/// <summary>
		/// 缺省客人标识
		/// </summary>
		public static readonly Guid Guest=new Guid("928A0F0B-06C3-45F0-AE76-AB595A6F8A12");
		#endregion
		#region 全局属性
		/// <summary>
		/// 操作员的ID
		/// </summary>
		public Guid UserID
		{
			get{return _UserID;}
			set{_UserID=value;}
		}
		/// <summary>
		/// Defaults to the Guest ID, so a new instance sends that ID as the operator unless the
		/// caller passes or sets another. Setting it to Guid.Empty makes every operator argument
		/// the literal NULL instead.
		/// </summary>
		private Guid _UserID=Guest;
		#endregion
		#region 构造函数
		/// <summary>
		/// Creates a new connection owned by this instance; it starts closed, so Open must run
		/// before any query method.
		/// </summary>
		public User(string ConnectionString)
		{
			this.DataBaseConnection=new SqlConnection(ConnectionString);
		}
		/// <summary>
		/// Shares the caller's connection in whatever state it is in; calling Close on this object
		/// closes the caller's connection too.
		/// </summary>
		public User(SqlConnection Connection)
		{
			this.DataBaseConnection=Connection;
		}
		/// <summary>
		/// Same as the string constructor, but the given ID replaces the Guest default as the
		/// operator sent with every call.
		/// </summary>
		public User(string ConnectionString,Guid UserID)
		{
			this.DataBaseConnection=new SqlConnection(ConnectionString);
			this._UserID=UserID;
		}
		/// <summary>
		/// Borrows the caller's connection and uses the given ID as the operator for all later
		/// calls.
		/// </summary>
		public User(SqlConnection Connection,Guid UserID)
		{
			this.DataBaseConnection=Connection;
			this._UserID=UserID;
		}
		#endregion
		#region 主要
		/// <summary>
		/// Opening an already open SqlConnection throws InvalidOperationException, which is
		/// swallowed here so Open can be called repeatedly. The same exception is also raised when
		/// no connection string is set, and it is swallowed in that case too.
		/// </summary>
		public void Open()
		{
			
			try
			{
				this.DataBaseConnection.Open();
			}
			catch(InvalidOperationException)
			{
				//打开数据的时候出错(已经打开)
			}
			catch
			{
				// Any other failure, such as a SqlException when the server cannot be reached,
				// propagates to the caller unchanged.
				throw;
			}
		}
		public void Close()
		{
			// The connection is null only when a SqlConnection constructor was given null. Closing
			// an already closed SqlConnection does nothing, so Close may be called more than once.
			if(this.DataBaseConnection!=null)
			{
				this.DataBaseConnection.Close();
			}
		}
		/// <summary>
		/// Appends a fixed suffix to the input and returns the SHA-1 digest as 40 uppercase hex
		/// characters. Equal inputs always give equal strings, which is what lets a login compare
		/// against the stored hash. In C#, null plus a string is just that string, so a null
		/// password hashes exactly like an empty one.
		/// </summary>
		public static string EncryptPassword(string Password)
		{
			return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password+"DBN","sha1");
        }
		
		#endregion
		#region 会员系统
		#region 会员登录
		/// <summary>
		/// 会员登录
		/// </summary>
		/// <param name="UserName">用户名</param>
		/// <param name="UserPassword">用户密码</param>
		/// <returns>如果用户登录成功则返回用户信息，登录失败则返回 null </returns>
		public UserInfo LoginSystem(string UserName,string UserPassword)
		{
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			// A text batch that begins with a procedure name is run by SQL Server as a call to
			// that procedure, with the values after it passed by position. Only the hash of the
			// password is sent, never the plain text.
			DataProc.CommandText="TWMP_User_Login @UserName, @UserPassword";
			// A null user name is replaced by an empty string, because AddWithValue with null
			// leaves the parameter without a value and the command fails instead of sending SQL
			// NULL.
			DataProc.Parameters.AddWithValue("@UserName",UserName ?? "");
			DataProc.Parameters.AddWithValue("@UserPassword",EncryptPassword(UserPassword));
			// ExecuteReader needs an open connection, so Open must have been called. The reader is
			// created before the try block, so if this call throws, the finally block is never
			// entered.
			DataReader=DataProc.ExecuteReader();
			try
			{
				// The loop returns on the first row, so only one row is ever mapped and any extra
				// rows are ignored.
				while(DataReader.Read())
				{
					// Each column goes through ToString and then a Parse. A NULL column becomes an
					// empty string, which makes bool.Parse or DateTime.Parse throw
					// FormatException, so the procedure must return non-null IsDisable and date
					// columns. Bit columns print as True or False, which bool.Parse accepts; dates
					// are parsed with the current culture.
					return new UserInfo(new Guid(DataReader["ID"].ToString()),
						DataReader["UserName"].ToString(),
						DataReader["UserPassword"].ToString(),
						bool.Parse(DataReader["IsDisable"].ToString()),
						DateTime.Parse(DataReader["RegisterTime"].ToString()),
						DateTime.Parse(DataReader["LastLoginTime"].ToString()),
						DateTime.Parse(DataReader["LastRefreshTime"].ToString()),
						DataReader["Name"].ToString(),
						DataReader["Company"].ToString(),
						DataReader["Email"].ToString(),
						DataReader["Question"].ToString(),
						DataReader["Answer"].ToString()
						);
				}
				// An empty result set gives null rather than an exception; the doc comment treats
				// that as a failed login.
				return null;
			}
			finally
			{
				// Runs after the return as well. The reader must be closed, because while it stays
				// open on this connection the next command on it would throw.
				DataReader.Close();
			}
		}
		#endregion
		#region 会员自动登录
		/// <summary>
		/// 会员自动登录
		/// </summary>
		/// <param name="UserID">用户标识</param>
		/// <returns>如果用户登录成功则返回用户信息，登录失败则返回 null </returns>
		public UserInfo CheckLogin(Guid UserID)
		{
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			// The ID is inlined as a quoted literal in its 36-character hyphenated form, which SQL
			// Server converts to uniqueidentifier. No operator ID is passed here, unlike the other
			// lookups.
			DataProc.CommandText="TWMP_User_CheckLogin '"+UserID.ToString()+"'";
			DataReader=DataProc.ExecuteReader();
			try
			{
				// Uses if instead of while, but the effect is the same: the first row is mapped
				// and the rest are ignored.
				if(DataReader.Read())
				{
					return new UserInfo(new Guid(DataReader["ID"].ToString()),
						DataReader["UserName"].ToString(),
						DataReader["UserPassword"].ToString(),
						bool.Parse(DataReader["IsDisable"].ToString()),
						DateTime.Parse(DataReader["RegisterTime"].ToString()),
						DateTime.Parse(DataReader["LastLoginTime"].ToString()),
						DateTime.Parse(DataReader["LastRefreshTime"].ToString()),
						DataReader["Name"].ToString(),
						DataReader["Company"].ToString(),
						DataReader["Email"].ToString(),
						DataReader["Question"].ToString(),
						DataReader["Answer"].ToString()
						);
				}
				return null;
			}
			finally
			{
				DataReader.Close();
			}
		}
		#endregion
		#region 获取会员信息
		/// <summary>
		/// 取得会员信息
		/// </summary>
		/// <param name="UserName">用户名</param>
		/// <returns>用户信息</returns>
		public UserInfo GetUserInfo(string UserName)
		{
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			// With the default Guest operator, the text becomes TWMP_User_GetUserByUserName
			// '<guest id>', @UserName; with Guid.Empty it becomes TWMP_User_GetUserByUserName
			// NULL, @UserName.
			DataProc.CommandText="TWMP_User_GetUserByUserName "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", @UserName";
			DataProc.Parameters.AddWithValue("@UserName",UserName ?? "");
			DataReader=DataProc.ExecuteReader();
			try
			{
				while(DataReader.Read())
				{
					return new UserInfo(new Guid(DataReader["ID"].ToString()),
						DataReader["UserName"].ToString(),
						DataReader["UserPassword"].ToString(),
						bool.Parse(DataReader["IsDisable"].ToString()),
						DateTime.Parse(DataReader["RegisterTime"].ToString()),
						DateTime.Parse(DataReader["LastLoginTime"].ToString()),
						DateTime.Parse(DataReader["LastRefreshTime"].ToString()),
						DataReader["Name"].ToString(),
						DataReader["Company"].ToString(),
						DataReader["Email"].ToString(),
						DataReader["Question"].ToString(),
						DataReader["Answer"].ToString()
						);
				}
				// Returns null when no row comes back for that name.
				return null;
			}
			finally
			{
				DataReader.Close();
			}
		}
		/// <summary>
		/// 取得会员信息
		/// </summary>
		/// <param name="UserID">用户标识</param>
		/// <returns>用户信息</returns>
		public UserInfo GetUserInfo(Guid UserID)
		{
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			// The instance's UserID is the operator and the parameter UserID is the user being
			// looked up; both are inlined as quoted literals.
			DataProc.CommandText="TWMP_User_GetUser "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+UserID.ToString()+"'";
			DataReader=DataProc.ExecuteReader();
			try
			{
				while(DataReader.Read())
				{
					return new UserInfo(new Guid(DataReader["ID"].ToString()),
						DataReader["UserName"].ToString(),
						DataReader["UserPassword"].ToString(),
						bool.Parse(DataReader["IsDisable"].ToString()),
						DateTime.Parse(DataReader["RegisterTime"].ToString()),
						DateTime.Parse(DataReader["LastLoginTime"].ToString()),
						DateTime.Parse(DataReader["LastRefreshTime"].ToString()),
						DataReader["Name"].ToString(),
						DataReader["Company"].ToString(),
						DataReader["Email"].ToString(),
						DataReader["Question"].ToString(),
						DataReader["Answer"].ToString()
						);
				}
				return null;
			}
			finally
			{
				DataReader.Close();
			}
		}
		/// <summary>
		/// 取得会员信息
		/// </summary>
		/// <returns>会员信息</returns>
		public UserInfo[] GetUserInfo()
		{
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			// Rows are gathered in an untyped list because their number is not known until the
			// reader is exhausted.
			System.Collections.ArrayList Recordset=new System.Collections.ArrayList();
			DataProc.CommandText="TWMP_User_GetAllUser "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'");
			DataReader=DataProc.ExecuteReader();
			try
			{
				while(DataReader.Read())
				{
					Recordset.Add(
					new UserInfo(new Guid(DataReader["ID"].ToString()),
						DataReader["UserName"].ToString(),
						DataReader["UserPassword"].ToString(),
						bool.Parse(DataReader["IsDisable"].ToString()),
						DateTime.Parse(DataReader["RegisterTime"].ToString()),
						DateTime.Parse(DataReader["LastLoginTime"].ToString()),
						DateTime.Parse(DataReader["LastRefreshTime"].ToString()),
						DataReader["Name"].ToString(),
						DataReader["Company"].ToString(),
						DataReader["Email"].ToString(),
						DataReader["Question"].ToString(),
						DataReader["Answer"].ToString()
						));
				}
			}
			finally
			{
				DataReader.Close();
			}
			// ToArray with the element type gives a typed UserInfo[]. With no rows the result is a
			// zero-length array, never null.
			return (UserInfo[])Recordset.ToArray(typeof(UserInfo));
		}
		#endregion
		#region 搜索用户
		/// <summary>
		/// 搜索用户信息（分页）
		/// </summary>
		/// <param name="SearchKeyword">要搜索的关键字</param>
		/// <param name="IsDisable">是否禁用</param>
		/// <param name="BeginRegisterTime">注册起始日期</param>
		/// <param name="EndRegisterTime">注册截止日期</param>
		/// <param name="BeginLastLoginTime">最后登录时间</param>
		/// <param name="EndLastLoginTime">最后登录时间</param>
		/// <param name="IsOnline">是否在线</param>
		/// <param name="GroupID">所属组标识</param>
		/// <param name="PageIndex">要显示的页的索引，索引起始值为 0</param>
		/// <param name="PageSize">每页的记录数</param>
		/// <param name="OrderField">排序字段</param>
		/// <param name="Order">排序方向</param>
		/// <param name="RecordsCount">搜索结果的记录数</param>
		/// <param name="PageCount">搜索结果的页数</param>
		/// <returns>用户信息</returns>
		public UserInfo[] SearchUserPage(
			string SearchKeyword,
			TrinomialType IsDisable,
			DateTime BeginRegisterTime,
			DateTime EndRegisterTime,
			DateTime BeginLastLoginTime,
			DateTime EndLastLoginTime,
			TrinomialType IsOnline,
			Guid GroupID,
			int PageIndex,
			int PageSize,
			UserSortFieldType OrderField,
			bool Order,
			out int RecordsCount,
			out int PageCount
			)
		{
			// Both counts are zeroed first so they read 0 when the procedure returns no totals
			// result set.
			RecordsCount=0;
			PageCount=0;
			System.Collections.ArrayList Recordset=new System.Collections.ArrayList();
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			
			string SQLCommand="";
			// The batch is built one argument at a time, so the appends below must stay in the
			// procedure's positional order: operator, keyword, disabled flag, register-time
			// bounds, login-time bounds, online flag, group, page index, page size, sort.
			SQLCommand+="TWMP_User_SearchUserPage "
				+(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'");//操作员标识
			// Only the keyword goes through a SqlParameter. When it is null or empty the literal
			// NULL is written instead, and the parameter added next is still attached but not
			// referenced by the text.
			SQLCommand+=", "+(SearchKeyword==null || SearchKeyword=="" ? "NULL" : "@SearchKeyword"); //查询关键字
			DataProc.Parameters.AddWithValue("@SearchKeyword",SearchKeyword ?? "");
			// Yes becomes 1, No becomes 0 and YesOrNo becomes NULL.
			switch(IsDisable)
			{
				case TrinomialType.Yes:		SQLCommand+=", 1"; break;
				case TrinomialType.No:		SQLCommand+=", 0"; break;
				case TrinomialType.YesOrNo:	SQLCommand+=", NULL"; break;
			}
			// DateTime.MinValue on a begin bound and DateTime.MaxValue on an end bound are the
			// markers for no bound and become NULL. Any other value is written in the
			// culture-independent s format, yyyy-MM-ddTHH:mm:ss, inside quotes. MaxValue given as
			// a begin bound is not a marker and is sent as a real date.
			SQLCommand+=", "+(BeginRegisterTime==DateTime.MinValue ? "NULL" : "'"+BeginRegisterTime.ToString("s")+"'"); //注册起始日期
			SQLCommand+=", "+(EndRegisterTime==DateTime.MaxValue ? "NULL" : "'"+EndRegisterTime.ToString("s")+"'"); //注册截止日期
			SQLCommand+=", "+(BeginLastLoginTime==DateTime.MinValue ? "NULL" : "'"+BeginLastLoginTime.ToString("s")+"'"); //最后登录时间
			SQLCommand+=", "+(EndLastLoginTime==DateTime.MaxValue ? "NULL" : "'"+EndLastLoginTime.ToString("s")+"'"); //最后登录时间
			// The online filter is encoded the same way as the disabled flag.
			switch(IsOnline)
			{
				case TrinomialType.Yes:		SQLCommand+=", 1"; break;
				case TrinomialType.No:		SQLCommand+=", 0"; break;
				case TrinomialType.YesOrNo:	SQLCommand+=", NULL"; break;
			}
			// Guid.Empty as the group means NULL; any other ID is sent as a quoted literal.
			SQLCommand+=", "+(GroupID==Guid.Empty ? "NULL" : "'"+GroupID.ToString()+"'"); //所属组标识
			// Both numbers are inlined unchanged, and page index 0 is the first page. For example,
			// PageIndex 2 with PageSize 20 appends ", 2, 20".
			SQLCommand+=", "+PageIndex.ToString();//页索引
			SQLCommand+=", "+PageSize.ToString();//页大小

			// The sort argument is a quoted string holding a bracketed column name and a
			// direction, where Order true means ASC and false means DESC. For example, UserName
			// with Order false appends ", '[UserName] DESC'". For None both branches append NULL,
			// so Order has no effect.
			switch(OrderField)
			{
				case UserSortFieldType.None:
					if(Order)
					{
						SQLCommand+=", NULL";
					}
					else
					{
						SQLCommand+=", NULL";
					}
					break;
				case UserSortFieldType.ID:
					if(Order)
					{
						SQLCommand+=", '[ID] ASC'";
					}
					else
					{
						SQLCommand+=", '[ID] DESC'";
					}
					break;
				case UserSortFieldType.UserName:
					if(Order)
					{
						SQLCommand+=", '[UserName] ASC'";
					}
					else
					{
						SQLCommand+=", '[UserName] DESC'";
					}
					break;
				case UserSortFieldType.IsDisable:
					if(Order)
					{
						SQLCommand+=", '[IsDisable] ASC'";
					}
					else
					{
						SQLCommand+=", '[IsDisable] DESC'";
					}
					break;
				case UserSortFieldType.RegisterTime:
					if(Order)
					{
						SQLCommand+=", '[RegisterTime] ASC'";
					}
					else
					{
						SQLCommand+=", '[RegisterTime] DESC'";
					}
					break;
				case UserSortFieldType.LastLoginTime:
					if(Order)
					{
						SQLCommand+=", '[LastLoginTime] ASC'";
					}
					else
					{
						SQLCommand+=", '[LastLoginTime] DESC'";
					}
					break;
				case UserSortFieldType.Name:
					if(Order)
					{
						SQLCommand+=", '[Name] ASC'";
					}
					else
					{
						SQLCommand+=", '[Name] DESC'";
					}
					break;
				case UserSortFieldType.Company:
					if(Order)
					{
						SQLCommand+=", '[Company] ASC'";
					}
					else
					{
						SQLCommand+=", '[Company] DESC'";
					}
					break;
				case UserSortFieldType.Email:
					if(Order)
					{
						SQLCommand+=", '[Email] ASC'";
					}
					else
					{
						SQLCommand+=", '[Email] DESC'";
					}
					break;
				case UserSortFieldType.Question:
					if(Order)
					{
						SQLCommand+=", '[Question] ASC'";
					}
					else
					{
						SQLCommand+=", '[Question] DESC'";
					}
					break;
					
			}
			DataProc.CommandText=SQLCommand;
			DataReader=DataProc.ExecuteReader();
			try
			{
				// Each row on the current page becomes one UserInfo, with the same non-null column
				// requirements as the single-row lookups.
				while(DataReader.Read())
				{
					Recordset.Add(
						new UserInfo(new Guid(DataReader["ID"].ToString()),
							DataReader["UserName"].ToString(),
							DataReader["UserPassword"].ToString(),
							bool.Parse(DataReader["IsDisable"].ToString()),
							DateTime.Parse(DataReader["RegisterTime"].ToString()),
							DateTime.Parse(DataReader["LastLoginTime"].ToString()),
							DateTime.Parse(DataReader["LastRefreshTime"].ToString()),
							DataReader["Name"].ToString(),
							DataReader["Company"].ToString(),
							DataReader["Email"].ToString(),
							DataReader["Question"].ToString(),
							DataReader["Answer"].ToString()
							));
				}
				// The totals come from the procedure's second result set and are read before the
				// reader is closed. If that set is missing or empty, both counts keep the 0 set at
				// the top.
				if(DataReader.NextResult() && DataReader.Read())
				{
					RecordsCount=int.Parse(DataReader["RecordsCount"].ToString());
					PageCount=int.Parse(DataReader["PageCount"].ToString());
				}
			}
			finally
			{
				DataReader.Close();
			}
			return (UserInfo[])Recordset.ToArray(typeof(UserInfo));
		}

		#endregion
		#region 增加用户
		/// <summary>
		/// 增加用户
		/// </summary>
		/// <param name="UserName">用户名</param>
		/// <param name="UserPassword">用户密码</param>
		/// <param name="IsDisable">状态：是否被禁用</param>
		/// <param name="Name">实际用户名</param>
		/// <param name="Company">公司名称</param>
		/// <param name="Email">Email地址</param>
		/// <param name="Question">密码提问</param>
		/// <param name="Answer">密码答案</param>
		public void AddUser(string UserName,string UserPassword,bool IsDisable,string Name,string Company,string Email,string Question,string Answer)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			// IsDisable is inlined as 1 or 0; all text values go through parameters, with null
			// replaced by an empty string.
			DataProc.CommandText="TWMP_User_AddUser "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", @UserName"+
				", @UserPassword"+
				", "+(IsDisable ? "1" : "0")+
				", @Name"+
				", @Company"+
				", @Email"+
				", @Question"+
				", @Answer";
			DataProc.Parameters.AddWithValue("@UserName",UserName ?? "");
			DataProc.Parameters.AddWithValue("@UserPassword",EncryptPassword(UserPassword));
			DataProc.Parameters.AddWithValue("@Name",Name ?? "");
			DataProc.Parameters.AddWithValue("@Company",Company ?? "");
			DataProc.Parameters.AddWithValue("@Email",Email ?? "");
			DataProc.Parameters.AddWithValue("@Question",Question ?? "");
			// The answer is hashed like the password, so the stored Answer is a hash; to check a
			// candidate answer, pass it through EncryptPassword and compare the results.
			DataProc.Parameters.AddWithValue("@Answer",EncryptPassword(Answer));
			// Nothing is returned, and any error raised by the procedure surfaces as an exception
			// from this call.
			DataProc.ExecuteNonQuery();
		}

		#endregion
		#region 删除用户
		/// <summary>
		/// 删除用户
		/// </summary>
		/// <param name="UserID">用户标识</param>
		public void RemoveUser(Guid UserID)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			// The argument order is operator, then the user being removed.
			DataProc.CommandText="TWMP_User_RemoveUser "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+UserID.ToString()+"'";
			DataProc.ExecuteNonQuery();
		}

		#endregion
		#region 修改操作员姓名
		/// <summary>
		/// 修改操作员姓名
		/// </summary>
		/// <param name="UserID">用户标识</param>
		/// <param name="UserName">用户名</param>
		public void ModifyUserName(Guid UserID,string UserName)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			DataProc.CommandText="TWMP_User_ModifyUserName "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+UserID.ToString()+"'"+
				", @UserName";
			// Calling ToString on a null user name throws NullReferenceException before anything
			// is sent, whereas the other methods substitute an empty string.
			DataProc.Parameters.AddWithValue("@UserName",UserName.ToString());
			DataProc.ExecuteNonQuery();
		}

		#endregion
		#region 修改操作员状态
		/// <summary>
		/// 修改操作员状态
		/// </summary>
		/// <param name="UserID">用户标识</param>
		/// <param name="IsDisable">是否禁用</param>
		public void ModifyUserIsDisable(Guid UserID,bool IsDisable)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			// The target user is inlined and the flag is written as 1 or 0.
			DataProc.CommandText="TWMP_User_SetIsDisable "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+UserID.ToString()+"'"+
				", "+(IsDisable ? "1" : "0");
			DataProc.ExecuteNonQuery();
		}

		#endregion
		#region 修改操作员密码
		/// <summary>
		/// 修改操作员密码
		/// </summary>
		/// <param name="UserID">用户标识</param>
		/// <param name="NewUserPassword">新密码</param>
		public void ModifyPassword(Guid UserID,string NewUserPassword)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			DataProc.CommandText="TWMP_User_ModifyPassword "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+UserID.ToString()+"'"+
				", @NewUserPassword";
			// The new password is stored as its EncryptPassword hash, which matches how
			// LoginSystem hashes the typed password before comparing.
			DataProc.Parameters.AddWithValue("@NewUserPassword",EncryptPassword(NewUserPassword));
			DataProc.ExecuteNonQuery();
		}

		#endregion
		#region 修改操作员密码提问及答案
		/// <summary>
		/// 修改操作员密码提问及答案
		/// </summary>
		/// <param name="UserID">用户标识</param>
		/// <param name="Question">密码提问</param>
		/// <param name="Answer">密码答案</param>
		public void ModifyQuestionAndAnswer(Guid UserID,string Question,string Answer)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			DataProc.CommandText="TWMP_User_ModifyQuestionAndAnswer "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+UserID.ToString()+"'"+
				", @Question"+
				", @Answer";
			DataProc.Parameters.AddWithValue("@Question",Question ?? "");
			// The question is stored as given, while the answer is stored as its hash, the same
			// way as in AddUser.
			DataProc.Parameters.AddWithValue("@Answer",EncryptPassword(Answer));
			DataProc.ExecuteNonQuery();
		}

		#endregion
		#region 修改操作员信息
		/// <summary>
		/// 修改操作员基本信息
		/// </summary>
		/// <param name="UserID">用户ID</param>
		/// <param name="Name">实际用户名</param>
		/// <param name="Company">公司名称</param>
		/// <param name="Email">Email地址</param>
		public void ModifyUser(Guid UserID,string Name,string Company,string Email)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			DataProc.CommandText="TWMP_User_ModifyUser "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+UserID.ToString()+"'"+
				", @Name"+
				", @Company"+
				", @Email";
			DataProc.Parameters.AddWithValue("@Name",Name ?? "");
			DataProc.Parameters.AddWithValue("@Company",Company ?? "");
			DataProc.Parameters.AddWithValue("@Email",Email ?? "");
			DataProc.ExecuteNonQuery();
		}
		#endregion
		#region 刷新操作员在线状态
		/// <summary>
		/// 刷新操作员在线状态
		/// </summary>
		/// <param name="UserID">用户标识</param>
		public void RefreshUserOnline(Guid UserID)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			// Only the target user ID is passed, with no operator argument.
			DataProc.CommandText="TWMP_User_RefreshUserOnline '"+UserID.ToString()+"'";
			DataProc.ExecuteNonQuery();
		}
		#endregion
		#endregion
		#region 组系统
		/// <summary>
		/// 取得组信息
		/// </summary>
		/// <param name="ID">ID</param>
		/// <returns>组信息</returns>
		public GroupInfo GetGroup(Guid ID)
		{
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			// The argument order is operator, then the group ID.
			DataProc.CommandText="TWMP_User_GetGroup "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+ID.ToString()+"'";
			DataReader=DataProc.ExecuteReader();
			try
			{
				while(DataReader.Read())
				{
					// AllowDelete must be a non-null bit and CreateTime a non-null date, or the
					// Parse calls throw. Only the first row is mapped.
					return new GroupInfo(new Guid(DataReader["ID"].ToString()),
						DataReader["GroupName"].ToString(),
						bool.Parse(DataReader["AllowDelete"].ToString()),
						DataReader["Declaration"].ToString(),
						DateTime.Parse(DataReader["CreateTime"].ToString())
						);
				}
				return null;
			}
			finally
			{
				DataReader.Close();
			}
		}
		/// <summary>
		/// 取得组信息
		/// </summary>
		/// <param name="GroupName">组名</param>
		/// <returns>组信息</returns>
		public GroupInfo GetGroup(string GroupName)
		{
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			DataProc.CommandText="TWMP_User_GetGroupByGroupName "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", @GroupName";
			// A null group name is sent as an empty string.
			DataProc.Parameters.AddWithValue("@GroupName",GroupName ?? "");
			DataReader=DataProc.ExecuteReader();
			try
			{
				while(DataReader.Read())
				{
					return new GroupInfo(new Guid(DataReader["ID"].ToString()),
						DataReader["GroupName"].ToString(),
						bool.Parse(DataReader["AllowDelete"].ToString()),
						DataReader["Declaration"].ToString(),
						DateTime.Parse(DataReader["CreateTime"].ToString())
						);
				}
				return null;
			}
			finally
			{
				DataReader.Close();
			}
		}
		/// <summary>
		/// 搜索组信息（分页）
		/// </summary>
		/// <param name="AllowDelete">允许删除</param>
		/// <param name="UserID">用户标识</param>
		/// <param name="PageIndex">要显示的页的索引，索引起始值为 0</param>
		/// <param name="PageSize">每页的记录数</param>
		/// <param name="OrderField">排序字段</param>
		/// <param name="Order">排序方向</param>
		/// <param name="RecordsCount">搜索结果的记录数</param>
		/// <param name="PageCount">搜索结果的页数</param>
		/// <returns>组信息</returns>
		public GroupInfo[] SearchGroupPage(TrinomialType AllowDelete,Guid UserID,int PageIndex,int PageSize,GroupSortFieldType OrderField,bool Order, out int RecordsCount,out int PageCount)
		{
			RecordsCount=0;
			PageCount=0;
			System.Collections.ArrayList Recordset=new System.Collections.ArrayList();
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;

			string SQLCommand="";
			// The argument order is operator, delete flag, user filter, page index, page size,
			// sort. The parameter UserID hides the property, so this.UserID supplies the operator
			// while the bare UserID is the filter.
			SQLCommand+="TWMP_User_SearchGroupPage "
				+(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'");//操作员标识
			switch(AllowDelete)
			{
				case TrinomialType.Yes:				SQLCommand+=", 1"; break;
				case TrinomialType.No:				SQLCommand+=", 0"; break;
				case TrinomialType.YesOrNo:			SQLCommand+=", NULL"; break;
			}
			
			// Guid.Empty as the filter user becomes NULL.
			SQLCommand+=", "+(UserID==Guid.Empty ? "NULL" : "'"+UserID.ToString()+"'");//用户标识
			SQLCommand+=", "+PageIndex.ToString();//页索引
			SQLCommand+=", "+PageSize.ToString();//页大小

			// Uses the same sort encoding as the user search: a quoted column and direction, or
			// NULL for None whatever Order is.
			switch(OrderField)
			{
				case GroupSortFieldType.None:
					if(Order)
					{
						SQLCommand+=", NULL";
					}
					else
					{
						SQLCommand+=", NULL";
					}
					break;
				case GroupSortFieldType.ID:
					if(Order)
					{
						SQLCommand+=", '[ID] ASC'";
					}
					else
					{
						SQLCommand+=", '[ID] DESC'";
					}
					break;
				case GroupSortFieldType.GroupName:
					if(Order)
					{
						SQLCommand+=", '[GroupName] ASC'";
					}
					else
					{
						SQLCommand+=", '[GroupName] DESC'";
					}
					break;
				case GroupSortFieldType.AllowDelete:
					if(Order)
					{
						SQLCommand+=", '[AllowDelete] ASC'";
					}
					else
					{
						SQLCommand+=", '[AllowDelete] DESC'";
					}
					break;
				case GroupSortFieldType.CreateTime:
					if(Order)
					{
						SQLCommand+=", '[CreateTime] ASC'";
					}
					else
					{
						SQLCommand+=", '[CreateTime] DESC'";
					}
					break;
					
			}
			DataProc.CommandText=SQLCommand;
			DataReader=DataProc.ExecuteReader();
			try
			{
				while(DataReader.Read())
				{
					Recordset.Add(
						new GroupInfo(new Guid(DataReader["ID"].ToString()),
						DataReader["GroupName"].ToString(),
						bool.Parse(DataReader["AllowDelete"].ToString()),
						DataReader["Declaration"].ToString(),
						DateTime.Parse(DataReader["CreateTime"].ToString())
						));
				}
				// The totals are read from the second result set exactly as in SearchUserPage, and
				// stay 0 if it is absent.
				if(DataReader.NextResult() && DataReader.Read())
				{
					RecordsCount=int.Parse(DataReader["RecordsCount"].ToString());
					PageCount=int.Parse(DataReader["PageCount"].ToString());
				}
			}
			finally
			{
				DataReader.Close();
			}
			return (GroupInfo[])Recordset.ToArray(typeof(GroupInfo));
		}

		#region 取得某一会员所有组
		/// <summary>
		/// 取得某一会员所有组
		/// </summary>
		/// <param name="ID">会员ID</param>
		/// <returns>组信息</returns>
		public GroupInfo[] GetGroupByUser(Guid ID)
		{
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			// The argument order is operator, then the user whose groups are listed; all matching
			// rows are returned.
			DataProc.CommandText="TWMP_User_GetGroupByUser "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+ID.ToString()+"'";
			System.Collections.ArrayList Recordset=new System.Collections.ArrayList();
			DataReader=DataProc.ExecuteReader();
			try
			{
				while(DataReader.Read())
				{
					Recordset.Add(
						new GroupInfo(new Guid(DataReader["ID"].ToString()),
							DataReader["GroupName"].ToString(),
							bool.Parse(DataReader["AllowDelete"].ToString()),
							DataReader["Declaration"].ToString(),
							DateTime.Parse(DataReader["CreateTime"].ToString())
							));
				}
			}
			finally
			{
				DataReader.Close();
			}
			return (GroupInfo[])Recordset.ToArray(typeof(GroupInfo));
		}

		#endregion
		#region 取得某一组的用户
		/// <summary>
		/// 取得某一组的用户
		/// </summary>
		/// <param name="ID">组ID</param>
		/// <returns>会员信息</returns>
		public UserInfo[] GetUserByGroup(Guid ID)
		{
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			// The argument order is operator, then the group whose members are listed.
			DataProc.CommandText="TWMP_User_GetUserByGroup "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+ID.ToString()+"'";
			System.Collections.ArrayList Recordset=new System.Collections.ArrayList();
			DataReader=DataProc.ExecuteReader();
			try
			{
				while(DataReader.Read())
				{
					Recordset.Add(
						new UserInfo(new Guid(DataReader["ID"].ToString()),
							DataReader["UserName"].ToString(),
							DataReader["UserPassword"].ToString(),
							bool.Parse(DataReader["IsDisable"].ToString()),
							DateTime.Parse(DataReader["RegisterTime"].ToString()),
							DateTime.Parse(DataReader["LastLoginTime"].ToString()),
							DateTime.Parse(DataReader["LastRefreshTime"].ToString()),
							DataReader["Name"].ToString(),
							DataReader["Company"].ToString(),
							DataReader["Email"].ToString(),
							DataReader["Question"].ToString(),
							DataReader["Answer"].ToString()
							));
				}
			}
			finally
			{
				DataReader.Close();
			}
			return (UserInfo[])Recordset.ToArray(typeof(UserInfo));
		}

		#endregion
		#region 创建组
		/// <summary>
		/// 创建组
		/// </summary>
		/// <param name="GroupName">组名</param>
		/// <param name="Declaration">组说明</param>
		public void CreateGroup(string GroupName,string Declaration)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			// The final argument is fixed at 1 here, while ModifyGroup passes NULL in the same
			// position.
			DataProc.CommandText="TWMP_User_CreateGroup "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", @GroupName"+
				", @Declaration, 1";
			DataProc.Parameters.AddWithValue("@GroupName",GroupName ?? "");
			DataProc.Parameters.AddWithValue("@Declaration",Declaration ?? "");
			DataProc.ExecuteNonQuery();
		}
		#endregion
		#region 修改组
		/// <summary>
		/// 修改组
		/// </summary>
		/// <param name="ID">组ID</param>
		/// <param name="GroupName">组名</param>
		/// <param name="Declaration">组说明</param>
		public void ModifyGroup(Guid ID,string GroupName,string Declaration)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			// The argument order is operator, group ID, name, declaration, and then a fixed NULL.
			DataProc.CommandText="TWMP_User_ModifyGroup "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+ID.ToString()+"'"+
				", @GroupName"+
				", @Declaration, NULL";
			DataProc.Parameters.AddWithValue("@GroupName",GroupName ?? "");
			DataProc.Parameters.AddWithValue("@Declaration",Declaration ?? "");
			DataProc.ExecuteNonQuery();
		}

		#endregion
		#region 删除组
		/// <summary>
		/// 删除组
		/// </summary>
		/// <param name="ID">组ID</param>
		public void DeleteGroup(Guid ID)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			// The argument order is operator, then the group being deleted.
			DataProc.CommandText="TWMP_User_DeleteGroup "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+ID.ToString()+"'";
			DataProc.ExecuteNonQuery();
		}
		#endregion
		#region 增加用户到组
		/// <summary>
		/// 增加用户到组
		/// </summary>
		/// <param name="UserID">用户ID</param>
		/// <param name="GroupID">组ID</param>
		public void AddUserToGroup(Guid UserID,Guid GroupID)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			// The argument order is operator, user, then group.
			DataProc.CommandText="TWMP_User_AddUserToGroup "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+UserID.ToString()+"'"+
				", '"+GroupID.ToString()+"'";
			DataProc.ExecuteNonQuery();
		}
		#endregion
		#region 从组删除用户
		/// <summary>
		/// 从组删除用户
		/// </summary>
		/// <param name="GroupID">组ID</param>
		/// <param name="UserID">用户ID</param>
		public void DeleteUserFromGroup(Guid GroupID,Guid UserID)
		{
			SqlCommand DataProc=new SqlCommand();
			DataProc.Connection=this.DataBaseConnection;
			// The order is reversed compared with AddUserToGroup: operator, group, then user,
			// matching this method's own parameter order.
			DataProc.CommandText="TWMP_User_DeleteUserFromGroup "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+GroupID.ToString()+"'"+
				", '"+UserID.ToString()+"'";
			DataProc.ExecuteNonQuery();
		}
		#endregion

		#region 取得组或个人名称
		/// <summary>
		/// 取得组或个人名称
		/// </summary>
		/// <param name="ID">组或用户标识</param>
		public string GetMemberName(Guid ID)
		{
			SqlCommand DataProc=new SqlCommand();
			SqlDataReader DataReader=null;
			DataProc.Connection=this.DataBaseConnection;
			// The ID may name either a group or a user; which one it is, is left to the procedure.
			DataProc.CommandText="TWMP_User_GetMemberName "+
				(this.UserID==Guid.Empty ? "NULL" : "'"+this.UserID.ToString()+"'")+
				", '"+ID.ToString()+"'";
			DataReader=DataProc.ExecuteReader();
			try
			{
				while(DataReader.Read())
				{
					 // Returns the MemberName of the first row and ignores any others.
					 return DataReader["MemberName"].ToString();
				}
			}
			finally
			{
				DataReader.Close();
			}
			// An empty string is returned when no row comes back, so callers cannot tell an
			// unknown ID from an empty name.
			return "";
		}
		#endregion
		#endregion
	}
}
