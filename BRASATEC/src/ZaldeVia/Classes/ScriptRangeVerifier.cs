using System.Text;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies that a payload is within a minimum and maximum of allowed values, defaulted to calvavel
    /// </summary>
    public class ScriptRangeVerifier : FieldVerifier
    {
        /// <summary>
        /// The maximum value allowed
        /// </summary>
        public string Max { get; set; }

        /// <summary>
        /// The minimum value allowed
        /// </summary>
        public string Min { get; set; }

        /// <summary>
        /// Parameterless constructor used by the Deserializer
        /// </summary>
        public ScriptRangeVerifier()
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
                sb.AppendFormat("\r\nValue Range: {0}-{1}", UnknownOrValue(Min), UnknownOrValue(Max));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Verifies that the <paramref name="value"/> is valid
        /// </summary>
        public override bool Verify(object value)
        {
            // Only a boxed double is accepted, and other types throw InvalidCastException.
            return Verify((double)value);
        }

        /// <summary>
        /// Verify that <paramref name="value"/> is greater than or equal to <see cref="Min"/> and less than or equal to <see cref="Max"/>
        /// </summary>
        public virtual bool Verify(double value)
        {
            // If either bound is script or not a number, every value passes. Otherwise both bounds
            // are inclusive.
            double min;
            double max;
            // this allows script values to be used.
            return !NumericHelpers.IsDouble(Min, out min, false) ||
                !NumericHelpers.IsDouble(Max, out max, false) ||
                (min <= value && value <= max);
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
