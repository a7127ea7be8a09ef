/*
 * Checks the ACA chain on synthetic respondents whose answers are derived from fixed known
 * utilities. Respondents are written to a build file with AcaBuildFileWriter, read back with
 * AcaBuildFileReader and estimated with AcaOls, and one respondent is also written as a legacy ACD
 * text file. Respondent builds each respondent from Truth. BuildFile writes any number of
 * identical respondents to a temporary file whose path the caller deletes in a finally block. Each
 * assertion compares an output with values traced by hand from Truth and the prior ratings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BRASATEC.Analysis.Aca.Ols;
using BRASATEC.Analysis.Build.Aca.Legacy;
using BRASATEC.Data.Aca.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Files.Writers.Aca.LegacyAcd;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace AcbcCvaAca.Tests
{
    public class AcaTests
    {
        /// <summary>
        /// Fixed settings handed to AcaOls in the estimation test.
        /// </summary>
        private class Settings : IAcaOlsSettings
        {
            public double UnacceptableExtrapolation => 2;
        }

        /// <summary>
        /// Known utilities, one row per attribute and one value per level: the first attribute
        /// falls from level 0 to level 2 and the second rises, the order the estimation test
        /// expects back.
        /// </summary>
        private static readonly double[][] Truth = { new[] { 2.0, 0.0, -2.0 }, new[] { -1.0, 0.0, 1.0 } };

        /// <summary>
        /// Builds a two-attribute concept from zero-based level indexes, attribute 0 first.
        /// </summary>
        private static AcaAttributeLevelPair[] Concept(int level0, int level1) =>
            new[] { new AcaAttributeLevelPair { Attribute = 0, Level = level0 }, new AcaAttributeLevelPair { Attribute = 1, Level = level1 } };

        // Priors rate the levels in the order of the known utilities; pairs are answered on a 1..9
        // scale (9 = strongly prefers the right concept) from the same utilities.
        private static AcaRespondent Respondent(string id)
        {
            var pairs = new List<AcaPairTask>();
            // Every pair differs on both attributes, so there are 3 × 2 × 3 × 2 = 36 pairs.
            // Example: left (0,0) scores 2 − 1 = 1 and right (1,1) scores 0, giving 5 + 0 − 1 = 4.
            // A utility gap of ±6 would give 11 or −1, which the clamp turns into 9 or 1.
            for (int l0 = 0; l0 < 3; l0++)
                for (int r0 = 0; r0 < 3; r0++)
                    for (int l1 = 0; l1 < 3; l1++)
                        for (int r1 = 0; r1 < 3; r1++)
                            if (l0 != r0 && l1 != r1)
                                pairs.Add(new AcaPairTask
                                {
                                    LeftConcept = Concept(l0, l1), RightConcept = Concept(r0, r1),
                                    Response = Math.Max(1, Math.Min(9, 5 + Truth[0][r0] + Truth[1][r1] - Truth[0][l0] - Truth[1][l1]))
                                });
            // The prior ratings 7, 4, 1 and 1, 4, 7 follow the order of Truth, and the most and
            // least important levels point at each attribute's best and worst level; no
            // calibration tasks are given.
            return new AcaRespondent
            {
                ID = id,
                PriorInfo = new[]
                {
                    new AcaAttributePriorInfo { LevelRatings = new[] { 7.0, 4.0, 1.0 }, MostImportantLevel = 0, LeastImportantLevel = 2, Importance = 4 },
                    new AcaAttributePriorInfo { LevelRatings = new[] { 1.0, 4.0, 7.0 }, MostImportantLevel = 2, LeastImportantLevel = 0, Importance = 2 }
                },
                PairTasks = pairs.ToArray(),
                CalibrationTasks = new AcaCalibrationTask[0]
            };
        }

        private static string BuildFile(int respondentCount)
        {
            // The caller owns the returned path and must delete the file.
            var path = Path.GetTempFileName();
            using (var writer = new AcaBuildFileWriter(path, new AttributeTable(new[] { 3, 3 }), VariableCodingMethod.None, false, 1, 9, 2, null))
            {
                for (int r = 1; r <= respondentCount; r++)
                {
                    // IDs run "1", "2", ..., so the respondent at zero-based index r − 1 carries
                    // ID r.
                    var added = writer.AddRespondent(Respondent(r.ToString()));
                    Assert.True(added.Status == OperationResultStatus.Success, added.Message);
                }
                // EndBuild reports how many respondents were written, which must equal the number
                // added.
                Assert.Equal(OperationResultStatus.Success, writer.EndBuild(out var respondents, out _).Status);
                Assert.Equal(respondentCount, respondents);
            }
            return path;
        }

        [Fact]
        public void OlsRecoversTheOrderOfKnownUtilities()
        {
            var path = BuildFile(2);
            try
            {
                var result = new AcaOls(path, new Settings()).Estimate(null, CancellationToken.None);
                Assert.True(result.Status == OperationResultStatus.Success, result.Message);
                Assert.Equal(2, result.Model.Utilities.RespondentCount);
                // Index 1 is the second respondent, ID "2"; both respondents are built the same
                // way. u holds six utilities: the three levels of attribute 0, then the three of
                // attribute 1.
                result.Model.Utilities.GetUtilities(1, out var id, out _, out var u);
                Assert.Equal("2", id);
                Assert.True(u[0] > u[1] && u[1] > u[2] && u[3] < u[4] && u[4] < u[5], string.Join(", ", u));
            }
            finally
            {
                // Runs even when an assertion throws, so the temporary file is not left behind.
                File.Delete(path);
            }
        }

        [Fact]
        public void BuildFileReadsBackItsModelAndPairs()
        {
            var path = BuildFile(1);
            try
            {
                using (var reader = new AcaBuildFileReader(path))
                {
                    Assert.Equal(new[] { 3, 3 }, reader.AttributeModel.Select(a => a.Count));
                    Assert.Equal(VariableCodingMethod.None, reader.VariableCoding);
                    Assert.All(reader.AttributeModel, a => Assert.Equal(BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.None, a.RankOrder));
                    Assert.Equal(1, reader.RespondentCount);
                    var resp = reader.GetRespondent(0);
                    // The ID was written as the string "1" and comes back as the number 1.
                    Assert.Equal(1, resp.ID);
                    // The first pair was generated with l0 = 0, r0 = 1, l1 = 0, r1 = 1, so its
                    // left concept holds level 0 of each attribute.
                    Assert.Equal(36, resp.PairTasks.Length);
                    // True coding numbers the levels 1..6 across attributes.
                    Assert.Equal(new[] { 1, 4 }, resp.PairTasks[0].LeftConcept);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void UnacceptableLevelStaysBelowItsAttributeBesideAnUnratedAttribute()
        {
            var respondent = Respondent("1");
            // Level 3 of the first attribute is unacceptable; the second attribute is not rated.
            respondent.PriorInfo[0].LevelRatings = new[] { 7.0, 4.0, -1.0 };
            respondent.PriorInfo[1].LevelRatings = new[] { 0.0, 0.0, 0.0 };
            var path = Path.GetTempFileName();
            try
            {
                // The writer is set up here rather than through BuildFile because the respondent
                // is changed before it is added.
                using (var writer = new AcaBuildFileWriter(path, new AttributeTable(new[] { 3, 3 }), VariableCodingMethod.None, false, 1, 9, 2, null))
                {
                    Assert.Equal(OperationResultStatus.Success, writer.AddRespondent(respondent).Status);
                    Assert.Equal(OperationResultStatus.Success, writer.EndBuild(out _, out _).Status);
                }
                using (var reader = new AcaBuildFileReader(path))
                {
                    // priors[0..2] are the first attribute's levels: the level rated −1 must come
                    // out below the level rated 4, which must come out below the level rated 7.
                    var priors = reader.GetRespondent(0).PriorUtilities;
                    Assert.True(priors[2] < priors[1] && priors[1] < priors[0], string.Join(", ", priors));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AcdWriterWritesPriorsAndEncodedPairs()
        {
            var path = Path.GetTempFileName();
            try
            {
                // Writes a single respondent with ID "12".
                using (var writer = new LegacyAcaDataFileWriter(path, new AttributeTable(new[] { 3, 3 }), true))
                    writer.Write(Respondent("12"));
                var lines = File.ReadAllLines(path);

                // The header agrees with the ID 12, the 36 pairs, the 2 attributes and their 3 + 3
                // = 6 levels.
                Assert.Equal("12 36 2 6", lines[0]);
                // The first attribute's priors, with levels numbered 1..6 across attributes: most
                // important level 0 becomes 1, least important level 2 becomes 3, then importance
                // 4 and ratings 7 4 1. StartsWith leaves the rest of the line unchecked.
                Assert.StartsWith("1 3 4 7 4 1 0", lines[1]);
                // The second attribute's levels become 4..6, so most important level 2 is written
                // as 6 and least important level 0 as 4, followed by importance 2 and ratings 1 4
                // 7.
                Assert.StartsWith("6 4 2 1 4 7 0", lines[2]);
                // The first pair: left concept (0,0) appears as −1 −4, right concept (1,1) as 2 5,
                // then six zeros, then the response 4 traced in Respondent.
                Assert.Equal("-1 -4 2 5 0 0 0 0 0 0 4", lines[3].Trim());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
