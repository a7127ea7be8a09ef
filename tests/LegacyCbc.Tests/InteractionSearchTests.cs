/*
 * Runs the CBC interaction search over a CSV file of 300 simulated respondents whose choices
 * include only a Brand by Size interaction, and expects a chart for that pair alone. The test
 * class is passed as the progress sink, so it collects report titles and charts in lists that the
 * asserts read.
 */
using System.Collections.Generic;
using System.Globalization;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using BRASATEC.Shared.ReportGrid.Core;
using Xunit;

namespace LegacyCbc.Tests
{
    public class InteractionSearchTests : IInteractionSearchProgress
    {
        private readonly List<InteractionSearchChart> _charts = new List<InteractionSearchChart>();
        private readonly List<string> _reports = new List<string>();

        public void ShowProgress() { }
        public void AddMessage(string strText, double dProgress) { }
        public void AddReport(string strTitle, int iNumParameters, double dLogLikelihood, double dChiSq, double dPValue, double dPctCert, ReportGridData reportgrid) => _reports.Add(strTitle);
        public void AddChart(InteractionSearchChart chart) => _charts.Add(chart);
        public bool CheckForCancel() => false;

        [Fact]
        public void Search_ChartsOnlyTheSimulatedInteraction()
        {
            // A brandBySize weight of 1.0 adds the interaction; no other pair of attributes
            // interacts.
            var file = Simulated.CsvFile(Simulated.Respondents(300, 9, brandBySize: 1.0));
            var data = new CBCData { CurrentCulture = CultureInfo.InvariantCulture };
            data.SetFileType(DataFileTypes.SingleCSV);
            data.SetDataFile(file);
            // The response type is read from the file itself, which therefore has to be written
            // first.
            data.SetResponseType(CSVChoiceFile.GetResponseType(file, CultureInfo.InvariantCulture));

            // The threshold passed is 0.05, and the chart asserted below must have p below 0.01.
            InteractionSearch.Search(data, Simulated.Model(), null, 0.05, this);

            // Three attributes make three pairs; the test expects four reports but only one chart.
            Assert.Equal(4, _reports.Count);
            var chart = Assert.Single(_charts);
            Assert.Equal("Brand", chart.Attribute1);
            Assert.Equal("Size", chart.Attribute2);
            Assert.True(chart.PValue < 0.01);
        }
    }
}
