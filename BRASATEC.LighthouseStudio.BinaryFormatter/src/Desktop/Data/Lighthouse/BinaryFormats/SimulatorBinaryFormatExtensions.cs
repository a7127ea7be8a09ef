namespace BRASATEC.Desktop.Data.Lighthouse.BinaryFormats
{
	using System;
	using System.Linq;

	using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
	using BRASATEC.Analysis.Simulation.Conjoint.Core;
	using BRASATEC.Data.Conjoint.Attributes.Abstractions;
	using BRASATEC.LighthouseStudio.BinaryFormatter;

	using PricingInfo = BRASATEC.Analysis.Simulation.Conjoint.Core.PricingInfo;

	/// <summary>
	/// Extension methods to convert binary formatter classes to their corresponding library classes.
	/// </summary>
	public static class SimulatorBinaryFormatExtensions
	{
		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfPriceInfo">Binary formatter representation of price.</param>
		/// <returns>The pricing info.</returns>
		public static ConditionalPriceInfo ToConditionalPriceInfo(this ConditionalPriceInfoBinaryFormatter bfPriceInfo)
		{
			var priceInfo = new ConditionalPriceInfo();
			foreach (var bfPriceTable in bfPriceInfo)
			{
				priceInfo.Add(bfPriceTable.ToConditionalPriceTable());
			}

			return priceInfo;
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfPriceTable">Binary formatter representation of price.</param>
		/// <returns>The pricing table.</returns>
		public static ConditionalPriceTable ToConditionalPriceTable(this ConditionalPriceTableBinaryFormatter bfPriceTable)
		{
			// ParticipatingAttributes is assigned by reference and stays shared with the stored
			// table.
			var priceTable = new ConditionalPriceTable
			{
				Enabled = bfPriceTable.Enabled,
				PriceAttribute = bfPriceTable.PriceAttribute,
				ParticipatingAttributes = bfPriceTable.ParticipatingAttributes,
			};

			// Entries are written through the indexer, so a key that occurs more than once keeps
			// its last value instead of throwing as Add would.
			foreach (var bfConditionalPrice in bfPriceTable)
			{
				priceTable[bfConditionalPrice.Key] = (
					bfConditionalPrice.Value.Item1,
					bfConditionalPrice.Value.Item2);
			}

			return priceTable;
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfPricingInfo">Binary formatter representation of price.</param>
		/// <returns>The pricing info collection.</returns>
        public static PricingInfo ToPricingInfo(this PricingInfoBinaryFormatter bfPricingInfo)
        {
            // Tables are added in stored order, so their order in the result follows the stored
            // list.
            var pricingInfo = new PricingInfo();
            foreach (var bfPricingTable in bfPricingInfo.Tables)
            {
                var pricingTable = new Analysis.Simulation.Conjoint.Abstractions.PricingTable(
                    bfPricingTable.Label,
                    bfPricingTable.ParticipatingAttributes,
                    bfPricingTable.PriceAttribute);
                // Every stored tuple is written through SetValue, one key at a time.
                foreach (var kvp in bfPricingTable.Tuples)
                {
                    pricingTable.SetValue(kvp.Key, kvp.Value);
                }

                pricingInfo.Add(pricingTable);
            }

            // Dictionary-style Add is used for user variables, so a duplicate key in the stored
            // data fails here.
            foreach (var kvp in bfPricingInfo.UserDefinedVariables)
            {
                pricingInfo.UserDefinedVariables.Add(kvp.Key, kvp.Value);
            }

            return pricingInfo;
        }

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfType">Binary formatter representation of pricing table type.</param>
		/// <returns>The pricing table type.</returns>
        public static PricingTableType ToPricingTableType(
            this PricingTableTypeBinaryFormatter bfType)
        {
            // Only Cost and IncrementalPrice are mapped; any other stored value throws
            // NotImplementedException, so a new member needs a case here.
            switch (bfType)
            {
                case PricingTableTypeBinaryFormatter.Cost:
                    return PricingTableType.Cost;
                case PricingTableTypeBinaryFormatter.IncrementalPrice:
                    return PricingTableType.IncrementalPrice;
                default:
                    throw  new NotImplementedException();
            }
        }

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfDesignConstraintInfo">Binary formatter representation of design constraint info.</param>
		/// <returns>The design constraint info.</returns>
		public static DesignConstraintInfo ToDesignConstraintInfo(this DesignConstraintInfoBinaryFormatter bfDesignConstraintInfo)
		{
			// Each of the three constraint parts tolerates a null stored section and yields an
			// empty or default object, so a settings file that lacks any of them still converts.
			return new DesignConstraintInfo(
				bfDesignConstraintInfo.AlternativeSpecificRuleInfo.ToAltSpecRuleInfo(),
				bfDesignConstraintInfo.ProhibitionInfo.ToProhibitionInfo(),
				bfDesignConstraintInfo.NullLevelProhibitionInfo.ToNullProhibitionInfo());
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfAltSpecRuleInfo">Binary formatter representation of alternative specific rule info.</param>
		/// <returns>The alt spec rule info.</returns>
		public static AlternativeSpecificRuleInfo ToAltSpecRuleInfo(
			this AlternativeSpecificRuleInfoBinaryFormatter bfAltSpecRuleInfo)
		{
			var altSpecRuleInfo = new AlternativeSpecificRuleInfo();
			// A null rule list converts to an empty rule collection rather than null.
			if (bfAltSpecRuleInfo != null)
			{
				foreach (var bfRule in bfAltSpecRuleInfo)
				{
					altSpecRuleInfo.Add(bfRule.ToAltSpecRule());
				}
			}

			return altSpecRuleInfo;
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfRule">Binary formatter representation of alternative specific rule.</param>
		/// <returns>The alt spec rule.</returns>
		public static AlternativeSpecificRule ToAltSpecRule(this AlternativeSpecificRuleBinaryFormatter bfRule)
		{
			// ConditionalAttsByLevel is assigned by reference, not copied, so it stays shared with
			// the stored rule.
			return new AlternativeSpecificRule
			{
				PrimaryAttribute = bfRule.PrimaryAttribute,
				ConditionalAttsByLevel = bfRule.ConditionalAttsByLevel,
			};
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfInfo">Binary formatter representation of prohibited combination info.</param>
		/// <returns>The prohibited combination info.</returns>
		public static ProhibitedCombinationInfo ToProhibitionInfo(
			this ProhibitedCombinationInfoBinaryFormatter bfInfo)
		{
			var info = new ProhibitedCombinationInfo();
			// A null combination list converts to an empty collection rather than null.
			if (bfInfo != null)
			{
				foreach (var bfInfoElement in bfInfo)
				{
					info.Add(bfInfoElement.ToProhibitedCombination());
				}
			}

			return info;
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfCombo">Binary formatter representation of prohibited combination.</param>
		/// <returns>The prohibited combination.</returns>
		public static ProhibitedCombination ToProhibitedCombination(this ProhibitedCombinationBinaryFormatter bfCombo)
		{
			// Both the outer concept array and each inner pair array are rebuilt, so the result
			// holds new arrays of new attribute/level pairs; a null Concepts or a null inner array
			// throws.
			return new ProhibitedCombination { Concepts = bfCombo.Concepts.Select(x => x.Select(y => new ProhibitedCombination.AttributeLevelPair { Attribute = y.Attribute, Level = y.Level }).ToArray()).ToArray() };
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfInfo">Binary formatter representation of null level prohibition info.</param>
		/// <returns>The null level prohibition info.</returns>
		public static NullLevelProhibitionInfo ToNullProhibitionInfo(
			this NullLevelProhibitionInfoBinaryFormatter bfInfo)
		{
			// A missing null-level section yields a default info object rather than null, so
			// DesignConstraintInfo always receives a usable instance.
			if (bfInfo == null)
			{
				return new NullLevelProhibitionInfo();
			}

			// NullLevelByAttribute is copied into a new SortedDictionary, so the result is ordered
			// by attribute key whatever order the stored map used, and later edits do not reach
			// the stored object.
			return new NullLevelProhibitionInfo
			{
				Enforce = bfInfo.Enforce,
				Maximum = bfInfo.Maximum,
				Minimum = bfInfo.Minimum,
				NullLevelByAttribute = new System.Collections.Generic.SortedDictionary<int, int>(bfInfo.NullLevelByAttribute),
			};
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfOption">Binary formatter representation of scenario option.</param>
		/// <returns>The scenario option.</returns>
		public static ScenarioOption ToScenarioOption(this ScenarioOptionBinaryFormatter bfOption)
		{
			return new ScenarioOption { Label = bfOption.Label, Variables = bfOption.Variables };
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfSettings">Binary formatter representation of conjoint scenario settings.</param>
		/// <returns>The conjoint scenario settings.</returns>
		public static ConjointScenarioSettings ToConjointScenarioSettings(
			this ConjointScenarioSettingsBinaryFormatter bfSettings)
		{
			// The nested settings objects are converted unconditionally, so a null RFC, SoP,
			// external-effects, search or WTP settings object makes the whole conversion throw;
			// only the report objectives are null-checked here.
			var scenarioSettings = new ConjointScenarioSettings
			{
				SimulationMethod = bfSettings.SimulationMethod.ToSimulationMethod(),
				SaveIndividualResults = bfSettings.SaveIndividualResults,
				RFCSettings = bfSettings.RFCSettings.ToRfcSettings(),
				SoPSettings = bfSettings.SoPSettings.ToSoPSettings(),
				ExternalEffectsSettings = bfSettings.ExternalEffectsSettings.ToExternalEffectsSettings(),
				Exponent = bfSettings.Exponent,
				SearchSettings = bfSettings.SearchSettings.ToSearchEngineSettings(),
				WeightingVariable = bfSettings.WeightingVariable,

				// clone to avoid issues with shared references.
				SegmentationVariables = new Shared.SpecializedCollections.SerializableDictionary<string, string[]>(bfSettings.SegmentationVariables),
				NettedShareVariables = new Shared.SpecializedCollections.SerializableDictionary<string, string[]>(bfSettings.NettedShareVariables),
				WtpSettings = bfSettings.WtpSettings.ToWillingnessToPaySettings()
			};

			// A null or empty stored array leaves ReportObjectives at whatever the library
			// object's initializer sets, instead of replacing it with an empty array.
			if (bfSettings.ReportObjectives != null && bfSettings.ReportObjectives.Length > 0)
			{
				scenarioSettings.ReportObjectives =
					bfSettings.ReportObjectives.Select(ro => ro.ToObjectiveFunction())
						.ToArray();
			}

			return scenarioSettings;
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfMethod">Binary formatter representation of simulation method.</param>
		/// <returns>The simulation method.</returns>
		public static SimulationMethod ToSimulationMethod(
			this SimulationMethodBinaryFormatter bfMethod)
		{
			// Every stored simulation method must have a case; an unmapped value throws and stops
			// the whole scenario conversion.
			switch (bfMethod)
			{
				case SimulationMethodBinaryFormatter.RandomizedFirstChoice:
					return SimulationMethod.RandomizedFirstChoice;
				case SimulationMethodBinaryFormatter.ShareOfPreference:
					return SimulationMethod.ShareOfPreference;
				case SimulationMethodBinaryFormatter.FirstChoice:
					return SimulationMethod.FirstChoice;
				case SimulationMethodBinaryFormatter.PurchaseLikelihood:
					return SimulationMethod.PurchaseLikelihood;
				case SimulationMethodBinaryFormatter.TotalUtility:
					return SimulationMethod.TotalUtility;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfSettings">Binary formatter representation of rfc info.</param>
		/// <returns>The rfc settings.</returns>
		public static RandomizedFirstChoiceSettings ToRfcSettings(
			this RandomizedFirstChoiceSettingsBinaryFormatter bfSettings)
		{
			// Every RFC field is copied as is; no range or consistency checks are applied here, so
			// the library receives stored values unchanged.
			return new RandomizedFirstChoiceSettings
			{
				AutoComputeIterations = bfSettings.AutoComputeIterations,
				IterationsPerRespondent = bfSettings.IterationsPerRespondent,
				AutoCalibrateAttributeError = bfSettings.AutoCalibrateAttributeError,
				AttributeErrorMultiplier = bfSettings.AttributeErrorMultiplier,
				AttributesUsingCorrelatedError = bfSettings.AttributesUsingCorrelatedError,
				ApplyProductError = bfSettings.ApplyProductError,
				ProductErrorMultiplier = bfSettings.ProductErrorMultiplier,
			};
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfSettings">Binary formatter representation of sop settings.</param>
		/// <returns>The sop settings.</returns>
		public static ShareOfPreferenceSettings ToSoPSettings(
			this ShareOfPreferenceSettingsBinaryFormatter bfSettings)
		{
			return new ShareOfPreferenceSettings
			{
				UseProductLimit = bfSettings.UseProductLimit,
				ProductLimit = bfSettings.ProductLimit,
			};
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfSettings">Binary formatter representation of external effects settings.</param>
		/// <returns>The external effects settings.</returns>
		public static ExternalEffectsSettings ToExternalEffectsSettings(
			this ExternalEffectsSettingsBinaryFormatter bfSettings)
		{
			// TargetShares and the adjustment arrays are shared by reference, whereas
			// RespondentProductAwareness is cloned into a new dictionary; a null awareness map is
			// not guarded and may throw in that constructor.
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
				RespondentProductAwareness = new Shared.SpecializedCollections.SerializableDictionary<string, bool[]>(
					bfSettings.RespondentProductAwareness),
			};
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfMethod">Binary formatter representation of share adjustment method.</param>
		/// <returns>The share adjustment method.</returns>
		public static ShareAdjustmentMethod ToShareAdjustmentMethod(
			this ShareAdjustmentMethodBinaryFormatter bfMethod)
		{
			// Only Multiplier and Utility are mapped; any other value throws.
			switch (bfMethod)
			{
				case ShareAdjustmentMethodBinaryFormatter.Multiplier:
					return ShareAdjustmentMethod.Multiplier;
				case ShareAdjustmentMethodBinaryFormatter.Utility:
					return ShareAdjustmentMethod.Utility;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfSettings">Binary formatter representation of multi store settings.</param>
		/// <returns>The multi store settings.</returns>
		public static MultiStoreSimulatorSettings ToMultiStoreSettings(
			this MultiStoreSimulatorSettingsBinaryFormatter bfSettings)
		{
			// The respondent hit probabilities are cloned only when present, so a null map stays
			// null; the store label, availability and probability arrays are shared by reference.
			return new MultiStoreSimulatorSettings
			{
				Type = bfSettings.Type.ToMultiStoreDataType(),
				TripCount = bfSettings.TripCount,
				MarginalProductAvailability = bfSettings.MarginalProductAvailability,
				StoreLabels = bfSettings.StoreLabels,
				StoreAvailability = bfSettings.StoreAvailability,
				StoreHitProbability = bfSettings.StoreHitProbability,
				UseRespondentStoreHitProbabilities = bfSettings.UseRespondentStoreHitProbabilities,
				RespondentStoreHitProbabilities =
					bfSettings.RespondentStoreHitProbabilities != null
					? new Shared.SpecializedCollections.SerializableDictionary<string, float[]>(
					bfSettings.RespondentStoreHitProbabilities)
					: null
			};
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfDataType">Binary formatter representation of multi store data type.</param>
		/// <returns>The data type.</returns>
		public static MultiStoreSimulatorSettings.DataType ToMultiStoreDataType(
			this MultiStoreSimulatorSettingsBinaryFormatter.DataType bfDataType)
		{
			// An unmapped multi-store data type throws, which also stops
			// ToExternalEffectsSettings.
			switch (bfDataType)
			{
				case MultiStoreSimulatorSettingsBinaryFormatter.DataType.Granular:
					return MultiStoreSimulatorSettings.DataType.Granular;
				case MultiStoreSimulatorSettingsBinaryFormatter.DataType.Marginal:
					return MultiStoreSimulatorSettings.DataType.Marginal;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfSettings">Binary formatter representation of search engine settings.</param>
		/// <returns>The search engine settings.</returns>
		public static SearchEngineSettings ToSearchEngineSettings(
			this SearchEngineSettingsBinaryFormatter bfSettings)
		{
			var settings = new SearchEngineSettings
			{
				SensitivityMethod = bfSettings.SensitivityMethod.ToSensitivityMethod(),
				SearchAlgorithm = bfSettings.SearchAlgorithm.ToSearchAlgorithm(),
			};

			// The null-conditional keeps a null Objectives array as null rather than throwing, so
			// a missing list stays missing and is not turned into an empty array.
			settings.Objectives = bfSettings.Objectives?.Select(
					of => of.ToObjectiveFunction())
				.ToArray();

			// Same rule as the objectives: a null limits array comes through as null, while an
			// empty one becomes an empty array.
			settings.ObjectiveLimits = bfSettings.ObjectiveLimits?.Select(
					ol => ol.ToObjectiveLimit())
				.ToArray();

			// The remaining search settings are copied field by field as plain values; arrays such
			// as IncludedStaticOptions and CustomInitialPopulation are assigned by reference, so
			// the stored object and the result share them.
			settings.LimitResults = bfSettings.LimitResults;
			settings.SetsToReport = bfSettings.SetsToReport;
			settings.IncludedStaticOptions = bfSettings.IncludedStaticOptions;
			settings.GridReplications = bfSettings.GridReplications;
			settings.MinGenerations = bfSettings.MinGenerations;
			settings.MaxGenerations = bfSettings.MaxGenerations;
			settings.ConvergenceGenerations = bfSettings.ConvergenceGenerations;
			settings.ConvergenceImprovementPercent = bfSettings.ConvergenceImprovementPercent;
			settings.PopulationSize = bfSettings.PopulationSize;
			settings.MutationRate = bfSettings.MutationRate;
			settings.RandomSeed = bfSettings.RandomSeed;
			settings.UseCustomInitialPopulation = bfSettings.UseCustomInitialPopulation;
			settings.CustomInitialPopulation = bfSettings.CustomInitialPopulation;
			settings.UseTargetedInitialPopulation = bfSettings.UseTargetedInitialPopulation;

			return settings;
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfMethod">Binary formatter representation of sensitivity method.</param>
		/// <returns>The sensitivity method.</returns>
		public static SensitivityMethod ToSensitivityMethod(
			this SensitivityMethodBinaryFormatter bfMethod)
		{
			// An unmapped sensitivity method throws, which also stops ToSearchEngineSettings.
			switch (bfMethod)
			{
				case SensitivityMethodBinaryFormatter.Sequential:
					return SensitivityMethod.Sequential;
				case SensitivityMethodBinaryFormatter.Parallel:
					return SensitivityMethod.Parallel;
				case SensitivityMethodBinaryFormatter.Exhaustive:
					return SensitivityMethod.Exhaustive;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfMethod">Binary formatter representation of search algorithm.</param>
		/// <returns>The search algorithm.</returns>
		public static SearchAlgorithm ToSearchAlgorithm(
			this SearchAlgorithmBinaryFormatter bfMethod)
		{
			// Each search algorithm must be mapped one to one; a new stored member without a case
			// throws.
			switch (bfMethod)
			{
				case SearchAlgorithmBinaryFormatter.Sensitivity:
					return SearchAlgorithm.Sensitivity;
				case SearchAlgorithmBinaryFormatter.Exhaustive:
					return SearchAlgorithm.Exhaustive;
				case SearchAlgorithmBinaryFormatter.Genetic:
					return SearchAlgorithm.Genetic;
				case SearchAlgorithmBinaryFormatter.Grid:
					return SearchAlgorithm.Grid;
				case SearchAlgorithmBinaryFormatter.WillingnessToPay:
					return SearchAlgorithm.WillingnessToPay;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfMethod">Binary formatter representation of objective function.</param>
		/// <returns>The objective function.</returns>
		public static ObjectiveFunction ToObjectiveFunction(
			this ObjectiveFunctionBinaryFormatter bfMethod)
		{
			// Report objectives, search objectives and objective limits all pass through this
			// mapping, so an unmapped objective throws in each of them.
			switch (bfMethod)
			{
				case ObjectiveFunctionBinaryFormatter.Share:
					return ObjectiveFunction.Share;
				case ObjectiveFunctionBinaryFormatter.Revenue:
					return ObjectiveFunction.Revenue;
				case ObjectiveFunctionBinaryFormatter.Profit:
					return ObjectiveFunction.Profit;
				case ObjectiveFunctionBinaryFormatter.Cost:
					return ObjectiveFunction.Cost;
				case ObjectiveFunctionBinaryFormatter.Volume:
					return ObjectiveFunction.Volume;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfLimit">Binary formatter representation of objective limit.</param>
		/// <returns>The objective limit.</returns>
		public static ObjectiveLimit ToObjectiveLimit(
			this SearchEngineSettingsBinaryFormatter.ObjectiveLimit bfLimit)
		{
			// Minimum and Maximum are copied without checking that Minimum does not exceed
			// Maximum.
			return new ObjectiveLimit
			{
				Objective = bfLimit.Objective.ToObjectiveFunction(),
				PerUnit = bfLimit.PerUnit,
				Minimum = bfLimit.Minimum,
				Maximum = bfLimit.Maximum,
			};
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfSettings">Binary formatter representation of willingness to pay settings.</param>
		/// <returns>The willingness to pay settings.</returns>
		public static WillingnessToPaySettings ToWillingnessToPaySettings(
			this WillingnessToPaySettingsBinaryFormatter bfSettings)
		{
			// CustomReferenceLevels is cloned into a new dictionary; a null stored map is not
			// guarded before that constructor runs.
			var settings = new WillingnessToPaySettings
			{
				WtpProductIndex = bfSettings.WtpProductIndex,
				NumberOfCompetitiveSets = bfSettings.NumberOfCompetitiveSets,
				UseBootstrapSamples = bfSettings.UseBootstrapSamples,
				BootstrapSampleCount = bfSettings.BootstrapSampleCount,
				BootstrapCompetitiveSetsPerSample = bfSettings.BootstrapCompetitiveSetsPerSample,
				RandomSeed = bfSettings.RandomSeed,
				UseCustomReferenceLevels = bfSettings.UseCustomReferenceLevels,
				CustomReferenceLevels = new Shared.SpecializedCollections.SerializableDictionary<int, double>(
					bfSettings.CustomReferenceLevels),
				BinarySearchMaxIterations = bfSettings.BinarySearchMaxIterations,
				BinarySearchTolerance = bfSettings.BinarySearchTolerance
			};

			// A null or empty target-price array leaves the property at the library's default
			// rather than setting an empty array.
			if (bfSettings.WtpAltSpecTargetPrices != null
				&& bfSettings.WtpAltSpecTargetPrices.Length > 0)
			{
				settings.WtpAltSpecTargetPrices =
					bfSettings.WtpAltSpecTargetPrices.Select(
						o => o.ToWtpAltSpecTargetPrice()).ToArray();
			}

			return settings;
		}

		/// <summary>
		/// Converts represented simulation/pricing -related binary formatter information to classes that can be
		/// consumed by the library.
		/// </summary>
		/// <param name="bfTargetPrice">Binary formatter representation of wtp alt spec target price.</param>
		/// <returns>The wtp alt spec target price.</returns>
		public static WtpAltSpecTargetPrice ToWtpAltSpecTargetPrice(
			this WtpAltSpecTargetPriceBinaryFormatter bfTargetPrice)
		{
			// A plain field copy; the attribute and level values are not validated here.
			return new WtpAltSpecTargetPrice
			{
				Attribute = bfTargetPrice.Attribute,
				Level = bfTargetPrice.Level,
				TargetPriceAttribute = bfTargetPrice.TargetPriceAttribute,
			};
		}
	}
}
