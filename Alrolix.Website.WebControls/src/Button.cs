/*
 * Wraps either a standard push button or an image button, chosen by ButtonType, and exposes their
 * shared properties and a single Click event. OnLoad copies the behaviour settings into the chosen
 * inner control, hooks its click to the outer Click event and adds it to Controls so it can take
 * part in postback event handling. Render then copies text, image, style and base attributes into
 * the same inner control and renders it directly, so the outer control emits no tag of its own.
 * IsDesigner stays true while OnLoad has not run, and Render then removes both inner controls from
 * Controls.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// IMG 或 BUTTON 按钮控件。
	/// </summary>
	/// <remarks>
	/// 不支持 OnClientClick 属性。
	/// </remarks>
	[ToolboxData("<{0}:Button runat=server Text=\"按钮\"></{0}:Button>")]
	[DefaultEvent("Click")]
	[DefaultProperty("Text")]
	public class Button : WebControl
	{
		/// <summary>
		/// Cleared in OnLoad. A designer does not run OnLoad, so there the flag stays true.
		/// </summary>
		private bool IsDesigner = true;
		/// <summary>
		/// Both inner controls are always created, but only the one matching ButtonType is
		/// configured and added to Controls.
		/// </summary>
		System.Web.UI.WebControls.Button aButton = new System.Web.UI.WebControls.Button();
		System.Web.UI.WebControls.ImageButton ImageButton = new System.Web.UI.WebControls.ImageButton();

		private ButtonType _ButtonType = Alrolix.Website.WebControls.ButtonType.Button;
		/// <summary>
		/// 按钮类型。
		/// </summary>
		[DefaultValue(typeof(ButtonType), "Button"), Description("按钮类型。")]
		public ButtonType ButtonType
		{
			get { return _ButtonType; }
			set { this._ButtonType = value; }
		}

		private event EventHandler _Click;
		/// <summary>
		/// 当图像被单击时激发。
		/// </summary>
		[Category("Action"), Description("图像的对齐方式。"), DefaultValue((string)null)]
		public event EventHandler Click
		{
			add { _Click += value; }
			remove { _Click -= value; }
		}
		/// <summary>
		/// Raises the outer Click only when it has subscribers. The sender passed on is the inner
		/// button, not this control.
		/// </summary>
		private void Button_Click(object sender, EventArgs e)
		{
			if (_Click != null)
				_Click(sender, e);
		}
		/// <summary>
		/// Forwards the image button's ImageClickEventArgs as plain EventArgs, so Click handlers
		/// see no click coordinates.
		/// </summary>
		private void ImageButton_Click(object sender, ImageClickEventArgs e)
		{
			Button_Click(sender, e);
		}

		private ImageAlign _ImageAlign;
		/// <summary>
		/// 图像的对齐方式。
		/// </summary>
		[DefaultValue(typeof(ImageAlign), "NotSet"), Category("Layout"), Description("图像的对齐方式。")]
		public ImageAlign ImageAlign
		{
			get { return this._ImageAlign; }
			set { this._ImageAlign = value; }
		}

		private string _Text;
		/// <summary>
		/// 在图像无法显示时显示的替代文字。
		/// </summary>
		[DefaultValue(""), Category("Appearance"), Description("在图像无法显示时显示的替代文字。")]
		public string Text
		{
			get { return this._Text; }
			set { this._Text = value; }
		}

		private string _ImageUrl;
		/// <summary>
		/// 要显示的图像的 URL。
		/// </summary>
		[Description("要显示的图像的 URL。"), Category("Appearance"), DefaultValue("")]
		public string ImageUrl
		{
			get { return this._ImageUrl; }
			set { this._ImageUrl = value; }
		}

		private bool _CausesValidation = true;
		/// <summary>
		/// 该按钮是否导致激发验证。
		/// </summary>
		[Description("该按钮是否导致激发验证。"), Category("Behavior"), DefaultValue(true)]
		public bool CausesValidation
		{
			get { return this._CausesValidation; }
			set { this._CausesValidation = value; }
		}

		private string _CommandArgument;
		/// <summary>
		/// 与此按钮关联的命令参数。
		/// </summary>
		[Description("与此按钮关联的命令参数。"), Category("Behavior"), DefaultValue("")]
		public string CommandArgument
		{
			get { return this._CommandArgument; }
			set { this._CommandArgument = value; }
		}

		private string _CommandName;
		/// <summary>
		/// 与此按钮关联的命令。
		/// </summary>
		[Description("与此按钮关联的命令。"), Category("Behavior"), DefaultValue("")]
		public string CommandName
		{
			get { return this._CommandName; }
			set { this._CommandName = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			IsDesigner = false;

			// Any ButtonType other than Button falls through to the image case. The same test is
			// repeated in Render, so both methods choose the same inner control.
			switch (ButtonType)
			{
				case Alrolix.Website.WebControls.ButtonType.Button:
					aButton.CausesValidation = CausesValidation;
					aButton.CommandName = CommandName;
					aButton.CommandArgument = CommandArgument;
					aButton.Click+=new EventHandler(Button_Click);
					Controls.Add(aButton);
					break;
				case Alrolix.Website.WebControls.ButtonType.Image:
				default:
					ImageButton.CausesValidation = CausesValidation;
					ImageButton.CommandName = CommandName;
					ImageButton.CommandArgument = CommandArgument;
					ImageButton.Click+=new ImageClickEventHandler(ImageButton_Click);
					Controls.Add(ImageButton);
					break;
			}
		}

		protected override void Render(HtmlTextWriter output)
		{
			if (IsDesigner)
			{
				// Only reached when OnLoad has not run, so there are no postback events for the
				// inner controls to handle. Removing them leaves them unparented before
				// RenderControl is called directly below.
				Controls.Remove(ImageButton);
				Controls.Remove(aButton);
			}
			switch (ButtonType)
			{
				case Alrolix.Website.WebControls.ButtonType.Button:
					aButton.Text = this.Text;
					// Style and base attributes are copied into the inner control on every render,
					// because it is the inner control's markup that reaches the output.
					aButton.ApplyStyle(ControlStyle);
					aButton.CopyBaseAttributes(this);
					aButton.RenderControl(output);
					break;
				case Alrolix.Website.WebControls.ButtonType.Image:
				default:
					ImageButton.ImageUrl = ImageUrl;
					ImageButton.AlternateText = Text;
					ImageButton.ImageAlign = ImageAlign;
					ImageButton.ApplyStyle(ControlStyle);
					ImageButton.CopyBaseAttributes(this);
					ImageButton.RenderControl(output);
					break;
			}
		}
	}
}
