/*
 * Translates CBC analysis settings in both directions between the runtime model, built around
 * CbcExerciseAna, and the BinaryFormatter transfer classes. Each conversion creates a new target
 * object, copies simple fields directly and hands nested parts to a matching conversion method:
 * attribute model, constraints, counts report, logit, latent class, HB settings and file-write
 * option lists. Collections become ObservableCollection on the runtime side and List or array on
 * the serialized side. Each forward method has a reverse method that mirrors it, so a field added
 * to one direction must also be added to the other, or it is lost on a save and load round trip.
 * Constraint and comparator conversions throw on any subtype or value they do not list.
 */
using System;
using System.Linq;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Models;


namespace LighthouseStudio.Core.UtilityClasses
{
    public static partial class BinaryFormatterModelTranslationExtensions
    {
        /// <summary>
        /// Builds a runtime exercise from serialized settings. The four services go to the
        /// constructor and are not part of the serialized data, so the caller must supply them on
        /// every load.
        /// </summary>
        public static CbcExerciseAna ToCCbcExerciseAna(this CbcAnalysisSettingsBinaryFormatter bfSettings, IDialogService dialogService, ILicenseManager licenseManager, IEventManager eventManager, DataManager dataManager)
        {
            var exerciseAna = new CbcExerciseAna(dialogService, licenseManager, eventManager, dataManager);

            // The interface result is cast to the concrete AttributeModel, so if ToIAttributeModel
            // returns any other IAttributeModel implementation this line throws
            // InvalidCastException.
            exerciseAna.AttributeModel = (AttributeModel)bfSettings.AttributeModel.ToIAttributeModel();
            // Constraints go through ToConstraintInfo below, which can throw NotSupportedException
            // or NotImplementedException and abort the whole load.
            exerciseAna.Constraints = bfSettings.Constraints.ToConstraintInfo();
            exerciseAna.ExerciseId = bfSettings.ExerciseId;
            exerciseAna.Filters = bfSettings.Filters;
            exerciseAna.ConfidenceInterval = bfSettings.ConfidenceInterval;
            exerciseAna.HbuFile = bfSettings.HbuFile;
            exerciseAna.NumberingField = bfSettings.NumberingField;
            exerciseAna.WeightField = bfSettings.WeightField;
            exerciseAna.TasksNotIncluded = bfSettings.TasksNotIncluded;
            exerciseAna.CountsReportSettings = bfSettings.CountsReportSettings.ToCbcCountsReportSettings();
            exerciseAna.LogitSettings = bfSettings.LogitSettings.ToLogitSettings();
            exerciseAna.LatentClassSettings = bfSettings.LatentClassSettings.ToLatentClassSettings();
            // The CBC_HB kind is passed on load here and on save in
            // ToCbcAnalysisSettingsBinaryFormatter, so both directions use the same HB settings
            // variant.
            exerciseAna.HBSettings = bfSettings.HBSettings.ToHbSettings(EAnalysisSettings.Enum.CBC_HB);
            // The six IST and Logit option lists are each wrapped in a new ObservableCollection
            // for the runtime side. Enumerable.Select throws ArgumentNullException if any of these
            // serialized lists is null.
            exerciseAna.ISTSelectedFileWriteReportOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>(
                bfSettings.ISTSelectedFileWriteReportOptions.Select(r => ToReportOptions(r)));
            exerciseAna.ISTSelectedFileWriteUtilityOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>(
                bfSettings.ISTSelectedFileWriteUtilityOptions.Select(u => ToUtilityOptions(u)));
            exerciseAna.ISTSelectedFileWriteMiscOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>(
                bfSettings.ISTSelectedFileWriteMiscOptions.Select(m => ToMiscOptions(m)));
            exerciseAna.LogitSelectedFileWriteReportOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>(
                bfSettings.LogitSelectedFileWriteReportOptions.Select(r => ToReportOptions(r)));
            exerciseAna.LogitSelectedFileWriteUtilityOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>(
                bfSettings.LogitSelectedFileWriteUtilityOptions.Select(u => ToUtilityOptions(u)));
            exerciseAna.LogitSelectedFileWriteMiscOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>(
                bfSettings.LogitSelectedFileWriteMiscOptions.Select(m => ToMiscOptions(m)));

            return exerciseAna;
        }

