using System.Linq;
using System.Collections.Generic;
using BRASATEC.Data.Abstractions;
using System;

namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
	/// <summary>
	/// Model attribute
	/// </summary>
	public class Attribute : List<AttributeLevel>
	{
		/// <summary>
		/// Attribute label
		/// </summary>
		public string Label { get; set; }
		/// <summary>
		/// Variable type of the attribute
		/// </summary>
		public VariableType VariableType { get; set; }
		/// <summary>
		/// Rank order
		/// </summary>
		public AttributeRankOrder RankOrder { get; set; }
		/// <summary>
		/// Price
		/// </summary>
		public bool IsPrice { get; set; }

		/// <summary>
		/// Initializes a new instance of the Attribute class.
		/// </summary>
		public Attribute()
		{}

		/// <summary>
		/// Initializes a new instance of the Attribute class.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="rankOrder"></param>
		/// <param name="isPrice"></param>
		/// <param name="variableDataType"></param>
		/// <param name="levels"></param>
		public Attribute(string label, AttributeRankOrder rankOrder, bool isPrice, VariableType variableDataType = VariableType.Numeric, IEnumerable<AttributeLevel> levels = null)
		{
			// Text is rejected only in this constructor. The parameterless constructor and the
			// VariableType setter accept any value.
			if (variableDataType == VariableType.Text)
			{
				throw new Exception("Attributes cannot be of a text variable type");
			}

			Label = label;
			VariableType = variableDataType;
			RankOrder = rankOrder;
			IsPrice = isPrice;
			// A null levels argument leaves the attribute with no levels.
			if (levels != null)
			{
				AddRange(levels);
			}
		}

		/// <summary>
		/// Returns a copy of the Attribute object.
		/// </summary>
		/// <returns></returns>
		public Attribute Clone()
		{
			// Each level is cloned, so the copy shares no AttributeLevel instances with this
			// attribute.
			return new Attribute(Label, RankOrder, IsPrice, VariableType, this.Select(l => l.Clone()));
		}

		public override bool Equals(object obj)
		{
			if (!(obj is Attribute o))
			{
				return false;
			}
			if (Count != o.Count)
			{
				return false;
			}
			if (Label != o.Label || !Equals(VariableType, o.VariableType) || !Equals(RankOrder, o.RankOrder) || IsPrice != o.IsPrice)
			{
				return false;
			}
			// Levels are compared by position, so the same levels in a different order are not
			// equal.
			for (var i = 0; i < Count; i++)
			{
				if (!this[i].Equals(o[i]))
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			var hash = 47;
			// A null label contributes 0 instead of throwing.
			hash = hash * 31 + (Label?.GetHashCode() ?? 0);
			hash = hash * 31 + VariableType.GetHashCode();
			hash = hash * 31 + RankOrder.GetHashCode();
			hash = hash * 31 + IsPrice.GetHashCode();
			// Level order affects the hash, matching the positional comparison in Equals.
			foreach (var level in this)
			{
				hash = hash * 31 + level.GetHashCode();
			}
			return hash;
		}
	}
}
