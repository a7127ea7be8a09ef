/*
 * Flattens an ACA exercise's editable texts into a sequence of id/value StudyText items, and
 * writes edited values back by the same ids. GetStudyTexts lazily yields attribute-manager texts,
 * then importance scripts, then one block per ACA question type whose prefix is found by the
 * global study's question manager, each block built from that type's template. SetStudyTexts takes
 * a dictionary keyed by those ids and copies each matching text (Item2) into the template or
 * script collection. It removes every consumed key, so the caller is left with only the entries
 * nothing here matched. StudyText is the item type passed between the two directions.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.Study;
using BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds no state of its own; the question-type checks in GetStudyTexts read
    /// GlobalVariablesSingleton.Study, so the result depends on which study is current when
    /// enumeration runs, not on the exercise alone.
    /// </summary>
    public static class AcaStudyTextHelpers
    {
        /// <summary>
        /// Iterator method: nothing runs until the caller enumerates, and the global study and the
        /// script collection's iteration are read at that moment, interleaved with the consumer.
        /// Output order is attribute-manager texts, importance scripts, then the rating,
        /// importance, pair and calibration blocks.
        /// </summary>
        public static IEnumerable<StudyText> GetStudyTexts(AcaExercise acaExercise)
        {
            // Attribute-manager texts are yielded first and without any condition.
            foreach (StudyText studyText in ExerciseStudyTextHelpers.GetAttributeManagerStudyTexts(acaExercise, acaExercise.AttManager))
            {
                yield return studyText;
            }

            // Scripts are emitted only when custom importances are sourced from script; with
            // default importances or another source, none are yielded even if the collection holds
            // entries. SetAcaImportanceStudyTexts does not apply this check when writing back.
            if (!acaExercise.UseDefaultImportances && acaExercise.ImportancesSource == EAcaImportancesSource.Enum.SCRIPT)
            {
                // GetNext fills index and value through ref; these starting values are overwritten
                // on each successful step.
                int index = -1;
                string value = string.Empty;
                // Sets ascending iteration order; the while loop ends as soon as GetNext returns
                // false, so an empty collection yields nothing.
                acaExercise.AttImportancesScript.InitializeIterator(ESortOrder.Enum.ASCENDING);
                while (acaExercise.AttImportancesScript.GetNext(ref index, ref value))
                {
                    // The id is derived from the script index, and SetAcaImportanceStudyTexts
                    // rebuilds it from the same index to route an edit back to this entry.
                    yield return new StudyText(AcaNodeIds.GetImportanceScriptsId(acaExercise, index), acaExercise.AttImportancesScript[index]);
                }
            }

            // A result of -1 skips the whole rating block; any other index means at least one
            // matching question was found.
            if (GlobalVariablesSingleton.Study.QuestionManager.GetFirstIdxOfPrefix(acaExercise.GetAcaQTypePrefix(EQuestionType.Enum.ACA_RATING)) != -1)
            {
                foreach (StudyText studyText in GetAcaRatingStudyTexts(acaExercise))
                {
                    yield return studyText;
                }
            }

            // Same gate as above, for importance questions.
            if (GlobalVariablesSingleton.Study.QuestionManager.GetFirstIdxOfPrefix(acaExercise.GetAcaQTypePrefix(EQuestionType.Enum.ACA_IMPORTANCE)) != -1)
            {
                foreach (StudyText studyText in GetAcaImportanceStudyTexts(acaExercise))
                {
                    yield return studyText;
                }
            }

            // Same gate, for pair questions.
            if (GlobalVariablesSingleton.Study.QuestionManager.GetFirstIdxOfPrefix(acaExercise.GetAcaQTypePrefix(EQuestionType.Enum.ACA_PAIR)) != -1)
            {
                foreach (StudyText studyText in GetAcaPairStudyTexts(acaExercise))
                {
                    yield return studyText;
                }
            }

            // Same gate, for calibration questions.
            if (GlobalVariablesSingleton.Study.QuestionManager.GetFirstIdxOfPrefix(acaExercise.GetAcaQTypePrefix(EQuestionType.Enum.ACA_CALIBRATION)) != -1)
            {
                foreach (StudyText studyText in GetAcaCalibrationStudyTexts(acaExercise))
                {
                    yield return studyText;
                }
            }
        }

        /// <summary>
        /// Emits the rating template's texts in a fixed order: two headers, scale header, footer,
        /// one item per anchor, then the error string. The scale header and anchors are built here;
        /// the other items come from ExerciseStudyTextHelpers.
        /// </summary>
        private static IEnumerable<StudyText> GetAcaRatingStudyTexts(AcaExercise acaExercise)
        {
            AcaRatingsTemplate template = acaExercise.ACARatTemplate;

            yield return ExerciseStudyTextHelpers.GetHeader1(acaExercise, EQuestionType.Enum.ACA_RATING, template.Header1Text);
            yield return ExerciseStudyTextHelpers.GetHeader2(acaExercise, EQuestionType.Enum.ACA_RATING, template.Header2Text);

            // Built inline with Translatable set to true and HTML syntax; a StudyText made through
            // the bare constructor is not translatable.
            yield return new StudyText(AcaNodeIds.GetScaleHeaderId(acaExercise, EQuestionType.Enum.ACA_RATING), template.ScaleHeaderText.Text)
            {
                Translatable = true,
                Language = SyntaxLanguage.Html
            };

            yield return ExerciseStudyTextHelpers.GetFooter(acaExercise, EQuestionType.Enum.ACA_RATING, template.FooterText);

            // Anchor i gets its id from the exercise, the question type and i; three anchors give
            // indices 0, 1 and 2, and an empty Anchors list gives no items.
            for (int i = 0; i < template.Anchors.Count; i++)
            {
                yield return new StudyText(AcaNodeIds.GetAnchorId(acaExercise, EQuestionType.Enum.ACA_RATING, i), template.Anchors[i].Text)
                {
                    Translatable = true,
                    Language = SyntaxLanguage.Html
                };
            }

            // ErrorString is passed as a plain string, unlike the header and footer template
            // texts.
            yield return ExerciseStudyTextHelpers.GetError(acaExercise, EQuestionType.Enum.ACA_RATING, template.ErrorString);
        }

        /// <summary>
        /// Same shape as the rating block plus the level text after the scale header; the
        /// importance scripts are not part of this block but come earlier from GetStudyTexts.
        /// </summary>
        private static IEnumerable<StudyText> GetAcaImportanceStudyTexts(AcaExercise acaExercise)
        {
            AcaImportancesTemplate template = acaExercise.ACAImpTemplate;

            yield return ExerciseStudyTextHelpers.GetHeader1(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE, template.Header1Text);
            yield return ExerciseStudyTextHelpers.GetHeader2(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE, template.Header2Text);

            yield return new StudyText(AcaNodeIds.GetScaleHeaderId(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE), template.ScaleHeaderText.Text)
            {
                Translatable = true,
                Language = SyntaxLanguage.Html
            };

            // Level text exists only on the importance template, and its id is built without a
            // question type.
            yield return new StudyText(AcaNodeIds.GetLevelTextId(acaExercise), template.LevelText.Text)
            {
                Translatable = true,
                Language = SyntaxLanguage.Html
            };

            yield return ExerciseStudyTextHelpers.GetFooter(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE, template.FooterText);

            for (int i = 0; i < template.Anchors.Count; i++)
            {
                yield return new StudyText(AcaNodeIds.GetAnchorId(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE, i), template.Anchors[i].Text)
                {
                    Translatable = true,
                    Language = SyntaxLanguage.Html
                };
            }

            yield return ExerciseStudyTextHelpers.GetError(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE, template.ErrorString);
        }

        /// <summary>
        /// The pair block has no scale header; it emits the template's or-text between the headers
        /// and the footer instead.
        /// </summary>
        private static IEnumerable<StudyText> GetAcaPairStudyTexts(AcaExercise acaExercise)
        {
            AcaPairsTemplate template = acaExercise.ACAParTemplate;

            yield return ExerciseStudyTextHelpers.GetHeader1(acaExercise, EQuestionType.Enum.ACA_PAIR, template.Header1Text);
            yield return ExerciseStudyTextHelpers.GetHeader2(acaExercise, EQuestionType.Enum.ACA_PAIR, template.Header2Text);

            // GetOrText takes no question type; the write-back side likewise builds its key with
            // ExerciseNodeIds.GetOrTextId from the exercise alone.
            yield return ExerciseStudyTextHelpers.GetOrText(acaExercise, template.OrText);

            yield return ExerciseStudyTextHelpers.GetFooter(acaExercise, EQuestionType.Enum.ACA_PAIR, template.FooterText);

            for (int i = 0; i < template.Anchors.Count; i++)
            {
                yield return new StudyText(AcaNodeIds.GetAnchorId(acaExercise, EQuestionType.Enum.ACA_PAIR, i), template.Anchors[i].Text)
                {
                    Translatable = true,
                    Language = SyntaxLanguage.Html
                };
            }

            yield return ExerciseStudyTextHelpers.GetError(acaExercise, EQuestionType.Enum.ACA_PAIR, template.ErrorString);
        }

        /// <summary>
        /// The calibration block holds only the two headers, the footer and the error string; no
        /// anchors or scale header are emitted.
        /// </summary>
        private static IEnumerable<StudyText> GetAcaCalibrationStudyTexts(AcaExercise acaExercise)
        {
            AcaCalibrationsTemplate template = acaExercise.ACACalTemplate;

            yield return ExerciseStudyTextHelpers.GetHeader1(acaExercise, EQuestionType.Enum.ACA_CALIBRATION, template.Header1Text);
            yield return ExerciseStudyTextHelpers.GetHeader2(acaExercise, EQuestionType.Enum.ACA_CALIBRATION, template.Header2Text);
            yield return ExerciseStudyTextHelpers.GetFooter(acaExercise, EQuestionType.Enum.ACA_CALIBRATION, template.FooterText);

            yield return ExerciseStudyTextHelpers.GetError(acaExercise, EQuestionType.Enum.ACA_CALIBRATION, template.ErrorString);
        }
        
        /// <summary>
        /// Applies edits to all four templates regardless of which question types exist in the
        /// study, unlike GetStudyTexts. The dictionary is mutated: each applied key is removed, and
        /// absent keys leave the current text unchanged. Because keys are removed as they are used,
        /// if two sections built the same id only the first in this call order would receive it.
        /// </summary>
        public static void SetStudyTexts(AcaExercise acaExercise, IDictionary<string, (int, string)> studyTexts)
        {
            // Attribute-manager entries are consumed before any template setter runs.
            ExerciseStudyTextHelpers.SetAttributeManagerStudyTexts(acaExercise, acaExercise.AttManager, studyTexts);
            SetAcaRatingStudyTexts(acaExercise, studyTexts);
            SetAcaImportanceStudyTexts(acaExercise, studyTexts);
            SetAcaPairStudyTexts(acaExercise, studyTexts);
            SetAcaCalibrationStudyTexts(acaExercise, studyTexts);
        }

        /// <summary>
        /// For each rating field, builds the id the getter emitted, copies Item2 when present, then
        /// removes the key. Example: an entry for the header1 id holding (n, "Rate this") sets
        /// Header1Text.Text to "Rate this", and the entry is gone on return.
        /// </summary>
        private static void SetAcaRatingStudyTexts(AcaExercise acaExercise, IDictionary<string, (int, string)> studyTexts)
        {
            AcaRatingsTemplate template = acaExercise.ACARatTemplate;

            // Header, footer and error ids come from ExerciseNodeIds, while the getter builds
            // those items through ExerciseStudyTextHelpers; both must produce the same id for an
            // edit to land here.
            string header1Id = ExerciseNodeIds.GetHeader1Id(acaExercise, EQuestionType.Enum.ACA_RATING);
            if (studyTexts.ContainsKey(header1Id))
            {
                template.Header1Text.Text = studyTexts[header1Id].Item2;
                studyTexts.Remove(header1Id);
            }

            string header2Id = ExerciseNodeIds.GetHeader2Id(acaExercise, EQuestionType.Enum.ACA_RATING);
            if (studyTexts.ContainsKey(header2Id))
            {
                template.Header2Text.Text = studyTexts[header2Id].Item2;
                studyTexts.Remove(header2Id);
            }

            string footerId = ExerciseNodeIds.GetFooterId(acaExercise, EQuestionType.Enum.ACA_RATING);
            if (studyTexts.ContainsKey(footerId))
            {
                template.FooterText.Text = studyTexts[footerId].Item2;
                studyTexts.Remove(footerId);
            }

            // Walks the template's current anchors only, so an id for an index at or beyond
            // Anchors.Count is never matched and stays in the dictionary.
            for (int i = 0; i < template.Anchors.Count; i++)
            {
                string anchorId = AcaNodeIds.GetAnchorId(acaExercise, EQuestionType.Enum.ACA_RATING, i);
                if (studyTexts.ContainsKey(anchorId))
                {
                    template.Anchors[i].Text = studyTexts[anchorId].Item2;
                    studyTexts.Remove(anchorId);
                }
            }

            string scaleHeaderId = AcaNodeIds.GetScaleHeaderId(acaExercise, EQuestionType.Enum.ACA_RATING);
            if (studyTexts.ContainsKey(scaleHeaderId))
            {
                template.ScaleHeaderText.Text = studyTexts[scaleHeaderId].Item2;
                studyTexts.Remove(scaleHeaderId);
            }

            string errorId = ExerciseNodeIds.GetErrorId(acaExercise, EQuestionType.Enum.ACA_RATING);
            if (studyTexts.ContainsKey(errorId))
            {
                // ErrorString is a plain string property, so it is assigned directly rather than
                // through .Text.
                template.ErrorString = studyTexts[errorId].Item2;
                studyTexts.Remove(errorId);
            }
        }

        /// <summary>
        /// Same pattern as the rating setter, plus the importance scripts and the level text;
        /// assignment order differs from the getter's, which has no effect since each field is
        /// looked up by its own id.
        /// </summary>
        private static void SetAcaImportanceStudyTexts(AcaExercise acaExercise, IDictionary<string, (int, string)> studyTexts)
        {
            AcaImportancesTemplate template = acaExercise.ACAImpTemplate;

            string header1Id = ExerciseNodeIds.GetHeader1Id(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE);
            if (studyTexts.ContainsKey(header1Id))
            {
                template.Header1Text.Text = studyTexts[header1Id].Item2;
                studyTexts.Remove(header1Id);
            }

            string header2Id = ExerciseNodeIds.GetHeader2Id(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE);
            if (studyTexts.ContainsKey(header2Id))
            {
                template.Header2Text.Text = studyTexts[header2Id].Item2;
                studyTexts.Remove(header2Id);
            }

            string footerId = ExerciseNodeIds.GetFooterId(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE);
            if (studyTexts.ContainsKey(footerId))
            {
                template.FooterText.Text = studyTexts[footerId].Item2;
                studyTexts.Remove(footerId);
            }

            for (int i = 0; i < template.Anchors.Count; i++)
            {
                string anchorId = AcaNodeIds.GetAnchorId(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE, i);
                if (studyTexts.ContainsKey(anchorId))
                {
                    template.Anchors[i].Text = studyTexts[anchorId].Item2;
                    studyTexts.Remove(anchorId);
                }
            }

            // Scripts are gathered into a separate map and written back only after the walk, so
            // the script collection is not changed while its iteration is running.
            Dictionary<int, string> attScripts = new Dictionary<int, string>();

            int index = -1;
            string value = string.Empty;
            acaExercise.AttImportancesScript.InitializeIterator(ESortOrder.Enum.ASCENDING);
            // Each entry keeps the value GetNext placed in value unless the dictionary has an edit
            // for its id. Example: scripts {2: "a", 5: "b"} with an edit (n, "c") for index 5 give
            // attScripts {2: "a", 5: "c"}.
            while (acaExercise.AttImportancesScript.GetNext(ref index, ref value))
            {
                string importanceScriptId = AcaNodeIds.GetImportanceScriptsId(acaExercise, index);
                if (studyTexts.ContainsKey(importanceScriptId))
                {
                    value = studyTexts[importanceScriptId].Item2;
                    studyTexts.Remove(importanceScriptId);
                }
                attScripts.Add(index, value);
            }
            // Clears and refills the collection from attScripts with each original index kept;
            // this happens even when no script id matched, and regardless of UseDefaultImportances
            // or ImportancesSource.
            acaExercise.AttImportancesScript.RemoveAll();
            foreach (KeyValuePair<int, string> attScript in attScripts)
            {
                acaExercise.AttImportancesScript.Add(attScript.Key, attScript.Value);
            }

            string scaleHeaderId = AcaNodeIds.GetScaleHeaderId(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE);
            if (studyTexts.ContainsKey(scaleHeaderId))
            {
                template.ScaleHeaderText.Text = studyTexts[scaleHeaderId].Item2;
                studyTexts.Remove(scaleHeaderId);
            }

            // The level-text key is built from the exercise alone, mirroring GetLevelTextId in the
            // getter.
            string levelTextId = AcaNodeIds.GetLevelTextId(acaExercise);
            if (studyTexts.ContainsKey(levelTextId))
            {
                template.LevelText.Text = studyTexts[levelTextId].Item2;
                studyTexts.Remove(levelTextId);
            }

            string errorId = ExerciseNodeIds.GetErrorId(acaExercise, EQuestionType.Enum.ACA_IMPORTANCE);
            if (studyTexts.ContainsKey(errorId))
            {
                template.ErrorString = studyTexts[errorId].Item2;
                studyTexts.Remove(errorId);
            }
        }

        /// <summary>
        /// Pair fields are handled like the rating ones, with the or-text in place of the scale
        /// header.
        /// </summary>
        private static void SetAcaPairStudyTexts(AcaExercise acaExercise, IDictionary<string, (int, string)> studyTexts)
        {
            AcaPairsTemplate template = acaExercise.ACAParTemplate;

            string header1Id = ExerciseNodeIds.GetHeader1Id(acaExercise, EQuestionType.Enum.ACA_PAIR);
            if (studyTexts.ContainsKey(header1Id))
            {
                template.Header1Text.Text = studyTexts[header1Id].Item2;
                studyTexts.Remove(header1Id);
            }

            string header2Id = ExerciseNodeIds.GetHeader2Id(acaExercise, EQuestionType.Enum.ACA_PAIR);
            if (studyTexts.ContainsKey(header2Id))
            {
                template.Header2Text.Text = studyTexts[header2Id].Item2;
                studyTexts.Remove(header2Id);
            }

            string footerId = ExerciseNodeIds.GetFooterId(acaExercise, EQuestionType.Enum.ACA_PAIR);
            if (studyTexts.ContainsKey(footerId))
            {
                template.FooterText.Text = studyTexts[footerId].Item2;
                studyTexts.Remove(footerId);
            }

            for (int i = 0; i < template.Anchors.Count; i++)
            {
                string anchorId = AcaNodeIds.GetAnchorId(acaExercise, EQuestionType.Enum.ACA_PAIR, i);
                if (studyTexts.ContainsKey(anchorId))
                {
                    template.Anchors[i].Text = studyTexts[anchorId].Item2;
                    studyTexts.Remove(anchorId);
                }
            }

            // Or-text key has no question type, as on the getter side.
            string orTextId = ExerciseNodeIds.GetOrTextId(acaExercise);
            if (studyTexts.ContainsKey(orTextId))
            {
                template.OrText.Text = studyTexts[orTextId].Item2;
                studyTexts.Remove(orTextId);
            }

            string errorId = ExerciseNodeIds.GetErrorId(acaExercise, EQuestionType.Enum.ACA_PAIR);
            if (studyTexts.ContainsKey(errorId))
            {
                template.ErrorString = studyTexts[errorId].Item2;
                studyTexts.Remove(errorId);
            }
        }

        /// <summary>
        /// Only the four fields the calibration getter emits are applied here.
        /// </summary>
        private static void SetAcaCalibrationStudyTexts(AcaExercise acaExercise, IDictionary<string, (int, string)> studyTexts)
        {
            AcaCalibrationsTemplate template = acaExercise.ACACalTemplate;

            string header1Id = ExerciseNodeIds.GetHeader1Id(acaExercise, EQuestionType.Enum.ACA_CALIBRATION);
            if (studyTexts.ContainsKey(header1Id))
            {
                template.Header1Text.Text = studyTexts[header1Id].Item2;
                studyTexts.Remove(header1Id);
            }

            string header2Id = ExerciseNodeIds.GetHeader2Id(acaExercise, EQuestionType.Enum.ACA_CALIBRATION);
            if (studyTexts.ContainsKey(header2Id))
            {
                template.Header2Text.Text = studyTexts[header2Id].Item2;
                studyTexts.Remove(header2Id);
            }

            string footerId = ExerciseNodeIds.GetFooterId(acaExercise, EQuestionType.Enum.ACA_CALIBRATION);
            if (studyTexts.ContainsKey(footerId))
            {
                template.FooterText.Text = studyTexts[footerId].Item2;
                studyTexts.Remove(footerId);
            }

            string errorId = ExerciseNodeIds.GetErrorId(acaExercise, EQuestionType.Enum.ACA_CALIBRATION);
            if (studyTexts.ContainsKey(errorId))
            {
                template.ErrorString = studyTexts[errorId].Item2;
                studyTexts.Remove(errorId);
            }
        }
    }

    /// <summary>
    /// Carries one editable text between these helpers and find-and-replace: Id locates the text
    /// for write-back and Value holds its content. The constructor does not set Translatable or
    /// Language, so they stay false and the default SyntaxLanguage value unless an object
    /// initializer supplies them.
    /// </summary>
    public class StudyText : IFindAndReplaceableText
    {
        public string Id { get; set; }

        public string Value { get; set; }

        public bool Translatable { get; set; }

        public SyntaxLanguage Language { get; set; }

        public StudyText(string id, string value)
        {
            Id = id;
            Value = value;
        }
    }
}
