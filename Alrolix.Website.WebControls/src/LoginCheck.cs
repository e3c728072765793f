/*
 * Gates a page on login during Load, unless Visible is false or a BeginCheck handler cancels. It
 * treats the user as logged in only when the request identity is authenticated and the host page
 * has non-null LoginUserInfo. Success raises CheckSuccess. On failure it calls a CheckError
 * handler if one is attached, otherwise redirects to LoginURL when that is set, otherwise replaces
 * the response with Error_NotLogin and ends it. At run time it renders nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Alrolix.Website.Pages;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 用户登陆验证控件。
	/// </summary>
	[ ToolboxData( "<{0}:LoginCheck runat=server></{0}:LoginCheck>" ) ]
	[ DefaultEvent( "CheckError" ) ]
	public class LoginCheck : Control
	{
		#region 控件的属性
		/// <summary>
		/// 当前页引用。
		/// </summary>
		[ Browsable( false ) ]
		public new Alrolix.Website.Pages.Page Page
		{
			get
			{
				if( base.Page is Alrolix.Website.Pages.Page )
					return (Alrolix.Website.Pages.Page)base.Page;
				else
					return null;
			}
		}

		/// <summary>
		/// 指示当用户未登录返回此 URL。
		/// </summary>
		[ Category ( "Behavior" )]
		[ DefaultValue( "" ) ]
		[ Description( "指示当用户未登录返回此 URL。" ) ]
		public string LoginURL
		{
			get{ return this._LoginURL; }
			set{ this._LoginURL = value; }
		}
		private string _LoginURL = "";
		/// <summary>
		/// 当用户未登录时显示此提示信息。需要注意的是属性 LoginURL 的级别优先于此属性，即当指定属性 LoginURL 时则不会显示此提示信息。
		/// </summary>
		[ Category ( "Behavior" )]
		[ NotifyParentProperty( true ) ]
		[ DefaultValue("您未登录，不能访问此页。")]
		[ Description( "当用户未登录时显示此提示信息。需要注意的是属性 LoginURL 的级别优先于此属性，即当指定属性 LoginURL 时则不会显示此提示信息。" ) ]
		public string Error_NotLogin
		{
			get{ return this._Error_NotLogin; }
			set{ this._Error_NotLogin = value; }
		}
		private string _Error_NotLogin = "您未登录，不能访问此页。";
		/// <summary>
		/// 指示是否启用用户登录检查功能。
		/// </summary>
		[ Description("指示是否启用用户登录检查功能。") ]
		[ DefaultValue( true ) ]
		[ Category ( "Behavior" )]
		public override bool Visible
		{
			// Also serves as the on/off switch: OnLoad skips the whole check when this is false.
			get{ return base.Visible; }
			set{ base.Visible = value ; }
		}
		#endregion

		#region 控件的事件
		private event CancelEventHandler _BeginCheck;
		/// <summary>
		/// 当开始执行检查前引发的事件。
		/// </summary>
		public event CancelEventHandler BeginCheck
		{
			add{ this._BeginCheck += value; }
			remove{ this._BeginCheck -= value; }
		}
		private event EventHandler _CheckSuccess;
		/// <summary>
		/// 当用户登录检查成功后引发的事件。
		/// </summary>
		public event EventHandler CheckSuccess
		{
			add{ this._CheckSuccess += value; }
			remove{ this._CheckSuccess -= value; }
		}
		private event ErrorEventHandler _CheckError;
		/// <summary>
		/// 当用户登录检查失败后引发的事件,可以使用 ErrorEventHandler.Handled 属性指示是否处理此异常。
		/// </summary>
		public event ErrorEventHandler CheckError
		{
			add{ this._CheckError += value; }
			remove{ this._CheckError -= value; }
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			this.IsDesigner = false;
			if( this.Visible )
			{
				if( this._BeginCheck != null )
				{
					CancelEventArgs e1 = new CancelEventArgs();
					this._BeginCheck( this, e1 );
					// Returning here also skips base.OnLoad, so this control's own Load event is
					// not raised when a check is cancelled.
					if( e1.Cancel ) return;
				}
				// Both conditions are needed: an authenticated identity with null LoginUserInfo
				// still counts as not logged in.
				if( this.Page.User.Identity.IsAuthenticated && this.Page.LoginUserInfo != null )
				{
					if( this._CheckSuccess != null )
						this._CheckSuccess( this , new EventArgs() );
				}
				else
				{
					// An attached CheckError handler takes precedence over both the redirect and
					// the message page.
					if( this._CheckError != null )
						this._CheckError( this , new ErrorEventArgs( this.Error_NotLogin ) );
					else if( this.LoginURL != "" )
						this.Page.Response.Redirect( this.LoginURL );
					else
					{
						// Clear drops the output buffered so far and End stops the request, so
						// only the message text reaches the client.
						this.Page.Response.Clear();
						this.Page.Response.Write( this.Error_NotLogin );
						this.Page.Response.End();
					}
				}
			}
			base.OnLoad(e);
		}
		/// <summary>
		/// Stays true only where OnLoad never runs, and Render then writes a red placeholder
		/// notice. Once OnLoad has run, the control renders nothing.
		/// </summary>
		private bool IsDesigner = true;
		protected override void Render(HtmlTextWriter output)
		{
			if( this.IsDesigner )
				output.Write("<span style=\"color: red;\">此页面将执行用户登录验证。</span>");
		}
	}
}
