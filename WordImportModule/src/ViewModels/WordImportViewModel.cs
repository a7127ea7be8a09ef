/*
 * Holds a bindable list of alert strings for a view and exposes a command that copies them to the
 * system clipboard, one per line.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;

namespace WordImportModule.ViewModels
{
    public class WordImportViewModel : BindableBase
    {
        #region Properties

        private IList<string> _alerts;
        public IList<string> Alerts
        {
            get => _alerts;
            // SetProperty notifies only when a different list is assigned; adding to the existing
            // list raises no change from this property.
            set => SetProperty(ref _alerts, value);
        }

        public DelegateCommand CopyAlerts { get; set; }
        #endregion

        public WordImportViewModel()
        {
            CopyAlerts = new DelegateCommand(CopyAlertsExecute);
        }

        public void CopyAlertsExecute()
        {
            System.Windows.Clipboard.SetDataObject(string.Join(System.Environment.NewLine, _alerts));
        }
    }
}
