/*
 * Defines the user template tags and a web control that writes the logged-in user's details
 * through a template. TemplateText holds the template, and Template converts between that text and
 * a UserTemplateType, so both properties edit one stored string. At render time the control asks
 * its page whether a user is authenticated. If so, it passes the page's LoginUserInfo and the
 * template to ResolverUserInfo.ResolveUserInfo and wraps the result in the control's tags.
 * Anonymous visitors get DefaultValue instead.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using Alrolix.Website.Pages;

namespace Alrolix.Website.WebControls
{
	#region 模板内容类型（标记）枚举。
	/// <summary>模板内容类型（标记）枚举。</summary>
	public enum UserTemplateType
	{
		/// <summary>ID</summary>
		ID,
		/// <summary>用户名</summary>
		UserName,
		/// <summary>是否被禁用了</summary>
		IsDisable,
		/// <summary>注册时间</summary>
		RegisterTime,
		/// <summary>上次登录时间</summary>
		LastLoginTime,
		/// <summary>显示的名字</summary>
		Name,
		/// <summary>公司名字</summary>
		Company,
		/// <summary>电子邮件有效位置</summary>
		Email,
		/// <summary>是否在线</summary>
		IsOnline,
		/// <summary>安全问题</summary>
		Question,
		/// <summary>自定义用户的显示模板</summary>
		Custom
	}
	#endregion

	/// <summary>显示登录用户信息。</summary>
	[ToolboxData("<{0}:ShowLoginUser runat=server></{0}:ShowLoginUser>")]
	[Designer(typeof(ShowLoginUserDesigner))]
	public class ShowLoginUser : WebControl
	{
		string _TemplateText = "这里填写用户定制的模板标签";
		#region 获取或设置模板文本
		/// <summary>获取或设置模板文本。</summary>
		[Category("Data")]
		[DefaultValue("这里填写用户定制的模板标签")]
		[Editor(typeof(Alrolix.Website.WebControls.Design.UserTemplateTextEditor), typeof(UITypeEditor))]
		[Description("模板文本。")]
		[NotifyParentProperty(true)]
		public string TemplateText
		{
			get { return _TemplateText; }
			set { _TemplateText = value; }
		}
		#endregion

		#region 获取或设置模板标签的类型
		/// <summary>获取或设置模板标签的类型。</summary>
		[Category("Data")]
		[Description("选择模板标签类型。")]
		[NotifyParentProperty(true)]
		public UserTemplateType Template
		{
			get
			{
				// A member is returned only when the whole text exactly equals a single tag, such
				// as "{Email}". Text like "Name: {Name}" or "{name}" falls through to Custom,
				// because the string switch is case-sensitive and compares the full text; a null
				// TemplateText also matches no case.
				switch(TemplateText)
				{
					case "{ID}":
					{
						return UserTemplateType.ID;
					}
					case "{UserName}":
					{
						return UserTemplateType.UserName;
					}
					case "{IsDisable}":
					{
						return UserTemplateType.IsDisable;
					}
					case "{RegisterTime}":
					{
						return UserTemplateType.RegisterTime;
					}
					case "{LastLoginTime}":
					{
						return UserTemplateType.LastLoginTime;
					}
					case "{Name}":
					{
						return UserTemplateType.Name;
					}
					case "{Company}":
					{
						return UserTemplateType.Company;
					}
					case "{Email}":
					{
						return UserTemplateType.Email;
					}
					case "{IsOnline}":
					{
						return UserTemplateType.IsOnline;
					}
					case "{Question}":
					{
						return UserTemplateType.Question;
					}
				}
				return UserTemplateType.Custom;
			}
			set
			{
				// Custom matches no case, so choosing it leaves TemplateText unchanged; every
				// other member replaces the whole text with its single tag.
				switch(value)
				{
					case UserTemplateType.ID: TemplateText = "{ID}"; break;
					case UserTemplateType.UserName: TemplateText = "{UserName}"; break;
					case UserTemplateType.IsDisable: TemplateText = "{IsDisable}"; break;
					case UserTemplateType.RegisterTime: TemplateText = "{RegisterTime}"; break;
					case UserTemplateType.LastLoginTime: TemplateText = "{LastLoginTime}"; break;
					case UserTemplateType.Name: TemplateText = "{Name}"; break;
					case UserTemplateType.Company: TemplateText = "{Company}"; break;
					case UserTemplateType.Email: TemplateText = "{Email}"; break;
					case UserTemplateType.IsOnline: TemplateText = "{IsOnline}"; break;
					case UserTemplateType.Question: TemplateText = "{Question}"; break;
				}
			}

		}
		#endregion

		string _DefaultValue = "";
		#region 当用户没有登陆时要启示的信息
		/// <summary>获取或设置当用户没有登陆时显示的文本。</summary>
		[Category("Data")]
		[DefaultValue("")]
		[Description("当用户没有登陆时显示这个 HTML 代码。")]
		[NotifyParentProperty(true)]
		public string DefaultValue
		{
			get { return _DefaultValue; }
			set { _DefaultValue = value; }
		}
		#endregion

		/// <summary>
		/// Each control instance creates its own resolver and reuses it on every render.
		/// </summary>
		ResolverUserInfo ResolverInfo = new ResolverUserInfo();

		/// <summary>显示用户</summary>
		/// <param name="output"></param>
		protected override void Render(HtmlTextWriter output)
		{
			// The page type is checked first because IsAuthenticated and LoginUserInfo are read
			// through a cast to Alrolix.Website.Pages.Page; any other page gets the red warning
			// text instead.
			if(Page is Alrolix.Website.Pages.Page)
			{
				Alrolix.Website.Pages.Page mp = (Alrolix.Website.Pages.Page)Page;
				if(mp.IsAuthenticated)
				{
					RenderBeginTag(output);
					output.Write(ResolverInfo.ResolveUserInfo(mp.LoginUserInfo,TemplateText));
					RenderEndTag(output);
				}
				else
				{
					// No begin or end tag is written here, so DefaultValue appears without the
					// control's wrapper element or its style attributes.
					output.Write(DefaultValue);
				}
			}
			else
			{
				output.Write("<font color=red>此控件只能用于继承自“Alrolix.Website.WebControls.PageType.Page”、“Alrolix.Website.WebControls.PageType.Default”、“Alrolix.Website.Pages.List”或“Alrolix.Website.Pages.Show”的页面。</font>");
			}
		}
	}
}
