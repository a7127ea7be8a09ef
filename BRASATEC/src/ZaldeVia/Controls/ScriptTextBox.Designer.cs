namespace BRASATEC.ZaldeVia.Controls
{
    partial class ScriptTextBox
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;
        internal ActiproSoftware.SyntaxEditor.SyntaxEditor txtValue;
        internal System.Windows.Forms.Button cmdEdit;

        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var documentValue = new ActiproSoftware.SyntaxEditor.Document();
            ToolTipMain = new System.Windows.Forms.ToolTip(components);
            txtValue = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            cmdEdit = new System.Windows.Forms.Button();
            SuspendLayout();
            //
            // txtValue
            //
            txtValue.AcceptsTab = false;
            txtValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtValue.BracketHighlightingInclusive = true;
            txtValue.BracketHighlightingVisible = true;
            documentValue.Multiline = false;
            txtValue.Document = documentValue;
            txtValue.HideSelection = true;
            txtValue.IndentationGuidesVisible = false;
            txtValue.IndicatorMarginVisible = false;
            txtValue.Location = new System.Drawing.Point(0, 3);
            txtValue.Name = "txtValue";
            txtValue.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            txtValue.SelectionMarginWidth = 5;
            txtValue.Size = new System.Drawing.Size(108, 22);
            txtValue.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            txtValue.TabIndex = 0;
            txtValue.TextChanged += new System.EventHandler(txtValue_TextChanged);
            //
            // cmdEdit
            //
            cmdEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdEdit.BackColor = System.Drawing.SystemColors.Control;
            cmdEdit.Cursor = System.Windows.Forms.Cursors.Default;
            cmdEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdEdit.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdEdit.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
            cmdEdit.Location = new System.Drawing.Point(117, 0);
            cmdEdit.Name = "cmdEdit";
            cmdEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdEdit.Size = new System.Drawing.Size(25, 25);
            cmdEdit.TabIndex = 1;
            cmdEdit.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            cmdEdit.UseVisualStyleBackColor = true;
            cmdEdit.Click += new System.EventHandler(cmdEdit_Click);
            //
            // ScriptTextBox
            //
            Controls.Add(txtValue);
            Controls.Add(cmdEdit);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Name = "ScriptTextBox";
            Size = new System.Drawing.Size(144, 25);
            ResumeLayout(false);
        }
    }
}
