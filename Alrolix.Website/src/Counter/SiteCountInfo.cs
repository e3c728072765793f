/*
 * Holds one counter's traffic summary. It covers the counter's identity and site address, a date
 * span and its day count, totals, a peak count with its date, and yesterday, today, month and year
 * visit and page counts. It also holds four double averages and predictions. Each property is a
 * plain get/set over a private field with no validation, and the four double values are public
 * fields. ConvertToDataTable copies an array of these into a typed DataTable named SiteCountInfo,
 * one row per element. ConvertToDataSet wraps that table in a DataSet of the same name.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Alrolix.Website.Counter {
    /// <summary>
    /// SiteCountInfo 的摘要说明
    /// </summary>
    public class SiteCountInfo {
        /// <summary>
        /// Every numeric field starts at 0, so an unfilled instance writes zeros into its row.
        /// </summary>
        private int _CounterId = 0;
        /// <summary>
        /// 统计ID
        /// </summary>
        public int CounterId {
            get { return _CounterId; }
            set { _CounterId = value; }
        }
        /// <summary>
        /// CounterName and SiteUrl start empty, so a default instance writes empty strings rather
        /// than nulls into its row.
        /// </summary>
        private string _CounterName = "";
        /// <summary>
        /// 统计名称
        /// </summary>
        public string CounterName {
            get { return _CounterName; }
            set { _CounterName = value; }
        }
        private string _SiteUrl = "";
        /// <summary>
        /// 网站域名地址
        /// </summary>
        public string SiteUrl {
            get { return _SiteUrl; }
            set { _SiteUrl = value; }
        }

        /// <summary>
        /// DateTime.Now keeps the time of day, so an unset CountFromDate or CountToDate carries the
        /// moment of construction, not midnight. Two instances built moments apart therefore
        /// differ.
        /// </summary>
        private DateTime _CountFromDate = DateTime.Now;
        /// <summary>
        /// 统计开始日期
        /// </summary>
        public DateTime CountFromDate {
            get { return _CountFromDate; }
            set { _CountFromDate = value; }
        }
        private DateTime _CountToDate = DateTime.Now;
        /// <summary>
        /// 统计结束日期
        /// </summary>
        public DateTime CountToDate {
            get { return _CountToDate; }
            set { _CountToDate = value; }
        }
        /// <summary>
        /// CountDays is a stored int, not derived from CountFromDate and CountToDate. Nothing here
        /// keeps the three consistent; a caller sets each one.
        /// </summary>
        private int _CountDays = 0;
        /// <summary>
        /// 统计天数
        /// </summary>
        public int CountDays {
            get { return _CountDays; }
            set { _CountDays = value; }
        }
        private int _TotalCount = 0;
        /// <summary>
        /// 访问量
        /// </summary>
        public int TotalCount {
            get { return _TotalCount; }
            set { _TotalCount = value; }
        }
        private int _TotalPageCount = 0;
        /// <summary>
        /// 总页面数
        /// </summary>
        public int TotalPageCount {
            get { return _TotalPageCount; }
            set { _TotalPageCount = value; }
        }
        private int _MaxCount = 0;
        /// <summary>
        /// 最大访问量
        /// </summary>
        public int MaxCount {
            get { return _MaxCount; }
            set { _MaxCount = value; }
        }
        /// <summary>
        /// Like the range dates, MaxDate defaults to the construction moment. It is set
        /// independently of MaxCount, and nothing here ties the two together.
        /// </summary>
        private DateTime _MaxDate = DateTime.Now;
        /// <summary>
        /// 最大访问量日期
        /// </summary>
        public DateTime MaxDate {
            get { return _MaxDate; }
            set { _MaxDate = value; }
        }
        private int _YesterdayCount = 0;
        /// <summary>
        /// 昨日访问量
        /// </summary>
        public int YesterdayCount {
            get { return _YesterdayCount; }
            set { _YesterdayCount = value; }
        }
        private int _TodayCount = 0;
        /// <summary>
        /// 今日访问量
        /// </summary>
        public int TodayCount {
            get { return _TodayCount; }
            set { _TodayCount = value; }
        }
        private int _MonthCount = 0;
        /// <summary>
        /// 月访问量
        /// </summary>
        public int MonthCount {
            get { return _MonthCount; }
            set { _MonthCount = value; }
        }
        private int _YearCount = 0;
        /// <summary>
        /// 近一年访问量
        /// </summary>
        public int YearCount {
            get { return _YearCount; }
            set { _YearCount = value; }
        }
        private int _YesterdayPageView = 0;
        /// <summary>
        /// 昨日访问页面数
        /// </summary>
        public int YesterdayPageView {
            get { return _YesterdayPageView; }
            set { _YesterdayPageView = value; }
        }
        /// <summary>
        /// ConvertToDataTable uses the property name TodayPaegView as its column name, so a rename
        /// must change the property and both strings there.
        /// </summary>
        private int _TodayPaegView = 0;
        /// <summary>
        /// 今日访问页面数
        /// </summary>
        public int TodayPaegView {
            get { return _TodayPaegView; }
            set { _TodayPaegView = value; }
        }
        private int _MonthPageView = 0;
        /// <summary>
        /// 月访问页面数
        /// </summary>
        public int MonthPageView {
            get { return _MonthPageView; }
            set { _MonthPageView = value; }
        }
        private int _YearPageView = 0;
        /// <summary>
        /// 年访问页面数
        /// </summary>
        public int YearPageView {
            get { return _YearPageView; }
            set { _YearPageView = value; }
        }
        /// <summary>
        /// 日均访问量
        /// </summary>
        public double MeanDateCount = 0;
        /// <summary>
        /// 日均访问页面数
        /// </summary>
        public double MeanDatePageCount = 0;
        /// <summary>
        /// 预计日访问量
        /// </summary>
        public double PredictionDateCount = 0;
        /// <summary>
        /// 预计日访问页面数
        /// </summary>
        public double PredictionDatePageCount = 0;

        /// <summary>
        /// 初始化
        /// </summary>
        public SiteCountInfo() {

        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="CounterId">统计ID</param>
        /// <param name="CounterName">统计名称</param>
        /// <param name="SiteUrl">网站域名地址</param>
        /// <param name="CountFromDate">统计开始日期</param>
        /// <param name="CountToDate">统计结束日期</param>
        /// <param name="CountDays">统计天数</param>
        /// <param name="TotalCount">访问量</param>
        /// <param name="TotalPageCount">总页面数</param>
        /// <param name="MaxCount">最大访问量</param>
        /// <param name="MaxDate">最大访问量日期</param>
        /// <param name="YesterdayCount">昨日访问量</param>
        /// <param name="TodayCount">今日访问量</param>
        /// <param name="MonthCount">月访问量</param>
        /// <param name="YearCount">近一年访问量</param>
        /// <param name="YesterdayPageView">昨日访问页面数</param>
        /// <param name="TodayPaegView">今日访问页面数</param>
        /// <param name="MonthPageView">月访问页面数</param>
        /// <param name="YearPageView">年访问页面数</param>
        /// <param name="MeanDateCount">日均访问量</param>
        /// <param name="MeanDatePageCount">日均访问页面数</param>
        /// <param name="PredictionDateCount">预计日访问量</param>
        /// <param name="PredictionDatePageCount">预计日访问页面数</param>
        public SiteCountInfo(
            int CounterId,
            string CounterName,
            string SiteUrl,
            DateTime CountFromDate,
            DateTime CountToDate,
            int CountDays,
            int TotalCount,
            int TotalPageCount,
            int MaxCount,
            DateTime MaxDate,
            int YesterdayCount,
            int TodayCount,
            int MonthCount,
            int YearCount,
            int YesterdayPageView,
            int TodayPaegView,
            int MonthPageView,
            int YearPageView,
            double MeanDateCount,
            double MeanDatePageCount,
            double PredictionDateCount,
            double PredictionDatePageCount
            ) {
            // Assigns through the properties rather than the private fields. The 22 parameters
            // cover every property and public field, so none of the initializer defaults survive
            // this constructor.
            this.CounterId = CounterId;
            this.CounterName = CounterName;
            this.SiteUrl = SiteUrl;
            this.CountFromDate = CountFromDate;
            this.CountToDate = CountToDate;
            // CountDays is taken as given here, not computed from the two dates passed just before
            // it.
            this.CountDays = CountDays;
            this.TotalCount = TotalCount;
            this.TotalPageCount = TotalPageCount;
            this.MaxCount = MaxCount;
            this.MaxDate = MaxDate;
            this.YesterdayCount = YesterdayCount;
            this.TodayCount = TodayCount;
            this.MonthCount = MonthCount;
            this.YearCount = YearCount;
            this.YesterdayPageView = YesterdayPageView;
            this.TodayPaegView = TodayPaegView;
            this.MonthPageView = MonthPageView;
            this.YearPageView = YearPageView;
            this.MeanDateCount = MeanDateCount;
            this.MeanDatePageCount = MeanDatePageCount;
            this.PredictionDateCount = PredictionDateCount;
            this.PredictionDatePageCount = PredictionDatePageCount;
        }

        /// <summary>
        /// 将SiteCountInfo转换成DataTable。
        /// </summary>
        /// <param name="siteCountInfo">统计信息数组。</param>
        /// <returns>返回一个结果集。</returns>
        public static DataTable ConvertToDataTable(SiteCountInfo[] siteCountInfo) {
            //构造表的列。
            DataTable dt = new DataTable("SiteCountInfo");//指定表名称。
            // Column names equal the property and field names, and the row fills below index by
            // those strings. A name changed in one place and not the other makes the DataRow
            // indexer throw at run time.
            DataColumnCollection cols = dt.Columns;
            cols.AddRange(new DataColumn[] { 
                 new DataColumn("CounterId",typeof(int))
                ,new DataColumn("CounterName",typeof(string))
                ,new DataColumn("SiteUrl",typeof(string))
                ,new DataColumn("CountFromDate",typeof(DateTime))
                ,new DataColumn("CountToDate",typeof(DateTime))
                ,new DataColumn("CountDays",typeof(int))
                ,new DataColumn("TotalCount",typeof(int))
                ,new DataColumn("TotalPageCount",typeof(int))
                ,new DataColumn("MaxCount",typeof(int))
                ,new DataColumn("MaxDate",typeof(DateTime))
                ,new DataColumn("YesterdayCount",typeof(int))
                ,new DataColumn("TodayCount",typeof(int))
                ,new DataColumn("MonthCount",typeof(int))
                ,new DataColumn("YearCount",typeof(int))
                ,new DataColumn("YesterdayPageView",typeof(int))
                ,new DataColumn("TodayPaegView",typeof(int))
                ,new DataColumn("MonthPageView",typeof(int))
                ,new DataColumn("YearPageView",typeof(int))
                ,new DataColumn("MeanDateCount",typeof(double))
                ,new DataColumn("MeanDatePageCount",typeof(double))
                ,new DataColumn("PredictionDateCount",typeof(int))
                ,new DataColumn("PredictionDatePageCount",typeof(int))
            });

            //将各项数据添加到表中。
            DataRow dr;
            // One row per element, in array order. An empty array gives all 22 columns and no
            // rows; a null array or a null element throws NullReferenceException.
            foreach (SiteCountInfo si in siteCountInfo) {
                // NewRow gives a detached row that carries the table's schema. It becomes part of
                // the table only when Rows.Add is called below.
                dr = dt.NewRow();
                dr["CounterId"] = si.CounterId;
                dr["CounterName"] = si.CounterName;
                dr["SiteUrl"] = si.SiteUrl;
                dr["CountFromDate"] = si.CountFromDate;
                dr["CountToDate"] = si.CountToDate;
                dr["CountDays"] = si.CountDays;
                dr["TotalCount"] = si.TotalCount;
                dr["TotalPageCount"] = si.TotalPageCount;
                dr["MaxCount"] = si.MaxCount;
                dr["MaxDate"] = si.MaxDate;
                dr["YesterdayCount"] = si.YesterdayCount;
                dr["TodayCount"] = si.TodayCount;
                dr["MonthCount"] = si.MonthCount;
                dr["YearCount"] = si.YearCount;
                dr["YesterdayPageView"] = si.YesterdayPageView;
                dr["TodayPaegView"] = si.TodayPaegView;
                dr["MonthPageView"] = si.MonthPageView;
                dr["YearPageView"] = si.YearPageView;
                dr["MeanDateCount"] = si.MeanDateCount;
                dr["MeanDatePageCount"] = si.MeanDatePageCount;
                dr["PredictionDateCount"] = si.PredictionDateCount;
                dr["PredictionDatePageCount"] = si.PredictionDatePageCount;
                dt.Rows.Add(dr);
            }
            // Each value was copied into its row, so later changes to the SiteCountInfo objects do
            // not reach the returned table. Each call builds a new table.
            return dt;
        }


        /// <summary>
        /// 转成数据集
        /// </summary>
        public static DataSet ConvertToDataSet(SiteCountInfo[] siteCountInfo) {
            //构造表的列。
            DataTable dt = ConvertToDataTable(siteCountInfo);

            //将表添加到Dataset对象中。
            DataSet ds = new DataSet("SiteCountInfo");
            // The table was just created and belongs to no DataSet yet, so adding it succeeds.
            // Afterwards ds.Tables[0] and ds.Tables["SiteCountInfo"] both reach it.
            ds.Tables.Add(dt);
            return ds;
        }
    }
}
