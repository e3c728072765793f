/*
 * Holds one news, notice or announcement item as settable properties with no checks of its own.
 * Each field starts with a default: a fresh Guid for ID, DateTime.Now for both times, empty
 * strings, Color.Empty and an empty dependent-news collection. The full constructor overwrites all
 * of these. The dependent-news collection belongs to the instance and is exposed read-only; the
 * constructor, Clone and CopyTo fill it through DependentNewsAssembly.CopyTo instead of sharing
 * another collection object. Arrays of items can be flattened into a DataTable or a DataSet.
 */
using System;
using System.Drawing;

namespace Alrolix.Website.News
{
	/// <summary>
	/// 表示要发布的新闻/通告/通知的类。（封装）
	/// </summary>
	/// <remarks>本类无任何验证功能，修改数据请在相应的NewsKit(管理新闻/通知/通告的类型)类中验证。</remarks>
	public class NewsInfo
	{
		/// <summary>
		/// 初始化NewsInfo类型的实例。
		/// </summary>
		public NewsInfo()
		{
		}
		/// <summary>
		/// 用指定的参数初始化NewsInfo类型的一个新实例。
		/// </summary>
		/// <param name="ID">通知/通告/新闻的标识ID，差不多能避开全球所有重复。</param>
		/// <param name="NewsClassID">指定所属类别的ID，若不进行分类管理，此处可以传空值。</param>
		/// <param name="NewsClassName">指定所属类别的名称，这是一个冗余数据。</param>
		/// <param name="Subject">通知/通告/新闻的标题/主题。</param>
		/// <param name="SubjectColor">标题的颜色格式。</param>
		/// <param name="SubjectImage">标题栏需要使用的图片URL地址。</param>
		/// <param name="SubjectImageInstruction">标题栏图片的描述文本。</param>
		/// <param name="SubSubject">副标题。</param>
		/// <param name="Summary">通知/通告/新闻的摘要文字。</param>
		/// <param name="Body">通知/通告/新闻正文内容。</param>
		/// <param name="EventTime">指的是新闻事件发生的时间。</param>
		/// <param name="CreateTime">通知/通告/新闻发布时间。</param>
		/// <param name="BrowseCount">通知/通告/新闻被浏览的次数。</param>
		/// <param name="CreatorID">撰写人的ID。</param>
		/// <param name="Creator">撰写人的姓名。</param>
		/// <param name="Author">作者。</param>
		/// <param name="Provenance">本文来源(出处)。</param>
		/// <param name="Approved">是否审核发布。（已废弃的属性）</param>
		/// <param name="IsDeleted">是否已删除。</param>
		/// <param name="URL">通知/通告/新闻的连接地址。</param>
		/// <param name="IsTopNews">是否把这条新闻置顶。</param>
		/// <param name="DependentNews">指定需要依赖的新闻的集合。</param>
		/// <param name="Score">新闻的评论分数，负数表示反面评论多于正面评论，零表示中立或者正负一样，正数表示正面评论比较多。</param>
		public NewsInfo( System.Guid ID , System.Guid NewsClassID ,string NewsClassName, string Subject, Color SubjectColor, string SubjectImage, string SubjectImageInstruction, string SubSubject, string Summary, string Body, DateTime EventTime, DateTime CreateTime, int BrowseCount, System.Guid CreatorID ,string Creator, string Author, string Provenance, bool Approved, bool IsDeleted, string URL , DependentNewsAssembly DependentNews, bool IsTopNews, long Score)
		{
			// Every field default is replaced here, including the new Guid made by the field
			// initializer and the two DateTime.Now times.
			this.ID = ID;
			this.NewsClassID = NewsClassID;
			this.NewsClassName = NewsClassName;
			this.Subject = Subject;
			this.SubjectColor = SubjectColor;
			this.SubjectImage = SubjectImage;
			this.SubjectImageInstruction = SubjectImageInstruction;
			this.SubSubject = SubSubject;
			this.Summary = Summary;
			this.Body = Body;
			this.EventTime = EventTime;
			this.CreateTime = CreateTime;
			this.BrowseCount = BrowseCount;
			this.CreatorID = CreatorID;
			this.Creator = Creator;
			this.Provenance = Provenance;
			this.Approved = Approved;
			this.IsDeleted = IsDeleted;
			this.URL = URL;
			this.IsTopNews = IsTopNews;
			// DependentNews has no setter, so the argument's entries are copied into the
			// collection this instance already owns. The argument must not be null, and later
			// changes to it do not reach this item.
			DependentNews.CopyTo(this.DependentNews);
			this.Author = Author;
			this.Score = Score;
		}
		/// <summary>
		/// 通知/通告/新闻的标识ID，差不多能避开全球所有重复。
		/// </summary>
		public System.Guid ID
		{
			get
			{
				// Each instance gets its own new Guid from the field initializer, which stays
				// until a value is assigned.
				return _ID;
			}
			set
			{
				_ID = value;
			}
		}
		/// <summary>
		/// 指定所属类别的ID，若不进行分类管理，此处可以传空值。
		/// </summary>
		public System.Guid NewsClassID
		{
			// Stays Guid.Empty unless assigned; nothing here checks that a class with this ID
			// exists.
			get
			{
				return _NewsClassID;
			}
			set
			{
				_NewsClassID = value;
			}
		}
		/// <summary>
		/// 指定所属类别的名称，这是一个冗余数据，请在您需要的地方自己重设此属性。
		/// </summary>
		public string NewsClassName
		{
			get
			{
				return _NewsClassName;
			}
			set
			{
				_NewsClassName = value;
			}
		}
		/// <summary>
		/// 通知/通告/新闻的标题/主题。
		/// </summary>
		public string Subject
		{
			get
			{
				return _Subject;
			}
			set
			{
				_Subject = value;
			}
		}
		/// <summary>
		/// 标题的颜色格式。
		/// </summary>
		public Color SubjectColor
		{
			get
			{
				return _SubjectColor;
			}
			set
			{
				_SubjectColor = value;
			}
		}
		/// <summary>
		/// 标题栏需要使用的图片URL地址。
		/// </summary>
		public string SubjectImage
		{
			get
			{
				return _SubjectImage;
			}
			set
			{
				_SubjectImage = value;
			}
		}
		/// <summary>
		/// 标题栏图片的描述文本。
		/// </summary>
		public string SubjectImageInstruction
		{
			get
			{
				return _SubjectImageInstruction;
			}
			set
			{
				_SubjectImageInstruction = value;
			}
		}
		/// <summary>
		/// 副标题。
		/// </summary>
		public string SubSubject
		{
			get
			{
				return _SubSubject;
			}
			set
			{
				_SubSubject = value;
			}
		}
		/// <summary>
		/// 通知/通告/新闻的摘要文字。
		/// </summary>
		public string Summary
		{
			get
			{
				return _Summary;
			}
			set
			{
				_Summary = value;
			}
		}
		/// <summary>
		/// 通知/通告/新闻的正文内容。
		/// </summary>
		public string Body
		{
			get
			{
				return _Body;
			}
			set
			{
				_Body = value;
			}
		}
		/// <summary>
		/// 指的是新闻事件发生的时间。
		/// </summary>
		public DateTime EventTime
		{
			get
			{
				return _EventTime;
			}
			set
			{
				_EventTime = value;
			}
		}
		/// <summary>
		/// 通知/通告/新闻发布的时间。
		/// </summary>
		public DateTime CreateTime
		{
			get
			{
				return _CreateTime;
			}
			set
			{
				_CreateTime = value;
			}
		}
		/// <summary>
		/// 通知/通告/新闻被浏览的次数。
		/// </summary>
		public int BrowseCount
		{
			get
			{
				// A plain int with no lower bound or increment logic here; callers keep it in
				// range.
				return _BrowseCount;
			}
			set
			{
				_BrowseCount = value;
			}
		}
		/// <summary>
		/// 撰写人的ID。
		/// </summary>
		public System.Guid CreatorID
		{
			get
			{
				return _CreatorID;
			}
			set
			{
				_CreatorID = value;
			}
		}
		/// <summary>
		/// 撰写人的姓名。
		/// </summary>
		public string Creator
		{
			get
			{
				return _Creator;
			}
			set
			{
				_Creator = value;
			}
		}
		/// <summary>
		/// 本文来源(出处)。
		/// </summary>
		public string Provenance
		{
			get
			{
				return _Provenance;
			}
			set
			{
				_Provenance = value;
			}
		}
		/// <summary>
		/// 是否审核发布。（已废弃的属性）
		/// </summary>
		public bool Approved
		{
			get
			{
				return _Approved;
			}
			set
			{
				_Approved = value;
			}
		}
		/// <summary>
		/// 是否已删除。
		/// </summary>
		public bool IsDeleted
		{
			get
			{
				return _IsDeleted;
			}
			set
			{
				_IsDeleted = value;
			}
		}
		/// <summary>
		/// 通知/通告/新闻的连接地址。
		/// </summary>
		public string URL
		{
			get
			{
				return _URL;
			}
			set
			{
				_URL = value;
			}
		}
		/// <summary>
		/// 是否把这条新闻置顶。
		/// </summary>
		public bool IsTopNews
		{
			get
			{
				return _IsTopNews;
			}
			set
			{
				_IsTopNews = value;
			}
		}
		/// <summary>
		/// 获取需要依赖的新闻的集合。
		/// </summary>
		public DependentNewsAssembly DependentNews
		{
			get
			{
				// There is no setter: callers change the dependencies through the returned
				// collection's own methods, and those changes affect this item directly.
				return _DependentNews;
			}
		}
		/// <summary>
		/// 作者。
		/// </summary>
		public string Author
		{
			get
			{
				return _Author;
			}
			set
			{
				_Author = value;
			}
		}
		/// <summary>
		/// 评论分数，负数表示反面评论多于正面评论，零表示中立或者正负一样，正数表示正面评论比较多。
		/// </summary>
		public long Score
		{
			get
			{
				// A long, so negative values are allowed; nothing here limits the range.
				return _Score;
			}
			set
			{
				_Score = value;
			}
		}

