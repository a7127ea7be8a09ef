/*
 * Converts the ACBC analysis settings read from a saved project into new analysis objects.
 * ToAnalysisModel is the entry point: it passes each nested saved block to its own converter, and
 * those converters call small enum mappers and list builders for their fields. The methods are
 * static and share no state, so they can be called in any order. Most enum mappers throw
 * NotImplementedException for a value they do not handle, and any such throw ends the conversion
 * of the whole model. The one exception is the output-option mapper in the CBC extensions, which
 * returns null instead.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions {
    using BRASATEC.LighthouseStudio.BinaryFormatter;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.BinaryFormats;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    
    /// <summary>
    /// Extension methods that turn the saved ACBC settings into the current analysis model and its
    /// parts. Each call builds new objects from the saved values.
    /// </summary>
    internal static class AcbcBinaryFormatExtensions {
        
        /// <summary>
        /// Builds the ACBC model bound to the given project. Every nested settings block is
        /// converted through its own extension, so a null block in the saved settings throws here.
        /// </summary>
        public static AcbcExerciseAnalysisModel ToAnalysisModel(this AcbcAnalysisSettingsBinaryFormatter bfSettings, ILighthouseProject lighthouseProject) {
            // The object initializer runs the five nested converters in the order listed, after
            // the constructor has bound the project. The saved exercise id is stored in its string
            // form. The flags and the file, filter and variable values are assigned as read from
            // the saved settings.
            return new AcbcExerciseAnalysisModel(lighthouseProject) {
                        CountsSettings = bfSettings.AcbcCountsReportSettings.ToAcbcCountsSettings(),
                        HbSettings = bfSettings.AcbcHbSettings.ToAcbcHbSettings(),
                        MonotoneRegressionSettings = bfSettings.AcbcMonoRegSettings.ToAcbcMonotoneRegressionSettings(),
                        NoneThresholdSettings = bfSettings.AcbcNoneThresholdSettings.ToAcbcNoneThresholdSettings(),
                        AnalysisAttributeListManager = bfSettings.AttListAnaManager.ToAcbcAnalysisAttributeListManager(),
                        AttributesExcludedFromByo = bfSettings.ByoExcludedAtts,
                        ExerciseId = bfSettings.ExerciseId.ToString(),
                        IncludeByo = bfSettings.IncludeByo,
                        IncludeScreener = bfSettings.IncludeScreener,
                        IncludeTournament = bfSettings.IncludeTournament,
                        InteractionSearchConfidenceInterval = bfSettings.ConfidenceInterval,
                        InteractionSearchHbuFile = bfSettings.HbuFile,
                        RespondentFilters = bfSettings.RespFilter,
                        RespondentNumberingMethod = bfSettings.RespNumbering.ToRespondentNumberingMethod(),
                        RespondentNumberingVariable = bfSettings.RespNumVar,
                        SummedPriceRescale = bfSettings.SummedPriceRescale
                    };
        }
        
        /// <summary>
        /// Six missing-code fields go through ToAcbcCountsMissingCode, so one unmapped saved code
        /// stops the whole counts conversion, and with it ToAnalysisModel.
        /// </summary>
        public static AcbcCountsSettings ToAcbcCountsSettings(this AcbcCountsReportSettingsBinaryFormatter bfSettings) {
            // The four include flags are copied directly, and each of the three sections (BYO,
            // must-have/unacceptable, tournament) gets a partial-level code and an
            // entire-attribute code.
            return new AcbcCountsSettings() {
                        IncludeByo = bfSettings.IncludeByo,
                        IncludeMustHaveAndUnacceptables = bfSettings.IncludeMhUnacc,
                        IncludeScreeners = bfSettings.IncludeScreeners,
                        IncludeTournament = bfSettings.IncludeTournament,
                        ByoPartiallyMissingLevels = bfSettings.ByoPartiallyMissingLevs.ToAcbcCountsMissingCode(),
                        ByoEntirelyMissingAttributes = bfSettings.ByoEntirelyMissingAtts.ToAcbcCountsMissingCode(),
                        MustHaveAndUnacceptablesPartiallyMissingLevels = bfSettings.MhUnaccPartiallyMissingLevs.ToAcbcCountsMissingCode(),
                        MustHaveAndUnacceptablesEntirelyMissingAttributes = bfSettings.MhUnaccEntirelyMissingAtts.ToAcbcCountsMissingCode(),
                        TournamentPartiallyMissingLevels = bfSettings.TournamentPartiallyMissingLevs.ToAcbcCountsMissingCode(),
                        TournamentEntirelyMissingAttributes = bfSettings.TournamentEntirelyMissingAtts.ToAcbcCountsMissingCode()
                    };
        }
        
        /// <summary>
        /// Maps the saved missing-code value one to one. An enum value with no case throws
        /// NotImplementedException rather than picking a default.
        /// </summary>
        public static AcbcCountsMissingCode ToAcbcCountsMissingCode(this EAcbcReportMissingCodeBinaryFormatter.Enum bfCode) {
            // Each of the four saved codes maps to the model value with the matching name. For
            // example, saved MISSING becomes AcbcCountsMissingCode.Missing.
            switch (bfCode) {
                case EAcbcReportMissingCodeBinaryFormatter.Enum.ZERO:
                    return AcbcCountsMissingCode.Zero;
                case EAcbcReportMissingCodeBinaryFormatter.Enum.MISSING:
                    return AcbcCountsMissingCode.Missing;
                case EAcbcReportMissingCodeBinaryFormatter.Enum.UNACCEPTABLE:
                    return AcbcCountsMissingCode.Unacceptable;
                case EAcbcReportMissingCodeBinaryFormatter.Enum.ACCEPTABLE:
                    return AcbcCountsMissingCode.Acceptable;
                // Reached by any value outside the four cases. No undefined value is accepted
                // here, unlike ToGraphData and ToAcbcOmittedLevelOption.
                default:
                    throw new System.NotImplementedException();
            }
        }
        
        /// <summary>
        /// Order matters. PopulationModelSettings is replaced by the converted covariates first,
        /// and only then are the prior degrees of freedom, variance and covariance matrix written
        /// onto it. Setting them earlier would lose them when the object is swapped.
        /// </summary>
        public static AcbcHbSettings ToAcbcHbSettings(this AcbcHbSettingsBinaryFormatter bfSettings) {
            // The new settings object supplies the holders whose Value is overwritten below. Any
            // property this method does not touch keeps the default that the constructor gave it.
            AcbcHbSettings settings = new AcbcHbSettings();
            // GraphOption is replaced as a whole, not set through Value. A saved UNDEFINED becomes
            // population averages through ToGraphData.
            settings.GraphOption = bfSettings.GraphOption.ToGraphData();
            // The iteration counts, seed and skip factors are written into the existing holder
            // objects of the new settings, so those holders stay in place.
            settings.BurnInIterations.Value = bfSettings.NumBurnInIters;
            settings.SavedDraws.Value = bfSettings.NumDraws;
            settings.OttersMethod.Value = bfSettings.OttersMethod;
            settings.RandomSeed.Value = bfSettings.RandomStartingSeed;
            settings.SaveDraws.Value = bfSettings.SaveRandomDraws;
            settings.SkipDraws.Value = bfSettings.SkipFactorDraws;
            settings.SkipGraph.Value = bfSettings.SkipGraph;
            settings.SkipLog.Value = bfSettings.SkipFactorLogFile;
            settings.PopulationModelSettings = bfSettings.CovariatesSettings.ToCovariatesSettings();
            settings.PopulationModelSettings.PriorDegreesOfFreedom.Value = bfSettings.PriorDegreesOfFreedom;
            settings.PopulationModelSettings.PriorVariance.Value = bfSettings.PriorVariance;
            settings.PopulationModelSettings.PriorCovarianceMatrixInfo = bfSettings.PriorCovarianceMatrixInfo.ToPriorCovarianceMatrixInfo();
            // Enabled is set after the matrix info is replaced, because the converted object would
            // otherwise carry its own Enabled value instead of the saved flag.
            settings.PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = bfSettings.UseCustomPriorCovarianceMatrix;
            // Only keys the current model offers are set. A saved file name with no matching key
            // is dropped, and an offered key missing from the saved list is set to false.
            foreach (string key in settings.AvailableOutputOptions.Keys) {
                // The saved misc-file options are mapped to keys through ToOutputOptionKey, which
                // gives null for options with no HB or latent class key. For example, if the saved
                // list holds HB_ALPHAS and HB_LOG, then the keys "ALP" and "LOG" are true if
                // offered, and every other offered key is false. The projection is rebuilt for
                // each offered key.
                settings.SelectedOutputOptions[key] = bfSettings.FileWriteMiscOptions.Select(o => o.ToOutputOptionKey()).Contains(key);
            }
            // The caller receives a fully populated object. Nothing here is shared with the saved
            // formatter beyond the values read from it.
            return settings;
        }
        
        /// <summary>
        /// Two enum conversions happen here. An unknown fit criterion throws, while an UNDEFINED
        /// missing-levels value quietly becomes NoLevelsOmitted.
        /// </summary>
        public static AcbcMonotoneRegressionSettings ToAcbcMonotoneRegressionSettings(this AcbcMonoRegSettingsBinaryFormatter bfSettings) {
            return new AcbcMonotoneRegressionSettings() {
                        FitModel = bfSettings.FitCriterion.ToAcbcMonotoneRegressionFitModel(),
                        InferiorExtrapolationPct = bfSettings.InferiorExtrapolationPct,
                        MissingLevels = bfSettings.MissingLevels.ToAcbcOmittedLevelOption(),
                        UnavailablePartWorthValue = bfSettings.UnavailPartWorthValue
                    };
        }
        
        /// <summary>
        /// Unknown values throw.
        /// </summary>
        public static AcbcMonotoneRegressionFitModel ToAcbcMonotoneRegressionFitModel(this EMonoRegFitCriterionBinaryFormatter.Enum bfCriterion) {
            // Only linear and quadratic theta are mapped. There is no fallback case, so every
            // other value goes to the default and throws.
            switch (bfCriterion) {
                case EMonoRegFitCriterionBinaryFormatter.Enum.LINEAR_THETA:
                    return AcbcMonotoneRegressionFitModel.LinearTheta;
                case EMonoRegFitCriterionBinaryFormatter.Enum.QUADRATIC_THETA:
                    return AcbcMonotoneRegressionFitModel.QuadraticTheta;
                default:
                    throw new System.NotImplementedException();
            }
        }
        
        /// <summary>
        /// An undefined graph option is read as population averages.
        /// </summary>
        public static BRASATEC.Analysis.LegacyHb.GraphData ToGraphData(this EHbGraphOptionBinaryFormatter.Enum bfOption) {
            // UNDEFINED falls through to the POP_AVG case, so both give PopulationAverages.
            // POP_EXP_MOVING_AVG is the only value that yields the exponential moving averages.
            switch (bfOption) {
                case EHbGraphOptionBinaryFormatter.Enum.UNDEFINED:
                case EHbGraphOptionBinaryFormatter.Enum.POP_AVG:
                    return BRASATEC.Analysis.LegacyHb.GraphData.PopulationAverages;
                case EHbGraphOptionBinaryFormatter.Enum.POP_EXP_MOVING_AVG:
                    return BRASATEC.Analysis.LegacyHb.GraphData.PopulationExponentialMovingAverages;
                default:
                    throw new System.NotImplementedException();
            }
        }
        
        /// <summary>
        /// An undefined value is read as no levels omitted. Unknown values throw.
        /// </summary>
        public static BRASATEC.Data.Acbc.Abstractions.AcbcOmittedLevelOption ToAcbcOmittedLevelOption(this EMissingLevelsBinaryFormatter.Enum bfMissing) {
            // This mapper serves both the monotone regression settings and each constructed
            // attribute, so its rules apply in both places. The names do not match one to one:
            // INFERIOR gives WorstLevelsOmitted, UNAVAILABLE gives NotAvailableOmitted, and
            // MISSING gives LevelsOmitted.
            switch (bfMissing) {
                case EMissingLevelsBinaryFormatter.Enum.UNDEFINED:
                    return BRASATEC.Data.Acbc.Abstractions.AcbcOmittedLevelOption.NoLevelsOmitted;
                case EMissingLevelsBinaryFormatter.Enum.INFERIOR:
                    return BRASATEC.Data.Acbc.Abstractions.AcbcOmittedLevelOption.WorstLevelsOmitted;
                case EMissingLevelsBinaryFormatter.Enum.UNAVAILABLE:
                    return BRASATEC.Data.Acbc.Abstractions.AcbcOmittedLevelOption.NotAvailableOmitted;
                case EMissingLevelsBinaryFormatter.Enum.MISSING:
                    return BRASATEC.Data.Acbc.Abstractions.AcbcOmittedLevelOption.LevelsOmitted;
                default:
                    throw new System.NotImplementedException();
            }
        }
        
        /// <summary>
        /// A stored undefined coding throws rather than mapping to a coding method.
        /// </summary>
        public static BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod ToAttributeCodingMethod(this EUtilityCodingMethodBinaryFormatter.Enum bfCoding) {
            // Six saved codings map to six coding methods. Each attribute in the list is passed
            // through here, so one attribute with an unmapped coding makes the whole attribute
            // list fail.
            switch (bfCoding) {
                case EUtilityCodingMethodBinaryFormatter.Enum.EXCLUDED:
                    return BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded;
                case EUtilityCodingMethodBinaryFormatter.Enum.LINEAR:
                    return BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear;
                case EUtilityCodingMethodBinaryFormatter.Enum.LOG_LINEAR:
                    return BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear;
                case EUtilityCodingMethodBinaryFormatter.Enum.PART_WORTH:
                    return BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth;
                case EUtilityCodingMethodBinaryFormatter.Enum.PIECEWISE:
                    return BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise;
                case EUtilityCodingMethodBinaryFormatter.Enum.USER_SPECIFY:
                    return BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified;
                default:
                    throw new System.NotImplementedException();
            }
        }
        
        /// <summary>
        /// Only the threshold and the utility run name are carried over from the saved block.
        /// </summary>
        public static AcbcNoneThresholdSettings ToAcbcNoneThresholdSettings(this AcbcNoneThresholdSettingsBinaryFormatter bfSettings) {
            return new AcbcNoneThresholdSettings() {
                        Threshold = bfSettings.Threshold,
                        UtilityRunName = bfSettings.UtilityRunName
                    };
        }
        
        /// <summary>
        /// This unavailable part-worth value is read from the attribute list manager block. The one
        /// in ToAcbcMonotoneRegressionSettings comes from the monotone regression block, so the two
        /// are separate saved values and can differ.
        /// </summary>
        public static AcbcAnalysisAttributeListManager ToAcbcAnalysisAttributeListManager(this AnalysisAttributeListManagerBinaryFormatter bfManager) {
            // The attribute list and the interactions are rebuilt through the private and public
            // builders below. The two Use flags are copied as saved.
            return new AcbcAnalysisAttributeListManager() {
                        AttributeList = bfManager.AttListMemberAna.ToAcbcConstructedConjointAttributeList(),
                        Interactions = bfManager.Interactions.ToConjointEffects(),
                        UnavailablePartWorthValue = bfManager.UnavailPartWorthValue,
                        UseConstraints = bfManager.UseConstraints,
                        UseInteractions = bfManager.UseInteractions
                    };
        }
        
        /// <summary>
        /// Keeps the saved member order, so each converted attribute stays at the same position as
        /// in the saved array.
        /// </summary>
        public static AcbcConstructedConjointAttributeList ToAcbcConstructedConjointAttributeList(this AnalysisAttributeListMemberArrayBinaryFormatter bfArray) {
            // An empty saved Members collection yields an empty list rather than an error.
            AcbcConstructedConjointAttributeList attributeList = new AcbcConstructedConjointAttributeList();
            // Each member is converted by ToAcbcConstructedConjointAttribute before it is added,
            // so a throw partway through discards the list built so far.
            foreach (AnalysisAttributeListMemberBinaryFormatter member in bfArray.Members) {
                attributeList.Add(member.ToAcbcConstructedConjointAttribute());
            }
            return attributeList;
        }
        
        /// <summary>
        /// Three of the fields go through enum mappers (coding, missing levels and price
        /// constraint), so any of them can throw. LevelConstraints is assigned as read.
        /// </summary>
        public static AcbcConstructedConjointAttribute ToAcbcConstructedConjointAttribute(this AnalysisAttributeListMemberBinaryFormatter bfMember) {
            // AttributeListIndex keeps the saved index unchanged, independent of where the member
            // sits in the list.
            return new AcbcConstructedConjointAttribute() {
                        AttributeListIndex = bfMember.AttributeListIndex,
                        Coding = bfMember.Coding.ToAttributeCodingMethod(),
                        LevelConstraints = bfMember.LevelConstraints,
                        MissingLevels = bfMember.MissingLevels.ToAcbcOmittedLevelOption(),
                        PriceConstraint = bfMember.PriceConstraint.ToPriceConstraint(),
                        Values = bfMember.Values.ToDoubleList()
                    };
        }
        
        /// <summary>
        /// Unknown values throw.
        /// </summary>
        public static AcbcPriceConstraint ToPriceConstraint(this EPriceConstraintBinaryFormatter.Enum bfConstraint) {
            // The three saved price constraints map by name: NONE to None, POSITIVE to Positive
            // and NEGATIVE to Negative.
            switch (bfConstraint) {
                case EPriceConstraintBinaryFormatter.Enum.NONE:
                    return AcbcPriceConstraint.None;
                case EPriceConstraintBinaryFormatter.Enum.POSITIVE:
                    return AcbcPriceConstraint.Positive;
                case EPriceConstraintBinaryFormatter.Enum.NEGATIVE:
                    return AcbcPriceConstraint.Negative;
                // Any other stored constraint value reaches this default and throws.
                default:
                    throw new System.NotImplementedException();
            }
        }
        
        /// <summary>
        /// Copies the saved values into a new list, so later edits to the list do not touch the
        /// saved array.
        /// </summary>
        private static System.Collections.Generic.List<double> ToDoubleList(this DoubleArrayBinaryFormatter bfArray) {
            // Values are appended in saved order. For example, a saved array of 1.5, 2.0 gives a
            // list of 1.5, 2.0, and an empty array gives an empty list.
            System.Collections.Generic.List<double> values = new System.Collections.Generic.List<double>();
            foreach (double value in bfArray.Values) {
                values.Add(value);
            }
            return values;
        }
        
        /// <summary>
        /// Re-adds each saved pair in order through AddEffect.
        /// </summary>
        private static ConjointEffects ToConjointEffects(this EffectsBinaryFormatter bfEffects) {
            // Each stored pair is passed as Att1 then Att2, in the same order as saved. An empty
            // effects array leaves the new ConjointEffects with no effects added.
            ConjointEffects effects = new ConjointEffects();
            foreach (EffectsBinaryFormatter.SEffect effect in bfEffects.Effects) {
                effects.AddEffect(effect.Att1, effect.Att2);
            }
            return effects;
        }
    }
}
