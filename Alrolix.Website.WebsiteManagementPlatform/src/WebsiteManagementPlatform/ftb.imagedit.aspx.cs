/*
 * Lets a signed-in user build an image from stacked text and picture frames, preview it, and save
 * it as a PNG in their file store. Each frame exists only as a ListBoxFrame item: TextFrame or
 * PictureFrame packs its fields into the item Value, joined by line feeds, and parses them back.
 * The list box is the only place the page keeps the design. Most handlers call SaveEdit, which
 * copies the edit controls into the frame named by hidFrameID, and then ReDrawPreview.
 * ReDrawPreview renders through GeneratePicture and keeps the result in session for a later
 * request that Page_Load streams back. Item 0 is the top layer, because GeneratePicture paints
 * from the last item up to the first.
 */
namespace Alrolix.Website.WebsiteManagementPlatform
{
using System;
using System.Drawing;
using System.Collections;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

	using Files = Alrolix.Website.Files;
	using Font = Alrolix.Website.News.Font;

	/// <summary>
	/// 根据制定信息生成图片。
	/// </summary>
	public class ftb_imagedit : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;

		/// <summary>
		/// Each page instance gets its own connection. It is opened only around the login check
		/// here; the file store objects built in this class are handed the same connection.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
 
		/// <summary>
		/// Must stay equal to the separator in TextFrame and PictureFrame, since GetFrameID and
		/// GetFrameType split item values that those classes build.
		/// </summary>
		protected char SplitChar = '\x0A';

		protected System.Web.UI.WebControls.Button btnAccept;
		protected System.Web.UI.WebControls.Image imgPreview;
		protected System.Web.UI.WebControls.Button btnRefresh;

		protected System.Web.UI.WebControls.Button btnAddTextFrame;
		protected System.Web.UI.WebControls.Button btnAddImageFrame;

		protected System.Web.UI.WebControls.Panel PanelText;
		protected System.Web.UI.WebControls.TextBox editText;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSelectPicture;
		protected System.Web.UI.WebControls.Panel PanelPicture;
		protected System.Web.UI.WebControls.Button btnDeleteFrame;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidFramePictureID;
		protected System.Web.UI.WebControls.ListBox ListBoxFrame;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidFrameID;
		protected System.Web.UI.WebControls.DropDownList ddlFont;
		protected System.Web.UI.WebControls.CheckBox cbUnderline;
		protected System.Web.UI.WebControls.CheckBox cbStrikeout;
		protected System.Web.UI.WebControls.CheckBox cbItalic;
		protected System.Web.UI.WebControls.CheckBox cbBold;
		protected System.Web.UI.WebControls.DropDownList ddlEffect;
		protected System.Web.UI.WebControls.TextBox editPictureName;
		protected System.Web.UI.WebControls.Button btnSendToPre;
		protected System.Web.UI.WebControls.Button btnSendToBack;
		protected System.Web.UI.WebControls.TextBox PictureWidth;
		protected System.Web.UI.WebControls.TextBox PictureHeight;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnBackGroundColor;
		protected System.Web.UI.WebControls.TextBox BackGroundColor;
		protected System.Web.UI.WebControls.TextBox SaveFileName;
		protected System.Web.UI.WebControls.CustomValidator CustomValidator_FileOverlay;
		protected System.Web.UI.WebControls.Label lblSaveCompleted;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.TextBox Color;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnColor;
		protected System.Web.UI.WebControls.CheckBox cbVertical;
		protected System.Web.UI.WebControls.TextBox editPictureHeight;
		protected System.Web.UI.WebControls.TextBox editPictureWidth;
		protected System.Web.UI.WebControls.TextBox editPictureY;
		protected System.Web.UI.WebControls.TextBox editPictureX;
		protected System.Web.UI.WebControls.TextBox editTextY;
		protected System.Web.UI.WebControls.TextBox editTextX;
		protected System.Web.UI.WebControls.TextBox editFontSize;
		protected System.Web.UI.WebControls.Button btnDefaultImageSize;

