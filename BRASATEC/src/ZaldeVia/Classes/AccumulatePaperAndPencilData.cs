/*
 * Checks and converts paper-and-pencil survey data from a CSV file into accumulated respondent
 * records. PrepAccumulate confirms the design files exist, creates one data provider per CBC, CVA
 * and MaxDiff exercise, and maps each exercise-owned field name to its provider. Open validates
 * the whole file, collecting errors from every line and throwing them together. GetEnumerator then
 * rereads the records, fills extra and default columns, reverifies, and converts each owned field
 * through its provider. The calls must run in that order, since each step uses the provider array,
 * field lists and column positions set by the earlier ones.
 */
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Newtonsoft.Json;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRASATEC.ZaldeVia.Classes
{
  /// <summary>
  /// Reads a paper-and-pencil CSV file and hands each exercise's columns to the provider that owns
  /// them, so one row can hold data for several CBC, CVA and MaxDiff exercises.
  /// </summary>
  class AccumulatePaperAndPencilData : AccumulateCsvFiles
  {
    /// <summary>
    /// One provider per exercise, filled by PrepPnpDataProviders in the order CBC, CVA, MaxDiff;
    /// that order decides the order of the owned field names.
    /// </summary>
    private IProvidePaperAndPencilData[] _mAoPaperAndPencilDataProviders;

    /// <summary>
    /// Passed to every provider's Initialize in PrepPnpDataProviders, so it must be set before
    /// PrepAccumulate runs.
    /// </summary>
    public CvaPaperAndPencilResponseType CvaAnswerType { get; set; }
    public MaxDiffPaperAndPencilResponseType MaxDiffAnswerType { get; set; }

    /// <summary>
    /// Header position of each entry of m_oDataFieldNames, set by Open; GetEnumerator indexes
    /// records with it, so Open must run first.
    /// </summary>
    private List<int> m_oColNums;
    /// <summary>
    /// Parallel to m_oDataFieldNames: entry i is the provider owning field i, so an exercise with
    /// three fields appears three times in a row.
    /// </summary>
    private List<IProvidePaperAndPencilData> m_aoDataProvider;
    /// <summary>
    /// All exercise-owned field names, concatenated provider by provider.
    /// </summary>
    private List<string> m_oDataFieldNames;

    public AccumulatePaperAndPencilData(ILighthouseProject lighthouseProject) : base(lighthouseProject) { }

    public override string AccumulateFeature
    {
      get
      {
        return "Accumulate Paper and Pencil Data";
      }
    }

    public override bool PrepAccumulate()
    {
      // Stops before any provider is built if a needed design file is missing; DesignFilesExist
      // has already shown the warning.
      if (!DesignFilesExist())
      {
        return false;
      }

      // For each exercise, get a *DataProvider (eg, AccumulateCbcPaperAndPencilData) that knows how to:
      // Get a list of Values, the index, and a list of Field Names that that exercise is responsible for.
      // Build a array up of: DataProvider, Index, and Name. So that for each line of the accumulated file, 
      // we know which exercises own which indices into these Value lists.
      if (!PrepPnpDataProviders())
      {
        return false;
      }
      m_oDataFieldNames = new List<string>();
      m_aoDataProvider = new List<IProvidePaperAndPencilData>();
      foreach (IProvidePaperAndPencilData iDataProvider in _mAoPaperAndPencilDataProviders)
      {
        List<string> aNamesInFile = iDataProvider.NamesInAccumulateFile();
        // The range [iStart, iEnd) is the slice this provider owns; e.g. if the first provider
        // adds 4 names and the second adds 2, the second owns indices 4 and 5.
        int iStart = m_oDataFieldNames.Count;
        m_oDataFieldNames.AddRange(aNamesInFile);
        int iEnd = m_oDataFieldNames.Count;

        // We keep track of which exercise goes with which columns in aoDataProvider.
        if (iEnd > iStart)
        {
          for (int j = iStart; j < iEnd; j++)
          {
            m_aoDataProvider.Add(iDataProvider);
          }
        }
      }
      return true;
    }

    public override string[] GetFieldHeaders()
    {
      // Starts from the file's own header labels, so file columns keep their positions and extra
      // names are appended after them.
      List<string> oFields = new List<string>(CsvReader.ColumnLabels);
      string name = "";
      string value = "";
      // The same name and value variables are reused for each provider; the Contains check keeps a
      // name already present from being added twice.
      foreach (IProvidePaperAndPencilData iDataProvider in _mAoPaperAndPencilDataProviders)
      {
        iDataProvider.PrepRespondent();
        iDataProvider.AdditionalData(ref name, ref value);
        if (name != "" && !oFields.Contains(name))
        {
          oFields.Add(name);
        }
      }
      // These two system columns are added only when the file lacks them (compared ignoring case),
      // so GetEnumerator always has a slot for their defaults.
      if (!oFields.Exists(x => x.Equals("sys_RespStatus", StringComparison.OrdinalIgnoreCase)))
      {
        oFields.Add("sys_RespStatus");
      }
      if (!oFields.Exists(x => x.Equals("sys_DataSource", StringComparison.OrdinalIgnoreCase)))
      {
        oFields.Add("sys_DataSource");
      }
      return oFields.ToArray();
    }

    public override void Open(string strFileName) {
      // Releases any reader left from an earlier Open before the property is replaced.
      CsvReader?.Dispose();
      string strName = null;
      string strReason = null;
      // This validation pass reads the whole file through its own reader, disposed at the end of
      // the block, before base.Open is given the file name.
      using (var oCsvReader = CsvReader = new Files.Readers.Csv.CsvFileReader(strFileName)) {
        // Validate file.
        m_oColNums = new List<int>();
        // GetFieldHeaders reads CsvReader.ColumnLabels, so it can only run after the new reader is
        // assigned above.
        string[] aoHeaders = GetFieldHeaders();
        for (int i = 0; i < m_oDataFieldNames.Count; i++) {
          m_oColNums.Add(Array.FindIndex(aoHeaders, x => x.Equals(m_oDataFieldNames[i], StringComparison.OrdinalIgnoreCase)));
          // A required field missing from the header fails at once, with no rows read.
          if (m_oColNums[i] == -1) {
            throw new Exception("The file\r\n\r\n" + strFileName + "\r\n\r\ndoes not contain a field named '" + m_oDataFieldNames[i] +
              "' in the header row.  This field is required to accumulate the data.  " +
              "If you would like to create a file with all expected fields in the header row, click " +
              "on \"Create Accumulated Data Template File\" under the \"Field\" menu.");
          }
        }
        StringBuilder strError = new StringBuilder();
        int iLine = 1;
        // Either index stays -1 when the file has no such column, and the date check below then
        // skips it.
        int iCol1 = Array.FindIndex(aoHeaders, x => x.Equals("sys_StartTime", StringComparison.OrdinalIgnoreCase));
        int iCol2 = Array.FindIndex(aoHeaders, x => x.Equals("sys_EndTime", StringComparison.OrdinalIgnoreCase));
        var aoDateTimeNameIndices = new Tuple<int, string>[] { new(iCol1, "sys_StartTime"), new(iCol2, "sys_EndTime") };
        string[] aoRecord = CsvReader.ReadRecord();
        while (aoRecord != null) {
          iLine++;
          foreach (IProvidePaperAndPencilData iDataProvider in _mAoPaperAndPencilDataProviders) {
            // Resets each provider's per-respondent state before verifying this row's fields.
            iDataProvider.PrepRespondent();
          }
          //check values in columns where name of the exercise is one of the fields we're looking for
          // since may not match the name we expect (not there or not right place). 
          bool bError = false;
          for (int i = 0; i < m_oDataFieldNames.Count; i++) {
            // A short row is recorded as one error for the line and the rest of its fields are
            // skipped.
            if (m_oColNums[i] >= aoRecord.Length) {
              // case: Respondent answered only “some” of CBC _31; we will have fewer fields than we expect for CBC_31; row contains CBC_1 but columns do not contain fields for HTML for CBC_31. 
              strError.Append("\r\n\r\n");
              strError.Append("No value exists in the field '" + m_oDataFieldNames[i] + "' on line " + iLine.ToString() + ".");
              bError = true;
              // Each break limits a line to one field error, so the final message holds at most
              // one entry per line.
              break;
            } else {
              if (!m_aoDataProvider[i].Verify(m_oDataFieldNames[i], aoRecord[m_oColNums[i]], ref strReason)) {
                strError.Append("\r\n\r\n");
                strError.Append("An invalid value exists in the field '" + m_oDataFieldNames[i] +
                  "' on line " + iLine.ToString() + ".  " + strReason);
                bError = true;
                break;
              }
            }
          }
          if (!bError) {
            foreach (IProvidePaperAndPencilData iDataProvider in _mAoPaperAndPencilDataProviders) {
              // Lets each provider check the row as a whole after its individual fields passed; a
              // non-empty strName is the error text.
              iDataProvider.FinishRespondentVerify(ref strName);
              if (strName != "") {
                strError.Append("\r\n\r\n");
                strError.Append("Invalid data exists on line " + iLine.ToString() + ".  " + strName);
                bError = true;
                break;
              }
            }
          }
          if (!bError) {
            // Make sure start and end time are specified and they can be parsed as dates.
            foreach (var itemData in aoDateTimeNameIndices) {
              if (itemData.Item1 != -1) {
                if (itemData.Item1 >= aoRecord.Length || string.IsNullOrWhiteSpace(aoRecord[itemData.Item1])) {
                  strError.Append("\r\n\r\n");
                  strError.Append("No value exists in the field '" + itemData.Item2 + "' on line " + iLine.ToString() + ".");
                  break;
                } else {
                  if (!DateTime.TryParse(aoRecord[itemData.Item1], out _)) {
                    strError.Append("\r\n\r\n");
                    strError.Append("An invalid value exists in the field '" + itemData.Item2 +
                      "' on line " + iLine.ToString() + ".  Invalid date format.");
                    break;
                  }
                }
              }
            }
          }
          // Read the next line of the file.
          aoRecord = CsvReader.ReadRecord();
        }
        // Report validation errors (such as fewer fields or improperly-formatted values).
        if (strError.Length > 0) {
          // Every bad line is reported in a single exception, and base.Open is reached only when
          // the file is free of errors.
          throw new Exception(strError.ToString());
        }
      }
      base.Open(strFileName);
    }

    public override IEnumerator<string[]> GetEnumerator() {
      string strName = null;
      string strValue = null;
      string strReason = null;

      // Get a list of the headers in the order they are expected in the accumulated file.
      string[] aoHeaders = GetFieldHeaders();
      Dictionary<string, int> oNameToIdx = new Dictionary<string, int>();
      foreach (string strHeader in aoHeaders) {
        // Keys are lowercased so later lookups ignore case; two headers differing only by case
        // would make Add throw.
        oNameToIdx.Add(strHeader.ToLower(), oNameToIdx.Count);
      }
      string[] aoRecord = CsvReader.ReadRecord();
      while (aoRecord != null) {
        // Pads the row with nulls up to the full header count so the appended columns can be
        // written.
        Array.Resize(ref aoRecord, oNameToIdx.Count);
        foreach (IProvidePaperAndPencilData iDataProvider in _mAoPaperAndPencilDataProviders) {
          iDataProvider.PrepRespondent();
          iDataProvider.AdditionalData(ref strName, ref strValue);
          if (strName != "") {
            // Writes the provider's extra value into its column, found by lowercased name.
            aoRecord[oNameToIdx[strName.ToLower()]] = strValue;
          }
        }
        // Only blank status and source cells get these defaults; any value already in the file is
        // kept.
        if (string.IsNullOrWhiteSpace(aoRecord[oNameToIdx["sys_RespStatus".ToLower()]])) {
          aoRecord[oNameToIdx["sys_RespStatus".ToLower()]] = "5";
        }
        if (string.IsNullOrWhiteSpace(aoRecord[oNameToIdx["sys_DataSource".ToLower()]])) {
          aoRecord[oNameToIdx["sys_DataSource".ToLower()]] = "3";
        }

        // Validate the fields that are specific to each exercise type.
        // Exercise-specific fields are interpreted differently than fields which are specific to the CSV format.
        if (m_oDataFieldNames.Where((t, i) => !m_aoDataProvider[i].Verify(t, aoRecord[m_oColNums[i]], ref strReason)).Any()) {
          throw new Exception(strReason);
        }
        // Ensure that the data is internally consistent for each provider and the respondent record itself is complete (everything that the provider expects is there).
        foreach (var dataProvider in _mAoPaperAndPencilDataProviders) {
          // Checks the row as a whole for each provider after all fields verified; a non-empty
          // strReason stops enumeration.
          dataProvider.FinishRespondentVerify(ref strReason);
          if (strReason != "")
            throw new Exception(strReason);
        }

        // Convert the CSV values to the internal representation.
        for (int i = 0; i < m_oDataFieldNames.Count; i++) {
          // Reads from the file column found in Open and writes the converted value to that name's
          // header slot, which is the same column when names are unique.
          strValue = m_aoDataProvider[i].CsvValueToDatValue(m_oDataFieldNames[i], (aoRecord[m_oColNums[i]]));
          // Write the value into the accumulated data.
          aoRecord[oNameToIdx[m_oDataFieldNames[i].ToLower()]] = strValue;
        }

        // Records are produced lazily, one per read, so a bad row throws only when enumeration
        // reaches it.
        yield return aoRecord;

        aoRecord = CsvReader.ReadRecord();
      }
    }

    private bool DesignFilesExist()
    {
      try
      {
        // CBC exercises are checked only when they have random tasks; CVA and MaxDiff design files
        // are always required.
        for (int iExercise = 0; iExercise < LighthouseProject.CbcManager.Count; iExercise++)
        {
          if (LighthouseProject.CbcManager[iExercise].GetTaskCount(QuestionType.CbcRandom) > 0)
          {
            if (!File.Exists(LighthouseProject.CbcManager[iExercise].GetDesignFilePath(false)))
            {
              ((Desktop.Application.Abstractions.IUserInteraction)Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService).Present(
                AccumulateFeature + " is not available because a design file for the CBC exercise named '" + LighthouseProject.CbcManager[iExercise].Name + "' does not exist.",
                "Lighthouse Studio",
                Desktop.Application.Abstractions.UserInteractionOption.OK,
                Desktop.Application.Abstractions.UserInteractionIcon.Warning);
              // Returns on the first missing file, so the user sees a single warning.
              return false;
            }
          }
        }
        for (int iExercise = 0; iExercise < LighthouseProject.CvaManager.Count; iExercise++)
        {
          if (!File.Exists(LighthouseProject.CvaManager[iExercise].GetDesignFilePath(false)))
          {
            ((Desktop.Application.Abstractions.IUserInteraction)Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService).Present(
              AccumulateFeature + " is not available because a design file for the CVA exercise named '" + LighthouseProject.CvaManager[iExercise].Name + "' does not exist.",
              "Lighthouse Studio",
              Desktop.Application.Abstractions.UserInteractionOption.OK,
              Desktop.Application.Abstractions.UserInteractionIcon.Warning);
            return false;
          }
        }
        for (int iExercise = 0; iExercise < LighthouseProject.MaxDiffManager.Count; iExercise++)
        {
          if (!File.Exists(LighthouseProject.MaxDiffManager[iExercise].GetDesignFilePath(false)))
          {
            ((Desktop.Application.Abstractions.IUserInteraction)Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService).Present(
              AccumulateFeature + " is not available because a design file for the MaxDiff exercise named '" + LighthouseProject.MaxDiffManager[iExercise].Name + "' does not exist.",
              "Lighthouse Studio",
              Desktop.Application.Abstractions.UserInteractionOption.OK,
              Desktop.Application.Abstractions.UserInteractionIcon.Warning);
            return false;
          }
        }
        return true;
      }
      catch
      {
        ((Desktop.Application.Abstractions.IUserInteraction)Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService).Present(
          "An error has occurred while checking if design files exist.",
          "Lighthouse Studio",
          Desktop.Application.Abstractions.UserInteractionOption.OK,
          Desktop.Application.Abstractions.UserInteractionIcon.Warning);
        return false;
      }
    }

    private bool PrepPnpDataProviders()
    {
      // For each exercise, create a "provider" of paper and pencil data for the accumulate output
      // that the exercise is responsible for providing.  Allocate an array that contains the data providers
      // and the types of data they are providing.
      try
      {
        // The array size is the total exercise count, so each loop below fills its own slice
        // without gaps.
        int iProviders = LighthouseProject.CbcManager.Count + LighthouseProject.CvaManager.Count + LighthouseProject.MaxDiffManager.Count;
        _mAoPaperAndPencilDataProviders = new IProvidePaperAndPencilData[iProviders];

        int iItemNumber = 0;

        IProvidePaperAndPencilData oProvider;
        for (int iExercise = 0; iExercise < LighthouseProject.CbcManager.Count; iExercise++)
        {
          oProvider = new AccumulateCbcPaperAndPencilData(LighthouseProject) { Exercise = LighthouseProject.CbcManager[iExercise] };
          _mAoPaperAndPencilDataProviders[iItemNumber] = oProvider;
          iItemNumber++;
        }
        for (int iExercise = 0; iExercise < LighthouseProject.CvaManager.Count; iExercise++)
        {
          oProvider = new AccumulateCvaPaperAndPencilData(LighthouseProject) { Exercise = LighthouseProject.CvaManager[iExercise] };
          _mAoPaperAndPencilDataProviders[iItemNumber] = oProvider;
          iItemNumber++;
        }
        for (int iExercise = 0; iExercise < LighthouseProject.MaxDiffManager.Count; iExercise++)
        {
          oProvider = new AccumulateMaxDiffPaperAndPencilData(LighthouseProject) { Exercise = LighthouseProject.MaxDiffManager[iExercise] };
          _mAoPaperAndPencilDataProviders[iItemNumber] = oProvider;
          iItemNumber++;
        }

        foreach (IProvidePaperAndPencilData x in _mAoPaperAndPencilDataProviders)
        {
          // Runs after the array is full, using the response types set on this object beforehand.
          x.Initialize(CvaAnswerType, MaxDiffAnswerType);
        }

        return true;
      }
      catch (Exception e)
      {
        ((Desktop.Application.Abstractions.IUserInteraction)Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService).Present(
          "An error occurred while preparing to read the data files: \n\n" + e.Message,
          "Lighthouse Studio",
          Desktop.Application.Abstractions.UserInteractionOption.OK,
          Desktop.Application.Abstractions.UserInteractionIcon.Warning);
        return false;
      }
    }
  }

  /// <summary>
  /// Dictionary of one respondent's values whose indexer names the respondent in its missing-key
  /// error; keys use the default case-sensitive comparer.
  /// </summary>
  public class AccumulateRespondentRecord : Dictionary<string, string>
  {
    /// <summary>
    /// Declared with new, so this getter runs only when the record is accessed through this type,
    /// not through a Dictionary reference.
    /// </summary>
    public new string this[string key]
    {
      get
      {
        try
        {
          return base[key];
        }
        catch(KeyNotFoundException)
        {
          // Improve the KeyNotFoundException by providing the key name.
          if(!TryGetValue("sys_AlphaRespNum", out string respondentNumber)) {
            if (!TryGetValue("sys_RespNum", out respondentNumber))
            {
              respondentNumber = "<unknown>";
            }
          }
          // Replaces the original exception, so its stack trace is not carried along.
          throw new KeyNotFoundException("Internal Respondent Number '" + respondentNumber + "' is missing the value for '" + key + "'.");
        }
      }
      set
      {
        base[key] = value;
      }
    }
  }

}
