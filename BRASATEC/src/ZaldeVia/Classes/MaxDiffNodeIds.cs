/*
 * Builds ids for the texts of a MaxDiff exercise, each made from ExerciseNodeIds.ExerciseId
 * followed by one fixed label. The response-option id picks its label from the nested enum through
 * a switch.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public static class MaxDiffNodeIds
	{
		/// <summary>
		/// Numbered from 1, so All is 1, Some is 2 and None is 3; the default value 0 matches no
		/// member.
		/// </summary>
		public enum MaxDiffResponseOption
		{
			AllResponseOption = 1,
			SomeResponseOption,
			NoneResponseOption
		}

		private const string BestLabelId = "Best Label";

		private const string WorstLabelId = "Worst Label";

		private const string ItemsHeaderLabelId = "Items Header Label";

		private const string DualResponseTextId = "Dual Response Text";

		private const string AllResponseOptionId = "All Response Text";

		private const string SomeResponseOptionId = "Some Response Text";

		private const string NoneResponseOptionId = "None Response Text";

		public static string GetBestLabelId(MaxDiffExercise maxDiffExercise)
		{
			return StudyNodeVisitor.JoinIds(ExerciseNodeIds.ExerciseId(maxDiffExercise), BestLabelId);
		}

		public static string GetWorstLabelId(MaxDiffExercise maxDiffExercise)
		{
			return StudyNodeVisitor.JoinIds(ExerciseNodeIds.ExerciseId(maxDiffExercise), WorstLabelId);
		}

		public static string GetItemsHeaderLabelId(MaxDiffExercise maxDiffExercise)
		{
			return StudyNodeVisitor.JoinIds(ExerciseNodeIds.ExerciseId(maxDiffExercise),
				ItemsHeaderLabelId);
		}

		public static string GetDualResponseTextId(MaxDiffExercise maxDiffExercise)
		{
			return StudyNodeVisitor.JoinIds(ExerciseNodeIds.ExerciseId(maxDiffExercise),
				DualResponseTextId);
		}

		/// <summary>
		/// A value outside the three members, such as 0 or a cast integer, leaves responseLabel
		/// null, and that null is passed to JoinIds.
		/// </summary>
		public static string GetMaxDiffResponseOptionId(MaxDiffExercise maxDiffExercise,
			MaxDiffResponseOption responseOption)
		{
			string responseLabel = null;
			switch (responseOption)
			{
				case MaxDiffResponseOption.AllResponseOption:
					responseLabel = AllResponseOptionId;
					break;
				case MaxDiffResponseOption.SomeResponseOption:
					responseLabel = SomeResponseOptionId;
					break;
				case MaxDiffResponseOption.NoneResponseOption:
					responseLabel = NoneResponseOptionId;
					break;
			}

			return StudyNodeVisitor.JoinIds(ExerciseNodeIds.ExerciseId(maxDiffExercise), responseLabel);
		}
	}
}
