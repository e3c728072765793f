using System;

namespace Alrolix.Website.Counter {
    /// <summary>
    /// 自统计之日起按每月的第几天累计的访问统计
    /// </summary>
    public class MonthsCountInfo : PeriodCountValues {
        /// <summary>
        /// 统计ID
        /// </summary>
        public int CounterId = 0;
        /// <summary>
        /// 最小的日志访问日期
        /// </summary>
        public DateTime MinCountDate;
        /// <summary>
        /// 最大的日志访问日期
        /// </summary>
        public DateTime MaxCountDate;

        /// <summary>
        /// 初始化
        /// </summary>
        public MonthsCountInfo()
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
