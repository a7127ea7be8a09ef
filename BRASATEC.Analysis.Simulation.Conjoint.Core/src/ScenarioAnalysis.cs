/*
 * Helpers for a genetic search over product configurations in a scenario analysis. To build a
 * random organism, the code copies the base options and fills each dynamic product-attribute field
 * with a sampled value. It then applies the alternative-specific modifier and writes the fields,
 * in _dynamicFields key order, into the chromosome array. Other helpers compare scores by
 * objective direction, drop masked product rows, count levels per field, trim a multi-objective
 * population and choose a clustering algorithm.
 */
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.SpecializedCollections;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Simulation.Conjoint.Core
{
    public partial class ScenarioAnalysis
    {
        private double _exponent = 1.0;

        #region GetSetOperations

        /// <summary>
        /// Drops organisms with a null Evaluation, sorts the rest by Evaluation in descending order
        /// and keeps at most maxpopulationsize. The caller's list variable is replaced through ref.
        /// For example, 5 evaluated organisms with a limit of 3 leave the top 3.
        /// </summary>
        private void CullPopulationMultipleObjectives(ref List<GeneticMultiObjectiveOrganism> population, int maxpopulationsize)
        {
            population = population.Where(o => o.Evaluation != null).OrderByDescending(o => o.Evaluation).Take(maxpopulationsize).AsList();
        }

        #endregion GetSetOperations

        #region HelperFunctions

        /// <summary>
        /// Minimization treats the lower score as better, and every other objective treats the
        /// higher one as better. Equal scores return false in both cases.
        /// </summary>
        internal static bool IsBetterScore<T>(double score1, double score2, ObjectiveFunction objective) where T : GeneticOrganismBase, new()
        {
            if (objective == ObjectiveFunction.Minimization)
                return score1 < score2;
            return score1 > score2;
        }

        /// <summary>
        /// Keeps every row whose index is not in mask, in the original order. For example, 4 rows
        /// with mask {1,3} leave rows 0 and 2. The kept rows are the same array references, not
        /// copies.
        /// </summary>
        internal static double[][] ExcludeMaskedProducts<T>(double[][] optionset, int[] mask) where T : GeneticOrganismBase, new()
        {
            var keptRows = new List<double[]>();
            for (int i = 0; i < optionset.RowCount(); i++)
            {
                if (!mask.Contains(i))
                    keptRows.Add(optionset[i]);
            }

            return keptRows.ToArray();
        }

        /// <summary>
        /// Gives one count per dynamic field, in key order. A field whose product index (key[0]) is
        /// masked counts as a single level.
        /// </summary>
        private int[] GetLevelCounts<T>(int[] maskedproducts) where T : GeneticOrganismBase, new()
        {
            var levelCounts = new List<int>();
            foreach (var fieldkey in _dynamicFields.Keys)
            {
                if (maskedproducts.Contains(fieldkey[0]))
                    levelCounts.Add(1);
                else
                    levelCounts.Add(_dynamicFields[fieldkey].Values.Count());
            }
            return levelCounts.ToArray();
        }

        /// <summary>
        /// Counts indexes below notmasked that are not dynamic products. For example, notmasked 4
        /// with dynamic products {0,2} gives 2, from indexes 1 and 3.
        /// </summary>
        private int CountStaticProductsBefore<T>(int notmasked) where T : GeneticOrganismBase, new()
        {
            int subtract = 0;
            for (int i = 0; i < notmasked; i++)
            {
                if (!_dynamicProducts.Contains(i))
                    subtract++;
            }
            return subtract;
        }

        private T CreateRandomOrganism<T>(Random rand) where T : GeneticOrganismBase, new()
        {
            var option = _baseOptions.Copy();

            foreach (var fieldkey in _dynamicFields.Keys)
            {
                var product = fieldkey[0];
                var attribute = fieldkey[1];

                var svalues = _dynamicFields[fieldkey];

                if (_continuousAttributes.Contains(attribute))
                {
                    // With an increment, the continuous attribute is drawn uniformly from its
                    // discrete Values.
                    if (svalues.Increment.HasValue)
                    {
                        var vals = svalues.Values;
                        option[product][attribute] = vals[rand.Next(vals.Count())];
                    }
                    else
                    {
                        // Without an increment, a value group is picked uniformly and one draw
                        // decides the value. Below 0.05 it snaps to the group minimum, and at or
                        // above 0.95 to the maximum. Otherwise it interpolates linearly, so a
                        // group of 10 to 20 with percentile 0.3 gives 13.
                        var percentile = rand.NextDouble();
                        var groupidx = rand.Next(svalues.ValueGroups.Length);
                        var group = svalues.ValueGroups[groupidx];
                        if (percentile < 0.05)
                            option[product][attribute] = group.Min();
                        else if (percentile >= 0.95)
                            option[product][attribute] = group.Max();
                        else
                        {
                            var range = group.Max() - group.Min();
                            var value = (percentile * range) + group.Min();
                            option[product][attribute] = value;
                        }
                    }
                }
                else
                {
                    var values = svalues.Values;
                    option[product][attribute] = values[rand.Next(values.Length)];
                }
            }
            // Runs before the chromosomes are read, so any change the modifier makes to option is
            // carried into the organism.
            this._alternativeSpecificModifier(ref option);

            var organism = new T()
            {
                Chromosomes = new double[_dynamicFields.Count],
            };

            // Chromosome positions follow the enumeration order of _dynamicFields.Keys, the same
            // order GetLevelCounts uses.
            var i = 0;
            foreach (var fieldkey in _dynamicFields.Keys)
            {
                var product = fieldkey[0];
                var attribute = fieldkey[1];
                organism.Chromosomes[i] = option[product][attribute];
                i++;
            }

            return organism;
        }

        private ISimpleClusterAlgorithm CreateClusterAlgorithm<T>(double[][] zcdiffs, int groupcount, Random rand) where T : GeneticOrganismBase, new()
        {
            // K-means runs up to 11 times (one run plus 10 retries) and is returned after the
            // first run with no empty group. If every run leaves a group empty, hierarchical
            // clustering is used, and an empty group there throws.
            var kmeans = SimpleKMeans.Create(zcdiffs, groupcount, rand, _simulatorConfiguration);
            kmeans.Cluster();
            if (!kmeans.HasEmptyGroup)
                return kmeans;
            else
            {
                for (var i = 0; i < 10; i++)
                {
                    kmeans.Cluster();
                    if (!kmeans.HasEmptyGroup)
                        return kmeans;
                }
            }

            var hierarchical = SimpleHierarchical.Create(zcdiffs, groupcount, _simulatorConfiguration);
            hierarchical.Cluster();

            if (hierarchical.HasEmptyGroup)
                throw new Exception("Hierarchical has an empty cluster. Inconceivable.");

            return hierarchical;
        }

        #endregion HelperFunctions

        #region Maximum/Minimum

        /// <summary>
        /// These four dictionaries hold per-unit and total minimums and maximums, keyed by
        /// objective function.
        /// </summary>
        private readonly Dictionary<ObjectiveFunction, double> _perUnitMinimums = new Dictionary<ObjectiveFunction, double>();
        private readonly Dictionary<ObjectiveFunction, double> _perUnitMaximums = new Dictionary<ObjectiveFunction, double>();
        private readonly Dictionary<ObjectiveFunction, double> _totalMinimums = new Dictionary<ObjectiveFunction, double>();
        private readonly Dictionary<ObjectiveFunction, double> _totalMaximums = new Dictionary<ObjectiveFunction, double>();

        #endregion Maximum/Minimum
    }
}
