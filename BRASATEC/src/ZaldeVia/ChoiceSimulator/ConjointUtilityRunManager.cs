/*
 * Keeps named conjoint utility runs in an in-memory dictionary keyed by label, and exposes the
 * count, the labels and lookup through the async interface, with every operation completing
 * synchronously.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Utilities.Abstractions;

namespace BRASATEC.ZaldeVia.ChoiceSimulator
{
    public class ConjointUtilityRunManager : IConjointUtilityRunManager
    {
        /// <summary>
        /// Labels are compared with the default string comparer, which is ordinal and
        /// case-sensitive.
        /// </summary>
        private readonly Dictionary<string, IConjointUtilityProvider> _providers = new Dictionary<string, IConjointUtilityProvider>();

        public ConjointUtilityRunManager()
        {

        }


        #region IConjointUtilityRunManager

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
            // Throws ArgumentException when the label already exists, so an existing run cannot be
            // silently replaced.
            _providers.Add(label, provider);

            return Task.CompletedTask;
        }

        public Task RemoveRunAsync(string label, CancellationToken cancellationToken)
        {
            // A missing label is ignored rather than reported.
            _providers.Remove(label);

            return Task.CompletedTask;
        }

        public Task<IConjointUtilityProvider> GetRunAsync(string label, CancellationToken cancellationToken)
        {
            // An unknown label throws KeyNotFoundException synchronously, before any task is
            // returned.
            return Task.FromResult(_providers[label]);
        }

        public string SelectedUtilityRun { get; set; }

        #endregion



    }
}
