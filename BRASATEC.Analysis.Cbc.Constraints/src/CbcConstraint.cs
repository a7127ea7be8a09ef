using System.Xml.Serialization;

namespace BRASATEC.Analysis.Cbc.Constraints
{
	/// <summary>
	/// Kind of a CBC utility constraint.
	/// </summary>
	public enum CbcConstraintType
	{
		/// <summary>
		/// One level of an attribute against another level of the same attribute.
		/// </summary>
		Level,
		/// <summary>
		/// The sign of a linear attribute's coefficient.
		/// </summary>
		LinearZero,
		/// <summary>
		/// One linear attribute's coefficient against another's.
		/// </summary>
		TwoLinears
	}

	/// <summary>
	/// Comparator operator of a CBC constraint.
	/// </summary>
	public enum CbcConstraintComparator
	{
		/// <summary>
		/// Less than (&lt;).
		/// </summary>
		LessThan,
		/// <summary>
		/// Greater than (&gt;).
		/// </summary>
		GreaterThan
	}

	/// <summary>
	/// A constraint on the utilities estimated for a CBC model. Attributes and levels are 1-based,
	/// as in the legacy constraint file.
	/// </summary>
	[XmlInclude(typeof(CbcLevelConstraint))]
	[XmlInclude(typeof(CbcLinearZeroConstraint))]
	[XmlInclude(typeof(CbcTwoLinearsConstraint))]
	public abstract class CbcConstraint
	{
		public CbcConstraintComparator Comparator { get; set; }

		[XmlIgnore]
		public CbcConstraintType Type { get; protected set; }

		protected CbcConstraint()
		{
		}
	}

	/// <summary>
	/// Level1 of Attribute is preferred to Level2; built as GreaterThan.
	/// </summary>
	public class CbcLevelConstraint : CbcConstraint
	{
		public int Attribute { get; set; }
		public int Level1 { get; set; }
		public int Level2 { get; set; }

		public CbcLevelConstraint()
		{
			Type = CbcConstraintType.Level;
			Comparator = CbcConstraintComparator.GreaterThan;
		}

		public CbcLevelConstraint(int attribute, int level1, int level2) : this()
		{
			Attribute = attribute;
			Level1 = level1;
			Level2 = level2;
		}
	}

	/// <summary>
	/// The linear coefficient of Attribute compared with zero.
	/// </summary>
	public class CbcLinearZeroConstraint : CbcConstraint
	{
		public int Attribute { get; set; }

		public CbcLinearZeroConstraint()
		{
			Type = CbcConstraintType.LinearZero;
		}

		public CbcLinearZeroConstraint(int attribute, CbcConstraintComparator comparator) : this()
		{
			Attribute = attribute;
			Comparator = comparator;
		}
	}

	/// <summary>
	/// The linear coefficient of Attribute1 compared with that of Attribute2.
	/// </summary>
	public class CbcTwoLinearsConstraint : CbcConstraint
	{
		public int Attribute1 { get; set; }
		public int Attribute2 { get; set; }

		public CbcTwoLinearsConstraint()
		{
			Type = CbcConstraintType.TwoLinears;
		}

		public CbcTwoLinearsConstraint(int attribute1, CbcConstraintComparator comparator, int attribute2) : this()
		{
			Attribute1 = attribute1;
			Comparator = comparator;
			Attribute2 = attribute2;
		}
	}
}
