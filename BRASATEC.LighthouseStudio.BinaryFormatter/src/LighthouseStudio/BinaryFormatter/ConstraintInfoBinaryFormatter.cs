/*
 * Holds an enabled flag and a constraint array for XML under the type name ConstraintInfo;
 * Constraints defaults to null.
 */
using System.Xml.Serialization;

// ReSharper disable CheckNamespace

namespace BRASATEC.LighthouseStudio.BinaryFormatter
// ReSharper restore CheckNamespace
{
	[XmlType(TypeName = "ConstraintInfo")]
	public class ConstraintInfoBinaryFormatter
	{
		public bool Enabled { get; set; }
		public CbcConstraintBinaryFormatter[] Constraints { get; set; }
	}
}
