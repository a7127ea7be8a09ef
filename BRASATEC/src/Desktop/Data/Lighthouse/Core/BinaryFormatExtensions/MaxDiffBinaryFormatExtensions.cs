/*
 * Converts MaxDiff analysis settings read from the binary project format into the application's
 * MaxDiff model objects. ToAnalysisModel is the entry point: it builds the exercise model and
 * hands each nested block (HB, logit, latent class, missing items) to the sibling converters here,
 * and respondent numbering and constraints to OtherBinaryFormatExtensions. Enum values are mapped
 * case by case, and most converters throw NotImplementedException for a value with no mapping. The
 * HB converter and the UNDEFINED responses value fall back to best-and-worst instead. After the
 * object initializer runs, the scores block overwrites several HB values, so those fields come
 * from two sources in a fixed order.
 */
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.BinaryFormats;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.ZaldeVia.Classes;
using System;

namespace BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions
{
    internal static class MaxDiffBinaryFormatExtensions
    {
        /// <summary>
        /// UNDEFINED shares the BEST_AND_WORST branch, so a file with no explicit choice is
        /// analyzed with both best and worst picks.
        /// </summary>
        public static MaxDiffIncludedResponses ToResponsesToInclude(this EMaxDiffResponsesBinaryFormatter.Enum bfResponses)
        {
            switch (bfResponses)
            {
                case EMaxDiffResponsesBinaryFormatter.Enum.UNDEFINED:
                case EMaxDiffResponsesBinaryFormatter.Enum.BEST_AND_WORST:
                    return MaxDiffIncludedResponses.BestAndWorst;
                case EMaxDiffResponsesBinaryFormatter.Enum.BEST_ONLY:
                    return MaxDiffIncludedResponses.BestOnly;
                case EMaxDiffResponsesBinaryFormatter.Enum.WORST_ONLY:
                    return MaxDiffIncludedResponses.WorstOnly;
            }

            // Reached only for a value not matched above, such as an out-of-range number cast to
            // the enum.
            throw new NotImplementedException();
        }

        /// <summary>
        /// The exercise id is stored as its string form. The filter and direct-logic sequences are
        /// copied into new lists, so adding to or removing from the model's lists leaves the
        /// formatter's collections alone. ExcludedTasks, by contrast, is assigned as it stands.
        /// </summary>
        public static MaxDiffExerciseAnalysisModel ToAnalysisModel(
            this MaxDiffAnalysisSettingsBinaryFormatter bfSettings,
            ILighthouseProject lighthouseProject)
        {
            MaxDiffExerciseAnalysisModel analysisSettings = new MaxDiffExerciseAnalysisModel(lighthouseProject)
            {
                ExerciseId = bfSettings.ExerciseId.ToString(),
                ExcludedTasks = bfSettings.SetsNotIncluded,
                RespondentFilters = new System.Collections.Generic.List<string>(bfSettings.RespFilter),
                RespondentNumberingMethod = bfSettings.RespNumbering.ToRespondentNumberingMethod(),
                RespondentNumberingVariable = bfSettings.RespNumVar,
                ResponsesToInclude = bfSettings.ResponsesToInclude.ToResponsesToInclude(),
                HbSettings = bfSettings.HBSettings.ToMaxDiffHbSettings(),
                LogitSettings = bfSettings.LogitSettings.ToMaxDiffLogitSettings(),
                LatentClassSettings = bfSettings.LatentClassSettings.ToMaxDiffLatentClassSettings(),
                UseDirectLogicInAnalysis = bfSettings.UseDirectLogicInAnalysis,
                UseIndirectInAnalysis = bfSettings.UseIndirectInAnalysis,
                DirectLogic = new System.Collections.Generic.List<string>(bfSettings.DirectLogic),
                RespondentWeightVariable = bfSettings.WeightField,
                ShowCovarianceMatrix = bfSettings.ShowCovarianceMatrix,
                RecreateOnTheFly = bfSettings.RecreateOnTheFly,
                MissingItemSettings = bfSettings.MissingItemSettings.ToMaxDiffMissingItemSettings()
            };

            // These assignments run after ToMaxDiffHbSettings has filled HbSettings. The scores
            // block's burn-in, draw count, seed and prior values therefore replace what the HB
            // block supplied, and moving them before the initializer would let the HB block's
            // values win.
            analysisSettings.HbSettings.BurnInIterations.Value = bfSettings.ScoresSettings.NumBurnInIters;
            analysisSettings.HbSettings.SavedDraws.Value = bfSettings.ScoresSettings.NumDraws;
            analysisSettings.HbSettings.RandomSeed.Value = bfSettings.ScoresSettings.RandomStartingSeed;
            // The prior degrees of freedom and prior variance first came from the covariates block
            // via ToCovariatesSettings and are overwritten here.
            analysisSettings.HbSettings.PopulationModelSettings.PriorDegreesOfFreedom.Value =
                bfSettings.ScoresSettings.PriorDegreesOfFreedom;
            analysisSettings.HbSettings.PopulationModelSettings.PriorVariance.Value =
                bfSettings.ScoresSettings.PriorVariance;
            // Constraints come from the scores block and are converted tuple by tuple, keeping
            // their order.
            analysisSettings.Constraints = bfSettings.ScoresSettings.Constraints.ToIntegerTupleList();

            return analysisSettings;
        }

