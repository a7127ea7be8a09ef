/*
 * Defines an XML-serializable hierarchy of constraints: an abstract base with a comparator and a
 * type tag, and three concrete kinds naming attributes and, for level constraints, two levels. The
 * XmlInclude attributes let XmlSerializer read and write the derived types through the base. Type
 * is marked XmlIgnore, so each parameterless constructor must set it again when an object is
 * deserialized.
 */
using System;
using System.Xml.Serialization;

namespace BRASATEC.Data.CBC
{
	[XmlInclude(typeof(LevelConstraint))]
	[XmlInclude(typeof(LinearZeroConstraint))]
	[XmlInclude(typeof(TwoLinearsConstraint))]
	public abstract class Constraint
	{
		public ConstraintComparator Comparator { get; set; }

		[XmlIgnore]
		public ConstraintType Type { get; protected set; }

		/// <summary>
		/// A third field of zero yields a linear-zero constraint whose comparator follows the sign
		/// of the second field: (3, 2, 0) gives attribute 3 GreaterThan, while (3, 0, 0) and (3,
		/// -1, 0) both give LessThan. Any other third field yields a GreaterThan level constraint
		/// built from all three fields unchanged.
		/// </summary>
		public static Constraint Import(Int32 iField1, Int32 iField2, Int32 iField3)
		{
			if (iField3 == 0)
			{
				return new LinearZeroConstraint(iField1, (iField2 > 0) ? ConstraintComparator.GreaterThan : ConstraintComparator.LessThan);
			}
			return new LevelConstraint(iField1, iField2, iField3);
		}
		protected Constraint()
		{
		}
	}

	public class LevelConstraint : Constraint
	{
		public int Attribute { get; set; }
		public int Level1 { get; set; }
		public int Level2 { get; set; }

		public LevelConstraint()
		{
			Type = ConstraintType.Level;
			Comparator = ConstraintComparator.GreaterThan;
		}
		public LevelConstraint(int iAtt, int iLev1, int iLev2)
		{
			this.Type = ConstraintType.Level;
			this.Comparator = ConstraintComparator.GreaterThan;
			this.Attribute = iAtt;
			this.Level1 = iLev1;
			this.Level2 = iLev2;
		}
	}

	public class LinearZeroConstraint : Constraint
	{
		public int Attribute { get; set; }
		public LinearZeroConstraint()
		{
			this.Type = ConstraintType.LinearZero;
		}
		public LinearZeroConstraint(int iAtt, ConstraintComparator enumComparator)
		{
			this.Type = ConstraintType.LinearZero;
			this.Comparator = enumComparator;
			this.Attribute = iAtt;
		}
	}

	public class TwoLinearsConstraint : Constraint
	{
		public int Attribute1 { get; set; }
		public int Attribute2 { get; set; }

		public TwoLinearsConstraint()
		{
			this.Type = ConstraintType.TwoLinears;
		}
		public TwoLinearsConstraint(int iAtt1, ConstraintComparator enumComparator, int iAtt2)
		{
			this.Type = ConstraintType.TwoLinears;
			this.Comparator = enumComparator;
			this.Attribute1 = iAtt1;
			this.Attribute2 = iAtt2;
		}
	}
}
