using System;
using System.Drawing;

namespace Alrolix.Website.News
{
	/// <summary>
	/// 在图像上绘制带效果的文字。
	/// </summary>
	public sealed class Font
	{
		/// <summary>
		/// 文字效果。
		/// </summary>
		public enum EffectType
		{
			/// <summary>
			/// 普通（无效果）。
			/// </summary>
			Normal
		}

		private Font()
		{
		}

		/// <summary>
		/// 把文字效果的名称转换为文字效果。
		/// </summary>
		/// <param name="s">文字效果的名称（不区分大小写）。</param>
		/// <returns>文字效果；名称无效时为 EffectType.Normal。</returns>
		public static EffectType ParseToEffectType(string s)
		{
			try
			{
				return (EffectType)Enum.Parse(typeof(EffectType), s.Trim(), true);
			}
			catch
			{
				return EffectType.Normal;
			}
		}

		/// <summary>
		/// 在图像上绘制文字。
		/// </summary>
		/// <param name="bmp">图像。</param>
		/// <param name="text">文字。</param>
		/// <param name="font">字体。</param>
		/// <param name="color">颜色。</param>
		/// <param name="effect">文字效果。</param>
		/// <param name="x">左上角横坐标。</param>
		/// <param name="y">左上角纵坐标。</param>
		/// <param name="format">文字格式。</param>
		public static void DrawString(Bitmap bmp, string text, System.Drawing.Font font, Color color, EffectType effect, int x, int y, StringFormat format)
		{
			using (Graphics g = Graphics.FromImage(bmp))
			using (SolidBrush brush = new SolidBrush(color))
			{
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				g.DrawString(text, font, brush, x, y, format);
			}
		}
	}
}
