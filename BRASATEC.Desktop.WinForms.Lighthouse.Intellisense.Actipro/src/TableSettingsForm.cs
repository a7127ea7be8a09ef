/*
 * Shows a fixed-size dialog with two groups of numeric fields, dimensions and format. Each field
 * is exposed as an int property that reads and writes the control's Value directly, so the form
 * keeps no separate copy of the settings. The constructor builds the controls and then sets
 * defaults through those properties, which a caller can overwrite before showing the dialog and
 * read back after it closes. The control box is hidden, so OK and Cancel close the dialog by
 * setting DialogResult, and Enter and Esc map to them.
 */
#region Imports

using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro
{

    #region TableSettingsForm (Class)

    /// <summary>
    /// Represents a form that collects settings used when inserting
    /// a table.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class TableSettingsForm : Form
    {
        /// <summary>
        /// Owns the tooltip so that Dispose releases it; the other controls are released through
        /// the form's Controls collection.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolTip _toolTip;
        private NumericUpDown _widthNumericUpDown;
        private NumericUpDown _borderNumericUpDown;
        private NumericUpDown _cellPaddingNumericUpDown;
        private NumericUpDown _cellSpacingNumericUpDown;
        private Label _widthLabel;
        private Label _cellSpacingLabel;
        private Label _cellPaddingLabel;
        private Label _borderLabel;
        private GroupBox fraFormat;
        private Button _okButton;
        private Button _cancelButton;
        private NumericUpDown _rowCountNumericUpDown;
        private NumericUpDown _columnCountNumericUpDown;
        private Label _columnCountLabel;
        private Label _rowCountLabel;
        private GroupBox _dimensionsGroupBox;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _dimensionsTableLayoutPanel;
        private TableLayoutPanel _formatTableLayoutPanel;

        #region Constructors...
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TableSettingsForm"/> class.
        /// </summary>
        public TableSettingsForm()
        {
            InitializeComponent();

            // Each default must lie within its control's range or the setter throws. Rows and
            // columns accept 1 to 999 and border accepts 0 to 999, while padding, spacing and
            // width keep the NumericUpDown default of 0 to 100. Rows and columns replace the 1 set
            // in InitializeComponent.
            RowCount    = 2;
            ColumnCount = 2;
            Border      = 0;
            CellPadding = 0;
            CellSpacing = 0;
            // 100 is the width control's maximum, so the table starts at full width.
            TableWidth  = 100;
        }

        #endregion

        #region Public Properties...

        /// <summary>
        /// Gets or sets the number of rows in the table.
        /// </summary>
        public int RowCount
        {
            // Convert.ToInt32 rounds any fraction in the decimal Value to the nearest integer,
            // with halves going to even, so 2.5 becomes 2.
            get { return Convert.ToInt32(_rowCountNumericUpDown.Value); }
            // A value outside Minimum and Maximum raises ArgumentOutOfRangeException; for example,
            // RowCount = 0 fails because the minimum is 1.
            set { _rowCountNumericUpDown.Value = value; }
        }

        /// <summary>
        /// Gets or sets the number of columns in the table.
        /// </summary>
        public int ColumnCount
        {
            get { return Convert.ToInt32(_columnCountNumericUpDown.Value); }
            set { _columnCountNumericUpDown.Value = value; }
        }

        /// <summary>
        /// Gets or sets the border size for the table.
        /// </summary>
        public int Border
        {
            get { return Convert.ToInt32(_borderNumericUpDown.Value); }
            set { _borderNumericUpDown.Value = value; }
        }

        /// <summary>
        /// Gets or sets the cell padding amount (in pixels) within the table.
        /// </summary>
        public int CellPadding
        {
            get { return Convert.ToInt32(_cellPaddingNumericUpDown.Value); }
            set { _cellPaddingNumericUpDown.Value = value; }
        }

        /// <summary>
        /// Gets or sets the cell spacing amount (in pixels) within the table.
        /// </summary>
        public int CellSpacing
        {
            get { return Convert.ToInt32(_cellSpacingNumericUpDown.Value); }
            set { _cellSpacingNumericUpDown.Value = value; }
        }

        /// <summary>
        /// Gets or sets the width (in percent of screen) of the table.
        /// </summary>
        public int TableWidth
        {
            // The width control keeps the default maximum of 100, which caps this percentage.
            get { return Convert.ToInt32(_widthNumericUpDown.Value); }
            set { _widthNumericUpDown.Value = value; }
        }
        
        #endregion

        #region Protected Methods...

        /// <summary>
        /// Releases the unmanaged resources used by the Control and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components is non-null only once InitializeComponent has run. When disposing is
            // false, managed objects are left alone.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion



        #region InitializeComponent

        /// <summary>
        /// BeginInit and EndInit let each NumericUpDown take Minimum, Maximum and Value without
        /// range checks until EndInit. SuspendLayout batches the arrangement so it happens once at
        /// the end. The main grid puts dimensions in row 0 and format in row 1, which takes the
        /// leftover height. OK and Cancel sit in columns 1 and 2 of row 2, and column 0 stretches
        /// to push them right.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.fraFormat = new System.Windows.Forms.GroupBox();
			this._widthNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this._borderNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this._cellPaddingNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this._cellSpacingNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this._widthLabel = new System.Windows.Forms.Label();
			this._cellSpacingLabel = new System.Windows.Forms.Label();
			this._cellPaddingLabel = new System.Windows.Forms.Label();
			this._borderLabel = new System.Windows.Forms.Label();
			this._okButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._dimensionsGroupBox = new System.Windows.Forms.GroupBox();
			this._rowCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this._columnCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this._columnCountLabel = new System.Windows.Forms.Label();
			this._rowCountLabel = new System.Windows.Forms.Label();
			this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._dimensionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._formatTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.fraFormat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._widthNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._borderNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._cellPaddingNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._cellSpacingNumericUpDown)).BeginInit();
			this._dimensionsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._rowCountNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._columnCountNumericUpDown)).BeginInit();
			this._mainTableLayoutPanel.SuspendLayout();
			this._dimensionsTableLayoutPanel.SuspendLayout();
			this._formatTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// fraFormat
			// 
			this.fraFormat.AutoSize = true;
			this._mainTableLayoutPanel.SetColumnSpan(this.fraFormat, 3);
			this.fraFormat.Controls.Add(this._formatTableLayoutPanel);
			this.fraFormat.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fraFormat.Location = new System.Drawing.Point(3, 84);
			this.fraFormat.Name = "fraFormat";
			this.fraFormat.Padding = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this.fraFormat.Size = new System.Drawing.Size(268, 133);
			this.fraFormat.TabIndex = 1;
			this.fraFormat.TabStop = false;
			this.fraFormat.Text = "Table Format";
			// 
			// _widthNumericUpDown
			// 
			this._widthNumericUpDown.Location = new System.Drawing.Point(143, 81);
			this._widthNumericUpDown.Name = "_widthNumericUpDown";
			this._widthNumericUpDown.Size = new System.Drawing.Size(48, 20);
			this._widthNumericUpDown.TabIndex = 8;
			// 
			// _borderNumericUpDown
			// 
			this._borderNumericUpDown.Location = new System.Drawing.Point(143, 3);
			this._borderNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this._borderNumericUpDown.Name = "_borderNumericUpDown";
			this._borderNumericUpDown.Size = new System.Drawing.Size(48, 20);
			this._borderNumericUpDown.TabIndex = 1;
			// 
			// _cellPaddingNumericUpDown
			// 
			this._cellPaddingNumericUpDown.Location = new System.Drawing.Point(143, 29);
			this._cellPaddingNumericUpDown.Name = "_cellPaddingNumericUpDown";
			this._cellPaddingNumericUpDown.Size = new System.Drawing.Size(48, 20);
			this._cellPaddingNumericUpDown.TabIndex = 3;
			// 
			// _cellSpacingNumericUpDown
			// 
			this._cellSpacingNumericUpDown.Location = new System.Drawing.Point(143, 55);
			this._cellSpacingNumericUpDown.Name = "_cellSpacingNumericUpDown";
			this._cellSpacingNumericUpDown.Size = new System.Drawing.Size(48, 20);
			this._cellSpacingNumericUpDown.TabIndex = 5;
			// 
			// _widthLabel
			// 
			this._widthLabel.AutoSize = true;
			this._widthLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._widthLabel.Location = new System.Drawing.Point(3, 78);
			this._widthLabel.Name = "_widthLabel";
			this._widthLabel.Size = new System.Drawing.Size(134, 26);
			this._widthLabel.TabIndex = 7;
			this._widthLabel.Text = "Table Width (% of screen)";
			this._widthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _cellSpacingLabel
			// 
			this._cellSpacingLabel.AutoSize = true;
			this._cellSpacingLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cellSpacingLabel.Location = new System.Drawing.Point(3, 52);
			this._cellSpacingLabel.Name = "_cellSpacingLabel";
			this._cellSpacingLabel.Size = new System.Drawing.Size(134, 26);
			this._cellSpacingLabel.TabIndex = 4;
			this._cellSpacingLabel.Text = "Cell Spacing (pixels)";
			this._cellSpacingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _cellPaddingLabel
			// 
			this._cellPaddingLabel.AutoSize = true;
			this._cellPaddingLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cellPaddingLabel.Location = new System.Drawing.Point(3, 26);
			this._cellPaddingLabel.Name = "_cellPaddingLabel";
			this._cellPaddingLabel.Size = new System.Drawing.Size(134, 26);
			this._cellPaddingLabel.TabIndex = 2;
			this._cellPaddingLabel.Text = "Cell Padding (pixels)";
			this._cellPaddingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _borderLabel
			// 
			this._borderLabel.AutoSize = true;
			this._borderLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._borderLabel.Location = new System.Drawing.Point(3, 0);
			this._borderLabel.Name = "_borderLabel";
			this._borderLabel.Size = new System.Drawing.Size(134, 26);
			this._borderLabel.TabIndex = 0;
			this._borderLabel.Text = "Border (pixels)";
			this._borderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _okButton
			// 
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.Location = new System.Drawing.Point(86, 223);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(89, 25);
			this._okButton.TabIndex = 2;
			this._okButton.Text = "&OK";
			this._okButton.UseVisualStyleBackColor = true;
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(181, 223);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(90, 25);
			this._cancelButton.TabIndex = 3;
			this._cancelButton.Text = "&Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			// 
			// _dimensionsGroupBox
			// 
			this._mainTableLayoutPanel.SetColumnSpan(this._dimensionsGroupBox, 3);
			this._dimensionsGroupBox.Controls.Add(this._dimensionsTableLayoutPanel);
			this._dimensionsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dimensionsGroupBox.Location = new System.Drawing.Point(3, 3);
			this._dimensionsGroupBox.Name = "_dimensionsGroupBox";
			this._dimensionsGroupBox.Padding = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this._dimensionsGroupBox.Size = new System.Drawing.Size(268, 75);
			this._dimensionsGroupBox.TabIndex = 0;
			this._dimensionsGroupBox.TabStop = false;
			this._dimensionsGroupBox.Text = "Dimensions";
			// 
			// _rowCountNumericUpDown
			// 
			this._rowCountNumericUpDown.Location = new System.Drawing.Point(143, 3);
			this._rowCountNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this._rowCountNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this._rowCountNumericUpDown.Name = "_rowCountNumericUpDown";
			this._rowCountNumericUpDown.Size = new System.Drawing.Size(48, 20);
			this._rowCountNumericUpDown.TabIndex = 1;
			this._rowCountNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// _columnCountNumericUpDown
			// 
			this._columnCountNumericUpDown.Location = new System.Drawing.Point(143, 29);
			this._columnCountNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this._columnCountNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this._columnCountNumericUpDown.Name = "_columnCountNumericUpDown";
			this._columnCountNumericUpDown.Size = new System.Drawing.Size(48, 20);
			this._columnCountNumericUpDown.TabIndex = 3;
			this._columnCountNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// _columnCountLabel
			// 
			this._columnCountLabel.AutoSize = true;
			this._columnCountLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._columnCountLabel.Location = new System.Drawing.Point(3, 26);
			this._columnCountLabel.Name = "_columnCountLabel";
			this._columnCountLabel.Size = new System.Drawing.Size(134, 26);
			this._columnCountLabel.TabIndex = 2;
			this._columnCountLabel.Text = "Columns";
			this._columnCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _rowCountLabel
			// 
			this._rowCountLabel.AutoSize = true;
			this._rowCountLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._rowCountLabel.Location = new System.Drawing.Point(3, 0);
			this._rowCountLabel.Name = "_rowCountLabel";
			this._rowCountLabel.Size = new System.Drawing.Size(134, 26);
			this._rowCountLabel.TabIndex = 0;
			this._rowCountLabel.Text = "Rows";
			this._rowCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _mainTableLayoutPanel
			// 
			this._mainTableLayoutPanel.ColumnCount = 3;
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 2, 2);
			this._mainTableLayoutPanel.Controls.Add(this.fraFormat, 0, 1);
			this._mainTableLayoutPanel.Controls.Add(this._okButton, 1, 2);
			this._mainTableLayoutPanel.Controls.Add(this._dimensionsGroupBox, 0, 0);
			this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
			this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
			this._mainTableLayoutPanel.RowCount = 3;
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.Size = new System.Drawing.Size(274, 251);
			this._mainTableLayoutPanel.TabIndex = 0;
			// 
			// _dimensionsTableLayoutPanel
			// 
			this._dimensionsTableLayoutPanel.ColumnCount = 3;
			this._dimensionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
			this._dimensionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._dimensionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._dimensionsTableLayoutPanel.Controls.Add(this._rowCountLabel, 0, 0);
			this._dimensionsTableLayoutPanel.Controls.Add(this._columnCountNumericUpDown, 1, 1);
			this._dimensionsTableLayoutPanel.Controls.Add(this._rowCountNumericUpDown, 1, 0);
			this._dimensionsTableLayoutPanel.Controls.Add(this._columnCountLabel, 0, 1);
			this._dimensionsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dimensionsTableLayoutPanel.Location = new System.Drawing.Point(10, 16);
			this._dimensionsTableLayoutPanel.Name = "_dimensionsTableLayoutPanel";
			this._dimensionsTableLayoutPanel.RowCount = 3;
			this._dimensionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._dimensionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._dimensionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._dimensionsTableLayoutPanel.Size = new System.Drawing.Size(255, 56);
			this._dimensionsTableLayoutPanel.TabIndex = 0;
			// 
			// _formatTableLayoutPanel
			// 
			this._formatTableLayoutPanel.ColumnCount = 3;
			this._formatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
			this._formatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._formatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._formatTableLayoutPanel.Controls.Add(this._borderLabel, 0, 0);
			this._formatTableLayoutPanel.Controls.Add(this._widthNumericUpDown, 1, 3);
			this._formatTableLayoutPanel.Controls.Add(this._borderNumericUpDown, 1, 0);
			this._formatTableLayoutPanel.Controls.Add(this._cellSpacingNumericUpDown, 1, 2);
			this._formatTableLayoutPanel.Controls.Add(this._widthLabel, 0, 3);
			this._formatTableLayoutPanel.Controls.Add(this._cellPaddingNumericUpDown, 1, 1);
			this._formatTableLayoutPanel.Controls.Add(this._cellPaddingLabel, 0, 1);
			this._formatTableLayoutPanel.Controls.Add(this._cellSpacingLabel, 0, 2);
			this._formatTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._formatTableLayoutPanel.Location = new System.Drawing.Point(10, 16);
			this._formatTableLayoutPanel.Name = "_formatTableLayoutPanel";
			this._formatTableLayoutPanel.RowCount = 5;
			this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._formatTableLayoutPanel.Size = new System.Drawing.Size(255, 114);
			this._formatTableLayoutPanel.TabIndex = 0;
			// 
			// TableSettingsForm
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(284, 261);
			this.ControlBox = false;
			this.Controls.Add(this._mainTableLayoutPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "TableSettingsForm";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Table Settings";
			this.fraFormat.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._widthNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._borderNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._cellPaddingNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._cellSpacingNumericUpDown)).EndInit();
			this._dimensionsGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._rowCountNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._columnCountNumericUpDown)).EndInit();
			this._mainTableLayoutPanel.ResumeLayout(false);
			this._mainTableLayoutPanel.PerformLayout();
			this._dimensionsTableLayoutPanel.ResumeLayout(false);
			this._dimensionsTableLayoutPanel.PerformLayout();
			this._formatTableLayoutPanel.ResumeLayout(false);
			this._formatTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);

        }
		#endregion
	}

    #endregion

}