		/// <summary>
		/// These defaults are what the parameterless constructor leaves and what Clone starts from
		/// before its assignments.
		/// </summary>
		private System.Guid _ID = System.Guid.NewGuid();
		private System.Guid _NewsClassID = System.Guid.Empty;
		private string _NewsClassName = "";
		private string _Subject = "";
		private System.Drawing.Color _SubjectColor = System.Drawing.Color.Empty;
		private string _SubjectImage = "";
		private string _SubjectImageInstruction = "";
		private string _SubSubject = "";
		private string _Summary = "";
		private string _Body = "";
		/// <summary>
		/// Both times take the clock reading at the moment the instance is created.
		/// </summary>
		private System.DateTime _EventTime = DateTime.Now;
		private System.DateTime _CreateTime = DateTime.Now;
		private int _BrowseCount = 0;
		private System.Guid _CreatorID = System.Guid.Empty;
		private string _Creator = "";
		private string _Provenance = "";
		private bool _Approved = false;
		private bool _IsDeleted = false;
		private string _URL = "";
		private bool _IsTopNews = false;
		/// <summary>
		/// Created once per instance and never replaced, since DependentNews has no setter; every
		/// copy path refills it in place.
		/// </summary>
		private DependentNewsAssembly _DependentNews = new DependentNewsAssembly();
		private string _Author = "";
		private long _Score = (long)0;

