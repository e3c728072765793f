/*
 * Renders a div that shows the stored HTML fragments, and scrolls them inside a marquee in the
 * direction given by RotatorType; the marquee pauses while the mouse is over it. Fragments come
 * from Htmls or AddHtml and are written in insertion order. Render maps each of the four scroll
 * directions to a marquee direction. Any other RotatorType, such as Multi, gets no marquee.
 * Horizontal types put the fragments on one unbroken line of spans. Vertical types put each
 * fragment in its own div. Multi uses inline-block divs, which flow side by side and wrap.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Alrolix.WebControls.HtmlRotator
{
    /// <summary>
    /// Html轮转器：把加入的各段Html按指定的方向轮流滚动显示。
    /// </summary>
    [ToolboxData("<{0}:HtmlRotator runat=server></{0}:HtmlRotator>")]
    [Designer(typeof(HtmlRotatorDesigner))]
    public class HtmlRotator : WebControl
    {
        #region 构造函数

        public HtmlRotator()
            : base(HtmlTextWriterTag.Div)
        {
        }

        #endregion

        #region 属性

        private StringCollection _Htmls = new StringCollection();
        /// <summary>
        /// 要轮转显示的各段Html。
        /// </summary>
        [Browsable(false)]
        public StringCollection Htmls
        {
            get { return _Htmls; }
        }

        private HtmlRotatorType _RotatorType = HtmlRotatorType.BottomToTop;
        /// <summary>
        /// 轮转的方向。
        /// </summary>
        [Category("Appearance"), DefaultValue(typeof(HtmlRotatorType), "BottomToTop"), Description("轮转的方向。")]
        public HtmlRotatorType RotatorType
        {
            get { return _RotatorType; }
            set { _RotatorType = value; }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 添加一段要轮转显示的Html。
        /// </summary>
        protected void AddHtml(string html)
        {
            _Htmls.Add(html);
        }

        /// <summary>
        /// 呈现轮转器：水平方向的各段排成一行，垂直方向的各段各占一行，在滚动框中按方向移动，鼠标停留时暂停；多行多列时各段依次排列，不滚动。
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            // Added to Style before RenderBeginTag so it lands in the outer div's style attribute;
            // it hides fragments that scroll outside the box.
            Style.Add("OVERFLOW", "hidden");
            RenderBeginTag(output);
            // Stays null for every type but the four directions, and null skips both the marquee's
            // opening and closing tags.
            string Direction = null;
            switch (RotatorType)
            {
                case HtmlRotatorType.RightToLeft: Direction = "left"; break;
                case HtmlRotatorType.LeftToRight: Direction = "right"; break;
                case HtmlRotatorType.TopToBottom: Direction = "down"; break;
                case HtmlRotatorType.BottomToTop: Direction = "up"; break;
            }
            // Only the two horizontal types wrap fragments in spans inside nobr, so a long row
            // stays on one line and scrolls sideways instead of wrapping.
            bool Horizontal = RotatorType == HtmlRotatorType.RightToLeft || RotatorType == HtmlRotatorType.LeftToRight;
            if (Direction != null)
            {
                // scrollamount 2 moves the content 2 pixels per step; the stop/start handlers give
                // the pause on hover.
                output.Write("<marquee direction=\"" + Direction + "\" scrollamount=\"2\" width=\"100%\" height=\"100%\" onmouseover=\"this.stop()\" onmouseout=\"this.start()\">");
            }
            if (Horizontal)
            {
                output.Write("<nobr>");
            }
            foreach (string Html in _Htmls)
            {
                // The tag chosen here must match the closing tag chosen two lines below: span when
                // horizontal, otherwise div for both Multi and the vertical types.
                output.Write(Horizontal ? "<span>" : (RotatorType == HtmlRotatorType.Multi ? "<div style=\"display:inline-block\">" : "<div>"));
                // The fragment is written as-is with no encoding, so it must already be valid
                // markup.
                output.Write(Html);
                output.Write(Horizontal ? "</span>" : "</div>");
            }
            if (Horizontal)
            {
                output.Write("</nobr>");
            }
            if (Direction != null)
            {
                output.Write("</marquee>");
            }
            RenderEndTag(output);
        }

        #endregion
    }
}
