/*
 * Offers three choices in a combo: no randomization, randomizing all attributes, or randomizing a
 * range of them. The Settings button opens a dialog to edit that range. RandType maps the combo
 * index to and from ERandType values. The button is enabled only while the range choice, index 2,
 * is selected. FirstRandomAtt and LastRandomAtt hold the range as integers that start at 0. Verify
 * checks the range against an attribute count; on the first failure it focuses a control, shows a
 * message and returns false.
 */
using System;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.LighthouseStudio.Modules;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class RandAtts : UserControl
    {       
        #region public properties

        /// <summary>
        /// Start of the range. Verify accepts values from 1 up to the attribute count minus one.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int FirstRandomAtt { get; set; }

        /// <summary>
        /// End of the range. Verify accepts values from FirstRandomAtt + 1 up to the attribute
        /// count, so a valid range covers at least two attributes.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int LastRandomAtt { get; set; }

        [System.ComponentModel.Browsable(false)]
        public ERandType.Enum RandType
        {
            get
            {
                // This value is returned when no entry is selected (index -1).
                ERandType.Enum output = ERandType.Enum.UNDEFINED;

                switch (this.cboRandAtts.SelectedIndex)
                {
                    case 0:
                        output = ERandType.Enum.NONE;
                        break;
                    case 1:
                        output = ERandType.Enum.ALL;
                        break;
                    case 2:
                        output = ERandType.Enum.RANGE;
                        break;
                } // switch

                return output;                               
            }
            set
            {
                // Any value other than these three leaves the current selection unchanged.
                switch (value)
                {
                    case ERandType.Enum.NONE:
                        cboRandAtts.SelectedIndex = 0;
                        return;
                    case ERandType.Enum.ALL:
                        cboRandAtts.SelectedIndex = 1;
                        return;
                    case ERandType.Enum.RANGE:
                        cboRandAtts.SelectedIndex = 2;
                        return;
                } // switch
            }
        } // RandType

        #endregion

        #region public methods

        /// <summary>
        /// Only the RANGE choice is checked; every other choice returns true. With 5 attributes,
        /// first must be 1 to 4 and last must be from first + 1 to 5. So first 3 and last 5 passes,
        /// while first 5 fails.
        /// </summary>
        public bool Verify(int lNumAtts)
        {
            int lMin = 0;
            int lMax = 0;
            NumericValidator oNum = null;

            if (this.RandType == ERandType.Enum.RANGE)
            {
                // With a single attribute the upper bound for the first value would be 0, which
                // leaves no valid range.
                if (lNumAtts < 2)
                {
                    cboRandAtts.Focus();
                    MessageBox.Show("Randomizing a subset of the attributes is not allowed when fewer than two attributes are defined.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                // Each property is turned into text and checked as a whole, non-negative number.
                // On failure the validator's LastError supplies the message shown.
                oNum = new NumericValidator();
                oNum.AllowDecimal = false;
                oNum.AllowEmpty = false;
                oNum.AllowScript = false;
                oNum.AllowNegative = false;

                oNum.Description = "First Randomized Attribute";
                oNum.Text = FirstRandomAtt.ToString();
                lMin = 1;
                lMax = lNumAtts - 1;
                if (!oNum.VerifyBetween(lMin, lMax))
                {
                    cmdSettings.Focus();
                    MessageBox.Show(oNum.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                } // mins max

                oNum.Description = "Last Randomized Attribute";
                oNum.Text = LastRandomAtt.ToString();
                // The lower bound depends on the first value, so the last attribute must come
                // strictly after the first.
                lMin = FirstRandomAtt + 1;
                lMax = lNumAtts;
                if (!oNum.VerifyBetween(lMin, lMax))
                {
                    cmdSettings.Focus();
                    MessageBox.Show(oNum.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                } // mins maxs             
            } // is_range

            return true;
        } // Verify

        #endregion

        #region gui events

        private void cboRandAtts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 2 is "Randomize a subset"; the other choices have no range to edit.
            cmdSettings.Enabled = this.cboRandAtts.SelectedIndex == 2;
        } // cboRandAtts_SelectedIndexChanged

        private void cmdSettings_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current values, which are copied back only on OK, so
            // Cancel leaves the range unchanged. The using block disposes the dialog afterwards.
            using (var oDlg = new dlgRandAttRange())
            {
                oDlg.FirstRandomAtt = this.FirstRandomAtt;
                oDlg.LastRandomAtt = this.LastRandomAtt;
                if (JintMethods.ShowDialog(oDlg, (IWin32Window)null) == DialogResult.OK)
                {
                    this.FirstRandomAtt = oDlg.FirstRandomAtt;
                    this.LastRandomAtt = oDlg.LastRandomAtt;
                } // if okay clicked
            } // using dlg
        } // cmdSettings_Click
        
        #endregion

        #region private methods

        /// <summary>
        /// The order of these entries must match the index mapping in RandType and the index-2 test
        /// in cboRandAtts_SelectedIndexChanged.
        /// </summary>
        private void UserControl_Initialize()
        {
            this.cboRandAtts.Items.Add("No Randomization");
            this.cboRandAtts.Items.Add("Randomize all");
            this.cboRandAtts.Items.Add("Randomize a subset");
        } // UserControl_Initialize

        #endregion

        #region constructors

        public RandAtts()
        {
            this.LastRandomAtt = 0;
            this.FirstRandomAtt = 0;
            InitializeComponent();
            // Must run after InitializeComponent, because it fills the combo that
            // InitializeComponent creates.
            UserControl_Initialize();
        }

        #endregion
    } // RandAtts
} // ZaldeVia.Controls
