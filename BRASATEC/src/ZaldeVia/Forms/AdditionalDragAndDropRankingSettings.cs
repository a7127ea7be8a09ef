/*
 * A modal dialog for editing drag-and-drop ranking display settings, where the caller sets the
 * public properties and RankType before showing it. The Load handler copies each property into its
 * control. It hides the controls that do not apply to the rank type, and for non-container types
 * it also hides the whole container panel. OK runs Verify, then Save copies the controls back into
 * the properties and the dialog closes with DialogResult.OK. Cancel closes without saving, so the
 * properties keep the values the caller supplied. RankType is read by both Load and Save, so it
 * must be set before the form is shown.
 */
using System;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// dialog that handles the settings for the Drag and Drop Ranking Format
    /// </summary>
    public partial class AdditionalDragAndDropRankingSettings : Form
    {
        /// <summary>
        /// Write-only from outside. Only DRAG_AND_DROP_CONTAINER is tested, and any other value
        /// takes the non-container path in both Load and Save.
        /// </summary>
        public Modules.ERankingType.Enum RankType { private get; set; }
        /// <summary>
        /// Sizes and widths are carried as text and passed straight to and from NumericTextBox.Text
        /// without parsing. Only the opacity is range-checked, in Verify.
        /// </summary>
        public string DragAndDropResponseOptionHeight { get; set; }
        public string DragAndDropResponseOptionWidth { get; set; }
        public Modules.EAlign.Enum DragAndDropResponseOptionJustification { get; set; }
        public string DragAndDropResponseOptionPadding { get; set; }
        public string DragAndDropUnrankedOpacity { get; set; }
        /// <summary>
        /// Color properties are strings passed straight to and from ColorPicker.Color.
        /// </summary>
        public string DragAndDropRankNumberBackgroundColor { get; set; }
        public string DragAndDropRankNumberBorderWidth { get; set; }
        public string DragAndDropRankNumberBorderColor { get; set; }
        public string DragAndDropRankNumberTextColor { get; set; }
        public string DragAndDropItemBackgroundColor { get; set; }
        public string DragAndDropItemBorderColor { get; set; }
        public string DragAndDropItemBorderWidth { get; set; }
        public bool DragAndDropDisplayRankNumber { get; set; }
        public bool DragAndDropDisplayItemBackgroundBorder { get; set; }
        public bool DragAndDropDisplayLeftContainerBackgroundBorder { get; set; }
        public string DragAndDropLeftContainerBackgroundColor { get; set; }
        public string DragAndDropLeftContainerBorderColor { get; set; }
        public string DragAndDropLeftContainerBorderWidth { get; set; }
        public bool DragAndDropDisplayRightContainerBackgroundBorder { get; set; }
        public string DragAndDropRightContainerBackgroundColor { get; set; }
        public string DragAndDropRightContainerBorderColor { get; set; }
        public string DragAndDropRightContainerBorderWidth { get; set; }
        /// <summary>
        /// Read and written only when RankType is DRAG_AND_DROP_CONTAINER; for other types it keeps
        /// whatever the caller set.
        /// </summary>
        public string DragAndDropContainerWidth { get; set; }

        public AdditionalDragAndDropRankingSettings()
        {
            InitializeComponent();
        }

        private void AdditionalDragAndDropRankingSettings_Load(object sender, EventArgs e)
        {
            // load in the data

            ctlResponseOptionHeight.Text = DragAndDropResponseOptionHeight;
            // Response option width is not set here because it is only shown for non-container
            // types.
            ctlResponseOptionPadding.Text = DragAndDropResponseOptionPadding;

            // The combo's items come from GetLcrOptions, and the selection is the index
            // EnumToLcrOption returns. LcrOptionToEnum reverses this in Save, so all three EAlign
            // helpers must agree on item order.
            cboResponseOptionJustification.Items.AddRange(Modules.EAlign.GetLcrOptions());
            cboResponseOptionJustification.SelectedIndex = ZaldeVia.Modules.EAlign.EnumToLcrOption(DragAndDropResponseOptionJustification);

            // In container mode the container width replaces the response option width, and the
            // opacity field is hidden. Hiding it also makes Verify skip the opacity check.
            if (RankType == Modules.ERankingType.Enum.DRAG_AND_DROP_CONTAINER)
            {
                ctlContainerWidth.Text = DragAndDropContainerWidth;
                lblResponseOptionWidth.Visible = false;
                ctlResponseOptionWidth.Visible = false;
                lblUnrankedOpacity.Visible = false;
                ctlUnrankedOpacity.Visible = false;
            }
            else
            {
                ctlResponseOptionWidth.Text = DragAndDropResponseOptionWidth;
                lblContainerWidth.Visible = false;
                ctlContainerWidth.Visible = false;
                // Opacity is loaded only when its field is visible, which matches the fields Save
                // writes back.
                ctlUnrankedOpacity.Text = DragAndDropUnrankedOpacity;
            }

            chkDisplayRankNumber.Checked = DragAndDropDisplayRankNumber;
            // Setting Checked raises CheckedChanged only when the value actually changes, so an
            // unchecked start would leave the dependent controls enabled. Calling the handler
            // directly fixes that, and null arguments are fine because the handler ignores them.
            chkDisplayRankNumber_CheckedChanged(null, null);
            ctlRankNumberTextColor.Color = DragAndDropRankNumberTextColor;
            ctlRankNumberBackgroundColor.Color = DragAndDropRankNumberBackgroundColor;
            ctlRankNumberBorderColor.Color = DragAndDropRankNumberBorderColor;
            ctlRankNumberBorderWidth.Text = DragAndDropRankNumberBorderWidth;

            chkItemBackgroundBorder.Checked = DragAndDropDisplayItemBackgroundBorder;
            chkItemBackgroundBorder_CheckedChanged(null, null);
            ctlItemBackgroundColor.Color = DragAndDropItemBackgroundColor;
            ctlItemBorderColor.Color = DragAndDropItemBorderColor;
            ctlItemBorderWidth.Text = DragAndDropItemBorderWidth;

            // The left and right container settings are loaded only in container mode; otherwise
            // the panel that holds them is hidden.
            if (RankType == Modules.ERankingType.Enum.DRAG_AND_DROP_CONTAINER)
            {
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
                panelContainer.Visible = false;
                // Shrinks the form by the hidden panel's height (173 pixels as laid out), so no
                // gap is left. OK and Cancel are anchored Bottom and Right, so they move up by the
                // same amount.
                Height -= panelContainer.Height;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // On invalid input the dialog stays open, and Verify has already moved focus to the
            // offending field.
            if (Verify() == false)
            {
                return;
            }

            Save();
            // DialogResult is set before Close so that ShowDialog returns OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Save is not called, so every property keeps its incoming value.
            Close();
        }

        /// <summary>
        /// write back the selections to the dialog
        /// </summary>
        private void Save()
        {
            // Save mirrors Load, so fields that are hidden for the current rank type are never
            // written back.
            DragAndDropResponseOptionHeight = ctlResponseOptionHeight.Text;
            DragAndDropResponseOptionPadding = ctlResponseOptionPadding.Text;
            // Converts the selected combo position back to the enum; see the note in Load about
            // item order.
            DragAndDropResponseOptionJustification = ZaldeVia.Modules.EAlign.LcrOptionToEnum(cboResponseOptionJustification.SelectedIndex);

            if (RankType == Modules.ERankingType.Enum.DRAG_AND_DROP_CONTAINER)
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

            // Checkbox states are saved as is. The color and width values beside them are saved
            // even when their controls are disabled.
            DragAndDropDisplayRankNumber = chkDisplayRankNumber.Checked;
            DragAndDropDisplayItemBackgroundBorder = chkItemBackgroundBorder.Checked;

            // Left and right container values are written only in container mode, matching what
            // Load filled in.
            if (RankType == Modules.ERankingType.Enum.DRAG_AND_DROP_CONTAINER)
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
        /// validate selected settings
        /// </summary>
        /// <returns>indicates if the settings are valid</returns>
        private bool Verify()
        {
            // only validate if visible because some fields are not visible for some rank types
            if (ctlUnrankedOpacity.Visible &&
                ctlUnrankedOpacity.Text != "" &&
                ctlUnrankedOpacity.VerifyBetween(lblUnrankedOpacity.Text, 0, 100) == false)
            {
                // Opacity is checked only when its field is visible and not empty, so an empty
                // value passes. VerifyBetween checks it against the bounds 0 and 100, so "150"
                // fails and focus moves to the field.
                ctlUnrankedOpacity.Focus();
                return false;
            }

            // Opacity is the only field validated; all other numeric text is accepted as entered.
            return true;
        }

        /// <summary>
        /// event handler for when the display rank number checkbox is changed
        /// </summary>
        private void chkDisplayRankNumber_CheckedChanged(object sender, EventArgs e)
        {
            // Each checkbox handler sets Enabled on its dependent controls to match the box,
            // including the width label so it greys out too. Values in disabled controls are kept
            // and still saved.
            bool enabled = false;

            if (chkDisplayRankNumber.Checked)
            {
                enabled = true;
            }

            ctlRankNumberTextColor.Enabled = enabled;
            ctlRankNumberBackgroundColor.Enabled = enabled;
            ctlRankNumberBorderColor.Enabled = enabled;
            lblRankNumberBorderWidth.Enabled = enabled;
            ctlRankNumberBorderWidth.Enabled = enabled;
        }

        /// <summary>
        /// event handler for when the item background border checkbox is changed
        /// </summary>
        private void chkItemBackgroundBorder_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern as the rank number handler, applied to the item background color,
            // border color and border width.
            bool enabled = false;

            if (chkItemBackgroundBorder.Checked)
            {
                enabled = true;
            }

            ctlItemBackgroundColor.Enabled = enabled;
            ctlItemBorderColor.Enabled = enabled;
            lblItemBorderWidth.Enabled = enabled;
            ctlItemBorderWidth.Enabled = enabled;
        }

        /// <summary>
        /// event handler for when the left container background border checkbox is changed
        /// </summary>
        private void chkLeftContainerBackgroundBorder_CheckedChanged(object sender, EventArgs e)
        {
            // Applies to the left container controls, which are only meaningful in container mode.
            bool enabled = false;

            if (chkLeftContainerBackgroundBorder.Checked)
            {
                enabled = true;
            }

            ctlLeftContainerBackgroundColor.Enabled = enabled;
            ctlLeftContainerBorderColor.Enabled = enabled;
            lblLeftContainerBorderWidth.Enabled = enabled;
            ctlLeftContainerBorderWidth.Enabled = enabled;
        }

        /// <summary>
        /// event handler for when the right container background border checkbox is changed
        /// </summary>
        private void chkRightContainerBackgroundBorder_CheckedChanged(object sender, EventArgs e)
        {
            // Applies to the right container controls, also called from Load in container mode
            // only.
            bool enabled = false;

            if (chkRightContainerBackgroundBorder.Checked)
            {
                enabled = true;
            }

            ctlRightContainerBackgroundColor.Enabled = enabled;
            ctlRightContainerBorderColor.Enabled = enabled;
            lblRightContainerBorderWidth.Enabled = enabled;
            ctlRightContainerBorderWidth.Enabled = enabled;
        }

    }
}
