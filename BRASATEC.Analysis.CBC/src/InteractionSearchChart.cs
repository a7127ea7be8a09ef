/*
 * Holds data for charting a two-attribute interaction: attribute names, level labels, a p-value
 * and an effects grid.
 */
namespace BRASATEC.Analysis.CBC
{
    public class InteractionSearchChart
    {
        public string Attribute1 { get; set; }
        public string[] Levels1 { get; set; }

        public string Attribute2 { get; set; }
        public string[] Levels2 { get; set; }

        public double PValue { get; set; }

        public double[,] Effects { get; set; }
    }
}
