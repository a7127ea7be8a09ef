namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

partial class DuplicateRespondentsForm
{
	private System.ComponentModel.IContainer? components = null;
	private System.Windows.Forms.PictureBox _warningPictureBox;
	private System.Windows.Forms.Label _duplicateWarningLabel;
	private System.Windows.Forms.Label _actionLabel;
	private System.Windows.Forms.CheckBox _applyAllCheckBox;
	private System.Windows.Forms.Button _cancelButton;
	private System.Windows.Forms.RadioButton _overwriteRadioButton;
	private System.Windows.Forms.RadioButton _accumulateRadioButton;
	private System.Windows.Forms.RadioButton _combineRadioButton;
	private System.Windows.Forms.RadioButton _skipRadioButton;
	private System.Windows.Forms.Button _okButton;
	private FarPoint.Win.Spread.FpSpread _duplicatesSpread;
	private FarPoint.Win.Spread.SheetView _duplicatesSpread_Sheet;
	private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SPC1014:KnownSuppressions", Justification = "Strictly for .NET designer generated code.")]
	protected override void Dispose(bool disposing)
	{
		if (disposing && components is not null)
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SPC1014:KnownSuppressions", Justification = "Strictly for .NET designer generated code.")]
	private void InitializeComponent()
	{
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(DuplicateRespondentsForm));
		this._warningPictureBox = new System.Windows.Forms.PictureBox();
		this._duplicateWarningLabel = new System.Windows.Forms.Label();
		this._actionLabel = new System.Windows.Forms.Label();
		this._applyAllCheckBox = new System.Windows.Forms.CheckBox();
		this._cancelButton = new System.Windows.Forms.Button();
		this._overwriteRadioButton = new System.Windows.Forms.RadioButton();
		this._accumulateRadioButton = new System.Windows.Forms.RadioButton();
		this._combineRadioButton = new System.Windows.Forms.RadioButton();
		this._skipRadioButton = new System.Windows.Forms.RadioButton();
		this._okButton = new System.Windows.Forms.Button();
		this._duplicatesSpread = new FarPoint.Win.Spread.FpSpread();
		this._duplicatesSpread_Sheet = new FarPoint.Win.Spread.SheetView();
		this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();

		((System.ComponentModel.ISupportInitialize)this._warningPictureBox).BeginInit();
		((System.ComponentModel.ISupportInitialize)this._duplicatesSpread).BeginInit();
		((System.ComponentModel.ISupportInitialize)this._duplicatesSpread_Sheet).BeginInit();
		this._tableLayoutPanel.SuspendLayout();
		this.SuspendLayout();

		this._warningPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
		this._warningPictureBox.Image = ((System.Drawing.Image)resources.GetObject("_warningPictureBox.Image"));
		this._warningPictureBox.Location = new System.Drawing.Point(3, 3);
		this._warningPictureBox.Name = "_warningPictureBox";
		this._warningPictureBox.Size = new System.Drawing.Size(24, 24);
		this._warningPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
		this._warningPictureBox.TabIndex = 1;
		this._warningPictureBox.TabStop = false;
		// 
		// _duplicateWarningLabel
		// 
		this._duplicateWarningLabel.AutoSize = true;
		this._tableLayoutPanel.SetColumnSpan(this._duplicateWarningLabel, 3);
		this._duplicateWarningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
		this._duplicateWarningLabel.Location = new System.Drawing.Point(33, 0);
		this._duplicateWarningLabel.Name = "_duplicateWarningLabel";
		this._duplicateWarningLabel.Size = new System.Drawing.Size(538, 30);
		this._duplicateWarningLabel.TabIndex = 0;
		this._duplicateWarningLabel.Text = "Text";
		this._duplicateWarningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// _actionLabel
		// 
		this._actionLabel.AutoSize = true;
		this._tableLayoutPanel.SetColumnSpan(this._actionLabel, 4);
		this._actionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
		this._actionLabel.Location = new System.Drawing.Point(3, 233);
		this._actionLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
		this._actionLabel.Name = "_actionLabel";
		this._actionLabel.Size = new System.Drawing.Size(568, 13);
		this._actionLabel.TabIndex = 2;
		this._actionLabel.Text = "What action would you like to take for this respondent?";
		this._actionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// _applyAllCheckBox
		// 
		this._applyAllCheckBox.AutoSize = true;
		this._tableLayoutPanel.SetColumnSpan(this._applyAllCheckBox, 2);
		this._applyAllCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
		this._applyAllCheckBox.Location = new System.Drawing.Point(3, 348);
		this._applyAllCheckBox.Name = "_applyAllCheckBox";
		this._applyAllCheckBox.Size = new System.Drawing.Size(407, 23);
		this._applyAllCheckBox.TabIndex = 7;
		this._applyAllCheckBox.Text = "Apply the same action to all duplicate respondents";
		this._applyAllCheckBox.UseVisualStyleBackColor = true;
		// 
		// _cancelButton
		// 
		this._cancelButton.Dock = System.Windows.Forms.DockStyle.Fill;
		this._cancelButton.Location = new System.Drawing.Point(496, 348);
		this._cancelButton.Name = "_cancelButton";
		this._cancelButton.Size = new System.Drawing.Size(75, 23);
		this._cancelButton.TabIndex = 9;
		this._cancelButton.Text = "Quit";
		this._cancelButton.UseVisualStyleBackColor = true;
		this._cancelButton.Click += new System.EventHandler(CancelButton_Click);
		// 
		// _overwriteRadioButton
		// 
		this._overwriteRadioButton.AutoSize = true;
		this._tableLayoutPanel.SetColumnSpan(this._overwriteRadioButton, 4);
		this._overwriteRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
		this._overwriteRadioButton.Location = new System.Drawing.Point(20, 249);
		this._overwriteRadioButton.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
		this._overwriteRadioButton.Name = "_overwriteRadioButton";
		this._overwriteRadioButton.Size = new System.Drawing.Size(551, 17);
		this._overwriteRadioButton.TabIndex = 3;
		this._overwriteRadioButton.TabStop = true;
		this._overwriteRadioButton.Text = "Overwrite existing respondent data with new respondent data";
		this._overwriteRadioButton.UseVisualStyleBackColor = true;
		// 
		// _accumulateRadioButton
		// 
		this._accumulateRadioButton.AutoSize = true;
		this._tableLayoutPanel.SetColumnSpan(this._accumulateRadioButton, 4);
		this._accumulateRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
		this._accumulateRadioButton.Location = new System.Drawing.Point(20, 272);
		this._accumulateRadioButton.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
		this._accumulateRadioButton.Name = "_accumulateRadioButton";
		this._accumulateRadioButton.Size = new System.Drawing.Size(551, 17);
		this._accumulateRadioButton.TabIndex = 4;
		this._accumulateRadioButton.TabStop = true;
		this._accumulateRadioButton.Text = "Accumulate respondent with new respondent number";
		this._accumulateRadioButton.UseVisualStyleBackColor = true;
		// 
		// _combineRadioButton
		// 
		this._combineRadioButton.AutoSize = true;
		this._tableLayoutPanel.SetColumnSpan(this._combineRadioButton, 4);
		this._combineRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
		this._combineRadioButton.Location = new System.Drawing.Point(20, 295);
		this._combineRadioButton.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
		this._combineRadioButton.Name = "_combineRadioButton";
		this._combineRadioButton.Size = new System.Drawing.Size(551, 17);
		this._combineRadioButton.TabIndex = 5;
		this._combineRadioButton.TabStop = true;
		this._combineRadioButton.Text = "Combine existing respondent data with new respondent data";
		this._combineRadioButton.UseVisualStyleBackColor = true;
		// 
		// _skipRadioButton
		// 
		this._skipRadioButton.AutoSize = true;
		this._tableLayoutPanel.SetColumnSpan(this._skipRadioButton, 4);
		this._skipRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
		this._skipRadioButton.Location = new System.Drawing.Point(20, 318);
		this._skipRadioButton.Margin = new System.Windows.Forms.Padding(20, 3, 3, 10);
		this._skipRadioButton.Name = "_skipRadioButton";
		this._skipRadioButton.Size = new System.Drawing.Size(551, 17);
		this._skipRadioButton.TabIndex = 6;
		this._skipRadioButton.TabStop = true;
		this._skipRadioButton.Text = "Skip this respondent";
		this._skipRadioButton.UseVisualStyleBackColor = true;
		// 
		// _okButton
		// 
		this._okButton.Dock = System.Windows.Forms.DockStyle.Fill;
		this._okButton.Location = new System.Drawing.Point(416, 348);
		this._okButton.Name = "_okButton";
		this._okButton.Size = new System.Drawing.Size(74, 23);
		this._okButton.TabIndex = 8;
		this._okButton.Text = "Continue";
		this._okButton.UseVisualStyleBackColor = true;
		this._okButton.Click += new System.EventHandler(OkButton_Click);
		// 
		// _duplicatesSpread
		// 
		this._duplicatesSpread.AccessibleDescription = "dgvDuplicates, Sheet";
		this._tableLayoutPanel.SetColumnSpan(this._duplicatesSpread, 4);
		this._duplicatesSpread.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
		this._duplicatesSpread.Dock = System.Windows.Forms.DockStyle.Fill;
		this._duplicatesSpread.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
		this._duplicatesSpread.Location = new System.Drawing.Point(3, 33);
		this._duplicatesSpread.Name = "_duplicatesSpread";
		this._duplicatesSpread.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
		this._duplicatesSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
			this._duplicatesSpread_Sheet});
		this._duplicatesSpread.Size = new System.Drawing.Size(568, 187);
		this._duplicatesSpread.TabIndex = 1;
		this._duplicatesSpread.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;

		this._duplicatesSpread_Sheet.Reset();
		this._duplicatesSpread_Sheet.SheetName = "Sheet";
		this._duplicatesSpread_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
		this._duplicatesSpread_Sheet.ColumnCount = 0;
		this._duplicatesSpread_Sheet.RowCount = 0;
		this._duplicatesSpread_Sheet.ActiveColumnIndex = -1;
		this._duplicatesSpread_Sheet.ActiveRowIndex = -1;
		this._duplicatesSpread_Sheet.RowHeader.Visible = false;
		this._duplicatesSpread_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.Default;
		// 
		// _tableLayoutPanel
		// 
		this._tableLayoutPanel.ColumnCount = 4;
		this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this._tableLayoutPanel.Controls.Add(this._warningPictureBox, 0, 0);
		this._tableLayoutPanel.Controls.Add(this._skipRadioButton, 0, 6);
		this._tableLayoutPanel.Controls.Add(this._okButton, 2, 7);
		this._tableLayoutPanel.Controls.Add(this._combineRadioButton, 0, 5);
		this._tableLayoutPanel.Controls.Add(this._duplicatesSpread, 0, 1);
		this._tableLayoutPanel.Controls.Add(this._accumulateRadioButton, 0, 4);
		this._tableLayoutPanel.Controls.Add(this._duplicateWarningLabel, 1, 0);
		this._tableLayoutPanel.Controls.Add(this._actionLabel, 0, 2);
		this._tableLayoutPanel.Controls.Add(this._applyAllCheckBox, 0, 7);
		this._tableLayoutPanel.Controls.Add(this._cancelButton, 3, 7);
		this._tableLayoutPanel.Controls.Add(this._overwriteRadioButton, 0, 3);
		this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this._tableLayoutPanel.Location = new System.Drawing.Point(5, 5);
		this._tableLayoutPanel.Name = "_tableLayoutPanel";
		this._tableLayoutPanel.RowCount = 8;
		this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this._tableLayoutPanel.Size = new System.Drawing.Size(574, 374);
		this._tableLayoutPanel.TabIndex = 0;

		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		this.ClientSize = new System.Drawing.Size(584, 384);
		this.ControlBox = false;
		this.Controls.Add(_tableLayoutPanel);
		this.KeyPreview = true;
		this.MinimumSize = new System.Drawing.Size(600, 400);
		this.Name = "DuplicateRespondentsForm";
		this.Padding = new System.Windows.Forms.Padding(5);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Duplicate Respondents";

		((System.ComponentModel.ISupportInitialize)this._warningPictureBox).EndInit();
		((System.ComponentModel.ISupportInitialize)this._duplicatesSpread).EndInit();
		((System.ComponentModel.ISupportInitialize)this._duplicatesSpread_Sheet).EndInit();
		this._tableLayoutPanel.ResumeLayout(false);
		this._tableLayoutPanel.PerformLayout();
		this.ResumeLayout(false);
	}
}
