/*
 * Builds the ids for the total, the total label, and the amounts below and above the total of a
 * constant sum question. Each id is the question id from QuestionNodeIds.QuestionId followed by
 * one fixed label, joined by StudyNodeVisitor.JoinIds.
 */
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class ConstantSumQuestionNodeIds
    {
        /// <summary>
        /// These constants are public, so other code can read the label parts; changing one changes
        /// every id built from it.
        /// </summary>
        public const string TotalId = "Total";
        public const string TotalLabelId = "Total Label";
        public const string AmountBelowTotalId = "Amount Below Total";
        public const string AmountAboveTotalId = "Amount Above Total";

        public static string GetTotalId(ConstantSumQuestion question)
        {
            var ids = new List<string>
            {
                QuestionNodeIds.QuestionId(question),
                TotalId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Accepts any IQuestion, not only ConstantSumQuestion, so other question types can use the
        /// same Total Label id shape.
        /// </summary>
        public static string GetTotalLabelId(IQuestion question)
        {
            var ids = new List<string>
            {
                QuestionNodeIds.QuestionId(question),
                TotalLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetAmountBelowTotalId(ConstantSumQuestion question)
        {
            var ids = new List<string>
            {
                QuestionNodeIds.QuestionId(question),
                AmountBelowTotalId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Uses the same two-part shape as the amount-below id; only the final label tells the two
        /// apart.
        /// </summary>
        public static string GetAmountAboveTotalId(ConstantSumQuestion question)
        {
            var ids = new List<string>
            {
                QuestionNodeIds.QuestionId(question),
                AmountAboveTotalId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }
    }
}
