using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.WinForms.Analysis.Cbc;
using BRASATEC.Files.Writers.Conjoint.LegacyHbu;
using Xunit;

namespace CbcForms.Tests
{
    public class UtilityCalibrateFormTests
    {
        [Fact]
        public void CalibrateFormFitsUtilitiesToPurchaseLikelihoods()
        {
            var folder = FormRunner.TempFolder();
            var hbu = Path.Combine(folder, "study.hbu");
            var model = new AttributeModel(new[] { 3, 2 }, codings: new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.PartWorth });
            using (var writer = new LegacyUtilityFileWriter(hbu))
            {
                writer.WriteHeader(model, false);
                writer.WriteRespondent(1, 0.5, false, new[] { 1, 0, -1, 0.5, -0.5 });
            }
            // Respondent 1 rates the concept of levels (1, 1), utility 1.5, at 80 and the concept
            // of levels (3, 2), utility -1.5, at 20 on a 0 to 100 scale.
            File.WriteAllLines(Path.Combine(folder, "study.cal"), new[] { "1 2", "1 1 80", "3 2 20" });

            string reported = null;
            using (var form = new UtilityCalibrateForm())
            {
                form.Initialize(folder, report => reported = report);
                form.Show();
                // Naming the utility file suggests the calibration file beside it.
                FormRunner.SetFile(form, "browserHbu", hbu);
                FormRunner.ClickBeginAndWait(form, () => reported);
            }

            var output = Path.Combine(folder, "study_calib.hbu");
            Assert.Contains("Part worths have been calibrated for 1 respondents.", reported);
            Assert.EndsWith("The file '" + output + "' has been written successfully.", reported);
            // The logits of 0.8 and 0.2 are +-ln 4, so the slope is ln 4 / 1.5 and the intercept 0.
            var lines = File.ReadAllLines(output);
            var slope = System.Math.Log(4) / 1.5;
            Assert.Equal(new[] { slope, 0, -slope, slope / 2, -slope / 2 }.Select(v => System.Math.Round(v, 6)),
                lines.Last().Split(' ').Select(v => System.Math.Round(double.Parse(v, CultureInfo.InvariantCulture), 6)));
        }
    }
}
