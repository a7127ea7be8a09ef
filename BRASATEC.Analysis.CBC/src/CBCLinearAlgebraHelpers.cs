/*
 * Turns a design matrix and a utility vector into multinomial logit shares. Each alternative's
 * utility times design row is exponentiated and divided by the total, so the returned shares sum
 * to one.
 */
using System;
using System.Linq;
using BRASATEC.Analysis;

namespace BRASATEC.Analysis.CBC
{
    public static class CBCLinearAlgebraHelpers
    {
        public static double [] ComputeYHat(double [,] design, double [] utilities)
        {
            var yhat = MatrixMath.Multiply(design, utilities).Select(x => Math.Exp(x)).ToArray();
            return yhat.Select(x => x / yhat.Sum()).ToArray();
        }
        public static double[] ComputeYHat(double[][] design, double[] utilities)
        {
            var yhat = MatrixMath.Multiply(design, utilities).Select(x => Math.Exp(x)).ToArray();
            return yhat.Select(x => x / yhat.Sum()).ToArray();
        }
    }
}
