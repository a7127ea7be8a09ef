using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Linq;
using static BRASATEC.LighthouseStudio.BinaryFormatter.ERespondentNumberingBinaryFormatter;
using Enum = BRASATEC.LighthouseStudio.BinaryFormatter.ERespondentNumberingBinaryFormatter.Enum;

namespace LighthouseStudio.Core.UtilityClasses
{
    /// <summary>
    /// Defines extension methods used to convert between the binary formatter model and the data model.
    /// </summary>
    public static partial class BinaryFormatterModelTranslationExtensions {
        /// <summary>
        /// Translates a raw target price from the C# data model into a WtpAltSpecTargetPriceBinaryFormatter instance.
        /// </summary>
        /// <param name="targetPrice">The raw target price to be translated.</param>
        /// <returns>A WtpAltSpecTargetPriceBinaryFormatter instance populated with the values from the source target price.</returns>
        public static WtpAltSpecTargetPriceBinaryFormatter ToWtpAltSpecTargetPriceBinaryFormatter(this WtpAltSpecTargetPrice targetPrice) {
            // Only Attribute, Level and TargetPriceAttribute are copied into the stored form.
            return new WtpAltSpecTargetPriceBinaryFormatter {
                Attribute = targetPrice.Attribute,
                Level = targetPrice.Level,
                TargetPriceAttribute = targetPrice.TargetPriceAttribute
            };
        }

        #region MaxDiff Settings Translation
        /// <summary>
        /// Converts serialized MaxDiff analysis settings back into an instance of the Lighthouse Studio MaxDiffExerciseAna class which can be used to set analysis settings on a MaxDiff exercise.
        /// </summary>
        /// <param name="bfSettings">The serialized MaxDiff analysis settings.</param>
        /// <returns>A MaxDiffExerciseAna class populated with the same values as the serialized MaxDiff analysis settings.</returns>
        public static MaxDiffExerciseAna ToMaxDiffExerciseAna(this MaxDiffAnalysisSettingsBinaryFormatter bfSettings, IDialogService dialogService, ILicenseManager licenseManager, IEventManager eventManager, DataManager dataManager) {
            //Need to re-invert SetsExcluded -> get the setsIncluded value back.
            int numSetsInExercise = ((IMaxDiffManager)eventManager.GetListener("MaxDiffManager")).GetNumSetsById(bfSettings.ExerciseId);
            // The stored form keeps the excluded set indices, so the included list is rebuilt
            // against the exercise's current set count: with 5 sets and SetsNotIncluded {1, 3},
            // SetsIncluded becomes {0, 2, 4}. Sets added to the exercise after saving come back as
            // included, and stored indices at or above the current count are dropped.
            return new MaxDiffExerciseAna(dialogService, licenseManager, eventManager, dataManager) {
                ExerciseId = bfSettings.ExerciseId,
                SetsIncluded = Enumerable.Range(0, numSetsInExercise).Except(bfSettings.SetsNotIncluded).ToList(),
                RespFilter = new System.Collections.Generic.List<string>(bfSettings.RespFilter),
                RespNumbering = ToRespNumbering(bfSettings.RespNumbering),
                RespNumVar = bfSettings.RespNumVar,
                ShowAdvanced = bfSettings.ShowAdvanced,
                ResponsesToInclude = ToResponsesToInclude(bfSettings.ResponsesToInclude),
                ScoresSettings = ToScoresSettings(bfSettings.ScoresSettings),
                HBSettings = ToHbSettings(bfSettings.HBSettings, BRASATEC.ZaldeVia.Modules.EAnalysisSettings.Enum.MAXDIFF_HB),
                LogitSettings = ToLogitSettings(bfSettings.LogitSettings),
                LatentClassSettings = ToLatentClassSettings(bfSettings.LatentClassSettings),
                UseDirectLogicInAnalysis = bfSettings.UseDirectLogicInAnalysis,
                UseIndirectInAnalysis = bfSettings.UseIndirectInAnalysis,
                DirectLogic = new System.Collections.Generic.List<string>(bfSettings.DirectLogic),
                WeightField = bfSettings.WeightField,
                ShowCovarianceMatrix = bfSettings.ShowCovarianceMatrix,
                RecreateOnTheFly = bfSettings.RecreateOnTheFly,
                SelectedLogitFileWriteReportOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>(bfSettings.SelectedLogitFileWriteReportOptions.Select(r => {
                    // Each selected option list is rebuilt as a new ObservableCollection, in
                    // stored order, from the converted entries.
                    return r.ToReportOptions();
                })),
                SelectedLogitFileWriteUtilityOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>(bfSettings.SelectedLogitFileWriteUtilityOptions.Select(u => {
                    return u.ToUtilityOptions();
                })),
                SelectedLogitFileWriteMiscOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>(bfSettings.SelectedLogitFileWriteMiscOptions.Select(m => {
                    return m.ToMiscOptions();
                })),
                SelectedCountsReportFileOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>(bfSettings.SelectedCountsReportFileOptions.Select(r => {
                    return r.ToReportOptions();
                })),
                SelectedCountsUtilityFileOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>(bfSettings.SelectedCountsUtilityFileOptions.Select(u => {
                    return u.ToUtilityOptions();
                })),
                SelectedCountsMiscFileOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>(bfSettings.SelectedCountsMiscFileOptions.Select(m => {
                    return m.ToMiscOptions();
                })),
                MissingItemSettings = bfSettings.MissingItemSettings.ToMaxDiffMissingItemSettings()
            };
        }