		#region 窗体初始化
		/// <summary>
		/// Every request, including the image request made by the preview, must pass the
		/// authentication and login check before anything else runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			UserConnection = new Alrolix.Website.User.User(Connection);
			if ( !Page.User.Identity.IsAuthenticated )
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageButton.OK,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			else
			{
				Connection.Open();
				try
				{
					// The identity name is parsed as a Guid. A name that is not a Guid throws
					// FormatException, which lands in the catch below just like a failed login.
					LoginUserInfo = UserConnection.CheckLogin(new Guid(Page.User.Identity.Name));
				}
				catch (Exception E)
				{
					MessageBox.Show(E.Message,"","login.aspx",MessageBox.MessageButton.OK,MessageBox.MessageBoxIcon.Warning,"确定");
					return;
				}
				finally
				{
					Connection.Close();
				}

				// Runs only when CheckLogin returned without throwing; the finally has already
				// closed the connection by this point.
				UserConnection.UserID = LoginUserInfo.ID;
			}
			lblSaveCompleted.Visible = false;
			if ( !IsPostBack )
			{
				// A request carrying bgid is the preview image request that ReDrawPreview points
				// imgPreview at. It writes the session image as JPEG bytes and ends the response,
				// so no page markup is sent.
				if ( Request["bgid"] != null && Session["imageditpreview"] != null )
				{
					System.Drawing.Image img = (System.Drawing.Image)Session["imageditpreview"];
					// 为优化速度生成的异步请求
					Response.Clear();
					if ( img != null )
					{
						Response.ContentType = "application/octet-stream";

						img.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
					}
					Response.End();
				}
				else
				{
					// First load only: fill the font list, then run the same save-and-redraw step
					// that the postback handlers use.
					InstalledFontCollection();
					GetSystemColorCollection();
					SaveEdit();
					// 重绘预览
					ReDrawPreview();
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnDefaultImageSize.Click += new System.EventHandler(this.btnDefaultImageSize_Click);
			this.ListBoxFrame.SelectedIndexChanged += new System.EventHandler(this.ListBoxFrame_SelectedIndexChanged);
			this.btnAddTextFrame.Click += new System.EventHandler(this.btnAddTextFrame_Click);
			this.btnAddImageFrame.Click += new System.EventHandler(this.btnAddImageFrame_Click);
			this.btnDeleteFrame.Click += new System.EventHandler(this.btnDeleteFrame_Click);
			this.btnSendToPre.Click += new System.EventHandler(this.btnSendToPre_Click);
			this.btnSendToBack.Click += new System.EventHandler(this.btnSendToBack_Click);
			this.ddlFont.SelectedIndexChanged += new System.EventHandler(this.btnRefresh_Click);
			this.ddlEffect.SelectedIndexChanged += new System.EventHandler(this.btnRefresh_Click);
			this.cbBold.CheckedChanged += new System.EventHandler(this.btnRefresh_Click);
			this.cbItalic.CheckedChanged += new System.EventHandler(this.btnRefresh_Click);
			this.cbStrikeout.CheckedChanged += new System.EventHandler(this.btnRefresh_Click);
			this.cbUnderline.CheckedChanged += new System.EventHandler(this.btnRefresh_Click);
			this.cbVertical.CheckedChanged += new System.EventHandler(this.btnRefresh_Click);
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			this.btnBackGroundColor.ServerClick += new System.EventHandler(this.btnBackGroundColor_ServerClick);
			this.btnColor.ServerClick += new System.EventHandler(this.btnColor_ServerClick);
			this.btnSelectPicture.ServerClick += new System.EventHandler(this.btnSelectPicture_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#endregion

		#region 从数据库中获取图片
		/// <summary>
		/// 从数据库中获取图片
		/// </summary>
		/// <param name="FileID"></param>
		/// <returns></returns>
		private System.Drawing.Image GetPicture(System.Guid FileID)
		{
			// Reads a stored upload by ID and decodes it into an Image. It returns null when the
			// store reports the file missing or returns no stream, and it closes the stream once
			// decoding is done.
			System.IO.FileStream fs = null;

			Files.File flFile = new Alrolix.Website.Files.File(this.Connection, Define.UserUploadFilesRootPath);
			flFile.Open();
			try
			{
				fs = flFile.OpenFileRead(FileID, 1048576);
			}
			catch (System.IO.FileNotFoundException)
			{
				// A missing file is not an error here: GeneratePicture skips the frame and
				// btnDefaultImageSize_Click leaves the canvas size unchanged.
				return null;
			}
			catch
			{
				if ( fs != null )
				{
					fs.Close();
				}
				throw;
			}
			finally
			{
				flFile.Close();
			}
			if ( fs == null )
			{
				return null;
			}
			System.Drawing.Image img = null;
			try
			{
				// Decoding happens after flFile.Close, so only the stream returned by OpenFileRead
				// needs to stay open until this point.
				img = Files.File.GetImageFromStream(fs);
			}
			finally
			{
				fs.Close();
			}
			return img;
		}
		#endregion		

		/// <summary>
		/// 获取已安装的字体
		/// </summary>
		public void InstalledFontCollection()
		{
			// Lists the font family names installed on the server. ListItem(string) uses each name
			// as both text and value, which is how SaveEdit and GeneratePicture hand
			// ddlFont.SelectedValue to System.Drawing.Font.
			System.Collections.ArrayList arrListItem = new System.Collections.ArrayList();
			System.Drawing.Text.InstalledFontCollection myFontCollection = new System.Drawing.Text.InstalledFontCollection();
			foreach ( System.Drawing.FontFamily ff in myFontCollection.Families )
			{
				arrListItem.Add(new ListItem(ff.Name));
			}						
			ddlFont.Items.Clear();
			ddlFont.Items.AddRange((ListItem[])arrListItem.ToArray(typeof(ListItem)));
		}
	
		/// <summary>
		/// 获取系统所有颜色列表
		/// </summary>
		public void GetSystemColorCollection()
		{
			
		}

		private void btnBackGroundColor_ServerClick(object sender, System.EventArgs e)
		{
			SaveEdit();
			// 重绘预览
			ReDrawPreview();
		}

		private void btnSelectPicture_ServerClick(object sender, System.EventArgs e)
		{
			SaveEdit();
			// 重绘预览
			ReDrawPreview();
			
		}

		private void btnColor_ServerClick(object sender, System.EventArgs e)
		{
			SaveEdit();
			// 重绘预览
			ReDrawPreview();
		}
		#region btnAccept_Click 保存并应用设置
		/// <summary>
		/// Saves the composed image under the requested name in the user's root folder. The name
		/// check runs first; a clash marks CustomValidator_FileOverlay invalid and writes nothing.
		/// </summary>
		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			if ( !IsValid )
			{
				return;
			}

			SaveEdit();
			// 重绘预览
			ReDrawPreview();
			{
				// Slashes are turned into backslashes so GetFileName drops any folder part. For
				// example, "a/b/logo" becomes "a\b\logo", then "logo", then "logo.png".
				string FileName = System.IO.Path.GetFileName(SaveFileName.Text.Replace('/', '\\')) + ".png";

				Files.File flFile = new Alrolix.Website.Files.File(this.Connection, Define.UserUploadFilesRootPath);
				// 检查文件名的重复性
				flFile.Open();
				try
				{
					// Checks for any file with this name in the root class for this user; a single
					// match is enough to reject the save.
					Files.FileInfo [] Files = flFile.GetFileInfoOfClassIDAndName(LoginUserInfo.ID, Alrolix.Website.Files.FileClass.RootID, FileName);
					if ( Files.Length > 0 )
					{
						CustomValidator_FileOverlay.IsValid = false;
						return;
					}
					CustomValidator_FileOverlay.IsValid = true;
					// The image is encoded to PNG in memory first and then handed to AddFile as a
					// stream.
					System.IO.MemoryStream ms = new System.IO.MemoryStream();
					try
					{
						System.Drawing.Image changedImg = GeneratePicture();
						changedImg.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
						changedImg.Dispose();

						// Saving left the stream position at the end. Rewinding it lets AddFile
						// read the PNG from its first byte.
						ms.Position = 0;
						flFile.Open();
						flFile.AddFile(Alrolix.Website.Files.FileClass.RootID, LoginUserInfo.ID, FileName, ms, 1024, System.DateTime.Now);
					}
					finally
					{
						ms.Close();
					}
				}
				finally
				{
					flFile.Close();
				}
				lblSaveCompleted.Visible = true;
			}
		}
		#endregion

		
		
		

		#region btnRefresh_Click 预览
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			SaveEdit();
			// 重绘预览
			ReDrawPreview();
		}
		#endregion

		#region ShowPan 显示指定 Panel
		/// <summary>
		/// Shows the panel that matches the selected frame's type, and hides both panels when
		/// nothing is selected. The type is lower-cased here, unlike in the other switches.
		/// </summary>
		private void ShowPan()
		{
			if ( ListBoxFrame.SelectedItem != null )
			{
				switch ( GetFrameType(ListBoxFrame.SelectedItem).ToLower() )
				{
					case "text":
						PanelText.Visible = true;
						PanelPicture.Visible = false;
						break;
					case "picture":
						PanelText.Visible = false;
						PanelPicture.Visible = true;
						break;
				}
			}
			else
			{
				PanelText.Visible = false;
				PanelPicture.Visible = false;
			}
		}
		#endregion

		#region ListBoxFrame_SelectedIndexChanged 改变选择框
		/// <summary>
		/// Keeps the edit controls in step with the selection. This handler also runs directly,
		/// with null arguments, after adding, deleting or moving a frame.
		/// </summary>
		private void ListBoxFrame_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Must come before the controls are reloaded. At this point hidFrameID still names the
			// frame that was being edited, so its pending edits are written back before the new
			// selection overwrites the controls.
			SaveEdit();
			// 重绘预览
			ReDrawPreview();
			if ( ListBoxFrame.SelectedItem != null )
			{
				switch ( GetFrameType(ListBoxFrame.SelectedItem) )
				{
					case "text":
						TextFrame tfText = new TextFrame(ListBoxFrame.SelectedItem);
						hidFrameID.Value = tfText.ID.ToString();
						editText.Text = tfText.Text;
						string ThisFontName = tfText.FontName;
						// Selects the stored font in ddlFont. If the stored name is not in the
						// list, for example the empty name given to a new text frame, the previous
						// selection stays.
						foreach ( ListItem li in ddlFont.Items )
						{
							if ( ThisFontName == li.Value )
							{
								SelectItem(ddlFont,li);
							}
						}
						Color.Text = tfText.FontColor;

						string effect = tfText.FontEffect.ToString();
						// Effects are matched by their ToString form against ddlEffect values, the
						// same string that ParseToEffectType reads back in SaveEdit.
						foreach ( ListItem li in ddlEffect.Items )
						{
							if ( effect == li.Value )
							{
								SelectItem(ddlEffect,li);
							}
						}
						editFontSize.Text = tfText.FontSize.ToString();
						editTextX.Text = tfText.X.ToString();
						editTextY.Text = tfText.Y.ToString();
						cbBold.Checked = tfText.Bold;
						cbItalic.Checked = tfText.Italic;
						cbStrikeout.Checked = tfText.Strikeout;
						cbUnderline.Checked = tfText.Underline;
						cbVertical.Checked = tfText.DirectionVertical;
						break;
					case "picture":
						PictureFrame pfPicture = new PictureFrame(ListBoxFrame.SelectedItem);
						hidFrameID.Value = pfPicture.ID.ToString();
						hidFramePictureID.Value = pfPicture.PictureID.ToString();
						editPictureName.Text = pfPicture.PictureName;
						editPictureX.Text = pfPicture.X.ToString();
						editPictureY.Text = pfPicture.Y.ToString();
						editPictureWidth.Text = pfPicture.Width.ToString();
						editPictureHeight.Text = pfPicture.Height.ToString();
						break;
				}
			}
			ShowPan();
		}
		#endregion

