using System;

namespace Alrolix.Website.News
{
	#region NewsClassSecurity : 新闻分类的权限。


	/// <summary>
	/// 新闻分类的权限。
	/// </summary>
	public class NewsClassSecurityInfo
	{
		#region 字段

		/// <summary>
		/// 【字段】ID。
		/// </summary>
        private Guid _ID = Guid.NewGuid();
		/// <summary>
		/// 【字段】所属的新闻分类ID。
		/// </summary>
        private Guid _NewsClassID = Guid.Empty;
		/// <summary>
		/// 【字段】用户ID。
		/// </summary>
        private Guid _MemberID = Guid.Empty;
		/// <summary>
		/// 【字段】所有权限。
		/// </summary>
		public bool AllSecurity=false;
		/// <summary>
		/// 【字段】列出分类下的新闻。
		/// </summary>
		public bool ListNews=false;
		/// <summary>
		/// 【字段】阅读新闻
		/// </summary>
		public bool ReadNews=false;
		/// <summary>
		/// 【字段】发表新闻。
		/// </summary>
		public bool CreateNews=false;
		/// <summary>
		/// 【字段】修改新闻内容。
		/// </summary>
		public bool ModifyNews=false;
		/// <summary>
		/// 【字段】删除新闻。
		/// </summary>
		public bool DeleteNews=false;
		/// <summary>
		/// 【字段】审核新闻。
		/// </summary>
		public bool VerifyNews=false;
		/// <summary>
		/// 【字段】给新闻打分。
		/// </summary>
		public bool SetNewsScore=false;
		/// <summary>
		/// 【字段】列出分类。
		/// </summary>
		public bool ListClass=false;
		/// <summary>
		/// 【字段】创建子分类。
		/// </summary>
		public bool CreateClass=false;
		/// <summary>
		/// 【字段】删除子分类和新闻。
		/// </summary>
		public bool DeleteSubClassAndNews=false;
		/// <summary>
		/// 【字段】删除新闻分类。
		/// </summary>
		public bool DeleteClass=false;
		/// <summary>
		/// 【字段】读取分类的权限。
		/// </summary>
		public bool ReadClassSecurity=false;
		/// <summary>
		/// 【字段】修改分类的权限。
		/// </summary>
		public bool ChangeClassSecurity=false;
		/// <summary>
		/// 【字段】列出其它用户发表的新闻。
		/// </summary>
		public bool ListOtherNews=false;
		/// <summary>
		/// 【字段】阅读其它用户发表的新闻。
		/// </summary>
		public bool ReadOtherNews=false;
		/// <summary>
		/// 【字段】修改其它用户发表的新闻内容。
		/// </summary>
		public bool ModifyOtherNews=false;
		/// <summary>
		/// 【字段】删除其它用户发表的新闻。
		/// </summary>
		public bool DeleteOtherNews=false;

		#endregion

		#region 构造方法

		/// <summary>
		/// 【构造方法】
		/// </summary>
		public NewsClassSecurityInfo()
		{
		}

		/// <summary>
		/// 【构造方法】
		/// </summary>
		/// <param name="ID">ID。</param>
		/// <param name="NewsClassID">所属的新闻分类ID。</param>
		/// <param name="MemberID">用户ID。</param>
		/// <param name="AllSecurity">所有权限。</param>
		/// <param name="ListNews">列出分类下的新闻。</param>
		/// <param name="ReadNews">阅读新闻。</param>
		/// <param name="CreateNews">发表新闻。</param>
		/// <param name="ModifyNews">修改新闻内容。</param>
		/// <param name="DeleteNews">删除新闻。</param>
		/// <param name="VerifyNews">审核新闻。</param>
		/// <param name="SetNewsScore">给新闻打分。</param>
		/// <param name="ListClass">列出分类。</param>
		/// <param name="CreateClass">创建子分类。</param>
		/// <param name="DeleteSubClassAndNews">删除子分类和新闻。</param>
		/// <param name="DeleteClass">删除新闻分类。</param>
		/// <param name="ReadClassSecurity">读取分类的权限。</param>
		/// <param name="ChangeClassSecurity">修改分类的权限。</param>
		/// <param name="ListOtherNews">列出其它用户发表的新闻。</param>
		/// <param name="ReadOtherNews">阅读其它用户发表的新闻。</param>
		/// <param name="ModifyOtherNews">修改其它用户发表的新闻内容。</param>
		/// <param name="DeleteOtherNews">删除其它用户发表的新闻。</param>
		public NewsClassSecurityInfo(Guid ID, Guid NewsClassID, Guid MemberID, bool AllSecurity,
			bool ListNews, bool ReadNews, bool CreateNews, bool ModifyNews, bool DeleteNews, bool VerifyNews, bool SetNewsScore,
			bool ListClass, bool CreateClass, bool DeleteSubClassAndNews, bool DeleteClass, bool ReadClassSecurity, bool ChangeClassSecurity,
			bool ListOtherNews, bool ReadOtherNews, bool ModifyOtherNews, bool DeleteOtherNews)
		{
			// Twenty-one positional arguments, eighteen of them bool; swapping two flags at a call
			// site still compiles, so keep callers in this exact order.
			this.ID = ID;
			this.NewsClassID = NewsClassID;
			this.MemberID = MemberID;
			// The flags are public fields with false defaults, so a default-constructed instance
			// grants nothing until each flag is set.
			this.AllSecurity=AllSecurity;
			this.ListNews=ListNews;
			this.ReadNews=ReadNews;
			this.CreateNews=CreateNews;
			this.ModifyNews=ModifyNews;
			this.DeleteNews=DeleteNews;
			this.VerifyNews=VerifyNews;
			this.SetNewsScore=SetNewsScore;
			this.ListClass=ListClass;
			this.CreateClass=CreateClass;
			this.DeleteSubClassAndNews=DeleteSubClassAndNews;
			this.DeleteClass=DeleteClass;
			this.ReadClassSecurity=ReadClassSecurity;
			this.ChangeClassSecurity=ChangeClassSecurity;
			this.ListOtherNews=ListOtherNews;
			this.ReadOtherNews=ReadOtherNews;
			this.ModifyOtherNews=ModifyOtherNews;
			this.DeleteOtherNews=DeleteOtherNews;
		}

		#endregion

		#region 属性

		/// <summary>
		/// ID。
		/// </summary>
        public Guid ID
		{
			// Defaults to a fresh Guid per instance, while NewsClassID and MemberID start as
			// Guid.Empty and must be set before use.
			get { return this._ID; }
			set { this._ID = value; }
		}

		/// <summary>
		/// 【属性】所属的新闻分类ID。
		/// </summary>
        public Guid NewsClassID
		{
			get { return this._NewsClassID; }
			set { this._NewsClassID = value; }
		}

		/// <summary>
		/// 【属性】用户ID。
		/// </summary>
        public Guid MemberID
		{
			get { return this._MemberID; }
			set { this._MemberID = value; }
		}

		#endregion

		#region 方法

		/// <summary>
		/// 获取哈希代码。
		/// </summary>
		/// <returns>哈希代码。</returns>
		public override int GetHashCode()
		{
			// The hash is taken from ID only, so two permission records for the same class and
			// member but with different IDs hash differently.
			return this._ID.GetHashCode();
		}
		#endregion
	}
	#endregion
}
