using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions;

/// <summary>
/// Offers classes and methods for converting ZaldeVia objects to binary format objects and vice versa. 
/// </summary>
internal static class AcaBinaryFormatExtensions
{
    /// <summary>
    /// Creates a new ZaldeVia.Classes.AcaExerciseAnalysis object from a LighthouseStudio.BinaryFormatter.AcaAnalysisSettingsBinaryFormatter.
    /// </summary>
    /// <param name="bfSettings">ACA settings with which to create a new object.</param>
    /// <param name="lighthouseProject">Parent object, typically a lighthouse project.</param>
    /// <returns>Newly created, ACA Exercise Analysis object.</returns>
    public static AcaExerciseAnalysisModel ToAnalysisModel(this AcaAnalysisSettingsBinaryFormatter bfSettings, ILighthouseProject lighthouseProject)
    {
        // Only the listed fields are copied; any other property keeps the default set by the
        // model's constructor.
        return new AcaExerciseAnalysisModel(lighthouseProject)
        {
            HbSettings = bfSettings.AcaHbSettings.ToAcaHbSettings(),
            CalibrateUtilities = bfSettings.CalibrateUtilities,
            ExerciseId = bfSettings.ExerciseId.ToString(),
            RespondentFilters = bfSettings.RespFilter,
            RespondentNumberingMethod = bfSettings.RespNumbering.ToRespondentNumberingMethod(),
            RespondentNumberingVariable = bfSettings.RespNumVar,
            UseImpsAsConstraints = bfSettings.UseImpsAsConstraints
        };
    }

    /// <summary>
    /// Creates a new ZaldeVia.Classes.AcaHbSettings object from a LighthouseStudio.BinaryFormatter.AcaHbSettingsBinaryFormatter.
    /// </summary>
    /// <param name="bfSettings">ACA Settings with which to create a new object.</param>
    /// <returns>Newly created, ACA Hierarchical Bayes settings object.</returns>
    public static AcaHbSettings ToAcaHbSettings(this AcaHbSettingsBinaryFormatter bfSettings)
    {
        return new AcaHbSettings
        {
            UnconstrainedAtts = bfSettings.UnconstrainedAtts,
            FitModel = bfSettings.FitModel.ToFitModel(),
            NumBurnInIters = bfSettings.NumBurnInIters,
            NumDraws = bfSettings.NumDraws,
            RandomStartingSeed = bfSettings.RandomStartingSeed
        };
    }

    /// <summary>
    /// Converts a LighthouseStudio.BinaryFormatter.AcaHbFitModelBinaryFormatter to an ZaldeVia.Modules.EAcaHbFitModel.
    /// </summary>
    /// <param name="bfFit">Binary format enumeration to convert.</param>
    /// <returns>Newly converted enumeration.</returns>
    public static EAcaHbFitModel.Enum ToFitModel(this EAcaHbFitModelBinaryFormatter.Enum bfFit)
    {
        // Stored settings with no fit model are read as Pairs, so Undefined never reaches the model.
        return bfFit switch
        {
            EAcaHbFitModelBinaryFormatter.Enum.UNDEFINED => EAcaHbFitModel.Enum.PAIRS,
            EAcaHbFitModelBinaryFormatter.Enum.PAIRS => EAcaHbFitModel.Enum.PAIRS,
            EAcaHbFitModelBinaryFormatter.Enum.PAIRS_AND_PRIORS => EAcaHbFitModel.Enum.PAIRS_AND_PRIORS,
            _ => throw new ArgumentOutOfRangeException(nameof(bfFit), bfFit, null)
        };
    }
}
