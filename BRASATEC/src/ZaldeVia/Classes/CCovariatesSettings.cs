/*
 * Holds the prior settings for a hierarchical Bayes analysis: prior degrees of freedom, prior
 * variance, and an alpha matrix description with custom prior means, variances and covariates. The
 * analysis type given to the constructor fixes the default prior variance, and both prior settings
 * are built with their allowed ranges at construction. Values travel through three paths that
 * carry the same content: the line-based study file (Save and Load), the clipboard XML element
 * (GetElement and SetElement), and Clone. Equals, IsDefault, QueryErrors and the summary all read
 * these same fields.
 */
#region Using directives

using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Application.Abstractions;
using System.Xml.Linq;
using BRASATEC.ZaldeVia.ViewModels;


#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Implements ISupportErrorQueries so that the range and custom-prior checks in QueryErrors can
    /// be reported. Copy, load, save and clipboard members override DataClipboardModel.
    /// </summary>
    public class CCovariatesSettings : DataClipboardModel<CCovariatesSettings>,
       ISupportErrorQueries
    {

        #region Private Settings

        private const Int32 CurrentVersion = 1;
        private const Int32 doFDefault = 5;
        /// <summary>
        /// Analysis type chosen at construction. It selects the default prior variance, is compared
        /// in Equals and is reused by Clone, but neither Save nor GetElement writes it, so a loaded
        /// object keeps the type it was constructed with.
        /// </summary>
        private readonly EAnalysisSettings.Enum m_enumSettings;
        /// <summary>
        /// Degrees of freedom are allowed from 2 to 1,000,000; QueryErrors checks this through the
        /// setting's IsValid.
        /// </summary>
        private const Int32 doFMin = 2;
        private const Int32 doFMax = 1000000;
        /// <summary>
        /// The default variance of 2 applies to every analysis type except the three listed in
        /// GetDefaultPriorVariance, which use 1.
        /// </summary>
        private const double pVDefault = 2;
        private const double pVDefaultMaxDiffACBCAndCBC = 1;
        private const Double pVarMin = 0.01;
        private const Double pVarMax = 100;

        #endregion

        #region Public Properties

        /// <summary>
        /// Alpha matrix type that the summary treats as unchanged; the constructor sets it to
        /// Default.
        /// </summary>
        public AlphaMatrixType AlphaMatrixTypeDefault { get; set; }
        public IntegerSetting PriorDegreesOfFreedom { get; set; }
        public DoubleSetting PriorVariance { get; set; }
        public AlphaMatrixInfo AlphaMatrixInfo { get; set; }
       

        #endregion

        #region Constructors

        public CCovariatesSettings(EAnalysisSettings.Enum enumSettings)
        {
            m_enumSettings = enumSettings;
            //Default type = basic matrix
            AlphaMatrixTypeDefault = AlphaMatrixType.Default;

            // GetDefaultPriorVariance reads m_enumSettings, so that field must be assigned before
            // this call.
            InitDoFAndPVar();

            AlphaMatrixInfo = new AlphaMatrixInfo();
           
        }

        private void InitDoFAndPVar()
        {

            PriorDegreesOfFreedom = new IntegerSetting(GetDefaultDegreesOfFreedom(), doFMin, doFMax);
            PriorVariance = new DoubleSetting(GetDefaultPriorVariance(), pVarMin, pVarMax);
        }

        private Double GetDefaultPriorVariance()
        {
           
            // For example, CBC_HB gives 1, while any type not listed here falls through to 2.
            switch (m_enumSettings)
            {
                case EAnalysisSettings.Enum.MAXDIFF_HB:
                case EAnalysisSettings.Enum.ACBC_HB:
                case EAnalysisSettings.Enum.CBC_HB:
                    return pVDefaultMaxDiffACBCAndCBC;
                
                default:
                    return pVDefault;
            }
        }

        private int GetDefaultDegreesOfFreedom()
        {
            return doFDefault;
        }

        /// <summary>
        /// Called by Deserialization - private
        /// </summary>
        private CCovariatesSettings() : this(EAnalysisSettings.Enum.CBC_HB)
        { }

        #endregion

        #region Overrides

        /// <summary>
        /// Compares the analysis type, both prior values, the alpha matrix type, the custom means
        /// and variances, and finally the labels of included covariates. Excluded covariates are
        /// ignored, so two objects that differ only in an unchecked covariate are equal.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            CCovariatesSettings o = (CCovariatesSettings)obj;

            if (m_enumSettings != o.m_enumSettings)
                return false;

            if (PriorDegreesOfFreedom.Value != o.PriorDegreesOfFreedom.Value)
                return false;
            if (PriorVariance?.Value != o.PriorVariance?.Value)
                return false;
            if (AlphaMatrixInfo.Type != o.AlphaMatrixInfo.Type)
                return false;

            // Arrays are compared only when at least one side has them; the helper then treats one
            // null and one non-null array as unequal.
            if (AlphaMatrixInfo.CustomPriorAlphaMeans != null || o.AlphaMatrixInfo.CustomPriorAlphaMeans != null)
            {
                if (!CheckAlphaMeans(AlphaMatrixInfo.CustomPriorAlphaMeans, o.AlphaMatrixInfo.CustomPriorAlphaMeans))
                    return false;
            }

            if (AlphaMatrixInfo.CustomPriorAlphaVariances != null || o.AlphaMatrixInfo.CustomPriorAlphaVariances != null)
            {
                if (!CheckAlphaVariances(AlphaMatrixInfo.CustomPriorAlphaVariances, o.AlphaMatrixInfo.CustomPriorAlphaVariances))
                    return false;
            }


            // Order matters: included labels [a, b] and [b, a] compare unequal through
            // SequenceEqual.
            if (!AlphaMatrixInfo.CovariateInfo.Where(v => v.Include).Select(v => v.Label).SequenceEqual(
                    o.AlphaMatrixInfo.CovariateInfo.Where(v => v.Include).Select(v => v.Label)
                    ))
                return false;
            return true;
        }

        private bool CheckAlphaMeans(double[] means1, double[] means2)
        {
            if (means1 == null && means2 == null)
                return true;
            if (means1 == null || means2 == null)
                return false;

            return means1.CompareTo(means2);
        }

        private bool CheckAlphaVariances(double[,] twoD1, double[,] twoD2)
        {
            if (twoD1 == null && twoD2 == null)
                return true;
            if (twoD1 == null || twoD2 == null)
                return false;

            return twoD1.CompareTo(twoD2);
        }

        /// <summary>
        /// Combines the values by multiplication, starting from 71. Covariates and custom arrays
        /// enter only through AlphaMatrixInfo's own hash.
        /// </summary>
        public override Int32 GetHashCode()
        {

            return 71 * m_enumSettings.GetHashCode()
                * PriorDegreesOfFreedom.Value.GetHashCode()
                * PriorVariance.Value.GetHashCode()
                * AlphaMatrixInfo.GetHashCode();
        }

        public override CCovariatesSettings Clone()
        {

            // Building the clone with the same analysis type gives it the same defaults and ranges
            // before the current values are copied over.
            CCovariatesSettings clone = new CCovariatesSettings(m_enumSettings);

            clone.PriorDegreesOfFreedom.Value = PriorDegreesOfFreedom.Value;
            clone.PriorVariance.Value = PriorVariance.Value;
            clone.AlphaMatrixInfo = AlphaMatrixInfo.Clone();

            return clone;
        }

       
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params Object[] args)
        {
            // Only version 1 is accepted. Any other number throws an exception that reports the
            // current stream line.
            Int32 version = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> del;
            Boolean convert = true;
            switch (version)
            {
                case CurrentVersion:
                    del = ReadStudyFileCurrentVersion;
                    convert = false;
                    break;
                
                default:
                    throw new Exception(String.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (convert)
            {
                if (!studyFile.ShouldConvert(projectConversion))
                    throw new StudyConversionCancelException("The study load has been canceled.");
            }

            // Execute particular del
            del(studyFile);
        }


        /// <summary>
        /// Writes the version, degrees of freedom, variance and the AlphaMatrixInfo XML text block,
        /// in that order. ReadStudyFileCurrentVersion reads them back in the same order, so both
        /// methods must change together.
        /// </summary>
        public override void Save(StudyFile studyFile, params Object[] args)
        {
            // Header
            studyFile.Stream.WriteLine(CurrentVersion);

            // Data
            studyFile.Stream.WriteLine(PriorDegreesOfFreedom.Value);
            studyFile.Stream.WriteLine(PriorVariance.Value);

            studyFile.Stream.WriteTextBlock(XmlSerializer<AlphaMatrixInfo>.WriteToString(AlphaMatrixInfo,""));

        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            PriorDegreesOfFreedom.Value = oStudyFile.Stream.ReadLineInt32();
            PriorVariance.Value = oStudyFile.Stream.ReadLineDouble();

            string xml = oStudyFile.Stream.ReadTextBlock();
            // Renames AlphaMatrix element tags to AlphaMatrixInfo before deserializing. For
            // example, <AlphaMatrix a="1"> becomes <AlphaMatrixInfo a="1"> and </AlphaMatrix>
            // becomes </AlphaMatrixInfo>. The word boundary leaves tags that are already named
            // AlphaMatrixInfo unchanged.
            xml = Regex.Replace(xml, "(\\<\\/?AlphaMatrix\\b)([^>]*\\>)", "$1Info$2");
            AlphaMatrixInfo = BRASATEC.Data.XmlSerializers.Core.XmlSerializer<AlphaMatrixInfo>.ReadFromString(xml, "");
        }

        #endregion

        #region Clipboard Data Support

        /// <summary>
        /// GetElement writes this element name and version, and SetElement checks them.
        /// </summary>
        public const String ClipboardXmlElementName = "covariatessettings";
        private const String ClipboardXmlCurrentVersion = "1";

        public override String ElementName { get { return CCovariatesSettings.ClipboardXmlElementName; } }

        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("priordegreesoffreedom", PriorDegreesOfFreedom.Value),
                new XElement("priorvariance", PriorVariance.Value),
                new XElement("alphamatrixinfo", BRASATEC.Data.XmlSerializers.Core.XmlSerializer<AlphaMatrixInfo>.WriteToString(AlphaMatrixInfo, ""))
                );
        }

        public override void SetElement(XElement xml)
        {
            // An element with a different name or version is ignored, and the current values stay
            // as they are.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                PriorDegreesOfFreedom.Value = (Int32)xml.Element("priordegreesoffreedom");
                PriorVariance.Value = (Double)xml.Element("priorvariance");
                AlphaMatrixInfo = BRASATEC.Data.XmlSerializers.Core.XmlSerializer<AlphaMatrixInfo>.ReadFromString(XElementHelper.Text(xml.Element("alphamatrixinfo")), "");
            }
        }

        public static CCovariatesSettings FromXml(XElement xml)
        {
            // The private constructor is used, so the result is built as CBC_HB regardless of
            // which analysis the clipboard data came from.
            CCovariatesSettings covariateSettings = new CCovariatesSettings();
            covariateSettings.SetElement(xml);
            return covariateSettings;
        }


        #endregion

        #region ISupportSilentDataDelete Members

        /// <summary>
        /// True only when both priors equal their analysis defaults and the alpha matrix type is
        /// Default. AlphaMatrixInfo.IsDefault does not look at custom arrays or covariates.
        /// </summary>
        internal Boolean IsDefault()
        {
            return PriorDegreesOfFreedom == GetDefaultDegreesOfFreedom() &&
                PriorVariance == GetDefaultPriorVariance() &&
                AlphaMatrixInfo.IsDefault();
        }

        /// <summary>
        /// Restores each setting's Default value and replaces AlphaMatrixInfo with a fresh
        /// instance. The setting objects themselves are kept, so their ranges stay in place.
        /// </summary>
        internal void Reset()
        {
            PriorDegreesOfFreedom.Value = PriorDegreesOfFreedom.Default;
            PriorVariance.Value = PriorVariance.Default;

            AlphaMatrixInfo = new AlphaMatrixInfo();
        }

        #endregion

        #region ISupportErrorQueries Members

        IEnumerable<ErrorQueryResult> ISupportErrorQueries.QueryErrors(IDictionary<string, object> dependencies)
        {
            return QueryErrors().ToErrorQueryResults();
        }

        /// <summary>
        /// Collects every error instead of stopping at the first one. Each range message gives the
        /// current value and the allowed bounds; for example, a variance of 150 reports that it
        /// must be between 0.01 and 100.
        /// </summary>
        public IEnumerable<ErrorQueryInfo> QueryErrors(params Object[] args)
        {
            // Create list of errors
            ErrorQueryList errors = new ErrorQueryList();

            // Prior Variance
            if (!PriorVariance.IsValid)
                errors.Add(ErrorQueryType.Error, string.Format("Error: The '{0}' ({1}) must be between {2} and {3}.", "Prior variance", PriorVariance.Value, PriorVariance.Min, PriorVariance.Max));

            // Prior Degrees of Freedom
            if (!PriorDegreesOfFreedom.IsValid)
                errors.Add(ErrorQueryType.Error, string.Format("Error: The '{0}' ({1}) must be between {2} and {3}.", "Prior degrees of freedom", PriorDegreesOfFreedom.Value, PriorDegreesOfFreedom.Min, PriorDegreesOfFreedom.Max));

            // Covariates

            if (AlphaMatrixInfo.XmlType==AlphaMatrixType.CustomPrior)
            {
                // For a custom prior, the means must be present and non-empty.
                if (AlphaMatrixInfo.CustomPriorAlphaMeans == null || AlphaMatrixInfo.CustomPriorAlphaMeans.Length == 0)
                    errors.Add(ErrorQueryType.Error, "Error: Custom Prior Alpha number of Prior Means must be greater than 0.");
            }

            if (AlphaMatrixInfo.XmlType == AlphaMatrixType.CustomPrior)
            {
                // Length on a two-dimensional array counts all cells, so any non-empty matrix
                // passes this check.
                if (AlphaMatrixInfo.CustomPriorAlphaVariances == null || AlphaMatrixInfo.CustomPriorAlphaVariances.Length == 0)
                    errors.Add(ErrorQueryType.Error, "Error: Custom Prior Alpha number of Prior Variances must be greater than 0.");
            }

            if (AlphaMatrixInfo.XmlType == AlphaMatrixType.CustomPrior)
            {
                // The variances must form a square matrix sized to the means: 3 means need a 3 by
                // 3 matrix. A null array also fails here, so a missing array produces two
                // messages.
                if (AlphaMatrixInfo.CustomPriorAlphaMeans == null || AlphaMatrixInfo.CustomPriorAlphaVariances == null
                    || AlphaMatrixInfo.CustomPriorAlphaVariances.ColumnCount() != AlphaMatrixInfo.CustomPriorAlphaMeans.Length
                    || AlphaMatrixInfo.CustomPriorAlphaVariances.RowCount() != AlphaMatrixInfo.CustomPriorAlphaMeans.Length)
                    errors.Add(ErrorQueryType.Error, "Error: Custom Prior Alpha number of Prior Variances must be equal to the number of Prior Means.");
            }

            return errors;
        }

        #endregion

        #region Summary

        /// <summary>
        /// Lists only the settings that differ from their defaults; an object with all defaults
        /// gives an empty list.
        /// </summary>
        public IEnumerable<BasicSettingViewModel> GetAnalysisSettingsSummary()
        {
            List<BasicSettingViewModel> view = new List<BasicSettingViewModel>();

            if (this.PriorDegreesOfFreedom.Value != PriorDegreesOfFreedom.Default)
            {
                view.Add(new BasicSettingViewModel { Label = "Prior degrees of freedom", Value = this.PriorDegreesOfFreedom.Value.ToString() });
            }

            // Compared with the analysis-specific default rather than the setting's Default
            // property, unlike the degrees of freedom above.
            if (this.PriorVariance.Value != GetDefaultPriorVariance())
            {
                view.Add(new BasicSettingViewModel { Label = "Prior variance", Value = this.PriorVariance.Value.ToString() });
            }

            if (AlphaMatrixInfo.Type != AlphaMatrixTypeDefault)
            {
                view.Add(new BasicSettingViewModel { Label = "Alpha matrix type", Value = AlphaMatrixInfo.Type.ToString() });
            }

            // The covariate count is shown only for the Covariates type with at least one included
            // covariate.
            if (AlphaMatrixInfo.Type == AlphaMatrixType.Covariates && AlphaMatrixInfo.NumIncludedCovariates > 0)
            {
                view.Add(new BasicSettingViewModel { Label = "Number of included covariates", Value = AlphaMatrixInfo.NumIncludedCovariates.ToString() });
            }

            return view;
        }

        #endregion
    }
}
