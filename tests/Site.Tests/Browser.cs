using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

// One site serves every test, and Mono's System.Drawing is not safe across threads: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A browser of the running site (start.sh; SITE_PORT, 8080 by default): keeps its cookies, follows
/// redirects, and posts a page's form back with its hidden fields.
/// </summary>
public class Browser
{
    public static readonly string Root = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SITE_PORT") ?? "8080") + "/";
    readonly CookieContainer cookies = new CookieContainer();
    public Uri Url;
    public string Html;
    public byte[] Bytes;

    public string Get(string url)
    {
        return Send(new Uri(new Uri(Root), url), null);
    }

    /// <summary>Posts the fields as a plain HTML form does.</summary>
    public string Post(string url, NameValueCollection fields)
    {
        return Send(new Uri(Url ?? new Uri(Root), url), fields);
    }

    /// <summary>Posts the current page's form back: its hidden fields plus the given ones.</summary>
    public string PostBack(NameValueCollection fields)
    {
        NameValueCollection all = new NameValueCollection();
        foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
        {
            Match name = Regex.Match(m.Value, "name=\"([^\"]*)\"");
            Match value = Regex.Match(m.Value, "value=\"([^\"]*)\"");
            if (name.Success)
                all[name.Groups[1].Value] = HttpUtility.HtmlDecode(value.Groups[1].Value);
        }
        foreach (string key in fields)
            all[key] = fields[key];
        Match action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return Send(new Uri(Url, HttpUtility.HtmlDecode(action.Groups[1].Value)), all);
    }

    string Send(Uri url, NameValueCollection fields)
    {
        for (int hops = 0; hops < 10; hops++)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            request.Timeout = 120000;
            if (fields != null)
            {
                StringBuilder body = new StringBuilder();
                foreach (string key in fields)
                    body.Append((body.Length > 0 ? "&" : "") + HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(fields[key]));
                byte[] data = Encoding.UTF8.GetBytes(body.ToString());
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = data.Length;
                using (Stream s = request.GetRequestStream())
                    s.Write(data, 0, data.Length);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                    throw;
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            {
                MemoryStream ms = new MemoryStream();
                response.GetResponseStream().CopyTo(ms);
                Bytes = ms.ToArray();
                Url = url;
                Html = Encoding.UTF8.GetString(Bytes);
                int status = (int)response.StatusCode;
                if (status >= 300 && status < 400 && response.Headers["Location"] != null)
                {
                    url = new Uri(url, response.Headers["Location"]);
                    fields = null;
                    continue;
                }
                if (status >= 500)
                    throw new Exception("HTTP " + status + " from " + url + ":\n" + Html);
                return Html;
            }
        }
        throw new Exception("too many redirects from " + url);
    }
}
