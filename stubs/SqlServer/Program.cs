// Stand-in for Microsoft SQL Server over PostgreSQL: not SQL Server. It listens for TDS 7.4 (as
// Mono's System.Data.SqlClient speaks it) and hands each statement to a PostgreSQL server.
//
// Settings (argument, else environment variable, else default):
//   --port N    SQLSERVER_PORT   1433        TCP port on 127.0.0.1 that SqlClient connects to
//   --pghost H  PGHOST           127.0.0.1   PostgreSQL host
//   --pgport N  PGPORT           5432        PostgreSQL port
// SQLSERVER_TRACE=1 prints every statement as it goes to PostgreSQL.
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

static class Program
{
    public static string PgHost = "127.0.0.1";
    public static int PgPort = 5432;
    public static bool Trace;

    static int Main(string[] args)
    {
        string Setting(string arg, string env, string dflt)
        {
            int i = Array.IndexOf(args, arg);
            if (i >= 0 && i + 1 < args.Length) return args[i + 1];
            return Environment.GetEnvironmentVariable(env) is { Length: > 0 } v ? v : dflt;
        }
        int port = int.Parse(Setting("--port", "SQLSERVER_PORT", "1433"));
        PgHost = Setting("--pghost", "PGHOST", "127.0.0.1");
        PgPort = int.Parse(Setting("--pgport", "PGPORT", "5432"));
        Trace = Environment.GetEnvironmentVariable("SQLSERVER_TRACE") == "1";

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, PostgreSQL at {PgHost}:{PgPort}");
        int spid = 50;
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            var session = new TdsSession(client, (ushort)Interlocked.Increment(ref spid));
            new Thread(session.Run) { IsBackground = true }.Start();
        }
    }
}
