/*
 * Records, for each respondent, which MaxDiff items were missing and why, so later analysis can
 * ask for them by respondent ID. The constructor sets the reason mode from the settings.
 * AddRespondent is then called once per respondent record: it reads the comma-separated, one-based
 * list of items the respondent was shown and treats every other index below the item count as
 * missing. In a global mode each missing item gets the one global reason; in the custom mode
 * reasons come per item from the settings or from a record variable. The interface methods hand
 * out the stored results, so GetMissingItemsAsync works only for IDs already added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffMissingItemInfo : IMaxDiffMissingItemInfo
    {
        #region Constants

        /// <summary>
        /// These are the values a respondent's reason variable may hold, as read by
        /// GetReasonFromVariable: 1, 2 and 3 map to random, inferior and unavailable, and any other
        /// value throws.
        /// </summary>
        private const int RandomIndex = 1;
        private const int InferiorIndex = 2;
        private const int UnavailableIndex = 3;

        #endregion

        #region Private Fields

        private readonly MaxDiffMissingItemSettings _settings;
        private readonly IQList _itemsList;
        private readonly int _itemCount;
        /// <summary>
        /// Keyed by the respondent numbering value string; each inner map goes from zero-based item
        /// index to that item's reason. Adding the same respondent again replaces the earlier map.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, MaxDiffItemMissingReason>> _respondents = new();
        /// <summary>
        /// Every reason that can occur. It is filled once in the constructor for the global modes,
        /// or item by item in the custom mode, and GetUniqueReasonsAsync hands it out sorted.
        /// </summary>
        private readonly HashSet<MaxDiffItemMissingReason> _uniqueReasons = new();

        #endregion

        #region Constructors

        public MaxDiffMissingItemInfo(MaxDiffMissingItemSettings settings, IQList itemsList, int itemCount)
        {
            // A null settings object falls back to the defaults, which use the missing-at-random
            // mode.
            _settings = settings ?? new MaxDiffMissingItemSettings();
            _itemsList = itemsList;
            _itemCount = itemCount;

            switch (_settings.GlobalMissingReason)
            {
                case MaxDiffMissingItemReasonSource.MissingAtRandom:
                    _uniqueReasons.Add(MaxDiffItemMissingReason.MissingAtRandom);
                    break;

                case MaxDiffMissingItemReasonSource.MissingInferior:
                    _uniqueReasons.Add(MaxDiffItemMissingReason.MissingInferior);
                    break;

                case MaxDiffMissingItemReasonSource.MissingUnavailable:
                    _uniqueReasons.Add(MaxDiffItemMissingReason.MissingUnavailable);
                    break;

                // No reason is known yet in this mode; reasons are collected per item as
                // respondents are added.
                case MaxDiffMissingItemReasonSource.CustomOrFromVariable:
                    break;
                    
                // Any other enum value is rejected here, before any respondent is read.
                default:
                    throw new NotImplementedException();
            }
        }

        #endregion

        #region Methods

        public void AddRespondent(RespondentRecord respondentRecord)
        {
            // The constructed list variable must hold a value, because it alone says which items
            // this respondent saw.
            if (respondentRecord.IsEmpty(_itemsList.Name))
            {
                throw new Exception($"Constructed list information does not exist in the data file for respondent number {respondentRecord.InternalRespondentNumber}.");
            }

            // The stored list is one-based, so each entry is shifted down by one. Example: with
            // five items, "1,3" gives exposed {0, 2}, so the missing list becomes {1, 3, 4}. A
            // non-numeric entry makes Convert.ToInt32 throw.
            IEnumerable<int> exposedItems = respondentRecord.GetString(_itemsList.Name).Split(',').Select(s => Convert.ToInt32(s) - 1);
            List<int> missingItems = Enumerable.Range(0, _itemCount).Except(exposedItems).ToList();
            // In a global mode every missing item gets the same reason, which the constructor
            // already placed in _uniqueReasons.
            if (_settings.GlobalMissingReason != MaxDiffMissingItemReasonSource.CustomOrFromVariable)
            {
                Dictionary<int, MaxDiffItemMissingReason> respondent = new();
                foreach (int item in missingItems)
                {
                    respondent[item] = _settings.GlobalMissingReason switch
                    {
                        MaxDiffMissingItemReasonSource.MissingAtRandom => MaxDiffItemMissingReason.MissingAtRandom,
                        MaxDiffMissingItemReasonSource.MissingInferior => MaxDiffItemMissingReason.MissingInferior,
                        MaxDiffMissingItemReasonSource.MissingUnavailable => MaxDiffItemMissingReason.MissingUnavailable,
                        _ => throw new Exception("This reason isn't valid here")
                    };
                }

                _respondents[respondentRecord.RespondentNumberingValueString] = respondent;
            }
            else
            {
                AddRespondentAdvanced(respondentRecord, missingItems);
            }
        }

        /// <summary>
        /// Handles the custom mode. Each missing item takes the reason set for its index in
        /// PerItemReasons; in the variable mode the reason is read from the named variable of this
        /// respondent's record. Each resulting reason is also added to _uniqueReasons.
        /// </summary>
        private void AddRespondentAdvanced(RespondentRecord respondentRecord, IList<int> missingItems)
        {
            Dictionary<int, MaxDiffItemMissingReason> respondent = new();
            foreach (int item in missingItems)
            {
                if (!_settings.PerItemReasons.TryGetValue(item, out (MaxDiffMissingItemReasonSource Reason, string VariableName) result))
                {
                    respondent[item] = MaxDiffItemMissingReason.MissingAtRandom;
                }

                respondent[item] = result.Reason switch
                {
                    MaxDiffMissingItemReasonSource.MissingAtRandom => MaxDiffItemMissingReason.MissingAtRandom,
                    MaxDiffMissingItemReasonSource.MissingInferior => MaxDiffItemMissingReason.MissingInferior,
                    MaxDiffMissingItemReasonSource.MissingUnavailable => MaxDiffItemMissingReason.MissingUnavailable,
                    MaxDiffMissingItemReasonSource.CustomOrFromVariable => GetReasonFromVariable(respondentRecord, result.VariableName),
                    _ => throw new NotImplementedException()
                };

                _uniqueReasons.Add(respondent[item]);
            }

            _respondents[respondentRecord.RespondentNumberingValueString] = respondent;
        }

        /// <summary>
        /// Reads the named variable from the record and requires a positive integer. The values 1,
        /// 2 and 3 pick the reason through the index constants; any other value, such as 4, throws.
        /// </summary>
        private MaxDiffItemMissingReason GetReasonFromVariable(RespondentRecord respondentRecord, string variable)
        {
            string value = respondentRecord.GetString(variable);
            if (!value.IsIntegerGreaterThanZero())
            {
                throw new Exception($"For respondent {respondentRecord.InternalRespondentNumber}, the value of '{variable}' ('{value}') cannot be converted to an integer to determine the missing item reason.");
            }
                
            return Convert.ToInt32(value) switch
            {
                RandomIndex => MaxDiffItemMissingReason.MissingAtRandom,
                InferiorIndex => MaxDiffItemMissingReason.MissingInferior,
                UnavailableIndex => MaxDiffItemMissingReason.MissingUnavailable,
                _ => throw new Exception($"For respondent {respondentRecord.InternalRespondentNumber}, the value of '{variable}' ('{value}') cannot be converted to an a missing item reason.")
            };
        }

        #endregion

        #region IMaxDiffMissingItemInfo

        /// <summary>
        /// Returns the utility given in the settings, which is -20 unless changed.
        /// </summary>
        public Task<double> GetUnavailableUtilityAsync()
        {
            return Task.FromResult(_settings.UnavailableUtility);
        }

        public Task<IList<MaxDiffItemMissingReason>> GetUniqueReasonsAsync()
        {
            // Sorted by enum value, so callers see a stable order whatever order the reasons were
            // added in.
            return Task.FromResult((IList<MaxDiffItemMissingReason>)_uniqueReasons.OrderBy(x => x).ToList());
        }

        public Task<IDictionary<int, MaxDiffItemMissingReason>> GetMissingItemsAsync(string id)
        {
            // Throws KeyNotFoundException for an ID never passed to AddRespondent. The caller
            // receives the stored map itself, not a copy.
            return Task.FromResult((IDictionary<int, MaxDiffItemMissingReason>)_respondents[id]);
        }

        #endregion
    }
}
