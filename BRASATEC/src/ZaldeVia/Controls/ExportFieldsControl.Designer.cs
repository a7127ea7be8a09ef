namespace BRASATEC.ZaldeVia.Controls
{
  partial class ExportFieldsControl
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

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.fraView = new System.Windows.Forms.GroupBox();
      this.cboExportView = new System.Windows.Forms.ComboBox();
      this.lblItemsSelected = new System.Windows.Forms.Label();
      this.lblItemsAvailable = new System.Windows.Forms.Label();
      this.lvExportFields = new System.Windows.Forms.ListView();
      this.columnExportName = new System.Windows.Forms.ColumnHeader();
      this.columnExportType = new System.Windows.Forms.ColumnHeader();
      this.columnExportData = new System.Windows.Forms.ColumnHeader();
      this.multiPanel = new BRASATEC.ZaldeVia.Components.MultiPanel();
      this.panelQuestionnaire = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
      this.lvFieldsQuestionnaire = new System.Windows.Forms.ListView();
      this.lvQuestionnaireNameColumn = new System.Windows.Forms.ColumnHeader();
      this.lvQuestionnaireTypeColumn = new System.Windows.Forms.ColumnHeader();
      this.lvQuestionnaireDataColumn = new System.Windows.Forms.ColumnHeader();
      this.panelAlpha = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
      this.lvFieldsAlpha = new System.Windows.Forms.ListView();
      this.lvAlphaNameColumn = new System.Windows.Forms.ColumnHeader();
      this.lvAlphaTypeColumn = new System.Windows.Forms.ColumnHeader();
      this.lvAlphaDataColumn = new System.Windows.Forms.ColumnHeader();
      this.panelCategory = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
      this.tvFieldsCategory = new System.Windows.Forms.TreeView();
      this.cmdExportFind = new System.Windows.Forms.Button();
      this.cmdUp = new System.Windows.Forms.Button();
      this.cmdDown = new System.Windows.Forms.Button();
      this.cmdMoveAllLeft = new System.Windows.Forms.Button();
      this.cmdMoveLeft = new System.Windows.Forms.Button();
      this.cmdMoveAllRight = new System.Windows.Forms.Button();
      this.cmdMoveRight = new System.Windows.Forms.Button();
      this.fraView.SuspendLayout();
      this.multiPanel.SuspendLayout();
      this.panelQuestionnaire.SuspendLayout();
      this.panelAlpha.SuspendLayout();
      this.panelCategory.SuspendLayout();
      this.SuspendLayout();
      // 
      // fraView
      // 
      this.fraView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.fraView.Controls.Add(this.cmdExportFind);
      this.fraView.Controls.Add(this.cboExportView);
      this.fraView.Location = new System.Drawing.Point(6, 338);
      this.fraView.Name = "fraView";
      this.fraView.Size = new System.Drawing.Size(291, 48);
      this.fraView.TabIndex = 9;
      this.fraView.TabStop = false;
      this.fraView.Text = "View";
      // 
      // cboExportView
      // 
      this.cboExportView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cboExportView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboExportView.FormattingEnabled = true;
      this.cboExportView.Items.AddRange(new object[] {
            "Study Order",
            "Alphabetically",
            "Categorized"});
      this.cboExportView.Location = new System.Drawing.Point(9, 15);
      this.cboExportView.Name = "cboExportView";
      this.cboExportView.Size = new System.Drawing.Size(232, 21);
      this.cboExportView.TabIndex = 0;
      this.cboExportView.SelectedIndexChanged += new System.EventHandler(this.cboExportView_SelectedIndexChanged);
      // 
      // lblItemsSelected
      // 
      this.lblItemsSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblItemsSelected.Location = new System.Drawing.Point(414, 0);
      this.lblItemsSelected.Name = "lblItemsSelected";
      this.lblItemsSelected.Size = new System.Drawing.Size(360, 16);
      this.lblItemsSelected.TabIndex = 8;
      this.lblItemsSelected.Text = "Items to be exported";
      this.lblItemsSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblItemsAvailable
      // 
      this.lblItemsAvailable.Location = new System.Drawing.Point(3, 0);
      this.lblItemsAvailable.Name = "lblItemsAvailable";
      this.lblItemsAvailable.Size = new System.Drawing.Size(366, 16);
      this.lblItemsAvailable.TabIndex = 4;
      this.lblItemsAvailable.Text = "Items available for export";
      this.lblItemsAvailable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lvExportFields
      // 
      this.lvExportFields.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lvExportFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnExportName,
            this.columnExportType,
            this.columnExportData});
      this.lvExportFields.FullRowSelect = true;
      this.lvExportFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.lvExportFields.HideSelection = false;
      this.lvExportFields.Location = new System.Drawing.Point(414, 19);
      this.lvExportFields.Name = "lvExportFields";
      this.lvExportFields.Size = new System.Drawing.Size(368, 313);
      this.lvExportFields.TabIndex = 5;
      this.lvExportFields.UseCompatibleStateImageBehavior = false;
      this.lvExportFields.View = System.Windows.Forms.View.Details;
      this.lvExportFields.SelectedIndexChanged += new System.EventHandler(this.lvExportFields_SelectedIndexChanged);
      this.lvExportFields.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvExportFields_MouseDoubleClick);
      // 
      // columnExportName
      // 
      this.columnExportName.Text = "Variable Name";
      this.columnExportName.Width = 145;
      // 
      // columnExportType
      // 
      this.columnExportType.Text = "Variable Type";
      this.columnExportType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.columnExportType.Width = 100;
      // 
      // columnExportData
      // 
      this.columnExportData.Text = "Data Type";
      this.columnExportData.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.columnExportData.Width = 100;
      // 
      // multiPanel
      // 
      this.multiPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
      this.multiPanel.Controls.Add(this.panelQuestionnaire);
      this.multiPanel.Controls.Add(this.panelAlpha);
      this.multiPanel.Controls.Add(this.panelCategory);
      this.multiPanel.Location = new System.Drawing.Point(3, 19);
      this.multiPanel.Name = "multiPanel";
      this.multiPanel.SelectedPage = this.panelQuestionnaire;
      this.multiPanel.Size = new System.Drawing.Size(366, 313);
      this.multiPanel.TabIndex = 66;
      // 
      // panelQuestionnaire
      // 
      this.panelQuestionnaire.Controls.Add(this.lvFieldsQuestionnaire);
      this.panelQuestionnaire.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelQuestionnaire.Location = new System.Drawing.Point(0, 0);
      this.panelQuestionnaire.Name = "panelQuestionnaire";
      this.panelQuestionnaire.Size = new System.Drawing.Size(366, 313);
      this.panelQuestionnaire.TabIndex = 0;
      this.panelQuestionnaire.Text = "";
      // 
      // lvFieldsQuestionnaire
      // 
      this.lvFieldsQuestionnaire.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvQuestionnaireNameColumn,
            this.lvQuestionnaireTypeColumn,
            this.lvQuestionnaireDataColumn});
      this.lvFieldsQuestionnaire.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lvFieldsQuestionnaire.FullRowSelect = true;
      this.lvFieldsQuestionnaire.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.lvFieldsQuestionnaire.HideSelection = false;
      this.lvFieldsQuestionnaire.Location = new System.Drawing.Point(0, 0);
      this.lvFieldsQuestionnaire.Name = "lvFieldsQuestionnaire";
      this.lvFieldsQuestionnaire.Size = new System.Drawing.Size(366, 313);
      this.lvFieldsQuestionnaire.TabIndex = 0;
      this.lvFieldsQuestionnaire.UseCompatibleStateImageBehavior = false;
      this.lvFieldsQuestionnaire.View = System.Windows.Forms.View.Details;
      this.lvFieldsQuestionnaire.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFieldsQuestionnaire_MouseDoubleClick);
      // 
      // lvQuestionnaireNameColumn
      // 
      this.lvQuestionnaireNameColumn.Text = "Name";
      this.lvQuestionnaireNameColumn.Width = 145;
      // 
      // lvQuestionnaireTypeColumn
      // 
      this.lvQuestionnaireTypeColumn.Text = "Type";
      this.lvQuestionnaireTypeColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.lvQuestionnaireTypeColumn.Width = 100;
      // 
      // lvQuestionnaireDataColumn
      // 
      this.lvQuestionnaireDataColumn.Text = "Data";
      this.lvQuestionnaireDataColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.lvQuestionnaireDataColumn.Width = 100;
      // 
      // panelAlpha
      // 
      this.panelAlpha.Controls.Add(this.lvFieldsAlpha);
      this.panelAlpha.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelAlpha.Location = new System.Drawing.Point(0, 0);
      this.panelAlpha.Name = "panelAlpha";
      this.panelAlpha.Size = new System.Drawing.Size(366, 313);
      this.panelAlpha.TabIndex = 1;
      this.panelAlpha.Text = "";
      // 
      // lvFieldsAlpha
      // 
      this.lvFieldsAlpha.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvAlphaNameColumn,
            this.lvAlphaTypeColumn,
            this.lvAlphaDataColumn});
      this.lvFieldsAlpha.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lvFieldsAlpha.FullRowSelect = true;
      this.lvFieldsAlpha.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.lvFieldsAlpha.HideSelection = false;
      this.lvFieldsAlpha.Location = new System.Drawing.Point(0, 0);
      this.lvFieldsAlpha.Name = "lvFieldsAlpha";
      this.lvFieldsAlpha.Size = new System.Drawing.Size(366, 313);
      this.lvFieldsAlpha.TabIndex = 0;
      this.lvFieldsAlpha.UseCompatibleStateImageBehavior = false;
      this.lvFieldsAlpha.View = System.Windows.Forms.View.Details;
      this.lvFieldsAlpha.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFieldsAlpha_MouseDoubleClick);
      // 
      // lvAlphaNameColumn
      // 
      this.lvAlphaNameColumn.Text = "Name";
      this.lvAlphaNameColumn.Width = 145;
      // 
      // lvAlphaTypeColumn
      // 
      this.lvAlphaTypeColumn.Text = "Type";
      this.lvAlphaTypeColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.lvAlphaTypeColumn.Width = 100;
      // 
      // lvAlphaDataColumn
      // 
      this.lvAlphaDataColumn.Text = "Data";
      this.lvAlphaDataColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.lvAlphaDataColumn.Width = 100;
      // 
      // panelCategory
      // 
      this.panelCategory.Controls.Add(this.tvFieldsCategory);
      this.panelCategory.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelCategory.Location = new System.Drawing.Point(0, 0);
      this.panelCategory.Name = "panelCategory";
      this.panelCategory.Size = new System.Drawing.Size(366, 313);
      this.panelCategory.TabIndex = 2;
      this.panelCategory.Text = "";
      // 
      // tvFieldsCategory
      // 
      this.tvFieldsCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
      this.tvFieldsCategory.FullRowSelect = true;
      this.tvFieldsCategory.HideSelection = false;
      this.tvFieldsCategory.Location = new System.Drawing.Point(0, 0);
      this.tvFieldsCategory.Name = "tvFieldsCategory";
      this.tvFieldsCategory.Size = new System.Drawing.Size(366, 313);
      this.tvFieldsCategory.TabIndex = 0;
      this.tvFieldsCategory.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvFieldsCategory_NodeMouseDoubleClick);
      // 
      // cmdExportFind
      // 
      this.cmdExportFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cmdExportFind.BackColor = System.Drawing.SystemColors.Control;
      this.cmdExportFind.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdExportFind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdExportFind.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdExportFind.Image = global::LighthouseStudio.Core.Properties.Resources.search_24;
      this.cmdExportFind.Location = new System.Drawing.Point(247, 9);
      this.cmdExportFind.Name = "cmdExportFind";
      this.cmdExportFind.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdExportFind.Size = new System.Drawing.Size(33, 33);
      this.cmdExportFind.TabIndex = 1;
      this.cmdExportFind.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.cmdExportFind.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.cmdExportFind.UseVisualStyleBackColor = true;
      this.cmdExportFind.Click += new System.EventHandler(this.cmdExportFind_Click);
      // 
      // cmdUp
      // 
      this.cmdUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdUp.BackColor = System.Drawing.SystemColors.Control;
      this.cmdUp.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdUp.Enabled = false;
      this.cmdUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdUp.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
      this.cmdUp.Location = new System.Drawing.Point(788, 139);
      this.cmdUp.Name = "cmdUp";
      this.cmdUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdUp.Size = new System.Drawing.Size(33, 33);
      this.cmdUp.TabIndex = 6;
      this.cmdUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.cmdUp.UseVisualStyleBackColor = true;
      this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
      // 
      // cmdDown
      // 
      this.cmdDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdDown.BackColor = System.Drawing.SystemColors.Control;
      this.cmdDown.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdDown.Enabled = false;
      this.cmdDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdDown.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
      this.cmdDown.Location = new System.Drawing.Point(788, 178);
      this.cmdDown.Name = "cmdDown";
      this.cmdDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdDown.Size = new System.Drawing.Size(33, 33);
      this.cmdDown.TabIndex = 7;
      this.cmdDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.cmdDown.UseVisualStyleBackColor = true;
      this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
      // 
      // cmdMoveAllLeft
      // 
      this.cmdMoveAllLeft.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_left_double;
      this.cmdMoveAllLeft.Location = new System.Drawing.Point(375, 217);
      this.cmdMoveAllLeft.Name = "cmdMoveAllLeft";
      this.cmdMoveAllLeft.Size = new System.Drawing.Size(33, 33);
      this.cmdMoveAllLeft.TabIndex = 3;
      this.cmdMoveAllLeft.UseVisualStyleBackColor = true;
      this.cmdMoveAllLeft.Click += new System.EventHandler(this.cmdMoveAllLeft_Click);
      // 
      // cmdMoveLeft
      // 
      this.cmdMoveLeft.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_left_24;
      this.cmdMoveLeft.Location = new System.Drawing.Point(375, 178);
      this.cmdMoveLeft.Name = "cmdMoveLeft";
      this.cmdMoveLeft.Size = new System.Drawing.Size(33, 33);
      this.cmdMoveLeft.TabIndex = 2;
      this.cmdMoveLeft.UseVisualStyleBackColor = true;
      this.cmdMoveLeft.Click += new System.EventHandler(this.cmdMoveLeft_Click);
      // 
      // cmdMoveAllRight
      // 
      this.cmdMoveAllRight.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_right_double;
      this.cmdMoveAllRight.Location = new System.Drawing.Point(375, 139);
      this.cmdMoveAllRight.Name = "cmdMoveAllRight";
      this.cmdMoveAllRight.Size = new System.Drawing.Size(33, 33);
      this.cmdMoveAllRight.TabIndex = 1;
      this.cmdMoveAllRight.UseVisualStyleBackColor = true;
      this.cmdMoveAllRight.Click += new System.EventHandler(this.cmdMoveAllRight_Click);
      // 
      // cmdMoveRight
      // 
      this.cmdMoveRight.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_right_24;
      this.cmdMoveRight.Location = new System.Drawing.Point(375, 100);
      this.cmdMoveRight.Name = "cmdMoveRight";
      this.cmdMoveRight.Size = new System.Drawing.Size(33, 33);
      this.cmdMoveRight.TabIndex = 0;
      this.cmdMoveRight.UseVisualStyleBackColor = true;
      this.cmdMoveRight.Click += new System.EventHandler(this.cmdMoveRight_Click);
      // 
      // ExportFieldsControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.fraView);
      this.Controls.Add(this.lblItemsSelected);
      this.Controls.Add(this.lblItemsAvailable);
      this.Controls.Add(this.cmdUp);
      this.Controls.Add(this.cmdDown);
      this.Controls.Add(this.lvExportFields);
      this.Controls.Add(this.cmdMoveAllLeft);
      this.Controls.Add(this.cmdMoveLeft);
      this.Controls.Add(this.cmdMoveAllRight);
      this.Controls.Add(this.cmdMoveRight);
      this.Controls.Add(this.multiPanel);
      this.Name = "ExportFieldsControl";
      this.Size = new System.Drawing.Size(824, 390);
      this.fraView.ResumeLayout(false);
      this.multiPanel.ResumeLayout(false);
      this.panelQuestionnaire.ResumeLayout(false);
      this.panelAlpha.ResumeLayout(false);
      this.panelCategory.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox fraView;
    private System.Windows.Forms.Button cmdExportFind;
    private System.Windows.Forms.ComboBox cboExportView;
    private System.Windows.Forms.Label lblItemsSelected;
    private System.Windows.Forms.Label lblItemsAvailable;
    private System.Windows.Forms.Button cmdUp;
    private System.Windows.Forms.Button cmdDown;
    private System.Windows.Forms.ListView lvExportFields;
    private System.Windows.Forms.ColumnHeader columnExportName;
    private System.Windows.Forms.ColumnHeader columnExportType;
    private System.Windows.Forms.ColumnHeader columnExportData;
    private System.Windows.Forms.Button cmdMoveAllLeft;
    private System.Windows.Forms.Button cmdMoveLeft;
    private System.Windows.Forms.Button cmdMoveAllRight;
    private System.Windows.Forms.Button cmdMoveRight;
    private BRASATEC.ZaldeVia.Components.MultiPanel multiPanel;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelQuestionnaire;
    private System.Windows.Forms.ListView lvFieldsQuestionnaire;
    private System.Windows.Forms.ColumnHeader lvQuestionnaireNameColumn;
    private System.Windows.Forms.ColumnHeader lvQuestionnaireTypeColumn;
    private System.Windows.Forms.ColumnHeader lvQuestionnaireDataColumn;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelAlpha;
    private System.Windows.Forms.ListView lvFieldsAlpha;
    private System.Windows.Forms.ColumnHeader lvAlphaNameColumn;
    private System.Windows.Forms.ColumnHeader lvAlphaTypeColumn;
    private System.Windows.Forms.ColumnHeader lvAlphaDataColumn;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelCategory;
    private System.Windows.Forms.TreeView tvFieldsCategory;
  }
}
