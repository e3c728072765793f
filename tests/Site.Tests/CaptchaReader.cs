using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Reads the ProofCode picture as a person would: each character cell is compared with the digits
/// drawn in the control's font, and the digit whose strokes are all dark in the picture wins.
/// </summary>
public static class CaptchaReader
{
    /// <summary>Reads the captcha of the page the browser shows: fetching its picture (the page draws
    /// it) keeps its code in the session; the browser stays on the page.</summary>
    public static string Read(Browser b)
    {
        string html = b.Html;
        Uri url = b.Url;
        b.Get(Regex.Match(html, "<img src='([^']*ProofCodeRefreshTime[^']*)'").Groups[1].Value);
        string code = Read(b.Bytes, 6);
        b.Html = html;
        b.Url = url;
        return code;
    }

    public static string Read(byte[] jpeg, int length)
    {
        using (Bitmap picture = new Bitmap(new MemoryStream(jpeg)))
        using (Font font = new Font(FontFamily.GenericMonospace.Name, 22, FontStyle.Bold, GraphicsUnit.Pixel))
        {
            string code = "";
            for (int i = 0; i < length; i++)
            {
                char best = '?';
                double bestScore = -1;
                foreach (char digit in "0123456789")
                {
                    double score = Cover(picture, font, new string(' ', i) + digit);
                    if (score > bestScore)
                    {
                        bestScore = score;
                        best = digit;
                    }
                }
                code += best;
            }
            return code;
        }
    }

    // The share of the glyph's dark pixels that are dark in the picture too.
    static double Cover(Bitmap picture, Font font, string text)
    {
        using (Bitmap glyph = new Bitmap(picture.Width, picture.Height, PixelFormat.Format32bppArgb))
        {
            using (Graphics g = Graphics.FromImage(glyph))
            {
                g.Clear(Color.White);
                g.DrawString(text, font, Brushes.Black, 0, 0, new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip));
            }
            int ink = 0, hit = 0;
            for (int x = 0; x < glyph.Width; x++)
                for (int y = 0; y < glyph.Height; y++)
                    if (glyph.GetPixel(x, y).GetBrightness() < 0.5f)
                    {
                        ink++;
                        if (picture.GetPixel(x, y).GetBrightness() < 0.5f)
                            hit++;
                    }
            return ink == 0 ? 0 : (double)hit / ink;
        }
    }
}
