using System;

namespace Alrolix.Website.Counter {
    /// <summary>
    /// 自统计之日起按每月的第几天累计的访问统计
    /// </summary>
    public class MonthsCountInfo {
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
        /// 每天访问量（下标 1 到 31 对应第 1 到 31 天）
        /// </summary>
        private int[] h = new int[31];
        /// <summary>
        /// 每天访问页面数（下标 1 到 31 对应第 1 到 31 天）
        /// </summary>
        private int[] s = new int[31];

        /// <summary>
        /// 初始化
        /// </summary>
        public MonthsCountInfo() {
        }

        /// <summary>
        /// 检查天的取值范围（1 到 31），超出则引发 ArgumentOutOfRangeException。
        /// </summary>
        private static int Index(int Day) {
            if (Day < 1 || Day > 31)
                throw new ArgumentOutOfRangeException("Day", Day, "参数 Day 取值范围应该在1到31之间。");
            return Day - 1;
        }

        /// <summary>
        /// 按指定的天取得访问量
        /// </summary>
        public int GetDayH(int Day) {
            return h[Index(Day)];
        }

        /// <summary>
        /// 按指定的天取得访问页面数
        /// </summary>
        public int GetDayS(int Day) {
            return s[Index(Day)];
        }

        /// <summary>
        /// 按指定的天设置访问量
        /// </summary>
        public void SetDayH(int Day, int Value) {
            h[Index(Day)] = Value;
        }

        /// <summary>
        /// 按指定的天设置访问页面数
        /// </summary>
        public void SetDayS(int Day, int Value) {
            s[Index(Day)] = Value;
        }

        /// <summary>
        /// 取得访问量的总和
        /// </summary>
        public int GetSumH() {
            int sum = 0;
            foreach (int v in h)
                sum += v;
            return sum;
        }

        /// <summary>
        /// 取得访问页面数的总和
        /// </summary>
        public int GetSumS() {
            int sum = 0;
            foreach (int v in s)
                sum += v;
            return sum;
        }
    }
}
