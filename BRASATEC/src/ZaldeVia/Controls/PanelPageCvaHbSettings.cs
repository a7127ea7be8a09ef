/*
 * Places a WPF CvaHbSettingsControl inside a WinForms MultiPanelPage through an ElementHost. The
 * view model passed in becomes the control's DataContext, so its bindings resolve against that
 * view model. The page itself keeps no reference to it.
 */
using System.ComponentModel;
using System.Windows.Forms.Integration;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.UserControls;
using MultiPanelPage = BRASATEC.Desktop.WinForms.Core.MultiPanelPage;

namespace BRASATEC.ZaldeVia.Controls
{
    public class PanelPageCvaHbSettings : MultiPanelPage
    {
        private IContainer components;

        #region Constructor

        public PanelPageCvaHbSettings(CvaHbSettingsViewModel vm)
        {
            InitializeComponent();
            // Docking to Fill lets the hosted WPF content resize with the page instead of keeping
            // a fixed size.
            var host = new ElementHost() { Dock = System.Windows.Forms.DockStyle.Fill };
            var settingsControl = new CvaHbSettingsControl();
            settingsControl.DataContext = vm;
            host.Child = settingsControl;
            this.Controls.Add(host);
        }

        #endregion

        #region Windows Forms Designer Generated Code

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
            // PanelPageCvaHbSettings
            // 
            this.Size = new System.Drawing.Size(491, 390);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