        /// <summary>
        /// Reverse of ToCCbcExerciseAna. It assigns the same fields in the same order, which makes
        /// a missing field easy to spot when comparing the two methods.
        /// </summary>
        public static CbcAnalysisSettingsBinaryFormatter ToCbcAnalysisSettingsBinaryFormatter(this CbcExerciseAna settings)
        {
            var bfSettings = new CbcAnalysisSettingsBinaryFormatter();

            // The cast to IAttributeModel is needed because ToAttributeModelBinaryFormatter
            // extends the interface, not the concrete AttributeModel held by the exercise.
            bfSettings.AttributeModel = ((IAttributeModel)settings.AttributeModel).ToAttributeModelBinaryFormatter();
            bfSettings.Constraints = settings.Constraints.ToConstraintInfoBinaryFormatter();
            bfSettings.ExerciseId = settings.ExerciseId;
            bfSettings.Filters = settings.Filters;
            bfSettings.ConfidenceInterval = settings.ConfidenceInterval;
            bfSettings.HbuFile = settings.HbuFile;
            bfSettings.NumberingField = settings.NumberingField;
            bfSettings.WeightField = settings.WeightField;
            bfSettings.TasksNotIncluded = settings.TasksNotIncluded;
            bfSettings.CountsReportSettings = settings.CountsReportSettings.ToCbcCountsReportSettingsBinaryFormatter();
            bfSettings.LogitSettings = settings.LogitSettings.ToLogitSettingsBinaryFormatter();
            bfSettings.LatentClassSettings = settings.LatentClassSettings.ToLatentClassSettingsBinaryFormatter();
            bfSettings.HBSettings = settings.HBSettings.ToHbSettingsBinaryFormatter(EAnalysisSettings.Enum.CBC_HB);
            // ToList reads the observable collections immediately, so the serialized object holds
            // a snapshot and later UI edits to the exercise do not reach it.
            bfSettings.ISTSelectedFileWriteReportOptions =
                settings.ISTSelectedFileWriteReportOptions.Select(r => r.ToReportOptionsBinaryFormatter()).ToList();
            bfSettings.ISTSelectedFileWriteUtilityOptions =
                settings.ISTSelectedFileWriteUtilityOptions.Select(u => u.ToUtilityOptionsBinaryFormatter()).ToList();
            bfSettings.ISTSelectedFileWriteMiscOptions =
                settings.ISTSelectedFileWriteMiscOptions.Select(m => m.ToMiscOptionsBinaryFormatter()).ToList();
            bfSettings.LogitSelectedFileWriteReportOptions =
                settings.LogitSelectedFileWriteReportOptions.Select(r => r.ToReportOptionsBinaryFormatter()).ToList();
            bfSettings.LogitSelectedFileWriteUtilityOptions =
                settings.LogitSelectedFileWriteUtilityOptions.Select(u => u.ToUtilityOptionsBinaryFormatter()).ToList();
            bfSettings.LogitSelectedFileWriteMiscOptions =
                settings.LogitSelectedFileWriteMiscOptions.Select(m => m.ToMiscOptionsBinaryFormatter()).ToList();

            return bfSettings;
        }

        /// <summary>
        /// Converts each constraint with ToCbcConstraint and stores the result as an array. The
        /// Enabled flag is copied unchanged, so disabled constraints are still converted and kept.
        /// </summary>
        public static ConstraintInfo ToConstraintInfo(this ConstraintInfoBinaryFormatter bfInfo)
        {
            var info = new ConstraintInfo();
            info.Enabled = bfInfo.Enabled;
            info.Constraints =
                bfInfo.Constraints.Select(c => c.ToCbcConstraint()).ToArray();

            return info;
        }
        /// <summary>
        /// Reverse of ToConstraintInfo. It throws if the runtime list contains a constraint subtype
        /// that ToCbcConstraintBinaryFormatter does not handle.
        /// </summary>
        public static ConstraintInfoBinaryFormatter ToConstraintInfoBinaryFormatter(this ConstraintInfo info)
        {
            var bfInfo = new ConstraintInfoBinaryFormatter();
            bfInfo.Enabled = info.Enabled;
            bfInfo.Constraints =
                info.Constraints.Select(c => c.ToCbcConstraintBinaryFormatter()).ToArray();

            return bfInfo;
        }

        /// <summary>
        /// Picks the runtime type with pattern tests in a fixed order. For example, a serialized
        /// level constraint with Attribute 2, Level1 1 and Level2 3 becomes new
        /// CbcLevelConstraint(2, 1, 3). Any other subtype reaches the final else and throws
        /// NotSupportedException.
        /// </summary>
        public static CbcConstraint ToCbcConstraint(this CbcConstraintBinaryFormatter bfConstraint)
        {
            if (bfConstraint is CbcLevelConstraintBinaryFormatter bfLevelConstraint)
            {
                return new CbcLevelConstraint(bfLevelConstraint.Attribute, bfLevelConstraint.Level1, bfLevelConstraint.Level2);
            }
            else if (bfConstraint is CbcLinearZeroConstraintBinaryFormatter bfLinearConstraint)
            {
                // A linear-zero constraint has one attribute and a comparator. The comparator is
                // mapped separately because the two sides use different enum types.
                return new CbcLinearZeroConstraint(bfLinearConstraint.Attribute, bfLinearConstraint.Comparator.ToCbcConstraintComparator());
            }
            else if (bfConstraint is CbcTwoLinearsConstraintBinaryFormatter bfTwoLinearsConstraint)
            {
                // A two-linears constraint has its two attributes on either side of the
                // comparator. The order Attribute1, comparator, Attribute2 must match the
                // constructor's parameter order.
                return new CbcTwoLinearsConstraint(bfTwoLinearsConstraint.Attribute1, bfTwoLinearsConstraint.Comparator.ToCbcConstraintComparator(), bfTwoLinearsConstraint.Attribute2);
            }
            else throw new NotSupportedException();
        }

