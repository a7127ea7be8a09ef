namespace BRASATEC.ZaldeVia.Forms
{
    partial class DataGeneratorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            FarPoint.Win.Spread.CellType.TextCellType textCellType1 = new FarPoint.Win.Spread.CellType.TextCellType();
            FarPoint.Win.Spread.CellType.GeneralCellType generalCellType1 = new FarPoint.Win.Spread.CellType.GeneralCellType();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdGenerate = new System.Windows.Forms.Button();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabSettings = new System.Windows.Forms.TabPage();
            this.groupOptions = new System.Windows.Forms.GroupBox();
            this.chkShowVariables = new System.Windows.Forms.CheckBox();
            this.chkShowQuestions = new System.Windows.Forms.CheckBox();
            this.chkUseBrowser = new System.Windows.Forms.CheckBox();
            this.chkRemoveRandomization = new System.Windows.Forms.CheckBox();
            this.chkRemoveSkip = new System.Windows.Forms.CheckBox();
            this.cboStartQuestion = new System.Windows.Forms.ComboBox();
            this.chkStartQuestion = new System.Windows.Forms.CheckBox();
            this.txtTotalResps = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.txtURL = new System.Windows.Forms.TextBox();
            this.lblRespondents = new System.Windows.Forms.Label();
            this.lblURL = new System.Windows.Forms.Label();
            this.tabDefinedValues = new System.Windows.Forms.TabPage();
            this.groupValues = new System.Windows.Forms.Panel();
            this.lblValuesHelp = new BRASATEC.ZaldeVia.Components.LabelTextBox(this.components);
            this.fpValues = new FarPoint.Win.Spread.FpSpread();
            this.fpValues_Sheet = new FarPoint.Win.Spread.SheetView();
            this.tsValues = new System.Windows.Forms.ToolStrip();
            this.mnuExport = new System.Windows.Forms.ToolStripButton();
            this.mnuImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPaste = new System.Windows.Forms.ToolStripButton();
            this.mnuCopy = new System.Windows.Forms.ToolStripButton();
            this.mnuCut = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEdit = new System.Windows.Forms.ToolStripButton();
            this.chkValues = new System.Windows.Forms.CheckBox();
            this.tabControl.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.groupOptions.SuspendLayout();
            this.tabDefinedValues.SuspendLayout();
            this.groupValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpValues)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpValues_Sheet)).BeginInit();
            this.tsValues.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.Location = new System.Drawing.Point(417, 350);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 25);
            this.cmdClose.TabIndex = 4;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // cmdGenerate
            // 
            this.cmdGenerate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdGenerate.Location = new System.Drawing.Point(326, 350);
            this.cmdGenerate.Name = "cmdGenerate";
            this.cmdGenerate.Size = new System.Drawing.Size(85, 25);
            this.cmdGenerate.TabIndex = 3;
            this.cmdGenerate.Text = "Generate";
            this.cmdGenerate.UseVisualStyleBackColor = true;
            this.cmdGenerate.Click += new System.EventHandler(this.cmdGenerate_Click);
            // 
            // cmdHelp
            // 
            this.cmdHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.Location = new System.Drawing.Point(9, 350);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Size = new System.Drawing.Size(25, 25);
            this.cmdHelp.TabIndex = 1;
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdAdvanced
            // 
            this.cmdAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAdvanced.AutoSize = true;
            this.cmdAdvanced.Location = new System.Drawing.Point(40, 350);
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.Size = new System.Drawing.Size(110, 25);
            this.cmdAdvanced.TabIndex = 2;
            this.cmdAdvanced.Text = "Advanced...";
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabSettings);
            this.tabControl.Controls.Add(this.tabDefinedValues);
            this.tabControl.Location = new System.Drawing.Point(9, 6);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(483, 338);
            this.tabControl.TabIndex = 0;
            // 
            // tabSettings
            // 
            this.tabSettings.BackColor = System.Drawing.SystemColors.Control;
            this.tabSettings.Controls.Add(this.groupOptions);
            this.tabSettings.Controls.Add(this.txtTotalResps);
            this.tabSettings.Controls.Add(this.txtURL);
            this.tabSettings.Controls.Add(this.lblRespondents);
            this.tabSettings.Controls.Add(this.lblURL);
            this.tabSettings.Location = new System.Drawing.Point(4, 22);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabSettings.Size = new System.Drawing.Size(475, 312);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.Text = "Settings";
            // 
            // groupOptions
            // 
            this.groupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupOptions.Controls.Add(this.chkShowVariables);
            this.groupOptions.Controls.Add(this.chkShowQuestions);
            this.groupOptions.Controls.Add(this.chkUseBrowser);
            this.groupOptions.Controls.Add(this.chkRemoveRandomization);
            this.groupOptions.Controls.Add(this.chkRemoveSkip);
            this.groupOptions.Controls.Add(this.cboStartQuestion);
            this.groupOptions.Controls.Add(this.chkStartQuestion);
            this.groupOptions.Location = new System.Drawing.Point(11, 82);
            this.groupOptions.Name = "groupOptions";
            this.groupOptions.Size = new System.Drawing.Size(458, 217);
            this.groupOptions.TabIndex = 4;
            this.groupOptions.TabStop = false;
            this.groupOptions.Text = "Options";
            // 
            // chkShowVariables
            // 
            this.chkShowVariables.AutoSize = true;
            this.chkShowVariables.BackColor = System.Drawing.SystemColors.Control;
            this.chkShowVariables.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkShowVariables.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowVariables.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkShowVariables.Location = new System.Drawing.Point(38, 187);
            this.chkShowVariables.Name = "chkShowVariables";
            this.chkShowVariables.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowVariables.Size = new System.Drawing.Size(130, 17);
            this.chkShowVariables.TabIndex = 8;
            this.chkShowVariables.Text = "Show Variable Names";
            this.chkShowVariables.UseVisualStyleBackColor = true;
            // 
            // chkShowQuestions
            // 
            this.chkShowQuestions.AutoSize = true;
            this.chkShowQuestions.BackColor = System.Drawing.SystemColors.Control;
            this.chkShowQuestions.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkShowQuestions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowQuestions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkShowQuestions.Location = new System.Drawing.Point(38, 154);
            this.chkShowQuestions.Name = "chkShowQuestions";
            this.chkShowQuestions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowQuestions.Size = new System.Drawing.Size(134, 17);
            this.chkShowQuestions.TabIndex = 7;
            this.chkShowQuestions.Text = "Show Question Names";
            this.chkShowQuestions.UseVisualStyleBackColor = true;
            // 
            // chkUseBrowser
            // 
            this.chkUseBrowser.AutoSize = true;
            this.chkUseBrowser.Location = new System.Drawing.Point(6, 121);
            this.chkUseBrowser.Name = "chkUseBrowser";
            this.chkUseBrowser.Size = new System.Drawing.Size(86, 17);
            this.chkUseBrowser.TabIndex = 6;
            this.chkUseBrowser.Text = "Use Browser";
            this.chkUseBrowser.UseVisualStyleBackColor = true;
            this.chkUseBrowser.CheckedChanged += new System.EventHandler(this.chkUseBrowser_CheckedChanged);
            // 
            // chkRemoveRandomization
            // 
            this.chkRemoveRandomization.AutoSize = true;
            this.chkRemoveRandomization.BackColor = System.Drawing.SystemColors.Control;
            this.chkRemoveRandomization.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRemoveRandomization.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRemoveRandomization.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRemoveRandomization.Location = new System.Drawing.Point(6, 88);
            this.chkRemoveRandomization.Name = "chkRemoveRandomization";
            this.chkRemoveRandomization.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRemoveRandomization.Size = new System.Drawing.Size(280, 17);
            this.chkRemoveRandomization.TabIndex = 5;
            this.chkRemoveRandomization.Text = "Remove Randomization (excluding conjoint exercises)";
            this.chkRemoveRandomization.UseVisualStyleBackColor = true;
            // 
            // chkRemoveSkip
            // 
            this.chkRemoveSkip.AutoSize = true;
            this.chkRemoveSkip.BackColor = System.Drawing.SystemColors.Control;
            this.chkRemoveSkip.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRemoveSkip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRemoveSkip.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRemoveSkip.Location = new System.Drawing.Point(6, 55);
            this.chkRemoveSkip.Name = "chkRemoveSkip";
            this.chkRemoveSkip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRemoveSkip.Size = new System.Drawing.Size(133, 17);
            this.chkRemoveSkip.TabIndex = 4;
            this.chkRemoveSkip.Text = "Remove All Skip Logic";
            this.chkRemoveSkip.UseVisualStyleBackColor = true;
            // 
            // cboStartQuestion
            // 
            this.cboStartQuestion.BackColor = System.Drawing.SystemColors.Window;
            this.cboStartQuestion.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboStartQuestion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStartQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboStartQuestion.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboStartQuestion.Location = new System.Drawing.Point(125, 20);
            this.cboStartQuestion.Name = "cboStartQuestion";
            this.cboStartQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboStartQuestion.Size = new System.Drawing.Size(193, 21);
            this.cboStartQuestion.TabIndex = 1;
            this.cboStartQuestion.SelectedIndexChanged += new System.EventHandler(this.cboStartQuestion_SelectedIndexChanged);
            // 
            // chkStartQuestion
            // 
            this.chkStartQuestion.AutoSize = true;
            this.chkStartQuestion.BackColor = System.Drawing.SystemColors.Control;
            this.chkStartQuestion.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkStartQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkStartQuestion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkStartQuestion.Location = new System.Drawing.Point(6, 22);
            this.chkStartQuestion.Name = "chkStartQuestion";
            this.chkStartQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkStartQuestion.Size = new System.Drawing.Size(105, 17);
            this.chkStartQuestion.TabIndex = 0;
            this.chkStartQuestion.Text = "Start at Question";
            this.chkStartQuestion.UseVisualStyleBackColor = true;
            // 
            // txtTotalResps
            // 
            this.txtTotalResps.Location = new System.Drawing.Point(111, 40);
            this.txtTotalResps.MaxLength = 9;
            this.txtTotalResps.Name = "txtTotalResps";
            this.txtTotalResps.Size = new System.Drawing.Size(131, 20);
            this.txtTotalResps.TabIndex = 3;
            this.txtTotalResps.Text = "1";
            // 
            // txtURL
            // 
            this.txtURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtURL.Location = new System.Drawing.Point(111, 9);
            this.txtURL.Name = "txtURL";
            this.txtURL.Size = new System.Drawing.Size(358, 20);
            this.txtURL.TabIndex = 1;
            // 
            // lblRespondents
            // 
            this.lblRespondents.AutoSize = true;
            this.lblRespondents.Location = new System.Drawing.Point(8, 43);
            this.lblRespondents.Name = "lblRespondents";
            this.lblRespondents.Size = new System.Drawing.Size(97, 13);
            this.lblRespondents.TabIndex = 2;
            this.lblRespondents.Text = "Total Respondents";
            // 
            // lblURL
            // 
            this.lblURL.AutoSize = true;
            this.lblURL.Location = new System.Drawing.Point(46, 12);
            this.lblURL.Name = "lblURL";
            this.lblURL.Size = new System.Drawing.Size(59, 13);
            this.lblURL.TabIndex = 0;
            this.lblURL.Text = "Study URL";
            // 
            // tabDefinedValues
            // 
            this.tabDefinedValues.BackColor = System.Drawing.SystemColors.Control;
            this.tabDefinedValues.Controls.Add(this.groupValues);
            this.tabDefinedValues.Controls.Add(this.chkValues);
            this.tabDefinedValues.Location = new System.Drawing.Point(4, 22);
            this.tabDefinedValues.Name = "tabDefinedValues";
            this.tabDefinedValues.Padding = new System.Windows.Forms.Padding(3);
            this.tabDefinedValues.Size = new System.Drawing.Size(475, 312);
            this.tabDefinedValues.TabIndex = 1;
            this.tabDefinedValues.Text = "Defined Values";
            // 
            // groupValues
            // 
            this.groupValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupValues.Controls.Add(this.lblValuesHelp);
            this.groupValues.Controls.Add(this.fpValues);
            this.groupValues.Controls.Add(this.tsValues);
            this.groupValues.Location = new System.Drawing.Point(6, 33);
            this.groupValues.Name = "groupValues";
            this.groupValues.Size = new System.Drawing.Size(462, 273);
            this.groupValues.TabIndex = 1;
            // 
            // lblValuesHelp
            // 
            this.lblValuesHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblValuesHelp.AutoWidthSize = false;
            this.lblValuesHelp.BackColor = System.Drawing.SystemColors.Control;
            this.lblValuesHelp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblValuesHelp.Location = new System.Drawing.Point(6, 192);
            this.lblValuesHelp.Multiline = true;
            this.lblValuesHelp.Name = "lblValuesHelp";
            this.lblValuesHelp.ReadOnly = true;
            this.lblValuesHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.lblValuesHelp.Size = new System.Drawing.Size(450, 75);
            this.lblValuesHelp.TabIndex = 2;
            this.lblValuesHelp.TabStop = false;
            this.lblValuesHelp.WordWrap = false;
            // 
            // fpValues
            // 
            this.fpValues.AccessibleDescription = "fpValues, Sheet";
            this.fpValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpValues.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpValues.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpValues.EditModeReplace = true;
            this.fpValues.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpValues.Location = new System.Drawing.Point(6, 28);
            this.fpValues.Name = "fpValues";
            this.fpValues.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpValues.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpValues_Sheet});
            this.fpValues.Size = new System.Drawing.Size(450, 158);
            this.fpValues.TabIndex = 1;
            this.fpValues.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpValues.SelectionChanging += new FarPoint.Win.Spread.SelectionChangingEventHandler(this.fpValues_SelectionChanging);
            this.fpValues.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.fpValues_Change);
            this.fpValues.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.fpValues_EnterCell);
            this.fpValues.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpValues_KeyDown);
            // 
            // fpValues_Sheet
            // 
            this.fpValues_Sheet.Reset();
            this.fpValues_Sheet.SheetName = "Sheet";
            this.fpValues_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpValues_Sheet.ColumnCount = 2;
            this.fpValues_Sheet.RowCount = 0;
            this.fpValues_Sheet.ActiveColumnIndex = -1;
            this.fpValues_Sheet.ActiveRowIndex = -1;
            this.fpValues_Sheet.AutoCalculation = false;
            this.fpValues_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Field";
            this.fpValues_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Values";
            this.fpValues_Sheet.Columns.Get(0).BackColor = System.Drawing.SystemColors.ButtonFace;
            textCellType1.Static = true;
            this.fpValues_Sheet.Columns.Get(0).CellType = textCellType1;
            this.fpValues_Sheet.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.fpValues_Sheet.Columns.Get(0).Label = "Field";
            this.fpValues_Sheet.Columns.Get(0).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            this.fpValues_Sheet.Columns.Get(0).Width = 150F;
            this.fpValues_Sheet.Columns.Get(1).CellType = generalCellType1;
            this.fpValues_Sheet.Columns.Get(1).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.fpValues_Sheet.Columns.Get(1).Label = "Values";
            this.fpValues_Sheet.Columns.Get(1).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            this.fpValues_Sheet.Columns.Get(1).Width = 250F;
            this.fpValues_Sheet.RowHeader.Visible = false;
            this.fpValues_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // tsValues
            // 
            this.tsValues.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsValues.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExport,
            this.mnuImport,
            this.toolStripSeparator1,
            this.mnuPaste,
            this.mnuCopy,
            this.mnuCut,
            this.toolStripSeparator2,
            this.mnuEdit});
            this.tsValues.Location = new System.Drawing.Point(0, 0);
            this.tsValues.Name = "tsValues";
            this.tsValues.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tsValues.Size = new System.Drawing.Size(462, 25);
            this.tsValues.TabIndex = 0;
            // 
            // mnuExport
            // 
            this.mnuExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuExport.Image = global::LighthouseStudio.Core.Properties.Resources.query_export_24;
            this.mnuExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.Size = new System.Drawing.Size(23, 22);
            this.mnuExport.ToolTipText = "Export values";
            this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
            // 
            // mnuImport
            // 
            this.mnuImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuImport.Image = global::LighthouseStudio.Core.Properties.Resources.query_import_24;
            this.mnuImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuImport.Name = "mnuImport";
            this.mnuImport.Size = new System.Drawing.Size(23, 22);
            this.mnuImport.ToolTipText = "Import values";
            this.mnuImport.Click += new System.EventHandler(this.mnuImport_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // mnuPaste
            // 
            this.mnuPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
            this.mnuPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuPaste.Name = "mnuPaste";
            this.mnuPaste.Size = new System.Drawing.Size(23, 22);
            this.mnuPaste.ToolTipText = "Paste";
            this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
            // 
            // mnuCopy
            // 
            this.mnuCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            this.mnuCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuCopy.Name = "mnuCopy";
            this.mnuCopy.Size = new System.Drawing.Size(23, 22);
            this.mnuCopy.ToolTipText = "Copy";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // mnuCut
            // 
            this.mnuCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
            this.mnuCut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuCut.Name = "mnuCut";
            this.mnuCut.Size = new System.Drawing.Size(23, 22);
            this.mnuCut.ToolTipText = "Cut";
            this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // mnuEdit
            // 
            this.mnuEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuEdit.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
            this.mnuEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(23, 22);
            this.mnuEdit.ToolTipText = "Edit";
            this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
            // 
            // chkValues
            // 
            this.chkValues.AutoSize = true;
            this.chkValues.Location = new System.Drawing.Point(6, 6);
            this.chkValues.Name = "chkValues";
            this.chkValues.Size = new System.Drawing.Size(332, 17);
            this.chkValues.TabIndex = 0;
            this.chkValues.Text = "Use Defined Values (values left blank will be answered randomly)";
            this.chkValues.UseVisualStyleBackColor = true;
            this.chkValues.CheckedChanged += new System.EventHandler(this.chkValues_CheckedChanged);
            // 
            // DataGeneratorForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(504, 387);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdGenerate);
            this.Controls.Add(this.cmdClose);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(503, 426);
            this.Name = "DataGeneratorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Generate Data";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataGeneratorForm_FormClosing);
            this.Load += new System.EventHandler(this.DataGeneratorForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DataGeneratorForm_HelpRequested);
            this.tabControl.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.tabSettings.PerformLayout();
            this.groupOptions.ResumeLayout(false);
            this.groupOptions.PerformLayout();
            this.tabDefinedValues.ResumeLayout(false);
            this.tabDefinedValues.PerformLayout();
            this.groupValues.ResumeLayout(false);
            this.groupValues.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpValues)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpValues_Sheet)).EndInit();
            this.tsValues.ResumeLayout(false);
            this.tsValues.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdGenerate;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdAdvanced;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabSettings;
        private System.Windows.Forms.TabPage tabDefinedValues;
        private System.Windows.Forms.CheckBox chkValues;
        private System.Windows.Forms.GroupBox groupOptions;
        private System.Windows.Forms.CheckBox chkShowVariables;
        private System.Windows.Forms.CheckBox chkShowQuestions;
        private System.Windows.Forms.CheckBox chkUseBrowser;
        private System.Windows.Forms.CheckBox chkRemoveRandomization;
        private System.Windows.Forms.CheckBox chkRemoveSkip;
        private System.Windows.Forms.ComboBox cboStartQuestion;
        private System.Windows.Forms.CheckBox chkStartQuestion;
        private BRASATEC.ZaldeVia.Components.NumericTextBox txtTotalResps;
        private System.Windows.Forms.TextBox txtURL;
        private System.Windows.Forms.Label lblRespondents;
        private System.Windows.Forms.Label lblURL;
        private System.Windows.Forms.Panel groupValues;
        private BRASATEC.ZaldeVia.Components.LabelTextBox lblValuesHelp;
        private FarPoint.Win.Spread.FpSpread fpValues;
        private FarPoint.Win.Spread.SheetView fpValues_Sheet;
        private System.Windows.Forms.ToolStrip tsValues;
        private System.Windows.Forms.ToolStripButton mnuExport;
        private System.Windows.Forms.ToolStripButton mnuImport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton mnuPaste;
        private System.Windows.Forms.ToolStripButton mnuCopy;
        private System.Windows.Forms.ToolStripButton mnuCut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton mnuEdit;
    }
}
