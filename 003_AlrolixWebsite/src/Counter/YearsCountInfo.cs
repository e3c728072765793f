using System;

namespace Alrolix.Website.Counter {
    /// <summary>
    /// 自统计之日起按月份累计的访问统计
    /// </summary>
    public class YearsCountInfo {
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
        /// 每月访问量（下标 1 到 12 对应第 1 到 12 月）
        /// </summary>
        private int[] h = new int[12];
        /// <summary>
        /// 每月访问页面数（下标 1 到 12 对应第 1 到 12 月）
        /// </summary>
        private int[] s = new int[12];

        /// <summary>
        /// 初始化
        /// </summary>
        public YearsCountInfo() {
        }

        /// <summary>
        /// 检查月的取值范围（1 到 12），超出则引发 ArgumentOutOfRangeException。
        /// </summary>
        private static int Index(int Month) {
            if (Month < 1 || Month > 12)
                throw new ArgumentOutOfRangeException("Month", Month, "参数 Month 取值范围应该在1到12之间。");
            return Month - 1;
        }

        /// <summary>
        /// 按指定的月取得访问量
        /// </summary>
        public int GetMonthH(int Month) {
            return h[Index(Month)];
        }

        /// <summary>
        /// 按指定的月取得访问页面数
        /// </summary>
        public int GetMonthS(int Month) {
            return s[Index(Month)];
        }

        /// <summary>
        /// 按指定的月设置访问量
        /// </summary>
        public void SetMonthH(int Month, int Value) {
            h[Index(Month)] = Value;
        }

        /// <summary>
        /// 按指定的月设置访问页面数
        /// </summary>
        public void SetMonthS(int Month, int Value) {
            s[Index(Month)] = Value;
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
