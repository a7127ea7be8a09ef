#nullable disable

#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Provides accumulation data from a .dat file created by the Web and then read by <see cref="DatFileReader" />.
/// </summary>
class AccumulateDatFiles : IAccumulate, IEnumerable<string[]>
{
    private readonly ILighthouseProject _lighthouseProject;
    /// <summary>
    /// The invariant locale keeps the table's string comparisons and formatting the same on every
    /// machine.
    /// </summary>
    private readonly DataTable _dataTable = new DataTable
    {
        Locale = System.Globalization.CultureInfo.InvariantCulture
    };

    /// <summary>
    /// These file-bookkeeping fields never become columns.
    /// </summary>
    private readonly string[] _columnsToIgnore = new[]
    {
        "sys_SequentialRespNum",
        "sys_DataFileVersion",
        "sys_NumResponses",
        "sys_PasswordChecksum",
    };

    private string _fileName;
    private bool _loaded;
    private int _rowIndex;

    /// <summary>
    /// Gets the feature represented by this type.
    /// </summary>
    /// <value>
    /// The accumulate feature.
    /// </value>
    public string AccumulateFeature => "Accumulate Dat.Dat Files";

    /// <summary>
    /// Gets or sets the parent.
    /// </summary>
    /// <value>
    /// The parent.
    /// </value>
    public AccumulateBase Parent { get; set; }

    public AccumulateDatFiles(ILighthouseProject lighthouseProject)
    {
        _lighthouseProject = lighthouseProject;
    }

    /// <summary>
    /// Gets the percentage that this object has completed its processing.
    /// </summary>
    /// <value>The percentage that this object has completed its processing.</value>
    public int Progress => (int)(_rowIndex / (double)_dataTable.Rows.Count * 100);

