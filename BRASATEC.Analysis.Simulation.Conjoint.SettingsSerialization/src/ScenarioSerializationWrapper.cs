/*
 * Converts a conjoint scenario and its simulation settings into a flat string-to-string
 * dictionary, and rebuilds them from one. ToSettingsDictionary walks the Scenario property section
 * by section: options, core settings, RFC, SoP, external effects with multi-store data, search,
 * segmentation, report objectives and WTP. It writes each value under a key built from the
 * caller's prefix with CreateKey. LoadFromSettingsDictionary reads the same keys in the same order
 * and assigns them back onto the existing Scenario object graph. Lists and maps are stored as a
 * count entry plus numbered entries starting at 1, so the loader reads the count first and then
 * loops over the numbered keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Shared.Extensions;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
    /// <summary>
    /// Implements ISerializeSettings for whatever IConjointScenario is assigned to Scenario. Both
    /// methods work on that one instance and throw when it is unset, so Scenario must be set before
    /// either call.
    /// </summary>
    public class ScenarioSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// Read by ToSettingsDictionary and filled in by LoadFromSettingsDictionary. On load,
        /// Options is replaced with a new list, while Settings and its sub-objects are changed in
        /// place, so those objects must already exist.
        /// </summary>
        public IConjointScenario Scenario { get; set; }

        /// <summary>
        /// Builds the dictionary from Scenario. Each key is the caller's prefix extended with a
        /// path of names through CreateKey, and each value is the Serialize form of the property.
        /// Sections are emitted in the order LoadFromSettingsDictionary reads them back.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // Every later step dereferences Scenario, so an unset scenario stops here with a
            // NullReferenceException instead of failing partway through with a partly filled
            // dictionary.
            if (Scenario == null) throw new NullReferenceException("The settings is null");

            // The header holds a fixed Version of "1", the ID, the label and the option count. The
            // loader uses the option count to know how many Option entries to read, and a null
            // option list is counted as 0 here.
            var result = new Dictionary<string, string>
            {
                { key.CreateKey("Version"), "1" },
                { key.CreateKey("ID"),      Scenario.ID.Serialize() },
                { key.CreateKey("Label"),   Scenario.Label.Serialize() },

                { key.CreateKey("OptionCount"), (Scenario.Options?.Count ?? 0).Serialize() }
            };

            // Options are numbered from 1, matching the i + 1 used on load. For example, the
            // option at index 2 is written under key.CreateKey("Option3") with Label and Variables
            // children.
            for (var i = 0; i < Scenario.Options.Count; i++)
	        {
                var optKey = key.CreateKey("Option{0}".FormatWith(i + 1));
                var option = Scenario.Options[i];
            
                result[optKey.CreateKey("Label")]     = option.Label.Serialize();
                result[optKey.CreateKey("Variables")] = option.Variables.Serialize();
	        }

            // These top-level settings sit directly under key. The loader reads the same names in
            // this order and falls back to false, NaN or an empty string when an entry is missing.
            result[key.CreateKey("IncludeNoneOption")] = Scenario.IncludeNoneOption.Serialize();
            result[key.CreateKey("SimulationMethod")]  = Scenario.Settings.SimulationMethod.Serialize();
            result[key.CreateKey("SaveIndividualResults")]  = Scenario.Settings.SaveIndividualResults.Serialize();
            result[key.CreateKey("Exponent")]          = Scenario.Settings.Exponent.Serialize();
            result[key.CreateKey("WeightingVariable")] = Scenario.Settings.WeightingVariable.Serialize();

            #region RFCSettings
            // RFC settings live under an RFCSettings sub-prefix. Settings.RFCSettings is
            // dereferenced without a null check, so it must be set.
            var rfcKey = key.CreateKey("RFCSettings");
            var rfc = Scenario.Settings.RFCSettings;
            result[rfcKey.CreateKey("AutoComputeIterations")]         = rfc.AutoComputeIterations.Serialize();
            result[rfcKey.CreateKey("IterationsPerRespondent")]       = rfc.IterationsPerRespondent.Serialize();
            result[rfcKey.CreateKey("AutoCalibrateAttributeError")]   = rfc.AutoCalibrateAttributeError.Serialize();
            result[rfcKey.CreateKey("AttributeErrorMultiplier")]      = rfc.AttributeErrorMultiplier.Serialize();
            result[rfcKey.CreateKey("AttributesUsingCorrelatedError")]= rfc.AttributesUsingCorrelatedError.Serialize();
            result[rfcKey.CreateKey("ApplyProductError")]             = rfc.ApplyProductError.Serialize();
            result[rfcKey.CreateKey("ProductErrorMultiplier")]        = rfc.ProductErrorMultiplier.Serialize();
            #endregion

            #region SoPSettings
            // The product-limit flag and its limit share the SoPSettings sub-prefix.
            var sopKey = key.CreateKey("SoPSettings");
            var sop = Scenario.Settings.SoPSettings;
            result[sopKey.CreateKey("UseProductLimit")]               = sop.UseProductLimit.Serialize();
            result[sopKey.CreateKey("ProductLimit")]                  = sop.ProductLimit.Serialize();
            #endregion

            #region ExternalEffectsSettings
            // External effects use the ExternalEffectsSettings sub-prefix. The multiplier, utility
            // and target-share arrays are each stored as one serialized value rather than as
            // numbered entries.
            var extKey = key.CreateKey("ExternalEffectsSettings");
            var ext = Scenario.Settings.ExternalEffectsSettings;
            result[extKey.CreateKey("UseShareAdjustment")]            = ext.UseShareAdjustment.Serialize();
            result[extKey.CreateKey("ShareAdjustmentMethod")]         = ext.ShareAdjustmentMethod.Serialize();
            result[extKey.CreateKey("MultiplierAdjustments")]         = ext.MultiplierAdjustments.Serialize();
            result[extKey.CreateKey("UtilityAdjustments")]            = ext.UtilityAdjustments.Serialize();
            result[extKey.CreateKey("TargetShares")]                  = ext.TargetShares.Serialize();
            result[extKey.CreateKey("UseMultistore")]                 = ext.UseMultistore.Serialize();
            result[extKey.CreateKey("UseProductAwareness")]           = ext.UseProductAwareness.Serialize();
            #endregion

            #region MultiStoreSettings
            // Multi-store settings nest one level deeper, under the external-effects prefix rather
            // than directly under key. The loader builds this prefix the same way.
            var msKey = extKey.CreateKey("MultiStoreSettings");
            var ms = Scenario.Settings.ExternalEffectsSettings.MultiStoreSettings;
            result[msKey.CreateKey("Type")]                           = ms.Type.Serialize();
            result[msKey.CreateKey("TripCount")]                      = ms.TripCount.Serialize();
            result[msKey.CreateKey("MarginalProductAvailability")]    = ms.MarginalProductAvailability.Serialize();
            result[msKey.CreateKey("StoreLabels")]                    = ms.StoreLabels.Serialize();
            result[msKey.CreateKey("StoreAvailability")]              = ms.StoreAvailability.Serialize();
            result[msKey.CreateKey("StoreHitProbability")]            = ms.StoreHitProbability.Serialize();
            result[msKey.CreateKey("UseRespondentStoreHitProbabilities")] = ms.UseRespondentStoreHitProbabilities.Serialize();
            // Writes 0 when the map is null, so the loader always finds a count; with a null or
            // empty map, no numbered entries follow.
            result[msKey.CreateKey("RespondentStoreHitProbabilitiesCount")] = ms.RespondentStoreHitProbabilities?.Count.Serialize() ?? 0.Serialize();
            if (ms.RespondentStoreHitProbabilities?.Any() ?? false)
            {
                var counter = 1;
                foreach (var item in ms.RespondentStoreHitProbabilities)
                {
                    // Each map entry becomes a numbered pair of Key and Value children. For
                    // example, the second entry enumerated goes under storeProbabilitiesKey2, with
                    // Key holding the respondent id and Value its probability array. The loader
                    // re-inserts entries by their stored id, so the numbering only has to be
                    // contiguous from 1.
                    var itemKey = msKey.CreateKey("{0}{1}".FormatWith("storeProbabilitiesKey", counter));
                    result[itemKey.CreateKey("Key")]   = item.Key.Serialize();
                    result[itemKey.CreateKey("Value")] = item.Value.Serialize();
                    counter++;
                }
            }
            // The awareness count and its entries are placed under extKey, beside the multi-store
            // prefix rather than inside it, and the loader reads them from the same place.
            result[extKey.CreateKey("RespondentProductAwarenessCount")] = ext.RespondentProductAwareness?.Count.Serialize() ?? 0.Serialize();

            if (ext.RespondentProductAwareness?.Any() ?? false)
            {
                var counter = 1;
                foreach (var item in ext.RespondentProductAwareness)
                {
                    // The respondent id and its awareness flags are stored as Key and Value under
                    // respAwarenessKey{n}, with n counting from 1.
                    var itemKey = extKey.CreateKey("{0}{1}".FormatWith("respAwarenessKey", counter));
                    result[itemKey.CreateKey("Key")]   = item.Key.Serialize();
                    result[itemKey.CreateKey("Value")] = item.Value.Serialize();
                    counter++;
                }
            }
            #endregion

            #region SearchSettings
            // The whole search section is skipped when SearchSettings is null. The loader detects
            // this case by checking whether any key starts with the SearchSettings prefix.
            if(Scenario.Settings.SearchSettings != null)
            {
                var searchKey = key.CreateKey("SearchSettings");
                var search = Scenario.Settings.SearchSettings;
                result[searchKey.CreateKey("SensitivityMethod")]             = search.SensitivityMethod.Serialize();
                result[searchKey.CreateKey("SearchAlgorithm")]               = search.SearchAlgorithm.Serialize();
                result[searchKey.CreateKey("Objectives")]                    = search.Objectives.Serialize();
                // The number of objective limits is written before the limits themselves, so the
                // loader can size its array before reading each one.
                result[searchKey.CreateKey("ObjectiveLimitsCount")]          = search.ObjectiveLimits.Length.Serialize();
                for (var i = 0; i < search.ObjectiveLimits.Length; i++)
	            {
                    var limit = search.ObjectiveLimits[i];
                    // Each limit uses the two-argument CreateKey form with ObjectiveLimits{n} and
                    // a child name, so the limit at index 0 is stored as ObjectiveLimits1.
                    result[searchKey.CreateKey("{0}{1}".FormatWith("ObjectiveLimits", i+1), "Objective")]  = limit.Objective.Serialize();
                    result[searchKey.CreateKey("{0}{1}".FormatWith("ObjectiveLimits", i+1), "PerUnit")]    = limit.PerUnit.Serialize();
                    result[searchKey.CreateKey("{0}{1}".FormatWith("ObjectiveLimits", i+1), "Minimum")]    = limit.Minimum.Serialize();
                    result[searchKey.CreateKey("{0}{1}".FormatWith("ObjectiveLimits", i+1), "Maximum")]    = limit.Maximum.Serialize();
	            }
                result[searchKey.CreateKey("LimitResults")]                  = search.LimitResults.Serialize();
                result[searchKey.CreateKey("SetsToReport")]                  = search.SetsToReport.Serialize();
                result[searchKey.CreateKey("IncludedStaticOptions")]         = search.IncludedStaticOptions.Serialize();
                result[searchKey.CreateKey("GridReplications")]              = search.GridReplications.Serialize();
                result[searchKey.CreateKey("MinGenerations")]                = search.MinGenerations.Serialize();
                result[searchKey.CreateKey("MaxGenerations")]                = search.MaxGenerations.Serialize();
                result[searchKey.CreateKey("ConvergenceGenerations")]        = search.ConvergenceGenerations.Serialize();
                result[searchKey.CreateKey("ConvergenceImprovementPercent")] = search.ConvergenceImprovementPercent.Serialize();
                result[searchKey.CreateKey("PopulationSize")]                = search.PopulationSize.Serialize();
                result[searchKey.CreateKey("MutationRate")]                  = search.MutationRate.Serialize();
                result[searchKey.CreateKey("RandomSeed")]                    = search.RandomSeed.Serialize();
                result[searchKey.CreateKey("UseCustomInitialPopulation")]    = search.UseCustomInitialPopulation.Serialize();

                // A null custom population array is written as count 0, and then no population
                // entries follow.
                var initPopCount = search.CustomInitialPopulation?.Length ?? 0;
                result[searchKey.CreateKey("CustomInitialPopulationCount")]  = initPopCount.Serialize();
                for (var i = 0; i < initPopCount; i++)
                {
                    // Custom population entries are keyed from the top-level key, not from
                    // searchKey, and the loader builds them from key as well. If this prefix
                    // changes on one side, it must change on the other.
                    var initPopKey = key.CreateKey("{0}{1}".FormatWith("CustomInitialPopulation", i+1));
                    var initPop = search.CustomInitialPopulation[i];
                    // Each population is a multi-key map. PopulationCount gives its size, and
                    // entries Population1 through PopulationN each hold a Key child and a Value
                    // child.
                    result[initPopKey.CreateKey("PopulationCount")] = initPop.Count.Serialize();
                    var counter = 1;
                    foreach (var item in initPop)
                    {
                        result[initPopKey.CreateKey("{0}{1}".FormatWith("Population", counter), "Key")]   = item.Key.Serialize();
                        result[initPopKey.CreateKey("{0}{1}".FormatWith("Population", counter), "Value")] = item.Value.Serialize();
                        counter++;
                    }
                }
                result[searchKey.CreateKey("UseTargetedInitialPopulation")]  = search.UseTargetedInitialPopulation.Serialize();
            }
            #endregion

            #region Segmentation
            // Segmentation settings are written at the top level. The variable count is taken
            // straight from Count, while the entry loop checks for a null map before enumerating.
            result[key.CreateKey("SegmentationAnalysisMethod")] = Scenario.Settings.SegmentationAnalysisMethod.Serialize();
            result[key.CreateKey("SegmentationVariableCount")]  = Scenario.Settings.SegmentationVariables.Count.Serialize();
            if (Scenario.Settings.SegmentationVariables?.Any() ?? false)
            {
                var counter = 1;
                foreach (var item in Scenario.Settings.SegmentationVariables)
                {
                    // Each segmentation entry is stored as Key and Value under
                    // segmentVariableKey{n}, with n counting from 1 in enumeration order.
                    var itemKey = key.CreateKey("{0}{1}".FormatWith("segmentVariableKey", counter));
                    result[itemKey.CreateKey("Key")]   = item.Key.Serialize();
                    result[itemKey.CreateKey("Value")] = item.Value.Serialize();
                    counter++;
                }
            }

            result[key.CreateKey("NettedShareVariableCount")]   = Scenario.Settings.NettedShareVariables.Count.Serialize();
            if (Scenario.Settings.NettedShareVariables?.Any() ?? false)
            {
                var counter = 1;
                foreach (var item in Scenario.Settings.NettedShareVariables)
                {
                    // Netted share variables follow the same count-plus-numbered-pairs scheme,
                    // using the netShareKey{n} prefix.
                    var itemKey = key.CreateKey("{0}{1}".FormatWith("netShareKey", counter));
                    result[itemKey.CreateKey("Key")]   = item.Key.Serialize();
                    result[itemKey.CreateKey("Value")] = item.Value.Serialize();
                    counter++;
                }
            }
            #endregion

            #region Over-All Report Options

            // Report objectives are a single serialized collection, which the loader reads back
            // with GetCollection<ObjectiveFunction>.
            result[key.CreateKey("ReportObjectives")] = Scenario.Settings.ReportObjectives.Serialize();

            #endregion

            #region WtpSettings
            // As with search, WTP settings are written only when present, and the loader again
            // decides presence from the WtpSettings prefix.
            if (Scenario.Settings.WtpSettings != null)
            {
                var wtpKey = key.CreateKey("WtpSettings");
                var wtp = Scenario.Settings.WtpSettings;
                result[wtpKey.CreateKey("WtpProductIndex")] = wtp.WtpProductIndex.Serialize();
                result[wtpKey.CreateKey("NumberOfCompetitiveSets")] = wtp.NumberOfCompetitiveSets.Serialize();
                result[wtpKey.CreateKey("UseBootstrapSamples")] = wtp.UseBootstrapSamples.Serialize();
                result[wtpKey.CreateKey("BootstrapSampleCount")] = wtp.BootstrapSampleCount.Serialize();
                result[wtpKey.CreateKey("BootstrapCompetitiveSetsPerSample")] = wtp.BootstrapCompetitiveSetsPerSample.Serialize();
                result[wtpKey.CreateKey("RandomSeed")] = wtp.RandomSeed.Serialize();
                result[wtpKey.CreateKey("UseCustomReferenceLevels")] = wtp.UseCustomReferenceLevels.Serialize();
                // Custom reference levels are written as a count, then numbered Key/Value entries
                // under CustomReferenceLevels{n} beneath wtpKey. The map is enumerated without a
                // null check.
                result[wtpKey.CreateKey("CustomReferenceLevelsCount")] = wtp.CustomReferenceLevels.Count.Serialize();
                var customRefCounter = 1;
                foreach (var item in wtp.CustomReferenceLevels)
                {
                    var itemKey = wtpKey.CreateKey("{0}{1}".FormatWith("CustomReferenceLevels", customRefCounter));
                    result[itemKey.CreateKey("Key")] = item.Key.Serialize();
                    result[itemKey.CreateKey("Value")] = item.Value.Serialize();
                    customRefCounter++;
                }

                // A null target-price array writes count 0. Each price stores its attribute, level
                // and target-price attribute under WtpAltSpecTargetPrices{n}, with n counting from
                // 1.
                var counter = wtp.WtpAltSpecTargetPrices?.Length ?? 0;
                result[wtpKey.CreateKey("WtpAltSpecTargetPricesCount")] = counter.Serialize();
                for (var i = 0; i < counter; i++)
                {
                    var targPriceKey = wtpKey.CreateKey("{0}{1}".FormatWith("WtpAltSpecTargetPrices", i + 1));
                    var targPrice = wtp.WtpAltSpecTargetPrices[i];
                    result[targPriceKey.CreateKey("Attribute")] = targPrice.Attribute.Serialize();
                    result[targPriceKey.CreateKey("Level")]     = targPrice.Level.Serialize();
                    result[targPriceKey.CreateKey("TargetPriceAttribute")] = targPrice.TargetPriceAttribute.Serialize();
               }
                // The binary-search limits are the last WTP values and are read back last on load.
                result[wtpKey.CreateKey("BinarySearchMaxIterations")] = wtp.BinarySearchMaxIterations.Serialize();
                result[wtpKey.CreateKey("BinarySearchTolerance")] = wtp.BinarySearchTolerance.Serialize();
            }
            #endregion

            return result;
        }

        /// <summary>
        /// Reads values back into the existing Scenario in the same section order that
        /// ToSettingsDictionary writes them. Missing entries fall back to an empty string, false,
        /// Int32.MinValue or Double.NaN, and enum values come from Get&lt;T&gt; with no explicit
        /// default. Maps are filled through their indexers and are not cleared first, so entries
        /// already present under other keys remain.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            // Every assignment below writes into Scenario, so an unset scenario is rejected before
            // anything is read.
            if (Scenario == null) throw new NullReferenceException("The settings is null");

            settings.GetString(key.CreateKey("Version"), "");

            Scenario.ID    = settings.GetString(key.CreateKey("ID"), "");
            Scenario.Label = settings.GetString(key.CreateKey("Label"), "");

            // A missing OptionCount yields Int32.MinValue, so the loop below runs zero times and
            // the option list stays empty.
            var options = settings.GetInt32(key.CreateKey("OptionCount"), Int32.MinValue);
            // The list is replaced rather than appended to, so loading twice does not duplicate
            // options.
            Scenario.Options = new List<ScenarioOption>();
            for (var i = 0; i < options; i++)
            {
                var optKey = key.CreateKey("Option{0}".FormatWith(i + 1));
                var option = new ScenarioOption();
                
                option.Label = settings.GetString(optKey .CreateKey("Label"), "");
                // The variables are read as a string collection and turned into an array for the
                // option.
                option.Variables = settings.GetStringCollection(optKey.CreateKey("Variables")).ToArray();
                Scenario.Options.Add(option);
            }
            Scenario.IncludeNoneOption = settings.GetBoolean(key.CreateKey("IncludeNoneOption"), false);
            // The simulation method is parsed with Get<SimulationMethod>, which matches the enum
            // value that was written.
            Scenario.Settings.SimulationMethod = settings.Get<SimulationMethod>(key.CreateKey("SimulationMethod"));
            Scenario.Settings.SaveIndividualResults = settings.GetBoolean(key.CreateKey("SaveIndividualResults"), false);
            Scenario.Settings.Exponent = settings.GetDouble(key.CreateKey("Exponent"), Double.NaN);
            Scenario.Settings.WeightingVariable = settings.GetString(key.CreateKey("WeightingVariable"), "");

            #region RFCSettings
            {
                // Each section sits in its own block, so local names such as itemKey and respId
                // can be declared again in later sections.
                var rfcKey = key.CreateKey("RFCSettings");
                var rfc = Scenario.Settings.RFCSettings;
                rfc.AutoComputeIterations         = settings.GetBoolean(rfcKey.CreateKey("AutoComputeIterations"), false);
                rfc.IterationsPerRespondent       = settings.GetInt32(rfcKey.CreateKey("IterationsPerRespondent"), Int32.MinValue);
                rfc.AutoCalibrateAttributeError   = settings.GetBoolean(rfcKey.CreateKey("AutoCalibrateAttributeError"), false);
                rfc.AttributeErrorMultiplier      = settings.GetDouble(rfcKey.CreateKey("AttributeErrorMultiplier"), Double.NaN);
                // Correlated-error attributes round-trip as an int collection, turned into an
                // array.
                rfc.AttributesUsingCorrelatedError= settings.GetInt32Collection(rfcKey.CreateKey("AttributesUsingCorrelatedError")).ToArray();
                rfc.ApplyProductError             = settings.GetBoolean(rfcKey.CreateKey("ApplyProductError"), false);
                rfc.ProductErrorMultiplier        = settings.GetDouble(rfcKey.CreateKey("ProductErrorMultiplier"), Double.NaN);
            }
            #endregion

            #region SoPSettings
            {
                var sopKey = key.CreateKey("SoPSettings");
                var sop = Scenario.Settings.SoPSettings;
                sop.UseProductLimit = settings.GetBoolean(sopKey.CreateKey("UseProductLimit"), false);
                sop.ProductLimit = settings.GetInt32(sopKey.CreateKey("ProductLimit"), Int32.MinValue);
            }
            #endregion

            #region ExternalEffectsSettings
            {
                var extKey = key.CreateKey("ExternalEffectsSettings");
                var ext = Scenario.Settings.ExternalEffectsSettings;
                ext.UseShareAdjustment         = settings.GetBoolean(extKey.CreateKey("UseShareAdjustment"), false);
                ext.ShareAdjustmentMethod      = settings.Get<ShareAdjustmentMethod>(extKey.CreateKey("ShareAdjustmentMethod"));
                ext.MultiplierAdjustments      = settings.GetDoubleCollection(extKey.CreateKey("MultiplierAdjustments")).ToArray();
                ext.UtilityAdjustments         = settings.GetDoubleCollection(extKey.CreateKey("UtilityAdjustments")).ToArray();
                ext.TargetShares               = settings.GetDoubleCollection(extKey.CreateKey("TargetShares")).ToArray();
                ext.UseMultistore              = settings.GetBoolean(extKey.CreateKey("UseMultistore"), false);
                ext.UseProductAwareness        = settings.GetBoolean(extKey.CreateKey("UseProductAwareness"), false);

                var msKey = extKey.CreateKey("MultiStoreSettings");
                var ms = Scenario.Settings.ExternalEffectsSettings.MultiStoreSettings;
                // The multi-store data type is parsed into the nested
                // MultiStoreSimulatorSettings.DataType enum.
                ms.Type = settings.Get<MultiStoreSimulatorSettings.DataType>(msKey.CreateKey("Type"));
                ms.TripCount = settings.GetInt32(msKey.CreateKey("TripCount"), Int32.MinValue);
                ms.MarginalProductAvailability = settings.GetFloatCollection(msKey.CreateKey("MarginalProductAvailability")).ToArray();
                ms.StoreLabels                 = settings.GetStringCollection(msKey.CreateKey("StoreLabels")).ToArray();
                // Store availability was written as one value and is rebuilt here as a jagged
                // boolean matrix.
                ms.StoreAvailability           = settings.GetBooleanJaggedMatrix(msKey.CreateKey("StoreAvailability"));
                ms.StoreHitProbability         = settings.GetFloatCollection(msKey.CreateKey("StoreHitProbability")).ToArray();
                ms.UseRespondentStoreHitProbabilities = settings.GetBoolean(msKey.CreateKey("UseRespondentStoreHitProbabilities"), false);
                // The count guards the loop: a missing count gives Int32.MinValue and a zero count
                // skips it, and in both cases no storeProbabilitiesKey entries are read.
                var storeRespCountCount = settings.GetInt32(msKey.CreateKey("RespondentStoreHitProbabilitiesCount"), Int32.MinValue);
                if (storeRespCountCount > 0)
                {
                    for (var i = 0; i < storeRespCountCount; i++)
                    {
                        // Numbering with i + 1 matches the writer's counter, so i = 0 reads
                        // storeProbabilitiesKey1. A missing Key child gives an empty respondent
                        // id, and a repeated id overwrites the earlier entry in the map.
                        var itemKey            = msKey.CreateKey("{0}{1}".FormatWith("storeProbabilitiesKey", i+1));
                        var respId             = settings.GetString(itemKey.CreateKey("Key"), "");
                        var probabilities      = settings.GetFloatCollection(itemKey.CreateKey("Value")).ToArray();
                        ms.RespondentStoreHitProbabilities[respId] = probabilities;
                    }
                }

                // This count sits under extKey, not msKey, matching where the writer placed it.
                var respAwarenessCount = settings.GetInt32(extKey.CreateKey("RespondentProductAwarenessCount"), Int32.MinValue);
                if (respAwarenessCount > 0)
                {
                    for (var i = 0; i < respAwarenessCount; i++)
                    {
                        var itemKey       = extKey.CreateKey("{0}{1}".FormatWith("respAwarenessKey", i+1));
                        var respId        = settings.GetString(itemKey.CreateKey("Key"), "");
                        // Each respondent's awareness flags become a bool array, stored in the
                        // existing map under its id.
                        var awarenesses   = settings.GetBooleanCollection(itemKey.CreateKey("Value")).ToArray();
                        ext.RespondentProductAwareness[respId] = awarenesses;
                    }
                }
            }
            #endregion

            #region SearchSettings
            {
                var searchKey = key.CreateKey("SearchSettings");
                // Any key that starts with the search prefix string counts as presence. Only then
                // are the search settings on Scenario.Settings changed; otherwise their current
                // values are kept.
                if(settings.Keys.Any(x => x.StartsWith(searchKey)))
                {
                    var search = Scenario.Settings.SearchSettings;
                    search.SensitivityMethod             = settings.Get<SensitivityMethod>(searchKey.CreateKey("SensitivityMethod"));
                    search.SearchAlgorithm               = settings.Get<SearchAlgorithm>(searchKey.CreateKey("SearchAlgorithm"));
                    search.Objectives                    = settings.GetCollection<ObjectiveFunction>(searchKey.CreateKey("Objectives")).ToArray();
                    var limitCount                       = settings.GetInt32(searchKey.CreateKey("ObjectiveLimitsCount"), Int32.MinValue);
                    // The array is sized from the stored count, and each slot then receives a new
                    // ObjectiveLimit read from ObjectiveLimits{n}.
                    search.ObjectiveLimits = new ObjectiveLimit[limitCount];
                    for (var i = 0; i < limitCount; i++)
	                {
                        search.ObjectiveLimits[i] = new ObjectiveLimit();
                        search.ObjectiveLimits[i].Objective = settings.Get<ObjectiveFunction>(searchKey.CreateKey("{0}{1}".FormatWith("ObjectiveLimits", i+1), "Objective"));
                        search.ObjectiveLimits[i].PerUnit   = settings.GetBoolean(searchKey.CreateKey("{0}{1}".FormatWith("ObjectiveLimits", i+1), "PerUnit"), false);
                        // Minimum and Maximum are read back as strings, with an empty string when
                        // absent.
                        search.ObjectiveLimits[i].Minimum   = settings.GetString(searchKey.CreateKey("{0}{1}".FormatWith("ObjectiveLimits", i+1), "Minimum"), "");
                        search.ObjectiveLimits[i].Maximum   = settings.GetString(searchKey.CreateKey("{0}{1}".FormatWith("ObjectiveLimits", i+1), "Maximum"), "");
	                }
                    search.LimitResults                  = settings.GetBoolean(searchKey.CreateKey("LimitResults"), false);
                    search.SetsToReport                  = settings.GetInt32(searchKey.CreateKey("SetsToReport"), Int32.MinValue);
                    search.IncludedStaticOptions         = settings.GetStringCollection(searchKey.CreateKey("IncludedStaticOptions")).ToArray();
                    search.GridReplications              = settings.GetInt32(searchKey.CreateKey("GridReplications"), Int32.MinValue);
                    search.MinGenerations                = settings.GetInt32(searchKey.CreateKey("MinGenerations"), Int32.MinValue);
                    search.MaxGenerations                = settings.GetInt32(searchKey.CreateKey("MaxGenerations"), Int32.MinValue);
                    search.ConvergenceGenerations        = settings.GetInt32(searchKey.CreateKey("ConvergenceGenerations"), Int32.MinValue);
                    search.ConvergenceImprovementPercent = settings.GetDouble(searchKey.CreateKey("ConvergenceImprovementPercent"), Double.NaN);
                    search.PopulationSize                = settings.GetInt32(searchKey.CreateKey("PopulationSize"), Int32.MinValue);
                    search.MutationRate                  = settings.GetDouble(searchKey.CreateKey("MutationRate"), Double.NaN);
                    search.RandomSeed                    = settings.GetInt32(searchKey.CreateKey("RandomSeed"), Int32.MinValue);
                    search.UseCustomInitialPopulation    = settings.GetBoolean(searchKey.CreateKey("UseCustomInitialPopulation"), false);

                    var initPopCount                     = settings.GetInt32(searchKey.CreateKey("CustomInitialPopulationCount"), Int32.MinValue);
                    // The population array is sized from its stored count. Each element is then
                    // built from entries under the top-level key, as the writer placed them.
                    search.CustomInitialPopulation = new MultiKeyDictionary<int, double>[initPopCount];
                    for (var i = 0; i < initPopCount; i++)
                    {
                        var initPopKey = key.CreateKey("{0}{1}".FormatWith("CustomInitialPopulation", i+1));
                        var initPop    = new MultiKeyDictionary<int, double>();
                        // Each population's own count limits how many Population{n} pairs are
                        // read. The key is read as an int array, which is the form the multi-key
                        // map uses.
                        var entryCount = settings.GetInt32(initPopKey.CreateKey("PopulationCount"), Int32.MinValue);
                        for (var j = 0; j < entryCount; j++)
                        {
                            var key_        = settings.GetInt32Collection(initPopKey.CreateKey("{0}{1}".FormatWith("Population", j+1), "Key")).ToArray();
                            var value       = settings.GetDouble(initPopKey.CreateKey("{0}{1}".FormatWith("Population", j+1), "Value"), Double.NaN);
                            // Assigning through the indexer means two entries with the same key
                            // array leave only the later value.
                            initPop[key_] = value;
                        }
                        search.CustomInitialPopulation[i] = initPop;
                    }
                    search.UseTargetedInitialPopulation  = settings.GetBoolean(searchKey.CreateKey("UseTargetedInitialPopulation"), false);
                }
            }
            #endregion

            #region Segmentation
            
            // Segmentation entries are added into the existing SegmentationVariables map. A count
            // of zero or below, including a missing count, adds nothing.
            Scenario.Settings.SegmentationAnalysisMethod = settings.Get<SegmentationAnalysisMethod>(key.CreateKey("SegmentationAnalysisMethod"));
            var segVarCount = settings.GetInt32(key.CreateKey("SegmentationVariableCount"), Int32.MinValue);
            if (segVarCount > 0)
            {
                for (var i = 0; i < segVarCount; i++)
                {
                    var segVarKey  = key.CreateKey("{0}{1}".FormatWith("segmentVariableKey", i+1));
                    var respId     = settings.GetString(segVarKey.CreateKey("Key"), "");
                    var segmentVars = settings.GetStringCollection(segVarKey.CreateKey("Value")).ToArray();
                    // The map is keyed by the stored Key string, and each key maps to the string
                    // array read from Value.
                    Scenario.Settings.SegmentationVariables[respId] = segmentVars;
                }
            }

            // Netted share variables load the same way, reading netShareKey{n} entries into the
            // existing NettedShareVariables map.
            var netShareCount = settings.GetInt32(key.CreateKey("NettedShareVariableCount"), Int32.MinValue);
            if (netShareCount > 0)
            {
                for (var i = 0; i < netShareCount; i++)
                {
                    var netShareKey  = key.CreateKey("{0}{1}".FormatWith("netShareKey", i+1));
                    var respId       = settings.GetString(netShareKey.CreateKey("Key"), "");
                    var netShares    = settings.GetStringCollection(netShareKey.CreateKey("Value")).ToArray();
                    Scenario.Settings.NettedShareVariables[respId] = netShares;
                }
            }

            #endregion

            #region Over-All Report Options

            // Report objectives are read as an ObjectiveFunction collection and stored as an
            // array.
            Scenario.Settings.ReportObjectives = settings.GetCollection<ObjectiveFunction>(key.CreateKey("ReportObjectives")).ToArray();

            #endregion

            #region WtpSettings
            {
                var wtpKey = key.CreateKey("WtpSettings");
                // WTP settings on Scenario.Settings are changed only when some key carries the
                // WtpSettings prefix, mirroring the writer's null check.
                if(settings.Keys.Any(x => x.StartsWith(wtpKey)))
                {
                    var wtp = Scenario.Settings.WtpSettings;
                    wtp.WtpProductIndex = settings.GetInt32(wtpKey.CreateKey("WtpProductIndex"), Int32.MinValue);
                    wtp.NumberOfCompetitiveSets = settings.GetInt32(wtpKey.CreateKey("NumberOfCompetitiveSets"), Int32.MinValue);
                    wtp.UseBootstrapSamples = settings.GetBoolean(wtpKey.CreateKey("UseBootstrapSamples"), false);
                    wtp.BootstrapSampleCount = settings.GetInt32(wtpKey.CreateKey("BootstrapSampleCount"), Int32.MinValue);
                    wtp.BootstrapCompetitiveSetsPerSample = settings.GetInt32(wtpKey.CreateKey("BootstrapCompetitiveSetsPerSample"), Int32.MinValue);
                    wtp.RandomSeed = settings.GetInt32(wtpKey.CreateKey("RandomSeed"), Int32.MinValue);
                    wtp.UseCustomReferenceLevels = settings.GetBoolean(wtpKey.CreateKey("UseCustomReferenceLevels"), false);
                    var customRefCount = settings.GetInt32(wtpKey.CreateKey("CustomReferenceLevelsCount"), Int32.MinValue);
                    // Reference levels are read with the attribute as an int and the level as a
                    // double. Missing children give Int32.MinValue and NaN, and each pair is
                    // inserted into the existing map.
                    for (int i = 0; i < customRefCount; i++)
                    {
                        var customRefAttribute = settings.GetInt32(wtpKey.CreateKey("{0}{1}".FormatWith("CustomReferenceLevels", i+1), "Key"), Int32.MinValue);
                        var customRefLevel = settings.GetDouble(wtpKey.CreateKey("{0}{1}".FormatWith("CustomReferenceLevels", i+1), "Value"), Double.NaN);
                        wtp.CustomReferenceLevels[customRefAttribute] = customRefLevel;
                    }
                    var targetPricesCount = settings.GetInt32(wtpKey.CreateKey("WtpAltSpecTargetPricesCount"), Int32.MinValue);
                    // The target-price array is replaced with one sized from the stored count, and
                    // each slot is filled from its WtpAltSpecTargetPrices{n} entry.
                    wtp.WtpAltSpecTargetPrices = new WtpAltSpecTargetPrice[targetPricesCount];
                    for (var i = 0; i < wtp.WtpAltSpecTargetPrices.Length; i++)
                    {
                        var targetPrice = new WtpAltSpecTargetPrice();
                        targetPrice.Attribute= settings.GetInt32(wtpKey.CreateKey("{0}{1}".FormatWith("WtpAltSpecTargetPrices", i + 1), "Attribute"), Int32.MinValue);
                        targetPrice.Level = settings.GetInt32(wtpKey.CreateKey("{0}{1}".FormatWith("WtpAltSpecTargetPrices", i + 1), "Level"), Int32.MinValue);
                        targetPrice.TargetPriceAttribute = settings.GetInt32(wtpKey.CreateKey("{0}{1}".FormatWith("WtpAltSpecTargetPrices", i + 1), "TargetPriceAttribute"), Int32.MinValue);
                        wtp.WtpAltSpecTargetPrices[i] = targetPrice;
                    }
                    // The binary-search settings close the section and are read with the usual int
                    // and double defaults.
                    wtp.BinarySearchMaxIterations = settings.GetInt32(wtpKey.CreateKey("BinarySearchMaxIterations"), Int32.MinValue);
                    wtp.BinarySearchTolerance = settings.GetDouble(wtpKey.CreateKey("BinarySearchTolerance"), Double.NaN);
                }
            }
            #endregion
        }

    }
}
