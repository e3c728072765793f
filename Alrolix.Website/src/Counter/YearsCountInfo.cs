using System;

namespace Alrolix.Website.Counter {
    /// <summary>
    /// 自统计之日起按月份累计的访问统计
    /// </summary>
    public class YearsCountInfo : PeriodCountValues {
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
        public YearsCountInfo()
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
