using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

partial class AcbcTestDesignResultsForm
{
    private IContainer components;
    private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarpointSpreadWrapper _fpSpread;
    private FarPoint.Win.Spread.SheetView _sheetView;
    private ContextMenuStrip _gridContextMenu;
    private ToolStripMenuItem _copyMenuItem;
    private Button _openOutputFolderButton;
    private Button _closeButton;
    private TableLayoutPanel _tableLayoutPanel;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
 
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(AcbcTestDesignResultsForm));
        this._fpSpread = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarpointSpreadWrapper();
        this._gridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this._copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this._sheetView = new FarPoint.Win.Spread.SheetView();
        this._closeButton = new System.Windows.Forms.Button();
        this._openOutputFolderButton = new System.Windows.Forms.Button();
        this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        ((System.ComponentModel.ISupportInitialize)(this._fpSpread)).BeginInit();
        this._gridContextMenu.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this._sheetView)).BeginInit();
        this._tableLayoutPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // _fpSpread
        // 
        this._fpSpread.AccessibleDescription = "fpGrid, Sheet1, Row 0, Column 0, ";
        this._fpSpread.AllowUserZoom = false;
        this._fpSpread.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
        this._tableLayoutPanel.SetColumnSpan(this._fpSpread, 3);
        this._fpSpread.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
        this._fpSpread.ContextMenuStrip = _gridContextMenu;
        this._fpSpread.Dock = System.Windows.Forms.DockStyle.Fill;
        this._fpSpread.DoubleArithmeticError = 0D;
        this._fpSpread.Font = new System.Drawing.Font("Arial", 10F);
        this._fpSpread.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
        this._fpSpread.Location = new System.Drawing.Point(3, 3);
        this._fpSpread.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
        this._fpSpread.Name = "_fpSpread";
        this._fpSpread.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
        this._fpSpread.ScrollBarTrackPolicy = FarPoint.Win.Spread.ScrollBarTrackPolicy.Both;
        this._fpSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] { this._sheetView });
        this._fpSpread.Size = new System.Drawing.Size(768, 507);
        this._fpSpread.TabIndex = 0;
        this._fpSpread.TabStripInsertTab = false;
        this._fpSpread.UseDoubleArithmeticError = false;
        this._fpSpread.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
        // 
        // _gridContextMenu
        // 
        this._gridContextMenu.Items.AddRange(new ToolStripItem[] { this._copyMenuItem });
        this._gridContextMenu.Name = "_gridContextMenu";
        this._gridContextMenu.Size = new System.Drawing.Size(103, 26);
        // 
        // _copyMenuItem
        // 
        this._copyMenuItem.Name = "_copyMenuItem";
        this._copyMenuItem.Size = new System.Drawing.Size(102, 22);
        this._copyMenuItem.Text = "Copy";
        this._copyMenuItem.Click += new System.EventHandler(this.Copy_Click);
        // 
        // _sheetView
        // 
        this._sheetView.Reset();
        this._sheetView.SheetName = "Sheet1";
        // Formulas and custom names must be loaded with R1C1 reference style
        this._sheetView.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
        this._sheetView.AutoCalculation = false;
        this._sheetView.AutoSortFrozenRows = false;
        this._sheetView.AutoSortTrailingFrozenRows = false;
        this._sheetView.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
        // 
        // _closeButton
        // 
        this._closeButton.Location = new System.Drawing.Point(683, 523);
        this._closeButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
        this._closeButton.Name = "_closeButton";
        this._closeButton.Size = new System.Drawing.Size(81, 25);
        this._closeButton.TabIndex = 3;
        this._closeButton.Text = "Close";
        this._closeButton.UseVisualStyleBackColor = true;
        this._closeButton.Click += new System.EventHandler(this.Close_Click);
        // 
        // _openOutputFolderButton
        //
        this._openOutputFolderButton.Image = global::LighthouseStudio.Core.Properties.Resources.folder_open_16;
        this._openOutputFolderButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this._openOutputFolderButton.Location = new System.Drawing.Point(520, 523);
        this._openOutputFolderButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
        this._openOutputFolderButton.Name = "_openOutputFolderButton";
        this._openOutputFolderButton.Size = new System.Drawing.Size(150, 25);
        this._openOutputFolderButton.TabIndex = 4;
        this._openOutputFolderButton.Text = "Open Output Folder...";
        this._openOutputFolderButton.UseVisualStyleBackColor = true;
        this._openOutputFolderButton.Click += new System.EventHandler(this.OpenOutputFolder_Click);
        // 
        // _tableLayoutPanel
        // 
        this._tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
        this._tableLayoutPanel.ColumnCount = 3;
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this._tableLayoutPanel.Controls.Add(this._closeButton, 2, 1);
        this._tableLayoutPanel.Controls.Add(this._openOutputFolderButton, 1, 1);
        this._tableLayoutPanel.Controls.Add(this._fpSpread, 0, 0);
        this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._tableLayoutPanel.Location = new System.Drawing.Point(5, 5);
        this._tableLayoutPanel.Name = "_tableLayoutPanel";
        this._tableLayoutPanel.RowCount = 2;
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._tableLayoutPanel.Size = new System.Drawing.Size(774, 551);
        this._tableLayoutPanel.TabIndex = 5;
        // 
        // AcbcTestDesignResultsForm
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.ClientSize = new System.Drawing.Size(784, 561);
        this.ControlBox = false;
        this.Controls.Add(this._tableLayoutPanel);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MinimumSize = new System.Drawing.Size(400, 300);
        this.Name = "AcbcTestDesignResultsForm";
        this.Padding = new System.Windows.Forms.Padding(5);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "ACBC Test Design";
        this.Load += new System.EventHandler(this.AcbcTestDesignResultsForm_Load);
        this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AcbcTestDesignResultsForm_HelpRequested);
        ((System.ComponentModel.ISupportInitialize)(this._fpSpread)).EndInit();
        this._gridContextMenu.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this._sheetView)).EndInit();
        this._tableLayoutPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
