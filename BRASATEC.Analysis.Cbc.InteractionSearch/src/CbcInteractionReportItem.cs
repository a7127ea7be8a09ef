/*
 * Plain data holder with no logic of its own: one result's title, parameter count, fit statistics
 * and the report grid built for it.
 */
using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Analysis.Cbc.InteractionSearch
{
    public class CbcInteractionReportItem
    {
        public string Title { get; set; }
        public int ParameterCount { get; set; }

        public double LogLikelihood { get; set; }
        public double PercentCertainty { get; set; }
        public double ChiSquared { get; set; }
        public double PValue { get; set; }
        /// <summary>
        /// Grid type from the shared report library; nothing here ties its contents to the
        /// statistics above.
        /// </summary>
        public ReportGridData Report { get; set; }

    }
}
