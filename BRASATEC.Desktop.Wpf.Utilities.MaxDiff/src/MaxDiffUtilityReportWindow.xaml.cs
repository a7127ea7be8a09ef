/*
 * Builds and shows a MaxDiff utility summary report and exports it to Excel. The view model feeds
 * item labels, a utility provider and optional segmentation and weighting from the segment menu
 * into a report object. From that report it fills a workbook for the grid view and builds bar
 * chart and box plot series; the export command later saves that same workbook. The window
 * code-behind adjusts grid and chart behaviour during editing, and ToolTipAdorner draws a wrapping
 * text block at a chosen point over an element.
 */
using Infragistics.Documents.Excel;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Ribbon;
using Microsoft.Win32;
using OxyPlot.Wpf;
using BRASATEC.Analysis.BoxPlots;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityReport;
using BRASATEC.Analysis.Weighting;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.BoxPlots;
using BRASATEC.Desktop.Wpf.Data.Segmentation;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;
using BRASATEC.Desktop.Wpf.ReportGrid.Infragistics;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.SpecializedCollections;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using MessageBox = System.Windows.MessageBox;
using Window = System.Windows.Window;

namespace BRASATEC.Desktop.Wpf.Utilities.MaxDiff
{
    /// <summary>
    /// Interaction logic for MaxDiffUtilityReportWindow.xaml
    /// </summary>
    public partial class MaxDiffUtilityReportWindow : XamRibbonWindow
    {
        private readonly Popup _currentPopup;
        public MaxDiffUtilityReportWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each click flips the slice between exploded and normal, so a second click on the same
        /// slice puts it back.
        /// </summary>
        private void PieChart_SliceClick(object sender, Infragistics.Controls.Charts.SliceClickEventArgs e)
        {
            e.IsExploded = !e.IsExploded;
        }

        private void DataPresenterBase_OnExecutingCommand(object sender, ExecutingCommandEventArgs e)
        {
            // The busy cursor is set for every command, not only for paste.
            UIServices.SetBusyState();
            if (e.Command == DataPresenterCommands.Paste)
            {
                var grid = (XamDataGrid)sender;
                var numClipboardRecords = RecordsToPasteInClipboard();
                // Counts the records below the active one: with 10 records and the active record
                // at index 6, this gives 3.
                var blankRecordsInGrid = grid.Records.Count - 1 - grid.ActiveRecord.Index;
                // Create new blank records to the grid if needed.
                if (blankRecordsInGrid < numClipboardRecords)
                {
                    // The active record plus the ones below it take pasted rows, so this adds rows
                    // to reach the clipboard count, minus one. With 5 clipboard lines and 3
                    // records below, it adds one record. The DataSource must be an
                    // ObservableCollection of BindableDynamicDictionary or the cast throws.
                    for (int index = 1; index < numClipboardRecords - blankRecordsInGrid; index++)
                    {
                        ((ObservableCollection<BindableDynamicDictionary>)grid.DataSource).Add(new BindableDynamicDictionary());
                    }
                }
            }
        }
        private int RecordsToPasteInClipboard()
        {
            var value = Clipboard.GetData(DataFormats.Text) as string;
            if (value == null)
                return 0;
            // Counts newline characters, so text whose every row ends in a newline counts one per
            // row, and a final row without one is not counted. Non-text clipboard content gives 0.
            return value.ToCharArray().Count(c => c == '\n');
        }
        private void RibbonClick_OnHandler(object sender, RoutedEventArgs e)
        {
            if (_currentPopup != null)
            {
                // The popup's parent is taken to be a Grid whose first child is the data grid;
                // committing its edit keeps a pending cell value from being lost when the ribbon
                // is used.
                var grid = (XamDataGrid)((Grid)_currentPopup.Parent).Children[0];
                grid.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
            }
        }
    }

    public class MaxDiffUtilityReportWindowViewModel : Prism.Mvvm.BindableBase
    {
        private readonly IList<string> _itemLabels;
        private readonly int _itemsPerTask;
        private readonly IMaxDiffUtilityProvider _utilityProvider;
        private readonly IDemographicProvider _demographicProvider;
        private readonly System.Globalization.CultureInfo _locale;
        private Infragistics.Documents.Excel.Workbook _reportWorkbook;

        /// <summary>
        /// Creates both commands; the public constructor chains here through this(). Export can
        /// only run once a report workbook exists.
        /// </summary>
        private MaxDiffUtilityReportWindowViewModel()
        {
            UpdateReportCommand = new Prism.Commands.DelegateCommand(UpdateReportExecute);
            ExcelReportCommand = new Prism.Commands.DelegateCommand(ExcelReportExecute, () => ReportWorkbook != null);
        }

