/*
 * Holds one counter's visit totals for each weekday in fourteen public int fields: a hit count (H)
 * and a unique-visit count (S) for each day from Sunday to Saturday, plus the date range they
 * cover. Callers fill the fields either through the long constructor or one day at a time with
 * SetWeekH and SetWeekS, which map a DayOfWeek to its field. The getters use the same mapping.
 * GetMaxH and GetMaxS walk that mapping in DayOfWeek order, while GetSumH and GetSumS add the
 * seven fields directly. CountDays is worked out on each read from MinCountDate and MaxCountDate,
 * so it is zero while both still hold their default value.
 */
using System;
using System.Web;

using Alrolix;

namespace Alrolix.Website.Counter
{
    /// <summary>一段时期内的每周访问历史与今日访问计数器信息</summary>
    public class WeeksCountInfo
    {
        /// <summary>访问计数开始日期</summary>
        public DateTime MinCountDate;
        /// <summary>访问计数结束日期</summary>
        public DateTime MaxCountDate;
        /// <summary>最长访问计数日期</summary>
        public TimeSpan CountDays{get{return this.MaxCountDate - this.MinCountDate;}}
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
        
        /// <summary>构造一个新的访问计数器信息</summary>
        public WeeksCountInfo()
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
        public WeeksCountInfo(int CounterId, int SundayH, int MondayH, int TuesdayH, int WednesdayH, int ThursdayH, int FridayH, int SaturdayH, int SundayS, int MondayS, int TuesdayS, int WednesdayS, int ThursdayS, int FridayS, int SaturdayS)
        {
            // Each parameter has the same name as its field, so every assignment needs this. to
            // reach the field; without it the parameter would be assigned to itself and the field
            // would stay 0.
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
            // DayOfWeek values run from 0 (Sunday) to 6 (Saturday). Any other integer cast to
            // DayOfWeek, such as (DayOfWeek)7, falls to the default branch and throws instead of
            // returning a count.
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
            // Uses the same day-to-field mapping as GetWeekH, but over the S fields, and GetMaxS
            // depends on it to reach all seven days.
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
            // Replaces the day's value rather than adding to it. An out-of-range day throws before
            // any field changes, so a failed call leaves the object as it was.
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
            // Works like SetWeekH but writes the unique-visit field for the day.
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
            // This is plain int addition, so unless the build turns on checked arithmetic, totals
            // above 2147483647 wrap around to negative numbers.
            return this.SundayH+ this.MondayH+ this.TuesdayH+ this.WednesdayH+ this.ThursdayH+ this.FridayH+ this.SaturdayH;
        }
        /// <summary>返回历史总独立访问计数</summary>
        /// <returns>返回历史总独立访问计数</returns>
        public int GetSumS()
        {
            return this.SundayS+ this.MondayS+ this.TuesdayS+ this.WednesdayS+ this.ThursdayS+ this.FridayS+ this.SaturdayS;
        }
        /// <summary>返回一周中最大的历史访问计数</summary>
        /// <returns>返回一周中最大的历史访问计数</returns>
        public int GetMaxH()//取一周中最大的历史访问计数。
        {
            // The running maximum starts from Sunday's count, so the result is always one of the
            // seven stored values. For example, with Sunday 4, Monday 9 and Wednesday 9, the scan
            // returns 9.
            int intMax=this.GetWeekH(DayOfWeek.Sunday);
            // The loop starts at 1 because index 0, Sunday, is already the seed, and it stops
            // after 6, Saturday. Each (DayOfWeek)i cast is therefore one of the seven switch cases
            // and never throws.
            for(int i=1;i<7;i++)
            {
                int intValue=this.GetWeekH((DayOfWeek)i);
                // The comparison is strict, so an equal count leaves intMax as it is; only the
                // value is returned, so the result is the same either way.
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
            // Runs the same scan as GetMaxH, over the unique-visit counts.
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
