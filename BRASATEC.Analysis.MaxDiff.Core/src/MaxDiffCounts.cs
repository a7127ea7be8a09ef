/*
 * Accumulates weighted MaxDiff tallies across respondents. AddRespondent is called once per
 * respondent and folds each task into per-item shown and selected totals for best and worst,
 * per-response dual anchor totals and per-item binary anchor totals, while also counting
 * respondents, weight and sets. Which of these are counted depends on the included responses and
 * anchor method fixed at construction. The proportion properties derive best and worst shares from
 * the totals on every read.
 */
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;

namespace BRASATEC.Analysis.MaxDiff.Core
{
    public class MaxDiffCounts
    {
        /// <summary>
        /// Left in a proportion slot whose item has a zero shown total; the report writer tests for
        /// -1 to print a placeholder instead.
        /// </summary>
        public const double ArithmeticErrorValue = -1d;
        public int ItemCount { get; private set; }
        public MaxDiffAnchorMethod AnchorMethod { get; private set; }
        public MaxDiffIncludedResponses Responses { get; private set; }

        public int TotalRespondents { get; private set; }

        public double RespondentWeightSum { get; private set; }

        public int TotalSets { get; private set; }

        public double[] BestShownCounts { get; private set; }
        public double[] BestSelectedCounts { get; private set; }
        public double[] BestProportions
        {
            get
            {
                // A new array is built on each read, so callers that index it per item should read
                // it once. For example, shown 4.0 and selected 1.0 give 0.25.
                var proportions = new double[ItemCount];
                proportions.Initialize(ArithmeticErrorValue);
                // The JSON .NET serializer for HTML report generation throws an error if we include infinity values, so we just set it to -1.
                for (var i = 0; i < ItemCount; i++)
                {
                    if (BestShownCounts[i] > 0d)
                    {
                        proportions[i] = BestSelectedCounts[i] / BestShownCounts[i];
                    }
                }

                return proportions;
            }
        }

        public double[] WorstShownCounts { get; private set; }
        public double[] WorstSelectedCounts { get; private set; }
        public double[] WorstProportions
        {
            get
            {
                // Same rule as BestProportions but using the worst totals, so an item never shown
                // in a counted worst set keeps -1.
                var proportions = new double[ItemCount];
                proportions.Initialize(ArithmeticErrorValue);
                // The JSON .NET serializer for HTML report generation throws an error if we include infinity values, so we just set it to -1.
                for (var i = 0; i < ItemCount; i++)
                {
                    if (WorstShownCounts[i] > 0d)
                    {
                        proportions[i] = WorstSelectedCounts[i] / WorstShownCounts[i];
                    }
                }

                return proportions;
            }
        }

        /// <summary>
        /// Weighted task totals keyed by dual anchor response.
        /// </summary>
        private readonly Dictionary<MaxDiffDualAnchorResponse, double> _dualAnchorCounts = new Dictionary<MaxDiffDualAnchorResponse, double>();


        public MaxDiffCounts(int itemCount, MaxDiffAnchorMethod anchorMethod, MaxDiffIncludedResponses includedResponses)
        {
            ItemCount = itemCount;
            AnchorMethod = anchorMethod;
            Responses = includedResponses;

            BestShownCounts = new double[itemCount];
            WorstShownCounts = new double[itemCount];
            BestSelectedCounts = new double[itemCount];
            WorstSelectedCounts = new double[itemCount];

            // All four keys are preset to zero so that the += in AddRespondent and the lookup in
            // GetDualResponseAnchorCount find them; any other key would throw
            // KeyNotFoundException.
            _dualAnchorCounts[MaxDiffDualAnchorResponse.Missing] = 0;
            _dualAnchorCounts[MaxDiffDualAnchorResponse.AllAreImportant] = 0;
            _dualAnchorCounts[MaxDiffDualAnchorResponse.SomeAreImportant] = 0;
            _dualAnchorCounts[MaxDiffDualAnchorResponse.NoneAreImportant] = 0;

            // One row per item, with three columns for the binary anchor responses described at
            // GetBinaryAnchorCount.
            _binaryAnchorCounts = new double[itemCount, 3];
        }

