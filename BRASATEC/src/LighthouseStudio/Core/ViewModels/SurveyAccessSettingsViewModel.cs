/*
 * Edits a survey project's access settings in a dialog: respondent identifiers, link variables,
 * merged fields, the login, cookie-restart and custom-ID options, and a table of identifier data
 * rows. The public constructor copies the project's state into AllFields rows. It builds
 * IdentifierData with one column per identifier or merged field, named by the row's GUID and
 * captioned with its name, then fills the rows from the identifier data file. Edits to a row call
 * back into UpdateIdentifierData and refresh the previews. CanCloseWindowOk validates the rows and
 * rebuilds their names in a cloned NameManager. SaveToProject writes everything back, rewrites the
 * data file and hands the clone to the project.
 */
using LighthouseStudio.Core.WPF.Views;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Microsoft.Win32;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    public class SurveyAccessSettingsViewModel : BindableBase
    {
        #region SurveyAccessVariableViewModel

        /// <summary>
        /// Row view model for one variable, whose setters push every change up to the owning
        /// settings view model.
        /// </summary>
        public class SurveyAccessVariableViewModel : BindableBase
        {
            #region Fields

            /// <summary>
            /// Every notification goes through the null-conditional operator, so a row built with a
            /// null parent updates only itself.
            /// </summary>
            private readonly SurveyAccessSettingsViewModel _parent;
            private string _name;
            private SurveyAccessVariableType _variableType;
            private string _comment;

            #endregion

            #region Construction

            public SurveyAccessVariableViewModel(SurveyAccessSettingsViewModel parent)
            {
                _parent = parent;
            }

            #endregion

            #region Properties

            /// <summary>
            /// Key fixed when the row is created and used as the row's IdentifierData column name
            /// and its _guidToDisplayLabel key. Setting it raises no change notification and never
            /// touches the table.
            /// </summary>
            public string Guid { get; set; }

            /// <summary>
            /// SetProperty's result is ignored, so the parent's column sync and notifications run
            /// even when the value is unchanged. A rename changes only the caption of the row's
            /// column, not the column name, so that column's data stays in place.
            /// </summary>
            public string Name
            {
                get => _name;
                set
                {
                    SetProperty(ref _name, value);

                    _parent?.UpdateIdentifierData();
                    _parent?.RaisePropertyChanged(nameof(AllFields));
                    _parent?.RaisePropertyChanged(nameof(AnyIdentifierFields));
                    _parent?.RaisePropertyChanged(nameof(LinkPreview));
                    _parent?.RaisePropertyChanged(nameof(TestLinkPreview));
                }
            }

            /// <summary>
            /// Description texts of the enum values, built on each read.
            /// </summary>
            public IEnumerable<string> VariableTypes => EnumerationExtensions.GetValues<SurveyAccessVariableType>()
                .Select(x => x.ToDescription());

            /// <summary>
            /// Changing the type can add or drop the row's data column. For example, Identifier to
            /// LinkVariableText removes the GUID column and every value in it, because
            /// UpdateIdentifierData keeps columns only for identifiers and merged fields.
            /// </summary>
            public SurveyAccessVariableType VariableType
            {
                get => _variableType;
                set
                {
                    SetProperty(ref _variableType, value);

                    _parent?.UpdateIdentifierData();
                    _parent?.RaisePropertyChanged(nameof(AllFields));
                    _parent?.RaisePropertyChanged(nameof(AnyIdentifierFields));
                    _parent?.RaisePropertyChanged(nameof(LinkPreview));
                    _parent?.RaisePropertyChanged(nameof(TestLinkPreview));
                }
            }

            /// <summary>
            /// Runs the same full parent refresh as Name and VariableType, although a comment
            /// appears in neither the table columns nor the previews.
            /// </summary>
            public string Comment
            {
                get => _comment;
                set
                {
                    SetProperty(ref _comment, value);

                    _parent?.UpdateIdentifierData();
                    _parent?.RaisePropertyChanged(nameof(AllFields));
                    _parent?.RaisePropertyChanged(nameof(AnyIdentifierFields));
                    _parent?.RaisePropertyChanged(nameof(LinkPreview));
                    _parent?.RaisePropertyChanged(nameof(TestLinkPreview));
                }
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Declaration order matters: SortByType orders by the enum value, so identifiers sort
        /// before link variables, and link variables before merged fields.
        /// </summary>
        public enum SurveyAccessVariableType
        {
            [Description("Unique ID")]
            Identifier,

            [Description("Link Variable (Text)")]
            LinkVariableText,

            [Description("Link Variable (Whole Number)")]
            LinkVariableInteger,

            [Description("Link Variable (Decimal Number)")]
            LinkVariableDecimal,

            [Description("Merged Field (Text)")]
            MergedVariableText,

            [Description("Merged Field (Whole Number)")]
            MergedVariableInteger,

            [Description("Merged Field (Decimal Number)")]
            MergedVariableDecimal,
        }

        #region Private Fields

        /// <summary>
        /// Column for a per-row value tied to no variable. Its column name is this fixed text
        /// rather than a GUID, so it maps to itself when reading and writing the file, and
        /// UpdateIdentifierData never removes it.
        /// </summary>
        private const string MaxRespondentsColumnName = @"Max Respondents";

        /// <summary>
        /// Clone of the project's NameManager. Validation and the login page break edit only this
        /// copy, and SaveToProject assigns it back, so cancelling leaves the project's names
        /// untouched.
        /// </summary>
        private readonly NameManager _nameManager;

        private readonly string _identifierDataFileName;
        private readonly string _projectName;
        private readonly string _projectIdentifier;
        /// <summary>
        /// True only inside the public constructor, so UpdateIdentifierData skips its sync while
        /// rows are added. The constructor builds the columns itself instead.
        /// </summary>
        private bool _isLoading;
        private string _errorText;

        private DataTable _identifierData;
        private bool _allowCustomIds;
        /// <summary>
        /// Inclusive-range bounds passed to IsBetween when MinimumCustomIdLength is validated, and
        /// quoted in the error text.
        /// </summary>
        private const int MinCustomIdLength = 1;
        private const int MaxCustomIdLength = 255;
        private bool _requireRespondentLogin;
        private bool _useCookieRestart;

        /// <summary>
        /// Keeps each loaded identifier's display label, which this dialog does not edit, so that
        /// SaveToProject can write it back. Identifiers added in the dialog have no entry and are
        /// saved with an empty label.
        /// </summary>
        private readonly Dictionary<string, string> _guidToDisplayLabel = new Dictionary<string, string>();

        #endregion

        #region Construction

        /// <summary>
        /// Wires the commands. CloseWindowOkCommand re-queries CanCloseWindowOk whenever AllFields,
        /// AllowCustomIds or MinimumCustomIdLength raise a change, and every row edit raises
        /// AllFields, so validation reruns after each edit. The table starts with only the Max
        /// Respondents column.
        /// </summary>
        private SurveyAccessSettingsViewModel()
        {

            AddNewVariableCommand = new DelegateCommand(AddNewVariable);

            SortByTypeCommand = new DelegateCommand(SortByType);

            SortByNameCommand = new DelegateCommand(SortByName);

            DeleteVariableCommand = new DelegateCommand<string>(DeleteVariable);

            OpenIdentifiersCommand = new DelegateCommand(OpenIdentifiers);

            CopyLinkPreviewToClipboardCommand = new DelegateCommand<string>(CopyLinkPreviewToClipboard);

            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk, CanCloseWindowOk);
            CloseWindowOkCommand.ObservesProperty(() => AllFields);
            CloseWindowOkCommand.ObservesProperty(() => AllowCustomIds);
            CloseWindowOkCommand.ObservesProperty(() => MinimumCustomIdLength);

            CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancel);

            AllFields = new System.Collections.ObjectModel.ObservableCollection<SurveyAccessVariableViewModel>();

            var table = new DataTable();

            var maxRespondentsColumn = new DataColumn(MaxRespondentsColumnName, typeof(string))
            {
                Caption = MaxRespondentsColumnName
            };
            table.Columns.Add(maxRespondentsColumn);

            IdentifierData = table;
        }

        /// <summary>
        /// Loads the project in a fixed order: rows first, then their columns, then file rows into
        /// those columns, then the option flags.
        /// </summary>
        public SurveyAccessSettingsViewModel(ILighthouseProject lighthouseProject, string identifierDataFileName)
            : this()
        {
            _nameManager = lighthouseProject.NameManager.Clone();
            _identifierDataFileName = identifierDataFileName;
            _projectName = lighthouseProject.GetProjectLabel();
            _projectIdentifier = lighthouseProject.ProjectId;

            // Each row's initializer sets Name, VariableType and Comment, and these setters would
            // call UpdateIdentifierData. The flag makes those calls return at once.
            _isLoading = true;

            try
            {
                // The login option is not stored as a flag; it is inferred from whether any
                // question has the Login type.
                RequireRespondentLogin = lighthouseProject.QuestionManager.Any(q => q.QuestionType == QuestionType.Login);

                for (var i = 0; i < lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Count; i ++)
                {
                    var respondentIdentifier = lighthouseProject.SurveyAccessManager.RespondentIdentifiers[i];

                    // GUIDs are created fresh on each load and never saved. They only key columns
                    // and display labels during this dialog session.
                    var guid = Guid.NewGuid().ToString();

                    _guidToDisplayLabel[guid] = respondentIdentifier.DisplayLabel;

                    var record = new SurveyAccessVariableViewModel(this)
                    {
                        Guid = guid,
                        Name = respondentIdentifier.Name,
                        VariableType = SurveyAccessVariableType.Identifier,
                        Comment = respondentIdentifier.Comment,
                    };

                    AllFields.Add(record);
                }

                for (int i = 0; i < lighthouseProject.SurveyAccessManager.LinkVariables.Count; i++)
                {
                    var linkVariable = lighthouseProject.SurveyAccessManager.LinkVariables[i];

                    var record = new SurveyAccessVariableViewModel(this)
                    {
                        Guid = Guid.NewGuid().ToString(),
                        Name = linkVariable.Name,
                        VariableType = linkVariable.DataType.ToLinkVariableType(),
                        Comment = linkVariable.Comment,
                    };

                    AllFields.Add(record);
                }

                for (int i = 0; i < lighthouseProject.SurveyAccessManager.MergedFields.Count; i++)
                {
                    var mergedField = lighthouseProject.SurveyAccessManager.MergedFields[i];

                    var record = new SurveyAccessVariableViewModel(this)
                    {
                        Guid = Guid.NewGuid().ToString(),
                        Name = mergedField.Name,
                        VariableType = mergedField.DataType.ToMergedVariableType(),
                        Comment = mergedField.Comment,
                    };

                    AllFields.Add(record);
                }

                // Maps each variable name to its column GUID, so that file records, which are
                // keyed by name, can be placed into GUID-named columns. Two identifier or merged
                // variables with the same name make Dictionary.Add throw.
                var names = new Dictionary<string, string>();

                foreach (var mergedField in AllFields.Where(v => v.VariableType.IsRespondentIdentifier()))
                {
                    var name = SafeCast(mergedField.Name);
                    var guid = mergedField.Guid;

                    var column = new DataColumn(guid, typeof(string))
                    {
                        Caption = name
                    };

                    IdentifierData.Columns.Add(column);

                    names.Add(name, guid);
                }

                foreach (var mergedField in AllFields.Where(v => v.VariableType.IsMergedVariable()))
                {
                    var name = SafeCast(mergedField.Name);
                    var guid = mergedField.Guid;

                    var column = new DataColumn(guid, typeof(string))
                    {
                        Caption = name
                    };

                    IdentifierData.Columns.Add(column);

                    names.Add(name, guid);
                }

                names.Add(MaxRespondentsColumnName, MaxRespondentsColumnName);

                // The file is read only if it exists and FileHelpers.ContainsData reports data.
                // Otherwise the table keeps its columns and has no rows.
                if (File.Exists(_identifierDataFileName) && FileHelpers.ContainsData(_identifierDataFileName))
                {
                    var existingData = new RespondentIdentifierDataManager();

                    existingData.ReadFromFile(_identifierDataFileName, CancellationToken.None);

                    for (var i = 0; i < existingData.RecordCount; i++)
                    {
                        var existingRecord = existingData.GetRecord(i);
                        var newRow = IdentifierData.NewRow();

                        // Only names that are defined variables are copied. A value in the file
                        // whose column has no matching variable is dropped, and a variable missing
                        // from a record leaves DBNull in that cell.
                        foreach (var defName in names.Keys)
                        {
                            if (existingRecord.TryGetValue(defName, out var value))
                            {
                                newRow[names[defName]] = value;
                            }
                        }

                        IdentifierData.Rows.Add(newRow);
                    }
                }

                // The given order is identifiers, then merged fields, then Max Respondents last,
                // since that is the order in which the keys were added to names.
                IdentifierData.SetColumnsOrder(names.Values);
                // Marks the loaded rows as unchanged, so the table starts with no pending edits.
                IdentifierData.AcceptChanges();

                AllowCustomIds = lighthouseProject.SurveyAccessManager.AllowExternalRespondentIds;
                UseCookieRestart = lighthouseProject.SurveyAccessManager.AllowCookieRestart;
            }
            finally
            {
                // Clears the flag even if reading the file throws, so later edits still sync
                // columns.
                _isLoading = false;
            }
        }

        /// <summary>
        /// Write-back proceeds in this order: the login question, then the three variable lists
        /// rebuilt from AllFields in their current order, then the data file, then the option
        /// flags, then the name manager.
        /// </summary>
        public void SaveToProject(ILighthouseProject lighthouseProject)
        {
            UIServices.SetBusyState();

            // The question list is touched only when the login option differs from the project's
            // current state.
            if (lighthouseProject.QuestionManager.Any(q => q.QuestionType == QuestionType.Login) != RequireRespondentLogin)
            {
                if (!RequireRespondentLogin)
                {
                    // Turning login off removes the question at index 0, the position where the
                    // branch below inserts the login question.
                    lighthouseProject.QuestionManager.RemoveAt(0, true);
                }
                else
                {
                    // Turning login on inserts the login question first and a page break second.
                    // The page break gets a unique name from the cloned name manager, which is
                    // assigned to the project at the end of this method.
                    lighthouseProject.QuestionManager.Insert(0, new LoginQuestion());

                    _nameManager.AddUnique("PageBreak", NameType.Question, out _, out var pbName);

                    lighthouseProject.QuestionManager.Insert(1, new PageBreak { Name = pbName });
                }
            }

            // Each list is cleared and rebuilt rather than merged, so deleted rows vanish and
            // renamed rows are saved under their new names.
            lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Clear();

            foreach (var record in AllFields.Where(v => v.VariableType.IsRespondentIdentifier()))
            {
                var name = SafeCast(record.Name);
                var guid = record.Guid;

                if (!_guidToDisplayLabel.TryGetValue(guid, out var displayLabel))
                {
                    displayLabel = string.Empty;
                }

                var identifier = new RespondentIdentifier
                {
                    Name = name,
                    DataType = LegacyDataType.Text,
                    DisplayLabel = displayLabel,
                    Comment = SafeCast(record.Comment)
                };

                lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Add(identifier);
            }

            lighthouseProject.SurveyAccessManager.LinkVariables.Clear();

            foreach (var record in AllFields.Where(v => v.VariableType.IsLinkVariable()))
            {
                var name = SafeCast(record.Name);

                var link = new LinkVariable
                {
                    Name = name,
                    DataType = record.VariableType.ToDataType(),
                    Comment = SafeCast(record.Comment)
                };

                lighthouseProject.SurveyAccessManager.LinkVariables.Add(link);
            }

            lighthouseProject.SurveyAccessManager.MergedFields.Clear();

            foreach (var record in AllFields.Where(v => v.VariableType.IsMergedVariable()))
            {
                var name = SafeCast(record.Name);

                var mergedField = new MergedField
                {
                    Name = name,
                    DataType = record.VariableType.ToDataType(),
                    Comment = SafeCast(record.Comment)
                };

                lighthouseProject.SurveyAccessManager.MergedFields.Add(mergedField);
            }

            // Rebuilds the data file from IdentifierData. Here names maps GUID to current name,
            // the reverse of the constructor, so renaming a variable renames its column in the
            // file.
            var dataManager = new RespondentIdentifierDataManager();
            var names = new Dictionary<string, string>();

            foreach (var identifier in AllFields.Where(v => v.VariableType.IsRespondentIdentifier()))
            {
                var name = SafeCast(identifier.Name);
                var guid = identifier.Guid;

                names.Add(guid, name);

                dataManager.AddColumn(name);
            }

            foreach (var mergedField in AllFields.Where(v => v.VariableType.IsMergedVariable()))
            {
                var name = SafeCast(mergedField.Name);
                var guid = mergedField.Guid;

                names.Add(guid, name);

                dataManager.AddColumn(name);
            }

            names.Add(MaxRespondentsColumnName, MaxRespondentsColumnName);

            foreach (DataRow row in IdentifierData.Rows)
            {
                var record = new Dictionary<string, string>();

                foreach (var name in names.Keys)
                {
                    // Cells that were never filled hold DBNull rather than a string, so they are
                    // written as empty strings.
                    if (row[name] is string value)
                    {
                        record[names[name]] = value;
                    }
                    else
                    {
                        record[names[name]] = string.Empty;
                    }
                }

                dataManager.AddRecord(record);
            }

            // Overwrites the identifier data file with the table's current contents.
            dataManager.WriteToFile(_identifierDataFileName);

            lighthouseProject.SurveyAccessManager.AllowExternalRespondentIds = AllowCustomIds;
            lighthouseProject.SurveyAccessManager.AllowCookieRestart = UseCookieRestart;

            // The clone holds the names registered in CanCloseWindowOk and any page break name
            // added above.
            lighthouseProject.NameManager = _nameManager;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Set only by CanCloseWindowOk: the text of the first failed check, or empty when every
        /// check passes.
        /// </summary>
        public string ErrorText { get => _errorText; private set => SetProperty(ref _errorText, value); }

        #endregion

        #region Survey Access Variable

        public DelegateCommand AddNewVariableCommand { get; }

        /// <summary>
        /// Chooses a default type for the new row. With no identifier yet it adds an identifier.
        /// Otherwise it adds a merged text field when login is required, or else a link text
        /// variable. The name is made unique against all existing names.
        /// </summary>
        private void AddNewVariable()
        {
            var namer = new Shared.UniqueLabelManager.UniqueLabelManager(null, suffixFormat: "{0}");

            namer.AddRange(AllFields.Select(x => x.Name), true);

            // The record is not yet in AllFields while its type and name are set, so the setters'
            // sync calls cannot create its column. The explicit call after the Add does that.
            var record = new SurveyAccessVariableViewModel(this) { Guid = Guid.NewGuid().ToString() };

            if (AnyIdentifierFields)
            {
                if (RequireRespondentLogin)
                {
                    record.VariableType = SurveyAccessVariableType.MergedVariableText;
                    record.Name = namer.Uniqueify("MyMergedVariable", true);
                }
                else
                {
                    record.VariableType = SurveyAccessVariableType.LinkVariableText;
                    record.Name = namer.Uniqueify("MyLinkVariable", true);
                }
            }
            else
            {
                record.VariableType = SurveyAccessVariableType.Identifier;
                record.Name = namer.Uniqueify("MyIdentifier", true);
            }

            AllFields.Add(record);

            UpdateIdentifierData();

            RaisePropertyChanged(nameof(AllFields));
            RaisePropertyChanged(nameof(AnyIdentifierFields));
            RaisePropertyChanged(nameof(LinkPreview));
            RaisePropertyChanged(nameof(TestLinkPreview));
        }

        public DelegateCommand<string> DeleteVariableCommand { get; }

        /// <summary>
        /// Asks for confirmation before removing the row. The sync below then drops the row's data
        /// column and every value in it. An unknown GUID skips the prompt, but the refresh still
        /// runs.
        /// </summary>
        private void DeleteVariable(string guid)
        {
            var index = AllFields.IndexOf(x => x.Guid == guid);

            if (index != -1)
            {
                var interaction = LighthouseApplicationSingleton.Instance.DialogService.Present($"The variable '{AllFields[index].Name}' will be removed. Do you want to continue?", "Delete Variable",
                    Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.None, null);

                if (interaction == Desktop.Application.Abstractions.UserInteractionResult.Yes)
                {
                    AllFields.RemoveAt(index);

                    RaisePropertyChanged(nameof(AllFields));
                }
            }

            UpdateIdentifierData();

            RaisePropertyChanged(nameof(AllFields));
            RaisePropertyChanged(nameof(AnyIdentifierFields));
            RaisePropertyChanged(nameof(LinkPreview));
            RaisePropertyChanged(nameof(TestLinkPreview));
        }

        public DelegateCommand SortByTypeCommand { get; }

        /// <summary>
        /// Orders rows by enum declaration order, then by name. Move keeps the same row instances
        /// and raises move notifications rather than a reset.
        /// </summary>
        private void SortByType()
        {
            if (AllFields.Any())
            {
                var sorted = AllFields
                    .OrderBy(x => x.VariableType)
                    .ThenBy(x => x.Name)
                    .ToList();

                // Each pass moves the i-th sorted item to position i, and positions before i
                // already hold their final items. For example, [C,A,B] becomes [A,C,B] and then
                // [A,B,C].
                for (var i = 0; i < sorted.Count(); i++)
                {
                    AllFields.Move(AllFields.IndexOf(sorted[i]), i);
                }

                RaisePropertyChanged(nameof(AllFields));
            }
        }

        public DelegateCommand SortByNameCommand { get; }

        /// <summary>
        /// Moves items into name order with the same pass as SortByType. Names are compared with
        /// the default string comparer.
        /// </summary>
        private void SortByName()
        {
            if (AllFields.Any())
            {
                var sorted = AllFields
                    .OrderBy(x => x.Name)
                    .ToList();

                for (var i = 0; i < sorted.Count(); i++)
                {
                    AllFields.Move(AllFields.IndexOf(sorted[i]), i);
                }

                RaisePropertyChanged(nameof(AllFields));
            }
        }

        /// <summary>
        /// After loading, rows are ordered identifiers, then link variables, then merged fields,
        /// until the user adds rows or sorts.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SurveyAccessVariableViewModel> AllFields { get; private set; }

        /// <summary>
        /// Computed on each read, so callers raise its change notification after any edit that can
        /// change a row's type.
        /// </summary>
        public bool AnyIdentifierFields => AllFields.Any(x => x.VariableType.IsRespondentIdentifier());

        #endregion

        #region Respondent Identifiers

        public DelegateCommand OpenIdentifiersCommand { get; }

        /// <summary>
        /// The editor gets a copy of the table, so cancelling leaves IdentifierData and the
        /// custom-ID options as they were. Only a true dialog result takes the edited table and
        /// options.
        /// </summary>
        public void OpenIdentifiers()
        {
            UIServices.SetBusyState();

            var identifiers = new List<string>();

            foreach (var identifier in AllFields.Where(v => v.VariableType.IsRespondentIdentifier()))
            {
                identifiers.Add(identifier.Guid);
            }

            // The editor also receives the GUIDs of the identifier rows, which are also their
            // column names in the table.
            var vm = new RespondentIdentifiersViewModel(IdentifierData.Copy(), AllowCustomIds, MinimumCustomIdLength, identifiers);

            var view = new RespondentIdentifiersWindow
            {
                DataContext = vm
            };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(view, true) == true)
            {
                // Replaces the whole table object and raises IdentifierData's change notification.
                IdentifierData = vm.IdentifierData;
                AllowCustomIds = vm.AllowCustomIds;
                MinimumCustomIdLength = vm.MinimumCustomIdLength;
            }
        }

        public DataTable IdentifierData { get => _identifierData; private set => SetProperty(ref _identifierData, value); }

        /// <summary>
        /// Reconciles the table's columns with AllFields. It keeps one column per identifier or
        /// merged row, named by GUID, removes the columns of rows that are gone or changed type,
        /// adds columns for new rows, and refreshes every caption from the current name. Max
        /// Respondents is excluded from removal.
        /// </summary>
        public void UpdateIdentifierData()
        {
            if (_isLoading)
            {
                return;
            }

            var existingColumns = IdentifierData.Columns
                .Cast<DataColumn>()
                .Select(x => x.ColumnName)
                .Except(new[] { MaxRespondentsColumnName })
                .ToArray();

            var identifiersByName = AllFields
                .Where(f => f.VariableType == SurveyAccessVariableType.Identifier)
                .ToDictionary(f => f.Guid, f => f.Name);

            var mergedByName = AllFields
                .Where(f => f.VariableType.IsMergedVariable())
                .AsEnumerable()
                .ToDictionary(f => f.Guid, f => f.Name);

            var newColumns = identifiersByName.Keys.ToList();

            newColumns.AddRange(mergedByName.Keys);

            // delete old columns
            foreach (var column in existingColumns.Except(newColumns))
            {
                IdentifierData.Columns.Remove(column);
            }

            // add new columns
            foreach (var column in newColumns.Except(existingColumns))
            {
                IdentifierData.Columns.Add(column, typeof(string));
            }

            // set captions equal to name
            foreach (var name in identifiersByName.Keys)
            {
                IdentifierData.Columns[name].Caption = identifiersByName[name];
            }

            foreach (var name in mergedByName.Keys)
            {
                IdentifierData.Columns[name].Caption = mergedByName[name];
            }

            // When no identifier or merged field remains, every row is cleared, including the Max
            // Respondents values.
            if (newColumns.Count == 0)
            {
                IdentifierData.Rows.Clear();
            }

            IdentifierData.SetColumnsOrder(newColumns);
            IdentifierData.AcceptChanges();
        }

        #endregion

        public bool AllowCustomIds { get => _allowCustomIds; set => SetProperty(ref _allowCustomIds, value); }

        /// <summary>
        /// Held as a string because the user may type any text. It is parsed and range-checked only
        /// in CanCloseWindowOk, and only while AllowCustomIds is on.
        /// </summary>
        private string _minimumCustomIdLength = "6";

        public string MinimumCustomIdLength { get => _minimumCustomIdLength; set => SetProperty(ref _minimumCustomIdLength, value); }

        /// <summary>
        /// Affects the previews, the default type of a new variable, and whether SaveToProject adds
        /// or removes the login question.
        /// </summary>
        public bool RequireRespondentLogin
        {
            get => _requireRespondentLogin;
            set
            {
                SetProperty(ref _requireRespondentLogin, value);
                RaisePropertyChanged(nameof(LinkPreview));
                RaisePropertyChanged(nameof(TestLinkPreview));
            }
        }

        public bool UseCookieRestart { get => _useCookieRestart; set => SetProperty(ref _useCookieRestart, value); }

        private string _surveyDomain = "https://example.com";

        /// <summary>
        /// Used only to build the two link previews and never saved to the project.
        /// </summary>
        public string SurveyDomain
        {
            get => _surveyDomain;
            set
            {
                SetProperty(ref _surveyDomain, value);
                RaisePropertyChanged(nameof(LinkPreview));
                RaisePropertyChanged(nameof(TestLinkPreview));
            }
        }

        /// <summary>
        /// Only identifier and link variable names appear in the preview; merged fields do not. The
        /// preview is rebuilt from AllFields on each read.
        /// </summary>
        public string LinkPreview
        {
            get
            {
                var identifiers = AllFields
                    .Where(v => v.VariableType.IsRespondentIdentifier())
                    .Select(r => SafeCast(r.Name));

                var variables = AllFields
                    .Where(v => v.VariableType.IsLinkVariable())
                    .Select(r => SafeCast(r.Name));

                return SurveyAccessManager.CreatePreviewLink(SurveyDomain, _projectName, _projectIdentifier, identifiers, variables, true, true, false);
            }
        }

        /// <summary>
        /// Same inputs as LinkPreview; the only difference is the last argument to
        /// CreatePreviewLink.
        /// </summary>
        public string TestLinkPreview
        {
            get
            {
                var identifiers = AllFields
                    .Where(v => v.VariableType.IsRespondentIdentifier())
                    .Select(r => SafeCast(r.Name));

                var variables = AllFields
                    .Where(v => v.VariableType.IsLinkVariable())
                    .Select(r => SafeCast(r.Name));

                return SurveyAccessManager.CreatePreviewLink(SurveyDomain, _projectName, _projectIdentifier, identifiers, variables, true, true, true);
            }
        }

        #region Copy Link To Clipboard

        public DelegateCommand<string> CopyLinkPreviewToClipboardCommand { get; }

        /// <summary>
        /// The link text arrives as the command parameter rather than being read from the preview
        /// properties.
        /// </summary>
        private void CopyLinkPreviewToClipboard(string link)
        {
            try
            {
                Clipboard.SetText(link);
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // Another process holds the clipboard; the user can try again.
            }
        }

        #endregion

        #region Window State

        public DelegateCommand<Window> CloseWindowOkCommand { get; }

        /// <summary>
        /// Checks in order and stops at the first failure, setting ErrorText: merged fields need an
        /// identifier, then a custom ID length that parses and falls within range, then names by
        /// kind. For example, "abc" fails the parse, and "0" parses but fails the range check. The
        /// method also rewrites the cloned name manager on every run.
        /// </summary>
        private bool CanCloseWindowOk(Window _)
        {
            // check we have at least one identifier if we have at least one merged field
            if (AllFields.Any(x => x.VariableType.IsMergedVariable()) && !AnyIdentifierFields)
            {
                ErrorText = $"You cannot have merged variables unless there is at least one identifier variable.";
                return false;
            }

            // check that, if we have custom IDs enabled, the min length is valid
            if (AllowCustomIds)
            {
                if (string.IsNullOrWhiteSpace(MinimumCustomIdLength) || !int.TryParse(MinimumCustomIdLength, out var minCustomIdLength))
                {
                    ErrorText = $"The minimum custom id length must be a number between {MinCustomIdLength} and {MaxCustomIdLength}.";
                    return false;
                }

                if (!minCustomIdLength.IsBetween(MinCustomIdLength, MaxCustomIdLength))
                {
                    ErrorText = $"The minimum custom id length must be a number between {MinCustomIdLength} and {MaxCustomIdLength}.";
                    return false;
                }
            }

            // Clears all three kinds of variable name before re-adding them, so names from deleted
            // or renamed rows do not linger. A failed run leaves a partial set, and the next run
            // clears it again.
            _nameManager.RemoveAllOfType(NameType.RespondentIdentifier);
            _nameManager.RemoveAllOfType(NameType.MergedField);
            _nameManager.RemoveAllOfType(NameType.LinkVariable);

            foreach (var identifier in AllFields.Where(v => v.VariableType.IsRespondentIdentifier()))
            {
                var name = SafeCast(identifier.Name);

                // The name manager decides whether a name is valid, and its message is appended to
                // the error text.
                if (!_nameManager.TryAdd(name, NameType.RespondentIdentifier, out var message, true))
                {
                    ErrorText = $"The identifier '{name}' is not valid. {message}";
                    return false;
                }
            }

            foreach (var mergedField in AllFields.Where(v => v.VariableType.IsMergedVariable()))
            {
                var name = SafeCast(mergedField.Name);

                if (!_nameManager.TryAdd(name, NameType.MergedField, out var message, true))
                {
                    ErrorText = $"The merged field '{name}' is not valid. {message}";
                    return false;
                }
            }

            foreach (var linkVariable in AllFields.Where(v => v.VariableType.IsLinkVariable()))
            {
                var name = SafeCast(linkVariable.Name);

                if (!_nameManager.TryAdd(name, NameType.LinkVariable, out var message, true))
                {
                    ErrorText = $"The link variable '{name}' is not valid. {message}";
                    return false;
                }
            }

            // An empty ErrorText marks a passed validation; the name manager now holds every
            // variable name.
            ErrorText = string.Empty;
            return true;
        }

        /// <summary>
        /// Setting DialogResult to true before closing gives the caller of a modal window a true
        /// result.
        /// </summary>
        private void CloseWindowOk(Window window)
        {
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        #endregion

        #region Window Cancel

        public DelegateCommand<Window> CloseWindowCancelCommand { get; }

        /// <summary>
        /// Setting DialogResult to false closes the window without applying anything, since this
        /// view model writes to the project only in SaveToProject.
        /// </summary>
        private void CloseWindowCancel(Window window)
        {
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }

        #endregion

        /// <summary>
        /// Turns null, or anything that is not a string, into an empty string, so dictionary keys,
        /// the name manager and previews never receive null names.
        /// </summary>
        private string SafeCast(object obj) => obj is string str ? str : string.Empty;

    }
}
