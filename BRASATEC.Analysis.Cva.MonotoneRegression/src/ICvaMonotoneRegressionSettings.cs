using BRASATEC.Analysis.Cva.Constraints;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Cva.MonotoneRegression
{
    /// <summary>
    /// This interface describes options controlling the CVA Monotone Regression computations
    /// </summary>
    public interface ICvaMonotoneRegressionSettings
    {
        /// <summary>
        /// Gets a collection of additional CVA constraints to use during the estimation.
        /// </summary>
        IList<CvaConstraint> Constraints { get; }

        /// <summary>
        /// Gets whether or not the quadratic fit algorithm should be used.
        /// False uses an absolute value-based computation.
        /// </summary>
        bool UseQuadraticFit { get; }

        /// <summary>
        /// Gets the number of times to estimate the utilities using the monotone regression algorithm
        /// </summary>
        int ReplicationCount { get; }

        /// <summary>
        /// Gets the maxmimum number of iterations to use in the monotone regression algorithm
        /// </summary>
        int IterationCount { get; }

        /// <summary>
        /// Gets the maximum number of steps per iteration in the monotone regression algorithm
        /// </summary>
        int StepCount { get; }

        /// <summary>
        /// Gets the random number seed to use
        /// </summary>
        int RandomSeed { get; }
    }
}
