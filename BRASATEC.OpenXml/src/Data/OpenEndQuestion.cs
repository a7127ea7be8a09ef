using BRASATEC.OpenXml.Utilities;

namespace BRASATEC.OpenXml.Data
{
    /// <summary>
    /// OpenEnd questions are those that allow the respondent to enter a string of text.
    /// </summary>
    public class OpenEndQuestion : Question
    {
        /// <summary>
        /// If true, the open-end input will allow multiple lines of input.  If false,
        /// this is a single line input.
        /// </summary>
        public bool? MultipleLines { get; set; }

        /// <summary>
        /// Required is not stored separately; it is read from and written to Minimum.
        /// </summary>
        public override bool? Required
        {
            get
            {
                // A null Minimum compares as false, so the getter never returns null.
                return Minimum > 0;
            }

            set
            {
                // Assigning null leaves Minimum unchanged.
                if (value != null)
                {
                    Minimum = value.Value ? 1 : 0;
                }
            }
        }

        public int? Minimum { get; set; }

        public int? Maximum { get; set; }
    }
}
