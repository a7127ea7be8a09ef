/*
 * Models CBC constraints as an abstract base with three concrete kinds: one on two levels of a
 * single attribute, one on a single attribute, and one relating two attributes. XmlInclude on the
 * base lets XmlSerializer write and read a base-typed array holding any of the three kinds. Type
 * is XmlIgnore'd and has a protected setter, so it is never stored. Each subclass constructor sets
 * it, and XML deserialization restores it through the parameterless constructor.
 */
using System;
using System.Xml.Serialization;

// ReSharper disable CheckNamespace

namespace BRASATEC.LighthouseStudio.BinaryFormatter
// ReSharper restore CheckNamespace
{
	[XmlInclude(typeof(CbcLevelConstraintBinaryFormatter))]
	[XmlInclude(typeof(CbcLinearZeroConstraintBinaryFormatter))]
	[XmlInclude(typeof(CbcTwoLinearsConstraintBinaryFormatter))]
	public abstract class CbcConstraintBinaryFormatter
	{
		public CbcConstraintComparatorBinaryFormatter Comparator { get; set; }
		[XmlIgnore]
		public CbcConstraintTypeBinaryFormatter Type { get; protected set; }
	}

	public class CbcLevelConstraintBinaryFormatter : CbcConstraintBinaryFormatter
	{
		public int Attribute { get; set; }
		public int Level1 { get; set; }
		public int Level2 { get; set; }

		public CbcLevelConstraintBinaryFormatter()
		{
			Type = CbcConstraintTypeBinaryFormatter.Level;
			// Level constraints default to GreaterThan. XML deserialization then overwrites this
			// default with the stored comparator.
			Comparator = CbcConstraintComparatorBinaryFormatter.GreaterThan;
		}

		/// <summary>
		/// This constructor has no comparator parameter, so it always produces GreaterThan.
		/// </summary>
		public CbcLevelConstraintBinaryFormatter(int iAtt, int iLev1, int iLev2)
		{
			Type = CbcConstraintTypeBinaryFormatter.Level;
			Comparator = CbcConstraintComparatorBinaryFormatter.GreaterThan;
			Attribute = iAtt;
			Level1 = iLev1;
			Level2 = iLev2;
		}
	}

	public class CbcLinearZeroConstraintBinaryFormatter : CbcConstraintBinaryFormatter
	{
		public int Attribute { get; set; }

		public CbcLinearZeroConstraintBinaryFormatter()
		{
			// Comparator stays at the enum's default value until XML or the caller sets it.
			Type = CbcConstraintTypeBinaryFormatter.LinearZero;
		}

		public CbcLinearZeroConstraintBinaryFormatter(int iAtt, CbcConstraintComparatorBinaryFormatter enumComparator)
		{
			Type = CbcConstraintTypeBinaryFormatter.LinearZero;
			Comparator = enumComparator;
			Attribute = iAtt;
		}
	}

	public class CbcTwoLinearsConstraintBinaryFormatter : CbcConstraintBinaryFormatter
	{
		public int Attribute1 { get; set; }
		public int Attribute2 { get; set; }

		public CbcTwoLinearsConstraintBinaryFormatter()
		{
			Type = CbcConstraintTypeBinaryFormatter.TwoLinears;
		}

		public CbcTwoLinearsConstraintBinaryFormatter(int iAtt1, CbcConstraintComparatorBinaryFormatter enumComparator, int iAtt2)
		{
			Type = CbcConstraintTypeBinaryFormatter.TwoLinears;
			Comparator = enumComparator;
			Attribute1 = iAtt1;
			Attribute2 = iAtt2;
		}
	}
}
