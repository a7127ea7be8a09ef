/*
 * Shows progress reports in a window as an appended log text box plus a progress bar, with an
 * optional cancel button. Reports are buffered by OnProgressUpdate and written to the controls by
 * FlushPending on a 100 ms dispatcher timer, which runs until the window closes. Unlike the
 * view-model variant, no lock is taken. This relies on Progress callbacks and timer ticks both
 * running on the window's dispatcher thread.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Desktop.Wpf.Progress
{
    [ExcludeFromCodeCoverage]
    public partial class LoggingProgressWindow : Window
    {
        /// <summary>
        /// Once the text box passes MaxChars, it keeps only its last TrimToChars characters. For
        /// example, 251000 characters become the final 200000.
        /// </summary>
        private const int MaxChars = 250000;
        private const int TrimToChars = 200000;

        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly Progress<ProgressUpdate> _progress;
        private readonly DispatcherTimer _flushTimer;
        private readonly StringBuilder _pending = new StringBuilder();
        /// <summary>
        /// Holds the latest reported value. NaN means indeterminate, and _progressDirty says
        /// whether the bar still needs updating.
        /// </summary>
        private double _latestValue = double.NaN;
        private bool _progressDirty;

        public LoggingProgressWindow(bool enableCancel)
        {
            InitializeComponent();

            _cancellationTokenSource = new CancellationTokenSource();
            _progress = new Progress<ProgressUpdate>(OnProgressUpdate);

            _flushTimer = new DispatcherTimer { Interval = System.TimeSpan.FromMilliseconds(100) };
            _flushTimer.Tick += FlushPending;
            _flushTimer.Start();

            Closed += OnClosed;

            if (!enableCancel)
            {
                _cancelButton.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public IProgress<ProgressUpdate> Progress => _progress;

        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        private void OnProgressUpdate(ProgressUpdate update)
        {
            if (update == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(update.Task))
            {
                _pending.Append("[" + update.Task + "] ");
            }

            _pending.AppendLine(update.Status ?? string.Empty);
            _latestValue = update.Value;
            _progressDirty = true;
        }

        private void FlushPending(object? sender, System.EventArgs e)
        {
            if (_pending.Length == 0 && !_progressDirty)
            {
                return;
            }

            if (_pending.Length > 0)
            {
                // The scroll position is captured before appending, so a user who scrolled up to
                // read earlier lines is not pulled back to the end.
                bool wasAtBottom = IsScrolledToBottom();
                _textBox.AppendText(_pending.ToString());
                _pending.Clear();

                if (_textBox.Text.Length > MaxChars)
                {
                    // Replacing Text resets the scroll position, so after a trim the view is
                    // always moved to the end.
                    _textBox.Text = _textBox.Text.Substring(_textBox.Text.Length - TrimToChars);
                    wasAtBottom = true;
                }

                if (wasAtBottom)
                {
                    _textBox.ScrollToEnd();
                }
            }

            if (_progressDirty)
            {
                if (!double.IsNaN(_latestValue))
                {
                    _progressBar.IsIndeterminate = false;
                    _progressBar.Value = _latestValue;
                }
                else
                {
                    _progressBar.IsIndeterminate = true;
                }

                _progressDirty = false;
            }
        }

        private bool IsScrolledToBottom()
        {
            // The one-unit tolerance lets fractional offsets still count as being at the bottom.
            return _textBox.VerticalOffset + _textBox.ViewportHeight >= _textBox.ExtentHeight - 1;
        }

        private void OnClosed(object? sender, System.EventArgs e)
        {
            // This stops ticks from touching the controls after the window has closed.
            _flushTimer.Stop();
            _flushTimer.Tick -= FlushPending;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            _cancellationTokenSource.Cancel();
            _cancelButton.IsEnabled = false;
            _pending.AppendLine("Cancelling...");
            // Reusing the NaN marker makes the next flush switch the bar to indeterminate. The
            // taskbar state is set here directly instead.
            _latestValue = System.Double.NaN;
            _progressDirty = true;
            _taskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Indeterminate;
        }
    }
}
