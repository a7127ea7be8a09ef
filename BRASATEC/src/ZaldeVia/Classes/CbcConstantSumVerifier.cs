/*
 * Checks whether the answers of a constant sum question add up to the required total, and builds a
 * text that describes that rule. When Under and Over are both empty the sum must match Total
 * exactly. Otherwise it must fall between Total minus Under and Total plus Over, and any sum is
 * accepted when one of those three values does not parse as a number.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using BRASATEC.ZaldeVia.Modules;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    internal class CbcConstantSumVerifier : ConstSumVerifier
    {
        public string Under
        {
            get;
            set;
        }

        public string Over
        {
            get;
            set;
        }

        public CbcConstantSumVerifier()
        {
        }

        /// <summary>
        /// For example, Total "100", Under "5" and Over "10" give " Sum Total Between: 95-110", and
        /// if any of the three is not a number a script placeholder is shown instead.
        /// </summary>
        public override string DefinedValidString
        {
            get
            {
                StringBuilder builder = new StringBuilder(FieldType);
                if (Under.Length == 0 && Over.Length == 0)
                {
                    builder.AppendFormat(" Sum Total: {0}", UnknownOrValue(Total));
                }
                else
                {
                    if (NumericHelpers.IsDouble(Under, out double UnderValue, false) && NumericHelpers.IsDouble(Over, out double OverValue, false) && NumericHelpers.IsDouble(Total, out double TotalValue, false))
                    {
                        builder.AppendFormat(" Sum Total Between: {0}-{1}", TotalValue - UnderValue, TotalValue + OverValue);
                    }
                    else
                    {
                        builder.Append(" Sum Total Between: [%Valletec Script%]-[%Valletec Script%]");
                    }
                }

                if (Decimal)
                {
                    builder.Append(" Decimals Allowed");
                }
                return builder.ToString();
            }
        }

        public override bool Verify(object value)
        {
            // The value must be a sequence of double when Decimal is set and of long otherwise, or
            // the cast throws.
            return Decimal ? Verify((IEnumerable<double>)value) : Verify((IEnumerable<long>)value);
        }

        public override bool Verify(IEnumerable<long> values)
        {
            if (Under.Length == 0 && Over.Length == 0)
            {
                return IsScriptOrEqual(Total, values.Sum());
            }
            long valuesSum = values.Sum();
            // Because && binds tighter than ||, the range test runs only when all three values
            // parse. With Total 100, Under 5 and Over 10, a sum of 95 or 110 passes and 111 fails.
            return !long.TryParse(Under, out long UnderValue) || !long.TryParse(Over, out long OverValue) || !long.TryParse(Total, out long TotalValue) || TotalValue - UnderValue <= valuesSum && valuesSum <= TotalValue + OverValue;
        }

        public override bool Verify(IEnumerable<double> values)
        {
            if (Under.Length == 0 && Over.Length == 0)
            {
                return IsScriptOrEqual(Total, values.Sum());
            }
            double valuesSum = values.Sum();
            return !NumericHelpers.IsDouble(Under, out double UnderValue, false) || !NumericHelpers.IsDouble(Over, out double OverValue, false) || !NumericHelpers.IsDouble(Total, out double TotalValue, false) || TotalValue - UnderValue <= valuesSum && valuesSum <= TotalValue + OverValue;
        }

        /// <summary>
        /// Makes a shallow copy, but this makes no difference for the string properties because
        /// strings are immutable.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone();
        }
    }
}
