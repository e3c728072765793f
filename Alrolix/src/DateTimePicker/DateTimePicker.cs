/*
 * Renders a single text input that holds a date and time in a fixed invariant-culture format, and
 * reads the posted text back into the DateTime view-state value. An empty box stands for
 * DateTime.MinValue in both directions. Text that matches none of the accepted formats leaves the
 * previous value unchanged.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Alrolix.WebControls.DateTimePicker
{
    /// <summary>
    /// 日期时间输入控件：以“年-月-日 时:分:秒”显示，回发时取回输入的日期时间；空白表示 DateTime.MinValue。
    /// </summary>
    [ToolboxData("<{0}:DateTimePicker runat=server></{0}:DateTimePicker>")]
    [DefaultProperty("DateTime")]
    public class DateTimePicker : WebControl, IPostBackDataHandler
    {
        /// <summary>
        /// 显示和输入的格式。
        /// </summary>
        public const string Format = "yyyy-MM-dd HH:mm:ss";

        public DateTimePicker()
            : base(HtmlTextWriterTag.Input)
        {
        }

        /// <summary>
        /// 选中的日期时间，默认为当前时间。
        /// </summary>
        [Category("Data"), Description("选中的日期时间。")]
        public DateTime DateTime
        {
            // Until a value is set, each read returns the current time afresh.
            get { object o = ViewState["DateTime"]; return o == null ? DateTime.Now : (DateTime)o; }
            set { ViewState["DateTime"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            // The input's name is UniqueID, so the posted field's key identifies this control when
            // LoadPostData runs.
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            DateTime Value = this.DateTime;
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Value == DateTime.MinValue ? "" : Value.ToString(Format, CultureInfo.InvariantCulture));
            // Maxlength is the format's 19 characters.
            writer.AddAttribute(HtmlTextWriterAttribute.Maxlength, Format.Length.ToString());
            base.AddAttributesToRender(writer);
        }

        /// <summary>
        /// 读取回发的日期时间；无法识别时保留原值。
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string Text = postCollection[postDataKey];
            if (Text == null)
                return false;
            Text = Text.Trim();
            DateTime Value;
            // Besides the full format, text without seconds or without a time is accepted, so a
            // date alone parses as midnight of that day.
            if (Text == "")
                Value = DateTime.MinValue;
            else if (!DateTime.TryParseExact(Text, new string[] { Format, "yyyy-MM-dd HH:mm", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out Value))
                return false;
            // A first post with no stored value always counts as a change, even if it equals the
            // current time.
            bool Changed = ViewState["DateTime"] == null || (DateTime)ViewState["DateTime"] != Value;
            this.DateTime = Value;
            return Changed;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
