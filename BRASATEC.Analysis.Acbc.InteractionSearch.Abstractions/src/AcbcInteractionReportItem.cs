using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Analysis.Acbc.InteractionSearch.Abstractions
{
    /// <summary>
    /// Report item for a given setting of the interaction model
    /// </summary>
    public class AcbcInteractionReportItem
    {
        /// <summary>
        /// Plain holder for one model setting: nothing here computes or checks these statistics,
        /// and each may be left unset by whoever fills it.
        /// </summary>
        public string Title { get; set; }
        public int ParameterCount { get; set; }
        public double LogLikelihood { get; set; }
        public double PercentCertainty { get; set; }
        public double ChiSquared { get; set; }
        public double PValue { get; set; }
        public ReportGridData Report { get; set; }
    }
}
