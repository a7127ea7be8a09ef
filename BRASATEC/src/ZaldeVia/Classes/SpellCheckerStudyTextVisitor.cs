/*
 * Collects a study's texts into one flat list by visiting its nodes. Each Visit overload asks the
 * matching helper, or for the ACA exercise the exercise itself, for that node's ProjectTextNode
 * values and appends them to _texts in visit order. For questions, getSkips is passed as false,
 * and where the helper takes it getJavascript is false too, so those texts are left out of the
 * list. The resulting list has the shape SetStudyTextVisitor's constructor takes, which writes
 * edited values back by Id.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class SpellCheckerStudyTextVisitor : StudyNodeVisitor
    {
        /// <summary>
        /// Exposes the list itself rather than a copy, so it keeps growing if more nodes are
        /// visited after it is read.
        /// </summary>
        public IEnumerable<ProjectTextNode> Texts => _texts;
        
        /// <summary>
        /// Starts empty and only grows; nodes are appended, never replaced, so visiting a node
        /// twice adds its texts twice.
        /// </summary>
        private readonly List<ProjectTextNode> _texts;

        public SpellCheckerStudyTextVisitor()
        {
            _texts = new List<ProjectTextNode>();
        }
        
        public override void Visit(ILighthouseProject lighthouseProject)
        {
            // Uses the same literal id that SetStudyTextVisitor looks up, and SyntaxLanguage.None
            // for the notes text.
            _texts.Add(new ProjectTextNode(
                "Study Notes",
                lighthouseProject.StudyNotes,
                false,
                SyntaxLanguage.None));
        }

        public override void Visit(PredefinedList predefinedList)
        {
            _texts.AddRange(
                PredefinedListStudyTextHelpers.GetStudyTexts(predefinedList));
        }

        public override void Visit(LoginQuestion loginQuestion)
        {
            _texts.AddRange(LoginQuestionStudyTextHelpers.GetStudyTexts(
                loginQuestion,
                getSkips: false,
                getJavascript: false));
        }

        public override void Visit(SelectQuestion selectQuestion)
        {
            _texts.AddRange(SelectQuestionStudyTextHelpers.GetStudyTexts(
                selectQuestion,
                getSkips: false,
                getJavascript: false));
        }

        public override void Visit(NumericQuestion numericQuestion)
        {
            _texts.AddRange(NumericQuestionStudyTextHelpers.GetStudyTexts(
                numericQuestion,
                getSkips: false,
                getJavascript: false));
        }

        public override void Visit(OpenEndQuestion openEndQuestion)
        {
            _texts.AddRange(OpenEndQuestionStudyTextHelpers.GetStudyTexts(
                openEndQuestion,
                getSkips: false,
                getJavascript: false));
        }

        public override void Visit(ConstantSumQuestion constantSumQuestion)
        {
            _texts.AddRange(ConstantSumQuestionStudyTextHelpers.GetStudyTexts(
                constantSumQuestion,
                getSkips: false,
                getJavascript: false));
        }

        public override void Visit(RankingQuestion rankingQuestion)
        {
            _texts.AddRange(RankingQuestionStudyTextHelpers.GetStudyTexts(
                rankingQuestion,
                getSkips: false,
                getJavascript: false));
        }

        public override void Visit(SemanticDiffQuestion semanticDiffQuestion)
        {
            _texts.AddRange(SemanticDiffQuestionStudyTextHelpers.GetStudyTexts(
                semanticDiffQuestion,
                getSkips: false,
                getJavascript: false));
        }

        public override void Visit(GridQuestion gridQuestion)
        {
            _texts.AddRange(GridQuestionStudyTextHelpers.GetStudyTexts(
                gridQuestion,
                getSkips: false,
                getJavascript: false));
        }

        public override void Visit(FreeFormatQuestion freeFormatQuestion)
        {
            _texts.AddRange(FreeFormatQuestionStudyTextHelpers.GetStudyTexts(
                freeFormatQuestion,
                getSkips: false,
                getJavascript: false));
        }

        public override void Visit(QuotaQuestion quotaQuestion)
        {
            // This helper takes no getJavascript argument, so only skips are switched off.
            _texts.AddRange(QuotaQuestionStudyTextHelpers.GetStudyTexts(
                quotaQuestion,
                getSkips: false));
        }

        public override void Visit(TextQuestion textQuestion)
        {
            _texts.AddRange(TextQuestionStudyTextHelpers.GetStudyTexts(
                textQuestion,
                getSkips: false,
                getJavascript: false));
        }

        public override void Visit(TerminationQuestion terminatingQuestion)
        {
            // The terminating helper has only a getSkips flag; its output still includes the
            // redirect URL whenever the question's RedirectMethod is not DoNotRedirect.
            _texts.AddRange(
                TerminatingQuestionStudyTextHelpers.GetStudyTexts(
                    terminatingQuestion,
                    getSkips: false));
        }

        public override void Visit(MaxDiffExercise maxDiffExercise)
        {
            // The exercise helpers take no flags, so everything they return is collected.
            _texts.AddRange(MaxDiffStudyTextHelpers.GetStudyTexts(
                maxDiffExercise));
        }

        public override void Visit(CbcExercise cbcExercise)
        {
            _texts.AddRange(CbcStudyTextHelpers.GetStudyTexts(
                cbcExercise));
        }

        public override void Visit(AcbcExercise acbcExercise)
        {
            _texts.AddRange(AcbcStudyTextHelpers.GetStudyTexts(
                acbcExercise));
        }

        public override void Visit(AcaExercise acaExercise)
        {
            _texts.AddRange(acaExercise.GetStudyTexts());
        }
        
        public override void Visit(CvaExercise cvaExercise)
        {
            _texts.AddRange(CvaStudyTextHelpers.GetStudyTexts(
                cvaExercise));
        }

        /// <summary>
        /// AddRange enumerates the helper's lazy iterator at once, so the values reflect the
        /// settings as they are at visit time; which button and graphic texts appear depends on the
        /// settings' style and toggle flags.
        /// </summary>
        public override void Visit(FormatSettings formatSettings)
        {
            _texts.AddRange(SurveySettingsStudyTextHelpers.GetStudyTexts(
                formatSettings));
        }

        public override void Visit(ErrorMessage errorMessage)
        {
            _texts.AddRange(ErrorMessageStudyTextHelpers.GetStudyTexts(
                errorMessage));
        }

        public override void Visit(SurveyAccessManager surveyAccessManager)
        {
            _texts.AddRange(SurveyAccessStudyTextHelpers.GetStudyTexts(
                surveyAccessManager));
        }

        public override void Visit(RecodeMap recodeMap)
        {
            _texts.AddRange(
                RecodeStudyTextHelpers.GetStudyTexts(recodeMap));
        }
        
        public override void Visit(Filter filter)
        {
            // Flags are passed positionally here, and unlike the question cases the second one is
            // true.
            _texts.AddRange(
                FilterStudyTextHelpers.GetStudyTexts(filter, false, true));
        }
        
        public override void Visit(
            DataGeneratorSettings dataGeneratorSettings)
        {
            _texts.AddRange(DataGeneratorStudyTextHelpers.GetStudyTexts(
                dataGeneratorSettings));
        }
    }
}
