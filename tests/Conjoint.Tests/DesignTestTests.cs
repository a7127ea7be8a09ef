/*
 * Runs a CBC design test on one version of three tasks over a 3-level and a 2-level attribute. It
 * checks the level counts, efficiencies and logit standard errors from 30 simulated respondents.
 * It then renders the results into a recording grid and looks for two section titles. The grid
 * keeps only cell text, in one list, ignoring tabs and formatting, so Assert.Contains can search
 * everything written.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Design.Cbc.TestDesign.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using Xunit;

namespace Conjoint.Tests
{
    public class DesignTestTests
    {
        /// <summary>
        /// Records the text of every written cell.
        /// </summary>
        private class RecordingReportGrid : IReportGrid
        {
            public readonly List<string> Cells = new List<string>();
            public void Clear() => Cells.Clear();
            public void BeginWriting(bool addTab = false, string title = "") { }
            public void AddTab(string title = "") { }
            public void SetCurrentTab(string tabName) { }
            /// <summary>
            /// Row and Column follow the moves, though the test checks only Cells.
            /// </summary>
            public void SetPosition(int r, int c) { Row = r; Column = c; }
            public int Row { get; private set; }
            public int Column { get; private set; }
            public void Write(object data, ReportGridContentType contentType = ReportGridContentType.Default, int? numericPrecision = null, ReportGridAlignment horizontalAlignment = ReportGridAlignment.Default, ReportGridCellStyles cellStyle = ReportGridCellStyles.None, int? fontSize = null, ReportGridFontStyles fontStyle = ReportGridFontStyles.None, Color? fontColor = null, Color? cellColor = null)
            {
                Cells.Add(data?.ToString());
                Column++;
            }
            /// <summary>
            /// Array formulas are not recorded.
            /// </summary>
            public void WriteArrayFormula(string formula, int arrayLength) { }
            public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount) { }
            public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0) { }
            public void NextColumn(int columnCount = 1) { Column += columnCount; }
            public void LineFeed(int rowCount = 1) { Row += rowCount; Column = 0; }
            public void FinishedWriting() { }
        }

        /// <summary>
        /// Each concept lists one level per attribute, counted from 1.
        /// </summary>
        private static ConjointTask Task(params double[][] concepts) => new ConjointTask { Concepts = concepts };

        [Fact]
        public void DesignTestCountsLevelsEstimatesErrorsAndReports()
        {
            var table = new AttributeTable(new[] { 3, 2 });
            var test = new CbcTestDesign(table);
            // Across the nine concepts each level of attribute 1 appears 3 times; attribute 2's
            // levels appear 4 and 5 times.
            test.AddDesignVersion(new ConjointDesignVersion
            {
                Task(new double[] { 1, 1 }, new double[] { 2, 2 }, new double[] { 3, 1 }),
                Task(new double[] { 2, 1 }, new double[] { 3, 2 }, new double[] { 1, 2 }),
                Task(new double[] { 3, 2 }, new double[] { 1, 1 }, new double[] { 2, 2 }),
            });
            var simulated = new CbcTestDesignSimulatedDataSettings { SimulatedRespondentCount = 30, NoneOption = CbcChoiceTaskNoneOption.NotPresent, AttributeModel = new AttributeModel(table) };

            // .Result blocks until the asynchronous run finishes, and Model holds its results.
            var results = test.RunDesignTestAsync(true, true, simulated, null, CancellationToken.None).Result.Model;

            // Keys are 0-based (attribute, level): (0, 2) is level 3 of attribute 1 and (1, 0) is
            // level 1 of attribute 2.
            Assert.Equal(3, results.OneWayFrequencies[(0, 2)]);
            Assert.Equal(4, results.OneWayFrequencies[(1, 0)]);
            Assert.True(results.LegacyEfficiencies[(0, 1)].Efficiency > 0);
            var errors = results.LogitResults.GetBestReplication(1).StandardErrors[0];
            Assert.Equal(5, errors.Length);
            Assert.All(errors, e => Assert.True(e > 0 && e < 1));

            var grid = new RecordingReportGrid();
            // The simulated settings and the same attribute model used for the run are passed on
            // to the report.
            CbcTestDesignReportGenerator.Generate(grid, results, simulated.AttributeModel, new CbcDesignGenerationSettings(), true, true, simulated);
            Assert.Contains("One-way Frequency Balance", grid.Cells);
            Assert.Contains("Logit Efficiencies", grid.Cells);
        }
    }
}
