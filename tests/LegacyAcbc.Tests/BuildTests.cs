using System.Linq;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Data.Conjoint;
using Xunit;

namespace LegacyAcbc.Tests
{
    public class BuildTests
    {
        [Fact]
        public void Partially_expanded_labels_list_part_worth_levels_then_one_linear_term_then_interactions_and_none()
        {
            var model = AttributeModel.Create(new[] { 3, 2, 3 }, new[] { "Brand", "Color", "Price" },
                new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear },
                new[] { new[] { "A", "B", "C" }, new[] { "Red", "Blue" }, new[] { "$1", "$2", "$3" } }, null, null);
            model.AddInteraction(0, 2);

            var labels = Build.GetPartiallyExpandedParameterLabels(model, Simulated.Omissions(), true).ToArray();

            Assert.Equal(new[] { "A", "B", "C", "Red", "Blue", "Price", "A x Price", "B x Price", "C x Price", "NONE" }, labels);
        }
    }
}
