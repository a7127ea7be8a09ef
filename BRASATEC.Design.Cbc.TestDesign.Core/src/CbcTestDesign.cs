/*
 * Evaluates a choice-based conjoint design, made of one or more versions, against an attribute
 * table. It counts how often each level and each pair of levels appears, can estimate legacy
 * per-level standard errors and efficiencies from the coded design, and can fit a logit model to
 * simulated respondents. Callers add versions with AddDesignVersion before calling
 * RunDesignTestAsync. That method fills a CbcTestDesignResultsModel step by step and checks for
 * cancellation between steps. The attribute table and the version list are shared by all three
 * computations.
 */
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Extensions.Core;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.SpecializedCollections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Design.Cbc.TestDesign.Core
{
    public class CbcTestDesign
    {
        /// <summary>
        /// Minimum time between progress reports while simulated respondents are generated.
        /// </summary>
        private const double PollingIntervalInSeconds = 1;

        private readonly TimeSpan _pollingInterval = TimeSpan.FromSeconds(PollingIntervalInSeconds);

        private readonly IAttributeTable _attributeTable;

        /// <summary>
        /// Versions are kept in the order added; simulated respondent r uses version r modulo the
        /// count.
        /// </summary>
        private readonly List<ConjointDesignVersion> _designVersions;

        public CbcTestDesign(IAttributeTable attributeTable)
        {
            _attributeTable = attributeTable;
            _designVersions = new List<ConjointDesignVersion>();
        }

        /// <summary>
        /// Nothing is validated here; a task whose attribute count differs from the table makes
        /// ComputeFrequencies throw later.
        /// </summary>
        public void AddDesignVersion(ConjointDesignVersion version)
        {
            _designVersions.Add(version);
        }

        /// <summary>
        /// Returns Success whenever it finishes; failures surface as exceptions rather than a
        /// failed result, and cancellation throws OperationCanceledException.
        /// </summary>
        public async Task<OperationResult<CbcTestDesignResultsModel>> RunDesignTestAsync(bool showLegacyEfficiencies, bool runSimulatedData, CbcTestDesignSimulatedDataSettings simulatedDataSettings, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            progress?.Report(new ProgressUpdate(double.NaN, "Computing efficiencies..."));

            // Yields once, so the progress message can go out, and the synchronous work that
            // follows runs off the caller's context because of ConfigureAwait(false).
            await Task.Delay(1, cancellationToken).ConfigureAwait(false);

            // Average throws InvalidOperationException when no versions were added, or when a
            // version has no tasks. ConceptsPerTask is the mean of per-version mean concept
            // counts, truncated. Example: versions averaging 3 and 4 concepts give (int)3.5 = 3.
            var resultsModel = new CbcTestDesignResultsModel
            {
                VersionCount = _designVersions.Count,
                TotalTasks = _designVersions.Sum(v => v.TaskCount),
                ConceptsPerTask = (int)_designVersions.Average(v => v.Average(t => t.ConceptCount)),
                AttributeCount = _attributeTable.Count
            };

            cancellationToken.ThrowIfCancellationRequested();

            var frequencyData = ComputeFrequencies();
            var oneWayFrequencies = frequencyData.oneWayFrequencies;
            var twoWayFrequencies = frequencyData.twoWayFrequencies;
            resultsModel.OneWayFrequencies = oneWayFrequencies;
            resultsModel.TwoWayFrequencies = twoWayFrequencies;

            if (showLegacyEfficiencies)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var legacyEfficiencyData = ComputeLegacyEfficiencies();
                var legacyIllConditioned = legacyEfficiencyData.isIllConditioned;
                var legacyEfficiencies = legacyEfficiencyData.efficiencies;

                resultsModel.IsLegacyIllConditioned = legacyIllConditioned;
                resultsModel.LegacyEfficiencies = legacyEfficiencies;
            }

            if (runSimulatedData)
            {
                cancellationToken.ThrowIfCancellationRequested();
                resultsModel.LogitResults = await SimulateDataAsync(simulatedDataSettings, progress, cancellationToken).ConfigureAwait(false);
            }

            return new OperationResult<CbcTestDesignResultsModel>(OperationResultStatus.Success, null, resultsModel);
        }

        /// <summary>
        /// Every (attribute, level) key and every ordered pair of them is seeded with zero. Unused
        /// levels therefore report 0, and a level code beyond the table raises
        /// KeyNotFoundException.
        /// </summary>
        private (Dictionary<(int attribute, int level), int> oneWayFrequencies, Dictionary<(int attribute1, int level1, int attribute2, int level2), int> twoWayFrequencies) ComputeFrequencies()
        {
            var oneWayFrequencies = new Dictionary<(int attribute, int level), int>();
            for (var a = 0; a < _attributeTable.Count; a++)
            {
                for (var l = 0; l < _attributeTable[a].Count; l++)
                {
                    oneWayFrequencies[(a, l)] = 0;
                }
            }

            var twoWayFrequencies = new Dictionary<(int attribute1, int level1, int attribute2, int level2), int>();
            for (var a1 = 0; a1 < _attributeTable.Count; a1++)
            {
                for (var l1 = 0; l1 < _attributeTable[a1].Count; l1++)
                {
                    for (var a2 = 0; a2 < _attributeTable.Count; a2++)
                    {
                        for (var l2 = 0; l2 < _attributeTable[a2].Count; l2++)
                        {
                            // Pairs are ordered and include pairs within one attribute, so
                            // (a,l,b,m) and (b,m,a,l) both count, and (a,l,a,l) equals the one-way
                            // count.
                            twoWayFrequencies[(a1, l1, a2, l2)] = 0;
                        }
                    }
                }
            }

            try
            {
                foreach (var version in _designVersions)
                {
                    foreach (var task in version)
                    {
                        // Checked before the concept loops, which index each concept by the
                        // table's attribute count.
                        if (task.AttributeCount != _attributeTable.Count)
                            throw new Exception("The task attribute count does not match the attribute table");

                        for (int c = 0; c < task.ConceptCount; c++)
                        {
                            for (int a = 0; a < task.AttributeCount; a++)
                            {
                                // Level codes are 1-based, and a code of 0 or less is skipped.
                                // Example: code 3 on attribute 1 increments key (1, 2).
                                int l = Convert.ToInt32(task[c][a]);
                                if (l > 0)
                                    oneWayFrequencies[(a, l - 1)]++;
                            }

                            for (int a1 = 0; a1 < _attributeTable.Count; a1++)
                            {
                                int l1 = Convert.ToInt32(task[c][a1]);
                                if (l1 > 0)
                                {
                                    for (int a2 = 0; a2 < _attributeTable.Count; a2++)
                                    {
                                        int l2 = Convert.ToInt32(task[c][a2]);
                                        if (l2 > 0)
                                        {
                                            twoWayFrequencies[(a1, l1 - 1, a2, l2 - 1)]++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (KeyNotFoundException e)
            {
                // A lookup miss can only come from a level code above the attribute's level count,
                // since every valid key was seeded.
                throw new Exception("One of the Concepts in your Design contained a Level that is not present in the AttributeList.  You must regenerate your Design before Testing can proceed.", e);
            }

            return (oneWayFrequencies, twoWayFrequencies);
        }

        /// <summary>
        /// Accumulates an information matrix from concept codes centered within each task and adds
        /// to its diagonal until the determinant is large enough. It then derives an ideal variance
        /// per column from the matrix, inverts it, and compares each level's actual standard error
        /// with the ideal one.
        /// </summary>
        private (bool isIllConditioned, Dictionary<(int attribute, int level), CbcTestDesignLevelEfficiencyInfo> efficiencies) ComputeLegacyEfficiencies()
        {
            var codingMethods = new Dictionary<AttributeCodingMethod, VariableCodingMethod>
            {
                [AttributeCodingMethod.PartWorth] = VariableCodingMethod.CategoricalEffects
            };
            var cc = new ConceptCoder(new AttributeModel(_attributeTable), codingMethods, 0);

            var levelCount = _attributeTable.Sum(a => a.Count);
            // columnsCount assumes the coder emits one column per level except one per attribute.
            // Example: attributes with 3 and 4 levels give 7 - 2 = 5 columns.
            var columnsCount = levelCount - _attributeTable.Count;

            // twoLevelsOrMore stays true only when no task has more than one concept; it selects
            // the ideal-variance formula below.
            var twoLevelsOrMore = true;
            var x = MatrixExtensions.AllocateMatrix<double>(columnsCount);
            MatrixExtensions.InitializeIdentity(x, 1e-10d);
            foreach (var version in _designVersions)
            {
                foreach (var task in version)
                {
                    var totalSum = new double[columnsCount];
                    var dm = MatrixExtensions.AllocateMatrix<double>(task.ConceptCount, columnsCount);
                    for (var concept = 0; concept < task.ConceptCount; concept++)
                    {
                        var taskSum = cc.CodeValues(task[concept], false).ToArray();
                        for (var i = 0; i < columnsCount; i++)
                        {
                            totalSum[i] += taskSum[i];
                            dm[concept][i] += taskSum[i];
                        }
                    }

                    // With several concepts, each column is centered on the task mean, so only
                    // differences between concepts add to x; a single-concept task keeps its raw
                    // codes.
                    if (task.ConceptCount > 1)
                    {
                        twoLevelsOrMore = false;
                        totalSum = totalSum.Select(value => value / task.ConceptCount).ToArray();

                        for (var concept = 0; concept < task.ConceptCount; concept++)
                        {
                            for (var i = 0; i < columnsCount; i++)
                            {
                                dm[concept][i] -= totalSum[i];
                            }
                        }
                    }

                    // Adds dm transposed times dm for this task to x, summing over all tasks of
                    // all versions.
                    for (var i = 0; i < columnsCount; i++)
                    {
                        for (var j = 0; j < columnsCount; j++)
                        {
                            for (var concept = 0; concept < task.ConceptCount; concept++)
                            {
                                x[i][j] += dm[concept][i] * dm[concept][j];
                            }
                        }
                    }
                }
            }

            var xInit = false;
            // Adds 0.001 to every diagonal entry until the determinant reaches 0.00001; xInit
            // records that this happened and is returned as the ill-conditioned flag.
            while (LinearAlgebra.Determinant(x) < 0.00001)
            {
                xInit = true;
                for (var i = 0; i < columnsCount; i++)
                {
                    x[i][i] += 0.001;
                }
            }

            // tr gets one ideal variance per coded column, built from the attribute's diagonal
            // block of x before inversion; i is the first column of the current attribute and
            // advances by lo.
            var tr = new double[columnsCount];
            {
                var i = 0;
                for (var j = 0; j < _attributeTable.Count; j++)
                {
                    var lo = _attributeTable[j].Count - 1;
                    var s = 0.0;
                    for (var k = 0; k < lo; k++)
                    {
                        s += x[k + i][k + i];
                    }

                    // With multi-concept tasks, s is the block's diagonal plus the sum of the
                    // whole block, divided by lo + 1; otherwise it is twice the mean diagonal.
                    // Example: lo = 2, diagonal 4 and 6, off-diagonals -2 gives s = (10 + 6) / 3 =
                    // 5.333, so tr = 2 / 5.333 * 2 / 3 = 0.25.
                    if (!twoLevelsOrMore)
                    {
                        var sr = 0.0;
                        for (var ii = 0; ii < lo; ii++)
                        {
                            for (var jj = 0; jj < lo; jj++)
                            {
                                sr += x[ii + i][jj + i];
                            }
                        }
                        s += sr;
                        s /= lo + 1;
                    }
                    else
                    {
                        s /= lo;
                        s *= 2;
                    }

                    for (var k = 0; k < lo; k++)
                    {
                        tr[k + i] = 2 / s;
                        tr[k + i] *= lo;
                        tr[k + i] /= lo + 1;
                    }
                    i += lo;
                }
                // From here on, x holds the inverse, and its diagonal entries give each column's
                // variance.
                x = LinearAlgebra.Inverse(x);

                var efficiencies = new Dictionary<(int attribute, int level), CbcTestDesignLevelEfficiencyInfo>();

                {
                    var l = 0;
                    for (var j = 0; j < _attributeTable.Count; j++)
                    {
                        // The first level of each attribute has no coded column and gets
                        // double.Epsilon for all three values.
                        efficiencies[(j, 0)] = new CbcTestDesignLevelEfficiencyInfo(double.Epsilon, double.Epsilon, double.Epsilon);
                        for (var k = 1; k < _attributeTable[j].Count; k++)
                        {
                            // l walks the columns in the same order as tr. The standard error is
                            // the square root of the inverse's diagonal, the ideal error is the
                            // square root of tr, and efficiency is tr divided by that diagonal.
                            // Example: tr 0.25 and x[l][l] 0.5 give 0.707, 0.5 and 0.5.
                            efficiencies[(j, k)] = new CbcTestDesignLevelEfficiencyInfo(Math.Sqrt(x[l][l]), Math.Sqrt(tr[l]), tr[l] / x[l][l]);
                            l++;
                        }
                    }
                    return (xInit, efficiencies);
                }
            }
        }

        /// <summary>
        /// Writes the requested number of simulated respondents through the data provider, cycling
        /// through the design versions, then estimates a logit model from the written data.
        /// </summary>
        private async Task<ICbcLatentClassResults> SimulateDataAsync(CbcTestDesignSimulatedDataSettings settings, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            // Only level and attribute counts decide here; label and value differences are ignored
            // because the mismatch lists are discarded.
            if (!_attributeTable.AreCompatible(settings.AttributeModel))
                throw new Exception("The attribute model for the simulated data is not compatible.");

            var provider = new CbcTestDesignLCDataProvider(settings.NoneOption, settings.AttributeModel);

            try
            {
                var responseType = settings.IsConstantSum ? CbcChoiceTaskResponseType.PerConcept : CbcChoiceTaskResponseType.PerTask;
                // Seed 1 makes the dual-response draws repeat from run to run.
                var random = new Random(1);

                using (var respondentWriter = provider.GetWriter())
                {
                    var lastPollingTime = DateTime.Now;
                    for (var r = 0; r < settings.SimulatedRespondentCount; r++)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        // Reports progress and yields at most about once per polling interval,
                        // rather than once per respondent.
                        if (DateTime.Now - lastPollingTime > _pollingInterval)
                        {
                            progress?.Report(new ProgressUpdate(r, 0, settings.SimulatedRespondentCount,$"Generating simulated respondent {r + 1} of {settings.SimulatedRespondentCount}..."));
                            await Task.Delay(1, cancellationToken).ConfigureAwait(false);

                            lastPollingTime = DateTime.Now;
                        }

                        var version = _designVersions[r % _designVersions.Count];

                        var respondent = new CbcRespondent { ID = r.ToString() };
                        foreach (var task in version)
                        {
                            var taskConceptCount = task.ConceptCount;
                            // A present None option adds an extra concept row that the copy loop
                            // below does not fill, plus an extra response slot.
                            if (settings.NoneOption == CbcChoiceTaskNoneOption.Present)
                                taskConceptCount++;
                            var myTask = new CbcChoiceTask()
                            {
                                Concepts = MatrixExtensions.AllocateMatrix<double>(taskConceptCount, task.AttributeCount)
                            };
                            for (var concept = 0; concept < task.ConceptCount; concept++)
                            {
                                for (var attribute = 0; attribute < task.AttributeCount; attribute++)
                                {
                                    myTask[concept][attribute] = task[concept][attribute];
                                }
                            }

                            myTask.Responses = new double[taskConceptCount];
                            // Every response slot, including any None row, is set to 1.
                            MatrixExtensions.Initialize(myTask.Responses, 1);

                            if (settings.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
                            {
                                // NextDouble lies in [0, 1), so WouldChoose occurs with
                                // probability about 1 - NonePercentage. Example: 0.2 gives roughly
                                // 80% WouldChoose.
                                myTask.DualResponseChoice = random.NextDouble() > settings.NonePercentage ? CbcDualNoneResponse.WouldChoose : CbcDualNoneResponse.WouldNotChoose;
                            }

                            respondent.AddTask(myTask);
                        }

                        var buildResp = respondent.ToBuildResp(settings.AttributeModel, null, responseType, settings.NoneOption);
                        respondentWriter.Add(buildResp);
                    }

                    // The writer is closed before the logit reads its data from the provider.
                    respondentWriter.Close();
                }

                progress?.Report(new ProgressUpdate(double.NaN, "Computing standard errors..."));
                await Task.Delay(1, cancellationToken).ConfigureAwait(false);

                var lc = new CbcTestDesignLogit(provider, new CbcTestDesignLCSettings(settings.NonePercentage));
                return lc.Estimate().Model;
            }
            finally
            {
                // Runs whether estimation succeeds or throws.
                provider?.Dispose();
            }
        }
    }
}
