using System;

namespace Alrolix.WebControls.Menu2
{
    /// <summary>
    /// 菜单组。
    /// </summary>
    public class MenuGroup
    {
        /// <summary>标识符。</summary>
        public string ID = "";
        /// <summary>显示的文字。</summary>
        public string Text = "";
        /// <summary>是否展开显示。</summary>
        public bool Expand = true;
        /// <summary>组中的菜单项。</summary>
        public MenuItem[] Items = new MenuItem[0];
    }
}
