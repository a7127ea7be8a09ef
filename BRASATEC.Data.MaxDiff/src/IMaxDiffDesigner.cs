using System;
using System.Threading;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Data.MaxDiff
  {
    /// <summary>
    /// Provides properties and methods for generating design data for Maxdiff (Best-Worst) designs.
    /// </summary>
    public interface IMaxDiffDesigner : IDisposable
    {
      /// <summary>
      /// Gets number of items requested in the Maxdiff design.
      /// </summary>
      int ItemCount { get; }
    /// <summary>
      /// Gets number of sets requested in the Maxdiff design.
      /// </summary>
      int SetCount { get; }
    /// <summary>
      /// Gets number of items per set requested in the Maxdiff design.
      /// </summary>
      int ItemsPerSet { get; }
    /// <summary>
      /// Gets number of versions requested in the Maxdiff design.
      /// </summary>
      int VersionCount { get; }

    /// <summary>
      /// Gets a report (contains information about the structure of the design, number of invalid/indeterminent designs, etc.).
      /// </summary>
      string Report { get; }

      /// <summary>
      /// Creates the design. All parameters should be set before this method is called.
      /// </summary>
      /// <returns>Auxiliary return value, mostly used for relaying designer results.</returns>
      string CreateDesign(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, int maxdegreeofparallelism = -1);
    /// <summary>
      /// Gets a two-dimensional array for row <paramref name="version"/> , the design data of the version specified.
      /// Each row holds the items of one choice set.
      /// Values in the array are integers indexing into the item array.
      /// </summary>
      /// <param name="version">Index of the version to return.</param>
      /// <returns>Two-dimensional array containing the requested design version.</returns>
      int[,] GetVersion(int version);
    }
  /// <summary>
  /// Creates designers. Prohibited pairs are order-free, and a null prohibitions collection is
  /// stored as null, not as an empty list.
  /// </summary>
  public interface IMaxDiffDesignerFactory
  {
    /// <summary>
    /// Factory Method
    /// </summary>
    /// <param name="itemcount">The number of items comprising the collection of items in the study.</param>
    /// <param name="setcount">The number of choice sets to be included with each study respondent.</param>
    /// <param name="itemsperset">The number of items to be included in each of the choice sets.</param>
    /// <param name="versioncount">The number of unique survey versions.</param>
    /// <param name="iterationcount">Indicates the amount of iterations used to optimize the design. Higher number of iterations results in better balance, but longer computation time.</param>
    /// <param name="permitindeterminant">If set to true, suppresses automatic checking that there is sufficient connectivity within respondents to produce determinant individual level utilities.</param>
    /// <param name="randomseed">The value needed to reproduce an identical study design. You may use different random number seed values to generate different designs.</param>
    /// <param name="prohibitions">Collection of pairs of zero-based item indexes that must not appear together in any choice set.</param>
    /// <returns>A Maxdiff designer</returns>
    IMaxDiffDesigner Create(int itemcount, int setcount, int itemsperset, int versioncount, int iterationcount,
        bool permitindeterminant, int randomseed, System.Collections.Generic.IEnumerable<Prohibition> prohibitions);
  }

}
