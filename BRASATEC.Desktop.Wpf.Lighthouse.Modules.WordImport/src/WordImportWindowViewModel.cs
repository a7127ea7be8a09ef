/*
 * Backs a dialog that shows import alerts as text lines and lets the user copy them or close with
 * an OK or Cancel result. The public constructor formats each alert and chains to the private one,
 * which builds all three commands. The close commands receive the window itself as parameter, set
 * its DialogResult and close it; a null window is ignored.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.WordImport
{
    public class WordImportWindowViewModel : BindableBase
    {
        private WordImportWindowViewModel()
        {
            CopyAlertsCommand = new DelegateCommand(CopyAlerts);
            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk);
            CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancel);
        }

        public WordImportWindowViewModel(IList<ErrorQueryResult> alerts) : this()
        {
            // Each alert becomes "type description: message"; ToArray takes a one-time snapshot,
            // so later changes to the passed list do not appear.
            Alerts = alerts.Select(e => $"{e.Type.ToDescription()}: {e.Message}").ToArray();
        }

        public IList<string> Alerts { get; private set; }

        public DelegateCommand CopyAlertsCommand { get; set; }

        public void CopyAlerts()
        {
            // Alerts are joined with bare line feeds, so two alerts yield one two-line string.
            Clipboard.SetDataObject(string.Join("\n", Alerts));
        }

        public DelegateCommand<Window> CloseWindowOkCommand { get; }

        public void CloseWindowOk(Window window)
        {
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        public DelegateCommand<Window> CloseWindowCancelCommand { get; }

        public void CloseWindowCancel(Window window)
        {
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }
    }
}
