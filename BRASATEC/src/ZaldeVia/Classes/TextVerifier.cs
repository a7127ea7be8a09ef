using System.Text;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies a range of characters
    /// </summary>
    public class TextVerifier : FieldVerifier
    {
        /// <summary>
        /// The minimum amount of characters allowed
        /// </summary>
        public int Min { get; set; }

        /// <summary>
        /// The maximum amount of characters allowed
        /// </summary>
        public int Max { get; set; }

        /// <summary>
        /// Runs a more lenient verification without the limitation on returns
        /// </summary>
        public bool MultiLine { get; set; }

        /// <summary>
        /// Parameterless constructor used by the Deserializer
        /// </summary>
        public TextVerifier()
        {
        }

        /// <summary>
        /// A string representation of this object
        /// </summary>
        public override string DefinedValidString
        {
            get
            {
                StringBuilder sb = new StringBuilder(FieldType);
                if (MultiLine)
                    sb.Append("\r\nMulti-Line");
                sb.AppendFormat("\r\nLength: {0}-{1}", Min, Max);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Verify that the <paramref name="value"/> is valid
        /// </summary>
        public override bool Verify(object value)
        {
            // The value must be a string, and null throws when its Length is read.
            return Verify((string)value);
        }

        /// <summary>
        /// Verify that <paramref name="value"/> is greater than or equal to <see cref="Min"/> and less than or equal to <see cref="Max"/>
        /// </summary>
        public bool Verify(string value)
        {
            // Single-line fields reject any CR or LF before the length checks run.
            if (!MultiLine && value.IndexOfAny(new[] { '\r', '\n' }) != -1)
                return false;
            // The character count is compared against both bounds inclusively. For example, Min 2
            // and Max 4 accept "ab" and "abcd".
            if (value.Length < Min)
                return false;
            if (value.Length > Max)
                return false;
            return true;
        }

        /// <summary>
        /// Clone
        /// </summary>
        public override object Clone()
        {
            // No complex properties, we are safe
            return MemberwiseClone();
        }
    }
}
