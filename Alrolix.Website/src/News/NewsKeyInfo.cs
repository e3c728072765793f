using System;
using System.Data;

namespace Alrolix.Website.News
{
	#region NewsClass : 新闻关键词

	/// <summary>
	/// 新闻关键词的概念。
	/// </summary>
	public class NewsKeyInfo
	{
		/// <summary>
		/// ID。
		/// </summary>
		private Guid _ID;
		/// <summary>
		/// 新闻关键词名称。
		/// </summary>
		private string _KeyName;
		/// <summary>
		/// 新闻关键词链接地址。
		/// </summary>
		private string _KeyUrl;
		/// <summary>
		/// 新闻关键词声明。
		/// </summary>
		private string _Declaration;


		/// <summary>
		/// 构造方法。
		/// </summary>
		public NewsKeyInfo()
		{
		}

		/// <summary>
		/// 【构造方法】
		/// </summary>
		/// <param name="ID">ID。</param>
		/// <param name="KeyName">新闻关键词名称。</param>
		/// <param name="KeyUrl">新闻关键词链接地址。</param>
		/// <param name="Declaration">新闻关键词声明。</param>
		public NewsKeyInfo(Guid ID,string KeyName,string KeyUrl,string Declaration)
		{
			// Unlike NewsClassInfo there are no field defaults: the parameterless constructor
			// leaves ID as Guid.Empty and every string null.
			this._ID=ID;
			this._KeyName=KeyName;
			this._KeyUrl=KeyUrl;
			this._Declaration=Declaration;
		}


		/// <summary>
		/// ID。
		/// </summary>
		public Guid ID
		{
			get{return this._ID;}
			set{this._ID=value;}
		}
		/// <summary>
		/// 新闻关键词名称。
		/// </summary>
		public string KeyName
		{
			get{return this._KeyName;}
			set{this._KeyName=value;}
		}
		/// <summary>
		/// 新闻关键词链接地址。
		/// </summary>
		public string KeyUrl
		{
			get{return this._KeyUrl;}
			set{this._KeyUrl=value;}
		}
		/// <summary>
		/// 新闻关键词声明。
		/// </summary>
		public string Declaration
		{
			get{return this._Declaration;}
			set{this._Declaration=value;}
		}

		/// <summary>
		/// 获取字段值的字符串表示形式。
		/// </summary>
		/// <returns>字段值的字符串表示形式。</returns>
		public new string ToString()
		{
			// Hidden with new, not overridden, so only NewsKeyInfo-typed references call it; the
			// format is "ID = <upper-case GUID>; KeyName = <KeyName>".
			return "ID = "+this.ID.ToString().ToUpper()+"; KeyName = "+this.KeyName;
		}

		/// <summary>
		/// 获取此对象的哈希代码。
		/// </summary>
		/// <returns>此对象的哈希代码。</returns>
		public override int GetHashCode()
		{
			// Equal IDs give equal hashes regardless of name, link or declaration.
			return this._ID.GetHashCode();
		}

		/// <summary>
		/// 克隆一个当前对象的封装。
		/// </summary>
		/// <returns>返回克隆的对象实例。</returns>
		public NewsKeyInfo Clone()
		{
			NewsKeyInfo newsKeyInfo=new NewsKeyInfo();
			newsKeyInfo.ID=this.ID;
			newsKeyInfo.KeyName=this.KeyName;
			newsKeyInfo.KeyUrl=this.KeyUrl;
			newsKeyInfo.Declaration=this.Declaration;
			return newsKeyInfo;
		}

		/// <summary>
		/// 复制此要素的内容到目标要素。
		/// </summary>
		/// <param name="newsKeyInfo">目标要素。</param>
		public void CopyTo(NewsKeyInfo newsKeyInfo)
		{
			// Assigns only the fields that differ; the target ends up identical either way, and a
			// null target throws NullReferenceException.
			if(newsKeyInfo.ID!=this.ID) newsKeyInfo.ID=this.ID;
			if(newsKeyInfo.KeyName!=this.KeyName) newsKeyInfo.KeyName=this.KeyName;
			if(newsKeyInfo.KeyUrl!=this.KeyUrl) newsKeyInfo.KeyUrl=this.KeyUrl;
			if(newsKeyInfo.Declaration!=this.Declaration) newsKeyInfo.Declaration=this.Declaration;
		}

		/// <summary>
		/// 复制要素内容到目标要素。
		/// </summary>
		/// <param name="a">源要素。</param>
		/// <param name="b">目标要素。</param>
		public static void Copy(NewsKeyInfo a,NewsKeyInfo b)
		{
			a.CopyTo(b);;
		}

		/// <summary>
		/// 将新闻关键词集中转换为DataTable类型。
		/// </summary>
		/// <param name="newsKeyInfo">新闻关键词集合。</param>
		/// <returns></returns>
		public static DataTable ConvertToDataTable(NewsKeyInfo[] newsKeyInfo)
		{
			// Column names match the reader column names used in NewsKey, so the table lines up
			// with the stored procedure rows. An empty array yields a table with columns and no
			// rows; a null array throws NullReferenceException in the loop.
			DataTable dt=new DataTable("NewsKeyInfo");
			DataColumnCollection columns=dt.Columns;
			DataRow row;
			columns.AddRange(new DataColumn[]
				{
					new DataColumn("ID",typeof(System.Guid)),//ID
					new DataColumn("KeyName",typeof(string)),//新闻关键词名称
					new DataColumn("KeyUrl",typeof(string)),//新闻关键词链接地址
					new DataColumn("Declaration",typeof(string))//新闻关键词声明
				}
				);
			foreach(NewsKeyInfo info in newsKeyInfo)
			{
				row=dt.NewRow();
				row["ID"]=info.ID;
				row["KeyName"]=info.KeyName;
				row["KeyUrl"]=info.KeyUrl;
				row["Declaration"]=info.Declaration;
				dt.Rows.Add(row);
			}
			return dt;
		}

		/// <summary>
		/// 将新闻关键词集中转换为DataSet类型。
		/// </summary>
		/// <param name="newsKeyInfo">新闻关键词集合。</param>
		/// <returns></returns>
		public static DataSet ConvertToDataSet(NewsKeyInfo[] newsKeyInfo)
		{
			// The DataSet takes the same name as its single table, "NewsKeyInfo".
			DataTable dt=ConvertToDataTable(newsKeyInfo);
			DataSet ds=new DataSet("NewsKeyInfo");
			ds.Tables.Add(dt);
			return ds;
		}
	}
	#endregion
}
