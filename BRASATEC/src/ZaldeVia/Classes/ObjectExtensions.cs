using System;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Runs the action on the value and returns the same value, so a new object can be set up
        /// further inside an expression.
        /// </summary>
        public static T Also<T>(this T value, Action<T> action)
        {
            action(value);
            return value;
        }
    }
}
