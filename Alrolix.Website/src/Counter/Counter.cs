/*
 * Reads and writes per-site visit statistics over one SqlConnection, by running named stored
 * procedures and turning each result row into an info object. A Counter either opens its own
 * connection from a connection string or shares one the caller passes in. Open must be called
 * before any query method, and Close after. UserID starts as User.User.Guest and is sent to the
 * procedures that search, create, modify or remove sites, with Guid.Empty sent as NULL. Most
 * statistics reads expect two result sets: a first row with the time range, then rows of counts
 * that are placed into buckets by hour, weekday, day or month. AddCount(int) uses request and
 * response cookies to cache the visitor's region and to mark a first access for an hour, then
 * records the visit through AddCount(bool, int, string).
 */
using System;
using System.Data.SqlClient;
using Alrolix.Website.User;
using Alrolix.Website.IP;
using System.Net;

namespace Alrolix.Website.Counter
{
    /// <summary>
    /// 统计器
    /// </summary>
    public class Counter
    {
        #region 构造函数
        /// <summary>
        /// 使用数据库联机字符串初始化实例
        /// </summary>
        /// <param name="ConnectionString">数据库联机字符串</param>
        public Counter(string ConnectionString)
        {
            // The new connection is not opened here, so Open must run before any query.
            this.DataBaseConnection = new SqlConnection(ConnectionString);
        }
        /// <summary>
        /// 使用已有联机对象初始化实例
        /// </summary>
        /// <param name="Connection">已存在的数据库联机对象</param>
        public Counter(SqlConnection Connection)
        {
            // The caller's connection is shared, not copied, so Close on this instance also closes
            // the caller's connection.
            this.DataBaseConnection = Connection;
        }
        /// <summary>
        /// 使用数据库联机字符串和用户ID初始化实例
        /// </summary>
        /// <param name="ConnectionString">数据库联机字符串</param>
        /// <param name="UserID">用户ID</param>
        public Counter(string ConnectionString, Guid UserID)
        {
            this.DataBaseConnection = new SqlConnection(ConnectionString);
            this._UserID = UserID;
        }
        /// <summary>
        /// 使用已有联机对象和用户ID初始化实例
        /// </summary>
        /// <param name="Connection">已存在的数据库联机对象</param>
        /// <param name="UserID">用户ID</param>
        public Counter(SqlConnection Connection, Guid UserID)
        {
            this.DataBaseConnection = Connection;
            this._UserID = UserID;
        }
        #endregion

        #region 属性
        /// <summary>
        /// 用户ID
        /// </summary>
        public Guid UserID
        {
            get { return this._UserID; }
            set { this._UserID = value; }
        }
        #endregion

        #region 字段
        // 数据库联机对象
        SqlConnection DataBaseConnection = null;
        // 用户ID
        private Guid _UserID = User.User.Guest;
        #endregion

        #region 公共方法

        /// <summary>
        /// 连结数据库.调用任何在此类中的方法都必须先调用此方法.此方法将初始化数据库访问相关对象,使得可以通过对象对数据库一系列相关操作.
        /// </summary>
        public void Open()
        {
            // SqlConnection.Open throws InvalidOperationException when the connection is already
            // open. That exception is swallowed, so calling Open twice, or on a shared connection
            // that is already open, does no harm.
            try
            {
                this.DataBaseConnection.Open();
            }
            catch (InvalidOperationException)
            {
            }
            catch
            {
                // Every other failure, such as a SqlException from an unreachable server, is
                // rethrown unchanged.
                throw;
            }
        }
        /// <summary>
        /// 关闭数据库联机
        /// </summary>
        public void Close()
        {
            // A null connection can only come from passing null to a SqlConnection constructor.
            // Calling Close on a connection that is already closed does nothing.
            if (this.DataBaseConnection != null)
            {
                this.DataBaseConnection.Close();
            }
        }
        #region Static

