/*
 * Builds two CVA design versions for three attributes of 3, 3 and 2 levels with the legacy
 * designer, then runs CvaTestDesign over them. The checks cover version numbers, task counts,
 * positive efficiencies and the first attribute's level frequencies.
 */
using System.Linq;
using System.Threading;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Design.Cva.Designer.Legacy;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace AcbcCvaAca.Tests
{
    public class CvaDesignTests
    {
        [Fact]
        public void DesignerCreatesVersionsThatTestAsBalancedAndEfficient()
        {
            var table = new AttributeTable(new[] { 3, 3, 2 });
            var settings = new CvaLegacyDesignGenerationSettings
            {
                VersionCount = 2, TaskCount = 9, TaskType = CvaTaskType.SingleConcept,
                VersionPoolSize = 4, TaskPoolSize = 18, RandomSeed = 1,
                Prohibitions = new CvaLegacyProhibition[0], GroupProhibitions = new CvaLegacyGroupProhibition[0]
            };

            var result = new CvaLegacyDesigner(table, settings).CreateDesign(null, CancellationToken.None);

            Assert.True(result.Status == OperationResultStatus.Success, result.Message);
            Assert.Equal(new[] { 1, 2 }, result.Model.Design.Select(v => v.Version));
            Assert.All(result.Model.Design, v => Assert.Equal(9, v.TaskCount));

            var test = new CvaTestDesign(table);
            test.AddRange(result.Model.Design);
            test.TestDesign(null, CancellationToken.None);

            Assert.All(test.Efficiencies, e => Assert.True(e > 0));
            // Two versions of nine single-concept tasks show 18 concepts. The first attribute's
            // three one-way frequencies must therefore sum to 18, and every level must appear at
            // least once.
            var shown = Enumerable.Range(0, 3).Select(level => test.OneWayFrequencies[0, level]).ToArray();
            Assert.Equal(18, shown.Sum());
            Assert.All(shown, n => Assert.True(n > 0));
        }
    }
}
