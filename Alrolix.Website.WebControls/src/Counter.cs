/*
 * Counts page views and displays the running total. On the first, non-postback load, OnLoad adds
 * one to the counter selected by CounterID through the host page's CounterConnection. Render then
 * reads that counter back through the same connection and writes TotalPageCount, either as
 * zero-padded text or as one img tag per digit. ASP.NET runs OnLoad before Render, so the read on
 * a request happens after that request's increment call. Both methods reach the connection through
 * the typed Page property. All the other properties are plain fields that only Render reads, and
 * CounterDesigner reads them too.
 */
namespace Alrolix.Website.WebControls{
    using System;
    using System.Web.UI;
    using System.ComponentModel;
    using Alrolix.Website.Counter;
    using System.Web.UI.WebControls;

    /// <summary>
    /// 实现显示计数器的控件。
    /// </summary>
    [
        ToolboxData("<{0}:Counter runat=server></{0}:Counter>"),
        Designer(typeof(CounterDesigner))
    ]
    public class Counter : System.Web.UI.Control
    {
        /// <summary>
        /// 取得所属页面对象。
        /// </summary>
        [Browsable(false)]
        public Alrolix.Website.Pages.Page Page
        {
            get
            {
                // Hides the inherited Page with a typed view. It yields the host page as
                // Alrolix.Website.Pages.Page, or null when the page is any other type; the is-test
                // keeps the cast from throwing.
                if (base.Page is Alrolix.Website.Pages.Page) return (Alrolix.Website.Pages.Page)base.Page;
                else return null;
            }
        }



        /// <summary>
        /// 计数器的编号。
        /// </summary>
        private int _CounterID=1;
        /// <summary>
        /// 计数器的编号。
        /// </summary>
        [
        NotifyParentProperty(true),
        Category("Data"),
        Description("计数器编号。默认值为 1，与系统预设计数器关联。"),
		DefaultValue(1)
        ]
        public int CounterID{get{return this._CounterID;} set{this._CounterID=value;}}
        /// <summary>
        /// 是否启用计数功能。
        /// </summary>
        private bool _Start=true;

        /// <summary>
        /// 是否启用计数功能。
        /// </summary>
        [
        Description("指示启用或停止计数功能。"),
		DefaultValue(true),
        Category("Behavior"),
        NotifyParentProperty(true)
        ]
        public bool Start{get{return this._Start;} set{this._Start=value;}}
        /// <summary>
        /// 是否显示当前统计值。
        /// </summary>
        [
        Description("指示是否显示当前统计值。"),
        Category("Behavior"),
        NotifyParentProperty(true),
        DefaultValue(true)
        ]
        public bool Visible{get{return base.Visible;} set{base.Visible=value;}}
        /// <summary>
        /// 显示计数器的最小宽度，如果最终结果不足指定宽度，则最左侧用 0 补足。
        /// 如果此属性值小于统计值的宽度或者小于等于 0 时没有意义。
        /// </summary>
        private int _Size=0;

        /// <summary>
        /// 显示计数器的最小宽度，如果最终结果不足指定宽度，则最左侧用 0 补足。
        /// 如果此属性值小于统计值的宽度或者小于等于 0 时没有意义。
        /// </summary>
        [
        Description("指示显示计数器的最小宽度。"),
        Category("Format"),
        NotifyParentProperty(true),
        DefaultValue(0)
        ]
        public int Size{get{return this._Size;} set{this._Size=value;}}

        /// <summary>
        /// 计数器显示的格式化类型。
        /// </summary>
        private Alrolix.Website.WebControls.CounterNumberType _NumberType=CounterNumberType.Text;

        /// <summary>
        /// 计数器显示的格式化类型。
        /// </summary>
        [
        Description("指示计数器读数显示类型。"),
        Category("Format"),
        NotifyParentProperty(true),
		DefaultValue( typeof(CounterNumberType), "Text")
        ]
        public Alrolix.Website.WebControls.CounterNumberType NumberType{get{return this._NumberType;} set{this._NumberType=value;}}

        /// <summary>
        /// 用于表示数字的图片文件的位置。
        /// </summary>
        private string _ImagePath="images/";
        
