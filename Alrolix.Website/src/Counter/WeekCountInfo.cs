/*
 * Holds one counter's visit totals broken down by day of the week. It keeps two parallel sets of
 * seven integer fields: the H set holds history visit counts and the S set holds history
 * unique-visit counts, alongside a counter ID and a start/end time pair. Callers can read or write
 * the public fields directly, or address a day through the DayOfWeek-keyed getters and setters,
 * which route each enum value to its matching field. The sum methods read the fields directly,
 * while the max methods read through the getters.
 */
using System;
using System.Web;

using Alrolix;

namespace Alrolix.Website.Counter
{
    /// <summary>
    /// 每周访问历史与今日访问计数器信息
    /// </summary>
    public class WeekCountInfo
    {
        /// <summary>访问计数器ID</summary>
        public int CounterId = 0;
        /// <summary>周日历史访问计数</summary>
        public int SundayH = 0;
        /// <summary>周一历史访问计数</summary>
        public int MondayH = 0;
        /// <summary>周二历史访问计数</summary>
        public int TuesdayH = 0;
        /// <summary>周三历史访问计数</summary>
        public int WednesdayH = 0;
        /// <summary>周四历史访问计数</summary>
        public int ThursdayH = 0;
        /// <summary>周五历史访问计数</summary>
        public int FridayH = 0;
        /// <summary>周六历史访问计数</summary>
        public int SaturdayH = 0;
        /// <summary>周日历史独立访问计数</summary>
        public int SundayS = 0;
        /// <summary>周一历史独立访问计数</summary>
        public int MondayS = 0;
        /// <summary>周二历史独立访问计数</summary>
        public int TuesdayS = 0;
        /// <summary>周三历史独立访问计数</summary>
        public int WednesdayS = 0;
        /// <summary>周四历史独立访问计数</summary>
        public int ThursdayS = 0;
        /// <summary>周五历史独立访问计数</summary>
        public int FridayS = 0;
        /// <summary>周六历史独立访问计数</summary>
        public int SaturdayS = 0;
        /// <summary>统计开始时间</summary>
        public DateTime FromCountTime = DateTime.Now;
        /// <summary>统计结束时间</summary>
        public DateTime ToCountTime = DateTime.Now;

        /// <summary>构造一个新的访问计数器信息</summary>
        public WeekCountInfo()
        {
        }
        /// <summary>构造一个新的访问计数器信息</summary>
        /// <param name="CounterId">访问计数器ID</param>
        /// <param name="SundayH">周日历史访问计数</param>
        /// <param name="MondayH">周一历史访问计数</param>
        /// <param name="TuesdayH">周二历史访问计数</param>
        /// <param name="WednesdayH">周三历史访问计数</param>
        /// <param name="ThursdayH">周四历史访问计数</param>
        /// <param name="FridayH">周五历史访问计数</param>
        /// <param name="SaturdayH">周六历史访问计数</param>
        /// <param name="SundayS">周日历史独立访问计数</param>
        /// <param name="MondayS">周一历史独立访问计数</param>
        /// <param name="TuesdayS">周二历史独立访问计数</param>
        /// <param name="WednesdayS">周三历史独立访问计数</param>
        /// <param name="ThursdayS">周四历史独立访问计数</param>
        /// <param name="FridayS">周五历史独立访问计数</param>
        /// <param name="SaturdayS">周六历史独立访问计数</param>
        public WeekCountInfo(int CounterId, int SundayH, int MondayH, int TuesdayH, int WednesdayH, int ThursdayH, int FridayH, int SaturdayH, int SundayS, int MondayS, int TuesdayS, int WednesdayS, int ThursdayS, int FridayS, int SaturdayS)
        {
            // Only the ID and the fourteen counts are assigned here. FromCountTime and ToCountTime
            // keep the DateTime.Now values their field initializers took when this instance was
            // created.
            this.CounterId = CounterId;
            this.SundayH = SundayH;
            this.MondayH = MondayH;
            this.TuesdayH = TuesdayH;
            this.WednesdayH = WednesdayH;
            this.ThursdayH = ThursdayH;
            this.FridayH = FridayH;
            this.SaturdayH = SaturdayH;
            this.SundayS = SundayS;
            this.MondayS = MondayS;
            this.TuesdayS = TuesdayS;
            this.WednesdayS = WednesdayS;
            this.ThursdayS = ThursdayS;
            this.FridayS = FridayS;
            this.SaturdayS = SaturdayS;
        }

