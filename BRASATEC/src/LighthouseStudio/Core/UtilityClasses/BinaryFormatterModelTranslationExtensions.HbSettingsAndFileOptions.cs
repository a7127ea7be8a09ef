/*
 * Converts hierarchical Bayes analysis settings in both directions between the serializable
 * binary-formatter objects and the legacy CHbSettings object model. Each top-level method copies
 * the scalar settings field by field and hands every nested part to a paired helper below:
 * best/worst task type, variable coding, covariates (with their alpha matrix and per-covariate
 * info), the prior covariance matrix, and the three file-write option lists. The enum helpers map
 * member by member through a switch and throw ArgumentOutOfRangeException for any value they do
 * not list, so one unrecognised value anywhere in the tree aborts the whole conversion. On the
 * read side, the analysis-vs-task settingsType goes to the CHbSettings and CCovariatesSettings
 * constructors before any stored value is applied.
 */
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Data.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BinaryFormatter = BRASATEC.LighthouseStudio.BinaryFormatter;
using System.Collections.ObjectModel;
using System.Linq;

namespace LighthouseStudio.Core.UtilityClasses
{
    /// <summary>
    /// This class contains extension methods for converting between the
    /// <see cref="HbSettingsBinaryFormatter"/> object that is used for reading and writing
    /// binary files and the older programming style <see cref="CHbSettings"/> object model.
    /// </summary>
    public static partial class BinaryFormatterModelTranslationExtensions
    {
        #region Binary Formatter To Desktop
        /// <summary>
        /// Rebuilds a legacy settings object from one read from file. It constructs CHbSettings for
        /// the given settingsType, then overwrites each setting with the stored value. Nested
        /// objects are converted by the helpers in this class, so any exception they throw
        /// propagates out of this method and no settings object is returned.
        /// </summary>
        public static CHbSettings ToHbSettings(this HbSettingsBinaryFormatter bfSettings, EAnalysisSettings.Enum settingsType)
        {
            // The object is built first so that whatever the constructor sets up for this
            // settingsType exists before the stored values replace the individual settings.
            var legacySettings = new CHbSettings(settingsType);

            // Most legacy settings are wrapper objects, so the stored plain value goes into their
            // Value property instead of replacing the wrapper itself; enums, nested objects and
            // collections below are assigned directly.
            legacySettings.NumBurnInIterations.Value = bfSettings.NumBurnInIterations;
            legacySettings.NumSavedDraws.Value = bfSettings.NumSavedDraws;
            legacySettings.SkipDraw.Value = bfSettings.SkipDraw;
            legacySettings.SkipGraph.Value = bfSettings.SkipGraph;
            legacySettings.SkipLog.Value = bfSettings.SkipLog;
            legacySettings.SaveDraws.Value = bfSettings.SaveDraws;
            legacySettings.TaskWeight.Value = bfSettings.TaskWeight;
            legacySettings.EstimateNoneIfPresent.Value = bfSettings.EstimateNoneIfPresent;
            // Enum values are translated by member name, not by numeric cast, so the two enum
            // types may differ in underlying numbers; an unlisted stored value throws here.
            legacySettings.BestWorstTaskType = bfSettings.BestWorstTaskType.ToBestWorstTaskType();
            legacySettings.VariableCoding = bfSettings.VariableCoding.ToVariableCoding();
            legacySettings.TargetAcceptance.Value = bfSettings.TargetAcceptance;
            legacySettings.RandomSeed.Value = bfSettings.RandomSeed;

            // Covariate settings get the same settingsType as the parent, so both objects are
            // built for the same analysis-vs-task mode.
            legacySettings.CovariatesSettings = bfSettings.CovariatesSettings.ToCovariatesSettings(settingsType);
            legacySettings.UseCustomPriorCovarianceMatrix.Value = bfSettings.UseCustomPriorCovarianceMatrix;
            legacySettings.PriorCovarianceMatrixInfo = bfSettings.PriorCovarianceMatrixInfo.ToPriorCovarianceMatrixInfo();
            // Each stored option list is projected element by element into a new
            // ObservableCollection. A null list makes Select throw ArgumentNullException, and an
            // unrecognised option value throws ArgumentOutOfRangeException from the element
            // converter.
            legacySettings.FileWriteReportOptions = new ObservableCollection<ReportFileOptions>(
                bfSettings.FileWriteReportOptions.Select(f => f.ToReportOptions()));
            legacySettings.FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(
                bfSettings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptions()));
            // Miscellaneous options follow the same pattern through ToMiscOptions.
            legacySettings.FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(
                bfSettings.FileWriteMiscOptions.Select(m => m.ToMiscOptions()));

