namespace BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions {
    using BRASATEC.LighthouseStudio.BinaryFormatter;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.Desktop.Data.Lighthouse.BinaryFormats;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    
    /// <summary>
    /// Extension methods that turn the saved CVA settings into the current analysis model.
    /// </summary>
    internal static class CvaBinaryFormatExtensions {
        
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
        /// Only burn-in, draw count and seed are copied into the new HB settings. Everything else,
        /// including the population model object, comes from its defaults, and the prior degrees of
        /// freedom and variance are then written onto that default object.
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
        /// None loads as Standard, so a saved None is indistinguishable from Standard afterward.
        /// Unknown values throw.
        /// </summary>
        public static CvaScaleDirection ToScaleDirection(this CvaScaleDirectionBinaryFormatter bfDirection) {
            switch (bfDirection) {
                case CvaScaleDirectionBinaryFormatter.Standard:
                    return CvaScaleDirection.Standard;
                case CvaScaleDirectionBinaryFormatter.None:
                    return CvaScaleDirection.Standard;
                case CvaScaleDirectionBinaryFormatter.Reversed:
                    return CvaScaleDirection.Reversed;
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
