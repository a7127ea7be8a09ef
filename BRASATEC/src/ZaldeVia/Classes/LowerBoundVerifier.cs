using System;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies that a payload is greater than or equal to a value
    /// </summary>
    public class LowerBoundVerifier<T> : FieldVerifier where T : IComparable
    {
        /// <summary>
        /// The lowest acceptable value
        /// </summary>
        public T Min { get; set; }

        /// <summary>
        /// Parameterless constructor used by the Deserializer
        /// </summary>
        public LowerBoundVerifier()
        {
        }

        /// <summary>
        /// A string representation of this object
        /// </summary>
        public override string DefinedValidString
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(FieldType);
                sb.AppendFormat("\r\nValue Range: >={0}", Min);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Verify that <paramref name="value"/> is greater than or equal to <see cref="Min"/>
        /// </summary>
        public override bool Verify(object value)
        {
            // CompareTo receives the boxed value, so it must be the same type as T. For example, a
            // boxed int against long Min throws ArgumentException.
            return Min.CompareTo(value) <= 0;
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
