using System;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Controls;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class AcbcTournamentSettings : UserControl
    {
        public AcbcTournamentSettings() : base()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the designer components; finalizer calls go
            // straight to the base.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adjust top level framing controls.
        /// </summary>
        private void groupQuestionFormat_SizeChanged(object sender, EventArgs e)
        {
            this.groupAttributeLabelsDisplay.Top = this.groupQuestionFormat.Bottom + this.groupQuestionFormat.Margin.Bottom;
            // Moving the attribute group does not raise its SizeChanged, so the level group is
            // restacked here too; without this call it would stay at its old Top and overlap or
            // leave a gap.
            this.groupAttributeLabelsDisplay_SizeChanged(sender, e);
        }

        /// <summary>
        /// Adjust top level framing controls.
        /// </summary>
        private void groupAttributeLabelsDisplay_SizeChanged(object sender, EventArgs e)
        {
            // Each group sits its own bottom margin below the one above, e.g. Bottom 299 plus a
            // margin of 3 puts the level group at 302.
            this.groupLevelDisplay.Top = this.groupAttributeLabelsDisplay.Bottom + this.groupAttributeLabelsDisplay.Margin.Bottom;
        }
    }
}