            return legacySettings;
        }
        #endregion
        #region DesktopClasses To Binary Formatter
        /// <summary>
        /// Transforms the given <see cref="CHbSettings"/> legacy settings object
        /// to the an <see cref="HbSettingsBinaryFormatter"/> object that can be
        /// serialized to file.
        /// </summary>
        /// <param name="settings">The legacy settings object.</param>
        /// <param name="settingsType">Analysis vs task behavior settings for save/load from binary formatter.</param>
        /// <returns>The equivalent settings.</returns>
        public static HbSettingsBinaryFormatter ToHbSettingsBinaryFormatter(this CHbSettings settings, EAnalysisSettings.Enum settingsType)
        {
            // All nested conversions run inside the object initializer, so if any of them throws,
            // the partly filled object is never returned to the caller.
            return new HbSettingsBinaryFormatter
            {
                NumBurnInIterations = settings.NumBurnInIterations.Value,
                NumSavedDraws = settings.NumSavedDraws.Value,
                SkipDraw = settings.SkipDraw.Value,
                SkipGraph = settings.SkipGraph.Value,
                SkipLog = settings.SkipLog.Value,
                SaveDraws = settings.SaveDraws.Value,
                TaskWeight = settings.TaskWeight.Value,
                EstimateNoneIfPresent = settings.EstimateNoneIfPresent.Value,
                BestWorstTaskType = settings.BestWorstTaskType.ToBestWorstTaskTypeBinaryFormatter(),
                VariableCoding = settings.VariableCoding.ToVariableCodingBinaryFormatter(),
                TargetAcceptance = settings.TargetAcceptance.Value,
                RandomSeed = settings.RandomSeed.Value,

                CovariatesSettings = settings.CovariatesSettings.ToCovariatesSettingsBinaryFormatter(),
                UseCustomPriorCovarianceMatrix = settings.UseCustomPriorCovarianceMatrix.Value,
                PriorCovarianceMatrixInfo = settings.PriorCovarianceMatrixInfo.ToPriorCovarianceMatrixInfoBinaryFormatter(),
                FileWriteReportOptions = settings.FileWriteReportOptions.Select(r => r.ToReportOptionsBinaryFormatter()).ToList(),
                FileWriteUtilityOptions = settings.FileWriteUtilityOptions.Select(u => u.ToUtilityOptionsBinaryFormatter()).ToList(),
                FileWriteMiscOptions = settings.FileWriteMiscOptions.Select(m => m.ToMiscOptionsBinaryFormatter()).ToList()
            };
        }
        #endregion

        #region Build Specific Settings
        /// <summary>
        /// Maps a stored best/worst choice to the legacy enum by name, e.g. BestOnly becomes
        /// BestOnly. Only the three listed members are accepted; a member added to either enum must
        /// be added to both this switch and its reverse, or saving or loading will throw.
        /// </summary>
        public static CbcBestWorstBuildOptions ToBestWorstTaskType(this CbcBestWorstBuildOptionsBinaryFormatter bfOptions)
        {
            switch (bfOptions)
            {
                case CbcBestWorstBuildOptionsBinaryFormatter.BestAndWorst:
                    return CbcBestWorstBuildOptions.BestAndWorst;
                case CbcBestWorstBuildOptionsBinaryFormatter.BestOnly:
                    return CbcBestWorstBuildOptions.BestOnly;
                case CbcBestWorstBuildOptionsBinaryFormatter.WorstOnly:
                    return CbcBestWorstBuildOptions.WorstOnly;
                default:
                    // An out-of-range stored value, such as a number written by a build with more
                    // members, ends up here and stops the load.
                    throw new System.ArgumentOutOfRangeException(nameof(bfOptions), bfOptions, null);
            }
        }

