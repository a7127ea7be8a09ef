/*
 * Holds the two settings for None threshold calibration: the purchase-intent threshold and the
 * name of the source utility run. It moves them through clipboard XML, a line-based project file
 * and a flat settings dictionary, and builds a display summary. Equals, GetHashCode and Clone all
 * use exactly these two values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.ZaldeVia.Classes {
    public class AcbcNoneThresholdSettings :
        ICloneable<AcbcNoneThresholdSettings>,
        IClipboardXml,
        IPersistProjectData,
        ISerializeSettings {

        /// <summary>
        /// Defaults to threshold 3 and an empty run name; the analyzer refuses to run until a run
        /// name is set.
        /// </summary>
        public AcbcNoneThresholdSettings() {
            Threshold = 3;
            UtilityRunName = string.Empty;
        }

        public double Threshold { get; set; }

        public string UtilityRunName { get; set; }

        /// <summary>
        /// An empty run name shows a prompt to choose a run instead of the name. The threshold is
        /// formatted with the current culture.
        /// </summary>
        public IDictionary<string, string> GetAnalysisSettingsSummary() {
            return new Dictionary<string, string> {
                {"Threshold", Threshold.ToString()},
                {"Utility run name", string.IsNullOrEmpty(UtilityRunName) ? "Open analysis settings to choose an analysis run" : UtilityRunName }
            };
        }

        /// <summary>
        /// Equality uses ==, so a NaN threshold (the default from LoadFromSettingsDictionary when
        /// the key is missing) never compares equal, not even to a clone.
        /// </summary>
        public override bool Equals(object obj) {
            if(obj is AcbcNoneThresholdSettings settings) {
                return Threshold == settings.Threshold &&
                    UtilityRunName == settings.UtilityRunName;
            }

            return false;
        }

        /// <summary>
        /// Combines both values with the usual 17/31 multiply-add. A null name contributes 0, and
        /// unchecked lets the product wrap instead of throwing.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hash = 17;
                hash = hash * 31 + Threshold.GetHashCode();
                hash = hash * 31 + (UtilityRunName?.GetHashCode() ?? 0);

                return hash;
            }
        }

        #region ICloneable

        public AcbcNoneThresholdSettings Clone() {
            return new AcbcNoneThresholdSettings {
                Threshold = Threshold,
                UtilityRunName = UtilityRunName
            };
        }

        object ICloneable.Clone() {
            return Clone();
        }

        #endregion ICloneable

        #region IClipboardXml

        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "acbcnonethresholdsettings";

        public string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Produces an element with a version attribute and two children, utilityrunname and
        /// threshold.
        /// </summary>
        public XElement GetElement() {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("utilityrunname", UtilityRunName),
                new XElement("threshold", Threshold));
        }

        /// <summary>
        /// An element with another name or version is ignored and the current values are kept. A
        /// missing version attribute or threshold element throws, while a missing utilityrunname
        /// sets the name to null.
        /// </summary>
        public void SetElement(XElement xml) {
            if(xml.Name == ClipboardXmlElementName &&
                xml.Attribute("version").Value == ClipboardXmlCurrentVersion) {
                UtilityRunName = (string)xml.Element("utilityrunname");
                Threshold = (double)xml.Element("threshold");
            }
        }

        #endregion IClipboardXml

        #region IPersistProjectData

        /// <summary>
        /// Version 3 layout: version line, threshold line, run name line.
        /// </summary>
        private const int CurrentFileVersion = 3;

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies) {
            var version = reader.ReadLineInt32();

            // Older versions load only if the reader agrees to convert; otherwise loading is
            // cancelled with ProjectConversionCanceledException.
            if(version < CurrentFileVersion && !reader.ShouldConvert()) {
                throw new ProjectConversionCanceledException();
            }

            // Versions other than 1, 2 and 3 throw InvalidFileVersionException with the reader's
            // line.
            switch(version) {
                case CurrentFileVersion:
                    LoadCurrent();
                    break;
                case 2:
                    LoadVersion2(projectConversion);
                    break;
                case 1:
                    LoadVersion1(projectConversion);
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            void LoadCurrent() {
                Threshold = reader.ReadLineDouble();
                UtilityRunName = reader.ReadLine();
            }

            // Version 2 stored a utility type instead of a run name. That line is read and
            // discarded, so UtilityRunName keeps its existing value and a conversion note is
            // added.
            void LoadVersion2(IProjectConversion conversion) {
                Threshold = reader.ReadLineDouble();
                reader.ReadLineInt32(); // this was the old utility type
                conversion.AddConversionNote("Utility type is no longer specified in ACBC \"None\" Threshold estimation. With the new Utility Manager, you are now able to select a particular HB or Monotone Regression utility run from a list.");
            }

            // Version 1 stored source and destination file paths after the threshold. Both lines
            // are skipped, leaving UtilityRunName as it was.
            void LoadVersion1(IProjectConversion conversion) {
                Threshold = reader.ReadLineDouble();
                reader.ReadLine(); // this was the old source file
                reader.ReadLine(); // this was the old destination file
                conversion.AddConversionNote("Source and Destination files are no longer specified in ACBC \"None\" Threshold estimation. The default source is now HB estimation output files.");
            }
        }

        /// <summary>
        /// Always writes the version 3 layout, so a project loaded from version 1 or 2 is saved in
        /// the current format.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies) {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Threshold);
            writer.WriteLine(UtilityRunName);
        }

        #endregion IPersistProjectData

        #region ISerializeSettings

        /// <summary>
        /// Keys are built from the caller's prefix. The version entry stores the clipboard XML
        /// version "1", not the project file version.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies) {
            var settings = new Dictionary<string, string>();

            var versionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            settings[versionKey] = ClipboardXmlCurrentVersion;

            var thresholdKey = SerializationSettingHelpers.CreateKey(key, nameof(Threshold));
            settings[thresholdKey] = SerializationSettingHelpers.Serialize(Threshold);

            var utilityRunNameKey = SerializationSettingHelpers.CreateKey(key, nameof(UtilityRunName));
            settings[utilityRunNameKey] = SerializationSettingHelpers.Serialize(UtilityRunName);

            return settings;
        }

        /// <summary>
        /// A missing threshold becomes NaN and a missing run name becomes empty; the stored version
        /// entry is not read.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies) {
            Threshold = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, nameof(Threshold)), double.NaN);

            UtilityRunName = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, nameof(UtilityRunName)), String.Empty);
        }

        #endregion ISerializeSettings
    }
}
