/*
 * Wraps a progress meter so it can be passed wherever logit progress, logit settings and a report
 * grid are expected. Progress messages go to the wrapped meter as percentages, and cancel checks
 * are answered by it. The settings values come from a freshly built LogitProjectSettings, so they
 * are always its defaults. All report-grid writes are discarded. A small two-value enum for a
 * context-menu level-list choice sits alongside.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using BRASATEC.Analysis;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Analysis.CBC;
using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.ZaldeVia.Classes;
using ILogitProgress = BRASATEC.Analysis.ACBC.ILogitProgress;
using ILogitSettings = BRASATEC.Analysis.ACBC.ILogitSettings;
using LogitReportDetail = BRASATEC.Analysis.Acbc.LatentClass.Abstractions.AcbcLogitReportDetail;
using Constraint = BRASATEC.Analysis.Acbc.Constraints.AcbcConstraint;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class AcbcSettings : UserControl, BRASATEC.ZaldeVia.Interfaces.IQuickPrint
    {

        #region private types

        private class TestDesignHelper : ILogitProgress, ILogitSettings, BRASATEC.Analysis.IReportGrid
        {
            private readonly IProgressMeter m_form;
            private readonly LogitProjectSettings m_settings;

            public TestDesignHelper(IProgressMeter oForm)
            {
                m_form = oForm;
                // Built here rather than passed in, so ReportDetail, StepValue, MaxIterations and
                // ConvergenceLimit never reflect a caller's project settings.
                m_settings = new LogitProjectSettings();
            }

            /// <summary>
            /// ShowProgress and HideProgress do nothing; showing the display is left to whoever
            /// owns m_form.
            /// </summary>
            public void ShowProgress()
            {
            }

            public void HideProgress()
            {
            }

            public void AddMessage(string strText, double dProgress)
            {
                // The fraction is scaled to a percentage and truncated, so 0.456 becomes 45 and
                // 1.0 becomes 100.
                m_form.SetPosition((int)(dProgress * 100), strText);
            }


            public bool CheckForCancel()
            {
                return m_form.CheckForCancel();
            }

            public LogitReportDetail ReportDetail
            {
                get { return (LogitReportDetail)m_settings.ReportDetailDefault; }
            }

            public double StepValue
            {
                get { return m_settings.StepValueDefaults.Value; }
            }

            public int MaxIterations
            {
                get { return m_settings.MaxIterationsDefaults.Value; }
            }

            public double ConvergenceLimit
            {
                get { return m_settings.ConvergenceLimitDefaults.Value; }
            }

            public IEnumerable<Constraint> Constraints
            {
                // Supplies no constraints, so consumers receive null rather than an empty
                // sequence.
                get { return null; }
            }

            #region IReportGrid

            /// <summary>
            /// Every report-grid method below is a no-op, so report output produced while this
            /// helper is the grid is dropped.
            /// </summary>
            public void Clear() { }

            public void BeginWriting(bool bAddTab, string strTitle = "") { }

            public void AddTab(string strTitle = "") { }

            public void Write(object obj, ReportGridAlignment alignment = default(ReportGridAlignment), ReportGridFontStyle fstyle = default(ReportGridFontStyle), ReportGridCellStyles cstyle = default(ReportGridCellStyles)) { }

            public void Write() { }

            public void LineFeed(int iNumRows = 1) { }

            public void FinishedWriting() { }

            /// <summary>
            /// Fixed precision of 5, independent of the settings object.
            /// </summary>
            public int Precision { get { return 5; } }

            #endregion
        }
        #endregion

        private enum ContextMenuLevelListOption
        {
            PROMPT,
            IGNORE
        }
    }
}
