/*
 * Builds the string ids for the nodes of an Aca exercise. Each method lists the id parts in order
 * and passes them to StudyNodeVisitor.JoinIds. Every id starts with ExerciseNodeIds.ExerciseId.
 * Most ids then add the task-type id for a question type and end with a fixed or numbered label.
 * The class keeps no state, so its methods can be called in any order.
 */
using System.Collections.Generic;
using BRASATEC.Data.Aca.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class AcaNodeIds
    {
        private const string ScaleHeaderId = "Scale Header Label";
        private const string LevelTextId = "Level Text";

        /// <summary>
        /// Turns a zero-based key into a one-based label: key 0 gives "Importance Script 1", and
        /// key 4 gives "Importance Script 5".
        /// </summary>
        private static string ImportanceScriptId(int key)
        {
            return $"Importance Script {key + 1}";
        }

        public static string GetLevelTextId(AcaExercise acaExercise)
        {

            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acaExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(Modules.QuestionType.AcaImportance),
                LevelTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Unlike the other methods here, this one puts no task-type part between the exercise id
        /// and the label, so the id has two parts instead of three.
        /// </summary>
        public static string GetImportanceScriptsId(AcaExercise acaExercise, int index)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acaExercise),
                ImportanceScriptId(index)
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The question type is a parameter, so the same Scale Header Label yields a separate id
        /// for each task type.
        /// </summary>
        public static string GetScaleHeaderId(AcaExercise acaExercise, Modules.QuestionType acaType)
        {

            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acaExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(acaType),
                ScaleHeaderId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The anchor index goes through ExerciseNodeIds.AnchorLabelId and sits after the task-type
        /// part, so the same index under two question types gives two different ids.
        /// </summary>
        public static string GetAnchorId(AcaExercise acaExercise, Modules.QuestionType questionType, int index)
        {

            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acaExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(questionType),
                ExerciseNodeIds.AnchorLabelId(index)
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetOrTextId(AcaExercise acaExercise)
        {

            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acaExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(Modules.QuestionType.AcaPair),
                "Or Text"
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }
    }
}
