/*
 * Holds one news category as a plain mutable object: its identity, parent link, sort number, name,
 * link address, declaration and image, plus flags for new-window opening, reading approval,
 * hiding, review approval, scoring, reviewing and multiple scoring. Every value sits in a private
 * field behind a get/set property that only stores or returns it, so null strings and any integer
 * are accepted. The full constructor, Clone and CopyTo each move the same fourteen values, so a
 * new field must be added to all three to travel with the object. Hashing rests on ID alone.
 */
using System;
using System.Web;
using System.Data.SqlClient;


namespace Alrolix.Website.News
{
	#region NewsClass : 新闻分类的概念。

	/// <summary>
	/// 新闻分类的概念。
	/// </summary>
	public class NewsClassInfo
	{
		#region 字段

		/// <summary>
		/// 【字段】ID。
		/// </summary>
        private Guid _ID = Guid.NewGuid();
		/// <summary>
		/// 【字段】父级新闻分类。
		/// </summary>
        private Guid _ParentNewsClassID = Guid.Empty;
		/// <summary>
		/// 【字段】排序号。
		/// </summary>
		private int _SortIndex = 0;
		/// <summary>
		/// 【字段】分类名称。
		/// </summary>
        private string _Name = "";
		/// <summary>
		/// 【字段】是否新窗口打开
		/// </summary>
		private bool _NewWindow = false;
		/// <summary>
		/// 【字段】阅读是否需要授权。
		/// </summary>
		private bool _Approve = true;
		/// <summary>
		/// 【字段】声明。
		/// </summary>
        private string _Declaration = "";
		/// <summary>
		/// 【字段】链接地址。
		/// </summary>
        private string _URL = "";
		/// <summary>
		/// 【字段】是否隐藏。
		/// </summary>
		private bool _Hidden = false;
		/// <summary>
		/// 【字段】发表的评论是否需要审核？
		/// </summary>
		private bool _ApproveReview = true;
		/// <summary>
		/// 【字段】是否允许对新闻评分。
		/// </summary>
		private bool _AllowScore = false;
		/// <summary>
		/// 【字段】是否允许新闻发表评论。
		/// </summary>
		private bool _AllowReview = false;
		/// <summary>
		/// 【字段】是否允许用户对每条新闻都打分一次...
		/// </summary>
		private bool _AllowMultiScore = false;
		/// <summary>
		/// 【字段】图片(分类图片或分类Logo)
		/// </summary>
		private string _Image = "";

		#endregion

		#region 构造方法

		/// <summary>
		/// 【构造方法】
		/// </summary>
		public NewsClassInfo()
		{
		}

		/// <summary>
		/// 【构造方法】
		/// </summary>
		/// <param name="ID">ID。</param>
		/// <param name="ParentNewsClassID">父级新闻分类ID。</param>
		/// <param name="Name">分类名称。</param>
		/// <param name="SortIndex">排序号。</param>
		/// <param name="URL">链接地址。</param>
		/// <param name="NewWindow">是否新窗口打开。</param>
		/// <param name="Approve">阅读是否需要授权。</param>
		/// <param name="Hidden">是否隐藏</param>
		/// <param name="Declaration">声明。</param>
		/// <param name="ApproveReview">发表的评论是否需要审核？</param>
		/// <param name="AllowScore">是否允许对新闻评分。</param>
		/// <param name="AllowReview">是否允许新闻发表评论。</param>
		/// <param name="AllowMultiScore">是否允许用户对每条新闻都打分一次。</param>
		/// <param name="Image">图片(分类图片或分类Logo)</param>
		public NewsClassInfo(Guid ID, Guid ParentNewsClassID, string Name, int SortIndex, string URL, bool NewWindow, bool Approve, bool Hidden, string Declaration, bool ApproveReview, bool AllowScore, bool AllowReview,  bool AllowMultiScore, string Image)
		{
			// Each argument is stored through its property setter, which only assigns the field;
			// the ID given here replaces the random Guid made by the field initializer, so two
			// objects built from the same values share one ID.
			this.ID = ID;
			this.ParentNewsClassID = ParentNewsClassID;
			this.Name = Name;
			this.SortIndex = SortIndex;
			this.URL = URL;
			this.NewWindow = NewWindow;
			this.Approve = Approve;
			this.Hidden = Hidden;
			this.Declaration = Declaration;
			this.ApproveReview = ApproveReview;
			this.AllowScore = AllowScore;
			this.AllowReview = AllowReview;
			this.AllowMultiScore = AllowMultiScore;
			this.Image = Image;
		}

