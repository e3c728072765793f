/*
 * Keeps a tree of file categories in the TWMP_UploadFileClass table, where each row has an ID,
 * ParentID, OwnerID, Name and CreateTime, and a ParentID of Guid.Empty marks a top-level category.
 * Every query runs on the one SqlConnection held by the instance, which the caller must open
 * through Open and release through Close; no other method opens it. Lookups turn rows into
 * FileClassInfo objects. AddFileClass reuses a same-named sibling and checks the parent before
 * inserting, MoveFileClass compares paths built by walking ParentID links upward, and
 * RemoveFileClass walks children depth-first, clearing each category's files through File before
 * deleting its row.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace Alrolix.Website.Files
{
	/// <summary>
	/// 网站文件类
	/// </summary>
	/// <example>
	/// public class App : System.Web.HttpApplication
	/// {
	///		protected void Application_Start(Object sender, EventArgs e)
	///		{
	///			// 文件保存的绝对路径
	///			string FileSavePath = Server.MapPath("/File");
	///			Application["FileClass"] = new FileClass(DataClass.MySqlConnect.Connection, FileSavePath);
	///		}
	/// }
	/// </example>
	public class FileClass
	{
		/// <summary>
		/// 唯一的根类别ID
		/// </summary>
		public static readonly Guid RootID = Guid.Empty;

		/// <summary>
		/// Shared by every command this class builds. It is either created from a connection string
		/// or supplied by the caller, and in both cases this class opens it only through Open.
		/// </summary>
		private SqlConnection DataBaseConnection = null; 
		
		/// <summary>
		/// Written directly, this public field skips the trailing-separator rule that the
		/// FileSavePath setter applies.
		/// </summary>
		public string _FileSavePath = "";
		public string FileSavePath
		{
			set
			{
				// Makes the stored path end in a separator so a file name can be appended
				// directly: D:\Site\File becomes D:\Site\File\, while a value already ending in \
				// or / is kept as is. The value must not be null.
				if(value.EndsWith(Path.DirectorySeparatorChar.ToString()) || value.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
				{
					_FileSavePath = value;
				}
				else
				{
					_FileSavePath = value + Path.DirectorySeparatorChar;
				}
			}
			get{ return _FileSavePath;}
		}

		public FileClass(string ConnectionString,string FileSavePath)
		{
			// The new connection starts closed, so Open must be called before any query.
			DataBaseConnection = new SqlConnection(ConnectionString);
			this.FileSavePath = FileSavePath;
		}

		public FileClass(SqlConnection Connection ,string FileSavePath)
		{
			DataBaseConnection = Connection;
			this.FileSavePath = FileSavePath;
		}

		public void Open()
		{
			// SqlConnection.Open throws InvalidOperationException when the connection is already
			// open, so that case is ignored and repeated calls do no harm; every other exception
			// propagates.
			try
			{
				DataBaseConnection.Open();
			}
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
			// Close may be called more than once, because SqlConnection.Close on a closed
			// connection does nothing.
			if(DataBaseConnection!=null)
			{
				DataBaseConnection.Close();
			}
		}

		/// <summary>
		/// 获得指定文件类别的信息对象，不存在时返回 null。
		/// </summary>
		/// <param name="ID">文件类别ID</param>
		/// <returns></returns>
		public FileClassInfo GetFileClassInfo(System.Guid ID)
		{
			SqlCommand SCommand = new SqlCommand();
			SqlDataReader SReader = null;
			SCommand.Connection = DataBaseConnection;
			// The stored procedure runs as bare command text with the quoted Guid as its argument.
			// Only the first returned row is used, and no row yields null.
			SCommand.CommandText = "TWMP_FileClass_GetFileClass '" + ID.ToString() + "'";
			SReader = SCommand.ExecuteReader();
			FileClassInfo FileClassInfo = null;
			try
			{
				if(SReader.Read())
				{
					FileClassInfo = new FileClassInfo(
						new Guid(SReader["ID"].ToString()),
						new Guid(SReader["ParentID"].ToString()),
						new Guid(SReader["OwnerID"].ToString()),
						SReader["Name"].ToString(),
						DateTime.Parse(SReader["CreateTime"].ToString()));
				}
			}
			finally
			{
				// Closing in finally frees the connection for the next command, because SqlClient
				// allows only one open reader per connection by default.
				SReader.Close();
			}
			return FileClassInfo;
		}

		/// <summary>
		/// 获得指定用户文件类别下的所有子文件类别。
		/// 若用户文件类别不存在则抛出 SqlException 异常。
		/// </summary>
		/// <param name="OwnerID">用户ID</param>
		/// <param name="ID">文件类别ID，省略时为 Guid.Empty。</param>
		public FileClassInfo[] GetSubFileClassInfo(Guid OwnerID, Guid ID)
		{
			SqlCommand SCommand = new SqlCommand();
			SqlDataReader SReader = null;
			SCommand.Connection = DataBaseConnection;
			ArrayList al=new ArrayList();
			// Guid.Empty for either argument is sent as SQL NULL instead of a quoted Guid.
			SCommand.CommandText = "TWMP_FileClass_GetSubFileClass "+(OwnerID==Guid.Empty?"NULL":"'" + OwnerID.ToString() + "'")+ ", " + (ID==Guid.Empty?"NULL":"'" + ID.ToString() + "'");
			SReader = SCommand.ExecuteReader();
			try
			{
				while(SReader.Read())
				{
					FileClassInfo fileClassInfo = new FileClassInfo(new Guid(SReader["ID"].ToString()),new Guid(SReader["ParentID"].ToString()),new Guid(SReader["OwnerID"].ToString()),SReader["Name"].ToString(),DateTime.Parse(SReader["CreateTime"].ToString()));
					al.Add(fileClassInfo);
				}
			}
			finally
			{
				SReader.Close();
			}
			// Rows keep reader order, and no rows give an empty array rather than null.
			return (FileClassInfo[])al.ToArray(typeof(FileClassInfo));
		}

		/// <summary>
		/// 递归获得的指定用户文件类别下的所有子文件类别。
		/// 若用户文件类别不存在则抛出 SqlException 异常。
		/// </summary>
		/// <param name="OwnerID">用户ID</param>
		/// <param name="ID">文件类别ID，省略时为 Guid.Empty。</param>
		private FileClassInfo[] GetSubFileClassInfoAtRecursive(Guid OwnerID, Guid ID)
		{
			SqlCommand SCommand = new SqlCommand();
			SqlDataAdapter SDAdapter = new SqlDataAdapter(SCommand);
			SCommand.Connection = DataBaseConnection;
			DataSet DSet = new DataSet();
			ArrayList al=new ArrayList();
			FileClassInfo fileClassInfo;
			// With no category given, this flat query returns every category of the owner at all
			// depths, so no recursion is needed.
			if(ID==Guid.Empty)
			{
				SCommand.CommandText = "SELECT * FROM [TWMP_UploadFileClass] WHERE [OwnerID] = '" + OwnerID.ToString() + "'";
				try
				{
					SDAdapter.Fill(DSet, "FileClass");
				}
				catch
				{
					throw;
				}
				foreach(DataRow dr in DSet.Tables[0].Rows)
				{
					fileClassInfo = new FileClassInfo(new Guid(dr["ID"].ToString()),new Guid(dr["ParentID"].ToString()),new Guid(dr["OwnerID"].ToString()),dr["Name"].ToString(),DateTime.Parse(dr["CreateTime"].ToString()));
					al.Add(fileClassInfo);
				}
			}
			else
			{
				// Only direct children of ID for this owner are read here; the loop below goes
				// deeper.
				SCommand.CommandText = "SELECT * FROM [TWMP_UploadFileClass] WHERE [OwnerID] = '" + OwnerID.ToString() + "' AND [ParentID] = '" + ID.ToString() + "'";
				try
				{
					SDAdapter.Fill(DSet, "FileClass");
				}
				catch
				{
					throw;
				}
				foreach(DataRow dr in DSet.Tables[0].Rows)
				{
					fileClassInfo = new FileClassInfo(new Guid(dr["ID"].ToString()),new Guid(dr["ParentID"].ToString()),new Guid(dr["OwnerID"].ToString()),dr["Name"].ToString(),DateTime.Parse(dr["CreateTime"].ToString()));
					al.Add(fileClassInfo);
				}
				// Subtrees are appended after all direct children, so children A and B, with A
				// holding A1, give [A, B, A1]. The DataSet is already filled and disconnected, so
				// the recursive queries never meet an open reader.
				foreach(DataRow dr in DSet.Tables[0].Rows)
				{
					FileClassInfo [] subarray =  GetSubFileClassInfoAtRecursive(OwnerID, new Guid(dr["ID"].ToString()));
					if(subarray.Length>0)
					{
						al.AddRange(subarray);
					}
				}
			}
			return (FileClassInfo[])al.ToArray(typeof(FileClassInfo));
		}

		/// <summary>
		/// 获得指定用户文件类别下的所有子文件类别。
		/// </summary>
		/// <exception cref="SqlException">参数 OwnerID 不存在，或参数 ID 不存在且不为 null 时发生此异常，alarmLevel 参数为 20</exception>
		/// <param name="OwnerID">用户ID</param>
		/// <param name="ID">文件类别ID，省略时为 NULL 以获取指定作者的文件类别。</param>
		/// <param name="Recursive">是否递归获取子文件类别。</param>
		public FileClassInfo[] GetSubFileClassInfo(Guid OwnerID, Guid ID,bool Recursive)
		{
			// The branches treat Guid.Empty differently: the recursive one returns all of the
			// owner's categories, while the other passes NULL to the stored procedure.
			if(Recursive)
			{
				return GetSubFileClassInfoAtRecursive(OwnerID,ID);
			}
			else
			{
				return GetSubFileClassInfo(OwnerID, ID);
			}
		}

		/// <summary>
		/// 获得指定用户文件类别下的符合名称的子文件类别。
		/// 若用户文件类别不存在则抛出 SqlException 异常。
		/// </summary>
		/// <param name="OwnerID">用户ID</param>
		/// <param name="ID">文件类别ID，省略时为 Guid.Empty。</param>
		/// <param name="Name">文件类别名称。</param>
		public FileClassInfo[] GetSubFileClassInfoOfName(Guid OwnerID, Guid ID ,string Name)
		{
			SqlCommand SCommand = new SqlCommand();
			SqlDataReader SReader = null;
			SCommand.Connection = DataBaseConnection;
			ArrayList al=new ArrayList();
			SCommand.CommandText = "EXEC TWMP_FileClass_GetSubFileClassOfName " + (OwnerID==Guid.Empty?"NULL":"'" + OwnerID.ToString() + "'") + ", " + (ID==Guid.Empty?"NULL":"'" + ID.ToString() + "'") + ", @Name";
			// Name travels as a parameter, and a null Name is sent as DBNull. The two Guids follow
			// the same NULL-for-Guid.Empty rule as GetSubFileClassInfo.
			SCommand.Parameters.AddWithValue("@Name", (object)Name ?? DBNull.Value);
			SReader = SCommand.ExecuteReader();
			try
			{
				while(SReader.Read())
				{
					FileClassInfo fileClassInfo = new FileClassInfo(new Guid(SReader["ID"].ToString()),new Guid(SReader["ParentID"].ToString()),new Guid(SReader["OwnerID"].ToString()),SReader["Name"].ToString(),DateTime.Parse(SReader["CreateTime"].ToString()));
					al.Add(fileClassInfo);
				}
			}
			finally
			{
				SReader.Close();
			}
			return (FileClassInfo[])al.ToArray(typeof(FileClassInfo));
		}

		/// <summary>
		/// 获得指定文件类别的名称。
		/// </summary>
		/// <param name="ID">文件类别ID</param>
		public string GetName(Guid ID)
		{
			SqlCommand SCommand = new SqlCommand();
			SqlDataReader SReader = null;
			SCommand.Connection = DataBaseConnection;
			SCommand.CommandText = "TWMP_FileClass_GetName '" + ID.ToString() + "'";
			SReader = SCommand.ExecuteReader();
			try
			{
				if(SReader.Read())
				{
					// Returning from inside try still runs the finally block, so the reader is
					// closed on this path too. A missing category gives an empty string instead.
					return SReader["Name"].ToString();
				}
			}
			finally
			{
				SReader.Close();
			}
			return "";
		}

		/// <summary>
		/// 获得指定文件类别的路径。
		/// </summary>
		/// <exception cref="SqlException">文件类别不存在时发生此异常，alarmLevel 参数为 20</exception>
		/// <param name="ID">文件类别ID</param>
		public string GetFileClassPath(Guid ID,string SplitCharacter)
		{
			// Guid.Empty is the root, which has no row and so an empty path.
			if(ID==Guid.Empty)
			{
				return "";
			}
			SqlCommand SCommand = new SqlCommand();
			SqlDataReader SReader = null;
			SCommand.Connection = DataBaseConnection;
			string FileClassPath = "";
			string cID = ID.ToString();
			bool IsFirst= true;
			// Walks up one ParentID link per pass and puts each name in front, stopping at a
			// parent of Guid.Empty; the chain must end there for the loop to finish. With
			// separator / and C under B under A, the passes give C, then B/C, then A/B/C.
			while(new Guid(cID) != Guid.Empty)
			{
				SCommand.CommandText = "SELECT [ParentID],[Name] FROM [TWMP_UploadFileClass] WHERE [ID] = '" + cID + "'";
				try
				{
					SReader = SCommand.ExecuteReader();
				}
				catch
				{
					throw;
				}
				// A missing row anywhere in the chain, not only for ID itself, raises
				// NotFoundException once the reader is closed.
				if(!SReader.Read())
				{
					SReader.Close();
					throw new NotFoundException("文件类别不存在。");
				}
				cID = SReader["ParentID"].ToString();
				string TName = SReader["Name"].ToString();
				// Closed before the next pass because the same connection runs the next query.
				SReader.Close();
				if(IsFirst)
				{
					FileClassPath = TName;
					IsFirst = false;
				}
				else
				{
					FileClassPath = TName + SplitCharacter + FileClassPath;
				}
			}
			return FileClassPath;
		}

		/// <summary>
		/// 向指定用户增加文件类别，若已存在则返回原有文件类别ID。若添加的名称和同一个指定父类ID下的文件类别重名则返回该重名文件类别ID。
		/// </summary>
		/// <exception cref="SqlException">当 @Name 为 NULL 或为 0 长度或超过 50 个字符 或参数 ParentID 不存在而造成主键引用失败时发生此异常，alarmLevel 参数为 20</exception>
		/// <param name="ParentID">父级文件类别ID</param>
		/// <param name="OwnerID">用户ID</param>
		/// <param name="Name">文件类别名称</param>
		/// <returns>返回文件类别ID</returns>
		public Guid AddFileClass(Guid ParentID, Guid OwnerID, string Name)
		{
			// Dots are trimmed before spaces, so ". Docs ." becomes " Docs " and then "Docs". A
			// name that trims to nothing is refused, and Name must not be null.
			Name = Name.Trim('.').Trim();
			if(Name.Length==0)
			{
				throw new ArgumentOutOfRangeException("Name","参数 Name 不允许为 0 长度。");
			}
			SqlCommand SCommand = new SqlCommand();
			SCommand.Connection = DataBaseConnection;
			// Generated up front but used only if a new row is actually inserted.
			Guid ID = System.Guid.NewGuid();
			// 检测是否已存在父级文件类别下的同文件类别名
			FileClassInfo[] fcis = this.GetSubFileClassInfoOfName(OwnerID, ParentID, Name);
			// An existing sibling with the same name takes precedence: the first one returned has
			// its ID given back, and nothing is inserted.
			if(fcis.Length>0)
			{
				return fcis[0].ID;
			}
			// 检测父级文件类别是否存在
			if(ParentID!=Guid.Empty)
			{
				// Guid.Empty needs no check, since top-level categories have no parent row.
				if(this.GetFileClassInfo(ParentID)==null)
				{
					throw new NotFoundException("指定的上级文件类别不存在。");
				}
			}
			// CreateTime is written as DateTime.Now in the text form of the current culture, so
			// the database must be able to parse that form. Name is the only parameter.
			SCommand.CommandText = "INSERT INTO [TWMP_UploadFileClass] ([ID], [ParentID], [OwnerID], [Name], [CreateTime]) VALUES ( '" + ID.ToString() + "', '" + ParentID.ToString() + "', '" + OwnerID.ToString() + "', @Name, '" + DateTime.Now.ToString() + "')";
			SCommand.Parameters.AddWithValue("@Name", Name);
			try
			{
				SCommand.ExecuteNonQuery();
			}
			catch
			{
				throw;
			}
			return ID;
		}

		/// <summary>
		/// 向指定用户增加文件类别，若已存在则返回原有文件类别ID。若添加的名称和同一个指定父类ID下的文件类别重名则返回该重名文件类别ID。
		/// 若用户不存在则抛出 SqlException 异常。
		/// </summary>
		/// <param name="OwnerID">用户ID</param>
		/// <param name="Name">文件类别名称</param>
		/// <returns>返回文件类别ID</returns>
		public Guid AddFileClass(Guid OwnerID, string Name)
		{
			// Adds a top-level category by using Guid.Empty as the parent.
			return AddFileClass(Guid.Empty, OwnerID, Name);
		}

		/// <summary>
		/// 修改文件类别资料
		/// </summary>
		/// <exception cref="SqlException">当 @Name 为 NULL 或为 0 长度或超过 50 个字符 或参数 OwnerID 不存在而造成主键引用失败时发生此异常，alarmLevel 参数为 20</exception>
		/// <param name="ID">文件类别ID</param>
		/// <param name="OwnerID">用户ID</param>
		/// <param name="Name">文件类别名称</param>
		public void ModifyFileClassInfo(Guid ID, Guid OwnerID, string Name)
		{
			// Uses the same trimming as AddFileClass but leaves any length check to the stored
			// procedure; this overload also sends OwnerID.
			Name = Name.Trim('.').Trim();
			SqlCommand SCommand = new SqlCommand();
			SCommand.Connection = DataBaseConnection;
			SCommand.CommandText = "EXEC TWMP_FileClass_ModifyFileClass '" + ID.ToString() + "', '" +OwnerID.ToString() + "', @Name";
			SCommand.Parameters.AddWithValue("@Name", Name);
			SCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 修改文件类别资料
		/// </summary>
		/// <exception cref="SqlException">当 @Name 为 NULL 或为 0 长度或超过 50 个字符 时发生此异常，alarmLevel 参数为 20</exception>
		/// <param name="ID">文件类别ID</param>
		/// <param name="Name">文件类别名称</param>
		public void ModifyFileClassInfo(Guid ID, string Name)
		{
			// Same trimming as the other overload, but only the ID and the name reach the stored
			// procedure.
			Name = Name.Trim('.').Trim();
			SqlCommand SCommand = new SqlCommand();
			SCommand.Connection = DataBaseConnection;
			SCommand.CommandText = "EXEC TWMP_FileClass_ModifyFileClass2 '" + ID.ToString() + "', @Name";
			SCommand.Parameters.AddWithValue("@Name", Name);
			SCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// 移动文件类别。
		/// </summary>
		/// <param name="ID">待移动的文件类别ID</param>
		/// <param name="TargetID">目的文件类别ID</param>
		public void MoveFileClass(Guid ID, Guid TargetID)
		{
			SqlCommand SCommand = new SqlCommand();
			SCommand.Connection = DataBaseConnection;
			string IDFileClassPath = "";
			string TargetIDFileClassPath = "";
			try
			{
				// Paths use a line break as separator. A NotFoundException from either lookup is
				// rethrown as a plain Exception naming the missing ID.
				IDFileClassPath = GetFileClassPath(ID, "\r\n");
			}
			catch(NotFoundException)
			{
				throw new Exception("文件类别“" + ID + "”不存在。");
			}
			catch
			{
				throw;
			}
			try
			{
				TargetIDFileClassPath = GetFileClassPath(TargetID, "\r\n");
			}
			catch(NotFoundException)
			{
				throw new Exception("文件类别“" + TargetID + "”不存在。");
			}
			catch
			{
				throw;
			}
			// The trailing line break makes the prefix test match whole names only: a category
			// named A has a path that prefixes the path of its child B but not that of a sibling
			// named AB. A move onto itself gives equal paths and is refused as well.
			if(!IDFileClassPath.EndsWith("\r\n"))
			{
				IDFileClassPath += "\r\n";
			}
			if(!TargetIDFileClassPath.EndsWith("\r\n"))
			{
				TargetIDFileClassPath += "\r\n";
			}
			// A target equal to, or below, the moved folder starts with its path; moving there would
			// create a cycle. A root target has an empty path, which never starts with a non-empty
			// one.
			if(TargetIDFileClassPath.StartsWith(IDFileClassPath, StringComparison.Ordinal))
			{
				throw new MoveException("目的文件类别位于待移动文件类别之下！");
			}
			// Only the moved row's ParentID changes. Its descendants refer to it by ID, so they
			// follow without any update.
			SCommand.CommandText = "UPDATE [TWMP_UploadFileClass] SET [ParentID] = '" + TargetID.ToString() + "' WHERE [ID]='" + ID.ToString() + "'";
			try
			{
				SCommand.ExecuteNonQuery();
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 获取指定文件类别及其所有子类别的ID。
		/// </summary>
		/// <param name="OwnerID">用户ID</param>
		/// <param name="ID">文件类别ID</param>
		/// <returns>返回 ID 数组。</returns>
		public Guid[] GetSubIDs(Guid OwnerID,Guid ID)
		{
			SqlCommand SCommand = new SqlCommand();
			SqlDataReader SReader = null;
			SCommand.Connection = DataBaseConnection;
			ArrayList al=new ArrayList();
			// With no category given, every ID of the owner at all depths comes back without
			// recursion. Otherwise only direct children are read here, whatever their owner.
			if(ID==Guid.Empty)
			{
				SCommand.CommandText = "SELECT [ID] FROM [TWMP_UploadFileClass] WHERE [OwnerID] = '" + OwnerID.ToString() + "'";
			}
			else
			{
				SCommand.CommandText = "SELECT [ID] FROM [TWMP_UploadFileClass] WHERE [ParentID] = '" + ID.ToString() + "'";
			}
			try
			{
				SReader = SCommand.ExecuteReader();
			}
			catch
			{
				if(SReader!=null)
				{
					SReader.Close();
				}
				throw;
			}
			try
			{
				while(SReader.Read())
				{
					al.Add(new Guid(SReader["ID"].ToString()));
				}
			}
			catch
			{
				SReader.Close();
				throw;
			}
			// Closed before recursing so each nested call can open its own reader on the shared
			// connection.
			SReader.Close();
			// The result holds descendants only, not ID itself: children X and Y, with X holding
			// X1, give [X, Y, X1].
			if(al.Count>0 && ID != Guid.Empty)
			{
				ArrayList all=new ArrayList();
				foreach(Guid g in al)
				{
					all.AddRange(GetSubIDs(OwnerID, g));
				}
				if(all.Count>0)
				{
					al.AddRange(all);
				}
			}
			return (Guid[])al.ToArray(typeof(Guid));
		}

		/// <summary>
		/// 删除指定文件类别及所拥有的一切文件类别和所有此类别下的服务器硬盘文件记录。如果用户不存在则不做任何动作。
		/// </summary>
		/// <remarks>警告：请先调用 GetSubIDs 达到类似于事务处理的效果。</remarks>
		/// <param name="OwnerID">用户ID</param>
		/// <param name="ID">文件类别ID</param>
		public void RemoveFileClass(Guid OwnerID, Guid ID)
		{
			SqlCommand SCommand = new SqlCommand();
			SqlDataAdapter SDAdapter = new SqlDataAdapter(SCommand);
			SCommand.Connection = DataBaseConnection;
			DataSet DSet =new DataSet();
			// For the root, each top-level category of the owner is removed in turn, and then the
			// owner and Guid.Empty are passed to ClearFileOfClassID. No row is deleted, since the
			// root has none.
			if(ID==Guid.Empty)
			{
				SCommand.CommandText = "SELECT [ID] FROM [TWMP_UploadFileClass] WHERE [ParentID] = '"+ID.ToString()+"' AND [OwnerID] = '"+OwnerID.ToString()+"'";
				SDAdapter.Fill(DSet);
				foreach(DataRow dr in DSet.Tables[0].Rows)
				{
					RemoveFileClass(OwnerID,new Guid(dr["ID"].ToString()));
				}
				File f= new File(DataBaseConnection,FileSavePath);
				f.ClearFileOfClassID(OwnerID,ID);
			}
			else
			{
				// Children are selected by ParentID alone, and all of them are removed before this
				// category, so rows go bottom-up. The DataSet is filled before recursing, so no
				// reader stays open.
				SCommand.CommandText = "SELECT [ID] FROM [TWMP_UploadFileClass] WHERE [ParentID] = '"+ID.ToString()+"'";
				SDAdapter.Fill(DSet);
				foreach(DataRow dr in DSet.Tables[0].Rows)
				{
					RemoveFileClass(OwnerID,new Guid(dr["ID"].ToString()));
				}
				File f= new File(DataBaseConnection,FileSavePath);
				f.ClearFileOfClassID(OwnerID,ID);
				// The row is deleted only when OwnerID also matches, yet the child removal and
				// file clearing above have already run either way.
				SCommand.CommandText = "DELETE FROM [TWMP_UploadFileClass] WHERE [ID]='"+ID.ToString()+"' AND [OwnerID] = @OwnerID";
				SCommand.Parameters.AddWithValue("@OwnerID", OwnerID);
				SCommand.ExecuteNonQuery();
			}
		}
	}
}
