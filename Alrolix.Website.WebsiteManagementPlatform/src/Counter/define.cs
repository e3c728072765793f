/*
 * Renders a column-chart image with the WebChart library. Each call builds a new ChartEngine and
 * sets its size, semi-transparent gradient background, dotted border, right-hand legend, top-left
 * title and axis text formats. It then attaches an empty chart collection, adds the supplied
 * column charts in array order and returns the rendered bitmap. No state is kept between calls.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Alrolix;
using WebChart;
using System.Drawing;

namespace Alrolix.Website.Counter
{
    public class define
    {

        /// <summary>
        /// 获取统计图片。
        /// </summary>
        public static System.Drawing.Bitmap GetChart(int Width, int Height, WebChart.ColumnChart[] chartes, string Title, short LeftChartPadding)
        {
            WebChart.ChartEngine ce = new WebChart.ChartEngine();
            ce.Size = new Size(Width, Height); //设置统计图大小,高Height=统计条数*22+40

            // The left padding is passed through unchanged, so the caller sizes the space for the
            // category labels.
            ce.LeftChartPadding = LeftChartPadding;

            #region 统计图背景颜色
            //统计图背景颜色
            ce.Background.EndPoint = new Point(Width, Height);
            // Alpha 75 out of 255 makes the base colour mostly transparent. The linear gradient
            // blends it toward SteelBlue up to the end point (Width, Height), the image's
            // bottom-right corner.
            ce.Background.Color = Color.FromArgb(75, Color.LightSteelBlue);
            ce.Background.Type = InteriorType.LinearGradient;
            ce.Background.ForeColor = Color.SteelBlue;


            //设置刻度线样式
            ce.GridLines = WebChart.GridLines.Horizontal;
            #endregion

            #region 统计图边框
            //统计图边框
            ce.Border.Color = Color.SteelBlue;
            ce.Border.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            #endregion

            #region 统计图三种组成元素应用所有 Chart 元素属性。


            #region 统计图标题
            ce.HasChartLegend = true;

            // The legend sits on the right at 30 wide, and that width is taken from the plotting
            // area.
            ce.Legend.Position = LegendPosition.Right;
            ce.Legend.Width = 30;

            //统计图标题
            ce.TopPadding = 20;

            // Near alignment on both axes puts the title at the top left. LineLimit drops partly
            // visible lines, and Character trimming cuts overlong text at a character boundary.
            ce.Title = new ChartText();
            ce.Title.Text = Title;
            ce.Title.Font = new Font("宋体", 10);
            ce.Title.ForeColor = Color.Black;
            ce.Title.StringFormat.Alignment = StringAlignment.Near;
            ce.Title.StringFormat.FormatFlags = StringFormatFlags.LineLimit;
            ce.Title.StringFormat.LineAlignment = StringAlignment.Near;
            ce.Title.StringFormat.Trimming = StringTrimming.Character;

            

            #endregion

            #region 右下左 按左边距
            //右下左 按左边距
            ce.BottomChartPadding = 10;
            ce.ShowXValues = true;

            // The X title gets formatting but no text here, so it has nothing of its own to show.
            ce.XTitle = new ChartText();
            ce.XTitle.StringFormat.Alignment = StringAlignment.Center;
            ce.XTitle.StringFormat.FormatFlags = StringFormatFlags.LineLimit;
            ce.XTitle.StringFormat.LineAlignment = StringAlignment.Near;
            ce.XTitle.StringFormat.Trimming = StringTrimming.Character;

            ce.XAxisFont.StringFormat.Alignment = StringAlignment.Center;
            ce.XAxisFont.StringFormat.FormatFlags = StringFormatFlags.LineLimit;
            ce.XAxisFont.StringFormat.LineAlignment = StringAlignment.Near;
            ce.XAxisFont.StringFormat.Trimming = StringTrimming.Character;

            ce.XAxisFont.ForeColor = Color.SteelBlue;

            #endregion

            #region 右边距 按左边距
            //右边距(无统计标题) 按左边距
            ce.ShowYValues = true;

            ce.YTitle = new ChartText();
            ce.YTitle.StringFormat.Alignment = StringAlignment.Center;
            ce.YTitle.StringFormat.FormatFlags = StringFormatFlags.LineLimit;
            ce.YTitle.StringFormat.LineAlignment = StringAlignment.Near;
            ce.YTitle.StringFormat.Trimming = StringTrimming.Character;

            // Far alignment right-aligns the Y-axis values against the axis line.
            ce.YAxisFont.StringFormat.Alignment = StringAlignment.Far;
            ce.YAxisFont.StringFormat.FormatFlags = StringFormatFlags.LineLimit;
            ce.YAxisFont.StringFormat.LineAlignment = StringAlignment.Near;
            ce.YAxisFont.StringFormat.Trimming = StringTrimming.Character;

            ce.YAxisFont.ForeColor = Color.SteelBlue;

            #endregion

            // The collection is bound to this engine and attached before any chart is added. A
            // null chartes array makes the loop throw, and an empty one renders axes with no
            // columns.
            WebChart.ChartCollection charts = new WebChart.ChartCollection(ce);
            ce.Charts = charts;


            #endregion

            foreach (ColumnChart chart in chartes)
            {
                ce.Charts.Add(chart);
            }

            // The returned Bitmap is IDisposable and belongs to the caller.
            return ce.GetBitmap();
        }
    }
}
