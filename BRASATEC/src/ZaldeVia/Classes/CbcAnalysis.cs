/*
 * Turns the stored survey answers for one CBC exercise into per-respondent choice tasks and writes
 * them, with a text report of the setup, to a build file for estimation. Subclasses call
 * Initialize first. They then pick the included tasks, check them, load the design file when
 * random tasks are present, and call MakeBuildFile. MakeBuildFile fetches and filters respondent
 * rows, validates answers, builds one CBCRespondent per row and passes each to a
 * CBCBuildFileWriter. GetDataTable fills m_oQuestToVars with each task's data columns, and the
 * response and NONE readers look those columns up, so data retrieval has to come before respondent
 * building. Row order of the fetched data links data rows, respondents and weights by index
 * throughout.
 */
using Alphaleonis.Win32.Filesystem;
using ZalmeRex.Core;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Modules;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Base for CBC estimations. Subclasses supply the estimation wording and the weighting choice
    /// through the abstract properties, and drive the protected helpers below in order.
    /// </summary>
    public abstract class CbcAnalysis : Analyzer
    {
        /// <summary>
        /// Progress sink; GetDataTable and MakeBuildFile send status and percentage messages
        /// through it.
        /// </summary>
        protected IReporter m_oReporter;
        /// <summary>
        /// Owner window for the warning dialog shown when the build only partly succeeds.
        /// </summary>
        protected Window m_oWindow;
        /// <summary>
        /// Set by Initialize through a direct cast, so passing any other exercise type there throws
        /// InvalidCastException.
        /// </summary>
        protected CbcExercise m_oExercise;
        /// <summary>
        /// Analysis settings: numbering field, weight field, filters, excluded tasks, attribute
        /// info, constraints and covariate settings.
        /// </summary>
        protected CCbcExerciseAna m_oExerciseAna;
        /// <summary>
        /// Maps each included task name to the data column names built for it by AddColNames. It is
        /// filled during GetDataTable and read by SetNoneSettings and SetResponses, so it must be
        /// populated before MakeRespondents runs.
        /// </summary>
        protected Dictionary<string, List<string>> m_oQuestToVars;
        /// <summary>
        /// Created in MakeBuildFile only when demographics are included; it supplies each
        /// respondent's covariate values.
        /// </summary>
        protected HBCovariateHelper m_oRespHbHelper;

        protected CbcAnalysis(global::WPF.Core.IDialogService dialogService, ILicenseManager licenseManager)
            : base(dialogService,licenseManager)
        {
        }
        protected abstract string AnalysisType { get; }
        /// <summary>
        /// Text inserted into the fixed-task warnings, e.g. "... is included in the " followed by
        /// this value.
        /// </summary>
        protected abstract string EstimationType { get; }
        /// <summary>
        /// Gates both fetching the weight column and reading per-respondent weights in
        /// MakeBuildFile; when false, every respondent is written with weight 1.
        /// </summary>
        protected abstract bool IncludeWeight { get; }

        /// <summary>
        /// Must run before any other helper, because they all dereference the fields set here. The
        /// casts throw InvalidCastException for other exercise types, and each call starts a fresh,
        /// empty column map.
        /// </summary>
        protected void Initialize(IExercise oExercise, IExerciseAna oExerciseAna, IReporter oAnalysisDlg, Window window)
        {

            m_oExercise = (CbcExercise)oExercise;
            m_oExerciseAna = (CCbcExerciseAna)oExerciseAna;
            m_oReporter = oAnalysisDlg;
            m_oQuestToVars = new Dictionary<string, List<string>>();

            m_oWindow = window;

        }

        /// <summary>
        /// Get conjoint questions marked for analysis
        /// </summary>
        /// <returns></returns>
        protected List<IQuestion> GetIncludedConjointTasks()
        {
            // The question manager is looked up by listener name and cast, so this depends on that
            // listener being registered under exactly this name.
            QuestionManager qManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
            // For an exercise named "Shoes", only questions whose names begin with "Shoes_"
            // qualify. StartsWith here uses the default culture-sensitive, case-sensitive
            // comparison, while the exclusion set below ignores case.
            string strPrefix = m_oExercise.Name + "_"; // Prefix to check on.
            var oExcludedTasks = new HashSet<string>(m_oExerciseAna.TasksNotIncluded, StringComparer.OrdinalIgnoreCase);
            // A question is kept when it is a CBC type, carries the exercise prefix, and is not
            // listed in TasksNotIncluded. The result follows the question manager's enumeration
            // order, which later fixes the task order inside every respondent.
            return qManager.Where(q => CbcManager.IsCBC(q.QuestionType) && q.Name.StartsWith(strPrefix) && !oExcludedTasks.Contains(q.Name)).ToList();
        }

        /// <summary>
        /// Throws when the task filter left nothing, so estimation stops before any data is
        /// fetched.
        /// </summary>
        protected void CheckForNoTasks(List<IQuestion> oConjointTasks)
        {
            // The construction was correct, Check that there is actually something to analyze
            if (oConjointTasks.Count == 0)
            {
                throw new Exception("There are no CBC questions in '" + m_oExercise.Name + "' available for analysis.");
            }
        }

        /// <summary>
        /// Only warns and never stops the analysis. A task counts as fixed when its name starts
        /// with the exercise's fixed-task prefix.
        /// </summary>
        protected void CheckForFixedTasks(List<IQuestion> oConjointTasks)
        {
            // See if any fixed tasks are included, in which case we should warn the user that they will throw off the analysis.
            string strPrefix = m_oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_FIXED_TASK);
            List<int> iFoundIndices = new List<int>();
            for (int i = 0; i < oConjointTasks.Count; i++)
            {
                if (oConjointTasks[i].Name.StartsWith(strPrefix))
                {
                    iFoundIndices.Add(i);
                }
            }
            // One match names that task; several matches are joined with ", " into a single
            // message, e.g. "A_Fixed_1, A_Fixed_2".
            if (iFoundIndices.Count == 1)
            {
                System.Windows.Forms.MessageBox.Show("Warning: A fixed choice task '" + oConjointTasks[iFoundIndices[0]].Name + "' is included in the " + this.EstimationType + ".", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            else if (iFoundIndices.Count > 1)
            {
                System.Windows.Forms.MessageBox.Show("Warning: Some fixed choice tasks '" + string.Join(", ", iFoundIndices.Select(i => oConjointTasks[i].Name)) + "' have been included in the " + this.EstimationType + ".", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Returns null when no included task is random, so fixed-only analyses need no design
        /// file. Callers pass that null on to GetDataTable and SetConceptDesign.
        /// </summary>
        protected CbcDesignFile CheckAndLoadDesignFile(List<IQuestion> oConjointTasks)
        {
            // If there are random tasks in the list, then we need to get the design file.
            string strRandomPrefix = m_oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK); // "CBC_Random_" is constant across versions.
            CbcDesignFile oDesignFile = null;
            // Random tasks are recognised by their name prefix, the same test SetConceptDesign
            // relies on to read versions from the file.
            if (oConjointTasks.Exists(c => c.Name.StartsWith(strRandomPrefix)))
            {
                // see if file exists in data
                string strName = StudyHelpers.BuildFilename(EPath.Enum.NONE, true, "", m_oExercise.DesignFileNameSuffix, "");
                string strFile = StudyHelpers.BuildFilename(EPath.Enum.STUDY, true, "", m_oExercise.DesignFileNameSuffix, "");
                if (!File.Exists(strFile))
                {
                    throw new Exception("An error occurred during estimation.  The design file " + strName + " is missing.");
                }
                oDesignFile = new CbcDesignFile(this.LicenseManager);
                // The file is parsed before its design id is compared, so a corrupt file fails
                // inside ReadDesignFile rather than at the id check.
                oDesignFile.ReadDesignFile(strFile);

                // The design id read from the file is converted to Int64 and must equal the
                // exercise's DesignId, otherwise estimation stops with a version error.
                if (m_oExercise.DesignId != Convert.ToInt64(oDesignFile.DesignId))
                {
                    throw new Exception(string.Format("Incorrect design file version. Expected design file version {0}.", m_oExercise.DesignId));
                }
            }
            return oDesignFile;
        }

        /// <summary>
        /// Gets the CBC section of the study's data
        /// </summary>
        /// <param name="enumAnaType">What type of analysis is being performed</param>
        /// <param name="oConjointTasks">List of CBC questions</param>
        /// <param name="oDesignFile">the CBC design file</param>
        /// <param name="enumBwOptions">which BW options to include in build file</param>
        /// <param name="bEstimateNone">True if NONE options should be estimated</param>
        /// <param name="bIncludeRespNum">includes the respondent number column in the query.</param>
        /// <returns></returns>
        protected RespondentsDataView GetDataTable(EAnalysisSettings.Enum enumAnaType, List<IQuestion> oConjointTasks, CbcDesignFile oDesignFile, BestWorstBuildOptions enumBwOptions, bool bEstimateNone, bool bIncludeRespNum)
        {
            // get the relevant data
            m_oReporter.SendMessage("Retrieving respondent data from database");

            // OTHER is kept for RIFLE and HB whenever the configured numbering field is neither of
            // the two system fields named below.
            ERespondentNumbering.Enum enumNumberingType = ERespondentNumbering.Enum.OTHER;
            string strNumberingField = m_oExerciseAna.NumberingField;

            switch (enumAnaType)
            {
                case EAnalysisSettings.Enum.RIFLE:
                case EAnalysisSettings.Enum.HB:
                    // Only RIFLE and HB honour the user's numbering field; the two system field
                    // names map to their numbering kinds.
                    switch (m_oExerciseAna.NumberingField)
                    {
                        case "sys_RespNum":
                            enumNumberingType = ERespondentNumbering.Enum.INTERNAL;
                            break;
                        case "sys_SequentialRespNum":
                            enumNumberingType = ERespondentNumbering.Enum.SEQUENTIAL;
                            break;
                    }
                    break;
                // Every other analysis type ignores the configured numbering field and numbers
                // respondents by the internal sys_RespNum.
                default:
                    enumNumberingType = ERespondentNumbering.Enum.INTERNAL;
                    strNumberingField = "sys_RespNum";
                    break;
            }

            // Determine the variables that are used to construct the data
            List<string> oColumnNames = GetAnalysisDataColumnNames(oConjointTasks, enumBwOptions, bEstimateNone);
            // The design id and version columns are read by ContainsDesignData, CheckDesignInfo
            // and SetConceptDesign. They are requested only when a design file was loaded, that
            // is, when random tasks are included.
            if (oDesignFile != null)
            {
                oColumnNames.Add("sys_CBCDesignID_" + m_oExercise.Name);
                oColumnNames.Add("sys_CBCVersion_" + m_oExercise.Name);
            }
            if (bIncludeRespNum)
            {
                oColumnNames.Add(m_oExerciseAna.NumberingField);
            }

            // An empty weight field name means unweighted; otherwise the weight column is fetched
            // only if the subclass wants weighting.
            if (m_oExerciseAna.WeightField != "" && IncludeWeight)
            {
                oColumnNames.Add(m_oExerciseAna.WeightField);
            }

            // Subclasses add columns through GetExtraAnalyticalColumns. Distinct below drops any
            // name already requested, for example a weight field that is also a task column.
            oColumnNames.AddRange(GetExtraAnalyticalColumns());

            // The same de-duplicated sequence is passed for two column parameters. The demo flag
            // is true only under a demo license when the study is not the sample CBC study, and
            // the last argument is the inverse of bIncludeRespNum.
            var oData = GetDataTable(m_oReporter, DialogService, LicenseManager, enumNumberingType, strNumberingField, oColumnNames.Distinct(), oColumnNames.Distinct(), m_oExerciseAna.Filters, LicenseManager.IsDemo && !BRASATEC.ZaldeVia.Modules.SampleChecker.IsSampleCbcStudy(LicenseManager, DialogService, true), !bIncludeRespNum);

            // Keeps rows that have both some task answer and some design information, and runs the
            // design checks on each kept row. RemoveAt shifts later rows down, so i is stepped
            // back to revisit the same index: removing row 3 of 10 makes the old row 4 the new row
            // 3.
            for (int i = 0; i < oData.Count; i++)
            {
                var row = oData[i];
                if (ContainsTaskData(row) && ContainsDesignData(row))
                {
                    // CheckDesignInfo throws on the first mismatching respondent, which aborts the
                    // whole fetch.
                    CheckDesignInfo(row, oDesignFile);
                }
                else
                {
                    oData.RemoveAt(i);
                    i--;
                }
            }

            // Filtering can empty the view even when the query returned rows, e.g. when nobody
            // reached the CBC section.
            if (oData.Count == 0)
            {
                throw new Exception("There are no respondents with CBC data to analyze.");
            }

            return oData;
        }

        /// <summary>
        /// Hook for subclasses; the base adds no extra columns.
        /// </summary>
        protected virtual List<string> GetExtraAnalyticalColumns()
        {
            return new List<string>();
        }

        /// <summary>
        /// Pairs oData[i] with oRespondents[i], so both must come from the same filtered view in
        /// the same order. The loop runs to oData.Count, so a shorter respondent list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected List<BuildRespondent> MakeBuildRespondents(RespondentsDataView oData, List<CBCRespondent> oRespondents, bool bUseRespondentWeights, bool bEstimateNone, BestWorstBuildOptions enumBwOptions)
        {
            int iNumResp = oData.Count;
            List<BuildRespondent> oBuildRespondents = new List<BuildRespondent>(iNumResp);
            BuildRespondentOptions build_option = BuildRespondentOptions.None;

            // The NONE-included flag is set when NONE is not estimated or when the exercise has no
            // NONE alternative.
            if (!bEstimateNone || m_oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.DO_NOT_INCLUDE)
            {
                build_option |= BuildRespondentOptions.Is_CBC_Task_NONE_Included;
            }
            // The best-only and worst-only flags apply only to best-worst exercises; with
            // BestWorstBuildOptions.All neither flag is set.
            if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST)
            {
                if (enumBwOptions == BestWorstBuildOptions.OnlyBest)
                {
                    build_option |= BuildRespondentOptions.Is_CBC_Task_BEST_Only;
                }
                if (enumBwOptions == BestWorstBuildOptions.OnlyWorst)
                {
                    build_option |= BuildRespondentOptions.Is_CBC_Task_WORST_Only;
                }
            }

            // Traditional NONE maps to an off-choice alternative and dual-response NONE to an
            // after-choice question; any other setting stays NONE.
            var none_option = ChoiceTaskNoneOption.NONE;
            switch (m_oExercise.NoneOptionSettings.NoneOption)
            {
                case ENoneAlternative.Enum.TRADITIONAL:
                    none_option = ChoiceTaskNoneOption.OFF_CHOICE;
                    break;
                case ENoneAlternative.Enum.DUAL_RESPONSE:
                    none_option = ChoiceTaskNoneOption.AFTER_CHOICE;
                    break;
            }

            // Any response type not listed below keeps the constant-sum default.
            var response_type = ChoiceTaskResponseType.MultiplePointsConstSum;
            switch (m_oExercise.ResponseType)
            {
                case ECbcResponseType.Enum.DISCRETE_CHOICE:
                    response_type = ChoiceTaskResponseType.DiscreteChoice;
                    break;
                case ECbcResponseType.Enum.CONSTANT_SUM:
                    response_type = ChoiceTaskResponseType.MultiplePointsConstSum;
                    break;
                case ECbcResponseType.Enum.BEST_WORST:
                    response_type = ChoiceTaskResponseType.BestWorst;
                    break;
            }

            for (int i = 0; i < iNumResp; i++)
            {
                CBCRespondent oCurrRespondent = oRespondents[i];
                // Converts with linear variable coding, the analysis attribute info and the
                // options computed above.
                var build_resp = oCurrRespondent.ToBuildResp(m_oExerciseAna.AttributeInfo, null, response_type, none_option, VariableCodingMethod.Linear, build_option);

                if (bUseRespondentWeights)
                {
                    build_resp.Weight = oData[i].IsEmpty(m_oExerciseAna.WeightField) ? 0 : Convert.ToDouble(oData[i][m_oExerciseAna.WeightField]);
                }
                oBuildRespondents.Add(build_resp);
            }
            return oBuildRespondents;
        }
        /// <summary>
        /// Builds one CBCRespondent per data row, in row order, with one ChoiceTask per included
        /// task in task-list order. It relies on GetDataTable having filled m_oQuestToVars for
        /// these same tasks.
        /// </summary>
        protected List<CBCRespondent> MakeRespondents(List<IQuestion> oConjointTasks, RespondentsDataView oData, CbcDesignFile oDesignFile, bool bEstimateNone, BestWorstBuildOptions enumBwOptions)
        {
            // Build dictionary of question names to page numbers for convenience
            var oQuestToPage = GlobalVariablesSingleton.Study.QuestionManager.GetQuestionNamesWithPageNum();

            // Determine how many responses (attributes) are associated with each task.
            int iResponsesPerTask = m_oExercise.ConceptsPerTask;
            // A traditional NONE takes its own response slot: 3 concepts per task give 4 responses
            // and 4 concept rows.
            if (m_oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.TRADITIONAL)
            {
                iResponsesPerTask++;
            }

            List<CBCRespondent> oRespondents = new List<CBCRespondent>(oData.Count);
            foreach (RespondentRecord row in oData)
            {
                string strRespkey = row.RespondentNumberingValueString;
                // A respondent without a value in the numbering field cannot be keyed, so the
                // whole build stops here.
                if (strRespkey.Length == 0)
                {
                    throw new Exception(string.Format("Invalid respondent numbering field '{1}'.  Respondent '{0}' does not have data for field '{1}'.\nAll respondents must have a value for the chosen numbering field.", row["sys_RespNum"], m_oExerciseAna.NumberingField));
                }
                CBCRespondent oResp = new CBCRespondent() { ID = strRespkey };
                foreach (IQuestion oConjointQuestion in oConjointTasks)
                {
                    long iLocalTime = GetTaskTime(oConjointQuestion, row, oQuestToPage);
                    // Responses and Concepts start at zero. The random design branch fills only
                    // ConceptsPerTask rows, so a traditional NONE row stays all zeros, and
                    // unanswered slots stay 0.
                    ChoiceTask oConjointRow = new ChoiceTask
                    {
                        TaskLabel = oConjointQuestion.Name,
                        ResponseTime = (int)iLocalTime,
                        Responses = new double[iResponsesPerTask],
                        Concepts = new double[iResponsesPerTask, m_oExercise.AttManager.Count]
                    };

                    // Dual Response NONE means that concepts have to be set here in case the
                    // secondary choice is NONE (we don't know what the primary choice was).
                    if (bEstimateNone)
                    {
                        // The cast applies to iLocalTime before the division. With a 40-second
                        // task share and 3 responses, the dual-response time is 40 / 4 = 10.
                        SetNoneSettings(oConjointRow, oConjointQuestion, row, (int)iLocalTime / (iResponsesPerTask + 1));
                    }

                    // Set response values
                    SetResponses(oConjointRow, oConjointQuestion, row, enumBwOptions);

                    // Set Concepts
                    SetConceptDesign(oConjointRow, oConjointQuestion, row, oDesignFile);

                    oResp.AddTask(oConjointRow);
                }
                oRespondents.Add(oResp);
            }
            return oRespondents;
        }

        /// <summary>
        /// Runs the whole build: fetch and filter data, validate answers, prepare covariates, build
        /// respondents, write them, and compose the report. It returns false with a null report
        /// after a partial build, which it deletes; otherwise it returns true with the report text.
        /// iNumRespondentsBuilt comes from EndBuild.
        /// </summary>
        protected bool MakeBuildFile(EAnalysisSettings.Enum enumAnaType, List<IQuestion> oConjointTasks, CbcDesignFile oDesignFile, BestWorstBuildOptions enumBwType,
            bool bEstimateNone, string strBuildFile, byte[] abytBufferContents, VariableCodingMethod codingMethod, bool bIncludeDemographics, double dTaskWeight, string strBuildHeader,
            out string strBuildReport, out int iNumRespondentsBuilt)
        {
            // Passing true adds the numbering field to the fetched columns.
            RespondentsDataView oData = GetDataTable(enumAnaType, oConjointTasks, oDesignFile, enumBwType, bEstimateNone, true);

            // Check for inconsistent data and throw exception
            CheckAnswers(oData, oConjointTasks, enumBwType, bEstimateNone);

            if (bIncludeDemographics)
            {
                // Covariates are recoded before respondents are built, and GetDemographics then
                // reads each row through this helper.
                m_oRespHbHelper = new HBCovariateHelper(m_oExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo);
                m_oRespHbHelper.RecodeIncludedCovariates();
            }

            var oRespondents = MakeRespondents(oConjointTasks, oData, oDesignFile, bEstimateNone, enumBwType);

            m_oReporter.SendMessage("Preparing project data...");

            BuildRespondentOptions includeOptions = BuildRespondentOptions.None;
            ChoiceTaskNoneOption noneOption = ChoiceTaskNoneOption.NONE;
            // When NONE is estimated, the NONE kind comes from the exercise setting; otherwise
            // NONE answers are only flagged as included.
            if (bEstimateNone)
            {
                switch (m_oExercise.NoneOptionSettings.NoneOption)
                {
                    case ENoneAlternative.Enum.TRADITIONAL:
                        noneOption = ChoiceTaskNoneOption.OFF_CHOICE;
                        break;
                    case ENoneAlternative.Enum.DUAL_RESPONSE:
                        noneOption = ChoiceTaskNoneOption.AFTER_CHOICE;
                        break;
                }
            }
            else
            {
                includeOptions |= BuildRespondentOptions.Is_CBC_Task_NONE_Included;
            }

            // Best-only and worst-only change the build only for best-worst exercises; All adds no
            // flag.
            if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST)
            {
                switch (enumBwType)
                {
                    case BestWorstBuildOptions.OnlyBest:
                        includeOptions |= BuildRespondentOptions.Is_CBC_Task_BEST_Only;
                        break;
                    case BestWorstBuildOptions.OnlyWorst:
                        includeOptions |= BuildRespondentOptions.Is_CBC_Task_WORST_Only;
                        break;
                }
            }

            // Defaults to discrete choice; unlike MakeBuildRespondents, an unlisted response type
            // here is treated as discrete.
            ChoiceTaskResponseType taskResponseType = ChoiceTaskResponseType.DiscreteChoice;
            switch (m_oExercise.ResponseType)
            {
                case ECbcResponseType.Enum.CONSTANT_SUM:
                    taskResponseType = ChoiceTaskResponseType.MultiplePointsConstSum;
                    break;
                case ECbcResponseType.Enum.BEST_WORST:
                    taskResponseType = ChoiceTaskResponseType.BestWorst;
                    break;
            }

            // Copy the attributes and any changes we've made to them
            AttributeModel attributeInfo = m_oExerciseAna.AttributeInfo.Clone();
            attributeInfo.ReplaceBlankLevels();

            var report = new StringBuilder();
            // The task weight reaches the writer only for constant-sum responses; every other
            // response type is written with task weight 1.
            using (var oBuildFileWriter = CBCBuildFileWriter.Create(strBuildFile, attributeInfo, null, noneOption, includeOptions, codingMethod, taskResponseType,
                bIncludeDemographics, taskResponseType == ChoiceTaskResponseType.MultiplePointsConstSum ? dTaskWeight : 1, abytBufferContents, null))
            {

                // The header, attribute table and settings go into the report before any
                // per-respondent error lines.
                BuildReportSections(report, strBuildHeader, bEstimateNone, codingMethod, noneOption, oConjointTasks, enumBwType);

                m_oReporter.SendMessage("Preparing respondent data...");

                // These lines only add text to the report; the respondent limits are not applied
                // in this method.
                if (LicenseManager.IsAcademic)
                    report.AppendFormat("\r\nAcademic lab licenses are limited to {0} respondents.\r\n", 250);
                if (LicenseManager.IsDemo)
                    report.AppendFormat("\r\nDemonstration mode is limited to {0} respondents.\r\n", 10);

                int iNumResp = oRespondents.Count;
                m_oReporter.SendMessage("0%");
                var errorSet = new HashSet<string>();
                // oRespondents[i] and oData[i] describe the same respondent, because
                // MakeRespondents built the list from this view in row order.
                for (int i = 0; i < iNumResp; i++)
                {
                    CBCRespondent oCurrRespondent = oRespondents[i];
                    RespondentRecord oRow = oData[i];

                    // A respondent cannot carry more tasks than the filter includes.
                    // MakeRespondents adds exactly one task per included question, so this test
                    // guards respondents produced by other paths.
                    if (oCurrRespondent.TaskCount > (oConjointTasks.Count))
                    {
                        throw new Exception("A respondent has more tasks than are found in the task filter.  Please rebuild the task filter before continuing.");
                    }
                    // Get respondent weight
                    double dRespWeight = 1;
                    // Same rule as MakeBuildRespondents: no weight field, or IncludeWeight false,
                    // leaves weight 1; a blank cell gives 0.
                    if (m_oExerciseAna.WeightField != "" && IncludeWeight)
                    {
                        dRespWeight = oData[i].IsEmpty(m_oExerciseAna.WeightField) ? 0 : Convert.ToDouble(oRow[m_oExerciseAna.WeightField]);
                    }

                    // Progress uses a 1-based count: respondent i = 0 of 4 reports 25%.
                    m_oReporter.SendMessage("Analyzing respondent " + oCurrRespondent.ID + " (" + (((i + 1.0) / iNumResp) * 100.0) + "%)...");

                    if (bIncludeDemographics)
                    {
                        oCurrRespondent.Demographics = m_oRespHbHelper.GetDemographics(oRow);
                    }

                    string message = "";
                    // A rejected respondent does not stop the build. The writer's message goes
                    // into the report, and a copy into a set that drops repeated messages for the
                    // warning dialog.
                    if (!oBuildFileWriter.AddRespondent(oCurrRespondent, dRespWeight, ref message))
                    {
                        report.AppendLine(message);
                        errorSet.Add(message);
                    }
                }

                // Finish the build and get any report
                int iNumTasksErased = 0;
                iNumRespondentsBuilt = 0;
                string strAnalysisReport = string.Empty;
                // Closes the build and returns how many respondents were written, how many tasks
                // were erased, and the writer's analysis text.
                var result = oBuildFileWriter.EndBuild(true, ref iNumRespondentsBuilt, ref iNumTasksErased, ref strAnalysisReport);
                // When nothing was built or no tasks were erased, trailing periods are trimmed
                // from the writer's text and a blank line separates it from the preceding report.
                if (iNumRespondentsBuilt == 0 || iNumTasksErased == 0)
                {
                    strAnalysisReport = strAnalysisReport.TrimEnd('.');
                    report.AppendLine();
                }
                report.Append(strAnalysisReport);
                // The fallback message is appended to strAnalysisReport after that text was copied
                // into the report, so it reaches only the warning dialog in the partial-success
                // branch.
                if (iNumRespondentsBuilt == 0 && iNumTasksErased == 0 && (strAnalysisReport == ""))
                {
                    strAnalysisReport += "No valid respondent data were found.  Please make sure respondents have CBC data.";
                    report.AppendLine();
                }
                report.Append(oBuildFileWriter.GetReport().Replace("\n", "\r\n"));

                // On a partial build, the file is deleted, the user sees the writer's text plus
                // the distinct respondent errors, and the caller gets false with no report.
                if (result == CBCBuildFileWriter.BuildResult.PartialSuccess)
                {
                    try
                    {
                        // Failing to delete the partial file is ignored, so the warning below is
                        // still shown.
                        File.Delete(strBuildFile);
                    }catch {}
                    string strErrors = "";
                    if(errorSet.Count > 0)
                    {
                        // Distinct error messages are listed one per line, each followed by a
                        // comma except the last.
                        strErrors = $"{Environment.NewLine}{Environment.NewLine}The errors that prevented analysis from running were: {Environment.NewLine}{Environment.NewLine}{string.Join($",{Environment.NewLine}", errorSet)}";
                    }

                    System.Windows.MessageBox.Show(m_oWindow, strAnalysisReport + strErrors, "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Warning);
                    strBuildReport = null;
                    return false;
                }
            }
            // Reached after the writer has been disposed at the end of the using block.
            strBuildReport = report.ToString();
            return true;
        }

        /// <summary>
        /// Appends the readable build summary: a timestamped header, an attribute coding table,
        /// interactions, the parameter count, constraints, filters, the best-worst choice and the
        /// included tasks.
        /// </summary>
        private void BuildReportSections(StringBuilder strBuilder, string strHeader, bool bEstimateNone, VariableCodingMethod codingMethod, ChoiceTaskNoneOption noneOption, List<IQuestion> oConjointTasks, BestWorstBuildOptions enumBwType)
        {
            // Add the text after the NONE for the build reporting
            strBuilder.Append("\r\n\r\n" + strHeader + " Analysis Process (" + DateTime.Now + ")\r\n=====================================================\r\n" + m_oExercise.Name + "\r\n\r\n");

            strBuilder.Append("Attribute              Coding           Levels\r\n" +
                  "-----------------------------------------------------\r\n");
            IAttributeModel attributeInfo = m_oExerciseAna.AttributeInfo;
            for (int att = 0; att < attributeInfo.AttributeCount; att++)
            {
                // Labels are padded and cut to exactly 20 characters: "Price" gains 15 spaces, and
                // a 25-character label loses its last 5.
                strBuilder.Append((attributeInfo.GetAttributeLabel(att).PadRight(20)).Substring(0, 20));

                // A coding method not listed below appends nothing, not even the line break, so
                // the next label runs onto the same line.
                switch (attributeInfo.GetAttributeCodingMethod(att))
                {

                    case AttributeCodingMethod.Categorical:
                        strBuilder.AppendFormat("   Part Worth       {0}\r\n", attributeInfo.GetAttributeLevelCount(att));
                        break;
                    case AttributeCodingMethod.Ordinal:
                        strBuilder.Append("   Linear           N/A (Values centered)\r\n");
                        break;
                    case AttributeCodingMethod.Continuous:
                        strBuilder.Append("   User-specified   N/A\r\n");
                        break;
                    case AttributeCodingMethod.None:
                        strBuilder.Append("   Excluded         N/A\r\n");
                        break;
                }
            }
            // Each interaction is reported by the labels of its two attributes, filled in through
            // the ref arguments.
            for (int i = 0; i < attributeInfo.InteractionCount; i++)
            {
                int iAttrib1 = 0;
                int iAttrib2 = 0;
                attributeInfo.GetInteraction(i, ref iAttrib1, ref iAttrib2);
                strBuilder.AppendFormat("'{0}' interacts with '{1}'\r\n", attributeInfo.GetAttributeLabel(iAttrib1), attributeInfo.GetAttributeLabel(iAttrib2));
            }
            // Parameters are counted for the chosen coding method, without the extra options the
            // two false arguments control. NONE adds one only when it is estimated and a NONE kind
            // was set, e.g. 12 coded parameters give 13.
            int iEstimatedParameterCount = attributeInfo.GetCodedParameterCount(codingMethod, false, false);
            if (bEstimateNone && noneOption != ChoiceTaskNoneOption.NONE)
            {
                iEstimatedParameterCount++;
                strBuilder.AppendFormat("\r\nThe number of parameters to be estimated (including 'None') is {0}.\r\n", iEstimatedParameterCount);
            }
            else
            {
                strBuilder.AppendFormat("\r\nThe number of parameters to be estimated is {0}.\r\n", iEstimatedParameterCount);
            }


            // The constraint count is reported only when constraints are enabled and at least one
            // exists.
            if (m_oExerciseAna.Constraints.Enabled && m_oExerciseAna.Constraints.ConstraintCount > 0)
            {
                strBuilder.AppendFormat("\r\nThe number of constraints to be used is {0}.\r\n", m_oExerciseAna.Constraints.ConstraintCount);
            }

            // Filters are shown in the filter manager's readable form of the same filter logic
            // used to fetch the data.
            if (m_oExerciseAna.Filters.Count > 0)
            {
                string strRespFilt = GlobalVariablesSingleton.Study.FilterManager.FilterLogicToUserFriendly(m_oExerciseAna.Filters);
                strBuilder.AppendFormat("\r\nRespondent Filters\r\n-----------------------------------------------------\r\n{0}\r\n", strRespFilt);


            }

            // The best-worst line appears only for best-worst exercises and follows the build
            // option that was used.
            if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST)
            {
                switch (enumBwType)
                {
                    case BestWorstBuildOptions.All:
                        strBuilder.Append("Best and worst responses for each task are included.\r\n");
                        break;
                    case BestWorstBuildOptions.OnlyBest:
                        strBuilder.Append("Only the best responses for each task are included.\r\n");
                        break;
                    case BestWorstBuildOptions.OnlyWorst:
                        strBuilder.Append("Only the worst responses for each task are included.\r\n");
                        break;
                }
            }

            QuestionManager qManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
            // Tasks are listed by name only when the included count differs from the exercise's
            // total number of choice tasks; otherwise a single "all included" line is written.
            if (oConjointTasks.Count != m_oExercise.GetNumChoiceTasksTotal(qManager))
            {
                strBuilder.AppendFormat("\r\nIncluded Tasks\r\n-----------------------------------------------------\r\n{0}\r\n", string.Join("\r\n", oConjointTasks.Select(q => q.Name)));
            }
            else
            {
                strBuilder.Append("\r\nAll tasks are included in estimation.\r\n");
            }
        }

        /// <summary>
        /// A row passes when either the design id or the version column is filled; CheckDesignInfo
        /// and SetConceptDesign then demand the specific column they need.
        /// </summary>
        private bool ContainsDesignData(RespondentRecord oRespRec)
        {
            string strDesignId = "sys_CBCDesignID_" + m_oExercise.Name;
            string strVersion = "sys_CBCVersion_" + m_oExercise.Name;
            return oRespRec.NotEmpty(strDesignId) || oRespRec.NotEmpty(strVersion);
        }

        /// <summary>
        /// True when any column whose name starts with the random or fixed task prefix holds a
        /// value. The loop condition stops the scan at the first filled column.
        /// </summary>
        private bool ContainsTaskData(RespondentRecord oRespRec)
        {
            string strRandomPrefix = m_oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK);
            string strFixedPrefix = m_oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_FIXED_TASK);
            bool bContainsData = false;
            for (int i = 0; i < oRespRec.Schema.Columns.Count && !bContainsData; i++)
            {
                var strColName = oRespRec.Schema.Columns[i].ColumnName;
                if (strColName.StartsWith(strRandomPrefix) || strColName.StartsWith(strFixedPrefix))
                {
                    bContainsData |= oRespRec.NotEmpty(i);
                }
            }
            return bContainsData;
        }
        /// <summary>
        /// Runs only when a design file was loaded. The respondent's stored design id must be
        /// present and must match the file's exercise id ("CBC" + ExerciseId) and design id;
        /// generated designs must also match the designer version.
        /// </summary>
        private void CheckDesignInfo(RespondentRecord oRespRec, CbcDesignFile oDesignFile)
        {
            string strExer = "";
            string strCBCId = "";
            string strDesignerVersion = "";
            string strDesignId = "sys_CBCDesignID_" + m_oExercise.Name;
            if (oDesignFile != null)
            {
                // These expected values are compared as strings with the fields parsed from the
                // respondent's stored design id.
                strExer = "CBC" + oDesignFile.ExerciseId;
                strCBCId = oDesignFile.DesignId.ToString();
                strDesignerVersion = oDesignFile.DesignerVersion.ToString();
            }
           
            if (oDesignFile != null)
            {
                if (oRespRec.Schema.Columns.Contains(strDesignId) && oRespRec.NotEmpty(strDesignId))
                {
                    string strRespDesignId = oRespRec.GetString(strDesignId);
                    string strRespExer = "";
                    string strRespCBC = "";
                    string strRespDesignerVersion = "";
                    DesignHelpers.ParseRespDesignInfo(strRespDesignId, ref strRespExer, ref strRespCBC, ref strRespDesignerVersion);
                    if (strRespExer != strExer)
                    {
                        throw new Exception("Incorrect Exercise ID in the data file for respondent #" + oRespRec.RespondentNumberingValueString + ".");
                    }
                    if (strRespCBC != strCBCId)
                    {
                        throw new Exception("Incorrect Design ID in the data file for respondent #" + oRespRec.RespondentNumberingValueString + ".");
                    }
                    if (oDesignFile.IsGenerated())
                    {
                        // A blank designer version in the data is read as "2", so it matches only
                        // a file whose designer version is 2.
                        if (strRespDesignerVersion == "")	// Assuming the most recent version of the designer
                            strRespDesignerVersion = "2";
                        if (strRespDesignerVersion != strDesignerVersion)
                        {
                            throw new Exception("Incorrect Designer Version in the data file for respondent #" + oRespRec.RespondentNumberingValueString + ".");
                        }			
                    }
                }
                else
                {
                    // With a design file loaded, every kept respondent must have the design id;
                    // this throws even when only the version column was filled.
                    throw new Exception("Respondent #" + oRespRec.RespondentNumberingValueString + " is missing data for CBC Design ID");
                }
            }
        }

        /// <summary>
        /// Check to see if the saved CBC data is within acceptable bounds.  This is because LightHouse Studio will allow you to supply out of range answers.
        /// </summary>
        /// <param name="oData">The DataTable</param>
        /// <param name="oConjointTasks">List of CBC / CVA questions</param>
        /// <param name="enumBwOptions">Whether or not to check BW BEST or WORST</param>
        /// <param name="bEstimateNone">whether or not to check if NONE responses exist</param>
        protected void CheckAnswers(RespondentsDataView oData, IEnumerable<IQuestion> oConjointTasks, BestWorstBuildOptions enumBwOptions, bool bEstimateNone)
        {
            // set up the # of concepts
            int iNumConcepts = m_oExercise.ConceptsPerTask;
            // A traditional NONE widens the allowed choice range by one: with 3 concepts, answers
            // 1 through 4 are accepted.
            if (m_oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.TRADITIONAL)
            {
                iNumConcepts++;
            }

            // Set up the constant sum totals
            double dConstSumMaxTotal = 0;
            double dConstSumMinTotal = 0;
            bool bSetConstSumTotals = false;
            double dTotal;
            double dOver;
            double dUnder;
            // The constant-sum range is checked only when the total and both tolerances parse as
            // numbers; otherwise sums are never checked.
            if (m_oExercise.ResponseType == ECbcResponseType.Enum.CONSTANT_SUM)
            {
                if (NumericHelpers.IsDouble(m_oExercise.ConstantSumSettings.Total, out dTotal, false)
                    && NumericHelpers.IsDouble(m_oExercise.ConstantSumSettings.ErrorOver, out dOver, false)
                    && NumericHelpers.IsDouble(m_oExercise.ConstantSumSettings.ErrorUnder, out dUnder, false))
                {
                    bSetConstSumTotals = true;
                    // Total 100 with ErrorOver 5 and ErrorUnder 5 gives an accepted range of 95 to
                    // 105; zero tolerances give an exact total.
                    dConstSumMaxTotal = NumericHelpers.StringToDouble(m_oExercise.ConstantSumSettings.Total, false) + NumericHelpers.StringToDouble(m_oExercise.ConstantSumSettings.ErrorOver, false);
                    dConstSumMinTotal = NumericHelpers.StringToDouble(m_oExercise.ConstantSumSettings.Total, false) - NumericHelpers.StringToDouble(m_oExercise.ConstantSumSettings.ErrorUnder, false);
                }
            }

            foreach (IQuestion task in oConjointTasks)
            {
                // The dual-response NONE answer is checked only when NONE is estimated under the
                // dual-response setting; the non-short-circuit & gives the same result as && here.
                if (m_oExercise.NoneOptionSettings.NoneOption == BRASATEC.ZaldeVia.Modules.ENoneAlternative.Enum.DUAL_RESPONSE & bEstimateNone)
                {
                    string strTask = task.Name + "_none";
                    // Check to see if the values out of the range
                    RespondentRecord oBadRow = oData.FirstOrDefault(r => r.GetNullableInt64(strTask) < 1 || r.GetNullableInt64(strTask) > 2);
                    if (oBadRow != null)
                    {
                        throw new Exception(string.Format("Respondent '{0}' has a value '{1}' that is out of range for '{2}'. Must be between {3} and {4}", oBadRow.GetString(m_oExerciseAna.NumberingField),
                            oBadRow.GetString(strTask), strTask, 1, 2));
                    }
                }
                switch (m_oExercise.ResponseType)
                {
                    case ECbcResponseType.Enum.DISCRETE_CHOICE:
                        // Choices must lie between 1 and the concept count, including the NONE
                        // slot when traditional; FirstOrDefault stops at the first offending row.
                        RespondentRecord oBadRow = oData.FirstOrDefault(r => r.GetNullableInt64(task.Name) < 1 || r.GetNullableInt64(task.Name) > iNumConcepts);
                        if (oBadRow != null)
                        {
                            throw new Exception(string.Format("Respondent '{0}' has a value '{1}' that is out of range for '{2}'. Must be between {3} and {4}", oBadRow.GetString(m_oExerciseAna.NumberingField), oBadRow.GetString(task.Name), task.Name, 1, m_oExercise.ConceptsPerTask));
                        }
                        break;
                    case ECbcResponseType.Enum.BEST_WORST:
                        {
                            // Best and worst columns are checked only for the sides the build will
                            // use, against the same concept range as discrete choice.
                            if (enumBwOptions == BestWorstBuildOptions.All || enumBwOptions == BestWorstBuildOptions.OnlyBest)
                            {
                                string strTask = task.Name + "_b";
                                // Check to see if the values out of the range
                                var oFailedRow = oData.FirstOrDefault(r => r.GetNullableInt64(strTask) < 1 || r.GetNullableInt64(strTask) > iNumConcepts);
                                if (oFailedRow != null)
                                {
                                    throw new Exception(string.Format("Respondent '{0}' has a value '{1}' that is out of range for '{2}'. Must be between {3} and {4}", oFailedRow.GetString(m_oExerciseAna.NumberingField), oFailedRow.GetString(strTask), strTask, 1, m_oExercise.ConceptsPerTask));
                                }
                            }
                            if (enumBwOptions == BestWorstBuildOptions.All || enumBwOptions == BestWorstBuildOptions.OnlyWorst)
                            {
                                string strTask = task.Name + "_w";
                                // Check to see if the values out of the range
                                var oFailedRow = oData.FirstOrDefault(r => r.GetNullableInt64(strTask) < 1 || r.GetNullableInt64(strTask) > iNumConcepts);
                                if (oFailedRow != null)
                                {
                                    throw new Exception(string.Format("Respondent '{0}' has a value '{1}' that is out of range for '{2}'. Must be between {3} and {4}", oFailedRow.GetString(m_oExerciseAna.NumberingField), oFailedRow.GetString(strTask), strTask, 1, m_oExercise.ConceptsPerTask));
                                }
                            }
                        }
                        break;
                    case ECbcResponseType.Enum.CONSTANT_SUM:
                        if (bSetConstSumTotals)
                        {
                            // Column names follow AddColNames: task "T" with 3 concepts gives T_1,
                            // T_2, T_3.
                            string[] oColNames = new string[iNumConcepts];
                            for (int i = 1; i <= iNumConcepts; i++)
                            {
                                oColNames[i - 1] = task.Name + "_" + i;
                            }
                            // for each row check to see if the sum of the values are out of range
                            double sum = 0;
                            // Rows with any blank allocation are skipped. sum is captured by the
                            // lambda and keeps the last evaluated total, which is the failing
                            // row's because FirstOrDefault stops there.
                            var oFailedRow = oData.FirstOrDefault(row =>
                            {
                                if (oColNames.All(row.NotEmpty))
                                {
                                    double d = oColNames.Aggregate<string, double>(0, (d1, s) => d1 + row.GetDouble(s));
                                    sum = d;
                                    return d < dConstSumMinTotal || d > dConstSumMaxTotal;
                                }
                                return false;
                            });
                            if (oFailedRow != null)
                            {
                                // Equal bounds mean zero tolerance, so the message names a single
                                // required total.
                                if (dConstSumMinTotal == dConstSumMaxTotal)
                                {
                                    throw new Exception(string.Format("The answers for respondent '{0}' for question '{2}' sum to '{1}' which is out of range. The answers must sum to {3}.", oFailedRow.GetString(m_oExerciseAna.NumberingField), sum, task.Name, dConstSumMinTotal));
                                }
                                throw new Exception(string.Format("The answers for respondent '{0}' for question '{2}' sum to '{1}' which is out of range. The answers must sum to a value between {3} and {4}", oFailedRow.GetString(m_oExerciseAna.NumberingField), sum, task.Name, dConstSumMinTotal, dConstSumMaxTotal));
                            }
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Build a list of the conjoint-related question variables to include in data retrieval.
        /// </summary>
        /// <param name="oConjointTasks">List of CBC questions</param>
        /// <param name="enumBwOptions">which BW options to include</param>
        /// <param name="bEstimateNone">True if NONE options should be estimated</param>
        /// <returns></returns>
        private List<string> GetAnalysisDataColumnNames(List<IQuestion> oConjointTasks, BestWorstBuildOptions enumBwOptions, bool bEstimateNone)
        {

            // Same concept count as CheckAnswers and MakeRespondents, so the constant-sum columns
            // here match the response slots there.
            int iNumConcepts = m_oExercise.ConceptsPerTask;
            if (m_oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.TRADITIONAL)
            {
                iNumConcepts++;
            }

            List<string> oColNames = new List<string>();
            // For each conjoint task in the list, build the list of column names and add it to the list
            foreach (var oTask in oConjointTasks)
            {
                List<string> oTaskColNames = AddColNames(oTask.Name, iNumConcepts, enumBwOptions, bEstimateNone);
                // Recording the columns per task is what lets SetResponses and SetNoneSettings
                // read a task's answers without rebuilding names; a repeated task name overwrites
                // its entry.
                m_oQuestToVars[oTask.Name] = oTaskColNames;
                oColNames.AddRange(oTaskColNames);
            }
            return oColNames;
        }
        /// <summary>
        /// Names the data columns for one task. Discrete choice uses the task name; best-worst uses
        /// _b then _w; constant sum uses _1 to _n. Under dual response with NONE estimated, _none
        /// is added last for the first two types.
        /// </summary>
        private List<string> AddColNames(string strQuestName, int iNumConcepts, BestWorstBuildOptions enumBwOptions, bool bEstimateNone)
        {
            List<string> strColNames = new List<string>();
            switch (m_oExercise.ResponseType)
            {
                case ECbcResponseType.Enum.DISCRETE_CHOICE:
                    strColNames.Add(strQuestName);
                    // The _none column is requested only when it will be estimated, so
                    // SetNoneSettings finds it only in that case.
                    if (m_oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.DUAL_RESPONSE & bEstimateNone)
                    {
                        strColNames.Add(strQuestName + "_none");
                    }
                    break;
                case ECbcResponseType.Enum.BEST_WORST:
                    // The order _b before _w matters: SetResponses treats the first non-NONE
                    // column as best when both are present.
                    switch (enumBwOptions)
                    {
                        case BestWorstBuildOptions.All:
                            strColNames.Add(strQuestName + "_b");
                            strColNames.Add(strQuestName + "_w");
                            break;
                        case BestWorstBuildOptions.OnlyBest:
                            strColNames.Add(strQuestName + "_b");
                            break;
                        case BestWorstBuildOptions.OnlyWorst:
                            strColNames.Add(strQuestName + "_w");
                            break;
                    }
                    if (m_oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.DUAL_RESPONSE & bEstimateNone)
                    {
                        strColNames.Add(strQuestName + "_none");
                    }
                    break;
                case ECbcResponseType.Enum.CONSTANT_SUM:
                    // Columns run from 1 to n, and SetResponses stores column k in slot k - 1.
                    for (int i = 1; i <= iNumConcepts; i++)
                    {
                        strColNames.Add(strQuestName + "_" + i);
                    }
                    break;
            }
            return strColNames;
        }

        /// <summary>
        /// Return the time spent on a given question.
        /// </summary>
        /// <param name="oConjointQuestion"></param>
        /// <param name="oRow"></param>
        /// <returns></returns>
        private static long GetTaskTime(IQuestion oConjointQuestion, RespondentRecord oRow, IDictionary<string, int> oQuestToPage)
        {
            // The indexer throws KeyNotFoundException when the question has no page entry.
            int iPageNum = oQuestToPage[oConjointQuestion.Name];
            string strTimeCol = "sys_pagetime_" + iPageNum;

            long iLocalTime;
            if (oRow.Schema.Columns.Contains(strTimeCol) && oRow.NotEmpty(strTimeCol))
            {
                iLocalTime = oRow.GetInt64(strTimeCol);
                // A page's time is split evenly among all questions on that page: 120 seconds for
                // 3 questions gives 40 each, with integer division dropping any remainder. A
                // missing or blank timer gives 0.
                int numOnPage = oQuestToPage.Count(kv => kv.Value == iPageNum);
                iLocalTime /= numOnPage;
            }
            else
            {
                iLocalTime = 0;
            }
            return iLocalTime;
        }
        /// <summary>
        /// Acts only for dual-response NONE. It records whether the respondent would actually
        /// choose (1 maps to Yes, 2 to No) and the time given to that follow-up question.
        /// </summary>
        private void SetNoneSettings(ChoiceTask oTask, IQuestion oConjointQuest, RespondentRecord oRow, int iDualResponseTime)
        {
            if (m_oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.DUAL_RESPONSE)
            {
                // The _none column exists here because MakeRespondents calls this only when NONE
                // is estimated, the same condition under which AddColNames adds it.
                string strNoneCol = m_oQuestToVars[oConjointQuest.Name].Find(s => s.EndsWith("_none"));
                if (!oRow.Schema.Columns.Contains(strNoneCol) || oRow.IsEmpty(strNoneCol))
                {
                    // A blank answer marks no dual response and returns early, so no dual-response
                    // time is recorded.
                    oTask.DualResponseChoice = DualNoneResponse.None;
                    return;
                }
                else
                {
                    // Values other than 1 or 2 leave the choice unchanged but still set the time;
                    // CheckAnswers has already rejected such values.
                    switch (oRow.GetInt32(strNoneCol))
                    {
                        case 1:
                            oTask.DualResponseChoice = DualNoneResponse.Yes;
                            break;
                        case 2:
                            oTask.DualResponseChoice = DualNoneResponse.No;
                            break;
                    }
                }
                oTask.DualResponseTime = iDualResponseTime;
            }
        }
        /// <summary>
        /// Fills the response slots from the task's recorded columns, with _none removed so index 0
        /// is the main answer column.
        /// </summary>
        private void SetResponses(ChoiceTask oTask, IQuestion oConjointQuest, RespondentRecord oRow, BestWorstBuildOptions enumBwOptions)
        {
            var oVarNames = m_oQuestToVars[oConjointQuest.Name].Where(s => !s.EndsWith("_none")).ToArray();
            switch (m_oExercise.ResponseType)
            {
                case ECbcResponseType.Enum.DISCRETE_CHOICE:
                    if (oRow.NotEmpty(oVarNames[0]))
                    {
                        // Choices are 1-based: an answer of 2 sets Responses[1] to 1. Blank
                        // answers leave every slot at 0.
                        oTask.Responses[oRow.GetInt32(oVarNames[0]) - 1] = 1;
                    }
                    break;
                case ECbcResponseType.Enum.BEST_WORST:
                    // Best is marked +1 and worst −1. Under OnlyWorst the single remaining column
                    // is _w, so index 0 refers to worst there.
                    switch (enumBwOptions)
                    {
                        case BestWorstBuildOptions.All:
                            if (oRow.NotEmpty(oVarNames[0]))
                            {
                                oTask.Responses[oRow.GetInt32(oVarNames[0]) - 1] = 1.0;
                            }
                            if (oRow.NotEmpty(oVarNames[1]))
                            {
                                oTask.Responses[oRow.GetInt32(oVarNames[1]) - 1] = -1.0;
                            }
                            break;
                        case BestWorstBuildOptions.OnlyBest:
                            if (oRow.NotEmpty(oVarNames[0]))
                            {
                                oTask.Responses[oRow.GetInt32(oVarNames[0]) - 1] = 1.0;
                            }
                            break;
                        case BestWorstBuildOptions.OnlyWorst:
                            if (oRow.NotEmpty(oVarNames[0]))
                            {
                                oTask.Responses[oRow.GetInt32(oVarNames[0]) - 1] = -1.0;
                            }
                            break;
                    }
                    break;
                case ECbcResponseType.Enum.CONSTANT_SUM:
                    // Each allocation goes into its own slot in column order; blank cells stay 0.
                    for (int i = 0; i < oVarNames.Length; i++)
                    {
                        if (oRow.NotEmpty(oVarNames[i]))
                        {
                            oTask.Responses[i] = oRow.GetDouble(oVarNames[i]);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills each concept's attribute levels, shifted to 1-based: from the design file for
        /// random tasks, and from the exercise's fixed-task definitions for fixed tasks. Other
        /// question types leave the concepts at zero.
        /// </summary>
        private void SetConceptDesign(ChoiceTask oTask, IQuestion oConjointQuest, RespondentRecord oRow, CbcDesignFile oDesignFile)
        {
            switch (oConjointQuest.QuestionType)
            {
                case EQuestionType.Enum.CBC_RANDOM_TASK:
                    oTask.TaskType = ChoiceTaskType.RandomizedAlternative;
                    string strPrefix = m_oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK); // "CBC_Random_" is constant across versions.
                    // The task number follows the random prefix: the third random task has index
                    // 2. A non-numeric suffix throws FormatException.
                    int iQuestInd = int.Parse(oConjointQuest.Name.Substring(strPrefix.Length)) - 1;
                    // Stored versions are 1-based. A blank version becomes 0 - 1 = -1 and is
                    // rejected below, so version 1 reads design version 0.
                    long iDesignVersion = (oRow.GetNullableInt64("sys_CBCVersion_" + m_oExercise.Name) ?? 0) - 1;
                    if (iDesignVersion == -1)
                    {
                        throw new Exception("The required field 'sys_CBCVersion_" + m_oExercise.Name + "' is blank for respondent. ('" + m_oExerciseAna.NumberingField + " = " + oRow[m_oExerciseAna.NumberingField] + "')");
                    }

                    int[] iRanddesign;
                    // oDesignFile is non-null here, because CheckAndLoadDesignFile loads it
                    // whenever a random task is included.
                    oDesignFile.GetVersion((int)iDesignVersion, out iRanddesign);
                    // Each task occupies concepts × attributes entries in the version's flat
                    // array: with 4 concepts and 5 attributes, task index 2 starts at 2 × 4 × 5 =
                    // 40, read concept by concept.
                    int iTmp = iQuestInd * m_oExercise.CBCDesignParams.ConceptsPerTask * m_oExercise.AttManager.Count;
                    for (int i = 0; i < m_oExercise.CBCDesignParams.ConceptsPerTask; i++)
                    {
                        for (int j = 0; j < m_oExercise.AttManager.Count; j++)
                        {
                            oTask.Concepts[i, j] = iRanddesign[iTmp++] + 1; //CBC lib uses 1-indexed attributes
                        }
                    }
                    break;
                case EQuestionType.Enum.CBC_FIXED_TASK:
                    oTask.TaskType = ChoiceTaskType.FixedAlternative;
                    string strPrefix2 = m_oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_FIXED_TASK);
                    // Fixed tasks are looked up by the number after the fixed prefix, minus one,
                    // in the exercise's fixed-task design list.
                    int iQuestInd2 = int.Parse(oConjointQuest.Name.Substring(strPrefix2.Length)) - 1;
                    ConjointTask oCurrFixedTask = m_oExercise.CbcFixedTaskDesignManager[iQuestInd2];
                    for (int i = 0, iLength = oCurrFixedTask.Count; i < iLength; i++)
                    {
                        ConjointConcept oCurrConcept = oCurrFixedTask[i];
                        for (int j = 0, iNumVar = oCurrConcept.Count; j < iNumVar; j++)
                        {
                            // Uninitialized and hidden attributes are skipped and keep level 0, so
                            // they carry no level into the build.
                            if (!oCurrConcept.IsUninitializedAttribute(j) && !oCurrConcept.IsHiddenAttribute(j))
                            {
                                oTask.Concepts[i, j] = oCurrConcept[j] + 1; //CBC lib uses 1-indexed attributes
                            }
                        }
                    }
                    break;
            }
            return;
        }
    }
}
