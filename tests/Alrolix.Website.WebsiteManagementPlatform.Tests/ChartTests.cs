using System.Collections.Generic;
using System.Drawing;
using Alrolix.Website.Counter;
using WebChart;
using Xunit;

public class ChartTests
{
    [Fact]
    public void TheChartHasTheAskedSizeAndItsBarsFollowTheData()
    {
        ColumnChart chart = new ColumnChart();
        chart.Fill.Color = Color.Red;
        chart.Line.Color = Color.Red;
        chart.Data.Add(new ChartPoint("1", 10));
        chart.Data.Add(new ChartPoint("2", 40));
        chart.Data.Add(new ChartPoint("3", 20));

        Bitmap bmp = define.GetChart(400, 200, new ColumnChart[] { chart }, "title", 40);

        Assert.Equal(new Size(400, 200), bmp.Size);
        // Heights of the red columns, left to right.
        List<int> bars = new List<int>();
        int lastHeight = 0;
        for (int x = 0; x < bmp.Width; x++)
        {
            int height = 0;
            for (int y = 0; y < bmp.Height; y++)
            {
                Color c = bmp.GetPixel(x, y);
                if (c.R > 200 && c.G < 60 && c.B < 60)
                    height++;
            }
            if (height > 0 && lastHeight == 0)
                bars.Add(height);
            lastHeight = height;
        }
        Assert.Equal(3, bars.Count);
        Assert.InRange(bars[1], bars[0] * 4 - 3, bars[0] * 4 + 3);
        Assert.InRange(bars[2], bars[0] * 2 - 3, bars[0] * 2 + 3);
    }
}
