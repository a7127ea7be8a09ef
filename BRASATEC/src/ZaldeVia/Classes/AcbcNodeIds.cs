/*
 * Builds the string ids for the settings and text nodes of an Acbc exercise. Each public method
 * lists the id parts in order and hands them to StudyNodeVisitor.JoinIds, so the position of a
 * part in the list is part of the id. Every list starts with ExerciseNodeIds.ExerciseId. Price and
 * number-format ids then go straight to their label. Screen labels first add the task-type id of a
 * QuestionType, which is either fixed by the method or passed in. Numbered labels turn a
 * zero-based position into a one-based suffix, and nothing is kept between calls.
 */
using System.Collections.Generic;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class AcbcNodeIds
    {
        /// <summary>
        /// These label parts for price and number-format settings are joined right after the
        /// exercise id, with no task-type part in between.
        /// </summary>
        private const string ComponentPriceId = "Component Price";
        private const string BasePriceId = "Base Price";
        private const string VaryPricesFromId = "Vary Prices From";
        private const string VaryPricesToId = "Vary Prices To";
        private const string RoundToNearestId = "Round To Nearest";
        private const string AddToPriceId = "Add To Price";
        private const string CurrencySymbolId = "Currency Symbol";
        private const string ThousandsSeparatorId = "Thousands Separator";
        private const string DecimalSeparatorId = "Decimal Separator";
        private const string NumberOfDecimalsId = "Number Of Decimals";
        private const string UnacceptablePriceLabelId = "Unacceptable Price Label";
        /// <summary>
        /// Only GetInByoDefaultDisplayTextId uses this label, and there it follows a
        /// conditional-relationship part instead of a task-type part.
        /// </summary>
        private const string InByoDefaultDisplayId = "In BYO Default Display";
        /// <summary>
        /// The labels from here down to Right Panel Text are always placed under the
        /// QuestionType.AcbcByo task-type id.
        /// </summary>
        private const string AttributeHeaderLabelId = "Attribute Header Label";
        private const string LevelHeaderLabelId = "Level Header Label";
        private const string OptionDefaultTextId = "Option Default Text";
        private const string PriceHeaderLabelId = "Price Header Label";
        private const string PositivePriceHeaderLabelId = "Positive Price Header Label";
        private const string NegativePriceHeaderLabelId = "Negative Price Header Label";
        private const string NeutralPriceHeaderLabelId = "Neutral Price Header Label";
        private const string PriceBoxWidthId = "Price Box Width";
        private const string TopPanelTextId = "Top Panel Text";
        private const string BottomPanelTextId = "Bottom Panel Text";
        private const string LeftPanelTextId = "Left Panel Text";
        private const string RightPanelTextId = "Right Panel Text";
        /// <summary>
        /// The two concept-choice labels are placed under the QuestionType.AcbcScreening task-type
        /// id.
        /// </summary>
        private const string ConceptAcceptanceLabelId = "Concept Acceptance Label";
        private const string ConceptRejectionLabelId = "Concept Rejection Label";
        /// <summary>
        /// Side Panel Text, and the labels from Body Text to Rules Exist Label, follow whichever
        /// task type the caller passes, so each can exist once per question type.
        /// </summary>
        private const string SidePanelTextId = "Side Panel Text";
        private const string BodyTextId = "Body Text";
        private const string NoRulesExistLabelId = "No Rules Exist Label";
        private const string RulesExistLabelId = "Rules Exist Label";
        /// <summary>
        /// These two are the whole-exercise forms. The per-attribute forms from AtLeastLabelId and
        /// AtMostLabelId use the same text but always append a space and a number, so the
        /// per-attribute ids never equal these.
        /// </summary>
        private const string AllAttributesAtLeastLabelId = "At Least Label";
        private const string AllAttributesAtMostLabelId = "At Most Label";
        /// <summary>
        /// Label Separator and None of the Above, like Body Text, are placed under a task type that
        /// the caller supplies.
        /// </summary>
        private const string LabelSeparatorId = "Label Separator";
        private const string NoneOfTheAboveLabelId = "None of the Above Label";
        /// <summary>
        /// Both concept texts are placed under the QuestionType.AcbcCalibration task-type id.
        /// </summary>
        private const string ByoConceptTextId = "BYO Concept Text";
        private const string BestConceptTextId = "Best Concept Text";

        /// <summary>
        /// Shifts a zero-based row to a one-based label: row 0 gives "Adjusted Price 1", and row 2
        /// gives "Adjusted Price 3".
        /// </summary>
        private static string AdjustedPriceId(int row)
        {
            return $"Adjusted Price {row + 1}";
        }

        /// <summary>
        /// Uses the same one-based shift: position 2 gives "Missing Level Text 3".
        /// </summary>
        private static string MissingLevelTextId(int attPos)
        {
            return $"Missing Level Text {attPos + 1}";
        }

        /// <summary>
        /// Position 0 gives "At Least Label 1". The number suffix keeps this label apart from the
        /// bare "At Least Label" used for all attributes.
        /// </summary>
        private static string AtLeastLabelId(int attPos)
        {
            return $"At Least Label {attPos + 1}";
        }

        /// <summary>
        /// Position 0 gives "At Most Label 1", which stays distinct from the whole-exercise "At
        /// Most Label".
        /// </summary>
        private static string AtMostLabelId(int attPos)
        {
            return $"At Most Label {attPos + 1}";
        }

        /// <summary>
        /// The id has only two parts, the exercise id and the anchor label, with no task type. The
        /// Aca GetAnchorId adds a task type between them.
        /// </summary>
        public static string GetAnchorId(AcbcExercise acbcExercise, int index)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.AnchorLabelId(index)
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The attribute and level are combined into one middle part by
        /// ExerciseNodeIds.AttributeAndLevelShortId, which sits between the exercise id and the
        /// Component Price label.
        /// </summary>
        public static string GetComponentPriceId(AcbcExercise acbcExercise, int attribute, int level)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.AttributeAndLevelShortId(attribute, level),
                ComponentPriceId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// pricePos goes through AdjustedPriceId, so position 0 ends the id with "Adjusted Price
        /// 1". No task-type part is added.
        /// </summary>
        public static string GetPriceAdjustmentId(AcbcExercise acbcExercise, int pricePos)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                AdjustedPriceId(pricePos)
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// This id and the price and format ids below it have two parts: the exercise id, then the
        /// label.
        /// </summary>
        public static string GetBasePriceId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            { 
                ExerciseNodeIds.ExerciseId(acbcExercise),
                BasePriceId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Vary Prices From and Vary Prices To are separate nodes, and each has its own label
        /// constant; swapping the constants would swap the two ids.
        /// </summary>
        public static string GetVaryPricesFromId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                VaryPricesFromId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetVaryPricesToId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                VaryPricesToId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetRoundToNearestId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                RoundToNearestId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetAddToPriceId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                AddToPriceId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The currency symbol, both separators and the number of decimals each get their own
        /// two-part id under the exercise.
        /// </summary>
        public static string GetCurrencySymbolId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                CurrencySymbolId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetThousandsSeparatorId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ThousandsSeparatorId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetDecimalSeparatorId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                DecimalSeparatorId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetNumberOfDecimalsId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                NumberOfDecimalsId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetUnacceptablePriceLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                UnacceptablePriceLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// No task-type part is added, so the numbered missing-level text depends only on the
        /// exercise and the position.
        /// </summary>
        public static string GetMissingLevelTextId(AcbcExercise acbcExercise, int missingLevelPos)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                MissingLevelTextId(missingLevelPos)
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Takes IExercise instead of AcbcExercise, so any IExercise works here. The middle part is
        /// the conditional relationship id for conditionalDisplayPos, and the In BYO Default
        /// Display label comes last.
        /// </summary>
        public static string GetInByoDefaultDisplayTextId(IExercise exercise, int conditionalDisplayPos)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(exercise),
                ExerciseNodeIds.ConditionalRelationshipId(conditionalDisplayPos),
                InByoDefaultDisplayId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Fixed to QuestionType.AcbcByo, so a caller cannot get this label under another task
        /// type.
        /// </summary>
        public static string GetAttributeHeaderLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                AttributeHeaderLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetLevelHeaderLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                LevelHeaderLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetOptionDefaultTextId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                OptionDefaultTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The plain, positive, negative and neutral price header labels are four separate nodes
        /// under AcbcByo that differ only in their last part.
        /// </summary>
        public static string GetPriceHeaderLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                PriceHeaderLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetPositivePriceHeaderLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                PositivePriceHeaderLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetNegativePriceHeaderLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                NegativePriceHeaderLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetNeutralPriceHeaderLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                NeutralPriceHeaderLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The label here is an inline literal instead of a class constant. It has the same text as
        /// ConstantSumQuestionNodeIds.TotalLabelId, but here it follows the exercise id and the
        /// AcbcByo task-type id, not a question id.
        /// </summary>
        public static string GetTotalLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                "Total Label"
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Built the same way as the text labels around it. The id does not show what kind of value
        /// is stored under it.
        /// </summary>
        public static string GetPriceBoxWidthId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                PriceBoxWidthId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The top, bottom, left and right panel ids differ only in their last label, and all are
        /// placed under AcbcByo. The side panel id below takes its task type as a parameter
        /// instead.
        /// </summary>
        public static string GetTopPanelTextId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                TopPanelTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetBottomPanelTextId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                BottomPanelTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetLeftPanelTextId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                LeftPanelTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetRightPanelTextId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcByo),
                RightPanelTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// questionType picks the middle part, so the same Side Panel Text label yields a separate
        /// id for each task type.
        /// </summary>
        public static string GetSidePanelTextId(AcbcExercise acbcExercise, QuestionType questionType)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(questionType),
                SidePanelTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The acceptance and rejection labels are both placed under AcbcScreening and differ only
        /// in their last part.
        /// </summary>
        public static string GetConceptAcceptanceLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcScreening),
                ConceptAcceptanceLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetConceptRejectionLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcScreening),
                ConceptRejectionLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Body Text, the two rule labels, None of the Above and Label Separator all take
        /// questionType, so each can be set per task type.
        /// </summary>
        public static string GetBodyTextId(AcbcExercise acbcExercise, QuestionType questionType)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(questionType),
                BodyTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The no-rules label and the rules-exist label are separate nodes under the same task
        /// type.
        /// </summary>
        public static string GetNoRulesExistLabelId(AcbcExercise acbcExercise, QuestionType questionType)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(questionType),
                NoRulesExistLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetRulesExistLabelId(AcbcExercise acbcExercise, QuestionType questionType)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(questionType),
                RulesExistLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Builds the whole-exercise At Least label under AcbcMustHave.
        /// GetPerAttributeAtLeastLabelId appends an attribute number to the same text.
        /// </summary>
        public static string GetAllAttributesAtLeastLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcMustHave),
                AllAttributesAtLeastLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// Builds the whole-exercise At Most label under AcbcMustHave, with no number appended.
        /// </summary>
        public static string GetAllAttributesAtMostLabelId(AcbcExercise acbcExercise)
        {
            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcMustHave),
                AllAttributesAtMostLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// attributePos 0 yields "At Least Label 1" under AcbcMustHave, which stays distinct from
        /// the unnumbered label returned by GetAllAttributesAtLeastLabelId.
        /// </summary>
        public static string GetPerAttributeAtLeastLabelId(AcbcExercise acbcExercise, int attributePos)
        {

            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcMustHave),
                AtLeastLabelId(attributePos)
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// attributePos 0 yields "At Most Label 1" under AcbcMustHave.
        /// </summary>
        public static string GetPerAttributeAtMostLabelId(AcbcExercise acbcExercise, int attributePos)
        {

            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcMustHave),
                AtMostLabelId(attributePos)
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The task type comes from the caller, so each question type has its own None of the Above
        /// label.
        /// </summary>
        public static string GetNoneOfTheAboveLabelId(AcbcExercise acbcExercise, QuestionType questionType)
        {

            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(questionType),
                NoneOfTheAboveLabelId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetLabelSeparatorId(AcbcExercise acbcExercise, QuestionType questionType)
        {

            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(questionType),
                LabelSeparatorId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        /// <summary>
        /// The BYO concept text and the best concept text share the AcbcCalibration task type and
        /// differ only in their label.
        /// </summary>
        public static string GetByoConceptTextId(AcbcExercise acbcExercise)
        {

            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcCalibration),
                ByoConceptTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetBestConceptTextId(AcbcExercise acbcExercise)
        {

            var ids = new List<string>
            {
                ExerciseNodeIds.ExerciseId(acbcExercise),
                ExerciseNodeIds.ExerciseTaskTypeId(QuestionType.AcbcCalibration),
                BestConceptTextId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }
    }
}
