/*
 * Holds one user group's record (a Guid, a name, a deletable flag, a description and a creation
 * time) and turns arrays of such records into DataTable or DataSet form. The Guid is the group's
 * identity throughout: hashing, copying and both ContainsGroup lookups go by it, never by name.
 * CopyTo overwrites every field of a target, ID included, so afterwards the two objects hash
 * alike. ConvertToDataSet only wraps the table built by ConvertToDataTable in a DataSet of the
 * same name.
 */
using System;
using System.Data;

namespace Alrolix.Website.User {
	/// <summary>
	/// 用户组信息类。
	/// </summary>
	public class GroupInfo {
		/// <summary>
		/// Each new instance gets its own Guid from Guid.NewGuid, so default-built groups differ in
		/// ID until one is set or copied over.
		/// </summary>
		private Guid _ID = Guid.NewGuid();
		/// <summary>
		/// 取得或设置：ID</summary>
		/// <value>取得或设置：ID</value>
		public Guid ID{
			get{return _ID;}
			set{_ID = value;}
		}
		/// <summary>
		/// String fields start non-null, so ToString and the DataTable rows get empty text rather
		/// than DBNull for unset values.
		/// </summary>
		private string _GroupName = "";
		/// <summary>
		/// 取得或设置：组名</summary>
		/// <value>取得或设置：组名</value>
		public string GroupName{
			get{return _GroupName;}
			set{_GroupName = value;}
		}
		private bool _AllowDelete = false;
		/// <summary>
		/// 取得或设置：允许删除该组</summary>
		/// <value>取得或设置：允许删除该组</value>
		public bool AllowDelete{
			get{return _AllowDelete;}
			set{_AllowDelete = value;}
		}
		private string _Declaration = "";
		/// <summary>
		/// 取得或设置：组说明</summary>
		/// <value>取得或设置：组说明</value>
		public string Declaration{
			get{return _Declaration;}
			set{_Declaration = value;}
		}
		/// <summary>
		/// Stamped when the object is built; the parameterless constructor keeps that moment, while
		/// the full constructor replaces it.
		/// </summary>
		private DateTime _CreateTime = DateTime.Now;
		/// <summary>
		/// 取得或设置：创建时间</summary>
		/// <value>取得或设置：创建时间</value>
		public DateTime CreateTime{
			get{return _CreateTime;}
			set{_CreateTime = value;}
		}


		#region 构造子
		/// <summary>
		/// 用户组信息类。
		/// </summary>
		public GroupInfo() {}
		/// <summary>
		/// 用户组信息类。
		/// </summary>
		/// <param name="ID">ID</param>
		/// <param name="GroupName">组名</param>
		/// <param name="AllowDelete">允许删除该组</param>
		/// <param name="Declaration">组说明</param>
		/// <param name="CreateTime">创建时间</param>
		public GroupInfo(Guid ID, string GroupName, bool AllowDelete, string Declaration, DateTime CreateTime) {
			this.ID = ID;							//取得或设置：ID
			this.GroupName = GroupName;			//取得或设置：组名
			this.AllowDelete = AllowDelete;			//取得或设置：允许删除该组
			this.Declaration = Declaration;			//取得或设置：组说明
			this.CreateTime = CreateTime;			//取得或设置：创建时间
		}
		#endregion
		/// <summary>
		/// 返回该对象的字符串表达形式。
		/// </summary>
		public string ToString() {
			return "ID = " + this.ID.ToString().ToUpper() + "; GroupName = " + this.GroupName;
		}
		/// <summary>
		/// 返回该对象的一个哈希码。
		/// </summary>
		public override int GetHashCode() {
			// Only the ID feeds the hash, so renaming a group or changing its other fields leaves
			// its hash unchanged.
			return this._ID.GetHashCode();
		}
		/// <summary>
		/// 复制属性值到另一个对象。
		/// </summary>
		/// <param name="groupInfo">目标对象。</param>
		public void CopyTo(GroupInfo groupInfo) {
			//复制用户组信息
			if (groupInfo.ID != this.ID) groupInfo.ID = this.ID;
			// Each field is compared and written only when it differs, which ends in the same
			// state as plain assignment; a null target throws NullReferenceException at the first
			// comparison.
			if (groupInfo.GroupName != this.GroupName) groupInfo.GroupName = this.GroupName;
			if (groupInfo.AllowDelete != this.AllowDelete) groupInfo.AllowDelete = this.AllowDelete;
			if (groupInfo.Declaration != this.Declaration) groupInfo.Declaration = this.Declaration;
			if (groupInfo.CreateTime != this.CreateTime) groupInfo.CreateTime = this.CreateTime;
		}
		/// <summary>
		/// 复制属性值到另一个对象。
		/// </summary>
		/// <param name="a">源对象。</param>
		/// <param name="b">目标对象。</param>
		public static void Copy(GroupInfo a, GroupInfo b) {
			// Values flow from a to b: b is overwritten, a is unchanged.
			a.CopyTo(b);
		}

