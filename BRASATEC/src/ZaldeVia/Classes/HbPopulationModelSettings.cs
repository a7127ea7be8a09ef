/*
 * Holds the population-model settings of an HB run: an integer prior degrees of freedom, a double
 * prior variance, a prior covariance matrix description and an alpha matrix description. The same
 * four values move through several paired forms: clipboard XML (GetElement/SetElement), the
 * versioned project text stream (Save/Load), and a flat string dictionary
 * (ToSettingsDictionary/LoadFromSettingsDictionary). In each form the two numbers come first and
 * the two matrix objects second. Matrix objects are stored as serialized XML or through dictionary
 * serialization, and each loader reads them back in the order its writer used. Equality, hashing,
 * cloning, default checks, a summary of non-default values and error queries sit on top of the
 * same four values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.AlphaMatrixInfo.SettingsSerialization;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo.SettingsSerialization;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.ZaldeVia.Classes
{
    public class HbPopulationModelSettings
        : ICloneable<HbPopulationModelSettings>, IEquatable<HbPopulationModelSettings>, IClipboardXml, IPersistProjectData, ISupportErrorQueries, ISerializeSettings
    {
        #region Constructor

        public HbPopulationModelSettings()
        {
            AlphaMatrixInfo = new AlphaMatrixInfo();

            // The two setting objects are created once and never replaced, because their
            // properties are get-only. Reset, Clone and every loader assign their Value instead.
            PriorDegreesOfFreedom = new IntegerSetting(5, 2, 1000000);
            PriorVariance = new DoubleSetting(1.0, 0.01, 100);
            PriorCovarianceMatrixInfo = new PriorCovarianceMatrixInfo();
        }

        #endregion //Constructor

        #region Properties

        public IntegerSetting PriorDegreesOfFreedom { get; }

        public DoubleSetting PriorVariance { get; }

        /// <summary>
        /// Internally settable because ResetDefaults, Clone, SetElement and the loaders replace the
        /// whole matrix object rather than editing it.
        /// </summary>
        public PriorCovarianceMatrixInfo PriorCovarianceMatrixInfo { get; internal set; }

        public AlphaMatrixInfo AlphaMatrixInfo { get; internal set; }

        #endregion //Properties
        
        #region Methods

        /// <summary>
        /// The casts read the settings' current values for comparison against their Default; both
        /// matrix objects must also report their own defaults.
        /// </summary>
        public bool IsDefault()
        {
            return
               (int)PriorDegreesOfFreedom == PriorDegreesOfFreedom.Default &&
               (double)PriorVariance == PriorVariance.Default &&
               PriorCovarianceMatrixInfo.IsDefault() &&
               AlphaMatrixInfo.IsDefault()
               ;
        }

        public void ResetDefaults()
        {
            PriorDegreesOfFreedom.Value = PriorDegreesOfFreedom.Default;
            PriorVariance.Value = PriorVariance.Default;
            PriorCovarianceMatrixInfo = new PriorCovarianceMatrixInfo();
            AlphaMatrixInfo = new AlphaMatrixInfo();
        }

        /// <summary>
        /// Lists only values that differ from their defaults, so an all-default instance returns an
        /// empty dictionary. The covariate count is added only for the Covariates alpha type when
        /// at least one covariate is included.
        /// </summary>
        public IDictionary<string, string> GetAnalysisSettingsSummary()
        {
            var dict = new Dictionary<string, string>();
            if ((int)PriorDegreesOfFreedom != PriorDegreesOfFreedom.Default)
            {
                // ToString here uses the current culture, unlike the invariant-culture parsing in
                // LoadFromSettingsDictionary.
                dict["Prior degrees of freedom"] = PriorDegreesOfFreedom.Value.ToString();
            }
            if ((double)PriorVariance != PriorVariance.Default)
            {
                dict["Prior variance"] = PriorVariance.Value.ToString();
            }
            if (PriorCovarianceMatrixInfo.Enabled)
            {
                dict["Use custom prior covariance matrix"] = "Yes";
            }
            if (AlphaMatrixInfo.Type != AlphaMatrixType.Default)
            {
                dict["Alpha matrix type"] = AlphaMatrixInfo.Type.ToString();
            }
            if (AlphaMatrixInfo.Type == AlphaMatrixType.Covariates && AlphaMatrixInfo.NumIncludedCovariates > 0)
            {
                dict["Number of included covariates"] = AlphaMatrixInfo.NumIncludedCovariates.ToString();
            }
            return dict;
        }

        public override bool Equals(object obj)
        {
            var set = obj as HbPopulationModelSettings;

            // Null or any other type compares unequal; matching instances go on to the typed
            // Equals.
            return set != null && Equals(set);
        }

        public override int GetHashCode()
        {
            // Combines the four parts with the usual 17/31 multiply-add; unchecked lets the
            // multiplication wrap instead of throwing on overflow.
            int hash = 17;

            unchecked
            {
                hash = hash * 31 + PriorDegreesOfFreedom.Value.GetHashCode();
                hash = hash * 31 + PriorVariance.Value.GetHashCode();
                hash = hash * 31 + PriorCovarianceMatrixInfo.GetHashCode();
                hash = hash * 31 + AlphaMatrixInfo.GetHashCode();
            }

            return hash;
        }

        #endregion //Methods

        #region ICloneable<HbPopulationModelSettings> Members 

        public HbPopulationModelSettings Clone()
        {
            // Starts from a fresh instance so the clone gets its own setting objects. Only their
            // values are copied, and both matrix objects are cloned rather than shared.
            var set = new HbPopulationModelSettings();

            set.PriorDegreesOfFreedom.Value = PriorDegreesOfFreedom.Value;
            set.PriorVariance.Value = PriorVariance.Value;
            set.PriorCovarianceMatrixInfo = PriorCovarianceMatrixInfo.Clone();
            set.AlphaMatrixInfo = AlphaMatrixInfo.Clone();
            return set;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion //ICloneable<HbPopulationModelSettings> Members

        #region IEquatable<HbPopulationModelSettings> Members 

        /// <summary>
        /// When neither instance has included covariates, the alpha matrices are not compared at
        /// all.
        /// </summary>
        public bool Equals(HbPopulationModelSettings other)
        {
            // other must not be null, since its members are read directly; Equals(object) filters
            // null out first. Both matrix objects are compared by their serialized XML text rather
            // than by their own Equals.
            if (PriorDegreesOfFreedom.Value == other.PriorDegreesOfFreedom.Value &&
                PriorVariance?.Value == other.PriorVariance?.Value &&
                XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(PriorCovarianceMatrixInfo) == XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(other.PriorCovarianceMatrixInfo) &&
                 ((AlphaMatrixInfo.NumIncludedCovariates == 0 && other.AlphaMatrixInfo.NumIncludedCovariates == 0) ||
                     XmlSerializer<AlphaMatrixInfo>.WriteToString(AlphaMatrixInfo) == XmlSerializer<AlphaMatrixInfo>.WriteToString(other.AlphaMatrixInfo)))
            {
                return true;
            }
            return false;
        }

        #endregion //IEquatable<HbPopulationModelSettings> Members

        #region IClipboardXml Members 

        /// <summary>
        /// SetElement accepts only this version; XML with any other version string is ignored.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "hbpopulationmodelsettings";
        public string ElementName
        {
            get
            {
                return ClipboardXmlElementName;
            }
        }

        public XElement GetElement()
        {
            // Each matrix object is embedded as its serialized XML text in the element's value,
            // not as nested child elements.
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("priordegreesoffreedom", PriorDegreesOfFreedom.Value),
                new XElement("priorvariance", PriorVariance.Value),
                new XElement("priorcovariancematrixinfo", XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(PriorCovarianceMatrixInfo)),
                new XElement("alphamatrixinfo", XmlSerializer<AlphaMatrixInfo>.WriteToString(AlphaMatrixInfo)));
        }

        public void SetElement(XElement xml)
        {
            // When the element name or version does not match, nothing is assigned and the current
            // values stay. XElement.Attribute returns null for a missing version attribute, so
            // reading its Value then throws.
            if (xml.Name == ClipboardXmlElementName &&
            xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                PriorDegreesOfFreedom.Value = (int)xml.Element("priordegreesoffreedom");
                PriorVariance.Value = (double)xml.Element("priorvariance");
                PriorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString((string)xml.Element("priorcovariancematrixinfo"));
                AlphaMatrixInfo = XmlSerializer<AlphaMatrixInfo>.ReadFromString(xml.Element("alphamatrixinfo").ToPCNewLine());
            }
        }
        #endregion //IClipboardXml Members

        /// <summary>
        /// Because SetElement ignores mismatched XML, this returns an all-default instance for such
        /// input.
        /// </summary>
        public static HbPopulationModelSettings FromXml(XElement xml)
        {
            var settings = new HbPopulationModelSettings();
            settings.SetElement(xml);
            return settings;
        }

        #region IPersistProjectData Members 

        /// <summary>
        /// Save always writes this version; Load also reads version 1 for conversion.
        /// </summary>
        const int CurrentFileVersion = 2;
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int fileVersion = reader.ReadLineInt32();
            // A file older than version 2 is read only if the reader agrees to convert; otherwise
            // loading is cancelled with ProjectConversionCanceledException.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }
            switch (fileVersion)
            {
                case 1:
                    {
                        // Version 1 holds only one XML block, which carries the alpha matrix.
                        // PriorCovarianceMatrixInfo keeps whatever value it had before Load.
                        PriorDegreesOfFreedom.Value = reader.ReadLineInt32();
                        PriorVariance.Value = reader.ReadLineDouble();
                        string priorCovarianceMatrixXML = reader.ReadTextBlock();
                        // Renames the matrix tags to the Info type's element names. For example,
                        // "<AlphaMatrix a=\"1\">" becomes "<AlphaMatrixInfo a=\"1\">" and
                        // "</AlphaMatrix>" becomes "</AlphaMatrixInfo>". The \b stops the pattern
                        // from matching a tag that is already "<AlphaMatrixInfo", so renamed tags
                        // are left alone.
                        AlphaMatrixInfo = XmlSerializer<AlphaMatrixInfo>.ReadFromString(Regex.Replace(priorCovarianceMatrixXML, @"(\<\/?AlphaMatrix\b)([^>]*\>)", "$1Info$2"));
                        break;
                    }
                case 2:
                    {
                        PriorDegreesOfFreedom.Value = reader.ReadLineInt32();
                        PriorVariance.Value = reader.ReadLineDouble();

                        string priorCovarianceMatrixXML = reader.ReadTextBlock();
                        // Applies the same tag rename to the prior covariance block, which comes
                        // before the alpha matrix block in version 2 files.
                        PriorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString(Regex.Replace(priorCovarianceMatrixXML, @"(\<\/?PriorCovarianceMatrix\b)([^>]*\>)", "$1Info$2"));

                        priorCovarianceMatrixXML = reader.ReadTextBlock();
                        AlphaMatrixInfo = XmlSerializer<AlphaMatrixInfo>.ReadFromString(Regex.Replace(priorCovarianceMatrixXML, @"(\<\/?AlphaMatrix\b)([^>]*\>)", "$1Info$2"));
                        break;
                    }
                default:
                    // Any other version, including ones newer than 2, is rejected with the
                    // reader's current line.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Writes the version 2 layout in the exact order that case 2 of Load reads it back.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(PriorDegreesOfFreedom.Value);
            writer.WriteLine(PriorVariance.Value);
            writer.WriteTextBlock(XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(PriorCovarianceMatrixInfo));
            writer.WriteTextBlock(XmlSerializer<AlphaMatrixInfo>.WriteToString(AlphaMatrixInfo));
        }

        #endregion //IPersistProjectData Members

        #region ISupportErrorQueries Members

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> disabledTypes = null)
        {
            // The variance check comes before the degrees of freedom check, and alpha matrix
            // errors are appended after both; the prior covariance matrix is not queried.
            var errors = new ErrorQueryResultList();
            if (!PriorVariance.IsValid)
            {
                errors.Add(ErrorQueryResultType.Error, string.Format("Error: The 'Prior variance' ({0}) must be between {1} and {2}.", PriorVariance.Value, PriorVariance.Min, PriorVariance.Max));
            }
            if (!PriorDegreesOfFreedom.IsValid)
            {
                errors.Add(ErrorQueryResultType.Error, string.Format("Error: The 'Prior degrees of freedom' ({0}) must be between {1} and {2}.", PriorDegreesOfFreedom.Value, PriorDegreesOfFreedom.Min, PriorDegreesOfFreedom.Max));
            }
            errors.AddRange(AlphaMatrixInfo.QueryErrors(disabledTypes));

            return errors;
        }

        #endregion //ISupportErrorQueries Members

        #region ISerializeSettings Members

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // The "Version" entry is "1" for this dictionary format, which is separate from the
            // file version constant. LoadFromSettingsDictionary never reads it back.
            var dict = new Dictionary<string, string>
            {
                {SerializationSettingHelpers.CreateKey(key, "Version"), "1"},
                {
                    SerializationSettingHelpers.CreateKey(key, "PriorDegreesOfFreedom"),
                    SerializationSettingHelpers.Serialize((int)PriorDegreesOfFreedom)
                },
                {
                    SerializationSettingHelpers.CreateKey(key, "PriorVariance"),
                    SerializationSettingHelpers.Serialize((double)PriorVariance)
                }
            };

            dict.Serialize(SerializationSettingHelpers.CreateKey(key, "PriorCovarianceMatrixInfo"), PriorCovarianceMatrixInfo, dependencies);
            dict.Serialize(SerializationSettingHelpers.CreateKey(key, "AlphaMatrixInfo"), (IAlphaMatrixInfo)AlphaMatrixInfo, dependencies);    //'cast' is needed to 'resolve' the Serialize method to use to avoid a runtime exception!

            return dict;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            // Every key must be present, since the dictionary indexer throws for a missing key.
            // Variance is parsed with invariant culture to match the serialized form.
            PriorDegreesOfFreedom.Value =
                Convert.ToInt32(settings[SerializationSettingHelpers.CreateKey(key, "PriorDegreesOfFreedom")]);
            PriorVariance.Value =
                Convert.ToDouble(settings[SerializationSettingHelpers.CreateKey(key, "PriorVariance")],
                    CultureInfo.InvariantCulture);

            PriorCovarianceMatrixInfo =
                settings.GetPriorCovarianceMatrixInfo(SerializationSettingHelpers.CreateKey(key,
                    "PriorCovarianceMatrixInfo"), dependencies);
            AlphaMatrixInfo =
                settings.GetAlphaMatrixInfo(SerializationSettingHelpers.CreateKey(key, "AlphaMatrixInfo"), dependencies);
        }
        #endregion
    }


}
