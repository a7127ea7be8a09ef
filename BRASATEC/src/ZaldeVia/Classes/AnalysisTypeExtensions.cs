/*
 * Maps analysis types to their exercise families, fit-statistic labels and groupings, and lists
 * the analysis types a model may choose between, keyed by display label. The model-level
 * GetAvailableAnalysisTypes dispatches in three ways. Conjoint models look up their exercise and
 * get the per-exercise-type list. Key driver and clustering models get fixed lists. Anything else
 * throws. IsConjoint depends on ToExerciseType, so a type counts as conjoint exactly when that
 * switch maps it to an exercise family.
 */
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class AnalysisTypeExtensions
    {

        /// <summary>
        /// returns true if the analysis type is one that creates text diagnostic output files (and not just more reports).
        /// </summary>
        public static bool WritesAdditionalOutputFiles(this AnalysisType analysisType)
            => analysisType.IsOneOf(AnalysisType.AcbcHb, AnalysisType.CbcHb, AnalysisType.CbcLatentClass);

        /// <summary>
        /// The IConjointAnalysisModel test runs first, so such a model always gets an
        /// exercise-based list, whatever its AnalysisType.
        /// </summary>
        public static IDictionary<string, AnalysisType> GetAvailableAnalysisTypes(this IAnalysisModel model, ILighthouseProject lighthouseProject)
        {
            if (model is IConjointAnalysisModel cam)
            {
                // The exercise is fetched by type and id and passed on. Only the ACBC branch reads
                // it.
                var exercise = lighthouseProject.GetExerciseById(cam.ExerciseType, cam.ExerciseId);
                return GetAvailableAnalysisTypes(cam.ExerciseType, exercise);
            }
            else if (model.AnalysisType.IsKeyDriverAnalysis())
            {
                // Both key driver variants are always offered, so a model can switch between them.
                return new Dictionary<string, AnalysisType>
                {
                    { "Key Driver", AnalysisType.KeyDriverAnalysis },
                    { "Stacked Key Driver", AnalysisType.StackedKeyDriverAnalysis },
                };
            }
            else if (model.AnalysisType.IsClustering())
            {
                // The current type is passed so that a model already using HDBSCAN keeps it in the
                // list.
                return GetClusteringAnalysisTypes(model.AnalysisType);
            }

            throw new NotImplementedException($"No available analysis types defined for analysis type {model.AnalysisType}");
        }

        /// <param name="currentAnalysisType">Include the HDBSCAN analysis type when it is the current analysis type, even when the feature flag is disabled.</param>
        public static IDictionary<string, AnalysisType> GetClusteringAnalysisTypes(AnalysisType? currentAnalysisType = null)
        {
            var clusteringTypes = new Dictionary<string, AnalysisType>
            {
                { "Latent Class Clustering", AnalysisType.LatentClassClustering },
                { "Ensemble Clustering", AnalysisType.EnsembleClustering },
                { "k-Means Clustering", AnalysisType.KMeansClustering },
                { "Hierarchical Clustering", AnalysisType.HierarchicalClustering },
            };

            // With the flag off and a current type of KMeansClustering, four entries are returned.
            // With a current type of HdbscanClustering, "HDBSCAN Clustering" is added, making
            // five.
            if (BRASATEC.Shared.FeatureFlags.FeatureFlags.IsEnabled("HdbscanClustering") || currentAnalysisType == AnalysisType.HdbscanClustering)
            {
                clusteringTypes["HDBSCAN Clustering"] = AnalysisType.HdbscanClustering;
            }

            return clusteringTypes;
        }

        /// <summary>
        /// Returns fixed lists for ACA, CBC, CVA and MaxDiff. ACBC's list depends on its design.
        /// Any other exercise type throws NotImplementedException.
        /// </summary>
        public static IDictionary<string, AnalysisType> GetAvailableAnalysisTypes(this ExerciseType exerciseType, IExercise exercise)
        {
            switch (exerciseType)
            {
                case ExerciseType.Aca:
                    return new Dictionary<string, AnalysisType>
                    {
                        { "HB", AnalysisType.AcaHb },
                        { "OLS", AnalysisType.AcaOls },
                    };

                case ExerciseType.Acbc:
                    // For ACBC, the exercise must be an AcbcExercise; otherwise the cast throws
                    // InvalidCastException.
                    return GetAcbcAnalysisTypes((AcbcExercise)exercise);

                case ExerciseType.Cbc:
                    return new Dictionary<string, AnalysisType>
                    {
                        { "Counts", AnalysisType.CbcCounts },
                        { "HB", AnalysisType.CbcHb },
                        { "Logit", AnalysisType.CbcLogit },
                        { "Latent Class", AnalysisType.CbcLatentClass },
                        { "Interaction Search", AnalysisType.CbcInteractionSearch },
                    };

                case ExerciseType.Cva:
                    return new Dictionary<string, AnalysisType>
                    {
                        { "HB", AnalysisType.CvaHb },
                        { "Monotone Regression", AnalysisType.CvaMonotoneRegression },
                        { "OLS", AnalysisType.CvaOls },
                    };

                case ExerciseType.MaxDiff:
                    return new Dictionary<string, AnalysisType>
                    {
                        { "Counts", AnalysisType.MaxDiffCounts },
                        { "HB", AnalysisType.MaxDiffHb },
                        { "Logit", AnalysisType.MaxDiffLogit },
                        { "Latent Class", AnalysisType.MaxDiffLatentClass },
                    };

                default:
                    throw new NotImplementedException();
            }

            // Builds the ACBC list in steps because one entry is conditional.
            static IDictionary<string, AnalysisType> GetAcbcAnalysisTypes(AcbcExercise acbcExercise)
            {
                var acbcAnalysisTypes = new Dictionary<string, AnalysisType>
                {
                    { "Counts", AnalysisType.AcbcCounts },
                    { "HB", AnalysisType.AcbcHb },
                    { "Monotone Regression", AnalysisType.AcbcMonotoneRegression },
                };

                // "None Threshold" is offered only when the design has calibration items. With
                // NumCalibs 0, the list has four entries; with NumCalibs 2, it has five.
                if (acbcExercise.DesignParams.NumCalibs > 0)
                {
                    acbcAnalysisTypes["None Threshold"] = AnalysisType.AcbcNoneThreshold;
                }

                // Interaction Search is added after the optional entry in both cases.
                acbcAnalysisTypes["Interaction Search"] = AnalysisType.AcbcInteractionSearch;

                return acbcAnalysisTypes;
            }
        }

        /// <summary>
        /// Gives the label of the fit statistic for the estimation types listed. Counts,
        /// interaction search, choice file, key driver and clustering types are not listed and
        /// throw NotImplementedException.
        /// </summary>
        public static string ToFitDescription(this AnalysisType analysisType)
            => analysisType switch
            {
                AnalysisType.AcaHb => "Estimation R-Sq",
                AnalysisType.AcaOls => "R-Sq",
                AnalysisType.AcbcHb => "RLH",
                AnalysisType.AcbcMonotoneRegression => "Tau",
                AnalysisType.AcbcNoneThreshold => "Correlation",
                AnalysisType.CbcHb => "RLH",
                AnalysisType.CbcLatentClass => "RLH",
                AnalysisType.CbcLogit => "RLH",
                AnalysisType.CvaHb => "R-Sq",
                AnalysisType.CvaMonotoneRegression => "Tau",
                AnalysisType.CvaOls => "R-Sq",
                AnalysisType.MaxDiffHb => "RLH",
                AnalysisType.MaxDiffLatentClass => "Fit",
                AnalysisType.MaxDiffLogit => "Fit",
                _ => throw new NotImplementedException(),
            };

        /// <summary>
        /// Each type that is not listed falls to default, which for a nullable enum is null. For
        /// example, KMeansClustering maps to null, while AcbcChoiceFile maps to Acbc even though it
        /// appears in none of the available-type lists.
        /// </summary>
        public static ExerciseType? ToExerciseType(this AnalysisType analysisType)
            => analysisType switch
            {
                AnalysisType.AcaHb => global::LighthouseStudio.Core.Abstractions.ExerciseType.Aca,
                AnalysisType.AcaOls => global::LighthouseStudio.Core.Abstractions.ExerciseType.Aca,
                AnalysisType.AcbcChoiceFile => global::LighthouseStudio.Core.Abstractions.ExerciseType.Acbc,
                AnalysisType.AcbcCounts => global::LighthouseStudio.Core.Abstractions.ExerciseType.Acbc,
                AnalysisType.AcbcHb => global::LighthouseStudio.Core.Abstractions.ExerciseType.Acbc,
                AnalysisType.AcbcInteractionSearch => global::LighthouseStudio.Core.Abstractions.ExerciseType.Acbc,
                AnalysisType.AcbcMonotoneRegression => global::LighthouseStudio.Core.Abstractions.ExerciseType.Acbc,
                AnalysisType.AcbcNoneThreshold => global::LighthouseStudio.Core.Abstractions.ExerciseType.Acbc,
                AnalysisType.CbcCounts => global::LighthouseStudio.Core.Abstractions.ExerciseType.Cbc,
                AnalysisType.CbcHb => global::LighthouseStudio.Core.Abstractions.ExerciseType.Cbc,
                AnalysisType.CbcInteractionSearch => global::LighthouseStudio.Core.Abstractions.ExerciseType.Cbc,
                AnalysisType.CbcLatentClass => global::LighthouseStudio.Core.Abstractions.ExerciseType.Cbc,
                AnalysisType.CbcLogit => global::LighthouseStudio.Core.Abstractions.ExerciseType.Cbc,
                AnalysisType.CvaHb => global::LighthouseStudio.Core.Abstractions.ExerciseType.Cva,
                AnalysisType.CvaMonotoneRegression => global::LighthouseStudio.Core.Abstractions.ExerciseType.Cva,
                AnalysisType.CvaOls => global::LighthouseStudio.Core.Abstractions.ExerciseType.Cva,
                AnalysisType.MaxDiffCounts => global::LighthouseStudio.Core.Abstractions.ExerciseType.MaxDiff,
                AnalysisType.MaxDiffHb => global::LighthouseStudio.Core.Abstractions.ExerciseType.MaxDiff,
                AnalysisType.MaxDiffLatentClass => global::LighthouseStudio.Core.Abstractions.ExerciseType.MaxDiff,
                AnalysisType.MaxDiffLogit => global::LighthouseStudio.Core.Abstractions.ExerciseType.MaxDiff,
                _ => default
            };

        /// <summary>
        /// True exactly for the types that ToExerciseType maps to an exercise family.
        /// </summary>
        public static bool IsConjoint(this AnalysisType analysisType)
            => analysisType.ToExerciseType() != null;

        public static bool IsKeyDriverAnalysis(this AnalysisType analysisType)
            => analysisType.IsOneOf(AnalysisType.KeyDriverAnalysis, AnalysisType.StackedKeyDriverAnalysis);

        public static bool IsClustering(this AnalysisType analysisType)
            => analysisType.IsOneOf(AnalysisType.EnsembleClustering, AnalysisType.HierarchicalClustering, AnalysisType.KMeansClustering, AnalysisType.LatentClassClustering, AnalysisType.HdbscanClustering);

    }
}
