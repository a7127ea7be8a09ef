/*
 * Declares editable logit project settings, each paired with a read-only default. Numeric settings
 * expose their defaults as SettingDefaults values rather than as single numbers. Unlike
 * ILogitSettings, it carries BestWorstTaskType and has no Constraints.
 */
using BRASATEC.Application;
using BRASATEC.Data.CBC;

namespace BRASATEC.Analysis.CBC
{
    public interface ILogitProjectSettings
    {
        LogitReportDetail ReportDetail { get; set; }
        LogitReportDetail ReportDetailDefault { get; }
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
        BestWorstBuildOptions BestWorstTaskType { get; set; }
        BestWorstBuildOptions BestWorstTaskTypeDefault { get; }
    }
}
