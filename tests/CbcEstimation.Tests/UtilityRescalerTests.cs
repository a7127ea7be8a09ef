/*
 * Checks that zero-centred-differences rescaling and the importances behave as expected for a
 * 3-level and a 2-level attribute.
 */
using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;
using BRASATEC.Analysis.Utilities.UtilityConversion.Core;
using BRASATEC.Data.Conjoint.Attributes.Core;
using Xunit;

namespace CbcEstimation.Tests
{
    public class UtilityRescalerTests
    {
        [Fact]
        public void ZeroCenteredDifferencesMakeTheRangesAverage100AndImportancesShareThem()
        {
            var model = new AttributeModel(new[] { 3, 2 });
            // Ranges 3 and 1, the second attribute off centre by 1.
            var utilities = new[] { 1.5, 0.0, -1.5, 1.5, 0.5 };

            var rescaled = UtilityRescaler.Rescale(UtilityScalingMethod.ZeroCenteredDifferences, model, false, utilities);

            // The ranges 3 and 1 average 2, so each unit becomes 50: 1.5 gives 75. The second
            // attribute is first shifted by its mean of 1 to 0.5 and -0.5, then gives 25 and -25.
            // Importances are range over total, 3/4 and 1/4.
            Assert.Equal(new[] { 75.0, 0.0, -75.0, 25.0, -25.0 }, rescaled);
            Assert.Equal(new[] { 0.75, 0.25 }, UtilityRescaler.GetImportances(model, utilities));
        }
    }
}
