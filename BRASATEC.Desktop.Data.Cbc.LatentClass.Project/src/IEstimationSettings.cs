using BRASATEC.Analysis.Build.Cbc.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>
    /// Each Get...Default method fills a default and an allowed minimum and maximum through ref
    /// parameters, which bound the matching property.
    /// </summary>
    public interface IEstimationSettings
    {
        int MinGroups { get; set; }
        /// <summary>
        /// MinGroups and MaxGroups together set the range of group counts, and so the entries in
        /// SolutionGroupSizes.
        /// </summary>
        void GetMinGroupsDefault(ref int iDefault, ref int iMin, ref int iMax);

        int MaxGroups { get; set; }
        void GetMaxGroupsDefault(ref int iDefault, ref int iMin, ref int iMax);

        int NumReplications { get; set; }
        void GetNumReplicationsDefault(ref int iDefault, ref int iMin, ref int iMax);

        int MaxIterations { get; set; }
        void GetMaxIterationsDefault(ref int iDefault, ref int iMin, ref int iMax);

        double ConvergenceLimit { get; set; }
        void GetConvergenceLimitDefault(ref double dDefault, ref double dMin, ref double dMax);

        double TaskWeight { get; set; }
        void GetTaskWeightDefault(ref double dDefault, ref double dMin, ref double dMax);

        /// <summary>
        /// The writers use EstimateNone to decide whether a NONE column is added.
        /// </summary>
        bool EstimateNone { get; set; }
        bool GetEstimateNoneDefault();

        CbcBestWorstBuildOptions BestWorstTaskType { get; set; }
        CbcBestWorstBuildOptions GetBestWorstTaskTypeDefault();

        /// <summary>
        /// Use metric constraints while estimating latent class solution
        /// </summary>
        bool UseConstraints { get; set; }
        bool GetUseConstraintsDefault();

        /// <summary>
        /// After solving, add constraints to mimic scale restrictions
        /// </summary>
        bool UseScaleConstraints { get; set; }
        bool GetUseScaleConstraintsDefault();

        bool UseRespondentFilter { get; set; }
        bool GetUseRespondentFilterDefault();

        /// <summary>
        /// After computing the solutions, include segmentation solutions in the output.
        /// </summary>
        bool TabulateSolutions { get; set; }
        bool GetTabulateSolutionsDefault();
        
        /// <summary>
        /// Display rescaled utilities is solutions window
        /// </summary>
        bool DisplayRescaledUtils { get; set; }
        bool GetDisplayRescaledUtilsDefault();

        /// <summary>
        /// The seed is expected to make runs with replications repeatable for the same value.
        /// </summary>
        int RandomSeed { get; set; }
        void GetRandomSeedDefault(ref int iDefault, ref int iMin, ref int iMax);
    }
}
