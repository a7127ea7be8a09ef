namespace BRASATEC.ZaldeVia.Forms
{
    partial class CustomLogicForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.ListView lvAdvancedDataFieldValues;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        internal System.Windows.Forms.Label lblAdvancedDataFieldRefType;
        private System.Windows.Forms.ListBox lbAdvancedDataFields;
        internal System.Windows.Forms.Button cmdAdvancedOperator;
        internal System.Windows.Forms.Button cmdAdvancedVerify;
        private System.Windows.Forms.Button cmdClose;
        internal System.Windows.Forms.Label lblAdvancedDataFieldRef;
        private System.Windows.Forms.TextBox txtAdvancedLogic;
        public BRASATEC.ZaldeVia.Controls.NameMaskEdit ctlAdvancedName;
        private System.Windows.Forms.Label lblLogic;
        private System.Windows.Forms.Label lblAdvancedName;
        private System.Windows.Forms.TextBox txtAdvancedComment;
        private System.Windows.Forms.Label lblAdvancedComment;
        private System.Windows.Forms.ContextMenuStrip mnuAdvancedOp;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpEqualTo;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpNotEqualTo;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpGreaterThan;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpGreaterThanOrEqualTo;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpLessThan;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpLessThanOrEqualTo;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpAnd;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpOr;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpNot;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpContains;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpDoesNotContain;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpIsBlank;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpIsNotBlank;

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
            this.components = new System.ComponentModel.Container();
            this.cmdOK = new System.Windows.Forms.Button();
            this.lvAdvancedDataFieldValues = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.lblAdvancedDataFieldRefType = new System.Windows.Forms.Label();
            this.lbAdvancedDataFields = new System.Windows.Forms.ListBox();
            this.cmdClose = new System.Windows.Forms.Button();
            this.lblAdvancedDataFieldRef = new System.Windows.Forms.Label();
            this.txtAdvancedLogic = new System.Windows.Forms.TextBox();
            this.lblLogic = new System.Windows.Forms.Label();
            this.lblAdvancedName = new System.Windows.Forms.Label();
            this.txtAdvancedComment = new System.Windows.Forms.TextBox();
            this.lblAdvancedComment = new System.Windows.Forms.Label();
            this.cmdAdvancedOperator = new System.Windows.Forms.Button();
            this.cmdAdvancedVerify = new System.Windows.Forms.Button();
            this.mnuAdvancedOp = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAdvancedOpEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpNotEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpGreaterThan = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpGreaterThanOrEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpLessThan = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpLessThanOrEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpAnd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpOr = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpNot = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpContains = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpDoesNotContain = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpIsBlank = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpIsNotBlank = new System.Windows.Forms.ToolStripMenuItem();
            this.ctlAdvancedName = new BRASATEC.ZaldeVia.Controls.NameMaskEdit();
            this.mnuAdvancedOp.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(534, 344);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(99, 25);
            this.cmdOK.TabIndex = 17;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lvAdvancedDataFieldValues
            // 
            this.lvAdvancedDataFieldValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lvAdvancedDataFieldValues.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lvAdvancedDataFieldValues.FullRowSelect = true;
            this.lvAdvancedDataFieldValues.HideSelection = false;
            this.lvAdvancedDataFieldValues.Location = new System.Drawing.Point(326, 87);
            this.lvAdvancedDataFieldValues.MultiSelect = false;
            this.lvAdvancedDataFieldValues.Name = "lvAdvancedDataFieldValues";
            this.lvAdvancedDataFieldValues.Size = new System.Drawing.Size(414, 223);
            this.lvAdvancedDataFieldValues.TabIndex = 23;
            this.lvAdvancedDataFieldValues.UseCompatibleStateImageBehavior = false;
            this.lvAdvancedDataFieldValues.View = System.Windows.Forms.View.Details;
            this.lvAdvancedDataFieldValues.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvAdvancedDataFieldValues_MouseDoubleClick);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Description";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Value";
            // 
            // lblAdvancedDataFieldRefType
            // 
            this.lblAdvancedDataFieldRefType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblAdvancedDataFieldRefType.AutoSize = true;
            this.lblAdvancedDataFieldRefType.BackColor = System.Drawing.SystemColors.Control;
            this.lblAdvancedDataFieldRefType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAdvancedDataFieldRefType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdvancedDataFieldRefType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAdvancedDataFieldRefType.Location = new System.Drawing.Point(94, 294);
            this.lblAdvancedDataFieldRefType.Name = "lblAdvancedDataFieldRefType";
            this.lblAdvancedDataFieldRefType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdvancedDataFieldRefType.Size = new System.Drawing.Size(75, 13);
            this.lblAdvancedDataFieldRefType.TabIndex = 24;
            this.lblAdvancedDataFieldRefType.Text = "Selected type:";
            // 
            // lbAdvancedDataFields
            // 
            this.lbAdvancedDataFields.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.lbAdvancedDataFields.FormattingEnabled = true;
            this.lbAdvancedDataFields.Location = new System.Drawing.Point(97, 87);
            this.lbAdvancedDataFields.Name = "lbAdvancedDataFields";
            this.lbAdvancedDataFields.Size = new System.Drawing.Size(222, 199);
            this.lbAdvancedDataFields.TabIndex = 22;
            this.lbAdvancedDataFields.SelectedIndexChanged += new System.EventHandler(this.lbAdvancedDataFields_SelectedIndexChanged);
            this.lbAdvancedDataFields.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbAdvancedDataFields_MouseDoubleClick);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Location = new System.Drawing.Point(641, 344);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(99, 25);
            this.cmdClose.TabIndex = 20;
            this.cmdClose.Text = "Cancel";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // lblAdvancedDataFieldRef
            // 
            this.lblAdvancedDataFieldRef.AutoSize = true;
            this.lblAdvancedDataFieldRef.BackColor = System.Drawing.SystemColors.Control;
            this.lblAdvancedDataFieldRef.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAdvancedDataFieldRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdvancedDataFieldRef.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAdvancedDataFieldRef.Location = new System.Drawing.Point(94, 70);
            this.lblAdvancedDataFieldRef.Name = "lblAdvancedDataFieldRef";
            this.lblAdvancedDataFieldRef.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdvancedDataFieldRef.Size = new System.Drawing.Size(132, 13);
            this.lblAdvancedDataFieldRef.TabIndex = 21;
            this.lblAdvancedDataFieldRef.Text = "Data field quick reference:";
            // 
            // txtAdvancedLogic
            // 
            this.txtAdvancedLogic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdvancedLogic.HideSelection = false;
            this.txtAdvancedLogic.Location = new System.Drawing.Point(97, 43);
            this.txtAdvancedLogic.Name = "txtAdvancedLogic";
            this.txtAdvancedLogic.Size = new System.Drawing.Size(501, 20);
            this.txtAdvancedLogic.TabIndex = 16;
            // 
            // lblLogic
            // 
            this.lblLogic.Location = new System.Drawing.Point(20, 46);
            this.lblLogic.Name = "lblLogic";
            this.lblLogic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLogic.Size = new System.Drawing.Size(73, 17);
            this.lblLogic.TabIndex = 15;
            this.lblLogic.Text = "Logic";
            this.lblLogic.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAdvancedName
            // 
            this.lblAdvancedName.Location = new System.Drawing.Point(23, 15);
            this.lblAdvancedName.Name = "lblAdvancedName";
            this.lblAdvancedName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdvancedName.Size = new System.Drawing.Size(70, 17);
            this.lblAdvancedName.TabIndex = 13;
            this.lblAdvancedName.Text = "Name";
            this.lblAdvancedName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtAdvancedComment
            // 
            this.txtAdvancedComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdvancedComment.Location = new System.Drawing.Point(97, 318);
            this.txtAdvancedComment.Name = "txtAdvancedComment";
            this.txtAdvancedComment.Size = new System.Drawing.Size(644, 20);
            this.txtAdvancedComment.TabIndex = 26;
            // 
            // lblAdvancedComment
            // 
            this.lblAdvancedComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblAdvancedComment.Location = new System.Drawing.Point(18, 321);
            this.lblAdvancedComment.Name = "lblAdvancedComment";
            this.lblAdvancedComment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdvancedComment.Size = new System.Drawing.Size(73, 17);
            this.lblAdvancedComment.TabIndex = 25;
            this.lblAdvancedComment.Text = "Comment";
            this.lblAdvancedComment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmdAdvancedOperator
            // 
            this.cmdAdvancedOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAdvancedOperator.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvancedOperator.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvancedOperator.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvancedOperator.Location = new System.Drawing.Point(604, 41);
            this.cmdAdvancedOperator.Name = "cmdAdvancedOperator";
            this.cmdAdvancedOperator.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvancedOperator.Size = new System.Drawing.Size(105, 24);
            this.cmdAdvancedOperator.TabIndex = 18;
            this.cmdAdvancedOperator.Text = "Operators...";
            this.cmdAdvancedOperator.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdAdvancedOperator.UseVisualStyleBackColor = true;
            this.cmdAdvancedOperator.Click += new System.EventHandler(this.cmdAdvancedOperator_Click);
            // 
            // cmdAdvancedVerify
            // 
            this.cmdAdvancedVerify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAdvancedVerify.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvancedVerify.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvancedVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdvancedVerify.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvancedVerify.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_16;
            this.cmdAdvancedVerify.Location = new System.Drawing.Point(715, 41);
            this.cmdAdvancedVerify.Name = "cmdAdvancedVerify";
            this.cmdAdvancedVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvancedVerify.Size = new System.Drawing.Size(25, 24);
            this.cmdAdvancedVerify.TabIndex = 19;
            this.cmdAdvancedVerify.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdAdvancedVerify.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdAdvancedVerify.UseVisualStyleBackColor = true;
            this.cmdAdvancedVerify.Click += new System.EventHandler(this.cmdAdvancedVerify_Click);
            // 
            // mnuAdvancedOp
            // 
            this.mnuAdvancedOp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAdvancedOpEqualTo,
            this.mnuAdvancedOpNotEqualTo,
            this.mnuAdvancedOpGreaterThan,
            this.mnuAdvancedOpGreaterThanOrEqualTo,
            this.mnuAdvancedOpLessThan,
            this.mnuAdvancedOpLessThanOrEqualTo,
            this.mnuAdvancedOpAnd,
            this.mnuAdvancedOpOr,
            this.mnuAdvancedOpNot,
            this.mnuAdvancedOpContains,
            this.mnuAdvancedOpDoesNotContain,
            this.mnuAdvancedOpIsBlank,
            this.mnuAdvancedOpIsNotBlank});
            this.mnuAdvancedOp.Name = "mnuAdvancedOperator";
            this.mnuAdvancedOp.Size = new System.Drawing.Size(199, 290);
            // 
            // mnuAdvancedOpEqualTo
            // 
            this.mnuAdvancedOpEqualTo.Name = "mnuAdvancedOpEqualTo";
            this.mnuAdvancedOpEqualTo.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpEqualTo.Text = "equal to";
            this.mnuAdvancedOpEqualTo.Click += new System.EventHandler(this.mnuAdvancedOpEqualTo_Click);
            // 
            // mnuAdvancedOpNotEqualTo
            // 
            this.mnuAdvancedOpNotEqualTo.Name = "mnuAdvancedOpNotEqualTo";
            this.mnuAdvancedOpNotEqualTo.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpNotEqualTo.Text = "not equal to";
            this.mnuAdvancedOpNotEqualTo.Click += new System.EventHandler(this.mnuAdvancedOpNotEqualTo_Click);
            // 
            // mnuAdvancedOpGreaterThan
            // 
            this.mnuAdvancedOpGreaterThan.Name = "mnuAdvancedOpGreaterThan";
            this.mnuAdvancedOpGreaterThan.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpGreaterThan.Text = "greater than";
            this.mnuAdvancedOpGreaterThan.Click += new System.EventHandler(this.mnuAdvancedOpGreaterThan_Click);
            // 
            // mnuAdvancedOpGreaterThanOrEqualTo
            // 
            this.mnuAdvancedOpGreaterThanOrEqualTo.Name = "mnuAdvancedOpGreaterThanOrEqualTo";
            this.mnuAdvancedOpGreaterThanOrEqualTo.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpGreaterThanOrEqualTo.Text = "greater than or equal to";
            this.mnuAdvancedOpGreaterThanOrEqualTo.Click += new System.EventHandler(this.mnuAdvancedOpGreaterThanOrEqualTo_Click);
            // 
            // mnuAdvancedOpLessThan
            // 
            this.mnuAdvancedOpLessThan.Name = "mnuAdvancedOpLessThan";
            this.mnuAdvancedOpLessThan.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpLessThan.Text = "less than";
            this.mnuAdvancedOpLessThan.Click += new System.EventHandler(this.mnuAdvancedOpLessThan_Click);
            // 
            // mnuAdvancedOpLessThanOrEqualTo
            // 
            this.mnuAdvancedOpLessThanOrEqualTo.Name = "mnuAdvancedOpLessThanOrEqualTo";
            this.mnuAdvancedOpLessThanOrEqualTo.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpLessThanOrEqualTo.Text = "less than or equal to";
            this.mnuAdvancedOpLessThanOrEqualTo.Click += new System.EventHandler(this.mnuAdvancedOpLessThanOrEqualTo_Click);
            // 
            // mnuAdvancedOpAnd
            // 
            this.mnuAdvancedOpAnd.Name = "mnuAdvancedOpAnd";
            this.mnuAdvancedOpAnd.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpAnd.Text = "and";
            this.mnuAdvancedOpAnd.Click += new System.EventHandler(this.mnuAdvancedOpAnd_Click);
            // 
            // mnuAdvancedOpOr
            // 
            this.mnuAdvancedOpOr.Name = "mnuAdvancedOpOr";
            this.mnuAdvancedOpOr.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpOr.Text = "or";
            this.mnuAdvancedOpOr.Click += new System.EventHandler(this.mnuAdvancedOpOr_Click);
            // 
            // mnuAdvancedOpNot
            // 
            this.mnuAdvancedOpNot.Name = "mnuAdvancedOpNot";
            this.mnuAdvancedOpNot.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpNot.Text = "not";
            this.mnuAdvancedOpNot.Click += new System.EventHandler(this.mnuAdvancedOpNot_Click);
            // 
            // mnuAdvancedOpContains
            // 
            this.mnuAdvancedOpContains.Name = "mnuAdvancedOpContains";
            this.mnuAdvancedOpContains.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpContains.Text = "contains";
            this.mnuAdvancedOpContains.Click += new System.EventHandler(this.mnuAdvancedOpContains_Click);
            // 
            // mnuAdvancedOpDoesNotContain
            // 
            this.mnuAdvancedOpDoesNotContain.Name = "mnuAdvancedOpDoesNotContain";
            this.mnuAdvancedOpDoesNotContain.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpDoesNotContain.Text = "does not contain";
            this.mnuAdvancedOpDoesNotContain.Click += new System.EventHandler(this.mnuAdvancedOpDoesNotContain_Click);
            // 
            // mnuAdvancedOpIsBlank
            // 
            this.mnuAdvancedOpIsBlank.Name = "mnuAdvancedOpIsBlank";
            this.mnuAdvancedOpIsBlank.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpIsBlank.Text = "is blank";
            this.mnuAdvancedOpIsBlank.Click += new System.EventHandler(this.mnuAdvancedOpIsBlank_Click);
            // 
            // mnuAdvancedOpIsNotBlank
            // 
            this.mnuAdvancedOpIsNotBlank.Name = "mnuAdvancedOpIsNotBlank";
            this.mnuAdvancedOpIsNotBlank.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpIsNotBlank.Text = "is not blank";
            this.mnuAdvancedOpIsNotBlank.Click += new System.EventHandler(this.mnuAdvancedOpIsNotBlank_Click);
            // 
            // ctlAdvancedName
            // 
            this.ctlAdvancedName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAdvancedName.Location = new System.Drawing.Point(97, 12);
            this.ctlAdvancedName.Name = "ctlAdvancedName";
            this.ctlAdvancedName.Size = new System.Drawing.Size(276, 20);
            this.ctlAdvancedName.TabIndex = 14;
            // 
            // CustomLogicForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(782, 381);
            this.ControlBox = false;
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lvAdvancedDataFieldValues);
            this.Controls.Add(this.lblAdvancedDataFieldRefType);
            this.Controls.Add(this.lbAdvancedDataFields);
            this.Controls.Add(this.cmdAdvancedOperator);
            this.Controls.Add(this.cmdAdvancedVerify);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.lblAdvancedDataFieldRef);
            this.Controls.Add(this.txtAdvancedLogic);
            this.Controls.Add(this.ctlAdvancedName);
            this.Controls.Add(this.lblLogic);
            this.Controls.Add(this.lblAdvancedName);
            this.Controls.Add(this.txtAdvancedComment);
            this.Controls.Add(this.lblAdvancedComment);
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "CustomLogicForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Custom Logic";
            this.Activated += new System.EventHandler(this.AdvancedFilters_Activated);
            this.mnuAdvancedOp.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
