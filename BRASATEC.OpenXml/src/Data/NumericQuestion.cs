/*
 * Numeric question settings; each limit is nullable, so an unset limit stays null.
 */
using BRASATEC.OpenXml.Utilities;

namespace BRASATEC.OpenXml.Data
{
    public class NumericQuestion : Question
    {
        public bool AllowDecimals { get; set; }

        public double? Minimum { get; set; }

        public double? Maximum { get; set; }

        public double? DontKnow { get; set; }
    }
}
