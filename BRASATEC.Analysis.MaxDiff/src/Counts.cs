/*
 * Accumulates weighted MaxDiff counts over respondents. For each item it sums the weight with
 * which the item was shown and chosen in best and in worst questions. It also keeps weighted
 * totals of dual-response anchor answers and of per-item direct-binary answers. Create sizes every
 * array to the item count, AddRespondent is called once per respondent, and the proportions are
 * derived from the stored sums on each read. These counts grow by the respondent's weight, while
 * TotalRespondents and TotalSets grow by one.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace BRASATEC.Analysis.MaxDiff
{
    public class Counts
    {
        public int ItemCount { get; private set; }
        public AnchorMethod AnchorMethod { get; private set; }
        public MaxDiffIncludedResponses Responses { get; private set; }

        public int TotalRespondents { get; private set; }
        public double RespondentWeightSum { get; private set; }
        public int TotalSets { get; private set; }

        public double[] BestShownCounts { get; private set; }
        public double[] BestSelectedCounts { get; private set; }
        /// <summary>
        /// Each read builds a new array of selected weight divided by shown weight; for example,
        /// shown 8.0 and chosen 2.0 gives 0.25. Items never shown in a best question keep -1.0, the
        /// same value as ArithmeticErrorValue.
        /// </summary>
        public double[] BestProportions
        {
            get
            {
                double[] result = new double[ItemCount];
                result.Initialize(-1.0);
                for (int i = 0; i < ItemCount; i++)
                {
                    if (BestShownCounts[i] > 0)
                        result[i] = BestSelectedCounts[i] / BestShownCounts[i];
                }
                return result;
            }
        }

        public double[] WorstShownCounts { get; private set; }
        public double[] WorstSelectedCounts { get; private set; }
        public double[] WorstProportions
        {
            get
            {
                double[] result = new double[ItemCount];
                result.Initialize(-1.0);
                for (int i = 0; i < ItemCount; i++)
                {
                    if (WorstShownCounts[i] > 0)
                        result[i] = WorstSelectedCounts[i] / WorstShownCounts[i];
                }
                return result;
            }
        }

        public const double ArithmeticErrorValue = -1.0;
        /// <summary>
        /// Create seeds all four answers with 0, so the increment in AddRespondent always finds its
        /// key.
        /// </summary>
        private Dictionary<DualAnchorResponse, double> dicDualAnchorCounts = new Dictionary<DualAnchorResponse, double>();
        /// <summary>
        /// One row per item, with column 0 for Unknown, 1 for GreaterThan and 2 for LessThan, as
        /// used by both AddRespondent and GetBinaryAnchorCount.
        /// </summary>
        private double[,] aadBinaryAnchorCounts;

        private Counts() { }
        public static Counts Create(int itemcount, AnchorMethod anchor, MaxDiffIncludedResponses responses)
        {
            Counts result = new Counts();
            result.ItemCount = itemcount;
            result.AnchorMethod = anchor;
            result.Responses = responses;

            result.BestShownCounts = new double[itemcount];
            result.WorstShownCounts = new double[itemcount];
            result.BestSelectedCounts = new double[itemcount];
            result.WorstSelectedCounts = new double[itemcount];

            result.dicDualAnchorCounts[DualAnchorResponse.Missing] = 0;
            result.dicDualAnchorCounts[DualAnchorResponse.AllAreImportant] = 0;
            result.dicDualAnchorCounts[DualAnchorResponse.SomeAreImportant] = 0;
            result.dicDualAnchorCounts[DualAnchorResponse.NoneAreImportant] = 0;

            result.aadBinaryAnchorCounts = new double[itemcount, 3];
            return result;
        }

        public void AddRespondent(Respondent resp)
        {
            // The check runs before any total changes, so an empty respondent leaves the counts as
            // they were. An invalid item index thrown later leaves the additions made before it in
            // place.
            if (resp.Tasks.Length == 0) throw new Exception("The respondent has no tasks");

            TotalRespondents++;
            RespondentWeightSum += resp.Weight;
            foreach (var task in resp.Tasks)
            {
                // A Best of -1 means no best answer and skips the best counts for that set; the
                // same holds for Worst.
                if (Responses != MaxDiffIncludedResponses.Worst && task.Best != -1)
                    AddBestSet(task.Items, task.Best, resp.Weight);

                if (Responses != MaxDiffIncludedResponses.Best && task.Worst != -1)
                    AddWorstSet(task.Items, task.Worst, resp.Weight);

                if (AnchorMethod == AnchorMethod.DualResponse || AnchorMethod == AnchorMethod.Both)
                    dicDualAnchorCounts[task.AnchorResponse] = dicDualAnchorCounts[task.AnchorResponse] + resp.Weight;

                // Counts every set without weight, even a set where neither answer was counted.
                TotalSets++;
            }

            // Needs ItemAnchorResponses with at least ItemCount entries, and a value other than
            // the three listed adds nothing.
            if (AnchorMethod == AnchorMethod.DirectBinary || AnchorMethod == AnchorMethod.Both)
            {
                for (int i = 0; i < ItemCount; i++)
                {
                    switch (resp.ItemAnchorResponses[i])
                    {
                        case BinaryAnchorResponse.Unknown:
                            aadBinaryAnchorCounts[i, 0] += resp.Weight;
                            break;
                        case BinaryAnchorResponse.GreaterThan:
                            aadBinaryAnchorCounts[i, 1] += resp.Weight;
                            break;
                        case BinaryAnchorResponse.LessThan:
                            aadBinaryAnchorCounts[i, 2] += resp.Weight;
                            break;
                    }
                }
            }
        }

        public double GetDualResponseAnchorCount(DualAnchorResponse response) { return dicDualAnchorCounts[response]; }
        /// <summary>
        /// Reads the column that matches the answer; any other value throws.
        /// </summary>
        public double GetBinaryAnchorCount(int item, BinaryAnchorResponse response)
        {
            switch(response)
            {
                case BinaryAnchorResponse.Unknown:
                    return aadBinaryAnchorCounts[item, 0];
                case BinaryAnchorResponse.GreaterThan:
                    return aadBinaryAnchorCounts[item, 1];
                case BinaryAnchorResponse.LessThan:
                    return aadBinaryAnchorCounts[item, 2];
                default:
                    throw new Exception("Unknown binary anchor response");
            }
        }

        /// <summary>
        /// Checks that each shown item and the chosen item lie in 0..ItemCount-1. Shown weights are
        /// added before the chosen item is checked, so an invalid best index throws after the shown
        /// counts have already grown.
        /// </summary>
        private void AddBestSet(IEnumerable<int> items, int best, double weight = 1.0)
        {
            foreach (var item in items)
            {
                if (item < 0 || item >= ItemCount) throw new Exception("There was an invalid item index encountered during the counts procedure.");
                BestShownCounts[item] += weight;
            }
            if (best < 0 || best >= ItemCount) throw new Exception("There was an invalid item index encountered during the counts procedure.");
            BestSelectedCounts[best] += weight;
        }
        private void AddWorstSet(IEnumerable<int> items, int worst, double weight = 1.0)
        {
            foreach (var item in items)
            {
                if (item < 0 || item >= ItemCount) throw new Exception("There was an invalid item index encountered during the counts procedure.");
                WorstShownCounts[item] += weight;
            }
            if (worst < 0 || worst >= ItemCount) throw new Exception("There was an invalid item index encountered during the counts procedure.");
            WorstSelectedCounts[worst] += weight;
        }
    }
}
