/*
 * A WinForms panel that edits one BYO question's display settings and keeps the collapsed state of
 * its eight group panels between sessions. Initialize pushes values from an
 * AcbcByoQuestionSettings into the child controls and fills each combo box's item list. It then
 * reads the collapsed flags from the application settings store. Verify range-checks two numeric
 * fields, and SaveToQuestionTemplate copies every control value back onto the same settings type
 * and writes the collapsed flags. A chain of SizeChanged handlers keeps the groups stacked top to
 * bottom. Static helpers translate enum values to and from the combo indexes.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	/// <summary>
	/// Settings view for one question type. The groups are laid out in a single column in the order
	/// the SizeChanged chain enforces, and the controls have no values until Initialize runs.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class AcbcByoSettingsView : UserControl, IAcbcQuestionSettingsView
	{
		#region Designer generated

		/// <summary>
		/// Only builds and positions the child controls; combo lists and field values are filled
		/// later by Initialize.
		/// </summary>
		public AcbcByoSettingsView()
		{
			InitializeComponent();
		}

		//UserControl overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// The designer container is released only on an explicit Dispose, not when called from
			// a finalizer, before the base class tears down the child controls.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private global::System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		internal global::BRASATEC.Desktop.WinForms.Core.GroupPanel groupRightPanel;
		/// <summary>
		/// The NumericTextBox width fields are limited to four characters, so the largest value
		/// they can hold is 9999.
		/// </summary>
		internal global::BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlRightPanelWidth;
		internal global::System.Windows.Forms.Label lblRightPanelWidth;
		internal global::System.Windows.Forms.ComboBox cboRightPanelVerticalPosition;
		internal global::System.Windows.Forms.Label lblRightPanelVerticalPosition;
		internal global::System.Windows.Forms.ComboBox cboRightPanelHorizontalPosition;
		internal global::System.Windows.Forms.Label lblRightPanelHorizontalPosition;
		internal global::BRASATEC.Desktop.WinForms.Core.GroupPanel groupLeftPanel;
		internal global::BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlLeftPanelWidth;
		internal global::System.Windows.Forms.Label lblLeftPanelWidth;
		internal global::System.Windows.Forms.ComboBox cboLeftPanelVerticalPosition;
		internal global::System.Windows.Forms.Label lblLeftPanelVerticalPosition;
		internal global::System.Windows.Forms.ComboBox cboLeftPanelHorizontalPosition;
		internal global::System.Windows.Forms.Label lblLeftPanelHorizontalPosition;
		internal global::BRASATEC.Desktop.WinForms.Core.GroupPanel groupTopPanel;
		internal global::System.Windows.Forms.ComboBox cboTopPanelHorizontalPosition;
		internal global::System.Windows.Forms.Label lblTopPanelHorizontalPosition;
		internal global::BRASATEC.Desktop.WinForms.Core.GroupPanel groupBottomPanel;
		internal global::System.Windows.Forms.ComboBox cboBottomPanelHorizontalPosition;
		internal global::System.Windows.Forms.Label lblBottomPanelHorizontalPosition;
		internal global::BRASATEC.Desktop.WinForms.Core.GroupPanel groupQuestionFormat;
		internal ColorPickerView ctlProhibErrorColor;
		internal ColorPickerView ctlHeaderRowBackColor;
		internal global::BRASATEC.Desktop.WinForms.Core.NumericTextBox txtConceptBorder;
		internal global::System.Windows.Forms.Label lblConceptBorder;
		internal global::System.Windows.Forms.ComboBox cboTaskAlign;
		internal global::System.Windows.Forms.Label lblTaskAlign;
		internal global::System.Windows.Forms.ComboBox cboLayout;
		internal global::System.Windows.Forms.Label lblLayout;
		internal global::BRASATEC.Desktop.WinForms.Core.NumericTextBox txtCellBorder;
		internal global::System.Windows.Forms.Label lblCellBorder;
		internal global::BRASATEC.Desktop.WinForms.Core.NumericTextBox txtCellPadding;
		internal global::System.Windows.Forms.Label lblCellPadding;
		internal global::BRASATEC.Desktop.WinForms.Core.NumericTextBox txtTaskWidth;
		internal global::System.Windows.Forms.Label lblTaskWidth;
		internal global::BRASATEC.Desktop.WinForms.Core.NumericTextBox txtQuestionWidth;
		internal global::System.Windows.Forms.Label lblQuestionWidth;
		internal global::BRASATEC.Desktop.WinForms.Core.GroupPanel groupAttributeLabelsDisplay;
		/// <summary>
		/// Limited to three characters. Verify also restricts this percentage field to 0 through
		/// 100.
		/// </summary>
		internal global::BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlAttColWidth;
		internal global::System.Windows.Forms.Label lblAttColWidth;
		internal global::System.Windows.Forms.ComboBox cboShowAttributeColumn;
		internal global::System.Windows.Forms.Label lblShowAttributeColumn;
		internal global::System.Windows.Forms.ComboBox cboAttColLabelAlign;
		internal global::System.Windows.Forms.Label lblAttColLabelAlign;
		internal ScriptTextBox ctlRightPanelText;
		internal global::System.Windows.Forms.Label label6;
		internal ScriptTextBox ctlLeftPanelText;
		internal global::System.Windows.Forms.Label label5;
		internal ScriptTextBox ctlTopPanelText;
		internal global::System.Windows.Forms.Label lblTopPanel;
		internal ScriptTextBox ctlBottomPanelText;
		internal global::System.Windows.Forms.Label label4;
		internal ScriptTextBox ctlAttColLabel;
		internal global::System.Windows.Forms.Label lblAttColLabel;
		internal global::BRASATEC.Desktop.WinForms.Core.GroupPanel groupLevelDisplay;
		internal ScriptTextBox ctlLevDefaultText;
		internal global::System.Windows.Forms.Label lblLevDefaultText;
		internal ScriptTextBox ctlLevColLabel;
		internal global::System.Windows.Forms.Label lblLevColLabel;
		internal global::System.Windows.Forms.ComboBox cboLevColLabelAlign;
		internal global::System.Windows.Forms.Label lblLevColLabelAlign;
		internal MiniFormattedTextEditorControl ctlAttLabels;
		internal MiniFormattedTextEditorControl ctlLevLabels;
		internal global::BRASATEC.Desktop.WinForms.Core.GroupPanel groupPriceDisplay;
		internal ColorPickerView ctlPriceAdjustmentWarningColor;
		internal ColorPickerView ctlTotalRowBackColor;
		internal global::System.Windows.Forms.Label lblPriceBoxWidth;
		internal ScriptTextBox ctlTotalLabel;
		internal global::System.Windows.Forms.Label lblTotalLabel;
		internal ScriptTextBox ctlNeutralPrice;
		internal global::System.Windows.Forms.Label lblNeutralPrice;
		internal ScriptTextBox ctlNegativePrice;
		internal global::System.Windows.Forms.Label lblNegativePrice;
		internal ScriptTextBox ctlPositivePrice;
		internal global::System.Windows.Forms.Label lblPositivePrice;
		internal ScriptTextBox ctlPriceColLabel;
		internal global::System.Windows.Forms.Label lblPriceColLabel;
		internal global::System.Windows.Forms.ComboBox cboPriceColLabelAlign;
		internal global::System.Windows.Forms.Label lblPriceColLabelAlign;
		/// <summary>
		/// A ScriptTextBox rather than a NumericTextBox, unlike the other width fields. Verify
		/// accepts script here and checks the value against 0 through 1000.
		/// </summary>
		internal ScriptTextBox ctlPriceBoxWidth;
		/// <summary>
		/// Creates every child control, then suspends layout while properties are set, so the
		/// groups are positioned only once at the end. The starting Top values (1, 181, 347, 500,
		/// 808, 906, 1004, 1144) follow the same order as the SizeChanged chain. SizeChanged is
		/// wired on every group except groupRightPanel, which has nothing below it to move.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.groupRightPanel = new global::BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.ctlRightPanelText = new ScriptTextBox();
			this.label6 = new global::System.Windows.Forms.Label();
			this.ctlRightPanelWidth = new global::BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.lblRightPanelWidth = new global::System.Windows.Forms.Label();
			this.cboRightPanelVerticalPosition = new global::System.Windows.Forms.ComboBox();
			this.lblRightPanelVerticalPosition = new global::System.Windows.Forms.Label();
			this.cboRightPanelHorizontalPosition = new global::System.Windows.Forms.ComboBox();
			this.lblRightPanelHorizontalPosition = new global::System.Windows.Forms.Label();
			this.groupLeftPanel = new global::BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.ctlLeftPanelText = new ScriptTextBox();
			this.label5 = new global::System.Windows.Forms.Label();
			this.ctlLeftPanelWidth = new global::BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.lblLeftPanelWidth = new global::System.Windows.Forms.Label();
			this.cboLeftPanelVerticalPosition = new global::System.Windows.Forms.ComboBox();
			this.lblLeftPanelVerticalPosition = new global::System.Windows.Forms.Label();
			this.cboLeftPanelHorizontalPosition = new global::System.Windows.Forms.ComboBox();
			this.lblLeftPanelHorizontalPosition = new global::System.Windows.Forms.Label();
			this.groupTopPanel = new global::BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.ctlTopPanelText = new ScriptTextBox();
			this.lblTopPanel = new global::System.Windows.Forms.Label();
			this.cboTopPanelHorizontalPosition = new global::System.Windows.Forms.ComboBox();
			this.lblTopPanelHorizontalPosition = new global::System.Windows.Forms.Label();
			this.groupBottomPanel = new global::BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.ctlBottomPanelText = new ScriptTextBox();
			this.label4 = new global::System.Windows.Forms.Label();
			this.cboBottomPanelHorizontalPosition = new global::System.Windows.Forms.ComboBox();
			this.lblBottomPanelHorizontalPosition = new global::System.Windows.Forms.Label();
			this.groupQuestionFormat = new global::BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.ctlProhibErrorColor = new ColorPickerView();
			this.ctlHeaderRowBackColor = new ColorPickerView();
			this.txtConceptBorder = new global::BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.lblConceptBorder = new global::System.Windows.Forms.Label();
			this.cboTaskAlign = new global::System.Windows.Forms.ComboBox();
			this.lblTaskAlign = new global::System.Windows.Forms.Label();
			this.cboLayout = new global::System.Windows.Forms.ComboBox();
			this.lblLayout = new global::System.Windows.Forms.Label();
			this.txtCellBorder = new global::BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.lblCellBorder = new global::System.Windows.Forms.Label();
			this.txtCellPadding = new global::BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.lblCellPadding = new global::System.Windows.Forms.Label();
			this.txtTaskWidth = new global::BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.lblTaskWidth = new global::System.Windows.Forms.Label();
			this.txtQuestionWidth = new global::BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.lblQuestionWidth = new global::System.Windows.Forms.Label();
			this.groupAttributeLabelsDisplay = new global::BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.ctlAttLabels = new MiniFormattedTextEditorControl();
			this.ctlAttColLabel = new ScriptTextBox();
			this.lblAttColLabel = new global::System.Windows.Forms.Label();
			this.ctlAttColWidth = new global::BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.lblAttColWidth = new global::System.Windows.Forms.Label();
			this.cboShowAttributeColumn = new global::System.Windows.Forms.ComboBox();
			this.lblShowAttributeColumn = new global::System.Windows.Forms.Label();
			this.cboAttColLabelAlign = new global::System.Windows.Forms.ComboBox();
			this.lblAttColLabelAlign = new global::System.Windows.Forms.Label();
			this.groupLevelDisplay = new global::BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.ctlLevLabels = new MiniFormattedTextEditorControl();
			this.ctlLevDefaultText = new ScriptTextBox();
			this.lblLevDefaultText = new global::System.Windows.Forms.Label();
			this.ctlLevColLabel = new ScriptTextBox();
			this.lblLevColLabel = new global::System.Windows.Forms.Label();
			this.cboLevColLabelAlign = new global::System.Windows.Forms.ComboBox();
			this.lblLevColLabelAlign = new global::System.Windows.Forms.Label();
			this.groupPriceDisplay = new global::BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.ctlPriceBoxWidth = new ScriptTextBox();
			this.ctlPriceAdjustmentWarningColor = new ColorPickerView();
			this.ctlTotalRowBackColor = new ColorPickerView();
			this.lblPriceBoxWidth = new global::System.Windows.Forms.Label();
			this.ctlTotalLabel = new ScriptTextBox();
			this.lblTotalLabel = new global::System.Windows.Forms.Label();
			this.ctlNeutralPrice = new ScriptTextBox();
			this.lblNeutralPrice = new global::System.Windows.Forms.Label();
			this.ctlNegativePrice = new ScriptTextBox();
			this.lblNegativePrice = new global::System.Windows.Forms.Label();
			this.ctlPositivePrice = new ScriptTextBox();
			this.lblPositivePrice = new global::System.Windows.Forms.Label();
			this.ctlPriceColLabel = new ScriptTextBox();
			this.lblPriceColLabel = new global::System.Windows.Forms.Label();
			this.cboPriceColLabelAlign = new global::System.Windows.Forms.ComboBox();
			this.lblPriceColLabelAlign = new global::System.Windows.Forms.Label();
			this.groupRightPanel.SuspendLayout();
			this.groupLeftPanel.SuspendLayout();
			this.groupTopPanel.SuspendLayout();
			this.groupBottomPanel.SuspendLayout();
			this.groupQuestionFormat.SuspendLayout();
			this.groupAttributeLabelsDisplay.SuspendLayout();
			this.groupLevelDisplay.SuspendLayout();
			this.groupPriceDisplay.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupRightPanel
			// 
			this.groupRightPanel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.groupRightPanel.BackColor = global::System.Drawing.SystemColors.Control;
			this.groupRightPanel.Controls.Add(this.ctlRightPanelText);
			this.groupRightPanel.Controls.Add(this.label6);
			this.groupRightPanel.Controls.Add(this.ctlRightPanelWidth);
			this.groupRightPanel.Controls.Add(this.lblRightPanelWidth);
			this.groupRightPanel.Controls.Add(this.cboRightPanelVerticalPosition);
			this.groupRightPanel.Controls.Add(this.lblRightPanelVerticalPosition);
			this.groupRightPanel.Controls.Add(this.cboRightPanelHorizontalPosition);
			this.groupRightPanel.Controls.Add(this.lblRightPanelHorizontalPosition);
			this.groupRightPanel.Location = new System.Drawing.Point(0, 1144);
			this.groupRightPanel.Name = "groupRightPanel";
			this.groupRightPanel.Size = new System.Drawing.Size(837, 138);
			this.groupRightPanel.TabIndex = 7;
			this.groupRightPanel.TabStop = false;
			this.groupRightPanel.Text = "Right Panel";
			// 
			// ctlRightPanelText
			// 
			this.ctlRightPanelText.AllowDecimal = false;
			this.ctlRightPanelText.AllowEmpty = false;
			this.ctlRightPanelText.AllowNegative = true;
			this.ctlRightPanelText.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlRightPanelText.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlRightPanelText.HtmlToolbar = true;
			this.ctlRightPanelText.Location = new System.Drawing.Point(261, 23);
			this.ctlRightPanelText.Name = "ctlRightPanelText";
			this.ctlRightPanelText.Numeric = false;
			this.ctlRightPanelText.Size = new System.Drawing.Size(506, 25);
			this.ctlRightPanelText.TabIndex = 0;
			// 
			// label6
			// 
			this.label6.BackColor = global::System.Drawing.SystemColors.Control;
			this.label6.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.label6.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.label6.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.label6.Location = new System.Drawing.Point(162, 29);
			this.label6.Name = "label6";
			this.label6.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.label6.Size = new System.Drawing.Size(97, 17);
			this.label6.TabIndex = 0;
			this.label6.Text = "Right Panel Text";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ctlRightPanelWidth
			// 
			this.ctlRightPanelWidth.Location = new System.Drawing.Point(261, 108);
			this.ctlRightPanelWidth.MaxLength = 4;
			this.ctlRightPanelWidth.Name = "ctlRightPanelWidth";
			this.ctlRightPanelWidth.Size = new System.Drawing.Size(33, 20);
			this.ctlRightPanelWidth.TabIndex = 3;
			this.ctlRightPanelWidth.Text = "0";
			// 
			// lblRightPanelWidth
			// 
			this.lblRightPanelWidth.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblRightPanelWidth.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblRightPanelWidth.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblRightPanelWidth.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblRightPanelWidth.Location = new System.Drawing.Point(84, 104);
			this.lblRightPanelWidth.Name = "lblRightPanelWidth";
			this.lblRightPanelWidth.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblRightPanelWidth.Size = new System.Drawing.Size(175, 27);
			this.lblRightPanelWidth.TabIndex = 6;
			this.lblRightPanelWidth.Text = "Width (pixels)";
			this.lblRightPanelWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboRightPanelVerticalPosition
			// 
			this.cboRightPanelVerticalPosition.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboRightPanelVerticalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboRightPanelVerticalPosition.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRightPanelVerticalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboRightPanelVerticalPosition.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboRightPanelVerticalPosition.Location = new System.Drawing.Point(261, 81);
			this.cboRightPanelVerticalPosition.Name = "cboRightPanelVerticalPosition";
			this.cboRightPanelVerticalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboRightPanelVerticalPosition.Size = new System.Drawing.Size(108, 21);
			this.cboRightPanelVerticalPosition.TabIndex = 2;
			// 
			// lblRightPanelVerticalPosition
			// 
			this.lblRightPanelVerticalPosition.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblRightPanelVerticalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblRightPanelVerticalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblRightPanelVerticalPosition.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblRightPanelVerticalPosition.Location = new System.Drawing.Point(87, 77);
			this.lblRightPanelVerticalPosition.Name = "lblRightPanelVerticalPosition";
			this.lblRightPanelVerticalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblRightPanelVerticalPosition.Size = new System.Drawing.Size(172, 27);
			this.lblRightPanelVerticalPosition.TabIndex = 4;
			this.lblRightPanelVerticalPosition.Text = "Vertical Position";
			this.lblRightPanelVerticalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboRightPanelHorizontalPosition
			// 
			this.cboRightPanelHorizontalPosition.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboRightPanelHorizontalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboRightPanelHorizontalPosition.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRightPanelHorizontalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboRightPanelHorizontalPosition.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboRightPanelHorizontalPosition.Location = new System.Drawing.Point(261, 54);
			this.cboRightPanelHorizontalPosition.Name = "cboRightPanelHorizontalPosition";
			this.cboRightPanelHorizontalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboRightPanelHorizontalPosition.Size = new System.Drawing.Size(108, 21);
			this.cboRightPanelHorizontalPosition.TabIndex = 1;
			// 
			// lblRightPanelHorizontalPosition
			// 
			this.lblRightPanelHorizontalPosition.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblRightPanelHorizontalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblRightPanelHorizontalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblRightPanelHorizontalPosition.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblRightPanelHorizontalPosition.Location = new System.Drawing.Point(90, 50);
			this.lblRightPanelHorizontalPosition.Name = "lblRightPanelHorizontalPosition";
			this.lblRightPanelHorizontalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblRightPanelHorizontalPosition.Size = new System.Drawing.Size(169, 27);
			this.lblRightPanelHorizontalPosition.TabIndex = 2;
			this.lblRightPanelHorizontalPosition.Text = "Horizontal Position";
			this.lblRightPanelHorizontalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupLeftPanel
			// 
			this.groupLeftPanel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.groupLeftPanel.BackColor = global::System.Drawing.SystemColors.Control;
			this.groupLeftPanel.Controls.Add(this.ctlLeftPanelText);
			this.groupLeftPanel.Controls.Add(this.label5);
			this.groupLeftPanel.Controls.Add(this.ctlLeftPanelWidth);
			this.groupLeftPanel.Controls.Add(this.lblLeftPanelWidth);
			this.groupLeftPanel.Controls.Add(this.cboLeftPanelVerticalPosition);
			this.groupLeftPanel.Controls.Add(this.lblLeftPanelVerticalPosition);
			this.groupLeftPanel.Controls.Add(this.cboLeftPanelHorizontalPosition);
			this.groupLeftPanel.Controls.Add(this.lblLeftPanelHorizontalPosition);
			this.groupLeftPanel.Location = new System.Drawing.Point(0, 1004);
			this.groupLeftPanel.Name = "groupLeftPanel";
			this.groupLeftPanel.Size = new System.Drawing.Size(837, 134);
			this.groupLeftPanel.TabIndex = 6;
			this.groupLeftPanel.TabStop = false;
			this.groupLeftPanel.Text = "Left Panel";
			this.groupLeftPanel.SizeChanged += new global::System.EventHandler(this.groupLeftPanel_SizeChanged);
			// 
			// ctlLeftPanelText
			// 
			this.ctlLeftPanelText.AllowDecimal = false;
			this.ctlLeftPanelText.AllowEmpty = false;
			this.ctlLeftPanelText.AllowNegative = true;
			this.ctlLeftPanelText.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlLeftPanelText.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlLeftPanelText.HtmlToolbar = true;
			this.ctlLeftPanelText.Location = new System.Drawing.Point(261, 23);
			this.ctlLeftPanelText.Name = "ctlLeftPanelText";
			this.ctlLeftPanelText.Numeric = false;
			this.ctlLeftPanelText.Size = new System.Drawing.Size(506, 25);
			this.ctlLeftPanelText.TabIndex = 0;
			// 
			// label5
			// 
			this.label5.BackColor = global::System.Drawing.SystemColors.Control;
			this.label5.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.label5.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.label5.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.label5.Location = new System.Drawing.Point(162, 29);
			this.label5.Name = "label5";
			this.label5.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.label5.Size = new System.Drawing.Size(97, 17);
			this.label5.TabIndex = 0;
			this.label5.Text = "Left Panel Text";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ctlLeftPanelWidth
			// 
			this.ctlLeftPanelWidth.Location = new System.Drawing.Point(261, 108);
			this.ctlLeftPanelWidth.MaxLength = 4;
			this.ctlLeftPanelWidth.Name = "ctlLeftPanelWidth";
			this.ctlLeftPanelWidth.Size = new System.Drawing.Size(33, 20);
			this.ctlLeftPanelWidth.TabIndex = 3;
			this.ctlLeftPanelWidth.Text = "0";
			// 
			// lblLeftPanelWidth
			// 
			this.lblLeftPanelWidth.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblLeftPanelWidth.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblLeftPanelWidth.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblLeftPanelWidth.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblLeftPanelWidth.Location = new System.Drawing.Point(87, 107);
			this.lblLeftPanelWidth.Name = "lblLeftPanelWidth";
			this.lblLeftPanelWidth.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblLeftPanelWidth.Size = new System.Drawing.Size(172, 21);
			this.lblLeftPanelWidth.TabIndex = 6;
			this.lblLeftPanelWidth.Text = "Width (pixels)";
			this.lblLeftPanelWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboLeftPanelVerticalPosition
			// 
			this.cboLeftPanelVerticalPosition.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboLeftPanelVerticalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboLeftPanelVerticalPosition.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLeftPanelVerticalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboLeftPanelVerticalPosition.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboLeftPanelVerticalPosition.Location = new System.Drawing.Point(261, 81);
			this.cboLeftPanelVerticalPosition.Name = "cboLeftPanelVerticalPosition";
			this.cboLeftPanelVerticalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboLeftPanelVerticalPosition.Size = new System.Drawing.Size(108, 21);
			this.cboLeftPanelVerticalPosition.TabIndex = 2;
			// 
			// lblLeftPanelVerticalPosition
			// 
			this.lblLeftPanelVerticalPosition.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblLeftPanelVerticalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblLeftPanelVerticalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblLeftPanelVerticalPosition.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblLeftPanelVerticalPosition.Location = new System.Drawing.Point(84, 78);
			this.lblLeftPanelVerticalPosition.Name = "lblLeftPanelVerticalPosition";
			this.lblLeftPanelVerticalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblLeftPanelVerticalPosition.Size = new System.Drawing.Size(175, 25);
			this.lblLeftPanelVerticalPosition.TabIndex = 4;
			this.lblLeftPanelVerticalPosition.Text = "Vertical Position";
			this.lblLeftPanelVerticalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboLeftPanelHorizontalPosition
			// 
			this.cboLeftPanelHorizontalPosition.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboLeftPanelHorizontalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboLeftPanelHorizontalPosition.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLeftPanelHorizontalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboLeftPanelHorizontalPosition.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboLeftPanelHorizontalPosition.Location = new System.Drawing.Point(261, 54);
			this.cboLeftPanelHorizontalPosition.Name = "cboLeftPanelHorizontalPosition";
			this.cboLeftPanelHorizontalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboLeftPanelHorizontalPosition.Size = new System.Drawing.Size(108, 21);
			this.cboLeftPanelHorizontalPosition.TabIndex = 1;
			// 
			// lblLeftPanelHorizontalPosition
			// 
			this.lblLeftPanelHorizontalPosition.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblLeftPanelHorizontalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblLeftPanelHorizontalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblLeftPanelHorizontalPosition.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblLeftPanelHorizontalPosition.Location = new System.Drawing.Point(84, 50);
			this.lblLeftPanelHorizontalPosition.Name = "lblLeftPanelHorizontalPosition";
			this.lblLeftPanelHorizontalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblLeftPanelHorizontalPosition.Size = new System.Drawing.Size(175, 27);
			this.lblLeftPanelHorizontalPosition.TabIndex = 2;
			this.lblLeftPanelHorizontalPosition.Text = "Horizontal Position";
			this.lblLeftPanelHorizontalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupTopPanel
			// 
			this.groupTopPanel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.groupTopPanel.BackColor = global::System.Drawing.SystemColors.Control;
			this.groupTopPanel.Controls.Add(this.ctlTopPanelText);
			this.groupTopPanel.Controls.Add(this.lblTopPanel);
			this.groupTopPanel.Controls.Add(this.cboTopPanelHorizontalPosition);
			this.groupTopPanel.Controls.Add(this.lblTopPanelHorizontalPosition);
			this.groupTopPanel.Location = new System.Drawing.Point(0, 808);
			this.groupTopPanel.Name = "groupTopPanel";
			this.groupTopPanel.Size = new System.Drawing.Size(837, 92);
			this.groupTopPanel.TabIndex = 4;
			this.groupTopPanel.TabStop = false;
			this.groupTopPanel.Text = "Top Panel";
			this.groupTopPanel.SizeChanged += new global::System.EventHandler(this.groupTopPanel_SizeChanged);
			// 
			// ctlTopPanelText
			// 
			this.ctlTopPanelText.AllowDecimal = false;
			this.ctlTopPanelText.AllowEmpty = false;
			this.ctlTopPanelText.AllowNegative = true;
			this.ctlTopPanelText.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlTopPanelText.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlTopPanelText.HtmlToolbar = true;
			this.ctlTopPanelText.Location = new System.Drawing.Point(261, 23);
			this.ctlTopPanelText.Name = "ctlTopPanelText";
			this.ctlTopPanelText.Numeric = false;
			this.ctlTopPanelText.Size = new System.Drawing.Size(506, 25);
			this.ctlTopPanelText.TabIndex = 0;
			// 
			// lblTopPanel
			// 
			this.lblTopPanel.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblTopPanel.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblTopPanel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblTopPanel.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblTopPanel.Location = new System.Drawing.Point(162, 29);
			this.lblTopPanel.Name = "lblTopPanel";
			this.lblTopPanel.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblTopPanel.Size = new System.Drawing.Size(97, 17);
			this.lblTopPanel.TabIndex = 0;
			this.lblTopPanel.Text = "Top Panel Text";
			this.lblTopPanel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cboTopPanelHorizontalPosition
			// 
			this.cboTopPanelHorizontalPosition.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboTopPanelHorizontalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboTopPanelHorizontalPosition.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTopPanelHorizontalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboTopPanelHorizontalPosition.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboTopPanelHorizontalPosition.Location = new System.Drawing.Point(261, 54);
			this.cboTopPanelHorizontalPosition.Name = "cboTopPanelHorizontalPosition";
			this.cboTopPanelHorizontalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboTopPanelHorizontalPosition.Size = new System.Drawing.Size(108, 21);
			this.cboTopPanelHorizontalPosition.TabIndex = 1;
			// 
			// lblTopPanelHorizontalPosition
			// 
			this.lblTopPanelHorizontalPosition.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblTopPanelHorizontalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblTopPanelHorizontalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblTopPanelHorizontalPosition.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblTopPanelHorizontalPosition.Location = new System.Drawing.Point(81, 46);
			this.lblTopPanelHorizontalPosition.Name = "lblTopPanelHorizontalPosition";
			this.lblTopPanelHorizontalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblTopPanelHorizontalPosition.Size = new System.Drawing.Size(178, 35);
			this.lblTopPanelHorizontalPosition.TabIndex = 2;
			this.lblTopPanelHorizontalPosition.Text = "Horizontal Position";
			this.lblTopPanelHorizontalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBottomPanel
			// 
			this.groupBottomPanel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.groupBottomPanel.BackColor = global::System.Drawing.SystemColors.Control;
			this.groupBottomPanel.Controls.Add(this.ctlBottomPanelText);
			this.groupBottomPanel.Controls.Add(this.label4);
			this.groupBottomPanel.Controls.Add(this.cboBottomPanelHorizontalPosition);
			this.groupBottomPanel.Controls.Add(this.lblBottomPanelHorizontalPosition);
			this.groupBottomPanel.Location = new System.Drawing.Point(0, 906);
			this.groupBottomPanel.Name = "groupBottomPanel";
			this.groupBottomPanel.Size = new System.Drawing.Size(837, 92);
			this.groupBottomPanel.TabIndex = 5;
			this.groupBottomPanel.TabStop = false;
			this.groupBottomPanel.Text = "Bottom Panel";
			this.groupBottomPanel.SizeChanged += new global::System.EventHandler(this.groupBottomPanel_SizeChanged);
			// 
			// ctlBottomPanelText
			// 
			this.ctlBottomPanelText.AllowDecimal = false;
			this.ctlBottomPanelText.AllowEmpty = false;
			this.ctlBottomPanelText.AllowNegative = true;
			this.ctlBottomPanelText.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlBottomPanelText.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlBottomPanelText.HtmlToolbar = true;
			this.ctlBottomPanelText.Location = new System.Drawing.Point(261, 23);
			this.ctlBottomPanelText.Name = "ctlBottomPanelText";
			this.ctlBottomPanelText.Numeric = false;
			this.ctlBottomPanelText.Size = new System.Drawing.Size(506, 25);
			this.ctlBottomPanelText.TabIndex = 0;
			// 
			// label4
			// 
			this.label4.BackColor = global::System.Drawing.SystemColors.Control;
			this.label4.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.label4.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.label4.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.label4.Location = new System.Drawing.Point(162, 29);
			this.label4.Name = "label4";
			this.label4.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.label4.Size = new System.Drawing.Size(97, 17);
			this.label4.TabIndex = 0;
			this.label4.Text = "Bottom Panel Text";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cboBottomPanelHorizontalPosition
			// 
			this.cboBottomPanelHorizontalPosition.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboBottomPanelHorizontalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboBottomPanelHorizontalPosition.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboBottomPanelHorizontalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboBottomPanelHorizontalPosition.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboBottomPanelHorizontalPosition.Location = new System.Drawing.Point(261, 54);
			this.cboBottomPanelHorizontalPosition.Name = "cboBottomPanelHorizontalPosition";
			this.cboBottomPanelHorizontalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboBottomPanelHorizontalPosition.Size = new System.Drawing.Size(108, 21);
			this.cboBottomPanelHorizontalPosition.TabIndex = 1;
			// 
			// lblBottomPanelHorizontalPosition
			// 
			this.lblBottomPanelHorizontalPosition.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblBottomPanelHorizontalPosition.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblBottomPanelHorizontalPosition.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblBottomPanelHorizontalPosition.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblBottomPanelHorizontalPosition.Location = new System.Drawing.Point(87, 46);
			this.lblBottomPanelHorizontalPosition.Name = "lblBottomPanelHorizontalPosition";
			this.lblBottomPanelHorizontalPosition.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblBottomPanelHorizontalPosition.Size = new System.Drawing.Size(172, 34);
			this.lblBottomPanelHorizontalPosition.TabIndex = 2;
			this.lblBottomPanelHorizontalPosition.Text = "Horizontal Position";
			this.lblBottomPanelHorizontalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupQuestionFormat
			// 
			this.groupQuestionFormat.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.groupQuestionFormat.BackColor = global::System.Drawing.SystemColors.Control;
			this.groupQuestionFormat.Controls.Add(this.ctlProhibErrorColor);
			this.groupQuestionFormat.Controls.Add(this.ctlHeaderRowBackColor);
			this.groupQuestionFormat.Controls.Add(this.txtConceptBorder);
			this.groupQuestionFormat.Controls.Add(this.lblConceptBorder);
			this.groupQuestionFormat.Controls.Add(this.cboTaskAlign);
			this.groupQuestionFormat.Controls.Add(this.lblTaskAlign);
			this.groupQuestionFormat.Controls.Add(this.cboLayout);
			this.groupQuestionFormat.Controls.Add(this.lblLayout);
			this.groupQuestionFormat.Controls.Add(this.txtCellBorder);
			this.groupQuestionFormat.Controls.Add(this.lblCellBorder);
			this.groupQuestionFormat.Controls.Add(this.txtCellPadding);
			this.groupQuestionFormat.Controls.Add(this.lblCellPadding);
			this.groupQuestionFormat.Controls.Add(this.txtTaskWidth);
			this.groupQuestionFormat.Controls.Add(this.lblTaskWidth);
			this.groupQuestionFormat.Controls.Add(this.txtQuestionWidth);
			this.groupQuestionFormat.Controls.Add(this.lblQuestionWidth);
			this.groupQuestionFormat.Location = new System.Drawing.Point(0, 1);
			this.groupQuestionFormat.Name = "groupQuestionFormat";
			this.groupQuestionFormat.Size = new System.Drawing.Size(837, 175);
			this.groupQuestionFormat.TabIndex = 0;
			this.groupQuestionFormat.TabStop = false;
			this.groupQuestionFormat.Text = "Question Format";
			this.groupQuestionFormat.SizeChanged += new global::System.EventHandler(this.groupQuestionFormat_SizeChanged);
			// 
			// ctlProhibErrorColor
			// 
			this.ctlProhibErrorColor.AutoSize = true;
			this.ctlProhibErrorColor.Caption = "Prohibition Error Color";
			this.ctlProhibErrorColor.Color = "";
			this.ctlProhibErrorColor.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlProhibErrorColor.Location = new System.Drawing.Point(297, 136);
			this.ctlProhibErrorColor.Name = "ctlProhibErrorColor";
			this.ctlProhibErrorColor.Size = new System.Drawing.Size(307, 29);
			this.ctlProhibErrorColor.TabIndex = 8;
			// 
			// ctlHeaderRowBackColor
			// 
			this.ctlHeaderRowBackColor.AutoSize = true;
			this.ctlHeaderRowBackColor.Caption = "Header Row Background Color";
			this.ctlHeaderRowBackColor.Color = "";
			this.ctlHeaderRowBackColor.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlHeaderRowBackColor.Location = new System.Drawing.Point(333, 104);
			this.ctlHeaderRowBackColor.Name = "ctlHeaderRowBackColor";
			this.ctlHeaderRowBackColor.Size = new System.Drawing.Size(271, 29);
			this.ctlHeaderRowBackColor.TabIndex = 7;
			// 
			// txtConceptBorder
			// 
			this.txtConceptBorder.Location = new System.Drawing.Point(548, 78);
			this.txtConceptBorder.MaxLength = 4;
			this.txtConceptBorder.Name = "txtConceptBorder";
			this.txtConceptBorder.Size = new System.Drawing.Size(33, 20);
			this.txtConceptBorder.TabIndex = 6;
			this.txtConceptBorder.Text = "0";
			// 
			// lblConceptBorder
			// 
			this.lblConceptBorder.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblConceptBorder.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblConceptBorder.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblConceptBorder.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblConceptBorder.Location = new System.Drawing.Point(394, 76);
			this.lblConceptBorder.Name = "lblConceptBorder";
			this.lblConceptBorder.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblConceptBorder.Size = new System.Drawing.Size(150, 22);
			this.lblConceptBorder.TabIndex = 12;
			this.lblConceptBorder.Text = "Concept Border (pixels)";
			this.lblConceptBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboTaskAlign
			// 
			this.cboTaskAlign.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboTaskAlign.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboTaskAlign.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTaskAlign.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboTaskAlign.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboTaskAlign.Location = new System.Drawing.Point(219, 105);
			this.cboTaskAlign.Name = "cboTaskAlign";
			this.cboTaskAlign.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboTaskAlign.Size = new System.Drawing.Size(108, 21);
			this.cboTaskAlign.TabIndex = 3;
			// 
			// lblTaskAlign
			// 
			this.lblTaskAlign.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblTaskAlign.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblTaskAlign.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblTaskAlign.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblTaskAlign.Location = new System.Drawing.Point(9, 103);
			this.lblTaskAlign.Name = "lblTaskAlign";
			this.lblTaskAlign.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblTaskAlign.Size = new System.Drawing.Size(208, 23);
			this.lblTaskAlign.TabIndex = 6;
			this.lblTaskAlign.Text = "Task Alignment";
			this.lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboLayout
			// 
			this.cboLayout.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboLayout.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboLayout.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLayout.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboLayout.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboLayout.Location = new System.Drawing.Point(219, 26);
			this.cboLayout.Name = "cboLayout";
			this.cboLayout.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboLayout.Size = new System.Drawing.Size(108, 21);
			this.cboLayout.TabIndex = 0;
			// 
			// lblLayout
			// 
			this.lblLayout.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblLayout.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblLayout.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblLayout.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblLayout.Location = new System.Drawing.Point(9, 20);
			this.lblLayout.Name = "lblLayout";
			this.lblLayout.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblLayout.Size = new System.Drawing.Size(208, 30);
			this.lblLayout.TabIndex = 0;
			this.lblLayout.Text = "BYO Layout";
			this.lblLayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtCellBorder
			// 
			this.txtCellBorder.Location = new System.Drawing.Point(548, 52);
			this.txtCellBorder.MaxLength = 4;
			this.txtCellBorder.Name = "txtCellBorder";
			this.txtCellBorder.Size = new System.Drawing.Size(33, 20);
			this.txtCellBorder.TabIndex = 5;
			this.txtCellBorder.Text = "0";
			// 
			// lblCellBorder
			// 
			this.lblCellBorder.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblCellBorder.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblCellBorder.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblCellBorder.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblCellBorder.Location = new System.Drawing.Point(394, 50);
			this.lblCellBorder.Name = "lblCellBorder";
			this.lblCellBorder.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblCellBorder.Size = new System.Drawing.Size(150, 23);
			this.lblCellBorder.TabIndex = 10;
			this.lblCellBorder.Text = "Level Border (pixels)";
			this.lblCellBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtCellPadding
			// 
			this.txtCellPadding.Location = new System.Drawing.Point(548, 26);
			this.txtCellPadding.MaxLength = 4;
			this.txtCellPadding.Name = "txtCellPadding";
			this.txtCellPadding.Size = new System.Drawing.Size(33, 20);
			this.txtCellPadding.TabIndex = 4;
			this.txtCellPadding.Text = "0";
			// 
			// lblCellPadding
			// 
			this.lblCellPadding.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblCellPadding.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblCellPadding.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblCellPadding.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblCellPadding.Location = new System.Drawing.Point(394, 24);
			this.lblCellPadding.Name = "lblCellPadding";
			this.lblCellPadding.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblCellPadding.Size = new System.Drawing.Size(150, 22);
			this.lblCellPadding.TabIndex = 8;
			this.lblCellPadding.Text = "Cell Padding (pixels)";
			this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtTaskWidth
			// 
			this.txtTaskWidth.Location = new System.Drawing.Point(219, 79);
			this.txtTaskWidth.MaxLength = 4;
			this.txtTaskWidth.Name = "txtTaskWidth";
			this.txtTaskWidth.Size = new System.Drawing.Size(33, 20);
			this.txtTaskWidth.TabIndex = 2;
			this.txtTaskWidth.Text = "0";
			// 
			// lblTaskWidth
			// 
			this.lblTaskWidth.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblTaskWidth.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblTaskWidth.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblTaskWidth.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblTaskWidth.Location = new System.Drawing.Point(9, 72);
			this.lblTaskWidth.Name = "lblTaskWidth";
			this.lblTaskWidth.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblTaskWidth.Size = new System.Drawing.Size(208, 31);
			this.lblTaskWidth.TabIndex = 4;
			this.lblTaskWidth.Text = "Task Width (pixels)";
			this.lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtQuestionWidth
			// 
			this.txtQuestionWidth.Location = new System.Drawing.Point(219, 53);
			this.txtQuestionWidth.MaxLength = 4;
			this.txtQuestionWidth.Name = "txtQuestionWidth";
			this.txtQuestionWidth.Size = new System.Drawing.Size(33, 20);
			this.txtQuestionWidth.TabIndex = 1;
			this.txtQuestionWidth.Text = "0";
			// 
			// lblQuestionWidth
			// 
			this.lblQuestionWidth.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblQuestionWidth.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblQuestionWidth.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblQuestionWidth.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblQuestionWidth.Location = new System.Drawing.Point(9, 45);
			this.lblQuestionWidth.Name = "lblQuestionWidth";
			this.lblQuestionWidth.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblQuestionWidth.Size = new System.Drawing.Size(208, 32);
			this.lblQuestionWidth.TabIndex = 2;
			this.lblQuestionWidth.Text = "Question Width (pixels)";
			this.lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupAttributeLabelsDisplay
			// 
			this.groupAttributeLabelsDisplay.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.groupAttributeLabelsDisplay.BackColor = global::System.Drawing.SystemColors.Control;
			this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttLabels);
			this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttColLabel);
			this.groupAttributeLabelsDisplay.Controls.Add(this.lblAttColLabel);
			this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttColWidth);
			this.groupAttributeLabelsDisplay.Controls.Add(this.lblAttColWidth);
			this.groupAttributeLabelsDisplay.Controls.Add(this.cboShowAttributeColumn);
			this.groupAttributeLabelsDisplay.Controls.Add(this.lblShowAttributeColumn);
			this.groupAttributeLabelsDisplay.Controls.Add(this.cboAttColLabelAlign);
			this.groupAttributeLabelsDisplay.Controls.Add(this.lblAttColLabelAlign);
			this.groupAttributeLabelsDisplay.Location = new System.Drawing.Point(0, 181);
			this.groupAttributeLabelsDisplay.Name = "groupAttributeLabelsDisplay";
			this.groupAttributeLabelsDisplay.Size = new System.Drawing.Size(837, 160);
			this.groupAttributeLabelsDisplay.TabIndex = 1;
			this.groupAttributeLabelsDisplay.TabStop = false;
			this.groupAttributeLabelsDisplay.Text = "Attribute Labels Display";
			this.groupAttributeLabelsDisplay.SizeChanged += new global::System.EventHandler(this.groupAttributeLabelsDisplay_SizeChanged);
			// 
			// ctlAttLabels
			// 
			this.ctlAttLabels.Label = "Format";
			this.ctlAttLabels.Location = new System.Drawing.Point(172, 135);
			this.ctlAttLabels.Name = "ctlAttLabels";
			this.ctlAttLabels.Size = new System.Drawing.Size(137, 25);
			this.ctlAttLabels.TabIndex = 4;
			this.ctlAttLabels.UseSmallImage = true;
			// 
			// ctlAttColLabel
			// 
			this.ctlAttColLabel.AllowDecimal = false;
			this.ctlAttColLabel.AllowEmpty = false;
			this.ctlAttColLabel.AllowNegative = true;
			this.ctlAttColLabel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlAttColLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlAttColLabel.HtmlToolbar = true;
			this.ctlAttColLabel.Location = new System.Drawing.Point(261, 50);
			this.ctlAttColLabel.Name = "ctlAttColLabel";
			this.ctlAttColLabel.Numeric = false;
			this.ctlAttColLabel.Size = new System.Drawing.Size(506, 25);
			this.ctlAttColLabel.TabIndex = 1;
			// 
			// lblAttColLabel
			// 
			this.lblAttColLabel.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblAttColLabel.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblAttColLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblAttColLabel.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblAttColLabel.Location = new System.Drawing.Point(6, 56);
			this.lblAttColLabel.Name = "lblAttColLabel";
			this.lblAttColLabel.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblAttColLabel.Size = new System.Drawing.Size(253, 17);
			this.lblAttColLabel.TabIndex = 2;
			this.lblAttColLabel.Text = "Attribute Header Label";
			this.lblAttColLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ctlAttColWidth
			// 
			this.ctlAttColWidth.Location = new System.Drawing.Point(261, 109);
			this.ctlAttColWidth.MaxLength = 3;
			this.ctlAttColWidth.Name = "ctlAttColWidth";
			this.ctlAttColWidth.Size = new System.Drawing.Size(33, 20);
			this.ctlAttColWidth.TabIndex = 3;
			this.ctlAttColWidth.Text = "0";
			// 
			// lblAttColWidth
			// 
			this.lblAttColWidth.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblAttColWidth.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblAttColWidth.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblAttColWidth.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblAttColWidth.Location = new System.Drawing.Point(3, 99);
			this.lblAttColWidth.Name = "lblAttColWidth";
			this.lblAttColWidth.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblAttColWidth.Size = new System.Drawing.Size(256, 38);
			this.lblAttColWidth.TabIndex = 6;
			this.lblAttColWidth.Text = "Attribute Labels Column Width (%)";
			this.lblAttColWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboShowAttributeColumn
			// 
			this.cboShowAttributeColumn.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboShowAttributeColumn.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboShowAttributeColumn.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboShowAttributeColumn.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboShowAttributeColumn.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboShowAttributeColumn.Location = new System.Drawing.Point(261, 23);
			this.cboShowAttributeColumn.Name = "cboShowAttributeColumn";
			this.cboShowAttributeColumn.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboShowAttributeColumn.Size = new System.Drawing.Size(108, 21);
			this.cboShowAttributeColumn.TabIndex = 0;
			// 
			// lblShowAttributeColumn
			// 
			this.lblShowAttributeColumn.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblShowAttributeColumn.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblShowAttributeColumn.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblShowAttributeColumn.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblShowAttributeColumn.Location = new System.Drawing.Point(6, 20);
			this.lblShowAttributeColumn.Name = "lblShowAttributeColumn";
			this.lblShowAttributeColumn.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblShowAttributeColumn.Size = new System.Drawing.Size(253, 25);
			this.lblShowAttributeColumn.TabIndex = 0;
			this.lblShowAttributeColumn.Text = "Show Attribute Labels";
			this.lblShowAttributeColumn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboAttColLabelAlign
			// 
			this.cboAttColLabelAlign.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboAttColLabelAlign.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboAttColLabelAlign.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAttColLabelAlign.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboAttColLabelAlign.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboAttColLabelAlign.Location = new System.Drawing.Point(261, 81);
			this.cboAttColLabelAlign.Name = "cboAttColLabelAlign";
			this.cboAttColLabelAlign.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboAttColLabelAlign.Size = new System.Drawing.Size(108, 21);
			this.cboAttColLabelAlign.TabIndex = 2;
			// 
			// lblAttColLabelAlign
			// 
			this.lblAttColLabelAlign.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblAttColLabelAlign.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblAttColLabelAlign.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblAttColLabelAlign.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblAttColLabelAlign.Location = new System.Drawing.Point(6, 78);
			this.lblAttColLabelAlign.Name = "lblAttColLabelAlign";
			this.lblAttColLabelAlign.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblAttColLabelAlign.Size = new System.Drawing.Size(253, 24);
			this.lblAttColLabelAlign.TabIndex = 4;
			this.lblAttColLabelAlign.Text = "Attribute Header Justify";
			this.lblAttColLabelAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupLevelDisplay
			// 
			this.groupLevelDisplay.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.groupLevelDisplay.BackColor = global::System.Drawing.SystemColors.Control;
			this.groupLevelDisplay.Controls.Add(this.ctlLevLabels);
			this.groupLevelDisplay.Controls.Add(this.ctlLevDefaultText);
			this.groupLevelDisplay.Controls.Add(this.lblLevDefaultText);
			this.groupLevelDisplay.Controls.Add(this.ctlLevColLabel);
			this.groupLevelDisplay.Controls.Add(this.lblLevColLabel);
			this.groupLevelDisplay.Controls.Add(this.cboLevColLabelAlign);
			this.groupLevelDisplay.Controls.Add(this.lblLevColLabelAlign);
			this.groupLevelDisplay.Location = new System.Drawing.Point(0, 347);
			this.groupLevelDisplay.Name = "groupLevelDisplay";
			this.groupLevelDisplay.Size = new System.Drawing.Size(837, 147);
			this.groupLevelDisplay.TabIndex = 2;
			this.groupLevelDisplay.TabStop = false;
			this.groupLevelDisplay.Text = "Level Display";
			this.groupLevelDisplay.SizeChanged += new global::System.EventHandler(this.groupLevelDisplay_SizeChanged);
			// 
			// ctlLevLabels
			// 
			this.ctlLevLabels.Label = "Format";
			this.ctlLevLabels.Location = new System.Drawing.Point(172, 112);
			this.ctlLevLabels.Name = "ctlLevLabels";
			this.ctlLevLabels.Size = new System.Drawing.Size(133, 25);
			this.ctlLevLabels.TabIndex = 3;
			this.ctlLevLabels.UseSmallImage = true;
			// 
			// ctlLevDefaultText
			// 
			this.ctlLevDefaultText.AllowDecimal = false;
			this.ctlLevDefaultText.AllowEmpty = false;
			this.ctlLevDefaultText.AllowNegative = true;
			this.ctlLevDefaultText.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlLevDefaultText.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlLevDefaultText.HtmlToolbar = true;
			this.ctlLevDefaultText.Location = new System.Drawing.Point(261, 81);
			this.ctlLevDefaultText.Name = "ctlLevDefaultText";
			this.ctlLevDefaultText.Numeric = false;
			this.ctlLevDefaultText.Size = new System.Drawing.Size(506, 25);
			this.ctlLevDefaultText.TabIndex = 2;
			// 
			// lblLevDefaultText
			// 
			this.lblLevDefaultText.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblLevDefaultText.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblLevDefaultText.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblLevDefaultText.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblLevDefaultText.Location = new System.Drawing.Point(9, 87);
			this.lblLevDefaultText.Name = "lblLevDefaultText";
			this.lblLevDefaultText.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblLevDefaultText.Size = new System.Drawing.Size(250, 17);
			this.lblLevDefaultText.TabIndex = 4;
			this.lblLevDefaultText.Text = "Option Default Text";
			this.lblLevDefaultText.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ctlLevColLabel
			// 
			this.ctlLevColLabel.AllowDecimal = false;
			this.ctlLevColLabel.AllowEmpty = false;
			this.ctlLevColLabel.AllowNegative = true;
			this.ctlLevColLabel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlLevColLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlLevColLabel.HtmlToolbar = true;
			this.ctlLevColLabel.Location = new System.Drawing.Point(261, 23);
			this.ctlLevColLabel.Name = "ctlLevColLabel";
			this.ctlLevColLabel.Numeric = false;
			this.ctlLevColLabel.Size = new System.Drawing.Size(506, 25);
			this.ctlLevColLabel.TabIndex = 0;
			// 
			// lblLevColLabel
			// 
			this.lblLevColLabel.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblLevColLabel.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblLevColLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblLevColLabel.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblLevColLabel.Location = new System.Drawing.Point(12, 29);
			this.lblLevColLabel.Name = "lblLevColLabel";
			this.lblLevColLabel.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblLevColLabel.Size = new System.Drawing.Size(247, 17);
			this.lblLevColLabel.TabIndex = 0;
			this.lblLevColLabel.Text = "Level Header Label";
			this.lblLevColLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cboLevColLabelAlign
			// 
			this.cboLevColLabelAlign.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboLevColLabelAlign.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboLevColLabelAlign.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLevColLabelAlign.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboLevColLabelAlign.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboLevColLabelAlign.Location = new System.Drawing.Point(261, 54);
			this.cboLevColLabelAlign.Name = "cboLevColLabelAlign";
			this.cboLevColLabelAlign.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboLevColLabelAlign.Size = new System.Drawing.Size(108, 21);
			this.cboLevColLabelAlign.TabIndex = 1;
			// 
			// lblLevColLabelAlign
			// 
			this.lblLevColLabelAlign.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblLevColLabelAlign.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblLevColLabelAlign.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblLevColLabelAlign.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblLevColLabelAlign.Location = new System.Drawing.Point(12, 48);
			this.lblLevColLabelAlign.Name = "lblLevColLabelAlign";
			this.lblLevColLabelAlign.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblLevColLabelAlign.Size = new System.Drawing.Size(247, 30);
			this.lblLevColLabelAlign.TabIndex = 2;
			this.lblLevColLabelAlign.Text = "Level Header Justify";
			this.lblLevColLabelAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupPriceDisplay
			// 
			this.groupPriceDisplay.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.groupPriceDisplay.BackColor = global::System.Drawing.SystemColors.Control;
			this.groupPriceDisplay.Controls.Add(this.ctlPriceBoxWidth);
			this.groupPriceDisplay.Controls.Add(this.ctlPriceAdjustmentWarningColor);
			this.groupPriceDisplay.Controls.Add(this.ctlTotalRowBackColor);
			this.groupPriceDisplay.Controls.Add(this.lblPriceBoxWidth);
			this.groupPriceDisplay.Controls.Add(this.ctlTotalLabel);
			this.groupPriceDisplay.Controls.Add(this.lblTotalLabel);
			this.groupPriceDisplay.Controls.Add(this.ctlNeutralPrice);
			this.groupPriceDisplay.Controls.Add(this.lblNeutralPrice);
			this.groupPriceDisplay.Controls.Add(this.ctlNegativePrice);
			this.groupPriceDisplay.Controls.Add(this.lblNegativePrice);
			this.groupPriceDisplay.Controls.Add(this.ctlPositivePrice);
			this.groupPriceDisplay.Controls.Add(this.lblPositivePrice);
			this.groupPriceDisplay.Controls.Add(this.ctlPriceColLabel);
			this.groupPriceDisplay.Controls.Add(this.lblPriceColLabel);
			this.groupPriceDisplay.Controls.Add(this.cboPriceColLabelAlign);
			this.groupPriceDisplay.Controls.Add(this.lblPriceColLabelAlign);
			this.groupPriceDisplay.Location = new System.Drawing.Point(0, 500);
			this.groupPriceDisplay.Name = "groupPriceDisplay";
			this.groupPriceDisplay.Size = new System.Drawing.Size(837, 302);
			this.groupPriceDisplay.TabIndex = 3;
			this.groupPriceDisplay.TabStop = false;
			this.groupPriceDisplay.Text = "Price Display";
			this.groupPriceDisplay.SizeChanged += new global::System.EventHandler(this.groupPriceDisplay_SizeChanged);
			// 
			// ctlPriceBoxWidth
			// 
			this.ctlPriceBoxWidth.AllowDecimal = false;
			this.ctlPriceBoxWidth.AllowEmpty = false;
			this.ctlPriceBoxWidth.AllowNegative = true;
			this.ctlPriceBoxWidth.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlPriceBoxWidth.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlPriceBoxWidth.HtmlToolbar = false;
			this.ctlPriceBoxWidth.Location = new System.Drawing.Point(261, 205);
			this.ctlPriceBoxWidth.Name = "ctlPriceBoxWidth";
			this.ctlPriceBoxWidth.Numeric = false;
			this.ctlPriceBoxWidth.Size = new System.Drawing.Size(506, 25);
			this.ctlPriceBoxWidth.TabIndex = 6;
			// 
			// ctlPriceAdjustmentWarningColor
			// 
			this.ctlPriceAdjustmentWarningColor.AutoSize = true;
			this.ctlPriceAdjustmentWarningColor.Caption = "Price Adjustment Warning Color";
			this.ctlPriceAdjustmentWarningColor.Color = "";
			this.ctlPriceAdjustmentWarningColor.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlPriceAdjustmentWarningColor.Location = new System.Drawing.Point(12, 268);
			this.ctlPriceAdjustmentWarningColor.Name = "ctlPriceAdjustmentWarningColor";
			this.ctlPriceAdjustmentWarningColor.Size = new System.Drawing.Size(304, 29);
			this.ctlPriceAdjustmentWarningColor.TabIndex = 8;
			// 
			// ctlTotalRowBackColor
			// 
			this.ctlTotalRowBackColor.AutoSize = true;
			this.ctlTotalRowBackColor.Caption = "Total Row Background Color";
			this.ctlTotalRowBackColor.Color = "";
			this.ctlTotalRowBackColor.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlTotalRowBackColor.Location = new System.Drawing.Point(12, 236);
			this.ctlTotalRowBackColor.Name = "ctlTotalRowBackColor";
			this.ctlTotalRowBackColor.Size = new System.Drawing.Size(304, 29);
			this.ctlTotalRowBackColor.TabIndex = 7;
			// 
			// lblPriceBoxWidth
			// 
			this.lblPriceBoxWidth.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblPriceBoxWidth.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblPriceBoxWidth.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblPriceBoxWidth.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblPriceBoxWidth.Location = new System.Drawing.Point(12, 207);
			this.lblPriceBoxWidth.Name = "lblPriceBoxWidth";
			this.lblPriceBoxWidth.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblPriceBoxWidth.Size = new System.Drawing.Size(247, 23);
			this.lblPriceBoxWidth.TabIndex = 12;
			this.lblPriceBoxWidth.Text = "Price Box Width (pixels)";
			this.lblPriceBoxWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTotalLabel
			// 
			this.ctlTotalLabel.AllowDecimal = false;
			this.ctlTotalLabel.AllowEmpty = false;
			this.ctlTotalLabel.AllowNegative = true;
			this.ctlTotalLabel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlTotalLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlTotalLabel.HtmlToolbar = true;
			this.ctlTotalLabel.Location = new System.Drawing.Point(261, 174);
			this.ctlTotalLabel.Name = "ctlTotalLabel";
			this.ctlTotalLabel.Numeric = false;
			this.ctlTotalLabel.Size = new System.Drawing.Size(506, 25);
			this.ctlTotalLabel.TabIndex = 5;
			// 
			// lblTotalLabel
			// 
			this.lblTotalLabel.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblTotalLabel.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblTotalLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblTotalLabel.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblTotalLabel.Location = new System.Drawing.Point(53, 180);
			this.lblTotalLabel.Name = "lblTotalLabel";
			this.lblTotalLabel.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblTotalLabel.Size = new System.Drawing.Size(206, 17);
			this.lblTotalLabel.TabIndex = 10;
			this.lblTotalLabel.Text = "Total Label";
			this.lblTotalLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ctlNeutralPrice
			// 
			this.ctlNeutralPrice.AllowDecimal = false;
			this.ctlNeutralPrice.AllowEmpty = false;
			this.ctlNeutralPrice.AllowNegative = true;
			this.ctlNeutralPrice.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlNeutralPrice.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlNeutralPrice.HtmlToolbar = true;
			this.ctlNeutralPrice.Location = new System.Drawing.Point(261, 143);
			this.ctlNeutralPrice.Name = "ctlNeutralPrice";
			this.ctlNeutralPrice.Numeric = false;
			this.ctlNeutralPrice.Size = new System.Drawing.Size(506, 25);
			this.ctlNeutralPrice.TabIndex = 4;
			// 
			// lblNeutralPrice
			// 
			this.lblNeutralPrice.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblNeutralPrice.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblNeutralPrice.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblNeutralPrice.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblNeutralPrice.Location = new System.Drawing.Point(19, 149);
			this.lblNeutralPrice.Name = "lblNeutralPrice";
			this.lblNeutralPrice.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblNeutralPrice.Size = new System.Drawing.Size(240, 17);
			this.lblNeutralPrice.TabIndex = 8;
			this.lblNeutralPrice.Text = "\"No Price Change\" Label";
			this.lblNeutralPrice.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ctlNegativePrice
			// 
			this.ctlNegativePrice.AllowDecimal = false;
			this.ctlNegativePrice.AllowEmpty = false;
			this.ctlNegativePrice.AllowNegative = true;
			this.ctlNegativePrice.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlNegativePrice.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlNegativePrice.HtmlToolbar = true;
			this.ctlNegativePrice.Location = new System.Drawing.Point(261, 112);
			this.ctlNegativePrice.Name = "ctlNegativePrice";
			this.ctlNegativePrice.Numeric = false;
			this.ctlNegativePrice.Size = new System.Drawing.Size(506, 25);
			this.ctlNegativePrice.TabIndex = 3;
			// 
			// lblNegativePrice
			// 
			this.lblNegativePrice.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblNegativePrice.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblNegativePrice.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblNegativePrice.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblNegativePrice.Location = new System.Drawing.Point(15, 118);
			this.lblNegativePrice.Name = "lblNegativePrice";
			this.lblNegativePrice.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblNegativePrice.Size = new System.Drawing.Size(244, 17);
			this.lblNegativePrice.TabIndex = 6;
			this.lblNegativePrice.Text = "Negative Price Label";
			this.lblNegativePrice.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ctlPositivePrice
			// 
			this.ctlPositivePrice.AllowDecimal = false;
			this.ctlPositivePrice.AllowEmpty = false;
			this.ctlPositivePrice.AllowNegative = true;
			this.ctlPositivePrice.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlPositivePrice.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlPositivePrice.HtmlToolbar = true;
			this.ctlPositivePrice.Location = new System.Drawing.Point(261, 81);
			this.ctlPositivePrice.Name = "ctlPositivePrice";
			this.ctlPositivePrice.Numeric = false;
			this.ctlPositivePrice.Size = new System.Drawing.Size(506, 25);
			this.ctlPositivePrice.TabIndex = 2;
			// 
			// lblPositivePrice
			// 
			this.lblPositivePrice.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblPositivePrice.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblPositivePrice.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblPositivePrice.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblPositivePrice.Location = new System.Drawing.Point(9, 87);
			this.lblPositivePrice.Name = "lblPositivePrice";
			this.lblPositivePrice.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblPositivePrice.Size = new System.Drawing.Size(250, 17);
			this.lblPositivePrice.TabIndex = 4;
			this.lblPositivePrice.Text = "Positive Price Label";
			this.lblPositivePrice.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ctlPriceColLabel
			// 
			this.ctlPriceColLabel.AllowDecimal = false;
			this.ctlPriceColLabel.AllowEmpty = false;
			this.ctlPriceColLabel.AllowNegative = true;
			this.ctlPriceColLabel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.ctlPriceColLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ctlPriceColLabel.HtmlToolbar = true;
			this.ctlPriceColLabel.Location = new System.Drawing.Point(261, 23);
			this.ctlPriceColLabel.Name = "ctlPriceColLabel";
			this.ctlPriceColLabel.Numeric = false;
			this.ctlPriceColLabel.Size = new System.Drawing.Size(506, 25);
			this.ctlPriceColLabel.TabIndex = 0;
			// 
			// lblPriceColLabel
			// 
			this.lblPriceColLabel.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblPriceColLabel.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblPriceColLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblPriceColLabel.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblPriceColLabel.Location = new System.Drawing.Point(12, 29);
			this.lblPriceColLabel.Name = "lblPriceColLabel";
			this.lblPriceColLabel.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblPriceColLabel.Size = new System.Drawing.Size(247, 17);
			this.lblPriceColLabel.TabIndex = 0;
			this.lblPriceColLabel.Text = "Price Header Label";
			this.lblPriceColLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cboPriceColLabelAlign
			// 
			this.cboPriceColLabelAlign.BackColor = global::System.Drawing.SystemColors.Window;
			this.cboPriceColLabelAlign.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.cboPriceColLabelAlign.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPriceColLabelAlign.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.cboPriceColLabelAlign.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.cboPriceColLabelAlign.Location = new System.Drawing.Point(261, 54);
			this.cboPriceColLabelAlign.Name = "cboPriceColLabelAlign";
			this.cboPriceColLabelAlign.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.cboPriceColLabelAlign.Size = new System.Drawing.Size(108, 21);
			this.cboPriceColLabelAlign.TabIndex = 1;
			// 
			// lblPriceColLabelAlign
			// 
			this.lblPriceColLabelAlign.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblPriceColLabelAlign.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.lblPriceColLabelAlign.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lblPriceColLabelAlign.ForeColor = global::System.Drawing.SystemColors.ControlText;
			this.lblPriceColLabelAlign.Location = new System.Drawing.Point(12, 51);
			this.lblPriceColLabelAlign.Name = "lblPriceColLabelAlign";
			this.lblPriceColLabelAlign.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.lblPriceColLabelAlign.Size = new System.Drawing.Size(247, 24);
			this.lblPriceColLabelAlign.TabIndex = 2;
			this.lblPriceColLabelAlign.Text = "Price Header Justify";
			this.lblPriceColLabelAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// AcbcByoSettings
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.groupQuestionFormat);
			this.Controls.Add(this.groupAttributeLabelsDisplay);
			this.Controls.Add(this.groupLevelDisplay);
			this.Controls.Add(this.groupPriceDisplay);
			this.Controls.Add(this.groupTopPanel);
			this.Controls.Add(this.groupBottomPanel);
			this.Controls.Add(this.groupLeftPanel);
			this.Controls.Add(this.groupRightPanel);
			this.Name = "AcbcByoSettings";
			this.Size = new System.Drawing.Size(837, 1296);
			this.groupRightPanel.ResumeLayout(false);
			this.groupRightPanel.PerformLayout();
			this.groupLeftPanel.ResumeLayout(false);
			this.groupLeftPanel.PerformLayout();
			this.groupTopPanel.ResumeLayout(false);
			this.groupBottomPanel.ResumeLayout(false);
			this.groupQuestionFormat.ResumeLayout(false);
			this.groupQuestionFormat.PerformLayout();
			this.groupAttributeLabelsDisplay.ResumeLayout(false);
			this.groupAttributeLabelsDisplay.PerformLayout();
			this.groupLevelDisplay.ResumeLayout(false);
			this.groupPriceDisplay.ResumeLayout(false);
			this.groupPriceDisplay.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#region IAcbcQuestionSettingsView

		/// <summary>
		/// Fixed key returned to the host; it does not depend on the loaded settings.
		/// </summary>
		public string HelpId
		{
			get { return "acbc-byo-question-settings"; }
		}

		/// <summary>
		/// Fills the view from questionSettings; lighthouseProject is used only by the script text
		/// boxes, and exercise is not read here. The combo items are added inside this method, so
		/// SaveToQuestionTemplate reads meaningful SelectedIndex values only after Initialize has
		/// run.
		/// </summary>
		public void Initialize(ILighthouseProject lighthouseProject, IAcbcQuestionSettings questionSettings, AcbcExercise exercise)
		{

			// Each ScriptTextBox is bound to the project before any text is assigned to it further
			// down.
			ctlRightPanelText.Initialize(lighthouseProject);
			ctlLeftPanelText.Initialize(lighthouseProject);
			ctlTopPanelText.Initialize(lighthouseProject);
			ctlBottomPanelText.Initialize(lighthouseProject);
			ctlAttColLabel.Initialize(lighthouseProject);
			ctlLevDefaultText.Initialize(lighthouseProject);
			ctlLevColLabel.Initialize(lighthouseProject);
			ctlPriceBoxWidth.Initialize(lighthouseProject);
			ctlTotalLabel.Initialize(lighthouseProject);
			ctlNeutralPrice.Initialize(lighthouseProject);
			ctlNegativePrice.Initialize(lighthouseProject);
			ctlPositivePrice.Initialize(lighthouseProject);
			ctlPriceColLabel.Initialize(lighthouseProject);

			// The color pickers are initialized before their Color values are set from the
			// settings.
			ctlProhibErrorColor.Initialize();
			ctlHeaderRowBackColor.Initialize();
			ctlPriceAdjustmentWarningColor.Initialize();
			ctlTotalRowBackColor.Initialize();

			// Both formatted-text editors are initialized before FormattedText is assigned to
			// them.
			ctlAttLabels.Initialize(true);
			ctlLevLabels.Initialize(true);

			// A direct cast, so passing any other IAcbcQuestionSettings implementation throws
			// InvalidCastException before any control is filled.
			var settings = (AcbcByoQuestionSettings)questionSettings;

			// Items must exist before SelectedIndex is set. EnumToOption only returns 0 or 1,
			// which matches these two entries: RADIO selects "Radio Buttons" and COMBO selects
			// "Dropdown".
			cboLayout.Items.AddRange(new string[] { "Radio Buttons", "Dropdown" });
			cboLayout.SelectedIndex = EnumToOption(settings.Layout);
			txtQuestionWidth.Text = settings.QuestionWidth;
			txtTaskWidth.Text = settings.TaskWidth;
			// The blank first entry stands for ElementAlignment.DEFAULT at index 0. For example, a
			// TaskAlign of CENTER maps to index 2, which shows "Center", and is saved back as
			// CENTER.
			cboTaskAlign.Items.AddRange(new string[] { "", "Left", "Center", "Right" });
			cboTaskAlign.SelectedIndex = EnumToLcrOption(settings.TaskAlign);
			txtCellPadding.Text = settings.CellPadding;
			txtCellBorder.Text = settings.CellBorder;
			txtConceptBorder.Text = settings.ConceptBorder;
			ctlHeaderRowBackColor.Color = settings.HeaderRowBackColor;
			ctlProhibErrorColor.Color = settings.ProhibErrorColor;

			// Three fixed entries. The extension method translates the stored value into an index
			// into this list, and FromAcbcComboBoxIndex in SaveToQuestionTemplate reverses it.
			cboShowAttributeColumn.Items.AddRange(new[] { "Shared Default", "Yes", "No" });
			cboShowAttributeColumn.SelectedIndex = settings.ShowAttributeColumn.ToAcbcComboBoxIndex();
			ctlAttColLabel.Text = settings.AttColLabel;
			cboAttColLabelAlign.Items.AddRange(new string[] { "", "Left", "Center", "Right" });
			cboAttColLabelAlign.SelectedIndex = EnumToLcrOption(settings.AttColLabelAlign);
			ctlAttColWidth.Text = settings.AttColWidth;
			ctlAttLabels.FormattedText = settings.AttLabels;

			ctlLevColLabel.Text = settings.LevColLabel;
			cboLevColLabelAlign.Items.AddRange(new string[] { "", "Left", "Center", "Right" });
			cboLevColLabelAlign.SelectedIndex = EnumToLcrOption(settings.LevColLabelAlign);
			ctlLevDefaultText.Text = settings.LevDefaultText;
			ctlLevLabels.FormattedText = settings.LevLabels;

			ctlPriceColLabel.Text = settings.PriceColLabel;
			cboPriceColLabelAlign.Items.AddRange(new string[] { "", "Left", "Center", "Right" });
			cboPriceColLabelAlign.SelectedIndex = EnumToLcrOption(settings.PriceColLabelAlign);
			ctlPositivePrice.Text = settings.PositivePrice;
			ctlNegativePrice.Text = settings.NegativePrice;
			ctlNeutralPrice.Text = settings.NeutralPrice;
			ctlTotalLabel.Text = settings.TotalLabel;
			ctlPriceBoxWidth.Text = settings.PriceBoxWidth;
			ctlTotalRowBackColor.Color = settings.TotalRowBackColor;
			ctlPriceAdjustmentWarningColor.Color = settings.PriceAdjustmentWarningColor;

			// The four panel sub-objects are read through the settings object; the top and bottom
			// panels have a single Alignment value, while the left and right panels have separate
			// horizontal and vertical values.
			ctlTopPanelText.Text = settings.TopPanel.Text;
			cboTopPanelHorizontalPosition.Items.AddRange(new string[] { "", "Left", "Center", "Right" });
			cboTopPanelHorizontalPosition.SelectedIndex = EnumToLcrOption(settings.TopPanel.Alignment);

			ctlBottomPanelText.Text = settings.BottomPanel.Text;
			cboBottomPanelHorizontalPosition.Items.AddRange(new string[] { "", "Left", "Center", "Right" });
			cboBottomPanelHorizontalPosition.SelectedIndex = EnumToLcrOption(settings.BottomPanel.Alignment);

			ctlLeftPanelText.Text = settings.LeftPanel.Text;
			cboLeftPanelHorizontalPosition.Items.AddRange(new string[] { "", "Left", "Center", "Right" });
			cboLeftPanelHorizontalPosition.SelectedIndex = EnumToLcrOption(settings.LeftPanel.HAlignment);
			// The vertical list shows "Center" at index 2, which EnumToTcbOption produces from
			// ElementAlignment.MIDDLE, not CENTER.
			cboLeftPanelVerticalPosition.Items.AddRange(new string[] { "", "Top", "Center", "Bottom" });
			cboLeftPanelVerticalPosition.SelectedIndex = EnumToTcbOption(settings.LeftPanel.VAlignment);
			ctlLeftPanelWidth.Text = settings.LeftPanel.Width;

			ctlRightPanelText.Text = settings.RightPanel.Text;
			cboRightPanelHorizontalPosition.Items.AddRange(new string[] { "", "Left", "Center", "Right" });
			cboRightPanelHorizontalPosition.SelectedIndex = EnumToLcrOption(settings.RightPanel.HAlignment);
			cboRightPanelVerticalPosition.Items.AddRange(new string[] { "", "Top", "Center", "Bottom" });
			cboRightPanelVerticalPosition.SelectedIndex = EnumToTcbOption(settings.RightPanel.VAlignment);
			ctlRightPanelWidth.Text = settings.RightPanel.Width;

			// Reloads the store so the collapsed flags read below reflect what was last saved.
			LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();

			// Each group's collapsed state is stored under its own key. The default of false means
			// a group opens expanded when no value has been saved yet.
			groupAttributeLabelsDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcByoAttributeLabelsDisplayClosed", false);
			groupPriceDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcByoPriceDisplayClosed", false);
			groupQuestionFormat.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcByoQuestionFormatClosed", false);
			groupLevelDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcByoLevelDisplayClosed", false);
			groupTopPanel.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcByoTopPanelClosed", false);
			groupRightPanel.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcByoRightPanelClosed", false);
			groupLeftPanel.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcByoLeftPanelClosed", false);
			groupBottomPanel.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcByoBottomPanelClosed", false);
		}

		/// <summary>
		/// Checks only ctlAttColWidth and ctlPriceBoxWidth, in that order, and reports the first
		/// failure. It returns the offending control and the validator's message so the caller can
		/// focus it.
		/// </summary>
		public bool Verify(out Control failedControl, out string error)
		{
			// One validator is reused for both checks. Empty text passes, while negative and
			// decimal values fail; the field label's text is used as the description in error
			// messages.
			var validator = new NumericValidator()
			{
				AllowEmpty = true,
				AllowNegative = false,
				AllowDecimal = false,
				AllowScript = false,
				Text = ctlAttColWidth.Text,
				Description = lblAttColWidth.Text
			};

			// Accepts 0 through 100. On failure the group is expanded so the returned control is
			// visible when the caller focuses it.
			if (!validator.VerifyBetween(0, 100))
			{
				groupAttributeLabelsDisplay.Closed = false;
				failedControl = ctlAttColWidth;
				error = validator.LastError;
				return false;
			}

			// Only AllowScript, Text and Description change for the second check. The empty,
			// negative and decimal rules from the initializer still apply to the price box width.
			validator.AllowScript = true;
			validator.Text = ctlPriceBoxWidth.Text;
			validator.Description = lblPriceBoxWidth.Text;

			// Accepts 0 through 1000. On failure the price group is reopened, in the same way as
			// the first check.
			if (!validator.VerifyBetween(0, 1000))
			{
				groupPriceDisplay.Closed = false;
				failedControl = ctlPriceBoxWidth;
				error = validator.LastError;
				return false;
			}

			// Both out values are null when everything passes.
			failedControl = null;
			error = null;
			return true;
		}

		/// <summary>
		/// Writes every control value back onto the settings object. Combo indexes are converted by
		/// the static helpers, so an index of -1 (no selection) becomes RADIO or DEFAULT through
		/// their default branches.
		/// </summary>
		public void SaveToQuestionTemplate(IAcbcQuestionSettings questionSettings)
		{
			// Uses the same direct cast as Initialize, so a settings object of another type throws
			// here.
			var settings = (AcbcByoQuestionSettings)questionSettings;

			settings.Layout = OptionToEnum(cboLayout.SelectedIndex);
			settings.QuestionWidth = txtQuestionWidth.Text;
			settings.TaskWidth = txtTaskWidth.Text;
			settings.TaskAlign = LcrOptionToEnum(cboTaskAlign.SelectedIndex);
			settings.CellPadding = txtCellPadding.Text;
			settings.CellBorder = txtCellBorder.Text;
			settings.ConceptBorder = txtConceptBorder.Text;
			settings.HeaderRowBackColor = ctlHeaderRowBackColor.Color;
			settings.ProhibErrorColor = ctlProhibErrorColor.Color;

			// Reverses the ToAcbcComboBoxIndex mapping used in Initialize.
			settings.ShowAttributeColumn = cboShowAttributeColumn.SelectedIndex.FromAcbcComboBoxIndex();
			settings.AttColLabel = ctlAttColLabel.Text;
			settings.AttColLabelAlign = LcrOptionToEnum(cboAttColLabelAlign.SelectedIndex);
			// Stored as raw text. Its range is enforced only if the caller runs Verify before
			// saving.
			settings.AttColWidth = ctlAttColWidth.Text;
			settings.AttLabels = ctlAttLabels.FormattedText;

			settings.LevColLabel = ctlLevColLabel.Text;
			settings.LevColLabelAlign = LcrOptionToEnum(cboLevColLabelAlign.SelectedIndex);
			settings.LevDefaultText = ctlLevDefaultText.Text;
			settings.LevLabels = ctlLevLabels.FormattedText;

			settings.PriceColLabel = ctlPriceColLabel.Text;
			settings.PriceColLabelAlign = LcrOptionToEnum(cboPriceColLabelAlign.SelectedIndex);
			settings.PositivePrice = ctlPositivePrice.Text;
			settings.NegativePrice = ctlNegativePrice.Text;
			settings.NeutralPrice = ctlNeutralPrice.Text;
			settings.TotalLabel = ctlTotalLabel.Text;
			settings.PriceBoxWidth = ctlPriceBoxWidth.Text;
			settings.TotalRowBackColor = ctlTotalRowBackColor.Color;
			settings.PriceAdjustmentWarningColor = ctlPriceAdjustmentWarningColor.Color;

			// The panel sub-objects are updated in place rather than replaced, so any other
			// reference to them sees the new values.
			settings.TopPanel.Text = ctlTopPanelText.Text;
			settings.TopPanel.Alignment = LcrOptionToEnum(cboTopPanelHorizontalPosition.SelectedIndex);

			settings.BottomPanel.Text = ctlBottomPanelText.Text;
			settings.BottomPanel.Alignment = LcrOptionToEnum(cboBottomPanelHorizontalPosition.SelectedIndex);

			settings.LeftPanel.Text = ctlLeftPanelText.Text;
			settings.LeftPanel.HAlignment = LcrOptionToEnum(cboLeftPanelHorizontalPosition.SelectedIndex);
			settings.LeftPanel.VAlignment = TcbOptionToEnum(cboLeftPanelVerticalPosition.SelectedIndex);
			settings.LeftPanel.Width = ctlLeftPanelWidth.Text;

			settings.RightPanel.Text = ctlRightPanelText.Text;
			settings.RightPanel.HAlignment = LcrOptionToEnum(cboRightPanelHorizontalPosition.SelectedIndex);
			settings.RightPanel.VAlignment = TcbOptionToEnum(cboRightPanelVerticalPosition.SelectedIndex);
			settings.RightPanel.Width = ctlRightPanelWidth.Text;

			// Reloads the store, sets the eight collapsed flags, then saves. Entries written
			// elsewhere since the last load are therefore kept rather than overwritten with a
			// stale copy.
			LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcByoAttributeLabelsDisplayClosed", groupAttributeLabelsDisplay.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcByoPriceDisplayClosed", groupPriceDisplay.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcByoQuestionFormatClosed", groupQuestionFormat.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcByoLevelDisplayClosed", groupLevelDisplay.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcByoTopPanelClosed", groupTopPanel.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcByoRightPanelClosed", groupRightPanel.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcByoLeftPanelClosed", groupLeftPanel.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcByoBottomPanelClosed", groupBottomPanel.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
		}

		#endregion

		#region Events

		/// <summary>
		/// First link in the SizeChanged chain. Each handler places the next group just below the
		/// current one's Bottom plus its bottom margin, then calls the next handler, so resizing
		/// any group restacks every group below it. Example: Top 1 and Height 175 give Bottom 176;
		/// with Margin.Bottom 3, the attribute group moves to Top 179.
		/// </summary>
		private void groupQuestionFormat_SizeChanged(object sender, EventArgs e)
		{
			groupAttributeLabelsDisplay.Top =
				groupQuestionFormat.Bottom + groupQuestionFormat.Margin.Bottom;
			// Passes the original sender through, so every downstream handler behaves the same no
			// matter which group actually changed size.
			groupAttributeLabelsDisplay_SizeChanged(sender, e);
		}

		/// <summary>
		/// Moves the level group under the attribute group, then continues the chain.
		/// </summary>
		private void groupAttributeLabelsDisplay_SizeChanged(object sender, EventArgs e)
		{
			groupLevelDisplay.Top =
				groupAttributeLabelsDisplay.Bottom + groupAttributeLabelsDisplay.Margin.Bottom;
			groupLevelDisplay_SizeChanged(sender, e);
		}

		/// <summary>
		/// Moves the price group under the level group, then continues the chain.
		/// </summary>
		private void groupLevelDisplay_SizeChanged(object sender, EventArgs e)
		{
			groupPriceDisplay.Top =
				groupLevelDisplay.Bottom + groupLevelDisplay.Margin.Bottom;
			groupPriceDisplay_SizeChanged(sender, e);
		}

		/// <summary>
		/// Moves the top-panel group under the price group, then continues the chain.
		/// </summary>
		private void groupPriceDisplay_SizeChanged(object sender, EventArgs e)
		{
			groupTopPanel.Top =
				groupPriceDisplay.Bottom + groupPriceDisplay.Margin.Bottom;
			groupTopPanel_SizeChanged(sender, e);
		}

		/// <summary>
		/// Moves the bottom-panel group under the top-panel group, then continues the chain.
		/// </summary>
		private void groupTopPanel_SizeChanged(object sender, EventArgs e)
		{
			groupBottomPanel.Top =
				groupTopPanel.Bottom + groupTopPanel.Margin.Bottom;
			groupBottomPanel_SizeChanged(sender, e);
		}

		/// <summary>
		/// Moves the left-panel group under the bottom-panel group, then continues the chain.
		/// </summary>
		private void groupBottomPanel_SizeChanged(object sender, EventArgs e)
		{
			groupLeftPanel.Top =
				groupBottomPanel.Bottom + groupBottomPanel.Margin.Bottom;
			groupLeftPanel_SizeChanged(sender, e);
		}

		/// <summary>
		/// End of the chain. Only groupRightPanel follows, and since it has no SizeChanged handler,
		/// its own size changes move nothing.
		/// </summary>
		private void groupLeftPanel_SizeChanged(object sender, EventArgs e)
		{
			groupRightPanel.Top =
				groupLeftPanel.Bottom + groupLeftPanel.Margin.Bottom;
		}

		#endregion
		#region Static methods

		/// <summary>
		/// Maps the layout enum to the two-item cboLayout list. Any value other than RADIO or COMBO
		/// falls back to 0, "Radio Buttons".
		/// </summary>
		public static int EnumToOption(InputType enumType)
		{
			switch (enumType)
			{
				case InputType.RADIO:
					return 0;
				case InputType.COMBO:
					return 1;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Inverse of EnumToOption. Any index other than 0 or 1, including -1 for no selection,
		/// becomes RADIO.
		/// </summary>
		public static InputType OptionToEnum(int lValue)
		{
			switch (lValue)
			{
				case 0: return InputType.RADIO;
				case 1: return InputType.COMBO;
				default: return InputType.RADIO;
			}
		}

		/// <summary>
		/// Maps to the four-item list "", "Left", "Center", "Right". Values outside these four,
		/// such as TOP, fall back to the blank entry at 0.
		/// </summary>
		public static int EnumToLcrOption(ElementAlignment enumValue)
		{
			switch (enumValue)
			{
				case ElementAlignment.DEFAULT: return 0;
				case ElementAlignment.LEFT: return 1;
				case ElementAlignment.CENTER: return 2;
				case ElementAlignment.RIGHT: return 3;
				default: return 0;
			}
		}

		/// <summary>
		/// Inverse of EnumToLcrOption. Out-of-range indexes, including -1, return DEFAULT.
		/// </summary>
		public static ElementAlignment LcrOptionToEnum(int lValue)
		{
			switch (lValue)
			{
				case 0: return ElementAlignment.DEFAULT;
				case 1: return ElementAlignment.LEFT;
				case 2: return ElementAlignment.CENTER;
				case 3: return ElementAlignment.RIGHT;
				default: return ElementAlignment.DEFAULT;
			}
		}

		/// <summary>
		/// Maps to the four-item list "", "Top", "Center", "Bottom". MIDDLE is shown as "Center" at
		/// index 2, and horizontal values such as LEFT fall back to 0.
		/// </summary>
		public static int EnumToTcbOption(ElementAlignment enumValue)
		{
			switch (enumValue)
			{
				case ElementAlignment.DEFAULT: return 0;
				case ElementAlignment.TOP: return 1;
				case ElementAlignment.MIDDLE: return 2;
				case ElementAlignment.BOTTOM: return 3;
				default: return 0;
			}
		}

		/// <summary>
		/// Inverse of EnumToTcbOption. Index 2 yields MIDDLE, not CENTER, and anything outside 0
		/// through 3 returns DEFAULT.
		/// </summary>
		public static ElementAlignment TcbOptionToEnum(int lValue)
		{
			switch (lValue)
			{
				case 0: return ElementAlignment.DEFAULT;
				case 1: return ElementAlignment.TOP;
				case 2: return ElementAlignment.MIDDLE;
				case 3: return ElementAlignment.BOTTOM;
				default: return ElementAlignment.DEFAULT;
			}
		}

		#endregion
	}
}
