using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.UserControls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core
{
    /// <summary>
    /// Summary description for PanelPageFileBloatOptions.
    /// </summary>
    public class PanelPageFileBloatOptions : MultiPanelPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public PanelPageFileBloatOptions(FileBloatOptionsViewModel vm)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Hosts the WPF options control inside this WinForms page. Dock Fill makes it take up
            // the whole page.
            var elementHost = new ElementHost { Dock = DockStyle.Fill };
            // The view model becomes the DataContext, so the control's bindings read and write vm
            // directly. This page keeps no other reference to it.
            var userControl = new FileBloatOptionsControl
            {
                DataContext = vm
            };
            elementHost.Child = userControl;
            // Added after InitializeComponent, so the host joins the page after the designer
            // layout has been applied.
            Controls.Add(elementHost);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PanelPageFileBloatOptions
            // 
            this.Size = new System.Drawing.Size(491, 390);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
