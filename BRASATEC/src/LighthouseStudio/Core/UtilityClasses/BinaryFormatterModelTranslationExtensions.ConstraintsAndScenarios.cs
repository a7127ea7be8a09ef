/*
 * Converts conjoint pricing tables, design constraints and simulation scenarios between the
 * analysis model types and their BinaryFormatter counterparts. There is one extension method per
 * direction for most types. Composite converters build the outer object and hand each nested
 * member to the matching smaller converter, so a scenario passes through options, settings, and
 * then the RFC, share-of-preference, search, external-effects, willingness-to-pay and objective
 * converters. Enum pairs are mapped case by case with a switch and throw NotImplementedException
 * for any value without a case. Collection converters that check for null return an empty
 * container rather than null, while the others read their argument directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Simulation.Conjoint.Core;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.Shared.SpecializedDictionaries;
using PricingTableType = BRASATEC.Analysis.Simulation.Conjoint.Abstractions.PricingTableType;

namespace LighthouseStudio.Core.UtilityClasses
{
	public static partial class BinaryFormatterModelTranslationExtensions
	{
		#region Pricing

		/// <summary>
		/// Builds the binary-formatter form of the pricing info. A null input yields an empty
		/// object with no tables and no user-defined variables rather than null.
		/// </summary>
		public static PricingInfoBinaryFormatter ToPricingInfoBinaryFormatter(this IPricingInfo pricingInfo)
		{
			var bfPricingInfo = new PricingInfoBinaryFormatter();
			if (pricingInfo != null)
			{
				for (int i = 0; i < pricingInfo.Count; i++)
				{
					var table = pricingInfo[i];
					// The table type goes through ToPricingTableTypeBinaryFormatter, so a type
					// other than Cost or IncrementalPrice throws NotImplementedException and
					// aborts the whole conversion.
					var newTable = new PricingTableBinaryFormatter() { Label = table.Label, ParticipatingAttributes = table.ParticipatingAttributes, PriceAttribute = table.PriceAttribute, Type = table.Type.ToPricingTableTypeBinaryFormatter() };
					// Each tuple is fetched by index and its value is looked up with the tuple
					// itself. For a table with three tuples, j runs 0, 1, 2 and each value is
					// stored in newTable.Tuples under its tuple as key.
					for (int j = 0; j < table.TupleCount; j++)
					{
						var tuple = table.GetTuple(j);
						string value = table.GetValue(tuple);
						newTable.Tuples[tuple] = value;
					}
					bfPricingInfo.Tables.Add(newTable);
				}

				// User-defined variables are copied after all tables, one entry at a time through
				// Add.
				foreach (var definedVariable in pricingInfo.UserDefinedVariables)
				{
					bfPricingInfo.UserDefinedVariables.Add(definedVariable.Key, definedVariable.Value);
				}
			}

			return bfPricingInfo;
		}

		/// <summary>
		/// Maps the stored table type back to the model enum. Only Cost and IncrementalPrice are
		/// recognised; any other value throws NotImplementedException.
		/// </summary>
		public static PricingTableType ToPricingTableType(this PricingTableTypeBinaryFormatter bfType)
		{
			switch (bfType)
			{
				case PricingTableTypeBinaryFormatter.Cost:
				    return PricingTableType.Cost;

				case PricingTableTypeBinaryFormatter.IncrementalPrice:
				    return PricingTableType.IncrementalPrice;

				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Inverse of ToPricingTableType, with the same two supported values and the same throw for
		/// anything else.
		/// </summary>
		public static PricingTableTypeBinaryFormatter ToPricingTableTypeBinaryFormatter(this PricingTableType type)
		{
			switch (type)
			{
				case PricingTableType.Cost:
				    return PricingTableTypeBinaryFormatter.Cost;

				case PricingTableType.IncrementalPrice:
				    return PricingTableTypeBinaryFormatter.IncrementalPrice;

				default:
					throw new NotImplementedException();
			}
		}

		#endregion

		#region Design constraint info

		/// <summary>
		/// Rebuilds the constraint info from its three parts. The part converters accept null and
		/// produce empty objects, but a null bfDesignConstraintInfo itself throws
		/// NullReferenceException as soon as its members are read.
		/// </summary>
		public static IDesignConstraintInfo ToDesignConstraintInfo(this DesignConstraintInfoBinaryFormatter bfDesignConstraintInfo)
		{
			return new DesignConstraintInfo(bfDesignConstraintInfo.AlternativeSpecificRuleInfo.ToAltSpecRuleInfo(), 
												bfDesignConstraintInfo.ProhibitionInfo.ToProhibitionInfo(),
					                            bfDesignConstraintInfo.NullLevelProhibitionInfo.ToNullProhibitionInfo());
		}

		/// <summary>
		/// Mirror of ToDesignConstraintInfo, with the same null behaviour for the outer object and
		/// its three parts.
		/// </summary>
		public static DesignConstraintInfoBinaryFormatter ToDesignConstraintInfoBinaryFormatter(this IDesignConstraintInfo designConstraintInfo)
		{
			return new DesignConstraintInfoBinaryFormatter() {
				AlternativeSpecificRuleInfo = designConstraintInfo.AlternativeSpecificRuleInfo.ToAltSpecRuleInfoBinaryFormatter(),
				ProhibitionInfo = designConstraintInfo.ProhibitionInfo.ToProhibitionInfoBinaryFormatter(),
				NullLevelProhibitionInfo = designConstraintInfo.NullLevelProhibitionInfo.ToNullProhibitionInfoBinaryFormatter() };
		}

		#endregion

		#region Alternative specific rule info

		/// <summary>
		/// A null input gives an empty AlternativeSpecificRuleInfo. Otherwise each stored rule is
		/// converted in enumeration order and appended.
		/// </summary>
		public static IAlternativeSpecificRuleInfo ToAltSpecRuleInfo(this AlternativeSpecificRuleInfoBinaryFormatter bfAltSpecRuleInfo)
		{
			var info = new AlternativeSpecificRuleInfo();
			if (bfAltSpecRuleInfo != null)
			{
				foreach (var bfAltSpecRule in bfAltSpecRuleInfo)
				{
					info.Add(bfAltSpecRule.ToAltSpecRule());
				}
			}
			return info;
		}

		/// <summary>
		/// Serialising counterpart of ToAltSpecRuleInfo. Rule order is kept, and a null ruleInfo
		/// yields an empty collection.
		/// </summary>
		public static AlternativeSpecificRuleInfoBinaryFormatter ToAltSpecRuleInfoBinaryFormatter(this IAlternativeSpecificRuleInfo ruleInfo)
		{
			var bfRuleInfo = new AlternativeSpecificRuleInfoBinaryFormatter();
			if (ruleInfo != null)
			{
				foreach (var rule in ruleInfo)
				{
					bfRuleInfo.Add(rule.ToAltSpecRuleBinaryFormatter());
				}
			}
			return bfRuleInfo;
		}

		/// <summary>
		/// Only the primary attribute and the level-to-conditional-attributes map are carried over.
		/// A null bfRule throws NullReferenceException.
		/// </summary>
		public static AlternativeSpecificRule ToAltSpecRule(this AlternativeSpecificRuleBinaryFormatter bfRule)
		{
			return new AlternativeSpecificRule()
			{
				PrimaryAttribute = bfRule.PrimaryAttribute,
				ConditionalAttsByLevel = bfRule.ConditionalAttsByLevel
			};
		}

		public static AlternativeSpecificRuleBinaryFormatter ToAltSpecRuleBinaryFormatter(this AlternativeSpecificRule rule)
		{
			return new AlternativeSpecificRuleBinaryFormatter()
			{
				PrimaryAttribute = rule.PrimaryAttribute,
				ConditionalAttsByLevel = rule.ConditionalAttsByLevel
			};
		}

		#endregion

		#region Prohibition info

		/// <summary>
		/// Follows the same pattern as the alternative-specific rules: null gives an empty info,
		/// and otherwise each combination is converted in order.
		/// </summary>
		public static IProhibitedCombinationInfo ToProhibitionInfo(this ProhibitedCombinationInfoBinaryFormatter bfInfo)
		{
			var info = new ProhibitedCombinationInfo();
			if (bfInfo != null)
			{
				foreach (var bfCombo in bfInfo)
				{
					info.Add(bfCombo.ToProhibitedCombination());
				}
			}
			return info;
		}

		public static ProhibitedCombinationInfoBinaryFormatter ToProhibitionInfoBinaryFormatter(this IProhibitedCombinationInfo info)
		{
			var bfInfo = new ProhibitedCombinationInfoBinaryFormatter();
			if (info != null)
			{
				foreach (var combo in info)
				{
					bfInfo.Add(combo.ToProhibitedCombinationBinaryFormatter());
				}
			}
			return bfInfo;
		}

		/// <summary>
		/// Concepts is a jagged array in which each inner array lists attribute/level pairs. A
		/// concept of two pairs, say (1,2) and (3,1), becomes a new two-element AttributeLevelPair
		/// array with the same values, so both outer and inner arrays are fresh. A null Concepts or
		/// null inner array makes Select throw ArgumentNullException.
		/// </summary>
		public static ProhibitedCombination ToProhibitedCombination(this ProhibitedCombinationBinaryFormatter bfCombo)
		{
			return new ProhibitedCombination()
			{
				Concepts = bfCombo.Concepts.Select(x => x.Select(y => new ProhibitedCombination.AttributeLevelPair()
				{
					Attribute = y.Attribute,
					Level = y.Level
				}).ToArray()).ToArray()
			};
		}

		/// <summary>
		/// Does the same jagged projection in the other direction, into the binary-formatter pair
		/// type.
		/// </summary>
		public static ProhibitedCombinationBinaryFormatter ToProhibitedCombinationBinaryFormatter(this ProhibitedCombination combo)
		{
			return new ProhibitedCombinationBinaryFormatter()
			{
				Concepts = combo.Concepts.Select(x => x.Select(y => new ProhibitedCombinationBinaryFormatter.AttributeLevelPair()
				{
					Attribute = y.Attribute,
					Level = y.Level
				}).ToArray()).ToArray()
			};
		}

		/// <summary>
		/// A null input yields a default NullLevelProhibitionInfo. The attribute-to-null-level map
		/// is copied into a new SortedDictionary, so later edits on either side stay separate, and
		/// keys enumerate in ascending attribute order. A null source map makes that constructor
		/// throw ArgumentNullException.
		/// </summary>
		public static INullLevelProhibitionInfo ToNullProhibitionInfo(this NullLevelProhibitionInfoBinaryFormatter bfInfo)
		{
			if (bfInfo == null)
				return new NullLevelProhibitionInfo();

			return new NullLevelProhibitionInfo()
			{
				Enforce = bfInfo.Enforce,
				Maximum = bfInfo.Maximum,
				Minimum = bfInfo.Minimum,
				NullLevelByAttribute = new SortedDictionary<int, int>(bfInfo.NullLevelByAttribute)
			};
		}

		/// <summary>
		/// Mirror of ToNullProhibitionInfo, with the same default for null input and the same
		/// sorted copy of the map.
		/// </summary>
		public static NullLevelProhibitionInfoBinaryFormatter ToNullProhibitionInfoBinaryFormatter(this INullLevelProhibitionInfo info)
		{
			if (info == null)
				return new NullLevelProhibitionInfoBinaryFormatter();

			return new NullLevelProhibitionInfoBinaryFormatter()
			{
				Enforce = info.Enforce,
				Maximum = info.Maximum,
				Minimum = info.Minimum,
				NullLevelByAttribute = new SortedDictionary<int, int>(info.NullLevelByAttribute)
			};
		}

		#endregion

		#region Conjoint scenario

		/// <summary>
		/// Options are converted one by one into a new array, and settings go through
		/// ToConjointScenarioSettings. A null Options makes Select throw, and a null Settings fails
		/// inside the settings converter.
		/// </summary>
		public static ConjointScenario ToConjointScenario(this ConjointScenarioBinaryFormatter bfScenario)
		{
			var scenario = new ConjointScenario()
							{
								Label = bfScenario.Label,
								IncludeNoneOption = bfScenario.IncludeNoneOption,
								Options = bfScenario.Options.Select(option => option.ToScenarioOption()).ToArray(),
								Settings = bfScenario.Settings.ToConjointScenarioSettings()
							};
			// ID is assigned only when one was stored, so a null ID leaves whatever value the
			// ConjointScenario constructor set.
			if (bfScenario.ID != null)
				scenario.ID = bfScenario.ID;
			
			return scenario;
		}

		/// <summary>
		/// The scenario ID is copied unconditionally, including null, which ToConjointScenario
		/// later skips when reading back.
		/// </summary>
		public static ConjointScenarioBinaryFormatter ToConjointScenarioBinaryFormatter(this IConjointScenario scenario)
		{
			return new ConjointScenarioBinaryFormatter()
			{
				ID = scenario.ID,
				Label = scenario.Label,
				IncludeNoneOption = scenario.IncludeNoneOption,
				Options = scenario.Options.Select(option => option.ToScenarioOptionBinaryFormatter()).ToArray(),
				Settings = scenario.Settings.ToConjointScenarioSettingsBinaryFormatter()
			};
		}

		/// <summary>
		/// Label and Variables are assigned directly without any conversion.
		/// </summary>
		public static ScenarioOption ToScenarioOption(this ScenarioOptionBinaryFormatter bfOption)
		{
			return new ScenarioOption() { Label = bfOption.Label, Variables = bfOption.Variables };
		}

		public static ScenarioOptionBinaryFormatter ToScenarioOptionBinaryFormatter(this ScenarioOption option)
		{
			return new ScenarioOptionBinaryFormatter() { Label = option.Label, Variables = option.Variables };
		}

		/// <summary>
		/// Each nested settings object goes through its own converter, so an unknown simulation
		/// method throws NotImplementedException here. The segmentation and netted-share maps are
		/// built anew through the SerializableDictionary constructor from the stored maps.
		/// </summary>
		public static ConjointScenarioSettings ToConjointScenarioSettings(this ConjointScenarioSettingsBinaryFormatter bfSettings)
		{
			var settings = new ConjointScenarioSettings()
			{
				SimulationMethod = bfSettings.SimulationMethod.ToSimulationMethod(),
				SaveIndividualResults = bfSettings.SaveIndividualResults,
				RFCSettings = bfSettings.RFCSettings.ToRfcSettings(),
				SoPSettings = bfSettings.SoPSettings.ToSoPSettings(),
				ExternalEffectsSettings = bfSettings.ExternalEffectsSettings.ToExternalEffectsSettings(),
				Exponent = bfSettings.Exponent,
				SearchSettings = bfSettings.SearchSettings.ToSearchEngineSettings(),
				WeightingVariable = bfSettings.WeightingVariable,
				SegmentationVariables = new SerializableDictionary<string, string[]>(bfSettings.SegmentationVariables),
				NettedShareVariables = new SerializableDictionary<string, string[]>(bfSettings.NettedShareVariables),
				WtpSettings = bfSettings.WtpSettings.ToWillingnessToPaySettings()
			};
			// Report objectives are set only when present and non-empty. Otherwise
			// settings.ReportObjectives keeps whatever the ConjointScenarioSettings constructor
			// gave it.
			if ((bfSettings.ReportObjectives != null) && (bfSettings.ReportObjectives.Length != 0))
				settings.ReportObjectives = bfSettings.ReportObjectives.Select(objective => objective.ToObjectiveFunction()).ToArray();

			return settings;
		}

		/// <summary>
		/// A null ReportObjectives is stored as an empty array, so the binary form never holds null
		/// there. On reading back, that empty array is skipped by the non-empty check in
		/// ToConjointScenarioSettings.
		/// </summary>
		public static ConjointScenarioSettingsBinaryFormatter ToConjointScenarioSettingsBinaryFormatter(this ConjointScenarioSettings settings)
		{
			return new ConjointScenarioSettingsBinaryFormatter()
			{
				SimulationMethod = settings.SimulationMethod.ToSimulationMethodBinaryFormatter(),
				SaveIndividualResults = settings.SaveIndividualResults,
				RFCSettings = settings.RFCSettings.ToRfcSettingsBinaryFormatter(),
				SoPSettings = settings.SoPSettings.ToSoPSettingsBinaryFormatter(),
				ExternalEffectsSettings = settings.ExternalEffectsSettings.ToExternalEffectsSettingsBinaryFormatter(),
				Exponent = settings.Exponent,
				SearchSettings = settings.SearchSettings.ToSearchEngineSettingsBinaryFormatter(),
				WeightingVariable = settings.WeightingVariable,
				SegmentationVariables = new SerializableDictionary<string, string[]>(settings.SegmentationVariables),
				NettedShareVariables = new SerializableDictionary<string, string[]>(settings.NettedShareVariables),
				ReportObjectives = settings.ReportObjectives?.Select(objective => objective.ToObjectiveFunctionBinaryFormatter()).ToArray() ?? new ObjectiveFunctionBinaryFormatter[0],
				WtpSettings = settings.WtpSettings.ToWillingnessToPaySettingsBinaryFormatter()
			};
		}

		/// <summary>
		/// Maps five simulation methods, one case each, and any other value throws
		/// NotImplementedException. A method added to one enum therefore needs a case both here and
		/// in ToSimulationMethodBinaryFormatter.
		/// </summary>
		public static SimulationMethod ToSimulationMethod(this SimulationMethodBinaryFormatter bfMethod)
		{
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
		/// Inverse of ToSimulationMethod over the same five methods.
		/// </summary>
		public static SimulationMethodBinaryFormatter ToSimulationMethodBinaryFormatter(this SimulationMethod method)
		{
			switch (method)
			{
				case SimulationMethod.RandomizedFirstChoice:
				    return SimulationMethodBinaryFormatter.RandomizedFirstChoice;

				case SimulationMethod.ShareOfPreference:
				    return SimulationMethodBinaryFormatter.ShareOfPreference;

				case SimulationMethod.FirstChoice:
				    return SimulationMethodBinaryFormatter.FirstChoice;

				case SimulationMethod.PurchaseLikelihood:
				    return SimulationMethodBinaryFormatter.PurchaseLikelihood;

				case SimulationMethod.TotalUtility:
				    return SimulationMethodBinaryFormatter.TotalUtility;

				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Copies the seven randomized-first-choice options field by field without validating or
		/// clamping any value.
		/// </summary>
		public static RandomizedFirstChoiceSettings ToRfcSettings(this RandomizedFirstChoiceSettingsBinaryFormatter bfSettings)
		{
			return new RandomizedFirstChoiceSettings()
				{
					AutoComputeIterations = bfSettings.AutoComputeIterations,
					IterationsPerRespondent = bfSettings.IterationsPerRespondent,
					AutoCalibrateAttributeError = bfSettings.AutoCalibrateAttributeError,
					AttributeErrorMultiplier = bfSettings.AttributeErrorMultiplier,
					AttributesUsingCorrelatedError = bfSettings.AttributesUsingCorrelatedError,
					ApplyProductError = bfSettings.ApplyProductError,
					ProductErrorMultiplier = bfSettings.ProductErrorMultiplier
				};
		}

		/// <summary>
		/// Mirror of ToRfcSettings with the same seven fields.
		/// </summary>
		public static RandomizedFirstChoiceSettingsBinaryFormatter ToRfcSettingsBinaryFormatter(this RandomizedFirstChoiceSettings settings)
		{
			return new RandomizedFirstChoiceSettingsBinaryFormatter()
			{
				AutoComputeIterations = settings.AutoComputeIterations,
				IterationsPerRespondent = settings.IterationsPerRespondent,
				AutoCalibrateAttributeError = settings.AutoCalibrateAttributeError,
				AttributeErrorMultiplier = settings.AttributeErrorMultiplier,
				AttributesUsingCorrelatedError = settings.AttributesUsingCorrelatedError,
				ApplyProductError = settings.ApplyProductError,
				ProductErrorMultiplier = settings.ProductErrorMultiplier
			};
		}

		/// <summary>
		/// Copies only the product-limit flag and its value. ProductLimit is carried over even when
		/// UseProductLimit is false.
		/// </summary>
		public static ShareOfPreferenceSettings ToSoPSettings(this ShareOfPreferenceSettingsBinaryFormatter bfSettings)
		{
			return new ShareOfPreferenceSettings()
				{
					UseProductLimit = bfSettings.UseProductLimit,
					ProductLimit = bfSettings.ProductLimit,
				};
		}

		/// <summary>
		/// Mirror of ToSoPSettings with the same two fields.
		/// </summary>
		public static ShareOfPreferenceSettingsBinaryFormatter ToSoPSettingsBinaryFormatter(this ShareOfPreferenceSettings settings)
		{
			return new ShareOfPreferenceSettingsBinaryFormatter()
			{
				UseProductLimit = settings.UseProductLimit,
				ProductLimit = settings.ProductLimit,
			};
		}

		#endregion
	}
}
