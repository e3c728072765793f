/*
 * Loads a menu XML file into one XmlDocument kept for the object's lifetime and turns its
 * MenuGroup and MenuItem elements into new MenuGroup and MenuItem objects on every read. Reads and
 * edits share that document, so an edit shows up in later calls at once but reaches the file only
 * when Save writes the whole document back. FindGroup and FindItem do every lookup with an exact,
 * case-sensitive match on the ID attribute. Item IDs are searched across all groups, so
 * AddMenuItem refuses an ID that is already used in any group.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace Alrolix.WebControls.Menu2
{
    /// <summary>
    /// 菜单文件（如 MainMenu.xml）的读写。
    /// </summary>
    /// <remarks>
    /// 文件格式：
    /// <code>
    /// &lt;Menu&gt;
    ///   &lt;MenuGroup ID="组标识" Text="组名" Expand="true"&gt;
    ///     &lt;MenuItem ID="项标识" Text="文字" URL="链接" Target="目标窗口"&gt;
    ///       &lt;Power&gt;可以看到该项的用户或用户组的标识（可有多个，没有则所有人可见）&lt;/Power&gt;
    ///     &lt;/MenuItem&gt;
    ///   &lt;/MenuGroup&gt;
    /// &lt;/Menu&gt;
    /// </code>
    /// </remarks>
    public class Menu
    {
        /// <summary>菜单文件路径。</summary>
        private string XmlFile;
        /// <summary>菜单文档。</summary>
        private XmlDocument Document = new XmlDocument();

        /// <summary>
        /// 打开菜单文件；文件不存在时为空菜单（Save 时创建）。
        /// </summary>
        /// <param name="xmlFile">菜单文件路径。</param>
        public Menu(string xmlFile)
        {
            this.XmlFile = xmlFile;
            // When the file is missing, a bare Menu root is created so that the
            // DocumentElement-based lookups still work. Nothing is written to disk until Save.
            if (File.Exists(xmlFile))
                this.Document.Load(xmlFile);
            else
                this.Document.AppendChild(this.Document.CreateElement("Menu"));
        }

        /// <summary>
        /// 取得所有菜单组。
        /// </summary>
        public MenuGroup[] GetMenuGroup()
        {
            ArrayList Groups = new ArrayList();
            // "MenuGroup" matches only direct children of the root, in document order. An empty
            // root gives an empty array.
            foreach (XmlElement e in this.Document.DocumentElement.SelectNodes("MenuGroup"))
                Groups.Add(ToMenuGroup(e));
            return (MenuGroup[])Groups.ToArray(typeof(MenuGroup));
        }

        /// <summary>
        /// 取得指定的菜单组。
        /// </summary>
        /// <param name="id">菜单组标识符。</param>
        /// <returns>菜单组，不存在时为 null。</returns>
        public MenuGroup GetMenuGroup(string id)
        {
            // The result is built fresh from the element, so changing its fields does not change
            // the document. Edits go through the Add and Remove methods.
            XmlElement e = FindGroup(id);
            return e == null ? null : ToMenuGroup(e);
        }

        /// <summary>
        /// 取得指定的菜单项（在所有菜单组中查找）。
        /// </summary>
        /// <param name="id">菜单项标识符。</param>
        /// <returns>菜单项，不存在时为 null。</returns>
        public MenuItem GetMenuItem(string id)
        {
            XmlElement e = FindItem(id);
            return e == null ? null : ToMenuItem(e);
        }

        /// <summary>
        /// 添加菜单组。
        /// </summary>
        /// <param name="id">菜单组标识符。</param>
        /// <param name="text">显示的文字。</param>
        /// <param name="expand">是否展开显示。</param>
        /// <exception cref="RepeatException">标识符已经存在。</exception>
        public void AddMenuGroup(string id, string text, bool expand)
        {
            if (FindGroup(id) != null)
                throw new RepeatException("菜单组“" + id + "”已经存在。");
            XmlElement e = this.Document.CreateElement("MenuGroup");
            e.SetAttribute("ID", id);
            e.SetAttribute("Text", text);
            e.SetAttribute("Expand", expand ? "true" : "false");
            this.Document.DocumentElement.AppendChild(e);
        }

        /// <summary>
        /// 添加所有人都可以看到的菜单项。
        /// </summary>
        public void AddMenuItem(string groupId, string id, string text, string url, string target)
        {
            AddMenuItem(groupId, id, text, url, target, new string[0]);
        }

        /// <summary>
        /// 添加菜单项。
        /// </summary>
        /// <param name="groupId">所在菜单组的标识符。</param>
        /// <param name="id">菜单项标识符。</param>
        /// <param name="text">显示的文字。</param>
        /// <param name="url">链接URL。</param>
        /// <param name="target">打开链接的目标窗口。</param>
        /// <param name="powers">可以看到该项的用户或用户组的标识；为空则所有人可见。</param>
        /// <exception cref="NotFoundException">菜单组不存在。</exception>
        /// <exception cref="RepeatException">菜单项标识符已经存在。</exception>
        public void AddMenuItem(string groupId, string id, string text, string url, string target, string[] powers)
        {
            // The group is checked before the item ID, so a missing group is reported even when
            // the ID is also a duplicate.
            XmlElement Group = FindGroup(groupId);
            if (Group == null)
                throw new NotFoundException("菜单组“" + groupId + "”不存在。");
            if (FindItem(id) != null)
                throw new RepeatException("菜单项“" + id + "”已经存在。");
            XmlElement e = this.Document.CreateElement("MenuItem");
            e.SetAttribute("ID", id);
            e.SetAttribute("Text", text);
            e.SetAttribute("URL", url);
            e.SetAttribute("Target", target);
            // A null powers array is treated like an empty one: the item gets no Power children
            // and, by the file format, everyone can see it.
            if (powers != null)
            {
                foreach (string Power in powers)
                {
                    XmlElement p = this.Document.CreateElement("Power");
                    p.InnerText = Power;
                    e.AppendChild(p);
                }
            }
            // The item is appended, so it comes last in its group's order.
            Group.AppendChild(e);
        }

        /// <summary>
        /// 移除菜单项（不存在则不做任何事）。
        /// </summary>
        /// <param name="id">菜单项标识符。</param>
        public void RemoveMenuItem(string id)
        {
            // FindItem returns the first match in document order, so when a loaded file holds the
            // same ID twice, only the first copy is removed.
            XmlElement e = FindItem(id);
            if (e != null)
                e.ParentNode.RemoveChild(e);
        }

        /// <summary>
        /// 保存菜单文件。
        /// </summary>
        public void Save()
        {
            // UTF8Encoding(false) writes the file without a byte order mark. The writer replaces
            // the whole file, and the finally block closes it even when Document.Save throws.
            XmlTextWriter w = new XmlTextWriter(this.XmlFile, new UTF8Encoding(false));
            try
            {
                w.Formatting = Formatting.Indented;
                w.Indentation = 1;
                w.IndentChar = '\t';
                this.Document.Save(w);
            }
            finally
            {
                w.Close();
            }
        }

        private XmlElement FindGroup(string id)
        {
            foreach (XmlElement e in this.Document.DocumentElement.SelectNodes("MenuGroup"))
                if (e.GetAttribute("ID") == id)
                    return e;
            return null;
        }

        private XmlElement FindItem(string id)
        {
            // The path reaches only items directly under groups that sit directly under the root.
            // Items nested any deeper are neither found nor treated as duplicates.
            foreach (XmlElement e in this.Document.DocumentElement.SelectNodes("MenuGroup/MenuItem"))
                if (e.GetAttribute("ID") == id)
                    return e;
            return null;
        }

        private static MenuGroup ToMenuGroup(XmlElement e)
        {
            MenuGroup Group = new MenuGroup();
            Group.ID = e.GetAttribute("ID");
            Group.Text = e.GetAttribute("Text");
            // Only an Expand value equal to "false", ignoring case, collapses a group. For
            // example, "False" gives false, while "no", "0" or a missing attribute all give true.
            Group.Expand = string.Compare(e.GetAttribute("Expand"), "false", true) != 0;
            ArrayList Items = new ArrayList();
            foreach (XmlElement i in e.SelectNodes("MenuItem"))
                Items.Add(ToMenuItem(i));
            Group.Items = (MenuItem[])Items.ToArray(typeof(MenuItem));
            return Group;
        }

        private static MenuItem ToMenuItem(XmlElement e)
        {
            MenuItem Item = new MenuItem();
            Item.ID = e.GetAttribute("ID");
            Item.Text = e.GetAttribute("Text");
            Item.URL = e.GetAttribute("URL");
            Item.Target = e.GetAttribute("Target");
            ArrayList Powers = new ArrayList();
            foreach (XmlElement p in e.SelectNodes("Power"))
                Powers.Add(p.InnerText.Trim());
            Item.Powers = (string[])Powers.ToArray(typeof(string));
            return Item;
        }
    }
}