        /// <summary>
        /// Copies the HB block field by field into the model's value holders. An unrecognized
        /// best/worst task type falls back to best-and-worst here, while the latent class and logit
        /// converters throw for the same input.
        /// </summary>
        public static MaxDiffHbSettings ToMaxDiffHbSettings(this HbSettingsBinaryFormatter bfSettings)
        {
            MaxDiffHbSettings hbSettings = new MaxDiffHbSettings
            {
                BurnInIterations = {Value = bfSettings.NumBurnInIterations},
                SavedDraws = {Value = bfSettings.NumSavedDraws},
                SkipDraws = {Value = bfSettings.SkipDraw},
                SkipGraph = {Value = bfSettings.SkipGraph},
                SkipLog = {Value = bfSettings.SkipLog},
                SaveDraws = {Value = bfSettings.SaveDraws},
                IncludedResponses = bfSettings.BestWorstTaskType switch
                {
                    CbcBestWorstBuildOptionsBinaryFormatter.BestAndWorst => MaxDiffIncludedResponses.BestAndWorst,
                    CbcBestWorstBuildOptionsBinaryFormatter.BestOnly => MaxDiffIncludedResponses.BestOnly,
                    CbcBestWorstBuildOptionsBinaryFormatter.WorstOnly => MaxDiffIncludedResponses.WorstOnly,
                    _ => MaxDiffIncludedResponses.BestAndWorst
                },
                TargetAcceptance = {Value = bfSettings.TargetAcceptance},
                RandomSeed = {Value = bfSettings.RandomSeed},
                PopulationModelSettings = bfSettings.CovariatesSettings.ToCovariatesSettings()
            };

            // The covariance info is attached only after PopulationModelSettings exists, because
            // it is a member of that object. Enabled is then set from
            // UseCustomPriorCovarianceMatrix, replacing whatever the conversion produced.
            hbSettings.PopulationModelSettings.PriorCovarianceMatrixInfo =
                bfSettings.PriorCovarianceMatrixInfo.ToPriorCovarianceMatrixInfo();
            hbSettings.PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled =
                bfSettings.UseCustomPriorCovarianceMatrix;

            return hbSettings;
        }

