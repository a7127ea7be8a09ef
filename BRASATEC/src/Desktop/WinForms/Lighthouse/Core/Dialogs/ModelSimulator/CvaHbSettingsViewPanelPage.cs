/*
 * Fills a WinForms multi-panel page with the WPF CvaHbSettingsControl, hosted through an
 * ElementHost that fills the page and bound to the view model passed in.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.WPF.UserControls;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Dialogs.ModelSimulator
{
    [ExcludeFromCodeCoverage]
    public partial class CvaHbSettingsViewPanelPage : MultiPanelPage
    {
        public CvaHbSettingsViewPanelPage(CvaHbSettingsViewModel vm)
        {
            this.InitializeComponent();

            var elementHost = new System.Windows.Forms.Integration.ElementHost()
            {
                Dock = DockStyle.Fill
            };

            // The view model becomes the DataContext, so the WPF control's bindings read and write
            // it; the page keeps no state of its own.
            var control = new CvaHbSettingsControl()
            {
                DataContext = vm
            };

            elementHost.Child = control;

            this.Controls.Add(elementHost);
        }
    }
}
