/*
 * Wraps a list of attribute list members for binary serialization, storing the whole list under
 * the single key "m_aoAttListMemberAnas". The serialization constructor reads that same key back,
 * so the two strings must stay identical. There is no version entry.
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
	public class AnalysisAttributeListMemberArrayBinaryFormatter : ISerializable
	{
		public List<AnalysisAttributeListMemberBinaryFormatter> Members { get; set; } = new List<AnalysisAttributeListMemberBinaryFormatter>();

		public AnalysisAttributeListMemberArrayBinaryFormatter()
		{
		}

		/// <summary>
		/// The constructor replaces the default empty list with whatever was stored, including
		/// null.
		/// </summary>
		public AnalysisAttributeListMemberArrayBinaryFormatter(SerializationInfo info, StreamingContext context)
		{
			Members = (List<AnalysisAttributeListMemberBinaryFormatter>)info.GetValue("m_aoAttListMemberAnas", typeof(List<AnalysisAttributeListMemberBinaryFormatter>));
		}

		/// <summary>
		/// This method is called to serialize an object to binary
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_aoAttListMemberAnas", Members);
		}

	}
}