		/// <summary>
		/// 输出对当前对象的文本描述。
		/// </summary>
		/// <returns>对当前对象的文本描述。</returns>
		public new string ToString()
		{
			// Declared with new, so it runs only when called through a NewsInfo reference; through
			// an object reference the inherited ToString runs instead. Only the upper-case ID and
			// the subject appear in the text.
			return "ID = " + this.ID.ToString().ToUpper() + "; Subject = " + this.Subject;
		}
		/// <summary>
		/// 返回此实例的哈希代码，由ID计算得到。
		/// </summary>
		/// <returns>此实例的哈希代码。</returns>
		public override int GetHashCode()
		{
			// Hashes only the ID, so items that share an ID hash alike whatever their other fields
			// hold.
			return this._ID.GetHashCode();
		}

		#region 重写克隆方法 Clone()
		/// <summary>
		/// 创建当前对象的副本。
		/// </summary>
		/// <returns>当前对象的副本。</returns>
		public NewsInfo Clone()
		{
			// Starts from a parameterless instance, whose new Guid and current times are then
			// overwritten by the copied values.
			NewsInfo newsInfo = new NewsInfo();
			newsInfo.ID = this.ID;
			newsInfo.NewsClassID = this.NewsClassID;
			newsInfo.NewsClassName = this.NewsClassName;
			newsInfo.Subject = this.Subject;
			newsInfo.SubjectColor = this.SubjectColor;
			newsInfo.SubjectImage = this.SubjectImage;
			newsInfo.SubjectImageInstruction = this.SubjectImageInstruction;
			newsInfo.SubSubject = this.SubSubject;
			newsInfo.Summary = this.Summary;
			newsInfo.Body = this.Body;
			newsInfo.EventTime = this.EventTime;
			newsInfo.CreateTime = this.CreateTime;
			newsInfo.BrowseCount = this.BrowseCount;
			newsInfo.CreatorID = this.CreatorID;
			newsInfo.Creator = this.Creator;
			newsInfo.Provenance = this.Provenance;
			newsInfo.Approved = this.Approved;
			newsInfo.IsDeleted = this.IsDeleted;
			newsInfo.URL = this.URL;
			newsInfo.IsTopNews = this.IsTopNews;
			// Copies the dependent entries into the clone's own collection, so later edits to
			// either collection do not affect the other.
			this.DependentNews.CopyTo(newsInfo.DependentNews);
			newsInfo.Author = this.Author;
			newsInfo.Score = this.Score;
			return newsInfo;
		}
		#endregion
		#region void CopyTo( NewsInfo newsInfo )

