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
        /// <summary>True；是（同 Yes）。</summary>
        True = Yes,
        /// <summary>False；否（同 No）。</summary>
        False = No,
        /// <summary>True_False；是或否（同 YesOrNo）。</summary>
        True_False = YesOrNo,
        /// <summary>All；全部（同 YesOrNo）。</summary>
        All = YesOrNo,
        /// <summary>Any；任意（同 YesOrNo）。</summary>
        Any = YesOrNo,
        /// <summary>Empty；不限（同 YesOrNo）。</summary>
        Empty = YesOrNo,
        /// <summary>Ignore；忽略（同 YesOrNo）。</summary>
        Ignore = YesOrNo,
        /// <summary>Indeterminate；不确定（同 YesOrNo）。</summary>
        Indeterminate = YesOrNo,
        /// <summary>Missing；未指定（同 YesOrNo）。</summary>
        Missing = YesOrNo,
        /// <summary>None；不限（同 YesOrNo）。</summary>
        None = YesOrNo,
        /// <summary>Undefined；未定义（同 YesOrNo）。</summary>
        Undefined = YesOrNo,
    }
}
