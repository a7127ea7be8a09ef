/*
 * XML type named PriorCovarianceMatrixInfo; its jagged Matrix defaults to null.
 */
using System.Xml.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
	[XmlType(TypeName = "PriorCovarianceMatrixInfo")]
	public class PriorCovarianceMatrixInfoBinaryFormatter
	{
		public double[][] Matrix { get; set; }
		public bool Enabled { get; set; }
	}
}
