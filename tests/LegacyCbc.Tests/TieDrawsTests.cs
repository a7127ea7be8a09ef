/*
 * Runs TieDraws on small CSV draw files and checks that draws breaking a constraint come out
 * meeting it. The cases are a level order in a main-effects model, a level order in a model with
 * two interactions, and an order of two linear attributes. The test class itself is the progress
 * sink passed as this; its members do nothing, and it never cancels. Results are read back from
 * the written utility or CSV file.
 */
using System.Globalization;
using System.IO;
using BRASATEC.Analysis;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.Legacy;
using Xunit;

namespace LegacyCbc.Tests
{
    public class TieDrawsTests : ITieDrawsProgress
    {
        public void ShowProgress() { }
        public void AddMessage(string strText, double dProgress) { }
        public bool CheckForCancel() => false;
        public void HideProgress() { }

        [Fact]
        public void Run_TiesDrawsThatBreakALevelOrder()
        {
            // Two draws of each respondent's expanded utilities (3 + 3 + 2 levels); respondent 2
            // prefers brand level 2 to level 1 in both.
            var drawFile = Path.GetTempFileName();
            File.WriteAllLines(drawFile, new[]
            {
                "Respondent,Fit,B1,B2,B3,S1,S2,S3,C1,C2",
                "1,0.5,1,0,-1,0,0,0,0,0", "1,0.5,-0.5,0.5,0,0,0,0,0,0",
                "2,0.5,0.2,0.8,-1,0,0,0,0,0", "2,0.5,0,0.6,-0.6,0,0,0,0,0"
            });
            // The draw file's columns are respondent, fit, then one utility per expanded level in
            // the order of Simulated.Model().
            var draws = SequentialCSVDrawUtilityProvider.Open(drawFile, CultureInfo.InvariantCulture, null);
            var constraints = new ConstraintInfo();
            // Zero-based indices: brand level 1 must not fall below level 2, a rule that
            // respondent 2's draws break (0.2 < 0.8 and 0 < 0.6).
            constraints.AddLevelConstraint(0, 0, 1);
            var hbu = Path.GetTempFileName();
            var csv = Path.GetTempFileName();
            string report = null;

            // The report is passed as the assertion message, so a failure shows it.
            Assert.True(TieDraws.Run(Simulated.Model(), false, draws, constraints, hbu, csv, CultureInfo.InvariantCulture, this, ref report), report);

            using (var reader = LegacyUtilityFileReader.Open(hbu))
            {
                int attributes = 0;
                int[] levels = null;
                AttributeCodingMethod[] codings = null;
                int[][] interactions = null;
                string[] labels = null;
                bool none = false;
                reader.ReadHeader(ref attributes, ref levels, ref codings, ref interactions, ref labels, ref none);
                int resp = 0, duration = 0;
                double fit = 0;
                double[] variables = null, utilities = null;
                for (int r = 0; r < 2; r++)
                {
                    // Respondents come back in order, and each one's first brand utility must be
                    // at least its second, with ties allowed.
                    Assert.True(reader.ReadNextRespondent(ref resp, ref fit, ref duration, ref variables, ref utilities));
                    Assert.Equal(r + 1, resp);
                    Assert.True(utilities[0] >= utilities[1]);
                }
            }
            // The CSV is expected to hold three lines for the two respondents.
            Assert.Equal(3, File.ReadAllLines(csv).Length);
        }

        [Fact]
        public void Run_TiesALevelOrderOnTheSecondOfTwoInteractions()
        {
            // Four 2-level attributes with interactions 1x2 and 3x4: 8 main effects, then two
            // blocks of 4 interaction terms. Both draws prefer level 2 of attribute 3.
            var model = AttributeModel.Create(new[] { 2, 2, 2, 2 }, new[] { "A", "B", "C", "D" }, null, null, null, null);
            model.AddInteraction(0, 1);
            model.AddInteraction(2, 3);
            var drawFile = Path.GetTempFileName();
            File.WriteAllLines(drawFile, new[]
            {
                "Respondent,Fit,A1,A2,B1,B2,C1,C2,D1,D2,AB11,AB12,AB21,AB22,CD11,CD12,CD21,CD22",
                "1,0.5,1,-1,1,-1,-0.5,0.5,1,-1,0,0,0,0,0.2,-0.2,-0.2,0.2",
                "1,0.5,1,-1,1,-1,-0.3,0.3,1,-1,0,0,0,0,0.1,-0.1,-0.1,0.1"
            });
            var draws = SequentialCSVDrawUtilityProvider.Open(drawFile, CultureInfo.InvariantCulture, null);
            var constraints = new ConstraintInfo();
            // Constrains attribute 2 (C) so that level 1 is over level 2. Both draws have C2 above
            // C1 (0.5 > -0.5 and 0.3 > -0.3), so every draw needs tying.
            constraints.AddLevelConstraint(2, 0, 1);
            string report = null;

            Assert.True(TieDraws.Run(model, false, draws, constraints, Path.GetTempFileName(), Path.GetTempFileName(), CultureInfo.InvariantCulture, this, ref report), report);
        }

        [Fact]
        public void Run_TiesTwoLinearAttributesWithoutAnInteraction()
        {
            // Two linear attributes and a 2-level one; the draw has the second linear value above
            // the first, against the constraint first > second.
            var model = AttributeModel.Create(new[] { 3, 3, 2 }, new[] { "A", "B", "C" },
                new[] { AttributeCodingMethod.Linear, AttributeCodingMethod.Linear, AttributeCodingMethod.Free }, null, null, null);
            var drawFile = Path.GetTempFileName();
            // Each linear attribute takes one column (A, B), while the free attribute C takes one
            // column per level.
            File.WriteAllLines(drawFile, new[] { "Respondent,Fit,A,B,C1,C2", "1,0.5,0.2,0.6,0.5,-0.5" });
            var draws = SequentialCSVDrawUtilityProvider.Open(drawFile, CultureInfo.InvariantCulture, null);
            var constraints = new ConstraintInfo();
            // A must exceed B, which the draw breaks (0.2 against 0.6).
            constraints.AddTwoLinearsConstraint(0, ConstraintComparator.GreaterThan, 1);
            var csv = Path.GetTempFileName();
            string report = null;

            Assert.True(TieDraws.Run(model, false, draws, constraints, Path.GetTempFileName(), csv, CultureInfo.InvariantCulture, this, ref report), report);

            // Row 1 is the first data row after the header. Fields 2 and 3 are read as A and B,
            // following the respondent and fit columns.
            var values = File.ReadAllLines(csv)[1].Split(',');
            Assert.True(double.Parse(values[2], CultureInfo.InvariantCulture) > double.Parse(values[3], CultureInfo.InvariantCulture), string.Join(",", values));
        }
    }
}
