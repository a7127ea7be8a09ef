namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class ScriptTextBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor _syntaxEditor;
        private System.Windows.Forms.Button _editButton;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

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
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptTextBox));
            this._syntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this._editButton = new System.Windows.Forms.Button();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _syntaxEditor
            // 
            this._syntaxEditor.AcceptsTab = false;
            this._syntaxEditor.BracketHighlightingInclusive = true;
            this._syntaxEditor.BracketHighlightingVisible = true;
            this._syntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            document1.Multiline = false;
            this._syntaxEditor.Document = document1;
            this._syntaxEditor.HideSelection = true;
            this._syntaxEditor.IndentationGuidesVisible = false;
            this._syntaxEditor.IndicatorMarginVisible = false;
            this._syntaxEditor.Location = new System.Drawing.Point(0, 0);
            this._syntaxEditor.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this._syntaxEditor.Name = "_syntaxEditor";
            this._syntaxEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Vertical;
            this._syntaxEditor.SelectionMarginWidth = 5;
            this._syntaxEditor.Size = new System.Drawing.Size(272, 22);
            this._syntaxEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._syntaxEditor.TabIndex = 0;
            this._syntaxEditor.TextChanged += new System.EventHandler(this.Value_TextChanged);
            // 
            // _editButton
            // 
            this._editButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._editButton.Image = ((System.Drawing.Image)(resources.GetObject("_editButton.Image")));
            this._editButton.Location = new System.Drawing.Point(278, 0);
            this._editButton.Margin = new System.Windows.Forms.Padding(0);
            this._editButton.Name = "_editButton";
            this._editButton.Size = new System.Drawing.Size(22, 22);
            this._editButton.TabIndex = 1;
            this._editButton.UseVisualStyleBackColor = true;
            this._editButton.Click += new System.EventHandler(this.Edit_Click);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._tableLayoutPanel.Controls.Add(this._editButton, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._syntaxEditor, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 1;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(300, 22);
            this._tableLayoutPanel.TabIndex = 2;
            // 
            // ScriptTextBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ScriptTextBox";
            this.Size = new System.Drawing.Size(300, 22);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
