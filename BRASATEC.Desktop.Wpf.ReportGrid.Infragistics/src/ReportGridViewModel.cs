/*
 * Holds the title, workbook and help topic that a report window binds to, and raises change
 * notifications through SetProperty. Its command saves the workbook as an .xlsx file chosen in a
 * save dialog.
 */
using Infragistics.Documents.Excel;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.ReportGrid.Infragistics {
    public class ReportGridViewModel : BindableBase {
        private string _windowTitle = "Report Window";
        public string WindowTitle {
            get => _windowTitle;
            set => SetProperty(ref _windowTitle, value);
        }

        Workbook _workbook;
        public Workbook Workbook {
            get => _workbook;
            set => SetProperty(ref _workbook, value);
        }

        string _helpTopic;
        public string HelpTopic {
            get => _helpTopic;
            set => SetProperty(ref _helpTopic, value);
        }

        public DelegateCommand SaveReportCommand { get; private set; }

        public ReportGridViewModel() {
            SaveReportCommand = new DelegateCommand(SaveReport);
        }

        void SaveReport() {
            var dlg = new SaveFileDialog {
                Title = "Save Report",
                DefaultExt = ".xlsx",
                Filter = "Excel 2007 and later Workbook (*.xlsx)|*.xlsx",
                FileName = $"{WindowTitle}.xlsx",
            };
            // ShowDialog returns a nullable bool, so only an explicit confirmation saves and
            // cancelling does nothing. The suggested file name is the window title, and Workbook
            // must already be set by then.
            if (dlg.ShowDialog() == true) {
                _workbook.Save(dlg.FileName);
            }
        }
    }
}
