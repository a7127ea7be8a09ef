/*
 * Defines the XML-serializable models for design constraints, scenarios and their simulation
 * settings. Most classes are plain property bags left to XmlSerializer's default mapping; the
 * null-level prohibitions and the prohibited-combination list implement IXmlSerializable to
 * control their element layout. NullLevelProhibitionInfoBinaryFormatter stores its three scalars
 * as attributes and its map as KeyValuePair elements, while
 * ProhibitedCombinationInfoBinaryFormatter writes each entry as a ProhibitedCombination element
 * and reads entries back by that name. Each ReadXml consumes the element it starts on, end tag
 * included, so an enclosing reader continues at the next sibling.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Each part starts as an empty instance, so a newly created constraint object has no null
    /// parts for callers to dereference.
    /// </summary>
    public class DesignConstraintInfoBinaryFormatter
    {
        public AlternativeSpecificRuleInfoBinaryFormatter AlternativeSpecificRuleInfo { get; set; } = new AlternativeSpecificRuleInfoBinaryFormatter();
        public ProhibitedCombinationInfoBinaryFormatter ProhibitionInfo { get; set; } = new ProhibitedCombinationInfoBinaryFormatter();
        public NullLevelProhibitionInfoBinaryFormatter NullLevelProhibitionInfo { get; set; } = new NullLevelProhibitionInfoBinaryFormatter();
    }

    public class NullLevelProhibitionInfoBinaryFormatter : IXmlSerializable
    {
        /// <summary>
        /// Maps attribute to level, as ReadXml names them; being sorted, WriteXml emits the pairs
        /// in ascending key order.
        /// </summary>
        public SortedDictionary<int, int> NullLevelByAttribute { get; set; } = new SortedDictionary<int, int>();

        public bool Enforce { get; set; }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // One int serializer handles both keys and values, each stored as an int element
            // inside its Key or Value wrapper.
            var serializer = new XmlSerializer(typeof(int));

            reader.MoveToContent();
            // A missing attribute makes GetAttribute return null, and Convert turns null into
            // false or 0, so data written without these attributes loads with Enforce false and
            // Minimum and Maximum 0.
            Enforce = Convert.ToBoolean(reader.GetAttribute("Enforce"), System.Globalization.CultureInfo.InvariantCulture); //this attribute is new
            Minimum = Convert.ToInt32(reader.GetAttribute("Minimum")); //this attribute is new
            Maximum = Convert.ToInt32(reader.GetAttribute("Maximum")); //this attribute is new

            if (NullLevelByAttribute == null)
                NullLevelByAttribute = new SortedDictionary<int, int>();

            // An empty element has no children, so ReadStartElement alone consumes it and the map
            // stays as it is.
            if (reader.IsEmptyElement)
                reader.ReadStartElement(); //SortedDictionaryOfInt32Int32
            else
            {
                reader.ReadStartElement(); //SortedDictionaryOfInt32Int32
                // MoveToContent at the end of each pass skips whitespace, so this check sees
                // either the next KeyValuePair or the closing tag.
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    reader.ReadStartElement("KeyValuePair");
                    reader.ReadStartElement("Key");
                    int attribute = (int)serializer.Deserialize(reader);
                    reader.ReadEndElement();
                    reader.ReadStartElement("Value");
                    int level = (int)serializer.Deserialize(reader);
                    reader.ReadEndElement();
                    // Add throws ArgumentException on a duplicate attribute, and entries are added
                    // to whatever the map already holds rather than replacing it.
                    NullLevelByAttribute.Add(attribute, level);
                    reader.ReadEndElement();
                    reader.MoveToContent();
                }
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes only the content, because the calling XmlSerializer writes the root element.
        /// Example: Enforce true, Minimum 1, Maximum 2 and the pair 3 → 0 give Enforce="True"
        /// Minimum="1" Maximum="2" and one KeyValuePair whose Key and Value each hold an int
        /// element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            var serializer = new XmlSerializer(typeof(int));

            writer.WriteAttributeString("Enforce", Enforce.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Minimum", Minimum.ToString());
            writer.WriteAttributeString("Maximum", Maximum.ToString());

            // A null map still leaves the attributes written and the element childless, which
            // ReadXml reads back as an empty map.
            if (NullLevelByAttribute == null)
                return;

            foreach (var attribute in NullLevelByAttribute.Keys)
            {
                writer.WriteStartElement("KeyValuePair");
                writer.WriteStartElement("Key");
                serializer.Serialize(writer, attribute);
                writer.WriteEndElement();

                writer.WriteStartElement("Value");
                serializer.Serialize(writer, NullLevelByAttribute[attribute]);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }

        #endregion
    }

    /// <summary>
    /// Detailed information specifying a prohibited attribute level combination
    /// </summary>
    [XmlRoot("ProhibitedCombination")]
    public class ProhibitedCombinationBinaryFormatter
    {
        public AttributeLevelPair[][] Concepts { get; set; }

        public class AttributeLevelPair
        {
            public int Attribute { get; set; }
            public int Level { get; set; }
        }
    }

    /// <summary>
    /// This root name matches the one ConjointExerciseInfoBinaryFormatter passes when writing and
    /// reading prohibitions.
    /// </summary>
    [XmlRoot("ArrayOfProhibitedCombination")]
    public class ProhibitedCombinationInfoBinaryFormatter : List<ProhibitedCombinationBinaryFormatter>, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Must be captured before ReadStartElement, which moves the reader off the element and
            // would hide whether it was empty.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement(); //ArrayOfProhibitedCombination
            if (isEmpty)
                return;

            // Continues while the current node is named ProhibitedCombination, the name WriteXml
            // gets from the item class's XmlRoot; each Deserialize call consumes one such element
            // and advances past it.
            while (reader.Name == "ProhibitedCombination")
            {
                var x = new XmlSerializer(typeof(ProhibitedCombinationBinaryFormatter));
                var prohibitionValue = (ProhibitedCombinationBinaryFormatter) x.Deserialize(reader);
                Add(prohibitionValue);
            }

            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the items back to back without a wrapper, because the caller supplies the
        /// ArrayOfProhibitedCombination root.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            foreach (var p in this)
            {
                var x = new XmlSerializer(typeof(ProhibitedCombinationBinaryFormatter));
                x.Serialize(writer, p);
            }
        }
    }


    /// <summary>
    /// With no XmlRoot, XmlSerializer takes this type name as the root element, so each stored
    /// scenario string begins with a ConjointScenario element.
    /// </summary>
    [XmlType(TypeName = "ConjointScenario")]
    public class ConjointScenarioBinaryFormatter
    {
        public ConjointScenarioSettingsBinaryFormatter Settings { get; set; } = new ConjointScenarioSettingsBinaryFormatter();

        public string ID { get; set; }
        public string Label { get; set; }
        public ScenarioOptionBinaryFormatter[] Options { get; set; }
        public bool IncludeNoneOption { get; set; }

      
    }


    public class ConjointScenarioSettingsBinaryFormatter
    {
        #region Members

        public SimulationMethodBinaryFormatter SimulationMethod { get; set; }

        public RandomizedFirstChoiceSettingsBinaryFormatter RFCSettings { get; set; } = new RandomizedFirstChoiceSettingsBinaryFormatter();

        public ShareOfPreferenceSettingsBinaryFormatter SoPSettings { get; set; } = new ShareOfPreferenceSettingsBinaryFormatter();

        public bool SaveIndividualResults { get; set; }

        public ExternalEffectsSettingsBinaryFormatter ExternalEffectsSettings { get; set; } = new ExternalEffectsSettingsBinaryFormatter();
        public SearchEngineSettingsBinaryFormatter SearchSettings { get; set; } = new SearchEngineSettingsBinaryFormatter();

        public BRASATEC.Shared.SpecializedDictionaries.SerializableDictionary<string, string[]> SegmentationVariables { get; set; } = new BRASATEC.Shared.SpecializedDictionaries.SerializableDictionary<string, string[]>();

        public BRASATEC.Shared.SpecializedDictionaries.SerializableDictionary<string, string[]> NettedShareVariables { get; set; } = new BRASATEC.Shared.SpecializedDictionaries.SerializableDictionary<string, string[]>();

        public ObjectiveFunctionBinaryFormatter[] ReportObjectives { get; set; } = new ObjectiveFunctionBinaryFormatter[0];


        public double Exponent { get; set; }

        public string WeightingVariable { get; set; }

        public WillingnessToPaySettingsBinaryFormatter WtpSettings { get; set; } = new WillingnessToPaySettingsBinaryFormatter();
        #endregion
    }


    public class ExternalEffectsSettingsBinaryFormatter
    {
        public bool UseShareAdjustment { get; set; }
        public ShareAdjustmentMethodBinaryFormatter ShareAdjustmentMethod { get; set; }
        public double[] MultiplierAdjustments { get; set; }
        public double[] UtilityAdjustments { get; set; }
        public double[] TargetShares { get; set; }

        //globals
        public bool UseMultistore { get; set; }
        public bool UseProductAwareness { get; set; }

        public MultiStoreSimulatorSettingsBinaryFormatter MultiStoreSettings { get; set; } = new MultiStoreSimulatorSettingsBinaryFormatter();

        public BRASATEC.Shared.SpecializedDictionaries.SerializableDictionary<string, bool[]> RespondentProductAwareness { get; set; } = new BRASATEC.Shared.SpecializedDictionaries.SerializableDictionary<string, bool[]>();
    }

    public class MultiStoreSimulatorSettingsBinaryFormatter
    {
        public enum DataType
        {
            Granular,
            Marginal
        }

        public DataType Type { get; set; }
        public int TripCount { get; set; }

        public float[] MarginalProductAvailability { get; set; }
        public string[] StoreLabels { get; set; }
        public bool[][] StoreAvailability { get; set; }
        public float[] StoreHitProbability { get; set; }
        public bool UseRespondentStoreHitProbabilities { get; set; }

        public BRASATEC.Shared.SpecializedDictionaries.SerializableDictionary<string, float[]> RespondentStoreHitProbabilities { get; set; } = new BRASATEC.Shared.SpecializedDictionaries.SerializableDictionary<string, float[]>();
    }
}
