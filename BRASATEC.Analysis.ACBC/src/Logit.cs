/*
 * Runs the ACBC logit engine on data from a build file or from a caller's provider, and passes its
 * results back through ref arguments, mapping the engine's operation status to a LogitResult.
 * Estimate shows progress first and hides it in a finally block, so it is hidden again even when
 * the engine throws. One private adapter exposes the provider through the engine's data interface.
 * Another forwards each progress report to ILogitProgress and turns a cancel request into a
 * cancellation of the token the engine receives.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BRASATEC.Analysis.Acbc.LatentClass;
using BRASATEC.Analysis.Acbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// How a logit estimation ended. ODD_POTENTIAL marks estimates of ill-conditioned data (a
    /// ridge adjustment was made); the ABORTED results leave the outputs unset.
    /// </summary>
    public enum LogitResult
    {
        SUCCESS,
        ODD_POTENTIAL,
        ODD_UNIQUE,
        ABORTED,
        ABORTED_ERROR
    }

    /// <summary>
    /// Aggregate logit of coded ACBC respondents, estimated by the ACBC logit engine.
    /// </summary>
    public static class Logit
    {
        /// <summary>
        /// Estimates from a build file. dicSummaryStats receives "LogLikelihood", "PctCert" and
        /// "DEfficiency"; strWarnings the engine's warnings.
        /// </summary>
        public static LogitResult Estimate(string strBuildFile, ILogitSettings settings, ILogitProgress progress, IReportGrid reportgrid,
            ref double[] adUtilities, ref double[] adStdErrors, ref Dictionary<string, double> dicSummaryStats, ref string strWarnings)
        {
            // The provider is disposed when the inner Estimate returns or throws, which disposes
            // its build file reader, so the engine must finish reading respondents within that
            // call.
            using (var provider = new LogitBuildFileDataProvider(strBuildFile, settings))
            {
                return Estimate(provider, progress, reportgrid, ref adUtilities, ref adStdErrors, ref dicSummaryStats, ref strWarnings);
            }
        }

        /// <summary>
        /// The caller owns this provider, and it is not disposed here. On ABORTED every ref output
        /// keeps its incoming value, and on ABORTED_ERROR only strWarnings changes.
        /// </summary>
        public static LogitResult Estimate(ILogitDataProvider provider, ILogitProgress progress, IReportGrid reportgrid,
            ref double[] adUtilities, ref double[] adStdErrors, ref Dictionary<string, double> dicSummaryStats, ref string strWarnings)
        {
            progress.ShowProgress();
            try
            {
                // The source lives only for this call. The adapter cancels it from inside Report,
                // so a cancel request is only noticed when the engine reports progress.
                using (var cancel = new CancellationTokenSource())
                {
                    var result = new AcbcLogit(new DataProvider(provider)).Estimate(new ProgressAdapter(progress, cancel), cancel.Token, reportgrid);
                    switch (result.Status)
                    {
                        case OperationResultStatus.Success:
                            adUtilities = result.Model.Utilities;
                            adStdErrors = result.Model.StandardErrors;
                            dicSummaryStats = new Dictionary<string, double>
                            {
                                { "LogLikelihood", result.Model.LogLikelihood },
                                { "PctCert", result.Model.PercentCertainty },
                                { "DEfficiency", result.Model.DEfficiency }
                            };
                            strWarnings = result.Model.Warnings;
                            // The outputs are filled in both cases. The ill-conditioned flag only
                            // picks which of the two codes is returned.
                            return result.Model.IsIllConditioned ? LogitResult.ODD_POTENTIAL : LogitResult.SUCCESS;
                        case OperationResultStatus.Canceled:
                            return LogitResult.ABORTED;
                        // Any status other than Success or Canceled counts as an error, and the
                        // result's message is passed back in place of the warnings.
                        default:
                            strWarnings = result.Message;
                            return LogitResult.ABORTED_ERROR;
                    }
                }
            }
            finally
            {
                // Runs on every exit, whether a case returns or the engine throws.
                progress.HideProgress();
            }
        }

        /// <summary>
        /// The engine's view of the data provider: the older attribute model is the engine's
        /// attribute model, and the coded respondents are its build-file respondents.
        /// </summary>
        private class DataProvider : IAcbcLogitDataProvider
        {
            /// <summary>
            /// Every member below reads through to this provider on each access, so nothing is
            /// cached here.
            /// </summary>
            private readonly ILogitDataProvider _provider;

            public DataProvider(ILogitDataProvider provider)
            {
                _provider = provider;
            }

            public BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel AttributeModel => _provider.AttributeModel;
            public IEnumerable<AcbcOmittedLevelOption> OmittedLevels => _provider.OmittedLevels;
            public int NumVariables => _provider.NumVariables;
            public bool IncludeScreenerParameter => _provider.IncludeScreenerParameter;
            public int SummedAttribute => _provider.SummedAttribute;
            public int NumRespondents => _provider.NumRespondents;
            public AcbcBuildRespondent GetRespondent(int idx) => _provider.GetRespondent(idx);

            public AcbcLogitReportDetail ReportDetail => _provider.ReportDetail;
            public double StepValue => _provider.StepValue;
            public int MaxIterations => _provider.MaxIterations;
            public double ConvergenceLimit => _provider.ConvergenceLimit;
            public IEnumerable<BRASATEC.Analysis.Acbc.Constraints.AcbcConstraint> Constraints => _provider.Constraints;
        }

        /// <summary>
        /// Hands the engine's progress on and asks for a cancel with each report.
        /// </summary>
        private class ProgressAdapter : IProgress<ProgressUpdate>
        {
            private readonly ILogitProgress _progress;
            private readonly CancellationTokenSource _cancel;

            public ProgressAdapter(ILogitProgress progress, CancellationTokenSource cancel)
            {
                _progress = progress;
                _cancel = cancel;
            }

            /// <summary>
            /// The update is shown before cancel is checked, so the message reported at the moment
            /// of cancelling still appears.
            /// </summary>
            public void Report(ProgressUpdate value)
            {
                _progress.AddMessage(value.Status, value.Value);
                if (_progress.CheckForCancel())
                {
                    // Cancelling a source that is already cancelled has no further effect, so
                    // repeated cancel answers across later reports do no harm.
                    _cancel.Cancel();
                }
            }
        }
    }
}
