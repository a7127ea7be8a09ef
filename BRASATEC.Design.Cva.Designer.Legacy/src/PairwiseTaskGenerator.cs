/*
 * Builds a pool of two-concept tasks in which each attribute shows two distinct levels, keeping
 * level use balanced through a joint frequency matrix held for the generator's lifetime.
 * GeneratePool caps the pool size at the number of level-pair combinations, then either enumerates
 * every combination through BruteForceTaskGenerator or samples tasks one at a time. For each
 * sampled task, every attribute gets a least-counted first level and a least-counted ordered pair
 * containing it, with random tie-breaks and prohibition checks that write trial levels into the
 * task. Accepted tasks add to the counts; duplicates subtract them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Mathematics.StatisticalDistributions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
    internal class PairwiseTaskGenerator
    {
        private readonly IAttributeTable _attributeTable;
        private readonly IUniformDistributionSampler _random;
        private readonly CvaProhibitionsChecker _prohibitionsChecker;
        private readonly JointFrequencyMatrix _jointLevelFrequencies;

        public PairwiseTaskGenerator(IAttributeTable attributeTable, IUniformDistributionSampler random, CvaProhibitionsChecker prohibitionsChecker)
        {
            this._attributeTable = attributeTable;
            this._random = random;
            this._prohibitionsChecker = prohibitionsChecker;
            this._jointLevelFrequencies = new JointFrequencyMatrix(attributeTable);
        }

        public IList<ConjointTask> GeneratePool(int poolSize, string versionTask, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, ref List<string> warnings)
        {
            // Halves the product of L·(L-1) over the attributes: levels 3 and 2 give 6·2 = 12,
            // halved to 6, so a request for 10 tasks is cut to 6 and enumerated.
            long combinationCount = Convert.ToInt64(this._attributeTable.Select(x => x.Count * (x.Count - 1)).Product() * 0.5);
            if (poolSize > combinationCount)
            {
                warnings.Add($"The task pool size was reduced from {poolSize} becase there are only {combinationCount} possible combinations.");
                poolSize = Convert.ToInt32(combinationCount);
            }
            if (progress != null)
            {
                progress.Report(double.NaN, "Generating Task Pool...", versionTask);
            }
            int taskCount = 0;
            int rejectedCount = 0;
            List<ConjointTask> tasks = new List<ConjointTask>();
            // When every combination is wanted, the combinations are enumerated rather than
            // sampled, and the shortfall is reported as rejections.
            if (poolSize == combinationCount)
            {
                tasks = BruteForceTaskGenerator.GeneratePairwiseTasks(this._attributeTable, this._random, this._prohibitionsChecker).ToList();
                taskCount = tasks.Count;
                rejectedCount = poolSize - taskCount;
            }
            else
            {
                this._prohibitionsChecker.EditJointFrequencies(this._jointLevelFrequencies);
                // The 5000 limit covers the whole pool and counts both duplicates and the
                // prohibited attempts inside GenerateTask, passed by ref; reaching it stops the
                // pool short, which the warnings below report.
                int maxRejections = 5000;
                for (int i = 0; i < poolSize; i++)
                {
                    while (rejectedCount < maxRejections)
                    {
                        ConjointTask task = this.GenerateTask(ref rejectedCount);
                        // Each candidate is compared with every accepted task, so n tasks cost on
                        // the order of n² equivalence checks.
                        if (!tasks.Any((ConjointTask t) => t.IsTaskEquivalent(task)))
                        {
                            tasks.Add(task);
                            break;
                        }
                        // The duplicate's levels are taken back out of the joint frequencies.
                        for (int k = 0; k < this._attributeTable.Count; k++)
                        {
                            // Each decrement matches one of the three increments made in
                            // GenerateTask.
                            this._jointLevelFrequencies[k, (int)task[0][k], k, (int)task[0][k]]--;
                            this._jointLevelFrequencies[k, (int)task[1][k], k, (int)task[1][k]]--;
                            this._jointLevelFrequencies[k, (int)task[0][k], k, (int)task[1][k]]--;
                        }
                        rejectedCount++;
                    }
                    if (rejectedCount >= maxRejections)
                    {
                        break;
                    }
                    // Cancellation is checked once per accepted task, not inside the retry loop.
                    cancellationToken.ThrowIfCancellationRequested();
                    Task.Yield();
                    taskCount++;
                }
            }
            // Exceptions thrown by GenerateTask or the choose methods are not caught here and end
            // the whole call.
            if (taskCount != poolSize)
            {
                warnings.Add($"The task pool was created with {taskCount} tasks (could not find {poolSize} unique tasks).");
            }
            if (rejectedCount > 0)
            {
                warnings.Add($"{rejectedCount} tasks were rejected because of duplicates, prohibitions, or being obvious.");
            }
            return tasks;
        }

        /// <summary>
        /// Each attempt rebuilds the task attribute by attribute, so the prohibition tests for
        /// attribute j see the levels already set for earlier attributes and, on a retry, the
        /// previous attempt's levels for later ones; a prohibited task costs one rejection, and
        /// 1000 failures throw.
        /// </summary>
        private ConjointTask GenerateTask(ref int rejectedCount)
        {
            ConjointTask conjointTask = new ConjointTask(2, this._attributeTable.Count);
            conjointTask.InitializeTask();
            int maxAttempts = 1000;
            int i;
            for (i = 0; i < maxAttempts; i++)
            {
                for (int j = 0; j < this._attributeTable.Count; j++)
                {
                    int firstLev = this.ChooseFirstLevel(conjointTask, j);
                    int secondLev = 0;
                    // firstLev filters the pairs and is then overwritten through the ref, since
                    // the chosen pair may place it in either concept.
                    this.ChooseSecondLevel(conjointTask, j, firstLev, ref firstLev, ref secondLev);
                    // Needed because TestProhibited leaves the last trial levels in this
                    // attribute's slots.
                    conjointTask[0][j] = firstLev;
                    conjointTask[1][j] = secondLev;
                }
                if (this._prohibitionsChecker.IsProhibited(conjointTask, checkGroups: false))
                {
                    rejectedCount++;
                    continue;
                }
                // For each attribute, the diagonal cell of each shown level and the ordered
                // (first, second) cell rise by one.
                for (int k = 0; k < this._attributeTable.Count; k++)
                {
                    this._jointLevelFrequencies[k, (int)conjointTask[0][k], k, (int)conjointTask[0][k]]++;
                    this._jointLevelFrequencies[k, (int)conjointTask[1][k], k, (int)conjointTask[1][k]]++;
                    this._jointLevelFrequencies[k, (int)conjointTask[0][k], k, (int)conjointTask[1][k]]++;
                }
                break;
            }
            if (i == maxAttempts)
            {
                throw new Exception("Could not create a task that satisfies the prohibitions or is not obvious.");
            }
            return conjointTask;
        }

        /// <summary>
        /// Among the levels that pass the prohibition test in either concept, with -1 in the other,
        /// returns one with the smallest diagonal count: counts [3, 1, 1] tie levels 1 and 2, and
        /// one of them is drawn at random. Throws if no level passes.
        /// </summary>
        private int ChooseFirstLevel(ConjointTask task, int att)
        {
            List<int> leastUsedLevels = new List<int>();
            int minFrequency = int.MaxValue;
            for (int i = 0; i < this._attributeTable[att].Count; i++)
            {
                if (!this.TestProhibited(task, att, i, -1) && !this.TestProhibited(task, att, -1, i))
                {
                    int frequency = this._jointLevelFrequencies[att, i, att, i];
                    if (frequency < minFrequency)
                    {
                        leastUsedLevels.Clear();
                        leastUsedLevels.Add(i);
                        minFrequency = frequency;
                    }
                    else if (frequency == minFrequency)
                    {
                        leastUsedLevels.Add(i);
                    }
                }
            }
            if (minFrequency == int.MaxValue)
            {
                throw new Exception("Could not create a task that satisfies the prohibitions or is not obvious.");
            }
            return leastUsedLevels[this._random.NextInt32(leastUsedLevels.Count)];
        }

        /// <summary>
        /// Keeps the distinct ordered pairs (i, j) that contain firstLev, pass the prohibition test
        /// and have the smallest joint count; with three levels and firstLev 1 the candidates are
        /// (0,1), (1,0), (1,2) and (2,1).
        /// </summary>
        private void ChooseSecondLevel(ConjointTask task, int att, int firstLev, ref int level1, ref int level2)
        {
            List<(int, int)> leastUsedPairs = new List<(int, int)>();
            int minFrequency = int.MaxValue;
            for (int i = 0; i < this._attributeTable[att].Count; i++)
            {
                for (int j = 0; j < this._attributeTable[att].Count; j++)
                {
                    if (i == j || (firstLev != i && firstLev != j) || this.TestProhibited(task, att, i, j))
                    {
                        continue;
                    }
                    int frequency = this._jointLevelFrequencies[att, i, att, j];
                    if (frequency < minFrequency)
                    {
                        leastUsedPairs.Clear();
                        leastUsedPairs.Add((i, j));
                        minFrequency = frequency;
                    }
                    else if (frequency == minFrequency)
                    {
                        leastUsedPairs.Add((i, j));
                    }
                }
            }
            if (minFrequency == int.MaxValue)
            {
                throw new Exception("Could not create a task that satisfies the prohibitions or is not obvious.");
            }
            int index = this._random.NextInt32(leastUsedPairs.Count);
            level1 = leastUsedPairs[index].Item1;
            level2 = leastUsedPairs[index].Item2;
        }

        /// <summary>
        /// Changes the caller's task in place; callers pass -1 for the concept whose level is not
        /// under test.
        /// </summary>
        private bool TestProhibited(ConjointTask task, int att, int level1, int level2)
        {
            task[0][att] = level1;
            task[1][att] = level2;
            return this._prohibitionsChecker.IsProhibited(task, checkGroups: true);
        }
    }
}
