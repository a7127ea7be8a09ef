namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

using System.Windows.Forms;
using System.Windows.Forms.Integration;
using ContentAlignment = System.Drawing.ContentAlignment;
using DockStyle = System.Windows.Forms.DockStyle;

partial class ColorPickerView
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip _toolTip;
    private System.Windows.Forms.Label _captionLabel;
    private System.Windows.Forms.Integration.ElementHost _elementHost;
    private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
    private Panel _elementHostPanel;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this._toolTip = new System.Windows.Forms.ToolTip(this.components);
        this._captionLabel = new System.Windows.Forms.Label();
        this._elementHost = new System.Windows.Forms.Integration.ElementHost();
        this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        this._elementHostPanel = new System.Windows.Forms.Panel();
        this._tableLayoutPanel.SuspendLayout();
        this._elementHostPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // _captionLabel
        // 
        this._captionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._captionLabel.Location = new System.Drawing.Point(3, 0);
        this._captionLabel.Name = "_captionLabel";
        this._captionLabel.Size = new System.Drawing.Size(244, 32);
        this._captionLabel.TabIndex = 0;
        this._captionLabel.Text = "Color";
        this._captionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // _elementHost
        // 
        this._elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
        this._elementHost.Location = new System.Drawing.Point(0, 0);
        this._elementHost.Name = "_elementHost";
        this._elementHost.Size = new System.Drawing.Size(50, 32);
        this._elementHost.TabIndex = 1;
        this._elementHost.Visible = false;
        this._elementHost.Child = null;
        // 
        // _tableLayoutPanel
        // 
        this._tableLayoutPanel.ColumnCount = 2;
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
        this._tableLayoutPanel.Controls.Add(this._captionLabel, 0, 0);
        this._tableLayoutPanel.Controls.Add(this._elementHostPanel, 1, 0);
        this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
        this._tableLayoutPanel.Name = "_tableLayoutPanel";
        this._tableLayoutPanel.RowCount = 1;
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._tableLayoutPanel.Size = new System.Drawing.Size(300, 32);
        this._tableLayoutPanel.TabIndex = 2;
        // 
        // _elementHostPanel
        // 
        this._elementHostPanel.AutoSize = true;
        this._elementHostPanel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
        this._elementHostPanel.Controls.Add(this._elementHost);
        this._elementHostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._elementHostPanel.Location = new System.Drawing.Point(250, 0);
        this._elementHostPanel.Margin = new System.Windows.Forms.Padding(0);
        this._elementHostPanel.Name = "_elementHostPanel";
        this._elementHostPanel.Size = new System.Drawing.Size(50, 32);
        this._elementHostPanel.TabIndex = 2;
        // 
        // ColorPickerView
        // 
        this.AutoSize = true;
        this.Controls.Add(this._tableLayoutPanel);
        this.MaximumSize = new System.Drawing.Size(800, 26);
        this.MinimumSize = new System.Drawing.Size(100, 26);
        this.Name = "ColorPickerView";
        this.Size = new System.Drawing.Size(300, 26);
        this._tableLayoutPanel.ResumeLayout(false);
        this._tableLayoutPanel.PerformLayout();
        this._elementHostPanel.ResumeLayout(false);
        this.ResumeLayout(false);

    }
}