		#endregion

		#region 属性

		/// <summary>
		/// 【属性】ID。
		/// </summary>
        public Guid ID
		{
			// A fresh Guid.NewGuid() is assigned per instance by the field initializer, so an
			// object from the parameterless constructor already has a unique ID until this setter
			// overwrites it; GetHashCode reads the same field.
			get { return this._ID; }
			set { this._ID = value; }
		}

		/// <summary>
		/// 【属性】父级新闻分类。
		/// </summary>
        public Guid ParentNewsClassID
        {
            // Starts as Guid.Empty when never set; the setter takes any Guid, including this
            // object's own ID, without a check.
            get { return this._ParentNewsClassID; }
            set { this._ParentNewsClassID = value; }
        }

		/// <summary>
		/// 【属性】排序号。
		/// </summary>
		public int SortIndex
		{
			// Stored as given, with no range rule, so negative or repeated sort numbers are kept
			// as they are.
			get { return this._SortIndex; }
			set { this._SortIndex = value; }
		}

		/// <summary>
		/// 【属性】分类名称。
		/// </summary>
        public string Name
		{
			get { return this._Name; }
			set { this._Name = value; }
		}

		/// <summary>
		/// 【属性】是否新窗口打开
		/// </summary>
		public bool NewWindow
		{
			get { return this._NewWindow; }
			set { this._NewWindow = value; }
		}

		/// <summary>
		/// 【属性】阅读是否需要授权。
		/// </summary>
		public bool Approve
		{
			// Reading approval and ApproveReview default to true, while NewWindow, Hidden,
			// AllowScore, AllowReview and AllowMultiScore default to false, so a category from the
			// parameterless constructor starts with both approval flags on and the rest off.
			get { return this._Approve; }
			set { this._Approve = value; }
		}

		/// <summary>
		/// 【属性】声明。
		/// </summary>
        public string Declaration
		{
			get { return this._Declaration; }
			set { this._Declaration = value; }
		}

		/// <summary>
		/// 【属性】链接地址。
		/// </summary>
        public string URL
		{
			get { return this._URL; }
			set { this._URL = value; }
		}

		/// <summary>
		/// 【属性】是否隐藏。
		/// </summary>
		public bool Hidden
		{
			get { return this._Hidden; }
			set { this._Hidden = value; }
		}

		/// <summary>
		/// 【属性】发表的评论是否需要审核？
		/// </summary>
		public bool ApproveReview
		{
			get { return this._ApproveReview; }
			set { this._ApproveReview = value; }
		}

		/// <summary>
		/// 【属性】是否允许对新闻评分。
		/// </summary>
		public bool AllowScore
		{
			get { return this._AllowScore; }
			set { this._AllowScore = value; }
		}

		/// <summary>
		/// 【属性】是否允许新闻发表评论。
		/// </summary>
		public bool AllowReview
		{
			get { return this._AllowReview; }
			set { this._AllowReview = value; }
		}

		/// <summary>
		/// 【属性】是否允许用户对每条新闻都打分一次。
		/// </summary>
		public bool AllowMultiScore
		{
			get { return this._AllowMultiScore; }
			set { this._AllowMultiScore = value; }
		}

		/// <summary>
		/// 【属性】图片(分类图片或分类Logo)
		/// </summary>
		public string Image
		{
			get { return this._Image; }
			set { this._Image = value; }
		}

		#endregion

		#region 方法

		/// <summary>
		/// 获取字段值的字符串表示形式。
		/// </summary>
		/// <returns>字段值的字符串表示形式。</returns>
		public new string ToString()
		{
			// Declared with new rather than override, so this text appears only when the call goes
			// through a NewsClassInfo-typed reference; through object, or in string concatenation,
			// the inherited Object.ToString runs instead. For a name of Sports the result is "ID =
			// ", the Guid in upper-case hex, then "; Name = Sports".
			return "ID = "+this.ID.ToString().ToUpper()+"; Name = "+this.Name;
		}

