/*
 * Converts one ACA respondent into the build form used for estimation. ToBuildResp rejects
 * unsupported variable codings, assigns the ID, and copies the kept pair tasks with level indices
 * from AcaLevelIndexHelper and responses rescaled to ±4. GetPriorInfo turns the self-explicated
 * level ratings and importances into prior utilities, per-attribute prior ranges and a list of
 * unacceptable levels. The same helper instance is passed to GetPriorInfo, so both parts share one
 * level-index mapping. Positive ratings mark acceptable levels and negative ratings mark
 * unacceptable ones.
 */
using BRASATEC.Data.Aca.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Build.Aca.Legacy
{
    static class AcaBuildExtensions
    {
        /// <summary>
        /// respondentIndex is only a fallback ID, used when respondent.ID is not an integer greater
        /// than zero; unacceptableExtrapolation sets how far below the acceptable levels
        /// unacceptable ones are placed.
        /// </summary>
        public static AcaBuildRespondent ToBuildResp(this AcaRespondent respondent,
         int respondentIndex,
         IAttributeTable attributeTable,
         VariableCodingMethod variableCoding,
         double pairsScaleMinimum,
         double pairsScaleMaximum,
         double unacceptableExtrapolation = 2)
        {

            // Only dummy coding with the first level omitted, or no coding, is accepted;
            // GetPriorInfo's final trimming step depends on this.
            if (!variableCoding.IsOneOf(VariableCodingMethod.CategoricalDummyFirstOmitted, VariableCodingMethod.None))
            {
                throw new ArgumentException("The variable coding is not valid for ACA");
            }

            var acaLevelIndexHelper = new AcaLevelIndexHelper(attributeTable, variableCoding);

            var aBuildResp = new AcaBuildRespondent();
            if (respondent.ID.IsIntegerGreaterThanZero())
            {
                aBuildResp.ID = Convert.ToInt32(respondent.ID);//converts to int, checks for an in index value within the limits of a 32-bit int.
            }
            else
            {
                aBuildResp.ID = respondentIndex;
            }
            //set the pairTasks property
            var pairTasks = respondent.PairTasks.Where(static x => x.Response != double.Epsilon);
            // Pair tasks whose response equals double.Epsilon are dropped, so the array can be
            // shorter than respondent.PairTasks; the filtered query is enumerated twice, for Count
            // and for the loop.
            aBuildResp.PairTasks = new AcaBuildRespondent.BuildPairTask[pairTasks.Count()];//creates an instance of an array and initializes it
            int indexPairTask = 0;//initialize value to 0 to index later in the foreach loop
            foreach (var _pairTask in pairTasks)//gets the pair task within respondent.PairTasks
            {
                var buildPairTask = new AcaBuildRespondent.BuildPairTask();
                buildPairTask.LeftConcept = _pairTask.LeftConcept.Select(x => acaLevelIndexHelper.GetBuildIndex(x.Attribute, x.Level)).ToArray();
                buildPairTask.RightConcept = _pairTask.RightConcept.Select(x => acaLevelIndexHelper.GetBuildIndex(x.Attribute, x.Level)).ToArray();
                var response = _pairTask.Response;
                // Scale the response
                var responseIntervalCenter = (pairsScaleMaximum + pairsScaleMinimum) / 2d;
                var responseHalfInterval = (pairsScaleMaximum - pairsScaleMinimum) / 2d;
                var scaledResponseInterval = 4d;
                // Maps the pairs scale onto -4..4: with minimum 1 and maximum 9 the center is 5
                // and the half interval 4, so a response of 9 becomes 4, 1 becomes -4 and 5
                // becomes 0.
                response = (response - responseIntervalCenter) * (scaledResponseInterval / responseHalfInterval);
                buildPairTask.Y = response;
                aBuildResp.PairTasks[indexPairTask] = buildPairTask;//set the pair task within AcaBuildRespondent.PairTasks to buildPairTask
                indexPairTask++;//"iterates" (increments) the index by one to loop through other pair tasks
            }

            (var priorUtilities, var priors, var unacceptableLevels) = GetPriorInfo(respondent, attributeTable, variableCoding, unacceptableExtrapolation, acaLevelIndexHelper);

            aBuildResp.PriorUtilities = priorUtilities;
            aBuildResp.Priors = priors;
            aBuildResp.UnacceptableLevels = unacceptableLevels;

            return aBuildResp;
        }

        /// <summary>
        /// Works on one flat array that holds every level of every attribute in attribute order;
        /// attrOffset or levelIndex tracks where each attribute starts. PriorInfo is indexed by
        /// attribute position, so it must have one entry per attribute in the table.
        /// </summary>
        private static (double[] PriorUtilities, AcaBuildRespondent.BuildPriorInformation[] Priors, int[] UnacceptableLevels) GetPriorInfo(
         AcaRespondent respondent,
         IAttributeTable attributeTable,
         VariableCodingMethod variableCoding,
         double unacceptableExtrapolation,
         AcaLevelIndexHelper acaLevelIndexHelper)
        {
            //rating difference between the most and least important level of each attribute
            var ratingRanges = respondent.PriorInfo.Select(x => x.LevelRatings[x.MostImportantLevel] - x.LevelRatings[x.LeastImportantLevel]).ToArray();
            var maxImportance = respondent.PriorInfo.Max(x => x.Importance);

            // Levels rated exactly zero are never written here, so they stay 0 until the
            // first-level shift below.
            var utilities = new double[attributeTable.Sum(x => x.Count)];

            //center the acceptable ratings of each attribute, scale them by the rating range and weight them by importance
            int levelIndex = 0;
            for (int attr = 0; attr < attributeTable.Count; attr++)
            {
                var prior = respondent.PriorInfo[attr];
                double ratedCount = 0d;
                double ratingSum = 0d;
                for (int level = 0; level < attributeTable[attr].Count; level++)
                {
                    if (prior.LevelRatings[level] > 0d)
                    {
                        ratedCount++;
                        ratingSum += prior.LevelRatings[level];
                    }
                }
                // The mean covers positive ratings only, so unacceptable levels do not pull the
                // center down.
                var meanRating = ratingSum / ratedCount;

                for (int level = 0; level < attributeTable[attr].Count; level++, levelIndex++)
                {
                    if (prior.LevelRatings[level] > 0d)
                    {
                        utilities[levelIndex] = prior.LevelRatings[level] - meanRating;
                        if (ratingRanges[attr] != 0d)
                        {
                            utilities[levelIndex] /= ratingRanges[attr];
                        }
                        // Example: ratings 1, 3, 5 with most and least important levels rated 5
                        // and 1 give mean 3 and range 4, so utilities are -2, 0 and 2 before the
                        // importance weight.
                        utilities[levelIndex] *= 4d;
                        // The most important attribute keeps its full scale; an attribute with
                        // half that importance has its utilities halved.
                        if (maxImportance != 0d)
                        {
                            utilities[levelIndex] *= prior.Importance / maxImportance;
                        }
                    }
                }
            }

            //average range of the acceptable utilities over all attributes
            double totalRange = 0d;
            int attrOffset = 0;
            for (int attr = 0; attr < attributeTable.Count; attr++)
            {
                // The sentinels let an attribute with no positive rating leave max below min, so
                // the check below adds nothing for it.
                double minUtility = int.MaxValue;
                double maxUtility = int.MinValue;
                for (int level = 0; level < attributeTable[attr].Count; level++)
                {
                    if (respondent.PriorInfo[attr].LevelRatings[level] > 0d)
                    {
                        minUtility = Math.Min(minUtility, utilities[attrOffset + level]);
                        maxUtility = Math.Max(maxUtility, utilities[attrOffset + level]);
                    }
                }
                if (maxUtility >= minUtility)
                {
                    totalRange += maxUtility - minUtility;
                }
                attrOffset += attributeTable[attr].Count;
            }
            // Divides by every attribute, including those that added no range.
            var averageRange = totalRange / attributeTable.Count;

            //unacceptable levels are placed below the lowest acceptable level of their attribute
            attrOffset = 0;
            for (int attr = 0; attr < attributeTable.Count; attr++)
            {
                double minUtility = int.MaxValue;
                for (int level = 0; level < attributeTable[attr].Count; level++)
                {
                    if (respondent.PriorInfo[attr].LevelRatings[level] > 0d)
                    {
                        minUtility = Math.Min(minUtility, utilities[attrOffset + level]);
                    }
                }
                // An attribute with no acceptable level anchors its unacceptable levels at 0.
                if (minUtility == int.MaxValue)
                {
                    minUtility = 0d;
                }
                for (int level = 0; level < attributeTable[attr].Count; level++)
                {
                    if (respondent.PriorInfo[attr].LevelRatings[level] < 0d)
                    {
                        // Example: lowest acceptable utility -2, average range 3 and the default
                        // extrapolation 2 give -2 - 6 = -8.
                        utilities[attrOffset + level] = minUtility - averageRange * unacceptableExtrapolation;
                    }
                }
                attrOffset += attributeTable[attr].Count;
            }

            //make the utilities relative to the first level of each attribute
            attrOffset = 0;
            for (int attr = 0; attr < attributeTable.Count; attr++)
            {
                // The shift runs after unacceptable levels are placed, so their distance below the
                // acceptable levels is kept and the first level becomes 0.
                var firstLevelUtility = utilities[attrOffset];
                for (int level = 0; level < attributeTable[attr].Count; level++)
                {
                    utilities[attrOffset + level] -= firstLevelUtility;
                }
                attrOffset += attributeTable[attr].Count;
            }

            var priors = new AcaBuildRespondent.BuildPriorInformation[attributeTable.Count];
            attrOffset = 0;
            for (int attr = 0; attr < attributeTable.Count; attr++)
            {
                var prior = respondent.PriorInfo[attr];
                // PriorRange is a difference of two utilities in the same attribute, so the
                // first-level shift does not change it; it is negative if the least important
                // level has the higher utility.
                priors[attr] = new AcaBuildRespondent.BuildPriorInformation
                {
                    MostImportantLevel = acaLevelIndexHelper.GetBuildIndex(attr, prior.MostImportantLevel),
                    LeastImportantLevel = acaLevelIndexHelper.GetBuildIndex(attr, prior.LeastImportantLevel),
                    PriorRange = utilities[attrOffset + prior.MostImportantLevel] - utilities[attrOffset + prior.LeastImportantLevel]
                };
                attrOffset += attributeTable[attr].Count;
            }

            var unacceptableLevels = new List<int>();
            for (int attr = 0; attr < attributeTable.Count; attr++)
            {
                for (int level = 0; level < attributeTable[attr].Count; level++)
                {
                    if (respondent.PriorInfo[attr].LevelRatings[level] < 0d)
                    {
                        // Unacceptable levels use GetLevelIndex rather than the build index used
                        // for concepts and priors.
                        unacceptableLevels.Add(acaLevelIndexHelper.GetLevelIndex(attr, level));
                    }
                }
            }

            //integer coding leaves out the first level of each attribute
            if (variableCoding == VariableCodingMethod.CategoricalDummyFirstOmitted)
            {
                var codedUtilities = new List<double>();
                levelIndex = 0;
                for (int attr = 0; attr < attributeTable.Count; attr++)
                {
                    for (int level = 0; level < attributeTable[attr].Count; level++, levelIndex++)
                    {
                        // Each skipped first level is 0 after the shift, so dropping it loses no
                        // information; the result has one entry fewer per attribute than the level
                        // count.
                        if (level > 0)
                        {
                            codedUtilities.Add(utilities[levelIndex]);
                        }
                    }
                }
                utilities = codedUtilities.ToArray();
            }

            return (utilities, priors, unacceptableLevels.ToArray());
        }
    }
}
