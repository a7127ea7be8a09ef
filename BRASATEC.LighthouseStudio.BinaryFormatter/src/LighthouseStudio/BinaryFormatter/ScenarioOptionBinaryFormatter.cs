/*
 * Maps a label and its variable names to the XML type ScenarioOption, with each array entry
 * written as a flat Variable element.
 */
using System.Xml.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [XmlType(TypeName = "ScenarioOption")]
    public class ScenarioOptionBinaryFormatter
    {
        public string Label { get; set; }
        [XmlElement("Variable")]
        public string[] Variables { get; set; }
    }
}
