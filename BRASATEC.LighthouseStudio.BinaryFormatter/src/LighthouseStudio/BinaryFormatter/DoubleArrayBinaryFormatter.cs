/*
 * Wraps a List<double> so that it is serialized under the key "m_adValues". The constructor and
 * GetObjectData must use the same key. A stored null replaces the default empty list on read.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BRASATEC.Shared.Serialization.Binary;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
	[Serializable]
	public class DoubleArrayBinaryFormatter : ISerializable
	{
		public List<double> Values { get; set; } = new List<double>();

		public DoubleArrayBinaryFormatter()
		{
		}

		public DoubleArrayBinaryFormatter(SerializationInfo info, StreamingContext context)
		{
			Values = (List<double>)info.GetValue("m_adValues", typeof(List<double>));
		}

		/// <summary>
		/// This method is called to serialize an object to binary
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_adValues", Values);
		}
	}
}