		private void btnAddTextFrame_Click(object sender, System.EventArgs e)
		{
			// Inserted at index 0 so the new frame is drawn last and sits on top. Defaults: empty
			// font name, black, size 16, position 0,0, no styles.
			ListBoxFrame.Items.Insert(0,
				new TextFrame(
					System.Guid.NewGuid(),
					"文本 " + System.DateTime.Now.ToShortTimeString(),
					"",
					"#000000",
					Font.EffectType.Normal,
					16,
					0,
					0,
					0,
					false,
					false,
					false,
					false,
					false).GetListItem()
				);
			ListBoxFrame.SelectedIndex = 0;
			ListBoxFrame_SelectedIndexChanged(null,null);
		}

		private void btnAddImageFrame_Click(object sender, System.EventArgs e)
		{
			// A new picture frame has no picture yet (Guid.Empty). Its width and height of 0 mean
			// the picture is drawn at its natural size.
			ListBoxFrame.Items.Insert(0,
				new PictureFrame(
				System.Guid.NewGuid(),
				System.Guid.Empty,
				"图片 " + System.DateTime.Now.ToShortTimeString(),
				0,
				0,
				0,
				0
				).GetListItem()
				);
			ListBoxFrame.SelectedIndex = 0;
			ListBoxFrame_SelectedIndexChanged(null,null);
		}

