/*
 * Translates ACBC analysis settings and analysis attribute lists between the in-app model types
 * and the types persisted through the binary formatter, mostly as pairs of methods that go one way
 * each. A settings object is rebuilt field by field: plain values are assigned directly, while
 * nested objects, option lists and enums are passed to other extension methods of this partial
 * class, so one call walks the whole object graph. The enum translators map members one to one by
 * name and throw NotImplementedException for any value they do not list. As a result, an unknown
 * or out-of-range value stops the whole translation instead of being carried over.
 */
using System;
using System.Linq;

using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

namespace LighthouseStudio.Core.UtilityClasses
{
    public static partial class BinaryFormatterModelTranslationExtensions
    {
        /// <summary>
        /// Each wrapped setting is unwrapped with .Value, so the persisted form holds plain values
        /// rather than the wrappers. Each of the three file-write option lists is projected with
        /// Select and materialised with ToList, giving the result its own new lists. The graph
        /// option, prior covariance info and covariate settings are each translated by their own
        /// extension method.
        /// </summary>
        public static AcbcHbSettingsBinaryFormatter ToAcbcHbSettingsBinaryFormatter(this CAcbcHbSettings settings) =>
            new AcbcHbSettingsBinaryFormatter
            {
                GraphOption = settings.GraphOption.ToHbGraphOptionBinaryFormatter(),
                NumBurnInIters = settings.NumBurnInIters.Value,
                NumDraws = settings.NumDraws.Value,
                OttersMethod = settings.OttersMethod.Value,
                PriorDegreesOfFreedom = settings.PriorDegreesOfFreedom.Value,
                PriorVariance = settings.PriorVariance.Value,
                RandomStartingSeed = settings.RandomStartingSeed.Value,
                SaveRandomDraws = settings.SaveRandomDraws.Value,
                SkipFactorDraws = settings.SkipFactorDraws.Value,
                SkipGraph = settings.SkipGraph.Value,
                SkipFactorLogFile = settings.SkipFactorLogFile.Value,
                UseCustomPriorCovarianceMatrix = settings.UseCustomPriorCovarianceMatrix.Value,
                PriorCovarianceMatrixInfo = settings.PriorCovarianceMatrixInfo.ToPriorCovarianceMatrixInfoBinaryFormatter(),
                CovariatesSettings = settings.CovariatesSettings.ToCovariatesSettingsBinaryFormatter(),
                FileWriteReportOptions = settings.FileWriteReportOptions.Select(r => r.ToReportOptionsBinaryFormatter()).ToList(),
                FileWriteUtilityOptions = settings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptionsBinaryFormatter()).ToList(),
                FileWriteMiscOptions = settings.FileWriteMiscOptions.Select(m => m.ToMiscOptionsBinaryFormatter()).ToList()
            };

        /// <summary>
        /// Maps a persisted graph option to the model enum of the same name. Any value outside the
        /// three listed members throws, including an integer cast to the enum type. Keep this
        /// switch in step with ToHbGraphOptionBinaryFormatter whenever a member is added, or data
        /// saved with the new member will fail to load.
        /// </summary>
        public static EHbGraphOption.Enum ToHbGraphOption(this EHbGraphOptionBinaryFormatter.Enum bfOption) =>
            bfOption switch
            {
                EHbGraphOptionBinaryFormatter.Enum.UNDEFINED => EHbGraphOption.Enum.UNDEFINED,
                EHbGraphOptionBinaryFormatter.Enum.POP_AVG => EHbGraphOption.Enum.POP_AVG,
                EHbGraphOptionBinaryFormatter.Enum.POP_EXP_MOVING_AVG => EHbGraphOption.Enum.POP_EXP_MOVING_AVG,
                _ => throw new NotImplementedException()
            };

        /// <summary>
        /// This is the inverse of ToHbGraphOption. A model value that is not listed throws here, at
        /// save time, instead of being written.
        /// </summary>
        public static EHbGraphOptionBinaryFormatter.Enum ToHbGraphOptionBinaryFormatter(this EHbGraphOption.Enum option) =>
            option switch
            {
                EHbGraphOption.Enum.UNDEFINED => EHbGraphOptionBinaryFormatter.Enum.UNDEFINED,
                EHbGraphOption.Enum.POP_AVG => EHbGraphOptionBinaryFormatter.Enum.POP_AVG,
                EHbGraphOption.Enum.POP_EXP_MOVING_AVG => EHbGraphOptionBinaryFormatter.Enum.POP_EXP_MOVING_AVG,
                _ => throw new NotImplementedException()
            };

