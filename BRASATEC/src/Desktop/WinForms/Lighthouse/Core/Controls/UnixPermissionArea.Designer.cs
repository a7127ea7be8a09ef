using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
  public class UnixPermissionArea : UserControl
  {
    private TableLayoutPanel tableLayoutPanel;
    private GroupBox fraArea;
    private CheckBox chkRead;
    private CheckBox chkWrite;
    private CheckBox chkExecute;
    private IContainer components = null;

    [field:NonSerialized()]
    public event PermissionChangeHandler CheckChanged;
    public delegate void PermissionChangeHandler(CheckBox sender, int iOctal);
    bool m_bIgnoreEvents = false;

    
    public String Title
    { 
      get { return fraArea.Text; } 
      set { fraArea.Text = value; }
    }

    /// <summary>
    /// 0:None
    /// 1:Executable
    /// 2:Writable
    /// 3:Executable, Writable
    /// 4:Readable
    /// 5:Readable, Executable
    /// 6:Readable, Writable
    /// 7:Readable, Writable, Executable
    /// </summary>
    public int Octal
    {
      get
      {
        int iOctal =    (chkRead.Checked ? 4 : 0) + 
                        (chkWrite.Checked ? 2 : 0) + 
                        (chkExecute.Checked ? 1 : 0);
        return iOctal;
      }
      set
      {
        //Ignore events...
        m_bIgnoreEvents = true;
        chkRead.Checked = ((value & 4)==4);
        chkWrite.Checked = ((value & 2)==2);
        chkExecute.Checked = ((value & 1)==1);
        m_bIgnoreEvents = false;

        FireCheckChanged(null, value);
      }
    }

    public UnixPermissionArea()
    {
      InitializeComponent();
    }

    private void FireCheckChanged(CheckBox sender, int iOctal)
    {
      if (CheckChanged!=null && !m_bIgnoreEvents)
        CheckChanged(sender, iOctal);
    }

    private void chkRead_CheckedChanged(object sender, EventArgs e)
    {
      FireCheckChanged(chkRead, 4);
    }

    private void chkWrite_CheckedChanged(object sender, EventArgs e)
    {
      FireCheckChanged(chkWrite, 2);
    }

    private void chkExecute_CheckedChanged(object sender, EventArgs e)
    {
      FireCheckChanged(chkExecute, 1);
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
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
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.chkRead = new System.Windows.Forms.CheckBox();
            this.chkWrite = new System.Windows.Forms.CheckBox();
            this.chkExecute = new System.Windows.Forms.CheckBox();
            this.fraArea = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel.SuspendLayout();
            this.fraArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3333339F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3333321F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3333321F));
            this.tableLayoutPanel.Controls.Add(this.chkRead, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.chkWrite, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.chkExecute, 2, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(213, 31);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // chkRead
            // 
            this.chkRead.AutoSize = true;
            this.chkRead.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkRead.Location = new System.Drawing.Point(3, 3);
            this.chkRead.Name = "chkRead";
            this.chkRead.Size = new System.Drawing.Size(65, 25);
            this.chkRead.TabIndex = 0;
            this.chkRead.Text = "Read";
            this.chkRead.UseVisualStyleBackColor = true;
            this.chkRead.CheckedChanged += new System.EventHandler(this.chkRead_CheckedChanged);
            // 
            // chkWrite
            // 
            this.chkWrite.AutoSize = true;
            this.chkWrite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkWrite.Location = new System.Drawing.Point(74, 3);
            this.chkWrite.Name = "chkWrite";
            this.chkWrite.Size = new System.Drawing.Size(65, 25);
            this.chkWrite.TabIndex = 1;
            this.chkWrite.Text = "Write";
            this.chkWrite.UseVisualStyleBackColor = true;
            this.chkWrite.CheckedChanged += new System.EventHandler(this.chkWrite_CheckedChanged);
            // 
            // chkExecute
            // 
            this.chkExecute.AutoSize = true;
            this.chkExecute.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkExecute.Location = new System.Drawing.Point(145, 3);
            this.chkExecute.Name = "chkExecute";
            this.chkExecute.Size = new System.Drawing.Size(65, 25);
            this.chkExecute.TabIndex = 2;
            this.chkExecute.Text = "Execute";
            this.chkExecute.UseVisualStyleBackColor = true;
            this.chkExecute.CheckedChanged += new System.EventHandler(this.chkExecute_CheckedChanged);
            // 
            // fraArea
            // 
            this.fraArea.AutoSize = true;
            this.fraArea.Controls.Add(this.tableLayoutPanel);
            this.fraArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fraArea.Location = new System.Drawing.Point(0, 0);
            this.fraArea.Name = "fraArea";
            this.fraArea.Size = new System.Drawing.Size(219, 50);
            this.fraArea.TabIndex = 1;
            this.fraArea.TabStop = false;
            this.fraArea.Text = "permissions";
            // 
            // UnixPermissionArea
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.Controls.Add(this.fraArea);
            this.MinimumSize = new System.Drawing.Size(219, 50);
            this.Name = "UnixPermissionArea";
            this.Size = new System.Drawing.Size(219, 50);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.fraArea.ResumeLayout(false);
            this.fraArea.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion
  }
}