		#region btnDeleteFrame_Click 删除元素
		/// <summary>
		/// Removes the selected frame and keeps a neighbour selected. For example, deleting index 2
		/// of 3 items selects the new last index, 1. When the list becomes empty, nothing is
		/// selected and both panels are hidden.
		/// </summary>
		private void btnDeleteFrame_Click(object sender, System.EventArgs e)
		{
			int SelectIndex = ListBoxFrame.SelectedIndex;
			if ( SelectIndex == -1 )
			{
				return;
			}
			ListBoxFrame.Items.RemoveAt(SelectIndex);
			if ( ListBoxFrame.Items.Count > 0 )
			{
				if ( SelectIndex < ListBoxFrame.Items.Count )
				{
					ListBoxFrame.SelectedIndex = SelectIndex;
				}
				else
				{
					ListBoxFrame.SelectedIndex = ListBoxFrame.Items.Count - 1;
				}
			}
			// At this point hidFrameID still names the deleted frame, so SaveEdit finds no item
			// and returns before the new selection is loaded.
			ListBoxFrame_SelectedIndexChanged(null,null);
		}
		#endregion
		/// <summary>
		/// Field 0 of every item value is the frame's Guid, in both TextFrame and PictureFrame
		/// layouts.
		/// </summary>
		private Guid GetFrameID(System.Web.UI.WebControls.ListItem li)
		{
			string str = li.Value;
			string []Array = str.Split(SplitChar);
			return new Guid(Array[0]);
		}

		#region GetFrameType 获取帧类型
		/// <summary>
		/// 获取帧类型
		/// </summary>
		/// <param name="li"></param>
		/// <returns></returns>
		private string GetFrameType(System.Web.UI.WebControls.ListItem li)
		{
			// Field 1 is the literal "text" or "picture". Text content begins at field 2, so line
			// feeds inside it never shift this index.
			string str = li.Value;
			string []Array = str.Split(SplitChar);
			return Array[1];
		}
		#endregion

