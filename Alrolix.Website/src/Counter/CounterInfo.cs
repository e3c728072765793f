/*
 * Holds one counter's identifier, name and site address, and turns an array of these records into
 * ADO.NET tables. ConvertToDataSet calls ConvertToDataTable and wraps the single table it returns
 * in a DataSet of the same name. Either result gives one row per record, in array order, for
 * callers that bind to or serialize tables.
 */
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Alrolix.Website.Counter
{
	/// <summary>
	/// CounterInfo 的摘要说明
	/// </summary>
	public class CounterInfo
	{
		/// <summary>
		/// The defaults of 0 and empty strings mean an instance from the parameterless constructor
		/// starts with no null values. The setters accept null without any check.
		/// </summary>
		private int _CounterId = 0;
		/// <summary>
		/// 统计ID
		/// </summary>
		public int CounterId
		{
			get { return _CounterId; }
			set { _CounterId = value; }
		}
		private string _CounterName = "";
		/// <summary>
		/// 统计名称
		/// </summary>
		public string CounterName
		{
			get { return _CounterName; }
			set { _CounterName = value; }
		}

		private string _SiteUrl = "";
		/// <summary>
		/// 网站域名地址
		/// </summary>
		public string SiteUrl
		{
			get { return _SiteUrl; }
			set { _SiteUrl = value; }
		}

		/// <summary>
		/// 初始化。
		/// </summary>
		public CounterInfo()
		{
		}

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="CounterId">统计ID</param>
		/// <param name="CounterName">统计名称</param>
		/// <param name="SiteUrl">网站域名地址</param>
		public CounterInfo(int CounterId,
			string CounterName,
			string SiteUrl)
		{
			this.CounterId = CounterId;
			this.CounterName = CounterName;
			this.SiteUrl = SiteUrl;
		}

		/// <summary>
		/// 将CounterInfo转换成DataTable。
		/// </summary>
		/// <param name="siteInfo">统计信息数组。</param>
		/// <returns>返回一个结果集。</returns>
		public static DataTable ConvertToDataTable(CounterInfo[] siteInfo)
		{
			//构造表的列。
			DataTable dt = new DataTable("CounterInfo");//指定表名称。
			DataColumnCollection cols = dt.Columns;
			// Column names match the property names and each column is typed. The row assignments
			// below index by these same strings, so renaming a column means renaming its
			// assignment too.
			cols.AddRange(new DataColumn[]{
											  new DataColumn("CounterId",typeof(int))
											  ,new DataColumn("CounterName",typeof(string))
											  ,new DataColumn("SiteUrl",typeof(string))
										  });

			//将各项数据添加到表中。
			DataRow dr;
			// An empty array yields a table with the three columns and no rows. A null array, or a
			// null element, throws NullReferenceException when it is read.
			foreach (CounterInfo si in siteInfo)
			{
				dr = dt.NewRow();
				dr["CounterId"] = si.CounterId;
				dr["CounterName"] = si.CounterName;
				dr["SiteUrl"] = si.SiteUrl;
				dt.Rows.Add(dr);
			}
			// Every value was copied into its row, so later changes to the CounterInfo objects do
			// not reach the returned table.
			return dt;
		}

		/// <summary>
		/// 转成数据集
		/// </summary>
		public static DataSet ConvertToDataSet(CounterInfo[] siteInfo)
		{
			//构造表的列。
			DataTable dt = ConvertToDataTable(siteInfo);

			//将表添加到Dataset对象中。
			DataSet ds = new DataSet("CounterInfo");
			ds.Tables.Add(dt);
			return ds;
		}
	}
}