        /// <summary>
        /// Reverse of ToCbcConstraint with the same three branches. Adding a new constraint subtype
        /// needs a branch in both methods, or a save and load round trip throws.
        /// </summary>
        public static CbcConstraintBinaryFormatter ToCbcConstraintBinaryFormatter(this CbcConstraint constraint)
        {
            if (constraint is CbcLevelConstraint levelConstraint)
            {
                return new CbcLevelConstraintBinaryFormatter(levelConstraint.Attribute, levelConstraint.Level1, levelConstraint.Level2);
            }
            else if (constraint is CbcLinearZeroConstraint linearConstraint)
            {
                return new CbcLinearZeroConstraintBinaryFormatter(linearConstraint.Attribute, linearConstraint.Comparator.ToCbcConstraintComparatorBinaryFormatter());
            }
            else if (constraint is CbcTwoLinearsConstraint twoLinearsConstraint)
            {
                return new CbcTwoLinearsConstraintBinaryFormatter(twoLinearsConstraint.Attribute1, twoLinearsConstraint.Comparator.ToCbcConstraintComparatorBinaryFormatter(), twoLinearsConstraint.Attribute2);
            }
            else throw new NotSupportedException();
        }

        /// <summary>
        /// Only LessThan and GreaterThan exist in both forms. Any other value, including an
        /// undefined cast integer, throws NotImplementedException. Adding a comparator needs
        /// matching cases in both switches.
        /// </summary>
        public static CbcConstraintComparator ToCbcConstraintComparator(this CbcConstraintComparatorBinaryFormatter bfComparator)
        {
            switch (bfComparator)
            {
                case CbcConstraintComparatorBinaryFormatter.LessThan: return CbcConstraintComparator.LessThan;
                case CbcConstraintComparatorBinaryFormatter.GreaterThan: return CbcConstraintComparator.GreaterThan;
                default: throw new NotImplementedException();
            }
        }

        public static CbcConstraintComparatorBinaryFormatter ToCbcConstraintComparatorBinaryFormatter(this CbcConstraintComparator comparator)
        {
            switch (comparator)
            {
                case CbcConstraintComparator.LessThan: return CbcConstraintComparatorBinaryFormatter.LessThan;
                case CbcConstraintComparator.GreaterThan: return CbcConstraintComparatorBinaryFormatter.GreaterThan;
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Rebuilds counts-report settings. Banners, LevelsOfAnalysis and Precision are assigned
        /// directly with no conversion step, while the three option lists are wrapped in new
        /// ObservableCollections.
        /// </summary>
        public static CCbcCountsReportSettings ToCbcCountsReportSettings(this CbcCountsReportSettingsBinaryFormatter bfSettings)
        {
            var settings = new CCbcCountsReportSettings();
            settings.Banners = bfSettings.Banners;
            // BestWorstTaskType is an enum that has a separate serialized form, so it goes through
            // its own conversion method instead of a direct assignment.
            settings.BestWorstTaskType = bfSettings.BestWorstTaskType.ToBestWorstTaskType();
            settings.LevelsOfAnalysis = bfSettings.LevelsOfAnalysis;
            settings.Precision = bfSettings.Precision;
            settings.SelectedReportFileOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>(
                bfSettings.SelectedReportFileOptions.Select(r => r.ToReportOptions()));
            settings.SelectedUtilityFileOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>(
                bfSettings.SelectedUtilityFileOptions.Select(u => u.ToUtilityOptions()));
            settings.SelectedMiscFileOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>(
                bfSettings.SelectedMiscFileOptions.Select(m => m.ToMiscOptions()));

            return settings;
        }

        /// <summary>
        /// Reverse of ToCbcCountsReportSettings. The direct fields are assigned as is, and the
        /// three option collections are converted item by item and copied into new Lists.
        /// </summary>
        public static CbcCountsReportSettingsBinaryFormatter ToCbcCountsReportSettingsBinaryFormatter(this CCbcCountsReportSettings settings)
        {
            var bfSettings = new CbcCountsReportSettingsBinaryFormatter();

            bfSettings.Banners = settings.Banners;
            bfSettings.BestWorstTaskType = settings.BestWorstTaskType.ToBestWorstTaskTypeBinaryFormatter();
            bfSettings.LevelsOfAnalysis = settings.LevelsOfAnalysis;
            bfSettings.Precision = settings.Precision;
            // As in the exercise conversion, ToList takes a snapshot of each collection, and a
            // null collection makes Select throw ArgumentNullException.
            bfSettings.SelectedReportFileOptions = settings.SelectedReportFileOptions.Select(r => r.ToReportOptionsBinaryFormatter()).ToList();
            bfSettings.SelectedUtilityFileOptions = settings.SelectedUtilityFileOptions.Select(u => u.ToUtilityOptionsBinaryFormatter()).ToList();
            bfSettings.SelectedMiscFileOptions = settings.SelectedMiscFileOptions.Select(m => m.ToMiscOptionsBinaryFormatter()).ToList();

            return bfSettings;
        }
    }
}
