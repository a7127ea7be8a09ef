/*
 * Draws a horizontal OxyPlot box plot chart for one rescaling method and segment, chosen from two
 * combo boxes, out of a data context keyed by rescaling, segment and item. A data context change
 * fills both combo boxes from the keys and draws once, and later selection changes redraw from the
 * current data context. Each redraw builds a new PlotModel, with items as left-axis categories and
 * values on the bottom axis. Moving the mouse over the plot hit-tests the model and shows the full
 * item label in an adorner tooltip, because long labels are shortened on the axis.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using BRASATEC.Analysis.BoxPlots;
using BRASATEC.Shared.SpecializedCollections;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;

namespace BRASATEC.Desktop.Wpf.Utilities.MaxDiff
{
	/// <summary>
	/// Interaction logic for MaxDiffUtilityBoxPlotPanel2.xaml
	/// </summary>
	public partial class MaxDiffUtilityBoxPlotPanel2 : UserControl
	{
		private ToolTipAdorner _toolTipAdorner;
		private const int MaxLabelLength = 13;
		private const int DefaultPrecision = 1;
		private bool _ignoreSelectedEvents;

		public MaxDiffUtilityBoxPlotPanel2()
		{
			this.InitializeComponent();

			DataContextChanged += MaxDiffUtilityBoxPlotPanel_DataContextChanged;

			// The adorner layer is found by walking up the visual tree, so it is looked up on
			// Loaded, once the control sits in a window.
			Loaded += (s, e) =>
			{
				var layer = AdornerLayer.GetAdornerLayer(_plotView);

				_toolTipAdorner = new ToolTipAdorner(_plotView);

				layer.Add(_toolTipAdorner);
			};
		}

		private void MaxDiffUtilityBoxPlotPanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is MultiKeyDictionary<string, BoxPlot> boxPlots)
			{
				try
				{
					// Setting ItemsSource and SelectedIndex below raises SelectionChanged, and
					// this flag stops those handlers from redrawing midway. The chart is then
					// drawn once at the end, and finally clears the flag even if drawing throws.
					_ignoreSelectedEvents = true;

					// The sets hold each value once, e.g. the keys (A,S1,x), (A,S1,y) and (B,S1,x)
					// give rescales {A,B} and segments {S1}.
					var segments = new HashSet<string>();
					var rescales = new HashSet<string>();

					foreach (var item in boxPlots.Keys)
					{
						rescales.Add(item[0]);

						segments.Add(item[1]);
					}

					_segmentComboBox.ItemsSource = segments;
					_segmentComboBox.SelectedIndex = 0;

					var visibility = segments.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
					_segmentTextBlock.Visibility = visibility;
					_segmentComboBox.Visibility = visibility;

					_rescalingComboBox.ItemsSource = rescales;
					_rescalingComboBox.SelectedIndex = 0;

					UpdateDisplayedBoxPlots(boxPlots);
				}
				finally
				{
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

		private void PlotView_MouseMove(object sender, MouseEventArgs args)
		{
			var position = args.GetPosition(_plotView);
			// The hit test is given the pointer position as it is; the category axis
			// is on the left, so the item index comes from position.Y.
			var hitTestArgs = new HitTestArguments(new ScreenPoint(position.X, position.Y), 10);
			var hitTests = _plotView.ActualModel.HitTest(hitTestArgs);

			if (hitTests is not null)
			{
				foreach (var result in hitTests)
				{
					CategoryAxis categoryAxis;
					if (result.Element is CategoryAxis resultCategoryAxis)
					{
						categoryAxis = resultCategoryAxis;
					}
					else if (result.Element is BoxPlotSeries boxPlotSeries)
					{
						categoryAxis = boxPlotSeries.XAxis as CategoryAxis;
					}
					else
					{
						continue;
					}

					// Inverse-transforming the pointer's Y gives a category coordinate, and
					// rounding maps it to the nearest label index, e.g. 2.4 gives 2. The range
					// check drops points above or below the categories.
					var valueOnAxis = (int)System.Math.Round(categoryAxis.InverseTransform(position.Y));

					if (valueOnAxis >= 0 && valueOnAxis < categoryAxis.Labels.Count)
					{
						var label = categoryAxis.Labels[valueOnAxis];

						_toolTipAdorner.Show(label, position);
						return;
					}
				}
			}

			_toolTipAdorner.Hide();
		}

		private void PlotView_MouseLeave(object sender, MouseEventArgs e)
		{
			_toolTipAdorner.Hide();
		}

		private void UpdateDisplayedBoxPlots(MultiKeyDictionary<string, BoxPlot> boxPlots = null)
		{
			if (boxPlots is null)
			{
				boxPlots = DataContext as MultiKeyDictionary<string, BoxPlot>;
			}

			var selectedSegment = _segmentComboBox.SelectedItem as string;
			var selectedRescaleMethod = _rescalingComboBox.SelectedItem as string;

			var selectedBoxPlots = new Dictionary<string, BRASATEC.Analysis.BoxPlots.BoxPlot>();
			foreach (var item in boxPlots)
			{
				if (item.Key[0] == selectedRescaleMethod && item.Key[1] == selectedSegment)
				{
					selectedBoxPlots[item.Key[2]] = item.Value;
				}
			}

			// First throws when no box plot matches the selection. The first plot's precision and
			// locale apply to the whole axis, and a null precision falls back to one decimal, so
			// 2.345 shows as 2.3 in the locale's format.
			var precision = selectedBoxPlots.First().Value.DisplayPrecision ?? DefaultPrecision;
			var locale = selectedBoxPlots.First().Value.DisplayLocale;

			var model = new PlotModel { Title = selectedRescaleMethod };

			if (_segmentComboBox.Items.Count > 1)
			{
				model.Title += " - " + selectedSegment;
			}

			var yAxis = new LinearAxis
			{
				Key = "values",
				Position = AxisPosition.Bottom,
				LabelFormatter = value => value.ToString(string.Format("N{0}", precision), locale),
			};

			model.Axes.Add(yAxis);

			var xAxis = new CategoryAxis
			{
				Key = "items",
				Position = AxisPosition.Left,
				IsPanEnabled = false,
				IsZoomEnabled = false,
				TickStyle = TickStyle.None,
			};

			// The labels come from the dictionary keys in the same order as the series loop below
			// enumerates it, so box i and label i describe the same item.
			xAxis.Labels.AddRange(selectedBoxPlots.Keys);

			// Shorten item labels longer than MaxLabelLength characters to align all of the box plots
			xAxis.LabelFormatter = value =>
			{
				// The formatter gets the category index. A 20-character label becomes its first 10
				// characters plus "...", 13 characters in all, which equals MaxLabelLength.
				var label = xAxis.Labels[(int)value];

				if (label.Length <= MaxLabelLength)
				{
					return label;
				}
				else
				{
					return label.Substring(0, 10) + "...";
				}
			};

			model.Axes.Add(xAxis);

			var boxPlotSeries = new BoxPlotSeries { YAxisKey = yAxis.Key, XAxisKey = xAxis.Key };

			var index = 0;
			foreach (var item in selectedBoxPlots)
			{
				var boxPlot = item.Value;

				var series = new BoxPlotItem(
					index++,
					boxPlot.Minimum,
					boxPlot.FirstQuartile,
					boxPlot.Median,
					boxPlot.ThirdQuartile,
					boxPlot.Maximum)
				{
					Mean = boxPlot.Mean,
				};

				boxPlotSeries.Items.Add(series);
			}

			model.Series.Add(boxPlotSeries);

			_plotView.Model = model;
		}
	}
}
