using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Data.Cbc;
partial class AddConstraintGridForm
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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            btCancel = new Button();
            btSave = new Button();
            gridConstraints = new Core.DataGridView();
            colAtt = new DataGridViewNumericTextBoxColumn();
            colLevel1 = new DataGridViewNumericTextBoxColumn();
            colLevel2 = new DataGridViewNumericTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)gridConstraints).BeginInit();
            SuspendLayout();
            // 
            // btCancel
            // 
            btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Location = new Point(301, 291);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(72, 23);
            btCancel.TabIndex = 2;
            btCancel.Text = "Cancel";
            btCancel.UseVisualStyleBackColor = true;
            // 
            // btSave
            // 
            btSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btSave.DialogResult = DialogResult.OK;
            btSave.Location = new Point(223, 291);
            btSave.Name = "btSave";
            btSave.Size = new Size(72, 23);
            btSave.TabIndex = 1;
            btSave.Text = "Add";
            btSave.UseVisualStyleBackColor = true;
            btSave.Click += btSave_Click;
            // 
            // gridConstraints
            // 
            gridConstraints.AllowUserToAddRows = false;
            gridConstraints.AllowUserToDeleteRows = false;
            gridConstraints.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            gridConstraints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gridConstraints.Columns.AddRange(new DataGridViewColumn[] { colAtt, colLevel1, colLevel2 });
            gridConstraints.EditMode = DataGridViewEditMode.EditOnKeystroke;
            gridConstraints.EnableHeadersVisualStyles = false;
            gridConstraints.GridColor = SystemColors.Control;
            gridConstraints.Location = new Point(12, 12);
            gridConstraints.Name = "gridConstraints";
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            gridConstraints.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            gridConstraints.RowHeadersWidth = 50;
            gridConstraints.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gridConstraints.ShowEditingIcon = false;
            gridConstraints.Size = new Size(370, 265);
            gridConstraints.TabIndex = 0;
            gridConstraints.CellValueChanged += gridConstraints_CellValueChanged;
            // 
            // colAtt
            // 
            colAtt.AllowDecimal = false;
            colAtt.AllowNegative = false;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
            colAtt.DefaultCellStyle = dataGridViewCellStyle2;
            colAtt.FillWeight = 1F;
            colAtt.HeaderText = "Attribute";
            colAtt.Locale = new System.Globalization.CultureInfo("en-US");
            colAtt.Name = "colAtt";
            colAtt.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colLevel1
            // 
            colLevel1.AllowDecimal = false;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
            colLevel1.DefaultCellStyle = dataGridViewCellStyle3;
            colLevel1.FillWeight = 1F;
            colLevel1.HeaderText = "Preferred Level";
            colLevel1.Locale = new System.Globalization.CultureInfo("en-US");
            colLevel1.Name = "colLevel1";
            colLevel1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colLevel2
            // 
            colLevel2.AllowDecimal = false;
            colLevel2.AllowNegative = false;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            colLevel2.DefaultCellStyle = dataGridViewCellStyle4;
            colLevel2.FillWeight = 1F;
            colLevel2.HeaderText = "Other Level";
            colLevel2.Locale = new System.Globalization.CultureInfo("en-US");
            colLevel2.Name = "colLevel2";
            colLevel2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // AddConstraintGridForm
            // 
            AcceptButton = btSave;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = SystemColors.Window;
            CancelButton = btCancel;
            ClientSize = new Size(394, 326);
            Controls.Add(gridConstraints);
            Controls.Add(btCancel);
            Controls.Add(btSave);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddConstraintGridForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add Constraints";
            Load += AddConstraintGridForm_Load;
            ((System.ComponentModel.ISupportInitialize)gridConstraints).EndInit();
            ResumeLayout(false);
        }

    #endregion

    private Button btCancel;
    private Button btSave;
    private Core.DataGridView gridConstraints;
    private DataGridViewNumericTextBoxColumn colAtt;
    private DataGridViewNumericTextBoxColumn colLevel1;
    private DataGridViewNumericTextBoxColumn colLevel2;
}
