namespace BRASATEC.ZaldeVia.Forms
{
    partial class ACBCAltSpecMissingLevelTextForm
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
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this.txtMissingAttText = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.lblMissingText = new System.Windows.Forms.Label();
            this.cmdMissingAttText = new System.Windows.Forms.Button();
            this.cboAttributes = new System.Windows.Forms.ComboBox();
            this.cmdSave = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtMissingAttText
            // 
            this.txtMissingAttText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtMissingAttText.BracketHighlightingInclusive = true;
            this.txtMissingAttText.BracketHighlightingVisible = true;
            this.txtMissingAttText.Document = document1;
            this.txtMissingAttText.HideSelection = true;
            this.txtMissingAttText.IndicatorMarginVisible = false;
            this.txtMissingAttText.Location = new System.Drawing.Point(124, 109);
            this.txtMissingAttText.Name = "txtMissingAttText";
            this.txtMissingAttText.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
            this.txtMissingAttText.SelectionMarginWidth = 5;
            this.txtMissingAttText.Size = new System.Drawing.Size(209, 141);
            this.txtMissingAttText.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtMissingAttText.TabIndex = 3;
            this.txtMissingAttText.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Word;
            // 
            // lblMissingText
            // 
            this.lblMissingText.BackColor = System.Drawing.SystemColors.Control;
            this.lblMissingText.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMissingText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMissingText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMissingText.Location = new System.Drawing.Point(0, 56);
            this.lblMissingText.Name = "lblMissingText";
            this.lblMissingText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMissingText.Size = new System.Drawing.Size(112, 46);
            this.lblMissingText.TabIndex = 1;
            this.lblMissingText.Text = "Missing Text for: ";
            this.lblMissingText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdMissingAttText
            // 
            this.cmdMissingAttText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdMissingAttText.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMissingAttText.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMissingAttText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdMissingAttText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMissingAttText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdMissingAttText.Location = new System.Drawing.Point(341, 109);
            this.cmdMissingAttText.Name = "cmdMissingAttText";
            this.cmdMissingAttText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdMissingAttText.Size = new System.Drawing.Size(33, 33);
            this.cmdMissingAttText.TabIndex = 4;
            this.cmdMissingAttText.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdMissingAttText.UseVisualStyleBackColor = true;
            this.cmdMissingAttText.Click += new System.EventHandler(this.cmdMissingAttText_Click);
            // 
            // cboAttributes
            // 
            this.cboAttributes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAttributes.FormattingEnabled = true;
            this.cboAttributes.Location = new System.Drawing.Point(124, 70);
            this.cboAttributes.Name = "cboAttributes";
            this.cboAttributes.Size = new System.Drawing.Size(208, 21);
            this.cboAttributes.TabIndex = 2;
            this.cboAttributes.SelectedIndexChanged += new System.EventHandler(this.cboAttributes_SelectedIndexChanged);
            // 
            // cmdSave
            // 
            this.cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSave.Location = new System.Drawing.Point(190, 274);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(89, 25);
            this.cmdSave.TabIndex = 5;
            this.cmdSave.Text = "OK";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(285, 274);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // lblInstructions
            // 
            this.lblInstructions.Location = new System.Drawing.Point(12, 9);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(373, 58);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "When an attribute has no level to show, the following text will be displayed.";
            // 
            // ACBCAltSpecMissingLevelTextForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(386, 313);
            this.ControlBox = false;
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cboAttributes);
            this.Controls.Add(this.cmdMissingAttText);
            this.Controls.Add(this.txtMissingAttText);
            this.Controls.Add(this.lblMissingText);
            this.MinimumSize = new System.Drawing.Size(402, 352);
            this.Name = "ACBCAltSpecMissingLevelTextForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Missing Level Text";
            this.Load += new System.EventHandler(this.ACBCAltSpecMissingLevelTextForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button cmdMissingAttText;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtMissingAttText;
        private System.Windows.Forms.Label lblMissingText;
        private System.Windows.Forms.ComboBox cboAttributes;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label lblInstructions;
    }
}
