/*
 * Serves as the base for analysis runners: it holds the dialog, license, event and data services
 * that derived types use, and supplies shared pieces around a run. It offers fixed report and
 * utility output choices, writes a two-column settings summary either into a FarPoint sheet or
 * through an IReportGrid, and creates the run's output folder under the study. GetDataTable
 * prepares respondent data for a run. It resolves the respondent-number column, checks that column
 * and the required columns against the data schema, verifies the segment variables in use, drops
 * filters that no longer exist, checks filter logic and returns the filtered view, throwing as
 * soon as any step fails. Derived types supply the computation, their misc options, the selected
 * option collections and disposal.
 */
using System;
using System.IO;
using System.Linq;
using System.Media;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;

using FarPoint.Win.Spread;
using BRASATEC.Shared.OperationResult;

using System.Collections.Generic;
using System.Collections.ObjectModel;

using BRASATEC.Shared.ReportGrid.Abstractions;

using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;

using BRASATEC.LighthouseStudio.BinaryFormatter;

using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;


namespace BRASATEC.ZaldeVia.Classes
{
    public abstract class Analyzer : IDisposable
    {
        /// <summary>
        /// Set once by the constructor; it is a protected field so derived runners reach the same
        /// data manager that was given to the base.
        /// </summary>
        protected DataManager DataManager;

        protected Analyzer(
            IDialogService dialogService,
            ILicenseManager licenseManager,
            DataManager dataManager,
            IEventManager eventManager)
        {
            DialogService = dialogService;
            LicenseManager = licenseManager;
            EventManager = eventManager;
            DataManager = dataManager;
        }

        public abstract Task<OperationResult<AnalyzerResult>> ComputeClickedAsync(
            IExercise oExercise,
            IExerciseAna oExerciseAna,
            string strRunName,
            global::LighthouseStudio.Core.ViewModels.AnalysisManagerWindowViewModel utilityRunManagerViewModel,
            System.Windows.Window window,
            WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration);

        /// <summary>
        /// Returns a new collection on each call, with XLSX before XLS, so a caller can change it
        /// without affecting later calls.
        /// </summary>
        public ObservableCollection<ReportFileOptions> GetAvailableReportFileOptions()
        {
            return new ObservableCollection<ReportFileOptions>(
                new List<ReportFileOptions>() {ReportFileOptions.REPORT_XLSX, ReportFileOptions.REPORT_XLS});
        }

        /// <summary>
        /// Online simulation is always offered. HBU is added first only when bAllowHbu is true, so
        /// the default gives two options and false gives one.
        /// </summary>
        public ObservableCollection<UtilityFileOptions> GetAvailableUtilityFileOptions(bool bAllowHbu = true)
        {
            var options = new ObservableCollection<UtilityFileOptions>();

            if (bAllowHbu)
            {
                options.Add(UtilityFileOptions.UTILITIES_HBU);
            }

            options.Add(UtilityFileOptions.UTILITIES_ONLINE_SIM);

            return options;
        }

        public abstract ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions();

        public abstract void Dispose();

