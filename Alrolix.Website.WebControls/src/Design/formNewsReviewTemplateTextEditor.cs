/*
 * Provides a modal Windows Forms dialog for editing the text of a news-review template in a rich
 * text box. The initial text comes from the string constructor or the TemplateText setter, and
 * TemplateText returns the edited text once the dialog has closed. The accept and cancel buttons
 * close the dialog through their DialogResult values. The tag menu inserts a field tag at the
 * caret: most items first open a small option dialog and insert what its GetTemplateTag returns
 * for a field name, while the URL item inserts fixed text. The Edit menu wraps the box's undo,
 * redo, clipboard, delete and select-all commands, and refreshes its enabled states each time it
 * opens.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alrolix.Website.WebControls.Design
{
    /// <summary>
    /// 新闻评论模板代码编辑器。
    /// </summary>
    internal class formNewsReviewTemplateTextEditor : System.Windows.Forms.Form
    {
        #region private Button btnAccept;
        /// <summary>
        /// Its DialogResult is OK, so a click closes the dialog with OK without any Click handler.
        /// </summary>
        private System.Windows.Forms.Button btnAccept;
        #endregion private Button btnAccept;

        #region private Button btnCancel;
        /// <summary>
        /// Its DialogResult is Cancel, so a click closes the dialog with Cancel without any Click
        /// handler.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        #endregion private Button btnCancel;

        #region private System.ComponentModel.Container components = null;
        /// <summary>
        /// Designer container that Dispose releases when present; no control in this form is added
        /// to it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion private System.ComponentModel.Container components = null;

        #region private MainMenu mainMenu1;
        /// <summary>
        /// Menu bar assigned to the form's Menu property, with the tag menu at index 0 and the Edit
        /// menu at index 1.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenu1;
        #endregion private MainMenu mainMenu1;

        #region private MenuItem menuItem1;
        /// <summary>
        /// Top-level tag menu; each of its ten children inserts one field tag into rtbTemplateText.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem1;
        #endregion private MenuItem menuItem1;

        #region private MenuItem miOrderNumber;
        /// <summary>
        /// Opens the tleOrderNumber option dialog and inserts the OrderNumber tag.
        /// </summary>
        private System.Windows.Forms.MenuItem miOrderNumber;
        #endregion private MenuItem miOrderNumber;

        #region private MenuItem miID;
        /// <summary>
        /// Inserts the ID tag through the tleGuid option dialog.
        /// </summary>
        private System.Windows.Forms.MenuItem miID;
        #endregion private MenuItem miID;

        #region private MenuItem miURL;
        /// <summary>
        /// Inserts the fixed {URL} text with no option dialog.
        /// </summary>
        private System.Windows.Forms.MenuItem miURL;
        #endregion private MenuItem miURL;

        #region private RichTextBox rtbTemplateText;
        /// <summary>
        /// Holds the template being edited, and every menu command acts on it. It is anchored on
        /// all four sides so it resizes with the form, and word wrap is off so each template line
        /// stays on one screen line.
        /// </summary>
        private System.Windows.Forms.RichTextBox rtbTemplateText;
        #endregion private RichTextBox rtbTemplateText;

        #region private MenuItem miUndo;
        /// <summary>
        /// Bound to Ctrl+Z; enabled from CanUndo each time the Edit menu opens.
        /// </summary>
        private System.Windows.Forms.MenuItem miUndo;
        #endregion private MenuItem miUndo;

        #region private MenuItem miRedo;
        /// <summary>
        /// Bound to Ctrl+Y; enabled from CanRedo each time the Edit menu opens.
        /// </summary>
        private System.Windows.Forms.MenuItem miRedo;
        #endregion private MenuItem miRedo;

        #region private MenuItem miEdit;
        /// <summary>
        /// Edit menu; its Popup handler sets which commands are enabled before the items are shown.
        /// </summary>
        private System.Windows.Forms.MenuItem miEdit;
        #endregion private MenuItem miEdit;

        #region private MenuItem menuItem6;
        /// <summary>
        /// A MenuItem whose text is "-" is drawn as a separator between undo/redo and the clipboard
        /// commands.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem6;
        #endregion private MenuItem menuItem6;

        #region private MenuItem menuItem7;
        /// <summary>
        /// Separator between the delete command and select-all.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem7;
        #endregion private MenuItem menuItem7;

        #region private MenuItem miDelete;
        /// <summary>
        /// Bound to the Del shortcut; removes the selection, or the character after the caret when
        /// nothing is selected.
        /// </summary>
        private System.Windows.Forms.MenuItem miDelete;
        #endregion private MenuItem miDelete;

        #region private MenuItem miSelectAll;
        /// <summary>
        /// Bound to Ctrl+A; selects the whole template.
        /// </summary>
        private System.Windows.Forms.MenuItem miSelectAll;
        #endregion private MenuItem miSelectAll;

        #region private MenuItem miCut;
        /// <summary>
        /// Bound to Ctrl+X; enabled only while text is selected.
        /// </summary>
        private System.Windows.Forms.MenuItem miCut;
        #endregion private MenuItem miCut;

        #region private MenuItem miCopy;
        /// <summary>
        /// Bound to Ctrl+C; enabled only while text is selected.
        /// </summary>
        private System.Windows.Forms.MenuItem miCopy;
        #endregion private MenuItem miCopy;

        #region private MenuItem miPaste;
        /// <summary>
        /// Bound to Ctrl+V; enabled only when the clipboard offers Unicode text.
        /// </summary>
        private System.Windows.Forms.MenuItem miPaste;
        #endregion private MenuItem miPaste;

        #region private MenuItem miCreator;
        /// <summary>
        /// Inserts the Creator tag through the tleText option dialog.
        /// </summary>
        private System.Windows.Forms.MenuItem miCreator;
        #endregion private MenuItem miCreator;

        #region private MenuItem miCreatorID;
        /// <summary>
        /// Inserts the CreatorID tag through the tleGuid option dialog.
        /// </summary>
        private System.Windows.Forms.MenuItem miCreatorID;
        #endregion private MenuItem miCreatorID;

        #region private MenuItem miCreatorIP;
        /// <summary>
        /// Inserts the CreatorIP tag through the tleIP option dialog.
        /// </summary>
        private System.Windows.Forms.MenuItem miCreatorIP;
        #endregion private MenuItem miCreatorIP;

        #region private MenuItem miCreateTime;
        /// <summary>
        /// Inserts the CreateTime tag through the tleDateTime option dialog.
        /// </summary>
        private System.Windows.Forms.MenuItem miCreateTime;
        #endregion private MenuItem miCreateTime;

        #region private MenuItem miBody;
        /// <summary>
        /// Inserts the Body tag through the tleText option dialog.
        /// </summary>
        private System.Windows.Forms.MenuItem miBody;
        #endregion private MenuItem miBody;

        #region private MenuItem miNewsClassID;
        /// <summary>
        /// Inserts the NewsClassID tag through the tleGuid option dialog.
        /// </summary>
        private System.Windows.Forms.MenuItem miNewsClassID;
        #endregion private MenuItem miNewsClassID;

        #region private MenuItem miNewsID;
        /// <summary>
        /// Inserts the NewsID tag through the tleGuid option dialog.
        /// </summary>
        private System.Windows.Forms.MenuItem miNewsID;
        #endregion private MenuItem miNewsID;

        #region internal string TemplateText
        /// <summary>
        /// 模板文本。
        /// </summary>
        internal string TemplateText
        {
            get
            {
                // Only the plain text is returned, so no rich-text formatting from the box becomes
                // part of the template.
                return this.rtbTemplateText.Text;
            }
            set
            {
                // Replaces the whole content of the box, so it has the same effect as the string
                // constructor and can also be used after construction.
                this.rtbTemplateText.Text = value;
            }
        }
        #endregion internal string TemplateText
        #region public formNewsReviewTemplateTextEditor()

        #region 构造方法：public formNewsReviewTemplateTextEditor()
        /// <summary>
        /// 新闻评论模板代码编辑器。
        /// </summary>
        public formNewsReviewTemplateTextEditor()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }
        #endregion 构造方法：public formNewsReviewTemplateTextEditor()
        #region 构造方法：public formNewsReviewTemplateTextEditor(string html)
        /// <summary>
        /// 新闻评论模板代码编辑器。
        /// </summary>
        /// <param name="html">当前的 html 代码。</param>
        public formNewsReviewTemplateTextEditor(string html)
            : this()
        {
            // This must run after this(), because rtbTemplateText exists only once
            // InitializeComponent has run.
            this.rtbTemplateText.Text = html;
        }
        #endregion 构造方法：public formNewsReviewTemplateTextEditor(string html)

        #endregion public formNewsReviewTemplateTextEditor()
        #region protected override void Dispose( bool disposing )
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on the explicit disposing path, because on the
            // finalizer path other managed objects may already have been collected.
            if (disposing)
            {
                // InitializeComponent never creates components, so it stays null and this check
                // keeps Dispose from calling through a null reference.
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            // The base form is disposed after the form's own components, and on both the disposing
            // and finalizer paths.
            base.Dispose(disposing);
        }
        #endregion protected override void Dispose( bool disposing )

        #region InitializeComponent();
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            #region 创建控件数组。
            this.btnAccept = new System.Windows.Forms.Button();
            this.rtbTemplateText = new System.Windows.Forms.RichTextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.miOrderNumber = new System.Windows.Forms.MenuItem();
            this.miID = new System.Windows.Forms.MenuItem();
            this.miURL = new System.Windows.Forms.MenuItem();
            this.miCreator = new System.Windows.Forms.MenuItem();
            this.miCreatorID = new System.Windows.Forms.MenuItem();
            this.miCreatorIP = new System.Windows.Forms.MenuItem();
            this.miCreateTime = new System.Windows.Forms.MenuItem();
            this.miBody = new System.Windows.Forms.MenuItem();
            this.miNewsClassID = new System.Windows.Forms.MenuItem();
            this.miNewsID = new System.Windows.Forms.MenuItem();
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
            #endregion 创建控件数组。
            this.SuspendLayout();

            #region btnAccept
            this.btnAccept.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAccept.Location = new System.Drawing.Point(120, 360);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.TabIndex = 2;
            this.btnAccept.Text = "确定";
            #endregion btnAccept

            #region rtbTemplateText
            this.rtbTemplateText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbTemplateText.Location = new System.Drawing.Point(8, 0);
            this.rtbTemplateText.Name = "rtbTemplateText";
            this.rtbTemplateText.Size = new System.Drawing.Size(424, 344);
            this.rtbTemplateText.TabIndex = 3;
            this.rtbTemplateText.Text = "";
            this.rtbTemplateText.WordWrap = false;
            #endregion rtbTemplateText

            #region btnCancel
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(248, 360);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            #endregion btnCancel

            #region mainMenu1
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.miEdit});
            #endregion mainMenu1

            #region menuItem1
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miOrderNumber,
            this.miID,
            this.miURL,
            this.miCreator,
            this.miCreatorID,
            this.miCreatorIP,
            this.miCreateTime,
            this.miBody,
            this.miNewsClassID,
            this.miNewsID});
            this.menuItem1.Text = "插入模板标签 (&I)";
            #endregion menuItem1

            #region miOrderNumber
            this.miOrderNumber.Index = 0;
            this.miOrderNumber.Text = "被显示记录的排序编号";
            this.miOrderNumber.Click += new System.EventHandler(this.miOrderNumber_Click);
            #endregion miOrderNumber

            #region miID
            this.miID.Index = 1;
            this.miID.Text = "新闻评论编号";
            this.miID.Click += new System.EventHandler(this.miID_Click);
            #endregion miID

            #region miURL
            this.miURL.Index = 2;
            this.miURL.Text = "外部连接";
            this.miURL.Click += new System.EventHandler(this.miURL_Click);
            #endregion miURL

            #region miCreator
            this.miCreator.Index = 3;
            this.miCreator.Text = "评论创建人";
            this.miCreator.Click += new System.EventHandler(this.miCreator_Click);
            #endregion miCreator

            #region miCreatorID
            this.miCreatorID.Index = 4;
            this.miCreatorID.Text = "评论创建人编号";
            this.miCreatorID.Click += new System.EventHandler(this.miCreatorID_Click);
            #endregion miCreatorID

            #region miCreatorIP
            this.miCreatorIP.Index = 5;
            this.miCreatorIP.Text = "评论创建人所用计算机的 IP 地址";
            this.miCreatorIP.Click += new System.EventHandler(this.miCreatorIP_Click);
            #endregion miCreatorIP

            #region miCreateTime
            this.miCreateTime.Index = 6;
            this.miCreateTime.Text = "评论创建时间";
            this.miCreateTime.Click += new System.EventHandler(this.miCreateTime_Click);
            #endregion miCreateTime

            #region miBody
            this.miBody.Index = 7;
            this.miBody.Text = "评论正文";
            this.miBody.Click += new System.EventHandler(this.miBody_Click);
            #endregion miBody

            #region miNewsClassID
            this.miNewsClassID.Index = 8;
            this.miNewsClassID.Text = "评论所属新闻分类编号";
            this.miNewsClassID.Click += new System.EventHandler(this.miNewsClassID_Click);
            #endregion miNewsClassID

            #region miNewsID
            this.miNewsID.Index = 9;
            this.miNewsID.Text = "评论所属新闻编号";
            this.miNewsID.Click += new System.EventHandler(this.miNewsID_Click);
            #endregion miNewsID

            #region miEdit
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
            #endregion miEdit

            #region miUndo
            this.miUndo.Index = 0;
            this.miUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
            this.miUndo.Text = "撤销 (&U)";
            this.miUndo.Click += new System.EventHandler(this.miUndo_Click);
            #endregion miUndo

            #region miRedo
            this.miRedo.Index = 1;
            this.miRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
            this.miRedo.Text = "重复 (&R)";
            this.miRedo.Click += new System.EventHandler(this.miRedo_Click);
            #endregion miRedo

            #region menuItem6
            this.menuItem6.Index = 2;
            this.menuItem6.Text = "-";
            #endregion menuItem6

            #region miCut
            this.miCut.Index = 3;
            this.miCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.miCut.Text = "剪切 (&T)";
            this.miCut.Click += new System.EventHandler(this.miCut_Click);
            #endregion miCut

            #region miCopy
            this.miCopy.Index = 4;
            this.miCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.miCopy.Text = "复制 (&C)";
            this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
            #endregion miCopy

            #region miPaste
            this.miPaste.Index = 5;
            this.miPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.miPaste.Text = "粘贴 (&P)";
            this.miPaste.Click += new System.EventHandler(this.miPaste_Click);
            #endregion miPaste

            #region miDelete
            this.miDelete.Index = 6;
            this.miDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.miDelete.Text = "删除 (&D)";
            this.miDelete.Click += new System.EventHandler(this.miDelete_Click);
            #endregion miDelete

            #region menuItem7
            this.menuItem7.Index = 7;
            this.menuItem7.Text = "-";
            #endregion menuItem7

            #region miSelectAll
            this.miSelectAll.Index = 8;
            this.miSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            this.miSelectAll.Text = "全选 (&A)";
            this.miSelectAll.Click += new System.EventHandler(this.miSelectAll_Click);
            #endregion miSelectAll

            #region formNewsReviewTemplateTextEditor
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(440, 393);
            this.Controls.Add(this.rtbTemplateText);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Menu = this.mainMenu1;
            this.Name = "formNewsReviewTemplateTextEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "新闻评论模板代码编辑器";
            this.ResumeLayout(false);
            #endregion formNewsReviewTemplateTextEditor
        }
        #endregion Windows 窗体设计器生成的代码
        #endregion InitializeComponent();

        #region 编辑操作方法。

        #region miEdit_Popup
        private void miEdit_Popup(object sender, System.EventArgs e)
        {
            // The Edit menu states are recomputed each time the menu opens, so they follow the
            // current undo history, selection and clipboard rather than the state when the form
            // was built.
            this.miRedo.Enabled = this.rtbTemplateText.CanRedo;
            this.miUndo.Enabled = this.rtbTemplateText.CanUndo;
            // Cut and copy are enabled only while some text is selected.
            this.miCut.Enabled = this.rtbTemplateText.SelectedText != string.Empty;
            this.miCopy.Enabled = this.rtbTemplateText.SelectedText != string.Empty;
            // Paste is offered only when the clipboard holds data the box accepts as Unicode text,
            // the same format miPaste_Click pastes in, so the menu state matches what a paste
            // would do.
            this.miPaste.Enabled = this.rtbTemplateText.CanPaste(DataFormats.GetFormat(DataFormats.UnicodeText));
        }
        #endregion miEdit_Popup

        #region miUndo_Click
        private void miUndo_Click(object sender, System.EventArgs e)
        {
            // Undoes the last edit in the box, using the box's own undo history rather than any
            // history kept by this form.
            this.rtbTemplateText.Undo();
        }
        #endregion miUndo_Click

        #region miRedo_Click
        private void miRedo_Click(object sender, System.EventArgs e)
        {
            // Re-applies the edit that the last Undo took back, again from the box's own history.
            this.rtbTemplateText.Redo();
        }
        #endregion miRedo_Click

        #region miCut_Click
        private void miCut_Click(object sender, System.EventArgs e)
        {
            // Moves the selection to the clipboard and removes it from the template; the Popup
            // handler offers this only while a selection exists.
            this.rtbTemplateText.Cut();
        }
        #endregion miCut_Click

        #region miCopy_Click
        private void miCopy_Click(object sender, System.EventArgs e)
        {
            // Copies the selection to the clipboard and leaves the template unchanged.
            this.rtbTemplateText.Copy();
        }
        #endregion miCopy_Click

        #region miPaste_Click
        private void miPaste_Click(object sender, System.EventArgs e)
        {
            // Pasting in the Unicode text format brings in plain characters only, so formatting
            // copied from other programs does not enter the template.
            this.rtbTemplateText.Paste(DataFormats.GetFormat(DataFormats.UnicodeText));
        }
        #endregion miPaste_Click

        #region miDelete_Click
        private void miDelete_Click(object sender, System.EventArgs e)
        {
            // Assigning an empty string replaces the selection with nothing; with no selection the
            // character after the caret is removed, as the Delete key does.
            if (this.rtbTemplateText.SelectionLength == 0 && this.rtbTemplateText.SelectionStart < this.rtbTemplateText.Text.Length)
            {
                // Example: in "abcdef" with the caret at 3 and no selection, the length becomes 1,
                // so "d" is selected and then removed. With the caret at 6, the end of the text,
                // the guard fails, the selection stays empty, and the assignment below changes
                // nothing.
                this.rtbTemplateText.SelectionLength = 1;
            }
            // Replaces the current selection with nothing; this one assignment handles both the
            // user's own selection and the single character chosen above.
            this.rtbTemplateText.SelectedText = "";
        }
        #endregion miDelete_Click

        #region miSelectAll_Click
        private void miSelectAll_Click(object sender, System.EventArgs e)
        {
            // Selects the whole text, so a following cut, copy, delete or tag insertion acts on
            // the entire template.
            this.rtbTemplateText.SelectAll();
        }
        #endregion miSelectAll_Click

        #endregion 编辑操作方法。
        #region 插入模板标签。

        #region miOrderNumber_Click
        /// <summary>
        /// 插入“被显示记录的排序编号”。
        /// </summary>
        private void miOrderNumber_Click(object sender, System.EventArgs e)
        {
            // A new option dialog is created on each click, so every insertion starts from the
            // state that the dialog's constructor sets rather than from the choices made last
            // time.
            Alrolix.Website.WebControls.Design.tleOrderNumber oTag = new Alrolix.Website.WebControls.Design.tleOrderNumber();
            if (oTag.ShowDialog() == DialogResult.OK)
            {
                // Assigning SelectedText replaces the selection, or inserts at the caret when
                // nothing is selected. The text changes only when the option dialog returns OK.
                this.rtbTemplateText.SelectedText = oTag.GetTemplateTag("OrderNumber");
            }
        }
        #endregion miOrderNumber_Click

        #region miID_Click
        /// <summary>
        /// 插入“编号”。
        /// </summary>
        private void miID_Click(object sender, System.EventArgs e)
        {
            // Every identifier field (ID, CreatorID, NewsClassID, NewsID) uses the tleGuid option
            // dialog; only the name passed to GetTemplateTag differs.
            Alrolix.Website.WebControls.Design.tleGuid oTag = new Alrolix.Website.WebControls.Design.tleGuid();
            // Any result other than OK, including closing the option dialog's window, inserts
            // nothing and leaves the selection as it was.
            if (oTag.ShowDialog() == DialogResult.OK)
            {
                // The field name is passed as a literal, and the string that GetTemplateTag
                // returns replaces the selection or is inserted at the caret.
                this.rtbTemplateText.SelectedText = oTag.GetTemplateTag("ID");
            }
        }
        #endregion miID_Click

        #region miURL_Click
        /// <summary>
        /// 插入“外部连接”。
        /// </summary>
        private void miURL_Click(object sender, System.EventArgs e)
        {
            // The URL tag has no options, so it is inserted as the fixed text {URL} without a
            // dialog.
            this.rtbTemplateText.SelectedText = "{URL}";
        }
        #endregion miURL_Click

        #region miCreator_Click
        /// <summary>
        /// 插入“创建人”。
        /// </summary>
        private void miCreator_Click(object sender, System.EventArgs e)
        {
            // Creator and Body share the tleText option dialog and differ only in the field name.
            Alrolix.Website.WebControls.Design.tleText oTag = new Alrolix.Website.WebControls.Design.tleText();
            if (oTag.ShowDialog() == DialogResult.OK)
            {
                this.rtbTemplateText.SelectedText = oTag.GetTemplateTag("Creator");
            }
        }
        #endregion miCreator_Click

        #region miCreatorID_Click
        /// <summary>
        /// 插入“创建人编号”。
        /// </summary>
        private void miCreatorID_Click(object sender, System.EventArgs e)
        {
            // Same tleGuid option dialog as the ID item, used here for the creator's identifier.
            Alrolix.Website.WebControls.Design.tleGuid oTag = new Alrolix.Website.WebControls.Design.tleGuid();
            if (oTag.ShowDialog() == DialogResult.OK)
            {
                // Only the field name CreatorID separates this insertion from the one made by the
                // ID item.
                this.rtbTemplateText.SelectedText = oTag.GetTemplateTag("CreatorID");
            }
        }
        #endregion miCreatorID_Click

        #region miCreatorIP_Click
        /// <summary>
        /// 插入“创建人 IP 地址”。
        /// </summary>
        private void miCreatorIP_Click(object sender, System.EventArgs e)
        {
            // The IP field is the only one that uses the tleIP option dialog.
            Alrolix.Website.WebControls.Design.tleIP oTag = new Alrolix.Website.WebControls.Design.tleIP();
            if (oTag.ShowDialog() == DialogResult.OK)
            {
                // On OK, the CreatorIP tag replaces the selection or is inserted at the caret.
                this.rtbTemplateText.SelectedText = oTag.GetTemplateTag("CreatorIP");
            }
        }
        #endregion miCreatorIP_Click

        #region miCreateTime_Click
        /// <summary>
        /// 插入“评论创建时间”。
        /// </summary>
        private void miCreateTime_Click(object sender, System.EventArgs e)
        {
            // The creation time is the only field that uses the tleDateTime option dialog.
            Alrolix.Website.WebControls.Design.tleDateTime oTag = new Alrolix.Website.WebControls.Design.tleDateTime();
            if (oTag.ShowDialog() == DialogResult.OK)
            {
                // On OK, the CreateTime tag replaces the selection or is inserted at the caret.
                this.rtbTemplateText.SelectedText = oTag.GetTemplateTag("CreateTime");
            }
        }
        #endregion miCreateTime_Click

        #region miBody_Click
        /// <summary>
        /// 插入“评论正文”。
        /// </summary>
        private void miBody_Click(object sender, System.EventArgs e)
        {
            // Same tleText option dialog as the Creator item, used here for the review body.
            Alrolix.Website.WebControls.Design.tleText oTag = new Alrolix.Website.WebControls.Design.tleText();
            if (oTag.ShowDialog() == DialogResult.OK)
            {
                // Only the field name Body separates this insertion from the Creator one.
                this.rtbTemplateText.SelectedText = oTag.GetTemplateTag("Body");
            }
        }
        #endregion miBody_Click

        #region miNewsClassID_Click
        /// <summary>
        /// 插入“评论所属新闻分类编号”。
        /// </summary>
        private void miNewsClassID_Click(object sender, System.EventArgs e)
        {
            // Uses the tleGuid option dialog for the identifier of the news class that the review
            // belongs to.
            Alrolix.Website.WebControls.Design.tleGuid oTag = new Alrolix.Website.WebControls.Design.tleGuid();
            if (oTag.ShowDialog() == DialogResult.OK)
            {
                // On OK, the NewsClassID tag replaces the selection or is inserted at the caret.
                this.rtbTemplateText.SelectedText = oTag.GetTemplateTag("NewsClassID");
            }
        }
        #endregion miNewsClassID_Click

        #region miNewsID_Click
        /// <summary>
        /// 插入“评论所属新闻编号”。
        /// </summary>
        private void miNewsID_Click(object sender, System.EventArgs e)
        {
            // Uses the tleGuid option dialog for the identifier of the news item that the review
            // belongs to.
            Alrolix.Website.WebControls.Design.tleGuid oTag = new Alrolix.Website.WebControls.Design.tleGuid();
            if (oTag.ShowDialog() == DialogResult.OK)
            {
                // On OK, the NewsID tag replaces the selection or is inserted at the caret; any
                // other dialog result leaves the template unchanged.
                this.rtbTemplateText.SelectedText = oTag.GetTemplateTag("NewsID");
            }
        }
        #endregion miNewsID_Click

        #endregion 插入模板标签。
    }
}
