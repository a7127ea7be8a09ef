/*
 * A modal dialog that edits the size, color, bold, italic, underline and, optionally, the
 * alignment of one FormattedText object. After constructing the form, the caller must call
 * Initialize before showing it, because Initialize fills the controls from that object. OK_Click
 * checks the size, writes the control values back into the same object and closes the form with
 * DialogResult.OK. Cancel closes the form without writing anything back. The three yes/no combo
 * boxes use one fixed index mapping in both directions, and each justify item's index matches its
 * position in AlignEnums.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    ///     Dialog to edit the formatting of text in properties.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FormattedTextStyleSettingsForm : Form
    {
        /// <summary>
        /// Owns the tooltip component and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ToolTip _toolTip;
        private Button _okButton;
        private Button _cancelButton;
        private ComboBox _underlineComboBox;
        private ComboBox _italicComboBox;
        private ComboBox _boldComboBox;
        private ColorPickerView _colorPickerView;
        /// <summary>
        /// Item i shows the description of AlignEnums[i], and OK_Click relies on that index match.
        /// </summary>
        private ComboBox _justifyComboBox;
        private Label _underlineLabel;
        private Label _italicLabel;
        private Label _boldLabel;
        private Label _sizeLabel;
        private Label _justifiyLabel;
        private NumericTextBox _sizeNumericTextBox;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _footerTableLayoutPanel;

        /// <summary>
        ///     Constructor for <see cref="FormattedTextStyleSettingsForm" />.
        /// </summary>
        public FormattedTextStyleSettingsForm()
        {
            InitializeComponent();

            // Each style label previews its own style: its font is built from the underline
            // label's font with that one style applied.
            _boldLabel.Font = new Font(_underlineLabel.Font, FontStyle.Bold);
            _italicLabel.Font = new Font(_underlineLabel.Font, FontStyle.Italic);
            _underlineLabel.Font = new Font(_underlineLabel.Font, FontStyle.Underline);
        }

        /// <summary>
        ///     Initializes this instance with the specified text features.
        /// </summary>
        /// <param name="formattedText">The text to format.</param>
        /// <param name="alignEnums">A list containing the available alignment values.</param>
        /// <param name="showAlign"><c>True</c> to show align; otherwise <c>false</c>.</param>
        public void Initialize(FormattedText formattedText, IList<ElementAlignment> alignEnums, bool showAlign)
        {
            // Save in OK_Click writes straight into this object, so after OK the caller sees the
            // edits on the instance it passed in.
            FormattedText = formattedText;
            // A null list falls back to four choices: DEFAULT, LEFT, CENTER and RIGHT.
            AlignEnums = alignEnums ?? new List<ElementAlignment>
                                                  {
                                                      ElementAlignment.DEFAULT,
                                                      ElementAlignment.LEFT,
                                                      ElementAlignment.CENTER,
                                                      ElementAlignment.RIGHT
                                                  };
            ShowAlign = showAlign;

            // The picker is initialized before its hex color string is assigned.
            _colorPickerView.Initialize();
            _colorPickerView.Color = FormattedText.Color.NullableColorToHex();

            // The size box accepts only whole, non-negative numbers and may be left empty.
            _sizeNumericTextBox.AllowDecimal = false;
            _sizeNumericTextBox.AllowEmpty = true;
            _sizeNumericTextBox.AllowNegative = false;
            _sizeNumericTextBox.Text = FormattedText.Size;

            // The combo boxes must be filled before YesNoToControl runs, since setting
            // SelectedIndex 1 or 2 on an empty combo box throws ArgumentOutOfRangeException.
            PopulateYesNo(_boldComboBox);
            PopulateYesNo(_italicComboBox);
            PopulateYesNo(_underlineComboBox);

            YesNoToControl(FormattedText.Bold, _boldComboBox);
            YesNoToControl(FormattedText.Italic, _italicComboBox);
            YesNoToControl(FormattedText.Underline, _underlineComboBox);

            if (ShowAlign)
            {
                // Items are added in list order so that the combo index equals the AlignEnums
                // index.
                for (var i = 0; i <= AlignEnums.Count - 1; i++)
                {
                    _justifyComboBox.Items.Add(AlignEnums[i].ToDescription());
                }

                // This throws if the current alignment is not in AlignEnums.
                AlignToControl(FormattedText.Alignment);
            }
            else
            {
                // While hidden, the alignment is neither shown nor saved, because Save also checks
                // ShowAlign.
                _justifiyLabel.Visible = false;
                _justifyComboBox.Visible = false;
            }
        }

        /// <summary>
        ///     Gets a list containing alignment values.
        /// </summary>
        /// <value>The align enums.</value>
        public IList<ElementAlignment> AlignEnums { get; private set; }

        /// <summary>
        ///     Gets the formatted text.
        /// </summary>
        public FormattedText FormattedText { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether [show align].
        /// </summary>
        /// <value><c>true</c> if [show align]; otherwise, <c>false</c>.</value>
        public bool ShowAlign { get; private set; }

        /// <summary>
        ///     Handles the HelpRequested event of the FormatEditorForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="hlpevent">The <see cref="System.Windows.Forms.HelpEventArgs" /> instance containing the event data.</param>
        private void FormatEditorForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Setting Handled stops the help request from passing on to parent controls.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("paintbrush-window");
            hlpevent.Handled = true;
        }

        /// <summary>
        ///     Handles the Click event of the OK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OK_Click(object sender, EventArgs e)
        {
            // Passes the size label's text and the bound 0 to VerifyGreaterThan. On failure it
            // moves focus to the size box and returns false, so the dialog stays open.
            bool Verify()
            {
                if (!_sizeNumericTextBox.VerifyGreaterThan(_sizeLabel.Text, 0))
                {
                    _sizeNumericTextBox.Focus();
                    return false;
                }

                return true;
            }
            void Save()
            {
                FormattedText.Size = _sizeNumericTextBox.Text;

                // The color is replaced only when the hex string parses; otherwise the previous
                // color is kept.
                if (_colorPickerView.Color.TryHexToNullableColor(out System.Windows.Media.Color? color))
                {
                    FormattedText.Color = color;
                }

                FormattedText.Bold = ControlToYesNo(_boldComboBox);
                FormattedText.Italic = ControlToYesNo(_italicComboBox);
                FormattedText.Underline = ControlToYesNo(_underlineComboBox);

                if (ShowAlign)
                {
                    // AlignToControl always sets a selection during Initialize, and the
                    // DropDownList style prevents free text, so the index points into AlignEnums.
                    FormattedText.Alignment = AlignEnums[_justifyComboBox.SelectedIndex];
                }
            }
            // Does the reverse of YesNoToControl: 0 is DEFAULT, 1 is YES and 2 is NO. An index of
            // -1 (no selection) falls back to DEFAULT.
            DefaultableYesNo ControlToYesNo(ComboBox cbo)
            {
                switch (cbo.SelectedIndex)
                {
                    case 0:
                        return DefaultableYesNo.DEFAULT;
                    case 1:
                        return DefaultableYesNo.YES;
                    case 2:
                        return DefaultableYesNo.NO;
                    default:
                        return DefaultableYesNo.DEFAULT;
                }
            }

            // The OK button has no DialogResult of its own, so the form closes only when
            // DialogResult is set here after validation passes.
            if (Verify())
            {
                Save();

                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        ///     Aligns to control.
        /// </summary>
        /// <param name="enumValue">The enum value.</param>
        /// <exception cref="NotImplementedException"></exception>
        private void AlignToControl(ElementAlignment enumValue)
        {
            // Finds the first entry equal to the value by linear search. With the default list,
            // CENTER selects index 2.
            for (var i = 0; i <= AlignEnums.Count - 1; i++)
            {
                if (AlignEnums[i] == enumValue)
                {
                    _justifyComboBox.SelectedIndex = i;
                    return;
                }
            }

            // Reached only when the value is not in AlignEnums.
            throw new NotImplementedException("Unknown alignment value");
        }

        /// <summary>
        ///     Populates the yes nos.
        /// </summary>
        /// <param name="cbo">The control.</param>
        private static void PopulateYesNo(ComboBox cbo)
        {
            // The blank first item, at index 0, stands for DEFAULT.
            cbo.Items.Add("");
            cbo.Items.AddRange(new object[]
                               {
                                   "Yes",
                                   "No"
                               });
        }

        /// <summary>
        ///     Converts to controls.
        /// </summary>
        /// <param name="enumValue">The enum value.</param>
        /// <param name="cbo">The CBO to update.</param>
        private static void YesNoToControl(DefaultableYesNo enumValue, ComboBox cbo)
        {
            // Yes/no values map to indices 0, 1 and 2; any other value shows the blank DEFAULT
            // item.
            switch (enumValue)
            {
                case DefaultableYesNo.DEFAULT:
                    cbo.SelectedIndex = 0;
                    break;
                case DefaultableYesNo.YES:
                    cbo.SelectedIndex = 1;
                    break;
                case DefaultableYesNo.NO:
                    cbo.SelectedIndex = 2;
                    break;
                default:
                    cbo.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent never ran.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a four-column table whose two outer 50% columns center the label and input
        /// columns. Rows 0 to 5 hold the fields, with the color picker spanning both middle
        /// columns, and row 6 holds the OK/Cancel footer across all four columns. AcceptButton and
        /// CancelButton bind Enter to OK and Esc to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(FormattedTextStyleSettingsForm));
            this._toolTip = new ToolTip(this.components);
            this._okButton = new Button();
            this._cancelButton = new Button();
            this._underlineComboBox = new ComboBox();
            this._italicComboBox = new ComboBox();
            this._boldComboBox = new ComboBox();
            this._justifyComboBox = new ComboBox();
            this._underlineLabel = new Label();
            this._italicLabel = new Label();
            this._boldLabel = new Label();
            this._sizeLabel = new Label();
            this._justifiyLabel = new Label();
            this._sizeNumericTextBox = new NumericTextBox();
            this._colorPickerView = new ColorPickerView();
            this._mainTableLayoutPanel = new TableLayoutPanel();
            this._footerTableLayoutPanel = new TableLayoutPanel();
            this._mainTableLayoutPanel.SuspendLayout();
            this._footerTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // _okButton
            //
            this._okButton.Location = new Point(81, 3);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new Size(89, 25);
            this._okButton.TabIndex = 0;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += this.OK_Click;
            //
            // _cancelButton
            //
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Location = new Point(176, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(89, 25);
            this._cancelButton.TabIndex = 1;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            //
            // _underlineComboBox
            //
            this._underlineComboBox.Dock = DockStyle.Fill;
            this._underlineComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._underlineComboBox.Location = new Point(126, 121);
            this._underlineComboBox.Name = "_underlineComboBox";
            this._underlineComboBox.Size = new Size(80, 21);
            this._underlineComboBox.TabIndex = 8;
            //
            // _italicComboBox
            //
            this._italicComboBox.Dock = DockStyle.Fill;
            this._italicComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._italicComboBox.Location = new Point(126, 94);
            this._italicComboBox.Name = "_italicComboBox";
            this._italicComboBox.Size = new Size(80, 21);
            this._italicComboBox.TabIndex = 6;
            //
            // _boldComboBox
            //
            this._boldComboBox.Dock = DockStyle.Fill;
            this._boldComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._boldComboBox.Location = new Point(126, 67);
            this._boldComboBox.Name = "_boldComboBox";
            this._boldComboBox.Size = new Size(80, 21);
            this._boldComboBox.TabIndex = 4;
            //
            // _justifyComboBox
            //
            this._justifyComboBox.Dock = DockStyle.Fill;
            this._justifyComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._justifyComboBox.Location = new Point(126, 148);
            this._justifyComboBox.Name = "_justifyComboBox";
            this._justifyComboBox.Size = new Size(80, 21);
            this._justifyComboBox.TabIndex = 10;
            //
            // _underlineLabel
            //
            this._underlineLabel.AutoSize = true;
            this._underlineLabel.Dock = DockStyle.Fill;
            this._underlineLabel.Location = new Point(68, 118);
            this._underlineLabel.Name = "_underlineLabel";
            this._underlineLabel.Size = new Size(52, 27);
            this._underlineLabel.TabIndex = 7;
            this._underlineLabel.Text = "Underline";
            this._underlineLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _italicLabel
            //
            this._italicLabel.AutoSize = true;
            this._italicLabel.Dock = DockStyle.Fill;
            this._italicLabel.Location = new Point(68, 91);
            this._italicLabel.Name = "_italicLabel";
            this._italicLabel.Size = new Size(52, 27);
            this._italicLabel.TabIndex = 5;
            this._italicLabel.Text = "Italic";
            this._italicLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _boldLabel
            //
            this._boldLabel.AutoSize = true;
            this._boldLabel.Dock = DockStyle.Fill;
            this._boldLabel.Location = new Point(68, 64);
            this._boldLabel.Name = "_boldLabel";
            this._boldLabel.Size = new Size(52, 27);
            this._boldLabel.TabIndex = 3;
            this._boldLabel.Text = "Bold";
            this._boldLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _sizeLabel
            //
            this._sizeLabel.AutoSize = true;
            this._sizeLabel.Dock = DockStyle.Fill;
            this._sizeLabel.Location = new Point(68, 0);
            this._sizeLabel.Name = "_sizeLabel";
            this._sizeLabel.Size = new Size(52, 26);
            this._sizeLabel.TabIndex = 0;
            this._sizeLabel.Text = "Size";
            this._sizeLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _justifiyLabel
            //
            this._justifiyLabel.AutoSize = true;
            this._justifiyLabel.Dock = DockStyle.Fill;
            this._justifiyLabel.Location = new Point(68, 145);
            this._justifiyLabel.Name = "_justifiyLabel";
            this._justifiyLabel.Size = new Size(52, 27);
            this._justifiyLabel.TabIndex = 9;
            this._justifiyLabel.Text = "Justify";
            this._justifiyLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _sizeNumericTextBox
            //
            this._sizeNumericTextBox.Dock = DockStyle.Fill;
            this._sizeNumericTextBox.Location = new Point(126, 3);
            this._sizeNumericTextBox.Name = "_sizeNumericTextBox";
            this._sizeNumericTextBox.Size = new Size(80, 20);
            this._sizeNumericTextBox.TabIndex = 1;
            this._sizeNumericTextBox.Text = "0";
            this._sizeNumericTextBox.TextAlign = HorizontalAlignment.Right;
            //
            // _colorPickerView
            //
            this._colorPickerView.AutoSize = true;
            this._colorPickerView.Color = "";
            this._mainTableLayoutPanel.SetColumnSpan(this._colorPickerView, 2);
            this._colorPickerView.Dock = DockStyle.Fill;
            this._colorPickerView.Location = new Point(68, 29);
            this._colorPickerView.Margin = new Padding(3, 3, 33, 3);
            this._colorPickerView.MaximumSize = new Size(800, 32);
            this._colorPickerView.MinimumSize = new Size(100, 32);
            this._colorPickerView.Name = "_colorPickerView";
            this._colorPickerView.Size = new Size(108, 32);
            this._colorPickerView.TabIndex = 2;
            //
            // _mainTableLayoutPanel
            //
            this._mainTableLayoutPanel.ColumnCount = 4;
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._mainTableLayoutPanel.Controls.Add(this._sizeLabel, 1, 0);
            this._mainTableLayoutPanel.Controls.Add(this._sizeNumericTextBox, 2, 0);
            this._mainTableLayoutPanel.Controls.Add(this._colorPickerView, 1, 1);
            this._mainTableLayoutPanel.Controls.Add(this._justifyComboBox, 2, 5);
            this._mainTableLayoutPanel.Controls.Add(this._underlineComboBox, 2, 4);
            this._mainTableLayoutPanel.Controls.Add(this._justifiyLabel, 1, 5);
            this._mainTableLayoutPanel.Controls.Add(this._boldLabel, 1, 2);
            this._mainTableLayoutPanel.Controls.Add(this._italicComboBox, 2, 3);
            this._mainTableLayoutPanel.Controls.Add(this._underlineLabel, 1, 4);
            this._mainTableLayoutPanel.Controls.Add(this._boldComboBox, 2, 2);
            this._mainTableLayoutPanel.Controls.Add(this._italicLabel, 1, 3);
            this._mainTableLayoutPanel.Controls.Add(this._footerTableLayoutPanel, 0, 6);
            this._mainTableLayoutPanel.Dock = DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 7;
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Size = new Size(274, 226);
            this._mainTableLayoutPanel.TabIndex = 0;
            //
            // _footerTableLayoutPanel
            //
            this._footerTableLayoutPanel.AutoSize = true;
            this._footerTableLayoutPanel.ColumnCount = 3;
            this._mainTableLayoutPanel.SetColumnSpan(this._footerTableLayoutPanel, 4);
            this._footerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._footerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._footerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._footerTableLayoutPanel.Controls.Add(this._cancelButton, 2, 0);
            this._footerTableLayoutPanel.Controls.Add(this._okButton, 1, 0);
            this._footerTableLayoutPanel.Dock = DockStyle.Fill;
            this._footerTableLayoutPanel.Location = new Point(3, 192);
            this._footerTableLayoutPanel.Margin = new Padding(3, 20, 3, 3);
            this._footerTableLayoutPanel.Name = "_footerTableLayoutPanel";
            this._footerTableLayoutPanel.RowCount = 1;
            this._footerTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._footerTableLayoutPanel.Size = new Size(268, 31);
            this._footerTableLayoutPanel.TabIndex = 11;
            //
            // FormattedTextStyleSettingsForm
            //
            this.AcceptButton = this._okButton;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new Size(284, 236);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "FormatTextStyleSettingsForm";
            this.Padding = new Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Format";
            this.HelpRequested += this.FormatEditorForm_HelpRequested;
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this._footerTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