		#region SaveEdit 保存当前编辑
		/// <summary>
		/// 保存当前编辑
		/// </summary>
		private void SaveEdit()
		{
			// An empty hidFrameID means no frame has been loaded into the controls yet, so there
			// is nothing to write back.
			if ( hidFrameID.Value == "" )
			{
				return;
			}
			System.Web.UI.WebControls.ListItem li = null;
			//获取帧编号
			Guid FrameID = new Guid(hidFrameID.Value);
			// Looks the frame up by ID rather than by selected index, because the selection may
			// already have moved to another item when this runs.
			foreach ( System.Web.UI.WebControls.ListItem li1 in ListBoxFrame.Items )
			{
				if ( FrameID == GetFrameID(li1) )
				{
					li = li1;
					break;
				}
			}
			// The edited frame may have been deleted; in that case the edits are dropped.
			if ( li == null )
			{
				return;
			}

			// Rebuilds the frame from the edit controls and replaces both the text and the value
			// of its list item. This page always writes CharacterWidth as 0.
			switch ( GetFrameType(li) )
			{
				case "text":
					TextFrame Text = null;
					try
					{
						Text = new TextFrame(new Guid(hidFrameID.Value),
							editText.Text,
							ddlFont.SelectedValue,
							Color.Text,
							Font.ParseToEffectType(ddlEffect.SelectedValue),
							int.Parse(editFontSize.Text),
							0,
							int.Parse(editTextX.Text),
							int.Parse(editTextY.Text),
							cbBold.Checked,
							cbItalic.Checked,
							cbStrikeout.Checked,
							cbUnderline.Checked,
							cbVertical.Checked);
					}
					catch (System.FormatException)
					{
						// Bad numeric input, or an unparsable picture Guid, leaves the stored item
						// as it was. For example, a font size of "abc" keeps the old size in the
						// frame while the text box still shows "abc".
						break;
					}
					catch (System.OverflowException)
					{
						break;
					}
					// A text frame's list label is its own text content, so the list shows what
					// the frame draws.
					li.Text = Text.GetListItemText();
					li.Value = Text.GetListItemValue();
					break;
				case "picture":
					PictureFrame pic = null;
					try
					{
						pic = new PictureFrame(new Guid(hidFrameID.Value),
							new Guid(hidFramePictureID.Value),
							editPictureName.Text,
							int.Parse(editPictureX.Text),
							int.Parse(editPictureY.Text),
							int.Parse(editPictureWidth.Text),
							int.Parse(editPictureHeight.Text)
							);
					}
					catch (System.FormatException)
					{
						break;
					}
					catch (System.OverflowException)
					{
						break;
					}
					// A picture frame's name exists only as the list item text;
					// PictureFrame(ListItem) reads it back from there.
					li.Text = pic.GetListItemText();
					li.Value = pic.GetListItemValue();
					break;
			}
		}
		#endregion

		#region ReDrawPreview 预览生成的图片
		/// <summary>
		/// Renders the current design and swaps it into session. The tick count makes every preview
		/// URL unique, so the browser requests the new image instead of reusing an older one.
		/// </summary>
		public void ReDrawPreview()
		{
			// 生成图片
			System.Drawing.Image img = GeneratePicture();
			Session["imageditpreview"] = img;
			// 通过缓、保证一直能加载图片
			imgPreview.ImageUrl = "ftb.imagedit.aspx?bgid=" + System.DateTime.Now.Ticks;
			// 获取宽高
			if ( img != null )
			{
				// Size is set only when rendering succeeded. A null image leaves imgPreview with
				// its previous size.
				imgPreview.Width = img.Width;
				imgPreview.Height = img.Height;
			}

			// 设置按钮颜色
			btnBackGroundColor.Style["background-color"] = BackGroundColor.Text;
			btnColor.Style["background-color"] = Color.Text;
		}
		#endregion