    /// <summary>
    /// Opens the specified file name.
    /// </summary>
    /// <param name="fileName">Case-sensitive path to the file.</param>
    public void Open(string fileName)
    {
        //trap an attempt to Open an already loaded DAT file
        if (_loaded && fileName == _fileName)
            return;

        var reader = new DatFileReader();
        try
        {
            // _loaded stays false until the whole file has been read, so a failed read is retried
            // on the next Open even with the same name.
            _loaded = false;

            _fileName = fileName;

            var record = new AccumulateRespondentRecord();
            string strHeader = null;
            string strNewHeader = null;

            var tzid = _lighthouseProject.FormatSettings.TimeZoneId;

            // Rows and columns from an earlier file are both removed.
            _dataTable.Clear();
            _dataTable.Columns.Clear();

            //build list of ACBC DataColumns to be added to the datatable, so that we can separate item shown from item numbers into separate columns for each att later
            var acbcColumns = new List<DataColumn>();
                    
            // Maps each ACBC upload symbol name, ignoring case, to its index in acbcColumns. A
            // symbol shared by several questions or exercises gets one column only.
            var acbcMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            // Define Regex to get final 2 pieces of ACBC attribute name (e.g. ACBC_BYO1_1)
            var rxAcbcPrefix =
                new Regex(@"\w+?_(byo|screener|musthave|unacceptable|choicetask|calibration)\d+(?:_\d+)?",
                    RegexOptions.IgnoreCase);

            if (_lighthouseProject.AcbcManager.Any())
                    
                foreach (var exAcbc in _lighthouseProject.AcbcManager)
                {
                    //get ACBC question names for this exercise (so we can get the symbol names, which we'll need to match to the columns we use in the actual datatable of data)
                    var dataQuestions = _lighthouseProject.QuestionManager
                        .Where(q =>
                            q.QuestionType.IsAcbc() &&
                            q.Name.StartsWith(exAcbc.Name + "_"))
                        .Cast<AcbcQuestion>()
                        .ToArray();

                    var listUploadSymbols = new List<UploadSymbol>();

                    //loop over our question names, using the LoadUploadSymbols method to get the list of all upload symbols
                    foreach (var qAcbc in dataQuestions)
                        qAcbc.LoadUploadSymbols(_lighthouseProject, listUploadSymbols, SymbolUsageContext.Upload, null,
                            "");

                    //loop over our LoadUploadSymbols list and create new columns in our table initially with those names
                    foreach (var oUploadSymbol in listUploadSymbols)
                        if (!acbcMap.ContainsKey(oUploadSymbol.Name))
                        {
                            acbcMap[oUploadSymbol.Name] = acbcColumns.Count;
                            acbcColumns.Add(new DataColumn(oUploadSymbol.Name));
                        }

                    //also create an extra column per ACBC exercise to store the atts the respondent saw (instead of tacking that data onto the QuestionAnswer columns)
                    acbcMap.Add("sys_ACBC_" + exAcbc.Name + "_atts", acbcColumns.Count);
                    acbcColumns.Add(
                        new DataColumn("sys_ACBC_" + exAcbc.Name + "_atts"));
                }

            reader.Open(fileName);

            while (reader.GetNext(ref record))
            {
                var newRow = _dataTable.NewRow();

                foreach (var strKey in record.Keys)
                {
                    // ReSharper disable once AccessToModifiedClosure
                    strHeader = record[strKey];

                    // HandleHeader may rename the field. Fields it rejects are skipped entirely.
                    if (!HandleHeader(strKey, record, ref strNewHeader))
                        continue;

                    if (!_dataTable.Columns.Contains(strNewHeader))
                    {
                        if (acbcMap.ContainsKey(strNewHeader))
                            _dataTable.Columns.Add(acbcColumns[acbcMap[strNewHeader]]);
                        else
                            _dataTable.Columns.Add(strNewHeader);
                    }

                    // Columns ending in "_shown" are stored as raw values. HandleNewAcbcDataField
                    // fills them itself from the paired answer column.
                    if (acbcMap.ContainsKey(strNewHeader) && !strNewHeader.EndsWith("_shown"))
                    {
                        //don't want to add the value to the row for _shown columns at this stage
                        HandleNewAcbcDataField(rxAcbcPrefix, newRow, strNewHeader, strHeader, record);
                    }
                    else
                    {
                        newRow[strNewHeader] = strHeader;
                    }
                }

                // Files at version 0 carry no MaxDiff version column, so the version is derived
                // from the alphabetic respondent number and cycled through the design versions.
                // For example, respondent "C" is 3; with 2 versions, (3-1)%2+1 gives version 1.
                if (record["sys_DataFileVersion"] == "0" && _lighthouseProject.MaxDiffManager.Count > 0)
                {
                    // Only design-id columns already added by earlier rows are visible here. The
                    // first row of the file does not see columns created later.
                    var arrDesignIDColumnNames = _dataTable.Columns.Cast<DataColumn>()
                        .Where(c => c.ColumnName.StartsWith("sys_MXDDesignID_"))
                        .Select(c => c.ColumnName.Substring("sys_MXDDesignID_".Length)) //strip off design id prefix
                        .ToArray();

                    foreach (var strDesignIDExerciseColumnName in arrDesignIDColumnNames)
                    {
                        var oExercise = _lighthouseProject.MaxDiffManager.ExerciseByName(strDesignIDExerciseColumnName);

                        if (oExercise == null)
                            continue;

                        var strVersionColumn = "sys_MXDVersion_" + strDesignIDExerciseColumnName;
                        if (!_dataTable.Columns.Contains(strVersionColumn)) _dataTable.Columns.Add(strVersionColumn);

                        newRow[strVersionColumn] =
                            (ConvertBase26ToDecimal(record["sys_AlphaRespNum"]) - 1) % oExercise.DesignParams.NumVersions + 1;
                    }
                }

                _dataTable.Rows.Add(newRow);
            }

            // from file processor: if they want, add a sys_StartTimeStamp
            var bAddTimeStampFromStartTime = false;
            var bAddTimeStampFromEndTime = false;
            // Only raw epoch seconds can be converted. If the file already has timestamp columns,
            // the times are taken as already formatted.
            if (_dataTable.Columns.Contains("sys_StartTime") && !_dataTable.Columns.Contains("sys_StartTimeStamp"))
            {
                _dataTable.Columns.Add("sys_StartTimeStamp");
                bAddTimeStampFromStartTime = true;
            }

            // if they want, add a sys_EndTimeStamp and sys_ElapsedTime
            if (_dataTable.Columns.Contains("sys_EndTime") && !_dataTable.Columns.Contains("sys_EndTimeStamp"))
            {
                _dataTable.Columns.Add("sys_EndTimeStamp");
                bAddTimeStampFromEndTime = true;
            }

            if (bAddTimeStampFromStartTime || bAddTimeStampFromEndTime)
            {
                var bAddElapsedTime = false;
                // Elapsed time needs both raw times, so it is only added when both timestamp
                // columns were just created.
                if (bAddTimeStampFromStartTime && bAddTimeStampFromEndTime && !_dataTable.Columns.Contains("sys_ElapsedTime"))
                {
                    _dataTable.Columns.Add("sys_ElapsedTime");
                    bAddElapsedTime = true;
                }

                foreach (var dr in _dataTable.AsEnumerable())
                {
                    int lStartTimeStamp = -1;
                    int lEndTimeStamp = -1;

                    if (bAddTimeStampFromStartTime)
                    {
                        // A value that is not an integer leaves both columns unchanged and marks
                        // the time as unknown with -1.
                        if (int.TryParse(dr["sys_StartTime"] as string, out lStartTimeStamp))
                        {
                            dr["sys_StartTimeStamp"] = lStartTimeStamp;
                            dr["sys_StartTime"] = DateTimeExtensions.FormatTime(lStartTimeStamp, tzid);
                        }
                        else
                            lStartTimeStamp = -1;
                    }

                    if (bAddTimeStampFromEndTime)
                    {
                        if (int.TryParse(dr["sys_EndTime"] as string, out lEndTimeStamp))
                        {
                            dr["sys_EndTimeStamp"] = lEndTimeStamp;
                            dr["sys_EndTime"] = DateTimeExtensions.FormatTime(lEndTimeStamp, tzid);
                        }
                        else
                            lEndTimeStamp = -1;
                    }

                    // Elapsed time is written only when both times parsed and the end is not
                    // earlier than the start; otherwise the cell stays empty.
                    if (bAddElapsedTime && lStartTimeStamp != -1 && lEndTimeStamp != -1 && lEndTimeStamp >= lStartTimeStamp)
                        dr["sys_ElapsedTime"] = DateTimeExtensions.FormatIntervalTime(lEndTimeStamp - lStartTimeStamp);
                }
            }

            _loaded = true;
        }
        finally
        {
            reader?.Close();
        }
    }

