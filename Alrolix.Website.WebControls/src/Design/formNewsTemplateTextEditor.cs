/*
 * A modal dialog for editing a news template as plain text. The caller passes starting text to the
 * constructor or sets TemplateText, calls ShowDialog, and on an OK result reads TemplateText back.
 * In the first top-level menu, most handlers open an option dialog and, on OK, write the string
 * returned by that dialog's GetTemplateTag for a fixed field name into the text box's selection;
 * two tags are written as fixed strings. The Edit menu forwards undo, redo, clipboard, delete and
 * select-all to the same text box and refreshes which of its items are enabled each time it opens.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
	/// <summary>
	/// 新闻模板代码编辑器窗体。
	/// </summary>
	class formNewsTemplateTextEditor : System.Windows.Forms.Form
	{
		#region 标识
		/// <summary>
		/// Its DialogResult is OK, so clicking it closes the form and ShowDialog returns OK.
		/// btnCancel likewise returns Cancel.
		/// </summary>
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Holds two top-level menus, the tag-insertion menu and the Edit menu, and is installed as
		/// the form's Menu at the end of InitializeComponent.
		/// </summary>
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem miOrderNumber;
		/// <summary>
		/// menuItem22 to menuItem26, like menuItem6 and menuItem7, have the text "-" and no Click
		/// handler, so they only draw separators between groups of items.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MenuItem menuItem24;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.MenuItem menuItem26;
		/// <summary>
		/// This item and the ones after it up to miScore, together with miOrderNumber, belong to
		/// the tag-insertion menu; each Click handler inserts one tag whose field name matches the
		/// item's name.
		/// </summary>
		private System.Windows.Forms.MenuItem miID;
		private System.Windows.Forms.MenuItem miURL;
		private System.Windows.Forms.MenuItem miNewsClassID;
		private System.Windows.Forms.MenuItem miNewsClassName;
		private System.Windows.Forms.MenuItem miSubject;
		private System.Windows.Forms.MenuItem miSubjectColor;
		private System.Windows.Forms.MenuItem miSubjectImage;
		private System.Windows.Forms.MenuItem miSubjectImageHtml;
		private System.Windows.Forms.MenuItem miSubjectImageInstruction;
		private System.Windows.Forms.MenuItem miCreatorID;
		private System.Windows.Forms.MenuItem miCreator;
		private System.Windows.Forms.MenuItem miAuthor;
		private System.Windows.Forms.MenuItem miProvenance;
		private System.Windows.Forms.MenuItem miBrowseCount;
		private System.Windows.Forms.MenuItem miCreateTime;
		private System.Windows.Forms.MenuItem miEventTime;
		private System.Windows.Forms.MenuItem miSubSubject;
		private System.Windows.Forms.MenuItem miSummary;
		private System.Windows.Forms.MenuItem miBody;
		private System.Windows.Forms.MenuItem miScore;
		/// <summary>
		/// Word wrap is off, so long template lines stay on one line. The box is anchored on all
		/// sides and grows with the form.
		/// </summary>
		private System.Windows.Forms.RichTextBox rtbTemplateText;
		/// <summary>
		/// The Edit items carry the shortcuts Ctrl+Z, Ctrl+Y, Ctrl+X, Ctrl+C, Ctrl+V, Del and
		/// Ctrl+A, all set in InitializeComponent.
		/// </summary>
		private System.Windows.Forms.MenuItem miUndo;
		private System.Windows.Forms.MenuItem miRedo;
		private System.Windows.Forms.MenuItem miEdit;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		/// <summary>
		/// Because the Del key is this item's shortcut, miDelete_Click reproduces the key's effect
		/// when nothing is selected.
		/// </summary>
		private System.Windows.Forms.MenuItem miDelete;
		private System.Windows.Forms.MenuItem miSelectAll;
		private System.Windows.Forms.MenuItem miCut;
		private System.Windows.Forms.MenuItem miCopy;
		private System.Windows.Forms.MenuItem miPaste;

		#endregion
		#region 组件设计器生成的代码
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// This reads and writes the rich text box's plain Text, so the template round-trips as
		/// plain text. The caller reads it after the dialog closes with OK.
		/// </summary>
		internal string TemplateText{get{return this.rtbTemplateText.Text;}set{this.rtbTemplateText.Text = value;}}

		/// <summary>
		/// Leaves the text box empty; TemplateText can be set afterwards, before ShowDialog is
		/// called.
		/// </summary>
		public formNewsTemplateTextEditor()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		/// <summary>
		/// Chaining to this() runs InitializeComponent first, so the text box exists before the
		/// initial text is assigned.
		/// </summary>
		public formNewsTemplateTextEditor(string html):this()
		{
			// Runs after InitializeComponent, so it replaces the empty Text assigned there.
			this.rtbTemplateText.Text = html;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Contained components are released only on an explicit Dispose call, not when the
			// finalizer runs with disposing false.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base form is disposed whether or not disposing is true.
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.btnAccept = new System.Windows.Forms.Button();
			this.rtbTemplateText = new System.Windows.Forms.RichTextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miNewsClassID = new System.Windows.Forms.MenuItem();
			this.miNewsClassName = new System.Windows.Forms.MenuItem();
			this.menuItem24 = new System.Windows.Forms.MenuItem();
			this.miID = new System.Windows.Forms.MenuItem();
			this.miSubject = new System.Windows.Forms.MenuItem();
			this.miSubjectColor = new System.Windows.Forms.MenuItem();
			this.miSubSubject = new System.Windows.Forms.MenuItem();
			this.miSummary = new System.Windows.Forms.MenuItem();
			this.miBody = new System.Windows.Forms.MenuItem();
			this.miURL = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.miSubjectImage = new System.Windows.Forms.MenuItem();
			this.miSubjectImageHtml = new System.Windows.Forms.MenuItem();
			this.miSubjectImageInstruction = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.miCreatorID = new System.Windows.Forms.MenuItem();
			this.miCreator = new System.Windows.Forms.MenuItem();
			this.miAuthor = new System.Windows.Forms.MenuItem();
			this.miProvenance = new System.Windows.Forms.MenuItem();
			this.menuItem25 = new System.Windows.Forms.MenuItem();
			this.miCreateTime = new System.Windows.Forms.MenuItem();
			this.miEventTime = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.miBrowseCount = new System.Windows.Forms.MenuItem();
			this.miScore = new System.Windows.Forms.MenuItem();
			this.miOrderNumber = new System.Windows.Forms.MenuItem();
			this.miEdit = new System.Windows.Forms.MenuItem();
			this.miUndo = new System.Windows.Forms.MenuItem();
			this.miRedo = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.miCut = new System.Windows.Forms.MenuItem();
			this.miCopy = new System.Windows.Forms.MenuItem();
			this.miPaste = new System.Windows.Forms.MenuItem();
			this.miDelete = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.miSelectAll = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// btnAccept
			// 
			this.btnAccept.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnAccept.Location = new System.Drawing.Point(120, 360);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.TabIndex = 2;
			this.btnAccept.Text = "确定";
			// 
			// rtbTemplateText
			// 
			this.rtbTemplateText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.rtbTemplateText.Location = new System.Drawing.Point(8, 0);
			this.rtbTemplateText.Name = "rtbTemplateText";
			this.rtbTemplateText.Size = new System.Drawing.Size(424, 344);
			this.rtbTemplateText.TabIndex = 3;
			this.rtbTemplateText.Text = "";
			this.rtbTemplateText.WordWrap = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(248, 360);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "取消";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.miEdit});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miNewsClassID,
																					  this.miNewsClassName,
																					  this.menuItem24,
																					  this.miID,
																					  this.miSubject,
																					  this.miSubjectColor,
																					  this.miSubSubject,
																					  this.miSummary,
																					  this.miBody,
																					  this.miURL,
																					  this.menuItem22,
																					  this.miSubjectImage,
																					  this.miSubjectImageHtml,
																					  this.miSubjectImageInstruction,
																					  this.menuItem23,
																					  this.miCreatorID,
																					  this.miCreator,
																					  this.miAuthor,
																					  this.miProvenance,
																					  this.menuItem25,
																					  this.miCreateTime,
																					  this.miEventTime,
																					  this.menuItem26,
																					  this.miBrowseCount,
																					  this.miScore,
																					  this.miOrderNumber});
			this.menuItem1.Text = "插入模板标签 (&I)";
			// 
			// miNewsClassID
			// 
			this.miNewsClassID.Index = 0;
			this.miNewsClassID.Text = "新闻所属分类编号";
			this.miNewsClassID.Click += new System.EventHandler(this.miNewsClassID_Click);
			// 
			// miNewsClassName
			// 
			this.miNewsClassName.Index = 1;
			this.miNewsClassName.Text = "新闻分类名称";
			this.miNewsClassName.Click += new System.EventHandler(this.miNewsClassName_Click);
			// 
			// menuItem24
			// 
			this.menuItem24.Index = 2;
			this.menuItem24.Text = "-";
			// 
			// miID
			// 
			this.miID.Index = 3;
			this.miID.Text = "新闻编号";
			this.miID.Click += new System.EventHandler(this.miID_Click);
			// 
			// miSubject
			// 
			this.miSubject.Index = 4;
			this.miSubject.Text = "新闻标题";
			this.miSubject.Click += new System.EventHandler(this.miSubject_Click);
			// 
			// miSubjectColor
			// 
			this.miSubjectColor.Index = 5;
			this.miSubjectColor.Text = "新闻标题颜色";
			this.miSubjectColor.Click += new System.EventHandler(this.miSubjectColor_Click);
			// 
			// miSubSubject
			// 
			this.miSubSubject.Index = 6;
			this.miSubSubject.Text = "新闻副标题";
			this.miSubSubject.Click += new System.EventHandler(this.miSubSubject_Click);
			// 
			// miSummary
			// 
			this.miSummary.Index = 7;
			this.miSummary.Text = "新闻摘要";
			this.miSummary.Click += new System.EventHandler(this.miSummary_Click);
			// 
			// miBody
			// 
			this.miBody.Index = 8;
			this.miBody.Text = "新闻正文";
			this.miBody.Click += new System.EventHandler(this.miBody_Click);
			// 
			// miURL
			// 
			this.miURL.Index = 9;
			this.miURL.Text = "外部连接";
			this.miURL.Click += new System.EventHandler(this.miURL_Click);
			// 
			// menuItem22
			// 
			this.menuItem22.Index = 10;
			this.menuItem22.Text = "-";
			// 
			// miSubjectImage
			// 
			this.miSubjectImage.Index = 11;
			this.miSubjectImage.Text = "标题图片URL";
			this.miSubjectImage.Click += new System.EventHandler(this.miSubjectImage_Click);
			// 
			// miSubjectImageHtml
			// 
			this.miSubjectImageHtml.Index = 12;
			this.miSubjectImageHtml.Text = "标题图片、Flash、流媒体自动识别为 Html 格式的代码";
			this.miSubjectImageHtml.Click += new System.EventHandler(this.miSubjectImageHtml_Click);
			// 
			// miSubjectImageInstruction
			// 
			this.miSubjectImageInstruction.Index = 13;
			this.miSubjectImageInstruction.Text = "标题图片说明";
			this.miSubjectImageInstruction.Click += new System.EventHandler(this.miSubjectImageInstruction_Click);
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 14;
			this.menuItem23.Text = "-";
			// 
			// miCreatorID
			// 
			this.miCreatorID.Index = 15;
			this.miCreatorID.Text = "创建人编号";
			this.miCreatorID.Click += new System.EventHandler(this.miCreatorID_Click);
			// 
			// miCreator
			// 
			this.miCreator.Index = 16;
			this.miCreator.Text = "创建人";
			this.miCreator.Click += new System.EventHandler(this.miCreator_Click);
			// 
			// miAuthor
			// 
			this.miAuthor.Index = 17;
			this.miAuthor.Text = "新闻作者";
			this.miAuthor.Click += new System.EventHandler(this.miAuthor_Click);
			// 
			// miProvenance
			// 
			this.miProvenance.Index = 18;
			this.miProvenance.Text = "新闻来源";
			this.miProvenance.Click += new System.EventHandler(this.miProvenance_Click);
			// 
			// menuItem25
			// 
			this.menuItem25.Index = 19;
			this.menuItem25.Text = "-";
			// 
			// miCreateTime
			// 
			this.miCreateTime.Index = 20;
			this.miCreateTime.Text = "新闻创建时间";
			this.miCreateTime.Click += new System.EventHandler(this.miCreateTime_Click);
			// 
			// miEventTime
			// 
			this.miEventTime.Index = 21;
			this.miEventTime.Text = "新闻事件发生时间";
			this.miEventTime.Click += new System.EventHandler(this.miEventTime_Click);
			// 
			// menuItem26
			// 
			this.menuItem26.Index = 22;
			this.menuItem26.Text = "-";
			// 
			// miBrowseCount
			// 
			this.miBrowseCount.Index = 23;
			this.miBrowseCount.Text = "新闻访问计数";
			this.miBrowseCount.Click += new System.EventHandler(this.miBrowseCount_Click);
			// 
			// miScore
			// 
			this.miScore.Index = 24;
			this.miScore.Text = "新闻总得分";
			this.miScore.Click += new System.EventHandler(this.miScore_Click);
			// 
			// miOrderNumber
			// 
			this.miOrderNumber.Index = 25;
			this.miOrderNumber.Text = "被显示记录的排序编号";
			this.miOrderNumber.Click += new System.EventHandler(this.miOrderNumber_Click);
			// 
			// miEdit
			// 
			this.miEdit.Index = 1;
			this.miEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.miUndo,
																				   this.miRedo,
																				   this.menuItem6,
																				   this.miCut,
																				   this.miCopy,
																				   this.miPaste,
																				   this.miDelete,
																				   this.menuItem7,
																				   this.miSelectAll});
			this.miEdit.Text = "编辑 (&E)";
			this.miEdit.Popup += new System.EventHandler(this.miEdit_Popup);
			// 
			// miUndo
			// 
			this.miUndo.Index = 0;
			this.miUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.miUndo.Text = "撤销 (&U)";
			this.miUndo.Click += new System.EventHandler(this.miUndo_Click);
			// 
			// miRedo
			// 
			this.miRedo.Index = 1;
			this.miRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.miRedo.Text = "重复 (&R)";
			this.miRedo.Click += new System.EventHandler(this.miRedo_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.Text = "-";
			// 
			// miCut
			// 
			this.miCut.Index = 3;
			this.miCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.miCut.Text = "剪切 (&T)";
			this.miCut.Click += new System.EventHandler(this.miCut_Click);
			// 
			// miCopy
			// 
			this.miCopy.Index = 4;
			this.miCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.miCopy.Text = "复制 (&C)";
			this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
			// 
			// miPaste
			// 
			this.miPaste.Index = 5;
			this.miPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.miPaste.Text = "粘贴 (&P)";
			this.miPaste.Click += new System.EventHandler(this.miPaste_Click);
			// 
			// miDelete
			// 
			this.miDelete.Index = 6;
			this.miDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.miDelete.Text = "删除 (&D)";
			this.miDelete.Click += new System.EventHandler(this.miDelete_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 7;
			this.menuItem7.Text = "-";
			// 
			// miSelectAll
			// 
			this.miSelectAll.Index = 8;
			this.miSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.miSelectAll.Text = "全选 (&A)";
			this.miSelectAll.Click += new System.EventHandler(this.miSelectAll_Click);
			// 
			// formNewsTemplateTextEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(440, 393);
			this.Controls.Add(this.rtbTemplateText);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnAccept);
			this.Menu = this.mainMenu1;
			this.Name = "formNewsTemplateTextEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "新闻模板代码编辑器";
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
		#region 菜单
		#region 编辑 (&E)
		/// <summary>
		/// The enabled states are recomputed each time the Edit menu opens, because undo history,
		/// selection and clipboard can all change between openings.
		/// </summary>
		private void miEdit_Popup(object sender, System.EventArgs e)
		{
			// Undo and Redo follow the text box's own history, so they stay disabled until an edit
			// has been made or undone.
			this.miRedo.Enabled = this.rtbTemplateText.CanRedo;
			this.miUndo.Enabled = this.rtbTemplateText.CanUndo;
			// Cut and Copy need a non-empty selection.
			this.miCut.Enabled = this.rtbTemplateText.SelectedText != String.Empty;
			this.miCopy.Enabled = this.rtbTemplateText.SelectedText != String.Empty;
			// Paste is enabled only when the clipboard can supply Unicode text. The Paste handler
			// asks for the same format, so clipboard contents that offer no plain text leave the
			// item disabled.
			this.miPaste.Enabled = this.rtbTemplateText.CanPaste(System.Windows.Forms.DataFormats.GetFormat(System.Windows.Forms.DataFormats.UnicodeText));
		}
		/// <summary>
		/// This handler and the ones below forward to the matching RichTextBox method and act on
		/// its current selection or caret.
		/// </summary>
		private void miUndo_Click(object sender, System.EventArgs e)
		{
			this.rtbTemplateText.Undo();
		}
		private void miRedo_Click(object sender, System.EventArgs e)
		{
			this.rtbTemplateText.Redo();
		}
		/// <summary>
		/// Cut places the selected text on the clipboard and removes it; Copy, below, only places
		/// it there.
		/// </summary>
		private void miCut_Click(object sender, System.EventArgs e)
		{
			this.rtbTemplateText.Cut();
		}
		private void miCopy_Click(object sender, System.EventArgs e)
		{
			this.rtbTemplateText.Copy();
		}
		private void miPaste_Click(object sender, System.EventArgs e)
		{
			// Pasting as Unicode text inserts plain characters only, without any rich formatting
			// from the clipboard.
			this.rtbTemplateText.Paste(System.Windows.Forms.DataFormats.GetFormat(System.Windows.Forms.DataFormats.UnicodeText));
		}
		/// <summary>
		/// Example: with text "abc", the caret at 1 and nothing selected, the guard holds,
		/// SelectionLength becomes 1 so "b" is selected, and assigning "" leaves "ac".
		/// </summary>
		private void miDelete_Click(object sender, System.EventArgs e)
		{
			// Assigning an empty string removes the selection. With no selection, the character
			// after the caret is removed, as the Delete key does.
			if(this.rtbTemplateText.SelectionLength == 0 && this.rtbTemplateText.SelectionStart < this.rtbTemplateText.Text.Length)
			{
				this.rtbTemplateText.SelectionLength = 1;
			}
			// When the caret is at the very end, for example position 3 in "abc", the guard fails
			// and this assignment replaces an empty selection, so the text does not change.
			this.rtbTemplateText.SelectedText = "";
		}
		/// <summary>
		/// Selects the whole template, after which Cut, Copy or Delete apply to all of it.
		/// </summary>
		private void miSelectAll_Click(object sender, System.EventArgs e)
		{
			this.rtbTemplateText.SelectAll();
		}
		#endregion

		/// <summary>
		/// The order-number tag has its own option dialog type; the string it returns for
		/// "OrderNumber" is written into the template unchanged.
		/// </summary>
		private void miOrderNumber_Click(object sender, System.EventArgs e)
		{
			tleOrderNumber frm = new tleOrderNumber();
			// ShowDialog blocks until the option dialog closes, and the editor cannot be used
			// meanwhile, so the tag lands on the selection that existed when the item was clicked.
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// Each tag is inserted only when the option dialog returns OK, so cancelling
				// leaves the text unchanged. The tag replaces the current selection, or goes in at
				// the caret if nothing is selected.
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("OrderNumber");
			}
		}
		#region ID
		private void miNewsClassID_Click(object sender, System.EventArgs e)
		{
			// The class ID, news ID and creator ID all use the same option dialog type. Only the
			// field name passed to GetTemplateTag differs.
			tleGuid frm = new tleGuid();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("NewsClassID");
			}
		}

		/// <summary>
		/// The NewsClassName, Subject, SubSubject, Summary, Body, SubjectImageInstruction, Creator,
		/// Author and Provenance handlers all open this same option dialog type; only the field
		/// name passed to GetTemplateTag differs.
		/// </summary>
		private void miNewsClassName_Click(object sender, System.EventArgs e)
		{
			tleText frm = new tleText();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("NewsClassName");
			}
		}

		private void miID_Click(object sender, System.EventArgs e)
		{
			tleGuid frm = new tleGuid();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("ID");
			}
		}

		private void miSubject_Click(object sender, System.EventArgs e)
		{
			tleText frm = new tleText();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("Subject");
			}
		}

		private void miSubjectColor_Click(object sender, System.EventArgs e)
		{
			// This tag is inserted literally, with no option dialog and no OK check.
			this.rtbTemplateText.SelectedText = "{SubjectColor}";
		}

		private void miSubSubject_Click(object sender, System.EventArgs e)
		{
			tleText frm = new tleText();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("SubSubject");
			}
		}

		private void miSummary_Click(object sender, System.EventArgs e)
		{
			tleText frm = new tleText();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("Summary");
			}
		}

		private void miBody_Click(object sender, System.EventArgs e)
		{
			tleText frm = new tleText();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("Body");
			}
		}

		private void miURL_Click(object sender, System.EventArgs e)
		{
			// Like SubjectColor, this tag is inserted as a fixed string without options.
			this.rtbTemplateText.SelectedText = "{URL}";
		}

		/// <summary>
		/// SubjectImage and SubjectImageHtml open the same image option dialog type, so their
		/// returned tags differ only through the field name and the options chosen.
		/// </summary>
		private void miSubjectImage_Click(object sender, System.EventArgs e)
		{
			tleImage frm = new tleImage();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("SubjectImage");
			}
		}

		private void miSubjectImageHtml_Click(object sender, System.EventArgs e)
		{
			tleImage frm = new tleImage();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("SubjectImageHtml");
			}
		}

		private void miSubjectImageInstruction_Click(object sender, System.EventArgs e)
		{
			tleText frm = new tleText();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("SubjectImageInstruction");
			}
		}

		private void miCreatorID_Click(object sender, System.EventArgs e)
		{
			tleGuid frm = new tleGuid();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("CreatorID");
			}
		}

		private void miCreator_Click(object sender, System.EventArgs e)
		{
			tleText frm = new tleText();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("Creator");
			}
		}

		private void miAuthor_Click(object sender, System.EventArgs e)
		{
			tleText frm = new tleText();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("Author");
			}
		}

		private void miProvenance_Click(object sender, System.EventArgs e)
		{
			tleText frm = new tleText();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("Provenance");
			}
		}

		private void miCreateTime_Click(object sender, System.EventArgs e)
		{
			// Both time fields share the same dialog type, and so do the two count fields.
			tleDateTime frm = new tleDateTime();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("CreateTime");
			}
		}

		private void miEventTime_Click(object sender, System.EventArgs e)
		{
			tleDateTime frm = new tleDateTime();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("EventTime");
			}
		}

		private void miBrowseCount_Click(object sender, System.EventArgs e)
		{
			tleNumber frm = new tleNumber();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("BrowseCount");
			}
		}

		private void miScore_Click(object sender, System.EventArgs e)
		{
			tleNumber frm = new tleNumber();
			if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.rtbTemplateText.SelectedText = frm.GetTemplateTag("Score");
			}
		}

		#endregion
		#endregion
	}
}
