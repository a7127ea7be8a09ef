namespace BRASATEC.ZaldeVia.Controls
{
    public partial class MaxDiffConstraints
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imgProhibitIcon;
        private System.Windows.Forms.ToolTip ToolTipMain;
        private System.Windows.Forms.ListView lvConstraintLeft;
        private System.Windows.Forms.Button cmdDelete;
        private System.Windows.Forms.ListView lstConstraintRight;
        private System.Windows.Forms.Label lblLessPreferredItem;
        private System.Windows.Forms.Label lblPreferredItem;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.CheckBox chkUseScaleConstraints;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaxDiffConstraints));
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.lvConstraintLeft = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imgProhibitIcon = new System.Windows.Forms.ImageList(this.components);
            this.cmdDelete = new System.Windows.Forms.Button();
            this.lstConstraintRight = new System.Windows.Forms.ListView();
            this.lblLessPreferredItem = new System.Windows.Forms.Label();
            this.lblPreferredItem = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.chkUseScaleConstraints = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            //
            // lvConstraintLeft
            //
            this.lvConstraintLeft.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvConstraintLeft.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader1 });
            this.lvConstraintLeft.FullRowSelect = true;
            this.lvConstraintLeft.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvConstraintLeft.HideSelection = false;
            this.lvConstraintLeft.Location = new System.Drawing.Point(0, 17);
            this.lvConstraintLeft.Name = "lvConstraintLeft";
            this.lvConstraintLeft.Size = new System.Drawing.Size(284, 410);
            this.lvConstraintLeft.SmallImageList = this.imgProhibitIcon;
            this.lvConstraintLeft.TabIndex = 1;
            this.lvConstraintLeft.UseCompatibleStateImageBehavior = false;
            this.lvConstraintLeft.View = System.Windows.Forms.View.Details;
            this.lvConstraintLeft.SelectedIndexChanged += new System.EventHandler(this.lvConstraintLeft_SelectedIndexChanged);
            //
            // columnHeader1
            //
            this.columnHeader1.Width = 357;
            //
            // imgProhibitIcon
            //
            this.imgProhibitIcon.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imgProhibitIcon.ImageStream");
            this.imgProhibitIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imgProhibitIcon.Images.SetKeyName(0, "constrained");
            //
            // cmdDelete
            //
            this.cmdDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cmdDelete.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDelete.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdDelete.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDelete.Location = new System.Drawing.Point(8, 436);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDelete.Size = new System.Drawing.Size(89, 25);
            this.cmdDelete.TabIndex = 4;
            this.cmdDelete.Text = "Delete All";
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            //
            // lstConstraintRight
            //
            this.lstConstraintRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lstConstraintRight.CheckBoxes = true;
            this.lstConstraintRight.FullRowSelect = true;
            this.lstConstraintRight.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstConstraintRight.HideSelection = false;
            this.lstConstraintRight.Location = new System.Drawing.Point(0, 17);
            this.lstConstraintRight.MultiSelect = false;
            this.lstConstraintRight.Name = "lstConstraintRight";
            this.lstConstraintRight.Size = new System.Drawing.Size(305, 410);
            this.lstConstraintRight.TabIndex = 3;
            this.lstConstraintRight.UseCompatibleStateImageBehavior = false;
            this.lstConstraintRight.View = System.Windows.Forms.View.List;
            this.lstConstraintRight.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstConstraintRight_ItemCheck);
            //
            // lblLessPreferredItem
            //
            this.lblLessPreferredItem.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblLessPreferredItem.BackColor = System.Drawing.SystemColors.Control;
            this.lblLessPreferredItem.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLessPreferredItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblLessPreferredItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLessPreferredItem.Location = new System.Drawing.Point(0, 0);
            this.lblLessPreferredItem.Name = "lblLessPreferredItem";
            this.lblLessPreferredItem.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLessPreferredItem.Size = new System.Drawing.Size(305, 17);
            this.lblLessPreferredItem.TabIndex = 2;
            this.lblLessPreferredItem.Text = "over the following item(s):";
            //
            // lblPreferredItem
            //
            this.lblPreferredItem.BackColor = System.Drawing.SystemColors.Control;
            this.lblPreferredItem.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPreferredItem.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPreferredItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblPreferredItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPreferredItem.Location = new System.Drawing.Point(0, 0);
            this.lblPreferredItem.Name = "lblPreferredItem";
            this.lblPreferredItem.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPreferredItem.Size = new System.Drawing.Size(284, 17);
            this.lblPreferredItem.TabIndex = 0;
            this.lblPreferredItem.Text = "Prefer this item:";
            //
            // splitContainer1
            //
            this.splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.splitContainer1.Location = new System.Drawing.Point(8, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.lvConstraintLeft);
            this.splitContainer1.Panel1.Controls.Add(this.lblPreferredItem);
            this.splitContainer1.Panel2.Controls.Add(this.lstConstraintRight);
            this.splitContainer1.Panel2.Controls.Add(this.lblLessPreferredItem);
            this.splitContainer1.Size = new System.Drawing.Size(593, 427);
            this.splitContainer1.SplitterDistance = 284;
            this.splitContainer1.TabIndex = 4;
            //
            // chkUseScaleConstraints
            //
            this.chkUseScaleConstraints.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.chkUseScaleConstraints.AutoSize = true;
            this.chkUseScaleConstraints.Location = new System.Drawing.Point(8, 467);
            this.chkUseScaleConstraints.Name = "chkUseScaleConstraints";
            this.chkUseScaleConstraints.Size = new System.Drawing.Size(197, 17);
            this.chkUseScaleConstraints.TabIndex = 5;
            this.chkUseScaleConstraints.Text = "Constrain groups to a common scale";
            this.chkUseScaleConstraints.UseVisualStyleBackColor = true;
            //
            // MaxDiffConstraints
            //
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.chkUseScaleConstraints);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cmdDelete);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Name = "MaxDiffConstraints";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(610, 509);
            this.Load += new System.EventHandler(this.dlgMaxDiffConstraints_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgMaxDiffConstraints_HelpRequested);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
