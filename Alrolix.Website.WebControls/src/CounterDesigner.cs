/*
 * Gives the Counter control its design-time preview. Initialize keeps a typed reference to the
 * component being designed. GetDesignTimeHtml then formats the fixed sample value with the same
 * padding and per-digit image rules as Counter.Render, reading the counter's current property
 * values. It makes no call to any counter connection. Initialize must run before
 * GetDesignTimeHtml, because the counter field is null until then.
 */
namespace Alrolix.Website.WebControls
{
    using System.Drawing;
    using System.Windows.Forms;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.ComponentModel;
	using Alrolix.Website.Counter;
	using System.Web.UI.WebControls;
    
	/// <summary>
	/// 计数器控件的设计器。
	/// </summary>
	public class CounterDesigner:System.Web.UI.Design.ControlDesigner
	{
		private Counter counter=null;
        /// <summary>
        /// The fixed sample number. With Size 5 the preview reads "00123", and as images it shows
        /// 0, 0, 1, 2 and 3.
        /// </summary>
        private int Count=123;
		public CounterDesigner()
		{
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			// The cast throws InvalidCastException if this designer is attached to a component
			// that is not a Counter.
			this.counter = (Counter)component;
			base.Initialize (component);
		}

		public override string GetDesignTimeHtml()
		{
            // A hidden counter shows a gray text notice in the designer instead of vanishing, so
            // it can still be found and selected.
            if(this.counter.Visible==false)return "<span style='color: gray;'>计数器已隐藏</span>";
            string s="";
            switch(this.counter.NumberType)
            {
                case CounterNumberType.Text:
                    // This follows Counter.Render's Text case: the format "D" plus Size zero-pads
                    // the sample value.
                    s=Count.ToString("D" + this.counter.Size.ToString());
                    break;
                case CounterNumberType.Image:
                    s="";
                    string s2=Count.ToString("D" + this.counter.Size.ToString());
                    string sizes="";
                    // Each dimension attribute is added only when set, the same way Counter.Render
                    // does it.
                    if(this.counter.ImageWidth!=Unit.Empty) sizes+=" Width='" + this.counter.ImageWidth.ToString() + '\'';
                    if(this.counter.ImageHeight!=Unit.Empty) sizes+=" Height='" + this.counter.ImageHeight.ToString() + '\'';
                    // Only the characters '0' to '9' produce an image. Each src is ImagePath
                    // joined directly to the digit's file name.
                    foreach(char c in s2)
                    {
                        switch(c)
                        {
                            case '0':
                                s += "<img src='" + this.counter.ImagePath + this.counter.ImageFile0 + "' alt='0' border='0'" + sizes + " />";
                                break;
                            case '1':
                                s += "<img src='" + this.counter.ImagePath + this.counter.ImageFile1 + "' alt='1' border='0'" + sizes + " />";
                                break;
                            case '2':
                                s += "<img src='" + this.counter.ImagePath + this.counter.ImageFile2 + "' alt='2' border='0'" + sizes + " />";
                                break;
                            case '3':
                                s += "<img src='" + this.counter.ImagePath + this.counter.ImageFile3 + "' alt='3' border='0'" + sizes + " />";
                                break;
                            case '4':
                                s += "<img src='" + this.counter.ImagePath + this.counter.ImageFile4 + "' alt='4' border='0'" + sizes + " />";
                                break;
                            case '5':
                                s += "<img src='" + this.counter.ImagePath + this.counter.ImageFile5 + "' alt='5' border='0'" + sizes + " />";
                                break;
                            case '6':
                                s += "<img src='" + this.counter.ImagePath + this.counter.ImageFile6 + "' alt='6' border='0'" + sizes + " />";
                                break;
                            case '7':
                                s += "<img src='" + this.counter.ImagePath + this.counter.ImageFile7 + "' alt='7' border='0'" + sizes + " />";
                                break;
                            case '8':
                                s += "<img src='" + this.counter.ImagePath + this.counter.ImageFile8 + "' alt='8' border='0'" + sizes + " />";
                                break;
                            case '9':
                                s += "<img src='" + this.counter.ImagePath + this.counter.ImageFile9 + "' alt='9' border='0'" + sizes + " />";
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
            // For a NumberType other than Text or Image, this returns an empty string.
            return s;
		}


	}
}
