using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

public partial class CbcImportExportDesignForm
{
    private IContainer components;
    private ToolTip _toolTip;
    private Button _closeButton;
    private Button _helpButton;
    private CheckBox _exportFixedTasksCheckBox;
    private CheckBox _exportRandomTasksCheckBox;
    private Button _exportDesignButton;
    private GroupBox _exportDesignGroupBox;
    private Button _importDesignButton;
    private CheckBox _importFixedTasksCheckBox;
    private CheckBox _importRandomTasksCheckBox;
    private Label _importNoteLabel;
    private GroupBox _importDesignGroupBox;
    private TableLayoutPanel _mainTableLayoutPanel;
    private TableLayoutPanel _importTableLayoutPanel;
    private TableLayoutPanel _exportTableLayoutPanel;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
        _toolTip = new ToolTip(components);
        _helpButton = new Button();
        _closeButton = new Button();
        _exportDesignGroupBox = new GroupBox();
        _exportTableLayoutPanel = new TableLayoutPanel();
        _exportFixedTasksCheckBox = new CheckBox();
        _exportDesignButton = new Button();
        _exportRandomTasksCheckBox = new CheckBox();
        _importDesignGroupBox = new GroupBox();
        _importTableLayoutPanel = new TableLayoutPanel();
        _importNoteLabel = new Label();
        _importFixedTasksCheckBox = new CheckBox();
        _importDesignButton = new Button();
        _importRandomTasksCheckBox = new CheckBox();
        _mainTableLayoutPanel = new TableLayoutPanel();
        _exportDesignGroupBox.SuspendLayout();
        _exportTableLayoutPanel.SuspendLayout();
        _importDesignGroupBox.SuspendLayout();
        _importTableLayoutPanel.SuspendLayout();
        _mainTableLayoutPanel.SuspendLayout();
        SuspendLayout();
        //
        // _helpButton
        //
        _helpButton.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
        _helpButton.Location = new Point(3, 238);
        _helpButton.Name = "_helpButton";
        _helpButton.Size = new Size(25, 25);
        _helpButton.TabIndex = 2;
        _toolTip.SetToolTip(_helpButton, "Help");
        _helpButton.UseVisualStyleBackColor = true;
        _helpButton.Click += HelpButton_Click;
        //
        // _closeButton
        //
        _closeButton.DialogResult = DialogResult.OK;
        _closeButton.Location = new Point(390, 238);
        _closeButton.Name = "_closeButton";
        _closeButton.Size = new Size(81, 25);
        _closeButton.TabIndex = 3;
        _closeButton.Text = "Close";
        _closeButton.UseVisualStyleBackColor = true;
        //
        // _exportDesignGroupBox
        //
        _exportDesignGroupBox.AutoSize = true;
        _exportDesignGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _mainTableLayoutPanel.SetColumnSpan(_exportDesignGroupBox, 3);
        _exportDesignGroupBox.Controls.Add(_exportTableLayoutPanel);
        _exportDesignGroupBox.Dock = DockStyle.Fill;
        _exportDesignGroupBox.Location = new Point(3, 126);
        _exportDesignGroupBox.Name = "_exportDesignGroupBox";
        _exportDesignGroupBox.Size = new Size(468, 96);
        _exportDesignGroupBox.TabIndex = 1;
        _exportDesignGroupBox.TabStop = false;
        _exportDesignGroupBox.Text = "Export Design";
        //
        // _exportTableLayoutPanel
        //
        _exportTableLayoutPanel.AutoSize = true;
        _exportTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _exportTableLayoutPanel.ColumnCount = 1;
        _exportTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _exportTableLayoutPanel.Controls.Add(_exportFixedTasksCheckBox, 0, 2);
        _exportTableLayoutPanel.Controls.Add(_exportDesignButton, 0, 0);
        _exportTableLayoutPanel.Controls.Add(_exportRandomTasksCheckBox, 0, 1);
        _exportTableLayoutPanel.Dock = DockStyle.Fill;
        _exportTableLayoutPanel.Location = new Point(3, 16);
        _exportTableLayoutPanel.Name = "_exportTableLayoutPanel";
        _exportTableLayoutPanel.RowCount = 3;
        _exportTableLayoutPanel.RowStyles.Add(new RowStyle());
        _exportTableLayoutPanel.RowStyles.Add(new RowStyle());
        _exportTableLayoutPanel.RowStyles.Add(new RowStyle());
        _exportTableLayoutPanel.Size = new Size(462, 77);
        _exportTableLayoutPanel.TabIndex = 0;
        //
        // _exportFixedTasksCheckBox
        //
        _exportFixedTasksCheckBox.Checked = true;
        _exportFixedTasksCheckBox.CheckState = CheckState.Checked;
        _exportFixedTasksCheckBox.Dock = DockStyle.Fill;
        _exportFixedTasksCheckBox.Location = new Point(10, 57);
        _exportFixedTasksCheckBox.Margin = new Padding(10, 3, 3, 3);
        _exportFixedTasksCheckBox.Name = "_exportFixedTasksCheckBox";
        _exportFixedTasksCheckBox.Size = new Size(449, 17);
        _exportFixedTasksCheckBox.TabIndex = 2;
        _exportFixedTasksCheckBox.Text = "Export Fixed Tasks";
        _exportFixedTasksCheckBox.UseVisualStyleBackColor = true;
        //
        // _exportDesignButton
        //
        _exportDesignButton.Location = new Point(3, 3);
        _exportDesignButton.Name = "_exportDesignButton";
        _exportDesignButton.Size = new Size(113, 25);
        _exportDesignButton.TabIndex = 0;
        _exportDesignButton.Text = "Export Design...";
        _exportDesignButton.UseVisualStyleBackColor = true;
        _exportDesignButton.Click += ExportDesignButton_Click;
        //
        // _exportRandomTasksCheckBox
        //
        _exportRandomTasksCheckBox.Checked = true;
        _exportRandomTasksCheckBox.CheckState = CheckState.Checked;
        _exportRandomTasksCheckBox.Dock = DockStyle.Fill;
        _exportRandomTasksCheckBox.Location = new Point(10, 34);
        _exportRandomTasksCheckBox.Margin = new Padding(10, 3, 3, 3);
        _exportRandomTasksCheckBox.Name = "_exportRandomTasksCheckBox";
        _exportRandomTasksCheckBox.Size = new Size(449, 17);
        _exportRandomTasksCheckBox.TabIndex = 1;
        _exportRandomTasksCheckBox.Text = "Export Random Tasks";
        _exportRandomTasksCheckBox.UseVisualStyleBackColor = true;
        //
        // _importDesignGroupBox
        //
        _importDesignGroupBox.AutoSize = true;
        _importDesignGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _mainTableLayoutPanel.SetColumnSpan(_importDesignGroupBox, 3);
        _importDesignGroupBox.Controls.Add(_importTableLayoutPanel);
        _importDesignGroupBox.Dock = DockStyle.Fill;
        _importDesignGroupBox.Location = new Point(3, 3);
        _importDesignGroupBox.Name = "_importDesignGroupBox";
        _importDesignGroupBox.Padding = new Padding(5);
        _importDesignGroupBox.Size = new Size(468, 117);
        _importDesignGroupBox.TabIndex = 0;
        _importDesignGroupBox.TabStop = false;
        _importDesignGroupBox.Text = "Import Design";
        //
        // _importTableLayoutPanel
        //
        _importTableLayoutPanel.AutoSize = true;
        _importTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _importTableLayoutPanel.ColumnCount = 1;
        _importTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _importTableLayoutPanel.Controls.Add(_importNoteLabel, 0, 3);
        _importTableLayoutPanel.Controls.Add(_importFixedTasksCheckBox, 0, 2);
        _importTableLayoutPanel.Controls.Add(_importDesignButton, 0, 0);
        _importTableLayoutPanel.Controls.Add(_importRandomTasksCheckBox, 0, 1);
        _importTableLayoutPanel.Dock = DockStyle.Fill;
        _importTableLayoutPanel.Location = new Point(5, 18);
        _importTableLayoutPanel.Name = "_importTableLayoutPanel";
        _importTableLayoutPanel.RowCount = 4;
        _importTableLayoutPanel.RowStyles.Add(new RowStyle());
        _importTableLayoutPanel.RowStyles.Add(new RowStyle());
        _importTableLayoutPanel.RowStyles.Add(new RowStyle());
        _importTableLayoutPanel.RowStyles.Add(new RowStyle());
        _importTableLayoutPanel.Size = new Size(458, 94);
        _importTableLayoutPanel.TabIndex = 0;
        //
        // _importNoteLabel
        //
        _importNoteLabel.Dock = DockStyle.Fill;
        _importNoteLabel.Location = new Point(10, 77);
        _importNoteLabel.Margin = new Padding(10, 0, 3, 0);
        _importNoteLabel.Name = "_importNoteLabel";
        _importNoteLabel.Size = new Size(445, 17);
        _importNoteLabel.TabIndex = 3;
        _importNoteLabel.Text = "Note: Most users will not import a design, but will use those generated by the CBC designer.";
        _importNoteLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _importFixedTasksCheckBox
        //
        _importFixedTasksCheckBox.Checked = true;
        _importFixedTasksCheckBox.CheckState = CheckState.Checked;
        _importFixedTasksCheckBox.Dock = DockStyle.Fill;
        _importFixedTasksCheckBox.Location = new Point(10, 57);
        _importFixedTasksCheckBox.Margin = new Padding(10, 3, 3, 3);
        _importFixedTasksCheckBox.Name = "_importFixedTasksCheckBox";
        _importFixedTasksCheckBox.Size = new Size(445, 17);
        _importFixedTasksCheckBox.TabIndex = 2;
        _importFixedTasksCheckBox.Text = "Import Fixed Tasks";
        _importFixedTasksCheckBox.UseVisualStyleBackColor = true;
        //
        // _importDesignButton
        //
        _importDesignButton.Location = new Point(3, 3);
        _importDesignButton.Name = "_importDesignButton";
        _importDesignButton.Size = new Size(113, 25);
        _importDesignButton.TabIndex = 0;
        _importDesignButton.Text = "Import Design...";
        _importDesignButton.UseVisualStyleBackColor = true;
        _importDesignButton.Click += ImportDesignButton_Click;
        //
        // _importRandomTasksCheckBox
        //
        _importRandomTasksCheckBox.Checked = true;
        _importRandomTasksCheckBox.CheckState = CheckState.Checked;
        _importRandomTasksCheckBox.Dock = DockStyle.Fill;
        _importRandomTasksCheckBox.Location = new Point(10, 34);
        _importRandomTasksCheckBox.Margin = new Padding(10, 3, 3, 3);
        _importRandomTasksCheckBox.Name = "_importRandomTasksCheckBox";
        _importRandomTasksCheckBox.Size = new Size(445, 17);
        _importRandomTasksCheckBox.TabIndex = 1;
        _importRandomTasksCheckBox.Text = "Import Random Tasks";
        _importRandomTasksCheckBox.UseVisualStyleBackColor = true;
        //
        // _mainTableLayoutPanel
        //
        _mainTableLayoutPanel.ColumnCount = 3;
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _mainTableLayoutPanel.Controls.Add(_helpButton, 0, 3);
        _mainTableLayoutPanel.Controls.Add(_exportDesignGroupBox, 0, 1);
        _mainTableLayoutPanel.Controls.Add(_closeButton, 2, 3);
        _mainTableLayoutPanel.Controls.Add(_importDesignGroupBox, 0, 0);
        _mainTableLayoutPanel.Dock = DockStyle.Fill;
        _mainTableLayoutPanel.Location = new Point(5, 5);
        _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
        _mainTableLayoutPanel.RowCount = 4;
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
        _mainTableLayoutPanel.Size = new Size(474, 266);
        _mainTableLayoutPanel.TabIndex = 0;
        //
        // CbcImportExportDesignForm
        //
        AutoScaleMode = AutoScaleMode.Inherit;
        ClientSize = new Size(484, 276);
        ControlBox = false;
        Controls.Add(_mainTableLayoutPanel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Name = "CbcImportExportDesignForm";
        Padding = new Padding(5);
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Import / Export CBC Design";
        HelpRequested += CbcImportExportDesignForm_HelpRequested;
        _exportDesignGroupBox.ResumeLayout(false);
        _exportDesignGroupBox.PerformLayout();
        _exportTableLayoutPanel.ResumeLayout(false);
        _importDesignGroupBox.ResumeLayout(false);
        _importDesignGroupBox.PerformLayout();
        _importTableLayoutPanel.ResumeLayout(false);
        _mainTableLayoutPanel.ResumeLayout(false);
        _mainTableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }
}
