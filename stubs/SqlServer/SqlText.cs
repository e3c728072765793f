// Stand-in for Microsoft SQL Server over PostgreSQL: not SQL Server. The only rewrites of the
// T-SQL text that the site sends, so that PostgreSQL can run it:
//   [Name]                      -> "name"  (the same identifier as unquoted Name in PostgreSQL)
//   Name arg, ...  / EXEC Name arg, ...  -> SELECT * FROM Name(arg, ...)
// Everything else (plain SELECT/INSERT/UPDATE/DELETE, scripts) passes through unchanged.
// @Param references stay: Npgsql binds them by name as PostgreSQL parameters ($1, ...).
using System.Text;

namespace SqlServerStandIn;

static class SqlText
{
    // A batch whose first word is one of these is a statement, not a procedure call.
    static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase)
    {
        "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER", "WITH", "BEGIN", "SET", "DO",
        "COMMIT", "ROLLBACK", "START", "END", "ABORT", "SAVEPOINT", "RELEASE", "TRUNCATE", "GRANT", "REVOKE",
        "DECLARE", "VALUES", "TABLE", "SHOW", "EXPLAIN", "ANALYZE", "VACUUM", "COPY", "LOCK", "COMMENT", "CALL",
        "FETCH", "CLOSE", "MOVE", "RESET", "DISCARD", "MERGE", "PREPARE", "DEALLOCATE", "LISTEN", "UNLISTEN",
        "NOTIFY", "REINDEX", "CLUSTER", "REFRESH", "SECURITY", "IMPORT", "CHECKPOINT", "REASSIGN", "LOAD",
    };

    /// <summary>Turns the text SqlClient sent into the text PostgreSQL runs.</summary>
    /// <param name="isCall">true when the batch was a procedure call.</param>
    public static string Translate(string sql, out bool isCall)
    {
        isCall = false;
        int i = SkipSpace(sql, 0);
        string word = ReadName(sql, ref i);
        if (word.Equals("EXEC", StringComparison.OrdinalIgnoreCase) || word.Equals("EXECUTE", StringComparison.OrdinalIgnoreCase))
        {
            i = SkipSpace(sql, i);
            word = ReadName(sql, ref i);
        }
        else if (word.Length == 0 || Keywords.Contains(word))
            return Brackets(sql);
        if (word.Length == 0 || (i < sql.Length && !char.IsWhiteSpace(sql[i]) && sql[i] != ';'))
            return Brackets(sql);

        string name = word.Replace("[", "").Replace("]", "");
        if (name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase)) name = name.Substring(4);
        string args = sql.Substring(i).Trim().TrimEnd(';');
        isCall = true;
        return "SELECT * FROM " + name + "(" + Brackets(args) + ")";
    }

    /// <summary>True when the translated text starts with SELECT or WITH (it may return refcursors).</summary>
    public static bool IsQuery(string sql)
    {
        int i = SkipSpace(sql, 0);
        string word = ReadName(sql, ref i);
        return word.Equals("SELECT", StringComparison.OrdinalIgnoreCase) || word.Equals("WITH", StringComparison.OrdinalIgnoreCase);
    }

    static bool IsIdentChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';

    static int SkipSpace(string s, int i)
    {
        while (i < s.Length)
        {
            if (char.IsWhiteSpace(s[i])) i++;
            else if (s[i] == '-' && i + 1 < s.Length && s[i + 1] == '-') { i = s.IndexOf('\n', i); if (i < 0) return s.Length; }
            else if (s[i] == '/' && i + 1 < s.Length && s[i + 1] == '*') { i = s.IndexOf("*/", i + 2, StringComparison.Ordinal); if (i < 0) return s.Length; i += 2; }
            else break;
        }
        return i;
    }

    // A name such as TWMP_User_Login, dbo.X or [dbo].[X].
    static string ReadName(string s, ref int i)
    {
        int start = i;
        while (i < s.Length)
        {
            if (IsIdentChar(s[i]) || s[i] == '.') i++;
            else if (s[i] == '[') { int j = s.IndexOf(']', i); if (j < 0) break; i = j + 1; }
            else break;
        }
        return s.Substring(start, i - start);
    }

    /// <summary>Rewrites [Name] into "name" outside string literals, quoted names, comments and
    /// dollar-quoted bodies. A '[' right after a name or ')' is an array subscript and stays.</summary>
    public static string Brackets(string s)
    {
        var sb = new StringBuilder(s.Length);
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            int end = -1;
            if (c == '\'' || c == '"')
            {
                end = i + 1;
                while (end < s.Length && !(s[end] == c && (end + 1 >= s.Length || s[end + 1] != c))) end += s[end] == c ? 2 : 1;
                end = Math.Min(end + 1, s.Length);
            }
            else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
            {
                end = s.IndexOf('\n', i);
                end = end < 0 ? s.Length : end;
            }
            else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
            {
                end = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                end = end < 0 ? s.Length : end + 2;
            }
            else if (c == '$' && (i == 0 || !IsIdentChar(s[i - 1])))
            {
                int j = i + 1;
                while (j < s.Length && (char.IsLetter(s[j]) || s[j] == '_' || (j > i + 1 && char.IsDigit(s[j])))) j++;
                if (j < s.Length && s[j] == '$')
                {
                    string tag = s.Substring(i, j - i + 1);
                    end = s.IndexOf(tag, j + 1, StringComparison.Ordinal);
                    end = end < 0 ? s.Length : end + tag.Length;
                }
            }
            else if (c == '[' && (i == 0 || !(IsIdentChar(s[i - 1]) || s[i - 1] == ')' || s[i - 1] == ']')))
            {
                int j = s.IndexOf(']', i + 1);
                if (j > i + 1 && !char.IsDigit(s[i + 1]) && s.AsSpan(i + 1, j - i - 1).IndexOfAnyExcept(NameChars) < 0)
                {
                    sb.Append('"');
                    foreach (char n in s.AsSpan(i + 1, j - i - 1)) sb.Append(n >= 'A' && n <= 'Z' ? (char)(n + 32) : n);
                    sb.Append('"');
                    i = j + 1;
                    continue;
                }
            }
            if (end > i) { sb.Append(s, i, end - i); i = end; }
            else { sb.Append(c); i++; }
        }
        return sb.ToString();
    }

    static readonly System.Buffers.SearchValues<char> NameChars =
        System.Buffers.SearchValues.Create("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_ #$");
}
