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
/// redirects, and posts a page's form back: its hidden fields or the whole form as shown, with a file if need be.
/// </summary>
public class Browser
{
    public static readonly string Root = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SITE_PORT") ?? "8080") + "/";
    readonly CookieContainer cookies = new CookieContainer();
    public Uri Url;
    public string Html;
    public string ContentType;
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
        return PostForm(Form(true), fields, null, null, null);
    }

    /// <summary>Posts the current page's form back as PostBack does, as multipart/form-data with one
    /// file in the field fileField.</summary>
    public string PostFile(NameValueCollection fields, string fileField, string fileName, byte[] content)
    {
        return PostForm(Form(true), fields, fileField, fileName, content);
    }

    /// <summary>Posts the current page's whole form as a browser does (see Form) with the given fields
    /// set; a null value drops the field.</summary>
    public string Submit(NameValueCollection fields)
    {
        return PostForm(Form(false), fields, null, null, null);
    }

    /// <summary>The fields of the current page's form as a browser would post them: every input as
    /// rendered (ticked boxes and radios only, no buttons), textareas and the chosen options; or
    /// only its hidden fields.</summary>
    public NameValueCollection Form(bool hiddenOnly)
    {
        NameValueCollection form = new NameValueCollection();
        string body = Regex.Match(Html, "<form[^>]*>(.*?)</form>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value;
        foreach (Match m in Regex.Matches(body, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string type = Attr(m.Value, "type") ?? "text", name = Attr(m.Value, "name");
            if (name == null || (hiddenOnly && type != "hidden") || type == "submit" || type == "button" || type == "image"
                || ((type == "checkbox" || type == "radio") && !Regex.IsMatch(m.Value, "\\schecked", RegexOptions.IgnoreCase)))
                continue;
            form[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
        }
        if (hiddenOnly)
            return form;
        foreach (Match m in Regex.Matches(body, "<textarea[^>]*>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            // A browser drops the one line break that follows <textarea>.
            form[Attr(m.Value, "name")] = HttpUtility.HtmlDecode(Regex.Replace(m.Groups[1].Value, "^\r?\n", ""));
        foreach (Match m in Regex.Matches(body, "<select[^>]*>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            Match o = Regex.Match(m.Groups[1].Value, "<option[^>]*selected[^>]*>", RegexOptions.IgnoreCase);
            if (!o.Success)
                o = Regex.Match(m.Groups[1].Value, "<option[^>]*>", RegexOptions.IgnoreCase);
            if (o.Success && !Regex.IsMatch(m.Value, "<select[^>]*multiple", RegexOptions.IgnoreCase))
                form[Attr(m.Value, "name")] = Attr(o.Value, "value");
        }
        return form;
    }

    /// <summary>An attribute's value in a tag, decoded, or null.</summary>
    public static string Attr(string tag, string name)
    {
        Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    string PostForm(NameValueCollection form, NameValueCollection fields, string fileField, string fileName, byte[] content)
    {
        foreach (string key in fields)
            if (fields[key] == null)
                form.Remove(key);
            else
                form[key] = fields[key];
        Match action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return Send(new Uri(Url, HttpUtility.HtmlDecode(action.Groups[1].Value)), form, fileField, fileName, content);
    }

    /// <summary>Sends the request (a POST of the fields, as multipart/form-data when fileField is
    /// given) and follows redirects, keeping the cookies.</summary>
    string Send(Uri url, NameValueCollection fields, string fileField = null, string fileName = null, byte[] content = null)
    {
        for (int hops = 0; hops < 10; hops++)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            request.Timeout = 120000;
            if (fields != null)
            {
                byte[] data;
                if (fileField == null)
                {
                    StringBuilder body = new StringBuilder();
                    foreach (string key in fields)
                        body.Append((body.Length > 0 ? "&" : "") + HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(fields[key]));
                    data = Encoding.UTF8.GetBytes(body.ToString());
                    request.ContentType = "application/x-www-form-urlencoded";
                }
                else
                {
                    string boundary = "----" + Guid.NewGuid().ToString("N");
                    MemoryStream body = new MemoryStream();
                    Action<string> write = text => { byte[] t = Encoding.UTF8.GetBytes(text); body.Write(t, 0, t.Length); };
                    foreach (string key in fields)
                        write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + key + "\"\r\n\r\n" + fields[key] + "\r\n");
                    write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    body.Write(content, 0, content.Length);
                    write("\r\n--" + boundary + "--\r\n");
                    data = body.ToArray();
                    request.ContentType = "multipart/form-data; boundary=" + boundary;
                }
                request.Method = "POST";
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
                ContentType = response.ContentType;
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
