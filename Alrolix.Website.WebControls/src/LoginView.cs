/*
 * Chooses which of two child panels to show. During Load, a user counts as logged in when the
 * request identity is authenticated and the host page has non-null LoginUserInfo. In that case the
 * panel named by LoggedPanelID is shown and the one named by LogoutPanelID is hidden; otherwise
 * the reverse happens. Both panels stay in the control tree, and only their Visible flags change.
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
	/// 用于根据用户是否通过了验证，选择性地显示信息的服务器控件。
	/// </summary>
	[ ToolboxData( "<{0}:LoginView runat=server LogoutPanelID=\"LoginViewPanel_Logout\" LoggedPanelID=\"LoginViewPanel_Logged\">\r\n<asp:Panel ID=\"LoginViewPanel_Logout\" runat=\"server\" >将未登陆用户要显示的内容放入此面板。</asp:Panel>\r\n<asp:Panel ID=\"LoginViewPanel_Logged\" runat=\"server\" >将已登陆用户要显示的内容放入此面板。</asp:Panel>\r\n</{0}:LoginView>" ) ]
	public class LoginView : Panel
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

		private string _LogoutPanelID = "";
		/// <summary>
		/// 用于向未登陆用户显示信息的 Panel 控件 ID。
		/// </summary>
		[ Description("用于向未登陆用户显示信息的 Panel 控件 ID。") ]
		[ Category ( "Data" )]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string LogoutPanelID
		{
			get{ return this._LogoutPanelID; }
			set{ this._LogoutPanelID = value; }
		}
		/// <summary>
		/// FindControl yields null when the ID is unknown or names something other than a Panel;
		/// OnLoad sets Visible on both results without a check, so both IDs must resolve.
		/// </summary>
		private Panel LogoutPanel
		{
			get
			{
				Control control = FindControl( LogoutPanelID );
				if( control is Panel )
					return (Panel)control;
				else
					return null;
			}
		}

		private string _LoggedPanelID = "";
		/// <summary>
		/// 用于向已登陆用户显示信息的 Panel 控件 ID。
		/// </summary>
		[ Description("用于向已登陆用户显示信息的 Panel 控件 ID。") ]
		[ Category ( "Data" )]
		[ DefaultValue( "" ) ]
		[ NotifyParentProperty( true ) ]
		public string LoggedPanelID
		{
			get{ return this._LoggedPanelID; }
			set{ this._LoggedPanelID = value; }
		}
		private Panel LoggedPanel
		{
			get
			{
				Control control = FindControl( LoggedPanelID );
				if( control is Panel )
					return (Panel)control;
				else
					return null;
			}
		}
		#endregion


		protected override void OnLoad(EventArgs e)
		{
			// Visibility is recomputed on every Load, so it follows the current login state even
			// when view state has restored an earlier value.
			if( this.Page.User.Identity.IsAuthenticated && this.Page.LoginUserInfo != null )
			{
				this.LogoutPanel.Visible = false;
				this.LoggedPanel.Visible = true;
			}
			else
			{
				this.LogoutPanel.Visible = true;
				this.LoggedPanel.Visible = false;
			}
			base.OnLoad(e);
		}

	}
}
