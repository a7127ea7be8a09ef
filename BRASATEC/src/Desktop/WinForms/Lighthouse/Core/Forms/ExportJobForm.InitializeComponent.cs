using System;
using System.Drawing;
using System.Windows.Forms;


namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class ExportJobForm : Form
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            lblJobName = new System.Windows.Forms.Label();
            txtJobName = new System.Windows.Forms.TextBox();
            lvExports = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            cmdAddExport = new System.Windows.Forms.Button();
            cmdDeleteExport = new System.Windows.Forms.Button();
            fraRespsToInclude = new System.Windows.Forms.GroupBox();
            cmdRespondentFilter = new System.Windows.Forms.Button();
            lblRespondentFilterStatus = new System.Windows.Forms.Label();
            fraRespondentNumbering = new System.Windows.Forms.GroupBox();
            cmdRespondentNumbering = new System.Windows.Forms.Button();
            lblRespondentNumberingStatus = new System.Windows.Forms.Label();
            fraExportSettings = new System.Windows.Forms.GroupBox();
            multiPanel = new BRASATEC.Desktop.WinForms.Core.MultiPanel();
            panelStandard = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            fraFormattingOptions = new System.Windows.Forms.GroupBox();
            cmdFormattingOptions = new System.Windows.Forms.Button();
            lblFormattingOptionsStatus = new System.Windows.Forms.Label();
            fraStdRecode = new System.Windows.Forms.GroupBox();
            cmdStdExportRecode = new System.Windows.Forms.Button();
            lblStdExportRecodeStatus = new System.Windows.Forms.Label();
            fraStdExportSettings = new System.Windows.Forms.GroupBox();
            cmdStdExportSettings = new System.Windows.Forms.Button();
            lblStdExportSettingsStatus = new System.Windows.Forms.Label();
            fraStdExportFields = new System.Windows.Forms.GroupBox();
            cmdStdExportFields = new System.Windows.Forms.Button();
            lblStdExportFieldsStatus = new System.Windows.Forms.Label();
            panelOpenEnd = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            fraOEExportRecode = new System.Windows.Forms.GroupBox();
            cmdOEExportRecode = new System.Windows.Forms.Button();
            lblOEExportRecodeStatus = new System.Windows.Forms.Label();
            fraOEExportSettings = new System.Windows.Forms.GroupBox();
            optOEByRespondent = new System.Windows.Forms.RadioButton();
            optOEByQuestion = new System.Windows.Forms.RadioButton();
            fraOEExportFields = new System.Windows.Forms.GroupBox();
            cmdOEExportFields = new System.Windows.Forms.Button();
            lblOEExportFieldsStatus = new System.Windows.Forms.Label();
            panelLoops = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            cboLoopSelect = new System.Windows.Forms.ComboBox();
            lblLoopSelect = new System.Windows.Forms.Label();
            fraLoopExportRecode = new System.Windows.Forms.GroupBox();
            cmdLoopExportRecode = new System.Windows.Forms.Button();
            lblLoopExportRecodeStatus = new System.Windows.Forms.Label();
            fraLoopExportSettings = new System.Windows.Forms.GroupBox();
            cmdLoopExportSettings = new System.Windows.Forms.Button();
            lblLoopExportSettingsStatus = new System.Windows.Forms.Label();
            fraLoopExportFields = new System.Windows.Forms.GroupBox();
            cmdLoopExportFields = new System.Windows.Forms.Button();
            lblLoopExportFieldsStatus = new System.Windows.Forms.Label();
            panelACA = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            cboACAExercise = new System.Windows.Forms.ComboBox();
            lblACAExercise = new System.Windows.Forms.Label();
            fraACAExportFields = new System.Windows.Forms.GroupBox();
            cmdACAExportFields = new System.Windows.Forms.Button();
            lblACAExportFieldsStatus = new System.Windows.Forms.Label();
            panelCBC = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            fraCBCFileFormats = new System.Windows.Forms.GroupBox();
            optCBCChoChs = new System.Windows.Forms.RadioButton();
            optCBCDualCSV = new System.Windows.Forms.RadioButton();
            optCBCSingleCSV = new System.Windows.Forms.RadioButton();
            cboCBCExercise = new System.Windows.Forms.ComboBox();
            lblCBCExercise = new System.Windows.Forms.Label();
            fraCBCExportFields = new System.Windows.Forms.GroupBox();
            cmdCBCExportFields = new System.Windows.Forms.Button();
            lblCBCExportFieldsStatus = new System.Windows.Forms.Label();
            panelACBC = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            fraACBCExportSettings = new System.Windows.Forms.GroupBox();
            cmdACBCExportSettings = new System.Windows.Forms.Button();
            lblACBCExportSettingsStatus = new System.Windows.Forms.Label();
            cboACBCExercise = new System.Windows.Forms.ComboBox();
            lblACBCExercise = new System.Windows.Forms.Label();
            fraACBCExportFields = new System.Windows.Forms.GroupBox();
            cmdACBCExportFields = new System.Windows.Forms.Button();
            lblACBCExportFieldsStatus = new System.Windows.Forms.Label();
            panelNoExportType = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            panelMaxDiff = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            fraMXDExportSettings = new System.Windows.Forms.GroupBox();
            cmdMXDExportSettings = new System.Windows.Forms.Button();
            lblMXDExportSettingsStatus = new System.Windows.Forms.Label();
            cboMXDExercise = new System.Windows.Forms.ComboBox();
            lblMXDExercise = new System.Windows.Forms.Label();
            txtExportName = new System.Windows.Forms.TextBox();
            lblExportName = new System.Windows.Forms.Label();
            cmdCancel = new System.Windows.Forms.Button();
            cmdOK = new System.Windows.Forms.Button();
            cmdCopy = new System.Windows.Forms.Button();
            cmdCut = new System.Windows.Forms.Button();
            cmdPaste = new System.Windows.Forms.Button();
            ToolTipMain = new System.Windows.Forms.ToolTip(components);
            mnuExportType = new System.Windows.Forms.ContextMenuStrip(components);
            fraRespsToInclude.SuspendLayout();
            fraRespondentNumbering.SuspendLayout();
            fraExportSettings.SuspendLayout();
            multiPanel.SuspendLayout();
            panelStandard.SuspendLayout();
            fraFormattingOptions.SuspendLayout();
            fraStdRecode.SuspendLayout();
            fraStdExportSettings.SuspendLayout();
            fraStdExportFields.SuspendLayout();
            panelOpenEnd.SuspendLayout();
            fraOEExportRecode.SuspendLayout();
            fraOEExportSettings.SuspendLayout();
            fraOEExportFields.SuspendLayout();
            panelLoops.SuspendLayout();
            fraLoopExportRecode.SuspendLayout();
            fraLoopExportSettings.SuspendLayout();
            fraLoopExportFields.SuspendLayout();
            panelACA.SuspendLayout();
            fraACAExportFields.SuspendLayout();
            panelCBC.SuspendLayout();
            fraCBCFileFormats.SuspendLayout();
            fraCBCExportFields.SuspendLayout();
            panelACBC.SuspendLayout();
            fraACBCExportSettings.SuspendLayout();
            fraACBCExportFields.SuspendLayout();
            panelMaxDiff.SuspendLayout();
            fraMXDExportSettings.SuspendLayout();
            SuspendLayout();
            // 
            // lblJobName
            // 
            lblJobName.Location = new System.Drawing.Point(12, 25);
            lblJobName.Name = "lblJobName";
            lblJobName.RightToLeft = RightToLeft.Yes;
            lblJobName.Size = new System.Drawing.Size(69, 17);
            lblJobName.TabIndex = 0;
            lblJobName.Text = "Folder Name";
            // 
            // txtJobName
            // 
            txtJobName.Location = new System.Drawing.Point(83, 22);
            txtJobName.Name = "txtJobName";
            txtJobName.Size = new System.Drawing.Size(277, 20);
            txtJobName.TabIndex = 0;
            // 
            // lvExports
            // 
            lvExports.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lvExports.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1,
            columnHeader2});
            lvExports.FullRowSelect = true;
            lvExports.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvExports.HideSelection = false;
            lvExports.Location = new System.Drawing.Point(12, 117);
            lvExports.Name = "lvExports";
            lvExports.Size = new System.Drawing.Size(366, 342);
            lvExports.TabIndex = 3;
            lvExports.UseCompatibleStateImageBehavior = false;
            lvExports.View = View.Details;
            lvExports.SelectedIndexChanged += new EventHandler(Exports_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Export Name";
            columnHeader1.Width = 199;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Type";
            columnHeader2.Width = 149;
            // 
            // cmdAddExport
            // 
            cmdAddExport.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdAddExport.Location = new System.Drawing.Point(12, 469);
            cmdAddExport.Name = "cmdAddExport";
            cmdAddExport.Size = new System.Drawing.Size(89, 25);
            cmdAddExport.TabIndex = 4;
            cmdAddExport.Text = "Add";
            cmdAddExport.UseVisualStyleBackColor = true;
            cmdAddExport.Click += new EventHandler(AddExport_Click);
            // 
            // cmdDeleteExport
            // 
            cmdDeleteExport.Anchor = AnchorStyles.Bottom;
            cmdDeleteExport.Location = new System.Drawing.Point(107, 469);
            cmdDeleteExport.Name = "cmdDeleteExport";
            cmdDeleteExport.Size = new System.Drawing.Size(89, 25);
            cmdDeleteExport.TabIndex = 5;
            cmdDeleteExport.Text = "Delete";
            cmdDeleteExport.UseVisualStyleBackColor = true;
            cmdDeleteExport.Click += new EventHandler(DeleteExport_Click);
            // 
            // fraRespsToInclude
            // 
            fraRespsToInclude.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraRespsToInclude.Controls.Add(cmdRespondentFilter);
            fraRespsToInclude.Controls.Add(lblRespondentFilterStatus);
            fraRespsToInclude.Location = new System.Drawing.Point(385, 0);
            fraRespsToInclude.Name = "fraRespsToInclude";
            fraRespsToInclude.Size = new System.Drawing.Size(195, 73);
            fraRespsToInclude.TabIndex = 1;
            fraRespsToInclude.TabStop = false;
            fraRespsToInclude.Text = "Respondents to Include";
            // 
            // cmdRespondentFilter
            // 
            cmdRespondentFilter.BackColor = SystemColors.Control;
            cmdRespondentFilter.Cursor = Cursors.Default;
            cmdRespondentFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdRespondentFilter.ForeColor = SystemColors.ControlText;
            cmdRespondentFilter.Location = new System.Drawing.Point(53, 19);
            cmdRespondentFilter.Name = "cmdRespondentFilter";
            cmdRespondentFilter.RightToLeft = RightToLeft.No;
            cmdRespondentFilter.Size = new System.Drawing.Size(89, 25);
            cmdRespondentFilter.TabIndex = 0;
            cmdRespondentFilter.Text = "Filter...";
            cmdRespondentFilter.UseVisualStyleBackColor = true;
            cmdRespondentFilter.Click += new EventHandler(RespondentFilter_Click);
            // 
            // lblRespondentFilterStatus
            // 
            lblRespondentFilterStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblRespondentFilterStatus.BackColor = SystemColors.Control;
            lblRespondentFilterStatus.Cursor = Cursors.Default;
            lblRespondentFilterStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblRespondentFilterStatus.ForeColor = SystemColors.ControlText;
            lblRespondentFilterStatus.Location = new System.Drawing.Point(6, 50);
            lblRespondentFilterStatus.Name = "lblRespondentFilterStatus";
            lblRespondentFilterStatus.RightToLeft = RightToLeft.No;
            lblRespondentFilterStatus.Size = new System.Drawing.Size(183, 18);
            lblRespondentFilterStatus.TabIndex = 1;
            lblRespondentFilterStatus.Text = "All";
            lblRespondentFilterStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraRespondentNumbering
            // 
            fraRespondentNumbering.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            fraRespondentNumbering.Controls.Add(cmdRespondentNumbering);
            fraRespondentNumbering.Controls.Add(lblRespondentNumberingStatus);
            fraRespondentNumbering.Location = new System.Drawing.Point(596, 0);
            fraRespondentNumbering.Name = "fraRespondentNumbering";
            fraRespondentNumbering.Size = new System.Drawing.Size(195, 73);
            fraRespondentNumbering.TabIndex = 2;
            fraRespondentNumbering.TabStop = false;
            fraRespondentNumbering.Text = "Respondent Numbering";
            // 
            // cmdRespondentNumbering
            // 
            cmdRespondentNumbering.BackColor = SystemColors.Control;
            cmdRespondentNumbering.Cursor = Cursors.Default;
            cmdRespondentNumbering.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdRespondentNumbering.ForeColor = SystemColors.ControlText;
            cmdRespondentNumbering.Location = new System.Drawing.Point(51, 19);
            cmdRespondentNumbering.Name = "cmdRespondentNumbering";
            cmdRespondentNumbering.RightToLeft = RightToLeft.No;
            cmdRespondentNumbering.Size = new System.Drawing.Size(89, 25);
            cmdRespondentNumbering.TabIndex = 0;
            cmdRespondentNumbering.Text = "Numbering...";
            cmdRespondentNumbering.UseVisualStyleBackColor = true;
            cmdRespondentNumbering.Click += new EventHandler(RespondentNumbering_Click);
            // 
            // lblRespondentNumberingStatus
            // 
            lblRespondentNumberingStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblRespondentNumberingStatus.BackColor = SystemColors.Control;
            lblRespondentNumberingStatus.Cursor = Cursors.Default;
            lblRespondentNumberingStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblRespondentNumberingStatus.ForeColor = SystemColors.ControlText;
            lblRespondentNumberingStatus.Location = new System.Drawing.Point(6, 50);
            lblRespondentNumberingStatus.Name = "lblRespondentNumberingStatus";
            lblRespondentNumberingStatus.RightToLeft = RightToLeft.No;
            lblRespondentNumberingStatus.Size = new System.Drawing.Size(183, 18);
            lblRespondentNumberingStatus.TabIndex = 1;
            lblRespondentNumberingStatus.Text = "None";
            lblRespondentNumberingStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraExportSettings
            // 
            fraExportSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraExportSettings.Controls.Add(multiPanel);
            fraExportSettings.Controls.Add(txtExportName);
            fraExportSettings.Controls.Add(lblExportName);
            fraExportSettings.Location = new System.Drawing.Point(385, 79);
            fraExportSettings.Name = "fraExportSettings";
            fraExportSettings.Size = new System.Drawing.Size(406, 415);
            fraExportSettings.TabIndex = 9;
            fraExportSettings.TabStop = false;
            fraExportSettings.Text = "Selected Export Settings";
            // 
            // multiPanel
            // 
            multiPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            multiPanel.Controls.Add(panelStandard);
            multiPanel.Controls.Add(panelOpenEnd);
            multiPanel.Controls.Add(panelLoops);
            multiPanel.Controls.Add(panelACA);
            multiPanel.Controls.Add(panelCBC);
            multiPanel.Controls.Add(panelACBC);
            multiPanel.Controls.Add(panelNoExportType);
            multiPanel.Controls.Add(panelMaxDiff);
            multiPanel.Location = new System.Drawing.Point(7, 48);
            multiPanel.Name = "multiPanel";
            multiPanel.SelectedPage = panelMaxDiff;
            multiPanel.Size = new System.Drawing.Size(396, 364);
            multiPanel.TabIndex = 4;
            // 
            // panelStandard
            // 
            panelStandard.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            panelStandard.Controls.Add(fraFormattingOptions);
            panelStandard.Controls.Add(fraStdRecode);
            panelStandard.Controls.Add(fraStdExportSettings);
            panelStandard.Controls.Add(fraStdExportFields);
            panelStandard.Location = new System.Drawing.Point(0, 3);
            panelStandard.Name = "panelStandard";
            panelStandard.Size = new System.Drawing.Size(396, 358);
            panelStandard.TabIndex = 0;
            panelStandard.Text = "";
            // 
            // fraFormattingOptions
            // 
            fraFormattingOptions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraFormattingOptions.Controls.Add(cmdFormattingOptions);
            fraFormattingOptions.Controls.Add(lblFormattingOptionsStatus);
            fraFormattingOptions.Location = new System.Drawing.Point(0, 259);
            fraFormattingOptions.Name = "fraFormattingOptions";
            fraFormattingOptions.Size = new System.Drawing.Size(395, 81);
            fraFormattingOptions.TabIndex = 10;
            fraFormattingOptions.TabStop = false;
            fraFormattingOptions.Text = "Formatting Options";
            // 
            // cmdFormattingOptions
            // 
            cmdFormattingOptions.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdFormattingOptions.BackColor = SystemColors.Control;
            cmdFormattingOptions.Cursor = Cursors.Default;
            cmdFormattingOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdFormattingOptions.ForeColor = SystemColors.ControlText;
            cmdFormattingOptions.Location = new System.Drawing.Point(131, 19);
            cmdFormattingOptions.Name = "cmdFormattingOptions";
            cmdFormattingOptions.RightToLeft = RightToLeft.No;
            cmdFormattingOptions.Size = new System.Drawing.Size(133, 25);
            cmdFormattingOptions.TabIndex = 0;
            cmdFormattingOptions.Text = "Formatting...";
            cmdFormattingOptions.UseVisualStyleBackColor = true;
            cmdFormattingOptions.Click += new EventHandler(FormattingOptions_Click);
            // 
            // lblFormattingOptionsStatus
            // 
            lblFormattingOptionsStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblFormattingOptionsStatus.BackColor = SystemColors.Control;
            lblFormattingOptionsStatus.Cursor = Cursors.Default;
            lblFormattingOptionsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblFormattingOptionsStatus.ForeColor = SystemColors.ControlText;
            lblFormattingOptionsStatus.Location = new System.Drawing.Point(7, 52);
            lblFormattingOptionsStatus.Name = "lblFormattingOptionsStatus";
            lblFormattingOptionsStatus.RightToLeft = RightToLeft.No;
            lblFormattingOptionsStatus.Size = new System.Drawing.Size(383, 23);
            lblFormattingOptionsStatus.TabIndex = 1;
            lblFormattingOptionsStatus.Text = "None";
            lblFormattingOptionsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraStdRecode
            // 
            fraStdRecode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraStdRecode.Controls.Add(cmdStdExportRecode);
            fraStdRecode.Controls.Add(lblStdExportRecodeStatus);
            fraStdRecode.Location = new System.Drawing.Point(0, 172);
            fraStdRecode.Name = "fraStdRecode";
            fraStdRecode.Size = new System.Drawing.Size(395, 81);
            fraStdRecode.TabIndex = 9;
            fraStdRecode.TabStop = false;
            fraStdRecode.Text = "Recode List Values";
            // 
            // cmdStdExportRecode
            // 
            cmdStdExportRecode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdStdExportRecode.BackColor = SystemColors.Control;
            cmdStdExportRecode.Cursor = Cursors.Default;
            cmdStdExportRecode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdStdExportRecode.ForeColor = SystemColors.ControlText;
            cmdStdExportRecode.Location = new System.Drawing.Point(131, 19);
            cmdStdExportRecode.Name = "cmdStdExportRecode";
            cmdStdExportRecode.RightToLeft = RightToLeft.No;
            cmdStdExportRecode.Size = new System.Drawing.Size(133, 25);
            cmdStdExportRecode.TabIndex = 0;
            cmdStdExportRecode.Text = "Recode...";
            cmdStdExportRecode.UseVisualStyleBackColor = true;
            cmdStdExportRecode.Click += new EventHandler(StdExportRecode_Click);
            // 
            // lblStdExportRecodeStatus
            // 
            lblStdExportRecodeStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblStdExportRecodeStatus.BackColor = SystemColors.Control;
            lblStdExportRecodeStatus.Cursor = Cursors.Default;
            lblStdExportRecodeStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblStdExportRecodeStatus.ForeColor = SystemColors.ControlText;
            lblStdExportRecodeStatus.Location = new System.Drawing.Point(7, 52);
            lblStdExportRecodeStatus.Name = "lblStdExportRecodeStatus";
            lblStdExportRecodeStatus.RightToLeft = RightToLeft.No;
            lblStdExportRecodeStatus.Size = new System.Drawing.Size(383, 23);
            lblStdExportRecodeStatus.TabIndex = 1;
            lblStdExportRecodeStatus.Text = "None";
            lblStdExportRecodeStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraStdExportSettings
            // 
            fraStdExportSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraStdExportSettings.Controls.Add(cmdStdExportSettings);
            fraStdExportSettings.Controls.Add(lblStdExportSettingsStatus);
            fraStdExportSettings.Location = new System.Drawing.Point(0, 0);
            fraStdExportSettings.Name = "fraStdExportSettings";
            fraStdExportSettings.Size = new System.Drawing.Size(395, 81);
            fraStdExportSettings.TabIndex = 8;
            fraStdExportSettings.TabStop = false;
            fraStdExportSettings.Text = "File Formats";
            // 
            // cmdStdExportSettings
            // 
            cmdStdExportSettings.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdStdExportSettings.BackColor = SystemColors.Control;
            cmdStdExportSettings.Cursor = Cursors.Default;
            cmdStdExportSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdStdExportSettings.ForeColor = SystemColors.ControlText;
            cmdStdExportSettings.Location = new System.Drawing.Point(131, 19);
            cmdStdExportSettings.Name = "cmdStdExportSettings";
            cmdStdExportSettings.RightToLeft = RightToLeft.No;
            cmdStdExportSettings.Size = new System.Drawing.Size(133, 25);
            cmdStdExportSettings.TabIndex = 0;
            cmdStdExportSettings.Text = "File Formats...";
            cmdStdExportSettings.UseVisualStyleBackColor = true;
            cmdStdExportSettings.Click += new EventHandler(StdExportSettings_Click);
            // 
            // lblStdExportSettingsStatus
            // 
            lblStdExportSettingsStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblStdExportSettingsStatus.BackColor = SystemColors.Control;
            lblStdExportSettingsStatus.Cursor = Cursors.Default;
            lblStdExportSettingsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblStdExportSettingsStatus.ForeColor = SystemColors.ControlText;
            lblStdExportSettingsStatus.Location = new System.Drawing.Point(4, 52);
            lblStdExportSettingsStatus.Name = "lblStdExportSettingsStatus";
            lblStdExportSettingsStatus.RightToLeft = RightToLeft.No;
            lblStdExportSettingsStatus.Size = new System.Drawing.Size(386, 23);
            lblStdExportSettingsStatus.TabIndex = 1;
            lblStdExportSettingsStatus.Text = "All";
            lblStdExportSettingsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraStdExportFields
            // 
            fraStdExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraStdExportFields.Controls.Add(cmdStdExportFields);
            fraStdExportFields.Controls.Add(lblStdExportFieldsStatus);
            fraStdExportFields.Location = new System.Drawing.Point(0, 86);
            fraStdExportFields.Name = "fraStdExportFields";
            fraStdExportFields.Size = new System.Drawing.Size(395, 81);
            fraStdExportFields.TabIndex = 7;
            fraStdExportFields.TabStop = false;
            fraStdExportFields.Text = "Export Fields";
            // 
            // cmdStdExportFields
            // 
            cmdStdExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdStdExportFields.BackColor = SystemColors.Control;
            cmdStdExportFields.Cursor = Cursors.Default;
            cmdStdExportFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdStdExportFields.ForeColor = SystemColors.ControlText;
            cmdStdExportFields.Location = new System.Drawing.Point(131, 19);
            cmdStdExportFields.Name = "cmdStdExportFields";
            cmdStdExportFields.RightToLeft = RightToLeft.No;
            cmdStdExportFields.Size = new System.Drawing.Size(133, 25);
            cmdStdExportFields.TabIndex = 0;
            cmdStdExportFields.Text = "Fields...";
            cmdStdExportFields.UseVisualStyleBackColor = true;
            cmdStdExportFields.Click += new EventHandler(StdExportFields_Click);
            // 
            // lblStdExportFieldsStatus
            // 
            lblStdExportFieldsStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblStdExportFieldsStatus.BackColor = SystemColors.Control;
            lblStdExportFieldsStatus.Cursor = Cursors.Default;
            lblStdExportFieldsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblStdExportFieldsStatus.ForeColor = SystemColors.ControlText;
            lblStdExportFieldsStatus.Location = new System.Drawing.Point(4, 52);
            lblStdExportFieldsStatus.Name = "lblStdExportFieldsStatus";
            lblStdExportFieldsStatus.RightToLeft = RightToLeft.No;
            lblStdExportFieldsStatus.Size = new System.Drawing.Size(386, 23);
            lblStdExportFieldsStatus.TabIndex = 1;
            lblStdExportFieldsStatus.Text = "All";
            lblStdExportFieldsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelOpenEnd
            // 
            panelOpenEnd.Controls.Add(fraOEExportRecode);
            panelOpenEnd.Controls.Add(fraOEExportSettings);
            panelOpenEnd.Controls.Add(fraOEExportFields);
            panelOpenEnd.Dock = DockStyle.Fill;
            panelOpenEnd.Location = new System.Drawing.Point(0, 0);
            panelOpenEnd.Name = "panelOpenEnd";
            panelOpenEnd.Size = new System.Drawing.Size(396, 364);
            panelOpenEnd.TabIndex = 1;
            panelOpenEnd.Text = "";
            // 
            // fraOEExportRecode
            // 
            fraOEExportRecode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraOEExportRecode.Controls.Add(cmdOEExportRecode);
            fraOEExportRecode.Controls.Add(lblOEExportRecodeStatus);
            fraOEExportRecode.Location = new System.Drawing.Point(0, 161);
            fraOEExportRecode.Name = "fraOEExportRecode";
            fraOEExportRecode.Size = new System.Drawing.Size(395, 81);
            fraOEExportRecode.TabIndex = 35;
            fraOEExportRecode.TabStop = false;
            fraOEExportRecode.Text = "Recode List Values";
            // 
            // cmdOEExportRecode
            // 
            cmdOEExportRecode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdOEExportRecode.BackColor = SystemColors.Control;
            cmdOEExportRecode.Cursor = Cursors.Default;
            cmdOEExportRecode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdOEExportRecode.ForeColor = SystemColors.ControlText;
            cmdOEExportRecode.Location = new System.Drawing.Point(160, 19);
            cmdOEExportRecode.Name = "cmdOEExportRecode";
            cmdOEExportRecode.RightToLeft = RightToLeft.No;
            cmdOEExportRecode.Size = new System.Drawing.Size(89, 25);
            cmdOEExportRecode.TabIndex = 0;
            cmdOEExportRecode.Text = "Recode...";
            cmdOEExportRecode.UseVisualStyleBackColor = true;
            cmdOEExportRecode.Click += new EventHandler(OEExportRecode_Click);
            // 
            // lblOEExportRecodeStatus
            // 
            lblOEExportRecodeStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblOEExportRecodeStatus.BackColor = SystemColors.Control;
            lblOEExportRecodeStatus.Cursor = Cursors.Default;
            lblOEExportRecodeStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblOEExportRecodeStatus.ForeColor = SystemColors.ControlText;
            lblOEExportRecodeStatus.Location = new System.Drawing.Point(9, 52);
            lblOEExportRecodeStatus.Name = "lblOEExportRecodeStatus";
            lblOEExportRecodeStatus.RightToLeft = RightToLeft.No;
            lblOEExportRecodeStatus.Size = new System.Drawing.Size(380, 23);
            lblOEExportRecodeStatus.TabIndex = 1;
            lblOEExportRecodeStatus.Text = "None";
            lblOEExportRecodeStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraOEExportSettings
            // 
            fraOEExportSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraOEExportSettings.Controls.Add(optOEByRespondent);
            fraOEExportSettings.Controls.Add(optOEByQuestion);
            fraOEExportSettings.Location = new System.Drawing.Point(0, 0);
            fraOEExportSettings.Name = "fraOEExportSettings";
            fraOEExportSettings.Size = new System.Drawing.Size(395, 70);
            fraOEExportSettings.TabIndex = 33;
            fraOEExportSettings.TabStop = false;
            fraOEExportSettings.Text = "Settings";
            // 
            // optOEByRespondent
            // 
            optOEByRespondent.AutoSize = true;
            optOEByRespondent.Location = new System.Drawing.Point(10, 44);
            optOEByRespondent.Name = "optOEByRespondent";
            optOEByRespondent.Size = new System.Drawing.Size(137, 17);
            optOEByRespondent.TabIndex = 1;
            optOEByRespondent.TabStop = true;
            optOEByRespondent.Text = "Arrange by Respondent";
            optOEByRespondent.UseVisualStyleBackColor = true;
            optOEByRespondent.CheckedChanged += new EventHandler(OEByRespondent_CheckedChanged);
            // 
            // optOEByQuestion
            // 
            optOEByQuestion.AutoSize = true;
            optOEByQuestion.Location = new System.Drawing.Point(10, 18);
            optOEByQuestion.Name = "optOEByQuestion";
            optOEByQuestion.Size = new System.Drawing.Size(121, 17);
            optOEByQuestion.TabIndex = 0;
            optOEByQuestion.TabStop = true;
            optOEByQuestion.Text = "Arrange by Question";
            optOEByQuestion.UseVisualStyleBackColor = true;
            optOEByQuestion.CheckedChanged += new EventHandler(OEByQuestion_CheckedChanged);
            // 
            // fraOEExportFields
            // 
            fraOEExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraOEExportFields.Controls.Add(cmdOEExportFields);
            fraOEExportFields.Controls.Add(lblOEExportFieldsStatus);
            fraOEExportFields.Location = new System.Drawing.Point(0, 75);
            fraOEExportFields.Name = "fraOEExportFields";
            fraOEExportFields.Size = new System.Drawing.Size(395, 81);
            fraOEExportFields.TabIndex = 32;
            fraOEExportFields.TabStop = false;
            fraOEExportFields.Text = "Export Fields";
            // 
            // cmdOEExportFields
            // 
            cmdOEExportFields.BackColor = SystemColors.Control;
            cmdOEExportFields.Cursor = Cursors.Default;
            cmdOEExportFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdOEExportFields.ForeColor = SystemColors.ControlText;
            cmdOEExportFields.Location = new System.Drawing.Point(160, 19);
            cmdOEExportFields.Name = "cmdOEExportFields";
            cmdOEExportFields.RightToLeft = RightToLeft.No;
            cmdOEExportFields.Size = new System.Drawing.Size(89, 25);
            cmdOEExportFields.TabIndex = 0;
            cmdOEExportFields.Text = "Fields...";
            cmdOEExportFields.UseVisualStyleBackColor = true;
            cmdOEExportFields.Click += new EventHandler(OEExportFields_Click);
            // 
            // lblOEExportFieldsStatus
            // 
            lblOEExportFieldsStatus.BackColor = SystemColors.Control;
            lblOEExportFieldsStatus.Cursor = Cursors.Default;
            lblOEExportFieldsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblOEExportFieldsStatus.ForeColor = SystemColors.ControlText;
            lblOEExportFieldsStatus.Location = new System.Drawing.Point(6, 52);
            lblOEExportFieldsStatus.Name = "lblOEExportFieldsStatus";
            lblOEExportFieldsStatus.RightToLeft = RightToLeft.No;
            lblOEExportFieldsStatus.Size = new System.Drawing.Size(383, 23);
            lblOEExportFieldsStatus.TabIndex = 1;
            lblOEExportFieldsStatus.Text = "All";
            lblOEExportFieldsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelLoops
            // 
            panelLoops.Controls.Add(cboLoopSelect);
            panelLoops.Controls.Add(lblLoopSelect);
            panelLoops.Controls.Add(fraLoopExportRecode);
            panelLoops.Controls.Add(fraLoopExportSettings);
            panelLoops.Controls.Add(fraLoopExportFields);
            panelLoops.Dock = DockStyle.Fill;
            panelLoops.Location = new System.Drawing.Point(0, 0);
            panelLoops.Name = "panelLoops";
            panelLoops.Size = new System.Drawing.Size(396, 323);
            panelLoops.TabIndex = 2;
            panelLoops.Text = "";
            // 
            // cboLoopSelect
            // 
            cboLoopSelect.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboLoopSelect.DropDownStyle = ComboBoxStyle.DropDownList;
            cboLoopSelect.FormattingEnabled = true;
            cboLoopSelect.Location = new System.Drawing.Point(97, 3);
            cboLoopSelect.Name = "cboLoopSelect";
            cboLoopSelect.Size = new System.Drawing.Size(293, 21);
            cboLoopSelect.TabIndex = 37;
            cboLoopSelect.SelectedIndexChanged += new EventHandler(LoopSelect_SelectedIndexChanged);
            // 
            // lblLoopSelect
            // 
            lblLoopSelect.Location = new System.Drawing.Point(19, 4);
            lblLoopSelect.Name = "lblLoopSelect";
            lblLoopSelect.Size = new System.Drawing.Size(75, 17);
            lblLoopSelect.TabIndex = 36;
            lblLoopSelect.Text = "Loop";
            lblLoopSelect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fraLoopExportRecode
            // 
            fraLoopExportRecode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraLoopExportRecode.Controls.Add(cmdLoopExportRecode);
            fraLoopExportRecode.Controls.Add(lblLoopExportRecodeStatus);
            fraLoopExportRecode.Location = new System.Drawing.Point(0, 208);
            fraLoopExportRecode.Name = "fraLoopExportRecode";
            fraLoopExportRecode.Size = new System.Drawing.Size(395, 81);
            fraLoopExportRecode.TabIndex = 34;
            fraLoopExportRecode.TabStop = false;
            fraLoopExportRecode.Text = "Recode List Values";
            // 
            // cmdLoopExportRecode
            // 
            cmdLoopExportRecode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdLoopExportRecode.BackColor = SystemColors.Control;
            cmdLoopExportRecode.Cursor = Cursors.Default;
            cmdLoopExportRecode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdLoopExportRecode.ForeColor = SystemColors.ControlText;
            cmdLoopExportRecode.Location = new System.Drawing.Point(130, 17);
            cmdLoopExportRecode.Name = "cmdLoopExportRecode";
            cmdLoopExportRecode.RightToLeft = RightToLeft.No;
            cmdLoopExportRecode.Size = new System.Drawing.Size(134, 25);
            cmdLoopExportRecode.TabIndex = 0;
            cmdLoopExportRecode.Text = "Recode...";
            cmdLoopExportRecode.UseVisualStyleBackColor = true;
            cmdLoopExportRecode.Click += new EventHandler(LoopExportRecode_Click);
            // 
            // lblLoopExportRecodeStatus
            // 
            lblLoopExportRecodeStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblLoopExportRecodeStatus.BackColor = SystemColors.Control;
            lblLoopExportRecodeStatus.Cursor = Cursors.Default;
            lblLoopExportRecodeStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLoopExportRecodeStatus.ForeColor = SystemColors.ControlText;
            lblLoopExportRecodeStatus.Location = new System.Drawing.Point(3, 52);
            lblLoopExportRecodeStatus.Name = "lblLoopExportRecodeStatus";
            lblLoopExportRecodeStatus.RightToLeft = RightToLeft.No;
            lblLoopExportRecodeStatus.Size = new System.Drawing.Size(389, 26);
            lblLoopExportRecodeStatus.TabIndex = 1;
            lblLoopExportRecodeStatus.Text = "None";
            lblLoopExportRecodeStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraLoopExportSettings
            // 
            fraLoopExportSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraLoopExportSettings.Controls.Add(cmdLoopExportSettings);
            fraLoopExportSettings.Controls.Add(lblLoopExportSettingsStatus);
            fraLoopExportSettings.Location = new System.Drawing.Point(0, 37);
            fraLoopExportSettings.Name = "fraLoopExportSettings";
            fraLoopExportSettings.Size = new System.Drawing.Size(395, 81);
            fraLoopExportSettings.TabIndex = 33;
            fraLoopExportSettings.TabStop = false;
            fraLoopExportSettings.Text = "File Formats";
            // 
            // cmdLoopExportSettings
            // 
            cmdLoopExportSettings.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdLoopExportSettings.BackColor = SystemColors.Control;
            cmdLoopExportSettings.Cursor = Cursors.Default;
            cmdLoopExportSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdLoopExportSettings.ForeColor = SystemColors.ControlText;
            cmdLoopExportSettings.Location = new System.Drawing.Point(130, 19);
            cmdLoopExportSettings.Name = "cmdLoopExportSettings";
            cmdLoopExportSettings.RightToLeft = RightToLeft.No;
            cmdLoopExportSettings.Size = new System.Drawing.Size(134, 25);
            cmdLoopExportSettings.TabIndex = 0;
            cmdLoopExportSettings.Text = "File Formats...";
            cmdLoopExportSettings.UseVisualStyleBackColor = true;
            cmdLoopExportSettings.Click += new EventHandler(LoopExportSettings_Click);
            // 
            // lblLoopExportSettingsStatus
            // 
            lblLoopExportSettingsStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblLoopExportSettingsStatus.BackColor = SystemColors.Control;
            lblLoopExportSettingsStatus.Cursor = Cursors.Default;
            lblLoopExportSettingsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLoopExportSettingsStatus.ForeColor = SystemColors.ControlText;
            lblLoopExportSettingsStatus.Location = new System.Drawing.Point(3, 52);
            lblLoopExportSettingsStatus.Name = "lblLoopExportSettingsStatus";
            lblLoopExportSettingsStatus.RightToLeft = RightToLeft.No;
            lblLoopExportSettingsStatus.Size = new System.Drawing.Size(387, 26);
            lblLoopExportSettingsStatus.TabIndex = 1;
            lblLoopExportSettingsStatus.Text = "All";
            lblLoopExportSettingsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraLoopExportFields
            // 
            fraLoopExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraLoopExportFields.Controls.Add(cmdLoopExportFields);
            fraLoopExportFields.Controls.Add(lblLoopExportFieldsStatus);
            fraLoopExportFields.Location = new System.Drawing.Point(0, 123);
            fraLoopExportFields.Name = "fraLoopExportFields";
            fraLoopExportFields.Size = new System.Drawing.Size(395, 81);
            fraLoopExportFields.TabIndex = 32;
            fraLoopExportFields.TabStop = false;
            fraLoopExportFields.Text = "Export Fields";
            // 
            // cmdLoopExportFields
            // 
            cmdLoopExportFields.BackColor = SystemColors.Control;
            cmdLoopExportFields.Cursor = Cursors.Default;
            cmdLoopExportFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdLoopExportFields.ForeColor = SystemColors.ControlText;
            cmdLoopExportFields.Location = new System.Drawing.Point(130, 19);
            cmdLoopExportFields.Name = "cmdLoopExportFields";
            cmdLoopExportFields.RightToLeft = RightToLeft.No;
            cmdLoopExportFields.Size = new System.Drawing.Size(134, 25);
            cmdLoopExportFields.TabIndex = 0;
            cmdLoopExportFields.Text = "Fields...";
            cmdLoopExportFields.UseVisualStyleBackColor = true;
            cmdLoopExportFields.Click += new EventHandler(LoopExportFields_Click);
            // 
            // lblLoopExportFieldsStatus
            // 
            lblLoopExportFieldsStatus.BackColor = SystemColors.Control;
            lblLoopExportFieldsStatus.Cursor = Cursors.Default;
            lblLoopExportFieldsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLoopExportFieldsStatus.ForeColor = SystemColors.ControlText;
            lblLoopExportFieldsStatus.Location = new System.Drawing.Point(3, 52);
            lblLoopExportFieldsStatus.Name = "lblLoopExportFieldsStatus";
            lblLoopExportFieldsStatus.RightToLeft = RightToLeft.No;
            lblLoopExportFieldsStatus.Size = new System.Drawing.Size(389, 26);
            lblLoopExportFieldsStatus.TabIndex = 1;
            lblLoopExportFieldsStatus.Text = "All";
            lblLoopExportFieldsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelACA
            // 
            panelACA.Controls.Add(cboACAExercise);
            panelACA.Controls.Add(lblACAExercise);
            panelACA.Controls.Add(fraACAExportFields);
            panelACA.Dock = DockStyle.Fill;
            panelACA.Location = new System.Drawing.Point(0, 0);
            panelACA.Name = "panelACA";
            panelACA.Size = new System.Drawing.Size(396, 323);
            panelACA.TabIndex = 3;
            panelACA.Text = "";
            // 
            // cboACAExercise
            // 
            cboACAExercise.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboACAExercise.DropDownStyle = ComboBoxStyle.DropDownList;
            cboACAExercise.FormattingEnabled = true;
            cboACAExercise.Location = new System.Drawing.Point(97, 3);
            cboACAExercise.Name = "cboACAExercise";
            cboACAExercise.Size = new System.Drawing.Size(293, 21);
            cboACAExercise.TabIndex = 40;
            cboACAExercise.SelectedIndexChanged += new EventHandler(ACAExercise_SelectedIndexChanged);
            // 
            // lblACAExercise
            // 
            lblACAExercise.Location = new System.Drawing.Point(0, 5);
            lblACAExercise.Name = "lblACAExercise";
            lblACAExercise.Size = new System.Drawing.Size(91, 17);
            lblACAExercise.TabIndex = 39;
            lblACAExercise.Text = "Exercise";
            lblACAExercise.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fraACAExportFields
            // 
            fraACAExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraACAExportFields.Controls.Add(cmdACAExportFields);
            fraACAExportFields.Controls.Add(lblACAExportFieldsStatus);
            fraACAExportFields.Location = new System.Drawing.Point(0, 37);
            fraACAExportFields.Name = "fraACAExportFields";
            fraACAExportFields.Size = new System.Drawing.Size(395, 81);
            fraACAExportFields.TabIndex = 38;
            fraACAExportFields.TabStop = false;
            fraACAExportFields.Text = "Export Fields";
            // 
            // cmdACAExportFields
            // 
            cmdACAExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdACAExportFields.BackColor = SystemColors.Control;
            cmdACAExportFields.Cursor = Cursors.Default;
            cmdACAExportFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdACAExportFields.ForeColor = SystemColors.ControlText;
            cmdACAExportFields.Location = new System.Drawing.Point(160, 19);
            cmdACAExportFields.Name = "cmdACAExportFields";
            cmdACAExportFields.RightToLeft = RightToLeft.No;
            cmdACAExportFields.Size = new System.Drawing.Size(89, 25);
            cmdACAExportFields.TabIndex = 0;
            cmdACAExportFields.Text = "Fields...";
            cmdACAExportFields.UseVisualStyleBackColor = true;
            cmdACAExportFields.Click += new EventHandler(AcaExportFields_Click);
            // 
            // lblACAExportFieldsStatus
            // 
            lblACAExportFieldsStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblACAExportFieldsStatus.BackColor = SystemColors.Control;
            lblACAExportFieldsStatus.Cursor = Cursors.Default;
            lblACAExportFieldsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblACAExportFieldsStatus.ForeColor = SystemColors.ControlText;
            lblACAExportFieldsStatus.Location = new System.Drawing.Point(29, 52);
            lblACAExportFieldsStatus.Name = "lblACAExportFieldsStatus";
            lblACAExportFieldsStatus.RightToLeft = RightToLeft.No;
            lblACAExportFieldsStatus.Size = new System.Drawing.Size(351, 23);
            lblACAExportFieldsStatus.TabIndex = 1;
            lblACAExportFieldsStatus.Text = "All";
            lblACAExportFieldsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelCBC
            // 
            panelCBC.Controls.Add(fraCBCFileFormats);
            panelCBC.Controls.Add(cboCBCExercise);
            panelCBC.Controls.Add(lblCBCExercise);
            panelCBC.Controls.Add(fraCBCExportFields);
            panelCBC.Dock = DockStyle.Fill;
            panelCBC.Location = new System.Drawing.Point(0, 0);
            panelCBC.Name = "panelCBC";
            panelCBC.Size = new System.Drawing.Size(396, 362);
            panelCBC.TabIndex = 5;
            panelCBC.Text = "";
            // 
            // fraCBCFileFormats
            // 
            fraCBCFileFormats.Controls.Add(optCBCChoChs);
            fraCBCFileFormats.Controls.Add(optCBCDualCSV);
            fraCBCFileFormats.Controls.Add(optCBCSingleCSV);
            fraCBCFileFormats.Location = new System.Drawing.Point(0, 45);
            fraCBCFileFormats.Name = "fraCBCFileFormats";
            fraCBCFileFormats.Size = new System.Drawing.Size(393, 101);
            fraCBCFileFormats.TabIndex = 45;
            fraCBCFileFormats.TabStop = false;
            fraCBCFileFormats.Text = "File Formats";
            // 
            // optCBCChoChs
            // 
            optCBCChoChs.AutoSize = true;
            optCBCChoChs.Location = new System.Drawing.Point(6, 67);
            optCBCChoChs.Name = "optCBCChoChs";
            optCBCChoChs.Size = new System.Drawing.Size(92, 17);
            optCBCChoChs.TabIndex = 2;
            optCBCChoChs.Text = ".cho/.chs, .att";
            optCBCChoChs.UseVisualStyleBackColor = true;
            optCBCChoChs.CheckedChanged += new EventHandler(CBCFileType_CheckedChanged);
            // 
            // optCBCDualCSV
            // 
            optCBCDualCSV.AutoSize = true;
            optCBCDualCSV.Checked = true;
            optCBCDualCSV.Location = new System.Drawing.Point(6, 19);
            optCBCDualCSV.Name = "optCBCDualCSV";
            optCBCDualCSV.Size = new System.Drawing.Size(106, 17);
            optCBCDualCSV.TabIndex = 1;
            optCBCDualCSV.TabStop = true;
            optCBCDualCSV.Text = "Dual Format CSV";
            optCBCDualCSV.UseVisualStyleBackColor = true;
            optCBCDualCSV.CheckedChanged += new EventHandler(CBCFileType_CheckedChanged);
            // 
            // optCBCSingleCSV
            // 
            optCBCSingleCSV.AutoSize = true;
            optCBCSingleCSV.Location = new System.Drawing.Point(6, 43);
            optCBCSingleCSV.Name = "optCBCSingleCSV";
            optCBCSingleCSV.Size = new System.Drawing.Size(113, 17);
            optCBCSingleCSV.TabIndex = 0;
            optCBCSingleCSV.Text = "Single Format CSV";
            optCBCSingleCSV.UseVisualStyleBackColor = true;
            optCBCSingleCSV.CheckedChanged += new EventHandler(CBCFileType_CheckedChanged);
            // 
            // cboCBCExercise
            // 
            cboCBCExercise.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboCBCExercise.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCBCExercise.FormattingEnabled = true;
            cboCBCExercise.Location = new System.Drawing.Point(97, 3);
            cboCBCExercise.Name = "cboCBCExercise";
            cboCBCExercise.Size = new System.Drawing.Size(293, 21);
            cboCBCExercise.TabIndex = 44;
            cboCBCExercise.SelectedIndexChanged += new EventHandler(CBCExercise_SelectedIndexChanged);
            // 
            // lblCBCExercise
            // 
            lblCBCExercise.Location = new System.Drawing.Point(0, 5);
            lblCBCExercise.Name = "lblCBCExercise";
            lblCBCExercise.Size = new System.Drawing.Size(91, 17);
            lblCBCExercise.TabIndex = 43;
            lblCBCExercise.Text = "Exercise";
            lblCBCExercise.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fraCBCExportFields
            // 
            fraCBCExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraCBCExportFields.Controls.Add(cmdCBCExportFields);
            fraCBCExportFields.Controls.Add(lblCBCExportFieldsStatus);
            fraCBCExportFields.Location = new System.Drawing.Point(0, 151);
            fraCBCExportFields.Name = "fraCBCExportFields";
            fraCBCExportFields.Size = new System.Drawing.Size(395, 81);
            fraCBCExportFields.TabIndex = 42;
            fraCBCExportFields.TabStop = false;
            fraCBCExportFields.Text = "Export Fields";
            // 
            // cmdCBCExportFields
            // 
            cmdCBCExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdCBCExportFields.BackColor = SystemColors.Control;
            cmdCBCExportFields.Cursor = Cursors.Default;
            cmdCBCExportFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdCBCExportFields.ForeColor = SystemColors.ControlText;
            cmdCBCExportFields.Location = new System.Drawing.Point(160, 19);
            cmdCBCExportFields.Name = "cmdCBCExportFields";
            cmdCBCExportFields.RightToLeft = RightToLeft.No;
            cmdCBCExportFields.Size = new System.Drawing.Size(89, 25);
            cmdCBCExportFields.TabIndex = 0;
            cmdCBCExportFields.Text = "Fields...";
            cmdCBCExportFields.UseVisualStyleBackColor = true;
            cmdCBCExportFields.Click += new EventHandler(CBCExportFields_Click);
            // 
            // lblCBCExportFieldsStatus
            // 
            lblCBCExportFieldsStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblCBCExportFieldsStatus.BackColor = SystemColors.Control;
            lblCBCExportFieldsStatus.Cursor = Cursors.Default;
            lblCBCExportFieldsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblCBCExportFieldsStatus.ForeColor = SystemColors.ControlText;
            lblCBCExportFieldsStatus.Location = new System.Drawing.Point(29, 52);
            lblCBCExportFieldsStatus.Name = "lblCBCExportFieldsStatus";
            lblCBCExportFieldsStatus.RightToLeft = RightToLeft.No;
            lblCBCExportFieldsStatus.Size = new System.Drawing.Size(351, 23);
            lblCBCExportFieldsStatus.TabIndex = 1;
            lblCBCExportFieldsStatus.Text = "All";
            lblCBCExportFieldsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelACBC
            // 
            panelACBC.Controls.Add(fraACBCExportSettings);
            panelACBC.Controls.Add(cboACBCExercise);
            panelACBC.Controls.Add(lblACBCExercise);
            panelACBC.Controls.Add(fraACBCExportFields);
            panelACBC.Dock = DockStyle.Fill;
            panelACBC.Location = new System.Drawing.Point(0, 0);
            panelACBC.Name = "panelACBC";
            panelACBC.Size = new System.Drawing.Size(396, 364);
            panelACBC.TabIndex = 6;
            panelACBC.Text = "";
            // 
            // fraACBCExportSettings
            // 
            fraACBCExportSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraACBCExportSettings.Controls.Add(cmdACBCExportSettings);
            fraACBCExportSettings.Controls.Add(lblACBCExportSettingsStatus);
            fraACBCExportSettings.Location = new System.Drawing.Point(0, 37);
            fraACBCExportSettings.Name = "fraACBCExportSettings";
            fraACBCExportSettings.Size = new System.Drawing.Size(395, 81);
            fraACBCExportSettings.TabIndex = 49;
            fraACBCExportSettings.TabStop = false;
            fraACBCExportSettings.Text = "Settings";
            // 
            // cmdACBCExportSettings
            // 
            cmdACBCExportSettings.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdACBCExportSettings.BackColor = SystemColors.Control;
            cmdACBCExportSettings.Cursor = Cursors.Default;
            cmdACBCExportSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdACBCExportSettings.ForeColor = SystemColors.ControlText;
            cmdACBCExportSettings.Location = new System.Drawing.Point(160, 19);
            cmdACBCExportSettings.Name = "cmdACBCExportSettings";
            cmdACBCExportSettings.RightToLeft = RightToLeft.No;
            cmdACBCExportSettings.Size = new System.Drawing.Size(89, 25);
            cmdACBCExportSettings.TabIndex = 0;
            cmdACBCExportSettings.Text = "Settings...";
            cmdACBCExportSettings.UseVisualStyleBackColor = true;
            cmdACBCExportSettings.Click += new EventHandler(ACBCExportSettings_Click);
            // 
            // lblACBCExportSettingsStatus
            // 
            lblACBCExportSettingsStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblACBCExportSettingsStatus.BackColor = SystemColors.Control;
            lblACBCExportSettingsStatus.Cursor = Cursors.Default;
            lblACBCExportSettingsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblACBCExportSettingsStatus.ForeColor = SystemColors.ControlText;
            lblACBCExportSettingsStatus.Location = new System.Drawing.Point(29, 52);
            lblACBCExportSettingsStatus.Name = "lblACBCExportSettingsStatus";
            lblACBCExportSettingsStatus.RightToLeft = RightToLeft.No;
            lblACBCExportSettingsStatus.Size = new System.Drawing.Size(351, 23);
            lblACBCExportSettingsStatus.TabIndex = 1;
            lblACBCExportSettingsStatus.Text = "None";
            lblACBCExportSettingsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cboACBCExercise
            // 
            cboACBCExercise.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboACBCExercise.DropDownStyle = ComboBoxStyle.DropDownList;
            cboACBCExercise.FormattingEnabled = true;
            cboACBCExercise.Location = new System.Drawing.Point(97, 3);
            cboACBCExercise.Name = "cboACBCExercise";
            cboACBCExercise.Size = new System.Drawing.Size(293, 21);
            cboACBCExercise.TabIndex = 48;
            cboACBCExercise.SelectedIndexChanged += new EventHandler(ACBCExercise_SelectedIndexChanged);
            // 
            // lblACBCExercise
            // 
            lblACBCExercise.Location = new System.Drawing.Point(0, 5);
            lblACBCExercise.Name = "lblACBCExercise";
            lblACBCExercise.Size = new System.Drawing.Size(91, 17);
            lblACBCExercise.TabIndex = 47;
            lblACBCExercise.Text = "Exercise";
            lblACBCExercise.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fraACBCExportFields
            // 
            fraACBCExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraACBCExportFields.Controls.Add(cmdACBCExportFields);
            fraACBCExportFields.Controls.Add(lblACBCExportFieldsStatus);
            fraACBCExportFields.Location = new System.Drawing.Point(0, 123);
            fraACBCExportFields.Name = "fraACBCExportFields";
            fraACBCExportFields.Size = new System.Drawing.Size(395, 81);
            fraACBCExportFields.TabIndex = 32;
            fraACBCExportFields.TabStop = false;
            fraACBCExportFields.Text = "Export Fields";
            // 
            // cmdACBCExportFields
            // 
            cmdACBCExportFields.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdACBCExportFields.BackColor = SystemColors.Control;
            cmdACBCExportFields.Cursor = Cursors.Default;
            cmdACBCExportFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdACBCExportFields.ForeColor = SystemColors.ControlText;
            cmdACBCExportFields.Location = new System.Drawing.Point(160, 19);
            cmdACBCExportFields.Name = "cmdACBCExportFields";
            cmdACBCExportFields.RightToLeft = RightToLeft.No;
            cmdACBCExportFields.Size = new System.Drawing.Size(89, 25);
            cmdACBCExportFields.TabIndex = 0;
            cmdACBCExportFields.Text = "Fields...";
            cmdACBCExportFields.UseVisualStyleBackColor = true;
            cmdACBCExportFields.Click += new EventHandler(ACBCExportFields_Click);
            // 
            // lblACBCExportFieldsStatus
            // 
            lblACBCExportFieldsStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblACBCExportFieldsStatus.BackColor = SystemColors.Control;
            lblACBCExportFieldsStatus.Cursor = Cursors.Default;
            lblACBCExportFieldsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblACBCExportFieldsStatus.ForeColor = SystemColors.ControlText;
            lblACBCExportFieldsStatus.Location = new System.Drawing.Point(29, 52);
            lblACBCExportFieldsStatus.Name = "lblACBCExportFieldsStatus";
            lblACBCExportFieldsStatus.RightToLeft = RightToLeft.No;
            lblACBCExportFieldsStatus.Size = new System.Drawing.Size(351, 23);
            lblACBCExportFieldsStatus.TabIndex = 1;
            lblACBCExportFieldsStatus.Text = "All";
            lblACBCExportFieldsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelNoExportType
            // 
            panelNoExportType.Dock = DockStyle.Fill;
            panelNoExportType.Location = new System.Drawing.Point(0, 0);
            panelNoExportType.Name = "panelNoExportType";
            panelNoExportType.Size = new System.Drawing.Size(396, 362);
            panelNoExportType.TabIndex = 7;
            panelNoExportType.Text = "";
            // 
            // panelMaxDiff
            // 
            panelMaxDiff.Controls.Add(fraMXDExportSettings);
            panelMaxDiff.Controls.Add(cboMXDExercise);
            panelMaxDiff.Controls.Add(lblMXDExercise);
            panelMaxDiff.Dock = DockStyle.Fill;
            panelMaxDiff.Location = new System.Drawing.Point(0, 0);
            panelMaxDiff.Name = "panelMaxDiff";
            panelMaxDiff.Size = new System.Drawing.Size(396, 364);
            panelMaxDiff.TabIndex = 4;
            panelMaxDiff.Text = "";
            // 
            // fraMXDExportSettings
            // 
            fraMXDExportSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraMXDExportSettings.Controls.Add(cmdMXDExportSettings);
            fraMXDExportSettings.Controls.Add(lblMXDExportSettingsStatus);
            fraMXDExportSettings.Location = new System.Drawing.Point(0, 37);
            fraMXDExportSettings.Name = "fraMXDExportSettings";
            fraMXDExportSettings.Size = new System.Drawing.Size(395, 81);
            fraMXDExportSettings.TabIndex = 49;
            fraMXDExportSettings.TabStop = false;
            fraMXDExportSettings.Text = "Settings";
            // 
            // cmdMXDExportSettings
            // 
            cmdMXDExportSettings.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdMXDExportSettings.BackColor = SystemColors.Control;
            cmdMXDExportSettings.Cursor = Cursors.Default;
            cmdMXDExportSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdMXDExportSettings.ForeColor = SystemColors.ControlText;
            cmdMXDExportSettings.Location = new System.Drawing.Point(160, 19);
            cmdMXDExportSettings.Name = "cmdMXDExportSettings";
            cmdMXDExportSettings.RightToLeft = RightToLeft.No;
            cmdMXDExportSettings.Size = new System.Drawing.Size(89, 25);
            cmdMXDExportSettings.TabIndex = 0;
            cmdMXDExportSettings.Text = "Settings...";
            cmdMXDExportSettings.UseVisualStyleBackColor = true;
            cmdMXDExportSettings.Click += new EventHandler(MXDExportSettings_Click);
            // 
            // lblMXDExportSettingsStatus
            // 
            lblMXDExportSettingsStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblMXDExportSettingsStatus.BackColor = SystemColors.Control;
            lblMXDExportSettingsStatus.Cursor = Cursors.Default;
            lblMXDExportSettingsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblMXDExportSettingsStatus.ForeColor = SystemColors.ControlText;
            lblMXDExportSettingsStatus.Location = new System.Drawing.Point(29, 52);
            lblMXDExportSettingsStatus.Name = "lblMXDExportSettingsStatus";
            lblMXDExportSettingsStatus.RightToLeft = RightToLeft.No;
            lblMXDExportSettingsStatus.Size = new System.Drawing.Size(351, 23);
            lblMXDExportSettingsStatus.TabIndex = 1;
            lblMXDExportSettingsStatus.Text = "None";
            lblMXDExportSettingsStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cboMXDExercise
            // 
            cboMXDExercise.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboMXDExercise.DropDownStyle = ComboBoxStyle.DropDownList;
            cboMXDExercise.FormattingEnabled = true;
            cboMXDExercise.Location = new System.Drawing.Point(97, 3);
            cboMXDExercise.Name = "cboMXDExercise";
            cboMXDExercise.Size = new System.Drawing.Size(296, 21);
            cboMXDExercise.TabIndex = 0;
            cboMXDExercise.SelectedIndexChanged += new EventHandler(MXDExercise_SelectedIndexChanged);
            // 
            // lblMXDExercise
            // 
            lblMXDExercise.Location = new System.Drawing.Point(3, 5);
            lblMXDExercise.Name = "lblMXDExercise";
            lblMXDExercise.Size = new System.Drawing.Size(91, 17);
            lblMXDExercise.TabIndex = 45;
            lblMXDExercise.Text = "Exercise";
            lblMXDExercise.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtExportName
            // 
            txtExportName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtExportName.Location = new System.Drawing.Point(103, 22);
            txtExportName.Name = "txtExportName";
            txtExportName.Size = new System.Drawing.Size(296, 20);
            txtExportName.TabIndex = 0;
            txtExportName.TextChanged += new EventHandler(ExportName_TextChanged);
            // 
            // lblExportName
            // 
            lblExportName.Location = new System.Drawing.Point(9, 24);
            lblExportName.Name = "lblExportName";
            lblExportName.Size = new System.Drawing.Size(91, 17);
            lblExportName.TabIndex = 0;
            lblExportName.Text = "File Name";
            lblExportName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdCancel
            // 
            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Location = new System.Drawing.Point(702, 511);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new System.Drawing.Size(89, 25);
            cmdCancel.TabIndex = 12;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.Location = new System.Drawing.Point(607, 511);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new System.Drawing.Size(89, 25);
            cmdOK.TabIndex = 11;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += new EventHandler(OK_Click);
            // 
            // cmdCopy
            // 
            cmdCopy.Anchor = AnchorStyles.Bottom;
            cmdCopy.FlatAppearance.BorderSize = 0;
            cmdCopy.FlatStyle = FlatStyle.Flat;
            cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            cmdCopy.Location = new System.Drawing.Point(324, 469);
            cmdCopy.Name = "cmdCopy";
            cmdCopy.Size = new System.Drawing.Size(24, 24);
            cmdCopy.TabIndex = 7;
            cmdCopy.TextImageRelation = TextImageRelation.ImageAboveText;
            ToolTipMain.SetToolTip(cmdCopy, "Copy selected export files");
            cmdCopy.UseVisualStyleBackColor = true;
            cmdCopy.Click += new EventHandler(Copy_Click);
            // 
            // cmdCut
            // 
            cmdCut.Anchor = AnchorStyles.Bottom;
            cmdCut.FlatAppearance.BorderSize = 0;
            cmdCut.FlatStyle = FlatStyle.Flat;
            cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
            cmdCut.Location = new System.Drawing.Point(294, 469);
            cmdCut.Name = "cmdCut";
            cmdCut.Size = new System.Drawing.Size(24, 24);
            cmdCut.TabIndex = 6;
            cmdCut.TextImageRelation = TextImageRelation.ImageAboveText;
            ToolTipMain.SetToolTip(cmdCut, "Cut selected export files");
            cmdCut.UseVisualStyleBackColor = true;
            cmdCut.Click += new EventHandler(Cut_Click);
            // 
            // cmdPaste
            // 
            cmdPaste.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdPaste.FlatAppearance.BorderSize = 0;
            cmdPaste.FlatStyle = FlatStyle.Flat;
            cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
            cmdPaste.Location = new System.Drawing.Point(354, 469);
            cmdPaste.Name = "cmdPaste";
            cmdPaste.Size = new System.Drawing.Size(24, 24);
            cmdPaste.TabIndex = 8;
            cmdPaste.TextImageRelation = TextImageRelation.ImageAboveText;
            ToolTipMain.SetToolTip(cmdPaste, "Paste export files from clipbaord");
            cmdPaste.UseVisualStyleBackColor = true;
            cmdPaste.Click += new EventHandler(Paste_Click);
            // 
            // mnuExportType
            // 
            mnuExportType.ImageScalingSize = new System.Drawing.Size(40, 40);
            mnuExportType.Name = "mnuExportType";
            mnuExportType.Size = new System.Drawing.Size(61, 4);
            // 
            // ExportJobForm
            // 
            AcceptButton = cmdOK;
            AutoScaleMode = AutoScaleMode.Inherit;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(801, 548);
            ControlBox = false;
            Controls.Add(cmdCopy);
            Controls.Add(cmdCut);
            Controls.Add(cmdPaste);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Controls.Add(fraExportSettings);
            Controls.Add(fraRespondentNumbering);
            Controls.Add(fraRespsToInclude);
            Controls.Add(cmdDeleteExport);
            Controls.Add(cmdAddExport);
            Controls.Add(lvExports);
            Controls.Add(txtJobName);
            Controls.Add(lblJobName);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "ExportJobForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Export";
            FormClosing += new FormClosingEventHandler(ExportJobForm_FormClosing);
            Load += new EventHandler(ExportJobForm_Load);
            fraRespsToInclude.ResumeLayout(false);
            fraRespondentNumbering.ResumeLayout(false);
            fraExportSettings.ResumeLayout(false);
            fraExportSettings.PerformLayout();
            multiPanel.ResumeLayout(false);
            panelStandard.ResumeLayout(false);
            fraFormattingOptions.ResumeLayout(false);
            fraStdRecode.ResumeLayout(false);
            fraStdExportSettings.ResumeLayout(false);
            fraStdExportFields.ResumeLayout(false);
            panelOpenEnd.ResumeLayout(false);
            fraOEExportRecode.ResumeLayout(false);
            fraOEExportSettings.ResumeLayout(false);
            fraOEExportSettings.PerformLayout();
            fraOEExportFields.ResumeLayout(false);
            panelLoops.ResumeLayout(false);
            fraLoopExportRecode.ResumeLayout(false);
            fraLoopExportSettings.ResumeLayout(false);
            fraLoopExportFields.ResumeLayout(false);
            panelACA.ResumeLayout(false);
            fraACAExportFields.ResumeLayout(false);
            panelCBC.ResumeLayout(false);
            fraCBCFileFormats.ResumeLayout(false);
            fraCBCFileFormats.PerformLayout();
            fraCBCExportFields.ResumeLayout(false);
            panelACBC.ResumeLayout(false);
            fraACBCExportSettings.ResumeLayout(false);
            fraACBCExportFields.ResumeLayout(false);
            panelMaxDiff.ResumeLayout(false);
            fraMXDExportSettings.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
