/*
 * Plain XML-serializable pair of attribute numbers with XML type name AttributeInteraction.
 */
using System.Xml.Serialization;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [XmlType(TypeName = "AttributeInteraction")]
    public class AttributeInteractionBinaryFormatter
    {
        public int Attribute1 { get; set; }

        public int Attribute2 { get; set; }
    }
}
