/*
 * Shows a modal-style progress window whose bar and status label follow ProgressUpdate reports,
 * and whose close button is removed from the title bar. The window refuses to close until
 * cancellation has been requested through its cancel button. Progress callbacks are posted to the
 * context captured in the constructor.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using BRASATEC.Shared.Progress.Abstractions;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Threading;

namespace BRASATEC.Desktop.Wpf.Progress
{
    [ExcludeFromCodeCoverage]
    public partial class ProgressWindow : Window
    {
        [DllImport("user32.dll", SetLastError =true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private readonly Progress<ProgressUpdate> _progress;
        private readonly CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// GWL_STYLE selects the window style word, and WS_SYSMENU is the system menu bit that also
        /// provides the title-bar close button.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        public ProgressWindow()
        {
            InitializeComponent();

            // In the designer the constructor returns early, leaving the progress sink and token
            // source unset.
            if(System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            { return; }

            _progress = new Progress<ProgressUpdate>(ProgressUpdateHandler);
            _cancellationTokenSource = new CancellationTokenSource();
            // The style is changed in Loaded because the native handle exists only once the window
            // has been shown.
            Loaded += (sender, args) => {
                var handle = new WindowInteropHelper(this).Handle;
                var value = GetWindowLong(handle, GWL_STYLE) & ~WS_SYSMENU;
                SetWindowLong(handle, GWL_STYLE, value);
            };
        }

        public bool IsIndeterminate => _progressBar.IsIndeterminate;

        public IProgress<ProgressUpdate> Progress => _progress;

        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        protected override void OnClosing(CancelEventArgs e)
        {
            // Any close, whether from the user or from code calling Close, is cancelled until the
            // token has been cancelled.
            if(!_cancellationTokenSource.IsCancellationRequested)
            { e.Cancel = true; }
            base.OnClosing(e);
        }

        private void ProgressUpdateHandler(ProgressUpdate progressUpdate)
        {
            if (double.IsNaN(progressUpdate.Value))
            {
                _progressBar.IsIndeterminate = true;
                _progressBar.Value = 0;
            }
            else
            {
                _progressBar.IsIndeterminate = false;
                _progressBar.Value = progressUpdate.Value;
            }

            // With a task name the label reads "Task: Status"; otherwise it shows the status
            // alone.
            if(!string.IsNullOrEmpty(progressUpdate.Task))
            { _statusLabel.Text = progressUpdate.Task + ": " + progressUpdate.Status;  }
            else
            { _statusLabel.Text = progressUpdate.Status; }
            
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            _cancellationTokenSource.Cancel();
            _cancelButton.IsEnabled = false;
            _cancelButton.Content = "Cancelling...";
        }
    }
}
