/*
 * Pairs an Infragistics XamDockManager with a tab name string, both as settable properties.
 */
using Infragistics.Windows.DockManager;

namespace BRASATEC.ZaldeVia.Converters
{
    public class DockManagerSelectedTabNameInfo
    {
        public XamDockManager DockManager { get; set; }
        public string TabName { get; set; }
    }
}
