/*
 * A numeric-answer question with optional lower and upper bounds, an optional don't-know value and
 * a decimals flag.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class NumericQuestion : Question
    {
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
        public double? DontKnow { get; set; }
        public bool AllowDecimals { get; set; }
    }
}
