using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRASATEC.Shared.SpecializedCollections {

  /*
        * This class represents a specialized dictionary used to associate tuples (keys) to one value. 
        * Alongside the key/value pairs it keeps track of the source type of each key position, 
        * and it supports XML serialization of its sources and all of its key/value pairs.
        */
  public class TupleTable<TKeySourceType, TKey, TValue> : MultiKeyDictionary<TKey, TValue>, IXmlSerializable
  {
    // Keep track of the source types for each of the key elements used for this data structure.
    public TKeySourceType[] Sources { get; set; }

    // Empty Constructor for serialization
    public TupleTable() { }

    // Init Constructor
    public TupleTable(TKeySourceType[] sources)
        : base(sources.Length)
    {
      this.Sources = sources;
    }

    /* Specific Override Methods Used for Xml Serialization */

    // No schema is provided, so this always returns null.
    public XmlSchema GetSchema()
    {
      return (null);
    }

    // Needs to override Reader for correct XML Deserialization since our Keys and/or Value could have mismatched types.
    public void ReadXml(XmlReader reader)
    {
      // Determine Sizes of Keys and Values.
      reader.MoveToContent();
      string keyLengthStr = reader.GetAttribute("KeyLength");
      // Convert.ToInt32 returns 0 when the attribute is missing, so a document without KeyLength
      // yields a zero KeyLength rather than an error.
      this.KeyLength = Convert.ToInt32(keyLengthStr);

      // Create serializers based on Value and Key Types this object is configured to deserialize.
      XmlSerializer keySerializer = new XmlSerializer(typeof(TKey[]));
      XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

      // If the element is empty
      bool isEmpty = reader.IsEmptyElement;
      // read next element
      reader.ReadStartElement();
      // An empty element leaves Sources unchanged and adds no pairs, so a freshly constructed
      // table keeps a null Sources array.
      if (isEmpty)
      {
        return;
      }

      // otherwise it has children, and we need to deserialize them
      XmlSerializer sourceSerializer = new XmlSerializer(typeof(TKeySourceType[]));
      // Sources must come first, matching the order WriteXml emits, since the reader consumes
      // elements strictly in sequence.
      reader.ReadStartElement("Sources");
      this.Sources = (TKeySourceType[])sourceSerializer.Deserialize(reader);
      reader.ReadEndElement();


      // Loop through each KeyValue Pair by calling the Indexed Set function to add the 
      // deserialized values to this object.
      while (reader.NodeType != XmlNodeType.EndElement)
      {
        reader.ReadStartElement("KeyValuePair");

        // DeSerialize the Key into TKey[].
        reader.ReadStartElement("Key");
        // Each key array is passed to the indexer as read, so its length should agree with
        // KeyLength taken from the attribute.
        TKey[] key = (TKey[])keySerializer.Deserialize(reader);
        reader.ReadEndElement();
        // DeSerialize the Value
        reader.ReadStartElement("Value");
        TValue value = (TValue)valueSerializer.Deserialize(reader);
        reader.ReadEndElement();

        // Call Base Indexer to add Key/Value to this container.
        this[key] = value;

        // This closes the KeyValuePair element; MoveToContent then skips whitespace so the loop
        // test sees either the next pair or the outer end tag.
        reader.ReadEndElement();
        reader.MoveToContent();
      }
      // Advance iteration.
      reader.ReadEndElement();
    }

    // Needs to override write for Xml Serialization correctness, since we might have mismatched / unknown variable types here (like a list of float values or something).
    public void WriteXml(XmlWriter writer)
    {
      // Create Custom Serializer which can handle the custom keytype
      writer.WriteAttributeString("KeyLength", this.KeyLength.ToString());
      XmlSerializer keySerializer = new XmlSerializer(typeof(TKey[]));
      XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
      XmlSerializer sourceSerializer = new XmlSerializer(typeof(TKeySourceType[]));

      // Write Information about the Sources
      writer.WriteStartElement("Sources");
      // Only the attribute, Sources and pairs are written here; the enclosing element is opened
      // and closed by the caller, which is why ReadXml reads its own start and end tags.
      sourceSerializer.Serialize(writer, this.Sources);
      writer.WriteEndElement();
      // Iterate Through Keys saved in this KVP container, for each:
      foreach (TKey[] key in this.Keys)
      {
        // Mark the Beginning of a KVP
        writer.WriteStartElement("KeyValuePair");

        // Write the Key by getting the correct XML Tag from it's type, and serializing it within those bounds.
        writer.WriteStartElement("Key");
        keySerializer.Serialize(writer, key);
        writer.WriteEndElement();

        // Write the Value by getting the correct XML Tag from it's type, and serializing it within those bounds.
        writer.WriteStartElement("Value");
        // Each value is looked up by its key again rather than enumerated alongside it, so output
        // follows the order of Keys.
        valueSerializer.Serialize(writer, this[key]);
        writer.WriteEndElement();

        // Mark the End of a KVP
        writer.WriteEndElement();
      }
    }
  }
  // EOF
}
