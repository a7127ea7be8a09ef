using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public class InvisibleTabControl : TabControl
    {
        public InvisibleTabControl()
        {
            // Keeps keyboard focus off the tab strip, which has no visible headers.
            TabStop = false;
        }

        protected override void WndProc(ref Message m)
        {
            // Hide tabs by trapping the TCM_ADJUSTRECT message
            if (m.Msg == 4904 /*TCM_ADJUSTRECT*/ && !DesignMode)
            {
                // Reporting the adjust-rect as handled leaves the page area covering the whole
                // control, so headers take no space.
                m.Result = (IntPtr)1;
                return;
            }
            base.WndProc(ref m); // In Design Mode always show Tabs
        }

        protected override void OnKeyDown(KeyEventArgs ke)
        {
            // Disable ctrl+tab functionality
            if (ke.Control && ke.KeyCode == Keys.Tab)
                return;

            base.OnKeyDown(ke);
        }
    }
}
