/*
 * Turns saved CVA analysis settings into a CvaExerciseAnalysisModel, with helpers for the HB
 * settings and for the scale direction and response coding enums. ToAnalysisModel copies the saved
 * fields and calls these helpers while building the model. If either enum helper meets a value it
 * does not handle, it throws NotImplementedException, and no model is returned.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions {
    using BRASATEC.LighthouseStudio.BinaryFormatter;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.Desktop.Data.Lighthouse.BinaryFormats;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    
    internal static class CvaBinaryFormatExtensions {
        
        /// <summary>
        /// Every property comes from the saved settings, and the enum conversions run inside the
        /// initializer, so one unhandled saved value stops the whole conversion.
        /// </summary>
        public static CvaExerciseAnalysisModel ToAnalysisModel(this CvaAnalysisSettingsBinaryFormatter bfSettings, ILighthouseProject lighthouseProject) {
            return new CvaExerciseAnalysisModel(lighthouseProject) {
                Constraints = bfSettings.Constraints.ToIntegerTupleList(), 
                ConstraintsFromStudy = bfSettings.ConstraintsFromStudy, 
                HbSettings = bfSettings.CvaHbSettings.ToCvaHbSettings(), 
                ExerciseId = bfSettings.ExerciseId.ToString(), 
                RespondentFilters = bfSettings.RespFilter, 
                RespondentNumberingMethod = bfSettings.RespNumbering.ToRespondentNumberingMethod(), 
                ResponseCoding = bfSettings.ResponseCoding.ToResponseCoding(), 
                RespondentNumberingVariable = bfSettings.RespNumVar, 
                ScaleDirection = bfSettings.ScaleDirection.ToScaleDirection(), 
                ScaleMin = bfSettings.ScaleMin, ScaleMax = bfSettings.ScaleMax, 
                TasksNotIncluded = bfSettings.TasksNotIncluded, 
                UseConstraintsInHb = bfSettings.UseConstraintsHb};
        }
        
        /// <summary>
        /// Burn-in, draw count and seed are plain properties set in the initializer. The prior
        /// settings live on the population model object that the constructor creates, and they are
        /// set afterward through its Value wrappers.
        /// </summary>
        public static CvaHbSettings ToCvaHbSettings(this CvaHbSettingsBinaryFormatter bfSettings) {
            CvaHbSettings settings = new CvaHbSettings() {
                        BurnInIterations = bfSettings.NumBurnInIters,
                        SavedDraws = bfSettings.NumDraws,
                        RandomSeed = bfSettings.RandomStartingSeed
                    };
            settings.PopulationModelSettings.PriorDegreesOfFreedom.Value = bfSettings.PriorDegreesOfFreedom;
            settings.PopulationModelSettings.PriorVariance.Value = bfSettings.PriorVariance;
            return settings;
        }
        
        /// <summary>
        /// Undefined loads as Standard, so a saved Undefined is indistinguishable from Standard
        /// afterward. Unknown values throw.
        /// </summary>
        public static CvaScaleDirection ToScaleDirection(this EScaleDirectionBinaryFormatter.Enum bfDirection) {
            // For example, a saved REVERSED yields Reversed, while any value outside the three
            // listed cases reaches the default branch and throws.
            switch (bfDirection) {
                case EScaleDirectionBinaryFormatter.Enum.STANDARD:
                    return CvaScaleDirection.Standard;
                case EScaleDirectionBinaryFormatter.Enum.UNDEFINED:
                    return CvaScaleDirection.Standard;
                case EScaleDirectionBinaryFormatter.Enum.REVERSED:
                    return CvaScaleDirection.Reversed;
                default:
                    throw new System.NotImplementedException();
            }
        }
        
        /// <summary>
        /// Unknown values, Undefined among them, throw.
        /// </summary>
        public static BRASATEC.Analysis.Build.Cva.Abstractions.CvaResponseCoding ToResponseCoding(this EResponseCodingBinaryFormatter.Enum bfCoding) {
            // Unlike ToScaleDirection, there is no fallback for an undefined value: only NONE,
            // ZERO_CENTER and LOGIT map, to None, ZeroCentered and Logit.
            switch (bfCoding) {
                case EResponseCodingBinaryFormatter.Enum.NONE:
                    return BRASATEC.Analysis.Build.Cva.Abstractions.CvaResponseCoding.None;
                case EResponseCodingBinaryFormatter.Enum.ZERO_CENTER:
                    return BRASATEC.Analysis.Build.Cva.Abstractions.CvaResponseCoding.ZeroCentered;
                case EResponseCodingBinaryFormatter.Enum.LOGIT:
                    return BRASATEC.Analysis.Build.Cva.Abstractions.CvaResponseCoding.Logit;
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