		/// <summary>
		/// 把当前对象的值拷贝到另一个实例。
		/// </summary>
		/// <param name="newsInfo">相应的实例。</param>
		public void CopyTo( NewsInfo newsInfo )
		{
			// Each field is written only when it differs: strings compare by value, Color with its
			// own ==.
			if( newsInfo.ID != this.ID ) newsInfo.ID = this.ID;
			if( newsInfo.NewsClassID != this.NewsClassID ) newsInfo.NewsClassID = this.NewsClassID;
			if( newsInfo.NewsClassName != this.NewsClassName ) newsInfo.NewsClassName = this.NewsClassName;
			if( newsInfo.Subject != this.Subject ) newsInfo.Subject = this.Subject;
			if( newsInfo.SubjectColor != this.SubjectColor ) newsInfo.SubjectColor = this.SubjectColor;
			if( newsInfo.SubjectImage != this.SubjectImage ) newsInfo.SubjectImage = this.SubjectImage;
			if( newsInfo.SubjectImageInstruction != this.SubjectImageInstruction ) newsInfo.SubjectImageInstruction = this.SubjectImageInstruction;
			if( newsInfo.SubSubject != this.SubSubject ) newsInfo.SubSubject = this.SubSubject;
			if( newsInfo.Summary != this.Summary ) newsInfo.Summary = this.Summary;
			if( newsInfo.Body != this.Body ) newsInfo.Body = this.Body;
			if( newsInfo.EventTime != this.EventTime ) newsInfo.EventTime = this.EventTime;
			if( newsInfo.CreateTime != this.CreateTime ) newsInfo.CreateTime = this.CreateTime;
			if( newsInfo.BrowseCount != this.BrowseCount ) newsInfo.BrowseCount = this.BrowseCount;
			if( newsInfo.CreatorID != this.CreatorID ) newsInfo.CreatorID = this.CreatorID;
			if( newsInfo.Creator != this.Creator ) newsInfo.Creator = this.Creator;
			if( newsInfo.Provenance != this.Provenance ) newsInfo.Provenance = this.Provenance;
			if( newsInfo.Approved != this.Approved ) newsInfo.Approved = this.Approved;
			if( newsInfo.IsDeleted != this.IsDeleted ) newsInfo.IsDeleted = this.IsDeleted;
			if( newsInfo.URL != this.URL ) newsInfo.URL = this.URL;
			if( newsInfo.IsTopNews != this.IsTopNews ) newsInfo.IsTopNews = this.IsTopNews;
			// Collection equality looks only at IDs. When the target already holds the same IDs,
			// its entries are kept as they are, even if their Subject or CreateTime differ from
			// this item's.
			if( !newsInfo.DependentNews.Equals(this.DependentNews) ) this.DependentNews.CopyTo(newsInfo.DependentNews);
			if( newsInfo.Author != this.Author ) newsInfo.Author = this.Author;
			if( newsInfo.Score != this.Score ) newsInfo.Score = this.Score;
		}
		/// <summary>
		/// 把一个NewsInfo类型的对象中的值复制到另一个实例的对应值中。
		/// </summary>
		/// <param name="a">源对象。</param>
		/// <param name="b">目标对象。</param>
		public static void Copy( NewsInfo a , NewsInfo b )
		{
			// Copies from a into b with the same rules as CopyTo, so b's dependent entries are
			// left as they are when their IDs already match.
			a.CopyTo(b);
		}

		#endregion
		#region 数据封装、转换为数据表 ConvertToDataTable( NewsInfo[] newsInfo )

