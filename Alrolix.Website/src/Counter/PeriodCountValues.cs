using System;

namespace Alrolix.Website.Counter {
    /// <summary>
    /// 按天或按月的访问统计共用的部分：每个时段的访问量与访问页面数（时段从 1 起编号）及其总和
    /// </summary>
    public abstract class PeriodCountValues {
        /// <summary>
        /// 时段的名称（Day 或 Month），用于超出范围时的提示
        /// </summary>
        private string unit;
        /// <summary>
        /// 每个时段的访问量
        /// </summary>
        private int[] h;
        /// <summary>
        /// 每个时段的访问页面数
        /// </summary>
        private int[] s;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="unit">时段的名称（Day 或 Month）</param>
        /// <param name="count">时段的个数</param>
        protected PeriodCountValues(string unit, int count) {
            this.unit = unit;
            h = new int[count];
            s = new int[count];
        }

        /// <summary>
        /// 检查时段的取值范围（1 到时段的个数），超出则引发 ArgumentOutOfRangeException。
        /// </summary>
        private int Index(int Period) {
            if (Period < 1 || Period > h.Length)
                throw new ArgumentOutOfRangeException(unit, Period, "参数 " + unit + " 取值范围应该在1到" + h.Length + "之间。");
            return Period - 1;
        }

        /// <summary>
        /// 按指定的时段取得访问量
        /// </summary>
        protected int GetH(int Period) {
            return h[Index(Period)];
        }

        /// <summary>
        /// 按指定的时段取得访问页面数
        /// </summary>
        protected int GetS(int Period) {
            return s[Index(Period)];
        }

        /// <summary>
        /// 按指定的时段设置访问量
        /// </summary>
        protected void SetH(int Period, int Value) {
            h[Index(Period)] = Value;
        }

        /// <summary>
        /// 按指定的时段设置访问页面数
        /// </summary>
        protected void SetS(int Period, int Value) {
            s[Index(Period)] = Value;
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