    /// <summary>
    /// Treats A to Z as the digits 1 to 26, with no zero digit: "A" is 1, "Z" is 26 and "AA" is 27.
    /// Any other character counts as 0.
    /// </summary>
    private static int ConvertBase26ToDecimal(string strRespNum)
    {
        var nResult = 0;
        strRespNum = strRespNum.Trim().ToUpper(); //guard against users typing lowercase or in a space between letters
        for (var i = 1; i <= strRespNum.Length; i++)
        {
            int ch = Convert.ToChar(strRespNum[i - 1]);
            if (ch >= 65 && ch <= 90)
                ch = ch - 65 + 1;
            else
                ch = 0;
            nResult = nResult * 26 + ch;
        }

        return nResult;
    }

    private static void HandleNewAcbcDataField(Regex rxAcbcPrefix, DataRow newRow, string strNewKey, string strValue, AccumulateRespondentRecord oRespRec)
    {
        // Check if template key name matches any ACBC templates
        var matchTemplate = rxAcbcPrefix.Match(strNewKey);
        if (matchTemplate.Success)
        {
            var acbcPrefix = matchTemplate.Groups[1].Value.ToLower();
            switch (acbcPrefix)
            {
                case "screener":
                    // Blank screener answers leave the cell empty. A value "item,number" stores
                    // the item, and the number is appended to the per-task "_shown" list (the key
                    // with the trailing "_n" removed).
                    if (string.IsNullOrWhiteSpace(strValue)) break;
                    {
                        // Split item and number; the shown items are collected per screener task
                        var screenerAtts = strValue.Split(',');
                        newRow[strNewKey] = screenerAtts[0];
                        strNewKey = Regex.Replace(strNewKey, @"_\d+$", "");
                        if (!newRow.Table.Columns.Contains(strNewKey + "_shown"))
                            newRow.Table.Columns.Add(strNewKey + "_shown", typeof(string));
                        var shown = newRow.Field<string>(strNewKey + "_shown") ?? "";
                        if (shown.Length > 0)
                            shown += ",";
                        newRow.SetField(strNewKey + "_shown", shown + screenerAtts[1]);
                    }

                    break;

                case "musthave":
                case "unacceptable":
                    if (string.IsNullOrWhiteSpace(strValue)) break;
                    {
                        // "0" stores 0. Any other value is replaced by its 1-based position among
                        // the bracketed entries of the paired "_shown" field, and an entry that is
                        // not found gives 0.
                        if (strValue == "0")
                            newRow[strNewKey] = 0;
                        else
                        {
                            strValue = "[" + strValue + "]";

                            var screenerData = oRespRec[strNewKey + "_shown"];
                            // Trim off open/close brackets
                            screenerData = screenerData.Substring(1);
                            screenerData = screenerData.Substring(0, screenerData.Length - 1);
                            // The split happens only at commas directly followed by "[", so commas
                            // inside an entry stay in it.
                            var splitData = Regex.Split(screenerData, @",(?=\[)"); // comma with no space after
                            var idx = Array.FindIndex(splitData, s => s == strValue);
                            newRow[strNewKey] = idx + 1;
                        }
                        
                    }

                    break;

                case "calibration":
                    if (string.IsNullOrWhiteSpace(strValue)) break;
                    {
                        // If value is item and number, split it out
                        var atts = strValue.Split(',');
                        newRow[strNewKey] = atts[0];
                        if (!newRow.Table.Columns.Contains(strNewKey + "_shown"))
                            newRow.Table.Columns.Add(strNewKey + "_shown", typeof(string));
                        newRow[strNewKey + "_shown"] = atts[1];
                    }

                    break;

                case "choicetask":
                    if (string.IsNullOrWhiteSpace(strValue)) break;

                    if (!newRow.Table.Columns.Contains(strNewKey + "_shown"))
                        newRow.Table.Columns.Add(strNewKey + "_shown", typeof(string));
                    // The raw choice-task value moves to "_shown", and the answer column becomes
                    // 1.
                    newRow[strNewKey + "_shown"] = strValue;
                    newRow[strNewKey] = 1;
                    break;

                default:
                    // Assume some non-ACBC prefix (though the regex should ensure that)
                    newRow[strNewKey] = strValue;
                    break;
            }
        }
        else
        {
            // The "_atts" column loses its first and last characters (the surrounding brackets).
            if (strNewKey.EndsWith("_atts") && strValue != null && strValue.Length >= 2)
            {
                // Strip brackets
                strValue = strValue.Substring(1);
                strValue = strValue.Substring(0, strValue.Length - 1);
                newRow[strNewKey] = strValue;
            }
            else
                // Assume something else
                newRow[strNewKey] = strValue;
        }
    }

