using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

partial class ExportFieldsControl
{
    private IContainer components;
    private GroupBox fraView;
    private Button cmdExportFind;
    private ComboBox cboExportView;
    private Label lblItemsSelected;
    private Label lblItemsAvailable;
    private Button cmdUp;
    private Button cmdDown;
    private ListView lvExportFields;
    private ColumnHeader columnExportName;
    private ColumnHeader columnExportType;
    private ColumnHeader columnExportData;
    private Button cmdMoveAllLeft;
    private Button cmdMoveLeft;
    private Button cmdMoveAllRight;
    private Button cmdMoveRight;
    private MultiPanel multiPanel;
    private MultiPanelPage panelQuestionnaire;
    private ListView lvFieldsQuestionnaire;
    private ColumnHeader lvQuestionnaireNameColumn;
    private ColumnHeader lvQuestionnaireTypeColumn;
    private ColumnHeader lvQuestionnaireDataColumn;
    private MultiPanelPage panelAlpha;
    private ListView lvFieldsAlpha;
    private ColumnHeader lvAlphaNameColumn;
    private ColumnHeader lvAlphaTypeColumn;
    private ColumnHeader lvAlphaDataColumn;
    private MultiPanelPage panelCategory;
    private TreeView tvFieldsCategory;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        fraView = new GroupBox();
        cboExportView = new ComboBox();
        lblItemsSelected = new Label();
        lblItemsAvailable = new Label();
        lvExportFields = new ListView();
        columnExportName = new ColumnHeader();
        columnExportType = new ColumnHeader();
        columnExportData = new ColumnHeader();
        multiPanel = new MultiPanel();
        panelQuestionnaire = new MultiPanelPage();
        lvFieldsQuestionnaire = new ListView();
        lvQuestionnaireNameColumn = new ColumnHeader();
        lvQuestionnaireTypeColumn = new ColumnHeader();
        lvQuestionnaireDataColumn = new ColumnHeader();
        panelAlpha = new MultiPanelPage();
        lvFieldsAlpha = new ListView();
        lvAlphaNameColumn = new ColumnHeader();
        lvAlphaTypeColumn = new ColumnHeader();
        lvAlphaDataColumn = new ColumnHeader();
        panelCategory = new MultiPanelPage();
        tvFieldsCategory = new TreeView();
        cmdExportFind = new Button();
        cmdUp = new Button();
        cmdDown = new Button();
        cmdMoveAllLeft = new Button();
        cmdMoveLeft = new Button();
        cmdMoveAllRight = new Button();
        cmdMoveRight = new Button();
        fraView.SuspendLayout();
        multiPanel.SuspendLayout();
        panelQuestionnaire.SuspendLayout();
        panelAlpha.SuspendLayout();
        panelCategory.SuspendLayout();
        SuspendLayout();
        // 
        // fraView
        // 
        fraView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        fraView.Controls.Add(cmdExportFind);
        fraView.Controls.Add(cboExportView);
        fraView.Location = new Point(6, 338);
        fraView.Name = "fraView";
        fraView.Size = new Size(291, 48);
        fraView.TabIndex = 9;
        fraView.TabStop = false;
        fraView.Text = "View";
        // 
        // cboExportView
        // 
        cboExportView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cboExportView.DropDownStyle = ComboBoxStyle.DropDownList;
        cboExportView.FormattingEnabled = true;
        cboExportView.Items.AddRange(new object[] { "Study Order", "Alphabetically", "Categorized" });
        cboExportView.Location = new Point(9, 15);
        cboExportView.Name = "cboExportView";
        cboExportView.Size = new Size(232, 21);
        cboExportView.TabIndex = 0;
        cboExportView.SelectedIndexChanged += cboExportView_SelectedIndexChanged;
        // 
        // lblItemsSelected
        // 
        lblItemsSelected.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblItemsSelected.Location = new Point(414, 0);
        lblItemsSelected.Name = "lblItemsSelected";
        lblItemsSelected.Size = new Size(360, 16);
        lblItemsSelected.TabIndex = 8;
        lblItemsSelected.Text = "Items to be exported";
        lblItemsSelected.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // lblItemsAvailable
        // 
        lblItemsAvailable.Location = new Point(3, 0);
        lblItemsAvailable.Name = "lblItemsAvailable";
        lblItemsAvailable.Size = new Size(366, 16);
        lblItemsAvailable.TabIndex = 4;
        lblItemsAvailable.Text = "Items available for export";
        lblItemsAvailable.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // lvExportFields
        // 
        lvExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        lvExportFields.Columns.AddRange(new ColumnHeader[] { columnExportName, columnExportType, columnExportData });
        lvExportFields.FullRowSelect = true;
        lvExportFields.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        lvExportFields.HideSelection = false;
        lvExportFields.Location = new Point(414, 19);
        lvExportFields.Name = "lvExportFields";
        lvExportFields.Size = new Size(368, 313);
        lvExportFields.TabIndex = 5;
        lvExportFields.UseCompatibleStateImageBehavior = false;
        lvExportFields.View = System.Windows.Forms.View.Details;
        lvExportFields.SelectedIndexChanged += lvExportFields_SelectedIndexChanged;
        lvExportFields.MouseDoubleClick += lvExportFields_MouseDoubleClick;
        // 
        // columnExportName
        // 
        columnExportName.Text = "Variable Name";
        columnExportName.Width = 145;
        // 
        // columnExportType
        // 
        columnExportType.Text = "Variable Type";
        columnExportType.TextAlign = HorizontalAlignment.Center;
        columnExportType.Width = 100;
        // 
        // columnExportData
        // 
        columnExportData.Text = "Data Type";
        columnExportData.TextAlign = HorizontalAlignment.Center;
        columnExportData.Width = 100;
        // 
        // multiPanel
        // 
        multiPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        multiPanel.Controls.Add(panelQuestionnaire);
        multiPanel.Controls.Add(panelAlpha);
        multiPanel.Controls.Add(panelCategory);
        multiPanel.Location = new Point(3, 19);
        multiPanel.Name = "multiPanel";
        multiPanel.SelectedPage = panelQuestionnaire;
        multiPanel.Size = new Size(366, 313);
        multiPanel.TabIndex = 66;
        // 
        // panelQuestionnaire
        // 
        panelQuestionnaire.Controls.Add(lvFieldsQuestionnaire);
        panelQuestionnaire.Dock = DockStyle.Fill;
        panelQuestionnaire.Location = new Point(0, 0);
        panelQuestionnaire.Name = "panelQuestionnaire";
        panelQuestionnaire.Size = new Size(366, 313);
        panelQuestionnaire.TabIndex = 0;
        panelQuestionnaire.Text = "";
        // 
        // lvFieldsQuestionnaire
        // 
        lvFieldsQuestionnaire.Columns.AddRange(new ColumnHeader[] { lvQuestionnaireNameColumn, lvQuestionnaireTypeColumn, lvQuestionnaireDataColumn });
        lvFieldsQuestionnaire.Dock = DockStyle.Fill;
        lvFieldsQuestionnaire.FullRowSelect = true;
        lvFieldsQuestionnaire.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        lvFieldsQuestionnaire.HideSelection = false;
        lvFieldsQuestionnaire.Location = new Point(0, 0);
        lvFieldsQuestionnaire.Name = "lvFieldsQuestionnaire";
        lvFieldsQuestionnaire.Size = new Size(366, 313);
        lvFieldsQuestionnaire.TabIndex = 0;
        lvFieldsQuestionnaire.UseCompatibleStateImageBehavior = false;
        lvFieldsQuestionnaire.View = System.Windows.Forms.View.Details;
        lvFieldsQuestionnaire.MouseDoubleClick += lvFieldsQuestionnaire_MouseDoubleClick;
        // 
        // lvQuestionnaireNameColumn
        // 
        lvQuestionnaireNameColumn.Text = "Name";
        lvQuestionnaireNameColumn.Width = 145;
        // 
        // lvQuestionnaireTypeColumn
        // 
        lvQuestionnaireTypeColumn.Text = "Type";
        lvQuestionnaireTypeColumn.TextAlign = HorizontalAlignment.Center;
        lvQuestionnaireTypeColumn.Width = 100;
        // 
        // lvQuestionnaireDataColumn
        // 
        lvQuestionnaireDataColumn.Text = "Data";
        lvQuestionnaireDataColumn.TextAlign = HorizontalAlignment.Center;
        lvQuestionnaireDataColumn.Width = 100;
        // 
        // panelAlpha
        // 
        panelAlpha.Controls.Add(lvFieldsAlpha);
        panelAlpha.Dock = DockStyle.Fill;
        panelAlpha.Location = new Point(0, 0);
        panelAlpha.Name = "panelAlpha";
        panelAlpha.Size = new Size(366, 313);
        panelAlpha.TabIndex = 1;
        panelAlpha.Text = "";
        // 
        // lvFieldsAlpha
        // 
        lvFieldsAlpha.Columns.AddRange(new ColumnHeader[] { lvAlphaNameColumn, lvAlphaTypeColumn, lvAlphaDataColumn });
        lvFieldsAlpha.Dock = DockStyle.Fill;
        lvFieldsAlpha.FullRowSelect = true;
        lvFieldsAlpha.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        lvFieldsAlpha.HideSelection = false;
        lvFieldsAlpha.Location = new Point(0, 0);
        lvFieldsAlpha.Name = "lvFieldsAlpha";
        lvFieldsAlpha.Size = new Size(366, 313);
        lvFieldsAlpha.TabIndex = 0;
        lvFieldsAlpha.UseCompatibleStateImageBehavior = false;
        lvFieldsAlpha.View = System.Windows.Forms.View.Details;
        lvFieldsAlpha.MouseDoubleClick += lvFieldsAlpha_MouseDoubleClick;
        // 
        // lvAlphaNameColumn
        // 
        lvAlphaNameColumn.Text = "Name";
        lvAlphaNameColumn.Width = 145;
        // 
        // lvAlphaTypeColumn
        // 
        lvAlphaTypeColumn.Text = "Type";
        lvAlphaTypeColumn.TextAlign = HorizontalAlignment.Center;
        lvAlphaTypeColumn.Width = 100;
        // 
        // lvAlphaDataColumn
        // 
        lvAlphaDataColumn.Text = "Data";
        lvAlphaDataColumn.TextAlign = HorizontalAlignment.Center;
        lvAlphaDataColumn.Width = 100;
        // 
        // panelCategory
        // 
        panelCategory.Controls.Add(tvFieldsCategory);
        panelCategory.Dock = DockStyle.Fill;
        panelCategory.Location = new Point(0, 0);
        panelCategory.Name = "panelCategory";
        panelCategory.Size = new Size(366, 313);
        panelCategory.TabIndex = 2;
        panelCategory.Text = "";
        // 
        // tvFieldsCategory
        // 
        tvFieldsCategory.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        tvFieldsCategory.FullRowSelect = true;
        tvFieldsCategory.HideSelection = false;
        tvFieldsCategory.Location = new Point(0, 0);
        tvFieldsCategory.Name = "tvFieldsCategory";
        tvFieldsCategory.Size = new Size(366, 313);
        tvFieldsCategory.TabIndex = 0;
        tvFieldsCategory.NodeMouseDoubleClick += tvFieldsCategory_NodeMouseDoubleClick;
        // 
        // cmdExportFind
        // 
        cmdExportFind.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdExportFind.BackColor = SystemColors.Control;
        cmdExportFind.Cursor = Cursors.Default;
        cmdExportFind.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        cmdExportFind.ForeColor = SystemColors.ControlText;
        cmdExportFind.Image = global::LighthouseStudio.Core.Properties.Resources.search_24;
        cmdExportFind.Location = new Point(247, 9);
        cmdExportFind.Name = "cmdExportFind";
        cmdExportFind.RightToLeft = RightToLeft.No;
        cmdExportFind.Size = new Size(33, 33);
        cmdExportFind.TabIndex = 1;
        cmdExportFind.TextAlign = ContentAlignment.BottomCenter;
        cmdExportFind.TextImageRelation = TextImageRelation.ImageAboveText;
        cmdExportFind.UseVisualStyleBackColor = true;
        cmdExportFind.Click += cmdExportFind_Click;
        // 
        // cmdUp
        // 
        cmdUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        cmdUp.BackColor = SystemColors.Control;
        cmdUp.Cursor = Cursors.Default;
        cmdUp.Enabled = false;
        cmdUp.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        cmdUp.ForeColor = SystemColors.ControlText;
        cmdUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
        cmdUp.Location = new Point(788, 139);
        cmdUp.Name = "cmdUp";
        cmdUp.RightToLeft = RightToLeft.No;
        cmdUp.Size = new Size(33, 33);
        cmdUp.TabIndex = 6;
        cmdUp.TextAlign = ContentAlignment.BottomCenter;
        cmdUp.UseVisualStyleBackColor = true;
        cmdUp.Click += cmdUp_Click;
        // 
        // cmdDown
        // 
        cmdDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        cmdDown.BackColor = SystemColors.Control;
        cmdDown.Cursor = Cursors.Default;
        cmdDown.Enabled = false;
        cmdDown.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        cmdDown.ForeColor = SystemColors.ControlText;
        cmdDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
        cmdDown.Location = new Point(788, 178);
        cmdDown.Name = "cmdDown";
        cmdDown.RightToLeft = RightToLeft.No;
        cmdDown.Size = new Size(33, 33);
        cmdDown.TabIndex = 7;
        cmdDown.TextAlign = ContentAlignment.BottomCenter;
        cmdDown.UseVisualStyleBackColor = true;
        cmdDown.Click += cmdDown_Click;
        // 
        // cmdMoveAllLeft
        // 
        cmdMoveAllLeft.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_left_double;
        cmdMoveAllLeft.Location = new Point(375, 217);
        cmdMoveAllLeft.Name = "cmdMoveAllLeft";
        cmdMoveAllLeft.Size = new Size(33, 33);
        cmdMoveAllLeft.TabIndex = 3;
        cmdMoveAllLeft.UseVisualStyleBackColor = true;
        cmdMoveAllLeft.Click += cmdMoveAllLeft_Click;
        // 
        // cmdMoveLeft
        // 
        cmdMoveLeft.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_left_24;
        cmdMoveLeft.Location = new Point(375, 178);
        cmdMoveLeft.Name = "cmdMoveLeft";
        cmdMoveLeft.Size = new Size(33, 33);
        cmdMoveLeft.TabIndex = 2;
        cmdMoveLeft.UseVisualStyleBackColor = true;
        cmdMoveLeft.Click += cmdMoveLeft_Click;
        // 
        // cmdMoveAllRight
        // 
        cmdMoveAllRight.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_right_double;
        cmdMoveAllRight.Location = new Point(375, 139);
        cmdMoveAllRight.Name = "cmdMoveAllRight";
        cmdMoveAllRight.Size = new Size(33, 33);
        cmdMoveAllRight.TabIndex = 1;
        cmdMoveAllRight.UseVisualStyleBackColor = true;
        cmdMoveAllRight.Click += cmdMoveAllRight_Click;
        // 
        // cmdMoveRight
        // 
        cmdMoveRight.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_right_24;
        cmdMoveRight.Location = new Point(375, 100);
        cmdMoveRight.Name = "cmdMoveRight";
        cmdMoveRight.Size = new Size(33, 33);
        cmdMoveRight.TabIndex = 0;
        cmdMoveRight.UseVisualStyleBackColor = true;
        cmdMoveRight.Click += cmdMoveRight_Click;
        // 
        // ExportFieldsControl
        // 
        AutoScaleMode = AutoScaleMode.Inherit;
        Controls.Add(fraView);
        Controls.Add(lblItemsSelected);
        Controls.Add(lblItemsAvailable);
        Controls.Add(cmdUp);
        Controls.Add(cmdDown);
        Controls.Add(lvExportFields);
        Controls.Add(cmdMoveAllLeft);
        Controls.Add(cmdMoveLeft);
        Controls.Add(cmdMoveAllRight);
        Controls.Add(cmdMoveRight);
        Controls.Add(multiPanel);
        Name = "ExportFieldsControl";
        Size = new Size(824, 390);
        fraView.ResumeLayout(false);
        multiPanel.ResumeLayout(false);
        panelQuestionnaire.ResumeLayout(false);
        panelAlpha.ResumeLayout(false);
        panelCategory.ResumeLayout(false);
        ResumeLayout(false);
    }
}
