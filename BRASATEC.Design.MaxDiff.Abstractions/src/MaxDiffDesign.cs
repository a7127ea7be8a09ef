/*
 * Holds a generated design's versions, its warnings, the designer version, and the chosen
 * iteration among those completed.
 */
namespace BRASATEC.Design.MaxDiff.Abstractions
{
    public class MaxDiffDesign
    {
        public MaxDiffDesignVersion[] Versions { get; set; }
        public string[] DesignWarnings { get; set; }
        public int DesignerVersion { get; set; }

        public int ChosenIteration { get; set; }
        public int CompletedIterations { get; set; }
    }
}
