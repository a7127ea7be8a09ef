/*
 * Serializes an index array and a count through ISerializable as the entries m_alIndices and
 * Count, which the deserialization constructor reads back by the same names.
 */
using System;
using System.Runtime.Serialization;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [Serializable]
    public class TupleBinaryFormatter : ISerializable
    {
        public int[]? Indices { get; set; }

        public int Count { get; set; }

        public TupleBinaryFormatter() { }

        public TupleBinaryFormatter(SerializationInfo info, StreamingContext context)
        {
            Indices = (int[])info.GetValue("m_alIndices", typeof(int[]))!;
            Count = info.GetInt32("Count");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Indices is stored as is, including when it is null.
            info.AddValue("m_alIndices", Indices);
            info.AddValue("Count", Count);
        }
    }

}
