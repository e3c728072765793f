/*
 * Downloads a listing page and turns it into an array of link and title pairs, with ShortNewsInfo
 * holding one entry. The constructor stores an optional block pattern, an item pattern and a URL
 * prefix. ResolverNewsList(URL) fetches the page and can narrow it to the joined 'lable' captures
 * of every block match. It then keeps each item match with non-empty 'url' and 'subject' groups
 * and makes relative links absolute with the prefix. Results are read from NewsInfoList and
 * Success.
 */
using System;
using System.Collections;
using System.IO;
using System.Web;
using System.Text.RegularExpressions;
using System.Net;
using System.Text;
using System.Security.Principal;

namespace Alrolix.Website.News
{
	/// <summary>
	/// PickNewsListFromURL 的摘要说明。
	/// </summary>
	public class PickNewsListFromURL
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
        /// 返回的信息列表块正则表达式。
        /// </summary>
        string _URLListBlockRegularExpressions = "";
        /// <summary>
        /// 返回的正则表达式。
        /// </summary>
        string _RegularExpressions = "";

        /// <summary>
        /// 正则表达式找到的采集信息列表。
        /// </summary>
        public ShortNewsInfo[] NewsInfoList { get { return _NewsInfoList; } }
        /// <summary>
        /// 正则表达式找到的采集信息列表。
        /// </summary>
        private ShortNewsInfo[] _NewsInfoList = new ShortNewsInfo[0];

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
        /// 相关采集信息类。
        /// </summary>
        public class ShortNewsInfo
        {
            /// <summary>
            /// 新闻URL。
            /// </summary>
            public string URL
            {
                get { return _URL;}
                set { _URL = value;}
            }
            /// <summary>
            /// 新闻标题。
            /// </summary>
            public string Subject 
            {
                get { return _Subject;}
                set { _Subject = value;}
            }
            /// <summary>
            /// Both fields start as empty strings, so an entry made with the parameterless
            /// constructor never returns null.
            /// </summary>
            string _URL = "";
            string _Subject = "";
            public ShortNewsInfo()
            {
            }

            public ShortNewsInfo(string URL, string Subject)
            {
                _URL = URL;
                _Subject = Subject;
            }
        }

        /// <summary>
        /// URL前缀。
        /// </summary>
        public string URLPrefix
        {
            get { return _URLPrefix; }
        }
        /// <summary>
        /// URL前缀。
        /// </summary>
        private string _URLPrefix = "";

		public PickNewsListFromURL()
		{
		}

        /// <summary>
        /// 从URL源分析新闻列表结构数据。
        /// </summary>
        /// <param name="URLListBlockRegularExpressions">新闻列表块的正则表达式。</param>
        /// <param name="RegularExpressions">新闻列表的正则表达式。</param>
        /// <param name="URLPre">URL前缀。</param>
        public PickNewsListFromURL(
            string URLListBlockRegularExpressions,	//新闻列表块的正则表达式
			string RegularExpressions,	//新闻列表的正则表达式
            string URLPre)	//URL前缀
		{
			_URLListBlockRegularExpressions = URLListBlockRegularExpressions;
			_RegularExpressions = RegularExpressions;
			// Trailing '/' and '\\' are trimmed so that joining with '/' below never doubles the
			// slash: 'site/news/' is kept as 'site/news'. A null URLPre throws
			// NullReferenceException here.
			_URLPrefix = URLPre.TrimEnd(new char[]{'/', '\\'});
		}

		/// <summary>
		/// 从URL源分析新闻列表结构数据。
        /// <para/>采集URL源为空、或者用正则表达式提取数据源失败，此次采集将失败。
        /// <para/>采集新闻列表是否成功，可由Success来判定。
        /// </summary>
		/// <param name="URL"></param>
		public void ResolverNewsList(string URL)
		{
            _Success = false;
            // Success is reset but _NewsInfoList is not. When this call ends early or finds no
            // item match, the list from an earlier call on this instance stays.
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
                    // finally block also runs.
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

                RegexOptions ros = RegexOptions.Singleline | RegexOptions.IgnoreCase;
                Match m = null;
                
                //从URL信息列表块源数据中截取 DataSource
                if (_URLListBlockRegularExpressions != null && _URLListBlockRegularExpressions != "")
                {
                    // Every block match is visited, and its trimmed 'lable' text is appended with
                    // no separator. When nothing matches, DataSource becomes empty and the item
                    // step finds nothing.
                    m = Regex.Match(DataSource, _URLListBlockRegularExpressions, ros);
                    string str = "";
                    if (m.Success)
                    {
                        do
                        {
                            string tmp = m.Groups["lable"].Value.Trim();
                            if (tmp != "")
                            { str += tmp; }
                            m = m.NextMatch();
                        }while (m.Success);
                    }
                    DataSource = str;
                }
                //从URL信息列表源数据中截取 ShortNewsInfo[]
                if (_RegularExpressions != null && _RegularExpressions != "")
                {
                    // Item matches run over the narrowed text when a block pattern was set, and
                    // over the whole page otherwise.
                    m = Regex.Match(DataSource, _RegularExpressions, ros);
                    if (m.Success)
                    {
                        ArrayList NewsInfoList = new ArrayList();
                        do
                        {
                            string url = m.Groups["url"].Value.Trim();
                            string subject = Web.RemoveHtmlLable(m.Groups["subject"].Value).Trim();
                            // A match is skipped when its url is empty or when its subject is
                            // empty after Web.RemoveHtmlLable and Trim.
                            if (url != "" && subject != "")
                            {
                                ShortNewsInfo nInfo = new ShortNewsInfo();
                                //补全，相对URL转化为绝对URL
                                if (url.ToLower().StartsWith("http://") || url.ToLower().StartsWith("https://"))
                                { nInfo.URL = url; }
                                else if (url.StartsWith("/") || url.StartsWith("\\"))
                                { nInfo.URL = _URLPrefix + url; }
                                else
                                { nInfo.URL = _URLPrefix + "/" + url; }
                                nInfo.Subject = subject;
                                NewsInfoList.Add(nInfo);
                            }
                            m = m.NextMatch();
                        }while (m.Success);
                        // The list is replaced whenever the item pattern matched at least once. If
                        // every match was skipped, the result is an empty array.
                        this._NewsInfoList = (ShortNewsInfo[]) NewsInfoList.ToArray(typeof(ShortNewsInfo));
                    }
                }
            }
            finally
            {
                webClient.Dispose();
            }
            // Success is true whenever the page was read, even with zero items. An invalid pattern
            // makes Regex throw ArgumentException instead, which propagates and leaves Success
            // false.
            _Success = true;
        }
	}
}
