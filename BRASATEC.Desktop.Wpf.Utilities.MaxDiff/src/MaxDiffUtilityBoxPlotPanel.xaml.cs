using BRASATEC.Analysis.BoxPlots;
using BRASATEC.Desktop.Wpf.BoxPlots;
using BRASATEC.Shared.SpecializedCollections;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BRASATEC.Desktop.Wpf.Utilities.MaxDiff
{
	/// <summary>
	/// A panel used to display utility box plots and enable users to select segments and rescaling
	/// methods to create combinations to display.
	/// </summary>
	/// <remarks>
	/// The data context of this panel should be set to a <c>MultiKeyDictionary&lt;string, BoxPlot&gt;</c>.
	/// The dimensions of the key (in order) are:
	/// <list type="number">
	/// <item><description>Rescaling</description></item>
	/// <item><description>Segment</description></item>
	/// <item><description>Item</description></item>
	/// </list>
	/// </remarks>
	internal partial class MaxDiffUtilityBoxPlotPanel : UserControl
	{
		/// <summary>
		/// Set while the combo boxes are being refilled, so their SelectionChanged handlers do not
		/// redraw from a half-updated selection.
		/// </summary>
		private bool _ignoreSelectedEvents;

		/// <summary>
		/// Initializes the <see cref="MaxDiffUtilityBoxPlotPanel"/> class.
		/// </summary>
		public MaxDiffUtilityBoxPlotPanel()
		{
			InitializeComponent();

			DataContextChanged += MaxDiffUtilityBoxPlotPanel_DataContextChanged;
		}

		private void MaxDiffUtilityBoxPlotPanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is MultiKeyDictionary<string, BoxPlot> boxPlots)
			{
				try
				{
					_ignoreSelectedEvents = true;

					var segments = new HashSet<string>();
					var rescales = new HashSet<string>();

					foreach (var item in boxPlots.Keys)
					{
						// Key dimension 0 is the rescaling method, 1 the segment and 2 the item;
						// only the first two fill the combo boxes.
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

					UpdateDisplayedBoxPlots(boxPlots);
				}
				finally
				{
					// Cleared in finally so a failed update cannot leave the selection handlers
					// switched off.
					_ignoreSelectedEvents = false;
				}
			}
		}

		private void SegmentComboBox_Selected(object sender, SelectionChangedEventArgs e)
		{
			if (!_ignoreSelectedEvents)
			{
				UpdateDisplayedBoxPlots();
			}
		}

		private void RescalingComboBox_Selected(object sender, SelectionChangedEventArgs e)
		{
			if (!_ignoreSelectedEvents)
			{
				UpdateDisplayedBoxPlots();
			}
		}

		private void UpdateDisplayedBoxPlots(MultiKeyDictionary<string, BoxPlot> boxPlots = null)
		{
			if (boxPlots is null)
			{
				boxPlots = DataContext as MultiKeyDictionary<string, BoxPlot>;
			}

			var selectedSegment = _segmentComboBox.SelectedItem as string;
			var selectedRescaleMethod = _rescalingComboBox.SelectedItem as string;

			// Collects one box plot per item for the selected method and segment, keyed by the
			// item label in dimension 2.
			var selectedBoxPlots = new Dictionary<string, BoxPlot>();
			foreach (var item in boxPlots)
			{
				if (item.Key[0] == selectedRescaleMethod && item.Key[1] == selectedSegment)
				{
					selectedBoxPlots[item.Key[2]] = item.Value;
				}
			}

			_boxPlotGraph.DataContext = selectedBoxPlots;
		}
	}
}
