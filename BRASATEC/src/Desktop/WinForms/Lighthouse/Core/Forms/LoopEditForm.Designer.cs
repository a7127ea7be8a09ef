using LighthouseStudio.Core.Properties;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class LoopEditForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _nameLabel = new System.Windows.Forms.Label();
            _nameTextBox = new System.Windows.Forms.TextBox();
            _cancelButton = new System.Windows.Forms.Button();
            _okButton = new System.Windows.Forms.Button();
            _listComboBox = new System.Windows.Forms.ComboBox();
            _useListLabel = new System.Windows.Forms.Label();
            _listEditorButton = new System.Windows.Forms.Button();
            _question1ListView = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            _question2ListView = new System.Windows.Forms.ListView();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            _introLabel = new System.Windows.Forms.Label();
            _find2Button = new System.Windows.Forms.Button();
            _find1Button = new System.Windows.Forms.Button();
            _anchor2Label = new System.Windows.Forms.Label();
            _anchor1Label = new System.Windows.Forms.Label();
            _mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _bodyTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _loopNameTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _mainTableLayoutPanel.SuspendLayout();
            _bodyTableLayoutPanel.SuspendLayout();
            _loopNameTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _nameLabel
            // 
            _nameLabel.AutoSize = true;
            _nameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            _nameLabel.Location = new System.Drawing.Point(3, 0);
            _nameLabel.Name = "_nameLabel";
            _nameLabel.Size = new System.Drawing.Size(38, 29);
            _nameLabel.TabIndex = 0;
            _nameLabel.Text = "Name:";
            _nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _nameTextBox
            // 
            _loopNameTableLayoutPanel.SetColumnSpan(_nameTextBox, 2);
            _nameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _nameTextBox.Location = new System.Drawing.Point(47, 3);
            _nameTextBox.Name = "_nameTextBox";
            _nameTextBox.Size = new System.Drawing.Size(518, 20);
            _nameTextBox.TabIndex = 1;
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(475, 423);
            _cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(89, 25);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            // 
            // _okButton
            // 
            _okButton.Location = new System.Drawing.Point(380, 423);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(89, 25);
            _okButton.TabIndex = 2;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButton_Click;
            // 
            // _listComboBox
            // 
            _listComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _listComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _listComboBox.FormattingEnabled = true;
            _listComboBox.Location = new System.Drawing.Point(47, 32);
            _listComboBox.Name = "_listComboBox";
            _listComboBox.Size = new System.Drawing.Size(423, 21);
            _listComboBox.TabIndex = 3;
            // 
            // _useListLabel
            // 
            _useListLabel.AutoSize = true;
            _useListLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            _useListLabel.Location = new System.Drawing.Point(3, 29);
            _useListLabel.Name = "_useListLabel";
            _useListLabel.Size = new System.Drawing.Size(38, 29);
            _useListLabel.TabIndex = 2;
            _useListLabel.Text = "List:";
            _useListLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _listEditorButton
            // 
            _listEditorButton.Location = new System.Drawing.Point(476, 32);
            _listEditorButton.Name = "_listEditorButton";
            _listEditorButton.Size = new System.Drawing.Size(89, 23);
            _listEditorButton.TabIndex = 4;
            _listEditorButton.Text = "Lists...";
            _listEditorButton.UseVisualStyleBackColor = true;
            _listEditorButton.Click += ListEditorButton_Click;
            // 
            // _question1ListView
            // 
            _question1ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader1 });
            _bodyTableLayoutPanel.SetColumnSpan(_question1ListView, 2);
            _question1ListView.Dock = System.Windows.Forms.DockStyle.Fill;
            _question1ListView.FullRowSelect = true;
            _question1ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            _question1ListView.HideSelection = false;
            _question1ListView.Location = new System.Drawing.Point(3, 56);
            _question1ListView.MultiSelect = false;
            _question1ListView.Name = "_question1ListView";
            _question1ListView.Size = new System.Drawing.Size(273, 291);
            _question1ListView.TabIndex = 5;
            _question1ListView.UseCompatibleStateImageBehavior = false;
            _question1ListView.View = System.Windows.Forms.View.Details;
            _question1ListView.SelectedIndexChanged += Question1ListView_SelectedIndexChanged;
            // 
            // columnHeader1
            // 
            columnHeader1.Width = 220;
            // 
            // _question2ListView
            // 
            _question2ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader2 });
            _bodyTableLayoutPanel.SetColumnSpan(_question2ListView, 2);
            _question2ListView.Dock = System.Windows.Forms.DockStyle.Fill;
            _question2ListView.FullRowSelect = true;
            _question2ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            _question2ListView.HideSelection = false;
            _question2ListView.Location = new System.Drawing.Point(292, 56);
            _question2ListView.MultiSelect = false;
            _question2ListView.Name = "_question2ListView";
            _question2ListView.Size = new System.Drawing.Size(273, 291);
            _question2ListView.TabIndex = 6;
            _question2ListView.UseCompatibleStateImageBehavior = false;
            _question2ListView.View = System.Windows.Forms.View.Details;
            _question2ListView.SelectedIndexChanged += Question2ListView_SelectedIndexChanged;
            // 
            // columnHeader2
            // 
            columnHeader2.Width = 220;
            // 
            // _introLabel
            // 
            _introLabel.AutoSize = true;
            _bodyTableLayoutPanel.SetColumnSpan(_introLabel, 5);
            _introLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            _introLabel.Location = new System.Drawing.Point(3, 10);
            _introLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            _introLabel.Name = "_introLabel";
            _introLabel.Size = new System.Drawing.Size(562, 13);
            _introLabel.TabIndex = 0;
            _introLabel.Text = "Please select two questions to serve as loop anchors.";
            // 
            // _find1Button and _find2Button
            // 
            _find2Button.Image = Resources.search_16;
            _find2Button.Location = new System.Drawing.Point(541, 26);
            _find2Button.Name = "_find2Button";
            _find2Button.Size = new System.Drawing.Size(24, 24);
            _find2Button.TabIndex = 4;
            _find2Button.UseVisualStyleBackColor = true;
            _find2Button.Click += FindButton_Click;
            // 
            _find1Button.Image = Resources.search_16;
            _find1Button.Location = new System.Drawing.Point(252, 26);
            _find1Button.Name = "_find1Button";
            _find1Button.Size = new System.Drawing.Size(24, 24);
            _find1Button.TabIndex = 2;
            _find1Button.UseVisualStyleBackColor = true;
            _find1Button.Click += FindButton_Click;
            // 
            // _anchor2Label
            // 
            _anchor2Label.AutoSize = true;
            _anchor2Label.Dock = System.Windows.Forms.DockStyle.Fill;
            _anchor2Label.Location = new System.Drawing.Point(292, 23);
            _anchor2Label.Name = "_anchor2Label";
            _anchor2Label.Size = new System.Drawing.Size(243, 30);
            _anchor2Label.TabIndex = 3;
            _anchor2Label.Text = "Anchor Question 2:";
            _anchor2Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _anchor1Label
            // 
            _anchor1Label.AutoSize = true;
            _anchor1Label.Dock = System.Windows.Forms.DockStyle.Fill;
            _anchor1Label.Location = new System.Drawing.Point(3, 23);
            _anchor1Label.Name = "_anchor1Label";
            _anchor1Label.Size = new System.Drawing.Size(243, 30);
            _anchor1Label.TabIndex = 1;
            _anchor1Label.Text = "Anchor Question 1:";
            _anchor1Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _mainTableLayoutPanel
            // 
            _mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            _mainTableLayoutPanel.ColumnCount = 3;
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_okButton, 1, 2);
            _mainTableLayoutPanel.Controls.Add(_cancelButton, 2, 2);
            _mainTableLayoutPanel.Controls.Add(_bodyTableLayoutPanel, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_loopNameTableLayoutPanel, 0, 0);
            _mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 3;
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainTableLayoutPanel.Size = new System.Drawing.Size(574, 451);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // _bodyTableLayoutPanel
            // 
            _bodyTableLayoutPanel.ColumnCount = 5;
            _mainTableLayoutPanel.SetColumnSpan(_bodyTableLayoutPanel, 3);
            _bodyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _bodyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _bodyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            _bodyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _bodyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _bodyTableLayoutPanel.Controls.Add(_introLabel, 0, 0);
            _bodyTableLayoutPanel.Controls.Add(_question2ListView, 3, 2);
            _bodyTableLayoutPanel.Controls.Add(_question1ListView, 0, 2);
            _bodyTableLayoutPanel.Controls.Add(_find2Button, 4, 1);
            _bodyTableLayoutPanel.Controls.Add(_anchor2Label, 3, 1);
            _bodyTableLayoutPanel.Controls.Add(_anchor1Label, 0, 1);
            _bodyTableLayoutPanel.Controls.Add(_find1Button, 1, 1);
            _bodyTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _bodyTableLayoutPanel.Location = new System.Drawing.Point(3, 67);
            _bodyTableLayoutPanel.Name = "_bodyTableLayoutPanel";
            _bodyTableLayoutPanel.RowCount = 3;
            _bodyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _bodyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _bodyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _bodyTableLayoutPanel.Size = new System.Drawing.Size(568, 350);
            _bodyTableLayoutPanel.TabIndex = 1;
            // 
            // _loopNameTableLayoutPanel
            // 
            _loopNameTableLayoutPanel.AutoSize = true;
            _loopNameTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _loopNameTableLayoutPanel.ColumnCount = 3;
            _mainTableLayoutPanel.SetColumnSpan(_loopNameTableLayoutPanel, 3);
            _loopNameTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _loopNameTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _loopNameTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _loopNameTableLayoutPanel.Controls.Add(_nameLabel, 0, 0);
            _loopNameTableLayoutPanel.Controls.Add(_nameTextBox, 1, 0);
            _loopNameTableLayoutPanel.Controls.Add(_useListLabel, 0, 1);
            _loopNameTableLayoutPanel.Controls.Add(_listComboBox, 1, 1);
            _loopNameTableLayoutPanel.Controls.Add(_listEditorButton, 2, 1);
            _loopNameTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _loopNameTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            _loopNameTableLayoutPanel.Name = "_loopNameTableLayoutPanel";
            _loopNameTableLayoutPanel.RowCount = 2;
            _loopNameTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _loopNameTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _loopNameTableLayoutPanel.Size = new System.Drawing.Size(568, 58);
            _loopNameTableLayoutPanel.TabIndex = 0;
            // 
            // LoopEditForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            AutoSize = true;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(584, 461);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            MinimumSize = new System.Drawing.Size(600, 500);
            Name = "LoopEditForm";
            Padding = new System.Windows.Forms.Padding(5);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Add Loop";
            HelpRequested += LoopEditForm_HelpRequested;
            _mainTableLayoutPanel.ResumeLayout(false);
            _mainTableLayoutPanel.PerformLayout();
            _bodyTableLayoutPanel.ResumeLayout(false);
            _bodyTableLayoutPanel.PerformLayout();
            _loopNameTableLayoutPanel.ResumeLayout(false);
            _loopNameTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label _nameLabel;
        private System.Windows.Forms.TextBox _nameTextBox;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.ComboBox _listComboBox;
        private System.Windows.Forms.Label _useListLabel;
        private System.Windows.Forms.Button _listEditorButton;
        private System.Windows.Forms.ListView _question1ListView;
        private System.Windows.Forms.ListView _question2ListView;
        private System.Windows.Forms.Label _introLabel;
        private System.Windows.Forms.Button _find2Button;
        private System.Windows.Forms.Button _find1Button;
        private System.Windows.Forms.Label _anchor2Label;
        private System.Windows.Forms.Label _anchor1Label;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _bodyTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _loopNameTableLayoutPanel;
    }
}
