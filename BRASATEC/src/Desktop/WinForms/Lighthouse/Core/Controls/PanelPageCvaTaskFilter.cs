/*
 * A multi-panel page that shows a WPF CheckListBoxControl, bound to the given task filter view
 * model through DataContext, inside an ElementHost that fills the page.
 */
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.UserControls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class PanelPageCvaTaskFilter : MultiPanelPage
    {
        public PanelPageCvaTaskFilter(TaskFilterViewModel vm)
        {
            this.InitializeComponent();

            // The host is added after InitializeComponent has set the page size, and Dock Fill
            // makes it follow later resizes.
            var wpfControl = new System.Windows.Forms.Integration.ElementHost() { Dock = DockStyle.Fill };
            var panelViewModel = new CheckListBoxControl() { DataContext = vm };
            wpfControl.Child = panelViewModel;
            this.Controls.Add(wpfControl);
        }
    }
}
