/*
 * Carries the outcome of a logit estimation: utilities with their standard errors, log-likelihood,
 * percent certainty and D-efficiency, an ill-conditioning flag and warning text.
 */
namespace BRASATEC.Analysis.Acbc.LatentClass.Abstractions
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
