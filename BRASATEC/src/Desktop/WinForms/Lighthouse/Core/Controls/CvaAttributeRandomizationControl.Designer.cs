namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

using System.Windows.Forms;
using DockStyle = System.Windows.Forms.DockStyle;

partial class CvaAttributeRandomizationControl
{

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ComboBox _randomizationComboBox;
    private System.Windows.Forms.Button _settingsButton;
    private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

    private void InitializeComponent()
    {
        this._randomizationComboBox = new System.Windows.Forms.ComboBox();
        this._settingsButton = new System.Windows.Forms.Button();
        this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        this._tableLayoutPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // _randomizationComboBox
        // 
        this._randomizationComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this._randomizationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this._randomizationComboBox.Items.AddRange(new object[] {
            "No Randomization",
            "Randomize all",
            "Randomize a subset"});
        this._randomizationComboBox.Location = new System.Drawing.Point(3, 5);
        this._randomizationComboBox.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
        this._randomizationComboBox.Name = "_randomizationComboBox";
        this._randomizationComboBox.Size = new System.Drawing.Size(215, 21);
        this._randomizationComboBox.TabIndex = 0;
        this._randomizationComboBox.SelectedIndexChanged += new System.EventHandler(this.RandomizationComboBox_SelectedIndexChanged);
        // 
        // _settingsButton
        // 
        this._settingsButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this._settingsButton.Location = new System.Drawing.Point(224, 3);
        this._settingsButton.Name = "_settingsButton";
        this._settingsButton.Size = new System.Drawing.Size(73, 25);
        this._settingsButton.TabIndex = 1;
        this._settingsButton.Text = "Settings...";
        this._settingsButton.UseVisualStyleBackColor = true;
        this._settingsButton.Click += new System.EventHandler(this.SettingsButton_Click);
        // 
        // _tableLayoutPanel
        // 
        this._tableLayoutPanel.ColumnCount = 2;
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this._tableLayoutPanel.Controls.Add(this._randomizationComboBox, 0, 0);
        this._tableLayoutPanel.Controls.Add(this._settingsButton, 1, 0);
        this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
        this._tableLayoutPanel.Name = "_tableLayoutPanel";
        this._tableLayoutPanel.RowCount = 2;
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._tableLayoutPanel.Size = new System.Drawing.Size(300, 30);
        this._tableLayoutPanel.TabIndex = 0;
        // 
        // CvaAttributeRandomizationControl
        // 
        this.Controls.Add(this._tableLayoutPanel);
        this.Name = "CvaAttributeRandomizationControl";
        this.Size = new System.Drawing.Size(300, 30);
        this._tableLayoutPanel.ResumeLayout(false);
        this.ResumeLayout(false);

    }
}
