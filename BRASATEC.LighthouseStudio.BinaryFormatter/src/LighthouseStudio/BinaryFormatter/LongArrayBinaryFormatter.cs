/*
 * Holds a List<int> serialized under the key "m_alValues", with the same key in the constructor
 * and GetObjectData. The class is marked Obsolete with a message limiting it to conversions. A
 * stored null replaces the default empty list.
 */
using System.Collections.Generic;
using BRASATEC.Shared.Serialization.Binary;
using System.Xml.Serialization;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
	[Serializable]
	[Obsolete("Do not use.  Only for conversions.")]
	public class LongArrayBinaryFormatter : ISerializable
	{
		public List<int> Values { get; set; } = new List<int>();

		public LongArrayBinaryFormatter()
		{
		}

		public LongArrayBinaryFormatter(SerializationInfo info, StreamingContext context)
		{
			Values = (List<int>)info.GetValue("m_alValues", typeof(List<int>));
		}

		/// <summary>
		/// This method is called to serialize an object to binary.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_alValues", Values);
		}
	}
}
