/*
 * Writes fields of a news class into the page by resolving a template string against that class's
 * info. ShowClass takes the NewsClassInfo from a List page, or from a Show page that has a news
 * item, and passes it with TemplateText to ResolveNewsClassInfo; on any other page it writes a red
 * notice. The Template property maps a template that is exactly one placeholder to a
 * ClassTemplateType value and back, so a field can be picked in the property grid.
 * ShowClassDesigner previews the template by resolving it against
 * Designer.ResolverNewsClassInfo.newsClassInfoList.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel;
using Alrolix.Website.Pages;
using Alrolix.Website.WebControls.Design;
using Alrolix.Website.WebControls.Designer;

namespace Alrolix.Website.WebControls
{
	public class ShowClassDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// Set in Initialize, which runs before GetDesignTimeHtml reads it.
		/// </summary>
		ShowClass listFile = null;
		Alrolix.Website.Pages.ResolverNewsClassInfo ResolverInfo = null;

		public ShowClassDesigner()
		{
		}

		public override void Initialize( System.ComponentModel.IComponent component )
		{
			this.listFile = ( ShowClass )component;
			base.Initialize( component );
		}

		public override string GetDesignTimeHtml()
		{
			try
			{
				// A new resolver is built for each preview, and the preview resolves against the
				// static newsClassInfoList from the Designer namespace.
				ResolverInfo = new Alrolix.Website.Pages.ResolverNewsClassInfo();

				System.IO.StringWriter builder = new System.IO.StringWriter();
				System.Web.UI.HtmlTextWriter writer = new System.Web.UI.HtmlTextWriter( builder );

				listFile.RenderBeginTag( writer );
				writer.Write( ResolverInfo.ResolveNewsClassInfo( Alrolix.Website.WebControls.Designer.ResolverNewsClassInfo.newsClassInfoList, listFile.TemplateText ) );
				listFile.RenderEndTag( writer );

				return builder.ToString();
			}
			catch( Exception e )
			{
				return e.ToString();
			}
		}
	}

	[System.ComponentModel.Designer( typeof( ShowClassDesigner ) )]
	[ToolboxData( "<{0}:ShowClass runat=server></{0}:ShowClass>" )]
	public class ShowClass : System.Web.UI.WebControls.WebControl
	{
		/// <summary>
		/// Resolved by ResolveNewsClassInfo at render time. Setting it to exactly one placeholder,
		/// such as {Name}, makes Template report that field.
		/// </summary>
		private string _TemplateText = "这里填写用户定制的模板标签";
		[Description( "模板文本。" )]
		[DefaultValue( "这里填写用户定制的模板标签" )]
		[Editor( typeof( NewsClassTemplateTextEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		[NotifyParentProperty( true )]
		[Category( "Data" )]
		public string TemplateText
		{
			get
			{
				return _TemplateText;
			}
			set
			{
				_TemplateText = value;
			}
		}



		/// <summary>
		/// Has no field of its own and is read from TextTemplate by exact match only, so "{Name} "
		/// or "x{Name}" reads back as Custom. Setting Custom, or any value not listed, leaves
		/// TemplateText unchanged.
		/// </summary>
		[Description( "选择模板标签类型。" )]
		[Category( "Data" )]
		[NotifyParentProperty( true )]
		public ClassTemplateType Template
		{
			get
			{
				switch (TemplateText)
				{
					case "{ID}":
						return ClassTemplateType.ID;
					case "{ParentNewsClassID}":
						return ClassTemplateType.ParentNewsClassID;
					case "{URL}":
						return ClassTemplateType.URL;
					case "{Name}":
						return ClassTemplateType.Name;
					case "{Target}":
						return ClassTemplateType.Target;
					case "{Declaration}":
						return ClassTemplateType.Declaration;
					case "{SortIndex}":
						return ClassTemplateType.SortIndex;
					default:
						return ClassTemplateType.Custom;
				}
			}
			set
			{
				switch (value)
				{
					case ClassTemplateType.ID:
						this._TemplateText = "{ID}";
						break;
					case ClassTemplateType.ParentNewsClassID:
						this._TemplateText = "{ParentNewsClassID}";
						break;
					case ClassTemplateType.URL:
						this._TemplateText = "{URL}";
						break;
					case ClassTemplateType.Name:
						this._TemplateText = "{Name}";
						break;
					case ClassTemplateType.Target:
						this._TemplateText = "{Target}";
						break;
					case ClassTemplateType.Declaration:
						this._TemplateText = "{Declaration}";
						break;
					case ClassTemplateType.SortIndex:
						this._TemplateText = "{SortIndex}";
						break;
				}
			}
		}

		/// <summary>
		/// Uses the same ordered type tests as SetHomePage, but Render below acts only on the List
		/// and Show results.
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
		/// One resolver per control instance, reused on every Render.
		/// </summary>
		Alrolix.Website.Pages.ResolverNewsClassInfo ResolverInfo = new Alrolix.Website.Pages.ResolverNewsClassInfo();

		protected override void Render( HtmlTextWriter output )
		{
			switch( this.PageType )
			{
				// A List page with no NewsClassInfo renders nothing at all, not even the element
				// tags.
				case PageType.List:
					List PageList = ( List )this.Page;
					if( PageList.NewsClassInfo != null )
					{
						RenderBeginTag( output );

						if( PageList.NewsClassInfo != null )
						{
							output.Write( ResolverInfo.ResolveNewsClassInfo( PageList.NewsClassInfo, this.TemplateText ) );
						}
						this.RenderEndTag( output );

					}
					break;
				// A Show page needs a news item before any tags are written; with an item but no
				// class, it writes an empty element.
				case PageType.Show:
					Show PageShow = ( Show )this.Page;
					if( PageShow.NewsInfo != null )
					{
						RenderBeginTag( output );

						if( PageShow.NewsClassInfo != null )
						{
							output.Write( ResolverInfo.ResolveNewsClassInfo( PageShow.NewsClassInfo, this.TemplateText ) );
						}

						this.RenderEndTag( output );
					}
					break;
				// The Default and Page kinds also fall here, so only List and Show pages are
				// supported.
				default:
					output.Write( "<font color=red>此控件只能用于继承自“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>" );
					break;
			}
		}
	}
}
