/*
 * Runs an ACBC interaction search for one exercise and saves the resulting workbook as the
 * analysis report. Run checks licensing and settings, then builds the respondent list through
 * GetRespondents. GetRespondents filters each record with RespHasValidData, rebuilds that
 * respondent's concept cache with CacheDesign, and then turns BYO, screener and tournament answers
 * into tasks. The helpers share per-respondent state in instance fields: attribute positions, data
 * format and cached designs. Each respondent's steps therefore have to run in that order. After
 * every respondent is read, the omitted-level options, the summed-price index and the attribute
 * model are derived and passed to the search.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using BRASATEC.Analysis.Acbc.InteractionSearch;
using BRASATEC.Analysis.Acbc.InteractionSearch.Abstractions;
using BRASATEC.Analysis.Acbc.InteractionSearch.Core;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using BRASATEC.ZaldeVia.Classes;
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
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Analyzer that reads respondent records from the project's data table, reshapes them into
    /// AcbcRespondent tasks, runs AcbcInteractionSearch on them, and writes a ClosedXML report back
    /// to the project. An instance holds mutable per-run and per-respondent state, so one Run at a
    /// time is assumed.
    /// </summary>
    public class AcbcInteractionSearchAnalyzer : IAnalyzer
    {
        #region Properties

        /// <summary>
        /// Design index of the BYO concept, used in the error text; CacheDesign always stores the
        /// BYO concept at position 0 of _cachedDesigns, which matches this value.
        /// </summary>
        private const int ByoDesignId = 0;

        private AcbcExercise _exercise;
        private AcbcExerciseAnalysisModel _analysisModel;
        private AttributeModel _attributeModel;
        private IList<AcbcRespondent> _respondents;
        private IList<AcbcOmittedLevelOption> _omittedlevels;
        /// <summary>
        /// Exercise index of the first summed-price attribute, or -1 when there is none or when it
        /// is coded as Excluded.
        /// </summary>
        private int _summedAttributeIdx;
        /// <summary>
        /// Number of attributes in the analysis model; every per-attribute loop and the size of
        /// _respAttIdxs depend on it, so GetRespondents sets it before reading any respondent.
        /// </summary>
        private int _attributeCount;

        private AcbcRespRecHelper _respRecHelper;
        /// <summary>
        /// Gathers one line for each respondent that is skipped, and becomes the error text when
        /// nobody qualifies.
        /// </summary>
        private StringBuilder _buildReport;
        /// <summary>
        /// For each exercise attribute, its position in this respondent's own attribute order, or
        /// -1 if the respondent never saw it; RespHasValidData rebuilds it for every record it
        /// checks.
        /// </summary>
        private List<int> _respAttIdxs;
        /// <summary>
        /// True when the respondent's attribute list was stored without surrounding brackets;
        /// PrepTournament uses it to choose how the tournament columns are parsed.
        /// </summary>
        private bool _dataFormatV2;

        /// <summary>
        /// Concepts for the current respondent in exercise attribute order: entry 0 is the BYO
        /// concept, and later entries are the unpacked screener and tournament designs, so a stored
        /// design index addresses this list directly.
        /// </summary>
        private List<double[]> _cachedDesigns;
        /// <summary>
        /// Design indices that the respondent's data marks as rejected by rules; PrepScreener adds
        /// each one as a screener concept with a response of zero.
        /// </summary>
        private List<int> _designsRejectedByRules;

		#endregion Properties

		#region Constructors

		public AcbcInteractionSearchAnalyzer(ILighthouseProject lighthouseProject, AcbcExercise exercise, AcbcExerciseAnalysisModel analysisModel)
        {
            _exercise = exercise;
            _analysisModel = analysisModel;
            LighthouseProject = lighthouseProject;
		}

		#endregion Constructors

		#region Methods

		public ILighthouseProject LighthouseProject { get; }

		/// <summary>
		/// The license check sits outside the try block, so that exception reaches the caller
		/// instead of becoming a Failure result. Inside the block, verification failures, search
		/// failures and cancellations are all returned as OperationResult values. The finally block
		/// closes the progress display and restores the cursor on every path.
		/// </summary>
		public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
        {
            if (_exercise.IsLicenseExceeded(out var message))
            {
                throw new Exception(string.Format(Modules.GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "ACBC Interaction Search"));
            }

            DateTime start = DateTime.Now;
            Cursor cursor = Cursor.Current;
            var progressInterfaceResult = utilityRunManagerViewModel.StartInterfaceProgress(true, true);
            var progress = progressInterfaceResult.Progress;
            try
            {
                string verificationMessage = "";
                if (!_exercise.VerifyForAnalysis(AnalysisType.AcbcInteractionSearch, _analysisModel, ref verificationMessage))
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Failure, verificationMessage, null);
                }

                // The report builder must exist before GetRespondents, because RespHasValidData
                // appends skip reasons to it.
                _buildReport = new StringBuilder();
                // GetRespondents also fills _omittedlevels, _summedAttributeIdx and
                // _attributeModel, so it has to run before the search constructor reads those
                // fields.
                _respondents = GetRespondents(progress);
                IConjointUtilityProvider utils = null;
                // An empty file setting leaves utils null; the report generator is told whether
                // utilities were supplied through the null == utils argument.
                if (_analysisModel.InteractionSearchHbuFile != "")
                {
                    utils = Analysis.LegacyUtilityFileDataProvider.Open(_analysisModel.InteractionSearchHbuFile);
                }
                OperationResult<AcbcInteractionSearchResults> searchResult = await new AcbcInteractionSearch(_respondents, _attributeModel, _omittedlevels, _summedAttributeIdx, utils, _analysisModel.InteractionSearchConfidenceInterval).SearchAsync(progress, progressInterfaceResult.CancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                if (searchResult.Status == OperationResultStatus.Failure)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Failure, searchResult.Message, null);
                }

                // A search that was cancelled but did not throw is returned the same way as a
                // thrown OperationCanceledException below.
                if (searchResult.Status == OperationResultStatus.Canceled)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, null, null);
                }

                // The grid uses the invariant culture, so numbers are written the same way
                // whatever the machine's regional settings are.
                ClosedXmlReportGrid reportGrid = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);
                reportGrid.BeginWriting(false, "");
                AcbcInteractionSearchReportGenerator.GenerateReport(reportGrid, searchResult.Model, _analysisModel.InteractionSearchConfidenceInterval, null == utils, true);
                AnalysisHelpers.GetSettingsSummarySheet(reportGrid, _analysisModel, LighthouseProject);
                reportGrid.FinishedWriting();
                // The workbook is serialised in memory and its bytes are stored as the analysis's
                // "report" output, so no temporary file is written.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    reportGrid.Workbook.SaveAs(memoryStream);
                    await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", memoryStream.ToArray()).ConfigureAwait(continueOnCapturedContext: false);
                }

                return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(start));
            }
            catch (OperationCanceledException)
            {
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, null, null);
            }
            catch (Exception ex)
            {
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Failure, ex.Message, null);
            }
            finally
            {
                utilityRunManagerViewModel.EndInterfaceProgress();
                Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// Loads the filtered respondent records and builds one AcbcRespondent for each record that
        /// passes RespHasValidData. For each kept record the calls run in a fixed order: validity
        /// check, design cache, included levels, then BYO, screener and tournament tasks. The later
        /// steps read the fields that the earlier ones set. It throws when numbering is not unique,
        /// when the system attribute column is missing, or when no respondent qualifies.
        /// </summary>
        private IList<AcbcRespondent> GetRespondents(IProgress<ProgressUpdate> progress)
        {
            List<AcbcRespondent> respondents = new List<AcbcRespondent>();

            // Only the respondent filters from the analysis model limit the rows; both column
            // lists are empty.
            RespondentRecordList dataTable = AnalysisHelpers.GetDataTable(null, _analysisModel.RespondentNumberingMethod, _analysisModel.RespondentNumberingVariable, Array.Empty<string>(), Array.Empty<string>(), _analysisModel.RespondentFilters, LighthouseProject, null, false);
            if (!dataTable.HasUniqueNumbering)
            {
                throw new Exception(dataTable.UniqueNumberingError);
            }

            _respRecHelper = new AcbcRespRecHelper
            {
                ExerciseName = _exercise.Name
            };

            // The system attribute column is required up front; RespHasValidData would otherwise
            // reject every respondent one by one.
            string sysAttKey = _respRecHelper.GetSysAttsKey();
            if (!LighthouseProject.DataManager.Schema.Columns.Contains(sysAttKey))
            {
                throw new Exception("The column " + sysAttKey + " does not exist in the data table.  It is a required column.");
            }

            _attributeCount = _analysisModel.AnalysisAttributeListManager.AttributeList.Count;

            bool respondentsIncluded = false;
            try
            {
                int idx = 0;
                foreach (RespondentRecord respondentRecord in dataTable)
                {
                    if (progress != null)
                    {
                        // Progress counts from 1, so the first of 200 records reports "Processing
                        // Respondent 1 of 200".
                        progress.Report(new ProgressUpdate(
                            NumericHelpers.ToPercentage(idx + 1, dataTable.Count, 100),
                            string.Format("Processing Respondent {0} of {1}", idx + 1, dataTable.Count),
                            null));
                    }
                    idx++;

                    // Passing true records the skip reason in _buildReport. The call also sets
                    // _respAttIdxs and _dataFormatV2 for this record, which everything below
                    // depends on.
                    if (RespHasValidData(respondentRecord, true))
                    {
                        // Replaces the design cache with this respondent's concepts; it must run
                        // before the task-building steps that index into it.
                        CacheDesign(respondentRecord);

                        long iRise = respondentRecord.RespondentNumberingValueInt64;

                        List<bool> includeLev;
                        double[] demographics;
                        PrepRespondent(respondentRecord, out includeLev, out demographics);

                        // The ID is the numeric respondent number, priors are left empty, and
                        // every respondent gets weight 1.
                        AcbcRespondent respondent = new AcbcRespondent
                        {
                            ID = iRise.ToString(),
                            Demographics = demographics,
                            Priors = null,
                            IncludedLevels = includeLev.ToArray(),
                            Weight = 1
                        };

                        PrepByo(respondentRecord, respondent);
                        PrepScreener(respondentRecord, respondent);
                        PrepTournament(respondentRecord, respondent);

                        respondents.Add(respondent);

                        respondentsIncluded = true;
                    }
                }
            }
            catch
            {
                throw;
            }

            // When at least one record was skipped with a reason, the error lists those reasons;
            // otherwise it falls back to a general message.
            if (!respondentsIncluded)
            {
                if (!String.IsNullOrWhiteSpace(_buildReport.ToString()))
                {
                    throw new Exception("No respondents were included for the following reasons:\n\n" + _buildReport?.ToString());
                }
                else
                {
                    throw new Exception("No respondents were included.  Please check your settings and/or data table.");
                }
            }

            // These three derived values need the whole record list and the exercise setup, so
            // they are built only after every respondent has been read.
            _omittedlevels = GetOmittedLevelOptions(dataTable, _exercise.AttributeListManager, _exercise.AttributeListManager.CreateAttributeManager(false));
            _summedAttributeIdx = GetSummedPriceAttribute();
            _attributeModel = GetAttributeModel();

            return respondents;
        }

        /// <summary>
        /// Gives one omitted-level option per exercise attribute, in index order. An attribute gets
        /// NoLevelsOmitted when PrepOverrideMissingToNone kept it, meaning it has a constructed
        /// level list and no valid respondent's list lacked any level. Every other attribute uses
        /// the MissingLevels option set on its analysis attribute.
        /// </summary>
        private IList<AcbcOmittedLevelOption> GetOmittedLevelOptions(RespondentRecordList respondentRecordList, AcbcAttributeListManager attributeListManager, AttributeManager attributeManager)
        {
            //check to see if Constructed lists are defined for attribute levels and override missing to none.
            List<int> overrideMissingToNone = PrepOverrideMissingToNone(attributeListManager, attributeManager, respondentRecordList);

            List<AcbcOmittedLevelOption> omittedLevelOptions = new List<AcbcOmittedLevelOption>();
            for (int i = 0; i < _attributeCount; i++)
            {
                AcbcConstructedConjointAttribute analysisAttribute = _analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(x => x.AttributeListIndex == i);

                omittedLevelOptions.Add(overrideMissingToNone.Exists(v => v == i) ? AcbcOmittedLevelOption.NoLevelsOmitted : analysisAttribute.MissingLevels);
            }

            return omittedLevelOptions;
        }

        /// <summary>
        /// Scans attributes in index order and decides on the first summed-price attribute found;
        /// any later summed-price attribute is never looked at. With summed price at index 2 coded
        /// PartWorth, the result is 2; coded Excluded, it is -1.
        /// </summary>
        private int GetSummedPriceAttribute()
        {
            for (int i = 0; i < _attributeCount; i++)
            {
                if (_exercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.SummedPrice)
                {
                    // When summed price is coded as Excluded, -1 reports that there is no
                    // summed attribute to pass on. Otherwise the index of the first summed-price
                    // attribute is returned.
                    if (_analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(x => x.AttributeListIndex == i).Coding == AttributeCodingMethod.Excluded)
                    {
                        return -1;
                    }
                    else
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds the attributes whose constructed level list every valid respondent saw in full. It
        /// starts with every Normal attribute whose level list is Constructed. It then drops any
        /// attribute for which some respondent's stored list lacks a level number.
        /// </summary>
        private List<int> PrepOverrideMissingToNone(AcbcAttributeListManager attributeListManager, AttributeManager attributeManager, RespondentRecordList respondentRecordList)
        {
            List<int> overrideMissingToNone = new List<int>();

            for (int i = 0; i < _attributeCount; i++)
            {
                var attribute = attributeListManager.Attributes[i];
                if (attribute.AttributeType == AcbcAttributeType.Normal)
                {
                    if (LighthouseProject.ListManager.FirstOrDefault(x => x.Name == attribute.LevelListName).ListType == QListType.Constructed)
                    {
                        overrideMissingToNone.Add(i);
                    }
                }
            }

            //Go back through the respondents to see if each is missing any of the constructed lists:
            for (int r = 0; r < respondentRecordList.Count && overrideMissingToNone.Count > 0; r++)
            {
                // Passing false keeps these checks out of the report, but the call still rebuilds
                // _respAttIdxs for this record, which is read just below.
                if (RespHasValidData(respondentRecordList[r], false))
                {
                    // Walking the candidate list backwards lets RemoveAt run without skipping the
                    // next entry; the outer loop stops early once no candidates remain.
                    for (int i = overrideMissingToNone.Count - 1; i >= 0; i--)
                    {
                        int attributeIdx = overrideMissingToNone[i];
                        // An attribute the respondent never saw cannot count against the override,
                        // so only shown attributes are checked.
                        if (_respAttIdxs[attributeIdx] != -1)
                        {
                            string constructedListName = attributeListManager.Attributes[attributeIdx].LevelListName;
                            if (LighthouseProject.DataManager.Schema.Columns.Contains(constructedListName) && respondentRecordList[r].NotEmpty(constructedListName))
                            {
                                string constructedListValues = respondentRecordList[r].GetString(constructedListName);

                                //See if all the constructed list records exist in the respondent...but separated by commas so there may be a missing
                                HashSet<int> targArr = new HashSet<int>(JsonConvert.DeserializeObject<int[]>("[" + constructedListValues + "]"));

                                for (int j = 0; j < attributeManager[attributeIdx].Count; j++)
                                {
                                    if (!targArr.Contains(j + 1))
                                    {
                                        overrideMissingToNone.RemoveAt(i);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // The error names the respondent by the numbering variable when
                                // that column exists, and otherwise by the record's first column.
                                string value = LighthouseProject.DataManager.Schema.Columns.Contains(_analysisModel.RespondentNumberingVariable)
                                   ? respondentRecordList[r].RespondentNumberingValueString
                                   : respondentRecordList[r].GetString(0);
                                throw new Exception("Respondent Number '" + value + "':\n\nThe required field '" + constructedListName + "' is missing or the field is empty.");
                            }
                        }
                    }
                }
            }

            return overrideMissingToNone;
        }


        /// <summary>
        /// When BYO is included, adds a single-concept BYO task built from cached design 0. When
        /// the exercise has a summed-price attribute, it also attaches per-attribute incremental
        /// price arrays. Attributes the respondent never saw keep a null entry. The summed-price
        /// attribute gets a one-element zero array.
        /// </summary>
        private void PrepByo(RespondentRecord respondentRecord, AcbcRespondent acbcRespondent)
        {
            // build incrementals
            double[][] incrementalLevelValues = new double[_respAttIdxs.Count][];

            // With BYO excluded the respondent gets neither a BYO task nor incremental values.
            if (_analysisModel.IncludeByo)
            {
                if (_exercise.AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice))
                {
                    for (int i = 0; i < _respAttIdxs.Count; i++)
                    {
                        if (_respAttIdxs[i] != -1)
                        {
                            if (_exercise.AttributeListManager.Attributes[i].AttributeType != AcbcAttributeType.SummedPrice)
                            {
                                string incrementalKey = _respRecHelper.GetByoPricesKey(i);
                                if (LighthouseProject.DataManager.Schema.Columns.Contains(incrementalKey) && respondentRecord.NotEmpty(incrementalKey))
                                {
                                    // The incremental column holds a JSON number array, one value
                                    // per level.
                                    List<double> incrementals = JsonConvert.DeserializeObject<List<double>>(respondentRecord.GetString(incrementalKey));
                                    int attLevelCount = _analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a => a.AttributeListIndex == i).Values.Count;
                                    // Values beyond the analysis attribute's level count are
                                    // dropped from the end. For example, 5 stored values on an
                                    // attribute with 3 levels keep the first 3.
                                    if (incrementals.Count > attLevelCount)
                                    {//remove excess incrementals (excess after None values were removed based on design rules)
                                        for (int j = incrementals.Count - 1; j >= attLevelCount; j--)
                                        {
                                            incrementals.RemoveAt(j);
                                        }
                                    }
                                    incrementalLevelValues[i] = incrementals.ToArray();
                                }
                                else
                                {
                                    throw new Exception("Respondent Number '" + respondentRecord.RespondentNumberingValueString + "':\n\nThe required field " + incrementalKey + " is missing or the field is empty.");
                                }
                            }
                            else
                            {
                                incrementalLevelValues[i] = new double[1];
                            }
                        }
                    }
                }

                // CacheDesign always adds the BYO concept before returning, so an empty cache here
                // would mean the cache was never filled for this respondent.
                if (_cachedDesigns.Count == 0)
                {
                    throw new Exception($"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\n" + string.Format("Design {0} is referenced but does not exist.", ByoDesignId));
                }

                // The BYO concept becomes a 1-by-N matrix with no responses.
                double[] concepts = _cachedDesigns[0];//byo concepts are always the first design that was cached
                AcbcTask task = new AcbcTask
                {
                    Concepts = concepts.ToJaggedMatrix(1, concepts.Length),
                    Responses = null,
                    Type = AcbcTaskType.BYO
                };

                acbcRespondent.IncrementalLevelValues = incrementalLevelValues;
                acbcRespondent.AddTask(task);
            }
        }

        /// <summary>
        /// Builds one screener task per screening round when screeners are included, taking
        /// concepts from the design cache. If at least one round produced concepts, it also adds
        /// every rule-rejected design as a separate one-concept screener marked not acceptable.
        /// </summary>
        private void PrepScreener(RespondentRecord respondentRecord, AcbcRespondent acbcRespondent)
        {
            if (_analysisModel.IncludeScreener)
            {
                int numScreeners = _exercise.DesignParams.NumScreeners;
                int numScreenersPerTask = _exercise.DesignParams.NumConceptsPerScreeningTask;
                bool atLeastOneScreenerAdded = false;

                for (int screenerIdx = 0; screenerIdx < numScreeners; screenerIdx++)
                {
                    double[][] screeners = new double[numScreenersPerTask][];
                    int screenerIdxInsertLoc = 0;
                    List<double> responses = new List<double>();

                    // When a "seen" column exists for the round, it lists the design index of each
                    // concept and the screener columns hold only the yes/no answers.
                    int[] seen = null;
                    string seenKey = _respRecHelper.GetScreenersSeenKey(screenerIdx);
                    if (LighthouseProject.DataManager.Schema.Columns.Contains(seenKey) && respondentRecord.NotEmpty(seenKey))
                    {
                        seen = respondentRecord.GetString(seenKey).Split(',').Select(int.Parse).ToArray();
                    }

                    for (int screenerConceptIdx = 0; screenerConceptIdx < numScreenersPerTask; screenerConceptIdx++)
                    {
                        string screenKey = _respRecHelper.GetScreenerKey(screenerIdx, screenerConceptIdx);
                        // The first missing or empty concept column ends the round, so a round
                        // with fewer concepts than the configured count leaves trailing nulls in
                        // the screeners array.
                        if (!LighthouseProject.DataManager.Schema.Columns.Contains(screenKey) || !respondentRecord.NotEmpty(screenKey))
                        {
                            break;
                        }

                        int dIdx;
                        int rVal;
                        if (seen != null)
                        {
                            dIdx = seen[screenerConceptIdx];
                            rVal = respondentRecord.GetBoolean(screenKey) != false ? 1 : 0;
                        }
                        else
                        {
                            // Without a seen list, each concept column holds
                            // "response,designIndex". For example, "1,7" means design 7 was marked
                            // acceptable.
                            string[] values = respondentRecord.GetString(screenKey).Split(',');
                            dIdx = int.Parse(values[1]);
                            rVal = int.Parse(values[0]);
                        }

                        // Design indices address _cachedDesigns directly, so index 0 is the BYO
                        // concept and anything past the end is a data error.
                        if (dIdx >= _cachedDesigns.Count)
                        {
                            throw new Exception("Respondent Number '" + respondentRecord.RespondentNumberingValueString + "':\n\n" + string.Format("Design {0} is referenced but does not exist.", dIdx));
                        }

                        screeners[screenerConceptIdx] = _cachedDesigns[dIdx];
                        responses.Add(rVal);
                        screenerIdxInsertLoc++;
                    }

                    if (screenerIdxInsertLoc > 0)
                    {
                        atLeastOneScreenerAdded = true;
                        acbcRespondent.AddTask(new AcbcTask
                        {
                            Concepts = screeners.Where(x => null != x).ToArray(),
                            Responses = responses.ToArray(),
                            Type = AcbcTaskType.Screener
                        });
                    }
                }

                if (atLeastOneScreenerAdded)
                {
                    for (int i = 0; i < _designsRejectedByRules.Count; i++)
                    {
                        int idx = _designsRejectedByRules[i];

                        if (idx >= _cachedDesigns.Count)
                        {
                            throw new Exception("Respondent Number '" + respondentRecord.RespondentNumberingValueString + "':\n\n" + string.Format("Design {0} is referenced but does not exist.", idx));
                        }

                        // Each rejected design becomes its own task, and new double[1] gives it a
                        // single response of zero.
                        AcbcTask task1 = new AcbcTask
                        {
                            Concepts = new double[1][]{_cachedDesigns[idx]},
                            Responses = new double[1],
                            Type = AcbcTaskType.Screener
                        };

                        acbcRespondent.AddTask(task1);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one Standard task per tournament column, numbered from 0 upward. It stops at the
        /// first column that is missing or empty, and skips columns whose Included property is
        /// false without ending the loop. Each task lists the concepts shown and marks exactly one
        /// as chosen.
        /// </summary>
        private void PrepTournament(RespondentRecord respondentRecord, AcbcRespondent acbcRespondent)
        {
            if (_analysisModel.IncludeTournament)
            {
                int i = 0;
                string tournamentDsnKey = _respRecHelper.GetTournamentKey(i);
                string tournamentSeenKey = _respRecHelper.GetTournamentSeenKey(i);
                while (LighthouseProject.DataManager.Schema.Columns.Contains(tournamentDsnKey) && respondentRecord.NotEmpty(tournamentDsnKey))
                {
                    if (IncludedColumn(tournamentDsnKey))
                    {
                        int[] seen;
                        int selectedConceptIdx;

                        //Prior to v9.1.20 (Dec. 2015) - the web engine and Lighthouse Studio wrote arrays of concepts
                        if (_dataFormatV2)
                        {
                            seen = respondentRecord.GetString(tournamentSeenKey).Split(',').Select(int.Parse).ToArray();
                            selectedConceptIdx = respondentRecord.GetInt32(tournamentDsnKey) - 1;//value saved as 1-based instead of 0-based value
                        }
                        else
                        {
                            // In the bracketed format the tournament column itself lists the
                            // design indices and the first listed concept counts as chosen, so
                            // "4,9,12" gives responses 1,0,0.
                            seen = respondentRecord.GetString(tournamentDsnKey).Split(',').Select(int.Parse).ToArray();
                            selectedConceptIdx = 0;
                        }

                        //new concepts
                        var task = new AcbcTask
                        {
                            Type = AcbcTaskType.Standard,
                            Concepts = MatrixExtensions.AllocateMatrix<double>(seen.Length, _cachedDesigns[0].Length)
                        };

                        List<double> responses = new List<double>();

                        for (int j = 0; j < seen.Length; j++)
                        {
                            if (seen[j] >= _cachedDesigns.Count)
                            {
                                throw new Exception(string.Format("Respondent Number '{0}':\n\nDesign {1} is referenced but does not exist.", respondentRecord.RespondentNumberingValueString, seen[j]));
                            }

                            double[] concept = _cachedDesigns[seen[j]];
                            // BlockCopy counts bytes, hence the length multiplied by
                            // sizeof(double).
                            Buffer.BlockCopy(concept, 0, task.Concepts[j], 0, concept.Length * sizeof(double));

                            responses.Add(j == selectedConceptIdx ? 1 : 0);
                        }

                        task.Responses = responses.ToArray();

                        acbcRespondent.AddTask(task);
                    }

                    i++;
                    tournamentDsnKey = _respRecHelper.GetTournamentKey(i);
                    tournamentSeenKey = _respRecHelper.GetTournamentSeenKey(i);
                }
            }
        }

        /// <summary>
        /// Builds the flat included-level list: one flag per level for each exercise attribute in
        /// turn, so its length is the total level count of the analysis attributes. Demographics
        /// are always returned as null.
        /// </summary>
        private void PrepRespondent(RespondentRecord respondentRecord, out List<bool> includeLev, out double[] demographics)
        {
            demographics = null;
            includeLev = new List<bool>();

            for (int i = 0; i < _attributeCount; ++i)
            {
                var attribute = _exercise.AttributeListManager.Attributes[i];
                var analysisAttribute = _analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(x => x.AttributeListIndex == i);

                bool hasListInDataTable = false;
                bool includeAttribIfNotInListInDataTable = true;
                // Attributes the respondent never saw get every level flagged false.
                if (_respAttIdxs[i] != -1)
                {
                    if (attribute.AttributeType == AcbcAttributeType.Normal)
                    {
                        IQList levelList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == attribute.LevelListName);
                        // Only a constructed level list can limit the levels. It must be present
                        // for a shown attribute and is parsed as 1-based level numbers; for
                        // example, "1,3" on four levels gives true,false,true,false.
                        if (levelList.ListType == QListType.Constructed)
                        {
                            if (!LighthouseProject.DataManager.Schema.Columns.Contains(levelList.Name) || respondentRecord.IsEmpty(levelList.Name))
                            {
                                throw new Exception("Respondent Number '" + respondentRecord.RespondentNumberingValueString + "':\n\nThe required field '" + levelList.Name + "' is missing or the field is empty.");
                            }

                            hasListInDataTable = true;

                            string values = respondentRecord.GetString(levelList.Name);
                            var targArr = new HashSet<int>(JsonConvert.DeserializeObject<int[]>("[" + values + "]"));

                            for (int j = 0; j < analysisAttribute.Values.Count; j++)
                            {
                                includeLev.Add(targArr.Contains(j + 1));
                            }
                        }
                    }
                }
                else
                {
                    includeAttribIfNotInListInDataTable = false;
                }

                // if an attribute had no array defined in the respondent file then add all levels
                if (!hasListInDataTable)
                {
                    for (int j = 0; j < analysisAttribute.Values.Count; j++)
                    {
                        includeLev.Add(includeAttribIfNotInListInDataTable);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds _cachedDesigns and _designsRejectedByRules for one respondent. Position 0 is
        /// the BYO concept and the unpacked designs follow in order. Each concept is rewritten from
        /// the respondent's attribute order into exercise attribute order, with 0 for attributes
        /// the respondent did not see.
        /// </summary>
        private void CacheDesign(RespondentRecord respondentRecord)
        {
            // load up designs from SYS_Atts and SYS_ByoDsns
            _cachedDesigns = new List<double[]>();
            _designsRejectedByRules = new List<int>();
            double[] attValues = new double[_respAttIdxs.Count];

            string byoKey = _respRecHelper.GetSysByoKey();
            double[] byoValues = null;
            // A combined BYO column takes precedence. It lists values in the respondent's
            // attribute order, so with _respAttIdxs [1,2,0,-1] and values "5,2,7" the BYO concept
            // becomes 2,7,5,0.
            if (LighthouseProject.DataManager.Schema.Columns.Contains(byoKey) && respondentRecord.NotEmpty(byoKey))
            {
                byoValues = respondentRecord.GetString(byoKey).Split(',').Select(s => NumericHelpers.ToDouble(s)).ToArray();
            }

            for (int i = 0; i < _respAttIdxs.Count; i++)
            {
                if (_respAttIdxs[i] != -1)
                {
                    if (byoValues != null)
                    {
                        attValues[i] = byoValues[_respAttIdxs[i]];
                    }
                    else
                    {
                        // Without the combined column, each shown attribute needs its own BYO
                        // column. Normal attributes store a level number and summed price stores a
                        // price; any other attribute type throws.
                        string byokey = _respRecHelper.GetByoKey(i);
                        if (!LighthouseProject.DataManager.Schema.Columns.Contains(byokey))
                        {
                            throw new Exception("The column " + byokey + " does not exist in the data table.  It is a required column.");
                        }

                        if (respondentRecord.IsNull(byokey))
                        {
                            throw new Exception("Respondent number " + respondentRecord.RespondentNumberingValueString + " is missing data for required column " + byokey + ". Please email support@vendor.example for assistance.");
                        }

                        switch (_exercise.AttributeListManager.Attributes[i].AttributeType)
                        {
                            case AcbcAttributeType.Normal:
                                attValues[i] = respondentRecord.GetInt64(byokey);
                                break;
                            case AcbcAttributeType.SummedPrice:
                                attValues[i] = respondentRecord.GetDouble(byokey);
                                break;
                            default:
                                throw new Exception("An unexpected error has occurred with attribute " + (i + 1) + ".  Please contact email support@vendor.example for assistance.");
                        }
                    }
                }
                else
                {
                    attValues[i] = 0;
                }
            }

            _cachedDesigns.Add(attValues);//cache here (for byo)

            //get additional screener and tournament designs
            List<double[]> designs = _respRecHelper.UnpackDesigns(LighthouseProject, respondentRecord);
            // Without unpacked designs, only the BYO concept is cached and no rejected designs are
            // recorded.
            if (designs == null)
            {
                return;
            }

            _designsRejectedByRules.AddRange(_respRecHelper.UnpackRejectedDesigns(LighthouseProject, respondentRecord));

            //pull out just the design parts (don't care about responses and concept indices):
            foreach (double[] design in designs)
            {
                attValues = new double[_respAttIdxs.Count];
                for (int i = 0; i < _respAttIdxs.Count; i++)
                {
                    if (_respAttIdxs[i] != -1)
                    {
                        // Each unpacked design has a leading value before the attribute values,
                        // hence the +1. With _respAttIdxs [1,2,0,-1], the design 9,4,1,3 becomes
                        // 1,3,4,0.
                        attValues[i] = design[_respAttIdxs[i] + 1];
                    }
                    else
                    {
                        attValues[i] = 0;
                    }
                }
                _cachedDesigns.Add(attValues);//cache here (for screener and tournament)
            }
        }

        /// <summary>
        /// Decides whether a record holds usable ACBC data, and as a side effect sets _dataFormatV2
        /// and _respAttIdxs for it. A record needs the system attribute list with at least two
        /// attributes, each within the exercise's range. It also needs data for at least one
        /// included section: BYO, the first screener concept, or the first tournament. When
        /// addToBuildReport is true, each rejection appends its reason.
        /// </summary>
        private bool RespHasValidData(RespondentRecord respondentRecord, bool addToBuildReport)
        {
            string sysAttKey = _respRecHelper.GetSysAttsKey();
            if (!LighthouseProject.DataManager.Schema.Columns.Contains(sysAttKey) || respondentRecord.IsEmpty(sysAttKey))
            {
                if (addToBuildReport)
                {
                    _buildReport.Append("\nRespondent '" + respondentRecord.RespondentNumberingValueString + "' was not included in the analysis because ACBC data does not exist for the respondent.");
                }
                return false;
            }

            string respAttsVals = respondentRecord.GetString(sysAttKey);
            _dataFormatV2 = false;
            // A list without a leading bracket is the newer format. It is wrapped so it parses as
            // JSON, and the flag is set for PrepTournament.
            if (respAttsVals[0] != '[')
            {
                respAttsVals = "[" + respAttsVals + "]";
                _dataFormatV2 = true;
            }
            int[] respAtts = Newtonsoft.Json.JsonConvert.DeserializeObject<int[]>(respAttsVals);

            if (respAtts.Length < 2)
            {
                if (addToBuildReport)
                {
                    _buildReport.Append("\nRespondent '" + respondentRecord.RespondentNumberingValueString + "' was not included in the analysis because fewer than two attributes were included in their exercise.");
                }
                return false;
            }

            _respAttIdxs = new List<int>();
            for (int i = 0; i < _attributeCount; i++)
            {
                _respAttIdxs.Add(-1);
            }

            try
            {
                for (int i = 0; i < respAtts.Length; i++)
                {
                    // Attribute numbers are 1-based, so "3,1,2" with four attributes gives
                    // [1,2,0,-1]. A number above the attribute count or below 1 falls outside the
                    // list and lands in the catch below.
                    _respAttIdxs[respAtts[i] - 1] = i;//This index shifting occurs to re-order the values according to the order they appear in the exercise design.
                }
            }
            catch (Exception)
            {
                if (addToBuildReport)
                {
                    _buildReport.Append("\nRespondent '" + respondentRecord.RespondentNumberingValueString + "' was not included in the analysis because the number of attributes in the data was larger than the number specified in the exercise.");
                }
                return false;
            }

            //Make sure all the necessary questions are there:
            if (_analysisModel.IncludeByo)
            {
                string byoKey = _respRecHelper.GetSysByoKey();
                if (LighthouseProject.DataManager.Schema.Columns.Contains(byoKey) && respondentRecord.NotEmpty(byoKey))
                {
                    return true;
                }
                else if (respAtts.Select(iAttIdx => _respRecHelper.GetByoKey(iAttIdx - 1)).Where(byokey => LighthouseProject.DataManager.Schema.Columns.Contains(byokey) && IncludedColumn(byokey)).All(byokey => !respondentRecord.IsEmpty(byokey)))
                {
                    return true;
                }
            }

            if (_analysisModel.IncludeScreener)
            {
                string screenerKey = _respRecHelper.GetScreenerKey(0, 0);
                if (LighthouseProject.DataManager.Schema.Columns.Contains(screenerKey) && IncludedColumn(screenerKey) && respondentRecord.NotEmpty(screenerKey))
                {
                    return true;
                }
            }

            if (_analysisModel.IncludeTournament)
            {
                string  tournamentKey = _respRecHelper.GetTournamentKey(0);
                if (LighthouseProject.DataManager.Schema.Columns.Contains(tournamentKey) && IncludedColumn(tournamentKey) && respondentRecord.NotEmpty(tournamentKey))
                {
                    return true;
                }
            }

            if (addToBuildReport)
            {
                _buildReport.Append("\nRespondent '" + respondentRecord.RespondentNumberingValueString + "' was not included in the analysis because of missing ACBC data.");
            }
            return false;
        }

        /// <summary>
        /// Builds the attribute model passed to the search: one attribute per analysis attribute,
        /// with its preference order, its coding method and a level entry for each analysis value.
        /// Only Normal attributes supply a preference order; others get None.
        /// </summary>
        private AttributeModel GetAttributeModel()
        {
            AttributeModel attModel = new AttributeModel();
            var attListManager = _exercise.AttributeListManager;
            AttributeManager attributeManager = attListManager.CreateAttributeManager(false);

            for (int i = 0; i < _analysisModel.AnalysisAttributeListManager.AttributeList.Count; i++)
            {
                IAcbcAttribute att = attListManager.Attributes[i];
                AttributeRankOrder rankOrder = AttributeRankOrder.None;
                switch (att.AttributeType)
                {
                    case AcbcAttributeType.Normal:
                        rankOrder = ((AcbcAttribute)att).PreferenceOrder;
                        break;
                    case AcbcAttributeType.SummedPrice:
                        rankOrder = AttributeRankOrder.None;
                        break;
                    default:
                        rankOrder = AttributeRankOrder.None;
                        break;
                }

                var conAtt = _analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(x => x.AttributeListIndex == i);
                AttributeCodingMethod coding = AttributeCodingMethod.Linear;
                // Coding values map one to one; any value not listed keeps the Linear default.
                switch (conAtt.Coding)
                {
                    case AttributeCodingMethod.Excluded:
                        coding = AttributeCodingMethod.Excluded;
                        break;
                    case AttributeCodingMethod.PartWorth:
                        coding = AttributeCodingMethod.PartWorth;
                        break;
                    case AttributeCodingMethod.UserSpecified:
                        coding = AttributeCodingMethod.UserSpecified;
                        break;
                    case AttributeCodingMethod.Linear:
                        coding = AttributeCodingMethod.Linear;
                        break;
                    case AttributeCodingMethod.LogLinear:
                        coding = AttributeCodingMethod.LogLinear;
                        break;
                    case AttributeCodingMethod.Piecewise:
                        coding = AttributeCodingMethod.Piecewise;
                        break;
                }

                if (att.AttributeType == AcbcAttributeType.SummedPrice)
                {
                    coding = AttributeCodingMethod.PartWorth;
                }

                // A summed-price attribute always gets part-worth coding in this model, whatever
                // coding was chosen, and its level labels show the price value.
                attModel.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(attributeManager[i].DisplayText, rankOrder, att.AttributeType == AcbcAttributeType.SummedPrice));
                attModel.AttributeCodingMethods.Add(i, coding);
                for (int j = 0; j < conAtt.Values.Count; j++)
                {
                    double val = conAtt.Values[j];
                    // A summed-price level is labelled with the attribute label, a colon and the
                    // level's value. Other attributes use the exercise level's own label at the
                    // same position.
                    string label = att.AttributeType == AcbcAttributeType.SummedPrice ? attributeManager[i].GetInternalLabelOrDisplayText() + ": " + val.ToFriendlyString() : attributeManager[i][j].GetInternalLabelOrDisplayText();
                    ((List<AttributeLevel>)(attModel[i])).Add(new AttributeLevel(label, val));
                }
            }

            return attModel;
        }

        /// <summary>
        /// A column without an "Included" extended property counts as included; otherwise the
        /// stored boolean decides.
        /// </summary>
        private bool IncludedColumn(string columnName)
        {
            DataColumn column = LighthouseProject.DataManager.Schema.Columns[columnName];
            return !column.ExtendedProperties.ContainsKey("Included") || (bool)column.ExtendedProperties["Included"];
        }

		#endregion Methods
	}
}
