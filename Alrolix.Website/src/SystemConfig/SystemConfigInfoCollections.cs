/*
 * Exposes named site settings, stored as text in a hashtable, as typed properties. Each property
 * reads its key through GetString, GetBoolean or GetInt32, which turn a missing or unparsable
 * value into "", false or 0 instead of an exception.
 */
namespace Alrolix.Website.SystemConfig
{
	#region SystemConfigInfoCollections
	/// <summary>
	/// 系统配置信息
	/// </summary>
	public class SystemConfigInfoCollections
	{
		/// <summary>
		/// 配置名称与值（均为文本）
		/// </summary>
		private System.Collections.Hashtable Values;

		/// <summary>
		/// 由配置名称与值构造系统配置信息
		/// </summary>
		/// <param name="Values">配置名称与值，缺少的配置取默认值（文本为""，开关为false，数字为0）。</param>
		public SystemConfigInfoCollections(System.Collections.Hashtable Values)
		{
			// The table is kept by reference, so later changes to it show through the properties;
			// whether keys ignore case depends on the table's own comparer.
			this.Values=Values;
		}

		/// <summary>
		/// 取文本配置
		/// </summary>
		private string GetString(string Name)
		{
			object Value=this.Values[Name];
			// A null entry and an absent key both read as "".
			return Value==null?"":Value.ToString();
		}
		/// <summary>
		/// 取开关配置（保存为"True"/"False"）
		/// </summary>
		private bool GetBoolean(string Name)
		{
			bool Value;
			// bool.TryParse ignores case, so "TRUE" reads true, while "yes" or "1" fails to parse
			// and reads false.
			return bool.TryParse(GetString(Name).Trim(),out Value) && Value;
		}
		/// <summary>
		/// 取数字配置
		/// </summary>
		private int GetInt32(string Name)
		{
			int Value;
			// Whitespace is trimmed first: " 30 " gives 30, while "abc" or a value beyond the int
			// range gives 0.
			return int.TryParse(GetString(Name).Trim(),out Value)?Value:0;
		}

		/// <summary>网站名称</summary>
		public string SiteName{get{return GetString("SiteName");}}
		/// <summary>网站地址</summary>
		public string SiteUrl{get{return GetString("SiteUrl");}}
		/// <summary>网站电子邮箱</summary>
		public string SiteEmail{get{return GetString("SiteEmail");}}
		/// <summary>新闻保留期限</summary>
		public int NewsReserveSpan{get{return GetInt32("NewsReserveSpan");}}
		/// <summary>允许用户取回密码</summary>
		public bool AllowGetPassword{get{return GetBoolean("AllowGetPassword");}}
		/// <summary>发送邮件的SMTP服务器</summary>
		public string SendMailSmtpServer{get{return GetString("SendMailSmtpServer");}}
		/// <summary>发送邮件服务器的用户名</summary>
		public string SendMailServerUserName{get{return GetString("SendMailServerUserName");}}
		/// <summary>发送邮件服务器的密码</summary>
		public string SendMailServerPassword{get{return GetString("SendMailServerPassword");}}
		/// <summary>发件人地址</summary>
		public string SendMailFrom{get{return GetString("SendMailFrom");}}
		/// <summary>发件人名称</summary>
		public string SendMailFromName{get{return GetString("SendMailFromName");}}
		/// <summary>取回密码的邮件模板</summary>
		public string ForgetPasswordTemplate{get{return GetString("ForgetPasswordTemplate");}}
		/// <summary>允许新用户注册</summary>
		public bool AllowRegister{get{return GetBoolean("AllowRegister");}}
		/// <summary>登录后的默认地址</summary>
		public string LoginDefaultURL{get{return GetString("LoginDefaultURL");}}
		/// <summary>注销后的默认地址</summary>
		public string LogoutDefaultURL{get{return GetString("LogoutDefaultURL");}}
		/// <summary>注册成功后的地址</summary>
		public string RegisterSuccessURL{get{return GetString("RegisterSuccessURL");}}
	}//public class SystemConfigInfoCollections
	#endregion//SystemConfigInfoCollections
}
