/*
 * Holds one level's display text, friendly label and null flag, and moves those three values
 * between clipboard XML, versioned study-file text and cloned copies. Saving a study file writes
 * the current format number first, followed by a settings dictionary. Loading reads that number
 * first, asks for conversion approval when it is older, and then hands off to the reader for
 * format 1 or 2. The XML form carries its own version attribute, separate from the study-file
 * format number. As a study-tree node the level has no children and passes itself to a visitor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;
using IClipboardXml = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.IClipboardXml;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A Level is a discrete value in the BRASATEC Web scripting language.
    /// </summary>
    public class Level :  IFriendlyDisplayable, IClipboardXml, ICloneable<Level>, IPersistProjectData, IStudyNode
    {
        #region Private Properties

        /// <summary>
        /// Save writes this number first; on Load, a lower number needs conversion approval before
        /// any data is read.
        /// </summary>
        private const int CurrentVersion = 2;

        public const string ClipboardXmlElementName = "level";
        /// <summary>
        /// Independent of CurrentVersion; SetElement accepts only XML whose version attribute
        /// equals this exact string.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        #endregion

        #region Public Properties

        public string FriendlyLabelOrDisplayTextIfNone
        {
            get
            {
                // A null or empty label falls back to the display text, so multi-line text is
                // shown on one line with its whitespace characters turned into spaces.
                if (!string.IsNullOrEmpty(this.FriendlyLabel))
                {
                    return this.FriendlyLabel;
                }
                return StringHelpers.ReplaceWhitespaceCharactersWithSpaces(this.DisplayText);
            }
        }

        /// <summary>
        /// Returns if the level is a null level.
        /// </summary>
        public bool NullLevel { get; set; }

        public string DisplayText { get; set; }

        public string FriendlyLabel { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Starting with empty strings rather than null gives GetElement and the label fallback
        /// real values before anything is loaded.
        /// </summary>
        public Level()
        {
            this.DisplayText = string.Empty;
            this.FriendlyLabel = string.Empty;
            this.NullLevel = false;
        }

        #endregion

        #region Public Methods
        #region Interface Implementations
        #region IClipboardXml Implementation

        public string ElementName
        {
            get { return Level.ClipboardXmlElementName; }
        }

        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                    new XAttribute("version", Level.ClipboardXmlCurrentVersion),
                    new XElement("label", this.FriendlyLabel),
                    new XElement("text", this.DisplayText),
                    new XElement("nullLevel", this.NullLevel)
                );
        }

        public void SetElement(XElement xml)
        {
            // If the element name or version differs, the method returns without changing any
            // property.
            if ((xml.Name == ClipboardXmlElementName) &&
                    (xml.Attribute("version").Value == Level.ClipboardXmlCurrentVersion))
            {
                this.FriendlyLabel = xml.Element("label").Text();
                this.DisplayText = xml.Element("text").Text();
                // The explicit XElement-to-bool conversion parses the element text, such as the
                // "true" written by GetElement.
                this.NullLevel = (bool)xml.Element("nullLevel");
            }
        }

        #endregion
        #region ICloneable Implementation

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Strings are immutable, so copying their references gives a fully independent level.
        /// </summary>
        public Level Clone()
        {
            return new Level
            {
                DisplayText = this.DisplayText,
                FriendlyLabel = this.FriendlyLabel,
                NullLevel = this.NullLevel
            };
        }

        #endregion
        #region IPersistProjectData Implementation

        /// <summary>
        /// Forwards to the public overload; the dependencies dictionary becomes a single params
        /// element that the loaders do not read.
        /// </summary>
        void IPersistProjectData.Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Load(studyFile, projectConversion, dependencies);
        }

        void IPersistProjectData.Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            Save(studyFile, dependencies);
        }

        /// <summary>
        /// Loads the level from a study file.
        /// </summary>
        /// <param name="studyFile">The data source to load from</param>
        public void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            var version = studyFile.Stream.ReadLineInt32();

            // A version above CurrentVersion skips this check and is rejected by the switch's
            // default case instead.
            if (version < CurrentVersion && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            Action<StudyFile> load;

            // For example, a file that begins with "1" is read by ReadVersion1, and one that
            // begins with "2" is read by ReadVersion2.
            switch (version)
            {
                case 1:
                    load = ReadVersion1;
                    break;
                case 2:
                    load = ReadVersion2;
                    break;
                default:
                    // Any other number, such as 0 or 3, stops the load and reports the stream's
                    // current line.
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            load(studyFile);
        }

        /// <summary>
        /// Saves the level to a study file.
        /// </summary>
        /// <param name="studyFile">The data stream to write to.</param>
        public void Save(StudyFile studyFile, params object[] a)
        {
            // This line must come before the payload because Load reads it first to pick a reader.
            studyFile.Stream.WriteLine(CurrentVersion.ToString());

            // The keys come from nameof, and ReadVersion2 looks them up the same way, so renaming
            // a property would change the keys and stop older files from matching. NullLevel is
            // written in the invariant culture as "True" or "False".
            var data = new Dictionary<string, string>
            {
                { nameof(DisplayText), this.DisplayText ?? string.Empty },
                { nameof(FriendlyLabel), this.FriendlyLabel ?? string.Empty },
                { nameof(NullLevel), this.NullLevel.ToString(CultureInfo.InvariantCulture) }
            };

            studyFile.Stream.WriteSettingsDictionary(data);
        }

        private void ReadVersion2(StudyFile studyFile)
        {
            var settings = studyFile.Stream.ReadSettingsDictionary();

            // A null dictionary leaves the current values untouched; a missing key falls back to
            // the default given.
            if (settings != null)
            {
                this.DisplayText = settings.GetValueAsType<string>(nameof(DisplayText), string.Empty);
                this.FriendlyLabel = settings.GetValueAsType<string>(nameof(FriendlyLabel), string.Empty);
                this.NullLevel = settings.GetValueAsType<bool>(nameof(NullLevel), false);
            }
        }

        private void ReadVersion1(StudyFile studyFile)
        {
            // Format 1 has no keys, so the order is fixed: a text block, then the label line, then
            // a boolean line.
            this.DisplayText = studyFile.Stream.ReadTextBlock();
            this.FriendlyLabel = studyFile.Stream.ReadLine();
            this.NullLevel = studyFile.Stream.ReadLineBoolean();
        }
        #endregion
        #region IStudyNode Implementation

        /// <summary>
        /// A level is a leaf in the study tree.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
        #endregion
        #endregion
    }
}
