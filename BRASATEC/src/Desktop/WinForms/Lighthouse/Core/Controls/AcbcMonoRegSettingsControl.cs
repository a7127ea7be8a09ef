/*
 * Edits the monotone-regression settings. The constructor fills the missing-levels list and loads
 * a settings object into the controls. Save builds a new settings object from them. The list's
 * selected index drives the rest: its change handler shows either the extrapolation percentage
 * pair or the unavailable part-worth pair, Verify checks only the percentage, and Save copies only
 * the field that matches the choice. Verify returns false and focuses the box when the percentage
 * is out of range. Save does not repeat that check.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Models;
using EMissingLevelsEnum = BRASATEC.ZaldeVia.Modules.EMissingLevels.Enum;
using EMonoRegFitCriterionEnum = BRASATEC.ZaldeVia.Modules.EMonoRegFitCriterion.Enum;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class AcbcMonoRegSettingsControl : UserControl
    {
        private readonly CAcbcMonoRegSettings m_oSettings;
        private readonly IDialogService _dialogService;

        public AcbcMonoRegSettingsControl(CAcbcMonoRegSettings oSettings, IDialogService dialogService)
        {
            _dialogService = dialogService;
            InitializeComponent();
            m_oSettings = oSettings;

            // The item order is the index mapping used by ListIndexToMissingLevels and
            // MissingLevelsToListIndex: 0 is INFERIOR and 1 is UNAVAILABLE. Reordering these lines
            // would swap the saved values.
            cboMonoRegMissingLevels.Items.Add("Inferior to Included Levels");
            cboMonoRegMissingLevels.Items.Add("Unavailable (Zero Probability of Choice)");
            
            // Only the part-worth box is opened to decimals and negatives here. The extrapolation
            // box keeps its designer setup and is read back with TextAsLong in Save.
            txtMonoRegUnavailablePartWorthValue.AllowDecimal = true;
            txtMonoRegUnavailablePartWorthValue.AllowNegative = true;

            // This must run after the list is filled. Setting SelectedIndex there needs the items,
            // and it raises the change handler that picks which input pair is visible.
            MonoRegEstimationSettingsToUI(m_oSettings);
        }

        internal bool IsModified()
        {
            return false;
        }

        internal void Reset()
        {
            // This only loads a default settings object into the controls. m_oSettings is not
            // changed, and nothing is kept until Save builds its result.
            MonoRegEstimationSettingsToUI(new CAcbcMonoRegSettings());
        }

        internal bool Verify()
        {
            return VerifyMonoRegUI();
        }

        internal CAcbcMonoRegSettings Save()
        {
            // A new object is built rather than m_oSettings updated. The value field for the
            // unselected missing-levels choice therefore keeps the new object's default.
            var toReturn = new CAcbcMonoRegSettings();

            // Mono Reg
            toReturn.MissingLevels = ListIndexToMissingLevels(cboMonoRegMissingLevels.SelectedIndex);

            switch (toReturn.MissingLevels)
            {
                case EMissingLevelsEnum.INFERIOR:
                    toReturn.InferiorExtrapolationPct = txtExtrapolationPercentage.TextAsLong;
                    break;

                case EMissingLevelsEnum.UNAVAILABLE:
                    toReturn.UnavailPartWorthValue = txtMonoRegUnavailablePartWorthValue.TextAsDouble;
                    break;
            }

            // Any state other than Linear being checked saves QUADRATIC_THETA, including neither
            // button being checked.
            if (optLinearTheta.Checked)
            {
                toReturn.FitCriterion = EMonoRegFitCriterionEnum.LINEAR_THETA;
            }
            else
            {
                toReturn.FitCriterion = EMonoRegFitCriterionEnum.QUADRATIC_THETA;
            }

            return toReturn;
        }

        private bool VerifyMonoRegUI()
        {
            // The 0 to 1000 range applies only when Inferior is selected. The unavailable
            // part-worth value is not range-checked.
            if (ListIndexToMissingLevels(cboMonoRegMissingLevels.SelectedIndex) == EMissingLevelsEnum.INFERIOR && txtExtrapolationPercentage.VerifyBetween(_dialogService, lblExtrapolationPercentage.Text, 0.0, 1000.0) == false)
            {
                txtExtrapolationPercentage.Focus();
                return false;
            }
            return true;
        }

        private EMissingLevelsEnum ListIndexToMissingLevels(int lValue)
        {
            // The list holds only indexes 0 and 1. Any other index, such as -1 with nothing
            // selected, falls to default and gives INFERIOR.
            EMissingLevelsEnum toReturn = EMissingLevelsEnum.UNDEFINED;
            switch (lValue)
            {
                case 0:					// Inferior
                    toReturn = EMissingLevelsEnum.INFERIOR;
                    break;
                case 1:					// Unavailable
                    toReturn = EMissingLevelsEnum.UNAVAILABLE;
                    break;
                case 2:                 // Missing
                    toReturn = EMissingLevelsEnum.MISSING;
                    break;
                default:
                    toReturn = EMissingLevelsEnum.INFERIOR;
                    break;
            }
            return toReturn;
        }

        private void MonoRegEstimationSettingsToUI(CAcbcMonoRegSettings oSettings)
        {
            // Mono Reg
            txtExtrapolationPercentage.Text = oSettings.InferiorExtrapolationPct.ToString();
            txtMonoRegUnavailablePartWorthValue.TextAsDouble = oSettings.UnavailPartWorthValue;
            // Setting a different index raises SelectedIndexChanged, which sets visibility. For
            // example, MISSING maps to index 0, so the Inferior fields show and Save later writes
            // INFERIOR.
            cboMonoRegMissingLevels.SelectedIndex = MissingLevelsToListIndex(oSettings.MissingLevels);

            if (oSettings.FitCriterion == EMonoRegFitCriterionEnum.LINEAR_THETA)
            {
                optLinearTheta.Checked = true;
            }
            else
            {
                optQuadraticTheta.Checked = true;
            }
        }

        /// <summary>
        /// UNDEFINED, INFERIOR and MISSING map to index 0.
        /// </summary>
        private int MissingLevelsToListIndex(EMissingLevelsEnum enumValue)
        {
            int toReturn = 0;
            switch (enumValue)
            {
                case EMissingLevelsEnum.UNAVAILABLE:
                    toReturn = 1;
                    break;

                case EMissingLevelsEnum.MISSING:
                    toReturn = 0;
                    break;
            }
            return toReturn;
        }

        private void cboMonoRegMissingLevels_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // INFERIOR shows the extrapolation label and box, and any other choice shows the
            // part-worth pair. Both pairs share the same position, so toggling keeps only one pair
            // on screen.
            if (ListIndexToMissingLevels(cboMonoRegMissingLevels.SelectedIndex) == EMissingLevelsEnum.INFERIOR)
            {
                lblExtrapolationPercentage.Visible = true;
                txtExtrapolationPercentage.Visible = true;
                lblMonoRegUnavailablePartWorthValue.Visible = false;
                txtMonoRegUnavailablePartWorthValue.Visible = false;
            }
            else
            {
                lblExtrapolationPercentage.Visible = false;
                txtExtrapolationPercentage.Visible = false;
                lblMonoRegUnavailablePartWorthValue.Visible = true;
                txtMonoRegUnavailablePartWorthValue.Visible = true;
            }
        }
    }
}