		/// <summary>
		/// 将NewsInfo类型的数组对象转换为新的DataTable数据表类型对象。
		/// </summary>
		/// <param name="newsInfo">源对象。</param>
		/// <returns>转换得到的新对象。</returns>
		public static System.Data.DataTable ConvertToDataTable( NewsInfo[] newsInfo )
		{
			// Builds a table named NewsInfo with 23 typed columns, one per property, and adds one
			// row per array element in array order; an empty array gives the columns with no rows.
			System.Data.DataTable dataTable = new System.Data.DataTable("NewsInfo");
			System.Data.DataColumnCollection dataColumns = dataTable.Columns;
			dataColumns.AddRange(
				new System.Data.DataColumn[] 
				{
					new System.Data.DataColumn("ID",typeof(System.Guid)),
					new System.Data.DataColumn("NewsClassID",typeof(System.Guid)),
					new System.Data.DataColumn("NewsClassName",typeof(string)),
					new System.Data.DataColumn("Subject",typeof(string)),
					new System.Data.DataColumn("SubjectColor",typeof(System.Drawing.Color)),
					new System.Data.DataColumn("SubjectImage",typeof(string)),
					new System.Data.DataColumn("SubjectImageInstruction",typeof(string)),
					new System.Data.DataColumn("SubSubject",typeof(string)),
					new System.Data.DataColumn("Summary",typeof(string)),
					new System.Data.DataColumn("Body",typeof(string)),
					new System.Data.DataColumn("EventTime",typeof(System.DateTime)),
					new System.Data.DataColumn("CreateTime",typeof(System.DateTime)),
					new System.Data.DataColumn("BrowseCount",typeof(int)),
					new System.Data.DataColumn("CreatorID",typeof(System.Guid)),
					new System.Data.DataColumn("Creator",typeof(string)),
					new System.Data.DataColumn("Provenance",typeof(string)),
					new System.Data.DataColumn("Approved",typeof(bool)),
					new System.Data.DataColumn("IsDeleted",typeof(bool)),
					new System.Data.DataColumn("URL",typeof(string)),
					new System.Data.DataColumn("IsTopNews",typeof(bool)),
					new System.Data.DataColumn("DependentNews",typeof(DependentNewsAssembly)),
					new System.Data.DataColumn("Author",typeof(string)),
					new System.Data.DataColumn("Score",typeof(long))
				}
				);
			// Values are set by column name, so the order of these assignments need not match the
			// column order above.
			foreach( NewsInfo i in newsInfo)
			{
				System.Data.DataRow row = dataTable.NewRow();
				row["ID"] = i.ID;
				row["NewsClassID"] = i.NewsClassID;
				row["NewsClassName"] = i.NewsClassName;
				row["Subject"] = i.Subject;
				row["SubjectColor"] = i.SubjectColor;
				row["SubjectImage"] = i.SubjectImage;
				row["SubjectImageInstruction"] = i.SubjectImageInstruction;
				row["SubSubject"] = i.SubSubject;
				row["Summary"] = i.Summary;
				row["Body"] = i.Body;
				row["EventTime"] = i.EventTime;
				row["CreateTime"] = i.CreateTime;
				row["BrowseCount"] = i.BrowseCount;
				row["CreatorID"] = i.CreatorID;
				row["Creator"] = i.Creator;
				row["Provenance"] = i.Provenance;
				row["Approved"] = i.Approved;
				row["IsDeleted"] = i.IsDeleted;
				row["URL"] = i.URL;
				// Stores a copy, so a row does not share the collection object owned by the item
				// and later edits to either do not show in the other.
				row["DependentNews"] = i.DependentNews.Copy();
				row["IsTopNews"] = i.IsTopNews;
				row["Author"] = i.Author;
				row["Score"] = i.Score;
				dataTable.Rows.Add(row);
			}
			return dataTable;
		}
		/// <summary>
		/// 将NewsInfo类型的数组对象封装为一个新的DataSet数据集对象。
		/// </summary>
		/// <param name="newsInfo">需要封装的对象。</param>
		/// <returns>封装后的对象。</returns>
		public static System.Data.DataSet ConvertToDataSet( NewsInfo[] newsInfo )
		{
			// Wraps the table from ConvertToDataTable in a data set of the same name that holds
			// only that table.
			System.Data.DataTable dataTable = ConvertToDataTable(newsInfo);
			System.Data.DataSet dataSet = new System.Data.DataSet("NewsInfo");
			dataSet.Tables.Add(dataTable);
			return dataSet;
		}

		#endregion
	}
}