		/// <summary>
		/// 将GroupInfo[]或GroupInfo转换为DataTable类型的对象，此操作也可用于制作DataTable结构。
		/// </summary>
		public static DataTable ConvertToDataTable(GroupInfo[] groupInfo) {
			// An empty array yields the five typed columns and no rows, which is how this builds a
			// bare schema; a null array throws once the foreach starts.
			DataTable dt = new DataTable("GroupInfo");

			//制作表结构；
			DataColumnCollection dcc = dt.Columns;
			dcc.AddRange(
				new DataColumn[] {
									 new DataColumn("ID", Type.GetType("System.Guid")),
									 new DataColumn("GroupName", Type.GetType("System.String")),
									 new DataColumn("AllowDelete", Type.GetType("System.Boolean")),
									 new DataColumn("Declaration", Type.GetType("System.String")),
									 new DataColumn("CreateTime", Type.GetType("System.DateTime")),
								 }
				);
			//录入数据
			DataRow dr;
			// Rows keep the array's order; a null element throws when its ID is read.
			foreach (GroupInfo _groupInfo in groupInfo) {
				dr = dt.NewRow();
				//ID
				dr["ID"]=_groupInfo.ID;
				//组名
				dr["GroupName"]=_groupInfo.GroupName;
				//允许删除该组
				dr["AllowDelete"]=_groupInfo.AllowDelete;
				//组说明
				dr["Declaration"]=_groupInfo.Declaration;
				//创建时间
				dr["CreateTime"]=_groupInfo.CreateTime;

				dt.Rows.Add(dr);
			}
			return dt;
		}
		/// <summary>
		/// 将GroupInfo[]或GroupInfo转换为DataSet类型的对象
		/// </summary>
		/// <param name="groupInfo">待转换的数据。</param>
		public static DataSet ConvertToDataSet(GroupInfo[] groupInfo) {
			DataTable dt = ConvertToDataTable(groupInfo);
			DataSet ds = new DataSet("GroupInfo");
			ds.Tables.Add(dt);
			return ds;
		}

		/// <summary>
		/// 确定该集合是否包含某组。
		/// <param name="ID">确定是否包含具有此ID的组。</param>
		/// </summary>
		public static bool ContainsGroup(Guid ID, GroupInfo[] GroupList) {
			// Linear scan that returns at the first matching ID; an empty list gives false.
			foreach (GroupInfo _group in GroupList) {
				if(_group.ID == ID) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// 确定该集合是否包含某组。
		/// <param name="Group">确定是否包含具有此ID的组。</param>
		/// </summary>
		public static bool ContainsGroup(GroupInfo Group, GroupInfo[] GroupList) {
			// The ID is read before scanning, so a null Group throws even when the list is empty.
			Guid ID = Group.ID;
			foreach (GroupInfo _group in GroupList) {
				if(_group.ID == ID) {
					return true;
				}
			}
			return false;
		}
	}
}
