namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class MaxDiffDualResponseSettingsForm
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
            this.lblResponseOptions = new System.Windows.Forms.Label();
            this.txtEditorResponseOptions = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
            this.txtQuestionText = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this.btMoveItemUp = new System.Windows.Forms.Button();
            this.btMoveItemDown = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.dgvIndirectText = new System.Windows.Forms.DataGridView();
            this.FieldCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TextCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EditCol = new System.Windows.Forms.DataGridViewImageColumn();
            this.cmdCut = new System.Windows.Forms.Button();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdPaste = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvIndirectText)).BeginInit();
            this.SuspendLayout();
            // 
            // lblResponseOptions
            // 
            this.lblResponseOptions.Location = new System.Drawing.Point(24, 157);
            this.lblResponseOptions.Name = "lblResponseOptions";
            this.lblResponseOptions.Size = new System.Drawing.Size(121, 43);
            this.lblResponseOptions.TabIndex = 1;
            this.lblResponseOptions.Text = "Response Options Text";
            // 
            // txtEditorResponseOptions
            // 
            this.txtEditorResponseOptions.Location = new System.Drawing.Point(515, 247);
            this.txtEditorResponseOptions.Name = "txtEditorResponseOptions";
            this.txtEditorResponseOptions.ShowLabel = false;
            this.txtEditorResponseOptions.Size = new System.Drawing.Size(25, 26);
            this.txtEditorResponseOptions.TabIndex = 8;
            this.txtEditorResponseOptions.UseSmallImage = true;
            this.txtEditorResponseOptions.Click += new System.EventHandler(this.formatEditorSmall1_Click);
            // 
            // txtQuestionText
            // 
            this.txtQuestionText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtQuestionText.Label = "Question Text";
            this.txtQuestionText.Location = new System.Drawing.Point(24, 21);
            this.txtQuestionText.Name = "txtQuestionText";
            this.txtQuestionText.Size = new System.Drawing.Size(571, 93);
            this.txtQuestionText.TabIndex = 0;
            // 
            // btMoveItemUp
            // 
            this.btMoveItemUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this.btMoveItemUp.Location = new System.Drawing.Point(555, 147);
            this.btMoveItemUp.Name = "btMoveItemUp";
            this.btMoveItemUp.Size = new System.Drawing.Size(33, 33);
            this.btMoveItemUp.TabIndex = 3;
            this.btMoveItemUp.UseVisualStyleBackColor = true;
            this.btMoveItemUp.Click += new System.EventHandler(this.btMoveItemUp_Click);
            // 
            // btMoveItemDown
            // 
            this.btMoveItemDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this.btMoveItemDown.Location = new System.Drawing.Point(555, 187);
            this.btMoveItemDown.Name = "btMoveItemDown";
            this.btMoveItemDown.Size = new System.Drawing.Size(33, 33);
            this.btMoveItemDown.TabIndex = 4;
            this.btMoveItemDown.UseVisualStyleBackColor = true;
            this.btMoveItemDown.Click += new System.EventHandler(this.btMoveItemDown_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(401, 300);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 9;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(496, 300);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 10;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // dgvIndirectText
            // 
            this.dgvIndirectText.AllowUserToAddRows = false;
            this.dgvIndirectText.AllowUserToDeleteRows = false;
            this.dgvIndirectText.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvIndirectText.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FieldCol,
            this.TextCol,
            this.EditCol});
            this.dgvIndirectText.Location = new System.Drawing.Point(151, 147);
            this.dgvIndirectText.MultiSelect = false;
            this.dgvIndirectText.Name = "dgvIndirectText";
            this.dgvIndirectText.RowHeadersVisible = false;
            this.dgvIndirectText.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvIndirectText.Size = new System.Drawing.Size(395, 93);
            this.dgvIndirectText.TabIndex = 2;
            this.dgvIndirectText.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvIndirectText_CellClick);
            this.dgvIndirectText.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvIndirectText_CellMouseEnter);
            this.dgvIndirectText.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvIndirectText_CellMouseLeave);
            this.dgvIndirectText.CellStateChanged += new System.Windows.Forms.DataGridViewCellStateChangedEventHandler(this.dgvIndirectText_CellStateChanged);
            this.dgvIndirectText.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvIndirectText_RowEnter);
            this.dgvIndirectText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvIndirectText_KeyUp);
            // 
            // FieldCol
            // 
            this.FieldCol.HeaderText = "Field";
            this.FieldCol.MinimumWidth = 25;
            this.FieldCol.Name = "FieldCol";
            this.FieldCol.ReadOnly = true;
            this.FieldCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.FieldCol.Width = 50;
            // 
            // TextCol
            // 
            this.TextCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TextCol.HeaderText = "Text";
            this.TextCol.MinimumWidth = 300;
            this.TextCol.Name = "TextCol";
            this.TextCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // EditCol
            // 
            this.EditCol.HeaderText = "";
            this.EditCol.MinimumWidth = 25;
            this.EditCol.Name = "EditCol";
            this.EditCol.ReadOnly = true;
            this.EditCol.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.EditCol.Width = 25;
            // 
            // cmdCut
            // 
            this.cmdCut.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCut.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
            this.cmdCut.Location = new System.Drawing.Point(159, 247);
            this.cmdCut.Name = "cmdCut";
            this.cmdCut.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCut.Size = new System.Drawing.Size(25, 25);
            this.cmdCut.TabIndex = 5;
            this.cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCut.UseVisualStyleBackColor = true;
            this.cmdCut.Click += new System.EventHandler(this.cmdCut_Click);
            // 
            // cmdCopy
            // 
            this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            this.cmdCopy.Location = new System.Drawing.Point(190, 247);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopy.Size = new System.Drawing.Size(25, 25);
            this.cmdCopy.TabIndex = 6;
            this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdPaste
            // 
            this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
            this.cmdPaste.Location = new System.Drawing.Point(221, 247);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPaste.Size = new System.Drawing.Size(25, 25);
            this.cmdPaste.TabIndex = 7;
            this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
            // 
            // dlgMaxDiffLouviereSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(597, 330);
            this.Controls.Add(this.cmdPaste);
            this.Controls.Add(this.cmdCopy);
            this.Controls.Add(this.cmdCut);
            this.Controls.Add(this.dgvIndirectText);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lblResponseOptions);
            this.Controls.Add(this.btMoveItemUp);
            this.Controls.Add(this.btMoveItemDown);
            this.Controls.Add(this.txtEditorResponseOptions);
            this.Controls.Add(this.txtQuestionText);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgMaxDiffLouviereSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Anchored Scaling (Dual-Response Indirect) Settings";
            this.Load += new System.EventHandler(this.dlgMaxDiffLouviereSettings_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgMaxDiffLouviereSettings_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.dgvIndirectText)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblResponseOptions;
        private System.Windows.Forms.Button btMoveItemUp;
        private System.Windows.Forms.Button btMoveItemDown;
        private Controls.MiniFormattedTextEditorControl txtEditorResponseOptions;
        private Controls.FormattedTextEditorControl txtQuestionText;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.DataGridView dgvIndirectText;
        private System.Windows.Forms.DataGridViewTextBoxColumn FieldCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn TextCol;
        private System.Windows.Forms.DataGridViewImageColumn EditCol;
        private System.Windows.Forms.Button cmdCut;
        private System.Windows.Forms.Button cmdCopy;
        private System.Windows.Forms.Button cmdPaste;
    }
}
