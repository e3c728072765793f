// 说明：本文件是授权检查的替身（stand-in），不是原来的授权检查。它不做任何授权校验，总是拒绝：
// GetLicence 返回的授权信息 IsValid 总为 false，Register 总是返回 false。
namespace Alrolix.Website
{
	/// <summary>
	/// 产品序列号（授权检查的替身，总是拒绝）。
	/// </summary>
	public sealed class SerialNumber
	{
		/// <summary>
		/// 授权信息。
		/// </summary>
		public class LicenceInfo
		{
			/// <summary>
			/// 授权是否有效。
			/// </summary>
			public bool IsValid = false;
			/// <summary>
			/// 授权用户名称。
			/// </summary>
			public string Name = "";
			/// <summary>
			/// 授权公司/开发商。
			/// </summary>
			public string Company = "";
		}

		private SerialNumber()
		{
		}

		/// <summary>
		/// 取得指定域名的授权信息。
		/// </summary>
		/// <param name="host">域名。</param>
		/// <returns>授权信息（替身：总是无效的授权）。</returns>
		public static LicenceInfo GetLicence(string host)
		{
			return new LicenceInfo();
		}

		/// <summary>
		/// 注册产品。
		/// </summary>
		/// <param name="serialNumber">注册码。</param>
		/// <param name="domain">域名。</param>
		/// <param name="name">名称。</param>
		/// <param name="company">公司。</param>
		/// <returns>是否注册成功（替身：总是 false）。</returns>
		public static bool Register(string serialNumber, string domain, string name, string company)
		{
			return false;
		}
	}
}
