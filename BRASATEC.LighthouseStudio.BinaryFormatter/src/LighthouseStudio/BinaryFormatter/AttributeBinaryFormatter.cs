using System.Xml.Serialization;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// XML name is Attribute; RankOrder and CodingMethod are both always written whatever the
    /// variable type.
    /// </summary>
    [XmlType(TypeName = "Attribute")]
    public class AttributeBinaryFormatter
    {
        public string? Label { get; set; }

        public VariableDataTypeBinaryFormatter VariableType { get; set; }

        /// <remarks>Only set if variable type is rank order</remarks>
        public AttributeRankOrderBinaryFormatter RankOrder { get; set; }

        /// <remarks>Only set if variable type is non-rank order</remarks>
        public AttributeCodingMethodBinaryFormatter CodingMethod { get; set; }

        public bool IsPrice { get; set; }

        public AttributeLevelBinaryFormatter[]? Levels { get; set; }
    }
}
