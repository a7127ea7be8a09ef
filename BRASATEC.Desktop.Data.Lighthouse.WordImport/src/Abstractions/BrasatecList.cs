/*
 * Holds a named, ordered list of items and compares lists by value rather than by reference. Two
 * lists are equal when their names match, they have the same number of items, and each item equals
 * the item at the same position, so order matters. Equals and != both route through the ==
 * operator, and the hash uses only the name and the item count, so equal lists always hash alike.
 * ToImportModel converts each item in order into the import list model.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class BrasatecList
    {
        public string Name { get; set; }

        public IList<ListItem> Items { get; set; } = new List<ListItem>();
        
        #region Equals

        public static bool operator ==(BrasatecList brasatecList1, BrasatecList brasatecList2)
        {
            bool brasatecList1IsNull = ReferenceEquals(brasatecList1, null);
            bool brasatecList2IsNull = ReferenceEquals(brasatecList2, null);
            if (brasatecList1IsNull && brasatecList2IsNull)
            {
                return true;
            }
            // Exclusive-or is true when exactly one side is null, and a null list never equals a
            // non-null one.
            if (brasatecList1IsNull ^ brasatecList2IsNull)
            {
                return false;
            }
            if (brasatecList1.Name != brasatecList2.Name || brasatecList1.Items.Count != brasatecList2.Items.Count)
            {
                return false;
            }
            for (int i = 0; i < brasatecList1.Items.Count; i++)
            {
                // Items are compared position by position with ListItem's own != operator, so the
                // same items in a different order are unequal.
                if (brasatecList1.Items[i] != brasatecList2.Items[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator !=(BrasatecList brasatecList1, BrasatecList brasatecList2)
        {
            return !(brasatecList1 == brasatecList2);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is BrasatecList brasatecList))
            {
                return false;
            }
            return this == brasatecList;
        }

        public override int GetHashCode()
        {
            // Name and item count are both part of equality, so equal lists share a hash. For
            // example, a null name with 3 items gives 67 * 0 + 3 = 3.
            return 67 * (Name?.GetHashCode() ?? 0) + (Items?.Count ?? 0);
        }
        
        #endregion

        public PredefinedQListImportModel ToImportModel()
        {
            return new PredefinedQListImportModel
            {
                Name = Name,
                Items = Items.Select(x => x.ToImportModel()).ToArray()
            };
        }
    }
}
