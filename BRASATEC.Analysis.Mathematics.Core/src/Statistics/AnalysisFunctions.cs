using System;

namespace BRASATEC.Analysis.Mathematics.Core.Statistics
{
    /// <summary>
    /// Functions shared by the choice model estimations.
    /// </summary>
    public static class AnalysisFunctions
    {
        /// <summary>
        /// Logit choice probabilities of the alternatives of a task: the row utilities x·β put
        /// through the softmax, so they sum to one.
        /// </summary>
        public static double[] ComputeYHat(double[][] x, double[] utilities)
        {
            var yhat = LinearAlgebra.Multiply(x, utilities);
            double max = double.NegativeInfinity;
            foreach (var value in yhat)
            {
                max = Math.Max(max, value);
            }

            double sum = 0.0;
            for (int i = 0; i < yhat.Length; i++)
            {
                // Subtracting the largest utility keeps Exp from overflowing; the shares are the same.
                yhat[i] = Math.Exp(yhat[i] - max);
                sum += yhat[i];
            }
            for (int i = 0; i < yhat.Length; i++)
            {
                yhat[i] /= sum;
            }
            return yhat;
        }

        /// <summary>
        /// The values divided by their sum, so they sum to one.
        /// </summary>
        public static double[] Normalize(double[] values)
        {
            return MathFunctions.Normalize(values);
        }
    }
}
