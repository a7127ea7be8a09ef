using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Data.Conjoint.Attributes.Core.Extensions
{
	public static class AttributeTableExtensions
	{
		public static bool AreAttributeLevelValuesInitialized(this IAttributeTable table)
		{
			// An empty table counts as initialized, because All returns true when there are no
			// items.
			return table.All(a => a.AreLevelValuesInitialized());
		}

		public static bool AreAttributeLabelsInitialized(this IAttributeTable table)
		{
			return table.All(a => !String.IsNullOrWhiteSpace(a.Label));
		}

		public static IEnumerable<string> GetAttributeLabels(this IAttributeTable table)
		{
			return table.Select(a => a.Label);
		}

		public static int GetAttributeIndex(this IAttributeTable table, string label)
		{
			for (int i = 0; i < table.Count; ++i)
			{
				// Uses case-sensitive ordinal string equality. Returns the first match, or -1 when
				// no attribute has the label.
				if (table[i].Label == label)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Indices come in table order, not in the order of the labels passed in. Every attribute
		/// that shares a matching label is yielded.
		/// </summary>
		public static IEnumerable<int> GetAttributeIndices(this IAttributeTable table, params string[] labels)
		{
			for (int i = 0; i < table.Count; ++i)
			{
				if (labels.Contains(table[i].Label))
				{
					yield return i;
				}
			}
		}

		public static IEnumerable<Attribute> GetPriceAttributes(this IAttributeTable attributeTable)
		{
			// Yields the attribute objects themselves, in table order.
			foreach (Attribute attribute in attributeTable)
			{
				if (attribute.IsPrice)
				{
					yield return attribute;
				}
			}
		}

		/// <summary>
		/// Copies all level labels and/or values from te specified attribute table into the callee supplied attribute table
		/// </summary>
		/// <param name="attributeTable">The callee table, all columns/rows present in this table must also be present in the other table.</param>
		/// <param name="updatedAttributeTable">The table to get data from</param>
		/// <param name="updateLabels">If true then labels are updated</param>
		/// <param name="updateValues">If true then values are updated</param>
		public static void UpdateAttributeTable(this IAttributeTable attributeTable, IAttributeTable updatedAttributeTable, Boolean updateLabels, Boolean updateValues)
		{
			// Loops over this table's attributes and levels. The source table must have at least
			// as many of each, or the indexer fails partway through, leaving earlier entries
			// already overwritten.
			for (int i = 0; i < attributeTable.Count; ++i)
			{
				if (updateLabels)
				{
					attributeTable[i].Label = updatedAttributeTable[i].Label;
				}
				for (int j = 0; j < attributeTable[i].Count; ++j)
				{
					if (updateLabels)
					{
						attributeTable[i][j].Label = updatedAttributeTable[i][j].Label;
					}
					if (updateValues)
					{
						attributeTable[i][j].Value = updatedAttributeTable[i][j].Value;
					}
				}
			}
		}

		/// <summary>
		/// Returns a list of attribute indices where an attribute may have an ambiguous value assigned to a label
		/// </summary>
		public static IEnumerable<Int32> AttributesWithLabelValueAmbiguity(this IAttributeTable attributeTable, CultureInfo cultureInfo)
		{
			/* An ambiguity may occur when a level value is different than its
			 *  numerical label.  For example, a level may be labeled with "1" but
			 *  may have a value of "2".
			 * ex: Level label = "2", Level value = 1; Level label = "1", Level
			 *  value = '2'
			 * Which value should "1" really have?
			 */

			for (int i = 0; i < attributeTable.Count; ++i)
			{
				// An attribute is flagged when a numeric label equals the value of a different
				// level. For example, labels "1" and "2" with values 2 and 1 are flagged, because
				// label "1" matches the value at index 1.
				var l = attributeTable[i].GetLevelLabels();
				var v = attributeTable[i].GetLevelValues(false);
				for (int j = 0; j < l.Count; ++j)
				{
					// if the level labels is a number
					if (l[j].IsNumber(cultureInfo))
					{
						// check to see if it clashes with some level value
						double lb = Convert.ToDouble(l[j], cultureInfo);
						// Matching relies on exact double equality, and only the first matching
						// value is considered.
						int k = v.IndexOf(lb);
						if (k >= 0)
						{
							// a level value was found that was equal to our numeric label
							if (k != j)
							{
								// attribute has an ambigious label assignment
								yield return i;
								// Stops after the first clash so each attribute index is yielded
								// at most once.
								break;
							}
						}
					}
				}
			}
		}
	}
}
