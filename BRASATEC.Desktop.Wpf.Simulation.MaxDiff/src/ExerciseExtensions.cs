/*
 * Picks one segmentation method for a whole exercise. It returns LatentClass only when there is at
 * least one scenario and every scenario uses LatentClass. A null exerciseInfo, null Scenarios, an
 * empty list or any mix of methods all give None.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

[ExcludeFromCodeCoverage]
internal static class ExerciseExtensions
{
    public static SegmentationAnalysisMethod GetSegmentationAnalysisMethodFromScenarios(this IMaxDiffSimulationExerciseInfo exerciseInfo)
    {
        SegmentationAnalysisMethod segmentationAnalysisMethod = SegmentationAnalysisMethod.None;

        if (exerciseInfo?.Scenarios?.Any() == true)
        {
            if (exerciseInfo.Scenarios.All(s => s.SegmentationAnalysisMethod == SegmentationAnalysisMethod.LatentClass))
            {
                segmentationAnalysisMethod = SegmentationAnalysisMethod.LatentClass;
            }
        }
        
        return segmentationAnalysisMethod;
    }
}
