/*
 * LinearTheta is 1 and QuadraticTheta implicitly 2; zero is unnamed.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public enum AcbcMonotoneRegressionFitModel
    {
        LinearTheta = 1,
        QuadraticTheta
    }
}
