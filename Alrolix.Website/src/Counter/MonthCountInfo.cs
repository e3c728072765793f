using System;

namespace Alrolix.Website.Counter {
    /// <summary>
    /// 一个月中每天的访问统计
    /// </summary>
    public class MonthCountInfo : PeriodCountValues {
        /// <summary>
        /// 统计ID
        /// </summary>
        public int CounterId = 0;
        /// <summary>
        /// 从时间（所统计月的第一天）
        /// </summary>
        public DateTime FromCountTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        /// <summary>
        /// 到时间（不含，所统计月的下一个月的第一天）
        /// </summary>
        public DateTime ToCountTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1);
        /// <summary>
        /// 统计的天数（从时间到到时间的天数）
        /// </summary>
        public int DayOfMonth {
            get { return (ToCountTime - FromCountTime).Days; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public MonthCountInfo()
            : base("Day", 31) {
        }

        /// <summary>
        /// 按指定的天取得访问量
        /// </summary>
        public int GetDayH(int Day) {
            return GetH(Day);
        }

        /// <summary>
        /// 按指定的天取得访问页面数
        /// </summary>
        public int GetDayS(int Day) {
            return GetS(Day);
        }

        /// <summary>
        /// 按指定的天设置访问量
        /// </summary>
        public void SetDayH(int Day, int Value) {
            SetH(Day, Value);
        }

        /// <summary>
        /// 按指定的天设置访问页面数
        /// </summary>
        public void SetDayS(int Day, int Value) {
            SetS(Day, Value);
        }
    }
}
