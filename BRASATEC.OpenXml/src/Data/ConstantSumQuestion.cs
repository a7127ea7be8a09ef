using System.Collections.Generic;

namespace BRASATEC.OpenXml.Data
{
    /// <summary>
    /// Constant sum questions allow respondents to allot a certain number of points among many options.
    /// </summary>
    public class ConstantSumQuestion : Question
    {
        /// <summary>
        /// If true, the list items will be displayed in a random order.
        /// </summary>
        public bool Randomize { get; set; }

        /// <summary>
        /// Gets or sets the point total for constant sum questions.
        /// </summary>
        public double? Total { get; set; }

        /// <summary>
        /// If true, respondents are allowed to provide values with decimals.
        /// </summary>
        public bool AllowDecimals { get; set; }

        /// <summary>
        /// Gets or sets the list the points are allotted among.
        /// </summary>
        public BrasatecList List { get; set; } = new BrasatecList();
    }
}
