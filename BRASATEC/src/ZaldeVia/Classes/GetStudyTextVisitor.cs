/*
 * Collects study texts from a study's nodes: whatever drives this visitor calls the Visit overload
 * matching each node's type, and each overload appends that node's texts to one shared list, which
 * Texts exposes. Most overloads delegate to a per-type helper's GetStudyTexts; the project
 * overload builds its single Study Notes entry itself, and the ACA overload calls a method on the
 * exercise. Texts appear in the order the Visit calls arrive, and nothing clears the list, so
 * reusing one instance for a second traversal appends to the first one's results.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Gathers Study Texts from nodes
    /// </summary>
    public class GetStudyTextVisitor : StudyNodeVisitor
    {
        /// <summary>
        /// Filled only by the Visit overloads and never cleared; created once in the constructor so
        /// Texts is never null, even before any visit.
        /// </summary>
        private readonly List<ProjectTextNode> _texts;
        /// <summary>
        /// Returns the list itself rather than a copy, so an enumeration reflects every visit made
        /// so far and must not run while visits are still adding, since List throws if it is
        /// modified during enumeration.
        /// </summary>
        public IEnumerable<ProjectTextNode> Texts
        {
            get { return _texts; }
        }

        public GetStudyTextVisitor()
        {
            _texts = new List<ProjectTextNode>();
        }

        #region visitor methods
        /// <summary>
        /// The project contributes exactly one text, built here from its StudyNotes rather than
        /// through a helper; the false flag and SyntaxLanguage.None are passed as they stand to the
        /// ProjectTextNode constructor.
        /// </summary>
        public override void Visit(ILighthouseProject lighthouseProject)
        {
            _texts.Add(new ProjectTextNode("Study Notes", lighthouseProject.StudyNotes, false, SyntaxLanguage.None));
        }

        public override void Visit(PredefinedList predefinedList)
        {
            _texts.AddRange(PredefinedListStudyTextHelpers.GetStudyTexts(predefinedList));
        }

        public override void Visit(ConstructedList constructedList)
        {
            _texts.AddRange(ConstructedListStudyTextHelpers.GetStudyTexts(constructedList));
        }

        /// <summary>
        /// Most question overloads pass two true flags to their helper; the quota and termination
        /// helpers take one, and the list and exercise helpers take none, so the argument shape
        /// follows each helper's signature.
        /// </summary>
        public override void Visit(LoginQuestion loginQuestion)
        {
            _texts.AddRange(LoginQuestionStudyTextHelpers.GetStudyTexts(loginQuestion, true, true));
        }

        public override void Visit(SelectQuestion selectQuestion)
        {
            _texts.AddRange(SelectQuestionStudyTextHelpers.GetStudyTexts(selectQuestion, true, true));
        }

        public override void Visit(NumericQuestion numericQuestion)
        {
            _texts.AddRange(NumericQuestionStudyTextHelpers.GetStudyTexts(numericQuestion, true, true));
        }

        public override void Visit(OpenEndQuestion openEndQuestion)
        {
            _texts.AddRange(OpenEndQuestionStudyTextHelpers.GetStudyTexts(openEndQuestion, true, true));
        }

        public override void Visit(ConstantSumQuestion constantSumQuestion)
        {
            _texts.AddRange(ConstantSumQuestionStudyTextHelpers.GetStudyTexts(constantSumQuestion, true, true));
        }

        public override void Visit(RankingQuestion rankingQuestion)
        {
            _texts.AddRange(RankingQuestionStudyTextHelpers.GetStudyTexts(rankingQuestion, true, true));
        }

        public override void Visit(SemanticDiffQuestion semanticDiffQuestion)
        {
            _texts.AddRange(SemanticDiffQuestionStudyTextHelpers.GetStudyTexts(semanticDiffQuestion, true, true));
        }

        public override void Visit(GridQuestion gridQuestion)
        {
            _texts.AddRange(GridQuestionStudyTextHelpers.GetStudyTexts(gridQuestion, true, true));
        }

        public override void Visit(FreeFormatQuestion freeFormatQuestion)
        {
            _texts.AddRange(FreeFormatQuestionStudyTextHelpers.GetStudyTexts(freeFormatQuestion, true, true));
        }

        public override void Visit(QuotaQuestion quotaQuestion)
        {
            _texts.AddRange(QuotaQuestionStudyTextHelpers.GetStudyTexts(quotaQuestion, true));
        }

        public override void Visit(TextQuestion textQuestion)
        {
            _texts.AddRange(TextQuestionStudyTextHelpers.GetStudyTexts(textQuestion, true, true));
        }

        public override void Visit(TerminationQuestion terminatingQuestion)
        {
            _texts.AddRange(TerminatingQuestionStudyTextHelpers.GetStudyTexts(terminatingQuestion, true));
        }

        public override void Visit(MaxDiffExercise maxDiffExercise)
        {
            _texts.AddRange(MaxDiffStudyTextHelpers.GetStudyTexts(maxDiffExercise));
        }

        public override void Visit(CbcExercise cbcExercise)
        {
            _texts.AddRange(CbcStudyTextHelpers.GetStudyTexts(cbcExercise));
        }

        public override void Visit(AcbcExercise acbcExercise)
        {
            _texts.AddRange(AcbcStudyTextHelpers.GetStudyTexts(acbcExercise));
        }

        /// <summary>
        /// Unlike its neighbours, ACA texts come from a method on the exercise itself rather than
        /// from a static helper class.
        /// </summary>
        public override void Visit(AcaExercise acaExercise)
        {
            _texts.AddRange(acaExercise.GetStudyTexts());
        }

        public override void Visit(CvaExercise cvaExercise)
        {
            _texts.AddRange(CvaStudyTextHelpers.GetStudyTexts(cvaExercise));
        }

        public override void Visit(FormatSettings formatSettings)
        {
            _texts.AddRange(SurveySettingsStudyTextHelpers.GetStudyTexts(formatSettings));
        }

        public override void Visit(ErrorMessage errorMessage)
        {
            _texts.AddRange(ErrorMessageStudyTextHelpers.GetStudyTexts(errorMessage));
        }

        public override void Visit(SurveyAccessManager surveyAccessManager)
        {
            _texts.AddRange(SurveyAccessStudyTextHelpers.GetStudyTexts(surveyAccessManager));
        }

        public override void Visit(RecodeMap recodeMap)
        {
            _texts.AddRange(RecodeStudyTextHelpers.GetStudyTexts(recodeMap));
        }

        /// <summary>
        /// Filters are handled like questions, passing the same two true flags to their helper.
        /// </summary>
        public override void Visit(Filter filter)
        {
            _texts.AddRange(FilterStudyTextHelpers.GetStudyTexts(filter, true, true));
        }

        public override void Visit(DataGeneratorSettings dataGeneratorSettings)
        {
            _texts.AddRange(DataGeneratorStudyTextHelpers.GetStudyTexts(dataGeneratorSettings));
        }
        #endregion
    }
}
