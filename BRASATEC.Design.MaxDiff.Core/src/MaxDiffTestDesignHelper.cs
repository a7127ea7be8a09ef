/*
 * Measures the quality of a MaxDiff design, where each version is a list of tasks and each task
 * lists item indices. GetTestDesignResults walks every task of every version once. It tallies item
 * counts, pair counts and item-by-position counts, both per version and summed across versions. It
 * then reduces those tallies with the shared mean and standard deviation helpers and the
 * horizontal balance score into a MaxDiffTestDesignResults. Pairs marked in the matrix from
 * ProhibitionsHelper are left out of the two-way statistics. CheckConnectivity is a separate graph
 * check over a bare task array.
 */
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BRASATEC.Design.MaxDiff.Core {
  public static class MaxDiffTestDesignHelper {
    #region Public Methods

    /// <summary>
    /// Returns true when every item can be reached from the first task by hopping between tasks
    /// that share an item, so items and tasks form one connected group. A prebuilt item-to-task
    /// index can be passed to skip rebuilding it, and item values are expected to lie in
    /// 0..itemCount-1.
    /// </summary>
    public static bool CheckConnectivity(int[][] design, int itemCount, IDictionary<int, ISet<int>> itemsToTasks = null) {
      if (itemsToTasks == null) {
        // Builds the index from the design: each item maps to the set of tasks it appears in, and
        // items never shown get an empty set.
        itemsToTasks = Enumerable.Range(0, itemCount).ToDictionary(i => i, _ => (ISet<int>)new HashSet<int>());
        for (int t = 0; t < design.Length; ++t) {
          foreach (var i in design[t]) {
            itemsToTasks[i].Add(t);
          }
        }
      }
      var searchedTasks = new HashSet<int>();
      var connectedItems = new HashSet<int>();
      CheckConnectivityRecursively(design, itemsToTasks, 0, searchedTasks, connectedItems);
      // Items that are never reached, including items absent from every task, keep the count below
      // itemCount.
      return connectedItems.Count == itemCount;
    }

    /// <summary>
    /// Depth-first search that expands each task once, because searchedTasks stops revisits; this
    /// also ends cycles through shared items.
    /// </summary>
    private static void CheckConnectivityRecursively(int[][] design, IDictionary<int, ISet<int>> itemsToTasks, int task, ISet<int> searchedTasks, ISet<int> connectedItems) {
      if (!searchedTasks.Contains(task)) {
        searchedTasks.Add(task);
        foreach (var item in design[task]) {
          connectedItems.Add(item);
          foreach (var t in itemsToTasks[item]) {
            CheckConnectivityRecursively(design, itemsToTasks, t, searchedTasks, connectedItems);
          }
        }
      }
    }

    public static (double, double) CalculateOneWayMeanAndStandardDeviation(IEnumerable<int> counts, double? mean = null) {
      return CalculateOneWayMeanAndStandardDeviation(counts.Select(x => (double)x), mean);
    }

    public static (double, double) CalculateOneWayMeanAndStandardDeviation(IEnumerable<double> counts, double? mean = null) {
      if (mean == null) {
        mean = CalculateMean(counts);
      }

      double standardDeviation = CalculateStandardDeviation(counts, mean.Value);
      return (mean.Value, standardDeviation);
    }

    public static (double, double) CalculateTwoWayMeanAndStandardDeviation(int[][] matrix, bool[][] prohibitions, double? mean = null) {
      return CalculateTwoWayMeanAndStandardDeviation(matrix.ToDoubleMatrix(), prohibitions, mean);
    }

    /// <summary>
    /// Reads only the upper triangle (j &gt; i), so each unordered pair counts once and the
    /// diagonal is ignored. Prohibited pairs add to neither the sums nor the count.
    /// </summary>
    public static (double, double) CalculateTwoWayMeanAndStandardDeviation(double[][] matrix, bool[][] prohibitions, double? mean = null) {
      double sum = 0;
      double sumOfSquares = 0;
      int count = 0;
      int itemCount = matrix.Length;
      for (int i = 0; i < itemCount; ++i) {
        for (int j = i + 1; j < itemCount; ++j) {
          if (!prohibitions[i][j]) {
            double value = matrix[i][j];
            sum += value;
            sumOfSquares += value * value;
            count++;
          }
        }
      }

      // With no mean supplied, (sumOfSquares - sum * mean) / count equals the population variance,
      // because sum * mean is count * mean squared.
      var meanValue = mean ?? sum / count;
      return (meanValue, Math.Sqrt((sumOfSquares - (sum * meanValue)) / count));
    }

    /// <summary>
    /// The expected cell value is versionCount * setCount divided by the number of rows. With one
    /// row per item, 2 versions of 10 tasks and 5 items give 4, so each item is expected 4 times at
    /// each position.
    /// </summary>
    public static double CalculatePositionalFrequenciesStandardDeviation(int[][] positionalFrequencies, int versionCount, int setCount) {
      return CalculateStandardDeviation(positionalFrequencies.SelectMany(f => f).Select(f => (double)f).ToArray(), ((double)versionCount * setCount / positionalFrequencies.Length));
    }

    /// <summary>
    /// Scores how closely repeated items follow each other within one version, and a higher score
    /// means more near repeats. When an item reappears, gaps of 1 to 5 tasks add 200, 20, 10, 5 or
    /// 2 and larger gaps add nothing. For example, tasks 0 and 1 add 200, and tasks 0 and 3 add 10.
    /// </summary>
    public static int CalculateHorizontalBalanceScore(int[][] version, int itemCount) {
      var seenItems = new bool[itemCount];
      var lastTasks = new int[itemCount];
      int score = 0;

      for (int t = 0; t < version.Length; t++) {
        foreach (var item in version[t]) {
          if (seenItems[item]) {
            switch (t - lastTasks[item]) {
              case 1:
                score += 200;
                break;
              case 2:
                score += 20;
                break;
              case 3:
                score += 10;
                break;
              case 4:
                score += 5;
                break;
              case 5:
                score += 2;
                break;
            }
          }
          // A repeat inside the same task has gap 0 and adds nothing. lastTasks is updated every
          // time, so only the nearest earlier occurrence is scored.
          seenItems[item] = true;
          lastTasks[item] = t;
        }
      }
      return score;
    }

    /// <summary>
    /// Standard deviation of the most even integer split of total over count cells, where remainder
    /// cells hold quotient + 1 and the rest hold quotient. For total 10 and count 4, two cells hold
    /// 3 and two hold 2. Each is 0.5 from the mean 2.5, giving sqrt(1 / 4) = 0.5.
    /// </summary>
    public static double CalculateIdealStandardDeviation(int total, int count) {
      int remainder = total % count;
      if (remainder == 0) {
        return 0.0;
      }

      double mean = (double)total / count;
      int quotient = total / count;
      return Math.Sqrt(((remainder * Math.Pow(mean - quotient - 1, 2)) + (count - remainder) * Math.Pow(mean - quotient, 2)) / count);
    }

    public static MaxDiffTestDesignResults GetTestDesignResults(MaxDiffDesign design, int itemCount, IEnumerable<MaxDiffDesignProhibition> prohibitions) {
      var aggregateOneWayCounts = new int[itemCount];
      var aggregateTwoWayCounts = MatrixExtensions.AllocateMatrix<int>(itemCount);
      var (_, prohibitionMatrix) = ProhibitionsHelper.InitializeProhibitions(itemCount, prohibitions);
      IList<double> oneWayStandardDeviations = new List<double>();
      IList<double> twoWayStandardDeviations = new List<double>();
      // Position columns are sized from the first task of the first version, so every task is
      // expected to have that many items.
      var aggregatePositionalFrequencyCounts = MatrixExtensions.AllocateMatrix<int>(itemCount, design.Versions[0].Tasks[0].Items.Length);
      IList<int> horizontalBalanceScores = new List<int>();

      foreach (var version in design.Versions) {
        var oneWayCounts = new int[itemCount];
        var twoWayCounts = MatrixExtensions.AllocateMatrix<int>(itemCount);

        for (int t = 0; t < version.Tasks.Length; ++t) {
          var task = version.Tasks[t];

          for (int i = 0; i < task.Items.Length; ++i) {
            var item = task.Items[i];

            oneWayCounts[item]++; // update one-way frequency count
            aggregateOneWayCounts[item]++;
            // The aggregate diagonal collects each item's own count, while the per-version matrix
            // keeps a zero diagonal; the two-way statistics never read the diagonal.
            aggregateTwoWayCounts[item][item]++; // update aggregate two-way frequency count
            aggregatePositionalFrequencyCounts[item][i]++;

            for (int j = i + 1; j < task.Items.Length; ++j) {
              var anotherItem = task.Items[j];

              // update current two-way frequency count
              twoWayCounts[item][anotherItem]++;
              twoWayCounts[anotherItem][item]++;

              // update aggregate two-way frequency count
              aggregateTwoWayCounts[item][anotherItem]++;
              aggregateTwoWayCounts[anotherItem][item]++;
            }
          }
        }

        // record one-way and two-way standard deviations
        oneWayStandardDeviations.Add(CalculateOneWayMeanAndStandardDeviation(oneWayCounts.Select(x => (double)x).ToArray()).Item2);
        twoWayStandardDeviations.Add(CalculateTwoWayMeanAndStandardDeviation(twoWayCounts.ToDoubleMatrix(), prohibitionMatrix).Item2);

        // record horizontal balance scores
        horizontalBalanceScores.Add(CalculateHorizontalBalanceScore(version.Tasks.Select(task => task.Items).ToArray(), itemCount));
      }

      // The Average values are means of the per-version figures, whereas the Aggregate values come
      // from counts summed over all versions, so the two can differ.
      return new MaxDiffTestDesignResults {
        AverageOneWayStandardDeviation = oneWayStandardDeviations.Average(),
        AverageTwoWayStandardDeviation = twoWayStandardDeviations.Average(),
        AggregateOneWayCounts = aggregateOneWayCounts,
        AggregateOneWayStandardDeviation = CalculateOneWayMeanAndStandardDeviation(aggregateOneWayCounts.Select(x => (double)x).ToArray()).Item2,
        AggregateTwoWayCounts = aggregateTwoWayCounts,
        AggregateTwoWayStandardDeviation = CalculateTwoWayMeanAndStandardDeviation(aggregateTwoWayCounts.ToDoubleMatrix(), prohibitionMatrix).Item2,
        PositionalFrequencyCounts = aggregatePositionalFrequencyCounts,
        VerticalPositionalFrequencyStandardDeviation = CalculatePositionalFrequenciesStandardDeviation(aggregatePositionalFrequencyCounts, design.Versions.Length, design.Versions[0].Tasks.Length),
        AverageHorizontalBalanceScore = horizontalBalanceScores.Average()
      };
    }

    #endregion

    #region Private Static Methods

    private static double CalculateMean(IEnumerable<double> values) {
      return values.Average();
    }

    private static double CalculateStandardDeviation(IEnumerable<double> values, double mean) {
      return Math.Sqrt(values.Select(v => (v - mean) * (v - mean)).Sum() / values.Count());
    }

    private static double[][] ToDoubleMatrix(this int[][] input) {
      return input.Select(arr => arr.Select(x => (double)x).ToArray()).ToArray();
    }

    #endregion
  }
}
