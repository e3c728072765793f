/*
 * Renders a logout button or image button and, when it is clicked, signs the user out of forms
 * authentication after an optional cancelable BeginLogout event. OnLoad creates the child button
 * chosen by ButtonType and wires its click to Button_Click. Render then copies the text, image,
 * style and attributes onto that child and draws it instead of a tag of its own. Button_Click
 * writes a logout log entry when logging is enabled and raises LogoutSuccess or LogoutError. It
 * then sends the user to ReturnURL, a local ReturnURL request value, the configured default logout
 * URL, or a success message box, in that order.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.SessionState;
using System.Collections.Generic;
using Alrolix;
using System.Windows.Forms;
using System.Security.Principal;
using Alrolix.Website.Pages;
using Alrolix.Website.WebControls;
using Alrolix.Website.WebControls.Design;
using Alrolix.Website.User;
using Alrolix.Website.Log;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// Logout 的摘要说明。
	/// </summary>
	[DefaultEvent("LogoutSuccess")]
	[ToolboxData("<{0}:Logout runat=server></{0}:Logout>")]
	public class Logout : WebControl
	{
		/// <summary>
		/// 获取所在的 Alrolix.Website.Pages.Page 页面。
		/// </summary>
		[Browsable(false)]
		public new Alrolix.Website.Pages.Page Page
		{
			// Returns null when the hosting page is not an Alrolix.Website.Pages.Page.
			// Button_Click reads IsValid, User, LogConnection and SystemConfigInfo through this
			// property, so the control depends on that host type.
			get
			{
				if (base.Page is Alrolix.Website.Pages.Page) return (Alrolix.Website.Pages.Page)base.Page;
				else return null;
			}
		}

		/// <summary>
		/// 按钮类型。
		/// </summary>
		[DefaultValue(ButtonType.Button)]
		[Description("按钮类型。")]
		public ButtonType ButtonType
		{
			get{ return this._ButtonType; }
			set{ this._ButtonType=value; }
		}

		/// <summary>
		/// 图像的对齐方式。
		/// </summary>
		[Category("Layout")]
		[Description("图像的对齐方式。")]
		[DefaultValue(ImageAlign.NotSet)]
		public ImageAlign ImageAlign
		{
			get{ return this._ImageAlign; }
			set{ this._ImageAlign=value; }
		}

		/// <summary>
		/// 在图像无法显示时显示的替代文字。
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("退出")]
		[Description("在图像无法显示时显示的替代文字。")]
		public string Text
		{
			get{ return this._Text; }
			set{ this._Text=value; }
		}

		/// <summary>
		/// 要显示的图像的 URL。
		/// </summary>
		[Description("要显示的图像的 URL。")]
		[DefaultValue("")]
		[Category("Appearance")]
		public string ImageUrl
		{
			get{ return this._ImageUrl; }
			set{ this._ImageUrl=value; }
		}

		/// <summary>
		/// 与此按钮关联的命令参数。
		/// </summary>
		[DefaultValue("")]
		[Category("Behavior")]
		[Description("与此按钮关联的命令参数。")]
		public string CommandArgument
		{
			get
			{
				return this._CommandArgument;
			}
			set
			{
				this._CommandArgument=value;
			}
		}

		/// <summary>
		/// 与此按钮关联的命令。
		/// </summary>
		[Category("Behavior")]
		[DefaultValue("")]
		[Description("与此按钮关联的命令。")]
		public string CommandName
		{
			get{ return this._CommandName; }
			set{ this._CommandName=value; }
		}

		/// <summary>
		/// Starts true and is cleared only in OnLoad. Whenever Render runs before OnLoad has run,
		/// it detaches both child buttons and just draws them.
		/// </summary>
		private bool IsDesigner = true;
		/// <summary>
		/// Only the child that matches ButtonType is added to Controls in OnLoad, so only that one
		/// takes part in postback.
		/// </summary>
		private System.Web.UI.WebControls.Button aButton=new System.Web.UI.WebControls.Button();
		private System.Web.UI.WebControls.ImageButton ImageButton=new System.Web.UI.WebControls.ImageButton();
		private ButtonType _ButtonType=Alrolix.Website.WebControls.ButtonType.Button;
		private string _Text="退出";
		private ImageAlign _ImageAlign;
		private string _ImageUrl;
		private string _CommandArgument;
		private string _CommandName;

		/// <summary>
		/// Private backing delegates behind the public events. A null field means there is no
		/// subscriber, which Button_Click checks before raising each event.
		/// </summary>
		private event CancelEventHandler _BeginLogout;
		/// <summary>
		/// 开始退出系统。
		/// </summary>
		public event CancelEventHandler BeginLogout
		{
			add{ _BeginLogout += value; }
			remove{ _BeginLogout -= value; }
		}

		private event EventHandler _LogoutSuccess;
		/// <summary>
		/// 退出系统成功。
		/// </summary>
		public event EventHandler LogoutSuccess
		{
			add{ _LogoutSuccess += value; }
			remove{ _LogoutSuccess -= value; }
		}

		private event ErrorEventHandler _LogoutError;
		/// <summary>
		/// 退出系统错误。
		/// </summary>
		public event ErrorEventHandler LogoutError
		{
			add{ _LogoutError += value; }
			remove{ _LogoutError -= value; }
		}

		private string _ReturnURL="";
		/// <summary>
		/// 指示当退出系统成功返回此 URL。
		/// </summary>
		[Category("Behavior")]
		[Description("指示当退出系统成功返回此 URL。")]
		[DefaultValue("")]
		public string ReturnURL
		{
			get{ return _ReturnURL; }
			set{ _ReturnURL=value; }
		}

		private string _Error_LogoutSuccess="退出系统成功。";
		/// <summary>
		/// 当退出系统成功时显示此提示信息。
		/// </summary>
		[Category("Behavior")]
		[Description("当退出系统成功时显示此提示信息。")]
		[NotifyParentProperty(true)]
		[DefaultValue("退出系统成功。")]
		public string Error_LogoutSuccess
		{
			get{ return _Error_LogoutSuccess; }
			set{ _Error_LogoutSuccess=value; }
		}

		/// <summary>
		/// Forwards image clicks so both button kinds share one logout path; the click coordinates
		/// are not used.
		/// </summary>
		private void ImageButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Button_Click(sender ,e);
		}

		private void Button_Click(object sender, System.EventArgs e)
		{
			// When page validation failed, nothing is raised and the user stays signed in.
			if(!Page.IsValid) return;
			// Any BeginLogout handler can set Cancel to stop the logout before anything is logged
			// or signed out.
			if(_BeginLogout!=null)
			{
				CancelEventArgs ce=new CancelEventArgs();
				_BeginLogout(this,ce);
				if(ce.Cancel) return;
			}
			try
			{
				// A log entry is written only for an authenticated user whose info is loaded, and
				// only when the log configuration enables the User_Login key. An exception from
				// this check or from the write lands in the catch below.
				if(Page.User.Identity.IsAuthenticated && this.Page.LoginUserInfo!=null && Page.LogConnection.GetSaveConfig("User_Login"))
				{
					Page.LogConnection.AddLog
						(
						this.Page.LoginUserInfo.ID,
						this.Page.LoginUserInfo.UserName,
						LogType.User,
						"用户退出系统，从IP=" + Page.Request.UserHostAddress + "。"
						);
				}
			}
			catch(Exception ex)
			{
				// Signs out even though logging failed. The message goes to LogoutError if it has
				// a subscriber, otherwise to an error message box. The return skips LogoutSuccess
				// and every redirect.
				System.Web.Security.FormsAuthentication.SignOut();
				if(_LogoutError!=null) _LogoutError(this,new ErrorEventArgs(ex.Message));
				else Alrolix.Website.MessageBox.Show(ex.Message,"","",0,MessageBox.MessageBoxIcon.Error,"关闭");
				return;
			}
			System.Web.Security.FormsAuthentication.SignOut();
			// LogoutSuccess is raised only on this path, after SignOut has run.
			if(_LogoutSuccess!=null) _LogoutSuccess(this,new EventArgs());

			// The destination order is the ReturnURL property, then a ReturnURL request value that
			// passes IsLocalUrl, then the configured default URL. Only when none of these applies
			// is the success message box shown. Response.Redirect(string) ends the response, so
			// the first redirect that fires stops the later steps.
			if(ReturnURL!="") {Page.Response.Redirect(ReturnURL); return;}
			else if(this.Page.Request["ReturnURL"]!=null && this.Page.Request["ReturnURL"]!="" && IsLocalUrl(this.Page.Request["ReturnURL"]))
			{
				Page.Response.Redirect(Page.Request["ReturnURL"]);
			}
			if(Page.SystemConfigInfo.LogoutDefaultURL!="")
			{
				Page.Response.Redirect(Page.SystemConfigInfo.LogoutDefaultURL);
			}
			Alrolix.Website.MessageBox.Show(Error_LogoutSuccess,"","close",0,MessageBox.MessageBoxIcon.Information,"关闭");
		}

		/// <summary>
		/// Accepts app-relative "~/" paths, relative URLs, and absolute http or https URLs whose
		/// host equals the current request's host, ignoring case. Everything else is refused,
		/// including null, empty and whitespace-only input.
		/// </summary>
		private bool IsLocalUrl(string url)
		{
			if(url==null) return false;
			string value=url.Trim();
			if(value=="") return false;
			foreach(char c in value)
			{
				// A control character anywhere, such as a tab or newline, rejects the whole value.
				if(char.IsControl(c)) return false;
			}
			if(value.StartsWith("~/")) return true;
			// Values starting with "//", "/\" or "\" are refused before parsing, because browsers
			// can treat them as pointing to another host.
			if(value.StartsWith("//") || value.StartsWith("/\\") || value.StartsWith("\\")) return false;
			Uri uri;
			if(!Uri.TryCreate(value, UriKind.RelativeOrAbsolute, out uri)) return false;
			// Operator precedence makes this "no colon, or (a '/', '?' or '#' exists and the first
			// colon comes after it)". For example, "list.aspx?t=a:b" has '?' at 9 and ':' at 13,
			// so it passes.
			if(!uri.IsAbsoluteUri) return value.IndexOf(':')<0 || value.IndexOfAny(new char[]{'/','?','#'})>=0 && value.IndexOf(':')>value.IndexOfAny(new char[]{'/','?','#'});
			// Only the scheme and host are compared; the port is not checked.
			return (uri.Scheme==Uri.UriSchemeHttp || uri.Scheme==Uri.UriSchemeHttps)
				&& string.Equals(uri.Host, Page.Request.Url.Host, StringComparison.OrdinalIgnoreCase);
		}

		public Logout()
		{
		}
	
		/// <summary>
		/// Markup properties are already set by Load, so the child receives ButtonType, CommandName
		/// and CommandArgument here. Later changes to those in the same request do not reach the
		/// child, whereas Text and ImageUrl are copied in Render.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			IsDesigner=false;
			if(this.ButtonType==ButtonType.Button)
			{
				this.aButton.CommandName=this.CommandName;
				this.aButton.CommandArgument=this.CommandArgument;
				this.aButton.Click+=new EventHandler(Button_Click);
				this.Controls.Add(aButton);
			}
			else
			{
				this.ImageButton.CommandName=this.CommandName;
				this.ImageButton.CommandArgument=this.CommandArgument;
				this.ImageButton.Click+=new System.Web.UI.ImageClickEventHandler(ImageButton_Click);
				this.Controls.Add(ImageButton);
			}
		}

		protected override void Render(HtmlTextWriter output)
		{
			// Removes the children from the tree when OnLoad never ran. They are still drawn
			// directly below.
			if(IsDesigner)
			{
				this.Controls.Remove(ImageButton);
				this.Controls.Remove(aButton);
			}
			if(this.ButtonType==ButtonType.Button)
			{
				aButton.Text=this.Text;
				// Copying this control's style and base attributes keeps settings such as CssClass
				// or Width visible, since only the child's markup is written.
				aButton.ApplyStyle(this.ControlStyle);
				aButton.CopyBaseAttributes(this);
				aButton.RenderControl(output);
			}
			else
			{
				ImageButton.ImageUrl=this.ImageUrl;
				ImageButton.AlternateText  =Text;
				ImageButton.ApplyStyle(this.ControlStyle);
				ImageButton.CopyBaseAttributes(this);
				ImageButton.RenderControl(output);
			}
		}
	}
}
