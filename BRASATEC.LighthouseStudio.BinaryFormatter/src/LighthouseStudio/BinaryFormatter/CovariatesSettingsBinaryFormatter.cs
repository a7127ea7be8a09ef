/*
 * Serializes covariate settings in binary: two scalars are stored directly, and AlphaMatrixInfo is
 * stored as an XML string made with XmlSerializer<T>. Its Xml-prefixed properties, not its private
 * fields, therefore decide what is kept. There is no version entry, so reading any newly added key
 * from an older stream throws.
 */
using System.Xml.Serialization;
using BRASATEC.Shared.Serialization.Binary;
using BRASATEC.Data.XmlSerializers.Core;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
	[Serializable]
	public class CovariatesSettingsBinaryFormatter : ISerializable
	{
		public int PriorDegreesOfFreedom { get; set; }
		public double PriorVariance { get; set; }
		public AlphaMatrixInfoBinaryFormatter AlphaMatrixInfo { get; set; } = new AlphaMatrixInfoBinaryFormatter();

		public CovariatesSettingsBinaryFormatter()
		{
		}

		public CovariatesSettingsBinaryFormatter(SerializationInfo info, StreamingContext context)
		{
			PriorDegreesOfFreedom = info.GetInt32("PriorDegreesOfFreedom");
			PriorVariance = info.GetDouble("PriorVariance");
			// The XML string must come from the matching WriteToString call in GetObjectData.
			AlphaMatrixInfo = XmlSerializer<AlphaMatrixInfoBinaryFormatter>
								  .ReadFromString(info.GetString("AlphaMatrixInfo"), "");
		}
		/// <summary>
		/// This method is called to serialize an object to binary
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("PriorDegreesOfFreedom", PriorDegreesOfFreedom);
			info.AddValue("PriorVariance", PriorVariance);

			info.AddValue("AlphaMatrixInfo", XmlSerializer<AlphaMatrixInfoBinaryFormatter>.WriteToString(AlphaMatrixInfo, ""));
		}
	}
}
