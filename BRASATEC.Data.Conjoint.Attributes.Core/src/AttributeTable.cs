using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.Conjoint.Attributes.Core
{
	/// <summary>
	/// The attribute table class contains information about multiple conjoint attributes by implementing an <see cref="IAttributeTable"/>
	/// </summary>
	public class AttributeTable : List<Attribute>, IAttributeTable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeTable"/> class.
		/// </summary>
		public AttributeTable()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeTable"/> class.
		/// </summary>
		/// <param name="levelCounts"></param>
		/// <param name="variableTypes"></param>
		/// <param name="rankOrders"></param>
		/// <param name="arePrices"></param>
		/// <param name="levelValues"></param>
		public AttributeTable(IList<int> levelCounts, IList<VariableType> variableTypes = null, IList<AttributeRankOrder> rankOrders = null, IList<bool> arePrices = null, double[][] levelValues = null)
		{
			var count = levelCounts.Count();

			// Missing settings default per attribute to no rank order, Categorical type and not a
			// price.
			if (rankOrders == null)
			{
				rankOrders = Enumerable.Repeat(AttributeRankOrder.None, count).ToArray();
			}
			if (variableTypes == null)
			{
				variableTypes = Enumerable.Repeat(VariableType.Categorical, count).ToArray();
			}
			if (arePrices == null)
			{
				arePrices = new bool[count];
			}

			for (var i = 0; i < count; i++)
			{
				// Labels are 1-based, e.g. the third attribute is "Attribute 3" and its first
				// level "Level 1".
				var att = new Attribute($"Attribute {i + 1}", rankOrders[i], arePrices[i], variableTypes[i]);
				for (var j = 0; j < levelCounts[i]; j++)
				{
					// Without levelValues, level j gets value j + 1, so a 3-level attribute has
					// values 1, 2, 3; with levelValues, levelValues[i] needs at least
					// levelCounts[i] entries.
					double lik = j + 1;
					if (levelValues != null)
					{
						lik = levelValues[i][j];
					}

					att.Add(new AttributeLevel($"Level {j + 1}", lik));
				}

				Add(att);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeTable"/> class.
		/// </summary>
		/// <param name="attinfo"></param>
		public AttributeTable(IAttributeTable attinfo)
		{
			// Builds new Attribute and AttributeLevel objects from the source labels and values,
			// so later edits to this table's levels do not touch the source's level objects.
			for (var i = 0; i < attinfo.Count; i++)
			{
				var att = new Attribute(attinfo[i].Label, attinfo[i].RankOrder, attinfo[i].IsPrice, attinfo[i].VariableType);
				for (var j = 0; j < attinfo[i].Count; j++)
				{
					att.Add(new AttributeLevel(attinfo[i][j].Label, attinfo[i][j].Value));
				}

				Add(att);
			}
		}
	}
}
