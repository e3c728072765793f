/*
 * Exception type that only passes its message to the base Exception.
 */
using System;

namespace Alrolix
{
    /// <summary>
    /// 对象重复。
    /// </summary>
    public class RepeatException : Exception
    {
        public RepeatException(string message)
            : base(message)
        {
        }
    }
}
