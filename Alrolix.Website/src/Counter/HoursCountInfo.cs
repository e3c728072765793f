/*
 * Carries the same per-hour layout as the single-day hourly record: h_ fields for visits and s_
 * fields for pages, one per clock hour 0 to 23. Instead of a from/to date pair, it holds earliest
 * and latest dates in MinCountDate and MaxCountDate, which CountDays turns into a TimeSpan. Values
 * enter through the 49-argument constructor, direct field writes, or SetHourH and SetHourS.
 * GetHourH and GetHourS map an hour number to its field and throw outside 0 to 23. The range sums
 * and maxima go through those getters, while the whole-range sums read the fields by name. The
 * date bounds are set only by direct assignment.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Alrolix.Website.Counter {
    /// <summary>
    /// HoursCountInfo 的摘要说明
    /// </summary>
    public class HoursCountInfo {
        /// <summary>
        /// 统计ID
        /// </summary>
        public int CounterId = 0;
        ///<summary>0 时累计访问量</summary>
        public int h_0 = 0;
        ///<summary>1 时累计访问量</summary>
        public int h_1 = 0;
        ///<summary>2 时累计访问量</summary>
        public int h_2 = 0;
        ///<summary>3 时累计访问量</summary>
        public int h_3 = 0;
        ///<summary>4 时累计访问量</summary>
        public int h_4 = 0;
        ///<summary>5 时累计访问量</summary>
        public int h_5 = 0;
        ///<summary>6 时累计访问量</summary>
        public int h_6 = 0;
        ///<summary>7 时累计访问量</summary>
        public int h_7 = 0;
        ///<summary>8 时累计访问量</summary>
        public int h_8 = 0;
        ///<summary>9 时累计访问量</summary>
        public int h_9 = 0;
        ///<summary>10 时累计访问量</summary>
        public int h_10 = 0;
        ///<summary>11 时累计访问量</summary>
        public int h_11 = 0;
        ///<summary>12 时累计访问量</summary>
        public int h_12 = 0;
        ///<summary>13 时累计访问量</summary>
        public int h_13 = 0;
        ///<summary>14 时累计访问量</summary>
        public int h_14 = 0;
        ///<summary>15 时累计访问量</summary>
        public int h_15 = 0;
        ///<summary>16 时累计访问量</summary>
        public int h_16 = 0;
        ///<summary>17 时累计访问量</summary>
        public int h_17 = 0;
        ///<summary>18 时累计访问量</summary>
        public int h_18 = 0;
        ///<summary>19 时累计访问量</summary>
        public int h_19 = 0;
        ///<summary>20 时累计访问量</summary>
        public int h_20 = 0;
        ///<summary>21 时累计访问量</summary>
        public int h_21 = 0;
        ///<summary>22 时累计访问量</summary>
        public int h_22 = 0;
        ///<summary>23 时累计访问量</summary>
        public int h_23 = 0;
        ///<summary>0 时访问页面数</summary>
        public int s_0 = 0;
        ///<summary>1 时访问页面数</summary>
        public int s_1 = 0;
        ///<summary>2 时访问页面数</summary>
        public int s_2 = 0;
        ///<summary>3 时访问页面数</summary>
        public int s_3 = 0;
        ///<summary>4 时访问页面数</summary>
        public int s_4 = 0;
        ///<summary>5 时访问页面数</summary>
        public int s_5 = 0;
        ///<summary>6 时访问页面数</summary>
        public int s_6 = 0;
        ///<summary>7 时访问页面数</summary>
        public int s_7 = 0;
        ///<summary>8 时访问页面数</summary>
        public int s_8 = 0;
        ///<summary>9 时访问页面数</summary>
        public int s_9 = 0;
        ///<summary>10 时访问页面数</summary>
        public int s_10 = 0;
        ///<summary>11 时访问页面数</summary>
        public int s_11 = 0;
        ///<summary>12 时访问页面数</summary>
        public int s_12 = 0;
        ///<summary>13 时访问页面数</summary>
        public int s_13 = 0;
        ///<summary>14 时访问页面数</summary>
        public int s_14 = 0;
        ///<summary>15 时访问页面数</summary>
        public int s_15 = 0;
        ///<summary>16 时访问页面数</summary>
        public int s_16 = 0;
        ///<summary>17 时访问页面数</summary>
        public int s_17 = 0;
        ///<summary>18 时访问页面数</summary>
        public int s_18 = 0;
        ///<summary>19 时访问页面数</summary>
        public int s_19 = 0;
        ///<summary>20 时访问页面数</summary>
        public int s_20 = 0;
        ///<summary>21 时访问页面数</summary>
        public int s_21 = 0;
        ///<summary>22 时访问页面数</summary>
        public int s_22 = 0;
        ///<summary>23 时访问页面数</summary>
        public int s_23 = 0;

        /// <summary>
        /// 最小的日志访问日期
        /// </summary>
        public DateTime MinCountDate;
        /// <summary>
        /// 最大的日志访问日期
        /// </summary>
        public DateTime MaxCountDate;

        /// <summary>
        /// 统计天数
        /// </summary>
        public TimeSpan CountDays {
            // Plain subtraction of the two bounds, so the result is elapsed time, not an inclusive
            // day count. Bounds at the same time of day three days apart give 3 days, and equal
            // bounds give TimeSpan.Zero. Neither constructor sets the bounds, so both stay at
            // DateTime.MinValue and this returns zero until a caller assigns them. A MaxCountDate
            // earlier than MinCountDate gives a negative span. Use .Days or .TotalDays for a
            // number.
            get { return MaxCountDate - MinCountDate; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public HoursCountInfo() {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="CounterId">统计ID</param>
        /// ///<param name="h_0">0 时访问量</param>
        /// ///<param name="h_1">1 时访问量</param>
        /// ///<param name="h_2">2 时访问量</param>
        /// ///<param name="h_3">3 时访问量</param>
        /// ///<param name="h_4">4 时访问量</param>
        /// ///<param name="h_5">5 时访问量</param>
        /// ///<param name="h_6">6 时访问量</param>
        /// ///<param name="h_7">7 时访问量</param>
        /// ///<param name="h_8">8 时访问量</param>
        /// ///<param name="h_9">9 时访问量</param>
        /// ///<param name="h_10">10 时访问量</param>
        /// ///<param name="h_11">11 时访问量</param>
        /// ///<param name="h_12">12 时访问量</param>
        /// ///<param name="h_13">13 时访问量</param>
        /// ///<param name="h_14">14 时访问量</param>
        /// ///<param name="h_15">15 时访问量</param>
        /// ///<param name="h_16">16 时访问量</param>
        /// ///<param name="h_17">17 时访问量</param>
        /// ///<param name="h_18">18 时访问量</param>
        /// ///<param name="h_19">19 时访问量</param>
        /// ///<param name="h_20">20 时访问量</param>
        /// ///<param name="h_21">21 时访问量</param>
        /// ///<param name="h_22">22 时访问量</param>
        /// ///<param name="h_23">23 时访问量</param>
        /// ///<param name="s_0">0 时访问页面数</param>
        /// ///<param name="s_1">1 时访问页面数</param>
        /// ///<param name="s_2">2 时访问页面数</param>
        /// ///<param name="s_3">3 时访问页面数</param>
        /// ///<param name="s_4">4 时访问页面数</param>
        /// ///<param name="s_5">5 时访问页面数</param>
        /// ///<param name="s_6">6 时访问页面数</param>
        /// ///<param name="s_7">7 时访问页面数</param>
        /// ///<param name="s_8">8 时访问页面数</param>
        /// ///<param name="s_9">9 时访问页面数</param>
        /// ///<param name="s_10">10 时访问页面数</param>
        /// ///<param name="s_11">11 时访问页面数</param>
        /// ///<param name="s_12">12 时访问页面数</param>
        /// ///<param name="s_13">13 时访问页面数</param>
        /// ///<param name="s_14">14 时访问页面数</param>
        /// ///<param name="s_15">15 时访问页面数</param>
        /// ///<param name="s_16">16 时访问页面数</param>
        /// ///<param name="s_17">17 时访问页面数</param>
        /// ///<param name="s_18">18 时访问页面数</param>
        /// ///<param name="s_19">19 时访问页面数</param>
        /// ///<param name="s_20">20 时访问页面数</param>
        /// ///<param name="s_21">21 时访问页面数</param>
        /// ///<param name="s_22">22 时访问页面数</param>
        /// ///<param name="s_23">23 时访问页面数</param>
        public HoursCountInfo(
            int CounterId,
            int h_0,
            int h_1,
            int h_2,
            int h_3,
            int h_4,
            int h_5,
            int h_6,
            int h_7,
            int h_8,
            int h_9,
            int h_10,
            int h_11,
            int h_12,
            int h_13,
            int h_14,
            int h_15,
            int h_16,
            int h_17,
            int h_18,
            int h_19,
            int h_20,
            int h_21,
            int h_22,
            int h_23,
            int s_0,
            int s_1,
            int s_2,
            int s_3,
            int s_4,
            int s_5,
            int s_6,
            int s_7,
            int s_8,
            int s_9,
            int s_10,
            int s_11,
            int s_12,
            int s_13,
            int s_14,
            int s_15,
            int s_16,
            int s_17,
            int s_18,
            int s_19,
            int s_20,
            int s_21,
            int s_22,
            int s_23) {
            // Each this. prefix sends the same-named parameter to its field. MinCountDate and
            // MaxCountDate are not among the parameters and stay at DateTime.MinValue, so
            // CountDays is zero after this constructor alone.
            this.CounterId = CounterId;
            this.h_0 = h_0;
            this.h_1 = h_1;
            this.h_2 = h_2;
            this.h_3 = h_3;
            this.h_4 = h_4;
            this.h_5 = h_5;
            this.h_6 = h_6;
            this.h_7 = h_7;
            this.h_8 = h_8;
            this.h_9 = h_9;
            this.h_10 = h_10;
            this.h_11 = h_11;
            this.h_12 = h_12;
            this.h_13 = h_13;
            this.h_14 = h_14;
            this.h_15 = h_15;
            this.h_16 = h_16;
            this.h_17 = h_17;
            this.h_18 = h_18;
            this.h_19 = h_19;
            this.h_20 = h_20;
            this.h_21 = h_21;
            this.h_22 = h_22;
            this.h_23 = h_23;
            this.s_0 = s_0;
            this.s_1 = s_1;
            this.s_2 = s_2;
            this.s_3 = s_3;
            this.s_4 = s_4;
            this.s_5 = s_5;
            this.s_6 = s_6;
            this.s_7 = s_7;
            this.s_8 = s_8;
            this.s_9 = s_9;
            this.s_10 = s_10;
            this.s_11 = s_11;
            this.s_12 = s_12;
            this.s_13 = s_13;
            this.s_14 = s_14;
            this.s_15 = s_15;
            this.s_16 = s_16;
            this.s_17 = s_17;
            this.s_18 = s_18;
            this.s_19 = s_19;
            this.s_20 = s_20;
            this.s_21 = s_21;
            this.s_22 = s_22;
            this.s_23 = s_23;
        }

        /// <summary>
        /// 按指定的小时取得访问量
        /// </summary>
        public int GetHourH(int Hour) {
            // Maps hours 0 to 23 onto h_0 through h_23. GetSumH(int,int) and GetMaxH read every
            // slot through this switch, so it is both their lookup and their range check. Example:
            // GetHourH(7) gives h_7.
            switch (Hour) {
                case 0:
                    return h_0;
                case 1:
                    return h_1;
                case 2:
                    return h_2;
                case 3:
                    return h_3;
                case 4:
                    return h_4;
                case 5:
                    return h_5;
                case 6:
                    return h_6;
                case 7:
                    return h_7;
                case 8:
                    return h_8;
                case 9:
                    return h_9;
                case 10:
                    return h_10;
                case 11:
                    return h_11;
                case 12:
                    return h_12;
                case 13:
                    return h_13;
                case 14:
                    return h_14;
                case 15:
                    return h_15;
                case 16:
                    return h_16;
                case 17:
                    return h_17;
                case 18:
                    return h_18;
                case 19:
                    return h_19;
                case 20:
                    return h_20;
                case 21:
                    return h_21;
                case 22:
                    return h_22;
                case 23:
                    return h_23;
                default:
                    // Hour 24, -1 or any other value outside 0 to 23 lands here. It throws with
                    // the argument's name and value, without reading a field.
                    throw new ArgumentOutOfRangeException("Hour", Hour, "参数 Hour 取值范围应该在0到23之间。");
            }
        }

        /// <summary>
        /// 按指定的小时取得访问页面数
        /// </summary>
        public int GetHourS(int Hour) {
            // Same mapping as GetHourH, but over the s_ page fields. GetSumS(int,int) and GetMaxS
            // read through here. Example: GetHourS(21) gives s_21.
            switch (Hour) {
                case 0:
                    return s_0;
                case 1:
                    return s_1;
                case 2:
                    return s_2;
                case 3:
                    return s_3;
                case 4:
                    return s_4;
                case 5:
                    return s_5;
                case 6:
                    return s_6;
                case 7:
                    return s_7;
                case 8:
                    return s_8;
                case 9:
                    return s_9;
                case 10:
                    return s_10;
                case 11:
                    return s_11;
                case 12:
                    return s_12;
                case 13:
                    return s_13;
                case 14:
                    return s_14;
                case 15:
                    return s_15;
                case 16:
                    return s_16;
                case 17:
                    return s_17;
                case 18:
                    return s_18;
                case 19:
                    return s_19;
                case 20:
                    return s_20;
                case 21:
                    return s_21;
                case 22:
                    return s_22;
                case 23:
                    return s_23;
                default:
                    // Rejects the same out-of-range hours as GetHourH, so a bad hour never reads
                    // as zero pages.
                    throw new ArgumentOutOfRangeException("Hour", Hour, "参数 Hour 取值范围应该在0到23之间。");
            }
        }


        /// <summary>
        /// 按 指定的小时 设置访问量
        /// </summary>
        public void SetHourH(int Hour, int Value) {
            // Replaces the stored visit count for the hour; it does not add to it. Example:
            // SetHourH(18, 40) followed by GetHourH(18) returns 40 regardless of the prior h_18.
            // Value is stored without a check, so zero and negative numbers are kept as given, and
            // they then feed the sums and maxima.
            switch (Hour) {
                case 0:
                    h_0 = Value;
                    break;
                case 1:
                    h_1 = Value;
                    break;
                case 2:
                    h_2 = Value;
                    break;
                case 3:
                    h_3 = Value;
                    break;
                case 4:
                    h_4 = Value;
                    break;
                case 5:
                    h_5 = Value;
                    break;
                case 6:
                    h_6 = Value;
                    break;
                case 7:
                    h_7 = Value;
                    break;
                case 8:
                    h_8 = Value;
                    break;
                case 9:
                    h_9 = Value;
                    break;
                case 10:
                    h_10 = Value;
                    break;
                case 11:
                    h_11 = Value;
                    break;
                case 12:
                    h_12 = Value;
                    break;
                case 13:
                    h_13 = Value;
                    break;
                case 14:
                    h_14 = Value;
                    break;
                case 15:
                    h_15 = Value;
                    break;
                case 16:
                    h_16 = Value;
                    break;
                case 17:
                    h_17 = Value;
                    break;
                case 18:
                    h_18 = Value;
                    break;
                case 19:
                    h_19 = Value;
                    break;
                case 20:
                    h_20 = Value;
                    break;
                case 21:
                    h_21 = Value;
                    break;
                case 22:
                    h_22 = Value;
                    break;
                case 23:
                    h_23 = Value;
                    break;
                default:
                    // Throwing before any assignment leaves every field unchanged when Hour is
                    // outside 0 to 23.
                    throw new ArgumentOutOfRangeException("Hour", Hour, "参数 Hour 取值范围应该在0到23之间。");
            }
        }


        /// <summary>
        /// 按 指定的小时 设置访问页面数
        /// </summary>
        public void SetHourS(int Hour, int Value) {
            // Replacing counterpart of SetHourH for the s_ page fields. It has the same 0 to 23
            // range check and no check on Value.
            switch (Hour) {
                case 0:
                    s_0 = Value;
                    break;
                case 1:
                    s_1 = Value;
                    break;
                case 2:
                    s_2 = Value;
                    break;
                case 3:
                    s_3 = Value;
                    break;
                case 4:
                    s_4 = Value;
                    break;
                case 5:
                    s_5 = Value;
                    break;
                case 6:
                    s_6 = Value;
                    break;
                case 7:
                    s_7 = Value;
                    break;
                case 8:
                    s_8 = Value;
                    break;
                case 9:
                    s_9 = Value;
                    break;
                case 10:
                    s_10 = Value;
                    break;
                case 11:
                    s_11 = Value;
                    break;
                case 12:
                    s_12 = Value;
                    break;
                case 13:
                    s_13 = Value;
                    break;
                case 14:
                    s_14 = Value;
                    break;
                case 15:
                    s_15 = Value;
                    break;
                case 16:
                    s_16 = Value;
                    break;
                case 17:
                    s_17 = Value;
                    break;
                case 18:
                    s_18 = Value;
                    break;
                case 19:
                    s_19 = Value;
                    break;
                case 20:
                    s_20 = Value;
                    break;
                case 21:
                    s_21 = Value;
                    break;
                case 22:
                    s_22 = Value;
                    break;
                case 23:
                    s_23 = Value;
                    break;
                default:
                    // Keeps the setters on the same 0 to 23 range as the getters, so any hour one
                    // side accepts the other accepts too.
                    throw new ArgumentOutOfRangeException("Hour", Hour, "参数 Hour 取值范围应该在0到23之间。");

            }
        }

        /// <summary>
        /// 取得一天访问量的总和
        /// </summary>
        public int GetSumH() {
            // Adds all twenty-four h_ fields by name, bypassing GetHourH and its range check. The
            // int return holds totals only up to int.MaxValue; larger sums cannot be represented.
            // Example: h_9 = 5, h_10 = 7 and all other slots 0 gives 12.
            return h_0 + h_1 + h_2 + h_3 + h_4 + h_5 + h_6 + h_7 + h_8 + h_9 + h_10 + h_11 + h_12 + h_13 + h_14 + h_15 + h_16 + h_17 + h_18 + h_19 + h_20 + h_21 + h_22 + h_23;
        }

        /// <summary>
        ///  取得指定小时段的总访问量
        /// </summary>
        public int GetSumH(int FromHour, int ToHour) {
            // An inverted range such as GetSumH(10, 8) leaves sum at 0 because the loop never
            // runs.
            int sum = 0;
            // Inclusive at both ends, so GetSumH(0, 23) equals GetSumH(). Any bound outside 0 to
            // 23 throws from GetHourH when the loop reaches it, discarding whatever was summed so
            // far. GetSumH(-1, 3) throws on its first step, while GetSumH(20, 30) throws only
            // after adding hours 20 to 23.
            for (int i = FromHour; i <= ToHour; i++) {
                sum += GetHourH(i);
            }
            return sum;
        }

        /// <summary>
        /// 取得一天访问页面数的总和
        /// </summary>
        public int GetSumS() {
            // Whole-range page total built from the s_ fields by name, with no hour check. It
            // mirrors GetSumH() for pages.
            return s_0 + s_1 + s_2 + s_3 + s_4 + s_5 + s_6 + s_7 + s_8 + s_9 + s_10 + s_11 + s_12 + s_13 + s_14 + s_15 + s_16 + s_17 + s_18 + s_19 + s_20 + s_21 + s_22 + s_23;
        }

        /// <summary>
        ///  取得指定小时段的总访问页面数
        /// </summary>
        public int GetSumS(int FromHour, int ToHour) {
            // Inclusive page-count sum from FromHour to ToHour through GetHourS. It returns 0 for
            // an inverted range and throws for any hour outside 0 to 23. Example: s_1 = 2 and s_2
            // = 4 give GetSumS(1, 2) = 6.
            int sum = 0;
            for (int i = FromHour; i <= ToHour; i++) {
                sum += GetHourS(i);
            }
            return sum;
        }

        /// <summary>
        /// 取得时段最大访问量
        /// </summary>
        public int GetMaxH() {
            // Seeding with hour 0 instead of a literal 0 means the result is always one of the
            // stored counts, negative ones included.
            int max = GetHourH(0);
            // Hours 1 to 23 remain, and all are valid, so GetHourH never throws here. Only a
            // strictly larger value replaces max, so ties keep the value already held. Example:
            // h_0 = 4, h_5 = 9 and h_6 = 9 give 9.
            for (int i = 1; i < 24; i++) {
                int iV = GetHourH(i);
                if (max < iV) {
                    max = iV;
                }
            }
            // Gives the peak count only, not which hour reached it.
            return max;
        }

        /// <summary>
        /// 取得时段最大访问页面数
        /// </summary>
        public int GetMaxS() {
            // Page-count peak, found the same way as GetMaxH: it seeds from s_0, then checks hours
            // 1 to 23 with a strict comparison.
            int max = GetHourS(0);
            for (int i = 1; i < 24; i++) {
                int iV = GetHourS(i);
                if (max < iV) {
                    max = iV;
                }
            }
            // Like GetMaxH, this returns the largest value without its hour.
            return max;
        }
    }
}
