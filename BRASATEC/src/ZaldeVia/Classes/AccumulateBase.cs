/*
 * Merges respondent records from one or more delimited data files into the project's respondent
 * store, using one data-manager transaction per file. AccumulateAsync loads shared state first:
 * existing respondent numbers, the renumbering history, merged variables and the upload-symbol
 * map. It then hands each file to AccumulateFileAsync and commits the file's changes on success;
 * on failure it rolls them back and restores the in-memory snapshots. AccumulateFileAsync reads
 * each file through the IAccumulate reader in two passes. The first pass checks headers, counts
 * rows and predicts types for new columns; the second validates rows, resolves duplicate
 * respondent numbers through dialogs, and inserts or updates records. The Accumulator setter must
 * run before AccumulateAsync, and every report or dialog is marshalled to the WPF dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Windows;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Keeps run-wide state across calls to AccumulateAsync. The per-file collections are cleared
    /// at the start of every file, while respondent numbers, renumbering history and merged
    /// variables carry over from one file to the next.
    /// </summary>
    internal class AccumulateBase
    {
        // ReSharper disable InconsistentNaming
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Taken from the project once in the constructor. Every schema check, transaction and
        /// insert or update in this class goes through this one instance.
        /// </summary>
        private readonly DataManager _dataManager;

        /// <summary>
        /// Case-insensitive map from upload symbol name to symbol, built in
        /// SetupAndVerifyColumnSymbolsAsync. A header found here counts as a known study field
        /// rather than a merged variable, and SetupDataColumn uses the symbol's AccumulateType to
        /// pick the column's type.
        /// </summary>
        private IDictionary<string, UploadSymbol> _columnToSymbol;
        /// <summary>
        /// Stays null until SetupAndVerifyColumnSymbolsAsync fills it with the names of
        /// constructed-list symbols, so header classification must not run before that method.
        /// </summary>
        private HashSet<string> _constructedLists = null;
        /// <summary>
        /// Holds the header fields of the current file that IsConstructedList recognises. It is
        /// cleared per file, and SetupDataColumn gives these columns a String type.
        /// </summary>
        private HashSet<string> _loopedConstLists = null;
        /// <summary>
        /// Contains every respondent number in the store plus each number added during this run. It
        /// drives duplicate detection, RenumberResp, the license limits and the "Total respondent
        /// data records" line. A file that fails replaces it with the snapshot taken before that
        /// file.
        /// </summary>
        private HashSet<long> _existingRespNums;
        /// <summary>
        /// One row per renumbered respondent: the new number, the original number, and the SHA-256
        /// signature of the original raw row. When the same file is accumulated again, an
        /// already-renumbered row matches here and is counted as identical instead of being
        /// renumbered a second time.
        /// </summary>
        private DataTable _renumberedResps;

        /// <summary>
        /// These fields are never classified as merged variables in the header check.
        /// SetupDataColumn returns early for them, so any new column for them keeps the DataColumn
        /// default type of String.
        /// </summary>
        private static readonly HashSet<string> _systemColumns = new HashSet<string>(new[]
        {
            "sys_SequentialRespNum",
            "sys_AlphaRespNum",
            "sys_CheckSum"
        }, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Fields in this set are never written from the file, compared in the diff table or
        /// validated. sys_AlphaRespNum is absent from this set, so its file values are stored.
        /// </summary>
        private static readonly HashSet<string> _ignoreColumns = new HashSet<string>(new[]
        {
            "sys_SequentialRespNum",
            "sys_CheckSum",
        }, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// One check per storage data type, applied to each raw field before a row is accepted. An
        /// empty string passes for every type and is later stored as null by StoreColumnData.
        /// Boolean accepts only "1", "0" or empty, so a value such as "true" rejects the row.
        /// Single, Double and Decimal share the same IsDouble(true) test, and String accepts
        /// anything.
        /// </summary>
        private static readonly Dictionary<RespondentRepositoryDataType, Func<string, bool>> _validators = new Dictionary<RespondentRepositoryDataType, Func<string, bool>>
        {
            { RespondentRepositoryDataType.Boolean, str => (str == "1" || str == "0" || String.IsNullOrEmpty(str)) },
            { RespondentRepositoryDataType.Byte, str => (String.IsNullOrEmpty(str) || Byte.TryParse(str, out var _)) },
            { RespondentRepositoryDataType.Int16, str => (String.IsNullOrEmpty(str) || Int16.TryParse(str, out var _)) },
            { RespondentRepositoryDataType.Int32, str => (String.IsNullOrEmpty(str) || Int32.TryParse(str, out var _)) },
            { RespondentRepositoryDataType.Int64, str => (String.IsNullOrEmpty(str) || Int64.TryParse(str, out var _)) },
            { RespondentRepositoryDataType.Single, str => (String.IsNullOrEmpty(str) || (str.IsDouble(true))) },
            { RespondentRepositoryDataType.Double, str => (String.IsNullOrEmpty(str) || (str.IsDouble(true))) },
            { RespondentRepositoryDataType.Decimal, str => (String.IsNullOrEmpty(str) || (str.IsDouble(true))) },
            { RespondentRepositoryDataType.String, str => true } // permissive
        };

        /// <summary>
        /// ShowFileNames defaults to true, so each file's report section names the file unless a
        /// caller turns it off.
        /// </summary>
        public AccumulateBase(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            _dataManager = lighthouseProject.DataManager;
            ShowFileNames = true;
        }

        /// <summary>
        /// Write-only. It also sets the reader's Parent back-reference. AccumulateAsync calls the
        /// reader immediately, so this must be assigned first.
        /// </summary>
        public IAccumulate Accumulator
        {
            set
            {
                _accumulator = value;
                _accumulator.Parent = this;
            }
        }

        /// <summary>
        /// The files are processed in array order. A file that does not exist adds a line to the
        /// report and is skipped without touching the store.
        /// </summary>
        public string[] FileNames { get; set; }

        /// <summary>
        /// Calls in this class pass either NaN with a status message or a 0–100 percentage with no
        /// message.
        /// </summary>
        public IProgress<ProgressUpdate> Progress { get; set; }

        public CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// Combined with each file's result using OR, so once one file returns true it stays true
        /// for the rest of the run.
        /// </summary>
        public bool AccumulatedRespondents { get; protected set; } = false;

        public bool ShowFileNames { get; set; }

        /// <summary>
        /// When this is still null at accumulation time, SetupAndVerifyColumnSymbolsAsync loads the
        /// accumulate-context symbols and stores them here.
        /// </summary>
        public IList<UploadSymbol> UploadSymbols { get; set; }

        /// <summary>
        /// Runs the whole accumulation. It prepares the reader and shared state, rebuilds the
        /// renumbering history, adjusts column types, then processes each file inside its own
        /// transaction. Finally it shows one combined report and calls CleanUpAccumulate.
        /// Cancellation, a Quit choice, or a file that adds nothing stops the remaining files.
        /// </summary>
        public async Task AccumulateAsync()
        {
            Progress?.Report(0d, "Preparing...", null);

            // If the reader's preparation fails, the method returns before any state is built, and
            // CleanUpAccumulate is not reached on this path.
            if (!_accumulator.PrepAccumulate())
            {
                return;
            }

            Progress?.Report(Double.NaN, "Reading current data", null);

            // Fresh per-run containers. The case-insensitive comparers let header names match
            // stored names regardless of case.
            _diffTable = new DiffTableModel();
            _unknownColumn = new Dictionary<string, MergedVariableType>(StringComparer.OrdinalIgnoreCase);
            _codedMergedLabels = new Dictionary<string, List<KeyValuePair<string, ValueType>>>(StringComparer.OrdinalIgnoreCase);
            _loopedConstLists = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Its column order must match the ItemArray assigned below and the row built in
            // AccumulateFileAsync: new number, original number, then signature.
            _renumberedResps = new DataTable();
            _renumberedResps.Columns.Add(new DataColumn("sys_RespNum", typeof(long)));
            _renumberedResps.Columns.Add(new DataColumn("sys_OriginalRespondentNumber", typeof(long)));
            _renumberedResps.Columns.Add(new DataColumn("sys_OriginalRespondentSignature"));

            Progress?.Report(Double.NaN, "Opening data file", null);
            // A working copy of the merged variables. New merged fields from a file are added here
            // before the schema changes, and the copy is replaced by its snapshot if that file
            // fails.
            _mergedVariables = _dataManager.MergedVariables.ToDictionary(v => v.Name, StringComparer.OrdinalIgnoreCase);
            _existingRespNums = new HashSet<long>(_dataManager.RespondentNumbers);

            _segmentVariables = new HashSet<string>(_dataManager.SegmentVariableNames, StringComparer.OrdinalIgnoreCase);

            Progress?.Report(Double.NaN, "Preparing to accumulate file", null);

            // The history can only be rebuilt when both original-number columns exist. The
            // Accumulate branch of the duplicate handling creates them the first time it renumbers
            // a respondent.
            if (_dataManager.Schema.Columns.Contains("sys_OriginalRespondentNumber") && _dataManager.Schema.Columns.Contains("sys_OriginalRespondentSignature"))
            {
                var iRecNum = 1;
                foreach (var record in _dataManager.GetRespondents())
                {
                    if (CancellationToken.IsCancellationRequested)
                    {
                        break;
                    }

                    // Reports the position in the existing rows as a percentage of RowCount while
                    // the history is read.
                    Progress?.Report((double)iRecNum.ToPercentage(_dataManager.RowCount, 100), null, null);
                    iRecNum++;

                    // Only respondents that were renumbered carry both values. Every other row is
                    // skipped, so the table lists renumbered respondents only.
                    if (!record.IsEmpty("sys_OriginalRespondentNumber") && !record.IsEmpty("sys_OriginalRespondentSignature"))
                    {
                        var row = _renumberedResps.NewRow();
                        row.ItemArray = new[]
                        {
                            record["sys_RespNum"],
                            record["sys_OriginalRespondentNumber"],
                            record["sys_OriginalRespondentSignature"]
                        };
                        _renumberedResps.Rows.Add(row);
                    }
                }
            }

            var strTotalReport = new StringBuilder();
            // This is reset once per run, not per file. An "All" choice such as SkipAll made in
            // one file therefore still applies to the files that follow.
            _duplicateRespondentAction = AccumulateDuplicateRespondentAction.Undefined;

            // If cancellation is already requested, the schema steps are skipped, and the file
            // loop then reports the cancellation on the first file that exists.
            if (!CancellationToken.IsCancellationRequested)
            {
                Progress?.Report(Double.NaN, "Examining current study fields", null);

                // Both steps can change the schema. They run before any BeginTransaction call, so
                // a later rollback does not undo them.
                await InitializeRespondentDataAsync().ConfigureAwait(false);

                await SetupAndVerifyColumnSymbolsAsync().ConfigureAwait(false);
            }

            foreach (var strFileName in FileNames)
            {
                // These three collections describe only the current file's headers, so they are
                // emptied before every file.
                _unknownColumn.Clear();
                _codedMergedLabels.Clear();
                _loopedConstLists.Clear();

                // A missing file is reported and skipped. Because no transaction has been started
                // yet, there is nothing to roll back.
                if (!File.Exists(strFileName))
                {
                    strTotalReport.Append("No respondents can be accumulated from\r\n\r\n" + strFileName + ".  File does not exist.\n\n");
                    continue;
                }

                if (CancellationToken.IsCancellationRequested)
                {
                    strTotalReport.Append("Accumulate canceled.");
                    break;
                }

                // Snapshots of the in-memory state taken before the transaction begins. The error
                // branch restores them so that memory matches the rolled-back store.
                var oSavedRespNums = new HashSet<long>(_existingRespNums);
                var oSavedRenumbered = _renumberedResps.Copy();
                var oSavedMerged = new Dictionary<string, MergedVariable>(_mergedVariables, StringComparer.OrdinalIgnoreCase);
                _dataManager.BeginTransaction();

                // A non-empty error string means the file failed as a whole. When the method
                // finishes normally, it has already folded per-row errors into the details text
                // and cleared the error.
                var (isAccumulated, accumDetails, strError) = await AccumulateFileAsync(strFileName).ConfigureAwait(false);

                AccumulatedRespondents |= isAccumulated;

                // On cancellation, the file's changes are rolled back and the loop stops. The
                // in-memory snapshots are not restored because no further file is processed.
                if (CancellationToken.IsCancellationRequested)
                {
                    strTotalReport.Append("Accumulate canceled.");
                    _dataManager.RollbackTransaction();
                    _dataManager.Vacuum();
                    break;
                }
                else if (strError.Length > 0)
                {
                    // Removes the trailing "current raw data: ''." fragment, in any case and with
                    // any whitespace, before the message is shown. The file is then rolled back,
                    // the saved state restored, and processing moves on to the next file.
                    strError = Regex.Replace(strError, @"\s*current\s*raw\s*data\s*:\s*''\.", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    strTotalReport.Append("No respondents can be accumulated from\r\n\r\n" + strFileName + ".\r\n\r\n" + strError + "\n\n");
                    _dataManager.RollbackTransaction();
                    _existingRespNums = oSavedRespNums;
                    _renumberedResps = oSavedRenumbered;
                    _mergedVariables = oSavedMerged;
                    _dataManager.Vacuum();
                    continue;
                }
                else if (_duplicateRespondentAction == AccumulateDuplicateRespondentAction.Quit || !AccumulatedRespondents)
                {
                    // A Quit choice, or no file in the run having returned success, rolls back
                    // this file and stops processing the remaining files.
                    strTotalReport.Append("No respondents were accumulated from\r\n\r\n" + strFileName + ".\n\n");
                    _dataManager.RollbackTransaction();
                    _dataManager.Vacuum();
                    break;
                }

                Progress?.Report(100d, null, null);
                Progress?.Report(Double.NaN, "Saving accumulated respondent data", null);
                // Committing before appending the details means a file appears in the report as
                // accumulated only once its changes are saved. FireAllDataUpdate then notifies
                // listeners that the data changed.
                _dataManager.CommitTransaction();
                strTotalReport.Append(accumDetails);
                _dataManager.Vacuum();
                _dataManager.FireAllDataUpdate();
            }

            Progress?.Report(100d, null, null);

            if (strTotalReport.Length > 0)
            {
                SystemSounds.Asterisk.Play();
                // The report window is created and shown on the WPF dispatcher thread, because
                // this method may be running on a thread-pool thread after its awaits.
                CallInvokeOnUIThread(() =>
                {
                    TextReportViewModel vm = new TextReportViewModel("Accumulation Report", strTotalReport.ToString(), "get-data", false, null);
                    var frm = new TextReportWindow() { DataContext = vm };
                    LighthouseApplicationSingleton.Instance.DialogService.Show(frm, true);
                });
            }

            // Reached after the loop ends normally or through break. An exception thrown by the
            // schema setup steps propagates out of this method before this point.
            _accumulator.CleanUpAccumulate();
        }

        /// <summary>
        /// Processes one file and returns whether it completed, the report text and an error
        /// string. Pass one checks the license and the headers, counts rows, predicts and confirms
        /// merged-variable types, and adds columns. Pass two reopens the reader, validates each
        /// row, resolves duplicates, and inserts or updates records. Any exception is turned into
        /// the error string.
        /// </summary>
        private async Task<(bool isAccumulated, string details, string error)> AccumulateFileAsync(string strFileName)
        {
            // Set back to true for each row and set to false only when the user cancels the
            // duplicate dialog. Its value after the loop decides whether a report is built.
            var bAccumRecord = true;

            // Counters for the duplicate outcomes: skipped by choice, identical to the stored
            // record, overwritten after a real difference, combined, and overwritten only to fill
            // empty stored values.
            int iSkipRespCnt = 0;
            int iIdentDupRespCnt = 0;
            int iOverwriteRespCnt = 0;
            int iCombineRespCnt = 0;
            int iUpdateRespCnt = 0;

            // iAccumRespCnt counts rows whose number was new. iCurRespCnt counts every inserted
            // row, including renumbered duplicates, and is the count checked against the license
            // limit.
            int iAccumRespCnt = 0;
            int iCurRespCnt = 0;

            // Set by PermitAccumulate: -1 means no limit, and a positive value is the remaining
            // capacity. With no limit it is replaced by the file's row count.
            int iNumToAccum = 0;
            // The number of rows scanned. It also serves as the 1-based data-row number in per-row
            // error messages.
            int iTotalAccum = 0;

            string[] oHeaders = null;

            var strReport = "";
            var strError = "";

            var oMergedVars = new List<string>();
            var oNewMerged = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var oIgnoredMerged = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Maps each lower-cased header to its column index. The duplicate comparison uses it
            // to find a schema column's new value in the raw row, whatever the case of the names.
            var oDiffHeadersIdx = new Dictionary<string, int>();
            // Used by FormatExceptionMsg to name the respondent in a type error, so it is reset
            // before each file.
            _currentResp = -1;
            _limitRespMsg = null;

            try
            {
                // If the license check fails, the method returns before the file is opened,
                // carrying the license message as the error.
                if (!PermitAccumulate(out strError, ref iNumToAccum))
                {
                    return (false, strReport, strError);
                }

                Progress?.Report(0d, null, null);
                Progress?.Report(Double.NaN, "Opening " + strFileName, null);

                // HandleDuplicateHeader always throws, so a duplicate-header failure ends up in
                // the outer catch as a readable message.
                try
                {
                    _accumulator.Open(strFileName);
                }
                catch (ArgumentException e)
                {
                    HandleDuplicateHeader(strFileName, e);
                }

                Progress?.Report(Double.NaN, "Verifying fields", null);
                int iRespIdx = -1;
                int iTotalProcessedRecords;

                // Disposing the reader closes the first pass. The reader is opened again below for
                // the second pass, because counting the rows consumes the enumeration.
                using (_accumulator)
                {
                    try
                    {
                        oHeaders = _accumulator.GetFieldHeaders();
                    }
                    catch (ArgumentException e)
                    {
                        HandleDuplicateHeader(strFileName, e);
                    }

                    // Without headers no field can be mapped, so an empty first row fails the
                    // whole file.
                    if (oHeaders == null || oHeaders.Length == 0)
                    {
                        throw new Exception("The first row of the file must be a header row containing the names of the data fields.");
                    }

                    Progress?.Report(Double.NaN, "Verifying header fields for accumulation", null);

                    // Sorts each header into one of five groups: segment field, which is fatal;
                    // symbol or system field, which is known; looped constructed list; existing
                    // merged variable; or a new merged field that must pass name validation. New
                    // fields start out predicted as Continuous.
                    for (int i = 0; i < oHeaders.Length; i++)
                    {
                        string field = oHeaders[i];

                        if (_segmentVariables.Contains(field))
                        {
                            throw new Exception("The file contains an invalid field '" + field + "'." + "  ERROR: '" + field + "' is a segment column, data cannot be added to segment columns.");
                        }

                        if (!_columnToSymbol.ContainsKey(field) && !_systemColumns.Contains(field))
                        {
                            if (_constructedLists.IsConstructedList(field))
                            {
                                _loopedConstLists.Add(field);
                            }
                            else if (!_mergedVariables.ContainsKey(field))
                            {
                                var strFieldToValidate = field;
                                // A header such as "_OLD2_Q1" is validated as "Q1". Names of this
                                // form are the ones that SetupAndVerifyColumnSymbolsAsync gives to
                                // renamed columns.
                                var match = Regex.Match(field, @"^_OLD\d+_(.+)$");
                                if (match.Success)
                                {
                                    strFieldToValidate = match.Groups[1].Value;
                                }

                                if (!_lighthouseProject.NameManager.Validate(strFieldToValidate, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.NameType.MergedField, out strError, true))
                                {
                                    throw new Exception("The file contains an invalid field '" + field + "'." + "  ERROR: " + strError);
                                }

                                oMergedVars.Add(field);
                                _unknownColumn.Add(field, MergedVariableType.Continuous); // defaulting to continuous
                            }
                            else
                            {
                                oMergedVars.Add(field);
                            }
                        }

                        if (field.Equals("sys_RespNum", StringComparison.OrdinalIgnoreCase))
                        {
                            iRespIdx = i;
                        }
                    }

                    if (CancellationToken.IsCancellationRequested)
                    {
                        throw new Exception("Accumulate canceled.");
                    }

                    // sys_RespNum is the key for every insert, update and duplicate check, so a
                    // file without it cannot be accumulated.
                    if (iRespIdx == -1)
                    {
                        throw new Exception("The file does not contain the field 'sys_RespNum'.  This field is required to accumulate the data.  Please add this field or make sure it exists.");
                    }

                    Progress?.Report(0d, null, null);
                    Progress?.Report(Double.NaN, "Getting record count", null);
                    // When there are new fields, the counting pass also predicts their types. With
                    // a limit, the limit notice is shown only if the file has at least as many
                    // rows as the limit allows. For example, a demo study with 7 existing records
                    // gets a limit of 3, so a 5-row file shows the notice and only 3 rows are
                    // inserted.
                    switch (iNumToAccum)
                    {
                        case -1: // no limit
                            if (_unknownColumn.Count > 0)
                            {
                                iTotalProcessedRecords = CountAndPredictMergedTypes(oHeaders, iRespIdx);
                            }
                            else
                            {
                                iTotalProcessedRecords = CountLines(iRespIdx);
                            }
                            iNumToAccum = iTotalProcessedRecords;
                            break;
                        case 0: // no resps to accumulate
                            return (false, strReport, strError);
                        default:
                            if (_unknownColumn.Count > 0)
                            {
                                iTotalProcessedRecords = CountAndPredictMergedTypes(oHeaders, iRespIdx);
                            }
                            else
                            {
                                iTotalProcessedRecords = CountLines(iRespIdx);
                            }

                            if (iTotalProcessedRecords >= iNumToAccum && _limitRespMsg != null)
                            {
                                CallInvokeOnUIThread(_limitRespMsg);
                            }

                            break;
                    }

                    if (CancellationToken.IsCancellationRequested)
                    {
                        throw new Exception("Accumulate canceled.");
                    }

                    // The table lists only new fields, sorted by name, each with its predicted
                    // type as an int. The dialog form is always created on the dispatcher here,
                    // even when the table has no rows, which is why it is still non-null later for
                    // the UseDefaultLabels check.
                    if (oMergedVars.Count > 0)
                    {
                        DataTable oUnknownTable = new DataTable
                        {
                            Locale = CultureInfo.InvariantCulture
                        };
                        var colVar = oUnknownTable.Columns.Add("Variable");
                        colVar.DataType = typeof(String);

                        var colType = oUnknownTable.Columns.Add("Action");
                        colType.DataType = typeof(Int32);

                        foreach (var keyValue in _unknownColumn.OrderBy(x => x.Key))
                        {
                            var row = oUnknownTable.NewRow();
                            row[0] = keyValue.Key;
                            row[1] = (int)keyValue.Value;
                            oUnknownTable.Rows.Add(row);
                        }

                        colVar.ReadOnly = true;

                        var frmUnknown = System.Windows.Application.Current.Dispatcher.Invoke<MergedVariableForm>(() =>
                                    {
                                        var form = new MergedVariableForm();
                                        form.Initialize(oUnknownTable, strFileName);
                                        return form;
                                    });

                        if (oUnknownTable.Rows.Count > 0)
                        {
                            if (LighthouseApplicationSingleton.Instance.DialogService.Show(frmUnknown, true) == true)
                            {
                                oUnknownTable = frmUnknown.VariableTable;

                                // Action -1 removes the field everywhere for this file. Actions 0,
                                // 1 and 2 are cast directly to MergedVariableType, so they must
                                // match the Categorical, Continuous and Text values of the enum.
                                foreach (var oRow in oUnknownTable.Rows.Cast<DataRow>())
                                {
                                    switch (oRow.Field<int>(1))
                                    {
                                        case -1: // Ignore Field
                                            _unknownColumn.Remove(oRow.Field<string>(0));
                                            oIgnoredMerged.Add(oRow.Field<string>(0));
                                            oMergedVars.Remove(oRow.Field<string>(0));
                                            continue;
                                        case 0: // Categorical
                                        case 1: // Continuous
                                        case 2: // Text
                                            var eType = (MergedVariableType)oRow.Field<int>(1);
                                            var strField = oRow.Field<string>(0);

                                            // A predicted type can only be narrowed toward Text.
                                            // Categorical may become Continuous or Text,
                                            // Continuous may become Text, and Text must stay Text.
                                            // This guarantees that any Categorical choice had a
                                            // Categorical prediction, so _codedMergedLabels has an
                                            // entry for it.
                                            if (_unknownColumn[strField] == MergedVariableType.Continuous && eType == MergedVariableType.Categorical)
                                            {
                                                throw new Exception("Cannot change a Continuous variable to a Categorical variable.  Categorical variable data must be all whole numbers.");
                                            }
                                            if (_unknownColumn[strField] == MergedVariableType.Text && eType != MergedVariableType.Text)
                                            {
                                                throw new Exception("Cannot change a Text variable to a " + eType.ToDescription() + " variable. " + eType.ToDescription() + " variable data must be all numbers.");
                                            }

                                            _unknownColumn[strField] = eType;
                                            oNewMerged.Add(strField);

                                            var newMerged = new MergedVariable()
                                            {
                                                Name = strField,
                                                VariableType = eType,
                                                DataType = eType.GetDataColumnDataType()
                                            };

                                            if (eType == MergedVariableType.Categorical)
                                            {
                                                newMerged.Categories.AddRange(_codedMergedLabels[strField]);
                                            }

                                            // Add cannot collide here, because a field only
                                            // reaches the unknown list when _mergedVariables lacks
                                            // it.
                                            _mergedVariables.Add(strField, newMerged);

                                            break;
                                        default:
                                            continue;
                                    }
                                }
                            }
                            else
                            {
                                // Closing the type dialog without confirming counts as Quit. The
                                // caller then rolls back and stops.
                                _duplicateRespondentAction = AccumulateDuplicateRespondentAction.Quit;
                                return (false, strReport, strError);
                            }
                        }

                        if (oMergedVars.Count > 0)
                        {
                            string report = "Data will be accumulated for the following merged variables:\n\n" + String.Join("\n", oMergedVars);
                            // Only new fields whose final type is Categorical and that have at
                            // least one predicted label are listed. An all-empty column is
                            // predicted Categorical with no labels, so it is left out.
                            List<string> categoricals = oMergedVars.Where(m => _unknownColumn.TryGetValue(m, out var type) && type == MergedVariableType.Categorical && _mergedVariables[m].Categories.Count > 0).ToList();

                            if (categoricals.Count > 0 && !frmUnknown.UseDefaultLabels)
                            {
                                report = report + "\n\nThe following merged categorical variables will need labels defined.  Please click continue to define the labels.\n\n" + String.Join("\n", categoricals);
                            }

                            SystemSounds.Asterisk.Play();
                            
                            CallInvokeOnUIThread(() =>
                            {
                                TextReportViewModel vm = new TextReportViewModel("Merged Variables", report, null, false, "Continue");
                                var frm = new TextReportWindow() { DataContext = vm };
                                LighthouseApplicationSingleton.Instance.DialogService.Show(frm, true);
                            });

                            if (!frmUnknown.UseDefaultLabels)
                            {
                                foreach (var name in categoricals)
                                {
                                    if (_duplicateRespondentAction == AccumulateDuplicateRespondentAction.Quit)
                                    {
                                        break;
                                    }

                                    // Each label editor works on a clone, so the stored variable
                                    // changes only on OK. Quit on any editor stops the remaining
                                    // editors and makes the check below return.
                                    System.Windows.Application.Current.Dispatcher.Invoke(new MethodInvoker(() =>
                                            {
                                                using (var frmAddVariable = new AddVariableForm(_lighthouseProject)
                                                {
                                                    Variable = (MergedVariable)_mergedVariables[name].Clone(),
                                                    MergedNames = new HashSet<string>(oMergedVars, StringComparer.OrdinalIgnoreCase),
                                                    NameEnabled = false,
                                                    OKText = "Next Variable",
                                                    CancelText = "Quit"
                                                })
                                                {
                                                    // The last editor's button reads "Continue" instead
                                                    // of "Next Variable".
                                                    if (name == categoricals.Last())
                                                    {
                                                        frmAddVariable.OKText = "Continue";
                                                    }

                                                    LighthouseApplicationSingleton.Instance.DialogService.Show(frmAddVariable, true);

                                                    if (frmAddVariable.DialogResult == DialogResult.OK)
                                                    {
                                                        _mergedVariables[name] = frmAddVariable.Variable;
                                                    }
                                                    else
                                                    {
                                                        _duplicateRespondentAction = AccumulateDuplicateRespondentAction.Quit;
                                                    }
                                                }
                                    }));
                                }
                            }
                        }
                    }

                    if (_duplicateRespondentAction == AccumulateDuplicateRespondentAction.Quit)
                    {
                        return (false, strReport, strError);
                    }

                    if (CancellationToken.IsCancellationRequested)
                    {
                        throw new Exception("Accumulate canceled.");
                    }

                    var oChangedFields = new List<string>();

                    Progress?.Report(0d, null, null);
                    var oAddColumns = new List<KeyValuePair<DataColumn, int>>();
                    var oAddMerged = new List<MergedVariable>();

                    Progress?.Report(Double.NaN, "Processing header fields in " + strFileName, null);

                    // Builds the columns to add for headers the schema lacks. The int paired with
                    // each column is 2 for merged variables and 0 otherwise, and is passed to
                    // AddColumnsAsync. Every kept header is also recorded in oChangedFields and
                    // oDiffHeadersIdx.
                    for (int i = 0; i < oHeaders.Length; i++)
                    {
                        string strHeader = oHeaders[i];

                        if (!_ignoreColumns.Contains(strHeader) && !oIgnoredMerged.Contains(strHeader))
                        {
                            if (!_dataManager.Schema.Columns.Contains(strHeader))
                            {
                                var column = CreateColumnForTable(strHeader);

                                if (_mergedVariables.TryGetValue(strHeader, out var mVar))
                                {
                                    oAddMerged.Add(mVar);
                                    oAddColumns.Add(new KeyValuePair<DataColumn, int>(column, 2));
                                }
                                else
                                {
                                    oAddColumns.Add(new KeyValuePair<DataColumn, int>(column, 0));
                                }
                            }

                            oChangedFields.Add(strHeader);
                            oDiffHeadersIdx.Add(strHeader.ToLower(), i);
                        }
                    }

                    Progress?.Report(Double.NaN, "Add columns to data tables", null);
                    await _dataManager.AddColumnsAsync(oAddColumns, Progress).ConfigureAwait(false);

                    // Copies the extended properties that the data manager gave each new column
                    // onto its merged variable, so the variable carries the same properties as its
                    // column.
                    foreach (var merged in oAddMerged)
                    {
                        var column = _dataManager.Schema.Columns[merged.Name];
                        foreach (string str in column.ExtendedProperties.Keys)
                        {
                            merged.ExtendedProperties[str] = column.ExtendedProperties[str];
                        }
                    }

                    Progress?.Report(Double.NaN, "Updating merged variables", null);
                    await _dataManager.UpdateVariableCategoriesAsync(Progress, oAddMerged.Where(m => m.VariableType == MergedVariableType.Categorical).Cast<AnalysisVariable>().ToArray()).ConfigureAwait(false);

                    // One diff row per kept schema column, laid out as name, stored value, file
                    // value and an "equal" flag. It is rebuilt per file because the schema may
                    // have grown, and the duplicate comparison overwrites slots 1 to 3 for every
                    // duplicate.
                    _diffTable.Data.Clear();
                    for (var col = 0; col < _dataManager.ColumnCount; col++)
                    {
                        var strColName = _dataManager.Schema.Columns[col].ColumnName;

                        if (!_ignoreColumns.Contains(strColName) && !oIgnoredMerged.Contains(strColName))
                        {
                            _diffTable.Data.Add(new object[] { strColName, DBNull.Value, DBNull.Value, true });
                        }
                    }

                    // When only sys_RespNum is left after ignored and system fields are removed,
                    // the file has nothing to store.
                    if (oChangedFields.Count == 1 && oChangedFields[0] == "sys_RespNum")
                    {
                        throw new Exception("There are no available data fields or all existing data fields have been marked as ignored.");
                    }
                }

                if (CancellationToken.IsCancellationRequested)
                {
                    throw new Exception("Accumulate canceled.");
                }

                Progress?.Report(Double.NaN, "Setting up data for accumulation", null);

                _accumulator.Open(strFileName);

                // One record and one buffer are reused for every row. The buffer is resized when
                // the Accumulate branch adds system columns.
                var respondentRecord = new RespondentRecord(_dataManager);

                var data = new string[_dataManager.ColumnCount];
                respondentRecord.Data = data;

                using (_accumulator)
                {
                    // Respondent numbers must be positive whole numbers within VerifyBetween(1,
                    // 999999999), which is the same upper bound that RenumberResp counts down
                    // from.
                    var oRespNum = new NumericValidator
                    {
                        AllowDecimal = false,
                        AllowNegative = false,
                        AllowScript = false,
                        Description = "sys_RespNum",
                        AllowEmpty = false
                    };

                    var oAllMerged = new HashSet<string>(oMergedVars, StringComparer.OrdinalIgnoreCase);
                    oAllMerged.UnionWith(oIgnoredMerged);

                    // True when every header other than sys_RespNum is a kept or ignored merged
                    // variable. For example, the headers sys_RespNum, M1 and M2, with both Ms
                    // merged, give true.
                    var bAllFieldsAreMerged = oHeaders.Count(strHeader => String.Compare(strHeader, "sys_RespNum", StringComparison.OrdinalIgnoreCase) != 0 && !oAllMerged.Contains(strHeader)) == 0;

                    var oExtraData = new Dictionary<string, string>();
                    _dataManager.BeginBulkInsertRespondent();
                    _dataManager.BeginBulkUpdateRespondent();

                    // start the accumulation
                    Progress?.Report(Double.NaN, "Accumulating respondents", null);
                    // Pass two. Any exception thrown inside the loop leaves through the outer
                    // catch, which fails the whole file.
                    foreach (var row in _accumulator)
                    {
                        oExtraData.Clear();

                        var rowdata = row;
                        if (CancellationToken.IsCancellationRequested)
                        {
                            throw new Exception("Accumulate canceled.");
                        }

                        // The number is parsed before the checks below so that progress, the
                        // duplicate lookup and FormatExceptionMsg can use it.
                        _currentResp = Int32.Parse(rowdata[iRespIdx]);
                        Progress?.Report((double)(iTotalAccum + 1).ToPercentage(iTotalProcessedRecords, 100), null, null);

                        // The limit counts inserted rows only, so updates, combines and skips do
                        // not use up license capacity. Once the limit is reached, the loop stops
                        // and the remaining rows are not scanned.
                        if (iCurRespCnt >= iNumToAccum)
                        {
                            // the permitted number of records has been reached
                            break;
                        }

                        iTotalAccum++;
                        bAccumRecord = true;

                        oRespNum.Text = rowdata[iRespIdx];
                        // Blank or out-of-range numbers add an error line that uses the data-row
                        // number and skip only that row.
                        if (String.IsNullOrWhiteSpace(rowdata[iRespIdx]))
                        {
                            strError = strError + "No value exists in the field 'sys_RespNum' on line " + iTotalAccum.ToString() + ".\r\n";
                            continue;
                        }

                        if (!oRespNum.VerifyBetween(1, 999999999))
                        {
                            strError = strError + "An invalid value exists in the field 'sys_RespNum' on line " + iTotalAccum.ToString() + ".  " + oRespNum.LastError + "\r\n";
                            continue;
                        }

                        {
                            bool validResp = true;
                            var invalidInfo = new StringBuilder();
                            object invalidInfoLock = new object();
                            // Checks every field against its schema column's data_type in
                            // parallel. Error lines are appended under the lock, so their order
                            // can vary between runs. Fields missing from the schema or ignored are
                            // not checked.
                            Parallel.For(0, row.Length, i =>
                            {
                                if (_ignoreColumns.Contains(oHeaders[i]) || oIgnoredMerged.Contains(oHeaders[i]))
                                {
                                    return;
                                }

                                if (_dataManager.Schema.Columns.Contains(oHeaders[i]))
                                {
                                    var extProp = (RespondentRepositoryDataType)_dataManager.Schema.Columns[oHeaders[i]].ExtendedProperties["data_type"];

                                    if (!_validators[extProp](row[i]))
                                    {
                                        validResp = false;

                                        lock (invalidInfoLock)
                                        {
                                            invalidInfo.Append(
                                                "Respondent '" + row[iRespIdx] + "' has invalid data for field '" + oHeaders[i] + "': Expected " + extProp.ToFriendlyName() +
                                                ", but found '" + row[i] + "'" + "\r\n");
                                        }
                                    }
                                }
                            });

                            if (!validResp)
                            {
                                strError += invalidInfo.ToString();
                                continue;
                            }
                        }

                        // Undoes whichever counter this row incremented. It is called if storing
                        // the values later throws an AggregateException, so the report counts stay
                        // correct.
                        Action oUndoCnt = null;
                        RespondentRecord oDup = null;

                        // A number already in the store or added earlier in this run makes this
                        // row a duplicate. The stored record is loaded so that it can be compared,
                        // combined or overwritten.
                        if (_existingRespNums.Contains(_currentResp))
                        {
                            // this is a duplicate respondent
                            oDup = _dataManager.SelectRespondent(_currentResp);

                            var bShowDiffTable = false;
                            var bUpdate = false;

                            // verify identicalness against the original
                            if (!bAllFieldsAreMerged || (oNewMerged.Count < oMergedVars.Count))
                            {
                                if (_dataManager.Schema.Columns.Contains("sys_OriginalRespondentNumber")
                                        && _dataManager.Schema.Columns.Contains("sys_OriginalRespondentSignature")
                                        && _dataManager.Schema.Columns.Contains("sys_OriginalFile"))
                                {
                                    // The signature is the SHA-256 of the UTF-8 bytes of all
                                    // fields joined without separators. A match in the history
                                    // means this exact row was already accumulated under a new
                                    // number.
                                    var strSig = EncryptionHelpers.SHA256Hash(rowdata.SelectMany(Encoding.UTF8.GetBytes).ToArray());

                                    // The filter text has the form
                                    // "[sys_OriginalRespondentNumber]=42
                                    // AND[sys_OriginalRespondentSignature]='...'".
                                    if (_renumberedResps.Select(String.Format("[{0}]={1} AND[{2}]='{3}'", "sys_OriginalRespondentNumber", _currentResp, "sys_OriginalRespondentSignature", strSig)).Length > 0)
                                    {
                                        iIdentDupRespCnt++;
                                        continue;
                                    }
                                }

                                var bIdent = true;

                                // Each iteration writes only its own diff row. The shared flags
                                // are only ever set, never cleared, so the parallel writes do not
                                // conflict. Values that cannot be parsed, or that come from
                                // columns missing from the file, become DBNull.
                                Parallel.For(0, _diffTable.RowCount, i =>
                                {
                                    var strKey = (String)_diffTable.GetValue(i, 0);

                                    var dataTypeLing = (RespondentRepositoryDataType)_dataManager.Schema.Columns[strKey].ExtendedProperties["data_type"];
                                    switch (dataTypeLing)
                                    {
                                        case RespondentRepositoryDataType.Int16:
                                        case RespondentRepositoryDataType.Int32:
                                        case RespondentRepositoryDataType.Int64:
                                            if (oDup.IsEmpty(strKey))
                                            {
                                                _diffTable.Data[i][1] = DBNull.Value;
                                            }
                                            else
                                            {
                                                _diffTable.Data[i][1] = oDup.GetInt32(strKey);
                                            }

                                            if (oDiffHeadersIdx.TryGetValue(strKey.ToLower(), out var newValueIndex))
                                            {
                                                if (Int32.TryParse(rowdata[newValueIndex], out var newIntvalue))
                                                {
                                                    _diffTable.Data[i][2] = newIntvalue;
                                                }
                                                else
                                                {
                                                    _diffTable.Data[i][2] = DBNull.Value;
                                                }
                                            }
                                            else
                                            {
                                                _diffTable.Data[i][2] = DBNull.Value;
                                            }
                                            break;
                                        case RespondentRepositoryDataType.Single:
                                        case RespondentRepositoryDataType.Double:
                                            if (oDup.IsEmpty(strKey))
                                            {
                                                _diffTable.Data[i][1] = DBNull.Value;
                                            }
                                            else
                                            {
                                                _diffTable.Data[i][1] = oDup.GetDouble(strKey);
                                            }

                                            if (oDiffHeadersIdx.TryGetValue(strKey.ToLower(), out var newDoubleValueIndex))
                                            {
                                                if (rowdata[newDoubleValueIndex].IsDouble(out var newDblValue, true))
                                                {
                                                    _diffTable.Data[i][2] = newDblValue;
                                                }
                                                else
                                                {
                                                    _diffTable.Data[i][2] = DBNull.Value;
                                                }
                                            }
                                            else
                                            {
                                                _diffTable.Data[i][2] = DBNull.Value;
                                            }
                                            break;
                                        case RespondentRepositoryDataType.Boolean:
                                            // Boolean stored values are read through
                                            // GetNonNullBoolean, while the file value is true only
                                            // for "1", false only for "0", and DBNull otherwise.
                                            _diffTable.Data[i][1] = oDup.GetNonNullBoolean(strKey);

                                            if (oDiffHeadersIdx.TryGetValue(strKey.ToLower(), out var newBoolValueIndex))
                                            {
                                                var valStr = rowdata[newBoolValueIndex];
                                                if (valStr == "1")
                                                {
                                                    _diffTable.Data[i][2] = true;
                                                }
                                                else if (valStr == "0")
                                                {
                                                    _diffTable.Data[i][2] = false;
                                                }
                                                else
                                                {
                                                    _diffTable.Data[i][2] = DBNull.Value;
                                                }
                                            }
                                            else
                                            {
                                                _diffTable.Data[i][2] = DBNull.Value;
                                            }
                                            break;
                                        default:
                                            _diffTable.Data[i][1] = oDup[strKey];
                                            if (oDiffHeadersIdx.TryGetValue(strKey.ToLower(), out var valueIndex))
                                            {
                                                _diffTable.Data[i][2] = rowdata[valueIndex];
                                            }
                                            else
                                            {
                                                _diffTable.Data[i][2] = DBNull.Value;
                                            }
                                            break;
                                    }

                                    // Two values are equal when both are null, empty or DBNull, or
                                    // when Equals matches them. A schema column that the file
                                    // lacks therefore differs whenever its stored value is
                                    // non-empty.
                                    _diffTable.Data[i][3] = NullEqual(_diffTable.Data[i][1], _diffTable.Data[i][2]) || _diffTable.Data[i][1].Equals(_diffTable.Data[i][2]);
                                    // Renamed "_OLDn_" columns and segment columns never make a
                                    // row differ. A difference where the stored value is empty and
                                    // the file value is not counts as a fill-in update; any other
                                    // difference calls for the diff dialog.
                                    if (!(Regex.IsMatch(strKey, @"^_OLD\d+_")
                                            || _segmentVariables.Contains(strKey)
                                            || (bool)_diffTable.Data[i][3]))
                                    {
                                        bIdent = false;
                                        if (IsNullEmptyOrDbNull(_diffTable.Data[i][1])
                                            && !IsNullEmptyOrDbNull(_diffTable.Data[i][2]))
                                        {
                                            bUpdate = true;
                                        }
                                        else
                                        {
                                            bShowDiffTable = true;
                                        }
                                    }
                                });

                                // An identical row is counted and skipped without any write.
                                if (bIdent)
                                {
                                    iIdentDupRespCnt++;
                                    continue;
                                }
                            }
                            else
                            {
                                _duplicateRespondentAction = AccumulateDuplicateRespondentAction.CombineAll;
                            }

                            // Once an "All" action has been chosen, no more dialogs appear.
                            // Otherwise the dialog opens only for real differences, preselecting
                            // Combine when every field is merged and Accumulate otherwise. Closing
                            // the dialog sets Quit and marks the row as not stored.
                            switch (_duplicateRespondentAction)
                            {
                                case AccumulateDuplicateRespondentAction.AccumulateAll:
                                case AccumulateDuplicateRespondentAction.OverwriteAll:
                                case AccumulateDuplicateRespondentAction.CombineAll:
                                case AccumulateDuplicateRespondentAction.SkipAll:
                                    break;
                                default:
                                    if (bShowDiffTable)
                                    {
                                        var currentFormAction = AccumulateDuplicateRespondentAction.Accumulate;

                                        if (bAllFieldsAreMerged)
                                        {
                                            currentFormAction = AccumulateDuplicateRespondentAction.Combine;
                                        }

                                        var dlgError = new DuplicateRespondentsForm();
                                        dlgError.Initialize(_currentResp, _diffTable, currentFormAction);

                                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlgError, true) == true)
                                        {
                                            _duplicateRespondentAction = dlgError.Action;
                                        }
                                        else
                                        {
                                            _duplicateRespondentAction = AccumulateDuplicateRespondentAction.Quit;
                                            bAccumRecord = false;
                                        }
                                    }
                                    break;
                            }


                            // Keeps the user's choice. A row with only fill-in differences is
                            // forced to Overwrite for this row alone, and the default case
                            // restores the saved choice afterwards. For example, a stored empty Q5
                            // with Q5=3 in the file, and nothing else differing, is counted as
                            // Updated.
                            var enumAction = _duplicateRespondentAction;

                            if (bUpdate && !bShowDiffTable)
                            {
                                _duplicateRespondentAction = AccumulateDuplicateRespondentAction.Overwrite;
                            }

                            switch (_duplicateRespondentAction)
                            {
                                case AccumulateDuplicateRespondentAction.Accumulate:
                                case AccumulateDuplicateRespondentAction.AccumulateAll:
                                    // Accumulate keeps the stored record and inserts this row
                                    // under a new number. It adds the three tracking columns the
                                    // first time, sized into the reused buffer, and records the
                                    // original number, file name and signature for later runs.
                                    long iNewNum = RenumberResp();
                                    var colsToAdd = new List<KeyValuePair<DataColumn, int>>();

                                    if (!_dataManager.Schema.Columns.Contains("sys_OriginalRespondentNumber"))
                                    {
                                        colsToAdd.Add(
                                                  new KeyValuePair<DataColumn, int>(
                                                      new DataColumn("sys_OriginalRespondentNumber", typeof(long)), 1));
                                    }

                                    oExtraData["sys_OriginalRespondentNumber"] = rowdata[iRespIdx];

                                    if (!_dataManager.Schema.Columns.Contains("sys_OriginalFile"))
                                    {
                                        colsToAdd.Add(
                                                  new KeyValuePair<DataColumn, int>(
                                                      new DataColumn("sys_OriginalFile", typeof(string)), 1));
                                    }

                                    oExtraData["sys_OriginalFile"] = Path.GetFileName(strFileName);

                                    if (!_dataManager.Schema.Columns.Contains("sys_OriginalRespondentSignature"))
                                    {
                                        colsToAdd.Add(new KeyValuePair<DataColumn, int>(new DataColumn("sys_OriginalRespondentSignature", typeof(string)), 1));
                                    }

                                    await _dataManager.AddColumnsAsync(colsToAdd, Progress).ConfigureAwait(false);
                                    Array.Resize(ref data, data.Length + colsToAdd.Count);
                                    respondentRecord.Data = data;

                                    oExtraData["sys_OriginalRespondentSignature"] = EncryptionHelpers.SHA256Hash(rowdata.SelectMany(Encoding.UTF8.GetBytes).ToArray());

                                    var renumberDetails = _renumberedResps.NewRow();
                                    renumberDetails["sys_RespNum"] = iNewNum;
                                    renumberDetails["sys_OriginalRespondentNumber"] = Int64.Parse(rowdata[iRespIdx]);
                                    renumberDetails["sys_OriginalRespondentSignature"] =
                                            oExtraData["sys_OriginalRespondentSignature"];
                                    _renumberedResps.Rows.Add(renumberDetails);

                                    rowdata[iRespIdx] = iNewNum.ToString();
                                    _existingRespNums.Add(iNewNum);
                                    // Clearing oDup sends the row down the insert path, under the
                                    // new number that has replaced the original sys_RespNum value
                                    // in the row.
                                    oDup = null;
                                    goto default;

                                case AccumulateDuplicateRespondentAction.Overwrite:
                                case AccumulateDuplicateRespondentAction.OverwriteAll:
                                    if (bShowDiffTable)
                                    {
                                        iOverwriteRespCnt++;
                                        oUndoCnt = () => iOverwriteRespCnt--;
                                    }
                                    else
                                    {
                                        iUpdateRespCnt++;
                                        oUndoCnt = () => iUpdateRespCnt--;
                                    }

                                    // clear the old record so that its values are overwritten
                                    Array.Clear(oDup.Data, 0, oDup.Data.Length);
                                    goto default;

                                case AccumulateDuplicateRespondentAction.Combine:
                                case AccumulateDuplicateRespondentAction.CombineAll:
                                    // Combine keeps the stored values and overwrites only the
                                    // fields the file provides. An empty file value for a
                                    // non-String column still stores null over the stored value.
                                    iCombineRespCnt++;
                                    oUndoCnt = () => iCombineRespCnt--;
                                    goto default;

                                case AccumulateDuplicateRespondentAction.Skip:
                                case AccumulateDuplicateRespondentAction.SkipAll:
                                    // The row is counted and skipped. The store and the
                                    // respondent-number set are left unchanged.
                                    iSkipRespCnt++;
                                    oUndoCnt = () => iSkipRespCnt--;
                                    continue;

                                case AccumulateDuplicateRespondentAction.Quit:
                                default:
                                    if (bUpdate && !bShowDiffTable)
                                    {
                                        _duplicateRespondentAction = enumAction;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // record is not a duplicate
                            iAccumRespCnt++;
                        }

                        // Only false after the user cancels the duplicate dialog, in which case
                        // the loop breaks below.
                        if (bAccumRecord)
                        {
                            _existingRespNums.Add(_currentResp);

                            Func<RespondentRecord, Task> action;
                            if (oDup == null)
                            {
                                // The reused buffer still holds the previous row, so it is cleared
                                // before an insert. Fields missing from a short row stay null.
                                Array.Clear(respondentRecord.Data, 0, _dataManager.ColumnCount); // Clear the previous row data from respondentRecord
                                respondentRecord.SequentialRespondentNumber = 0;
                                iCurRespCnt++;
                                oUndoCnt = () => iCurRespCnt--;
                                action = async (r) =>
                                {
                                    await _dataManager.AddRespondentAsync(r.InternalRespondentNumber, r.Data).ConfigureAwait(false);
                                };
                            }
                            else
                            {
                                // An update starts from the stored values, or from the emptied
                                // array after Overwrite, and the file values are then written over
                                // them.
                                Array.Copy(oDup.Data, respondentRecord.Data, oDup.Data.Length);
                                action = async (r) => {
                                    await _dataManager.UpdateRespondentAsync(r).ConfigureAwait(false);
                                }
                                    ;
                            }

                            // Only positions present in both the row and the headers are written,
                            // so trailing fields missing from a short row keep their starting
                            // values.
                            int iMin = Math.Min(rowdata.Length, oHeaders.Length);

                            try
                            {
                                for (int i = 0; i < iMin; i++)
                                {
                                    if (!_ignoreColumns.Contains(oHeaders[i]) && !oIgnoredMerged.Contains(oHeaders[i]))
                                    {
                                        if (_dataManager.Schema.Columns.Contains(oHeaders[i]))
                                        {
                                            StoreColumnData(_dataManager.Schema.Columns[oHeaders[i]], respondentRecord, rowdata[i]);
                                        }
                                    }
                                }
                            }
                            catch (AggregateException ex)
                            {
                                // Distinct removes repeated inner messages, which are then joined
                                // with ";". The counter is rolled back and the row is skipped
                                // without writing.
                                strError = strError + FormatExceptionMsg(String.Join(";", ex.InnerExceptions.Select(x => x.Message).Distinct())) + "\r\n";
                                oUndoCnt();
                                continue;
                            }

                            // oExtraData is filled only in the Accumulate branch and is cleared at
                            // the top of each row, so these writes apply only to renumbered rows.
                            foreach (var kv in oExtraData)
                            {
                                StoreColumnData(_dataManager.Schema.Columns[kv.Key], respondentRecord, kv.Value);
                            }

                            await action(respondentRecord).ConfigureAwait(false);
                        }
                        else if (_duplicateRespondentAction == AccumulateDuplicateRespondentAction.Quit)
                        {
                            break;
                        }

                        oUndoCnt = null;
                    }

                    _dataManager.EndBulkInsertRespondent();
                    _dataManager.EndBulkUpdateRespondent();
                }

                // The report is built only when the loop was not stopped by a cancelled dialog.
                // Per-row errors are appended to the report and the error is cleared, so the
                // caller commits the file with those rows left out.
                if (bAccumRecord)
                {
                    if (ShowFileNames)
                    {
                        strReport = strReport + "Accumulation report for\r\n\r\n" + strFileName + "\r\n\r\n";
                    }
                    else
                    {
                        strReport = strReport + "Accumulation report" + "\r\n\r\n";
                    }

                    if (iAccumRespCnt > 0)
                    {
                        strReport = strReport + "New accumulated respondents: " + iAccumRespCnt.ToString() + "\r\n";
                    }
                    if (iIdentDupRespCnt > 0)
                    {
                        strReport = strReport + "Ignored identical respondents: " + iIdentDupRespCnt.ToString() + "\r\n";
                    }
                    if (iSkipRespCnt > 0)
                    {
                        strReport = strReport + "Ignored respondents by user input: " + iSkipRespCnt.ToString() + "\r\n";
                    }
                    if (iOverwriteRespCnt > 0)
                    {
                        strReport = strReport + "Overwritten respondents: " + iOverwriteRespCnt.ToString() + "\r\n";
                    }
                    if (iCombineRespCnt > 0)
                    {
                        strReport = strReport + "Combined respondents: " + iCombineRespCnt.ToString() + "\r\n";
                    }
                    if (iUpdateRespCnt > 0)
                    {
                        strReport = strReport + "Updated respondents: " + iUpdateRespCnt.ToString() + "\r\n";
                    }
                    if (iCurRespCnt > 0)
                    {
                        strReport = strReport + "Total added respondents: " + iCurRespCnt.ToString() + "\r\n";
                    }

                    strReport = strReport + "Total scanned respondents: " + iTotalAccum.ToString() + "\r\n\r\n";
                    // This counts every number known so far in the run, including respondents
                    // added by earlier files.
                    strReport = strReport + "Total respondent data records: " + _existingRespNums.Count.ToString() + "\r\n";

                    strReport = strReport + "\r\n" + strError;
                    strReport = strReport + "\n\n";
                    strError = "";
                }

                return (true, strReport, strError);
            }
            catch (Exception ex)
            {
                // Every failure, including the "Accumulate canceled." exceptions thrown above,
                // becomes the error string, and the caller then rolls the file back.
                strError = FormatExceptionMsg(ex.Message);
            }

            return (false, strReport, strError);
        }

        /// <summary>
        /// Rewrites two known exception texts into user-facing messages and returns any other text
        /// unchanged. For example, "Input string was not in a correct format. Couldn't store
        /// &lt;abc&gt; in Q1 Column. Expected type is Double." becomes "Respondent '42' has the
        /// data 'abc' for field 'Q1'. The field 'Q1' only allows Decimal Number values." Any
        /// expected type other than Double is reported as Whole Number.
        /// </summary>
        private string FormatExceptionMsg(string strExceptionMsg)
        {
            var invalidCsvRegex = Regex.Match(strExceptionMsg, @"The CSV appears to be corrupt near record '(\d+)' field '(\d+)'? at position '\d+'. Current raw data : ", RegexOptions.IgnoreCase);
            var invalidFormatRegex = Regex.Match(strExceptionMsg, @"Input string was not in a correct format\.\s*Couldn't store\s*\<(.*?)\>\s*in (\w+) Column\.\s+Expected type is (\w+)\.", RegexOptions.IgnoreCase);
            if (invalidCsvRegex.Success)
            {
                return "The csv appears to be corrupt near record '" + invalidCsvRegex.Groups[1].Value + "' field '" + invalidCsvRegex.Groups[2].Value + "'. The value is either an invalid csv field, the field is not separated by commas, is not a blank value for missing data, or does not contain data for all columns.";
            }
            else if (invalidFormatRegex.Success)
            {
                var expectedType = invalidFormatRegex.Groups[3].Value == "Double" ? "Decimal Number" : "Whole Number";
                return $"Respondent '{_currentResp}' has the data '{invalidFormatRegex.Groups[1].Value}' for field '{invalidFormatRegex.Groups[2].Value}'. The field '{invalidFormatRegex.Groups[2].Value}' only allows {expectedType} values.";
            }

            return strExceptionMsg;
        }

        /// <summary>
        /// Always throws. It matches the exact message that a duplicate key produces, rereads the
        /// header row with CsvFileReader, and names the first name that appears more than once when
        /// case is ignored. For example, the headers sys_RespNum, Q1, q1 report 'Q1'. Any other
        /// ArgumentException is rethrown.
        /// </summary>
        private static void HandleDuplicateHeader(string strFileName, ArgumentException ex)
        {
            if (ex.Message == "An item with the same key has already been added.")
            {
                string[] firstRow;
                using (var reader = new CsvFileReader(strFileName, false))
                {
                    firstRow = reader.ReadRecord();
                }

                var strDupHeader = firstRow
                    .GroupBy(x => x, StringComparer.OrdinalIgnoreCase).Where(g => g.Count() > 1)
                    .First().Key;

                throw new Exception("The file contains two fields named '" + strDupHeader + "' in the header row.  Fields cannot have duplicate names.");
            }
            else
            {
                throw ex;
            }
        }

        /// <summary>
        /// Counts down from the highest allowed number until it finds a free one. For example, with
        /// 999999999 and 999999998 taken, it returns 999999997. The caller adds the result to
        /// _existingRespNums, so the next call skips it.
        /// </summary>
        private int RenumberResp()
        {
            var iResp = 999999999;

            // count down until a respondent number is found that does not exist
            while (_existingRespNums.Contains(iResp))
            {
                iResp--;
            }

            return iResp;
        }

        /// <summary>
        /// Decides whether this file may be accumulated and how many rows it may insert. An
        /// exceeded license, or a demo or academic-lab study already at capacity, returns false
        /// with a message. Otherwise the limit is 10 minus the existing count for demo studies, 250
        /// minus the count for academic lab, or -1 for no limit. For example, a demo study with 7
        /// records gets 3, and a notice is queued for display.
        /// </summary>
        private bool PermitAccumulate(out string strError, ref int iNumToAccum)
        {
            var iRespCnt = _existingRespNums.Count;

            // When the license is exceeded, the message from the license manager is replaced by
            // the feature-specific text.
            if (LighthouseApplicationSingleton.Instance.LicenseManager.IsLicenseExceeded(_lighthouseProject, out strError))
            {
                strError = String.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, _accumulator.AccumulateFeature);
                return false;
            }
            else if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(_lighthouseProject) && iRespCnt >= 10)
            {
                // under non-full-license accumulations are not allowed if already at data record capacity
                strError = $"The number of current respondent data records ({iRespCnt}) is greater than or equal to the number a demo study permits ({10}).  No data records will be {"accumulated"}.";
                return false;
            }
            else if (LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.AcademicLab
                     && iRespCnt >= 250)
            {
                // under an academic lab license accumulations are not allowed if already at data record capacity
                strError = $"The number of existing respondent data records plus the number to be accumulated is greater than an academic lab license permits ({250}).  No new data records will be accumulated.";
                return false;
            }
            else
            {
                long iDemoDiff = 10 - iRespCnt;
                long iLabDiff = 250 - iRespCnt;

                if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(_lighthouseProject))
                {
                    if (iDemoDiff <= 0)
                    {
                        strError = $"The number of current respondent data records ({iRespCnt}) is greater than or equal to the number a demo study permits ({10}).  No data records will be {"accumulated"}.";
                        return false;
                    }
                    else
                    {
                        _limitRespMsg = () => ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present($"The total number of data records allowed in demo mode is {10}.  The accumulation process can only add up to {iDemoDiff} new data records to your existing {iRespCnt} data records.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                        iNumToAccum = (int)iDemoDiff;
                    }
                }
                else
                {
                    if (LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.AcademicLab)
                    {
                        if (iLabDiff <= 0)
                        {
                            strError = $"The number of current respondent data records ({iRespCnt}) is greater than or equal to the number an academic lab license permits ({250}).  No data records will be {"accumulated"}.";
                            return false;
                        }
                        else
                        {
                            _limitRespMsg = () => ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present($"The total number of data records allowed with an academic lab license is {250}.  The accumulation process can only add up to {iLabDiff} new data records to your existing {iRespCnt} data records.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                            iNumToAccum = (int)iLabDiff;
                        }
                    }
                    else
                    {
                        iNumToAccum = -1;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds a long sys_RespNum column to a schema that lacks one, so later lookups by
        /// respondent number have a key column.
        /// </summary>
        private async Task InitializeRespondentDataAsync()
        {
            if (!_dataManager.Schema.Columns.Contains("sys_RespNum"))
            {
                await _dataManager.AddColumnAsync(new DataColumn("sys_RespNum", typeof(long)), 1, null).ConfigureAwait(false);
            }
        }

        private async Task SetupAndVerifyColumnSymbolsAsync()
        {
            // Symbols supplied by the caller take precedence; only a null property triggers
            // loading.
            UploadSymbols = UploadSymbols
                ?? new ExportSymbolManager(_lighthouseProject).LoadUploadSymbols(SymbolUsageContext.Accumulate, Progress, System.Threading.CancellationToken.None);

            Progress?.Report(Double.NaN, "Examining upload fields", null);
            _columnToSymbol = UploadSymbols.ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase);

            _constructedLists = new HashSet<string>(
                UploadSymbols.Where(u => u.Owner.Category == DataCategory.ConstructedList).Select(u => u.Name),
                StringComparer.OrdinalIgnoreCase);

            // Numeric codes that let CLR column types and symbol AccumulateType strings be
            // compared. For example, an Int32 column maps to 0, while a symbol with "int" maps to
            // 1, so that column is retyped to Int64.
            const int iInt32 = 0;
            const int iInt64 = 1;
            const int iDouble = 2;
            const int iSingle = 3;
            const int iString = 4;
            const int iBool = 5;

            var oValueTypes = new Dictionary<Type, int>
            {
                { typeof(Int32), iInt32 },
                { typeof(Int64), iInt64 },
                { typeof(Double), iDouble },
                { typeof(Single), iSingle },
                { typeof(String), iString },
                { typeof(Boolean), iBool }
            };

            var oUploadTypes = new Dictionary<string, int>
            {
                { "text", iString },
                { "int", iInt64 },
                { "double", iDouble },
                { "bool", iBool }
            };

            var oChangeDataTypeVariables = new List<KeyValuePair<UploadSymbol, DataColumn>>();
            // Every schema column matched to a symbol must have one of the six CLR types above,
            // and its symbol an AccumulateType among the four keys. Otherwise the dictionary
            // indexer throws KeyNotFoundException.
            for (var j = 0; j < _dataManager.ColumnCount; j++)
            {
                if (CancellationToken.IsCancellationRequested)
                {
                    throw new Exception("Accumulation canceled.");
                }

                if (_columnToSymbol.TryGetValue(_dataManager.Schema.Columns[j].ColumnName, out var symbol))
                {
                    if (oValueTypes[_dataManager.Schema.Columns[j].DataType] != oUploadTypes[symbol.AccumulateType])
                    {
                        oChangeDataTypeVariables.Add(new KeyValuePair<UploadSymbol, DataColumn>(symbol, _dataManager.Schema.Columns[j]));
                    }
                }
            }

            if (oChangeDataTypeVariables.Count > 0)
            {
                // Reverses the type map so that an upload-type code gives back the target CLR
                // type. The codes are unique, so ToDictionary cannot collide.
                var oConverter = oValueTypes.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

                var index = 1;

                foreach (var kvp in oChangeDataTypeVariables)
                {
                    Progress?.Report(Double.NaN, "Changing data type for " + kvp.Key.Name, null);
                    Progress?.Report((double)index++.ToPercentage(oChangeDataTypeVariables.Count, 100), null, null);

                    // The old column is kept under the first free name "_OLD" + n + "_" + name,
                    // counting up from 1. For Q1 that is _OLD1_Q1, then _OLD2_Q1.
                    var ord = 1;
                    while (_dataManager.Schema.Columns.Contains("_OLD" + ord.ToString() + "_" + kvp.Key.Name))
                    {
                        ord++;
                    }

                    await _dataManager.RenameColumnAsync(kvp.Key.Name, "_OLD" + ord.ToString() + "_" + kvp.Key.Name).ConfigureAwait(false);

                    // The replacement column is based on the old one but takes the symbol's name
                    // and new type, with its extended properties cleared. It is then added and
                    // swapped with the renamed original.
                    var oNewColumn = kvp.Value.Clone();
                    oNewColumn.ColumnName = kvp.Key.Name;
                    oNewColumn.DataType = oConverter[oUploadTypes[kvp.Key.AccumulateType]];
                    oNewColumn.ExtendedProperties.Clear();

                    await _dataManager.AddColumnAsync(oNewColumn, 0, null).ConfigureAwait(false);
                    await _dataManager.SwapColumnsAsync(kvp.Value, oNewColumn).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Builds a nullable column for a file header that the schema lacks, typed by
        /// SetupDataColumn.
        /// </summary>
        private DataColumn CreateColumnForTable(string strField)
        {
            var column = new DataColumn(strField);
            SetupDataColumn(column);
            return column;
        }

        /// <summary>
        /// The type is chosen in this order: symbol AccumulateType, then looped constructed list,
        /// then the two string system fields, then the chosen merged type. A column matching none
        /// of these, or a symbol with another AccumulateType, keeps the DataColumn default type of
        /// String.
        /// </summary>
        private void SetupDataColumn(DataColumn column)
        {
            column.AllowDBNull = true;

            if (_systemColumns.Contains(column.ColumnName))
            {
                return;
            }

            if (_columnToSymbol.TryGetValue(column.ColumnName, out var symbol))
            {
                switch (symbol.AccumulateType)
                {
                    case "text":
                        column.DataType = typeof(String);
                        break;
                    case "int":
                        column.DataType = typeof(Int64);
                        break;
                    case "double":
                        column.DataType = typeof(Double);
                        break;
                    case "bool":
                        column.DataType = typeof(Boolean);
                        break;
                }
            }
            else if (_loopedConstLists.Contains(column.ColumnName))
            {
                column.DataType = typeof(String);
            }
            else if (column.ColumnName == "sys_AlphaRespNum" || column.ColumnName == "sys_LastQuestion")
            {
                column.DataType = typeof(String);
            }
            else if (_unknownColumn.ContainsKey(column.ColumnName))
            {
                column.DataType = _unknownColumn[column.ColumnName].GetDataColumnDataType();
            }
        }

        /// <summary>
        /// An empty string becomes null for every type except String, where it is stored as an
        /// empty string. Null stays null, and any other value is trimmed, so " 5 " is stored as
        /// "5".
        /// </summary>
        private static void StoreColumnData(DataColumn column, RespondentRecord row, String strValue)
        {
            var eType = (RespondentRepositoryDataType)column.ExtendedProperties["data_type"];

            if ((string.Empty == strValue) && eType != RespondentRepositoryDataType.String)
            {
                row.PutValue(column.ColumnName, (string)null);
            }
            else if (strValue == null)
            {
                row.PutValue(column.ColumnName, (string)null);
            }
            else
            {
                row.PutValue(column.ColumnName, strValue.Trim());
            }
        }

        #region Invoke functions

        /// <summary>
        /// Runs the action synchronously on the WPF application dispatcher, blocking the calling
        /// thread until the action and any modal dialog it opens have finished.
        /// </summary>
        [Obsolete("Replace with InvokeIfRequired")]
        private static void CallInvokeOnUIThread(Action action)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(action);
        }

        #endregion

        #region Local Variables

        /// <summary>
        /// The file reader. It is enumerated once in the counting pass and once in the accumulation
        /// pass, and is reopened and disposed around each pass.
        /// </summary>
        private IAccumulate _accumulator;
        /// <summary>
        /// Maps each new merged field of the current file to its type: Continuous at first, then
        /// the prediction, then the user's choice.
        /// </summary>
        private Dictionary<string, MergedVariableType> _unknownColumn;
        /// <summary>
        /// The sticky duplicate choice. "All" values and Quit persist across rows and across files
        /// until the next run.
        /// </summary>
        private AccumulateDuplicateRespondentAction _duplicateRespondentAction;
        /// <summary>
        /// Segment fields: a file containing one fails, and they never count as differences.
        /// </summary>
        private HashSet<string> _segmentVariables;
        private Dictionary<string, MergedVariable> _mergedVariables;

        /// <summary>
        /// Label and value pairs for fields predicted Categorical. Each label is the field name
        /// followed by the value, so values "1" and "3" in Q9 give ("Q91",1) and ("Q93",3).
        /// </summary>
        private Dictionary<string, List<KeyValuePair<string, ValueType>>> _codedMergedLabels;

        /// <summary>
        /// The respondent number of the row being processed, used in messages.
        /// </summary>
        private int _currentResp = 0;
        /// <summary>
        /// A notice queued by PermitAccumulate and shown only when the file reaches the limit.
        /// </summary>
        private Action _limitRespMsg = null;
        /// <summary>
        /// The comparison grid model shown in the duplicate dialog. It is filled per file and per
        /// duplicate.
        /// </summary>
        private DiffTableModel _diffTable;

        #endregion Local Variables

        #region Pre-Accumulate

        /// <summary>
        /// Reads every row, checks its respondent number, and returns the row count. Along the way
        /// it predicts a type for each new field from its non-empty values.
        /// </summary>
        private int CountAndPredictMergedTypes(IEnumerable<string> oHeaders, int iRespIdx)
        {
            var iLine = 0;

            // Two bits per field: 0b10 means "all values are Int32" and 0b01 means "all values are
            // double". Both start set. Values "1" and "2" leave 0b11, which gives Categorical;
            // "1.5" leaves 0b01, which gives Continuous; "abc" clears both, which gives Text.
            var locUnknown = _unknownColumn.ToDictionary(pair => pair.Key, pair => 0b11);

            // Track the ordinal index of every unknown field in the header.
            var locIndexer = oHeaders.Select((s, i) => new { Name = s, Index = i }).Where(a => _unknownColumn.ContainsKey(a.Name)).ToDictionary(a => a.Name, a => a.Index);
            // SortedSet keeps each field's distinct values in string order, so "10" sorts before
            // "2" when the labels are built.
            var uniqueValues = _unknownColumn.ToDictionary(k => k.Key, v => new SortedSet<string>());

            Progress?.Report(Double.NaN, "Reading records", null);

            foreach (var row in _accumulator)
            {
                iLine++;

                if (!long.TryParse(row[iRespIdx], out _))
                {
                    // The first data row is reported as row 2, which counts the header line as row
                    // 1.
                    throw new Exception($"Respondent at row {iLine + 1} does not have a valid respondent number.");
                }

                Progress?.Report((double)_accumulator.Progress, null, null);

                foreach (var unknown in _unknownColumn.Keys)
                {
                    var val = row[locIndexer[unknown]];

                    // Empty values do not affect the bits, so an all-empty column stays 0b11 and
                    // is predicted Categorical with no labels.
                    if (val.Length != 0)
                    {
                        uniqueValues[unknown].Add(val);

                        if (!Int32.TryParse(val, out _))
                        {
                            locUnknown[unknown] &= 0b01;
                        }

                        if (!val.IsDouble(false))
                        {
                            locUnknown[unknown] &= 0b10;
                        }
                    }
                }
            }

            foreach (var keyValue in locUnknown)
            {
                switch (keyValue.Value)
                {
                    case 0b00:
                        _unknownColumn[keyValue.Key] = MergedVariableType.Text;
                        break;
                    case 0b01:
                        _unknownColumn[keyValue.Key] = MergedVariableType.Continuous;
                        break;
                    case 0b10:
                    case 0b11:
                        _unknownColumn[keyValue.Key] = MergedVariableType.Categorical;
                        // Int32.Parse cannot fail here, because these cases are only reached when
                        // every value passed Int32.TryParse.
                        _codedMergedLabels[keyValue.Key] = uniqueValues[keyValue.Key].Select(k => new KeyValuePair<string, ValueType>(keyValue.Key + k, Int32.Parse(k))).ToList();
                        break;
                }
            }

            return iLine;
        }

        /// <summary>
        /// True only when both values are null, DBNull, or render as empty. For example, "" and
        /// DBNull count as equal.
        /// </summary>
        private static bool NullEqual(object v1, object v2)
        {
            return IsNullEmptyOrDbNull(v1) && IsNullEmptyOrDbNull(v2);
        }

        private static bool IsNullEmptyOrDbNull(object value)
        {
            return value == DBNull.Value || value == null || value.ToString() == "";
        }

        /// <summary>
        /// Reads every row to check that sys_RespNum parses as a long, and returns a tally used as
        /// the progress denominator for pass two.
        /// </summary>
        private int CountLines(int iRespIdx)
        {
            // count total records first, might take a while
            var iTotalRecs = 1;

            Progress?.Report(Double.NaN, "Reading records", null);

            foreach (var row in _accumulator)
            {
                long iRecNum;
                if (!long.TryParse(row[iRespIdx], out iRecNum))
                {
                    throw new Exception("Respondent at row " + (iTotalRecs + 1).ToString() + " does not have a valid respondent number.");
                }

                iTotalRecs++;

                Progress?.Report((double)_accumulator.Progress, null, null);
            }

            return iTotalRecs;
        }

        // This table will be read-only; it overrides functions for a
        // table that is sourced from a DataTable, allowing the table
        // to be read-only AND hence, not slow
        public class DiffTableModel : FarPoint.Win.Spread.Model.BaseSheetDataModel
        {
            /// <summary>
            /// Each entry holds four objects: the column name, the stored value, the file value and
            /// the equality flag. The duplicate comparison writes to it directly because SetValue
            /// ignores writes.
            /// </summary>
            public readonly List<object[]> Data = new List<object[]>();

            /// <summary>
            /// Fixed at four to match the shape of Data. The setter is required by the base class
            /// and ignores assignments.
            /// </summary>
            public override int ColumnCount
            {
                get { return 4; }
                // ReSharper disable once ValueParameterNotUsed
                set { /* has to be here, but do nothing */ }
            }

            /// <summary>
            /// Follows Data.Count, so rows are added or removed only through Data.
            /// </summary>
            public override int RowCount
            {
                get { return this.Data.Count; }
                // ReSharper disable once ValueParameterNotUsed
                set { /* has to be here, but do nothing */ }
            }

            /// <summary>
            /// No cell is editable, because the grid only shows the comparison.
            /// </summary>
            public override bool IsEditable(int row, int column)
            {
                return false;
            }

            public override object GetValue(int row, int column)
            {
                return this.Data[row][column];
            }

            /// <summary>
            /// Writes from the grid are discarded, so only the accumulation code changes the values
            /// it shows.
            /// </summary>
            public override void SetValue(int row, int column, object value)
            {
                // do nothing... this is read-only
            }
        }

        #endregion Pre-Accumulate Functions
        // ReSharper restore InconsistentNaming
    }
}
