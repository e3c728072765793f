// Check of the stand-in for Microsoft SQL Server over PostgreSQL (stubs/SqlServer): not SQL Server.
// Run under Mono with a connection string: mono Check.exe "Data Source=127.0.0.1,1433;Initial Catalog=…;User ID=…;Password=…"
// It talks through Mono's System.Data.SqlClient, as the site does, and exits non-zero on the first failure.
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;

static class Check
{
    static int checks;

    static void Expect(bool ok, string what)
    {
        if (!ok) throw new Exception("FAILED: " + what);
        checks++;
        Console.WriteLine("ok: " + what);
    }

    static int Main(string[] args)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture; // as on CI: dates go as 08/25/2005 13:01:02
        try
        {
            Run(args[0]);
            Console.WriteLine(checks + " passed, 0 failed");
            return 0;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            Console.WriteLine(checks + " passed, 1 failed");
            return 1;
        }
    }

    const string Schema = @"
DROP TABLE IF EXISTS check_item CASCADE;
CREATE TABLE check_item (id uuid PRIMARY KEY, name text NOT NULL, qty integer NOT NULL, big bigint,
  flag boolean NOT NULL, created timestamp, price double precision);
CREATE OR REPLACE FUNCTION check_additem(p_id uuid, p_name text, p_qty integer, p_big bigint, p_flag integer, p_created timestamp)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM check_item WHERE name = p_name) THEN
    RAISE EXCEPTION '名称 % 已存在', p_name;
  END IF;
  INSERT INTO check_item VALUES (p_id, p_name, p_qty, p_big, p_flag <> 0, p_created, p_qty * 1.5);
END $$;
CREATE OR REPLACE FUNCTION check_getitem(p_actor uuid, p_id uuid)
RETURNS TABLE(id uuid, name text, qty integer, big bigint, flag boolean, created timestamp, price double precision)
LANGUAGE sql AS $$ SELECT * FROM check_item c WHERE c.id = p_id $$;
CREATE OR REPLACE FUNCTION check_items(p_min integer)
RETURNS SETOF check_item LANGUAGE sql AS $$ SELECT * FROM check_item WHERE qty >= p_min $$;
CREATE OR REPLACE FUNCTION check_searchpage(p_name text, p_pageindex integer, p_pagesize integer)
RETURNS SETOF refcursor LANGUAGE plpgsql AS $$
DECLARE rows refcursor; total refcursor; n integer;
BEGIN
  SELECT count(*) INTO n FROM check_item WHERE p_name IS NULL OR name LIKE '%' || p_name || '%';
  OPEN rows FOR SELECT * FROM check_item WHERE p_name IS NULL OR name LIKE '%' || p_name || '%'
    ORDER BY name OFFSET p_pageindex * p_pagesize LIMIT p_pagesize;
  RETURN NEXT rows;
  OPEN total FOR SELECT n AS recordscount, (n + p_pagesize - 1) / p_pagesize AS pagecount;
  RETURN NEXT total;
