/*
 * Groups report entries and charts as two independent arrays, each null until set.
 */
namespace BRASATEC.Analysis.Cbc.InteractionSearch.Abstractions
{
  public class CbcInteractionSearchResults
  {
    public CbcInteractionReportItem[] Reports { get; set; }
    public CbcInteractionSearchChart[] Charts { get; set; }
  }
}
