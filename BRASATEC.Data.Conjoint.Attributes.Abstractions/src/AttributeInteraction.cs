using System;

namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
	/// <summary>
	/// Defines an individual interaction between two variables in a model
	/// </summary>
	public class AttributeInteraction : IComparable<AttributeInteraction>
	{
		/// <summary>
		/// Zero based index of the first attribute involved in the interaction
		/// </summary>
		public int Attribute1 { get; }

		/// <summary>
		/// Zero based index of the second attribute involved in the interaction
		/// </summary>
		public int Attribute2 { get; }

		public override bool Equals(Object o)
		{
			// Delegates to the == operator so Equals and == give the same result.
			return o is AttributeInteraction other && this == other;
		}

		public override int GetHashCode()
		{
			// overflow is fine, just wrap
			unchecked
			{
				int hash = 17;
				hash = hash * 31 + Attribute1.GetHashCode();
				hash = hash * 31 + Attribute2.GetHashCode();
				return hash;
			}
		}

		/// <summary>
		/// Tests object equality
		/// </summary>
		/// <param name="ai1"></param>
		/// <param name="ai2"></param>
		/// <returns></returns>
		public static bool operator ==(AttributeInteraction ai1, AttributeInteraction ai2)
		{
			// The reference check also makes null == null true.
			if (ReferenceEquals(ai1, ai2))
			{
				return true;
			}
			if (ai1 is null || ai2 is null)
			{
				return false;
			}
			return ai1.Attribute1 == ai2.Attribute1 && ai1.Attribute2 == ai2.Attribute2;
		}

		/// <summary>
		/// Tests object non-equality
		/// </summary>
		/// <param name="ai1"></param>
		/// <param name="ai2"></param>
		/// <returns></returns>
		public static bool operator !=(AttributeInteraction ai1, AttributeInteraction ai2)
		{
			return !(ai1 == ai2);
		}

		/// <summary>
		/// Initializes a new instance of the AttributeInteraction class.
		/// </summary>
		/// <param name="att1">Zero based index of the first variable involved in the interaction</param>
		/// <param name="att2">Zero based index of the second variable involved in the interaction</param>
		public AttributeInteraction(int att1, int att2)
		{
			// The smaller index is always stored first, so (3, 1) and (1, 3) give the same
			// interaction. The two are equal, hash alike and compare as 0.
			if (att1 < att2)
			{
				Attribute1 = att1;
				Attribute2 = att2;
			}
			else
			{
				Attribute1 = att2;
				Attribute2 = att1;
			}
		}

		/// <summary>
		/// Returns a copy of the AttributeInteraction object.
		/// </summary>
		public AttributeInteraction Clone()
		{
			return new AttributeInteraction(Attribute1, Attribute2);
		}

		/// <summary>
		/// Implementation of IComparable interface
		/// </summary>
		public int CompareTo(AttributeInteraction interaction)
		{
			// Orders by the first index, then the second, so (0, 5) sorts before (1, 2). A null
			// argument throws.
			if (Attribute1 < interaction.Attribute1)
			{
				return -1;
			}
			if (Attribute1 > interaction.Attribute1)
			{
				return 1;
			}
			if (Attribute2 < interaction.Attribute2)
			{
				return -1;
			}
			if (Attribute2 > interaction.Attribute2)
			{
				return 1;
			}
			return 0;
		}
	}
}
