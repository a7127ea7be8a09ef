/*
 * Lets the user edit the hierarchical Bayes settings of a MaxDiff analysis model using numeric
 * boxes and a combo box. Initialize copies the model's values into the controls and restores the
 * collapsed state of the two group panels from application settings. Verify checks each numeric
 * box against a fixed range and reports the first one that fails. Save writes the controls back
 * into the model without range checks, so range enforcement rests on Verify. Each ValueChanged
 * handler colours its box red while the value is outside the same range Verify uses.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class MaxDiffHbSettingsView : UserControl
    {
        public MaxDiffHbSettingsView()
        {
            InitializeComponent();
        }

        private void MaxDiffSettings_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The combo box index is cast directly to and from MaxDiffIncludedResponses here and in
        /// Save, so the order of the combo box items must match the numeric values of that enum.
        /// </summary>
        internal void Initialize(MaxDiffExerciseAnalysisModel analysisModel, MaxDiffExercise oEx)
        {
            numIters.Value = analysisModel.HbSettings.BurnInIterations;
            numDraws.Value = analysisModel.HbSettings.SavedDraws;
            numPriorDoF.Value = analysisModel.HbSettings.PopulationModelSettings.PriorDegreesOfFreedom;
            numPriorVar.Value = analysisModel.HbSettings.PopulationModelSettings.PriorVariance;
            numRandSeed.Value = analysisModel.HbSettings.RandomSeed;
            cboResponsesToInclude.SelectedIndex = (int)analysisModel.HbSettings.IncludedResponses;
            //  responses to include can't be changed for best only exercises
            if (oEx.MaxDiffResponseType == BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestOnly)
            {
                // Best-only exercises are locked on best only, and Save writes that back.
                cboResponsesToInclude.SelectedIndex = (int)BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestOnly;
                // Disabling both the label and the combo box leaves the forced BestOnly selection
                // fixed for the life of the control.
                lblResponsesToInclude.Enabled = cboResponsesToInclude.Enabled = false;
            }

            //--- advanced/general settings
            groupAdvancedSettings.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(this.Name + ".showadvanced", true);
            // Both keys start with this.Name, which the designer sets to "MaxDiffSettings", so
            // every instance of this control reads and writes the same stored panel states. With
            // nothing stored, the advanced panel starts closed and the general panel starts open.
            groupGeneralSettings.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(this.Name + ".showgeneral", false);
        }

        internal void Save(MaxDiffExerciseAnalysisModel analysisModel)
        {
            // Each setting object is kept and only its Value is replaced, so anything else holding
            // these setting objects sees the new numbers.
            analysisModel.HbSettings.BurnInIterations.Value = Convert.ToInt32(numIters.Value);
            analysisModel.HbSettings.SavedDraws.Value = Convert.ToInt32(numDraws.Value);
            analysisModel.HbSettings.PopulationModelSettings.PriorDegreesOfFreedom.Value = Convert.ToInt32(numPriorDoF.Value);
            analysisModel.HbSettings.PopulationModelSettings.PriorVariance.Value = Convert.ToDouble(numPriorVar.Value);
            analysisModel.HbSettings.RandomSeed.Value = Convert.ToInt32(numRandSeed.Value);
            analysisModel.HbSettings.IncludedResponses = (BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses)cboResponsesToInclude.SelectedIndex;

            // The stored settings are reloaded, the two panel states are set, and then everything
            // is saved, so the two keys are written on top of the last stored settings.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting<bool>(this.Name + ".showadvanced", groupAdvancedSettings.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting<bool>(this.Name + ".showgeneral", groupGeneralSettings.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure. strResults is only assigned
        /// when a check fails and is left unchanged on success. For example, iterations 20000 with
        /// draws 0 passes the first check and returns false with the draws message.
        /// </summary>
        internal bool Verify(ref string strResults)
        {
            if (!(Convert.ToInt32(numIters.Value) >= 0 && Convert.ToInt32(numIters.Value) <= 1000000))
            {
                strResults = "Number of Iterations must be between 0 and 1000000";
                return false;
            }
            if (!(Convert.ToInt32(numDraws.Value) >= 1 && Convert.ToInt32(numDraws.Value) <= 1000000))
            {
                strResults = "Number of Draws must be between 1 and 1000000";
                return false;
            }
            if (!(Convert.ToInt32(numPriorDoF.Value) >= 2 && Convert.ToInt32(numPriorDoF.Value) <= 1000000))
            {
                strResults = "Number of Prior Degrees of Freedom must be between 2 and 1000000";
                return false;
            }
            if (!(Convert.ToDouble(numPriorVar.Value) >= 0.01 && Convert.ToDouble(numPriorVar.Value) <= 100))
            {
                strResults = "Prior Variance must be between 0.01 and 100";
                return false;
            }
            if (!(Convert.ToInt32(numRandSeed.Value) >= 0 && Convert.ToInt32(numRandSeed.Value) <= 10000))
            {
                strResults = "Random Seed  must be between 0 and 10000";
                return false;
            }

            return true;
        }

        private void groupGeneralSettings_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the advanced panel 5 pixels below the general panel and the same width. With
            // the designer layout, the general panel's bottom is 3 + 109 = 112, so the advanced
            // panel moves to 117.
            groupAdvancedSettings.Top = groupGeneralSettings.Bottom + 5;
            groupAdvancedSettings.Width = groupGeneralSettings.Width;
        }

        private void numIters_Change(object sender, EventArgs e)
        {
            // These bounds are the same ones Verify uses, so red text means Verify would reject
            // the value.
            numIters.ForeColor = ((Convert.ToInt32(numIters.Value) >= 0 && Convert.ToInt32(numIters.Value) <= 1000000) ? Color.Black : Color.Red);
        }

        private void numDraws_Change(object sender, EventArgs e)
        {
            numDraws.ForeColor = ((Convert.ToInt32(numDraws.Value) >= 1 && Convert.ToInt32(numDraws.Value) <= 1000000) ? Color.Black : Color.Red);
        }

        private void numPriorDoF_Change(object sender, EventArgs e)
        {
            numPriorDoF.ForeColor = ((Convert.ToInt32(numPriorDoF.Value) >= 2 && Convert.ToInt32(numPriorDoF.Value) <= 1000000) ? Color.Black : Color.Red);
        }

        private void numPriorVar_Change(object sender, EventArgs e)
        {
            bool isValidNumber = false;
            // With AllowDecimal set, a lone decimal point can be typed; it is shown in red without
            // reading Value.
            if (numPriorVar.Text != ".")
            {
                double priorVariance = Convert.ToDouble(numPriorVar.Value);
                isValidNumber = (priorVariance >= 0.01 && priorVariance <= 100);
            }

            numPriorVar.ForeColor = isValidNumber ? Color.Black : Color.Red;
        }

        private void numRandSeed_Change(object sender, EventArgs e)
        {
            // The seed range is 0 to 10000 inclusive, the same range Verify uses.
            numRandSeed.ForeColor = ((Convert.ToInt32(numRandSeed.Value) >= 0 && Convert.ToInt32(numRandSeed.Value) <= 10000) ? Color.Black : Color.Red);
        }
    }
}
