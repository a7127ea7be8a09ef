/*
 * Holds one ACA exercise of a project: its attributes, importance settings, pairs and calibration
 * design values, four question templates and print settings. The exercise keeps no question list
 * of its own. It finds its rating, importance, pair and calibration questions in the project's
 * question manager by a name prefix made from the exercise name and the question type, and adds,
 * renames or deletes them there, often by broadcasting project messages. ProcessMessage keeps
 * those questions, the importance scripts and the analysis data in step with attribute, level,
 * exercise and rename events, and asks the user first when collected data exists. Other members
 * verify the study, build the survey object tree, swap editable texts, print, clone, and load or
 * save the line-based project format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Every question of this exercise is named with the exercise name, an underscore, a type
    /// prefix and a number. Because of this, the methods that count, place, verify or delete
    /// questions all go through the prefix lookups of the project's QuestionManager, and renaming
    /// the exercise means renaming every one of its questions as well.
    /// </summary>
    public class AcaExercise : ExerciseBase, BRASATEC.Extensions.Core.ICloneable<AcaExercise>, System.ICloneable, IPrintSurvey, IManageExportSymbols, IDataOwner, IPersistProjectData, IStudyNode
    {
        readonly int _maxAcaAtts; // Maximum attributes number for current license.
        readonly int _maxAcaLevels; // Maximum levels number for current license.

        /// <summary>
        /// Set to true by the constructor and to false by Load, but only when the file is version
        /// 4. Clone copies it, so a clone taken from a loaded exercise reports false.
        /// </summary>
        private bool _newExercise;
        /// <summary>
        /// A cache for AttributeInfo. It is built lazily from AttManager by GetAttributeModel and
        /// dropped by any assignment to AttributeInfo.
        /// </summary>
        private IAttributeTable _attributeInfo;

        /// <summary>
        /// Save always writes this number as its first line. Load accepts versions 1 to 4 and reads
        /// each with its own field layout; a lower version goes on only when the reader agrees to
        /// convert it.
        /// </summary>
        private const int CurrentFileVersion = 4;

        #region " Constructor "
        public AcaExercise(ILighthouseProject lighthouseProject) : base(lighthouseProject, ExerciseType.Aca)
        {

            ACARatTemplate = new AcaRatingsTemplate();
            ACAImpTemplate = new AcaImportancesTemplate();
            ACAParTemplate = new AcaPairsTemplate();
            ACACalTemplate = new AcaCalibrationsTemplate();

            RandomizePriors = false;
            UseDefaultImportances = true;
            ImportancesSource = AcaImportancesSource.Undefined;
            ImpGroupMeansPrelimResps = 12;
            AttImportancesScript = new AcaImportancesDictionary();
            
            // These design values start at -1. Load overwrites all five from the file (versions 1
            // to 4), and Save writes them back as they are.
            ParMaxAtts = -1;
            ParNumAttsAtFirstStage = -1;
            ParNumAttsAtLastStage = -1;
            ParNumPairsPerStage = -1;
            CalMaxAtts = -1;
            ExercisePS = new PrintSettings();
            DesignSettingsPS = new PrintSettings();
            AttributesPS = new PrintSettings();
            ProhibitionsPS = new PrintSettings();

            // The license limits are read once, here, per instance. StudyVerify, IsLicenseExceeded
            // and the add checks in ProcessMessage all compare against these cached values. Clone
            // calls this constructor, so a clone reads the limits afresh.
            _maxAcaAtts = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Aca,
                                       LicenseManager.LicenseComponent.Attributes);

            _maxAcaLevels = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Aca,
                LicenseManager.LicenseComponent.Levels);
            _newExercise = true;
        }
        #endregion "Constructor"

        #region "Code"

        public AcaRatingsTemplate ACARatTemplate { get; set; }
        public AcaImportancesTemplate ACAImpTemplate { get; set; }
        public AcaPairsTemplate ACAParTemplate { get; set; }
        public AcaCalibrationsTemplate ACACalTemplate { get; set; }

        public bool RandomizePriors { get; set; }
        public bool UseDefaultImportances { get; set; }
        public AcaImportancesSource ImportancesSource { get; set; }
        public int ImpGroupMeansPrelimResps { get; set; }

        /// <summary>
        /// The keys are zero-based attribute indices. GetQstObject and VerifyPriors index it from 0
        /// to AttManager.Count - 1, and PrintToFile shows Key + 1 as the attribute number. The
        /// ProcessMessage handlers shift the keys whenever attributes are added, deleted or moved.
        /// </summary>
        public AcaImportancesDictionary AttImportancesScript { get; set; }

        public int ParMaxAtts { get; set; }
        public int ParNumAttsAtFirstStage { get; set; }
        public int ParNumAttsAtLastStage { get; set; }
        public int ParNumPairsPerStage { get; set; }
        public int CalMaxAtts { get; set; }

        public PrintSettings ExercisePS { get; set; }
        public PrintSettings DesignSettingsPS { get; set; }
        public PrintSettings AttributesPS { get; set; }
        public PrintSettings ProhibitionsPS { get; set; }

        public int QstOffset { get; set; }

        public bool NewExercise
        {
            get { return _newExercise; }
            set { _newExercise = value; }
        }

        /// <summary>
        /// Matches any question whose type is an ACA type and whose name starts with the exercise
        /// name plus "_", ignoring case. For an exercise "Cars", "cars_Pair2" counts but
        /// "CarsX_Pair2" does not. Several handlers use this to skip question upkeep while the
        /// exercise has no questions yet.
        /// </summary>
        public bool HasAnyQuestions()
        {
            return LighthouseProject.QuestionManager.Any(q => q.QuestionType.IsAca()
                && q.Name.StartsWith(Name + "_", StringComparison.OrdinalIgnoreCase));
        }

        public bool HasACAQuestions() => HasAnyQuestions();

        /// <summary>
        /// The number of this exercise's questions of an ACA question type, counted in the given
        /// question manager or else the project's (EQuestionType numbers the question types as
        /// QuestionType does).
        /// </summary>
        public int GetNumACAQuestions(EQuestionType.Enum questionType, IQuestionManager questionManager = null)
        {
            return (questionManager ?? LighthouseProject.QuestionManager).CountQuestionsWithPrefix(GetAcaQTypePrefix(questionType));
        }

        /// <summary>
        /// The name prefix of this exercise's questions of an ACA question type, e.g. "ACA1_Pair".
        /// </summary>
        public string GetAcaQTypePrefix(EQuestionType.Enum questionType)
        {
            return ((QuestionType)(int)questionType).GetQuestionPrefix(Name);
        }

        /// <summary>
        /// With a type, the count goes through the type's prefix. Without one, it counts every
        /// ACA-typed question that carries the exercise's "Name_" prefix, which is the same test
        /// HasAnyQuestions uses.
        /// </summary>
        public int GetNumQuestions(QuestionType? questionType = null)
        {
            if (questionType.HasValue)
            {
                return LighthouseProject.QuestionManager.CountQuestionsWithPrefix(questionType.Value.GetQuestionPrefix(Name));
            }

            return LighthouseProject.QuestionManager.Count(q => q.QuestionType.IsAca() && q.Name.StartsWith(Name + "_", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The caller must pass a name that begins with the type's prefix. The method only cuts off
        /// that many characters and parses the rest. With prefix "ACA1_Pair", "ACA1_Pair12" gives
        /// 12. "ACA1_Pair0" throws because the number must be positive, and "ACA1_PairX" throws
        /// because it cannot be parsed.
        /// </summary>
        public int GetQuestionNum(string strQName, QuestionType enumQType)
        {
            string strPrefix = enumQType.GetQuestionPrefix(Name);
            if (Int32.TryParse(strQName.Substring(strPrefix.Length), out int lQuestionNum))
            {
                if (lQuestionNum <= 0)
                {
                    throw new ArgumentException(String.Format("Question Number should always be greater than 0.  The number for {0} is {1}.", strQName, lQuestionNum));
                }
                return lQuestionNum;
            }
            throw new ArgumentException("Couldn't read Question Number from alleged Question Name " + strQName + ".");
        }

        /// <summary>
        /// The limit is the attribute count, capped at 20. With 25 attributes it is 20; with 7 it
        /// is 7.
        /// </summary>
        public int GetMaxAttributesInPairs()
        {
            return Math.Min(this.AttManager.Count, 20);
        }

        /// <summary>
        /// All five outputs depend only on the attribute and level counts. The first stage always
        /// uses 2 attributes. The last stage uses 3 once there are more than 2 attributes.
        /// </summary>
        public void GetRecommendedPairSettings(out int pairsMaxAtts,
            out int pairsNumAttsAtFirstStage, out int pairsNumAttsAtLastStage, out int numPairsPerStage,
            out int pairsNumQuestions)
        {
            pairsMaxAtts = GetMaxAttributesInPairs();
            pairsNumAttsAtFirstStage = 2;
            pairsNumAttsAtLastStage = 2;
            if (this.AttManager.Count > 2)
            {
                pairsNumAttsAtLastStage = 3;
            }
            // For example, 5 attributes with 20 levels in total give 3 * (20 - 5 - 1) - 20 = 22,
            // which is inside the 10 to 30 range. 4 attributes with 12 levels give 3 * 6 - 12 = 6,
            // which the clamp raises to 10.
            pairsNumQuestions = (3 * (this.AttManager.GetTotalLevelCount() - this.AttManager.Count - 1)) - this.AttManager.GetTotalLevelCount();
            if (pairsNumQuestions < 10)
            {
                pairsNumQuestions = 10;
            }
            if (pairsNumQuestions > 30)
            {
                pairsNumQuestions = 30;
            }
            // The pairs per stage follow the clamped count: 10 questions give 4 per stage, 11 to
            // 15 give 6, and anything above 15 gives 10. So the 22 from the example above gives
            // 10.
            if (pairsNumQuestions <= 10)
            {
                numPairsPerStage = 4;
            }
            else if (pairsNumQuestions <= 15)
            {
                numPairsPerStage = 6;
            }
            else
            {
                numPairsPerStage = 10;
            }
        }
        /// <summary>
        /// The number of calibration attributes is the attribute count capped at 6. Only a count of
        /// 2 or 3 gives 3 questions; every other count gives 5. So 8 attributes give 6 and 5, 3
        /// attributes give 3 and 3, and a single attribute gives 1 and 5.
        /// </summary>
        public void GetRecommendedCalibrationSettings(out int calMaxAtts, out int calNumQuestions)
        {
            calMaxAtts = this.AttManager.Count;
            if (calMaxAtts > 6)
            {
                calMaxAtts = 6;
            }
            if (calMaxAtts == 2 || calMaxAtts == 3)
            {
                calNumQuestions = 3;
            }
            else
            {
                calNumQuestions = 5;
            }
        }
        /// <summary>
        /// The design controls' names for the members above and below.
        /// </summary>
        public int GetMaxPairMaxAtts() => GetMaxAttributesInPairs();

        public void GetRecommendedACAPairSettings(out int pairsMaxAtts, out int pairsNumAttsAtFirstStage, out int pairsNumAttsAtLastStage, out int numPairsPerStage, out int pairsNumQuestions)
            => GetRecommendedPairSettings(out pairsMaxAtts, out pairsNumAttsAtFirstStage, out pairsNumAttsAtLastStage, out numPairsPerStage, out pairsNumQuestions);

        public void GetRecommendedACACalSettings(out int calMaxAtts, out int calNumQuestions) => GetRecommendedCalibrationSettings(out calMaxAtts, out calNumQuestions);

        /// <summary>
        /// SetNumQuestions for an EQuestionType (numbered as QuestionType is).
        /// </summary>
        public void SetNumACAQuestions(EQuestionType.Enum questionType, int count, int preferredQIdx) => SetNumQuestions((QuestionType)(int)questionType, count, preferredQIdx);

        /// <summary>
        /// The work is done synchronously before returning, so the returned task is already
        /// complete and awaiting it adds no concurrency.
        /// </summary>
        public Task SetNumACAQuestionsAsync(EQuestionType.Enum questionType, int count, int preferredQIdx)
        {
            SetNumACAQuestions(questionType, count, preferredQIdx);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Grows or shrinks one question type of this exercise to count. For pair and calibration
        /// requests it first makes sure the rating questions exist and that the importance count is
        /// up to date, so the usual order (ratings, then importances, then pairs, then
        /// calibrations) can be kept. The importance type calls itself recursively with count -1,
        /// and that value is always replaced here.
        /// </summary>
        public void SetNumQuestions(QuestionType questionType, int count, int preferredQIdx = -1)
        {
            if (!questionType.IsOneOf(QuestionType.AcaImportance, QuestionType.AcaPair, QuestionType.AcaCalibration))
            {
                throw new NotSupportedException("Only importance, pairs and calibrations are supported");
            }

            // For importances the requested count is ignored. The target is one question per
            // attribute when UseDefaultImportances is set, and zero otherwise, so turning defaults
            // off deletes them all.
            if (questionType == QuestionType.AcaImportance)
            {
                count = UseDefaultImportances ? AttManager.Count : 0;
            }
            else
            {
                // Ensure that ACA Ratings are first created before the importances
                if (GetNumQuestions(QuestionType.AcaRating) == 0)
                {
                    SetNumACARatQuestions(preferredQIdx);
                }

                // ensure that priors have been added before the pairs
                SetNumQuestions(QuestionType.AcaImportance, -1, preferredQIdx);
            }

            if (count > GetNumQuestions(questionType))
            {
                List<IQuestion> newQuestions = new List<IQuestion>();
                // Types for which IsAcaPrior is true get up to 3 questions per page; every other
                // type gets 1. The page-break test runs before each question is added, so the
                // batch never starts with a break.
                int lMaxQpP = questionType.IsAcaPrior() ? 3 : 1;
                string strQuestionPrefix = questionType.GetQuestionPrefix(Name);
                // New numbers continue from the highest number already used, not from the count.
                // If Pair1 to Pair5 exist and count is 7, the new questions are Pair6 and Pair7.
                int lMaxQNum = LighthouseProject.QuestionManager.GetMaxQuestionNumWithPrefix(strQuestionPrefix);
                int lQInPage = 0;
                // A trace with 1 question per page and three new questions gives Q1, PageBreak,
                // Q2, PageBreak, Q3. With 3 per page and four new questions it gives Q1, Q2, Q3,
                // PageBreak, Q4.
                for (int lCurrentCount = GetNumQuestions(questionType); lCurrentCount < count; lCurrentCount++)
                {
                    if (lQInPage == lMaxQpP)
                    {
                        lQInPage = 0;
                        string strName;
                        string strLabel;
                        LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out strName, out strLabel);
                        newQuestions.Add(new PageBreak { Name = strLabel });
                    }
                    lMaxQNum++;
                    lQInPage++;
                    newQuestions.Add(new AcaQuestion { Name = strQuestionPrefix + lMaxQNum, QuestionType = questionType });
                }

                if (newQuestions.Count > 0)
                {
                    // determine where to start this breadth of questions
                    int lAcaStartIdx = DetermineQuestionIndexAtEnd(questionType, preferredQIdx);

                    // When the item just before the insertion point is not a page break, a break
                    // is inserted to start a new page. The exception is a multi-per-page type
                    // whose previous item is the same type: the new questions then join that page
                    // without a break.
                    if (lAcaStartIdx > 0 && LighthouseProject.QuestionManager[lAcaStartIdx - 1].QuestionType != QuestionType.PageBreak)
                    {
                        if (lMaxQpP == 1 || LighthouseProject.QuestionManager[lAcaStartIdx - 1].QuestionType != questionType)
                        {
                            string strName;
                            string strLabel;
                            LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out strName, out strLabel);
                            LighthouseProject.QuestionManager.Insert(lAcaStartIdx, new PageBreak { Name = strLabel });
                            lAcaStartIdx++;
                        }
                    }

                    int i = 0;
                    for (; i < newQuestions.Count; i++)
                    {
                        LighthouseProject.QuestionManager.Insert(lAcaStartIdx + i, newQuestions[i]);
                    }

                    // After the batch, a closing break is added unless the batch ends the
                    // questionnaire or a break already follows it. This keeps the next page's
                    // content off the last new page.
                    if (lAcaStartIdx + i < LighthouseProject.QuestionManager.Count
                        && LighthouseProject.QuestionManager[lAcaStartIdx + i].QuestionType != QuestionType.PageBreak)
                    {
                        string strName;
                        string strLabel;
                        LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out strName, out strLabel);
                        LighthouseProject.QuestionManager.Insert(lAcaStartIdx + i, new PageBreak { Name = strLabel });
                    }
                }
            }
            else if (count < GetNumQuestions(questionType))
            {
                DeleteQuestionsAbove(questionType, count);
            }
        }

        /// <summary>
        /// Builds a fresh model from AttManager each time it is called. Every attribute is coded
        /// Linear and uses its internal label (or display text) with its a-priori ranking. Levels
        /// are numbered from 1 in list order, and blank level texts are replaced by
        /// ReplaceBlankLevelText. AttributeInfo caches the result.
        /// </summary>
        public IAttributeModel GetAttributeModel()
        {
            AttributeModel attributeModel = new AttributeModel();

            for (int i = 0; i < AttManager.Count; i++)
            {
                LhsConjointAttribute lhsConjointAttribute = AttManager[i];

                attributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.Linear;
                attributeModel.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(lhsConjointAttribute.GetInternalLabelOrDisplayText(),
                    lhsConjointAttribute.APrioriRanking, false, BRASATEC.Data.Abstractions.VariableType.Nominal, null));

                for (int j = 0; j <= lhsConjointAttribute.Count - 1; j++)
                {
                    attributeModel[i].Add(
                        new BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeLevel(
                            lhsConjointAttribute[j].GetInternalLabelOrDisplayText().ReplaceBlankLevelText(), j + 1));
                }
            }

            return attributeModel;
        }

        /// <summary>
        /// Texts come out in a fixed order: attribute texts first, then the importance scripts
        /// (only when scripts are the importance source), then the templates of each question type
        /// that has at least one question. A template whose type has no questions yields nothing,
        /// so its texts are not offered for editing.
        /// </summary>
        public IEnumerable<ProjectTextNode> GetStudyTexts()
        {
            foreach (var textNode in ExerciseStudyTextHelpers.GetAttributeManagerStudyTexts(this, AttManager))
            {
                yield return textNode;
            }

            if (!UseDefaultImportances && ImportancesSource == AcaImportancesSource.Script)
            {
                foreach (var pair in AttImportancesScript)
                {
                    yield return new ProjectTextNode(AcaNodeIds.GetImportanceScriptsId(this, pair.Key), pair.Value, false, SyntaxLanguage.None);
                }
            }
            if (LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaRating.GetQuestionPrefix(Name)) != -1)
            {
                foreach (var textNode in GetRatingsTemplateTexts())
                {
                    yield return textNode;
                }
            }
            if (LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaImportance.GetQuestionPrefix(Name)) != -1)
            {
                foreach (var textNode in GetImportancesTemplateTexts())
                {
                    yield return textNode;
                }
            }
            if (LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaPair.GetQuestionPrefix(Name)) != -1)
            {
                foreach (var textNode in GetPairsTemplateTexts())
                {
                    yield return textNode;
                }
            }
            if (LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaCalibration.GetQuestionPrefix(Name)) != -1)
            {
                foreach (var textNode in GetCalibrationTemplateTexts())
                {
                    yield return textNode;
                }
            }
        }

        /// <summary>
        /// The same dictionary passes through every setter in turn, and each setter removes the
        /// entries it uses. After the call, the dictionary holds only the ids that no part of this
        /// exercise claimed.
        /// </summary>
        public void SetStudyTexts(IDictionary<string, (int lineNumber, string text)> studyTexts)
        {
            ExerciseStudyTextHelpers.SetAttributeManagerStudyTexts(this, AttManager, studyTexts);
            SetRatingsTemplateTexts(studyTexts);
            SetImportancesTemplateTexts(studyTexts);
            SetPairsTemplateTexts(studyTexts);
            SetCalibrationTemplateTexts(studyTexts);
        }

        /// <summary>
        /// Appends errors and messages to errorQueryResults and does not throw. Attribute and
        /// template checks come first, then questionnaire layout checks written as local functions
        /// below. Most messages start with "ACA Exercise 'Name' - "; some randomization messages
        /// use their own lead text instead.
        /// </summary>
        public void StudyVerify(ErrorQueryResultList errorQueryResults)
        {
            const string cstrText = "' - ";

            string strPrefix = "ACA Exercise '" + Name + cstrText;

            bool blSampleStudy = LighthouseProject.IsSampleAcaStudy();

            AttManager.StudyVerify(LighthouseProject, _maxAcaAtts, _maxAcaLevels, errorQueryResults, strPrefix, blSampleStudy);
            ACARatTemplate.StudyVerify(LighthouseProject, errorQueryResults, strPrefix);
            ACAImpTemplate.StudyVerify(LighthouseProject, errorQueryResults, strPrefix);
            ACAParTemplate.StudyVerify(LighthouseProject, errorQueryResults, strPrefix);
            ACACalTemplate.StudyVerify(LighthouseProject, errorQueryResults, strPrefix);

            // The six calls cover every ordered pair of the four types, so ratings must come
            // before importances, pairs and calibrations, and so on down the chain. Each type must
            // also end on a different page from the next.
            VerifyQstPlacement(QuestionType.AcaRating, QuestionType.AcaImportance);
            VerifyQstPlacement(QuestionType.AcaRating, QuestionType.AcaPair);
            VerifyQstPlacement(QuestionType.AcaRating, QuestionType.AcaCalibration);
            VerifyQstPlacement(QuestionType.AcaImportance, QuestionType.AcaPair);
            VerifyQstPlacement(QuestionType.AcaImportance, QuestionType.AcaCalibration);
            VerifyQstPlacement(QuestionType.AcaPair, QuestionType.AcaCalibration);

            // Only pairs and calibrations are checked for numbering. Rating numbers follow
            // attribute positions and may have gaps (see SetNumACARatQuestions), so a 1..N check
            // would not fit them.
            VerifyQuestionsAreSequential(QuestionType.AcaPair);
            VerifyQuestionsAreSequential(QuestionType.AcaCalibration);

            VerifyCalibrationQuestionLayout();
            VerifyPriors();
            VerifyPriorPageOrQstRandomization(QuestionType.AcaPair);
            VerifyPriorPageOrQstRandomization(QuestionType.AcaCalibration);
            VerifyAcaPageRandomization();
            VerifyExerciseConsecutive();
            VerifyAcaLoops();

            // The helper fills lRandomBlockSet with a zero-based set index, which the message
            // shows plus 1. Set 0 is therefore reported as "Randomized Blocks Set 1".
            void VerifyExerciseConsecutive()
            {
                int lRandomBlockSet = 0;
                if (LighthouseProject.QuestionManager.IsPrefixPartiallyInRandomBlock(Name + "_", ref lRandomBlockSet))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + string.Format("The exercise is partially in a random block of Randomized Blocks Set {0}.  The entire exercise must be contained in a single block.", lRandomBlockSet + 1)));
                }
            }

            // This only applies to the horizontal layout. It walks from the first calibration
            // question for as many items as there are calibration questions. Any other item in
            // that span, a page break included, fails the check. So three calibrations at indexes
            // 20, 21 and 23 fail because index 22 holds something else.
            void VerifyCalibrationQuestionLayout()
            {
                if (ACACalTemplate.Layout != AcaCalibrationQuestionLayout.Horizontal)
                {
                    return;
                }

                int lNumCalQuestions = LighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.AcaCalibration.GetQuestionPrefix(Name));
                int lFirstCalIdx = LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaCalibration.GetQuestionPrefix(Name));
                bool blConsecutive = true;
                for (int i = 0; i < lNumCalQuestions; i++)
                {
                    if (LighthouseProject.QuestionManager[lFirstCalIdx + i].QuestionType != QuestionType.AcaCalibration)
                    {
                        blConsecutive = false;
                        break;
                    }
                }

                if (!blConsecutive)
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + "Calibration Questions - Format - With the ACA Calibration question layout set to horizontal, all ACA Calibration questions must be consecutive and on the same page.  Please reposition the ACA Calibration questions or change the layout to vertical."));
                }
            }

            // This runs only when importances come from scripts. If the script count differs from
            // the attribute count, one error is reported and the per-script checks are skipped.
            // Otherwise each script is checked as a numeric expression and named with its
            // one-based attribute number.
            void VerifyPriors()
            {
                if (UseDefaultImportances || ImportancesSource != AcaImportancesSource.Script)
                {
                    return;
                }

                if (AttManager.Count != AttImportancesScript.Count)
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + "Design - Importance Format - One or more of the attribute importances have been left blank.  Please specify an importance for each attribute by opening the ACA Settings dialog and clicking on the \"Specify Questions...\" button on the \"Priors\" tab."));
                    return;
                }

                for (int i = 0; i <= AttManager.Count - 1; i++)
                {
                    errorQueryResults.AddRange(LighthouseProject.VerifyNumericExpression(AttImportancesScript[i], string.Format("{0}Design - Importance Format - Attribute {1} Importance Script - ", strPrefix, i + 1), true));
                }
            }

            // This scans the whole questionnaire, not just this exercise. Any rating, importance,
            // pair or calibration question that takes part in page randomization is reported,
            // whichever exercise it belongs to.
            void VerifyAcaPageRandomization()
            {
                for (int i = 0; i < LighthouseProject.QuestionManager.Count; i++)
                {
                    QuestionType questionType = LighthouseProject.QuestionManager[i].QuestionType;
                    bool blIsAcaQuestion = questionType == QuestionType.AcaRating || questionType == QuestionType.AcaImportance
                        || questionType == QuestionType.AcaPair || questionType == QuestionType.AcaCalibration;
                    if (blIsAcaQuestion && LighthouseProject.QuestionManager.IsQuestionInvolvedInPageRandomization(i))
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Randomize Pages - " + string.Format("The question '{0}' is involved in a page randomization sequence.  {1} questions may not be randomized in a page randomization.", LighthouseProject.QuestionManager[i].Name, LighthouseProject.QuestionManager[i].QuestionType.ToDescription())));
                    }
                }
            }

            // The loop covers every ACA-typed question in the project. The shared message template
            // gets the question type as {0} and the question name as {1} from
            // VerifyQuestionNotInLoop, and each failure keeps the type of the result it returned.
            void VerifyAcaLoops()
            {
                foreach (IQuestion question in LighthouseProject.QuestionManager.Where(q => q.QuestionType.IsAca()))
                {
                    if (!question.VerifyQuestionNotInLoop(LighthouseProject, "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.", out ErrorQueryResult loopError))
                    {
                        errorQueryResults.Add(new ErrorQueryResult(loopError.Type, strPrefix + loopError.Message));
                    }
                }
            }

            // Names are built as prefix + 1 up to prefix + count. A question outside that range,
            // for example Pair7 when only five pair questions exist, is not checked here.
            void VerifyPriorPageOrQstRandomization(QuestionType enumType)
            {
                string strQPrefix = enumType.GetQuestionPrefix(Name);
                int lNumQuestions = LighthouseProject.QuestionManager.CountQuestionsWithPrefix(strQPrefix);
                for (int i = 0; i <= lNumQuestions - 1; i++)
                {
                    string strQName = strQPrefix + (i + 1);
                    if (LighthouseProject.QuestionManager.IsQuestionInvolvedInQuestionRandomization(strQName))
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Randomize Questions on a Page - " + string.Format("The question '{0}' is involved in a question randomization sequence.  {1} questions may not be randomized in a question randomization.", strQName, enumType.ToDescription())));
                    }
                }
            }

            // Both checks are skipped in AnalysisOnly mode, and they are also skipped when either
            // type has no questions. The same-page test is only reached after the order test
            // passes, so at most one error is reported for each pair of types.
            void VerifyQstPlacement(QuestionType enumBefore, QuestionType enumAfter)
            {
                if (LighthouseProject.StudyMode == ProjectMode.AnalysisOnly)
                {
                    return;
                }

                int lLastBeforeIdx = LighthouseProject.QuestionManager.GetLastIdxWithPrefix(enumBefore.GetQuestionPrefix(Name));
                if (lLastBeforeIdx < 0)
                {
                    return;
                }

                int lFirstAfterIdx = LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(enumAfter.GetQuestionPrefix(Name));
                if (lFirstAfterIdx < 0)
                {
                    return;
                }

                if (lLastBeforeIdx > lFirstAfterIdx)
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + string.Format("All {0} questions must come before all {1} questions in the questionnaire.", enumBefore.ToDescription(), enumAfter.ToDescription())));
                    return;
                }

                if (LighthouseProject.QuestionManager.OnSamePage(lLastBeforeIdx, lFirstAfterIdx))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + string.Format("{0} questions and {1} questions may not be on the same page.", enumBefore.ToDescription(), enumAfter.ToDescription())));
                }
            }

            // Expects prefix1 to prefixN, where N is the number of questions carrying the prefix,
            // to appear in rising positions. It stops at the first problem. If Pair1, Pair2 and
            // Pair4 exist, Pair3 is reported missing. If Pair2 sits before Pair1, the order error
            // names Pair1 and Pair2.
            void VerifyQuestionsAreSequential(QuestionType enumType)
            {
                if (LighthouseProject.StudyMode == ProjectMode.AnalysisOnly)
                {
                    return;
                }

                string strQPrefix = enumType.GetQuestionPrefix(Name);
                int lPrevIdx = -1;
                int lNumQuestions = LighthouseProject.QuestionManager.CountQuestionsWithPrefix(strQPrefix);
                for (int i = 0; i < lNumQuestions; i++)
                {
                    string strQName = strQPrefix + (i + 1);
                    int lIdx = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strQName);
                    if (lIdx == -1)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Missing or non-sequential " + enumType.ToDescription()
                            + " Question - the last ACA Question found was " + (lPrevIdx == -1 ? "none" : LighthouseProject.QuestionManager[lPrevIdx].Name)
                            + ".  It is expected that the next question would be " + strQName + " but that Question was not found."));
                        return;
                    }

                    if (lIdx < lPrevIdx)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + string.Format("{0} questions must be in the correct numeric order.  Currently question '{1}' comes after question '{2}'.", enumType.ToDescription(), strQPrefix + i, strQName)));
                        return;
                    }

                    lPrevIdx = lIdx;
                }
            }
        }

        /// <summary>
        /// Builds the "ACA" dictionary for the survey: always the attributes, prohibitions only
        /// when there are any, a "remove_importances" block only when the default importance
        /// questions are off, and "randomize_priors" only when that option is set.
        /// </summary>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            QstItemDictionary root = new QstItemDictionary("ACA", true);
            root.Add("attributes", AttManager.GetQstObject(scriptManager));

            if (AttManager.ProhibitionManager.Count > 0)
            {
                root.Add("prohibitions", AttManager.ProhibitionManager.GetAcaQstObject());
            }


            // With the Equal source the block is added empty. "group_means" carries the number of
            // preliminary respondents. "set_scores" holds one embedded-Perl conversion of each
            // importance script, in attribute order 0..Count-1, so AttImportancesScript needs a
            // key for every attribute.
            if (!UseDefaultImportances)
            {
                var ni = new QstItemDictionary("NO_IMP", true);

                if (ImportancesSource == AcaImportancesSource.GroupMeans)
                {
                    ni.Add("group_means", new QstInteger(ImpGroupMeansPrelimResps, -1));
                }
                else if (ImportancesSource == AcaImportancesSource.Script)
                {
                    var importanceScriptList = new QstItemList();
                    for (int i = 0; i <= AttManager.Count - 1; i++)
                    {
                        importanceScriptList.Add(new QstString(ScriptMethods.ScriptToEmbeddedPerl(AttImportancesScript[i], scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
                    }
                    ni.Add("set_scores", importanceScriptList);
                }

                root.Add("remove_importances", ni);
            }

            if (RandomizePriors)
            {
                root.Add("randomize_priors", new QstInteger(1, -1));
            }
            return root;
        }

        protected override bool SupportsConditionalPrice { get; }

        /// <summary>
        /// The getter builds the model on first use and returns the same instance afterwards.
        /// Attribute changes do not reset it, so a caller that changes the attributes must assign
        /// to this property to make the next get rebuild it.
        /// </summary>
        public override IAttributeTable AttributeInfo
        {
            get
            {
                if (_attributeInfo == null)
                {
                    _attributeInfo = GetAttributeModel();
                }
                return _attributeInfo;
            }
            // The assigned value is ignored. Any assignment, null included, only clears the cache.
            set { _attributeInfo = null; }
        }

        public override bool NoneParameter { get; set; }

        public override IConjointAnalysisModel CreateAnalysisModel()
        {
            return new AcaExerciseAnalysisModel(LighthouseProject) { ExerciseId = ExerciseId };
        }

        /// <summary>
        /// A sample ACA study without an ACA license is never reported as exceeded, and its error
        /// text is null. Otherwise only the attribute count is compared with the cached limit. For
        /// example, 12 attributes against a limit of 10 returns true with a message that names both
        /// numbers.
        /// </summary>
        public override bool IsLicenseExceeded(out string strError)
        {
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Aca)
                && LighthouseProject.IsSampleAcaStudy())
            {
                strError = null;
                return false;
            }

            int lNumAtts = AttManager.Count;
            bool blExceeded = false;
            strError = "";
            if (lNumAtts > _maxAcaAtts)
            {
                blExceeded = true;
                strError = "ACA excercise '" + Name + "' - " + string.Format("The number of attributes ({0}) in the exercise exceeds the licensed number of attributes ({1}).  Please reduce the number of attributes or contact Contoso Analytics to upgrade the system size.", lNumAtts, _maxAcaAtts);
            }
            return blExceeded;
        }

        public override bool VerifyForAnalysis(AnalysisType analysisType, IConjointAnalysisModel oExerciseAna, ref string strError)
        {
            return true;
        }

        public override int AttributeCount
        {
            get { return AttManager.Count; }
        }

        public override string Id
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// Events are matched by type, and most are acted on only when their ExerciseId is this
        /// exercise's. The "Can" events act as vetoes: returning Canceled() or a limit message
        /// stops the change, while falling through to the default response lets it go ahead. The
        /// matching "Added", "Deleted" and "Moved" events then apply the change to AttManager, the
        /// rating and importance questions, the importance scripts and the analysis data.
        /// </summary>
        public override MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> parameters)
        {
            switch (messageEvent)
            {
                case AttributeLevelsCanAddEvent canAddLevels:
                    if (canAddLevels.ExerciseId == ExerciseId)
                    {
                        if (!ShouldDeleteAnalysisRunsAndSimulations())
                        {
                            return Canceled();
                        }
                        // The check counts the levels the attribute would have after the addition.
                        // With 5 levels, 3 more and a limit of 7, the total is 8, so the addition
                        // is refused with a message. The confirmation prompt comes first, so the
                        // user may be asked before being told the limit would be exceeded.
                        if (AttManager[canAddLevels.AttributeIndex].Count + canAddLevels.Levels.Count > _maxAcaLevels)
                        {
                            return new MessageEventResponse(string.Format("The number of levels would exceed the maximum number of levels per attribute. (The maximum number of levels permitted per attribute by the ACA license size is {0}.)", _maxAcaLevels), this, true);
                        }
                        if (AttManager.QueryCancelAddLevels(canAddLevels.AttributeIndex))
                        {
                            return Canceled();
                        }
                    }
                    break;

                case AttributeLevelsAddedEvent levelsAdded:
                    if (levelsAdded.ExerciseId == ExerciseId)
                    {
                        HandleAddLevels(levelsAdded.AttributeIndex, levelsAdded.InsertIndex, levelsAdded.Levels);
                    }
                    break;

                case AttributeLevelsCanDeleteEvent canDeleteLevels:
                    if (canDeleteLevels.ExerciseId == ExerciseId)
                    {
                        if (!ShouldDeleteAnalysisRunsAndSimulations())
                        {
                            return Canceled();
                        }
                        if (AttManager.QueryCancelDeleteLevels(canDeleteLevels.AttributeIndex, canDeleteLevels.Levels))
                        {
                            return Canceled();
                        }
                    }
                    break;

                case AttributeLevelsDeletedEvent levelsDeleted:
                    if (levelsDeleted.ExerciseId == ExerciseId)
                    {
                        HandleDeleteLevels(levelsDeleted.AttributeIndex, levelsDeleted.Levels);
                    }
                    break;

                case AttributeLevelsCanMoveEvent canMoveLevels:
                    if (canMoveLevels.ExerciseId == ExerciseId && !ShouldDeleteAnalysisRunsAndSimulations())
                    {
                        return Canceled();
                    }
                    break;

                case AttributeLevelsMovedEvent levelsMoved:
                    if (levelsMoved.ExerciseId == ExerciseId)
                    {
                        if (levelsMoved.Direction == MoveDirection.Up)
                        {
                            HandleMoveLevsUp(levelsMoved.AttributeIndex, levelsMoved.Levels);
                        }
                        else if (levelsMoved.Direction == MoveDirection.Down)
                        {
                            HandleMoveLevsDown(levelsMoved.AttributeIndex, levelsMoved.Levels);
                        }
                    }
                    break;

                case AttributeRankOrdersCanChangeEvent _:
                    if (!ShouldDeleteAnalysisRunsAndSimulations())
                    {
                        return Canceled();
                    }
                    break;

                case AttributeRankOrdersChangedEvent rankOrdersChanged:
                    if (rankOrdersChanged.ExerciseId == ExerciseId)
                    {
                        // A ranking change can turn an attribute's rating question on or off. With
                        // 0 as the preferred index, SetNumACARatQuestions updates the existing
                        // rating set, creating or deleting individual questions.
                        if (HasAnyQuestions())
                        {
                            SetNumACARatQuestions(0);
                        }
                        DeleteAnalysisRunsAndSimulations();
                    }
                    break;

                case AttributesCanAddEvent canAddAttributes:
                    if (canAddAttributes.ExerciseId == ExerciseId)
                    {
                        if (!ShouldDeleteAnalysisRunsAndSimulations())
                        {
                            return Canceled();
                        }
                        if (AttManager.Count + canAddAttributes.Attributes.Count > _maxAcaAtts)
                        {
                            return new MessageEventResponse(string.Format("The number of attributes would exceed the maximum number of attributes. (The maximum number of attributes permitted by the ACA license size is {0}.)", _maxAcaAtts), this, true);
                        }
                    }
                    break;

                case AttributesAddedEvent attributesAdded:
                    if (attributesAdded.ExerciseId == ExerciseId)
                    {
                        HandleAddAttributes(attributesAdded.InsertIndex, attributesAdded.Attributes);
                    }
                    break;

                case AttributesCanDeleteEvent canDeleteAttributes:
                    if (canDeleteAttributes.ExerciseId == ExerciseId)
                    {
                        if (!ShouldDeleteAnalysisRunsAndSimulations())
                        {
                            return Canceled();
                        }
                        if (AttManager.QueryCancelDeleteAttributes(canDeleteAttributes.Attributes))
                        {
                            return Canceled();
                        }
                    }
                    break;

                case AttributesDeletedEvent attributesDeleted:
                    if (attributesDeleted.ExerciseId == ExerciseId)
                    {
                        HandleDeleteAttributes(attributesDeleted.Attributes);
                    }
                    break;

                case AttributesCanMoveEvent canMoveAttributes:
                    if (canMoveAttributes.ExerciseId == ExerciseId && !ShouldDeleteAnalysisRunsAndSimulations())
                    {
                        return Canceled();
                    }
                    break;

                case AttributesMovedEvent attributesMoved:
                    if (attributesMoved.ExerciseId == ExerciseId)
                    {
                        if (attributesMoved.Direction == MoveDirection.Up)
                        {
                            HandleMoveAttsUp(attributesMoved.Attributes);
                        }
                        else if (attributesMoved.Direction == MoveDirection.Down)
                        {
                            HandleMoveAttsDown(attributesMoved.Attributes);
                        }
                    }
                    break;

                case ExerciseCanDeleteEvent canDeleteExercise:
                    if (ExerciseType == canDeleteExercise.ExerciseType && ExerciseId == canDeleteExercise.ExerciseId)
                    {
                        if (!ShouldDeleteAnalysisRunsAndSimulations())
                        {
                            return Canceled();
                        }
                        // A Yes to this prompt comes after the data prompt above, so an exercise
                        // with collected data asks twice. The removal itself happens later, in the
                        // ExerciseDeletionRequestedEvent case.
                        string strMessage = "ACA questions should be removed by editing the exercise settings. If you delete one question in an ACA exercise you must delete the entire exercise. Are you sure you want to continue and delete the exercise '" + Name + "'?";
                        // Only a Yes answer lets the deletion go on; any other result cancels
                        // here.
                        if (((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(strMessage, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question, null) != UserInteractionResult.Yes)
                        {
                            return Canceled();
                        }
                    }
                    break;

                case ExerciseDeletionRequestedEvent deletionRequested:
                    if (ExerciseType == deletionRequested.ExerciseType && ExerciseId == deletionRequested.ExerciseId)
                    {
                        DeleteAnalysisRunsAndSimulations();
                        RemoveAllQuestions();
                    }
                    break;

                // This case fires when the exercise itself is renamed: the name test is
                // case-sensitive, while the prefix test below ignores case. Each question that
                // starts with the old "Name_" prefix gets its own rename broadcast that keeps the
                // suffix, so "Old_Pair3" becomes "New_Pair3". The loop stops at the first failed
                // response and returns it.
                case QuestionRenamedEvent questionRenamed when Name == questionRenamed.OldName:
                    Name = questionRenamed.NewName;
                    IQuestionManager questionManager = LighthouseProject.QuestionManager;
                    string strOldPrefix = questionRenamed.OldName + "_";
                    for (int i = 0; i < questionManager.Count; i++)
                    {
                        if (questionManager[i].Name.StartsWith(strOldPrefix, StringComparison.OrdinalIgnoreCase))
                        {
                            var renameEvent = new QuestionRenamedEvent
                            {
                                OldName = questionManager[i].Name,
                                NewName = questionRenamed.NewName + "_" + questionManager[i].Name.Substring(strOldPrefix.Length)
                            };
                            MessageEventResponse response = LighthouseProject.BroadcastMessage(renameEvent);
                            if (!response.Success)
                            {
                                return response;
                            }
                        }
                    }
                    break;
            }

            return new MessageEventResponse();

            // The only veto response used by the Can cases above, apart from the two license-limit
            // messages.
            MessageEventResponse Canceled()
            {
                return new MessageEventResponse("canceled", this, false);
            }

            // Attributes are inserted one by one at consecutive positions, starting at
            // insertIndex. After that, the rating questions are updated, the importance count is
            // reset to match the new attribute count, and the script keys are shifted so the
            // existing scripts stay with their attributes.
            void HandleAddAttributes(int insertIndex, IList<LhsConjointAttribute> attributes)
            {
                for (int i = 0; i < attributes.Count; i++)
                {
                    AttManager.HandleInsertAtt(attributes[i], insertIndex + i);
                }
                if (HasAnyQuestions())
                {
                    SetNumACARatQuestions(0);
                    SetNumQuestions(QuestionType.AcaImportance, -1, 0);
                }
                AttImportancesScript.HandleAddIndices(insertIndex, attributes.Count);
                DeleteAnalysisRunsAndSimulations();
            }

            void HandleDeleteAttributes(IEnumerable<int> attIndices)
            {
                // Removing from the highest index down keeps the lower indices valid. For indices
                // {1, 3}, removing 1 first would move the old 3 to 2, so 3 is removed first and
                // then 1.
                foreach (int attIndex in attIndices.OrderByDescending(index => index))
                {
                    AttManager.HandleRemoveAtt(attIndex);
                }
                if (HasAnyQuestions())
                {
                    SetNumACARatQuestions(0);
                    SetNumQuestions(QuestionType.AcaImportance, -1, 0);
                }
                AttImportancesScript.HandleDeleteIndices(attIndices);
                DeleteAnalysisRunsAndSimulations();
            }

            void HandleMoveAttsUp(IList<int> oAttIndices)
            {
                foreach (int attIndex in oAttIndices)
                {
                    AttManager.HandleMoveAttUp(attIndex);
                }
                HandleMoveAttsUp_QList(oAttIndices);
                AttImportancesScript.HandleMoveIndicesUp(oAttIndices);
                DeleteAnalysisRunsAndSimulations();
            }

            // Rating names follow attribute positions. When attribute n moves to n - 1 and only
            // one of the two positions has a rating question, that question takes the other
            // number. A deletion message is then broadcast for the name it had. When both
            // positions have questions, or neither does, the names still match and nothing
            // changes.
            void HandleMoveAttsUp_QList(IList<int> oAttIndices)
            {
                if (HasAnyQuestions())
                {
                    for (int i = 0; i < oAttIndices.Count; i++)
                    {
                        int lRatNum = oAttIndices[i] + 1;
                        if (lRatNum > 1)
                        {
                            string strRatName = QuestionType.AcaRating.GetQuestionPrefix(Name) + lRatNum;
                            int lRatIdx = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strRatName);
                            string strPriorRatName = QuestionType.AcaRating.GetQuestionPrefix(Name) + (lRatNum - 1);
                            int lPriorRatIdx = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strPriorRatName);
                            if (lRatIdx == -1 && lPriorRatIdx != -1)
                            {
                                LighthouseProject.QuestionManager[lPriorRatIdx].Name = strRatName;
                                var questions = new List<(string name, QuestionType enumType)> { (strPriorRatName, QuestionType.AcaRating) };
                                LighthouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent { Questions = questions, RemoveEmptyPages = true });
                            }
                            else if (lRatIdx != -1 && lPriorRatIdx == -1)
                            {
                                LighthouseProject.QuestionManager[lRatIdx].Name = strPriorRatName;
                                var questions = new List<(string name, QuestionType enumType)> { (strRatName, QuestionType.AcaRating) };
                                LighthouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent { Questions = questions, RemoveEmptyPages = true });
                            }
                        }
                    }
                }
                DeleteAnalysisRunsAndSimulations();
            }

            void HandleMoveAttsDown(IList<int> oAttIndices)
            {
                // Indices are handled from last to first so that moving one item down does not
                // push into another selected item. Moving 2 and 3 down moves 3 to 4 first and then
                // 2 to 3.
                for (int i = oAttIndices.Count - 1; i >= 0; i--)
                {
                    AttManager.HandleMoveAttDown(oAttIndices[i]);
                }
                HandleMoveAttsDown_QList(oAttIndices);
                AttImportancesScript.HandleMoveIndicesDown(oAttIndices);
                DeleteAnalysisRunsAndSimulations();
            }

            void HandleMoveAttsDown_QList(IList<int> oAttIndices)
            {
                if (HasAnyQuestions())
                {
                    for (int i = oAttIndices.Count - 1; i >= 0; i--)
                    {
                        int lRatNum = oAttIndices[i] + 1;
                        // The last attribute has no position below it, so numbers equal to the
                        // attribute count are skipped. Otherwise the logic mirrors the move-up
                        // case, using the rating numbered one higher.
                        if (lRatNum < AttManager.Count)
                        {
                            string strRatName = QuestionType.AcaRating.GetQuestionPrefix(Name) + lRatNum;
                            int lRatIdx = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strRatName);
                            string strNextRatName = QuestionType.AcaRating.GetQuestionPrefix(Name) + (lRatNum + 1);
                            int lNextRatIdx = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strNextRatName);
                            if (lRatIdx == -1 && lNextRatIdx != -1)
                            {
                                LighthouseProject.QuestionManager[lNextRatIdx].Name = strRatName;
                                var questions = new List<(string name, QuestionType enumType)> { (strNextRatName, QuestionType.AcaRating) };
                                LighthouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent { Questions = questions, RemoveEmptyPages = true });
                            }
                            else if (lRatIdx != -1 && lNextRatIdx == -1)
                            {
                                LighthouseProject.QuestionManager[lRatIdx].Name = strNextRatName;
                                var questions = new List<(string name, QuestionType enumType)> { (strRatName, QuestionType.AcaRating) };
                                LighthouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent { Questions = questions, RemoveEmptyPages = true });
                            }
                        }
                    }
                }
                DeleteAnalysisRunsAndSimulations();
            }

            // Level edits change no questions or scripts here; only AttManager is updated and the
            // analysis data removed. Levels are inserted at consecutive positions, starting at
            // lInsertIdx.
            void HandleAddLevels(int lAttributeIdx, int lInsertIdx, IList<LhsConjointLevel> aoLevels)
            {
                for (int i = 0; i < aoLevels.Count; i++)
                {
                    AttManager.HandleInsertLev(aoLevels[i], lAttributeIdx, lInsertIdx + i);
                }
                DeleteAnalysisRunsAndSimulations();
            }

            void HandleDeleteLevels(int lAttIdx, IList<int> oLevIndices)
            {
                // Levels are removed from the end of the list, and moving down also walks
                // backwards, so earlier indices stay valid. This assumes the index lists come in
                // ascending order.
                for (int i = oLevIndices.Count - 1; i >= 0; i--)
                {
                    AttManager.HandleRemoveLev(lAttIdx, oLevIndices[i]);
                }
                DeleteAnalysisRunsAndSimulations();
            }

            void HandleMoveLevsUp(int lAttIdx, IList<int> oLevIndices)
            {
                foreach (int levIndex in oLevIndices)
                {
                    AttManager.HandleMoveLevUp(lAttIdx, levIndex);
                }
                DeleteAnalysisRunsAndSimulations();
            }

            void HandleMoveLevsDown(int lAttIdx, IList<int> oLevIndices)
            {
                for (int i = oLevIndices.Count - 1; i >= 0; i--)
                {
                    AttManager.HandleMoveLevDown(lAttIdx, oLevIndices[i]);
                }
                DeleteAnalysisRunsAndSimulations();
            }

            // Each type is cut down to zero questions through the deletion messages of
            // DeleteQuestionsAbove, ratings first and calibrations last.
            void RemoveAllQuestions()
            {
                DeleteQuestionsAbove(QuestionType.AcaRating, 0);
                DeleteQuestionsAbove(QuestionType.AcaImportance, 0);
                DeleteQuestionsAbove(QuestionType.AcaPair, 0);
                DeleteQuestionsAbove(QuestionType.AcaCalibration, 0);
            }

            // With no data collected for this exercise the change goes ahead without a prompt.
            // Otherwise only an explicit Yes allows it; any other dialog result refuses it.
            bool ShouldDeleteAnalysisRunsAndSimulations()
            {
                if (!LighthouseProject.DataManager.HasDataForExercise(Name))
                {
                    return true;
                }

                string strMessage = "Making this change may invalidate data already collected prior to the change.  If you are currently fielding your survey, we recommend that you NOT make this change.  If you must make this change, press the Help button for more instructions.  If you proceed with this change you will still need to update your survey files in the field (web-based, Offline Surveys, and/or paper-and-pencil).\n\nAny existing analysis runs and simulations for this exercise will also be permanently deleted!\n\nWould you like to continue and make this change that will permanently delete any existing analysis runs and simulations and also may invalidate data already collected?";
                return ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(strMessage, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question, null) == UserInteractionResult.Yes;
            }

            // Both deletions are awaited synchronously. The handler therefore returns only after
            // runs and then simulations for this exercise name are gone, and any exception from
            // them surfaces here.
            void DeleteAnalysisRunsAndSimulations()
            {
                LighthouseProject.DataManager.DeleteRunsForExercise(Name).GetAwaiter().GetResult();
                LighthouseProject.DataManager.DeleteSimulations(Name).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Clears each template's ErrorString before a preview. The clearing happens for every
        /// template, whether or not its questions exist.
        /// </summary>
        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ACARatTemplate.ErrorString = string.Empty;
            ACAImpTemplate.ErrorString = string.Empty;
            ACAParTemplate.ErrorString = string.Empty;
            ACACalTemplate.ErrorString = string.Empty;
        }

        #endregion

        #region "Private functions"

        /// <summary>
        /// Deletes the highest-numbered question first and re-reads the highest number after each
        /// broadcast, until it is no higher than lMaxQuestionNum. With Pair1 to Pair8 and a limit
        /// of 5, Pair8, Pair7 and Pair6 are deleted. A limit of 0 deletes them all.
        /// </summary>
        private void DeleteQuestionsAbove(QuestionType enumType, int lMaxQuestionNum)
        {
            string strQuestionPrefix = enumType.GetQuestionPrefix(Name);
            int lMaxQNum = LighthouseProject.QuestionManager.GetMaxQuestionNumWithPrefix(strQuestionPrefix);
            while (lMaxQNum > lMaxQuestionNum)
            {
                string strQuestion = strQuestionPrefix + lMaxQNum;
                var questions = new List<(string name, QuestionType enumType)> { (strQuestion, enumType) };
                LighthouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent { Questions = questions, RemoveEmptyPages = true });
                lMaxQNum = LighthouseProject.QuestionManager.GetMaxQuestionNumWithPrefix(strQuestionPrefix);
            }
        }

        /// <summary>
        /// Finds where a new block of enumType should go. First choice is right after the type's
        /// own last question. Next is after the last question of the nearest lower type
        /// (calibration, then pair, importance, rating). Next is before the first question of a
        /// higher type, checked from importance upwards. Last is lPreferredQIdx, or the end of the
        /// list when it is -1. For example, adding pairs with importances ending at index 18 gives
        /// 19.
        /// </summary>
        private int DetermineQuestionIndexAtEnd(QuestionType enumType, int lPreferredQIdx)
        {
            int lQuestionIndex = 0;
            if (HasAnyQuestions())
            {
                lQuestionIndex = LighthouseProject.QuestionManager.GetLastIdxWithPrefix(enumType.GetQuestionPrefix(Name)) + 1;
                // GetLastIdxWithPrefix returns -1 when the type is absent, so an index of 0 here
                // means "not found". It does not mean the first position.
                if (lQuestionIndex == 0)
                {
                    QuestionType tmpType = enumType;
                    while (ChgEnumTypeOneLower(ref tmpType))
                    {
                        lQuestionIndex = LighthouseProject.QuestionManager.GetLastIdxWithPrefix(tmpType.GetQuestionPrefix(Name)) + 1;
                        if (lQuestionIndex != 0) break;
                    }
                    // The lower search leaves tmpType at AcaRating. The upward search therefore
                    // checks importance, pair and calibration, and returns the first index of the
                    // first type it finds.
                    if (lQuestionIndex == 0)
                    {
                        while (ChgEnumTypeOneHigher(ref tmpType))
                        {
                            lQuestionIndex = LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(tmpType.GetQuestionPrefix(Name));
                            if (lQuestionIndex != -1) break;
                        }
                        if (lQuestionIndex == -1)
                        {
                            lQuestionIndex = lPreferredQIdx != -1 ? lPreferredQIdx : LighthouseProject.QuestionManager.Count;
                        }
                    }
                }
            }
            else
            {
                lQuestionIndex = lPreferredQIdx != -1 ? lPreferredQIdx : LighthouseProject.QuestionManager.Count;
            }

            return lQuestionIndex;
        }

        /// <summary>
        /// Makes the rating questions match the attributes. Only attributes whose APrioriRanking is
        /// None get a rating question, and each question is numbered by its attribute's one-based
        /// position. With four attributes where the second is ranked, the questions are Rating1,
        /// Rating3 and Rating4, placed 3 to a page.
        /// </summary>
        private void SetNumACARatQuestions(int lPreferredQIdx)
        {
            string strRatPrefix = QuestionType.AcaRating.GetQuestionPrefix(Name);
            if (GetNumQuestions(QuestionType.AcaRating) == 0)
            {
                List<IQuestion> newQuestions = new List<IQuestion>();
                int lQInPage = 0;
                for (int lAttIdx = 0; lAttIdx < AttManager.Count; lAttIdx++)
                {
                    if (AttManager[lAttIdx].APrioriRanking == AttributeRankOrder.None)
                    {
                        if (lQInPage == 3)
                        {
                            lQInPage = 0;
                            string strName;
                            string strLabel;
                            LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out strName, out strLabel);
                            newQuestions.Add(new PageBreak { Name = strLabel });
                        }
                        lQInPage++;
                        newQuestions.Add(new AcaQuestion { Name = strRatPrefix + (lAttIdx + 1), QuestionType = QuestionType.AcaRating });
                    }
                }

                if (newQuestions.Count > 0)
                {
                    // The page breaks around the new block follow the same rule as
                    // SetNumQuestions, except that a leading break is always added when the
                    // previous item is not a break.
                    int lAcaStartIdx = DetermineQuestionIndexAtEnd(QuestionType.AcaRating, lPreferredQIdx);
                    if (lAcaStartIdx > 0 && LighthouseProject.QuestionManager[lAcaStartIdx - 1].QuestionType != QuestionType.PageBreak)
                    {
                        string strName;
                        string strLabel;
                        LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out strName, out strLabel);
                        LighthouseProject.QuestionManager.Insert(lAcaStartIdx, new PageBreak { Name = strLabel });
                        lAcaStartIdx++;
                    }

                    int lOffset = 0;
                    for (; lOffset < newQuestions.Count; lOffset++)
                    {
                        LighthouseProject.QuestionManager.Insert(lAcaStartIdx + lOffset, newQuestions[lOffset]);
                    }

                    if (lAcaStartIdx + lOffset < LighthouseProject.QuestionManager.Count
                        && LighthouseProject.QuestionManager[lAcaStartIdx + lOffset].QuestionType != QuestionType.PageBreak)
                    {
                        string strName;
                        string strLabel;
                        LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out strName, out strLabel);
                        LighthouseProject.QuestionManager.Insert(lAcaStartIdx + lOffset, new PageBreak { Name = strLabel });
                    }
                }
            }
            else
            {
                // When the ratings already exist, questions numbered above the attribute count are
                // deleted first. Then each position is reconciled: a question whose attribute is
                // ranked is deleted through a message, and a missing question for an unranked
                // attribute is inserted on its own, with no page breaks added.
                DeleteQuestionsAbove(QuestionType.AcaRating, AttManager.Count);
                for (int lAttIdx = 0; lAttIdx < AttManager.Count; lAttIdx++)
                {
                    string ratingQuestionLabel = $"{strRatPrefix}{lAttIdx + 1}";
                    int lQuestionIdx = LighthouseProject.QuestionManager.IndexOf(q => q.Name == ratingQuestionLabel);
                    if (lQuestionIdx > -1 && AttManager[lAttIdx].APrioriRanking != AttributeRankOrder.None)
                    {
                        var questions = new List<(string name, QuestionType enumType)> { (ratingQuestionLabel, QuestionType.AcaRating) };
                        LighthouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent { Questions = questions, RemoveEmptyPages = true });
                    }
                    else if (lQuestionIdx == -1 && AttManager[lAttIdx].APrioriRanking == AttributeRankOrder.None)
                    {
                        lQuestionIdx = DetermineQuestionIndexInOrder(QuestionType.AcaRating, lAttIdx + 1, lPreferredQIdx);
                        LighthouseProject.QuestionManager.Insert(lQuestionIdx, new AcaQuestion { Name = ratingQuestionLabel, QuestionType = QuestionType.AcaRating });
                    }
                }
            }

            // Looks for an insertion point among the existing ratings. Each probe in the first
            // loop overwrites lIdx, so the loop ends holding one past the index of the question
            // numbered attribute - 1, or -1 when that question is absent. Next comes the index of
            // the first higher-numbered question, and last the general end-of-block position.
            int DetermineQuestionIndexInOrder(QuestionType questionType, int attribute, int preferredQIdx)
            {
                int lIdx = -1;
                for (int lNum = 1; lNum <= attribute - 1; lNum++)
                {
                    string strName = questionType.GetQuestionPrefix(Name) + lNum;
                    lIdx = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strName);
                    if (lIdx != -1)
                    {
                        lIdx++;
                    }
                }

                if (lIdx == -1)
                {
                    int lAttCount = AttManager.Count;
                    for (int lNum = attribute + 1; lNum <= lAttCount; lNum++)
                    {
                        string strName = questionType.GetQuestionPrefix(Name) + lNum;
                        lIdx = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strName);
                        if (lIdx != -1)
                        {
                            break;
                        }
                    }
                }

                if (lIdx == -1)
                {
                    lIdx = DetermineQuestionIndexAtEnd(questionType, preferredQIdx);
                }
                return lIdx;
            }
        }

        /// <summary>
        /// The order in which these yield must stay in line with the ids that
        /// SetRatingsTemplateTexts looks up. Scale header and anchors are HTML nodes with their own
        /// ids; the other texts go through the shared helper.
        /// </summary>
        private IEnumerable<ProjectTextNode> GetRatingsTemplateTexts()
        {
            AcaRatingsTemplate template = ACARatTemplate;
            yield return ExerciseStudyTextHelpers.GetHeader1(this, QuestionType.AcaRating, template.Header1Text);
            yield return ExerciseStudyTextHelpers.GetHeader2(this, QuestionType.AcaRating, template.Header2Text);
            yield return new ProjectTextNode(AcaNodeIds.GetScaleHeaderId(this, QuestionType.AcaRating), template.ScaleHeaderText.Text, true, SyntaxLanguage.Html);
            yield return ExerciseStudyTextHelpers.GetFooter(this, QuestionType.AcaRating, template.FooterText);
            for (int i = 0; i < template.Anchors.Count; i++)
            {
                yield return new ProjectTextNode(AcaNodeIds.GetAnchorId(this, QuestionType.AcaRating, i), template.Anchors[i].Text, true, SyntaxLanguage.Html);
            }
            yield return ExerciseStudyTextHelpers.GetError(this, QuestionType.AcaRating, template.ErrorString);
        }

        private IEnumerable<ProjectTextNode> GetImportancesTemplateTexts()
        {
            AcaImportancesTemplate template = ACAImpTemplate;
            yield return ExerciseStudyTextHelpers.GetHeader1(this, QuestionType.AcaImportance, template.Header1Text);
            yield return ExerciseStudyTextHelpers.GetHeader2(this, QuestionType.AcaImportance, template.Header2Text);
            yield return new ProjectTextNode(AcaNodeIds.GetScaleHeaderId(this, QuestionType.AcaImportance), template.ScaleHeaderText.Text, true, SyntaxLanguage.Html);
            yield return new ProjectTextNode(AcaNodeIds.GetLevelTextId(this), template.LevelText.Text, true, SyntaxLanguage.Html);
            yield return ExerciseStudyTextHelpers.GetFooter(this, QuestionType.AcaImportance, template.FooterText);
            for (int i = 0; i < template.Anchors.Count; i++)
            {
                yield return new ProjectTextNode(AcaNodeIds.GetAnchorId(this, QuestionType.AcaImportance, i), template.Anchors[i].Text, true, SyntaxLanguage.Html);
            }
            yield return ExerciseStudyTextHelpers.GetError(this, QuestionType.AcaImportance, template.ErrorString);
        }

        private IEnumerable<ProjectTextNode> GetPairsTemplateTexts()
        {
            AcaPairsTemplate template = ACAParTemplate;
            yield return ExerciseStudyTextHelpers.GetHeader1(this, QuestionType.AcaPair, template.Header1Text);
            yield return ExerciseStudyTextHelpers.GetHeader2(this, QuestionType.AcaPair, template.Header2Text);
            yield return ExerciseStudyTextHelpers.GetOrText(this, template.OrText);
            yield return ExerciseStudyTextHelpers.GetFooter(this, QuestionType.AcaPair, template.FooterText);
            for (int i = 0; i < template.Anchors.Count; i++)
            {
                yield return new ProjectTextNode(AcaNodeIds.GetAnchorId(this, QuestionType.AcaPair, i), template.Anchors[i].Text, true, SyntaxLanguage.Html);
            }
            yield return ExerciseStudyTextHelpers.GetError(this, QuestionType.AcaPair, template.ErrorString);
        }

        private IEnumerable<ProjectTextNode> GetCalibrationTemplateTexts()
        {
            AcaCalibrationsTemplate template = ACACalTemplate;
            yield return ExerciseStudyTextHelpers.GetHeader1(this, QuestionType.AcaCalibration, template.Header1Text);
            yield return ExerciseStudyTextHelpers.GetHeader2(this, QuestionType.AcaCalibration, template.Header2Text);
            yield return ExerciseStudyTextHelpers.GetFooter(this, QuestionType.AcaCalibration, template.FooterText);
            yield return ExerciseStudyTextHelpers.GetError(this, QuestionType.AcaCalibration, template.ErrorString);
        }

        /// <summary>
        /// Takes the entry out of the dictionary as it reads it, so each id is used once and
        /// leftover ids can be detected by the caller. The line number is ignored.
        /// </summary>
        private static bool TryTakeStudyText(IDictionary<string, (int lineNumber, string text)> studyTexts, string id, out string text)
        {
            if (studyTexts.TryGetValue(id, out var entry))
            {
                text = entry.text;
                studyTexts.Remove(id);
                return true;
            }

            text = null;
            return false;
        }

        /// <summary>
        /// Each text is replaced only when its id is present, so a partial dictionary leaves the
        /// other template texts as they were.
        /// </summary>
        private void SetRatingsTemplateTexts(IDictionary<string, (int lineNumber, string text)> studyTexts)
        {
            AcaRatingsTemplate template = ACARatTemplate;
            string studyText;
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetHeader1Id(this, QuestionType.AcaRating), out studyText))
            {
                template.Header1Text.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetHeader2Id(this, QuestionType.AcaRating), out studyText))
            {
                template.Header2Text.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetFooterId(this, QuestionType.AcaRating), out studyText))
            {
                template.FooterText.Text = studyText;
            }
            for (int i = 0; i < template.Anchors.Count; i++)
            {
                if (TryTakeStudyText(studyTexts, AcaNodeIds.GetAnchorId(this, QuestionType.AcaRating, i), out studyText))
                {
                    template.Anchors[i].Text = studyText;
                }
            }
            if (TryTakeStudyText(studyTexts, AcaNodeIds.GetScaleHeaderId(this, QuestionType.AcaRating), out studyText))
            {
                template.ScaleHeaderText.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetErrorId(this, QuestionType.AcaRating), out studyText))
            {
                template.ErrorString = studyText;
            }
        }

        private void SetImportancesTemplateTexts(IDictionary<string, (int lineNumber, string text)> studyTexts)
        {
            AcaImportancesTemplate template = ACAImpTemplate;
            string studyText;
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetHeader1Id(this, QuestionType.AcaImportance), out studyText))
            {
                template.Header1Text.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetHeader2Id(this, QuestionType.AcaImportance), out studyText))
            {
                template.Header2Text.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetFooterId(this, QuestionType.AcaImportance), out studyText))
            {
                template.FooterText.Text = studyText;
            }
            for (int i = 0; i < template.Anchors.Count; i++)
            {
                if (TryTakeStudyText(studyTexts, AcaNodeIds.GetAnchorId(this, QuestionType.AcaImportance, i), out studyText))
                {
                    template.Anchors[i].Text = studyText;
                }
            }

            // Replacements are gathered in a separate Dictionary and written back after the loop,
            // so AttImportancesScript is not changed while its own foreach is running. Keys are
            // kept, and only the script texts can change.
            var importanceScripts = new Dictionary<int, string>();
            foreach (KeyValuePair<int, string> pair in AttImportancesScript)
            {
                string scriptText = pair.Value;
                if (TryTakeStudyText(studyTexts, AcaNodeIds.GetImportanceScriptsId(this, pair.Key), out studyText))
                {
                    scriptText = studyText;
                }
                importanceScripts.Add(pair.Key, scriptText);
            }
            AttImportancesScript.Clear();
            foreach (KeyValuePair<int, string> pair in importanceScripts)
            {
                AttImportancesScript.Add(pair.Key, pair.Value);
            }

            if (TryTakeStudyText(studyTexts, AcaNodeIds.GetScaleHeaderId(this, QuestionType.AcaImportance), out studyText))
            {
                template.ScaleHeaderText.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, AcaNodeIds.GetLevelTextId(this), out studyText))
            {
                template.LevelText.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetErrorId(this, QuestionType.AcaImportance), out studyText))
            {
                template.ErrorString = studyText;
            }
        }

        private void SetPairsTemplateTexts(IDictionary<string, (int lineNumber, string text)> studyTexts)
        {
            AcaPairsTemplate template = ACAParTemplate;
            string studyText;
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetHeader1Id(this, QuestionType.AcaPair), out studyText))
            {
                template.Header1Text.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetHeader2Id(this, QuestionType.AcaPair), out studyText))
            {
                template.Header2Text.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetFooterId(this, QuestionType.AcaPair), out studyText))
            {
                template.FooterText.Text = studyText;
            }
            for (int i = 0; i < template.Anchors.Count; i++)
            {
                if (TryTakeStudyText(studyTexts, AcaNodeIds.GetAnchorId(this, QuestionType.AcaPair, i), out studyText))
                {
                    template.Anchors[i].Text = studyText;
                }
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetOrTextId(this), out studyText))
            {
                template.OrText.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetErrorId(this, QuestionType.AcaPair), out studyText))
            {
                template.ErrorString = studyText;
            }
        }

        private void SetCalibrationTemplateTexts(IDictionary<string, (int lineNumber, string text)> studyTexts)
        {
            AcaCalibrationsTemplate template = ACACalTemplate;
            string studyText;
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetHeader1Id(this, QuestionType.AcaCalibration), out studyText))
            {
                template.Header1Text.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetHeader2Id(this, QuestionType.AcaCalibration), out studyText))
            {
                template.Header2Text.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetFooterId(this, QuestionType.AcaCalibration), out studyText))
            {
                template.FooterText.Text = studyText;
            }
            if (TryTakeStudyText(studyTexts, ExerciseNodeIds.GetErrorId(this, QuestionType.AcaCalibration), out studyText))
            {
                template.ErrorString = studyText;
            }
        }

        /// <summary>
        /// Steps down the fixed order rating, importance, pair, calibration. Rating and every
        /// non-ACA type are left as they are and return false, which ends the search loops.
        /// </summary>
        internal static bool ChgEnumTypeOneLower(ref QuestionType enumType)
        {
            bool blChanged = false;
            switch (enumType)
            {
                case QuestionType.AcaCalibration:
                    enumType = QuestionType.AcaPair;
                    blChanged = true;
                    break;
                case QuestionType.AcaPair:
                    enumType = QuestionType.AcaImportance;
                    blChanged = true;
                    break;
                case QuestionType.AcaImportance:
                    enumType = QuestionType.AcaRating;
                    blChanged = true;
                    break;
            }
            return blChanged;
        }

        /// <summary>
        /// The mirror of ChgEnumTypeOneLower. Calibration and non-ACA types return false.
        /// </summary>
        internal static bool ChgEnumTypeOneHigher(ref QuestionType enumType)
        {
            bool blChanged = false;
            switch (enumType)
            {
                case QuestionType.AcaRating:
                    enumType = QuestionType.AcaImportance;
                    blChanged = true;
                    break;
                case QuestionType.AcaImportance:
                    enumType = QuestionType.AcaPair;
                    blChanged = true;
                    break;
                case QuestionType.AcaPair:
                    enumType = QuestionType.AcaCalibration;
                    blChanged = true;
                    break;
            }
            return blChanged;
        }
        #endregion "Private functions"

        #region "ICloneable implementation"

        /// <summary>
        /// Builds a new instance for the same project. Name, id and the scalar settings are copied,
        /// and the collections, templates and print settings are cloned. The constructor reads the
        /// license limits again. AttributeInfo starts empty and is rebuilt on first use.
        /// </summary>
        public AcaExercise Clone()
        {
            return new AcaExercise(LighthouseProject)
            {
                Name = Name,
                ExerciseLabel = ExerciseLabel,
                ExerciseId = ExerciseId,
                AttManager = AttManager.Clone(),
                ACACalTemplate = ACACalTemplate.Clone(),
                ACAImpTemplate = ACAImpTemplate.Clone(),
                ACAParTemplate = ACAParTemplate.Clone(),
                ACARatTemplate = ACARatTemplate.Clone(),
                AttImportancesScript = AttImportancesScript.Clone(),
                CalMaxAtts = CalMaxAtts,
                ImpGroupMeansPrelimResps = ImpGroupMeansPrelimResps,
                ImportancesSource = ImportancesSource,
                NewExercise = NewExercise,
                ParMaxAtts = ParMaxAtts,
                ParNumAttsAtFirstStage = ParNumAttsAtFirstStage,
                ParNumAttsAtLastStage = ParNumAttsAtLastStage,
                ParNumPairsPerStage = ParNumPairsPerStage,
                RandomizePriors = RandomizePriors,
                UseDefaultImportances = UseDefaultImportances,
                ExercisePS = ExercisePS.Clone(),
                DesignSettingsPS = DesignSettingsPS.Clone(),
                AttributesPS = AttributesPS.Clone(),
                ProhibitionsPS = ProhibitionsPS.Clone()
            };
        }

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        #region "IPrintSurvey Implementation"
        /// <summary>
        /// Only the Text method yields a node. It is one parent node for the exercise with three
        /// children, in this order: design settings, attributes and levels, prohibitions.
        /// SetTreeViewNodes relies on that order.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.PrintSurveyMethod enumMethod)
        {
            if (enumMethod == PrintSurveyMethod.Text)
            {
                CheckTreeViewNode parent = ExercisePS.GetCheckTreeViewNode();
                parent.Name = Name;
                CheckTreeViewNode child = DesignSettingsPS.GetCheckTreeViewNode();
                child.Name = "Design Settings";
                parent.Children.Add(child);
                child = AttributesPS.GetCheckTreeViewNode();
                child.Name = "Attributes and Levels";
                parent.Children.Add(child);
                child = ProhibitionsPS.GetCheckTreeViewNode();
                child.Name = "Prohibitions";
                parent.Children.Add(child);

                yield return parent;
            }
        }

        /// <summary>
        /// Takes this exercise's node from the front of the list, and its three children from the
        /// front of its child list, in the order GetTreeViewNodes built them. Each item is removed
        /// after it is read, so whatever follows is at the front for the next reader. Returns true
        /// if any of the four settings changed.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.PrintSurveyMethod enumMethod)
        {
            bool anySettingChanged = false;
            if (enumMethod == PrintSurveyMethod.Text)
            {
                CheckTreeViewNode parentNode = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);
                if (ExercisePS.SetCheckTreeViewNode(parentNode))
                {
                    anySettingChanged = true;
                }
                CheckTreeViewNode child = parentNode.Children[0];
                parentNode.Children.RemoveAt(0);
                if (DesignSettingsPS.SetCheckTreeViewNode(child))
                {
                    anySettingChanged = true;
                }
                child = parentNode.Children[0];
                parentNode.Children.RemoveAt(0);
                if (AttributesPS.SetCheckTreeViewNode(child))
                {
                    anySettingChanged = true;
                }
                child = parentNode.Children[0];
                parentNode.Children.RemoveAt(0);
                if (ProhibitionsPS.SetCheckTreeViewNode(child))
                {
                    anySettingChanged = true;
                }
            }

            return anySettingChanged;
        }

        /// <summary>
        /// Nothing is printed unless the exercise node is checked or bForce is set. Each section
        /// has the same test against its own setting. The pairs and calibration question counts
        /// printed are the live counts of questions, not stored values.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref System.Collections.Hashtable dictSettings)
        {
            if (!ExercisePS.Checked && !bForce) return;

            oFile.Header2(Name + " Exercise");
            if (DesignSettingsPS.Checked | bForce)
            {
                oFile.Header2("Design Settings");

                if (RandomizePriors) oFile.WriteLine("Randomize Attribute Order in Rating and Importance Questions");
                if (ACARatTemplate.RandomizeLevelOrder) oFile.WriteLine("Randomize Level Order in Rating Questions");

                oFile.WriteLine("");
                if (UseDefaultImportances)
                {
                    oFile.WriteLine("Use Default ACA Importance Questions");
                }
                else if (ImportancesSource == AcaImportancesSource.GroupMeans)
                {
                    oFile.WriteLine("Use Group Means for Prior Importances");
                    oFile.Label2("Number of Preliminary Respondents before Using Group Means");
                    oFile.WriteLine(ImpGroupMeansPrelimResps.ToString());
                }
                else if (ImportancesSource == AcaImportancesSource.Equal)
                {
                    oFile.WriteLine("Set Prior Importances Equal for All Attributes");
                }
                else if (ImportancesSource == AcaImportancesSource.Script)
                {
                    oFile.WriteLine("Set Prior Importances Based on other Questions");
                    foreach (var pair in AttImportancesScript)
                    {
                        oFile.Label2($"Attribute {pair.Key + 1}");
                        oFile.BRASATECScript(pair.Value);
                        oFile.WriteLine("");
                    }
                }

                oFile.WriteLine("");
                oFile.Label2("Maximum Attributes for Pairs Section");
                oFile.WriteLine(ParMaxAtts.ToString());
                oFile.Label2("Number of Pairs Questions");
                oFile.WriteLine(LighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.AcaPair.GetQuestionPrefix(Name)).ToString());
                oFile.Label2("Number of Pairs Questions at Each Stage");
                oFile.WriteLine(ParNumPairsPerStage.ToString());
                oFile.Label2("Number of Attributes in Each Pairs Question in the First Stage");
                oFile.WriteLine(ParNumAttsAtFirstStage.ToString());
                oFile.Label2("Number of Attributes in Each Pairs Question in the Last Stage");
                oFile.WriteLine(ParNumAttsAtLastStage.ToString());

                oFile.WriteLine("");
                oFile.Label2("Number of Calibration Concepts");
                oFile.WriteLine(LighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.AcaCalibration.GetQuestionPrefix(Name)).ToString());
                oFile.Label2("Number of Attributes in Each Calibration Concept");
                oFile.WriteLine(CalMaxAtts.ToString());
                oFile.Label2("Minimum Concept Response");
                oFile.WriteLine(ACACalTemplate.CalAnchorMin.ToString());
                oFile.Label2("Maximum Concept Response");
                oFile.WriteLine(ACACalTemplate.CalAnchorMax.ToString());
            }

            if (AttributesPS.Checked | bForce)
            {
                oFile.Header2("Attributes and Levels");

                oFile.Header3("Display Text");
                AttManager.PrintToFile(oFile, dictSettings);

                oFile.Header3("Internal Labels");
                // The same AttManager.PrintToFile call prints internal labels instead of display
                // text while this key is present. Hashtable.Add throws on a duplicate key, so each
                // temporary key is removed right after the call that uses it.
                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS, null);
                AttManager.PrintToFile(oFile, dictSettings);
                dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS);
            }

            if (ProhibitionsPS.Checked | bForce)
            {
                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE, 2);
                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, AttManager);
                AttManager.ProhibitionManager.PrintToFile(oFile, dictSettings, bForce);
                dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
                dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE);
            }
        }
        #endregion

        #region "InterFace IManageExportSymbols Implementation "

        public IEnumerable<string> FriendlyItems
        {
            get { return Enumerable.Empty<string>(); }
        }

        public IEnumerable<string> AllSymbolNames
        {
            get { return Enumerable.Empty<string>(); }
        }

        /// <summary>
        /// Symbols exist only when the default importance questions are off. There is one per
        /// attribute, named with the importance prefix and the one-based attribute number, and each
        /// gets its zero-based index. The cancellation token is checked before each symbol.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
        {
            List<UploadSymbol> uploadSymbols = new List<UploadSymbol>();
            if (!UseDefaultImportances)
            {
                for (int i = 1; i <= AttManager.Count; i++)
                {
                    string strQImp = QuestionType.AcaImportance.GetQuestionPrefix(Name) + i;
                    cancellationToken.ThrowIfCancellationRequested();
                    progress?.Report(new ProgressUpdate(0d, $"Loading upload symbol {strQImp}"));
                    uploadSymbols.Add(AcaQuestion.CreateAcaImportanceSymbol(strQImp, this, enumType, this, new object[] { strQImp, this, i - 1 }));
                }
            }

            return uploadSymbols;
        }

        public DataCategory Category { get => DataCategory.AcaImportance; }

        /// <summary>
        /// Export symbols of this owner come from its upload symbols (LoadUploadSymbols), like a numeric question's.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotSupportedException();
        }

        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject a, string exportName)
        {
            return null;
        }

        #endregion "InterFace IManageExportSymbols Implementation "

        #region "IPersistProject"

        /// <summary>
        /// The version comes from the "fileVersion" dependency when present, and otherwise from the
        /// first line. Every case reads fields in a fixed order that must match what that version's
        /// writer produced; version 4 is the layout Save writes now. Any other version throws
        /// InvalidFileVersionException.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int fileVersion;
            if (dependencies?.ContainsKey("fileVersion") == true)
            {
                fileVersion = (int)dependencies["fileVersion"];
            }
            else
            {
                fileVersion = reader.ReadLineInt32();
            }
            // An older file needs the reader's agreement to convert it; without it the load is
            // canceled with ProjectConversionCanceledException before anything is read.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 4:
                    {
                        Name = reader.ReadLine();
                        ExerciseId = reader.ReadLine();
                        AttManager.Load(reader, projectConversion, dependencies);
                        RandomizePriors = reader.ReadLineBoolean();
                        UseDefaultImportances = reader.ReadLineBoolean();
                        ImportancesSource = (AcaImportancesSource)reader.ReadLineInt32();
                        ImpGroupMeansPrelimResps = reader.ReadLineInt32();
                        AttImportancesScript.LoadAsTextBlocks(reader);
                        CalMaxAtts = reader.ReadLineInt32();
                        ParMaxAtts = reader.ReadLineInt32();
                        ParNumAttsAtFirstStage = reader.ReadLineInt32();
                        ParNumAttsAtLastStage = reader.ReadLineInt32();
                        ParNumPairsPerStage = reader.ReadLineInt32();
                        ACACalTemplate.Load(reader, projectConversion, dependencies);
                        ACAImpTemplate.Load(reader, projectConversion, dependencies);
                        ACAParTemplate.Load(reader, projectConversion, dependencies);
                        ACARatTemplate.Load(reader, projectConversion, dependencies);
                        ExercisePS.Load(reader, projectConversion, dependencies);
                        DesignSettingsPS.Load(reader, projectConversion, dependencies);
                        AttributesPS.Load(reader, projectConversion, dependencies);
                        ProhibitionsPS.Load(reader, projectConversion, dependencies);
                        NewExercise = false;
                        break;
                    }

                case 3:
                    {
                        Name = reader.ReadLine();
                        ExerciseId = reader.ReadLine();
                        // A version 3 file may contain an analysis model, flagged by a boolean
                        // line. It is read into a throwaway instance only to move the reader past
                        // it.
                        if (reader.ReadLineBoolean()) ((IPersistProjectData)new AcaExerciseAnalysisModel(LighthouseProject)).Load(reader, projectConversion, dependencies);
                        AttManager.Load(reader, projectConversion, dependencies);
                        RandomizePriors = reader.ReadLineBoolean();
                        UseDefaultImportances = reader.ReadLineBoolean();
                        ImportancesSource = (AcaImportancesSource)reader.ReadLineInt32();
                        ImpGroupMeansPrelimResps = reader.ReadLineInt32();
                        AttImportancesScript.LoadAsTextBlocks(reader);
                        CalMaxAtts = reader.ReadLineInt32();
                        ParMaxAtts = reader.ReadLineInt32();
                        ParNumAttsAtFirstStage = reader.ReadLineInt32();
                        ParNumAttsAtLastStage = reader.ReadLineInt32();
                        ParNumPairsPerStage = reader.ReadLineInt32();
                        ACACalTemplate.Load(reader, projectConversion, dependencies);
                        ACAImpTemplate.Load(reader, projectConversion, dependencies);
                        ACAParTemplate.Load(reader, projectConversion, dependencies);
                        ACARatTemplate.Load(reader, projectConversion, dependencies);
                        ExercisePS.Load(reader, projectConversion, dependencies);
                        DesignSettingsPS.Load(reader, projectConversion, dependencies);
                        AttributesPS.Load(reader, projectConversion, dependencies);
                        ProhibitionsPS.Load(reader, projectConversion, dependencies);
                        break;
                    }

                // Versions 1 and 2 hold no name, id or attributes, so those keep whatever values
                // they had before the call. Their calibration anchors sit in the exercise's own
                // lines rather than in the template.
                case 2:
                    {
                        RandomizePriors = reader.ReadLineBoolean();
                        UseDefaultImportances = reader.ReadLineBoolean();
                        ImportancesSource = (AcaImportancesSource)reader.ReadLineInt32();
                        ImpGroupMeansPrelimResps = reader.ReadLineInt32();
                        AttImportancesScript.LoadAsTextBlocks(reader);
                        int lCalAnchorMax = reader.ReadLineInt32();
                        int lCalAnchorMin = reader.ReadLineInt32();
                        CalMaxAtts = reader.ReadLineInt32();
                        ParMaxAtts = reader.ReadLineInt32();
                        ParNumAttsAtFirstStage = reader.ReadLineInt32();
                        ParNumAttsAtLastStage = reader.ReadLineInt32();
                        ParNumPairsPerStage = reader.ReadLineInt32();

                        reader.ReadLine();
                        reader.ReadLine();
                        ACACalTemplate.Load(reader, projectConversion, dependencies);
                        ACAImpTemplate.Load(reader, projectConversion, dependencies);
                        ACAParTemplate.Load(reader, projectConversion, dependencies);
                        ACARatTemplate.Load(reader, projectConversion, dependencies);

                        // The anchors are assigned after ACACalTemplate.Load, so the values from
                        // the exercise's own lines are the ones left in place.
                        ACACalTemplate.CalAnchorMax = lCalAnchorMax;
                        ACACalTemplate.CalAnchorMin = lCalAnchorMin;
                        ExercisePS.Load(reader, projectConversion, dependencies);
                        DesignSettingsPS.Load(reader, projectConversion, dependencies);
                        AttributesPS.Load(reader, projectConversion, dependencies);
                        ProhibitionsPS.Load(reader, projectConversion, dependencies);
                        break;
                    }

                case 1:
                    {
                        int lCalAnchorMax = reader.ReadLineInt32();
                        int lCalAnchorMin = reader.ReadLineInt32();
                        CalMaxAtts = reader.ReadLineInt32();
                        ParMaxAtts = reader.ReadLineInt32();
                        ParNumAttsAtFirstStage = reader.ReadLineInt32();
                        ParNumAttsAtLastStage = reader.ReadLineInt32();
                        ParNumPairsPerStage = reader.ReadLineInt32();

                        reader.ReadLine();
                        reader.ReadLine();
                        ACACalTemplate.Load(reader, projectConversion, dependencies);
                        ACAImpTemplate.Load(reader, projectConversion, dependencies);
                        ACAParTemplate.Load(reader, projectConversion, dependencies);
                        ACARatTemplate.Load(reader, projectConversion, dependencies);

                        ACACalTemplate.CalAnchorMax = lCalAnchorMax;
                        ACACalTemplate.CalAnchorMin = lCalAnchorMin;
                        break;
                    }

                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// The fields are written in the same order as the version 4 case of Load. Adding or moving
        /// a field needs a new CurrentFileVersion and a matching case there.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
            writer.WriteLine(ExerciseId);
            AttManager.Save(writer, dependencies);
            writer.WriteLine(RandomizePriors);
            writer.WriteLine(UseDefaultImportances);
            writer.WriteLine((int)ImportancesSource);
            writer.WriteLine(ImpGroupMeansPrelimResps);
            AttImportancesScript.SaveAsTextBlocks(writer);
            writer.WriteLine(CalMaxAtts);
            writer.WriteLine(ParMaxAtts);
            writer.WriteLine(ParNumAttsAtFirstStage);
            writer.WriteLine(ParNumAttsAtLastStage);
            writer.WriteLine(ParNumPairsPerStage);
            ACACalTemplate.Save(writer, dependencies);
            ACAImpTemplate.Save(writer, dependencies);
            ACAParTemplate.Save(writer, dependencies);
            ACARatTemplate.Save(writer, dependencies);
            ExercisePS.Save(writer, dependencies);
            DesignSettingsPS.Save(writer, dependencies);
            AttributesPS.Save(writer, dependencies);
            ProhibitionsPS.Save(writer, dependencies);
        }

        #endregion "IPersistProject"

        #region IDataOwner implementation

        /// <summary>
        /// AttManager is always a child. Each template is a child only while its question type has
        /// at least one question, which matches what GetStudyTexts offers.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            yield return AttManager;
            if (LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaRating.GetQuestionPrefix(Name)) != -1)
            {
                yield return ACARatTemplate;
            }

            if (LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaImportance.GetQuestionPrefix(Name)) != -1)
            {
                yield return ACAImpTemplate;
            }

            if (LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaPair.GetQuestionPrefix(Name)) != -1)
            {
                yield return ACAParTemplate;
            }

            if (LighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaCalibration.GetQuestionPrefix(Name)) != -1)
            {
                yield return ACACalTemplate;
            }
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