		#region GeneratePicture 生成图片
		/// <summary>
		/// 生成图片
		/// </summary>
		/// <returns></returns>
		public System.Drawing.Image GeneratePicture()
		{
			// Canvas size and background come from the text boxes. Any parse failure, such as an
			// empty width or an unknown colour string, makes the method return null instead of an
			// image.
			int PictureWidthValue = 0;
			int PictureHeightValue = 0;
			System.Drawing.Color BackGroundColorValue = System.Drawing.Color.White;
			try
			{
				PictureWidthValue = int.Parse(PictureWidth.Text);
				PictureHeightValue = int.Parse(PictureHeight.Text);
				BackGroundColorValue = System.Drawing.ColorTranslator.FromHtml(BackGroundColor.Text);
			}
			catch
			{
				return null;
			}
			// 32bpp ARGB gives the canvas an alpha channel, and the PNG that btnAccept_Click saves
			// keeps it.
			System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(PictureWidthValue,PictureHeightValue,System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			if ( bmp != null )
			{
				System.Drawing.Graphics gtg = System.Drawing.Graphics.FromImage(bmp);
				// 注意颜色的格式问题
				// 当前为HEX
				gtg.Clear(BackGroundColorValue);

				// 最下层显示为最后一个数据
				for ( int i=ListBoxFrame.Items.Count - 1; i >= 0 ; i-- )
				{
					// Iterates from the last item to item 0. Later items paint over earlier ones,
					// so item 0 ends up on top.
					System.Web.UI.WebControls.ListItem li = ListBoxFrame.Items[i];
					switch ( GetFrameType(li) )
					{
						case "text":
							TextFrame tf = new TextFrame(li);
							// FontStyle is a flags enum: each checked style is OR-ed in, and 0
							// means regular.
							System.Drawing.FontStyle fs = 0;
							if ( tf.Bold )
							{
								fs = fs | System.Drawing.FontStyle.Bold;
							}
							if ( tf.Italic )
							{
								fs = fs | System.Drawing.FontStyle.Italic;
							}
							if ( tf.Strikeout )
							{
								fs = fs | System.Drawing.FontStyle.Strikeout;
							}
							if ( tf.Underline )
							{
								fs = fs | System.Drawing.FontStyle.Underline;
							}
							System.Drawing.Font f = new System.Drawing.Font(tf.FontName, tf.FontSize, fs);
							System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
							#region 竖排处理
							if ( tf.DirectionVertical )
							{
								sf.FormatFlags = System.Drawing.StringFormatFlags.DirectionVertical;
							}
							#endregion
							// Colour strings are read with ColorTranslator.FromHtml, the same
							// parser used for the background, so values such as "#000000" work for
							// both.
							Font.DrawString(bmp,tf.Text,f,System.Drawing.ColorTranslator.FromHtml(tf.FontColor),tf.FontEffect,tf.X,tf.Y,sf);
							break;
						case "picture":
							PictureFrame pic = new PictureFrame(li);

							System.Drawing.Image img = GetPicture(pic.PictureID);
							if ( img != null )
							{
								System.Drawing.Graphics gtgForPicture = System.Drawing.Graphics.FromImage(bmp);
								// A frame width or height of 0 means use the picture's own size.
								// For example, a 200x100 picture in a frame with Width 0 and
								// Height 50 is drawn at 200x50.
								int PicWidth = img.Width;
								if ( pic.Width != 0 )
									PicWidth = pic.Width;
								int PicHeight = img.Height;
								if ( pic.Height != 0 )
									PicHeight = pic.Height;
								gtgForPicture.DrawImage(img,pic.X,pic.Y,PicWidth,PicHeight);
							}
							break;
						default:
							break;
					}
				}
			}
			return bmp;
		}
		#endregion

		#region SelectItem 单选设置
		/// <summary>
		/// Clears every selection before setting one, so exactly one item ends up selected even if
		/// several were marked.
		/// </summary>
		public void SelectItem(System.Web.UI.WebControls.ListBox lb,System.Web.UI.WebControls.ListItem li)
		{
			foreach ( System.Web.UI.WebControls.ListItem li1 in lb.Items )
			{
				li1.Selected = false;
			}
			li.Selected = true;
		}

		public void SelectItem(System.Web.UI.WebControls.DropDownList lb,System.Web.UI.WebControls.ListItem li)
		{
			foreach ( System.Web.UI.WebControls.ListItem li1 in lb.Items )
			{
				li1.Selected = false;
			}
			li.Selected = true;
		}
		#endregion

		#region 发送到前一个对象 btnSendToPre_Click
		/// <summary>
		/// Moves the selected frame one index toward 0. Because lower indexes paint later, this
		/// raises it one layer. Nothing happens for the first item.
		/// </summary>
		private void btnSendToPre_Click(object sender, System.EventArgs e)
		{
			int SelectIndex = ListBoxFrame.SelectedIndex;
			if ( SelectIndex == -1 )
			{
				return;
			}
			if ( SelectIndex > 0 )
			{
				System.Web.UI.WebControls.ListItem li = ListBoxFrame.SelectedItem;
				ListBoxFrame.Items.RemoveAt(SelectIndex);
				ListBoxFrame.Items.Insert(SelectIndex - 1,li);
				ListBoxFrame.SelectedIndex = SelectIndex - 1;
				ListBoxFrame_SelectedIndexChanged(null,null);
			}
		}
		#endregion


		#region 发送到后一个对象 btnSendToBack_Click
		/// <summary>
		/// Moves the selected frame one index toward the end, which lowers it one layer. Nothing
		/// happens for the last item.
		/// </summary>
		private void btnSendToBack_Click(object sender, System.EventArgs e)
		{
			int SelectIndex = ListBoxFrame.SelectedIndex;
			if ( SelectIndex == -1 )
			{
				return;
			}
			if ( SelectIndex < ListBoxFrame.Items.Count - 1 )
			{
				System.Web.UI.WebControls.ListItem li = ListBoxFrame.SelectedItem;
				ListBoxFrame.Items.RemoveAt(SelectIndex);
				ListBoxFrame.Items.Insert(SelectIndex + 1,li);
				ListBoxFrame.SelectedIndex = SelectIndex + 1;
				ListBoxFrame_SelectedIndexChanged(null,null);
			}
		}
		#endregion




		#region 设置为默认图片尺寸
		/// <summary>
		/// Sizes the canvas to fit the bottom layer when that layer is a picture whose file can be
		/// read; otherwise the size is left alone.
		/// </summary>
		private void btnDefaultImageSize_Click(object sender, System.EventArgs e)
		{
			SaveEdit();
			// 获取最底下的图片框架对象			
			if ( ListBoxFrame.Items.Count > 0 )
			{
				System.Web.UI.WebControls.ListItem li = ListBoxFrame.Items[ListBoxFrame.Items.Count - 1];
				switch ( GetFrameType(li) )
				{
					case "text":
						break;
					case "picture":
						PictureFrame pic = new PictureFrame(li);
						System.Drawing.Image img = GetPicture(pic.PictureID);
						if ( img != null )
						{
							if ( pic.Width == 0 )
							{
								pic.Width = img.Width;
							}
							if ( pic.Height == 0 )
							{
								pic.Height = img.Height;
							}
							// The canvas reaches the picture's far edge. For example, X 10 with
							// Width 0 and a picture 300 pixels wide gives a canvas width of 310.
							PictureWidth.Text = (pic.X + pic.Width).ToString();
							PictureHeight.Text = (pic.Y + pic.Height).ToString();
						}
						break;
					default:
						break;
				}
			}
			ReDrawPreview();
		}
		#endregion
	}

