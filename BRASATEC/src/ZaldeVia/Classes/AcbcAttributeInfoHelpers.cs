/*
 * Converts an ACBC exercise's attribute list into an AttributeModel: GetAttributeTable creates the
 * empty model and AddAttributes fills it. Attributes are filtered, optionally keeping
 * placeholders, and each one is added with a coding method keyed by its position in the filtered
 * list, which also indexes the attribute manager.
 */
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.ZaldeVia.Modules;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.ZaldeVia.Classes
{
	public static class AcbcAttributeInfoHelpers
	{
		public static AttributeModel GetAttributeTable(AcbcExercise oEx, bool includePlaceholders = false)
		{

			var attributeTable = new AttributeModel();
			
			AddAttributes(attributeTable, oEx, includePlaceholders);

			return attributeTable;
		}

		private static void AddAttributes(AttributeModel oAttTable, AcbcExercise oEx, bool includePlaceholders)
		{
			AcbcAttributeListManager alm = oEx.AttributeListManager;
			// The same includePlaceholders flag is passed here because attributeIx indexes both
			// this manager and the filtered list below.
			AttributeManager manager = alm.CreateAttributeManager(includePlaceholders);

			var attributesToAdd = alm.Attributes.Where(a => includePlaceholders || a.AttributeType != AcbcAttributeType.Placeholder).ToList();
			for (int attributeIx = 0; attributeIx < attributesToAdd.Count; attributeIx++)
			{
				var att = attributesToAdd[attributeIx];
				switch (att.AttributeType)
				{
					case AcbcAttributeType.Normal:
						var managerAtt = manager[attributeIx];
						var acbcAttribute = (AcbcAttribute)att;
						oAttTable.Add(new Attribute(managerAtt.DisplayText, acbcAttribute.PreferenceOrder, false));
						
						for (int i = 0; i < manager.LevelCounts[attributeIx]; i++)
						{
							var lvlLabel = managerAtt.GetLevel(i).FriendlyLabelOrDisplayTextIfNone;
							// Levels are numbered from 1, so the third level (i = 2) gets number
							// 3; oAttTable[attributeIx] is the attribute added just above.
							oAttTable[attributeIx].Add(new AttributeLevel(lvlLabel, i + 1));
						}

						oAttTable.AttributeCodingMethods.Add(attributeIx, AttributeCodingMethod.PartWorth);

						break;
					case AcbcAttributeType.SummedPrice:
						oAttTable.Add(new Attribute(manager[attributeIx].FriendlyLabelOrDisplayTextIfNone, AttributeRankOrder.WorstToBest, true));
						// Summed price is coded linearly and gets no levels, unlike the part-worth
						// cases.
						oAttTable.AttributeCodingMethods.Add(attributeIx, AttributeCodingMethod.Linear);
						break;
					case AcbcAttributeType.Placeholder:
						oAttTable.Add(new Attribute(manager[attributeIx].FriendlyLabelOrDisplayTextIfNone, AttributeRankOrder.WorstToBest, false));
						oAttTable.AttributeCodingMethods.Add(attributeIx, AttributeCodingMethod.PartWorth);
						break;
				}
			}
		}
	}
}
