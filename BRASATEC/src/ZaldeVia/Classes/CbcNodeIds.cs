/*
 * Builds the string ids that name each text and display setting of a CBC exercise. Every public
 * method starts a segment list with ExerciseNodeIds.ExerciseId for the given exercise, appends one
 * fixed element name, and passes the segments to StudyNodeVisitor.JoinIds. The concept label
 * method alone inserts a concept segment between the two. The class holds no state, and apart from
 * the concept segment helper the methods do not call each other, so they can be called in any
 * order. Ids within one exercise differ only by their trailing segments.
 */
using System.Collections.Generic;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// CBC ids have no task-type segment; each element id sits directly under the exercise, apart
    /// from concept labels.
    /// </summary>
    public static class CbcNodeIds
    {
        /// <summary>
        /// Each constant below becomes the last segment of an id, so changing its text changes
        /// every id built from it; two constants with the same text would give two elements one id.
        /// </summary>
        private const string BestLabelId = "Best Label";
        private const string WorstLabelId = "Worst Label";
        private const string TraditionalNoneOptionId = "Traditional None Option Label";
        private const string DualNoneOptionId = "Dual None Option Label";
        private const string DualNoneYesId = "Would Buy Text";
        private const string DualNoneNoId = "Would Not Buy Text";
        private const string DualResponseNoneErrorId = "Dual-Response Error Text";
        private const string ButtonTextId = "Button Text";
        private const string BestButtonTextId = "Best Button Text";
        private const string WorstButtonTextId = "Worst Button Text";
        private const string ButtonGraphicId = "Button Graphic";
        private const string BestButtonGraphicId = "Best Button Graphic";
        private const string WorstButtonGraphicId = "Worst Button Graphic";
        private const string DiscreteGraphicWidthId = "Discrete Graphic Width";
        private const string DiscreteGraphicHeightId = "Discrete Graphic Height";
        private const string BestWorstGraphicWidthId = "Best Worst Graphic Width";
        private const string BestWorstGraphicHeightId = "Best Worst Graphic Height";
        private const string LeftLabelId = "Left Label";
        private const string RightLabelId = "Right Label";
        private const string LeftTotalLabelId = "Left Total Label";
        private const string RightTotalLabelId = "Right Total Label";
        private const string TopCornerLabelId = "Top Corner Label";
        private const string BottomCornerLabelId = "Bottom Corner Label";
        private const string ConceptLabelId = "Concept Label";

        /// <summary>
        /// Concept position 0 gives "Concept 1"; it forms its own segment before "Concept Label".
        /// </summary>
        private static string ConceptId(int conceptPosition)
        {
            // The position is zero-based and shifted by one for the segment, so position 2 gives
            // "Concept 3". No range check is made, so -1 gives "Concept 0".
            return $"Concept {conceptPosition + 1}";
        }

        public static string GetTraditionalNoneOptionTextId(CbcExercise cbcExercise)
        {
            // The exercise id leads the list, so the same element name under two exercises still
            // yields two distinct ids.
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                TraditionalNoneOptionId
            };

            // The segments are passed in list order, exercise id first and element name last.
            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetDualNoneOptionTextId(CbcExercise cbcExercise)
        {
            // The dual none option, its would-buy and would-not-buy texts and the dual-response
            // error text each use their own element name, so these four ids stay apart under one
            // exercise.
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                DualNoneOptionId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetDualNoneYesTextId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                DualNoneYesId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetDualNoneNoTextId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                DualNoneNoId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetDualResponseErrorTextId(CbcExercise cbcExercise)
        {
            // The constant used here is DualResponseNoneErrorId, whose text is "Dual-Response
            // Error Text"; the id follows that text, not the constant's name.
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                DualResponseNoneErrorId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The plain button text and graphic use segments distinct from the best and worst variants
        /// further down, so the plain button and the best or worst buttons never share an id.
        /// </summary>
        public static string GetButtonTextId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                ButtonTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetButtonGraphicId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                ButtonGraphicId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The discrete and best-worst graphic sizes use separate texts, so their widths and
        /// heights are stored apart.
        /// </summary>
        public static string GetDiscreteButtonGraphicHeightId(CbcExercise cbcExercise)
        {
            // Discrete graphics get a height segment and a width segment, and best-worst graphics
            // get their own pair further down, giving four size ids per exercise.
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                DiscreteGraphicHeightId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetDiscreteButtonGraphicWidthId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                DiscreteGraphicWidthId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Best and worst buttons each have a text id and a graphic id, built the same way as the
        /// plain button ids.
        /// </summary>
        public static string GetBestButtonTextId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                BestButtonTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetWorstButtonTextId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                WorstButtonTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The best and worst graphic ids name one image per button, but their width and height
        /// come from the shared best-worst size ids below rather than from a size pair per button.
        /// </summary>
        public static string GetBestButtonGraphicId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                BestButtonGraphicId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetWorstButtonGraphicId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                WorstButtonGraphicId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The method name says Button, but the segment is "Best Worst Graphic Height", which has
        /// no Button in it.
        /// </summary>
        public static string GetBestWorstButtonGraphicHeightId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                BestWorstGraphicHeightId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetBestWorstButtonGraphicWidthId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                BestWorstGraphicWidthId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// "Total" and the amount-above/below texts match the constant-sum texts but are literals
        /// here; they sit under the exercise rather than a question, so the ids differ.
        /// </summary>
        public static string GetTotalId(CbcExercise cbcExercise)
        {
            // Unlike the other segments, "Total", "Amount Above Total" and "Amount Below Total"
            // are inline literals rather than class constants, so editing any one of them changes
            // only that id.
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                "Total"
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetAmountAboveTotalId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                "Amount Above Total"
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetAmountBelowTotalId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                "Amount Below Total"
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Left and Right Label are separate segments from Left and Right Total Label, so the four
        /// side labels get four ids.
        /// </summary>
        public static string GetLeftLabelId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                LeftLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetRightLabelId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                RightLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetLeftTotalLabelId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                LeftTotalLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetRightTotalLabelId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                RightTotalLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The concept position makes each concept label unique inside the exercise.
        /// </summary>
        public static string GetConceptLabelId(CbcExercise cbcExercise, int conceptPosition)
        {
            // For concept position 0 the segments are the exercise id, "Concept 1" and "Concept
            // Label". That makes three segments, where every other id in this class has two.
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                ConceptId(conceptPosition),
                ConceptLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The top and bottom corner labels follow the same two-segment pattern as the side labels.
        /// </summary>
        public static string GetTopCornerLabelId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                TopCornerLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetBottomCornerLabelId(CbcExercise cbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(cbcExercise),
                BottomCornerLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }
    }
}