        /// <summary>
        /// 加密用户密码,返回密文.注:此方法为静态方法,无需实例化类
        /// </summary>
        /// <param name="Password">密码</param>
        /// <returns>加密后的密文</returns>
        public static string EncryptPassword(string Password)
        {
            // A fixed suffix is appended before the SHA-1 hash, and FormsAuthentication returns
            // the digest as 40 uppercase hex characters. The same password always gives the same
            // text, so a stored hash can be checked with a plain string comparison.
            return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password + "Alrolix", "sha1");
        } 
        /// <summary>
        /// 将DayOfWeek转换为短星期指示字符(例如“一”,“二”,“三”,“四”,“五”,“六”,“日”)
        /// </summary>
        /// <param name="DayOfWeek"></param>
        /// <returns></returns>
        public static string ConvertToShortWeekString(DayOfWeek DayOfWeek)
        {
            // Each of the seven named DayOfWeek values maps to one single-character numeral, with
            // Sunday as "日".
            switch (DayOfWeek)
            {
                case DayOfWeek.Monday: return "一";
                case DayOfWeek.Tuesday: return "二";
                case DayOfWeek.Wednesday: return "三";
                case DayOfWeek.Thursday: return "四";
                case DayOfWeek.Friday: return "五";
                case DayOfWeek.Saturday: return "六";
                case DayOfWeek.Sunday: return "日";
                default:
                    // Only a value outside 0–6 reaches this branch, for example (DayOfWeek)7 made
                    // by a cast.
                    throw new ArgumentOutOfRangeException("DayOfWeek", DayOfWeek, "参数DayOfWeek取值无效。");
            }
        }
        /// <summary>
        /// 将DayOfWeek转换为长星期指示字符(例如“星期一”,“星期二”,“星期三”,“星期四”,“星期五”,“星期六”,“星期日”)
        /// </summary>
        /// <param name="DayOfWeek"></param>
        /// <returns></returns>
        public static string ConvertToLongWeekString(DayOfWeek DayOfWeek)
        {
            // Uses the same mapping as ConvertToShortWeekString, with the "星期" prefix added.
            switch (DayOfWeek)
            {
                case DayOfWeek.Monday: return "星期一";
                case DayOfWeek.Tuesday: return "星期二";
                case DayOfWeek.Wednesday: return "星期三";
                case DayOfWeek.Thursday: return "星期四";
                case DayOfWeek.Friday: return "星期五";
                case DayOfWeek.Saturday: return "星期六";
                case DayOfWeek.Sunday: return "星期日";
                default:
                    throw new ArgumentOutOfRangeException("DayOfWeek", DayOfWeek, "参数DayOfWeek取值无效。");
            }
        }

        #endregion
        #endregion
        #region 统计器表
        /// <summary>
        /// 获取站点总访问统计
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <returns>站点总访问统计信息集</returns>
        public SiteCountInfo GetSiteCount(int CounterId)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            // The integer is written into the command text and runs as a procedure call with one
            // positional argument. For example, CounterId 5 gives "News_Counter_GetSiteCount 5".
            cmd.CommandText = "News_Counter_GetSiteCount " + CounterId;

            // ExecuteReader needs an open connection, so Open must have run first. The reader is
            // created before the try, so if this call fails there is nothing to close.
            dr = cmd.ExecuteReader();

            try
            {
                // Only the first row is read; if there is no row, the method returns null.
                if (dr.Read())
                {
                    // Every column goes through ToString and then Parse, using the current
                    // culture. A DBNull column gives an empty string, and Parse then throws
                    // FormatException.
                    return new SiteCountInfo(
                        CounterId,
                        dr["CounterName"].ToString(),
                        dr["SiteUrl"].ToString(),
                        DateTime.Parse(dr["CountFromDate"].ToString()),
                        DateTime.Parse(dr["CountToDate"].ToString()),
                        int.Parse(dr["CountDays"].ToString()),
                        int.Parse(dr["TotalCount"].ToString()),
                        int.Parse(dr["TotalPageCount"].ToString()),
                        int.Parse(dr["MaxCount"].ToString()),
                        DateTime.Parse(dr["MaxCountDate"].ToString()),
                        int.Parse(dr["YesterdayCount"].ToString()),
                        int.Parse(dr["TodayCount"].ToString()),
                        int.Parse(dr["MonthCount"].ToString()),
                        int.Parse(dr["YearCount"].ToString()),
                        int.Parse(dr["YesterdayPageView"].ToString()),
                        int.Parse(dr["TodayPaegView"].ToString()),
                        int.Parse(dr["MonthPageView"].ToString()),
                        int.Parse(dr["YearPageView"].ToString()),
                        double.Parse(dr["MeanDateCount"].ToString()),
                        double.Parse(dr["MeanDatePageCount"].ToString()),
                        double.Parse(dr["PredictionCount"].ToString()),
                        double.Parse(dr["PredictionPageCount"].ToString())
                        );
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                // The reader must be closed before the next command runs on the same connection. A
                // connection without multiple active result sets refuses a second open reader.
                dr.Close();
            }
        }
        /// <summary>
        /// 获取站点基本信息
        /// </summary>
        /// <param name="CounterId">指定要获取的站点ID</param>
        /// <returns>站点信息</returns>
        public CounterInfo GetSite(int CounterId)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            cmd.CommandText = "News_Counter_GetCounter " + CounterId;

