using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
	partial class EditGridVariableForm : System.Windows.Forms.Form {
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.SyntaxEditor.Document document5 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document2 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document3 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document4 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.Document document6 = new ActiproSoftware.SyntaxEditor.Document();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdEditInputLabel = new System.Windows.Forms.Button();
			this.cmdEditListItem = new System.Windows.Forms.Button();
			this.txtErrorString = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.fraInputLabel = new System.Windows.Forms.GroupBox();
			this.txtInputLabel = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.cboInputLabelPos = new System.Windows.Forms.ComboBox();
			this._lblInputLabelPos_1 = new System.Windows.Forms.Label();
			this._lblInputLabelPos_0 = new System.Windows.Forms.Label();
			this.fraCellTextAlign = new System.Windows.Forms.GroupBox();
			this.cboCellTextVAlign = new System.Windows.Forms.ComboBox();
			this.cboCellTextAlign = new System.Windows.Forms.ComboBox();
			this.lblCellTextVAlign = new System.Windows.Forms.Label();
			this.lblCellTextAlign = new System.Windows.Forms.Label();
			this.fraListItem = new System.Windows.Forms.GroupBox();
			this.txtLabel = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.lblLabel = new System.Windows.Forms.Label();
			this.txtListItem = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.lblInstructions = new System.Windows.Forms.Label();
			this.fraVarType = new System.Windows.Forms.GroupBox();
			this.cboVarType = new System.Windows.Forms.ComboBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.lblErrorString = new System.Windows.Forms.Label();
			this.lblEnterTwiceHint = new System.Windows.Forms.Label();
			this.imgErrorStringTip = new System.Windows.Forms.PictureBox();
			this.multiPanel1 = new BRASATEC.Desktop.WinForms.Core.MultiPanel();
			this.panelNumeric = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
			this.fraNumeric = new System.Windows.Forms.GroupBox();
			this.txtNAValue = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this.lblNAValue = new System.Windows.Forms.Label();
			this.cmdNumAdvanced = new System.Windows.Forms.Button();
			this.txtMaxValue = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this.txtMinValue = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this.chkAllowDecimals = new System.Windows.Forms.CheckBox();
			this.chkNumericRequireResponse = new System.Windows.Forms.CheckBox();
			this.lblMaxValue = new System.Windows.Forms.Label();
			this.lblMinValue = new System.Windows.Forms.Label();
			this.panelOpenEnd = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
			this.fraOpenEnd = new System.Windows.Forms.GroupBox();
			this.chkOERequireResponse = new System.Windows.Forms.CheckBox();
			this.chkOEMultiLine = new System.Windows.Forms.CheckBox();
			this.ctlOEWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.ctlOEHeight = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.ctlOEMaxChars = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.ctlOEMinChars = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.lblOEMinChars = new System.Windows.Forms.Label();
			this.lblOEMaxChars = new System.Windows.Forms.Label();
			this.lblOEWidth = new System.Windows.Forms.Label();
			this.lblOEHeight = new System.Windows.Forms.Label();
			this.panelSelect = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
			this.fraSelect = new System.Windows.Forms.GroupBox();
			this.fraSelectFormat = new System.Windows.Forms.GroupBox();
			this.optComboSelect = new System.Windows.Forms.RadioButton();
			this.optCheckSelect = new System.Windows.Forms.RadioButton();
			this.optRadioSelect = new System.Windows.Forms.RadioButton();
			this.fraCheckBoxSettings = new System.Windows.Forms.GroupBox();
			this.txtMaxChecks = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this.txtMinChecks = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this.optCheckRange = new System.Windows.Forms.RadioButton();
			this.optCheckNoRange = new System.Windows.Forms.RadioButton();
			this.lblMaxChecks = new System.Windows.Forms.Label();
			this.lblMinChecks = new System.Windows.Forms.Label();
			this.fraComboBoxSettings = new System.Windows.Forms.GroupBox();
			this.txtComboDefaultText = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.chkRandomizeComboOpts = new System.Windows.Forms.CheckBox();
			this.cmdSpecifyResponseOptions = new System.Windows.Forms.Button();
			this.txtNumResponseOptions = new System.Windows.Forms.TextBox();
			this.chkRejectDefault = new System.Windows.Forms.CheckBox();
			this.lblComboDefaultText = new System.Windows.Forms.Label();
			this.lblNumResponseOptions = new System.Windows.Forms.Label();
			this.fraRadioButtonSettings = new System.Windows.Forms.GroupBox();
			this.chkRadioRequireResponse = new System.Windows.Forms.CheckBox();
			this.panelRank = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
			this.fraRank = new System.Windows.Forms.GroupBox();
			this.fraNumResps = new System.Windows.Forms.GroupBox();
			this.txtMinRankNumItems = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this.lblMaxRankNumItems = new System.Windows.Forms.Label();
			this.lblMinRankNumItems = new System.Windows.Forms.Label();
			this.txtMaxRankNumItems = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this.optRankSomeItems = new System.Windows.Forms.RadioButton();
			this.optRankAllItems = new System.Windows.Forms.RadioButton();
			this.fraRankComboBoxSettings = new System.Windows.Forms.GroupBox();
			this.txtRankDefaultText = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.chkRankRandRespOpts = new System.Windows.Forms.CheckBox();
			this.cmdRankSpecifyResps = new System.Windows.Forms.Button();
			this.txtRankNumRespOpts = new System.Windows.Forms.TextBox();
			this.lblRankDefaultText = new System.Windows.Forms.Label();
			this.lblRankNumRespOpts = new System.Windows.Forms.Label();
			this.fraRankFormat = new System.Windows.Forms.GroupBox();
			this.optRankNumeric = new System.Windows.Forms.RadioButton();
			this.optRankComboBox = new System.Windows.Forms.RadioButton();
			this.chkRankRequire = new System.Windows.Forms.CheckBox();
			this.panelConstSum = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
			this.fraConstSum = new System.Windows.Forms.GroupBox();
			this.txtConstSumTotal = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this.cmdConstSumAdvanced = new System.Windows.Forms.Button();
			this.chkConstSumRequire = new System.Windows.Forms.CheckBox();
			this.fraConstSumNumericSettings = new System.Windows.Forms.GroupBox();
			this.chkConstSumNumericAllowDecimal = new System.Windows.Forms.CheckBox();
			this.chkConstSumNumericRequireZero = new System.Windows.Forms.CheckBox();
			this.lblConstSumTotal = new System.Windows.Forms.Label();
			this.fraInputLabel.SuspendLayout();
			this.fraCellTextAlign.SuspendLayout();
			this.fraListItem.SuspendLayout();
			this.fraVarType.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgErrorStringTip)).BeginInit();
			this.multiPanel1.SuspendLayout();
			this.panelNumeric.SuspendLayout();
			this.fraNumeric.SuspendLayout();
			this.panelOpenEnd.SuspendLayout();
			this.fraOpenEnd.SuspendLayout();
			this.panelSelect.SuspendLayout();
			this.fraSelect.SuspendLayout();
			this.fraSelectFormat.SuspendLayout();
			this.fraCheckBoxSettings.SuspendLayout();
			this.fraComboBoxSettings.SuspendLayout();
			this.fraRadioButtonSettings.SuspendLayout();
			this.panelRank.SuspendLayout();
			this.fraRank.SuspendLayout();
			this.fraNumResps.SuspendLayout();
			this.fraRankComboBoxSettings.SuspendLayout();
			this.fraRankFormat.SuspendLayout();
			this.panelConstSum.SuspendLayout();
			this.fraConstSum.SuspendLayout();
			this.fraConstSumNumericSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdEditInputLabel
			// 
			this.cmdEditInputLabel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEditInputLabel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEditInputLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdEditInputLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEditInputLabel.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
			this.cmdEditInputLabel.Location = new System.Drawing.Point(208, 21);
			this.cmdEditInputLabel.Name = "cmdEditInputLabel";
			this.cmdEditInputLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEditInputLabel.Size = new System.Drawing.Size(25, 25);
			this.cmdEditInputLabel.TabIndex = 1;
			this.cmdEditInputLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdEditInputLabel, "Edit Text");
			this.cmdEditInputLabel.UseVisualStyleBackColor = true;
			this.cmdEditInputLabel.Click += new System.EventHandler(this.cmdEditInputLabel_Click);
			// 
			// cmdEditListItem
			// 
			this.cmdEditListItem.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEditListItem.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEditListItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdEditListItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEditListItem.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
			this.cmdEditListItem.Location = new System.Drawing.Point(424, 41);
			this.cmdEditListItem.Name = "cmdEditListItem";
			this.cmdEditListItem.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEditListItem.Size = new System.Drawing.Size(25, 25);
			this.cmdEditListItem.TabIndex = 1;
			this.cmdEditListItem.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdEditListItem, "Edit Text");
			this.cmdEditListItem.UseVisualStyleBackColor = true;
			this.cmdEditListItem.Click += new System.EventHandler(this.cmdEditListItem_Click);
			// 
			// txtErrorString
			// 
			this.txtErrorString.AcceptsTab = false;
			this.txtErrorString.BracketHighlightingInclusive = true;
			this.txtErrorString.BracketHighlightingVisible = true;
			document5.Multiline = false;
			this.txtErrorString.Document = document5;
			this.txtErrorString.HideSelection = true;
			this.txtErrorString.IndicatorMarginVisible = false;
			this.txtErrorString.Location = new System.Drawing.Point(5, 544);
			this.txtErrorString.Name = "txtErrorString";
			this.txtErrorString.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Horizontal;
			this.txtErrorString.SelectionMarginWidth = 5;
			this.txtErrorString.Size = new System.Drawing.Size(225, 22);
			this.txtErrorString.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this.txtErrorString.TabIndex = 6;
			this.txtErrorString.TextChanged += new System.EventHandler(this.txtErrorString_Change);
			// 
			// fraInputLabel
			// 
			this.fraInputLabel.Controls.Add(this.txtInputLabel);
			this.fraInputLabel.Controls.Add(this.cboInputLabelPos);
			this.fraInputLabel.Controls.Add(this.cmdEditInputLabel);
			this.fraInputLabel.Controls.Add(this._lblInputLabelPos_1);
			this.fraInputLabel.Controls.Add(this._lblInputLabelPos_0);
			this.fraInputLabel.Location = new System.Drawing.Point(224, 433);
			this.fraInputLabel.Name = "fraInputLabel";
			this.fraInputLabel.Size = new System.Drawing.Size(241, 81);
			this.fraInputLabel.TabIndex = 4;
			this.fraInputLabel.TabStop = false;
			this.fraInputLabel.Text = "Cell Input Labels";
			// 
			// txtInputLabel
			// 
			this.txtInputLabel.AcceptsTab = false;
			this.txtInputLabel.BracketHighlightingInclusive = true;
			this.txtInputLabel.BracketHighlightingVisible = true;
			document1.Multiline = false;
			this.txtInputLabel.Document = document1;
			this.txtInputLabel.HideSelection = true;
			this.txtInputLabel.IndicatorMarginVisible = false;
			this.txtInputLabel.Location = new System.Drawing.Point(16, 24);
			this.txtInputLabel.Name = "txtInputLabel";
			this.txtInputLabel.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Horizontal;
			this.txtInputLabel.SelectionMarginWidth = 5;
			this.txtInputLabel.Size = new System.Drawing.Size(185, 22);
			this.txtInputLabel.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this.txtInputLabel.TabIndex = 0;
			this.txtInputLabel.TextChanged += new System.EventHandler(this.txtInputLabel_Change);
			// 
			// cboInputLabelPos
			// 
			this.cboInputLabelPos.BackColor = System.Drawing.SystemColors.Window;
			this.cboInputLabelPos.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboInputLabelPos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboInputLabelPos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cboInputLabelPos.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboInputLabelPos.Items.AddRange(new object[] {
            "Left",
            "Right"});
			this.cboInputLabelPos.Location = new System.Drawing.Point(88, 48);
			this.cboInputLabelPos.Name = "cboInputLabelPos";
			this.cboInputLabelPos.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboInputLabelPos.Size = new System.Drawing.Size(57, 21);
			this.cboInputLabelPos.TabIndex = 3;
			this.cboInputLabelPos.SelectedIndexChanged += new System.EventHandler(this.cboInputLabelPos_SelectedIndexChanged);
			// 
			// _lblInputLabelPos_1
			// 
			this._lblInputLabelPos_1.BackColor = System.Drawing.SystemColors.Control;
			this._lblInputLabelPos_1.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblInputLabelPos_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblInputLabelPos_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblInputLabelPos_1.Location = new System.Drawing.Point(152, 52);
			this._lblInputLabelPos_1.Name = "_lblInputLabelPos_1";
			this._lblInputLabelPos_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblInputLabelPos_1.Size = new System.Drawing.Size(81, 17);
			this._lblInputLabelPos_1.TabIndex = 4;
			this._lblInputLabelPos_1.Text = "of input.";
			// 
			// _lblInputLabelPos_0
			// 
			this._lblInputLabelPos_0.BackColor = System.Drawing.SystemColors.Control;
			this._lblInputLabelPos_0.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblInputLabelPos_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblInputLabelPos_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblInputLabelPos_0.Location = new System.Drawing.Point(8, 52);
			this._lblInputLabelPos_0.Name = "_lblInputLabelPos_0";
			this._lblInputLabelPos_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblInputLabelPos_0.Size = new System.Drawing.Size(73, 17);
			this._lblInputLabelPos_0.TabIndex = 2;
			this._lblInputLabelPos_0.Text = "Position label";
			this._lblInputLabelPos_0.TextAlign = System.Drawing.ContentAlignment.TopRight;
			
			// 
			// fraCellTextAlign
			// 
			this.fraCellTextAlign.Controls.Add(this.cboCellTextVAlign);
			this.fraCellTextAlign.Controls.Add(this.cboCellTextAlign);
			this.fraCellTextAlign.Controls.Add(this.lblCellTextVAlign);
			this.fraCellTextAlign.Controls.Add(this.lblCellTextAlign);
			this.fraCellTextAlign.Location = new System.Drawing.Point(8, 433);
			this.fraCellTextAlign.Name = "fraCellTextAlign";
			this.fraCellTextAlign.Size = new System.Drawing.Size(201, 81);
			this.fraCellTextAlign.TabIndex = 3;
			this.fraCellTextAlign.TabStop = false;
			this.fraCellTextAlign.Text = "Cell Alignment";
			// 
			// cboCellTextVAlign
			// 
			this.cboCellTextVAlign.BackColor = System.Drawing.SystemColors.Window;
			this.cboCellTextVAlign.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboCellTextVAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCellTextVAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cboCellTextVAlign.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboCellTextVAlign.Items.AddRange(new object[] {
            "",
            "Top",
            "Middle",
            "Bottom"});
			this.cboCellTextVAlign.Location = new System.Drawing.Point(120, 40);
			this.cboCellTextVAlign.Name = "cboCellTextVAlign";
			this.cboCellTextVAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboCellTextVAlign.Size = new System.Drawing.Size(57, 21);
			this.cboCellTextVAlign.TabIndex = 3;
			this.cboCellTextVAlign.SelectedIndexChanged += new System.EventHandler(this.cboCellTextVAlign_SelectedIndexChanged);
			// 
			// cboCellTextAlign
			// 
			this.cboCellTextAlign.BackColor = System.Drawing.SystemColors.Window;
			this.cboCellTextAlign.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboCellTextAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCellTextAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cboCellTextAlign.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboCellTextAlign.Items.AddRange(new object[] {
            "",
            "Left",
            "Center",
            "Right"});
			this.cboCellTextAlign.Location = new System.Drawing.Point(24, 40);
			this.cboCellTextAlign.Name = "cboCellTextAlign";
			this.cboCellTextAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboCellTextAlign.Size = new System.Drawing.Size(57, 21);
			this.cboCellTextAlign.TabIndex = 1;
			this.cboCellTextAlign.SelectedIndexChanged += new System.EventHandler(this.cboCellTextAlign_SelectedIndexChanged);
			// 
			// lblCellTextVAlign
			// 
			this.lblCellTextVAlign.BackColor = System.Drawing.SystemColors.Control;
			this.lblCellTextVAlign.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCellTextVAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCellTextVAlign.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCellTextVAlign.Location = new System.Drawing.Point(120, 24);
			this.lblCellTextVAlign.Name = "lblCellTextVAlign";
			this.lblCellTextVAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCellTextVAlign.Size = new System.Drawing.Size(57, 17);
			this.lblCellTextVAlign.TabIndex = 2;
			this.lblCellTextVAlign.Text = "Vertical";
			this.lblCellTextVAlign.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblCellTextAlign
			// 
			this.lblCellTextAlign.BackColor = System.Drawing.SystemColors.Control;
			this.lblCellTextAlign.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCellTextAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCellTextAlign.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCellTextAlign.Location = new System.Drawing.Point(24, 24);
			this.lblCellTextAlign.Name = "lblCellTextAlign";
			this.lblCellTextAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCellTextAlign.Size = new System.Drawing.Size(57, 17);
			this.lblCellTextAlign.TabIndex = 0;
			this.lblCellTextAlign.Text = "Horizontal";
			this.lblCellTextAlign.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// fraListItem
			// 
			this.fraListItem.Controls.Add(this.txtLabel);
			this.fraListItem.Controls.Add(this.lblLabel);
			this.fraListItem.Controls.Add(this.cmdEditListItem);
			this.fraListItem.Controls.Add(this.txtListItem);
			this.fraListItem.Controls.Add(this.lblInstructions);
			this.fraListItem.Location = new System.Drawing.Point(8, 8);
			this.fraListItem.Name = "fraListItem";
			this.fraListItem.Size = new System.Drawing.Size(457, 121);
			this.fraListItem.TabIndex = 0;
			this.fraListItem.TabStop = false;
			this.fraListItem.Text = "List Member Text";
			// 
			// txtLabel
			// 
			this.txtLabel.AcceptsTab = false;
			this.txtLabel.BracketHighlightingInclusive = true;
			this.txtLabel.BracketHighlightingVisible = true;
			document2.Multiline = false;
			this.txtLabel.Document = document2;
			this.txtLabel.HideSelection = true;
			this.txtLabel.IndicatorMarginVisible = false;
			this.txtLabel.Location = new System.Drawing.Point(16, 95);
			this.txtLabel.Name = "txtLabel";
			this.txtLabel.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Horizontal;
			this.txtLabel.SelectionMarginWidth = 5;
			this.txtLabel.Size = new System.Drawing.Size(402, 22);
			this.txtLabel.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this.txtLabel.TabIndex = 6;
			// 
			// lblLabel
			// 
			this.lblLabel.BackColor = System.Drawing.SystemColors.Control;
			this.lblLabel.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLabel.Location = new System.Drawing.Point(13, 80);
			this.lblLabel.Name = "lblLabel";
			this.lblLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblLabel.Size = new System.Drawing.Size(403, 17);
			this.lblLabel.TabIndex = 5;
			this.lblLabel.Text = "Internal Label (optional - used in program settings, export, and the Admin Module)" +
    "";
			// 
			// txtListItem
			// 
			this.txtListItem.AcceptsTab = false;
			this.txtListItem.BracketHighlightingInclusive = true;
			this.txtListItem.BracketHighlightingVisible = true;
			this.txtListItem.Document = document3;
			this.txtListItem.HideSelection = true;
			this.txtListItem.IndicatorMarginVisible = false;
			this.txtListItem.Location = new System.Drawing.Point(16, 34);
			this.txtListItem.Name = "txtListItem";
			this.txtListItem.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.None;
			this.txtListItem.SelectionMarginWidth = 5;
			this.txtListItem.Size = new System.Drawing.Size(402, 40);
			this.txtListItem.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this.txtListItem.TabIndex = 0;
			// 
			// lblInstructions
			// 
			this.lblInstructions.BackColor = System.Drawing.SystemColors.Control;
			this.lblInstructions.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblInstructions.Location = new System.Drawing.Point(13, 18);
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblInstructions.Size = new System.Drawing.Size(369, 17);
			this.lblInstructions.TabIndex = 2;
			this.lblInstructions.Text = "List Member Display Text (shown to respondents during the survey)";
			// 
			// fraVarType
			// 
			this.fraVarType.Controls.Add(this.cboVarType);
			this.fraVarType.Location = new System.Drawing.Point(8, 136);
			this.fraVarType.Name = "fraVarType";
			this.fraVarType.Size = new System.Drawing.Size(457, 57);
			this.fraVarType.TabIndex = 1;
			this.fraVarType.TabStop = false;
			this.fraVarType.Text = "Row/Column Question Type";
			// 
			// cboVarType
			// 
			this.cboVarType.BackColor = System.Drawing.SystemColors.Window;
			this.cboVarType.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboVarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboVarType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cboVarType.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboVarType.Items.AddRange(new object[] {
            "Select",
            "Numeric",
            "Open-end",
            "Constant Sum",
            "Ranking"});
			this.cboVarType.Location = new System.Drawing.Point(16, 24);
			this.cboVarType.Name = "cboVarType";
			this.cboVarType.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboVarType.Size = new System.Drawing.Size(169, 21);
			this.cboVarType.TabIndex = 0;
			this.cboVarType.SelectedIndexChanged += new System.EventHandler(this.cboVarType_SelectedIndexChanged);
			// 
			// cmdOK
			// 
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(280, 580);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.Size = new System.Drawing.Size(89, 25);
			this.cmdOK.TabIndex = 8;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(375, 580);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(89, 25);
			this.cmdCancel.TabIndex = 9;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// lblErrorString
			// 
			this.lblErrorString.BackColor = System.Drawing.SystemColors.Control;
			this.lblErrorString.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblErrorString.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblErrorString.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblErrorString.Location = new System.Drawing.Point(5, 528);
			this.lblErrorString.Name = "lblErrorString";
			this.lblErrorString.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblErrorString.Size = new System.Drawing.Size(225, 17);
			this.lblErrorString.TabIndex = 5;
			this.lblErrorString.Text = "Error Text";
			// 
			// lblEnterTwiceHint
			// 
			this.lblEnterTwiceHint.BackColor = System.Drawing.SystemColors.Control;
			this.lblEnterTwiceHint.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblEnterTwiceHint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblEnterTwiceHint.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEnterTwiceHint.Location = new System.Drawing.Point(5, 576);
			this.lblEnterTwiceHint.Name = "lblEnterTwiceHint";
			this.lblEnterTwiceHint.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblEnterTwiceHint.Size = new System.Drawing.Size(265, 33);
			this.lblEnterTwiceHint.TabIndex = 7;
			this.lblEnterTwiceHint.Text = "(Hint: press ENTER twice to enter the next row / column with the same settings.";
			// 
			// imgErrorStringTip
			// 
			this.imgErrorStringTip.Cursor = System.Windows.Forms.Cursors.Default;
			this.imgErrorStringTip.Image = global::LighthouseStudio.Core.Properties.Resources.info_24;
			this.imgErrorStringTip.Location = new System.Drawing.Point(236, 543);
			this.imgErrorStringTip.Name = "imgErrorStringTip";
			this.imgErrorStringTip.Size = new System.Drawing.Size(24, 24);
			this.imgErrorStringTip.TabIndex = 16;
			this.imgErrorStringTip.TabStop = false;
			this.imgErrorStringTip.Click += new System.EventHandler(this.imgErrorStringTip_Click);
			// 
			// multiPanel1
			// 
			this.multiPanel1.Controls.Add(this.panelNumeric);
			this.multiPanel1.Controls.Add(this.panelOpenEnd);
			this.multiPanel1.Controls.Add(this.panelSelect);
			this.multiPanel1.Controls.Add(this.panelRank);
			this.multiPanel1.Controls.Add(this.panelConstSum);
			this.multiPanel1.Location = new System.Drawing.Point(7, 199);
			this.multiPanel1.Name = "multiPanel1";
			this.multiPanel1.SelectedPage = this.panelNumeric;
			this.multiPanel1.Size = new System.Drawing.Size(457, 217);
			this.multiPanel1.TabIndex = 2;
			// 
			// panelNumeric
			// 
			this.panelNumeric.Controls.Add(this.fraNumeric);
			this.panelNumeric.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelNumeric.Location = new System.Drawing.Point(0, 0);
			this.panelNumeric.Name = "panelNumeric";
			this.panelNumeric.Size = new System.Drawing.Size(457, 217);
			this.panelNumeric.TabIndex = 0;
			this.panelNumeric.Text = "multiPanelPage1";
			// 
			// fraNumeric
			// 
			this.fraNumeric.Controls.Add(this.txtNAValue);
			this.fraNumeric.Controls.Add(this.lblNAValue);
			this.fraNumeric.Controls.Add(this.cmdNumAdvanced);
			this.fraNumeric.Controls.Add(this.txtMaxValue);
			this.fraNumeric.Controls.Add(this.txtMinValue);
			this.fraNumeric.Controls.Add(this.chkAllowDecimals);
			this.fraNumeric.Controls.Add(this.chkNumericRequireResponse);
			this.fraNumeric.Controls.Add(this.lblMaxValue);
			this.fraNumeric.Controls.Add(this.lblMinValue);
			this.fraNumeric.Location = new System.Drawing.Point(0, 0);
			this.fraNumeric.Name = "fraNumeric";
			this.fraNumeric.Size = new System.Drawing.Size(457, 153);
			this.fraNumeric.TabIndex = 0;
			this.fraNumeric.TabStop = false;
			this.fraNumeric.Text = "Numeric Question Settings";
			// 
			// txtNAValue
			// 
			this.txtNAValue.AllowDecimal = false;
			this.txtNAValue.AllowEmpty = true;
			this.txtNAValue.AllowNegative = true;
			this.txtNAValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtNAValue.HtmlToolbar = false;
			this.txtNAValue.Location = new System.Drawing.Point(96, 91);
			this.txtNAValue.Name = "txtNAValue";
			this.txtNAValue.Numeric = false;
			this.txtNAValue.Size = new System.Drawing.Size(193, 25);
			this.txtNAValue.TabIndex = 5;
			this.txtNAValue.Change += new System.EventHandler(this.txtNAValue_Change);
			// 
			// lblNAValue
			// 
			this.lblNAValue.BackColor = System.Drawing.SystemColors.Control;
			this.lblNAValue.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNAValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNAValue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNAValue.Location = new System.Drawing.Point(8, 96);
			this.lblNAValue.Name = "lblNAValue";
			this.lblNAValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNAValue.Size = new System.Drawing.Size(81, 17);
			this.lblNAValue.TabIndex = 4;
			this.lblNAValue.Text = "N/A Value";
			this.lblNAValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cmdNumAdvanced
			// 
			this.cmdNumAdvanced.BackColor = System.Drawing.SystemColors.Control;
			this.cmdNumAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdNumAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdNumAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdNumAdvanced.Location = new System.Drawing.Point(168, 123);
			this.cmdNumAdvanced.Name = "cmdNumAdvanced";
			this.cmdNumAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdNumAdvanced.Size = new System.Drawing.Size(121, 25);
			this.cmdNumAdvanced.TabIndex = 6;
			this.cmdNumAdvanced.Text = "Advanced Settings...";
			this.cmdNumAdvanced.UseVisualStyleBackColor = true;
			this.cmdNumAdvanced.Click += new System.EventHandler(this.cmdNumAdvanced_Click);
			// 
			// txtMaxValue
			// 
			this.txtMaxValue.AllowDecimal = false;
			this.txtMaxValue.AllowEmpty = false;
			this.txtMaxValue.AllowNegative = true;
			this.txtMaxValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMaxValue.HtmlToolbar = false;
			this.txtMaxValue.Location = new System.Drawing.Point(96, 60);
			this.txtMaxValue.Name = "txtMaxValue";
			this.txtMaxValue.Numeric = false;
			this.txtMaxValue.Size = new System.Drawing.Size(193, 25);
			this.txtMaxValue.TabIndex = 3;
			this.txtMaxValue.Change += new System.EventHandler(this.txtMaxValue_Change);
			// 
			// txtMinValue
			// 
			this.txtMinValue.AllowDecimal = false;
			this.txtMinValue.AllowEmpty = false;
			this.txtMinValue.AllowNegative = true;
			this.txtMinValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMinValue.HtmlToolbar = false;
			this.txtMinValue.Location = new System.Drawing.Point(96, 28);
			this.txtMinValue.Name = "txtMinValue";
			this.txtMinValue.Numeric = false;
			this.txtMinValue.Size = new System.Drawing.Size(193, 25);
			this.txtMinValue.TabIndex = 1;
			this.txtMinValue.Change += new System.EventHandler(this.txtMinValue_Change);
			// 
			// chkAllowDecimals
			// 
			this.chkAllowDecimals.BackColor = System.Drawing.SystemColors.Control;
			this.chkAllowDecimals.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkAllowDecimals.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkAllowDecimals.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkAllowDecimals.Location = new System.Drawing.Point(312, 52);
			this.chkAllowDecimals.Name = "chkAllowDecimals";
			this.chkAllowDecimals.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkAllowDecimals.Size = new System.Drawing.Size(129, 17);
			this.chkAllowDecimals.TabIndex = 8;
			this.chkAllowDecimals.Text = "Allow Decimal Values";
			this.chkAllowDecimals.UseVisualStyleBackColor = true;
			this.chkAllowDecimals.CheckStateChanged += new System.EventHandler(this.chkAllowDecimals_CheckStateChanged);
			// 
			// chkNumericRequireResponse
			// 
			this.chkNumericRequireResponse.BackColor = System.Drawing.SystemColors.Control;
			this.chkNumericRequireResponse.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkNumericRequireResponse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkNumericRequireResponse.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkNumericRequireResponse.Location = new System.Drawing.Point(312, 28);
			this.chkNumericRequireResponse.Name = "chkNumericRequireResponse";
			this.chkNumericRequireResponse.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkNumericRequireResponse.Size = new System.Drawing.Size(115, 17);
			this.chkNumericRequireResponse.TabIndex = 7;
			this.chkNumericRequireResponse.Text = "Require Response";
			this.chkNumericRequireResponse.UseVisualStyleBackColor = true;
			this.chkNumericRequireResponse.CheckStateChanged += new System.EventHandler(this.chkNumericRequireResponse_CheckStateChanged);
			// 
			// lblMaxValue
			// 
			this.lblMaxValue.BackColor = System.Drawing.SystemColors.Control;
			this.lblMaxValue.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblMaxValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMaxValue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMaxValue.Location = new System.Drawing.Point(8, 65);
			this.lblMaxValue.Name = "lblMaxValue";
			this.lblMaxValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblMaxValue.Size = new System.Drawing.Size(81, 17);
			this.lblMaxValue.TabIndex = 2;
			this.lblMaxValue.Text = "Maximum Value";
			this.lblMaxValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMinValue
			// 
			this.lblMinValue.BackColor = System.Drawing.SystemColors.Control;
			this.lblMinValue.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblMinValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMinValue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMinValue.Location = new System.Drawing.Point(8, 33);
			this.lblMinValue.Name = "lblMinValue";
			this.lblMinValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblMinValue.Size = new System.Drawing.Size(81, 17);
			this.lblMinValue.TabIndex = 0;
			this.lblMinValue.Text = "Minimum Value";
			this.lblMinValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// panelOpenEnd
			// 
			this.panelOpenEnd.Controls.Add(this.fraOpenEnd);
			this.panelOpenEnd.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelOpenEnd.Location = new System.Drawing.Point(0, 0);
			this.panelOpenEnd.Name = "panelOpenEnd";
			this.panelOpenEnd.Size = new System.Drawing.Size(457, 217);
			this.panelOpenEnd.TabIndex = 0;
			this.panelOpenEnd.Text = "multiPanelPage1";
			// 
			// fraOpenEnd
			// 
			this.fraOpenEnd.Controls.Add(this.chkOERequireResponse);
			this.fraOpenEnd.Controls.Add(this.chkOEMultiLine);
			this.fraOpenEnd.Controls.Add(this.ctlOEWidth);
			this.fraOpenEnd.Controls.Add(this.ctlOEHeight);
			this.fraOpenEnd.Controls.Add(this.ctlOEMaxChars);
			this.fraOpenEnd.Controls.Add(this.ctlOEMinChars);
			this.fraOpenEnd.Controls.Add(this.lblOEMinChars);
			this.fraOpenEnd.Controls.Add(this.lblOEMaxChars);
			this.fraOpenEnd.Controls.Add(this.lblOEWidth);
			this.fraOpenEnd.Controls.Add(this.lblOEHeight);
			this.fraOpenEnd.Location = new System.Drawing.Point(0, 0);
			this.fraOpenEnd.Name = "fraOpenEnd";
			this.fraOpenEnd.Size = new System.Drawing.Size(457, 177);
			this.fraOpenEnd.TabIndex = 0;
			this.fraOpenEnd.TabStop = false;
			this.fraOpenEnd.Text = "Open-end Question Settings";
			// 
			// chkOERequireResponse
			// 
			this.chkOERequireResponse.BackColor = System.Drawing.SystemColors.Control;
			this.chkOERequireResponse.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkOERequireResponse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkOERequireResponse.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkOERequireResponse.Location = new System.Drawing.Point(88, 24);
			this.chkOERequireResponse.Name = "chkOERequireResponse";
			this.chkOERequireResponse.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkOERequireResponse.Size = new System.Drawing.Size(115, 17);
			this.chkOERequireResponse.TabIndex = 0;
			this.chkOERequireResponse.Text = "Require Response";
			this.chkOERequireResponse.UseVisualStyleBackColor = true;
			this.chkOERequireResponse.CheckStateChanged += new System.EventHandler(this.chkOERequireResponse_CheckStateChanged);
			// 
			// chkOEMultiLine
			// 
			this.chkOEMultiLine.BackColor = System.Drawing.SystemColors.Control;
			this.chkOEMultiLine.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkOEMultiLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkOEMultiLine.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkOEMultiLine.Location = new System.Drawing.Point(88, 48);
			this.chkOEMultiLine.Name = "chkOEMultiLine";
			this.chkOEMultiLine.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkOEMultiLine.Size = new System.Drawing.Size(91, 17);
			this.chkOEMultiLine.TabIndex = 1;
			this.chkOEMultiLine.Text = "Multiple Lines";
			this.chkOEMultiLine.UseVisualStyleBackColor = true;
			this.chkOEMultiLine.CheckStateChanged += new System.EventHandler(this.chkOEMultiLine_CheckStateChanged);
			// 
			// ctlOEWidth
			// 
			this.ctlOEWidth.Location = new System.Drawing.Point(192, 120);
			this.ctlOEWidth.MaxLength = 4;
			this.ctlOEWidth.Name = "ctlOEWidth";
			this.ctlOEWidth.Size = new System.Drawing.Size(41, 20);
			this.ctlOEWidth.TabIndex = 7;
			this.ctlOEWidth.Text = "0";
			this.ctlOEWidth.ValueChanged += new System.EventHandler(this.ctlOEWidth_Change);
			// 
			// ctlOEHeight
			// 
			this.ctlOEHeight.Location = new System.Drawing.Point(192, 144);
			this.ctlOEHeight.MaxLength = 4;
			this.ctlOEHeight.Name = "ctlOEHeight";
			this.ctlOEHeight.Size = new System.Drawing.Size(41, 20);
			this.ctlOEHeight.TabIndex = 9;
			this.ctlOEHeight.Text = "0";
			this.ctlOEHeight.ValueChanged += new System.EventHandler(this.ctlOEHeight_Change);
			// 
			// ctlOEMaxChars
			// 
			this.ctlOEMaxChars.Location = new System.Drawing.Point(192, 72);
			this.ctlOEMaxChars.MaxLength = 4;
			this.ctlOEMaxChars.Name = "ctlOEMaxChars";
			this.ctlOEMaxChars.Size = new System.Drawing.Size(41, 20);
			this.ctlOEMaxChars.TabIndex = 3;
			this.ctlOEMaxChars.Text = "0";
			this.ctlOEMaxChars.ValueChanged += new System.EventHandler(this.ctlOEMaxChars_Change);
			// 
			// ctlOEMinChars
			// 
			this.ctlOEMinChars.Location = new System.Drawing.Point(192, 96);
			this.ctlOEMinChars.MaxLength = 4;
			this.ctlOEMinChars.Name = "ctlOEMinChars";
			this.ctlOEMinChars.Size = new System.Drawing.Size(41, 20);
			this.ctlOEMinChars.TabIndex = 5;
			this.ctlOEMinChars.Text = "0";
			this.ctlOEMinChars.ValueChanged += new System.EventHandler(this.ctlOEMinChars_Change);
			// 
			// lblOEMinChars
			// 
			this.lblOEMinChars.BackColor = System.Drawing.SystemColors.Control;
			this.lblOEMinChars.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOEMinChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOEMinChars.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOEMinChars.Location = new System.Drawing.Point(16, 99);
			this.lblOEMinChars.Name = "lblOEMinChars";
			this.lblOEMinChars.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOEMinChars.Size = new System.Drawing.Size(169, 17);
			this.lblOEMinChars.TabIndex = 4;
			this.lblOEMinChars.Text = "Minimum Number of Characters";
			this.lblOEMinChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblOEMaxChars
			// 
			this.lblOEMaxChars.BackColor = System.Drawing.SystemColors.Control;
			this.lblOEMaxChars.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOEMaxChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOEMaxChars.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOEMaxChars.Location = new System.Drawing.Point(16, 74);
			this.lblOEMaxChars.Name = "lblOEMaxChars";
			this.lblOEMaxChars.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOEMaxChars.Size = new System.Drawing.Size(169, 17);
			this.lblOEMaxChars.TabIndex = 2;
			this.lblOEMaxChars.Text = "Maximum Number of Characters";
			this.lblOEMaxChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblOEWidth
			// 
			this.lblOEWidth.BackColor = System.Drawing.SystemColors.Control;
			this.lblOEWidth.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOEWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOEWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOEWidth.Location = new System.Drawing.Point(120, 122);
			this.lblOEWidth.Name = "lblOEWidth";
			this.lblOEWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOEWidth.Size = new System.Drawing.Size(65, 17);
			this.lblOEWidth.TabIndex = 6;
			this.lblOEWidth.Text = "Width (pixels)";
			this.lblOEWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblOEHeight
			// 
			this.lblOEHeight.BackColor = System.Drawing.SystemColors.Control;
			this.lblOEHeight.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOEHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOEHeight.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOEHeight.Location = new System.Drawing.Point(112, 146);
			this.lblOEHeight.Name = "lblOEHeight";
			this.lblOEHeight.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOEHeight.Size = new System.Drawing.Size(73, 17);
			this.lblOEHeight.TabIndex = 8;
			this.lblOEHeight.Text = "Height (pixels)";
			this.lblOEHeight.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// panelSelect
			// 
			this.panelSelect.Controls.Add(this.fraSelect);
			this.panelSelect.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSelect.Location = new System.Drawing.Point(0, 0);
			this.panelSelect.Name = "panelSelect";
			this.panelSelect.Size = new System.Drawing.Size(457, 217);
			this.panelSelect.TabIndex = 0;
			this.panelSelect.Text = "multiPanelPage1";
			// 
			// fraSelect
			// 
			this.fraSelect.Controls.Add(this.fraSelectFormat);
			this.fraSelect.Controls.Add(this.fraCheckBoxSettings);
			this.fraSelect.Controls.Add(this.fraComboBoxSettings);
			this.fraSelect.Controls.Add(this.fraRadioButtonSettings);
			this.fraSelect.Location = new System.Drawing.Point(0, 0);
			this.fraSelect.Name = "fraSelect";
			this.fraSelect.Size = new System.Drawing.Size(457, 193);
			this.fraSelect.TabIndex = 0;
			this.fraSelect.TabStop = false;
			this.fraSelect.Text = "Select Question Settings";
			// 
			// fraSelectFormat
			// 
			this.fraSelectFormat.Controls.Add(this.optComboSelect);
			this.fraSelectFormat.Controls.Add(this.optCheckSelect);
			this.fraSelectFormat.Controls.Add(this.optRadioSelect);
			this.fraSelectFormat.Location = new System.Drawing.Point(16, 24);
			this.fraSelectFormat.Name = "fraSelectFormat";
			this.fraSelectFormat.Size = new System.Drawing.Size(194, 161);
			this.fraSelectFormat.TabIndex = 0;
			this.fraSelectFormat.TabStop = false;
			this.fraSelectFormat.Text = "Select Format";
			// 
			// optComboSelect
			// 
			this.optComboSelect.BackColor = System.Drawing.SystemColors.Control;
			this.optComboSelect.Cursor = System.Windows.Forms.Cursors.Default;
			this.optComboSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optComboSelect.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optComboSelect.Location = new System.Drawing.Point(8, 112);
			this.optComboSelect.Name = "optComboSelect";
			this.optComboSelect.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optComboSelect.Size = new System.Drawing.Size(177, 17);
			this.optComboSelect.TabIndex = 2;
			this.optComboSelect.TabStop = true;
			this.optComboSelect.Text = "Dropdown (single response)";
			this.optComboSelect.UseVisualStyleBackColor = true;
			this.optComboSelect.CheckedChanged += new System.EventHandler(this.optComboSelect_CheckedChanged);
			// 
			// optCheckSelect
			// 
			this.optCheckSelect.BackColor = System.Drawing.SystemColors.Control;
			this.optCheckSelect.Cursor = System.Windows.Forms.Cursors.Default;
			this.optCheckSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optCheckSelect.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optCheckSelect.Location = new System.Drawing.Point(8, 72);
			this.optCheckSelect.Name = "optCheckSelect";
			this.optCheckSelect.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optCheckSelect.Size = new System.Drawing.Size(180, 17);
			this.optCheckSelect.TabIndex = 1;
			this.optCheckSelect.TabStop = true;
			this.optCheckSelect.Text = "Check Box (multiple response)";
			this.optCheckSelect.UseVisualStyleBackColor = true;
			this.optCheckSelect.CheckedChanged += new System.EventHandler(this.optCheckSelect_CheckedChanged);
			// 
			// optRadioSelect
			// 
			this.optRadioSelect.BackColor = System.Drawing.SystemColors.Control;
			this.optRadioSelect.Cursor = System.Windows.Forms.Cursors.Default;
			this.optRadioSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optRadioSelect.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optRadioSelect.Location = new System.Drawing.Point(8, 32);
			this.optRadioSelect.Name = "optRadioSelect";
			this.optRadioSelect.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optRadioSelect.Size = new System.Drawing.Size(177, 17);
			this.optRadioSelect.TabIndex = 0;
			this.optRadioSelect.TabStop = true;
			this.optRadioSelect.Text = "Radio Button (single response)";
			this.optRadioSelect.UseVisualStyleBackColor = true;
			this.optRadioSelect.CheckedChanged += new System.EventHandler(this.optRadioSelect_CheckedChanged);
			// 
			// fraCheckBoxSettings
			// 
			this.fraCheckBoxSettings.Controls.Add(this.txtMaxChecks);
			this.fraCheckBoxSettings.Controls.Add(this.txtMinChecks);
			this.fraCheckBoxSettings.Controls.Add(this.optCheckRange);
			this.fraCheckBoxSettings.Controls.Add(this.optCheckNoRange);
			this.fraCheckBoxSettings.Controls.Add(this.lblMaxChecks);
			this.fraCheckBoxSettings.Controls.Add(this.lblMinChecks);
			this.fraCheckBoxSettings.Location = new System.Drawing.Point(216, 24);
			this.fraCheckBoxSettings.Name = "fraCheckBoxSettings";
			this.fraCheckBoxSettings.Size = new System.Drawing.Size(225, 161);
			this.fraCheckBoxSettings.TabIndex = 3;
			this.fraCheckBoxSettings.TabStop = false;
			this.fraCheckBoxSettings.Text = "Check Box Settings";
			// 
			// txtMaxChecks
			// 
			this.txtMaxChecks.AllowDecimal = false;
			this.txtMaxChecks.AllowEmpty = false;
			this.txtMaxChecks.AllowNegative = true;
			this.txtMaxChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMaxChecks.HtmlToolbar = false;
			this.txtMaxChecks.Location = new System.Drawing.Point(96, 129);
			this.txtMaxChecks.Name = "txtMaxChecks";
			this.txtMaxChecks.Numeric = false;
			this.txtMaxChecks.Size = new System.Drawing.Size(113, 25);
			this.txtMaxChecks.TabIndex = 3;
			this.txtMaxChecks.Change += new System.EventHandler(this.txtMaxChecks_Change);
			// 
			// txtMinChecks
			// 
			this.txtMinChecks.AllowDecimal = false;
			this.txtMinChecks.AllowEmpty = false;
			this.txtMinChecks.AllowNegative = true;
			this.txtMinChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMinChecks.HtmlToolbar = false;
			this.txtMinChecks.Location = new System.Drawing.Point(96, 101);
			this.txtMinChecks.Name = "txtMinChecks";
			this.txtMinChecks.Numeric = false;
			this.txtMinChecks.Size = new System.Drawing.Size(113, 25);
			this.txtMinChecks.TabIndex = 2;
			this.txtMinChecks.Change += new System.EventHandler(this.txtMinChecks_Change);
			// 
			// optCheckRange
			// 
			this.optCheckRange.BackColor = System.Drawing.SystemColors.Control;
			this.optCheckRange.Cursor = System.Windows.Forms.Cursors.Default;
			this.optCheckRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optCheckRange.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optCheckRange.Location = new System.Drawing.Point(8, 55);
			this.optCheckRange.Name = "optCheckRange";
			this.optCheckRange.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optCheckRange.Size = new System.Drawing.Size(210, 45);
			this.optCheckRange.TabIndex = 1;
			this.optCheckRange.TabStop = true;
			this.optCheckRange.Text = "Force Respondent to check a certain number of checkboxes (within the specified ran" +
    "ge)";
			this.optCheckRange.UseVisualStyleBackColor = true;
			this.optCheckRange.CheckedChanged += new System.EventHandler(this.optCheckRange_CheckedChanged);
			// 
			// optCheckNoRange
			// 
			this.optCheckNoRange.BackColor = System.Drawing.SystemColors.Control;
			this.optCheckNoRange.Cursor = System.Windows.Forms.Cursors.Default;
			this.optCheckNoRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optCheckNoRange.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optCheckNoRange.Location = new System.Drawing.Point(8, 13);
			this.optCheckNoRange.Name = "optCheckNoRange";
			this.optCheckNoRange.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optCheckNoRange.Size = new System.Drawing.Size(211, 43);
			this.optCheckNoRange.TabIndex = 0;
			this.optCheckNoRange.TabStop = true;
			this.optCheckNoRange.Text = "Allow Respondent to check any number of checkboxes (from none to all of them)";
			this.optCheckNoRange.UseVisualStyleBackColor = true;
			this.optCheckNoRange.CheckedChanged += new System.EventHandler(this.optCheckNoRange_CheckedChanged);
			// 
			// lblMaxChecks
			// 
			this.lblMaxChecks.BackColor = System.Drawing.SystemColors.Control;
			this.lblMaxChecks.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblMaxChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMaxChecks.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMaxChecks.Location = new System.Drawing.Point(24, 135);
			this.lblMaxChecks.Name = "lblMaxChecks";
			this.lblMaxChecks.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblMaxChecks.Size = new System.Drawing.Size(66, 17);
			this.lblMaxChecks.TabIndex = 4;
			this.lblMaxChecks.Text = "Max Checks";
			this.lblMaxChecks.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMinChecks
			// 
			this.lblMinChecks.BackColor = System.Drawing.SystemColors.Control;
			this.lblMinChecks.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblMinChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMinChecks.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMinChecks.Location = new System.Drawing.Point(24, 106);
			this.lblMinChecks.Name = "lblMinChecks";
			this.lblMinChecks.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblMinChecks.Size = new System.Drawing.Size(65, 17);
			this.lblMinChecks.TabIndex = 3;
			this.lblMinChecks.Text = "Min Checks";
			this.lblMinChecks.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// fraComboBoxSettings
			// 
			this.fraComboBoxSettings.Controls.Add(this.txtComboDefaultText);
			this.fraComboBoxSettings.Controls.Add(this.chkRandomizeComboOpts);
			this.fraComboBoxSettings.Controls.Add(this.cmdSpecifyResponseOptions);
			this.fraComboBoxSettings.Controls.Add(this.txtNumResponseOptions);
			this.fraComboBoxSettings.Controls.Add(this.chkRejectDefault);
			this.fraComboBoxSettings.Controls.Add(this.lblComboDefaultText);
			this.fraComboBoxSettings.Controls.Add(this.lblNumResponseOptions);
			this.fraComboBoxSettings.Location = new System.Drawing.Point(216, 24);
			this.fraComboBoxSettings.Name = "fraComboBoxSettings";
			this.fraComboBoxSettings.Size = new System.Drawing.Size(225, 153);
			this.fraComboBoxSettings.TabIndex = 0;
			this.fraComboBoxSettings.TabStop = false;
			this.fraComboBoxSettings.Text = "Dropdown Settings";
			// 
			// txtComboDefaultText
			// 
			this.txtComboDefaultText.AcceptsTab = false;
			this.txtComboDefaultText.BracketHighlightingInclusive = true;
			this.txtComboDefaultText.BracketHighlightingVisible = true;
			document4.Multiline = false;
			this.txtComboDefaultText.Document = document4;
			this.txtComboDefaultText.HideSelection = true;
			this.txtComboDefaultText.IndicatorMarginVisible = false;
			this.txtComboDefaultText.Location = new System.Drawing.Point(80, 128);
			this.txtComboDefaultText.Name = "txtComboDefaultText";
			this.txtComboDefaultText.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Horizontal;
			this.txtComboDefaultText.SelectionMarginWidth = 5;
			this.txtComboDefaultText.Size = new System.Drawing.Size(129, 22);
			this.txtComboDefaultText.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this.txtComboDefaultText.TabIndex = 6;
			this.txtComboDefaultText.TextChanged += new System.EventHandler(this.txtComboDefaultText_Change);
			// 
			// chkRandomizeComboOpts
			// 
			this.chkRandomizeComboOpts.BackColor = System.Drawing.SystemColors.Control;
			this.chkRandomizeComboOpts.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkRandomizeComboOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkRandomizeComboOpts.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRandomizeComboOpts.Location = new System.Drawing.Point(24, 80);
			this.chkRandomizeComboOpts.Name = "chkRandomizeComboOpts";
			this.chkRandomizeComboOpts.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkRandomizeComboOpts.Size = new System.Drawing.Size(169, 17);
			this.chkRandomizeComboOpts.TabIndex = 3;
			this.chkRandomizeComboOpts.Text = "Randomize Response Options";
			this.chkRandomizeComboOpts.UseVisualStyleBackColor = true;
			this.chkRandomizeComboOpts.CheckStateChanged += new System.EventHandler(this.chkRandomizeComboOpts_CheckStateChanged);
			// 
			// cmdSpecifyResponseOptions
			// 
			this.cmdSpecifyResponseOptions.BackColor = System.Drawing.SystemColors.Control;
			this.cmdSpecifyResponseOptions.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdSpecifyResponseOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdSpecifyResponseOptions.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdSpecifyResponseOptions.Location = new System.Drawing.Point(16, 24);
			this.cmdSpecifyResponseOptions.Name = "cmdSpecifyResponseOptions";
			this.cmdSpecifyResponseOptions.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdSpecifyResponseOptions.Size = new System.Drawing.Size(161, 25);
			this.cmdSpecifyResponseOptions.TabIndex = 0;
			this.cmdSpecifyResponseOptions.Text = "Specify Response Options...";
			this.cmdSpecifyResponseOptions.UseVisualStyleBackColor = true;
			this.cmdSpecifyResponseOptions.Click += new System.EventHandler(this.cmdSpecifyResponseOptions_Click);
			// 
			// txtNumResponseOptions
			// 
			this.txtNumResponseOptions.AcceptsReturn = true;
			this.txtNumResponseOptions.BackColor = System.Drawing.SystemColors.Menu;
			this.txtNumResponseOptions.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtNumResponseOptions.Enabled = false;
			this.txtNumResponseOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtNumResponseOptions.ForeColor = System.Drawing.SystemColors.InactiveCaption;
			this.txtNumResponseOptions.Location = new System.Drawing.Point(168, 56);
			this.txtNumResponseOptions.MaxLength = 0;
			this.txtNumResponseOptions.Name = "txtNumResponseOptions";
			this.txtNumResponseOptions.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtNumResponseOptions.Size = new System.Drawing.Size(33, 20);
			this.txtNumResponseOptions.TabIndex = 2;
			this.txtNumResponseOptions.TabStop = false;
			// 
			// chkRejectDefault
			// 
			this.chkRejectDefault.BackColor = System.Drawing.SystemColors.Control;
			this.chkRejectDefault.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkRejectDefault.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkRejectDefault.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRejectDefault.Location = new System.Drawing.Point(24, 104);
			this.chkRejectDefault.Name = "chkRejectDefault";
			this.chkRejectDefault.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkRejectDefault.Size = new System.Drawing.Size(137, 17);
			this.chkRejectDefault.TabIndex = 4;
			this.chkRejectDefault.Text = "Require Response";
			this.chkRejectDefault.UseVisualStyleBackColor = true;
			this.chkRejectDefault.CheckStateChanged += new System.EventHandler(this.chkRejectDefault_CheckStateChanged);
			// 
			// lblComboDefaultText
			// 
			this.lblComboDefaultText.BackColor = System.Drawing.SystemColors.Control;
			this.lblComboDefaultText.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblComboDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblComboDefaultText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComboDefaultText.Location = new System.Drawing.Point(8, 128);
			this.lblComboDefaultText.Name = "lblComboDefaultText";
			this.lblComboDefaultText.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblComboDefaultText.Size = new System.Drawing.Size(65, 17);
			this.lblComboDefaultText.TabIndex = 5;
			this.lblComboDefaultText.Text = "Default Text";
			this.lblComboDefaultText.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblNumResponseOptions
			// 
			this.lblNumResponseOptions.BackColor = System.Drawing.SystemColors.Control;
			this.lblNumResponseOptions.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNumResponseOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNumResponseOptions.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNumResponseOptions.Location = new System.Drawing.Point(16, 58);
			this.lblNumResponseOptions.Name = "lblNumResponseOptions";
			this.lblNumResponseOptions.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNumResponseOptions.Size = new System.Drawing.Size(145, 17);
			this.lblNumResponseOptions.TabIndex = 1;
			this.lblNumResponseOptions.Text = "Number of Response Options";
			this.lblNumResponseOptions.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// fraRadioButtonSettings
			// 
			this.fraRadioButtonSettings.Controls.Add(this.chkRadioRequireResponse);
			this.fraRadioButtonSettings.Location = new System.Drawing.Point(216, 24);
			this.fraRadioButtonSettings.Name = "fraRadioButtonSettings";
			this.fraRadioButtonSettings.Size = new System.Drawing.Size(225, 153);
			this.fraRadioButtonSettings.TabIndex = 2;
			this.fraRadioButtonSettings.TabStop = false;
			this.fraRadioButtonSettings.Text = "Radio Button Settings";
			// 
			// chkRadioRequireResponse
			// 
			this.chkRadioRequireResponse.BackColor = System.Drawing.SystemColors.Control;
			this.chkRadioRequireResponse.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkRadioRequireResponse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkRadioRequireResponse.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRadioRequireResponse.Location = new System.Drawing.Point(48, 72);
			this.chkRadioRequireResponse.Name = "chkRadioRequireResponse";
			this.chkRadioRequireResponse.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkRadioRequireResponse.Size = new System.Drawing.Size(115, 17);
			this.chkRadioRequireResponse.TabIndex = 0;
			this.chkRadioRequireResponse.Text = "Require Response";
			this.chkRadioRequireResponse.UseVisualStyleBackColor = true;
			this.chkRadioRequireResponse.CheckStateChanged += new System.EventHandler(this.chkRadioRequireResponse_CheckStateChanged);
			// 
			// panelRank
			// 
			this.panelRank.Controls.Add(this.fraRank);
			this.panelRank.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelRank.Location = new System.Drawing.Point(0, 0);
			this.panelRank.Name = "panelRank";
			this.panelRank.Size = new System.Drawing.Size(457, 217);
			this.panelRank.TabIndex = 0;
			this.panelRank.Text = "multiPanelPage1";
			// 
			// fraRank
			// 
			this.fraRank.Controls.Add(this.fraNumResps);
			this.fraRank.Controls.Add(this.fraRankComboBoxSettings);
			this.fraRank.Controls.Add(this.fraRankFormat);
			this.fraRank.Controls.Add(this.chkRankRequire);
			this.fraRank.Location = new System.Drawing.Point(0, 0);
			this.fraRank.Name = "fraRank";
			this.fraRank.Size = new System.Drawing.Size(457, 217);
			this.fraRank.TabIndex = 0;
			this.fraRank.TabStop = false;
			this.fraRank.Text = "Ranking Settings";
			// 
			// fraNumResps
			// 
			this.fraNumResps.Controls.Add(this.txtMinRankNumItems);
			this.fraNumResps.Controls.Add(this.lblMaxRankNumItems);
			this.fraNumResps.Controls.Add(this.lblMinRankNumItems);
			this.fraNumResps.Controls.Add(this.txtMaxRankNumItems);
			this.fraNumResps.Controls.Add(this.optRankSomeItems);
			this.fraNumResps.Controls.Add(this.optRankAllItems);
			this.fraNumResps.Location = new System.Drawing.Point(17, 98);
			this.fraNumResps.Name = "fraNumResps";
			this.fraNumResps.Size = new System.Drawing.Size(185, 113);
			this.fraNumResps.TabIndex = 3;
			this.fraNumResps.TabStop = false;
			this.fraNumResps.Text = "Number of Items to Rank";
			// 
			// txtMinRankNumItems
			// 
			this.txtMinRankNumItems.AllowDecimal = false;
			this.txtMinRankNumItems.AllowEmpty = false;
			this.txtMinRankNumItems.AllowNegative = true;
			this.txtMinRankNumItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMinRankNumItems.HtmlToolbar = false;
			this.txtMinRankNumItems.Location = new System.Drawing.Point(87, 55);
			this.txtMinRankNumItems.Name = "txtMinRankNumItems";
			this.txtMinRankNumItems.Numeric = false;
			this.txtMinRankNumItems.Size = new System.Drawing.Size(88, 25);
			this.txtMinRankNumItems.TabIndex = 3;
			this.txtMinRankNumItems.Change += new System.EventHandler(this.txtMinRankNumItems_Change);
			// 
			// lblMaxRankNumItems
			// 
			this.lblMaxRankNumItems.AutoSize = true;
			this.lblMaxRankNumItems.Location = new System.Drawing.Point(32, 90);
			this.lblMaxRankNumItems.Name = "lblMaxRankNumItems";
			this.lblMaxRankNumItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblMaxRankNumItems.Size = new System.Drawing.Size(51, 13);
			this.lblMaxRankNumItems.TabIndex = 4;
			this.lblMaxRankNumItems.Text = "Maximum";
			// 
			// lblMinRankNumItems
			// 
			this.lblMinRankNumItems.AutoSize = true;
			this.lblMinRankNumItems.Location = new System.Drawing.Point(35, 62);
			this.lblMinRankNumItems.Name = "lblMinRankNumItems";
			this.lblMinRankNumItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblMinRankNumItems.Size = new System.Drawing.Size(48, 13);
			this.lblMinRankNumItems.TabIndex = 2;
			this.lblMinRankNumItems.Text = "Minimum";
			// 
			// txtMaxRankNumItems
			// 
			this.txtMaxRankNumItems.AllowDecimal = false;
			this.txtMaxRankNumItems.AllowEmpty = false;
			this.txtMaxRankNumItems.AllowNegative = true;
			this.txtMaxRankNumItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMaxRankNumItems.HtmlToolbar = false;
			this.txtMaxRankNumItems.Location = new System.Drawing.Point(87, 84);
			this.txtMaxRankNumItems.Name = "txtMaxRankNumItems";
			this.txtMaxRankNumItems.Numeric = false;
			this.txtMaxRankNumItems.Size = new System.Drawing.Size(88, 25);
			this.txtMaxRankNumItems.TabIndex = 5;
			this.txtMaxRankNumItems.Change += new System.EventHandler(this.txtMaxRankNumItems_Change);
			// 
			// optRankSomeItems
			// 
			this.optRankSomeItems.BackColor = System.Drawing.SystemColors.Control;
			this.optRankSomeItems.Cursor = System.Windows.Forms.Cursors.Default;
			this.optRankSomeItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optRankSomeItems.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optRankSomeItems.Location = new System.Drawing.Point(16, 37);
			this.optRankSomeItems.Name = "optRankSomeItems";
			this.optRankSomeItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optRankSomeItems.Size = new System.Drawing.Size(153, 17);
			this.optRankSomeItems.TabIndex = 1;
			this.optRankSomeItems.TabStop = true;
			this.optRankSomeItems.Text = "Range";
			this.optRankSomeItems.UseVisualStyleBackColor = true;
			this.optRankSomeItems.CheckedChanged += new System.EventHandler(this.optRankSomeItems_CheckedChanged);
			// 
			// optRankAllItems
			// 
			this.optRankAllItems.BackColor = System.Drawing.SystemColors.Control;
			this.optRankAllItems.Cursor = System.Windows.Forms.Cursors.Default;
			this.optRankAllItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optRankAllItems.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optRankAllItems.Location = new System.Drawing.Point(16, 16);
			this.optRankAllItems.Name = "optRankAllItems";
			this.optRankAllItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optRankAllItems.Size = new System.Drawing.Size(73, 17);
			this.optRankAllItems.TabIndex = 0;
			this.optRankAllItems.TabStop = true;
			this.optRankAllItems.Text = "All";
			this.optRankAllItems.UseVisualStyleBackColor = true;
			this.optRankAllItems.CheckedChanged += new System.EventHandler(this.optRankAllItems_CheckedChanged);
			// 
			// fraRankComboBoxSettings
			// 
			this.fraRankComboBoxSettings.Controls.Add(this.txtRankDefaultText);
			this.fraRankComboBoxSettings.Controls.Add(this.chkRankRandRespOpts);
			this.fraRankComboBoxSettings.Controls.Add(this.cmdRankSpecifyResps);
			this.fraRankComboBoxSettings.Controls.Add(this.txtRankNumRespOpts);
			this.fraRankComboBoxSettings.Controls.Add(this.lblRankDefaultText);
			this.fraRankComboBoxSettings.Controls.Add(this.lblRankNumRespOpts);
			this.fraRankComboBoxSettings.Location = new System.Drawing.Point(216, 16);
			this.fraRankComboBoxSettings.Name = "fraRankComboBoxSettings";
			this.fraRankComboBoxSettings.Size = new System.Drawing.Size(225, 195);
			this.fraRankComboBoxSettings.TabIndex = 1;
			this.fraRankComboBoxSettings.TabStop = false;
			this.fraRankComboBoxSettings.Text = "Dropdown Settings";
			// 
			// txtRankDefaultText
			// 
			this.txtRankDefaultText.AcceptsTab = false;
			this.txtRankDefaultText.BracketHighlightingInclusive = true;
			this.txtRankDefaultText.BracketHighlightingVisible = true;
			document6.Multiline = false;
			this.txtRankDefaultText.Document = document6;
			this.txtRankDefaultText.HideSelection = true;
			this.txtRankDefaultText.IndicatorMarginVisible = false;
			this.txtRankDefaultText.Location = new System.Drawing.Point(88, 128);
			this.txtRankDefaultText.Name = "txtRankDefaultText";
			this.txtRankDefaultText.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Horizontal;
			this.txtRankDefaultText.SelectionMarginWidth = 5;
			this.txtRankDefaultText.Size = new System.Drawing.Size(121, 22);
			this.txtRankDefaultText.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this.txtRankDefaultText.TabIndex = 5;
			this.txtRankDefaultText.TextChanged += new System.EventHandler(this.txtRankDefaultText_Change);
			// 
			// chkRankRandRespOpts
			// 
			this.chkRankRandRespOpts.BackColor = System.Drawing.SystemColors.Control;
			this.chkRankRandRespOpts.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkRankRandRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkRankRandRespOpts.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRankRandRespOpts.Location = new System.Drawing.Point(24, 96);
			this.chkRankRandRespOpts.Name = "chkRankRandRespOpts";
			this.chkRankRandRespOpts.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkRankRandRespOpts.Size = new System.Drawing.Size(169, 17);
			this.chkRankRandRespOpts.TabIndex = 3;
			this.chkRankRandRespOpts.Text = "Randomize Response Options";
			this.chkRankRandRespOpts.UseVisualStyleBackColor = true;
			this.chkRankRandRespOpts.CheckStateChanged += new System.EventHandler(this.chkRankRandRespOpts_CheckStateChanged);
			// 
			// cmdRankSpecifyResps
			// 
			this.cmdRankSpecifyResps.BackColor = System.Drawing.SystemColors.Control;
			this.cmdRankSpecifyResps.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdRankSpecifyResps.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdRankSpecifyResps.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdRankSpecifyResps.Location = new System.Drawing.Point(16, 24);
			this.cmdRankSpecifyResps.Name = "cmdRankSpecifyResps";
			this.cmdRankSpecifyResps.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdRankSpecifyResps.Size = new System.Drawing.Size(161, 25);
			this.cmdRankSpecifyResps.TabIndex = 0;
			this.cmdRankSpecifyResps.Text = "Specify Response Options...";
			this.cmdRankSpecifyResps.UseVisualStyleBackColor = true;
			this.cmdRankSpecifyResps.Click += new System.EventHandler(this.cmdRankSpecifyResps_Click);
			// 
			// txtRankNumRespOpts
			// 
			this.txtRankNumRespOpts.AcceptsReturn = true;
			this.txtRankNumRespOpts.BackColor = System.Drawing.SystemColors.Menu;
			this.txtRankNumRespOpts.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtRankNumRespOpts.Enabled = false;
			this.txtRankNumRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtRankNumRespOpts.ForeColor = System.Drawing.SystemColors.InactiveCaption;
			this.txtRankNumRespOpts.Location = new System.Drawing.Point(168, 64);
			this.txtRankNumRespOpts.MaxLength = 0;
			this.txtRankNumRespOpts.Name = "txtRankNumRespOpts";
			this.txtRankNumRespOpts.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtRankNumRespOpts.Size = new System.Drawing.Size(33, 20);
			this.txtRankNumRespOpts.TabIndex = 2;
			this.txtRankNumRespOpts.TabStop = false;
			// 
			// lblRankDefaultText
			// 
			this.lblRankDefaultText.BackColor = System.Drawing.SystemColors.Control;
			this.lblRankDefaultText.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblRankDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblRankDefaultText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRankDefaultText.Location = new System.Drawing.Point(16, 130);
			this.lblRankDefaultText.Name = "lblRankDefaultText";
			this.lblRankDefaultText.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblRankDefaultText.Size = new System.Drawing.Size(65, 17);
			this.lblRankDefaultText.TabIndex = 4;
			this.lblRankDefaultText.Text = "Default Text";
			this.lblRankDefaultText.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblRankNumRespOpts
			// 
			this.lblRankNumRespOpts.BackColor = System.Drawing.SystemColors.Control;
			this.lblRankNumRespOpts.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblRankNumRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblRankNumRespOpts.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRankNumRespOpts.Location = new System.Drawing.Point(16, 66);
			this.lblRankNumRespOpts.Name = "lblRankNumRespOpts";
			this.lblRankNumRespOpts.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblRankNumRespOpts.Size = new System.Drawing.Size(147, 17);
			this.lblRankNumRespOpts.TabIndex = 1;
			this.lblRankNumRespOpts.Text = "Number of Response Options";
			this.lblRankNumRespOpts.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// fraRankFormat
			// 
			this.fraRankFormat.Controls.Add(this.optRankNumeric);
			this.fraRankFormat.Controls.Add(this.optRankComboBox);
			this.fraRankFormat.Location = new System.Drawing.Point(16, 16);
			this.fraRankFormat.Name = "fraRankFormat";
			this.fraRankFormat.Size = new System.Drawing.Size(185, 57);
			this.fraRankFormat.TabIndex = 0;
			this.fraRankFormat.TabStop = false;
			this.fraRankFormat.Text = "Ranking Format";
			// 
			// optRankNumeric
			// 
			this.optRankNumeric.BackColor = System.Drawing.SystemColors.Control;
			this.optRankNumeric.Cursor = System.Windows.Forms.Cursors.Default;
			this.optRankNumeric.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optRankNumeric.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optRankNumeric.Location = new System.Drawing.Point(16, 16);
			this.optRankNumeric.Name = "optRankNumeric";
			this.optRankNumeric.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optRankNumeric.Size = new System.Drawing.Size(137, 17);
			this.optRankNumeric.TabIndex = 0;
			this.optRankNumeric.TabStop = true;
			this.optRankNumeric.Text = "Numeric Input Box";
			this.optRankNumeric.UseVisualStyleBackColor = true;
			this.optRankNumeric.CheckedChanged += new System.EventHandler(this.optRankNumeric_CheckedChanged);
			// 
			// optRankComboBox
			// 
			this.optRankComboBox.BackColor = System.Drawing.SystemColors.Control;
			this.optRankComboBox.Cursor = System.Windows.Forms.Cursors.Default;
			this.optRankComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optRankComboBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optRankComboBox.Location = new System.Drawing.Point(16, 32);
			this.optRankComboBox.Name = "optRankComboBox";
			this.optRankComboBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optRankComboBox.Size = new System.Drawing.Size(113, 17);
			this.optRankComboBox.TabIndex = 1;
			this.optRankComboBox.TabStop = true;
			this.optRankComboBox.Text = "Dropdown";
			this.optRankComboBox.UseVisualStyleBackColor = true;
			this.optRankComboBox.CheckedChanged += new System.EventHandler(this.optRankComboBox_CheckedChanged);
			// 
			// chkRankRequire
			// 
			this.chkRankRequire.BackColor = System.Drawing.SystemColors.Control;
			this.chkRankRequire.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkRankRequire.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkRankRequire.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRankRequire.Location = new System.Drawing.Point(32, 78);
			this.chkRankRequire.Name = "chkRankRequire";
			this.chkRankRequire.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkRankRequire.Size = new System.Drawing.Size(146, 17);
			this.chkRankRequire.TabIndex = 2;
			this.chkRankRequire.Text = "Require Response";
			this.chkRankRequire.UseVisualStyleBackColor = true;
			this.chkRankRequire.CheckStateChanged += new System.EventHandler(this.chkRankRequire_CheckStateChanged);
			// 
			// panelConstSum
			// 
			this.panelConstSum.Controls.Add(this.fraConstSum);
			this.panelConstSum.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelConstSum.Location = new System.Drawing.Point(0, 0);
			this.panelConstSum.Name = "panelConstSum";
			this.panelConstSum.Size = new System.Drawing.Size(457, 217);
			this.panelConstSum.TabIndex = 0;
			this.panelConstSum.Text = "multiPanelPage1";
			// 
			// fraConstSum
			// 
			this.fraConstSum.Controls.Add(this.txtConstSumTotal);
			this.fraConstSum.Controls.Add(this.cmdConstSumAdvanced);
			this.fraConstSum.Controls.Add(this.chkConstSumRequire);
			this.fraConstSum.Controls.Add(this.fraConstSumNumericSettings);
			this.fraConstSum.Controls.Add(this.lblConstSumTotal);
			this.fraConstSum.Location = new System.Drawing.Point(0, 0);
			this.fraConstSum.Name = "fraConstSum";
			this.fraConstSum.Size = new System.Drawing.Size(457, 137);
			this.fraConstSum.TabIndex = 0;
			this.fraConstSum.TabStop = false;
			this.fraConstSum.Text = "Constant Sum Settings";
			// 
			// txtConstSumTotal
			// 
			this.txtConstSumTotal.AllowDecimal = false;
			this.txtConstSumTotal.AllowEmpty = false;
			this.txtConstSumTotal.AllowNegative = true;
			this.txtConstSumTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtConstSumTotal.HtmlToolbar = false;
			this.txtConstSumTotal.Location = new System.Drawing.Point(56, 28);
			this.txtConstSumTotal.Name = "txtConstSumTotal";
			this.txtConstSumTotal.Numeric = false;
			this.txtConstSumTotal.Size = new System.Drawing.Size(153, 25);
			this.txtConstSumTotal.TabIndex = 1;
			this.txtConstSumTotal.Change += new System.EventHandler(this.txtConstSumTotal_Change);
			// 
			// cmdConstSumAdvanced
			// 
			this.cmdConstSumAdvanced.BackColor = System.Drawing.SystemColors.Control;
			this.cmdConstSumAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdConstSumAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdConstSumAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdConstSumAdvanced.Location = new System.Drawing.Point(48, 88);
			this.cmdConstSumAdvanced.Name = "cmdConstSumAdvanced";
			this.cmdConstSumAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdConstSumAdvanced.Size = new System.Drawing.Size(121, 25);
			this.cmdConstSumAdvanced.TabIndex = 3;
			this.cmdConstSumAdvanced.Text = "Advanced Settings...";
			this.cmdConstSumAdvanced.UseVisualStyleBackColor = true;
			this.cmdConstSumAdvanced.Click += new System.EventHandler(this.cmdConstSumAdvanced_Click);
			// 
			// chkConstSumRequire
			// 
			this.chkConstSumRequire.BackColor = System.Drawing.SystemColors.Control;
			this.chkConstSumRequire.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkConstSumRequire.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkConstSumRequire.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkConstSumRequire.Location = new System.Drawing.Point(56, 60);
			this.chkConstSumRequire.Name = "chkConstSumRequire";
			this.chkConstSumRequire.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkConstSumRequire.Size = new System.Drawing.Size(115, 17);
			this.chkConstSumRequire.TabIndex = 2;
			this.chkConstSumRequire.Text = "Require Response";
			this.chkConstSumRequire.UseVisualStyleBackColor = true;
			this.chkConstSumRequire.CheckStateChanged += new System.EventHandler(this.chkConstSumRequire_CheckStateChanged);
			// 
			// fraConstSumNumericSettings
			// 
			this.fraConstSumNumericSettings.Controls.Add(this.chkConstSumNumericAllowDecimal);
			this.fraConstSumNumericSettings.Controls.Add(this.chkConstSumNumericRequireZero);
			this.fraConstSumNumericSettings.Location = new System.Drawing.Point(216, 24);
			this.fraConstSumNumericSettings.Name = "fraConstSumNumericSettings";
			this.fraConstSumNumericSettings.Size = new System.Drawing.Size(225, 89);
			this.fraConstSumNumericSettings.TabIndex = 4;
			this.fraConstSumNumericSettings.TabStop = false;
			this.fraConstSumNumericSettings.Text = "Numeric Input Box Settings";
			// 
			// chkConstSumNumericAllowDecimal
			// 
			this.chkConstSumNumericAllowDecimal.BackColor = System.Drawing.SystemColors.Control;
			this.chkConstSumNumericAllowDecimal.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkConstSumNumericAllowDecimal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkConstSumNumericAllowDecimal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkConstSumNumericAllowDecimal.Location = new System.Drawing.Point(15, 24);
			this.chkConstSumNumericAllowDecimal.Name = "chkConstSumNumericAllowDecimal";
			this.chkConstSumNumericAllowDecimal.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkConstSumNumericAllowDecimal.Size = new System.Drawing.Size(161, 17);
			this.chkConstSumNumericAllowDecimal.TabIndex = 0;
			this.chkConstSumNumericAllowDecimal.Text = "Allow Decimal Values";
			this.chkConstSumNumericAllowDecimal.UseVisualStyleBackColor = true;
			this.chkConstSumNumericAllowDecimal.CheckStateChanged += new System.EventHandler(this.chkConstSumNumericAllowDecimal_CheckStateChanged);
			// 
			// chkConstSumNumericRequireZero
			// 
			this.chkConstSumNumericRequireZero.BackColor = System.Drawing.SystemColors.Control;
			this.chkConstSumNumericRequireZero.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkConstSumNumericRequireZero.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkConstSumNumericRequireZero.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkConstSumNumericRequireZero.Location = new System.Drawing.Point(15, 48);
			this.chkConstSumNumericRequireZero.Name = "chkConstSumNumericRequireZero";
			this.chkConstSumNumericRequireZero.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkConstSumNumericRequireZero.Size = new System.Drawing.Size(200, 30);
			this.chkConstSumNumericRequireZero.TabIndex = 1;
			this.chkConstSumNumericRequireZero.Text = "Require all input boxes to have an answer";
			this.chkConstSumNumericRequireZero.UseVisualStyleBackColor = true;
			this.chkConstSumNumericRequireZero.CheckStateChanged += new System.EventHandler(this.chkConstSumNumericRequireZero_CheckStateChanged);
			// 
			// lblConstSumTotal
			// 
			this.lblConstSumTotal.BackColor = System.Drawing.SystemColors.Control;
			this.lblConstSumTotal.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblConstSumTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblConstSumTotal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblConstSumTotal.Location = new System.Drawing.Point(16, 32);
			this.lblConstSumTotal.Name = "lblConstSumTotal";
			this.lblConstSumTotal.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblConstSumTotal.Size = new System.Drawing.Size(33, 17);
			this.lblConstSumTotal.TabIndex = 0;
			this.lblConstSumTotal.Text = "Total";
			this.lblConstSumTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// EditGridVariableForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(476, 617);
			this.ControlBox = false;
			this.Controls.Add(this.imgErrorStringTip);
			this.Controls.Add(this.txtErrorString);
			this.Controls.Add(this.fraInputLabel);
			this.Controls.Add(this.fraCellTextAlign);
			this.Controls.Add(this.fraListItem);
			this.Controls.Add(this.fraVarType);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.lblErrorString);
			this.Controls.Add(this.lblEnterTwiceHint);
			this.Controls.Add(this.multiPanel1);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "EditGridVariableForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Grid Row/Column Label and Question";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditGridVariableForm_KeyDown);
			this.Load += new System.EventHandler(this.frmGridVariableEdit_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmGridVariableEdit_HelpRequested);
			this.fraInputLabel.ResumeLayout(false);
			this.fraCellTextAlign.ResumeLayout(false);
			this.fraListItem.ResumeLayout(false);
			this.fraVarType.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.imgErrorStringTip)).EndInit();
			this.multiPanel1.ResumeLayout(false);
			this.panelNumeric.ResumeLayout(false);
			this.fraNumeric.ResumeLayout(false);
			this.panelOpenEnd.ResumeLayout(false);
			this.fraOpenEnd.ResumeLayout(false);
			this.fraOpenEnd.PerformLayout();
			this.panelSelect.ResumeLayout(false);
			this.fraSelect.ResumeLayout(false);
			this.fraSelectFormat.ResumeLayout(false);
			this.fraCheckBoxSettings.ResumeLayout(false);
			this.fraComboBoxSettings.ResumeLayout(false);
			this.fraComboBoxSettings.PerformLayout();
			this.fraRadioButtonSettings.ResumeLayout(false);
			this.panelRank.ResumeLayout(false);
			this.fraRank.ResumeLayout(false);
			this.fraNumResps.ResumeLayout(false);
			this.fraNumResps.PerformLayout();
			this.fraRankComboBoxSettings.ResumeLayout(false);
			this.fraRankComboBoxSettings.PerformLayout();
			this.fraRankFormat.ResumeLayout(false);
			this.panelConstSum.ResumeLayout(false);
			this.fraConstSum.ResumeLayout(false);
			this.fraConstSumNumericSettings.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
