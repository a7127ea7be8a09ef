/*
 * Tests for the ACBC side. Build files are written from simulated respondents and read back, and
 * an engine-settings section is patched onto a finished file. The interaction search is run with
 * and without given utilities, and the none-threshold calibration is checked. Respondents are
 * coded to the legacy data and choice file writers, including how rejected respondents leave the
 * output. Each test that makes a file deletes it in a finally block, so a failed assertion still
 * removes it. The seeded Random instances keep every simulated data set the same from run to run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Acbc.InteractionSearch.Core;
using BRASATEC.Analysis.Acbc.UtilityCalibration;
using BRASATEC.Analysis.Build.Acbc.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Files.Writers.Acbc.LegacyCho;
using BRASATEC.Files.Writers.Acbc.LegacyData;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace AcbcCvaAca.Tests
{
    public class AcbcFileAndSearchTests
    {
        [Fact]
        public void BuildFileReadsBackItsModelAndRespondents()
        {
            var model = new AttributeModel(new[] { 3, 2 }, codings: new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear });
            // Three respondents with four tasks each; the assertions below on NumRespondents and
            // Tasks.Length depend on these two counts.
            var respondents = AcbcData.Simulate(model, new[] { new[] { 1.0, 0.0, -1.0 }, new[] { 0.0, 0.5 } }, 3, 4, new Random(1));
            var path = AcbcData.WriteBuildFile(model, respondents, AcbcEstimationMethod.HierarchicalBayes);
            try
            {
                using (var reader = AcbcBuildFileReader.Open(path))
                {
                    IAttributeModel read = new AttributeModel();
                    var omissions = new List<AcbcOmittedLevelOption>();
                    bool screener = false;
                    int summed = -1;
                    // The locals are passed by ref and filled by the reader; the assertions read
                    // only what the reader put into them.
                    reader.ReadProjectData(ref read, ref omissions, ref screener, ref summed);

                    Assert.Equal(new[] { 3, 2 }, read.Select(a => a.Count));
                    Assert.Equal(new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear }, new[] { read.AttributeCodingMethods[0], read.AttributeCodingMethods[1] });
                    Assert.All(omissions, o => Assert.Equal(AcbcOmittedLevelOption.NoLevelsOmitted, o));
                    // One omission entry per attribute, so two for this model.
                    Assert.Equal(2, omissions.Count);
                    Assert.Equal(3, reader.NumRespondents);

                    AcbcBuildRespondent resp = null;
                    // Index 1 is the second respondent, which the assertion expects to carry ID
                    // "2".
                    reader.GetRespondent(1, ref resp);
                    Assert.Equal("2", resp.ID);
                    Assert.Equal(4, resp.Tasks.Length);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void EngineSettingsWrittenAfterTheRespondentsAreReadBack()
        {
            var model = new AttributeModel(new[] { 3 });
            var path = AcbcData.WriteBuildFile(model, AcbcData.Simulate(model, new[] { new[] { 1.0, 0.0, -1.0 } }, 2, 2, new Random(1)), AcbcEstimationMethod.HierarchicalBayes);
            try
            {
                // An engine section appended at the end of the file, after the respondent data.
                var section = Encoding.ASCII.GetBytes("ENGNDATA").Concat(BitConverter.GetBytes(3)).Concat(new byte[] { 7, 8, 9 }).ToArray();
                using (var stream = new FileStream(path, FileMode.Open))
                {
                    // The length is taken before the append, so it is the byte offset where the
                    // new section starts.
                    var offset = BitConverter.GetBytes((uint)stream.Length);
                    stream.Seek(0, SeekOrigin.End);
                    stream.Write(section, 0, section.Length);
                    // Bytes 20 to 23 of the header receive that offset; the reader is expected to
                    // find the section through it and hand back the whole section, tag and length
                    // included.
                    stream.Seek(20, SeekOrigin.Begin);
                    stream.Write(offset, 0, 4);
                }
                using (var reader = AcbcBuildFileReader.Open(path))
                    Assert.Equal(section, reader.EngineSettings);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void InteractionSearchFitsTheMainEffectsAndEachPair()
        {
            var model = new AttributeModel(new[] { 3, 3 });
            var respondents = AcbcData.Simulate(model, new[] { new[] { 1.0, 0.0, -1.0 }, new[] { -0.8, 0.0, 0.8 } }, 60, 12, new Random(7));
            // Each attribute gets NoLevelsOmitted. The null in the utilities slot means no given
            // utilities; the last test passes a FixedUtilities there instead.
            var search = new AcbcInteractionSearch(respondents, model, model.Select(a => AcbcOmittedLevelOption.NoLevelsOmitted).ToList(), -1, null, 0.95);

            // Result blocks on the task, so the test stays synchronous.
            var result = search.SearchAsync(null, CancellationToken.None).Result;

            Assert.True(result.Status == OperationResultStatus.Success, result.Message);
            // Two attributes make exactly one pair, so two reports are expected: the main effects
            // and that pair.
            Assert.True(result.Model.Reports.Length == 2, string.Join("|", result.Model.Reports.Select(r => r?.Title + ":" + r?.LogLikelihood)));
            // The pair model nests the main effects, so it fits at least as well.
            Assert.True(result.Model.Reports[1].LogLikelihood >= result.Model.Reports[0].LogLikelihood - 1e-6, string.Join("|", result.Model.Reports.Select(r => r.Title + ":" + r.LogLikelihood + ":" + r.ParameterCount)));
        }

        [Fact]
        public void InteractionSearchBaselineDropsEveryGivenInteraction()
        {
            var model = new AttributeModel(new[] { 2, 2, 2 });
            // The interactions are set on the model on purpose: the baseline report is expected to
            // leave them out and fit main effects only.
            model.Interactions.Add(new AttributeInteraction(0, 1));
            model.Interactions.Add(new AttributeInteraction(1, 2));
            var respondents = AcbcData.Simulate(model, new[] { new[] { 0.5, -0.5 }, new[] { -0.5, 0.5 }, new[] { 0.3, -0.3 } }, 30, 8, new Random(3));
            var search = new AcbcInteractionSearch(respondents, model, model.Select(a => AcbcOmittedLevelOption.NoLevelsOmitted).ToList(), -1, null, 0.95);

            // Three attributes give three pairs, each reported after the baseline at index 0.
            var reports = search.SearchAsync(null, CancellationToken.None).Result.Model.Reports;

            // Each pair of two-level attributes adds one column to the main effects.
            Assert.All(reports.Skip(1), r => Assert.Equal(reports[0].ParameterCount + 1, r.ParameterCount));
        }

        [Fact]
        public void InteractionSearchWithGivenUtilitiesScoresAPiecewiseAttributeAsItsLevelUtilities()
        {
            // The first attribute's utilities, 2, 1 and 0, are evenly spaced, which is what lets
            // piecewise coding match part-worths below.
            var truth = new[] { new[] { 2.0, 1.0, 0.0 }, new[] { -0.8, 0.0, 0.8 } };
            var respondents = AcbcData.Simulate(new AttributeModel(new[] { 3, 3 }), truth, 30, 8, new Random(5));
            // Builds a model whose first attribute uses the given coding, runs the search with the
            // true utilities fixed, and returns the log-likelihood of report 0, the main effects.
            double MainEffectsLogLikelihood(AttributeCodingMethod coding)
            {
                var model = new AttributeModel(new[] { 3, 3 }, codings: new[] { coding, AttributeCodingMethod.PartWorth });
                // The six utilities are flattened in attribute order: three for the first
                // attribute, then three for the second.
                var search = new AcbcInteractionSearch(respondents, model, model.Select(a => AcbcOmittedLevelOption.NoLevelsOmitted).ToList(), -1, new FixedUtilities(truth.SelectMany(u => u).ToArray()), 0.95);
                return search.SearchAsync(null, CancellationToken.None).Result.Model.Reports[0].LogLikelihood;
            }

            // Evenly spaced piecewise levels with the same level utilities give each concept the
            // same utility as part-worths do, so the fixed main-effects column fits alike.
            Assert.Equal(MainEffectsLogLikelihood(AttributeCodingMethod.PartWorth), MainEffectsLogLikelihood(AttributeCodingMethod.Piecewise), 6);
        }

        /// <summary>
        /// Gives the same utility array for any ID it is asked about. It lists no IDs and reports a
        /// respondent count of zero, so only its per-ID lookup carries data.
        /// </summary>
        private class FixedUtilities : IUtilityProvider
        {
            private readonly double[] _utilities;
            public FixedUtilities(double[] utilities) => _utilities = utilities;
            public UtilityType UtilityType => default(UtilityType);
            public int RespondentCount => 0;
            public int UtilityCount => _utilities.Length;
            public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken) => Task.FromResult(Enumerable.Empty<string>());
            public Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken) => Task.FromResult(new UtilityRecord { ID = id, Utilities = _utilities });
        }

        [Fact]
        public void CalibrationFindsTheUtilityAtTheNoneThreshold()
        {
            // The ratings are exactly 2u + 1 for utilities 1 to 4, so the correlation is 1. A
            // rating of 6 solves 2u + 1 = 6 at u = 2.5.
            var (threshold, correlation) = AcbcUtilityCalibrate.Calibrate(new[] { 1.0, 2.0, 3.0, 4.0 }, new[] { 3.0, 5.0, 7.0, 9.0 }, 6.0);

            Assert.Equal(2.5, threshold, 6);
            Assert.Equal(1.0, correlation, 6);
        }

        [Fact]
        public void CalibrationWithOneRatingPutsTheThresholdPastEveryUtility()
        {
            // Both ratings are 3, so rating does not vary with utility and no utility maps onto 6.
            // The expected threshold of 3.0 lies above both utilities, 1 and 2.
            var (threshold, _) = AcbcUtilityCalibrate.Calibrate(new[] { 1.0, 2.0 }, new[] { 3.0, 3.0 }, 6.0);

            Assert.Equal(3.0, threshold);
        }

        [Fact]
        public void DataFileWriterWritesProjectDataAndTheChosenConcept()
        {
            var model = new AttributeModel(new[] { 2, 2 });
            // Four included-level flags, one for each level of the two two-level attributes.
            var resp = new AcbcRespondent { ID = "7", IncludedLevels = new[] { true, true, true, true } };
            // The responses 0 and 1 mark the second concept as chosen.
            resp.AddTask(new AcbcTask { Type = AcbcTaskType.Standard, Concepts = new[] { new[] { 1.0, 2.0 }, new[] { 2.0, 1.0 } }, Responses = new[] { 0.0, 1.0 } });
            var path = Path.GetTempFileName();
            try
            {
                using (var writer = new AcbcDataFileWriter(path, model, new[] { AcbcOmittedLevelOption.NoLevelsOmitted, AcbcOmittedLevelOption.WorstLevelsOmitted }, -1))
                {
                    Assert.True(writer.AddRespondent(resp, out var message), message);
                    // A respondent with no levels and no tasks is refused, and the writer keeps
                    // going.
                    Assert.False(writer.AddRespondent(new AcbcRespondent { ID = "8" }, out message));
                }
                // Lines starting with "#" are dropped, so only the data lines are compared.
                var lines = File.ReadAllLines(path).Where(l => !l.StartsWith("#")).ToList();

                Assert.Equal("[ProjData]", lines[0]);
                // The nine lines after the header are pinned exactly; any change to what the
                // writer puts in the project section fails here.
                Assert.Equal(new[] { "2", "2", "2", "1", "1", "0", "0", "0", "2" }, lines.Skip(1).Take(9));
                Assert.Contains("[RespData]", lines);
                // The file ends with the chosen concept; the second concept was chosen, and the
                // expected value is "2".
                Assert.Equal("2", lines.Last());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DataFileWriterLeavesNoTraceOfRejectedRespondents()
        {
            var model = new AttributeModel(new[] { 2, 2 });
            // Only two included-level flags for a model with four levels, so this respondent must
            // be refused.
            var shortLevels = new AcbcRespondent { ID = "6", IncludedLevels = new[] { true, true } };
            shortLevels.AddTask(new AcbcTask { Type = AcbcTaskType.Standard, Concepts = new[] { new[] { 1.0, 2.0 }, new[] { 2.0, 1.0 } }, Responses = new[] { 0.0, 1.0 } });
            var resp = new AcbcRespondent { ID = "7", IncludedLevels = new[] { true, true, true, true } };
            resp.AddTask(new AcbcTask { Type = AcbcTaskType.Standard, Concepts = new[] { new[] { 1.0, 2.0 }, new[] { 2.0, 1.0 } }, Responses = new[] { 0.0, 1.0 } });
            var path = Path.GetTempFileName();
            try
            {
                using (var writer = new AcbcDataFileWriter(path, model, new[] { AcbcOmittedLevelOption.NoLevelsOmitted, AcbcOmittedLevelOption.NoLevelsOmitted }, -1))
                {
                    Assert.False(writer.AddRespondent(new AcbcRespondent { ID = "5" }, out var message));
                    Assert.False(writer.AddRespondent(shortLevels, out message));
                    Assert.True(writer.AddRespondent(resp, out message), message);
                }
                var lines = File.ReadAllLines(path).Where(l => !l.StartsWith("#")).ToList();

                // One section header, followed straight by the written respondent's record.
                Assert.Single(lines.Where(l => l == "[RespData]"));
                // The line straight after the header is respondent 7's record. So neither refused
                // respondent wrote anything, not even before the section header.
                Assert.Equal("7 4 1 2", lines[lines.IndexOf("[RespData]") + 1]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ChoiceFileWriterWritesEachRespondentsTasks()
        {
            var model = new AttributeModel(new[] { 2, 2 });
            var resp = new AcbcRespondent { ID = "7", IncludedLevels = new[] { true, true, true, true } };
            resp.AddTask(new AcbcTask { Type = AcbcTaskType.Standard, Concepts = new[] { new[] { 1.0, 2.0 }, new[] { 2.0, 1.0 } }, Responses = new[] { 0.0, 1.0 } });
            var path = Path.GetTempFileName();
            try
            {
                int respondentsBuilt = 0, tasks = 0;
                string results = "";
                using (var writer = new AcbcLegacyChoiceFileWriter(path, model, new[] { AcbcOmittedLevelOption.NoLevelsOmitted, AcbcOmittedLevelOption.NoLevelsOmitted }, -1, 1.0, new int[0], 1.0, false))
                {
                    Assert.True(writer.AddRespondent(resp, ref results), results);
                    // GetReport fills the counts and the results text through its ref parameters.
                    writer.GetReport(ref respondentsBuilt, ref tasks, ref results);
                }

                Assert.Equal(1, respondentsBuilt);
                Assert.True(tasks > 0);
                // Each respondent's output starts with its ID; this respondent's is "7".
                Assert.StartsWith("7", File.ReadAllLines(path)[0].Trim());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ChoiceFileWriterLeavesNoPartOfARespondentThatFails()
        {
            var model = new AttributeModel(new[] { 2, 2 });
            var good = new AcbcRespondent { ID = "7", IncludedLevels = new[] { true, true, true, true } };
            good.AddTask(new AcbcTask { Type = AcbcTaskType.Standard, Concepts = new[] { new[] { 1.0, 2.0 }, new[] { 2.0, 1.0 } }, Responses = new[] { 0.0, 1.0 } });
            var bad = new AcbcRespondent { ID = "8", IncludedLevels = new[] { true, true, true, true } };
            bad.AddTask(new AcbcTask { Type = AcbcTaskType.Standard, Concepts = new[] { new[] { 1.0, 2.0 }, new[] { 2.0, 1.0 } }, Responses = new[] { 1.0, 0.0 } });
            // This second task has one value per concept in a two-attribute model. It fails only
            // after the first, valid task of the same respondent has been coded.
            bad.AddTask(new AcbcTask { Type = AcbcTaskType.Standard, Concepts = new[] { new[] { 1.0 }, new[] { 2.0 } }, Responses = new[] { 1.0, 0.0 } });
            var path = Path.GetTempFileName();
            try
            {
                string results = "";
                using (var writer = new AcbcLegacyChoiceFileWriter(path, model, new[] { AcbcOmittedLevelOption.NoLevelsOmitted, AcbcOmittedLevelOption.NoLevelsOmitted }, -1, 1.0, new int[0], 1.0, false))
                {
                    Assert.True(writer.AddRespondent(good, ref results), results);
                    Assert.False(writer.AddRespondent(bad, ref results));
                    // Writing the good respondent again after the failure means a clean file holds
                    // the same block twice.
                    Assert.True(writer.AddRespondent(good, ref results), results);
                }

                var lines = File.ReadAllLines(path);
                // Equal halves show that no line of the failed respondent sits between the two
                // good blocks.
                Assert.Equal(lines.Take(lines.Length / 2), lines.Skip(lines.Length / 2));
                Assert.DoesNotContain(lines, l => l.StartsWith("8 "));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void BuildYourOwnConceptsOfALinearAttributeTakeTheirOwnLevelValues()
        {
            // One linear attribute whose three levels take the values 10, 20 and 30.
            var model = new AttributeModel(new[] { 3 }, levelValues: new[] { new[] { 10.0, 20.0, 30.0 } }, codings: new[] { AttributeCodingMethod.Linear });
            var resp = new AcbcRespondent { ID = "1", IncludedLevels = new[] { true, true, true } };
            // A BYO task with a single concept at level 2, answered 1.
            resp.AddTask(new AcbcTask { Type = AcbcTaskType.BYO, Concepts = new[] { new[] { 2.0 } }, Responses = new[] { 1.0 } });
            string warnings = null;

            var build = resp.ToBuildResp(model, new[] { AcbcOmittedLevelOption.NoLevelsOmitted }, VariableCodingMethod.CategoricalEffects, -1, null, 1.0, false, AcbcEstimationMethod.Logit, ref warnings);

            // The single BYO task comes out with one row for each level, each holding that level's
            // own value, rather than the one concept that was shown.
            Assert.Equal(new[] { new[] { 10.0 }, new[] { 20.0 }, new[] { 30.0 } }, build.Tasks.Single().X);
        }

        [Fact]
        public void WithoutTheScreenerParameterAScreenerConceptFacesAnAllZeroRowOfItsLength()
        {
            var model = new AttributeModel(new[] { 3 });
            var resp = new AcbcRespondent { ID = "1", IncludedLevels = new[] { true, true, true } };
            // A screener task with two concepts, where the first is accepted.
            resp.AddTask(new AcbcTask { Type = AcbcTaskType.Screener, Concepts = new[] { new[] { 1.0 }, new[] { 3.0 } }, Responses = new[] { 1.0, 0.0 } });
            string warnings = null;

            var build = resp.ToBuildResp(model, new[] { AcbcOmittedLevelOption.NoLevelsOmitted }, VariableCodingMethod.CategoricalEffects, -1, null, 1.0, false, AcbcEstimationMethod.Logit, ref warnings);

            // Without the screener parameter, each task's second row must be zeros with the same
            // length as its first row.
            Assert.All(build.Tasks, t => Assert.Equal(new double[t.X[0].Length], t.X[1]));
        }
    }
}
