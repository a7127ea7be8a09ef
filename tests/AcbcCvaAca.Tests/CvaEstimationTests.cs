/*
 * Tests for CVA estimation and build files. BuildFile writes ratings made from the Truth
 * part-worths plus noise, and the tests hand that file to OLS or monotone regression, or read it
 * back with the reader. AssertLevelOrder then checks that the estimated utilities keep the true
 * level order. Other tests check a level-order constraint, an engine-settings section patched onto
 * the file, and the coding of a paired task. Every file made is deleted in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Analysis.Build.Cva.Legacy;
using BRASATEC.Analysis.Cva.Constraints;
using BRASATEC.Analysis.Cva.MonotoneRegression;
using BRASATEC.Analysis.Cva.Ols.Abstractions;
using BRASATEC.Analysis.Cva.Ols.Core;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace AcbcCvaAca.Tests
{
    public class CvaEstimationTests
    {
        /// <summary>
        /// Settings for OLS that carry only a constraint list, empty unless a test fills it.
        /// </summary>
        private class OlsSettings : ICvaOlsSettings
        {
            public IList<CvaConstraint> Constraints { get; set; } = new List<CvaConstraint>();
        }

        /// <summary>
        /// Fixed monotone-regression settings: linear fit, five replications and seed 1, so results
        /// repeat across runs.
        /// </summary>
        private class MonotoneSettings : ICvaMonotoneRegressionSettings
        {
            public IList<CvaConstraint> Constraints { get; set; } = new List<CvaConstraint>();
            public bool UseQuadraticFit => false;
            public int ReplicationCount => 5;
            public int IterationCount => 1000;
            public int StepCount => 100;
            public int RandomSeed => 1;
        }

        // Ratings on a 1..9 scale from known part-worths, one rating per profile of the full 3 x 3 design, twice.
        private static readonly double[][] Truth = { new[] { 2.0, 0.0, -2.0 }, new[] { -1.0, 0.0, 1.0 } };

        /// <summary>
        /// Each respondent gets 18 single-concept tasks: the full 3 x 3 design twice, with
        /// one-based levels. Each rating is Math.Round(5 + part-worths + noise), with noise in
        /// [-0.5, 0.5). For example, a = 0 and b = 2 gives 5 + 2 + 1 = 8, and noise keeps it in
        /// [7.5, 8.5), which rounds to 8. All ratings stay between 2 and 8, inside the 1 to 9 range
        /// given to the writer.
        /// </summary>
        private static string BuildFile(AttributeModel model, int respondentCount, VariableCodingMethod coding = VariableCodingMethod.CategoricalDummyFirstOmitted)
        {
            // A fixed seed means every call writes the same ratings.
            var random = new Random(2);
            var path = Path.GetTempFileName();
            using (var writer = new CvaBuildFileWriter(path, model, coding, CvaResponseCoding.None, 1, 9, null))
            {
                for (int r = 0; r < respondentCount; r++)
                {
                    var tasks = new List<CvaTask>();
                    for (int rep = 0; rep < 2; rep++)
                        for (int a = 0; a < 3; a++)
                            for (int b = 0; b < 3; b++)
                                tasks.Add(new CvaTask { Concepts = new[] { new double[] { a + 1, b + 1 } }, Response = Math.Round(5 + Truth[0][a] + Truth[1][b] + random.NextDouble() - 0.5) });
                    var result = writer.AddRespondent(new CvaRespondent { ID = (r + 1).ToString(), Tasks = tasks.ToArray() }, 1.0);
                    Assert.True(result.Status == OperationResultStatus.Success, result.Message);
                }
                // EndBuild reports how many respondents were written, and that count must match
                // the number added.
                Assert.Equal(OperationResultStatus.Success, writer.EndBuild(out var respondents, out _).Status);
                Assert.Equal(respondentCount, respondents);
            }
            return path;
        }

        /// <summary>
        /// Utilities 0 to 2 belong to the first attribute and 3 to 5 to the second. The first
        /// attribute's truth falls with its level and the second's rises, so strict inequalities
        /// check both orders for each respondent.
        /// </summary>
        private static void AssertLevelOrder(IConjointUtilityProvider provider)
        {
            foreach (var id in provider.GetRespondentIdsAsync(CancellationToken.None).Result)
            {
                var u = provider.GetUtilitiesAsync(id, CancellationToken.None).Result.Utilities;
                Assert.True(u[0] > u[1] && u[1] > u[2] && u[3] < u[4] && u[4] < u[5], string.Join(", ", u));
            }
        }

        [Fact]
        public void OlsRecoversTheOrderOfKnownUtilities()
        {
            var path = BuildFile(new AttributeModel(new[] { 3, 3 }), 3);
            try
            {
                var result = new CvaOls(path, new OlsSettings()).Estimate(null, CancellationToken.None);
                Assert.True(result.Status == OperationResultStatus.Success, result.Message);
                Assert.Equal(3, result.Model.Utilities.RespondentCount);
                AssertLevelOrder(result.Model.Utilities);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MonotoneRegressionRecoversTheOrderOfKnownUtilities()
        {
            // Monotone regression reads the level of each attribute, so its build file is not dummy coded.
            var path = BuildFile(new AttributeModel(new[] { 3, 3 }), 3, VariableCodingMethod.None);
            try
            {
                var result = new CvaMonotoneRegression(path, new MonotoneSettings()).Estimate(null, CancellationToken.None);
                Assert.True(result.Status == OperationResultStatus.Success, result.Message);
                AssertLevelOrder(result.Model.Utilities);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void OlsWithAConstraintKeepsTheConstrainedLevelsInOrder()
        {
            // The data say level 1 beats level 2 of the first attribute; the constraint says level 2 is at least as good.
            var path = BuildFile(new AttributeModel(new[] { 3, 3 }), 1);
            try
            {
                // Attribute and levels are zero-based here. The assertion below expects u[1] to be
                // at least u[0], so Level1 is the level held at least as good as Level2.
                var settings = new OlsSettings { Constraints = { new CvaConstraint { Attribute = 0, Level1 = 1, Level2 = 0 } } };
                var result = new CvaOls(path, settings).Estimate(null, CancellationToken.None);
                Assert.True(result.Status == OperationResultStatus.Success, result.Message);
                var u = result.Model.Utilities.GetUtilitiesAsync("1", CancellationToken.None).Result.Utilities;
                // The 1e-9 slack lets the constraint hold with equality under rounding.
                Assert.True(u[1] >= u[0] - 1e-9, string.Join(", ", u));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void BuildFileReadsBackItsModelAndTasks()
        {
            var path = BuildFile(new AttributeModel(new[] { 3, 3 }), 2);
            try
            {
                using (var reader = new CvaBuildFileReader(path))
                {
                    Assert.Equal(new[] { 3, 3 }, reader.AttributeModel.Select(a => a.Count));
                    // The reader returns the coding given to the writer.
                    Assert.Equal(VariableCodingMethod.CategoricalDummyFirstOmitted, reader.VariableCoding);
                    Assert.Equal(CvaResponseCoding.None, reader.ResponseCoding);
                    Assert.Equal(2, reader.RespondentCount);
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
            var path = BuildFile(new AttributeModel(new[] { 3, 3 }), 1);
            try
            {
                // An engine section appended at the end of the file, after the respondent data.
                var section = Encoding.ASCII.GetBytes("ENGNDATA").Concat(BitConverter.GetBytes(3)).Concat(new byte[] { 7, 8, 9 }).ToArray();
                using (var stream = new FileStream(path, FileMode.Open))
                {
                    // Taken before the append, so the offset points at the new section's first
                    // byte.
                    var offset = BitConverter.GetBytes((uint)stream.Length);
                    stream.Seek(0, SeekOrigin.End);
                    stream.Write(section, 0, section.Length);
                    // The offset goes into bytes 20 to 23 of the header, where the reader is
                    // expected to look for the engine section.
                    stream.Seek(20, SeekOrigin.Begin);
                    stream.Write(offset, 0, 4);
                }
                using (var reader = new CvaBuildFileReader(path))
                    Assert.Equal(section, reader.EngineSettings);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PairedTaskCodesEqualLevelsAsZero()
        {
            // Both concepts show level 2 of the first attribute; the second attribute goes from level 1 to level 3.
            var path = Path.GetTempFileName();
            try
            {
                using (var writer = new CvaBuildFileWriter(path, new AttributeModel(new[] { 3, 3 }), VariableCodingMethod.CategoricalDummyFirstOmitted, CvaResponseCoding.None, 1, 9, null))
                {
                    // One task with two concepts and a rating of 7.
                    var task = new CvaTask { Concepts = new[] { new double[] { 2, 1 }, new double[] { 2, 3 } }, Response = 7 };
                    Assert.Equal(OperationResultStatus.Success, writer.AddRespondent(new CvaRespondent { ID = "1", Tasks = new[] { task } }, 1.0).Status);
                    Assert.Equal(OperationResultStatus.Success, writer.EndBuild(out _, out _).Status);
                }
                using (var reader = new CvaBuildFileReader(path))
                    Assert.Equal(new[] { 0.0, 0.0, 0.0, 1.0, 1.0 }, reader.GetRespondent(0).Tasks[0].X[0]);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