        /// <summary>根据指定的星期返回对应的访问计数</summary>
        /// <param name="Day">指定的星期</param>
        /// <returns>返回对应的值</returns>
        public int GetWeekH(DayOfWeek Day)
        {
            // Each of the seven named DayOfWeek members maps to one H field. Any other value, such
            // as (DayOfWeek)7 cast from an integer, falls to default and throws
            // ArgumentOutOfRangeException, naming the Day parameter and carrying the bad value.
            switch(Day)
            {
                case DayOfWeek.Sunday		:return this.SundayH;
                case DayOfWeek.Monday		:return this.MondayH;
                case DayOfWeek.Tuesday		:return this.TuesdayH;
                case DayOfWeek.Wednesday	:return this.WednesdayH;
                case DayOfWeek.Thursday		:return this.ThursdayH;
                case DayOfWeek.Friday		:return this.FridayH;
                case DayOfWeek.Saturday		:return this.SaturdayH;
                default:throw new System.ArgumentOutOfRangeException("Day",Day,"参数 Day 超出有效取值范围。");
            }
        }
        /// <summary>根据指定的星期返回对应的独立访问计数</summary>
        /// <param name="Day">指定的星期</param>
        /// <returns>返回对应的值</returns>
        public int GetWeekS(DayOfWeek Day)
        {
            // Mirrors GetWeekH but reads the S fields, so the same day can be fetched from either
            // set with the same argument check.
            switch(Day)
            {
                case DayOfWeek.Sunday		:return this.SundayS;
                case DayOfWeek.Monday		:return this.MondayS;
                case DayOfWeek.Tuesday		:return this.TuesdayS;
                case DayOfWeek.Wednesday	:return this.WednesdayS;
                case DayOfWeek.Thursday		:return this.ThursdayS;
                case DayOfWeek.Friday		:return this.FridayS;
                case DayOfWeek.Saturday		:return this.SaturdayS;
                default:throw new System.ArgumentOutOfRangeException("Day",Day,"参数 Day 超出有效取值范围。");
            }
        }
        /// <summary>根据指定的星期设置对应的值</summary>
        /// <param name="Day">指定的星期</param>
        /// <param name="Value">指定的历史访问计数值</param>
        public void SetWeekH(DayOfWeek Day,int Value)
        {
            // Overwrites the day's H field with the given value rather than adding to it, so
            // incrementing a day means reading it with GetWeekH first and passing back the new
            // total. An invalid day throws before any field changes.
            switch(Day)
            {
                case DayOfWeek.Sunday:SundayH=Value;break;
                case DayOfWeek.Monday:MondayH=Value;break;
                case DayOfWeek.Tuesday:TuesdayH=Value;break;
                case DayOfWeek.Wednesday:WednesdayH=Value;break;
                case DayOfWeek.Thursday:ThursdayH=Value;break;
                case DayOfWeek.Friday:FridayH=Value;break;
                case DayOfWeek.Saturday:SaturdayH=Value;break;
                default:throw new System.ArgumentOutOfRangeException("Day",Day,"参数 Day 超出有效取值范围。");
            }
        }
        /// <summary>根据指定的星期设置对应的值</summary>
        /// <param name="Day">指定的星期</param>
        /// <param name="Value">指定的历史独立访问计数值</param>
        public void SetWeekS(DayOfWeek Day,int Value)
        {
            // Works like SetWeekH for the S fields. Nothing ties an S value to its H value, so a
            // day's unique count can be set above its visit count.
            switch(Day)
            {
                case DayOfWeek.Sunday:SundayS=Value;break;
                case DayOfWeek.Monday:MondayS=Value;break;
                case DayOfWeek.Tuesday:TuesdayS=Value;break;
                case DayOfWeek.Wednesday:WednesdayS=Value;break;
                case DayOfWeek.Thursday:ThursdayS=Value;break;
                case DayOfWeek.Friday:FridayS=Value;break;
                case DayOfWeek.Saturday:SaturdayS=Value;break;
                default:throw new System.ArgumentOutOfRangeException("Day",Day,"参数 Day 超出有效取值范围。");
            }
        }

        /// <summary>返回总历史访问计数</summary>
        /// <returns>返回总历史访问计数</returns>
        public int GetSumH()
        {
            // Adds the seven H fields in plain int arithmetic, e.g. 1000 on every day gives 7000.
            // Under C#'s default unchecked context, a total above int.MaxValue wraps to a negative
            // number instead of throwing.
            return this.SundayH+ this.MondayH+ this.TuesdayH+ this.WednesdayH+ this.ThursdayH+ this.FridayH+ this.SaturdayH;
        }
        /// <summary>返回历史总独立访问计数</summary>
        /// <returns>返回历史总独立访问计数</returns>
        public int GetSumS()
        {
            // Same sum over the S fields, with the same wrapping behaviour; for example, S values
            // 2, 4, 0, 1, 3, 5, 6 give 21.
            return this.SundayS+ this.MondayS+ this.TuesdayS+ this.WednesdayS+ this.ThursdayS+ this.FridayS+ this.SaturdayS;
        }
        /// <summary>返回一周中最大的历史访问计数</summary>
        /// <returns>返回一周中最大的历史访问计数</returns>
        public int GetMaxH()//取一周中最大的历史访问计数。
        {
            // Seeding with Sunday's count instead of zero keeps the result correct even when every
            // stored count is negative.
            int intMax=this.GetWeekH(DayOfWeek.Sunday);
            // DayOfWeek numbers Sunday as 0 through Saturday as 6, so i from 1 to 6 visits Monday
            // to Saturday exactly once after the Sunday seed.
            for(int i=1;i<7;i++)
            {
                int intValue=this.GetWeekH((DayOfWeek)i);
                // The strict comparison keeps the earlier value on ties, and only the count is
                // returned, not which day held it. Example: H values Sun 5, Mon 9, Tue 3, Wed 9,
                // Thu 2, Fri 0, Sat 7 give a seed of 5; Monday raises it to 9, the Wednesday tie
                // leaves 9, and the result is 9.
                if(intMax<intValue)
                {
                    intMax=intValue;
                }
            }
            return intMax;
        }
        /// <summary>返回一周中最大的历史独立访问计数</summary>
        /// <returns>返回一周中最大的历史独立访问计数</returns>
        public int GetMaxS()//取一周中最大的历史独立访问计数。
        {
            // Repeats the same scan over the S values through GetWeekS: a Sunday seed, then Monday
            // to Saturday. The result is the largest unique-visit count for any single day.
            int intMax=this.GetWeekS(DayOfWeek.Sunday);
            for(int i=1;i<7;i++)
            {
                int intValue=this.GetWeekS((DayOfWeek)i);
                if(intMax<intValue)
                {
                    intMax=intValue;
                }
            }
            return intMax;
        }
    }
}
