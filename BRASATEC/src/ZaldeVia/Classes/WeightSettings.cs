/*
 * Holds one weighting definition: a name, a comment, the weight variable, a numeric flag and a map
 * from integer values to double weights. The same data travels through two formats: clipboard XML
 * built by GetElement and read by SetElement and SetWeightsElement, and the line-based study file
 * written by Save and read by Load. Both readers add into the existing Weights map instead of
 * replacing it, so reading into a fresh instance avoids duplicate-key failures. Clone gives an
 * independent copy of the map, and as a study node it has no children.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    public class WeightSettings: DataClipboardModel<WeightSettings>, IStudyNode
    {
        /// <summary>
        /// Study-file format version; Load rejects any other value.
        /// </summary>
        private const int CurrentVersion = 1;

        /// <summary>
        /// Version attribute for the outer clipboard element; SetElement ignores elements carrying
        /// any other value.
        /// </summary>
        private const string m_strClipboardXmlCurrentVersion = "1";

        public const string ClipboardXmlElementName = "weightSettings";

        /// <summary>
        /// Separate version for the nested weights element, checked on its own by
        /// SetWeightsElement.
        /// </summary>
        private const string m_strClipboardXmlWeightsCurrentVersion = "1";

        public const string ClipboardXmlWeightsElementName = "weights";

        public string Name { get; set; }
        public string Comment { get; set; }
        public string WeightVar { get; set; }
        public bool WeightAsNumeric { get; set; }
        public Dictionary<int, double> Weights { get; set; }

        #region Constructors

        /// <summary>
        /// WeightAsNumeric defaults to true and Weights starts empty; Name, Comment and WeightVar
        /// stay null until assigned or loaded.
        /// </summary>
        public WeightSettings()
            : base()
        {
            WeightAsNumeric = true;
            this.Weights = new Dictionary<int, double>();
        }

        #endregion Constructors

        #region DataClipboardModel<WeightSettings>

        public override string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Child order is name, comment, weightVar, weightAsNumeric, then the weights element;
        /// SetElement looks children up by name, so reading does not depend on this order.
        /// </summary>
        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", m_strClipboardXmlCurrentVersion),
                new XElement("name", this.Name),
                new XElement("comment", this.Comment),
                new XElement("weightVar", WeightVar),
                new XElement("weightAsNumeric", WeightAsNumeric),
                GetWeightsElement());
        }

        public override void SetElement(XElement xml)
        {
            // A wrong element name or version leaves this instance unchanged and raises no error.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == m_strClipboardXmlCurrentVersion)
            {
                this.Name = XElementHelper.Text(xml.Element("name"));
                this.Comment = XElementHelper.Text(xml.Element("comment"));
                this.WeightVar = XElementHelper.Text(xml.Element("weightVar"));
                // Uses the explicit XElement-to-bool conversion, which parses the element's text.
                this.WeightAsNumeric = (bool)xml.Element("weightAsNumeric");
                SetWeightsElement(xml.Element(ClipboardXmlWeightsElementName));
            }
        }
        #endregion DataClipboardModel<WeightSettings>
        /// <summary>
        /// Writes one valueWeightPair per map entry; weights are formatted with ToFriendlyString
        /// and read back with NumericHelpers.StringToDouble.
        /// </summary>
        private XElement GetWeightsElement()
        {
            var weightsXml = new XElement(ClipboardXmlWeightsElementName,
                new XAttribute("version", m_strClipboardXmlWeightsCurrentVersion));

            foreach (var valueWeightPair in Weights)
            {
                XElement valueWeightPairXml = new XElement("valueWeightPair",
                    new XElement("value", valueWeightPair.Key),
                    new XElement("weight", valueWeightPair.Value.ToFriendlyString()));

                weightsXml.Add(valueWeightPairXml);
            }

            return weightsXml;
        }

        /// <summary>
        /// Entries are added to the existing map without clearing it, so a value already present
        /// makes Dictionary.Add throw. Child elements not named valueWeightPair are skipped, and a
        /// name or version mismatch skips all of them.
        /// </summary>
        public void SetWeightsElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlWeightsElementName && xml.Attribute("version").Value == m_strClipboardXmlWeightsCurrentVersion)
            {
                foreach (XElement valueWeightPairXml in xml.Nodes())
                {
                    if (valueWeightPairXml.Name == "valueWeightPair")
                    {
                        this.Weights.Add(int.Parse(valueWeightPairXml.Element("value").Value), ZaldeVia.Modules.NumericHelpers.StringToDouble(valueWeightPairXml.Element("weight").Value));
                    }
                }
            }
        }

        #region IStudyNode

        /// <summary>
        /// A leaf node: it always reports no children.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
        #endregion IStudyNode

        /// <summary>
        /// Reads the version line first; only CurrentVersion is accepted, and any other value
        /// throws with the stream's current line number before any field is read.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] dependencies)
        {
            int version = studyFile.Stream.ReadLineInt32();

            Action<StudyFile> readFunc;

            bool shouldConvert = true;

            if (version == CurrentVersion)
            {
                readFunc = ReadStudyFileCurrentVersion;
                shouldConvert = false;
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (shouldConvert && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readFunc(studyFile);
        }

        /// <summary>
        /// Line layout: version, name, comment, weight variable, numeric flag, entry count, then a
        /// value line and a weight line per entry. Example: weights {1: 0.5, 2: 1.5} write a count
        /// of 2, then 1, 0.5, 2 and 1.5.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] dependencies)
        {
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(this.Name);
            studyFile.Stream.WriteLine(this.Comment);
            studyFile.Stream.WriteLine(this.WeightVar);
            studyFile.Stream.WriteLine(this.WeightAsNumeric);

            studyFile.Stream.WriteLine(this.Weights.Count);
            foreach (var wt in this.Weights)
            {
                studyFile.Stream.WriteLine(wt.Key);
                studyFile.Stream.WriteLine(wt.Value);
            }
        }

        /// <summary>
        /// Must read in exactly the order Save writes; the count line bounds the pair loop, and
        /// each pair is added to the existing map.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            this.Name = oStudyFile.Stream.ReadLine();
            this.Comment = oStudyFile.Stream.ReadLine();
            this.WeightVar = oStudyFile.Stream.ReadLine();
            this.WeightAsNumeric = oStudyFile.Stream.ReadLineBoolean();

            int iCount = oStudyFile.Stream.ReadLineInt32();

            for (int i = 0; i < iCount; i++)
            {
                int iValue = oStudyFile.Stream.ReadLineInt32();
                double dWeight = oStudyFile.Stream.ReadLineDouble();

                this.Weights.Add(iValue, dWeight);
            }
        }

        /// <summary>
        /// Copies the entries into a new dictionary so later edits to the clone's weights do not
        /// touch this instance.
        /// </summary>
        public override WeightSettings Clone()
        {
            WeightSettings clone = new WeightSettings()
            {
                Name = this.Name,
                Comment = this.Comment,
                WeightVar = this.WeightVar,
                WeightAsNumeric = this.WeightAsNumeric,
                Weights = new Dictionary<int, double>(this.Weights.Count)
            };

            foreach (var dict in this.Weights)
            {
                clone.Weights.Add(dict.Key, dict.Value);
            }

            return clone;
        }
    }
}
