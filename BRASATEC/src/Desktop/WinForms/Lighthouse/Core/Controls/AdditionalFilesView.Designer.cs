namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls {
    partial class AdditionalFilesView {
        private System.ComponentModel.IContainer components;  
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._headerTextLabel = new System.Windows.Forms.Label();
            this._instructionTextLabel = new System.Windows.Forms.Label();
            this._optionsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this._footerTextLabel = new System.Windows.Forms.Label();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 1;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this._headerTextLabel, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._instructionTextLabel, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._optionsCheckedListBox, 0, 2);
            this._mainTableLayoutPanel.Controls.Add(this._footerTextLabel, 0, 3);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 4;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(500, 500);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // _headerTextLabel
            // 
            this._headerTextLabel.AutoSize = true;
            this._headerTextLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._headerTextLabel.Location = new System.Drawing.Point(3, 0);
            this._headerTextLabel.Name = "_headerTextLabel";
            this._headerTextLabel.Size = new System.Drawing.Size(494, 13);
            this._headerTextLabel.TabIndex = 0;
            this._headerTextLabel.Text = "This is the header text";
            // 
            // _instructionTextLabel
            // 
            this._instructionTextLabel.AutoSize = true;
            this._instructionTextLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._instructionTextLabel.Location = new System.Drawing.Point(3, 23);
            this._instructionTextLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this._instructionTextLabel.Name = "_instructionTextLabel";
            this._instructionTextLabel.Size = new System.Drawing.Size(494, 13);
            this._instructionTextLabel.TabIndex = 1;
            this._instructionTextLabel.Text = "Check any files below to save the additional information to the analysis folder:";
            // 
            // _optionsCheckedListBox
            // 
            this._optionsCheckedListBox.CheckOnClick = true;
            this._optionsCheckedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._optionsCheckedListBox.FormattingEnabled = true;
            this._optionsCheckedListBox.Location = new System.Drawing.Point(3, 46);
            this._optionsCheckedListBox.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._optionsCheckedListBox.Name = "_optionsCheckedListBox";
            this._optionsCheckedListBox.Size = new System.Drawing.Size(494, 409);
            this._optionsCheckedListBox.TabIndex = 2;
            // 
            // _footerTextLabel
            // 
            this._footerTextLabel.AutoSize = true;
            this._footerTextLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._footerTextLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._footerTextLabel.Location = new System.Drawing.Point(3, 468);
            this._footerTextLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this._footerTextLabel.Name = "_footerTextLabel";
            this._footerTextLabel.Size = new System.Drawing.Size(494, 32);
            this._footerTextLabel.TabIndex = 3;
            this._footerTextLabel.Text = "(If you don\'t select any of these files, the information will not be available lat" +
    "er for export.)";
            // 
            // AdditionalFilesView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Name = "AdditionalFilesView";
            this.Size = new System.Drawing.Size(500, 500);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.Label _headerTextLabel;
        private System.Windows.Forms.Label _instructionTextLabel;
        private System.Windows.Forms.CheckedListBox _optionsCheckedListBox;
        private System.Windows.Forms.Label _footerTextLabel;
    }
}
