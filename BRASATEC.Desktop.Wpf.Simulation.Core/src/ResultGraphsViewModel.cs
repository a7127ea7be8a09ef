/*
 * Turns dictionaries of pie, bar, column, line and scatter data into one ordered list of chart
 * items and exposes the selected item's data for binding. Selecting an index copies that item's
 * chart type and its five data references into separate properties, of which at most the one
 * matching the type is set, and notifies the view for each. A save command renders the chart
 * control passed as its parameter to a PNG file the user picks, then offers to open it.
 */
using Infragistics.Controls.Charts;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Desktop.Wpf.Simulation.Core
{
    public class ResultGraphsViewModel : BindableBase
    {
        #region Private Fields

        private ChartType _selectedChartType;
        private CategoricalChartDataCollection _pieChartInfo;
        private ObservableCollection<CategoricalChartSeries> _barChartInfo;
        /// <summary>
        /// Starts at -1, meaning nothing is selected; the constructor moves it to 0 when any chart
        /// exists.
        /// </summary>
        private int _selectedIndex = -1;
        private bool _enableZooming;
        /// <summary>
        /// NaN until the view or a caller assigns a zoom span; nothing in this class computes one.
        /// </summary>
        private double _zoomMaximumItemSpan = Double.NaN;
        private double _zoomToItemSpan = Double.NaN;
        private ObservableCollection<CategoricalChartSeries> _columnChartInfo;
        private ObservableCollection<CategoricalChartSeries> _lineChartInfo;
        private ObservableCollection<NumericChartSeries> _scatterChartInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Only reached through the public constructor's this() call, which makes sure the save
        /// command exists before any chart is added.
        /// </summary>
        private ResultGraphsViewModel()
        {
            SaveChartImageCommand = new DelegateCommand<object>(SaveChartImageExecute);
        }

        /// <summary>
        /// All sources are optional; a null or empty dictionary contributes no items, and with no
        /// items at all SelectedIndex stays -1.
        /// </summary>
        public ResultGraphsViewModel(IDictionary<string, CategoricalChartDataCollection> pieCharts = null,
            IDictionary<string, ObservableCollection<CategoricalChartSeries>> barCharts = null,
            IDictionary<string, ObservableCollection<CategoricalChartSeries>> columnCharts = null,
            MultiKeyDictionary<string, ObservableCollection<CategoricalChartSeries>> lineSeries = null,
            MultiKeyDictionary<string, ObservableCollection<NumericChartSeries>> numericSeries = null,
            string piesLabel = "Shares")
            : this()
        {
            ObservableCollection<ResultGraphsInfoItem> available = new ObservableCollection<ResultGraphsInfoItem>();
            // Items are added in a fixed order (pies, bars, columns, lines, scatters), so index 0
            // is the first pie whenever any pie exists.
            if (pieCharts != null && pieCharts.Any())
            {
                foreach (var pair in pieCharts)
                {
                    available.Add(ResultGraphsInfoItem.CreatePie(piesLabel, pair.Key, pair.Value));
                }

                // The largest pie decides the threshold: with pies of 12 and 60 entries the
                // maximum is 60, which is over 50, so the threshold becomes 1; otherwise it is 0.
                int maxChart = pieCharts.Values.Select(x => x.Count).Max();
                
                this.PieChartOtherThreshold = maxChart > 50 ? 1 : 0;
            }

            if (barCharts != null && barCharts.Any())
            {
                foreach (var key in barCharts.Keys)
                {
                    available.Add(ResultGraphsInfoItem.CreateBar(key, barCharts[key]));
                }
            }

            if (columnCharts != null && columnCharts.Any())
            {
                foreach (var key in columnCharts.Keys)
                {
                    available.Add(ResultGraphsInfoItem.CreateColumn(key, columnCharts[key]));
                }
            }

            if (lineSeries != null && lineSeries.Any())
            {
                // Line and scatter sources are keyed by two strings: the first becomes the item's
                // label and the second its segment.
                foreach (var keySet in lineSeries.Keys)
                {
                    var title = keySet[0];
                    var item = keySet[1];
                    var collection = lineSeries[keySet];

                    available.Add(ResultGraphsInfoItem.CreateLine(title, item, lineSeries[keySet]));
                }
            }

            if (numericSeries != null && numericSeries.Any())
            {
                foreach (var keySet in numericSeries.Keys)
                {
                    var title = keySet[0];
                    var item = keySet[1];
                    var collection = numericSeries[keySet];

                    available.Add(ResultGraphsInfoItem.CreateScatter(title, item, numericSeries[keySet]));
                }
            }


            AvailableGraphs = available;

            if (AvailableGraphs.Any())
            {
                // Setting the property rather than the field makes the setter load the first
                // item's chart data.
                SelectedIndex = 0;
            }
        }

        #endregion

        #region Public Properties

        public ObservableCollection<ResultGraphsInfoItem> AvailableGraphs { get; }

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                // SetProperty returns false when the index is unchanged, so reselecting the same
                // chart does nothing; a negative index is stored without loading data, and an
                // index at or past the count makes the indexer throw.
                if (SetProperty(ref _selectedIndex, value) && _selectedIndex >= 0)
                {
                    var select = AvailableGraphs[_selectedIndex];

                    SelectedChartType = select.Type;
                    PieChartInfo = select.PieInfo;
                    BarChartInfo = select.BarInfo;
                    ColumnChartInfo = select.ColumnInfo;
                    LineChartInfo = select.LineInfo;
                    ScatterChartInfo = select.ScatterInfo;

                    // Raised again after the setters because SetProperty stays silent when a
                    // reference is unchanged, for example null to null when moving between two
                    // line charts; this makes every chart binding re-evaluate on each new
                    // selection.
                    RaisePropertyChanged(nameof(SelectedChartType));
                    RaisePropertyChanged(nameof(PieChartInfo));
                    RaisePropertyChanged(nameof(BarChartInfo));
                    RaisePropertyChanged(nameof(ColumnChartInfo));
                    RaisePropertyChanged(nameof(LineChartInfo));
                    RaisePropertyChanged(nameof(ScatterChartInfo));
                }
            }
        }

        public ChartType SelectedChartType
        {
            get => _selectedChartType;
            private set
            {
                SetProperty(ref _selectedChartType, value);
            }
        }

        public CategoricalChartDataCollection PieChartInfo
        {
            get => _pieChartInfo;
            private set
            {
                // The threshold is fixed in the constructor, but it is re-announced with each new
                // pie so the chart picks it up together with the data.
                if (SetProperty(ref _pieChartInfo, value))
                {
                    RaisePropertyChanged(nameof(PieChartOtherThreshold));
                }
            }
        }

        public double PieChartOtherThreshold { get; }

        public ObservableCollection<CategoricalChartSeries> BarChartInfo
        {
            get => _barChartInfo;
            private set
            {
                SetProperty(ref _barChartInfo, value);
            }
        }

        public bool EnableZooming
        {
            get => _enableZooming;
            set
            {
                SetProperty(ref _enableZooming, value);
            }
        }

        public double ZoomMaximumItemSpan
        {
            get => _zoomMaximumItemSpan;
            set { SetProperty( ref _zoomMaximumItemSpan, value); }
        }

        public double ZoomToItemSpan
        {
            get => _zoomToItemSpan;
            set { SetProperty(ref _zoomToItemSpan, value); }
        }

        public ObservableCollection<CategoricalChartSeries> ColumnChartInfo
        {
            get => _columnChartInfo;
            private set
            {
                SetProperty(ref _columnChartInfo, value);
            }
        }

        public ObservableCollection<CategoricalChartSeries> LineChartInfo
        {
            get => _lineChartInfo;
            private set
            {
                SetProperty(ref _lineChartInfo, value);
            }
        }

        public ObservableCollection<NumericChartSeries> ScatterChartInfo
        {
            get => _scatterChartInfo;
            private set
            {
                SetProperty(ref _scatterChartInfo, value);
            }
        }

        /// <summary>
        /// Its parameter is expected to be the chart control itself; anything that is neither kind
        /// of chart is ignored without showing a dialog.
        /// </summary>
        public DelegateCommand<object> SaveChartImageCommand { get; set; }

        #endregion

        #region Command Execute

        [ExcludeFromCodeCoverage]
        private void SaveChartImageExecute(object parameter)
        {
            RenderTargetBitmap bmp;
            switch (parameter)
            {
                case XamPieChart pie:
                    // Renders at the control's current on-screen size, truncated to whole pixels,
                    // at 96 DPI; a 640.7 by 480 chart yields a 640 by 480 image.
                    bmp = new RenderTargetBitmap((int)pie.ActualWidth, (int)pie.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                    bmp.Render(pie);
                    break;
                case XamDataChart chart:
                    bmp = new RenderTargetBitmap((int)chart.ActualWidth, (int)chart.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                    bmp.Render(chart);
                    break;
                default:
                    return;
            }

            var dialog = new SaveFileDialog { Title = "Save Image", DefaultExt = ".png", Filter = "PNG Files (*.png)|*.png" };
            var selected = AvailableGraphs[SelectedIndex];
            // The suggested file name is the selected item's label with a .png extension.
            dialog.FileName = Path.Combine(dialog.InitialDirectory, $"{selected.Label}.png");
            
            
            // ShowDialog returns a nullable bool; null is treated as a cancel, like false.
            if (dialog.ShowDialog() ?? false)
            {

                // The dialog opens the stream on the chosen path, and it is disposed after the
                // encoder writes the single PNG frame.
                using (Stream fileStream = dialog.OpenFile())
                {
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bmp));
                    encoder.Save(fileStream);
                }

                MessageBoxResult result = MessageBox.Show("The file saved successfully. Would you like to open it?", "Export successful", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    // Hands the saved path to Process.Start only when the user answers Yes.
                    Process.Start(dialog.FileName);
                }
            }
        }


        #endregion
    }

    /// <summary>
    /// Builds a pie slice tooltip from three bound values: a ready-made text, a category name and a
    /// numeric share.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class PieChartToolTipConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// A non-empty string in the first slot wins outright; otherwise the category (empty when
        /// it is not a string) is returned, with a percentage appended when the third value is a
        /// double.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Single value?
            if (values[0] is string value && !string.IsNullOrEmpty(value))
            {
                return value;
            }

            var category = values[1] as string ?? string.Empty;

            object item = values[2];
            if (item is double)
            {
                var fraction = (double)item;

                // The share is taken as already on a 0 to 100 scale: 25 is divided to 0.25, and
                // the P format shows it as 25 percent with the culture's percent sign and
                // decimals.
                return $"{category} ({(fraction / 100).ToString("P", culture)})";
            }
              
            return category;
        }

        /// <summary>
        /// Converting back is not supported; it returns an empty array for any input.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return Array.Empty<object>();
        }
    }
}
