using System.Collections.Generic;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// Groups of options whose shares are also reported summed ("netted"), by group label.
    /// </summary>
    public interface INettedShareInfo
    {
        IReadOnlyDictionary<string, int[]> NettedOptions { get; }
    }

    /// <summary>
    /// No netted groups.
    /// </summary>
    public class DefaultNettedShareInfo : INettedShareInfo
    {
        public IReadOnlyDictionary<string, int[]> NettedOptions { get; } = new Dictionary<string, int[]>();
    }
}
