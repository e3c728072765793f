/*
 * Wraps one SqlConnection and turns each news-review operation into a text call to a stored
 * procedure. Guids, flags, paging numbers and sort clauses are written into the command text as
 * literals. Free text (keyword, creator name, body and IP) goes in named parameters. The caller
 * opens the shared connection with Open, runs any number of reads or writes, and finishes with
 * Close. Every command reuses that connection, and each read closes its own reader before
 * returning so the next command can run. Search methods map each returned row into a
 * NewsReviewInfo, and write methods pass the current UserID as the first procedure argument.
 */
using System;
using System.Collections;
using System.Net;
using System.Data.SqlClient;

namespace Alrolix.Website.News
{
    /// <summary>
    /// 系统一个工作类。进行数据的管理。
    /// </summary>
    public class NewsReview
    {
        #region 保存管理的数据
        /// <summary>
        /// 数据连接对象
        /// </summary>
        private SqlConnection DataBaseConnection = null;
        #endregion
        #region 构造函数

        /// <summary>
        /// 以字符串数据连接构造管理器。
        /// </summary>
        /// <param name="ConnectionString">数据连接字符串</param>
        public NewsReview(string ConnectionString)
        {
            // Creates a connection owned by this object; it stays closed until Open is called, and
            // every command built later runs on it.
            DataBaseConnection = new SqlConnection(ConnectionString);
        }

        /// <summary>
        /// 以一个SqlConnection对象构造管理器
        /// </summary>
        /// <param name="Connection">一个SqlConnection对象</param>
        public NewsReview(SqlConnection Connection)
        {
            // Keeps the caller's connection object itself, so Open and Close here act on that same
            // connection and change the caller's view of it too.
            DataBaseConnection = Connection;
        }
        /// <summary>
        /// 以字符串数据连接构造管理器。
        /// </summary>
        /// <param name="ConnectionString">数据连接字符串</param>
        /// <param name="UserID">登陆用户ID，能被系统探测下。</param>
        public NewsReview(string ConnectionString, Guid UserID)
        {
            DataBaseConnection = new SqlConnection(ConnectionString);
            // Replaces the User.Guest default set by the field initializer; the write methods send
            // this value as their first procedure argument.
            _UserID = UserID;
        }

        /// <summary>
        /// 以一个SqlConnection对象构造管理器
        /// </summary>
        /// <param name="Connection">一个SqlConnection对象</param>
        /// <param name="UserID">登陆用户ID，能被系统探测下。</param>
        public NewsReview(System.Data.SqlClient.SqlConnection Connection, Guid UserID)
        {
            // Shares the caller's connection like the single-argument SqlConnection constructor,
            // and also sets the user that later writes will send.
            DataBaseConnection = Connection;
            _UserID = UserID;
        }
        #endregion

        #region 属性

        /// <summary>
        /// 登陆用户
        /// </summary>
        public Guid UserID
        {
            // Can be changed between calls. Each write method reads UserID only when it builds its
            // command text, so a new value applies from the next write on.
            set
            {
                this._UserID = value;
            }
            get
            {
                return _UserID;
            }
        }
        /// <summary>
        /// The constructors that take no UserID leave this at User.Guest.
        /// </summary>
        private Guid _UserID = Alrolix.Website.User.User.Guest;
        #endregion

