using System.Linq;
using System.Threading;
using BRASATEC.Analysis.Cbc.InteractionSearch.Core;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.ReportGrid.Core;
using Xunit;

namespace CbcEstimation.Tests
{
    public class InteractionSearchTests
    {
        [Fact]
        public void FindsThePlantedInteractionOnly()
        {
            // Main effects on all three attributes; A and B interact: level 1 of A with level 1
            // of B gains, level 1 of A with level 3 of B loses.
            var respondents = Simulation.Choices(new[] { 3, 3, 3 }, 150, 12, 3, (r, c) =>
                (c[0] == 1 ? 0.5 : 0) + (c[1] == 2 ? 0.5 : 0) + (c[2] == 3 ? 0.5 : 0)
                + (c[0] == 1 && c[1] == 1 ? 1.5 : 0) - (c[0] == 1 && c[1] == 3 ? 1.5 : 0));
            var model = new AttributeModel(new[] { 3, 3, 3 });
            model[0].Label = "A";
            model[1].Label = "B";
            model[2].Label = "C";

            var result = new CbcInteractionSearch(respondents, CbcChoiceTaskResponseType.PerTask, CbcChoiceTaskNoneOption.NotPresent,
                model, null, 0.01).SearchAsync(null, CancellationToken.None).Result;

            Assert.Equal(OperationResultStatus.Success, result.Status);
            Assert.Equal(new[] { "Main Effects", "+ A x B", "+ A x C", "+ B x C" }, result.Model.Reports.Select(r => r.Title).ToArray());
            var chart = Assert.Single(result.Model.Charts);
            Assert.Equal(("A", "B"), (chart.Attribute1, chart.Attribute2));
            // Level 1 of A is best with level 1 of B and worst with level 3.
            Assert.True(chart.Effects[0, 0] > chart.Effects[0, 2] + 2);

            var grid = new ReportGridData();
            CbcInteractionSearchReportGenerator.GenerateReport(grid, result.Model, 0.01, true, false);
            Assert.Equal("Summary", grid.Tabs.First());
        }
    }
}
