/*
 * Builds ids for CVA exercise texts. The input label id sits directly under the exercise, while
 * each anchor id adds a task-type segment and an anchor segment from
 * ExerciseNodeIds.AnchorLabelId. In both cases the segments are joined by
 * StudyNodeVisitor.JoinIds.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.Cva.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// CVA ids use the literal task-type names "Pairwise" and "Single" rather than
    /// ExerciseNodeIds.ExerciseTaskTypeId.
    /// </summary>
    public static class CvaNodeIds
    {
        public static string GetInputLabelId(CvaExercise cvaExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cvaExercise),
                "Input Label"
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetAnchorId(CvaExercise cvaExercise, CvaTaskType cvaType, int index)
        {

            string CvaTypeId(CvaTaskType taskType)
            {
                switch (taskType)
                {
                    case CvaTaskType.PairwiseComparison:
                        return "Pairwise";
                    case CvaTaskType.SingleConcept:
                        return "Single";
                    default:
                        // Any task type besides Pairwise and Single throws ArgumentException
                        // before an id is built.
                        throw new ArgumentException("Unsupported CVA type.");
                }
            }

            // The list initializer runs in order, so ExerciseId is computed before CvaTypeId can
            // throw. A pairwise anchor and a single-concept anchor with the same index differ only
            // in this middle segment.
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cvaExercise),
                CvaTypeId(cvaType),
                ExerciseNodeIds.AnchorLabelId(index)
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }
    }
}
