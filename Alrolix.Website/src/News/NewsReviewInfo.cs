/*
 * Holds one news review as plain properties with defaults; a new instance gets a fresh Guid ID and
 * the current local time. NewsReview builds each returned row through the nine-argument
 * constructor. Clone, CopyTo and Copy move values between instances, and ConvertToDataTable and
 * ConvertToDataSet turn an array of reviews into ADO.NET tables.
 */
using System;
using System.Data;

namespace Alrolix.Website.News
{
    /// <summary>
    /// 新闻评论信息。
    /// </summary>
    public class NewsReviewInfo
    {

        #region 属性

        #region ID

        /// <summary>
        /// ID。新闻评论ID。用于评论新闻。
        /// </summary>
        public Guid ID
        {
            set
            {
                this._ID = value;
            }
            get
            {
                return this._ID;
            }
        }
        /// <summary>
        /// Each instance starts with a new random Guid, so an object from the parameterless
        /// constructor already has its own ID. The nine-argument constructor and Clone overwrite
        /// it.
        /// </summary>
        private Guid _ID = Guid.NewGuid();
        #endregion
        #region NewsID
        /// <summary>
        /// 新闻ID。被评论的新闻ID。
        /// </summary>
        public Guid NewsID
        {
            set
            {
                this._NewsID = value;
            }
            get
            {
                return this._NewsID;
            }
        }
        private Guid _NewsID = Guid.Empty;
        #endregion
        #region NewsClassID
        /// <summary>
        /// 新闻类ID。新闻评论所属的新闻类ID。
        /// </summary>
        public Guid NewsClassID
        {
            set
            {
                this._NewsClassID = value;
            }
            get
            {
                return this._NewsClassID;
            }
        }
        private Guid _NewsClassID = Guid.Empty;
        #endregion

