/*
 * Bundles the report items and interaction charts that the report generator writes out.
 */
namespace BRASATEC.Analysis.Cbc.InteractionSearch
{
    public class CbcInteractionSearchResults
    {
        public CbcInteractionReportItem[] Reports { get; set; }
        public CbcInteractionSearchChart[] Charts { get; set; }
    }
}
