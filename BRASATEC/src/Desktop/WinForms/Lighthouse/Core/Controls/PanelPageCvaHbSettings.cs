/*
 * A multi-panel page that shows the WPF CvaHbSettingsControl, bound to the given view model
 * through DataContext, inside an ElementHost that fills the page.
 */
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.UserControls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class PanelPageCvaHbSettings : MultiPanelPage
    {
        public PanelPageCvaHbSettings(CvaHbSettingsViewModel vm)
        {
            this.InitializeComponent();

            // The host is added after InitializeComponent has set the page size, and Dock Fill
            // makes it follow later resizes.
            var wpfControl = new System.Windows.Forms.Integration.ElementHost() { Dock = DockStyle.Fill };
            var panelViewModel = new CvaHbSettingsControl() { DataContext = vm };
            wpfControl.Child = panelViewModel;
            this.Controls.Add(wpfControl);
        }
    }
}
