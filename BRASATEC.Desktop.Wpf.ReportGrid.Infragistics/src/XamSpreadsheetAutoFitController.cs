/*
 * Refits each worksheet's columns to its content once, the first time that sheet is active. The
 * controller listens for the grid's Loaded and ActiveWorksheetChanged events, and each one queues
 * RefitActiveWorksheet at Background priority. That method scans the sheet for its rows and last
 * used column and records the sheet as done. It then fits at once, or, for sheets with at least
 * OverlayRowThreshold rows, adds the adorner cover and waits one more dispatcher turn before
 * fitting. FitColumns selects columns A through the last used one, runs the command, restores the
 * selection and clamps wide columns; the adorner stretches its single card-on-cover child over the
 * grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Infragistics.Controls.Grids;
using Infragistics.Documents.Excel;

namespace BRASATEC.Desktop.Wpf.ReportGrid.Infragistics
{
	/// <summary>
	/// Refits the columns of a <see cref="Worksheet"/> to its content once, on the
	/// first display of that worksheet.
	///
	/// Large sheets show a modal-looking screen (translucent cover + message) over
	/// the grid while the refit runs; the refit is then deferred one dispatcher
	/// frame so that overlay paints before the work.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class XamSpreadsheetAutoFitController
	{
		// Sheets with at least this many rows show the modal overlay while the
		// one-time column AutoFit runs.
		private const int OverlayRowThreshold = 250;

		private const SpreadsheetCommandType AutoFitColumnsCommand = (SpreadsheetCommandType)94;

		private readonly XamSpreadsheet _spreadsheet;
		/// <summary>
		/// Sheets already handled. A sheet is added before its fit runs, so it is never attempted
		/// twice, even if the fit throws.
		/// </summary>
		private readonly HashSet<Worksheet> _refitted = new HashSet<Worksheet>();
		/// <summary>
		/// Set and cleared together with _overlayLayer; both are null whenever no cover is shown.
		/// </summary>
		private XamSpreadsheetResizingAdorner _overlay;
		private AdornerLayer _overlayLayer;

		public XamSpreadsheetAutoFitController(XamSpreadsheet spreadsheet)
		{
			_spreadsheet = spreadsheet;
			_spreadsheet.Loaded += OnLoaded;
			_spreadsheet.ActiveWorksheetChanged += OnActiveWorksheetChanged;
			// Loaded has already been raised here, so waiting for it would skip the sheet that is
			// showing now.
			if (_spreadsheet.IsLoaded)
			{
				Schedule();
			}
		}

		/// <summary>
		/// Unsubscribes and removes any cover; refits already queued on the dispatcher are not
		/// cancelled.
		/// </summary>
		public void Detach()
		{
			_spreadsheet.Loaded -= OnLoaded;
			_spreadsheet.ActiveWorksheetChanged -= OnActiveWorksheetChanged;
			HideOverlay();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			Schedule();
		}

		private void OnActiveWorksheetChanged(object sender, SpreadsheetActiveWorksheetChangedEventArgs e)
		{
			Schedule();
		}

		// Render the grid first; defer the geometry recomputation one frame.
		private void Schedule()
		{
			_spreadsheet.Dispatcher.BeginInvoke(
				new Action(RefitActiveWorksheet),
				System.Windows.Threading.DispatcherPriority.Background);
		}

		private void RefitActiveWorksheet()
		{
			Worksheet worksheet = _spreadsheet.ActiveWorksheet;
			// Loaded and a sheet change can both queue a refit; the set check makes the second one
			// return early.
			if (worksheet == null || _refitted.Contains(worksheet))
			{
				return;
			}

			SpreadsheetSelection selection = _spreadsheet.ActiveSelection;
			if (selection == null)
			{
				// Returns without recording the sheet, so a later event can try it again.
				return;
			}

			// lastColumn stays -1 when no row yields a cell; rows counts the rows the sheet
			// enumerates.
			int lastColumn = -1;
			int rows = 0;
			foreach (WorksheetRow row in worksheet.Rows)
			{
				rows++;
				foreach (WorksheetCell cell in row.Cells)
				{
					if (cell.ColumnIndex > lastColumn)
					{
						lastColumn = cell.ColumnIndex;
					}
				}
			}

			if (lastColumn < 0)
			{
				// An empty sheet is recorded as done so it is not scanned again.
				_refitted.Add(worksheet);
				return;
			}

			_refitted.Add(worksheet);

			// If no adorner layer exists, TryShowOverlay returns false and the fit runs
			// synchronously with no cover.
			if (rows >= OverlayRowThreshold && TryShowOverlay())
			{
				// The second Background deferral lets the newly added cover render before the fit
				// blocks the UI thread.
				_spreadsheet.Dispatcher.BeginInvoke(new Action(() =>
				{
					try
					{
						FitColumns(worksheet, selection, lastColumn);
					}
					finally
					{
						// Runs even if the fit throws, so the cover never stays over the grid.
						HideOverlay();
					}
				}), System.Windows.Threading.DispatcherPriority.Background);
				return;
			}

			FitColumns(worksheet, selection, lastColumn);
		}

		// Select the full column span, auto-fit, then clamp outlier columns.
		private void FitColumns(Worksheet worksheet, SpreadsheetSelection selection, int lastColumn)
		{
			// For example, lastColumn 2 gives the span "A:C".
			string span = ColumnLetter(0) + ":" + ColumnLetter(lastColumn);
			string previousRange = selection.CellRangesAddress;
			try
			{
				// The command acts on the current selection, so the selection is pointed at the
				// column span first.
				selection.CellRangesAddress = span;
				_spreadsheet.ExecuteCommand(AutoFitColumnsCommand, null);
			}
			finally
			{
				// An empty previous address is not restored, which leaves the span selected.
				if (!string.IsNullOrEmpty(previousRange))
				{
					selection.CellRangesAddress = previousRange;
				}
			}

			int maxCharacters = XamSpreadsheetAutoFitBehavior.GetMaxCharacters(_spreadsheet);

			// A value of zero or less turns clamping off.
			if (maxCharacters > 0)
			{
				// Uses 256 width units per character; 40 characters gives a ceiling of 10240. Only
				// wider columns are narrowed.
				int ceiling = maxCharacters * 256;
				for (int c = 0; c <= lastColumn; c++)
				{
					WorksheetColumn column = worksheet.Columns[c];
					if (column.Width > ceiling)
					{
						column.Width = ceiling;
					}
				}
			}
		}

		private bool TryShowOverlay()
		{
			// Removes any earlier cover first, so at most one is tracked.
			HideOverlay();
			AdornerLayer layer = AdornerLayer.GetAdornerLayer(_spreadsheet);
			if (layer == null)
			{
				return false;
			}

			_overlay = new XamSpreadsheetResizingAdorner(_spreadsheet, XamSpreadsheetAutoFitBehavior.GetMessage(_spreadsheet));
			_overlayLayer = layer;
			layer.Add(_overlay);

			return true;
		}

		private void HideOverlay()
		{
			if (_overlayLayer != null && _overlay != null)
			{
				_overlayLayer.Remove(_overlay);
			}
			_overlay = null;
			_overlayLayer = null;
		}

		private static string ColumnLetter(int columnIndex)
		{
			string letter = string.Empty;
			int number = columnIndex + 1;
			while (number > 0)
			{
				// Bijective base 26. Index 27 gives number 28: mod 1 → "B", number 1; mod 0 → "A";
				// result "AB". Index 25 gives "Z".
				int mod = (number - 1) % 26;
				letter = Convert.ToChar(65 + mod) + letter;
				number = (number - mod) / 26;
			}

			return letter;
		}
	}

	/// <summary>
	/// Modal-looking cover over the XamSpreadsheet while the deferred column
	/// AutoFit runs.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class XamSpreadsheetResizingAdorner : Adorner
	{
		/// <summary>
		/// Holds the single content element so WPF treats it as this adorner's visual child.
		/// </summary>
		private readonly VisualCollection _visuals;
		private readonly FrameworkElement _content;

		public XamSpreadsheetResizingAdorner(UIElement adornedElement, string message)
			: base(adornedElement)
		{
			_visuals = new VisualCollection(this);
			_content = BuildContent(message);
			_visuals.Add(_content);
		}

		protected override int VisualChildrenCount
		{
			get { return _visuals.Count; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return _visuals[index];
		}

		/// <summary>
		/// Ignores the constraint and takes the adorned grid's rendered size, so the cover spans
		/// the whole grid.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			Size size = AdornedElement.RenderSize;
			_content.Measure(size);
			return size;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			_content.Arrange(new Rect(new Point(0.0, 0.0), AdornedElement.RenderSize));
			return finalSize;
		}

		private static FrameworkElement BuildContent(string message)
		{
			Border cover = new Border
			{
				Background = new SolidColorBrush(Color.FromArgb(0x99, 0xFF, 0xFF, 0xFF)),
			};

			StackPanel panel = new StackPanel
			{
				Orientation = System.Windows.Controls.Orientation.Vertical,
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center,
			};

			panel.Children.Add(new System.Windows.Controls.TextBlock
			{
				Text = message,
				FontSize = 16,
				FontWeight = FontWeights.SemiBold,
				HorizontalAlignment = HorizontalAlignment.Center,
			});

			// White card with a gray border, padded for breathing room.
			Border card = new Border
			{
				Background = Brushes.White,
				BorderBrush = Brushes.Gray,
				BorderThickness = new Thickness(1.0),
				CornerRadius = new CornerRadius(4.0),
				Padding = new Thickness(20.0, 16.0, 20.0, 16.0),
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center,
				SnapsToDevicePixels = true,
				Child = panel,
			};
			cover.Child = card;

			return cover;
		}
	}
}