END $$;";

    static void Run(string connectionString)
    {
        Guid id1 = Guid.NewGuid(), id2 = Guid.NewGuid(), id3 = Guid.NewGuid(), id4 = Guid.NewGuid();
        DateTime when = new DateTime(2005, 8, 25, 13, 1, 2);
        using (var conn = new SqlConnection(connectionString))
        {
            conn.Open();
            Expect(conn.State == System.Data.ConnectionState.Open, "SqlConnection opens (PRELOGIN, LOGIN7) as " + new SqlConnectionStringBuilder(connectionString).UserID);
            var cmd = conn.CreateCommand();

            cmd.CommandText = Schema;
            cmd.ExecuteNonQuery();
            Expect(true, "multi-statement script creates a table and functions (one returning two refcursors)");

            // Procedure calls as batches: literals written by the code (GUIDs quoted, 1/0, NULL, culture dates).
            cmd.CommandText = "Check_AddItem '" + id1 + "', 'apple', 5, 9000000000, 1, '" + when + "'";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "EXEC Check_AddItem '" + id2 + "', 'banana', 7, NULL, 0, NULL";
            cmd.ExecuteNonQuery();
            Expect(true, "procedure call batch `Name args` and `EXEC Name args` run (date sent as '" + when + "')");

            // RPC of sp_executesql with typed parameters.
            cmd.CommandText = "INSERT INTO [Check_Item] ([ID], [Name], [Qty], [Big], [Flag], [Created], [Price]) VALUES (@ID, @Name, @Qty, @Big, @Flag, @Created, @Price)";
            cmd.Parameters.AddWithValue("@ID", id3);
            cmd.Parameters.AddWithValue("@Name", "cherry");
            cmd.Parameters.AddWithValue("@Qty", 3);
            cmd.Parameters.AddWithValue("@Big", 1234567890123L);
            cmd.Parameters.AddWithValue("@Flag", true);
            cmd.Parameters.AddWithValue("@Created", when.AddDays(1));
            cmd.Parameters.AddWithValue("@Price", 2.25);
            Expect(cmd.ExecuteNonQuery() == 1, "RPC sp_executesql INSERT with uniqueidentifier/nvarchar/int/bigint/bit/datetime/float parameters affects 1 row");
            cmd.Parameters.Clear();

            // Every value as an nvarchar parameter into typed columns (as ImportOrExportData does).
            cmd.CommandText = "INSERT INTO [Check_Item] ([ID], [Name], [Qty], [Flag], [Created]) VALUES (@p0, @p1, @p2, @p3, @p4)";
            cmd.Parameters.AddWithValue("@p0", id4.ToString());
            cmd.Parameters.AddWithValue("@p1", "date");
            cmd.Parameters.AddWithValue("@p2", "1");
            cmd.Parameters.AddWithValue("@p3", "False");
            cmd.Parameters.AddWithValue("@p4", when.ToString());
            Expect(cmd.ExecuteNonQuery() == 1, "RPC with nvarchar parameters converts them to uuid/integer/boolean/timestamp columns");
            cmd.Parameters.Clear();

            // Plain SELECT: typed columns come back.
            cmd.CommandText = "SELECT * FROM [Check_Item] WHERE [ID] = '" + id1 + "'";
            using (var r = cmd.ExecuteReader())
            {
                Expect(r.Read(), "SELECT with [Name] identifiers finds the row added by the procedure call");
                Expect(r["ID"] is Guid && (Guid)r["ID"] == id1, "uuid reads as Guid " + r["ID"]);
                Expect(r["Name"] is string && (string)r["Name"] == "apple", "text reads as string");
                Expect(r["Qty"] is int && (int)r["Qty"] == 5, "integer reads as int");
                Expect(r["Big"] is long && (long)r["Big"] == 9000000000L, "bigint reads as long");
                Expect(r["Flag"] is bool && r["Flag"].ToString() == "True", "boolean reads as bool \"True\"");
                Expect(r["Created"] is DateTime && (DateTime)r["Created"] == when, "timestamp reads as DateTime " + r["Created"]);
                Expect(r["Price"] is double && (double)r["Price"] == 7.5, "double precision reads as double");
                Expect(r.GetName(0) == "id" && r.GetOrdinal("NAME") == 1, "column names come back lower case, found case-insensitively");
                Expect(!r.Read(), "one row only");
            }

            // A procedure call with NULL, a quoted GUID and an @Param (RPC).
            cmd.CommandText = "Check_GetItem NULL, @ID";
            cmd.Parameters.AddWithValue("@ID", id3);
            using (var r = cmd.ExecuteReader())
            {
                Expect(r.Read() && (string)r["name"] == "cherry" && (long)r["big"] == 1234567890123L && (bool)r["flag"]
                    && (DateTime)r["created"] == when.AddDays(1) && (double)r["price"] == 2.25,
                    "procedure call via RPC `Name NULL, @ID` reads back the typed parameters");
                Expect(r.IsDBNull(r.GetOrdinal("big")) == false, "non-null bigint");
            }
            cmd.Parameters.Clear();
            cmd.CommandText = "Check_GetItem NULL, '" + id2 + "'";
            using (var r = cmd.ExecuteReader())
                Expect(r.Read() && r["big"] == DBNull.Value && r["created"] == DBNull.Value && (bool)r["flag"] == false, "NULL values read as DBNull");

            // Table function with ORDER BY [Col].
            cmd.CommandText = "SELECT * FROM Check_Items(2) ORDER BY [Qty] DESC";
            using (var r = cmd.ExecuteReader())
            {
                string names = "";
                while (r.Read()) names += r["Name"] + ",";
                Expect(names == "banana,apple,cherry,", "SELECT * FROM Function(args) ORDER BY [Qty] DESC gives " + names);
            }

            // Function returning two refcursors: two result sets (page rows; then recordscount, pagecount).
            cmd.CommandText = "Check_SearchPage NULL, 1, 3";
            using (var r = cmd.ExecuteReader())
            {
                string names = "";
                while (r.Read()) names += r["Name"] + ",";
                Expect(names == "date,", "paged search: first result set is page 1 of size 3: " + names);
                Expect(r.NextResult() && r.Read(), "paged search: second result set");
                Expect(int.Parse(r["RecordsCount"].ToString()) == 4 && int.Parse(r["PageCount"].ToString()) == 2, "paged search: RecordsCount 4, PageCount 2");
                Expect(!r.NextResult(), "no third result set");
            }
            cmd.CommandText = "Check_SearchPage @Name, 0, 10";
            cmd.Parameters.AddWithValue("@Name", "an");
            using (var r = cmd.ExecuteReader())
            {
                int n = 0;
                while (r.Read()) n++;
                Expect(n == 1 && r.NextResult() && r.Read() && (int)r["recordscount"] == 1, "paged search via RPC with an nvarchar parameter");
            }
            cmd.Parameters.Clear();

            // SqlDataAdapter.Fill (File.cs, FileClass.cs) into a DataSet.
            cmd.CommandText = "SELECT * FROM [Check_Item] WHERE [Qty] > 1";
            var set = new System.Data.DataSet();
            new SqlDataAdapter(cmd).Fill(set, "Item");
            var table = set.Tables["Item"];
            Expect(table.Rows.Count == 3 && table.Columns["ID"].DataType == typeof(Guid) && table.Columns["Created"].DataType == typeof(DateTime)
                && table.Columns["Flag"].DataType == typeof(bool), "SqlDataAdapter.Fill gives a typed DataTable of 3 rows");

            // Several SELECTs in one batch: one result set each; rows affected counted.
            cmd.CommandText = "SELECT [Name] FROM [Check_Item] WHERE [Qty] = 5; SELECT count(*) AS n FROM [Check_Item]";
            using (var r = cmd.ExecuteReader())
            {
                Expect(r.Read() && (string)r[0] == "apple" && r.NextResult() && r.Read() && Convert.ToInt64(r["n"]) == 4, "two SELECTs in a batch give two result sets");
            }
            cmd.CommandText = "UPDATE [Check_Item] SET [Qty] = [Qty] + 1 WHERE [Qty] < 6";
            Expect(cmd.ExecuteNonQuery() == 3, "UPDATE returns the count of rows affected (3)");
            cmd.CommandText = "DELETE FROM [Check_Item] WHERE [ID] = @ID";
            cmd.Parameters.AddWithValue("@ID", id4);
            Expect(cmd.ExecuteNonQuery() == 1, "DELETE via RPC returns 1 row affected");
            cmd.Parameters.Clear();

            // Errors: the function's RAISE EXCEPTION message comes back as a SqlException. (Mono's
            // SqlException.Message repeats the error text after a line break; Errors[0] holds it once.)
            cmd.CommandText = "Check_AddItem '" + Guid.NewGuid() + "', 'apple', 1, NULL, 1, NULL";
            string message = null;
            try { cmd.ExecuteNonQuery(); } catch (SqlException ex) { message = ex.Errors[0].Message; }
            Expect(message == "名称 apple 已存在", "RAISE EXCEPTION comes back as SqlException: " + message);
            cmd.CommandText = "SELECT * FROM [No_Such_Table]";
            message = null;
            try { cmd.ExecuteReader().Close(); } catch (SqlException ex) { message = ex.Errors[0].Message; }
            Expect(message != null && message.Contains("no_such_table"), "PostgreSQL error comes back as SqlException: " + message);
            cmd.CommandText = "SELECT count(*) FROM [Check_Item]";
            Expect(Convert.ToInt32(cmd.ExecuteScalar()) == 3, "the connection still works after an error");
        }

        // Pooling: the next open reuses the connection with the reset flag.
        using (var conn = new SqlConnection(connectionString))
        {
            conn.Open();
            var cmd = new SqlCommand("SELECT [Name] FROM [Check_Item] WHERE [ID] = @ID", conn);
            cmd.Parameters.AddWithValue("@ID", id2);
            Expect((string)cmd.ExecuteScalar() == "banana", "pooled connection reused after reset");
        }

        var wrong = new SqlConnectionStringBuilder(connectionString) { Password = "wrong-password", Pooling = false };
        string loginError = null;
        try { using (var conn = new SqlConnection(wrong.ConnectionString)) conn.Open(); }
        catch (SqlException ex) { loginError = ex.Errors[0].Message; }
        Expect(loginError != null, "a wrong password fails the open: " + loginError);
    }
}