    /// <summary>
    /// Gets the field headers.
    /// </summary>
    /// <returns></returns>
    public string[] GetFieldHeaders()
    {
        var oHeaders = new string[_dataTable.Columns.Count];
        // Each index is written by one iteration only, so the order of the headers matches the
        // column order.
        Parallel.For(0, oHeaders.Length, i => { oHeaders[i] = _dataTable.Columns[i].ColumnName; });
        return oHeaders;
    }

    /// <summary>
    /// This method outlines the action that should occur prior to accumulating a file.  This is the period
    /// where any errors, warnings, formatting options, and encryption options should be requested from the
    /// user.
    /// </summary>
    /// <returns>
    ///   <c>True</c> if we should proceed with the accumulation process
    /// </returns>
    public bool PrepAccumulate()
    {
        return true;
    }

    /// <summary>
    /// This method is the last place that the class should use to cleanup any temporary files needed.
    /// </summary>
    public void CleanUpAccumulate()
    {
    }

    /// <summary>
    /// Gets the enumerator.
    /// </summary>
    /// <returns></returns>
    public IEnumerator<string[]> GetEnumerator()
    {
        var objArray = _dataTable.AsEnumerable().Select(r => r.ItemArray);

        // The index starts at 1 because it counts the row about to be yielded; it is advanced only
        // after the consumer resumes.
        _rowIndex = 1;

        foreach (var row in objArray)
        {
            yield return row.Select(r => r.ToString()).ToArray();
            _rowIndex++;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Dispose()
    {
        _dataTable.Dispose();
    }

    /// <summary>
    /// Handles the header.
    /// </summary>
    /// <param name="strHeader">The header.</param>
    /// <param name="oRespRec">The respondent record.</param>
    /// <returns>
    ///   <c>True</c> if we should use this field
    /// </returns>
    private bool HandleHeader(string strHeader, AccumulateRespondentRecord oRespRec, ref string strNewHeader)
    {
        var bUse = true;

        // Ignored columns are rejected before any check on the file version.
        if (_columnsToIgnore.Contains(strHeader))
        {
            bUse = false;
        }
        else
        {
            // A row whose file version is not 0 to 4 leaves strNewHeader as the previous field's
            // name while still returning true.
            switch (oRespRec["sys_DataFileVersion"])
            {
                case "0":
                case "1":
                case "2":
                    // Versions 0 to 2 store the login fields under fixed names. They are renamed
                    // to the project's converted identifier fields, or dropped when the project
                    // has no such identifier.
                    if (strHeader.Equals("sys_UserName", StringComparison.OrdinalIgnoreCase))
                    {
                        if (_lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Any(
                                x => x.Name == _lighthouseProject.SurveyAccessManager.ConvertedUserNameFieldName))
                        {
                            strNewHeader = _lighthouseProject.SurveyAccessManager.ConvertedUserNameFieldName;
                        }
                        else
                        {
                            bUse = false;
                        }
                    }
                    else if (strHeader.Equals("sys_Password", StringComparison.OrdinalIgnoreCase))
                    {
                        if (_lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Any(x =>
                                x.Name == _lighthouseProject.SurveyAccessManager
                                    .ConvertedIdentifierFieldName))
                        {
                            strNewHeader = _lighthouseProject.SurveyAccessManager.ConvertedIdentifierFieldName;
                        }
                        else
                        {
                            bUse = false;
                        }
                    }
                    else
                    {
                        strNewHeader = strHeader.Equals("sys_RestartQuestion", StringComparison.OrdinalIgnoreCase)
                            ? "sys_LastQuestion"
                            : strHeader;
                    }

                    break;

                case "3":
                case "4":
                    // From version 3 on, only the restart-question rename applies.
                    strNewHeader = strHeader.Equals("sys_RestartQuestion", StringComparison.OrdinalIgnoreCase)
                        ? "sys_LastQuestion"
                        : strHeader;
                    break;
            }
        }
        return bUse;
    }
}
