/*
 * An open-ended question whose Required flag is derived from Minimum rather than stored.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class OpenEndQuestion : Question
    {
        public int? Minimum { get; set; }
        public int? Maximum { get; set; }
        public bool? MultipleLines { get; set; }

        public override bool? Required
        {
            // A null Minimum makes the lifted comparison false, so this returns false and never
            // null.
            get { return Minimum > 0; }
            set
            {
                // Null leaves Minimum unchanged; true resets any Minimum, such as 5, to 1.
                if (value.HasValue)
                {
                    Minimum = value.Value ? 1 : 0;
                }
            }
        }
    }
}