        public MaxDiffUtilityReportWindowViewModel(IList<string> itemLabels, int itemsPerTask, IMaxDiffUtilityProvider utilityProvider, string utilityRunLabel, IDemographicProvider demographicProvider, System.Globalization.CultureInfo locale, IDictionary<string, string> additionalSettings) : this()
        {
            _itemLabels = itemLabels;
            _itemsPerTask = itemsPerTask;
            _utilityProvider = utilityProvider;
            _demographicProvider = demographicProvider;
            _locale = locale;

            WindowTitle = $"Utility Summary Report ({utilityRunLabel})";
            // The segment menu gets a factory that always yields the default analysis method.
            SegmentationViewModel = new SegmentMenuToolViewModel(demographicProvider, additionalSettings, () => default(SegmentationAnalysisMethod));

            // Runs last because it reads SegmentationViewModel, so the report is built before the
            // constructor returns.
            UpdateReportExecute();
        }

        public Visibility AppMenuVisibility
        {
            // Always collapsed, so this window never shows the application menu.
            get { return Visibility.Collapsed; }
        }

        public string WindowTitle { get; }

        public Workbook ReportWorkbook
        {
            get { return _reportWorkbook; }
            private set { SetProperty(ref _reportWorkbook, value); }
        }


        public Prism.Commands.DelegateCommand UpdateReportCommand { get; }
        private void UpdateReportExecute()
        {
            UIServices.SetBusyState();

            var excelGrid = new ReportGridWorkbook(_locale, WorkbookFormat.Excel2007);

            try
            {
                ISegmentationProvider segmentationProvider = null;
                // IsChecked is nullable, so a partly checked option (null) counts as selected
                // here, the same as a checked one.
                if (SegmentationViewModel.SegmentOptions?.Any(v => v.IsChecked != false) == true)
                {
                    // Maps each selected option name to its fully checked subcategory names.
                    // Duplicate option names make ToDictionary throw, which the catch below
                    // reports.
                    var segmentDict = SegmentationViewModel.SegmentOptions
                        .Where(o => o.IsChecked != false)
                        .ToDictionary(k => k.Name,
                                      v => v.SubCategories
                                            .Where(c => c.IsChecked == true)
                                            .Select(c => c.Name)
                                            .ToArray());

                    segmentationProvider = SegmentationProvider.Create(_demographicProvider, segmentDict, _locale, SegmentationViewModel.SegmentAnalysisMethod);
                }


                IRespondentWeightingProvider weightingProvider = null;
                // Single throws when no weight option or more than one is checked; that also lands
                // in the catch. Choosing "None" leaves weighting null.
                if (SegmentationViewModel.WeightOptions?.Any() == true &&
                    SegmentationViewModel.WeightOptions.Single(v => v.IsChecked).Label != "None")
                {
                    weightingProvider = RespondentWeightingProvider.Create(_demographicProvider, SegmentationViewModel.WeightOptions.Single(v => v.IsChecked).Label, _locale);
                }

                var reportInfo = new MaxDiffUtilityReportInfo(_itemLabels, _itemsPerTask, _utilityProvider, segmentationProvider, weightingProvider);
                // Runs without a cancellation token, so report generation cannot be stopped part
                // way.
                reportInfo.Generate(false, System.Threading.CancellationToken.None);

                MaxDiffUtilityReportGenerator.Generate(excelGrid, reportInfo);
                // Applies the current Precision using the workbook's own culture.
                ReportGridWorkbook.UpdateWorkbookPrecision(excelGrid.Workbook, Precision, excelGrid.Workbook.Culture);

                // The charts use the same precision and labels as the workbook, so all views show
                // matching rounding.
                BarCharts = reportInfo.ToBarCharts(_itemLabels, Precision, _locale);
                BoxPlots = reportInfo.ToBoxPlots(_itemLabels, Precision, _locale);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred creating the report: " + ex.Message, "Report generation failed",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            // This runs even after a failure, so ReportWorkbook may hold a partly filled workbook,
            // while BarCharts and BoxPlots keep their earlier values.
            ReportWorkbook = excelGrid.Workbook;
        }

        public Prism.Commands.DelegateCommand ExcelReportCommand { get; private set; }
        private void ExcelReportExecute()
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog()
                {
                    Title = "Export To Excel",
                    DefaultExt = ".xlsx",
                    Filter = "Excel Workbook (*.xlsx)|*.xlsx|Excel 97-2003 Workbook (*.xls)|*.xls",
                    FileName = "Utility Report.xlsx"
                };
                if (saveFileDialog.ShowDialog() ?? false)
                {
                    var file = saveFileDialog.FileName;

                    // A name ending in "xls" is saved in 97-2003 format; any other name, including
                    // ".xlsx", is saved in the 2007 format.
                    if (file.EndsWith("xls"))
                    {
                        ReportWorkbook.SetCurrentFormat(WorkbookFormat.Excel97To2003);
                    }
                    else
                    {
                        ReportWorkbook.SetCurrentFormat(WorkbookFormat.Excel2007);
                    }
                    // Saves the same workbook shown in the window, so it carries the current
                    // precision.
                    ReportWorkbook.Save(file);

                    var answer = MessageBox.Show("The file saved successfully.  Would you like to open it?", "Export successful", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (answer == MessageBoxResult.Yes)
                    {
                        // Hands the saved path to Process.Start so it opens in whatever program
                        // the system links to that file type.
                        Process.Start(file);
                    }

                }
            }
            catch (Exception ex)
            {
                // Catches failures from the dialog, the save, or opening the file, and reports
                // them without closing the window.
                MessageBox.Show("An error occurred during the export: " + ex.Message, "Export failed",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        public SegmentMenuToolViewModel SegmentationViewModel { get; }

        /// <summary>
        /// Starts at two decimal places for both the workbook and the charts.
        /// </summary>
        private int _precision = 2;
        public int Precision
        {
            get { return _precision; }
            set
            {
                // SetProperty returns true only when the value changed, so equal values do
                // nothing. Only the workbook is reformatted, here with the view model's locale;
                // the charts keep the old precision until the report is rebuilt.
                if (SetProperty(ref _precision, value))
                    ReportGridWorkbook.UpdateWorkbookPrecision(ReportWorkbook, _precision, _locale);
            }
        }

        private MultiKeyDictionary<string, CategoricalChartSeries> _barCharts;
        public MultiKeyDictionary<string, CategoricalChartSeries> BarCharts
        {
            get { return _barCharts; }
            private set { SetProperty(ref _barCharts, value); }
        }

        private MultiKeyDictionary<string, BoxPlot> _boxPlots;
        public MultiKeyDictionary<string, BoxPlot> BoxPlots
        {
            get { return _boxPlots; }
            private set { SetProperty(ref _boxPlots, value); }
        }
    }

    //An adorner that holds a tooltip which info we will display at a given position
    class ToolTipAdorner : Adorner
    {
        /// <summary>
        /// This adorner's only visual child; it is created hidden and shown by Show.
        /// </summary>
        TextBlock _tooltip;
        private Point _position;

        public ToolTipAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The alpha of 200 gives a partly see-through white background, and the 200 maximum
            // width makes long text wrap.
            _tooltip = new TextBlock()
            {
                Background = new SolidColorBrush(Color.FromArgb(200, 255, 255, 255)),
                Foreground = Brushes.Black,
                Padding = new Thickness(5),
                Visibility = Visibility.Hidden,
                TextWrapping = TextWrapping.Wrap,
                MaxWidth = 200
            };

            // Registering the text block as a visual child lets it render; the child count and
            // GetVisualChild below must agree with this single child.
            AddVisualChild(_tooltip);
        }

        public void Show(string text, Point position)
        {
            // Text is only assigned when it differs, so repeated calls with the same text leave
            // the block's text untouched.
            if (_tooltip.Text != text)
            {
                _tooltip.Text = text;
            }
            _position = position;
            _tooltip.Visibility = Visibility.Visible;
            // Invalidating triggers a new layout pass, so ArrangeOverride places the tooltip at
            // the new position.
            InvalidateVisual();
        }

        public void Hide()
        {
            _tooltip.Visibility = Visibility.Hidden;
            InvalidateVisual();
        }

        protected override int VisualChildrenCount => 1;

        /// <summary>
        /// The index is ignored because there is exactly one child.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return _tooltip;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // A hidden tooltip is not arranged, so it keeps its last placement until shown again.
            if (_tooltip.Visibility == Visibility.Visible)
            {
                // Places the text block with its top-left corner at the stored position, in the
                // adorned element's coordinates, at its desired size.
                _tooltip.Arrange(new Rect(_position, _tooltip.DesiredSize));
            }

            return finalSize;
        }
    }
}
