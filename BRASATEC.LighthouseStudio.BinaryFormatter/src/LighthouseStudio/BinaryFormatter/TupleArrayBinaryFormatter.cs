/*
 * Serializes a list of TupleBinaryFormatter objects through ISerializable as the single entry
 * m_aoTuples, which the deserialization constructor reads back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [Serializable]
    public class TupleArrayBinaryFormatter : ISerializable
    {
        public List<TupleBinaryFormatter> Tuples { get; set; } = [];

        public TupleArrayBinaryFormatter() { }

        public TupleArrayBinaryFormatter(SerializationInfo info, StreamingContext context)
        {
            // The entry name must match the one GetObjectData writes.
            Tuples = (List<TupleBinaryFormatter>)info.GetValue("m_aoTuples", typeof(List<TupleBinaryFormatter>))!;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("m_aoTuples", Tuples);
        }
    }
}
