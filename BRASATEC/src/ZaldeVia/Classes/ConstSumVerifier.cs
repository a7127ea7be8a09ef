using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies that the sum of a payload's values equals a defined value
    /// </summary>
    public class ConstSumVerifier : FieldVerifier
    {
        /// <summary>
        /// The expected sum of the payload values if they are each multiplied by their respective weight
        /// </summary>
        public string Total { get; set; }

        /// <summary>
        /// Payload values are doubles instead of ints?
        /// </summary>
        public bool Decimal { get; set; }

        /// <summary>
        /// Parameterless constructor used by the Deserializer
        /// </summary>
        public ConstSumVerifier()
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
                sb.AppendFormat("\r\nSum Total: {0}", UnknownOrValue(Total));
                if (Decimal)
                    sb.Append("\r\nDecimals Allowed");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Verify that the <paramref name="value"/> sums correctly
        /// </summary>
        public override bool Verify(object value)
        {
            // The value must be an IEnumerable of double when Decimal is true and of long
            // otherwise. Any other type throws InvalidCastException.
            return Decimal
                ? Verify((IEnumerable<double>)value)
                : Verify((IEnumerable<long>)value);
        }

        /// <summary>
        /// Longs
        /// </summary>
        public virtual bool Verify(IEnumerable<long> values)
        {
            // A Total that isn't a number, such as script, always passes. An empty sequence sums
            // to 0.
            return IsScriptOrEqual(Total, values.Sum());
        }

        /// <summary>
        /// Doubles
        /// </summary>
        public virtual bool Verify(IEnumerable<double> values)
        {
            // The doubles are compared exactly, so rounding in the sum can make close totals fail.
            // For example, 0.1+0.2 does not equal 0.3.
            return IsScriptOrEqual(Total, values.Sum());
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
