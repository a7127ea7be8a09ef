/*
 * Supplies an ICreateExportSymbols whose settings start at fixed defaults: no fixed widths, labels
 * keep their HTML, no SPSS variable label source, and checked/unchecked multiple responses.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
    public class EmptyCreateExportSymbols : ICreateExportSymbols
    {
        public EmptyCreateExportSymbols()
        {
            FixedWidths = false;
            StripHtmlFromLabels = false;
            SPSSVariableLabelSource = global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.None;
            MultipleResponseFormat = Modules.ExportMultipleResponseFormat.CHECKED_UNCHECKED;
        }
        /// <summary>
        /// Get-only, so it stays false; the other three settings can be changed after construction.
        /// </summary>
        public bool FixedWidths { get; }
        public Modules.ExportMultipleResponseFormat MultipleResponseFormat { get; set; }
        public global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources SPSSVariableLabelSource { get; set; }
        public bool StripHtmlFromLabels { get; set; }
    }
}
