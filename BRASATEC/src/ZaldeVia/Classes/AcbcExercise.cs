/*
 * Models one ACBC exercise and keeps it consistent with the surrounding project: its design
 * parameters, per-question settings, print settings and attribute list manager are held here and
 * fanned out to whichever operation needs them. UpdateQuestionList adds or removes BYO, screening,
 * choice, calibration, unacceptable and must-have questions so their counts match DesignParams,
 * and ProcessMessage reacts to list, question and exercise events by asking the user before
 * changes and then keeping alternative-specific rules aligned and deleting analysis runs.
 * GetQstObject, CreateAnalysisModel and LoadUploadSymbols turn the settings into survey, analysis
 * and export form. PrintToFile and QueryErrors report on the exercise, and Save and Load write and
 * read one versioned line-based layout in a fixed field order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRASATEC.Data.Acbc;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using global::LighthouseStudio.Core.Abstractions;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using global::LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;
using static BRASATEC.ZaldeVia.Modules.PrintStudyNames;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Many members below index AttributeListManager.Attributes by the position of an item in the
    /// attribute list's parent list, so they rely on the two having the same order and at least the
    /// same length. The question-related members find this exercise's questions by name prefixes
    /// built from Name, so renaming goes through the QuestionRenamedEvent handling in
    /// ProcessMessage.
    /// </summary>
    public class AcbcExercise : ExerciseBase, ICloneable<AcbcExercise>, ICloneable, IPrintSurvey, IManageExportSymbols, IDataOwner, ISupportErrorQueries, IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// Save writes this number first and Load's case 8 reads the same field order that Save
        /// writes; a file with a lower number is only read after reader.ShouldConvert() agrees. A
        /// change to the saved layout needs a higher number here and a matching new case in Load.
        /// </summary>
        private const int CurrentFileVersion = 8;
        /// <summary>
        /// Each of the six question settings objects below is saved and loaded, cloned, checked by
        /// QueryErrors and, in PrepareForPreview, prepared only when no question of its type exists
        /// yet.
        /// </summary>
        public AcbcByoQuestionSettings ByoSettings { get; set; }
        public AcbcCalibrationQuestionSettings CalibrationSettings { get; set; }
        public AcbcMustHaveQuestionSettings MustHaveSettings { get; set; }
        public AcbcScreenerQuestionSettings ScreenerSettings { get; set; }
        public AcbcTournamentQuestionSettings TournamentSettings { get; set; }
        public AcbcUnacceptableQuestionSettings UnacceptableSettings { get; set; }
        /// <summary>
        /// The two colors are combined by GetNewAltColors into the "alt_colors" entry of the QST
        /// dictionary; files of version 3 and lower hold two lines at this position that Load reads
        /// and discards.
        /// </summary>
        public string AltColor1 { get; set; }
        public string AltColor2 { get; set; }
        /// <summary>
        /// Each PrintSettings object here backs one check node built by GetTreeViewNodes and one
        /// section of PrintToFile; the Checked flag decides whether that section is printed.
        /// </summary>
        public PrintSettings AltSpecDesignsPS { get; set; }
        public AcbcAttributeListManager AttributeListManager { get; set; }
        public PrintSettings AttributesLevelsPS { get; set; }

        /// <summary>
        /// Analysis settings kept with the exercise; it is constructed with the current ExerciseId,
        /// and Load only fills it from the file from version 7 on, setting just its ExerciseId for
        /// older files.
        /// </summary>
        public AcbcExerciseAnalysisModel ExportSettingsAna { get; set; }

        public AcbcDesignParams DesignParams { get; set; }
        public PrintSettings DesignSettingsPS { get; set; }
        public PrintSettings ExercisePS { get; set; }

        public PrintSettings MergedRowPS { get; set; }

        public PrintSettings PricingPS { get; set; }
        public PrintSettings ProhibitionsPS { get; set; }
        /// <summary>
        /// Set to 0 in the constructor and neither written by Save, read by Load nor copied by
        /// Clone, so any other value lasts only for the lifetime of this object.
        /// </summary>
        public int QstOffset { get; set; }

        public bool ShowAttLabels { get; set; }
        public AcbcTestDesignSettings TestDesignSettings { get; set; }
        /// <summary>
        /// Builds every part with defaults so a new exercise is usable before Load runs; Load and
        /// Clone afterwards overwrite these objects or their contents.
        /// </summary>
        public AcbcExercise(ILighthouseProject lighthouseProject) : base(lighthouseProject, ExerciseType.Acbc)
        {
            QstOffset = 0;
            // AlternativeSpecificManager must exist before AttributeListManager is built, because
            // that manager receives it in its constructor.
            AlternativeSpecificManager = new AlternativeSpecificManager();
            AttributeListManager = new AcbcAttributeListManager(AlternativeSpecificManager, LighthouseProject);
            DesignParams = new AcbcDesignParams();
            ByoSettings = new AcbcByoQuestionSettings();
            ScreenerSettings = new AcbcScreenerQuestionSettings();
            MustHaveSettings = new AcbcMustHaveQuestionSettings();
            UnacceptableSettings = new AcbcUnacceptableQuestionSettings();
            TournamentSettings = new AcbcTournamentQuestionSettings();
            CalibrationSettings = new AcbcCalibrationQuestionSettings();
            TestDesignSettings = new AcbcTestDesignSettings();
            AltColor1 = "";
            AltColor2 = "";
            ShowAttLabels = true;
            ExercisePS = new PrintSettings();
            AttributesLevelsPS = new PrintSettings();
            PricingPS = new PrintSettings();
            ProhibitionsPS = new PrintSettings();
            DesignSettingsPS = new PrintSettings();
            AltSpecDesignsPS = new PrintSettings();
            MergedRowPS = new PrintSettings();
            // ExerciseId here is whatever the base constructor set; Load later assigns the saved
            // id, and for files below version 7 it copies that id into ExportSettingsAna again.
            ExportSettingsAna = new AcbcExerciseAnalysisModel(this.LighthouseProject)
            {
                ExerciseId = ExerciseId
            };
        }
        /// <summary>
        /// Works out the lowest and highest total price a concept can reach: the base price plus,
        /// for each Normal attribute, its cheapest and dearest level price, then negative price
        /// adjustments lower the low end and positive ones raise the high end, and finally the
        /// below and above percentages widen both ends. Example: base 100, attribute A prices 0,
        /// 10, 20, attribute B prices 5, -5, adjustments -15 and 30, 10% below and 20% above give
        /// low 100+0-5-15=80 then 72, and high 100+20+5+30=155 then 186.
        /// </summary>
        public void DeterminePriceLevelValues(out double dLowValue, out double dHighValue)
        {
            // Accepts plain numbers, decimals, negatives and empty text but not scripts; any price
            // that fails Verify is skipped, and empty text counts as 0.
            NumericValidator validator = new NumericValidator();
            validator.AllowDecimal = true;
            validator.AllowEmpty = true;
            validator.AllowNegative = true;
            validator.AllowScript = false;
            dLowValue = 0.0;
            dHighValue = 0.0;
            double x;
            string strLevel = AttributeListManager.SummedPricing.BasePrice;
            validator.Text = strLevel;
            // The base price seeds both ends only when it verifies and is non-empty; otherwise
            // both ends start at 0.
            if (validator.Verify() && strLevel != "")
            {
                dLowValue = strLevel.ToDouble(false);
                dHighValue = strLevel.ToDouble(false);
            }
            foreach (IAcbcAttribute t4 in AttributeListManager.Attributes)
            {
                // Only Normal attributes carry level prices; the summed price attribute itself and
                // any other type add nothing.
                if (!(t4.AttributeType == AcbcAttributeType.Normal))
                {
                    continue;
                }
                else
                {
                    AcbcAttribute att = (AcbcAttribute)t4;
                    double dLowLevel = 0.0;
                    double dHighLevel = 0.0;
                    for (int i = 0; i < att.LevelPrices.Count; i++)
                    {
                        strLevel = att.LevelPrices[i];
                        validator.Text = strLevel;
                        if (!validator.Verify())
                        {
                            continue;
                        }
                        else
                        {
                            x = (strLevel != "") ? strLevel.ToDouble(false) : 0.0;
                            // The first level seeds both the low and the high value; if level 0
                            // fails validation no seeding happens, so the starting 0.0 takes part
                            // in the comparisons as if it were a level price.
                            if (i == 0)
                            {
                                dLowLevel = x;
                                dHighLevel = x;
                            }
                            else if (x < dLowLevel)
                            {
                                dLowLevel = x;
                            }
                            else if (x > dHighLevel)
                            {
                                dHighLevel = x;
                            }
                        }
                    }
                    // Each attribute adds exactly one level price to each end, so the range is the
                    // cheapest and the dearest possible combination.
                    dLowValue += dLowLevel;
                    dHighValue += dHighLevel;
                }
            }
            for (int i = 0; i < AttributeListManager.PriceAdjustments.Count; i++)
            {
                strLevel = AttributeListManager.PriceAdjustments[i].Price;
                validator.Text = strLevel;
                if (!validator.Verify())
                {
                    continue;
                }
                else
                {
                    x = (strLevel != "") ? strLevel.ToDouble(false) : 0.0;
                    // An adjustment can only widen the range: negative values are added to the low
                    // end, positive ones to the high end, and 0 changes neither.
                    if (x < 0)
                    {
                        dLowValue += x;
                    }
                    else if (x > 0)
                    {
                        dHighValue += x;
                    }
                }
            }
            strLevel = AttributeListManager.SummedPricing.PriceVariationBelow;
            validator.Text = strLevel;
            if (validator.Verify())
            {
                x = (strLevel != "") ? strLevel.ToDouble(false) : 0.0;
                // Math.Abs makes the percentage push the bound outward even when it is negative: a
                // low value of -100 with 10% becomes -110, not -90.
                dLowValue -= Math.Abs(dLowValue) * (x / 100);
            }
            strLevel = AttributeListManager.SummedPricing.PriceVariationAbove;
            validator.Text = strLevel;
            if (validator.Verify())
            {
                x = (strLevel != "") ? strLevel.ToDouble(false) : 0.0;
                dHighValue += Math.Abs(dHighValue) * (x / 100);
            }
        }
        /// <summary>
        /// Makes the project's question list hold the number of ACBC questions DesignParams asks
        /// for, in the order BYO, screening, choice, calibration, then unacceptables and must-haves
        /// placed among the screeners. Each block's default insertion point is just past the page
        /// break that follows the previous block; lPreferredQIdx of -1 places the BYO question at
        /// the end of the list. Deletions are requested by broadcast events rather than done here.
        /// </summary>
        public void UpdateQuestionList(int lPreferredQIdx)
        {
            // Counts the choice tasks of a tournament by splitting lNumProds into tasks of
            // lNumConceptsPerTask and recursing on the winners plus leftovers. Example with 4 per
            // task and 20 products: 5 tasks, leaving 5 winners, then Compute(4, 5) gives 2, so 7
            // in all. With 0 products it returns 0, so no choice questions are made.
            int ComputeNumTournament(int lNumConceptsPerTask, int lNumProds)
            {
                //For starters, start with this many concept groups - this is the case if there are no winners in the tournament (divide and conquer by lNumConceptsPerTask)
                int lNumConceptGroups = lNumProds / lNumConceptsPerTask;
                //Add an additional one if there are leftover concepts
                int lNumLeftoverConceptsInFullTask = lNumProds%lNumConceptsPerTask;
                //If the leftover concepts is too few to fill out a whole task, then just tack it into a single group
                if (lNumConceptGroups + lNumLeftoverConceptsInFullTask < lNumConceptsPerTask)
                {
                    // The remaining concepts fit into the last round; one more task is added when
                    // there are leftovers or more than one group still to compare. Example:
                    // Compute(4, 5) has 1 group and 1 leftover and returns 2.
                    return lNumConceptGroups > 1 || lNumLeftoverConceptsInFullTask != 0 ? lNumConceptGroups + 1 : lNumConceptGroups;
                }

                //Add the additional one if their are leftovers
                return lNumConceptGroups + ComputeNumTournament(lNumConceptsPerTask, lNumConceptGroups + lNumLeftoverConceptsInFullTask);
            }

            // The prefixes combine each question type with Name; UpdateQuestions and the placement
            // code below find existing questions only through them.
            IQuestionManager questionManager = LighthouseProject.QuestionManager;
            string strByoPrefix = QuestionType.AcbcByo.GetQuestionPrefix(Name);
            string strScreeningPrefix = QuestionType.AcbcScreening.GetQuestionPrefix(Name);
            string strChoicePrefix = QuestionType.AcbcChoice.GetQuestionPrefix(Name);
            string strMustHavePrefix = QuestionType.AcbcMustHave.GetQuestionPrefix(Name);
            string strUnacceptablePrefix = QuestionType.AcbcUnacceptable.GetQuestionPrefix(Name);

            // Compares the wanted count with the number of questions carrying the type's prefix
            // and adds or deletes the difference. BYO is the only type whose question is not
            // numbered, so its single question is named by the bare prefix.
            void UpdateQuestions(QuestionType enumQType, int lNumQuestions, int lPreferredIdx)
            {
                string strPrefix = enumQType.GetQuestionPrefix(Name);
                bool bAddNumberToPrefix = (enumQType != QuestionType.AcbcByo);
                int lNumOfCurrentQuestions = LighthouseProject.QuestionManager.CountQuestionsWithPrefix(strPrefix);
                int lAcbcId;
                if (lNumQuestions > lNumOfCurrentQuestions)
                {
                    // New questions go right after the highest-numbered existing one and are
                    // numbered from the next number on. Example: with screeners 1 to 3 present and
                    // 5 wanted, insertion starts after Screener 3 and adds 4 and 5. Only when no
                    // numbered question exists is lPreferredIdx used.
                    lAcbcId = LighthouseProject.QuestionManager.GetMaxQuestionNumWithPrefix(strPrefix);
                    int lInsertIdx;
                    if (lAcbcId > 0)
                    {
                        lInsertIdx = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strPrefix + lAcbcId) + 1;
                    }
                    else
                    {
                        lInsertIdx = lPreferredIdx;
                    }
                    AddMultiplePagesOfType(strPrefix, enumQType, lInsertIdx, bAddNumberToPrefix, ++lAcbcId, lNumQuestions);
                }
                else if (lNumQuestions < lNumOfCurrentQuestions)
                {
                    // Removes the highest numbers first in count, that is every number above
                    // lNumQuestions up to the current count, leaving questions 1 to lNumQuestions.
                    DeleteMultiplePages(strPrefix, enumQType, bAddNumberToPrefix, lNumQuestions + 1, lNumOfCurrentQuestions);
                }
            }

            // Inserts questions lBeginNumber to lEndNumber so each sits on its own page: a page
            // break is inserted before a question unless it is at the very start or the item
            // before it is already a page break, and one closing break is added after the last one
            // when needed.
            void AddMultiplePagesOfType(string strPrefix, QuestionType enumQType, int lInsertIdx, bool bAddNumberToPrefix, int lBeginNumber, int lEndNumber)
            {
                IQuestion oQuestion;
                string strBaseName = "";
                string strPageBreakName = "";
                for (int lNumber = lBeginNumber; lNumber <= lEndNumber; lNumber++)
                {
                    if (lInsertIdx != 0 && LighthouseProject.QuestionManager[lInsertIdx - 1].QuestionType != QuestionType.PageBreak)
                    {
                        // AddUnique hands back a project-wide unique name so repeated inserts
                        // never produce two page breaks with the same name.
                        LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out strBaseName, out strPageBreakName, false);
                        oQuestion = new PageBreak { Name = strPageBreakName };
                        LighthouseProject.QuestionManager.Insert(lInsertIdx, oQuestion);
                        lInsertIdx++;
                    }

                    oQuestion = new AcbcQuestion();
                    oQuestion.Name = bAddNumberToPrefix ? strPrefix + lNumber : strPrefix;
                    oQuestion.QuestionType = enumQType;
                    LighthouseProject.QuestionManager.Insert(lInsertIdx, oQuestion);
                    lInsertIdx++;
                }

                // No closing break is added at the end of the list or when the next item already
                // is a page break, so runs of empty pages are not created.
                if (lInsertIdx < LighthouseProject.QuestionManager.Count && LighthouseProject.QuestionManager[lInsertIdx].QuestionType != QuestionType.PageBreak)
                {
                    LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out strBaseName, out strPageBreakName, false);
                    oQuestion = new PageBreak { Name = strPageBreakName };
                    LighthouseProject.QuestionManager.Insert(lInsertIdx, oQuestion);
                }
            }

            // Sends one deletion request per question so whoever owns the question list does the
            // removal; RemoveEmptyPages lets page breaks left with nothing between them go too.
            void DeleteMultiplePages(string questionPrefix, QuestionType questionType, bool addNumberToPrefix, int startNumber, int endNumber)
            {
                for (int number = startNumber; number <= endNumber; number++)
                {
                    string questionName = questionPrefix;
                    if (addNumberToPrefix)
                    {
                        questionName = $"{questionPrefix}{number}";
                    }

                    LighthouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent
                    {
                        Questions = new List<(string name, QuestionType type)> { (questionName, questionType) },
                        RemoveEmptyPages = true
                    });
                }
            }

            //Do BYO Question
            UpdateQuestions(QuestionType.AcbcByo, 1, lPreferredQIdx == -1 ? LighthouseProject.QuestionManager.Count : lPreferredQIdx);
            // The next block starts just after the first page break following the last BYO
            // question, or at the end of the list when no such break exists.
            int lLastIdxWithBYOPrefix = questionManager.GetLastIdxWithPrefix(strByoPrefix);
            
            lPreferredQIdx = questionManager.GetNextQuestionIdx(lLastIdxWithBYOPrefix, QuestionType.PageBreak);
            lPreferredQIdx = lPreferredQIdx == -1 ? LighthouseProject.QuestionManager.Count : lPreferredQIdx + 1;

            //Do Screeners
            UpdateQuestions(QuestionType.AcbcScreening, DesignParams.NumScreeners, lPreferredQIdx);

            // With no screeners the insertion point computed after BYO is kept, so choice tasks
            // follow BYO directly.
            if (DesignParams.NumScreeners > 0)
            {
                int lLastIdxWithScreeningPrefix = questionManager.GetLastIdxWithPrefix(strScreeningPrefix);
                lPreferredQIdx = questionManager.GetNextQuestionIdx(lLastIdxWithScreeningPrefix, QuestionType.PageBreak);
                lPreferredQIdx = lPreferredQIdx == -1 ? LighthouseProject.QuestionManager.Count : lPreferredQIdx + 1;
            }

            //Do Choice Tasks
            int numConceptGroups = ComputeNumTournament(DesignParams.NumConceptsPerChoiceTask, DesignParams.MaxProdsIntoChoiceSets);
            // The choice count is not stored in DesignParams but derived from the tournament size
            // and the concepts per task.
            UpdateQuestions(QuestionType.AcbcChoice, numConceptGroups, lPreferredQIdx);
            int lLastIdxWithChoicePrefix = questionManager.GetLastIdxWithPrefix(strChoicePrefix);
            lPreferredQIdx = questionManager.GetNextQuestionIdx(lLastIdxWithChoicePrefix, QuestionType.PageBreak);
            lPreferredQIdx = lPreferredQIdx == -1 ? LighthouseProject.QuestionManager.Count : lPreferredQIdx + 1;

            //Do Calibrations
            UpdateQuestions(QuestionType.AcbcCalibration, DesignParams.NumCalibs, lPreferredQIdx);

            //Do Unacceptables
            int lNumUnacceptablesCurrent = LighthouseProject.QuestionManager.CountQuestionsWithPrefix(strUnacceptablePrefix);
            // Unacceptable n is placed right after screener n+2 when that screener exists and is
            // not the last one; otherwise it goes in at the last screener's position, and with no
            // screeners at all it goes right after the BYO question. Example: with screeners 1 to
            // 4, unacceptable 1 follows screener 3.
            if (lNumUnacceptablesCurrent < DesignParams.NumUnacceptables)
            {
                int lNumTotal = DesignParams.NumUnacceptables;
                for (int lQuestion = lNumUnacceptablesCurrent + 1; lQuestion <= lNumTotal; lQuestion++)
                {
                    // The question number changes on every pass, so the target screener is looked
                    // up fresh each time.
                    var preferredIndex = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strScreeningPrefix + (lQuestion + 2));
                    var lastIndexWithPrefix = LighthouseProject.QuestionManager.GetLastIdxWithPrefix(strScreeningPrefix);
                    if (preferredIndex == -1 || preferredIndex == lastIndexWithPrefix)
                    {
                        preferredIndex = lastIndexWithPrefix;
                        if (preferredIndex == -1)
                        {
                            // Just get the last index if no screening question exists yet
                            preferredIndex = LighthouseProject.QuestionManager.GetLastIdxWithPrefix(strByoPrefix);
                            preferredIndex++;
                        }
                    }
                    else
                    {
                        preferredIndex++;
                    }

                    AddMultiplePagesOfType(strUnacceptablePrefix, QuestionType.AcbcUnacceptable, preferredIndex, true, lQuestion, lQuestion);
                }
            }
            else if (lNumUnacceptablesCurrent > DesignParams.NumUnacceptables)
            {
                // Surplus unacceptables are removed from the highest number down to the first one
                // past the wanted count.
                DeleteMultiplePages(strUnacceptablePrefix, QuestionType.AcbcUnacceptable, true, DesignParams.NumUnacceptables + 1, lNumUnacceptablesCurrent);
            }

            //Do Must Haves
            int lNumMustHavesCurrent = LighthouseProject.QuestionManager.CountQuestionsWithPrefix(strMustHavePrefix);
            // Must-have n is placed right after unacceptable n+1 when it exists, else right after
            // screener n+3 unless that is missing or the last screener, in which case it goes at
            // the last screener's position, or after BYO when no screener exists. Example:
            // must-have 1 follows unacceptable 2 when there is one.
            if (lNumMustHavesCurrent < DesignParams.NumMustHaves)
            {
                int lNumTotal = DesignParams.NumMustHaves;
                for (int lQuestion = lNumMustHavesCurrent + 1; lQuestion <= lNumTotal; lQuestion++)
                {
                    var preferredIndex = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strUnacceptablePrefix + (lQuestion + 1));
                    if (preferredIndex == -1)
                    {
                        preferredIndex = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strScreeningPrefix + (lQuestion + 3));
                        var lastIndexWithPrefix = LighthouseProject.QuestionManager.GetLastIdxWithPrefix(strScreeningPrefix);
                        if (preferredIndex == -1 || preferredIndex == lastIndexWithPrefix)
                        {
                            preferredIndex = lastIndexWithPrefix;
                            if (preferredIndex == -1)
                            {
                                // Just get the last index if no screening question exists yet
                                preferredIndex = LighthouseProject.QuestionManager.GetLastIdxWithPrefix(strByoPrefix);
                                preferredIndex++;
                            }
                        }
                        else
                        {
                            preferredIndex++;
                        }
                    }
                    else
                    {
                        preferredIndex++;
                    }

                    AddMultiplePagesOfType(strMustHavePrefix, QuestionType.AcbcMustHave, preferredIndex, true, lQuestion, lQuestion);
                }
            }
            else if (lNumMustHavesCurrent > DesignParams.NumMustHaves)
            {
                // Surplus must-haves are removed by number, just as for unacceptables.
                DeleteMultiplePages(strMustHavePrefix, QuestionType.AcbcMustHave, true, DesignParams.NumMustHaves + 1, lNumMustHavesCurrent);
            }
        }

        #region IExercise Members

        /// <summary>
        /// Returns one count per item of the attribute list's parent list: the number of items in
        /// the parent of the attribute's level list for Normal attributes, and 0 for other types or
        /// a level list that no longer resolves. The result is empty when the attribute list itself
        /// cannot be found; GetQstObject passes it on for the conditional text entry.
        /// </summary>
        public IList<int> GetLevelCounts()
        {
            List<int> lstCounts = new List<int>();
            PredefinedList oAttList = LighthouseProject.ListManager.GetParentListByNameOrDefault(AttributeListManager.AttributeListName);
            if (oAttList != null)
            {
                for (int i = 0; i < oAttList.Count; i++)
                {
                    int lCount = 0;
                    IAcbcAttribute oAcbcAttribute = AttributeListManager.Attributes[i];
                    if (oAcbcAttribute.AttributeType == AcbcAttributeType.Normal)
                    {
                        PredefinedList oLevelList = LighthouseProject.ListManager.GetParentListByNameOrDefault(oAcbcAttribute.LevelListName);
                        if (oLevelList != null)
                        {
                            lCount = oLevelList.Count;
                        }
                    }
                    lstCounts.Add(lCount);
                }
            }
            return lstCounts;
        }

        // ReSharper disable once InconsistentNaming
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            // Builds the exercise section of the QST output as a keyed dictionary; several keys
            // are written only when their setting is on or non-zero, so a missing key stands for
            // the default.
            QstItemDictionary qst = new QstItemDictionary("ACBC", true);
            qst.Add("attribute_list", new QstString(AttributeListManager.AttributeListName));
            qst.Add("attribute_settings", AttributeListManager.Attributes.GetQstObject(AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice), scriptManager, this));
            qst.Add("min_atts_twiddle", new QstInteger(DesignParams.MinAttsToVary));
            qst.Add("max_atts_twiddle", new QstInteger(DesignParams.MaxAttsToVary));
            qst.Add("att_twiddle_method", new QstInteger((int)DesignParams.AcbcDesignMethod));
            qst.Add("num_screeners", new QstInteger(DesignParams.NumScreeners));
            qst.Add("concepts_per_screener", new QstInteger(DesignParams.NumConceptsPerScreeningTask));
            qst.Add("num_musthaves", new QstInteger(DesignParams.NumMustHaves));
            qst.Add("num_unacceptables", new QstInteger(DesignParams.NumUnacceptables));
            qst.Add("concepts_per_choice_task", new QstInteger(DesignParams.NumConceptsPerChoiceTask));
            // The two flags below are written as 1 only when true; when false their keys are left
            // out entirely.
            if (DesignParams.AvoidDominatedConcepts)
            {
                qst.Add("avoid_dominated", new QstInteger(1));
            }

            if (DesignParams.IncludeBYOInTournament)
            {
                qst.Add("include_byo_in_tournament", new QstInteger(1));
            }
            // A tournament size of 0 leaves out the max_choice_task_concepts key rather than
            // writing 0.
            if (DesignParams.MaxProdsIntoChoiceSets > 0)
            {
                qst.Add("max_choice_task_concepts", new QstInteger(DesignParams.MaxProdsIntoChoiceSets));
            }
            qst.Add("num_calibrations", new QstInteger(DesignParams.NumCalibs));
            qst.Add("alt_colors", AltColor1.GetNewAltColors(AltColor2));

            #region Add Prohibitions
            if (AttributeListManager.Prohibitions.Count > 0)
                qst.Add("prohibitions", AttributeListManager.Prohibitions.GetAcbcQstObject());
            #endregion
            #region Add Pricing Settings
            // Pricing keys appear only when some attribute is of the summed price type; the price
            // entry gets the position of the first such attribute, which always exists inside this
            // block.
            if (AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice))
            {
                qst.Add("price", AttributeListManager.SummedPricing.GetQstObject((AttributeListManager.Attributes.FirstOrDefault(x => x.AttributeType == AcbcAttributeType.SummedPrice) != null ? AttributeListManager.Attributes.IndexOf(AttributeListManager.Attributes.First(x => x.AttributeType == AcbcAttributeType.SummedPrice)) : -1), scriptManager));

                if (AttributeListManager.PriceAdjustments.Count > 0)
                    qst.Add("conditional_price", AttributeListManager.PriceAdjustments.GetQstObject(scriptManager));
            }
            #endregion

            // GetLevelCounts supplies per-attribute level counts for the conditional text entry.
            if (AttributeListManager.CondRelManager.Count > 0)
                qst.Add("conditional_text", AttributeListManager.CondRelManager.GetQstObjectWithAttributeLabels(GetLevelCounts(), scriptManager, this));

            if (MergedRowManager.Count > 0)
                qst.Add("merged_rows", MergedRowManager.GetQstObject(scriptManager));

            // Missing-level texts are keyed by 1-based attribute position and only attributes with
            // non-empty text get a key. Example: a text on the attribute at index 2 is written
            // under key "3". Embedded scripts in the text are converted with the authoring symbol
            // table first.
            if (AttributeListManager.Attributes.Any(v => v.AttributeType == AcbcAttributeType.Normal && ((AcbcAttribute)v).MissingLevelText != ""))
            {
                QstItemDictionary qLevelText = new QstItemDictionary("", false);

                for (int i = 0; i < AttributeListManager.Attributes.Count; i++)
                {
                    AcbcAttribute att = AttributeListManager.Attributes[i] as AcbcAttribute;
                    if (att != null)
                    {
                        if (att.MissingLevelText != "")
                        {
                            qLevelText.Add((i + 1).ToString(), new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(att.MissingLevelText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
                        }
                    }
                }

                qst.Add("missing_text", qLevelText);
            }

            return qst;
        }

        /// <summary>
        /// A new AttributeManager is created on every read of this property, so changes made to the
        /// returned object are not kept.
        /// </summary>
        public override AttributeManager AttManager => AttributeListManager.CreateAttributeManager(false);

        protected override bool SupportsConditionalPrice { get; }

        /// <summary>
        /// Returns true with a message when the attribute list, or any Normal attribute's level
        /// list, holds more items than the license allows; the first level list found over the
        /// limit ends the check. A list that no longer resolves returns false but still leaves a
        /// message in strError. An unlicensed sample study returns false with a null message.
        /// </summary>
        public override bool IsLicenseExceeded(out string strError)
        {
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Acbc) && LighthouseProject.IsSampleAcbcStudy())
            {
                strError = null;
                return false;
            }
            strError = "";
            string strHeader = @"ACBC Exercise '" + Name + @"' - ";
            var iAcbcAttributeListMaxCount = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Acbc, LicenseManager.LicenseComponent.Attributes);
            var iAcbcLevelListMaxCount = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Acbc, LicenseManager.LicenseComponent.Levels);
            IQList oAttListAsIQList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == AttributeListManager.AttributeListName);
            PredefinedList oAttList = LighthouseProject.ListManager.GetParentListByNameOrDefault(AttributeListManager.AttributeListName);

            if (oAttList == null)
            {
                strError = strHeader + "The list (or parent list) that was associated with the attribute list of this ACBC exercise no longer exists.";
                return false;
            }

            // The count comes from the parent list, so for a constructed list the message speaks
            // of parent list items rather than attributes.
            if (oAttList.Count > iAcbcAttributeListMaxCount)
            {
                strError = strHeader + "List of Attributes - ";

                switch (oAttListAsIQList.ListType)
                {
                    case QListType.Predefined:
                        strError += @"The number of attributes in the exercise (" + oAttList.Count + @") exceeds the licensed number of ACBC attributes (" + iAcbcAttributeListMaxCount + @").  Please reduce the number of attributes or contact Brightwater Labs to upgrade the ACBC size.";
                        break;
                    case QListType.Constructed:
                        strError += @"The number of parent list items (" + oAttList.Count + @") of the attribute list in the exercise exceeds the licensed number of ACBC attributes (" + iAcbcAttributeListMaxCount + @").  Please reduce the number of attributes or contact Brightwater Labs to upgrade the ACBC size.";
                        break;
                }

                return true;
            }
            else
            {
                // Only Normal attributes have level lists to count; summed price attributes are
                // skipped.
                for (int i = 0; i < AttributeListManager.Attributes.Count; i++)
                {
                    if (AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.Normal)
                    {
                        string strLevelList = AttributeListManager.Attributes[i].LevelListName;
                        oAttList = LighthouseProject.ListManager.GetParentListByNameOrDefault(strLevelList);

                        if (oAttList == null)
                        {
                            strError = strHeader + @"The list (or parent list) that was associated with the list of levels for attribute " + (i + 1) + " of this ACBC exercise no longer exists.";
                            return false;
                        }

                        if (oAttList.Count > iAcbcLevelListMaxCount)
                        {
                            strError = strHeader + @"List of Levels '" + strLevelList + @"' - ";

                            switch (oAttListAsIQList.ListType)
                            {
                                case QListType.Predefined:
                                    strError += @"The number of levels (" + oAttList.Count + @") of attribute " + (i + 1) + " in the exercise exceeds the licensed number of ACBC levels (" + iAcbcLevelListMaxCount + @").  Please reduce the number of levels or contact Brightwater Labs to upgrade the ACBC size.";
                                    break;
                                case QListType.Constructed:
                                    strError += @"The number of parent list items (" + oAttList.Count + @") of the list of levels of attribute " + (i + 1) + " in the exercise exceeds the licensed number of ACBC levels (" + iAcbcLevelListMaxCount + @").  Please reduce the number of levels or contact Brightwater Labs to upgrade the ACBC size.";
                                    break;
                            }

                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Builds a fresh analysis model with one entry per attribute: Normal attributes get
        /// part-worth coding and values 1 to their level count, and summed price attributes get
        /// linear coding with the low and high price from DeterminePriceLevelValues. Example: an
        /// attribute with 3 levels gets values 1, 2, 3. Normal attributes left out of BYO are also
        /// listed in AttributesExcludedFromByo.
        /// </summary>
        public override IConjointAnalysisModel CreateAnalysisModel()
        {
            AttributeManager oAttMgr = AttributeListManager.CreateAttributeManager(false);

            AcbcExerciseAnalysisModel oExerciseAna = new AcbcExerciseAnalysisModel(LighthouseProject)
            {
                ExerciseId = ExerciseId
            };

            // The loop runs over the AttributeManager's count but reads
            // AttributeListManager.Attributes at the same index, so both must list the attributes
            // in the same order.
            for (int i = 0; i < oAttMgr.Count; i++)
            {
                IAcbcAttribute oAcbcAttribute = AttributeListManager.Attributes[i];
                AcbcConstructedConjointAttribute oNewCCAtt = new AcbcConstructedConjointAttribute
                {
                    AttributeListIndex = i
                };

                switch (oAcbcAttribute.AttributeType)
                {
                    case AcbcAttributeType.Normal:
                        AcbcAttribute oAcbcAtt = (AcbcAttribute)oAcbcAttribute;

                        // Levels from a constructed list can be missing for a respondent, so their
                        // omitted levels are set to be imputed (missing at random).
                        if (LighthouseProject.ListManager.FirstOrDefault(x => x.Name == oAcbcAtt.LevelListName)?.ListType == QListType.Constructed)
                        {
                            oNewCCAtt.MissingLevels = AcbcOmittedLevelOption.LevelsOmitted;
                        }
                        oNewCCAtt.Coding = AttributeCodingMethod.PartWorth;

                        for (int j = 1; j <= oAttMgr[i].Count; j++)
                        {
                            oNewCCAtt.Values.Add(j);
                        }

                        if (!oAcbcAtt.IncludeInByo)
                        {
                            oExerciseAna.AttributesExcludedFromByo.Add(oNewCCAtt.AttributeListIndex);
                        }

                        oExerciseAna.AnalysisAttributeListManager.AttributeList.Add(oNewCCAtt);
                        break;
                    case AcbcAttributeType.SummedPrice:
                        oNewCCAtt.Coding = AttributeCodingMethod.Linear;

                        DeterminePriceLevelValues(out double dLowValue, out double dHighValue);

                        if (dLowValue < dHighValue)
                        {
                            // Values are added only when low is below high; with an empty or flat
                            // price range the attribute has no values, which VerifyForAnalysis
                            // rejects for some analysis types.
                            oNewCCAtt.Values.Add(dLowValue);
                            oNewCCAtt.Values.Add(dHighValue);
                        }

                        oExerciseAna.AnalysisAttributeListManager.AttributeList.Add(oNewCCAtt);
                        break;
                }


            }
            return oExerciseAna;
        }

        /// <summary>
        /// Checks the analysis settings against the exercise and returns false with strError set at
        /// the first problem found; oExerciseAna must be an AcbcExerciseAnalysisModel, since the
        /// cast throws otherwise.
        /// </summary>
        public override bool VerifyForAnalysis(AnalysisType analysisType, IConjointAnalysisModel oExerciseAna, ref string strError)
        {
            AcbcExerciseAnalysisModel oAcbcExerciseAna = (AcbcExerciseAnalysisModel)oExerciseAna;

            for (int lIdx = 0; lIdx < AttributeListManager.Attributes.Count; lIdx++)
            {
                IAcbcAttribute oAcbcAttribute = AttributeListManager.Attributes[lIdx];
                AcbcConstructedConjointAttribute oClonedCCAtt;

                switch (oAcbcAttribute.AttributeType)
                {
                    case AcbcAttributeType.Normal:
                        AcbcAttribute oAcbcAtt = (AcbcAttribute)oAcbcAttribute;

                        // When the analysis includes BYO, an attribute that was not in the BYO
                        // question must be listed as excluded from BYO. The message differs by
                        // analysis type: for a choice file it names the export field to remove,
                        // using the same key scheme as LoadUploadSymbols.
                        if (oAcbcExerciseAna.IncludeByo && !oAcbcAtt.IncludeInByo)
                        {
                            if (!(oAcbcExerciseAna.AttributesExcludedFromByo.Exists(v => v == lIdx)))
                            {
                                strError = @"BYO Attribute " + (lIdx + 1) + @" was not included in the BYO question.";

                                if(analysisType == AnalysisType.AcbcChoiceFile)
                                {
                                    AcbcRespRecHelper job = new AcbcRespRecHelper();
                                    job.ExerciseName = Name;
                                    strError += "  Please remove '" + job.GetByoKey(lIdx) + "' from the export fields.";
                                }
                                else
                                {
                                    strError += "  Please uncheck this attribute under the Task Filter of the Analysis Settings.";
                                }
                                return false;
                            }
                        }
                        break;
                    case AcbcAttributeType.SummedPrice:
                        oClonedCCAtt = oAcbcExerciseAna.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a => a.AttributeListIndex == lIdx);

                        switch (analysisType)
                        {
                            case AnalysisType.AcbcCbcSummaryFile:
                            case AnalysisType.AcbcChoiceFile:
                            case AnalysisType.AcbcInteractionSearch:
                                // For the summary file, choice file and interaction search, a
                                // summed price attribute that is not Excluded must have price
                                // values.
                                if (oClonedCCAtt.Coding != AttributeCodingMethod.Excluded && oClonedCCAtt.Values.Count == 0)
                                {
                                    strError = "The Price Values have not been set for the Summed Pricing Attribute.  Please check your Analysis Settings.";
                                    return false;
                                }
                                break;
                        }

                        switch (analysisType)
                        {
                            case AnalysisType.AcbcMonotoneRegression:
                            case AnalysisType.AcbcInteractionSearch:
                                // Piecewise coding is rejected for the summed price attribute in
                                // monotone regression and interaction search.
                                if (oClonedCCAtt.Coding == AttributeCodingMethod.Piecewise)
                                {
                                    strError = "'Piecewise' is not a valid coding method for the Summed Pricing Attribute in " + (analysisType == AnalysisType.AcbcMonotoneRegression ? "Monotone Regression" : "ACBC Interaction Search") + ".  Please check your Analysis Settings.";
                                    return false;
                                }
                                break;
                        }
                        break;
                }
            }

            switch (analysisType)
            {
                case AnalysisType.AcbcCbcSummaryFile:
                case AnalysisType.AcbcChoiceFile:
                    // The flag turns true as soon as one attribute is not Excluded, so it staying
                    // false means every attribute is Excluded or there are none, which is rejected
                    // for the summary and choice files.
                    bool allExclude = false;
                    for (int i = 0; i < oAcbcExerciseAna.AnalysisAttributeListManager.AttributeList.Count; i++)
                    {
                        AcbcConstructedConjointAttribute analysisAttribute = oAcbcExerciseAna.AnalysisAttributeListManager.AttributeList[i];
                        if (analysisAttribute.Coding != AttributeCodingMethod.Excluded)
                        {
                            allExclude = true;
                            break;
                        }
                    }
                    if (!allExclude)
                    {
                        strError = "All attributes were marked as 'Excluded'.  Please check your ACBC Settings.";
                        return false;
                    }
                    break;
            }

            return true;
        }

        #endregion

        #region ExerciseBase

        public override int AttributeCount => AttributeListManager.Attributes.Count;

        /// <summary>
        /// Holds the attribute table built on first read of AttributeInfo; it is reused until the
        /// setter replaces it.
        /// </summary>
        private IAttributeTable _attributeTable;

        public override IAttributeTable AttributeInfo
        {
            get
            {
                if (_attributeTable == null)
                {
                    _attributeTable = this.ToAttributeModel(false);
                }
                return _attributeTable;
            }
            set { _attributeTable = value; }
        }

        /// <summary>
        /// Derived from the design: true exactly when there are screening tasks; the setter ignores
        /// the value.
        /// </summary>
        public override bool NoneParameter
        {
            get { return DesignParams.NumScreeners > 0; }
            set { }
        }

        public override bool IsAltSpecOrPartialProfileAttribute(int attributeIndex)
        {
            return AlternativeSpecificManager.ContainsConditionalAttribute(attributeIndex);
        }

        /// <summary>
        /// Passes the new project to the parts that hold their own project reference, so they do
        /// not keep using the old one.
        /// </summary>
        public override void UpdateProjectReference(ILighthouseProject lighthouseProject)
        {
            base.UpdateProjectReference(lighthouseProject);
            AttributeListManager.UpdateProjectReference(lighthouseProject);
            ExportSettingsAna.UpdateProjectReference(lighthouseProject);
        }

        #endregion

        #region IMessageEventManager Members

        /// <summary>
        /// The type name, so every instance of this class reports the same Id.
        /// </summary>
        public override string Id => GetType().Name;

        /// <summary>
        /// Each event first goes to TestDesignSettings, AttributeListManager, MustHaveSettings and
        /// MergedRowManager in that order, and the first failed response is returned without
        /// further handling. Events named "Can…" are queries that may be vetoed by returning a
        /// "canceled" response, while the matching past-tense events carry out the update:
        /// realigning alternative-specific rules, deleting analysis runs and simulations, or
        /// renaming questions.
        /// </summary>
        public override MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // Asks the user only when data has been collected for this exercise and returns true
            // at once otherwise; the actual deletion happens later, when the matching past-tense
            // event arrives.
            bool ShouldDeleteAnalysisRunsAndSimulations()
            {
                if (LighthouseProject.DataManager.HasDataForExercise(Name))
                {
                    var iQuestion = "Making this change may invalidate data already collected prior to the change.  If you are currently fielding your survey, we recommend that you NOT make this change.  If you must make this change, press the Help button for more instructions.  If you proceed with this change you will still need to update your survey files in the field (web-based, Offline Surveys, and/or paper-and-pencil).\n\n" +
                                    "Any existing analysis runs and simulations for this exercise will also be permanently deleted!\n\nWould you like to continue and make this change that will permanently delete any existing analysis runs and simulations and also may invalidate data already collected?";
                    return LighthouseApplicationSingleton.Instance.DialogService.Present(iQuestion, "Lighthouse Studio",
                               UserInteractionOption.YesNo, UserInteractionIcon.Question, null) == UserInteractionResult.Yes;
                }
                else
                {
                    return true;
                }
            }

            // Looks at whether the list is the attribute list or any level list, directly or as a
            // parent list, and combines both warnings into one yes/no question; answering No
            // cancels the deletion.
            MessageEventResponse QueryDeleteListItems(ListItemsCanDeleteEvent listItemsCanDeleteEvent)
            {
                bool bListManagerIsAttList = false;
                bool bListManagerIsLevelList = false;

                if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsCanDeleteEvent.ListName, AttributeListManager.AttributeListName))
                {
                    bListManagerIsAttList = true;
                }

                for (int i = 0; i < AttributeListManager.Attributes.Count; i++)
                {
                    if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsCanDeleteEvent.ListName, AttributeListManager.Attributes[i].LevelListName))
                    {
                        bListManagerIsLevelList = true;
                    }
                }

                if (bListManagerIsAttList || bListManagerIsLevelList)
                {
                    string strMessage = @"The ACBC exercise '" + Name + @"' is using the list '" + listItemsCanDeleteEvent.ListName + @"'.";

                    if (bListManagerIsAttList)
                    {
                        strMessage += @" The related attribute settings will be deleted.";
                    }

                    if (bListManagerIsLevelList)
                    {
                        strMessage += @" The related level settings will be deleted.";
                    }

                    strMessage += @" Are you sure you want to delete the specified list members?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(strMessage, "Lighthouse Studio",
                    UserInteractionOption.YesNo, UserInteractionIcon.Question, null) == UserInteractionResult.No)
                        return new MessageEventResponse("canceled", this);
                }
                return new MessageEventResponse();
            }

            // Asks once if any list being deleted is the attribute list, then once for every pair
            // of deleted list and attribute whose level list it is, so a list shared by three
            // attributes asks three times; any No cancels.
            MessageEventResponse QueryDeleteLists(ListsCanDeleteEvent listsCanDeleteEvent)
            {
                if (listsCanDeleteEvent.Items.Any(id => LighthouseProject.ListManager.IsListOrIsParentList(id, AttributeListManager.AttributeListName)))
                {
                    string strMessage = @"The ACBC exercise '" + Name + @"' is using the list '" + AttributeListManager.AttributeListName + @"' as the List of Attributes. The related attribute and level settings will also be deleted. " +
                                        @"Are you sure you want to delete the specified lists?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(strMessage, "Lighthouse Studio", UserInteractionOption.YesNo,
                        UserInteractionIcon.Stop, null) == UserInteractionResult.No)
                        return new MessageEventResponse("canceled", this);
                }

                foreach (var id in listsCanDeleteEvent.Items)
                {
                    for (int i = 0; i < AttributeListManager.Attributes.Count; i++)
                    {
                        if (LighthouseProject.ListManager.IsListOrIsParentList(id, AttributeListManager.Attributes[i].LevelListName))
                        {
                            string strMessage = @"The ACBC exercise '" + Name + @"' is using the list '" + id + @"' as a List of Levels. The related level settings will also be deleted. " +
                                                @"Are you sure you want to delete the specified lists?";
                            if (LighthouseApplicationSingleton.Instance.DialogService.Present(strMessage, "Lighthouse Studio", UserInteractionOption.YesNo,
                                UserInteractionIcon.Question, null) == UserInteractionResult.No)
                                return new MessageEventResponse("canceled", this);
                        }
                    }
                }

                return new MessageEventResponse();
            }

            // Blocks on the two asynchronous deletes, runs first and simulations second, so the
            // handler does not return before both finish.
            void DeleteAnalysisRunsAndSimulations()
            {
                LighthouseProject.DataManager.DeleteRunsForExercise(Name).GetAwaiter().GetResult();
                LighthouseProject.DataManager.DeleteSimulations(Name).GetAwaiter().GetResult();
            }

            // Keeps alternative-specific rules pointing at the right items after an insert: new
            // attribute list items shift the later attribute indexes down, and new items in a
            // level list insert new levels for every attribute using that list.
            void HandleAddListItems(ListItemsAddedEvent listItemsAddedEvent)
            {
                if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsAddedEvent.ListName, AttributeListManager.AttributeListName))
                {
                    AlternativeSpecificManager.ShiftAttributesDown(listItemsAddedEvent.InsertIndex, listItemsAddedEvent.InsertCount);
                }
                for (int i = 0; i < AttributeListManager.Attributes.Count; i++)
                {
                    if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsAddedEvent.ListName, AttributeListManager.Attributes[i].LevelListName))
                    {
                        AlternativeSpecificManager.InsertNewLevels(i, listItemsAddedEvent.InsertIndex, listItemsAddedEvent.InsertCount);
                    }
                }
            }

            // Removals are given in descending index order so removing a higher index never shifts
            // a lower one still waiting. Example: deleting items 1 and 3 removes 3 first, so 1
            // still names the same item.
            void HandleDeleteListItems(ListItemsDeletedEvent listItemsDeletedEvent)
            {
                if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsDeletedEvent.ListName, AttributeListManager.AttributeListName))
                {
                    AlternativeSpecificManager.RemoveAttributes(listItemsDeletedEvent.Items.OrderByDescending(x => x), true);
                }
                for (int levelListIdx = 0; levelListIdx < AttributeListManager.Attributes.Count; levelListIdx++)
                {
                    if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsDeletedEvent.ListName, AttributeListManager.Attributes[levelListIdx].LevelListName))
                    {
                        AlternativeSpecificManager.RemoveLevels(levelListIdx, listItemsDeletedEvent.Items.OrderByDescending(x => x));
                    }
                }
            }

            // Moving up uses ascending order so a block of items moves as one. Example: items 2
            // and 3 moving up swap 2 with 1, then 3 with 2. Moving down uses descending order for
            // the same reason.
            void HandleMoveListItemsUp(ListItemsMovedEvent listItemsMovedEvent)
            {
                if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsMovedEvent.ListName, AttributeListManager.AttributeListName))
                {
                    AlternativeSpecificManager.SwapAttributesUpOne(listItemsMovedEvent.Items.OrderBy(x => x));
                }
                for (int levelListIdx = 0; levelListIdx < AttributeListManager.Attributes.Count; levelListIdx++)
                {
                    if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsMovedEvent.ListName, AttributeListManager.Attributes[levelListIdx].LevelListName))
                    {
                        AlternativeSpecificManager.SwapLevelsUpOne(levelListIdx, listItemsMovedEvent.Items.OrderBy(x => x));
                    }
                }
            }

            void HandleMoveListItemsDown(ListItemsMovedEvent listItemsMovedEvent)
            {
                if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsMovedEvent.ListName, AttributeListManager.AttributeListName))
                {
                    AlternativeSpecificManager.SwapAttributesDownOne(listItemsMovedEvent.Items.OrderByDescending(x => x));
                }
                for (int levelListIdx = 0; levelListIdx < AttributeListManager.Attributes.Count; levelListIdx++)
                {
                    if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsMovedEvent.ListName, AttributeListManager.Attributes[levelListIdx].LevelListName))
                    {
                        AlternativeSpecificManager.SwapLevelsDownOne(levelListIdx, listItemsMovedEvent.Items.OrderByDescending(x => x));
                    }
                }
            }

            // When the attribute list no longer resolves all rules are cleared; otherwise
            // attributes are walked from the last to the first and the rules of those whose level
            // list has vanished are removed, so each removal cannot shift an index still to be
            // checked.
            void HandleDeleteLists()
            {
                if (LighthouseProject.ListManager.GetParentListByNameOrDefault(AttributeListManager.AttributeListName) == null)
                {
                    AlternativeSpecificManager.Rules.AttributeRules.Clear();
                    return;
                }

                for (int i = AttributeCount - 1; i >= 0; --i)
                {
                    var levelListName = AttributeListManager.Attributes[i].LevelListName;
                    if (LighthouseProject.ListManager.GetParentListByNameOrDefault(levelListName) == null)
                    {
                        AlternativeSpecificManager.RemoveAttributes(new List<int>() { i }, false);
                    }
                }
            }

            void HandleParentListChanged(ParentListChangedEvent parentListChangedEvent)
            {
                // The old level list names are taken before any change so each attribute is
                // matched against the name it had when the event arrived.
                string[] oldLevelListNames = AttributeListManager.Attributes.Select(re => re.LevelListName).ToArray();
                PredefinedList newParentList = (PredefinedList)LighthouseProject.ListManager.FirstOrDefault(x => x.Name == parentListChangedEvent.NewParentListName);
                // An attribute list left without a parent has no attributes to hold rules, so
                // every attribute rule is cleared and nothing else is done.
                if (newParentList == null && String.Compare(parentListChangedEvent.ListName, AttributeListManager.AttributeListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    AlternativeSpecificManager.Rules.AttributeRules.Clear();
                    return;
                }
                for (int lIdx = 0; lIdx < oldLevelListNames.Length; lIdx++)
                {
                    if (newParentList != null && (String.Compare(parentListChangedEvent.ListName, oldLevelListNames[lIdx], StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        // An attribute whose level list got a new parent has its level count reset
                        // to that parent's item count; names are compared without regard to case.
                        AlternativeSpecificManager.SetLevelCount(lIdx, newParentList.Count);
                    }
                }

                if (String.Compare(parentListChangedEvent.ListName, AttributeListManager.AttributeListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // When the attribute list itself changed parent, rules for attributes at or
                    // past the new item count are dropped. Example: a new parent with 4 items
                    // drops rules for attribute indexes 4 and up.
                    AlternativeSpecificManager.RemoveAttributeAndGreater(newParentList.Count);
                }
            }

            // Collects every ACBC-type question whose name starts, ignoring case, with this
            // exercise's prefix for its type, and requests their deletion in one broadcast, along
            // with pages left empty.
            void RemoveAllQuestions()
            {
                var questions = new List<(string name, QuestionType type)>();

                foreach (var question in LighthouseProject.QuestionManager)
                {
                    if (question.QuestionType.IsAcbc())
                    {
                        var questionPrefix = question.QuestionType.GetQuestionPrefix(Name);

                        if (question.Name.StartsWith(questionPrefix, StringComparison.OrdinalIgnoreCase))
                        {
                            questions.Add((question.Name, question.QuestionType));
                        }
                    }
                }

                LighthouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent
                {
                    Questions = questions,
                    RemoveEmptyPages = true
                });
            }

            // The dependency dictionary is created when missing so the child handlers can always
            // read these two keys; existing values under the keys are overwritten.
            if (dependencies == null)
            {
                dependencies = new Dictionary<string, object>();
            }

            dependencies["AcbcAttributeListManager"] = AttributeListManager;
            dependencies["AcbcExercise"] = this;

            var testDesignResponse = TestDesignSettings.ProcessMessage(messageEvent, dependencies);
            if (!testDesignResponse.Success)
            {
                return testDesignResponse;
            }

            var attributeListResponse = AttributeListManager.ProcessMessage(messageEvent, dependencies);
            if (!attributeListResponse.Success)
            {
                return attributeListResponse;
            }

            var musthaveSettingsResponse = MustHaveSettings.ProcessMessage(messageEvent, dependencies);
            if (!musthaveSettingsResponse.Success)
            {
                return musthaveSettingsResponse;
            }

            var mergedRowResponse = MergedRowManager.ProcessMessage(messageEvent, dependencies);
            if (!mergedRowResponse.Success)
            {
                return mergedRowResponse;
            }

            switch (messageEvent)
            {
                case ExerciseCanDeleteEvent exerciseCanDeleteEvent:
                    // Acts only when the event targets this very exercise by type and id, and asks
                    // twice: first about collected data, then about deleting the whole exercise;
                    // either No cancels.
                    if (ExerciseType == exerciseCanDeleteEvent.ExerciseType &&
                        ExerciseId == exerciseCanDeleteEvent.ExerciseId)
                    {
                        if (!ShouldDeleteAnalysisRunsAndSimulations())
                        {
                            return new MessageEventResponse("canceled", this);
                        }

                        string iQuestion = "ACBC questions should be removed by editing the exercise settings. If you delete one question in an ACBC exercise you must delete the entire exercise. Are you sure you want to continue and delete the exercise '" + @"" + Name + @"" + "'?";
                        if (LighthouseApplicationSingleton.Instance.DialogService.Present(iQuestion, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question, null) == UserInteractionResult.No)
                        {
                            return new MessageEventResponse("canceled", this);
                        }
                    }
                    break;
                case ExerciseDeletionRequestedEvent exerciseDeletionRequestedEvent:
                    if (ExerciseType == exerciseDeletionRequestedEvent.ExerciseType &&
                        ExerciseId == exerciseDeletionRequestedEvent.ExerciseId)
                    {
                        // Removes analysis runs and simulations before the questions, for the
                        // exercise named by the event.
                        DeleteAnalysisRunsAndSimulations();
                        RemoveAllQuestions();
                    }
                    break;
                // This query, like the add, move and parent-change queries below, prompts whenever
                // data exists for the exercise, without checking which list the event concerns.
                case ListItemIsExclusiveCanChangeEvent _:
                    if (!ShouldDeleteAnalysisRunsAndSimulations())
                    {
                        return new MessageEventResponse("canceled", this);
                    }
                    break;
                case ListItemIsExclusiveChangedEvent listItemIsExclusiveChangedEvent:
                    // Runs and simulations are deleted only when AttributeListManager reports the
                    // changed list as parent of a constructed level list.
                    if (AttributeListManager.IsListParentOfConstructedLevelList(listItemIsExclusiveChangedEvent.ListName))
                    {
                        DeleteAnalysisRunsAndSimulations();
                    }
                    break;
                case ListItemsCanAddEvent _:
                    if (!ShouldDeleteAnalysisRunsAndSimulations())
                    {
                        return new MessageEventResponse("canceled", this);
                    }
                    break;
                case ListItemsAddedEvent listItemsAddedEvent:
                    if (AttributeListManager.IsListParentOfConstructedLevelList(listItemsAddedEvent.ListName))
                    {
                        DeleteAnalysisRunsAndSimulations();
                    }
                    // Rule realignment runs after the optional deletion of runs and for every
                    // added-items event.
                    HandleAddListItems(listItemsAddedEvent);
                    break;
                case ListItemsCanDeleteEvent listItemsCanDeleteEvent:
                    {
                        // The list-specific question comes first; only if it is accepted is the
                        // collected-data question asked.
                        var deleteResponse = QueryDeleteListItems(listItemsCanDeleteEvent);
                        if (!deleteResponse.Success)
                        {
                            return deleteResponse;
                        }

                        if (!ShouldDeleteAnalysisRunsAndSimulations())
                        {
                            return new MessageEventResponse("canceled", this);
                        }

                        break;
                    }
                case ListItemsDeletedEvent listItemsDeletedEvent:
                    if (AttributeListManager.IsListParentOfConstructedLevelList(listItemsDeletedEvent.ListName))
                    {
                        DeleteAnalysisRunsAndSimulations();
                    }
                    HandleDeleteListItems(listItemsDeletedEvent);
                    break;
                case ListItemsCanMoveEvent _:
                    if (!ShouldDeleteAnalysisRunsAndSimulations())
                    {
                        return new MessageEventResponse("canceled", this);
                    }
                    break;
                case ListItemsMovedEvent listItemsMovedEvent:
                    if (AttributeListManager.IsListParentOfConstructedLevelList(listItemsMovedEvent.ListName))
                    {
                        DeleteAnalysisRunsAndSimulations();
                    }
                    if (listItemsMovedEvent.Direction == MoveDirection.Up)
                    {
                        HandleMoveListItemsUp(listItemsMovedEvent);
                    }
                    else if (listItemsMovedEvent.Direction == MoveDirection.Down)
                    {
                        HandleMoveListItemsDown(listItemsMovedEvent);
                    }
                    break;
                case ListsCanDeleteEvent listsCanDeleteEvent:
                    {
                        var deleteResponse = QueryDeleteLists(listsCanDeleteEvent);
                        if (!deleteResponse.Success)
                        {
                            return deleteResponse;
                        }

                        if (!ShouldDeleteAnalysisRunsAndSimulations())
                        {
                            return new MessageEventResponse("canceled", this);
                        }

                        break;
                    }
                case ListsDeletedEvent listsDeletedEvent:
                    if (listsDeletedEvent.Items.Any(x => AttributeListManager.IsListParentOfConstructedLevelList(x)))
                    {
                        DeleteAnalysisRunsAndSimulations();
                    }
                    HandleDeleteLists();
                    break;
                case ParentListCanChangeEvent _:
                    if (!ShouldDeleteAnalysisRunsAndSimulations())
                    {
                        return new MessageEventResponse("canceled", this);
                    }
                    break;
                case ParentListChangedEvent parentListChangedEvent:
                    // A parent list change always deletes runs and simulations, whichever list
                    // changed, before rules are realigned.
                    DeleteAnalysisRunsAndSimulations();
                    HandleParentListChanged(parentListChangedEvent);
                    break;

                case QuestionRenamedEvent questionRenamedEvent:
                    // The exercise follows a rename of the question that carries its name, then
                    // renames every question starting with the old name and an underscore through
                    // further broadcasts. Example: renaming "Cars" to "Autos" turns "Cars_X" into
                    // "Autos_X". The first failed broadcast ends the handler with its response.
                    if (Name == questionRenamedEvent.OldName)
                    {
                        Name = questionRenamedEvent.NewName;

                        var qMgr = LighthouseProject.QuestionManager;
                        string oldStartsWith = questionRenamedEvent.OldName + "_";
                        for (int i = 0; i < qMgr.Count; i++)
                        {
                            if (qMgr[i].Name.StartsWith(oldStartsWith, StringComparison.OrdinalIgnoreCase))
                            {
                                QuestionRenamedEvent e = new QuestionRenamedEvent();
                                e.OldName = qMgr[i].Name;
                                e.NewName = questionRenamedEvent.NewName + "_" + qMgr[i].Name.Substring(oldStartsWith.Length);
                                var brExResponse = LighthouseProject.BroadcastMessage(e);
                                if (!brExResponse.Success)
                                {
                                    return brExResponse;
                                }
                            }
                        }
                    }
                    break;
            }

            return new MessageEventResponse();
        }

        /// <summary>
        /// Expects a dependency dictionary holding an IQuestionManager under "QuestionManager" and
        /// throws otherwise. All six settings objects have their error text cleared, but only those
        /// whose question type has no question in the list are asked to prepare.
        /// </summary>
        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            if (dependencies == null)
                throw new ArgumentNullException("dependencies");

            object oQMgr = null;
            if (!dependencies.TryGetValue("QuestionManager", out oQMgr))
                throw new Exception("The depencnecies are missing the question manager.");

            IQuestionManager qMgr = (IQuestionManager)oQMgr;

            ByoSettings.ErrorText = "";
            ScreenerSettings.ErrorText = "";
            MustHaveSettings.ErrorText = "";
            UnacceptableSettings.ErrorText = "";
            TournamentSettings.ErrorText = "";
            CalibrationSettings.ErrorText = "";

            if (qMgr.GetFirstIdxWithPrefix(QuestionType.AcbcByo.GetQuestionPrefix(Name)) < 0)
                ByoSettings.PrepareForPreview(dependencies);
            if (qMgr.GetFirstIdxWithPrefix(QuestionType.AcbcScreening.GetQuestionPrefix(Name)) < 0)
                ScreenerSettings.PrepareForPreview(dependencies);
            if (qMgr.GetFirstIdxWithPrefix(QuestionType.AcbcMustHave.GetQuestionPrefix(Name)) < 0)
                MustHaveSettings.PrepareForPreview(dependencies);
            if (qMgr.GetFirstIdxWithPrefix(QuestionType.AcbcUnacceptable.GetQuestionPrefix(Name)) < 0)
                UnacceptableSettings.PrepareForPreview(dependencies);
            if (qMgr.GetFirstIdxWithPrefix(QuestionType.AcbcChoice.GetQuestionPrefix(Name)) < 0)
                TournamentSettings.PrepareForPreview(dependencies);
            if (qMgr.GetFirstIdxWithPrefix(QuestionType.AcbcCalibration.GetQuestionPrefix(Name)) < 0)
                CalibrationSettings.PrepareForPreview(dependencies);
        }
        #endregion

        #region ICloneable<AcbcExercise> Members

        /// <summary>
        /// Builds a new exercise on the same project and replaces its default parts with clones of
        /// this one's; QstOffset stays 0 and the cached attribute table is not carried over.
        /// </summary>
        public AcbcExercise Clone() => new AcbcExercise(LighthouseProject)
        {
            Name = Name,
            ExerciseLabel = ExerciseLabel,
            ExerciseId = ExerciseId,
            AttributeListManager = AttributeListManager.Clone(),
            AlternativeSpecificManager = AlternativeSpecificManager.Clone(),
            DesignParams = DesignParams.Clone(),
            AltColor1 = AltColor1,
            AltColor2 = AltColor2,
            ShowAttLabels = ShowAttLabels,
            ByoSettings = ByoSettings.Clone(),
            ScreenerSettings = ScreenerSettings.Clone(),
            MustHaveSettings = MustHaveSettings.Clone(),
            UnacceptableSettings = UnacceptableSettings.Clone(),
            TournamentSettings = TournamentSettings.Clone(),
            CalibrationSettings = CalibrationSettings.Clone(),
            TestDesignSettings = TestDesignSettings.Clone(),
            ExercisePS = ExercisePS.Clone(),
            AttributesLevelsPS = AttributesLevelsPS.Clone(),
            PricingPS = PricingPS.Clone(),
            ProhibitionsPS = ProhibitionsPS.Clone(),
            DesignSettingsPS = DesignSettingsPS.Clone(),
            MergedRowManager = MergedRowManager.Clone(),
            AltSpecDesignsPS = AltSpecDesignsPS.Clone(),
            MergedRowPS = MergedRowPS.Clone(),
            ExportSettingsAna = ExportSettingsAna.Clone()
        };

        #endregion

        #region ICloneable Members

        object ICloneable.Clone() => Clone();

        #endregion

        #region IPrintSurvey Members

        /// <summary>
        /// Yields one node, and only for the text method: the exercise node with six fixed child
        /// sections followed by the conditional relationship nodes. SetTreeViewNodes reads children
        /// back in exactly this order, so both must change together.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            if (enumMethod == PrintSurveyMethod.Text)
            {
                CheckTreeViewNode oNode = ExercisePS.GetCheckTreeViewNode();
                oNode.Name = Name;

                CheckTreeViewNode oChildNode = AttributesLevelsPS.GetCheckTreeViewNode();
                oChildNode.Name = "Attributes and Levels";
                oNode.Children.Add(oChildNode);

                oChildNode = PricingPS.GetCheckTreeViewNode();
                oChildNode.Name = "Pricing";
                oNode.Children.Add(oChildNode);

                oChildNode = ProhibitionsPS.GetCheckTreeViewNode();
                oChildNode.Name = "Prohibitions";
                oNode.Children.Add(oChildNode);

                oChildNode = AltSpecDesignsPS.GetCheckTreeViewNode();
                oChildNode.Name = "Alternative Specific Designs";
                oNode.Children.Add(oChildNode);

                oChildNode = DesignSettingsPS.GetCheckTreeViewNode();
                oChildNode.Name = "Design Settings";
                oNode.Children.Add(oChildNode);

                oChildNode = MergedRowPS.GetCheckTreeViewNode();
                oChildNode.Name = "Merged Rows";
                oNode.Children.Add(oChildNode);

                IPrintSurvey oPrintSurvey = AttributeListManager.CondRelManager;
                oNode.Children.AddRange(oPrintSurvey.GetTreeViewNodes(enumMethod));

                yield return oNode;
            }
        }

        /// <summary>
        /// Reads the nodes destructively, removing the root from the caller's list and each child
        /// as it is used, so whatever children are left over belong to the conditional
        /// relationships. Returns true if any PrintSettings reported a change.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool changed = false;
            if (enumMethod == PrintSurveyMethod.Text)
            {
                CheckTreeViewNode oRootNode = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);
                if (ExercisePS.SetCheckTreeViewNode(oRootNode))
                {
                    changed = true;
                }

                CheckTreeViewNode oNode = oRootNode.Children[0];
                oRootNode.Children.RemoveAt(0);
                if (AttributesLevelsPS.SetCheckTreeViewNode(oNode))
                {
                    changed = true;
                }

                oNode = oRootNode.Children[0];
                oRootNode.Children.RemoveAt(0);
                if (PricingPS.SetCheckTreeViewNode(oNode))
                {
                    changed = true;
                }

                oNode = oRootNode.Children[0];
                oRootNode.Children.RemoveAt(0);
                if (ProhibitionsPS.SetCheckTreeViewNode(oNode))
                {
                    changed = true;
                }

                oNode = oRootNode.Children[0];
                oRootNode.Children.RemoveAt(0);
                if (AltSpecDesignsPS.SetCheckTreeViewNode(oNode))
                {
                    changed = true;
                }

                oNode = oRootNode.Children[0];
                oRootNode.Children.RemoveAt(0);
                if (DesignSettingsPS.SetCheckTreeViewNode(oNode))
                {
                    changed = true;
                }

                oNode = oRootNode.Children[0];
                oRootNode.Children.RemoveAt(0);
                if (MergedRowPS.SetCheckTreeViewNode(oNode))
                {
                    changed = true;
                }

                if (((IPrintSurvey)AttributeListManager.CondRelManager).SetTreeViewNodes(oRootNode.Children, enumMethod))
                {
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// The whole exercise is skipped unless ExercisePS is checked or bForce is set; each
        /// section still needs its own check, and bForce only reaches the nested pricing,
        /// prohibition and conditional relationship printers. Keys added to dictSettings for nested
        /// calls are removed again afterwards; Hashtable.Add throws if such a key is already
        /// present.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            if (!ExercisePS.Checked && !bForce)
                return;

            oFile.Header2(Name + " Exercise");
            if (AttributesLevelsPS.Checked)
            {
                IQList oAttributeList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == AttributeListManager.AttributeListName);
                oFile.Header3("Attributes and Levels");
                oFile.Label1("Attribute List");
                if (oAttributeList == null)
                {
                    oFile.ErrorText("Undefined");
                    oFile.WriteLine("");
                }
                else
                {
                    IPrintSurvey oPrintSurvey = (IPrintSurvey)oAttributeList;
                    // The list-question-view key is present only while the nested list prints
                    // itself.
                    dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
                    oPrintSurvey.PrintToFile(oFile, dependencies, true, ref dictSettings);
                    dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);

                    PredefinedList oPList = LighthouseProject.ListManager.GetParentListByNameOrDefault(oAttributeList.Name);
                    if (oPList == null)
                    {
                        oFile.ErrorText("Undefined");
                        oFile.WriteLine("");
                    }
                    else
                    {
                        int count = oPList.Count;

                        // Attributes are walked by the parent list's item count and read from
                        // AttributeListManager.Attributes at the same index.
                        for (int i = 0; i < count; i++)
                        {
                            IAcbcAttribute oAcbcAttribute = AttributeListManager.Attributes[i];
                            switch (oAcbcAttribute.AttributeType)
                            {
                                case AcbcAttributeType.Normal:
                                    AcbcAttribute oAcbcAtt = (AcbcAttribute)oAcbcAttribute;

                                    oFile.WriteLine("");
                                    oFile.ShortSeparator();
                                    oFile.Label2(@"Attribute " + (i + 1));
                                    oFile.WriteLine("");
                                    oFile.TabbedText(oPList[i].GetInternalLabelOrDisplayText());

                                    oAttributeList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == oAcbcAtt.LevelListName);
                                    oFile.Label1("Level List");

                                    if (oAttributeList == null)
                                    {
                                        oFile.ErrorText("Undefined");
                                        oFile.WriteLine("");
                                    }
                                    else
                                    {
                                        IPrintSurvey oLevelPrintSurvey = (IPrintSurvey)oAttributeList;
                                        dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
                                        oLevelPrintSurvey.PrintToFile(oFile, dependencies, true, ref dictSettings);
                                        dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
                                    }

                                    // A sequence order line is printed only for the two
                                    // directional orders; any other value prints nothing.
                                    switch (oAcbcAtt.SequenceOrder)
                                    {
                                        case AcbcPurchaseIntentOrder.HIGH_TO_LOW:
                                        case AcbcPurchaseIntentOrder.LOW_TO_HIGH:
                                            oFile.WriteLine("");
                                            oFile.Label2("Sequence Order");
                                            switch (oAcbcAtt.SequenceOrder)
                                            {
                                                case AcbcPurchaseIntentOrder.LOW_TO_HIGH:
                                                    oFile.WriteLine("Low to High");
                                                    break;
                                                case AcbcPurchaseIntentOrder.HIGH_TO_LOW:
                                                    oFile.WriteLine("High to Low");
                                                    break;
                                            }
                                            break;
                                    }

                                    // The same applies to preference order: only best-to-worst and
                                    // worst-to-best are printed.
                                    switch (oAcbcAtt.PreferenceOrder)
                                    {
                                        case AttributeRankOrder.BestToWorst:
                                        case AttributeRankOrder.WorstToBest:
                            
                                            oFile.Label2("Preference Order");
                                            switch (oAcbcAtt.PreferenceOrder)
                                            {
                                                case AttributeRankOrder.BestToWorst:
                                                    oFile.WriteLine("Best to Worst");
                                                    break;
                                                case AttributeRankOrder.WorstToBest:
                                                    oFile.WriteLine("Worst to Best");
                                                    break;
                                            }                                            
                                            break;
                                    }

                                    // Inclusion in BYO is printed only when it is off.
                                    if (!oAcbcAtt.IncludeInByo)
                                    {
                                        oFile.Label2("Include in BYO");
                                        oFile.WriteLine("No");
                                    }
                                    break;
                                case AcbcAttributeType.SummedPrice:
                                    oFile.WriteLine("");
                                    oFile.ShortSeparator();
                                    oFile.Label2(@"Attribute " + (i + 1));
                                    oFile.WriteLine("");
                                    oFile.TabbedText(oPList[i].GetInternalLabelOrDisplayText());
                                    oFile.WriteLine("");
                                    oFile.WriteLine("<Summed Pricing Attribute>");
                                    break;
                            }
                        }
                    }
                }
            }
            if (PricingPS.Checked)
            {
                IQList oAttributeList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == AttributeListManager.AttributeListName);
                oFile.Header3("Pricing");
                if (AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice))
                {
                    // Base price and the rounding addend are left out when empty or exactly "0".
                    if ((AttributeListManager.SummedPricing.BasePrice != "") && (AttributeListManager.SummedPricing.BasePrice != "0"))
                    {
                        oFile.Label2("Base Price");
                        oFile.WriteLine(AttributeListManager.SummedPricing.BasePrice);
                    }
                    oFile.Label2("Vary Prices from");
                    oFile.WriteLine(AttributeListManager.SummedPricing.PriceVariationAbove + @"% above to " + AttributeListManager.SummedPricing.PriceVariationBelow + @"% below");
                    oFile.Label2("Round to Nearest");
                    oFile.WriteLine(AttributeListManager.SummedPricing.PriceRounding);
                    if ((AttributeListManager.SummedPricing.AddToRounded != "") && (AttributeListManager.SummedPricing.AddToRounded != "0"))
                    {
                        oFile.Label2("Add to Rounded Price");
                        oFile.WriteLine(AttributeListManager.SummedPricing.AddToRounded);
                    }
                    oFile.Label2("Currency Symbol");
                    oFile.WriteLine(AttributeListManager.SummedPricing.CurrencySymbol);
                    oFile.Label2("Thousands Separator");
                    oFile.WriteLine(AttributeListManager.SummedPricing.ThousandsSeparator);
                    if (AttributeListManager.SummedPricing.ShowDecimals)
                    {
                        oFile.Label2("Decimal Separator");
                        oFile.WriteLine(AttributeListManager.SummedPricing.DecimalSeparator);
                    }
                    if (AttributeListManager.SummedPricing.UsePriceInUnacceptables)
                    {
                        oFile.Label2("Use Price in Unacceptables");
                        oFile.WriteLine("Yes");

                        oFile.Label2("Begin on Unacceptable #");
                        oFile.WriteLine(AttributeListManager.SummedPricing.PriceUnacceptableBegin.ToString());

                        oFile.Label2("Unacceptables Price Label");
                        oFile.WriteLine(AttributeListManager.SummedPricing.PriceUnacceptableLabel);
                    }
                    if (oAttributeList == null)
                    {
                        oFile.ErrorText("Undefined");
                        oFile.WriteLine("");
                    }
                    else
                    {
                        PredefinedList oPList = LighthouseProject.ListManager.GetParentListByNameOrDefault(oAttributeList.Name);
                        if (oPList == null)
                        {
                            oFile.ErrorText("Undefined");
                            oFile.WriteLine("");
                        }
                        else
                        {
                            int count = oPList.Count;

                            for (int i = 0; i < count; i++)
                            {
                                IAcbcAttribute oAcbcAttribute = AttributeListManager.Attributes[i];
                                if (oAcbcAttribute.AttributeType == AcbcAttributeType.Normal)
                                {
                                    AcbcAttribute oAcbcAtt = (AcbcAttribute)oAcbcAttribute;

                                    // Only Normal attributes with at least one non-zero level
                                    // price are listed; this section labels them with DisplayText,
                                    // while the others use the internal label when present.
                                    if (oAcbcAtt.HasNonZeroLevelPrices())
                                    {
                                        oFile.WriteLine("");
                                        oFile.ShortSeparator();
                                        oFile.Label2(@"Attribute " + (i + 1));
                                        oFile.WriteLine("");
                                        oFile.TabbedText(oPList[i].DisplayText);

                                        List<string> lstPrices = new List<string>();
                                        int lCount = oAcbcAtt.LevelPrices.Count;
                                        for (int e = 0; e < lCount; e++)
                                        {
                                            lstPrices.Add(oAcbcAtt.LevelPrices[e]);
                                        }
                                        oFile.NumberedList(lstPrices);
                                    }
                                }
                            }
                        }
                    }
                    AttributeListManager.PriceAdjustments.PrintToFile(oFile, dictSettings, bForce);
                }
                else
                {
                    oFile.WriteLine("NOTE: No \"Summed Pricing\" Attribute defined");
                }
            }
            if (ProhibitionsPS.Checked)
            {
                // Header level 3 is passed in so the prohibitions print as a subsection of this
                // exercise.
                dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE, 3);
                AttributeListManager.Prohibitions.PrintToFile(oFile, dictSettings, bForce);
                dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE);
            }

            if (AltSpecDesignsPS.Checked)
            {
                oFile.Header3("Alternative Specific Designs");
                IQList oAttributeList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == AttributeListManager.AttributeListName);
                PredefinedList attributeList = LighthouseProject.ListManager.GetParentListByNameOrDefault(oAttributeList.Name);
                // For each Normal attribute with an alternative-specific rule, one line per level
                // rule names the attributes that level shows with, using "attribute" or
                // "attributes" by count.
                for (int i = 0; i < AttributeListManager.Attributes.Count; ++i)
                {
                    IAcbcAttribute attr = AttributeListManager.Attributes[i];
                    AttributeRuleModel model;
                    if (attr is AcbcAttribute && AlternativeSpecificManager.TryGetAttributeRule(i, out model))
                    {
                        var levelListAsPreDefinedList = LighthouseProject.ListManager.GetParentListByNameOrDefault(attr.LevelListName);
                        if (levelListAsPreDefinedList != null)
                        {
                            oFile.WriteLine();
                            oFile.Label2("Attribute '" + attributeList[i].GetInternalLabelOrDisplayText() + "'");
                            oFile.WriteLine();
                            for (int j = 0; j < model.LevelRules.Count; j++)
                            {
                                var levelRule = model.LevelRules[j];
                                oFile.WriteLine($"\tLevel {j + 1} ({levelListAsPreDefinedList[j].GetInternalLabelOrDisplayText()}) only shows with the following attribute{ (levelRule.ConditionalAttributeIds.Count() == 1 ? "" : "s")}: { string.Join(", ", levelRule.ConditionalAttributeIds.Select(idx => attributeList[idx].GetInternalLabelOrDisplayText()))}");
                            }
                        }
                    }
                }
            }
            if (DesignSettingsPS.Checked)
            {
                oFile.Header3("Design");
                oFile.Label2("Number of Screening Tasks");
                oFile.WriteLine(DesignParams.NumScreeners.ToString());
                oFile.Label2("Number of Concepts per Screening Task");
                oFile.WriteLine(DesignParams.NumConceptsPerScreeningTask.ToString());
                oFile.Label2("Minimum Attributes to Vary from BYO Selections");
                oFile.WriteLine(DesignParams.MinAttsToVary.ToString());
                oFile.Label2("Maximum Attributes to Vary from BYO Selections");
                oFile.WriteLine(DesignParams.MaxAttsToVary.ToString());
                oFile.Label2("BYO-Product Modification Strategy");
                if (DesignParams.AcbcDesignMethod == AcbcDesignMethod.AttributeBalance)
                {
                    oFile.WriteLine("Attribute Balance");
                }
                else if (DesignParams.AcbcDesignMethod == AcbcDesignMethod.Mixed)
                {
                    oFile.WriteLine("Mixed Approach");
                }
                oFile.Label2("Number of Must Haves");
                oFile.WriteLine(DesignParams.NumMustHaves.ToString());
                oFile.Label2("Number of Unacceptables");
                oFile.WriteLine(DesignParams.NumUnacceptables.ToString());
                oFile.Label2("Maximum Number of Product Concepts Brought into Choice Tournament");
                oFile.WriteLine((DesignParams.MaxProdsIntoChoiceSets).ToString());
                oFile.Label2("Number of Concepts per Choice Task");
                oFile.WriteLine(DesignParams.NumConceptsPerChoiceTask.ToString());
                oFile.Label2("Number of Calibration Concepts");
                oFile.WriteLine(DesignParams.NumCalibs.ToString());
                oFile.Label2("Avoid Dominated Concepts");
                oFile.WriteLine(DesignParams.AvoidDominatedConcepts ? "Yes" : "No");
                oFile.Label2("Include BYO Concept in Tournament");
                oFile.WriteLine(DesignParams.IncludeBYOInTournament ? "Yes" : "No");
            }
            // The conditional relationship section is always handed over, whatever checks are set
            // here, along with header level 3, an attribute manager and the attribute list manager
            // it reads.
            dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE, 3);
            dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, AttributeListManager.CreateAttributeManager(true));
            dictSettings.Add("ACBCAttributeListManager", AttributeListManager);
            ((IPrintSurvey)AttributeListManager.CondRelManager).PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            dictSettings.Remove("ACBCAttributeListManager");
            dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
            dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE);
            // Merged-row attributes and destination are stored as indexes and printed through the
            // parent attribute list's labels.
            if (MergedRowPS.Checked)
            {
                IQList oAttributeList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == AttributeListManager.AttributeListName);
                PredefinedList attributeList = LighthouseProject.ListManager.GetParentListByNameOrDefault(oAttributeList.Name);
                oFile.Header3("Merged Rows");
                if (MergedRowManager.Count > 0)
                {
                    foreach (var model in MergedRowManager)
                    {
                        oFile.Label2("Merged Row Rule");
                        oFile.Label1("Attributes to Merge");
                        oFile.WriteLine(string.Join(",", model.AttributesInvolved.Select(v => attributeList[v].GetInternalLabelOrDisplayText())));
                        oFile.Label1("Merged Row Label");
                        oFile.WriteLine(model.MergedRowLabel);
                        oFile.Label1("Row to Replace");
                        oFile.WriteLine(attributeList[model.MergedDestination].GetInternalLabelOrDisplayText());
                        oFile.Label1("Merged Row Format Style");
                        oFile.WriteLine(model.MultipleItemStyle.ToDescription());
                        oFile.WriteLine("");
                    }
                }
            }
        }

        #endregion

        #region IManageExportSymbols Members

        public IEnumerable<string> FriendlyItems => new string[0];

        public IEnumerable<string> AllSymbolNames => Array.Empty<string>();

        /// <summary>
        /// Builds the upload symbols for this exercise's system data: per-attribute BYO price keys
        /// when a summed price attribute exists, three exercise-wide text symbols, then for each
        /// design a set of text symbols plus integer, floating-point and boolean ones. Example:
        /// with 3 screeners and summed pricing each of designs 1 to 3 gets 6 text and 4 typed
        /// symbols. Cancellation is checked once per attribute and once per design.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            List<UploadSymbol> m_alUploadSymbols = new List<UploadSymbol>();
            UploadSymbol oUploadSymbol;

            AcbcRespRecHelper job = new AcbcRespRecHelper();
            job.ExerciseName = Name;

            var attributeListDisplayList = LighthouseProject.ListManager.GetParentListByNameOrDefault(
                AttributeListManager.AttributeListName);
            var includePriceKeys = false;
            if (attributeListDisplayList != null)
            {
                // Price keys need both a resolvable attribute list and a summed price attribute;
                // includePriceKeys records that for the per-design price-levels key.
                if (AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice))
                {
                    includePriceKeys = true;
                    for (int lIdx = 0; lIdx < attributeListDisplayList.Count; lIdx++)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        var attribute = AttributeListManager.Attributes[lIdx];
                        if (attribute.AttributeType != AcbcAttributeType.Normal) { continue; }

                        oUploadSymbol = new UploadSymbol();
                        oUploadSymbol.SymbolUse = enumType;
                        oUploadSymbol.Name = job.GetByoPricesKey(lIdx);
                        oUploadSymbol.UploadType = "text";
                        oUploadSymbol.Owner = this;
                        // The symbol's name travels through ToExportSymbolArgs and comes back in
                        // oValues[0], so the lambda does not depend on the loop variable.
                        oUploadSymbol.ToExportSymbolArgs = new object[] { oUploadSymbol.Name };
                        oUploadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            string strSymbolName = (string)oValues[0];
                            ExportSymbol oSym = GetExportSymbol(lighthouseProject, strSymbolName, oJob, oRecodeMap);
                            oSym.DataTags.Add(strSymbolName);

                            return new List<ExportSymbol>()
						    {
							    oSym
						    };
                        };

                        if (progress != null)
                        {
                            progress.Report(new ProgressUpdate(0D, "Loading upload symbol " + oUploadSymbol.Name));
                        }
                        m_alUploadSymbols.Add(oUploadSymbol);
                    }
                }

            }

            oUploadSymbol = new UploadSymbol();
            oUploadSymbol.SymbolUse = enumType;
            oUploadSymbol.Name = job.GetSysByoKey();
            oUploadSymbol.UploadType = "text";
            oUploadSymbol.Owner = this;
            oUploadSymbol.ToExportSymbolArgs = new object[] { oUploadSymbol.Name };
            oUploadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
            {
                string strSymbolName = (string)oValues[0];
                ExportSymbol oSym = GetExportSymbol(lighthouseProject, strSymbolName, oJob, oRecodeMap);
                oSym.DataTags.Add(strSymbolName);

                return new List<ExportSymbol>() { oSym };
            };

            if (progress != null)
            {
                progress.Report(new ProgressUpdate(0D, "Loading upload symbol " + oUploadSymbol.Name));
            }
            m_alUploadSymbols.Add(oUploadSymbol);

            oUploadSymbol = new UploadSymbol();
            oUploadSymbol.SymbolUse = enumType;
            oUploadSymbol.Name = job.GetSysAttsKey();
            oUploadSymbol.UploadType = "text";
            oUploadSymbol.Owner = this;
            oUploadSymbol.ToExportSymbolArgs = new object[] { oUploadSymbol.Name };
            oUploadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
            {
                string strSymbolName = (string)oValues[0];
                ExportSymbol oSym = GetExportSymbol(lighthouseProject, strSymbolName, oJob, oRecodeMap);
                oSym.DataTags.Add(strSymbolName);

                return new List<ExportSymbol>() { oSym };
            };

            if (progress != null)
            {
                progress.Report(new ProgressUpdate(0D, "Loading upload symbol " + oUploadSymbol.Name));
            }
            m_alUploadSymbols.Add(oUploadSymbol);

            oUploadSymbol = new UploadSymbol();
            oUploadSymbol.SymbolUse = enumType;
            oUploadSymbol.Name = "sys_ACBC_" + Name + "_selected";
            oUploadSymbol.UploadType = "text";
            oUploadSymbol.Owner = this;
            oUploadSymbol.ToExportSymbolArgs = new object[] { oUploadSymbol.Name };
            oUploadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
            {
                string strSymbolName = (string)oValues[0];
                ExportSymbol oSym = GetExportSymbol(lighthouseProject, strSymbolName, oJob, oRecodeMap);
                oSym.DataTags.Add(strSymbolName);

                return new List<ExportSymbol>
                {
                    oSym
                };
            };

            if (progress != null)
            {
                progress.Report(new ProgressUpdate(0D, "Loading upload symbol " + oUploadSymbol.Name));
            }
            m_alUploadSymbols.Add(oUploadSymbol);

            // At least one design's symbols are always produced, even with no screening tasks.
            int lNumDesigns = Math.Max(DesignParams.NumScreeners, 1);
            for (int lIdx = 1; lIdx <= lNumDesigns; lIdx++)
            {
                cancellationToken.ThrowIfCancellationRequested();

                List<string> l_lstSymbolNames = new List<string>
                {
                    job.GetDesignKey(lIdx),
                    "sys_ACBC_" + Name + "_levelCnt" + lIdx,
                    "sys_ACBC_" + Name + "_attCnt" + lIdx,
                    "sys_ACBC_" + Name + "_rndArray" + lIdx,
                    job.GetRejectedKey(lIdx),
                };


                // The price-levels key is added only when the price keys above were included.
                if (includePriceKeys) l_lstSymbolNames.Add(job.GetPriceLevelsKey(lIdx));

                m_alUploadSymbols.AddRange(l_lstSymbolNames.Select(strSymbol =>
                    {
                        UploadSymbol oSym = new UploadSymbol();
                        oSym.SymbolUse = enumType;
                        oSym.Name = strSymbol;
                        oSym.UploadType = "text";
                        oSym.Owner = this;
                        oSym.ToExportSymbolArgs = new object[] { strSymbol };
                        oSym.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            string strSymbolName = (string)oValues[0];
                            ExportSymbol oSym2 = GetExportSymbol(lighthouseProject, strSymbolName, oJob, oRecodeMap);
                            oSym2.DataTags.Add(strSymbolName);

                            return new[] { oSym2 };
                        };

                        return oSym;
                    }));

                m_alUploadSymbols.Add(new UploadSymbol()
                {
                    SymbolUse = enumType,
                    Name = "sys_ACBC_" + Name + "_dealWinner" + lIdx,
                    UploadType = "int",
                    Owner = this,
                    ToExportSymbolArgs = new object[] { "sys_ACBC_" + Name + "_dealWinner" + lIdx },
                    ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        string strSymbol = (string)oValues[0];
                        ExportSymbol oInt = new ExportSymbol()
                        {
                            ExportType = ExportFieldType.Numeric,
                            Name = strSymbol,
                        };

                        // Integer symbols get a width only for fixed-width output; the
                        // floating-point one below always gets a width and 15 decimal places, and
                        // the boolean one always width 1.
                        if (oJob.FixedWidths)
                        {
                            oInt.Width = 9;
                        }

                        oInt.DataTags.Add(strSymbol);
                        return (new[] { oInt }).ToList();
                    }
                });

                m_alUploadSymbols.Add(new UploadSymbol()
                {
                    SymbolUse = enumType,
                    Name = "sys_ACBC_" + Name + "_dealCnt" + lIdx,
                    UploadType = "int",
                    Owner = this,
                    ToExportSymbolArgs = new object[] { "sys_ACBC_" + Name + "_dealCnt" + lIdx },
                    ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        string strSymbol = (string)oValues[0];
                        ExportSymbol oInt = new ExportSymbol()
                        {
                            ExportType = ExportFieldType.Numeric,
                            Name = strSymbol,
                        };

                        if (oJob.FixedWidths)
                        {
                            oInt.Width = 9;
                        }

                        oInt.DataTags.Add(strSymbol);
                        return (new ExportSymbol[] { oInt }).ToList();
                    }
                });

                m_alUploadSymbols.Add(new UploadSymbol()
                {
                    SymbolUse = enumType,
                    Name = "sys_ACBC_" + Name + "_bestDEff" + lIdx,
                    UploadType = "double",
                    Owner = this,
                    ToExportSymbolArgs = new object[] { "sys_ACBC_" + Name + "_bestDEff" + lIdx },
                    ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        string strSymbol = (string)oValues[0];
                        ExportSymbol oReal = new ExportSymbol()
                        {
                            ExportType = ExportFieldType.Numeric,
                            Name = strSymbol,
                        };

                        if (oJob.FixedWidths)
                        {
                            oReal.Width = 25;
                        }
                        else
                        {
                            oReal.Width = 16;
                        }

                        oReal.NumDecimalPlaces = 15;

                        oReal.DataTags.Add(strSymbol);
                        return (new ExportSymbol[] { oReal }).ToList();
                    }
                });

                m_alUploadSymbols.Add(new UploadSymbol()
                {
                    SymbolUse = enumType,
                    Name = "sys_ACBC_" + Name + "_byoIncluded" + lIdx,
                    UploadType = "bool",
                    Owner = this,
                    ToExportSymbolArgs = new object[] { "sys_ACBC_" + Name + "_byoIncluded" + lIdx },
                    ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        string strSymbol = (string)oValues[0];
                        ExportSymbol oBool = new ExportSymbol()
                        {
                            ExportType = ExportFieldType.Numeric,
                            Name = strSymbol,
                            Width = 1,
                        };

                        oBool.DataTags.Add(strSymbol);
                        return (new[] { oBool }).ToList();
                    }
                });
            }

            return m_alUploadSymbols;
        }

        public DataCategory Category => DataCategory.AcbcSystem;

        /// <summary>
        /// Only names containing "byoIncluded" get labels, 0 as No and 1 as Yes; every other name
        /// returns null.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject a, string exportName)
        {
            switch (exportName)
            {
                default:
                    if (exportName.Contains("byoIncluded"))
                    {
                        return new List<ExportSymbol.ValueLabel>()
                        {
                            new ExportSymbol.ValueLabel() {Label = "No", Value = 0},
                            new ExportSymbol.ValueLabel() {Label = "Yes", Value = 1},
                        };
                    }
                    return null;
            }
        }


        /// <summary>
        /// Every text upload symbol becomes a string field; a width is set only when the profile
        /// uses fixed widths.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strSymbolName,
            ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            ExportSymbol oRetVal = new ExportSymbol();
            oRetVal.ExportType = ExportFieldType.String;
            oRetVal.Name = strSymbolName;

            if (oProfile.FixedWidths)
                oRetVal.Width = 999;

            return oRetVal;
        }
        #endregion

        #region ISupportErrorQueries Members

        /// <summary>
        /// Runs every check and collects all findings rather than stopping at the first; messages
        /// carry the exercise-name prefix.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies = null)
        {
            ErrorQueryResultList results = new ErrorQueryResultList();
            string prefix = "ACBC Exercise '" + Name + "' - ";

            var attributeListManager = AttributeListManager;
            var lighthouseProject = LighthouseProject;
            var listManager = lighthouseProject.ListManager;
            var questionManager = lighthouseProject.QuestionManager;
            var design = DesignParams;

            attributeListManager.StudyVerify(this, results, prefix);

            // The attribute-list checks below run only when the attribute list resolves to a
            // parent list.
            PredefinedList oAttList = listManager.GetParentListByNameOrDefault(attributeListManager.AttributeListName);
            if (oAttList != null)
            {
                results.AddRange(oAttList.CheckEmptyQuestionList(Name, listManager));
            }

            if (oAttList != null)
            {
                AlternativeSpecificManager.StudyVerify(results, oAttList.Select(i => i.GetInternalLabelOrDisplayText()).ToList(), prefix);
            }

            // Conditional attributes in the BYO require their primary attributes in the BYO
            if (oAttList != null)
            {
                // For each attribute in BYO that is conditional on others, every Normal primary
                // attribute left out of BYO produces one error; blank labels fall back to the
                // 1-based attribute position.
                var conditionalToPrimary = AlternativeSpecificManager.MapConditionalAttributesToPrimaryAttributes();
                for (int lIdx = 0; lIdx < attributeListManager.Attributes.Count; lIdx++)
                {
                    IAcbcAttribute conditionalAttribute = attributeListManager.Attributes[lIdx];
                    if (conditionalAttribute.AttributeType == AcbcAttributeType.Normal && ((AcbcAttribute)conditionalAttribute).IncludeInByo && conditionalToPrimary.ContainsKey(lIdx))
                    {
                        results.AddRange(
                            from i in conditionalToPrimary[lIdx]
                            let oParentAttribute = attributeListManager.Attributes[i]
                            where oParentAttribute.AttributeType == AcbcAttributeType.Normal
                            let oParentAtt = (AcbcAttribute)oParentAttribute
                            where !oParentAtt.IncludeInByo
                            let strCondAtt = string.IsNullOrWhiteSpace(oAttList[lIdx].GetInternalLabelOrDisplayText()) ? (lIdx + 1).ToString() : oAttList[lIdx].GetInternalLabelOrDisplayText()
                            let strPrimAtt = string.IsNullOrWhiteSpace(oAttList[i].GetInternalLabelOrDisplayText()) ? (i + 1).ToString() : oAttList[i].GetInternalLabelOrDisplayText()
                            select new ErrorQueryResult(ErrorQueryResultType.Error, prefix + "Conditional attribute '" + strCondAtt + "' cannot be included in the BYO if its primary attribute '" + strPrimAtt + "' is not included in the BYO."));
                    }
                }
            }

            ByoSettings.StudyVerify(lighthouseProject, results, prefix);
            ScreenerSettings.StudyVerify(lighthouseProject, results, prefix);
            MustHaveSettings.StudyVerify(lighthouseProject, results, prefix);
            UnacceptableSettings.StudyVerify(lighthouseProject, results, prefix);
            TournamentSettings.StudyVerify(lighthouseProject, results, prefix);
            CalibrationSettings.StudyVerify(lighthouseProject, results, prefix);
            if (oAttList != null)
            {
                results.AddRange(MergedRowManager.Verify(oAttList.Select(v => v.GetInternalLabelOrDisplayText()).ToArray(), prefix));
            }

            // QUESTION ORDER
            {
                string qOrderPrefix = prefix + "Question Order - ";

                // Question order checks are skipped entirely in Tools mode.
                if (lighthouseProject.StudyMode != ProjectMode.Tools)
                {
                    // Screening before Unacceptables or Must Haves error
                    {
                        void CheckQuestionNumberOrder(QuestionType questionType)
                        {
                            if (!questionManager.IsPrefixInQuestionNumOrder(questionType.GetQuestionPrefix(Name)))
                            {
                                results.Add(new ErrorQueryResult(
                                    ErrorQueryResultType.Error,
                                    $"{qOrderPrefix} - {questionType.ToDescription()} questions must be in numerical order."));
                            }
                        }

                        CheckQuestionNumberOrder(QuestionType.AcbcScreening);
                        CheckQuestionNumberOrder(QuestionType.AcbcMustHave);
                        CheckQuestionNumberOrder(QuestionType.AcbcUnacceptable);
                        CheckQuestionNumberOrder(QuestionType.AcbcChoice);
                        CheckQuestionNumberOrder(QuestionType.AcbcCalibration);

                        void CheckOnePagePerQuestion(QuestionType questionType)
                        {
                            string questionTypePrefix = questionType.GetQuestionPrefix(Name);

                            // One question per page holds when the number of pages containing the
                            // prefix equals the number of questions with it.
                            if (questionManager.CountPagesWithPrefix(questionTypePrefix) !=
                                questionManager.CountQuestionsWithPrefix(questionTypePrefix))
                            {
                                results.Add(new ErrorQueryResult(
                                    ErrorQueryResultType.Error,
                                    $"{qOrderPrefix} - Only one {questionType.ToDescription()} question is allowed per page."));
                            }
                        }

                        CheckOnePagePerQuestion(QuestionType.AcbcScreening);
                        CheckOnePagePerQuestion(QuestionType.AcbcMustHave);
                        CheckOnePagePerQuestion(QuestionType.AcbcUnacceptable);
                        CheckOnePagePerQuestion(QuestionType.AcbcChoice);
                        CheckOnePagePerQuestion(QuestionType.AcbcCalibration);

                        // Page order checks run only when there are screeners: screening comes
                        // after the BYO page, must-haves and unacceptables lie strictly between
                        // the first and last screening pages, choice comes after the last
                        // screening page, and calibration after the last choice page. Sharing a
                        // page counts as out of order. Example: screeners on pages 3 to 6 leave
                        // pages 4 and 5 for must-haves.
                        if (design.NumScreeners > 0)
                        {
                            int firstScreeningPage = questionManager.GetFirstPageOfPrefix(QuestionType.AcbcScreening.GetQuestionPrefix(Name));
                            int lastScreeningPage = questionManager.GetLastPageOfPrefix(QuestionType.AcbcScreening.GetQuestionPrefix(Name));

                            if (firstScreeningPage <= questionManager.GetFirstPageOfPrefix(QuestionType.AcbcByo.GetQuestionPrefix(Name)))
                            {
                                var result = new ErrorQueryResult(ErrorQueryResultType.Error, $"{qOrderPrefix}" +
                                    $"{QuestionType.AcbcScreening.ToDescription()} questions may not appear before (or on the same page as) {QuestionType.AcbcByo.ToDescription()} questions.");
                                results.Add(result);
                            }

                            if (design.NumMustHaves > 0)
                            {
                                var mustHaveStartpage = questionManager.GetFirstPageOfPrefix(QuestionType.AcbcMustHave.GetQuestionPrefix(Name));
                                var mustHaveLastPage = questionManager.GetLastPageOfPrefix(QuestionType.AcbcMustHave.GetQuestionPrefix(Name));

                                if (mustHaveStartpage <= firstScreeningPage)
                                {
                                    var result = new ErrorQueryResult(ErrorQueryResultType.Error, $"{qOrderPrefix}" +
                                        $"{QuestionType.AcbcMustHave.ToDescription()} questions may not appear before (or on the same page as) the first {QuestionType.AcbcScreening.ToDescription()} question.");
                                    results.Add(result);
                                }

                                if (mustHaveLastPage >= lastScreeningPage)
                                {
                                    var result = new ErrorQueryResult(ErrorQueryResultType.Error, $"{qOrderPrefix}" +
                                        $"{QuestionType.AcbcMustHave.ToDescription()} questions may not appear after (or on the same page as) the last {QuestionType.AcbcScreening.ToDescription()} question.");
                                    results.Add(result);
                                }
                            }

                            if (design.NumUnacceptables > 0)
                            {
                                var mustHaveStartpage = questionManager.GetFirstPageOfPrefix(QuestionType.AcbcUnacceptable.GetQuestionPrefix(Name));
                                var mustHaveLastPage = questionManager.GetLastPageOfPrefix(QuestionType.AcbcUnacceptable.GetQuestionPrefix(Name));

                                if (mustHaveStartpage <= firstScreeningPage)
                                {
                                    var result = new ErrorQueryResult(ErrorQueryResultType.Error, $"{qOrderPrefix}" +
                                        $"{QuestionType.AcbcUnacceptable.ToDescription()} questions may not appear before (or on the same page as) the first {QuestionType.AcbcScreening.ToDescription()} question.");
                                    results.Add(result);
                                }

                                if (mustHaveLastPage >= lastScreeningPage)
                                {
                                    var result = new ErrorQueryResult(ErrorQueryResultType.Error, $"{qOrderPrefix}" +
                                        $"{QuestionType.AcbcUnacceptable.ToDescription()} questions may not appear after (or on the same page as) the last {QuestionType.AcbcScreening.ToDescription()} question.");
                                    results.Add(result);
                                }
                            }

                            if (design.MaxProdsIntoChoiceSets > 0)
                            {
                                var choiceStartPage =
                                    questionManager.GetFirstPageOfPrefix(
                                        QuestionType.AcbcChoice.GetQuestionPrefix(Name));

                                if (choiceStartPage <= lastScreeningPage)
                                {
                                    var result = new ErrorQueryResult(ErrorQueryResultType.Error, $"{qOrderPrefix}" +
                                        $"{QuestionType.AcbcChoice.ToDescription()} questions may not appear before (or on the same page as) {QuestionType.AcbcScreening.ToDescription()} questions.");
                                    results.Add(result);
                                }

                                if (design.NumCalibs > 0)
                                {
                                    var choiceEndPage =
                                        questionManager.GetLastPageOfPrefix(
                                            QuestionType.AcbcChoice.GetQuestionPrefix(Name));
                                    var calibrationStartPage =
                                        questionManager.GetFirstPageOfPrefix(
                                            QuestionType.AcbcCalibration.GetQuestionPrefix(Name));

                                    if (calibrationStartPage <= choiceEndPage)
                                    {
                                        var result = new ErrorQueryResult(ErrorQueryResultType.Error, $"{qOrderPrefix}" +
                                            $"{QuestionType.AcbcCalibration.ToDescription()} questions may not appear before (or on the same page as) {QuestionType.AcbcChoice.ToDescription()} questions.");
                                        results.Add(result);
                                    }
                                }
                            }
                        }

                    }
                }
            }

            // One pass counts BYO attributes, notes any summed price attribute and works out
            // allExclude.
            int numAttsInByo = 0;
            bool hasSummedPrice = false;
            var allExclude = true;
            foreach (IAcbcAttribute attribute in attributeListManager.Attributes)
            {
                switch (attribute.AttributeType)
                {
                    case AcbcAttributeType.Normal:
                        AcbcAttribute acbcAttribute = (AcbcAttribute)attribute;
                        if (acbcAttribute.IncludeInByo)
                        {
                            numAttsInByo++;
                        }
                        

                        // allExclude stays true only while every Normal attribute has a
                        // best-to-worst or worst-to-best preference order and is left out of BYO.
                        allExclude = allExclude && (acbcAttribute.PreferenceOrder == AttributeRankOrder.BestToWorst ||
                                     acbcAttribute.PreferenceOrder == AttributeRankOrder.WorstToBest)&& !acbcAttribute.IncludeInByo;
                        break;
                    case AcbcAttributeType.SummedPrice:
                        hasSummedPrice = true;
                        break;
                }
            }

            if (numAttsInByo > 0)
            {
                // Two BYO attributes with exactly one attribute varied is reported as an error.
                if (numAttsInByo == 2 && design.MinAttsToVary == 1 && design.MaxAttsToVary == 1)
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Error, prefix + "Exercise Settings - Design - Screening Tasks - " + "Including only 2 attributes in BYO questions and generating near-neighbor designs varying min=1 and max=1 attributes from the BYO selections will result in poor design efficiency.  Please modify your design settings, such as to vary min=0 and max=2 attributes from BYO selections."));
                }

                // The limit is half the BYO attribute count rounded down plus one. Example: 5 BYO
                // attributes allow at most floor(2.5)+1=3, so a maximum of 4 is reported.
                int maxPossibleMaxAttsToVary = Convert.ToInt32(Math.Floor(0.5 * numAttsInByo) + 1);
                if (design.MaxAttsToVary > maxPossibleMaxAttsToVary)
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Error, prefix + "Exercise Settings - Design - Screening Tasks - " + @"Maximum Attributes to Vary from BYO Selections - " + @"The number entered (" + design.MaxAttsToVary + @") is greater than the maximum number allowed. " + @" The maximum number allowed is " + maxPossibleMaxAttsToVary + @", which is half the number of attributes that appear in the BYO plus one."));
                }
            }

            if (allExclude && design.IncludeBYOInTournament)
            {
                results.Add(new ErrorQueryResult(ErrorQueryResultType.Error, prefix + "Exercise Settings - Design - Screening Tasks - " + "The BYO cannot be included in the tournament when no attributes are shown to the respondent."));
            }

            // Reported as Info, not Error: with every attribute in BYO and no summed price,
            // including BYO in the tournament is only flagged for review.
            if (numAttsInByo == attributeListManager.Attributes.Count && !hasSummedPrice && design.IncludeBYOInTournament)
            {
                results.Add(new ErrorQueryResult(ErrorQueryResultType.Info, prefix + "Exercise Settings - Design - Screening Tasks - " + "If the BYO is included in the tournament, it is expected to be a dominating concept when all attributes are shown in the BYO and summed price is not used (as currently specified for this exercise).  Please consider if this is a desirable behavior for your purposes."));
            }

            // Dynamic Randomization
            {
                // All of the exercise's questions share the prefix Name plus underscore, so these
                // loops visit each one; questions in a question or page randomization produce an
                // error each.
                string prefix1 = $"{Name}_";
                int i = questionManager.GetFirstIdxWithPrefix(prefix1);
                while (i != -1)
                {
                    if (questionManager.IsQuestionInvolvedInQuestionRandomization(i))
                    {
                        var q = questionManager[i];
                        var result = new ErrorQueryResult(ErrorQueryResultType.Error, @"Randomize Questions on a Page - " + string.Format("The question '{0}' is involved in a question randomization sequence.  {1} questions may not be randomized in a question randomization.", q.Name, q.QuestionType.ToDescription()));
                        results.Add(result);
                    }

                    i = questionManager.GetNextIdxWithPrefix(prefix1, i);
                }

                i = questionManager.GetFirstIdxWithPrefix(prefix1);
                while (i != -1)
                {
                    if (questionManager.IsQuestionInvolvedInPageRandomization(i))
                    {
                        var q = questionManager[i];
                        var result = new ErrorQueryResult(ErrorQueryResultType.Error, @"Randomize Pages - " + string.Format("The question '{0}' is involved in a page randomization sequence.  {1} questions may not be randomized in a page randomization.", q.Name, q.QuestionType.ToDescription()));
                        results.Add(result);
                    }

                    i = questionManager.GetNextIdxWithPrefix(prefix1, i);
                }

                int lSetOfRBlocks = 0;
                // lSetOfRBlocks comes back 0-based and is shown 1-based in the message.
                if (questionManager.IsPrefixPartiallyInRandomBlock(prefix1, ref lSetOfRBlocks))
                {
                    //This ACBC exercise section is partially within a random block.
                    var result = new ErrorQueryResult(ErrorQueryResultType.Error, prefix + string.Format("The exercise is partially in a random block of Randomized Blocks Set {0}.  The entire exercise must be contained in a single block.", lSetOfRBlocks + 1));
                    results.Add(result);
                }

                i = questionManager.GetFirstIdxWithPrefix(prefix1);
                while (i != -1)
                {
                    // Each question checks itself against loops and returns its own message, which
                    // gets the exercise prefix added.
                    if (!questionManager[i].VerifyQuestionNotInLoop(lighthouseProject, "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.", out var result))
                    {
                        results.Add(new ErrorQueryResult(result.Type, prefix + result.Message));
                    }

                    i = questionManager.GetNextIdxWithPrefix(prefix1, i);
                }
            }

            return results;
        }

        #endregion

        #region IPersistProjectData Members

        /// <summary>
        /// Reads the version number first; an older file is read only after ShouldConvert agrees,
        /// and any version outside 1 to 8 throws. Each case reads fields in the order its version
        /// wrote them, so no line may be added, moved or skipped. dependencies must not be null,
        /// since the attributeCount key is written into it.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 8:
                    {
                        Name = reader.ReadLine();
                        ExerciseId = reader.ReadLine();
                        AttributeListManager.Load(reader, projectConversion, dependencies);
                        // Only version 8 files carry alternative-specific data of their own;
                        // versions 1 to 7 rebuild the rules from the loaded attributes and the
                        // project's lists.
                        AlternativeSpecificManager.Load(reader, projectConversion, dependencies);
                        DesignParams.Load(reader, projectConversion, dependencies);
                        AltColor1 = reader.ReadLine();
                        AltColor2 = reader.ReadLine();
                        ShowAttLabels = reader.ReadLineBoolean();
                        ByoSettings.Load(reader, projectConversion, dependencies);
                        ScreenerSettings.Load(reader, projectConversion, dependencies);
                        // The attribute count is offered to MustHaveSettings.Load alone and
                        // removed right afterwards.
                        dependencies["attributeCount"] = AttributeListManager.Attributes.Count;
                        MustHaveSettings.Load(reader, projectConversion, dependencies);
                        dependencies.Remove("attributeCount");
                        UnacceptableSettings.Load(reader, projectConversion, dependencies);
                        TournamentSettings.Load(reader, projectConversion, dependencies);
                        CalibrationSettings.Load(reader, projectConversion, dependencies);
                        TestDesignSettings.Load(reader, projectConversion, dependencies);
                        ExercisePS.Load(reader, projectConversion, dependencies);
                        AttributesLevelsPS.Load(reader, projectConversion, dependencies);
                        PricingPS.Load(reader, projectConversion, dependencies);
                        ProhibitionsPS.Load(reader, projectConversion, dependencies);
                        DesignSettingsPS.Load(reader, projectConversion, dependencies);
                        MergedRowManager.Load(reader, projectConversion, dependencies);
                        AltSpecDesignsPS.Load(reader, projectConversion, dependencies);
                        MergedRowPS.Load(reader, projectConversion, dependencies);
                        ExportSettingsAna.Load(reader, projectConversion, dependencies);
                        break;
                    }
                case 7:
                    {
                        Name = reader.ReadLine();
                        ExerciseId = reader.ReadLine();
                        AttributeListManager.Load(reader, projectConversion, dependencies);
                        AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.AcbcAlternativeSpecificRulesToModels(AttributeListManager.Attributes, LighthouseProject.ListManager);
                        DesignParams.Load(reader, projectConversion, dependencies);
                        AltColor1 = reader.ReadLine();
                        AltColor2 = reader.ReadLine();
                        ShowAttLabels = reader.ReadLineBoolean();
                        ByoSettings.Load(reader, projectConversion, dependencies);
                        ScreenerSettings.Load(reader, projectConversion, dependencies);
                        dependencies["attributeCount"] = AttributeListManager.Attributes.Count;
                        MustHaveSettings.Load(reader, projectConversion, dependencies);
                        dependencies.Remove("attributeCount");
                        UnacceptableSettings.Load(reader, projectConversion, dependencies);
                        TournamentSettings.Load(reader, projectConversion, dependencies);
                        CalibrationSettings.Load(reader, projectConversion, dependencies);
                        TestDesignSettings.Load(reader, projectConversion, dependencies);
                        ExercisePS.Load(reader, projectConversion, dependencies);
                        AttributesLevelsPS.Load(reader, projectConversion, dependencies);
                        PricingPS.Load(reader, projectConversion, dependencies);
                        ProhibitionsPS.Load(reader, projectConversion, dependencies);
                        DesignSettingsPS.Load(reader, projectConversion, dependencies);
                        MergedRowManager.Load(reader, projectConversion, dependencies);
                        AltSpecDesignsPS.Load(reader, projectConversion, dependencies);
                        MergedRowPS.Load(reader, projectConversion, dependencies);
                        ExportSettingsAna.Load(reader, projectConversion, dependencies);
                        break;
                    }
                case 6:
                    {
                        Name = reader.ReadLine();
                        ExerciseId = reader.ReadLine();
                        if (reader.ReadLineBoolean())
                        {
                            // Versions 2 to 6 may hold an analysis model at this point; it is read
                            // only to move past its lines and then discarded.
                            new AcbcExerciseAnalysisModel(LighthouseProject).Load(reader, projectConversion, dependencies);
                        }
                        AttributeListManager.Load(reader, projectConversion, dependencies);
                        AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.AcbcAlternativeSpecificRulesToModels(AttributeListManager.Attributes, LighthouseProject.ListManager);
                        DesignParams.Load(reader, projectConversion, dependencies);
                        AltColor1 = reader.ReadLine();
                        AltColor2 = reader.ReadLine();
                        ShowAttLabels = reader.ReadLineBoolean();
                        ByoSettings.Load(reader, projectConversion, dependencies);
                        ScreenerSettings.Load(reader, projectConversion, dependencies);
                        dependencies["attributeCount"] = AttributeListManager.Attributes.Count;
                        MustHaveSettings.Load(reader, projectConversion, dependencies);
                        dependencies.Remove("attributeCount");
                        UnacceptableSettings.Load(reader, projectConversion, dependencies);
                        TournamentSettings.Load(reader, projectConversion, dependencies);
                        CalibrationSettings.Load(reader, projectConversion, dependencies);
                        TestDesignSettings.Load(reader, projectConversion, dependencies);
                        ExercisePS.Load(reader, projectConversion, dependencies);
                        AttributesLevelsPS.Load(reader, projectConversion, dependencies);
                        PricingPS.Load(reader, projectConversion, dependencies);
                        ProhibitionsPS.Load(reader, projectConversion, dependencies);
                        DesignSettingsPS.Load(reader, projectConversion, dependencies);
                        MergedRowManager.Load(reader, projectConversion, dependencies);
                        AltSpecDesignsPS.Load(reader, projectConversion, dependencies);
                        MergedRowPS.Load(reader, projectConversion, dependencies);
                        // Versions before 7 hold no export analysis settings, so only the exercise
                        // id is copied into them.
                        ExportSettingsAna.ExerciseId = ExerciseId;
                        break;
                    }
                case 5:
                    {
                        Name = reader.ReadLine();
                        ExerciseId = reader.ReadLine();
                        if (reader.ReadLineBoolean())
                        {
                            new AcbcExerciseAnalysisModel(LighthouseProject).Load(reader, projectConversion, dependencies);
                        }
                        AttributeListManager.Load(reader, projectConversion, dependencies);
                        AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.AcbcAlternativeSpecificRulesToModels(AttributeListManager.Attributes, LighthouseProject.ListManager);
                        DesignParams.Load(reader, projectConversion, dependencies);
                        AltColor1 = reader.ReadLine();
                        AltColor2 = reader.ReadLine();
                        ShowAttLabels = reader.ReadLineBoolean();
                        ByoSettings.Load(reader, projectConversion, dependencies);
                        ScreenerSettings.Load(reader, projectConversion, dependencies);
                        dependencies["attributeCount"] = AttributeListManager.Attributes.Count;
                        MustHaveSettings.Load(reader, projectConversion, dependencies);
                        dependencies.Remove("attributeCount");
                        UnacceptableSettings.Load(reader, projectConversion, dependencies);
                        TournamentSettings.Load(reader, projectConversion, dependencies);
                        CalibrationSettings.Load(reader, projectConversion, dependencies);
                        TestDesignSettings.Load(reader, projectConversion, dependencies);
                        ExercisePS.Load(reader, projectConversion, dependencies);
                        AttributesLevelsPS.Load(reader, projectConversion, dependencies);
                        PricingPS.Load(reader, projectConversion, dependencies);
                        ProhibitionsPS.Load(reader, projectConversion, dependencies);
                        DesignSettingsPS.Load(reader, projectConversion, dependencies);
                        // Files of version 5 and lower get a conversion note for the user in
                        // addition to the data.
                        projectConversion.AddConversionNote("If you are currently collecting ACBC data with a prior version of the software, it is not recommended that you upgrade this survey on the server.  Please email support@brightwaterlabs.example for assistance.");
                        ExportSettingsAna.ExerciseId = ExerciseId;
                        break;
                    }
                case 4:
                    {
                        Name = reader.ReadLine();
                        ExerciseId = reader.ReadLine();
                        if (reader.ReadLineBoolean())
                        {
                            new AcbcExerciseAnalysisModel(LighthouseProject).Load(reader, projectConversion, dependencies);
                        }
                        AttributeListManager.Load(reader, projectConversion, dependencies);
                        AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.AcbcAlternativeSpecificRulesToModels(AttributeListManager.Attributes, LighthouseProject.ListManager);
                        DesignParams.Load(reader, projectConversion, dependencies);
                        AltColor1 = reader.ReadLine();
                        AltColor2 = reader.ReadLine();
                        ShowAttLabels = reader.ReadLineBoolean();
                        ByoSettings.Load(reader, projectConversion, dependencies);
                        ScreenerSettings.Load(reader, projectConversion, dependencies);
                        dependencies["attributeCount"] = AttributeListManager.Attributes.Count;
                        MustHaveSettings.Load(reader, projectConversion, dependencies);
                        dependencies.Remove("attributeCount");
                        UnacceptableSettings.Load(reader, projectConversion, dependencies);
                        TournamentSettings.Load(reader, projectConversion, dependencies);
                        CalibrationSettings.Load(reader, projectConversion, dependencies);
                        ExercisePS.Load(reader, projectConversion, dependencies);
                        AttributesLevelsPS.Load(reader, projectConversion, dependencies);
                        PricingPS.Load(reader, projectConversion, dependencies);
                        ProhibitionsPS.Load(reader, projectConversion, dependencies);
                        DesignSettingsPS.Load(reader, projectConversion, dependencies);
                        projectConversion.AddConversionNote("If you are currently collecting ACBC data with a prior version of the software, it is not recommended that you upgrade this survey on the server.  Please email support@brightwaterlabs.example for assistance.");
                        ExportSettingsAna.ExerciseId = ExerciseId;
                        break;
                    }
                case 3:
                    {
                        Name = reader.ReadLine();
                        ExerciseId = reader.ReadLine();
                        if (reader.ReadLineBoolean())
                        {
                            new AcbcExerciseAnalysisModel(LighthouseProject).Load(reader, projectConversion, dependencies);
                        }
                        AttributeListManager.Load(reader, projectConversion, dependencies);
                        AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.AcbcAlternativeSpecificRulesToModels(AttributeListManager.Attributes, LighthouseProject.ListManager);
                        DesignParams.Load(reader, projectConversion, dependencies);
                        // Two lines held at the alternate colors position in versions 1 to 3 are
                        // read and discarded, leaving the colors at their defaults.
                        reader.ReadLine(); //AltCoding1
                        reader.ReadLine(); //AltCoding2
                        ShowAttLabels = reader.ReadLineBoolean();
                        ByoSettings.Load(reader, projectConversion, dependencies);
                        ScreenerSettings.Load(reader, projectConversion, dependencies);
                        dependencies["attributeCount"] = AttributeListManager.Attributes.Count;
                        MustHaveSettings.Load(reader, projectConversion, dependencies);
                        dependencies.Remove("attributeCount");
                        UnacceptableSettings.Load(reader, projectConversion, dependencies);
                        TournamentSettings.Load(reader, projectConversion, dependencies);
                        CalibrationSettings.Load(reader, projectConversion, dependencies);
                        ExercisePS.Load(reader, projectConversion, dependencies);
                        AttributesLevelsPS.Load(reader, projectConversion, dependencies);
                        PricingPS.Load(reader, projectConversion, dependencies);
                        ProhibitionsPS.Load(reader, projectConversion, dependencies);
                        DesignSettingsPS.Load(reader, projectConversion, dependencies);
                        projectConversion.AddConversionNote("If you are currently collecting ACBC data with a prior version of the software, it is not recommended that you upgrade this survey on the server.  Please email support@brightwaterlabs.example for assistance.");
                        ExportSettingsAna.ExerciseId = ExerciseId;
                        break;
                    }
                case 2:
                    {
                        Name = reader.ReadLine();
                        ExerciseId = reader.ReadLine();
                        if (reader.ReadLineBoolean())
                        {
                            new AcbcExerciseAnalysisModel(LighthouseProject).Load(reader, projectConversion, dependencies);
                        }
                        AttributeListManager.Load(reader, projectConversion, dependencies);
                        AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.AcbcAlternativeSpecificRulesToModels(AttributeListManager.Attributes, LighthouseProject.ListManager);
                        DesignParams.Load(reader, projectConversion, dependencies);
                        reader.ReadLine(); //AltCoding1
                        reader.ReadLine(); //AltCoding2
                        ShowAttLabels = reader.ReadLineBoolean();
                        ByoSettings.Load(reader, projectConversion, dependencies);
                        ScreenerSettings.Load(reader, projectConversion, dependencies);
                        dependencies["attributeCount"] = AttributeListManager.Attributes.Count;
                        MustHaveSettings.Load(reader, projectConversion, dependencies);
                        dependencies.Remove("attributeCount");
                        UnacceptableSettings.Load(reader, projectConversion, dependencies);
                        TournamentSettings.Load(reader, projectConversion, dependencies);
                        CalibrationSettings.Load(reader, projectConversion, dependencies);
                        ExercisePS.Load(reader, projectConversion, dependencies);
                        AttributesLevelsPS.Load(reader, projectConversion, dependencies);
                        PricingPS.Load(reader, projectConversion, dependencies);
                        ProhibitionsPS.Load(reader, projectConversion, dependencies);
                        DesignSettingsPS.Load(reader, projectConversion, dependencies);
                        projectConversion.AddConversionNote("If you are currently collecting ACBC data with a prior version of the software, it is not recommended that you upgrade this survey on the server.  Please email support@brightwaterlabs.example for assistance.");
                        ExportSettingsAna.ExerciseId = ExerciseId;
                        break;
                    }
                case 1:
                    {
                        Name = reader.ReadLine();
                        ExerciseId = reader.ReadLine();
                        AttributeListManager.Load(reader, projectConversion, dependencies);
                        AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.AcbcAlternativeSpecificRulesToModels(AttributeListManager.Attributes, LighthouseProject.ListManager);
                        DesignParams.Load(reader, projectConversion, dependencies);
                        reader.ReadLine(); //AltCoding1
                        reader.ReadLine(); //AltCoding2
                        ShowAttLabels = reader.ReadLineBoolean();
                        ByoSettings.Load(reader, projectConversion, dependencies);
                        ScreenerSettings.Load(reader, projectConversion, dependencies);
                        dependencies["attributeCount"] = AttributeListManager.Attributes.Count;
                        MustHaveSettings.Load(reader, projectConversion, dependencies);
                        dependencies.Remove("attributeCount");
                        UnacceptableSettings.Load(reader, projectConversion, dependencies);
                        TournamentSettings.Load(reader, projectConversion, dependencies);
                        CalibrationSettings.Load(reader, projectConversion, dependencies);
                        projectConversion.AddConversionNote("If you are currently collecting ACBC data with a prior version of the software, it is not recommended that you upgrade this survey on the server.  Please email support@brightwaterlabs.example for assistance.");
                        ExportSettingsAna.ExerciseId = ExerciseId;
                        break;
                    }
                default:
                    {
                        throw new InvalidFileVersionException(reader.Line);
                    }
            }
        }
        /// <summary>
        /// Writes the version 8 layout in exactly the order Load's case 8 reads it; QstOffset and
        /// the cached attribute table are not written.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
            writer.WriteLine(ExerciseId);
            AttributeListManager.Save(writer, dependencies);
            AlternativeSpecificManager.Save(writer, dependencies);
            DesignParams.Save(writer, dependencies);
            writer.WriteLine(AltColor1);
            writer.WriteLine(AltColor2);
            writer.WriteLine(ShowAttLabels);
            ByoSettings.Save(writer, dependencies);
            ScreenerSettings.Save(writer, dependencies);
            MustHaveSettings.Save(writer, dependencies);
            UnacceptableSettings.Save(writer, dependencies);
            TournamentSettings.Save(writer, dependencies);
            CalibrationSettings.Save(writer, dependencies);
            TestDesignSettings.Save(writer, dependencies);
            ExercisePS.Save(writer, dependencies);
            AttributesLevelsPS.Save(writer, dependencies);
            PricingPS.Save(writer, dependencies);
            ProhibitionsPS.Save(writer, dependencies);
            DesignSettingsPS.Save(writer, dependencies);
            MergedRowManager.Save(writer, dependencies);
            AltSpecDesignsPS.Save(writer, dependencies);
            MergedRowPS.Save(writer, dependencies);
            ExportSettingsAna.Save(writer, dependencies);
        }

        #endregion

        #region IStudyNode
        /// <summary>
        /// AttributeListManager and ByoSettings are always children; the other settings appear only
        /// when their count in DesignParams is above 0, unacceptables before must-haves.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            yield return AttributeListManager;
            yield return ByoSettings;
            if (DesignParams.NumScreeners > 0)
            {
                yield return ScreenerSettings;
            }
            if (DesignParams.NumUnacceptables > 0)
            {
                yield return UnacceptableSettings;
            }
            if (DesignParams.NumMustHaves > 0)
            {
                yield return MustHaveSettings;
            }
            if (DesignParams.MaxProdsIntoChoiceSets > 0)
            {
                yield return TournamentSettings;
            }
            if (DesignParams.NumCalibs > 0)
            {
                yield return CalibrationSettings;
            }
        }
        public void AcceptVisitor(IStudyNodeVisitor visitor) => visitor.Visit(this);
        #endregion
    }
}
