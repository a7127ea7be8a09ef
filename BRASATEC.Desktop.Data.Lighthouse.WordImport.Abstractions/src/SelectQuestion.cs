/*
 * A choice question over one list, with an input type, a shuffle flag and optional integer Minimum
 * and Maximum.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class SelectQuestion : Question
    {
        public SelectInputType Type { get; set; }
        public BrasatecList List { get; set; } = new BrasatecList();
        public bool Randomize { get; set; }
        public int? Minimum { get; set; }
        public int? Maximum { get; set; }
    }
}