        /// <summary>
        /// Builds the sheet row by row: a Setting/Value header, the study path, the exercise-wide
        /// settings, then the settings for selectedAnaType. RowCount grows by one for each row
        /// written and curRow moves with it. Example: two exercise settings and three type settings
        /// write 1 + 1 + 2 + 3 = 7 rows.
        /// </summary>
        public SheetView GetSettingsSummarySheet(IExerciseAna ana,
            string respCountMatchingFilter,
            AnalysisSettingsEnum selectedAnaType)
        {
#pragma warning disable DF0031 // Remote code execution may be possible
            // Both summaries are fetched before the sheet is built, so each is read from the
            // exercise once.
            var exerciseSettingsSummary = ana.GetExerciseSettingsSummary(respCountMatchingFilter);
#pragma warning restore DF0031 // Remote code execution may be possible

#pragma warning disable DF0031 // Remote code execution may be possible
            var typeSummary = ana.GetTypeSpecificSettingsSummary(selectedAnaType);
#pragma warning restore DF0031 // Remote code execution may be possible

            SheetView sheet = new SheetView("Settings Summary")
            {
                ColumnCount = 2
            };
            var curRow = 0;
            sheet.RowCount++;
            sheet.Cells[curRow, 0].Value = "Setting";
            // The header cells and each label cell in column 0 get a one-pixel black line border;
            // value cells in column 1 get none.
            sheet.Cells[curRow, 0].Border = new FarPoint.Win.LineBorder(Color.Black, 1, false, false, false, true);
            sheet.Cells[curRow, 1].Value = "Value";
            sheet.Cells[curRow, 1].Border = new FarPoint.Win.LineBorder(Color.Black, 1, false, false, false, true);

            curRow++;

            sheet.RowCount++;

            sheet.Cells[curRow, 0].Value = "Study Path";
            sheet.Cells[curRow, 0].Border = new FarPoint.Win.LineBorder(Color.Black, 1, false, false, true, false);
            sheet.Cells[curRow, 1].Value = GlobalVariablesSingleton.Study.Filename;
            curRow++;

            foreach (var exerciseSetting in exerciseSettingsSummary)
            {
                sheet.RowCount++;
                sheet.Cells[curRow, 0].Value = exerciseSetting.Label;
                sheet.Cells[curRow, 0].Border = new FarPoint.Win.LineBorder(Color.Black, 1, false, false, true, false);
                sheet.Cells[curRow, 1].Value = exerciseSetting.Value;
                curRow++;
            }

            foreach (var typeSetting in typeSummary)
            {
                sheet.RowCount++;
                sheet.Cells[curRow, 0].Value = typeSetting.Label;
                sheet.Cells[curRow, 0].Border = new FarPoint.Win.LineBorder(Color.Black, 1, false, false, true, false);
                sheet.Cells[curRow, 1].Value = typeSetting.Value;
                curRow++;
            }

            // Widths are set after all rows exist: 250 for labels and 400 for values.
            sheet.Columns[0].Width = 250;
            sheet.Columns[1].Width = 400;

            return sheet;
        }

        /// <summary>
        /// Writes the same rows as the SheetView overload into a new "Settings Summary" tab of the
        /// given grid, with bold header text and regular text elsewhere; each LineFeed ends a row.
        /// Unlike the sheet version, the summaries are read from ana inside the loops, and every
        /// cell uses the header cell style.
        /// </summary>
        public void GetSettingsSummarySheet(IExerciseAna ana,
            string respCountMatchingFilter,
            AnalysisSettingsEnum selectedAnaType,
            IReportGrid reportGrid)
        {
            reportGrid.AddTab("Settings Summary");

            reportGrid.Write("Setting",
                ReportGridContentType.String, null,
                ReportGridAlignment.Left, ReportGridCellStyles.Header,
                null, ReportGridFontStyles.Bold);
            reportGrid.Write("Value",
                ReportGridContentType.String, null,
                ReportGridAlignment.Left, ReportGridCellStyles.Header,
                null, ReportGridFontStyles.Bold);

            reportGrid.LineFeed();

            reportGrid.Write("Study Path",
                ReportGridContentType.String, null,
                ReportGridAlignment.Left, ReportGridCellStyles.Header,
                null, ReportGridFontStyles.Regular);

            reportGrid.Write(GlobalVariablesSingleton.Study.Filename,
                ReportGridContentType.String, null,
                ReportGridAlignment.Left, ReportGridCellStyles.Header,
                null, ReportGridFontStyles.Regular);

            reportGrid.LineFeed();

            foreach (var exerciseSetting in ana.GetExerciseSettingsSummary(respCountMatchingFilter))
            {
                reportGrid.Write(exerciseSetting.Label,
                    ReportGridContentType.String, null,
                    ReportGridAlignment.Left, ReportGridCellStyles.Header,
                    null, ReportGridFontStyles.Regular);
                reportGrid.Write(exerciseSetting.Value,
                    ReportGridContentType.String, null,
                    ReportGridAlignment.Left, ReportGridCellStyles.Header,
                    null, ReportGridFontStyles.Regular);
                reportGrid.LineFeed();
            }

            foreach (var typeSetting in ana.GetTypeSpecificSettingsSummary(selectedAnaType))
            {
                reportGrid.Write(typeSetting.Label,
                    ReportGridContentType.String, null,
                    ReportGridAlignment.Left, ReportGridCellStyles.Header,
                    null, ReportGridFontStyles.Regular);
                reportGrid.Write(typeSetting.Value,
                    ReportGridContentType.String, null,
                    ReportGridAlignment.Left, ReportGridCellStyles.Header,
                    null, ReportGridFontStyles.Regular);
                reportGrid.LineFeed();
            }
        }

