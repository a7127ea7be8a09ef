/*
 * Converts optional per-item weights into target scalars: one per item for single-item
 * frequencies, and an item-by-item matrix for pairs.
 */
using BRASATEC.Extensions.Core;
using System.Collections.Generic;
using System.Linq;


namespace BRASATEC.Design.MaxDiff.Core {
  public static class WeightsHelper {
    public static (double[], double[][]) InitializeWeights(int itemCount, IList<double> weights) {
      var frequencyTargetScalars = Enumerable.Repeat(1.0, itemCount).ToArray();
      var targetScalars = Enumerable.Range(0, itemCount).Select(_ => Enumerable.Range(0, itemCount).Select(_2 => 1.0).ToArray()).ToArray();

      if (weights != null) {
        for (int first = 0; first < itemCount; ++first) {
          // Each item's scalar is the inverse of its weight, and each pair's scalar is the inverse
          // of the pair's mean weight. For example, weights 2 and 4 give 0.5, 0.25 and 2 / 6 ≈
          // 0.333. With null weights every scalar stays 1.0.
          var scalarValue = 1.0 / weights[first];
          frequencyTargetScalars[first] = scalarValue;
          targetScalars[first][first] = scalarValue;

          for (int second = first + 1; second < itemCount; ++second) {
            var matrixValue = 2.0 / (weights[first] + weights[second]);
            targetScalars[first][second] = matrixValue;
            targetScalars[second][first] = matrixValue;
          }
        }
      }

      return (frequencyTargetScalars, targetScalars);
    }
  }
}
