/*
 * Holds the working state of one design run: the current version's one-way and pairwise counts,
 * totals across versions, the set being built, the design matrix, shuffle keys, per-position
 * counts and the random generator. Create sizes every array from the item, set and items-per-set
 * counts.
 */
using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.MaxDiff
{
	internal class MaxDiffDesignData
	{
		public int[] IndividualOneWay { get; set; }

		public int[][] IndividualTwoWay { get; set; }

		public bool[] Selected { get; set; }

		/// <summary>
		/// Sized to the item count, but only the first ItemsPerSet entries hold the set under
		/// construction.
		/// </summary>
		public int[] SelectedItems { get; set; }

		public int[] Key1 { get; set; }

		public int[] Key2 { get; set; }

		public int[] AggregateOneWay { get; set; }

		public int[][] AggregateTwoWay { get; set; }

		/// <summary>
		/// Indexed as [item][position within set].
		/// </summary>
		public int[][] PositionFrequencies { get; set; }

		/// <summary>
		/// Rows are sets and columns are positions; the designer fills it with -1 before building
		/// each version.
		/// </summary>
		public int[][] Design { get; set; }

		public MTUniformGenerator Random { get; set; }

		public static MaxDiffDesignData Create(int itemcount, int setcount, int itemsperset)
		{
			return new MaxDiffDesignData()
			{
				IndividualOneWay = new int[itemcount],
				IndividualTwoWay = MatrixExtensions.AllocateMatrix<int>(itemcount, itemcount),
				Selected = new bool[itemcount],
				SelectedItems = new int[itemcount],
				Key1 = new int[setcount],
				Key2 = new int[itemsperset],
				AggregateOneWay = new int[itemcount],
				AggregateTwoWay = MatrixExtensions.AllocateMatrix<int>(itemcount, itemcount),
				Random = new MTUniformGenerator(),
				Design = MatrixExtensions.AllocateMatrix<int>(setcount, itemsperset),
				PositionFrequencies = MatrixExtensions.AllocateMatrix<int>(itemcount, itemsperset)
			};
		}
	}
}
