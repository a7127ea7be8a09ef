using System.Text;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies if the provided value is between Min and Max
    /// </summary>
    public class ScriptTextVerifier : FieldVerifier
    {
        /// <summary>
        /// The minimum value allowed
        /// </summary>
        public string Min { get; set; }

        /// <summary>
        /// The maximum value allowed
        /// </summary>
        public string Max { get; set; }

        /// <summary>
        /// Parameterless constructor used by the Deserializer
        /// </summary>
        public ScriptTextVerifier()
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
                // The bounds are shown as they stand, including any script text, and are not
                // replaced with a placeholder.
                sb.AppendFormat("\r\nLength: {0}-{1}", Min, Max);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Verify that the <paramref name="value"/> is valid
        /// </summary>
        public override bool Verify(object value)
        {
            return Verify((string)value);
        }

        /// <summary>
        /// Verify that <paramref name="value"/> is greater than or equal to <see cref="Min"/> and less than or equal to <see cref="Max"/>
        /// </summary>
        public bool Verify(string value)
        {
            // A null value throws here. Bounds that are script or not numbers accept any length.
            return IsScriptOrBetween(Min, Max, value.Length);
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
