/*
 * Holds one interaction chart: two attributes with their level names, the interaction p-value, and
 * a grid of effects indexed [level1, level2].
 */
namespace BRASATEC.Analysis.Cbc.InteractionSearch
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
