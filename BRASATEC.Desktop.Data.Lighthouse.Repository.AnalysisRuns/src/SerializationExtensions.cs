/*
 * Wraps Newtonsoft.Json to store double arrays and string dictionaries as single-line JSON text
 * and read them back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns
{
    internal static class SerializationExtensions
    {
        public static string ToJsonString(this double[] values) => JsonConvert.SerializeObject(values, Formatting.None);

        public static string ToJsonString(this IDictionary<string, string> values) => JsonConvert.SerializeObject(values, Formatting.None);

        public static double[] ToDoubleArray(this string json) => JsonConvert.DeserializeObject<double[]>(json);

        /// <summary>
        /// The JSON literal null gives a null dictionary, and text that is not a JSON object makes
        /// JsonConvert throw.
        /// </summary>
        public static IDictionary<string, string> ToDictionary(this string json) => JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
    }
}
