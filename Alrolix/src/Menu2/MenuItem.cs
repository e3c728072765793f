/*
 * Menu item data with a case-insensitive check of its access list against the caller's
 * identifiers.
 */
using System;

namespace Alrolix.WebControls.Menu2
{
    /// <summary>
    /// 菜单项。
    /// </summary>
    public class MenuItem
    {
        /// <summary>标识符。</summary>
        public string ID = "";
        /// <summary>显示的文字。</summary>
        public string Text = "";
        /// <summary>链接URL。</summary>
        public string URL = "";
        /// <summary>打开链接的目标窗口。</summary>
        public string Target = "";
        /// <summary>可以看到该菜单项的用户或用户组的标识；为空则所有人都可以看到。</summary>
        public string[] Powers = new string[0];

        /// <summary>
        /// 判断菜单项对指定的用户/用户组标识是否可见：没有限制，或限制中含有其中之一（不区分大小写）。
        /// </summary>
        /// <param name="powers">用户及其所属用户组的标识。</param>
        public bool IsVisible(string[] powers)
        {
            // An item with no restrictions is visible to everyone, even when powers is null.
            if (this.Powers.Length == 0)
                return true;
            // A restricted item is hidden from a caller with no identifiers.
            if (powers == null)
                return false;
            // Any single match is enough: Powers {"Admin"} against powers {"admin","Guest"}
            // returns true.
            foreach (string Power in this.Powers)
                foreach (string p in powers)
                    if (string.Compare(Power, p, true) == 0)
                        return true;
            return false;
        }
    }
}
