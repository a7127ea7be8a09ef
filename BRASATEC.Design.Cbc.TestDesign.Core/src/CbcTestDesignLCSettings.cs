using System.Collections.Generic;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;

namespace BRASATEC.Design.Cbc.TestDesign.Core
{
    /// <summary>
    /// A basic in-memory implementation of <see cref="ICbcLatentClassSettings"/>
    /// </summary>
    internal class CbcTestDesignLCSettings: ICbcLatentClassSettings
    {
        /// <summary>
        /// Creates a new instance of <see cref="CbcTestDesignLCSettings"/> with the
        /// specified <see cref="NonePercentage"/>
        /// </summary>
        /// <param name="nonePercentage">The none percentage</param>
        public CbcTestDesignLCSettings(double nonePercentage)
        {
            // Used to seed the none utility before covariances are computed; expected strictly
            // between 0 and 1 so the log ratio stays finite.
            NonePercentage = nonePercentage;
        }

        /// <summary>
        /// Not used for analysis. Will always return -1; automatic parallelism
        /// </summary>
        public int MaxDegreeOfParallelism => -1;

        /// <summary>
        /// The none percentage
        /// </summary>
        public double NonePercentage { get; }

        /// <summary>
        /// Unused; will always return { 1 }
        /// </summary>
        public int[] SolutionGroupSizes => new[] { 1 };

        /// <summary>
        /// Not used for analysis; will always return 1
        /// </summary>
        public int ReplicationCount => 1;

        /// <summary>
        /// Not used; will always return 20
        /// </summary>
        public int MaxIterations => 20;

        /// <summary>
        /// Not used; will always return 0.00001
        /// </summary>
        public double ConvergenceLimit => 0.00001;

        /// <summary>
        /// Not used for analysis; will always return true
        /// </summary>
        public bool EstimateNoneIfPresent => true;

        /// <summary>
        /// Not used for analysis; will always return null
        /// </summary>
        public IList<CbcConstraint> Constraints => null;

        /// <summary>
        /// Not used for analysis; will always return false;
        /// </summary>
        public bool UseScaleConstraints => false;

        /// <summary>
        /// Not used for analysis; will always return 1
        /// </summary>
        public int RandomSeed => 1;
    }
}
