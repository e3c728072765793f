/*
 * Paging bar that works out the page count from RecordsCount and PageSize, then renders a summary
 * plus first, previous, numbered, next and last links around PageIndex. CreatePageLink builds each
 * link as a postback carrying the zero-based page index, then lets PageNumberDataBound handlers
 * rewrite it. On postback, RaisePostBackEvent stores that index in PageIndex and raises
 * PageSelectedCommand. All three numbers live in view state, and the setters clamp them to their
 * lower bounds.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Alrolix.WebControls.PageNavigate
{
    /// <summary>
    /// 分页导航控件：按记录总数和每页记录数显示首页、上一页、页码、下一页、尾页的链接。
    /// 没有处理 PageNumberDataBound 事件改写链接时，单击链接回发本页并引发 PageSelectedCommand 事件。
    /// </summary>
    [ToolboxData("<{0}:PageNavigate runat=server></{0}:PageNavigate>")]
    public class PageNavigate : WebControl, IPostBackEventHandler
    {
        /// <summary>
        /// 处理页码链接生成事件的方法。
        /// </summary>
        public delegate void PageNumberEventHandler(object source, PageNumberEventArgs e);

        /// <summary>
        /// 处理选中页码事件的方法。
        /// </summary>
        public delegate void PageCommandEventHandler(object source, CommandEventArgs e);

        /// <summary>
        /// 每生成一个页码链接时引发，可以改写链接的地址。
        /// </summary>
        public event PageNumberEventHandler PageNumberDataBound;

        /// <summary>
        /// 单击页码链接回发后引发，此时 PageIndex 已是选中的页。
        /// </summary>
        public event PageCommandEventHandler PageSelectedCommand;

        public PageNavigate()
            : base(HtmlTextWriterTag.Div)
        {
        }

        #region 属性

        /// <summary>
        /// 记录总数。
        /// </summary>
        [Category("Data"), DefaultValue(0), Description("记录总数。")]
        public int RecordsCount
        {
            get { object o = ViewState["RecordsCount"]; return o == null ? 0 : (int)o; }
            set { ViewState["RecordsCount"] = value < 0 ? 0 : value; }
        }

        /// <summary>
        /// 每页记录数。
        /// </summary>
        [Category("Data"), DefaultValue(10), Description("每页记录数。")]
        public int PageSize
        {
            get { object o = ViewState["PageSize"]; return o == null ? 10 : (int)o; }
            // A minimum of 1 keeps the division in PageCount from dividing by zero.
            set { ViewState["PageSize"] = value < 1 ? 1 : value; }
        }

        /// <summary>
        /// 当前页的下标，从0开始。
        /// </summary>
        [Category("Data"), DefaultValue(0), Description("当前页的下标，从0开始。")]
        public int PageIndex
        {
            get { object o = ViewState["PageIndex"]; return o == null ? 0 : (int)o; }
            // No upper bound is applied here; RenderContents clamps an out-of-range index for
            // display.
            set { ViewState["PageIndex"] = value < 0 ? 0 : value; }
        }

        /// <summary>
        /// 总页数。
        /// </summary>
        [Browsable(false)]
        public int PageCount
        {
            // Rounds up: 25 records at 10 per page give (25 + 9) / 10 = 3 pages, and 0 records
            // give 0 pages.
            get { return (RecordsCount + PageSize - 1) / PageSize; }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 引发 PageNumberDataBound 事件。
        /// </summary>
        protected virtual void OnPageNumberDataBound(PageNumberEventArgs e)
        {
            if (PageNumberDataBound != null)
                PageNumberDataBound(this, e);
        }

        /// <summary>
        /// 引发 PageSelectedCommand 事件。
        /// </summary>
        protected virtual void OnPageSelectedCommand(CommandEventArgs e)
        {
            if (PageSelectedCommand != null)
                PageSelectedCommand(this, e);
        }

        /// <summary>
        /// 单击页码链接回发时把选中的页设为当前页并引发 PageSelectedCommand 事件。
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            int Number;
            // An argument that is not a number is ignored, and no event is raised.
            if (!int.TryParse(eventArgument, out Number))
                return;
            PageIndex = Number;
            // The command name is "Page", and the argument is the posted number.
            OnPageSelectedCommand(new CommandEventArgs("Page", Number));
        }

        #endregion

        #region 呈现

        /// <summary>
        /// 生成一个页码链接：默认回发本页，再由 PageNumberDataBound 事件改写。
        /// </summary>
        private HyperLink CreatePageLink(int pageNumber, string text)
        {
            HyperLink Link = new HyperLink();
            Link.Text = text;
            // Without a Page, the link has no URL unless a handler sets one.
            if (Page != null)
                Link.NavigateUrl = Page.ClientScript.GetPostBackClientHyperlink(this, pageNumber.ToString());
            // The handler runs after the default URL is set, so it can replace that URL.
            OnPageNumberDataBound(new PageNumberEventArgs(pageNumber, Link));
            return Link;
        }

        /// <summary>
        /// 当前页和无法跳转的链接只显示文字。
        /// </summary>
        private void RenderPageItem(HtmlTextWriter writer, int pageNumber, string text, bool enabled)
        {
            if (enabled)
            {
                CreatePageLink(pageNumber, text).RenderControl(writer);
            }
            else
            {
                writer.Write(text);
            }
            // A space separates every item, whether it is linked or not.
            writer.Write(" ");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int Count = PageCount;
            int Index = PageIndex;
            // An index past the end shows the last page: index 7 with 3 pages displays page 3.
            if (Count > 0 && Index >= Count)
                Index = Count - 1;
            writer.Write("共 " + RecordsCount + " 条记录 第 " + (Count == 0 ? 0 : Index + 1) + "/" + Count + " 页 ");
            // With zero or one page, only the summary is written.
            if (Count <= 1)
                return;
            RenderPageItem(writer, 0, "首页", Index > 0);
            // On the first page Index - 1 is -1, but it is never used, since the item is not
            // linked.
            RenderPageItem(writer, Index - 1, "上一页", Index > 0);
            int PageNumbersCount = 10;//同时显示的页码个数。
            // The window of page numbers centres on Index and is shifted to stay within
            // 0..Count-1. With 25 pages, index 12 shows pages 8–17 and index 23 shows 16–25; with
            // 4 pages, every page shows.
            int First = Index - PageNumbersCount / 2;
            if (First + PageNumbersCount > Count)
                First = Count - PageNumbersCount;
            if (First < 0)
                First = 0;
            for (int i = First; i < Count && i < First + PageNumbersCount; i++)
            {
                // The current page is written as plain text.
                RenderPageItem(writer, i, (i + 1).ToString(), i != Index);
            }
            RenderPageItem(writer, Index + 1, "下一页", Index < Count - 1);
            RenderPageItem(writer, Count - 1, "尾页", Index < Count - 1);
        }

        #endregion
    }
}
