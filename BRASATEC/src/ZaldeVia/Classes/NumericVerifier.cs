using System.Text;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies that a payload is a member of defined list of values
    /// </summary>
    public class NumericVerifier : ScriptRangeVerifier
    {
        /// <summary>
        /// The NA value placeholder
        /// </summary>
        public string NaValue { get; set; }

        /// <summary>
        /// Or integerrish
        ///  Payload value should be a whole number or a decimal?
        /// </summary>
        public bool Decimal { get; set; }

        /// <summary>
        /// Parameterless constructor used by the Deserializer
        /// </summary>
        public NumericVerifier()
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
                if (Decimal)
                    sb.Append("\r\nDecimals Allowed");
                sb.AppendFormat("\r\nValue Range: {0}-{1}", UnknownOrValue(Min), UnknownOrValue(Max));
                // NaValue may be null here, so it is checked before its Length is read.
                if (!string.IsNullOrEmpty(NaValue))
                    sb.AppendFormat("\r\nNA Value: {0}", UnknownOrValue(NaValue));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Verify
        /// </summary>
        public override bool Verify(object value)
        {
            // The value must be a boxed double. Any other type, including int, throws
            // InvalidCastException.
            return Verify((double)value);
        }

        /// <summary>
        /// Verify
        /// </summary>
        public override bool Verify(double value)
        {
            double d;
            // A numeric NA value is accepted even when it lies outside Min to Max. Script or empty
            // NA text is ignored here.
            if (NumericHelpers.IsDouble(NaValue, out d, false) && d == value)
            {
                return true;
            }
            return base.Verify(value);
        }

        /// <summary>
        /// Clone
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone();
        }
    }
}
