/*
 * Holds the figures from GetTestDesignResults: averages of per-version standard deviations, counts
 * and deviations over all versions, item-by-position counts and the mean horizontal balance score.
 */
namespace BRASATEC.Design.MaxDiff.Core {
  public class MaxDiffTestDesignResults {
    public double AverageOneWayStandardDeviation { get; set; }
    public int[] AggregateOneWayCounts { get; set; }
    public double AggregateOneWayStandardDeviation { get; set; }
    public double AverageTwoWayStandardDeviation { get; set; }
    public int[][] AggregateTwoWayCounts { get; set; }
    public double AggregateTwoWayStandardDeviation { get; set; }
    public int[][] PositionalFrequencyCounts { get; set; }
    public double VerticalPositionalFrequencyStandardDeviation { get; set; }
    public double AverageHorizontalBalanceScore { get; set; }
  }
}
