using Newtonsoft.Json;
using BRASATEC.Analysis.Build.Acbc.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Acbc;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Acbc.LegacyCho;
using BRASATEC.Files.Writers.Acbc.LegacyData;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using AcbcEstimationMethod = BRASATEC.Analysis.Build.Acbc.Abstractions.AcbcEstimationMethod;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.ZaldeVia.Classes
{
  public class AcbcBuild
  {
    private const int ByoDesignId = 0;
    private readonly ILighthouseProject _lighthouseProject;
    private readonly string _baseName;
    private AnalysisType _analysisType;
    private AcbcExercise _exercise;
    private AcbcExerciseAnalysisModel _analysisModel;
    private AcbcRespRecHelper _respondentRecHelper;
    private HBCovariateHelper _hbCovariateHelper;
    private StringBuilder _buildReport;
    private int _attributeCount; // Just used as a reference to limit work.
    private bool _exportCalibrations;
    private AcbcBuildFileWriter _buildFileWriter;
    private AcbcLegacyChoiceFileWriter _legacyChoiceFileWriter;
    private AcbcDataFileWriter _dataFileWriter;
    private StreamWriter _calibrationStreamWriter;
    private List<double[]> _cachedDesigns;
    private List<int> _designsRejectedByRules;
    private List<int> _respAttIdxs; // Maps the location in the CHO level list to the attribute index.  Since not every respondent necessarily sees every attribute, we need a mapping for each respondent.  A -1 indicates that the attribute was not seen by the respondent.
    private int _includedRespondentCount;
    private int _variableCount;
    private bool _isDataFormatV2;

    public string BuildFile { get; private set; }

    public string CalibFile { get; private set; }

    public string BuildReport => _buildReport.ToString();

    public bool HasWarningsOrErrors => BuildReport.Contains("warning", StringComparison.InvariantCultureIgnoreCase);

    public int NumRespsIncluded => _includedRespondentCount;

    public int NumVariables => _variableCount;

    public int NumCovariates => _analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.NumCodedCovariates;

    private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarpointSpreadWrapper _spreadResults;

    public AcbcBuild(ILighthouseProject lighthouseProject, string baseName)
    {
      _lighthouseProject = lighthouseProject;
      _baseName = baseName;
    }

    /// <summary>Builds the ACBC analysis files, using the settings from the specified Analysis Model and the ACBC exercise data designated in the specified IDS file.</summary>
    public void Build(AnalysisType analysisType, IExercise exercise, IConjointAnalysisModel analysisModel, RespondentRecordList respondentRecordList, IProgress<BRASATEC.Shared.Progress.Abstractions.ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
    {
      progress?.Report(new ProgressUpdate(0d, "Preparing respondent data...", null));
      _analysisType = analysisType;
      _exercise = (AcbcExercise)exercise;
      _analysisModel = (AcbcExerciseAnalysisModel)analysisModel;
      _respondentRecHelper = new AcbcRespRecHelper { ExerciseName = _exercise.Name };

      // Build the file paths
      AcbcEstimationMethod estimationMethod = analysisType == AnalysisType.AcbcMonotoneRegression ? AcbcEstimationMethod.MonotoneRegression : AcbcEstimationMethod.HierarchicalBayes;

      // Make sure there are no interactions involving Piecewise price.  Not implemented at the moment.
      bool isPriceAttPiecewise = false;
      var priceAttListIdx = -1;
      if (_analysisModel.AnalysisAttributeListManager.UseInteractions)
      {
        for (var i = 0; !isPriceAttPiecewise && i < _analysisModel.AnalysisAttributeListManager.AttributeList.Count; i++)
        {
          if (_exercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.SummedPrice && _analysisModel.AnalysisAttributeListManager.AttributeList[i].Coding == AttributeCodingMethod.Piecewise)
          {
            isPriceAttPiecewise = true;
            priceAttListIdx = i;
          }
        }
        if (isPriceAttPiecewise)
        {
          for (var i = 0; i < _analysisModel.AnalysisAttributeListManager.Interactions.Count; i++)
          {
            (var lRefIdx, var rRefIdx) = _analysisModel.AnalysisAttributeListManager.Interactions[i];
            if (lRefIdx == priceAttListIdx || rRefIdx == priceAttListIdx)
              throw new Exception("Interactions involving Piecewise Summed Price not allowed.");
          }
        }
      }

      // Check if covariates need to be recoded before populating the file paths
      switch (_analysisType)
      {
        case AnalysisType.AcbcHb:
          {
            var covariateMetadata = _analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo;
            if (covariateMetadata.XmlType == AlphaMatrixType.Covariates && covariateMetadata.NumIncludedCovariates > 0)
            {
              _hbCovariateHelper = new HBCovariateHelper(covariateMetadata, _lighthouseProject);
              _hbCovariateHelper.RecodeIncludedCovariates();
            }
          }
          // Included covariates, populate the file path with our temp file.  HB will handle deleting them afterwards
          BuildFile = Path.GetTempFileName();
          break;

        case AnalysisType.AcbcMonotoneRegression:
          BuildFile = Path.GetTempFileName();
          break;

        case AnalysisType.AcbcChoiceFile:
          // No covariates, we can use the passed in path
          BuildFile = $"{_baseName}.cho";
          break;

        default:
          throw new NotSupportedException();
      }

      // Validate that we have the required fields
      var systemAttsKey = _respondentRecHelper.GetSysAttsKey();
      if (!_lighthouseProject.DataManager.Schema.Columns.Contains(systemAttsKey))
        throw new Exception($"The column {systemAttsKey} does not exist in the data table.  It is a required column.");

      // Attribute count in the respondent record is what was saved from the exercise, so we want to keep it altogether separate from the attribute list count.
      _buildReport = new StringBuilder();
      _buildReport.AppendLine("** Data Summary **");
      _buildReport.AppendLine();
      _attributeCount = _analysisModel.AnalysisAttributeListManager.AttributeList.Count;
      _exportCalibrations = _analysisType.IsOneOf(new[] { AnalysisType.AcbcHb, AnalysisType.AcbcMonotoneRegression }) && _exercise.DesignParams.NumCalibs > 0;

      var attributeModel = GetAttributeModel();
      var omittedLevelOptions = GetOmittedLevelOptions(respondentRecordList);
      var summedPriceAttIdx = GetSummedPriceAttIdx();
      var lAttsExcludedFromByo = _analysisModel.AttributesExcludedFromByo;
      var randomWeightFactor = 0d;
      if (_analysisType == AnalysisType.AcbcHb || _analysisType == AnalysisType.AcbcMonotoneRegression)
        randomWeightFactor = 1d;
      var hasIncludedScreeners = false;
      var hasIncludedByoSeen = false;
      var hasIncludedTournaments = false;
      var otterEnabledByUser = false;
      if (_analysisModel.IncludeScreener)
      {
        hasIncludedScreeners = respondentRecordList.Any(HasIncludedScreenerData);
      }
      if (analysisType == AnalysisType.AcbcHb && _analysisModel.HbSettings.OttersMethod.Value)
      {
        // First make sure Otters is appropriate - all three section types must have been included:
        if (_analysisModel.IncludeByo)
          hasIncludedByoSeen = respondentRecordList.Any(HasIncludedByoData);
        if (_analysisModel.IncludeTournament)
          hasIncludedTournaments = respondentRecordList.Any(HasIncludedTournamentData);
        if (!hasIncludedScreeners || !hasIncludedByoSeen || !hasIncludedTournaments)
        {
          // Otter's not appropriate to use for this setup.
          var question = "All three sections (BYO, Screener, and Choice Task Tournament) must be included in order to use Otter's Method.  Would you like to continue with Otter's Method disabled?";
          var sAns = ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(question, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question, null);
          if (sAns == UserInteractionResult.Yes)
          {
            _analysisModel.HbSettings.OttersMethod.Value = false;
            otterEnabledByUser = true;
          }
          else
            throw new IgnoredException(@"Estimation Canceled");
        }
      }
      var hbSettings = analysisType == AnalysisType.AcbcHb ? GetAcbcHbEngineSettings() : null;
      if (otterEnabledByUser)
      {
        _analysisModel.HbSettings.OttersMethod.Value = true;
      }
      switch (analysisType)
      {
        case AnalysisType.AcbcHb:
        case AnalysisType.AcbcMonotoneRegression:
          _buildFileWriter = new AcbcBuildFileWriter(BuildFile, attributeModel, omittedLevelOptions, summedPriceAttIdx, lAttsExcludedFromByo, randomWeightFactor, hasIncludedScreeners, estimationMethod, hbSettings);
          break;

        case AnalysisType.AcbcChoiceFile:
          _legacyChoiceFileWriter = new AcbcLegacyChoiceFileWriter(BuildFile, attributeModel, omittedLevelOptions, summedPriceAttIdx, _analysisModel.SummedPriceRescale, lAttsExcludedFromByo, randomWeightFactor, hasIncludedScreeners);
          // Also need to write out the BYO info to a .acho file.
          _dataFileWriter = new AcbcDataFileWriter(Path.ChangeExtension(BuildFile, ".acho"), attributeModel, omittedLevelOptions, summedPriceAttIdx);
          break;

        default:
          throw new NotSupportedException();
      }

      var hasIncludedData = false;
      try
      {
        if (_exportCalibrations)
        {
          CalibFile = Path.GetTempFileName();
          _calibrationStreamWriter = new StreamWriter(CalibFile, false, Encoding.UTF8);
        }

        var respondentsWithError = new List<string>();
        for (var s = 0; s < respondentRecordList.Count; s++)
        {
          progress?.Report(s + 1, 0, respondentRecordList.Count, $"Processing Respondent {s + 1} of {respondentRecordList.Count}...");
          var respondentRecord = respondentRecordList[s];
          if (RespHasValidData(respondentRecord, true))
          {
            CacheDesign(respondentRecord);
            PrepRespondent(respondentRecord, out var priors, out var includedLevels, out var demographics); // Priors get populated in here
            var acbcRespondent = new AcbcRespondent { ID = $"{respondentRecord.RespondentNumberingValueInt64}", Demographics = demographics, Priors = priors, IncludedLevels = includedLevels.ToArray(), Weight = 1 };
            PrepByo(respondentRecord, ref acbcRespondent);
            PrepScreener(respondentRecord, ref acbcRespondent);
            PrepTournament(respondentRecord, ref acbcRespondent);
            var exceptionMessage = (string)null;
            switch (analysisType)
            {
              case AnalysisType.AcbcChoiceFile:
                if (_legacyChoiceFileWriter.AddRespondent(acbcRespondent, ref exceptionMessage))
                  hasIncludedData = true;
                else
                  respondentsWithError.Add($"Respondent {acbcRespondent.ID} - {exceptionMessage}");
                _dataFileWriter.AddRespondent(acbcRespondent, out exceptionMessage);
                break;

              case AnalysisType.AcbcHb:
              case AnalysisType.AcbcMonotoneRegression:
                if (_buildFileWriter.AddRespondent(acbcRespondent, out exceptionMessage))
                  hasIncludedData = true;
                else
                  respondentsWithError.Add($"Respondent {acbcRespondent.ID} - {exceptionMessage}");
                break;
            }

            ExportCalibs(respondentRecord);
          }
        }
        // If any respondents combined had an error, add what we have to the report
        if (respondentsWithError.Any())
        {
          _buildReport.AppendLine("Warning: The following respondents will not be included in the analysis run:");
          foreach (var errorString in respondentsWithError)
            _buildReport.AppendLine(errorString);
        }

        if (!hasIncludedData)
        {
          if (!string.IsNullOrWhiteSpace(_buildReport.ToString()))
            throw new Exception($"No respondents were included for the following reasons:\n\n{_buildReport}");
          else
            throw new Exception("No respondents were included. Please check your settings and/or data table.");
        }
      }
      finally
      {
        EndBuild(progress, cancellationToken);

        if (_exportCalibrations)
          _calibrationStreamWriter?.Close();
      }
    }

    /// <summary>Pull the attribute and level names and build the necessary models that will be sent to the builder.</summary>
    private IAttributeModel GetAttributeModel()
    {
      var attributeModel = new AttributeModel();
      var attributeManager = _exercise.AttributeListManager.CreateAttributeManager(false);

      // We need to use the analysis attribute list because it may be randomized based on the exercise settings.
      for (var ia = 0; ia < _attributeCount; ia++)
      {
        var acbcAttribute = _exercise.AttributeListManager.Attributes[ia];
        var attributeRankOrder = AttributeRankOrder.None;
        var isPricePiecewise = false;
        switch (acbcAttribute.AttributeType)
        {
          case AcbcAttributeType.Normal:
            {
              var item = (AcbcAttribute)acbcAttribute;
              attributeRankOrder = item.PreferenceOrder;
            }
            break;

          case AcbcAttributeType.SummedPrice:
            attributeRankOrder = AttributeRankOrder.None;
            isPricePiecewise = true;
            break;

          default:
            throw new NotSupportedException();
        }

        var lAnalysisAttribute = _analysisModel.AnalysisAttributeListManager.AttributeList.First(x => x.AttributeListIndex == ia);

        attributeModel.Add(new Attribute(attributeManager[ia].DisplayText, attributeRankOrder, isPricePiecewise));
        attributeModel.AttributeCodingMethods.Add(ia, lAnalysisAttribute.Coding);
        for (var il = 0; il < lAnalysisAttribute.Values.Count; il++)
        {
          var value = lAnalysisAttribute.Values[il];
          var lvlLabel = acbcAttribute.AttributeType == AcbcAttributeType.SummedPrice ? $"{attributeManager[ia].GetInternalLabelOrDisplayText()}: {value.ToFriendlyString()}" : attributeManager[ia][il].GetInternalLabelOrDisplayText();
          var level = new BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeLevel(lvlLabel, value);
          attributeModel[ia].Add(level);
        }
      }

      if (_analysisType == AnalysisType.AcbcHb && _analysisModel.AnalysisAttributeListManager.UseInteractions)
      {
        for (var i = 0; i < _analysisModel.AnalysisAttributeListManager.Interactions.Count; i++)
        {
          (var lRefIdx, var rRefIdx) = _analysisModel.AnalysisAttributeListManager.Interactions[i];
          attributeModel.Interactions.Add(new AttributeInteraction(lRefIdx, rRefIdx));
        }
      }
      attributeModel.ReplaceBlankLevelLabels();
      return attributeModel;
    }

    /// <summary>Pulls the Define Omitted Levels setting and converts it into the OmittedValueOption</summary>
    private IEnumerable<AcbcOmittedLevelOption> GetOmittedLevelOptions(RespondentRecordList respondentRecordList)
    {
      var attListMgr = _exercise.AttributeListManager;
      var attMgr = attListMgr.CreateAttributeManager(false);
      List<int> PrepOverrideMissingToNone()
      {
        var returnList = new List<int>();

        // Pull in our tournament level attributes and see if we have any overwrites
        if (_analysisType == AnalysisType.AcbcChoiceFile || _analysisType == AnalysisType.AcbcHb)
        {
          for (var lIdx = 0; lIdx < _attributeCount; lIdx++)
          {
            var attribute = attListMgr.Attributes[lIdx];

            // Check if we're a list type and then confirm if we're constructed.  If so we want to add it to the list for next steps
            if (attribute.AttributeType == AcbcAttributeType.Normal && _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == attribute.LevelListName).ListType == QListType.Constructed)
              returnList.Add(lIdx);
          }

          for (var iRow = 0; iRow < respondentRecordList.Count && returnList.Count > 0; iRow++)
          {
            if (RespHasValidData(respondentRecordList[iRow], false))
            {
              for (var i = returnList.Count - 1; i >= 0; i--)
              {
                var lIdx = returnList[i];
                if (_respAttIdxs[lIdx] != -1)
                {
                  var listName = attListMgr.Attributes[lIdx].LevelListName;
                  if (_lighthouseProject.DataManager.Schema.Columns.Contains(listName) && respondentRecordList[iRow].NotEmpty(listName))
                  {
                    var levelJson = respondentRecordList[iRow].GetString(listName);
                    var levelArray = new HashSet<int>(JsonConvert.DeserializeObject<int[]>("[" + levelJson + "]"));
                    for (int il = 0; il < attMgr[lIdx].Count; il++)
                    {
                      if (!levelArray.Contains(il + 1))
                      {
                        returnList.RemoveAt(i); // At least one level is no longer none, break out and remove this from the overwrite list
                        break;
                      }
                    }
                  }
                  else
                  {
                    string respNum = _lighthouseProject.DataManager.Schema.Columns.Contains(_analysisModel.RespondentNumberingVariable) ? respondentRecordList[iRow].RespondentNumberingValueString : respondentRecordList[iRow].GetString(0);
                    throw new Exception($"Respondent Number '{respNum}':\n\nThe required field '{listName}' is missing or the field is empty.");
                  }
                }
              }
            }
          }
        }
        return returnList;
      }
      var overrideMissingToNone = PrepOverrideMissingToNone();

      var omittedLevelOptions = new List<AcbcOmittedLevelOption>();
      for (var lIdx = 0; lIdx < _attributeCount; lIdx++)
      {
        var analAttrib = _analysisModel.AnalysisAttributeListManager.AttributeList.First(x => x.AttributeListIndex == lIdx);
        AcbcOmittedLevelOption omittedLevelOption = AcbcOmittedLevelOption.NoLevelsOmitted; // Default to include
        if (_analysisType == AnalysisType.AcbcMonotoneRegression)
          omittedLevelOption = _analysisModel.MonotoneRegressionSettings.MissingLevels;
        else if (!overrideMissingToNone.Exists(x => x == lIdx))
          // Always update the attribute type to the returned number if we're not overriding it
          omittedLevelOption = analAttrib.MissingLevels;
        omittedLevelOptions.Add(omittedLevelOption);
      }

      return omittedLevelOptions;
    }

    /// <summary>Locates the index of the summed price attribute so we know when we encounter it in later steps, specifically how to record the system variable</summary>
    private int GetSummedPriceAttIdx()
    {
      var lIdx = 0;
      while (lIdx < _attributeCount) // need ability to skip at last attribute
      {
        if (_exercise.AttributeListManager.Attributes[lIdx].AttributeType == AcbcAttributeType.SummedPrice)
        {
          if (_analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a => a.AttributeListIndex == lIdx).Coding != AttributeCodingMethod.Linear)
            return lIdx;
          else
            return -1;
        }
        lIdx++;
      }
      return -1;
    }

    /// <summary>Checks if the respondent has screener data, indicating the screener section was included</summary>
    private bool HasIncludedScreenerData(RespondentRecord respondentRecord)
    {
      var screenerCount = _exercise.DesignParams.NumScreeners;
      var conceptCount = _exercise.DesignParams.NumConceptsPerScreeningTask;
      for (var i = 0; i < screenerCount; i++)
      {
        for (var j = 0; j < conceptCount; j++)
        {
          var screenerKey = _respondentRecHelper.GetScreenerKey(i, j);
          if (_lighthouseProject.DataManager.Schema.Columns.Contains(screenerKey) && IncludedColumn(screenerKey) && respondentRecord.NotEmpty(screenerKey))
          {
            return true;
          }          
        }
      }
      return false;
    }

    /// <summary>Checks if the respondent has BYO data, indicating the BYO section was included</summary>
    private bool HasIncludedByoData(RespondentRecord respondentRecord)
    {
      var attrCount = _exercise.AttributeListManager.Attributes.Count;
      var priceIdx = _exercise.AttributeListManager.Attributes.IndexOf(x => x.AttributeType == AcbcAttributeType.SummedPrice);
      var exceptPrice = true;
      var isEmpty = true;
      for (int iAtt = 0; iAtt < attrCount; iAtt++)
      {
        if (iAtt != priceIdx && _analysisModel.AttributesExcludedFromByo.FindLastIndex(v => v == iAtt) == -1)
        {
          // This is an attribute used in BYO
          exceptPrice = false; // We only need one used that isn't price to pass this check
        }
        var byoKey = _respondentRecHelper.GetByoKey(iAtt);
        if (_lighthouseProject.DataManager.Schema.Columns.Contains(byoKey) && IncludedColumn(byoKey) && respondentRecord.NotEmpty(byoKey))
        {
          isEmpty = false;
        }
      }
      return (!exceptPrice & !isEmpty);
    }

    /// <summary>Checks if the respondent has tournament data, indicating the tournament section was included</summary>
    private bool HasIncludedTournamentData(RespondentRecord respondentRecord)
    {
      var tournamentKey = _respondentRecHelper.GetTournamentKey(0);
      return (_lighthouseProject.DataManager.Schema.Columns.Contains(tournamentKey) && IncludedColumn(tournamentKey) && respondentRecord.NotEmpty(tournamentKey));
    }

    /// <summary>Build the ACBC engine settings into a byte array.</summary>
    private byte[] GetAcbcHbEngineSettings()
    {
      var hbSettings = _analysisModel.HbSettings;
      var popModelSettings = hbSettings.PopulationModelSettings;
      var priorCovarianceMatrixInfo = hbSettings.PopulationModelSettings.PriorCovarianceMatrixInfo;
      var memoryStream = new BRASATEC.Shared.MemoryFile.MemoryFile();

      memoryStream.Write(3233857728u);
      memoryStream.Write(65792);
      memoryStream.Write("Valletec Software ACBC Analysis - HB");
      memoryStream.Write(_baseName);
      memoryStream.Write(hbSettings.BurnInIterations);
      memoryStream.Write(hbSettings.SavedDraws);
      memoryStream.Write(hbSettings.SaveDraws ? hbSettings.SkipDraws : 1);
      memoryStream.Write(hbSettings.SkipGraph.Value);
      memoryStream.Write(hbSettings.SkipLog);
      memoryStream.Write(hbSettings.SaveDraws);
      memoryStream.Write(1d);
      memoryStream.Write(_analysisModel.AnalysisAttributeListManager.UnavailablePartWorthValue);
      memoryStream.Write(popModelSettings.PriorDegreesOfFreedom);
      memoryStream.Write(popModelSettings.PriorVariance);
      memoryStream.Write(priorCovarianceMatrixInfo.Enabled);
      if (priorCovarianceMatrixInfo.Enabled)
      {
        var priorCovarianceMatrix = priorCovarianceMatrixInfo.GetPriorCovarianceMatrix();
        memoryStream.Write(priorCovarianceMatrixInfo.VariableCount);
        for (var row = 0; row < priorCovarianceMatrixInfo.VariableCount; row++)
        {
          for (var col = 0; col < priorCovarianceMatrixInfo.VariableCount; col++)
          {
            memoryStream.Write(priorCovarianceMatrix[row, col]);
          }
        }
      }
      memoryStream.Write(hbSettings.OttersMethod);
      if (hbSettings.OttersMethod)
      {
        memoryStream.Write(0.0); // Priors Used
        memoryStream.Write(0.2);
        memoryStream.Write(0.0);
        memoryStream.Write(0.00001);
        memoryStream.Write(0.0);
        memoryStream.Write(0.2);
      }
      memoryStream.Write(0.3);// Check Line
      memoryStream.Write(hbSettings.RandomSeed);
      memoryStream.Write(false);// Has random hb draws seed
      memoryStream.Write(false); // not used
      memoryStream.Write(hbSettings.SelectedOutputOptions["STD"]);
      memoryStream.Write(hbSettings.SelectedOutputOptions["ALP"]);
      memoryStream.Write(hbSettings.SelectedOutputOptions["BET"]);
      memoryStream.Write(hbSettings.SelectedOutputOptions["COV"]);
      memoryStream.Write(false); // Algebraic in legacy
      memoryStream.Write(hbSettings.SelectedOutputOptions["SUM"]);
      memoryStream.Write(hbSettings.SelectedOutputOptions["PRC"]);
      memoryStream.Write(hbSettings.SelectedOutputOptions["LOG"]);
      memoryStream.Write(true);
      memoryStream.Write(false); // not used
      memoryStream.Write(CultureInfo.CreateSpecificCulture("en-US").LCID);
      if (hbSettings.GraphOption == GraphData.PopulationAverages)
      {
        memoryStream.Write((short)0);
      }
      else
      {
        memoryStream.Write((short)1);
      }

      // Prior Alpha is defined down here
      var alphaMatrixInfo = popModelSettings.AlphaMatrixInfo;
      switch (popModelSettings.AlphaMatrixInfo.XmlType)
      {
        case AlphaMatrixType.Default:
          memoryStream.Write(false); // Doesn't have custom alpha information
          memoryStream.Write(false); // Doesn't have covariate information
          break;

        case AlphaMatrixType.Covariates:
          if (alphaMatrixInfo.NumIncludedCovariates > 0)
          {
            memoryStream.Write(true); // Has demographics
            memoryStream.Write(alphaMatrixInfo.NumCodedCovariates);
            memoryStream.Write("Intercept");
            foreach (CovariateVariableInfo cvi in alphaMatrixInfo.CovariateInfo)
            {
              if (cvi.Include)
              {
                for (var j = 0; j < (cvi.Type == VariableType.Categorical ? cvi.CategoryCount - 1 : 1); j++)
                {
                  memoryStream.Write(cvi.Type == VariableType.Categorical ? $"{cvi.Label} ({j + 1})" : cvi.Label);
                }
              }
            }
          }
          else
            memoryStream.Write(false); // No included covariates.
          memoryStream.Write(false); // Doesn't have custom alpha information
          break;

        case AlphaMatrixType.CustomPrior:
          {
            memoryStream.Write(false); // Doesn't have demographic information
            memoryStream.Write(true); // Has custom alpha information

            // Copy custom prior information
            var means = alphaMatrixInfo.CustomPriorAlphaMeans;
            var covariances = alphaMatrixInfo.CustomPriorAlphaVariances;

            if (means == null)
              throw new Exception("Please enter Prior Means when using Custom Prior Alpha.");
            if (covariances == null)
              throw new Exception("Please enter Prior Variances when using Custom Prior Alpha.");

            memoryStream.Write(means.Length);
            foreach (var p in means)
              memoryStream.Write(p);

            for (var row = 0; row < means.Length; row++)
            {
              for (var col = 0; col < means.Length; col++)
              {
                memoryStream.Write(covariances[row, col]);
              }
            }
            break;
          }
      }

      return memoryStream.BufferContents;
    }

    /// <summary>Determine if a given respondent has enough information to be included in the analysis</summary>
    private bool RespHasValidData(RespondentRecord respondentRecord, bool addToBuildReport)
    {
      switch (_analysisType)
      {
        case AnalysisType.AcbcHb:
        case AnalysisType.AcbcMonotoneRegression:
        case AnalysisType.AcbcChoiceFile:
          var systemAttsKey = _respondentRecHelper.GetSysAttsKey();
          if (!_lighthouseProject.DataManager.Schema.Columns.Contains(systemAttsKey) || respondentRecord.IsEmpty(systemAttsKey))
          {
            if (addToBuildReport)
              _buildReport.Append("\nRespondent '" + respondentRecord.RespondentNumberingValueString +
                                  "' was not included in the export because ACBC data does not exist for the respondent.");
            return false;
          }

          // Handle backwards comaptability with records saved in earlier format
          var attsArrayString = respondentRecord.GetString(systemAttsKey);
          _isDataFormatV2 = false;
          if (attsArrayString[0] != '[')
          {
            attsArrayString = "[" + attsArrayString + "]";
            _isDataFormatV2 = true;
          }
          var attsArray = JsonConvert.DeserializeObject<int[]>(attsArrayString);
          if (attsArray.Length < 2) // Need at least two
          {
            if (addToBuildReport)
              _buildReport.Append("\nRespondent '" + respondentRecord.RespondentNumberingValueString +
                                  "' was not included in the export because fewer than two attributes were included in their exercise.");
            return false;
          }

          // Build a "look up" array so we don't have to walk up to maxAtt everytime
          _respAttIdxs = new List<int>();
          for (int i = 0; i < _attributeCount; i++)
          { // Populate the array with now error as default.  We'll replace where applicable
            _respAttIdxs.Add(-1);
          }
          try
          {
            for (var i = 0; i < attsArray.Length; i++)
            {
              var iCurAtt = (int)attsArray[i] - 1; // Stored as 1-based
              _respAttIdxs[iCurAtt] = i;
            }
          }
          catch // Indiciates a not valid recording.  Theoretically shouldn't happen
          {
            if (addToBuildReport)
              _buildReport.Append("\nRespondent '" + respondentRecord.RespondentNumberingValueString +
                                  "' was not included in the export because the number of attributes in the data was larger than the number specified in the exercise.");
            return false;
          }

          // Make sure we have something to analyze
          if (_analysisModel.IncludeByo)
          {
            var byosystemvarkey = _respondentRecHelper.GetSysByoKey();
            if (_lighthouseProject.DataManager.Schema.Columns.Contains(byosystemvarkey) && respondentRecord.NotEmpty(byosystemvarkey))
              return true;

            var byoKeys = attsArray.Select(iAttIdx => _respondentRecHelper.GetByoKey((int)iAttIdx - 1)).Where(byokey => _lighthouseProject.DataManager.Schema.Columns.Contains(byokey) && IncludedColumn(byokey));
            if (byoKeys.All(byokey => !respondentRecord.IsEmpty(byokey)))
              return true;
          }

          if (_analysisModel.IncludeScreener)
          {
            var screenerKey = _respondentRecHelper.GetScreenerKey(0, 0);
            if (_lighthouseProject.DataManager.Schema.Columns.Contains(screenerKey) && IncludedColumn(screenerKey) && respondentRecord.NotEmpty(screenerKey))
              return true;
          }

          if (_analysisModel.IncludeTournament)
          {
            var tournamentKey = _respondentRecHelper.GetTournamentKey(0);
            if (_lighthouseProject.DataManager.Schema.Columns.Contains(tournamentKey) && IncludedColumn(tournamentKey) && respondentRecord.NotEmpty(tournamentKey))
              return true;
          }
          if (addToBuildReport) _buildReport.Append("\nRespondent '" + respondentRecord.RespondentNumberingValueString +
                                                    "' was not included in the analysis because of missing ACBC data.");
          break;
      }
      return false;
    }

    /// <summary>Converts the HBU and HBD data into the ACBC public mfile</summary>
    private void CacheDesign(RespondentRecord respondentRecord)
    {
      _cachedDesigns = new List<double[]>();
      _designsRejectedByRules = new List<int>();
      // We need to process the exercise settings and locate all the necessary columns from the table.  
      // Start with the BYO design.
      // The analysis attribute list may be shuffled based on the exercise setting, so we need to use 1 to nAtt in the design
      var byoDesign = new double[_respAttIdxs.Count];
      var byoSystemKey = _respondentRecHelper.GetSysByoKey();
      double[] byoValues = null;
      if (_lighthouseProject.DataManager.Schema.Columns.Contains(byoSystemKey) && respondentRecord.NotEmpty(byoSystemKey))
      {
        byoValues = respondentRecord.GetString(byoSystemKey).Split(',').Select(s => s.ToDouble()).ToArray();
      }
      for (var i = 0; i < _respAttIdxs.Count; i++)
      {
        if (_respAttIdxs[i] != -1)
        {
          if (byoValues != null)
          {
            byoDesign[i] = byoValues[_respAttIdxs[i]];
          }
          else
          {
            var byoKey = _respondentRecHelper.GetByoKey(i);
            if (!_lighthouseProject.DataManager.Schema.Columns.Contains(byoKey))
            {
              throw new Exception($"The column {byoKey} does not exist in the data table.  It is a required column.");
            }
            else if (respondentRecord.IsNull(byoKey))
            {
              throw new Exception($"Respondent number {respondentRecord.RespondentNumberingValueString} is missing data for required column {byoKey}. Please email support@vendor.example for assistance.");
            }
            switch (_exercise.AttributeListManager.Attributes[i].AttributeType)
            {
              case AcbcAttributeType.Normal:
                // Note - this could be the EndlessItemList or a LevelList
                byoDesign[i] = respondentRecord.GetInt64(byoKey);
                break;

              case AcbcAttributeType.SummedPrice:
                byoDesign[i] = respondentRecord.GetDouble(byoKey);
                break;

              default:
                throw new Exception($"An unexpected error has occurred with attribute {i + 1}.  Please email support@vendor.example for assistance.");
            }
          }
        }
        else
        {
          // The design doesn't contain this attribute, put in a placeholder of 0 so that we don't need if checks for this attribute later.  0 is the 'default' starting point for design cache, so no problem setting it to that for the default.
          byoDesign[i] = 0;
        }
      }
      _cachedDesigns.Add(byoDesign);

      // Now for the designs remaining.  These are what we need to fetch.
      var designs = _respondentRecHelper.UnpackDesigns(_lighthouseProject, respondentRecord);
      if (designs == null) return;  // It's possible that HBU isn't saved (ACBC 5.2)
      _designsRejectedByRules.AddRange(_respondentRecHelper.UnpackRejectedDesigns(_lighthouseProject, respondentRecord));

      foreach (var originalDesign in designs)
      {
        var translatedDesign = new double[_respAttIdxs.Count];
        for (var i = 0; i < _respAttIdxs.Count; i++)
        {
          if (_respAttIdxs[i] != -1)
          {
            var originalDesignIdx = _respAttIdxs[i];
            translatedDesign[i] = originalDesign[originalDesignIdx + 1];
          }
          else
          {
            translatedDesign[i] = 0;
          }
        }
        _cachedDesigns.Add(translatedDesign);
      }
    }

    /// <summary>Populates the priors and included information that is common across all respondents.</summary>
    private void PrepRespondent(RespondentRecord respondentRecord, out double[][] priors, out List<bool> includedLevels,
                                out double[] demographics)
    {
      demographics = null;
      double valRestraint = 0; // Default value for not constrained attribute.
      includedLevels = new List<bool>(); // Need to track the levels separately for each attribute from the list version

      // For each attribute, build a list of coefficient per level.
      var attrList = new List<List<double>>();
      attrList.Add(new List<double>()); // Need at least one row.  It will either get cleared below or used directly.
      for (var lIdx = 0; lIdx < _attributeCount; lIdx++)
      {
        var attr = _exercise.AttributeListManager.Attributes[lIdx];
        var lAnalysisAttribute = _analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(x => x.AttributeListIndex == lIdx);

        // Determine which attribute levels are included/excluded
        bool isEndlessListLT = false;
        bool oneIsIncluded = true;  // If a respondent isn't informed of an attribute in the exercise, don't include it
        if (_respAttIdxs[lIdx] != -1) 
        { // -1 indicates not seen.
          if (attr.AttributeType == AcbcAttributeType.Normal)
          {
            // Check if it's an endless item list, that requires special handling
            var levelList = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == attr.LevelListName);
            if (levelList.ListType == QListType.Constructed)
            { // Endless item list
              var systemKey = levelList.Name;
              if (!_lighthouseProject.DataManager.Schema.Columns.Contains(systemKey) || respondentRecord.IsEmpty(systemKey))
              {
                throw new Exception($"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nThe required field '{systemKey}' is missing or the field is empty.");
              }
              isEndlessListLT = true;
              var levelJson = respondentRecord.GetString(systemKey);
              var levelArray = new HashSet<int>(JsonConvert.DeserializeObject<int[]>("[" + levelJson + "]"));
              for (int il = 0; il < lAnalysisAttribute.Values.Count; il++)
              { // Must use level count of analysis attribute (this is what is reported in aca session.  Potential attempted use of indexed wasn't realistic for the looping below.
                includedLevels.Add(levelArray.Contains(il + 1));
              }
            }
          }
        }
        else
        {
          oneIsIncluded = false;
        }
        if (!isEndlessListLT)
        {
          for (var il = 0; il < lAnalysisAttribute.Values.Count; il++)
          {
            includedLevels.Add(oneIsIncluded);
          }
        }

        if (_analysisType == AnalysisType.AcbcHb || _analysisType == AnalysisType.AcbcMonotoneRegression)
        {
          if (!_analysisModel.AnalysisAttributeListManager.UseConstraints)
          {
            for (var il = 0; il < lAnalysisAttribute.Values.Count; il++)
            {
              attrList[0].Add(0);
            }
          }
          else if (attr.AttributeType == AcbcAttributeType.SummedPrice)
          {
            switch (lAnalysisAttribute.PriceConstraint)
            {
              case AcbcPriceConstraint.None:
                valRestraint = 0;
                break;
              case AcbcPriceConstraint.Negative:
                valRestraint = -1;
                break;
              case AcbcPriceConstraint.Positive:
                valRestraint = 1;
                break;
            }
            for (var il = 0; il < lAnalysisAttribute.Values.Count; il++)
            {
              for (var i = 0; i < attrList.Count; i++)
              { // Ignore levels and add to all levels
                attrList[i].Add(valRestraint);
              }
            }
          }
          else
          {
            for (var il = 0; il < lAnalysisAttribute.Values.Count; il++)
            {
              if (lAnalysisAttribute.LevelConstraints.Count == 0 || lAnalysisAttribute.LevelConstraints.All(v => v.All(x => x == "")))
              {
                for (var i = 0; i < attrList.Count; i++)
                {
                  attrList[i].Add(0);
                }
                continue;
              }
              // Copy one of the constraints if need be
              while (attrList.Count < lAnalysisAttribute.LevelConstraints.Count)
              { // Constraints hasn't been copied over yet for levels over 1.
                attrList.Add(new List<double>(attrList[0]));
              }

              for (var i = 0; i < attrList.Count; i++)
              {
                if (i >= lAnalysisAttribute.LevelConstraints.Count)
                {
                  // There for monotone regression because the analysis list constraint for this level can't be created because they don't match up.  The iDataLevel doesn't have it's exercise copy.
                  attrList[i].Add(0);
                  continue;
                }
                if (lAnalysisAttribute.LevelConstraints[i][il].IsDouble(out valRestraint))
                {
                  attrList[i].Add(valRestraint);
                  continue;
                }
                var levelLabel = lAnalysisAttribute.LevelConstraints[i][il];
                switch (levelLabel)
                {
                  case "":
                    attrList[i].Add(double.Epsilon); // Indicates 'None'
                    break;

                  default:
                    // See if we match the name of a column to look up
                    if (!_lighthouseProject.DataManager.Schema.Columns.Contains(levelLabel))
                    {
                      throw new Exception($"The column {levelLabel} does not exist in the data table.  It is a required column.");
                    }
                    if (respondentRecord.NotEmpty(levelLabel))
                    {
                      var boundValue = respondentRecord.GetNullableDouble(levelLabel);
                      if (boundValue.HasValue)
                      {
                        attrList[i].Add(boundValue.Value);
                      }
                      else
                      {
                        attrList[i].Add(double.Epsilon); // Indicates 'None'
                      }
                    }
                    else
                      attrList[i].Add(double.Epsilon); // Indicates 'None'

                    break;
                }
              }
            }
          }
        }
      }

      priors = new double[attrList.Count][];
      for (var i = 0; i < attrList.Count; i++)
      {
        var lst = attrList[i];
        priors[i] = new double[lst.Count];
        for (var j = 0; j < lst.Count; j++)
        {
          priors[i][j] = lst[j];
        }
      }

      // Check if we have HB requested covariates
      var hbCovariateMetadata = _analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo;
      if (_analysisType == AnalysisType.AcbcHb && hbCovariateMetadata.XmlType == AlphaMatrixType.Covariates && hbCovariateMetadata.NumIncludedCovariates > 0)
        demographics = _hbCovariateHelper.GetDemographics(respondentRecord);
    }

    /// <summary>Adds the BYO task for a given respondent if there is any BYO data stored for them.</summary>
    private void PrepByo(RespondentRecord respondentRecord, ref AcbcRespondent acbcRespondent)
    {
      // Build up the incremental equation code.

      // Subtract one for the no price attribute
      var byoAttrCount = _exercise.AttributeListManager.Attributes.Count - (_exercise.AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice) ? 1 : 0);
      var lvlsByAtt = new double[_respAttIdxs.Count][];
      if (_analysisModel.IncludeByo && byoAttrCount - _analysisModel.AttributesExcludedFromByo.Count > 0)
      {

        if (_exercise.AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice))
        {
          // Top score doesn't determine (and neither does PW.  This is only needed when there's a price).
          // Cache the incremental pricing
          for (var lIdx = 0; lIdx < _respAttIdxs.Count; lIdx++)
          {
            if (_respAttIdxs[lIdx] != -1 && _exercise.AttributeListManager.Attributes[lIdx].AttributeType != AcbcAttributeType.SummedPrice)
            {
              var byoKey = _respondentRecHelper.GetByoPricesKey(lIdx);
              if (_lighthouseProject.DataManager.Schema.Columns.Contains(byoKey) && respondentRecord.NotEmpty(byoKey))
              {
                // Convert JSON back to list
                var jsonList = JsonConvert.DeserializeObject<List<double>>(respondentRecord.GetString(byoKey));
                // Trim for unmatching levels
                var lvlCount = _analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a => a.AttributeListIndex == lIdx).Values.Count;
                if (jsonList.Count > lvlCount)
                {
                  for (var iRem = jsonList.Count - 1; iRem >= lvlCount; iRem--)
                  {
                    jsonList.RemoveAt(iRem);
                  }
                }
                lvlsByAtt[lIdx] = jsonList.ToArray();
              }
              else
              {
                throw new Exception($"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nThe required field {byoKey} is missing or the field is empty.");
              }
            }
          }
        }

        if (_cachedDesigns.Count == 0)
        {
          throw new Exception($"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nDesign {0} is referenced but does not exist.");
        }

        var concepts = _cachedDesigns[0];
        var byoTask = new AcbcTask
        {
          Concepts = concepts.ToJaggedMatrix(1, concepts.Length),
          Responses = null,
          Type = AcbcTaskType.BYO,
        };
        acbcRespondent.IncrementalLevelValues = lvlsByAtt;
        acbcRespondent.AddTask(byoTask);
      }
    }

    /// <summary>Adds the screener task for a given respondent if there is any screener data stored for them</summary>
    private void PrepScreener(RespondentRecord respondentRecord, ref AcbcRespondent acbcRespondent)
    {
      if (_analysisModel.IncludeScreener)
      {
        var screenerCount = _exercise.DesignParams.NumScreeners;
        var conceptCount = _exercise.DesignParams.NumConceptsPerScreeningTask;
        var responses = new List<double>();
        var anyScreenersRecorded = false;
        for (var screenerIdx = 0; screenerIdx < screenerCount; screenerIdx++)
        {
          var concepts = new double[conceptCount][];
          var numConcepts = 0;
          responses.Clear();
          int[] screenersSeen = null;
          var screenersSeenKey = _respondentRecHelper.GetScreenersSeenKey(screenerIdx);
          if (_lighthouseProject.DataManager.Schema.Columns.Contains(screenersSeenKey) && respondentRecord.NotEmpty(screenersSeenKey))
          {
            // Always in DbReader.Pack(ToString) format for this, which only supports non-negative but that should be fine for this
            screenersSeen = respondentRecord.GetString(screenersSeenKey).Split(',').Select(int.Parse).ToArray();
          }
          for (var concIdx = 0; concIdx < conceptCount; concIdx++)
          {
            var screenerKey = _respondentRecHelper.GetScreenerKey(screenerIdx, concIdx);
            if (!_lighthouseProject.DataManager.Schema.Columns.Contains(screenerKey) || respondentRecord.IsEmpty(screenerKey))
            {
              break;
            }
            int lDesignIndex;
            int bVal;
            if (screenersSeen != null)
            {
              lDesignIndex = screenersSeen[concIdx];
              bVal = respondentRecord.GetBoolean(screenerKey) ? 1 : 0;
            }
            else
            {
              var legacyData = respondentRecord.GetString(screenerKey).Split(',');
              lDesignIndex = int.Parse(legacyData[1]);
              bVal = int.Parse(legacyData[0]);
            }

            if (lDesignIndex >= _cachedDesigns.Count)
            {
              throw new Exception($"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nDesign {lDesignIndex} is referenced but does not exist.");
            }
            var screenerTask = _cachedDesigns[lDesignIndex];
            concepts[concIdx] = screenerTask;
            responses.Add(bVal);
            numConcepts++;
          }
          if (numConcepts > 0)
          {
            anyScreenersRecorded = true;
            var screenerAcbcTask = new AcbcTask
            {
              Concepts = concepts.Where(x => x != null).ToArray(),
              Responses = responses.ToArray(),
              Type = AcbcTaskType.Screener,
            };
            acbcRespondent.AddTask(screenerAcbcTask);
          }
        }

        if (anyScreenersRecorded)
        {
          // Pull in the "none" option for the additional dynamic screeners
          for (var addScreenerIdx = 0; addScreenerIdx < _designsRejectedByRules.Count; addScreenerIdx++)
          {
            var designIdx = _designsRejectedByRules[addScreenerIdx];
            if (designIdx >= _cachedDesigns.Count)
            {
              throw new Exception($"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nDesign {designIdx} is referenced but does not exist.");
            }
            var design = _cachedDesigns[designIdx];
            responses.Clear();
            responses.Add(0);
            var screenerAcbcTask = new AcbcTask
            {
              Concepts = design.ToJaggedMatrix(1, design.Length),
              Responses = responses.ToArray(),
              Type = AcbcTaskType.Screener,
            };
            acbcRespondent.AddTask(screenerAcbcTask);
          }
        }
      }
    }

    /// <summary>Pulls in the data from the level lists to build the tournament</summary>
    private void PrepTournament(RespondentRecord respondentRecord, ref AcbcRespondent acbcRespondent)
    {
      if (_analysisModel.IncludeTournament)
      {
        var responses = new List<double>();
        var iRound = 0;
        var tournamentKey = _respondentRecHelper.GetTournamentKey(iRound);
        var tournamentSeenKey = _respondentRecHelper.GetTournamentSeenKey(iRound);
        while (_lighthouseProject.DataManager.Schema.Columns.Contains(tournamentKey) && respondentRecord.NotEmpty(tournamentKey))
        {
          if (IncludedColumn(tournamentKey))
          {
            int[] tournamentSeen;
            int wTourn;
            if (_isDataFormatV2)
            {
              tournamentSeen = respondentRecord.GetString(tournamentSeenKey).Split(',').Select(int.Parse).ToArray();
              wTourn = respondentRecord.GetInt32(tournamentKey) - 1;
            }
            else
            {
              tournamentSeen = respondentRecord.GetString(tournamentKey).Split(',').Select(int.Parse).ToArray();
              wTourn = 0; // In the previous version it was always the first record.
            }

            var acbcTask = new AcbcTask
            {
              Type = AcbcTaskType.Standard,
              Concepts = MatrixExtensions.AllocateMatrix<double>(tournamentSeen.Length, _cachedDesigns[0].Length)
            };

            var lResp = 0;
            responses.Clear();
            for (var iSeen = 0; iSeen < tournamentSeen.Length; iSeen++)
            {
              if (tournamentSeen[iSeen] >= _cachedDesigns.Count)
              {
                throw new Exception($"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nDesign {tournamentSeen[iSeen]} is referenced but does not exist.");
              }
              var design = _cachedDesigns[tournamentSeen[iSeen]];
              Buffer.BlockCopy(design, 0, acbcTask.Concepts[iSeen], 0, design.Length * sizeof(double));
              // Populate the responses array
              responses.Add(iSeen == wTourn ? 1 : 0);
              lResp++;
            }
            acbcTask.Responses = responses.ToArray();
            acbcRespondent.AddTask(acbcTask);
          }
          iRound++;
          tournamentKey = _respondentRecHelper.GetTournamentKey(iRound);
          tournamentSeenKey = _respondentRecHelper.GetTournamentSeenKey(iRound);
        }
      }
    }

    /// <summary>Uses the Analysis Model and the IDS schema to locate and export the calibration rows.</summary>
    private void ExportCalibs(RespondentRecord respondentRecord)
    {
      if (!_exportCalibrations) return;
      _calibrationStreamWriter.Write(respondentRecord.RespondentNumberingValueInt64);
      for (var iCalib = 0; iCalib < _exercise.DesignParams.NumCalibs; iCalib++)
      {
        var calibKey = _respondentRecHelper.GetCalibKey(iCalib);
        if (_lighthouseProject.DataManager.Schema.Columns.Contains(calibKey) && IncludedColumn(calibKey) && respondentRecord.NotEmpty(calibKey))
        {
          int bVal;
          int lDesignIndex;
          if (_isDataFormatV2)
          {
            bVal = respondentRecord.GetInt32(calibKey);
            lDesignIndex = respondentRecord.GetInt32(_respondentRecHelper.GetCalibSeenKey(iCalib));
          }
          else
          {
            int[] legacyData = respondentRecord.GetString(calibKey).Split(',').Select(int.Parse).ToArray();
            bVal = legacyData[0];
            lDesignIndex = legacyData[1];
          }

          if (lDesignIndex >= _cachedDesigns.Count)
          {
            throw new Exception($"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nDesign {lDesignIndex} is referenced but does not exist.");
          }
          var calibTask = _cachedDesigns[lDesignIndex];

          // For calibration they need the byo design not expanded as well.
          for (var i = 0; i < calibTask.Length; i++)
          {
            _calibrationStreamWriter.Write(",");
            if (_respAttIdxs[i] != -1)
              _calibrationStreamWriter.Write(calibTask[i].ToFriendlyString());
          }
          _calibrationStreamWriter.Write("," + bVal);
        }
      }
      _calibrationStreamWriter.WriteLine();
    }

    /// <summary>Closes the required streams for the export.</summary>
    private void EndBuild(IProgress<BRASATEC.Shared.Progress.Abstractions.ProgressUpdate> progress,
                          System.Threading.CancellationToken cancellationToken)
    {
      var numVars = 0;
      var messageFromFileWriter = "";

      if (_spreadResults == null)
      {
        _spreadResults = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarpointSpreadWrapper();
      }

      // Package up the build
      switch (_analysisType)
      {
        case AnalysisType.AcbcChoiceFile:
          // Write out the info if needed
          _legacyChoiceFileWriter.WriteAttributeFile();
          if (_legacyChoiceFileWriter.GetReport(ref _includedRespondentCount, ref numVars, ref messageFromFileWriter))
            _buildReport.Append(messageFromFileWriter);
          _legacyChoiceFileWriter.Close();
          _dataFileWriter.Close();
          break;

        case AnalysisType.AcbcHb:
        case AnalysisType.AcbcMonotoneRegression:
          var buildResult = _buildFileWriter.EndBuild(false, progress, cancellationToken, out _includedRespondentCount, out numVars, out _variableCount,
                                                      out messageFromFileWriter);
          if (buildResult == AcbcBuildFileWriter.BuildResult.Success)
          {
            if (_spreadResults.ActiveSheet == null)
            {
              _spreadResults.AddTab("");
            }
            _buildFileWriter.GetReport(_spreadResults);
          }
          _buildFileWriter.Close();
          break;
      }
    }

    private bool IncludedColumn(string strColumnName)
    {
      var col = _lighthouseProject.DataManager.Schema.Columns[strColumnName];

      return !col.ExtendedProperties.ContainsKey("Included") || ((bool)col.ExtendedProperties["Included"]);
    }
  }
}
