/*
 * Collects progress reports and free-form log lines into a pending buffer, then moves them onto
 * bindable Log, Status, Value and IsIndeterminate properties on a 100 ms dispatcher timer.
 * Producers write through the Progress sink or AppendLine under a lock, and Flush drains that
 * buffer on the timer's thread, so bursts of reports cost one property update per tick. Cancel and
 * Complete both disable further cancelling. Complete stops the timer and forces a final flush, so
 * it should run once the work ends, and Dispose calls it before releasing the token source.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading;
using System.Windows.Threading;

using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Desktop.Wpf.Progress
{
    [ExcludeFromCodeCoverage]
    public class LoggingProgressViewModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Once the accumulated log grows past MaxChars, it is cut back to its last TrimToChars
        /// characters. For example, 260000 characters lose the first 60000, leaving 200000.
        /// </summary>
        private const int MaxChars = 250000;
        private const int TrimToChars = 200000;

        private readonly CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Progress&lt;T&gt; posts callbacks to the synchronization context captured here, or to
        /// the thread pool if there is none. That is why the pending state below is guarded by
        /// _pendingLock.
        /// </summary>
        private readonly Progress<ProgressUpdate> _progress;
        private readonly DispatcherTimer _flushTimer;
        private readonly StringBuilder _pending = new StringBuilder();
        private readonly object _pendingLock = new object();
        private readonly StringBuilder _log = new StringBuilder();

        /// <summary>
        /// Staging fields written by producers and read by Flush, all guarded by _pendingLock. NaN
        /// marks "no numeric value yet" and maps to indeterminate.
        /// </summary>
        private string? _pendingStatus;
        private double _pendingValue = double.NaN;
        private bool _isDirty;

        private bool _canCancel = true;
        private bool _isIndeterminate = true;
        private double _value;
        private string _status = string.Empty;
        private string _logText = string.Empty;

        public LoggingProgressViewModel()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            CancelCommand = new DelegateCommand(Cancel, () => CanCancel)
                .ObservesProperty(() => CanCancel);

            _progress = new Progress<ProgressUpdate>(OnProgressReported);

            _flushTimer = new DispatcherTimer { Interval = System.TimeSpan.FromMilliseconds(100) };
            _flushTimer.Tick += Flush;
            _flushTimer.Start();
        }

        public IProgress<ProgressUpdate> Progress => _progress;

        private void OnProgressReported(ProgressUpdate update)
        {
            if (update == null)
            {
                return;
            }

            // The status line is appended to the log text and also kept as the latest status and
            // value, so one report feeds both the log and the progress display.
            lock (_pendingLock)
            {
                if (!string.IsNullOrEmpty(update.Task))
                {
                    _pending.Append("[" + update.Task + "] ");
                }

                _pending.AppendLine(update.Status ?? string.Empty);
                _pendingStatus = update.Status;
                _pendingValue = update.Value;
                _isDirty = true;
            }
        }

        public void AppendLine(string message)
        {
            lock (_pendingLock)
            {
                _pending.AppendLine(message ?? string.Empty);
                _isDirty = true;
            }
        }

        /// <summary>
        /// Copies and clears the staged state inside the lock, then updates the bindable properties
        /// outside it, so producers are never blocked by property-changed handlers.
        /// </summary>
        private void Flush(object? sender, System.EventArgs e)
        {
            string? chunk;
            string? status;
            double value;

            lock (_pendingLock)
            {
                // Without this check, every idle tick would rebuild the log string and raise
                // notifications.
                if (!_isDirty)
                {
                    return;
                }

                chunk = _pending.ToString();
                _pending.Clear();
                // _pendingStatus and _pendingValue are not reset after a flush. A flush triggered
                // only by AppendLine therefore reapplies the last reported status and value.
                status = _pendingStatus;
                value = _pendingValue;
                _isDirty = false;
            }

            if (chunk.Length > 0)
            {
                _log.Append(chunk);
                if (_log.Length > MaxChars)
                {
                    _log.Remove(0, _log.Length - TrimToChars);
                }
                Log = _log.ToString();
            }

            // A NaN value switches the display to indeterminate and leaves Value at its previous
            // number.
            if (double.IsNaN(value))
            {
                IsIndeterminate = true;
            }
            else
            {
                IsIndeterminate = false;
                Value = value;
            }

            Status = status;
        }

        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        public DelegateCommand CancelCommand { get; }

        public bool CanCancel
        {
            get => _canCancel;
            private set => SetProperty(ref _canCancel, value);
        }

        private void Cancel()
        {
            // Setting CanCancel to false disables CancelCommand through ObservesProperty. The
            // message goes through the pending buffer and appears on the next flush.
            CanCancel = false;
            AppendLine("Cancelling...");
            _cancellationTokenSource.Cancel();
        }

        public bool IsIndeterminate
        {
            get => _isIndeterminate;
            private set => SetProperty(ref _isIndeterminate, value);
        }

        public double Value
        {
            get => _value;
            private set => SetProperty(ref _value, value);
        }

        public string Status
        {
            get => _status;
            private set => SetProperty(ref _status, value);
        }

        public string Log
        {
            get => _logText;
            private set
            {
                // HasLog is derived from Log, so its change is raised only when Log actually
                // changed.
                if (SetProperty(ref _logText, value))
                {
                    RaisePropertyChanged(nameof(HasLog));
                }
            }
        }

        public bool HasLog => !string.IsNullOrEmpty(Log);

        public void Complete()
        {
            // The timer is stopped and unhooked first, so no tick can run Flush concurrently with
            // the final flush below.
            _flushTimer.Stop();
            _flushTimer.Tick -= Flush;

            lock (_pendingLock)
            {
                // This marks the state dirty if text is still buffered, so the final flush is not
                // skipped.
                _isDirty = _pending.Length > 0 || _isDirty;
            }

            Flush(this, System.EventArgs.Empty);

            CanCancel = false;
        }

        public void Dispose()
        {
            Complete();
            _cancellationTokenSource.Dispose();
        }
    }
}
