using System;
using System.Text;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies that a payload is within a minimum and maximum of allowed values
    /// </summary>
    /// <typeparam name="T">Any value type</typeparam>
    public class RangeVerifier<T> : FieldVerifier where T : IComparable
    {
        /// <summary>
        /// The minimum value allowed
        /// </summary>
        public virtual T Min { get; set; }

        /// <summary>
        /// The maximum value allowed
        /// </summary>
        public virtual T Max { get; set; }

        /// <summary>
        /// Parameterless constructor used by the Deserializer
        /// </summary>
        public RangeVerifier()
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
                sb.AppendFormat("\r\nValue Range: {0}-{1}", Min, Max);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Verifies that the <paramref name="value"/> is valid
        /// </summary>
        public override bool Verify(object value)
        {
            // The unboxed value must be exactly T. For example, a boxed int given to a
            // RangeVerifier of long throws InvalidCastException.
            return Verify((T)value);
        }

        /// <summary>
        /// Verify <paramref name="value"/> is greater than or equal to <see cref="Min"/> and less than or equal to <see cref="Max"/>
        /// </summary>
        public bool Verify(T value)
        {
            // Both bounds are inclusive. For example, Min 1 and Max 5 accept 1 and 5 and reject 0
            // and 6.
            return Min.CompareTo(value) <= 0 && Max.CompareTo(value) >= 0;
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
