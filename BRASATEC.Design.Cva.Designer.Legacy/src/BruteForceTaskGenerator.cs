/*
 * Builds every allowed concept from the attribute level counts and returns them in shuffled order,
 * either singly as one-concept tasks or paired into two-concept tasks. GenerateConcepts feeds both
 * public methods. The prohibitions checker filters single concepts and then whole pairs. The
 * shared sampler first picks each pair's order and then drives the final shuffle.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Shared.CombinationEnumerator;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
    internal static class BruteForceTaskGenerator
    {
        public static IEnumerable<ConjointTask> GenerateSingleConceptTasks(
            IAttributeTable attributeTable,
            Analysis.Mathematics.StatisticalDistributions.IUniformDistributionSampler random,
            CvaProhibitionsChecker prohibitionsChecker)
        {
            return Randomize(GenerateConcepts(attributeTable, prohibitionsChecker), random);
        }

        public static IEnumerable<ConjointTask> GeneratePairwiseTasks(
            IAttributeTable attributeTable,
            Analysis.Mathematics.StatisticalDistributions.IUniformDistributionSampler random,
            CvaProhibitionsChecker prohibitionsChecker)
        {
            var allConcepts = GenerateConcepts(attributeTable, prohibitionsChecker);

            List<ConjointTask> allTasks = new List<ConjointTask>();

            // Each unordered pair is visited once, so 4 concepts give 4*3/2 = 6 candidate pairs
            // before filtering.
            for (int i = 0; i < allConcepts.Count - 1; i++)
            {
                for (int j = i + 1; j < allConcepts.Count; j++)
                {
                    var task = new ConjointTask(2, attributeTable.Count);
                    // A draw of 0 puts concept i first and any other draw puts j first, so
                    // position is not tied to enumeration order.
                    if (random.NextInt32(2) == 0)
                    {
                        task[0] = allConcepts[i][0];
                        task[1] = allConcepts[j][0];
                    }
                    else
                    {
                        task[0] = allConcepts[j][0];
                        task[1] = allConcepts[i][0];
                    }
                    if (!prohibitionsChecker.IsProhibited(task))
                        allTasks.Add(task);
                }
            }

            return Randomize(allTasks, random);
        }

        private static ConjointTask[] Randomize(List<ConjointTask> tasks, Analysis.Mathematics.StatisticalDistributions.IUniformDistributionSampler random)
        {
            var randomOrder = Extensions.GenerateRandomOrder(random, tasks.Count);

            var tasksOut = new ConjointTask[tasks.Count];
            for (int i = 0; i < tasks.Count; i++)
            {
                // Task i is written to the slot that randomOrder[i] names, so the tasks are
                // scattered rather than gathered.
                tasksOut[randomOrder[i]] = tasks[i];
            }

            return tasksOut;
        }

        private static List<ConjointTask> GenerateConcepts(IAttributeTable attributeTable, CvaProhibitionsChecker prohibitionsChecker)
        {
            List<ConjointTask> concepts = new List<ConjointTask>();
            // The enumerator gets one level count per attribute, and each combination it yields
            // holds one level index per attribute.
            var enumerator = CombinationEnumerator<int>.Create(attributeTable.Select(x => x.Count).ToArray());
            foreach (var cm in enumerator.GetCombinations())
            {
                // Level indices become doubles to fill the task's concept row.
                var config = cm.Select(x => (double)x).ToArray();

                var task = new ConjointTask(1, attributeTable.Count);
                task[0] = config;
                concepts.Add(task);
            }

            // remove prohibited concepts
            for (int conceptIndex = 0; conceptIndex < concepts.Count; conceptIndex++)
            {
                // A prohibited concept is replaced by the last one and the index steps back, so
                // the moved concept is tested next. With [A,B,C] and A prohibited, the list
                // becomes [C,B] and C is tested at index 0.
                if (prohibitionsChecker.IsProhibited(concepts[conceptIndex]))
                {
                    var lastConceptIndex = concepts.Count - 1;
                    if (conceptIndex != lastConceptIndex)
                        concepts[conceptIndex] = concepts[lastConceptIndex];
                    concepts[conceptIndex] = concepts[lastConceptIndex];
                    concepts.RemoveAt(lastConceptIndex);
                    conceptIndex--;
                }
            }

            return concepts;
        }
    }
}
