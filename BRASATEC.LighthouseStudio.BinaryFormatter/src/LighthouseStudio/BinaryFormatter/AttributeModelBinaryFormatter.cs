/*
 * Plain XML-serializable model holding arrays of attributes and of interactions, with XML type
 * name AttributeModel.
 */
using System.Xml.Serialization;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [XmlType(TypeName = "AttributeModel")]
    public class AttributeModelBinaryFormatter
    {
        public AttributeBinaryFormatter[]? Attributes { get; set; }

        public AttributeInteractionBinaryFormatter[]? Interactions { get; set; }
    }
}
