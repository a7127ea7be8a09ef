/*
 * A user control that edits monotone regression settings: the constructor loads a settings object
 * into a combo box, two numeric boxes and two radio buttons, and Save builds a new settings object
 * from those controls. Two mirror methods map combo positions to omitted-level options and back.
 * Choosing a combo entry shows either the extrapolation pair or the unavailable part-worth pair;
 * both boxes sit at the same spot, so only one may be visible. Callers are expected to run Verify
 * before Save, since Save does no range checks.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// Settings and constraints applied during ACBC calculation.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class AcbcMonotoneRegressionSettingsView : UserControl
    {
        /// <summary>
        /// Settings and constraints applied during ACBC calculation.
        /// </summary>
        private readonly AcbcMonotoneRegressionSettings m_oSettings;

        /// <summary>
        /// Settings and constraints applied during ACBC calculation.
        /// </summary>
        public AcbcMonotoneRegressionSettingsView(AcbcMonotoneRegressionSettings oSettings)
        {
            InitializeComponent(); 
            
            m_oSettings = oSettings;

            // The items must exist before the settings are loaded, because loading sets
            // SelectedIndex, and that index must fall within the list.
            cboMonoRegMissingLevels.Items.Add("Inferior to Included Levels");
            cboMonoRegMissingLevels.Items.Add("Unavailable (Zero Probability of Choice)");

            this.txtMonoRegUnavailablePartWorthValue.AllowDecimal = true;
            this.txtMonoRegUnavailablePartWorthValue.AllowNegative = true;

            // Moving the combo from -1 to 0 or 1 here raises SelectedIndexChanged, which sets the
            // first visible pair.
            this.MonoRegEstimationSettingsToUI(m_oSettings);
        }

        internal bool IsModified()
        {
            return false;
        }

        internal void Reset()
        {
            // Loads a new default settings object into the controls; the settings passed to the
            // constructor are left unchanged.
            this.MonoRegEstimationSettingsToUI(new AcbcMonotoneRegressionSettings());
        }

        internal bool Verify()
        {
            return this.VerifyMonoRegUI();
        }

        internal AcbcMonotoneRegressionSettings Save()
        {
            AcbcMonotoneRegressionSettings settings = new AcbcMonotoneRegressionSettings();

            // Throws if nothing is selected, but loading always selects item 0 or 1.
            settings.MissingLevels = this.ListIndexToMissingLevels(this.cboMonoRegMissingLevels.SelectedIndex);

            // Only the value that belongs to the chosen option is read from the form. The other
            // value keeps whatever a new settings object starts with.
            switch (settings.MissingLevels)
            {
                case AcbcOmittedLevelOption.WorstLevelsOmitted:
                    settings.InferiorExtrapolationPct = Convert.ToInt32(this.txtExtrapolationPercentage.Value);
                    break;
                case AcbcOmittedLevelOption.NotAvailableOmitted:
                    settings.UnavailablePartWorthValue = Convert.ToDouble(this.txtMonoRegUnavailablePartWorthValue.Value);
                    break;
            }

            // If neither radio button is checked, the result is QuadraticTheta; loading always
            // checks one of them.
            settings.FitModel = (optLinearTheta.Checked) ? AcbcMonotoneRegressionFitModel.LinearTheta : AcbcMonotoneRegressionFitModel.QuadraticTheta;

            return settings;
        }

        private bool VerifyMonoRegUI()
        {
            // The range check runs only for WorstLevelsOmitted, the only case whose box is
            // visible. The label text is passed along with the 0 to 1000 bounds.
            if (ListIndexToMissingLevels(cboMonoRegMissingLevels.SelectedIndex) == AcbcOmittedLevelOption.WorstLevelsOmitted &&
                !txtExtrapolationPercentage.VerifyBetween(lblExtrapolationPercentage.Text, 0, 1000))
            {
                // Focus goes to the failing box so the user can correct it at once.
                txtExtrapolationPercentage.Focus();
                return false;
            }

            return true;
        }

        private void MonoRegEstimationSettingsToUI(AcbcMonotoneRegressionSettings oSettings)
        {
            // The percentage is written through Text, while the part-worth value goes through
            // Value.
            txtExtrapolationPercentage.Text = oSettings.InferiorExtrapolationPct.ToString();
            txtMonoRegUnavailablePartWorthValue.Value = oSettings.UnavailablePartWorthValue;

            // If the index really changes, SelectedIndexChanged fires and switches which pair is
            // visible. If it does not, the current visibility already matches.
            this.cboMonoRegMissingLevels.SelectedIndex = this.MissingLevelsToListIndex(oSettings.MissingLevels);

            // Any fit model other than LinearTheta shows as quadratic.
            if (oSettings.FitModel == AcbcMonotoneRegressionFitModel.LinearTheta)
            {
                optLinearTheta.Checked = true;
            }
            else
            {
                optQuadraticTheta.Checked = true;
            }
        }

        /// <summary>
        /// Maps a combo position to an option; must mirror MissingLevelsToListIndex and the item
        /// order added in the constructor. Only two items are added, so index 2 (LevelsOmitted) can
        /// never be selected from the list, and -1 (no selection) throws.
        /// </summary>
        private AcbcOmittedLevelOption ListIndexToMissingLevels(int index)
        {
            switch (index)
            {
                case 0:
                    return AcbcOmittedLevelOption.WorstLevelsOmitted;
                case 1:
                    return AcbcOmittedLevelOption.NotAvailableOmitted;
                case 2:
                    return AcbcOmittedLevelOption.LevelsOmitted;
                default:
                    throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        /// <summary>
        /// Inverse of ListIndexToMissingLevels. LevelsOmitted has no item in the two-item list and
        /// maps to 0, as unknown values do.
        /// </summary>
        private int MissingLevelsToListIndex(AcbcOmittedLevelOption option)
        {
            switch (option)
            {
                case AcbcOmittedLevelOption.LevelsOmitted:
                    return 0;
                case AcbcOmittedLevelOption.WorstLevelsOmitted:
                    return 0;
                case AcbcOmittedLevelOption.NotAvailableOmitted:
                    return 1;
                default:
                    return 0;
            }
        }

        private void cboMonoRegMissingLevels_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Both pairs sit at the same location, so this event hides one pair and shows the
            // other to keep them from overlapping.
            if (ListIndexToMissingLevels(this.cboMonoRegMissingLevels.SelectedIndex) == AcbcOmittedLevelOption.WorstLevelsOmitted)
            {
                this.lblExtrapolationPercentage.Visible = true;
                this.txtExtrapolationPercentage.Visible = true;
                this.lblMonoRegUnavailablePartWorthValue.Visible = false;
                this.txtMonoRegUnavailablePartWorthValue.Visible = false;
            }
            else
            {
                this.lblExtrapolationPercentage.Visible = false;
                this.txtExtrapolationPercentage.Visible = false;
                this.lblMonoRegUnavailablePartWorthValue.Visible = true;
                this.txtMonoRegUnavailablePartWorthValue.Visible = true;
            }
        }
    }
}
