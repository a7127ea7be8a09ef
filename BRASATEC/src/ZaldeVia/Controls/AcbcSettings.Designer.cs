using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Desktop.Wpf.AltSpecRules;

namespace BRASATEC.ZaldeVia.Controls
{
	public partial class AcbcSettings : UserControl, IQuickPrint
	{
		/// <summary>
		/// Builds every tab with layout suspended until the end. The order of
		/// tabSettings.Controls.Add sets the tab order, so Alternative-Specific shows third and
		/// Merged Rows last, whatever their TabIndex values.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcbcSettings));
            this.ToolTipMain = new ToolTip(this.components);
			this.cmdCondDisplayAdd = new Button();
			this.cmdCondDisplayDelete = new Button();
			this.cmdCondDisplayAttVisibility = new Button();
			this.cmdEditLevelPricesText = new Button();
			this.cmdCondDisplayEditTable = new Button();
			this.cmdCondDisplayMoveDown = new Button();
			this.cmdCondDisplayMoveUp = new Button();
			this.cmdCondDisplayQuickPrint = new Button();
			this.lvCondDisplay = new ListView();
			this.colHeadPrimary = new ColumnHeader();
			this.colHeadConditional = new ColumnHeader();
			this.imgListIcons = new ImageList(this.components);
			this._tabSettings_Tab6 = new TabPage();
			this.fraCondDisplaySettings = new GroupBox();
			this.fraCondDisplayAfterByo = new GroupBox();
			this.cboCondDisplayReplaceAttribute = new System.Windows.Forms.ComboBox();
			this.chkCondDisplayAfterByo = new CheckBox();
			this.cboCondDisplayAfterByoPosition = new System.Windows.Forms.ComboBox();
			this.ctlCondDisplayAttributeLabel = new ScriptTextBox();
			this.lblCondDisplayAttributeLabel = new Label();
			this.lblCondDisplayAfterByoPosition = new Label();
			this.lblCondDisplayReplaceAttribute = new Label();
			this.fraCondDisplayByo = new GroupBox();
			this.cboCondDisplayByoPosition = new System.Windows.Forms.ComboBox();
			this.chkCondDisplayInByo = new CheckBox();
			this.ctlCondDisplayByoWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.ctlCondDisplayByoHeight = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.ctlCondDisplayByoDefaultText = new ScriptTextBox();
			this.lblCondDisplayByoDefaultText = new Label();
			this.lblCondDisplayByoHeightPixels = new Label();
			this.lblCondDisplayByoWidthPixels = new Label();
			this.lblCondDisplayByoHeight = new Label();
			this.lblCondDisplayByoWidth = new Label();
			this.lblCondDisplayByoPosition = new Label();
			this.fraCondDisplay = new GroupBox();
			this._tabSettings_Tab5 = new TabPage();
			this.fraAttributeLabels = new GroupBox();
			this.chkShowAttLabels = new CheckBox();
			this.fraAlternatingColors = new GroupBox();
			this.ctlAltColor2 = new ColorPicker();
			this.ctlAltColor1 = new ColorPicker();
			this._tabSettings_Tab4 = new TabPage();
			this.groupTestDesign = new GroupBox();
			this.cmdTestDesign = new Button();
			this.cmdSpecifyEffects = new Button();
			this.txtNumResps = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblNumTestResps = new Label();
			this.groupDesignSettings = new GroupBox();
			this.lblNumUnacceptables = new Label();
			this.txtNumUnacceptables = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblDesignHelp = new Label();
			this.chkIncludeBYOTournament = new CheckBox();
			this.chkAvoidDominated = new CheckBox();
			this.txtNumCalibs = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblNumCalibs = new Label();
			this.txtNumConceptsPerChoiceTask = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.txtNumMustHaves = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblNumConceptsPerChoiceTask = new Label();
			this.lblNumMustHaves = new Label();
			this.txtMaxProdsIntoChoiceSets = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblMaxProdsIntoChoiceSets = new Label();
			this.cboDesignMethod = new System.Windows.Forms.ComboBox();
			this.lblDesignMethod = new Label();
			this.txtMaxAttsToVary = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblMaxAttsToVary = new Label();
			this.txtMinAttsToVary = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblMinAttsToVary = new Label();
			this.txtNumConceptsPerScreeningTask = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblNumConceptsPerScreeningTask = new Label();
			this.txtNumScreeners = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblNumScreeners = new Label();
			this._tabSettings_Tab3 = new TabPage();
			this.ctlProhibitions = new AdvancedProhibitions();
			this._tabSettings_Tab2 = new TabPage();
			this.fraPrice = new GroupBox();
			this.ctlBasePrice = new ScriptTextBox();
			this.ctlPriceVariationAbove = new ScriptTextBox();
			this.ctlPriceRounding = new ScriptTextBox();
			this.ctlPriceVariationBelow = new ScriptTextBox();
			this.ctlAddToRounded = new ScriptTextBox();
			this.lblBasePrice = new Label();
			this.lblPriceVariationAbove = new Label();
			this.lblPriceRounding = new Label();
			this.lblPriceVariationBelow = new Label();
			this.lblPercentAbove = new Label();
			this.lblPercentBelow = new Label();
			this.lblAdd = new Label();
			this.lblToRoundedPrice = new Label();
			this.fraPriceLevelPrices = new GroupBox();
			this.dgvLevelPrices = new DataGridView();
			this.cboLevelPrices = new System.Windows.Forms.ComboBox();
			this.cmdPriceAdjustments = new Button();


			this.lblLevelPricesAtt = new Label();
			this.fraPriceDisplay = new GroupBox();
			this.cboCurrencySymbolPosition = new System.Windows.Forms.ComboBox();
			this.chkShowDecimals = new CheckBox();
			this.ctlCurrencySymbol = new ScriptTextBox();
			this.ctlThousandsSeparator = new ScriptTextBox();
			this.ctlDecimalSeparator = new ScriptTextBox();
			this.ctlNumDecimals = new ScriptTextBox();
			this.lblCurrencySymbol = new Label();
			this.lblThousandsSeparator = new Label();
			this.lblCurrencySymbolPosition = new Label();
			this.lblDecimalSeparator = new Label();
			this.lblNumDecimals = new Label();
			this.fraPriceUnacceptables = new GroupBox();
			this.chkUsePriceInUnacceptables = new CheckBox();
			this.ctlPriceUnacceptableBegin = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.ctlPriceUnacceptableLabel = new ScriptTextBox();
			this.lblPriceUnacceptableBegin = new Label();
			this.lblPriceUnacceptableLabel = new Label();
			this.lblPricingNote = new Label();
			this._tabSettings_Tab1 = new TabPage();
			this.lblAttributeList = new Label();
			this.cboAttributeList = new ImageComboBox();
			this.dgvAttributes = new DataGridView();
			this.mnuAttributes = new ContextMenuStrip(this.components);


			this.tabSettings = new TabControl();
			this.cmdMissingLevelText = new Button();
			this.lblAlternativeSpecificNote = new Label();


