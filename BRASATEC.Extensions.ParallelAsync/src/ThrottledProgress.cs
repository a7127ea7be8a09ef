using System;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Extensions.ParallelAsync
{
    /// <summary>
    /// An IProgress that hands at most one report per interval to its handler, always the newest
    /// one; reports in between are dropped. Like Progress&lt;T&gt;, the handler runs on the
    /// synchronization context captured at construction. DisposeAsync delivers the last pending
    /// report and stops further reports.
    /// </summary>
    public class ThrottledProgress<T> : IProgress<T>, IAsyncDisposable
    {
        private static readonly TimeSpan Interval = TimeSpan.FromMilliseconds(100);

        private readonly Action<T> _handler;
        private readonly SynchronizationContext? _context;
        private readonly object _lock = new object();
        private T _latest = default!;
        private bool _hasPending;
        private bool _disposed;
        private Task _delivery = Task.CompletedTask;

        public ThrottledProgress(Action<T> handler)
        {
            _handler = handler ?? throw new ArgumentNullException(nameof(handler));
            _context = SynchronizationContext.Current;
        }

        public void Report(T value)
        {
            lock (_lock)
            {
                if (_disposed) return;
                _latest = value;
                if (_hasPending) return;
                _hasPending = true;
                _delivery = DeliverAfterIntervalAsync();
            }
        }

        private async Task DeliverAfterIntervalAsync()
        {
            await Task.Delay(Interval).ConfigureAwait(false);
            await DeliverAsync().ConfigureAwait(false);
        }

        private Task DeliverAsync()
        {
            T value;
            lock (_lock)
            {
                if (!_hasPending) return Task.CompletedTask;
                value = _latest;
                _hasPending = false;
            }

            if (_context == null)
            {
                _handler(value);
                return Task.CompletedTask;
            }

            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            _context.Post(_ =>
            {
                try
                {
                    _handler(value);
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            }, null);
            return done.Task;
        }

        public async ValueTask DisposeAsync()
        {
            Task delivery;
            lock (_lock)
            {
                if (_disposed) return;
                _disposed = true;
                delivery = _delivery;
            }
            // The pending report is delivered now rather than after the interval.
            await DeliverAsync().ConfigureAwait(false);
            await delivery.ConfigureAwait(false);
        }
    }
}
