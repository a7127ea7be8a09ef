/*
 * Turns a CBC exercise's respondent data into a build file for estimation, checking the data and
 * writing a text report along the way. Subclasses supply the estimation label, the weight switch
 * and Run, while the protected helpers here do the shared work. MakeBuildFile drives the main
 * path: GetDataTable fetches and filters rows, CheckAnswers range-checks them, MakeRespondents
 * turns each row into tasks with responses, None data and concept levels, and a CbcBuildFileWriter
 * writes them. Initialize must run first, because GetDataTable fills the m_oQuestToVars map that
 * SetNoneSettings and SetResponses read later.
 */
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using AttributeTableExtensions = BRASATEC.ZaldeVia.Extensions.AttributeTableExtensions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Subclasses supply the three abstract properties and Run. Everything else reads the exercise,
    /// analysis model and project that were given to the constructor.
    /// </summary>
    public abstract class CbcAnalyzerBase : IAnalyzer
    {
        #region Properties, Variables, Events, and Constructors

        protected abstract string AnalysisType { get; }

        /// <summary>
        /// Inserted into the fixed-task notices in CheckForFixedTasks, for example "... is included
        /// in the &lt;EstimationType&gt;."
        /// </summary>
        protected abstract string EstimationType { get; }

        /// <summary>
        /// When false, the weight column is not requested in GetDataTable and is not read in
        /// MakeBuildFile, so MakeBuildFile writes every respondent with weight 1.
        /// </summary>
        protected abstract bool IncludeWeight { get; }

        /// <summary>
        /// Each concrete analyzer implements this. The base class only provides the helper steps
        /// and does not call Run itself.
        /// </summary>
        public abstract Task<OperationResult<AnalyzerResult>> Run(
            AnalysisManagerWindowViewModel analysisManagerWindowViewModel, Window window);

        /// <summary>
        /// The three dependencies are stored once in get-only properties and read by every helper
        /// below. Nothing here checks them for null.
        /// </summary>
        protected CbcAnalyzerBase(ILighthouseProject lighthouseProject,
            CbcExercise cbcExercise, CbcExerciseAnalysisModel analysisModel)
        {
            this.Exercise = cbcExercise;
            this.AnalysisModel = analysisModel;
            this.LighthouseProject = lighthouseProject; 
        }

        protected CbcExercise Exercise { get; }
        protected CbcExerciseAnalysisModel AnalysisModel { get; }

        /// <summary>
        /// Can be null: every report in this class uses the ?. operator, so a null progress just
        /// skips the status text.
        /// </summary>
        protected IProgress<ProgressUpdate> _progress;
        /// <summary>
        /// Set by Initialize along with the other two fields. It is protected, so subclasses can
        /// read it.
        /// </summary>
        protected Window m_oWindow;
        /// <summary>
        /// Maps each included task name to its data column names, in the order AddColNames produced
        /// them. A task missing from this map makes the lookups in SetNoneSettings and SetResponses
        /// throw KeyNotFoundException.
        /// </summary>
        protected Dictionary<string, List<string>> m_oQuestToVars;

        /// <summary>
        /// Created in MakeBuildFile only when demographics are included and null before that, so
        /// GetDemographics must not be reached without that flag.
        /// </summary>
        protected HBCovariateHelper m_oRespHbHelper;

        #endregion

        /// <summary>
        /// Resets the column map, so a second call discards names gathered by an earlier
        /// GetDataTable. Without this call the map stays null, and GetDataTable throws a
        /// NullReferenceException when it stores the first task's columns.
        /// </summary>
        protected void Initialize(IProgress<ProgressUpdate> oAnalysisDlg, Window window)
        {
            _progress = oAnalysisDlg;
            m_oQuestToVars = new Dictionary<string, List<string>>();
            m_oWindow = window;
        }

        /// <summary>
        /// Selects CBC questions whose names begin with the exercise name and an underscore, minus
        /// excluded tasks. Exclusion ignores case; the prefix match does not.
        /// </summary>
        protected List<IQuestion> GetIncludedConjointTasks()
        {
            HashSet<string> oExcludedTasks = new HashSet<string>(AnalysisModel.TasksNotIncluded,
                StringComparer.OrdinalIgnoreCase);

            // The result keeps the QuestionManager order. That order is carried into the column
            // list, each respondent's tasks and the report's task list.
            List<IQuestion> conjointTasks = LighthouseProject.QuestionManager
                .Where(q => q.QuestionType.IsCbc() && q.Name.StartsWith(String.Format("{0}_", Exercise.Name)) &&
                            !oExcludedTasks.Contains(q.Name))
                .ToList();

            return conjointTasks;
        }

        /// <summary>
        /// An empty task list stops the analysis with an error that names the exercise, so nothing
        /// is fetched.
        /// </summary>
        protected void CheckForNoTasks(List<IQuestion> oConjointTasks)
        {
            if (oConjointTasks.Count == 0)
                throw new Exception(string.Format("There are no CBC questions in '{0}' available for analysis.",
                    Exercise.Name));
        }

        protected void CheckForFixedTasks(List<IQuestion> oConjointTasks)
        {
            // Only positions are collected, and the names are read back from the list when the
            // message is built. One fixed task gives the singular notice; two or more give one
            // notice that lists all names joined by ", ".
            string fixedPrefix = QuestionType.CbcFixed.GetQuestionPrefix(Exercise.Name);
            List<int> fixedIndexes = new List<int>();
            for (int i = 0; i < oConjointTasks.Count; i++)
                if (oConjointTasks[i].Name.StartsWith(fixedPrefix))
                    fixedIndexes.Add(i);

            // This is only a notice shown to the user. The fixed tasks stay included.
            if (fixedIndexes.Count == 1)
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"A fixed choice task '{oConjointTasks[fixedIndexes[0]].Name}' is included in the {EstimationType}.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Question
                );
            else if (fixedIndexes.Count > 1)
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"Some fixed choice tasks '{string.Join(", ", fixedIndexes.Select(i => oConjointTasks[i].Name))}' have been included in the {EstimationType}.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Question
                );
        }

        protected CbcDesignFile CheckAndLoadDesignFile(List<IQuestion> oConjointTasks)
        {
            // Random task names share this prefix. Whether any included task has it decides if a
            // design file is needed.
            string strRandomPrefix =
                QuestionType.CbcRandom.GetQuestionPrefix(Exercise.Name);

            CbcDesignFile cbcDesignFile = null;

            // A design file is needed only when a random task is included; otherwise this returns
            // null and later design checks are skipped.
            if (oConjointTasks.Exists(c => c.Name.StartsWith(strRandomPrefix)))
            {
                string strDesignFile = Exercise.GetDesignFilePath(false);

                // A missing design file stops estimation. The message shows only the file name,
                // not the full path.
                if (!File.Exists(strDesignFile))
                    throw new Exception(string.Format(
                        "An error occurred during estimation. The design file '{0}' is missing.",
                        Path.GetFileName(strDesignFile)));

                // The file is read into a new CbcDesignFile tied to this project. That object is
                // later passed to CheckDesignInfo for every row and to SetConceptDesign for random
                // tasks.
                cbcDesignFile = new CbcDesignFile(LighthouseProject);
                cbcDesignFile.ReadDesignFile(strDesignFile);

                // The exercise DesignId must equal the file's DesignId, or estimation stops.
                if (Exercise.DesignId != Convert.ToInt64(cbcDesignFile.DesignId))
                    throw new Exception(string.Format("Incorrect design file version. Expected design file version {0}.",
                        Exercise.DesignId));

            }

            // A null return means no random tasks. GetDataTable then skips the design columns, and
            // CheckDesignInfo returns at once.
            return cbcDesignFile;
        }

        protected RespondentRecordList GetDataTable(AnalysisType analysisType, List<IQuestion> oConjointTasks, CbcDesignFile oDesignFile,
            CbcBestWorstBuildOptions enumBwOptions, bool bEstimateNone, bool bIncludeRespNum)
        {
            // NaN is passed as the progress value, so this step reports only its status text.
            _progress?.Report(double.NaN, "Retrieving respondent data from database");
            // Other is the starting value. Only the Restore/Marketsim branch can leave it in
            // place.
            RespondentNumberingMethod enumRnMethod = RespondentNumberingMethod.Other;
            string strRespNumField = AnalysisModel.RespondentNumberingVariable;

            // For Restore and market simulation, the chosen numbering variable stays as the field.
            // Only the two system names pick Internal or Sequential numbering; anything else stays
            // Other. All other analysis types always number by sys_RespNum.
            if (analysisType == BRASATEC.ZaldeVia.Classes.AnalysisType.Restore || analysisType == BRASATEC.ZaldeVia.Classes.AnalysisType.Marketsim)
            {
                //Restore and Sim utilize a unique numbering structure and requires a different approach to what 'respondent' values are returned.
                switch (AnalysisModel.RespondentNumberingVariable)
                {
                    case "sys_RespNum":
                        enumRnMethod = RespondentNumberingMethod.Internal;
                        break;
                    case "sys_SequentialRespNum":
                        enumRnMethod = RespondentNumberingMethod.Sequential;
                        break;
                }
            }
            else
            {
                // Every other analysis type ignores the chosen numbering variable when keying rows
                // and always uses sys_RespNum. The chosen variable can still be fetched as a
                // column when bIncludeRespNum is set.
                enumRnMethod = RespondentNumberingMethod.Internal;
                strRespNumField = "sys_RespNum";
            }



            // This also fills m_oQuestToVars, which SetNoneSettings and SetResponses read later.
            // It must run before MakeRespondents.
            List<string> lstVarNames = GetAnalysisDataColumnNames(oConjointTasks, enumBwOptions, bEstimateNone);

            // The design ID and version columns are fetched only when there is a design file.
            // CheckDesignInfo and SetConceptDesign read them.
            if (oDesignFile != null)
            {
                lstVarNames.Add("sys_CBCDesignID_" + Exercise.Name);
                lstVarNames.Add("sys_CBCVersion_" + Exercise.Name);
            }

            // MakeBuildFile passes true here, so the chosen numbering variable is also fetched as
            // an ordinary column. The error messages in CheckAnswers and SetConceptDesign read
            // that column.
            if (bIncludeRespNum)
            {
                lstVarNames.Add(AnalysisModel.RespondentNumberingVariable);
            }

            // The weight column is requested only when a weight variable is set and the subclass
            // wants weights. An empty variable name adds nothing.
            if (AnalysisModel.RespondentWeightVariable != string.Empty && IncludeWeight)
                lstVarNames.Add(AnalysisModel.RespondentWeightVariable);

            // Subclass columns come last. Any that repeat names already in the list are dropped by
            // the Distinct calls below.
            lstVarNames.AddRange(GetExtraAnalyticalColumns());

            // Duplicate column names are removed. Rows are kept only if they have both design
            // fields and at least one non-empty random or fixed task column.
            RespondentRecordList oResponseDataTable = AnalysisHelpers.GetDataTable(_progress, enumRnMethod, strRespNumField,
                lstVarNames.Distinct(), lstVarNames.Distinct(), AnalysisModel.RespondentFilters, LighthouseProject,
                respondentRecord => ContainsDesignData(respondentRecord) && ContainsTaskData(respondentRecord),
                !bIncludeRespNum);

            // Design checks run before the empty-result check, so one bad row throws even when
            // others are valid.
            for (int idx = 0; idx < oResponseDataTable.Count; idx++)
                CheckDesignInfo(oResponseDataTable[idx], oDesignFile);

            if (oResponseDataTable.Count == 0)
                throw new Exception("There are no respondents with CBC data to analyze.");

            // MakeRespondents and MakeBuildFile walk these rows in this order and pair them with
            // respondents by index.
            return oResponseDataTable;
        }

        /// <summary>
        /// Hook for subclasses to fetch extra columns; the base version adds none. Returned names
        /// go through the same duplicate removal as the task columns.
        /// </summary>
        protected virtual List<string> GetExtraAnalyticalColumns()
        {
            return new List<string>();
        }

        protected List<CbcBuildRespondent> MakeBuildRespondents(RespondentRecordList respondentRecordList,
            List<CbcRespondent> oRespondents, bool bUseRespondentWeights, bool bEstimateNone,
            CbcBestWorstBuildOptions enumBwOptions)
        {
            // Builds one CbcBuildRespondent per record, taking the design and responses from
            // oRespondents and only the weight from the record.
            List<CbcBuildRespondent> oBuildResps = new List<CbcBuildRespondent>(respondentRecordList.Count);
            
            // Options start empty and are combined with |=, so None removal and a best or worst
            // removal can both apply.
            CbcBuildRespondentOptions enumOptions = CbcBuildRespondentOptions.None;

            // ShowingNone is set when None is not estimated or the exercise has no None option.
            // MakeBuildFile sets it only in the first case.
            if (!bEstimateNone || Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.NotPresent)
                enumOptions |= CbcBuildRespondentOptions.RemoveNone;


            // For best-worst exercises, BestOnly drops the worst answers and WorstOnly drops the
            // best ones. BestAndWorst adds nothing.
            if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
            {
                if (enumBwOptions == CbcBestWorstBuildOptions.BestOnly)
                    enumOptions |= CbcBuildRespondentOptions.RemoveWorst;

                if (enumBwOptions == CbcBestWorstBuildOptions.WorstOnly)
                    enumOptions |= CbcBuildRespondentOptions.RemoveBest;
            }
            
            // The exercise's response type is passed through unchanged. A value outside the three
            // listed cases leaves PerConcept in place.
            CbcChoiceTaskResponseType enumRespType = CbcChoiceTaskResponseType.PerConcept;
            switch (Exercise.ResponseType)
            {
                case CbcChoiceTaskResponseType.PerTask:
                    enumRespType = CbcChoiceTaskResponseType.PerTask;

                    break;
                case CbcChoiceTaskResponseType.PerConcept:
                    enumRespType = CbcChoiceTaskResponseType.PerConcept;
                    break;
                case CbcChoiceTaskResponseType.BestWorst:
                    enumRespType = CbcChoiceTaskResponseType.BestWorst;
                    break;
                default:
                    break;
            }


            for (int i = 0; i < respondentRecordList.Count; i++)
            {
                // Respondents and records are paired by index, so both lists must share order and
                // length.
                CbcBuildRespondent oBuildResp = oRespondents[i].ToBuildResp(AnalysisModel.AttributeModel, null, enumRespType,
                    Exercise.NoneOptionSettings.NoneOption, enumOptions);

                if (bUseRespondentWeights)
                    oBuildResp.Weight = respondentRecordList[i].IsEmpty(AnalysisModel.RespondentWeightVariable) ? 0 :
                        Convert.ToDouble(respondentRecordList[i][AnalysisModel.RespondentWeightVariable]);



                oBuildResps.Add(oBuildResp);
            }

            return oBuildResps;
        }

        protected List<CbcRespondent> MakeRespondents(List<IQuestion> oConjointTasks, RespondentRecordList respondentRecordList,
            CbcDesignFile oDesignFile, bool bEstimateNone, CbcBestWorstBuildOptions enumBwOptions)
        {
            // Question-to-page lookup, built once for all rows. GetTaskTime uses it to find each
            // task's page time column and how many questions share that page.
            QuestionNameToIndexDictionary oQuestToPage = LighthouseProject.QuestionManager.MapQuestionNamesToPageIndices();

            int iTaskSizeWNone = Exercise.ConceptsPerTask;
            // A constructed None adds one slot after the real concepts. Example: 3 concepts become
            // 4 response slots.
            if (Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
                iTaskSizeWNone++;

            List<CbcRespondent> oRespondents = new List<CbcRespondent>(respondentRecordList.Count);

            // One CbcRespondent is made per record, in record order. This keeps the index pairing
            // that MakeBuildFile relies on.
            foreach (RespondentRecord oRow in respondentRecordList)
            {
                string strRespondent = oRow.RespondentNumberingValueString;

                // The numbering value must not be empty. The error message names the sys_RespNum
                // value so the row can still be found.
                if (strRespondent.Length == 0)
                {
                    throw new Exception(string.Format(
                        "Invalid respondent numbering field '{1}'.  Respondent '{0}' does not have data for field '{1}'.\nAll respondents must have a value for the chosen numbering field.",
                        oRow["sys_RespNum"], AnalysisModel.RespondentNumberingVariable));
                }

                // The respondent ID is the numbering value string from the method chosen in
                // GetDataTable.
                CbcRespondent oResp = new CbcRespondent { ID = strRespondent };

                foreach (IQuestion oConjointQuest in oConjointTasks)
                {
                    // Zero when the page time column is missing or blank.
                    long iResponseTime = GetTaskTime(oConjointQuest, oRow, oQuestToPage);

                    // Each task gets a response slot and a concept row for every concept plus a
                    // constructed None, and one concept column per attribute, all starting at
                    // zero. Example: 3 concepts, None present and 5 attributes give 4 responses
                    // and a 4 by 5 matrix.
                    CbcChoiceTask oTask = new CbcChoiceTask
                    {
                        TaskLabel = oConjointQuest.Name,
                        ResponseTime = (int)iResponseTime,
                        Responses = new double[iTaskSizeWNone],
                        Concepts = MatrixExtensions.AllocateMatrix<double>(iTaskSizeWNone, Exercise.AttManager.Count)
                    };

                    // The time passed for the dual-response None is the task time divided by the
                    // slot count plus one, using integer division. Example: 40 s with 4 slots
                    // gives 40 / 5 = 8 s.
                    if (bEstimateNone)
                        SetNoneSettings(oTask, oConjointQuest, oRow, (int)iResponseTime / (iTaskSizeWNone + 1));
                    SetResponses(oTask, oConjointQuest, oRow, enumBwOptions);

                    // oDesignFile is null only when no random task is included, and
                    // SetConceptDesign reads it only for random tasks.
                    SetConceptDesign(oTask, oConjointQuest, oRow, oDesignFile);

                    // Tasks are added one per included question, in the included-task order.
                    oResp.AddTask(oTask);
                }

                oRespondents.Add(oResp);
            }

            return oRespondents;
        }

        protected bool MakeBuildFile(AnalysisType analysisType, List<IQuestion> oConjointTasks, CbcDesignFile oDesignFile,
            CbcBestWorstBuildOptions enumBwType, bool bEstimateNone, string strBuildFile, byte[] abytBufferContents,
            VariableCodingMethod codingMethod, bool bIncludeDemographics, double dTaskWeight,
            string strBuildHeader, out string strBuildReport, out int iNumRespondentsBuilt, DataManager dataManager)
        {
            // The last argument true adds the numbering variable as a column, which the error
            // messages in CheckAnswers and SetConceptDesign read.
            RespondentRecordList respondentRecordList = GetDataTable(analysisType,oConjointTasks, oDesignFile,
                enumBwType, bEstimateNone, true);
            // Answers are range-checked before respondents are built, so the response indexing in
            // SetResponses cannot go out of bounds.
            CheckAnswers(respondentRecordList, oConjointTasks, enumBwType, bEstimateNone);

            if (bIncludeDemographics)
            {
                // The covariate helper must exist before the respondent loop reads demographics
                // from it.
                m_oRespHbHelper = new HBCovariateHelper(AnalysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo, LighthouseProject);
                // Recoding happens once here, before any row is asked for its demographics.
                m_oRespHbHelper.RecodeIncludedCovariates();
            }

            List<CbcRespondent> oRespondents =
                MakeRespondents(oConjointTasks, respondentRecordList, oDesignFile, bEstimateNone, enumBwType);


            _progress?.Report(double.NaN, "Preparing project data...");

            CbcBuildRespondentOptions enumOptions = CbcBuildRespondentOptions.None;
            // The writer's None option stays NotPresent unless None is estimated and the exercise
            // uses Present or DualResponse.
            CbcChoiceTaskNoneOption enumChoiceTasktNoneOption = CbcChoiceTaskNoneOption.NotPresent;

            if (bEstimateNone)
            {
                switch (Exercise.NoneOptionSettings.NoneOption)
                {
                    case CbcChoiceTaskNoneOption.Present:
                        enumChoiceTasktNoneOption = CbcChoiceTaskNoneOption.Present;
                        break;
                    case CbcChoiceTaskNoneOption.DualResponse:
                        enumChoiceTasktNoneOption = CbcChoiceTaskNoneOption.DualResponse;
                        break;
                }
            }
            else
            {
                enumOptions |= CbcBuildRespondentOptions.RemoveNone;
            }

            // Best-worst exercises drop worst answers for BestOnly and best answers for WorstOnly,
            // the same as in MakeBuildRespondents.
            if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
            {
                switch (enumBwType)
                {
                    case CbcBestWorstBuildOptions.BestOnly:
                        enumOptions |= CbcBuildRespondentOptions.RemoveWorst;
                        break;
                    case CbcBestWorstBuildOptions.WorstOnly:
                        enumOptions |= CbcBuildRespondentOptions.RemoveBest;
                        break;
                }
            }

            // Here the fallback for an unlisted response type is PerTask, not PerConcept as in
            // MakeBuildRespondents.
            CbcChoiceTaskResponseType enumRespType = CbcChoiceTaskResponseType.PerTask;

            switch (Exercise.ResponseType)
            {
                case CbcChoiceTaskResponseType.PerTask:
                    enumRespType = CbcChoiceTaskResponseType.PerTask;

                    break;
                case CbcChoiceTaskResponseType.PerConcept:
                    enumRespType = CbcChoiceTaskResponseType.PerConcept;
                    break;
                case CbcChoiceTaskResponseType.BestWorst:
                    enumRespType = CbcChoiceTaskResponseType.BestWorst;
                    break;
                default:
                    break;
            }

            // The attribute model is copied, so filling blank level labels for the writer does not
            // change the analysis model.
            AttributeModel oExerciseAttributeModel = new AttributeModel(AnalysisModel.AttributeModel);
            oExerciseAttributeModel.ReplaceBlankLevelLabels();



            // Collects the whole text report: sections, license notes, per-respondent writer
            // failures, the end message and the writer's own report.
            StringBuilder sbBuildLogForReport = new StringBuilder();

            // The using block disposes the writer on every exit, including the early false return
            // and any exception thrown in the loop.
            using (CbcBuildFileWriter oCbcBuildFileWriter = new CbcBuildFileWriter(
                                      strBuildFile,
                                      oExerciseAttributeModel,
                                      enumChoiceTasktNoneOption,
                                      codingMethod,
                                      bIncludeDemographics, null,
                                      enumRespType,
                                      enumOptions,
                                      abytBufferContents))
            {
                // Report sections are written first, so they head the log. They read the analysis
                // model itself, not the copy with filled labels.
                this.BuildReportSections(sbBuildLogForReport, strBuildHeader, bEstimateNone, codingMethod,
                    enumChoiceTasktNoneOption, oConjointTasks,enumBwType);

                _progress?.Report(double.NaN, "Preparing respondent data...");

                // License notes are added only for the academic lab and demo modes. Other modes
                // add nothing.
                if (LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode ==
                    BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.AcademicLab)
                {
                    // These limits only appear in the report here. The writer is not told about
                    // them.
                    const int maxRecords = 250;
                    sbBuildLogForReport.AppendFormat("\r\nAcademic lab licenses are limited to {0} respondents.\r\n",
                        maxRecords);
                }

                if (LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode ==
                    BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.Demo)
                {
                    const int maxRecords = 10;
                    sbBuildLogForReport.AppendFormat("\r\nDemonstration mode is limited to {0} respondents.\r\n",
                        maxRecords);
                }

                _progress?.Report(double.NaN, "0%");

                HashSet<string> errors = new HashSet<string>();
                // Respondents and rows are paired by index. Both lists come from the same records
                // in the same order.
                for (int i = 0; i < oRespondents.Count; i++)
                {
                    CbcRespondent respondent = oRespondents[i];
                    RespondentRecord oRow = respondentRecordList[i];

                    // A respondent cannot have more tasks than the included task list.
                    if (respondent.TaskCount > oConjointTasks.Count)
                        throw new Exception(
                            "A respondent has more tasks than are found in the task filter.  Please rebuild the task filter before continuing.");

                    double dWeight = 1;
                    if (AnalysisModel.RespondentWeightVariable != string.Empty && IncludeWeight &&
                        !respondentRecordList[i].IsEmpty(AnalysisModel.RespondentWeightVariable))
                    {
                        dWeight = Convert.ToDouble(oRow[AnalysisModel.RespondentWeightVariable]);


                    }

                    // The percentage is the number done over the total, formatted without
                    // rounding, so respondent 1 of 3 shows many decimal places.
                    _progress?.Report(double.NaN,
                        string.Format("Analyzing respondent {0} ({1}%)...",
                            respondent.ID, (((double)(i + 1) / oRespondents.Count) * 100).ToString()));

                    if (bIncludeDemographics == true)
                    {
                        // The helper created above turns this row's covariate columns into the
                        // respondent's demographics.
                        respondent.Demographics = m_oRespHbHelper.GetDemographics(oRow);
                    }

                    // A failed respondent does not stop the loop. Its message goes to the report,
                    // and the next respondent is tried.
                    OperationResult oResult = oCbcBuildFileWriter.AddRespondent(respondent, dWeight);

                    if (oResult.Status == OperationResultStatus.Failure)
                    {
                        sbBuildLogForReport.AppendLine(oResult.Message);
                        // The HashSet keeps each distinct writer message once for the final
                        // dialog. The report still lists every message.
                        errors.Add(oResult.Message);
                    }
                }

                // EndBuild gets CancellationToken.None, so the build cannot be cancelled from
                // here.
                OperationResult<CbcBuildFileWriterResultModel> oEndResult = oCbcBuildFileWriter.EndBuild(
                    true, _progress, System.Threading.CancellationToken.None);
                // A missing result model counts as zero respondents built.
                iNumRespondentsBuilt = oEndResult.Model?.RespondentCount ?? 0;

                // A null end message becomes empty, so the trim and comparisons below work on a
                // string.
                string errMsg = oEndResult.Message ?? string.Empty;

                // When nothing was built, the trailing period is removed and a line break is added
                // before the writer's message.
                if (iNumRespondentsBuilt == 0 || oEndResult.Model?.TotalTaskCount == 0)
                {
                    errMsg = errMsg.TrimEnd('.');
                    sbBuildLogForReport.AppendLine();
                }

                sbBuildLogForReport.Append(errMsg);

                if (iNumRespondentsBuilt == 0)
                {
                    // The fallback text is used only when no respondents were built, the model
                    // reports zero tasks and the writer gave no message. With a null model the
                    // task test is false. It is added after errMsg went into the report, so it
                    // appears only in the failure dialog below.
                    if (oEndResult.Model?.TotalTaskCount == 0 && errMsg == "")
                    {
                        errMsg += "No valid respondent data were found.  Please make sure respondents have CBC data.";
                        sbBuildLogForReport.AppendLine();
                    }
                }

                // The writer's report is appended last, with bare line feeds turned into CR LF to
                // match the rest of the log.
                sbBuildLogForReport.Append(oCbcBuildFileWriter.GetReport().Replace("\n", "\r\n"));

                // When the writer fails, the partial file is deleted with errors ignored, the
                // collected messages are shown, and no report is returned.
                if (oEndResult.Status == OperationResultStatus.Failure)
                {
                    try
                    {
                        File.Delete(strBuildFile);
                    }
                    catch
                    {
                    }

                    // The error list is added only when individual respondents failed. Entries are
                    // joined with a comma and a line break.
                    string strErrors = "";
                    if (errors.Count > 0)
                        strErrors = "\n\nThe errors that prevented analysis from running were: \n\n" +
                                    string.Join(",\n", errors);

                    string errorMessage = (errMsg + strErrors);

                    // The dialog shows the end message followed by the collected respondent
                    // errors.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        errorMessage,
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Error
                    );

                    strBuildReport = null;
                    return false;
                }
            }


            // On success the full log is returned, and iNumRespondentsBuilt already holds the
            // writer's count.
            strBuildReport = sbBuildLogForReport.ToString();
            return true;
        }

        /// <summary>
        /// The project given to the constructor. It supplies the questions, data schema, filters
        /// and DataManager used throughout.
        /// </summary>
        public ILighthouseProject LighthouseProject { get; }



        private void BuildReportSections(StringBuilder strBuilder, string strHeader,  bool bEstimateNone, 
            VariableCodingMethod codingMethod, CbcChoiceTaskNoneOption noneOption,
            List<IQuestion> oConjointTasks, CbcBestWorstBuildOptions enumBwType)
        {
            // Writes the header, attribute table, interactions, parameter and constraint counts,
            // filters, best-worst mode and task list, in that order. The header is stamped with
            // the local time from DateTime.Now, and the exercise name goes on its own line.
            strBuilder.Append(string.Format("\r\n\r\n{0} Analysis Process ({1})\r\n=====================================================\r\n{2}\r\n\r\n", strHeader,
                    DateTime.Now, Exercise.Name));

            strBuilder.Append(
                "Attribute              Coding           Levels\r\n-----------------------------------------------------\r\n");

            // Attributes are listed from the analysis model, so each coding shown is the one the
            // model sets.
            IAttributeModel oAttributeModel = AnalysisModel.AttributeModel;


            for (int i = 0; i < oAttributeModel.Count; i++)
            {
                // Labels are padded and cut to exactly 20 characters so the columns line up.
                strBuilder.Append(oAttributeModel[i].Label.PadRight(20).Substring(0, 20));

                // Only part-worth attributes show their level count; the other codings print N/A.
                switch (oAttributeModel.AttributeCodingMethods[i])
                {
                    case AttributeCodingMethod.PartWorth:
                        strBuilder.AppendFormat("   Part Worth       {0}\r\n", oAttributeModel[i].Count);

                        break;
                    case AttributeCodingMethod.Linear:
                        strBuilder.Append("   Linear           N/A (Values centered)\r\n");
                        break;
                    case AttributeCodingMethod.UserSpecified:
                        strBuilder.Append("   User-specified   N/A\r\n");
                        break;
                    case AttributeCodingMethod.Excluded:
                        strBuilder.Append("   Excluded         N/A\r\n");
                        break;
                    default:
                        break;
                }
            }

            // Interactions store attribute indexes, which are turned back into labels for the
            // report.
            for (int i = 0; i < oAttributeModel.Interactions.Count; i++)
            {
                AttributeInteraction oAttributeInteraction = oAttributeModel.Interactions[i];
                strBuilder.AppendFormat("'{0}' interacts with '{1}'\r\n", oAttributeModel[oAttributeInteraction.Attribute1].Label, oAttributeModel[oAttributeInteraction.Attribute2].Label);
            }

            // The count comes from the attribute model for the chosen coding method, and None is
            // added below when it applies. Example: 10 coded parameters with an estimated None
            // report 11.
            int iFreeParameterCount = oAttributeModel.GetCodedParameterCount(codingMethod, false);

            // One more parameter is counted for None only when it is estimated and the exercise
            // has a None option.
            if (bEstimateNone && noneOption != CbcChoiceTaskNoneOption.NotPresent)
            {
                iFreeParameterCount++;

                strBuilder.AppendFormat("\r\nThe number of parameters to be estimated (including 'None') is {0}.\r\n",
                    iFreeParameterCount);
            }
            else
            {
                strBuilder.AppendFormat("\r\nThe number of parameters to be estimated is {0}.\r\n", iFreeParameterCount);
            }

            // Constraints are reported only when enabled and at least one exists. The count is
            // read through IConstraintInfo.
            if (AnalysisModel.Constraints.Enabled && ((IConstraintInfo)AnalysisModel.Constraints).ConstraintCount > 0)
                strBuilder.AppendFormat("\r\nThe number of constraints to be used is {0}.\r\n",
                    ((IConstraintInfo)AnalysisModel.Constraints).ConstraintCount);

            // Filters are shown in the project's user-friendly form, and only when any are set.
            if (AnalysisModel.RespondentFilters.Count > 0)
            {
                string strFilter = LighthouseProject.FilterManager.FilterLogicToUserFriendly(AnalysisModel.RespondentFilters);
                strBuilder.AppendFormat(
                    "\r\nRespondent Filters\r\n-----------------------------------------------------\r\n{0}\r\n", strFilter);
            }


            // The best-worst line is written only for best-worst exercises. The
            // BuildReportSections call in MakeBuildFile passes the same enumBwType that the writer
            // options used.
            if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
            {
                switch (enumBwType)
                {
                    case CbcBestWorstBuildOptions.BestAndWorst:
                        strBuilder.Append("Best and worst responses for each task are included.\r\n");
                        break;
                    case CbcBestWorstBuildOptions.BestOnly:
                        strBuilder.Append("Only the best responses for each task are included.\r\n");
                        break;
                    case CbcBestWorstBuildOptions.WorstOnly:
                        strBuilder.Append("Only the worst responses for each task are included.\r\n");
                        break;
                }
            }

            // Tasks are listed only when the included count differs from the exercise's fixed plus
            // random task count.
            if (oConjointTasks.Count != Exercise.GetTaskCount(QuestionType.CbcFixed) +
                Exercise.GetTaskCount(QuestionType.CbcRandom))
            {
                strBuilder.AppendFormat("\r\nIncluded Tasks\r\n-----------------------------------------------------\r\n{0}\r\n",
                    string.Join("\r\n", oConjointTasks.Select(q => q.Name)));
            }
            else
            {
                strBuilder.Append("\r\nAll tasks are included in estimation.\r\n");
            }
        }

        /// <summary>
        /// A row has design data only when both the design ID and version cells for this exercise
        /// are filled.
        /// </summary>
        private bool ContainsDesignData(RespondentRecord respondentRecord)
        {
            return respondentRecord.NotEmpty("sys_CBCDesignID_" + Exercise.Name) &&
                   respondentRecord.NotEmpty("sys_CBCVersion_" + Exercise.Name);
        }

        /// <summary>
        /// Every column in the project schema is scanned, not just the requested ones. The first
        /// non-empty random or fixed task column ends the scan with true.
        /// </summary>
        private bool ContainsTaskData(RespondentRecord respondentRecord)
        {
            string randomQuestPrefix = QuestionType.CbcRandom.GetQuestionPrefix(Exercise.Name);
            string fixedQuestPrefix = QuestionType.CbcFixed.GetQuestionPrefix(Exercise.Name);
            foreach (object obj in LighthouseProject.DataManager.Schema.Columns)
            {
                string colName = ((System.Data.DataColumn)obj).ColumnName;

                if (colName.StartsWith(randomQuestPrefix) || colName.StartsWith(fixedQuestPrefix))
                {
                    bool containsData = respondentRecord.NotEmpty(colName);
                    if (containsData)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This does nothing when there is no design file, i.e. no random tasks are included.
        /// Otherwise each respondent's stored exercise, design and version must match the file, or
        /// this throws.
        /// </summary>
        private void CheckDesignInfo(RespondentRecord respondentRecord, CbcDesignFile cbcDesignFile)
        {
            if (cbcDesignFile == null)
                return;

            // The design ID column must exist in the schema and be filled for the row; otherwise
            // the else branch throws.
            string fieldName = "sys_CBCDesignID_" + Exercise.Name;
            if (LighthouseProject.DataManager.Schema.Columns.Contains(fieldName) && respondentRecord.NotEmpty(fieldName))
            {
                // The stored design info is split into exercise ID, design ID and designer
                // version.
                DesignInfoExtensions.ParseRespDesignInfo(
                    respondentRecord.GetString(fieldName), out string exId, out string dsnId, out string dversion);

                //If the design version is empty, assume we're using a legacy Lighthouse Studio project
                if (string.IsNullOrEmpty(dversion))
                    dversion = "2";

                // A numeric exercise id in the design file gets the "CBC" prefix so it can match
                // the id stored in respondent data.
                string projExId = cbcDesignFile.ExerciseId.IsInteger()
                    ? "CBC" + cbcDesignFile.ExerciseId
                    : cbcDesignFile.ExerciseId;

                // Each mismatch throws with the row's numbering value, which stops the whole data
                // fetch.
                if (exId != projExId)
                    throw new Exception(string.Format("Incorrect Exercise ID in the data file for respondent #{0}.",
                        respondentRecord.RespondentNumberingValueString));
                // The design ID is compared as text against the file's DesignId converted with
                // ToString.
                if (dsnId != cbcDesignFile.DesignId.ToString())
                    throw new Exception(string.Format("Incorrect Design ID in the data file for respondent #{0}.",
                        respondentRecord.RespondentNumberingValueString));
                // The designer version is compared only for generated designs.
                if (cbcDesignFile.IsGenerated() && dversion != cbcDesignFile.DesignerVersion.ToString())
                    throw new Exception(
                        string.Format("Incorrect Designer Version in the data file for respondent #{0}.",
                            respondentRecord.RespondentNumberingValueString));
            }
            else
                throw new Exception(string.Format("Respondent #{0} is missing data for CBC Design ID",
                    respondentRecord.RespondentNumberingValueString));
        }

        /// <summary>
        /// Checks every included task across all rows and throws on the first answer out of range.
        /// Nothing is returned.
        /// </summary>
        protected void CheckAnswers(RespondentRecordList respondentRecordList,
            IEnumerable<IQuestion> oConjointTasks, CbcBestWorstBuildOptions enumBwOptions, bool bEstimateNone)
        {
            // Answers for per-task and best-worst questions run from 1 to this count, and a
            // constructed None adds one. Example: 3 concepts with None allow 1 to 4.
            int iNumConcepts = Exercise.ConceptsPerTask;

            if (Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
                iNumConcepts += 1;

            // Both bounds stay 0 and the sum check stays off unless the exercise is per-concept
            // and all three constant-sum settings parse as numbers.
            double dConstSumMaxTotal = 0;
            double dConstSumMinTotal = 0;

            bool bConstSum = false;

            if (Exercise.ResponseType == CbcChoiceTaskResponseType.PerConcept &&
                NumericHelpers.IsDouble(Exercise.ConstantSumSettings.Total, out double dConstSumTotal, false) &&
                NumericHelpers.IsDouble(
                    Exercise.ConstantSumSettings.ErrorOver, out double dConstSumErrorOver, false) &&
                NumericHelpers.IsDouble(
                    Exercise.ConstantSumSettings.ErrorUnder, out double dConstSumErrorUnder, false)
            )
            {
                bConstSum = true;
                // The allowed range is the total plus ErrorOver down to the total minus
                // ErrorUnder. Example: total 100, over 5 and under 5 allow 95..105. If any setting
                // is not numeric, the sum check is skipped.
                dConstSumMaxTotal = NumericHelpers.ToDouble(Exercise.ConstantSumSettings.Total, false) +
                                    NumericHelpers.ToDouble(Exercise.ConstantSumSettings.ErrorOver, false);
                dConstSumMinTotal = NumericHelpers.ToDouble(Exercise.ConstantSumSettings.Total, false) -
                                    NumericHelpers.ToDouble(Exercise.ConstantSumSettings.ErrorUnder, false);
            }

            foreach (IQuestion task in oConjointTasks)
            {
                // The dual-response None column is checked only when None is estimated, because
                // only then does AddColNames include it.
                if (Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse && bEstimateNone)
                {
                    string strTask = task.Name + "_none";
                    // A null from GetNullableInt64 makes both comparisons false, so blank cells
                    // pass; only filled values outside 1..2 fail.
                    RespondentRecord post = respondentRecordList.FirstOrDefault(r =>
                        r.GetNullableInt64(strTask) < 1 || r.GetNullableInt64(strTask) > 2);

                    if (post != null)
                        throw new Exception(string.Format("Respondent '{0}' has a value '{1}' that is out of range for '{2}'. Must be between {3} and {4}", post.GetString(AnalysisModel.RespondentNumberingVariable), post.GetString(strTask), strTask, 1, 2));
                }

                // Each response type checks only its own columns. The first failing row throws, so
                // later tasks are not checked.
                switch (Exercise.ResponseType)
                {
                    case CbcChoiceTaskResponseType.PerTask:

                        RespondentRecord oBadRow = respondentRecordList.FirstOrDefault(r =>
                            r.GetNullableInt64(task.Name) < 1 || r.GetNullableInt64(task.Name) > iNumConcepts);

                        if (oBadRow != null)
                            throw new Exception(string.Format("Respondent '{0}' has a value '{1}' that is out of range for '{2}'. Must be between {3} and {4}", oBadRow.GetString(AnalysisModel.RespondentNumberingVariable), oBadRow.GetString(task.Name), task.Name, 1, Exercise.ConceptsPerTask));

                        break;
                    // The best and worst columns are each checked only when the chosen option
                    // includes them.
                    case CbcChoiceTaskResponseType.BestWorst:
                        //Check for Best Errors
                        if (enumBwOptions == CbcBestWorstBuildOptions.BestAndWorst ||
                            enumBwOptions == CbcBestWorstBuildOptions.BestOnly)
                        {
                            string strTest = task.Name + "_b";

                            oBadRow = respondentRecordList.FirstOrDefault(r =>
                                r.GetNullableInt64(strTest) < 1 || r.GetNullableInt64(strTest) > iNumConcepts);

                            if (oBadRow != null)
                                throw new Exception(string.Format("Respondent '{0}' has a value '{1}' that is out of range for '{2}'. Must be between {3} and {4}", oBadRow.GetString(AnalysisModel.RespondentNumberingVariable), oBadRow.GetString(strTest), strTest, 1, Exercise.ConceptsPerTask));
                        }

                        //Check for Worst Errors
                        if (enumBwOptions == CbcBestWorstBuildOptions.BestAndWorst ||
                            enumBwOptions == CbcBestWorstBuildOptions.WorstOnly)
                        {
                            string strTest = task.Name + "_w";

                            oBadRow = respondentRecordList.FirstOrDefault(r =>
                                r.GetNullableInt64(strTest) < 1 || r.GetNullableInt64(strTest) > iNumConcepts);

                            if (oBadRow != null)
                                throw new Exception(string.Format("Respondent '{0}' has a value '{1}' that is out of range for '{2}'. Must be between {3} and {4}", oBadRow.GetString(AnalysisModel.RespondentNumberingVariable), oBadRow.GetString(strTest), strTest, 1, Exercise.ConceptsPerTask));
                        }

                        break;
                    case CbcChoiceTaskResponseType.PerConcept:
                        // Per-concept answers are checked only for their sum, and only when the
                        // constant-sum settings are numeric. Single values are not range-checked.
                        if (bConstSum)
                        {
                            // Column names follow AddColNames: the task name, an underscore and
                            // the one-based concept number.
                            string[] oColNames = new string[iNumConcepts];
                            for (int i = 1; i <= iNumConcepts; i++)
                            {
                                oColNames[i - 1] = task.Name + "_" + i;
                            }

                            double dSum = 0;
                            // The lambda writes the sum to the captured dSum, so after
                            // FirstOrDefault it holds the failing row's total for the message.
                            // Rows with any blank column are skipped, not reported.
                            Func<RespondentRecord, bool> errorCheck = row => oColNames.All(row.NotEmpty) &&
                                                       ((dSum = oColNames.Aggregate(0.0,
                                                           (d, s) => d + row.GetDouble(s))) < dConstSumMinTotal
                                                       || dSum > dConstSumMaxTotal);

                            RespondentRecord errRecord = respondentRecordList.FirstOrDefault(errorCheck);

                            if (errRecord != null)
                            {
                                // Equal bounds mean no tolerance, so the message asks for one
                                // exact total; otherwise it gives the range.
                                if (dConstSumMinTotal == dConstSumMaxTotal)
                                {
                                    throw new Exception(string.Format("The answers for respondent '{0}' for question '{2}' sum to '{1}' which is out of range. The answers must sum to {3}.", errRecord.GetString(AnalysisModel.RespondentNumberingVariable), dSum, task.Name, dConstSumMinTotal));
                                }
                                else
                                {
                                    throw new Exception(string.Format("The answers for respondent '{0}' for question '{2}' sum to '{1}' which is out of range. The answers must sum to a value between {3} and {4}", errRecord.GetString(AnalysisModel.RespondentNumberingVariable), dSum, task.Name, dConstSumMinTotal, dConstSumMaxTotal));
                                }
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Builds the column list for all included tasks and stores each task's list in
        /// m_oQuestToVars. A repeated task name overwrites the earlier entry.
        /// </summary>
        private List<string> GetAnalysisDataColumnNames(List<IQuestion> oConjointTasks,
            CbcBestWorstBuildOptions enumBwOptions, bool bEstimateNone)
        {
            // The concept count includes a constructed None, matching the slots that
            // MakeRespondents allocates.
            int iTaskSizeWDefaultNone = Exercise.ConceptsPerTask;

            if (Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
                iTaskSizeWDefaultNone++;

            List<string> lstColNames = new List<string>();


            foreach (IQuestion oConjointQuest in oConjointTasks)
            {
                List<string> lstVarNames;

                lstVarNames = this.AddColNames(oConjointQuest.Name, iTaskSizeWDefaultNone, enumBwOptions,
                    bEstimateNone);

                m_oQuestToVars[oConjointQuest.Name] = lstVarNames;
                lstColNames.AddRange(lstVarNames);
            }

            return lstColNames;
        }

        private List<string> AddColNames(string strQuestName, int iNumConcepts, CbcBestWorstBuildOptions enumBwOptions,
            bool bEstimateNone)
        {
            // Returns one task's data columns for the exercise's response type. Example for task
            // T: per-task with dual None gives T, T_none; best-worst BestAndWorst gives T_b, T_w;
            // per-concept with 3 concepts plus None gives T_1 to T_4.
            List<string> lstColNames = new List<string>();

            switch (Exercise.ResponseType)
            {
                case CbcChoiceTaskResponseType.PerTask:
                    // Column order (best, then worst, then "_none") is the order SetResponses
                    // depends on.
                    lstColNames.Add(strQuestName);

                    if (Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse && bEstimateNone)
                    {
                        lstColNames.Add(strQuestName + "_none");
                    }

                    break;
                case CbcChoiceTaskResponseType.BestWorst:

                    // The best-worst option decides which of the _b and _w columns exist. With
                    // WorstOnly, _w becomes the first entry.
                    switch (enumBwOptions)
                    {
                        case CbcBestWorstBuildOptions.BestAndWorst:
                            lstColNames.Add(strQuestName + "_b");
                            lstColNames.Add(strQuestName + "_w");
                            break;
                        case CbcBestWorstBuildOptions.BestOnly:
                            lstColNames.Add(strQuestName + "_b");
                            break;
                        case CbcBestWorstBuildOptions.WorstOnly:
                            lstColNames.Add(strQuestName + "_w");
                            break;
                    }

                    if (Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse && bEstimateNone)
                    {
                        lstColNames.Add(strQuestName + "_none");
                    }

                    break;
                case CbcChoiceTaskResponseType.PerConcept:

                    // Constant-sum columns are numbered from 1 up to the concept count,
                    // constructed None included.
                    for (int i = 1; i <= iNumConcepts; i++)
                    {
                        lstColNames.Add(strQuestName + "_" + i.ToString());
                    }

                    break;
            }

            return lstColNames;
        }

        private long GetTaskTime(IQuestion oConjointQuestion, RespondentRecord oRow,
            IDictionary<string, int> oQuestToPage)
        {
            // Every included task must appear in the page map, or the indexer throws
            // KeyNotFoundException.
            int iPageNum = oQuestToPage[oConjointQuestion.Name];
            // The page time column is named after the page index from the map.
            string strColName = "sys_pagetime_" + iPageNum;


            long iTaskTime;
            // A missing or blank page time gives 0 rather than an error.
            if (LighthouseProject.DataManager.Schema.Columns.Contains(strColName) &&
                oRow.NotEmpty(strColName))
            {
                iTaskTime = oRow.GetInt64(strColName);
                // Page time covers every question on that page, so it is split evenly. Example: 90
                // s with three tasks on the page gives 30 s each. Integer division drops the
                // remainder.
                int iNumTasksOnPage = oQuestToPage.Count(kv => kv.Value == iPageNum);
                iTaskTime /= iNumTasksOnPage;
            }
            else
                iTaskTime = 0;

            return iTaskTime;
        }
        
        private void SetNoneSettings(CbcChoiceTask oTask, IQuestion oConjointQuest,
            RespondentRecord oRow, int iDualResponseTime)
        {
            // Only dual-response exercises record anything here. For other None settings the task
            // is left as built.
            if (Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
            {
                // Find returns null if no "_none" column was collected for this task.
                // Columns.Contains then gets a null name.
                string strNoneVar = m_oQuestToVars[oConjointQuest.Name].Find(s => s.EndsWith("_none"));
                // A missing column or blank cell marks the answer as Missing and leaves the
                // dual-response time unset.
                if (!LighthouseProject.DataManager.Schema.Columns.Contains(strNoneVar) || oRow.IsEmpty(strNoneVar))
                    oTask.DualResponseChoice = CbcDualNoneResponse.Missing;
                else
                {
                    // Only 1 and 2 are mapped; CheckAnswers rejects other values when a None
                    // estimate is wanted. Any other value leaves the choice at its default, but
                    // the time is still set.
                    switch (oRow.GetInt32(strNoneVar))
                    {
                        case 1:
                            oTask.DualResponseChoice = CbcDualNoneResponse.WouldChoose;
                            break;
                        case 2:
                            oTask.DualResponseChoice = CbcDualNoneResponse.WouldNotChoose;
                            break;
                    }

                    oTask.DualResponseTime = iDualResponseTime;
                }
            }
        }

        private void SetResponses(CbcChoiceTask oTask,
            IQuestion oConjointQuest, RespondentRecord oRow, CbcBestWorstBuildOptions enumBwOptions)
        {
            // Response columns are taken in the order AddColNames added them, without the "_none"
            // column, so index 0 is the best column (or the only one) and index 1 is the worst
            // column. That order must match AddColNames.
            string[] strColNames = m_oQuestToVars[oConjointQuest.Name].Where(s => !s.EndsWith("_none")).ToArray();
            // Answers are one-based concept numbers turned into zero-based slots. Example: an
            // answer of 2 marks Responses[1].
            switch (Exercise.ResponseType)
            {

                case CbcChoiceTaskResponseType.PerTask:
                    if (oRow.NotEmpty(strColNames[0]))
                        oTask.Responses[oRow.GetInt32(strColNames[0]) - 1] = 1;
                    break;
                case CbcChoiceTaskResponseType.BestWorst:
                    switch (enumBwOptions)
                    {
                        // Best marks its concept with 1 and worst with -1, in the same response
                        // array.
                        case CbcBestWorstBuildOptions.BestAndWorst:
                            if (oRow.NotEmpty(strColNames[0]))
                                oTask.Responses[oRow.GetInt32(strColNames[0]) - 1] = 1;
                            if (oRow.NotEmpty(strColNames[1]))
                                oTask.Responses[oRow.GetInt32(strColNames[1]) - 1] = -1;
                            break;
                        case CbcBestWorstBuildOptions.BestOnly:
                            if (oRow.NotEmpty(strColNames[0]))
                                oTask.Responses[oRow.GetInt32(strColNames[0]) - 1] = 1;
                            break;
                        // With WorstOnly only the _w column was collected, so it sits at index 0.
                        case CbcBestWorstBuildOptions.WorstOnly:
                            if (oRow.NotEmpty(strColNames[0]))
                                oTask.Responses[oRow.GetInt32(strColNames[0]) - 1] = -1;
                            break;
                    }

                    break;
                case CbcChoiceTaskResponseType.PerConcept:

                    // Constant-sum columns map in order to concepts, including the constructed
                    // None column; empty cells stay 0.
                    for (int i = 0; i < strColNames.Length; i++)
                    {
                        if (oRow.NotEmpty(strColNames[i]))
                            oTask.Responses[i] = oRow.GetDouble(strColNames[i]);
                    }


                    break;

            }
        }

        private void SetConceptDesign(CbcChoiceTask oTask, IQuestion oConjointQuest, RespondentRecord oRow, CbcDesignFile oDesignFile)
        {
            // Random tasks take concept levels from the design file, and fixed tasks from the
            // exercise's fixed-task designs. Other question types leave the concepts at zero and
            // TaskType unchanged.
            switch (oConjointQuest.QuestionType)
            {
                case QuestionType.CbcRandom:
                    oTask.TaskType = CbcChoiceTaskType.Random;

                    string strRandPrefix = QuestionType.CbcRandom.GetQuestionPrefix(Exercise.Name);
                    // The task number comes from the text after the random-task prefix, so the
                    // question name must end in a number after that prefix or int.Parse throws. It
                    // is turned into a zero-based index.
                    int iTaskNum =
                        int.Parse(oConjointQuest.Name.Substring(strRandPrefix.Length)) - 1;

                    // A blank version field becomes 0 through GetValueOrDefault and then -1 here,
                    // which the check below turns into an error instead of an invalid design
                    // lookup.
                    int iVersionNum = (int)oRow.GetNullableInt64("sys_CBCVersion_" +
                                                                 Exercise.Name).GetValueOrDefault() - 1;
                    if (iVersionNum == -1)
                        throw new Exception("The required field '" + "sys_CBCVersion_" +
                                            Exercise.Name +
                                            "' is blank for respondent. ('" +
                                            AnalysisModel.RespondentNumberingVariable + " = " +
                                            oRow[AnalysisModel.RespondentNumberingVariable] + "')");

                    // Version numbers in the data are one-based, and GetVersion takes the
                    // zero-based index. Example: version 3 reads design version 2, whose flat
                    // value array comes back in aiTasks.
                    oDesignFile.GetVersion(iVersionNum, out int[] aiTasks);

                    // Design versions store values flat: per task, ConceptsPerTask concepts times
                    // one value per attribute. Example: 3 concepts and 4 attributes give 12 values
                    // per task, so task 2 (iTaskNum 1) starts at index 12.
                    int iStartRow = iTaskNum * Exercise.CBCDesignParams.ConceptsPerTask * Exercise.AttManager.Count;

                    for (int i = 0; i < Exercise.CBCDesignParams.ConceptsPerTask; i++)
                    {
                        for (int j = 0; j < Exercise.AttManager.Count; j++)
                        {
                            // Design values are zero-based; concepts hold one-based level numbers,
                            // so 1 is added. Only the concepts the design defines are filled, so a
                            // constructed None row stays at zero.
                            oTask.Concepts[i][j] = aiTasks[iStartRow++] + 1;
                        }
                    }

                    break;


                case QuestionType.CbcFixed:
                    oTask.TaskType = CbcChoiceTaskType.Fixed;

                    string strFixedPrefix = QuestionType.CbcFixed.GetQuestionPrefix(Exercise.Name);
                    // This is the same one-based-to-zero-based parse as for random tasks, here
                    // indexing the fixed-task design list.
                    int iFixedNum = int.Parse(oConjointQuest.Name.Substring(strFixedPrefix.Length)) - 1;

                    // Fixed task 1 uses entry 0 of CbcFixedTaskDesignManager.
                    LighthouseConjointTask oFixedTaskDesign = Exercise.CbcFixedTaskDesignManager[iFixedNum];

                    // Concept and attribute counts come from the fixed design itself, not from the
                    // exercise settings used for random tasks.
                    for (int iConcept = 0, iConceptCount = oFixedTaskDesign.Count;
                         iConcept < iConceptCount;
                         iConcept++)
                    {
                        LighthouseConjointConcept oFixedConceptDesign = oFixedTaskDesign[iConcept];

                        for (int iAtt = 0, iAttCount = oFixedConceptDesign.Count;
                             iAtt < iAttCount;
                             iAtt++)
                        {
                            // Uninitialized and hidden attributes keep 0 in the concept matrix, so
                            // they carry no level for that attribute.
                            if (!oFixedConceptDesign.IsUninitializedAttribute(iAtt) &&
                                !oFixedConceptDesign.IsHiddenAttribute(iAtt))
                            {
                                oTask.Concepts[iConcept][iAtt] = oFixedConceptDesign[iAtt] + 1;
                            }
                        }
                    }

                    break;
            }
        }
    }
}
