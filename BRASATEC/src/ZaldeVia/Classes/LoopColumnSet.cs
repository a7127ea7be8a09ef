/*
 * Describes one set of loop columns: a label, a list of selected filter names and a free-text
 * comment. It copies itself with a separate Filters list and compares itself field by field. It
 * round-trips through clipboard XML and the line-based project file. Each format has a version
 * marker that the reader checks before reading the fields in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    public class LoopColumnSet : ICloneable<LoopColumnSet>, ICloneable, IEquatable<LoopColumnSet>, IClipboardXml, IPersistProjectData
    {
        /// <summary>
        /// Current Clipboard Xml Version
        /// </summary>
        const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// Root element name; SetElement acts only on an element with this name and a version
        /// attribute equal to ClipboardXmlCurrentVersion.
        /// </summary>
        public const string ClipboardXmlElementName = "loopcolumnset";
        /// <summary>
        /// Save writes this as its first line, and Load has a branch for this version only.
        /// </summary>
        private const int CurrentFileVersion = 1;

        #region Constructors
        /// <summary>
        /// Non-null defaults let Clone, Equals and GetElement work on a new instance.
        /// </summary>
        public LoopColumnSet()
        {
            Label = String.Empty;
            Filters = new List<string>();
            Comment = String.Empty;
        }
        #endregion

        #region Properties
        public string Label { get; set; }
        public List<string> Filters { get; set; }
        public string Comment { get; set; }
        #endregion
        #region ICloneable members
        object ICloneable.Clone()
        {
            return Clone();
        }

        public LoopColumnSet Clone()
        {
            // A new List is built, so adding or removing filters on the copy leaves the original
            // unchanged; the filter strings are immutable and shared.
            return new LoopColumnSet{Label = Label, Filters = new List<string>(Filters), Comment = Comment};
        }
        #endregion

        public bool Equals(LoopColumnSet loopColumnSet)
        {
            if (loopColumnSet==null)
            {
                return false;
            }
            // Comment and Label are compared with case-sensitive ==. The filter lists are compared
            // last by the CompareTo extension, and its boolean result is returned directly.
            if (loopColumnSet.Comment!=Comment)
            {
                return false;
            }
            if (loopColumnSet.Label != Label)
            {
                return false;
            }
            return loopColumnSet.Filters.CompareTo(Filters);
        }

        #region IClipboardXml Members

        public string ElementName { get { return ClipboardXmlElementName; } }

        public XElement GetElement()
        {
            // Each filter becomes a selectedfilter child of filters in list order, which is the
            // order SetElement restores.
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("label", Label),
                new XElement("filters", Filters.Select(f => new XElement("selectedfilter", f))),
                new XElement("comment", Comment)
                    );
        }

        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName &&
                xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // Unlike Loop, Label and Comment take the ToPCNewLine result with no empty-string
                // fallback. Filters is rebuilt from scratch, so old entries are dropped.
                Label = xml.Element("label").ToPCNewLine();
                Comment = xml.Element("comment").ToPCNewLine();
                Filters = new List<string>();
                foreach (var filter in xml.Element("filters").Elements("selectedfilter"))
                {
                    Filters.Add(filter.ToPCNewLine());
                }
            }
        }

        #endregion

        #region IPersistProjectFile members
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int version = reader.ReadLineInt32();
            // Versions below 1 need the reader's consent to convert. Any version other than 1 then
            // fails with InvalidFileVersionException carrying the reader's current line.
            if (version < 1 && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            Action loadAction;
            switch (version)
            {
                case 1:
                    loadAction = () =>
                    {
                        // Field order mirrors Save: label, then the filter list as written by
                        // WriteLineList, then comment.
                        Label = reader.ReadLine();
                        Filters = reader.ReadLineList();
                        Comment = reader.ReadLine();
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
            loadAction();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Label);
            writer.WriteLineList(Filters);
            writer.WriteLine(Comment);
        }
        #endregion
    }
}
