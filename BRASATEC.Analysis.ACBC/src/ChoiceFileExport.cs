/*
 * Converts respondents' adaptive choice tasks into a plain choice file that a standard
 * choice-estimation program can read, plus a matching attribute file. Create opens the output and
 * fixes the attribute model, omission options, summed attribute and BYO exclusions. AddRespondent
 * is then called once per respondent: it counts that respondent's expanded tasks, writes a header
 * line, then writes the BYO, screener and standard tasks through the Write methods. A BYO choice
 * becomes one choice task per attribute, plus two-concept tasks against a boundary threshold for
 * some attributes, and each screener concept becomes a two-concept task against a None threshold.
 * WriteAttributeFile and GetReport read state gathered while respondents are written, such as the
 * summed attribute's range, the screener flag and the totals, so they belong after the last
 * AddRespondent; Close or Dispose ends the choice file.
 */
using BRASATEC.Data.Conjoint;

using BRASATEC.Analysis;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BRASATEC.Analysis.ACBC
{
  /// <summary>
  /// Class which handles output of ACBC choice data for an estimation program that only handles standard CBC designs or questions
  /// Example of how it can be used: conversion of data for Latent Class analysis of ACBC data.
  /// </summary>
  public class ChoiceFileExport : IDisposable
  {
    /// <summary>
    /// Instances come only from Create, which opens the writer and sets the fields the export
    /// depends on.
    /// </summary>
    private ChoiceFileExport()
    { }

    /// <summary>
    /// Closes the choice file if Dispose or Close was not called; any exception is swallowed
    /// because one escaping a finalizer would end the process.
    /// </summary>
    ~ChoiceFileExport()
    {
      try { Close(); }
      catch (Exception) { }
    }

    /// <summary>
    /// Opens strFile for writing, replacing any existing file, and stores the settings that drive
    /// every later write. omissions is indexed by attribute, so it needs an entry for each
    /// attribute, and iSummedAttribute is -1 when no attribute is summed. Each value of the summed
    /// attribute is multiplied by dSummedAttributeRescaleFactor wherever it is written or measured.
    /// </summary>
    public static ChoiceFileExport Create(
      string strFile,
      IAttributeModel modelinfo,
      IEnumerable<OmittedLevelOption> omissions,
      int iSummedAttribute,
      double dSummedAttributeRescaleFactor,
      IEnumerable<int> byoexcludedattributes,
      double dBYOLevelTaskWeight,
      bool bScreenerTasksPresent)
    {
      ChoiceFileExport result = new ChoiceFileExport();

      result._strFile = strFile.Copy();
      // ASCII encoding turns any non-ASCII character written to the choice file into '?'; labels
      // go to the attribute file, which is written separately in UTF-8.
      result._writer = new StreamWriter(strFile, false, Encoding.ASCII);
      result._attributeModel = modelinfo;
      result._lstOmissions = omissions.ToList();
      result._iSummedAttribute = iSummedAttribute;
      result._dSummedAttributeRescaleFactor = dSummedAttributeRescaleFactor;
      result._lstBYOExcludedAtts = byoexcludedattributes.ToList();
      result._bScreenerParameter = bScreenerTasksPresent;

      return result;
    }

    /// <summary>
    /// Writes one respondent's block and returns true, or returns false with the reason in
    /// strResults when the respondent has no task to write or an error occurs. The header line
    /// declares the parameter and expanded-task counts before any task is written, so the counts
    /// computed first must match exactly what the Write methods then emit.
    /// </summary>
    public bool AddRespondent(Respondent resp, ref string strResults)
    {
      try
      {
        // The screener flag only ever turns on: once any respondent has a screener task, every row
        // written afterwards carries the None Threshold column and the parameter count grows by
        // one.
        _bScreenerParameter |= resp.Tasks.Any(t => t.Type == TaskType.Screener);

        // A single non-integer ID switches every later respondent to a generated numeric ID, since
        // this flag is never reset.
        if(resp.ID.IsInteger() == false)
        {
          _bAlphaNumericIDs = true;
        }
        
        // Throws for an unknown task type or a standard task with several chosen concepts; the
        // catch below turns that into a false return before anything is written for this
        // respondent.
        int iNumExpandedTasks = ComputeNumExpandedTasks(resp);

        if (iNumExpandedTasks > 0)
        {
          // Counts the columns of each concept row: one per attribute that is not user-specified,
          // one per attribute needing a boundary threshold, and one for the None threshold. For
          // example, three attributes of which one is user-specified and one needs a threshold,
          // with screeners present, give 2 + 1 + 1 = 4.
          int iNumParams = 0;
          for (int att = 0; att < _attributeModel.AttributeCount; ++att)
          {
            if (_attributeModel.GetAttributeCodingMethod(att) != AttributeCodingMethod.UserSpecified)
            {
              ++iNumParams;
            }

            if (RequiresExtraBYOParameter(att) == true)
            {
              ++iNumParams;
            }
          }

          if (_bScreenerParameter == true)
          {
            ++iNumParams;
          }

          // Example: with two respondents written as '7' and '2', the next generated ID starts at
          // 3, which is free, so it is used; had '3' already been written, the loop would move on
          // to 4.
          string strRespondentID = resp.ID;
          if(_bAlphaNumericIDs == true)
          {
            // Must be integers in .cho file; numbers already written as IDs are skipped
            int iNext = _iRespondentsWritten + 1;
            while (_writtenIDs.Contains(iNext.ToString()))
            {
              ++iNext;
            }
            strRespondentID = iNext.ToString();
          }

          // Header line: ID, 0, parameter count, expanded task count, 0; the task count must equal
          // the number of tasks the loop below writes.
          _writer.WriteLine("{0} {1} {2} {3} {4}", strRespondentID, 0, iNumParams, iNumExpandedTasks, 0);

          // Before each task is written, the summed attribute's rescaled values widen the running
          // minimum and maximum that WriteAttributeFile later writes as that attribute's range; a
          // BYO task contributes only its single concept.
          foreach (Task task in resp.Tasks)
          {
            switch (task.Type)
            {
              case TaskType.BYO:
                if (_iSummedAttribute != -1)
                {
                  _dSummedAttributeMin = Math.Min(_dSummedAttributeMin, task[0, _iSummedAttribute] * _dSummedAttributeRescaleFactor);
                  _dSummedAttributeMax = Math.Max(_dSummedAttributeMax, task[0, _iSummedAttribute] * _dSummedAttributeRescaleFactor);
                }
                WriteBYOTask(resp, task);
                break;
              case TaskType.Screener:
                if (_iSummedAttribute != -1)
                {
                  for (int c = 0; c < task.NumConcepts; ++c)
                  {
                    _dSummedAttributeMin = Math.Min(_dSummedAttributeMin, task[c, _iSummedAttribute] * _dSummedAttributeRescaleFactor);
                    _dSummedAttributeMax = Math.Max(_dSummedAttributeMax, task[c, _iSummedAttribute] * _dSummedAttributeRescaleFactor);
                  }
                }
                WriteScreenerTask(resp, task);
                break;
              case TaskType.Standard:
                if (_iSummedAttribute != -1)
                {
                  for (int c = 0; c < task.NumConcepts; ++c)
                  {
                    _dSummedAttributeMin = Math.Min(_dSummedAttributeMin, task[c, _iSummedAttribute] * _dSummedAttributeRescaleFactor);
                    _dSummedAttributeMax = Math.Max(_dSummedAttributeMax, task[c, _iSummedAttribute] * _dSummedAttributeRescaleFactor);
                  }
                }
                WriteStandardTask(resp, task);
                break;
              default:
                // Not reached for an unknown type, because ComputeNumExpandedTasks throws on it
                // before the header is written.
                throw new Exception("Unknown task type");
            }
          }

          // The summed attribute is left out of this count, so the test below is true when every
          // other attribute is excluded from BYO expansion.
          int iNumAttributes = _attributeModel.AttributeCount;
          if (_iSummedAttribute != -1)
          {
            --iNumAttributes;
          }

          // This condition must match the one in ComputeNumExpandedTasks, which counts the
          // threshold tasks that WriteMissingLevelTasks writes here.
          if (resp.Tasks.Count(t => t.Type == TaskType.BYO) == 0 || _lstBYOExcludedAtts.Count == iNumAttributes)
          {
            WriteMissingLevelTasks(resp);
          }

          // Totals and used IDs change only after a respondent has been fully written; they feed
          // GetReport and the ID generation above.
          _iExpandedTasksWritten += iNumExpandedTasks;
          ++_iRespondentsWritten;
          _writtenIDs.Add(strRespondentID);
        }
        else
        {
          // Nothing has been written for this respondent, but the screener and alphanumeric-ID
          // flags set above stay in effect for later respondents.
          strResults = string.Format("Respondent {0} was skipped because there were no eligible tasks for estimation.", resp.ID);
          return false;
        }
      }
      catch (IndexOutOfRangeException)
      {
        strResults = "A level was encountered in the respondent which does not exist.  The attributes may have been changed after data was collected.";
        return false;
      }
      catch (Exception ex)
      {
        strResults = ex.Message;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Writes the attribute file next to the choice file, with the same name and an .att extension,
    /// and depends on the summed attribute's range gathered by AddRespondent, so it belongs after
    /// the last respondent. It lists the attributes, then the None Threshold, then the boundary
    /// thresholds, the same order in which the extra columns follow the attribute columns in each
    /// choice row.
    /// </summary>
    public void WriteAttributeFile()
    {
      using (StreamWriter attwriter = new StreamWriter(Path.ChangeExtension(_strFile, ".att"), false, Encoding.UTF8))
      {
        // Attribute Labels
        for (int att = 0; att < _attributeModel.AttributeCount; ++att)
        {
          if (att != _iSummedAttribute)
          {
            for (int lev = 0; lev < _attributeModel.GetAttributeLevelCount(att); ++lev)
            {
              string strLabel = _attributeModel.GetAttributeLevelLabel(att, lev);
              // Carriage returns are dropped and line feeds and percent signs become underscores,
              // so each label stays on one line; an empty or whitespace-only label is written as
              // ':'.
              strLabel = strLabel.Replace("\r", "");
              strLabel = strLabel.Replace("\n", "_");
              strLabel = strLabel.Replace("%", "_");
              if (string.IsNullOrWhiteSpace(strLabel))
              {
                attwriter.WriteLine(":");
              }
              else
              {
                attwriter.WriteLine(strLabel);
              }
              attwriter.WriteLine();
            }
            attwriter.WriteLine();
          }
          else
          {
            // The summed attribute is listed as two levels with the same label, matching the
            // two-value range written for it in the settings block.
            attwriter.WriteLine("Summed Price");
            attwriter.WriteLine();
            attwriter.WriteLine("Summed Price");
            attwriter.WriteLine();
            attwriter.WriteLine();
          }
        }

        // Inclusion parameter "None threshold"
        if (_bScreenerParameter == true)
        {
          // The None Threshold and each boundary threshold are also described as two-level
          // entries, labelled the same way as the summed attribute.
          attwriter.WriteLine("None Threshold");
          attwriter.WriteLine();
          attwriter.WriteLine("None Threshold");
          attwriter.WriteLine();
          attwriter.WriteLine();
        }

        // Extra BYO parameters
        for (int att = 0; att < _attributeModel.AttributeCount; ++att)
        {
          if (RequiresExtraBYOParameter(att) == true)
          {
            // Attribute numbers in these labels are 1-based: attribute index 2 is labelled
            // 'Attribute 3'.
            string strHeader = string.Format("Boundary Threshold, Attribute {0}", att + 1);
            attwriter.WriteLine(strHeader);
            attwriter.WriteLine();
            attwriter.WriteLine(strHeader);
            attwriter.WriteLine();
            attwriter.WriteLine();
          }
        }

        // Counts the entries of the settings block: every attribute, plus the None threshold and
        // each boundary threshold.
        int iNumUserParamLevels = _attributeModel.AttributeCount;
        if (_bScreenerParameter == true)
        {
          ++iNumUserParamLevels;
        }

        for (int att = 0; att < _attributeModel.AttributeCount; ++att)
        {
          if (RequiresExtraBYOParameter(att) == true)
          {
            ++iNumUserParamLevels;
          }
        }

        // Attribute settings.
        attwriter.WriteLine("/@");
        // Settings block: the '/@' marker, the entry count, then one entry per attribute and extra
        // parameter.
        attwriter.WriteLine("{0}", iNumUserParamLevels);
        for (int att = 0; att < _attributeModel.AttributeCount; ++att)
        {
          string strHeader = _attributeModel.GetAttributeLabel(att);
          strHeader = strHeader.Replace("\r", "");
          strHeader = strHeader.Replace("\n", "_");
          strHeader = strHeader.Replace("%", "_");
          if (string.IsNullOrWhiteSpace(strHeader))
          {
            strHeader = ":";
          }

          if (att != _iSummedAttribute)
          {
            // Each entry is the level count and label on one line, then the levels' values on the
            // next.
            attwriter.WriteLine("{0}  {1}", _attributeModel.GetAttributeLevelCount(att), strHeader);
            for (int lev = 0; lev < _attributeModel.GetAttributeLevelCount(att); ++lev)
            {
              attwriter.Write(" {0}", _attributeModel.GetAttributeLevelValue(att, lev, false));
            }
            attwriter.WriteLine();
          }
          else
          {
            // The summed attribute gets two values, the smallest and largest rescaled value seen
            // over the written tasks; with no task seen they stay at the int extremes the fields
            // were seeded with.
            attwriter.WriteLine("2  {0}", strHeader);
            attwriter.WriteLine(" {0} {1}", _dSummedAttributeMin, _dSummedAttributeMax);
          }
        }
        if (_bScreenerParameter == true)
        {
          attwriter.WriteLine("2  None Threshold");
          // Threshold parameters take the two values 0 and 1, matching the 0 or 1 written in their
          // column of the choice rows.
          attwriter.WriteLine(" 0 1");
        }

        for (int att = 0; att < _attributeModel.AttributeCount; ++att)
        {
          if (RequiresExtraBYOParameter(att))
          {
            attwriter.WriteLine("2  Boundary Threshold, Attribute {0}", att + 1);
            attwriter.WriteLine(" 0 1");
          }
        }
      }
    }

    // Called after all respondents were written
    public bool GetReport(ref int iNumRespondentsBuilt, ref int iTotalTasks, ref string strResults)
    {
      // Copies the totals out and appends one line for each parameter that must be set as
      // user-specified in the estimation program, numbered 1-based. The closing status line is
      // appended on success; when no respondent or no task was written, strResults is replaced
      // instead, dropping those lines.
      try
      {
        iNumRespondentsBuilt = _iRespondentsWritten;
        iTotalTasks = _iExpandedTasksWritten;

        if (_iSummedAttribute != -1)
        {
          strResults += string.Format("Attribute {0} '{1}' should be set as 'User Specified' within CBC/HB or Latent Class.\n", _iSummedAttribute + 1, _attributeModel.GetAttributeLabel(_iSummedAttribute));
        }

        if (_bScreenerParameter == true)
        {
          strResults += string.Format("Attribute {0} 'None Threshold' should be set as 'User Specified' within CBC/HB or Latent Class.\n", _attributeModel.AttributeCount + 1);
        }

        // Numbers the boundary thresholds after the attributes and the None threshold. Example:
        // with four attributes and screeners, the None threshold is attribute 5 and the boundary
        // thresholds are 6, 7 and so on.
        int iNumUserParamLevels = _attributeModel.AttributeCount + 1;

        if (_bScreenerParameter == true)
        {
          ++iNumUserParamLevels;
        }

        for(int i = 0; i < _attributeModel.AttributeCount; ++i)
        {
          if(RequiresExtraBYOParameter(i))
          {
            strResults += string.Format("Attribute {0} 'Boundary Threshold, Attribute {1}' should be set as 'User Specified' within CBC/HB or Latent Class.\n", iNumUserParamLevels++, i + 1);
          }
        }

        if (_iRespondentsWritten > 0 && _iExpandedTasksWritten > 0)
        {
          strResults += string.Format("\nThe file '{0}' was exported successfully with {1} respondents.\n", _strFile, _iRespondentsWritten);
        }
        else if (_iRespondentsWritten == 0)
        {
          strResults = "There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.";
        }
        else if (_iExpandedTasksWritten == 0)
        {
          strResults = "There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.";
        }
      }
      catch (Exception ex)
      {
        strResults = ex.Message;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Can run more than once: the writer is nulled after closing, so Dispose and the finalizer can
    /// both call this without closing it twice.
    /// </summary>
    public void Close()
    {
      if (_writer != null)
      {
        _writer.Close();
        _writer = null;
      }
    }

    /// <summary>
    /// Returns how many tasks AddRespondent will write for this respondent, the figure put in the
    /// header line, so each branch must agree with what the Write methods emit. An eligible BYO
    /// attribute with a chosen level adds one task, or its level count plus one when it needs a
    /// boundary threshold. Each screener concept adds one. A standard task adds one when a concept
    /// was chosen and none otherwise.
    /// </summary>
    private int ComputeNumExpandedTasks(Respondent resp)
    {
      int iNumExpandedTasks = 0;

      for (int i = 0; i < resp.TaskCount; ++i)
      {
        TaskType type = resp.Tasks[i].Type;

        if (type == TaskType.BYO)
        {
          for (int att = 0; att < _attributeModel.AttributeCount; ++att)
          {
            if (_attributeModel.GetAttributeCodingMethod(att) != AttributeCodingMethod.UserSpecified && att != _iSummedAttribute && _lstBYOExcludedAtts.Contains(att) == false && MissingAllLevels(resp.IncludedLevels, att) == false)
            {
              if (resp.Tasks[i][0, att] != 0.0) // 0.0 is unspecified
              {
                // Example: a five-level attribute needing a threshold adds 6 tasks, the choice
                // among its included levels plus 5 threshold tasks, one for each excluded or
                // included level.
                iNumExpandedTasks += (RequiresExtraBYOParameter(att) == true) ? (_attributeModel.GetAttributeLevelCount(att) + 1) : 1;
              }
            }
          }
        }
        else if (type == TaskType.Screener)
        {
          iNumExpandedTasks += resp.Tasks[i].NumConcepts;
        }
        else if (type == TaskType.Standard)
        { 
          int iNumResponses = resp.Tasks[i].Responses.Where(r => r == 1).Count();
          if (iNumResponses > 1)
          {
            // More than one chosen concept aborts the whole respondent through AddRespondent's
            // catch.
            throw new Exception("The task has more than one response.");
          }
          iNumExpandedTasks += iNumResponses;
        }
        else
        {
          throw new Exception("Unknown task type");
        }
      }

      int iNumAttributes = _attributeModel.AttributeCount;
      if (_iSummedAttribute != -1)
      {
        --iNumAttributes;
      }

      // Without a BYO task, or with every BYO attribute excluded, WriteMissingLevelTasks still
      // writes one threshold task per level of each eligible attribute; like that method, this
      // test does not check the BYO-exclusion list.
      if (resp.Tasks.Count(t => t.Type == TaskType.BYO) == 0 || _lstBYOExcludedAtts.Count == iNumAttributes)
      {
        for (int att = 0; att < _attributeModel.AttributeCount; ++att)
        {
          if (_attributeModel.GetAttributeCodingMethod(att) != AttributeCodingMethod.UserSpecified && att != _iSummedAttribute && MissingAllLevels(resp.IncludedLevels, att) == false)
          {
            iNumExpandedTasks += (RequiresExtraBYOParameter(att) == true) ? _attributeModel.GetAttributeLevelCount(att) : 0;
          }
        }
      }

      return iNumExpandedTasks;
    }

    /// <summary>
    /// Returns true when the respondent has none of the attribute's levels marked included.
    /// IncludedLevels is one flat array over all attributes' levels, so the attribute starts at the
    /// sum of the level counts before it; for level counts 3, 4 and 5, attribute 2 covers entries 7
    /// to 11. A preceding effects-coded attribute throws, and a user-specified attribute always
    /// counts as missing, which keeps it out of BYO and threshold tasks.
    /// </summary>
    private bool MissingAllLevels(bool[] abIncludedLevels, int att)
    {
      int iMissingLevelsToComeNextAttribute = 0;
      for (int i = 0; i < att; ++i)
      {
        AttributeCodingMethod method = _attributeModel.GetAttributeCodingMethod(i);
        switch (method)
        {
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.Quadratic:
          case AttributeCodingMethod.Spline:
          case AttributeCodingMethod.Piecewise:
          case AttributeCodingMethod.UserSpecified:
            iMissingLevelsToComeNextAttribute += _attributeModel.GetAttributeLevelCount(i);
            break;
          case AttributeCodingMethod.Effects:
            throw new Exception("This feature is not available.");

        }
      }

      if (_attributeModel.GetAttributeCodingMethod(att) == AttributeCodingMethod.UserSpecified)
      {
        return true;
      }

      for(int i = 0; i < _attributeModel.GetAttributeLevelCount(att); ++i)
      {
        if(abIncludedLevels[iMissingLevelsToComeNextAttribute + i] == true)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// True for an attribute that is not user-specified, is ranked more-is-better and had its worst
    /// levels omitted; each such attribute gets a boundary threshold column in every row, its own
    /// parameter and the extra threshold tasks.
    /// </summary>
    private bool RequiresExtraBYOParameter(int att)
    {
      return _attributeModel.GetAttributeCodingMethod(att) != AttributeCodingMethod.UserSpecified && _attributeModel.GetAttributeRankOrder(att) == AttributeRankOrder.MoreIsBetter && _lstOmissions[att] == OmittedLevelOption.WorstLevelsOmitted;
    }

    /// <summary>
    /// Splits the attribute's 0-based level indices into included and excluded, reading the same
    /// flat IncludedLevels layout as MissingAllLevels. Example: four levels flagged true, false,
    /// true, true give included 0, 2, 3 and excluded 1. Both lists are cleared first, so callers
    /// can reuse them across attributes.
    /// </summary>
    private void GetBYOIncludedLevels(bool[] abIncludedLevels, int att, ref List<double> lstIncluded, ref List<double> lstExcluded)
    {
      int iOffset = 0;
      for (int i = 0; i < att; ++i)
      {
        iOffset += _attributeModel.GetAttributeLevelCount(i);
      }

      lstIncluded.Clear();
      lstExcluded.Clear();
      for (int i = 0; i < _attributeModel.GetAttributeLevelCount(att); ++i)
      {
        if (abIncludedLevels[iOffset++] == true)
        {
          lstIncluded.Add(i);
        }
        else
        {
          lstExcluded.Add(i);
        }
      }
    }

    /// <summary>
    /// Expands the respondent's single-concept BYO task. Each eligible attribute with a chosen
    /// level becomes a choice task among its included levels, where every column except this
    /// attribute's and the summed attribute's is zero. For an attribute needing a boundary
    /// threshold, two-concept tasks follow that set each level against a threshold row: excluded
    /// levels lose to the threshold and included levels beat it.
    /// </summary>
    private void WriteBYOTask(Respondent resp, Task task)
    {
      List<double> lstIncludedLevels = new List<double>();
      List<double> lstExcludedLevels = new List<double>();
      // When this is null, the summed attribute column shows the BYO total unchanged for every
      // candidate level.
      double[][] adIncrementalSummedValues = resp.IncrementalLevelValues;

      int iNumAttributes = _attributeModel.AttributeCount;
      bool[] abApplyAtts = new bool[iNumAttributes];
      abApplyAtts.Initialize(true);
      // An attribute takes part only if it is not the summed attribute, is not user-specified, has
      // an included level and is not excluded from BYO; these are the same tests
      // ComputeNumExpandedTasks applies.
      if (_iSummedAttribute != -1)
      {
        abApplyAtts[_iSummedAttribute] = false;
      }
      for(int i = 0; i < iNumAttributes; ++i)
      {
        if(_attributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.UserSpecified)
        {
          abApplyAtts[i] = false;
        }
      }
      for(int i = 0; i < iNumAttributes; ++i)
      {
        if (MissingAllLevels(resp.IncludedLevels, i) == true)
        {
          abApplyAtts[i] = false;
        }
      }
      for(int i = 0; i < _lstBYOExcludedAtts.Count; ++i)
      {
        abApplyAtts[_lstBYOExcludedAtts[i]] = false;
      }

      for (int att = 0; att < iNumAttributes; ++att)
      {
        if (abApplyAtts[att] == true && task[0, att] != 0.0) // 0.0 is unspecified
        {
          // The summed column shows the BYO total as it would be with this attribute at the
          // candidate level: the chosen level's increment is taken out here and each candidate's
          // is added below. Example: total 500, chosen level with increment 100, candidate with
          // increment 20 gives 500 - 100 + 20 = 420, then times the rescale factor.
          double dSummedExcludedLevelsOffset = 0.0;
          if (_iSummedAttribute >= 0)
          {
            dSummedExcludedLevelsOffset = task[0, _iSummedAttribute];
            if (adIncrementalSummedValues != null)
            {
              // BYO values are 1-based; subtracting 0.9 before rounding turns value 3 into 2.1 and
              // so into index 2.
              dSummedExcludedLevelsOffset -= adIncrementalSummedValues[att][Convert.ToInt32(task[0, att] - 0.9)];
            }
          }

          if (RequiresExtraBYOParameter(att) == true)
          {
            GetBYOIncludedLevels(resp.IncludedLevels, att, ref lstIncludedLevels, ref lstExcludedLevels);
            //  NumConcepts Weight
            _writer.WriteLine("{0} 1", lstIncludedLevels.Count);

            // Holds the 1-based position of the chosen level among the included levels; it stays 0
            // if the chosen level is not one of them.
            int iSelection = 0;
            for(int i = 0; i < lstIncludedLevels.Count; ++i)
            {
              for(int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if(_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified)
                {
                  if(att2 == att)
                  {
                    _writer.Write(" {0}", Convert.ToInt32(lstIncludedLevels[i] + 1.1)); // BYO level value + 1
                  }
                  else if(att2 == _iSummedAttribute)
                  {
                    double dSummedLevelOffset = dSummedExcludedLevelsOffset;
                    if (adIncrementalSummedValues != null)
                    {
                      dSummedLevelOffset += adIncrementalSummedValues[att][Convert.ToInt32(lstIncludedLevels[i] + 0.1)];
                    }
                    dSummedLevelOffset *= _dSummedAttributeRescaleFactor;
                    _writer.Write(" {0}", dSummedLevelOffset);
                  }
                  else
                  {
                    _writer.Write(" 0");
                  }
                }
              }

              // The None threshold and boundary threshold columns are zero in these concept rows.
              if (_bScreenerParameter == true)
              {
                _writer.Write(" 0");
              }
              for (int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified && RequiresExtraBYOParameter(att2))
                {
                  _writer.Write(" 0");
                }
              }
              _writer.WriteLine();

              // Level indices are 0-based and BYO values 1-based, hence the +1 in this comparison.
              if (lstIncludedLevels[i] + 1 == task[0, att])
              {
                iSelection = i + 1;
              }
            }

            // Selection line: the chosen concept's position, then 99.
            _writer.WriteLine("{0} 99", iSelection);

            // One two-concept task per excluded level: the first row is zero except for this
            // attribute's boundary threshold column, the second holds the level, and '1 99'
            // records the threshold row as chosen.
            for(int i = 0; i < lstExcludedLevels.Count; ++i)
            {
              _writer.WriteLine("2 1");
              for(int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if(_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified)
                {
                  _writer.Write(" 0");
                }
              }

              if (_bScreenerParameter == true)
              {
                _writer.Write(" 0");
              }
              for (int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified && RequiresExtraBYOParameter(att2))
                {
                  if (att2 == att)
                  {
                    _writer.Write(" 1");
                  }
                  else
                  {
                    _writer.Write(" 0");
                  }
                }
              }
              _writer.WriteLine();

              for(int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if(_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified)
                {
                  if(att2 == att)
                  {
                    _writer.Write(" {0}", Convert.ToInt32(lstExcludedLevels[i] + 1.1)); // BYO level value + 1
                  }
                  else if (att2 == _iSummedAttribute)
                  {
                    double dSummedLevelOffset = dSummedExcludedLevelsOffset;
                    if (adIncrementalSummedValues != null)
                    {
                      dSummedLevelOffset += adIncrementalSummedValues[att][Convert.ToInt32(lstExcludedLevels[i] + 0.1)];
                    }
                    dSummedLevelOffset *= _dSummedAttributeRescaleFactor;
                    _writer.Write(" {0}", dSummedLevelOffset);
                  }
                  else
                  {
                    _writer.Write(" 0");
                  }
                }
              }

              if (_bScreenerParameter == true)
              {
                _writer.Write(" 0");
              }
              for (int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified && RequiresExtraBYOParameter(att2))
                {
                  _writer.Write(" 0");
                }
              }
              _writer.WriteLine();

              _writer.WriteLine("1 99");
            }

            // One two-concept task per included level with the same two rows, where '2 99' records
            // the level as chosen over the threshold.
            for(int i = 0; i < lstIncludedLevels.Count; ++i)
            {
              _writer.WriteLine("2 1");
              for(int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if(_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified)
                {
                  _writer.Write(" 0");
                }
              }
              if (_bScreenerParameter == true)
              {
                _writer.Write(" 0");
              }
              for (int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified && RequiresExtraBYOParameter(att2))
                {
                  if (att2 == att)
                  {
                    _writer.Write(" 1");
                  }
                  else
                  {
                    _writer.Write(" 0");
                  }
                }
              }
              _writer.WriteLine();

              for(int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if(_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified)
                {
                  if(att2 == att)
                  {
                    _writer.Write(" {0}", Convert.ToInt32(lstIncludedLevels[i] + 1.1)); // BYO level value + 1
                  }
                  else if (att2 == _iSummedAttribute)
                  {
                    double dSummedLevelOffset = dSummedExcludedLevelsOffset;
                    if (adIncrementalSummedValues != null)
                    {
                      dSummedLevelOffset += adIncrementalSummedValues[att][Convert.ToInt32(lstIncludedLevels[i] + 0.1)];
                    }
                    dSummedLevelOffset *= _dSummedAttributeRescaleFactor;
                    _writer.Write(" {0}", dSummedLevelOffset);
                  }
                  else
                  {
                    _writer.Write(" 0");
                  }
                }
              }
              if (_bScreenerParameter == true)
              {
                _writer.Write(" 0");
              }
              for (int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified && RequiresExtraBYOParameter(att2))
                {
                  _writer.Write(" 0");
                }
              }
              _writer.WriteLine();

              _writer.WriteLine("2 99");
            }
          }
          else
          {
            // An attribute without a boundary threshold gets only the choice task among its
            // included levels.
            GetBYOIncludedLevels(resp.IncludedLevels, att, ref lstIncludedLevels, ref lstExcludedLevels);
            _writer.WriteLine("{0} 1", lstIncludedLevels.Count);

            int iSelection = 0;
            for (int i = 0; i < lstIncludedLevels.Count; ++i)
            {
              for (int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified)
                {
                  if (att2 == att)
                  {
                    _writer.Write(" {0}", Convert.ToInt32(lstIncludedLevels[i] + 1.1)); // BYO level value + 1
                  }
                  else if (att2 == _iSummedAttribute)
                  {
                    double dSummedLevelOffset = dSummedExcludedLevelsOffset;
                    if (adIncrementalSummedValues != null)
                    {
                      dSummedLevelOffset += adIncrementalSummedValues[att][Convert.ToInt32(lstIncludedLevels[i] + 0.1)];
                    }
                    dSummedLevelOffset *= _dSummedAttributeRescaleFactor;
                    _writer.Write(" {0}", dSummedLevelOffset);
                  }
                  else
                  {
                    _writer.Write(" 0");
                  }
                }
              }
              if (_bScreenerParameter == true)
              {
                _writer.Write(" 0");
              }
              for (int att2 = 0; att2 < iNumAttributes; ++att2)
              {
                if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified && RequiresExtraBYOParameter(att2))
                {
                  _writer.Write(" 0");
                }
              }
              _writer.WriteLine();

              if (lstIncludedLevels[i] + 1 == task[0, att])
              {
                iSelection = i + 1;
              }
            }

            _writer.WriteLine("{0} 99", iSelection);
          }
        }
      }
    }

    /// <summary>
    /// Turns each screener concept into a two-concept task: the concept's own row against a row
    /// that is zero except for the None threshold column. A response of 1 selects the concept and
    /// any other response selects the threshold row.
    /// </summary>
    private void WriteScreenerTask(Respondent resp, Task task)
    {
      int iNumAttributes = _attributeModel.AttributeCount;
      for (int i = 0; i < task.NumConcepts; ++i)
      {
        _writer.WriteLine("2 1");
        for (int att = 0; att < iNumAttributes; ++att)
        {
          if (_attributeModel.GetAttributeCodingMethod(att) != AttributeCodingMethod.UserSpecified)
          {
            if (att == _iSummedAttribute)
            {
              _writer.Write(" {0}", task[i, att] * _dSummedAttributeRescaleFactor);
            }
            else
            {
              // Level values are stored as doubles and rounded to whole level numbers here; the
              // summed attribute above keeps its rescaled value.
              _writer.Write(" {0}", Convert.ToInt32(task[i, att] + 0.1));
            }
          }
        }
        // Written without checking the screener flag; AddRespondent sets that flag for any
        // respondent with a screener task before writing, so the row still matches the header's
        // parameter count.
        _writer.Write(" 0");
        for (int att = 0; att < iNumAttributes; ++att)
        {
          if (RequiresExtraBYOParameter(att) == true)
          {
            _writer.Write(" 0");
          }
        }
        _writer.WriteLine();

        for (int att = 0; att < iNumAttributes; ++att)
        {
          if (_attributeModel.GetAttributeCodingMethod(att) != AttributeCodingMethod.UserSpecified)
          {
            _writer.Write(" 0");
          }
        }
        _writer.Write(" 1");
        for (int att = 0; att < iNumAttributes; ++att)
        {
          if (RequiresExtraBYOParameter(att) == true)
          {
            _writer.Write(" 0");
          }
        }
        _writer.WriteLine();
        _writer.WriteLine("{0} 99", task.Responses[i] == 1.0 ? 1 : 2);
      }
    }

    private void WriteStandardTask(Respondent resp, Task task)
    {
      // A standard task may have at most one chosen concept. With none, the task is not written,
      // matching ComputeNumExpandedTasks, which counts the task as zero.
      if (task.Responses.Where(r => r == 1).Count() > 1)
      {
        throw new Exception("The task has more than one response.");
      }
      if (task.Responses.Where(r => r == 1).Count() == 0)
      {
        return;
      }

      // One choice task holding every concept: the concept-count line, one row per concept with
      // rescaled summed values and rounded levels, zeros in the extra parameter columns, then the
      // chosen concept's 1-based position.
      _writer.WriteLine("{0} 1", task.NumConcepts);

      for (int i = 0; i < task.NumConcepts; ++i)
      {
        for (int att = 0; att < _attributeModel.AttributeCount; ++att)
        {
          if (_attributeModel.GetAttributeCodingMethod(att) != AttributeCodingMethod.UserSpecified)
          {
            if (att == _iSummedAttribute)
            {
              _writer.Write(" {0}", task[i, att] * _dSummedAttributeRescaleFactor);
            }
            else
            {
              _writer.Write(" {0}", Convert.ToInt32(task[i, att] + 0.1));
            }
          }
        }
        if (_bScreenerParameter == true)
        {
          _writer.Write(" 0");
        }
        for (int att = 0; att < _attributeModel.AttributeCount; ++att)
        {
          if (RequiresExtraBYOParameter(att) == true)
          {
            _writer.Write(" 0");
          }
        }
        _writer.WriteLine();
      }
      _writer.WriteLine("{0} 99", task.Responses.IndexOf(r => r == 1) + 1);
    }

    /// <summary>
    /// Writes only the boundary threshold tasks, one per level, for each eligible attribute needing
    /// a threshold, for respondents with no BYO task or with every attribute excluded from BYO. The
    /// rows are built as in WriteBYOTask, but the summed attribute column stays zero and attributes
    /// on the BYO-exclusion list are not skipped.
    /// </summary>
    private void WriteMissingLevelTasks(Respondent resp)
    {
      List<double> lstIncludedLevels = new List<double>();
      List<double> lstExcludedLevels = new List<double>();

      int iNumAttributes = _attributeModel.AttributeCount;
      bool[] abApplyAtts = new bool[iNumAttributes];
      abApplyAtts.Initialize(true);
      if (_iSummedAttribute != -1)
      {
        abApplyAtts[_iSummedAttribute] = false;
      }
      for(int i = 0; i < iNumAttributes; ++i)
      {
        if(_attributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.UserSpecified)
        {
          abApplyAtts[i] = false;
        }
      }
      for(int i = 0; i < iNumAttributes; ++i)
      {
        if(MissingAllLevels(resp.IncludedLevels, i) == true)
        {
          abApplyAtts[i] = false;
        }
      }

      for (int att = 0; att < iNumAttributes; ++att)
      {
        if (abApplyAtts[att] == true && RequiresExtraBYOParameter(att) == true)
        {
          GetBYOIncludedLevels(resp.IncludedLevels, att, ref lstIncludedLevels, ref lstExcludedLevels);

          // Excluded levels: the threshold row is recorded as chosen with '1 99'.
          for (int i = 0; i < lstExcludedLevels.Count; ++i)
          {
            _writer.WriteLine("2 1");
            for (int att2 = 0; att2 < iNumAttributes; ++att2)
            {
              if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified)
              {
                _writer.Write(" 0");
              }
            }
            if (_bScreenerParameter == true)
            {
              _writer.Write(" 0");
            }
            for (int att2 = 0; att2 < iNumAttributes; ++att2)
            {
              if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified && RequiresExtraBYOParameter(att2))
              {
                if (att2 == att)
                {
                  _writer.Write(" 1");
                }
                else
                {
                  _writer.Write(" 0");
                }
              }
            }
            _writer.WriteLine();

            for (int att2 = 0; att2 < iNumAttributes; ++att2)
            {
              if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified)
              {
                if (att2 == att)
                {
                  _writer.Write(" {0}", Convert.ToInt32(lstExcludedLevels[i] + 1.1)); // BYO level value + 1
                }
                else
                {
                  _writer.Write(" 0");
                }
              }
            }
            if (_bScreenerParameter == true)
            {
              _writer.Write(" 0");
            }
            for (int att2 = 0; att2 < iNumAttributes; ++att2)
            {
              if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified && RequiresExtraBYOParameter(att2))
              {
                _writer.Write(" 0");
              }
            }
            _writer.WriteLine();

            _writer.WriteLine("1 99");
          }

          // Included levels: the level row is recorded as chosen with '2 99'.
          for (int i = 0; i < lstIncludedLevels.Count; ++i)
          {
            _writer.WriteLine("2 1");
            for (int att2 = 0; att2 < iNumAttributes; ++att2)
            {
              if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified)
              {
                _writer.Write(" 0");
              }
            }
            if (_bScreenerParameter == true)
            {
              _writer.Write(" 0");
            }
            for (int att2 = 0; att2 < iNumAttributes; ++att2)
            {
              if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified && RequiresExtraBYOParameter(att2))
              {
                if (att2 == att)
                {
                  _writer.Write(" 1");
                }
                else
                {
                  _writer.Write(" 0");
                }
              }
            }
            _writer.WriteLine();

            for (int att2 = 0; att2 < iNumAttributes; ++att2)
            {
              if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified)
              {
                if (att2 == att)
                {
                  _writer.Write(" {0}", Convert.ToInt32(lstIncludedLevels[i] + 1.1)); // BYO level value + 1
                }
                else
                {
                  _writer.Write(" 0");
                }
              }
            }
            if (_bScreenerParameter == true)
            {
              _writer.Write(" 0");
            }
            for (int att2 = 0; att2 < iNumAttributes; ++att2)
            {
              if (_attributeModel.GetAttributeCodingMethod(att2) != AttributeCodingMethod.UserSpecified && RequiresExtraBYOParameter(att2))
              {
                _writer.Write(" 0");
              }
            }
            _writer.WriteLine();

            _writer.WriteLine("2 99");
          }
        }
      }
    }

    #region IDisposable Members

    /// <summary>
    /// Closes the choice file; the attribute file is opened and closed entirely inside
    /// WriteAttributeFile.
    /// </summary>
    public void Dispose()
    {
      Close();
    }
    
    #endregion

    /// <summary>
    /// Path of the choice file; WriteAttributeFile derives the .att path from it and GetReport
    /// names it in the status line.
    /// </summary>
    private string _strFile = string.Empty;
    /// <summary>
    /// Null once Close has run.
    /// </summary>
    private StreamWriter _writer;
    private IAttributeModel _attributeModel;
    /// <summary>
    /// One entry per attribute, read by RequiresExtraBYOParameter.
    /// </summary>
    private List<OmittedLevelOption> _lstOmissions = new List<OmittedLevelOption>();
    /// <summary>
    /// Adds the None Threshold column and parameter; AddRespondent can turn it on but nothing turns
    /// it off.
    /// </summary>
    private bool _bScreenerParameter;
    /// <summary>
    /// Attribute indices left out of BYO expansion.
    /// </summary>
    private List<int> _lstBYOExcludedAtts;
    /// <summary>
    /// -1 means no attribute is summed.
    /// </summary>
    private int _iSummedAttribute = -1;
    /// <summary>
    /// Seeded with the int extremes so the first value seen replaces each; they keep those values
    /// if no task is written.
    /// </summary>
    private double _dSummedAttributeMin = int.MaxValue;
    private double _dSummedAttributeMax = int.MinValue;
    private double _dSummedAttributeRescaleFactor = 1.0;
    /// <summary>
    /// Once set, every later respondent gets a generated numeric ID.
    /// </summary>
    private bool _bAlphaNumericIDs;

    private int _iExpandedTasksWritten;
    private int _iRespondentsWritten;
    /// <summary>
    /// IDs already written, so that generated IDs skip numbers a respondent already uses.
    /// </summary>
    private readonly HashSet<string> _writtenIDs = new HashSet<string>();
  }
}