        public void AddRespondent(MaxDiffRespondent resp)
        {
            // A respondent with no tasks is rejected before any total changes. A later exception
            // from an out-of-range item index leaves the totals already added in place.
            if (resp.Tasks.Length == 0)
            {
                throw new Exception("The respondent has no tasks");
            }

            TotalRespondents++;
            RespondentWeightSum += resp.Weight;

            foreach (var task in resp.Tasks)
            {
                // A best pick of -1 skips only the best tally for that task; the worst tally, the
                // anchor total and the set count still go ahead.
                if (this.Responses != MaxDiffIncludedResponses.WorstOnly && task.Best != -1)
                {
                    AddBestSet(task.Items, task.Best, resp.Weight);
                }

                if (this.Responses != MaxDiffIncludedResponses.BestOnly && task.Worst != -1)
                {
                    AddWorstSet(task.Items, task.Worst, resp.Weight);
                }

                if (AnchorMethod == MaxDiffAnchorMethod.DualResponse || AnchorMethod == MaxDiffAnchorMethod.Both)
                {
                    _dualAnchorCounts[task.AnchorResponse] += resp.Weight;
                }

                // Every task counts as a set, even when both picks are -1 or are excluded by
                // Responses.
                TotalSets++;
            }

            // Don't count anchors on "horizontal" tasks, since they are constant.
            if (AnchorMethod == MaxDiffAnchorMethod.DirectBinary || AnchorMethod == MaxDiffAnchorMethod.Both)
            {
                // Binary anchors are tallied once per respondent, not once per task, so
                // ItemAnchorResponses needs at least ItemCount entries. Any value other than the
                // three handled ones adds nothing.
                for (var i = 0; i < ItemCount; i++)
                {
                    switch (resp.ItemAnchorResponses[i])
                    {
                        case MaxDiffBinaryAnchorResponse.Unknown:
                            _binaryAnchorCounts[i, 0] += resp.Weight;
                            break;
                        case MaxDiffBinaryAnchorResponse.GreaterThan:
                            _binaryAnchorCounts[i, 1] += resp.Weight;
                            break;
                        case MaxDiffBinaryAnchorResponse.LessThan:
                            _binaryAnchorCounts[i, 2] += resp.Weight;
                            break;
                    }
                }
            }
        }

        public double GetDualResponseAnchorCount(MaxDiffDualAnchorResponse response)
        {
            return _dualAnchorCounts[response];
        }

        private readonly double[,] _binaryAnchorCounts;
        /// <summary>
        /// Column 0 is Unknown, 1 GreaterThan, 2 LessThan, matching AddRespondent.
        /// </summary>
        public double GetBinaryAnchorCount(int item, MaxDiffBinaryAnchorResponse response)
        {
            switch (response)
            {
                case MaxDiffBinaryAnchorResponse.Unknown:
                    return _binaryAnchorCounts[item, 0];
                case MaxDiffBinaryAnchorResponse.GreaterThan:
                    return _binaryAnchorCounts[item, 1];
                case MaxDiffBinaryAnchorResponse.LessThan:
                    return _binaryAnchorCounts[item, 2];
                // Any other response value is rejected rather than mapped to a column.
                default:
                    throw new Exception("Unknown binary anchor response");
            }
        }

        /// <summary>
        /// Adds the weight to the shown total of every listed item, then to the selected total of
        /// best. Indexes must lie in 0..ItemCount-1, and the shown totals are updated before best
        /// is checked, so a bad best still leaves them incremented.
        /// </summary>
        private void AddBestSet(IEnumerable<int> items, int best, double weight=1)
        {
            foreach (var itemNumber in items)
            {
                if (itemNumber < 0 || itemNumber >= ItemCount)
                {
                    throw new Exception("There was an invalid item index encountered during the counts procedure.");
                }

                BestShownCounts[itemNumber] += weight;
            }

            if (best < 0 || best >= ItemCount)
            {
                throw new Exception("There was an invalid item index encountered during the counts procedure.");
            }
            BestSelectedCounts[best] += weight;
        }
        /// <summary>
        /// Mirror of AddBestSet for the worst totals, with the same index range and the same update
        /// order.
        /// </summary>
        private void AddWorstSet(IEnumerable<int> items, int worst, double weight = 1)
        {
            foreach (var itemNumber in items)
            {
                if (itemNumber < 0 || itemNumber >= ItemCount)
                {
                    throw new Exception("There was an invalid item index encountered during the counts procedure.");
                }

                WorstShownCounts[itemNumber] += weight;
            }

            if (worst < 0 || worst >= ItemCount)
            {
                throw new Exception("There was an invalid item index encountered during the counts procedure.");
            }
            WorstSelectedCounts[worst] += weight;
        }

    }
}
