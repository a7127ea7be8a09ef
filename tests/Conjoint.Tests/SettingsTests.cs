/*
 * Round-trips three kinds of analysis settings through a string-to-string settings dictionary.
 * Each test fills an info object, writes it under a key with the Serialize extension, reads it
 * back with the matching Get...Info extension, and compares the fields. Reading uses the same key
 * as writing, so the key is what ties the two calls together.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.AlphaMatrixInfo.SettingsSerialization;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.Constraints.SettingsSerialization;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo.SettingsSerialization;
using Xunit;

namespace Conjoint.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ConstraintsSurviveASettingsDictionary()
        {
            var info = new ConstraintInfo { Enabled = true };
            info.AddLevelConstraint(0, 2, 1);
            info.AddTwoLinearsConstraint(1, CbcConstraintComparator.LessThan, 2);
            var settings = new Dictionary<string, string>();
            settings.Serialize("Constraints", info);

            var back = settings.GetConstraintInfo("Constraints");

            Assert.True(back.Enabled);
            // The getters are called with indices 0 and 1, the order in which the level constraint
            // and the two-linears constraint were added above.
            back.GetLevelConstraint(0, out var attribute, out var level1, out var level2);
            Assert.Equal((0, 2, 1), (attribute, level1, level2));
            back.GetTwoLinearsConstraint(1, out var attribute1, out var comparator, out var attribute2);
            Assert.Equal((1, CbcConstraintComparator.LessThan, 2), (attribute1, comparator, attribute2));
        }

        [Fact]
        public void PriorCovarianceSurvivesASettingsDictionary()
        {
            var info = new PriorCovarianceMatrixInfo { Enabled = true };
            info.SetPriorCovarianceMatrix(new double[,] { { 2, 0.5 }, { 0.5, 3 } });
            var settings = new Dictionary<string, string>();
            settings.Serialize("Prior", info);

            var back = settings.GetPriorCovarianceMatrixInfo("Prior");

            Assert.True(back.Enabled);
            // Assert.Equal on a double[,] compares each element exactly; 2, 0.5 and 3 are exact
            // binary doubles, so the matrix must come back unchanged, including its symmetric
            // off-diagonal pair.
            Assert.Equal(new double[,] { { 2, 0.5 }, { 0.5, 3 } }, back.GetPriorCovarianceMatrix());
        }

        [Fact]
        public void AlphaMatrixSurvivesASettingsDictionary()
        {
            var info = new AlphaMatrixInfo
            {
                Type = AlphaMatrixType.Covariates,
                CovariateInfo = new[] { new CovariateVariableInfo(true, "Region", VariableType.Categorical, 4) }
            };
            var settings = new Dictionary<string, string>();
            settings.Serialize("Alpha", info);

            var back = settings.GetAlphaMatrixInfo("Alpha");

            Assert.Equal(AlphaMatrixType.Covariates, back.Type);
            var covariate = back.CovariateInfo.Single();
            // Only the label, variable type and category count are checked; the first constructor
            // argument is not compared after loading.
            Assert.Equal(("Region", VariableType.Categorical, 4), (covariate.Label, covariate.Type, covariate.CategoryCount));
        }
    }
}
