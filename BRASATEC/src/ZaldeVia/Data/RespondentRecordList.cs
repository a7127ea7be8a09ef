/*
 * Loads a filtered, capped list of respondent records from the project's data manager and exposes
 * them both as a read-only list and as a read-only demographic provider. Load must run first: it
 * fills the record list, stamps each kept record with the numbering settings and a sequential
 * number, and checks the numbering values with an SMRT validator. DemographicVariables then builds
 * and caches one variable per schema column plus any latent class group membership columns.
 * GetRespondent relies on that cached list to name each value it returns. Every method that would
 * change variables or respondents throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Data
{
    public class RespondentRecordList : IReadOnlyList<RespondentRecord>, IDemographicProvider, IDemographicVariableInfo
    {
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Upper bound on how many respondents Load examines, set once by the constructor from the
        /// licensing mode.
        /// </summary>
        private readonly int _maxRespondents;
        /// <summary>
        /// Null until Load runs, so Count, the indexer and the enumerators fail if used before
        /// then.
        /// </summary>
        private ReadOnlyCollection<RespondentRecord> _records;
        /// <summary>
        /// Lazily built by the DemographicVariables getter and cleared by each Load, so the next
        /// read rebuilds it.
        /// </summary>
        private List<DemographicVariable> _demographicVariables;
        /// <summary>
        /// Filled once on the first DemographicVariables read and not cleared by Load, unlike the
        /// variable list.
        /// </summary>
        private IList<DataColumn> _groupMembershipColumns;
      
        public RespondentRecordList(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            
            // AcademicLab caps at 250, Demo at 10 unless the project is a sample study, and every
            // other mode is effectively uncapped.
            if(LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.AcademicLab)
            {
                _maxRespondents = 250;
            }
            //Demo mode has 10 respondent cap. If the project is a sample study (UFactor Exercise, etc.), allow all respondents
            else if (LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.Demo && _lighthouseProject.IsAnySampleStudy() == false) 
            {
                _maxRespondents = 10;
            }
            else
            {
                _maxRespondents = int.MaxValue;
            }
        }
        
        public RespondentNumberingMethod RespondentNumberingMethod { get; private set; }

        public string RespondentNumberingVariable { get; private set; }

        public bool HasUniqueNumbering { get; private set; }
        public string UniqueNumberingError { get; private set; }

        /// <summary>
        /// Replaces any previous contents. A respondent is kept only if the compiled filter passes
        /// and then, when given, additionalFilters also passes.
        /// </summary>
        public void Load(RespondentNumberingMethod respondentNumberingMethod, string respondentNumberingVariable, IEnumerable<string> respondentFilters = null,
                         Func<RespondentRecord, bool> additionalFilters = null, IProgress<ProgressUpdate> progress = null)
        {
            RespondentNumberingMethod = respondentNumberingMethod;
            RespondentNumberingVariable = respondentNumberingVariable;
            // Numbering starts out assumed unique, and the first value that fails validation turns
            // this off for the rest of the load.
            HasUniqueNumbering = true;
            UniqueNumberingError = null;
            // Cleared so that DemographicVariables rebuilds its list on the next read.
            _demographicVariables = null;

            var smrtRespNumValidator = new SmrtRespNumValidator();

            // this method will invoke CompileFilter itself, ignoring any empty, invalid, or Boolean false filters.
            // so no need for another check here.
            Func<RespondentRecord, bool> filter = _lighthouseProject.DataManager.CompileFilter(respondentFilters);

            // CompileFilter reports problems through HasError and LastError instead of throwing,
            // so the error is raised here.
            if (_lighthouseProject.DataManager.HasError)
            {
                throw new Exception("There was an error compiling the respondent filter: " + _lighthouseProject.DataManager.LastError);
            }

            var tempList = new List<RespondentRecord>();
            int evaluatedRespondentCount = 0;
            // Starts at 1 and is bumped only for kept respondents, so the kept records are
            // numbered 1, 2, 3 in load order, whatever their internal numbers.
            int validRespondentCount = 1;
            foreach (RespondentRecord respondent in _lighthouseProject.DataManager.GetRespondents())
            {
                ++evaluatedRespondentCount;

                if (progress != null)
                {
                    // Progress counts every respondent examined, against the data manager's total
                    // row count.
                    progress.Report(new ProgressUpdate(evaluatedRespondentCount, 0, _lighthouseProject.DataManager.RowCount));
                }

                bool isFiltered = filter(respondent);
                // additionalFilters runs only for respondents the compiled filter already kept.
                if (isFiltered && (additionalFilters != null))
                {
                    isFiltered = additionalFilters(respondent);
                }

                if (isFiltered)
                {
                    // These are set before the numbering value is read, because
                    // RespondentNumberingValueString reads them.
                    respondent.Numbering = this.RespondentNumberingMethod;
                    respondent.NumberingField = RespondentNumberingVariable;
                    respondent.SequentialRespondentNumber = validRespondentCount++;

                    // Once one value fails, later respondents are not validated, so
                    // UniqueNumberingError keeps that first failure's message. Reading the
                    // numbering value can throw if the chosen field is not in the schema.
                    if (this.HasUniqueNumbering)
                    {
                        // check that respondent number is valid for an SMRT
                        var numberingString = respondent.RespondentNumberingValueString;

                        string error;
                        HasUniqueNumbering &= smrtRespNumValidator.Validate(numberingString, out error);
                        UniqueNumberingError = error;
                    }

                    tempList.Add(respondent);
                }

                // The cap counts respondents examined, not respondents kept. In Demo mode the load
                // stops after the tenth row even if some of those rows were filtered out.
                if (evaluatedRespondentCount >= _maxRespondents)
                {
                    break;
                }
            }
            _records = tempList.AsReadOnly();
        }

        public int Count => _records.Count;

        public RespondentRecord this[int index] => _records[index];

        public IEnumerator<RespondentRecord> GetEnumerator()
        {
            return _records.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _records.GetEnumerator();
        }

        public IEnumerable<DemographicVariable> DemographicVariables
        {
            get
            {
                // Excluded or unknown columns default to Numeric. Weight maps to Text and Segment
                // to Categorical whatever their data type. Text and Integer columns are
                // Categorical when they have value labels and Text otherwise. Any other data type
                // falls through to Numeric.
                BRASATEC.Data.Abstractions.VariableType GetVariableType(DataColumn col, System.Collections.Generic.Dictionary<string, DataInfo> oDataInfo)
                {
                    if (IsNotFiltered(col.ColumnName) && oDataInfo.TryGetValue(col.ColumnName, out DataInfo variable))
                    {
                        // we don't have a good way for a data provider to declare a variable as read-only or writable
                        // (it's not in the API), so will guess based on what we know.
                        var variableType = (long)variable.DBInfo.ExtendedProperties["variable_type"];

                        // block editing of Weight and Segments as per V4.
                        if (variableType == LhsDataColumnType.Weight)
                        {
                            return BRASATEC.Data.Abstractions.VariableType.Text;
                        }

                        if (variableType == LhsDataColumnType.Segment)
                        {
                            return BRASATEC.Data.Abstractions.VariableType.Categorical;
                        }

                        switch (variable.DataType)
                        {
                            case BRASATEC.ZaldeVia.Modules.LegacyDataType.Text:
                            case BRASATEC.ZaldeVia.Modules.LegacyDataType.Integer:
                                var valueLabels = variable.Owner?.GetValueLabels(_lighthouseProject, variable.Name);
                                if ((valueLabels != null) && (valueLabels.Count() > 0))
                                {
                                    return BRASATEC.Data.Abstractions.VariableType.Categorical; // categorical
                                }
                                return BRASATEC.Data.Abstractions.VariableType.Text; // String
                        }

                    }

                    // respondent ID is, by default, numeric.
                   return BRASATEC.Data.Abstractions.VariableType.Numeric;
                }

                // Only exercise and system columns are excluded here. Such columns are still
                // listed, but as Numeric and without categories.
                bool IsNotFiltered(string columnName)
                {
                    // only need to exclude exercise variables as sys_* respondent characteristics prefixed with sys_ 
                    // are picked up as read-only in the data provider
                    return !columnName.IsSystemOrExerciseVariable(_lighthouseProject.GetAllExerciseNames());
                }

                // Returns null for columns with no DataInfo or with a data type other than Text or
                // Integer.
                IEnumerable<DemographicVariable.Category> GetCategories(DataColumn col, System.Collections.Generic.Dictionary<string, DataInfo> oDataInfo)
                {
                    if (oDataInfo.TryGetValue(col.ColumnName, out DataInfo variable))
                    {
                        switch (variable.DataType)
                        {
                            case BRASATEC.ZaldeVia.Modules.LegacyDataType.Text:
                            case BRASATEC.ZaldeVia.Modules.LegacyDataType.Integer:
                                var valueLabels = variable.Owner?.GetValueLabels(_lighthouseProject, variable.Name);
                                return valueLabels
                                      .Select(v => new DemographicVariable.Category()
                                      {
                                          Label = v.Label,
                                          Value = v.Value.ToString()
                                      });
                        }

                    }

                    return null;
                }

                // Built in schema column order, one variable per column, and reused until the next
                // Load.
                if (_demographicVariables == null)
                {
                    _demographicVariables = new List<DemographicVariable>();

                    var cols = _lighthouseProject.DataManager.Schema.Columns.Cast<DataColumn>();
                    System.Collections.Generic.Dictionary<string, DataInfo> dataInfo = _lighthouseProject.DataManager.GetDataInfo(null, cols);

                    foreach (var col in cols)
                    {
                        BRASATEC.Data.Abstractions.VariableType variableType = GetVariableType(col, dataInfo);

                        var demographicVariable = DemographicVariable.Create
                                                    (
                                                       variableType
                                                       , col.ColumnName
                                                       , (variableType == BRASATEC.Data.Abstractions.VariableType.Categorical) ? GetCategories(col, dataInfo) : null
                                                    );
                        _demographicVariables.Add(demographicVariable);
                    }
                }

                // add in grouping variables...

                if (_groupMembershipColumns == null)
                {
                    // if there are latent classes, this will return the set of latentclassXgroup columns that can be exported. 
                    // if not, this will return an empty collection.
                    _groupMembershipColumns = _lighthouseProject.DataManager.GenerateAnalysisColumnNames(true);
                }

                // The label check stops repeated reads of this property from adding the same group
                // column twice to the cached list.
                foreach (var column in _groupMembershipColumns)
                {
                    if (_demographicVariables.IndexOf(v => v.Label == column.ColumnName) == -1)
                    {
                        BRASATEC.Data.Abstractions.VariableType variableType = BRASATEC.Data.Abstractions.VariableType.Categorical;

                        // The digits before "group_Membership" give the number of groups. For
                        // example, "util_3group_Membership" yields categories "Group 1" to "Group
                        // 3" with values "1" to "3". Columns that do not match are not added.
                        var regex = new Regex(@"^.+_([0-9]{1,3})group_Membership$");
                        var match = regex.Match(column.ColumnName);
                        if (match.Success && int.TryParse(match.Groups[1].Value, out int groupCount))
                        {
                            var valueLabels = Enumerable.Range(1, groupCount)
                                                        .Select(v => new DemographicVariable.Category()
                                                        {
                                                            Label = string.Format("Group {0}", v),
                                                            Value = v.ToString()
                                                        }).ToList();
                            
                            DemographicVariable demographicVariable = DemographicVariable.Create(variableType, column.ColumnName, valueLabels);
                            _demographicVariables.Add(demographicVariable);
                        }
                    }
                }
                return _demographicVariables;
            }
            set
            {
                throw new NotSupportedException("This should be read-only.");
            }
        }

        /// <summary>
        /// Looks up the cached list, so the DemographicVariables getter must have been read first.
        /// An unknown label gives null.
        /// </summary>
        DemographicVariable IDemographicVariableInfo.this[string label]
        {
            // read-only
            get => _demographicVariables.Find(v => v.Label == label);
            set => throw new NotSupportedException("This should be read-only.");
        }

        public void RenameVariable(string oldlabel, string newlabel)
        {
            throw new NotSupportedException("This should be read-only.");
        }

        public void AddVariable(DemographicVariable variable)
        {
            throw new NotSupportedException("This should be read-only.");
        }

        public void RemoveVariable(string label)
        {
            throw new NotSupportedException("This should be read-only.");
        }

        /// <summary>
        /// Follows the numbering method chosen in the last Load, over the kept records only.
        /// </summary>
        public IEnumerable<string> RespondentIDs => this.Select(v => v.RespondentNumberingValueString);

        /// <summary>
        /// The id must parse as a 64-bit integer, and the respondent is fetched from the data
        /// manager directly, not from the loaded list. An id that parses but has no record or data
        /// returns null.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetRespondent(string id)
        {
            if (long.TryParse(id, out long respNum) == false)
            {
                throw new Exception("Invalid respondent number " + id + ".");
            }

            RespondentRecord respondent = _lighthouseProject.DataManager.SelectRespondent(respNum);
            if (respondent?.Data == null)
            {
                return null;
            }

            var respondentDictionary = new System.Collections.Generic.Dictionary<string, string>();
            // Values are paired with variable labels by position. This expects the cached variable
            // list, in schema column order, to line up with the record's Data slots and to be at
            // least as long. Dictionary.Add throws if two labels repeat.
            for (int i=0; i < respondent.Data.Length; i++)
            {
                respondentDictionary.Add(_demographicVariables[i].Label, respondent.Data[i]);
            }
            
            // if any group membership columns, look up group membership and add to the dictionary.
            if (_groupMembershipColumns?.Any() == true)
            {
                // Membership values are added only for group columns that the lookup actually
                // returns.
                var groupMembership = _lighthouseProject.DataManager.GetLatentClassGroupMembership(id);
                foreach (DataColumn column in _groupMembershipColumns)
                {
                    if (groupMembership.TryGetValue(column.ColumnName, out string membershipValue))
                    {
                        respondentDictionary.Add(column.ColumnName, membershipValue);
                    }
                }
            }

            return respondentDictionary;
        }

        public void SetRespondent(string id, System.Collections.Generic.Dictionary<string, string> demographics)
        {
            throw new NotSupportedException("This should be read-only.");
        }

        public void RenameRespondent(string oldid, string newid)
        {
            throw new NotSupportedException("This should be read-only.");
        }

        public void RemoveRespondent(string id)
        {
            throw new NotSupportedException("This should be read-only.");
        }
    }
}
