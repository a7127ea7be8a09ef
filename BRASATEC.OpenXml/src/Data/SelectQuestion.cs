using System;
using System.Collections.Generic;
using BRASATEC.OpenXml.Utilities;

namespace BRASATEC.OpenXml.Data
{
    /// <summary>
    /// Select questions are single or multiple choice questions.
    /// </summary>
    public class SelectQuestion : Question
    {
        /// <summary>
        /// Gets the type of data input for this question.
        /// </summary>
        public SelectInputType Type { get; set; }

        /// <summary>
        /// A new empty list by default, so List is never null unless assigned null.
        /// </summary>
        public BrasatecList List { get; set; } = new BrasatecList();

        public bool Randomize { get; set; }

        public int? Minimum { get; set; }

        public int? Maximum { get; set; }
    }
}
