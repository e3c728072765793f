using System;
using System.IO;
using System.Net;
using System.Text;

namespace Alrolix.Website.IP
{
	/// <summary>
	/// 根据IP地址查询所在地区（读取IP数据库文件 QQWry.Dat）。
	/// </summary>
	/// <remarks>
	/// 文件格式（整数均为小端序）：
	/// 文件头 8 字节：第一条索引的偏移、最后一条索引的偏移（各 4 字节）。
	/// 索引区每条 7 字节：起始IP（4 字节）、记录偏移（3 字节），按起始IP升序排列。
	/// 记录：结束IP（4 字节），之后是国家与地区。
	/// 国家处为 0x01 时，其后 3 字节偏移处为国家与地区；为 0x02 时，其后 3 字节偏移处为国家，地区紧接在这 4 字节之后；
	/// 否则为以 0 结尾的 GB2312 字符串，地区紧接其后。地区处为 0x01 或 0x02 时，其后 3 字节偏移处为地区（偏移为 0 则无地区）。
	/// </remarks>
	public class IPToLocation
	{
		/// <summary>
		/// 数据文件。
		/// </summary>
		private FileStream Stream;
		/// <summary>
		/// 第一条索引的偏移。
		/// </summary>
		private long FirstIndex;
		/// <summary>
		/// 最后一条索引的偏移。
		/// </summary>
		private long LastIndex;
		/// <summary>
		/// 字符串的编码。
		/// </summary>
		private static readonly Encoding GB2312 = Encoding.GetEncoding(936);

		/// <summary>
		/// 打开IP数据库文件。
		/// </summary>
		/// <param name="dataFile">IP数据库文件路径。</param>
		public IPToLocation(string dataFile)
		{
			this.Stream = new FileStream(dataFile, FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				this.FirstIndex = ReadUInt32(0);
				this.LastIndex = ReadUInt32(4);
			}
			catch
			{
				this.Stream.Close();
				throw;
			}
		}

		/// <summary>
		/// 查询IP地址所在的地区。
		/// </summary>
		/// <param name="ip">IPv4 地址。</param>
		/// <returns>IP地址所在的记录；数据库中没有该地址（或不是 IPv4 地址）时返回 null。</returns>
		public IPRecord IPLocation(IPAddress ip)
		{
			if (ip.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
				return null;
			byte[] b = ip.GetAddressBytes();
			uint value = ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
			// 二分查找起始IP不大于 value 的最后一条索引。
			long low = 0, high = (this.LastIndex - this.FirstIndex) / 7, found = -1;
			while (low <= high)
			{
				long mid = (low + high) / 2;
				if (ReadUInt32(this.FirstIndex + mid * 7) <= value)
				{
					found = mid;
					low = mid + 1;
				}
				else
				{
					high = mid - 1;
				}
			}
			if (found < 0)
				return null;
			long index = this.FirstIndex + found * 7;
			uint startIP = ReadUInt32(index);
			long record = ReadUInt24(index + 4);
			uint endIP = ReadUInt32(record);
			if (value > endIP)
				return null;
			string country, local;
			ReadLocation(record + 4, out country, out local);
			return new IPRecord(ToIPString(startIP), ToIPString(endIP), country, local);
		}

		/// <summary>
		/// 关闭IP数据库文件。
		/// </summary>
		public void Close()
		{
			if (this.Stream != null)
			{
				this.Stream.Close();
				this.Stream = null;
			}
		}

		/// <summary>
		/// 读取指定偏移处的国家与地区。
		/// </summary>
		private void ReadLocation(long offset, out string country, out string local)
		{
			byte mode = ReadByte(offset);
			if (mode == 1)
			{
				offset = ReadUInt24(offset + 1);
				mode = ReadByte(offset);
			}
			long localOffset;
			if (mode == 2)
			{
				country = ReadString(ReadUInt24(offset + 1));
				localOffset = offset + 4;
			}
			else
			{
				country = ReadString(offset);
				localOffset = this.Stream.Position;
			}
			mode = ReadByte(localOffset);
			if (mode == 1 || mode == 2)
			{
				long p = ReadUInt24(localOffset + 1);
				local = p == 0 ? "" : ReadString(p);
			}
			else
			{
				local = ReadString(localOffset);
			}
		}

		/// <summary>
		/// 读取以 0 结尾的 GB2312 字符串，读完后文件位置在结尾的 0 之后。
		/// </summary>
		private string ReadString(long offset)
		{
			this.Stream.Position = offset;
			MemoryStream ms = new MemoryStream();
			int b;
			while ((b = this.Stream.ReadByte()) > 0)
				ms.WriteByte((byte)b);
			return GB2312.GetString(ms.ToArray());
		}

		private byte ReadByte(long offset)
		{
			this.Stream.Position = offset;
			int b = this.Stream.ReadByte();
			if (b < 0)
				throw new EndOfStreamException();
			return (byte)b;
		}

		private uint ReadUInt32(long offset)
		{
			return ReadUInt24(offset) | ((uint)ReadByte(offset + 3) << 24);
		}

		private uint ReadUInt24(long offset)
		{
			byte[] b = new byte[3];
			this.Stream.Position = offset;
			if (this.Stream.Read(b, 0, 3) != 3)
				throw new EndOfStreamException();
			return b[0] | ((uint)b[1] << 8) | ((uint)b[2] << 16);
		}

		/// <summary>
		/// 把IP数值写成点分形式。
		/// </summary>
		private static string ToIPString(uint ip)
		{
			return (ip >> 24).ToString() + "." + ((ip >> 16) & 0xFF).ToString() + "." + ((ip >> 8) & 0xFF).ToString() + "." + (ip & 0xFF).ToString();
		}
	}
}
