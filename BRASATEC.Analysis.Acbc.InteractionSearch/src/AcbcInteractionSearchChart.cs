/*
 * Holds one two-attribute interaction for the charts tab: its p-value and an effects grid indexed
 * by Levels1, then Levels2.
 */
namespace BRASATEC.Analysis.Acbc.InteractionSearch
{
    public class AcbcInteractionSearchChart
    {
        public string Attribute1 { get; set; }
        public string[] Levels1 { get; set; }
        public string Attribute2 { get; set; }
        public string[] Levels2 { get; set; }
        public double PValue { get; set; }
        public double[,] Effects { get; set; }
    }
}
