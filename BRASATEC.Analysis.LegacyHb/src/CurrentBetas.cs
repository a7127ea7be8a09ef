using System;

namespace BRASATEC.Analysis.LegacyHb
{
    /// <summary>
    /// The current (last accepted) draw of every respondent: the log-likelihood of that draw, the
    /// respondent's covariate vector z and the unconstrained betas.
    /// </summary>
    public interface ICurrentBetas
    {
        int RespondentCount { get; }

        /// <summary>
        /// Stores the log-likelihood, the covariates and the betas of a respondent.
        /// </summary>
        void Set(int respondent, double logLikelihood, double[] covariates, double[] betas);

        /// <summary>
        /// Stores a new draw of a respondent, keeping the covariates stored before.
        /// </summary>
        void Set(int respondent, double logLikelihood, double[] betas);

        /// <summary>
        /// Copies out the log-likelihood, the covariates and the betas of a respondent.
        /// </summary>
        void Get(int respondent, ref double logLikelihood, ref double[] covariates, ref double[] betas);

        /// <summary>
        /// Copies out the covariates and the betas of a respondent.
        /// </summary>
        void Get(int respondent, ref double[] covariates, ref double[] betas);
    }

    public static class CurrentBetasFactory
    {
        public static ICurrentBetas Create(int respondentCount, int covariateCount, int variableCount)
        {
            return new CurrentBetas(respondentCount, covariateCount, variableCount);
        }
    }

    internal class CurrentBetas : ICurrentBetas
    {
        private readonly double[] _logLikelihoods;
        private readonly double[][] _covariates;
        private readonly double[][] _betas;

        public CurrentBetas(int respondentCount, int covariateCount, int variableCount)
        {
            _logLikelihoods = new double[respondentCount];
            _covariates = new double[respondentCount][];
            _betas = new double[respondentCount][];
            for (int i = 0; i < respondentCount; i++)
            {
                _covariates[i] = new double[covariateCount];
                _betas[i] = new double[variableCount];
            }
        }

        public int RespondentCount => _betas.Length;

        public void Set(int respondent, double logLikelihood, double[] covariates, double[] betas)
        {
            // A respondent without demographics is given a single intercept, which may be shorter
            // than the covariate count; the rest stays zero.
            Array.Clear(_covariates[respondent], 0, _covariates[respondent].Length);
            Array.Copy(covariates, _covariates[respondent], Math.Min(covariates.Length, _covariates[respondent].Length));
            Set(respondent, logLikelihood, betas);
        }

        public void Set(int respondent, double logLikelihood, double[] betas)
        {
            _logLikelihoods[respondent] = logLikelihood;
            betas.CopyTo(_betas[respondent], 0);
        }

        public void Get(int respondent, ref double logLikelihood, ref double[] covariates, ref double[] betas)
        {
            logLikelihood = _logLikelihoods[respondent];
            Get(respondent, ref covariates, ref betas);
        }

        public void Get(int respondent, ref double[] covariates, ref double[] betas)
        {
            covariates = CopyInto(_covariates[respondent], covariates);
            betas = CopyInto(_betas[respondent], betas);
        }

        private static double[] CopyInto(double[] source, double[] target)
        {
            if (target == null || target.Length != source.Length)
            {
                target = new double[source.Length];
            }
            source.CopyTo(target, 0);
            return target;
        }
    }
}
