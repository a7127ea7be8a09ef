/*
 * Holds a conjoint design as a list of versions, where each version is a list of tasks.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Data.Conjoint.Design {
  [ExcludeFromCodeCoverage]
  public class ConjointDesign : List<ConjointDesignVersion> {
  }

  [ExcludeFromCodeCoverage]
  public class ConjointDesignVersion : List<ConjointTask> {
    public int Version { get; set; }

    public int TaskCount => Count;
  }
}
