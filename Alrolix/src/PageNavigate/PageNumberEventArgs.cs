/*
 * Event data pairing a page index with the HyperLink generated for it. Both values are set once in
 * the constructor and exposed read-only, so a handler changes the link only through the control it
 * receives.
 */
using System;
using System.Web.UI.WebControls;

namespace Alrolix.WebControls.PageNavigate
{
    /// <summary>
    /// 页码链接生成事件的数据。
    /// </summary>
    public class PageNumberEventArgs : EventArgs
    {
        private int _PageNumber;
        private HyperLink _PageNumberControl;

        public PageNumberEventArgs(int pageNumber, HyperLink pageNumberControl)
        {
            _PageNumber = pageNumber;
            _PageNumberControl = pageNumberControl;
        }

        /// <summary>
        /// 链接指向的页的下标，从0开始。
        /// </summary>
        public int PageNumber
        {
            get { return _PageNumber; }
        }

        /// <summary>
        /// 页码链接控件，可以改写它的 NavigateUrl。
        /// </summary>
        public HyperLink PageNumberControl
        {
            get { return _PageNumberControl; }
        }
    }
}
