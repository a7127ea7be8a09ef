using Prism.Commands;
using Prism.Mvvm;

using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

using System;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Publishing
{
    /// <summary>
    /// ViewModel for the auto-upload error dialog.
    /// Provides the error message display and a Copy to Clipboard action.
    /// </summary>
    public class AutoUploadErrorViewModel : BindableBase
    {
        private readonly Action _openLogFolder;
        private string _errorMessage;

        /// <summary>
        /// openLogFolder may be null; that disables the log-folder command rather than failing.
        /// </summary>
        public AutoUploadErrorViewModel(string errorMessage, Action openLogFolder = null)
        {
            _openLogFolder = openLogFolder;

            CopyToClipboardCommand = new DelegateCommand(CopyToClipboardExecute);
            // CanExecute is only checked against the readonly field, so the button stays disabled
            // for the dialog's lifetime when no log-folder action was supplied.
            OpenLogFolderCommand = new DelegateCommand(OpenLogFolderExecute, () => _openLogFolder != null);
            OpenEventViewerCommand = new DelegateCommand(OpenEventViewerExecute);
            CloseWindowCommand = new DelegateCommand(CloseWindowExecute);

            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// The error text to display. It is also what CopyToClipboard places on the clipboard.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value); }
        }

        public DelegateCommand CopyToClipboardCommand { get; }
        public DelegateCommand OpenLogFolderCommand { get; }
        public DelegateCommand OpenEventViewerCommand { get; }
        public DelegateCommand CloseWindowCommand { get; }

        private void CopyToClipboardExecute()
        {
            // Null or empty text is skipped because Clipboard.SetText rejects null and there would
            // be nothing useful to copy.
            if (string.IsNullOrEmpty(ErrorMessage)) { return; }

            try
            {
                Clipboard.SetText(ErrorMessage);
            }
            catch (Exception)
            {
                // The clipboard can be transiently locked by another process (e.g. a clipboard
                // manager). A failed copy should never crash the error window.
            }
        }

        private void OpenLogFolderExecute()
        {
            _openLogFolder?.Invoke();
        }

        private void OpenEventViewerExecute()
        {
            // Does nothing when no event log manager is available.
            LighthouseApplicationSingleton.Instance.EventLogManager?.LaunchEventViewer();
        }

        private void CloseWindowExecute()
        {
            // DialogResult is assigned before closing so ShowDialog returns true; WPF only allows
            // this on a window shown modally.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
    }
}
