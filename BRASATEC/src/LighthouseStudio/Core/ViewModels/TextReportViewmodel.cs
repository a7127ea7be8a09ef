/*
 * Shows a block of report text with a caption, an optional help id and a close-button label, and
 * lets the user save the text to a .txt file through the application's dialog service.
 * SaveReportExecute asks for a file name, refuses an existing read-only file, then writes the
 * text. Any exception from these steps is reported in an error message instead of escaping.
 */
namespace LighthouseStudio.Core.ViewModels
{
    using Microsoft.Win32;

    using Prism.Commands;
    using Prism.Mvvm;

    using AldeTix.Wcf.Interfaces;

    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

    using System;
    using System.IO;
    using System.Windows;

    public class TextReportViewModel : BindableBase
    {
        #region Construction

        private TextReportViewModel()
        {
            SaveReportCommand = new DelegateCommand<Window>(SaveReportExecute);
            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk);
        }

        public TextReportViewModel(
            string caption,
            string report,
            string helpId = null,
            bool allowSave = true,
            string closeButtonText = null)
            : this()
        {
            WindowCaption = caption;
            Report = report;
            HelpId = helpId;
            AllowSave = allowSave;
            // A null closeButtonText falls back to "Close"; AllowSave is only stored here, and
            // SaveReportCommand does not check it.
            CloseButtonText = closeButtonText ?? "Close";
        }

        #endregion // Construction

        public string WindowCaption { get; }

        public string Report { get; }

        public string HelpId { get; }

        public bool AllowSave { get; }

        public string CloseButtonText { get; }

        public DelegateCommand<Window> SaveReportCommand { get; }
        public void SaveReportExecute(Window window)
        {
            window.InvokeIfRequired(
                () =>
                {
                    try
                    {
                        // The suggested file name is WindowCaption followed by .txt, and the
                        // filter lists only .txt files.
                        SaveFileDialog dialog = new SaveFileDialog
                        {
                            FileName = $"{WindowCaption}.txt",
                            Title = "Save Report Text",
                            Filter = "Text Files (*.txt)|*.txt",
                        };

                        bool? result = LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true);

                        // A cancelled dialog yields false or null, and nothing is written.
                        if (result == true)
                        {
                            if (File.Exists(dialog.FileName)
                                && (new FileInfo(dialog.FileName).IsReadOnly))
                            {
                                // Thrown only to reach the catch below, which shows this message
                                // to the user.
                                throw new Exception($"The following file is currently a read-only file:\n\n{dialog.FileName}\n\nPlease make the file writable or choose another file.");
                            }

                            // Saving this report to file needs to use
                            // UTF8 encoding in case Valletec Scripting
                            // produced any strings.
                            File.WriteAllText(dialog.FileName, Report, System.Text.Encoding.UTF8);
                        }
                    }
                    catch (Exception e)
                    {
                        // Every failure ends here, including I/O or access errors from
                        // WriteAllText, so these errors do not propagate out of the command.
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
                            $"The following error occurred while saving the report to a file:\n\n{e.Message}",
                            "Lighthouse Studio",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Error);
                    }
                });
        }

        public DelegateCommand<Window> CloseWindowOkCommand { get; }
        public void CloseWindowOk(Window window)
        {
            window?.Close();
        }
    }
}
