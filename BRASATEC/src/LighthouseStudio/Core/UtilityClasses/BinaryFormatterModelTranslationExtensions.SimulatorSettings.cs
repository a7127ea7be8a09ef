using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.Shared.SpecializedDictionaries;
using ModelShareAdjustmentMethod = BRASATEC.Analysis.Simulation.Conjoint.Abstractions.ShareAdjustmentMethod;
using MultiStoreDataType = BRASATEC.Analysis.Simulation.Conjoint.Abstractions.MultiStoreSimulatorSettings.DataType;
using ObjectiveFunction = BRASATEC.Analysis.Simulation.Conjoint.Abstractions.ObjectiveFunction;
using ObjectiveLimit = BRASATEC.Analysis.Simulation.Conjoint.Abstractions.ObjectiveLimit;
using SearchAlgorithm = BRASATEC.Analysis.Simulation.Conjoint.Abstractions.SearchAlgorithm;
using SensitivityMethod = BRASATEC.Analysis.Simulation.Conjoint.Abstractions.SensitivityMethod;
using BfExternalEffectsSettings = BRASATEC.LighthouseStudio.BinaryFormatter.ExternalEffectsSettingsBinaryFormatter;
using BfShareAdjustmentMethod = BRASATEC.LighthouseStudio.BinaryFormatter.ShareAdjustmentMethodBinaryFormatter;
using BfMultiStoreSimulatorSettings = BRASATEC.LighthouseStudio.BinaryFormatter.MultiStoreSimulatorSettingsBinaryFormatter;
using BfMultiStoreDataType = BRASATEC.LighthouseStudio.BinaryFormatter.MultiStoreSimulatorSettingsBinaryFormatter.DataType;
using BfObjectiveFunction = BRASATEC.LighthouseStudio.BinaryFormatter.ObjectiveFunctionBinaryFormatter;
using BfObjectiveLimit = BRASATEC.LighthouseStudio.BinaryFormatter.SearchEngineSettingsBinaryFormatter.ObjectiveLimit;
using BfSearchEngineSettings = BRASATEC.LighthouseStudio.BinaryFormatter.SearchEngineSettingsBinaryFormatter;
using BfSensitivityMethod = BRASATEC.LighthouseStudio.BinaryFormatter.SensitivityMethodBinaryFormatter;
using BfSearchAlgorithm = BRASATEC.LighthouseStudio.BinaryFormatter.SearchAlgorithmBinaryFormatter;
using BfWillingnessToPaySettings = BRASATEC.LighthouseStudio.BinaryFormatter.WillingnessToPaySettingsBinaryFormatter;
using BfWtpAltSpecTargetPrice = BRASATEC.LighthouseStudio.BinaryFormatter.WtpAltSpecTargetPriceBinaryFormatter;

namespace LighthouseStudio.Core.UtilityClasses
{
    /// <summary>
    /// Static class containing extension methods that copy binary formatter model
    /// objects into Conjoint Analysis models.
    /// </summary>
    public static partial class BinaryFormatterModelTranslationExtensions
    {
        /// <summary>
        /// Creates an external effect settings model from a binary formatter object.
        /// </summary>
        public static ExternalEffectsSettings ToExternalEffectsSettings(this BfExternalEffectsSettings bfSettings)
        {
            // RespondentProductAwareness is wrapped in a new dictionary with no null check, so a
            // null value here fails in the dictionary constructor. MultiplierAdjustments,
            // UtilityAdjustments and TargetShares are passed by reference. MultiStoreSettings is
            // converted unconditionally, so a null value throws inside ToMultiStoreSettings when
            // it reads Type.
            return new ExternalEffectsSettings
            {
                UseShareAdjustment = bfSettings.UseShareAdjustment,
                ShareAdjustmentMethod = bfSettings.ShareAdjustmentMethod.ToShareAdjustmentMethod(),
                MultiplierAdjustments = bfSettings.MultiplierAdjustments,
                UtilityAdjustments = bfSettings.UtilityAdjustments,
                TargetShares = bfSettings.TargetShares,
                UseMultistore = bfSettings.UseMultistore,
                MultiStoreSettings = bfSettings.MultiStoreSettings.ToMultiStoreSettings(),
                UseProductAwareness = bfSettings.UseProductAwareness,
                RespondentProductAwareness = new SerializableDictionary<string, bool[]>(bfSettings.RespondentProductAwareness)
            };
        }

