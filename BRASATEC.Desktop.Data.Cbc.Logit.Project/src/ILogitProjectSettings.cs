/*
 * Contract for logit estimation settings in which each read-write value is paired with a read-only
 * default, numeric ones as SettingDefaults and the rest as plain values, so a caller can show or
 * restore a default next to the current value.
 */
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.Logit.Project
{
    public interface ILogitProjectSettings
    {
        double StepValue { get; set; }
        SettingDefaults<double> StepValueDefaults { get; }
        int MaxIterations { get; set; }
        SettingDefaults<int> MaxIterationsDefaults { get; }
        double ConvergenceLimit { get; set; }
        SettingDefaults<double> ConvergenceLimitDefaults { get; }
        bool UseRespondentWeights { get; set; }
        bool UseRespondentWeightsDefault { get; }
        bool EstimateNoneIfPresent { get; set; }
        bool EstimateNoneIfPresentDefault { get; }
        CbcBestWorstBuildOptions BestWorstTaskType { get; set; }
        CbcBestWorstBuildOptions BestWorstTaskTypeDefault { get; }
    }
}