        /// <summary>
        /// Builds model MonoReg settings from their persisted form. FitCriterion and MissingLevels
        /// go through the enum translators below, so an unlisted value aborts the load. Each option
        /// list is built by passing the projected sequence to the target-typed collection
        /// constructor. InferiorExtrapolationPct and UnavailPartWorthValue are copied unchanged.
        /// </summary>
        public static CAcbcMonoRegSettings ToAcbcMonoRegSettings(this AcbcMonoRegSettingsBinaryFormatter bfSettings) =>
            new CAcbcMonoRegSettings
            {
                FitCriterion = bfSettings.FitCriterion.ToMonoRegCriterion(),
                InferiorExtrapolationPct = bfSettings.InferiorExtrapolationPct,
                MissingLevels = bfSettings.MissingLevels.ToMissingLevels(),
                UnavailPartWorthValue = bfSettings.UnavailPartWorthValue,
                FileWriteReportOptions = new(bfSettings.FileWriteReportOptions.Select(r => r.ToReportOptions())),
                FileWriteUtilityOptions = new(bfSettings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptions())),
                FileWriteMiscOptions = new (bfSettings.FileWriteMiscOptions.Select(m => m.ToMiscOptions()))
            };

        /// <summary>
        /// This is the reverse of ToAcbcMonoRegSettings. The two numeric fields are copied as they
        /// are, and each option list becomes a new List of translated entries, in the same order as
        /// the source.
        /// </summary>
        public static AcbcMonoRegSettingsBinaryFormatter ToAcbcMonoRegSettingsBinaryFormatter(this CAcbcMonoRegSettings settings) =>
            new AcbcMonoRegSettingsBinaryFormatter
            {
                FitCriterion = settings.FitCriterion.ToMonoRegCriterionBinaryFormatter(),
                InferiorExtrapolationPct = settings.InferiorExtrapolationPct,
                MissingLevels = settings.MissingLevels.ToMissingLevelsBinaryFormatter(),
                UnavailPartWorthValue = settings.UnavailPartWorthValue,
                FileWriteReportOptions = settings.FileWriteReportOptions.Select(r => r.ToReportOptionsBinaryFormatter()).ToList(),
                FileWriteUtilityOptions = settings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptionsBinaryFormatter()).ToList(),
                FileWriteMiscOptions = settings.FileWriteMiscOptions.Select(m => m.ToMiscOptionsBinaryFormatter()).ToList()
            };

        /// <summary>
        /// Maps the persisted fit criterion to the model criterion with the same name. UNDEFINED is
        /// passed through here, not rejected; only values that are not listed throw.
        /// </summary>
        public static EMonoRegFitCriterion.Enum ToMonoRegCriterion(this EMonoRegFitCriterionBinaryFormatter.Enum bfCriterion) =>
            bfCriterion switch
            {
                EMonoRegFitCriterionBinaryFormatter.Enum.UNDEFINED => EMonoRegFitCriterion.Enum.UNDEFINED,
                EMonoRegFitCriterionBinaryFormatter.Enum.LINEAR_THETA => EMonoRegFitCriterion.Enum.LINEAR_THETA,
                EMonoRegFitCriterionBinaryFormatter.Enum.QUADRATIC_THETA => EMonoRegFitCriterion.Enum.QUADRATIC_THETA,
                _ => throw new NotImplementedException()
            };

        /// <summary>
        /// This is the inverse of ToMonoRegCriterion, with the same three members. Both methods
        /// must list the same members for a value to survive a save and reload.
        /// </summary>
        public static EMonoRegFitCriterionBinaryFormatter.Enum ToMonoRegCriterionBinaryFormatter(this EMonoRegFitCriterion.Enum criterion) =>
            criterion switch
            {
                EMonoRegFitCriterion.Enum.UNDEFINED => EMonoRegFitCriterionBinaryFormatter.Enum.UNDEFINED,
                EMonoRegFitCriterion.Enum.LINEAR_THETA => EMonoRegFitCriterionBinaryFormatter.Enum.LINEAR_THETA,
                EMonoRegFitCriterion.Enum.QUADRATIC_THETA => EMonoRegFitCriterionBinaryFormatter.Enum.QUADRATIC_THETA,
                _ => throw new NotImplementedException()
            };

        /// <summary>
        /// Maps the four persisted missing-level members by name. Both the MonoReg settings and
        /// each attribute-list member use this method, so a new member has to be added here and in
        /// ToMissingLevelsBinaryFormatter.
        /// </summary>
        public static EMissingLevels.Enum ToMissingLevels(this EMissingLevelsBinaryFormatter.Enum bfMissing) =>
            bfMissing switch
            {
                EMissingLevelsBinaryFormatter.Enum.UNDEFINED => EMissingLevels.Enum.UNDEFINED,
                EMissingLevelsBinaryFormatter.Enum.INFERIOR => EMissingLevels.Enum.INFERIOR,
                EMissingLevelsBinaryFormatter.Enum.UNAVAILABLE => EMissingLevels.Enum.UNAVAILABLE,
                EMissingLevelsBinaryFormatter.Enum.MISSING => EMissingLevels.Enum.MISSING,
                _ => throw new NotImplementedException()
            };

        /// <summary>
        /// This is the inverse of ToMissingLevels. Any unlisted value throws while saving.
        /// </summary>
        public static EMissingLevelsBinaryFormatter.Enum ToMissingLevelsBinaryFormatter(this EMissingLevels.Enum missing) =>
            missing switch
            {
                EMissingLevels.Enum.UNDEFINED => EMissingLevelsBinaryFormatter.Enum.UNDEFINED,
                EMissingLevels.Enum.INFERIOR => EMissingLevelsBinaryFormatter.Enum.INFERIOR,
                EMissingLevels.Enum.UNAVAILABLE => EMissingLevelsBinaryFormatter.Enum.UNAVAILABLE,
                EMissingLevels.Enum.MISSING => EMissingLevelsBinaryFormatter.Enum.MISSING,
                _ => throw new NotImplementedException()
            };

        /// <summary>
        /// Builds model None-threshold settings. Threshold and UtilityRunName are copied directly.
        /// Only the three option lists are translated, each through its own per-item extension
        /// method.
        /// </summary>
        public static CAcbcNoneThresholdSettings ToAcbcNoneThresholdSettings(this AcbcNoneThresholdSettingsBinaryFormatter bfSettings) =>
            new CAcbcNoneThresholdSettings
            {
                Threshold = bfSettings.Threshold,
                UtilityRunName = bfSettings.UtilityRunName,
                FileWriteReportOptions = new(bfSettings.FileWriteReportOptions.Select(r => r.ToReportOptions())),
                FileWriteUtilityOptions = new(bfSettings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptions())),
                FileWriteMiscOptions = new(bfSettings.FileWriteMiscOptions.Select(m => m.ToMiscOptions()))
            };

        /// <summary>
        /// This is the reverse of ToAcbcNoneThresholdSettings. Each option list becomes a new List,
        /// so the persisted object shares no list with the model.
        /// </summary>
        public static AcbcNoneThresholdSettingsBinaryFormatter ToAcbcNoneThresholdSettingsBinaryFormatter(this CAcbcNoneThresholdSettings settings) =>
            new AcbcNoneThresholdSettingsBinaryFormatter
            {
                Threshold = settings.Threshold,
                UtilityRunName = settings.UtilityRunName,
                FileWriteReportOptions = settings.FileWriteReportOptions.Select(r => r.ToReportOptionsBinaryFormatter()).ToList(),
                FileWriteUtilityOptions = settings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptionsBinaryFormatter()).ToList(),
                FileWriteMiscOptions = settings.FileWriteMiscOptions.Select(m => m.ToMiscOptionsBinaryFormatter()).ToList()
            };

        /// <summary>
        /// Builds the analysis attribute-list manager. The member array and the interactions are
        /// delegated to their own translators. UnavailPartWorthValue and the constraint and
        /// interaction flags are copied as plain values.
        /// </summary>
        public static CAttListAnaManager ToAttListAnaManager(this AnalysisAttributeListManagerBinaryFormatter bfManager) =>
            new CAttListAnaManager
            {
                AttListMemberAna = bfManager.AttListMemberAna.ToAttListMemberAnaArray(),
                Interactions = bfManager.Interactions.ToEffects(),
                UnavailPartWorthValue = bfManager.UnavailPartWorthValue,
                UseConstraints = bfManager.UseConstraints,
                UseInteractions = bfManager.UseInteractions
            };

        /// <summary>
        /// This is the reverse of ToAttListAnaManager, with the same split between translated parts
        /// and copied values.
        /// </summary>
        public static AnalysisAttributeListManagerBinaryFormatter ToAnalysisAttributeListManagerBinaryFormatter(this CAttListAnaManager manager) =>
            new AnalysisAttributeListManagerBinaryFormatter
            {
                AttListMemberAna = manager.AttListMemberAna.ToAnalysisAttributeListMemberArrayBinaryFormatter(),
                Interactions = manager.Interactions.ToEffectsBinaryFormatter(),
                UnavailPartWorthValue = manager.UnavailPartWorthValue,
                UseConstraints = manager.UseConstraints,
                UseInteractions = manager.UseInteractions
            };

        /// <summary>
        /// Adds the translated members one at a time in the persisted order, so position in the
        /// array matches position in Members. An empty Members list yields an empty array. A null
        /// Members throws a NullReferenceException when the foreach starts.
        /// </summary>
        public static CAttListMemberAnaArray ToAttListMemberAnaArray(this AnalysisAttributeListMemberArrayBinaryFormatter bfArray)
        {
            CAttListMemberAnaArray members = new();

            foreach(AnalysisAttributeListMemberBinaryFormatter member in bfArray.Members)
            {
                // Each member is translated on its own. An unlisted coding, missing-level or
                // price-constraint value in any one member aborts the whole array.
                members.Add(member.ToAttListMemberAna());
            }

            return members;
        }

        /// <summary>
        /// This is the reverse of ToAttListMemberAna applied over the array, with Select and ToList
        /// keeping the same order as the source.
        /// </summary>
        public static AnalysisAttributeListMemberArrayBinaryFormatter ToAnalysisAttributeListMemberArrayBinaryFormatter(this CAttListMemberAnaArray array) =>
            new AnalysisAttributeListMemberArrayBinaryFormatter
            {
                Members = array.Select(attListMember => attListMember.ToAnalysisAttributeListMemberBinaryFormatter()).ToList()
            };

        /// <summary>
        /// Rebuilds one attribute-list member. AttributeListIndex and LevelConstraints are assigned
        /// as they are. Coding is passed through ToUtilityCodingMethod, which throws on a saved
        /// UNDEFINED. MissingLevels, PriceConstraint and Values each go through their own
        /// translator.
        /// </summary>
        public static CAttListMemberAna ToAttListMemberAna(this AnalysisAttributeListMemberBinaryFormatter bfMember) =>
            new CAttListMemberAna
            {
                AttributeListIndex = bfMember.AttributeListIndex,
                Coding = bfMember.Coding.ToUtilityCodingMethod(),
                LevelConstraints = bfMember.LevelConstraints,
                MissingLevels = bfMember.MissingLevels.ToMissingLevels(),
                PriceConstraint = bfMember.PriceConstraint.ToPriceConstraint(),
                Values = bfMember.Values.ToDoubleArray()
            };

        public static AnalysisAttributeListMemberBinaryFormatter ToAnalysisAttributeListMemberBinaryFormatter(this CAttListMemberAna member) =>
            new AnalysisAttributeListMemberBinaryFormatter
            {
                AttributeListIndex = member.AttributeListIndex,
                Coding = member.Coding.ToUtilityCodingMethodBinaryFormatter(),
                LevelConstraints = member.LevelConstraints,
                MissingLevels = member.MissingLevels.ToMissingLevelsBinaryFormatter(),
                PriceConstraint = member.PriceConstraint.ToPriceConstraintBinaryFormatter(),
                Values = member.Values.ToDoubleArrayBinaryFormatter()
            };

        /// <summary>
        /// Translates a saved coding value to the in-app coding method of the same name. A saved
        /// UNDEFINED throws here rather than loading as some coding.
        /// </summary>
        public static AttributeCodingMethod ToUtilityCodingMethod(this EUtilityCodingMethodBinaryFormatter.Enum bfCoding) =>
            bfCoding switch
            {
                EUtilityCodingMethodBinaryFormatter.Enum.UNDEFINED => throw new NotImplementedException(),
                EUtilityCodingMethodBinaryFormatter.Enum.EXCLUDED => AttributeCodingMethod.Excluded,
                EUtilityCodingMethodBinaryFormatter.Enum.LINEAR => AttributeCodingMethod.Linear,
                EUtilityCodingMethodBinaryFormatter.Enum.LOG_LINEAR => AttributeCodingMethod.LogLinear,
                EUtilityCodingMethodBinaryFormatter.Enum.PART_WORTH => AttributeCodingMethod.PartWorth,
                EUtilityCodingMethodBinaryFormatter.Enum.PIECEWISE => AttributeCodingMethod.Piecewise,
                EUtilityCodingMethodBinaryFormatter.Enum.USER_SPECIFY => AttributeCodingMethod.UserSpecified,
                _ => throw new NotImplementedException()
            };
    }
}
