/*
 * Text helpers for SQL LIKE patterns and for human-readable file sizes.
 */
using System;

namespace Alrolix
{
    /// <summary>
    /// 常用的文本处理。
    /// </summary>
    public class General
    {
        private General()
        {
        }

        /// <summary>
        /// 转义放在 LIKE '%…%' 之中的文本：单引号成对，通配符放进方括号。
        /// </summary>
        public static string FixSQLCommandTextLike(string s)
        {
            // Brackets are escaped first, or the ones added around % and _ would be escaped again:
            // "5%_[" becomes "5[%][_][[]".
            return s.Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
        }

        /// <summary>
        /// 把字节数写成便于阅读的大小。
        /// </summary>
        public static string ConvertToFileSize(long bytes)
        {
            if (bytes < 1024)
                return bytes.ToString() + " B";
            // Scaled sizes keep up to two decimals: 1536 bytes gives "1.5 KB".
            if (bytes < 1024 * 1024)
                return (bytes / 1024.0).ToString("0.##") + " KB";
            if (bytes < 1024L * 1024 * 1024)
                return (bytes / (1024.0 * 1024)).ToString("0.##") + " MB";
            return (bytes / (1024.0 * 1024 * 1024)).ToString("0.##") + " GB";
        }
    }
}