		/// <summary>
		/// 获取哈希代码。
		/// </summary>
		/// <returns>哈希代码。</returns>
		public override int GetHashCode()
		{
			// Depends only on the ID field, so two instances with the same ID hash alike whatever
			// their other values, and changing ID alters the hash of an object already stored as a
			// hash key.
			return this._ID.GetHashCode();
		}

		/// <summary>
		/// 克隆一个当前对象的封装。
		/// </summary>
		/// <returns>返回克隆的对象实例。</returns>
		public NewsClassInfo Clone()
		{
			// Built from the parameterless constructor, whose generated Guid is at once replaced
			// by this object's ID, so the copy has the same ID and hash code; strings are shared
			// by reference, which is enough because strings are immutable.
			NewsClassInfo newsClassInfo=new NewsClassInfo();
			newsClassInfo.ID=this.ID;
			newsClassInfo.ParentNewsClassID=this.ParentNewsClassID;
			newsClassInfo.SortIndex=this.SortIndex;
            newsClassInfo.Name = this.Name;
			newsClassInfo.NewWindow=this.NewWindow;
			newsClassInfo.Approve=this.Approve;
			newsClassInfo.Declaration=this.Declaration;
			newsClassInfo.URL=this.URL;
			newsClassInfo.Hidden=this.Hidden;
			newsClassInfo.ApproveReview=this.ApproveReview;
			newsClassInfo.AllowScore=this.AllowScore;
			newsClassInfo.AllowReview=this.AllowReview;
			newsClassInfo.AllowMultiScore=this.AllowMultiScore;
			newsClassInfo.Image=this.Image;
			return newsClassInfo;
		}

		/// <summary>
		/// 复制此要素的内容到目标要素。
		/// </summary>
		/// <param name="newsClassInfo">目标要素。</param>
		public void CopyTo(NewsClassInfo newsClassInfo)
		{
			// Each property is written only where it differs from the source, which leaves the
			// target with the same values as assigning all fourteen; strings compare by value with
			// ==. A null target throws NullReferenceException at this first comparison, before
			// anything is copied.
			if(newsClassInfo.ID!=this.ID) newsClassInfo.ID=this.ID;
			if(newsClassInfo.ParentNewsClassID!=this.ParentNewsClassID) newsClassInfo.ParentNewsClassID=this.ParentNewsClassID;
			if(newsClassInfo.SortIndex!=this.SortIndex) newsClassInfo.SortIndex=this.SortIndex;
            if (newsClassInfo.Name != this.Name) newsClassInfo.Name = this.Name;
            if (newsClassInfo.NewWindow != this.NewWindow) newsClassInfo.NewWindow = this.NewWindow;
			if(newsClassInfo.Approve!=this.Approve) newsClassInfo.Approve=this.Approve;
            if (newsClassInfo.Declaration != this.Declaration) newsClassInfo.Declaration = this.Declaration;
            if (newsClassInfo.URL != this.URL) newsClassInfo.URL = this.URL;
			if(newsClassInfo.Hidden!=this.Hidden) newsClassInfo.Hidden=this.Hidden;
			if(newsClassInfo.ApproveReview!=this.ApproveReview) newsClassInfo.ApproveReview=this.ApproveReview;
			if(newsClassInfo.AllowScore!=this.AllowScore) newsClassInfo.AllowScore=this.AllowScore;
			if(newsClassInfo.AllowReview!=this.AllowReview) newsClassInfo.AllowReview=this.AllowReview;
			if(newsClassInfo.AllowMultiScore!=this.AllowMultiScore) newsClassInfo.AllowMultiScore=this.AllowMultiScore;
			if(newsClassInfo.Image!=this.Image) newsClassInfo.Image=this.Image;
		}

		/// <summary>
		/// 复制要素内容到目标要素。
		/// </summary>
		/// <param name="a">源要素。</param>
		/// <param name="b">目标要素。</param>
		public static void Copy(NewsClassInfo a,NewsClassInfo b)
		{
			// Copies from a into b, so the source is the first argument; a null a or b throws
			// before any value changes.
			a.CopyTo(b);;
		}

		#endregion

	}
	#endregion
}
