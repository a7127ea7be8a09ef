namespace BRASATEC.Analysis.Acbc.InteractionSearch.Abstractions
{
    /// <summary>
    /// Results of interaction search
    /// </summary>
    public class AcbcInteractionSearchResults
    {
        /// <summary>
        /// Nothing here links an index in Reports to one in Charts.
        /// </summary>
        public AcbcInteractionReportItem[] Reports { get; set; }
        public AcbcInteractionSearchChart[] Charts { get; set; }
    }
}
