/*
 * Renders a link that asks the browser to make a page its home page, plus a design-time preview.
 * SetHomePage emits an anchor whose onclick sets the homepage behavior and calls setHomePage with
 * one of three targets chosen by HomePageType: the site root, the current address or CustomURL. It
 * renders the link only on the four known page kinds and writes a red notice otherwise.
 * SetHomePageDesigner draws the same begin tag, encoded text and end tag, and returns the
 * exception text if that fails.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel;
using Alrolix.Website.Pages;

namespace Alrolix.Website.WebControls
{
	public class SetHomePageDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// Set in Initialize, which runs before GetDesignTimeHtml reads it.
		/// </summary>
		SetHomePage control = null;

		public SetHomePageDesigner()
		{
		}

		public override void Initialize( System.ComponentModel.IComponent component )
		{
			this.control = ( SetHomePage )component;
			base.Initialize( component );
		}

		/// <summary>
		/// The output mirrors the link branch of Render but skips the page-type check.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			try
			{
				System.IO.StringWriter builder = new System.IO.StringWriter();
				System.Web.UI.HtmlTextWriter writer = new System.Web.UI.HtmlTextWriter( builder );

				control.RenderBeginTag( writer );
				writer.Write( System.Web.HttpUtility.HtmlEncode( control.Text ) );
				control.RenderEndTag( writer );

				return builder.ToString();
			}
			catch( Exception e )
			{
				// Returning the exception text shows the failure in the designer surface instead
				// of failing the designer call.
				return e.ToString();
			}
		}
	}


	[System.ComponentModel.Designer( typeof( SetHomePageDesigner ) )]
	[ToolboxData( "<{0}:SetHomePage runat=server></{0}:SetHomePage>" )]
	public class SetHomePage : System.Web.UI.WebControls.WebControl
	{
		private string _Text = "设为主页";
		/// <summary>
		/// 显示的文本。
		/// </summary>
		[Description( "显示文本。" )]
		[DefaultValue( "设为主页" )]
		[NotifyParentProperty( true )]
		[Category( "Data" )]
		public string Text
		{
			get
			{
				return this._Text;
			}
			set
			{
				this._Text = value;
			}
		}


		private SetHomePageType _HomePageType = SetHomePageType.Default;
		/// <summary>
		/// 设为主页的类型。
		/// </summary>
		[Description( "设为主页类型。" )]
		[DefaultValue( SetHomePageType.Default )]
		[NotifyParentProperty( true )]
		[Category( "Data" )]
		public SetHomePageType HomePageType
		{
			get
			{
				return this._HomePageType;
			}
			set
			{
				this._HomePageType = value;
			}
		}


		private string _CustomURL = "";
		/// <summary>
		/// 设为主页的自定义地址。
		/// </summary>
		[Description( "自定义设为主页的 URL。" )]
		[DefaultValue( "" )]
		[Category( "Data" )]
		[NotifyParentProperty( true )]
		public string CustomURL
		{
			get
			{
				return this._CustomURL;
			}
			set
			{
				this._CustomURL = value;
			}
		}

		/// <summary>
		/// Checks run from the most derived page types first, so Alrolix.Website.Pages.Page must
		/// stay last or it would match pages of the more specific kinds.
		/// </summary>
		private PageType PageType
		{
			get
			{
				if( this.Page is Default )
				{
					return Alrolix.Website.WebControls.PageType.Default;
				}
				else if( this.Page is List )
				{
					return Alrolix.Website.WebControls.PageType.List;
				}
				else if( this.Page is Show )
				{
					return Alrolix.Website.WebControls.PageType.Show;
				}
				else if( this.Page is Alrolix.Website.Pages.Page )
				{
					return Alrolix.Website.WebControls.PageType.Page;
				}
				return Alrolix.Website.WebControls.PageType.Unknow;
			}
		}


		
		/// <summary>
		/// Makes WebControl's RenderBeginTag and RenderEndTag write an a element.
		/// </summary>
		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.A;
			}
		}

		protected override void AddAttributesToRender( HtmlTextWriter writer )
		{
			base.AddAttributesToRender( writer );
			// A disabled control gets neither href nor onclick, so it renders as an anchor with
			// only its text.
			if( this.Enabled )
			{
				writer.AddAttribute( HtmlTextWriterAttribute.Href, "#" );
				// The onclick script is added only when an HTTP context exists; without one, only
				// href is written.
				if( this.Context != null )
				{
					switch( this.HomePageType )
					{
						case SetHomePageType.Default:
							writer.AddAttribute( HtmlTextWriterAttribute.Onclick, "this.style.behavior='url(#default#homepage)';this.setHomePage(document.location.href.match(/^(?:\\w+:\\/\\/)?(?:[^\\/\\\\]+)?/));return false;" );
							break;
						case SetHomePageType.CurrentPage:
							writer.AddAttribute( HtmlTextWriterAttribute.Onclick, "this.style.behavior='url(#default#homepage)';this.setHomePage(document.location.href);return false;" );
							break;
						// Custom and any unlisted value use CustomURL. Backslashes are escaped
						// first and quotes after, so the backslashes added for quotes are not
						// doubled again.
						case SetHomePageType.Custom:
						default:
							writer.AddAttribute( HtmlTextWriterAttribute.Onclick, "this.style.behavior='url(#default#homepage)';this.setHomePage('" + CustomURL.Replace( "\\", "\\\\" ).Replace( "'", "\\'" ).Replace( "\"", "\\\"" ) + "');return false;" );
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Only the four recognized page kinds render the link; Unknow gets the inline red notice
		/// instead.
		/// </summary>
		protected override void Render( HtmlTextWriter output )
		{
			switch( this.PageType )
			{
				case PageType.Page:
				case PageType.Default:
				case PageType.List:
				case PageType.Show:
					this.RenderBeginTag( output );
					output.Write( HttpUtility.HtmlEncode( this.Text ) );
					this.RenderEndTag( output );
					break;
				default:
					output.Write( "<font color=red>此控件只能用于继承自“Alrolix.Website.WebControls.PageType.Page”、“Alrolix.Website.WebControls.PageType.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>" );
					break;
			}
		}
	}
}
