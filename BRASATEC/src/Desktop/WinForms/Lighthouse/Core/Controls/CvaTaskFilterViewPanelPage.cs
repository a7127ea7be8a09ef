/*
 * Shows a task filter view model in a WinForms panel page by hosting a WPF check-list control
 * whose DataContext is that view model, so the control's bindings read from it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Integration;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.UserControls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class CvaTaskFilterViewPanelPage : Desktop.WinForms.Core.MultiPanelPage
    {
        private IContainer components = null;

        public CvaTaskFilterViewPanelPage(TaskFilterViewModel vm)
        {
            InitializeComponent();

            // Dock Fill makes the hosted WPF control resize with the page.
            ElementHost host = new ElementHost
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            CheckListBoxControl control = new CheckListBoxControl
            {
                DataContext = vm,
            };

            host.Child = control;

            // Without adding the host to Controls, the WPF control would not appear on the page.
            Controls.Add(host);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CvaTaskFilterViewPanelPage
            // 
            this.Size = new Size(491, 390);
            this.ResumeLayout(false);

        }
    }
}
