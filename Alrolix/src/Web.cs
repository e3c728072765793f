/*
 * Static helpers for URLs and HTML text. The URL helpers split off the fragment and the query by
 * hand and match parameter names case-insensitively after URL-decoding. The HTML helpers run regex
 * passes that strip tags or scripts, or turn plain text into HTML. The private constructor
 * prevents instances.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Alrolix
{
    /// <summary>
    /// 网址与HTML文本的常用处理。
    /// </summary>
    public class Web
    {
        private Web()
        {
        }

        /// <summary>
        /// 设置网址中的参数，参数已存在时替换其值，不存在时添加。
        /// </summary>
        public static string SetUriParameter(string url, string name, string value)
        {
            string Query = "";
            string Anchor = "";
            // The fragment is cut off first, so a '?' inside it is not taken for the start of the
            // query. It is appended again unchanged at the end.
            int i = url.IndexOf('#');
            if (i >= 0)
            {
                Anchor = url.Substring(i);
                url = url.Substring(0, i);
            }
            i = url.IndexOf('?');
            if (i >= 0)
            {
                Query = url.Substring(i + 1);
                url = url.Substring(0, i);
            }
            StringBuilder sb = new StringBuilder();
            bool Found = false;
            foreach (string Pair in Query.Split('&'))
            {
                if (Pair == "")
                    continue;
                // The name text is kept as written, still encoded, so its spelling and case
                // survive. Only the value is re-encoded.
                string Name = Pair.Split('=')[0];
                sb.Append(sb.Length > 0 ? "&" : "");
                if (string.Compare(HttpUtility.UrlDecode(Name), name, true) == 0)
                {
                    // Later duplicates are dropped, together with the '&' just appended for them.
                    // Example: "a=1&A=2&b=3" with name "a" and value "9" gives "a=9&b=3".
                    if (Found)
                    {
                        sb.Length = sb.Length > 0 && sb[sb.Length - 1] == '&' ? sb.Length - 1 : sb.Length;
                        continue;
                    }
                    Found = true;
                    sb.Append(Name + "=" + HttpUtility.UrlEncode(value));
                }
                else
                {
                    sb.Append(Pair);
                }
            }
            if (!Found)
                sb.Append((sb.Length > 0 ? "&" : "") + HttpUtility.UrlEncode(name) + "=" + HttpUtility.UrlEncode(value));
            // A '?' is always written, even when there was no query before. For example,
            // "page.aspx#top" with p=2 gives "page.aspx?p=2#top".
            return url + "?" + sb.ToString() + Anchor;
        }

        /// <summary>
        /// 取网址中参数的值，参数不存在时返回空字符串。
        /// </summary>
        public static string GetUriParameter(string url, string name)
        {
            int i = url.IndexOf('#');
            if (i >= 0)
                url = url.Substring(0, i);
            i = url.IndexOf('?');
            if (i < 0)
                return "";
            foreach (string Pair in url.Substring(i + 1).Split('&'))
            {
                int j = Pair.IndexOf('=');
                // A pair without '=' counts as a name with an empty value. The first matching pair
                // wins.
                string Name = j < 0 ? Pair : Pair.Substring(0, j);
                if (string.Compare(HttpUtility.UrlDecode(Name), name, true) == 0)
                    return j < 0 ? "" : HttpUtility.UrlDecode(Pair.Substring(j + 1));
            }
            return "";
        }

        /// <summary>
        /// 去掉网址中的参数部分。
        /// </summary>
        public static string ClearUriParameter(string url)
        {
            // Cuts at whichever of '?' or '#' comes first, dropping both the query and the
            // fragment.
            int i = url.IndexOfAny(new char[] { '?', '#' });
            return i < 0 ? url : url.Substring(0, i);
        }

        /// <summary>
        /// 去掉HTML文本中的所有标记。
        /// </summary>
        public static string RemoveHtmlLable(string html)
        {
            if (html == null)
                return "";
            // Script and style blocks go first, together with their content, because the last pass
            // would remove only their tags and leave the code as text. The \1 makes the closing
            // tag match the opening one.
            html = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, @"<!--.*?-->", "", RegexOptions.Singleline);
            return Regex.Replace(html, @"<[^>]*>", "");
        }

        /// <summary>
        /// 去掉HTML文本中的脚本。
        /// </summary>
        public static string RemoveScriptLable(string html)
        {
            if (html == null)
                return "";
            html = Regex.Replace(html, @"<script[^>]*>.*?</script\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, @"<script[^>]*>", "", RegexOptions.IgnoreCase);
            // Removes on... event attributes inside tags, whether their value is double-quoted,
            // single-quoted or bare. The $1 keeps the tag text before the attribute, so "<a href=x
            // onclick='f()'>" becomes "<a href=x>".
            html = Regex.Replace(html, @"(<[^>]*?)\s+on\w+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]*)", "$1", RegexOptions.IgnoreCase);
            return Regex.Replace(html, @"javascript\s*:", "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 把纯文本转换为HTML文本；空白文本为空字符串。
        /// </summary>
        public static string TextToHtml(string text)
        {
            // Text that is only whitespace gives an empty string rather than a run of &nbsp; and
            // <br />.
            if (text == null || text.Trim() == "")
                return "";
            // Encoding runs first so that the &nbsp; and <br /> added afterwards are not escaped.
            // Line endings are unified to \n before they become <br />, and pairs of spaces become
            // "&nbsp; " so browsers keep them.
            text = HttpUtility.HtmlEncode(text);
            text = text.Replace("\r\n", "\n").Replace("\r", "\n");
            text = text.Replace("  ", "&nbsp; ").Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;");
            return text.Replace("\n", "<br />");
        }
    }
}
