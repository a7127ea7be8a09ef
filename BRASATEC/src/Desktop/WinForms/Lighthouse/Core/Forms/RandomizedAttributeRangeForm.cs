/*
 * Lets the user pick the first and last attribute numbers of a randomized range. Initialize seeds
 * both properties and both numeric boxes. OK checks that each box is numeric, copies both values
 * into the properties and closes with DialogResult.OK. Cancel, or Escape through the CancelButton
 * mapping, closes with the seeded values left as they were.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Dialog for choosing the first and last attribute numbers of the range whose order is
    /// randomized.
    /// </summary>
    public class RandomizedAttributeRangeForm : Form
    {
        private IDialogService _dialogService;

        private IContainer components;
        private Button _okButton;
        private Button _cancelButton;
        private NumericTextBox _firstRandomAttNumericTextBox;
        private NumericTextBox _lastRandomAttNumericTextBox;
        private Label _lastRandomAttLabel;
        private Label _firstRandomAttLabel;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _attributesTableLayoutPanel;

        public RandomizedAttributeRangeForm()
        {
            InitializeComponent();
        }

        #region  Properties 

        /// <summary>
        /// Keeps the value from Initialize until OK passes both checks.
        /// </summary>
        public int FirstRandomAtt { get; private set; }

        public int LastRandomAtt { get; private set; }

        #endregion


        #region  Public Methods 

        /// <summary>
        /// The properties are seeded with the incoming values, so a cancelled dialog returns them
        /// unchanged.
        /// </summary>
        public void Initialize(IDialogService dialogService, int firstAttribute, int lastAttribute)
        {
            _dialogService = dialogService;
            FirstRandomAtt = firstAttribute;
            LastRandomAtt = lastAttribute;
            // Each box allows at most three typed characters (MaxLength 3).
            _firstRandomAttNumericTextBox.Value = firstAttribute;
            _lastRandomAttNumericTextBox.Value = lastAttribute;
        }

        #endregion


        #region Private Methods 

        /// <summary>
        /// Both boxes are validated before either property changes. A failure keeps the earlier
        /// values and focuses the box that failed.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // The first box is checked before the last. If both are invalid, only the first gets
            // focus.
            if (!_firstRandomAttNumericTextBox.VerifyIsNumeric(_firstRandomAttLabel.Text))
            {
                _firstRandomAttNumericTextBox.Focus();
                return;
            }

            if (!_lastRandomAttNumericTextBox.VerifyIsNumeric(_lastRandomAttLabel.Text))
            {
                _lastRandomAttNumericTextBox.Focus();
                return;
            }

            // Both properties are assigned together. A failed check on either box leaves both
            // unchanged.
            FirstRandomAtt = Convert.ToInt32(_firstRandomAttNumericTextBox.Value);
            LastRandomAtt = Convert.ToInt32(_lastRandomAttNumericTextBox.Value);
            // DialogResult is set before Close, so the caller reads OK and then the new values.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The Cancel button is also the form's CancelButton with DialogResult.Cancel, so Escape
        /// closes the dialog the same way.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion


        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // The base class is disposed whether or not components was disposed.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The attributes table has four columns, and its two outer 50% columns center the label
        /// and box pairs. The OK button is docked right in the stretching column, next to Cancel.
        /// AcceptButton is the OK button, so Enter runs the same validation as a click.
        /// </summary>
        private void InitializeComponent()
        {
            _okButton = new Button();
            _cancelButton = new Button();
            _lastRandomAttLabel = new Label();
            _firstRandomAttLabel = new Label();
            _firstRandomAttNumericTextBox = new NumericTextBox();
            _lastRandomAttNumericTextBox = new NumericTextBox();
            _mainTableLayoutPanel = new TableLayoutPanel();
            _attributesTableLayoutPanel = new TableLayoutPanel();
            _mainTableLayoutPanel.SuspendLayout();
            _attributesTableLayoutPanel.SuspendLayout();
            SuspendLayout();

            _okButton.Dock = DockStyle.Right;
            _okButton.Location = new Point(87, 73);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(89, 25);
            _okButton.TabIndex = 1;
            _okButton.Text = "OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButton_Click;

            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(182, 73);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(89, 25);
            _cancelButton.TabIndex = 2;
            _cancelButton.Text = "Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += CancelButton_Click;

            _lastRandomAttLabel.Dock = DockStyle.Fill;
            _lastRandomAttLabel.Location = new Point(46, 26);
            _lastRandomAttLabel.Name = "_lastRandomAttLabel";
            _lastRandomAttLabel.Size = new Size(137, 26);
            _lastRandomAttLabel.TabIndex = 2;
            _lastRandomAttLabel.Text = "Last Randomized Attribute";
            _lastRandomAttLabel.TextAlign = ContentAlignment.MiddleRight;

            _firstRandomAttLabel.Dock = DockStyle.Fill;
            _firstRandomAttLabel.Location = new Point(46, 0);
            _firstRandomAttLabel.Name = "_firstRandomAttLabel";
            _firstRandomAttLabel.Size = new Size(137, 26);
            _firstRandomAttLabel.TabIndex = 0;
            _firstRandomAttLabel.Text = "First Randomized Attribute";
            _firstRandomAttLabel.TextAlign = ContentAlignment.MiddleRight;

            _firstRandomAttNumericTextBox.Location = new Point(189, 3);
            _firstRandomAttNumericTextBox.MaxLength = 3;
            _firstRandomAttNumericTextBox.Name = "_firstRandomAttNumericTextBox";
            _firstRandomAttNumericTextBox.Size = new Size(32, 20);
            _firstRandomAttNumericTextBox.TabIndex = 1;
            _firstRandomAttNumericTextBox.TextAlign = HorizontalAlignment.Right;

            _lastRandomAttNumericTextBox.Location = new Point(189, 29);
            _lastRandomAttNumericTextBox.MaxLength = 3;
            _lastRandomAttNumericTextBox.Name = "_lastRandomAttNumericTextBox";
            _lastRandomAttNumericTextBox.Size = new Size(32, 20);
            _lastRandomAttNumericTextBox.TabIndex = 3;
            _lastRandomAttNumericTextBox.TextAlign = HorizontalAlignment.Right;

            _mainTableLayoutPanel.ColumnCount = 2;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_okButton, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_cancelButton, 1, 1);
            _mainTableLayoutPanel.Controls.Add(_attributesTableLayoutPanel, 0, 0);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 2;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new Size(274, 101);
            _mainTableLayoutPanel.TabIndex = 0;

            _attributesTableLayoutPanel.ColumnCount = 4;
            _mainTableLayoutPanel.SetColumnSpan(_attributesTableLayoutPanel, 2);
            _attributesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _attributesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _attributesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _attributesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _attributesTableLayoutPanel.Controls.Add(_firstRandomAttLabel, 1, 0);
            _attributesTableLayoutPanel.Controls.Add(_lastRandomAttNumericTextBox, 2, 1);
            _attributesTableLayoutPanel.Controls.Add(_firstRandomAttNumericTextBox, 2, 0);
            _attributesTableLayoutPanel.Controls.Add(_lastRandomAttLabel, 1, 1);
            _attributesTableLayoutPanel.Dock = DockStyle.Fill;
            _attributesTableLayoutPanel.Location = new Point(3, 3);
            _attributesTableLayoutPanel.Name = "_attributesTableLayoutPanel";
            _attributesTableLayoutPanel.RowCount = 3;
            _attributesTableLayoutPanel.RowStyles.Add(new RowStyle());
            _attributesTableLayoutPanel.RowStyles.Add(new RowStyle());
            _attributesTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _attributesTableLayoutPanel.Size = new Size(268, 64);
            _attributesTableLayoutPanel.TabIndex = 0;

            AcceptButton = _okButton;
            AutoScaleMode = AutoScaleMode.Inherit;
            CancelButton = _cancelButton;
            ClientSize = new Size(284, 111);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "dlgRandAttRange";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            Text = "Randomize a Subset of Attributes";
            _mainTableLayoutPanel.ResumeLayout(false);
            _attributesTableLayoutPanel.ResumeLayout(false);
            _attributesTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
