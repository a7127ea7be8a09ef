using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// represents the levels as they appear in the user interface
    /// </summary>
    public class LhsConjointLevel : ICloneable<LhsConjointLevel>, IFriendlyDisplayable, IClipboardXml, IPersistProjectData, IStudyNode
    {
        private const string ClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// the element name for the clipboard xml
        /// </summary>
        public const string ClipboardXmlElementName = "level";

        /// <summary>
        /// the current file version
        /// </summary>
        private const int CurrentFileVersion = 2;


        /// <summary>
        /// sets the level to its default values
        /// </summary>
        public LhsConjointLevel()
        {
            DisplayText = String.Empty;
            FriendlyLabel = String.Empty;
            NullLevel = false;
        }


        /// <summary>
        /// is this a null level?
        /// </summary>
        public Boolean NullLevel { get; set; }

        #region ICloneable<LhsConjointLevel> Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// performs a deep copy of the object
        /// </summary>
        /// <returns>a deep copy of the LhsConjointLevel object</returns>
        public LhsConjointLevel Clone()
        {
            // Every property is a string or a bool, so copying them by value gives a complete
            // copy.
            return new LhsConjointLevel()
            {
                DisplayText = this.DisplayText,
                FriendlyLabel = this.FriendlyLabel,
                NullLevel = this.NullLevel
            };
        }

        #endregion

        #region IFriendlyDisplayable Members

        /// <summary>
        /// what users see in their data
        /// </summary>
        public String DisplayText { get; set; }

        /// <summary>
        /// the text users see in the very first tabs and good for show in reports
        /// starting with 6.7sp2, we don't show this cell in the first tab for the level, but we will
        /// still show in print reports. note that client settings control if we print out the internal name or display text.
        /// </summary>
        public String FriendlyLabel { get; set; }

        public string FriendlyLabelOrDisplayTextIfNone => this.GetInternalLabelOrDisplayText();

        #endregion

        #region IClipboardXml Members

        /// <summary>
        /// get the element name requirement for this object
        /// </summary>
        public string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// get the xml object for this to put on the clipboard
        /// </summary>
        /// <returns></returns>
        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                                new XAttribute("version", ClipboardXmlCurrentVersion),
                                new XElement("label", FriendlyLabel),
                                new XElement("text", DisplayText),
                                new XElement("nullLevel", NullLevel));
        }

        /// <summary>
        /// set the properties of this level from an xml element value
        /// </summary>
        /// <param name="xml">the xml to use to set the properties</param>
        public void SetElement(XElement xml)
        {
            // An element with the wrong name or version leaves the level unchanged; a missing
            // version attribute throws.
            if (xml.Name == ClipboardXmlElementName &&
                        xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                FriendlyLabel = xml.Element("label").ToPCNewLine();
                DisplayText = xml.Element("text").ToPCNewLine();
                // The explicit bool cast throws if the nullLevel element is missing or its text is
                // not a valid XML boolean.
                NullLevel = (bool)xml.Element("nullLevel");
            }
        }

        #endregion

        #region Persistence

        /// <summary>
        /// read from a raw text file stream
        /// </summary>
        /// <param name="reader">a raw text file stream</param>
        /// <param name="projectConversion">the project conversion</param>
        /// <param name="dependencies">any dependencies required to load the data</param>
        /// <exception cref="ProjectConversionCanceledException">if the first line is not whole a number and a conversion was required,
        /// the only way to cancel is to throw an exception</exception>
        /// <exception cref="InvalidFileVersionException">if it is a whole number but it is not a version we can load this data from</exception>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int versionNumber = reader.ReadLineInt32();
            if (versionNumber < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            // The loader is picked first and run after the switch, so an unknown version throws
            // before anything is read.
            Action loadAction;
            switch (versionNumber)
            {
                case 1:
                    loadAction = () =>
                        {
                            // Version 1 stores text, label and null flag on consecutive lines, so
                            // these reads must stay in this order.
                            this.DisplayText = reader.ReadTextBlock();
                            this.FriendlyLabel = reader.ReadLine();
                            this.NullLevel = reader.ReadLineBoolean();
                        };
                    break;

                case 2:
                    loadAction = () =>
                        {
                            IDictionary<string, string> data = reader.ReadSettingsDictionary();
                            // When no dictionary is read, the level keeps whatever values it
                            // already had.
                            if (data != null)
                            {
                                this.DisplayText = data.GetValueAsType("DisplayText", string.Empty);
                                this.FriendlyLabel = data.GetValueAsType("FriendlyLabel", string.Empty);
                                // A missing NullLevel key counts as false, which matches the
                                // constructor default.
                                this.NullLevel = data.GetValueAsType("NullLevel", false);
                            }
                        };
                    break;

                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            loadAction();
        }

        /// <summary>
        /// write to a stream writer
        /// </summary>
        /// <param name="writer">a raw text file stream writer</param>
        /// <param name="dependencies">any dependencies required to save the data</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // save the version
            writer.WriteLine(CurrentFileVersion.ToString());

            var data = new Dictionary<string, string>
            {
                {"DisplayText", this.DisplayText ?? string.Empty},
                {"FriendlyLabel", this.FriendlyLabel ?? string.Empty},
                {"NullLevel", this.NullLevel.ToString(CultureInfo.InvariantCulture)}
            };
            writer.WriteSettingsDictionary(data);
        }

        #endregion

        /// <summary>
        /// GetStudyNodeChildren
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Levels are leaves in the study tree.
            return Enumerable.Empty<IStudyNode>();
        }

        /// <summary>
        /// allows a visitor to visit this node class type
        /// </summary>
        /// <param name="visitor"></param>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
