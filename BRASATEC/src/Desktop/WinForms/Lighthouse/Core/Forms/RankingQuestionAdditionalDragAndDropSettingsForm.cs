/*
 * Edits a set of drag-and-drop ranking display settings in a modal dialog. The caller sets
 * RankType and the DragAndDrop properties, then shows the form. The Load handler copies those
 * values into the controls and hides the fields that do not apply to the chosen rank type. On OK,
 * Verify checks the opacity entry, Save copies the control values back into the same properties,
 * and the dialog closes with DialogResult.OK, so the caller reads the properties afterwards.
 * Cancel closes without calling Save, so every property keeps the value the caller passed in.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using static BRASATEC.ZaldeVia.Extensions.NumericTextBoxExtensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// The properties below are both the dialog's input and its output. Numeric settings travel as
    /// the raw text of the NumericTextBox controls and colors as the ColorPickerView Color strings,
    /// and this class does no parsing of either.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RankingQuestionAdditionalDragAndDropSettingsForm : Form
    {
        #region Form Properties

        /// <summary>
        /// Only callers can read it, through the setter's counterpart being private, so it must be
        /// set before the form loads. Load and Save both branch on whether it equals
        /// DRAG_AND_DROP_CONTAINER, and that branch decides which properties are read and written.
        /// </summary>
        public BRASATEC.ZaldeVia.Modules.RankingQuestionInputType RankType { private get; set; }
        public string DragAndDropResponseOptionHeight { get; set; }
        public string DragAndDropResponseOptionWidth { get; set; }
        /// <summary>
        /// Shown through the justification combo box. EnumToLcrOption and LcrOptionToEnum translate
        /// between this value and the combo's item index.
        /// </summary>
        public ElementAlignment DragAndDropResponseOptionJustification { get; set; }
        public string DragAndDropResponseOptionPadding { get; set; }
        /// <summary>
        /// Text of the opacity box. Verify accepts it when empty or when VerifyBetween passes it
        /// for 0 and 100, and it is loaded and saved only when RankType is not
        /// DRAG_AND_DROP_CONTAINER.
        /// </summary>
        public string DragAndDropUnrankedOpacity { get; set; }
        public string DragAndDropRankNumberBackgroundColor { get; set; }
        public string DragAndDropRankNumberBorderWidth { get; set; }
        public string DragAndDropRankNumberBorderColor { get; set; }
        public string DragAndDropRankNumberTextColor { get; set; }
        public string DragAndDropItemBackgroundColor { get; set; }
        public string DragAndDropItemBorderColor { get; set; }
        public string DragAndDropItemBorderWidth { get; set; }
        /// <summary>
        /// Each display flag is tied to a checkbox whose CheckedChanged handler enables or disables
        /// the related color and border-width inputs.
        /// </summary>
        public bool DragAndDropDisplayRankNumber { get; set; }
        public bool DragAndDropDisplayItemBackgroundBorder { get; set; }
        /// <summary>
        /// The left and right container settings are loaded and saved only for
        /// DRAG_AND_DROP_CONTAINER. In any other mode they pass through the dialog unchanged.
        /// </summary>
        public bool DragAndDropDisplayLeftContainerBackgroundBorder { get; set; }
        public string DragAndDropLeftContainerBackgroundColor { get; set; }
        public string DragAndDropLeftContainerBorderColor { get; set; }
        public string DragAndDropLeftContainerBorderWidth { get; set; }
        public bool DragAndDropDisplayRightContainerBackgroundBorder { get; set; }
        public string DragAndDropRightContainerBackgroundColor { get; set; }
        public string DragAndDropRightContainerBorderColor { get; set; }
        public string DragAndDropRightContainerBorderWidth { get; set; }
        /// <summary>
        /// Used only in DRAG_AND_DROP_CONTAINER mode, in place of DragAndDropResponseOptionWidth.
        /// The two text boxes sit at the same position, and Load hides one of them.
        /// </summary>
        public string DragAndDropContainerWidth { get; set; }

        #endregion

        #region Conversion for Enums

        /// <summary>
        /// Converts ElementAlignment enum to legacy int values.
        /// 0 = default, 1 = left, 2 = center, 3 = right
        /// </summary>
        public static int EnumToLcrOption(ElementAlignment enumValue)
        {
            // The returned number doubles as the index into the justification combo items added in
            // Load, so CENTER gives 2, which selects "Center". Any value other than the three
            // named ones, including DEFAULT, maps to 0, the blank item.
            switch (enumValue)
            {
                case ElementAlignment.LEFT:
                    return 1;
                case ElementAlignment.CENTER:
                    return 2;
                case ElementAlignment.RIGHT:
                    return 3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Converts legacy int values back to ElementAlignment enum.
        /// </summary>
        public static ElementAlignment LcrOptionToEnum(int lValue)
        {
            // Inverse of EnumToLcrOption, fed with the combo's SelectedIndex. An index of -1 (no
            // selection) or 0 falls through to DEFAULT. A round trip of LEFT, CENTER or RIGHT
            // returns the same value.
            switch (lValue)
            {
                case 1:
                    return ElementAlignment.LEFT;
                case 2:
                    return ElementAlignment.CENTER;
                case 3:
                    return ElementAlignment.RIGHT;
                default:
                    return ElementAlignment.DEFAULT;
            }
        }

        #endregion

        #region Form Constructor

        public RankingQuestionAdditionalDragAndDropSettingsForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Runs once when the form is first shown, after the caller has set the properties. It
        /// fills the controls and adapts the layout to RankType. Every color picker gets Initialize
        /// before any Color is assigned to it further down.
        /// </summary>
        private void AdditionalDragAndDropRankingSettings_Load(object sender, EventArgs e)
        {
            // DRAG AND DROP TAB INITIALIZATION
            ctlRightContainerBorderColor.Initialize();
            ctlLeftContainerBackgroundColor.Initialize();
            ctlLeftContainerBorderColor.Initialize();
            ctlRightContainerBackgroundColor.Initialize();
            ctlRankNumberTextColor.Initialize();
            ctlItemBorderColor.Initialize();
            ctlItemBackgroundColor.Initialize();
            ctlRankNumberBorderColor.Initialize();
            ctlRankNumberBackgroundColor.Initialize();

            ctlResponseOptionHeight.Text = DragAndDropResponseOptionHeight;
            ctlResponseOptionPadding.Text = DragAndDropResponseOptionPadding;
            // The item order must match the numbers used by EnumToLcrOption: index 0 is the blank
            // default, then Left, Center, Right.
            cboResponseOptionJustification.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            cboResponseOptionJustification.SelectedIndex = EnumToLcrOption(DragAndDropResponseOptionJustification);

            // Container mode shows the container width instead of the response option width and
            // hides unranked opacity. Verify then skips the hidden opacity box because it checks
            // Visible first.
            if (RankType == BRASATEC.ZaldeVia.Modules.RankingQuestionInputType.DRAG_AND_DROP_CONTAINER)
            {
                ctlContainerWidth.Text = DragAndDropContainerWidth;
                lblResponseOptionWidth.Visible = false;
                ctlResponseOptionWidth.Visible = false;
                lblUnrankedOpacity.Visible = false;
                ctlUnrankedOpacity.Visible = false;
            }
            else
            {
                // Otherwise the response option width and opacity are shown, and the container
                // width box, which occupies the same spot, is hidden.
                ctlResponseOptionWidth.Text = DragAndDropResponseOptionWidth;
                lblContainerWidth.Visible = false;
                ctlContainerWidth.Visible = false;
                ctlUnrankedOpacity.Text = DragAndDropUnrankedOpacity;
            }

            // Setting Checked raises CheckedChanged only when the value differs from the current
            // one. The handler is therefore called directly, so the enabled state of the rank
            // number inputs matches the loaded flag in every case.
            chkDisplayRankNumber.Checked = DragAndDropDisplayRankNumber;
            chkDisplayRankNumber_CheckedChanged(null, null);
            ctlRankNumberTextColor.Color = DragAndDropRankNumberTextColor;
            ctlRankNumberBackgroundColor.Color = DragAndDropRankNumberBackgroundColor;
            ctlRankNumberBorderColor.Color = DragAndDropRankNumberBorderColor;
            ctlRankNumberBorderWidth.Text = DragAndDropRankNumberBorderWidth;

            // The same direct handler call syncs the item background and border inputs.
            chkItemBackgroundBorder.Checked = DragAndDropDisplayItemBackgroundBorder;
            chkItemBackgroundBorder_CheckedChanged(null, null);
            ctlItemBackgroundColor.Color = DragAndDropItemBackgroundColor;
            ctlItemBorderColor.Color = DragAndDropItemBorderColor;
            ctlItemBorderWidth.Text = DragAndDropItemBorderWidth;

            if (RankType == BRASATEC.ZaldeVia.Modules.RankingQuestionInputType.DRAG_AND_DROP_CONTAINER)
            {
                // The left and right container settings live on panelContainer, which only this
                // mode keeps visible.
                chkLeftContainerBackgroundBorder.Checked = DragAndDropDisplayLeftContainerBackgroundBorder;
                chkLeftContainerBackgroundBorder_CheckedChanged(null, null);
                ctlLeftContainerBackgroundColor.Color = DragAndDropLeftContainerBackgroundColor;
                ctlLeftContainerBorderColor.Color = DragAndDropLeftContainerBorderColor;
                ctlLeftContainerBorderWidth.Text = DragAndDropLeftContainerBorderWidth;

                chkRightContainerBackgroundBorder.Checked = DragAndDropDisplayRightContainerBackgroundBorder;
                chkRightContainerBackgroundBorder_CheckedChanged(null, null);
                ctlRightContainerBackgroundColor.Color = DragAndDropRightContainerBackgroundColor;
                ctlRightContainerBorderColor.Color = DragAndDropRightContainerBorderColor;
                ctlRightContainerBorderWidth.Text = DragAndDropRightContainerBorderWidth;
            }
            else
            {
                // Hiding the panel and shrinking the form by its height (173 pixels as designed)
                // removes the empty gap. OK and Cancel are anchored bottom-right, so they move up
                // with the form's lower edge.
                panelContainer.Visible = false;
                Height -= panelContainer.Height;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // A failed Verify returns without saving or closing. The user stays in the dialog with
            // focus on the rejected field.
            if (!Verify())
            {
                return;
            }
            // Save runs only after validation passes. DialogResult is set to OK before Close so
            // the caller can tell a confirmed edit from a cancel.
            Save();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Closes without Save, so no property changes, and DialogResult is not set to OK here.
            Close();
        }

        #endregion

        #region Form Functions

        /// <summary>
        /// Copies control values back into the properties, mirroring Load. The RankType branches
        /// write only the fields that were shown. Colors and widths are saved even when their
        /// checkbox left them disabled.
        /// </summary>
        private void Save()
        {
            // DRAG AND DROP TAB SAVE
            DragAndDropResponseOptionHeight = ctlResponseOptionHeight.Text;
            DragAndDropResponseOptionPadding = ctlResponseOptionPadding.Text;
            DragAndDropResponseOptionJustification = LcrOptionToEnum(cboResponseOptionJustification.SelectedIndex);
            if (RankType == BRASATEC.ZaldeVia.Modules.RankingQuestionInputType.DRAG_AND_DROP_CONTAINER)
            {
                DragAndDropContainerWidth = ctlContainerWidth.Text;
            }
            else
            {
                DragAndDropResponseOptionWidth = ctlResponseOptionWidth.Text;
                DragAndDropUnrankedOpacity = ctlUnrankedOpacity.Text;
            }

            DragAndDropRankNumberTextColor = ctlRankNumberTextColor.Color;
            DragAndDropRankNumberBackgroundColor = ctlRankNumberBackgroundColor.Color;
            DragAndDropRankNumberBorderColor = ctlRankNumberBorderColor.Color;
            DragAndDropRankNumberBorderWidth = ctlRankNumberBorderWidth.Text;


            DragAndDropItemBackgroundColor = ctlItemBackgroundColor.Color;
            DragAndDropItemBorderColor = ctlItemBorderColor.Color;
            DragAndDropItemBorderWidth = ctlItemBorderWidth.Text;

            // The flags come straight from the checkboxes; whether the dependent inputs are
            // enabled has no effect on what is stored.
            DragAndDropDisplayRankNumber = chkDisplayRankNumber.Checked;
            DragAndDropDisplayItemBackgroundBorder = chkItemBackgroundBorder.Checked;

            if (RankType == BRASATEC.ZaldeVia.Modules.RankingQuestionInputType.DRAG_AND_DROP_CONTAINER)
            {
                DragAndDropDisplayLeftContainerBackgroundBorder = chkLeftContainerBackgroundBorder.Checked;
                DragAndDropLeftContainerBackgroundColor = ctlLeftContainerBackgroundColor.Color;
                DragAndDropLeftContainerBorderColor = ctlLeftContainerBorderColor.Color;
                DragAndDropLeftContainerBorderWidth = ctlLeftContainerBorderWidth.Text;

                DragAndDropDisplayRightContainerBackgroundBorder = chkRightContainerBackgroundBorder.Checked;
                DragAndDropRightContainerBackgroundColor = ctlRightContainerBackgroundColor.Color;
                DragAndDropRightContainerBorderColor = ctlRightContainerBorderColor.Color;
                DragAndDropRightContainerBorderWidth = ctlRightContainerBorderWidth.Text;
            }
        }

        /// <summary>
        /// Only the unranked opacity entry is checked, and only when it is visible and non-empty,
        /// so an empty box always passes. VerifyBetween receives the label text with the bounds 0
        /// and 100. On failure, focus moves to the box and false is returned.
        /// </summary>
        private bool Verify()
        {
            if (ctlUnrankedOpacity.Visible && ctlUnrankedOpacity.Text != "" && !ctlUnrankedOpacity.VerifyBetween(lblUnrankedOpacity.Text, 0, 100)) { ctlUnrankedOpacity.Focus(); return false; }

            return true;
        }

        #endregion

        #region Drag And Drop Tab

        /// <summary>
        /// Turns the rank number color pickers, the border width box and its label on or off
        /// together with the checkbox. Load also calls it with null arguments, which it never
        /// reads.
        /// </summary>
        private void chkDisplayRankNumber_CheckedChanged(object sender, EventArgs e)
        {
            bool blnOn = false;
            if (chkDisplayRankNumber.Checked)
            {
                blnOn = true;
            }
            ctlRankNumberTextColor.Enabled = blnOn;
            ctlRankNumberBackgroundColor.Enabled = blnOn;
            ctlRankNumberBorderColor.Enabled = blnOn;
            lblRankNumberBorderWidth.Enabled = blnOn;
            ctlRankNumberBorderWidth.Enabled = blnOn;
        }

        /// <summary>
        /// Same pattern for the item background color, border color and border width inputs.
        /// </summary>
        private void chkItemBackgroundBorder_CheckedChanged(object sender, EventArgs e)
        {
            bool blnOn = false;
            if (chkItemBackgroundBorder.Checked)
            {
                blnOn = true;
            }
            ctlItemBackgroundColor.Enabled = blnOn;
            ctlItemBorderColor.Enabled = blnOn;
            lblItemBorderWidth.Enabled = blnOn;
            ctlItemBorderWidth.Enabled = blnOn;
        }

        /// <summary>
        /// Same pattern for the left container inputs on panelContainer.
        /// </summary>
        private void chkLeftContainerBackgroundBorder_CheckedChanged(object sender, EventArgs e)
        {
            bool blnOn = false;
            if (chkLeftContainerBackgroundBorder.Checked)
            {
                blnOn = true;
            }
            ctlLeftContainerBackgroundColor.Enabled = blnOn;
            ctlLeftContainerBorderColor.Enabled = blnOn;
            lblLeftContainerBorderWidth.Enabled = blnOn;
            ctlLeftContainerBorderWidth.Enabled = blnOn;
        }

        /// <summary>
        /// Same pattern for the right container inputs on panelContainer.
        /// </summary>
        private void chkRightContainerBackgroundBorder_CheckedChanged(object sender, EventArgs e)
        {
            bool blnOn = false;
            if (chkRightContainerBackgroundBorder.Checked)
            {
                blnOn = true;
            }
            ctlRightContainerBackgroundColor.Enabled = blnOn;
            ctlRightContainerBorderColor.Enabled = blnOn;
            lblRightContainerBorderWidth.Enabled = blnOn;
            ctlRightContainerBorderWidth.Enabled = blnOn;
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Standard designer disposal. When disposing is true, the components container is disposed
        /// if present, and then the base Form disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Form Components

        /// <summary>
        /// Container for non-control components, checked by Dispose.
        /// </summary>
        private IContainer components = null;

        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlUnrankedOpacity;
        private System.Windows.Forms.Label lblUnrankedOpacity;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlItemBorderWidth;
        private System.Windows.Forms.Label lblItemBorderWidth;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView ctlItemBorderColor;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView ctlItemBackgroundColor;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView ctlRankNumberTextColor;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlRankNumberBorderWidth;
        private System.Windows.Forms.Label lblRankNumberBorderWidth;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView ctlRankNumberBorderColor;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView ctlRankNumberBackgroundColor;
        private System.Windows.Forms.ComboBox cboResponseOptionJustification;
        private System.Windows.Forms.Label lblAlign;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlResponseOptionPadding;
        private System.Windows.Forms.Label label4;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlResponseOptionWidth;
        private System.Windows.Forms.Label lblResponseOptionWidth;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlResponseOptionHeight;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.CheckBox chkDisplayRankNumber;
        private System.Windows.Forms.CheckBox chkItemBackgroundBorder;
        private System.Windows.Forms.CheckBox chkRightContainerBackgroundBorder;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlRightContainerBorderWidth;
        private System.Windows.Forms.Label lblRightContainerBorderWidth;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView ctlRightContainerBorderColor;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView ctlRightContainerBackgroundColor;
        private System.Windows.Forms.CheckBox chkLeftContainerBackgroundBorder;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlLeftContainerBorderWidth;
        private System.Windows.Forms.Label lblLeftContainerBorderWidth;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView ctlLeftContainerBorderColor;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView ctlLeftContainerBackgroundColor;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlContainerWidth;
        private System.Windows.Forms.Label lblContainerWidth;
        /// <summary>
        /// The panelContainer control, with its single page multiPanelPage1, holds all of the left
        /// and right container controls, so hiding it in Load hides them all at once.
        /// </summary>
        private BRASATEC.Desktop.WinForms.Core.MultiPanel panelContainer;
        private BRASATEC.Desktop.WinForms.Core.MultiPanelPage multiPanelPage1;

        /// <summary>
        /// Designer layout: creates and places every control and wires the OK, Cancel, checkbox and
        /// Load handlers. Each numeric box gets a MaxLength of 4 and a starting text of "0", which
        /// Load overwrites for every box it shows. The container width and response option width
        /// boxes share location (224, 46), which works because Load hides one of them.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctlUnrankedOpacity = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblUnrankedOpacity = new System.Windows.Forms.Label();
            this.ctlItemBorderWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblItemBorderWidth = new System.Windows.Forms.Label();
            this.ctlItemBorderColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.ctlItemBackgroundColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.ctlRankNumberTextColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.ctlRankNumberBorderWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblRankNumberBorderWidth = new System.Windows.Forms.Label();
            this.ctlRankNumberBorderColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.ctlRankNumberBackgroundColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.cboResponseOptionJustification = new System.Windows.Forms.ComboBox();
            this.lblAlign = new System.Windows.Forms.Label();
            this.ctlResponseOptionPadding = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ctlResponseOptionWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblResponseOptionWidth = new System.Windows.Forms.Label();
            this.ctlResponseOptionHeight = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.chkDisplayRankNumber = new System.Windows.Forms.CheckBox();
            this.chkItemBackgroundBorder = new System.Windows.Forms.CheckBox();
            this.panelContainer = new BRASATEC.Desktop.WinForms.Core.MultiPanel();
            this.multiPanelPage1 = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            this.lblLeftContainerBorderWidth = new System.Windows.Forms.Label();
            this.ctlContainerWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.ctlRightContainerBorderColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.lblContainerWidth = new System.Windows.Forms.Label();
            this.ctlLeftContainerBackgroundColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.chkRightContainerBackgroundBorder = new System.Windows.Forms.CheckBox();
            this.ctlLeftContainerBorderColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.ctlRightContainerBorderWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.ctlLeftContainerBorderWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblRightContainerBorderWidth = new System.Windows.Forms.Label();
            this.chkLeftContainerBackgroundBorder = new System.Windows.Forms.CheckBox();
            this.ctlRightContainerBackgroundColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.panelContainer.SuspendLayout();
            this.multiPanelPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlUnrankedOpacity
            // 
            this.ctlUnrankedOpacity.Location = new System.Drawing.Point(223, 126);
            this.ctlUnrankedOpacity.MaxLength = 4;
            this.ctlUnrankedOpacity.Name = "ctlUnrankedOpacity";
            this.ctlUnrankedOpacity.Size = new System.Drawing.Size(41, 20);
            this.ctlUnrankedOpacity.TabIndex = 11;
            this.ctlUnrankedOpacity.Text = "0";
            // 
            // lblUnrankedOpacity
            // 
            this.lblUnrankedOpacity.BackColor = System.Drawing.SystemColors.Control;
            this.lblUnrankedOpacity.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblUnrankedOpacity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnrankedOpacity.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnrankedOpacity.Location = new System.Drawing.Point(3, 127);
            this.lblUnrankedOpacity.Name = "lblUnrankedOpacity";
            this.lblUnrankedOpacity.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblUnrankedOpacity.Size = new System.Drawing.Size(214, 17);
            this.lblUnrankedOpacity.TabIndex = 10;
            this.lblUnrankedOpacity.Text = "Unranked Opacity (percent)";
            this.lblUnrankedOpacity.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlItemBorderWidth
            // 
            this.ctlItemBorderWidth.Location = new System.Drawing.Point(567, 269);
            this.ctlItemBorderWidth.MaxLength = 4;
            this.ctlItemBorderWidth.Name = "ctlItemBorderWidth";
            this.ctlItemBorderWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlItemBorderWidth.TabIndex = 22;
            this.ctlItemBorderWidth.Text = "0";
            // 
            // lblItemBorderWidth
            // 
            this.lblItemBorderWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblItemBorderWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblItemBorderWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblItemBorderWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblItemBorderWidth.Location = new System.Drawing.Point(422, 272);
            this.lblItemBorderWidth.Name = "lblItemBorderWidth";
            this.lblItemBorderWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblItemBorderWidth.Size = new System.Drawing.Size(139, 17);
            this.lblItemBorderWidth.TabIndex = 21;
            this.lblItemBorderWidth.Text = "Border Size (pixels)";
            this.lblItemBorderWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlItemBorderColor
            // 
            this.ctlItemBorderColor.AutoSize = true;
            this.ctlItemBorderColor.Caption = "Border Color";
            this.ctlItemBorderColor.Color = "";
            this.ctlItemBorderColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlItemBorderColor.Location = new System.Drawing.Point(452, 234);
            this.ctlItemBorderColor.Name = "ctlItemBorderColor";
            this.ctlItemBorderColor.Size = new System.Drawing.Size(171, 29);
            this.ctlItemBorderColor.TabIndex = 20;
            // 
            // ctlItemBackgroundColor
            // 
            this.ctlItemBackgroundColor.AutoSize = true;
            this.ctlItemBackgroundColor.Caption = "Background Color";
            this.ctlItemBackgroundColor.Color = "";
            this.ctlItemBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlItemBackgroundColor.Location = new System.Drawing.Point(419, 202);
            this.ctlItemBackgroundColor.Name = "ctlItemBackgroundColor";
            this.ctlItemBackgroundColor.Size = new System.Drawing.Size(204, 29);
            this.ctlItemBackgroundColor.TabIndex = 19;
            // 
            // ctlRankNumberTextColor
            // 
            this.ctlRankNumberTextColor.AutoSize = true;
            this.ctlRankNumberTextColor.Caption = "Text Color";
            this.ctlRankNumberTextColor.Color = "";
            this.ctlRankNumberTextColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlRankNumberTextColor.Location = new System.Drawing.Point(110, 202);
            this.ctlRankNumberTextColor.Name = "ctlRankNumberTextColor";
            this.ctlRankNumberTextColor.Size = new System.Drawing.Size(171, 29);
            this.ctlRankNumberTextColor.TabIndex = 13;
            // 
            // ctlRankNumberBorderWidth
            // 
            this.ctlRankNumberBorderWidth.Location = new System.Drawing.Point(225, 301);
            this.ctlRankNumberBorderWidth.MaxLength = 4;
            this.ctlRankNumberBorderWidth.Name = "ctlRankNumberBorderWidth";
            this.ctlRankNumberBorderWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlRankNumberBorderWidth.TabIndex = 17;
            this.ctlRankNumberBorderWidth.Text = "0";
            // 
            // lblRankNumberBorderWidth
            // 
            this.lblRankNumberBorderWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblRankNumberBorderWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRankNumberBorderWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRankNumberBorderWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRankNumberBorderWidth.Location = new System.Drawing.Point(77, 304);
            this.lblRankNumberBorderWidth.Name = "lblRankNumberBorderWidth";
            this.lblRankNumberBorderWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRankNumberBorderWidth.Size = new System.Drawing.Size(142, 17);
            this.lblRankNumberBorderWidth.TabIndex = 16;
            this.lblRankNumberBorderWidth.Text = "Border Size (pixels)";
            this.lblRankNumberBorderWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlRankNumberBorderColor
            // 
            this.ctlRankNumberBorderColor.AutoSize = true;
            this.ctlRankNumberBorderColor.Caption = "Border Color";
            this.ctlRankNumberBorderColor.Color = "";
            this.ctlRankNumberBorderColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlRankNumberBorderColor.Location = new System.Drawing.Point(110, 267);
            this.ctlRankNumberBorderColor.Name = "ctlRankNumberBorderColor";
            this.ctlRankNumberBorderColor.Size = new System.Drawing.Size(171, 29);
            this.ctlRankNumberBorderColor.TabIndex = 15;
            // 
            // ctlRankNumberBackgroundColor
            // 
            this.ctlRankNumberBackgroundColor.AutoSize = true;
            this.ctlRankNumberBackgroundColor.Caption = "Background Color";
            this.ctlRankNumberBackgroundColor.Color = "";
            this.ctlRankNumberBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlRankNumberBackgroundColor.Location = new System.Drawing.Point(77, 234);
            this.ctlRankNumberBackgroundColor.Name = "ctlRankNumberBackgroundColor";
            this.ctlRankNumberBackgroundColor.Size = new System.Drawing.Size(204, 29);
            this.ctlRankNumberBackgroundColor.TabIndex = 14;
            // 
            // cboResponseOptionJustification
            // 
            this.cboResponseOptionJustification.BackColor = System.Drawing.SystemColors.Window;
            this.cboResponseOptionJustification.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboResponseOptionJustification.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboResponseOptionJustification.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboResponseOptionJustification.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboResponseOptionJustification.Location = new System.Drawing.Point(224, 99);
            this.cboResponseOptionJustification.Name = "cboResponseOptionJustification";
            this.cboResponseOptionJustification.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboResponseOptionJustification.Size = new System.Drawing.Size(81, 21);
            this.cboResponseOptionJustification.TabIndex = 9;
            // 
            // lblAlign
            // 
            this.lblAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAlign.Location = new System.Drawing.Point(3, 102);
            this.lblAlign.Name = "lblAlign";
            this.lblAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAlign.Size = new System.Drawing.Size(214, 17);
            this.lblAlign.TabIndex = 8;
            this.lblAlign.Text = "Response Option Justify";
            this.lblAlign.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlResponseOptionPadding
            // 
            this.ctlResponseOptionPadding.Location = new System.Drawing.Point(224, 73);
            this.ctlResponseOptionPadding.MaxLength = 4;
            this.ctlResponseOptionPadding.Name = "ctlResponseOptionPadding";
            this.ctlResponseOptionPadding.Size = new System.Drawing.Size(41, 20);
            this.ctlResponseOptionPadding.TabIndex = 7;
            this.ctlResponseOptionPadding.Text = "0";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.SystemColors.Control;
            this.label4.Cursor = System.Windows.Forms.Cursors.Default;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label4.Location = new System.Drawing.Point(3, 74);
            this.label4.Name = "label4";
            this.label4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label4.Size = new System.Drawing.Size(214, 17);
            this.label4.TabIndex = 6;
            this.label4.Text = "Response Option Padding (pixels)";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlResponseOptionWidth
            // 
            this.ctlResponseOptionWidth.Location = new System.Drawing.Point(224, 46);
            this.ctlResponseOptionWidth.MaxLength = 4;
            this.ctlResponseOptionWidth.Name = "ctlResponseOptionWidth";
            this.ctlResponseOptionWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlResponseOptionWidth.TabIndex = 3;
            this.ctlResponseOptionWidth.Text = "0";
            // 
            // lblResponseOptionWidth
            // 
            this.lblResponseOptionWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblResponseOptionWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblResponseOptionWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResponseOptionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblResponseOptionWidth.Location = new System.Drawing.Point(3, 47);
            this.lblResponseOptionWidth.Name = "lblResponseOptionWidth";
            this.lblResponseOptionWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblResponseOptionWidth.Size = new System.Drawing.Size(214, 17);
            this.lblResponseOptionWidth.TabIndex = 2;
            this.lblResponseOptionWidth.Text = "Response Option Width (pixels)";
            this.lblResponseOptionWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlResponseOptionHeight
            // 
            this.ctlResponseOptionHeight.Location = new System.Drawing.Point(224, 20);
            this.ctlResponseOptionHeight.MaxLength = 4;
            this.ctlResponseOptionHeight.Name = "ctlResponseOptionHeight";
            this.ctlResponseOptionHeight.Size = new System.Drawing.Size(41, 20);
            this.ctlResponseOptionHeight.TabIndex = 1;
            this.ctlResponseOptionHeight.Text = "0";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.Control;
            this.label2.Cursor = System.Windows.Forms.Cursors.Default;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(3, 21);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label2.Size = new System.Drawing.Size(214, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "Response Option Height (pixels)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(587, 535);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 24;
            this.cmdOK.Text = "&OK";
            this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(683, 535);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 25;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // chkDisplayRankNumber
            // 
            this.chkDisplayRankNumber.AutoSize = true;
            this.chkDisplayRankNumber.Location = new System.Drawing.Point(148, 179);
            this.chkDisplayRankNumber.Name = "chkDisplayRankNumber";
            this.chkDisplayRankNumber.Size = new System.Drawing.Size(129, 17);
            this.chkDisplayRankNumber.TabIndex = 12;
            this.chkDisplayRankNumber.Text = "Display Rank Number";
            this.chkDisplayRankNumber.UseVisualStyleBackColor = true;
            this.chkDisplayRankNumber.CheckedChanged += new System.EventHandler(this.chkDisplayRankNumber_CheckedChanged);
            // 
            // chkItemBackgroundBorder
            // 
            this.chkItemBackgroundBorder.AutoSize = true;
            this.chkItemBackgroundBorder.Location = new System.Drawing.Point(444, 179);
            this.chkItemBackgroundBorder.Name = "chkItemBackgroundBorder";
            this.chkItemBackgroundBorder.Size = new System.Drawing.Size(199, 17);
            this.chkItemBackgroundBorder.TabIndex = 18;
            this.chkItemBackgroundBorder.Text = "Display Item Background and Border";
            this.chkItemBackgroundBorder.UseVisualStyleBackColor = true;
            this.chkItemBackgroundBorder.CheckedChanged += new System.EventHandler(this.chkItemBackgroundBorder_CheckedChanged);
            // 
            // panelContainer
            // 
            this.panelContainer.Controls.Add(this.multiPanelPage1);
            this.panelContainer.Location = new System.Drawing.Point(6, 356);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.SelectedPage = this.multiPanelPage1;
            this.panelContainer.Size = new System.Drawing.Size(777, 173);
            this.panelContainer.TabIndex = 23;
            // 
            // multiPanelPage1
            // 
            this.multiPanelPage1.Controls.Add(this.lblLeftContainerBorderWidth);
            this.multiPanelPage1.Controls.Add(this.ctlRightContainerBorderColor);
            this.multiPanelPage1.Controls.Add(this.ctlLeftContainerBackgroundColor);
            this.multiPanelPage1.Controls.Add(this.chkRightContainerBackgroundBorder);
            this.multiPanelPage1.Controls.Add(this.ctlLeftContainerBorderColor);
            this.multiPanelPage1.Controls.Add(this.ctlRightContainerBorderWidth);
            this.multiPanelPage1.Controls.Add(this.ctlLeftContainerBorderWidth);
            this.multiPanelPage1.Controls.Add(this.lblRightContainerBorderWidth);
            this.multiPanelPage1.Controls.Add(this.chkLeftContainerBackgroundBorder);
            this.multiPanelPage1.Controls.Add(this.ctlRightContainerBackgroundColor);
            this.multiPanelPage1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiPanelPage1.Location = new System.Drawing.Point(0, 0);
            this.multiPanelPage1.Name = "multiPanelPage1";
            this.multiPanelPage1.Size = new System.Drawing.Size(777, 173);
            this.multiPanelPage1.TabIndex = 0;
            this.multiPanelPage1.Text = "multiPanelPage1";
            // 
            // lblLeftContainerBorderWidth
            // 
            this.lblLeftContainerBorderWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblLeftContainerBorderWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLeftContainerBorderWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeftContainerBorderWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLeftContainerBorderWidth.Location = new System.Drawing.Point(48, 101);
            this.lblLeftContainerBorderWidth.Name = "lblLeftContainerBorderWidth";
            this.lblLeftContainerBorderWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLeftContainerBorderWidth.Size = new System.Drawing.Size(165, 17);
            this.lblLeftContainerBorderWidth.TabIndex = 3;
            this.lblLeftContainerBorderWidth.Text = "Border Size (pixels)";
            this.lblLeftContainerBorderWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlContainerWidth
            // 
            this.ctlContainerWidth.Location = new System.Drawing.Point(224, 46);
            this.ctlContainerWidth.MaxLength = 4;
            this.ctlContainerWidth.Name = "ctlContainerWidth";
            this.ctlContainerWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlContainerWidth.TabIndex = 5;
            this.ctlContainerWidth.Text = "0";
            // 
            // ctlRightContainerBorderColor
            // 
            this.ctlRightContainerBorderColor.AutoSize = true;
            this.ctlRightContainerBorderColor.Caption = "Border Color";
            this.ctlRightContainerBorderColor.Color = "";
            this.ctlRightContainerBorderColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlRightContainerBorderColor.Location = new System.Drawing.Point(420, 67);
            this.ctlRightContainerBorderColor.Name = "ctlRightContainerBorderColor";
            this.ctlRightContainerBorderColor.Size = new System.Drawing.Size(197, 29);
            this.ctlRightContainerBorderColor.TabIndex = 7;
            // 
            // lblContainerWidth
            // 
            this.lblContainerWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblContainerWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblContainerWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblContainerWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblContainerWidth.Location = new System.Drawing.Point(60, 47);
            this.lblContainerWidth.Name = "lblContainerWidth";
            this.lblContainerWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblContainerWidth.Size = new System.Drawing.Size(157, 17);
            this.lblContainerWidth.TabIndex = 3;
            this.lblContainerWidth.Text = "Container Width (pixels)";
            this.lblContainerWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlLeftContainerBackgroundColor
            // 
            this.ctlLeftContainerBackgroundColor.AutoSize = true;
            this.ctlLeftContainerBackgroundColor.Caption = "Background Color";
            this.ctlLeftContainerBackgroundColor.Color = "";
            this.ctlLeftContainerBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlLeftContainerBackgroundColor.Location = new System.Drawing.Point(45, 35);
            this.ctlLeftContainerBackgroundColor.Name = "ctlLeftContainerBackgroundColor";
            this.ctlLeftContainerBackgroundColor.Size = new System.Drawing.Size(230, 29);
            this.ctlLeftContainerBackgroundColor.TabIndex = 1;
            // 
            // chkRightContainerBackgroundBorder
            // 
            this.chkRightContainerBackgroundBorder.AutoSize = true;
            this.chkRightContainerBackgroundBorder.Location = new System.Drawing.Point(418, 12);
            this.chkRightContainerBackgroundBorder.Name = "chkRightContainerBackgroundBorder";
            this.chkRightContainerBackgroundBorder.Size = new System.Drawing.Size(252, 17);
            this.chkRightContainerBackgroundBorder.TabIndex = 5;
            this.chkRightContainerBackgroundBorder.Text = "Display Right Container Background and Border";
            this.chkRightContainerBackgroundBorder.UseVisualStyleBackColor = true;
            this.chkRightContainerBackgroundBorder.CheckedChanged += new System.EventHandler(this.chkRightContainerBackgroundBorder_CheckedChanged);
            // 
            // ctlLeftContainerBorderColor
            // 
            this.ctlLeftContainerBorderColor.AutoSize = true;
            this.ctlLeftContainerBorderColor.Caption = "Border Color";
            this.ctlLeftContainerBorderColor.Color = "";
            this.ctlLeftContainerBorderColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlLeftContainerBorderColor.Location = new System.Drawing.Point(78, 67);
            this.ctlLeftContainerBorderColor.Name = "ctlLeftContainerBorderColor";
            this.ctlLeftContainerBorderColor.Size = new System.Drawing.Size(197, 29);
            this.ctlLeftContainerBorderColor.TabIndex = 2;
            // 
            // ctlRightContainerBorderWidth
            // 
            this.ctlRightContainerBorderWidth.Location = new System.Drawing.Point(561, 102);
            this.ctlRightContainerBorderWidth.MaxLength = 4;
            this.ctlRightContainerBorderWidth.Name = "ctlRightContainerBorderWidth";
            this.ctlRightContainerBorderWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlRightContainerBorderWidth.TabIndex = 9;
            this.ctlRightContainerBorderWidth.Text = "0";
            // 
            // ctlLeftContainerBorderWidth
            // 
            this.ctlLeftContainerBorderWidth.Location = new System.Drawing.Point(219, 102);
            this.ctlLeftContainerBorderWidth.MaxLength = 4;
            this.ctlLeftContainerBorderWidth.Name = "ctlLeftContainerBorderWidth";
            this.ctlLeftContainerBorderWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlLeftContainerBorderWidth.TabIndex = 4;
            this.ctlLeftContainerBorderWidth.Text = "0";
            // 
            // lblRightContainerBorderWidth
            // 
            this.lblRightContainerBorderWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblRightContainerBorderWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRightContainerBorderWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRightContainerBorderWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRightContainerBorderWidth.Location = new System.Drawing.Point(390, 105);
            this.lblRightContainerBorderWidth.Name = "lblRightContainerBorderWidth";
            this.lblRightContainerBorderWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRightContainerBorderWidth.Size = new System.Drawing.Size(165, 17);
            this.lblRightContainerBorderWidth.TabIndex = 8;
            this.lblRightContainerBorderWidth.Text = "Border Size (pixels)";
            this.lblRightContainerBorderWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkLeftContainerBackgroundBorder
            // 
            this.chkLeftContainerBackgroundBorder.AutoSize = true;
            this.chkLeftContainerBackgroundBorder.Location = new System.Drawing.Point(77, 12);
            this.chkLeftContainerBackgroundBorder.Name = "chkLeftContainerBackgroundBorder";
            this.chkLeftContainerBackgroundBorder.Size = new System.Drawing.Size(245, 17);
            this.chkLeftContainerBackgroundBorder.TabIndex = 0;
            this.chkLeftContainerBackgroundBorder.Text = "Display Left Container Background and Border";
            this.chkLeftContainerBackgroundBorder.UseVisualStyleBackColor = true;
            this.chkLeftContainerBackgroundBorder.CheckedChanged += new System.EventHandler(this.chkLeftContainerBackgroundBorder_CheckedChanged);
            // 
            // ctlRightContainerBackgroundColor
            // 
            this.ctlRightContainerBackgroundColor.AutoSize = true;
            this.ctlRightContainerBackgroundColor.Caption = "Background Color";
            this.ctlRightContainerBackgroundColor.Color = "";
            this.ctlRightContainerBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlRightContainerBackgroundColor.Location = new System.Drawing.Point(387, 35);
            this.ctlRightContainerBackgroundColor.Name = "ctlRightContainerBackgroundColor";
            this.ctlRightContainerBackgroundColor.Size = new System.Drawing.Size(230, 29);
            this.ctlRightContainerBackgroundColor.TabIndex = 6;
            // 
            // RankingQuestionAdditionalDragAndDropSettingsForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(784, 572);
            this.ControlBox = false;
            this.Controls.Add(this.panelContainer);
            this.Controls.Add(this.ctlContainerWidth);
            this.Controls.Add(this.chkItemBackgroundBorder);
            this.Controls.Add(this.lblContainerWidth);
            this.Controls.Add(this.chkDisplayRankNumber);
            this.Controls.Add(this.ctlItemBorderWidth);
            this.Controls.Add(this.ctlRankNumberTextColor);
            this.Controls.Add(this.lblItemBorderWidth);
            this.Controls.Add(this.ctlItemBorderColor);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.ctlItemBackgroundColor);
            this.Controls.Add(this.ctlRankNumberBorderWidth);
            this.Controls.Add(this.lblRankNumberBorderWidth);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.ctlRankNumberBorderColor);
            this.Controls.Add(this.ctlUnrankedOpacity);
            this.Controls.Add(this.ctlRankNumberBackgroundColor);
            this.Controls.Add(this.lblUnrankedOpacity);
            this.Controls.Add(this.cboResponseOptionJustification);
            this.Controls.Add(this.lblAlign);
            this.Controls.Add(this.ctlResponseOptionPadding);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ctlResponseOptionWidth);
            this.Controls.Add(this.lblResponseOptionWidth);
            this.Controls.Add(this.ctlResponseOptionHeight);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AdditionalDragAndDropRankingSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Drag and Drop Ranking Format Settings";
            this.Load += new System.EventHandler(this.AdditionalDragAndDropRankingSettings_Load);
            this.panelContainer.ResumeLayout(false);
            this.multiPanelPage1.ResumeLayout(false);
            this.multiPanelPage1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
