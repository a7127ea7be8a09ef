/*
 * Reads MaxDiff respondent rows and turns each respondent's answers into task, anchor and
 * covariate records for a derived analysis. AnalysisManager calls Initialize first to cache the
 * exercise, its analysis settings, the reporter and the analysis kind. A derived class then uses
 * GetList to load the item list and set the item count, GetDesignFile to load and check the
 * design, and GetDataTable to fetch the rows. When direct anchoring is on,
 * PrepDbAnchoredScalingDirectLogic compiles the direct-anchor logic strings into delegates.
 * GetRespondents then filters each row by design stamp and decodes its design version. It builds
 * the tasks and anchor answers from the row and updates the shared MaxDiffSettings counters as it
 * goes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;
using BRASATEC.Analysis;
using BRASATEC.Analysis.CBC;
using BRASATEC.Analysis.MaxDiff;
using BRASATEC.Data.HB;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Forms.Analysis;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using WPF.Core;
using ZalmeRex.Core;
using static BRASATEC.ZaldeVia.Forms.Analysis.MaxDiffScoresFormat;
using static System.Linq.Enumerable;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Every member reads fields that Initialize sets, so a derived instance can do nothing useful
    /// until Initialize has run.
    /// </summary>
    public abstract class MaxDiffAnalysis : Analyzer
    {
        protected IReporter m_oReporter;
        protected IWin32Window m_oWin32Window;
        protected MaxDiffExercise m_oExercise;
        protected CMaxDiffExerciseAna m_oExerciseAna;
        /// <summary>
        /// Zero-based indices of the sets to analyse, holding the same list reference as the
        /// analysis settings' SetsIncluded. Data field names add 1 to each index.
        /// </summary>
        private List<int> m_oSetsIncluded;
        /// <summary>
        /// Item count of the parent list, written by GetList. GetRespondents passes it on to
        /// InitVersionInfo, so GetList has to run before GetRespondents.
        /// </summary>
        protected int m_iNumItems;
        /// <summary>
        /// Analysis kind passed to Initialize. It selects which best/worst setting applies, whether
        /// the configured respondent numbering is kept, and whether covariates or indirect anchors
        /// are read.
        /// </summary>
        private EAnalysisSettings.Enum m_oAnaType;
        /// <summary>
        /// Created only for HB estimation that uses a covariate matrix with at least one included
        /// covariate. Otherwise it keeps whatever it held before.
        /// </summary>
        private HBCovariateHelper m_oRespHbHelper;
        /// <summary>
        /// Compiled direct-anchor logic keyed 0, 1, 2… by position among the non-empty DirectLogic
        /// strings. PrepDbAnchoredScalingDirectLogic fills it and GetAnchorResponses reads it, and
        /// both skip blank strings the same way, so their keys line up.
        /// </summary>
        private Dictionary<int, Func<RespondentRecord, BinaryAnchorResponse>> m_oDbDirectScaling;

        #region This pre-empts constructor callers from using the base class, which doesn't accept a Reporter.

        /// <summary>
        /// Only derived analyses can construct this type; the dependencies go straight to Analyzer
        /// and no MaxDiff state exists until Initialize is called.
        /// </summary>
        protected MaxDiffAnalysis(IDialogService dialogService, ILicenseManager licenseManager)
            : base(dialogService, licenseManager)
        {
        }

        #endregion

        #region Construction

        /// <summary>
        ///     This will be called by AnalysisManager after construction but before Run.
        /// </summary>
        protected internal void Initialize(IExercise oExercise, IExerciseAna oExerciseAna, IReporter oReporter, EAnalysisSettings.Enum oAnaType, IWin32Window oWin32Window)
        {
            // These are direct casts, so an exercise or analysis object of another kind throws
            // InvalidCastException here, before any field is set.
            m_oExercise = (MaxDiffExercise)oExercise;
            m_oExerciseAna = (CMaxDiffExerciseAna)oExerciseAna;
            m_oSetsIncluded = m_oExerciseAna.SetsIncluded;
            m_oReporter = oReporter;
            m_oWin32Window = oWin32Window;
            m_oAnaType = oAnaType;
            // A new empty map on every Initialize; any delegates prepared before are dropped, so
            // PrepDbAnchoredScalingDirectLogic has to follow this call.
            m_oDbDirectScaling = new Dictionary<int, Func<RespondentRecord, BinaryAnchorResponse>>();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Builds one Respondent per data row whose design stamp matches the current design and
        /// that has at least one usable set. Rows with a valid design but no usable sets are listed
        /// by ID in excludedRespondentsNoTasks. oSettings is updated in place with respondent and
        /// best/worst totals as a side effect.
        /// </summary>
        protected internal List<Respondent> GetRespondents(IList oList,
                                                           string strStatusPrefix,
                                                           MaxDiffDesignFile oDesignFile,
                                                           string strDesignerVersion,
                                                           string strDesignId,
                                                           string strExName,
                                                           RespondentsDataView oDataTable,
                                                           StringCollection colRespNums,
                                                           MaxDiffSettings oSettings,
                                                           ref List<string> excludedRespondentsNoTasks)
        {
            MaxDiffDesignParams oExDesignParams = m_oExercise.DesignParams;
            bool bWarningShown = false;
            // Replaced for each respondent by InitVersionInfo with that respondent's design
            // matrix, indexed by set and then position, holding zero-based item indices.
            int[,] liVersionSeen = null;

            List<Respondent> oExRespondents = new List<Respondent>();

            // What type of analysis are we doing?  This influences how we might choose the correct covariates to use for individual-level parameter estimates
            EAnalysisSettings.Enum enumType = m_oAnaType;

            // Read for every analysis kind, but it only matters when the HB covariate test below
            // passes.
            AlphaMatrixInfo alphaMatrixInfo = m_oExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo;

            // determine whether we'll be using covariates to calculate the HB estimates...
            bool bUsingCovariates = enumType == EAnalysisSettings.Enum.MAXDIFF_HB
                                      &&
                                      alphaMatrixInfo.XmlType == AlphaMatrixType.MatrixOfCovariates
                                      &&
                                      alphaMatrixInfo.NumIncludedCovariates > 0;

            // if so, set up our respondent covariates helper
            if (bUsingCovariates)
            {
                // The helper is stored in a field so that GetDemographics can reuse the recoded
                // covariates for every respondent in the loop.
                m_oRespHbHelper = new HBCovariateHelper(alphaMatrixInfo);
                m_oRespHbHelper.RecodeIncludedCovariates();
            }

            foreach (RespondentRecord oRespRec in oDataTable)
            {
                // The prefix the respondent's stored design stamp must carry; for example,
                // exercise ID 4 is expected as "MXD4".
                string strExerciseId = "MXD" + m_oExercise.ExerciseId;

                // The shared bWarningShown flag limits the mismatched-design warning to at most
                // one per call, however many rows fail.
                if (!RespHasValidDesign(strExName, oRespRec, strExerciseId, strDesignId, strDesignerVersion, oDesignFile.IsGenerated(), ref bWarningShown))
                    continue;

                // Shows the number of the respondent about to be counted; TotalResps is only
                // raised inside GetTasks once a set is found.
                m_oReporter.SendMessage(strStatusPrefix + (oSettings.TotalResps + 1));

                // Reset for each respondent. GetTasks sets it on the first included set, which
                // records the respondent number and raises TotalResps exactly once.
                bool hasSetData = false;

                Respondent oRespondent = new Respondent();

                // Must run before GetTasks, which reads the item indices from liVersionSeen.
                InitVersionInfo(strExName, oRespRec, oDesignFile, oList, m_iNumItems, ref liVersionSeen);

                // Get information for CRespondent Response property.
                oRespondent.ID = oRespRec.RespondentNumberingValueString;
                // With no weight field configured the weight is 1.0. A configured weight field
                // that is empty for this row gives 0, and otherwise the stored value is used; for
                // example, a blank field gives 0 and a stored 1.5 gives 1.5.
                oRespondent.Weight = string.IsNullOrEmpty(m_oExerciseAna.WeightField) ? 1.0 : (oRespRec.IsEmpty(m_oExerciseAna.WeightField) ? 0 : oRespRec.GetDouble(m_oExerciseAna.WeightField));
                oRespondent.Tasks = GetTasks(strExName, oExDesignParams, oRespRec, liVersionSeen, m_oSetsIncluded, ref hasSetData, colRespNums, oSettings);

                // Reads the delegates compiled by PrepDbAnchoredScalingDirectLogic, one answer per
                // DirectLogic string.
                if (m_oExerciseAna.UseDirectLogicInAnalysis)
                    oRespondent.ItemAnchorResponses = GetAnchorResponses(oRespRec);
                else
                    oRespondent.ItemAnchorResponses = null;

                // A null task array also fails this test, because the null-conditional comparison
                // yields false.
                if (oRespondent.Tasks?.Length > 0)
                {
                    if (bUsingCovariates)
                        oRespondent.Demographics = m_oRespHbHelper.GetDemographics(oRespRec);
                    else
                        oRespondent.Demographics = null;
                    oExRespondents.Add(oRespondent);
                }
                else
                    excludedRespondentsNoTasks.Add(oRespondent.ID);
            }
            return oExRespondents;
        }

        /// <summary>
        /// Loads the design file named from the study name plus the exercise's suffix in the study
        /// folder. It requires that the file's design ID equals lDesignId.
        /// </summary>
        protected internal MaxDiffDesignFile GetDesignFile(long lDesignId)
        {
            MaxDiffDesignFile oDesignFile = new MaxDiffDesignFile();
            string strDesignFilename = GlobalVariablesSingleton.Study.Name + m_oExercise.DesignFileNameSuffix;

            try
            {
                oDesignFile.ReadDesignFile(GlobalVariablesSingleton.Study.Path + "\\" + strDesignFilename);
            }
            catch (IOException)
            {
                // Any IOException is replaced by one that names the design file; the original
                // exception is not kept as the inner exception.
                throw new IOException("An error occurred during estimation.  The design file " + strDesignFilename + " is missing or could not be opened.");
            }

            // DesignId is converted with Convert.ToInt64, so a value that cannot be parsed throws
            // a format exception instead of this version error.
            if (lDesignId != Convert.ToInt64(oDesignFile.DesignId))
            {
                throw new Exception("Incorrect design file version.");
            }

            return oDesignFile;
        }

        /// <summary>
        /// Looks up the exercise's list and its parent list through the registered ListManager, and
        /// records the parent's item count in m_iNumItems. The parent list is returned through
        /// oPList.
        /// </summary>
        protected IList GetList(out PredefinedList oPList)
        {
            ListManager oListManager = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");

            IList oList = oListManager.GetListByName(m_oExercise.ListName);
            if (oList == null)
            {
                throw new Exception("The list that was associated with this exercise does not exist.");
            }

            oPList = oListManager.GetParentListByName(m_oExercise.ListName);
            if (oPList == null)
            {
                throw new Exception("The parent list that was associated with this exercise does not exist.");
            }
            // The parent count is stored, not the count of the list itself, because
            // constructed-list positions are later mapped back to parent item indices.
            m_iNumItems = oPList.Count;

            if (oList.ListType == EListType.Enum.CONSTRUCTED)
            {
                // This modal warning blocks until the user closes it and appears on every call for
                // a constructed list.
                MessageBox.Show(
                    "Warning: This exercise used a constructed list.  Note that MaxDiff Scores Analysis will report incorrect results if some items were not seen by any respondents.  You may check for such items by running Counts Analysis and making sure that each item was shown to the sample of respondents.  If any items were not shown (indicated by ' * ' in the counts report), special data processing steps must be taken to achieve correct results for the items that were represented.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return oList;
        }

        /// <summary>
        /// Returns the label text for each indirect dual-response answer when the exercise
        /// collected indirect answers and the analysis uses them; otherwise it returns null.
        /// </summary>
        protected IDictionary<DualAnchorResponse, string> GetDualAnchorText()
        {
            if (m_oExercise.UseIndirectScaling && m_oExerciseAna.UseIndirectInAnalysis)
            {
                Dictionary<DualAnchorResponse, string> dResponses = new Dictionary<DualAnchorResponse, string>();

                foreach (KeyValuePair<int, string> oPair in m_oExercise.IndirectResponses)
                {
                    DualAnchorResponse enumResponse = DualAnchorResponse.NotAnswered;
                    // Stored codes 1, 2 and 3 map to Important, NotImportant and Neither, and any
                    // other key stays NotAnswered.
                    switch (oPair.Key)
                    {
                        case 1:
                            enumResponse = DualAnchorResponse.Important;
                            break;
                        case 2:
                            enumResponse = DualAnchorResponse.NotImportant;
                            break;
                        case 3:
                            enumResponse = DualAnchorResponse.Neither;
                            break;
                    }

                    dResponses.Add(enumResponse, oPair.Value);
                }

                // NotAnswered is added last with the label "Missing". If a key outside 1–3 already
                // produced NotAnswered, Dictionary.Add throws here on the duplicate key.
                dResponses.Add(DualAnchorResponse.NotAnswered, "Missing");

                return dResponses;
            }
            return null;
        }

        /// <summary>
        /// Picks the best/worst setting that matches the analysis kind and converts it to the
        /// analysis library's enum. Any unlisted kind or option gives BestAndWorst.
        /// </summary>
        protected MaxDiffIncludedResponses GetIncludedResponses()
        {
            BestWorstBuildOptions incResponses = BestWorstBuildOptions.BestAndWorst;
            switch (m_oAnaType)
            {
                case EAnalysisSettings.Enum.MAXDIFF_HB:
                    incResponses = m_oExerciseAna.HBSettings.BestWorstTaskType;
                    break;
                // Counts has no setting of its own: it follows the exercise's response type,
                // giving Best only for a best-only exercise and both otherwise.
                case EAnalysisSettings.Enum.MAXDIFF_COUNTS:
                    incResponses = m_oExercise.MaxDiffResponseType == EMaxdiffResponses.Enum.BEST_ONLY
                        ? BestWorstBuildOptions.Best
                        : BestWorstBuildOptions.BestAndWorst;
                    break;
                case EAnalysisSettings.Enum.MAXDIFF_LOGIT:
                    incResponses = m_oExerciseAna.LogitSettings.BestWorstTaskType;
                    break;
                case EAnalysisSettings.Enum.MAXDIFF_LATENTCLASS:
                    incResponses = m_oExerciseAna.LatentClassSettings.BestWorstTaskType;
                    break;
            }

            switch (incResponses)
            {
                case BestWorstBuildOptions.BestAndWorst:
                    return MaxDiffIncludedResponses.BestAndWorst;
                case BestWorstBuildOptions.Best:
                    return MaxDiffIncludedResponses.BestOnly;
                case BestWorstBuildOptions.Worst:
                    return MaxDiffIncludedResponses.WorstOnly;
                default:
                    return MaxDiffIncludedResponses.BestAndWorst;
            }
        }

        /// <summary>
        /// When both switches are on, DirectThenIndirect wins; indirect alone gives Dual, and with
        /// neither there is no anchored scaling.
        /// </summary>
        protected AnchorMethod GetAnchorMethod()
        {
            if (m_oExerciseAna.UseDirectLogicInAnalysis && m_oExerciseAna.UseIndirectInAnalysis)
                return AnchorMethod.DirectThenIndirect;

            if (m_oExerciseAna.UseDirectLogicInAnalysis)
                return AnchorMethod.Direct;

            if (m_oExerciseAna.UseIndirectInAnalysis)
                return AnchorMethod.Dual;

            return AnchorMethod.NoAnchoredScaling;
        }

        /// <summary>
        /// Compiles each non-empty DirectLogic string into a delegate that gives a respondent's
        /// binary anchor answer. Columns missing from the active data table are collected per
        /// expression. If any expression refers to a missing column, the first such message is
        /// thrown as an ArgumentException after the loop.
        /// </summary>
        protected void PrepDbAnchoredScalingDirectLogic()
        {
            int iCurrentExpression = 0;

            //clear the direct scaling expression
            m_oDbDirectScaling.Clear();
            //setup the interchange objects
            // create the lexer and parser
            CalvaVelLexer oLexer = new CalvaVelLexer();
            CalvaVelParser oParser = new CalvaVelParser();
            // The same symbol tables serve parsing, type checking and tokenizing, so all three see
            // the same analysis functions and variables.
            SymbolTables oSymTables = new SymbolTables(new System.Collections.Hashtable(), ScriptMethods.GetAnalysisFunctionSymbolTable(), ScriptMethods.GetAnalysisVariableSymbolTable(null));
            TypeChecker oChecker = new TypeChecker();
            List<string> missingColumnNames = new List<string>();
            List<Expression> sumElements = new List<Expression>();
            VerifyResultCollection results = new VerifyResultCollection();

            //cycle through each direct scaling logic and prep it
            foreach (string strExpression in m_oExerciseAna.DirectLogic)
            {
                missingColumnNames.Clear();
                sumElements.Clear();
                // A new parameter for each expression. The same instance is used in the body and
                // in Expression.Lambda, which the compiled delegate needs in order to bind.
                ParameterExpression respondentRecord = Expression.Parameter(typeof(RespondentRecord), "respondentrecord");

                // Blank strings get no key here; GetAnchorResponses reports NotAsked for them
                // without consuming a key, which keeps the keys aligned.
                if (strExpression == string.Empty)
                    continue;

                oParser.Parse(strExpression, oSymTables); // Build IL. - We use the IL (intermediate language) to generate the type of expression that is further converted by the database.
                oChecker.TypeCheck(oParser.IL, oSymTables); // Check types to make sure they follow filed expectations.

                // Only IL elements whose runtime type is named ILExpression are converted. Each
                // converted element becomes one OR term below, and the converter records unknown
                // columns in missingColumnNames.
                sumElements.AddRange(oParser.IL.Cast<object>().Where(t => t.GetType().Name == "ILExpression")
                    .Select(t => IilExpressionToDynamicExpression( ((ILExpression)t).GetIILExpression(), respondentRecord, missingColumnNames)));

                // An expression with missing columns gets no delegate and keeps the key counter
                // unchanged. The throw after the loop then stops the whole preparation.
                if (missingColumnNames.Count > 0)
                {
                    results.Add(new VerifyResult
                    {
                        ErrorLevel = 2,
                        ErrorMessage = "The following columns are missing: " + string.Join(",", missingColumnNames) + "Please adjust the binary response anchor logic to fix the issue."
                    });
                    continue;
                }

                //The total expression for this Binary Anchor
                // Must be evaluated as Yes, No, or NA to a non-yes, non-null, non-blank response;
                Expression expressionMain = Expression.Condition(sumElements.Aggregate<Expression>(Expression.OrElse), Expression.Constant(BinaryAnchorResponse.Yes), Expression.Constant(BinaryAnchorResponse.No));

                // Every SYMBOL token in the text is treated as a referenced field name, and a
                // repeated name adds a repeated null check.
                List<string> orList = oLexer.Tokenize(strExpression, oSymTables).ToList().Where(token => token.Type == ETokenType.Enum.SYMBOL).Select(token => token.Value).ToList();

                if (orList.Count > 0)
                {
                    MethodInfo isNullResponse = typeof(RespondentRecord).GetMethod("IsNull", new Type[] { typeof(string) });
                    Expression[] orConditions = orList.Select(s => Expression.Call(respondentRecord, isNullResponse, Expression.Constant(s, typeof(string)))).ToArray();

                    // If any referenced field is null, the response was not asked.
                    expressionMain = Expression.Condition(orConditions.Aggregate<Expression>(Expression.OrElse), Expression.Constant(BinaryAnchorResponse.NotAsked), expressionMain);
                }

                // uses parameter
                Func<RespondentRecord, BinaryAnchorResponse> fLogic = Expression.Lambda<Func<RespondentRecord, BinaryAnchorResponse>>(expressionMain, respondentRecord).Compile();

                //Add the expression
                m_oDbDirectScaling[iCurrentExpression++] = fLogic;

            }

            if (results.Count > 0)
            {
                // Only the first recorded message is reported, even when several expressions had
                // missing columns.
                throw new ArgumentException(results[0].ErrorMessage);
            }
        }

        /// <summary>
        /// Converts BestWorstBuildOptions to an output string version.
        /// </summary>
        /// <param name="taskType"></param>
        /// <returns>A string that represents the given BestWorstBuildOption.</returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        protected string BestWorstTaskTypeToString(BestWorstBuildOptions taskType)
        {
            switch (taskType)
            {
                case BestWorstBuildOptions.BestAndWorst:
                    return "Best and Worst";
                case BestWorstBuildOptions.Best:
                    return "Best";
                case BestWorstBuildOptions.Worst:
                    return "Worst";
                default:
                    throw new ArgumentOutOfRangeException(nameof(taskType), taskType, null);
            }
        }

        /// <summary>
        /// Fetches the respondent number, the design ID stamp, the version column and, for a
        /// constructed list, the list column, filtered by the analysis' respondent filter.
        /// </summary>
        protected RespondentsDataView GetDataTable(EAnalysisSettings.Enum enumType, string strExName, IList oList, bool bIgnoreRespNumError = false)
        {
            m_oReporter.SendMessage("Retrieving respondent data from database");

            // For exercise name "Q1" the columns are sys_RespNum, sys_MXDDesignID_Q1 and
            // sys_MXDVersion_Q1.
            List<string> expressions = new List<string> { "sys_RespNum", "sys_MXDDesignID_" + strExName, "sys_MXDVersion_" + strExName};

            if (oList.ListType == EListType.Enum.CONSTRUCTED)
            {
                expressions.Add(oList.Name);
            }

            ERespondentNumbering.Enum respNumbering = m_oExerciseAna.RespNumbering;
            // Only HB and latent class keep the configured respondent numbering; every other kind
            // switches to internal numbering.
            switch (enumType)
            {
                case EAnalysisSettings.Enum.MAXDIFF_HB:
                case EAnalysisSettings.Enum.MAXDIFF_LATENTCLASS:
                    break;
                default:
                    respNumbering = ERespondentNumbering.Enum.INTERNAL;
                    break;
            }

            // The expression list is passed twice, and the demo flag is set only for demo licences
            // running a study that is not the sample MaxDiff study.
            return GetDataTable(m_oReporter, DialogService, LicenseManager, respNumbering, m_oExerciseAna.RespNumVar, expressions, expressions,
                                m_oExerciseAna.RespFilter, LicenseManager.IsDemo && !SampleChecker.IsSampleMaxDiffStudy(LicenseManager, DialogService, true), bIgnoreRespNumError);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Builds one Task per selected set that has a best or worst answer. It checks each answer
        /// against the items shown in that set and raises the position and set totals in settings.
        /// </summary>
        private Task[] GetTasks(string exerciseName, MaxDiffDesignParams designParams, RespondentRecord respondentRecord, int[,] respondentDesigns, List<int> setsToInclude, ref bool hasSetData, StringCollection respNumsList, MaxDiffSettings settings)
        {
            List<Task> tasks = new List<Task>();
            for (int i = 0; i < setsToInclude.Count; i++)
            {
                // setIndex is zero-based, while field names use setIndex + 1.
                int setIndex = setsToInclude[i];

                bool includeBest = settings.IncludeBest;
                bool includeWorst = settings.IncludeWorst;

                int numItemsPerSet = settings.NumItemsPerSet;

                bool bestSetIncluded, worstSetIncluded;
                // A set counts only for the sides requested in settings whose field is not null
                // for this respondent.
                IncludeSet(setIndex, exerciseName, includeBest, includeWorst, respondentRecord, out bestSetIncluded, out worstSetIncluded);

                // A set with neither side answered adds no task and does not count the respondent.
                if (!(bestSetIncluded || worstSetIncluded))
                    continue;

                Task oRespTask = new Task();

                // True only on the first included set for this respondent, so the respondent
                // number is recorded and TotalResps raised once.
                if (!hasSetData)
                {
                    respNumsList.Add(respondentRecord.RespondentNumberingValueString);
                    settings.TotalResps++;

                    int bestSetCount, worstSetCount;
                    // Counts the best and worst sets answered over all selected sets for this
                    // respondent.
                    IncludedSetCount(setsToInclude, exerciseName, includeBest, includeWorst, respondentRecord, out bestSetCount, out worstSetCount);
                }

                // Get the items that seen by this respondent for current set.
                var items = GetSet(setIndex, m_oExercise, respondentDesigns);

                // For exercise "Q1" and setIndex 2 this gives "Q1_3", so the fields are Q1_3_b,
                // Q1_3_w and Q1_3_anchor.
                string setName = $"{exerciseName}_{(setIndex + 1)}";

                // These points are based on the raw responses 0 to (number of items - 1), and not just position no matter the design.
                if (bestSetIncluded)
                {
                    string bestFieldName = setName + "_b";
                    // The stored answer is a one-based item number; for example, a stored 5
                    // becomes item index 4, which must be one of this set's items.
                    oRespTask.Best = respondentRecord.GetInt32(bestFieldName) - 1;
                    if (!items.Contains(oRespTask.Best))
                        throw new Exception($"Internal Respondent Number '{respondentRecord.InternalRespondentNumber}':\n\nThe value for data field '{bestFieldName}' is not an item in the design for this set.  There may be a corruption in the design file and/or data file.  Please contact Northwind Analytics for help.");
                }

                if (worstSetIncluded)
                {
                    string worstFieldName = setName + "_w";
                    oRespTask.Worst = respondentRecord.GetInt32(worstFieldName) - 1;
                    if (!items.Contains(oRespTask.Worst))
                        throw new Exception($"Internal Respondent Number '{respondentRecord.InternalRespondentNumber}':\n\nThe value for data field '{worstFieldName}' is not an item in the design for this set.  There may be a corruption in the design file and/or data file.  Please contact Northwind Analytics for help.");
                }

                DualAnchorResponse oDualResponse = DualAnchorResponse.NotAnswered;

                // Indirect answers are read only for analyses other than Counts, and only when the
                // exercise collected them and the analysis uses them.
                if (m_oAnaType != EAnalysisSettings.Enum.MAXDIFF_COUNTS && m_oExercise.UseIndirectScaling &&
                    m_oExerciseAna.UseIndirectInAnalysis)
                {
                    string sAnchorFieldName = $"{exerciseName}_{setIndex + 1}_anchor";
                    try
                    {
                        // An empty anchor field leaves NotAnswered; a stored value outside 1–3
                        // throws in DbToDualAnchorResponse.
                        if (!respondentRecord.IsEmpty(sAnchorFieldName))
                            oDualResponse = DbToDualAnchorResponse(respondentRecord.GetInt32(sAnchorFieldName));
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(DateTime.Now + " - Unable to get indirect dual-response data for the following reason:\n" + ex);
                        // Every failure, including an out-of-range answer, is traced and then
                        // replaced by this message about missing anchored data.
                        throw new Exception("The analysis settings currently include Dual-Response Indirect answers, but no anchored data exist (" + sAnchorFieldName + ") for respondent '" + respondentRecord.RespondentNumberingValueString + "'. If Dual-Response Indirect data was not collected, uncheck Indirect Dual-Response on the Format tab of the MaxDiff exercise window.");
                    }
                }

                oRespTask.AnchorResponse = oDualResponse;

                List<int> items2 = new List<int>();
                // Task items are copied straight from the design row, so they hold the same item
                // indices that were used to check Best and Worst.
                for (var j = 0; j < designParams.NumItemsPerSet; j++)
                {
                    items2.Add(respondentDesigns[setIndex, j]);
                }

                oRespTask.Items = items2.ToArray();

                // Update statistics for Best and Worst.
                for (int itemPos = 0; itemPos < numItemsPerSet; itemPos++)
                {
                    if (bestSetIncluded && items[itemPos] == oRespTask.Best)
                    {
                        settings.BestByPos[itemPos]++;
                    }
                    if (worstSetIncluded && items[itemPos] == oRespTask.Worst)
                    {
                        settings.WorstByPos[itemPos]++;
                    }
                }

                if (bestSetIncluded)
                {
                    settings.TotalBestSets++;
                }

                if (worstSetIncluded)
                {
                    settings.TotalWorstSets++;
                }

                tasks.Add(oRespTask);
                // Set after the first task, so later sets skip the respondent-count block.
                hasSetData = true;
            }

            return tasks.ToArray();
        }

        /// <summary>
        /// Codes 1–3 are cast straight to the enum value with the same number; anything else
        /// throws.
        /// </summary>
        private DualAnchorResponse DbToDualAnchorResponse(long val)
        {
            if (val < 4 && val > 0)
                return (DualAnchorResponse)val;

            throw new Exception("Indirect Question response must be between 1 and 3.");
        }

        /// <summary>
        /// Gives one answer per DirectLogic string in order: NotAsked for blank strings, and
        /// otherwise the result of the matching compiled delegate.
        /// </summary>
        private BinaryAnchorResponse[] GetAnchorResponses(RespondentRecord oRespRec)
        {
            List<BinaryAnchorResponse> vals = new List<BinaryAnchorResponse>();
            int iCurrentLogic = 0;

            foreach (string strLogic in m_oExerciseAna.DirectLogic)
            {
                if (strLogic == string.Empty)
                {
                    vals.Add(BinaryAnchorResponse.NotAsked);
                    continue;
                }

                Func<RespondentRecord, BinaryAnchorResponse> source;
                // The dictionary lookup throws KeyNotFoundException if
                // PrepDbAnchoredScalingDirectLogic has not filled the map for this index.
                source = m_oDbDirectScaling[iCurrentLogic];
                vals.Add(source(oRespRec));
                iCurrentLogic++;
            }

            return vals.ToArray();
        }

        /// <summary>
        /// Sets each output to the requested flag, then clears it when the matching _b or _w field
        /// for the one-based set number is null.
        /// </summary>
        private void IncludeSet(int lSetIdx, string strExName, bool bIncludeBest, bool bIncludeWorst, RespondentRecord oRespRec, out bool bBestSetIncluded, out bool bWorstSetIncluded)
        {
            string strParentFieldPrefix = strExName + "_" + (lSetIdx + 1);

            bBestSetIncluded = bIncludeBest;
            if (bIncludeBest)
            {
                bool bBestIsNull = oRespRec.IsNull(strParentFieldPrefix + "_b");
                if (bBestIsNull) bBestSetIncluded = false;
            }

            bWorstSetIncluded = bIncludeWorst;
            if (bIncludeWorst)
            {
                bool bWorstIsNull = oRespRec.IsNull(strParentFieldPrefix + "_w");
                if (bWorstIsNull) bWorstSetIncluded = false;
            }
        }

        /// <summary>
        /// Counts how many selected sets have a non-null best answer and a non-null worst answer
        /// for this respondent, using IncludeSet for each set.
        /// </summary>
        private void IncludedSetCount(List<int> oSetsIncluded, string strExerciseName, bool bIncludeBest, bool bIncludeWorst, RespondentRecord oRespRec, out int lBestSetCount, out int lWorstSetCount)
        {
            lBestSetCount = 0;
            lWorstSetCount = 0;
            for (int i = 0; i < oSetsIncluded.Count; i++)
            {
                bool bBestSetIncluded, bWorstSetIncluded;
                IncludeSet(oSetsIncluded[i], strExerciseName, bIncludeBest, bIncludeWorst, oRespRec, out bBestSetIncluded, out bWorstSetIncluded);
                if (bBestSetIncluded) lBestSetCount++;
                if (bWorstSetIncluded) lWorstSetCount++;
            }
        }

        /// <summary>
        /// Loads the design version the respondent saw from the design file. For constructed lists
        /// it then replaces each position with the parent item index the respondent's list placed
        /// there.
        /// </summary>
        private void InitVersionInfo(string strExName, RespondentRecord oRespRec, MaxDiffDesignFile oDesignFile, IList oList, int lNumItems, ref int[,] alVersion)
        {
            string strVersionFieldName = "sys_MXDVersion_" + strExName;

            if (oRespRec.IsNull(strVersionFieldName))
            {
                throw new Exception("Version seen information does not exist in the data file for internal respondent number " + oRespRec.InternalRespondentNumber + ".");
            }

            // Build seen version array
            int iVersionSeen = oRespRec.GetInt32(strVersionFieldName) - 1;

            alVersion = oDesignFile.GetVersion(iVersionSeen);

            // Constructed list - overwrites seen version information with constructed list information.
            switch (oList.ListType)
            {
                case EListType.Enum.CONSTRUCTED:
                    {
                        if (oRespRec.IsEmpty(oList.Name))
                        {
                            throw new Exception("Constructed list information does not exist in the data file for respondent number " + oRespRec.InternalRespondentNumber + ".");
                        }

                        // For a stored list "3,7,12" with 20 parent items, the lookup table
                        // becomes 2, 6, 11, and then -1 for the remaining 17 slots.
                        string[] astrItemsSeen = oRespRec.GetString(oList.Name).Split(',');

                        int[] alItemsSeen = new int[lNumItems];

                        for (int i = 0; i < astrItemsSeen.Length; i++)
                        {
                            alItemsSeen[i] = Convert.ToInt32(astrItemsSeen[i]) - 1;
                        }
                        // The -1 fill marks positions the constructed list did not supply.
                        for (int i = astrItemsSeen.Length; i < lNumItems; i++)
                        {
                            alItemsSeen[i] = -1;
                        }

                        int numSetsOrSubSets = alVersion.GetLength(0);
                        int numItemsPerSetOrSubSet = alVersion.GetLength(1);

                        // The matrix from GetVersion is changed in place, and the caller then
                        // receives it through alVersion.
                        for (int i = 0; i < numSetsOrSubSets; i++)
                        {
                            for (int j = 0; j < numItemsPerSetOrSubSet; j++)
                            {
                                // Each design entry is a position in the constructed list. With
                                // the table above, entry 1 becomes parent item 6, while an entry
                                // of 3 or more finds -1 and throws.
                                alVersion[i, j] = alItemsSeen[alVersion[i, j]];
                                if (alVersion[i, j] == -1)
                                {
                                    throw new Exception("An error occurred while decoding the MaxDiff design using the specified constructed list.");
                                }
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Copies row lSetIdx of the version matrix, taking the exercise's item count per set as
        /// the number of columns.
        /// </summary>
        private int[] GetSet(int lSetIdx, MaxDiffExercise oExercise, int[,] alVersion)
        {
            int numItemsPerSetOrSubSet = oExercise.DesignParams.NumItemsPerSet;
            var set = new int[numItemsPerSetOrSubSet];
            for (int j = 0; j < numItemsPerSetOrSubSet; j++)
            {
                set[j] = alVersion[lSetIdx, j];
            }
            return set;
        }

        /// <summary>
        /// Checks the respondent's stored design stamp against the expected exercise ID and design
        /// ID, and against the designer version for generated designs. An empty stamp fails
        /// quietly, without the warning.
        /// </summary>
        private bool RespHasValidDesign(string strExName, RespondentRecord oRespRec, string strExerciseId, string strDesignId, string strDesignerVersion, bool bGeneratedDesign, ref bool bWarningShown)
        {
            string strFileDesignId = "";
            string strCheckExId = "";
            string strRespDesignerVer = "";

            bool bRespHasValidDesign = true;
            if (oRespRec.IsEmpty("sys_MXDDesignID_" + strExName))
            {
                bRespHasValidDesign = false;
            }
            else
            {
                // Splits the stored stamp into exercise ID, design ID and designer version,
                // written back through the ref strings.
                DesignHelpers.ParseRespDesignInfo(oRespRec.GetString("sys_MXDDesignID_" + strExName), ref strCheckExId, ref strFileDesignId, ref strRespDesignerVer);

                if (strCheckExId != strExerciseId)
                {
                    bRespHasValidDesign = false;
                }
                if (strFileDesignId != strDesignId)
                {
                    bRespHasValidDesign = false;
                }
                // For generated designs an empty designer version counts as "1", so an unversioned
                // stamp matches designer version "1".
                if (bGeneratedDesign)
                {
                    if (strRespDesignerVer == "")
                    {
                        strRespDesignerVer = "1";
                    }
                    if (strRespDesignerVer != strDesignerVersion)
                    {
                        bRespHasValidDesign = false;
                    }
                }
                // The warning appears at most once per shared flag, and only when the stamp
                // carried a design ID.
                if (!bRespHasValidDesign && !bWarningShown && !string.IsNullOrEmpty(strFileDesignId))
                {
                    MessageBox.Show("One or more respondents encountered in the data file saw a different design than the current design.  These respondents will not be included in this scores analysis.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    bWarningShown = true;
                }
            }

            return bRespHasValidDesign;
        }
        #endregion
        /// <summary>
        /// Turns one parsed IL node into a LINQ expression over the respondent-record parameter. It
        /// dispatches on the node's runtime type name and recurses through the helpers below. Any
        /// unlisted node type gives null.
        /// </summary>
        private Expression IilExpressionToDynamicExpression(IILExpression oExpression, ParameterExpression respondentRecord, List<string> missingColumns)
        {
            Expression expr = null;
            switch (oExpression.GetType().Name)
            {
                case "ILNumber":
                    string strValue = oExpression.Token.Value;
                    //I really don't know why I'm having to do this - it seems to be adding invalid leading characters - 'b' - to the token
                    while (strValue[0].ToString() == "0" && strValue.Length > 1)
                        strValue = strValue.Substring(1);

                    // A lone "." left by the stripping (for example from "0.") is read as 0.
                    if (strValue == ".")
                        strValue = "0";

                    // Numbers are typed as double? so that they compare and combine with
                    // GetNullableDouble field reads.
                    expr = Expression.Convert(Expression.Constant(NumericHelpers.StringToDouble(strValue, false)), typeof(double?));
                    break;

                case "ILString":
                    // Each backslash in the literal is doubled before it becomes a constant.
                    expr = Expression.Constant(oExpression.Token.Value.Replace(@"\", @"\\"));
                    break;

                case "ILSymbol":
                    // A column missing from the active table is only recorded here; the call is
                    // still built, and the caller rejects the expression afterwards.
                    if (!RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Contains(oExpression.Token.Value))
                        missingColumns.Add(oExpression.Token.Value);

                    string functionName = "";

                    switch (oExpression.ILType)
                    {
                        case EIlType.Enum.NUMBER_TYPE:
                            functionName = "GetNullableDouble";
                            break;

                        case EIlType.Enum.STRING_TYPE:
                            functionName = "GetString";
                            break;

                        case EIlType.Enum.BOOLEAN_TYPE:
                            functionName = "GetNullableBoolean";
                            break;

                        // A symbol of any other type gives null, and that null passes upward
                        // through the unary, binary and function converters.
                        default:
                            return null;
                    }

                    Expression strParam = Expression.Constant(oExpression.Token.Value, typeof(string));
                    MethodInfo fnMethodInfo = typeof(RespondentRecord).GetMethod(functionName, new[] { typeof(string) });
                    // Builds respondentrecord.GetX("fieldName") for the chosen getter, so the
                    // field is read each time the compiled delegate runs.
                    expr = Expression.Call(respondentRecord, fnMethodInfo, new Expression[] { strParam });

                    break;

                case "ILFunctionCall":
                    expr = IlFunctionCallToExpressionTree((ILFunctionCall)oExpression, respondentRecord, missingColumns);
                    break;

                case "ILBinaryExpression":
                    expr = IlBinaryExpressionToExpressionTree((ILBinaryExpression)oExpression, respondentRecord, missingColumns);
                    break;

                case "ILUnaryExpression":
                    expr = IilUnaryExpressionToExpressionTree((ILUnaryExpression)oExpression, respondentRecord, missingColumns);
                    break;
            }
            return expr;
        }
        /// <summary>
        /// A case-insensitive "not" builds a logical Not and "-" builds a numeric Negate; any other
        /// operator returns the operand unchanged.
        /// </summary>
        private Expression IilUnaryExpressionToExpressionTree(ILUnaryExpression oUnaryExpression, ParameterExpression respondentRecord, List<string> missingColumns)
        {
            Expression expr = IilExpressionToDynamicExpression(oUnaryExpression.Expression, respondentRecord, missingColumns);
            if (expr == null)
                return null;

            if (String.Compare(oUnaryExpression.Token.Value, "not", StringComparison.InvariantCultureIgnoreCase)==0)
                return Expression.Not(expr);

            if (oUnaryExpression.Token.Value == "-")
                return Expression.Negate(expr);

            return expr;

        }
        /// <summary>
        /// Converts both sides first and gives null if either side is null. The operator text is
        /// lower-cased, so AND, And and and all match.
        /// </summary>
        private Expression IlBinaryExpressionToExpressionTree(ILBinaryExpression oIlBinaryExpression, ParameterExpression respondentRecord, List<string> missingColumns)
        {
            Expression left = IilExpressionToDynamicExpression(oIlBinaryExpression.LeftExpression, respondentRecord, missingColumns);
            Expression right = IilExpressionToDynamicExpression(oIlBinaryExpression.RightExpression, respondentRecord, missingColumns);
            if (left == null || right == null)
                return null;

            switch (oIlBinaryExpression.Token.Value.ToLower())
            {
                case "^":
                    return Expression.Power(left, right);

                case "*":
                    return Expression.Multiply(left, right);

                case "/":
                    return Expression.Divide(left, right);

                case "mod":
                    return Expression.Modulo(left, right);

                case "+":
                    return Expression.Add(left, right);

                case "-":
                    return Expression.Subtract(left, right);

                case "<":
                    return Expression.LessThan(left, right);

                case ">":
                    return Expression.GreaterThan(left, right);

                case "<=":
                    return Expression.LessThanOrEqual(left, right);

                case ">=":
                    return Expression.GreaterThanOrEqual(left, right);

                case "=":
                    return Expression.Equal(left, right);

                case "<>":
                    return Expression.NotEqual(left, right);

                // "&" is built with Expression.Add, the same as "+".
                case "&":
                    return Expression.Add(left, right);

                case "and":
                    return Expression.AndAlso(left, right);

                case "or":
                    return Expression.OrElse(left, right);

                default:
                    // An unknown operator evaluates both sides in a block, which yields the right
                    // side's value.
                    return Expression.Block(left, right);
            }
        }
        /// <summary>
        /// Only CONTAINS and BLANK are converted, matched case-insensitively by name; any other
        /// function becomes a null constant.
        /// </summary>
        private Expression IlFunctionCallToExpressionTree(ILFunctionCall oIlFunctionCall, ParameterExpression respondentRecord, List<string> missingColumns)
        {
            string functionName = oIlFunctionCall.Token.Value.ToUpper();
            switch (functionName)
            {
                case "CONTAINS":
                    var strSource = IilExpressionToDynamicExpression(oIlFunctionCall.GetArgument(0), respondentRecord, missingColumns);
                    var strSubSource = IilExpressionToDynamicExpression(oIlFunctionCall.GetArgument(1), respondentRecord, missingColumns);
                    if (strSource == null || strSubSource == null)
                        return null;

                    MethodInfo indexOf = typeof(string).GetMethod("IndexOf", new Type[] { typeof(string), typeof(int), typeof(StringComparison) });

                    // This is a case-insensitive ordinal search from index 0; for example,
                    // CONTAINS("Apple pie","PIE") finds index 6 and so is true.
                    return Expression.NotEqual(Expression.Call(strSource, indexOf, strSubSource, Expression.Constant(0), Expression.Constant(StringComparison.OrdinalIgnoreCase)), Expression.Constant(-1));

                case "BLANK":
                    var strItems = IilExpressionToDynamicExpression(oIlFunctionCall.GetArgument(0), respondentRecord, missingColumns);
                    if (strItems == null)
                        return null;

                    MethodInfo toString = typeof(Object).GetMethod("ToString");
                    Expression nullExp = Expression.Equal(strItems, Expression.Constant(null));
                    Expression emptyExp = Expression.Equal(Expression.Call(strItems, toString), Expression.Constant(""));
                    // True when the value equals null or its ToString() is the empty string,
                    // combined with Expression.Or.
                    return Expression.Or(nullExp, emptyExp);

                default:
                    return Expression.Constant(null);
            }
        }
    }
}
