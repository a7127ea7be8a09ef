/*
 * Turns saved binary-formatter settings into CBC analysis settings objects. ToAnalysisModel builds
 * the exercise model and fills its counts, logit, latent class and HB settings through the other
 * converters here. Each of those converters creates a fresh settings object and copies the saved
 * values into it. The HB and latent class converters rebuild their output-option selection by
 * mapping each saved misc-file option through ToOutputOptionKey, then marking every key the new
 * settings offer as selected or not.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions {
    using BRASATEC.LighthouseStudio.BinaryFormatter;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.BinaryFormats;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    
    internal static class CbcBinaryFormatExtensions {

        /// <summary>
        /// Scalar settings are written through the Value of wrapper objects the new settings
        /// already hold, while enums and nested settings objects are replaced whole.
        /// </summary>
        public static CbcHbSettings ToCbcHbSettings(this HbSettingsBinaryFormatter bfSettings) {
            CbcHbSettings settings = new CbcHbSettings();
            settings.BurnInIterations.Value = bfSettings.NumBurnInIterations;
            settings.SavedDraws.Value = bfSettings.NumSavedDraws;
            settings.SkipDraws.Value = bfSettings.SkipDraw;
            settings.SkipGraph.Value = bfSettings.SkipGraph;
            settings.SkipLog.Value = bfSettings.SkipLog;
            settings.SaveDraws.Value = bfSettings.SaveDraws;
            settings.TaskWeight.Value = bfSettings.TaskWeight;
            settings.EstimateNoneIfPresent.Value = bfSettings.EstimateNoneIfPresent;
            settings.BestWorstTaskType = bfSettings.BestWorstTaskType.ToBestWorstTaskType();
            settings.VariableCoding = bfSettings.VariableCoding.ToVariableCoding();
            settings.TargetAcceptance.Value = bfSettings.TargetAcceptance;
            settings.RandomSeed.Value = bfSettings.RandomSeed;
            // This replaces the population model object, so the prior covariance info has to be
            // assigned after this line or it would be lost with the old object.
            settings.PopulationModelSettings = bfSettings.CovariatesSettings.ToCovariatesSettings();
            settings.PopulationModelSettings.PriorCovarianceMatrixInfo = bfSettings.PriorCovarianceMatrixInfo.ToPriorCovarianceMatrixInfo();
            settings.PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = bfSettings.UseCustomPriorCovarianceMatrix;
            // Every offered key gets an explicit true or false, so no selection from the
            // constructor survives, and saved options whose key is not offered are dropped.
            foreach (string key in settings.AvailableOutputOptions.Keys) {
                // The saved list is mapped again for each key; for example, saved HB_LOG and
                // HB_STD_DEV give LOG and STD, so those keys become true and ALP, COV, BET and the
                // rest become false.
                settings.SelectedOutputOptions[key] = bfSettings.FileWriteMiscOptions.Select(o => o.ToOutputOptionKey()).Contains(key);
            }
            return settings;
        }
        
        /// <summary>
        /// Logit reuses the latent class settings type, pinned to a single group by setting both
        /// the minimum and the maximum group count to 1; settings not copied here keep whatever
        /// values the new object starts with.
        /// </summary>
        public static CbcLatentClassSettings ToCbcLogitSettings(this LogitProjectSettingsBinaryFormatter bfSettings) {
            CbcLatentClassSettings settings = new CbcLatentClassSettings();
            settings.MinGroups.Value = 1;
            settings.MaxGroups.Value = 1;
            settings.MaxIterations.Value = bfSettings.MaxIterations;
            settings.ConvergenceLimit.Value = bfSettings.ConvergenceLimit;
            settings.EstimateNoneIfPresent.Value = bfSettings.EstimateNoneIfPresent;
            settings.BestWorstTaskType = bfSettings.BestWorstTaskType.ToBestWorstTaskType();
            return settings;
        }
        
        /// <summary>
        /// Unlike the logit converter, the group range, replications, task weight, seed and output
        /// options all come from the saved settings.
        /// </summary>
        public static CbcLatentClassSettings ToCbcLatentClassSettings(this LatentClassSettingsBinaryFormatter bfSettings) {
            CbcLatentClassSettings settings = new CbcLatentClassSettings();
            settings.MinGroups.Value = bfSettings.MinGroups;
            settings.MaxGroups.Value = bfSettings.MaxGroups;
            settings.ReplicationCount.Value = bfSettings.NumReplications;
            settings.MaxIterations.Value = bfSettings.MaxIterations;
            settings.ConvergenceLimit.Value = bfSettings.ConvergenceLimit;
            settings.TaskWeight.Value = bfSettings.TaskWeight;
            settings.EstimateNoneIfPresent.Value = bfSettings.EstimateNone;
            settings.BestWorstTaskType = bfSettings.BestWorstTaskType.ToBestWorstTaskType();
            settings.TabulateSolutions.Value = bfSettings.TabulateSolutions;
            settings.DisplayRescaledUtilities.Value = bfSettings.DisplayRescaledUtils;
            settings.UseScaleConstraints.Value = bfSettings.UseScaleConstraints;
            settings.RandomSeed.Value = bfSettings.RandomSeed;
            foreach (string key in settings.AvailableOutputOptions.Keys) {
                settings.SelectedOutputOptions[key] = bfSettings.SelectedMiscFileOptions.Select(o => o.ToOutputOptionKey()).Contains(key);
            }
            return settings;
        }
        
        /// <summary>
        /// The cast throws InvalidCastException if ToAttributeModel returns another type. Logit and
        /// latent class are both stored as CbcLatentClassSettings and are told apart only by the
        /// property they fill, while ExerciseId is kept as its string form.
        /// </summary>
        public static CbcExerciseAnalysisModel ToAnalysisModel(this CbcAnalysisSettingsBinaryFormatter bfSettings, ILighthouseProject lighthouseProject) {
            return new CbcExerciseAnalysisModel(lighthouseProject) {
                        AttributeModel = (BRASATEC.Data.Conjoint.Attributes.Core.AttributeModel)bfSettings.AttributeModel.ToAttributeModel(),
                        Constraints = bfSettings.Constraints.ToConstraintInfo(),
                        ExerciseId = bfSettings.ExerciseId.ToString(),
                        RespondentFilters = bfSettings.Filters,
                        InteractionSearchConfidenceInterval = bfSettings.ConfidenceInterval,
                        InteractionSearchHbuFile = bfSettings.HbuFile,
                        RespondentNumberingVariable = bfSettings.NumberingField,
                        RespondentWeightVariable = bfSettings.WeightField,
                        TasksNotIncluded = bfSettings.TasksNotIncluded,
                        CountsSettings = bfSettings.CountsReportSettings.ToCbcCountsReportSettings(),
                        LogitSettings = bfSettings.LogitSettings.ToCbcLogitSettings(),
                        LatentClassSettings = bfSettings.LatentClassSettings.ToCbcLatentClassSettings(),
                        HbSettings = bfSettings.HBSettings.ToCbcHbSettings()
            };
        }
        
        public static CbcCountsSettings ToCbcCountsReportSettings(this CbcCountsReportSettingsBinaryFormatter bfSettings) {
            CbcCountsSettings settings = new CbcCountsSettings() {
                        Banners = bfSettings.Banners,
                        BestWorstTaskType = bfSettings.BestWorstTaskType.ToBestWorstTaskType(),
                        Precision = bfSettings.Precision
                    };
            // This appends to the list the new object already holds instead of assigning a new
            // one, which is why it runs after the initializer.
            settings.LevelsOfAnalysis.AddRange(bfSettings.LevelsOfAnalysis);
            return settings;
        }

        /// <summary>
        /// The output-option key (file extension) of the HB and latent class settings for a saved
        /// misc-file option; options those settings do not offer give null.
        /// </summary>
        public static string ToOutputOptionKey(this MiscFileOptionsBinaryFormatter bfOption) {
            // Only the listed options have a key; for example, LC_SEGMENT_MEMBERSHIP gives MEM,
            // which marks an option only when the target settings offer a MEM key.
            switch (bfOption) {
                case MiscFileOptionsBinaryFormatter.HB_LOG: return "LOG";
                case MiscFileOptionsBinaryFormatter.HB_ALPHAS: return "ALP";
                case MiscFileOptionsBinaryFormatter.HB_COVARIANCES: return "COV";
                case MiscFileOptionsBinaryFormatter.HB_MEAN_BETAS: return "BET";
                case MiscFileOptionsBinaryFormatter.HB_PRIOR_COVARIANCES: return "PRC";
                case MiscFileOptionsBinaryFormatter.HB_STD_DEV: return "STD";
                case MiscFileOptionsBinaryFormatter.HB_SUMMARY_TXT: return "SUM";
                case MiscFileOptionsBinaryFormatter.LC_SOLUTIONS: return "SOL";
                case MiscFileOptionsBinaryFormatter.LC_SEGMENT_MEMBERSHIP: return "MEM";
                default: return null;
            }
        }
    }
}
