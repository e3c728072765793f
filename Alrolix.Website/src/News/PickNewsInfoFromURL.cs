/*
 * Downloads one article page and fills a NewsInfo from it with configured regular expressions. The
 * constructor stores the subject, body, author, push time and provenance patterns and the fallback
 * author and provenance. ResolverNewsInfo(URL) fetches the page, runs each non-empty pattern once
 * over the whole text and takes the named group 'lable' from the first match. Each call resets
 * NewsInfo and Success first, so read them after one call and before the next on the same
 * instance.
 */
using System;
using System.Web;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Alrolix.Website.News
{
	/// <summary>
	/// PickNewsInfoFromURL 的摘要说明。
	/// </summary>
	public class PickNewsInfoFromURL
	{
        /// <summary>
        /// 采集URL。
        /// </summary>
        public string FromURL
        {
            get { return _FromURL; }
        }
        /// <summary>
        /// 采集URL。
        /// </summary>
        private string _FromURL = "";

        /// <summary>
        /// HTML原文。
        /// </summary>
        private string DataSource = "";

        /// <summary>
		/// subject正则表达式。
		/// </summary>
        private string _SubjectRegularExpressions = "";
		/// <summary>
		/// body正则表达式。
		/// </summary>
		private string _BodyRegularExpressions = "";
        /// <summary>
		/// AuthorRegularExpressions正则表达式。
		/// </summary>
		private string _AuthorRegularExpressions = "";
        /// <summary>
		/// PushTimeRegularExpressions正则表达式。
		/// </summary>
		private string _PushTimeRegularExpressions = "";
		/// <summary>
		/// ProvenanceRegularExpressions正则表达式。
		/// </summary>
		private string _ProvenanceRegularExpressions = "";

        /// <summary>
        /// 缺省采集背景人。
        /// </summary>
        private string _DefaultAuthor = "";
        /// <summary>
        /// 缺省采集来源。
        /// </summary>
        private string _DefaultProvenance = "";

        /// <summary>
        /// 采集到的NewsInfo。
        /// </summary>
        public NewsInfo NewsInfo { get { return newsInfo; } }
        /// <summary>
        /// 采集到的NewsInfo。
        /// </summary>
        private NewsInfo newsInfo = new NewsInfo();

        /// <summary>
        /// 采集是否成功。
        /// </summary>
        public bool Success
        {
            get { return _Success; }
        }
        /// <summary>
        /// 采集是否成功。
        /// </summary>
        private bool _Success = false;

        /// <summary>
        /// 剔除FORM相关的正则表达式。
        /// <para>例：&lt;FORM\s(?:[^>]*)&gt;|&lt;form&gt;|&lt;/form&gt;|&lt;FORM(?:\s*)/&gt;</para>
        /// </summary>
        private string _FORMLable = "<FORM\\s(?:[^>]*)>|<FORM>|</FORM>|<FORM(?:\\s*)/>";
		public PickNewsInfoFromURL()
		{
		}

		public PickNewsInfoFromURL(
			string SubjectRegularExpressions	//subject正则表达式
			,string BodyRegularExpressions	//body正则表达式
			,string AuthorRegularExpressions	//AuthorRegularExpressions正则表达式
			,string PushTimeRegularExpressions	//PushTimeRegularExpressions正则表达式
			,string ProvenanceRegularExpressions	//ProvenanceRegularExpressions正则表达式
            ,string DefaultAuthor				//缺省采集背景人
            ,string DefaultProvenance				//缺省采集来源
			)
		{
			_SubjectRegularExpressions = SubjectRegularExpressions;
			_BodyRegularExpressions = BodyRegularExpressions;
			_AuthorRegularExpressions = AuthorRegularExpressions;
			_PushTimeRegularExpressions = PushTimeRegularExpressions;
			_ProvenanceRegularExpressions = ProvenanceRegularExpressions;
            _DefaultAuthor = DefaultAuthor;
            _DefaultProvenance = DefaultProvenance;
		}

		/// <summary>
		/// 从URL源分析新闻结构数据。
        /// <para/>采集URL源为空、或者用正则表达式提取数据源失败，此次采集将失败。
        /// <para/>采集URL可提取到，但是Subject、Body提取到数据为空，此次采集将失败。
        /// <para/>采集数据是否成功，可由Success来判定。
		/// </summary>
		/// <param name="URL"></param>
		public void ResolverNewsInfo(string URL)
		{
            // Success is cleared before any early return, so an empty URL, a failed download or a
            // thrown exception all leave it false.
            _Success = false;
            // Each page starts from empty fields, so nothing of the last page is taken for this one.
            newsInfo = new NewsInfo();
            // A null or empty URL ends here with an empty NewsInfo, while FromURL still holds the
            // address from the previous call.
            if (URL == null || URL == "")
            { return; }
            _FromURL = URL;

            WebClient webClient = new WebClient();
            try
            {
                Stream myStream = null;
                try
                {
                    // Any failure opening the address returns with Success false, and the outer
                    // finally block then runs as well.
                    myStream = webClient.OpenRead(URL);
                }
                catch
                {
                    webClient.Dispose();
                    return;
                }
                StreamReader StreamInfo;
                try
                {
                    // The text is decoded with Encoding.Default whatever charset the server
                    // declares.
                    StreamInfo = new StreamReader(myStream, Encoding.Default);
                    try
                    {
                        this.DataSource = StreamInfo.ReadToEnd();
                    }
                    finally
                    {
                        StreamInfo.Close();
                    }
                }
                finally
                {
                    myStream.Close();
                }

                // Singleline lets '.' cross line breaks, so one pattern can span a multi-line
                // block of HTML. IgnoreCase applies to tag names and literal text alike.
                RegexOptions ros = RegexOptions.Singleline | RegexOptions.IgnoreCase;
                Match m = null;
                //获取subject
                if (_SubjectRegularExpressions != null && _SubjectRegularExpressions != "")
                {
                    // Only the first match counts. A pattern without a group named 'lable' yields
                    // an empty Value, which fails the call just as a miss does.
                    m = Regex.Match(DataSource, _SubjectRegularExpressions, ros);
                    if (m.Success)
                    { this.newsInfo.Subject = Web.RemoveHtmlLable(m.Groups["lable"].Value).Trim(); }
                }
                //获取body
                if (_BodyRegularExpressions != null && _BodyRegularExpressions != "")
                {
                    // After Web.RemoveScriptLable, _FORMLable removes opening, closing and
                    // self-closing FORM tags in any letter case and keeps their content. For
                    // example, '<form action=x><p>a</p></form>' becomes '<p>a</p>'.
                    m = Regex.Match(DataSource, _BodyRegularExpressions, ros);
                    if (m.Success)
                    { this.newsInfo.Body = Regex.Replace(Web.RemoveScriptLable(m.Groups["lable"].Value), _FORMLable, "", ros).Trim(); }
                }
                //获取Author
                if (_AuthorRegularExpressions != null && _AuthorRegularExpressions != "")
                {
                    m = Regex.Match(DataSource, _AuthorRegularExpressions, ros);
                    if (m.Success)
                    { this.newsInfo.Author = Web.RemoveHtmlLable(m.Groups["lable"].Value).Trim(); }
                }
                //获取推送时间
                if (_PushTimeRegularExpressions != null && _PushTimeRegularExpressions != "")
                {
                    // DateTime.Parse reads the text with the current culture. Unparsable text
                    // throws FormatException, which leaves the method after webClient is disposed,
                    // with Success still false.
                    m = Regex.Match(DataSource, _PushTimeRegularExpressions, ros);
                    if (m.Success)
                    { this.newsInfo.CreateTime = DateTime.Parse(Web.RemoveHtmlLable( m.Groups["lable"].Value).Trim()); }
                }
                //获取Provenance
                if (_ProvenanceRegularExpressions != null && _ProvenanceRegularExpressions != "")
                {
                    m = Regex.Match(DataSource, _ProvenanceRegularExpressions, ros);
                    if (m.Success)
                    { this.newsInfo.Provenance = Web.RemoveHtmlLable(m.Groups["lable"].Value).Trim(); }
                }

                // A fallback is used only when the extracted value equals the empty string and the
                // fallback is not empty, so it never overwrites a found author or provenance.
                if (newsInfo.Author == "" && _DefaultAuthor != "")
                { newsInfo.Author = _DefaultAuthor; }
                if (newsInfo.Provenance == "" && _DefaultProvenance != "")
                { newsInfo.Provenance = _DefaultProvenance; }
            }
            finally
            {
                webClient.Dispose();
            }
            // Only the subject and body decide success, and each one counts only when its pattern
            // was configured. Author, push time and provenance may stay empty on a successful
            // call.
            if ((_SubjectRegularExpressions != null && _SubjectRegularExpressions != "" && string.IsNullOrEmpty(newsInfo.Subject))
                || (_BodyRegularExpressions != null && _BodyRegularExpressions != "" && string.IsNullOrEmpty(newsInfo.Body)))
            { return; }
            _Success = true;
		}
	}
}
