/*
 * Exports the first price-type conditional relationship as a tuple table keyed by level
 * combinations, with the replaced attribute's level in the last key position. Returns null when
 * the manager has no conditional price.
 */
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes;

internal static class ConditionalRelationshipManagerExtensions
{
  #region Outputs

  /// <summary>
  /// Export conditional prices to an attribute file tuple table.
  /// </summary>
  public static TupleTable<int, int, string> ToLegacyAttributeFileConditionalPriceTupleTable(this ConditionalRelationshipManager manager, IExercise exercise)
  {
    if (!manager.HasConditionalPrice)
    {
      return null;
    }
    var relationship = manager.First(x => x.RelationshipType == ConditionalRelationshipType.Price);
    var attributeIndexes = relationship.AttributeCount;

    // For example, attributes [4, 1, 7] with replaced attribute 1 give attributeIndices [4, 7, 1].
    // j only advances for attributes that are not replaced.
    var attributeIndices = new int[attributeIndexes];
    var tupleIndices = new int[attributeIndexes];

    // Initialize attribute indices and tuple indices, putting the replaced attribute at the end
    for (int i = 0, j = 0; i < attributeIndexes; i++)
    {
      int attIdx = relationship.GetAttributeIndex(i);
      if (attIdx != relationship.ReplacedAttributeIdx)
      {
        attributeIndices[j] = attIdx;
        tupleIndices[j++] = i;
      }
      else
      {
        attributeIndices[attributeIndexes - 1] = relationship.ReplacedAttributeIdx;
        tupleIndices[attributeIndexes - 1] = i;
      }
    }

    var priceTupleTable = new TupleTable<int, int, string>(attributeIndices);
    // The text iterator walks the level combinations of the reordered attributes, sized by each
    // attribute's level count.
    relationship.InitializeTextIterator(attributeIndices.Select(x => exercise.AttributeInfo[x].Count).AsArray());

    var iterator = new IntegerTuple();
    var tupleData = string.Empty;
    while (relationship.GetNextText(ref iterator, ref tupleData))
    {
      // Combinations containing any zero entry, and those with blank text, are left out of the
      // table.
      if (!iterator.Any(x => x == 0) && !string.IsNullOrWhiteSpace(tupleData))
      {
        priceTupleTable[iterator.ToArray()] = tupleData;
      }
    }

    return priceTupleTable;
  }

  #endregion
}
