/*
 * Converts ACA HB and ACBC analysis settings between their in-memory model classes and the
 * BinaryFormatter-shaped classes, in one or both directions. Each conversion builds a new target
 * object with an object initializer. It copies scalar values directly and hands nested settings
 * and enums to sibling To... extension methods. On the formatter side, collections become new
 * Lists; on the model side, they become new ObservableCollections. Enum values are mapped member
 * by member through explicit switches that throw NotImplementedException on anything unmapped, so
 * a new enum member has to be added to both switch directions.
 */
namespace LighthouseStudio.Core.UtilityClasses
{
    using System;
    using System.Linq;

    using BRASATEC.Desktop.Licensing.Abstractions;
    using BRASATEC.LighthouseStudio.BinaryFormatter;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Data;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Models;
    using BRASATEC.ZaldeVia.Modules;

    public static partial class BinaryFormatterModelTranslationExtensions
    {
        /// <summary>
        /// Builds the serializable form of ACA HB settings. FitModel goes through
        /// ToFitModelBinaryFormatter, so an unmapped fit value throws here instead of being stored.
        /// Each of the three option collections is projected into a freshly built List. A null
        /// collection makes Select throw ArgumentNullException.
        /// </summary>
        public static AcaHbSettingsBinaryFormatter ToAcaHbSettingsBinaryFormatter(this CAcaHbSettings settings)
        {
            return new AcaHbSettingsBinaryFormatter()
            {
                UnconstrainedAtts = settings.UnconstrainedAtts,
                FitModel = settings.FitModel.ToFitModelBinaryFormatter(),
                NumBurnInIters = settings.NumBurnInIters,
                NumDraws = settings.NumDraws,
                RandomStartingSeed = settings.RandomStartingSeed,
                FileWriteReportOptions = settings.FileWriteReportOptions.Select(r => r.ToReportOptionsBinaryFormatter()).ToList(),
                FileWriteUtilityOptions = settings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptionsBinaryFormatter()).ToList(),
                FileWriteMiscOptions = settings.FileWriteMiscOptions.Select(m => m.ToMiscOptionsBinaryFormatter()).ToList()
            };
        }

