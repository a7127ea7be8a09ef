/*
 * Implements IMonotoneRegressionUtilities; callers can read RespondentCount, but only the class
 * itself can set it.
 */
namespace BRASATEC.ZaldeVia.Classes
{
  using BRASATEC.Analysis.ACBC;

  public class MonotoneRegressionUtilities : IMonotoneRegressionUtilities
  {
    public MonotoneRegressionUtilities() { }

    public int RespondentCount { get; private set; }

    public void GetUtilities(int idx, ref string id, ref double dFit, ref double[] adUtilities)
    {
    }
  }
}
