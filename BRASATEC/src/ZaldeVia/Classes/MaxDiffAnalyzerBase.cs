/*
 * Turns a MaxDiff exercise's respondent records into MaxDiffRespondent objects and run statistics
 * for the subclasses' Run methods to estimate. Initialize must run first, because it fills
 * IncludedTasks and creates the direct-logic dictionary. GetList must run before GetRespondents
 * whenever the list is constructed, because it sets ItemCount, which the missing-item tracker is
 * built from. GetDataTable loads the records, and PrepDbAnchoredScalingDirectLogic compiles the
 * direct anchor logic. GetRespondents then builds tasks in one of two ways: from a pregenerated
 * binary design file (GetDesignFile, GetDesignForRespondent, GetTasks) or from each respondent's
 * JSON design (GetOnTheFlyTasks). Both paths add to the counters in the shared MaxDiffRunStats.
 */
using LighthouseStudio.Core.ViewModels;
using Newtonsoft.Json;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.MaxDiff.Design.Abstractions;
using BRASATEC.Files.Readers.MaxDiff.Design.Binary;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using MaxDiffTask = BRASATEC.Data.MaxDiff.Abstractions.MaxDiffTask;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Subclasses supply Run. Everything else here is helpers that share protected state, filled in
    /// by Initialize and GetList and read by GetRespondents.
    /// </summary>
    public abstract class MaxDiffAnalyzerBase: IAnalyzer
    {
        #region Fields

        /// <summary>
        /// Set by Initialize. Progress messages go out with NaN as the value, so they carry status
        /// text and no percentage.
        /// </summary>
        protected IProgress<ProgressUpdate> Progress;
        protected IWin32Window Win32Window;
        /// <summary>
        /// Holds the parent list's item count, set by GetList, and is passed to
        /// MaxDiffMissingItemInfo. It stays 0 until GetList has run.
        /// </summary>
        protected int ItemCount;
        /// <summary>
        /// Created only when the item list is constructed. Otherwise it stays null, and the
        /// null-conditional AddRespondent calls do nothing.
        /// </summary>
        protected MaxDiffMissingItemInfo MissingItemInfo;
        /// <summary>
        /// Zero-based set indices to analyse. Task-building iterates this list, so a set missing
        /// from it never becomes a task.
        /// </summary>
        protected List<int> IncludedTasks;

        /// <summary>
        /// Created only when an HB run has covariates in its alpha matrix. It is read only under
        /// that same condition.
        /// </summary>
        private HBCovariateHelper _hbCovariateHelper;
        /// <summary>
        /// Keyed by the text of each direct logic expression. Duplicate expressions therefore share
        /// one compiled function.
        /// </summary>
        private Dictionary<string, Func<RespondentRecord, MaxDiffBinaryAnchorResponse>> _directLogicToResponseFunctions;

        #endregion
        #region Abstract Methods

        /// <summary>
        /// Each concrete analyzer supplies its own Run.
        /// </summary>
        public abstract Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel analysisManagerWindowViewModel, System.Windows.Window window);

        #endregion

        #region Properties

        protected MaxDiffExercise Exercise { get; }
        protected MaxDiffExerciseAnalysisModel AnalysisModel { get; }

        #endregion
        #region Constructor

        /// <summary>
        /// Stores the project, exercise and analysis model without checking them. Progress, the
        /// included tasks and the direct-logic map stay unset until Initialize is called.
        /// </summary>
        protected MaxDiffAnalyzerBase(ILighthouseProject lighthouseProject, MaxDiffExercise exercise, MaxDiffExerciseAnalysisModel analysisModel)
        {
            Exercise = exercise;
            AnalysisModel = analysisModel;
            LighthouseProject = lighthouseProject;
        }

        #endregion
        #region Protected Methods

        public ILighthouseProject LighthouseProject { get; }

        /// <summary>
        /// Must be called before PrepDbAnchoredScalingDirectLogic and GetRespondents, because both
        /// read the dictionary created here, and task building reads IncludedTasks.
        /// </summary>
        protected internal void Initialize(IProgress<ProgressUpdate> progress, IWin32Window win32Window)
        {
            Progress = progress;
            Win32Window = win32Window;

            // Passes GetIncludedTasks the number of project questions whose names begin with the
            // exercise name and an underscore. For an exercise named Brand, that counts questions
            // such as Brand_1_b.
            IncludedTasks = AnalysisModel.GetIncludedTasks(LighthouseProject.QuestionManager.CountQuestionsWithPrefix(Exercise.Name + "_"));
            // Replaced with an empty map on every call. The direct logic must be compiled again
            // afterwards.
            _directLogicToResponseFunctions = new Dictionary<string, Func<RespondentRecord, MaxDiffBinaryAnchorResponse>>();
        }

        /// <summary>
        /// Returns only respondents who end up with at least one task. Each is also added to
        /// respondentNumbers and counted in runStats.TotalResps. Respondents with no tasks are
        /// listed by ID in excludedRespondentsNoTasks. Cancellation ends the loop after the current
        /// record and returns the respondents built so far.
        /// </summary>
        protected internal List<MaxDiffRespondent> GetRespondents(IQList itemsList, string statusPrefix, RespondentRecordList respondentRecordList, StringCollection respondentNumbers, MaxDiffRunStats runStats,
            ref List<string> excludedRespondentsNoTasks, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var designID = Exercise.ExerciseId;
            // A purely numeric exercise id gets the MXD prefix so it matches the exercise id
            // parsed from each respondent's design field. For example, 3 becomes MXD3.
            if (designID.IsPositiveInteger())
                designID = "MXD" + Exercise.ExerciseId;

            var bWarnedAboutDesignError = false;
            var respondents = new List<MaxDiffRespondent>();

            var alphaInfo = AnalysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo;
            // Covariates are used only for HB estimation with a covariate alpha matrix and at
            // least one included covariate. Every other case leaves Demographics null.
            var includeCovariates = AnalysisModel.AnalysisType == AnalysisType.MaxDiffHb && alphaInfo.XmlType == Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Covariates && alphaInfo.NumIncludedCovariates > 0;
            if (includeCovariates)
            {
                _hbCovariateHelper = new HBCovariateHelper(alphaInfo, LighthouseProject);
                _hbCovariateHelper.RecodeIncludedCovariates();
            }

            // A constructed list needs per-respondent missing-item tracking. With any other list,
            // an on-the-fly exercise is switched to pregenerated, so the on-the-fly branch below
            // runs only for constructed lists.
            if (itemsList.ListType == QListType.Constructed)
            {
                MissingItemInfo = new MaxDiffMissingItemInfo(AnalysisModel.MissingItemSettings, itemsList, ItemCount);
            }
            else if (Exercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.OnTheFly)
            {
                // This writes to the shared Exercise object, so the changed generation type stays
                // in effect after this call.
                Exercise.DesignParams.GenerationType = MaxDiffDesignGenerationType.Pregenerated;
            }

            if (Exercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.Pregenerated)
            {
                #region Pregenerated design

                // A numeric design id, separate from the string designID above. GetDesignFile
                // throws unless it equals the id in the file header.
                var designId = Exercise.DesignParams.DesignId;

                var designFile = GetDesignFile(designId);
                // Only designs of type Generated also require a matching designer version in each
                // respondent's design field.
                var staticDesignRequired = designFile.HeaderInfo.DesignType == DesignGenerationType.Generated;
                var designIdFile = designFile.HeaderInfo.DesignId.ToString();
                var designerVersionFile = designFile.HeaderInfo.DesignerVersion.ToString();
                
                foreach (var respondentRecord in respondentRecordList)
                {
                    // Respondents who saw a different design are skipped without being added to
                    // the exclusion list, but cancellation is still checked before moving on.
                    if (!RespHasValidDesign(respondentRecord, designID, designIdFile, designerVersionFile, staticDesignRequired, ref bWarnedAboutDesignError))
                    {
                        if (cancellationToken.IsCancellationRequested)
                            break;
                        continue;
                    }

                    // The number reported is the count of accepted respondents plus one, not the
                    // position in respondentRecordList. Skipped records therefore do not advance
                    // it.
                    Progress?.Report(double.NaN, statusPrefix + (runStats.TotalResps + 1));
                    progress?.Report(new ProgressUpdate(0, statusPrefix + (runStats.TotalResps + 1)));

                    var respondent = new MaxDiffRespondent();

                    // Throws if the respondent has no version field. For constructed lists it
                    // returns the version with items remapped into parent-list indices.
                    var designVersion = GetDesignForRespondent(respondentRecord, designFile.Designs, itemsList);
                    
                    respondent.ID = respondentRecord.RespondentNumberingValueString;
                    // With no weight variable, every weight is 1. With one, an empty field gives 0
                    // and any other value is read as a double.
                    respondent.Weight = string.IsNullOrEmpty(AnalysisModel.RespondentWeightVariable) ? 1 : respondentRecord.IsEmpty(AnalysisModel.RespondentWeightVariable) ? 0 : respondentRecord.GetDouble(AnalysisModel.RespondentWeightVariable);
                    respondent.Tasks = GetTasks(respondentRecord, designVersion, runStats);
                    // Holds one entry per DirectLogic expression, in the same order, or null when
                    // direct logic is off.
                    respondent.ItemAnchorResponses = AnalysisModel.UseDirectLogicInAnalysis ? GetAnchorResponses(respondentRecord).ToArray() : null;

                    // A null or empty task array sends the respondent to the exclusion list
                    // instead.
                    if (respondent.Tasks?.Length > 0)
                    {
                        MissingItemInfo?.AddRespondent(respondentRecord);

                        respondent.Demographics = includeCovariates ? _hbCovariateHelper.GetDemographics(respondentRecord) : null;

                        respondents.Add(respondent);
                        respondentNumbers.Add(respondentRecord.RespondentNumberingValueString);
                        runStats.TotalResps += 1;
                        GetIncludedSetCount(runStats.IncludeBest, runStats.IncludeWorst, respondentRecord, out int bestSetCount, out int worstSetCount);
                    }
                    else
                        excludedRespondentsNoTasks.Add(respondent.ID);

                    if (cancellationToken.IsCancellationRequested)
                        break;
                }

                #endregion
            }
            else
            {
                #region On-the-fly design

                // Has no design-validity check. Each respondent's sets come from the JSON design
                // stored in their own record.
                foreach (var respondentRecord in respondentRecordList)
                {
                    Progress?.Report(double.NaN, statusPrefix + (runStats.TotalResps + 1));
                    progress?.Report(new ProgressUpdate(0, statusPrefix + (runStats.TotalResps + 1)));

                    var respondent = new MaxDiffRespondent();
                    respondent.ID = respondentRecord.RespondentNumberingValueString;
                    respondent.Weight = string.IsNullOrEmpty(AnalysisModel.RespondentWeightVariable) ? 1 : respondentRecord.IsEmpty(AnalysisModel.RespondentWeightVariable) ? 0 : respondentRecord.GetDouble(AnalysisModel.RespondentWeightVariable);
                    respondent.Tasks = GetOnTheFlyTasks(respondentRecord, runStats);
                    respondent.ItemAnchorResponses = AnalysisModel.UseDirectLogicInAnalysis ? GetAnchorResponses(respondentRecord).ToArray() : null;

                    if (respondent.Tasks?.Length > 0)
                    {
                        MissingItemInfo?.AddRespondent(respondentRecord);

                        respondent.Demographics = includeCovariates ? _hbCovariateHelper.GetDemographics(respondentRecord) : null;

                        respondents.Add(respondent);
                        respondentNumbers.Add(respondentRecord.RespondentNumberingValueString);
                        runStats.TotalResps += 1;
                        GetIncludedSetCount(runStats.IncludeBest, runStats.IncludeWorst, respondentRecord, out int bestSetCount, out int worstSetCount);
                    }
                    else
                        excludedRespondentsNoTasks.Add(respondent.ID);

                    if (cancellationToken.IsCancellationRequested)
                        break;
                }


                #endregion
            }

            return respondents;
        }

        /// <summary>
        /// Throws if either the exercise's list or its parent list is missing. ItemCount is taken
        /// from the parent list, so a constructed list is sized by all the items it can draw from.
        /// </summary>
        protected IQList GetList(out PredefinedList parentList)
        {
            var exerciseList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == Exercise.ListName);
            if (exerciseList == null)
                throw new Exception($@"The list ({Exercise.ListName}) that was associated with this exercise does not exist.");

            parentList = LighthouseProject.ListManager.GetParentListByNameOrDefault(Exercise.ListName);
            if (parentList == null)
                throw new Exception("The parent list that was associated with this exercise does not exist.");

            ItemCount = parentList.Count;
            return exerciseList;
        }

        /// <summary>
        /// Returns null unless both the exercise and the analysis use indirect dual-response
        /// scaling. Stored keys 1, 2 and 3 map to the three anchor answers. Any other key maps to
        /// Missing.
        /// </summary>
        protected IDictionary<MaxDiffDualAnchorResponse, string> GetDualAnchorText()
        {
            if (Exercise.UseIndirectScaling && AnalysisModel.UseIndirectInAnalysis)
            {
                var indirectText = new Dictionary<MaxDiffDualAnchorResponse, string>();
                foreach (var response in Exercise.IndirectResponses)
                {
                    var anchor = MaxDiffDualAnchorResponse.Missing;
                    switch (response.Key)
                    {
                        case 1:
                            anchor = MaxDiffDualAnchorResponse.AllAreImportant;
                            break;
                        case 2:
                            anchor = MaxDiffDualAnchorResponse.SomeAreImportant;
                            break;
                        case 3:
                            anchor = MaxDiffDualAnchorResponse.NoneAreImportant;
                            break;
                    }
                    // Dictionary.Add throws ArgumentException on a repeated key. That happens if
                    // two stored keys fall outside 1–3, since both map to Missing, or if any key
                    // falls outside 1–3, because Missing is added again below.
                    indirectText.Add(anchor, response.Value);
                }
                indirectText.Add(MaxDiffDualAnchorResponse.Missing, "Missing");
                return indirectText;
            }

            return null;
        }

        /// <summary>
        /// Counts analysis takes its response type from the exercise. HB, latent class and logit
        /// take it from their own settings. Any other analysis type falls back to BestOnly.
        /// </summary>
        protected MaxDiffIncludedResponses GetIncludedResponses()
        {
            MaxDiffIncludedResponses includedResponses;
            switch (AnalysisModel.AnalysisType)
            {
                case AnalysisType.MaxDiffCounts:
                    includedResponses = Exercise.MaxDiffResponseType;
                    break;

                case AnalysisType.MaxDiffHb:
                    includedResponses = AnalysisModel.HbSettings.IncludedResponses;
                    break;

                case AnalysisType.MaxDiffLatentClass:
                    includedResponses = AnalysisModel.LatentClassSettings.IncludedResponses;
                    break;

                case AnalysisType.MaxDiffLogit:
                    includedResponses = AnalysisModel.LogitSettings.IncludedResponses;
                    break;

                default:
                    includedResponses = MaxDiffIncludedResponses.BestOnly;
                    break;
            }

            return includedResponses;
        }

        /// <summary>
        /// Combines the two model flags: both on gives Both, one on gives its own method, and
        /// neither gives None.
        /// </summary>
        protected MaxDiffAnchorMethod GetAnchorMethod()
        {
            if (AnalysisModel.UseDirectLogicInAnalysis && AnalysisModel.UseIndirectInAnalysis)
                return MaxDiffAnchorMethod.Both;

            if (AnalysisModel.UseDirectLogicInAnalysis)
                return MaxDiffAnchorMethod.DirectBinary;

            if (AnalysisModel.UseIndirectInAnalysis)
                return MaxDiffAnchorMethod.DualResponse;

            return MaxDiffAnchorMethod.None;
        }

        /// <summary>
        /// Always requests sys_RespNum and the exercise's design-id and version fields. The
        /// constructed list field is added when the list is constructed, and the same list is
        /// passed as both field arguments.
        /// </summary>
        protected RespondentRecordList GetDataTable(AnalysisType analysisType, IQList oList, bool bIgnoreRespNumError = false)
        {
            Progress?.Report(double.NaN, "Retrieving respondent data from database");

            string designIDName = "sys_MXDDesignID_" + Exercise.Name;
            string designVersionName = "sys_MXDVersion_" + Exercise.Name;

            var simVars = new List<string>
            {
                "sys_RespNum",
                designIDName,
                designVersionName
            };

            if (oList.ListType == QListType.Constructed)
                simVars.Add(oList.Name);

            // Only HB and latent class keep the model's respondent numbering. Every other analysis
            // type numbers respondents internally.
            var method = this.AnalysisModel.RespondentNumberingMethod;
            switch (analysisType)
            {
                case AnalysisType.MaxDiffHb:
                case AnalysisType.MaxDiffLatentClass:
                    break;
                default:
                    method = RespondentNumberingMethod.Internal;
                    break;
            }

            return AnalysisHelpers.GetDataTable(Progress, method, AnalysisModel.RespondentNumberingVariable, simVars, simVars, AnalysisModel.RespondentFilters, LighthouseProject, null, bIgnoreRespNumError);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Any failure to read the file becomes a single message naming the file. A file whose
        /// header id differs from lDesignId is rejected as the wrong version.
        /// </summary>
        private MaxDiffDesignBinaryFileReadResult GetDesignFile(long lDesignId)
        {
            var designPath = Exercise.GetDesignFilePath(false);

            MaxDiffDesignBinaryFileReadResult fileRead;
            try
            {
                fileRead = new MaxDiffDesignBinaryFileReader().ReadDesignFile(designPath);
            }
            catch (Exception)
            {
                throw new Exception("An error occurred during estimation. The design file " + Path.GetFileName(designPath) + " is missing or could not be opened.");
            }

            if (lDesignId != Convert.ToInt64(fileRead.HeaderInfo.DesignId))
            {
                throw new Exception("Incorrect design file version.");
            }

            return fileRead;
        }

        /// <summary>
        /// Builds one task per included set that has a best or worst answer to use. Item indices
        /// are zero-based and recorded answers are one-based. For example, a stored best of 4
        /// becomes item 3, which must appear in that set's items or the run stops.
        /// </summary>
        private MaxDiffTask[] GetTasks(RespondentRecord respondentRecord, MaxDiffDesignVersion version, MaxDiffRunStats runStats)
        {
            bool bIncludeBest = runStats.IncludeBest;
            bool bIncludeWorst = runStats.IncludeWorst;
            int numItemsPerSet = runStats.NumItemsPerSet;

            var tasks = new List<MaxDiffTask>();
            foreach (int t in IncludedTasks)
            {
                bool includeBestSet, includeWorstSet;
                ShouldIncludeSetBestWorst(t, bIncludeBest, bIncludeWorst, respondentRecord, out includeBestSet, out includeWorstSet);
                // A set is kept if either side applies. A worst-only set still becomes a task.
                if (includeBestSet | includeWorstSet)
                {
                    var task = new MaxDiffTask();
                    int[] items;
                    try
                    {
                        // A set index beyond the version's task array stops the run with the
                        // one-based set number in the message.
                        items = version.Tasks[t].Items;
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new Exception(string.Format("The design for respondent '{0}' does not contain a set {1}. There may be a corruption in the design file and/or data file. Please check the design or contact support for assistance.", respondentRecord.InternalRespondentNumber, t + 1));
                    }
                    // Field names follow the pattern Name_set_b, Name_set_w and Name_set_anchor.
                    // For example, t = 0 in exercise Brand reads Brand_1_b, Brand_1_w and
                    // Brand_1_anchor.
                    var qBestName = string.Format("{0}_{1}", Exercise.Name, t + 1);

                    if (includeBestSet)
                    {
                        var bestName = qBestName + "_b";
                        // ShouldIncludeSetBestWorst tests IsNull, but this tests NotEmpty. A
                        // non-null empty answer keeps the set while leaving Best as MaxDiffTask
                        // initialised it.
                        if (respondentRecord.NotEmpty(bestName))
                        {
                            task.Best = respondentRecord.GetInt32(bestName) - 1;
                            if (!items.Contains(task.Best))
                                throw new Exception(string.Format("Respondent '{0}': The value for data field '{1}' is not an item in the design for this set. There may be a corruption in the design file and/or data file. Please contact support for assistance.", respondentRecord.InternalRespondentNumber, bestName));
                        }
                    }
                    if (includeWorstSet)
                    {
                        var worstName = qBestName + "_w";
                        if (respondentRecord.NotEmpty(worstName))
                        {
                            task.Worst = respondentRecord.GetInt32(worstName) - 1;
                            if (!items.Contains(task.Worst))
                                throw new Exception(string.Format("Respondent '{0}': The value for data field '{1}' is not an item in the design for this set. There may be a corruption in the design file and/or data file. Please contact support for assistance.", respondentRecord.InternalRespondentNumber, worstName));
                        }
                    }

                    var dualAnchorResp = MaxDiffDualAnchorResponse.Missing;
                    // Dual anchors are read only for non-counts analyses with indirect scaling on
                    // in both the exercise and the model. An empty field stays Missing.
                    if (AnalysisModel.AnalysisType != AnalysisType.MaxDiffCounts && Exercise.UseIndirectScaling && AnalysisModel.UseIndirectInAnalysis)
                    {
                        string tempRespName = string.Format("{0}_{1}_anchor", Exercise.Name, t + 1);
                        try
                        {
                            if (!respondentRecord.IsEmpty(tempRespName))
                            {
                                dualAnchorResp = DbToDualAnchorResponse(respondentRecord.GetInt32(tempRespName));
                            }
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(string.Format("{0} - Unable to get indirect dual-response data for the following reason:\n{1}", DateTime.Now, e));
                            // Every exception in the block above ends up here, including a value
                            // outside 1–3 rejected by DbToDualAnchorResponse. Each is logged to
                            // Trace and reported as missing anchored data.
                            throw new Exception("The analysis settings currently include Dual-Response Indirect answers, but no anchored data exist (" + tempRespName + ") for respondent '" +
                                                respondentRecord.RespondentNumberingValueString +
                                                "'. If Dual-Response Indirect data was not collected, uncheck Indirect Dual-Response on the Format tab of the MaxDiff exercise window.");
                        }
                    }
                    task.AnchorResponse = dualAnchorResp;

                    task.Items = items;

                    // Tallies choices by screen position. For example, with items {5,2,9} and Best
                    // 2, BestByPos[1] is incremented. The set must hold at least NumItemsPerSet
                    // items.
                    for (int i = 0; i < numItemsPerSet; i++)
                    {
                        if (includeBestSet && items[i] == task.Best) 
                            runStats.BestByPos[i]++;

                        if (includeWorstSet && items[i] == task.Worst) 
                            runStats.WorstByPos[i]++;
                    }
                    if (includeBestSet) 
                        runStats.TotalBestSets++;

                    if (includeWorstSet) 
                        runStats.TotalWorstSets++;

                    tasks.Add(task);
                }
            }

            return tasks.ToArray();
        }

        /// <summary>
        /// Only 1, 2 and 3 are accepted. The stored number is cast straight to the enum value.
        /// </summary>
        private MaxDiffDualAnchorResponse DbToDualAnchorResponse(long val)
        {
            if (val < 4 && val > 0)
            {
                return (MaxDiffDualAnchorResponse)(int)val;
            }

            throw new Exception("Indirect Question response must be between 1 and 3.");
        }

        /// <summary>
        /// Compiles each direct binary anchor logic into the respondent's response: true means the
        /// item is above the anchor, false below it, and logic that cannot be evaluated (a field it
        /// reads is empty, so the question was not asked) gives Unknown. It must run before
        /// GetRespondents; logic with errors stops the run with the data manager's message.
        /// </summary>
        protected void PrepDbAnchoredScalingDirectLogic()
        {
            // Clears earlier entries so logic removed from the model since a previous call is not
            // still used.
            _directLogicToResponseFunctions.Clear();
            // Blank and repeated expressions are skipped here. GetAnchorResponses still returns a
            // slot for each of them.
            foreach (var logic in AnalysisModel.DirectLogic.Where(x => !string.IsNullOrEmpty(x)).Distinct())
            {
                var isAboveAnchor = LighthouseProject.DataManager.CompileNullableFilter(logic);
                // The data manager reports compile problems through HasError and LastError rather
                // than by throwing, so the check comes after each compile.
                if (LighthouseProject.DataManager.HasError)
                {
                    throw new Exception(LighthouseProject.DataManager.LastError);
                }
                _directLogicToResponseFunctions[logic] = respondentRecord =>
                {
                    var response = isAboveAnchor(respondentRecord);
                    return response == null ? MaxDiffBinaryAnchorResponse.Unknown : response.Value ? MaxDiffBinaryAnchorResponse.GreaterThan : MaxDiffBinaryAnchorResponse.LessThan;
                };
            }
        }

        /// <summary>
        /// Walks the full DirectLogic list, blanks and duplicates included, so result position i
        /// always answers expression i. Expressions with no compiled function give Unknown. The
        /// sequence is lazy, and the caller's ToArray evaluates it.
        /// </summary>
        private IEnumerable<MaxDiffBinaryAnchorResponse> GetAnchorResponses(RespondentRecord respondentRecord)
        {
            foreach (var logic in AnalysisModel.DirectLogic)
            {
                if (_directLogicToResponseFunctions.TryGetValue(logic, out var converter))
                {
                    yield return converter.Invoke(respondentRecord);
                }
                else
                {
                    yield return MaxDiffBinaryAnchorResponse.Unknown;
                }
            }
        }

        /// <summary>
        /// A side is used only when the settings include it and the respondent's field is not null.
        /// For example, setIndex 2 checks Name_3_b and Name_3_w.
        /// </summary>
        private void ShouldIncludeSetBestWorst(int setIndex, bool settingsIncludeBest, bool settingsIncludeWorst, RespondentRecord respondentRecord, out bool includeBestSet, out bool includeWorstSet)
        {
            var setNumber = setIndex + 1;
            string qName = string.Format("{0}_{1}", Exercise.Name, setNumber);
            includeBestSet = settingsIncludeBest && !respondentRecord.IsNull(qName + "_b");
            includeWorstSet = settingsIncludeWorst && !respondentRecord.IsNull(qName + "_w");
        }

        /// <summary>
        /// Counts, across IncludedTasks, the sets this respondent would contribute on each side,
        /// using the same test GetTasks applies.
        /// </summary>
        private void GetIncludedSetCount(bool settingsIncludeBest, bool settingsIncludeWorst, RespondentRecord respondentRecord, out int bestSetCount, out int worstSetCount)
        {
            bestSetCount = 0;
            worstSetCount = 0;
            foreach (int setIndex in IncludedTasks)
            {
                ShouldIncludeSetBestWorst(setIndex, settingsIncludeBest, settingsIncludeWorst, respondentRecord, out bool includeBestSet, out bool includeWorstSet);
                if (includeBestSet) 
                { 
                    bestSetCount += 1; 
                }
                if (includeWorstSet) 
                { 
                    worstSetCount += 1; 
                }
            }
        }
        
        /// <summary>
        /// The version field is one-based, so version 1 reads Versions[0]. The item remap below is
        /// written to the Clone() result rather than directly into designs.Versions.
        /// </summary>
        private MaxDiffDesignVersion GetDesignForRespondent(RespondentRecord respondentRecord, MaxDiffDesign designs, IQList itemsList)
        {
            string versionField = "sys_MXDVersion_" + Exercise.Name;
            if (respondentRecord.IsNull(versionField))
                throw new Exception($@"Version seen information does not exist in the data file for internal respondent number {respondentRecord.InternalRespondentNumber}.");
            int versionSeen = respondentRecord.GetInt32(versionField) - 1;
            var version = designs.Versions[versionSeen].Clone();

            //If using a constructed list, we need to map the items...
            if (itemsList.ListType == QListType.Constructed)
            {
                if (respondentRecord.IsEmpty(itemsList.Name))
                    throw new Exception($@"Constructed list information does not exist in the data file for respondent number {respondentRecord.InternalRespondentNumber}.");
                
                // The constructed list field holds one-based, comma-separated parent-list
                // positions. For example, "4,1,7" becomes [3,0,6], and a design item i then maps
                // to constructedList[i], so design items {0,2} become {3,6}.
                int[] constructedList = respondentRecord.GetString(itemsList.Name)
                    .Split(',')
                    .Select(s => Convert.ToInt32(s) - 1)
                    .ToArray();

                foreach (var task in version.Tasks)
                {
                    task.Items = task.Items.Select(i => constructedList[i]).ToArray();
                }
            }

            return version;
        }

        /// <summary>
        /// An empty design field makes the respondent invalid with no warning. Otherwise a
        /// mismatched exercise id, design id or, for Generated designs, designer version makes them
        /// invalid.
        /// </summary>
        private bool RespHasValidDesign(RespondentRecord respondentRecord, string expectedExerciseId, string expectedDesignId, string expectedDesignerVersion, bool isGenerated, ref bool warningShown)
        {
            var designInfo = respondentRecord.GetString("sys_MXDDesignID_" + Exercise.Name);

            bool isValid = true;
            if (string.IsNullOrEmpty(designInfo))
            { 
                isValid = false; 
            }
            else
            {
                DesignInfoExtensions.ParseRespDesignInfo(designInfo, out string exerciseId, out string designId, out string designerVersion);

                if (exerciseId != expectedExerciseId)
                    isValid = false;

                if (designId != expectedDesignId)
                    isValid = false;

                if (isGenerated)
                {
                    if (designerVersion == "") { designerVersion = "1"; }; //backwards compatible for statically generated designs

                    if (designerVersion != expectedDesignerVersion)
                        isValid = false;
                }

                if (isValid == false)
                {
                    // The ref flag limits the dialog to the first mismatch per GetRespondents
                    // call. A mismatch with an empty parsed design id never shows it.
                    if (!warningShown && !string.IsNullOrEmpty(designId))
                    {
                        ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
                            "One or more respondents encountered in the data file saw a different design than the current design.  " +
                            "These respondents will not be included in this scores analysis.", "Lighthouse Studio",
                            UserInteractionOption.OK, UserInteractionIcon.Warning);
                        warningShown = true;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// The design field holds JSON int[][] with one row per set and one-based item numbers. For
        /// example, [[3,1,4],[2,5,6]] gives set 0 the items {2,0,3}.
        /// </summary>
        private MaxDiffTask[] GetOnTheFlyTasks(RespondentRecord respondentRecord, MaxDiffRunStats runStats)
        {
            string designName = "sys_MaxDiff_" + Exercise.Name + "_design";
            var designsJson = respondentRecord.GetString(designName);
            bool bIncludeBest = runStats.IncludeBest;
            bool bIncludeWorst = runStats.IncludeWorst;
            var designs = JsonConvert.DeserializeObject<int[][]>(designsJson);

            // With no design rows, an empty design-id field means the respondent did not take the
            // exercise. They get zero tasks and land on the exclusion list. A design id without a
            // design stops the run.
            if (designs == null || designs.RowCount() == 0)
            {
                string ArsMaxDiffDesignIDName = "sys_MXDDesignID_" + Exercise.Name;
                if (string.IsNullOrEmpty(respondentRecord.GetString(ArsMaxDiffDesignIDName)))
                {
                    //Just return empty tasks... this respondent is skipping the exercise.
                    return new MaxDiffTask[0];
                }
                else
                {
                    throw new Exception(string.Format("Internal Respondent Number '{0}':\n\nThe value for the design '{1}' is not present for this respondent.  There may be a corruption in the design file and/or data file.  Please email support@helpdesk.example for assistance.", respondentRecord.InternalRespondentNumber, designName));
                }
            }

            var tasks = new List<MaxDiffTask>();
            // Loops over the respondent's design rows and keeps those in IncludedTasks. Included
            // sets beyond the last row produce no task, and tasks follow row order.
            for (int i = 0; i < designs.RowCount(); i++)
            {
                if (IncludedTasks.Contains(i))
                {
                    ShouldIncludeSetBestWorst(i, bIncludeBest, bIncludeWorst, respondentRecord, out bool includeBestSet, out bool includeWorstSet);
                    if (includeBestSet || includeWorstSet)
                    {
                        var task = new MaxDiffTask();
                        var items = designs[i].Select(x => x - 1).ToArray();
                        task.Items = items;

                        if (includeBestSet)
                        {
                            string qName = string.Format("{0}_{1}", Exercise.Name, i + 1) + "_b";
                            if (respondentRecord.NotEmpty(qName))
                            {
                                task.Best = respondentRecord.GetInt32(qName) - 1;
                                if (!items.Contains(task.Best))
                                    throw new Exception(string.Format("Internal Respondent Number '{0}':\n\nThe value for data field '{1}' is not an item in the design for this set.  There may be a corruption in the design file and/or data file.  Please email support@helpdesk.example for assistance.", respondentRecord.InternalRespondentNumber, qName));
                            }
                        }
                        if (includeWorstSet)
                        {
                            string qName = string.Format("{0}_{1}", Exercise.Name, i + 1) + "_w";
                            if (respondentRecord.NotEmpty(qName))
                            {
                                task.Worst = respondentRecord.GetInt32(qName) - 1;
                                if (!items.Contains(task.Worst))
                                    throw new Exception(string.Format("Internal Respondent Number '{0}':\n\nThe value for data field '{1}' is not an item in the design for this set.  There may be a corruption in the design file and/or data file.  Please email support@helpdesk.example for assistance.", respondentRecord.InternalRespondentNumber, qName));
                            }
                        }

                        // Same dual-anchor rule as GetTasks. An empty field stays Missing, and any
                        // failure stops the run with the missing-anchor message.
                        MaxDiffDualAnchorResponse dualAnchorResp = MaxDiffDualAnchorResponse.Missing;
                        if (AnalysisModel.AnalysisType != AnalysisType.MaxDiffCounts && Exercise.UseIndirectScaling && AnalysisModel.UseIndirectInAnalysis)
                        {
                            string tempRespName = string.Format("{0}_{1}_anchor", Exercise.Name, i + 1);
                            try
                            {
                                if (!respondentRecord.IsEmpty(tempRespName))
                                {
                                    dualAnchorResp = DbToDualAnchorResponse(respondentRecord.GetInt32(tempRespName));
                                }
                            }
                            catch (Exception e)
                            {
                                Trace.WriteLine(string.Format("{0} - Unable to get indirect dual-response data for the following reason:\n{1}", DateTime.Now, e));
                                throw new Exception("The analysis settings currently include Dual-Response Indirect answers, but no anchored data exist (" + tempRespName + ") for respondent '" +
                                                    respondentRecord.RespondentNumberingValueString +
                                                    "'. If Dual-Response Indirect data was not collected, uncheck Indirect Dual-Response on the Format tab of the MaxDiff exercise window.");
                            }
                        }
                        task.AnchorResponse = dualAnchorResp;

                        // Same position tally as GetTasks. It requires every row to have at least
                        // NumItemsPerSet items.
                        for (int j = 0; j < runStats.NumItemsPerSet; j++)
                        {
                            if (includeBestSet && items[j] == task.Best)
                                runStats.BestByPos[j]++;
                            if (includeWorstSet && items[j] == task.Worst)
                                runStats.WorstByPos[j]++;
                        }
                        if (includeBestSet) { runStats.TotalBestSets += 1; }
                        if (includeWorstSet) { runStats.TotalWorstSets += 1; }

                        tasks.Add(task);
                    }
                }

            }

            return tasks.ToArray();
        }

        #endregion
    }
}
