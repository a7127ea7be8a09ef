/*
 * Converts logit, latent-class and ACA analysis settings, in both directions, between the
 * serialized types (the "BinaryFormatter" variants) and the application model types. Each loading
 * method is matched by a saving method that copies the same fields, so a round trip gives back
 * equal values. Adding a field or an enum member means editing both sides. Enums are converted
 * with explicit switches that pair members by name, not by numeric value. Option lists are rebuilt
 * one element at a time through per-element converters such as ToMiscOptions. The latent-class and
 * ACA converters also hand off to the misc-option and ACA HB converters.
 */
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.Desktop.Application.Abstractions;
using System;
using BRASATEC.Desktop.Data.Cbc.Logit.Project;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LighthouseStudio.Core.UtilityClasses
{
    public static partial class BinaryFormatterModelTranslationExtensions
    {
        /// <summary>
        /// Converts a serialized misc-file option to the model enum by pairing members of the same
        /// name. Because this is a switch and not a cast, the two enums can differ in numeric
        /// layout: HB_LOG maps to HB_LOG whatever integer backs each one. The switch has twenty
        /// cases, and every mapped value leaves through one of them.
        /// </summary>
        public static MiscFileOptions ToMiscOptions( this MiscFileOptionsBinaryFormatter bfOptions )
        {
            // Every member added to either enum needs a case here and a matching case in
            // ToMiscOptionsBinaryFormatter. Without both, values fall through to the exception
            // below and the round trip breaks.
            switch( bfOptions )
            {
                case MiscFileOptionsBinaryFormatter.HB_ALPHAS: return MiscFileOptions.HB_ALPHAS;
                case MiscFileOptionsBinaryFormatter.HB_COVARIANCES: return MiscFileOptions.HB_COVARIANCES;
                case MiscFileOptionsBinaryFormatter.HB_MEAN_BETAS: return MiscFileOptions.HB_MEAN_BETAS;
                case MiscFileOptionsBinaryFormatter.HB_PRIOR_COVARIANCES: return MiscFileOptions.HB_PRIOR_COVARIANCES;
                case MiscFileOptionsBinaryFormatter.HB_STD_DEV: return MiscFileOptions.HB_STD_DEV;
                case MiscFileOptionsBinaryFormatter.HB_SUMMARY_TXT: return MiscFileOptions.HB_SUMMARY_TXT;
                case MiscFileOptionsBinaryFormatter.HB_LOG: return MiscFileOptions.HB_LOG;
                case MiscFileOptionsBinaryFormatter.HB_CVA_ATT: return MiscFileOptions.HB_CVA_ATT;
                case MiscFileOptionsBinaryFormatter.LC_SOLUTIONS: return MiscFileOptions.LC_SOLUTIONS;
                case MiscFileOptionsBinaryFormatter.LC_SEGMENT_MEMBERSHIP: return MiscFileOptions.LC_SEGMENT_MEMBERSHIP;
                case MiscFileOptionsBinaryFormatter.LC_GROUP_INDIVIDUAL_UTILITIES: return MiscFileOptions.LC_GROUP_INDIVIDUAL_UTILITIES;
                case MiscFileOptionsBinaryFormatter.LC_P_FILES: return MiscFileOptions.LC_P_FILES;
                case MiscFileOptionsBinaryFormatter.LC_LCU: return MiscFileOptions.LC_LCU;
                case MiscFileOptionsBinaryFormatter.LC_ID: return MiscFileOptions.LC_ID;
                case MiscFileOptionsBinaryFormatter.LC_LOG: return MiscFileOptions.LC_LOG;
                case MiscFileOptionsBinaryFormatter.MONOREG_ACBC_CAL: return MiscFileOptions.MONOREG_ACBC_CAL;
                case MiscFileOptionsBinaryFormatter.NONE_THRESHOLD_CAL: return MiscFileOptions.NONE_THRESHOLD_CAL;
                case MiscFileOptionsBinaryFormatter.CVA_ATT: return MiscFileOptions.CVA_ATT;
                case MiscFileOptionsBinaryFormatter.CVA_UTL: return MiscFileOptions.CVA_UTL;
                case MiscFileOptionsBinaryFormatter.OLS_ACA: return MiscFileOptions.OLS_ACA;
            }

            // Reached for any value with no case, such as an integer cast into the enum or a
            // member with no counterpart. The exception reaches the caller, for example the Select
            // inside ToLatentClassSettings.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Inverse of ToMiscOptions, with the same twenty name-to-name pairs in the other
        /// direction. Keeping both switches symmetric is what makes converting to the model and
        /// back return the starting value.
        /// </summary>
        public static MiscFileOptionsBinaryFormatter ToMiscOptionsBinaryFormatter( this MiscFileOptions options )
        {
            switch( options )
            {
                case MiscFileOptions.HB_ALPHAS: return MiscFileOptionsBinaryFormatter.HB_ALPHAS;
                case MiscFileOptions.HB_COVARIANCES: return MiscFileOptionsBinaryFormatter.HB_COVARIANCES;
                case MiscFileOptions.HB_MEAN_BETAS: return MiscFileOptionsBinaryFormatter.HB_MEAN_BETAS;
                case MiscFileOptions.HB_PRIOR_COVARIANCES: return MiscFileOptionsBinaryFormatter.HB_PRIOR_COVARIANCES;
                case MiscFileOptions.HB_STD_DEV: return MiscFileOptionsBinaryFormatter.HB_STD_DEV;
                case MiscFileOptions.HB_SUMMARY_TXT: return MiscFileOptionsBinaryFormatter.HB_SUMMARY_TXT;
                case MiscFileOptions.HB_LOG: return MiscFileOptionsBinaryFormatter.HB_LOG;
                case MiscFileOptions.HB_CVA_ATT: return MiscFileOptionsBinaryFormatter.HB_CVA_ATT;
                case MiscFileOptions.LC_SOLUTIONS: return MiscFileOptionsBinaryFormatter.LC_SOLUTIONS;
                case MiscFileOptions.LC_SEGMENT_MEMBERSHIP: return MiscFileOptionsBinaryFormatter.LC_SEGMENT_MEMBERSHIP;
                case MiscFileOptions.LC_GROUP_INDIVIDUAL_UTILITIES: return MiscFileOptionsBinaryFormatter.LC_GROUP_INDIVIDUAL_UTILITIES;
                case MiscFileOptions.LC_P_FILES: return MiscFileOptionsBinaryFormatter.LC_P_FILES;
                case MiscFileOptions.LC_LCU: return MiscFileOptionsBinaryFormatter.LC_LCU;
                case MiscFileOptions.LC_ID: return MiscFileOptionsBinaryFormatter.LC_ID;
                case MiscFileOptions.LC_LOG: return MiscFileOptionsBinaryFormatter.LC_LOG;
                case MiscFileOptions.MONOREG_ACBC_CAL: return MiscFileOptionsBinaryFormatter.MONOREG_ACBC_CAL;
                case MiscFileOptions.NONE_THRESHOLD_CAL: return MiscFileOptionsBinaryFormatter.NONE_THRESHOLD_CAL;
                case MiscFileOptions.CVA_ATT: return MiscFileOptionsBinaryFormatter.CVA_ATT;
                case MiscFileOptions.CVA_UTL: return MiscFileOptionsBinaryFormatter.CVA_UTL;
                case MiscFileOptions.OLS_ACA: return MiscFileOptionsBinaryFormatter.OLS_ACA;
            }

            // Any model value not paired above stops the save instead of writing an unmapped value
            // into the serialized settings.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a new logit settings object from the serialized one. The numeric and boolean
        /// fields are copied directly. Only BestWorstTaskType needs an enum converter, because the
        /// serialized and model enums are separate types.
        /// </summary>
        public static LogitProjectSettings ToLogitSettings( this LogitProjectSettingsBinaryFormatter bfSettings )
        {
            // Every call returns a fresh instance, so later edits to the model do not reach the
            // serialized object.
            return new LogitProjectSettings
                   {
                       StepValue = bfSettings.StepValue,
                       MaxIterations = bfSettings.MaxIterations,
                       ConvergenceLimit = bfSettings.ConvergenceLimit,
                       UseRespondentWeights = bfSettings.UseRespondentWeights,
                       EstimateNoneIfPresent = bfSettings.EstimateNoneIfPresent,
                       BestWorstTaskType = bfSettings.BestWorstTaskType.ToBestWorstTaskType()
                   };
        }

        /// <summary>
        /// Mirror of ToLogitSettings, with the same six fields. A field added to one method must
        /// also be added here, or it is silently lost when saving or loading.
        /// </summary>
        public static LogitProjectSettingsBinaryFormatter ToLogitSettingsBinaryFormatter( this LogitProjectSettings settings )
        {
            // BestWorstTaskType goes through its own converter, the reverse of the one used when
            // loading.
            return new LogitProjectSettingsBinaryFormatter
                   {
                       StepValue = settings.StepValue,
                       MaxIterations = settings.MaxIterations,
                       ConvergenceLimit = settings.ConvergenceLimit,
                       UseRespondentWeights = settings.UseRespondentWeights,
                       EstimateNoneIfPresent = settings.EstimateNoneIfPresent,
                       BestWorstTaskType = settings.BestWorstTaskType.ToBestWorstTaskTypeBinaryFormatter()
                   };
        }

        /// <summary>
        /// Starts from a default-constructed CLClassSettings and overwrites each value. Fields not
        /// copied here keep their constructor defaults. Several properties are cast to
        /// Setting&lt;int&gt; or Setting&lt;double&gt; before writing Value. The cast throws
        /// InvalidCastException if the object held at runtime is some other implementation.
        /// </summary>
        public static CLClassSettings ToLatentClassSettings( this LatentClassSettingsBinaryFormatter bfSettings )
        {
            var settings = new CLClassSettings();
            ( (Setting<int>)settings.MinGroups ).Value = bfSettings.MinGroups;
            ( (Setting<int>)settings.MaxGroups ).Value = bfSettings.MaxGroups;
            ( (Setting<int>)settings.NumReplications ).Value = bfSettings.NumReplications;
            ( (Setting<int>)settings.MaxIterations ).Value = bfSettings.MaxIterations;
            ( (Setting<double>)settings.ConvergenceLimit ).Value = bfSettings.ConvergenceLimit;
            ( (Setting<double>)settings.TaskWeight ).Value = bfSettings.TaskWeight;
            // EstimateNone, TabulateSolutions, DisplayRescaledUtils and UseScaleConstraints are
            // written without a cast, because their declared type already exposes a writable
            // Value.
            settings.EstimateNone.Value = bfSettings.EstimateNone;
            // BestWorstTaskType is a plain property rather than a Setting, so it is assigned
            // directly after enum conversion.
            settings.BestWorstTaskType = bfSettings.BestWorstTaskType.ToBestWorstTaskType();
            settings.TabulateSolutions.Value = bfSettings.TabulateSolutions;
            settings.DisplayRescaledUtils.Value = bfSettings.DisplayRescaledUtils;
            settings.UseScaleConstraints.Value = bfSettings.UseScaleConstraints;
            ( (Setting<int>)settings.RandomSeed ).Value = bfSettings.RandomSeed;
            // Each option list becomes a new ObservableCollection. Its constructor enumerates the
            // Select at once, so an unmapped element throws here during loading, not later. A null
            // list in the serialized settings makes Select throw ArgumentNullException.
            settings.SelectedReportFileOptions =
                new ObservableCollection<ReportFileOptions>( bfSettings.SelectedReportFileOptions.Select( r => r.ToReportOptions() ) );
            settings.SelectedUtilityFileOptions =
                new ObservableCollection<UtilityFileOptions>( bfSettings.SelectedUtilityFileOptions.Select( u => u.ToUtilityOptions() ) );
            // Misc options go through ToMiscOptions above, so they follow its name-based pairing
            // and its exception for unmapped values.
            settings.SelectedMiscFileOptions =
                new ObservableCollection<MiscFileOptions>( bfSettings.SelectedMiscFileOptions.Select( m => m.ToMiscOptions() ) );

            // The object is fully populated at this point; none of its values or collections are
            // shared with bfSettings.
            return settings;
        }

        /// <summary>
        /// Reverse of ToLatentClassSettings. It reads the same Setting values through the same
        /// casts, so a mismatched runtime type fails here too.
        /// </summary>
        public static LatentClassSettingsBinaryFormatter ToLatentClassSettingsBinaryFormatter( this CLClassSettings settings )
        {
            // The option collections are copied into new List instances. The serialized object
            // therefore takes a snapshot and does not keep the live observable collections that
            // the model may still change.
            return new LatentClassSettingsBinaryFormatter
                   {
                       MinGroups = ( (Setting<int>)settings.MinGroups ).Value,
                       MaxGroups = ( (Setting<int>)settings.MaxGroups ).Value,
                       NumReplications = ( (Setting<int>)settings.NumReplications ).Value,
                       MaxIterations = ( (Setting<int>)settings.MaxIterations ).Value,
                       ConvergenceLimit = ( (Setting<double>)settings.ConvergenceLimit ).Value,
                       TaskWeight = ( (Setting<double>)settings.TaskWeight ).Value,
                       EstimateNone = settings.EstimateNone.Value,
                       BestWorstTaskType = settings.BestWorstTaskType.ToBestWorstTaskTypeBinaryFormatter(),
                       TabulateSolutions = settings.TabulateSolutions.Value,
                       DisplayRescaledUtils = settings.DisplayRescaledUtils.Value,
                       UseScaleConstraints = settings.UseScaleConstraints.Value,
                       RandomSeed = ( (Setting<int>)settings.RandomSeed ).Value,
                       SelectedReportFileOptions =
                           new List<ReportFileOptionsBinaryFormatter>( settings.SelectedReportFileOptions.Select( r =>
                                                                                                                      r
                                                                                                                          .ToReportOptionsBinaryFormatter() ) ),
                       SelectedUtilityFileOptions =
                           new List<UtilityFileOptionsBinaryFormatter>( settings.SelectedUtilityFileOptions.Select( u =>
                                                                                                                        u
                                                                                                                            .ToUtilityOptionsBinaryFormatter() ) ),
                       SelectedMiscFileOptions =
                           new List<MiscFileOptionsBinaryFormatter>( settings.SelectedMiscFileOptions.Select( m =>
                                                                                                                  m.ToMiscOptionsBinaryFormatter() ) )
                   };
        }

        /// <summary>
        /// Rebuilds an ACA analysis object from serialized data. The serialized form holds only
        /// values, so the caller must supply the dialog, license, event and data services that the
        /// AcaExerciseAna constructor requires. The nested HB settings are converted through
        /// ToAcaHbSettings, and the three OLS option lists through the per-element converters.
        /// </summary>
        public static BRASATEC.ZaldeVia.Classes.AcaExerciseAna ToCAcaExerciseAna( this AcaAnalysisSettingsBinaryFormatter bfSettings,
            BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService,
            BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager licenseManager,
            BRASATEC.ZaldeVia.Interfaces.IEventManager eventManager,
            BRASATEC.ZaldeVia.Data.DataManager dataManager )
        {
            // The object initializer runs after the constructor, so the values below replace
            // whatever the constructor set for these properties. Properties not listed keep the
            // constructor's values.
            return new BRASATEC.ZaldeVia.Classes.AcaExerciseAna( dialogService, licenseManager, eventManager, dataManager )
                           {
                               AcaHbSettings = bfSettings.AcaHbSettings.ToAcaHbSettings(),
                               CalibrateUtilities = bfSettings.CalibrateUtilities,
                               ExerciseId = bfSettings.ExerciseId,
                               RespFilter = bfSettings.RespFilter,
                               RespNumbering = bfSettings.RespNumbering.ToRespNumbering(),
                               RespNumVar = bfSettings.RespNumVar,
                               ShowAdvanced = bfSettings.ShowAdvanced,
                               UseImpsAsConstraints = bfSettings.UseImpsAsConstraints,
                               SelectedOlsFileWriteReportOptions =
                                   new ObservableCollection<ReportFileOptions>( bfSettings.SelectedOlsFileWriteReportOptions.Select( r => r.ToReportOptions() ) ),
                               SelectedOlsFileWriteUtilityOptions =
                                   new ObservableCollection<UtilityFileOptions>( bfSettings.SelectedOlsFileWriteUtilityOptions.Select( u => u.ToUtilityOptions() ) ),
                               SelectedOlsFileWriteMiscOptions =
                                   new ObservableCollection<MiscFileOptions>( bfSettings.SelectedOlsFileWriteMiscOptions.Select( m => m.ToMiscOptions() ) )
                           };
        }

        /// <summary>
        /// Saves the ACA analysis settings with the same fields that ToCAcaExerciseAna restores.
        /// The services passed to that constructor are not part of the serialized form and must be
        /// supplied again when loading.
        /// </summary>
        public static AcaAnalysisSettingsBinaryFormatter ToAcaAnalysisSettingsBinaryFormatter( this BRASATEC.ZaldeVia.Classes.AcaExerciseAna settings )
        {
            // The nested HB settings are converted by ToAcaHbSettingsBinaryFormatter. The OLS
            // option collections are copied into new lists, as in the latent-class saving method.
            return new AcaAnalysisSettingsBinaryFormatter
                   {
                       AcaHbSettings = settings.AcaHbSettings.ToAcaHbSettingsBinaryFormatter(),
                       CalibrateUtilities = settings.CalibrateUtilities,
                       ExerciseId = settings.ExerciseId,
                       RespFilter = settings.RespFilter,
                       RespNumbering = settings.RespNumbering.ToRespNumberingBinaryFormatter(),
                       RespNumVar = settings.RespNumVar,
                       ShowAdvanced = settings.ShowAdvanced,
                       UseImpsAsConstraints = settings.UseImpsAsConstraints,
                       SelectedOlsFileWriteReportOptions =
                           new List<ReportFileOptionsBinaryFormatter>( settings.SelectedOlsFileWriteReportOptions.Select( r =>
                                                                                                                              r
                                                                                                                                  .ToReportOptionsBinaryFormatter() ) ),
                       SelectedOlsFileWriteUtilityOptions =
                           new List<UtilityFileOptionsBinaryFormatter>( settings.SelectedOlsFileWriteUtilityOptions.Select( u =>
                                                                                                                                u
                                                                                                                                    .ToUtilityOptionsBinaryFormatter() ) ),
                       SelectedOlsFileWriteMiscOptions =
                           new List<MiscFileOptionsBinaryFormatter>( settings.SelectedOlsFileWriteMiscOptions.Select( m =>
                                                                                                                          m.ToMiscOptionsBinaryFormatter() ) )
                   };
        }

        /// <summary>
        /// Converts the serialized ACA HB settings to the model type. ToCAcaExerciseAna calls it
        /// for the nested AcaHbSettings, and the reverse conversion is applied when saving.
        /// FitModel needs an enum converter, while the iteration counts, draw count and seed are
        /// copied as they are.
        /// </summary>
        public static BRASATEC.ZaldeVia.Classes.CAcaHbSettings ToAcaHbSettings( this AcaHbSettingsBinaryFormatter bfSettings )
        {
            // Its three file-write option lists are rebuilt as new ObservableCollections, element
            // by element. An unmapped misc value therefore throws during loading, as in the other
            // converters.
            return new BRASATEC.ZaldeVia.Classes.CAcaHbSettings
                   {
                       UnconstrainedAtts = bfSettings.UnconstrainedAtts,
                       FitModel = bfSettings.FitModel.ToFitModel(),
                       NumBurnInIters = bfSettings.NumBurnInIters,
                       NumDraws = bfSettings.NumDraws,
                       RandomStartingSeed = bfSettings.RandomStartingSeed,
                       FileWriteReportOptions =
                           new ObservableCollection<ReportFileOptions>( bfSettings.FileWriteReportOptions.Select( r => r.ToReportOptions() ) ),
                       FileWriteUtilityOptions =
                           new ObservableCollection<UtilityFileOptions>( bfSettings.FileWriteUtilityOptions.Select( u => u.ToUtilityOptions() ) ),
                       FileWriteMiscOptions =
                           new ObservableCollection<MiscFileOptions>( bfSettings.FileWriteMiscOptions.Select( m => m.ToMiscOptions() ) )
                   };
        }
    }
}
