/*
 * Carries one attribute list member's analysis options through binary serialization: an index,
 * coding method, missing-level handling, price constraint, level constraints and a wrapped list of
 * doubles. GetObjectData writes each property under a key equal to its name, and the serialization
 * constructor reads the same six keys back. There is no version entry, so a stream lacking any key
 * makes SerializationInfo throw on read. Values is itself ISerializable and handles its own nested
 * list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BRASATEC.Shared.Serialization.Binary;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;
using BRASATEC.Data.XmlSerializers.Core;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
	[Serializable]
	public class AnalysisAttributeListMemberBinaryFormatter : ISerializable
	{
		public int AttributeListIndex { get; set; }
		public EUtilityCodingMethodBinaryFormatter.Enum Coding { get; set; }
		public EMissingLevelsBinaryFormatter.Enum MissingLevels { get; set; }
		public EPriceConstraintBinaryFormatter.Enum PriceConstraint { get; set; }
		/// <summary>
		/// The default is one empty inner list, not an empty outer list, so a freshly built member
		/// serializes with a one-element outer list.
		/// </summary>
		public List<List<string>> LevelConstraints { get; set; } = new List<List<string>> { new List<string>() };
		public DoubleArrayBinaryFormatter Values { get; set; } = new DoubleArrayBinaryFormatter();

		public AnalysisAttributeListMemberBinaryFormatter()
		{
		}

		/// <summary>
		/// Chaining to this() runs the initializers first, but every property is then overwritten
		/// from the stream, including with null.
		/// </summary>
		public AnalysisAttributeListMemberBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
		{
			AttributeListIndex = info.GetInt32("AttributeListIndex");
			Coding = (EUtilityCodingMethodBinaryFormatter.Enum)info.GetValue("Coding", typeof(EUtilityCodingMethodBinaryFormatter.Enum));
			MissingLevels = (EMissingLevelsBinaryFormatter.Enum)info.GetValue("MissingLevels", typeof(EMissingLevelsBinaryFormatter.Enum));
			PriceConstraint = (EPriceConstraintBinaryFormatter.Enum)info.GetValue("PriceConstraint", typeof(EPriceConstraintBinaryFormatter.Enum));
			LevelConstraints = (List<List<string>>)info.GetValue("LevelConstraints", typeof(List<List<string>>));
			Values = (DoubleArrayBinaryFormatter)info.GetValue("Values", typeof(DoubleArrayBinaryFormatter));
		}

		/// <summary>
		/// This method is called to serialize an object to binary
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("AttributeListIndex", AttributeListIndex);
			info.AddValue("Coding", Coding);
			info.AddValue("MissingLevels", MissingLevels);
			info.AddValue("PriceConstraint", PriceConstraint);
			info.AddValue("LevelConstraints", LevelConstraints);
			info.AddValue("Values", Values);
		}

	}
}
