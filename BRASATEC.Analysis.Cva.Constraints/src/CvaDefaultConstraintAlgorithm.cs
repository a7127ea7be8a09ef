/*
 * Used when there are no constraints: Constrain leaves the utilities unchanged.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Cva.Constraints
{
    [ExcludeFromCodeCoverage]
    internal class CvaDefaultConstraintAlgorithm : ICvaConstraintAlgorithm
    {
        public void Constrain(ref double[] utilities) { }
    }
}
