namespace BRASATEC.Desktop.WinForms.Data.Core
{
    partial class SquareMatrixView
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
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.gridMatrix = new BRASATEC.Desktop.WinForms.Core.DataGridView();
            this.toolStripParameters = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelTitle = new System.Windows.Forms.ToolStripLabel();
            this.toolStripNumVariables = new BRASATEC.Desktop.WinForms.Core.ToolStripNumericUpDown();
            this.toolStripLabelVariables = new System.Windows.Forms.ToolStripLabel();
            ((System.ComponentModel.ISupportInitialize)(this.gridMatrix)).BeginInit();
            this.toolStripParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridMatrix
            // 
            this.gridMatrix.AllowUserToAddRows = false;
            this.gridMatrix.AllowUserToDeleteRows = false;
            this.gridMatrix.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridMatrix.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridMatrix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridMatrix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridMatrix.EnableHeadersVisualStyles = false;
            this.gridMatrix.GridColor = System.Drawing.SystemColors.Control;
            this.gridMatrix.Location = new System.Drawing.Point(0, 26);
            this.gridMatrix.Name = "gridMatrix";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridMatrix.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridMatrix.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridMatrix.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridMatrix.ShowEditingIcon = false;
            this.gridMatrix.Size = new System.Drawing.Size(400, 374);
            this.gridMatrix.TabIndex = 3;
            this.gridMatrix.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridMatrix_DataError);
            // 
            // toolStripParameters
            // 
            this.toolStripParameters.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripParameters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelTitle,
            this.toolStripNumVariables,
            this.toolStripLabelVariables});
            this.toolStripParameters.Location = new System.Drawing.Point(0, 0);
            this.toolStripParameters.Name = "toolStripParameters";
            this.toolStripParameters.Size = new System.Drawing.Size(400, 26);
            this.toolStripParameters.TabIndex = 2;
            this.toolStripParameters.Text = "toolStrip1";
            // 
            // toolStripLabelTitle
            // 
            this.toolStripLabelTitle.Name = "toolStripLabelTitle";
            this.toolStripLabelTitle.Size = new System.Drawing.Size(76, 23);
            this.toolStripLabelTitle.Text = "SquareMatrix";
            // 
            // toolStripNumVariables
            // 
            this.toolStripNumVariables.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripNumVariables.AutoSize = false;
            this.toolStripNumVariables.Increment = 1;
            this.toolStripNumVariables.Maximum = 1000;
            this.toolStripNumVariables.Minimum = 0;
            this.toolStripNumVariables.Name = "toolStripNumVariables";
            this.toolStripNumVariables.Size = new System.Drawing.Size(50, 23);
            this.toolStripNumVariables.Text = "1";
            this.toolStripNumVariables.Value = 1;
            // 
            // toolStripLabelVariables
            // 
            this.toolStripLabelVariables.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelVariables.Name = "toolStripLabelVariables";
            this.toolStripLabelVariables.Size = new System.Drawing.Size(54, 23);
            this.toolStripLabelVariables.Text = "Variables";
            // 
            // SquareMatrixView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridMatrix);
            this.Controls.Add(this.toolStripParameters);
            this.Name = "SquareMatrixView";
            this.Size = new System.Drawing.Size(400, 400);
            ((System.ComponentModel.ISupportInitialize)(this.gridMatrix)).EndInit();
            this.toolStripParameters.ResumeLayout(false);
            this.toolStripParameters.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected BRASATEC.Desktop.WinForms.Core.DataGridView gridMatrix;
        protected System.Windows.Forms.ToolStrip toolStripParameters;
        protected System.Windows.Forms.ToolStripLabel toolStripLabelTitle;
        protected BRASATEC.Desktop.WinForms.Core.ToolStripNumericUpDown toolStripNumVariables;
        protected System.Windows.Forms.ToolStripLabel toolStripLabelVariables;
    }
}
