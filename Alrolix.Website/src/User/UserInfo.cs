/*
 * Holds one user's account record and exports arrays of such records as a DataTable or DataSet.
 * The Guid ID is the user's identity: it alone feeds GetHashCode, and UserAssembly's Contains,
 * IndexOf and Remove match on it, while UserAssembly's AllowAdd also refuses a second user whose
 * UserName matches after ToUpper. IsOnline is not stored but worked out on every read from
 * LastRefreshTime and User.OnlineOutTime. CopyTo overwrites all twelve stored fields of a target,
 * ID included, and ConvertToDataTable adds IsOnline as a thirteenth column evaluated during
 * conversion.
 */
using System;
using System.Data;

namespace Alrolix.Website.User {
	/// <summary>
	/// 用户信息类。
	/// </summary>
	public class UserInfo {
		/// <summary>
		/// Each new instance gets its own Guid, so two users built with the parameterless
		/// constructor differ in ID until one is assigned.
		/// </summary>
		private Guid _ID = Guid.NewGuid();
		/// <summary>
		/// 取得或设置：用户</summary>
		/// <value>取得或设置：用户</value>
		public Guid ID {
			get{return _ID;}
			set{_ID = value;}
		}
		private string _UserName = "";
		/// <summary>
		/// 取得或设置：用户名</summary>
		/// <value>取得或设置：用户名</value>
		public string UserName {
			get{return _UserName;}
			set{_UserName = value;}
		}
		private string _UserPassword = "";
		/// <summary>
		/// 取得或设置：登录密码</summary>
		/// <value>取得或设置：登录密码</value>
		public string UserPassword {
			get{return _UserPassword;}
			set{_UserPassword = value;}
		}
		private bool _IsDisable = false;
		/// <summary>
		/// 取得或设置：禁用状体</summary>
		/// <value>取得或设置：禁用状体</value>
		public bool IsDisable {
			get{return _IsDisable;}
			set{_IsDisable = value;}
		}
		/// <summary>
		/// All three time fields default to the moment of construction, so a freshly built user
		/// reads as online until User.OnlineOutTime has passed, provided that span is positive.
		/// </summary>
		private DateTime _RegisterTime = DateTime.Now;
		/// <summary>
		/// 取得或设置：注册时间</summary>
		/// <value>取得或设置：注册时间</value>
		public DateTime RegisterTime {
			get{return _RegisterTime;}
			set{_RegisterTime = value;}
		}
		private DateTime _LastLoginTime = DateTime.Now;
		/// <summary>
		/// 取得或设置：最后登录时间</summary>
		/// <value>取得或设置：最后登录时间</value>
		public DateTime LastLoginTime {
			get{return _LastLoginTime;}
			set{_LastLoginTime = value;}
		}
		/// <summary>
		/// The only input to IsOnline; nothing in this class updates it, so callers must keep
		/// setting it for the online status to stay current.
		/// </summary>
		private DateTime _LastRefreshTime = DateTime.Now;
		/// <summary>
		/// 取得或设置：最后刷新时间，该时间每隔30秒会刷新一次。</summary>
		/// <value>取得或设置：最后刷新时间，该时间每隔30秒会刷新一次。</value>
		public DateTime LastRefreshTime {
			get{return _LastRefreshTime;}
			set{_LastRefreshTime = value;}
		}
		private string _Name = "";
		/// <summary>
		/// 取得或设置：姓名</summary>
		/// <value>取得或设置：姓名</value>
		public string Name {
			get{return _Name;}
			set{_Name = value;}
		}
		private string _Company = "";
		/// <summary>
		/// 取得或设置：所属公司</summary>
		/// <value>取得或设置：所属公司</value>
		public string Company {
			get{return _Company;}
			set{_Company = value;}
		}
		private string _Email = "";
		/// <summary>
		/// 取得或设置：电子邮箱</summary>
		/// <value>取得或设置：电子邮箱</value>
		public string Email {
			get{return _Email;}
			set{_Email = value;}
		}
		/// <summary>
		/// 取得：是否在线 - 当前时间与在线刷新时间在一定时间内。</summary>
		/// <value>取得：是否在线 - 当前时间与在线刷新时间在一定时间内。</value>
		public bool IsOnline {
			get{			
				// Strict less-than: a gap exactly equal to OnlineOutTime counts as offline. A
				// LastRefreshTime later than DateTime.Now gives a negative gap, which reads as
				// online.
				if ((DateTime.Now - this.LastRefreshTime) < User.OnlineOutTime) {
					return true;
				}
				return false;
			}
		}
		private string _Question = "";
		/// <summary>
		/// 取得或设置：提示问题</summary>
		/// <value>取得或设置：提示问题</value>
		public string Question {
			get{return _Question;}
			set{_Question = value;}
		}
		private string _Answer = "";
		/// <summary>
		/// 取得或设置：提示答案</summary>
		/// <value>取得或设置：提示答案</value>
		public string Answer {
			get{return _Answer;}
			set{_Answer = value;}
		}
		#region 构造子
		/// <summary>
		/// 用户信息类。
		/// </summary>
		public UserInfo() {}
		/// <summary>
		/// 用户信息类。
		/// </summary>
		/// <param name="ID">用户</param>
		/// <param name="UserName">用户名</param>
		/// <param name="UserPassword">登录密码</param>
		/// <param name="IsDisable">禁用状体</param>
		/// <param name="RegisterTime">注册时间</param>
		/// <param name="LastLoginTime">最后登录时间</param>
		/// <param name="LastRefreshTime">最后刷新时间</param>
		/// <param name="Name">姓名</param>
		/// <param name="Company">所属公司</param>
		/// <param name="Email">电子邮箱</param>
		/// <param name="Question">提示问题</param>
		/// <param name="Answer">提示答案</param>
		public UserInfo(Guid ID, string UserName, string UserPassword, bool IsDisable, DateTime RegisterTime, DateTime LastLoginTime, DateTime LastRefreshTime, string Name, string Company, string Email, string Question, string Answer) {
			// Assigning through the properties replaces every default, including the Guid made at
			// field initialisation and the three construction-time stamps.
			this.ID = ID;
			this.UserName = UserName;
			this.UserPassword = UserPassword;
			this.IsDisable = IsDisable;
			this.RegisterTime = RegisterTime;
			this.LastLoginTime = LastLoginTime;
			this.LastRefreshTime = LastRefreshTime;
			this.Name = Name;
			this.Company = Company;
			this.Email = Email;
			this.Question = Question;
			this.Answer = Answer;
		}
		#endregion
		/// <summary>
		/// 返回该对象的一个字符串表示形式。
		/// </summary>
		public string ToString() {
			return "ID = " + this.ID.ToString().ToUpper() + "; UserName = " + this.UserName;
		}
		/// <summary>
		/// 返回该对象的一个哈希码。
		/// </summary>
		public override int GetHashCode() {
			// Hash depends on ID only, matching how UserAssembly identifies users;
			// UserAssembly.GetHashCode XORs these values together.
			return this._ID.GetHashCode();
		}
		/// <summary>
		/// 复制属性值到另一个用户对象。
		/// </summary>
		/// <param name="userInfo">接收属性值的用户对象。</param>
		public void CopyTo(UserInfo userInfo) {
			//复制用户信息
			if (userInfo.ID != this.ID) userInfo.ID = this.ID;
			// Each field is compared and written only when it differs, ending in the same state as
			// plain assignment; string fields compare by value with ==, and a null target throws
			// at the first comparison.
			if (userInfo.UserName != this.UserName) userInfo.UserName = this.UserName;
			if (userInfo.UserPassword != this.UserPassword) userInfo.UserPassword = this.UserPassword;
			if (userInfo.IsDisable != this.IsDisable) userInfo.IsDisable = this.IsDisable;
			if (userInfo.RegisterTime != this.RegisterTime) userInfo.RegisterTime = this.RegisterTime;
			if (userInfo.LastLoginTime != this.LastLoginTime) userInfo.LastLoginTime = this.LastLoginTime;
			if (userInfo.LastRefreshTime != this.LastRefreshTime) userInfo.LastRefreshTime = this.LastRefreshTime;
			if (userInfo.Name != this.Name) userInfo.Name = this.Name;
			if (userInfo.Company != this.Company) userInfo.Company = this.Company;
			if (userInfo.Email != this.Email) userInfo.Email = this.Email;
			if (userInfo.Question != this.Question) userInfo.Question = this.Question;
			if (userInfo.Answer != this.Answer) userInfo.Answer = this.Answer;
		}
		/// <summary>
		/// 复制属性值到另一个用户对象。
		/// </summary>
		/// <param name="a">源用户。</param>
		/// <param name="b">接收属性值的用户。</param>
		public static void Copy(UserInfo a, UserInfo b) {
			// Values flow from a to b: b is overwritten, a is unchanged.
			a.CopyTo(b);
		}

