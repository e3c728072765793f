/*
 * Holds one log record as six settable fields (ID, UserID, UserName, Time, LogType, Log) and turns
 * arrays of records into DataTable or DataSet form. Log.GetLog and Log.SearchLogPage fill
 * instances through the six-argument constructor. Clone, CopyTo and Copy move all six values
 * between instances, and ConvertToDataSet builds on ConvertToDataTable.
 */
namespace Alrolix.Website.Log
{
	#region LogInfo
	/// <summary>
	/// 日志信息
	/// </summary>
	public class LogInfo
	{
		#region 类的成员属性
		/// <summary>
		/// 变量 ID
		/// </summary>
		private System.Guid _ID;
		/// <summary>
		/// 日志记录标识
		/// </summary>
		public System.Guid ID{
			get{return this._ID;}
			set{this._ID = value;}
		}
		#region public System.Guid UserID
		/// <summary>
		///  变量 UserID
		/// </summary>
		private System.Guid _UserID;
		/// <summary>
		/// 产生者标识
		/// </summary>
		public System.Guid UserID{
			get{return this._UserID;}
			set{this._UserID = value;}
		}
		#endregion//public System.Guid UserID
		#region public string UserName
		/// <summary>
		/// 变量 UserName
		/// </summary>
		private string _UserName;
		/// <summary>
		/// 产生日志的用户名称
		/// </summary>
		public string UserName{
			get{return this._UserName;}
			set{this._UserName = value;}
		}
		#endregion//public string UserName
		#region public System.DateTime Time
		/// <summary>
		/// 变量 Time
		/// </summary>
		private System.DateTime _Time;
		/// <summary>
		/// 日志产生时间
		/// </summary>
		public System.DateTime Time{
			get{return this._Time;}
			set{this._Time = value;}
		}
		#endregion//public System.DateTime Time
		#region public LogType LogType
		/// <summary>
		/// 变量 LogType
		/// </summary>
		private LogType _LogType;
		/// <summary>
		/// 日志级别
		/// </summary>
		public LogType LogType{
			get{return this._LogType;}
			set{this._LogType = value;}
		}
		#endregion//public LogType LogType
		#region public string Log
		/// <summary>
		/// 变量 Log
		/// </summary>
		private string _Log;
		/// <summary>
		/// 日志描述
		/// </summary>
		public string Log{
			get{return this._Log;}
			set{this._Log = value;}
		}
		#endregion//public string Log
		#endregion//类的成员属性

		#region 构造方法
		/// <summary>
		/// 构造方法
		/// </summary>
		public LogInfo()
		{}
		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="ID">日志记录标识</param>
		/// <param name="UserID">产生者标识</param>
		/// <param name="UserName">产生日志的用户的名称</param>
		/// <param name="Time">日志产生时间</param>
		/// <param name="LogType">日志级别</param>
		/// <param name="Log">日志描述</param>
		public LogInfo(System.Guid ID,System.Guid UserID,string UserName,System.DateTime Time,LogType LogType,string Log)
		{
			// The parameterless constructor leaves Guid.Empty, null strings, DateTime.MinValue and
			// the enum's zero value in place; this one sets all six fields in one step.
			this._ID=ID;
			this._UserID=UserID;
			this._UserName=UserName;
			this._Time=Time;
			this._LogType=LogType;
			this._Log=Log;
		}
		#endregion//构造方法

