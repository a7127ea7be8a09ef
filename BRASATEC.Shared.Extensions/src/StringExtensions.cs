using System.Globalization;
using System.Linq;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.Shared.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The settings key of subkeys under this key, joined with dots as
        /// SerializationSettingHelpers.CreateKey does, e.g. "Scenario".CreateKey("Option1", "Label")
        /// gives "Scenario.Option1.Label".
        /// </summary>
        public static string CreateKey(this string key, params string[] subkeys)
        {
            return SerializationSettingHelpers.CreateKey(new[] { key }.Concat(subkeys).ToArray());
        }

        /// <summary>
        /// string.Format with the invariant culture, so keys built from numbers do not change with
        /// the locale.
        /// </summary>
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
