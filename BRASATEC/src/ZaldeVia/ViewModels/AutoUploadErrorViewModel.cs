/*
 * Backs the automatic upload error dialog, which shows an error message and a log path. Its
 * commands open the log folder or close the current dialog window with a positive result. Both
 * commands are created before the properties are assigned, so they exist from construction onward.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class AutoUploadErrorViewModel : BindableBase
    {
        private string _ErrorMessage;
        private string _LogPath;

        public AutoUploadErrorViewModel(string errorMessage, string logPath)
        {
            OpenLogPathCommand = new DelegateCommand(OpenLogPath);
            CloseWindowCommand = new DelegateCommand(Close);

            ErrorMessage = errorMessage;
            LogPath = logPath;
        }

        public string ErrorMessage
        {
            get => _ErrorMessage;
            set
            {
                // The setter raises PropertyChanged on every assignment, even when the value is
                // unchanged.
                _ErrorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        public string LogPath
        {
            get => _LogPath;
            set
            {
                _LogPath = value;
                RaisePropertyChanged(nameof(LogPath));
            }
        }

        public DelegateCommand OpenLogPathCommand { get; }

        private void OpenLogPath()
        {
            // Uses LogPath as it is when the command runs, because the public setter can replace
            // it after construction.
            ProcessExtensions.OpenFolder(LogPath);
        }

        public DelegateCommand CloseWindowCommand { get; }

        private void Close()
        {
            // DialogResult is set before Close so that a ShowDialog caller receives true; this
            // acts on whatever window the dialog service currently holds.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
    }
}