	/// <summary>
	/// 文本框架
	/// </summary>
	public class TextFrame
	{
		#region 字段定义
		/// <summary>
		/// Fields are public so the page can read them directly. Their order in GetListItemValue
		/// must match the parsing constructor.
		/// </summary>
		public Guid			ID;
		public string		Text;
		public string		FontName;
		public string		FontColor;
		public Font.EffectType FontEffect;
		public int			FontSize;
		public int			X;
		public int			Y;
		public int			CharacterWidth;
		public bool			Bold;
		public bool			Italic;
		public bool			Strikeout;
		public bool			Underline;
		public bool			DirectionVertical;
		#endregion

		// 拆分字符
		private char SplitChar = '\x0A';

		#region 文本帧
		/// <summary>
		/// 文本帧
		/// </summary>
		/// <param name="ID">ID</param>
		/// <param name="Text">文本内容</param>
		/// <param name="FontName">字体名称</param>
		/// <param name="FontColor">字体颜色</param>
		/// <param name="FontEffect">字体效果</param>
		/// <param name="FontSize">字体大小</param>
		/// <param name="X">左上角X</param>
		/// <param name="Y">左上角Y</param>
		/// <param name="CharacterWidth">字符宽度</param>
		/// <param name="Bold">粗体</param>
		/// <param name="Italic">斜体</param>
		/// <param name="Strikeout">删除线</param>
		/// <param name="Underline">下划线</param>
		/// <param name="DirectionVertical">纵向排版</param>
		public TextFrame(System.Guid ID,
			string Text,
			string FontName,
			string FontColor,
			Font.EffectType FontEffect,
			int FontSize,
			int CharacterWidth,
			int X,
			int Y,
			bool Bold,
			bool Italic,
			bool Strikeout,
			bool Underline,
			bool DirectionVertical
			)
		{
			// Stores the arguments as given, with no checks. Parsing and validation happen in
			// SaveEdit before this constructor is called.
			this.ID = ID;
			this.Text = Text;
			this.FontName = FontName;
			this.FontColor = FontColor;
			this.FontEffect = FontEffect;
			this.FontSize = FontSize;
			this.CharacterWidth = CharacterWidth;
			this.X = X;
			this.Y = Y;
			this.Bold = Bold;
			this.Italic = Italic;
			this.Strikeout = Strikeout;
			this.Underline = Underline;
			this.DirectionVertical = DirectionVertical;
		}
		#endregion

		#region 从ListItem还原文本帧
		/// <summary>
		/// 从 GetListItem() 生成的 ListItem 还原文本帧。
		/// </summary>
		/// <param name="item">ListItem，其 Value 由 GetListItemValue() 生成。</param>
		public TextFrame(ListItem item)
		{
			// Splits the value written by GetListItemValue. Text comes third and may itself
			// contain line feeds, so fields are counted from the end: the last 12 are fixed. For
			// example, a text with one line feed gives 16 parts, so Last is 4 and parts 2 and 3
			// are joined back into the text.
			string[] Values = item.Value.Split(this.SplitChar);
			// 文本内容可能含拆分字符：前 2 项、后 12 项之间的都是文本。
			int Last = Values.Length - 12;
			this.ID = new Guid(Values[0]);
			this.Text = string.Join(this.SplitChar.ToString(), Values, 2, Last - 2);
			this.FontName = Values[Last];
			this.FontColor = Values[Last + 1];
			this.FontEffect = Font.ParseToEffectType(Values[Last + 2]);
			this.FontSize = int.Parse(Values[Last + 3]);
			this.CharacterWidth = int.Parse(Values[Last + 4]);
			this.X = int.Parse(Values[Last + 5]);
			this.Y = int.Parse(Values[Last + 6]);
			this.Bold = bool.Parse(Values[Last + 7]);
			this.Italic = bool.Parse(Values[Last + 8]);
			this.Strikeout = bool.Parse(Values[Last + 9]);
			this.Underline = bool.Parse(Values[Last + 10]);
			this.DirectionVertical = bool.Parse(Values[Last + 11]);
		}
		#endregion

