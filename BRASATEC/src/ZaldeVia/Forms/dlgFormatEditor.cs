/*
 * Edits a FormattedText in a modal dialog and hands the result back by changing the caller's own
 * object. Load copies the object's color, size, yes/no flags and alignment into the controls, and
 * the color is edited through a nullable working copy plus a checkbox. Only cmdOK_Click writes
 * values back into that same object; Cancel and closing the window write nothing. GetControls and
 * the explicit interface members expose the form and its inputs to IJintControl consumers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Edits the color, size, bold, italic, underline and (when ShowAlign is set) alignment of a
    /// FormattedText. Callers set FormattedText, AlignEnums and ShowAlign before showing it and
    /// read FormattedText back after OK; Cancel leaves the given object unchanged.
    /// </summary>
    public class dlgFormatEditor : System.Windows.Forms.Form, IJintControlProviderForm, IJintControlProvider
    {
        /// <summary>
        /// The alignments offered when the caller gives no list.
        /// </summary>
        private static readonly List<int> DefaultAlignEnums = new List<int>
        {
            (int)ElementAlignment.DEFAULT, (int)ElementAlignment.LEFT, (int)ElementAlignment.CENTER, (int)ElementAlignment.RIGHT
        };

        /// <summary>
        /// Held by reference and never copied, so OK changes the very object the caller passed in;
        /// that is how the result reaches the caller.
        /// </summary>
        private FormattedText m_oFormattedText = new FormattedText();
        private List<int> m_oAlignEnums = DefaultAlignEnums;
        /// <summary>
        /// Working color while the dialog is open. It survives unchecking chkColor, so checking the
        /// box again brings back the earlier choice. It reaches FormattedText only on OK.
        /// </summary>
        private System.Windows.Media.Color? m_oColor;

        #region Controls

        private CheckBox chkColor;
        private Button cmdColor;
        private System.Windows.Forms.Panel picColor;
        private Label lblSize;
        private TextBox txtSize;
        private Label lblBold;
        private ComboBox cboBold;
        private Label lblItalic;
        private ComboBox cboItalic;
        private Label lblUnderline;
        private ComboBox cboUnderline;
        private Label lblAlign;
        private ComboBox cboAlign;
        private Button cmdOK;
        private Button cmdCancel;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public dlgFormatEditor()
        {
            InitializeComponent();
            ShowAlign = true;
        }

        /// <summary>
        /// the format being edited
        /// </summary>
        public FormattedText FormattedText
        {
            get { return m_oFormattedText; }
            set { m_oFormattedText = value ?? new FormattedText(); }
        }

        /// <summary>
        /// the ElementAlignment values offered in the alignment list; null keeps the default list
        /// </summary>
        public List<int> AlignEnums
        {
            get { return m_oAlignEnums; }
            set { m_oAlignEnums = value ?? DefaultAlignEnums; }
        }

        /// <summary>
        /// whether the alignment can be edited
        /// </summary>
        public bool ShowAlign { get; set; }

        /// <summary>
        /// Sets the format to edit, the alignments offered (null for the default list) and whether
        /// the alignment can be edited. The callers pass their dialog service, which the form
        /// itself does not need.
        /// </summary>
        public void Initialize(BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, FormattedText formattedText, List<int> alignEnums, bool showAlign)
        {
            // These go through the property setters, so a null format or a null list gets the same
            // fallback as a direct assignment. Call this before the dialog is shown, because Load
            // reads these values once.
            FormattedText = formattedText;
            AlignEnums = alignEnums;
            ShowAlign = showAlign;
        }

        /// <summary>
        /// Yields the form and each input control under a fixed name; the labels and the color
        /// swatch are not exposed.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormatEditor");
            yield return new JintWinFormsCheckBox(this.chkColor, "CheckBoxColor");
            yield return new JintWinFormsButton(this.cmdColor, "ButtonColor");
            yield return new JintWinFormsTextBox(this.txtSize, "TextBoxSize");
            yield return new JintWinFormsComboBox(this.cboBold, "ComboBoxBold");
            yield return new JintWinFormsComboBox(this.cboItalic, "ComboBoxItalic");
            yield return new JintWinFormsComboBox(this.cboUnderline, "ComboBoxUnderline");
            yield return new JintWinFormsComboBox(this.cboAlign, "ComboBoxAlign");
            yield return new JintWinFormsButton(this.cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(this.cmdCancel, "ButtonCancel");
        }

        private void dlgFormatEditor_Load(object sender, EventArgs e)
        {
            // Setting Checked to true raises CheckedChanged, whose handler keeps this color
            // because it already has a value. UpdateColorUI is still called here because a box
            // that stays unchecked raises no event.
            m_oColor = m_oFormattedText.Color;
            chkColor.Checked = m_oColor.HasValue;
            UpdateColorUI();

            txtSize.Text = m_oFormattedText.Size;

            LoadYesNo(cboBold, m_oFormattedText.Bold);
            LoadYesNo(cboItalic, m_oFormattedText.Italic);
            LoadYesNo(cboUnderline, m_oFormattedText.Underline);

            // The current alignment stays selectable even when the list does not offer it.
            var alignments = m_oAlignEnums.Select(a => (ElementAlignment)a).ToList();
            // Example: AlignEnums {DEFAULT, LEFT} with a current alignment of RIGHT gives {RIGHT,
            // DEFAULT, LEFT}; without the insert, the SelectedValue assignment below would match
            // no item.
            if (!alignments.Contains(m_oFormattedText.Alignment))
            {
                alignments.Insert(0, m_oFormattedText.Alignment);
            }
            // The box binds KeyValuePairs: the description is shown, and the enum key is what
            // SelectedValue reads and sets and what cmdOK_Click casts back.
            cboAlign.DisplayMember = "Value";
            cboAlign.ValueMember = "Key";
            cboAlign.DataSource = alignments.Select(a => new KeyValuePair<ElementAlignment, string>(a, a.ToDescription())).ToList();
            cboAlign.SelectedValue = m_oFormattedText.Alignment;

            lblAlign.Visible = ShowAlign;
            cboAlign.Visible = ShowAlign;
        }

        /// <summary>
        /// Fills a yes/no box with the same three choices every time and selects the given value by
        /// its enum key.
        /// </summary>
        private static void LoadYesNo(ComboBox cbo, DefaultableYesNo value)
        {
            cbo.DisplayMember = "Value";
            cbo.ValueMember = "Key";
            cbo.DataSource = new[] { DefaultableYesNo.DEFAULT, DefaultableYesNo.YES, DefaultableYesNo.NO }
                .Select(v => new KeyValuePair<DefaultableYesNo, string>(v, v.ToDescription())).ToList();
            cbo.SelectedValue = value;
        }

        private void UpdateColorUI()
        {
            cmdColor.Enabled = chkColor.Checked;
            // The swatch shows the color only while the box is checked; otherwise it takes the
            // plain control color, even when a color is remembered.
            picColor.BackColor = chkColor.Checked && m_oColor.HasValue ? ToDrawingColor(m_oColor.Value) : SystemColors.Control;
        }

        private static Color ToDrawingColor(System.Windows.Media.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        private void chkColor_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box without a color chosen yet starts from black.
            if (chkColor.Checked && !m_oColor.HasValue)
            {
                m_oColor = System.Windows.Media.Colors.Black;
            }
            UpdateColorUI();
        }

        private void cmdColor_Click(object sender, EventArgs e)
        {
            // The picker opens on the current color, or on black when none is set; cancelling the
            // picker leaves m_oColor unchanged.
            using (var dlg = new ColorDialog { Color = m_oColor.HasValue ? ToDrawingColor(m_oColor.Value) : Color.Black, FullOpen = true })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    m_oColor = System.Windows.Media.Color.FromArgb(dlg.Color.A, dlg.Color.R, dlg.Color.G, dlg.Color.B);
                    UpdateColorUI();
                }
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // An unchecked box clears the color even though m_oColor may still hold one.
            m_oFormattedText.Color = chkColor.Checked ? m_oColor : null;
            // Size is stored as trimmed text and is not checked, so an empty box stores an empty
            // string.
            m_oFormattedText.Size = txtSize.Text.Trim();
            m_oFormattedText.Bold = (DefaultableYesNo)cboBold.SelectedValue;
            m_oFormattedText.Italic = (DefaultableYesNo)cboItalic.SelectedValue;
            m_oFormattedText.Underline = (DefaultableYesNo)cboUnderline.SelectedValue;
            // With the alignment box hidden, the existing alignment is kept rather than the hidden
            // box's value.
            if (ShowAlign)
            {
                m_oFormattedText.Alignment = (ElementAlignment)cboAlign.SelectedValue;
            }
            // cmdOK has no DialogResult of its own, so setting it here is what closes the modal
            // dialog.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// cmdCancel's DialogResult of Cancel closes the dialog without a handler, and CancelButton
        /// and AcceptButton map Esc and Enter to Cancel and OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkColor = new System.Windows.Forms.CheckBox();
            this.cmdColor = new System.Windows.Forms.Button();
            this.picColor = new System.Windows.Forms.Panel();
            this.lblSize = new System.Windows.Forms.Label();
            this.txtSize = new System.Windows.Forms.TextBox();
            this.lblBold = new System.Windows.Forms.Label();
            this.cboBold = new System.Windows.Forms.ComboBox();
            this.lblItalic = new System.Windows.Forms.Label();
            this.cboItalic = new System.Windows.Forms.ComboBox();
            this.lblUnderline = new System.Windows.Forms.Label();
            this.cboUnderline = new System.Windows.Forms.ComboBox();
            this.lblAlign = new System.Windows.Forms.Label();
            this.cboAlign = new System.Windows.Forms.ComboBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkColor
            // 
            this.chkColor.Location = new System.Drawing.Point(12, 14);
            this.chkColor.Name = "chkColor";
            this.chkColor.Size = new System.Drawing.Size(80, 20);
            this.chkColor.TabIndex = 0;
            this.chkColor.Text = "Color";
            this.chkColor.CheckedChanged += new System.EventHandler(this.chkColor_CheckedChanged);
            // 
            // picColor
            // 
            this.picColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picColor.Location = new System.Drawing.Point(100, 12);
            this.picColor.Name = "picColor";
            this.picColor.Size = new System.Drawing.Size(40, 23);
            this.picColor.TabIndex = 1;
            // 
            // cmdColor
            // 
            this.cmdColor.Location = new System.Drawing.Point(148, 11);
            this.cmdColor.Name = "cmdColor";
            this.cmdColor.Size = new System.Drawing.Size(75, 25);
            this.cmdColor.TabIndex = 2;
            this.cmdColor.Text = "Choose...";
            this.cmdColor.UseVisualStyleBackColor = true;
            this.cmdColor.Click += new System.EventHandler(this.cmdColor_Click);
            // 
            // lblSize
            // 
            this.lblSize.Location = new System.Drawing.Point(12, 47);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(80, 20);
            this.lblSize.TabIndex = 3;
            this.lblSize.Text = "Size";
            // 
            // txtSize
            // 
            this.txtSize.Location = new System.Drawing.Point(100, 44);
            this.txtSize.Name = "txtSize";
            this.txtSize.Size = new System.Drawing.Size(123, 20);
            this.txtSize.TabIndex = 4;
            // 
            // lblBold
            // 
            this.lblBold.Location = new System.Drawing.Point(12, 77);
            this.lblBold.Name = "lblBold";
            this.lblBold.Size = new System.Drawing.Size(80, 20);
            this.lblBold.TabIndex = 5;
            this.lblBold.Text = "Bold";
            // 
            // cboBold
            // 
            this.cboBold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBold.Location = new System.Drawing.Point(100, 74);
            this.cboBold.Name = "cboBold";
            this.cboBold.Size = new System.Drawing.Size(123, 21);
            this.cboBold.TabIndex = 6;
            // 
            // lblItalic
            // 
            this.lblItalic.Location = new System.Drawing.Point(12, 107);
            this.lblItalic.Name = "lblItalic";
            this.lblItalic.Size = new System.Drawing.Size(80, 20);
            this.lblItalic.TabIndex = 7;
            this.lblItalic.Text = "Italic";
            // 
            // cboItalic
            // 
            this.cboItalic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboItalic.Location = new System.Drawing.Point(100, 104);
            this.cboItalic.Name = "cboItalic";
            this.cboItalic.Size = new System.Drawing.Size(123, 21);
            this.cboItalic.TabIndex = 8;
            // 
            // lblUnderline
            // 
            this.lblUnderline.Location = new System.Drawing.Point(12, 137);
            this.lblUnderline.Name = "lblUnderline";
            this.lblUnderline.Size = new System.Drawing.Size(80, 20);
            this.lblUnderline.TabIndex = 9;
            this.lblUnderline.Text = "Underline";
            // 
            // cboUnderline
            // 
            this.cboUnderline.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnderline.Location = new System.Drawing.Point(100, 134);
            this.cboUnderline.Name = "cboUnderline";
            this.cboUnderline.Size = new System.Drawing.Size(123, 21);
            this.cboUnderline.TabIndex = 10;
            // 
            // lblAlign
            // 
            this.lblAlign.Location = new System.Drawing.Point(12, 167);
            this.lblAlign.Name = "lblAlign";
            this.lblAlign.Size = new System.Drawing.Size(80, 20);
            this.lblAlign.TabIndex = 11;
            this.lblAlign.Text = "Justify";
            // 
            // cboAlign
            // 
            this.cboAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAlign.Location = new System.Drawing.Point(100, 164);
            this.cboAlign.Name = "cboAlign";
            this.cboAlign.Size = new System.Drawing.Size(123, 21);
            this.cboAlign.TabIndex = 12;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(67, 200);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 25);
            this.cmdOK.TabIndex = 13;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(148, 200);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 25);
            this.cmdCancel.TabIndex = 14;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // dlgFormatEditor
            // 
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(235, 237);
            this.Controls.Add(this.chkColor);
            this.Controls.Add(this.picColor);
            this.Controls.Add(this.cmdColor);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.txtSize);
            this.Controls.Add(this.lblBold);
            this.Controls.Add(this.cboBold);
            this.Controls.Add(this.lblItalic);
            this.Controls.Add(this.cboItalic);
            this.Controls.Add(this.lblUnderline);
            this.Controls.Add(this.cboUnderline);
            this.Controls.Add(this.lblAlign);
            this.Controls.Add(this.cboAlign);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgFormatEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Format";
            this.Load += new System.EventHandler(this.dlgFormatEditor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return this.ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        string IJintControlProvider.Name => Name;
    }
}
