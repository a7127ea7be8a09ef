using System.Collections.Generic;

namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// Runs are a plain dictionary from key to provider, so the usual dictionary rules on duplicate
    /// and missing keys apply.
    /// </summary>
    public interface IMaxDiffUtilityRunManager : IDictionary<string, IMaxDiffUtilityProvider>
    {
        /// <summary>
        /// Get or set the key of the selected utility run. Each provider is mapped to a unique key.
        /// </summary>
        string SelectedUtilityRun { get; set; }
    }
}
