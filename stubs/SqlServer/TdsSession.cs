// Stand-in for Microsoft SQL Server over PostgreSQL: not SQL Server. One client connection:
// PRELOGIN, LOGIN7 (opens a PostgreSQL connection with the same user, password and database),
// then SQL batches and RPCs of sp_executesql, each run on PostgreSQL and answered with
// TDS result sets, row counts or an ERROR token carrying PostgreSQL's message.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

sealed class TdsSession
{
    readonly TcpClient client;
    readonly NetworkStream net;
    readonly ushort spid;
    int packetSize = 4096;
    NpgsqlConnection pg;

    public TdsSession(TcpClient client, ushort spid)
    {
        this.client = client;
        this.spid = spid;
        net = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (ReadMessage(out byte type, out byte status) is byte[] body)
            {
                var reply = new TdsBuffer();
                if ((status & 0x18) != 0) // RESETCONNECTION (pooled reuse): no session state is kept between requests
                {
                    if (Program.Trace) Console.WriteLine($"[{spid}] reset connection");
                    reply.EnvChange(18, Array.Empty<byte>());
                }
                switch (type)
                {
                    case 0x12: Send(PreLogin()); continue;
                    case 0x10: if (!Login(body, reply)) { Send(reply); return; } break;
                    case 0x01: Batch(body, reply); break;
                    case 0x03: Rpc(body, reply); break;
                    // SQL Server answers an attention by cancelling the running request. Here each
                    // request finishes before the next message is read, so there is nothing to
                    // cancel and only the DONE_ATTN acknowledgement is sent.
                    case 0x06: reply.Done(TdsBuffer.TokenDone, TdsBuffer.DoneAttn, 0, 0); break;
                    default:
                        reply.Error(50000, 16, $"SQL Server stand-in: TDS message type {type} is not supported");
                        reply.Done(TdsBuffer.TokenDone, TdsBuffer.DoneError, 0, 0);
                        break;
                }
                Send(reply);
            }
        }
        catch (Exception ex) when (ex is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception ex) { Console.WriteLine($"[{spid}] connection closed: {ex}"); }
        finally
        {
            pg?.Dispose();
            client.Dispose();
        }
    }

    byte[] ReadMessage(out byte type, out byte status)
    {
        var header = new byte[8];
        var body = new MemoryStream();
        type = status = 0;
        bool first = true;
        while (true)
        {
            if (!ReadFully(header)) return null;
            if (first) { type = header[0]; status = header[1]; first = false; }
            var payload = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
            if (!ReadFully(payload)) return null;
            body.Write(payload);
            if ((header[1] & 0x01) != 0) return body.ToArray();
        }
    }

    bool ReadFully(byte[] buffer)
    {
        for (int done = 0, n; done < buffer.Length; done += n)
            if ((n = net.Read(buffer, done, buffer.Length - done)) == 0) return false;
        return true;
    }

    void Send(TdsBuffer reply) => TdsBuffer.Send(net, reply.Stream.GetBuffer().AsSpan(0, (int)reply.Stream.Length), packetSize, spid);

    // PRELOGIN answer: version 16.0, encryption not supported, instance ok, no MARS.
    static TdsBuffer PreLogin()
    {
        var b = new TdsBuffer();
        byte[] options = { 0x00, 6, 0x01, 1, 0x02, 1, 0x04, 1 };
        int offset = options.Length / 2 * 5 + 1;
        for (int i = 0; i < options.Length; i += 2)
        {
            b.Byte(options[i]);
            b.Byte((byte)(offset >> 8)); b.Byte((byte)offset);
            b.Byte(0); b.Byte(options[i + 1]);
            offset += options[i + 1];
        }
        b.Byte(0xFF);
        b.Bytes(new byte[] { 16, 0, 0, 0, 0, 0 }); // VERSION
        b.Byte(0x02);                              // ENCRYPT_NOT_SUP
        b.Byte(0x00);                              // INSTOPT
        b.Byte(0x00);                              // MARS off
        return b;
    }

    bool Login(byte[] body, TdsBuffer reply)
    {
        int requested = BinaryPrimitives.ReadInt32LittleEndian(body.AsSpan(8));
        if (requested >= 512 && requested <= 32767) packetSize = requested;
        string Field(int at, bool password = false)
        {
            int offset = BinaryPrimitives.ReadUInt16LittleEndian(body.AsSpan(at));
            int chars = BinaryPrimitives.ReadUInt16LittleEndian(body.AsSpan(at + 2));
            var bytes = body.AsSpan(offset, chars * 2).ToArray();
            if (password)
                for (int i = 0; i < bytes.Length; i++) { int x = bytes[i] ^ 0xA5; bytes[i] = (byte)((x << 4 | x >> 4) & 0xFF); }
            return Encoding.Unicode.GetString(bytes);
        }
        string user = Field(40), password = Field(44, true), database = Field(68);
        // An empty database name becomes the user name here, whereas SQL Server opens the login's
        // default database.
        if (database.Length == 0) database = user;

        var cs = new NpgsqlConnectionStringBuilder
        {
            Host = Program.PgHost, Port = Program.PgPort, Username = user, Password = password, Database = database,
            Pooling = false, Enlist = false, CommandTimeout = 0, ApplicationName = Field(48),
            Options = "-c DateStyle=ISO,MDY", // dates come as invariant-culture text: 08/25/2005 13:01:02
        };
        try
        {
            pg = new NpgsqlConnection(cs.ConnectionString);
            pg.Open();
        }
        catch (Exception ex)
        {
            Console.WriteLine($"login of {user} to {database} failed: {Message(ex)}");
            // SQL Server's client message for error 18456 gives no reason, but this one appends
            // PostgreSQL's reason for the failure.
            reply.Error(18456, 14, $"Login failed for user '{user}'. {Message(ex)}");
            reply.Done(TdsBuffer.TokenDone, TdsBuffer.DoneError, 0, 0);
            return false;
        }
        reply.EnvChange(1, database, "master");
        reply.EnvChange(7, TdsBuffer.Collation);
        reply.EnvChange(4, packetSize.ToString(), packetSize.ToString());
        reply.LoginAck("Microsoft SQL Server");
        reply.Done(TdsBuffer.TokenDone, 0, 0, 0);
        return true;
    }

    static string Message(Exception ex) => ex is PostgresException pe ? pe.MessageText : ex.Message;

    void Batch(byte[] body, TdsBuffer reply)
    {
        int headers = BinaryPrimitives.ReadInt32LittleEndian(body); // ALL_HEADERS (TDS 7.2+)
        string text = Encoding.Unicode.GetString(body, headers, body.Length - headers);
        Execute(text, new List<NpgsqlParameter>(), reply, false);
    }

    void Rpc(byte[] body, TdsBuffer reply)
    {
        var r = new TdsReader(body, BinaryPrimitives.ReadInt32LittleEndian(body));
        ushort nameLength = r.UShort();
        // A numeric ProcID of 10 means sp_executesql. SQL Server also accepts other ProcIDs and
        // any procedure name, but here every other name reaches the not-supported error below.
        string proc = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "") : r.Unicode(nameLength);
        r.UShort(); // option flags
        var values = new List<NpgsqlParameter>();
        try
        {
            while (!r.AtEnd && r.Peek != 0x80 && r.Peek != 0xFF && r.Peek != 0xFE)
            {
                string name = r.BVarChar();
                r.Byte(); // status flags (output parameters are not used by the site)
                var p = ReadValue(r);
                p.ParameterName = name;
                values.Add(p);
            }
        }
        catch (NotSupportedException ex)
        {
            reply.Error(50000, 16, ex.Message);
            reply.Done(TdsBuffer.TokenDoneProc, TdsBuffer.DoneError, 0, 0);
            return;
        }
        if (proc.Equals("sp_reset_connection", StringComparison.OrdinalIgnoreCase))
            reply.Done(TdsBuffer.TokenDoneProc, 0, 0, 0);
        else if (proc == "sp_executesql" && values.Count > 0 && values[0].Value is string statement)
            Execute(statement, values.Skip(2).ToList(), reply, true); // [1] is the parameter declaration list
        else
        {
            reply.Error(2812, 16, $"SQL Server stand-in: RPC '{proc}' is not supported");
            reply.Done(TdsBuffer.TokenDoneProc, TdsBuffer.DoneError, 0, 0);
        }
    }

    // One RPC parameter value, as SqlClient writes it: TYPE_INFO then the value.
    static NpgsqlParameter ReadValue(TdsReader r)
    {
        byte type = r.Byte();
        switch (type)
        {
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: // nvarchar, nchar, varchar, char
            {
                ushort max = r.UShort();
                r.Bytes(5); // collation
                byte[] bytes;
                if (max == 0xFFFF) bytes = r.Plp();
                else { ushort n = r.UShort(); bytes = n == 0xFFFF ? null : r.Bytes(n); }
                // Single-byte strings are decoded as Latin1 whatever collation the client sent,
                // whereas SQL Server uses the code page of that collation.
                var enc = type is 0xE7 or 0xEF ? Encoding.Unicode : Encoding.Latin1;
                // Untyped, as a quoted literal would be: PostgreSQL turns it into the type that the
                // context wants (uuid, integer, boolean, timestamp, text), as SQL Server converts nvarchar.
                return new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = bytes == null ? DBNull.Value : enc.GetString(bytes) };
            }
            case 0xA5: case 0xAD: // varbinary, binary
            {
                ushort max = r.UShort();
                byte[] bytes;
                if (max == 0xFFFF) bytes = r.Plp();
                else { ushort n = r.UShort(); bytes = n == 0xFFFF ? null : r.Bytes(n); }
                return new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Bytea, Value = (object)bytes ?? DBNull.Value };
            }
            case 0x26: case 0x68: case 0x24: case 0x6F: case 0x6D: // intN, bitN, uniqueidentifier, datetimeN, floatN
            {
                r.Byte(); // max length
                int n = r.Byte();
                (NpgsqlDbType dbType, Func<byte[], object> value) = (type, n) switch
                {
                    (0x26, 1) => (NpgsqlDbType.Smallint, b => (short)b[0]),
                    (0x26, 2) => (NpgsqlDbType.Smallint, b => BitConverter.ToInt16(b)),
                    (0x26, 4) => (NpgsqlDbType.Integer, b => BitConverter.ToInt32(b)),
                    (0x26, 8) => (NpgsqlDbType.Bigint, b => BitConverter.ToInt64(b)),
                    (0x68, _) => (NpgsqlDbType.Boolean, b => b[0] != 0),
                    (0x24, _) => (NpgsqlDbType.Uuid, b => new Guid(b)),
                    (0x6F, _) => (NpgsqlDbType.Timestamp, b => DateTimeFromTds(b)),
                    (0x6D, 4) => (NpgsqlDbType.Real, b => BitConverter.ToSingle(b)),
                    (0x6D, _) => (NpgsqlDbType.Double, b => BitConverter.ToDouble(b)),
                    _ => (NpgsqlDbType.Unknown, (Func<byte[], object>)(b => DBNull.Value)),
                };
                if (n == 0) // NULL: its type is known from TYPE_INFO alone
                    dbType = type switch { 0x68 => NpgsqlDbType.Boolean, 0x24 => NpgsqlDbType.Uuid, 0x6F => NpgsqlDbType.Timestamp, 0x6D => NpgsqlDbType.Double, _ => NpgsqlDbType.Integer };
                return new NpgsqlParameter { NpgsqlDbType = dbType, Value = n == 0 ? DBNull.Value : value(r.Bytes(n)) };
            }
            default:
                throw new NotSupportedException($"SQL Server stand-in: parameter type 0x{type:X2} is not supported");
        }
    }

    static readonly DateTime Epoch1900 = new(1900, 1, 1);

    static DateTime DateTimeFromTds(byte[] b) =>
        Epoch1900.AddDays(BitConverter.ToInt32(b, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (10_000_000 / 300.0)));

    static void DateTimeToTds(TdsBuffer w, DateTime d)
    {
        if (d.Kind == DateTimeKind.Utc) d = d.ToLocalTime();
        // Earlier values are clamped to the start of 1753 here. SQL Server's datetime cannot hold
        // them and fails the conversion instead.
        if (d < new DateTime(1753, 1, 1)) d = new DateTime(1753, 1, 1);
        long ticks300 = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / 10_000_000);
        int days = (d.Date - Epoch1900).Days;
        if (ticks300 >= 300L * 86400) { if (d.Date.Year == 9999 && d.Month == 12 && d.Day == 31) ticks300--; else { days++; ticks300 = 0; } }
        w.Byte(8); w.Int(days); w.Int((int)ticks300);
    }

    /// <summary>Runs one statement text on PostgreSQL and writes its results into the reply.
    /// A procedure call, or a query that may return refcursors, runs inside a transaction so that
    /// the cursors can be fetched: each cursor gives one result set.</summary>
    void Execute(string tsql, List<NpgsqlParameter> parameters, TdsBuffer reply, bool rpc)
    {
        byte done = rpc ? TdsBuffer.TokenDoneInProc : TdsBuffer.TokenDone;
        string sql = SqlText.Translate(tsql, out bool isCall);
        if (Program.Trace) Console.WriteLine($"[{spid}] {sql}");
        var sets = new List<object>(); // finished result sets (byte[]) and lists of cursor names, in order
        long affected = -1;
        NpgsqlTransaction tx = null;
        try
        {
            if (isCall || SqlText.IsQuery(sql)) tx = pg.BeginTransaction();
            using (var cmd = new NpgsqlCommand(sql, pg, tx))
            {
                cmd.Parameters.AddRange(parameters.ToArray());
                using var reader = cmd.ExecuteReader();
                do
                {
                    if (reader.FieldCount == 0) continue;
                    string only = reader.FieldCount == 1 ? reader.GetDataTypeName(0) : "";
                    if (only == "void") { while (reader.Read()) { } continue; }
                    if (only == "refcursor")
                    {
                        var names = new List<string>();
                        while (reader.Read()) if (!reader.IsDBNull(0)) names.Add(reader.GetString(0));
                        sets.Add(names);
                        continue;
                    }
                    sets.Add(ResultSet(reader, done));
                } while (reader.NextResult());
                affected = reader.RecordsAffected;
            }
            for (int i = 0; i < sets.Count; i++)
            {
                if (sets[i] is not List<string> cursors) continue;
                var fetched = new List<byte[]>();
                foreach (string cursor in cursors)
                {
                    using var fetch = new NpgsqlCommand("FETCH ALL FROM \"" + cursor.Replace("\"", "\"\"") + "\"", pg, tx);
                    using var reader = fetch.ExecuteReader();
                    fetched.Add(ResultSet(reader, done));
                }
                sets[i] = fetched;
            }
            tx?.Commit();
        }
        catch (Exception ex)
        {
            if (Program.Trace) Console.WriteLine($"[{spid}] error: {Message(ex)}");
            try { tx?.Rollback(); } catch (Exception) { }
            WriteSets(reply, sets);
            // Every failure is reported as error 50000 with severity 16 and PostgreSQL's message
            // text. SQL Server would send each error's own number and severity.
            reply.Error(50000, 16, Message(ex));
            if (rpc) { reply.Byte(0x79); reply.Int(0); }
            reply.Done(rpc ? TdsBuffer.TokenDoneProc : TdsBuffer.TokenDone, TdsBuffer.DoneError, 0, 0);
            return;
        }
        WriteSets(reply, sets);
        ushort status = affected >= 0 ? TdsBuffer.DoneCount : (ushort)0;
        if (rpc)
        {
            if (affected >= 0) reply.Done(TdsBuffer.TokenDoneInProc, TdsBuffer.DoneMore | TdsBuffer.DoneCount, 0, affected);
            reply.Byte(0x79); reply.Int(0); // RETURNSTATUS
            reply.Done(TdsBuffer.TokenDoneProc, 0, 0, 0);
        }
        else
            reply.Done(TdsBuffer.TokenDone, status, 0, Math.Max(affected, 0));
    }

    static void WriteSets(TdsBuffer reply, List<object> sets)
    {
        foreach (object set in sets)
            if (set is byte[] bytes) reply.Bytes(bytes);
            else if (set is List<byte[]> list) foreach (byte[] b in list) reply.Bytes(b);
    }

    enum Kind { Guid, Bit, Int2, Int4, Int8, Float4, Float8, DateTime, Binary, Text }

    /// <summary>
    /// Numeric columns go out as float, losing the exact decimal value that SQL Server's decimal
    /// type keeps. Every unmapped type, such as varchar(50) or time, goes out as nvarchar(max),
    /// whereas SQL Server describes each column with its own type and length.
    /// </summary>
    static Kind KindOf(string pgType) => pgType switch
    {
        "uuid" => Kind.Guid,
        "boolean" => Kind.Bit,
        "smallint" => Kind.Int2,
        "integer" => Kind.Int4,
        "bigint" => Kind.Int8,
        "real" => Kind.Float4,
        "double precision" => Kind.Float8,
        "date" => Kind.DateTime,
        "bytea" => Kind.Binary,
        _ when pgType.StartsWith("numeric") => Kind.Float8,
        _ when pgType.StartsWith("timestamp") => Kind.DateTime,
        _ => Kind.Text,
    };

    /// <summary>COLMETADATA, one ROW per row, and DONE with the row count: one TDS result set.</summary>
    static byte[] ResultSet(NpgsqlDataReader reader, byte doneToken)
    {
        var w = new TdsBuffer();
        int count = reader.FieldCount;
        var kinds = new Kind[count];
        w.Byte(0x81);
        w.UShort((ushort)count);
        for (int i = 0; i < count; i++)
        {
            kinds[i] = KindOf(reader.GetDataTypeName(i));
            w.Int(0);        // user type
            // Every column is flagged nullable, even one PostgreSQL declares NOT NULL, whereas SQL
            // Server marks NOT NULL columns as non-nullable.
            w.UShort(0x0009); // nullable, updatable unknown
            switch (kinds[i])
            {
                case Kind.Guid: w.Byte(0x24); w.Byte(16); break;
                case Kind.Bit: w.Byte(0x68); w.Byte(1); break;
                case Kind.Int2: w.Byte(0x26); w.Byte(2); break;
                case Kind.Int4: w.Byte(0x26); w.Byte(4); break;
                case Kind.Int8: w.Byte(0x26); w.Byte(8); break;
                case Kind.Float4: w.Byte(0x6D); w.Byte(4); break;
                case Kind.Float8: w.Byte(0x6D); w.Byte(8); break;
                case Kind.DateTime: w.Byte(0x6F); w.Byte(8); break;
                case Kind.Binary: w.Byte(0xA5); w.UShort(0xFFFF); break;             // varbinary(max)
                default: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(TdsBuffer.Collation); break; // nvarchar(max)
            }
            w.BVarChar(reader.GetName(i));
        }
        long rows = 0;
        while (reader.Read())
        {
            rows++;
            w.Byte(0xD1);
            for (int i = 0; i < count; i++)
            {
                bool isNull = reader.IsDBNull(i);
                if (kinds[i] is Kind.Binary or Kind.Text)
                {
                    if (isNull) { w.Long(-1); continue; } // PLP NULL
                    byte[] bytes = kinds[i] == Kind.Binary ? reader.GetFieldValue<byte[]>(i)
                        : Encoding.Unicode.GetBytes(reader.GetValue(i) is string s ? s : Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                    w.Long(bytes.Length);
                    if (bytes.Length > 0) { w.Int(bytes.Length); w.Bytes(bytes); }
                    w.Int(0); // PLP terminator
                    continue;
                }
                if (isNull) { w.Byte(0); continue; }
                switch (kinds[i])
                {
                    case Kind.Guid: w.Byte(16); w.Bytes(reader.GetGuid(i).ToByteArray()); break;
                    case Kind.Bit: w.Byte(1); w.Byte(reader.GetBoolean(i) ? (byte)1 : (byte)0); break;
                    case Kind.Int2: w.Byte(2); w.UShort((ushort)reader.GetInt16(i)); break;
                    case Kind.Int4: w.Byte(4); w.Int(reader.GetInt32(i)); break;
                    case Kind.Int8: w.Byte(8); w.Long(reader.GetInt64(i)); break;
                    case Kind.Float4: w.Byte(4); w.Int(BitConverter.SingleToInt32Bits(reader.GetFloat(i))); break;
                    case Kind.Float8: w.Byte(8); w.Long(BitConverter.DoubleToInt64Bits(Convert.ToDouble(reader.GetValue(i)))); break;
                    case Kind.DateTime: DateTimeToTds(w, reader.GetDateTime(i)); break;
                }
            }
        }
        w.Done(doneToken, TdsBuffer.DoneMore | TdsBuffer.DoneCount, TdsBuffer.CurCmdSelect, rows);
        return w.Stream.ToArray();
    }
}
