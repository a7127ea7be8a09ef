using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class AcbcEditConditionalRelationshipTableForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();

            ComponentResourceManager resources = new ComponentResourceManager(typeof(AcbcEditConditionalRelationshipTableForm));

            _toolTip = new ToolTip(components);
            
            _pasteButton = new Button();
            _cutButton = new Button();
            _copyButton = new Button();
            _editButton = new Button();
            _helpButton = new Button();
            _cancelButton = new Button();
            _okButton = new Button();
            _currentLevelsTextBox = new TextBox();
            _tableDataGridView = new DataGridView();
            _tableLayoutPanel = new TableLayoutPanel();
            _clipboardFlowLayoutPanel = new FlowLayoutPanel();

            ((System.ComponentModel.ISupportInitialize)(_tableDataGridView)).BeginInit();
            _tableLayoutPanel.SuspendLayout();
            _clipboardFlowLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _pasteButton
            // 
            _pasteButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            _pasteButton.Location = new System.Drawing.Point(3, 127);
            _pasteButton.Name = "_pasteButton";
            _pasteButton.Size = new System.Drawing.Size(33, 33);
            _pasteButton.TabIndex = 3;
            _toolTip.SetToolTip(_pasteButton, "Paste");
            _pasteButton.UseVisualStyleBackColor = true;
            _pasteButton.Click += new System.EventHandler(PasteButton_Click);
            // 
            // _cutButton
            // 
            _cutButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            _cutButton.Location = new System.Drawing.Point(3, 49);
            _cutButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            _cutButton.Name = "_cutButton";
            _cutButton.Size = new System.Drawing.Size(33, 33);
            _cutButton.TabIndex = 1;
            _toolTip.SetToolTip(_cutButton, "Cut");
            _cutButton.UseVisualStyleBackColor = true;
            _cutButton.Click += new System.EventHandler(CutButton_Click);
            // 
            // _copyButton
            // 
            _copyButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            _copyButton.Location = new System.Drawing.Point(3, 88);
            _copyButton.Name = "_copyButton";
            _copyButton.Size = new System.Drawing.Size(33, 33);
            _copyButton.TabIndex = 2;
            _toolTip.SetToolTip(_copyButton, "Copy");
            _copyButton.UseVisualStyleBackColor = true;
            _copyButton.Click += new System.EventHandler(CopyButton_Click);
            // 
            // _editButton
            // 
            _editButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            _editButton.Location = new System.Drawing.Point(3, 3);
            _editButton.Name = "_editButton";
            _editButton.Size = new System.Drawing.Size(33, 33);
            _editButton.TabIndex = 0;
            _toolTip.SetToolTip(_editButton, "Edit Text");
            _editButton.UseVisualStyleBackColor = true;
            _editButton.Click += new System.EventHandler(EditButton_Click);
            // 
            // _helpButton
            // 
            _helpButton.Dock = DockStyle.Fill;
            _helpButton.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            _helpButton.Location = new System.Drawing.Point(3, 323);
            _helpButton.Name = "_helpButton";
            _helpButton.Size = new System.Drawing.Size(25, 25);
            _helpButton.TabIndex = 3;
            _toolTip.SetToolTip(_helpButton, "Help");
            _helpButton.UseVisualStyleBackColor = true;
            _helpButton.Click += new System.EventHandler(HelpButton_Click);
            // 
            // _cancelButton
            // 
            _tableLayoutPanel.SetColumnSpan(_cancelButton, 2);
            _cancelButton.Dock = DockStyle.Fill;
            _cancelButton.Location = new System.Drawing.Point(474, 323);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(90, 25);
            _cancelButton.TabIndex = 5;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += new System.EventHandler(CancelButton_Click);
            // 
            // _okButton
            // 
            _okButton.Dock = DockStyle.Fill;
            _okButton.Location = new System.Drawing.Point(378, 323);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(90, 25);
            _okButton.TabIndex = 4;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += new System.EventHandler(OkButton_Click);
            // 
            // _currentLevelsTextBox
            // 
            _tableLayoutPanel.SetColumnSpan(_currentLevelsTextBox, 4);
            _currentLevelsTextBox.Dock = DockStyle.Fill;
            _currentLevelsTextBox.Location = new System.Drawing.Point(3, 184);
            _currentLevelsTextBox.Margin = new Padding(3, 3, 3, 10);
            _currentLevelsTextBox.Multiline = true;
            _currentLevelsTextBox.Name = "_currentLevelsTextBox";
            _currentLevelsTextBox.Size = new System.Drawing.Size(523, 126);
            _currentLevelsTextBox.TabIndex = 2;
            // 
            // _tableDataGridView
            // 
            _tableDataGridView.AllowUserToAddRows = false;
            _tableDataGridView.AllowUserToDeleteRows = false;
            _tableDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _tableLayoutPanel.SetColumnSpan(_tableDataGridView, 4);
            _tableDataGridView.Dock = DockStyle.Fill;
            _tableDataGridView.Location = new System.Drawing.Point(3, 3);
            _tableDataGridView.Name = "_tableDataGridView";
            _tableDataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            _tableDataGridView.Size = new System.Drawing.Size(523, 175);
            _tableDataGridView.TabIndex = 0;
            _tableDataGridView.CellEnter += new DataGridViewCellEventHandler(TableDataGridView_CellEnter);
            _tableDataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(TableDataGridView_CellFormatting);
            _tableDataGridView.KeyDown += new KeyEventHandler(TableDataGridView_KeyDown);
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 5;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_helpButton, 0, 2);
            _tableLayoutPanel.Controls.Add(_tableDataGridView, 0, 0);
            _tableLayoutPanel.Controls.Add(_okButton, 2, 2);
            _tableLayoutPanel.Controls.Add(_cancelButton, 3, 2);
            _tableLayoutPanel.Controls.Add(_currentLevelsTextBox, 0, 1);
            _tableLayoutPanel.Controls.Add(_clipboardFlowLayoutPanel, 4, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 3;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new System.Drawing.Size(574, 351);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _clipboardFlowLayoutPanel
            // 
            _clipboardFlowLayoutPanel.AutoSize = true;
            _clipboardFlowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _clipboardFlowLayoutPanel.Controls.Add(_editButton);
            _clipboardFlowLayoutPanel.Controls.Add(_cutButton);
            _clipboardFlowLayoutPanel.Controls.Add(_copyButton);
            _clipboardFlowLayoutPanel.Controls.Add(_pasteButton);
            _clipboardFlowLayoutPanel.Dock = DockStyle.Fill;
            _clipboardFlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            _clipboardFlowLayoutPanel.Location = new System.Drawing.Point(532, 3);
            _clipboardFlowLayoutPanel.Name = "_clipboardFlowLayoutPanel";
            _tableLayoutPanel.SetRowSpan(_clipboardFlowLayoutPanel, 2);
            _clipboardFlowLayoutPanel.Size = new System.Drawing.Size(39, 314);
            _clipboardFlowLayoutPanel.TabIndex = 1;
            // 
            // AcbcEditConditionalRelationshipTableForm
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new System.Drawing.Size(584, 361);
            ControlBox = false;
            Controls.Add(_tableLayoutPanel);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MinimumSize = new System.Drawing.Size(600, 400);
            Name = "AcbcEditConditionalRelationshipTableForm";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            Text = "Edit Conditional Relationship Table";
            HelpRequested += new HelpEventHandler(AcbcEditConditionalRelationshipTableForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(_tableDataGridView)).EndInit();
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            _clipboardFlowLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private Button _pasteButton;
        private Button _cutButton;
        private Button _copyButton;
        private Button _editButton;
        private Button _helpButton;
        private Button _cancelButton;
        private Button _okButton;
        private TextBox _currentLevelsTextBox;
        private DataGridView _tableDataGridView;
        private TableLayoutPanel _tableLayoutPanel;
        private FlowLayoutPanel _clipboardFlowLayoutPanel;
        private ToolTip _toolTip;
    }
}
