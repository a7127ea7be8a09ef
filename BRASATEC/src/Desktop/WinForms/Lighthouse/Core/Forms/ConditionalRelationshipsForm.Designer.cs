namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
  partial class ConditionalRelationshipsForm
  {
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConditionalRelationshipsForm));
      this._attributeVisibilityButton = new System.Windows.Forms.Button();
      this._printButton = new System.Windows.Forms.Button();
      this._helpButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this._okButton = new System.Windows.Forms.Button();
      this._relationshipsSplitContainer = new System.Windows.Forms.SplitContainer();
      this._relationshipsGroupBox = new System.Windows.Forms.GroupBox();
      this._relationshipTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this._relationshipFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this._addRelationshipButton = new System.Windows.Forms.Button();
      this._deleteRelationshipButton = new System.Windows.Forms.Button();
      this._editRelationshipButton = new System.Windows.Forms.Button();
      this._moveUpButton = new System.Windows.Forms.Button();
      this._moveDownButton = new System.Windows.Forms.Button();
      this._relationshipsSpread = new FarPoint.Win.Spread.FpSpread();
      this._relationshipsSpread_Sheet1 = new FarPoint.Win.Spread.SheetView();
      this._tableTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this._levelInfoGroupBox = new System.Windows.Forms.GroupBox();
      this._levelInfoTextBox = new System.Windows.Forms.TextBox();
      this._tableGroupBox = new System.Windows.Forms.GroupBox();
      this._detailsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this._tableSpread = new FarPoint.Win.Spread.FpSpread();
      this._tableSpread_Sheet1 = new FarPoint.Win.Spread.SheetView();
      this._tableFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this._editTableRowButton = new System.Windows.Forms.Button();
      this._cutButton = new System.Windows.Forms.Button();
      this._copyButton = new System.Windows.Forms.Button();
      this._pasteButton = new System.Windows.Forms.Button();
      this._toolTip = new System.Windows.Forms.ToolTip(this.components);
      this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      ((System.ComponentModel.ISupportInitialize)(this._relationshipsSplitContainer)).BeginInit();
      this._relationshipsSplitContainer.Panel1.SuspendLayout();
      this._relationshipsSplitContainer.Panel2.SuspendLayout();
      this._relationshipsSplitContainer.SuspendLayout();
      this._relationshipsGroupBox.SuspendLayout();
      this._relationshipTableLayoutPanel.SuspendLayout();
      this._relationshipFlowLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._relationshipsSpread)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._relationshipsSpread_Sheet1)).BeginInit();
      this._tableTableLayoutPanel.SuspendLayout();
      this._levelInfoGroupBox.SuspendLayout();
      this._tableGroupBox.SuspendLayout();
      this._detailsTableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._tableSpread)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._tableSpread_Sheet1)).BeginInit();
      this._tableFlowLayoutPanel.SuspendLayout();
      this._mainTableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _attributeVisibilityButton
      // 
      this._attributeVisibilityButton.Dock = System.Windows.Forms.DockStyle.Fill;
      this._attributeVisibilityButton.Location = new System.Drawing.Point(72, 546);
      this._attributeVisibilityButton.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
      this._attributeVisibilityButton.Name = "_attributeVisibilityButton";
      this._attributeVisibilityButton.Size = new System.Drawing.Size(147, 25);
      this._attributeVisibilityButton.TabIndex = 3;
      this._attributeVisibilityButton.Text = "Attribute Visibility...";
      this._attributeVisibilityButton.UseVisualStyleBackColor = true;
      this._attributeVisibilityButton.Click += new System.EventHandler(this.AttributeVisibilityButton_Click);
      // 
      // _printButton
      // 
      this._printButton.Dock = System.Windows.Forms.DockStyle.Fill;
      this._printButton.Image = global::LighthouseStudio.Core.Properties.Resources.printer_16;
      this._printButton.Location = new System.Drawing.Point(34, 546);
      this._printButton.Name = "_printButton";
      this._printButton.Size = new System.Drawing.Size(25, 25);
      this._printButton.TabIndex = 2;
      this._printButton.UseVisualStyleBackColor = true;
      this._printButton.Click += new System.EventHandler(this.PrintButton_Click);
      // 
      // _helpButton
      // 
      this._helpButton.Dock = System.Windows.Forms.DockStyle.Fill;
      this._helpButton.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
      this._helpButton.Location = new System.Drawing.Point(3, 546);
      this._helpButton.Name = "_helpButton";
      this._helpButton.Size = new System.Drawing.Size(25, 25);
      this._helpButton.TabIndex = 1;
      this._helpButton.UseVisualStyleBackColor = true;
      this._helpButton.Click += new System.EventHandler(this.HelpButton_Click);
      // 
      // _cancelButton
      // 
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Dock = System.Windows.Forms.DockStyle.Fill;
      this._cancelButton.Location = new System.Drawing.Point(675, 546);
      this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(89, 25);
      this._cancelButton.TabIndex = 5;
      this._cancelButton.Text = "Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      // 
      // _okButton
      // 
      this._okButton.Dock = System.Windows.Forms.DockStyle.Fill;
      this._okButton.Location = new System.Drawing.Point(580, 546);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(89, 25);
      this._okButton.TabIndex = 4;
      this._okButton.Text = "OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += new System.EventHandler(this.OkButton_Click);
      // 
      // _relationshipsSplitContainer
      // 
      this._mainTableLayoutPanel.SetColumnSpan(this._relationshipsSplitContainer, 6);
      this._relationshipsSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this._relationshipsSplitContainer.Location = new System.Drawing.Point(3, 3);
      this._relationshipsSplitContainer.Name = "_relationshipsSplitContainer";
      this._relationshipsSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // _relationshipsSplitContainer.Panel1
      // 
      this._relationshipsSplitContainer.Panel1.Controls.Add(this._relationshipsGroupBox);
      // 
      // _relationshipsSplitContainer.Panel2
      // 
      this._relationshipsSplitContainer.Panel2.Controls.Add(this._tableTableLayoutPanel);
      this._relationshipsSplitContainer.Size = new System.Drawing.Size(768, 537);
      this._relationshipsSplitContainer.SplitterDistance = 156;
      this._relationshipsSplitContainer.TabIndex = 0;
      // 
      // _relationshipsGroupBox
      // 
      this._relationshipsGroupBox.Controls.Add(this._relationshipTableLayoutPanel);
      this._relationshipsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._relationshipsGroupBox.Location = new System.Drawing.Point(0, 0);
      this._relationshipsGroupBox.Name = "_relationshipsGroupBox";
      this._relationshipsGroupBox.Size = new System.Drawing.Size(768, 156);
      this._relationshipsGroupBox.TabIndex = 0;
      this._relationshipsGroupBox.TabStop = false;
      this._relationshipsGroupBox.Text = "Relationships";
      // 
      // _relationshipTableLayoutPanel
      // 
      this._relationshipTableLayoutPanel.ColumnCount = 2;
      this._relationshipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._relationshipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._relationshipTableLayoutPanel.Controls.Add(this._relationshipFlowLayoutPanel, 1, 0);
      this._relationshipTableLayoutPanel.Controls.Add(this._relationshipsSpread, 0, 0);
      this._relationshipTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._relationshipTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
      this._relationshipTableLayoutPanel.Name = "_relationshipTableLayoutPanel";
      this._relationshipTableLayoutPanel.RowCount = 1;
      this._relationshipTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._relationshipTableLayoutPanel.Size = new System.Drawing.Size(762, 137);
      this._relationshipTableLayoutPanel.TabIndex = 0;
      // 
      // _relationshipFlowLayoutPanel
      // 
      this._relationshipFlowLayoutPanel.AutoSize = true;
      this._relationshipFlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._relationshipFlowLayoutPanel.Controls.Add(this._addRelationshipButton);
      this._relationshipFlowLayoutPanel.Controls.Add(this._deleteRelationshipButton);
      this._relationshipFlowLayoutPanel.Controls.Add(this._editRelationshipButton);
      this._relationshipFlowLayoutPanel.Controls.Add(this._moveUpButton);
      this._relationshipFlowLayoutPanel.Controls.Add(this._moveDownButton);
      this._relationshipFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._relationshipFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this._relationshipFlowLayoutPanel.Location = new System.Drawing.Point(679, 3);
      this._relationshipFlowLayoutPanel.MinimumSize = new System.Drawing.Size(80, 0);
      this._relationshipFlowLayoutPanel.Name = "_relationshipFlowLayoutPanel";
      this._relationshipFlowLayoutPanel.Size = new System.Drawing.Size(80, 131);
      this._relationshipFlowLayoutPanel.TabIndex = 1;
      // 
      // _addRelationshipButton
      // 
      this._addRelationshipButton.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_add_24;
      this._addRelationshipButton.Location = new System.Drawing.Point(3, 3);
      this._addRelationshipButton.Name = "_addRelationshipButton";
      this._addRelationshipButton.Size = new System.Drawing.Size(33, 33);
      this._addRelationshipButton.TabIndex = 0;
      this._toolTip.SetToolTip(this._addRelationshipButton, "Insert new relationship");
      this._addRelationshipButton.UseVisualStyleBackColor = true;
      this._addRelationshipButton.Click += new System.EventHandler(this.AddRelationshipButton_Click);
      // 
      // _deleteRelationshipButton
      // 
      this._deleteRelationshipButton.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
      this._deleteRelationshipButton.Location = new System.Drawing.Point(3, 42);
      this._deleteRelationshipButton.Name = "_deleteRelationshipButton";
      this._deleteRelationshipButton.Size = new System.Drawing.Size(33, 33);
      this._deleteRelationshipButton.TabIndex = 1;
      this._toolTip.SetToolTip(this._deleteRelationshipButton, "Delete selected relationship");
      this._deleteRelationshipButton.UseVisualStyleBackColor = true;
      this._deleteRelationshipButton.Click += new System.EventHandler(this.DeleteRelationshipButton_Click);
      // 
      // _editRelationshipButton
      // 
      this._editRelationshipButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
      this._editRelationshipButton.Location = new System.Drawing.Point(3, 81);
      this._editRelationshipButton.Name = "_editRelationshipButton";
      this._editRelationshipButton.Size = new System.Drawing.Size(33, 33);
      this._editRelationshipButton.TabIndex = 2;
      this._toolTip.SetToolTip(this._editRelationshipButton, "Edit attribute label");
      this._editRelationshipButton.UseVisualStyleBackColor = true;
      this._editRelationshipButton.Click += new System.EventHandler(this.EditRelationshipButton_Click);
      // 
      // _moveUpButton
      // 
      this._moveUpButton.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
      this._moveUpButton.Location = new System.Drawing.Point(42, 3);
      this._moveUpButton.Name = "_moveUpButton";
      this._moveUpButton.Size = new System.Drawing.Size(33, 33);
      this._moveUpButton.TabIndex = 3;
      this._toolTip.SetToolTip(this._moveUpButton, "Move selected relationship up");
      this._moveUpButton.UseVisualStyleBackColor = true;
      this._moveUpButton.Click += new System.EventHandler(this.MoveUpButton_Click);
      // 
      // _moveDownButton
      // 
      this._moveDownButton.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
      this._moveDownButton.Location = new System.Drawing.Point(42, 42);
      this._moveDownButton.Name = "_moveDownButton";
      this._moveDownButton.Size = new System.Drawing.Size(33, 33);
      this._moveDownButton.TabIndex = 4;
      this._toolTip.SetToolTip(this._moveDownButton, "Move selected relationship down");
      this._moveDownButton.UseVisualStyleBackColor = true;
      this._moveDownButton.Click += new System.EventHandler(this.MoveDownButton_Click);
      // 
      // _relationshipsSpread
      // 
      this._relationshipsSpread.AccessibleDescription = "";
      this._relationshipsSpread.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
      this._relationshipsSpread.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
      this._relationshipsSpread.Dock = System.Windows.Forms.DockStyle.Fill;
      this._relationshipsSpread.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
      this._relationshipsSpread.Location = new System.Drawing.Point(3, 3);
      this._relationshipsSpread.Name = "_relationshipsSpread";
      this._relationshipsSpread.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
      this._relationshipsSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this._relationshipsSpread_Sheet1});
      this._relationshipsSpread.Size = new System.Drawing.Size(670, 131);
      this._relationshipsSpread.TabIndex = 0;
      this._relationshipsSpread.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
      this._relationshipsSpread.ComboSelChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.RelationshipsSpread_ComboSelChange);
      this._relationshipsSpread.EditChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.RelationshipsSpread_EditChange);
      this._relationshipsSpread.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.RelationshipsSpread_EnterCell);
      this._relationshipsSpread.SetActiveViewport(0, -1, -1);
      // 
      // _relationshipsSpread_Sheet1
      // 
      this._relationshipsSpread_Sheet1.Reset();
      this._relationshipsSpread_Sheet1.SheetName = "Sheet1";
      // Formulas and custom names must be loaded with R1C1 reference style
      this._relationshipsSpread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
      this._relationshipsSpread_Sheet1.ColumnCount = 0;
      this._relationshipsSpread_Sheet1.RowCount = 0;
      this._relationshipsSpread_Sheet1.ActiveColumnIndex = -1;
      this._relationshipsSpread_Sheet1.ActiveRowIndex = -1;
      this._relationshipsSpread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
      // 
      // _tableTableLayoutPanel
      // 
      this._tableTableLayoutPanel.ColumnCount = 1;
      this._tableTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this._tableTableLayoutPanel.Controls.Add(this._levelInfoGroupBox, 0, 1);
      this._tableTableLayoutPanel.Controls.Add(this._tableGroupBox, 0, 0);
      this._tableTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this._tableTableLayoutPanel.Name = "_tableTableLayoutPanel";
      this._tableTableLayoutPanel.RowCount = 2;
      this._tableTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableTableLayoutPanel.Size = new System.Drawing.Size(768, 377);
      this._tableTableLayoutPanel.TabIndex = 3;
      // 
      // _levelInfoGroupBox
      // 
      this._levelInfoGroupBox.Controls.Add(this._levelInfoTextBox);
      this._levelInfoGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._levelInfoGroupBox.Location = new System.Drawing.Point(0, 298);
      this._levelInfoGroupBox.Margin = new System.Windows.Forms.Padding(0);
      this._levelInfoGroupBox.Name = "_levelInfoGroupBox";
      this._levelInfoGroupBox.Size = new System.Drawing.Size(768, 79);
      this._levelInfoGroupBox.TabIndex = 1;
      this._levelInfoGroupBox.TabStop = false;
      this._levelInfoGroupBox.Text = "Level Information for Selected Table Row";
      // 
      // _levelInfoTextBox
      // 
      this._levelInfoTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this._levelInfoTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._levelInfoTextBox.Location = new System.Drawing.Point(3, 16);
      this._levelInfoTextBox.Multiline = true;
      this._levelInfoTextBox.Name = "_levelInfoTextBox";
      this._levelInfoTextBox.ReadOnly = true;
      this._levelInfoTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this._levelInfoTextBox.Size = new System.Drawing.Size(762, 60);
      this._levelInfoTextBox.TabIndex = 0;
      // 
      // _tableGroupBox
      // 
      this._tableGroupBox.Controls.Add(this._detailsTableLayoutPanel);
      this._tableGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableGroupBox.Location = new System.Drawing.Point(0, 0);
      this._tableGroupBox.Margin = new System.Windows.Forms.Padding(0);
      this._tableGroupBox.Name = "_tableGroupBox";
      this._tableGroupBox.Size = new System.Drawing.Size(768, 298);
      this._tableGroupBox.TabIndex = 0;
      this._tableGroupBox.TabStop = false;
      this._tableGroupBox.Text = "Table for Selected Relationship";
      // 
      // _detailsTableLayoutPanel
      // 
      this._detailsTableLayoutPanel.ColumnCount = 2;
      this._detailsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._detailsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._detailsTableLayoutPanel.Controls.Add(this._tableSpread, 0, 0);
      this._detailsTableLayoutPanel.Controls.Add(this._tableFlowLayoutPanel, 1, 0);
      this._detailsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._detailsTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
      this._detailsTableLayoutPanel.Name = "_detailsTableLayoutPanel";
      this._detailsTableLayoutPanel.RowCount = 1;
      this._detailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._detailsTableLayoutPanel.Size = new System.Drawing.Size(762, 279);
      this._detailsTableLayoutPanel.TabIndex = 0;
      // 
      // _tableSpread
      // 
      this._tableSpread.AccessibleDescription = "";
      this._tableSpread.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
      this._tableSpread.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
      this._tableSpread.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableSpread.EditModeReplace = true;
      this._tableSpread.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
      this._tableSpread.Location = new System.Drawing.Point(3, 3);
      this._tableSpread.Name = "_tableSpread";
      this._tableSpread.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
      this._tableSpread.SelectionBlockOptions = ((FarPoint.Win.Spread.SelectionBlockOptions)((FarPoint.Win.Spread.SelectionBlockOptions.Cells | FarPoint.Win.Spread.SelectionBlockOptions.Rows)));
      this._tableSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this._tableSpread_Sheet1});
      this._tableSpread.Size = new System.Drawing.Size(670, 273);
      this._tableSpread.TabIndex = 0;
      this._tableSpread.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
      this._tableSpread.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.TableSpread_EnterCell);
      this._tableSpread.TextTipFetch += new FarPoint.Win.Spread.TextTipFetchEventHandler(this.TableSpread_TextTipFetch);
      this._tableSpread.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TableSpread_KeyDown);
      this._tableSpread.SetActiveViewport(0, -1, -1);
      // 
      // _tableSpread_Sheet1
      // 
      this._tableSpread_Sheet1.Reset();
      this._tableSpread_Sheet1.SheetName = "Sheet1";
      // Formulas and custom names must be loaded with R1C1 reference style
      this._tableSpread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
      this._tableSpread_Sheet1.ColumnCount = 0;
      this._tableSpread_Sheet1.RowCount = 0;
      this._tableSpread_Sheet1.ActiveColumnIndex = -1;
      this._tableSpread_Sheet1.ActiveRowIndex = -1;
      this._tableSpread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
      // 
      // _tableFlowLayoutPanel
      // 
      this._tableFlowLayoutPanel.AutoSize = true;
      this._tableFlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._tableFlowLayoutPanel.Controls.Add(this._editTableRowButton);
      this._tableFlowLayoutPanel.Controls.Add(this._cutButton);
      this._tableFlowLayoutPanel.Controls.Add(this._copyButton);
      this._tableFlowLayoutPanel.Controls.Add(this._pasteButton);
      this._tableFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this._tableFlowLayoutPanel.Location = new System.Drawing.Point(679, 3);
      this._tableFlowLayoutPanel.MinimumSize = new System.Drawing.Size(80, 0);
      this._tableFlowLayoutPanel.Name = "_tableFlowLayoutPanel";
      this._tableFlowLayoutPanel.Size = new System.Drawing.Size(80, 273);
      this._tableFlowLayoutPanel.TabIndex = 1;
      // 
      // _editTableRowButton
      // 
      this._editTableRowButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
      this._editTableRowButton.Location = new System.Drawing.Point(3, 3);
      this._editTableRowButton.Name = "_editTableRowButton";
      this._editTableRowButton.Size = new System.Drawing.Size(33, 33);
      this._editTableRowButton.TabIndex = 0;
      this._toolTip.SetToolTip(this._editTableRowButton, "Edit text");
      this._editTableRowButton.UseVisualStyleBackColor = true;
      this._editTableRowButton.Click += new System.EventHandler(this.EditTableRowButton_Click);
      // 
      // _cutButton
      // 
      this._cutButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
      this._cutButton.Location = new System.Drawing.Point(3, 49);
      this._cutButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
      this._cutButton.Name = "_cutButton";
      this._cutButton.Size = new System.Drawing.Size(33, 33);
      this._cutButton.TabIndex = 1;
      this._toolTip.SetToolTip(this._cutButton, "Cut selected rows");
      this._cutButton.UseVisualStyleBackColor = true;
      this._cutButton.Click += new System.EventHandler(this.CutButton_Click);
      // 
      // _copyButton
      // 
      this._copyButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
      this._copyButton.Location = new System.Drawing.Point(3, 88);
      this._copyButton.Name = "_copyButton";
      this._copyButton.Size = new System.Drawing.Size(33, 33);
      this._copyButton.TabIndex = 2;
      this._toolTip.SetToolTip(this._copyButton, "Copy selected rows");
      this._copyButton.UseVisualStyleBackColor = true;
      this._copyButton.Click += new System.EventHandler(this.CopyButton_Click);
      // 
      // _pasteButton
      // 
      this._pasteButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
      this._pasteButton.Location = new System.Drawing.Point(3, 127);
      this._pasteButton.Name = "_pasteButton";
      this._pasteButton.Size = new System.Drawing.Size(33, 33);
      this._pasteButton.TabIndex = 3;
      this._toolTip.SetToolTip(this._pasteButton, "Paste selected rows");
      this._pasteButton.UseVisualStyleBackColor = true;
      this._pasteButton.Click += new System.EventHandler(this.PasteButton_Click);
      // 
      // _mainTableLayoutPanel
      // 
      this._mainTableLayoutPanel.ColumnCount = 6;
      this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._mainTableLayoutPanel.Controls.Add(this._helpButton, 0, 1);
      this._mainTableLayoutPanel.Controls.Add(this._relationshipsSplitContainer, 0, 0);
      this._mainTableLayoutPanel.Controls.Add(this._attributeVisibilityButton, 2, 1);
      this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 5, 1);
      this._mainTableLayoutPanel.Controls.Add(this._printButton, 1, 1);
      this._mainTableLayoutPanel.Controls.Add(this._okButton, 4, 1);
      this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
      this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
      this._mainTableLayoutPanel.RowCount = 2;
      this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 574);
      this._mainTableLayoutPanel.TabIndex = 0;
      // 
      // ConditionalRelationshipsForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(784, 584);
      this.ControlBox = false;
      this.Controls.Add(this._mainTableLayoutPanel);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(800, 600);
      this.Name = "ConditionalRelationshipsForm";
      this.Padding = new System.Windows.Forms.Padding(5);
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Text = "Conditional Relationships";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ConditionalRelationships_HelpRequested);
      this._relationshipsSplitContainer.Panel1.ResumeLayout(false);
      this._relationshipsSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._relationshipsSplitContainer)).EndInit();
      this._relationshipsSplitContainer.ResumeLayout(false);
      this._relationshipsGroupBox.ResumeLayout(false);
      this._relationshipTableLayoutPanel.ResumeLayout(false);
      this._relationshipTableLayoutPanel.PerformLayout();
      this._relationshipFlowLayoutPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._relationshipsSpread)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._relationshipsSpread_Sheet1)).EndInit();
      this._tableTableLayoutPanel.ResumeLayout(false);
      this._levelInfoGroupBox.ResumeLayout(false);
      this._levelInfoGroupBox.PerformLayout();
      this._tableGroupBox.ResumeLayout(false);
      this._detailsTableLayoutPanel.ResumeLayout(false);
      this._detailsTableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._tableSpread)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._tableSpread_Sheet1)).EndInit();
      this._tableFlowLayoutPanel.ResumeLayout(false);
      this._mainTableLayoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
    private System.Windows.Forms.Button _cancelButton;
    private System.Windows.Forms.Button _okButton;
    private System.Windows.Forms.SplitContainer _relationshipsSplitContainer;
    private System.Windows.Forms.GroupBox _relationshipsGroupBox;
    private System.Windows.Forms.Button _moveUpButton;
    private System.Windows.Forms.Button _moveDownButton;
    private System.Windows.Forms.Button _printButton;
    private System.Windows.Forms.Button _helpButton;
    private System.Windows.Forms.Button _editRelationshipButton;
    private System.Windows.Forms.Button _deleteRelationshipButton;
    private System.Windows.Forms.Button _addRelationshipButton;
    private FarPoint.Win.Spread.FpSpread _relationshipsSpread;
    private FarPoint.Win.Spread.SheetView _relationshipsSpread_Sheet1;
    private System.Windows.Forms.Button _attributeVisibilityButton;
    private System.Windows.Forms.ToolTip _toolTip;
    private System.Windows.Forms.GroupBox _levelInfoGroupBox;
    private System.Windows.Forms.TextBox _levelInfoTextBox;
    private System.Windows.Forms.GroupBox _tableGroupBox;
    private FarPoint.Win.Spread.FpSpread _tableSpread;
    private FarPoint.Win.Spread.SheetView _tableSpread_Sheet1;
    private System.Windows.Forms.Button _pasteButton;
    private System.Windows.Forms.Button _editTableRowButton;
    private System.Windows.Forms.Button _cutButton;
    private System.Windows.Forms.Button _copyButton;
    private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
    private System.Windows.Forms.TableLayoutPanel _relationshipTableLayoutPanel;
    private System.Windows.Forms.FlowLayoutPanel _relationshipFlowLayoutPanel;
    private System.Windows.Forms.TableLayoutPanel _tableTableLayoutPanel;
    private System.Windows.Forms.FlowLayoutPanel _tableFlowLayoutPanel;
    private System.Windows.Forms.TableLayoutPanel _detailsTableLayoutPanel;
  }
}
