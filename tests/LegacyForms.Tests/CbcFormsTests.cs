/*
 * Runs three CBC screens the way a user would: it fills controls found by name, clicks the start
 * control and reads the files or settings the screen produces. The tie-draws and calibration tests
 * write their inputs to a fresh temporary folder. They read the resulting .hbu utilities back
 * through ReadUtilities. The logit settings test needs no files; it checks that edits and a
 * restore of defaults reach the settings object.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.Legacy;
using BRASATEC.Forms.CBC;
using BRASATEC.Forms.Controls;
using BRASATEC.Forms.Controls.CBC;
using Xunit;

namespace LegacyForms.Tests
{
    public class CbcFormsTests
    {
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Reads the header first, because the respondent records follow it. It then scans
        /// respondents in file order and returns the utilities of the first one whose ID matches,
        /// or null when no record matches.
        /// </summary>
        private static double[] ReadUtilities(string hbu, int respondent)
        {
            using (var reader = LegacyUtilityFileReader.Open(hbu))
            {
                int attributes = 0, duration = 0, resp = 0;
                int[] levels = null;
                AttributeCodingMethod[] codings = null;
                int[][] interactions = null;
                string[] labels = null;
                bool none = false;
                double weight = 0;
                double[] variables = null, utilities = null;
                reader.ReadHeader(ref attributes, ref levels, ref codings, ref interactions, ref labels, ref none);
                while (reader.ReadNextRespondent(ref resp, ref weight, ref duration, ref variables, ref utilities))
                {
                    if (resp == respondent)
                        return utilities;
                }
            }
            return null;
        }

        [Fact]
        public void TieDrawsAveragesTheDrawsAfterTyingTheConstrainedLevels()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var draws = Path.Combine(folder, "study_draws.csv");
            // Respondent 7's first draw has level 1 of attribute 1 below level 3, against the
            // constraint; the second keeps it.
            File.WriteAllLines(draws, new[]
            {
                "Respondent,RLH,A1,A2,A3,B1,B2",
                "7,0.6,-1,0,1,-0.5,0.5",
                "7,0.6,1,0,-1,0.5,-0.5"
            });
            // Two part-worth attributes with 3 and 2 levels give the five utility columns A1 to A3
            // and B1 to B2.
            var model = AttributeModel.Create(new[] { 3, 2 }, null, new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.PartWorth }, null, null, null);
            var constraints = new ConstraintInfo();
            // Constrains levels 0 and 2 of attribute 0, the A1 and A3 pair that the draws comment
            // describes.
            constraints.AddLevelConstraint(0, 0, 2);
            string report = null;

            using (var form = new TieDrawsForm())
            {
                form.Initialize(model, false, constraints, folder, System.Globalization.CultureInfo.InvariantCulture);
                // Subscribed before the click, so the report raised during the run is captured.
                form.ReportToUser += r => report = r;
                form.Show();
                Find<CheckBox>(form, "ckUseConstraints").Checked = true;
                Find<FileBrowser>(form, "browserDra").FileName = draws;
                // The asserts after the form is disposed need the report and the output files from
                // this click.
                Find<Button>(form, "btBegin").PerformClick();
            }

            Assert.NotNull(report);
            // The output sits next to the draws file, with study_draws becoming study_tiedraws.
            var utilities = ReadUtilities(Path.Combine(folder, "study_tiedraws.hbu"), 7);
            // The first draw's levels 1 and 3 are tied at their mean 0, then averaged with the
            // second draw.
            Assert.Equal(new[] { 0.50005, 0, -0.50005, 0, 0 }, utilities.Select(u => System.Math.Round(u, 6)));
            Assert.True(File.Exists(Path.Combine(folder, "study_tiedraws.csv")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UtilityCalibrationFitsTheConceptSumsToTheLogitsOfTheResponses()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var hbu = Path.Combine(folder, "study.hbu");
            var cal = Path.Combine(folder, "study.cal");
            using (var writer = LegacyUtilityFileWriter.Create(hbu))
            {
                // Header for 2 attributes with 3 and 2 part-worth levels, no interactions, no
                // None, and one label per utility column.
                writer.WriteHeader(2, new[] { 3, 2 }, new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.PartWorth }, new int[0][], false, new[] { "A1", "A2", "A3", "B1", "B2" });
                writer.WriteRespondent(1, 0.5, false, new[] { -1, 0, 1, -0.5, 0.5 });
            }
            // Concept (A1, B1) is rated 50 and concept (A3, B2) 90 on the 0 to 100 scale.
            File.WriteAllLines(cal, new[] { "1 2", "1 1 50", "3 2 90" });
            string report = null;

            using (var form = new UtilityCalibrateForm())
            {
                form.ReportToUser += r => report = r;
                form.Show();
                Find<FileBrowser>(form, "browserHbu").FileName = hbu;
                Find<FileBrowser>(form, "browserCal").FileName = cal;
                // The start control is an item of the status strip, found by its item name rather
                // than by Controls.Find.
                Find<StatusStrip>(form, "status").Items["toolStripLabelBegin"].PerformClick();
            }

            Assert.Contains("written successfully", report);
            var u = ReadUtilities(Path.Combine(folder, "study_calib.hbu"), 1);
            // Concept (A1, B1) is u[0] + u[3], and a 50 rating gives the logit ln(0.5 / 0.5) = 0.
            // Concept (A3, B2) is u[2] + u[4], and 90 gives ln(0.9 / 0.1), about 2.197.
            Assert.Equal(System.Math.Log(0.5 / 0.5), u[0] + u[3], 6);
            Assert.Equal(System.Math.Log(0.9 / 0.1), u[2] + u[4], 6);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LogitSettingsViewStoresTheEditedSettingsAndRestoresTheDefaults()
        {
            var settings = new LogitProjectSettings();
            using (var form = new Form())
            {
                var view = new LogitSettingsView();
                form.Controls.Add(view);
                form.Show();
                // The view edits the settings object it is given, so the asserts read the same
                // instance.
                view.Initialize(settings);

                Find<NumberSetting>(view, "numMaxIterations").Value = 50;
                // Set to the opposite of the default, so the change is visible and the restore
                // below has something to undo.
                Find<CheckBox>(view, "ckEstimateNone").Checked = !settings.EstimateNoneIfPresentDefault;
                Assert.Equal(50, settings.MaxIterations);
                Assert.NotEqual(settings.EstimateNoneIfPresentDefault, settings.EstimateNoneIfPresent);

                // Must bring both edited values back to their defaults.
                view.RestoreDefaultSettings(false);
                Assert.Equal(settings.MaxIterationsDefaults.Value, settings.MaxIterations);
                Assert.Equal(settings.EstimateNoneIfPresentDefault, settings.EstimateNoneIfPresent);
            }
        }
    }
}
