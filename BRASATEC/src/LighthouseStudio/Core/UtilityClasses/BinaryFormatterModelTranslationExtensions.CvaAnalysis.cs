/*
 * Converts CVA analysis settings and the values inside them between the in-memory analysis model
 * and the BinaryFormatter storage types, mostly in matched pairs, one for each direction. Every
 * enum conversion is a switch that names each case and throws NotImplementedException for any
 * value it does not list, so a new enum member needs a case added on both sides. ToCCvaExerciseAna
 * builds the runtime exercise from stored settings and hands nested values to the other To...
 * conversions. ToCvaAnalysisSettingsBinaryFormatter writes the same fields back. Option lists are
 * rebuilt into new collections, while scalar and plain fields such as TasksNotIncluded are
 * assigned as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Interfaces;

namespace LighthouseStudio.Core.UtilityClasses
{
    public static partial class BinaryFormatterModelTranslationExtensions
    {
        /// <summary>
        /// One-way mapping from the attribute coding method to its stored code; UserSpecified is
        /// written as USER_SPECIFY, and each other member maps to the code of the same meaning.
        /// </summary>
        public static EUtilityCodingMethodBinaryFormatter.Enum ToUtilityCodingMethodBinaryFormatter( 
            this AttributeCodingMethod coding )
        {
            switch ( coding )
            {
            case AttributeCodingMethod.PartWorth:
                return EUtilityCodingMethodBinaryFormatter.Enum.PART_WORTH;
            case AttributeCodingMethod.Linear:
                return EUtilityCodingMethodBinaryFormatter.Enum.LINEAR;
            case AttributeCodingMethod.UserSpecified:
                return EUtilityCodingMethodBinaryFormatter.Enum.USER_SPECIFY;
            case AttributeCodingMethod.LogLinear:
                return EUtilityCodingMethodBinaryFormatter.Enum.LOG_LINEAR;
            case AttributeCodingMethod.Piecewise:
                return EUtilityCodingMethodBinaryFormatter.Enum.PIECEWISE;
            case AttributeCodingMethod.Excluded:
                return EUtilityCodingMethodBinaryFormatter.Enum.EXCLUDED;
            default:
                // Any value without a case, including an integer cast to AttributeCodingMethod,
                // throws here, so a file is never written with a guessed coding method.
                throw new System.NotImplementedException();
            }
        }
        /// <summary>
        /// Reads a stored price constraint back into the model enum; UNDEFINED is a valid case that
        /// passes through, not an error, so only values outside the four listed reach the throw.
        /// </summary>
        public static EPriceConstraint.Enum ToPriceConstraint(this EPriceConstraintBinaryFormatter.Enum bfConstraint)
        {
            switch ( bfConstraint )
            {
            case EPriceConstraintBinaryFormatter.Enum.UNDEFINED:
                return EPriceConstraint.Enum.UNDEFINED;
            case EPriceConstraintBinaryFormatter.Enum.NONE:
                return EPriceConstraint.Enum.NONE;
            case EPriceConstraintBinaryFormatter.Enum.POSITIVE:
                return EPriceConstraint.Enum.POSITIVE;
            case EPriceConstraintBinaryFormatter.Enum.NEGATIVE:
                return EPriceConstraint.Enum.NEGATIVE;
            default:
                throw new System.NotImplementedException();
            }
        }
        /// <summary>
        /// Must stay the exact inverse of ToPriceConstraint, so that any model constraint written
        /// and read back comes out unchanged.
        /// </summary>
        public static EPriceConstraintBinaryFormatter.Enum ToPriceConstraintBinaryFormatter(this EPriceConstraint.Enum constraint)
        {
            switch ( constraint )
            {
            case EPriceConstraint.Enum.UNDEFINED:
                return EPriceConstraintBinaryFormatter.Enum.UNDEFINED;
            case EPriceConstraint.Enum.NONE:
                return EPriceConstraintBinaryFormatter.Enum.NONE;
            case EPriceConstraint.Enum.POSITIVE:
                return EPriceConstraintBinaryFormatter.Enum.POSITIVE;
            case EPriceConstraint.Enum.NEGATIVE:
                return EPriceConstraintBinaryFormatter.Enum.NEGATIVE;
            default:
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Copies each stored value into a new list in the same order; an empty stored array gives
        /// an empty list, and a null bfArray throws when Values is read.
        /// </summary>
        public static List<double> ToDoubleArray(this DoubleArrayBinaryFormatter bfArray)
        {
            var values = new List<double>();
            foreach (double value in bfArray.Values)
            {
                values.Add(value);
            }
            return values;
        }
        
        public static DoubleArrayBinaryFormatter ToDoubleArrayBinaryFormatter(this List<double> bfArray)
        {
            var bfDoubleArray = new DoubleArrayBinaryFormatter();
            for (int i = 0; i < bfArray.Count; i++)
            {
                bfDoubleArray.Values.Add(bfArray[i]);
            }
            return bfDoubleArray;
        }

        /// <summary>
        /// Rebuilds the effects by calling AddEffect once per stored pair in stored order, passing
        /// Att1 then Att2, so whatever rules AddEffect applies to pairs also apply on load.
        /// </summary>
        public static ConjointEffects ToEffects(this EffectsBinaryFormatter bfEffects)
        {
            var effects = new ConjointEffects();
            foreach (var effect in bfEffects.Effects)
            {
                effects.AddEffect(effect.Att1, effect.Att2);
            }
            return effects;
        }

        /// <summary>
        /// Enumerates the effects as tuples and stores Item1 as Att1 and Item2 as Att2, which is
        /// the order ToEffects passes them back to AddEffect, so a pair keeps its orientation
        /// across a round trip.
        /// </summary>
        public static EffectsBinaryFormatter ToEffectsBinaryFormatter(this ConjointEffects effects)
        {
            return new EffectsBinaryFormatter
            {
                Effects = effects.Select( effect => new EffectsBinaryFormatter.SEffect
                {
                    Att1 = effect.Item1, 
                    Att2 = effect.Item2
                } )
                .ToList()
            };
        }

        /// <summary>
        /// The services are passed only to the constructor, and each stored setting is then
        /// assigned by the object initializer, so these values replace whatever the constructor
        /// set. Enum fields go through the switch conversions, so one unknown stored code, such as
        /// an unlisted scale direction, throws and no exercise is returned. Each of the six file
        /// option lists becomes a new ObservableCollection built from its converted items.
        /// </summary>
        public static CvaExerciseAna
            ToCCvaExerciseAna(this CvaAnalysisSettingsBinaryFormatter bfSettings, 
                IDialogService dialogService, 
                ILicenseManager licenseManager, 
                IEventManager eventManager, 
                DataManager dataManager) 
            => new CvaExerciseAna(dialogService, licenseManager, eventManager, dataManager)
            {
                Constraints = bfSettings.Constraints.ToTupleArray(), 
                ConstraintsFromStudy = bfSettings.ConstraintsFromStudy, 
                CvaHbSettings = bfSettings.CvaHbSettings.ToCvaHbSettings(), 
                ExerciseId = bfSettings.ExerciseId, 
                RespFilter = bfSettings.RespFilter, 
                RespNumbering = bfSettings.RespNumbering.ToRespNumbering(),
                ResponseCoding = bfSettings.ResponseCoding.ToResponseCoding(),
                RespNumVar = bfSettings.RespNumVar, 
                ScaleDirection = bfSettings.ScaleDirection.ToScaleDirection(),
                ScaleMin = bfSettings.ScaleMin, 
                ScaleMax = bfSettings.ScaleMax, 
                ShowAdvanced = bfSettings.ShowAdvanced, 
                ShowRespDiagnostics = bfSettings.ShowRespDiagnostics, 
                TasksNotIncluded = bfSettings.TasksNotIncluded, 
                UseConstraintsHb = bfSettings.UseConstraintsHb, 
                SelectedMonoRegFileWriteReportOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>( 
                    bfSettings.SelectedMonoRegFileWriteReportOptions.Select( r => r.ToReportOptions() ) ),
                SelectedMonoRegFileWriteUtilityOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>( 
                    bfSettings.SelectedMonoRegFileWriteUtilityOptions.Select( u => u.ToUtilityOptions() ) ), 
                SelectedMonoRegFileWriteMiscOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>( 
                    bfSettings.SelectedMonoRegFileWriteMiscOptions.Select( m => m.ToMiscOptions() ) ), 
                SelectedOlsFileWriteReportOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>( 
                    bfSettings.SelectedOlsFileWriteReportOptions.Select( r => r.ToReportOptions() ) ), 
                SelectedOlsFileWriteUtilityOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>( 
                    bfSettings.SelectedOlsFileWriteUtilityOptions.Select( u => u.ToUtilityOptions() ) ), 
                SelectedOlsFileWriteMiscOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>( 
                    bfSettings.SelectedOlsFileWriteMiscOptions.Select( m => m.ToMiscOptions() ) )
            };

        /// <summary>
        /// Must keep the same property list as ToCCvaExerciseAna; a property added to one and not
        /// the other is dropped silently on save or load. Each observable option collection is
        /// converted item by item and copied into a plain List, so later edits to the exercise do
        /// not change the stored object.
        /// </summary>
        public static CvaAnalysisSettingsBinaryFormatter ToCvaAnalysisSettingsBinaryFormatter(this CvaExerciseAna settings) 
            => new CvaAnalysisSettingsBinaryFormatter
            {
                Constraints = settings.Constraints.ToTupleArrayBinaryFormatter(), 
                ConstraintsFromStudy = settings.ConstraintsFromStudy, 
                CvaHbSettings = settings.CvaHbSettings.ToCvaHbSettingsBinaryFormatter(), 
                ExerciseId = settings.ExerciseId, 
                RespFilter = settings.RespFilter, 
                RespNumbering = settings.RespNumbering.ToRespNumberingBinaryFormatter(), 
                ResponseCoding = settings.ResponseCoding.ToResponseCodingBinaryFormatter(), 
                RespNumVar = settings.RespNumVar, 
                ScaleDirection = settings.ScaleDirection.ToScaleDirectionBinaryFormatter(), 
                ScaleMin = settings.ScaleMin, 
                ScaleMax = settings.ScaleMax, 
                ShowAdvanced = settings.ShowAdvanced, 
                ShowRespDiagnostics = settings.ShowRespDiagnostics, 
                TasksNotIncluded = settings.TasksNotIncluded, 
                UseConstraintsHb = settings.UseConstraintsHb, 
                SelectedMonoRegFileWriteReportOptions = settings.SelectedMonoRegFileWriteReportOptions.Select( r => r.ToReportOptionsBinaryFormatter() ).ToList(), 
                SelectedMonoRegFileWriteUtilityOptions = settings.SelectedMonoRegFileWriteUtilityOptions.Select( u => u.ToUtilityOptionsBinaryFormatter() ).ToList(), 
                SelectedMonoRegFileWriteMiscOptions = settings.SelectedMonoRegFileWriteMiscOptions.Select( m => m.ToMiscOptionsBinaryFormatter() ).ToList(), 
                SelectedOlsFileWriteReportOptions = settings.SelectedOlsFileWriteReportOptions.Select( r => r.ToReportOptionsBinaryFormatter() ).ToList(), 
                SelectedOlsFileWriteUtilityOptions = settings.SelectedOlsFileWriteUtilityOptions.Select( u => u.ToUtilityOptionsBinaryFormatter() ).ToList(), 
                SelectedOlsFileWriteMiscOptions = settings.SelectedOlsFileWriteMiscOptions.Select( m => m.ToMiscOptionsBinaryFormatter() ).ToList()
            };



        /// <summary>
        /// Burn-in, draw count and seed are copied into the new HB settings, and the prior degrees of
        /// freedom and variance are written onto its population model. The settings hold no output
        /// file options, so the stored option lists are not read.
        /// </summary>
        public static CvaHbSettings ToCvaHbSettings(this CvaHbSettingsBinaryFormatter bfSettings)
        {
            // The scalar counts and seed go in the initializer, while the prior values are set
            // afterwards through PopulationModelSettings, which must therefore be non-null on a
            // freshly built CvaHbSettings or this method throws.
            var settings = new CvaHbSettings
            {
                BurnInIterations = bfSettings.NumBurnInIters,
                SavedDraws = bfSettings.NumDraws,
                RandomSeed = bfSettings.RandomStartingSeed
            };
            // Assigns through Value rather than replacing PriorDegreesOfFreedom itself, so the
            // object already held by the population model is kept and only its value changes.
            settings.PopulationModelSettings.PriorDegreesOfFreedom.Value = bfSettings.PriorDegreesOfFreedom;
            settings.PopulationModelSettings.PriorVariance.Value = bfSettings.PriorVariance;
            return settings;
        }

        /// <summary>
        /// Must stay the mirror of ToCvaHbSettings; the output file option lists are left empty.
        /// </summary>
        public static CvaHbSettingsBinaryFormatter ToCvaHbSettingsBinaryFormatter(this CvaHbSettings settings) 
            => new CvaHbSettingsBinaryFormatter
            {
                NumBurnInIters = settings.BurnInIterations, 
                NumDraws = settings.SavedDraws, 
                PriorDegreesOfFreedom = settings.PopulationModelSettings.PriorDegreesOfFreedom.Value, 
                PriorVariance = settings.PopulationModelSettings.PriorVariance.Value, 
                RandomStartingSeed = settings.RandomSeed
            };


        /// <summary>
        /// Reads one of the three stored response codings; ZERO_CENTER becomes ZeroCentered, and
        /// any other stored value throws instead of falling back to None.
        /// </summary>
        public static CvaResponseCoding ToResponseCoding(this EResponseCodingBinaryFormatter.Enum bfCoding)
        {
            switch ( bfCoding )
            {
            case EResponseCodingBinaryFormatter.Enum.NONE:
                return CvaResponseCoding.None;
            case EResponseCodingBinaryFormatter.Enum.ZERO_CENTER:
                return CvaResponseCoding.ZeroCentered;
            case EResponseCodingBinaryFormatter.Enum.LOGIT:
                return CvaResponseCoding.Logit;
            default:
                // A stored value outside the three known codes ends the whole settings load
                // through ToCCvaExerciseAna, not just this field.
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Inverse of ToResponseCoding; the two switches must list the same three pairs so a saved
        /// coding reloads as the same member.
        /// </summary>
        public static EResponseCodingBinaryFormatter.Enum ToResponseCodingBinaryFormatter(this CvaResponseCoding coding)
        {
            switch ( coding )
            {
            case CvaResponseCoding.None:
                return EResponseCodingBinaryFormatter.Enum.NONE;
            case CvaResponseCoding.ZeroCentered:
                return EResponseCodingBinaryFormatter.Enum.ZERO_CENTER;
            case CvaResponseCoding.Logit:
                return EResponseCodingBinaryFormatter.Enum.LOGIT;
            default:
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Maps the stored scale direction to the model enum; UNDEFINED is kept as UNDEFINED, so a
        /// setting that was never chosen stays unchosen after loading.
        /// </summary>
        public static EScaleDirection.Enum ToScaleDirection(this EScaleDirectionBinaryFormatter.Enum bfDirection)
        {
            switch ( bfDirection )
            {
            case EScaleDirectionBinaryFormatter.Enum.UNDEFINED:
                return EScaleDirection.Enum.UNDEFINED;
            case EScaleDirectionBinaryFormatter.Enum.STANDARD:
                return EScaleDirection.Enum.STANDARD;
            case EScaleDirectionBinaryFormatter.Enum.REVERSED:
                return EScaleDirection.Enum.REVERSED;
            default:
                throw new System.NotImplementedException();
            }
        }
        /// <summary>
        /// Inverse of ToScaleDirection, used when saving; STANDARD and REVERSED keep their meaning,
        /// so a reversed scale reloads as reversed.
        /// </summary>
        public static EScaleDirectionBinaryFormatter.Enum ToScaleDirectionBinaryFormatter(this EScaleDirection.Enum direction)
        {
            switch ( direction )
            {
            case EScaleDirection.Enum.UNDEFINED:
                return EScaleDirectionBinaryFormatter.Enum.UNDEFINED;
            case EScaleDirection.Enum.STANDARD:
                return EScaleDirectionBinaryFormatter.Enum.STANDARD;
            case EScaleDirection.Enum.REVERSED:
                return EScaleDirectionBinaryFormatter.Enum.REVERSED;
            default:
                // Throws for any direction without a case, so saving fails instead of writing a
                // value that ToScaleDirection could not read back.
                throw new System.NotImplementedException();
            }
        }
    }
}