        #region 连接处理函数
        /// <summary>
        /// 打开数据物理驱动器连接。
        /// </summary>
        public void Open()
        {
            // SqlConnection.Open throws InvalidOperationException, for example when the connection
            // is already open. That exception is swallowed, so Open may be called more than once.
            // Any other failure, such as a SqlException, propagates through the bare rethrow.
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
        /// 关闭数据物理驱动器连接。
        /// </summary>
        public void Close()
        {
            // The null check covers a null SqlConnection passed to a constructor. Closing an
            // already closed SqlConnection does nothing, so Close may also be called more than
            // once.
            if (DataBaseConnection != null)
            {
                DataBaseConnection.Close();
            }
        }
        #endregion

        #region 内部函数
        /// <summary>
        /// 修整SQL命令中使用的字段名称
        /// </summary>
        /// <param name="FieldName">字段名称</param>
        /// <returns>返回修整后的字段名称</returns>
        private string FixSQLFieldName(string FieldName)
        {
            // Doubles each closing bracket so the name can sit inside [ ] delimiters; for example
            // a]b becomes a]]b.
            return FieldName.Replace("]", "]]");
        }
        #endregion

        #region 用户评论系统
        #region 读取一条记录

        /// <summary>
        /// 读取一条记录
        /// </summary>
        /// <param name="ID">记录ID。</param>
        /// <returns>返回一个记录信息对象。如果无此记录则返回null。</returns>
        public NewsReviewInfo GetNewsReview(Guid ID)
        {
            // Open must have been called first, because ExecuteReader on a closed connection
            // throws InvalidOperationException. The Guid is written inside quotes in the command
            // text, and its ToString form holds only hex digits and hyphens.
            SqlCommand oDBCommand = new SqlCommand();
            SqlDataReader oDBDataReader = null;
            oDBCommand.Connection = DataBaseConnection ;
            oDBCommand.CommandText = "TWMP_NewsReview_GetNewsReview '" + ID.ToString() + "'";
            try
            {
                oDBDataReader = oDBCommand.ExecuteReader();
            }
            catch
            {
                throw;
            }
            // Only the first row is used; any further rows are discarded when the reader closes.
            if (oDBDataReader.Read())
            {
                NewsReviewInfo oInformation = null;
                try
                {
                    // Each column is turned into text and parsed again. A database NULL becomes an
                    // empty string: that leaves Body or Creator empty, but makes the Guid,
                    // IPAddress, DateTime and bool parses throw a FormatException. A bit column
                    // prints as True or False, which bool.Parse accepts.
                    oInformation = new NewsReviewInfo(new Guid(oDBDataReader["ID"].ToString()),
                        new Guid(oDBDataReader["NewsID"].ToString()),
                        new Guid(oDBDataReader["NewsClassID"].ToString()),
                        oDBDataReader["Body"].ToString(),
                        IPAddress.Parse(oDBDataReader["CreatorIP"].ToString()),
                        new Guid(oDBDataReader["CreatorID"].ToString()),
                        oDBDataReader["Creator"].ToString(),
                        DateTime.Parse(oDBDataReader["CreateTime"].ToString()),
                        bool.Parse(oDBDataReader["Approved"].ToString()));
                }
                finally
                {
                    // Closing in finally frees the shared connection for the next command, even
                    // when one of the parses throws.
                    oDBDataReader.Close();
                }
                return oInformation;
            }
            else
            {
                // The reader is closed before returning null, so the shared connection can run
                // another command.
                oDBDataReader.Close();
                return null;
            }
        }
        #endregion
        #region 按条件查找记录

        /// <summary>
        /// 按条件查找记录。
        /// </summary>
        /// <param name="NewsID">搜索指定新闻下的指定关键字。</param>
        /// <param name="SearchKeyword">要搜索的关键字。</param>
        /// <param name="BeginTime">起始发布时间。</param>
        /// <param name="EndTime">结束发布时间。</param>
        /// <param name="Approve">审核状态查询方式。</param>
        /// <param name="startRecord">起始记录</param>
        /// <param name="Count">记录数</param>
        /// <param name="OrderField">指定排序的列</param>
        /// <param name="Order">false逆序排列，true顺序排列</param>
        /// <returns></returns>
        public NewsReviewInfo[] SearchNewsReviewByNewsID(
            Guid NewsID,
            string SearchKeyword,
            DateTime BeginTime,
            DateTime EndTime,
            TrinomialType Approve,
            int startRecord,
            int Count,
            NewsReviewSortFieldType OrderField,
            bool Order)
        {
            // Rows are gathered in an ArrayList and copied into a typed array at the end, so a
            // search with no match returns an empty array rather than null.
            ArrayList aNewsReview = new ArrayList();
            SqlCommand oDBCommand = new SqlCommand();
            SqlDataReader oDBDataReader = null;
            oDBCommand.Connection = DataBaseConnection ;
            string sCmdText = "";
            // The procedure arguments are positional, in this order: news ID, keyword, begin time,
            // end time, approval flag, start record, count, sort clause. For example, a null
            // keyword with DateTime.MinValue, DateTime.MaxValue, TrinomialType.Yes, 0, 10,
            // CreateTime and false gives: TWMP_NewsReview_SearchNewsReviewByNewsID '<guid>', NULL,
            // NULL, NULL, 1, 0, 10, '[CreateTime] DESC'.
            sCmdText += "TWMP_NewsReview_SearchNewsReviewByNewsID '" + NewsID.ToString() + "'";

            // A null or empty keyword is sent as the literal NULL. Any other keyword appears only
            // as the name @SearchKeyword, and its text travels in the parameter added just below,
            // never inside the command text.
            sCmdText += ", " + (SearchKeyword == null || SearchKeyword == "" ? "NULL" : "@SearchKeyword");
            if (SearchKeyword != null && SearchKeyword != "")
            {
                oDBCommand.Parameters.AddWithValue("@SearchKeyword", SearchKeyword);
            }
            // DateTime.MinValue means there is no lower bound and is sent as NULL. Any other value
            // is sent as quoted text in the sortable ISO 8601 form, which the server reads the
            // same way whatever its date setting.
            sCmdText += ", " + (BeginTime == DateTime.MinValue ? "NULL" : "'" + BeginTime.ToString("s") + "'");
            // DateTime.MaxValue in the same way means no upper bound and is sent as NULL.
            sCmdText += ", " + (EndTime == DateTime.MaxValue ? "NULL" : "'" + EndTime.ToString("s") + "'");
            // Yes sends 1 and No sends 0 as the approval argument; YesOrNo sends NULL there.
            switch (Approve)
            {
                case TrinomialType.Yes:
                    sCmdText += ", 1";
                    break;
                case TrinomialType.No:
                    sCmdText += ", 0";
                    break;
                case TrinomialType.YesOrNo:
                    sCmdText += ", NULL";
                    break;
            }
            // Both numbers are sent exactly as given, with no range check here, so zero or
            // negative values reach the procedure unchanged.
            sCmdText += ", " + startRecord.ToString() + ", " + Count.ToString();
            // The sort argument is a quoted string holding a bracketed column name and a
            // direction. Order true gives ASC and false gives DESC; for example, CreatorIP with
            // Order true appends the argument '[CreatorIP] ASC'.
            switch (OrderField)
            {
                // With no sort field the direction is not used, and the argument is NULL either
                // way.
                case NewsReviewSortFieldType.None:
                    if (Order == true)
                    {
                        sCmdText += ", NULL";
                    }
                    else
                    {
                        sCmdText += ", NULL";
                    }
                    break;
                case NewsReviewSortFieldType.ID:
                    if (Order == true)
                    {
                        sCmdText += ", '[ID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[ID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.NewsID:
                    if (Order == true)
                    {
                        sCmdText += ", '[NewsID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[NewsID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.NewsClassID:
                    if (Order == true)
                    {
                        sCmdText += ", '[NewsClassID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[NewsClassID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreatorIP:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreatorIP] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreatorIP] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreatorID:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreatorID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreatorID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.Creator:
                    if (Order == true)
                    {
                        sCmdText += ", '[Creator] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[Creator] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreateTime:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreateTime] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreateTime] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.Approved:
                    if (Order == true)
                    {
                        sCmdText += ", '[Approved] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[Approved] DESC'";
                    }
                    break;
            }
            // The text is assigned only after every argument has been appended; the single
            // parameter, if any, is already attached to the command.
            oDBCommand.CommandText = sCmdText;
            // This call sits outside the try, so if ExecuteReader throws there is no reader yet to
            // close.
            oDBDataReader = oDBCommand.ExecuteReader();
            try
            {
                // Each row becomes one NewsReviewInfo, parsed the same way as in GetNewsReview. A
                // NULL in any Guid, IP, time or flag column therefore throws and ends the whole
                // search.
                while (oDBDataReader.Read())
                {
                    aNewsReview.Add(new NewsReviewInfo(new Guid(oDBDataReader["ID"].ToString()),
                        new Guid(oDBDataReader["NewsID"].ToString()),
                        new Guid(oDBDataReader["NewsClassID"].ToString()),
                        oDBDataReader["Body"].ToString(),
                        IPAddress.Parse(oDBDataReader["CreatorIP"].ToString()),
                        new Guid(oDBDataReader["CreatorID"].ToString()),
                        oDBDataReader["Creator"].ToString(),
                        DateTime.Parse(oDBDataReader["CreateTime"].ToString()),
                        bool.Parse(oDBDataReader["Approved"].ToString())));
                }
            }
            finally
            {
                // Closing here releases the shared connection whether the loop finishes or a parse
                // throws.
                oDBDataReader.Close();
            }
            // ToArray with the element type builds a real NewsReviewInfo[], so the cast succeeds.
            return (NewsReviewInfo[])aNewsReview.ToArray(typeof(NewsReviewInfo));
        }
        /// <summary>
        /// 按页按条件查找记录。
        /// </summary>
        /// <param name="NewsID">搜索指定新闻下的指定关键字。</param>
        /// <param name="SearchKeyword">要搜索的关键字。</param>
        /// <param name="BeginTime">起始发布时间。</param>
        /// <param name="EndTime">结束发布时间。</param>
        /// <param name="Approve">审核状态查询方式。</param>
        /// <param name="PageIndex">页码</param>
        /// <param name="PageSize">每页记录数</param>
        /// <param name="OrderField">指定排序的列</param>
        /// <param name="Order">false逆序排列，true顺序排列</param>
        /// <param name="RecordsCount">返回找到的记录</param>
        /// <param name="PageCount">返回页数</param>
        /// <returns></returns>
        public NewsReviewInfo[] SearchNewsReviewPageByNewsID(
            Guid NewsID,
            string SearchKeyword,
            DateTime BeginTime,
            DateTime EndTime,
            TrinomialType Approve,
            int PageIndex,
            int PageSize,
            NewsReviewSortFieldType OrderField,
            bool Order,
            out int RecordsCount,
            out int PageCount)
        {
            // Out values must be assigned on every path. They stay 0 when the procedure returns no
            // second result set.
            RecordsCount = 0;
            PageCount = 0;
            ArrayList aNewsReview = new ArrayList();
            SqlCommand oDBCommand = new SqlCommand();
            SqlDataReader oDBDataReader = null;
            oDBCommand.Connection = DataBaseConnection;
            string sCmdText = "";
            // Arguments follow the same order and encoding as SearchNewsReviewByNewsID, with
            // PageIndex and PageSize in the place of startRecord and Count.
            sCmdText += "TWMP_NewsReview_SearchNewsReviewPageByNewsID '" + NewsID.ToString() + "'";

            // Same rule as the other searches: NULL for a null or empty keyword, otherwise the
            // @SearchKeyword parameter.
            sCmdText += ", " + (SearchKeyword == null || SearchKeyword == "" ? "NULL" : "@SearchKeyword");
            if (SearchKeyword != null && SearchKeyword != "")
            {
                oDBCommand.Parameters.AddWithValue("@SearchKeyword", SearchKeyword);
            }
            // Same date rules as SearchNewsReviewByNewsID: MinValue and MaxValue become NULL, and
            // any other value is sent as quoted ISO 8601 text.
            sCmdText += ", " + (BeginTime == DateTime.MinValue ? "NULL" : "'" + BeginTime.ToString("s") + "'");
            sCmdText += ", " + (EndTime == DateTime.MaxValue ? "NULL" : "'" + EndTime.ToString("s") + "'");
            // The approval flag is sent as 1, 0 or NULL, exactly as in the unpaged search.
            switch (Approve)
            {
                case TrinomialType.Yes:
                    sCmdText += ", 1";
                    break;
                case TrinomialType.No:
                    sCmdText += ", 0";
                    break;
                case TrinomialType.YesOrNo:
                    sCmdText += ", NULL";
                    break;
            }
            // Page index and size are passed unchanged, with no check here, so the procedure
            // receives whatever the caller supplies.
            sCmdText += ", " + PageIndex.ToString() + ", " + PageSize.ToString();
            // Same sort mapping as the unpaged search: a quoted '[Column] ASC' or '[Column] DESC',
            // or NULL when no field is chosen.
            switch (OrderField)
            {
                case NewsReviewSortFieldType.None:
                    if (Order == true)
                    {
                        sCmdText += ", NULL";
                    }
                    else
                    {
                        sCmdText += ", NULL";
                    }
                    break;
                case NewsReviewSortFieldType.ID:
                    if (Order == true)
                    {
                        sCmdText += ", '[ID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[ID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.NewsID:
                    if (Order == true)
                    {
                        sCmdText += ", '[NewsID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[NewsID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.NewsClassID:
                    if (Order == true)
                    {
                        sCmdText += ", '[NewsClassID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[NewsClassID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreatorIP:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreatorIP] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreatorIP] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreatorID:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreatorID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreatorID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.Creator:
                    if (Order == true)
                    {
                        sCmdText += ", '[Creator] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[Creator] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreateTime:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreateTime] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreateTime] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.Approved:
                    if (Order == true)
                    {
                        sCmdText += ", '[Approved] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[Approved] DESC'";
                    }
                    break;
            }
            oDBCommand.CommandText = sCmdText;
            // Opens the reader outside the try; a failure here leaves nothing to close.
            oDBDataReader = oDBCommand.ExecuteReader();
            try
            {
                // The first result set holds the review rows of the requested page.
                while (oDBDataReader.Read())
                {
                    aNewsReview.Add(new NewsReviewInfo(new Guid(oDBDataReader["ID"].ToString()),
                        new Guid(oDBDataReader["NewsID"].ToString()),
                        new Guid(oDBDataReader["NewsClassID"].ToString()),
                        oDBDataReader["Body"].ToString(),
                        IPAddress.Parse(oDBDataReader["CreatorIP"].ToString()),
                        new Guid(oDBDataReader["CreatorID"].ToString()),
                        oDBDataReader["Creator"].ToString(),
                        DateTime.Parse(oDBDataReader["CreateTime"].ToString()),
                        bool.Parse(oDBDataReader["Approved"].ToString())));
                }
                // Totals come from a second result set, which can only be reached after every row
                // of the first has been read. If there is no second set, or it has no row,
                // RecordsCount and PageCount keep their 0 values.
                if (oDBDataReader.NextResult() == true &&
                    oDBDataReader.Read() == true)
                {
                    // Both totals go through text and int.Parse, so a NULL total throws a
                    // FormatException; the finally block still closes the reader.
                    RecordsCount = int.Parse(oDBDataReader["RecordsCount"].ToString());
                    PageCount = int.Parse(oDBDataReader["PageCount"].ToString());
                }
            }
            finally
            {
                // Frees the shared connection for the next command on every path out of the try.
                oDBDataReader.Close();
            }
            // An empty page gives an empty array, with the totals still read from the second
            // result set.
            return (NewsReviewInfo[])aNewsReview.ToArray(typeof(NewsReviewInfo));
        }
        /// <summary>
        /// 按条件查找记录。
        /// </summary>
        /// <param name="NewsClassID">从指定的新闻类下查找</param>
        /// <param name="SearchKeyword">要搜索的关键字。</param>
        /// <param name="BeginTime">起始发布时间。</param>
        /// <param name="EndTime">结束发布时间。</param>
        /// <param name="Approve">审核状态查询方式。</param>
        /// <param name="startRecord">起始记录</param>
        /// <param name="Count">记录数</param>
        /// <param name="Recursive"></param>
        /// <param name="OrderField">指定排序的列</param>
        /// <param name="Order">false逆序排列，true顺序排列</param>
        /// <returns></returns>
        public NewsReviewInfo[] SearchNewsReview(
            Guid NewsClassID,
            string SearchKeyword,
            DateTime BeginTime,
            DateTime EndTime,
            TrinomialType Approve,
            int startRecord, int Count,
            bool Recursive,
            NewsReviewSortFieldType OrderField,
            bool Order)
        {
            // Follows the same flow as SearchNewsReviewByNewsID, but filters by news class and
            // sends one extra argument.
            ArrayList aNewsReview = new ArrayList();
            SqlCommand oDBCommand = new SqlCommand();
            SqlDataReader oDBDataReader = null;
            oDBCommand.Connection = DataBaseConnection ;
            string sCmdText = "";
            // Argument order: class ID, keyword, begin time, end time, approval flag, start
            // record, count, recursive flag, sort clause.
            sCmdText += "TWMP_NewsReview_SearchNewsReview '" + NewsClassID.ToString() + "'";

            // NULL for a null or empty keyword; otherwise the text goes only in the @SearchKeyword
            // parameter.
            sCmdText += ", " + (SearchKeyword == null || SearchKeyword == "" ? "NULL" : "@SearchKeyword");
            if (SearchKeyword != null && SearchKeyword != "")
            {
                oDBCommand.Parameters.AddWithValue("@SearchKeyword", SearchKeyword);
            }
            // MinValue and MaxValue stand for open bounds and become NULL; other times are sent as
            // quoted ISO 8601 text.
            sCmdText += ", " + (BeginTime == DateTime.MinValue ? "NULL" : "'" + BeginTime.ToString("s") + "'");
            sCmdText += ", " + (EndTime == DateTime.MaxValue ? "NULL" : "'" + EndTime.ToString("s") + "'");
            // Yes, No and YesOrNo map to 1, 0 and NULL.
            switch (Approve)
            {
                case TrinomialType.Yes:
                    sCmdText += ", 1";
                    break;
                case TrinomialType.No:
                    sCmdText += ", 0";
                    break;
                case TrinomialType.YesOrNo:
                    sCmdText += ", NULL";
                    break;
            }
            // Start record and count are written as plain integers.
            sCmdText += ", " + startRecord.ToString() + ", " + Count.ToString();
            // The recursive flag goes as 1 or 0 after the count and before the sort clause.
            // Without it here, the sort clause would land in the recursive position.
            sCmdText += ", " + (Recursive == true ? "1" : "0");
            // Same sort mapping as the other searches; the direction matters only when a field is
            // chosen.
            switch (OrderField)
            {
                case NewsReviewSortFieldType.None:
                    if (Order == true)
                    {
                        sCmdText += ", NULL";
                    }
                    else
                    {
                        sCmdText += ", NULL";
                    }
                    break;
                case NewsReviewSortFieldType.ID:
                    if (Order == true)
                    {
                        sCmdText += ", '[ID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[ID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.NewsID:
                    if (Order == true)
                    {
                        sCmdText += ", '[NewsID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[NewsID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.NewsClassID:
                    if (Order == true)
                    {
                        sCmdText += ", '[NewsClassID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[NewsClassID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreatorIP:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreatorIP] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreatorIP] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreatorID:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreatorID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreatorID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.Creator:
                    if (Order == true)
                    {
                        sCmdText += ", '[Creator] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[Creator] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreateTime:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreateTime] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreateTime] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.Approved:
                    if (Order == true)
                    {
                        sCmdText += ", '[Approved] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[Approved] DESC'";
                    }
                    break;
            }
            oDBCommand.CommandText = sCmdText;
            // The reader opens only after the complete command text has been set.
            oDBDataReader = oDBCommand.ExecuteReader();
            try
            {
                // Builds one NewsReviewInfo per row, with the same parsing and NULL behaviour as
                // GetNewsReview.
                while (oDBDataReader.Read())
                {
                    aNewsReview.Add(new NewsReviewInfo(new Guid(oDBDataReader["ID"].ToString()),
                        new Guid(oDBDataReader["NewsID"].ToString()),
                        new Guid(oDBDataReader["NewsClassID"].ToString()),
                        oDBDataReader["Body"].ToString(),
                        IPAddress.Parse(oDBDataReader["CreatorIP"].ToString()),
                        new Guid(oDBDataReader["CreatorID"].ToString()),
                        oDBDataReader["Creator"].ToString(),
                        DateTime.Parse(oDBDataReader["CreateTime"].ToString()),
                        bool.Parse(oDBDataReader["Approved"].ToString())));
                }
            }
            finally
            {
                // Closed on every path so the shared connection can run the next command.
                oDBDataReader.Close();
            }
            // Returns an empty array when no review matches.
            return (NewsReviewInfo[])aNewsReview.ToArray(typeof(NewsReviewInfo));
        }
        /// <summary>
        /// 按页按条件查找记录。
        /// </summary>
        /// <param name="NewsClassID">从指定的新闻类下查找</param>
        /// <param name="SearchKeyword">要搜索的关键字。</param>
        /// <param name="BeginTime">起始发布时间。</param>
        /// <param name="EndTime">结束发布时间。</param>
        /// <param name="Approve">审核状态查询方式。</param>
        /// <param name="PageIndex">页码</param>
        /// <param name="PageSize">每页记录数</param>
        /// <param name="Recursive"></param>
        /// <param name="OrderField">指定排序的列</param>
        /// <param name="Order">false逆序排列，true顺序排列</param>
        /// <param name="RecordsCount"></param>
        /// <param name="PageCount"></param>
        /// <returns></returns>
        public NewsReviewInfo[] SearchNewsReviewPage(
            Guid NewsClassID,
            string SearchKeyword,
            DateTime BeginTime,
            DateTime EndTime,
            TrinomialType Approve,
            int PageIndex, int PageSize,
            bool Recursive,
            NewsReviewSortFieldType OrderField,
            bool Order,
            out int RecordsCount,
            out int PageCount)
        {
            // Both totals default to 0 in case the procedure returns no totals row.
            RecordsCount = 0; PageCount = 0;
            ArrayList aNewsReview = new ArrayList();
            SqlCommand oDBCommand = new SqlCommand();
            SqlDataReader oDBDataReader = null;
            oDBCommand.Connection = DataBaseConnection ;
            string sCmdText = "";
            // Argument order: class ID, keyword, begin time, end time, approval flag, page index,
            // page size, recursive flag, sort clause. The result is the page of rows followed by a
            // totals row.
            sCmdText += "TWMP_NewsReview_SearchNewsReviewPage '" + NewsClassID.ToString() + "'";

            // A null or empty keyword becomes NULL; any other keyword goes through the
            // @SearchKeyword parameter.
            sCmdText += ", " + (SearchKeyword == null || SearchKeyword == "" ? "NULL" : "@SearchKeyword");
            if (SearchKeyword != null && SearchKeyword != "")
            {
                oDBCommand.Parameters.AddWithValue("@SearchKeyword", SearchKeyword);
            }
            // Open date bounds (MinValue, MaxValue) become NULL; other times become quoted ISO
            // 8601 text.
            sCmdText += ", " + (BeginTime == DateTime.MinValue ? "NULL" : "'" + BeginTime.ToString("s") + "'");
            sCmdText += ", " + (EndTime == DateTime.MaxValue ? "NULL" : "'" + EndTime.ToString("s") + "'");
            switch (Approve)
            {
                case TrinomialType.Yes:
                    sCmdText += ", 1";
                    break;
                case TrinomialType.No:
                    sCmdText += ", 0";
                    break;
                case TrinomialType.YesOrNo:
                    sCmdText += ", NULL";
                    break;
            }
            // Page index and size are sent unchanged.
            sCmdText += ", " + PageIndex.ToString() + ", " + PageSize.ToString();
            // The recursive flag is placed between the page size and the sort clause, as 1 or 0.
            sCmdText += ", " + (Recursive == true ? "1" : "0");
            // The sort clause is quoted column-and-direction text, or NULL for None.
            switch (OrderField)
            {
                case NewsReviewSortFieldType.None:
                    if (Order == true)
                    {
                        sCmdText += ", NULL";
                    }
                    else
                    {
                        sCmdText += ", NULL";
                    }
                    break;
                case NewsReviewSortFieldType.ID:
                    if (Order == true)
                    {
                        sCmdText += ", '[ID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[ID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.NewsID:
                    if (Order == true)
                    {
                        sCmdText += ", '[NewsID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[NewsID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.NewsClassID:
                    if (Order == true)
                    {
                        sCmdText += ", '[NewsClassID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[NewsClassID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreatorIP:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreatorIP] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreatorIP] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreatorID:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreatorID] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreatorID] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.Creator:
                    if (Order == true)
                    {
                        sCmdText += ", '[Creator] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[Creator] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.CreateTime:
                    if (Order == true)
                    {
                        sCmdText += ", '[CreateTime] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[CreateTime] DESC'";
                    }
                    break;
                case NewsReviewSortFieldType.Approved:
                    if (Order == true)
                    {
                        sCmdText += ", '[Approved] ASC'";
                    }
                    else
                    {
                        sCmdText += ", '[Approved] DESC'";
                    }
                    break;
            }
            oDBCommand.CommandText = sCmdText;
            // Opens the reader over both result sets.
            oDBDataReader = oDBCommand.ExecuteReader();
            try
            {
                // Reads all page rows first; NextResult cannot reach the totals until they are
                // consumed.
                while (oDBDataReader.Read())
                {
                    aNewsReview.Add(new NewsReviewInfo(new Guid(oDBDataReader["ID"].ToString()),
                        new Guid(oDBDataReader["NewsID"].ToString()),
                        new Guid(oDBDataReader["NewsClassID"].ToString()),
                        oDBDataReader["Body"].ToString(),
                        IPAddress.Parse(oDBDataReader["CreatorIP"].ToString()),
                        new Guid(oDBDataReader["CreatorID"].ToString()),
                        oDBDataReader["Creator"].ToString(),
                        DateTime.Parse(oDBDataReader["CreateTime"].ToString()),
                        bool.Parse(oDBDataReader["Approved"].ToString())));
                }
                // Totals are read only if a second result set with at least one row exists;
                // otherwise both stay 0.
                if (oDBDataReader.NextResult() == true &&
                    oDBDataReader.Read() == true)
                {
                    // RecordsCount and PageCount are parsed from text, so NULL values would throw
                    // a FormatException.
                    RecordsCount = int.Parse(oDBDataReader["RecordsCount"].ToString());
                    PageCount = int.Parse(oDBDataReader["PageCount"].ToString());
                }
            }
            finally
            {
                // Closes the reader even when parsing the rows or totals fails.
                oDBDataReader.Close();
            }
            // The returned array holds only the current page; the totals come back through the out
            // parameters.
            return (NewsReviewInfo[])aNewsReview.ToArray(typeof(NewsReviewInfo));
        }
        #endregion
        #region 添加一条记录

        /// <summary>添加一条新闻评论信息。</summary>
        /// <param name="NewsID">新闻ID</param>
        /// <param name="CreatorIP">发布用户的IP</param>
        /// <param name="Creator">添加新闻评论的名字</param>
        /// <param name="Body">主体内容</param>
        public void AddNewsReview(
            Guid NewsID,
            System.Net.IPAddress CreatorIP,
            string Creator,
            string Body)
        {
            // Runs on the shared connection, which must already be open. Nothing is returned, and
            // any SqlException from the procedure propagates to the caller.
            SqlCommand oCommand = new SqlCommand();
            oCommand.Connection = DataBaseConnection;
            // Arguments: current UserID (NULL when it is Guid.Empty), the quoted news ID, the IP,
            // the creator name, the body, and a literal NULL last. For example, with UserID equal
            // to Guid.Empty the text begins TWMP_NewsReview_AddNewsReview NULL, followed by the
            // quoted news ID.
            oCommand.CommandText = "TWMP_NewsReview_AddNewsReview " +
                (UserID == Guid.Empty ? "NULL" : "'" + UserID.ToString() + "'") +
                ", '" + NewsID.ToString() +
                "', @CreatorIP, @Creator, @Body, NULL";
            // The address is sent in its text form; a null CreatorIP throws NullReferenceException
            // here, before anything is sent.
            oCommand.Parameters.AddWithValue("@CreatorIP", CreatorIP.ToString());
            // The ?? turns a null name or body into an empty string, so both parameters always
            // carry a value.
            oCommand.Parameters.AddWithValue("@Creator", Creator ?? "");
            oCommand.Parameters.AddWithValue("@Body", Body ?? "");

            // The affected-row count returned by ExecuteNonQuery is discarded.
            oCommand.ExecuteNonQuery();
        }
        #endregion

        #region 更新一条记录
        /// <summary>修改一条新闻评论信息。</summary>
        /// <param name="ID">要修改的记录ID</param>
        /// <param name="Body">主体内容</param>
        public void ModifyNewsReview(
            Guid ID,
            string Body)
        {
            // Needs the shared connection open before the call.
            SqlCommand oCommand = new SqlCommand();
            oCommand.Connection = DataBaseConnection;
            // Arguments: UserID or NULL when it is Guid.Empty, then the quoted review ID, then the
            // body as a parameter. The body is the only content value passed.
            oCommand.CommandText = "TWMP_NewsReview_ModifyNewsReview " +
                (UserID == Guid.Empty ? "NULL" : "'" + UserID.ToString() + "'") +
                ", '" + ID.ToString() +
                "', @Body";
            // A null body is sent as an empty string.
            oCommand.Parameters.AddWithValue("@Body", Body ?? "");

            // The affected-row count is discarded, so an ID that matches no row is not reported
            // here.
            oCommand.ExecuteNonQuery();
        }
        #endregion
        #region 删除一条记录

        /// <summary>
        /// 删除新闻
        /// </summary>
        /// <param name="ID">要删除的记录ID。</param>
        public void RemoveNewsReview(Guid ID)
        {
            SqlCommand oCommand = new SqlCommand();
            oCommand.Connection = DataBaseConnection;
            // Arguments: UserID or NULL, then the quoted review ID. Both are Guids, so no
            // parameters are attached.
            oCommand.CommandText = "TWMP_NewsReview_RemoveNewsReview " +
                (UserID == Guid.Empty ? "NULL" : "'" + UserID.ToString() + "'") +
                ", '" + ID.ToString() + "'";

            // Runs the delete call and ignores the returned row count.
            oCommand.ExecuteNonQuery();
        }
        #endregion
        #region 审核

        /// <summary>
        /// 设置新闻评论的审核状态
        /// </summary>
        /// <param name="ID">指定的新闻ID</param>
        /// <param name="Approved">审核状态</param>
        public void SetNewsReviewApproved(Guid ID, bool Approved)
        {
            SqlCommand oCommand = new SqlCommand();
            oCommand.Connection = DataBaseConnection;
            // The flag goes last as 1 or 0; for example, Approved true ends the text with ,
            // '<id>', 1.
            oCommand.CommandText = "TWMP_NewsReview_SetNewsReviewApproved " +
                (UserID == Guid.Empty ? "NULL" : "'" + UserID.ToString() + "'") +
                ", '" + ID.ToString() +
                "', " + (Approved == true ? "1" : "0") + "";

            // Any error from the procedure surfaces as a SqlException; the row count is discarded.
            oCommand.ExecuteNonQuery();
        }
        #endregion
        #endregion
    }
}
