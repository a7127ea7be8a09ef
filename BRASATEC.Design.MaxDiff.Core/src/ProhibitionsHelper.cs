/*
 * Turns a list of forbidden item pairs into a symmetric item-by-item boolean matrix, plus a flag
 * telling whether any prohibition was given.
 */
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using System.Collections.Generic;


namespace BRASATEC.Design.MaxDiff.Core {
  public static class ProhibitionsHelper {
    public static (bool, bool[][]) InitializeProhibitions(int itemCount, IEnumerable<MaxDiffDesignProhibition> prohibitions) {
      var hasAnyProhibitions = false;
      var prohibitionMatrix = MatrixExtensions.AllocateMatrix<bool>(itemCount);

      if (prohibitions != null) {
        foreach (var prohibition in prohibitions) {
          hasAnyProhibitions = true;
          var first = prohibition.FirstItem;
          var second = prohibition.SecondItem;
          // Both orientations are set so lookups work in either item order, and repeated pairs
          // just set the same cells again. A null list yields false and an all-false matrix.
          prohibitionMatrix[first][second] = true;
          prohibitionMatrix[second][first] = true;
        }
      }

      return (hasAnyProhibitions, prohibitionMatrix);
    }
  }
}
