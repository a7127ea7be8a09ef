/*
 * Writes a temporary build file for ACA utility estimation and gathers each included respondent's
 * calibration data. Build is the single entry point: it stores the exercise and model, opens an
 * AcaBuildFileWriter configured for HB or OLS with a binary settings block, then reads respondent
 * records from the project. Each record is checked by RespHasValidData; valid ones go to the
 * writer and have their calibration concepts cached in CalibDesigns and CalibAnswers. A text
 * summary is collected in BuildReport, and skipped respondents add warnings. On any failure the
 * temporary file is deleted and the exception rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Analysis.Build.Aca.Legacy;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MemoryFile;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes;

internal class AcaBuildAdapter
{
  AnalysisType _analysisType;
  AcaExercise _acaExercise;
  AcaExerciseAnalysisModel _analysisModel;
  StringBuilder _buildReport;
  /// <summary>
  /// Receives one message per skipped respondent; these are also listed in the exception when
  /// nobody is included.
  /// </summary>
  readonly List<string> _warnings = new();

  public AcaBuildAdapter()
  {
  }
  public string BuildReport => _buildReport.ToString();
  /// <summary>
  /// True once any respondent has been rejected by RespHasValidData.
  /// </summary>
  public bool HasWarningsOrErrors => _warnings?.Any() ?? false;
  public string BuildFile { get; private set; }
  public Dictionary<long, int[]> CalibDesigns { get; private set; }
  public Dictionary<long, int[]> CalibAnswers { get; private set; }

  public void Build(AnalysisType analysisType, AcaExercise acaExercise, IConjointAnalysisModel analysisModel, ILighthouseProject lighthouseProject, IProgress<ProgressUpdate> progress)
  {
    try
    {
      _analysisType = analysisType;
      _acaExercise = acaExercise;
      _analysisModel = (AcaExerciseAnalysisModel)analysisModel;

      // Fresh dictionaries per Build, so results from a previous call are discarded.
      CalibDesigns = new Dictionary<long, int[]>();
      CalibAnswers = new Dictionary<long, int[]>();
      _buildReport = new StringBuilder();
      _buildReport.Append("** Data Summary **");


      progress?.Report(double.NaN, "Preparing data...");

      BuildFile = Path.GetTempFileName();

      // HB uses effects coding and OLS uses dummy coding with the last level omitted; the boolean
      // argument is true only for HB, and the anchor count comes from the exercise's parameter
      // template.
      using var abfw = new AcaBuildFileWriter(
        BuildFile,
        _acaExercise.GetAttributeTable(),
        _analysisType == AnalysisType.AcaHb ? VariableCodingMethod.CategoricalEffects : VariableCodingMethod.CategoricalDummyLastOmitted,
        _analysisType == AnalysisType.AcaHb,
        1,
        _acaExercise.ACAParTemplate.Anchors.Count,
        0.2,
        GetEngineSettings()
      );

      bool foundValidRespondent = false;
      foreach (var respondentRecord in GetRespondents(progress, lighthouseProject))
      {
        if (RespHasValidData(lighthouseProject, respondentRecord))
        {
          progress?.Report(double.NaN, $"Preparing respondent {respondentRecord.RespondentNumberingValueInt64}...");
          abfw.AddRespondent(respondentRecord.ToAcaRespondent(lighthouseProject, _acaExercise), 1);
          CacheCalibrationConcepts(respondentRecord);
          foundValidRespondent = true;
        }
      }

      // EndBuild must run before the included count is available; the writer is disposed at the
      // end of the try block.
      abfw.EndBuild(out int numIncluded, out _);
      if (!foundValidRespondent)
      {
        // The message lists every collected warning so the user can see why each respondent was
        // dropped.
        throw new Exception("No respondents were included:\n" + string.Join("\n", _warnings) + "\nPlease check your settings and/or data file.");
      }

      _buildReport.Append($"\r\nNumber of respondents included = {numIncluded}");

      if (_analysisType == AnalysisType.AcaHb)
      {
        _buildReport.Append("\r\nFitting " + _analysisModel.HbSettings.FitModel.ToDescription());
        int[] atts = _analysisModel.HbSettings.GetConstrainedAtts(_acaExercise.AttManager).ToArray();
        if (atts.Length != 0)
        {
          _buildReport.Append("\r\nRespondents are constrained according to their ACA ratings (within attribute constraints) for attributes ");
          for (int i = 0; i < atts.Length; i++)
          {
            if (i > 0)
            {
              _buildReport.Append(", ");
            }

            // Attribute indices are zero-based internally and shown one-based, so constrained
            // attributes [0, 2] appear as "1, 3".
            _buildReport.Append(atts[i] + 1);
          }
        }
        else
        {
          _buildReport.Append("\r\nRespondents are not constrained according to their ACA ratings (within attribute constraints)");
        }

        if (_analysisModel.UseImpsAsConstraints)
        {
          _buildReport.Append("\r\nRespondents are constrained according to their ACA importances (across attribute constraints)");
        }
        else
        {
          _buildReport.Append("\r\nRespondents are not constrained according to their ACA importances (across attribute constraints)");
        }

        if (_analysisModel.CalibrateUtilities)
        {
          _buildReport.Append("\r\nThe model will be calibrated using the Calibration Concepts.");
        }
        else
        {
          _buildReport.Append("\r\nThe model will not be calibrated using the Calibration Concepts.");
        }
      }
    }
    catch
    {
      // BuildFile is null if the failure happened before the temp file was created; File.Exists
      // then returns false and nothing is deleted.
      if (File.Exists(BuildFile))
      {
        try
        {
          File.Delete(BuildFile);
        }
        catch
        {
        }
      }

      // Cleanup errors are swallowed so the original exception is the one rethrown.
      throw;
    }
  }

  byte[] GetEngineSettings() =>
    _analysisType == AnalysisType.AcaHb ? CompileHbEngineSettings() : CompileOlsEngineSettings();

  IEnumerable<RespondentRecord> GetRespondents(IProgress<ProgressUpdate> progress, ILighthouseProject lighthouseProject)
  {
    progress?.Report(double.NaN, "Retrieving respondent data from database");

    // Importance variables are numbered per attribute from 1, after sys_RespNum.
    var variables = new List<string> { "sys_RespNum" };
    for (var i = 0; i < _acaExercise.AttManager.Count; i++)
    {
      variables.Add(QuestionType.AcaImportance.GetQuestionPrefix(_acaExercise.Name) + (i + 1));
    }

    var questions = new List<string>();
    for (var i = 0; i < _acaExercise.AttManager.Count; i++)
    {
      for (var j = 0; j < _acaExercise.AttManager[i].Count; j++)
      {
        // One rating question per attribute level, named attribute then level, both one-based: two
        // attributes with 3 and 2 levels give suffixes 1_1, 1_2, 1_3, 2_1, 2_2.
        questions.Add(QuestionType.AcaRating.GetQuestionPrefix(_acaExercise.Name) + (i + 1) + "_" + (j + 1));
      }
    }

    for (var i = 0; i < _acaExercise.GetNumQuestions(QuestionType.AcaPair); i++)
    {
      questions.Add(QuestionType.AcaPair.GetQuestionPrefix(_acaExercise.Name) + (i + 1));
    }

    for (var i = 0; i < _acaExercise.GetNumQuestions(QuestionType.AcaCalibration); i++)
    {
      questions.Add(QuestionType.AcaCalibration.GetQuestionPrefix(_acaExercise.Name) + (i + 1));
    }

    // Numbering method, numbering variable and filters from the model decide which respondents are
    // returned and what identifies them.
    return ZaldeVia.Classes.AnalysisHelpers.GetDataTable(
      progress,
      _analysisModel.RespondentNumberingMethod,
      _analysisModel.RespondentNumberingVariable,
      variables,
      questions,
      _analysisModel.RespondentFilters,
      lighthouseProject,
      null,
      false
    );
  }
  bool RespHasValidData(ILighthouseProject lighthouseProject, RespondentRecord respondentRecord)
  {
    string respRespNumStr = $"Respondent '{respondentRecord.RespondentNumberingValueInt64}' was not included in the analysis because";

    // Both supported types require every attribute importance to be present; the first missing one
    // rejects the respondent.
    if (_analysisType is AnalysisType.AcaHb or AnalysisType.AcaOls)
    {
      var numAtts = _acaExercise.AttManager.Count;
      for (var j = 0; j < numAtts; j++)
      {
        var varName = QuestionType.AcaImportance.GetQuestionPrefix(_acaExercise.Name) + (j + 1);
        if (respondentRecord.IsEmpty(varName))
        {
          _buildReport.Append($"\r\n{respRespNumStr} of incomplete importances.");
          _warnings.Add($"{respRespNumStr} of incomplete importances.");
          return false;
        }
      }
    }

    if (_analysisType == AnalysisType.AcaHb)
    {
      var pairedVarNames = new List<string>();
      var numPairs = _acaExercise.GetNumQuestions(QuestionType.AcaPair);
      var pairPrefix = QuestionType.AcaPair.GetQuestionPrefix(_acaExercise.Name);
      for (var i = 0; i < numPairs; i++)
      {
        var pairedVarName = $"{pairPrefix}{i + 1}";
        // Pair variables absent from the project schema are skipped rather than treated as empty.
        if (lighthouseProject.DataManager.Schema.Columns.Contains(pairedVarName))
        {
          if (respondentRecord.NotEmpty(pairedVarName))
          {
            pairedVarNames.Add(pairedVarName);
          }
        }
      }

      // HB needs at least one answered pair question; OLS does not check pairs.
      if (pairedVarNames.Count == 0)
      {
        _buildReport.Append($"\r\n{respRespNumStr} no pairs responses exist.");
        _warnings.Add($"{respRespNumStr} no pairs responses exist.");
        return false;
      }

      if (_analysisModel.CalibrateUtilities)
      {
        // Exactly three calibration variables, numbered 1 to 3, must be answered when calibration
        // is enabled, regardless of how many the exercise defines.
        for (var i = 1; i <= 3; i++)
        {
          var calibrationVariableName = QuestionType.AcaCalibration.GetQuestionPrefix(_acaExercise.Name) + i;
          if (respondentRecord.IsEmpty(calibrationVariableName))
          {
            _buildReport.Append($"\r\n{respRespNumStr} of incomplete calibration concepts.");
            _warnings.Add($"{respRespNumStr} of incomplete calibration concepts.");
            return false;
          }
        }
      }
    }

    return true;
  }

  void CacheCalibrationConcepts(RespondentRecord respondentRecord)
  {
    // HB caches calibration data only when calibration is enabled; OLS always caches it, and other
    // types throw.
    var cache = _analysisType switch
    {
      AnalysisType.AcaHb => _analysisModel.CalibrateUtilities,
      AnalysisType.AcaOls => true,
      _ => throw new NotSupportedException()
    };

    if (cache)
    {
      var numcci = _acaExercise.GetNumQuestions(QuestionType.AcaCalibration);
      var cci = new List<int>();
      var answers = new List<int>();

      for (var i = 0; i < numcci; i++)
      {
        var calVarName = $"{QuestionType.AcaCalibration.GetQuestionPrefix(_acaExercise.Name)}{i + 1}";
        if (respondentRecord.NotEmpty(calVarName))
        {
          // Each answer is comma-separated: the first field is the answer and the rest are
          // one-based item numbers, so "75,2,5,9" adds answer 75 and design entries 1, 4, 8.
          var fields = respondentRecord.GetString(calVarName).Split(',');
          for (var j = 1; j < fields.Length; j++)
          {
            cci.Add(Convert.ToInt32(fields[j]) - 1);
          }

          answers.Add(Convert.ToInt32(fields[0]));
        }
      }

      // Designs of all answered concepts are concatenated into one flat array per respondent;
      // Dictionary.Add throws if two respondents share a numbering value.
      CalibDesigns.Add(respondentRecord.RespondentNumberingValueInt64, cci.ToArray());
      CalibAnswers.Add(respondentRecord.RespondentNumberingValueInt64, answers.ToArray());
    }
  }

  /// <summary>
  /// Settings are written as a fixed sequence of values, so the reader depends on this exact order
  /// and these types.
  /// </summary>
  byte[] CompileHbEngineSettings()
  {
    var hbSettings = _analysisModel.HbSettings;
    var engineSettings = new MemoryFile();
    engineSettings.Write(4059165169u);
    engineSettings.Write(197121);
    engineSettings.Write("Valletec Software ACA/HB");
    engineSettings.Write(0); // reserved
    engineSettings.Write(hbSettings.NumBurnInIters);
    engineSettings.Write(hbSettings.NumDraws);
    engineSettings.Write(1); // FIXED: Degree
    engineSettings.Write(0); // NumPairedHoldouts
    // The fit model is encoded as a short: 0 for pairs-only fitting, 1 for every other fit model.
    if (hbSettings.FitModel == EAcaHbFitModel.Enum.PAIRS)
    {
      engineSettings.Write((short)0);
    }
    else
    {
      engineSettings.Write((short)1);
    }

    engineSettings.Write(false); // UseLikelihoodFit
    var constraintAtts = hbSettings.GetConstrainedAtts(_acaExercise.AttManager).ToArray();
    // The constrained attribute list is length-prefixed: the count, followed by each zero-based
    // attribute index.
    engineSettings.Write(constraintAtts.Length);
    for (var i = 0; i < constraintAtts.Length; i++)
    {
      engineSettings.Write(constraintAtts[i]);
    }

    engineSettings.Write(hbSettings.RandomStartingSeed); // RandSeed
    engineSettings.Write(false); // Blended
    engineSettings.Write(false); // TotalSumConstraint
    engineSettings.Write(false); // Priors
    engineSettings.Write(false); // Quant
    engineSettings.Write(false); // Qual
    engineSettings.Write(false); // QuantScale
    engineSettings.Write(false); // QualScale
    engineSettings.Write(false);
    engineSettings.Write((short)0); // QuantQualCombo
    engineSettings.Write(0.0); // QualityControlThreshold
    engineSettings.Write((short)1); // MaxUtilCorr;
    return engineSettings.BufferContents;
  }
  /// <summary>
  /// The OLS settings block is fixed apart from its header values: importances off, calibration
  /// type 0 and a zero quality threshold.
  /// </summary>
  byte[] CompileOlsEngineSettings()
  {
    var engineSettings = new MemoryFile();
    engineSettings.Write(4042322160u);
    engineSettings.Write(196608);
    engineSettings.Write("Valletec Software ACA OLS");
    engineSettings.Write(false); // UseImportances
    engineSettings.Write((short)0); // CalibrationType
    engineSettings.Write(0.0); // QualityControlThreshold
    return engineSettings.BufferContents;
  }
}
