/*
 * Places a WPF CheckListBoxControl inside a MultiPanelPage through an ElementHost. The given
 * TaskFilterViewModel becomes the control's DataContext, so its bindings resolve against that view
 * model. The page keeps no reference to the view model.
 */
using System.ComponentModel;
using System.Windows.Forms.Integration;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.UserControls;

namespace BRASATEC.ZaldeVia.Controls
{
    public class PanelPageCvaTaskFilter : MultiPanelPage
    {
        private IContainer components;

        #region Constructor

        public PanelPageCvaTaskFilter(TaskFilterViewModel vm)
        {
            InitializeComponent();
            // Docking to Fill sizes the host to the page, which starts at the designer size of
            // 491x390.
            var host = new ElementHost { Dock = System.Windows.Forms.DockStyle.Fill };
            var settingsControl = new CheckListBoxControl();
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
            // PanelPageCvaTaskFilter
            // 
            this.Size = new System.Drawing.Size(491, 390);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
