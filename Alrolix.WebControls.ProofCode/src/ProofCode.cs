/*
 * Provides an ASP.NET image-code control. It draws a random code from an allowed character set and
 * stores only a salted SHA1 hash of that code in session under "ProofCode" plus the control ID. It
 * then serves the code as a noisy JPEG and later checks user input against the stored hash.
 * Rendering takes two requests: the page request writes an img tag whose URL carries a
 * ProofCodeRefreshTime parameter, and that image request generates the code and streams the image.
 * The session entry is the state shared between the image request and the request that verifies,
 * and it is removed after a successful match.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Security.Cryptography;
using System.Drawing;
using System.Web;
using System.IO;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using Alrolix;

namespace Alrolix.WebControls.ProofCode
{
    /// <summary>
    /// 防垃圾码控制器
    /// </summary>
    [
    DefaultProperty("Length"),
    ToolboxData("<{0}:ProofCode runat=server></{0}:ProofCode>"),
    Designer(typeof(ProofCodeDesigner))
    ]
    public class ProofCode: System.Web.UI.Control, INamingContainer
    {
        #region 私有成员
        /// <summary>
        /// Holds the hashed code, never the plain text; an empty string means no code has been set
        /// or the last one was consumed.
        /// </summary>
        private string _ProofCode = "";
        #endregion
        #region 公共属性
        #region 验证码允许出现的字符集
        /// <summary>
        /// 验证码允许出现的字符集
        /// </summary>
        [
        NotifyParentProperty(true),
        DefaultValue("0123456789"), Category("Data"),
        Description("产生的验证码允许出现的字符列表")
        ]
        public string ProofCodeEnumerable
        {
            get { return this._ProofCodeEnumerable; }
            set { this._ProofCodeEnumerable = value; }
        }
        /// <summary>
        /// Must not be empty, since GenerateProofCodeString takes a modulo by its length and an
        /// empty set throws DivideByZeroException; a repeated character is drawn proportionally
        /// more often.
        /// </summary>
        private string _ProofCodeEnumerable = "0123456789";
        #endregion
        #region 验证码长度
        /// <summary>
        /// 验证码长度
        /// </summary>
        [Category("Data"),
        DefaultValue(6),
        NotifyParentProperty(true),
        Description("验证码长度")
        ]
        public int Length
        {
            get { return this._Length; }
            set
            {
                // Zero or negative lengths are rejected, so a generated code always has at least
                // one character.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", value, "指定的参数已超出有效取值的范围，该参数取值必须大于 0。");
                else
                    this._Length = value;
            }
        }
        private int _Length = 6;

        #endregion
        #region  字号
        /// <summary>
        /// 字号
        /// </summary>
        [Category("Data"),
        DefaultValue(22),
        NotifyParentProperty(true),
        Description("字号")
        ]
        public int FontSize
        {
            get { return this._FontSize; }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", value, "指定的参数已超出有效取值的范围，该参数取值必须大于 0。");
                else
                    this._FontSize = value;
            }
        }
        /// <summary>
        /// Interpreted in pixels, because the font is built with GraphicsUnit.Pixel.
        /// </summary>
        private int _FontSize = 22;
        #endregion
        #region  文本颜色
        /// <summary>
        /// 文本颜色
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        Description("文本颜色")
        ]
        public System.Drawing.Color ForeColor
        {
            get { return this._ForeColor; }
            set { this._ForeColor = value; }
        }
        private System.Drawing.Color _ForeColor = Color.Black;
        #endregion
        #region 杂色填充深度
        /// <summary>
        /// 杂色填充深度
        /// </summary>
        [
        DefaultValue(0.2f),
        Category("Data"),
        Description("杂色填充深度"),
        NotifyParentProperty(true)
        ]
        public float Pinto
        {
            get { return _Pinto; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value", value, "指定的参数已超出有效取值的范围，该参数取值不能小于 0。");
                else
                    _Pinto = value;
            }
        }
        /// <summary>
        /// Noise density: dots equal width times height times this value, and lines are one percent
        /// of that, so 0 disables both kinds of noise.
        /// </summary>
        private float _Pinto = 0.2f;
        #endregion
        #region 背景顏色
        /// <summary>
        /// 背景颜色
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        Description("杂色填充深度")
        ]
        public System.Drawing.Color BackColor
        {
            get { return _BackColor; }
            set
            {
                this._BackColor = value;
            }
        }
        private System.Drawing.Color _BackColor = Color.White;
        #endregion
        #region 图片防垃圾码
        /// <summary>
        /// 获取验证码明码
        /// </summary>
        [
        DefaultValue(null),
        Category("Data"),
        Description("获取验证码明码"),
        NotifyParentProperty(true)
        ]
        public System.Drawing.Image ProofCodeImage
        {
            get { return this._ProofCodeImage; }
        }
        /// <summary>
        /// Stays null until GenerateNewProofCode runs.
        /// </summary>
        private System.Drawing.Image _ProofCodeImage = null;
        #endregion
        #endregion

        #region 加密密码
        private static string EncryptPassword(string Password)
        {
            // Appends a fixed suffix before hashing, so stored values and compared input are
            // hashed the same way; a null input concatenates to the suffix alone.
            return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password + "Alrolix_ProofCode", "sha1");
        }
        #endregion
        #region 对验证码进行验证
        #region 获取已经生成的验证码
        private string GetProofCode()
        {
            // Session is consulted only once the control tracks view state; before that the method
            // returns whatever the field holds.
            if (this.IsTrackingViewState == true)
            {
                object o = this.Page.Session[("ProofCode"+this.ID)];
                if (o!=null)
                {
                    this._ProofCode = (string)o;
                }
            }
            return _ProofCode;
        }
        #endregion
        #region 设置验证码
        /// <summary>
        /// 设置验证码
        /// 注：加入的验证码会被数据进行加密。
        /// </summary>
        /// <param name="ProofCode"></param>
        public void SetProofCode(string ProofCode)
        {
            //加密
            this._ProofCode = EncryptPassword(ProofCode);
            // Before view state tracking starts, the hash lives only in the field and is lost with
            // this control instance.
            if (this.IsTrackingViewState == true)
                this.Page.Session[("ProofCode"+this.ID)] = this._ProofCode;
        }
        #endregion
        #region 验证操作
        /// <summary>
        ///  验证操作
        /// </summary>
        /// <param name="ProofCode">要验证的验证码</param>
        /// <returns></returns>
        public bool IsVerify(string ProofCode)
        {
            // Comparison is hash to hash; on a match both the field and the session entry are
            // cleared, so one code verifies only once.
            if (this.GetProofCode() == EncryptPassword(ProofCode))
            {
                this._ProofCode = "";
                if (this.IsTrackingViewState == true)
                    this.Page.Session.Remove("ProofCode" + this.ID);
                return true;
            }
            else
                return false;
        }
        /// <summary>
        ///  验证操作
        /// </summary>
        /// <param name="ProofCode">要验证的验证码</param>
        /// <returns></returns>
        public static bool IsVerify(string ProofCode, string ProofCodeControlID)
        {
            // The static overload needs no control instance, but ProofCodeControlID must equal the
            // ID of the control that set the code, or the key will not match.
            object o = System.Web.HttpContext.Current.Session[("ProofCode" + ProofCodeControlID)];
            if (o!=null)
            {
                string _ProofCode = (string)o;
                if (_ProofCode == EncryptPassword(ProofCode))
                {
                    // Removal on success makes the code single-use; a failed attempt leaves it in
                    // session for further tries.
                    System.Web.HttpContext.Current.Session.Remove("ProofCode" + ProofCodeControlID);
                    return true;
                }
            }
            return false;
        }
        #endregion
        #endregion
        #region 生成验证码
        #region 生成随机字符串
        private string GenerateProofCodeString()
        {
            string PCEnumerable = this.ProofCodeEnumerable;
            string Rut = "";
            // Each character takes four fresh bytes from the cryptographic generator.
            using (RNGCryptoServiceProvider rd = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < this.Length; i++)
                {
                    rd.GetBytes(buffer);
                    // The bytes are read as a uint and reduced modulo the set size; for example,
                    // the value 1234567 with "0123456789" gives index 7, so '7'.
                    Rut += PCEnumerable[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)PCEnumerable.Length)];
                }
            }
            return Rut;
        }
        #endregion
        #region 根据文本创建位图
        private System.Drawing.Bitmap GenerateProofCodeImage(string ProofCodeText)
        {
            Pen pen2 = new Pen(new SolidBrush(ForeColor));
            StringFormat format2 = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
            Font font = new Font(System.Drawing.FontFamily.GenericMonospace.Name, FontSize, FontStyle.Bold, GraphicsUnit.Pixel);//组建字体
            Random rnd = new Random();
            //获取所输出的字符串的宽度
            Size size;//确认图片的大小
            // A throwaway 1x1 bitmap supplies a Graphics object only to measure the text.
            using (Bitmap Img0 = new Bitmap(1, 1, PixelFormat.Format32bppArgb))
            {
                Graphics g = Graphics.FromImage(Img0);
                var stringSize = g.MeasureString(ProofCodeText,font);
                // Rounds up so the text fits; a measured width of 87.3 becomes 88 pixels.
                size = new Size(Convert.ToInt32(Math.Ceiling(stringSize.Width)), Convert.ToInt32(Math.Ceiling(stringSize.Height)));
            }
            Bitmap Img1 = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            Graphics g1 = Graphics.FromImage(Img1);
            // Fills the background before drawing the text and noise, which are then layered over
            // it.
            g1.Clear(BackColor);
            g1.DrawString(ProofCodeText, font, new SolidBrush(ForeColor), 0, 0, format2);
            g1.Flush();
            //绘顺杂乱的点,以此干扰
            float cnt = size.Width * size.Height * Pinto;
            for (int i = 0; i < cnt; i++)
            {
                int x = rnd.Next(size.Width);
                int y = rnd.Next(size.Height);
                Img1.SetPixel(x, y, pen2.Color);
            }
            // The same 88x25 image gives 4.4, and since the loop runs while i is below 4.4, five
            // lines are drawn.
            cnt = ((size.Width * size.Height) * 0.01f) * Pinto;
            for (int i = 0; i < cnt; i++)
            {
                int x0 = rnd.Next(size.Width);
                int y0 = rnd.Next(size.Height);
                int x1 = rnd.Next(size.Width);
                int y1 = rnd.Next(size.Height);
                g1.DrawLine(pen2, x0, y0, x1, y1);
            }
            return Img1;
        }
        #endregion
        #region 主体方法
        /// <summary>
        /// 生成新的验证码
        /// </summary>
        public void GenerateNewProofCode()
        {
            // Order matters: the plain string is used for the image, while SetProofCode stores
            // only its hash.
            string ProofCode = this.GenerateProofCodeString();
            SetProofCode(ProofCode);
            _ProofCodeImage = GenerateProofCodeImage(ProofCode);
        }
        #endregion
        #endregion
        #region 控制容器
        #region 构造
        public ProofCode()
            :base()
        {
        }
        #endregion
        #region Render
        protected override void Render(System.Web.UI.HtmlTextWriter output)
        {
            // A missing or empty parameter marks the ordinary page request; the refresh parameter
            // is present only on the image request.
            if (Page.Request["ProofCodeRefreshTime"] == null || Page.Request["ProofCodeRefreshTime"] == "")
            {//首次加载控件，则发出一个要求刷新此控件的请求
                // The tick count makes each image URL different, and HtmlAttributeEncode keeps the
                // URL valid inside the quoted src attribute.
                string Url = Web.SetUriParameter(Page.Request.Url.ToString(), "ProofCodeRefreshTime", System.DateTime.Now.Ticks.ToString());
                Page.Response.Write("<img src='" + HttpUtility.HtmlAttributeEncode(Url) + "' />");
                return;
            }
            else
            {
                // Discards page output already buffered, so the response body holds only the JPEG
                // bytes.
                Page.Response.Clear();
                this.GenerateNewProofCode();
                Page.Response.ContentType = "application/octet-stream";
                this.ProofCodeImage.Save(Page.Response.OutputStream, ImageFormat.Jpeg);
                // Ends the response so no further page markup follows the image.
                Page.Response.End();
                return;
            }
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// 页面设计器
    /// </summary>
    public class ProofCodeDesigner : ControlDesigner
    {
        public ProofCodeDesigner()
        { 
        }
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
        }
        /// <summary>
        /// Shows fixed placeholder text in the designer instead of running the request-dependent
        /// Render logic.
        /// </summary>
        public override string GetDesignTimeHtml()
        {
            StringWriter sw = new StringWriter();
            HtmlTextWriter tw = new HtmlTextWriter(sw);
            tw.Write("<STRONG>ProofCode Control</STRONG>");
            return sw.ToString();
        }
    }
}
