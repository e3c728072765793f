/*
 * Hosts ASP.NET pages in the test process. TestRequest answers as the web server would for a GET
 * or a POST with a body, and PageRun wraps it in an HttpContext, runs the page's whole life cycle
 * and returns what was written. Post rebuilds a browser's urlencoded postback from the previous
 * answer's __VIEWSTATE and __EVENTVALIDATION plus the given fields, while PostMultipart sends a
 * body built by the caller.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;

// A request to the test's page as the web server hands it to ASP.NET: a GET, or a form POST.
class TestRequest : SimpleWorkerRequest
{
    /// <summary>
    /// These override what SimpleWorkerRequest reports on its own, which is a GET with no body.
    /// </summary>
    readonly string verb, contentType;
    readonly byte[] body;

    public TestRequest(string query, TextWriter output, string verb, string contentType, byte[] body)
        : base("/", AppDomain.CurrentDomain.BaseDirectory, "test.aspx", query, output)
    {
        this.verb = verb;
        this.contentType = contentType;
        this.body = body;
    }

    public override string GetHttpVerbName() { return verb; }

    public override string GetKnownRequestHeader(int index)
    {
        // Content-Length is reported from the body, so ASP.NET reads the form. On a GET the body
        // is null and no length is given.
        if (index == HeaderContentType) return contentType;
        if (index == HeaderContentLength) return body == null ? null : body.Length.ToString();
        return base.GetKnownRequestHeader(index);
    }

    public override string MapPath(string path)
    {
        // Maps every virtual path under the test's base directory, with any leading slashes
        // dropped.
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (path ?? "").TrimStart('/'));
    }

    /// <summary>
    /// The whole body is handed over as preloaded, so ReadEntityBody never has more to give.
    /// </summary>
    public override byte[] GetPreloadedEntityBody() { return body; }
    public override int GetPreloadedEntityBodyLength() { return body == null ? 0 : body.Length; }
    public override bool IsEntireEntityBodyIsPreloaded() { return true; }
    public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
}

// Runs a page through Page.ProcessRequest, the whole ASP.NET page life cycle, and returns the HTML it sent.
static class PageRun
{
    static PageRun()
    {
        // What the ASP.NET host sets up for an application rooted at "/".
        AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        AppDomain.CurrentDomain.SetData(".appVPath", "/");
        AppDomain.CurrentDomain.SetData(".appId", "test");
        AppDomain.CurrentDomain.SetData(".hostingVirtualPath", "/");
        AppDomain.CurrentDomain.SetData(".hostingInstallDir", AppDomain.CurrentDomain.BaseDirectory);
    }

    public static string Get(Page page, string query = "")
    {
        return Run(page, query, "GET", null, null);
    }

    // Posts the form of the page's last answer back with the given fields, as a browser does.
    public static string Post(Page page, string lastHtml, params string[] fields)
    {
        StringBuilder form = new StringBuilder("__VIEWSTATE=" + HttpUtility.UrlEncode(Hidden(lastHtml, "__VIEWSTATE")));
        form.Append("&__EVENTVALIDATION=" + HttpUtility.UrlEncode(Hidden(lastHtml, "__EVENTVALIDATION")));
        // Fields come as name, value pairs, and a trailing name without a value is ignored.
        for (int i = 0; i + 1 < fields.Length; i += 2)
            form.Append("&" + HttpUtility.UrlEncode(fields[i]) + "=" + HttpUtility.UrlEncode(fields[i + 1]));
        return Run(page, "", "POST", "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(form.ToString()));
    }

    public static string PostMultipart(Page page, string boundary, byte[] body)
    {
        return Run(page, "", "POST", "multipart/form-data; boundary=" + boundary, body);
    }

    static string Hidden(string html, string name)
    {
        // Matches id before value in the hidden input. If the field is absent, an empty value is
        // posted.
        return HttpUtility.HtmlDecode(Regex.Match(html, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value);
    }

    static string Run(Page page, string query, string verb, string contentType, byte[] body)
    {
        StringWriter output = new StringWriter();
        HttpContext context = new HttpContext(new TestRequest(query, output, verb, contentType, body));
        // Page code may read HttpContext.Current. It is cleared in finally so a failing page
        // doesn't leave it set for the next test.
        HttpContext.Current = context;
        try
        {
            page.ProcessRequest(context);
            // Flushes the buffered response through the worker request into the StringWriter
            // before it is read.
            context.Response.Flush();
        }
        finally
        {
            HttpContext.Current = null;
        }
        return output.ToString();
    }
}