		#region 类的操作方法
		#region public LogInfo Clone()
		/// <summary>
		/// 克隆当前引用结构的一个整改副本。
		/// </summary>
		/// <returns>当前引用结构一个整改副本。</returns>
		public LogInfo Clone()
		{
			// Shallow copy made field by field through the properties; the two strings end up
			// shared by both objects, which cannot affect either one because strings are
			// immutable.
			LogInfo l=new LogInfo();
			l.ID=this.ID;
			l.UserID=this.UserID;
			l.UserName=this.UserName;
			l.Time=this.Time;
			l.LogType=this.LogType;
			l.Log=this.Log;
			return l;
		}
		#endregion//public LogInfo Clone()
		#region public void CopyTo(LogInfo logInfo)
		/// <summary>
		/// 复制当前引用结构到目标结构中。
		/// </summary>
		/// <param name="logInfo">要复制到的目标结构。</param>
		public void CopyTo(LogInfo logInfo)
		{
			// Each field is assigned only when it differs, but the end state is the same as
			// copying all six. String comparison is by value, so equal text is left as is, and a
			// null logInfo throws NullReferenceException at this first comparison.
			if(logInfo.ID!=this.ID)
			{	logInfo.ID=this.ID;	}
			if(logInfo.UserID!=this.UserID)
			{	logInfo.UserID=this.UserID;	}
			if(logInfo.UserName!=this.UserName)
			{	logInfo.UserName=this.UserName;	}
			if(logInfo.Time!=this.Time)
			{	logInfo.Time=this.Time;	}
			if(logInfo.LogType!=this.LogType)
			{	logInfo.LogType=this.LogType;	}
			if(logInfo.Log!=this.Log)
			{	logInfo.Log=this.Log;	}
		}
		#endregion//public void CopyTo(LogInfo logInfo)
		#region public static void Copy(LogInfo a,LogInfo b)
		/// <summary>
		/// 将a复制到b。
		/// </summary>
		public static void Copy(LogInfo a,LogInfo b)
		{
			// a is the source and b the target, the same direction as CopyTo; a null a throws
			// before anything is copied.
			a.CopyTo(b);
		}
		#endregion//public static void Copy(LogInfo a,LogInfo b)

		#region public static System.Data.DataTable ConvertToDataTable(LogInfo[] logInfo)
		/// <summary>
		/// 将日志信息数组转换为System.Data.DataTable对象表示。
		/// </summary>
		/// <param name="logInfo">日志信息数组</param>
		/// <returns>日志信息通过System.Data.DataTable表示的形式。</returns>
		public static System.Data.DataTable ConvertToDataTable(LogInfo[] logInfo)
		{
			// Column names match the reader columns used in Log, and each column is typed, so
			// LogType keeps the enum type rather than a plain integer.
			System.Data.DataTable dt=new System.Data.DataTable("LogInfo");
			dt.Columns.AddRange(new System.Data.DataColumn[]{
				new System.Data.DataColumn("ID", typeof(System.Guid)),
				new System.Data.DataColumn("UserID", typeof(System.Guid)),
				new System.Data.DataColumn("UserName", typeof(string)),
				new System.Data.DataColumn("Time", typeof(System.DateTime)),
				new System.Data.DataColumn("LogType", typeof(LogType)),
				new System.Data.DataColumn("Log", typeof(string))
			});
			System.Data.DataRow dr;
			// An empty array gives a table with the six columns and no rows, while a null array
			// throws when the foreach starts.
			foreach(LogInfo li in logInfo)
			{
				dr=dt.NewRow();
				dr["ID"]=li.ID;
				dr["UserID"]=li.UserID;
				dr["UserName"]=li.UserName;
				dr["Time"]=li.Time;
				dr["LogType"]=li.LogType;
				dr["Log"]=li.Log;
				// Rows are appended in array order, so a page sorted by SearchLogPage keeps its
				// order in the table.
				dt.Rows.Add(dr);
			}
			return dt;
		}//public static System.Data.DataTable ConvertToDataTable(LogInfo[] logInfo)
		#endregion//public static System.Data.DataTable ConvertToDataTable(LogInfo[] logInfo)
		#region public static System.Data.DataSet ConvertToDataSet(LogInfo[] logInfo)
		/// <summary>
		/// 将日志信息数组转换为System.Data.DataSet对象表示。
		/// </summary>
		/// <param name="logInfo">日志信息数组</param>
		/// <returns>日志信息通过System.Data.DataSet表示的形式。</returns>
		public static System.Data.DataSet ConvertToDataSet(LogInfo[] logInfo)
		{
			// Each call builds a fresh table, which the new DataSet then owns; a DataTable can
			// belong to only one DataSet, so adding this table to another set needs a copy first.
			System.Data.DataTable dt=LogInfo.ConvertToDataTable(logInfo);
			System.Data.DataSet ds=new System.Data.DataSet("LogInfo");
			ds.Tables.Add(dt);
			return ds;
		}//public static System.Data.DataSet ConvertToDataSet(LogInfo[] logInfo)
		#endregion//public static System.Data.DataSet ConvertToDataSet(LogInfo[] logInfo)
		#endregion//类的操作方法
	}//public class LogInfo
	#endregion//LogInfo
}//namespace Alrolix.Website.Log
