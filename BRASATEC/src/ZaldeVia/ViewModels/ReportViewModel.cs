/*
 * Holds a report's title, workbook and export choices for a window, with commands to export in a
 * chosen format or close the window. Exporting goes through a private action that shows a message
 * naming the option through the dialog service.
 */
using Infragistics.Documents.Excel;
using System.Collections.ObjectModel;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class ReportViewModel : ViewModelBase
    {
        private readonly IDialogService _dialogService;

        public ReportViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;

            ExportActionCommand = new BasicCommand(ExportActionInvoke);
            CloseWindowCommand = new BasicCommand(CloseWindow);

            // The five formats are offered in this fixed order.
            ExportOptions = new ObservableCollection<ZaldeVia.Modules.ReportExportOption>
            {
                Modules.ReportExportOption.EXCEL_XLS,
                Modules.ReportExportOption.EXCEL_XLSX,
                Modules.ReportExportOption.CSV,
                Modules.ReportExportOption.UTL,
                Modules.ReportExportOption.HBU
            };

            // Only presents a message containing the option, with the product title as caption and
            // an OK button.
            ExportAction = option => _dialogService.Present($"Actually exporting {option} now.", "Lighthouse Studio", UserInteractionOption.OK);
        }
        
        public BasicCommand ExportActionCommand { get; set; }
        public BasicCommand CloseWindowCommand { get; set; }

        public string ReportTitle { get; set; }

        public Workbook Workbook { get; set; }

        public ObservableCollection<Modules.ReportExportOption> ExportOptions { get; set; }

        private System.Action<Modules.ReportExportOption> ExportAction { get; set; }

        private void ExportActionInvoke(object parameter)
        {
            // The command parameter must be a ReportExportOption, or the cast throws.
            ExportAction((Modules.ReportExportOption)parameter);
        }

        private void CloseWindow(object parameter)
        {
            ((System.Windows.Window)parameter).Close();
        }

        /// <summary>
        /// The clone gets the same dialog service, and shares the ExportOptions collection and both
        /// command objects by reference. Those commands are bound to the original's methods, so
        /// invoking them from the clone runs the original's handlers. ReportTitle and Workbook are
        /// not copied and stay unset.
        /// </summary>
        public ReportViewModel Clone()
        {
            return new ReportViewModel(_dialogService)
            {
                ExportOptions = ExportOptions,
                CloseWindowCommand = CloseWindowCommand,
                ExportActionCommand = ExportActionCommand
            };
        }
    }
}
