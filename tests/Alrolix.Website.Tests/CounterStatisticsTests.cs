using System;
using Alrolix.Website.Counter;
using Xunit;

public class CounterStatisticsTests
{
    [Fact]
    public void AMonthCountsItsDaysAndSumsThem()
    {
        MonthCountInfo m = new MonthCountInfo();
        m.FromCountTime = new DateTime(2008, 2, 1);
        m.ToCountTime = new DateTime(2008, 3, 1);
        m.SetDayH(1, 5);
        m.SetDayH(29, 7);
        m.SetDayS(29, 11);

        Assert.Equal(29, m.DayOfMonth);
        Assert.Equal(7, m.GetDayH(29));
        Assert.Equal(12, m.GetSumH());
        Assert.Equal(11, m.GetSumS());
        Assert.Throws<ArgumentOutOfRangeException>(() => m.SetDayH(0, 1));
        Assert.Throws<ArgumentOutOfRangeException>(() => m.GetDayS(32));
    }

    [Fact]
    public void AYearHoldsTwelveMonths()
    {
        YearCountInfo y = new YearCountInfo();
        y.SetMonthH(12, 4);
        y.SetMonthS(1, 9);

        Assert.Equal(4, y.GetMonthH(12));
        Assert.Equal(4, y.GetSumH());
        Assert.Equal(9, y.GetSumS());
        Assert.Throws<ArgumentOutOfRangeException>(() => y.SetMonthH(13, 1));
    }

    [Fact]
    public void TheSpanTotalsKeepTheSameRanges()
    {
        MonthsCountInfo ms = new MonthsCountInfo();
        ms.SetDayH(31, 2);
        ms.SetDayS(31, 3);
        YearsCountInfo ys = new YearsCountInfo();
        ys.SetMonthH(1, 6);

        Assert.Equal(2, ms.GetSumH());
        Assert.Equal(3, ms.GetDayS(31));
        Assert.Equal(6, ys.GetSumH());
        Assert.Throws<ArgumentOutOfRangeException>(() => ms.GetDayH(0));
        Assert.Throws<ArgumentOutOfRangeException>(() => ys.GetMonthS(0));
    }
}
