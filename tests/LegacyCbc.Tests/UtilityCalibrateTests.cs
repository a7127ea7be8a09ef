/*
 * Writes one respondent's utilities, plus a calibration file of stated likelihoods generated from
 * those utilities, then runs CBCUtilityCalibrate and reads back the calibrated utilities. Because
 * the stated values follow the logit relation exactly, each calibrated utility should be 2 times
 * the original plus 0.1, with a fit of 1.
 */
using System;
using System.IO;
using System.Linq;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.Legacy;
using Xunit;

namespace LegacyCbc.Tests
{
    public class UtilityCalibrateTests
    {
        [Fact]
        public void Calibrate_RescalesUtilitiesToTheStatedLikelihoods()
        {
            // Stated likelihoods (0-100) follow logit(p) = 0.3 + 2 * utility sum of the concept.
            var utilities = new[] { 0.6, 0.1, -0.7, -0.4, 0.0, 0.4, 0.25, -0.25 };
            // Each concept lists its Brand, Size and Color levels, 1-based.
            var concepts = new[] { new[] { 1, 3, 1 }, new[] { 2, 2, 2 }, new[] { 3, 1, 2 }, new[] { 1, 1, 1 } };
            // Utilities are laid out as 3 Brand, then 3 Size, then 2 Color levels, so the offsets
            // are 0, 3 and 6. Concept 1 3 1 sums 0.6 + 0.4 + 0.25 = 1.25.
            Func<int[], double> sum = c => utilities[c[0] - 1] + utilities[3 + c[1] - 1] + utilities[6 + c[2] - 1];
            var hbu = Path.GetTempFileName();
            using (var writer = LegacyUtilityFileWriter.Create(hbu))
            {
                writer.WriteHeader(Simulated.Model(), false);
                writer.WriteRespondent(7, 0.5, false, utilities);
            }
            var cal = Path.GetTempFileName();
            // The first line gives respondent 7 and 4 concepts. Each concept line ends with 100 /
            // (1 + e^-(0.3 + 2 × sum)), formatted with "R" so the value reads back unchanged.
            File.WriteAllLines(cal, new[] { "7 4" }.Concat(concepts.Select(c =>
                string.Join(" ", c) + " " + (100 / (1 + Math.Exp(-(0.3 + 2 * sum(c))))).ToString("R"))));
            var output = Path.GetTempFileName();
            string report = null;

            Assert.True(new CBCUtilityCalibrate().Calibrate(cal, hbu, output, 0, 100, false, null, ref report), report);

            using (var reader = LegacyUtilityFileReader.Open(output))
            {
                int attributes = 0, resp = 0, duration = 0;
                int[] levels = null;
                AttributeCodingMethod[] codings = null;
                int[][] interactions = null;
                string[] labels = null;
                bool none = false;
                double fit = 0;
                double[] variables = null, calibrated = null;
                reader.ReadHeader(ref attributes, ref levels, ref codings, ref interactions, ref labels, ref none);
                Assert.True(reader.ReadNextRespondent(ref resp, ref fit, ref duration, ref variables, ref calibrated));
                Assert.Equal(7, resp);
                // An exact logit relation gives a fit of 1 to six decimals.
                Assert.Equal(1.0, fit, 6);
                for (int i = 0; i < utilities.Length; i++)
                    Assert.Equal(2 * utilities[i] + 0.1, calibrated[i], 6);
            }
        }
    }
}
