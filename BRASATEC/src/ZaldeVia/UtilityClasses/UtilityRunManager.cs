/*
 * Keeps utility providers in a dictionary keyed by run label. Add, remove and get finish
 * synchronously and ignore the cancellation token. SelectedUtilityRun is stored as given, without
 * checking that it names a registered run.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Utilities.Abstractions;

namespace BRASATEC.ZaldeVia.UtilityClasses
{
public class UtilityRunManager: IUtilityRunManager
{
    private readonly Dictionary<string, IConjointUtilityProvider> _providers = new Dictionary<string, IConjointUtilityProvider>();

    public int RunCount
    {
        get { return _providers.Count; }
    }

    public IEnumerable<string> RunLabels
    {
        get { return _providers.Keys; }
    }

    public Task AddRunAsync(string label, IConjointUtilityProvider provider, CancellationToken cancellationToken)
    {
        // Adding a label that is already present throws ArgumentException.
        _providers.Add(label, provider);
        return Task.CompletedTask;
    }

    public Task RemoveRunAsync(string label, CancellationToken cancellationToken)
    {
        // Removing an absent label does nothing.
        _providers.Remove(label);
        return Task.CompletedTask;
    }

    public Task<IConjointUtilityProvider> GetRunAsync(string label, CancellationToken cancellationToken)
    {
        // An unknown label throws KeyNotFoundException rather than returning null.
        return Task.FromResult(_providers[label]);
    }

    public string SelectedUtilityRun { get; set; }
}
}
