using System;

namespace Alrolix.Website.Counter {
    /// <summary>
    /// 一年中每月的访问统计
    /// </summary>
    public class YearCountInfo : PeriodCountValues {
        /// <summary>
        /// 统计ID
        /// </summary>
        public int CounterId = 0;
        /// <summary>
        /// 从时间（所统计年的第一个月）
        /// </summary>
        public DateTime FromCountTime = new DateTime(DateTime.Now.Year, 1, 1);
        /// <summary>
        /// 到时间（不含，所统计的最后一个月的下一个月）
        /// </summary>
        public DateTime ToCountTime = new DateTime(DateTime.Now.Year, 1, 1).AddYears(1);

        /// <summary>
        /// 初始化
        /// </summary>
        public YearCountInfo()
            : base("Month", 12) {
        }

        /// <summary>
        /// 按指定的月取得访问量
        /// </summary>
        public int GetMonthH(int Month) {
            return GetH(Month);
        }

        /// <summary>
        /// 按指定的月取得访问页面数
        /// </summary>
        public int GetMonthS(int Month) {
            return GetS(Month);
        }

        /// <summary>
        /// 按指定的月设置访问量
        /// </summary>
        public void SetMonthH(int Month, int Value) {
            SetH(Month, Value);
        }

        /// <summary>
        /// 按指定的月设置访问页面数
        /// </summary>
        public void SetMonthS(int Month, int Value) {
            SetS(Month, Value);
        }
    }
}
