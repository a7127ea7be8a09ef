/*
 * Plain settable data for one interaction report entry: a title, a parameter count, four fit
 * statistics and a ReportGridData grid, with nothing validated.
 */
using BRASATEC.Shared.ReportGrid.Core;
namespace BRASATEC.Analysis.Cbc.InteractionSearch.Abstractions
{
  public class CbcInteractionReportItem
  {
    public string Title { get; set; }
    public int ParameterCount { get; set; }
    public double LogLikelihood { get; set; }
    public double PercentCertainty { get; set; }
    public double ChiSquared { get; set; }
    public double PValue { get; set; }
    public ReportGridData Report { get; set; }
  }
}
