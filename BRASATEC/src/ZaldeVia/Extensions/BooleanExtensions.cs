using System;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Boolean logic helpers; Implies is false only when value1 is true and value2 is false.
    /// </summary>
    public static class BooleanExtensions
    {
        /// <summary>
        /// Returns value1 IMPLIES value2
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public static bool Implies(this bool value1, bool value2)
        {
            return !value1 || value2;
        }

        /// <summary>
        /// Returns value1 IMPLIES value2
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public static bool Implies(this bool value1, Func<bool> value2)
        {
            // value2 is evaluated only when value1 is true, so it can hold a check that would fail
            // otherwise.
            return !value1 || value2();
        }
    }
}
