/*
 * Plain holder pairing a title, a parameter count and four double statistics with a report grid;
 * it computes and validates nothing.
 */
using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Analysis.Acbc.InteractionSearch {
    public class AcbcInteractionReportItem {
        public string Title { get; set; }
        public int ParameterCount { get; set; }
        public double LogLikelihood { get; set; }
        public double PercentCertainty { get; set; }
        public double ChiSquared { get; set; }
        public double PValue { get; set; }
        /// <summary>
        /// Stays null until a caller assigns it, because no constructor sets it.
        /// </summary>
        public ReportGridData Report { get; set; }
    }
}