        /// <summary>
        /// Creates a binary formatter object from the given external effect settings model object.
        /// </summary>
        public static BfExternalEffectsSettings ToExternalEffectsSettingsBinaryFormatter(
            this ExternalEffectsSettings settings)
        {
            // Mirror of ToExternalEffectsSettings. The same rules apply:
            // RespondentProductAwareness and MultiStoreSettings must be non-null, and the
            // adjustment arrays are shared with the model rather than copied.
            return new BfExternalEffectsSettings
            {
                UseShareAdjustment = settings.UseShareAdjustment,
                ShareAdjustmentMethod = settings.ShareAdjustmentMethod.ToShareAdjustmentMethodBinaryFormatter(),
                MultiplierAdjustments = settings.MultiplierAdjustments,
                UtilityAdjustments = settings.UtilityAdjustments,
                TargetShares = settings.TargetShares,
                UseMultistore = settings.UseMultistore,
                MultiStoreSettings = settings.MultiStoreSettings.ToMultiStoreSettingsBinaryFormatter(),
                UseProductAwareness = settings.UseProductAwareness,
                RespondentProductAwareness = new SerializableDictionary<string, bool[]>(settings.RespondentProductAwareness)
            };
        }

        /// <summary>
        /// Converts a binary formatter enum to a Conjoint Analysis model enum.
        /// </summary>
        /// <param name="bfMethod">Binary formatter value.</param>
        /// <returns>A value from <see cref="BRASATEC.Analysis.Simulation.Conjoint.Abstractions.ShareAdjustmentMethod"/></returns>
        /// <exception cref="System.NotImplementedException">
        /// The specified binary formatter value is not supported.
        /// </exception>
        public static ModelShareAdjustmentMethod ToShareAdjustmentMethod(this BfShareAdjustmentMethod bfMethod)
        {
            // Each enum pair is mapped by name rather than by cast, so the numeric values of the
            // two enums may differ without breaking saved files. Any value with no case, including
            // a new member added to only one side, throws NotImplementedException.
            switch (bfMethod)
            {
                case BfShareAdjustmentMethod.Multiplier:
                    return ModelShareAdjustmentMethod.Multiplier;
                case BfShareAdjustmentMethod.Utility:
                    return ModelShareAdjustmentMethod.Utility;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts a Conjoint Analysis model enum to a binary formatter enum.
        /// </summary>
        /// <param name="method">Conjoint Analysis value.</param>
        /// <returns>A value from <see cref="BRASATEC.LighthouseStudio.BinaryFormatter.ShareAdjustmentMethodBinaryFormatter"/></returns>
        /// <exception cref="System.NotImplementedException">
        /// The specified Conjoint Analysis value is not supported.
        /// </exception>
        public static BfShareAdjustmentMethod ToShareAdjustmentMethodBinaryFormatter(
            this ModelShareAdjustmentMethod method)
        {
            // Keep this switch in step with ToShareAdjustmentMethod. A member handled in one
            // direction but not the other lets a project save but not reload, or the reverse.
            switch (method)
            {
                case ModelShareAdjustmentMethod.Multiplier:
                    return BfShareAdjustmentMethod.Multiplier;
                case ModelShareAdjustmentMethod.Utility:
                    return BfShareAdjustmentMethod.Utility;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Creates a Conjoint Analysis model from the given binary formatter model.
        /// </summary>
        public static MultiStoreSimulatorSettings ToMultiStoreSettings(this BfMultiStoreSimulatorSettings bfSettings)
        {
            // RespondentStoreHitProbabilities is rebuilt as a new dictionary only when present,
            // and null stays null. The per-respondent float arrays inside it and StoreLabels,
            // StoreAvailability and StoreHitProbability are assigned by reference, so both objects
            // point at the same arrays.
            return new MultiStoreSimulatorSettings
            {
                Type = bfSettings.Type.ToMultiStoreDataType(),
                TripCount = bfSettings.TripCount,
                MarginalProductAvailability = bfSettings.MarginalProductAvailability,
                StoreLabels = bfSettings.StoreLabels,
                StoreAvailability = bfSettings.StoreAvailability,
                StoreHitProbability = bfSettings.StoreHitProbability,
                UseRespondentStoreHitProbabilities = bfSettings.UseRespondentStoreHitProbabilities,
                RespondentStoreHitProbabilities = bfSettings.RespondentStoreHitProbabilities != null
                    ? new SerializableDictionary<string, float[]>(bfSettings.RespondentStoreHitProbabilities)
                    : null
            };
        }

        /// <summary>
        /// Create a binary formatter object from the given multi-store simulator settings.
        /// </summary>
        public static BfMultiStoreSimulatorSettings ToMultiStoreSettingsBinaryFormatter(
            this MultiStoreSimulatorSettings settings)
        {
            // Mirror of ToMultiStoreSettings; the null check on RespondentStoreHitProbabilities
            // keeps a null dictionary null in the stored object, so a save and reload round trip
            // preserves it.
            return new BfMultiStoreSimulatorSettings
            {
                Type = settings.Type.ToMultiStoreDataTypeBinaryFormatter(),
                TripCount = settings.TripCount,
                MarginalProductAvailability = settings.MarginalProductAvailability,
                StoreLabels = settings.StoreLabels,
                StoreAvailability = settings.StoreAvailability,
                StoreHitProbability = settings.StoreHitProbability,
                UseRespondentStoreHitProbabilities = settings.UseRespondentStoreHitProbabilities,
                RespondentStoreHitProbabilities = settings.RespondentStoreHitProbabilities != null
                    ? new SerializableDictionary<string, float[]>(settings.RespondentStoreHitProbabilities)
                    : null
            };
        }

        /// <summary>
        /// Converts the binary formatter data type to a Conjoint Analysis data type.
        /// </summary>
        public static MultiStoreDataType ToMultiStoreDataType(this BfMultiStoreDataType bfDataType)
        {
            // Only Granular and Marginal are recognised. An out-of-range stored integer cast
            // to the enum falls to the default case and throws.
            switch (bfDataType)
            {
                case BfMultiStoreDataType.Granular:
                    return MultiStoreDataType.Granular;
                case BfMultiStoreDataType.Marginal:
                    return MultiStoreDataType.Marginal;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts the Conjoint Analysis data type to a binary formatter data type.
        /// </summary>
        public static BfMultiStoreDataType ToMultiStoreDataTypeBinaryFormatter(this MultiStoreDataType dataType)
        {
            switch (dataType)
            {
                case MultiStoreDataType.Granular:
                    return BfMultiStoreDataType.Granular;
                case MultiStoreDataType.Marginal:
                    return BfMultiStoreDataType.Marginal;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Creates a Conjoint Analysis model from the given binary formatter model.
        /// </summary>
        public static SearchEngineSettings ToSearchEngineSettings(this BfSearchEngineSettings bfSettings)
        {
            // Objectives and ObjectiveLimits use the null-conditional operator, so a stored object
            // with a null array loads as a null array on the model rather than throwing. The save
            // direction applies the same guard, so a null array is stored as null.
            var model = new SearchEngineSettings
            {
                SensitivityMethod = bfSettings.SensitivityMethod.ToSensitivityMethod(),
                SearchAlgorithm = bfSettings.SearchAlgorithm.ToSearchAlgorithm(),
                Objectives = bfSettings.Objectives?.Select(objective => objective.ToObjectiveFunction()).ToArray(),
                ObjectiveLimits = bfSettings.ObjectiveLimits?.Select(limit=>limit.ToObjectiveLimit()).ToArray(),
                LimitResults = bfSettings.LimitResults,
                SetsToReport = bfSettings.SetsToReport,
                IncludedStaticOptions = bfSettings.IncludedStaticOptions,
                GridReplications = bfSettings.GridReplications,
                MinGenerations = bfSettings.MinGenerations,
                MaxGenerations = bfSettings.MaxGenerations,
                ConvergenceGenerations = bfSettings.ConvergenceGenerations,
                ConvergenceImprovementPercent = bfSettings.ConvergenceImprovementPercent,
                PopulationSize = bfSettings.PopulationSize,
                MutationRate = bfSettings.MutationRate,
                RandomSeed = bfSettings.RandomSeed,
                UseCustomInitialPopulation = bfSettings.UseCustomInitialPopulation,
                CustomInitialPopulation = bfSettings.CustomInitialPopulation,
                UseTargetedInitialPopulation = bfSettings.UseTargetedInitialPopulation
            };

            // Returned as built; the settings are a straight field copy apart from the enum and
            // array conversions.
            return model;
        }

        /// <summary>
        /// Create a binary formatter object from the given Conjoint Analysis settings model.
        /// </summary>
        public static BfSearchEngineSettings ToSearchEngineSettingsBinaryFormatter(this SearchEngineSettings settings)
        {
            // Objectives and ObjectiveLimits use the null-conditional operator, so a model whose
            // arrays are null saves them as null.
            // IncludedStaticOptions is assigned as the same reference, not copied; the custom
            // initial population is copied into the stored dictionary type.
            return new BfSearchEngineSettings
            {
                SensitivityMethod = settings.SensitivityMethod.ToSensitivityMethodBinaryFormatter(),
                SearchAlgorithm = settings.SearchAlgorithm.ToSearchAlgorithmBinaryFormatter(),
                Objectives = settings.Objectives
                                     ?.Select(objective => objective.ToObjectiveFunctionBinaryFormatter())
                                     .ToArray(),
                ObjectiveLimits = settings.ObjectiveLimits
                                         ?.Select(limit=>limit.ToObjectiveLimitBinaryFormatter()).ToArray(),
                LimitResults = settings.LimitResults,
                SetsToReport = settings.SetsToReport,
                IncludedStaticOptions = settings.IncludedStaticOptions,
                GridReplications = settings.GridReplications,
                MinGenerations = settings.MinGenerations,
                MaxGenerations = settings.MaxGenerations,
                ConvergenceGenerations = settings.ConvergenceGenerations,
                ConvergenceImprovementPercent = settings.ConvergenceImprovementPercent,
                PopulationSize = settings.PopulationSize,
                MutationRate = settings.MutationRate,
                RandomSeed = settings.RandomSeed,
                UseCustomInitialPopulation = settings.UseCustomInitialPopulation,
                CustomInitialPopulation = settings.CustomInitialPopulation?.Select(population =>
                {
                    var copy = new MultikeyDictionary<int, double>(population.KeyLength);
                    foreach (var entry in population) copy.Add(entry.Key, entry.Value);
                    return copy;
                }).ToArray(),
                UseTargetedInitialPopulation = settings.UseTargetedInitialPopulation
            };
        }

        /// <summary>
        /// Converts a binary formatter enum to a Conjoint Analysis model enum.
        /// </summary>
        /// <param name="bfMethod">Binary formatter value.</param>
        /// <returns>A value from <see cref="BRASATEC.Analysis.Simulation.Conjoint.Abstractions.SearchAlgorithm"/></returns>
        /// <exception cref="System.NotImplementedException">
        /// The specified binary formatter value is not supported.
        /// </exception>
        public static SearchAlgorithm ToSearchAlgorithm(this BfSearchAlgorithm bfMethod)
        {
            // Five algorithms are mapped; adding one to either enum needs a case here and in
            // ToSearchAlgorithmBinaryFormatter, or loading a project that uses it throws.
            switch (bfMethod)
            {
                case BfSearchAlgorithm.Sensitivity:
                    return SearchAlgorithm.Sensitivity;
                case BfSearchAlgorithm.Exhaustive:
                    return SearchAlgorithm.Exhaustive;
                case BfSearchAlgorithm.Genetic:
                    return SearchAlgorithm.Genetic;
                case BfSearchAlgorithm.Grid:
                    return SearchAlgorithm.Grid;
                case BfSearchAlgorithm.WillingnessToPay:
                    return SearchAlgorithm.WillingnessToPay;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts a Conjoint Analysis model enum to a binary formatter enum.
        /// </summary>
        /// <param name="method">Conjoint Analysis value.</param>
        /// <returns>A value from <see cref="BRASATEC.LighthouseStudio.BinaryFormatter.SearchAlgorithmBinaryFormatter"/></returns>
        /// <exception cref="System.NotImplementedException">
        /// The specified Conjoint Analysis value is not supported.
        /// </exception>
        public static BfSearchAlgorithm ToSearchAlgorithmBinaryFormatter(
            this SearchAlgorithm method)
        {
            switch (method)
            {
                case SearchAlgorithm.Sensitivity:
                    return BfSearchAlgorithm.Sensitivity;
                case SearchAlgorithm.Exhaustive:
                    return BfSearchAlgorithm.Exhaustive;
                case SearchAlgorithm.Genetic:
                    return BfSearchAlgorithm.Genetic;
                case SearchAlgorithm.Grid:
                    return BfSearchAlgorithm.Grid;
                case SearchAlgorithm.WillingnessToPay:
                    return BfSearchAlgorithm.WillingnessToPay;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts a binary formatter enum to a conjoint analysis model enum.
        /// </summary>
        /// <param name="bfMethod">Binary formatter value.</param>
        /// <returns>A value from <see cref="BRASATEC.Analysis.Simulation.Conjoint.Abstractions.SensitivityMethod"/></returns>
        /// <exception cref="System.NotImplementedException">
        /// The specified binary formatter value is not supported.
        /// </exception>
        public static SensitivityMethod ToSensitivityMethod(this BfSensitivityMethod bfMethod)
        {
            // FirstChoice, SharesOfPreferences and PurchaseLikelihood are the only sensitivity
            // methods that round-trip; any other value throws.
            switch (bfMethod)
            {
                case BfSensitivityMethod.Sequential:
                    return SensitivityMethod.Sequential;
                case BfSensitivityMethod.Parallel:
                    return SensitivityMethod.Parallel;
                case BfSensitivityMethod.Exhaustive:
                    return SensitivityMethod.Exhaustive;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts a Conjoint Analysis model enum to a binary formatter enum.
        /// </summary>
        /// <param name="method">Conjoint Analysis value.</param>
        /// <returns>A value from <see cref="BRASATEC.LighthouseStudio.BinaryFormatter.SensitivityMethodBinaryFormatter"/></returns>
        /// <exception cref="System.NotImplementedException">
        /// The specified Conjoint Analysis value is not supported.
        /// </exception>
        public static BfSensitivityMethod ToSensitivityMethodBinaryFormatter(
            this SensitivityMethod method)
        {
            switch (method)
            {
                case SensitivityMethod.Sequential:
                    return BfSensitivityMethod.Sequential;
                case SensitivityMethod.Parallel:
                    return BfSensitivityMethod.Parallel;
                case SensitivityMethod.Exhaustive:
                    return BfSensitivityMethod.Exhaustive;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts a binary formatter enum to a conjoint analysis model enum.
        /// </summary>
        /// <param name="bfMethod">Binary formatter value.</param>
        /// <returns>An value from <see cref="BRASATEC.Analysis.Simulation.Conjoint.Abstractions.ObjectiveFunction"/></returns>
        /// <exception cref="System.NotImplementedException">
        /// The specified binary formatter value is not supported.
        /// </exception>
        public static ObjectiveFunction ToObjectiveFunction(this BfObjectiveFunction bfMethod)
        {
            // This converter is also used for each ObjectiveLimit's Objective. An unmapped
            // objective therefore fails both the Objectives array and any limit that refers to it.
            switch (bfMethod)
            {
                case BfObjectiveFunction.Share:
                    return ObjectiveFunction.Share;
                case BfObjectiveFunction.Revenue:
                    return ObjectiveFunction.Revenue;
                case BfObjectiveFunction.Profit:
                    return ObjectiveFunction.Profit;
                case BfObjectiveFunction.Cost:
                    return ObjectiveFunction.Cost;
                case BfObjectiveFunction.Volume:
                    return ObjectiveFunction.Volume;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts a Conjoint Analysis model enum to a binary formatter enum.
        /// </summary>
        /// <param name="method">Conjoint Analysis value.</param>
        /// <returns>A value from <see cref="BRASATEC.LighthouseStudio.BinaryFormatter.ObjectiveFunctionBinaryFormatter"/></returns>
        /// <exception cref="System.NotImplementedException">
        /// The specified Conjoint Analysis value is not supported.
        /// </exception>
        public static BfObjectiveFunction ToObjectiveFunctionBinaryFormatter(
            this ObjectiveFunction method)
        {
            switch (method)
            {
                case ObjectiveFunction.Share:
                    return BfObjectiveFunction.Share;
                case ObjectiveFunction.Revenue:
                    return BfObjectiveFunction.Revenue;
                case ObjectiveFunction.Profit:
                    return BfObjectiveFunction.Profit;
                case ObjectiveFunction.Cost:
                    return BfObjectiveFunction.Cost;
                case ObjectiveFunction.Volume:
                    return BfObjectiveFunction.Volume;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts a binary formatter objective function limit into a conjoint analysis objective limit.
        /// </summary>
        /// <param name="bfLimit">Binary formatter value.</param>
        /// <returns>A value from <see cref="BRASATEC.Analysis.Simulation.Conjoint.Abstractions.ObjectiveLimit"/></returns>
        public static ObjectiveLimit ToObjectiveLimit(
            this BfObjectiveLimit bfLimit)
        {
            // PerUnit, Minimum and Maximum are copied as they stand. No check is made that Minimum
            // is at most Maximum.
            return new ObjectiveLimit
            {
                Objective = bfLimit.Objective.ToObjectiveFunction(),
                PerUnit = bfLimit.PerUnit,
                Minimum = bfLimit.Minimum,
                Maximum = bfLimit.Maximum
            };
        }

        /// <summary>
        /// Converts a Conjoint Analysis model objective limit to a binary formatter objective limit
        /// </summary>
        /// <param name="limit">Conjoint Analysis value.</param>
        /// <returns>A value from <see cref="BRASATEC.LighthouseStudio.BinaryFormatter.SearchEngineSettingsBinaryFormatter"/> object.</returns>
        public static BfObjectiveLimit ToObjectiveLimitBinaryFormatter(
            this ObjectiveLimit limit)
        {
            return new BfObjectiveLimit
            {
                Objective = limit.Objective.ToObjectiveFunctionBinaryFormatter(),
                PerUnit = limit.PerUnit,
                Minimum = limit.Minimum,
                Maximum = limit.Maximum
            };
        }

        /// <summary>
        /// Creates a Conjoint Analysis model from the given binary formatter model.
        /// </summary>
        public static WillingnessToPaySettings ToWillingnessToPaySettings(this BfWillingnessToPaySettings bfSettings)
        {
            // CustomReferenceLevels is wrapped in a new SerializableDictionary, so the model gets
            // its own dictionary rather than sharing the stored one; the double values are copied,
            // but a change to either dictionary afterwards does not show in the other.
            var model = new WillingnessToPaySettings
            {
                WtpProductIndex = bfSettings.WtpProductIndex,
                NumberOfCompetitiveSets = bfSettings.NumberOfCompetitiveSets,
                UseBootstrapSamples = bfSettings.UseBootstrapSamples,
                BootstrapSampleCount = bfSettings.BootstrapSampleCount,
                BootstrapCompetitiveSetsPerSample = bfSettings.BootstrapCompetitiveSetsPerSample,
                RandomSeed = bfSettings.RandomSeed,
                UseCustomReferenceLevels = bfSettings.UseCustomReferenceLevels,
                CustomReferenceLevels = new SerializableDictionary<int, double>(bfSettings.CustomReferenceLevels),
                BinarySearchMaxIterations = bfSettings.BinarySearchMaxIterations,
                BinarySearchTolerance = bfSettings.BinarySearchTolerance,
            };

            // Only a non-empty stored array replaces the model's default target prices; a null or
            // zero-length array leaves whatever the new model already holds. This pairs with the
            // save direction, which always writes an empty array in place of null, so an empty
            // stored array means "none set".
            if (bfSettings.WtpAltSpecTargetPrices != null && bfSettings.WtpAltSpecTargetPrices.Length != 0)
            {
                // Each stored target price is converted in order, so the model array keeps the
                // stored positions one for one.
                model.WtpAltSpecTargetPrices = bfSettings.WtpAltSpecTargetPrices
                    .Select(targetPrice => targetPrice.ToWtpAltSpecTargetPrice())
                    .ToArray();
            }
            return model;
        }

        /// <summary>
        /// Create a binary formatter object from the given WTP settings model.
        /// </summary>
        public static BfWillingnessToPaySettings ToWillingnessToPaySettingsBinaryFormatter(
            this WillingnessToPaySettings settings)
        {
            // Unlike the load direction, WtpAltSpecTargetPrices is never null in the stored
            // object: a null model array is written as a zero-length array.
            return new BfWillingnessToPaySettings
            {
                WtpProductIndex = settings.WtpProductIndex,
                NumberOfCompetitiveSets = settings.NumberOfCompetitiveSets,
                UseBootstrapSamples = settings.UseBootstrapSamples,
                BootstrapSampleCount = settings.BootstrapSampleCount,
                BootstrapCompetitiveSetsPerSample = settings.BootstrapCompetitiveSetsPerSample,
                RandomSeed = settings.RandomSeed,
                UseCustomReferenceLevels = settings.UseCustomReferenceLevels,
                CustomReferenceLevels = new SerializableDictionary<int, double>(settings.CustomReferenceLevels),
                WtpAltSpecTargetPrices = settings.WtpAltSpecTargetPrices?.Select(targetPrice => targetPrice.ToWtpAltSpecTargetPriceBinaryFormatter()).ToArray() ?? new BfWtpAltSpecTargetPrice[0],
                BinarySearchMaxIterations = settings.BinarySearchMaxIterations,
                BinarySearchTolerance = settings.BinarySearchTolerance
            };
        }

        /// <summary>
        /// Creates a Conjoint Analysis model from the given binary formatter model.
        /// </summary>
        public static WtpAltSpecTargetPrice ToWtpAltSpecTargetPrice(this BfWtpAltSpecTargetPrice bfTargetPrice)
        {
            // Only Attribute, Level and TargetPriceAttribute are carried over; any other member
            // added to either type must be mapped here as well or it is dropped on load.
            return new WtpAltSpecTargetPrice
            {
                Attribute = bfTargetPrice.Attribute,
                Level = bfTargetPrice.Level,
                TargetPriceAttribute = bfTargetPrice.TargetPriceAttribute
            };
        }
    }
}
