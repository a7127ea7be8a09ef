using System;
using System.Threading;
using BRASATEC.Analysis.CBC;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Cbc.UtilityCalibration
{
    /// <summary>
    /// Calibrates a utility file against a calibration file through the file-based
    /// <see cref="CBCUtilityCalibrate"/>, reporting to an IProgress and stopping at a cancellation
    /// token.
    /// </summary>
    public class CbcUtilityCalibrate
    {
        /// <summary>
        /// On success the result's model is the calibration report; on error its message is the
        /// reason.
        /// </summary>
        public OperationResult<string> Calibrate(string calibrationFile, string hbuFile, string outputFile, double scaleMin, double scaleMax, bool generateDefaultConcepts, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            string results = null;
            bool ok = new CBCUtilityCalibrate().Calibrate(calibrationFile, hbuFile, outputFile, scaleMin, scaleMax, generateDefaultConcepts, new ProgressMeter(progress, cancellationToken), ref results);

            if (cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<string>(OperationResultStatus.Cancelled, "Canceled", null);
            }
            return ok
                ? new OperationResult<string>(OperationResultStatus.Success, null, results)
                : new OperationResult<string>(OperationResultStatus.Error, results, null);
        }

        /// <summary>
        /// Turns the engine's position steps into fractions, and stops the engine when the token is
        /// cancelled: the next step throws, which the engine reports as a failure.
        /// </summary>
        private class ProgressMeter : IProgressMeter
        {
            private readonly IProgress<ProgressUpdate> _progress;
            private readonly CancellationToken _cancellationToken;
            private int _min;
            private int _max = 100;
            private int _increment = 1;
            private int _position;

            public ProgressMeter(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
            {
                _progress = progress;
                _cancellationToken = cancellationToken;
            }

            public void Begin()
            {
                _position = _min;
            }

            public void End()
            {
            }

            public void EnableVisualProgress(bool bEnable)
            {
            }

            public bool EnableCancel(bool bEnable)
            {
                return true;
            }

            public void SetParameters(int iMin, int iMax, int iIncrement)
            {
                _min = iMin;
                _max = iMax;
                _increment = iIncrement;
                _position = iMin;
            }

            public void SetPosition(int iPosition, string strMsg)
            {
                _position = iPosition;
                Report(strMsg);
            }

            public void IncrementPosition(string strMsg)
            {
                _position += _increment;
                Report(strMsg);
            }

            public bool CheckForCancel()
            {
                return _cancellationToken.IsCancellationRequested;
            }

            private void Report(string strMsg)
            {
                _cancellationToken.ThrowIfCancellationRequested();
                _progress?.Report(new ProgressUpdate(Math.Min(_position, _max), _min, _max, strMsg));
            }
        }
    }
}
