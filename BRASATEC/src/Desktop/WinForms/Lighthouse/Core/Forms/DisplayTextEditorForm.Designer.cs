namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
	partial class DisplayTextEditorForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolTip _toolTip;
		private System.Windows.Forms.Button _editDisplayTextButton;
		private System.Windows.Forms.Button _saveButton;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Label _hitEnterTwiceHintLabel;
		private System.Windows.Forms.Label _displayTextLabel;
		private System.Windows.Forms.Label _internalTextLabel;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _displayTextSyntaxEditor;
		private System.Windows.Forms.TextBox _internalLabelTextBox;
		private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel _footerTableLayoutPanel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayTextEditorForm));
			ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this._editDisplayTextButton = new System.Windows.Forms.Button();
			this._saveButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._hitEnterTwiceHintLabel = new System.Windows.Forms.Label();
			this._displayTextLabel = new System.Windows.Forms.Label();
			this._internalTextLabel = new System.Windows.Forms.Label();
			this._displayTextSyntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._internalLabelTextBox = new System.Windows.Forms.TextBox();
			this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._footerTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._tableLayoutPanel.SuspendLayout();
			this._footerTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _editDisplayTextButton
			// 
			this._editDisplayTextButton.Dock = System.Windows.Forms.DockStyle.Top;
			this._editDisplayTextButton.Image = ((System.Drawing.Image)(resources.GetObject("_editDisplayTextButton.Image")));
			this._editDisplayTextButton.Location = new System.Drawing.Point(574, 21);
			this._editDisplayTextButton.Name = "_editDisplayTextButton";
			this._editDisplayTextButton.Size = new System.Drawing.Size(33, 33);
			this._editDisplayTextButton.TabIndex = 2;
			this._editDisplayTextButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._toolTip.SetToolTip(this._editDisplayTextButton, "Edit Text");
			this._editDisplayTextButton.UseVisualStyleBackColor = true;
			this._editDisplayTextButton.Click += new System.EventHandler(this.EditDisplayTextButton_Click);
			// 
			// _saveButton
			// 
			this._saveButton.Dock = System.Windows.Forms.DockStyle.Top;
			this._saveButton.Location = new System.Drawing.Point(435, 3);
			this._saveButton.Name = "_saveButton";
			this._saveButton.Size = new System.Drawing.Size(80, 23);
			this._saveButton.TabIndex = 1;
			this._saveButton.Text = "&OK";
			this._saveButton.UseVisualStyleBackColor = true;
			this._saveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Dock = System.Windows.Forms.DockStyle.Top;
			this._cancelButton.Location = new System.Drawing.Point(521, 3);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._cancelButton.Size = new System.Drawing.Size(80, 23);
			this._cancelButton.TabIndex = 2;
			this._cancelButton.Text = "&Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			// 
			// _hitEnterTwiceHintLabel
			// 
			this._hitEnterTwiceHintLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._hitEnterTwiceHintLabel.Location = new System.Drawing.Point(3, 0);
			this._hitEnterTwiceHintLabel.Name = "_hitEnterTwiceHintLabel";
			this._hitEnterTwiceHintLabel.Size = new System.Drawing.Size(426, 25);
			this._hitEnterTwiceHintLabel.TabIndex = 0;
			this._hitEnterTwiceHintLabel.Text = "(Hint: Press ENTER twice to add an additional Level.)";
			this._hitEnterTwiceHintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _displayTextLabel
			// 
			this._displayTextLabel.AutoSize = true;
			this._tableLayoutPanel.SetColumnSpan(this._displayTextLabel, 2);
			this._displayTextLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._displayTextLabel.Location = new System.Drawing.Point(3, 0);
			this._displayTextLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			this._displayTextLabel.Name = "_displayTextLabel";
			this._displayTextLabel.Size = new System.Drawing.Size(604, 13);
			this._displayTextLabel.TabIndex = 0;
			this._displayTextLabel.Text = "Level Display Text (shown to respondents during the survey)";
			// 
			// _internalTextLabel
			// 
			this._internalTextLabel.AutoSize = true;
			this._tableLayoutPanel.SetColumnSpan(this._internalTextLabel, 2);
			this._internalTextLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._internalTextLabel.Location = new System.Drawing.Point(3, 245);
			this._internalTextLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 5);
			this._internalTextLabel.Name = "_internalTextLabel";
			this._internalTextLabel.Size = new System.Drawing.Size(604, 13);
			this._internalTextLabel.TabIndex = 3;
			this._internalTextLabel.Text = "Internal Label (optional - used in program settings and export)";
			// 
			// _displayTextSyntaxEditor
			// 
			this._displayTextSyntaxEditor.AcceptsTab = false;
			this._displayTextSyntaxEditor.BracketHighlightingInclusive = true;
			this._displayTextSyntaxEditor.BracketHighlightingVisible = true;
			this._displayTextSyntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._displayTextSyntaxEditor.Document = document1;
			this._displayTextSyntaxEditor.HideSelection = true;
			this._displayTextSyntaxEditor.IndicatorMarginVisible = false;
			this._displayTextSyntaxEditor.Location = new System.Drawing.Point(3, 21);
			this._displayTextSyntaxEditor.Name = "_displayTextSyntaxEditor";
			this._displayTextSyntaxEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Vertical;
			this._displayTextSyntaxEditor.SelectionMarginWidth = 5;
			this._displayTextSyntaxEditor.Size = new System.Drawing.Size(565, 211);
			this._displayTextSyntaxEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._displayTextSyntaxEditor.TabIndex = 1;
			this._displayTextSyntaxEditor.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Word;
			// 
			// _internalLabelTextBox
			// 
			this._internalLabelTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._internalLabelTextBox.Location = new System.Drawing.Point(3, 266);
			this._internalLabelTextBox.Name = "_internalLabelTextBox";
			this._internalLabelTextBox.Size = new System.Drawing.Size(565, 20);
			this._internalLabelTextBox.TabIndex = 4;
			// 
			// _tableLayoutPanel
			// 
			this._tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._tableLayoutPanel.ColumnCount = 2;
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanel.Controls.Add(this._displayTextLabel, 0, 0);
			this._tableLayoutPanel.Controls.Add(this._internalLabelTextBox, 0, 3);
			this._tableLayoutPanel.Controls.Add(this._displayTextSyntaxEditor, 0, 1);
			this._tableLayoutPanel.Controls.Add(this._editDisplayTextButton, 1, 1);
			this._tableLayoutPanel.Controls.Add(this._internalTextLabel, 0, 2);
			this._tableLayoutPanel.Controls.Add(this._footerTableLayoutPanel, 0, 4);
			this._tableLayoutPanel.Location = new System.Drawing.Point(12, 12);
			this._tableLayoutPanel.Name = "_tableLayoutPanel";
			this._tableLayoutPanel.RowCount = 5;
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanel.Size = new System.Drawing.Size(610, 337);
			this._tableLayoutPanel.TabIndex = 0;
			// 
			// _footerTableLayoutPanel
			// 
			this._footerTableLayoutPanel.ColumnCount = 3;
			this._tableLayoutPanel.SetColumnSpan(this._footerTableLayoutPanel, 2);
			this._footerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._footerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._footerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._footerTableLayoutPanel.Controls.Add(this._hitEnterTwiceHintLabel, 0, 0);
			this._footerTableLayoutPanel.Controls.Add(this._cancelButton, 2, 0);
			this._footerTableLayoutPanel.Controls.Add(this._saveButton, 1, 0);
			this._footerTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._footerTableLayoutPanel.Location = new System.Drawing.Point(3, 309);
			this._footerTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this._footerTableLayoutPanel.Name = "_footerTableLayoutPanel";
			this._footerTableLayoutPanel.RowCount = 1;
			this._footerTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._footerTableLayoutPanel.Size = new System.Drawing.Size(604, 25);
			this._footerTableLayoutPanel.TabIndex = 5;
			// 
			// DisplayTextEditorForm
			// 
			this.AcceptButton = this._saveButton;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(634, 361);
			this.ControlBox = false;
			this.Controls.Add(this._tableLayoutPanel);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(650, 400);
			this.Name = "DisplayTextEditorForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Level Text";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DisplayTextEditorForm_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DisplayTextEditorForm_KeyDown);
			this._tableLayoutPanel.ResumeLayout(false);
			this._tableLayoutPanel.PerformLayout();
			this._footerTableLayoutPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