        /// <summary>
        /// Maps the stored fit model back to the model enum by member name, not by numeric value,
        /// so the two enums may use different underlying numbers. For example, PAIRS_AND_PRIORS
        /// becomes PAIRS_AND_PRIORS. Any value outside the three listed members, such as an integer
        /// cast that matches no member, throws NotImplementedException.
        /// </summary>
        public static EAcaHbFitModel.Enum ToFitModel(this EAcaHbFitModelBinaryFormatter.Enum bfFit)
        {
            switch (bfFit)
            {
                case EAcaHbFitModelBinaryFormatter.Enum.UNDEFINED: return EAcaHbFitModel.Enum.UNDEFINED;
                case EAcaHbFitModelBinaryFormatter.Enum.PAIRS: return EAcaHbFitModel.Enum.PAIRS;
                case EAcaHbFitModelBinaryFormatter.Enum.PAIRS_AND_PRIORS: return EAcaHbFitModel.Enum.PAIRS_AND_PRIORS;
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The mirror of ToFitModel. Keep the two switches in step so a value that is saved can
        /// also be loaded.
        /// </summary>
        public static EAcaHbFitModelBinaryFormatter.Enum ToFitModelBinaryFormatter(this EAcaHbFitModel.Enum fit)
        {
            switch (fit)
            {
                case EAcaHbFitModel.Enum.UNDEFINED: return EAcaHbFitModelBinaryFormatter.Enum.UNDEFINED;
                case EAcaHbFitModel.Enum.PAIRS: return EAcaHbFitModelBinaryFormatter.Enum.PAIRS;
                case EAcaHbFitModel.Enum.PAIRS_AND_PRIORS: return EAcaHbFitModelBinaryFormatter.Enum.PAIRS_AND_PRIORS;
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Rebuilds an ACBC analysis object from its stored form. The four services are passed in
        /// by the caller because the formatter object does not carry them. Nested settings, the
        /// attribute list manager and the respondent numbering are each converted by their own
        /// helpers, so a failure in any one of them, such as an unmapped enum, aborts the whole
        /// load.
        /// </summary>
        public static AcbcExerciseAna ToCAcbcExerciseAna(this AcbcAnalysisSettingsBinaryFormatter bfSettings, 
            BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, ILicenseManager licenseManager, IEventManager eventManager, DataManager dataManager)
        {
            // The constructor runs before the initializer assignments, so any defaults it sets for
            // these properties are overwritten by the stored values.
            return new AcbcExerciseAna(dialogService, licenseManager, eventManager, dataManager)
            {
                AcbcCountsReportSettings = bfSettings.AcbcCountsReportSettings.ToAcbcCountsReportSettings(),
                AcbcHbSettings = bfSettings.AcbcHbSettings.ToAcbcHbSettings(),
                AcbcMonoRegSettings = bfSettings.AcbcMonoRegSettings.ToAcbcMonoRegSettings(),
                AcbcNoneThresholdSettings = bfSettings.AcbcNoneThresholdSettings.ToAcbcNoneThresholdSettings(),
                AttListAnaManager = bfSettings.AttListAnaManager.ToAttListAnaManager(),
                ByoExcludedAtts = bfSettings.ByoExcludedAtts,
                ExerciseId = bfSettings.ExerciseId,
                IncludeByo = bfSettings.IncludeByo,
                IncludeScreener = bfSettings.IncludeScreener,
                IncludeTournament = bfSettings.IncludeTournament,
                ConfidenceInterval = bfSettings.ConfidenceInterval,
                HbuFile = bfSettings.HbuFile,
                RespFilter = bfSettings.RespFilter,
                RespNumbering = bfSettings.RespNumbering.ToRespNumbering(),
                RespNumVar = bfSettings.RespNumVar,
                SummedPriceRescale = bfSettings.SummedPriceRescale,
                ISTSelectedFileWriteReportOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>(bfSettings.ISTSelectedFileWriteReportOptions.Select(r => r.ToReportOptions())),
                ISTSelectedFileWriteUtilityOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>(bfSettings.ISTSelectedFileWriteUtilityOptions.Select(u => u.ToUtilityOptions())),
                ISTSelectedFileWriteMiscOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>(bfSettings.ISTSelectedFileWriteMiscOptions.Select(m => m.ToMiscOptions()))
            };
        }

        /// <summary>
        /// Produces the serializable form of an ACBC analysis. It copies the same properties that
        /// ToCAcbcExerciseAna reads, and the services are not part of the result. A property added
        /// to only one of the two methods would be lost on a save and load round trip.
        /// </summary>
        public static AcbcAnalysisSettingsBinaryFormatter ToAcbcAnalysisSettingsBinaryFormatter(this AcbcExerciseAna settings)
        {
            return new AcbcAnalysisSettingsBinaryFormatter()
            {
                AcbcCountsReportSettings = settings.AcbcCountsReportSettings.ToAcbcCountsReportSettingsBinaryFormatter(),
                AcbcHbSettings = settings.AcbcHbSettings.ToAcbcHbSettingsBinaryFormatter(),
                AcbcMonoRegSettings = settings.AcbcMonoRegSettings.ToAcbcMonoRegSettingsBinaryFormatter(),
                AcbcNoneThresholdSettings = settings.AcbcNoneThresholdSettings.ToAcbcNoneThresholdSettingsBinaryFormatter(),
                AttListAnaManager = settings.AttListAnaManager.ToAnalysisAttributeListManagerBinaryFormatter(),
                ByoExcludedAtts = settings.ByoExcludedAtts,
                ExerciseId = settings.ExerciseId,
                IncludeByo = settings.IncludeByo,
                IncludeScreener = settings.IncludeScreener,
                IncludeTournament = settings.IncludeTournament,
                ConfidenceInterval = settings.ConfidenceInterval,
                HbuFile = settings.HbuFile,
                RespFilter = settings.RespFilter,
                RespNumbering = settings.RespNumbering.ToRespNumberingBinaryFormatter(),
                RespNumVar = settings.RespNumVar,
                SummedPriceRescale = settings.SummedPriceRescale,
                ISTSelectedFileWriteReportOptions = settings.ISTSelectedFileWriteReportOptions.Select(r => r.ToReportOptionsBinaryFormatter()).ToList(),
                ISTSelectedFileWriteUtilityOptions = settings.ISTSelectedFileWriteUtilityOptions.Select(u => u.ToUtilityOptionsBinaryFormatter()).ToList(),
                ISTSelectedFileWriteMiscOptions = settings.ISTSelectedFileWriteMiscOptions.Select(m => m.ToMiscOptionsBinaryFormatter()).ToList()
            };
        }

        /// <summary>
        /// Restores the ACBC counts report settings. The four include flags are copied as they are.
        /// Each of the six missing-code fields goes through ToAcbcReportMissingCode, so an unmapped
        /// stored code throws NotImplementedException.
        /// </summary>
        public static CAcbcCountsReportSettings ToAcbcCountsReportSettings(this AcbcCountsReportSettingsBinaryFormatter bfSettings)
        {
            return new CAcbcCountsReportSettings()
            {
                IncludeByo = bfSettings.IncludeByo,
                IncludeMhUnacc = bfSettings.IncludeMhUnacc,
                IncludeScreeners = bfSettings.IncludeScreeners,
                IncludeTournament = bfSettings.IncludeTournament,
                ByoPartiallyMissingLevs = bfSettings.ByoPartiallyMissingLevs.ToAcbcReportMissingCode(),
                ByoEntirelyMissingAtts = bfSettings.ByoEntirelyMissingAtts.ToAcbcReportMissingCode(),
                MhUnaccPartiallyMissingLevs = bfSettings.MhUnaccPartiallyMissingLevs.ToAcbcReportMissingCode(),
                MhUnaccEntirelyMissingAtts = bfSettings.MhUnaccEntirelyMissingAtts.ToAcbcReportMissingCode(),
                TournamentPartiallyMissingLevs = bfSettings.TournamentPartiallyMissingLevs.ToAcbcReportMissingCode(),
                TournamentEntirelyMissingAtts = bfSettings.TournamentEntirelyMissingAtts.ToAcbcReportMissingCode(),
                FileWriteReportOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>(bfSettings.FileWriteReportOptions.Select(r => r.ToReportOptions())),
                FileWriteUtilityOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>(bfSettings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptions())),
                FileWriteMiscOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>(bfSettings.FileWriteMiscOptions.Select(m => m.ToMiscOptions()))
            };
        }

        /// <summary>
        /// The reverse of ToAcbcCountsReportSettings. It maps the same six missing-code fields and
        /// copies the three option collections into new Lists.
        /// </summary>
        public static AcbcCountsReportSettingsBinaryFormatter ToAcbcCountsReportSettingsBinaryFormatter(this CAcbcCountsReportSettings settings)
        {
            return new AcbcCountsReportSettingsBinaryFormatter()
            {
                IncludeByo = settings.IncludeByo,
                IncludeMhUnacc = settings.IncludeMhUnacc,
                IncludeScreeners = settings.IncludeScreeners,
                IncludeTournament = settings.IncludeTournament,
                ByoPartiallyMissingLevs = settings.ByoPartiallyMissingLevs.ToAcbcReportMissingCodeBinaryFormatter(),
                ByoEntirelyMissingAtts = settings.ByoEntirelyMissingAtts.ToAcbcReportMissingCodeBinaryFormatter(),
                MhUnaccPartiallyMissingLevs = settings.MhUnaccPartiallyMissingLevs.ToAcbcReportMissingCodeBinaryFormatter(),
                MhUnaccEntirelyMissingAtts = settings.MhUnaccEntirelyMissingAtts.ToAcbcReportMissingCodeBinaryFormatter(),
                TournamentPartiallyMissingLevs = settings.TournamentPartiallyMissingLevs.ToAcbcReportMissingCodeBinaryFormatter(),
                TournamentEntirelyMissingAtts = settings.TournamentEntirelyMissingAtts.ToAcbcReportMissingCodeBinaryFormatter(),
                FileWriteReportOptions = settings.FileWriteReportOptions.Select(r => r.ToReportOptionsBinaryFormatter()).ToList(),
                FileWriteUtilityOptions = settings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptionsBinaryFormatter()).ToList(),
                FileWriteMiscOptions = settings.FileWriteMiscOptions.Select(m => m.ToMiscOptionsBinaryFormatter()).ToList()
            };
        }

        /// <summary>
        /// Translates a stored missing-value code into the model enum by name across the five known
        /// members: UNDEFINED, ZERO, MISSING, UNACCEPTABLE and ACCEPTABLE. Any other value throws
        /// NotImplementedException.
        /// </summary>
        public static EAcbcReportMissingCode.Enum ToAcbcReportMissingCode(this EAcbcReportMissingCodeBinaryFormatter.Enum bfCode)
        {
            switch ( bfCode )
            {
                case EAcbcReportMissingCodeBinaryFormatter.Enum.UNDEFINED: return EAcbcReportMissingCode.Enum.UNDEFINED;
                case EAcbcReportMissingCodeBinaryFormatter.Enum.ZERO: return EAcbcReportMissingCode.Enum.ZERO;
                case EAcbcReportMissingCodeBinaryFormatter.Enum.MISSING: return EAcbcReportMissingCode.Enum.MISSING;
                case EAcbcReportMissingCodeBinaryFormatter.Enum.UNACCEPTABLE: return EAcbcReportMissingCode.Enum.UNACCEPTABLE;
                case EAcbcReportMissingCodeBinaryFormatter.Enum.ACCEPTABLE: return EAcbcReportMissingCode.Enum.ACCEPTABLE;
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The reverse of ToAcbcReportMissingCode over the same five members. Both switches must
        /// list identical members for round trips to succeed.
        /// </summary>
        public static EAcbcReportMissingCodeBinaryFormatter.Enum ToAcbcReportMissingCodeBinaryFormatter(this EAcbcReportMissingCode.Enum code)
        {
            switch ( code )
            {
                case EAcbcReportMissingCode.Enum.UNDEFINED: return EAcbcReportMissingCodeBinaryFormatter.Enum.UNDEFINED;
                case EAcbcReportMissingCode.Enum.ZERO: return EAcbcReportMissingCodeBinaryFormatter.Enum.ZERO;
                case EAcbcReportMissingCode.Enum.MISSING: return EAcbcReportMissingCodeBinaryFormatter.Enum.MISSING;
                case EAcbcReportMissingCode.Enum.UNACCEPTABLE: return EAcbcReportMissingCodeBinaryFormatter.Enum.UNACCEPTABLE;
                case EAcbcReportMissingCode.Enum.ACCEPTABLE: return EAcbcReportMissingCodeBinaryFormatter.Enum.ACCEPTABLE;
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Restores ACBC HB settings. The graph option, the prior covariance matrix information and
        /// the covariates are converted by their own helpers. The covariates conversion is told
        /// that it belongs to the ACBC_HB analysis context.
        /// </summary>
        public static CAcbcHbSettings ToAcbcHbSettings(this AcbcHbSettingsBinaryFormatter bfSettings)
        {
            return new CAcbcHbSettings()
            {
                GraphOption = bfSettings.GraphOption.ToHbGraphOption(),
                NumBurnInIters = {Value = bfSettings.NumBurnInIters},
                NumDraws = {Value = bfSettings.NumDraws},
                OttersMethod = {Value = bfSettings.OttersMethod},
                PriorDegreesOfFreedom = {Value = bfSettings.PriorDegreesOfFreedom},
                PriorVariance = {Value = bfSettings.PriorVariance},
                RandomStartingSeed = {Value = bfSettings.RandomStartingSeed},
                SaveRandomDraws = {Value = bfSettings.SaveRandomDraws},
                SkipFactorDraws = {Value = bfSettings.SkipFactorDraws},
                SkipGraph = {Value = bfSettings.SkipGraph},
                SkipFactorLogFile = {Value = bfSettings.SkipFactorLogFile},
                UseCustomPriorCovarianceMatrix = {Value = bfSettings.UseCustomPriorCovarianceMatrix},
                PriorCovarianceMatrixInfo = bfSettings.PriorCovarianceMatrixInfo.ToPriorCovarianceMatrixInfo(),
                CovariatesSettings = bfSettings.CovariatesSettings.ToCovariatesSettings(EAnalysisSettings.Enum.ACBC_HB),
                FileWriteReportOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>(bfSettings.FileWriteReportOptions.Select(r => r.ToReportOptions())),
                FileWriteUtilityOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>(bfSettings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptions())),
                FileWriteMiscOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>(bfSettings.FileWriteMiscOptions.Select(m => m.ToMiscOptions()))
            };
        }
    }
}
