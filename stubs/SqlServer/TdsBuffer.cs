// Stand-in for Microsoft SQL Server over PostgreSQL: not SQL Server. Writing and reading the
// little pieces of TDS 7.4 (MS-TDS) that the stand-in needs: tokens, typed values, packets.
using System.Buffers.Binary;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A growing TDS message body with the token writers the stand-in uses.</summary>
sealed class TdsBuffer
{
    public readonly MemoryStream Stream = new();

    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS

    public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
    public const byte TokenDone = 0xFD, TokenDoneProc = 0xFE, TokenDoneInProc = 0xFF;
    public const ushort CurCmdSelect = 0xC1;

    public void Byte(byte b) => Stream.WriteByte(b);
    public void Bytes(ReadOnlySpan<byte> b) => Stream.Write(b);
    public void UShort(ushort v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, v); Bytes(b); }
    public void Int(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); Bytes(b); }
    public void Long(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); Bytes(b); }
    public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { UShort((ushort)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    /// <summary>ENVCHANGE with B_VARCHAR values (database 1, packet size 4).</summary>
    public void EnvChange(byte type, string newValue, string oldValue)
    {
        Byte(0xE3);
        UShort((ushort)(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2));
        Byte(type); BVarChar(newValue); BVarChar(oldValue);
    }

    /// <summary>ENVCHANGE with B_VARBYTE values (collation 7, reset-connection ack 18).</summary>
    public void EnvChange(byte type, byte[] newValue)
    {
        Byte(0xE3);
        UShort((ushort)(1 + 1 + newValue.Length + 1));
        Byte(type); Byte((byte)newValue.Length); Bytes(newValue); Byte(0);
    }

    public void LoginAck(string progName)
    {
        Byte(0xAD);
        UShort((ushort)(1 + 4 + 1 + progName.Length * 2 + 4));
        Byte(1);                                // interface: SQL
        Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
        BVarChar(progName);
        Bytes(new byte[] { 16, 0, 0, 0 });      // server version 16.0
    }

    public void Error(int number, byte severity, string message)
    {
        if (message.Length > 4000) message = message.Substring(0, 4000);
        const string server = "SqlServerStandIn";
        Byte(0xAA);
        UShort((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
        Int(number); Byte(1); Byte(severity);
        UsVarChar(message); BVarChar(server); BVarChar(""); Int(1);
    }

    public void Done(byte token, ushort status, ushort curCmd, long rows)
    {
        Byte(token); UShort(status); UShort(curCmd); Long(rows);
    }

    /// <summary>Writes the message as TDS packets (type 4, tabular result) of at most packetSize bytes.</summary>
    public static void Send(Stream net, ReadOnlySpan<byte> body, int packetSize, ushort spid, byte type = 0x04)
    {
        int chunk = packetSize - 8;
        byte id = 1;
        var packet = new byte[packetSize];
        int pos = 0;
        do
        {
            int n = Math.Min(chunk, body.Length - pos);
            packet[0] = type;
            packet[1] = (byte)(pos + n >= body.Length ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)(n + 8));
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(4), spid);
            packet[6] = id++;
            packet[7] = 0;
            body.Slice(pos, n).CopyTo(packet.AsSpan(8));
            net.Write(packet, 0, n + 8);
            pos += n;
        } while (pos < body.Length);
        net.Flush();
    }
}

/// <summary>Reads a client message (LOGIN7, SQL batch, RPC) from its start.</summary>
sealed class TdsReader
{
    readonly byte[] data;
    public int Pos;
    public TdsReader(byte[] data, int pos = 0) { this.data = data; Pos = pos; }
    public bool AtEnd => Pos >= data.Length;
    public byte Peek => data[Pos];
    public byte Byte() => data[Pos++];
    public ushort UShort() { var v = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(Pos)); Pos += 2; return v; }
    public int Int() { var v = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(Pos)); Pos += 4; return v; }
    public long Long() { var v = BinaryPrimitives.ReadInt64LittleEndian(data.AsSpan(Pos)); Pos += 8; return v; }
    public byte[] Bytes(int n) { var v = data.AsSpan(Pos, n).ToArray(); Pos += n; return v; }
    public string Unicode(int chars) { var v = Encoding.Unicode.GetString(data, Pos, chars * 2); Pos += chars * 2; return v; }
    public string BVarChar() => Unicode(Byte());

    /// <summary>A PLP value (varchar(max) and the like): null or its bytes.</summary>
    public byte[] Plp()
    {
        ulong total = (ulong)Long();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (int n = Int(); n != 0; n = Int()) ms.Write(Bytes(n));
        return ms.ToArray();
    }
}
