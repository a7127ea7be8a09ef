/*
 * Binds a panel of sampler settings to a settings object. The caller must call Initialize, which
 * loads each control from the settings and then attaches handlers. Those handlers write edits back
 * into the analysis object's AcbcHbSettings, and some of them write into the settings object
 * passed to Initialize. IsModified compares the controls against each setting's Default. Reset
 * pushes the defaults back into the controls, and the attached handlers then carry them on into
 * the settings.
 */
using System;
using System.Windows.Forms;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class AcbcHbSettings : UserControl
    {
        /// <summary>
        /// Analysis object supplied at construction; the numeric handlers and the Otter's method
        /// handler write into its AcbcHbSettings.
        /// </summary>
        private readonly AcbcExerciseAna m_oExerciseAna;

        /// <summary>
        /// Null until Initialize runs, so the checkbox and radio handlers and IsModified depend on
        /// Initialize having been called first.
        /// </summary>
        private CAcbcHbSettings m_oSettings;
        
        public AcbcHbSettings(AcbcExerciseAna oAna)
        {
            this.InitializeComponent();

            this.m_oExerciseAna = oAna;
        }

        /// <summary>
        /// Each numeric control gets its value, default and range before its ValueChanged handler
        /// is attached, so loading does not trigger a write-back through that handler.
        /// </summary>
        public void Initialize(CAcbcHbSettings oSettings)
        {
            m_oSettings = oSettings;
          
            SetNumberSettingValues(ctlBurnInIterations,oSettings.NumBurnInIters);
            ctlBurnInIterations.ValueChanged += delegate(object sender, EventArgs args)
                                                   {
                                                       // Convert.ToInt32 rounds a double to the nearest
                                                       // integer, sending ties to the even value: 2.5
                                                       // becomes 2 and 3.5 becomes 4.
                                                       m_oExerciseAna.AcbcHbSettings.NumBurnInIters.Value = Convert.ToInt32(ctlBurnInIterations.Value);
                                                   };
            SetNumberSettingValues(ctlSavedDraws,oSettings.NumDraws);
            ctlSavedDraws.ValueChanged += delegate(object sender, EventArgs args)
                                              {
                                                  m_oExerciseAna.AcbcHbSettings.NumDraws.Value = Convert.ToInt32(ctlSavedDraws.Value);
                                              };
            chkSaveRandomDraws.Checked = oSettings.SaveRandomDraws;
            chkSaveRandomDraws.CheckedChanged += this.chkSaveRandomDraws_CheckStateChanged;
            // The skip factor field is editable only while draws are being saved; the checkbox
            // handler keeps this in step afterwards.
            ctlSkipDraws.Enabled = oSettings.SaveRandomDraws;
            SetNumberSettingValues(ctlSkipDraws, oSettings.SkipFactorDraws);
            ctlSkipDraws.ValueChanged += delegate(object sender, EventArgs args)
                                             {
                                                 m_oExerciseAna.AcbcHbSettings.SkipFactorDraws.Value = Convert.ToInt32(ctlSkipDraws.Value);
                                             };
            SetNumberSettingValues(ctlSkipGraph, oSettings.SkipGraph);
            ctlSkipGraph.ValueChanged += delegate(object sender, EventArgs args)
                                             {
                                                 m_oExerciseAna.AcbcHbSettings.SkipGraph.Value = Convert.ToInt32(ctlSkipGraph.Value); 
                                             };
            SetNumberSettingValues(ctlSkipLog, oSettings.SkipFactorLogFile);
            ctlSkipLog.ValueChanged += delegate(object sender, EventArgs args)
                                           {
                                               m_oExerciseAna.AcbcHbSettings.SkipFactorLogFile.Value = Convert.ToInt32(ctlSkipLog.Value);
                                           };
            SetNumberSettingValues(ctlRandomSeed, oSettings.RandomStartingSeed);
            ctlRandomSeed.ValueChanged += delegate(object sender, EventArgs args)
                                              {
                                                  m_oExerciseAna.AcbcHbSettings.RandomStartingSeed.Value = Convert.ToInt32(ctlRandomSeed.Value);
                                              };

            // Any graph option other than POP_AVG selects the exponential moving average button.
            if ( oSettings.GraphOption == EHbGraphOption.Enum.POP_AVG )
            {
                optGraphPopAvg.Checked = true;
            }
            else
            {
                optGraphPopExpMovingAvg.Checked = true;
            }
            chkOttersMethod.Checked = oSettings.OttersMethod;
            chkOttersMethod.CheckedChanged += this.chkOttersMethod_CheckedChanged;
        }
        /// <summary>
        /// Besides storing the flag, it enables or disables the skip factor field to match.
        /// </summary>
        private void chkSaveRandomDraws_CheckStateChanged(Object sender, EventArgs e)
        {
            ctlSkipDraws.Enabled = chkSaveRandomDraws.Checked;
            m_oSettings.SaveRandomDraws.Value = chkSaveRandomDraws.Checked;
        }

        /// <summary>
        /// Runs on every CheckedChanged of this button, including when it becomes unchecked.
        /// </summary>
        private void optGraphPopAvg_CheckedChanged(Object sender, EventArgs e)
        {
            m_oSettings.GraphOption = EHbGraphOption.Enum.POP_AVG;
        }

        private void optGraphPopExpMovingAvg_CheckedChanged(Object sender, EventArgs e)
        {
            m_oSettings.GraphOption = EHbGraphOption.Enum.POP_EXP_MOVING_AVG;
        }

        /// <summary>
        /// Returns true as soon as any control differs from its setting's Default, or when the
        /// moving average button is not checked. For example, a burn-in value of 5000 against a
        /// default of 10000 makes it true even if every other control matches.
        /// </summary>
        internal bool IsModified()
        {
            return (ctlBurnInIterations.Value != m_oSettings.NumBurnInIters.Default) ||
                   (ctlSavedDraws.Value != m_oSettings.NumDraws.Default) ||
                   (chkSaveRandomDraws.Checked != m_oSettings.SaveRandomDraws.Default) ||
                   (ctlSkipDraws.Value != m_oSettings.SkipFactorDraws.Default) ||
                   (ctlSkipLog.Value != m_oSettings.SkipFactorLogFile.Default) ||
                   (chkOttersMethod.Checked != m_oSettings.OttersMethod.Default) ||
                   (ctlSkipGraph.Value != m_oSettings.SkipGraph.Default) ||
                   (ctlRandomSeed.Value != m_oSettings.RandomStartingSeed.Default ||
                   !optGraphPopExpMovingAvg.Checked);
        }

        /// <summary>
        /// Each assignment that changes a control raises its handler, so the defaults also reach
        /// the settings objects, provided Initialize has attached them.
        /// </summary>
        public void Reset()
        {
            ctlSkipGraph.Value = m_oExerciseAna.AcbcHbSettings.SkipGraph.Default;
            ctlBurnInIterations.Value = m_oExerciseAna.AcbcHbSettings.NumBurnInIters.Default;
            ctlSavedDraws.Value = m_oExerciseAna.AcbcHbSettings.NumDraws.Default;
            chkSaveRandomDraws.Checked = m_oExerciseAna.AcbcHbSettings.SaveRandomDraws.Default;
            ctlSkipDraws.Value = m_oExerciseAna.AcbcHbSettings.SkipFactorDraws.Default;
            ctlSkipLog.Value = m_oExerciseAna.AcbcHbSettings.SkipFactorLogFile.Default;
            chkOttersMethod.Checked = m_oExerciseAna.AcbcHbSettings.OttersMethod.Default;
            ctlSkipGraph.Value = m_oExerciseAna.AcbcHbSettings.SkipGraph.Default;
            ctlRandomSeed.Value = m_oExerciseAna.AcbcHbSettings.RandomStartingSeed.Default;
            optGraphPopExpMovingAvg.Checked = true;
        }

        /// <summary>
        /// The dynamic parameter is bound at run time, so the argument must expose Value, Default,
        /// Min and Max; if a member is missing, the call throws when it runs, not at compile time.
        /// </summary>
        private static void SetNumberSettingValues(Desktop.WinForms.Data.Core.NumberSetting ctl, dynamic oSettings)
        {
            ctl.Value = oSettings.Value;
            ctl.Default = oSettings.Default;
            ctl.Min = oSettings.Min;
            ctl.Max = oSettings.Max;
        }

        /// <summary>
        /// Writes to the analysis object's settings rather than to the object passed to Initialize.
        /// </summary>
        private void chkOttersMethod_CheckedChanged(object sender, EventArgs e)
        {
            m_oExerciseAna.AcbcHbSettings.OttersMethod.Value = chkOttersMethod.Checked;
        }

    }
}
