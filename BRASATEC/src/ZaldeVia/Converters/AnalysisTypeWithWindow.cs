/*
 * Pairs an analysis settings value with a WPF window, both as settable properties.
 */
using System.Windows;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Converters
{
    public class AnalysisTypeWithWindow
    {
        public AnalysisSettingsEnum AnaType { get; set; }
        public Window Window { get; set; }
    }
}