        /// <summary>
        /// Copies each latent class option one to one; an unmapped best/worst task type throws
        /// NotImplementedException.
        /// </summary>
        public static MaxDiffLatentClassSettings ToMaxDiffLatentClassSettings(
            this LatentClassSettingsBinaryFormatter bfSettings)
        {
            return new MaxDiffLatentClassSettings
            {
                MinGroups = {Value = bfSettings.MinGroups},
                MaxGroups = {Value = bfSettings.MaxGroups},
                ReplicationCount = { Value = bfSettings.NumReplications },
                MaxIterations = { Value = bfSettings.MaxIterations },
                ConvergenceLimit = {Value = bfSettings.ConvergenceLimit},
                IncludedResponses = bfSettings.BestWorstTaskType switch
                {
                    CbcBestWorstBuildOptionsBinaryFormatter.BestAndWorst => MaxDiffIncludedResponses.BestAndWorst,
                    CbcBestWorstBuildOptionsBinaryFormatter.BestOnly => MaxDiffIncludedResponses.BestOnly,
                    CbcBestWorstBuildOptionsBinaryFormatter.WorstOnly => MaxDiffIncludedResponses.WorstOnly,
                    _ => throw new NotImplementedException()
                },
                TabulateSolutions = {Value = bfSettings.TabulateSolutions},
                DisplayRescaledUtilities = {Value = bfSettings.DisplayRescaledUtils},
                UseScaleConstraints = {Value = bfSettings.UseScaleConstraints},
                RandomSeed = {Value = bfSettings.RandomSeed}
            };
        }

        /// <summary>
        /// Logit settings reuse the latent class model with MinGroups and MaxGroups both pinned to
        /// 1. Only iterations, convergence limit and included responses are taken from the file;
        /// replication count, seed and the display options keep the model's defaults.
        /// </summary>
        public static MaxDiffLatentClassSettings ToMaxDiffLogitSettings(
            this LogitProjectSettingsBinaryFormatter bfSettings)
        {
            return new MaxDiffLatentClassSettings
            {
                MinGroups = {Value = 1},
                MaxGroups = {Value = 1},
                MaxIterations = { Value = bfSettings.MaxIterations },
                ConvergenceLimit = { Value = bfSettings.ConvergenceLimit },
                IncludedResponses = bfSettings.BestWorstTaskType switch
                {
                    CbcBestWorstBuildOptionsBinaryFormatter.BestAndWorst => MaxDiffIncludedResponses.BestAndWorst,
                    CbcBestWorstBuildOptionsBinaryFormatter.BestOnly => MaxDiffIncludedResponses.BestOnly,
                    CbcBestWorstBuildOptionsBinaryFormatter.WorstOnly => MaxDiffIncludedResponses.WorstOnly,
                    _ => throw new NotImplementedException()
                }
            };
        }

        public static MaxDiffMissingItemReasonSource ToMaxDiffMissingItemReasonSource(
            this MaxDiffMissingItemReasonSourceBinaryFormatter source)
        {
            // One-to-one mapping of the four reason sources; any other value throws
            // NotImplementedException.
            return source switch
            {
                MaxDiffMissingItemReasonSourceBinaryFormatter.MissingAtRandom
                    => MaxDiffMissingItemReasonSource.MissingAtRandom,
                MaxDiffMissingItemReasonSourceBinaryFormatter.MissingInferior
                    => MaxDiffMissingItemReasonSource.MissingInferior,
                MaxDiffMissingItemReasonSourceBinaryFormatter.MissingUnavailable
                    => MaxDiffMissingItemReasonSource.MissingUnavailable,
                MaxDiffMissingItemReasonSourceBinaryFormatter.CustomOrFromVariable
                    => MaxDiffMissingItemReasonSource.CustomOrFromVariable,
                _ => throw new NotImplementedException()
            };
        }

        public static MaxDiffMissingItemSettings ToMaxDiffMissingItemSettings(
            this MaxDiffMissingItemSettingsBinaryFormatter bfSettings)
        {
            // The global reason and unavailable utility are copied first. Per-item entries are
            // then written into the PerItemReasons collection the new object already holds, which
            // this method never creates.
            MaxDiffMissingItemSettings missingItemSettings = new()
            {
                GlobalMissingReason = bfSettings.GlobalMissingReason.ToMaxDiffMissingItemReasonSource(),
                UnavailableUtility = bfSettings.UnavailableUtility
            };
            foreach (var perItemReason in bfSettings.PerItemReasons)
            {
                // Each entry keeps its key and pairs the converted reason source with the second
                // tuple element unchanged.
                missingItemSettings.PerItemReasons[perItemReason.Key] =
                    (perItemReason.Value.Item1.ToMaxDiffMissingItemReasonSource(), perItemReason.Value.Item2);
            }

            return missingItemSettings;

        }
    }
}
