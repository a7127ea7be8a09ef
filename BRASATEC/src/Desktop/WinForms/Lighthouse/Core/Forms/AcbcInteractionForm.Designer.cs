namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class AcbcInteractionForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this._addButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._attribute1ComboBox = new System.Windows.Forms.ComboBox();
            this._attribute2ComboBox = new System.Windows.Forms.ComboBox();
            this._interactsWithLabel = new System.Windows.Forms.Label();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _addButton
            // 
            this._addButton.Location = new System.Drawing.Point(280, 98);
            this._addButton.Name = "_addButton";
            this._addButton.Size = new System.Drawing.Size(89, 25);
            this._addButton.TabIndex = 3;
            this._addButton.Text = "&Add";
            this._addButton.UseVisualStyleBackColor = true;
            this._addButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(375, 98);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 4;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _attribute1ComboBox
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._attribute1ComboBox, 3);
            this._attribute1ComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._attribute1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._attribute1ComboBox.Location = new System.Drawing.Point(3, 3);
            this._attribute1ComboBox.Name = "_attribute1ComboBox";
            this._attribute1ComboBox.Size = new System.Drawing.Size(468, 21);
            this._attribute1ComboBox.TabIndex = 0;
            // 
            // _attribute2ComboBox
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._attribute2ComboBox, 3);
            this._attribute2ComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._attribute2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._attribute2ComboBox.Location = new System.Drawing.Point(3, 53);
            this._attribute2ComboBox.Name = "_attribute2ComboBox";
            this._attribute2ComboBox.Size = new System.Drawing.Size(468, 21);
            this._attribute2ComboBox.TabIndex = 2;
            // 
            // _interactsWithLabel
            // 
            this._interactsWithLabel.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._interactsWithLabel, 3);
            this._interactsWithLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._interactsWithLabel.Location = new System.Drawing.Point(3, 32);
            this._interactsWithLabel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this._interactsWithLabel.Name = "_interactsWithLabel";
            this._interactsWithLabel.Size = new System.Drawing.Size(468, 13);
            this._interactsWithLabel.TabIndex = 1;
            this._interactsWithLabel.Text = "Interacts With";
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 3;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._attribute1ComboBox, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 2, 4);
            this._mainTableLayoutPanel.Controls.Add(this._addButton, 1, 4);
            this._mainTableLayoutPanel.Controls.Add(this._interactsWithLabel, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._attribute2ComboBox, 0, 2);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 5;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(474, 126);
            this._mainTableLayoutPanel.TabIndex = 5;
            // 
            // AcbcInteractionForm
            // 
            this.AcceptButton = this._addButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(484, 136);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AcbcInteractionForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Interaction";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AcbcInteractionForm_HelpRequested);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button _addButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.ComboBox _attribute1ComboBox;
        private System.Windows.Forms.ComboBox _attribute2ComboBox;
        private System.Windows.Forms.Label _interactsWithLabel;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
    }
}
