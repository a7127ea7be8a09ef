/*
 * Plain XML-serializable attribute level, a label plus a numeric value, typed AttributeLevel.
 */
using System.Xml.Serialization;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [XmlType(TypeName = "AttributeLevel")]
    public class AttributeLevelBinaryFormatter
    {
        public string? Label { get; set; }

        public double Value { get; set; }
    }
}
