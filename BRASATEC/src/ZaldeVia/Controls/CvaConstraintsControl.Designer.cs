using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Windows.Application;

namespace BRASATEC.ZaldeVia.Controls
{
    partial class CvaConstraintsControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.chkUseConstraints = new System.Windows.Forms.CheckBox();
            this.cmdDeleteAll = new System.Windows.Forms.Button();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.lvConstraints = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.optCustomConstraints = new System.Windows.Forms.RadioButton();
            this.optAPrioriConstraints = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // chkUseConstraints
            // 
            this.chkUseConstraints.BackColor = System.Drawing.SystemColors.Control;
            this.chkUseConstraints.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkUseConstraints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseConstraints.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkUseConstraints.Location = new System.Drawing.Point(20, 25);
            this.chkUseConstraints.Name = "chkUseConstraints";
            this.chkUseConstraints.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkUseConstraints.Size = new System.Drawing.Size(180, 17);
            this.chkUseConstraints.TabIndex = 12;
            this.chkUseConstraints.Text = "Use Constraints";
            this.chkUseConstraints.UseVisualStyleBackColor = true;
            this.chkUseConstraints.CheckStateChanged += new System.EventHandler(this.chkUseConstraints_CheckStateChanged);
            // 
            // cmdDeleteAll
            // 
            this.cmdDeleteAll.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteAll.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteAll.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteAll.Location = new System.Drawing.Point(261, 410);
            this.cmdDeleteAll.Name = "cmdDeleteAll";
            this.cmdDeleteAll.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteAll.Size = new System.Drawing.Size(89, 25);
            this.cmdDeleteAll.TabIndex = 18;
            this.cmdDeleteAll.Text = "Delete All";
            this.cmdDeleteAll.UseVisualStyleBackColor = true;
            this.cmdDeleteAll.Click += new System.EventHandler(this.cmdDeleteAll_Click);
            // 
            // cmdAdd
            // 
            this.cmdAdd.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdd.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdd.Location = new System.Drawing.Point(69, 410);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdd.Size = new System.Drawing.Size(81, 25);
            this.cmdAdd.TabIndex = 16;
            this.cmdAdd.Text = "&Add...";
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // cmdDelete
            // 
            this.cmdDelete.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDelete.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDelete.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDelete.Location = new System.Drawing.Point(165, 410);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDelete.Size = new System.Drawing.Size(81, 25);
            this.cmdDelete.TabIndex = 17;
            this.cmdDelete.Text = "&Delete";
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // lvConstraints
            // 
            this.lvConstraints.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvConstraints.FullRowSelect = true;
            this.lvConstraints.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvConstraints.HideSelection = false;
            this.lvConstraints.Location = new System.Drawing.Point(69, 106);
            this.lvConstraints.Name = "lvConstraints";
            this.lvConstraints.Size = new System.Drawing.Size(446, 297);
            this.lvConstraints.TabIndex = 15;
            this.lvConstraints.UseCompatibleStateImageBehavior = false;
            this.lvConstraints.View = System.Windows.Forms.View.Details;
            // 
            // optCustomConstraints
            // 
            this.optCustomConstraints.BackColor = System.Drawing.SystemColors.Control;
            this.optCustomConstraints.Cursor = System.Windows.Forms.Cursors.Default;
            this.optCustomConstraints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optCustomConstraints.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optCustomConstraints.Location = new System.Drawing.Point(45, 82);
            this.optCustomConstraints.Name = "optCustomConstraints";
            this.optCustomConstraints.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optCustomConstraints.Size = new System.Drawing.Size(361, 17);
            this.optCustomConstraints.TabIndex = 14;
            this.optCustomConstraints.TabStop = true;
            this.optCustomConstraints.Text = "Custom Constraints";
            this.optCustomConstraints.UseVisualStyleBackColor = true;
            this.optCustomConstraints.CheckedChanged += new System.EventHandler(this.optCustomConstraints_CheckedChanged);
            // 
            // optAPrioriConstraints
            // 
            this.optAPrioriConstraints.BackColor = System.Drawing.SystemColors.Control;
            this.optAPrioriConstraints.Cursor = System.Windows.Forms.Cursors.Default;
            this.optAPrioriConstraints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optAPrioriConstraints.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optAPrioriConstraints.Location = new System.Drawing.Point(45, 58);
            this.optAPrioriConstraints.Name = "optAPrioriConstraints";
            this.optAPrioriConstraints.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optAPrioriConstraints.Size = new System.Drawing.Size(361, 17);
            this.optAPrioriConstraints.TabIndex = 13;
            this.optAPrioriConstraints.TabStop = true;
            this.optAPrioriConstraints.Text = "Constrain to the a priori rankings pre-specified on the Attributes dialog";
            this.optAPrioriConstraints.UseVisualStyleBackColor = true;
            this.optAPrioriConstraints.CheckedChanged += new System.EventHandler(this.optAPrioriConstraints_CheckedChanged);
            // 
            // CvaConstraintsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cmdDeleteAll);
            this.Controls.Add(this.cmdAdd);
            this.Controls.Add(this.cmdDelete);
            this.Controls.Add(this.lvConstraints);
            this.Controls.Add(this.optCustomConstraints);
            this.Controls.Add(this.optAPrioriConstraints);
            this.Controls.Add(this.chkUseConstraints);
            this.Name = "CvaConstraintsControl";
            this.Size = new System.Drawing.Size(568, 467);
            this.Load += new System.EventHandler(this.dlgConstraints_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private CheckBox chkUseConstraints;
        private Button cmdDeleteAll;
        private Button cmdAdd;
        private Button cmdDelete;
        private ListView lvConstraints;
        private ColumnHeader columnHeader1;
        private RadioButton optCustomConstraints;
        private RadioButton optAPrioriConstraints;
    }
}
