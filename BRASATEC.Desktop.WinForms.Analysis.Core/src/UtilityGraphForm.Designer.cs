namespace BRASATEC.Desktop.WinForms.Analysis.Core
{
  partial class UtilityGraphForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.tableMain = new System.Windows.Forms.TableLayoutPanel();
      this.txtStats = new System.Windows.Forms.TextBox();
      this.txtUtils = new System.Windows.Forms.TextBox();
      this.tableButton = new System.Windows.Forms.TableLayoutPanel();
      this.btClose = new System.Windows.Forms.Button();
      this.picGraph = new System.Windows.Forms.PictureBox();
      this.timerUtilities = new System.Windows.Forms.Timer(this.components);
      this.worker = new System.ComponentModel.BackgroundWorker();
      this.timerStats = new System.Windows.Forms.Timer(this.components);
      this.tableMain.SuspendLayout();
      this.tableButton.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picGraph)).BeginInit();
      this.SuspendLayout();
      // 
      // tableMain
      // 
      this.tableMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tableMain.ColumnCount = 2;
      this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableMain.Controls.Add(this.txtStats, 0, 0);
      this.tableMain.Controls.Add(this.txtUtils, 0, 1);
      this.tableMain.Controls.Add(this.tableButton, 0, 2);
      this.tableMain.Controls.Add(this.picGraph, 1, 0);
      this.tableMain.Location = new System.Drawing.Point(12, 12);
      this.tableMain.Name = "tableMain";
      this.tableMain.RowCount = 3;
      this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableMain.Size = new System.Drawing.Size(710, 488);
      this.tableMain.TabIndex = 0;
      // 
      // txtStats
      // 
      this.txtStats.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtStats.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtStats.Location = new System.Drawing.Point(0, 0);
      this.txtStats.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
      this.txtStats.Multiline = true;
      this.txtStats.Name = "txtStats";
      this.txtStats.ReadOnly = true;
      this.txtStats.Size = new System.Drawing.Size(349, 291);
      this.txtStats.TabIndex = 1;
      this.txtStats.TabStop = false;
      this.txtStats.Enter += new System.EventHandler(this.txtStats_Enter);
      // 
      // txtUtils
      // 
      this.tableMain.SetColumnSpan(this.txtUtils, 2);
      this.txtUtils.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtUtils.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtUtils.Location = new System.Drawing.Point(0, 303);
      this.txtUtils.Margin = new System.Windows.Forms.Padding(0, 12, 0, 0);
      this.txtUtils.Multiline = true;
      this.txtUtils.Name = "txtUtils";
      this.txtUtils.ReadOnly = true;
      this.txtUtils.Size = new System.Drawing.Size(710, 150);
      this.txtUtils.TabIndex = 2;
      this.txtUtils.TabStop = false;
      this.txtUtils.Enter += new System.EventHandler(this.txtUtils_Enter);
      // 
      // tableButton
      // 
      this.tableButton.AutoSize = true;
      this.tableButton.ColumnCount = 3;
      this.tableMain.SetColumnSpan(this.tableButton, 2);
      this.tableButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableButton.Controls.Add(this.btClose, 1, 0);
      this.tableButton.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableButton.Location = new System.Drawing.Point(0, 453);
      this.tableButton.Margin = new System.Windows.Forms.Padding(0);
      this.tableButton.Name = "tableButton";
      this.tableButton.RowCount = 1;
      this.tableButton.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableButton.Size = new System.Drawing.Size(710, 35);
      this.tableButton.TabIndex = 0;
      // 
      // btClose
      // 
      this.btClose.AutoSize = true;
      this.btClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.btClose.Location = new System.Drawing.Point(310, 12);
      this.btClose.Margin = new System.Windows.Forms.Padding(0, 12, 0, 0);
      this.btClose.Name = "btClose";
      this.btClose.Size = new System.Drawing.Size(89, 23);
      this.btClose.TabIndex = 0;
      this.btClose.Text = "Stop estimation";
      this.btClose.UseVisualStyleBackColor = true;
      this.btClose.Click += new System.EventHandler(this.btClose_Click);
      // 
      // picGraph
      // 
      this.picGraph.BackColor = System.Drawing.Color.White;
      this.picGraph.Dock = System.Windows.Forms.DockStyle.Fill;
      this.picGraph.Location = new System.Drawing.Point(361, 0);
      this.picGraph.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
      this.picGraph.Name = "picGraph";
      this.picGraph.Size = new System.Drawing.Size(349, 291);
      this.picGraph.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picGraph.TabIndex = 1;
      this.picGraph.TabStop = false;
      // 
      // timerUtilities
      // 
      this.timerUtilities.Enabled = true;
      this.timerUtilities.Interval = 5000;
      this.timerUtilities.Tick += new System.EventHandler(this.timerUtilities_Tick);
      // 
      // worker
      // 
      this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
      // 
      // timerStats
      // 
      this.timerStats.Enabled = true;
      this.timerStats.Interval = 3000;
      this.timerStats.Tick += new System.EventHandler(this.timerStats_Tick);
      // 
      // UtilityGraphForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(734, 512);
      this.ControlBox = false;
      this.Controls.Add(this.tableMain);
      this.DoubleBuffered = true;
      this.MinimumSize = new System.Drawing.Size(750, 550);
      this.Name = "UtilityGraphForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Utility Graph";
      this.tableMain.ResumeLayout(false);
      this.tableMain.PerformLayout();
      this.tableButton.ResumeLayout(false);
      this.tableButton.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picGraph)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableMain;
    private System.Windows.Forms.TextBox txtStats;
    private System.Windows.Forms.PictureBox picGraph;
    private System.Windows.Forms.TextBox txtUtils;
    private System.Windows.Forms.Button btClose;
    private System.Windows.Forms.TableLayoutPanel tableButton;
    private System.Windows.Forms.Timer timerUtilities;
    private System.ComponentModel.BackgroundWorker worker;
    private System.Windows.Forms.Timer timerStats;
  }
}
