/*
 * Stores uploaded files as bytes on disk under a configured save directory, with their metadata
 * (ID, class, owner, name, extension, save path, length, create time) in the TWMP_UploadFile table
 * of a SQL Server database. An instance holds one SqlConnection, either built from a connection
 * string or supplied by the caller, plus the save directory; every query method runs its command
 * on that connection, so it must be opened with Open first. Reads use stored procedures or SELECTs
 * and map each row into a FileInfo. Adding writes the bytes to a new GUID-named file before
 * inserting the row, and removing deletes the disk file before the row. Stored save paths that are
 * not rooted are resolved against the save directory, and static helpers load images and fit them
 * into centred thumbnails.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.IO;
using System.Drawing;
using Alrolix.Website;

namespace Alrolix
{

namespace Website
{
namespace Files
{
    /// <summary>
    /// 本类表示文件容器模块。
    /// </summary>
    public class File
    {
        #region 属性
        /// <summary>
        /// 文件存盘位置。
        /// </summary>
        private string FileSavePath
        {
            get
            {
                return _FileSavePath;
            }
            set
            {
                // An empty value is kept as is because the other methods treat "" as "directory
                // not set". Any other value gets a trailing separator so that later concatenation
                // with a bare file name gives a full path. For example, "D:\Upload" becomes
                // "D:\Upload\", while "D:\Upload\" or "/data/" is kept unchanged. A null value
                // throws NullReferenceException at value.Length.
                if (value.Length == 0 || value.EndsWith(Path.DirectorySeparatorChar.ToString()) || value.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    _FileSavePath = value;
                }
                else
                {
                    _FileSavePath = value + Path.DirectorySeparatorChar;
                }
            }
        }
        #endregion

        #region 成员变量
        /// <summary>
        /// 数据库链接
        /// </summary>
        private SqlConnection DataBaseConnection = null;
        /// <summary>
        /// 文件存盘位置。
        /// </summary>
        private string _FileSavePath = "";
        #endregion

        #region 构造函数
        /// <summary>
        /// 使用一个数据库链接及文件存盘位置初始化 Alrolix.Website.Files.File 类的新实例。
        /// </summary>
        /// <param name="ConnectionString">文件管理模块使用的数据库链接字符串。</param>
        /// <param name="FileSavePath">文件存盘位置。</param>
        public File(string ConnectionString, string FileSavePath)
        {
            // The connection is only created here, not opened, so Open must be called before any
            // query or update.
            DataBaseConnection = new SqlConnection(ConnectionString);
            // Assigning through the property rather than the field applies the trailing-separator
            // rule to the constructor argument.
            this.FileSavePath = FileSavePath;
        }
        /// <summary>
        /// 使用一个数据库链接及文件存盘位置初始化 Alrolix.Website.Files.File 类的新实例。
        /// </summary>
        /// <param name="Connection">文件管理模块使用的数据库链接。</param>
        /// <param name="FileSavePath">文件存盘位置。</param>
        public File(SqlConnection Connection, string FileSavePath)
        {
            // The caller's connection object is used directly rather than copied, so Close on this
            // instance also closes it for every other holder.
            DataBaseConnection = Connection;
            this.FileSavePath = FileSavePath;
        }

        #endregion

        #region 方法
        /// <summary>
        /// 打开文件分类管理器所使用的数据库链接。
        /// </summary>
        public void Open()
        {
            // SqlConnection.Open throws InvalidOperationException in cases such as the connection
            // already being open. That exception is swallowed, so calling Open on a shared,
            // already-open connection has no effect. Any other failure, such as a SqlException,
            // still propagates to the caller.
            try
            {
                DataBaseConnection.Open();
            }
            catch (InvalidOperationException)
            {
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 关闭文件分类管理器所使用的数据库链接。
        /// </summary>
        public void Close()
        {
            // The field is only null when the second constructor received null, and in that case
            // Close does nothing.
            if (DataBaseConnection != null)
            {
                DataBaseConnection.Close();
            }
        }
        /// <summary>
        /// 获得指定文件的相关信息。
        /// </summary>
        /// <param name="ID">文件 ID。</param>
        public FileInfo GetFileInfo(Guid ID)
        {
            SqlCommand command = new SqlCommand();
            SqlDataReader reader = null;
            command.Connection = this.DataBaseConnection;
            // The ID is embedded as a quoted 36-character GUID string, the default Guid.ToString
            // format, as the single argument of the stored procedure.
            command.CommandText = "TWMP_File_GetFile '" + ID.ToString() + "'";
            // ExecuteReader runs before the try block, so if it throws there is no reader to
            // close. The connection must already be open.
            reader = command.ExecuteReader();
            FileInfo fileInfo = null;
            try
            {
                // Only the first row is read. If no row is returned, the method returns null,
                // which OpenFileRead and RemoveFile both test for.
                if (reader.Read())
                {
                    // Each column goes through ToString and is then parsed. A DBNull in ID,
                    // ClassID, OwnerID, Length or CreateTime becomes an empty string, which makes
                    // the Guid, long or DateTime parse throw. DateTime.Parse uses the current
                    // culture's rules.
                    fileInfo = new FileInfo(
                        new Guid(reader["ID"].ToString()),
                        new Guid(reader["ClassID"].ToString()),
                        new Guid(reader["OwnerID"].ToString()),
                        reader["Name"].ToString(),
                        reader["Extension"].ToString(),
                        reader["SavePath"].ToString(),
                        long.Parse(reader["Length"].ToString()),
                        DateTime.Parse(reader["CreateTime"].ToString())
                        );
                }
            }
            finally
            {
                // The reader is closed in finally because a SqlConnection without MARS allows only
                // one open reader. Leaving this reader open would make the next command on the
                // shared connection fail.
                reader.Close();
            }
            return fileInfo;
        }
        /// <summary>
        /// 获得指定用户的所有文件的相关信息数组。
        /// </summary>
        /// <param name="OwnerID">用户 ID。</param>
        /// <returns>包含了找到的文件信息的数组。</returns>
        public FileInfo[] GetFileInfoOfOwnerID(Guid OwnerID)
        {
            SqlCommand command = new SqlCommand();
            SqlDataReader reader = null;
            command.Connection = this.DataBaseConnection;
            ArrayList ar = new ArrayList();
            // The owner ID is passed as a quoted GUID literal to the stored procedure, and every
            // row returned is collected.
            command.CommandText = "TWMP_File_GetFileOfOwnerID '" + OwnerID.ToString() + "'";
            reader = command.ExecuteReader();
            try
            {
                while (reader.Read())
                {
                    FileInfo fileInfo = new FileInfo(
                                            new Guid(reader["ID"].ToString()),
                                            new Guid(reader["ClassID"].ToString()),
                                            new Guid(reader["OwnerID"].ToString()),
                                            reader["Name"].ToString(),
                                            reader["Extension"].ToString(),
                                            reader["SavePath"].ToString(),
                                            long.Parse(reader["Length"].ToString()),
                                            DateTime.Parse(reader["CreateTime"].ToString())
                                            );
                    ar.Add(fileInfo);
                }
            }
            finally
            {
                reader.Close();
            }
            // The ArrayList is converted to a typed array. When no rows match, the result is an
            // empty array, never null.
            return (FileInfo[])ar.ToArray(typeof(FileInfo));
        }
        /// <summary>
        /// 获得同分类下的文件信息。
        /// </summary>
        /// <param name="OwnerID">所有者 ID。</param>
        /// <param name="ClassID">文件类别 ID。如果传递 Guid.Empty ，仅获得顶级类别下的文件信息。</param>
        /// <returns>包含了找到的文件信息的数组。</returns>
        public FileInfo[] GetFileInfoOfClassID(Guid OwnerID, Guid ClassID)
        {
            SqlCommand command = new SqlCommand();
            SqlDataReader reader = null;
            command.Connection = this.DataBaseConnection;
            ArrayList ar = new ArrayList();
            // Guid.Empty is sent as SQL NULL instead of the all-zero GUID text. For example, an
            // empty OwnerID with class X produces the text "TWMP_File_GetFileOfClassID NULL, 'X'".
            command.CommandText = "TWMP_File_GetFileOfClassID " + (OwnerID == Guid.Empty ? "NULL" : "'" + OwnerID.ToString() + "'") + ", " + (ClassID == Guid.Empty ? "NULL" : "'" + ClassID.ToString() + "'");
            reader = command.ExecuteReader();
            try
            {
                while (reader.Read())
                {
                    FileInfo fileInfo = new FileInfo(
                                        new Guid(reader["ID"].ToString()),
                                        new Guid(reader["ClassID"].ToString()),
                                        new Guid(reader["OwnerID"].ToString()),
                                        reader["Name"].ToString(),
                                        reader["Extension"].ToString(),
                                        reader["SavePath"].ToString(),
                                        long.Parse(reader["Length"].ToString()),
                                        DateTime.Parse(reader["CreateTime"].ToString())
                                        );
                    ar.Add(fileInfo);
                }
            }
            finally
            {
                reader.Close();
            }
            return (FileInfo[])ar.ToArray(typeof(FileInfo));
        }
        /// <summary>
        /// 获得同分类下的、符合名称条件的文件信息。
        /// </summary>
        /// <param name="OwnerID">所有者 ID。如果传递 Guid.Empty ，获得指定类别下的所有文件的信息。</param>
        /// <param name="ClassID">文件类别 ID 。如果传递 Guid.Empty ，仅获得顶级类别下的文件信息。</param>
        /// <param name="Name">文件名称条件。此条件将防止 SQL 注入式攻击。</param>
        /// <returns>包含了找到的文件信息的数组。</returns>
        public FileInfo[] GetFileInfoOfClassIDAndName(Guid OwnerID, Guid ClassID, string Name)
        {
            SqlCommand command = new SqlCommand();
            SqlDataReader reader = null;
            command.Connection = this.DataBaseConnection;
            ArrayList ar = new ArrayList();
            // The two IDs are built into the text the same way as in GetFileInfoOfClassID, while
            // the name is passed separately as the @Name parameter.
            command.CommandText = "TWMP_File_GetFileOfClassIDAndName " +(OwnerID == Guid.Empty ? "NULL" : "'" + OwnerID.ToString() + "'") +", " + (ClassID == Guid.Empty ? "NULL" : "'" + ClassID.ToString() + "'") +", @Name";
            // A null name is sent as DBNull.Value because AddWithValue with a plain null leaves
            // the parameter without a value. The procedure then receives SQL NULL instead of a
            // missing argument.
            command.Parameters.AddWithValue("@Name", Name == null ? (object)DBNull.Value : Name);
            reader = command.ExecuteReader();
            try
            {
                while (reader.Read())
                {
                    FileInfo fileInfo = new FileInfo(
                                            new Guid(reader["ID"].ToString()),
                                            new Guid(reader["ClassID"].ToString()),
                                            new Guid(reader["OwnerID"].ToString()),
                                            reader["Name"].ToString(),
                                            reader["Extension"].ToString(),
                                            reader["SavePath"].ToString(),
                                            long.Parse(reader["Length"].ToString()),
                                            DateTime.Parse(reader["CreateTime"].ToString())
                                            );
                    ar.Add(fileInfo);
                }
            }
            finally
            {
                reader.Close();
            }
            return (FileInfo[])ar.ToArray(typeof(FileInfo));
        }
        /// <summary>
        /// 获得文件名称。
        /// </summary>
        /// <param name="ID">文件 ID。</param>
        public string GetName(Guid ID)
        {
            SqlCommand command = new SqlCommand();
            SqlDataReader reader = null;
            command.Connection = this.DataBaseConnection;
            // The file is looked up by ID through a stored procedure, and only its Name column is
            // used.
            command.CommandText = "TWMP_File_GetName '" + ID.ToString() + "'";
            reader = command.ExecuteReader();
            try
            {
                if (reader.Read())
                {
                    // Returning from inside the try block still runs the finally block, so the
                    // reader is closed on this path too.
                    return reader["Name"].ToString();
                }
            }
            finally
            {
                reader.Close();
            }
            // An ID with no matching row yields an empty string rather than null.
            return "";
        }
        /// <summary>
        /// 获得文件保存物理位置。
        /// </summary>
        /// <param name="ID">文件 ID。</param>
        public string GetSavePath(Guid ID)
        {
            SqlCommand command = new SqlCommand();
            SqlDataReader reader = null;
            command.Connection = this.DataBaseConnection;
            command.CommandText = "TWMP_File_GetSavePath '" + ID.ToString() + "'";
            reader = command.ExecuteReader();
            // This local variable hides the FileSavePath property, so the code below reaches the
            // configured directory through this.FileSavePath and this._FileSavePath.
            string FileSavePath = "";
            try
            {
                if (reader.Read())
                {
                    FileSavePath = reader["SavePath"].ToString();
                }
            }
            finally
            {
                reader.Close();
            }
            // A rooted stored path is returned unchanged. A relative one is appended to the save
            // directory, so stored "ab12.pdf" with directory "D:\Upload\" becomes
            // "D:\Upload\ab12.pdf". An unknown ID leaves the path empty, which is not rooted, so
            // the result is the directory itself.
            if (Path.IsPathRooted(FileSavePath))
            {
                return FileSavePath;
            }
            else
            {
                // Resolving a relative path needs the directory, so an unset directory raises
                // DirectoryNotFoundException here.
                if (this.FileSavePath == "")
                {
                    throw new DirectoryNotFoundException("没有设置存盘目录 FileSavePath。");
                }
                return this._FileSavePath + FileSavePath;
            }
        }
        /// <summary>
        /// 以只读方式打开指定的文件。
        /// </summary>
        /// <param name="ID">文件的 ID。</param>
        /// <param name="BufferSize">FileStream 对象的大小。</param>
        /// <returns>返回文件流。如果指定的文件 ID 不存在，将引发 FileNotFoundException。</returns>
        public System.IO.FileStream OpenFileRead(Guid ID, int BufferSize)
        {
            // The record is loaded first so that an unknown ID fails with FileNotFoundException,
            // with the ID as its file name, before any disk access.
            FileInfo fileInfo = GetFileInfo(ID);
            if (fileInfo == null)
            {
                throw new FileNotFoundException("文件不存在！", ID.ToString());
            }
            string FileSavePath = fileInfo.SavePath;
            //判断是否绝对路径
            if (!Path.IsPathRooted(FileSavePath))
            {
                // Unlike GetSavePath, this method does not check for an unset directory. With an
                // empty _FileSavePath, the stored relative path is passed on as is and FileStream
                // resolves it against the process's current directory.
                FileSavePath = this._FileSavePath + FileSavePath;
            }
            // FileShare.Read lets other readers open the file at the same time but blocks writers.
            // The caller owns the returned stream and must dispose it. FileStream rejects a
            // BufferSize of zero or less with ArgumentOutOfRangeException.
            return new System.IO.FileStream(FileSavePath, FileMode.Open, FileAccess.Read, FileShare.Read, BufferSize);
        }
        /// <summary>
        /// 以写入方式打开指定的文件。
        /// </summary>
        /// <param name="ID">文件的 ID。</param>
        /// <param name="BufferSize">FileStream 对象的大小。</param>
        /// <returns>返回文件流。如果指定的文件 ID 不存在，将引发 FileNotFoundException。</returns>
        private System.IO.FileStream OpenFileWrite(Guid ID, int BufferSize)
        {
            // The record lookup, unknown-ID check and path resolution are the same as in
            // OpenFileRead.
            FileInfo fileInfo = GetFileInfo(ID);
            if (fileInfo == null)
            {
                throw new FileNotFoundException("文件不存在！", ID.ToString());
            }
            string FileSavePath = fileInfo.SavePath;
            //判断是否绝对路径
            if (!Path.IsPathRooted(FileSavePath))
            {
                FileSavePath = this._FileSavePath + FileSavePath;
            }
            // FileMode.Create truncates an existing file to zero length, and FileShare.None keeps
            // every other handle out until the stream is closed.
            return new System.IO.FileStream(FileSavePath, FileMode.Create, FileAccess.Write, FileShare.None, BufferSize);
        }

        /// <summary>
        /// 搜索文件基础方法。
        /// </summary>
        /// <param name="OwnerID">文件所属用户 ID 。</param>
        /// <param name="ClassID">文件类别 ID 。如果为 Guid.Empty 则复盖所有的类别。</param>
        /// <param name="WhereString">放在 WHERE 子句中的搜索条件。</param>
        /// <param name="Recursive">是否递归搜索子类别中的文件。</param>
        /// <returns></returns>
        private FileInfo[] SearchFileBase(Guid OwnerID, Guid ClassID, string WhereString, bool Recursive)
        {
            // The adapter wraps this one command object. Its CommandText is rewritten before each
            // Fill, so a single adapter serves every query below.
            SqlCommand command = new SqlCommand();
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            command.Connection = this.DataBaseConnection;
            // Every Fill targets the same table, "File", so the rows of successive queries
            // accumulate in one DataTable.
            DataSet set = new DataSet();
            ArrayList ar = new ArrayList();
            // There are three cases: recursive from the root (owner filter only), recursive from a
            // class (that class and then each ID from GetSubIDs), and non-recursive (that class
            // only).
            if (Recursive)
            {
                // With no class given, the query filters on the owner alone, which covers files in
                // every class, including root files.
                if (ClassID == Guid.Empty)
                {
                    //考虑到递归搜索很可能会在根上查询所有记录，所以秉着安全至上的原则，这个根可能为 null
                    if (WhereString == "")
                        command.CommandText = "SELECT * FROM [TWMP_UploadFile] WHERE [OwnerID] = '" + OwnerID.ToString() + "'";
                    else
                        command.CommandText = "SELECT * FROM [TWMP_UploadFile] WHERE [OwnerID] = '" + OwnerID.ToString() + "' AND (" + WhereString + ")";
                    try
                    {
                        adapter.Fill(set, "File");
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                {
                    // The chosen class itself is queried first, so its files come before those of
                    // its subclasses in the result.
                    if (WhereString == "")
                        command.CommandText = "SELECT * FROM [TWMP_UploadFile] WHERE [OwnerID] = '" + OwnerID.ToString() + "' AND [ClassID] = '" + ClassID.ToString() + "'";
                    else
                        command.CommandText = "SELECT * FROM [TWMP_UploadFile] WHERE [OwnerID] = '" + OwnerID.ToString() + "' AND [ClassID] = '" + ClassID.ToString() + "' AND (" + WhereString + ")";
                    try
                    {
                        adapter.Fill(set, "File");
                    }
                    catch
                    {
                        throw;
                    }
                    // A FileClass is built on the same connection and save directory, and its
                    // GetSubIDs result decides which extra classes are searched.
                    FileClass FileClass = new FileClass(this.DataBaseConnection, this.FileSavePath);
                    Guid[] SubIDs = FileClass.GetSubIDs(OwnerID, ClassID);
                    if (WhereString == "")
                    {
                        // One SELECT runs per sub ID, each appending its rows to the same table,
                        // so N sub IDs mean N+1 round trips in total.
                        foreach (Guid iSubIDA in SubIDs)
                        {
                            command.CommandText = "SELECT * FROM [TWMP_UploadFile] WHERE [OwnerID] = '" + OwnerID.ToString() + "' AND [ClassID] = '" + iSubIDA.ToString() + "'";
                            try
                            {
                                adapter.Fill(set, "File");
                            }
                            catch
                            {
                                throw;
                            }
                        }
                    }
                    else
                    {
                        // This loop is the same as the one above but with the caller's condition
                        // added to each query in parentheses.
                        foreach (Guid iSubIDB in SubIDs)
                        {
                            command.CommandText = "SELECT * FROM [TWMP_UploadFile] WHERE [OwnerID] = '" + OwnerID.ToString() + "' AND [ClassID] = '" + iSubIDB.ToString() + "' AND (" + WhereString + ")";
                            try
                            {
                                adapter.Fill(set, "File");
                            }
                            catch
                            {
                                throw;
                            }
                        }
                    }
                }
            }
            else
            {
                //只搜索指定类别下的文件
                if (WhereString == "")
                    command.CommandText = "SELECT * FROM [TWMP_UploadFile] WHERE [OwnerID] = '" + OwnerID.ToString() + "' AND [ClassID] = '" + ClassID.ToString() + "'";
                else
                    command.CommandText = "SELECT *  FROM [TWMP_UploadFile] WHERE [OwnerID] = '" + OwnerID.ToString() + "' AND [ClassID] = '" + ClassID.ToString() + "' AND (" + WhereString + ")";
                // In the non-recursive case, Guid.Empty is compared literally. It therefore
                // matches only rows whose ClassID equals Guid.Empty, which is what AddFile stores
                // for files without a class.
                try
                {
                    adapter.Fill(set, "File");
                }
                catch
                {
                    throw;
                }
            }
            // Tables[0] is the "File" table filled above, and its rows appear in query order. Each
            // row is converted with the same ToString-and-parse mapping as in the reader-based
            // methods.
            foreach (DataRow iRow in set.Tables[0].Rows)
            {
                FileInfo fileInfo = new FileInfo(
                    new Guid(iRow["ID"].ToString()),
                    new Guid(iRow["ClassID"].ToString()),
                    new Guid(iRow["OwnerID"].ToString()),
                    iRow["Name"].ToString(),
                    iRow["Extension"].ToString(),
                    iRow["SavePath"].ToString(),
                    long.Parse(iRow["Length"].ToString()),
                    DateTime.Parse(iRow["CreateTime"].ToString())
                    );
                ar.Add(fileInfo);
            }
            // The method returns an empty array when no rows match.
            return (FileInfo[])ar.ToArray(typeof(FileInfo));
        }
        /// <summary>
        /// 以多种条件搜索文件。
        /// </summary>
        /// <param name="OwnerID">文件所属用户 ID 。</param>
        /// <param name="ClassID">文件类别 ID 。如果为 Guid.Empty 则复盖所有的类别。</param>
        /// <param name="Name">文件名称条件。</param>
        /// <param name="MinLength">最小文件长度条件。(包括边界)</param>
        /// <param name="MaxLength">最大文件长度条件。(包括边界)</param>
        /// <param name="MinCreateTime">创建日期的最小边界条件。(包括边界)</param>
        /// <param name="MaxCreateTime">创建日期的最大边界条件。(包括边界)</param>
        /// <param name="Recursive">是否递归搜索附件类别。</param>
        /// <returns></returns>
        public FileInfo[] SearchFile(Guid OwnerID, Guid ClassID, string Name, long MinLength, long MaxLength, DateTime MinCreateTime, DateTime MaxCreateTime, bool Recursive)
        {
            //组合下面所有的语句应该是这样的：
            //SELECT * FROM [TWMP_UploadFile] WHERE [OwnerID] = 8 AND [ClassID] = 12 AND [Name] LIKE '%xt%' AND ([Length] > 100 AND [Length] < 1000) AND ([CreateTime] < '2004-12-15')
            string WhereString = "";
            // A null or empty name adds no name condition.
            if (Name != null && Name != string.Empty)
            {
                // The name is passed through General.FixSQLCommandTextLike and wrapped in %
                // wildcards, so it matches anywhere in [Name].
                string SQLStr = "[Name] LIKE '%" + General.FixSQLCommandTextLike(Name) + "%'";
                // This is the first condition, so WhereString is still empty here. The branch
                // keeps the same shape as the conditions that follow.
                if (WhereString == "")
                {
                    WhereString = SQLStr;
                }
                else
                {
                    WhereString += " AND " + SQLStr;
                }
            }
            // Reversed bounds are swapped rather than rejected. For example, Min 1000 with Max 100
            // becomes the range 100 to 1000.
            if (MinLength > MaxLength)
            {
                long Cache = MinLength;
                MinLength = MaxLength;
                MaxLength = Cache;
            }
            // long.MinValue and long.MaxValue act as "no bound" markers. The swap runs first, so
            // Min long.MaxValue with Max long.MinValue also ends up adding no length condition.
            if (MinLength != long.MinValue)
            {
                string SQLStr = "[Length] >= " + MinLength.ToString();
                if (WhereString == "")
                {
                    WhereString = SQLStr;
                }
                else
                {
                    WhereString += " AND " + SQLStr;
                }
            }
            // The upper bound is inclusive. Combined with the name and lower-bound conditions,
            // Name "xt", Min 100 and Max 1000 give "[Name] LIKE '%…%' AND [Length] >= 100 AND
            // [Length] <= 1000".
            if (MaxLength != long.MaxValue)
            {
                string SQLStr = "[Length] <= " + MaxLength.ToString();
                if (WhereString == "")
                {
                    WhereString = SQLStr;
                }
                else
                {
                    WhereString += " AND " + SQLStr;
                }
            }
            // Reversed dates are swapped in the same way as the length bounds, before the sentinel
            // checks below.
            if (MinCreateTime > MaxCreateTime)
            {
                DateTime Cache = MinCreateTime;
                MinCreateTime = MaxCreateTime;
                MaxCreateTime = Cache;
            }
            // DateTime.MinValue means no lower date bound.
            if (MinCreateTime != DateTime.MinValue)
            {
                // The sortable ISO 8601 form reads the same whatever SQL Server's date setting.
                string SQLStr = "[CreateTime] >= '" + MinCreateTime.ToString("s") + "'";
                if (WhereString == "")
                {
                    WhereString = SQLStr;
                }
                else
                {
                    WhereString += " AND " + SQLStr;
                }
            }
            // DateTime.MaxValue means no upper date bound. The comparison is against a full
            // timestamp, so a maximum of 2004-12-15T00:00:00 excludes later times on that same
            // day.
            if (MaxCreateTime != DateTime.MaxValue)
            {
                string SQLStr = "[CreateTime] <= '" + MaxCreateTime.ToString("s") + "'";
                if (WhereString == "")
                {
                    WhereString = SQLStr;
                }
                else
                {
                    WhereString += " AND " + SQLStr;
                }
            }
            // An empty WhereString makes SearchFileBase use its queries that have no extra
            // condition.
            return SearchFileBase(OwnerID, ClassID, WhereString, Recursive);
        }
        /// <summary>
        /// 以名称来搜索文件。
        /// </summary>
        /// <param name="OwnerID">文件所属用户 ID 。</param>
        /// <param name="ClassID">文件类别 ID 。如果为 Guid.Empty 则复盖所有的类别。</param>
        /// <param name="Name">文件名称条件。</param>
        /// <param name="Recursive">是否递归搜索附件类别。</param>
        /// <returns></returns>
        public FileInfo[] SearchFile(Guid OwnerID, Guid ClassID, string Name, bool Recursive)
        {
            // This overload builds only the name condition, exactly as the full SearchFile does.
            string WhereString = "";
            if (Name != null && Name != string.Empty)
            {
                string SQLStr = "[Name] LIKE '%" + General.FixSQLCommandTextLike(Name) + "%'";
                if (WhereString == "")
                {
                    WhereString = SQLStr;
                }
                else
                {
                    WhereString += " AND " + SQLStr;
                }
            }
            // The name-only search reaches the same base query paths as the full search.
            return SearchFileBase(OwnerID, ClassID, WhereString, Recursive);
        }
        /// <summary>
        /// 获得一个新的不会与现有文件重复的文件名。
        /// </summary>
        /// <param name="Extension">附件扩展名。</param>
        /// <returns></returns>
        public string GetNewFileName(string Extension)
        {
            // A new name is built from the save directory, so an unset directory raises
            // DirectoryNotFoundException.
            if (this.FileSavePath == "")
            {
                throw new DirectoryNotFoundException("没有设置存盘目录 FileSavePath。");
            }
            string NewFileName = "";
            // Each try uses a 32-hex-digit GUID with the "N" format and appends the extension with
            // any leading dots stripped, so ".jpg" and "jpg" both give "<dir><32 hex>.jpg". The
            // loop repeats while a file with that path exists. It returns the full path, and a
            // null Extension throws at Extension.Length.
            do
            {
                if (Extension.Length > 0)
                {
                    NewFileName = this.FileSavePath + Guid.NewGuid().ToString("N") + "." + Extension.TrimStart('.');
                }
                else
                {
                    NewFileName = this.FileSavePath + Guid.NewGuid().ToString("N");
                }
            }
            while (System.IO.File.Exists(NewFileName));
            return NewFileName;
        }
        /// <summary>
        /// 添加文件。
        /// </summary>
        /// <param name="ClassID">文件所属类别 ID。如果不指定指定类别，则使用 Guid.Empty 作为参数。</param>
        /// <param name="OwnerID">文件所属用户 ID。</param>
        /// <param name="Name">文件名称。</param>
        /// <param name="SaveFile">文件保存路径及名称。</param>
        /// <param name="CreateTime">文件创建时间。</param>
        /// <returns>返回文件分配的唯一标识符。</returns>
        /// <exception cref="FileClassNotFoundException">ClassID 指定的类别不存在。</exception>
        /// <exception cref="ArgumentOutOfRangeException">Name 参数长度为 0 时引发。</exception>
        public Guid AddFile(Guid ClassID, Guid OwnerID, string Name, string SaveFile, DateTime CreateTime)
        {
            // The name is cut at both ends first by dots and then by whitespace, so "..report.pdf"
            // is stored as "report.pdf". A name of "..." becomes empty and is rejected.
            Name = Name.Trim('.').Trim();
            if (Name.Length == 0)
            {
                throw new ArgumentOutOfRangeException("Name", "参数 Name 不允许为 0 长度。");
            }
            // Path.GetExtension returns ".pdf", which is trimmed to "pdf". A name without a dot
            // yields an empty extension.
            string Extension = Path.GetExtension(Name).Trim('.');
            SqlCommand command = new SqlCommand();
            command.Connection = DataBaseConnection;
            // The class is verified only when one is given. Guid.Empty is inserted as is and marks
            // a file without a class.
            if (ClassID != Guid.Empty)
            {
                FileClass FileClass = new FileClass(this.DataBaseConnection, this.FileSavePath);
                if (FileClass.GetFileClassInfo(ClassID) == null)
                {
                    throw new FileClassNotFoundException("指定的文件类别不存在。");
                }
            }
            Guid ID = Guid.NewGuid();
            // The stored length and time are read from this FileInfo while the command text is
            // built. A missing file makes that throw inside the try block, where Exists is false,
            // so nothing is deleted and the exception is rethrown.
            System.IO.FileInfo savedFile = new System.IO.FileInfo(SaveFile);
            try
            {
                // The Length and CreateTime columns take the disk file's size and LastWriteTime.
                // LastWriteTime is formatted with the current culture's ToString() and embedded as
                // a quoted literal.
                command.CommandText = "INSERT INTO [TWMP_UploadFile] ([ID], [ClassID], [OwnerID], [Name], [Extension], [SavePath], [Length], [CreateTime]) VALUES ( '" + ID.ToString() + "', '" + ClassID.ToString() + "', '" + OwnerID.ToString() + "', @Name, @Extension, @SavePath, " + savedFile.Length.ToString() + ", '" + savedFile.LastWriteTime.ToString() + "')";
                command.Parameters.AddWithValue("@Name", Name);
                command.Parameters.AddWithValue("@Extension", Extension);
                // Only the file name part is stored as SavePath, so "D:\Upload\ab12.pdf" is
                // recorded as "ab12.pdf". Later reads resolve it against FileSavePath, which means
                // the file must lie in that directory.
                command.Parameters.AddWithValue("@SavePath", savedFile.Name);
                command.ExecuteNonQuery();
            }
            catch
            {
                // If the insert fails, the disk file is removed so that no file remains without a
                // record. Any error from the delete is swallowed so that the original exception is
                // the one rethrown.
                try
                {
                    if (savedFile.Exists)
                    {
                        savedFile.Delete();
                    }
                }
                catch
                {
                }
                throw;
            }
            return ID;
        }
        /// <summary>
        /// 添加文件。
        /// </summary>
        /// <param name="ClassID">文件所属类别 ID。如果不指定指定类别，则使用 Guid.Empty 作为参数。</param>
        /// <param name="OwnerID">文件所属用户 ID。</param>
        /// <param name="Name">文件名称。</param>
        /// <param name="OutPutStream">输入的文件流。</param>
        /// <param name="BufferSize">保存文件时采用的缓冲区大小。</param>
        /// <param name="CreateTime">文件创建时间。</param>
        /// <returns>返回文件分配的唯一标识符。</returns>
        /// <exception cref="FileClassNotFoundException">ClassID 指定的类别不存在。</exception>
        /// <exception cref="ArgumentOutOfRangeException">Name 参数长度为 0 时引发。</exception>
        public Guid AddFile(Guid ClassID, Guid OwnerID, string Name, System.IO.Stream OutPutStream, int BufferSize, DateTime CreateTime)
        {
            // The extension is taken from the raw name here. Trimming and the empty-name check
            // happen only in the path overload, after the bytes have been written.
            string Extension = Path.GetExtension(Name).Trim('.');
            string FileName = this.GetNewFileName(Extension);
            // FileMode.CreateNew throws IOException if a file with this name appeared after
            // GetNewFileName checked for it, instead of overwriting that file.
            System.IO.FileStream FileStream = new System.IO.FileStream(FileName, FileMode.CreateNew, FileAccess.Write, FileShare.None, BufferSize);
            try
            {
                //开始存储文件
                byte[] btr = new Byte[OutPutStream.Length > BufferSize ? BufferSize : OutPutStream.Length];
                // The buffer is the smaller of the stream length and BufferSize, and reading uses
                // Length, so the stream must support Length. A 10,000-byte stream with BufferSize
                // 4096 is copied as 4096, 4096 and 1808 bytes, and an empty stream gives an empty
                // file. Reading starts at the stream's current position.
                int nRead = OutPutStream.Read(btr, 0, btr.Length);
                while (nRead > 0)
                {
                    FileStream.Write(btr, 0, nRead);
                    nRead = OutPutStream.Read(btr, 0, btr.Length);
                }
            }
            catch
            {
                // The handle is closed before the delete because it was opened with
                // FileShare.None, and an open handle would block deleting the partial file.
                FileStream.Close();
                try
                {
                    if (System.IO.File.Exists(FileName)) System.IO.File.Delete(FileName);
                }
                catch
                {
                }
                throw;
            }
            finally
            {
                // Disposing in finally releases the handle on every path. Calling Close on the
                // already disposed stream afterwards has no effect.
                if (FileStream != null) FileStream.Dispose();
            }
            FileStream.Close();
            // The path overload inserts the record. If the name check or the insert fails there,
            // that overload is responsible for what happens to the file written here.
            return AddFile(ClassID, OwnerID, Name, FileName, CreateTime);
        }
        /// <summary>
        /// 修改文件信息。
        /// </summary>
        /// <param name="ID">文件 ID。</param>
        /// <param name="ClassID">文件所属类别 ID。如果不指定指定类别，则使用 Guid.Empty 作为参数。</param>
        /// <param name="OwnerID">文件所属用户 ID。</param>
        /// <param name="Name">文件名称。</param>
        /// <param name="Length">文件长度。</param>
        /// <param name="CreateTime">文件创建时间。</param>
        public void ModifyFileInfo(Guid ID, Guid ClassID, Guid OwnerID, string Name, long Length, DateTime CreateTime)
        {
            // The name is trimmed and validated exactly as in AddFile, and the extension column is
            // recomputed from the new name.
            Name = Name.Trim('.').Trim();
            if (Name.Length == 0)
            {
                throw new ArgumentOutOfRangeException("Name", "参数 Name 不允许为 0 长度。");
            }
            string Extension = Path.GetExtension(Name).Trim('.');
            SqlCommand command = new SqlCommand();
            command.Connection = DataBaseConnection;
            if (ClassID != Guid.Empty)
            {
                FileClass FileClass = new FileClass(this.DataBaseConnection, this.FileSavePath);
                //验证指定的类别是否存在
                if (FileClass.GetFileClassInfo(ClassID) == null)
                {
                    // A class that does not exist raises MoveException here, unlike AddFile, which
                    // raises FileClassNotFoundException.
                    throw new MoveException("指定的文件类别不存在。");
                }
            }
            // SavePath is left unchanged, so the disk file keeps its name. Length and CreateTime
            // are written as given, with CreateTime formatted by the current culture's ToString().
            command.CommandText = "UPDATE [TWMP_UploadFile] SET [ClassID] = '" + ClassID.ToString() + "', [OwnerID] = '" + OwnerID.ToString() + "', [Name] = @Name, [Extension] = @Extension, [Length] = " + Length.ToString() + ", [CreateTime] = '" + CreateTime.ToString() + "' WHERE [ID] = '" + ID.ToString() + "'";
            command.Parameters.AddWithValue("@Name", Name);
            command.Parameters.AddWithValue("@Extension", Extension);
            try
            {
                command.ExecuteNonQuery();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 修改文件信息。
        /// </summary>
        /// <param name="ID">文件 ID。</param>
        /// <param name="ClassID">文件所属类别 ID。如果不指定指定类别，则使用 Guid.Empty 作为参数。</param>
        /// <param name="Name">文件名称。</param>
        /// <param name="Length">文件长度。</param>
        /// <param name="CreateTime">文件创建时间。</param>
        public void ModifyFileInfo(Guid ID, Guid ClassID, string Name, long Length, DateTime CreateTime)
        {
            Name = Name.Trim('.').Trim();
            if (Name.Length == 0)
            {
                throw new ArgumentOutOfRangeException("Name", "参数 Name 不允许为 0 长度。");
            }
            string Extension = Path.GetExtension(Name).Trim('.');
            SqlCommand command = new SqlCommand();
            command.Connection = DataBaseConnection;
            if (ClassID != Guid.Empty)
            {
                FileClass FileClass = new FileClass(this.DataBaseConnection, this.FileSavePath);
                //验证指定的类别是否存在
                if (FileClass.GetFileClassInfo(ClassID) == null)
                {
                    throw new MoveException("指定的文件类别不存在。");
                }
            }
            // This is the same update as the overload above except that OwnerID is not touched.
            command.CommandText = "UPDATE [TWMP_UploadFile] SET [ClassID] = '" + ClassID.ToString() + "', [Name] = @Name, [Extension] = @Extension, [Length] = " + Length.ToString() + ", [CreateTime] = '" + CreateTime.ToString() + "' WHERE [ID] = '" + ID.ToString() + "'";
            command.Parameters.AddWithValue("@Name", Name);
            command.Parameters.AddWithValue("@Extension", Extension);
            try
            {
                command.ExecuteNonQuery();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 修改文件信息。
        /// </summary>
        /// <param name="ID">文件 ID。</param>
        /// <param name="Name">文件名称。</param>
        public void ModifyFileInfo(Guid ID, string Name)
        {
            Name = Name.Trim('.').Trim();
            if (Name.Length == 0)
            {
                throw new ArgumentOutOfRangeException("Name", "参数 Name 不允许为 0 长度。");
            }
            string Extension = Path.GetExtension(Name).Trim('.');
            SqlCommand command = new SqlCommand();
            command.Connection = DataBaseConnection;
            // Only Name and Extension change. For example, renaming "a.txt" to "a.doc" stores
            // Extension "doc" while the disk file keeps its stored name.
            command.CommandText = "UPDATE [TWMP_UploadFile] SET [Name] = @Name, [Extension] = @Extension WHERE [ID] = '" + ID.ToString() + "'";
            command.Parameters.AddWithValue("@Name", Name);
            command.Parameters.AddWithValue("@Extension", Extension);
            try
            {
                command.ExecuteNonQuery();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 删除指定的物理文件。
        /// </summary>
        /// <param name="ID">文件 ID。</param>
        /// <exception cref="System.IO.IOException">不能删除指定的物理文件。</exception>
        public void RemoveFile(Guid ID)
        {
            SqlCommand command = new SqlCommand();
            command.Connection = DataBaseConnection;
            // An unknown ID returns without doing anything.
            Files.FileInfo fileInfo = GetFileInfo(ID);
            if (fileInfo != null)
            {
                //删除物理文件
                string FileName = fileInfo.SavePath;
                //确定存盘目录
                if (this.FileSavePath == "")
                {
                    // The check applies even when the stored path is rooted. An unset directory
                    // therefore blocks removing any file, and the record stays.
                    throw new DirectoryNotFoundException("没有设置存盘目录 FileSavePath。");
                }
                try
                {
                    // The path is resolved the same way as in GetSavePath, and a missing disk file
                    // is skipped so that the record can still be removed.
                    string filePath = Path.IsPathRooted(FileName) ? FileName : (this.FileSavePath + FileName);
                    if (System.IO.File.Exists(filePath))
                    {
                        System.IO.File.Delete(filePath);
                    }
                }
                catch
                {
                    throw;
                }
                //删除数据库记录
                command.CommandText = "TWMP_File_RemoveFile '" + ID.ToString() + "'";
                // The record is removed only after the disk delete succeeds. If File.Delete
                // throws, the exception escapes and the record remains.
                command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// 清除同类别下的文件。
        /// </summary>
        /// <param name="OwnerID">文件所属用户 ID。如果为 Guid.Empty 将清除同类别下所有用户的文件(根目录除外)。</param>
        /// <param name="ClassID">文件类别 ID。如果为 Guid.Empty 将清除根类别下的文件信息(包含其他用户的文件)。</param>
        public void ClearFileOfClassID(Guid OwnerID, Guid ClassID)
        {
            SqlCommand command = new SqlCommand();
            command.Connection = DataBaseConnection;
            // The whole list is read first, so its reader is closed before the delete commands
            // reuse the connection. Empty IDs follow the NULL rules of GetFileInfoOfClassID.
            Files.FileInfo[] fileInfos = GetFileInfoOfClassID(OwnerID, ClassID);
            if (fileInfos.Length > 0)
            {
                foreach (Files.FileInfo iFileInfo in fileInfos)
                {
                    //删除物理文件
                    string FileName = iFileInfo.SavePath;
                    //确定存盘目录
                    if (this.FileSavePath == "")
                    {
                        // The directory check sits inside the loop, so an empty class does not
                        // throw even when the directory is unset.
                        throw new DirectoryNotFoundException("没有设置存盘目录 FileSavePath。");
                    }
                    try
                    {
                        string filePath = Path.IsPathRooted(FileName) ? FileName : (this.FileSavePath + FileName);
                        if (System.IO.File.Exists(filePath))
                        {
                            System.IO.File.Delete(filePath);
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    //删除数据库记录
                    command.CommandText = "TWMP_File_RemoveFile '" + iFileInfo.ID.ToString() + "'";
                    // Each file is deleted with its own command, with no transaction. A failure
                    // partway leaves the earlier files and records already removed.
                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #region 静态方法
        /// <summary>
        /// 获得缩略图矩形坐标。
        /// </summary>
        /// <param name="Width">原始图像宽度。</param>
        /// <param name="Height">原始图像高度。</param>
        /// <param name="ThumbnailWidth">缩略图宽度。</param>
        /// <param name="ThumbnailHeight">缩略图高度。</param>
        /// <returns></returns>
        public static RectangleF GetThumbnailImageSize(float Width, float Height, float ThumbnailWidth, float ThumbnailHeight)
        {
            // The rectangle starts at zero size and at position (0,0), so X or Y stays 0 on any
            // axis that the image fills.
            RectangleF r = RectangleF.Empty;
            // The image is scaled only when it is larger than the box in either dimension. The
            // aspect ratios decide which side is fitted.
            if (Width > ThumbnailWidth || Height > ThumbnailHeight)
            {
                //需要生成缩略图
                if ((Width / Height) < (ThumbnailWidth / ThumbnailHeight))
                {
                    //根据高度生成，左右留白
                    r.Height = ThumbnailHeight;
                    // A narrower image fills the height. For example, 300x600 into 100x100: 0.5 <
                    // 1, so the height is 100 and the width is 300*100/600 = 50. Convert.ToInt32
                    // rounds each computed size to a whole number.
                    r.Width = Convert.ToInt32((Width * ThumbnailHeight) / Height);
                }
                else
                {//根据宽度生成，上下留白
                    // A wider or equal image fills the width. For example, 800x600 into 100x100:
                    // the width is 100 and the height is 600*100/800 = 75.
                    r.Width = ThumbnailWidth;
                    r.Height = Convert.ToInt32((Height * ThumbnailWidth) / Width);
                }
            }
            else
            {//不生成缩略图，位置居中
                // A smaller image keeps its size and is only centred. For example, 50x40 in
                // 100x100 gets X 25 and Y 30.
                r.Width = Width;
                r.Height = Height;
            }
            if (r.Width < ThumbnailWidth)
            {
                // The free width is split evenly. In the 300x600 case this gives X = (100-50)/2 =
                // 25.
                r.X = (ThumbnailWidth - r.Width) / 2;
            }
            if (r.Height < ThumbnailHeight)
            {
                // The free height is split evenly. In the 800x600 case this gives Y = (100-75)/2 =
                // 12.5, which is not rounded.
                r.Y = (ThumbnailHeight - r.Height) / 2;
            }
            return r;
        }
        /// <summary>
        /// 由文件物理路径获得 Image 对象。
        /// </summary>
        /// <param name="FileName">文件物理路径。</param>
        public static System.Drawing.Image GetImageFromFile(string FileName)
        {
            System.Drawing.Bitmap bmp = null;
            // The StreamReader is only used to open the file. Its encoding plays no part because
            // the image is read from BaseStream as raw bytes.
            System.IO.StreamReader vReader = new System.IO.StreamReader(FileName, System.Text.Encoding.Default);
            System.IO.Stream stream = vReader.BaseStream;
            try
            {
                // GDI+ needs the source stream to stay open for as long as an Image created by
                // FromStream is alive. The pixels are therefore copied into a new Bitmap, so the
                // result stays usable after the stream is closed below.
                Image img = Image.FromStream(stream);
                bmp = new Bitmap(img.Width, img.Height);
                System.Drawing.Graphics gi = System.Drawing.Graphics.FromImage(bmp);
                gi.DrawImage(img, 0, 0, img.Width, img.Height);
                gi.Dispose();
                img.Dispose();
            }
            catch
            {
                throw;
            }
            finally
            {
                // Both the stream and the reader are closed on every path. The copied bitmap no
                // longer depends on them.
                stream.Close();
                vReader.Close();
            }
            return bmp;
        }
        /// <summary>
        /// 由流获得 Image 对象。
        /// </summary>
        /// <param name="stream">文件流。</param>
        public static System.Drawing.Image GetImageFromStream(Stream stream)
        {
            System.Drawing.Bitmap bmp = null;
            try
            {
                // The caller's stream is not closed here. The copy into a new Bitmap means the
                // caller may close or reuse the stream once this returns.
                Image img = Image.FromStream(stream);
                bmp = new Bitmap(img.Width, img.Height);
                System.Drawing.Graphics gi = System.Drawing.Graphics.FromImage(bmp);
                gi.DrawImage(img, 0, 0, img.Width, img.Height);
                gi.Dispose();
                img.Dispose();
            }
            catch
            {
                throw;
            }
            return bmp;
        }
        /// <summary>
        /// 由 Image 对象获得缩略图。
        /// </summary>
        /// <param name="image">原始图像。</param>
        /// <param name="Width">缩略图需要绘制的外接矩形大小。</param>
        /// <param name="Height">缩略图需要绘制的外接矩形大小。</param>
        /// <param name="BackGroundColor">背景颜色。</param>
        public static System.Drawing.Bitmap GetThumbnailImage(System.Drawing.Image image, int Width, int Height, Color BackGroundColor)
        {
            // The fitted and centred rectangle from GetThumbnailImageSize decides where the image
            // lands inside the box.
            RectangleF ImagePaintRectangle = Files.File.GetThumbnailImageSize(image.Width, image.Height, Width, Height);
            // The canvas is always exactly Width x Height, whatever the source size. The caller
            // owns and disposes it, and the source image is left undisposed.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(Width, Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
            // Clearing first fills the margins around a letterboxed or small image with the
            // background colour.
            g.Clear(BackGroundColor);
            g.DrawImage(image, ImagePaintRectangle);
            g.Dispose();
            return bmp;
        }
        /// <summary>
        /// 由文件物理路径获得缩略图。
        /// </summary>
        /// <param name="FileName">文件物理路径。</param>
        /// <param name="Width">缩略图需要绘制的外接矩形大小。</param>
        /// <param name="Height">缩略图需要绘制的外接矩形大小。</param>
        /// <param name="BackGroundColor">背景颜色。</param>
        public static System.Drawing.Bitmap GetThumbnailImage(string FileName, int Width, int Height, Color BackGroundColor)
        {
            // The loaded image is temporary and is disposed once the thumbnail has been drawn. The
            // returned bitmap is separate from it.
            using (System.Drawing.Image image = Files.File.GetImageFromFile(FileName))
            {
                return Files.File.GetThumbnailImage(image, Width, Height, BackGroundColor);
            }
        }
        /// <summary>
        /// 由文件流获得缩略图。
        /// </summary>
        /// <param name="stream">文件流。</param>
        /// <param name="Width">缩略图需要绘制的外接矩形大小。</param>
        /// <param name="Height">缩略图需要绘制的外接矩形大小。</param>
        /// <param name="BackGroundColor">背景颜色。</param>
        public static System.Drawing.Bitmap GetThumbnailImage(Stream stream, int Width, int Height, Color BackGroundColor)
        {
            // Only the intermediate image is disposed. The caller's stream stays open and is still
            // the caller's to close.
            using (System.Drawing.Image image = Files.File.GetImageFromStream(stream))
            {
                return Files.File.GetThumbnailImage(image, Width, Height, BackGroundColor);
            }
        }
        #endregion
    }
}
}
}
