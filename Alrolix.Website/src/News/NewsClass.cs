/*
 * Wraps one SQL Server connection and runs stored procedures and table-valued functions for a tree
 * of news categories. It reads, lists, creates, edits, moves, reorders and deletes categories, and
 * reads and writes per-member permission records on them. It also flattens the category tree into
 * a DataTable that holds depth and line-drawing codes for display. Every command runs on the
 * shared connection and none of them opens it, so callers must call Open before any query and
 * Close afterwards. Most calls send UserID as their first argument, and the Guid.Empty value is
 * sent as SQL NULL.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;

namespace Alrolix.Website.News
{
	/// <summary>
	/// 新闻分类（管理类）。
	/// </summary>
	public class NewsClass
	{
		/// <summary>
		/// Identity sent as the first argument of most procedure calls in this class. If it equals
		/// Guid.Empty, the text NULL is sent in place of a quoted GUID.
		/// </summary>
		public Guid UserID
		{
			set{_UserID = value;}
			get{return _UserID;}
		}

		/// <summary>
		/// Shared by every SqlCommand built below. Constructors never open it; Open must be called
		/// first.
		/// </summary>
		private SqlConnection DataBaseConnection=null;

		/// <summary>
		/// Unless a constructor or the setter replaces it, calls run as the Guest identity from the
		/// User class.
		/// </summary>
		private Guid _UserID = Alrolix.Website.User.User.Guest;

		/// <summary>
		/// 新闻分类管理类
		/// </summary>
		/// <param name="ConnectionString">数据库连接字符串</param>
		public NewsClass(string ConnectionString)
		{
			// Only builds the connection object; no network work happens until Open is called.
			DataBaseConnection = new SqlConnection(ConnectionString);
		}

		/// <summary>
		/// 新闻分类管理类
		/// </summary>
		/// <param name="Connection">数据库连接</param>
		public NewsClass(SqlConnection Connection)
		{
			// Keeps the caller's connection, so Close on this object also closes that shared
			// connection.
			DataBaseConnection = Connection;
		}

		public NewsClass(string ConnectionString,Guid UserID)
		{
			DataBaseConnection = new SqlConnection(ConnectionString);
			// Same as the string constructor, but also replaces the default Guest identity.
			_UserID = UserID;
		}

		public NewsClass(SqlConnection Connection,Guid UserID)
		{
			DataBaseConnection = Connection;
			// Same as the connection constructor, but also replaces the default Guest identity.
			_UserID = UserID;
		}

		public void Open()
		{
			try
			{
				// SqlConnection.Open throws InvalidOperationException on an already-open
				// connection, and the handler below swallows it, so calling Open twice does no
				// harm. Any other failure, such as a bad server or bad credentials, reaches the
				// caller.
				this.DataBaseConnection.Open();
			}
			//连接已经打开
			catch(System.InvalidOperationException)
			{
			}
			catch
			{
				throw;
			}
		}

		public void Close()
		{
			//数据库连接存在则关闭
			if(DataBaseConnection!=null)
			{
				// SqlConnection.Close may be called on a connection that is already closed, so
				// repeated calls are harmless.
				DataBaseConnection.Close();
			}
		}

		/// <summary>
		/// 获取指定新闻分类
		/// </summary>
		/// <param name="newsClassID">要获得的新闻分类ID</param>
		/// <returns>返回指定新闻分类信息</returns>
		public NewsClassInfo GetNewsClass(Guid newsClassID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			SqlDataReader dr = null;
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			NewsClassInfo nci = null;

			// Sent as plain command text: a batch that starts with a procedure name runs it like
			// EXEC. Arguments are the user (or NULL) and the quoted category GUID. Example with
			// UserID empty: "TWMP_NewsClass_GetNewsClass NULL, '<id>'".
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_GetNewsClass " +(this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + newsClassID.ToString() + "'";

			// Runs before the try block, so if execution throws, dr is never assigned and the
			// finally block does not run.
			dr = DataBaseConnectionCommand.ExecuteReader();

			try
			{
				// Only the first row is used; with no row the method returns null.
				if(dr.Read())
				{
					// Each column goes through ToString and then a parse. bool.Parse accepts the
					// "True"/"False" text that bit columns give. A database NULL gives an empty
					// string, which makes the Guid, int and bool parses throw FormatException.
					nci = new NewsClassInfo(
						new Guid(dr["ID"].ToString()),
						new Guid(dr["ParentNewsClassID"].ToString()),
						dr["Name"].ToString(),
						int.Parse(dr["SortIndex"].ToString()),
						dr["URL"].ToString(),
						bool.Parse(dr["NewWindow"].ToString()),
						bool.Parse(dr["Approve"].ToString()),
						bool.Parse(dr["Hidden"].ToString()),
						dr["Declaration"].ToString(),
						bool.Parse(dr["ApproveReview"].ToString()),
						bool.Parse(dr["AllowScore"].ToString()),
						bool.Parse(dr["AllowReview"].ToString()),
						bool.Parse(dr["AllowMultiScore"].ToString()),
						dr["Image"].ToString()
						);
				}
			}
			finally
			{
				// Closing the reader frees the shared connection for the next command; a
				// connection cannot run a second command while a reader is still open on it.
				dr.Close();
			}
			return nci;
		}

		/// <summary>
		/// 获得指定新闻分类的下级分类。
		/// </summary>
		/// <param name="parentNewsClassID">要获得下级分类的ID，分类ID可以为Guid.Empty。</param>
		/// <param name="AllowReview">该学科是否允许评论，分类ID为Guid.Empty时System.DBNull.Value表示不限制是否允许评论。</param>
		/// <param name="ApproveReview">评论时是否必须经过审核，分类ID为Guid.Empty时System.DBNull.Value表示不限制评论时是否必须经过审核。</param>
		/// <param name="Hidden">是否在导航菜单中显示，分类ID为Guid.Empty时System.DBNull.Value表示不进行过滤。</param>
		/// <returns></returns>
		public NewsClassInfo[] GetSubNewsClass(Guid parentNewsClassID,TrinomialType NewWindow,TrinomialType Approve,TrinomialType URL,TrinomialType Hidden,TrinomialType AllowReview,TrinomialType ApproveReview,TrinomialType AllowScore,TrinomialType AllowMultiScore,int StartRecord,int Count)
		{
			// Collects rows untyped, then converts them to a typed array at the end.
			ArrayList lists = new ArrayList();
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			SqlDataReader dr=null;
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// Positional argument list. The order is: user, parent, then eight flags in the order
			// NewWindow, Approve, URL, Hidden, AllowReview, ApproveReview, AllowScore,
			// AllowMultiScore, then start, count, column list and sort clause. This flag order is
			// not the order of the NewsClassInfo constructor arguments. A parent of Guid.Empty
			// (the root) is sent as NULL.
			string cmdStr = "TWMP_NewsClass_GetSubNewsClass " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", ";
			cmdStr += (parentNewsClassID==Guid.Empty?"NULL":"'" + parentNewsClassID.ToString() + "'");
			// Each flag switch maps Yes to 1, No to 0 and YesOrNo to NULL, which means "do not
			// filter". There is no default branch, so any other value appends nothing and moves
			// every later argument one position to the left.
			switch(NewWindow)
			{
				case TrinomialType.Yes:
					cmdStr += ", 1";
					break;
				case TrinomialType.No:
					cmdStr += ", 0";
					break;
				case TrinomialType.YesOrNo:
					cmdStr += ", NULL";
					break;
			}
			switch(Approve)
			{
				case TrinomialType.Yes:
					cmdStr += ", 1";
					break;
				case TrinomialType.No:
					cmdStr += ", 0";
					break;
				case TrinomialType.YesOrNo:
					cmdStr += ", NULL";
					break;
			}
			switch(URL)
			{
				case TrinomialType.Yes:
					cmdStr += ", 1";
					break;
				case TrinomialType.No:
					cmdStr += ", 0";
					break;
				case TrinomialType.YesOrNo:
					cmdStr += ", NULL";
					break;
			}
			switch(Hidden)
			{
				case TrinomialType.Yes:
					cmdStr += ", 1";
					break;
				case TrinomialType.No:
					cmdStr += ", 0";
					break;
				case TrinomialType.YesOrNo:
					cmdStr += ", NULL";
					break;
			}
			switch(AllowReview)
			{
				case TrinomialType.Yes:
					cmdStr += ", 1";
					break;
				case TrinomialType.No:
					cmdStr += ", 0";
					break;
				case TrinomialType.YesOrNo:
					cmdStr += ", NULL";
					break;
			}
			switch(ApproveReview)
			{
				case TrinomialType.Yes:
					cmdStr += ", 1";
					break;
				case TrinomialType.No:
					cmdStr += ", 0";
					break;
				case TrinomialType.YesOrNo:
					cmdStr += ", NULL";
					break;
			}
			switch(AllowScore)
			{
				case TrinomialType.Yes:
					cmdStr += ", 1";
					break;
				case TrinomialType.No:
					cmdStr += ", 0";
					break;
				case TrinomialType.YesOrNo:
					cmdStr += ", NULL";
					break;
			}
			switch(AllowMultiScore)
			{
				case TrinomialType.Yes:
					cmdStr += ", 1";
					break;
				case TrinomialType.No:
					cmdStr += ", 0";
					break;
				case TrinomialType.YesOrNo:
					cmdStr += ", NULL";
					break;
			}
			// Example with UserID empty, parent root, NewWindow Yes, every other flag YesOrNo,
			// start 0 and count 10: "TWMP_NewsClass_GetSubNewsClass NULL, NULL, 1, NULL, NULL,
			// NULL, NULL, NULL, NULL, NULL, 0, 10, '*', '[SortIndex] ASC'".
			cmdStr += ", " + StartRecord.ToString();
			// int.MaxValue stands for "no limit" and is sent as NULL; any other count is sent as a
			// number.
			if(Count==int.MaxValue) cmdStr += ", NULL"; else cmdStr += ", " + Count.ToString();
			// The column list and the ORDER BY text are passed to the procedure as string
			// literals, so rows come back sorted by SortIndex.
			cmdStr += ", '*', '[SortIndex] ASC'";
			DataBaseConnectionCommand.CommandText = cmdStr;
			dr = DataBaseConnectionCommand.ExecuteReader();
			try
			{
				while(dr.Read())
				{
					lists.Add(new NewsClassInfo(
						new Guid(dr["ID"].ToString()),
						new Guid(dr["ParentNewsClassID"].ToString()),
						dr["Name"].ToString(),
						int.Parse(dr["SortIndex"].ToString()),
						dr["URL"].ToString(),
						bool.Parse(dr["NewWindow"].ToString()),
						bool.Parse(dr["Approve"].ToString()),
						bool.Parse(dr["Hidden"].ToString()),
						dr["Declaration"].ToString(),
						bool.Parse(dr["ApproveReview"].ToString()),
						bool.Parse(dr["AllowScore"].ToString()),
						bool.Parse(dr["AllowReview"].ToString()),
						bool.Parse(dr["AllowMultiScore"].ToString()),
						dr["Image"].ToString()));
				}
			}
			finally
			{
				dr.Close();
			}
			// An empty result gives an empty array, never null.
			return (NewsClassInfo[])(lists.ToArray(typeof(NewsClassInfo)));
		}

		/// <summary>
		/// 获得指定新闻分类的路径，包含指定的分类。
		/// </summary>
		/// <param name="NewsClassID">要获得路径的分类ID</param>
		/// <returns></returns>
		public NewsClassInfo[] GetNewsClassPath(Guid NewsClassID)
		{
			//根目录就不需要进行查询了直接返回空数组。
			if(NewsClassID==NewsClass.RootID) return new NewsClassInfo[0];

			// Reached only for non-root IDs; the root has no row, so it returns early with an
			// empty array.
			ArrayList lists = new ArrayList();
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			SqlDataReader dr=null;
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// Queries a table-valued function with no ORDER BY, so the path comes back in whatever
			// order the function yields its rows.
			DataBaseConnectionCommand.CommandText = "SELECT * FROM TWMP_NewsClass_GetNewsClassPath('" + NewsClassID.ToString() + "')";
			dr = DataBaseConnectionCommand.ExecuteReader();
			try
			{
				while(dr.Read())
				{
					lists.Add(new NewsClassInfo(
						new Guid(dr["ID"].ToString()),
						new Guid(dr["ParentNewsClassID"].ToString()),
						dr["Name"].ToString(),
						int.Parse(dr["SortIndex"].ToString()),
						dr["URL"].ToString(),
						bool.Parse(dr["NewWindow"].ToString()),
						bool.Parse(dr["Approve"].ToString()),
						bool.Parse(dr["Hidden"].ToString()),
						dr["Declaration"].ToString(),
						bool.Parse(dr["ApproveReview"].ToString()),
						bool.Parse(dr["AllowScore"].ToString()),
						bool.Parse(dr["AllowReview"].ToString()),
						bool.Parse(dr["AllowMultiScore"].ToString()),
						dr["Image"].ToString()));
				}
			}
			finally
			{
				dr.Close();
			}
			return (NewsClassInfo[])(lists.ToArray(typeof(NewsClassInfo)));
		}

		/// <summary>
		/// 创建新闻分类
		/// </summary>
		/// <param name="ParentNewsClassID">父级分类ID</param>
		/// <param name="Name">分类名称</param>
		/// <param name="NewWindow">是否在新窗口打开</param>
		/// <param name="Approve">是否需要经过审核</param>
		/// <param name="Declaration">分类说明</param>
		/// <param name="URL">跳转地址（如果有设置跳转地址则不能再创建新闻了）</param>
		/// <param name="Hidden">是否隐藏此分类（隐藏菜单）</param>
		/// <param name="ApproveReview">评论时是否必须经过审核</param>
		/// <param name="AllowScore">是否启用评功能</param>
		/// <param name="AllowReview">是否允许评论</param>
		/// <param name="AllowMultiScore">是否允许多个评分线</param>
		/// <param name="Image">分类图片地址</param>
		public void CreateNewsClass(Guid ParentNewsClassID,string Name,bool NewWindow,bool Approve,string Declaration,string URL,bool Hidden,bool ApproveReview,bool AllowScore,bool AllowReview,bool AllowMultiScore,string Image)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// The boolean options are written into the text as 1 or 0, in the same order as the
			// method parameters. The four free-text values go in as @-parameters.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_CreateNewsClass " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + ParentNewsClassID.ToString() + "', @Name, " + (NewWindow?"1":"0") + ", " + (Approve?"1":"0") + ", @Declaration, @URL, " + (Hidden?"1":"0") + ", " + (ApproveReview?"1":"0") + ", " + (AllowScore?"1":"0") + ", " + (AllowReview?"1":"0") + ", " + (AllowMultiScore?"1":"0") + ", @Image";
			// Each null string is replaced by an empty string, so every parameter carries a value
			// when the command runs.
			DataBaseConnectionCommand.Parameters.AddWithValue("@Name", Name ?? "");
			DataBaseConnectionCommand.Parameters.AddWithValue("@Declaration", Declaration ?? "");
			DataBaseConnectionCommand.Parameters.AddWithValue("@URL", URL ?? "");
			DataBaseConnectionCommand.Parameters.AddWithValue("@Image", Image ?? "");
			DataBaseConnectionCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 修改新闻分类
		/// </summary>
		/// <param name="ID">要修改的新闻分类</param>
		/// <param name="Name">新的分类名称</param>
		/// <param name="NewWindow">是否在新窗口打开</param>
		/// <param name="Approve">是否需要经过审核</param>
		/// <param name="Declaration">分类说明</param>
		/// <param name="URL">跳转地址（如果有设置跳转地址则不能再创建新闻了）</param>
		/// <param name="Hidden">是否隐藏此分类（隐藏菜单）</param>
		/// <param name="ApproveReview">评论时是否必须经过审核</param>
		/// <param name="AllowScore">是否启用评功能</param>
		/// <param name="AllowReview">是否允许评论</param>
		/// <param name="AllowMultiScore">是否允许多个评分线</param>
		/// <param name="Image">分类图片地址</param>
		public void ModifyNewsClass(Guid ID,string Name,bool NewWindow,bool Approve,string Declaration,string URL,bool Hidden,bool ApproveReview,bool AllowScore,bool AllowReview,bool AllowMultiScore,string Image)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// Same argument layout as CreateNewsClass, except that the second argument is the
			// category being changed instead of the parent.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_ModifyNewsClass " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + ID.ToString() + "', @Name, " + (NewWindow?"1":"0") + ", " + (Approve?"1":"0") + ", @Declaration, @URL, " + (Hidden?"1":"0") + ", " + (ApproveReview?"1":"0") + ", " + (AllowScore?"1":"0") + ", " + (AllowReview?"1":"0") + ", " + (AllowMultiScore?"1":"0") + ", @Image";
			DataBaseConnectionCommand.Parameters.AddWithValue("@Name", Name ?? "");
			DataBaseConnectionCommand.Parameters.AddWithValue("@Declaration", Declaration ?? "");
			DataBaseConnectionCommand.Parameters.AddWithValue("@URL", URL ?? "");
			DataBaseConnectionCommand.Parameters.AddWithValue("@Image", Image ?? "");
			DataBaseConnectionCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 将某个新闻分类移动到另一个分类下面
		/// </summary>
		/// <param name="ID">要移动的分类</param>
		/// <param name="ParentNewsClassID">要移动到的目录</param>
		public void MoveNewsClass(Guid ID,Guid ParentNewsClassID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// Arguments are the user, the category to move and the new parent, in that order.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_MoveNewsClass " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + ID.ToString() + "', '" + ParentNewsClassID.ToString() + "'";
			DataBaseConnectionCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 删除新闻分类
		/// </summary>
		/// <param name="ID">要删除的新闻分类</param>
		public void RemoveNewsClass(Guid ID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// The deletion itself, including any cascade to children or news, happens inside the
			// procedure.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_RemoveNewsClass " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + ID.ToString() + "'";
			DataBaseConnectionCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 将一个分类提升显示顺序
		/// </summary>
		/// <param name="ID">要移动的控件</param>
		public void ToFront(Guid ID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// Only the category ID is sent; the procedure decides which neighbour it swaps with.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_ToFrontNewsClass " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + ID.ToString() + "'";
			DataBaseConnectionCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 将一个分类降低显示顺序
		/// </summary>
		/// <param name="ID">要移动的控件</param>
		public void ToBack(Guid ID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// Mirror of ToFront; only the ID is sent and the reordering happens in the procedure.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_ToBackNewsClass " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + ID.ToString() + "'";
			DataBaseConnectionCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 设置分类的显示顺序
		/// </summary>
		/// <param name="ClassID">要设置的分类</param>
		/// <param name="NewSortIndex">新的显示顺序</param>
		public void SetSortIndex(Guid ClassID,int NewSortIndex)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// The index is sent as an integer literal; a negative value becomes text such as "-3".
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_SetSortIndexNewsClass " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + ClassID.ToString() + "', " + NewSortIndex.ToString();
			DataBaseConnectionCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 获得指定分类ID的指定权限ID的信息。
		/// </summary>
		/// <param name="ID">要获得的分类权限ID</param>
		/// <returns></returns>
		public NewsClassSecurityInfo GetSecurity(Guid ID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			SqlDataReader dr=null;
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			NewsClassSecurityInfo ncsi = null;
			// Takes only the permission record ID; unlike most calls here, no user argument is
			// sent.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_GetSecurity '" + ID.ToString() + "'";
			dr = DataBaseConnectionCommand.ExecuteReader();
			try
			{
				if(dr.Read())
				{
					// Three GUID columns followed by eighteen flag columns, in the same order as
					// the SetSecurity parameters.
					ncsi = new NewsClassSecurityInfo(
						new Guid(dr["ID"].ToString()),
						new Guid(dr["NewsClassID"].ToString()),
						new Guid(dr["MemberID"].ToString()),
						bool.Parse(dr["AllSecurity"].ToString()),
						bool.Parse(dr["ListNews"].ToString()),
						bool.Parse(dr["ReadNews"].ToString()),
						bool.Parse(dr["CreateNews"].ToString()),
						bool.Parse(dr["ModifyNews"].ToString()),
						bool.Parse(dr["DeleteNews"].ToString()),
						bool.Parse(dr["VerifyNews"].ToString()),
						bool.Parse(dr["SetNewsScore"].ToString()),
						bool.Parse(dr["ListClass"].ToString()),
						bool.Parse(dr["CreateClass"].ToString()),
						bool.Parse(dr["DeleteSubClassAndNews"].ToString()),
						bool.Parse(dr["DeleteClass"].ToString()),
						bool.Parse(dr["ReadClassSecurity"].ToString()),
						bool.Parse(dr["ChangeClassSecurity"].ToString()),
						bool.Parse(dr["ListOtherNews"].ToString()),
						bool.Parse(dr["ReadOtherNews"].ToString()),
						bool.Parse(dr["ModifyOtherNews"].ToString()),
						bool.Parse(dr["DeleteOtherNews"].ToString())
						);
				}
			}
			finally
			{
				dr.Close();
			}
			return ncsi;
		}

		/// <summary>
		/// 获得指定ID新闻分类下的所用权限设置。
		/// </summary>
		/// <param name="NewsClassID">要学科的ID</param>
		/// <returns></returns>
		public NewsClassSecurityInfo[] GetSecurityByNewsClassID(Guid NewsClassID)
		{
			ArrayList lists = new ArrayList();
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			SqlDataReader dr=null;
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// Returns every permission record of one category; an empty array means none exist.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_GetSecurityByNewsClassID " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + NewsClassID.ToString() + "'";
			dr = DataBaseConnectionCommand.ExecuteReader();
			try
			{
				while(dr.Read())
				{
					lists.Add(new NewsClassSecurityInfo(
						new Guid(dr["ID"].ToString()),
						new Guid(dr["NewsClassID"].ToString()),
						new Guid(dr["MemberID"].ToString()),
						bool.Parse(dr["AllSecurity"].ToString()),
						bool.Parse(dr["ListNews"].ToString()),
						bool.Parse(dr["ReadNews"].ToString()),
						bool.Parse(dr["CreateNews"].ToString()),
						bool.Parse(dr["ModifyNews"].ToString()),
						bool.Parse(dr["DeleteNews"].ToString()),
						bool.Parse(dr["VerifyNews"].ToString()),
						bool.Parse(dr["SetNewsScore"].ToString()),
						bool.Parse(dr["ListClass"].ToString()),
						bool.Parse(dr["CreateClass"].ToString()),
						bool.Parse(dr["DeleteSubClassAndNews"].ToString()),
						bool.Parse(dr["DeleteClass"].ToString()),
						bool.Parse(dr["ReadClassSecurity"].ToString()),
						bool.Parse(dr["ChangeClassSecurity"].ToString()),
						bool.Parse(dr["ListOtherNews"].ToString()),
						bool.Parse(dr["ReadOtherNews"].ToString()),
						bool.Parse(dr["ModifyOtherNews"].ToString()),
						bool.Parse(dr["DeleteOtherNews"].ToString())
						));
				}
			}
			finally
			{
				dr.Close();
			}
			return (NewsClassSecurityInfo[])(lists.ToArray(typeof(NewsClassSecurityInfo)));
		}

		/// <summary>
		/// 返回指定新闻分类中指定会员的权限设置。如果没有设置则全返回False。
		/// </summary>
		/// <param name="NewsClassID">新闻分类ID</param>
		/// <param name="MemberID">会员ID</param>
		/// <returns></returns>
		public NewsClassSecurityInfo GetSecurityByMember(Guid NewsClassID,Guid MemberID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			SqlDataReader dr=null;
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// The function computes the member's effective flags. ID is Guid.Empty and the
			// category and member IDs come from the arguments, because the result row is not a
			// stored record.
			DataBaseConnectionCommand.CommandText = "SELECT * FROM TWMP_NewsClass_GetSecurityByMember('" + NewsClassID.ToString() + "', '" + MemberID.ToString() + "')";
			dr = DataBaseConnectionCommand.ExecuteReader();
			try
			{
				if(dr.Read())
				{
					// Returning from inside the try block still runs the finally block, so the
					// reader is closed on this path too.
					return new NewsClassSecurityInfo(
						Guid.Empty,
						NewsClassID,
						MemberID,
						bool.Parse(dr["AllSecurity"].ToString()),
						bool.Parse(dr["ListNews"].ToString()),
						bool.Parse(dr["ReadNews"].ToString()),
						bool.Parse(dr["CreateNews"].ToString()),
						bool.Parse(dr["ModifyNews"].ToString()),
						bool.Parse(dr["DeleteNews"].ToString()),
						bool.Parse(dr["VerifyNews"].ToString()),
						bool.Parse(dr["SetNewsScore"].ToString()),
						bool.Parse(dr["ListClass"].ToString()),
						bool.Parse(dr["CreateClass"].ToString()),
						bool.Parse(dr["DeleteSubClassAndNews"].ToString()),
						bool.Parse(dr["DeleteClass"].ToString()),
						bool.Parse(dr["ReadClassSecurity"].ToString()),
						bool.Parse(dr["ChangeClassSecurity"].ToString()),
						bool.Parse(dr["ListOtherNews"].ToString()),
						bool.Parse(dr["ReadOtherNews"].ToString()),
						bool.Parse(dr["ModifyOtherNews"].ToString()),
						bool.Parse(dr["DeleteOtherNews"].ToString())
						);
				}
				// When the function returns no row, the caller still gets an object, with all
				// eighteen flags false.
				return new NewsClassSecurityInfo(
					Guid.Empty,
					NewsClassID,
					MemberID,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false,
					false
					);
			}
			finally
			{
				dr.Close();
			}
		}

		/// <summary>
		/// 设置指定会员对学科分类的权限。
		/// </summary>
		/// <param name="NewsClassID">要进行设置的分类</param>
		/// <param name="MemberID">要进行设置的会员</param>
		/// <param name="AllSecurity">是否设置为拥有全部权限</param>
		/// <param name="ListNews">允许列出该分类下的所有新闻</param>
		/// <param name="ReadNews">允许阅读公开的新闻</param>
		/// <param name="CreateNews">允许在该分类下创建新文章</param>
		/// <param name="ModifyNews">允许修改在该类别下自己创建的新闻</param>
		/// <param name="DeleteNews">允许删除在该类别下自己创建的新闻</param>
		/// <param name="VerifyNews">允许审核在该类别下的新闻</param>
		/// <param name="SetNewsScore">允许给在该类别下的新闻评分</param>
		/// <param name="ListClass">允许列出该类别下的子分类</param>
		/// <param name="CreateClass">允许在该类别下创建子分类</param>
		/// <param name="DeleteSubClassAndNews">允许删除子分类及子分类下的新闻和子分类的子分类，以及子分类的子分类的新闻</param>
		/// <param name="DeleteClass">允许删除该类别本身以及该类别下的新闻和子分类及子分类下的新闻和子分类的子分类的新闻和子分类的子分类的子分类的新闻（就是说在该类别下（包括子类别等下的类别和所属新闻全部删除））</param>
		/// <param name="ReadClassSecurity">允许查看该分类的所有者及权限设置情况</param>
		/// <param name="ChangeClassSecurity">允许更改该分类的权限设置情况（如给其他人分配权限，收回其他人权限等）</param>
		/// <param name="ListOtherNews">允许列出在该类别下自己没有创建的新闻</param>
		/// <param name="ReadOtherNews">允许阅读在该类别下自己没有创建的新闻</param>
		/// <param name="ModifyOtherNews">允许修改在该类别下自己没有创建的新闻</param>
		/// <param name="DeleteOtherNews">允许删除在该类别下自己没有创建的新闻</param>
		public void SetSecurity(Guid NewsClassID,Guid MemberID,
			bool AllSecurity,
			bool ListNews,
			bool ReadNews,
			bool CreateNews,
			bool ModifyNews,
			bool DeleteNews,
			bool VerifyNews,
			bool SetNewsScore,
			bool ListClass,
			bool CreateClass,
			bool DeleteSubClassAndNews,
			bool DeleteClass,
			bool ReadClassSecurity,
			bool ChangeClassSecurity,
			bool ListOtherNews,
			bool ReadOtherNews,
			bool ModifyOtherNews,
			bool DeleteOtherNews
			)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// Eighteen 1/0 literals follow the user, category and member GUIDs, in parameter
			// order.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_SetSecurity " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + NewsClassID.ToString() + "', '" + MemberID.ToString() + "', " + (AllSecurity?"1":"0") + ", " + (ListNews?"1":"0") + ", " + (ReadNews?"1":"0") + ", " + (CreateNews?"1":"0") + ", " + (ModifyNews?"1":"0") + ", " + (DeleteNews?"1":"0") + ", " + (VerifyNews?"1":"0") + ", " + (SetNewsScore?"1":"0") + ", " + (ListClass?"1":"0") + ", " + (CreateClass?"1":"0") + ", " + (DeleteSubClassAndNews?"1":"0") + ", " + (DeleteClass?"1":"0") + ", " + (ReadClassSecurity?"1":"0") + ", " + (ChangeClassSecurity?"1":"0") + ", " + (ListOtherNews?"1":"0") + ", " + (ReadOtherNews?"1":"0") + ", " + (ModifyOtherNews?"1":"0") + ", " + (DeleteOtherNews?"1":"0");
			DataBaseConnectionCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 移除指定分类及指定用户的权限设置。
		/// </summary>
		/// <param name="NewsClassID">分类ID</param>
		/// <param name="MemberID">用户ID</param>
		public void RemoveSecurity(Guid NewsClassID,Guid MemberID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// Deletes the single record for this category and member pair.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_RemoveSecurity " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + NewsClassID.ToString() + "', '" + MemberID.ToString() + "'";
			DataBaseConnectionCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 清除指定新闻分类的所有权限设置。
		/// </summary>
		/// <param name="NewsClassID">要清除的新闻分类ID</param>
		public void ClearSecurityByNewsClassID(Guid NewsClassID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			// Deletes every member's record for the category in one call.
			DataBaseConnectionCommand.CommandText = "TWMP_NewsClass_ClearSecurityByNewsClassID " + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", '" + NewsClassID.ToString() + "'";
			DataBaseConnectionCommand.ExecuteNonQuery();
		}
		#region TreeView Private Functions 与生成树视图相关的私有方法。
		/// <summary>
		/// The root is sent as NULL, and WithoutID is sent as NULL when empty. ORDER BY SortIndex
		/// matters: the Tree_ helpers and Tree_FillDataTable take sibling order from array order.
		/// </summary>
		private NewsClassInfo[] GetNewsClassTree(Guid NewsClassID,Guid WithoutID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			SqlDataReader dr=null;
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			ArrayList lists = new ArrayList();
			DataBaseConnectionCommand.CommandText = "SELECT * FROM TWMP_NewsClass_GetNewsClassTree(" + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", " + (NewsClassID==RootID?"NULL":"'" + NewsClassID.ToString() + "'") + ", " + (WithoutID==Guid.Empty?"NULL":"'" + WithoutID.ToString() + "'") + ") ORDER BY [SortIndex] ASC";
			dr = DataBaseConnectionCommand.ExecuteReader();
			try
			{
				NewsClassInfo tempc;
				while(dr.Read())
				{
					// Fills the object through its properties instead of the long constructor; the
					// column mapping is the same.
					tempc=new NewsClassInfo();
					tempc.ID = new Guid(dr["ID"].ToString());
					tempc.ParentNewsClassID = new Guid(dr["ParentNewsClassID"].ToString());
					tempc.SortIndex = int.Parse(dr["SortIndex"].ToString());
					tempc.Name = dr["Name"].ToString();
					tempc.NewWindow = bool.Parse(dr["NewWindow"].ToString());
					tempc.Approve = bool.Parse(dr["Approve"].ToString());
					tempc.Declaration = dr["Declaration"].ToString();
					tempc.URL = dr["URL"].ToString();
					tempc.Hidden = bool.Parse(dr["Hidden"].ToString());
					tempc.ApproveReview = bool.Parse(dr["ApproveReview"].ToString());
					tempc.AllowScore = bool.Parse(dr["AllowScore"].ToString());
					tempc.AllowReview = bool.Parse(dr["AllowReview"].ToString());
					tempc.AllowMultiScore = bool.Parse(dr["AllowMultiScore"].ToString());
					tempc.Image = dr["Image"].ToString();
					lists.Add(tempc);
				}
			}
			finally
			{
				dr.Close();
			}
			return (NewsClassInfo[])(lists.ToArray(typeof(NewsClassInfo)));
		}

		/// <summary>
		/// 获取指定新闻分类的树形目录。
		/// </summary>
		/// <param name="NewsClassID"></param>
		/// <returns></returns>
		/// <param name="WithoutID">不允许选择的显示选项</param>
		public NewsClassInfo[] GetNewsClassTreeAllowListClass(Guid NewsClassID,Guid WithoutID)
		{
			SqlCommand DataBaseConnectionCommand = new SqlCommand();
			SqlDataReader dr=null;
			DataBaseConnectionCommand.Connection = this.DataBaseConnection;
			ArrayList lists = new ArrayList();
			// Same shape as GetNewsClassTree but calls a different function; Tree_FillDataTable
			// uses this one. Rows are sorted by SortIndex.
			DataBaseConnectionCommand.CommandText = "SELECT * FROM TWMP_NewsClass_GetNewsClassTreeAllowListClass(" + (this.UserID==Guid.Empty?"NULL":"'" + this.UserID.ToString() + "'") + ", " + (NewsClassID==RootID?"NULL":"'" + NewsClassID.ToString() + "'") + ", " + (WithoutID==Guid.Empty?"NULL":"'" + WithoutID.ToString() + "'") + ") ORDER BY [SortIndex] ASC";
			dr = DataBaseConnectionCommand.ExecuteReader();
			try
			{
				NewsClassInfo tempc;
				while(dr.Read())
				{
					tempc=new NewsClassInfo();
					tempc.ID = new Guid(dr["ID"].ToString());
					tempc.ParentNewsClassID = new Guid(dr["ParentNewsClassID"].ToString());
					tempc.SortIndex = int.Parse(dr["SortIndex"].ToString());
					tempc.Name = dr["Name"].ToString();
					tempc.NewWindow = bool.Parse(dr["NewWindow"].ToString());
					tempc.Approve = bool.Parse(dr["Approve"].ToString());
					tempc.Declaration = dr["Declaration"].ToString();
					tempc.URL = dr["URL"].ToString();
					tempc.Hidden = bool.Parse(dr["Hidden"].ToString());
					tempc.ApproveReview = bool.Parse(dr["ApproveReview"].ToString());
					tempc.AllowScore = bool.Parse(dr["AllowScore"].ToString());
					tempc.AllowReview = bool.Parse(dr["AllowReview"].ToString());
					tempc.AllowMultiScore = bool.Parse(dr["AllowMultiScore"].ToString());
					tempc.Image = dr["Image"].ToString();
					lists.Add(tempc);
				}
			}
			finally
			{
				dr.Close();
			}
			return (NewsClassInfo[])(lists.ToArray(typeof(NewsClassInfo)));
		}

		private bool Tree_HasParentNodes(NewsClassInfo[] ncis,NewsClassInfo nci)
		{
			foreach(NewsClassInfo nci1 in ncis)
			{
				// True when the node's parent appears in the given array, not merely in the
				// database.
				if(nci1.ID == nci.ParentNewsClassID) return true;
			}
			return false;
		}

		/// <summary>
		/// A root here is any node whose parent is missing from the array, not only a node whose
		/// parent is RootID. When the query leaves nodes out, their children also count as roots.
		/// The nested scan takes time proportional to the square of the array length.
		/// </summary>
		private NewsClassInfo[] Tree_GetRootNodes(NewsClassInfo[] ncis)
		{
			ArrayList lists=new ArrayList();
			bool isok;
			foreach(NewsClassInfo nci in ncis)
			{
				isok=true;
				foreach(NewsClassInfo nci1 in ncis)
				{
					if(nci.ParentNewsClassID == nci1.ID)
					{
						isok=false;
						break;
					}
				}
				if(isok) lists.Add(nci);
			}
			return (NewsClassInfo[])(lists.ToArray(typeof(NewsClassInfo)));
		}

		private NewsClassInfo[] Tree_GetSubNodes(NewsClassInfo[] ncis,Guid ParentID)
		{
			ArrayList lists=new ArrayList();
			foreach(NewsClassInfo nci in ncis)
			{
				// Children keep the array order, which is SortIndex order when the array comes
				// from the tree queries.
				if(nci.ParentNewsClassID==ParentID) lists.Add(nci);
			}
			return (NewsClassInfo[])(lists.ToArray(typeof(NewsClassInfo)));
		}

		private NewsClassInfo[] Tree_GetSubNodes(NewsClassInfo[] ncis,NewsClassInfo nci)
		{
			return Tree_GetSubNodes(ncis,nci.ID);
		}

		private bool Tree_HasPreNode(NewsClassInfo[] ncis,NewsClassInfo nci)
		{
			foreach(NewsClassInfo nci1 in ncis)
			{
				if(nci1.ParentNewsClassID == nci.ParentNewsClassID)
				{
					// The first sibling found in array order decides the result: if it is the node
					// itself, nothing comes before it. Nodes are compared with ==.
					if(nci1==nci) return false;
					else return true;
				}
			}
			return false;
		}

		private bool Tree_HasNextNode(NewsClassInfo[] ncis,NewsClassInfo nci)
		{
			bool flag=false;
			foreach(NewsClassInfo nci1 in ncis)
			{
				if(!flag)
				{
					if(nci1==nci) flag=true;
				}
				else
				{
					// Once the node itself has been passed, any later entry with the same parent
					// counts as a next sibling.
					if(nci1.ParentNewsClassID == nci.ParentNewsClassID && nci1!=nci) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 取得目录的深度
		/// </summary>
		/// <returns>跟目录为0</returns>
		private int Tree_GetDepth(NewsClassInfo[] ncis,Guid ID)
		{
			// Starts at -1 so that finding the node brings the count to 0. Each parent found
			// inside the array then adds 1.
			int i=-1;
			NewsClassInfo temp=null;
			foreach(NewsClassInfo nci in ncis)
			{
				if(nci.ID == ID)
				{
					temp=nci;
					i++;
				}
			}
			// Example: roots A, child B, grandchild C. For C the scan finds C (0), then B (1),
			// then A (2). A's parent is not in the array, so the walk stops and the result is 2.
			// If ID is not in the array at all, temp stays null and the first parent check throws
			// NullReferenceException.
			while(true)
			{
                bool isok = false;
                foreach (NewsClassInfo nci in ncis)
				{
					if(temp.ParentNewsClassID == nci.ID)
					{
						temp=nci;
						i++;
                        isok = true;
						break;
					}
				}
                if (!isok) break;
			}
			return i;
		}

		/// <summary>
		/// 从NewsClassInfo[]数组中返回树能够显示的数据集并设置其目录样式。
		/// </summary>
		/// <returns></returns>
		public DataTable Tree_FillDataTable(Guid WithoutID)
		{
			// Columns: Number is the display position. SubNodesCount is the number of children.
			// HasPreNode and HasNextNode say whether there are siblings before or after. NodeDepth
			// is 0 for roots. LineType holds the codes for the tree lines drawn at each level.
			DataTable dt1 = new DataTable("TWMP_NewsClass");
			dt1.Columns.Add("Number",typeof(int));
			dt1.Columns.Add("ID",typeof(Guid));
			dt1.Columns.Add("ParentNewsClassID",typeof(Guid));
			dt1.Columns.Add("Name",typeof(string));
			dt1.Columns.Add("URL",typeof(string));
			dt1.Columns.Add("SubNodesCount",typeof(int));
			dt1.Columns.Add("HasPreNode",typeof(bool));
			dt1.Columns.Add("HasNextNode",typeof(bool));
			dt1.Columns.Add("NodeDepth",typeof(int));
			dt1.Columns.Add("LineType",typeof(string));
			//从数据取得新闻分类列表
			NewsClassInfo[] ncis = GetNewsClassTreeAllowListClass(RootID,WithoutID);
			int i=1;//序号
			// The first pass inserts these top-level nodes; later passes fill the list with each
			// row's children.
			NewsClassInfo[] gens = Tree_GetRootNodes(ncis);//要添加的列表
			// x is the index of the row whose children get inserted next. Rows are visited in
			// table order, and children go straight after their parent, which gives depth-first
			// order.
			int x=0;
			//开始正序添加
			while(gens.Length>0 || (x>0 && x<dt1.Rows.Count))
			{
				//获取子级列表
				int y=x;
				// Example with roots A and B, where A has child A1. Pass one gives [A,B], and the
				// next group is A's children. Pass two inserts A1 at index 1, giving [A,A1,B].
				// Later passes find no children and stop when x reaches the row count.
				for(int j=0;j<gens.Length;j++)
				{
					NewsClassInfo ncitemp=gens[j];
					if(j==0 && x>0)
					{
						// Only a non-empty child group reaches this line, so childless rows keep
						// the 0 set below.
						dt1.Rows[x-1]["SubNodesCount"]=gens.Length;
					}
					DataRow dr=dt1.NewRow();
					// Numbers follow insertion order, not final row order, so they are reassigned
					// after the loop.
					dr["Number"]=i++;
					dr["ID"]=ncitemp.ID;
					dr["ParentNewsClassID"]=ncitemp.ParentNewsClassID;
					dr["Name"]=ncitemp.Name;
					dr["URL"]=ncitemp.URL;
					dr["SubNodesCount"]=0;
					// Sibling flags come from the node's position in the current child group,
					// which is already in SortIndex order.
					dr["HasPreNode"]=(j>0);
					dr["HasNextNode"]=(j<gens.Length-1);
					// Depth is measured against the fetched array, so a node whose parent was
					// filtered out counts as depth 0.
					dr["NodeDepth"]=Tree_GetDepth(ncis,ncitemp.ID);
					dr["LineType"]="";
					dt1.Rows.InsertAt(dr,y++);
				}
				// Next group: children of the row at index x, read back from the table because
				// rows may have been inserted before x.
				gens=Tree_GetSubNodes(ncis,new Guid(dt1.Rows[x]["ID"].ToString()));
				x++;
			}
			//重置序号
			i=1;
			// Rewrites Number in final display order, from 1 up to the row count.
			foreach(DataRow dr in dt1.Rows)
			{
				dr["Number"] = i++;
			}
			//设置目录线格式
			foreach(DataRow dr in dt1.Rows)
			{
				string linetype="";
				Guid parentNewsClassID = new Guid(dr["ParentNewsClassID"].ToString());
				int SubNodesCount = int.Parse(dr["SubNodesCount"].ToString());
				bool HasPreNode = bool.Parse(dr["HasPreNode"].ToString());
				bool HasNextNode = bool.Parse(dr["HasNextNode"].ToString());
				int NodeDepth = int.Parse(dr["NodeDepth"].ToString());
				// LineType codes: uppercase means the node has children, lowercase means it has
				// none. For depth 0, a lone root gets an empty string; otherwise the first root
				// gets F/f, the last L/l and the others T/t.
				if(NodeDepth==0)
				{
					if(HasPreNode || HasNextNode)
					{
						if(!HasPreNode)
						{
							if(SubNodesCount>0) linetype+="F"; else linetype+="f";
						}
						else if(!HasNextNode) 
						{
							if(SubNodesCount>0) linetype+="L"; else linetype+="l";
						}
						else if(SubNodesCount>0) linetype+="T"; else linetype+="t";
					}
				}
				else
				{
					//注意，这里不含自己。
					ArrayList parentRows=new ArrayList();
					//上级节点ID
					Guid nodeID=parentNewsClassID;
					// Walks up through the table rows by ParentNewsClassID, inserting each
					// ancestor at the front. parentRows ends up ordered from the top level down,
					// and the walk stops at a parent that has no row.
					bool isok=true;
					while(isok)
					{
						isok=false;
						foreach(DataRow dr1 in dt1.Rows)
						{
							if(new Guid(dr1["ID"].ToString())==nodeID)
							{
								parentRows.Insert(0,dr1);
								nodeID=new Guid(dr1["ParentNewsClassID"].ToString());
								isok=true;
								break;
							}
						}
					}
					foreach(DataRow dr1 in parentRows)
					{
						// For each ancestor, one column: "|" when that ancestor has a later
						// sibling, so its vertical line continues, otherwise a space.
						if(bool.Parse(dr1["HasNextNode"].ToString())) linetype+="|"; else linetype+=" ";
					}
					// Example: A (children A1, A2) followed by B. A gets "F", A1 gets "|t", A2
					// gets "|l" and B gets "l". Below depth 0 there is no first-child code, only
					// T/t or L/l.
					if(!HasNextNode) 
					{
						if(SubNodesCount>0) linetype+="L"; else linetype+="l";
					}
					else if(SubNodesCount>0) linetype+="T"; else linetype+="t";
				}
				dr["LineType"]=linetype;
			}
			// Rows come back in tree display order, with LineType filled for every row.
			return dt1;
		}
		#endregion 
		#region 其它常量
		/// <summary>
		/// 根新闻分类ID
		/// </summary>
		public static readonly Guid RootID = Guid.Empty;
		#endregion
	}
}
