/*
 * Lays out five group panels as a vertical stack and edits the scale settings. Each panel's
 * SizeChanged handler moves the next panel below it and then calls that panel's handler, so one
 * resize shifts every panel beneath it. The Scale button edits the ScaleText list in a dialog, and
 * the input-type combo decides which scale-text control is shown.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class AcbcCalibrationSettings : UserControl
    {

        /// <summary>
        /// Must be set to a list before the Scale button is clicked; the click handler reads it and
        /// then rewrites that same list in place.
        /// </summary>
        public List<string> ScaleText { get; set; }

        public AcbcCalibrationSettings()
        {
            InitializeComponent();
        }

        private void groupQuestionFormat_SizeChanged(object sender, EventArgs e)
        {
            // For example, a panel whose Bottom is 108 with a bottom margin of 3 puts this one at
            // Top 111.
            groupConceptText.Top = groupQuestionFormat.Bottom + groupQuestionFormat.Margin.Bottom;

            groupConceptText_SizeChanged(sender, e);
        }

        private void groupConceptText_SizeChanged(object sender, EventArgs e)
        {
            groupAttributeLabelsDisplay.Top = groupConceptText.Bottom + groupConceptText.Margin.Bottom;

            groupAttributeLabelsDisplay_SizeChanged(sender, e);

        }

        private void groupAttributeLabelsDisplay_SizeChanged(object sender, EventArgs e)
        {
            groupLevelDisplay.Top = groupAttributeLabelsDisplay.Bottom + groupAttributeLabelsDisplay.Margin.Bottom;

            groupLevelDisplay_SizeChanged(sender, e);
        }

        private void groupLevelDisplay_SizeChanged(object sender, EventArgs e)
        {
            // End of the chain; no SizeChanged handler is wired for groupScaleSettings.
            groupScaleSettings.Top = groupLevelDisplay.Bottom + groupLevelDisplay.Margin.Bottom;

        }

        private void cmdScale_Click(object sender, EventArgs e)
        {
            AnchorCollection tmpAnchors = new AnchorCollection();

            //Set Scale Text
            foreach (string text in ScaleText)
            {
                // Each anchor gets UNDEFINED alignment, since the dialog hides the alignment
                // column.
                tmpAnchors.AddNewAnchor(text, EAlign.Enum.UNDEFINED);
            }

            using (var f = new frmAnchorText { Anchors = tmpAnchors, Instructions = "(Higher Number Indicates Higher Purchase Intent)", ShowAlign = false })
            {

                if (f.ShowDialog() == DialogResult.OK)
                {
                    // Only an OK result clears and refills the list in dialog order; any other
                    // result leaves it unchanged.
                    ScaleText.Clear();
                    for (var i = 0; i < f.Anchors.Count; i++)
                    {
                        ScaleText.Add(f.Anchors[i].Text);
                    }
                }
            }
        }


        private void cboScaleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The default-text box and the format editor share one spot, so exactly one of them is
            // shown.
            if (EInputType.OptionToEnum(cboScaleType.SelectedIndex) == EInputType.Enum.COMBO)
            {
                lblComboDefaultText.Visible = true;
                ctlComboDefaultText.Visible = true;
                ctlScaleTextFormatting.Visible = false;
            }
            else
            {
                lblComboDefaultText.Visible = false;
                ctlComboDefaultText.Visible = false;
                ctlScaleTextFormatting.Visible = true;
            }
        }
    }
}