        /// <summary>
        /// 用于表示数字的图片文件的位置。
        /// </summary>
        [
        Description("用于表示数字的图片文件的位置。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("images/")
        ]
        public string ImagePath{get{return this._ImagePath;} set{this._ImagePath=value;}}

        /// <summary>
        /// 计数器显示的数字图片宽度。
        /// </summary>
        private System.Web.UI.WebControls.Unit _ImageWidth=System.Web.UI.WebControls.Unit.Empty;

        /// <summary>
        /// 计数器显示的数字图片宽度。
        /// </summary>
        [
        Description("数字图片尺寸宽度。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue( typeof(Unit), "")
        ]
        public System.Web.UI.WebControls.Unit ImageWidth{get{return this._ImageWidth;} set{this._ImageWidth=value;}}

        /// <summary>
        /// 计数器显示的数字图片高度。
        /// </summary>
        private System.Web.UI.WebControls.Unit _ImageHeight=System.Web.UI.WebControls.Unit.Empty;
        
        /// <summary>
        /// 计数器显示的数字图片高度。
        /// </summary>
        [
        Description("数字图片尺寸高度。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue( typeof(Unit), "")
        ]
        public System.Web.UI.WebControls.Unit ImageHeight{get{return this._ImageHeight;} set{this._ImageHeight=value;}}

        /// <summary>
        /// 用于表示0的图片。
        /// </summary>
        private string _ImageFile0="0.gif";
        
        /// <summary>
        /// 用于表示0的图片。
        /// </summary>
        [
        Description("用于表示数字0的图片文件名。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("0.gif")
        ]
        public string ImageFile0{get{return this._ImageFile0;} set{this._ImageFile0=value;}}
        /// <summary>
        /// 用于表示1的图片。
        /// </summary>
        private string _ImageFile1="1.gif";
        /// <summary>
        /// 用于表示1的图片。
        /// </summary>
        [
        Description("用于表示数字1的图片文件名。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("1.gif")
        ]
        public string ImageFile1{get{return this._ImageFile1;} set{this._ImageFile1=value;}}
        /// <summary>
        /// 用于表示2的图片。
        /// </summary>
        private string _ImageFile2="2.gif";
        /// <summary>
        /// 用于表示2的图片。
        /// </summary>
        [
        Description("用于表示数字2的图片文件名。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("2.gif")
        ]
        public string ImageFile2{get{return this._ImageFile2;} set{this._ImageFile2=value;}}
        /// <summary>
        /// 用于表示3的图片。
        /// </summary>
        private string _ImageFile3="3.gif";
        /// <summary>
        /// 用于表示3的图片。
        /// </summary>
        [
        Description("用于表示数字3的图片文件名。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("3.gif")
        ]
        public string ImageFile3{get{return this._ImageFile3;} set{this._ImageFile3=value;}}
        /// <summary>
        /// 用于表示4的图片。
        /// </summary>
        private string _ImageFile4="4.gif";
        /// <summary>
        /// 用于表示4的图片。
        /// </summary>
        [
        Description("用于表示数字4的图片文件名。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("4.gif")
        ]
        public string ImageFile4{get{return this._ImageFile4;} set{this._ImageFile4=value;}}
        /// <summary>
        /// 用于表示5的图片。
        /// </summary>
        private string _ImageFile5="5.gif";
        /// <summary>
        /// 用于表示5的图片。
        /// </summary>
        [
        Description("用于表示数字5的图片文件名。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("5.gif")
        ]
        public string ImageFile5{get{return this._ImageFile5;} set{this._ImageFile5=value;}}
        /// <summary>
        /// 用于表示6的图片。
        /// </summary>
        private string _ImageFile6="6.gif";
        /// <summary>
        /// 用于表示6的图片。
        /// </summary>
        [
        Description("用于表示数字6的图片文件名。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("6.gif")
        ]
        public string ImageFile6{get{return this._ImageFile6;} set{this._ImageFile6=value;}}
        /// <summary>
        /// 用于表示7的图片。
        /// </summary>
        private string _ImageFile7="7.gif";
        /// <summary>
        /// 用于表示7的图片。
        /// </summary>
        [
        Description("用于表示数字7的图片文件名。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("7.gif")
        ]
        public string ImageFile7{get{return this._ImageFile7;} set{this._ImageFile7=value;}}
        /// <summary>
        /// 用于表示8的图片。
        /// </summary>
        private string _ImageFile8="8.gif";
        /// <summary>
        /// 用于表示8的图片。
        /// </summary>
        [
        Description("用于表示数字8的图片文件名。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("8.gif")
        ]
        public string ImageFile8{get{return this._ImageFile8;} set{this._ImageFile8=value;}}
        /// <summary>
        /// 用于表示9的图片。
        /// </summary>
        private string _ImageFile9="9.gif";
        /// <summary>
        /// 用于表示9的图片。
        /// </summary>
        [
        Description("用于表示数字9的图片文件名。"),
        Category("Appearance"),
        NotifyParentProperty(true),
        DefaultValue("9.gif")
        ]
        public string ImageFile9{get{return this._ImageFile9;} set{this._ImageFile9=value;}}


        /// <summary>
        /// 重写。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(System.EventArgs e)
        {
            // Start only controls counting. Render still reads and shows the current value when
            // Start is false.
            if(this.Start==false) return;
            // A postback is a form submit on a page already shown, so skipping it counts each view
            // once rather than once per submit. The cast reaches the base System.Web.UI.Page
            // members that the typed Page property hides.
            if(((System.Web.UI.Page)this.Page).IsPostBack)return;
            // The Request indexer searches the query string, form, cookies and server variables,
            // so a ProofCodeRefreshTime value in any of them skips counting.
            if(((System.Web.UI.Page)this.Page).Request["ProofCodeRefreshTime"]!=null)return;
            // This needs Page to be a Alrolix.Website.Pages.Page. On any other host page the Page
            // property returns null and this call cannot run.
            this.Page.CounterConnection.AddCount(this.CounterID);
        }


        /// <summary>
        /// 重写。
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(System.Web.UI.HtmlTextWriter output)
        {
            // The value is read on every render, whatever Start or IsPostBack is, so postbacks
            // still display the total.
            SiteCountInfo csi=this.Page.CounterConnection.GetSiteCount(this.CounterID);
            switch(this.NumberType)
            {
                case CounterNumberType.Text:
                    // The format "D" plus Size pads with leading zeros to at least Size digits.
                    // Count 42 with Size 6 gives "000042". With Size 0 the format is "D0" and
                    // gives "42". A Size smaller than the digit count leaves the number whole.
                    output.Write(csi.TotalPageCount.ToString("D"+this.Size.ToString()));
                    break;
                case CounterNumberType.Image:
                    string s="";
                    // The same padded string as the Text case. Each of its characters becomes one
                    // image, so padding zeros also show as 0 images.
                    string s2=csi.TotalPageCount.ToString("D"+this.Size.ToString());
                    string sizes="";
                    // Only the dimensions that are set are emitted. An ImageWidth of 20px adds "
                    // Width='20px'" to every img tag, and an empty Unit adds nothing, so the
                    // browser uses the image's own size.
                    if(this.ImageWidth!=Unit.Empty) sizes+=" Width='" + this.ImageWidth.ToString() + '\'';
                    if(this.ImageHeight!=Unit.Empty) sizes+=" Height='" + this.ImageHeight.ToString() + '\'';
                    // Only the characters '0' to '9' match a case. Any other character, such as a
                    // negative sign, adds no image.
                    foreach(char c in s2)
                    {
                        switch(c)
                        {
                            case '0':
                                // The path and file name are joined directly, so ImagePath needs
                                // its trailing slash. With the defaults, a 0 becomes
                                // src='images/0.gif'. Count 42 with Size 3 reads "042" and emits
                                // 0.gif, 4.gif and 2.gif in that order. The alt text carries the
                                // digit.
                                s += "<img src='" + this.ImagePath + this.ImageFile0 + "' alt='0' border='0'" + sizes + " />";
                                break;
                            case '1':
                                s += "<img src='" + this.ImagePath + this.ImageFile1 + "' alt='1' border='0'" + sizes + " />";
                                break;
                            case '2':
                                s += "<img src='" + this.ImagePath + this.ImageFile2 + "' alt='2' border='0'" + sizes + " />";
                                break;
                            case '3':
                                s += "<img src='" + this.ImagePath + this.ImageFile3 + "' alt='3' border='0'" + sizes + " />";
                                break;
                            case '4':
                                s += "<img src='" + this.ImagePath + this.ImageFile4 + "' alt='4' border='0'" + sizes + " />";
                                break;
                            case '5':
                                s += "<img src='" + this.ImagePath + this.ImageFile5 + "' alt='5' border='0'" + sizes + " />";
                                break;
                            case '6':
                                s += "<img src='" + this.ImagePath + this.ImageFile6 + "' alt='6' border='0'" + sizes + " />";
                                break;
                            case '7':
                                s += "<img src='" + this.ImagePath + this.ImageFile7 + "' alt='7' border='0'" + sizes + " />";
                                break;
                            case '8':
                                s += "<img src='" + this.ImagePath + this.ImageFile8 + "' alt='8' border='0'" + sizes + " />";
                                break;
                            case '9':
                                s += "<img src='" + this.ImagePath + this.ImageFile9 + "' alt='9' border='0'" + sizes + " />";
                                break;
                        }
                    }
                    // The tags are built up in full first and then written in one call.
                    output.Write(s);
                    break;
                // Any other NumberType value writes nothing, although the count was still read.
                default:
                    break;
            }
        }




    }
}
