/*
 * Holds one file category row as public fields. ID, ParentID, OwnerID, Name and CreateTime are set
 * through the five-argument constructor, or left at their defaults by the empty one. Static
 * helpers turn arrays of these objects into a DataTable or a DataSet.
 */
using System;
using System.Data;

namespace Alrolix.Website.Files
{
	/// <summary>
	/// 附件类别信息
	/// </summary>
	public class FileClassInfo
	{
		public FileClassInfo(){}

		/// <summary>
		/// 附件类别信息
		/// </summary>
		/// <param name="ID">附件类别ID</param>
		/// <param name="ParentID">父级文件类别ID</param>
		/// <param name="OwnerID">文件类别所有者</param>
		/// <param name="Name">文件类别名</param>
		/// <param name="CreateTime">创建日期和时间</param>
		public FileClassInfo(Guid ID,Guid ParentID,Guid OwnerID,string Name,DateTime CreateTime)
		{
			this.ID=ID;
			this.ParentID=ParentID;
			this.OwnerID=OwnerID;
			this.Name=Name;
			this.CreateTime=CreateTime;
		}

		/// <summary>
		/// 附件类别ID
		/// </summary>
		public Guid ID;
		/// <summary>
		/// 父级文件类别ID
		/// </summary>
		public Guid ParentID;
		/// <summary>
		/// 文件类别所有者（用户ID）
		/// </summary>
		public Guid OwnerID;
		/// <summary>
		/// 文件类别名
		/// </summary>
		public string Name;
		/// <summary>
		/// 创建日期和时间
		/// </summary>
		public DateTime CreateTime;

		/// <summary>
		/// 把文件类别信息转换为其表现形式.
		/// </summary>
		/// <param name="fileClassInfo">要转换的对象数组。</param>
		/// <returns>文件类别信息表现形式.</returns>
		public static System.Data.DataTable ConvertToDataTable(FileClassInfo[] fileClassInfo)
		{
			System.Data.DataTable Table=new System.Data.DataTable("FileClassInfo");
			System.Data.DataColumnCollection Columns=Table.Columns;
			// Columns match the fields in name and type, in constructor order, so rows read back
			// with the same names FileClass uses for database rows.
			Columns.AddRange
				(new	System.Data.DataColumn[]
				{
					new System.Data.DataColumn("ID",typeof(System.Guid)),
					new System.Data.DataColumn("ParentID",typeof(System.Guid)),
					new System.Data.DataColumn("OwnerID",typeof(System.Guid)),
					new System.Data.DataColumn("Name",typeof(string)),
					new System.Data.DataColumn("CreateTime",typeof(System.DateTime))
				}
				);
			System.Data.DataRow Row;
			// One row is added per element, in array order, and an empty array yields a table with
			// columns and no rows. The array and its elements must not be null.
			foreach(FileClassInfo f in fileClassInfo)
			{
				Row=Table.NewRow();
				Row["ID"]=f.ID;
				Row["ParentID"]=f.ParentID;
				Row["OwnerID"]=f.OwnerID;
				Row["Name"]=f.Name;
				Row["CreateTime"]=f.CreateTime;
				Table.Rows.Add(Row);
			}
			return Table;
		}

		/// <summary>
		/// 把文件类别信息转换为其表现形式.
		/// </summary>
		/// <param name="fileClassInfo">要转换的对象数组。</param>
		/// <returns>文件类别信息表现形式.</returns>
		public static System.Data.DataSet ConvertToDataSet(FileClassInfo[] fileClassInfo)
		{
			// Wraps the table from ConvertToDataTable in a DataSet, also named FileClassInfo, that
			// holds only that one table.
			System.Data.DataTable Table= ConvertToDataTable(fileClassInfo);
			System.Data.DataSet DataSet = new System.Data.DataSet("FileClassInfo");
			DataSet.Tables.Add(Table);
			return DataSet;
		}
	}
}