        /// <summary>
        /// Reverse of ToBestWorstTaskType. The three cases must stay symmetric with it so that a
        /// save followed by a load returns the same value.
        /// </summary>
        public static CbcBestWorstBuildOptionsBinaryFormatter ToBestWorstTaskTypeBinaryFormatter(this CbcBestWorstBuildOptions options)
        {
            switch (options)
            {
                case CbcBestWorstBuildOptions.BestAndWorst:
                    return CbcBestWorstBuildOptionsBinaryFormatter.BestAndWorst;
                case CbcBestWorstBuildOptions.BestOnly:
                    return CbcBestWorstBuildOptionsBinaryFormatter.BestOnly;
                case CbcBestWorstBuildOptions.WorstOnly:
                    return CbcBestWorstBuildOptionsBinaryFormatter.WorstOnly;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(options), options, null);
            }
        }

        /// <summary>
        /// Maps each of the eleven stored coding methods to the legacy enum member of the same
        /// name. Round-trip example: ContinuousPiecewise is saved by
        /// ToVariableCodingBinaryFormatter as ContinuousPiecewise and read back here as the same
        /// member.
        /// </summary>
        public static VariableCodingMethod ToVariableCoding(this VariableCodingMethodBinaryFormatter bfMethod)
        {
            switch (bfMethod)
            {
                case VariableCodingMethodBinaryFormatter.None:
                    return VariableCodingMethod.None;
                case VariableCodingMethodBinaryFormatter.CategoricalEffects:
                    return VariableCodingMethod.CategoricalEffects;
                case VariableCodingMethodBinaryFormatter.CategoricalDummyLastOmitted:
                    return VariableCodingMethod.CategoricalDummyLastOmitted;
                case VariableCodingMethodBinaryFormatter.CategoricalDummyFirstOmitted:
                    return VariableCodingMethod.CategoricalDummyFirstOmitted;
                case VariableCodingMethodBinaryFormatter.CategoricalDummyFull:
                    return VariableCodingMethod.CategoricalDummyFull;
                case VariableCodingMethodBinaryFormatter.CategoricalLinear:
                    return VariableCodingMethod.CategoricalLinear;
                case VariableCodingMethodBinaryFormatter.CategoricalLogLinear:
                    return VariableCodingMethod.CategoricalLogLinear;
                case VariableCodingMethodBinaryFormatter.ContinuousLinear:
                    return VariableCodingMethod.ContinuousLinear;
                case VariableCodingMethodBinaryFormatter.ContinuousLogLinear:
                    return VariableCodingMethod.ContinuousLogLinear;
                case VariableCodingMethodBinaryFormatter.ContinuousPiecewise:
                    return VariableCodingMethod.ContinuousPiecewise;
                case VariableCodingMethodBinaryFormatter.Excluded:
                    return VariableCodingMethod.Excluded;
                default:
                    // Any stored value outside the eleven listed members throws, which makes
                    // ToHbSettings fail.
                    throw new System.ArgumentOutOfRangeException(nameof(bfMethod), bfMethod, null);
            }
        }

        /// <summary>
        /// Reverse of ToVariableCoding over the same eleven members. Adding a coding method
        /// requires a new case in both switches.
        /// </summary>
        public static VariableCodingMethodBinaryFormatter ToVariableCodingBinaryFormatter(this VariableCodingMethod method)
        {
            switch (method)
            {
                case VariableCodingMethod.None:
                    return VariableCodingMethodBinaryFormatter.None;
                case VariableCodingMethod.CategoricalEffects:
                    return VariableCodingMethodBinaryFormatter.CategoricalEffects;
                case VariableCodingMethod.CategoricalDummyLastOmitted:
                    return VariableCodingMethodBinaryFormatter.CategoricalDummyLastOmitted;
                case VariableCodingMethod.CategoricalDummyFirstOmitted:
                    return VariableCodingMethodBinaryFormatter.CategoricalDummyFirstOmitted;
                case VariableCodingMethod.CategoricalDummyFull:
                    return VariableCodingMethodBinaryFormatter.CategoricalDummyFull;
                case VariableCodingMethod.CategoricalLinear:
                    return VariableCodingMethodBinaryFormatter.CategoricalLinear;
                case VariableCodingMethod.CategoricalLogLinear:
                    return VariableCodingMethodBinaryFormatter.CategoricalLogLinear;
                case VariableCodingMethod.ContinuousLinear:
                    return VariableCodingMethodBinaryFormatter.ContinuousLinear;
                case VariableCodingMethod.ContinuousLogLinear:
                    return VariableCodingMethodBinaryFormatter.ContinuousLogLinear;
                case VariableCodingMethod.ContinuousPiecewise:
                    return VariableCodingMethodBinaryFormatter.ContinuousPiecewise;
                case VariableCodingMethod.Excluded:
                    return VariableCodingMethodBinaryFormatter.Excluded;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(method), method, null);
            }
        }
        #endregion

        #region Covariates Specific Extensions

        /// <summary>
        /// Builds legacy covariate settings for the given settingsType, then overwrites the two
        /// prior settings through their Value wrappers and converts the alpha matrix description.
        /// </summary>
        public static CCovariatesSettings ToCovariatesSettings(this CovariatesSettingsBinaryFormatter bfSettings, EAnalysisSettings.Enum settingsType)
        {
            var legacySettings = new CCovariatesSettings(settingsType);

            // Prior degrees of freedom and prior variance are copied unchanged; no range checks
            // are applied in either direction.
            legacySettings.PriorDegreesOfFreedom.Value = bfSettings.PriorDegreesOfFreedom;
            legacySettings.PriorVariance.Value = bfSettings.PriorVariance;
            legacySettings.AlphaMatrixInfo = bfSettings.AlphaMatrixInfo.ToAlphaMatrixInfo();

            return legacySettings;
        }

        /// <summary>
        /// Reverse of ToCovariatesSettings. It takes no settingsType because the serializable
        /// object only holds values.
        /// </summary>
        public static CovariatesSettingsBinaryFormatter ToCovariatesSettingsBinaryFormatter(this CCovariatesSettings settings)
        {
            return new CovariatesSettingsBinaryFormatter
            {
                PriorDegreesOfFreedom = settings.PriorDegreesOfFreedom.Value,
                PriorVariance = settings.PriorVariance.Value,
                AlphaMatrixInfo = settings.AlphaMatrixInfo.ToAlphaMatrixInfoBinaryFormatter()
            };
        }

        /// <summary>
        /// Converts the alpha matrix description. The type goes through the enum helper, each
        /// covariate through ToCovariateVariableInfo into a new array, and the prior means and
        /// variances are assigned as they are.
        /// </summary>
        public static AlphaMatrixInfo ToAlphaMatrixInfo(this AlphaMatrixInfoBinaryFormatter bfInfo)
        {
            return new AlphaMatrixInfo
            {
                XmlType = bfInfo.XmlType.ToAlphaMatrixType(),
                XmlCovariates = bfInfo.XmlCovariates.Select(c => c.ToCovariateVariableInfo()).ToArray(),
                XmlPriorMeans = bfInfo.XmlPriorMeans,
                XmlPriorVariances = bfInfo.XmlPriorVariances
            };
        }

        /// <summary>
        /// Reverse of ToAlphaMatrixInfo with the same element-by-element covariate conversion.
        /// </summary>
        public static AlphaMatrixInfoBinaryFormatter ToAlphaMatrixInfoBinaryFormatter(this AlphaMatrixInfo info)
        {
            return new AlphaMatrixInfoBinaryFormatter
            {
                XmlType = info.XmlType.ToAlphaMatrixTypeBinaryFormatter(),
                XmlCovariates = info.XmlCovariates.Select(c => c.ToCovariateVariableInfoBinaryFormatter()).ToArray(),
                XmlPriorMeans = info.XmlPriorMeans,
                XmlPriorVariances = info.XmlPriorVariances
            };
        }

        /// <summary>
        /// Maps the three alpha matrix kinds (Default, CustomPrior, Covariates) by name. The type
        /// is qualified through the BinaryFormatter alias to the namespace.
        /// </summary>
        public static AlphaMatrixType ToAlphaMatrixType(this BinaryFormatter.AlphaMatrixTypeBinaryFormatter bfType)
        {
            switch (bfType)
            {
                case BinaryFormatter.AlphaMatrixTypeBinaryFormatter.Default:
                    return AlphaMatrixType.Default;
                case BinaryFormatter.AlphaMatrixTypeBinaryFormatter.CustomPrior:
                    return AlphaMatrixType.CustomPrior;
                case BinaryFormatter.AlphaMatrixTypeBinaryFormatter.Covariates:
                    return AlphaMatrixType.Covariates;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(bfType), bfType, null);
            }
        }

        /// <summary>
        /// Reverse of ToAlphaMatrixType over the same three members.
        /// </summary>
        public static BinaryFormatter.AlphaMatrixTypeBinaryFormatter ToAlphaMatrixTypeBinaryFormatter(this AlphaMatrixType type)
        {
            switch (type)
            {
                case AlphaMatrixType.Default:
                    return BinaryFormatter.AlphaMatrixTypeBinaryFormatter.Default;
                case AlphaMatrixType.CustomPrior:
                    return BinaryFormatter.AlphaMatrixTypeBinaryFormatter.CustomPrior;
                case AlphaMatrixType.Covariates:
                    return BinaryFormatter.AlphaMatrixTypeBinaryFormatter.Covariates;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Builds the legacy covariate info through its constructor, so argument order matters:
        /// include flag, label, type, then category count. The stored property is NumCategories,
        /// while the legacy one read by the reverse method is CategoryCount.
        /// </summary>
        public static CovariateVariableInfo ToCovariateVariableInfo(this CovariateVariableInfoBinaryFormatter bfInfo)
        {
            return new CovariateVariableInfo(
                bfInfo.Include,
                bfInfo.Label,
                bfInfo.Type.ToCovariateType(),
                bfInfo.NumCategories);
        }

        /// <summary>
        /// Reverse of ToCovariateVariableInfo. It passes the same four values in the same order to
        /// the serializable constructor.
        /// </summary>
        public static CovariateVariableInfoBinaryFormatter ToCovariateVariableInfoBinaryFormatter(this CovariateVariableInfo info)
        {
            return new CovariateVariableInfoBinaryFormatter(
                info.Include,
                info.Label,
                info.Type.ToCovariateTypeBinaryFormatter(),
                info.CategoryCount);
        }

        /// <summary>
        /// Only Categorical and Continuous are known. Any other stored value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static VariableType ToCovariateType(this CovariateTypeBinaryFormatter bfType)
        {
            switch (bfType)
            {
                case CovariateTypeBinaryFormatter.Categorical:
                    return VariableType.Categorical;
                case CovariateTypeBinaryFormatter.Continuous:
                    return VariableType.Continuous;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(bfType), bfType, null);
            }
        }

        /// <summary>
        /// Reverse of ToCovariateType; only Categorical and Continuous are accepted.
        /// </summary>
        public static CovariateTypeBinaryFormatter ToCovariateTypeBinaryFormatter(this VariableType type)
        {
            switch (type)
            {
                case VariableType.Categorical:
                    return CovariateTypeBinaryFormatter.Categorical;
                case VariableType.Continuous:
                    return CovariateTypeBinaryFormatter.Continuous;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
        #endregion

        #region Use Covariance Matrix
        /// <summary>
        /// Copies the enabled flag and the matrix across unchanged; there is no enum to map and
        /// nothing that can throw here.
        /// </summary>
        public static PriorCovarianceMatrixInfo ToPriorCovarianceMatrixInfo(this PriorCovarianceMatrixInfoBinaryFormatter bfInfo)
        {
            return new PriorCovarianceMatrixInfo
            {
                Enabled = bfInfo.Enabled,
                Matrix = bfInfo.Matrix
            };
        }

        /// <summary>
        /// Reverse of ToPriorCovarianceMatrixInfo with the same two values.
        /// </summary>
        public static PriorCovarianceMatrixInfoBinaryFormatter ToPriorCovarianceMatrixInfoBinaryFormatter(this PriorCovarianceMatrixInfo info)
        {
            return new PriorCovarianceMatrixInfoBinaryFormatter
            {
                Enabled = info.Enabled,
                Matrix = info.Matrix
            };
        }
        #endregion

        #region File-Write Options Helpers

        /// <summary>
        /// Maps a stored report file format, accepting only REPORT_XLSX and REPORT_XLS.
        /// ToHbSettings calls it once per element of the report option list.
        /// </summary>
        public static ReportFileOptions ToReportOptions(this ReportFileOptionsBinaryFormatter bfOptions)
        {
            switch (bfOptions)
            {
                case ReportFileOptionsBinaryFormatter.REPORT_XLSX:
                    return ReportFileOptions.REPORT_XLSX;
                case ReportFileOptionsBinaryFormatter.REPORT_XLS:
                    return ReportFileOptions.REPORT_XLS;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(bfOptions), bfOptions, null);
            }
        }

        /// <summary>
        /// Reverse of ToReportOptions; called once per element when the report option list is
        /// saved.
        /// </summary>
        public static ReportFileOptionsBinaryFormatter ToReportOptionsBinaryFormatter(this ReportFileOptions options)
        {
            switch (options)
            {
                case ReportFileOptions.REPORT_XLSX:
                    return ReportFileOptionsBinaryFormatter.REPORT_XLSX;
                case ReportFileOptions.REPORT_XLS:
                    return ReportFileOptionsBinaryFormatter.REPORT_XLS;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(options), options, null);
            }
        }

        /// <summary>
        /// Maps a stored utility file format over five members: XLSX, XLS, HBU, UTL and ONLINE_SIM.
        /// ToHbSettings calls it once per element of the utility option list.
        /// </summary>
        public static UtilityFileOptions ToUtilityOptions(this UtilityFileOptionsBinaryFormatter bfOptions)
        {
            switch (bfOptions)
            {
                case UtilityFileOptionsBinaryFormatter.UTILITIES_XLSX:
                    return UtilityFileOptions.UTILITIES_XLSX;
                case UtilityFileOptionsBinaryFormatter.UTILITIES_XLS:
                    return UtilityFileOptions.UTILITIES_XLS;
                case UtilityFileOptionsBinaryFormatter.UTILITIES_HBU:
                    return UtilityFileOptions.UTILITIES_HBU;
                case UtilityFileOptionsBinaryFormatter.UTILITIES_UTL:
                    return UtilityFileOptions.UTILITIES_UTL;
                case UtilityFileOptionsBinaryFormatter.UTILITIES_ONLINE_SIM:
                    return UtilityFileOptions.UTILITIES_ONLINE_SIM;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(bfOptions), bfOptions, null);
            }
        }

        /// <summary>
        /// Reverse of ToUtilityOptions over the same five members. A new format must be listed in
        /// both switches for a save and load to return the same list.
        /// </summary>
        public static UtilityFileOptionsBinaryFormatter ToUtilityOptionsBinaryFormatter(this UtilityFileOptions options)
        {
            switch (options)
            {
                case UtilityFileOptions.UTILITIES_XLSX:
                    return UtilityFileOptionsBinaryFormatter.UTILITIES_XLSX;
                case UtilityFileOptions.UTILITIES_XLS:
                    return UtilityFileOptionsBinaryFormatter.UTILITIES_XLS;
                case UtilityFileOptions.UTILITIES_HBU:
                    return UtilityFileOptionsBinaryFormatter.UTILITIES_HBU;
                case UtilityFileOptions.UTILITIES_UTL:
                    return UtilityFileOptionsBinaryFormatter.UTILITIES_UTL;
                case UtilityFileOptions.UTILITIES_ONLINE_SIM:
                    return UtilityFileOptionsBinaryFormatter.UTILITIES_ONLINE_SIM;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(options), options, null);
            }
        }
        #endregion
    }
}
