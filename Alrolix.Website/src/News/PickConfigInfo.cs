/*
 * Holds one news-harvesting configuration as a plain record. It stores the target news class, a
 * start URL and prefix, and the patterns that pick a list block, item links and each article's
 * subject, body, author, push time and provenance. It also keeps fallback author and provenance, a
 * URL-only flag, an interval and bookkeeping times and counts. Every property only stores and
 * returns its backing field. Instances are filled through either constructor and copied with Clone
 * or CopyTo, and ConvertToDataTable and ConvertToDataSet lay an array of them out as rows whose
 * column names match the property names.
 */
using System;
using System.Data;

namespace Alrolix.Website.News
{
    /// <summary>
	/// PickConfigInfo 的摘要说明。
	/// </summary>
    public class PickConfigInfo
    {
        #region 数据库字段

        /// <summary>
        /// 标识ID。
        /// </summary>
        private Guid _ID;
        /// <summary>
        /// 标识ID。
        /// </summary>
        public Guid ID
        {
            // ID is the only value GetHashCode reads, so two configurations with the same ID share
            // a hash code whatever their other fields hold.
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// 新闻类型ID。
        /// </summary>
        private Guid _NewsClassID;
        /// <summary>
        /// 新闻类型ID。
        /// </summary>
        public Guid NewsClassID
        {
            get { return _NewsClassID; }
            set { _NewsClassID = value; }
        }

        /// <summary>
        /// 新闻类型名称。
        /// </summary>
        private string _NewsClassName;
        /// <summary>
        /// 新闻类型名称。
        /// </summary>
        public string NewsClassName
        {
            get { return _NewsClassName; }
            set { _NewsClassName = value; }
        }

        /// <summary>
        /// 采集缺省URL地址。
        /// </summary>
        private string _FromURL;
        /// <summary>
        /// 采集缺省URL地址。
        /// </summary>
        public string FromURL
        {
            get { return _FromURL; }
            set { _FromURL = value;}
        }

        /// <summary>
        /// URL前缀。
        /// </summary>
        private string _URLPrefix;
        /// <summary>
        /// URL前缀。
        /// </summary>
        public string URLPrefix
        {
            // PickNewsListFromURL trims trailing '/' and '\\' from a prefix it is given, so a
            // value with or without a trailing slash joins the same way there.
            get { return _URLPrefix; }
            set { _URLPrefix = value;}
        }

        /// <summary>
        /// 新闻列表块的正则表达式。
        /// </summary>
        private string _URLListBlockRegularExpressions;
        /// <summary>
        /// 新闻列表块的正则表达式。
        /// </summary>
        public string URLListBlockRegularExpressions
        {
            // PickNewsListFromURL expects a block pattern of this kind to define a named group
            // 'lable'. It concatenates that group's text from every match before the item pattern
            // runs.
            get { return _URLListBlockRegularExpressions; }
            set { _URLListBlockRegularExpressions = value;}
        }

        /// <summary>
        /// URL正则表达式。
        /// </summary>
        private string _URLRegularExpressions;
        /// <summary>
        /// URL正则表达式。
        /// </summary>
        public string URLRegularExpressions
        {
            // PickNewsListFromURL expects an item pattern of this kind to define the named groups
            // 'url' and 'subject'. It drops any match where either group is empty.
            get { return _URLRegularExpressions; }
            set { _URLRegularExpressions = value;}
        }

        /// <summary>
        /// subject正则表达式。
        /// </summary>
        private string _SubjectRegularExpressions;
        /// <summary>
        /// subject正则表达式。
        /// </summary>
        public string SubjectRegularExpressions
        {
            // PickNewsInfoFromURL takes the named group 'lable' from the first match of patterns
            // like this one. It matches them with Singleline and IgnoreCase.
            get { return _SubjectRegularExpressions; }
            set { _SubjectRegularExpressions = value;}
        }

        /// <summary>
        /// body正则表达式。
        /// </summary>
        private string _BodyRegularExpressions;
        /// <summary>
        /// body正则表达式。
        /// </summary>
        public string BodyRegularExpressions
        {
            // In PickNewsInfoFromURL the body capture goes through Web.RemoveScriptLable and a
            // FORM-tag removal. The subject, author, push time and provenance captures go through
            // Web.RemoveHtmlLable instead.
            get { return _BodyRegularExpressions; }
            set { _BodyRegularExpressions = value;}
        }

        /// <summary>
        /// AuthorRegularExpressions正则表达式。
        /// </summary>
        private string _AuthorRegularExpressions;
        /// <summary>
        /// AuthorRegularExpressions正则表达式。
        /// </summary>
        public string AuthorRegularExpressions
        {
            get { return _AuthorRegularExpressions; }
            set { _AuthorRegularExpressions = value;}
        }

        /// <summary>
        /// PushTimeRegularExpressions正则表达式。
        /// </summary>
        private string _PushTimeRegularExpressions;
        /// <summary>
        /// PushTimeRegularExpressions正则表达式。
        /// </summary>
        public string PushTimeRegularExpressions
        {
            // PickNewsInfoFromURL passes the captured text to DateTime.Parse, so a pattern whose
            // capture is not a date makes that call throw FormatException.
            get { return _PushTimeRegularExpressions; }
            set { _PushTimeRegularExpressions = value;}
        }

        /// <summary>
        /// ProvenanceRegularExpressions正则表达式。
        /// </summary>
        private string _ProvenanceRegularExpressions;
        /// <summary>
        /// ProvenanceRegularExpressions正则表达式。
        /// </summary>
        public string ProvenanceRegularExpressions
        {
            get { return _ProvenanceRegularExpressions; }
            set { _ProvenanceRegularExpressions = value;}
        }

        /// <summary>
        /// 缺省采集背景人。
        /// </summary>
        private string _DefaultAuthor;
        /// <summary>
        /// 缺省采集背景人。
        /// </summary>
        public string DefaultAuthor
        {
            // PickNewsInfoFromURL applies fallbacks like this one only when the extracted value
            // equals the empty string and the fallback itself is not empty.
            get { return _DefaultAuthor; }
            set {_DefaultAuthor = value;}
        }

        /// <summary>
        /// 缺省采集来源。
        /// </summary>
        private string _DefaultProvenance;
        /// <summary>
        /// 缺省采集来源。
        /// </summary>
        public string DefaultProvenance
        {
            get { return _DefaultProvenance; }
            set { _DefaultProvenance = value;}
        }

        /// <summary>
        /// 仅采集URL。
        /// </summary>
        private bool _URLOnly;
        /// <summary>
        /// 仅采集URL。
        /// </summary>
        public bool URLOnly
        {
            get { return _URLOnly; }
            set { _URLOnly = value;}
        }

        /// <summary>
        /// 自动采集间隔时间。（单位：分钟，为0标识不自动采集-手工采集）
        /// </summary>
        private int _IntervalTime = 0;
        /// <summary>
        /// 自动采集间隔时间。（单位：分钟，为0标识不自动采集-手工采集）
        /// </summary>
        public int IntervalTime
        {
            get { return _IntervalTime; }
            set { _IntervalTime = value;}
        }

        /// <summary>
        /// 上次采集时间。
        /// </summary>
        private DateTime _LastPickTime = System.DateTime.Now;
        /// <summary>
        /// 上次采集时间。
        /// </summary>
        public DateTime LastPickTime
        {
            // The backing field is set to the local DateTime.Now when the object is created. A
            // config built with the parameterless constructor therefore reports its own creation
            // moment until this is set.
            get { return _LastPickTime; }
            set { _LastPickTime = value;}
        }

        /// <summary>
        /// 创建时间。
        /// </summary>
        private DateTime _CreateTime = System.DateTime.Now;
        /// <summary>
        /// 创建时间。
        /// </summary>
        public DateTime CreateTime
        {
            // This has the same DateTime.Now default as LastPickTime, but the two fields read the
            // clock separately, so on a new object they can differ by a few ticks.
            get { return _CreateTime; }
            set { _CreateTime = value; }
        }

        /// <summary>
        /// 浏览次数。
        /// </summary>
        private int _BrowseCount = 0;
        /// <summary>
        /// 浏览次数。
        /// </summary>
        public int BrowseCount
        {
            get { return _BrowseCount; }
            set { _BrowseCount = value;}
        }


        #endregion

        #region 构造函数

        /// <summary>
        /// After this constructor every string property is null and both Guids hold their default
        /// value. URLOnly is false, IntervalTime and BrowseCount are 0, and both times are the
        /// construction moment.
        /// </summary>
        public PickConfigInfo()
        {
        }

        /// <summary>
        /// The parameters follow the same order as the properties and the DataTable columns. No
        /// argument is checked, so null strings and any integer values are stored as given.
        /// </summary>
        public PickConfigInfo(
            Guid ID                                 //标识ID
            , Guid NewsClassID                      //新闻类型ID
            , string NewsClassName                  //新闻类型名称
            , string FromURL                        //采集缺省URL地址
            , string URLPrefix                      //FromURL的前缀
            , string URLListBlockRegularExpressions  //新闻列表块的正则表达式
            , string URLRegularExpressions          //提取URL正则表达式
            , string SubjectRegularExpressions      //提取标题正则表达式
            , string BodyRegularExpressions         //提取正文正则表达式
            , string AuthorRegularExpressions       //提取Author正则表达式
            , string PushTimeRegularExpressions     //提取PushTime正则表达式
            , string ProvenanceRegularExpressions   //提取Provenance正则表达式
            , string DefaultAuthor                  //缺省采集背景人
            , string DefaultProvenance              //缺省采集来源
            , bool URLOnly                          //仅采集URL
            , int IntervalTime                      //自动采集间隔时间。（单位：分钟，为0标识不自动采集-手工采集）
            , DateTime LastPickTime                 //上次采集时间
            , DateTime CreateTime                   //创建时间
            , int BrowseCount                       //浏览次数
            )
        {
            // The two Guids are written to their fields directly and the rest go through the
            // properties. Each setter only stores its value, so both routes give the same result.
            _ID = ID;
            _NewsClassID = NewsClassID;
            this.NewsClassName = NewsClassName;
            this.FromURL = FromURL;
            this.URLPrefix = URLPrefix;
            this.URLListBlockRegularExpressions = URLListBlockRegularExpressions;
            this.URLRegularExpressions = URLRegularExpressions;
            this.SubjectRegularExpressions = SubjectRegularExpressions;
            this.BodyRegularExpressions = BodyRegularExpressions;
            this.AuthorRegularExpressions = AuthorRegularExpressions;
            this.PushTimeRegularExpressions = PushTimeRegularExpressions;
            this.ProvenanceRegularExpressions = ProvenanceRegularExpressions;
            this.DefaultAuthor = DefaultAuthor;
            this.DefaultProvenance = DefaultProvenance;
            this.URLOnly = URLOnly;
            this.IntervalTime = IntervalTime;
            this.LastPickTime = LastPickTime;
            this.CreateTime = CreateTime;
            this.BrowseCount = BrowseCount;
        }

        #endregion

        /// <summary>
        /// 获取对象详情。
        /// </summary>
        /// <returns>对象详情</returns>
        public string ToString()
        {
            // Builds 'ID = ' followed by the Guid in its hyphenated form upper-cased, then ';
            // FromURL = ' and the URL. String concatenation turns a null FromURL into nothing, so
            // the text just ends after '= '.
            return "ID = " + ID.ToString().ToUpper() + "; FromURL = " + FromURL;
        }

        /// <summary>
        /// 取得哈希值.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return _ID.GetHashCode();
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public PickConfigInfo Clone()
        {
			// Creates the copy with the parameterless constructor and then overwrites every
			// property, so the source's times replace the DateTime.Now defaults. All members are
			// value types or immutable strings, so a later assignment on either object never shows
			// in the other.
			PickConfigInfo info = new PickConfigInfo();
            info.ID = ID;
            info.NewsClassID = NewsClassID;
            info.NewsClassName = NewsClassName;
            info.FromURL = FromURL;
            info.URLPrefix = URLPrefix;
            info.URLListBlockRegularExpressions = URLListBlockRegularExpressions;
            info.URLRegularExpressions = URLRegularExpressions;
            info.SubjectRegularExpressions = SubjectRegularExpressions;
            info.BodyRegularExpressions = BodyRegularExpressions;
            info.AuthorRegularExpressions = AuthorRegularExpressions;
            info.PushTimeRegularExpressions = PushTimeRegularExpressions;
            info.ProvenanceRegularExpressions = ProvenanceRegularExpressions;
            info.DefaultAuthor = DefaultAuthor;
            info.DefaultProvenance = DefaultProvenance;
            info.URLOnly = URLOnly;
            info.IntervalTime = IntervalTime;
            info.LastPickTime = LastPickTime;
            info.CreateTime = CreateTime;
            info.BrowseCount = BrowseCount;

			return info;
		}

		/// <summary>
		/// 拷贝至.
		/// </summary>
		/// <param name="pickConfigInfo"></param>
		public void CopyTo(PickConfigInfo pickConfigInfo)
		{
            // Copies this object's values onto the target, writing a property only when the
            // target's value differs. Strings compare by content here and DateTime by ticks, so
            // the end state matches assigning all nineteen properties. A null target throws
            // NullReferenceException at this first comparison.
            if (pickConfigInfo.ID != ID)
            { pickConfigInfo.ID = ID; }
            if (pickConfigInfo.NewsClassID != NewsClassID)
            { pickConfigInfo.NewsClassID = NewsClassID; }
            if (pickConfigInfo.NewsClassName != NewsClassName)
            { pickConfigInfo.NewsClassName = NewsClassName; }
            if (pickConfigInfo.FromURL != FromURL)
            { pickConfigInfo.FromURL = FromURL; }
            if (pickConfigInfo.URLPrefix != URLPrefix)
            { pickConfigInfo.URLPrefix = URLPrefix; }
            if (pickConfigInfo.URLListBlockRegularExpressions != URLListBlockRegularExpressions)
            { pickConfigInfo.URLListBlockRegularExpressions = URLListBlockRegularExpressions; }
            if (pickConfigInfo.URLRegularExpressions != URLRegularExpressions)
            { pickConfigInfo.URLRegularExpressions = URLRegularExpressions; }
            if (pickConfigInfo.SubjectRegularExpressions != SubjectRegularExpressions)
            { pickConfigInfo.SubjectRegularExpressions = SubjectRegularExpressions; }
            if (pickConfigInfo.BodyRegularExpressions != BodyRegularExpressions)
            { pickConfigInfo.BodyRegularExpressions = BodyRegularExpressions; }
            if (pickConfigInfo.AuthorRegularExpressions != AuthorRegularExpressions)
            { pickConfigInfo.AuthorRegularExpressions = AuthorRegularExpressions; }
            if (pickConfigInfo.PushTimeRegularExpressions != PushTimeRegularExpressions)
            { pickConfigInfo.PushTimeRegularExpressions = PushTimeRegularExpressions; }
            if (pickConfigInfo.ProvenanceRegularExpressions != ProvenanceRegularExpressions)
            { pickConfigInfo.ProvenanceRegularExpressions = ProvenanceRegularExpressions; }
            if (pickConfigInfo.DefaultAuthor != DefaultAuthor)
            { pickConfigInfo.DefaultAuthor = DefaultAuthor; }
            if (pickConfigInfo.DefaultProvenance != DefaultProvenance)
            { pickConfigInfo.DefaultProvenance = DefaultProvenance; }
            if (pickConfigInfo.URLOnly != URLOnly)
            { pickConfigInfo.URLOnly = URLOnly; }
            if (pickConfigInfo.IntervalTime != IntervalTime)
            { pickConfigInfo.IntervalTime = IntervalTime; }
            // DateTime inequality ignores Kind. A Local and a Utc value with the same ticks count
            // as equal, and the target keeps its own Kind.
            if (pickConfigInfo.LastPickTime != LastPickTime)
            { pickConfigInfo.LastPickTime = LastPickTime; }
            if (pickConfigInfo.CreateTime != CreateTime)
            { pickConfigInfo.CreateTime = CreateTime; }
            if (pickConfigInfo.BrowseCount != BrowseCount)
            { pickConfigInfo.BrowseCount = BrowseCount; }
		}
		/// <summary>
		/// 拷贝.
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		public static void Copy(PickConfigInfo a, PickConfigInfo b)
		{
			// Data flows from a to b: a is the source and b is overwritten. A null a throws before
			// anything is copied.
			a.CopyTo(b);
		}

        /// <summary>
        /// 转换为DataTable。
        /// </summary>
        /// <param name="pickConfigInfo">采集配置。</param>
        /// <returns></returns>
        public static DataTable ConvertToDataTable(PickConfigInfo[] pickConfigInfo)
        {
            // The table and its nineteen columns are built even for an empty array, which gives a
            // schema with no rows. A null array throws NullReferenceException at the foreach.
            DataTable dt = new DataTable("PickConfigInfo");
            DataColumnCollection columns = dt.Columns;
            // Column names repeat the property names with matching CLR types, so binding code can
            // address each column by its property name.
            columns.AddRange(new DataColumn[]{
                    new DataColumn("ID", typeof(Guid))
                    , new DataColumn("NewsClassID", typeof(Guid))
                    , new DataColumn("NewsClassName", typeof(string))
                    , new DataColumn("FromURL", typeof(string))
                    , new DataColumn("URLPrefix", typeof(string))
                    , new DataColumn("URLListBlockRegularExpressions", typeof(string))
                    , new DataColumn("URLRegularExpressions", typeof(string))
                    , new DataColumn("SubjectRegularExpressions", typeof(string))
                    , new DataColumn("BodyRegularExpressions", typeof(string))
                    , new DataColumn("AuthorRegularExpressions", typeof(string))
                    , new DataColumn("PushTimeRegularExpressions", typeof(string))
                    , new DataColumn("ProvenanceRegularExpressions", typeof(string))
                    , new DataColumn("DefaultAuthor", typeof(string))
                    , new DataColumn("DefaultProvenance", typeof(string))
                    , new DataColumn("URLOnly", typeof(bool))
                    , new DataColumn("IntervalTime", typeof(int))
                    , new DataColumn("LastPickTime", typeof(System.DateTime))
                    , new DataColumn("CreateTime", typeof(System.DateTime))
                    , new DataColumn("BrowseCount", typeof(int))
            });
            DataRow row;

            // A null element in the array throws NullReferenceException at its first property
            // read, and the rows added before it are lost with the table.
            foreach (PickConfigInfo p in pickConfigInfo)
            {
                // NewRow only creates a detached row with this table's schema. The row joins the
                // table at Rows.Add, so rows appear in array order.
                row = dt.NewRow();
                row["ID"] = p.ID;
                row["NewsClassID"] = p.NewsClassID;
                row["NewsClassName"] = p.NewsClassName;
                row["FromURL"] = p.FromURL;
                row["URLPrefix"] = p.URLPrefix;
                row["URLListBlockRegularExpressions"] = p.URLListBlockRegularExpressions;
                row["URLRegularExpressions"] = p.URLRegularExpressions;
                row["SubjectRegularExpressions"] = p.SubjectRegularExpressions;
                row["BodyRegularExpressions"] = p.BodyRegularExpressions;
                row["AuthorRegularExpressions"] = p.AuthorRegularExpressions;
                row["PushTimeRegularExpressions"] = p.PushTimeRegularExpressions;
                row["ProvenanceRegularExpressions"] = p.ProvenanceRegularExpressions;
                row["DefaultAuthor"] = p.DefaultAuthor;
                row["DefaultProvenance"] = p.DefaultProvenance;
                row["URLOnly"] = p.URLOnly;
                row["IntervalTime"] = p.IntervalTime;
                row["LastPickTime"] = p.LastPickTime;
                row["CreateTime"] = p.CreateTime;
                row["BrowseCount"] = p.BrowseCount;
                dt.Rows.Add(row);
            }
            return dt;
        }
        /// <summary>
        /// 转换为DataSet。
        /// </summary>
        /// <param name="pickConfigInfo">采集配置。</param>
        /// <returns></returns>
        public static DataSet ConvertToDataSet(PickConfigInfo[] pickConfigInfo)
        {
            // The DataSet and its single table share the name 'PickConfigInfo'.
            DataTable dt = ConvertToDataTable(pickConfigInfo);
            DataSet ds = new DataSet("PickConfigInfo");
            ds.Tables.Add(dt);
            return ds;
        }
    }
}