            dr = cmd.ExecuteReader();

            try
            {
                // A return from inside the try still runs the finally, so the reader is closed
                // before the CounterInfo reaches the caller.
                if (dr.Read())
                {
                    return new CounterInfo(
                        int.Parse(dr["CounterId"].ToString()),
                        dr["CounterName"].ToString(),
                        dr["SiteUrl"].ToString());
                }
            }
            finally
            {
                dr.Close();
            }
            // Reached only when the procedure returned no row.
            return null;
        }
        /// <summary>
        /// 获取站点基本信息
        /// </summary>
        /// <param name="CounterName">指定要获取的站点名称</param>
        /// <returns>站点信息</returns>
        public CounterInfo GetSiteFromTitle(string CounterName)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            cmd.CommandText = "News_Counter_GetCounterFromName @CounterName";
            // A null name is sent as an empty string, so the parameter always carries a value.
            cmd.Parameters.AddWithValue("@CounterName", CounterName ?? "");

            dr = cmd.ExecuteReader();

            try
            {
                if (dr.Read())
                {
                    return new CounterInfo(
                        int.Parse(dr["CounterId"].ToString()),
                        dr["CounterName"].ToString(),
                        dr["SiteUrl"].ToString());
                }
            }
            finally
            {
                dr.Close();
            }
            return null;
        }
        /// <summary>
        /// 搜索出与SearchKeyword相关的站点
        /// </summary>
        /// <param name="SearchKeyword">搜索关键字</param>
        /// <param name="PageIndex">要显示的站点页索引</param>
        /// <param name="PageSize">每页多少条记录</param>
        /// <param name="OrderField">排序字段</param>
        /// <param name="Order">排序次序</param>
        /// <param name="RecordsCount">返回共有多少个符合条件的站点</param>
        /// <param name="PageCount">返回站点总页数</param>
        /// <returns>返回的站点信息集</returns>
        public CounterInfo[] SearchSite(string SearchKeyword, int PageIndex, int PageSize, CounterSortFieldType OrderField, bool Order, out int RecordsCount, out int PageCount)
        {
            // Both out values start at zero and keep that value if the second result set is
            // missing or empty.
            RecordsCount = 0;
            PageCount = 0;
            string sKeyword = SearchKeyword;
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            string CmdString = "";
            // Guid.Empty becomes the SQL literal NULL. Any other UserID is written as a quoted
            // GUID string.
            CmdString += "News_Counter_SearchCounterPage " +
                (this.UserID == Guid.Empty ? "NULL" : "'" + this.UserID.ToString() + "'");
            // A null or empty keyword is sent as NULL. Otherwise the text refers to
            // @SearchKeyword, which is added further down.
            CmdString += ", " + (sKeyword == null || sKeyword == "" ? "NULL" : "@SearchKeyword");
            CmdString += ", " + PageIndex.ToString();
            CmdString += ", " + PageSize.ToString();
            // Order true gives ASC and false gives DESC, and None sends NULL either way. For
            // example, with an empty UserID, keyword "news", page 2, size 10 and CounterId
            // ascending, the text is "News_Counter_SearchCounterPage NULL, @SearchKeyword, 2, 10,
            // '[CounterId] ASC'". An OrderField value outside these four cases appends nothing.
            switch (OrderField)
            {
                case CounterSortFieldType.None: if (Order) { CmdString += ", NULL"; } else { CmdString += ", NULL"; } break;
                case CounterSortFieldType.CounterId: if (Order) { CmdString += ", '[CounterId] ASC'"; } else { CmdString += ", '[CounterId] DESC'"; } break;
                case CounterSortFieldType.CounterName: if (Order) { CmdString += ", '[CounterName] ASC'"; } else { CmdString += ", '[CounterName] DESC'"; } break;
                case CounterSortFieldType.SiteUrl: if (Order) { CmdString += ", '[SiteUrl] ASC'"; } else { CmdString += ", '[SiteUrl] DESC'"; } break;
            }
            cmd.CommandText = CmdString;
            // The parameter is added in both cases. When the text uses NULL instead, it is
            // declared but never referenced.
            cmd.Parameters.AddWithValue("@SearchKeyword", sKeyword ?? "");
            dr = cmd.ExecuteReader();

            try
            {
                // The first result set holds one row for each site on the requested page.
                while (dr.Read())
                {
                    al.Add(new CounterInfo(int.Parse(dr["CounterId"].ToString()), dr["CounterName"].ToString(), dr["SiteUrl"].ToString()));
                }
                // The second result set holds a single row with the total matches and the page
                // count.
                if (dr.NextResult() && dr.Read())
                {
                    RecordsCount = int.Parse(dr["RecordsCount"].ToString());
                    PageCount = int.Parse(dr["PageCount"].ToString());
                }
            }
            finally
            {
                dr.Close();
            }

            // An empty page gives an empty array, not null.
            return (CounterInfo[])al.ToArray(typeof(CounterInfo));
        }
        /// <summary>
        /// 创建新的站点统计器
        /// </summary>
        /// <param name="CounterName">统计器站点名称</param>
        /// <param name="SiteUrl">统计器站点Url</param>
        public void CreateSite(String CounterName, String SiteUrl)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = this.DataBaseConnection;
            // No name lookup comes before this insert, unlike in ModifySite. The UserID is written
            // the same way as in SearchSite.
            cmd.CommandText = "News_Counter_CreateCounter "
                + (this.UserID == Guid.Empty ? "NULL" : "'" + this.UserID.ToString() + "'")
                + ", @CounterName, @SiteUrl";
            cmd.Parameters.AddWithValue("@CounterName", CounterName ?? "");
            cmd.Parameters.AddWithValue("@SiteUrl", SiteUrl ?? "");

            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// 修改已有站点统计器的信息
        /// </summary>
        /// <param name="CounterId">指定要修改的统计器ID</param>
        /// <param name="CounterName">统计器站点名称</param>
        /// <param name="SiteUrl">统计器站点Url</param>
        public void ModifySite(int CounterId, String CounterName, String SiteUrl)
        {
            // The name lookup runs first on the same connection, and it closes its own reader
            // before the update command starts. A match on a different id throws RepeatException.
            // Keeping the current name passes: renaming site 3 to "A" while site 7 is "A" throws,
            // but site 3 keeping "A" finds itself, so the ids match.
            CounterInfo same = this.GetSiteFromTitle(CounterName);
            if (same != null && same.CounterId != CounterId) throw new RepeatException("统计站点名称“" + CounterName + "”已经存在。");
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = this.DataBaseConnection;
            cmd.CommandText = "News_Counter_ModifyCounter "
                + (this.UserID == Guid.Empty ? "NULL" : "'" + this.UserID.ToString() + "'")
                + ", " + CounterId + ", @CounterName, @SiteUrl";
            cmd.Parameters.AddWithValue("@CounterName", CounterName ?? "");
            cmd.Parameters.AddWithValue("@SiteUrl", SiteUrl ?? "");

            // The row count that ExecuteNonQuery returns is ignored, so a CounterId that matches
            // nothing raises no error.
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// 删除已有站点统计器
        /// </summary>
        /// <param name="CounterId">指定要删除的统计器ID</param>
        public void RemoveSite(int CounterId)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = this.DataBaseConnection;
            // The same UserID convention applies as in CreateSite and ModifySite.
            cmd.CommandText = "News_Counter_RemoveCounter "
                + (this.UserID == Guid.Empty ? "NULL" : "'" + this.UserID.ToString() + "'")
                + ", " + CounterId;

            cmd.ExecuteNonQuery();
        }
        #endregion

        #region 小时访问统计

        /// <summary>
        /// 获取指定日总小时访问统计
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <param name="Year">几年</param>
        /// <param name="Month">几月</param>
        /// <param name="Day">几日</param>
        /// <returns>小时访问统计信息集</returns>
        public HourCountInfo GetHourCount(int CounterId, int Year, int Month, int Day)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            // The result object is created before the query, so it is returned even when the
            // procedure gives no rows. In that case only CounterId is assigned here.
            HourCountInfo hci = new HourCountInfo();
            hci.CounterId = CounterId;
            // Year, Month and Day are passed as separate integer arguments and are not checked
            // here.
            cmd.CommandText = "News_Counter_GetHourCount " + CounterId + ", " + Year + ", " + Month + ", " + Day;
            dr = cmd.ExecuteReader();

            try
            {
                // The first result set carries the time range that the hour split below depends
                // on.
                if (dr.Read())
                {
                    hci.FromCountTime = DateTime.Parse(dr["FromCountTime"].ToString());
                    hci.ToCountTime = DateTime.Parse(dr["ToCountTime"].ToString());
                }
                if (dr.NextResult())
                {
                    if (dr.Read())
                    {
                        // When the range starts at hour 0, one row holds all 24 h_ and s_ columns.
                        // Otherwise the first row fills hours 0 up to ToCountTime.Hour−1, and a
                        // second row fills the rest. For example, with ToCountTime.Hour 15, the
                        // first row gives hours 0–14 and the second gives 15–23.
                        if (hci.FromCountTime.Hour == 0)
                        {
                            for (int i = 0; i < 24; i++)
                            {
                                hci.SetHourH(i, int.Parse(dr["h_" + i.ToString()].ToString()));
                                hci.SetHourS(i, int.Parse(dr["s_" + i.ToString()].ToString()));
                            }
                        }
                        else
                        {
                            for (int i = 0; i < hci.ToCountTime.Hour; i++)
                            {
                                hci.SetHourH(i, int.Parse(dr["h_" + i.ToString()].ToString()));
                                hci.SetHourS(i, int.Parse(dr["s_" + i.ToString()].ToString()));
                            }
                            // Without this second row, hours from ToCountTime.Hour to 23 are never
                            // set here.
                            if (dr.Read())
                            {
                                for (int i = hci.ToCountTime.Hour; i < 24; i++)
                                {
                                    hci.SetHourH(i, int.Parse(dr["h_" + i.ToString()].ToString()));
                                    hci.SetHourS(i, int.Parse(dr["s_" + i.ToString()].ToString()));
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                dr.Close();
            }
            return hci;
        }
        /// <summary>
        /// 获取总的小时访问统计
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <returns>小时访问统计信息集</returns>
        public HoursCountInfo GetHoursCount(int CounterId)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            HoursCountInfo hci = new HoursCountInfo();
            hci.CounterId = CounterId;
            cmd.CommandText = "News_Counter_GetHoursCount " + CounterId;
            dr = cmd.ExecuteReader();

            try
            {
                // A single row carries the date range and all 48 columns, h_0–h_23 then s_0–s_23.
                // If there is no row, only CounterId is assigned.
                if (dr.Read())
                {
                    hci.MinCountDate = DateTime.Parse(dr["MinCountDate"].ToString());
                    hci.MaxCountDate = DateTime.Parse(dr["MaxCountDate"].ToString());

                    for (int i = 0; i < 24; i++)
                    {
                        hci.SetHourH(i, int.Parse(dr["h_" + i.ToString()].ToString()));
                    }
                    for (int i = 0; i < 24; i++)
                    {
                        hci.SetHourS(i, int.Parse(dr["s_" + i.ToString()].ToString()));
                    }
                }
            }
            finally
            {
                dr.Close();
            }
            return hci;
        }
        #region 周访问统计
        /// <summary>
        /// 获取所在周的天访问统计
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <param name="Year">几年</param>
        /// <param name="Month">几月</param>
        /// <param name="Day">几日</param>
        /// <returns>天访问统计信息集</returns>
        public WeekCountInfo GetWeekCount(int CounterId, int Year, int Month, int Day)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            WeekCountInfo wci = new WeekCountInfo();
            wci.CounterId = CounterId;
            cmd.CommandText = "News_Counter_GetWeekCount " + CounterId + ", " + Year + ", " + Month + ", " + Day;
            dr = cmd.ExecuteReader();

            try
            {
                if (dr.Read())
                {
                    wci.FromCountTime = DateTime.Parse(dr["FromCountTime"].ToString());
                    wci.ToCountTime = DateTime.Parse(dr["ToCountTime"].ToString());
                }
                if (dr.NextResult())
                {
                    // Each row is keyed by the weekday of its CreateTime. HourCount goes to the H
                    // slot and HoursCount to the S slot.
                    while (dr.Read())
                    {
                        DateTime dt = DateTime.Parse(dr["CreateTime"].ToString());
                        wci.SetWeekH(dt.DayOfWeek, int.Parse(dr["HourCount"].ToString()));
                        wci.SetWeekS(dt.DayOfWeek, int.Parse(dr["HoursCount"].ToString()));
                    }
                }
            }
            finally
            {
                dr.Close();
            }
            return wci;
        }
        /// <summary>
        /// 获取总的天访问统计
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <returns>天访问统计信息集</returns>
        public WeeksCountInfo GetWeeksCount(int CounterId)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            WeeksCountInfo wci = new WeeksCountInfo();
            wci.CounterId = CounterId;
            cmd.CommandText = "News_Counter_GetWeeksCount " + CounterId;
            dr = cmd.ExecuteReader();

            try
            {
                if (dr.Read())
                {
                    wci.MinCountDate = DateTime.Parse(dr["MinCreateTime"].ToString());
                    wci.MaxCountDate = DateTime.Parse(dr["MaxCreateTime"].ToString());
                }
                if (dr.NextResult())
                {
                    while (dr.Read())
                    {
                        // The Weekday column is treated as 1-based and shifted down by one,
                        // because DayOfWeek has Sunday = 0. So 1 becomes Sunday and 7 becomes
                        // Saturday. A value outside 1–7 gives a DayOfWeek with no name, which
                        // ConvertToShortWeekString would reject.
                        int Weekday = int.Parse(dr["Weekday"].ToString()) - 1;
                        wci.SetWeekH((DayOfWeek)Weekday, int.Parse(dr["HourCount"].ToString()));
                        wci.SetWeekS((DayOfWeek)Weekday, int.Parse(dr["HoursCount"].ToString()));
                    }
                }
            }
            finally
            {
                dr.Close();
            }
            return wci;
        }
        #endregion
        #endregion

        #region 月访问统计

        /// <summary>
        /// 获取指定月的月访问统计
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <param name="Year">几年</param>
        /// <param name="Month">几月</param>
        /// <returns>月访问统计信息集</returns>
        public MonthCountInfo GetMonthCount(int CounterId, int Year, int Month)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            MonthCountInfo mci = new MonthCountInfo();
            mci.CounterId = CounterId;
            cmd.CommandText = "News_Counter_GetMonthCount " + CounterId + ", " + Year + ", " + Month;
            dr = cmd.ExecuteReader();

            try
            {
                if (dr.Read())
                {
                    mci.FromCountTime = DateTime.Parse(dr["FromCountTime"].ToString());
                    mci.ToCountTime = DateTime.Parse(dr["ToCountTime"].ToString());
                }
                if (dr.NextResult())
                {
                    while (dr.Read())
                    {
                        DateTime dt = DateTime.Parse(dr["CreateTime"].ToString());
                        // The day of the month, 1–31, taken from CreateTime is the key, so rows
                        // from other months would land in the same slots.
                        mci.SetDayH(dt.Day, int.Parse(dr["HourCount"].ToString()));
                        mci.SetDayS(dt.Day, int.Parse(dr["HoursCount"].ToString()));
                    }
                }
            }
            finally
            {
                dr.Close();
            }
            return mci;
        }
        /// <summary>
        /// 获取总的月访问统计
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <returns>月访问统计信息集</returns>
        public MonthsCountInfo GetMonthsCount(int CounterId)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            MonthsCountInfo mci = new MonthsCountInfo();
            mci.CounterId = CounterId;
            cmd.CommandText = "News_Counter_GetMonthsCount " + CounterId;
            dr = cmd.ExecuteReader();

            try
            {
                if (dr.Read())
                {
                    mci.MinCountDate = DateTime.Parse(dr["MinCreateTime"].ToString());
                    mci.MaxCountDate = DateTime.Parse(dr["MaxCreateTime"].ToString());
                }
                if (dr.NextResult())
                {
                    while (dr.Read())
                    {
                        // Columns are read by position, not by name: 0 is the day key, 1 goes to H
                        // and 2 goes to S. The procedure's column order therefore matters.
                        int d = int.Parse(dr[0].ToString());
                        mci.SetDayH(d, int.Parse(dr[1].ToString()));
                        mci.SetDayS(d, int.Parse(dr[2].ToString()));
                    }
                }
            }
            finally
            {
                dr.Close();
            }
            return mci;
        }
        #endregion

        #region 年访问统计

        /// <summary>
        /// 获取指定年的年访问统计
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <param name="Year">几年</param>
        /// <returns>年访问统计信息集</returns>
        public YearCountInfo GetYearCount(int CounterId, int Year)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            YearCountInfo yci = new YearCountInfo();
            yci.CounterId = CounterId;
            cmd.CommandText = "News_Counter_GetYearCount " + CounterId + ", " + Year;
            dr = cmd.ExecuteReader();

            try
            {
                if (dr.Read())
                {
                    yci.FromCountTime = DateTime.Parse(dr["FromCountTime"].ToString());
                    yci.ToCountTime = DateTime.Parse(dr["ToCountTime"].ToString());
                }
                if (dr.NextResult())
                {
                    while (dr.Read())
                    {
                        // The Month column, expected to be 1–12, is the key for both slots.
                        int m = int.Parse(dr["Month"].ToString());
                        yci.SetMonthH(m, int.Parse(dr["HourCount"].ToString()));
                        yci.SetMonthS(m, int.Parse(dr["HoursCount"].ToString()));
                    }
                }
            }
            finally
            {
                dr.Close();
            }
            return yci;
        }
        /// <summary>
        /// 获取总的年访问统计
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <returns>年访问统计信息集</returns>
        public YearsCountInfo GetYearsCount(int CounterId)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            YearsCountInfo yci = new YearsCountInfo();
            yci.CounterId = CounterId;
            cmd.CommandText = "News_Counter_GetYearsCount " + CounterId;
            dr = cmd.ExecuteReader();

            try
            {
                if (dr.Read())
                {
                    yci.MinCountDate = DateTime.Parse(dr["MinCreateTime"].ToString());
                    yci.MaxCountDate = DateTime.Parse(dr["MaxCreateTime"].ToString());
                }
                if (dr.NextResult())
                {
                    while (dr.Read())
                    {
                        // Uses the same mapping as GetYearCount, but over the whole recorded
                        // history instead of one year.
                        int m = int.Parse(dr["Month"].ToString());
                        yci.SetMonthH(m, int.Parse(dr["HourCount"].ToString()));
                        yci.SetMonthS(m, int.Parse(dr["HoursCount"].ToString()));
                    }
                }
            }
            finally
            {
                dr.Close();
            }
            return yci;
        }
        #endregion

        #region 地区统计

        /// <summary>
        /// 获取指定站点的地区统计
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <returns>地区统计信息集</returns>
        public RegionCountInfo[] GetRegionCount(int CounterId)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            cmd.CommandText = "News_Counter_GetRegionCount " + CounterId;
            dr = cmd.ExecuteReader();

            try
            {
                while (dr.Read())
                {
                    // One entry is made per row, and its CounterId is taken from the row rather
                    // than from the argument.
                    al.Add(new RegionCountInfo(int.Parse(dr["CounterId"].ToString()), dr["Region"].ToString(),
                        DateTime.Parse(dr["CreateTime"].ToString()), int.Parse(dr["RegionCount"].ToString())));
                }
            }
            finally
            {
                dr.Close();
            }
            return (RegionCountInfo[])al.ToArray(typeof(RegionCountInfo));
        }
        /// <summary>
        /// 获取特定网站的地区访问统计总人数
        /// </summary>
        /// <param name="CounterId">站点ID</param>
        /// <returns>总人数</returns>
        public int GetRegionCountSum(int CounterId)
        {
            SqlCommand cmd = new SqlCommand();
            SqlDataReader dr = null;
            cmd.Connection = this.DataBaseConnection;
            int SumCount = 0;
            cmd.CommandText = "News_Counter_GetRegionCountSum " + CounterId;
            dr = cmd.ExecuteReader();

            try
            {
                if (dr.Read())
                {
                    // A DBNull sum has an empty ToString and becomes 0. If there is no row at all,
                    // the result also stays 0.
                    SumCount = dr["SumRegionCount"].ToString() == "" ? 0 : int.Parse(dr["SumRegionCount"].ToString());
                }
            }
            finally
            {
                dr.Close();
            }
            return SumCount;
        }
        #endregion

        #region 添加统计
        /// <summary>
        /// 添加访问统计(此方法会将当前统计时间（系统时间）更新至最近一小时，不足一小时内的访问将作为完整一小时被统计)
        /// </summary>
        /// <param name="FirstAccess">是不是第一次访问(用于计算独立IP)</param>
        /// <param name="CounterId">统计器ID</param>
        /// <param name="sRegion">访问者所在地区名称</param>
        public void AddCount(bool FirstAccess, int CounterId, string sRegion)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = this.DataBaseConnection;
            // The timeout is raised to 60 seconds, twice SqlCommand's default of 30.
            cmd.CommandTimeout = 60;
            // FirstAccess is written as 1 or 0. The region goes as a parameter, with null sent as
            // an empty string.
            cmd.CommandText = "News_Counter_AddCount " + CounterId + ", "
                + (FirstAccess ? "1" : "0") + ", @Region";
            cmd.Parameters.AddWithValue("@Region", sRegion ?? "");

            cmd.ExecuteNonQuery();
        }
        public void AddCount(int CounterId)
        {
            // Needs a live HttpContext. Outside a request, HttpContext.Current is null and this
            // line throws.
            string RemoteIp = System.Web.HttpContext.Current.Request.UserHostAddress;
            string Region = "";
            // A region cached in the cookie skips the IP database lookup completely.
            if (System.Web.HttpContext.Current.Request.Cookies["Alrolix.Website.News.Counter.RemoteIp"] != null
                && System.Web.HttpContext.Current.Request.Cookies["Alrolix.Website.News.Counter.RemoteIp"]["Region"] != null)
            {
                Region = System.Web.HttpContext.Current.Request.Cookies["Alrolix.Website.News.Counter.RemoteIp"]["Region"];
            }
            else
            {
                #region 获取地区
                IPRecord ipr= null;
                try
                {
                    // The lookup runs only when the database file exists. Any exception, including
                    // IPAddress.Parse rejecting the address, is caught and leaves ipr null, so
                    // Region stays empty.
                    if (System.IO.File.Exists(Define.IPDataBaseFile))
                    {
                        IPToLocation iptl = new IPToLocation(Define.IPDataBaseFile);
                        try
                        {
                            ipr = iptl.IPLocation(System.Net.IPAddress.Parse(RemoteIp));
                        }
                        finally
                        {
                            // The IP database is closed even when the lookup throws.
                            iptl.Close();
                        }
                    }
                }
                catch
                {
                    ipr = null;
                }
                // The cookie is written only after a successful lookup, so a failed lookup is
                // tried again on the next request. A cached region expires after one hour.
                if (ipr != null)
                {
                    Region = ipr.Country;
                    System.Web.HttpContext.Current.Response.Cookies["Alrolix.Website.News.Counter.RemoteIp"]["Region"] = Region;
                    System.Web.HttpContext.Current.Response.Cookies["Alrolix.Website.News.Counter.RemoteIp"].Expires = System.DateTime.Now.AddHours(1);
                }
                #endregion
            }
            bool FirstAccess = false;
            // There is one marker cookie per counter, named with the CounterId, so CounterId 5
            // uses a name ending in "5". When it is missing, the visit counts as a first access
            // and the cookie is set to expire in one hour. After that, the same browser counts as
            // a first access again.
            if (System.Web.HttpContext.Current.Request.Cookies["Alrolix.Website.Counter.FirstAccess" + CounterId.ToString()] == null)
            {
                System.Web.HttpContext.Current.Response.Cookies["Alrolix.Website.Counter.FirstAccess" + CounterId.ToString()].Value = "false";
                System.Web.HttpContext.Current.Response.Cookies["Alrolix.Website.Counter.FirstAccess" + CounterId.ToString()].Expires = System.DateTime.Now.AddHours(1);
                FirstAccess = true;
            }
            // Region may be empty here if neither the cookie nor the IP database gave a value.
            AddCount(FirstAccess, CounterId, Region);
        }
        #endregion
    }
}
