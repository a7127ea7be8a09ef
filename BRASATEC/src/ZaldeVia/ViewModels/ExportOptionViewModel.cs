/*
 * Pairs a display name with the report export option it stands for.
 */
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class ExportOptionViewModel
    {
        public string DisplayName { get; set; }
        public ReportExportOption ExportType { get; set; }
    }
}
