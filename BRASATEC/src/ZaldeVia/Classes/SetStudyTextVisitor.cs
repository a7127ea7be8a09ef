/*
 * Writes edited text values back into a study by walking its nodes as a visitor. The constructor
 * loads a sequence of ProjectTextNode values into one dictionary keyed by node id, remembering
 * each entry's input position. Each Visit overload passes that same dictionary to a per-node-type
 * helper, or for the ACA exercise to a method on the exercise, which writes matching values into
 * the node. The project visit handles the study notes entry itself. The shown setters remove each
 * entry they consume, so after a walk Ids reports the keys still left, in their original input
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class SetStudyTextVisitor : StudyNodeVisitor
    {
        /// <summary>
        /// Recomputed from the live dictionary on each enumeration; sorting by Item1 restores input
        /// order, since dictionary order is not guaranteed. Example: input A, B, C with B consumed
        /// during the walk yields A then C.
        /// </summary>
        public IEnumerable<string> Ids => 
            _texts.OrderBy(kvp => kvp.Value.Item1).Select(kvp => kvp.Key);
        
        /// <summary>
        /// Item1 is the entry's zero-based position in the constructor input; Item2 is the text to
        /// write back. This one dictionary is handed to, and shrunk by, every helper called from
        /// the Visit methods.
        /// </summary>
        private readonly IDictionary<string, (int, string)> _texts =
            new Dictionary<string, (int, string)>();

        public SetStudyTextVisitor(IEnumerable<ProjectTextNode> texts)
        {
            // The counter gives each entry its position, so Ids can report leftovers in the order
            // they were supplied.
            var i = 0;
            foreach (var textNode in texts)
            {
                // Dictionary.Add throws ArgumentException on a repeated Id and
                // ArgumentNullException on a null Id, so the input ids must be unique and
                // non-null.
                _texts.Add(textNode.Id, (i, textNode.Value));
                ++i;
            }
        }
        
        public override void Visit(ILighthouseProject lighthouseProject)
        {
            // The same literal id that SpellCheckerStudyTextVisitor uses when it collects the
            // study notes, so notes gathered there come back here.
            var studyNotesId = "Study Notes";

            // With no such entry StudyNotes stays as it is; once the entry is applied it is
            // removed, so Ids no longer lists it.
            if (_texts.ContainsKey(studyNotesId))
            {
                lighthouseProject.StudyNotes = _texts[studyNotesId].Item2;
                _texts.Remove(studyNotesId);
            }
        }

        public override void Visit(PredefinedList predefinedList)
        {
            PredefinedListStudyTextHelpers.SetStudyTexts(
                predefinedList, 
                _texts);
        }

        /// <summary>
        /// SpellCheckerStudyTextVisitor does not override this case, so constructed-list texts are
        /// written back here but are not collected there.
        /// </summary>
        public override void Visit(ConstructedList constructedList)
        {
            ConstructedListStudyTextHelpers.SetStudyTexts(
                constructedList, 
                _texts);
        }

        public override void Visit(LoginQuestion loginQuestion)
        {
            LoginQuestionStudyTextHelpers.SetStudyTexts(
                loginQuestion, 
                _texts);
        }

        public override void Visit(SelectQuestion selectQuestion)
        {
            SelectQuestionStudyTextHelpers.SetStudyTexts(
                selectQuestion, 
                _texts);
        }

        public override void Visit(NumericQuestion numericQuestion)
        {
            NumericQuestionStudyTextHelpers.SetStudyTexts(
                numericQuestion, 
                _texts);
        }

        public override void Visit(OpenEndQuestion openEndQuestion)
        {
            OpenEndQuestionStudyTextHelpers.SetStudyTexts(
                openEndQuestion, 
                _texts);
        }

        public override void Visit(ConstantSumQuestion constantSumQuestion)
        {
            ConstantSumQuestionStudyTextHelpers.SetStudyTexts(
                constantSumQuestion, 
                _texts);
        }

        public override void Visit(RankingQuestion rankingQuestion)
        {
            RankingQuestionStudyTextHelpers.SetStudyTexts(
                rankingQuestion, 
                _texts);
        }

        public override void Visit(SemanticDiffQuestion semanticDiffQuestion)
        {
            SemanticDiffQuestionStudyTextHelpers.SetStudyTexts(
                semanticDiffQuestion, 
                _texts);
        }

        public override void Visit(GridQuestion gridQuestion)
        {
            GridQuestionStudyTextHelpers.SetStudyTexts(
                gridQuestion, 
                _texts);
        }

        public override void Visit(FreeFormatQuestion freeFormatQuestion)
        {
            FreeFormatQuestionStudyTextHelpers.SetStudyTexts(
                freeFormatQuestion, 
                _texts);
        }

        public override void Visit(QuotaQuestion quotaQuestion)
        {
            QuotaQuestionStudyTextHelpers.SetStudyTexts(
                quotaQuestion, 
                _texts);
        }

        public override void Visit(TextQuestion textQuestion)
        {
            TextQuestionStudyTextHelpers.SetStudyTexts(
                textQuestion, 
                _texts);
        }

        public override void Visit(TerminationQuestion terminatingQuestion)
        {
            TerminatingQuestionStudyTextHelpers.SetStudyTexts(
                terminatingQuestion, 
                _texts);
        }

        public override void Visit(MaxDiffExercise maxDiffExercise)
        {
            MaxDiffStudyTextHelpers.SetStudyTexts(
                maxDiffExercise, 
                _texts);
        }

        public override void Visit(CbcExercise cbcExercise)
        {
            CbcStudyTextHelpers.SetStudyTexts(
                cbcExercise, 
                _texts);
        }

        public override void Visit(AcbcExercise acbcExercise)
        {
            AcbcStudyTextHelpers.SetStudyTexts(
                acbcExercise, 
                _texts);
        }

        /// <summary>
        /// Unlike the other cases, the setter is called on the exercise itself, still with the
        /// shared dictionary.
        /// </summary>
        public override void Visit(AcaExercise acaExercise)
        {
            acaExercise.SetStudyTexts(
                _texts);
        }

        public override void Visit(CvaExercise cvaExercise)
        {
            CvaStudyTextHelpers.SetStudyTexts(
                cvaExercise, 
                _texts);
        }

        /// <summary>
        /// SurveySettingsStudyTextHelpers.SetStudyTexts copies any matching survey-setting ids into
        /// the settings and removes them from the dictionary.
        /// </summary>
        public override void Visit(FormatSettings formatSettings)
        {
            SurveySettingsStudyTextHelpers.SetStudyTexts(
                formatSettings, 
                _texts);
        }

        public override void Visit(ErrorMessage errorMessage)
        {
            ErrorMessageStudyTextHelpers.SetStudyTexts(
                errorMessage, 
                _texts);
        }

        public override void Visit(SurveyAccessManager surveyAccessManager)
        {
            SurveyAccessStudyTextHelpers.SetStudyTexts(
                surveyAccessManager, 
                _texts);
        }

        public override void Visit(RecodeMap recodeMap)
        {
            RecodeStudyTextHelpers.SetStudyTexts(
                recodeMap, 
                _texts);
        }
        
        public override void Visit(Filter filter)
        {
            FilterStudyTextHelpers.SetStudyTexts(
                filter, 
                _texts);
        }
        
        public override void Visit(
            DataGeneratorSettings dataGeneratorSettings)
        {
            DataGeneratorStudyTextHelpers.SetStudyTexts(
                dataGeneratorSettings, 
                _texts);
        }
    }
}