			this.imgProhibitIcon = new ImageList(this.components);
			this.tabPage1 = new TabPage();
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.altSpecRulesGrid = new AltSpecRulesGrid();
			this._tabSettings_Tab6.SuspendLayout();
			this.fraCondDisplaySettings.SuspendLayout();
			this.fraCondDisplayAfterByo.SuspendLayout();
			this.fraCondDisplayByo.SuspendLayout();
			this.fraCondDisplay.SuspendLayout();
			this._tabSettings_Tab5.SuspendLayout();
			this.fraAttributeLabels.SuspendLayout();
			this.fraAlternatingColors.SuspendLayout();
			this._tabSettings_Tab4.SuspendLayout();
			this.groupTestDesign.SuspendLayout();
			this.groupDesignSettings.SuspendLayout();
			this._tabSettings_Tab3.SuspendLayout();
			this._tabSettings_Tab2.SuspendLayout();
			this.fraPrice.SuspendLayout();
			this.fraPriceLevelPrices.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvLevelPrices)).BeginInit();
			this.fraPriceDisplay.SuspendLayout();
			this.fraPriceUnacceptables.SuspendLayout();
			this._tabSettings_Tab1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvAttributes)).BeginInit();
			this.tabSettings.SuspendLayout();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.mergedRowsControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MergedRowsControl();
			this.tabPage2.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.SuspendLayout();
			//
			//cmdCondDisplayAdd
			//
			this.cmdCondDisplayAdd.BackColor = SystemColors.Control;
			this.cmdCondDisplayAdd.Cursor = Cursors.Default;
			this.cmdCondDisplayAdd.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCondDisplayAdd.ForeColor = SystemColors.ControlText;
			this.cmdCondDisplayAdd.Location = new Point(8, 192);
			this.cmdCondDisplayAdd.Name = "cmdCondDisplayAdd";
			this.cmdCondDisplayAdd.RightToLeft = RightToLeft.No;
			this.cmdCondDisplayAdd.Size = new Size(81, 25);
			this.cmdCondDisplayAdd.TabIndex = 4;
			this.cmdCondDisplayAdd.Text = "Add...";
            this.cmdCondDisplayAdd.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCondDisplayAdd, "Add a new Conditional Display");
			this.cmdCondDisplayAdd.UseVisualStyleBackColor = true;
			this.cmdCondDisplayAdd.Click += new EventHandler(this.cmdCondDisplayAdd_Click);
			//
			//cmdCondDisplayDelete
			//
			this.cmdCondDisplayDelete.BackColor = SystemColors.Control;
			this.cmdCondDisplayDelete.Cursor = Cursors.Default;
			this.cmdCondDisplayDelete.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCondDisplayDelete.ForeColor = SystemColors.ControlText;
			this.cmdCondDisplayDelete.Location = new Point(104, 192);
			this.cmdCondDisplayDelete.Name = "cmdCondDisplayDelete";
			this.cmdCondDisplayDelete.RightToLeft = RightToLeft.No;
			this.cmdCondDisplayDelete.Size = new Size(81, 25);
			this.cmdCondDisplayDelete.TabIndex = 5;
			this.cmdCondDisplayDelete.Text = "Delete";
            this.cmdCondDisplayDelete.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCondDisplayDelete, "Delete the selected Conditional Display");
			this.cmdCondDisplayDelete.UseVisualStyleBackColor = true;
			this.cmdCondDisplayDelete.Click += new EventHandler(this.cmdCondDisplayDelete_Click);
			//
			//cmdCondDisplayAttVisibility
			//
			this.cmdCondDisplayAttVisibility.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cmdCondDisplayAttVisibility.BackColor = SystemColors.Control;
			this.cmdCondDisplayAttVisibility.Cursor = Cursors.Default;
			this.cmdCondDisplayAttVisibility.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCondDisplayAttVisibility.ForeColor = SystemColors.ControlText;
			this.cmdCondDisplayAttVisibility.Location = new Point(629, 192);
			this.cmdCondDisplayAttVisibility.Name = "cmdCondDisplayAttVisibility";
			this.cmdCondDisplayAttVisibility.RightToLeft = RightToLeft.No;
			this.cmdCondDisplayAttVisibility.Size = new Size(161, 25);
			this.cmdCondDisplayAttVisibility.TabIndex = 6;
			this.cmdCondDisplayAttVisibility.Text = "Attribute Visibility...";
            this.cmdCondDisplayAttVisibility.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCondDisplayAttVisibility, "Specify attributes shown or hidden in questions after BYO");
			this.cmdCondDisplayAttVisibility.UseVisualStyleBackColor = true;
			this.cmdCondDisplayAttVisibility.Click += new EventHandler(this.cmdCondDisplayAttVisibility_Click);
			//
			//cmdEditLevelPricesText
			//
			this.cmdEditLevelPricesText.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cmdEditLevelPricesText.BackColor = SystemColors.Control;
			this.cmdEditLevelPricesText.Cursor = Cursors.Default;
			this.cmdEditLevelPricesText.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdEditLevelPricesText.ForeColor = SystemColors.ControlText;
			this.cmdEditLevelPricesText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this.cmdEditLevelPricesText.Location = new Point(791, 56);
			this.cmdEditLevelPricesText.Name = "cmdEditLevelPricesText";
			this.cmdEditLevelPricesText.RightToLeft = RightToLeft.No;
			this.cmdEditLevelPricesText.Size = new Size(33, 33);
			this.cmdEditLevelPricesText.TabIndex = 3;
			this.cmdEditLevelPricesText.TextAlign = ContentAlignment.BottomCenter;
            this.cmdEditLevelPricesText.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdEditLevelPricesText, "Edit Text");
			this.cmdEditLevelPricesText.UseVisualStyleBackColor = true;
			this.cmdEditLevelPricesText.Click += new EventHandler(this.cmdEditLevelPricesText_Click);
			//
			//cmdCondDisplayEditTable
			//
			this.cmdCondDisplayEditTable.BackColor = SystemColors.Control;
			this.cmdCondDisplayEditTable.Cursor = Cursors.Default;
			this.cmdCondDisplayEditTable.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCondDisplayEditTable.ForeColor = SystemColors.ControlText;
			this.cmdCondDisplayEditTable.Image = (Image)(resources.GetObject("cmdCondDisplayEditTable.Image"));
			this.cmdCondDisplayEditTable.Location = new Point(288, 16);
			this.cmdCondDisplayEditTable.Name = "cmdCondDisplayEditTable";
			this.cmdCondDisplayEditTable.RightToLeft = RightToLeft.No;
			this.cmdCondDisplayEditTable.Size = new Size(169, 42);
			this.cmdCondDisplayEditTable.TabIndex = 0;
			this.cmdCondDisplayEditTable.Text = "Edit Conditional Display Table...";
			this.cmdCondDisplayEditTable.TextAlign = ContentAlignment.BottomCenter;
            this.cmdCondDisplayEditTable.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCondDisplayEditTable, "Specify Conditional Display Text");
			this.cmdCondDisplayEditTable.UseVisualStyleBackColor = true;
			this.cmdCondDisplayEditTable.Click += new EventHandler(this.cmdCondDisplayEditTable_Click);
			//
			//cmdCondDisplayMoveDown
			//
			this.cmdCondDisplayMoveDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cmdCondDisplayMoveDown.BackColor = SystemColors.Control;
			this.cmdCondDisplayMoveDown.Cursor = Cursors.Default;
			this.cmdCondDisplayMoveDown.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCondDisplayMoveDown.ForeColor = SystemColors.ControlText;
			this.cmdCondDisplayMoveDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
			this.cmdCondDisplayMoveDown.Location = new Point(796, 96);
			this.cmdCondDisplayMoveDown.Name = "cmdCondDisplayMoveDown";
			this.cmdCondDisplayMoveDown.RightToLeft = RightToLeft.No;
			this.cmdCondDisplayMoveDown.Size = new Size(33, 33);
			this.cmdCondDisplayMoveDown.TabIndex = 3;
			this.cmdCondDisplayMoveDown.TextAlign = ContentAlignment.BottomCenter;
            this.cmdCondDisplayMoveDown.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCondDisplayMoveDown, "Move the selected Conditional Display down");
			this.cmdCondDisplayMoveDown.UseVisualStyleBackColor = true;
			this.cmdCondDisplayMoveDown.Click += new EventHandler(this.cmdCondDisplayMoveDown_Click);
			//
			//cmdCondDisplayMoveUp
			//
			this.cmdCondDisplayMoveUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cmdCondDisplayMoveUp.BackColor = SystemColors.Control;
			this.cmdCondDisplayMoveUp.Cursor = Cursors.Default;
			this.cmdCondDisplayMoveUp.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCondDisplayMoveUp.ForeColor = SystemColors.ControlText;
			this.cmdCondDisplayMoveUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
			this.cmdCondDisplayMoveUp.Location = new Point(796, 56);
			this.cmdCondDisplayMoveUp.Name = "cmdCondDisplayMoveUp";
			this.cmdCondDisplayMoveUp.RightToLeft = RightToLeft.No;
			this.cmdCondDisplayMoveUp.Size = new Size(33, 33);
			this.cmdCondDisplayMoveUp.TabIndex = 2;
			this.cmdCondDisplayMoveUp.TextAlign = ContentAlignment.BottomCenter;
            this.cmdCondDisplayMoveUp.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCondDisplayMoveUp, "Move the selected Conditional Display up");
			this.cmdCondDisplayMoveUp.UseVisualStyleBackColor = true;
			this.cmdCondDisplayMoveUp.Click += new EventHandler(this.cmdCondDisplayMoveUp_Click);
			//
			//cmdCondDisplayQuickPrint
			//
			this.cmdCondDisplayQuickPrint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cmdCondDisplayQuickPrint.BackColor = SystemColors.Control;
			this.cmdCondDisplayQuickPrint.Cursor = Cursors.Default;
			this.cmdCondDisplayQuickPrint.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCondDisplayQuickPrint.ForeColor = SystemColors.ControlText;
			this.cmdCondDisplayQuickPrint.Image = global::LighthouseStudio.Core.Properties.Resources.printer_24;
			this.cmdCondDisplayQuickPrint.Location = new Point(796, 16);
			this.cmdCondDisplayQuickPrint.Name = "cmdCondDisplayQuickPrint";
			this.cmdCondDisplayQuickPrint.RightToLeft = RightToLeft.No;
			this.cmdCondDisplayQuickPrint.Size = new Size(33, 33);
			this.cmdCondDisplayQuickPrint.TabIndex = 1;
			this.cmdCondDisplayQuickPrint.TextAlign = ContentAlignment.BottomCenter;
            this.cmdCondDisplayQuickPrint.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCondDisplayQuickPrint, "Print Conditional Display to File");
			this.cmdCondDisplayQuickPrint.UseVisualStyleBackColor = true;
			this.cmdCondDisplayQuickPrint.Click += new EventHandler(this.cmdCondDisplayQuickPrint_Click);
			//
			//lvCondDisplay
			//
			this.lvCondDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lvCondDisplay.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.lvCondDisplay.HideSelection = false;
			this.lvCondDisplay.Location = new Point(8, 16);
			this.lvCondDisplay.Name = "lvCondDisplay";
			this.lvCondDisplay.Size = new Size(782, 169);
			this.lvCondDisplay.TabIndex = 0;
			this.lvCondDisplay.UseCompatibleStateImageBehavior = false;
			this.lvCondDisplay.SelectedIndexChanged += new EventHandler(this.lvCondDisplay_SelectedIndexChanged);
			this.lvCondDisplay.Click += new EventHandler(this.lvCondDisplay_Click);
			this.lvCondDisplay.DoubleClick += new EventHandler(this.lvCondDisplay_DblClick);
			this.lvCondDisplay.KeyDown += new KeyEventHandler(this.lvCondDisplay_KeyDown);
			this.lvCondDisplay.LostFocus += new EventHandler(this.lvCondDisplay_LostFocus);
			this.lvCondDisplay.MouseMove += new MouseEventHandler(this.lvCondDisplay_MouseMove);
			this.lvCondDisplay.MouseUp += new MouseEventHandler(this.lvCondDisplay_MouseUp);
			//
			//imgListIcons
			//
			this.imgListIcons.ImageStream = (ImageListStreamer)(resources.GetObject("imgListIcons.ImageStream"));
			this.imgListIcons.TransparentColor = Color.Silver;
			this.imgListIcons.Images.SetKeyName(0, "predefined");
			this.imgListIcons.Images.SetKeyName(1, "constructed");
			//
			//_tabSettings_Tab6
			//
			this._tabSettings_Tab6.Controls.Add(this.fraCondDisplaySettings);
			this._tabSettings_Tab6.Controls.Add(this.fraCondDisplay);
			this._tabSettings_Tab6.Location = new Point(4, 22);
			this._tabSettings_Tab6.Name = "_tabSettings_Tab6";
			this._tabSettings_Tab6.Size = new Size(843, 477);
			this._tabSettings_Tab6.TabIndex = 5;
			this._tabSettings_Tab6.Text = "Conditional Display";
			//
			//fraCondDisplaySettings
			//
			this.fraCondDisplaySettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.fraCondDisplaySettings.Controls.Add(this.cmdCondDisplayEditTable);
			this.fraCondDisplaySettings.Controls.Add(this.fraCondDisplayAfterByo);
			this.fraCondDisplaySettings.Controls.Add(this.fraCondDisplayByo);
			this.fraCondDisplaySettings.Location = new Point(5, 243);
			this.fraCondDisplaySettings.Name = "fraCondDisplaySettings";
			this.fraCondDisplaySettings.Size = new Size(829, 225);
			this.fraCondDisplaySettings.TabIndex = 1;
			this.fraCondDisplaySettings.TabStop = false;
			this.fraCondDisplaySettings.Text = "Settings";
			//
			//fraCondDisplayAfterByo
			//
			this.fraCondDisplayAfterByo.Controls.Add(this.cboCondDisplayReplaceAttribute);
			this.fraCondDisplayAfterByo.Controls.Add(this.chkCondDisplayAfterByo);
			this.fraCondDisplayAfterByo.Controls.Add(this.cboCondDisplayAfterByoPosition);
			this.fraCondDisplayAfterByo.Controls.Add(this.ctlCondDisplayAttributeLabel);
			this.fraCondDisplayAfterByo.Controls.Add(this.lblCondDisplayAttributeLabel);
			this.fraCondDisplayAfterByo.Controls.Add(this.lblCondDisplayAfterByoPosition);
			this.fraCondDisplayAfterByo.Controls.Add(this.lblCondDisplayReplaceAttribute);
			this.fraCondDisplayAfterByo.Location = new Point(424, 66);
			this.fraCondDisplayAfterByo.Name = "fraCondDisplayAfterByo";
			this.fraCondDisplayAfterByo.Size = new Size(399, 153);
			this.fraCondDisplayAfterByo.TabIndex = 2;
			this.fraCondDisplayAfterByo.TabStop = false;
			this.fraCondDisplayAfterByo.Text = "Questions After BYO";
			//
			//cboCondDisplayReplaceAttribute
			//
			this.cboCondDisplayReplaceAttribute.BackColor = SystemColors.Window;
			this.cboCondDisplayReplaceAttribute.Cursor = Cursors.Default;
			this.cboCondDisplayReplaceAttribute.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboCondDisplayReplaceAttribute.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cboCondDisplayReplaceAttribute.ForeColor = SystemColors.WindowText;
			this.cboCondDisplayReplaceAttribute.Location = new Point(51, 105);
			this.cboCondDisplayReplaceAttribute.Name = "cboCondDisplayReplaceAttribute";
			this.cboCondDisplayReplaceAttribute.RightToLeft = RightToLeft.No;
			this.cboCondDisplayReplaceAttribute.Size = new Size(214, 21);
			this.cboCondDisplayReplaceAttribute.TabIndex = 2;
			this.cboCondDisplayReplaceAttribute.SelectedIndexChanged += new EventHandler(this.cboCondDisplayReplaceAttribute_SelectedIndexChanged);
			//
			//chkCondDisplayAfterByo
			//
			this.chkCondDisplayAfterByo.BackColor = SystemColors.Control;
			this.chkCondDisplayAfterByo.CheckAlign = ContentAlignment.TopLeft;
			this.chkCondDisplayAfterByo.Cursor = Cursors.Default;
			this.chkCondDisplayAfterByo.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.chkCondDisplayAfterByo.ForeColor = SystemColors.ControlText;
			this.chkCondDisplayAfterByo.Location = new Point(24, 22);
			this.chkCondDisplayAfterByo.Name = "chkCondDisplayAfterByo";
			this.chkCondDisplayAfterByo.RightToLeft = RightToLeft.No;
			this.chkCondDisplayAfterByo.Size = new Size(241, 26);
			this.chkCondDisplayAfterByo.TabIndex = 0;
			this.chkCondDisplayAfterByo.Text = "Display in Questions After BYO";
			this.chkCondDisplayAfterByo.TextAlign = ContentAlignment.TopLeft;
			this.chkCondDisplayAfterByo.UseVisualStyleBackColor = true;
			this.chkCondDisplayAfterByo.CheckStateChanged += new EventHandler(this.chkCondDisplayAfterByo_CheckStateChanged);

			//
			//cboCondDisplayAfterByoPosition
			//
			this.cboCondDisplayAfterByoPosition.BackColor = SystemColors.Window;
			this.cboCondDisplayAfterByoPosition.Cursor = Cursors.Default;
			this.cboCondDisplayAfterByoPosition.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboCondDisplayAfterByoPosition.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cboCondDisplayAfterByoPosition.ForeColor = SystemColors.WindowText;
			this.cboCondDisplayAfterByoPosition.Location = new Point(96, 50);
			this.cboCondDisplayAfterByoPosition.Name = "cboCondDisplayAfterByoPosition";
			this.cboCondDisplayAfterByoPosition.RightToLeft = RightToLeft.No;
			this.cboCondDisplayAfterByoPosition.Size = new Size(145, 21);
			this.cboCondDisplayAfterByoPosition.TabIndex = 0;
			this.cboCondDisplayAfterByoPosition.SelectedIndexChanged += new EventHandler(this.cboCondDisplayAfterByoPosition_SelectedIndexChanged);
			//
			//ctlCondDisplayAttributeLabel
			//
			this.ctlCondDisplayAttributeLabel.AllowDecimal = false;
			this.ctlCondDisplayAttributeLabel.AllowEmpty = false;
			this.ctlCondDisplayAttributeLabel.AllowNegative = true;
			this.ctlCondDisplayAttributeLabel.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlCondDisplayAttributeLabel.HtmlToolbar = false;
			this.ctlCondDisplayAttributeLabel.Location = new Point(208, 74);
			this.ctlCondDisplayAttributeLabel.Name = "ctlCondDisplayAttributeLabel";
			this.ctlCondDisplayAttributeLabel.Numeric = false;
			this.ctlCondDisplayAttributeLabel.Size = new Size(145, 25);
			this.ctlCondDisplayAttributeLabel.TabIndex = 1;
			this.ctlCondDisplayAttributeLabel.Change += new EventHandler(this.ctlCondDisplayAttributeLabel_Change);
			//
			//lblCondDisplayAttributeLabel
			//
			this.lblCondDisplayAttributeLabel.BackColor = SystemColors.Control;
			this.lblCondDisplayAttributeLabel.Cursor = Cursors.Default;
			this.lblCondDisplayAttributeLabel.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCondDisplayAttributeLabel.ForeColor = SystemColors.ControlText;
			this.lblCondDisplayAttributeLabel.Location = new Point(9, 78);
			this.lblCondDisplayAttributeLabel.Name = "lblCondDisplayAttributeLabel";
			this.lblCondDisplayAttributeLabel.RightToLeft = RightToLeft.No;
			this.lblCondDisplayAttributeLabel.Size = new Size(193, 17);
			this.lblCondDisplayAttributeLabel.TabIndex = 5;
			this.lblCondDisplayAttributeLabel.Text = "Attribute Label (Optional)";
			this.lblCondDisplayAttributeLabel.TextAlign = ContentAlignment.TopRight;
			//
			//lblCondDisplayAfterByoPosition
			//
			this.lblCondDisplayAfterByoPosition.BackColor = SystemColors.Control;
			this.lblCondDisplayAfterByoPosition.Cursor = Cursors.Default;
			this.lblCondDisplayAfterByoPosition.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCondDisplayAfterByoPosition.ForeColor = SystemColors.ControlText;
			this.lblCondDisplayAfterByoPosition.Location = new Point(6, 52);
			this.lblCondDisplayAfterByoPosition.Name = "lblCondDisplayAfterByoPosition";
			this.lblCondDisplayAfterByoPosition.RightToLeft = RightToLeft.No;
			this.lblCondDisplayAfterByoPosition.Size = new Size(83, 17);
			this.lblCondDisplayAfterByoPosition.TabIndex = 1;
			this.lblCondDisplayAfterByoPosition.Text = "Position";
			this.lblCondDisplayAfterByoPosition.TextAlign = ContentAlignment.MiddleRight;
			//
			//lblCondDisplayReplaceAttribute
			//
			this.lblCondDisplayReplaceAttribute.BackColor = SystemColors.Control;
			this.lblCondDisplayReplaceAttribute.Cursor = Cursors.Default;
			this.lblCondDisplayReplaceAttribute.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCondDisplayReplaceAttribute.ForeColor = SystemColors.ControlText;
			this.lblCondDisplayReplaceAttribute.Location = new Point(48, 74);
			this.lblCondDisplayReplaceAttribute.Name = "lblCondDisplayReplaceAttribute";
			this.lblCondDisplayReplaceAttribute.RightToLeft = RightToLeft.No;
			this.lblCondDisplayReplaceAttribute.Size = new Size(249, 28);
			this.lblCondDisplayReplaceAttribute.TabIndex = 3;
            this.lblCondDisplayReplaceAttribute.Text = "Replace the text of the following attribute with the conditional display:";
			//
			//fraCondDisplayByo
			//
			this.fraCondDisplayByo.Controls.Add(this.cboCondDisplayByoPosition);
			this.fraCondDisplayByo.Controls.Add(this.chkCondDisplayInByo);
			this.fraCondDisplayByo.Controls.Add(this.ctlCondDisplayByoWidth);
			this.fraCondDisplayByo.Controls.Add(this.ctlCondDisplayByoHeight);
			this.fraCondDisplayByo.Controls.Add(this.ctlCondDisplayByoDefaultText);
			this.fraCondDisplayByo.Controls.Add(this.lblCondDisplayByoDefaultText);
			this.fraCondDisplayByo.Controls.Add(this.lblCondDisplayByoHeightPixels);
			this.fraCondDisplayByo.Controls.Add(this.lblCondDisplayByoWidthPixels);
			this.fraCondDisplayByo.Controls.Add(this.lblCondDisplayByoHeight);
			this.fraCondDisplayByo.Controls.Add(this.lblCondDisplayByoWidth);
			this.fraCondDisplayByo.Controls.Add(this.lblCondDisplayByoPosition);
			this.fraCondDisplayByo.Location = new Point(16, 64);
			this.fraCondDisplayByo.Name = "fraCondDisplayByo";
			this.fraCondDisplayByo.Size = new Size(402, 153);
			this.fraCondDisplayByo.TabIndex = 1;
			this.fraCondDisplayByo.TabStop = false;
			this.fraCondDisplayByo.Text = "BYO";
			//
			//cboCondDisplayByoPosition
			//
			this.cboCondDisplayByoPosition.BackColor = SystemColors.Window;
			this.cboCondDisplayByoPosition.Cursor = Cursors.Default;
			this.cboCondDisplayByoPosition.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboCondDisplayByoPosition.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cboCondDisplayByoPosition.ForeColor = SystemColors.WindowText;
			this.cboCondDisplayByoPosition.Location = new Point(166, 48);
			this.cboCondDisplayByoPosition.Name = "cboCondDisplayByoPosition";
			this.cboCondDisplayByoPosition.RightToLeft = RightToLeft.No;
			this.cboCondDisplayByoPosition.Size = new Size(145, 21);
			this.cboCondDisplayByoPosition.TabIndex = 0;
			this.cboCondDisplayByoPosition.SelectedIndexChanged += new EventHandler(this.cboCondDisplayByoPosition_SelectedIndexChanged);
			//
			//chkCondDisplayInByo
			//
			this.chkCondDisplayInByo.BackColor = SystemColors.Control;
			this.chkCondDisplayInByo.Cursor = Cursors.Default;
			this.chkCondDisplayInByo.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.chkCondDisplayInByo.ForeColor = SystemColors.ControlText;
			this.chkCondDisplayInByo.Location = new Point(24, 19);
			this.chkCondDisplayInByo.Name = "chkCondDisplayInByo";
			this.chkCondDisplayInByo.RightToLeft = RightToLeft.No;
			this.chkCondDisplayInByo.Size = new Size(241, 23);
			this.chkCondDisplayInByo.TabIndex = 0;
			this.chkCondDisplayInByo.Text = "Display in BYO";
			this.chkCondDisplayInByo.UseVisualStyleBackColor = true;
			this.chkCondDisplayInByo.CheckStateChanged += new EventHandler(this.chkCondDisplayInByo_CheckStateChanged);
			//
			//ctlCondDisplayByoWidth
			//
			this.ctlCondDisplayByoWidth.Location = new Point(167, 76);
			this.ctlCondDisplayByoWidth.Name = "ctlCondDisplayByoWidth";
			this.ctlCondDisplayByoWidth.Size = new Size(41, 20);
			this.ctlCondDisplayByoWidth.TabIndex = 1;
			this.ctlCondDisplayByoWidth.Text = "0";
			this.ctlCondDisplayByoWidth.Change += new Components.NumericTextBox.ChangeHandler(this.ctlCondDisplayByoWidth_Change);
			//
			//ctlCondDisplayByoHeight
			//
			this.ctlCondDisplayByoHeight.Location = new Point(167, 100);
			this.ctlCondDisplayByoHeight.Name = "ctlCondDisplayByoHeight";
			this.ctlCondDisplayByoHeight.Size = new Size(41, 20);
			this.ctlCondDisplayByoHeight.TabIndex = 2;
			this.ctlCondDisplayByoHeight.Text = "0";
			this.ctlCondDisplayByoHeight.Change += new Components.NumericTextBox.ChangeHandler(this.ctlCondDisplayByoHeight_Change);
			//
			//ctlCondDisplayByoDefaultText
			//
			this.ctlCondDisplayByoDefaultText.AllowDecimal = false;
			this.ctlCondDisplayByoDefaultText.AllowEmpty = false;
			this.ctlCondDisplayByoDefaultText.AllowNegative = true;
			this.ctlCondDisplayByoDefaultText.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlCondDisplayByoDefaultText.HtmlToolbar = false;
			this.ctlCondDisplayByoDefaultText.Location = new Point(166, 123);
			this.ctlCondDisplayByoDefaultText.Name = "ctlCondDisplayByoDefaultText";
			this.ctlCondDisplayByoDefaultText.Numeric = false;
			this.ctlCondDisplayByoDefaultText.Size = new Size(193, 25);
			this.ctlCondDisplayByoDefaultText.TabIndex = 3;
			this.ctlCondDisplayByoDefaultText.Change += new EventHandler(this.ctlCondDisplayByoDefaultText_Change);
			//
			//lblCondDisplayByoDefaultText
			//
			this.lblCondDisplayByoDefaultText.BackColor = SystemColors.Control;
			this.lblCondDisplayByoDefaultText.Cursor = Cursors.Default;
			this.lblCondDisplayByoDefaultText.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCondDisplayByoDefaultText.ForeColor = SystemColors.ControlText;
			this.lblCondDisplayByoDefaultText.Location = new Point(11, 126);
			this.lblCondDisplayByoDefaultText.Name = "lblCondDisplayByoDefaultText";
			this.lblCondDisplayByoDefaultText.RightToLeft = RightToLeft.No;
			this.lblCondDisplayByoDefaultText.Size = new Size(150, 17);
			this.lblCondDisplayByoDefaultText.TabIndex = 9;
			this.lblCondDisplayByoDefaultText.Text = "Default Display";
			this.lblCondDisplayByoDefaultText.TextAlign = ContentAlignment.MiddleRight;
			//
			//lblCondDisplayByoHeightPixels
			//
			this.lblCondDisplayByoHeightPixels.BackColor = SystemColors.Control;
			this.lblCondDisplayByoHeightPixels.Cursor = Cursors.Default;
			this.lblCondDisplayByoHeightPixels.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCondDisplayByoHeightPixels.ForeColor = SystemColors.ControlText;
			this.lblCondDisplayByoHeightPixels.Location = new Point(212, 103);
			this.lblCondDisplayByoHeightPixels.Name = "lblCondDisplayByoHeightPixels";
			this.lblCondDisplayByoHeightPixels.RightToLeft = RightToLeft.No;
			this.lblCondDisplayByoHeightPixels.Size = new Size(70, 17);
			this.lblCondDisplayByoHeightPixels.TabIndex = 8;
			this.lblCondDisplayByoHeightPixels.Text = "pixels";
			//
			//lblCondDisplayByoWidthPixels
			//
			this.lblCondDisplayByoWidthPixels.BackColor = SystemColors.Control;
			this.lblCondDisplayByoWidthPixels.Cursor = Cursors.Default;
			this.lblCondDisplayByoWidthPixels.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCondDisplayByoWidthPixels.ForeColor = SystemColors.ControlText;
			this.lblCondDisplayByoWidthPixels.Location = new Point(212, 79);
			this.lblCondDisplayByoWidthPixels.Name = "lblCondDisplayByoWidthPixels";
			this.lblCondDisplayByoWidthPixels.RightToLeft = RightToLeft.No;
			this.lblCondDisplayByoWidthPixels.Size = new Size(70, 17);
			this.lblCondDisplayByoWidthPixels.TabIndex = 5;
			this.lblCondDisplayByoWidthPixels.Text = "pixels";
			//
			//lblCondDisplayByoHeight
			//
			this.lblCondDisplayByoHeight.BackColor = SystemColors.Control;
			this.lblCondDisplayByoHeight.Cursor = Cursors.Default;
			this.lblCondDisplayByoHeight.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCondDisplayByoHeight.ForeColor = SystemColors.ControlText;
			this.lblCondDisplayByoHeight.Location = new Point(8, 97);
			this.lblCondDisplayByoHeight.Name = "lblCondDisplayByoHeight";
			this.lblCondDisplayByoHeight.RightToLeft = RightToLeft.No;
			this.lblCondDisplayByoHeight.Size = new Size(154, 24);
			this.lblCondDisplayByoHeight.TabIndex = 6;
			this.lblCondDisplayByoHeight.Text = "Placeholder Height";
			this.lblCondDisplayByoHeight.TextAlign = ContentAlignment.MiddleRight;
			//
			//lblCondDisplayByoWidth
			//
			this.lblCondDisplayByoWidth.BackColor = SystemColors.Control;
			this.lblCondDisplayByoWidth.Cursor = Cursors.Default;
			this.lblCondDisplayByoWidth.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCondDisplayByoWidth.ForeColor = SystemColors.ControlText;
			this.lblCondDisplayByoWidth.Location = new Point(6, 72);
			this.lblCondDisplayByoWidth.Name = "lblCondDisplayByoWidth";
			this.lblCondDisplayByoWidth.RightToLeft = RightToLeft.No;
			this.lblCondDisplayByoWidth.Size = new Size(155, 27);
			this.lblCondDisplayByoWidth.TabIndex = 3;
			this.lblCondDisplayByoWidth.Text = "Placeholder Width";
			this.lblCondDisplayByoWidth.TextAlign = ContentAlignment.MiddleRight;
			//
			//lblCondDisplayByoPosition
			//
			this.lblCondDisplayByoPosition.BackColor = SystemColors.Control;
			this.lblCondDisplayByoPosition.Cursor = Cursors.Default;
			this.lblCondDisplayByoPosition.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCondDisplayByoPosition.ForeColor = SystemColors.ControlText;
			this.lblCondDisplayByoPosition.Location = new Point(63, 50);
			this.lblCondDisplayByoPosition.Name = "lblCondDisplayByoPosition";
			this.lblCondDisplayByoPosition.RightToLeft = RightToLeft.No;
			this.lblCondDisplayByoPosition.Size = new Size(99, 17);
			this.lblCondDisplayByoPosition.TabIndex = 1;
			this.lblCondDisplayByoPosition.Text = "Position";
			this.lblCondDisplayByoPosition.TextAlign = ContentAlignment.MiddleRight;
			//
			//fraCondDisplay
			//
			this.fraCondDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.fraCondDisplay.Controls.Add(this.cmdCondDisplayAttVisibility);
			this.fraCondDisplay.Controls.Add(this.cmdCondDisplayMoveDown);
			this.fraCondDisplay.Controls.Add(this.cmdCondDisplayMoveUp);
			this.fraCondDisplay.Controls.Add(this.cmdCondDisplayDelete);
			this.fraCondDisplay.Controls.Add(this.cmdCondDisplayAdd);
			this.fraCondDisplay.Controls.Add(this.cmdCondDisplayQuickPrint);
			this.fraCondDisplay.Controls.Add(this.lvCondDisplay);
			this.fraCondDisplay.Location = new Point(5, 3);
			this.fraCondDisplay.Name = "fraCondDisplay";
			this.fraCondDisplay.Size = new Size(835, 233);
			this.fraCondDisplay.TabIndex = 0;
			this.fraCondDisplay.TabStop = false;
			this.fraCondDisplay.Text = "Conditional Display";
			//
			//_tabSettings_Tab5
			//
			this._tabSettings_Tab5.Controls.Add(this.fraAttributeLabels);
			this._tabSettings_Tab5.Controls.Add(this.fraAlternatingColors);
			this._tabSettings_Tab5.Location = new Point(4, 22);
			this._tabSettings_Tab5.Name = "_tabSettings_Tab5";
			this._tabSettings_Tab5.Size = new Size(843, 477);
			this._tabSettings_Tab5.TabIndex = 4;
			this._tabSettings_Tab5.Text = "Shared Question Settings";
			//
			//fraAttributeLabels
			//
			this.fraAttributeLabels.Controls.Add(this.chkShowAttLabels);
			this.fraAttributeLabels.Location = new Point(4, 104);
			this.fraAttributeLabels.Name = "fraAttributeLabels";
			this.fraAttributeLabels.Size = new Size(273, 50);
			this.fraAttributeLabels.TabIndex = 1;
			this.fraAttributeLabels.TabStop = false;
			this.fraAttributeLabels.Text = "Attribute Labels";
			//
			//chkShowAttLabels
			//
			this.chkShowAttLabels.AutoSize = true;
			this.chkShowAttLabels.CheckAlign = ContentAlignment.MiddleRight;
			this.chkShowAttLabels.Location = new Point(76, 21);
			this.chkShowAttLabels.Name = "chkShowAttLabels";
			this.chkShowAttLabels.Size = new Size(129, 17);
			this.chkShowAttLabels.TabIndex = 0;
			this.chkShowAttLabels.Text = "Show Attribute Labels";
			this.chkShowAttLabels.UseVisualStyleBackColor = true;
			//
			//fraAlternatingColors
			//
			this.fraAlternatingColors.Controls.Add(this.ctlAltColor2);
			this.fraAlternatingColors.Controls.Add(this.ctlAltColor1);
			this.fraAlternatingColors.Location = new Point(4, 4);
			this.fraAlternatingColors.Name = "fraAlternatingColors";
			this.fraAlternatingColors.Size = new Size(273, 93);
			this.fraAlternatingColors.TabIndex = 0;
			this.fraAlternatingColors.TabStop = false;
			this.fraAlternatingColors.Text = "Alternating Colors";
			//
			//ctlAltColor2
			//
			this.ctlAltColor2.AutoSize = true;
			this.ctlAltColor2.Caption = "Alternating Color 2";
			this.ctlAltColor2.Color = "";
			this.ctlAltColor2.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlAltColor2.Location = new Point(6, 51);
			this.ctlAltColor2.Name = "ctlAltColor2";
			this.ctlAltColor2.Size = new Size(210, 29);
			this.ctlAltColor2.TabIndex = 1;
			//
			//ctlAltColor1
			//
			this.ctlAltColor1.AutoSize = true;
			this.ctlAltColor1.Caption = "Alternating Color 1";
			this.ctlAltColor1.Color = "";
			this.ctlAltColor1.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlAltColor1.Location = new Point(6, 19);
			this.ctlAltColor1.Name = "ctlAltColor1";
			this.ctlAltColor1.Size = new Size(210, 29);
			this.ctlAltColor1.TabIndex = 0;
			//
			//_tabSettings_Tab4
			//
			this._tabSettings_Tab4.Controls.Add(this.groupTestDesign);
			this._tabSettings_Tab4.Controls.Add(this.groupDesignSettings);
			this._tabSettings_Tab4.Location = new Point(4, 22);
			this._tabSettings_Tab4.Margin = new Padding(0);
			this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
			this._tabSettings_Tab4.Size = new Size(843, 477);
			this._tabSettings_Tab4.TabIndex = 3;
			this._tabSettings_Tab4.Text = "Design";
			//
			//groupTestDesign
			//
			this.groupTestDesign.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupTestDesign.BackColor = SystemColors.Control;
			this.groupTestDesign.Controls.Add(this.cmdTestDesign);
			this.groupTestDesign.Controls.Add(this.cmdSpecifyEffects);
			this.groupTestDesign.Controls.Add(this.txtNumResps);
			this.groupTestDesign.Controls.Add(this.lblNumTestResps);
			this.groupTestDesign.Location = new Point(0, 350);
			this.groupTestDesign.Name = "groupTestDesign";
			this.groupTestDesign.Size = new Size(840, 118);
			this.groupTestDesign.TabIndex = 1;
			this.groupTestDesign.TabStop = false;
			this.groupTestDesign.Text = "Test Design";
			//
			//cmdTestDesign
			//
			this.cmdTestDesign.BackColor = SystemColors.Control;
			this.cmdTestDesign.Cursor = Cursors.Default;
			this.cmdTestDesign.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdTestDesign.ForeColor = SystemColors.ControlText;
			this.cmdTestDesign.Location = new Point(305, 80);
			this.cmdTestDesign.Name = "cmdTestDesign";
			this.cmdTestDesign.RightToLeft = RightToLeft.No;
			this.cmdTestDesign.Size = new Size(138, 25);
			this.cmdTestDesign.TabIndex = 3;
			this.cmdTestDesign.Text = "Test &Design...";
            this.cmdTestDesign.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdTestDesign.UseVisualStyleBackColor = true;
			this.cmdTestDesign.Click += new EventHandler(this.cmdTestDesign_Click);
			//
			//cmdSpecifyEffects
			//
			this.cmdSpecifyEffects.BackColor = SystemColors.Control;
			this.cmdSpecifyEffects.Cursor = Cursors.Default;
			this.cmdSpecifyEffects.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdSpecifyEffects.ForeColor = SystemColors.ControlText;
			this.cmdSpecifyEffects.Location = new Point(305, 49);
			this.cmdSpecifyEffects.Name = "cmdSpecifyEffects";
			this.cmdSpecifyEffects.RightToLeft = RightToLeft.No;
			this.cmdSpecifyEffects.Size = new Size(138, 25);
			this.cmdSpecifyEffects.TabIndex = 2;
			this.cmdSpecifyEffects.Text = "Specify &Effects...";
            this.cmdSpecifyEffects.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdSpecifyEffects.UseVisualStyleBackColor = true;
			this.cmdSpecifyEffects.Click += new EventHandler(this.cmdSpecifyEffects_Click);
			//
			//txtNumResps
			//
			this.txtNumResps.Location = new Point(378, 22);
			this.txtNumResps.MaxLength = 4;
			this.txtNumResps.Name = "txtNumResps";
			this.txtNumResps.Size = new Size(65, 20);
			this.txtNumResps.TabIndex = 1;
			this.txtNumResps.Text = "0";
			this.txtNumResps.Enter += new EventHandler(this.designSettings_Enter);
			this.txtNumResps.Leave += new EventHandler(this.designSettings_Leave);
			//
			//lblNumTestResps
			//
			this.lblNumTestResps.BackColor = SystemColors.Control;
			this.lblNumTestResps.Cursor = Cursors.Default;
			this.lblNumTestResps.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblNumTestResps.ForeColor = SystemColors.ControlText;
			this.lblNumTestResps.Location = new Point(21, 17);
			this.lblNumTestResps.Name = "lblNumTestResps";
			this.lblNumTestResps.RightToLeft = RightToLeft.No;
			this.lblNumTestResps.Size = new Size(351, 29);
			this.lblNumTestResps.TabIndex = 0;
			this.lblNumTestResps.Text = "Respondents";
			this.lblNumTestResps.TextAlign = ContentAlignment.MiddleRight;
			//
			//groupDesignSettings
			//
			this.groupDesignSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupDesignSettings.BackColor = SystemColors.Control;
			this.groupDesignSettings.Controls.Add(this.lblNumUnacceptables);
			this.groupDesignSettings.Controls.Add(this.txtNumUnacceptables);
			this.groupDesignSettings.Controls.Add(this.lblDesignHelp);
			this.groupDesignSettings.Controls.Add(this.chkIncludeBYOTournament);
			this.groupDesignSettings.Controls.Add(this.chkAvoidDominated);
			this.groupDesignSettings.Controls.Add(this.txtNumCalibs);
			this.groupDesignSettings.Controls.Add(this.lblNumCalibs);
			this.groupDesignSettings.Controls.Add(this.txtNumConceptsPerChoiceTask);
			this.groupDesignSettings.Controls.Add(this.txtNumMustHaves);
			this.groupDesignSettings.Controls.Add(this.lblNumConceptsPerChoiceTask);
			this.groupDesignSettings.Controls.Add(this.lblNumMustHaves);
			this.groupDesignSettings.Controls.Add(this.txtMaxProdsIntoChoiceSets);
			this.groupDesignSettings.Controls.Add(this.lblMaxProdsIntoChoiceSets);
			this.groupDesignSettings.Controls.Add(this.cboDesignMethod);
			this.groupDesignSettings.Controls.Add(this.lblDesignMethod);
			this.groupDesignSettings.Controls.Add(this.txtMaxAttsToVary);
			this.groupDesignSettings.Controls.Add(this.lblMaxAttsToVary);
			this.groupDesignSettings.Controls.Add(this.txtMinAttsToVary);
			this.groupDesignSettings.Controls.Add(this.lblMinAttsToVary);
			this.groupDesignSettings.Controls.Add(this.txtNumConceptsPerScreeningTask);
			this.groupDesignSettings.Controls.Add(this.lblNumConceptsPerScreeningTask);
			this.groupDesignSettings.Controls.Add(this.txtNumScreeners);
			this.groupDesignSettings.Controls.Add(this.lblNumScreeners);
			this.groupDesignSettings.Location = new Point(0, 0);
			this.groupDesignSettings.Name = "groupDesignSettings";
			this.groupDesignSettings.Size = new Size(840, 344);
			this.groupDesignSettings.TabIndex = 0;
			this.groupDesignSettings.TabStop = false;
			this.groupDesignSettings.Text = "Design Settings";
			//
			//lblNumUnacceptables
			//
			this.lblNumUnacceptables.BackColor = SystemColors.Control;
			this.lblNumUnacceptables.Cursor = Cursors.Default;
			this.lblNumUnacceptables.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblNumUnacceptables.ForeColor = SystemColors.ControlText;
			this.lblNumUnacceptables.Location = new Point(ComboBoxMaxDrop, 152);
			this.lblNumUnacceptables.Name = "lblNumUnacceptables";
			this.lblNumUnacceptables.RightToLeft = RightToLeft.No;
			this.lblNumUnacceptables.Size = new Size(351, 27);
			this.lblNumUnacceptables.TabIndex = 11;
			this.lblNumUnacceptables.Text = "Number of Unacceptables";
			this.lblNumUnacceptables.TextAlign = ContentAlignment.MiddleRight;
			//
			//txtNumUnacceptables
			//
			this.txtNumUnacceptables.Location = new Point(378, 156);
			this.txtNumUnacceptables.MaxLength = 3;
			this.txtNumUnacceptables.Name = "txtNumUnacceptables";
			this.txtNumUnacceptables.Size = new Size(33, 20);
			this.txtNumUnacceptables.TabIndex = 12;
			this.txtNumUnacceptables.Text = "0";
			this.txtNumUnacceptables.Enter += new EventHandler(this.txtNumUnacceptables_Enter);
			this.txtNumUnacceptables.Leave += new EventHandler(this.designSettings_Leave);
			//
			//lblDesignHelp
			//
			this.lblDesignHelp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lblDesignHelp.Location = new Point(507, 23);
			this.lblDesignHelp.Name = "lblDesignHelp";
			this.lblDesignHelp.Size = new Size(309, 318);
			this.lblDesignHelp.TabIndex = 2;
            this.lblDesignHelp.Text = "Help for Design Settings will be displayed here as the settings are selected.";
			//
			//chkIncludeBYOTournament
			//
			this.chkIncludeBYOTournament.CheckAlign = ContentAlignment.MiddleRight;
			this.chkIncludeBYOTournament.Location = new Point(15, 317);
			this.chkIncludeBYOTournament.Name = "chkIncludeBYOTournament";
			this.chkIncludeBYOTournament.Size = new Size(377, 21);
			this.chkIncludeBYOTournament.TabIndex = 22;
			this.chkIncludeBYOTournament.Text = "Include BYO in Tournament";
			this.chkIncludeBYOTournament.TextAlign = ContentAlignment.MiddleRight;
			this.chkIncludeBYOTournament.UseVisualStyleBackColor = true;
			this.chkIncludeBYOTournament.Enter += new EventHandler(this.designSettings_Enter);
			this.chkIncludeBYOTournament.Leave += new EventHandler(this.designSettings_Leave);
			//
			//chkAvoidDominated
			//
			this.chkAvoidDominated.CheckAlign = ContentAlignment.MiddleRight;
			this.chkAvoidDominated.Location = new Point(15, 291);
			this.chkAvoidDominated.Name = "chkAvoidDominated";
			this.chkAvoidDominated.Size = new Size(377, 25);
			this.chkAvoidDominated.TabIndex = 21;
			this.chkAvoidDominated.Text = "Avoid Dominated Concepts";
			this.chkAvoidDominated.TextAlign = ContentAlignment.MiddleRight;
			this.chkAvoidDominated.UseVisualStyleBackColor = true;
			this.chkAvoidDominated.Enter += new EventHandler(this.designSettings_Enter);
			this.chkAvoidDominated.Leave += new EventHandler(this.designSettings_Leave);
			//
			//txtNumCalibs
			//
			this.txtNumCalibs.Location = new Point(378, 266);
			this.txtNumCalibs.MaxLength = 2;
			this.txtNumCalibs.Name = "txtNumCalibs";
			this.txtNumCalibs.Size = new Size(33, 20);
			this.txtNumCalibs.TabIndex = 20;
			this.txtNumCalibs.Text = "0";
			this.txtNumCalibs.Enter += new EventHandler(this.designSettings_Enter);
			this.txtNumCalibs.Leave += new EventHandler(this.designSettings_Leave);
			//
			//lblNumCalibs
			//
			this.lblNumCalibs.BackColor = SystemColors.Control;
			this.lblNumCalibs.Cursor = Cursors.Default;
			this.lblNumCalibs.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblNumCalibs.ForeColor = SystemColors.ControlText;
			this.lblNumCalibs.Location = new Point(55, 262);
			this.lblNumCalibs.Name = "lblNumCalibs";
			this.lblNumCalibs.RightToLeft = RightToLeft.No;
			this.lblNumCalibs.Size = new Size(314, 26);
			this.lblNumCalibs.TabIndex = 19;
			this.lblNumCalibs.Text = "Number of Calibration Concepts";
			this.lblNumCalibs.TextAlign = ContentAlignment.MiddleRight;
			//
			//txtNumConceptsPerChoiceTask
			//
			this.txtNumConceptsPerChoiceTask.Location = new Point(378, 240);
			this.txtNumConceptsPerChoiceTask.MaxLength = 1;
			this.txtNumConceptsPerChoiceTask.Name = "txtNumConceptsPerChoiceTask";
			this.txtNumConceptsPerChoiceTask.Size = new Size(33, 20);
			this.txtNumConceptsPerChoiceTask.TabIndex = ComboBoxMaxDrop;
			this.txtNumConceptsPerChoiceTask.Text = "0";
			this.txtNumConceptsPerChoiceTask.Enter += new EventHandler(this.designSettings_Enter);
			this.txtNumConceptsPerChoiceTask.Leave += new EventHandler(this.designSettings_Leave);

			//
			//txtNumMustHaves
			//
			this.txtNumMustHaves.Location = new Point(378, 185);
			this.txtNumMustHaves.MaxLength = 3;
			this.txtNumMustHaves.Name = "txtNumMustHaves";
			this.txtNumMustHaves.Size = new Size(33, 20);
			this.txtNumMustHaves.TabIndex = 14;
			this.txtNumMustHaves.Text = "0";
			this.txtNumMustHaves.Enter += new EventHandler(this.txtNumMustHaves_Enter);
			this.txtNumMustHaves.Leave += new EventHandler(this.designSettings_Leave);
			//
			//lblNumConceptsPerChoiceTask
			//
			this.lblNumConceptsPerChoiceTask.BackColor = SystemColors.Control;
			this.lblNumConceptsPerChoiceTask.Cursor = Cursors.Default;
			this.lblNumConceptsPerChoiceTask.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblNumConceptsPerChoiceTask.ForeColor = SystemColors.ControlText;
			this.lblNumConceptsPerChoiceTask.Location = new Point(10, 236);
			this.lblNumConceptsPerChoiceTask.Name = "lblNumConceptsPerChoiceTask";
			this.lblNumConceptsPerChoiceTask.RightToLeft = RightToLeft.No;
			this.lblNumConceptsPerChoiceTask.Size = new Size(359, 26);
			this.lblNumConceptsPerChoiceTask.TabIndex = 17;
			this.lblNumConceptsPerChoiceTask.Text = "Number of Concepts per Choice Task";
			this.lblNumConceptsPerChoiceTask.TextAlign = ContentAlignment.MiddleRight;
			//
			//lblNumMustHaves
			//
			this.lblNumMustHaves.BackColor = SystemColors.Control;
			this.lblNumMustHaves.Cursor = Cursors.Default;
			this.lblNumMustHaves.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblNumMustHaves.ForeColor = SystemColors.ControlText;
			this.lblNumMustHaves.Location = new Point(15, 181);
			this.lblNumMustHaves.Name = "lblNumMustHaves";
			this.lblNumMustHaves.RightToLeft = RightToLeft.No;
			this.lblNumMustHaves.Size = new Size(354, 26);
			this.lblNumMustHaves.TabIndex = 13;
			this.lblNumMustHaves.Text = "Number of Must Haves";
			this.lblNumMustHaves.TextAlign = ContentAlignment.MiddleRight;
			//
			//txtMaxProdsIntoChoiceSets
			//
			this.txtMaxProdsIntoChoiceSets.Location = new Point(378, 213);
			this.txtMaxProdsIntoChoiceSets.MaxLength = 3;
			this.txtMaxProdsIntoChoiceSets.Name = "txtMaxProdsIntoChoiceSets";
			this.txtMaxProdsIntoChoiceSets.Size = new Size(33, 20);
			this.txtMaxProdsIntoChoiceSets.TabIndex = 16;
			this.txtMaxProdsIntoChoiceSets.Text = "0";
			this.txtMaxProdsIntoChoiceSets.Enter += new EventHandler(this.designSettings_Enter);
			this.txtMaxProdsIntoChoiceSets.Leave += new EventHandler(this.designSettings_Leave);
			//
			//lblMaxProdsIntoChoiceSets
			//
			this.lblMaxProdsIntoChoiceSets.BackColor = SystemColors.Control;
			this.lblMaxProdsIntoChoiceSets.Cursor = Cursors.Default;
			this.lblMaxProdsIntoChoiceSets.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblMaxProdsIntoChoiceSets.ForeColor = SystemColors.ControlText;
			this.lblMaxProdsIntoChoiceSets.Location = new Point(7, 201);
			this.lblMaxProdsIntoChoiceSets.Name = "lblMaxProdsIntoChoiceSets";
			this.lblMaxProdsIntoChoiceSets.RightToLeft = RightToLeft.No;
			this.lblMaxProdsIntoChoiceSets.Size = new Size(362, 43);
			this.lblMaxProdsIntoChoiceSets.TabIndex = 15;
			this.lblMaxProdsIntoChoiceSets.Text = "Maximum Number of Product Concepts Brought into Choice Tournament";
			this.lblMaxProdsIntoChoiceSets.TextAlign = ContentAlignment.MiddleRight;
			//
			//cboDesignMethod
			//
			this.cboDesignMethod.BackColor = SystemColors.Window;
			this.cboDesignMethod.Cursor = Cursors.Default;
			this.cboDesignMethod.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboDesignMethod.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cboDesignMethod.ForeColor = SystemColors.WindowText;
			this.cboDesignMethod.Location = new Point(378, 129);
			this.cboDesignMethod.Name = "cboDesignMethod";
			this.cboDesignMethod.Size = new Size(123, 21);
			this.cboDesignMethod.TabIndex = 10;
			this.cboDesignMethod.Enter += new EventHandler(this.designSettings_Enter);
			this.cboDesignMethod.Leave += new EventHandler(this.designSettings_Leave);
			//
			//lblDesignMethod
			//
			this.lblDesignMethod.BackColor = SystemColors.Control;
			this.lblDesignMethod.Cursor = Cursors.Default;
			this.lblDesignMethod.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblDesignMethod.ForeColor = SystemColors.ControlText;
			this.lblDesignMethod.Location = new Point(21, 125);
			this.lblDesignMethod.Name = "lblDesignMethod";
			this.lblDesignMethod.RightToLeft = RightToLeft.No;
			this.lblDesignMethod.Size = new Size(348, 27);
			this.lblDesignMethod.TabIndex = 9;
			this.lblDesignMethod.Text = "BYO-Product Modification Strategy";
			this.lblDesignMethod.TextAlign = ContentAlignment.MiddleRight;
			//
			//txtMaxAttsToVary
			//
			this.txtMaxAttsToVary.Location = new Point(378, 105);
			this.txtMaxAttsToVary.MaxLength = 3;
			this.txtMaxAttsToVary.Name = "txtMaxAttsToVary";
			this.txtMaxAttsToVary.Size = new Size(33, 20);
			this.txtMaxAttsToVary.TabIndex = 8;
			this.txtMaxAttsToVary.Text = "0";
			this.txtMaxAttsToVary.Enter += new EventHandler(this.designSettings_Enter);
			this.txtMaxAttsToVary.Leave += new EventHandler(this.designSettings_Leave);
			//
			//lblMaxAttsToVary
			//
			this.lblMaxAttsToVary.BackColor = SystemColors.Control;
			this.lblMaxAttsToVary.Cursor = Cursors.Default;
			this.lblMaxAttsToVary.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblMaxAttsToVary.ForeColor = SystemColors.ControlText;
			this.lblMaxAttsToVary.Location = new Point(9, 101);
			this.lblMaxAttsToVary.Name = "lblMaxAttsToVary";
			this.lblMaxAttsToVary.RightToLeft = RightToLeft.No;
			this.lblMaxAttsToVary.Size = new Size(360, 26);
			this.lblMaxAttsToVary.TabIndex = 7;
			this.lblMaxAttsToVary.Text = "Maximum Attributes to Vary from BYO Selections";
			this.lblMaxAttsToVary.TextAlign = ContentAlignment.MiddleRight;
			//
			//txtMinAttsToVary
			//
			this.txtMinAttsToVary.Location = new Point(378, 79);
			this.txtMinAttsToVary.MaxLength = 3;
			this.txtMinAttsToVary.Name = "txtMinAttsToVary";
			this.txtMinAttsToVary.Size = new Size(33, 20);
			this.txtMinAttsToVary.TabIndex = 6;
			this.txtMinAttsToVary.Text = "0";
			this.txtMinAttsToVary.Enter += new EventHandler(this.designSettings_Enter);
			this.txtMinAttsToVary.Leave += new EventHandler(this.designSettings_Leave);
			//
			//lblMinAttsToVary
			//
			this.lblMinAttsToVary.BackColor = SystemColors.Control;
			this.lblMinAttsToVary.Cursor = Cursors.Default;
			this.lblMinAttsToVary.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblMinAttsToVary.ForeColor = SystemColors.ControlText;
			this.lblMinAttsToVary.Location = new Point(13, 75);
			this.lblMinAttsToVary.Name = "lblMinAttsToVary";
			this.lblMinAttsToVary.RightToLeft = RightToLeft.No;
			this.lblMinAttsToVary.Size = new Size(356, 26);
			this.lblMinAttsToVary.TabIndex = 5;
			this.lblMinAttsToVary.Text = "Minimum Attributes to Vary from BYO Selections";
			this.lblMinAttsToVary.TextAlign = ContentAlignment.MiddleRight;
			//
			//txtNumConceptsPerScreeningTask
			//
			this.txtNumConceptsPerScreeningTask.Location = new Point(378, 53);
			this.txtNumConceptsPerScreeningTask.MaxLength = 2;
			this.txtNumConceptsPerScreeningTask.Name = "txtNumConceptsPerScreeningTask";
			this.txtNumConceptsPerScreeningTask.Size = new Size(33, 20);
			this.txtNumConceptsPerScreeningTask.TabIndex = 4;
			this.txtNumConceptsPerScreeningTask.Text = "0";
			this.txtNumConceptsPerScreeningTask.Enter += new EventHandler(this.designSettings_Enter);
			this.txtNumConceptsPerScreeningTask.Leave += new EventHandler(this.designSettings_Leave);
			//
			//lblNumConceptsPerScreeningTask
			//
			this.lblNumConceptsPerScreeningTask.BackColor = SystemColors.Control;
			this.lblNumConceptsPerScreeningTask.Cursor = Cursors.Default;
			this.lblNumConceptsPerScreeningTask.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblNumConceptsPerScreeningTask.ForeColor = SystemColors.ControlText;
			this.lblNumConceptsPerScreeningTask.Location = new Point(7, 51);
			this.lblNumConceptsPerScreeningTask.Name = "lblNumConceptsPerScreeningTask";
			this.lblNumConceptsPerScreeningTask.RightToLeft = RightToLeft.No;
			this.lblNumConceptsPerScreeningTask.Size = new Size(362, 23);
			this.lblNumConceptsPerScreeningTask.TabIndex = 3;
			this.lblNumConceptsPerScreeningTask.Text = "Number of Concepts per Screening Task";
			this.lblNumConceptsPerScreeningTask.TextAlign = ContentAlignment.MiddleRight;
			//
			//txtNumScreeners
			//
			this.txtNumScreeners.Location = new Point(378, 27);
			this.txtNumScreeners.MaxLength = 3;
			this.txtNumScreeners.Name = "txtNumScreeners";
			this.txtNumScreeners.Size = new Size(33, 20);
			this.txtNumScreeners.TabIndex = 1;
			this.txtNumScreeners.Text = "0";
			this.txtNumScreeners.Enter += new EventHandler(this.designSettings_Enter);
			this.txtNumScreeners.Leave += new EventHandler(this.designSettings_Leave);
			//
			//lblNumScreeners
			//
			this.lblNumScreeners.BackColor = SystemColors.Control;
			this.lblNumScreeners.Cursor = Cursors.Default;
			this.lblNumScreeners.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblNumScreeners.ForeColor = SystemColors.ControlText;
			this.lblNumScreeners.Location = new Point(3, 23);
			this.lblNumScreeners.Name = "lblNumScreeners";
			this.lblNumScreeners.RightToLeft = RightToLeft.No;
			this.lblNumScreeners.Size = new Size(366, 26);
			this.lblNumScreeners.TabIndex = 0;
			this.lblNumScreeners.Text = "Number of Screening Tasks";
			this.lblNumScreeners.TextAlign = ContentAlignment.MiddleRight;
			//
			//_tabSettings_Tab3
			//
			this._tabSettings_Tab3.Controls.Add(this.ctlProhibitions);
			this._tabSettings_Tab3.Location = new Point(4, 22);
			this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
			this._tabSettings_Tab3.Size = new Size(843, 477);
			this._tabSettings_Tab3.TabIndex = 2;
			this._tabSettings_Tab3.Text = "Prohibitions";
			//
			//ctlProhibitions
			//
			this.ctlProhibitions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ctlProhibitions.AttributeManager = null;
			this.ctlProhibitions.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlProhibitions.HelpContextId = null;
			this.ctlProhibitions.Location = new Point(0, 0);
			this.ctlProhibitions.Name = "ctlProhibitions";
			this.ctlProhibitions.Size = new Size(840, 474);
			this.ctlProhibitions.TabIndex = 0;
			//
			//_tabSettings_Tab2
			//
			this._tabSettings_Tab2.Controls.Add(this.fraPrice);
			this._tabSettings_Tab2.Controls.Add(this.fraPriceLevelPrices);
			this._tabSettings_Tab2.Controls.Add(this.fraPriceDisplay);
			this._tabSettings_Tab2.Controls.Add(this.fraPriceUnacceptables);
			this._tabSettings_Tab2.Controls.Add(this.lblPricingNote);
			this._tabSettings_Tab2.Location = new Point(4, 22);
			this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
			this._tabSettings_Tab2.Size = new Size(843, 477);
			this._tabSettings_Tab2.TabIndex = 1;
			this._tabSettings_Tab2.Text = "Pricing";
			//
			//fraPrice
			//
			this.fraPrice.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.fraPrice.Controls.Add(this.ctlBasePrice);
			this.fraPrice.Controls.Add(this.ctlPriceVariationAbove);
			this.fraPrice.Controls.Add(this.ctlPriceRounding);
			this.fraPrice.Controls.Add(this.ctlPriceVariationBelow);
			this.fraPrice.Controls.Add(this.ctlAddToRounded);
			this.fraPrice.Controls.Add(this.lblBasePrice);
			this.fraPrice.Controls.Add(this.lblPriceVariationAbove);
			this.fraPrice.Controls.Add(this.lblPriceRounding);
			this.fraPrice.Controls.Add(this.lblPriceVariationBelow);
			this.fraPrice.Controls.Add(this.lblPercentAbove);
			this.fraPrice.Controls.Add(this.lblPercentBelow);
			this.fraPrice.Controls.Add(this.lblAdd);
			this.fraPrice.Controls.Add(this.lblToRoundedPrice);
			this.fraPrice.Location = new Point(12, 240);
			this.fraPrice.Name = "fraPrice";
			this.fraPrice.Size = new Size(323, 228);
			this.fraPrice.TabIndex = 2;
			this.fraPrice.TabStop = false;
			this.fraPrice.Text = "Price";
			//
			//ctlBasePrice
			//
			this.ctlBasePrice.AllowDecimal = false;
			this.ctlBasePrice.AllowEmpty = false;
			this.ctlBasePrice.AllowNegative = true;
			this.ctlBasePrice.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlBasePrice.HtmlToolbar = false;
			this.ctlBasePrice.Location = new Point(124, 16);
			this.ctlBasePrice.Name = "ctlBasePrice";
			this.ctlBasePrice.Numeric = false;
			this.ctlBasePrice.Size = new Size(177, 25);
			this.ctlBasePrice.TabIndex = 0;
			//
			//ctlPriceVariationAbove
			//
			this.ctlPriceVariationAbove.AllowDecimal = false;
			this.ctlPriceVariationAbove.AllowEmpty = false;
			this.ctlPriceVariationAbove.AllowNegative = true;
			this.ctlPriceVariationAbove.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlPriceVariationAbove.HtmlToolbar = false;
			this.ctlPriceVariationAbove.Location = new Point(124, 52);
			this.ctlPriceVariationAbove.Name = "ctlPriceVariationAbove";
			this.ctlPriceVariationAbove.Numeric = false;
			this.ctlPriceVariationAbove.Size = new Size(71, 25);
			this.ctlPriceVariationAbove.TabIndex = 1;
			//
			//ctlPriceRounding
			//
			this.ctlPriceRounding.AllowDecimal = false;
			this.ctlPriceRounding.AllowEmpty = false;
			this.ctlPriceRounding.AllowNegative = true;
			this.ctlPriceRounding.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlPriceRounding.HtmlToolbar = false;
			this.ctlPriceRounding.Location = new Point(124, 126);
			this.ctlPriceRounding.Name = "ctlPriceRounding";
			this.ctlPriceRounding.Numeric = false;
			this.ctlPriceRounding.Size = new Size(89, 25);
			this.ctlPriceRounding.TabIndex = 3;
			//
			//ctlPriceVariationBelow
			//
			this.ctlPriceVariationBelow.AllowDecimal = false;
			this.ctlPriceVariationBelow.AllowEmpty = false;
			this.ctlPriceVariationBelow.AllowNegative = true;
			this.ctlPriceVariationBelow.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlPriceVariationBelow.HtmlToolbar = false;
			this.ctlPriceVariationBelow.Location = new Point(124, 91);
			this.ctlPriceVariationBelow.Name = "ctlPriceVariationBelow";
			this.ctlPriceVariationBelow.Numeric = false;
			this.ctlPriceVariationBelow.Size = new Size(71, 25);
			this.ctlPriceVariationBelow.TabIndex = 2;
			//
			//ctlAddToRounded
			//
			this.ctlAddToRounded.AllowDecimal = false;
			this.ctlAddToRounded.AllowEmpty = false;
			this.ctlAddToRounded.AllowNegative = true;
			this.ctlAddToRounded.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlAddToRounded.HtmlToolbar = false;
			this.ctlAddToRounded.Location = new Point(124, 164);
			this.ctlAddToRounded.Name = "ctlAddToRounded";
			this.ctlAddToRounded.Numeric = false;
			this.ctlAddToRounded.Size = new Size(89, 25);
			this.ctlAddToRounded.TabIndex = 4;
			//
			//lblBasePrice
			//
			this.lblBasePrice.BackColor = SystemColors.Control;
			this.lblBasePrice.Cursor = Cursors.Default;
			this.lblBasePrice.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblBasePrice.ForeColor = SystemColors.ControlText;
			this.lblBasePrice.Location = new Point(9, 16);
			this.lblBasePrice.Name = "lblBasePrice";
			this.lblBasePrice.RightToLeft = RightToLeft.No;
			this.lblBasePrice.Size = new Size(113, 25);
			this.lblBasePrice.TabIndex = 0;
			this.lblBasePrice.Text = "Base Price";
			this.lblBasePrice.TextAlign = ContentAlignment.MiddleRight;
			//
			//lblPriceVariationAbove
			//
			this.lblPriceVariationAbove.BackColor = SystemColors.Control;
			this.lblPriceVariationAbove.Cursor = Cursors.Default;
			this.lblPriceVariationAbove.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblPriceVariationAbove.ForeColor = SystemColors.ControlText;
			this.lblPriceVariationAbove.Location = new Point(12, 44);
			this.lblPriceVariationAbove.Name = "lblPriceVariationAbove";
			this.lblPriceVariationAbove.RightToLeft = RightToLeft.No;
			this.lblPriceVariationAbove.Size = new Size(112, 43);
			this.lblPriceVariationAbove.TabIndex = 2;
			this.lblPriceVariationAbove.Text = "Vary prices from ";
			this.lblPriceVariationAbove.TextAlign = ContentAlignment.MiddleRight;
			//
			//lblPriceRounding
			//
			this.lblPriceRounding.BackColor = SystemColors.Control;
			this.lblPriceRounding.Cursor = Cursors.Default;
			this.lblPriceRounding.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblPriceRounding.ForeColor = SystemColors.ControlText;
			this.lblPriceRounding.Location = new Point(15, 114);
			this.lblPriceRounding.Name = "lblPriceRounding";
			this.lblPriceRounding.RightToLeft = RightToLeft.No;
			this.lblPriceRounding.Size = new Size(107, 50);
			this.lblPriceRounding.TabIndex = 8;
			this.lblPriceRounding.Text = "Round to Nearest";
			this.lblPriceRounding.TextAlign = ContentAlignment.MiddleRight;
			//
			//lblPriceVariationBelow
			//
			this.lblPriceVariationBelow.BackColor = SystemColors.Control;
			this.lblPriceVariationBelow.Cursor = Cursors.Default;
			this.lblPriceVariationBelow.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblPriceVariationBelow.ForeColor = SystemColors.ControlText;
			this.lblPriceVariationBelow.Location = new Point(82, 97);
			this.lblPriceVariationBelow.Name = "lblPriceVariationBelow";
			this.lblPriceVariationBelow.RightToLeft = RightToLeft.No;
			this.lblPriceVariationBelow.Size = new Size(33, 17);
			this.lblPriceVariationBelow.TabIndex = 5;
			this.lblPriceVariationBelow.Text = "to";
			this.lblPriceVariationBelow.TextAlign = ContentAlignment.TopRight;
			//
			//lblPercentAbove
			//
			this.lblPercentAbove.BackColor = SystemColors.Control;
			this.lblPercentAbove.Cursor = Cursors.Default;
			this.lblPercentAbove.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblPercentAbove.ForeColor = SystemColors.ControlText;
			this.lblPercentAbove.Location = new Point(195, 42);
			this.lblPercentAbove.Name = "lblPercentAbove";
			this.lblPercentAbove.RightToLeft = RightToLeft.No;
			this.lblPercentAbove.Size = new Size(122, 46);
			this.lblPercentAbove.TabIndex = 4;
			this.lblPercentAbove.Text = "% above summed price";
			this.lblPercentAbove.TextAlign = ContentAlignment.MiddleLeft;
			//
			//lblPercentBelow
			//
			this.lblPercentBelow.BackColor = SystemColors.Control;
			this.lblPercentBelow.Cursor = Cursors.Default;
			this.lblPercentBelow.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblPercentBelow.ForeColor = SystemColors.ControlText;
			this.lblPercentBelow.Location = new Point(195, 86);
			this.lblPercentBelow.Name = "lblPercentBelow";
			this.lblPercentBelow.RightToLeft = RightToLeft.No;
			this.lblPercentBelow.Size = new Size(122, 37);
			this.lblPercentBelow.TabIndex = 7;
			this.lblPercentBelow.Text = "% below summed price";
			this.lblPercentBelow.TextAlign = ContentAlignment.MiddleLeft;
			//
			//lblAdd
			//
			this.lblAdd.BackColor = SystemColors.Control;
			this.lblAdd.Cursor = Cursors.Default;
			this.lblAdd.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblAdd.ForeColor = SystemColors.ControlText;
			this.lblAdd.Location = new Point(49, 170);
			this.lblAdd.Name = "lblAdd";
			this.lblAdd.RightToLeft = RightToLeft.No;
			this.lblAdd.Size = new Size(73, 17);
			this.lblAdd.TabIndex = 10;
			this.lblAdd.Text = "Add";
			this.lblAdd.TextAlign = ContentAlignment.TopRight;
			//
			//lblToRoundedPrice
			//
			this.lblToRoundedPrice.BackColor = SystemColors.Control;
			this.lblToRoundedPrice.Cursor = Cursors.Default;
			this.lblToRoundedPrice.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblToRoundedPrice.ForeColor = SystemColors.ControlText;
			this.lblToRoundedPrice.Location = new Point(214, 146);
			this.lblToRoundedPrice.Name = "lblToRoundedPrice";
			this.lblToRoundedPrice.RightToLeft = RightToLeft.No;
			this.lblToRoundedPrice.Size = new Size(103, 58);
			this.lblToRoundedPrice.TabIndex = 12;
			this.lblToRoundedPrice.Text = "to rounded price";
			this.lblToRoundedPrice.TextAlign = ContentAlignment.MiddleLeft;
			//
			//fraPriceLevelPrices
			//
			this.fraPriceLevelPrices.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.fraPriceLevelPrices.Controls.Add(this.dgvLevelPrices);
			this.fraPriceLevelPrices.Controls.Add(this.cboLevelPrices);
			this.fraPriceLevelPrices.Controls.Add(this.cmdPriceAdjustments);
			this.fraPriceLevelPrices.Controls.Add(this.cmdEditLevelPricesText);
			this.fraPriceLevelPrices.Controls.Add(this.lblLevelPricesAtt);
			this.fraPriceLevelPrices.Location = new Point(12, 8);
			this.fraPriceLevelPrices.Name = "fraPriceLevelPrices";
			this.fraPriceLevelPrices.Size = new Size(830, 225);
			this.fraPriceLevelPrices.TabIndex = 1;
			this.fraPriceLevelPrices.TabStop = false;
			this.fraPriceLevelPrices.Text = "Level Prices";
			//
			//dgvLevelPrices
			//
			this.dgvLevelPrices.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.dgvLevelPrices.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvLevelPrices.Location = new Point(11, 47);
			this.dgvLevelPrices.Name = "dgvLevelPrices";
			this.dgvLevelPrices.Size = new Size(774, 172);
			this.dgvLevelPrices.TabIndex = 2;
			this.dgvLevelPrices.KeyDown += new KeyEventHandler(this.dgvLevelPrices_KeyDown);
			//
			//cboLevelPrices
			//
			this.cboLevelPrices.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboLevelPrices.FormattingEnabled = true;
			this.cboLevelPrices.Location = new Point(104, 19);
			this.cboLevelPrices.Name = "cboLevelPrices";
			this.cboLevelPrices.Size = new Size(248, 21);
			this.cboLevelPrices.TabIndex = 0;
			this.cboLevelPrices.SelectedIndexChanged += new EventHandler(this.cboLevelPrices_SelectedIndexChanged);
			//
			//cmdPriceAdjustments
			//
			this.cmdPriceAdjustments.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cmdPriceAdjustments.BackColor = SystemColors.Control;
			this.cmdPriceAdjustments.Cursor = Cursors.Default;
			this.cmdPriceAdjustments.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdPriceAdjustments.ForeColor = SystemColors.ControlText;
			this.cmdPriceAdjustments.Location = new Point(615, 16);
			this.cmdPriceAdjustments.Name = "cmdPriceAdjustments";
			this.cmdPriceAdjustments.RightToLeft = RightToLeft.No;
			this.cmdPriceAdjustments.Size = new Size(169, 25);
			this.cmdPriceAdjustments.TabIndex = 1;
			this.cmdPriceAdjustments.Text = "Price Adjustments...";
            this.cmdPriceAdjustments.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdPriceAdjustments.UseVisualStyleBackColor = true;
			this.cmdPriceAdjustments.Click += new EventHandler(this.cmdPriceAdjustments_Click);
			//
			//lblLevelPricesAtt
			//
			this.lblLevelPricesAtt.BackColor = SystemColors.Control;
			this.lblLevelPricesAtt.Cursor = Cursors.Default;
			this.lblLevelPricesAtt.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblLevelPricesAtt.ForeColor = SystemColors.ControlText;
			this.lblLevelPricesAtt.Location = new Point(17, 22);
			this.lblLevelPricesAtt.Name = "lblLevelPricesAtt";
			this.lblLevelPricesAtt.RightToLeft = RightToLeft.No;
			this.lblLevelPricesAtt.Size = new Size(81, 17);
			this.lblLevelPricesAtt.TabIndex = 0;
			this.lblLevelPricesAtt.Text = "Attribute";
			this.lblLevelPricesAtt.TextAlign = ContentAlignment.TopRight;
			//
			//fraPriceDisplay
			//
			this.fraPriceDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.fraPriceDisplay.Controls.Add(this.cboCurrencySymbolPosition);
			this.fraPriceDisplay.Controls.Add(this.chkShowDecimals);
			this.fraPriceDisplay.Controls.Add(this.ctlCurrencySymbol);
			this.fraPriceDisplay.Controls.Add(this.ctlThousandsSeparator);
			this.fraPriceDisplay.Controls.Add(this.ctlDecimalSeparator);
			this.fraPriceDisplay.Controls.Add(this.ctlNumDecimals);
			this.fraPriceDisplay.Controls.Add(this.lblCurrencySymbol);
			this.fraPriceDisplay.Controls.Add(this.lblThousandsSeparator);
			this.fraPriceDisplay.Controls.Add(this.lblCurrencySymbolPosition);
			this.fraPriceDisplay.Controls.Add(this.lblDecimalSeparator);
			this.fraPriceDisplay.Controls.Add(this.lblNumDecimals);
			this.fraPriceDisplay.Location = new Point(341, 240);
			this.fraPriceDisplay.Name = "fraPriceDisplay";
			this.fraPriceDisplay.Size = new Size(293, 228);
			this.fraPriceDisplay.TabIndex = 3;
			this.fraPriceDisplay.TabStop = false;
			this.fraPriceDisplay.Text = "Display";
			//
			//cboCurrencySymbolPosition
			//
			this.cboCurrencySymbolPosition.BackColor = SystemColors.Window;
			this.cboCurrencySymbolPosition.Cursor = Cursors.Default;
			this.cboCurrencySymbolPosition.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboCurrencySymbolPosition.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cboCurrencySymbolPosition.ForeColor = SystemColors.WindowText;
			this.cboCurrencySymbolPosition.Location = new Point(167, 53);
			this.cboCurrencySymbolPosition.Name = "cboCurrencySymbolPosition";
			this.cboCurrencySymbolPosition.RightToLeft = RightToLeft.No;
			this.cboCurrencySymbolPosition.Size = new Size(81, 21);
			this.cboCurrencySymbolPosition.TabIndex = 1;
			//
			//chkShowDecimals
			//
			this.chkShowDecimals.BackColor = SystemColors.Control;
			this.chkShowDecimals.Cursor = Cursors.Default;
			this.chkShowDecimals.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.chkShowDecimals.ForeColor = SystemColors.ControlText;
			this.chkShowDecimals.Location = new Point(13, 113);
			this.chkShowDecimals.Name = "chkShowDecimals";
			this.chkShowDecimals.RightToLeft = RightToLeft.Yes;
			this.chkShowDecimals.Size = new Size(169, 32);
			this.chkShowDecimals.TabIndex = 3;
			this.chkShowDecimals.Text = "Show Decimals";
			this.chkShowDecimals.UseVisualStyleBackColor = true;
			this.chkShowDecimals.CheckStateChanged += new EventHandler(this.chkShowDecimals_CheckStateChanged);
			//
			//ctlCurrencySymbol
			//
			this.ctlCurrencySymbol.AllowDecimal = false;
			this.ctlCurrencySymbol.AllowEmpty = false;
			this.ctlCurrencySymbol.AllowNegative = true;
			this.ctlCurrencySymbol.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlCurrencySymbol.HtmlToolbar = false;
			this.ctlCurrencySymbol.Location = new Point(167, 16);
			this.ctlCurrencySymbol.Name = "ctlCurrencySymbol";
			this.ctlCurrencySymbol.Numeric = false;
			this.ctlCurrencySymbol.Size = new Size(81, 31);
			this.ctlCurrencySymbol.TabIndex = 0;
			//
			//ctlThousandsSeparator
			//
			this.ctlThousandsSeparator.AllowDecimal = false;
			this.ctlThousandsSeparator.AllowEmpty = false;
			this.ctlThousandsSeparator.AllowNegative = true;
			this.ctlThousandsSeparator.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlThousandsSeparator.HtmlToolbar = false;
			this.ctlThousandsSeparator.Location = new Point(167, 80);
			this.ctlThousandsSeparator.Name = "ctlThousandsSeparator";
			this.ctlThousandsSeparator.Numeric = false;
			this.ctlThousandsSeparator.Size = new Size(81, 35);
			this.ctlThousandsSeparator.TabIndex = 2;
			//
			//ctlDecimalSeparator
			//
			this.ctlDecimalSeparator.AllowDecimal = false;
			this.ctlDecimalSeparator.AllowEmpty = false;
			this.ctlDecimalSeparator.AllowNegative = true;
			this.ctlDecimalSeparator.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlDecimalSeparator.HtmlToolbar = false;
			this.ctlDecimalSeparator.Location = new Point(167, 148);
			this.ctlDecimalSeparator.Name = "ctlDecimalSeparator";
			this.ctlDecimalSeparator.Numeric = false;
			this.ctlDecimalSeparator.Size = new Size(81, 31);
			this.ctlDecimalSeparator.TabIndex = 4;
			//
			//ctlNumDecimals
			//
			this.ctlNumDecimals.AllowDecimal = false;
			this.ctlNumDecimals.AllowEmpty = false;
			this.ctlNumDecimals.AllowNegative = true;
			this.ctlNumDecimals.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlNumDecimals.HtmlToolbar = false;
			this.ctlNumDecimals.Location = new Point(167, 178);
			this.ctlNumDecimals.Name = "ctlNumDecimals";
			this.ctlNumDecimals.Numeric = false;
			this.ctlNumDecimals.Size = new Size(81, 30);
			this.ctlNumDecimals.TabIndex = 5;
			//
			//lblCurrencySymbol
			//
			this.lblCurrencySymbol.BackColor = SystemColors.Control;
			this.lblCurrencySymbol.Cursor = Cursors.Default;
			this.lblCurrencySymbol.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCurrencySymbol.ForeColor = SystemColors.ControlText;
			this.lblCurrencySymbol.Location = new Point(6, 22);
			this.lblCurrencySymbol.Name = "lblCurrencySymbol";
			this.lblCurrencySymbol.RightToLeft = RightToLeft.No;
			this.lblCurrencySymbol.Size = new Size(158, 17);
			this.lblCurrencySymbol.TabIndex = 0;
			this.lblCurrencySymbol.Text = "Currency Symbol";
			this.lblCurrencySymbol.TextAlign = ContentAlignment.TopRight;
			//
			//lblThousandsSeparator
			//
			this.lblThousandsSeparator.BackColor = SystemColors.Control;
			this.lblThousandsSeparator.Cursor = Cursors.Default;
			this.lblThousandsSeparator.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblThousandsSeparator.ForeColor = SystemColors.ControlText;
			this.lblThousandsSeparator.Location = new Point(9, 86);
			this.lblThousandsSeparator.Name = "lblThousandsSeparator";
			this.lblThousandsSeparator.RightToLeft = RightToLeft.No;
			this.lblThousandsSeparator.Size = new Size(155, 17);
			this.lblThousandsSeparator.TabIndex = 4;
			this.lblThousandsSeparator.Text = "Thousands Separator";
			this.lblThousandsSeparator.TextAlign = ContentAlignment.TopRight;
			//
			//lblCurrencySymbolPosition
			//
			this.lblCurrencySymbolPosition.BackColor = SystemColors.Control;
			this.lblCurrencySymbolPosition.Cursor = Cursors.Default;
			this.lblCurrencySymbolPosition.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblCurrencySymbolPosition.ForeColor = SystemColors.ControlText;
			this.lblCurrencySymbolPosition.Location = new Point(6, 55);
			this.lblCurrencySymbolPosition.Name = "lblCurrencySymbolPosition";
			this.lblCurrencySymbolPosition.RightToLeft = RightToLeft.No;
			this.lblCurrencySymbolPosition.Size = new Size(158, 17);
			this.lblCurrencySymbolPosition.TabIndex = 2;
			this.lblCurrencySymbolPosition.Text = "Show Currency Symbol";
			this.lblCurrencySymbolPosition.TextAlign = ContentAlignment.TopRight;
			//
			//lblDecimalSeparator
			//
			this.lblDecimalSeparator.BackColor = SystemColors.Control;
			this.lblDecimalSeparator.Cursor = Cursors.Default;
			this.lblDecimalSeparator.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblDecimalSeparator.ForeColor = SystemColors.ControlText;
			this.lblDecimalSeparator.Location = new Point(9, 154);
			this.lblDecimalSeparator.Name = "lblDecimalSeparator";
			this.lblDecimalSeparator.RightToLeft = RightToLeft.No;
			this.lblDecimalSeparator.Size = new Size(155, 17);
			this.lblDecimalSeparator.TabIndex = 7;
			this.lblDecimalSeparator.Text = "Decimal Separator";
			this.lblDecimalSeparator.TextAlign = ContentAlignment.TopRight;
			//
			//lblNumDecimals
			//
			this.lblNumDecimals.BackColor = SystemColors.Control;
			this.lblNumDecimals.Cursor = Cursors.Default;
			this.lblNumDecimals.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblNumDecimals.ForeColor = SystemColors.ControlText;
			this.lblNumDecimals.Location = new Point(9, 186);
			this.lblNumDecimals.Name = "lblNumDecimals";
			this.lblNumDecimals.RightToLeft = RightToLeft.No;
			this.lblNumDecimals.Size = new Size(155, 17);
			this.lblNumDecimals.TabIndex = 9;
			this.lblNumDecimals.Text = "Number of Decimals";
			this.lblNumDecimals.TextAlign = ContentAlignment.TopRight;
			//
			//fraPriceUnacceptables
			//
			this.fraPriceUnacceptables.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.fraPriceUnacceptables.Controls.Add(this.chkUsePriceInUnacceptables);
			this.fraPriceUnacceptables.Controls.Add(this.ctlPriceUnacceptableBegin);
			this.fraPriceUnacceptables.Controls.Add(this.ctlPriceUnacceptableLabel);
			this.fraPriceUnacceptables.Controls.Add(this.lblPriceUnacceptableBegin);
			this.fraPriceUnacceptables.Controls.Add(this.lblPriceUnacceptableLabel);
			this.fraPriceUnacceptables.Location = new Point(640, 240);
			this.fraPriceUnacceptables.Name = "fraPriceUnacceptables";
			this.fraPriceUnacceptables.Size = new Size(196, 228);
			this.fraPriceUnacceptables.TabIndex = 4;
			this.fraPriceUnacceptables.TabStop = false;
			this.fraPriceUnacceptables.Text = "Unacceptables";
			//
			//chkUsePriceInUnacceptables
			//
			this.chkUsePriceInUnacceptables.BackColor = SystemColors.Control;
			this.chkUsePriceInUnacceptables.Cursor = Cursors.Default;
			this.chkUsePriceInUnacceptables.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.chkUsePriceInUnacceptables.ForeColor = SystemColors.ControlText;
			this.chkUsePriceInUnacceptables.Location = new Point(12, 16);
			this.chkUsePriceInUnacceptables.Name = "chkUsePriceInUnacceptables";
			this.chkUsePriceInUnacceptables.RightToLeft = RightToLeft.No;
			this.chkUsePriceInUnacceptables.Size = new Size(178, 42);
			this.chkUsePriceInUnacceptables.TabIndex = 0;
			this.chkUsePriceInUnacceptables.Text = "Use Price in Unacceptables";
			this.chkUsePriceInUnacceptables.UseVisualStyleBackColor = true;
			this.chkUsePriceInUnacceptables.CheckStateChanged += new EventHandler(this.chkUsePriceInUnacceptables_CheckStateChanged);
			//
			//ctlPriceUnacceptableBegin
			//
			this.ctlPriceUnacceptableBegin.Location = new Point(162, 64);
			this.ctlPriceUnacceptableBegin.Name = "ctlPriceUnacceptableBegin";
			this.ctlPriceUnacceptableBegin.Size = new Size(25, 20);
			this.ctlPriceUnacceptableBegin.TabIndex = 1;
			this.ctlPriceUnacceptableBegin.Text = "0";
			//
			//ctlPriceUnacceptableLabel
			//
			this.ctlPriceUnacceptableLabel.AllowDecimal = false;
			this.ctlPriceUnacceptableLabel.AllowEmpty = false;
			this.ctlPriceUnacceptableLabel.AllowNegative = true;
			this.ctlPriceUnacceptableLabel.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlPriceUnacceptableLabel.HtmlToolbar = false;
			this.ctlPriceUnacceptableLabel.Location = new Point(54, 96);
			this.ctlPriceUnacceptableLabel.Name = "ctlPriceUnacceptableLabel";
			this.ctlPriceUnacceptableLabel.Numeric = false;
			this.ctlPriceUnacceptableLabel.Size = new Size(133, 25);
			this.ctlPriceUnacceptableLabel.TabIndex = 2;
			//
			//lblPriceUnacceptableBegin
			//
			this.lblPriceUnacceptableBegin.BackColor = SystemColors.Control;
			this.lblPriceUnacceptableBegin.Cursor = Cursors.Default;
			this.lblPriceUnacceptableBegin.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblPriceUnacceptableBegin.ForeColor = SystemColors.ControlText;
			this.lblPriceUnacceptableBegin.Location = new Point(9, 55);
			this.lblPriceUnacceptableBegin.Name = "lblPriceUnacceptableBegin";
			this.lblPriceUnacceptableBegin.RightToLeft = RightToLeft.No;
			this.lblPriceUnacceptableBegin.Size = new Size(147, 36);
			this.lblPriceUnacceptableBegin.TabIndex = 1;
			this.lblPriceUnacceptableBegin.Text = "Begin on Unacceptable #";
			this.lblPriceUnacceptableBegin.TextAlign = ContentAlignment.MiddleRight;
			//
			//lblPriceUnacceptableLabel
			//
			this.lblPriceUnacceptableLabel.BackColor = SystemColors.Control;
			this.lblPriceUnacceptableLabel.Cursor = Cursors.Default;
			this.lblPriceUnacceptableLabel.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblPriceUnacceptableLabel.ForeColor = SystemColors.ControlText;
			this.lblPriceUnacceptableLabel.Location = new Point(6, 104);
			this.lblPriceUnacceptableLabel.Name = "lblPriceUnacceptableLabel";
			this.lblPriceUnacceptableLabel.RightToLeft = RightToLeft.No;
			this.lblPriceUnacceptableLabel.Size = new Size(46, 17);
			this.lblPriceUnacceptableLabel.TabIndex = 3;
			this.lblPriceUnacceptableLabel.Text = "Label";
			this.lblPriceUnacceptableLabel.TextAlign = ContentAlignment.TopRight;
			//
			//lblPricingNote
			//
			this.lblPricingNote.BackColor = SystemColors.Control;
			this.lblPricingNote.Cursor = Cursors.Default;
			this.lblPricingNote.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblPricingNote.ForeColor = SystemColors.ControlText;
			this.lblPricingNote.Location = new Point(26, 10);
			this.lblPricingNote.Name = "lblPricingNote";
			this.lblPricingNote.RightToLeft = RightToLeft.No;
			this.lblPricingNote.Size = new Size(699, 17);
			this.lblPricingNote.TabIndex = 0;
			this.lblPricingNote.Text = "Note: To use Summed (Component-Based) Pricing, select an attribute as the \"<Summed Pricing Attribute>\" on the Attributes tab";
			//
			//_tabSettings_Tab1
			//
			this._tabSettings_Tab1.Controls.Add(this.lblAttributeList);
			this._tabSettings_Tab1.Controls.Add(this.cboAttributeList);
			this._tabSettings_Tab1.Controls.Add(this.dgvAttributes);
			this._tabSettings_Tab1.Location = new Point(4, 22);
			this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
			this._tabSettings_Tab1.Size = new Size(843, 477);
			this._tabSettings_Tab1.TabIndex = 0;
			this._tabSettings_Tab1.Text = "Attributes";
			//
			//lblAttributeList
			//
			this.lblAttributeList.BackColor = SystemColors.Control;
			this.lblAttributeList.Cursor = Cursors.Default;
			this.lblAttributeList.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblAttributeList.ForeColor = SystemColors.ControlText;
			this.lblAttributeList.Location = new Point(8, 29);
			this.lblAttributeList.Name = "lblAttributeList";
			this.lblAttributeList.RightToLeft = RightToLeft.No;
			this.lblAttributeList.Size = new Size(127, 17);
			this.lblAttributeList.TabIndex = 0;
			this.lblAttributeList.Text = "List of Attributes";
			this.lblAttributeList.TextAlign = ContentAlignment.TopRight;
			//
			//cboAttributeList
			//
            this.cboAttributeList.Location = new Point(141, 26);
			this.cboAttributeList.Name = "cboAttributeList";
			this.cboAttributeList.Size = new Size(253, 23);
			this.cboAttributeList.TabIndex = 1;
			this.cboAttributeList.SelectedIndexChanged += new EventHandler(this.cboAttributeList_SelectedIndexChanged);
			//
			//dgvAttributes
			//
			this.dgvAttributes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dgvAttributes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvAttributes.Location = new Point(11, 70);
			this.dgvAttributes.Name = "dgvAttributes";
			this.dgvAttributes.Size = new Size(829, 404);
			this.dgvAttributes.TabIndex = 2;
			this.dgvAttributes.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dgvAttributes_EditingControlShowing);
			this.dgvAttributes.MouseClick += new MouseEventHandler(this.dgvAttributes_MouseClick);
			//
			//mnuAttributes
			//
			this.mnuAttributes.Name = "mnuAttributes";
			this.mnuAttributes.Size = new Size(61, 4);
				this.tabSettings.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
				this.tabSettings.Controls.Add(this._tabSettings_Tab1);
				this.tabSettings.Controls.Add(this._tabSettings_Tab2);
				this.tabSettings.Controls.Add(this.tabPage1);
				this.tabSettings.Controls.Add(this._tabSettings_Tab3);
				this.tabSettings.Controls.Add(this._tabSettings_Tab4);
				this.tabSettings.Controls.Add(this._tabSettings_Tab5);
				this.tabSettings.Controls.Add(this._tabSettings_Tab6);
				this.tabSettings.Controls.Add(this.tabPage2);
				this.tabSettings.Location = new System.Drawing.Point(0, 0);
				this.tabSettings.Name = "tabSettings";
				this.tabSettings.SelectedIndex = 0;
				this.tabSettings.Size = new System.Drawing.Size(851, 503);
				this.tabSettings.TabIndex = 0;
				this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);

				this.cmdMissingLevelText.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				this.cmdMissingLevelText.Location = new System.Drawing.Point(687, 440);
				this.cmdMissingLevelText.Name = "cmdMissingLevelText";
				this.cmdMissingLevelText.Size = new System.Drawing.Size(152, 25);
				this.cmdMissingLevelText.TabIndex = 5;
				this.cmdMissingLevelText.Text = "Missing Level Text...";
				this.cmdMissingLevelText.UseVisualStyleBackColor = true;
				this.cmdMissingLevelText.Click += new System.EventHandler(this.cmdMissingLevelText_Click);
				//
				//colHeadPrimary
				//
				this.colHeadPrimary.Text = "Primary Attribute";
				this.colHeadPrimary.Width = 135;
				//
				//colHeadConditional
				//
				this.colHeadConditional.Text = "Conditional Attributes";
				this.colHeadConditional.Width = 620;
				//
				//lblAlternativeSpecificNote
				//
				this.lblAlternativeSpecificNote.AutoSize = true;
				this.lblAlternativeSpecificNote.Location = new System.Drawing.Point(26, 10);
				this.lblAlternativeSpecificNote.Name = "lblAlternativeSpecificNote";
				this.lblAlternativeSpecificNote.Size = new System.Drawing.Size(470, 13);
				this.lblAlternativeSpecificNote.TabIndex = 1;
				this.lblAlternativeSpecificNote.Text = "Note: Please select an attribute list on the Attributes tab to enable alternative-specific relationships.";
                this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
                this.tabPage2.Controls.Add(this.mergedRowsControl);
                this.tabPage2.Location = new System.Drawing.Point(4, 22);
                this.tabPage2.Name = "tabPage2";
                this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
                this.tabPage2.Size = new System.Drawing.Size(843, 477);
                this.tabPage2.TabIndex = 9;
                this.tabPage2.Text = "Merged Rows";
                //
                // mergedRowsControl
                // 
                this.mergedRowsControl.Location = new System.Drawing.Point(6, 6);
                this.mergedRowsControl.Name = "mergedRowsControl";
                this.mergedRowsControl.Size = new System.Drawing.Size(831, 381);
                this.mergedRowsControl.TabIndex = 0;
                //
                //imgProhibitIcon
                //
                this.imgProhibitIcon.ImageStream = (ImageListStreamer)(resources.GetObject("imgProhibitIcon.ImageStream"));
                this.imgProhibitIcon.Tag = "imgProhibitIcon";
                this.imgProhibitIcon.TransparentColor = Color.Transparent;
                this.imgProhibitIcon.Images.SetKeyName(0, "red_dot");
                this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
                //
                //tabPage1
                //
                this.tabPage1.Controls.Add(this.elementHost1);
                this.tabPage1.Controls.Add(this.lblAlternativeSpecificNote);
                this.tabPage1.Controls.Add(this.cmdMissingLevelText);
                this.tabPage1.Location = new System.Drawing.Point(4, 22);
                this.tabPage1.Name = "tabPage1";
                this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
                this.tabPage1.Size = new System.Drawing.Size(843, 477);
                this.tabPage1.TabIndex = 10;
                this.tabPage1.Text = "Alternative-Specific";
                //
                //elementHost1
                //
                this.elementHost1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.elementHost1.Location = new System.Drawing.Point(3, 3);
                this.elementHost1.Name = "elementHost1";
                this.elementHost1.Size = new System.Drawing.Size(837, 425);
                this.elementHost1.TabIndex = 0;
                this.elementHost1.Text = "elementHost1";
                this.elementHost1.Child = altSpecRulesGrid;
                this.altSpecRulesGrid.Resources.MergedDictionaries.Add(new System.Windows.ResourceDictionary() { Source = new Uri("pack://application:,,,/LighthouseStudio.Core;component/WPF/ResourceDictionaries/ControlStyles2.xaml") });
				this.Controls.Add(this.tabSettings);
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.Name = "AcbcSettings";
				this.Size = new System.Drawing.Size(866, 506);
			this._tabSettings_Tab6.ResumeLayout(false);
			this.fraCondDisplaySettings.ResumeLayout(false);
			this.fraCondDisplayAfterByo.ResumeLayout(false);
			this.fraCondDisplayByo.ResumeLayout(false);
			this.fraCondDisplayByo.PerformLayout();
			this.fraCondDisplay.ResumeLayout(false);
			this._tabSettings_Tab5.ResumeLayout(false);
			this.fraAttributeLabels.ResumeLayout(false);
			this.fraAttributeLabels.PerformLayout();
			this.fraAlternatingColors.ResumeLayout(false);
			this.fraAlternatingColors.PerformLayout();
			this._tabSettings_Tab4.ResumeLayout(false);
			this.groupTestDesign.ResumeLayout(false);
			this.groupTestDesign.PerformLayout();
			this.groupDesignSettings.ResumeLayout(false);
			this.groupDesignSettings.PerformLayout();
			this._tabSettings_Tab3.ResumeLayout(false);
			this._tabSettings_Tab2.ResumeLayout(false);
			this.fraPrice.ResumeLayout(false);
			this.fraPriceLevelPrices.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvLevelPrices)).EndInit();
			this.fraPriceDisplay.ResumeLayout(false);
			this.fraPriceUnacceptables.ResumeLayout(false);
			this.fraPriceUnacceptables.PerformLayout();
			this._tabSettings_Tab1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvAttributes)).EndInit();
			this.tabSettings.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
