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
        private readonly JointFrequencyMatrix _jointLevelFrequencies;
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
            long num = Convert.ToInt64(this._attributeTable.Select(x => x.Count).Product());
            if ((long)poolSize > num)
            {
                warnings.Add($"The task pool size was reduced from {poolSize} becase there are only {num} possible combinations.");
                poolSize = Convert.ToInt32(num);
            }
            if (progress != null)
            {
                progress.Report(double.NaN, "Generating Task Pool...", versionTask);
            }
            int num2 = 0;
            int num3 = 0;
            List<ConjointTask> list = new List<ConjointTask>();
            if (poolSize == num)
            {
                list = BruteForceTaskGenerator.GenerateSingleConceptTasks(this._attributeTable, this._random, this._prohibitionsChecker).ToList();
                num2 = list.Count;
                num3 = poolSize - num2;
            }
            else
            {
                this._prohibitionsChecker.EditJointFrequencies(this._jointLevelFrequencies);
                for (int i = 0; i < poolSize; i++)
                {
                    int num4 = 0;
                    // Unlike the pairwise generator, the duplicate retry budget here is reset for
                    // each task.
                    int num5 = 10000;
                    for (num4 = 0; num4 < num5; num4++)
                    {
                        ConjointTask task = this.GenerateTask(ref num3);
                        if (!list.Any((ConjointTask t) => t.IsTaskEquivalent(task)))
                        {
                            list.Add(task);
                            break;
                        }
                        num3++;
                    }
                    // The pool stops growing once this task's retries run out.
                    if (num4 == num5)
                    {
                        break;
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                    Task.Yield();
                    num2++;
                }
            }
            if (num2 != poolSize)
            {
                warnings.Add($"The task pool was created with {num2} tasks (could not find {poolSize} unique tasks).");
            }
            if (num3 > 0)
            {
                warnings.Add($"{num3} tasks were rejected because of duplicates, prohibitions, or being obvious.");
            }
            return list;
        }

        private ConjointTask GenerateTask(ref int rejectedCount)
        {
            ConjointTask conjointTask = new ConjointTask(1, this._attributeTable.Count);
            conjointTask.InitializeTask();
            bool[] array = new bool[this._attributeTable.Count];
            int num = 0;
            int num2 = 1000;
            for (num = 0; num < num2; num++)
            {
                // Marks every attribute as unassigned again for this attempt.
                array.Initialize(false);
                // Attributes are filled two at a time; an odd one left over is handled after the
                // loop.
                int num3 = this._attributeTable.Count / 2;
                for (int i = 0; i < num3; i++)
                {
                    this.ChooseTwoAtts(array, out var att, out var att2);
                    int num4;
                    int level2;
                    this.ChooseLevels(conjointTask, att, att2, out num4, out level2);
                    conjointTask[0][att] = num4;
                    conjointTask[0][att2] = level2;
                    array[att] = true;
                    array[att2] = true;
                }
                if (this._attributeTable.Count % 2 == 1)
                {
                    // The single unmarked attribute takes its least-used allowed level.
                    int num5 = array.IndexOf((bool x) => !x);
                    int num6 = int.MaxValue;
                    List<int> list = new List<int>();
                    for (int j = 0; j < this._attributeTable[num5].Count; j++)
                    {
                        // Uses the minimum check, unlike the paired variant, which uses the full
                        // check.
                        if (!this.TestProhibited(conjointTask, num5, j))
                        {
                            if (this._levelFrequencies[num5, j] < num6)
                            {
                                list.Clear();
                                list.Add(j);
                                num6 = this._levelFrequencies[num5, j];
                            }
                            else if (this._levelFrequencies[num5, j] == num6)
                            {
                                list.Add(j);
                            }
                        }
                    }
                    if (num6 == int.MaxValue)
                    {
                        throw new Exception("Could not create a task that satisfies the prohibitions or is not obvious.");
                    }
                    int index = this._random.NextInt32(list.Count);
                    conjointTask[0][num5] = list[index];
                }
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
                    this._levelFrequencies[k, (int)conjointTask[0][k]]++;
                }
                break;
            }
            if (num == num2)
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
            List<(int, int)> list = new List<(int, int)>();
            int num = int.MinValue;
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
                        int num2 = GetFreqRange(i, j);
                        if (num2 > num)
                        {
                            list.Clear();
                            list.Add((i, j));
                            num = num2;
                        }
                        else if (num2 == num)
                        {
                            list.Add((i, j));
                        }
                    }
                }
            }
            // If every attribute is already marked, the list is empty and NextInt32(0) is reached.
            int index = this._random.NextInt32(list.Count);
            att1 = list[index].Item1;
            att2 = list[index].Item2;
        }

        /// <summary>
        /// Picks a least-used allowed pair of levels for the two attributes. If every pair is
        /// prohibited, the list is empty.
        /// </summary>
        private void ChooseLevels(ConjointTask task, int att1, int att2, out int level1, out int level2)
        {
            List<(int, int)> list = new List<(int, int)>();
            int num = int.MaxValue;
            for (int i = 0; i < this._attributeTable[att1].Count; i++)
            {
                for (int j = 0; j < this._attributeTable[att2].Count; j++)
                {
                    if (!this.TestProhibited(task, att1, i, att2, j))
                    {
                        int num2 = this._jointLevelFrequencies[att1, i, att2, j];
                        if (num2 < num)
                        {
                            list.Clear();
                            list.Add((i, j));
                            num = num2;
                        }
                        else if (num2 == num)
                        {
                            list.Add((i, j));
                        }
                    }
                }
            }
            int index = this._random.NextInt32(list.Count);
            level1 = list[index].Item1;
            level2 = list[index].Item2;
        }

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
            task[0][att] = level;
            return this._prohibitionsChecker.IsProhibited(task, checkGroups: false);
        }
    }
}
