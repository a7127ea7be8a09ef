/*
 * Exposes bindable IsIndeterminate, Value and Status properties driven by ProgressUpdate reports,
 * together with a cancellation token and a command that cancels it. Reports arrive through a
 * ThrottledProgress wrapper, which calls ReportProgressUpdate. DisposeAsync releases the token
 * source and then awaits the wrapper's disposal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Desktop.Wpf.Progress
{
    [ExcludeFromCodeCoverage]
    public class ProgressViewModel : BindableBase, IAsyncDisposable
    {
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly ThrottledProgress<ProgressUpdate> _progress;
        private bool _isIndeterminate;
        private double _value;
        private string _status = string.Empty;

        public ProgressViewModel()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            // CancelCommand has no can-execute condition, so it stays enabled after cancelling.
            CancelCommand = new DelegateCommand(_cancellationTokenSource.Cancel);
            _progress = new ThrottledProgress<ProgressUpdate>(ReportProgressUpdate);
        }

        public IProgress<ProgressUpdate> Progress => _progress;

        private void ReportProgressUpdate(ProgressUpdate progressUpdate)
        {
            // A NaN value means the amount of work is unknown. The bar becomes indeterminate and
            // Value is reset to 0, so a later switch back does not show a stale number.
            if (double.IsNaN(progressUpdate.Value))
            {
                IsIndeterminate = true;
                Value = 0;
            }
            else
            {
                IsIndeterminate = false;
                Value = progressUpdate.Value;
            }
            Status = progressUpdate.Status;
        }

        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        public DelegateCommand CancelCommand { get; }

        public bool IsIndeterminate
        {
            get => _isIndeterminate;
            set => SetProperty(ref _isIndeterminate, value);
        }

        public double Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public string Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        public async ValueTask DisposeAsync()
        {
            _cancellationTokenSource?.Dispose();
            await _progress.DisposeAsync();
        }
    }
}
