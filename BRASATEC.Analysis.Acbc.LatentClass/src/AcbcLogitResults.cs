/*
 * Holds a logit estimation's output: utilities with their standard errors, fit statistics, a
 * conditioning flag and warning text.
 */
namespace BRASATEC.Analysis.Acbc.LatentClass
{
    public class AcbcLogitResults
    {
        public double[] Utilities { get; set; }
        public double[] StandardErrors { get; set; }
        public bool IsIllConditioned { get; set; }
        public double LogLikelihood { get; set; }
        public double PercentCertainty { get; set; }
        public double DEfficiency { get; set; }
        public string Warnings { get; set; }
    }
}