        /// <summary>
        /// Builds the path study folder, then "Analysis Runs", then the run name, and creates it
        /// along with any missing parents; an existing folder is reused as is. Example: run name
        /// "Run1" gives a Run1 folder inside the study's Analysis Runs folder. The read-only check
        /// throws before any run output is written there.
        /// </summary>
        public static string CreateAnalysisManagerPath(IDialogService dialogService, string strRunName, System.Windows.Window oParent)
        {
            string strAnaFolder = Path.Combine(GlobalVariablesSingleton.Study.StudyFolder, "Analysis Runs", strRunName);
            DirectoryInfo dirInfo = Directory.CreateDirectory(strAnaFolder);
            if (dirInfo.Attributes.HasFlag(FileAttributes.ReadOnly))
            {
                throw new Exception(strAnaFolder + " is marked read-only therefore no files can be written.");
            }
            return strAnaFolder;
        }

        protected ILicenseManager LicenseManager { get; }
        protected IEventManager EventManager { get; }
        protected IDialogService DialogService { get; }

        public abstract ObservableCollection<ReportFileOptions> SelectedReportFileOptions { get; set; }
        public abstract ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions { get; set; }
        public abstract ObservableCollection<MiscFileOptions> SelectedMiscFileOptions { get; set; }

        /// <summary>
        /// Verifies only the segment variables whose names appear in oColNames, matched with the
        /// set's default case-sensitive comparison; when no segments are defined, nothing is
        /// checked. All problems are gathered first, then shown together in a report window before
        /// the IgnoredException stops the run.
        /// </summary>
        private static void CheckSegmentVariables(IEnumerable<string> oColNames, IDialogService dialogService, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager)
        {
            List<SegmentVariable> segments = dataManager.SegmentVariables.ToList();
            if (segments.Count > 0)
            {
                var used = new HashSet<string>(oColNames);
                var usedSegments = segments.Where(s => used.Contains(s.Name));
                var errors = new ErrorQueryResultList();
                var filterManager = GlobalVariablesSingleton.Study.FilterManager;

                foreach (SegmentVariable seg in usedSegments)
                {
                    SegmentVariableExtensions.VerifySegmentVariable(seg, filterManager, errors, GlobalVariablesSingleton.Study);
                }

                if (errors.Count > 0)
                {
                    SystemSounds.Exclamation.Play();
#pragma warning disable DF0031 // Remote code execution may be possible
                    var message = "The following variables contain errors:\r\n\r\n" + errors.AggregateMessages() + "\r\n\r\nThe problem must be fixed to continue.";
#pragma warning restore DF0031 // Remote code execution may be possible
                    var reportWindow = new global::LighthouseStudio.Core.WPF.Windows.TextReportWindow { DataContext = new global::LighthouseStudio.Core.ViewModels.TextReportViewModel("Analysis Errors", message, null, false, null) };
                    dialogService.Show(reportWindow, true);
                    throw new IgnoredException("There is a problem with segment and weight variables. The problem must be fixed to continue.");
                }
            }
        }