        /// <summary>
        /// Converts an instance of the Lighthouse Studio MaxDiffExerciseAna class into a serialized version which can be saved to disk.
        /// </summary>
        /// <param name="settings">The MaxDiffExerciseAna to serialize for saving.</param>
        /// <param name="setCount">The number of sets in the MaxDiff exercise.</param>
        /// <returns>A serialized version of the passed MaxDiffExerciseAna.</returns>
        public static MaxDiffAnalysisSettingsBinaryFormatter ToMaxDiffAnalysisSettingsBinaryFormatter(this MaxDiffExerciseAna settings, int setCount) {
            // SetsNotIncluded is derived from setCount, so setCount must be the exercise's full
            // set count: with setCount 5 and SetsIncluded {0, 2, 4}, the stored list is {1, 3}.
            // Included indices at or above setCount are lost, and Except also removes duplicates.
            return new MaxDiffAnalysisSettingsBinaryFormatter {
                //We serialize SetsNotIncluded instead for ease of serialization: We need to know the total enumeration of sets to get the other direction, so that's done here.
                ExerciseId = settings.ExerciseId,
                SetsNotIncluded = Enumerable.Range(0, setCount).Except(settings.SetsIncluded).ToList(),
                RespFilter = new System.Collections.Generic.List<string>(settings.RespFilter),
                RespNumbering = ToRespNumberingBinaryFormatter(settings.RespNumbering),
                RespNumVar = settings.RespNumVar,
                ShowAdvanced = settings.ShowAdvanced,
                ResponsesToInclude = ToResponsesToIncludeBinaryFormatter(settings.ResponsesToInclude),
                ScoresSettings = ToScoresSettingsBinaryFormatter(settings.ScoresSettings),
                HBSettings = ToHbSettingsBinaryFormatter(settings.HBSettings, BRASATEC.ZaldeVia.Modules.EAnalysisSettings.Enum.MAXDIFF_HB),
                LogitSettings = ToLogitSettingsBinaryFormatter(settings.LogitSettings),
                LatentClassSettings = ToLatentClassSettingsBinaryFormatter(settings.LatentClassSettings),
                UseDirectLogicInAnalysis = settings.UseDirectLogicInAnalysis,
                UseIndirectInAnalysis = settings.UseIndirectInAnalysis,
                DirectLogic = new System.Collections.Generic.List<string>(settings.DirectLogic),
                WeightField = settings.WeightField,
                ShowCovarianceMatrix = settings.ShowCovarianceMatrix,
                RecreateOnTheFly = settings.RecreateOnTheFly,
                SelectedLogitFileWriteReportOptions = settings.SelectedLogitFileWriteReportOptions.Select(r => {
                    // The option collections are stored as plain lists in their current order,
                    // which the load path restores unchanged.
                    return r.ToReportOptionsBinaryFormatter();
                }).ToList(),
                SelectedLogitFileWriteUtilityOptions = settings.SelectedLogitFileWriteUtilityOptions.Select(u => {
                    return u.ToUtilityOptionsBinaryFormatter();
                }).ToList(),
                SelectedLogitFileWriteMiscOptions = settings.SelectedLogitFileWriteMiscOptions.Select(m => {
                    return m.ToMiscOptionsBinaryFormatter();
                }).ToList(),
                SelectedCountsReportFileOptions = settings.SelectedCountsReportFileOptions.Select(r => {
                    return r.ToReportOptionsBinaryFormatter();
                }).ToList(),
                SelectedCountsUtilityFileOptions = settings.SelectedCountsUtilityFileOptions.Select(u => {
                    return u.ToUtilityOptionsBinaryFormatter();
                }).ToList(),
                SelectedCountsMiscFileOptions = settings.SelectedCountsMiscFileOptions.Select(m => {
                    return m.ToMiscOptionsBinaryFormatter();
                }).ToList(),
                MissingItemSettings = settings.MissingItemSettings.ToMaxDiffMissingItemSettingsBinaryFormatter()
            };
        }