		/// <summary>
		/// 将UserInfo[]或UserInfo转换为DataTable类型的对象，此操作也可用于制作DataTable结构。
		/// </summary>
		public static System.Data.DataTable ConvertToDataTable(UserInfo[] userInfo) {
			// An empty array yields the thirteen typed columns and no rows, which is how this
			// builds a bare schema; a null array throws once the foreach starts.
			System.Data.DataTable dt = new System.Data.DataTable("UserInfo");

			//制作表结构；
			DataColumnCollection dcc = dt.Columns;
			dcc.AddRange(
				new DataColumn[] {
					new DataColumn("ID", Type.GetType("System.Guid")),
					new DataColumn("UserName", Type.GetType("System.String")),
					new DataColumn("UserPassword", Type.GetType("System.String")),
					new DataColumn("IsDisable", Type.GetType("System.Boolean")),
					new DataColumn("RegisterTime", Type.GetType("System.DateTime")),
					new DataColumn("LastLoginTime", Type.GetType("System.DateTime")),
					new DataColumn("LastRefreshTime", Type.GetType("System.DateTime")),
					new DataColumn("Name", Type.GetType("System.String")),
					new DataColumn("Company", Type.GetType("System.String")),
					new DataColumn("Email", Type.GetType("System.String")),
					new DataColumn("Question", Type.GetType("System.String")),
					new DataColumn("Answer", Type.GetType("System.String")),
					new DataColumn("IsOnline", Type.GetType("System.Boolean")),
				}
				);
			//录入数据
			DataRow dr;
			// Rows keep the array's order and a null element throws when its ID is read; IsOnline
			// is read here, so the column is a snapshot of each user's status at conversion time
			// and may differ from a later read.
			foreach (UserInfo _userInfo in userInfo) {
				dr = dt.NewRow();
				//用户
				dr["ID"]=_userInfo.ID;
				//用户名
				dr["UserName"]=_userInfo.UserName;
				//登录密码
				dr["UserPassword"]=_userInfo.UserPassword;
				//禁用状体
				dr["IsDisable"]=_userInfo.IsDisable;
				//注册时间
				dr["RegisterTime"]=_userInfo.RegisterTime;
				//最后登录时间
				dr["LastLoginTime"]=_userInfo.LastLoginTime;
				//最后刷新时间
				dr["LastRefreshTime"]=_userInfo.LastRefreshTime;
				//姓名
				dr["Name"]=_userInfo.Name;
				//所属公司
				dr["Company"]=_userInfo.Company;
				//电子邮箱
				dr["Email"]=_userInfo.Email;
				//提示问题
				dr["Question"]=_userInfo.Question;
				//提示答案
				dr["Answer"]=_userInfo.Answer;
				//是否在线
				dr["IsOnline"]=_userInfo.IsOnline;

				dt.Rows.Add(dr);
			}
			return dt;
		}
		/// <summary>
		/// 将UserInfo[]或UserInfo转换为DataSet类型的对象
		/// </summary>
		/// <param name="userInfo">待转换的数据。</param>
		public static DataSet ConvertToDataSet(UserInfo[] userInfo) {
			// The DataSet holds just this one table, named "UserInfo" like the set.
			DataTable dt = ConvertToDataTable(userInfo);
			DataSet ds = new DataSet("UserInfo");
			ds.Tables.Add(dt);
			return ds;
		}
	}
}
