/*
 * Modal dialog for editing table layout values: row and column counts, border, cell padding, cell
 * spacing and width. The caller sets the public properties before showing the form. The Load
 * handler copies them into the spinners, and OK copies the spinners back before closing. Cancel
 * closes without touching the properties, so they keep their earlier values.
 */
using System;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

public class TableSettingsForm : Form
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip ToolTipMain;
    private System.Windows.Forms.NumericUpDown updWidth;
    private System.Windows.Forms.NumericUpDown updBorder;
    private System.Windows.Forms.NumericUpDown updCellPadding;
    private System.Windows.Forms.NumericUpDown updCellSpacing;
    private System.Windows.Forms.Label lblUnits2;
    private System.Windows.Forms.Label lblWidth;
    private System.Windows.Forms.Label lblUnits;
    private System.Windows.Forms.Label lblCellSpacing;
    private System.Windows.Forms.Label lblCellPadding;
    private System.Windows.Forms.Label lblBorder;
    private System.Windows.Forms.GroupBox fraFormat;
    private System.Windows.Forms.Button cmdOk;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.NumericUpDown updRows;
    private System.Windows.Forms.NumericUpDown updCols;
    private System.Windows.Forms.Label lblCols;
    private System.Windows.Forms.Label lblRows;
    private System.Windows.Forms.GroupBox fraRowsAndCols;

    public int Border { get; set; }
    public int CellPadding { get; set; }
    public int CellSpacing { get; set; }
    /// <summary>
    /// When the caller sets nothing, the table is 2 by 2 at width 100, and Border, CellPadding and
    /// CellSpacing start at 0.
    /// </summary>
    public int NumRows { get; set; } = 2;
    public int NumCols { get; set; } = 2;
    public int TableWidth { get; set; } = 100;

    public TableSettingsForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool Disposing)
    {
        if (Disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(Disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Rows and columns spinners accept 1 to 999 and border 0 to 999. Width, padding and spacing
    /// keep NumericUpDown's default range of 0 to 100.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough] private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.fraFormat = new System.Windows.Forms.GroupBox();
            this.updWidth = new System.Windows.Forms.NumericUpDown();
            this.updBorder = new System.Windows.Forms.NumericUpDown();
            this.updCellPadding = new System.Windows.Forms.NumericUpDown();
            this.updCellSpacing = new System.Windows.Forms.NumericUpDown();
            this.lblUnits2 = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblUnits = new System.Windows.Forms.Label();
            this.lblCellSpacing = new System.Windows.Forms.Label();
            this.lblCellPadding = new System.Windows.Forms.Label();
            this.lblBorder = new System.Windows.Forms.Label();
            this.cmdOk = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.fraRowsAndCols = new System.Windows.Forms.GroupBox();
            this.updRows = new System.Windows.Forms.NumericUpDown();
            this.updCols = new System.Windows.Forms.NumericUpDown();
            this.lblCols = new System.Windows.Forms.Label();
            this.lblRows = new System.Windows.Forms.Label();
            this.fraFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updCellPadding)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updCellSpacing)).BeginInit();
            this.fraRowsAndCols.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updCols)).BeginInit();
            this.SuspendLayout();
            //
            //fraFormat
            //
            this.fraFormat.Controls.Add(this.updWidth);
            this.fraFormat.Controls.Add(this.updBorder);
            this.fraFormat.Controls.Add(this.updCellPadding);
            this.fraFormat.Controls.Add(this.updCellSpacing);
            this.fraFormat.Controls.Add(this.lblUnits2);
            this.fraFormat.Controls.Add(this.lblWidth);
            this.fraFormat.Controls.Add(this.lblUnits);
            this.fraFormat.Controls.Add(this.lblCellSpacing);
            this.fraFormat.Controls.Add(this.lblCellPadding);
            this.fraFormat.Controls.Add(this.lblBorder);
            this.fraFormat.Location = new System.Drawing.Point(8, 104);
            this.fraFormat.Name = "fraFormat";
            this.fraFormat.Size = new System.Drawing.Size(281, 137);
            this.fraFormat.TabIndex = 1;
            this.fraFormat.TabStop = false;
            this.fraFormat.Text = "Table Format";
            //
            //updWidth
            //
            this.updWidth.BackColor = System.Drawing.SystemColors.Window;
            this.updWidth.Location = new System.Drawing.Point(24, 104);
            this.updWidth.Name = "updWidth";
            this.updWidth.Size = new System.Drawing.Size(48, 20);
            this.updWidth.TabIndex = 8;
            //
            //updBorder
            //
            this.updBorder.BackColor = System.Drawing.SystemColors.Window;
            this.updBorder.Location = new System.Drawing.Point(24, 40);
            this.updBorder.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.updBorder.Name = "updBorder";
            this.updBorder.Size = new System.Drawing.Size(48, 20);
            this.updBorder.TabIndex = 1;
            //
            //updCellPadding
            //
            this.updCellPadding.BackColor = System.Drawing.SystemColors.Window;
            this.updCellPadding.Location = new System.Drawing.Point(112, 40);
            this.updCellPadding.Name = "updCellPadding";
            this.updCellPadding.Size = new System.Drawing.Size(48, 20);
            this.updCellPadding.TabIndex = 3;
            //
            //updCellSpacing
            //
            this.updCellSpacing.BackColor = System.Drawing.SystemColors.Window;
            this.updCellSpacing.Location = new System.Drawing.Point(200, 40);
            this.updCellSpacing.Name = "updCellSpacing";
            this.updCellSpacing.Size = new System.Drawing.Size(48, 20);
            this.updCellSpacing.TabIndex = 5;
            //
            //lblUnits2
            //
            this.lblUnits2.BackColor = System.Drawing.SystemColors.Control;
            this.lblUnits2.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblUnits2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblUnits2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnits2.Location = new System.Drawing.Point(78, 106);
            this.lblUnits2.Name = "lblUnits2";
            this.lblUnits2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblUnits2.Size = new System.Drawing.Size(129, 17);
            this.lblUnits2.TabIndex = 9;
            this.lblUnits2.Text = "% of the screen width";
            //
            //lblWidth
            //
            this.lblWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWidth.Location = new System.Drawing.Point(21, 87);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblWidth.Size = new System.Drawing.Size(114, 17);
            this.lblWidth.TabIndex = 7;
            this.lblWidth.Text = "Width of the Table";
            //
            //lblUnits
            //
            this.lblUnits.BackColor = System.Drawing.SystemColors.Control;
            this.lblUnits.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblUnits.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnits.Location = new System.Drawing.Point(8, 64);
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblUnits.Size = new System.Drawing.Size(265, 17);
            this.lblUnits.TabIndex = 6;
            this.lblUnits.Text = "(The settings above are measured in pixels.)";
            this.lblUnits.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //
            //lblCellSpacing
            //
            this.lblCellSpacing.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellSpacing.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellSpacing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblCellSpacing.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellSpacing.Location = new System.Drawing.Point(197, 24);
            this.lblCellSpacing.Name = "lblCellSpacing";
            this.lblCellSpacing.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellSpacing.Size = new System.Drawing.Size(76, 17);
            this.lblCellSpacing.TabIndex = 4;
            this.lblCellSpacing.Text = "Cell Spacing";
            //
            //lblCellPadding
            //
            this.lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellPadding.Location = new System.Drawing.Point(109, 24);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellPadding.Size = new System.Drawing.Size(75, 17);
            this.lblCellPadding.TabIndex = 2;
            this.lblCellPadding.Text = "Cell Padding";
            //
            //lblBorder
            //
            this.lblBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBorder.Location = new System.Drawing.Point(21, 24);
            this.lblBorder.Name = "lblBorder";
            this.lblBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBorder.Size = new System.Drawing.Size(69, 17);
            this.lblBorder.TabIndex = 0;
            this.lblBorder.Text = "Border";
            //
            //cmdOk
            //
            this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOk.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.cmdOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOk.Location = new System.Drawing.Point(96, 256);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOk.Size = new System.Drawing.Size(89, 25);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = "&OK";
            this.cmdOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            //
            //cmdCancel
            //
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(200, 256);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            //
            //fraRowsAndCols
            //
            this.fraRowsAndCols.Controls.Add(this.updRows);
            this.fraRowsAndCols.Controls.Add(this.updCols);
            this.fraRowsAndCols.Controls.Add(this.lblCols);
            this.fraRowsAndCols.Controls.Add(this.lblRows);
            this.fraRowsAndCols.Location = new System.Drawing.Point(8, 8);
            this.fraRowsAndCols.Name = "fraRowsAndCols";
            this.fraRowsAndCols.Size = new System.Drawing.Size(281, 81);
            this.fraRowsAndCols.TabIndex = 0;
            this.fraRowsAndCols.TabStop = false;
            this.fraRowsAndCols.Text = "Number of Rows and Columns";
            //
            //updRows
            //
            this.updRows.BackColor = System.Drawing.SystemColors.Window;
            this.updRows.Location = new System.Drawing.Point(24, 40);
            this.updRows.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.updRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.updRows.Name = "updRows";
            this.updRows.Size = new System.Drawing.Size(48, 20);
            this.updRows.TabIndex = 1;
            this.updRows.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            //updCols
            //
            this.updCols.BackColor = System.Drawing.SystemColors.Window;
            this.updCols.Location = new System.Drawing.Point(136, 40);
            this.updCols.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.updCols.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.updCols.Name = "updCols";
            this.updCols.Size = new System.Drawing.Size(48, 20);
            this.updCols.TabIndex = 3;
            this.updCols.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            //lblCols
            //
            this.lblCols.BackColor = System.Drawing.SystemColors.Control;
            this.lblCols.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCols.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblCols.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCols.Location = new System.Drawing.Point(133, 24);
            this.lblCols.Name = "lblCols";
            this.lblCols.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCols.Size = new System.Drawing.Size(112, 17);
            this.lblCols.TabIndex = 2;
            this.lblCols.Text = "Number of Columns";
            //
            //lblRows
            //
            this.lblRows.BackColor = System.Drawing.SystemColors.Control;
            this.lblRows.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblRows.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRows.Location = new System.Drawing.Point(21, 24);
            this.lblRows.Name = "lblRows";
            this.lblRows.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRows.Size = new System.Drawing.Size(89, 17);
            this.lblRows.TabIndex = 0;
            this.lblRows.Text = "Number of Rows";
            //
            //frmTableTagDialog
            //
            this.AcceptButton = this.cmdOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(297, 288);
            this.ControlBox = false;
            this.Controls.Add(this.fraFormat);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.fraRowsAndCols);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmTableTagDialog";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Table Settings";
            this.Load += new System.EventHandler(this.frmTableTagDialog_Load);
            this.fraFormat.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.updWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updCellPadding)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updCellSpacing)).EndInit();
            this.fraRowsAndCols.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.updRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updCols)).EndInit();
            this.ResumeLayout(false);
    }
    #endregion //Windows Form Designer generated code

    private void cmdCancel_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void cmdOk_Click(object sender, EventArgs e)
    {
        // cmdOk carries DialogResult.OK, so ShowDialog returns OK; only on this path do the
        // properties take the spinner values.
        NumRows = System.Convert.ToInt32(updRows.Value);
        NumCols = System.Convert.ToInt32(updCols.Value);
        Border = System.Convert.ToInt32(updBorder.Value);
        CellPadding = System.Convert.ToInt32(updCellPadding.Value);
        CellSpacing = System.Convert.ToInt32(updCellSpacing.Value);
        TableWidth = System.Convert.ToInt32(updWidth.Value);
        this.Close();
    }

    private void frmTableTagDialog_Load(object sender, EventArgs e)
    {
        // Each value must lie in its spinner's range or NumericUpDown throws, so NumRows of 0 or
        // TableWidth of 150 fails when the form loads.
        updRows.Value = NumRows;
        updCols.Value = NumCols;
        updBorder.Value = Border;
        updCellPadding.Value = CellPadding;
        updCellSpacing.Value = CellSpacing;
        updWidth.Value = TableWidth;
    }
}
