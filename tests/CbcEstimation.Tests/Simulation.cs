/*
 * Builds repeatable simulated respondents for estimation tests from a fixed seed. Each task gets
 * random concepts, and each concept's weight is exp of the caller's utility for that respondent.
 * One concept is drawn in proportion to these weights and gets response 1, the rest 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;

namespace CbcEstimation.Tests
{
    /// <summary>
    /// Simulated choice data: random concepts (levels numbered from 1), one choice per task drawn
    /// from a logit model with the utility function of each respondent's segment.
    /// </summary>
    internal static class Simulation
    {
        /// <summary>
        /// utility receives the zero-based respondent index and a concept's level values; each
        /// entry of levelCounts is the highest level drawn for that attribute.
        /// </summary>
        public static List<CbcRespondent> Choices(int[] levelCounts, int respondents, int tasks, int concepts, Func<int, double[], double> utility, int seed = 7)
        {
            var random = new Random(seed);
            var result = new List<CbcRespondent>();
            for (var r = 0; r < respondents; r++)
            {
                var list = new List<CbcChoiceTask>();
                for (var t = 0; t < tasks; t++)
                {
                    var task = new CbcChoiceTask
                    {
                        Concepts = Enumerable.Range(0, concepts)
                            .Select(c => levelCounts.Select(n => (double)random.Next(1, n + 1)).ToArray()).ToArray()
                    };
                    var exp = task.Concepts.Select(c => Math.Exp(utility(r, c))).ToArray();
                    // Walks the running sums until one reaches the draw: with weights {1, 3} and a
                    // draw of 2.5, the sum 1 falls short, adding 3 gives 4, so concept 1 is
                    // chosen; the bound on chosen stops the walk at the last concept.
                    var draw = random.NextDouble() * exp.Sum();
                    var chosen = 0;
                    for (var acc = exp[0]; acc < draw && chosen < concepts - 1; acc += exp[++chosen]) { }
                    task.Responses = Enumerable.Range(0, concepts).Select(c => c == chosen ? 1d : 0d).ToArray();
                    list.Add(task);
                }
                // Respondent ids are the one-based indices as strings.
                result.Add(CbcRespondent.Create((r + 1).ToString(), list));
            }
            return result;
        }
    }
}
