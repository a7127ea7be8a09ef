/*
 * Runs one monotone regression estimation from a build file and forwards the library's progress
 * callbacks to the analyzer's reporter. Estimate passes this object to MonotoneRegression.Estimate
 * as the progress sink, so the calls to ShowProgress, AddMessage and HideProgress reach the
 * reporter given to the constructor.
 */
using System;
using System.Windows;
using BRASATEC.Analysis;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Analysis.HB;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AcbcMonoRegEngine : IMonotoneRegressionProgress
    {
        public string FinalReport { get; private set; }
        public int FinalNumResps { get; private set; }
        public string FinalFiles { get; private set; }
#pragma warning disable CS0649
        /// <summary>
        /// Both are assigned only in the constructor.
        /// </summary>
        private readonly CAcbcMonoRegSettings m_oSettings;
        private readonly IReporter m_oProgress;
 #pragma warning restore CS0649

        #region Public methods

        /// <summary>
        /// Estimate the data, returning the result
        /// </summary>
        /// <param name="strBuildFile"></param>
        /// <param name="oUtils"></param>
        /// <param name="strResults"></param>
        /// <returns></returns>
        public bool Estimate(
            string strBuildFile,
            ref IMonotoneRegressionUtilities oUtils,
            ref string strResults)
        {
            // FinalFiles is reset on every call; FinalReport and FinalNumResps are not changed
            // here.
            FinalFiles = "";
            // Only Success counts as success; every other result returns false.
            var blnConfirmed = MonotoneRegression.Estimate(strBuildFile, m_oSettings, this, ref oUtils,
                                     ref strResults) == EstimationResult.Success;
            return blnConfirmed;
        }

        #endregion

        #region Constructors

        public AcbcMonoRegEngine(
            CAcbcMonoRegSettings oSettings, IReporter oProgress)
        {
            FinalFiles = "";
            FinalReport = "";

            m_oSettings = oSettings;
            m_oProgress = oProgress;
        }

        #endregion Constructors

        #region IMonotoneRegressionProgress Members

        public void ShowProgress()
        {
            m_oProgress.Begin();
        }

        public void AddMessage(string strText, double dProgress)
        {
            // A fraction of 0.256 becomes 26 percent in both the message and the progress value.
            m_oProgress.SendMessage(string.Format("{0} ({1}%)", strText, Convert.ToInt32(dProgress * 100.0)));
            m_oProgress.SendProgress(Convert.ToInt32(dProgress * 100.0));
        }

        public bool CheckForCancel()
        {
            // Always false, so this callback never asks MonotoneRegression to stop.
            return false;
        }

        public void HideProgress()
        {
            m_oProgress.End();
        }

        #endregion
    }
}
