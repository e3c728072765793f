namespace Alrolix.Website.IP
{
	/// <summary>
	/// Summary description for IPRecord.
	/// </summary>
	public class IPRecord
	{
		/// <summary>
		/// Both range ends are kept as text, so their form is whatever the caller supplies; nothing
		/// is parsed here.
		/// </summary>
		public string StartIP=""; //开始IP
		public string EndIP=""; //结束IP
		public string Country=""; //国家
		public string Local=""; //地址

		public IPRecord(){}

		public IPRecord(string StartIP,string EndIP,string Country,string Local)
		{
			this.StartIP=StartIP;
			this.EndIP=EndIP;
			this.Country=Country;
			this.Local=Local;
		}
	}
}
