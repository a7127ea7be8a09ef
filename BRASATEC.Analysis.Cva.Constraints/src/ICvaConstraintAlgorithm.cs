/*
 * Contract for adjusting a utility vector in place to satisfy ordering constraints.
 */
namespace BRASATEC.Analysis.Cva.Constraints
{
    public interface ICvaConstraintAlgorithm
    {
        void Constrain(ref double[] utilities);
    }
}
