/*
 * Serializes a list of SEffect pairs under the key "m_aoEffects". The Iterator property is neither
 * written nor read, so it is null after deserialization. SEffect is marked Serializable, so its
 * two int fields go through the formatter's default field handling.
 */
using System.Collections.Generic;
using BRASATEC.Shared.Serialization.Binary;
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Runtime.Serialization;


// ReSharper disable CheckNamespace

namespace BRASATEC.LighthouseStudio.BinaryFormatter
// ReSharper restore CheckNamespace
{
	[Serializable]
	public class EffectsBinaryFormatter : ISerializable
	{
		/// <summary>
		/// Not part of the serialized data.
		/// </summary>
		public IEnumerator<EffectsBinaryFormatter.SEffect> Iterator { get; set; }

		public List<SEffect> Effects { get; set; } = new List<SEffect>();

		public EffectsBinaryFormatter()
		{
		}

		public EffectsBinaryFormatter(SerializationInfo info, StreamingContext context)
		{
			Effects = (List<SEffect>)info.GetValue("m_aoEffects", typeof(List<SEffect>));
		}

		/// <summary>
		/// This method is called to serialize an object to binary
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_aoEffects", Effects);
		}

		#region SEffect Structure

		[Serializable]
		public struct SEffect
		{
			public int Att1;
			public int Att2;
		}

		#endregion
	}
}
