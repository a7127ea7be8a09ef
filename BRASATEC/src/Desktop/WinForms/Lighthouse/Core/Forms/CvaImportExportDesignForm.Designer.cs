namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
  partial class CvaImportExportDesignForm
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ToolTip _toolTip;
    private System.Windows.Forms.Button _exportDesignButton;
    private System.Windows.Forms.GroupBox _exportDesignGroupBox;
    private System.Windows.Forms.Button _importDesignButton;
    private System.Windows.Forms.CheckBox _ignoreFirstRowCheckBox;
    private System.Windows.Forms.GroupBox _importDesignGroupBox;
    private System.Windows.Forms.Button _helpButton;
    private System.Windows.Forms.Button _closeButton;
    private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._toolTip = new System.Windows.Forms.ToolTip(this.components);
      this._helpButton = new System.Windows.Forms.Button();
      this._exportDesignGroupBox = new System.Windows.Forms.GroupBox();
      this._exportDesignButton = new System.Windows.Forms.Button();
      this._importDesignGroupBox = new System.Windows.Forms.GroupBox();
      this._importDesignButton = new System.Windows.Forms.Button();
      this._ignoreFirstRowCheckBox = new System.Windows.Forms.CheckBox();
      this._closeButton = new System.Windows.Forms.Button();
      this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this._exportDesignGroupBox.SuspendLayout();
      this._importDesignGroupBox.SuspendLayout();
      this._mainTableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _helpButton
      // 
      this._helpButton.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
      this._helpButton.Location = new System.Drawing.Point(3, 168);
      this._helpButton.Name = "_helpButton";
      this._helpButton.Size = new System.Drawing.Size(25, 25);
      this._helpButton.TabIndex = 2;
      this._toolTip.SetToolTip(this._helpButton, "Help");
      this._helpButton.UseVisualStyleBackColor = true;
      this._helpButton.Click += new System.EventHandler(this.HelpButton_Click);
      // 
      // _exportDesignGroupBox
      // 
      this._exportDesignGroupBox.AutoSize = true;
      this._exportDesignGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._mainTableLayoutPanel.SetColumnSpan(this._exportDesignGroupBox, 3);
      this._exportDesignGroupBox.Controls.Add(this._exportDesignButton);
      this._exportDesignGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._exportDesignGroupBox.Location = new System.Drawing.Point(3, 95);
      this._exportDesignGroupBox.Name = "_exportDesignGroupBox";
      this._exportDesignGroupBox.Padding = new System.Windows.Forms.Padding(10, 3, 3, 3);
      this._exportDesignGroupBox.Size = new System.Drawing.Size(468, 63);
      this._exportDesignGroupBox.TabIndex = 1;
      this._exportDesignGroupBox.TabStop = false;
      this._exportDesignGroupBox.Text = "Export Design";
      // 
      // _exportDesignButton
      // 
      this._exportDesignButton.Location = new System.Drawing.Point(13, 19);
      this._exportDesignButton.Name = "_exportDesignButton";
      this._exportDesignButton.Size = new System.Drawing.Size(113, 25);
      this._exportDesignButton.TabIndex = 0;
      this._exportDesignButton.Text = "Export Design...";
      this._exportDesignButton.UseVisualStyleBackColor = true;
      this._exportDesignButton.Click += new System.EventHandler(this.ExportDesignButton_Click);
      // 
      // _importDesignGroupBox
      // 
      this._importDesignGroupBox.AutoSize = true;
      this._importDesignGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._mainTableLayoutPanel.SetColumnSpan(this._importDesignGroupBox, 3);
      this._importDesignGroupBox.Controls.Add(this._importDesignButton);
      this._importDesignGroupBox.Controls.Add(this._ignoreFirstRowCheckBox);
      this._importDesignGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._importDesignGroupBox.Location = new System.Drawing.Point(3, 3);
      this._importDesignGroupBox.Name = "_importDesignGroupBox";
      this._importDesignGroupBox.Padding = new System.Windows.Forms.Padding(10, 3, 3, 3);
      this._importDesignGroupBox.Size = new System.Drawing.Size(468, 86);
      this._importDesignGroupBox.TabIndex = 0;
      this._importDesignGroupBox.TabStop = false;
      this._importDesignGroupBox.Text = "Import Design";
      // 
      // _importDesignButton
      // 
      this._importDesignButton.Location = new System.Drawing.Point(13, 19);
      this._importDesignButton.Name = "_importDesignButton";
      this._importDesignButton.Size = new System.Drawing.Size(113, 25);
      this._importDesignButton.TabIndex = 0;
      this._importDesignButton.Text = "Import Design...";
      this._importDesignButton.UseVisualStyleBackColor = true;
      this._importDesignButton.Click += new System.EventHandler(this.ImportDesignButton_Click);
      // 
      // _ignoreFirstRowCheckBox
      // 
      this._ignoreFirstRowCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._ignoreFirstRowCheckBox.Checked = true;
      this._ignoreFirstRowCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this._ignoreFirstRowCheckBox.Location = new System.Drawing.Point(13, 50);
      this._ignoreFirstRowCheckBox.Name = "_ignoreFirstRowCheckBox";
      this._ignoreFirstRowCheckBox.Size = new System.Drawing.Size(455, 17);
      this._ignoreFirstRowCheckBox.TabIndex = 1;
      this._ignoreFirstRowCheckBox.Text = "First row contains column headers (these will be ignored)";
      this._ignoreFirstRowCheckBox.UseVisualStyleBackColor = true;
      // 
      // _closeButton
      // 
      this._closeButton.Location = new System.Drawing.Point(383, 168);
      this._closeButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
      this._closeButton.Name = "_closeButton";
      this._closeButton.Size = new System.Drawing.Size(81, 25);
      this._closeButton.TabIndex = 3;
      this._closeButton.Text = "&Close";
      this._closeButton.UseVisualStyleBackColor = true;
      this._closeButton.Click += new System.EventHandler(this.CloseButton_Click);
      // 
      // _mainTableLayoutPanel
      // 
      this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
      this._mainTableLayoutPanel.ColumnCount = 3;
      this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._mainTableLayoutPanel.Controls.Add(this._helpButton, 0, 3);
      this._mainTableLayoutPanel.Controls.Add(this._exportDesignGroupBox, 0, 1);
      this._mainTableLayoutPanel.Controls.Add(this._closeButton, 2, 3);
      this._mainTableLayoutPanel.Controls.Add(this._importDesignGroupBox, 0, 0);
      this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
      this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
      this._mainTableLayoutPanel.RowCount = 4;
      this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._mainTableLayoutPanel.Size = new System.Drawing.Size(474, 196);
      this._mainTableLayoutPanel.TabIndex = 0;
      // 
      // CvaImportExportDesignForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(484, 206);
      this.ControlBox = false;
      this.Controls.Add(this._mainTableLayoutPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "CvaImportExportDesignForm";
      this.Padding = new System.Windows.Forms.Padding(5);
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Import / Export CVA Design";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CvaImportExportDesignForm_HelpRequested);
      this._exportDesignGroupBox.ResumeLayout(false);
      this._importDesignGroupBox.ResumeLayout(false);
      this._mainTableLayoutPanel.ResumeLayout(false);
      this._mainTableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
