/*
 * Message-only exception for a sought object that does not exist.
 */
using System;

namespace Alrolix
{
    /// <summary>
    /// 要找的对象不存在。
    /// </summary>
    public class NotFoundException : Exception
    {
        public NotFoundException(string message)
            : base(message)
        {
        }
    }
}