        #region CreatorIP
        /// <summary>
        /// 新闻发布者IP。发表评论的IP地址。
        /// </summary>
        public System.Net.IPAddress CreatorIP
        {
            set
            {
                // Stores a new IPAddress parsed from the text of the given one, so this object
                // never shares the caller's instance. A null value throws NullReferenceException,
                // also through the constructor and Clone.
                this._CreatorIP = System.Net.IPAddress.Parse(value.ToString());
            }
            get
            {
                return this._CreatorIP;
            }
        }
        private System.Net.IPAddress _CreatorIP = System.Net.IPAddress.None;
        #endregion
        #region CreatorID
        /// <summary>
        /// 新闻发布者ID。
        /// </summary>
        public Guid CreatorID
        {
            set
            {
                this._CreatorID = value;
            }
            get
            {
                return this._CreatorID;
            }
        }
        private Guid _CreatorID = Guid.Empty;
        #endregion
        #region Creator
        /// <summary>
        /// 新闻发布者。匿名发布者的名字，如果用户已经登陆此项将被忽略。
        /// </summary>
        public string Creator
        {
            set
            {
                this._Creator = value;
            }
            get
            {
                return this._Creator;
            }
        }
        /// <summary>
        /// Creator and Body default to empty strings, not null.
        /// </summary>
        private string _Creator = "";
        #endregion
        #region Body
        /// <summary>
        /// 主体内容。
        /// </summary>
        public string Body
        {
            set
            {
                this._Body = value;
            }
            get
            {
                return this._Body;
            }
        }
        private string _Body = "";
        #endregion
        #region CreateTime
        /// <summary>
        /// 创建时间。评论新闻的时间。
        /// </summary>
        public DateTime CreateTime
        {
            set
            {
                this._CreateTime = value;
            }
            get
            {
                return this._CreateTime;
            }
        }
        /// <summary>
        /// Taken in local time when the object is created, not when it is stored.
        /// </summary>
        private DateTime _CreateTime = DateTime.Now;
        #endregion
        #region Approved
        /// <summary>
        /// 审核状态。评论的审核状态。只有经过审核的评论才会显示到前台。
        /// </summary>
        public bool Approved
        {
            set
            {
                this._Approved = value;
            }
            get
            {
                return this._Approved;
            }
        }
        /// <summary>
        /// A new review starts unapproved.
        /// </summary>
        private bool _Approved = false;
        #endregion
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数。创建一个新的记录对象。
        /// </summary>
        public NewsReviewInfo() { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ID">ID。新闻评论ID。用于评论新闻。</param>
        /// <param name="NewsID">新闻ID。被评论的新闻ID。</param>
        /// <param name="NewsClassID">新闻类ID。新闻评论所属的新闻类ID。</param>
        /// <param name="Body">主体内容</param>
        /// <param name="CreatorIP">新闻发布者IP。发表评论的IP地址。</param>
        /// <param name="CreatorID">新闻发布者ID。</param>
        /// <param name="Creator">新闻发布者。匿名发布者的名字，如果用户已经登陆此项将被忽略。</param>
        /// <param name="CreateTime">创建时间。评论新闻的时间。</param>
        /// <param name="Approved">审核状态。评论的审核状态。只有经过审核的评论才会显示到前台。</param>
        public NewsReviewInfo(Guid ID, Guid NewsID, Guid NewsClassID, string Body, System.Net.IPAddress CreatorIP, Guid CreatorID, string Creator, DateTime CreateTime, bool Approved)
        {
            // The assignments go through the property setters, so CreatorIP is copied by parsing
            // and the random default ID is replaced.
            this.ID = ID;
            this.NewsID = NewsID;
            this.NewsClassID = NewsClassID;
            this.Body = Body;
            this.CreatorIP = CreatorIP;
            this.CreatorID = CreatorID;
            this.Creator = Creator;
            this.CreateTime = CreateTime;
            this.Approved = Approved;
        }
        #endregion

        /// <summary>
        /// Declared with new rather than override. Only calls through a NewsReviewInfo-typed
        /// reference return "ID = " plus the upper-case Guid; calls through object, string
        /// concatenation or data binding use Object.ToString.
        /// </summary>
        public new string ToString()
        {
            return "ID = " + ID.ToString().ToUpper();
        }
        /// <summary>
        /// The hash depends on _ID alone, so two instances with the same ID hash alike whatever
        /// their other values.
        /// </summary>
        public override int GetHashCode()
        {
            return _ID.GetHashCode();
        }

        #region 克隆自己
        /// <summary>
        /// 克隆自己
        /// </summary>
        /// <returns>返回一个自己的克隆对象</returns>
        public NewsReviewInfo Clone()
        {
            // The parameterless constructor makes a Guid and a timestamp that the copies below
            // overwrite.
            NewsReviewInfo nNewsReviewInfo = new NewsReviewInfo();
            nNewsReviewInfo.ID = this.ID;
            nNewsReviewInfo.NewsClassID = this.NewsClassID;
            nNewsReviewInfo.NewsID = this.NewsID;
            nNewsReviewInfo.Body = this.Body;
            // Going through the setter gives the clone its own IPAddress object. Strings are
            // immutable, so sharing them does not tie the two objects together.
            nNewsReviewInfo.CreatorIP = this.CreatorIP;
            nNewsReviewInfo.CreatorID = this.CreatorID;
            nNewsReviewInfo.Creator = this.Creator;
            nNewsReviewInfo.CreateTime = this.CreateTime;
            nNewsReviewInfo.Approved = this.Approved;
            return nNewsReviewInfo;
        }
        #endregion
        #region 复制到另外一个地方
        /// <summary>
        /// 将自己的数据复制到另外一个NewsReviewInfo对象所实例化的内存空间。
        /// </summary>
        /// <param name="newsReviewInfo">要复制的新闻评论对象。</param>
        public void CopyTo(NewsReviewInfo newsReviewInfo)
        {
            // Copies every value from this object into the target, assigning only where the two
            // differ. A null target throws NullReferenceException at the first comparison.
            if (newsReviewInfo.ID != this.ID)
            {
                newsReviewInfo.ID = this.ID;
            }
            if (newsReviewInfo.NewsID != this.NewsID)
            {
                newsReviewInfo.NewsID = this.NewsID;
            }
            if (newsReviewInfo.NewsClassID != this.NewsClassID)
            {
                newsReviewInfo.NewsClassID = this.NewsClassID;
            }
            if (newsReviewInfo.Body != this.Body)
            {
                newsReviewInfo.Body = this.Body;
            }
            if (newsReviewInfo.CreatorIP != this.CreatorIP)
            {
                newsReviewInfo.CreatorIP = this.CreatorIP;
            }
            if (newsReviewInfo.CreatorID != this.CreatorID)
            {
                newsReviewInfo.CreatorID = this.CreatorID;
            }
            if (newsReviewInfo.Creator != this.Creator)
            {
                newsReviewInfo.Creator = this.Creator;
            }
            if (newsReviewInfo.CreateTime != this.CreateTime)
            {
                newsReviewInfo.CreateTime = this.CreateTime;
            }
            if (newsReviewInfo.Approved != this.Approved)
            {
                newsReviewInfo.Approved = this.Approved;
            }
        }
        #endregion
        /// <summary>
        /// Copies a's values into b, including the ID; a itself is left unchanged.
        /// </summary>
        public static void Copy(NewsReviewInfo a, NewsReviewInfo b)
        {
            a.CopyTo(b);
        }
        #region 处理对象
        #region ConvertToDataTable
        /// <summary>
        /// 将记录数组转换为DataTable
        /// </summary>
        /// <param name="newsReviewInfo">要处理的记录数组</param>
        /// <returns>返回一个<see cref="DataTable">DataTable</see></returns>
        public static DataTable ConvertToDataTable(NewsReviewInfo[] newsReviewInfo)
        {
            // Builds a table named NewsReviewInfo with nine typed columns; CreatorIP is stored as
            // an IPAddress object, not as text.
            DataTable oDataTable = new DataTable("NewsReviewInfo");
            DataColumnCollection oColumns = oDataTable.Columns;
            DataColumn[] oDataColumns = {
                new DataColumn("ID", typeof(Guid)),
                new DataColumn("NewsID", typeof(Guid)),
                new DataColumn("NewsClassID", typeof(Guid)),
                new DataColumn("CreatorIP", typeof(System.Net.IPAddress)),
                new DataColumn("CreatorID", typeof(Guid)),
                new DataColumn("Creator", typeof(string)),
                new DataColumn("Body", typeof(string)),
                new DataColumn("CreateTime", typeof(DateTime)),
                new DataColumn("Approved", typeof(bool))};
            oColumns.AddRange(oDataColumns);
            DataRow oDataRow = null;
            // An empty array gives the columns with no rows; a null array throws
            // NullReferenceException here.
            foreach (NewsReviewInfo oNewsReviewInfo in newsReviewInfo)
            {
                oDataRow = oDataTable.NewRow();
                oDataRow["ID"] = oNewsReviewInfo.ID;
                oDataRow["NewsID"] = oNewsReviewInfo.NewsID;
                oDataRow["NewsClassID"] = oNewsReviewInfo.NewsClassID;
                oDataRow["CreatorIP"] = oNewsReviewInfo.CreatorIP;
                oDataRow["CreatorID"] = oNewsReviewInfo.CreatorID;
                oDataRow["Creator"] = oNewsReviewInfo.Creator;
                oDataRow["Body"] = oNewsReviewInfo.Body;
                oDataRow["CreateTime"] = oNewsReviewInfo.CreateTime;
                oDataRow["Approved"] = oNewsReviewInfo.Approved;
                // Rows are added in the same order as the array.
                oDataTable.Rows.Add(oDataRow);
            }
            return oDataTable;
        }
        #endregion
        #region ConvertToDataSet
        /// <summary>
        /// 将记录数组转换为DataSet
        /// </summary>
        /// <param name="newsReviewInfo">要处理的记录数组</param>
        /// <returns>返回一个<see cref="DataSet">DataSet</see></returns>
        public static DataSet ConvertToDataSet(NewsReviewInfo[] newsReviewInfo)
        {
            // The DataSet holds only this one table and takes the same name.
            DataTable NewsReviewTable = ConvertToDataTable(newsReviewInfo);
            DataSet oDataSet = new DataSet("NewsReviewInfo");
            oDataSet.Tables.Add(NewsReviewTable);
            return oDataSet;
        }
        #endregion
        #endregion
    }
}
