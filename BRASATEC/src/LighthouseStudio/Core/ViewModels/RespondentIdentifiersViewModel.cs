/*
 * Backs a dialog for editing a table of respondent identifiers. Paste, CSV import and random
 * generation each build a new DataTable from a copy or empty clone of the current one, swap it
 * into IdentifierData and re-attach the row handlers, while export reads the bound table directly.
 * Each of these four runs inside Task.Run with a ProgressViewModel whose cancellation token is
 * checked once per row, and its finally block always clears the busy and progress state and
 * re-queries the OK command. Duplicates are either flagged with a "Duplicate" column error or
 * removed per identifier column, keeping the first or the last occurrence. CanCloseWindowOk gates
 * the OK button and puts the first failed check into ErrorText.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using LighthouseStudio.Core.WPF.Views;
using Microsoft.Win32;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Progress;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class RespondentIdentifiersViewModel : BindableBase
    {
        /// <summary>
        /// Column error text for flagged duplicate cells. MarkDuplicates skips rows that already
        /// carry it, and CanCloseWindowOk ignores errors with exactly this text.
        /// </summary>
        private const string IsDuplicateText = "Duplicate";
        /// <summary>
        /// Column names, not captions, of the identifier columns. Every duplicate check, removal
        /// and generation step loops over these and indexes rows by them, so each must exist in
        /// IdentifierData.
        /// </summary>
        private readonly IEnumerable<string> _identifierColumns;
        private DataTable _identifierData;
        private bool _allowCustomIds;
        /// <summary>
        /// Bounds for MinimumCustomIdLength, enforced only when AllowCustomIds is true. The string
        /// default below is built from the lower bound, so a fresh instance starts with a valid
        /// value.
        /// </summary>
        private const int MinCustomIdLength = 1;
        private const int MaxCustomIdLength = 255;
        /// <summary>
        /// Held as text because it is bound to an input. It is parsed and range-checked only in
        /// CanCloseWindowOk.
        /// </summary>
        private string _minimumCustomIdLength = $"{MinCustomIdLength}";
        private string _errorText;
        private bool _isBusy;
        private ProgressViewModel _progressViewModel;

        /// <summary>
        /// Wires the commands only; the public constructor chains here before it sets any data.
        /// </summary>
        private RespondentIdentifiersViewModel()
        {
            this.ClearCommand = new DelegateCommand(Clear);
            this.PasteCommand = new DelegateCommand(PasteExecute);
            this.ImportCommand = new DelegateCommand(Import);
            this.ExportCommand = new DelegateCommand(Export);
            this.GenerateCommand = new DelegateCommand(Generate);
            this.MarkDuplicatesCommand = new DelegateCommand(MarkDuplicates);
            this.KeepFirstDuplicatesCommand = new DelegateCommand(KeepFirstDuplicates);
            this.KeepLastDuplicatesCommand = new DelegateCommand(KeepLastDuplicates);
            this.CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk, CanCloseWindowOk);
            // Every PropertyChanged for IdentifierData re-queries CanCloseWindowOk. That includes
            // SetProperty on a swap and the manual raises in the row handlers and duplicate
            // methods.
            this.CloseWindowOkCommand.ObservesProperty(() => IdentifierData);
            this.CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancel);
        }

        /// <summary>
        /// Keeps the caller's table itself, not a copy, so grid edits change it directly until a
        /// paste, import or generate swaps in a new table.
        /// </summary>
        public RespondentIdentifiersViewModel(
            DataTable identifierData,
            bool allowCustomIds,
            string minimumCustomIdLength,
            IEnumerable<string> identifierColumns) : this()
        {
            this.IdentifierData = identifierData;
            // These subscriptions belong to this table instance only. Every path that assigns a
            // new table re-subscribes right after the swap.
            this.IdentifierData.RowChanged +=
                new DataRowChangeEventHandler(this.OnRowChanged);
            this.IdentifierData.RowDeleted += this.OnRowDeleted;
            this.AllowCustomIds = allowCustomIds;
            this.MinimumCustomIdLength = minimumCustomIdLength;
            this._identifierColumns = identifierColumns;
        }

        public DataTable IdentifierData
        {
            get { return this._identifierData; }
            private set
            {
                this.SetProperty(ref this._identifierData, value);
            }
        }

        /// <summary>
        /// Trims leading and trailing whitespace from every cell of an added or modified row.
        /// SetField raises RowChanged again, but on that nested call each value already equals its
        /// trimmed form, so nothing is written and the recursion stops. For example, "  A12 "
        /// becomes "A12", and the nested event then finds "A12" equal to "A12". DBNull cells print
        /// as empty text, so they are never rewritten.
        /// </summary>
        private void OnRowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Row.RowState == DataRowState.Added || e.Row.RowState == DataRowState.Modified)
            {
                for (int i = 0; i < e.Row.ItemArray.Count(); i++)
                {
                    if (e.Row.ItemArray[i].ToString() != e.Row.ItemArray[i].ToString().Trim())
                    {
                        string trimmedValue = e.Row.Field<object>(i).ToString().Trim();
                        e.Row.SetField(i, trimmedValue);
                    }
                }
            }
            // Raised for every row state, not just added or modified rows, so the OK command
            // re-validates after any row change.
            this.RaisePropertyChanged(nameof(this.IdentifierData));
        }

        private void OnRowDeleted(object sender, DataRowChangeEventArgs e)
        {
            RaisePropertyChanged(nameof(this.IdentifierData));
        }

        /// <summary>
        /// Commits all pending edits so every row becomes Unchanged, then re-queries the OK
        /// command. The busy cursor is set before the commit.
        /// </summary>
        public void RefreshIdentifierData()
        {
            BRASATEC.Desktop.Wpf.Application.UIServices.SetBusyState();
            this.IdentifierData.AcceptChanges();
            this.CloseWindowOkCommand.RaiseCanExecuteChanged();
        }

        public bool AllowCustomIds
        {
            get { return this._allowCustomIds; }
            set { this.SetProperty(ref this._allowCustomIds, value); }
        }

        public string MinimumCustomIdLength
        {
            get { return this._minimumCustomIdLength; }
            set { this.SetProperty(ref this._minimumCustomIdLength, value); }
        }

        public string ErrorText
        {
            get { return this._errorText; }
            private set { SetProperty(ref this._errorText, value); }
        }

        public bool IsBusy
        {
            get { return this._isBusy; }
            set { SetProperty(ref this._isBusy, value); }
        }

        public ProgressViewModel ProgressVM
        {
            get { return this._progressViewModel; }
            set { SetProperty(ref this._progressViewModel, value); }
        }

        public DelegateCommand ClearCommand { get; }

        /// <summary>
        /// Only a Yes answer clears the table. AcceptChanges right after the clear leaves no
        /// deleted-row records, and the OK command is then re-queried explicitly.
        /// </summary>
        private void Clear()
        {
            var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Present(
                "This will remove all rows. Do you want to continue?",
                "Clear",
                UserInteractionOption.YesNo);
            if (dialogResult == UserInteractionResult.Yes)
            {
                this.IdentifierData.Clear();
                this.IdentifierData.AcceptChanges();
                this.CloseWindowOkCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand PasteCommand { get; }

        /// <summary>
        /// Pastes clipboard text as new rows appended to a copy of the existing ones. Each line is
        /// one row, and its fields are split on commas or tabs and assigned by position to the
        /// columns in the order the caption dictionary enumerates them. A line with fewer fields
        /// leaves the remaining columns DBNull, except Max Respondents, which defaults to "1". For
        /// example, with columns ID and Max Respondents, the line "A2" gives ID=A2 and Max
        /// Respondents=1.
        /// </summary>
        async void PasteExecute()
        {
            try
            {
                // The clipboard is read here, on the calling thread, before the work moves to the
                // thread pool, because the WPF Clipboard needs an STA thread. If there is no text,
                // clipboardContents is null and the Split below throws, which the error dialog
                // reports.
                IDataObject data = Clipboard.GetDataObject();
                string clipboardContents = data.GetData(DataFormats.Text) as string;

                this.ProgressVM = new ProgressViewModel();
                // await using disposes the progress model once the task finishes, fails or is
                // cancelled; the finally block then nulls the property.
                await using ProgressViewModel vm = this.ProgressVM;
                await Task.Run(async () =>
                {
                    // Set busy state
                    this.IsBusy = true;
                    vm.Progress.Report(new(0, "Importing identifier data, please wait..."));
                    await Task.Delay(1);

                    // Map the input fields to GUIDs and parse the clipboard content
                    Dictionary<string, string> fieldToGuid =
                        this.IdentifierData.Columns.Cast<DataColumn>().ToDictionary(k => k.Caption, v => v.ColumnName);
                    // Splitting on both characters with RemoveEmptyEntries means CRLF pairs and
                    // blank lines produce no empty rows.
                    string[] rows = clipboardContents.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    // All work goes into this copy, so the bound table is unchanged until every
                    // line is added. A cancellation or an error simply drops the copy.
                    DataTable newIdentifierData = this.IdentifierData.Copy();
                    newIdentifierData.BeginLoadData();

                    // Starts at 1 so the progress message shows the 1-based number of the row
                    // being added.
                    int added = 1;
                    foreach (string row in rows)
                    {
                        // Report progress
                        vm.Progress.Report(new(0, string.Format("Adding {0} records...", added)));
                        vm.CancellationToken.ThrowIfCancellationRequested();
                        await Task.Yield();

                        DataRow newRow = newIdentifierData.NewRow();
                        // Fields beyond the column count are ignored. Quotes are not treated
                        // specially, so a value containing a comma is split into two fields.
                        string[] parts = row.Split(new[] { ',', '\t' });
                        int i = 0;
                        foreach (string fieldKey in fieldToGuid.Keys)
                        {
                            // The default in the branch below applies only when the caption is
                            // exactly "Max Respondents" and the line has run out of fields. The
                            // value is written to the column whose name is "Max Respondents".
                            if (i < parts.Length)
                            {
                                newRow[fieldToGuid[fieldKey]] = parts[i];
                            }
                            else if (fieldKey == "Max Respondents")
                            {
                                // These are required, set a default value of 1
                                newRow["Max Respondents"] = "1";
                            }
                            
                            i += 1;
                        }
                        newIdentifierData.Rows.Add(newRow);

                        added += 1;
                    }

                    // EndLoadData turns back on the checking suspended by BeginLoadData.
                    // AcceptChanges then marks the pasted rows Unchanged.
                    newIdentifierData.EndLoadData();
                    newIdentifierData.AcceptChanges();
                    
                    // The swap raises PropertyChanged so the grid rebinds and OK re-validates. The
                    // old handlers stay on the replaced table, so the new one has to be subscribed
                    // here.
                    this.IdentifierData = newIdentifierData;
                    this.IdentifierData.RowChanged += this.OnRowChanged;
                    this.IdentifierData.RowDeleted += this.OnRowDeleted;
                });
            }
            catch (OperationCanceledException) { return; }
            catch (Exception exception)
            {
                // Any failure other than cancellation is shown to the user, and IdentifierData
                // stays as it was.
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "An error occurred during import: " + exception.Message,
                    "Import Data",
                    UserInteractionOption.OK);
            }
            finally
            {
                // Runs on every exit path, including cancellation, whose catch returns only after
                // this block completes.
                this.IsBusy = false;
                this.ProgressVM = null;
                this.CloseWindowOkCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand ImportCommand { get; }

        /// <summary>
        /// A dismissed dialog gives false or null, which GetValueOrDefault treats as no import.
        /// </summary>
        void Import()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Title = "Import Identifier Data",
                Filter = "Comma-separated values (*.csv)|*.csv"
            };

            bool? result = LighthouseApplicationSingleton.Instance.DialogService.Show(dialog);
            if (result.GetValueOrDefault())
            {
                string filePath = dialog.FileName;
                ImportFromFilePath(filePath);
            }
        }

        /// <summary>
        /// Imports CSV records, matching header labels to column captions without regard to case.
        /// Each new row starts with Max Respondents "1". Every file field that matches a caption
        /// then overwrites its column with the trimmed value, so a blank Max Respondents field in
        /// the file replaces the default with "". Columns missing from the file stay DBNull. For
        /// example, the header "id,Extra" against the caption "ID" imports ID and asks whether to
        /// skip Extra.
        /// </summary>
        private async void ImportFromFilePath(string filePath)
        {
            // Two captions that are equal would make the ToDictionary call below throw, and the
            // catch then reports the error.
            try
            {
                this.ProgressVM = new ProgressViewModel();
                await using ProgressViewModel vm = this.ProgressVM;
                await Task.Run(async () =>
                {
                    // Set busy state
                    this.IsBusy = true;
                    vm.Progress.Report(new(0, "Importing identifier data, please wait..."));
                    await Task.Delay(1);

                    // Map the input fields to GUIDs and parse the file
                    Dictionary<string, string> fieldToGuid =
                        this.IdentifierData.Columns.Cast<DataColumn>().ToDictionary(k => k.Caption, v => v.ColumnName);

                    using CsvFileReader csv = new CsvFileReader(filePath);
                    {
                        // With the case-insensitive comparer, a label differing only in case from
                        // a caption counts as known, and each unknown label is listed once.
                        IEnumerable<string> unknownFields = csv.ColumnLabels.Except(fieldToGuid.Keys, StringComparer.InvariantCultureIgnoreCase);
                        if (unknownFields.Any())
                        {
                            // We found fields we don't know about, ask for confirmation
                            string message = string.Format("The following fields are in the file but are not defined in Lighthouse Studio:\n\n{0}\n\nThese fields will not be imported. Would you like to continue?", string.Join(", ", unknownFields));
                            var result = LighthouseApplicationSingleton.Instance.DialogService.Present(
                                message,
                                "Import Data",
                                UserInteractionOption.YesNo);
                            if (result == UserInteractionResult.No)
                            {
                                // Declining throws OperationCanceledException, which the outer
                                // catch turns into a silent return, just like cancelling the
                                // progress.
                                throw new OperationCanceledException();
                            }
                        }

                        bool replace = false;
                        // Asked only when rows already exist. An empty table is copied, which
                        // gives the same result as replacing it.
                        if (this.IdentifierData.Rows.Count > 0)
                        {
                            // There is existing data, ask how to proceed
                            string message = "Identifier data already exists. Would you like to append the imported data to the existing data or replace the existing data?";
                            // A result of 2 cancels and 1 replaces; any other value falls through
                            // and appends.
                            var result = LighthouseApplicationSingleton.Instance.DialogService.Present(
                                message,
                                "Import Data",
                                ["Append", "Replace", "Cancel"]);
                            // 0 - Append button
                            // 1 - Replace button
                            // 2 - Cancel button
                            if (result == 2)
                            {
                                throw new OperationCanceledException();
                            }
                            else if (result == 1)
                            {
                                // The new table below then starts empty; the table on screen
                                // stays as it was until the import finishes.
                                replace = true;
                            }
                        }

                        // Clone copies only the schema and Copy copies the schema and rows. Either
                        // way the bound table stays untouched until the swap.
                        DataTable newIdentifierData = replace ? this.IdentifierData.Clone() : this.IdentifierData.Copy();
                        newIdentifierData.BeginLoadData();

                        int added = 1;
                        // A null record marks the end of the file. Its keys compare without regard
                        // to case, so the caption lookups below match the header in any case.
                        Dictionary<string, string> record = csv.ReadRecordAsDictionary(StringComparer.InvariantCultureIgnoreCase);
                        while (record != null)
                        {
                            // Report progress
                            vm.Progress.Report(new(0, string.Format("Imported {0} records...", added)));
                            vm.CancellationToken.ThrowIfCancellationRequested();
                            await Task.Yield();

                            DataRow row = newIdentifierData.NewRow();
                            row["Max Respondents"] = "1";
                            foreach (string fieldKey in fieldToGuid.Keys)
                            {
                                if (record.TryGetValue(fieldKey, out string fieldValue))
                                {
                                    row[fieldToGuid[fieldKey]] = fieldValue.Trim();
                                }
                            }
                            newIdentifierData.Rows.Add(row);

                            added += 1;
                            record = csv.ReadRecordAsDictionary(StringComparer.InvariantCultureIgnoreCase);
                        }
                        // Closed explicitly once every record is read; the using also disposes the
                        // reader when the block ends.
                        csv.Close();

                        newIdentifierData.EndLoadData();
                        newIdentifierData.AcceptChanges();

                        // Same swap-and-resubscribe step as for a paste, done only after the whole
                        // file has loaded.
                        this.IdentifierData = newIdentifierData;
                        this.IdentifierData.RowChanged += this.OnRowChanged;
                        this.IdentifierData.RowDeleted += this.OnRowDeleted;
                    }
                });
            }
            catch (OperationCanceledException) { return; }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "An error occurred during import: " + exception.Message,
                    "Import Data",
                    UserInteractionOption.OK);
            }
            finally
            {
                this.IsBusy = false;
                this.ProgressVM = null;
                this.CloseWindowOkCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand ExportCommand { get; }

        /// <summary>
        /// Writes a header of column captions, then each row's ItemArray in column order. Captions
        /// line up with values, so an exported file can be imported again through the caption
        /// matching in ImportFromFilePath. This reads the bound table directly rather than a copy.
        /// </summary>
        async void Export()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Title = "Export Identifier Data",
                Filter = "Comma-separated values (*.csv)|*.csv",
                FileName = "Identifiers"
            };

            bool? result = LighthouseApplicationSingleton.Instance.DialogService.Show(dialog);
            if (result.GetValueOrDefault())
            {
                string filePath = dialog.FileName;
                try
                {
                    this.ProgressVM = new ProgressViewModel();
                    await using ProgressViewModel vm = this.ProgressVM;
                    await Task.Run(async () =>
                    {
                        // Set busy state
                        this.IsBusy = true;
                        vm.Progress.Report(new(0, "Exporting identifier data, please wait..."));
                        await Task.Delay(1);

                        using CsvFileWriter csv = new CsvFileWriter(filePath);
                        {
                            // Captions, not internal column names, form the header, since imports
                            // match on captions.
                            csv.WriteRecord(this.IdentifierData.Columns.Cast<DataColumn>().Select(x => x.Caption));

                            int added = 1;
                            foreach (DataRow row in this.IdentifierData.Rows)
                            {
                                // Report progress
                                vm.Progress.Report(new(0, string.Format("Exported {0} records...", added)));
                                vm.CancellationToken.ThrowIfCancellationRequested();
                                await Task.Yield();

                                csv.WriteRecord(row.ItemArray);
                                added += 1;
                            }
                        }
                    });
                }
                catch (OperationCanceledException) { return; }
                catch (Exception exception)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "An error occurred during export: " + exception.Message,
                        "Export Data",
                        Desktop.Application.Abstractions.UserInteractionOption.OK);
                }
                finally
                {
                    this.IsBusy = false;
                    this.ProgressVM = null;
                    this.CloseWindowOkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public DelegateCommand GenerateCommand { get; }

        /// <summary>
        /// After the generate dialog is confirmed, appends RowCount rows to a copy of the table.
        /// Each row gets a random string of CharacterCount characters in every identifier column,
        /// plus Max Respondents "1". The alphabet is A-Z and/or 0-9 minus any excluded letters or
        /// digits; for example, letters and numbers with "O0" excluded leaves 34 characters.
        /// </summary>
        async void Generate()
        {
            GenerateRespondentIdentifiersViewModel vm = new GenerateRespondentIdentifiersViewModel();
            GenerateRespondentIdentifiersWindow window = new()
            {
                DataContext = vm
            };

            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(window);
            if (result.GetValueOrDefault())
            {
                try
                {
                    this.ProgressVM = new ProgressViewModel();
                    await using ProgressViewModel progressViewModel = this.ProgressVM;
                    await Task.Run(async () =>
                    {
                        // Set busy state
                        this.IsBusy = true;
                        progressViewModel.Progress.Report(new(0, "Generating identifier data, please wait..."));
                        await Task.Delay(1);

                        // A value that Convert.ToInt32 cannot convert throws, and the catch
                        // reports it in the error dialog. A row count of zero or less adds no
                        // rows.
                        int rowCount = Convert.ToInt32(vm.RowCount);
                        int characterCount = Convert.ToInt32(vm.CharacterCount);
                        // Only letters and digits in the exclusion text count. Matching is
                        // case-sensitive, so a lowercase "o" does not remove "O".
                        char[] excludedCharacters = vm.ExcludedCharacters.Where(c => char.IsLetterOrDigit(c)).ToArray();

                        // The set ends up empty when neither option is chosen or every candidate
                        // character is excluded.
                        List<char> characterSet = new List<char>();
                        if (vm.UseLetters)
                            characterSet.AddRange("ABCDEFGHIJKLMNOPQRSTUVWXYZ".Except(excludedCharacters));
                        if (vm.UseNumbers)
                            characterSet.AddRange("0123456789".Except(excludedCharacters));

                        string characterSetString = new string(characterSet.ToArray());
                        DataTable newIdentifierData = this.IdentifierData.Copy();
                        newIdentifierData.BeginLoadData();
                        // A single Random serves every row, so all values come from one sequence.
                        // Generated values are not checked for uniqueness, so any collision
                        // appears later through the duplicate check in CanCloseWindowOk.
                        Random random = new Random();
                        for (int i = 0; i < rowCount; i++)
                        {
                            progressViewModel.Progress.Report(new(0, string.Format("Generated {0} rows...", i+1)));
                            progressViewModel.CancellationToken.ThrowIfCancellationRequested();
                            await Task.Yield();

                            DataRow row = newIdentifierData.NewRow();
                            // The same length and alphabet apply to every identifier column.
                            foreach (string identifierColumn in this._identifierColumns)
                            {
                                row[identifierColumn] = StringHelpers.CreateRandomStringFromCharacterSet(characterCount, characterSetString, random);
                            }
                            row["Max Respondents"] = "1";
                            newIdentifierData.Rows.Add(row);
                        }

                        newIdentifierData.EndLoadData();
                        newIdentifierData.AcceptChanges();
                        this.IdentifierData = newIdentifierData;
                        this.IdentifierData.RowChanged += this.OnRowChanged;
                        this.IdentifierData.RowDeleted += this.OnRowDeleted;
                    });
                }
                catch (OperationCanceledException) { return; }
                catch (Exception exception)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "An error occurred during generation: " + exception.Message,
                        "Generate Data",
                        Desktop.Application.Abstractions.UserInteractionOption.OK);
                }
                finally
                {
                    this.IsBusy = false;
                    this.ProgressVM = null;
                    this.CloseWindowOkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public DelegateCommand MarkDuplicatesCommand { get; }

        /// <summary>
        /// For each identifier column, marks every cell whose value occurs more than once, the
        /// first occurrence included. Values compare as exact ordinal strings after SafeCast, so
        /// DBNull and non-string cells all count as "" and are flagged together. For example,
        /// values A, B, A, A flag rows 0, 2 and 3. Existing errors are cleared first so marks from
        /// an earlier run do not linger.
        /// </summary>
        void MarkDuplicates()
        {
            ClearErrors();

            foreach (string column in this._identifierColumns)
            {
                for (int i = 0; i < this.IdentifierData.Rows.Count; ++i)
                {
                    // Skipping a cell that is already marked keeps later copies of a value from
                    // rescanning; in the example, rows 2 and 3 are skipped as i. The check is per
                    // column, so a mark in another column does not cause a skip.
                    if (string.Compare(this.IdentifierData.Rows[i].GetColumnError(column), IsDuplicateText) != 0)
                    {
                        string valueI = SafeCast(this.IdentifierData.Rows[i][column]);
                        bool isFirstMatch = true;
                        for (int j = i + 1; j < this.IdentifierData.Rows.Count; ++j)
                        {
                            string valueJ = SafeCast(this.IdentifierData.Rows[j][column]);

                            if (valueI == valueJ)
                            {
                                // Row i is marked only once, however many later rows match it.
                                if (isFirstMatch)
                                {
                                    this.IdentifierData.Rows[i].SetColumnError(column, IsDuplicateText);
                                    isFirstMatch = false;
                                }

                                this.IdentifierData.Rows[j].SetColumnError(column, IsDuplicateText);
                            }
                        }
                    }
                }
            }
            // Setting column errors leaves the table reference unchanged, so PropertyChanged is
            // raised here by hand. This also re-queries the OK command.
            this.RaisePropertyChanged(nameof(this.IdentifierData));
        }

        public DelegateCommand KeepFirstDuplicatesCommand { get; }

        /// <summary>
        /// After confirmation, works through each identifier column in turn, keeping the first row
        /// for each value and deleting later rows with that value. Rows removed for one column are
        /// already gone when the next column is scanned. Empty and non-string cells all count as
        /// "". For example, IDs A, B, A, C, B lose rows 2 and 4, leaving A, B, C.
        /// </summary>
        void KeepFirstDuplicates()
        {
            string message = "This will remove all rows containing duplicate identifiers, including any merged variable values. Do you want to continue?";

            var result = LighthouseApplicationSingleton.Instance.DialogService.Present(
                message,
                "Remove duplicates",
                UserInteractionOption.YesNo, UserInteractionIcon.Warning);
            // Only a No answer stops the removal; any other result continues.
            if (result == UserInteractionResult.No)
            {
                return;
            }

            foreach (string column in this._identifierColumns)
            {
                HashSet<string> alreadyFound = new HashSet<string>();
                List<int> rowsToDelete = new List<int>();
                for (int rowIndex = 0; rowIndex < this.IdentifierData.Rows.Count; rowIndex++)
                {
                    if (!alreadyFound.Add(SafeCast(this.IdentifierData.Rows[rowIndex][column])))
                    {
                        rowsToDelete.Add(rowIndex);
                    }
                }
                this.IdentifierData.BeginLoadData();
                // Removing from the highest index down keeps the lower indices still waiting to be
                // removed valid.
                foreach (int index in rowsToDelete.OrderByDescending(x => x))
                {
                    this.IdentifierData.Rows.RemoveAt(index);
                }
                this.IdentifierData.EndLoadData();
                this.IdentifierData.AcceptChanges();
            }
            // Clears any duplicate marks, which the removal has made stale.
            ClearErrors();
            this.RaisePropertyChanged(nameof(this.IdentifierData));
        }

        public DelegateCommand KeepLastDuplicatesCommand { get; }

        /// <summary>
        /// Mirrors KeepFirstDuplicates but scans from the last row upward, so the last occurrence
        /// of each value survives. For example, A, B, A, C, B lose rows 1 and 0, leaving A, C, B.
        /// </summary>
        void KeepLastDuplicates()
        {
            string message = "This will remove all rows containing duplicate identifiers, including any merged variable values. Do you want to continue?";

            var result = LighthouseApplicationSingleton.Instance.DialogService.Present(
                message,
                "Remove duplicates",
                UserInteractionOption.YesNo, UserInteractionIcon.Warning);

            if (result == UserInteractionResult.No)
                return;

            foreach (string column in this._identifierColumns)
            {
                HashSet<string> alreadyFound = new HashSet<string>();
                List<int> rowsToDelete = new List<int>();
                for (int rowIndex = this.IdentifierData.Rows.Count - 1; rowIndex >= 0; --rowIndex)
                {
                    if (!alreadyFound.Add(SafeCast(this.IdentifierData.Rows[rowIndex][column])))
                    {
                        rowsToDelete.Add(rowIndex);
                    }
                }
                this.IdentifierData.BeginLoadData();
                // The indices were collected from high to low already; the sort keeps removal
                // descending regardless.
                foreach (int index in rowsToDelete.OrderByDescending(x => x))
                {
                    this.IdentifierData.Rows.RemoveAt(index);
                }
                this.IdentifierData.EndLoadData();
                this.IdentifierData.AcceptChanges();
            }
            ClearErrors();
            this.RaisePropertyChanged(nameof(this.IdentifierData));
        }

        public DelegateCommand<Window> CloseWindowOkCommand { get; }

        /// <summary>
        /// Runs every check in a fixed order, stops at the first failure and writes it to
        /// ErrorText, and clears ErrorText when all checks pass. It runs each time the command is
        /// re-queried, so ErrorText always shows the current state.
        /// </summary>
        private bool CanCloseWindowOk(Window window)
        {
            if (this.AllowCustomIds == true)
            {
                // Empty, whitespace or non-integer text fails here. Values such as "0" or "256"
                // parse, then fail the range check below.
                if (string.IsNullOrWhiteSpace(this.MinimumCustomIdLength) ||
                   !int.TryParse(this.MinimumCustomIdLength, out int minLength))
                {
                    this.ErrorText = string.Format("The minimum custom id length must be a number between {0} and {1}.", MinCustomIdLength, MaxCustomIdLength);
                    return false;
                }

                if (!minLength.IsBetween(MinCustomIdLength, MaxCustomIdLength))
                {
                    this.ErrorText = string.Format("The minimum custom id length must be a number between {0} and {1}.", MinCustomIdLength, MaxCustomIdLength);
                    return false;
                }
            }
            foreach (var identifier in this._identifierColumns)
            {
                // Because of SafeCast, several empty or DBNull cells compare equal as "" and count
                // as duplicates of each other.
                if (this.IdentifierData.AsEnumerable().Select(r => SafeCast(r[identifier])).HasDuplicates())
                {
                    // The message shows the column's caption, not its internal name.
                    this.ErrorText = string.Format("There are duplicate identifiers for the column '{0}'.", this.IdentifierData.Columns[identifier].Caption);
                    return false;
                }
            }
            // Looks up the column named "Max Respondents". A non-string value counts as missing
            // because SafeCast turns it into "".
            if (this.IdentifierData.AsEnumerable().Select(r => SafeCast(r["Max Respondents"])).Any(x => string.IsNullOrWhiteSpace(x)))
            {
                this.ErrorText = "There are missing values for the column 'Max Respondents'.";
                return false;
            }
            // Duplicate marks from MarkDuplicates are ignored here, since the duplicate check
            // above already covers them. Any other non-empty column error blocks closing. A row
            // error with no column errors has no columns to inspect, so this loop lets it pass.
            if (this.IdentifierData.HasErrors)
            {
                foreach (DataRow row in this.IdentifierData.GetErrors())
                {
                    foreach (DataColumn column in row.GetColumnsInError())
                    {
                        string columnError = row.GetColumnError(column);
                        if (!string.IsNullOrEmpty(columnError) && columnError != IsDuplicateText)
                        {
                            this.ErrorText = "Unexpected error: " + columnError;
                            return false;
                        }
                    }
                }
            }
            this.ErrorText = string.Empty;
            return true;
        }

        /// <summary>
        /// With a window passed, sets DialogResult to true, which hands true back to the code that
        /// opened it modally. A null window does nothing.
        /// </summary>
        private void CloseWindowOk(Window window)
        {
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        public DelegateCommand<Window> CloseWindowCancelCommand { get; }

        /// <summary>
        /// Same as CloseWindowOk, but hands false back to the code that opened the window.
        /// </summary>
        private void CloseWindowCancel(Window window)
        {
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }

        /// <summary>
        /// Returns the cell's text only when the cell holds a string; DBNull, null and every other
        /// type become "".
        /// </summary>
        private string SafeCast(object cellValue)
        {
            if (cellValue is string cellText) { return cellText; }
            return string.Empty;
        }

        /// <summary>
        /// Removes every row and column error on each row, including Duplicate marks.
        /// </summary>
        private void ClearErrors()
        {
            for (int i = 0; i < this.IdentifierData.Rows.Count; ++i)
            {
                this.IdentifierData.Rows[i].ClearErrors();
            }
        }
    }
}
