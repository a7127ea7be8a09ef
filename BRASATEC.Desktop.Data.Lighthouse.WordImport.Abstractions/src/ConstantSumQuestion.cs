/*
 * A constant-sum question: one item list, an optional total, and flags for shuffling and decimal
 * input.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class ConstantSumQuestion : Question
    {
        public BrasatecList List { get; set; } = new BrasatecList();
        public bool Randomize { get; set; }
        public double? Total { get; set; }
        public bool AllowDecimals { get; set; }
    }
}
