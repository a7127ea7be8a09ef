/*
 * Adds a key-value row to a dictionary only when the row's value is not null.
 */
using BRASATEC.Extensions.Core;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns
{
    internal static class DictionaryExtensions
    {
        public static void AddIfNonNullValue(this IDictionary<string, string> additionalData, KeyValuePair<string, string> additionalDataRow)
        {
            // A row with a null value is skipped, so any existing entry under that key is left as
            // it was.
            if (additionalDataRow.Value != null)
            {
                additionalData.AddOrSet(additionalDataRow);
            }
        }
    }
}