        /// <summary>
        /// Each check relies on the ones before it: the schema must have columns before any column
        /// is looked up, and filters are pruned of deleted names before their logic is verified and
        /// applied.
        /// </summary>
        public static RespondentsDataView GetDataTable(
            IReporter oReporter, IDialogService dialogService, ILicenseManager licenseManager,
            ERespondentNumbering.Enum numbering, string numberingField,
            IEnumerable<string> columnsToCheckInclude, IEnumerable<string> segmentsToCheck,
            List<string> filter, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager, bool ignoreUniqueError = false)
        {
            // INTERNAL maps to sys_RespNum, SEQUENTIAL to sys_SequentialRespNum, and OTHER to
            // numberingField as given. Any other value leaves the name empty, which then fails the
            // existence check below.
            string respNumCol = "";

            switch (numbering)
            {
                case ERespondentNumbering.Enum.INTERNAL:
                    respNumCol = "sys_RespNum";
                    break;
                case ERespondentNumbering.Enum.SEQUENTIAL:
                    respNumCol = "sys_SequentialRespNum";
                    break;
                case ERespondentNumbering.Enum.OTHER:
                    respNumCol = numberingField;
                    break;
            }

            // The view stores the resolved column name, so for INTERNAL and SEQUENTIAL the
            // caller's numberingField is not used.
            RespondentsDataView result = new RespondentsDataView(licenseManager)
            {
                Reporter = oReporter,
                Numbering = numbering,
                NumberingField = respNumCol
            };

            DataTable originalSchema = dataManager.Schema;

            // ensure data exists
            if (originalSchema.Columns.Count == 0)
            {
                throw new Exception("There is no respondent data to analyze. Please accumulate respondent data.");
            }

            // if this dataset has numeric respondent numbers, we should verify those columns against the main data
            if (respNumCol != "sys_SequentialRespNum")
            {
                // check that the columns exist
                if (originalSchema.Columns.Contains(respNumCol))
                {
                    // check the right column type, too
                    if (originalSchema.Columns[respNumCol].DataType != typeof(long))
                    {
                        // Thrown for any column type other than long, such as an int or double
                        // column.
                        throw new Exception("The selected respondent number column is not a valid numeric type (column " + respNumCol + ").  Please choose a different respondent numbering method.");
                    }
                }
                else
                {
                    throw new Exception("The selected respondent number column does not exist in the data file (column " + respNumCol + ").  Please choose a different respondent numbering method.");
                }
            }

            // check for the column to exist
            foreach (string strColumnName in columnsToCheckInclude.Where(v => v != "sys_SequentialRespNum"))
            {
                // sys_SequentialRespNum is filtered out of this loop, as it is from the numbering
                // check above, so it need not exist in the schema.
                if (!originalSchema.Columns.Contains(strColumnName))
                {
                    throw new Exception("The column " + strColumnName + " does not exist in the data file.  It is a required column.");
                }
            }

            // Runs after the column checks; a failure here shows its own report window and throws
            // IgnoredException rather than a plain Exception.
            CheckSegmentVariables(segmentsToCheck, dialogService, symbolTable, configuration, dataManager);

            // Filter names compare case-insensitively, so a selected "men" still matches a filter
            // named "Men".
            var filterNames = new HashSet<string>(GlobalVariablesSingleton.Study.FilterManager.Select(f => f.Name), StringComparer.OrdinalIgnoreCase);

            //incase any selected filters were deleted, remove them and show a warning
            List<string> unknownFilterNames = filter != null ? filter.Where(f => !filterNames.Contains(f)).ToList() : null;

            // A null filter skips this step. The caller's list is changed in place, so after the
            // warning it holds only names that still exist. Example: ["Men","Old"] where only Men
            // exists lists Old in the warning and leaves ["Men"].
            if (unknownFilterNames != null && unknownFilterNames.Any())
            {
                dialogService.Present("The following filters are no longer available and will not be used for analysis:\r\n\r\n" + string.Join("\r\n", unknownFilterNames));
                filter.RemoveAll(f => !filterNames.Contains(f));
            }

            // Checks the logic of the remaining filters, which may be null when no filter list was
            // given; any error stops the run with all messages joined.
            var errors = GlobalVariablesSingleton.Study.FilterManager.VerifyRespFilterLogic(GlobalVariablesSingleton.Study, filter);
            if (errors.Any())
            {
#pragma warning disable DF0031 // Remote code execution may be possible
                throw new Exception("There is a problem with the Respondent Filter logic.  The problem must be fixed to continue.\r\n\r\n" + errors.AggregateMessages());
#pragma warning restore DF0031 // Remote code execution may be possible
            }

            // The reporter is optional, and progress is sent only when one is given.
            if (oReporter != null) oReporter.SendMessage("Applying respondent filter");

            // SetView builds the filtered respondent set that the uniqueness and count checks
            // below read.
            result.SetView(filter, dataManager, dialogService);

            // Unique respondent numbers are required unless ignoreUniqueError is true; the
            // empty-result check below applies in both cases.
            if (!ignoreUniqueError && !result.HasUniqueNumbering)
            {
                throw new Exception(result.UniqueNumberingError);
            }

            if (result.Count == 0)
            {
                throw new Exception("The respondent filter removed all respondents.");
            }

            return result;
        }
    }
}
