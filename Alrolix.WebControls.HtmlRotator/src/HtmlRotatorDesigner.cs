using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using Alrolix.WebControls.HtmlRotator;
using System.IO;

namespace Alrolix.WebControls.HtmlRotator
{
    /// <summary>
    /// Html轮转器的设计器。
    /// </summary>
    public class HtmlRotatorDesigner : ControlDesigner
    {
        #region 构造函数

        public HtmlRotatorDesigner()
        {
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // The cast throws InvalidCastException if the designer is attached to anything other
            // than an HtmlRotator; it runs before base.Initialize so the field is set first.
            htmlRotator = (HtmlRotator)component;
            base.Initialize(component);
        }


        #endregion

        // Allows Visual Studio to render the control in design mode.
        // Gets the design-time HTML.
        /// <summary>
        /// 获取设计时的 HTML。
        /// </summary>
        public override string GetDesignTimeHtml()
        {

            StringWriter s = new StringWriter();
            HtmlTextWriter writer = new HtmlTextWriter(s);

            // Base the rendering on the properties set by the control.
            // 由控制器设定的属性得到渲染。
            htmlRotator.Style.Add("OVERFLOW", "hidden");
            htmlRotator.RenderBeginTag(writer);
            // An empty Htmls list still renders the begin and end tags, so the editor shows an
            // empty box.
            if (htmlRotator.Htmls.Count > 0)
            {
                // Only the first snippet is previewed; the hidden overflow clips it to the
                // control's size.
                writer.WriteLine(htmlRotator.Htmls[0]);
            }
            htmlRotator.RenderEndTag(writer);

            return (s.ToString());
        }

        private HtmlRotator htmlRotator = null;
    }
}
