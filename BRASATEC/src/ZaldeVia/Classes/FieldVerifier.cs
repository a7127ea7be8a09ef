using System;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// FieldVerifier
    /// </summary>
    public abstract class FieldVerifier : IFieldVerifier, ICloneable
    {
        /// <summary>
        /// The type of field this verifier examines
        /// </summary>
        public string FieldType { get; set; }

        /// <summary>
        /// A string representation of this object
        /// </summary>
        public abstract string DefinedValidString { get; }

        /// <summary>
        /// Determines if this payload's structure is valid
        /// </summary>
        public abstract bool Verify(object value);

        /// <summary>
        /// Clone
        /// </summary>
        public abstract object Clone();

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            return DefinedValidString;
        }

        /// <summary>
        /// Clones the given verifier as <typeparamref name="T"/>
        /// </summary>
        public static T Twin<T>(FieldVerifier v) where T : FieldVerifier
        {
            // This throws InvalidCastException if v's Clone does not produce a T.
            return (T)v.Clone();
        }

        /// <summary>
        /// IsScriptOrEqual (Long)
        /// </summary>
        protected bool IsScriptOrEqual(string strExpectedValue, long lActualValue)
        {
            long lExpectedValue;
            // Any expected value that doesn't parse counts as script and passes, and so does null
            // or an empty string.
            return !long.TryParse(strExpectedValue, out lExpectedValue) || lExpectedValue == lActualValue;
        }

        /// <summary>
        /// IsScriptOrEqual (Double)
        /// </summary>
        protected bool IsScriptOrEqual(string strExpectedValue, double dActualValue)
        {
            double dExpectedValue;
            return !NumericHelpers.IsDouble(strExpectedValue, out dExpectedValue, false) || dExpectedValue == dActualValue;
        }

        /// <summary>
        /// IsScriptOrBetween
        /// </summary>
        protected bool IsScriptOrBetween(string strLowExpectedValue, string strHighExpectedValue, long lActualValue)
        {
            long low;
            long high;
            // test scripted value or between
            return !long.TryParse(strLowExpectedValue, out low) || !long.TryParse(strHighExpectedValue, out high) || (low <= lActualValue && lActualValue <= high);
        }

        /// <summary>
        /// Returns the string value if it is numeric, otherwise a placeholder marking it as script
        /// </summary>
        protected string UnknownOrValue(string strValue)
        {
            // if true, no scripting is used
            return NumericHelpers.IsDouble(strValue, false) ? strValue : "[%CalvaVel%]";
        }
    }
}
