namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class CvaConstraintsUserControl
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>Clean up any resources being used.</summary>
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

        /// <summary>Required method for Designer support.</summary>
        private void InitializeComponent()
        {
            this._useConstraintsCheckBox = new System.Windows.Forms.CheckBox();
            this._deleteAllConstraintsButton = new System.Windows.Forms.Button();
            this._addConstraintButton = new System.Windows.Forms.Button();
            this._deleteConstraintButton = new System.Windows.Forms.Button();
            this._constraintsListView = new System.Windows.Forms.ListView();
            this._constraintColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._useCustomConstraintsRadioButton = new System.Windows.Forms.RadioButton();
            this._useRankOrdersAsConstraintsRadioButton = new System.Windows.Forms.RadioButton();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._tableLayoutPanel.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _useConstraintsCheckBox
            // 
            this._useConstraintsCheckBox.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._useConstraintsCheckBox, 3);
            this._useConstraintsCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._useConstraintsCheckBox.Location = new System.Drawing.Point(3, 3);
            this._useConstraintsCheckBox.Name = "_useConstraintsCheckBox";
            this._useConstraintsCheckBox.Size = new System.Drawing.Size(594, 17);
            this._useConstraintsCheckBox.TabIndex = 0;
            this._useConstraintsCheckBox.Text = "Use Constraints";
            this._useConstraintsCheckBox.UseVisualStyleBackColor = true;
            this._useConstraintsCheckBox.CheckedChanged += new System.EventHandler(this.UseConstraintsCheckBox_CheckedChanged);
            // 
            // _deleteAllConstraintsButton
            // 
            this._deleteAllConstraintsButton.Location = new System.Drawing.Point(177, 3);
            this._deleteAllConstraintsButton.Name = "_deleteAllConstraintsButton";
            this._deleteAllConstraintsButton.Size = new System.Drawing.Size(89, 25);
            this._deleteAllConstraintsButton.TabIndex = 2;
            this._deleteAllConstraintsButton.Text = "Delete All";
            this._deleteAllConstraintsButton.UseVisualStyleBackColor = true;
            this._deleteAllConstraintsButton.Click += new System.EventHandler(this.DeleteAllConstraintsButton_Click);
            // 
            // _addConstraintButton
            // 
            this._addConstraintButton.Location = new System.Drawing.Point(3, 3);
            this._addConstraintButton.Name = "_addConstraintButton";
            this._addConstraintButton.Size = new System.Drawing.Size(81, 25);
            this._addConstraintButton.TabIndex = 0;
            this._addConstraintButton.Text = "&Add...";
            this._addConstraintButton.UseVisualStyleBackColor = true;
            this._addConstraintButton.Click += new System.EventHandler(this.AddConstraintButton_Click);
            // 
            // _deleteConstraintButton
            // 
            this._deleteConstraintButton.Location = new System.Drawing.Point(90, 3);
            this._deleteConstraintButton.Name = "_deleteConstraintButton";
            this._deleteConstraintButton.Size = new System.Drawing.Size(81, 25);
            this._deleteConstraintButton.TabIndex = 1;
            this._deleteConstraintButton.Text = "&Delete";
            this._deleteConstraintButton.UseVisualStyleBackColor = true;
            this._deleteConstraintButton.Click += new System.EventHandler(this.DeleteConstraintButton_Click);
            // 
            // _constraintsListView
            // 
            this._constraintsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._constraintColumnHeader});
            this._constraintsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._constraintsListView.FullRowSelect = true;
            this._constraintsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._constraintsListView.HideSelection = false;
            this._constraintsListView.Location = new System.Drawing.Point(43, 72);
            this._constraintsListView.Name = "_constraintsListView";
            this._constraintsListView.Size = new System.Drawing.Size(554, 288);
            this._constraintsListView.TabIndex = 3;
            this._constraintsListView.UseCompatibleStateImageBehavior = false;
            this._constraintsListView.View = System.Windows.Forms.View.Details;
            // 
            // _useCustomConstraintsRadioButton
            // 
            this._useCustomConstraintsRadioButton.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._useCustomConstraintsRadioButton, 2);
            this._useCustomConstraintsRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._useCustomConstraintsRadioButton.Location = new System.Drawing.Point(23, 49);
            this._useCustomConstraintsRadioButton.Name = "_useCustomConstraintsRadioButton";
            this._useCustomConstraintsRadioButton.Size = new System.Drawing.Size(574, 17);
            this._useCustomConstraintsRadioButton.TabIndex = 2;
            this._useCustomConstraintsRadioButton.TabStop = true;
            this._useCustomConstraintsRadioButton.Text = "Custom Constraints";
            this._useCustomConstraintsRadioButton.UseVisualStyleBackColor = true;
            this._useCustomConstraintsRadioButton.CheckedChanged += new System.EventHandler(this.UseCustomConstraintsRadioButton_CheckedChanged);
            // 
            // _useRankOrdersAsConstraintsRadioButton
            // 
            this._useRankOrdersAsConstraintsRadioButton.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._useRankOrdersAsConstraintsRadioButton, 2);
            this._useRankOrdersAsConstraintsRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._useRankOrdersAsConstraintsRadioButton.Location = new System.Drawing.Point(23, 26);
            this._useRankOrdersAsConstraintsRadioButton.Name = "_useRankOrdersAsConstraintsRadioButton";
            this._useRankOrdersAsConstraintsRadioButton.Size = new System.Drawing.Size(574, 17);
            this._useRankOrdersAsConstraintsRadioButton.TabIndex = 1;
            this._useRankOrdersAsConstraintsRadioButton.TabStop = true;
            this._useRankOrdersAsConstraintsRadioButton.Text = "Constrain to the a priori rankings pre-specified on the Attributes dialog";
            this._useRankOrdersAsConstraintsRadioButton.UseVisualStyleBackColor = true;
            this._useRankOrdersAsConstraintsRadioButton.CheckedChanged += new System.EventHandler(this.UseRankOrdersAsConstraintsRadioButton_CheckedChanged);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._useConstraintsCheckBox, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._constraintsListView, 2, 3);
            this._tableLayoutPanel.Controls.Add(this._useRankOrdersAsConstraintsRadioButton, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._useCustomConstraintsRadioButton, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._flowLayoutPanel, 2, 4);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 5;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.Size = new System.Drawing.Size(600, 400);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.AutoSize = true;
            this._flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._flowLayoutPanel.Controls.Add(this._addConstraintButton);
            this._flowLayoutPanel.Controls.Add(this._deleteConstraintButton);
            this._flowLayoutPanel.Controls.Add(this._deleteAllConstraintsButton);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.Location = new System.Drawing.Point(43, 366);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(554, 31);
            this._flowLayoutPanel.TabIndex = 4;
            // 
            // CvaConstraintsUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "CvaConstraintsUserControl";
            this.Size = new System.Drawing.Size(600, 400);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckBox _useConstraintsCheckBox;
        private System.Windows.Forms.Button _deleteAllConstraintsButton;
        private System.Windows.Forms.Button _addConstraintButton;
        private System.Windows.Forms.Button _deleteConstraintButton;
        private System.Windows.Forms.ListView _constraintsListView;
        private System.Windows.Forms.ColumnHeader _constraintColumnHeader;
        private System.Windows.Forms.RadioButton _useCustomConstraintsRadioButton;
        private System.Windows.Forms.RadioButton _useRankOrdersAsConstraintsRadioButton;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
    }
}
