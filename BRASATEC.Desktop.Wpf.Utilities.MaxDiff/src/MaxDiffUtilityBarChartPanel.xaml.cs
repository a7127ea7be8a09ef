using Infragistics.Controls.Charts;

using BRASATEC.Analysis.Utilities.MaxDiff.UtilityReport;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;
using BRASATEC.Shared.SpecializedCollections;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BRASATEC.Desktop.Wpf.Utilities.MaxDiff
{
	/// <summary>
	/// A panel used to display a utility bar chart and enable users to select segments and rescaling
	/// methods to create combinations to display.
	/// </summary>
	/// <remarks>The data context of this panel should be set to a <c>MultiKeyDictionary&lt;string, CategoricalChartSeries&gt;</c>
	/// object.  The dimensions of the key (in order) are:
	/// <list type="number">
	/// <item><description>Rescaling</description></item>
	/// <item><description>Segment</description></item>
	/// </list></remarks>
	public partial class MaxDiffUtilityBarChartPanel : UserControl
	{
		/// <summary>
		/// Set while the combo boxes are being refilled, so their SelectionChanged handlers do not
		/// redraw from a half-updated selection.
		/// </summary>
		private bool _ignoreSelectedEvents;

		/// <summary>
		/// Initializes the <see cref="MaxDiffUtilityBarChartPanel"/> class.
		/// </summary>
		public MaxDiffUtilityBarChartPanel()
		{
			this.InitializeComponent();

			DataContextChanged += MaxDiffUtilityBarChartPanel_DataContextChanged;
		}

		private void MaxDiffUtilityBarChartPanel_DataContextChanged(object c, DependencyPropertyChangedEventArgs e)
		{
			// Any other data context, including null, is ignored and leaves the current chart and
			// selections in place.
			if (e.NewValue is MultiKeyDictionary<string, CategoricalChartSeries> chartSeries)
			{
				try
				{
					_ignoreSelectedEvents = true;

					var segments = new HashSet<string>();
					var rescales = new HashSet<string>();

					foreach (var item in chartSeries.Keys)
					{
						// Key dimension 0 is the rescaling method and dimension 1 the segment; the
						// sets drop duplicates across combinations.
						rescales.Add(item[0]);
						segments.Add(item[1]);
					}

					_segmentComboBox.ItemsSource = segments;
					_segmentComboBox.SelectedIndex = 0;

					// With one segment there is nothing to choose, so the segment label and combo
					// box are collapsed.
					var visibility = segments.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
					_segmentTextBlock.Visibility = visibility;
					_segmentComboBox.Visibility = visibility;

					_rescalingComboBox.ItemsSource = rescales;
					_rescalingComboBox.SelectedIndex = 0;

					// The dictionary is passed in because the method runs inside the
					// DataContextChanged handler.
					UpdateDisplayedBarChart(chartSeries);
				}
				finally
				{
					// Cleared in finally so a failed lookup cannot leave the selection handlers
					// switched off.
					_ignoreSelectedEvents = false;
				}
			}
		}

		private void SegmentComboBox_Selected(object sender, SelectionChangedEventArgs e)
		{
			if (!_ignoreSelectedEvents)
			{
				UpdateDisplayedBarChart();
			}
		}

		private void RescalingComboBox_Selected(object sender, SelectionChangedEventArgs e)
		{
			if (!_ignoreSelectedEvents)
			{
				UpdateDisplayedBarChart();
			}
		}

		/// <summary>
		/// Every rescaling and segment pair is expected to have an entry; an absent pair fails the
		/// indexer lookup.
		/// </summary>
		private void UpdateDisplayedBarChart(MultiKeyDictionary<string, CategoricalChartSeries> chartSeries = null)
		{
			if (chartSeries is null)
			{
				chartSeries = DataContext as MultiKeyDictionary<string, CategoricalChartSeries>;
			}

			var selectedSegment = _segmentComboBox.SelectedItem as string;
			var selectedRescaleMethod = _rescalingComboBox.SelectedItem as string;

			// Display on chart
			_chartSeriesInfo.Source = new[] { chartSeries[selectedRescaleMethod, selectedSegment] };
		}
	}
}
