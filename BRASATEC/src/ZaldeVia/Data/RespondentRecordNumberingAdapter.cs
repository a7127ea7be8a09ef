/*
 * Presents a respondent list and a conjoint exercise under caller-facing respondent ids,
 * translating each id to the list's internal respondent number before delegating. The constructor
 * builds one map from custom id to internal number text and hands that same map object to a nested
 * run-manager adapter, which gives it to every provider adapter it creates. Demographic calls and
 * utility calls therefore share one translation state: a rename or removal made on the demographic
 * side changes which ids the utility side accepts and reports. Demographic-variable members and
 * most exercise settings pass straight through; only respondent ids and the utility manager are
 * translated.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Adapter to convert RespondentRecordList to IDemographicProvider with custom ID handling
    /// </summary>
    internal class RespondentRecordNumberingAdapter : IDemographicProvider, IConjointExerciseSimulationInfo
    {
        private readonly RespondentRecordList _respondents;
        private readonly IConjointExerciseSimulationInfo _exerciseInfo;
        /// <summary>
        /// Keys are custom ids and values are internal numbers as strings; the nested adapters hold
        /// this same object, so changes made here reach them.
        /// </summary>
        private readonly Dictionary<string, string> _customIdToInternalId;
        private readonly UtilityManagerAdapter _utilityManagerAdapter;

        public RespondentRecordNumberingAdapter(RespondentRecordList respondents, IConjointExerciseSimulationInfo exerciseInfo)
        {
            _respondents = respondents;
            _exerciseInfo = exerciseInfo;
            // ToDictionary throws if two respondents share a custom id or one is null, so
            // construction fails on duplicates. Example: a respondent with numbering value "R-7"
            // and internal number 12 maps "R-7" to "12".
            _customIdToInternalId = _respondents.ToDictionary(r => r.RespondentNumberingValueString, r => r.InternalRespondentNumber.ToString());
            // The map is stored by reference, not copied, so renames and removals made through
            // this adapter also change the ids the utility side resolves.
            _utilityManagerAdapter = new UtilityManagerAdapter(_exerciseInfo.UtilityManager, _customIdToInternalId);
        }

        #region IDemographicVariableInfo Implementation
        /// <summary>
        /// Variable definitions are not keyed by respondent id, so these members delegate to the
        /// list with no translation.
        /// </summary>
        IEnumerable<DemographicVariable> IDemographicVariableInfo.DemographicVariables
        {
            get => _respondents.DemographicVariables;
            set => _respondents.DemographicVariables = value;
        }

        DemographicVariable IDemographicVariableInfo.this[string label]
        {
            get => ((IDemographicVariableInfo)_respondents)[label];
            set => ((IDemographicVariableInfo)_respondents)[label] = value;
        }

        void IDemographicVariableInfo.RenameVariable(string oldlabel, string newlabel)
            => ((IDemographicVariableInfo)_respondents).RenameVariable(oldlabel, newlabel);

        void IDemographicVariableInfo.AddVariable(DemographicVariable variable)
            => ((IDemographicVariableInfo)_respondents).AddVariable(variable);

        void IDemographicVariableInfo.RemoveVariable(string label)
            => ((IDemographicVariableInfo)_respondents).RemoveVariable(label);
        #endregion

        #region IDemographicProvider Implementation
        /// <summary>
        /// Returns the live key collection, so it reflects later renames and removals; enumerating
        /// it while renaming or removing a respondent throws InvalidOperationException.
        /// </summary>
        IEnumerable<string> IDemographicProvider.RespondentIDs => _customIdToInternalId.Keys;

        Dictionary<string, string> IDemographicProvider.GetRespondent(string id)
        {
            // Unknown custom ids are rejected here, so the list is only ever called with an
            // internal number present in the map.
            if (!_customIdToInternalId.TryGetValue(id, out var internalId))
            {
                throw new ArgumentException($"No respondent with id {id} found");
            }

            // The list is addressed by internal number; the custom id is never passed down.
            return _respondents.GetRespondent(internalId);
        }

        void IDemographicProvider.SetRespondent(string id, Dictionary<string, string> demographics)
        {
            if (!_customIdToInternalId.TryGetValue(id, out var internalId))
            {
                throw new ArgumentException($"No respondent with id {id} found");
            }

            _respondents.SetRespondent(internalId, demographics);
        }

        void IDemographicProvider.RenameRespondent(string oldid, string newid)
        {
            if (!_customIdToInternalId.TryGetValue(oldid, out var internalId))
            {
                throw new ArgumentException($"No respondent with id {oldid} found");
            }

            // Renaming an id to itself also lands here, since the old id is present, so it throws
            // rather than doing nothing.
            if (_customIdToInternalId.ContainsKey(newid))
            {
                throw new ArgumentException($"A respondent with id {newid} already exists");
            }

            // Only the map changes; the list keeps the same internal number, so the record is
            // untouched and simply answers to the new id. Both checks run before any mutation, so
            // a failed rename leaves the map as it was.
            _customIdToInternalId.Remove(oldid);
            _customIdToInternalId[newid] = internalId;
        }

        void IDemographicProvider.RemoveRespondent(string id)
        {
            if (!_customIdToInternalId.TryGetValue(id, out var internalId))
            {
                throw new ArgumentException($"No respondent with id {id} found");
            }

            // The map entry is removed before the list call, so if the list removal throws, the id
            // is already gone from this adapter and from the utility side.
            _customIdToInternalId.Remove(id);
            _respondents.RemoveRespondent(internalId);
        }
        #endregion

        #region IConjointExerciseSimulationInfo Implementation
        /// <summary>
        /// Exercise settings below are forwarded to the wrapped exercise; setters write through to
        /// it.
        /// </summary>
        string IConjointExerciseSimulationInfo.ExerciseLabel
        {
            get => _exerciseInfo.ExerciseLabel;
            set => _exerciseInfo.ExerciseLabel = value;
        }

        IAttributeTable IConjointExerciseSimulationInfo.AttributeInfo
        {
            get => _exerciseInfo.AttributeInfo;
            set => _exerciseInfo.AttributeInfo = value;
        }

        bool IConjointExerciseSimulationInfo.NoneParameter
        {
            get => _exerciseInfo.NoneParameter;
            set => _exerciseInfo.NoneParameter = value;
        }

        ConditionalPriceInfo? IConjointExerciseSimulationInfo.ReadOnlyConditionalPriceInfo
            => _exerciseInfo.ReadOnlyConditionalPriceInfo;

        ConditionalPriceInfo IConjointExerciseSimulationInfo.ConditionalPriceInfo
            => _exerciseInfo.ConditionalPriceInfo;

        IPricingInfo IConjointExerciseSimulationInfo.PricingInfo
            => _exerciseInfo.PricingInfo;

        IDesignConstraintInfo IConjointExerciseSimulationInfo.ReadOnlyDesignConstraintInfo
            => _exerciseInfo.ReadOnlyDesignConstraintInfo;

        IDesignConstraintInfo IConjointExerciseSimulationInfo.DesignConstraintInfo
            => _exerciseInfo.DesignConstraintInfo;

        IHoldoutTaskInfo IConjointExerciseSimulationInfo.ReadOnlyHoldoutTaskInfo
            => _exerciseInfo.ReadOnlyHoldoutTaskInfo;

        IHoldoutTaskInfo IConjointExerciseSimulationInfo.HoldoutTaskInfo
            => _exerciseInfo.HoldoutTaskInfo;

        IConjointUtilityRunManager IConjointExerciseSimulationInfo.UtilityManager
        {
            // Returns the adapter built in the constructor rather than the wrapped manager, so
            // utility lookups use custom ids; its map and inner manager are fixed at construction,
            // hence the throwing setter.
            get => _utilityManagerAdapter;
            set => throw new NotSupportedException("Setting the UtilityManager is not supported.");
        }

        IList<IConjointScenario> IConjointExerciseSimulationInfo.Scenarios
        {
            get => _exerciseInfo.Scenarios;
            set => _exerciseInfo.Scenarios = value;
        }

        IDictionary<string, string> IConjointExerciseSimulationInfo.AdditionalSettings
            => _exerciseInfo.AdditionalSettings;
        #endregion
    
        /// <summary>
        /// Adapter to convert IConjointUtilityProvider according to "RespondentRecordList with custom ID handling"
        /// </summary>
        private class ConjointUtilityProviderAdapter : IConjointUtilityProvider
        {
            /// <summary>
            /// Provider returned by the wrapped run manager, which addresses respondents by
            /// internal number.
            /// </summary>
            private readonly IConjointUtilityProvider _provider;
            private readonly IDictionary<string, string> _customIdToInternalId;

            public ConjointUtilityProviderAdapter(IConjointUtilityProvider innerProvider, IDictionary<string, string> customIdToInternalId)
            {
                _provider = innerProvider;
                _customIdToInternalId = customIdToInternalId;
            }

            #region IUtilityProvider implementation
            UtilityType IUtilityProvider.UtilityType => _provider.UtilityType;

            /// <summary>
            /// Count comes from the inner provider and is not recomputed from the map, so it can
            /// differ from the number of mapped ids after removals.
            /// </summary>
            int IUtilityProvider.RespondentCount => _provider.RespondentCount;

            int IUtilityProvider.UtilityCount => _provider.UtilityCount;

            Task<IEnumerable<string>> IUtilityProvider.GetRespondentIdsAsync(CancellationToken cancellationToken)
            {
                // Each internal id is mapped back by a linear scan over the map's entries; an
                // internal id with no entry yields the default pair, whose Key is null. The
                // continuation reads task.Result, so a faulted inner task surfaces as an
                // AggregateException, and it is skipped and canceled if the token is canceled
                // first.
                return _provider.GetRespondentIdsAsync(cancellationToken).ContinueWith(task => task.Result.Select(internalId => _customIdToInternalId.FirstOrDefault(kvp => kvp.Value == internalId).Key), cancellationToken);
            }

            Task<UtilityRecord> IUtilityProvider.GetUtilitiesAsync(string respondentId, CancellationToken cancellationToken)
            {
                // The check runs before any task is created, so an unknown id throws synchronously
                // to the caller instead of producing a faulted task.
                if(!_customIdToInternalId.ContainsKey(respondentId))
                {
                    throw new ArgumentException($"No respondent with id {respondentId} found");
                }

                // Example: with "R-7" mapped to "12", the inner provider is asked for respondent
                // "12".
                return _provider.GetUtilitiesAsync(_customIdToInternalId[respondentId], cancellationToken);
            }
            #endregion

            #region IConjointUtilityProvider implementation
            IAttributeModel IConjointUtilityProvider.Model => _provider.Model;

            bool IConjointUtilityProvider.ContainsNoneParameter => _provider.ContainsNoneParameter;
            #endregion
        }

        /// <summary>
        /// Adapter to convert IConjointUtilityRunManager according to "RespondentRecordList with custom ID handling"
        /// </summary>
        private class UtilityManagerAdapter : IConjointUtilityRunManager
        {
            /// <summary>
            /// Run manager taken from the wrapped exercise; run labels are not translated, only
            /// respondent ids inside each run.
            /// </summary>
            private readonly IConjointUtilityRunManager _utilityRunManager;
            private readonly IDictionary<string, string> _customIdToInternalId;

            public UtilityManagerAdapter(IConjointUtilityRunManager utilityRunManager, IDictionary<string, string> customIdToInternalId)
            {
                _utilityRunManager = utilityRunManager;
                _customIdToInternalId = customIdToInternalId;
            }

            int IConjointUtilityRunManager.RunCount => _utilityRunManager.RunCount;

            IEnumerable<string> IConjointUtilityRunManager.RunLabels => _utilityRunManager.RunLabels;

            /// <summary>
            /// Throws synchronously rather than returning a faulted task, so callers see the
            /// exception at the call itself.
            /// </summary>
            Task IConjointUtilityRunManager.AddRunAsync(string label, IConjointUtilityProvider provider, CancellationToken cancellationToken)
            {
                throw new NotSupportedException("AddRunAsync is not supported by UtilityManagerAdapter.");
            }

            Task IConjointUtilityRunManager.RemoveRunAsync(string label, CancellationToken cancellationToken)
            {
                throw new NotSupportedException("RemoveRunAsync is not supported by UtilityManagerAdapter.");
            }

            Task<IConjointUtilityProvider> IConjointUtilityRunManager.GetRunAsync(string label, CancellationToken cancellationToken)
            {
                // Every run returned is wrapped in a new provider adapter sharing the one map, so
                // each call yields a distinct wrapper around the same inner provider. A faulted
                // inner task rethrows through task.Result as an AggregateException.
                return _utilityRunManager.GetRunAsync(label, cancellationToken).ContinueWith(task => (IConjointUtilityProvider)new ConjointUtilityProviderAdapter(task.Result, _customIdToInternalId), cancellationToken);
            }

            string IConjointUtilityRunManager.SelectedUtilityRun
            {
                // Selection is passed through unchanged because run labels need no id translation.
                get => _utilityRunManager.SelectedUtilityRun;
                set => _utilityRunManager.SelectedUtilityRun = value;
            }
        }
    }
}
