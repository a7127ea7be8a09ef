/*
 * Generates repeatable ACBC test inputs from the PartWorths table: a part-worth model sized to it,
 * one omission option per attribute, and respondents. Each respondent's standard tasks show random
 * concepts, and one concept per task is chosen with logit probabilities. A call to Respondents
 * uses a single Random for all draws, so the same count, seed and sizes always give the same data.
 * TrueOrder turns any utilities into the level ranking that the tests compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint;

namespace LegacyAcbc.Tests
{
    /// <summary>
    /// Respondents who choose among random concepts by logit probabilities of known part-worths
    /// (and, when given, of an interaction between the first two attributes).
    /// </summary>
    internal static class Simulated
    {
        /// <summary>
        /// Part-worths by attribute and level.
        /// </summary>
        public static readonly double[][] PartWorths =
        {
            new[] { 1.5, 0.5, -2.0 },
            new[] { -1.0, 0.0, 1.0 },
            new[] { 0.8, -0.8 }
        };

        public static IAttributeModel Model()
        {
            var levels = PartWorths.Select(a => a.Length).ToArray();
            // Level counts come from PartWorths, so the model always matches the simulated data:
            // 3, 3 and 2 levels, all part-worth coded.
            return AttributeModel.Create(levels, null, levels.Select(l => AttributeCodingMethod.PartWorth).ToArray(), null, null, null);
        }

        public static AcbcOmittedLevelOption[] Omissions() =>
            PartWorths.Select(a => AcbcOmittedLevelOption.NoLevelsOmitted).ToArray();

        /// <summary>
        /// Indices are sorted by utility, highest first: { 1.5, 0.5, -2.0 } gives 0, 1, 2 and {
        /// -1.0, 0.0, 1.0 } gives 2, 1, 0. OrderByDescending is stable, so tied values keep their
        /// index order.
        /// </summary>
        public static int[] TrueOrder(IList<double> utilities) =>
            Enumerable.Range(0, utilities.Count).OrderByDescending(i => utilities[i]).ToArray();

        /// <summary>
        /// interaction[l1, l2] is added to a concept with level l1 of the first attribute and l2 of
        /// the second.
        /// </summary>
        public static List<Respondent> Respondents(int count, int seed, int tasks = 12, int concepts = 3, double[,] interaction = null)
        {
            // One Random serves the whole call, so each respondent's data depends on every draw
            // made before it.
            var random = new Random(seed);
            var respondents = new List<Respondent>();
            for (int r = 0; r < count; r++)
            {
                var resp = new Respondent
                {
                    ID = (r + 1).ToString(),
                    IncludedLevels = PartWorths.SelectMany(a => a.Select(l => true)).ToArray()
                };
                for (int t = 0; t < tasks; t++)
                {
                    var task = new Task { Type = AcbcTaskType.Standard, Concepts = new double[concepts, PartWorths.Length], Responses = new double[concepts] };
                    var utilities = new double[concepts];
                    for (int c = 0; c < concepts; c++)
                    {
                        for (int a = 0; a < PartWorths.Length; a++)
                        {
                            int level = random.Next(PartWorths[a].Length);
                            // Levels are stored 1-based, while the part-worth lookup uses the
                            // 0-based draw.
                            task[c, a] = level + 1;
                            utilities[c] += PartWorths[a][level];
                        }
                        if (interaction != null)
                            utilities[c] += interaction[(int)task[c, 0] - 1, (int)task[c, 1] - 1];
                    }
                    // Exactly one concept gets a response of 1.0; the others stay 0.
                    task.Responses[Choose(random, utilities)] = 1.0;
                    resp.AddTask(task);
                }
                respondents.Add(resp);
            }
            return respondents;
        }

        private static int Choose(Random random, double[] utilities)
        {
            // Exponentiated utilities are the logit weights, so concept i is chosen with
            // probability weights[i] divided by their sum.
            var weights = utilities.Select(Math.Exp).ToArray();
            var draw = random.NextDouble() * weights.Sum();
            for (int i = 0; i < weights.Length; i++)
            {
                draw -= weights[i];
                // Subtracting the weights in turn finds the concept whose cumulative range holds
                // the draw. For example, weights 1, 2, 1 and a draw of 2.5 leave 1.5 and then
                // -0.5, so concept 1 is chosen.
                if (draw <= 0) return i;
            }
            // Reached only if rounding leaves draw above zero after every weight has been
            // subtracted; the last concept is then returned.
            return weights.Length - 1;
        }
    }
}
