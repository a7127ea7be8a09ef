using ActiproSoftware.SyntaxEditor;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DataGridView = BRASATEC.Desktop.WinForms.Core.DataGridView;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class AcbcExerciseSettingsView : UserControl, IQuickPrint
    {
        private IContainer components;
        private ToolTip _toolTip;
        internal Button cmdCondDisplayAdd;
        internal Button cmdCondDisplayDelete;
        internal Button cmdCondDisplayAttVisibility;
        internal Button cmdEditLevelPricesText;
        internal Button cmdCondDisplayEditTable;
        internal Button cmdCondDisplayMoveDown;
        internal Button cmdCondDisplayMoveUp;
        internal Button cmdCondDisplayQuickPrint;
        internal ImageList _iconsImageList;
        internal TabPage _tabSettings_Tab6;
        internal GroupBox fraCondDisplaySettings;
        internal GroupBox fraCondDisplayAfterByo;
        internal ComboBox cboCondDisplayReplaceAttribute;
        internal CheckBox chkCondDisplayAfterByo;
        internal ComboBox cboCondDisplayAfterByoPosition;
        internal ScriptTextBox ctlCondDisplayAttributeLabel;
        internal Label lblCondDisplayAttributeLabel;
        internal Label lblCondDisplayAfterByoPosition;
        internal Label lblCondDisplayReplaceAttribute;
        internal GroupBox fraCondDisplayByo;
        internal ComboBox cboCondDisplayByoPosition;
        internal CheckBox chkCondDisplayInByo;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlCondDisplayByoWidth;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlCondDisplayByoHeight;
        internal ScriptTextBox ctlCondDisplayByoDefaultText;
        internal Label lblCondDisplayByoDefaultText;
        internal Label lblCondDisplayByoHeightPixels;
        internal Label lblCondDisplayByoWidthPixels;
        internal Label lblCondDisplayByoHeight;
        internal Label lblCondDisplayByoWidth;
        internal Label lblCondDisplayByoPosition;
        internal GroupBox fraCondDisplay;
        internal ListView lvCondDisplay;
        internal TabPage _tabSettings_Tab5;
        internal GroupBox fraAttributeLabels;
        internal CheckBox chkShowAttLabels;
        internal GroupBox fraAlternatingColors;
        internal ColorPickerView ctlAltColor2;
        internal ColorPickerView ctlAltColor1;
        internal TabPage _tabSettings_Tab4;
        internal GroupBox groupTestDesign;
        private Button _testDesignButton;
        internal Button cmdSpecifyEffects;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtNumResps;
        internal Label lblNumTestResps;
        internal GroupBox groupDesignSettings;
        internal Label lblNumUnacceptables;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtNumUnacceptables;
        internal Label lblDesignHelp;
        internal CheckBox chkIncludeBYOTournament;
        internal CheckBox chkAvoidDominated;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtNumCalibs;
        internal Label lblNumCalibs;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtNumConceptsPerChoiceTask;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtNumMustHaves;
        internal Label lblNumConceptsPerChoiceTask;
        internal Label lblNumMustHaves;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtMaxProdsIntoChoiceSets;
        internal Label lblMaxProdsIntoChoiceSets;
        internal ComboBox cboDesignMethod;
        internal Label lblDesignMethod;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtMaxAttsToVary;
        internal Label lblMaxAttsToVary;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtMinAttsToVary;
        internal Label lblMinAttsToVary;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtNumConceptsPerScreeningTask;
        internal Label lblNumConceptsPerScreeningTask;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtNumScreeners;
        internal Label lblNumScreeners;
        internal TabPage _tabSettings_Tab3;
        internal AdvancedProhibitionsControl ctlProhibitions;
        internal TabPage _tabSettings_Tab2;
        internal GroupBox fraPrice;
        internal ScriptTextBox ctlBasePrice;
        internal ScriptTextBox ctlPriceVariationAbove;
        internal ScriptTextBox ctlPriceRounding;
        internal ScriptTextBox ctlPriceVariationBelow;
        internal ScriptTextBox ctlAddToRounded;
        internal Label lblBasePrice;
        internal Label lblPriceVariationAbove;
        internal Label lblPriceRounding;
        internal Label lblPriceVariationBelow;
        internal Label lblPercentAbove;
        internal Label lblPercentBelow;
        internal Label lblAdd;
        internal Label lblToRoundedPrice;
        internal GroupBox fraPriceLevelPrices;
        internal DataGridView dgvLevelPrices;
        internal ComboBox cboLevelPrices;
        internal Button cmdPriceAdjustments;
        internal Label lblLevelPricesAtt;
        internal GroupBox fraPriceDisplay;
        internal ComboBox cboCurrencySymbolPosition;
        internal CheckBox chkShowDecimals;
        internal ScriptTextBox ctlCurrencySymbol;
        internal ScriptTextBox ctlThousandsSeparator;
        internal ScriptTextBox ctlDecimalSeparator;
        internal ScriptTextBox ctlNumDecimals;
        internal Label lblCurrencySymbol;
        internal Label lblThousandsSeparator;
        internal Label lblCurrencySymbolPosition;
        internal Label lblDecimalSeparator;
        internal Label lblNumDecimals;
        internal GroupBox fraPriceUnacceptables;
        internal CheckBox chkUsePriceInUnacceptables;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlPriceUnacceptableBegin;
        internal ScriptTextBox ctlPriceUnacceptableLabel;
        internal Label lblPriceUnacceptableBegin;
        internal Label lblPriceUnacceptableLabel;
        internal Label lblPricingNote;
        internal TabPage _tabSettings_Tab1;
        internal TableLayoutPanel _attributesTableLayoutPanel;
        internal Label lblAttributeList;
        internal DataGridView dgvAttributes;
        internal ImageComboBox cboAttributeList;
        internal Button _altSpecRulesButton;
        private ContextMenuStrip _attributesContextMenuStrip;
        internal TabControl _tabSettings;
        internal MergedRowsControl mergedRowsControl;
        internal ColumnHeader colHeadPrimary;
        internal ColumnHeader colHeadConditional;
        internal ImageList _prohibitionIconImageList;
        internal TabPage tabPage2;

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AcbcExerciseSettingsView));
            _toolTip = new ToolTip(components);
            cmdCondDisplayAdd = new Button();
            cmdCondDisplayDelete = new Button();
            cmdCondDisplayAttVisibility = new Button();
            cmdEditLevelPricesText = new Button();
            cmdCondDisplayEditTable = new Button();
            cmdCondDisplayMoveDown = new Button();
            cmdCondDisplayMoveUp = new Button();
            cmdCondDisplayQuickPrint = new Button();
            _iconsImageList = new ImageList(components);
            _tabSettings_Tab6 = new TabPage();
            fraCondDisplaySettings = new GroupBox();
            fraCondDisplayAfterByo = new GroupBox();
            cboCondDisplayReplaceAttribute = new ComboBox();
            chkCondDisplayAfterByo = new CheckBox();
            cboCondDisplayAfterByoPosition = new ComboBox();
            ctlCondDisplayAttributeLabel = new ScriptTextBox();
            lblCondDisplayAttributeLabel = new Label();
            lblCondDisplayAfterByoPosition = new Label();
            lblCondDisplayReplaceAttribute = new Label();
            fraCondDisplayByo = new GroupBox();
            cboCondDisplayByoPosition = new ComboBox();
            chkCondDisplayInByo = new CheckBox();
            ctlCondDisplayByoWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            ctlCondDisplayByoHeight = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            ctlCondDisplayByoDefaultText = new ScriptTextBox();
            lblCondDisplayByoDefaultText = new Label();
            lblCondDisplayByoHeightPixels = new Label();
            lblCondDisplayByoWidthPixels = new Label();
            lblCondDisplayByoHeight = new Label();
            lblCondDisplayByoWidth = new Label();
            lblCondDisplayByoPosition = new Label();
            fraCondDisplay = new GroupBox();
            lvCondDisplay = new ListView();
            _tabSettings_Tab5 = new TabPage();
            fraAttributeLabels = new GroupBox();
            chkShowAttLabels = new CheckBox();
            fraAlternatingColors = new GroupBox();
            ctlAltColor2 = new ColorPickerView();
            ctlAltColor1 = new ColorPickerView();
            _tabSettings_Tab4 = new TabPage();
            groupTestDesign = new GroupBox();
            _testDesignButton = new Button();
            cmdSpecifyEffects = new Button();
            txtNumResps = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblNumTestResps = new Label();
            groupDesignSettings = new GroupBox();
            lblNumUnacceptables = new Label();
            txtNumUnacceptables = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblDesignHelp = new Label();
            chkIncludeBYOTournament = new CheckBox();
            chkAvoidDominated = new CheckBox();
            txtNumCalibs = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblNumCalibs = new Label();
            txtNumConceptsPerChoiceTask = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            txtNumMustHaves = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblNumConceptsPerChoiceTask = new Label();
            lblNumMustHaves = new Label();
            txtMaxProdsIntoChoiceSets = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblMaxProdsIntoChoiceSets = new Label();
            cboDesignMethod = new ComboBox();
            lblDesignMethod = new Label();
            txtMaxAttsToVary = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblMaxAttsToVary = new Label();
            txtMinAttsToVary = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblMinAttsToVary = new Label();
            txtNumConceptsPerScreeningTask = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblNumConceptsPerScreeningTask = new Label();
            txtNumScreeners = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblNumScreeners = new Label();
            _tabSettings_Tab3 = new TabPage();
            ctlProhibitions = new AdvancedProhibitionsControl();
            _tabSettings_Tab2 = new TabPage();
            fraPrice = new GroupBox();
            ctlBasePrice = new ScriptTextBox();
            ctlPriceVariationAbove = new ScriptTextBox();
            ctlPriceRounding = new ScriptTextBox();
            ctlPriceVariationBelow = new ScriptTextBox();
            ctlAddToRounded = new ScriptTextBox();
            lblBasePrice = new Label();
            lblPriceVariationAbove = new Label();
            lblPriceRounding = new Label();
            lblPriceVariationBelow = new Label();
            lblPercentAbove = new Label();
            lblPercentBelow = new Label();
            lblAdd = new Label();
            lblToRoundedPrice = new Label();
            fraPriceLevelPrices = new GroupBox();
            dgvLevelPrices = new DataGridView();
            cboLevelPrices = new ComboBox();
            cmdPriceAdjustments = new Button();
            lblLevelPricesAtt = new Label();
            fraPriceDisplay = new GroupBox();
            cboCurrencySymbolPosition = new ComboBox();
            chkShowDecimals = new CheckBox();
            ctlCurrencySymbol = new ScriptTextBox();
            ctlThousandsSeparator = new ScriptTextBox();
            ctlDecimalSeparator = new ScriptTextBox();
            ctlNumDecimals = new ScriptTextBox();
            lblCurrencySymbol = new Label();
            lblThousandsSeparator = new Label();
            lblCurrencySymbolPosition = new Label();
            lblDecimalSeparator = new Label();
            lblNumDecimals = new Label();
            fraPriceUnacceptables = new GroupBox();
            chkUsePriceInUnacceptables = new CheckBox();
            ctlPriceUnacceptableBegin = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            ctlPriceUnacceptableLabel = new ScriptTextBox();
            lblPriceUnacceptableBegin = new Label();
            lblPriceUnacceptableLabel = new Label();
            lblPricingNote = new Label();
            _tabSettings_Tab1 = new TabPage();
            _attributesTableLayoutPanel = new TableLayoutPanel();
            lblAttributeList = new Label();
            dgvAttributes = new DataGridView();
            cboAttributeList = new ImageComboBox();
            _altSpecRulesButton = new Button();
            _attributesContextMenuStrip = new ContextMenuStrip(components);
            _tabSettings = new TabControl();
            tabPage2 = new TabPage();
            mergedRowsControl = new MergedRowsControl();
            colHeadPrimary = new ColumnHeader();
            colHeadConditional = new ColumnHeader();
            _prohibitionIconImageList = new ImageList(components);
            _tabSettings_Tab6.SuspendLayout();
            fraCondDisplaySettings.SuspendLayout();
            fraCondDisplayAfterByo.SuspendLayout();
            fraCondDisplayByo.SuspendLayout();
            fraCondDisplay.SuspendLayout();
            _tabSettings_Tab5.SuspendLayout();
            fraAttributeLabels.SuspendLayout();
            fraAlternatingColors.SuspendLayout();
            _tabSettings_Tab4.SuspendLayout();
            groupTestDesign.SuspendLayout();
            groupDesignSettings.SuspendLayout();
            _tabSettings_Tab3.SuspendLayout();
            _tabSettings_Tab2.SuspendLayout();
            fraPrice.SuspendLayout();
            fraPriceLevelPrices.SuspendLayout();
            ((ISupportInitialize)dgvLevelPrices).BeginInit();
            fraPriceDisplay.SuspendLayout();
            fraPriceUnacceptables.SuspendLayout();
            _tabSettings_Tab1.SuspendLayout();
            _attributesTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)dgvAttributes).BeginInit();
            _tabSettings.SuspendLayout();
            tabPage2.SuspendLayout();
            SuspendLayout();
            // 
            // cmdCondDisplayAdd
            // 
            cmdCondDisplayAdd.Location = new Point(8, 192);
            cmdCondDisplayAdd.Name = "cmdCondDisplayAdd";
            cmdCondDisplayAdd.Size = new Size(81, 25);
            cmdCondDisplayAdd.TabIndex = 4;
            cmdCondDisplayAdd.Text = "Add...";
            _toolTip.SetToolTip(cmdCondDisplayAdd, "Add a new Conditional Display");
            cmdCondDisplayAdd.UseVisualStyleBackColor = true;
            cmdCondDisplayAdd.Click += new EventHandler(cmdCondDisplayAdd_Click);
            // 
            // cmdCondDisplayDelete
            // 
            cmdCondDisplayDelete.Location = new Point(104, 192);
            cmdCondDisplayDelete.Name = "cmdCondDisplayDelete";
            cmdCondDisplayDelete.Size = new Size(81, 25);
            cmdCondDisplayDelete.TabIndex = 5;
            cmdCondDisplayDelete.Text = "Delete";
            _toolTip.SetToolTip(cmdCondDisplayDelete, "Delete the selected Conditional Display");
            cmdCondDisplayDelete.UseVisualStyleBackColor = true;
            cmdCondDisplayDelete.Click += new EventHandler(cmdCondDisplayDelete_Click);
            // 
            // cmdCondDisplayAttVisibility
            // 
            cmdCondDisplayAttVisibility.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdCondDisplayAttVisibility.Location = new Point(628, 192);
            cmdCondDisplayAttVisibility.Name = "cmdCondDisplayAttVisibility";
            cmdCondDisplayAttVisibility.Size = new Size(161, 25);
            cmdCondDisplayAttVisibility.TabIndex = 6;
            cmdCondDisplayAttVisibility.Text = "Attribute Visibility...";
            _toolTip.SetToolTip(cmdCondDisplayAttVisibility, "Specify attributes shown or hidden in questions after BYO");
            cmdCondDisplayAttVisibility.UseVisualStyleBackColor = true;
            cmdCondDisplayAttVisibility.Click += new EventHandler(cmdCondDisplayAttVisibility_Click);
            // 
            // cmdEditLevelPricesText
            // 
            cmdEditLevelPricesText.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdEditLevelPricesText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            cmdEditLevelPricesText.Location = new Point(797, 56);
            cmdEditLevelPricesText.Name = "cmdEditLevelPricesText";
            cmdEditLevelPricesText.Size = new Size(33, 33);
            cmdEditLevelPricesText.TabIndex = 3;
            cmdEditLevelPricesText.TextImageRelation = TextImageRelation.ImageAboveText;
            _toolTip.SetToolTip(cmdEditLevelPricesText, "Edit Text");
            cmdEditLevelPricesText.UseVisualStyleBackColor = true;
            cmdEditLevelPricesText.Click += new EventHandler(cmdEditLevelPricesText_Click);
            // 
            // cmdCondDisplayEditTable
            // 
            cmdCondDisplayEditTable.Image = (Image)resources.GetObject("cmdCondDisplayEditTable.Image");
            cmdCondDisplayEditTable.Location = new Point(288, 16);
            cmdCondDisplayEditTable.Name = "cmdCondDisplayEditTable";
            cmdCondDisplayEditTable.Size = new Size(169, 42);
            cmdCondDisplayEditTable.TabIndex = 0;
            cmdCondDisplayEditTable.Text = "Edit Conditional Display Table...";
            cmdCondDisplayEditTable.TextImageRelation = TextImageRelation.ImageAboveText;
            _toolTip.SetToolTip(cmdCondDisplayEditTable, "Specify Conditional Display Text");
            cmdCondDisplayEditTable.UseVisualStyleBackColor = true;
            cmdCondDisplayEditTable.Click += new EventHandler(cmdCondDisplayEditTable_Click);
            // 
            // cmdCondDisplayMoveDown
            // 
            cmdCondDisplayMoveDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdCondDisplayMoveDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            cmdCondDisplayMoveDown.Location = new Point(795, 96);
            cmdCondDisplayMoveDown.Name = "cmdCondDisplayMoveDown";
            cmdCondDisplayMoveDown.Size = new Size(33, 33);
            cmdCondDisplayMoveDown.TabIndex = 3;
            cmdCondDisplayMoveDown.TextImageRelation = TextImageRelation.ImageAboveText;
            _toolTip.SetToolTip(cmdCondDisplayMoveDown, "Move the selected Conditional Display down");
            cmdCondDisplayMoveDown.UseVisualStyleBackColor = true;
            cmdCondDisplayMoveDown.Click += new EventHandler(cmdCondDisplayMoveDown_Click);
            // 
            // cmdCondDisplayMoveUp
            // 
            cmdCondDisplayMoveUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdCondDisplayMoveUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            cmdCondDisplayMoveUp.Location = new Point(795, 56);
            cmdCondDisplayMoveUp.Name = "cmdCondDisplayMoveUp";
            cmdCondDisplayMoveUp.Size = new Size(33, 33);
            cmdCondDisplayMoveUp.TabIndex = 2;
            cmdCondDisplayMoveUp.TextImageRelation = TextImageRelation.ImageAboveText;
            _toolTip.SetToolTip(cmdCondDisplayMoveUp, "Move the selected Conditional Display up");
            cmdCondDisplayMoveUp.UseVisualStyleBackColor = true;
            cmdCondDisplayMoveUp.Click += new EventHandler(cmdCondDisplayMoveUp_Click);
            // 
            // cmdCondDisplayQuickPrint
            // 
            cmdCondDisplayQuickPrint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdCondDisplayQuickPrint.Image = global::LighthouseStudio.Core.Properties.Resources.printer_24;
            cmdCondDisplayQuickPrint.Location = new Point(795, 16);
            cmdCondDisplayQuickPrint.Name = "cmdCondDisplayQuickPrint";
            cmdCondDisplayQuickPrint.Size = new Size(33, 33);
            cmdCondDisplayQuickPrint.TabIndex = 1;
            cmdCondDisplayQuickPrint.TextImageRelation = TextImageRelation.ImageAboveText;
            _toolTip.SetToolTip(cmdCondDisplayQuickPrint, "Print Conditional Display to File");
            cmdCondDisplayQuickPrint.UseVisualStyleBackColor = true;
            cmdCondDisplayQuickPrint.Click += new EventHandler(cmdCondDisplayQuickPrint_Click);
            // 
            // _iconsImageList
            // 
            _iconsImageList.ImageStream = (ImageListStreamer)resources.GetObject("_iconsImageList.ImageStream");
            _iconsImageList.TransparentColor = Color.Silver;
            _iconsImageList.Images.SetKeyName(0, "predefined");
            _iconsImageList.Images.SetKeyName(1, "constructed");
            // 
            // _tabSettings_Tab6
            // 
            _tabSettings_Tab6.Controls.Add(fraCondDisplaySettings);
            _tabSettings_Tab6.Controls.Add(fraCondDisplay);
            _tabSettings_Tab6.Location = new Point(4, 22);
            _tabSettings_Tab6.Name = "_tabSettings_Tab6";
            _tabSettings_Tab6.Size = new Size(842, 474);
            _tabSettings_Tab6.TabIndex = 5;
            _tabSettings_Tab6.Text = "Conditional Display";
            // 
            // fraCondDisplaySettings
            // 
            fraCondDisplaySettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraCondDisplaySettings.Controls.Add(cmdCondDisplayEditTable);
            fraCondDisplaySettings.Controls.Add(fraCondDisplayAfterByo);
            fraCondDisplaySettings.Controls.Add(fraCondDisplayByo);
            fraCondDisplaySettings.Location = new Point(5, 243);
            fraCondDisplaySettings.Name = "fraCondDisplaySettings";
            fraCondDisplaySettings.Size = new Size(828, 225);
            fraCondDisplaySettings.TabIndex = 1;
            fraCondDisplaySettings.TabStop = false;
            fraCondDisplaySettings.Text = "Settings";
            // 
            // fraCondDisplayAfterByo
            // 
            fraCondDisplayAfterByo.Controls.Add(cboCondDisplayReplaceAttribute);
            fraCondDisplayAfterByo.Controls.Add(chkCondDisplayAfterByo);
            fraCondDisplayAfterByo.Controls.Add(cboCondDisplayAfterByoPosition);
            fraCondDisplayAfterByo.Controls.Add(ctlCondDisplayAttributeLabel);
            fraCondDisplayAfterByo.Controls.Add(lblCondDisplayAttributeLabel);
            fraCondDisplayAfterByo.Controls.Add(lblCondDisplayAfterByoPosition);
            fraCondDisplayAfterByo.Controls.Add(lblCondDisplayReplaceAttribute);
            fraCondDisplayAfterByo.Location = new Point(424, 66);
            fraCondDisplayAfterByo.Name = "fraCondDisplayAfterByo";
            fraCondDisplayAfterByo.Size = new Size(399, 153);
            fraCondDisplayAfterByo.TabIndex = 2;
            fraCondDisplayAfterByo.TabStop = false;
            fraCondDisplayAfterByo.Text = "Questions After BYO";
            // 
            // cboCondDisplayReplaceAttribute
            // 
            cboCondDisplayReplaceAttribute.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCondDisplayReplaceAttribute.Location = new Point(51, 105);
            cboCondDisplayReplaceAttribute.Name = "cboCondDisplayReplaceAttribute";
            cboCondDisplayReplaceAttribute.Size = new Size(214, 21);
            cboCondDisplayReplaceAttribute.TabIndex = 2;
            cboCondDisplayReplaceAttribute.SelectedIndexChanged += new EventHandler(cboCondDisplayReplaceAttribute_SelectedIndexChanged);
            // 
            // chkCondDisplayAfterByo
            // 
            chkCondDisplayAfterByo.Location = new Point(24, 22);
            chkCondDisplayAfterByo.Name = "chkCondDisplayAfterByo";
            chkCondDisplayAfterByo.Size = new Size(241, 26);
            chkCondDisplayAfterByo.TabIndex = 0;
            chkCondDisplayAfterByo.Text = "Display in Questions After BYO";
            chkCondDisplayAfterByo.UseVisualStyleBackColor = true;
            chkCondDisplayAfterByo.CheckStateChanged += new EventHandler(chkCondDisplayAfterByo_CheckStateChanged);
            // 
            // cboCondDisplayAfterByoPosition
            // 
            cboCondDisplayAfterByoPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCondDisplayAfterByoPosition.Location = new Point(96, 50);
            cboCondDisplayAfterByoPosition.Name = "cboCondDisplayAfterByoPosition";
            cboCondDisplayAfterByoPosition.Size = new Size(145, 21);
            cboCondDisplayAfterByoPosition.TabIndex = 0;
            cboCondDisplayAfterByoPosition.SelectedIndexChanged += new EventHandler(cboCondDisplayAfterByoPosition_SelectedIndexChanged);
            // 
            // ctlCondDisplayAttributeLabel
            // 
            ctlCondDisplayAttributeLabel.AllowDecimal = false;
            ctlCondDisplayAttributeLabel.AllowEmpty = false;
            ctlCondDisplayAttributeLabel.AllowNegative = true;
            ctlCondDisplayAttributeLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlCondDisplayAttributeLabel.HtmlToolbar = false;
            ctlCondDisplayAttributeLabel.Location = new Point(208, 74);
            ctlCondDisplayAttributeLabel.Name = "ctlCondDisplayAttributeLabel";
            ctlCondDisplayAttributeLabel.Numeric = false;
            ctlCondDisplayAttributeLabel.Size = new Size(145, 22);
            ctlCondDisplayAttributeLabel.TabIndex = 1;
            ctlCondDisplayAttributeLabel.Change += new EventHandler(ctlCondDisplayAttributeLabel_Change);
            // 
            // lblCondDisplayAttributeLabel
            // 
            lblCondDisplayAttributeLabel.Location = new Point(9, 78);
            lblCondDisplayAttributeLabel.Name = "lblCondDisplayAttributeLabel";
            lblCondDisplayAttributeLabel.Size = new Size(193, 17);
            lblCondDisplayAttributeLabel.TabIndex = 5;
            lblCondDisplayAttributeLabel.Text = "Attribute Label (Optional)";
            lblCondDisplayAttributeLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCondDisplayAfterByoPosition
            // 
            lblCondDisplayAfterByoPosition.Location = new Point(6, 52);
            lblCondDisplayAfterByoPosition.Name = "lblCondDisplayAfterByoPosition";
            lblCondDisplayAfterByoPosition.Size = new Size(83, 17);
            lblCondDisplayAfterByoPosition.TabIndex = 1;
            lblCondDisplayAfterByoPosition.Text = "Position";
            lblCondDisplayAfterByoPosition.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCondDisplayReplaceAttribute
            // 
            lblCondDisplayReplaceAttribute.Location = new Point(48, 74);
            lblCondDisplayReplaceAttribute.Name = "lblCondDisplayReplaceAttribute";
            lblCondDisplayReplaceAttribute.Size = new Size(249, 28);
            lblCondDisplayReplaceAttribute.TabIndex = 3;
            lblCondDisplayReplaceAttribute.Text = "Replace the text of the following attribute with the conditional display:";
            // 
            // fraCondDisplayByo
            // 
            fraCondDisplayByo.Controls.Add(cboCondDisplayByoPosition);
            fraCondDisplayByo.Controls.Add(chkCondDisplayInByo);
            fraCondDisplayByo.Controls.Add(ctlCondDisplayByoWidth);
            fraCondDisplayByo.Controls.Add(ctlCondDisplayByoHeight);
            fraCondDisplayByo.Controls.Add(ctlCondDisplayByoDefaultText);
            fraCondDisplayByo.Controls.Add(lblCondDisplayByoDefaultText);
            fraCondDisplayByo.Controls.Add(lblCondDisplayByoHeightPixels);
            fraCondDisplayByo.Controls.Add(lblCondDisplayByoWidthPixels);
            fraCondDisplayByo.Controls.Add(lblCondDisplayByoHeight);
            fraCondDisplayByo.Controls.Add(lblCondDisplayByoWidth);
            fraCondDisplayByo.Controls.Add(lblCondDisplayByoPosition);
            fraCondDisplayByo.Location = new Point(16, 64);
            fraCondDisplayByo.Name = "fraCondDisplayByo";
            fraCondDisplayByo.Size = new Size(402, 153);
            fraCondDisplayByo.TabIndex = 1;
            fraCondDisplayByo.TabStop = false;
            fraCondDisplayByo.Text = "BYO";
            // 
            // cboCondDisplayByoPosition
            // 
            cboCondDisplayByoPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCondDisplayByoPosition.Location = new Point(166, 48);
            cboCondDisplayByoPosition.Name = "cboCondDisplayByoPosition";
            cboCondDisplayByoPosition.Size = new Size(145, 21);
            cboCondDisplayByoPosition.TabIndex = 0;
            cboCondDisplayByoPosition.SelectedIndexChanged += new EventHandler(cboCondDisplayByoPosition_SelectedIndexChanged);
            // 
            // chkCondDisplayInByo
            // 
            chkCondDisplayInByo.Location = new Point(24, 19);
            chkCondDisplayInByo.Name = "chkCondDisplayInByo";
            chkCondDisplayInByo.Size = new Size(241, 23);
            chkCondDisplayInByo.TabIndex = 0;
            chkCondDisplayInByo.Text = "Display in BYO";
            chkCondDisplayInByo.UseVisualStyleBackColor = true;
            chkCondDisplayInByo.CheckStateChanged += new EventHandler(chkCondDisplayInByo_CheckStateChanged);
            // 
            // ctlCondDisplayByoWidth
            // 
            ctlCondDisplayByoWidth.Location = new Point(167, 76);
            ctlCondDisplayByoWidth.Name = "ctlCondDisplayByoWidth";
            ctlCondDisplayByoWidth.Size = new Size(41, 20);
            ctlCondDisplayByoWidth.TabIndex = 1;
            ctlCondDisplayByoWidth.Text = "0";
            ctlCondDisplayByoWidth.TextAlign = HorizontalAlignment.Right;
            ctlCondDisplayByoWidth.ValueChanged += new EventHandler(ctlCondDisplayByoWidth_Change);
            // 
            // ctlCondDisplayByoHeight
            // 
            ctlCondDisplayByoHeight.Location = new Point(167, 100);
            ctlCondDisplayByoHeight.Name = "ctlCondDisplayByoHeight";
            ctlCondDisplayByoHeight.Size = new Size(41, 20);
            ctlCondDisplayByoHeight.TabIndex = 2;
            ctlCondDisplayByoHeight.Text = "0";
            ctlCondDisplayByoHeight.TextAlign = HorizontalAlignment.Right;
            ctlCondDisplayByoHeight.ValueChanged += new EventHandler(ctlCondDisplayByoHeight_Change);
            // 
            // ctlCondDisplayByoDefaultText
            // 
            ctlCondDisplayByoDefaultText.AllowDecimal = false;
            ctlCondDisplayByoDefaultText.AllowEmpty = false;
            ctlCondDisplayByoDefaultText.AllowNegative = true;
            ctlCondDisplayByoDefaultText.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlCondDisplayByoDefaultText.HtmlToolbar = false;
            ctlCondDisplayByoDefaultText.Location = new Point(166, 123);
            ctlCondDisplayByoDefaultText.Name = "ctlCondDisplayByoDefaultText";
            ctlCondDisplayByoDefaultText.Numeric = false;
            ctlCondDisplayByoDefaultText.Size = new Size(193, 22);
            ctlCondDisplayByoDefaultText.TabIndex = 3;
            ctlCondDisplayByoDefaultText.Change += new EventHandler(ctlCondDisplayByoDefaultText_Change);
            // 
            // lblCondDisplayByoDefaultText
            // 
            lblCondDisplayByoDefaultText.Location = new Point(11, 126);
            lblCondDisplayByoDefaultText.Name = "lblCondDisplayByoDefaultText";
            lblCondDisplayByoDefaultText.Size = new Size(150, 17);
            lblCondDisplayByoDefaultText.TabIndex = 9;
            lblCondDisplayByoDefaultText.Text = "Default Display";
            lblCondDisplayByoDefaultText.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCondDisplayByoHeightPixels
            // 
            lblCondDisplayByoHeightPixels.Location = new Point(212, 103);
            lblCondDisplayByoHeightPixels.Name = "lblCondDisplayByoHeightPixels";
            lblCondDisplayByoHeightPixels.Size = new Size(70, 17);
            lblCondDisplayByoHeightPixels.TabIndex = 8;
            lblCondDisplayByoHeightPixels.Text = "pixels";
            // 
            // lblCondDisplayByoWidthPixels
            // 
            lblCondDisplayByoWidthPixels.Location = new Point(212, 79);
            lblCondDisplayByoWidthPixels.Name = "lblCondDisplayByoWidthPixels";
            lblCondDisplayByoWidthPixels.Size = new Size(70, 17);
            lblCondDisplayByoWidthPixels.TabIndex = 5;
            lblCondDisplayByoWidthPixels.Text = "pixels";
            // 
            // lblCondDisplayByoHeight
            // 
            lblCondDisplayByoHeight.Location = new Point(8, 97);
            lblCondDisplayByoHeight.Name = "lblCondDisplayByoHeight";
            lblCondDisplayByoHeight.Size = new Size(154, 24);
            lblCondDisplayByoHeight.TabIndex = 6;
            lblCondDisplayByoHeight.Text = "Placeholder Height";
            lblCondDisplayByoHeight.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCondDisplayByoWidth
            // 
            lblCondDisplayByoWidth.Location = new Point(6, 72);
            lblCondDisplayByoWidth.Name = "lblCondDisplayByoWidth";
            lblCondDisplayByoWidth.Size = new Size(155, 27);
            lblCondDisplayByoWidth.TabIndex = 3;
            lblCondDisplayByoWidth.Text = "Placeholder Width";
            lblCondDisplayByoWidth.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCondDisplayByoPosition
            // 
            lblCondDisplayByoPosition.Location = new Point(63, 50);
            lblCondDisplayByoPosition.Name = "lblCondDisplayByoPosition";
            lblCondDisplayByoPosition.Size = new Size(99, 17);
            lblCondDisplayByoPosition.TabIndex = 1;
            lblCondDisplayByoPosition.Text = "Position";
            lblCondDisplayByoPosition.TextAlign = ContentAlignment.MiddleRight;
            // 
            // fraCondDisplay
            // 
            fraCondDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fraCondDisplay.Controls.Add(cmdCondDisplayAttVisibility);
            fraCondDisplay.Controls.Add(cmdCondDisplayMoveDown);
            fraCondDisplay.Controls.Add(cmdCondDisplayMoveUp);
            fraCondDisplay.Controls.Add(cmdCondDisplayDelete);
            fraCondDisplay.Controls.Add(cmdCondDisplayAdd);
            fraCondDisplay.Controls.Add(cmdCondDisplayQuickPrint);
            fraCondDisplay.Controls.Add(lvCondDisplay);
            fraCondDisplay.Location = new Point(5, 3);
            fraCondDisplay.Name = "fraCondDisplay";
            fraCondDisplay.Size = new Size(834, 233);
            fraCondDisplay.TabIndex = 0;
            fraCondDisplay.TabStop = false;
            fraCondDisplay.Text = "Conditional Display";
            // 
            // lvCondDisplay
            // 
            lvCondDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lvCondDisplay.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvCondDisplay.HideSelection = false;
            lvCondDisplay.Location = new Point(8, 16);
            lvCondDisplay.Name = "lvCondDisplay";
            lvCondDisplay.Size = new Size(781, 169);
            lvCondDisplay.TabIndex = 0;
            lvCondDisplay.UseCompatibleStateImageBehavior = false;
            lvCondDisplay.SelectedIndexChanged += new EventHandler(lvCondDisplay_SelectedIndexChanged);
            lvCondDisplay.Click += new EventHandler(lvCondDisplay_Click);
            lvCondDisplay.DoubleClick += new EventHandler(lvCondDisplay_DblClick);
            lvCondDisplay.KeyDown += new KeyEventHandler(lvCondDisplay_KeyDown);
            lvCondDisplay.LostFocus += new EventHandler(lvCondDisplay_LostFocus);
            lvCondDisplay.MouseMove += new MouseEventHandler(lvCondDisplay_MouseMove);
            lvCondDisplay.MouseUp += new MouseEventHandler(lvCondDisplay_MouseUp);
            // 
            // _tabSettings_Tab5
            // 
            _tabSettings_Tab5.Controls.Add(fraAttributeLabels);
            _tabSettings_Tab5.Controls.Add(fraAlternatingColors);
            _tabSettings_Tab5.Location = new Point(4, 22);
            _tabSettings_Tab5.Name = "_tabSettings_Tab5";
            _tabSettings_Tab5.Size = new Size(842, 474);
            _tabSettings_Tab5.TabIndex = 4;
            _tabSettings_Tab5.Text = "Shared Question Settings";
            // 
            // fraAttributeLabels
            // 
            fraAttributeLabels.Controls.Add(chkShowAttLabels);
            fraAttributeLabels.Location = new Point(4, 104);
            fraAttributeLabels.Name = "fraAttributeLabels";
            fraAttributeLabels.Size = new Size(273, 50);
            fraAttributeLabels.TabIndex = 1;
            fraAttributeLabels.TabStop = false;
            fraAttributeLabels.Text = "Attribute Labels";
            // 
            // chkShowAttLabels
            // 
            chkShowAttLabels.AutoSize = true;
            chkShowAttLabels.CheckAlign = ContentAlignment.MiddleRight;
            chkShowAttLabels.Location = new Point(76, 21);
            chkShowAttLabels.Name = "chkShowAttLabels";
            chkShowAttLabels.Size = new Size(129, 17);
            chkShowAttLabels.TabIndex = 0;
            chkShowAttLabels.Text = "Show Attribute Labels";
            chkShowAttLabels.UseVisualStyleBackColor = true;
            // 
            // fraAlternatingColors
            // 
            fraAlternatingColors.Controls.Add(ctlAltColor2);
            fraAlternatingColors.Controls.Add(ctlAltColor1);
            fraAlternatingColors.Location = new Point(4, 4);
            fraAlternatingColors.Name = "fraAlternatingColors";
            fraAlternatingColors.Size = new Size(273, 93);
            fraAlternatingColors.TabIndex = 0;
            fraAlternatingColors.TabStop = false;
            fraAlternatingColors.Text = "Alternating Colors";
            // 
            // ctlAltColor2
            // 
            ctlAltColor2.AutoSize = true;
            ctlAltColor2.Caption = "Alternating Color 2";
            ctlAltColor2.Color = "";
            ctlAltColor2.Location = new Point(6, 51);
            ctlAltColor2.MaximumSize = new Size(800, 26);
            ctlAltColor2.MinimumSize = new Size(100, 26);
            ctlAltColor2.Name = "ctlAltColor2";
            ctlAltColor2.Size = new Size(210, 26);
            ctlAltColor2.TabIndex = 1;
            // 
            // ctlAltColor1
            // 
            ctlAltColor1.AutoSize = true;
            ctlAltColor1.Caption = "Alternating Color 1";
            ctlAltColor1.Color = "";
            ctlAltColor1.Location = new Point(6, 19);
            ctlAltColor1.MaximumSize = new Size(800, 26);
            ctlAltColor1.MinimumSize = new Size(100, 26);
            ctlAltColor1.Name = "ctlAltColor1";
            ctlAltColor1.Size = new Size(210, 26);
            ctlAltColor1.TabIndex = 0;
            // 
            // _tabSettings_Tab4
            // 
            _tabSettings_Tab4.Controls.Add(groupTestDesign);
            _tabSettings_Tab4.Controls.Add(groupDesignSettings);
            _tabSettings_Tab4.Location = new Point(4, 22);
            _tabSettings_Tab4.Margin = new Padding(0);
            _tabSettings_Tab4.Name = "_tabSettings_Tab4";
            _tabSettings_Tab4.Size = new Size(842, 474);
            _tabSettings_Tab4.TabIndex = 3;
            _tabSettings_Tab4.Text = "Design";
            // 
            // groupTestDesign
            // 
            groupTestDesign.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupTestDesign.Controls.Add(_testDesignButton);
            groupTestDesign.Controls.Add(cmdSpecifyEffects);
            groupTestDesign.Controls.Add(txtNumResps);
            groupTestDesign.Controls.Add(lblNumTestResps);
            groupTestDesign.Location = new Point(0, 350);
            groupTestDesign.Name = "groupTestDesign";
            groupTestDesign.Size = new Size(839, 118);
            groupTestDesign.TabIndex = 1;
            groupTestDesign.TabStop = false;
            groupTestDesign.Text = "Test Design";
            // 
            // _testDesignButton
            // 
            _testDesignButton.Location = new Point(305, 80);
            _testDesignButton.Name = "_testDesignButton";
            _testDesignButton.Size = new Size(138, 25);
            _testDesignButton.TabIndex = 3;
            _testDesignButton.Text = "Test &Design...";
            _testDesignButton.UseVisualStyleBackColor = true;
            _testDesignButton.Click += new EventHandler(TestDesignButton_Click);
            // 
            // cmdSpecifyEffects
            // 
            cmdSpecifyEffects.Location = new Point(305, 49);
            cmdSpecifyEffects.Name = "cmdSpecifyEffects";
            cmdSpecifyEffects.Size = new Size(138, 25);
            cmdSpecifyEffects.TabIndex = 2;
            cmdSpecifyEffects.Text = "Specify &Effects...";
            cmdSpecifyEffects.UseVisualStyleBackColor = true;
            cmdSpecifyEffects.Click += new EventHandler(cmdSpecifyEffects_Click);
            // 
            // txtNumResps
            // 
            txtNumResps.Location = new Point(378, 22);
            txtNumResps.MaxLength = 4;
            txtNumResps.Name = "txtNumResps";
            txtNumResps.Size = new Size(65, 20);
            txtNumResps.TabIndex = 1;
            txtNumResps.Text = "0";
            txtNumResps.TextAlign = HorizontalAlignment.Right;
            txtNumResps.Enter += new EventHandler(designSettings_Enter);
            txtNumResps.Leave += new EventHandler(designSettings_Leave);
            // 
            // lblNumTestResps
            // 
            lblNumTestResps.Location = new Point(21, 17);
            lblNumTestResps.Name = "lblNumTestResps";
            lblNumTestResps.Size = new Size(351, 29);
            lblNumTestResps.TabIndex = 0;
            lblNumTestResps.Text = "Respondents";
            lblNumTestResps.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupDesignSettings
            // 
            groupDesignSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupDesignSettings.Controls.Add(lblNumUnacceptables);
            groupDesignSettings.Controls.Add(txtNumUnacceptables);
            groupDesignSettings.Controls.Add(lblDesignHelp);
            groupDesignSettings.Controls.Add(chkIncludeBYOTournament);
            groupDesignSettings.Controls.Add(chkAvoidDominated);
            groupDesignSettings.Controls.Add(txtNumCalibs);
            groupDesignSettings.Controls.Add(lblNumCalibs);
            groupDesignSettings.Controls.Add(txtNumConceptsPerChoiceTask);
            groupDesignSettings.Controls.Add(txtNumMustHaves);
            groupDesignSettings.Controls.Add(lblNumConceptsPerChoiceTask);
            groupDesignSettings.Controls.Add(lblNumMustHaves);
            groupDesignSettings.Controls.Add(txtMaxProdsIntoChoiceSets);
            groupDesignSettings.Controls.Add(lblMaxProdsIntoChoiceSets);
            groupDesignSettings.Controls.Add(cboDesignMethod);
            groupDesignSettings.Controls.Add(lblDesignMethod);
            groupDesignSettings.Controls.Add(txtMaxAttsToVary);
            groupDesignSettings.Controls.Add(lblMaxAttsToVary);
            groupDesignSettings.Controls.Add(txtMinAttsToVary);
            groupDesignSettings.Controls.Add(lblMinAttsToVary);
            groupDesignSettings.Controls.Add(txtNumConceptsPerScreeningTask);
            groupDesignSettings.Controls.Add(lblNumConceptsPerScreeningTask);
            groupDesignSettings.Controls.Add(txtNumScreeners);
            groupDesignSettings.Controls.Add(lblNumScreeners);
            groupDesignSettings.Location = new Point(0, 0);
            groupDesignSettings.Name = "groupDesignSettings";
            groupDesignSettings.Size = new Size(839, 344);
            groupDesignSettings.TabIndex = 0;
            groupDesignSettings.TabStop = false;
            groupDesignSettings.Text = "Design Settings";
            // 
            // lblNumUnacceptables
            // 
            lblNumUnacceptables.Location = new Point(ComboBoxMaxDrop, 152);
            lblNumUnacceptables.Name = "lblNumUnacceptables";
            lblNumUnacceptables.Size = new Size(351, 27);
            lblNumUnacceptables.TabIndex = 11;
            lblNumUnacceptables.Text = "Number of Unacceptables";
            lblNumUnacceptables.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtNumUnacceptables
            // 
            txtNumUnacceptables.Location = new Point(378, 156);
            txtNumUnacceptables.MaxLength = 3;
            txtNumUnacceptables.Name = "txtNumUnacceptables";
            txtNumUnacceptables.Size = new Size(50, 20);
            txtNumUnacceptables.TabIndex = 12;
            txtNumUnacceptables.Text = "0";
            txtNumUnacceptables.TextAlign = HorizontalAlignment.Right;
            txtNumUnacceptables.Enter += new EventHandler(txtNumUnacceptables_Enter);
            txtNumUnacceptables.Leave += new EventHandler(designSettings_Leave);
            // 
            // lblDesignHelp
            // 
            lblDesignHelp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblDesignHelp.Location = new Point(507, 23);
            lblDesignHelp.Name = "lblDesignHelp";
            lblDesignHelp.Size = new Size(308, 318);
            lblDesignHelp.TabIndex = 2;
            lblDesignHelp.Text = "Help for Design Settings will be displayed here as the settings are selected.";
            // 
            // chkIncludeBYOTournament
            // 
            chkIncludeBYOTournament.CheckAlign = ContentAlignment.MiddleRight;
            chkIncludeBYOTournament.Location = new Point(15, 317);
            chkIncludeBYOTournament.Name = "chkIncludeBYOTournament";
            chkIncludeBYOTournament.Size = new Size(377, 21);
            chkIncludeBYOTournament.TabIndex = 22;
            chkIncludeBYOTournament.Text = "Include BYO in Tournament";
            chkIncludeBYOTournament.TextAlign = ContentAlignment.MiddleRight;
            chkIncludeBYOTournament.UseVisualStyleBackColor = true;
            chkIncludeBYOTournament.Enter += new EventHandler(designSettings_Enter);
            chkIncludeBYOTournament.Leave += new EventHandler(designSettings_Leave);
            // 
            // chkAvoidDominated
            // 
            chkAvoidDominated.CheckAlign = ContentAlignment.MiddleRight;
            chkAvoidDominated.Location = new Point(15, 291);
            chkAvoidDominated.Name = "chkAvoidDominated";
            chkAvoidDominated.Size = new Size(377, 25);
            chkAvoidDominated.TabIndex = 21;
            chkAvoidDominated.Text = "Avoid Dominated Concepts";
            chkAvoidDominated.TextAlign = ContentAlignment.MiddleRight;
            chkAvoidDominated.UseVisualStyleBackColor = true;
            chkAvoidDominated.Enter += new EventHandler(designSettings_Enter);
            chkAvoidDominated.Leave += new EventHandler(designSettings_Leave);
            // 
            // txtNumCalibs
            // 
            txtNumCalibs.Location = new Point(378, 266);
            txtNumCalibs.MaxLength = 2;
            txtNumCalibs.Name = "txtNumCalibs";
            txtNumCalibs.Size = new Size(50, 20);
            txtNumCalibs.TabIndex = 20;
            txtNumCalibs.Text = "0";
            txtNumCalibs.TextAlign = HorizontalAlignment.Right;
            txtNumCalibs.Enter += new EventHandler(designSettings_Enter);
            txtNumCalibs.Leave += new EventHandler(designSettings_Leave);
            // 
            // lblNumCalibs
            // 
            lblNumCalibs.Location = new Point(55, 262);
            lblNumCalibs.Name = "lblNumCalibs";
            lblNumCalibs.Size = new Size(314, 26);
            lblNumCalibs.TabIndex = 19;
            lblNumCalibs.Text = "Number of Calibration Concepts";
            lblNumCalibs.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtNumConceptsPerChoiceTask
            // 
            txtNumConceptsPerChoiceTask.Location = new Point(378, 240);
            txtNumConceptsPerChoiceTask.MaxLength = 1;
            txtNumConceptsPerChoiceTask.Name = "txtNumConceptsPerChoiceTask";
            txtNumConceptsPerChoiceTask.Size = new Size(50, 20);
            txtNumConceptsPerChoiceTask.TabIndex = ComboBoxMaxDrop;
            txtNumConceptsPerChoiceTask.Text = "0";
            txtNumConceptsPerChoiceTask.TextAlign = HorizontalAlignment.Right;
            txtNumConceptsPerChoiceTask.Enter += new EventHandler(designSettings_Enter);
            txtNumConceptsPerChoiceTask.Leave += new EventHandler(designSettings_Leave);
            // 
            // txtNumMustHaves
            // 
            txtNumMustHaves.Location = new Point(378, 185);
            txtNumMustHaves.MaxLength = 3;
            txtNumMustHaves.Name = "txtNumMustHaves";
            txtNumMustHaves.Size = new Size(50, 20);
            txtNumMustHaves.TabIndex = 14;
            txtNumMustHaves.Text = "0";
            txtNumMustHaves.TextAlign = HorizontalAlignment.Right;
            txtNumMustHaves.Enter += new EventHandler(txtNumMustHaves_Enter);
            txtNumMustHaves.Leave += new EventHandler(designSettings_Leave);
            // 
            // lblNumConceptsPerChoiceTask
            // 
            lblNumConceptsPerChoiceTask.Location = new Point(10, 236);
            lblNumConceptsPerChoiceTask.Name = "lblNumConceptsPerChoiceTask";
            lblNumConceptsPerChoiceTask.Size = new Size(359, 26);
            lblNumConceptsPerChoiceTask.TabIndex = 17;
            lblNumConceptsPerChoiceTask.Text = "Number of Concepts per Choice Task";
            lblNumConceptsPerChoiceTask.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblNumMustHaves
            // 
            lblNumMustHaves.Location = new Point(15, 181);
            lblNumMustHaves.Name = "lblNumMustHaves";
            lblNumMustHaves.Size = new Size(354, 26);
            lblNumMustHaves.TabIndex = 13;
            lblNumMustHaves.Text = "Number of Must Haves";
            lblNumMustHaves.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMaxProdsIntoChoiceSets
            // 
            txtMaxProdsIntoChoiceSets.Location = new Point(378, 213);
            txtMaxProdsIntoChoiceSets.MaxLength = 3;
            txtMaxProdsIntoChoiceSets.Name = "txtMaxProdsIntoChoiceSets";
            txtMaxProdsIntoChoiceSets.Size = new Size(50, 20);
            txtMaxProdsIntoChoiceSets.TabIndex = 16;
            txtMaxProdsIntoChoiceSets.Text = "0";
            txtMaxProdsIntoChoiceSets.TextAlign = HorizontalAlignment.Right;
            txtMaxProdsIntoChoiceSets.Enter += new EventHandler(designSettings_Enter);
            txtMaxProdsIntoChoiceSets.Leave += new EventHandler(designSettings_Leave);
            // 
            // lblMaxProdsIntoChoiceSets
            // 
            lblMaxProdsIntoChoiceSets.Location = new Point(7, 201);
            lblMaxProdsIntoChoiceSets.Name = "lblMaxProdsIntoChoiceSets";
            lblMaxProdsIntoChoiceSets.Size = new Size(362, 43);
            lblMaxProdsIntoChoiceSets.TabIndex = 15;
            lblMaxProdsIntoChoiceSets.Text = "Maximum Number of Product Concepts Brought into Choice Tournament";
            lblMaxProdsIntoChoiceSets.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cboDesignMethod
            // 
            cboDesignMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            cboDesignMethod.Location = new Point(378, 129);
            cboDesignMethod.Name = "cboDesignMethod";
            cboDesignMethod.Size = new Size(123, 21);
            cboDesignMethod.TabIndex = 10;
            cboDesignMethod.Enter += new EventHandler(designSettings_Enter);
            cboDesignMethod.Leave += new EventHandler(designSettings_Leave);
            // 
            // lblDesignMethod
            // 
            lblDesignMethod.Location = new Point(21, 125);
            lblDesignMethod.Name = "lblDesignMethod";
            lblDesignMethod.Size = new Size(348, 27);
            lblDesignMethod.TabIndex = 9;
            lblDesignMethod.Text = "BYO-Product Modification Strategy";
            lblDesignMethod.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMaxAttsToVary
            // 
            txtMaxAttsToVary.Location = new Point(378, 105);
            txtMaxAttsToVary.MaxLength = 3;
            txtMaxAttsToVary.Name = "txtMaxAttsToVary";
            txtMaxAttsToVary.Size = new Size(50, 20);
            txtMaxAttsToVary.TabIndex = 8;
            txtMaxAttsToVary.Text = "0";
            txtMaxAttsToVary.TextAlign = HorizontalAlignment.Right;
            txtMaxAttsToVary.Enter += new EventHandler(designSettings_Enter);
            txtMaxAttsToVary.Leave += new EventHandler(designSettings_Leave);
            // 
            // lblMaxAttsToVary
            // 
            lblMaxAttsToVary.Location = new Point(9, 101);
            lblMaxAttsToVary.Name = "lblMaxAttsToVary";
            lblMaxAttsToVary.Size = new Size(360, 26);
            lblMaxAttsToVary.TabIndex = 7;
            lblMaxAttsToVary.Text = "Maximum Attributes to Vary from BYO Selections";
            lblMaxAttsToVary.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMinAttsToVary
            // 
            txtMinAttsToVary.Location = new Point(378, 79);
            txtMinAttsToVary.MaxLength = 3;
            txtMinAttsToVary.Name = "txtMinAttsToVary";
            txtMinAttsToVary.Size = new Size(50, 20);
            txtMinAttsToVary.TabIndex = 6;
            txtMinAttsToVary.Text = "0";
            txtMinAttsToVary.TextAlign = HorizontalAlignment.Right;
            txtMinAttsToVary.Enter += new EventHandler(designSettings_Enter);
            txtMinAttsToVary.Leave += new EventHandler(designSettings_Leave);
            // 
            // lblMinAttsToVary
            // 
            lblMinAttsToVary.Location = new Point(13, 75);
            lblMinAttsToVary.Name = "lblMinAttsToVary";
            lblMinAttsToVary.Size = new Size(356, 26);
            lblMinAttsToVary.TabIndex = 5;
            lblMinAttsToVary.Text = "Minimum Attributes to Vary from BYO Selections";
            lblMinAttsToVary.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtNumConceptsPerScreeningTask
            // 
            txtNumConceptsPerScreeningTask.Location = new Point(378, 53);
            txtNumConceptsPerScreeningTask.MaxLength = 2;
            txtNumConceptsPerScreeningTask.Name = "txtNumConceptsPerScreeningTask";
            txtNumConceptsPerScreeningTask.Size = new Size(50, 20);
            txtNumConceptsPerScreeningTask.TabIndex = 4;
            txtNumConceptsPerScreeningTask.Text = "0";
            txtNumConceptsPerScreeningTask.TextAlign = HorizontalAlignment.Right;
            txtNumConceptsPerScreeningTask.Enter += new EventHandler(designSettings_Enter);
            txtNumConceptsPerScreeningTask.Leave += new EventHandler(designSettings_Leave);
            // 
            // lblNumConceptsPerScreeningTask
            // 
            lblNumConceptsPerScreeningTask.Location = new Point(7, 51);
            lblNumConceptsPerScreeningTask.Name = "lblNumConceptsPerScreeningTask";
            lblNumConceptsPerScreeningTask.Size = new Size(362, 23);
            lblNumConceptsPerScreeningTask.TabIndex = 3;
            lblNumConceptsPerScreeningTask.Text = "Number of Concepts per Screening Task";
            lblNumConceptsPerScreeningTask.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtNumScreeners
            // 
            txtNumScreeners.Location = new Point(378, 27);
            txtNumScreeners.MaxLength = 3;
            txtNumScreeners.Name = "txtNumScreeners";
            txtNumScreeners.Size = new Size(50, 20);
            txtNumScreeners.TabIndex = 1;
            txtNumScreeners.Text = "0";
            txtNumScreeners.TextAlign = HorizontalAlignment.Right;
            txtNumScreeners.Enter += new EventHandler(designSettings_Enter);
            txtNumScreeners.Leave += new EventHandler(designSettings_Leave);
            // 
            // lblNumScreeners
            // 
            lblNumScreeners.Location = new Point(3, 23);
            lblNumScreeners.Name = "lblNumScreeners";
            lblNumScreeners.Size = new Size(366, 26);
            lblNumScreeners.TabIndex = 0;
            lblNumScreeners.Text = "Number of Screening Tasks";
            lblNumScreeners.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _tabSettings_Tab3
            // 
            _tabSettings_Tab3.Controls.Add(ctlProhibitions);
            _tabSettings_Tab3.Location = new Point(4, 22);
            _tabSettings_Tab3.Name = "_tabSettings_Tab3";
            _tabSettings_Tab3.Size = new Size(842, 474);
            _tabSettings_Tab3.TabIndex = 2;
            _tabSettings_Tab3.Text = "Prohibitions";
            // 
            // ctlProhibitions
            // 
            ctlProhibitions.Dock = DockStyle.Fill;
            ctlProhibitions.Location = new Point(0, 0);
            ctlProhibitions.Name = "ctlProhibitions";
            ctlProhibitions.Size = new Size(842, 474);
            ctlProhibitions.TabIndex = 0;
            // 
            // _tabSettings_Tab2
            // 
            _tabSettings_Tab2.Controls.Add(fraPrice);
            _tabSettings_Tab2.Controls.Add(fraPriceLevelPrices);
            _tabSettings_Tab2.Controls.Add(fraPriceDisplay);
            _tabSettings_Tab2.Controls.Add(fraPriceUnacceptables);
            _tabSettings_Tab2.Controls.Add(lblPricingNote);
            _tabSettings_Tab2.Location = new Point(4, 22);
            _tabSettings_Tab2.Name = "_tabSettings_Tab2";
            _tabSettings_Tab2.Size = new Size(842, 474);
            _tabSettings_Tab2.TabIndex = 1;
            _tabSettings_Tab2.Text = "Pricing";
            // 
            // fraPrice
            // 
            fraPrice.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            fraPrice.Controls.Add(ctlBasePrice);
            fraPrice.Controls.Add(ctlPriceVariationAbove);
            fraPrice.Controls.Add(ctlPriceRounding);
            fraPrice.Controls.Add(ctlPriceVariationBelow);
            fraPrice.Controls.Add(ctlAddToRounded);
            fraPrice.Controls.Add(lblBasePrice);
            fraPrice.Controls.Add(lblPriceVariationAbove);
            fraPrice.Controls.Add(lblPriceRounding);
            fraPrice.Controls.Add(lblPriceVariationBelow);
            fraPrice.Controls.Add(lblPercentAbove);
            fraPrice.Controls.Add(lblPercentBelow);
            fraPrice.Controls.Add(lblAdd);
            fraPrice.Controls.Add(lblToRoundedPrice);
            fraPrice.Location = new Point(3, 240);
            fraPrice.Name = "fraPrice";
            fraPrice.Size = new Size(323, 231);
            fraPrice.TabIndex = 2;
            fraPrice.TabStop = false;
            fraPrice.Text = "Price";
            // 
            // ctlBasePrice
            // 
            ctlBasePrice.AllowDecimal = false;
            ctlBasePrice.AllowEmpty = false;
            ctlBasePrice.AllowNegative = true;
            ctlBasePrice.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlBasePrice.HtmlToolbar = false;
            ctlBasePrice.Location = new Point(124, 16);
            ctlBasePrice.Name = "ctlBasePrice";
            ctlBasePrice.Numeric = false;
            ctlBasePrice.Size = new Size(177, 22);
            ctlBasePrice.TabIndex = 0;
            // 
            // ctlPriceVariationAbove
            // 
            ctlPriceVariationAbove.AllowDecimal = false;
            ctlPriceVariationAbove.AllowEmpty = false;
            ctlPriceVariationAbove.AllowNegative = true;
            ctlPriceVariationAbove.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlPriceVariationAbove.HtmlToolbar = false;
            ctlPriceVariationAbove.Location = new Point(124, 52);
            ctlPriceVariationAbove.Name = "ctlPriceVariationAbove";
            ctlPriceVariationAbove.Numeric = false;
            ctlPriceVariationAbove.Size = new Size(71, 22);
            ctlPriceVariationAbove.TabIndex = 1;
            // 
            // ctlPriceRounding
            // 
            ctlPriceRounding.AllowDecimal = false;
            ctlPriceRounding.AllowEmpty = false;
            ctlPriceRounding.AllowNegative = true;
            ctlPriceRounding.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlPriceRounding.HtmlToolbar = false;
            ctlPriceRounding.Location = new Point(124, 126);
            ctlPriceRounding.Name = "ctlPriceRounding";
            ctlPriceRounding.Numeric = false;
            ctlPriceRounding.Size = new Size(89, 22);
            ctlPriceRounding.TabIndex = 3;
            // 
            // ctlPriceVariationBelow
            // 
            ctlPriceVariationBelow.AllowDecimal = false;
            ctlPriceVariationBelow.AllowEmpty = false;
            ctlPriceVariationBelow.AllowNegative = true;
            ctlPriceVariationBelow.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlPriceVariationBelow.HtmlToolbar = false;
            ctlPriceVariationBelow.Location = new Point(124, 91);
            ctlPriceVariationBelow.Name = "ctlPriceVariationBelow";
            ctlPriceVariationBelow.Numeric = false;
            ctlPriceVariationBelow.Size = new Size(71, 22);
            ctlPriceVariationBelow.TabIndex = 2;
            // 
            // ctlAddToRounded
            // 
            ctlAddToRounded.AllowDecimal = false;
            ctlAddToRounded.AllowEmpty = false;
            ctlAddToRounded.AllowNegative = true;
            ctlAddToRounded.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlAddToRounded.HtmlToolbar = false;
            ctlAddToRounded.Location = new Point(124, 164);
            ctlAddToRounded.Name = "ctlAddToRounded";
            ctlAddToRounded.Numeric = false;
            ctlAddToRounded.Size = new Size(89, 22);
            ctlAddToRounded.TabIndex = 4;
            // 
            // lblBasePrice
            // 
            lblBasePrice.Location = new Point(9, 16);
            lblBasePrice.Name = "lblBasePrice";
            lblBasePrice.Size = new Size(113, 25);
            lblBasePrice.TabIndex = 0;
            lblBasePrice.Text = "Base Price";
            lblBasePrice.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPriceVariationAbove
            // 
            lblPriceVariationAbove.Location = new Point(12, 44);
            lblPriceVariationAbove.Name = "lblPriceVariationAbove";
            lblPriceVariationAbove.Size = new Size(112, 43);
            lblPriceVariationAbove.TabIndex = 2;
            lblPriceVariationAbove.Text = "Vary prices from ";
            lblPriceVariationAbove.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPriceRounding
            // 
            lblPriceRounding.Location = new Point(15, 114);
            lblPriceRounding.Name = "lblPriceRounding";
            lblPriceRounding.Size = new Size(107, 50);
            lblPriceRounding.TabIndex = 8;
            lblPriceRounding.Text = "Round to Nearest";
            lblPriceRounding.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPriceVariationBelow
            // 
            lblPriceVariationBelow.Location = new Point(82, 97);
            lblPriceVariationBelow.Name = "lblPriceVariationBelow";
            lblPriceVariationBelow.Size = new Size(33, 17);
            lblPriceVariationBelow.TabIndex = 5;
            lblPriceVariationBelow.Text = "to";
            lblPriceVariationBelow.TextAlign = ContentAlignment.TopRight;
            // 
            // lblPercentAbove
            // 
            lblPercentAbove.Location = new Point(195, 42);
            lblPercentAbove.Name = "lblPercentAbove";
            lblPercentAbove.Size = new Size(122, 46);
            lblPercentAbove.TabIndex = 4;
            lblPercentAbove.Text = "% above summed price";
            lblPercentAbove.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblPercentBelow
            // 
            lblPercentBelow.Location = new Point(195, 86);
            lblPercentBelow.Name = "lblPercentBelow";
            lblPercentBelow.Size = new Size(122, 37);
            lblPercentBelow.TabIndex = 7;
            lblPercentBelow.Text = "% below summed price";
            lblPercentBelow.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblAdd
            // 
            lblAdd.Location = new Point(49, 170);
            lblAdd.Name = "lblAdd";
            lblAdd.Size = new Size(73, 17);
            lblAdd.TabIndex = 10;
            lblAdd.Text = "Add";
            lblAdd.TextAlign = ContentAlignment.TopRight;
            // 
            // lblToRoundedPrice
            // 
            lblToRoundedPrice.Location = new Point(214, 146);
            lblToRoundedPrice.Name = "lblToRoundedPrice";
            lblToRoundedPrice.Size = new Size(103, 58);
            lblToRoundedPrice.TabIndex = 12;
            lblToRoundedPrice.Text = "to rounded price";
            lblToRoundedPrice.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // fraPriceLevelPrices
            // 
            fraPriceLevelPrices.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fraPriceLevelPrices.Controls.Add(dgvLevelPrices);
            fraPriceLevelPrices.Controls.Add(cboLevelPrices);
            fraPriceLevelPrices.Controls.Add(cmdPriceAdjustments);
            fraPriceLevelPrices.Controls.Add(cmdEditLevelPricesText);
            fraPriceLevelPrices.Controls.Add(lblLevelPricesAtt);
            fraPriceLevelPrices.Location = new Point(3, 3);
            fraPriceLevelPrices.Name = "fraPriceLevelPrices";
            fraPriceLevelPrices.Size = new Size(836, 231);
            fraPriceLevelPrices.TabIndex = 1;
            fraPriceLevelPrices.TabStop = false;
            fraPriceLevelPrices.Text = "Level Prices";
            // 
            // dgvLevelPrices
            // 
            dgvLevelPrices.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvLevelPrices.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvLevelPrices.Location = new Point(11, 47);
            dgvLevelPrices.Name = "dgvLevelPrices";
            dgvLevelPrices.Size = new Size(780, 172);
            dgvLevelPrices.TabIndex = 2;
            dgvLevelPrices.KeyDown += new KeyEventHandler(dgvLevelPrices_KeyDown);
            // 
            // cboLevelPrices
            // 
            cboLevelPrices.DropDownStyle = ComboBoxStyle.DropDownList;
            cboLevelPrices.FormattingEnabled = true;
            cboLevelPrices.Location = new Point(104, 19);
            cboLevelPrices.Name = "cboLevelPrices";
            cboLevelPrices.Size = new Size(248, 21);
            cboLevelPrices.TabIndex = 0;
            cboLevelPrices.SelectedIndexChanged += new EventHandler(cboLevelPrices_SelectedIndexChanged);
            // 
            // cmdPriceAdjustments
            // 
            cmdPriceAdjustments.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdPriceAdjustments.Location = new Point(621, 16);
            cmdPriceAdjustments.Name = "cmdPriceAdjustments";
            cmdPriceAdjustments.Size = new Size(169, 25);
            cmdPriceAdjustments.TabIndex = 1;
            cmdPriceAdjustments.Text = "Price Adjustments...";
            cmdPriceAdjustments.UseVisualStyleBackColor = true;
            cmdPriceAdjustments.Click += new EventHandler(cmdPriceAdjustments_Click);
            // 
            // lblLevelPricesAtt
            // 
            lblLevelPricesAtt.Location = new Point(17, 22);
            lblLevelPricesAtt.Name = "lblLevelPricesAtt";
            lblLevelPricesAtt.Size = new Size(81, 17);
            lblLevelPricesAtt.TabIndex = 0;
            lblLevelPricesAtt.Text = "Attribute";
            lblLevelPricesAtt.TextAlign = ContentAlignment.TopRight;
            // 
            // fraPriceDisplay
            // 
            fraPriceDisplay.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            fraPriceDisplay.Controls.Add(cboCurrencySymbolPosition);
            fraPriceDisplay.Controls.Add(chkShowDecimals);
            fraPriceDisplay.Controls.Add(ctlCurrencySymbol);
            fraPriceDisplay.Controls.Add(ctlThousandsSeparator);
            fraPriceDisplay.Controls.Add(ctlDecimalSeparator);
            fraPriceDisplay.Controls.Add(ctlNumDecimals);
            fraPriceDisplay.Controls.Add(lblCurrencySymbol);
            fraPriceDisplay.Controls.Add(lblThousandsSeparator);
            fraPriceDisplay.Controls.Add(lblCurrencySymbolPosition);
            fraPriceDisplay.Controls.Add(lblDecimalSeparator);
            fraPriceDisplay.Controls.Add(lblNumDecimals);
            fraPriceDisplay.Location = new Point(332, 240);
            fraPriceDisplay.Name = "fraPriceDisplay";
            fraPriceDisplay.Size = new Size(292, 231);
            fraPriceDisplay.TabIndex = 3;
            fraPriceDisplay.TabStop = false;
            fraPriceDisplay.Text = "Display";
            // 
            // cboCurrencySymbolPosition
            // 
            cboCurrencySymbolPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCurrencySymbolPosition.Location = new Point(167, 53);
            cboCurrencySymbolPosition.Name = "cboCurrencySymbolPosition";
            cboCurrencySymbolPosition.Size = new Size(81, 21);
            cboCurrencySymbolPosition.TabIndex = 1;
            // 
            // chkShowDecimals
            // 
            chkShowDecimals.Location = new Point(13, 113);
            chkShowDecimals.Name = "chkShowDecimals";
            chkShowDecimals.Size = new Size(169, 32);
            chkShowDecimals.TabIndex = 3;
            chkShowDecimals.Text = "Show Decimals";
            chkShowDecimals.UseVisualStyleBackColor = true;
            chkShowDecimals.CheckStateChanged += new EventHandler(chkShowDecimals_CheckStateChanged);
            // 
            // ctlCurrencySymbol
            // 
            ctlCurrencySymbol.AllowDecimal = false;
            ctlCurrencySymbol.AllowEmpty = false;
            ctlCurrencySymbol.AllowNegative = true;
            ctlCurrencySymbol.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlCurrencySymbol.HtmlToolbar = false;
            ctlCurrencySymbol.Location = new Point(167, 16);
            ctlCurrencySymbol.Name = "ctlCurrencySymbol";
            ctlCurrencySymbol.Numeric = false;
            ctlCurrencySymbol.Size = new Size(81, 22);
            ctlCurrencySymbol.TabIndex = 0;
            // 
            // ctlThousandsSeparator
            // 
            ctlThousandsSeparator.AllowDecimal = false;
            ctlThousandsSeparator.AllowEmpty = false;
            ctlThousandsSeparator.AllowNegative = true;
            ctlThousandsSeparator.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlThousandsSeparator.HtmlToolbar = false;
            ctlThousandsSeparator.Location = new Point(167, 80);
            ctlThousandsSeparator.Name = "ctlThousandsSeparator";
            ctlThousandsSeparator.Numeric = false;
            ctlThousandsSeparator.Size = new Size(81, 22);
            ctlThousandsSeparator.TabIndex = 2;
            // 
            // ctlDecimalSeparator
            // 
            ctlDecimalSeparator.AllowDecimal = false;
            ctlDecimalSeparator.AllowEmpty = false;
            ctlDecimalSeparator.AllowNegative = true;
            ctlDecimalSeparator.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlDecimalSeparator.HtmlToolbar = false;
            ctlDecimalSeparator.Location = new Point(167, 148);
            ctlDecimalSeparator.Name = "ctlDecimalSeparator";
            ctlDecimalSeparator.Numeric = false;
            ctlDecimalSeparator.Size = new Size(81, 22);
            ctlDecimalSeparator.TabIndex = 4;
            // 
            // ctlNumDecimals
            // 
            ctlNumDecimals.AllowDecimal = false;
            ctlNumDecimals.AllowEmpty = false;
            ctlNumDecimals.AllowNegative = true;
            ctlNumDecimals.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlNumDecimals.HtmlToolbar = false;
            ctlNumDecimals.Location = new Point(167, 178);
            ctlNumDecimals.Name = "ctlNumDecimals";
            ctlNumDecimals.Numeric = false;
            ctlNumDecimals.Size = new Size(81, 22);
            ctlNumDecimals.TabIndex = 5;
            // 
            // lblCurrencySymbol
            // 
            lblCurrencySymbol.Location = new Point(6, 22);
            lblCurrencySymbol.Name = "lblCurrencySymbol";
            lblCurrencySymbol.Size = new Size(158, 17);
            lblCurrencySymbol.TabIndex = 0;
            lblCurrencySymbol.Text = "Currency Symbol";
            lblCurrencySymbol.TextAlign = ContentAlignment.TopRight;
            // 
            // lblThousandsSeparator
            // 
            lblThousandsSeparator.Location = new Point(9, 86);
            lblThousandsSeparator.Name = "lblThousandsSeparator";
            lblThousandsSeparator.Size = new Size(155, 17);
            lblThousandsSeparator.TabIndex = 4;
            lblThousandsSeparator.Text = "Thousands Separator";
            lblThousandsSeparator.TextAlign = ContentAlignment.TopRight;
            // 
            // lblCurrencySymbolPosition
            // 
            lblCurrencySymbolPosition.Location = new Point(6, 55);
            lblCurrencySymbolPosition.Name = "lblCurrencySymbolPosition";
            lblCurrencySymbolPosition.Size = new Size(158, 17);
            lblCurrencySymbolPosition.TabIndex = 2;
            lblCurrencySymbolPosition.Text = "Show Currency Symbol";
            lblCurrencySymbolPosition.TextAlign = ContentAlignment.TopRight;
            // 
            // lblDecimalSeparator
            // 
            lblDecimalSeparator.Location = new Point(9, 154);
            lblDecimalSeparator.Name = "lblDecimalSeparator";
            lblDecimalSeparator.Size = new Size(155, 17);
            lblDecimalSeparator.TabIndex = 7;
            lblDecimalSeparator.Text = "Decimal Separator";
            lblDecimalSeparator.TextAlign = ContentAlignment.TopRight;
            // 
            // lblNumDecimals
            // 
            lblNumDecimals.Location = new Point(9, 186);
            lblNumDecimals.Name = "lblNumDecimals";
            lblNumDecimals.Size = new Size(155, 17);
            lblNumDecimals.TabIndex = 9;
            lblNumDecimals.Text = "Number of Decimals";
            lblNumDecimals.TextAlign = ContentAlignment.TopRight;
            // 
            // fraPriceUnacceptables
            // 
            fraPriceUnacceptables.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fraPriceUnacceptables.Controls.Add(chkUsePriceInUnacceptables);
            fraPriceUnacceptables.Controls.Add(ctlPriceUnacceptableBegin);
            fraPriceUnacceptables.Controls.Add(ctlPriceUnacceptableLabel);
            fraPriceUnacceptables.Controls.Add(lblPriceUnacceptableBegin);
            fraPriceUnacceptables.Controls.Add(lblPriceUnacceptableLabel);
            fraPriceUnacceptables.Location = new Point(630, 240);
            fraPriceUnacceptables.Name = "fraPriceUnacceptables";
            fraPriceUnacceptables.Size = new Size(209, 231);
            fraPriceUnacceptables.TabIndex = 4;
            fraPriceUnacceptables.TabStop = false;
            fraPriceUnacceptables.Text = "Unacceptables";
            // 
            // chkUsePriceInUnacceptables
            // 
            chkUsePriceInUnacceptables.Location = new Point(12, 16);
            chkUsePriceInUnacceptables.Name = "chkUsePriceInUnacceptables";
            chkUsePriceInUnacceptables.Size = new Size(178, 42);
            chkUsePriceInUnacceptables.TabIndex = 0;
            chkUsePriceInUnacceptables.Text = "Use Price in Unacceptables";
            chkUsePriceInUnacceptables.UseVisualStyleBackColor = true;
            chkUsePriceInUnacceptables.CheckStateChanged += new EventHandler(chkUsePriceInUnacceptables_CheckStateChanged);
            // 
            // ctlPriceUnacceptableBegin
            // 
            ctlPriceUnacceptableBegin.Location = new Point(162, 64);
            ctlPriceUnacceptableBegin.Name = "ctlPriceUnacceptableBegin";
            ctlPriceUnacceptableBegin.Size = new Size(25, 20);
            ctlPriceUnacceptableBegin.TabIndex = 1;
            ctlPriceUnacceptableBegin.Text = "0";
            ctlPriceUnacceptableBegin.TextAlign = HorizontalAlignment.Right;
            // 
            // ctlPriceUnacceptableLabel
            // 
            ctlPriceUnacceptableLabel.AllowDecimal = false;
            ctlPriceUnacceptableLabel.AllowEmpty = false;
            ctlPriceUnacceptableLabel.AllowNegative = true;
            ctlPriceUnacceptableLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ctlPriceUnacceptableLabel.HtmlToolbar = false;
            ctlPriceUnacceptableLabel.Location = new Point(54, 96);
            ctlPriceUnacceptableLabel.Name = "ctlPriceUnacceptableLabel";
            ctlPriceUnacceptableLabel.Numeric = false;
            ctlPriceUnacceptableLabel.Size = new Size(133, 22);
            ctlPriceUnacceptableLabel.TabIndex = 2;
            // 
            // lblPriceUnacceptableBegin
            // 
            lblPriceUnacceptableBegin.Location = new Point(9, 55);
            lblPriceUnacceptableBegin.Name = "lblPriceUnacceptableBegin";
            lblPriceUnacceptableBegin.Size = new Size(147, 36);
            lblPriceUnacceptableBegin.TabIndex = 1;
            lblPriceUnacceptableBegin.Text = "Begin on Unacceptable #";
            lblPriceUnacceptableBegin.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPriceUnacceptableLabel
            // 
            lblPriceUnacceptableLabel.Location = new Point(6, 104);
            lblPriceUnacceptableLabel.Name = "lblPriceUnacceptableLabel";
            lblPriceUnacceptableLabel.Size = new Size(46, 17);
            lblPriceUnacceptableLabel.TabIndex = 3;
            lblPriceUnacceptableLabel.Text = "Label";
            lblPriceUnacceptableLabel.TextAlign = ContentAlignment.TopRight;
            // 
            // lblPricingNote
            // 
            lblPricingNote.Location = new Point(26, 10);
            lblPricingNote.Name = "lblPricingNote";
            lblPricingNote.Size = new Size(699, 17);
            lblPricingNote.TabIndex = 0;
            lblPricingNote.Text = "Note: To use Summed (Component-Based) Pricing, select an attribute as the \"<Summed Pricing Attribute>\" on the Attributes tab";
            // 
            // _tabSettings_Tab1
            // 
            _tabSettings_Tab1.Controls.Add(_attributesTableLayoutPanel);
            _tabSettings_Tab1.Location = new Point(4, 22);
            _tabSettings_Tab1.Name = "_tabSettings_Tab1";
            _tabSettings_Tab1.Size = new Size(842, 474);
            _tabSettings_Tab1.TabIndex = 0;
            _tabSettings_Tab1.Text = "Attributes";
            // 
            // _attributesTableLayoutPanel
            // 
            _attributesTableLayoutPanel.ColumnCount = 2;
            _attributesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _attributesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _attributesTableLayoutPanel.Controls.Add(lblAttributeList, 0, 0);
            _attributesTableLayoutPanel.Controls.Add(dgvAttributes, 0, 1);
            _attributesTableLayoutPanel.Controls.Add(cboAttributeList, 1, 0);
            _attributesTableLayoutPanel.Controls.Add(_altSpecRulesButton, 0, 2);
            _attributesTableLayoutPanel.Dock = DockStyle.Fill;
            _attributesTableLayoutPanel.Location = new Point(0, 0);
            _attributesTableLayoutPanel.Name = "_attributesTableLayoutPanel";
            _attributesTableLayoutPanel.RowCount = 3;
            _attributesTableLayoutPanel.RowStyles.Add(new RowStyle());
            _attributesTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _attributesTableLayoutPanel.RowStyles.Add(new RowStyle());
            _attributesTableLayoutPanel.Size = new Size(842, 474);
            _attributesTableLayoutPanel.TabIndex = 3;
            // 
            // lblAttributeList
            // 
            lblAttributeList.Dock = DockStyle.Right;
            lblAttributeList.Location = new Point(3, 0);
            lblAttributeList.Name = "lblAttributeList";
            lblAttributeList.Size = new Size(127, 27);
            lblAttributeList.TabIndex = 0;
            lblAttributeList.Text = "List of Attributes";
            lblAttributeList.TextAlign = ContentAlignment.MiddleRight;
            // 
            // dgvAttributes
            // 
            dgvAttributes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _attributesTableLayoutPanel.SetColumnSpan(dgvAttributes, 2);
            dgvAttributes.Dock = DockStyle.Fill;
            dgvAttributes.Location = new Point(3, 32);
            dgvAttributes.Margin = new Padding(3, 5, 3, 5);
            dgvAttributes.Name = "dgvAttributes";
            dgvAttributes.Size = new Size(836, 406);
            dgvAttributes.TabIndex = 2;
            dgvAttributes.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvAttributes_EditingControlShowing);
            dgvAttributes.MouseClick += new MouseEventHandler(dgvAttributes_MouseClick);
            // 
            // cboAttributeList
            // 
            cboAttributeList.DrawMode = DrawMode.OwnerDrawFixed;
            cboAttributeList.DropDownStyle = ComboBoxStyle.DropDownList;
            cboAttributeList.FormattingEnabled = true;
            cboAttributeList.ImageList = null;
            cboAttributeList.Location = new Point(136, 3);
            cboAttributeList.Name = "cboAttributeList";
            cboAttributeList.Size = new Size(253, 21);
            cboAttributeList.TabIndex = 1;
            cboAttributeList.SelectedIndexChanged += new EventHandler(cboAttributeList_SelectedIndexChanged);
            // 
            // _altSpecRulesButton
            // 
            _altSpecRulesButton.AutoSize = true;
            _attributesTableLayoutPanel.SetColumnSpan(_altSpecRulesButton, 2);
            _altSpecRulesButton.Location = new Point(3, 446);
            _altSpecRulesButton.Name = "_altSpecRulesButton";
            _altSpecRulesButton.Size = new Size(147, 25);
            _altSpecRulesButton.TabIndex = 2;
            _altSpecRulesButton.Text = "Alternative-Specific Rules...";
            _altSpecRulesButton.UseVisualStyleBackColor = true;
            _altSpecRulesButton.Click += new EventHandler(AltSpecRulesButton_Click);
            // 
            // _attributesContextMenuStrip
            // 
            _attributesContextMenuStrip.ImageScalingSize = new Size(28, 28);
            _attributesContextMenuStrip.Name = "mnuAttributes";
            _attributesContextMenuStrip.Size = new Size(61, 4);
            // 
            // _tabSettings
            // 
            _tabSettings.Controls.Add(_tabSettings_Tab1);
            _tabSettings.Controls.Add(_tabSettings_Tab2);
            _tabSettings.Controls.Add(_tabSettings_Tab3);
            _tabSettings.Controls.Add(_tabSettings_Tab4);
            _tabSettings.Controls.Add(_tabSettings_Tab5);
            _tabSettings.Controls.Add(_tabSettings_Tab6);
            _tabSettings.Controls.Add(tabPage2);
            _tabSettings.Dock = DockStyle.Fill;
            _tabSettings.Location = new Point(0, 0);
            _tabSettings.Name = "_tabSettings";
            _tabSettings.SelectedIndex = 0;
            _tabSettings.Size = new Size(850, 500);
            _tabSettings.TabIndex = 0;
            _tabSettings.SelectedIndexChanged += new EventHandler(tabSettings_SelectedIndexChanged);
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(mergedRowsControl);
            tabPage2.Location = new Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(842, 474);
            tabPage2.TabIndex = 9;
            tabPage2.Text = "Merged Rows";
            // 
            // mergedRowsControl
            // 
            mergedRowsControl.Dock = DockStyle.Fill;
            mergedRowsControl.Location = new Point(3, 3);
            mergedRowsControl.Name = "mergedRowsControl";
            mergedRowsControl.Size = new Size(836, 468);
            mergedRowsControl.TabIndex = 0;
            // 
            // colHeadPrimary
            // 
            colHeadPrimary.Text = "Primary Attribute";
            colHeadPrimary.Width = 135;
            // 
            // colHeadConditional
            // 
            colHeadConditional.Text = "Conditional Attributes";
            colHeadConditional.Width = 620;
            // 
            // _prohibitionIconImageList
            // 
            _prohibitionIconImageList.ImageStream = (ImageListStreamer)resources.GetObject("_prohibitionIconImageList.ImageStream");
            _prohibitionIconImageList.Tag = "_prohibitIcon";
            _prohibitionIconImageList.TransparentColor = Color.Transparent;
            _prohibitionIconImageList.Images.SetKeyName(0, "red_dot");
            // 
            // AcbcExerciseSettingsView
            // 
            Controls.Add(_tabSettings);
            Name = "AcbcExerciseSettingsView";
            Size = new Size(850, 500);
            _tabSettings_Tab6.ResumeLayout(false);
            fraCondDisplaySettings.ResumeLayout(false);
            fraCondDisplayAfterByo.ResumeLayout(false);
            fraCondDisplayByo.ResumeLayout(false);
            fraCondDisplayByo.PerformLayout();
            fraCondDisplay.ResumeLayout(false);
            _tabSettings_Tab5.ResumeLayout(false);
            fraAttributeLabels.ResumeLayout(false);
            fraAttributeLabels.PerformLayout();
            fraAlternatingColors.ResumeLayout(false);
            fraAlternatingColors.PerformLayout();
            _tabSettings_Tab4.ResumeLayout(false);
            groupTestDesign.ResumeLayout(false);
            groupTestDesign.PerformLayout();
            groupDesignSettings.ResumeLayout(false);
            groupDesignSettings.PerformLayout();
            _tabSettings_Tab3.ResumeLayout(false);
            _tabSettings_Tab2.ResumeLayout(false);
            fraPrice.ResumeLayout(false);
            fraPriceLevelPrices.ResumeLayout(false);
            ((ISupportInitialize)dgvLevelPrices).EndInit();
            fraPriceDisplay.ResumeLayout(false);
            fraPriceUnacceptables.ResumeLayout(false);
            fraPriceUnacceptables.PerformLayout();
            _tabSettings_Tab1.ResumeLayout(false);
            _attributesTableLayoutPanel.ResumeLayout(false);
            _attributesTableLayoutPanel.PerformLayout();
            ((ISupportInitialize)dgvAttributes).EndInit();
            _tabSettings.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
