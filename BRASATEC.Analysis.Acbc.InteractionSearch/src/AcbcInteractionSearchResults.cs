/*
 * Pairs the model-run rows for the summary with the interaction charts.
 */
namespace BRASATEC.Analysis.Acbc.InteractionSearch
{
    public class AcbcInteractionSearchResults
    {
        public AcbcInteractionReportItem[] Reports { get; set; }
        public AcbcInteractionSearchChart[] Charts { get; set; }
    }
}
