/*
 * The first test writes a Stan draws CSV, drives the tie-draws form as a user would, and checks
 * the utility file it reports and the averaged CSV beside it. The second test runs StanCbcTieDraws
 * directly on a draws file with too few parameters. It expects an error result rather than an
 * exception.
 */
using System.Globalization;
using System.Threading;
using BRASATEC.Analysis.Cbc.TieDraws;
using BRASATEC.Analysis.Utilities.Providers.Draws.Stan;
using BRASATEC.Shared.OperationResult;
using System.IO;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.WinForms.Analysis.Cbc;
using Xunit;

namespace CbcForms.Tests
{
    public class StanTieDrawsFormTests
    {
        [Fact]
        public void TieDrawsFormTiesAndAveragesStanDraws()
        {
            var folder = FormRunner.TempFolder();
            // Two respondents, two draws each, of one part-worth attribute with 3 levels (effects
            // coded as 2 parameters). Respondent 1 has level 1 below level 2 in both draws.
            var draws = Path.Combine(folder, "study_draws.csv");
            // Beta.p.r holds parameter p of respondent r, as the expected averages bear out, so
            // each respondent has two parameters per draw.
            File.WriteAllLines(draws, new[]
            {
                "# num_samples = 2",
                "lp__,accept_stat__,stepsize__,treedepth__,n_leapfrog__,divergent__,energy__,Beta.1.1,Beta.2.1,Beta.1.2,Beta.2.2",
                "-1,0.9,0.1,3,7,0,2,-0.5,0.2,0.4,-0.1",
                "-1,0.9,0.1,3,7,0,2,-0.3,0.1,0.6,-0.3",
            });
            var model = new AttributeModel(new[] { 3 }, codings: new[] { AttributeCodingMethod.PartWorth });
            var constraints = new ConstraintInfo();
            // This constraint on attribute 0 applies to the first two levels. Respondent 1's draws
            // put level 1 below level 2, so their draws get tied.
            constraints.AddLevelConstraint(0, 0, 1);

            string reported = null;
            using (var form = new StanTieDrawsForm())
            {
                // The callback receives the path of the written utility file; reported stays null
                // until then, which is the condition ClickBeginAndWait polls.
                form.Initialize(model, false, constraints, hbu => reported = hbu, CultureInfo.InvariantCulture);
                form.Show();
                FormRunner.SetFile(form, "browserDra", draws);
                FormRunner.ClickBeginAndWait(form, () => reported);
            }

            // The outputs are expected in the same folder, with "_draws" in the input name
            // replaced by "_tiedraws".
            Assert.Equal(Path.Combine(folder, "study_tiedraws.hbu"), reported);
            Assert.True(File.Exists(reported));
            var rows = File.ReadAllLines(Path.Combine(folder, "study_tiedraws.csv"));
            // One header row and one row per respondent.
            Assert.Equal(3, rows.Length);
            // Respondent 1: each draw tied around its pair's mean (-0.15, then -0.1) and the third
            // level is minus the sum; the averages keep level 1 just above level 2.
            var first = rows[1].Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            Assert.Equal(1, first[0]);
            // The tie means -0.15 and -0.1 average to -0.125, and level 1 ends 0.0001 above it and
            // level 2 0.0001 below; the third level is -(-0.25) = 0.25.
            Assert.Equal(-0.1249, first[2], 6);
            Assert.Equal(-0.1251, first[3], 6);
            Assert.Equal(0.25, first[4], 6);
            // Respondent 2 has no violation, so its draws are only averaged.
            var second = rows[2].Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            // Respondent 2 averages 0.4 and 0.6 to 0.5, and -0.1 and -0.3 to -0.2. The third level
            // is -(0.5 - 0.2) = -0.3, and the leading 2 is its id.
            Assert.Equal(new[] { 2, 0, 0.5, -0.2, -0.3 }, second.Select(v => System.Math.Round(v, 6)));
        }
    
        [Fact]
        public void TieDrawsRefusesDrawsThatDoNotFitTheAttributeModel()
        {
            var folder = FormRunner.TempFolder();
            var draws = Path.Combine(folder, "study_draws.csv");
            File.WriteAllLines(draws, new[] { "# num_samples = 1", "lp__,Beta.1.1,Beta.2.1", "-1,0.1,0.2" });
            // Four part-worth levels take 3 effects-coded parameters, but the file holds 2.
            var model = new AttributeModel(new[] { 4 }, codings: new[] { AttributeCodingMethod.PartWorth });
            var provider = new StanFileDrawsUtilitiesProvider(draws, CultureInfo.InvariantCulture, CancellationToken.None);

            // Result blocks until the run ends.
            var result = new StanCbcTieDraws(model, false, null).RunAsync(provider, Path.Combine(folder, "out.hbu"), Path.Combine(folder, "out.csv"), CultureInfo.InvariantCulture, null, CancellationToken.None).Result;

            Assert.Equal(OperationResultStatus.Error, result.Status);
            Assert.Contains("contains 2 utilities", result.Message);
        }
    }
}
