/*
 * Builds a ResultGraphsViewModel for a two-item result from one pie chart named "Total" and one
 * column chart set named "Shares", both made from the same labels and shares. The view model is
 * expected to list both as available graphs and to start on the pie. Changing SelectedIndex is
 * expected to switch the chart type and swap the exposed chart data.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;
using BRASATEC.Desktop.Wpf.Simulation.Core;
using Xunit;

namespace WpfAnalysis.Tests
{
    public class ResultGraphsTests
    {
        [Fact]
        public void GraphsOfASmallResultStartOnTheFirstAndSwitchWithTheSelection()
        {
            var labels = new[] { "A", "B" };
            var shares = new[] { 40.0, 60.0 };
            var pies = new Dictionary<string, CategoricalChartDataCollection>
            {
                ["Total"] = new CategoricalChartDataCollection(ChartValueType.Single, labels, shares),
            };
            var columns = new Dictionary<string, ObservableCollection<CategoricalChartSeries>>
            {
                ["Shares"] = new ObservableCollection<CategoricalChartSeries>
                {
                    new CategoricalChartSeries { Type = ChartType.Column, Source = new CategoricalChartDataCollection(ChartValueType.Single, labels, shares) },
                },
            };

            // Only the pie and column arguments are supplied; the other optional chart kinds are
            // left at their defaults.
            var viewModel = new ResultGraphsViewModel(pies, columnCharts: columns);

            Assert.Equal(2, viewModel.AvailableGraphs.Count);
            Assert.Equal(ChartType.Pie, viewModel.SelectedChartType);
            // PieChartInfo keeps the label order, so index 1 is item B with its share of 60.
            Assert.Equal(60.0, viewModel.PieChartInfo[1].Value);
            Assert.Equal(0, viewModel.PieChartOtherThreshold);

            // Index 1 is the second available graph, the column chart set.
            viewModel.SelectedIndex = 1;
            Assert.Equal(ChartType.Column, viewModel.SelectedChartType);
            // Moving off the pie clears its data instead of keeping it alongside the column data.
            Assert.Null(viewModel.PieChartInfo);
            // The column series are exposed as the same collection instance that was passed in,
            // not a copy.
            Assert.Same(columns["Shares"], viewModel.ColumnChartInfo);
        }
    }
}
