using System.Web;

namespace Alrolix.Website
{
    /// <summary>
    /// 三项置值枚举。
    /// </summary>
    public enum TrinomialType : int
    {
        /// <summary>No；否。</summary>
        No = -1,
        /// <summary>YesOrNo；是或否。</summary>
        YesOrNo = 0,
        /// <summary>Yes；是。</summary>
        Yes = 1,
    }
}
