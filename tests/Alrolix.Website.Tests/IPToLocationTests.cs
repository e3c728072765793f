/*
 * Builds a tiny QQWry-style database in a temporary file, byte by byte, then looks addresses up
 * through IPToLocation. The constructor writes the records first and the index last, then patches
 * the 8-byte header with the offsets of the first and last index entries. Each lookup opens and
 * closes its own reader, and Dispose deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Alrolix.Website.IP;
using Xunit;

public class IPToLocationTests : IDisposable
{
    static readonly Encoding Gbk = Encoding.GetEncoding(936);
    readonly string file = Path.Combine(Path.GetTempPath(), "qqwry-" + Guid.NewGuid().ToString("N") + ".dat");
    /// <summary>
    /// The eight zero bytes reserve the header, which is overwritten once the index offsets are
    /// known.
    /// </summary>
    readonly List<byte> data = new List<byte>(new byte[8]);

    // A tiny file of the QQWry.Dat format: three ranges, each reaching its place another way.
    public IPToLocationTests()
    {
        // Only the end address is stored in a record; the start address lives in the index entry.
        int r1 = Record(0x01000000, 0x010000FF);                 // 1.0.0.0-1.0.0.255: country and area in place
        Text("中国"); Text("北京");
        int country = data.Count; Text("美国");
        int shared = data.Count;                                  // country elsewhere, area follows
        // A 2 followed by a 3-byte offset takes the country from "美国", while the area "加州" is read
        // from the bytes right after it.
        data.Add(2); Int(country, 3); Text("加州");
        int r2 = Record(0x02000000, 0x020000FF);                 // 2.0.0.0-2.0.0.255: mode 1 to the shared block
        // A 1 followed by a 3-byte offset sends the whole country-and-area read to the shared
        // block.
        data.Add(1); Int(shared, 3);
        int r3 = Record(0x03000000, 0x030000FF);                 // 3.0.0.0-3.0.0.255: mode 2, no area
        // The area is also redirected, to offset 0, and the test expects an empty Local for it.
        data.Add(2); Int(country, 3); data.Add(2); Int(0, 3);
        int first = data.Count;
        // Index entries are 7 bytes each (a 4-byte start address, then a 3-byte record offset) and
        // are written in ascending order of start address.
        foreach (int[] i in new[] { new[] { 0x01000000, r1 }, new[] { 0x02000000, r2 }, new[] { 0x03000000, r3 } })
        {
            Int(i[0], 4); Int(i[1], 3);
        }
        byte[] bytes = data.ToArray();
        BitConverter.GetBytes(first).CopyTo(bytes, 0);
        // Length - 7 is where the last 7-byte index entry begins.
        BitConverter.GetBytes(bytes.Length - 7).CopyTo(bytes, 4);
        File.WriteAllBytes(file, bytes);
    }

    int Record(int start, int end) { int at = data.Count; Int(end, 4); return at; }
    /// <summary>
    /// Writes the low n bytes of v, least significant byte first.
    /// </summary>
    void Int(int v, int n) { for (int i = 0; i < n; i++) data.Add((byte)(v >> (8 * i))); }
    /// <summary>
    /// GBK text ends with a zero byte.
    /// </summary>
    void Text(string s) { data.AddRange(Gbk.GetBytes(s)); data.Add(0); }

    public void Dispose() { File.Delete(file); }

    IPRecord Find(string ip)
    {
        IPToLocation l = new IPToLocation(file);
        try { return l.IPLocation(IPAddress.Parse(ip)); }
        finally { l.Close(); }
    }

    [Fact]
    public void AnAddressGetsTheRegionOfItsRange()
    {
        IPRecord r = Find("1.0.0.9");
        Assert.Equal("中国", r.Country);
        Assert.Equal("北京", r.Local);
        Assert.Equal("1.0.0.0", r.StartIP);
        Assert.Equal("1.0.0.255", r.EndIP);
    }

    [Fact]
    public void RedirectedCountriesAndAreasAreFollowed()
    {
        IPRecord r = Find("2.0.0.255");
        Assert.Equal("美国", r.Country);
        Assert.Equal("加州", r.Local);
        r = Find("3.0.0.0");
        Assert.Equal("美国", r.Country);
        Assert.Equal("", r.Local);
    }

    [Fact]
    public void AnAddressOutsideEveryRangeHasNoRegion()
    {
        Assert.Null(Find("1.0.1.0"));
        Assert.Null(Find("0.255.255.255"));
        Assert.Null(Find("::1"));
    }
}
