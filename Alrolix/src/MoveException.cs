/*
 * Message-only exception for an object that cannot be moved to a position.
 */
using System;

namespace Alrolix
{
    /// <summary>
    /// 对象不能移动到指定的位置。
    /// </summary>
    public class MoveException : Exception
    {
        public MoveException(string message)
            : base(message)
        {
        }
    }
}
