/*
 * Builds text identifiers for the parts of an exercise by joining labelled segments through
 * StudyNodeVisitor.JoinIds. Each id starts with ExerciseId, narrows to a task type, attribute,
 * level, conditional relationship or merged row, and ends in a fixed field label. Zero-based
 * positions are turned into one-based labels before joining. Overloads that take a QuestionType
 * insert the task-type label right after the exercise segment and throw ArgumentException for
 * types the switch does not list.
 */
using System;
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
	public static class ExerciseNodeIds
	{
		/// <summary>
		/// Used as the last segment of conditional relationship label ids.
		/// </summary>
		private const string AttributeLabelId = "Attribute Label";

		/// <summary>
		/// Shared last segment for attribute, level and conditional relationship display text ids;
		/// the segments before it keep these ids apart.
		/// </summary>
		private const string ConditionalRelationshipDisplayId = "Display Text";

		private const string MergedLabelId = "Merged Label";

		/// <summary>
		/// Public; GetOrTextId appends it directly after the exercise segment.
		/// </summary>
		public const string OrTextId = "Or Text";

		/// <summary>
		/// The exercise name is placed between single quotes as given; a null name yields Exercise
		/// '' because string concatenation treats null as empty.
		/// </summary>
		public static string ExerciseId(IExercise exercise)
		{
			return "Exercise '" + exercise.Name + "'";
		}

		/// <summary>
		/// Converts a zero-based position to a one-based label: position 0 gives "Attribute 1".
		/// </summary>
		private static string AttributeId(int attributePosition)
		{
			return string.Format("Attribute {0}", attributePosition + 1);
		}

		private static string LevelId(int levelPosition)
		{
			return string.Format("Level {0}", levelPosition + 1);
		}

		/// <summary>
		/// Compact form of both positions, each shifted by one: attribute 2 and level 0 give "A3,
		/// L1". It is not joined with any exercise segment.
		/// </summary>
		public static string AttributeAndLevelShortId(int attPos, int levPos)
		{
			return string.Format("A{0}, L{1}", attPos + 1, levPos + 1);
		}

		/// <summary>
		/// Public and zero-based like the other positions: 4 gives "Conditional Relationship 5".
		/// </summary>
		public static string ConditionalRelationshipId(int relationshipPosition)
		{
			return string.Format("Conditional Relationship {0}", relationshipPosition + 1);
		}

		/// <summary>
		/// Joins each position's ToString text with a comma and a space; an empty sequence gives an
		/// empty segment.
		/// </summary>
		private static string ConditionalRelationshipRowId(IEnumerable<AttributeAndLevelPosition> positions)
		{
			return string.Join(", ", positions);
		}

		private static string MergedRowId(int mergedRowPosition)
		{
			return string.Format("Merged Row {0}", mergedRowPosition + 1);
		}

		/// <summary>
		/// Although it takes a value, it is offset like the positions: anchor value 0 gives "Anchor
		/// Label 1".
		/// </summary>
		public static string AnchorLabelId(int anchorValue)
		{
			return string.Format("Anchor Label {0}", anchorValue + 1);
		}

		/// <summary>
		/// The ACA and ACBC calibration types both give "Calibration", and both unacceptable types
		/// give "Unacceptable". Ids that differ only in which member of such a pair was passed are
		/// therefore equal.
		/// </summary>
		public static string ExerciseTaskTypeId(QuestionType questionType)
		{
			switch (questionType)
			{
				case QuestionType.AcaCalibration:
					return "Calibration";
				case QuestionType.AcaRating:
					return "Rating";
				case QuestionType.AcaImportance:
					return "Importance";
				case QuestionType.AcaPair:
					return "Pair";
				case QuestionType.AcaUnacceptable:
					return "Unacceptable";
				case QuestionType.AcbcByo:
					return "BYO";
				case QuestionType.AcbcScreening:
					return "Screener";
				case QuestionType.AcbcMustHave:
					return "Must Have";
				case QuestionType.AcbcUnacceptable:
					return "Unacceptable";
				case QuestionType.AcbcChoice:
					return "Choice";
				case QuestionType.AcbcCalibration:
					return "Calibration";
				default:
					throw new ArgumentException("Unsupported question type.");
			}
		}

		public static string GetHeader1Id(IExercise exercise)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), "Header 1 Text");
		}

		/// <summary>
		/// Places the task-type segment between the exercise and the field label; an unsupported
		/// questionType throws before any joining happens.
		/// </summary>
		public static string GetHeader1Id(IExercise exercise, QuestionType questionType)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), ExerciseTaskTypeId(questionType),
				"Header 1 Text");
		}

		public static string GetHeader2Id(IExercise exercise)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), "Header 2 Text");
		}

		public static string GetHeader2Id(IExercise exercise, QuestionType questionType)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), ExerciseTaskTypeId(questionType),
				"Header 2 Text");
		}

		public static string GetFooterId(IExercise exercise)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), "Footer Text");
		}

		public static string GetFooterId(IExercise exercise, QuestionType questionType)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), ExerciseTaskTypeId(questionType),
				"Footer Text");
		}

		public static string GetErrorId(IExercise exercise)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), "Error Text");
		}

		public static string GetErrorId(IExercise exercise, QuestionType questionType)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), ExerciseTaskTypeId(questionType),
				"Error Text");
		}

		public static string GetAttributeDisplayTextId(IExercise exercise, int attribute)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), AttributeId(attribute),
				ConditionalRelationshipDisplayId);
		}

		public static string GetAttributeFriendlyLabelId(IExercise exercise, int attribute)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), AttributeId(attribute), "Internal Label");
		}

		/// <summary>
		/// The level segment follows the attribute segment: attribute 1 and level 0 give the
		/// segments "Attribute 2" and "Level 1" before "Display Text".
		/// </summary>
		public static string GetLevelDisplayTextId(IExercise exercise, int attribute, int level)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), AttributeId(attribute), LevelId(level),
				ConditionalRelationshipDisplayId);
		}

		public static string GetLevelFriendlyLabelId(IExercise exercise, int attribute, int level)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), AttributeId(attribute), LevelId(level),
				"Internal Label");
		}

		public static string GetConditionalRelationshipLabelId(IExercise exercise, int relationship)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), ConditionalRelationshipId(relationship),
				AttributeLabelId);
		}

		/// <summary>
		/// Four segments: exercise, relationship, the joined position row, then display text. The
		/// row segment gives different position sets in one relationship different ids.
		/// </summary>
		public static string GetConditionalRelationshipDisplayId(IExercise exercise, int relationship,
			List<AttributeAndLevelPosition> positions)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), ConditionalRelationshipId(relationship),
				ConditionalRelationshipRowId(positions), ConditionalRelationshipDisplayId);
		}

		/// <summary>
		/// Position 0 gives a "Merged Row 1" segment, followed by "Merged Label".
		/// </summary>
		public static string GetMergedRowLabelId(IExercise exercise, int mergedRowPosition)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), MergedRowId(mergedRowPosition), MergedLabelId);
		}

		public static string GetOrTextId(IExercise exercise)
		{
			return StudyNodeVisitor.JoinIds(ExerciseId(exercise), OrTextId);
		}
	}
}