        /// <summary>
        /// Converts a serialized representation of an enum into the LSST ERespondentNumbering enum.
        /// </summary>
        /// <param name="bfNumbering">The serialized enum.</param>
        /// <returns>The serialized enum converted into the data model version.</returns>
        public static ERespondentNumbering.Enum ToRespNumbering(this ERespondentNumberingBinaryFormatter.Enum bfNumbering) {
            // The stored and data model enums are matched member by member by name, not by numeric
            // value. Any value outside this list throws, so adding a member to either enum
            // requires a matching case here and in the reverse method.
            switch (bfNumbering) {
                case Enum.UNDEFINED:
                    return ERespondentNumbering.Enum.UNDEFINED;
                case Enum.NOT_USED1:
                    return ERespondentNumbering.Enum.NOT_USED1;
                case Enum.NOT_USED2:
                    return ERespondentNumbering.Enum.NOT_USED2;
                case Enum.INTERNAL:
                    return ERespondentNumbering.Enum.INTERNAL;
                case Enum.SEQUENTIAL:
                    return ERespondentNumbering.Enum.SEQUENTIAL;
                case Enum.OTHER:
                    return ERespondentNumbering.Enum.OTHER;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts an enum value from the LSST ERespondentNumbering enum into the corresponding binary formatter enum.
        /// </summary>
        /// <param name="numbering">The enum to convert.</param>
        /// <returns>The data model enum converted into the binary formatter version.</returns>
        public static ERespondentNumberingBinaryFormatter.Enum ToRespNumberingBinaryFormatter(this ERespondentNumbering.Enum numbering) {
            // This mirrors ToRespNumbering. Both switches must list the same members, or a value
            // that converts one way will throw on the way back.
            switch (numbering) {
                case ERespondentNumbering.Enum.UNDEFINED:
                    return Enum.UNDEFINED;
                case ERespondentNumbering.Enum.NOT_USED1:
                    return Enum.NOT_USED1;
                case ERespondentNumbering.Enum.NOT_USED2:
                    return Enum.NOT_USED2;
                case ERespondentNumbering.Enum.INTERNAL:
                    return Enum.INTERNAL;
                case ERespondentNumbering.Enum.SEQUENTIAL:
                    return Enum.SEQUENTIAL;
                case ERespondentNumbering.Enum.OTHER:
                    return Enum.OTHER;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts a serialized representation of an enum into the MaxDiff EMaxdiffResponses enum.
        /// </summary>
        /// <param name="bfResponses">The serialized enum.</param>
        /// <returns>The serialized enum converted into the data model version.</returns>
        public static EMaxdiffResponses.Enum ToResponsesToInclude(this EMaxDiffResponsesBinaryFormatter.Enum bfResponses) {
            // Any value outside the four listed members throws NotImplementedException, which
            // aborts loading the whole settings object.
            switch(bfResponses) {
                case EMaxDiffResponsesBinaryFormatter.Enum.UNDEFINED:
                    return EMaxdiffResponses.Enum.UNDEFINED;
                case EMaxDiffResponsesBinaryFormatter.Enum.BEST_AND_WORST:
                    return EMaxdiffResponses.Enum.BEST_AND_WORST;
                case EMaxDiffResponsesBinaryFormatter.Enum.BEST_ONLY:
                    return EMaxdiffResponses.Enum.BEST_ONLY;
                case EMaxDiffResponsesBinaryFormatter.Enum.WORST_ONLY:
                    return EMaxdiffResponses.Enum.WORST_ONLY;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts an enum value from the MaxDiff EMaxdiffResponses enum into the corresponding binary formatter enum.
        /// </summary>
        /// <param name="responses">The enum to convert.</param>
        /// <returns>The data model enum converted into the binary formatter version.</returns>
        public static EMaxDiffResponsesBinaryFormatter.Enum ToResponsesToIncludeBinaryFormatter(this EMaxdiffResponses.Enum responses) {
            // This mirrors ToResponsesToInclude, so both switches must be kept in step.
            switch(responses) {
                case EMaxdiffResponses.Enum.UNDEFINED:
                    return EMaxDiffResponsesBinaryFormatter.Enum.UNDEFINED;
                case EMaxdiffResponses.Enum.BEST_AND_WORST:
                    return EMaxDiffResponsesBinaryFormatter.Enum.BEST_AND_WORST;
                case EMaxdiffResponses.Enum.BEST_ONLY:
                    return EMaxDiffResponsesBinaryFormatter.Enum.BEST_ONLY;
                case EMaxdiffResponses.Enum.WORST_ONLY:
                    return EMaxDiffResponsesBinaryFormatter.Enum.WORST_ONLY;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts a serialized MaxDiffScoreSettings back into an instance of the data model class.
        /// </summary>
        /// <param name="bfSettings">The serialized settings to restore.</param>
        /// <returns>The given serialized settings converted into its data model version.</returns>
        public static MaxDiffScoresSettings ToScoresSettings(this MaxDiffScoresSettingsBinaryFormatter bfSettings) {
            // The sampling and prior values are copied unchanged. Constraints are rebuilt as a new
            // CTupleArray through ToTupleArray rather than shared with the stored object.
            return new MaxDiffScoresSettings {
                NumBurnInIters = bfSettings.NumBurnInIters,
                NumDraws = bfSettings.NumDraws,
                PriorDegreesOfFreedom = bfSettings.PriorDegreesOfFreedom,
                PriorVariance = bfSettings.PriorVariance,
                RandomStartingSeed = bfSettings.RandomStartingSeed,
                Constraints = bfSettings.Constraints.ToTupleArray()
            };
        }

        /// <summary>
        /// Converts an instance of the MaxDiffScoreSettings data model class into the corresponding binary formatter class for serialization.
        /// </summary>
        /// <param name="settings">The settings model to serialize.</param>
        /// <returns>The given model converted into its serialized version.</returns>
        public static MaxDiffScoresSettingsBinaryFormatter ToScoresSettingsBinaryFormatter(this MaxDiffScoresSettings settings) {
            // This mirrors ToScoresSettings field for field. A field added to the scores settings
            // must be added in both methods, or it will not survive a round trip.
            return new MaxDiffScoresSettingsBinaryFormatter {
                NumBurnInIters = settings.NumBurnInIters,
                NumDraws = settings.NumDraws,
                PriorDegreesOfFreedom = settings.PriorDegreesOfFreedom,
                PriorVariance = settings.PriorVariance,
                RandomStartingSeed = settings.RandomStartingSeed,
                Constraints = settings.Constraints.ToTupleArrayBinaryFormatter()
            };
        }

        /// <summary>
        /// Converts a serialized MaxDiffMissingItemReasonSourceBinaryFormatter value back into the data model version of the enum.
        /// </summary>
        /// <param name="source">The serialized value.</param>
        /// <returns>The serialized value converted into the data model version of the enum.</returns>
        public static MaxDiffMissingItemReasonSource ToMaxDiffMissingItemReasonSource(this MaxDiffMissingItemReasonSourceBinaryFormatter source) {
            // Only the four listed reason sources convert; anything else throws and aborts
            // restoring the missing-item settings.
            switch(source) {
                case MaxDiffMissingItemReasonSourceBinaryFormatter.MissingAtRandom:
                    return MaxDiffMissingItemReasonSource.MissingAtRandom;
                case MaxDiffMissingItemReasonSourceBinaryFormatter.MissingInferior:
                    return MaxDiffMissingItemReasonSource.MissingInferior;
                case MaxDiffMissingItemReasonSourceBinaryFormatter.MissingUnavailable:
                    return MaxDiffMissingItemReasonSource.MissingUnavailable;
                case MaxDiffMissingItemReasonSourceBinaryFormatter.CustomOrFromVariable:
                    return MaxDiffMissingItemReasonSource.CustomOrFromVariable;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts the data model version of the MaxDiffMissingItemReasonSource enum into its serialized version.
        /// </summary>
        /// <param name="source">The data model value.</param>
        /// <returns>The data model value converted into a serialized format.</returns>
        public static MaxDiffMissingItemReasonSourceBinaryFormatter ToMaxDiffMissingItemReasonSourceBinaryFormatter(this MaxDiffMissingItemReasonSource source) {
            // This must list the same members as ToMaxDiffMissingItemReasonSource so that every
            // value survives a save and load round trip.
            switch(source) {
                case MaxDiffMissingItemReasonSource.MissingAtRandom:
                    return MaxDiffMissingItemReasonSourceBinaryFormatter.MissingAtRandom;
                case MaxDiffMissingItemReasonSource.MissingInferior:
                    return MaxDiffMissingItemReasonSourceBinaryFormatter.MissingInferior;
                case MaxDiffMissingItemReasonSource.MissingUnavailable:
                    return MaxDiffMissingItemReasonSourceBinaryFormatter.MissingUnavailable;
                case MaxDiffMissingItemReasonSource.CustomOrFromVariable:
                    return MaxDiffMissingItemReasonSourceBinaryFormatter.CustomOrFromVariable;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Converts a serialized MaxDiffMissingItemSettings into an instance of the data model version of the class.
        /// </summary>
        /// <param name="bfSettings">The serialized settings to convert.</param>
        /// <returns>The serialized object converted into one of the data model.</returns>
        public static MaxDiffMissingItemSettings ToMaxDiffMissingItemSettings(this MaxDiffMissingItemSettingsBinaryFormatter bfSettings) {
            // The global reason goes through the enum translation, so an unknown stored value
            // throws before any per-item reasons are copied.
            var result = new MaxDiffMissingItemSettings {
                GlobalMissingReason = bfSettings.GlobalMissingReason.ToMaxDiffMissingItemReasonSource(),
                UnavailableUtility = bfSettings.UnavailableUtility
            };

            foreach(var setting in bfSettings.PerItemReasons) {
                // Keys are assigned by indexer rather than added, so a key already present in the
                // new result's PerItemReasons is overwritten instead of throwing.
                result.PerItemReasons[setting.Key] = (setting.Value.Item1.ToMaxDiffMissingItemReasonSource(), setting.Value.Item2);
            }

            // PerItemReasons on the result holds exactly the stored entries; nothing is merged
            // from elsewhere.
            return result;
        }

        /// <summary>
        /// Converts an instance of the MaxDiffMissingItemSettings data model class into the corresponding binary formatter class for serialization.
        /// </summary>
        /// <param name="settings">The settings model to serialized.</param>
        /// <returns>The given model converted into its serialized version.</returns>
        public static MaxDiffMissingItemSettingsBinaryFormatter ToMaxDiffMissingItemSettingsBinaryFormatter(this MaxDiffMissingItemSettings settings) {
            // The stored form is filled by property assignment after construction, so
            // PerItemReasons must already exist when the object is created for the indexer writes
            // below to work.
            var result = new MaxDiffMissingItemSettingsBinaryFormatter();

            result.GlobalMissingReason = settings.GlobalMissingReason.ToMaxDiffMissingItemReasonSourceBinaryFormatter();
            result.UnavailableUtility = settings.UnavailableUtility;

            foreach(var setting in settings.PerItemReasons) {
                // Each entry maps its reason source through the enum translation and copies the
                // second tuple value as is, so an unmapped reason source throws here and stops the
                // whole save.
                result.PerItemReasons[setting.Key] = (setting.Value.Item1.ToMaxDiffMissingItemReasonSourceBinaryFormatter(), setting.Value.Item2);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Converts a provided serialized TupleArray into an instance of the C# version of the class.
        /// </summary>
        /// <param name="bfArray">The serialized array to convert.</param>
        /// <returns>A new CTupleArray based on the given serialized array.</returns>
        public static CTupleArray ToTupleArray(this TupleArrayBinaryFormatter bfArray) {
            var result = new CTupleArray();

            // Tuples are added in stored order, so constraint order is kept across a save and
            // load.
            foreach(var tuple in bfArray.Tuples) {
                result.Add(tuple.ToTuple());
            }

            return result;
        }

        /// <summary>
        /// Converts the given TupleArray into its serialized version.
        /// </summary>
        /// <param name="array">The TupleArray to serialize.</param>
        /// <returns>The given TupleArray converted into its serialized version.</returns>
        public static TupleArrayBinaryFormatter ToTupleArrayBinaryFormatter(this CTupleArray array) {
            // The stored tuple list follows the enumeration order of the array, which ToTupleArray
            // restores in the same order.
            return new TupleArrayBinaryFormatter {
                Tuples = array.Select(tuple => tuple.ToTupleBinaryFormatter()).ToList()
            };
        }

        /// <summary>
        /// Converts a provided serialized Tuple into an instance of the C# version of the class.
        /// </summary>
        /// <param name="bfTuple">The serialized Tuple to convert.</param>
        /// <returns>A new CTuple based on the provided serialized Tuple.</returns>
        public static CTuple ToTuple(this TupleBinaryFormatter bfTuple) {
            var result = new CTuple();

            // Initialize runs before the indexed writes so that indices 0 to Count - 1 can be
            // assigned. The loop trusts Count, so an Indices array shorter than Count throws here.
            result.Initialize(bfTuple.Count);

            for(var i = 0; i < bfTuple.Count; i++) {
                result[i] = bfTuple.Indices[i];
            }

            return result;
        }

        /// <summary>
        /// Converts the given tuple into its serialized version.
        /// </summary>
        /// <param name="tuple">The Tuple to serialize.</param>
        /// <returns>The given Tuple converted into its serialized version.</returns>
        public static TupleBinaryFormatter ToTupleBinaryFormatter(this CTuple tuple) {
            var result = new TupleBinaryFormatter {
                Count = tuple.Count,
                Indices = new int[tuple.Count]
            };

            // Count and Indices are both taken from tuple.Count, so the stored array length always
            // equals the stored Count, which ToTuple relies on when reading.
            for(var i = 0; i < tuple.Count; i++) {
                result.Indices[i] = tuple[i];
            }

            return result;
        }
    }
}