		#region GetListItemValue 获取ListItem中的Value
		/// <summary>
		/// 获取ListItem中的Value
		/// </summary>
		/// <returns></returns>
		public string GetListItemValue()
		{
			string ThisSplitChar = this.SplitChar.ToString();
            // Writes 15 fields when the text has no line feed: ID, "text", text, then the 12 fixed
            // fields in the order the parsing constructor reads them.
            string[] Text = new string[] {this.ID.ToString(), ThisSplitChar, "text", ThisSplitChar, this.Text, ThisSplitChar, this.FontName, ThisSplitChar, this.FontColor, ThisSplitChar, this.FontEffect.ToString(), ThisSplitChar, this.FontSize.ToString(), ThisSplitChar, this.CharacterWidth.ToString(), ThisSplitChar, this.X.ToString(), ThisSplitChar, this.Y.ToString(), ThisSplitChar, this.Bold.ToString(), ThisSplitChar, this.Italic.ToString(), ThisSplitChar, this.Strikeout.ToString(), ThisSplitChar, this.Underline.ToString(), ThisSplitChar, this.DirectionVertical.ToString()};
			return string.Concat(Text);
		}
		#endregion

		#region GetListItemText 获取ListItem中的Text
		/// <summary>
		/// 获取ListItem中的Text
		/// </summary>
		/// <returns></returns>
		public string GetListItemText()
		{
			// Used as the list item label, so two text frames with the same text look alike in the
			// list while their values still differ by ID.
			return this.Text;
		}
		#endregion

		#region GetListItem 获取ListItem
		/// <summary>
		/// 获取ListItem
		/// </summary>
		/// <returns></returns>
		public ListItem GetListItem()
		{
			return new ListItem(this.GetListItemText(), this.GetListItemValue());
		}
		#endregion
	}

	/// <summary>
	/// 图片帧
	/// </summary>
	public class PictureFrame
	{
		#region 声明字段
		/// <summary>
		/// ID
		/// </summary>
		public Guid ID;
		/// <summary>
		/// 图片名称
		/// </summary>
		public string PictureName;
		/// <summary>
		/// 图片ID
		/// </summary>
		public Guid PictureID;
		/// <summary>
		/// X 坐标
		/// </summary>
		public int X;
		/// <summary>
		/// Y 坐标
		/// </summary>
		public int Y;
		/// <summary>
		/// 宽度
		/// </summary>
		public int Width;
		/// <summary>
		/// 高度
		/// </summary>
		public int Height;
		#endregion

		// 拆分图标
		private char SplitChar = '\x0A';

		#region PictureFrame 图片帧
		/// <summary>
		/// 图片帧
		/// </summary>
		/// <param name="ID">类别ID</param>
		/// <param name="PictureID">图片ID</param>
		/// <param name="PictureName">图标名称</param>
		/// <param name="X">左上角X</param>
		/// <param name="Y">左上角Y</param>
		/// <param name="Width">宽度</param>
		/// <param name="Height">高度</param>
		public PictureFrame(System.Guid ID,System.Guid PictureID,string PictureName,int X,int Y,int Width,int Height)
		{
			// Width and Height of 0 are valid and mean natural size when drawn.
			this.ID = ID;
			this.PictureID = PictureID;
			this.PictureName = PictureName;
			this.X = X;
			this.Y = Y;
			this.Width = Width;
			this.Height = Height;
		}
		#endregion

		#region 从ListItem还原图片帧
		/// <summary>
		/// 从 GetListItem() 生成的 ListItem 还原图片帧（图片名称为 ListItem 的 Text）。
		/// </summary>
		/// <param name="item">ListItem，其 Value 由 GetListItemValue() 生成。</param>
		public PictureFrame(ListItem item)
		{
			// Layout is ID, "picture", picture ID, X, Y, Width, Height. Part 1 only marks the type
			// and is skipped here.
			string[] Values = item.Value.Split(this.SplitChar);
			this.ID = new Guid(Values[0]);
			this.PictureID = new Guid(Values[2]);
			// The name is not part of the value and comes only from the item text, so renaming a
			// frame means changing its list item text.
			this.PictureName = item.Text;
			this.X = int.Parse(Values[3]);
			this.Y = int.Parse(Values[4]);
			this.Width = int.Parse(Values[5]);
			this.Height = int.Parse(Values[6]);
		}
		#endregion

		#region GetListItemValue 获取ListItem中的Value
		/// <summary>
		/// 获取ListItem中的Value
		/// </summary>
		/// <returns></returns>
		public string GetListItemValue()
		{
			string ThisSplitChar = this.SplitChar.ToString();
            // Writes seven fields with no free text among them, so fixed indexes are enough when
            // parsing.
            string[] Text = new string[] {this.ID.ToString(), ThisSplitChar, "picture", ThisSplitChar, this.PictureID.ToString(), ThisSplitChar, this.X.ToString(), ThisSplitChar, this.Y.ToString(), ThisSplitChar, this.Width.ToString(), ThisSplitChar, this.Height.ToString()};
			return string.Concat(Text);
		}
		#endregion
			
		#region GetListItemText 获取ListItem中的Text
		/// <summary>
		/// 获取ListItem中的Text
		/// </summary>
		/// <returns></returns>
		public string GetListItemText()
		{
			return this.PictureName;
		}
		#endregion

		#region GetListItem 获取ListItem
		/// <summary>
		/// 获取ListItem
		/// </summary>
		/// <returns></returns>
		public ListItem GetListItem()
		{
			return new ListItem(this.GetListItemText(), this.GetListItemValue());
		}
		#endregion
	}
}
