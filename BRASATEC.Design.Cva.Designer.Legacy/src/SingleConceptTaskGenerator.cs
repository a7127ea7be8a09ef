/*
 * Generates a pool of single-profile conjoint tasks by filling a profile's attributes two at a
 * time: it picks the unassigned attribute pair whose joint counts are most uneven, then that
 * pair's least-used allowed level pair, and fills any odd attribute left over from its
 * single-level counts. Two counters shared by every task, a joint matrix keyed by attribute and
 * level on both sides and a per-attribute level matrix, grow only after a whole profile passes the
 * group-free prohibition check, so later picks lean toward combinations seen less often.
 * GeneratePool caps the requested size at the product of level counts. When every profile is
 * requested it enumerates them through the brute-force generator; otherwise it samples one task at
 * a time and discards equivalent duplicates. Nothing in this class resets the counters, so they
 * persist across calls on the same instance.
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
    /// <summary>
    /// Builds a pool of one-profile tasks, balancing level counts and pairwise level co-occurrence
    /// between attributes.
    /// </summary>
    internal class SingleConceptTaskGenerator
    {
        private readonly IAttributeTable _attributeTable;
        private readonly IUniformDistributionSampler _random;
        private readonly CvaProhibitionsChecker _prohibitionsChecker;
        /// <summary>
        /// Indexed as attribute, level, attribute, level; accepted profiles add to every attribute
        /// pair in both orders, and ChooseTwoAtts and ChooseLevels read it.
        /// </summary>
        private readonly JointFrequencyMatrix _jointLevelFrequencies;
        /// <summary>
        /// Per-attribute level counts; they are read only when an odd attribute is left over after
        /// pairing.
        /// </summary>
        private readonly LevelFrequencyMatrix _levelFrequencies;

        public SingleConceptTaskGenerator(IAttributeTable attributeTable, IUniformDistributionSampler random, CvaProhibitionsChecker prohibitionsChecker)
        {
            this._attributeTable = attributeTable;
            this._random = random;
            this._prohibitionsChecker = prohibitionsChecker;
            this._jointLevelFrequencies = new JointFrequencyMatrix(attributeTable);
            this._levelFrequencies = new LevelFrequencyMatrix(attributeTable);
        }

        public IList<ConjointTask> GeneratePool(int poolSize, string versionTask, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, ref List<string> warnings)
        {
            // A single profile's combination count is the product of the level counts.
            long combinationCount = Convert.ToInt64(this._attributeTable.Select(x => x.Count).Product());
            // Levels of 3, 4 and 2 give 24 profiles, so a request for 30 is cut to 24 here and
            // then takes the enumeration path.
            if (poolSize > combinationCount)
            {
                warnings.Add($"The task pool size was reduced from {poolSize} becase there are only {combinationCount} possible combinations.");
                // Safe to narrow because the count is below poolSize, which is already an int.
                poolSize = Convert.ToInt32(combinationCount);
            }
            if (progress != null)
            {
                progress.Report(double.NaN, "Generating Task Pool...", versionTask);
            }
            int taskCount = 0;
            int rejectedCount = 0;
            List<ConjointTask> tasks = new List<ConjointTask>();
            if (poolSize == combinationCount)
            {
                tasks = BruteForceTaskGenerator.GenerateSingleConceptTasks(this._attributeTable, this._random, this._prohibitionsChecker).ToList();
                taskCount = tasks.Count;
                // Any profiles the enumerator leaves out are counted as rejections.
                rejectedCount = poolSize - taskCount;
            }
            else
            {
                // Runs only on the sampling path and before any counts are read, so the
                // brute-force path never touches the joint matrix.
                this._prohibitionsChecker.EditJointFrequencies(this._jointLevelFrequencies);
                for (int i = 0; i < poolSize; i++)
                {
                    int attempt = 0;
                    // Unlike the pairwise generator, the duplicate retry budget here is reset for
                    // each task.
                    int maxAttempts = 10000;
                    for (attempt = 0; attempt < maxAttempts; attempt++)
                    {
                        // GenerateTask throws rather than returning when no allowed level or
                        // profile can be found, which ends the whole pool.
                        ConjointTask task = this.GenerateTask(ref rejectedCount);
                        // Each candidate is compared with every accepted task, so the cost of this
                        // scan grows with the pool.
                        if (!tasks.Any((ConjointTask t) => t.IsTaskEquivalent(task)))
                        {
                            tasks.Add(task);
                            break;
                        }
                        // The duplicate's counts were already added inside GenerateTask and are
                        // not taken back, so the next attempt leans away from its levels.
                        rejectedCount++;
                    }
                    // The pool stops growing once this task's retries run out.
                    if (attempt == maxAttempts)
                    {
                        break;
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                    Task.Yield();
                    // Counts accepted tasks only; it is compared with poolSize for the shortfall
                    // warning.
                    taskCount++;
                }
            }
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

        private ConjointTask GenerateTask(ref int rejectedCount)
        {
            ConjointTask conjointTask = new ConjointTask(1, this._attributeTable.Count);
            conjointTask.InitializeTask();
            // Tracks which attributes this attempt has filled, so ChooseTwoAtts only offers
            // unfilled ones.
            bool[] attributeAssigned = new bool[this._attributeTable.Count];
            int attempt = 0;
            int maxAttempts = 1000;
            // The profile is not re-initialised between attempts, so attributes not yet filled
            // still hold levels from the previous attempt or the last probe, and the group check
            // in ChooseLevels sees them.
            for (attempt = 0; attempt < maxAttempts; attempt++)
            {
                // Marks every attribute as unassigned again for this attempt.
                attributeAssigned.Initialize(false);
                // Attributes are filled two at a time; an odd one left over is handled after the
                // loop.
                int pairCount = this._attributeTable.Count / 2;
                // With 5 attributes this runs twice, filling four, and the fifth is handled below.
                for (int i = 0; i < pairCount; i++)
                {
                    this.ChooseTwoAtts(attributeAssigned, out var att1, out var att2);
                    int level1;
                    int level2;
                    this.ChooseLevels(conjointTask, att1, att2, out level1, out level2);
                    // Overwrites the levels left by ChooseLevels' last probe with the chosen pair.
                    conjointTask[0][att1] = level1;
                    conjointTask[0][att2] = level2;
                    attributeAssigned[att1] = true;
                    attributeAssigned[att2] = true;
                }
                if (this._attributeTable.Count % 2 == 1)
                {
                    // The single unmarked attribute takes its least-used allowed level.
                    int remainingAttribute = attributeAssigned.IndexOf((bool x) => !x);
                    int minFrequency = int.MaxValue;
                    List<int> leastUsedLevels = new List<int>();
                    for (int j = 0; j < this._attributeTable[remainingAttribute].Count; j++)
                    {
                        // Uses the minimum check, unlike the paired variant, which uses the full
                        // check.
                        if (!this.TestProhibited(conjointTask, remainingAttribute, j))
                        {
                            // Balances on the per-attribute count, not the joint matrix's
                            // diagonal.
                            if (this._levelFrequencies[remainingAttribute, j] < minFrequency)
                            {
                                leastUsedLevels.Clear();
                                leastUsedLevels.Add(j);
                                minFrequency = this._levelFrequencies[remainingAttribute, j];
                            }
                            else if (this._levelFrequencies[remainingAttribute, j] == minFrequency)
                            {
                                leastUsedLevels.Add(j);
                            }
                        }
                    }
                    // Only reached when every level of the leftover attribute fails the check.
                    if (minFrequency == int.MaxValue)
                    {
                        throw new Exception("Could not create a task that satisfies the prohibitions or is not obvious.");
                    }
                    int index = this._random.NextInt32(leastUsedLevels.Count);
                    // Replaces whatever level the last probe in the loop left behind.
                    conjointTask[0][remainingAttribute] = leastUsedLevels[index];
                }
                // The final whole-profile check skips groups. A failure costs one rejection and
                // retries with the same task object.
                if (this._prohibitionsChecker.IsProhibited(conjointTask, checkGroups: false))
                {
                    rejectedCount++;
                    continue;
                }
                for (int k = 0; k < this._attributeTable.Count; k++)
                {
                    for (int l = 0; l < this._attributeTable.Count; l++)
                    {
                        // Includes k == l, so the diagonal cells also count single levels.
                        this._jointLevelFrequencies[k, (int)conjointTask[0][k], l, (int)conjointTask[0][l]]++;
                    }
                    // Only accepted profiles reach here, so both matrices count accepted profiles
                    // only.
                    this._levelFrequencies[k, (int)conjointTask[0][k]]++;
                }
                break;
            }
            // Reached only after all 1000 attempts were rejected by the final check.
            if (attempt == maxAttempts)
            {
                throw new Exception("Could not create a task that satisfies the prohibitions or is not obvious.");
            }
            return conjointTask;
        }

        /// <summary>
        /// Picks, at random among ties, the unassigned attribute pair whose joint counts vary most,
        /// so the least balanced pair is balanced first.
        /// </summary>
        private void ChooseTwoAtts(bool[] attributeChosen, out int att1, out int att2)
        {
            // Returns the spread of the pair's counts; cells of 1, 3, 2 and 1 give 3 - 1 = 2.
            int GetFreqRange(int a1, int a2)
            {
                int minFrequency = int.MaxValue;
                int maxFrequency = int.MinValue;
                for (int level1 = 0; level1 < this._attributeTable[a1].Count; level1++)
                {
                    for (int level2 = 0; level2 < this._attributeTable[a2].Count; level2++)
                    {
                        int frequency = this._jointLevelFrequencies[a1, level1, a2, level2];
                        // int.MaxValue cells are skipped from the range; these are presumably
                        // those set by EditJointFrequencies.
                        if (frequency != int.MaxValue)
                        {
                            minFrequency = Math.Min(minFrequency, frequency);
                            maxFrequency = Math.Max(maxFrequency, frequency);
                        }
                    }
                }
                return maxFrequency - minFrequency;
            }
            List<(int, int)> leastBalancedPairs = new List<(int, int)>();
            // Starting at the lowest int means the first candidate pair always becomes the initial
            // choice.
            int maxFrequencyRange = int.MinValue;
            // Stops one short because the inner loop starts at i + 1, visiting each unordered pair
            // once.
            for (int i = 0; i < this._attributeTable.Count - 1; i++)
            {
                if (attributeChosen[i])
                {
                    continue;
                }
                for (int j = i + 1; j < this._attributeTable.Count; j++)
                {
                    if (!attributeChosen[j])
                    {
                        int frequencyRange = GetFreqRange(i, j);
                        // A larger spread replaces the list, and an equal spread joins it.
                        if (frequencyRange > maxFrequencyRange)
                        {
                            leastBalancedPairs.Clear();
                            leastBalancedPairs.Add((i, j));
                            maxFrequencyRange = frequencyRange;
                        }
                        else if (frequencyRange == maxFrequencyRange)
                        {
                            leastBalancedPairs.Add((i, j));
                        }
                    }
                }
            }
            // If every attribute is already marked, the list is empty and NextInt32(0) is reached.
            int index = this._random.NextInt32(leastBalancedPairs.Count);
            att1 = leastBalancedPairs[index].Item1;
            att2 = leastBalancedPairs[index].Item2;
        }

        /// <summary>
        /// Picks a least-used allowed pair of levels for the two attributes. If every pair is
        /// prohibited, the list is empty.
        /// </summary>
        private void ChooseLevels(ConjointTask task, int att1, int att2, out int level1, out int level2)
        {
            List<(int, int)> leastUsedPairs = new List<(int, int)>();
            int minFrequency = int.MaxValue;
            for (int i = 0; i < this._attributeTable[att1].Count; i++)
            {
                for (int j = 0; j < this._attributeTable[att2].Count; j++)
                {
                    if (!this.TestProhibited(task, att1, i, att2, j))
                    {
                        // Reads the cell for the pair in the order given, att1's level first.
                        int frequency = this._jointLevelFrequencies[att1, i, att2, j];
                        // For counts of 0, 2 and 0 over three allowed pairs, the two pairs at 0
                        // are kept and one is drawn at random.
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
            }
            // With every pair prohibited the list is empty and NextInt32(0) is reached.
            int index = this._random.NextInt32(leastUsedPairs.Count);
            level1 = leastUsedPairs[index].Item1;
            level2 = leastUsedPairs[index].Item2;
        }

        /// <summary>
        /// Leaves both probed levels in the task and includes groups in the check; the caller
        /// overwrites them with its final pick.
        /// </summary>
        private bool TestProhibited(ConjointTask task, int att1, int level1, int att2, int level2)
        {
            task[0][att1] = level1;
            task[0][att2] = level2;
            return this._prohibitionsChecker.IsProhibited(task, checkGroups: true);
        }

        /// <summary>
        /// Sets one level and applies only the minimum prohibition check.
        /// </summary>
        private bool TestProhibited(ConjointTask task, int att, int level)
        {
            // The probed level stays in the task after the call.
            task[0][att] = level;
            return this._prohibitionsChecker.IsProhibited(task, checkGroups: false);
        }
    }
}
