namespace Alrolix.Website.SystemConfig
{
	#region SystemConfig 类
	/// <summary>
	/// 网站系统配置（TWMP_SystemConfig 表）的访问连接
	/// </summary>
	public class SystemConfig
	{
		/// <summary>
		/// 网站数据访问连接
		/// </summary>
		private System.Data.SqlClient.SqlConnection DataBaseConnection = null;
		/// <summary>
		/// 执行的用户标志
		/// </summary>
		private System.Guid _UserID = Website.User.User.Guest;
		/// <summary>
		/// 执行的用户标志
		/// </summary>
		public System.Guid UserID
		{
			get
			{
				return this._UserID;
			}
			set
			{
				this._UserID = value;
			}
		}//public System.Guid UserID

		/// <summary>
		/// 初始化System.Data.SqlClient.SqlConnection的新实例
		/// </summary>
		/// <param name="Connection">数据库连接</param>
		public SystemConfig(System.Data.SqlClient.SqlConnection Connection)
		{
			// The connection is not created here; the caller supplies it, and it must be opened
			// with Open before any query runs.
			DataBaseConnection=Connection;
		}//public SystemConfig(System.Data.SqlClient.SqlConnection Connection)

		/// <summary>
		/// 打开数据库连接。
		/// </summary>
		public void Open()
		{
			try
			{
				this.DataBaseConnection.Open();
			}
			catch(System.InvalidOperationException)//已经成功打开过，不处理异常。
			{}
		}//public void Open()

		/// <summary>
		/// 关闭数据连接。
		/// </summary>
		public void Close()
		{
			if(this.DataBaseConnection!=null)
			{	this.DataBaseConnection.Close();
			}
		}//public void Close()

		/// <summary>
		/// 执行者参数：Guid.Empty 作为 NULL 传递。
		/// </summary>
		private string UserIDParameter
		{
			// A Guid's text holds only hex digits and hyphens, so it can sit quoted inside the
			// command text; Guid.Empty reaches the procedure as NULL instead.
			get{return (this.UserID==System.Guid.Empty)?"NULL":"'"+this.UserID.ToString()+"'";}
		}

		#region GetSystemConfig()
		/// <summary>
		/// 获取全部系统配置
		/// </summary>
		/// <returns>系统配置信息</returns>
		public SystemConfigInfoCollections GetSystemConfig()
		{
			// Names are matched ignoring case, so "SiteName" and "sitename" find the same entry; a
			// later row with the same name overwrites an earlier one.
			System.Collections.Hashtable Values=new System.Collections.Hashtable(System.StringComparer.OrdinalIgnoreCase);
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader Reader=null;
			Command.Connection=this.DataBaseConnection;
			// The procedure runs as plain command text, so the user argument is written into the
			// text rather than bound as a parameter.
			Command.CommandText="TWMP_SystemConfig_GetAllSystemConfig "+UserIDParameter;
			Reader=Command.ExecuteReader();
			try
			{
				while(Reader.Read())
				{
					Values[Reader["Name"].ToString()]=Reader["Value"].ToString();
				}
			}
			finally
			{Reader.Close();}
			// Names the procedure does not return read as defaults in SystemConfigInfoCollections
			// instead of failing.
			return new SystemConfigInfoCollections(Values);
		}//public SystemConfigInfoCollections GetSystemConfig()
		#endregion//GetSystemConfig()

		#region GetSystemConfig(string Name)
		/// <summary>
		/// 获取一项系统配置
		/// </summary>
		/// <param name="Name">配置名称</param>
		/// <returns>配置的值，配置不存在时返回空字符串("")。</returns>
		public string GetSystemConfig(string Name)
		{
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader Reader=null;
			Command.Connection=this.DataBaseConnection;
			Command.CommandText="TWMP_SystemConfig_GetSystemConfig "+UserIDParameter+", @Name";
			// A null name is sent as an empty string, since a parameter added with a null value
			// would send no value at all.
			Command.Parameters.AddWithValue("@Name",Name??"");
			Reader=Command.ExecuteReader();
			try
			{
				if(Reader.Read())
				{
					// Only the first row counts if the procedure returns several.
					return Reader["Value"].ToString();
				}
			}
			finally
			{Reader.Close();}
			// Reached when no row came back, so a missing setting and an empty one look the same
			// to the caller.
			return "";
		}//public string GetSystemConfig(string Name)
		#endregion//GetSystemConfig(string Name)

		#region SetSystemConfig(string Name,string Value)
		/// <summary>
		/// 设置一项系统配置（不存在则添加）
		/// </summary>
		/// <param name="Name">配置名称</param>
		/// <param name="Value">配置的值</param>
		public void SetSystemConfig(string Name,string Value)
		{
			System.Data.SqlClient.SqlCommand Command=new System.Data.SqlClient.SqlCommand();
			Command.Connection=this.DataBaseConnection;
			Command.CommandText="TWMP_SystemConfig_SetSystemConfig "+UserIDParameter+", @Name, @Value";
			Command.Parameters.AddWithValue("@Name",Name??"");
			// Null becomes an empty string, so this method can clear a setting but never stores
			// NULL.
			Command.Parameters.AddWithValue("@Value",Value??"");
			Command.ExecuteNonQuery();
		}//public void SetSystemConfig(string Name,string Value)
		#endregion//SetSystemConfig(string Name,string Value)
	}//public class SystemConfig
	#endregion//SystemConfig 类
}
