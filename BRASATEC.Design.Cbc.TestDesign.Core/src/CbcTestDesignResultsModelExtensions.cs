using System.Linq;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Design.Cbc.TestDesign.Core
{
    /// <summary>
    /// Pass/fail checks on a results model, used to flag design problems before fieldwork.
    /// </summary>
    public static class CbcTestDesignResultsModelExtensions
    {
        /// <summary>
        /// The ratio betewen the lowest and highest one way frequencies that causes a frequency imbalance
        /// </summary>
        private const double FrequencyImbalanceThreshold = 0.9;

        #region Logit

        /// <summary>
        /// Get if the model logit estimation is ill conditioned
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool GetIsLogitIllConditioned(this CbcTestDesignResultsModel model)
        {
            // Replication 1 is the only one the test-design logit produces; with no logit run the
            // design is reported as not ill conditioned.
            return model.LogitResults != null && model.LogitResults.GetBestReplication(1).IllConditioned;
        }

        #endregion

        #region Frequency

        /// <summary>
        /// Does the design have a zero one way frequency
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool HasZeroOneWayFrequency(this CbcTestDesignResultsModel model)
        {
            // Throws if the frequencies were never filled; an empty dictionary gives false.
            return model.OneWayFrequencies.Values.Any(x => x == 0);
        }

        /// <summary>
        /// Does the design have a unballenced one way frequency
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool HasOneWayFrequencyImbalance(this CbcTestDesignResultsModel model)
        {
            // Balance is judged within each attribute only, since attributes with different level
            // counts cannot share one frequency target.
            foreach (var lvlEntries in from kv in model.OneWayFrequencies
                                       group kv by kv.Key.attributeId)
            {
                var min = lvlEntries.Min(kv => kv.Value);
                var max = lvlEntries.Max(kv => kv.Value);

                // Example: min 9, max 10 gives 0.9, which passes; min 8, max 10 gives 0.8 and
                // fails. A max of 0 gives NaN, which compares false and passes.
                if (((double)min) / ((double)max) < FrequencyImbalanceThreshold)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The flat ordered vector is cut into rows of the one-way count, so row and column indices
        /// run over all levels of all attributes in attribute order.
        /// </summary>
        public static int[][] GetTwoWayFrequenciesMatrix(this CbcTestDesignResultsModel model)
        {
            // get the two-way frequencies vector sorted in order
            var frequencyVector = model.TwoWayFrequencies
                .OrderBy(kv => kv.Key.attIndex1)
                .ThenBy(kv => kv.Key.level1)
                .ThenBy(kv => kv.Key.attIndex2)
                .ThenBy(kv => kv.Key.level2)
                .Select(kv => kv.Value)
                .ToArray();

            // convert the two-way frequencies vector to a square matrix
            // note this is consistent with what is produced in the legacy code
            var frequencyCount = model.OneWayFrequencies.Count;
            var twoWayMatrix = MatrixExtensions.AllocateMatrix<int>(frequencyCount);
            var vectorIndex = 0;
            for (var rowIndex = 0; rowIndex < frequencyCount; rowIndex++)
            {
                for (var colIndex = 0; colIndex < frequencyCount; colIndex++)
                {
                    // An index error here means the two-way entries are fewer than the square of
                    // the one-way count.
                    twoWayMatrix[rowIndex][colIndex] = frequencyVector[vectorIndex];
                    vectorIndex += 1;
                }
            }

            return twoWayMatrix;
        }

        /// <summary>
        /// Does the design have a zero two way frequency
        /// </summary>
        /// <param name="model"></param>
        /// <param name="attributeTable">The attribute table that describe the model</param>
        /// <returns></returns>
        public static bool HasZeroTwoWayFrequency(this CbcTestDesignResultsModel model, IAttributeTable attributeTable)
        {
            // The attribute table must list levels in the same order and counts as the one-way
            // keys, or the offsets below point at the wrong cells.
            var twoWayFrequencyMatrix = model.GetTwoWayFrequenciesMatrix();
            var rowAttOffset = 0;
            for (var rowAttIndex = 0; rowAttIndex < attributeTable.Count; rowAttIndex++)
            {
                var rowAttLvlCount = attributeTable[rowAttIndex].Count;

                var colAttOffset = 0;
                for (var colAttIndex = 0; colAttIndex < attributeTable.Count; colAttIndex++)
                {
                    var colAttLvlCount = attributeTable[colAttIndex].Count;

                    // Same-attribute blocks are skipped because two levels of one attribute never
                    // appear together in a concept, so their zeros are expected.
                    if (rowAttIndex != colAttIndex)
                    {
                        for (var rowLvlIndex = 0; rowLvlIndex < rowAttLvlCount; rowLvlIndex++)
                        {
                            for (var colLvlIndex = 0; colLvlIndex < colAttLvlCount; colLvlIndex++)
                            {
                                if (twoWayFrequencyMatrix[rowAttOffset + rowLvlIndex][colAttOffset + colLvlIndex] == 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    // Offsets advance by the level count even for skipped blocks so the next block
                    // starts at its first level; with counts 3 and 2, attribute 1 starts at 3.
                    colAttOffset += colAttLvlCount;
                }

                rowAttOffset += rowAttLvlCount;
            }

            return false;
        }

        #endregion
    }
}
