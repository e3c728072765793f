using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Alrolix.WebControls.HtmlRotator
{
    /// <summary>
    /// Html轮转器的类型。
    /// </summary>
    public enum HtmlRotatorType
    {
        /// <summary>
        /// 从右向左(水平)。
        /// </summary>
        RightToLeft = 1,
        /// <summary>
        /// 从左向右(水平)。
        /// </summary>
        LeftToRight,
        /// <summary>
        /// 从上向下(垂直)。
        /// </summary>
        TopToBottom,
        /// <summary>
        /// 从下向上(垂直)。
        /// </summary>
        BottomToTop,
        /// <summary>
        /// 多行多列。
        /// </summary>
        Multi,
    }
}
