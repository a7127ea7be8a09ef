/*
 * Holds a dock manager and a tab name together as one settable pair.
 */
using Infragistics.Windows.DockManager;

namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    public class DockManagerSelectedTabNameInfo
    {
        public XamDockManager DockManager { get; set; }

        public string TabName { get; set; }
    }
}
