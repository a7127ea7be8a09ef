/*
 * Chart data for two named attributes with their level arrays, a p-value and a two-dimensional
 * effects array; nothing checks that the sizes agree.
 */
namespace BRASATEC.Analysis.Cbc.InteractionSearch.Abstractions
{
  public class CbcInteractionSearchChart
  {
    public string Attribute1 { get; set; }
    public string[] Levels1 { get; set; }
    public string Attribute2 { get; set; }
    public string[] Levels2 { get; set; }
    public double PValue { get; set; }
    public double[,] Effects { get; set; }
  }

}
