using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LighthouseStudio.Core.Classes.Scripting;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// represents an attribute in CBC as it appears in the user interface
    /// </summary>
    public class LhsConjointAttribute : List<LhsConjointLevel>, ICloneable<LhsConjointAttribute>, IFriendlyDisplayable,
        IClipboardXml, IStudyNode, IPersistProjectData
    {
        private const string ClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// the element name for the clipboard XML content
        /// </summary>
        public const string ClipboardXmlElementName = "attribute";

        /// <summary>
        /// current file version
        /// </summary>
        private const int CurrentFileVersion = 3;


        /// <summary>
        /// create the attribute and set its default values
        /// </summary>
        public LhsConjointAttribute()
        {
            DisplayText = string.Empty;
            FriendlyLabel = string.Empty;
            APrioriRanking = AttributeRankOrder.None;
        }

        /// <summary>
        /// save if we are responding in an order with this attribute
        /// </summary>
        public AttributeRankOrder APrioriRanking { get; set; }

        /// <summary>
        /// get the null level in this attribute, 
        /// null level is a ncs build 0 thing, no need to support it, get rid of it except to opening legacy
        /// projects, just ignore null levels in 6.8
        /// </summary>
        /// <returns></returns>
        public int GetNullLevel()
        {
            // Only the first null level is reported, even if several levels are flagged.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].NullLevel == true)
                {
                    return i;
                }
            }

            // -1 means the attribute has no null level.
            return -1;
        }

        /// <summary>
        /// does this attribute have a null level
        /// null level is a ncs requirement
        /// removing for 6.8, since ncs doesn't support it anymore
        /// shouldn't get the chance to export a ncs project in 6.8
        /// </summary>
        /// <returns></returns>
        public bool HasNullLevel()
        {
            return this.Any(lvl => lvl.NullLevel);
        }

        #region Valletec Scripting

        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            QstItemDictionary oAttribute = new QstItemDictionary("Attribute", true)
            {
                {"name", new QstString(this.DisplayText.EmbeddedScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration))},
                {"type", new QstInteger(APrioriRanking.AttributeRankOrderToLegacyIndex(), -1)}
            };

            QstItemList laLevels = new QstItemList();
            // Level texts go out in list order, so a level's position in the exported list is its
            // index.
            foreach (LhsConjointLevel olvl in this)
            {
                laLevels.Add(new QstString(olvl.DisplayText.EmbeddedScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }
            oAttribute.Add("levels", laLevels);

            return oAttribute;
        }

        #endregion


        /// <summary>
        /// prints out the attribute and its levels to a file
        /// </summary>
        /// <param name="oFile">pointer to the file object to use (expects that you have already opened this file for writing)</param>
        /// <param name="dictSettings">hashtable containing settings retrieved from a dialog</param>
        /// <param name="lAttIndex">which attribute index are you supposed to print?</param>
        public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, Int32 lAttIndex)
        {
            List<string> laLevelNames = new List<string>();
            oFile.Label2("Attribute " + lAttIndex);
            oFile.WriteLine("");
            // Unless the labels setting is present the report prints display text; when it is
            // present it prints internal labels where they exist.
            if (dictSettings.ContainsKey(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS) == false)
            {
                oFile.TabbedText(this.DisplayText);
            }
            else
                oFile.TabbedText(this.GetInternalLabelOrDisplayText());
            oFile.WriteLine("");
            oFile.Label2("Levels");
            // Ascending prints as best to worst and Descending as worst to best; None prints no
            // ranking line.
            if (APrioriRanking == AttributeRankOrder.WorstToBest)
            {
                oFile.WriteText("(Best to Worst Ranking)");
            }
            else if (APrioriRanking == AttributeRankOrder.BestToWorst)
            {
                oFile.WriteText("(Worst to Best Ranking)");
            }

            for (int i = 0; i < this.Count; i++)
            {
                if (dictSettings.ContainsKey(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS) == false)
                    laLevelNames.Add(this[i].DisplayText);
                else
                    laLevelNames.Add(this[i].GetInternalLabelOrDisplayText());
            }
            oFile.NumberedList(laLevelNames);
        }

        #region ICloneable<LhsConjointAttribute> Members

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        #region ICloneable<LhsConjointAttribute> Members

        public LhsConjointAttribute Clone()
        {
            LhsConjointAttribute newAttribute = new LhsConjointAttribute()
            {
                APrioriRanking = this.APrioriRanking,
                DisplayText = this.DisplayText,
                FriendlyLabel = this.FriendlyLabel,
            };

            // Each level is cloned so the copy shares no level objects with the original.
            foreach (ICloneable<LhsConjointLevel> level in this)
            {
                newAttribute.Add(level.Clone());
            }

            return newAttribute;
        }

        #endregion

        #region IFriendlyDisplayable Members

        /// <summary>
        /// the text users see in their data
        /// </summary>
        public String DisplayText { get; set; }

        /// <summary>
        /// the display texxt users see in the very first tabs before moving into a dialog
        /// </summary>
        public String FriendlyLabel { get; set; }

        public string FriendlyLabelOrDisplayTextIfNone => this.GetInternalLabelOrDisplayText();

        public int LevelCount => this.Count;

        public LhsConjointLevel GetLevel(int index) => this[index];

        #endregion

        #region IClipboardXml Members

        /// <summary>
        /// Gets a clipboard element requirement for this object
        /// </summary>
        public string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        /// <summary>
        /// get this attribute as an xml element so it can be saved to the clipboard
        /// </summary>
        /// <returns></returns>
        public XElement GetElement()
        {
            var element = new XElement(ClipboardXmlElementName,
                                       new XAttribute("version", ClipboardXmlCurrentVersion),
                                       new XElement("label", FriendlyLabel),
                                       new XElement("text", DisplayText),
                                       new XElement("aPrioriRanking", APrioriRanking));

            // Levels are added as child elements in list order, and SetElement reads them back by
            // the "level" element name.
            foreach (LhsConjointLevel level in this)
            {
                element.Add(level.GetElement());
            }

            return element;
        }

        /// <summary>
        /// set the properties to this attribute based on the clipboard xml
        /// </summary>
        /// <param name="xml">the clipboard xml element</param>
        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName &&
                xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                FriendlyLabel = xml.Element("label").ToPCNewLine();
                DisplayText = xml.Element("text").ToPCNewLine();
                // Parsing ignores case and matches the enum name written by GetElement; an unknown
                // name throws.
                APrioriRanking = (AttributeRankOrder)Enum.Parse(typeof(AttributeRankOrder),
                                                     xml.Element("aPrioriRanking").Value, true);

                // Parsed levels are appended to any levels the attribute already holds, because
                // nothing is cleared first.
                foreach (XElement element in xml.Elements("level"))
                {
                    var level = new LhsConjointLevel();
                    level.SetElement(element);
                    Add(level);
                }
            }
        }

        #endregion


        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // The attribute is itself the list of its levels, so its levels are its child nodes in
            // the study tree.
            return this;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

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

            // The version switch only picks a loader, and it runs after the switch, so an unknown
            // version throws before anything is read or cleared.
            Action loadAction;
            switch (versionNumber)
            {
                case 3:
                    loadAction = () =>
                        {
                            IDictionary<string, string> data = reader.ReadSettingsDictionary();
                            if (data != null)
                            {
                                this.DisplayText = data.GetValueAsType("DisplayText", string.Empty);
                                this.FriendlyLabel = data.GetValueAsType("FriendlyLabel", string.Empty);
                                // A missing RankOrder falls back to the text "None", which has to
                                // stay a parsable AttributeRankOrder name because Save writes the
                                // enum with ToString.
                                this.APrioriRanking = data.GetValueAsType("RankOrder", "None").FromString<AttributeRankOrder>();
                                // Each level is read from the stream straight after this
                                // dictionary, so LevelCount has to match the number of level
                                // blocks that follow, or every later read in the file lands on the
                                // wrong line.
                                int levelCount = data.GetValueAsType("LevelCount", 0);
                                // Clearing first lets a load into an attribute that already has
                                // levels replace them instead of appending to them.
                                this.Clear();
                                for (int i = 0; i < levelCount; i++)
                                {
                                    LhsConjointLevel level = new LhsConjointLevel();
                                    level.Load(reader, projectConversion, dependencies);
                                    this.Add(level);
                                }
                            }
                        };
                    break;

                case 2:
                    loadAction = () =>
                        {
                            // Version 2 stores the fields one after another with no keys, so these
                            // reads must keep exactly this order.
                            this.DisplayText = reader.ReadTextBlock();
                            this.FriendlyLabel = reader.ReadLine();

                            // In the legacy integers 1 maps to Descending and 2 to Ascending, so a
                            // file holding 2 loads as Ascending; any other number stops the load
                            // with an exception.
                            int rankValue = reader.ReadLineInt32();
                            switch (rankValue)
                            {
                                case 0:
                                    this.APrioriRanking = AttributeRankOrder.None;
                                    break;
                                case 1:
                                    this.APrioriRanking = AttributeRankOrder.BestToWorst;
                                    break;
                                case 2:
                                    this.APrioriRanking = AttributeRankOrder.WorstToBest;
                                    break;
                                default:
                                    throw new NotImplementedException();
                            }

                            int levelCount = reader.ReadLineInt32();
                            this.Clear();
                            for (int i = 0; i < levelCount; i++)
                            {
                                LhsConjointLevel level = new LhsConjointLevel();
                                level.Load(reader, projectConversion, dependencies);
                                this.Add(level);
                            }
                        };
                    break;

                case 1:
                    loadAction = () =>
                        {
                            // Version 1 has no friendly label line, so FriendlyLabel keeps the
                            // empty string set by the constructor.
                            this.DisplayText = reader.ReadTextBlock();

                            int rankValue = reader.ReadLineInt32();
                            switch (rankValue)
                            {
                                case 0:
                                    this.APrioriRanking = AttributeRankOrder.None;
                                    break;
                                case 1:
                                    this.APrioriRanking = AttributeRankOrder.BestToWorst;
                                    break;
                                case 2:
                                    this.APrioriRanking = AttributeRankOrder.WorstToBest;
                                    break;
                                default:
                                    throw new NotImplementedException();
                            }

                            int levelCount = reader.ReadLineInt32();
                            this.Clear();
                            for (int i = 0; i < levelCount; i++)
                            {
                                // Version 1 levels are only a text block each with no version line
                                // of their own, so they are built here and not through
                                // LhsConjointLevel.Load.
                                var level = new LhsConjointLevel
                                {
                                    DisplayText = reader.ReadTextBlock()
                                };
                                this.Add(level);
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
                {"RankOrder", this.APrioriRanking.ToString()},
                {"LevelCount", this.Count.ToString()}
            };
            writer.WriteSettingsDictionary(data);

            // Levels are written in list order right after LevelCount, the order Load reads them
            // back in.
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Save(writer, dependencies);
            }
        }

        #endregion
    }
}
