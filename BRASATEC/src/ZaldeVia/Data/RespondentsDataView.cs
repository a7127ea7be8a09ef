using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using data = BRASATEC.ZaldeVia.Data;
using static BRASATEC.ZaldeVia.Modules.EDataType;
using static BRASATEC.ZaldeVia.Modules.ERespondentNumbering;
using LicensingMode = BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    ///     Represents a subset of respondents from a data manager
    /// </summary>
    public class RespondentsDataView : IEnumerable<RespondentRecord>, IDemographicProvider, IDemographicVariableInfo
    {
        private readonly ILicenseManager _licenseManager;
        /// <summary>
        /// Holds the same internal numbers as _respondentNumbers, giving Count without duplicates
        /// while the list keeps filter order for indexing and enumeration.
        /// </summary>
        private readonly HashSet<long> _includedRespondents;
        /// <summary>
        /// Internal respondent numbers in the order they passed the filter; position plus one is
        /// the sequential number handed out by the indexer and the enumerator.
        /// </summary>
        private readonly List<long> _respondentNumbers;

        private DataManager _dataManager;
        private DataColumn[] _dataColumns;
        private IEnumerable<string> _respIdStrings;
        private List<DemographicVariable> _demographicVariables;
        private IList<DataColumn> _groupMembershipColumns;
        /// <summary>
        /// Matches names ending in "_&lt;n&gt;group_Membership" with one to three digits, e.g.
        /// "Run_12group_Membership" captures 12, which becomes categories "Group 1" to "Group 12".
        /// </summary>
        private readonly Regex _rx = new Regex(@"^.+_([0-9]{1,3})group_Membership$", RegexOptions.Compiled);

        public RespondentsDataView(ILicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
            _includedRespondents = new HashSet<long>();
            _respondentNumbers = new List<long>();
        }

        /// <summary>
        ///     Total number of respondents in this respondent view
        /// </summary>
        public int Count
        {
            get { return _includedRespondents.Count; }
        }

        /// <summary>
        ///		Progress reporter for long-running tasks	
        /// </summary>
        public IReportProgress Reporter { get; set; }

        /// <summary>
        ///     Total number of columns currently registered in the data manager.
        /// </summary>
        public int ColumnCount
        {
            get { return _dataManager.ColumnCount; }
        }

        /// <summary>
        ///     The columns in this respondent view
        /// </summary>
        public DataColumnCollection Columns
        {
            get { return _dataManager.Schema.Columns; }
        }

        /// <summary>
        ///     Numbering field
        /// </summary>
        public ERespondentNumbering.Enum Numbering { get; set; }

        /// <summary>
        ///     Name of the custom numbering field
        /// </summary>
        public string NumberingField { get; set; }

        /// <summary>
        ///     Returns whether the table can be output with unique numbering.
        /// </summary>
        public bool HasUniqueNumbering { get; private set; }

        /// <summary>
        ///     The reason that the table cannot be output with unique numbering, or null if it has unique numbering.
        /// </summary>
        public string UniqueNumberingError { get; private set; }

        /// <summary>
        /// Returns a respondent that is used for iteration
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public RespondentRecord this[int index]
        {
            get
            {
                // Each call asks the data manager for a new record, unlike the enumerator, which
                // reuses one buffer.
                var respondentRecord = _dataManager.SelectRespondent(_respondentNumbers[index]);
                // One-based, so index 0 is shown as respondent 1.
                respondentRecord.SequentialRespondentNumber = index + 1;
                respondentRecord.Numbering = (RespondentNumberingMethod)Numbering;
                respondentRecord.NumberingField = NumberingField;
                return respondentRecord;
            }
        }

        /// <summary>
        /// Removes from both the list and the set so Count and indexing stay in step.
        /// </summary>
        public void RemoveAt(int index)
        {
            var respondentNumber = _respondentNumbers[index];
            _respondentNumbers.RemoveAt(index);
            _includedRespondents.Remove(respondentNumber);
        }

        /// <summary>
        ///     Set view of respondents based on filter
        /// </summary>
        /// <param name="respondentFilters">Respondent filters</param>
        /// <param name="dataManager">Data file from which to draw respondents</param>
        /// <param name="dialogService">Dialog service for displaying warnings about demo exports greater than posted limits.</param>
        /// <param name="bIsSample"></param>

        public void SetView(
            List<string> respondentFilters,
            DataManager dataManager,
            IDialogService dialogService,
            bool bIsSample = false)
        {
            // Sample runs keep this unlimited value; only the licence checks below lower it.
            var maxRespondents = long.MaxValue;

            if (!bIsSample)
            {
                // Setting the value here via two if statements as opposed to one so that the value can easily be
                // checked by a unit test at a later time.
                if (_licenseManager.CurrentLicensingMode == LicensingMode.AcademicLab)
                {
                    maxRespondents = 250;
                }
                else if (_licenseManager.CurrentLicensingMode == LicensingMode.Standard || _licenseManager.CurrentLicensingMode == LicensingMode.AcademicResearch)
                {
                    //
                    // Standard and academic research licences are not capped here.
                    //
                }
                else if (_licenseManager.CurrentLicensingMode == LicensingMode.Demo)
                {
                    if (!SampleChecker.IsAnySampleStudy(_licenseManager, dialogService, dataManager))
                    {
                        // A demo licence with no sample study in use stops after the first 10 rows
                        // read.
                        maxRespondents = 10;
                    }
                }
            }

            // One validator instance per call, so uniqueness is judged across the respondents that
            // pass this filter.
            var _rnv = new SmrtRespNumValidator();
            this.UniqueNumberingError = null;
            this.HasUniqueNumbering = true;

            // All cached state derived from the previous data manager is dropped before switching,
            // so lazy getters rebuild against the new one.
            _includedRespondents.Clear();
            _respondentNumbers.Clear();
            _dataColumns = null;
            _respIdStrings = null;
            _demographicVariables = null;
            _groupMembershipColumns = null;
            _dataManager = dataManager;

            var filter = dataManager.CompileFilter(respondentFilters);
            // On a filter compile error the view is left empty but still bound to the new data
            // manager.
            if (dataManager.HasError)
                return;

            var respRowCounter = 0;
            string err = null;

            foreach (var rec in _dataManager.Respondents)
            {
                // Counts every row read, not only those that pass the filter, so the progress
                // percentage and the licence cap both measure rows scanned.
                respRowCounter++;
                this.Reporter?.SendProgress(respRowCounter.ToPercentage(_dataManager.RowCount));

                if (filter(rec))
                {
                    rec.Numbering = (RespondentNumberingMethod)Numbering;
                    rec.NumberingField = NumberingField;

                    // After the first failure the flag stays false and the first error message is
                    // kept, since later rows are not validated.
                    if (this.HasUniqueNumbering) // we don't want to keep checking and changing the reason if we already know at least one non-unique number exists...
                    {
                        this.HasUniqueNumbering &= _rnv.Validate(rec.RespondentNumberingValueString, out err);
                        this.UniqueNumberingError = err;
                    }

                    _includedRespondents.Add(rec.InternalRespondentNumber);
                    _respondentNumbers.Add(rec.InternalRespondentNumber);
                }

                // Limit the data passed into the respondent data view according to the licensing mode.
                if (respRowCounter >= maxRespondents)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Respondent enumerator that recycles buffers to minimize the framework's GC burden
        /// </summary>
        /// <returns>An IEnumerator interface for use when iterating respondents</returns>
        [return: SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "It is the caller's responsibility to cleanup the enumerator")]
        public IEnumerator<RespondentRecord> GetEnumerator()
        {
            // A single record and data buffer are filled for every step, so a caller that keeps a
            // yielded record will see it overwritten by the next one; copy values that must
            // outlive the step.
            var recyleRespondent = new RespondentRecord(_dataManager)
            {
                Data = new string[_dataManager.ColumnCount],
                Numbering = (RespondentNumberingMethod)Numbering,
                NumberingField = NumberingField
            };

            long sequentialRespondentNumber = 0;
            foreach (var i in _respondentNumbers)
            {
                _dataManager.SelectRespondent(i, recyleRespondent);
                recyleRespondent.SequentialRespondentNumber = ++sequentialRespondentNumber;
                yield return recyleRespondent;
            }
        }

        /// <summary>
        ///     Non-generic enumerator (required to implement IEnumerable<T> interface)
        /// </summary>
        /// <returns>An IEnumerator interface for use when iterating respondents</returns>
        [return: SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "It is the caller's responsibility to cleanup the enumerator")]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        ///     Gets DataColumns from the current Columns.
        /// </summary>
        /// <returns></returns>
        private DataColumn[] GetDataColumns()
        {
            // Returns null when the data manager has no schema columns; the columns are copied
            // once and cached until SetView resets them.
            if (Columns == null)
            {
                return null;
            }

            if (_dataColumns == null)
            {
                var columns = new DataColumn[Columns.Count];
                Columns.CopyTo(columns, 0);
                _dataColumns = columns;
            }

            return _dataColumns;
        }

        #region IDemographicProvider Members

        /// <summary>
        ///     Returns the demographic values for a given respondent.
        /// </summary>
        /// <param name="id">The respondent"s id</param>
        /// <returns>A Dictionary where the keys are variable labels and the values are the respondent's value for that variable.
        ///          Will return null if a respondent of that id could not be found.</returns>
        public Dictionary<string, string> GetRespondent(string id)
        {
            var ret = new Dictionary<string, string>();

            long respondentNumber;
            // A non-numeric id throws rather than returning null; null is returned only when no
            // data is found for a numeric id.
            if (!long.TryParse(id, out respondentNumber))
            {
                throw new Exception($"Invalid respondent number {id}.");
            }

            var resp = _dataManager.SelectRespondent(respondentNumber);

            if (resp?.Data == null)
            {
                return null;
            }

            // DemographicVariables is built from the schema when it has not been read since SetView,
            // so it lines up by index with the record's data columns.
            var demographicVariables = DemographicVariables.ToList();
            for (var i = 0; i < resp.Data.Length; i++)
            {
                ret.Add(demographicVariables[i].Label, resp.Data[i]);
            }

            // Group membership columns are appended once DemographicVariables has populated this
            // list; a respondent missing from a group gets a null value.
            if (_groupMembershipColumns != null)
            {
                var memberships = _dataManager.GetLatentClassGroupMembership(id);

                foreach (var col in _groupMembershipColumns)
                {
                    string value = null;
                    if (memberships.ContainsKey(col.ColumnName))
                    {
                        value = memberships[col.ColumnName];
                    }

                    ret.Add(col.ColumnName, value);
                }
            }

            return ret;
        }

        /// <summary>
        ///     Sets the demographic values of a given respondent.
        /// </summary>
        /// <param name="id">The respondent's ID</param>
        /// <param name="demographics">A Dictionary where the keys are variable labels and the values are the new values for the respondent.</param>
        public void SetRespondent(string id, Dictionary<string, string> demographics)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Changes the name of a respondent.
        /// </summary>
        /// <param name="oldid">The respondent's current ID</param>
        /// <param name="newid">The respondent's new ID</param>
        public void RenameRespondent(string oldid, string newid)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Removes the respondent from the project.
        /// </summary>
        /// <param name="id">The ID of the respondent to remove.</param>
        public void RemoveRespondent(string id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     A list of all the respondents in this project.
        /// </summary>
        public IEnumerable<string> RespondentIDs
        {
            get
            {
                // Cached as a lazy query over this view, so it re-enumerates the respondents each
                // time it is iterated and reflects later RemoveAt calls.
                return _respIdStrings ?? (_respIdStrings = this.Select(v => v.RespondentNumberingValueString));
            }
        }

        /// <summary>
        ///     Changes the label on one of the variables.
        /// </summary>
        /// <param name="oldlabel">The current label.</param>
        /// <param name="newlabel">The new label.</param>
        public void RenameVariable(string oldlabel, string newlabel)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Adds a new variable to the project.
        /// </summary>
        /// <param name="variable">The new variable.</param>
        public void AddVariable(DemographicVariable variable)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Removes a variable from the project.
        /// </summary>
        /// <param name="label">The label of the variable to remove.</param>
        public void RemoveVariable(string label)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IDemographicVariableInfo Members

        public IEnumerable<DemographicVariable> DemographicVariables
        {
            get
            {
                // Built once per SetView from the schema; categories are attached only to
                // variables typed as categorical.
                if (_demographicVariables == null)
                {
                    _demographicVariables = new List<DemographicVariable>();
                    var dataColumns = GetDataColumns();
                    var dictionary = _dataManager.GetDataInfo(null, dataColumns);

                    foreach (DataColumn col in dataColumns)
                    {
                        var varType = GetVariableType(col, dictionary);
                        var variable = DemographicVariable.Create(varType, col.ColumnName,
                            varType == BRASATEC.Data.Abstractions.VariableType.Categorical ? GetCategories(col, dictionary) : null);
                        _demographicVariables.Add(variable);
                    }
                }

                // Group membership names are fetched once, but the loop below runs on every get
                // and adds only the labels not yet present.
                if (_groupMembershipColumns == null)
                {
                    _groupMembershipColumns = _dataManager.GenerateAnalysisColumnNames(true);
                }

                foreach (var column in _groupMembershipColumns)
                {
                    if (_demographicVariables.IndexOf(v => v.Label == column.ColumnName) == -1)
                    {
                        var dataType = BRASATEC.Data.Abstractions.VariableType.Categorical;

                        var match = _rx.Match(column.ColumnName);
                        // Names that do not match the pattern are skipped and do not become
                        // variables.
                        if (match.Success && int.TryParse(match.Groups[1].Value, out int groupCount))
                        {
                            var categories = Enumerable.Range(1, groupCount)
                                .Select(v => new DemographicVariable.Category
                                {
                                    Label = $"Group {v}",
                                    Value = v.ToString()
                                }).ToList();

                            var variable = DemographicVariable.Create(dataType, column.ColumnName, categories);
                            _demographicVariables.Add(variable);
                        }
                    }
                }

                return _demographicVariables;
            }

            set => throw new NotSupportedException("This should be read-only.");
        }

        private IEnumerable<DemographicVariable.Category> GetCategories(DataColumn col, Dictionary<string, DataInfo> oDataInfo)
        {
            DataInfo dataInfo;
            if (oDataInfo.TryGetValue(col.ColumnName, out dataInfo))
            {
                switch (dataInfo.DataType)
                {
                    case LegacyDataType.Text:
                    case LegacyDataType.Numeric:
                        var valueLabels = dataInfo.Owner?.GetValueLabels(_dataManager.LighthouseProject, dataInfo.Name);
                        // With no value labels this falls through to return null, as for other
                        // data types.
                        if (valueLabels?.Count > 0)
                        {
                            return valueLabels.Select(v => new DemographicVariable.Category
                            {
                                Label = v.Label,
                                Value = v.Value.ToString()
                            });
                        }
                        break;
                    default:
                        return null;
                }
            }
            return null;
        }

        private BRASATEC.Data.Abstractions.VariableType GetVariableType(DataColumn col, Dictionary<string, DataInfo> oDataInfo)
        {
            DataInfo dataInfo;
            if (IsNotFiltered(col.ColumnName) &&
                oDataInfo.TryGetValue(col.ColumnName, out dataInfo))
            {
                // An explicit variable_type of 4 or 3 overrides inference from the data type; the
                // property must be present and stored as a long or the cast throws.
                var variableType = (long)dataInfo.DBInfo.ExtendedProperties["variable_type"];
                if (variableType == 4)
                {
                    return BRASATEC.Data.Abstractions.VariableType.Numeric;
                }

                if (variableType == 3)
                {
                    return BRASATEC.Data.Abstractions.VariableType.Categorical;
                }

                // Without an override, string and double columns are categorical when they have
                // value labels and numeric otherwise; every other type, and any system or exercise
                // column, is treated as string.
                switch (dataInfo.DataType)
                {
                    case LegacyDataType.Text:
                    case LegacyDataType.Numeric:

                        var valueLabels = dataInfo.Owner?.GetValueLabels(_dataManager.LighthouseProject, dataInfo.Name);
                        if (valueLabels != null && valueLabels.Count > 0)
                        {
                            return BRASATEC.Data.Abstractions.VariableType.Categorical;
                        }

                        return BRASATEC.Data.Abstractions.VariableType.Numeric;
                }
            }

            return BRASATEC.Data.Abstractions.VariableType.Text;
        }

        private bool IsNotFiltered(string columnName)
        {
            // Reads the study's exercise names on every call, so system and exercise columns are
            // excluded as the study stands now.
            var exerciseNames = GlobalVariablesSingleton.Study.GetAllExerciseNames(true);
            return !columnName.IsSystemOrExerciseVariable(exerciseNames);
        }

        DemographicVariable IDemographicVariableInfo.this[string label]
        {
            // Returns null when no variable has this label; DemographicVariables is built first when
            // it has not been read since SetView.
            get { return DemographicVariables.FirstOrDefault(v => v.Label == label); }
            set { throw new NotSupportedException(); }
        }

        #endregion
    }
}
