namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class MaxDiffIncludedSetsView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._checkAllButton = new System.Windows.Forms.Button();
            this._uncheckAllButton = new System.Windows.Forms.Button();
            this._tasksToIncludeCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this._introLabel = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _checkAllButton
            // 
            this._checkAllButton.Location = new System.Drawing.Point(3, 272);
            this._checkAllButton.Name = "_checkAllButton";
            this._checkAllButton.Size = new System.Drawing.Size(89, 25);
            this._checkAllButton.TabIndex = 2;
            this._checkAllButton.Text = "Check All";
            this._checkAllButton.UseVisualStyleBackColor = true;
            this._checkAllButton.Click += new System.EventHandler(this.CheckAllButton_Click);
            // 
            // _uncheckAllButton
            // 
            this._uncheckAllButton.Location = new System.Drawing.Point(98, 272);
            this._uncheckAllButton.Name = "_uncheckAllButton";
            this._uncheckAllButton.Size = new System.Drawing.Size(89, 25);
            this._uncheckAllButton.TabIndex = 3;
            this._uncheckAllButton.Text = "Uncheck All";
            this._uncheckAllButton.UseVisualStyleBackColor = true;
            this._uncheckAllButton.Click += new System.EventHandler(this.UncheckAllButton_Click);
            // 
            // _tasksToIncludeCheckedListBox
            // 
            this._tasksToIncludeCheckedListBox.CheckOnClick = true;
            this._tableLayoutPanel.SetColumnSpan(this._tasksToIncludeCheckedListBox, 2);
            this._tasksToIncludeCheckedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tasksToIncludeCheckedListBox.Location = new System.Drawing.Point(3, 36);
            this._tasksToIncludeCheckedListBox.Margin = new System.Windows.Forms.Padding(3, 10, 3, 10);
            this._tasksToIncludeCheckedListBox.Name = "_tasksToIncludeCheckedListBox";
            this._tasksToIncludeCheckedListBox.Size = new System.Drawing.Size(294, 223);
            this._tasksToIncludeCheckedListBox.TabIndex = 1;
            // 
            // _introLabel
            // 
            this._introLabel.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._introLabel, 2);
            this._introLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._introLabel.Location = new System.Drawing.Point(3, 0);
            this._introLabel.Name = "_introLabel";
            this._introLabel.Size = new System.Drawing.Size(294, 26);
            this._introLabel.TabIndex = 0;
            this._introLabel.Text = "Place a check in the box next to any set to include it in analysis.";
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._introLabel, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._uncheckAllButton, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._checkAllButton, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._tasksToIncludeCheckedListBox, 0, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.Size = new System.Drawing.Size(300, 300);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // MaxDiffIncludedSetsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "MaxDiffIncludedSetsView";
            this.Size = new System.Drawing.Size(300, 300);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button _checkAllButton;
        private System.Windows.Forms.Button _uncheckAllButton;
        private System.Windows.Forms.CheckedListBox _tasksToIncludeCheckedListBox;
        private System.Windows.Forms.Label _introLabel;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
    }
}
