/*
 * Edits the scale range, scale direction and response recoding stored on ExerciseAna, with
 * Exercise supplying the default range and the task type. The Load handler fills the controls from
 * ExerciseAna; Verify checks the two boxes; Save writes the controls back; Reset restores defaults
 * and refills the controls; GetStatus reports whether the controls differ from those defaults.
 * Exercise and ExerciseAna must both be set before the control loads or before any public method
 * runs, because each path dereferences them.
 */
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using System;
using System.Windows.Forms;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class CvaScaleControl : UserControl
    {
        /// <summary>
        /// Read only by RefreshSettingsType, which uses it to choose whether the monotone note or
        /// the recode controls are hidden.
        /// </summary>
        private readonly AnalysisSettingsEnum m_enumSettingsType;
        /// <summary>
        /// Handed to the NumericTextBox verification calls in Verify.
        /// </summary>
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Both fields are set before InitializeComponent, so they are ready when the Load handler
        /// wired there later runs Initialize.
        /// </summary>
        public CvaScaleControl(AnalysisSettingsEnum anaType, IDialogService dialogService)
        {
            m_enumSettingsType = anaType;
            _dialogService = dialogService;
            InitializeComponent();
        }

        public CvaExercise Exercise { get; set; }

        public CvaExerciseAna ExerciseAna { get; set; }

        private void CvaScaleControl_Load(object sender, System.EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// Runs at load and again from Reset; each step overwrites the control state, so calling it
        /// twice leaves no leftovers.
        /// </summary>
        private void Initialize()
        {
            InitializeRecodeMethod();

            double min = ExerciseAna.ScaleMin;
            double max = ExerciseAna.ScaleMax;
            // An equal pair, including the 0/0 that Save and Reset store, means no override, so
            // the exercise's own range is shown instead; for example, a stored 0/0 with an
            // exercise range of 1..9 shows 1 and 9.
            if (min == max)
            {
                Exercise.GetScaleMinMax(out min, out max);
            }
            txtScaleMin.TextAsDouble = min;
            txtScaleMax.TextAsDouble = max;

            InitializeScaleDirection();
            // This only hides controls and never shows them; any other settings type leaves all of
            // them visible.
            RefreshSettingsType();
        }

        private void RefreshSettingsType()
        {
            if (m_enumSettingsType == AnalysisSettingsEnum.CVA_OLS || m_enumSettingsType == AnalysisSettingsEnum.CVA_HB)
            {
                lblMonoRegNote.Visible = false;
            }
            else if (m_enumSettingsType == AnalysisSettingsEnum.CVA_MONOREG)
            {
                lblRecodeMethod.Visible = false;
                cboRecodeMethod.Visible = false;
            }
        }

        private void InitializeRecodeMethod()
        {
            // Indexes follow the designer's item order None, Zero-Centered, Logit; any other
            // coding falls back to index 0.
            switch (ExerciseAna.ResponseCoding)
            {
                case CvaResponseCoding.None:
                    cboRecodeMethod.SelectedIndex = 0;
                    break;
                case CvaResponseCoding.ZeroCentered:
                    cboRecodeMethod.SelectedIndex = 1;
                    break;
                case CvaResponseCoding.Logit:
                    cboRecodeMethod.SelectedIndex = 2;
                    break;
                default:
                    cboRecodeMethod.SelectedIndex = 0;
                    break;
            }
        }

        private void InitializeScaleDirection()
        {
            // The list is cleared so that a repeated Initialize does not add duplicate items; only
            // the wording depends on the task type, and index 0 or 1 still means STANDARD or
            // REVERSED.
            cboScaleDirection.Items.Clear();
            if (Exercise.DesignParams.TaskType == BRASATEC.Data.Cva.Abstractions.CvaTaskType.PairwiseComparison)
            {
                cboScaleDirection.Items.Add("Highest Number on Right");
                cboScaleDirection.Items.Add("Lowest Number on Right");
            }
            else
            {
                cboScaleDirection.Items.Add("Highest Number Best");
                cboScaleDirection.Items.Add("Lowest Number Best");
            }

            switch (ExerciseAna.ScaleDirection)
            {
                case EScaleDirection.Enum.STANDARD:
                    cboScaleDirection.SelectedIndex = 0;
                    break;
                case EScaleDirection.Enum.REVERSED:
                    cboScaleDirection.SelectedIndex = 1;
                    break;
                default:
                    cboScaleDirection.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Checks in order: the minimum in -9999..9999, the maximum in the same range, then maximum
        /// greater than minimum. It stops at the first failure and focuses that box; for example,
        /// min 5 and max 5 fails only the third check.
        /// </summary>
        public bool Verify()
        {
            if (!txtScaleMin.VerifyBetween(_dialogService, lblScaleMin.Text, -9999, 9999))
            {
                txtScaleMin.Focus();
                return false;
            }

            if (!txtScaleMax.VerifyBetween(_dialogService, lblScaleMax.Text, -9999, 9999))
            {
                txtScaleMax.Focus();
                return false;
            }

            if (!txtScaleMax.VerifyGreaterThan(_dialogService, lblScaleMax.Text, txtScaleMin.TextAsDouble))
            {
                txtScaleMax.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// When the entered range equals the exercise's own range, 0/0 is stored so that later
        /// loads follow the exercise; for example, with an exercise range of 1..9, entering 1..9
        /// stores 0/0 and entering 1..7 stores 1/7.
        /// </summary>
        public void Save()
        {
            SaveRecodeMethod();
            ExerciseAna.ScaleMin = txtScaleMin.TextAsDouble;
            ExerciseAna.ScaleMax = txtScaleMax.TextAsDouble;
            double min, max;
            Exercise.GetScaleMinMax(out min, out max);
            if ((ExerciseAna.ScaleMin == min) && (ExerciseAna.ScaleMax == max))
            {
                ExerciseAna.ScaleMin = 0;
                ExerciseAna.ScaleMax = 0;
            }
            SaveScaleDirection();
        }

        /// <summary>
        /// A selected index outside 0..2 leaves ResponseCoding unchanged; SaveScaleDirection
        /// behaves the same way for indexes other than 0 and 1.
        /// </summary>
        private void SaveRecodeMethod()
        {
            switch (cboRecodeMethod.SelectedIndex)
            {
                case 0:
                    ExerciseAna.ResponseCoding = CvaResponseCoding.None;
                    break;
                case 1:
                    ExerciseAna.ResponseCoding = CvaResponseCoding.ZeroCentered;
                    break;
                case 2:
                    ExerciseAna.ResponseCoding = CvaResponseCoding.Logit;
                    break;
            }
        }

        private void SaveScaleDirection()
        {
            switch (cboScaleDirection.SelectedIndex)
            {
                case 0:
                    ExerciseAna.ScaleDirection = EScaleDirection.Enum.STANDARD;
                    break;
                case 1:
                    ExerciseAna.ScaleDirection = EScaleDirection.Enum.REVERSED;
                    break;
            }
        }

        /// <summary>
        /// These defaults (0/0, meaning the exercise range; STANDARD; Logit) are the same ones
        /// IsModified tests against, so GetStatus reports "Default" right after a Reset.
        /// </summary>
        public void Reset()
        {
            ExerciseAna.ScaleMin = 0;
            ExerciseAna.ScaleMax = 0;
            ExerciseAna.ScaleDirection = EScaleDirection.Enum.STANDARD;
            ExerciseAna.ResponseCoding = CvaResponseCoding.Logit;

            Initialize();
        }

        public string GetStatus()
        {
            if (!IsModified())
            {
                return "Default";
            }
            return "Modified";
        }

        /// <summary>
        /// Compares the current control values, not the saved object, with the defaults: the
        /// exercise range, Logit at index 2 and direction index 0.
        /// </summary>
        private bool IsModified()
        {
            double min, max;
            Exercise.GetScaleMinMax(out min, out max);
            if (txtScaleMin.TextAsDouble != min ||
                txtScaleMax.TextAsDouble != max ||
                cboRecodeMethod.SelectedIndex != 2 ||
                cboScaleDirection.SelectedIndex != 0)
            {
                return true;
            }
            return false;
        }
    }
}
