// Small stand-in for the outside WebChart chart library, written from its callers
// (the management platform's Counter/define.cs and the chart pages in WebsiteManagementPlatform/Counter).
// Only the members they use; the column charts are drawn with System.Drawing.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace WebChart
{
	/// <summary>背景的填充方式。</summary>
	public enum InteriorType
	{
		Solid,
		LinearGradient
	}

	/// <summary>刻度线样式。</summary>
	public enum GridLines
	{
		None,
		Horizontal
	}

	/// <summary>图例位置。</summary>
	public enum LegendPosition
	{
		Right
	}

	/// <summary>填充：颜色，渐变时从 Color 渐变到 ForeColor，终点为 EndPoint。</summary>
	public class ChartInterior
	{
		public Color Color = Color.White;
		public Color ForeColor = Color.White;
		public Point EndPoint = Point.Empty;
		public InteriorType Type = InteriorType.Solid;

		internal Brush CreateBrush(Rectangle area)
		{
			if (this.Type == InteriorType.LinearGradient)
			{
				Point end = this.EndPoint.IsEmpty ? new Point(area.Right, area.Bottom) : this.EndPoint;
				if (end != area.Location)
					return new LinearGradientBrush(area.Location, end, this.Color, this.ForeColor);
			}
			return new SolidBrush(this.Color);
		}
	}

	/// <summary>线条：颜色、宽度和线型。</summary>
	public class ChartLine
	{
		public Color Color = Color.Black;
		public float Width = 1F;
		public DashStyle DashStyle = DashStyle.Solid;

		internal Pen CreatePen()
		{
			Pen pen = new Pen(this.Color, this.Width);
			pen.DashStyle = this.DashStyle;
			return pen;
		}
	}

	/// <summary>图例区域。</summary>
	public class ChartLegend
	{
		public LegendPosition Position = LegendPosition.Right;
		public int Width = 100;
	}

	/// <summary>一段文字：内容、字体、颜色和排版格式。</summary>
	public class ChartText
	{
		public string Text = "";
		public Font Font = new Font(FontFamily.GenericSansSerif, 8F);
		public Color ForeColor = Color.Black;
		public StringFormat StringFormat = new StringFormat();

		/// <summary>一行文字的高度。</summary>
		internal float LineHeight(Graphics g)
		{
			return g.MeasureString("Ag国", this.Font).Height + 1;
		}

		internal void Draw(Graphics g, string text, RectangleF area)
		{
			if (text == null || text.Length == 0 || area.Width <= 0 || area.Height <= 0)
				return;
			using (Brush brush = new SolidBrush(this.ForeColor))
				g.DrawString(text, this.Font, brush, area, this.StringFormat);
		}
	}

	/// <summary>统计图上的一个点：X 轴标签和 Y 值。</summary>
	public class ChartPoint
	{
		public string XValue;
		public float YValue;

		public ChartPoint(string xValue, float yValue)
		{
			this.XValue = xValue;
			this.YValue = yValue;
		}
	}

	/// <summary>一组统计点。</summary>
	public class ChartPointCollection : Collection<ChartPoint>
	{
	}

	/// <summary>柱状图：一组数据，每点画一根柱。</summary>
	public class ColumnChart
	{
		public ChartInterior Fill = new ChartInterior();
		public ChartLine Line = new ChartLine();
		public bool ShowLegend = false;
		public string Legend = "";
		public ChartPointCollection Data = new ChartPointCollection();
	}

	/// <summary>属于某个 ChartEngine 的一组柱状图。</summary>
	public class ChartCollection : Collection<ColumnChart>
	{
		public ChartCollection(ChartEngine engine)
		{
		}
	}

	/// <summary>把一组柱状图画到一张位图上。</summary>
	public class ChartEngine
	{
		public Size Size = new Size(400, 300);
		public int LeftChartPadding = 40;
		public int TopPadding = 10;
		public int BottomChartPadding = 10;
		public ChartInterior Background = new ChartInterior();
		public GridLines GridLines = GridLines.None;
		public ChartLine Border = new ChartLine();
		public bool HasChartLegend = false;
		public ChartLegend Legend = new ChartLegend();
		public ChartText Title = new ChartText();
		public ChartText XTitle = new ChartText();
		public ChartText YTitle = new ChartText();
		public ChartText XAxisFont = new ChartText();
		public ChartText YAxisFont = new ChartText();
		public bool ShowXValues = false;
		public bool ShowYValues = false;
		public ChartCollection Charts;

		public ChartEngine()
		{
			this.Charts = new ChartCollection(this);
		}

		/// <summary>按各属性画出统计图。</summary>
		public Bitmap GetBitmap()
		{
			int width = this.Size.Width, height = this.Size.Height;
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				Rectangle all = new Rectangle(0, 0, width, height);
				using (Brush back = this.Background.CreateBrush(all))
					g.FillRectangle(back, all);

				// 图例在右边，占 Legend.Width 宽。
				int legendWidth = 0;
				if (this.HasChartLegend && this.Legend.Position == LegendPosition.Right)
					legendWidth = this.Legend.Width + 10;

				int titleHeight = (int)Math.Max(this.TopPadding, this.Title.LineHeight(g));
				this.Title.Draw(g, this.Title.Text, new RectangleF(5, 2, width - 10 - legendWidth, titleHeight));

				// 数据区。
				int xLabelHeight = this.ShowXValues ? (int)this.XAxisFont.LineHeight(g) + 2 : 0;
				Rectangle plot = Rectangle.FromLTRB(this.LeftChartPadding, titleHeight + 10,
					width - 10 - legendWidth, height - this.BottomChartPadding - xLabelHeight);

				if (plot.Width > 0 && plot.Height > 0)
					this.DrawColumns(g, plot);

				if (legendWidth > 0)
					this.DrawLegend(g, new Rectangle(width - legendWidth, plot.Top, this.Legend.Width, plot.Height));

				using (Pen border = this.Border.CreatePen())
					g.DrawRectangle(border, 0, 0, width - 1, height - 1);
			}
			return bitmap;
		}

		private void DrawColumns(Graphics g, Rectangle plot)
		{
			// Y 轴刻度：从 0 到不小于最大值的整齐数。
			float max = 0;
			int count = 0;
			foreach (ColumnChart chart in this.Charts)
			{
				count = Math.Max(count, chart.Data.Count);
				foreach (ChartPoint point in chart.Data)
					max = Math.Max(max, point.YValue);
			}
			float step = NiceStep(max / 5);
			float top = max <= 0 ? step * 5 : (float)Math.Ceiling(max / step) * step;

			using (Pen grid = new Pen(Color.FromArgb(120, Color.Gray)))
			{
				for (float v = 0; v <= top + step / 2; v += step)
				{
					float y = plot.Bottom - v / top * plot.Height;
					if (this.GridLines == GridLines.Horizontal)
						g.DrawLine(grid, plot.Left, y, plot.Right, y);
					if (this.ShowYValues)
						this.YAxisFont.Draw(g, v.ToString(), new RectangleF(0, y - this.YAxisFont.LineHeight(g) / 2, plot.Left - 4, this.YAxisFont.LineHeight(g)));
				}
			}

			if (count > 0)
			{
				float slot = (float)plot.Width / count;
				int series = Math.Max(1, this.Charts.Count);
				float column = slot * 0.8F / series;
				for (int i = 0; i < count; i++)
				{
					string label = null;
					for (int j = 0; j < this.Charts.Count; j++)
					{
						ColumnChart chart = this.Charts[j];
						if (i >= chart.Data.Count)
							continue;
						ChartPoint point = chart.Data[i];
						if (label == null)
							label = point.XValue;
						int h = (int)Math.Round(Math.Max(0, point.YValue) / top * plot.Height);
						int x = (int)Math.Round(plot.Left + i * slot + slot * 0.1F + j * column);
						int w = Math.Max(1, (int)Math.Round(column));
						if (h <= 0)
							continue;
						Rectangle bar = new Rectangle(x, plot.Bottom - h, w, h);
						using (Brush fill = chart.Fill.CreateBrush(bar))
							g.FillRectangle(fill, bar);
						using (Pen line = chart.Line.CreatePen())
							g.DrawRectangle(line, bar);
					}
					if (this.ShowXValues)
						this.XAxisFont.Draw(g, label, new RectangleF(plot.Left + i * slot, plot.Bottom + 2, slot, this.XAxisFont.LineHeight(g)));
				}
			}

			using (Pen axis = new Pen(this.YAxisFont.ForeColor))
			{
				g.DrawLine(axis, plot.Left, plot.Top, plot.Left, plot.Bottom);
				g.DrawLine(axis, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
			}
		}

		private void DrawLegend(Graphics g, Rectangle area)
		{
			float y = area.Top;
			foreach (ColumnChart chart in this.Charts)
			{
				if (!chart.ShowLegend)
					continue;
				Rectangle mark = new Rectangle(area.Left, (int)y, 10, 10);
				using (Brush fill = chart.Fill.CreateBrush(mark))
					g.FillRectangle(fill, mark);
				using (Pen line = chart.Line.CreatePen())
					g.DrawRectangle(line, mark);
				y += 12;
				// 图例文字只占一行，超出 Legend.Width 的部分被截去。
				using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
				using (Brush brush = new SolidBrush(this.XAxisFont.ForeColor))
				{
					format.Trimming = StringTrimming.Character;
					g.DrawString(chart.Legend, this.XAxisFont.Font, brush, new RectangleF(area.Left, y, area.Width, this.XAxisFont.LineHeight(g)), format);
				}
				y += this.XAxisFont.LineHeight(g) + 6;
			}
		}

		// 1、2、5 乘 10 的幂中不小于 raw 的最小者。
		private static float NiceStep(float raw)
		{
			if (raw <= 0)
				return 1;
			float power = (float)Math.Pow(10, Math.Floor(Math.Log10(raw)));
			foreach (float m in new float[] { 1, 2, 5, 10 })
				if (m * power >= raw)
					return Math.Max(1, m * power);
			return Math.Max(1, 10 * power);
		}
	}
}
