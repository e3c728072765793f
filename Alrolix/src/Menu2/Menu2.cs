/*
 * Web control that renders menu groups from an XML menu file as collapsible blocks of links.
 * RenderContents resolves the file path and loads the groups. For each group it keeps only the
 * items whose IsVisible accepts the current Powers, and it skips groups left with no visible item.
 * Each group heading carries inline script that toggles its item block.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Alrolix.WebControls.Menu2
{
    /// <summary>
    /// 菜单控件：显示菜单文件中的菜单组与菜单项，只显示没有访问限制、或限制中含有 Powers 之一的菜单项。
    /// </summary>
    [ToolboxData("<{0}:Menu2 runat=server></{0}:Menu2>")]
    public class Menu2 : WebControl
    {
        private string[] _Powers = new string[0];

        /// <summary>
        /// 当前用户及其所属用户组的标识。
        /// </summary>
        [Browsable(false)]
        public string[] Powers
        {
            get { return this._Powers; }
            // Null is stored as an empty array, so only unrestricted items show.
            set { this._Powers = value == null ? new string[0] : value; }
        }

        /// <summary>
        /// 菜单文件路径，相对路径相对于当前页面。（默认：MainMenu.xml）
        /// </summary>
        [DefaultValue("MainMenu.xml")]
        public string MenuFile
        {
            get
            {
                object o = this.ViewState["MenuFile"];
                return o == null ? "MainMenu.xml" : (string)o;
            }
            set { this.ViewState["MenuFile"] = value; }
        }

        /// <summary>
        /// 初始化 Menu2 的新实例。
        /// </summary>
        public Menu2()
            : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>
        /// 输出菜单组与菜单项。
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            string File = this.MenuFile;
            // Without a Page, the path is used as given.
            if (!Path.IsPathRooted(File) && this.Page != null)
                File = this.Page.MapPath(File);
            // A missing menu file renders an empty div rather than failing.
            if (!System.IO.File.Exists(File))
                return;
            MenuGroup[] Groups = new Menu(File).GetMenuGroup();
            for (int i = 0; i < Groups.Length; i++)
            {
                // Items are buffered first so that an empty group can be dropped before its
                // heading is written.
                System.Text.StringBuilder Items = new System.Text.StringBuilder();
                foreach (MenuItem Item in Groups[i].Items)
                {
                    if (!Item.IsVisible(this.Powers))
                        continue;
                    // URL, target and text are encoded before they go into the markup.
                    Items.Append("<div class=\"Menu2Item\"><a href=\"" + HttpUtility.HtmlAttributeEncode(Item.URL) + "\""
                        + (Item.Target != "" ? " target=\"" + HttpUtility.HtmlAttributeEncode(Item.Target) + "\"" : "")
                        + ">" + HttpUtility.HtmlEncode(Item.Text) + "</a></div>");
                }
                // 没有可见菜单项的菜单组不显示。
                if (Items.Length == 0)
                    continue;
                // The group's index makes the ID unique within this control, and ClientID makes it
                // unique on the page.
                string ItemsID = this.ClientID + "_Group" + i.ToString();
                writer.Write("<div class=\"Menu2Group\"><div class=\"Menu2GroupText\" style=\"cursor:pointer;\" onclick=\"var s=document.getElementById('"
                    + ItemsID + "').style;s.display=(s.display=='none'?'':'none');\">" + HttpUtility.HtmlEncode(Groups[i].Text) + "</div>");
                // Groups with Expand set to false start hidden until their heading is clicked.
                writer.Write("<div id=\"" + ItemsID + "\" class=\"Menu2Items\"" + (Groups[i].Expand ? "" : " style=\"display:none;\"") + ">");
                writer.Write(Items.ToString());
                writer.Write("</div></div>");
            }
        }
    }
}
