using System.Drawing;
using System.Windows.Forms;
using LighthouseStudio.Core.Properties;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class LoopManagementForm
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

        private void InitializeComponent()
        {
            _loopsListView = new System.Windows.Forms.ListView();
            _columnLoopName = new System.Windows.Forms.ColumnHeader();
            _columnListName = new System.Windows.Forms.ColumnHeader();
            _columnAnchor1 = new System.Windows.Forms.ColumnHeader();
            _columnAnchor2 = new System.Windows.Forms.ColumnHeader();
            _addButton = new System.Windows.Forms.Button();
            _editButton = new System.Windows.Forms.Button();
            _deleteButton = new System.Windows.Forms.Button();
            _cancelButton = new System.Windows.Forms.Button();
            _okButton = new System.Windows.Forms.Button();
            _cutButton = new System.Windows.Forms.Button();
            _pasteButton = new System.Windows.Forms.Button();
            _copyButton = new System.Windows.Forms.Button();
            _upButton = new System.Windows.Forms.Button();
            _downButton = new System.Windows.Forms.Button();
            _mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _bodyTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _toolsFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            _mainTableLayoutPanel.SuspendLayout();
            _bodyTableLayoutPanel.SuspendLayout();
            _toolsFlowLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // loopsListView
            // 
            _loopsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnLoopName,
            this._columnListName,
            _columnAnchor1,
            _columnAnchor2});
            _bodyTableLayoutPanel.SetColumnSpan(_loopsListView, 4);
            _loopsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            _loopsListView.FullRowSelect = true;
            _loopsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            _loopsListView.HideSelection = false;
            _loopsListView.Location = new Point(3, 3);
            _loopsListView.Name = "_loopsListView";
            _loopsListView.Size = new Size(517, 277);
            _loopsListView.TabIndex = 0;
            _loopsListView.UseCompatibleStateImageBehavior = false;
            _loopsListView.View = System.Windows.Forms.View.Details;
            _loopsListView.SelectedIndexChanged += new System.EventHandler(LoopsListView_SelectedIndexChanged);
            _loopsListView.KeyDown += new KeyEventHandler(LoopsListView_KeyDown);
            _loopsListView.MouseDoubleClick += new MouseEventHandler(LoopsListView_MouseDoubleClick);
            // 
            // columnLoopName
            // 
            _columnLoopName.Text = "Loop Name";
            _columnLoopName.Width = 120;
            // 
            // columnListName
            // 
            _columnListName.Text = "List Name";
            _columnListName.TextAlign = HorizontalAlignment.Center;
            _columnListName.Width = 120;
            // 
            // columnAnchor1
            // 
            _columnAnchor1.Text = "Anchor Question 1";
            _columnAnchor1.TextAlign = HorizontalAlignment.Center;
            _columnAnchor1.Width = 120;
            // 
            // columnAnchor2
            // 
            _columnAnchor2.Text = "Anchor Question 2";
            _columnAnchor2.TextAlign = HorizontalAlignment.Center;
            _columnAnchor2.Width = 120;
            // 
            // addButton
            // 
            _addButton.Location = new Point(3, 286);
            _addButton.Name = "_addButton";
            _addButton.Size = new Size(89, 25);
            _addButton.TabIndex = 2;
            _addButton.Text = "Add...";
            _addButton.UseVisualStyleBackColor = true;
            _addButton.Click += new System.EventHandler(AddButton_Click);
            // 
            // editButton
            // 
            _editButton.Location = new Point(98, 286);
            _editButton.Name = "_editButton";
            _editButton.Size = new Size(89, 25);
            _editButton.TabIndex = 3;
            _editButton.Text = "Edit...";
            _editButton.UseVisualStyleBackColor = true;
            _editButton.Click += new System.EventHandler(EditButton_Click);
            // 
            // deleteButton
            // 
            _deleteButton.Location = new Point(193, 286);
            _deleteButton.Name = "_deleteButton";
            _deleteButton.Size = new Size(89, 25);
            _deleteButton.TabIndex = 4;
            _deleteButton.Text = "Delete";
            _deleteButton.UseVisualStyleBackColor = true;
            _deleteButton.Click += new System.EventHandler(DeleteButton_Click);
            // 
            // cancelButton
            // 
            _cancelButton.Location = new Point(475, 323);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(89, 25);
            _cancelButton.TabIndex = 10;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += new System.EventHandler(CancelButton_Click);
            // 
            // okButton
            // 
            _okButton.Location = new Point(380, 323);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(89, 25);
            _okButton.TabIndex = 1;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += new System.EventHandler(OkButton_Click);
            // 
            // cutButton
            // 
            _cutButton.Image = Resources.clipboard_cut_24;
            _cutButton.Location = new Point(3, 3);
            _cutButton.Name = "_cutButton";
            _cutButton.Size = new Size(33, 33);
            _cutButton.TabIndex = 0;
            _cutButton.UseVisualStyleBackColor = true;
            _cutButton.Click += new System.EventHandler(CutButton_Click);
            // 
            // pasteButton
            // 
            _pasteButton.Image = Resources.clipboard_paste_24;
            _pasteButton.Location = new Point(3, 81);
            _pasteButton.Name = "_pasteButton";
            _pasteButton.Size = new Size(33, 33);
            _pasteButton.TabIndex = 2;
            _pasteButton.UseVisualStyleBackColor = true;
            _pasteButton.Click += new System.EventHandler(PasteButton_Click);
            // 
            // copyButton
            // 
            _copyButton.Image = Resources.clipboard_copy_24;
            _copyButton.Location = new Point(3, 42);
            _copyButton.Name = "_copyButton";
            _copyButton.Size = new Size(33, 33);
            _copyButton.TabIndex = 1;
            _copyButton.UseVisualStyleBackColor = true;
            _copyButton.Click += new System.EventHandler(CopyButton_Click);
            // 
            // upButton
            // 
            _upButton.Image = Resources.symbol_arrow_up_24;
            _upButton.Location = new Point(3, 127);
            _upButton.Margin = new Padding(3, 10, 3, 3);
            _upButton.Name = "_upButton";
            _upButton.Size = new Size(33, 33);
            _upButton.TabIndex = 3;
            _upButton.UseVisualStyleBackColor = true;
            _upButton.Click += new System.EventHandler(UpButton_Click);
            // 
            // downButton
            // 
            _downButton.Image = Resources.symbol_arrow_down_24;
            _downButton.Location = new Point(3, 166);
            _downButton.Name = "_downButton";
            _downButton.Size = new Size(33, 33);
            _downButton.TabIndex = 4;
            _downButton.UseVisualStyleBackColor = true;
            _downButton.Click += new System.EventHandler(DownButton_Click);
            // 
            // mainTableLayoutPanel
            // 
            _mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            _mainTableLayoutPanel.ColumnCount = 3;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_okButton, 1, 1);
            _mainTableLayoutPanel.Controls.Add(_cancelButton, 2, 1);
            _mainTableLayoutPanel.Controls.Add(_bodyTableLayoutPanel, 0, 0);
            _mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainTableLayoutPanel.Location = new Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 2;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new Size(574, 351);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // bodyTableLayoutPanel
            // 
            _bodyTableLayoutPanel.ColumnCount = 5;
            _mainTableLayoutPanel.SetColumnSpan(_bodyTableLayoutPanel, 3);
            _bodyTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _bodyTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _bodyTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _bodyTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _bodyTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _bodyTableLayoutPanel.Controls.Add(_loopsListView, 0, 0);
            _bodyTableLayoutPanel.Controls.Add(_addButton, 0, 1);
            _bodyTableLayoutPanel.Controls.Add(_editButton, 1, 1);
            _bodyTableLayoutPanel.Controls.Add(_deleteButton, 2, 1);
            _bodyTableLayoutPanel.Controls.Add(_toolsFlowLayoutPanel, 4, 0);
            _bodyTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _bodyTableLayoutPanel.Location = new Point(3, 3);
            _bodyTableLayoutPanel.Name = "_bodyTableLayoutPanel";
            _bodyTableLayoutPanel.RowCount = 2;
            _bodyTableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _bodyTableLayoutPanel.RowStyles.Add(new RowStyle());
            _bodyTableLayoutPanel.Size = new Size(568, 314);
            _bodyTableLayoutPanel.TabIndex = 0;
            // 
            // toolsFlowLayoutPanel
            // 
            _toolsFlowLayoutPanel.AutoSize = true;
            _toolsFlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _toolsFlowLayoutPanel.Controls.Add(_cutButton);
            _toolsFlowLayoutPanel.Controls.Add(_copyButton);
            _toolsFlowLayoutPanel.Controls.Add(_pasteButton);
            _toolsFlowLayoutPanel.Controls.Add(_upButton);
            _toolsFlowLayoutPanel.Controls.Add(_downButton);
            _toolsFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _toolsFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            _toolsFlowLayoutPanel.Location = new Point(526, 3);
            _toolsFlowLayoutPanel.Name = "_toolsFlowLayoutPanel";
            _toolsFlowLayoutPanel.Size = new Size(39, 277);
            _toolsFlowLayoutPanel.TabIndex = 1;
            // 
            // LoopManagementForm
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            ClientSize = new Size(584, 361);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            KeyPreview = true;
            MinimumSize = new Size(600, 400);
            Name = "LoopManagementForm";
            Padding = new Padding(5);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Loops";
            HelpRequested += new HelpEventHandler(LoopManagementForm_HelpRequested);
            KeyDown += new KeyEventHandler(LoopManagementForm_KeyDown);
            _mainTableLayoutPanel.ResumeLayout(false);
            _bodyTableLayoutPanel.ResumeLayout(false);
            _bodyTableLayoutPanel.PerformLayout();
            _toolsFlowLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.Windows.Forms.ListView _loopsListView;
        private System.Windows.Forms.ColumnHeader _columnLoopName;
        private System.Windows.Forms.ColumnHeader _columnListName;
        private System.Windows.Forms.ColumnHeader _columnAnchor1;
        private System.Windows.Forms.ColumnHeader _columnAnchor2;
        private System.Windows.Forms.Button _addButton;
        private System.Windows.Forms.Button _editButton;
        private System.Windows.Forms.Button _deleteButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cutButton;
        private System.Windows.Forms.Button _pasteButton;
        private System.Windows.Forms.Button _copyButton;
        private System.Windows.Forms.Button _upButton;
        private System.Windows.Forms.Button _downButton;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _bodyTableLayoutPanel;
        private FlowLayoutPanel _toolsFlowLayoutPanel;
    }
}
