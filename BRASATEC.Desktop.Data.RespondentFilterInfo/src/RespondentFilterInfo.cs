/*
 * Keeps an ordered, XML-serialisable list of respondent filters and decides whether a respondent's
 * demographic values pass all of them. XmlSerializer reads and writes the Xml-prefixed properties,
 * and the public members wrap them; each real change calls SetDirty, which sets IsDirty and raises
 * DirtyChanged. A filter counts only when its variable is 1 or more and its value is valid.
 * IsQualified skips the other filters, and QueryErrors reports them while filtering is enabled.
 * The index-taking methods share CheckIndex, which throws for any idx outside 0 to FilterCount -
 * 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Data.RespondentFilterInfo
{
    public class RespondentFilterInfo : IRespondentFilterInfo, ISupportDirtyEvents, ISupportErrorQueries
    {
        /// <summary>
        /// Serialized under the element name Enabled; setting this property directly bypasses the
        /// dirty tracking that Enabled adds.
        /// </summary>
        [XmlElement(nameof(Enabled))]
        public bool XmlEnabled { get; set; }

        /// <summary>
        /// The filters in order; positions in this list are the idx values every method takes.
        /// Assigning or editing it directly raises no dirty event.
        /// </summary>
        [XmlArray("Filters")]
        public List<RespondentFilter> XmlFilters { get; set; } = new List<RespondentFilter>();

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to recreate the object.
        /// </summary>
        public RespondentFilterInfo()
        {
        }

        [XmlIgnore]
        public bool Enabled
        {
            get => XmlEnabled;
            set
            {
                // Only a real change marks the object dirty, so setting the same value twice
                // raises one event.
                if (XmlEnabled != value)
                {
                    XmlEnabled = value;
                    SetDirty();
                }
            }
        }

        [XmlIgnore]
        public int FilterCount => XmlFilters.Count;

        public bool IsFilterValid(int idx)
        {
            CheckIndex(idx);
            var filter = XmlFilters[idx];
            // Variable 0 (none chosen) or below makes the filter invalid, as does a value that
            // RespondentFilter reports as not valid.
            return filter.Variable >= 1 && filter.IsValidValue;
        }

        public void GetRespondentFilter(int idx, ref int variable, ref RespondentFilterComparator comparator, ref double compareValue)
        {
            CheckIndex(idx);
            variable = XmlFilters[idx].Variable;
            comparator = XmlFilters[idx].Comparator;
            compareValue = XmlFilters[idx].CompareValue;
        }

        public bool SetRespondentFilter(int idx, int variable, RespondentFilterComparator comparator, double compareValue)
        {
            CheckIndex(idx);
            var filter = new RespondentFilter(variable, comparator, compareValue);
            // Setting the same filter again changes nothing and raises no dirty event.
            if (XmlFilters[idx].Equals(filter))
            {
                return false;
            }
            // The slot gets a new filter object rather than having the old one mutated.
            XmlFilters[idx] = filter;
            SetDirty();
            return true;
        }

        public bool AddRespondentFilter(int variable, RespondentFilterComparator comparator, double compareValue)
        {
            // Validity is not checked here, so an incomplete filter is stored and QueryErrors
            // reports it later.
            XmlFilters.Add(new RespondentFilter(variable, comparator, compareValue));
            SetDirty();
            return true;
        }

        public bool RemoveRespondentFilter(int idx)
        {
            CheckIndex(idx);
            // Later filters shift down by one, so any index held past idx now points at the next
            // filter.
            XmlFilters.RemoveAt(idx);
            SetDirty();
            return true;
        }

        public bool IsQualified(double[] demographics)
        {
            // Filters are tested in list order, and the first failing one ends the check; an empty
            // list, or a list of only invalid filters, qualifies everyone.
            for (var i = 0; i < XmlFilters.Count; i++)
            {
                // Invalid filters (no variable or no value) do not exclude anyone.
                if (!IsFilterValid(i))
                {
                    continue;
                }

                var filter = XmlFilters[i];
                // Only valid filters that are reached get this check. For example, variable 5 with
                // four demographic values throws here rather than reading past the array.
                if (filter.Variable > demographics.Length)
                {
                    throw new ArgumentException("A respondent filter references a variable that does not exist.");
                }

                // Variables are 1-based, so variable 3 reads demographics[2].
                if (!Passes(demographics[filter.Variable - 1], filter.Comparator, filter.CompareValue))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses plain double comparisons, so a NaN value fails every comparator except NotEqual.
        /// </summary>
        private static bool Passes(double value, RespondentFilterComparator comparator, double compareValue)
        {
            switch (comparator)
            {
                case RespondentFilterComparator.Equal:
                    return value == compareValue;
                case RespondentFilterComparator.NotEqual:
                    return value != compareValue;
                case RespondentFilterComparator.GreaterThan:
                    return value > compareValue;
                case RespondentFilterComparator.LessThan:
                    return value < compareValue;
                case RespondentFilterComparator.GreaterThanOrEqual:
                    return value >= compareValue;
                case RespondentFilterComparator.LessThanOrEqual:
                    return value <= compareValue;
                default:
                    throw new ArgumentException("Unknown respondent filter comparator.");
            }
        }

        /// <summary>
        /// Shared guard for the index-taking methods; it throws ArgumentException for idx below 0
        /// or at or after FilterCount.
        /// </summary>
        private void CheckIndex(int idx)
        {
            if (idx < 0 || idx >= XmlFilters.Count)
            {
                throw new ArgumentException("Invalid index", nameof(idx));
            }
        }

        #region ISupportErrorQueries
        /// <summary>
        /// With filtering enabled, each filter without a variable or a value is an error.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies = null)
        {
            var results = new ErrorQueryResultList();
            // With filtering disabled the list comes back empty, even when filters are incomplete.
            if (Enabled)
            {
                for (var i = 0; i < XmlFilters.Count; i++)
                {
                    if (!IsFilterValid(i))
                    {
                        // The message numbers filters from 1, so the filter at index 0 is reported
                        // as filter 1.
                        results.Add(ErrorQueryResultType.Error, $"Respondent filter {i + 1} needs a variable and a value.");
                    }
                }
            }
            return results;
        }
        #endregion

        #region ISupportDirtyEvents
        public event DirtyEventHandler DirtyChanged
        {
            add
            {
                // A handler already subscribed is not added twice.
                if (EventDirtyChanged is null ||
                    !EventDirtyChanged.GetInvocationList().Contains(value))
                {
                    EventDirtyChanged += value;
                }
            }
            // Because add skips a handler that is already present, one removal takes it off
            // completely.
            remove => EventDirtyChanged -= value;
        }
        /// <summary>
        /// Backing event behind the custom DirtyChanged accessors; only SetDirty and ClearDirty
        /// raise it.
        /// </summary>
        private event DirtyEventHandler EventDirtyChanged;

        [XmlIgnore]
        public bool IsDirty { get; private set; } = false;

        /// <summary>
        /// Raises the event on every call, even when the object is already dirty.
        /// </summary>
        public void SetDirty()
        {
            IsDirty = true;
            EventDirtyChanged?.Invoke(this, DirtyEventArgs.Dirty);
        }

        /// <summary>
        /// Raises NotDirty even when the object was already clean.
        /// </summary>
        public void ClearDirty()
        {
            IsDirty = false;
            EventDirtyChanged?.Invoke(this, DirtyEventArgs.NotDirty);
        }
        #endregion
    }
}
